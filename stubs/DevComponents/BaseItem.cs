// Stand-in for DevComponents DotNetBar (commercial, not served): the base of ribbon, bar and menu items.
// An item is a component that owns one Windows Forms ToolStripItem; the control or item that holds
// it puts that ToolStripItem on its own ToolStrip (or drop-down), through a SubItemsCollection.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class BaseItem : Component
    {
        private ToolStripItem m_item;
        private SubItemsCollection m_subItems;
        private SubItemsCollection m_parent;
        private string m_name = "";
        private bool m_beginGroup;

        public event EventHandler Click;

        public BaseItem()
        {
            m_item = CreateToolStripItem();
            m_item.Click += delegate(object sender, EventArgs e) { OnClick(e); };
            m_subItems = new SubItemsCollection(this, SubItemsTarget);
        }

        /// <summary>The Windows Forms item that shows this one.</summary>
        internal ToolStripItem ToolStripItem
        {
            get { return m_item; }
        }

        internal SubItemsCollection ParentCollection
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        protected virtual ToolStripItem CreateToolStripItem()
        {
            return new ToolStripMenuItem();
        }

        /// <summary>The ToolStrip items that show the SubItems: a drop-down menu by default.</summary>
        protected virtual ToolStripItemCollection SubItemsTarget
        {
            get { return m_item is ToolStripDropDownItem ? ((ToolStripDropDownItem)m_item).DropDownItems : null; }
        }

        /// <summary>Swaps the shown item (for example when the hosted control changes) and shows the new one in place.</summary>
        protected void ReplaceToolStripItem(ToolStripItem item)
        {
            item.Available = m_item.Available;
            item.Enabled = m_item.Enabled;
            item.ToolTipText = m_item.ToolTipText;
            item.Click += delegate(object sender, EventArgs e) { OnClick(e); };
            m_item = item;
            if (m_parent != null)
            {
                m_parent.Refresh();
            }
        }

        protected virtual void OnClick(EventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; m_item.Name = value; }
        }

        public virtual string Text
        {
            get { return m_item.Text; }
            set { m_item.Text = TextMarkup.Plain(value); }
        }

        public object Tag { get; set; }

        public bool Enabled
        {
            get { return m_item.Enabled; }
            set { m_item.Enabled = value; }
        }

        public virtual bool Visible
        {
            get { return m_item.Available; }
            set { m_item.Available = value; }
        }

        public string Tooltip
        {
            get { return m_item.ToolTipText; }
            set { m_item.ToolTipText = value; }
        }

        /// <summary>A separator is shown before the item.</summary>
        public bool BeginGroup
        {
            get { return m_beginGroup; }
            set
            {
                m_beginGroup = value;
                if (m_parent != null)
                {
                    m_parent.Refresh();
                }
            }
        }

        public virtual Image Image
        {
            get { return m_item.Image; }
            set { m_item.Image = value; }
        }

        public Font Font
        {
            get { return m_item.Font; }
            set { m_item.Font = value; }
        }

        public int Width
        {
            get { return m_item.Width; }
            set { m_item.AutoSize = false; m_item.Width = value; }
        }

        public SubItemsCollection SubItems
        {
            get { return m_subItems; }
        }

        // Look-only settings: kept, not drawn.
        public int ImagePaddingHorizontal { get; set; }
        public int ImagePaddingVertical { get; set; }
        public bool Stretch { get; set; }
        public bool CanCustomize { get; set; }
        public eMenuVisibility MenuVisibility { get; set; }
        public bool RecentlyUsed { get; set; }
    }

    /// <summary>The items of an item or control; each change is mirrored on the ToolStrip items that show them.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private object m_owner;
        private ToolStripItemCollection m_target;

        internal event EventHandler Changed;

        internal SubItemsCollection(object owner, ToolStripItemCollection target)
        {
            m_owner = owner;
            m_target = target;
        }

        internal object Owner
        {
            get { return m_owner; }
        }

        public BaseItem this[string name]
        {
            get
            {
                foreach (BaseItem item in this)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            item.ParentCollection = this;
            Refresh();
        }

        protected override void SetItem(int index, BaseItem item)
        {
            this[index].ParentCollection = null;
            base.SetItem(index, item);
            item.ParentCollection = this;
            Refresh();
        }

        protected override void RemoveItem(int index)
        {
            this[index].ParentCollection = null;
            base.RemoveItem(index);
            Refresh();
        }

        protected override void ClearItems()
        {
            foreach (BaseItem item in this)
            {
                item.ParentCollection = null;
            }
            base.ClearItems();
            Refresh();
        }

        /// <summary>Shows the items again, in order, with a separator before each one that begins a group.
        /// A container has no ToolStripItem of its own: its items are shown in its place (on the
        /// top-down flow of a RibbonBar they stack in columns).</summary>
        internal void Refresh()
        {
            if (m_target != null)
            {
                m_target.Clear();
                Show(this, m_target);
            }
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
            BaseItem owner = m_owner as BaseItem;
            if (m_target == null && owner != null && owner.ParentCollection != null)
            {
                owner.ParentCollection.Refresh();
            }
        }

        private static void Show(SubItemsCollection items, ToolStripItemCollection target)
        {
            foreach (BaseItem item in items)
            {
                if (item.BeginGroup && target.Count > 0)
                {
                    target.Add(new ToolStripSeparator());
                }
                if (item is ItemContainer)
                {
                    Show(item.SubItems, target);
                }
                else
                {
                    target.Add(item.ToolStripItem);
                }
            }
        }
    }

    /// <summary>Text as the text markup of these controls shows it: tags are not shown, &lt;br/&gt; breaks the
    /// line, &amp;nbsp; is a space, and the line breaks of the text itself are not shown.</summary>
    internal static class TextMarkup
    {
        internal static string Plain(string text)
        {
            const string tag = @"</?[A-Za-z][^<>]*>";
            if (text == null || (!Regex.IsMatch(text, tag) && text.IndexOf("&nbsp;") < 0))
            {
                return text;
            }
            text = Regex.Replace(text, @"[\r\n]+", "");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            return Regex.Replace(text, tag, "").Replace("&nbsp;", " ");
        }
    }
}
