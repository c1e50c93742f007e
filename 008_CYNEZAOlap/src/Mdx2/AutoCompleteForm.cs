using System;

namespace CYNEZA.Olap.Mdx2
{
    internal class AutoCompleteForm : System.Windows.Forms.Form
    {
        private const Int32 WM_KEYDOWN = 0x0100;

        private System.Windows.Forms.ListView m_lvCompleteItems;
        private System.Windows.Forms.ColumnHeader m_columnHeaderImage;
        private System.Windows.Forms.ImageList m_imageList;
        private System.ComponentModel.IContainer components;
        private bool m_ignoreKeyPress;

        internal event System.EventHandler ItemSelected;
        internal event System.EventHandler PassKey;

        private int m_selectedIndex = -1;

        internal AutoCompleteForm()
        {
            this.InitializeComponent();

            this.m_lvCompleteItems.ShowItemToolTips = true;
            this.m_lvCompleteItems.Focus();
            this.m_lvCompleteItems.LostFocus += new System.EventHandler(this.m_lvCompleteItems_LostFocus);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoCompleteForm));
            this.m_lvCompleteItems = new System.Windows.Forms.ListView();
            this.m_columnHeaderImage = new System.Windows.Forms.ColumnHeader();
            this.m_imageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // m_lvCompleteItems
            // 
            this.m_lvCompleteItems.BackColor = System.Drawing.SystemColors.Window;
            this.m_lvCompleteItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnHeaderImage});
            this.m_lvCompleteItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lvCompleteItems.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lvCompleteItems.FullRowSelect = true;
            this.m_lvCompleteItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_lvCompleteItems.HideSelection = false;
            this.m_lvCompleteItems.LabelWrap = false;
            this.m_lvCompleteItems.Location = new System.Drawing.Point(3, 3);
            this.m_lvCompleteItems.MultiSelect = false;
            this.m_lvCompleteItems.Name = "m_lvCompleteItems";
            this.m_lvCompleteItems.Size = new System.Drawing.Size(238, 130);
            this.m_lvCompleteItems.SmallImageList = this.m_imageList;
            this.m_lvCompleteItems.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.m_lvCompleteItems.TabIndex = 1;
            this.m_lvCompleteItems.UseCompatibleStateImageBehavior = false;
            this.m_lvCompleteItems.View = System.Windows.Forms.View.Details;
            this.m_lvCompleteItems.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_lvCompleteItems_MouseUp);
            this.m_lvCompleteItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_lvCompleteItems_KeyDown);
            this.m_lvCompleteItems.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.m_lvCompleteItems_KeyPress);
            // 
            // m_columnHeaderImage
            // 
            this.m_columnHeaderImage.Text = "Item Column";
            this.m_columnHeaderImage.Width = 150;
            // 
            // m_imageList
            // 
            this.m_imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_imageList.ImageStream")));
            this.m_imageList.TransparentColor = System.Drawing.Color.White;
            this.m_imageList.Images.SetKeyName(0, "Function.png");
            this.m_imageList.Images.SetKeyName(1, "Keyword.png");
            this.m_imageList.Images.SetKeyName(2, "Select.png");
            this.m_imageList.Images.SetKeyName(3, "Cube.png");
            this.m_imageList.Images.SetKeyName(4, "Dimension.png");
            this.m_imageList.Images.SetKeyName(5, "Hierarchy.png");
            this.m_imageList.Images.SetKeyName(6, "Level.png");
            this.m_imageList.Images.SetKeyName(7, "Spreadsheet.png");
            // 
            // AutoCompleteForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(244, 136);
            this.ControlBox = false;
            this.Controls.Add(this.m_lvCompleteItems);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(250, 176);
            this.MinimizeBox = false;
            this.Name = "AutoCompleteForm";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.VisibleChanged += new System.EventHandler(this.AutoCompleteForm_VisibleChanged);
            this.ResumeLayout(false);

        }

        #endregion

        internal string SelectedItem
        {
            get
            {
                if (m_lvCompleteItems.SelectedItems.Count == 0)
                    return null;

                return m_lvCompleteItems.SelectedItems[0].Text;
            }
        }

        internal Int32 ItemHeight
        {
            get { return 18; }
        }

        internal Int32 SelectedIndex
        {
            get { return m_selectedIndex; }

            set
            {
                m_selectedIndex = value;

                if (this.Visible)
                {
                    m_lvCompleteItems.Items[m_selectedIndex].Selected = true;
                    m_lvCompleteItems.EnsureVisible(m_selectedIndex);
                }
            }
        }

        internal void Add(String text, Int32 type)
        {
            System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(text, type);
            item.ToolTipText = text;

            m_lvCompleteItems.Items.Add(item);
        }

        internal Int32 Count
        {
            get { return m_lvCompleteItems.Items.Count; }
        }

        internal Int32 IndexOf(String text)
        {
            foreach (System.Windows.Forms.ListViewItem item in m_lvCompleteItems.Items)
            {
                if (item.Text == text)
                    return m_lvCompleteItems.Items.IndexOf(item);
            }

            return -1;
        }

        internal void Clear()
        {
            m_lvCompleteItems.Items.Clear();
        }

        internal String GetBestMatchingItem(String text)
        {
            Int32 maxMatch = -1;
            String bestItem = null;

            foreach (System.Windows.Forms.ListViewItem item in m_lvCompleteItems.Items)
            {
                String itemText = item.Text;
                bool isCompatible = true;

                for (int i = 0; i < Math.Min(itemText.Length, text.Length); i++)
                {
                    if (Char.ToUpper(itemText[i]) != Char.ToUpper(text[i]))
                    {
                        isCompatible = false;
                        if (i - 1 > maxMatch)
                        {
                            maxMatch = i;
                            break;
                        }
                    }
                }

                if (isCompatible && Math.Min(itemText.Length, text.Length) > maxMatch)
                {
                    maxMatch = Math.Min(itemText.Length, text.Length);
                    bestItem = itemText;
                }
            }

            if (bestItem == null)
                m_lvCompleteItems.SelectedItems.Clear();

            return bestItem;
        }

        private void AutoCompleteForm_VisibleChanged(object sender, System.EventArgs e)
        {
            m_columnHeaderImage.Width = m_lvCompleteItems.Width - 20;

            if (this.Visible && m_selectedIndex >= 0 && m_selectedIndex < m_lvCompleteItems.Items.Count)
            {
                m_lvCompleteItems.Items[m_selectedIndex].Selected = true;
                m_lvCompleteItems.EnsureVisible(m_selectedIndex);
            }
        }

        private void m_lvCompleteItems_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Escape:
                    this.Hide();
                    m_ignoreKeyPress = true;
                    break;
                case System.Windows.Forms.Keys.Return:
                    this.ItemSelected(this, System.EventArgs.Empty);
                    m_ignoreKeyPress = true;
                    break;
                case System.Windows.Forms.Keys.Down:
                    if (this.SelectedIndex < m_lvCompleteItems.Items.Count - 1)
                        this.SelectedIndex++;

                    break;
                case System.Windows.Forms.Keys.Up:
                    if (this.SelectedIndex > 0)
                        this.SelectedIndex--;

                    break;
                case System.Windows.Forms.Keys.Back:
                    PassKey(this, new System.Windows.Forms.KeyPressEventArgs('\b'));
                    m_ignoreKeyPress = true;
                    break;

                case System.Windows.Forms.Keys.Right:
                    break;
            }

            e.Handled = true;
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            switch (keyData)
            {
                case System.Windows.Forms.Keys.Tab:
                    this.ItemSelected(this, System.EventArgs.Empty);
                    m_ignoreKeyPress = true;
                    break;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void m_lvCompleteItems_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;

            if (m_ignoreKeyPress)
            {
                m_ignoreKeyPress = false;
                return;
            }

            var exceptions = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_1234567890$";

            if (!exceptions.Contains(e.KeyChar.ToString()))
                this.ItemSelected(this, new ItemSelectedArgs(e.KeyChar));
            else
                PassKey(this, e);
        }

        private void m_lvCompleteItems_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.ItemSelected(this, System.EventArgs.Empty);
        }

        private void m_lvCompleteItems_LostFocus(object sender, EventArgs e)
        {
            m_lvCompleteItems.SelectedItems.Clear();

            // Raise this event anyway, so textbox will lost focus,
            // which is needed for correct validation behaivur
            this.ItemSelected(this, System.EventArgs.Empty);
        }
    }
}
