#region Using directives

using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Soap;
using System.ComponentModel.Design;
using System.Windows.Forms;

#endregion // Using directives

namespace Infragistics.Win.SupportDialogs.RibbonCustomizationProvider
{
	#region StockItemModificationOption Enum

	/// <summary>
	/// Specifies which stock items modification options are enabled when the dialget is shown.
	/// </summary>
	[Flags]
	public enum StockItemModificationOption
	{
		/// <summary>
		/// No options are enabled. All tabs/groups/tools may still be added in the customization dialog.
		/// However, none of the stock items will be modifiable.
		/// </summary>
		None = 0,

		/// <summary>
		/// Allows the developer to specify a tab can be removed.
		/// </summary>
		AllowTabRemove = 0x1,

		/// <summary>
		/// Allows the developer to specify whether a tab can be modified.
		/// </summary>
		AllowTabModify = 0x2,

		/// <summary>
		/// Allows the developer to specify whether a tab can be shown or hidden.
		/// </summary>
		AllowTabShowHide = 0x4,

		/// <summary>
		/// Allows the developer to specify whether a tab can be repositioned.
		/// </summary>
		AllowTabReposition = 0x8,

		/// <summary>
		/// Allows the developer to specify whether groups can be added to a tab.
		/// </summary>
		AllowTabAddGroups = 0x10,

		/// <summary>
		/// Allows the developer to specify whether a tab can be moved froma contextual group to the main tab group and vice versa.
		/// </summary>        
		AllowTabChangeContextualGroup = 0x20,

		/// <summary>
		/// Allows the developer to specify whether a group can be removed.
		/// </summary>
		AllowGroupRemove = 0x40,

		/// <summary>
		/// Allows the developer to specify whether a group can be modified.
		/// </summary>
		AllowGroupModify = 0x80,

		/// <summary>
		/// Allows the developer to specify whether a group can be shown or hidden.
		/// </summary>
		AllowGroupShowHide = 0x100,

		/// <summary>
		/// Allows the developer to specify whether a group can be repositioned.
		/// </summary>
		AllowGroupReposition = 0x200,

		/// <summary>
		/// Allows the developer to specify whether a tool can be added to a group.
		/// </summary>
		AllowGroupAddTools = 0x400,

		/// <summary>
		/// Allows the developer to specify whether a tool can be removed.
		/// </summary>
		AllowToolRemove = 0x800,

		/// <summary>
		/// Allows the develooper to specify whether a tool can be modified.
		/// </summary>
		AllowToolModify = 0x1000,

		/// <summary>
		/// Allows the developer to specify whether a tool can be shown or hidden.
		/// </summary>
		AllowToolShowHide = 0x2000,

		/// <summary>
		/// Allows the developer to specify whether a tool can be repositions.
		/// </summary>
		AllowToolReposition = 0x4000,

		/// <summary>
		/// All options are enabled. All tools/groups/tabs may be modified, shown/hidden, repositioned, and removed in the 
		/// customization dialog.
		/// </summary>
        All = 0x7FFF,
	};

	#endregion StockItemModificationOption Enum

	#region Direction Enum

	/// <summary>
	/// Direction in which an item is moved within its list or tree.
	/// </summary>
	internal enum Direction
	{
		/// <summary>
		/// Up and Down are the only two members, so code that tests one can treat every other value
		/// as the other.
		/// </summary>
		Up,
		Down
	}

	#endregion Direction Enum

	#region ActiveRibbonActionButton Enum

	/// <summary>
	/// Which ribbon action button is currently active in the dialog; unlike the public flags enum,
	/// exactly one value holds at a time.
	/// </summary>
	internal enum ActiveRibbonActionButton
	{
		/// <summary>
		/// None is the default value of this enum, so an unset field means no action button is
		/// active.
		/// </summary>
		None,
		/// <summary>
		/// Modify, ShowHide and Remove correspond to the Allow*Modify, Allow*ShowHide and
		/// Allow*Remove flags of StockItemModificationOption.
		/// </summary>
		Modify,
		ShowHide,
        /// <summary>
        /// Remove, and the NewGroup member below, have the same names as members of
        /// RibbonItemAction, but the two enums are separate types, so values convert by name and
        /// not by number.
        /// </summary>
        Remove,
        /// <summary>
        /// ShowHide is one button here, while RibbonItemAction has separate Show and Hide members,
        /// so these numeric values differ from RibbonItemAction values.
        /// </summary>
        NewGroup
    }

    #endregion ActiveRibbonActionButton Enum

    #region RibbonItemAction Enum

    /// <summary>
    /// Specifies the action that is performed on a ribbon item
    /// </summary>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public enum RibbonItemAction
    {
        /// <summary>
        /// Modified items in the ribbon
        /// </summary>
        Modify,

        /// <summary>
        /// Showed items in the ribbon
        /// </summary>
        Show,

        /// <summary>
        /// Hid items in the ribbon
        /// </summary>
        Hide,
        
        /// <summary>
        /// Removed items from the ribbon
        /// </summary>
        Remove,

        /// <summary>
        /// Newly created groups in the ribbon
        /// </summary>
        NewGroup,
    }

    #endregion // RibbonItemAction

    #region RibbonItemTreeNodeType Enum

    /// <summary>
    /// Kind of node in the ribbon items tree, going from contextual tab group through tab and group
    /// down to tool.
    /// </summary>
    internal enum RibbonItemTreeNodeType
	{
		/// <summary>
		/// The first four members follow the ribbon hierarchy from outermost to innermost, so code
		/// that depends on declaration order must keep new members after them.
		/// </summary>
		ContextualNode,
		RibbonTabNode,
		RibbonGroupNode,
		ToolNode,
        /// <summary>
        /// NewGroupNode is listed after ToolNode and does not fit the nesting order of the members
        /// above it.
        /// </summary>
        NewGroupNode
    }

	#endregion RibbonItemTreeNodeType Enum

	#region AvailableItemsType Enum

	/// <summary>
	/// Specifies which set of available items is displayed
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public enum AvailableItemsType
	{
		/// <summary>
		/// Items to display in the "Popular Commands" treeview.
		/// </summary>
		PopularCommands,
		
		/// <summary>
		/// Items to display in the "All Commands" treeview.
		/// </summary>
		AllCommands,
		
		/// <summary>
		/// Items to display in the "Applcation Menu Commands" treeview.
		/// </summary>
		ApplicationMenuCommands,
        
        /// <summary>
        /// Items to display in the All Ribbon Tabs treeview.
        /// </summary>
        AllTabs,

        /// <summary>
        /// Items to display in the Main Ribbon Tab treeview.
        /// </summary>
        MainTabs,

        /// <summary>
        /// Items to display in the Contextual Tabs treeview.
        /// </summary>
        ToolTabs,

        /// <summary>
        /// Items to display in the QAT list view.
        /// </summary>
        QAT,

        /// <summary>
        /// Specifies that we only want to display tabs or groups that have
        /// been created by the customization dialog
        /// </summary>
        CustomTabsAndGroups,
	}

	#endregion AvailableItemsType Enum

    #region PropertyIds Enum

    /// <summary>
    /// Specifies the ids for ribbon properties
    /// </summary>
    public enum PropertyIds
    {
        /// <summary>
        /// Specifies whether or not the user is allowed to modify items in the QAT
        /// </summary>
        AllowQATCustomization,

        /// <summary>
        /// Specifies whether or not the user is allowed to modify items in the ribbon
        /// </summary>
        AllowRibbonCustomization,

        /// <summary>
        /// Specifies the serialization format used by the Export and Import buttons
        /// located on the MiscellaneousUserControl.
        /// </summary>
        DefaultSerializationFormat,

        /// <summary>
        /// Specifies whether or not the application menu should be displayed in the Available Commands
        /// treeview and the All Ribbon Tabs treeview.
        /// </summary>
        ShowApplicationMenuCommands,

        /// <summary>
        /// Specifies which items in the ribbon the user is able to modify.
        /// </summary>
        StockItemModificationOptions,

        /// <summary>
        /// Specifies the toolbars manager whose ribbon is customized.
        /// </summary>
        ToolbarsManager
    }

    #endregion // PropertyIds Enum

    #region BeforeCustomizationDialogDisplayedEventHandler Delegate

    /// <summary>
    /// Delegate for handling the event that occurs before the customization dialog is displayed.
    /// </summary>
    public delegate void BeforeCustomizationDialogDisplayedEventHandler( object sender, BeforeCustomizationDialogDisplayedEventArgs e );

    #endregion BeforeCustomizationDialogDisplayedEventHandler Delegate

    #region AfterCustomizationDialogClosedEventHandler Delegate

    /// <summary>
    /// Delegate for handling the event that occurs after the customization dialog is closed.
    /// </summary>
    public delegate void AfterCustomizationDialogClosedEventHandler( object sender, AfterCustomizationDialogClosedEventArgs e );

    #endregion AfterCustomizationDialogClosedEventHandler Delegate
}
