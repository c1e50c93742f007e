using System;
using System.Collections.Generic;
using System.Drawing;

namespace CYNEZA.Olap.Plugin.Api
{
    /// <summary>
    /// Represents a clickable menu item, which can belong to the Ribbon or to a context menu.
    /// Presentation assemblies MUST be able to handle null MenuItem objects.
    /// </summary>
    public class MenuItem
    {
        /// <summary>
        /// Process-wide registry of every id ever used, kept upper-cased; entries are never
        /// removed.
        /// </summary>
        static System.Collections.ArrayList m_ids = new System.Collections.ArrayList();
        IInvestigatorPlugin m_plugin;
        string m_id;
        string m_caption;
        Image m_image;
        object m_tag;
        List<MenuItem> m_subItems = new List<MenuItem>();

        public MenuItem(IInvestigatorPlugin plugin, string id, string caption, Image image)
        {
            // Ids are normalised to upper case before the duplicate check, so "Paste" and "PASTE"
            // collide, and ID always returns the upper-cased form. A null id throws
            // NullReferenceException here.
            id = id.ToUpper();
            if (m_ids.Contains(id))
                throw new Exception("RibbonMenuGroup constructor - the menu item id " + id + " already exists.");
            // Registration happens before the fields are set; the id stays reserved even if the
            // object is later dropped.
            m_ids.Add(id);

            m_plugin = plugin;
            m_id = id;
            m_caption = caption;
            m_image = image;
        }

        public string ID
        {
            get { return m_id; }
        }

        public string Caption
        {
            get { return m_caption; }
        }

        public Image Image
        {
            get { return m_image; }
        }

        /// <summary>
        /// The live list is returned; sub-items are added by mutating it.
        /// </summary>
        public List<MenuItem> SubItems
        {
            get { return m_subItems; }
        }

        public object Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        /// <summary>
        /// Called by the host assembly when the menu item is clicked.
        /// </summary>
        public void OnMenuItemClicked(object sender, EventArgs args)
        {
            // Routes the click back to the owning plugin with this item as the sender, so the
            // plugin can identify it by reference or ID.
            m_plugin.OnMenuItemClicked(this);
        }

        public bool GetEnabled()
        {
            // Enabled and visible state are not cached; each call asks the plugin again.
            return m_plugin.GetEnabled(this);
        }

        public bool GetVisible()
        {
            return m_plugin.GetVisible(this);
        }
    }
}
