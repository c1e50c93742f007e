using System;
using System.Collections.Generic;


// Defines the plugin API. Any plugin intended for use within Investigator
// must implement IInvestigatorPlugin in this project.
namespace CYNEZA.Olap.Plugin.Api
{  
    /// <summary>
    /// IInvestigatorPlugin defines the plugin API. 
    /// Any plugins intended for use within Investigator must implement IInvestigatorPlugin.
    /// </summary>

    public interface IInvestigatorPlugin
    {
        /// <summary>
        /// The host is not shown subscribing here; a plugin raises this to signal its state or
        /// menus have changed.
        /// </summary>
        event EventHandler Change;

        /// <summary>
        /// RibbonMenuGroups is a List of all defined RibbonMenuGroups.
        /// Each RibbonMenuGroup has a set of MenuItems.
        /// If presentation code receives null or an empty List
        /// it just hides the Ribbon Menu.
        /// </summary>
        List<RibbonMenuGroup> RibbonMenuGroups { get; }

        /// <summary>
        /// FieldListHierarchyItems is a List of all defined plugin methods
        /// which can be called from a single hierarchy context.
        /// List<MenuItem> would typically contain several MenuItems
        /// which call different plugin methods on a given hierarchy.
        /// If presentation code receives null or an empty List
        /// it just suppresses the popupmenu.
        /// </summary>
        List<MenuItem> FieldListHierarchyItems { get; }

        /// <summary>
        /// FieldListMeasureItems is a List of all defined plugin methods
        /// which can be called from a calculated Measure context.
        /// List<MenuItem> would typically contain several MenuItems
        /// which call different plugin methods on a given measure.
        /// If presentation code receives null or an empty List
        /// it just suppresses the popupmenu.
        /// </summary>
        List<MenuItem> FieldListMeasureItems { get; }

        /// <summary>
        /// GridContextMenuItems is a List of all defined plugin methods
        /// which could be called from a datagrid selection context.
        /// List<MenuItem> would typically contain several MenuItems
        /// which call different plugin methods on a given datagrid selection.
        /// If presentation code receives null or an empty List
        /// it just suppresses the popupmenu.
        /// </summary>
        List<MenuItem> GridContextMenuItems { get; }

        /// <summary>
        /// CellContextMenuItems is a List of all defined plugin methods
        /// which could be called from a datagrid cell selection context.
        /// List<MenuItem> would typically contain several MenuItems
        /// which call different plugin methods on a given set of cell values.
        /// If presentation code receives null or an empty List
        /// it just suppresses the popupmenu.
        /// </summary>
        List<MenuItem> CellContextMenuItems { get; }

        /// <summary>
        /// ID is a unique GUID for this plugin.
        /// </summary>
        System.Guid ID { get; }

        /// <summary>
        /// InvestigatorExists true if and only if the host app has
        /// passed a valid Investigator invstigator object through SetInvestigator.
        /// </summary>
        bool InvestigatorExists { get; set; }

        /// <summary>
        /// CubeExists true if and only if the host app has passed the API
        /// a valid Investigator cube.
        /// </summary>
        bool CubeExists { get; set; }

        /// <summary>
        /// CalcBarFocus true if and only if the host app has passed the API
        /// an event signifying that the formula bar has gained focus,
        /// presumably due to a user clicking in it.
        /// Might be relevant to plugin Edit methods.
        /// </summary>
        bool CalcBarFocus { get; set; }

        /// <summary>
        /// SetInvestigator is called by the host assembly to return an Investigator object.
        /// This object model will be used for interacting with the Investigator.
        /// </summary>
        void SetInvestigator(object investigator);

        /// <summary>
        /// SelectionContext is called by the host assembly when
        /// selection context within the application changes.
        /// </summary>
        SelectionContext SelectionContext { get; set; }

        /// <summary>
        /// OnMenuItemClicked is called by the presentation layer when a 
        /// MenuItem  is clicked or executed. MenuItem is the same object 
        /// returned by a previous call to RibbonMenuGroups and / or ItemContextMenus and / or GridContextMenus.
        /// </summary>
        void OnMenuItemClicked(MenuItem sender);

        /// <summary>
        /// GetEnabled is called by the presentation layer to determine if a
        /// MenuItem is enabled.
        /// </summary>
        bool GetEnabled(MenuItem item);

        /// <summary>
        /// GetVisible is called by the presentation layer to determine if a
        /// MenuItem is visible.
        /// </summary>
        bool GetVisible(MenuItem item);

        /// <summary>
        /// OnEditCalculation is called by the presentation layer when the user
        /// wishes to edit a plugin defined calculated measure.
        /// </summary>
        void OnEditCalculation(string memberUniqueName);
    }

    /// <summary>
    /// MenuTab represents the Ribbon Menu Tabs.
    /// </summary>
    public enum MenuTab { Home, Calculations }

    /// <summary>
    /// PluginAction represents an enumerated set of actions to be 
    /// passed to a plugin's OnMenuItemClicked call.
    /// </summary>
    public enum PluginAction { Execute, PasteCalculation }
}
