/*
 * Describes one group of menu items placed on a Ribbon tab and tied to the plugin that created it.
 * Group ids go into a static list shared by all instances, so each id can be constructed only once
 * per process. The item list starts empty and callers fill it through Items.
 */
using System;
using System.Collections.Generic;

namespace CYNEZA.Olap.Plugin.Api
{
    /// <summary>
    /// Represents a defined menu group within the Ribbon.
    /// Presentation assemblies MUST be able to handle null RibbonMenuGroup objects.
    /// </summary>
    public class RibbonMenuGroup
    {
        private IInvestigatorPlugin m_plugin;
        private string m_id;
        private MenuTab m_menuTab;
        private string m_caption;
        private List<MenuItem> m_items = new List<MenuItem>();
        /// <summary>
        /// Entries are never removed, so rebuilding a group with an id already used throws.
        /// </summary>
        static System.Collections.ArrayList m_ids = new System.Collections.ArrayList();

        public RibbonMenuGroup(IInvestigatorPlugin plugin, string id, MenuTab menuTab, string caption)
        {
            // The match is exact and case-sensitive, unlike MenuItem, which upper-cases its ids. A
            // duplicate throws before the id is added.
            if (m_ids.Contains(id))
                throw new Exception("RibbonMenuGroup constructor - the ribbon menu group id " + id + " already exists.");

            m_plugin = plugin;

            m_id = id;
            m_ids.Add(id);
            m_menuTab = menuTab;
            m_caption = caption;
        }

        public string ID
        {
            get { return m_id; }
        }

        public MenuTab MenuTab
        {
            get { return m_menuTab; }
        }

        public string Caption
        {
            get { return m_caption; }
        }

        public List<MenuItem> Items
        {
            get { return m_items; }
        }
    }
}
