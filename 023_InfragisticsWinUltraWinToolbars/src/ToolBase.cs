/*
 * Resolves a tool's effective settings and display pieces from the tool it stands for and from its
 * owner. Most `Resolved` getters go to `UnderlyingTool` (a merge tool's child, a root menu's tool,
 * or the tool itself) and fall back to this tool's own `SharedProps`. The `Customized*` setters
 * store their value on `ToolWithCustomizeSettings` and bump the shared metrics version on change.
 * UI element type, image list, role, hot-key prefix and transition flags are picked from the owner
 * kind: popup menu, application menu area, toolbar or ribbon group. Image size flows from
 * `ImageSizeResolved` through `ResolvingImageSize` into helpers that choose fixed sizes from the
 * screen DPI width and the tool key.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

// Disable warning CS1690 - Accessing a member on a field of a marshal-by-reference 
// class may cause a runtime exception if the field is a value type.
#pragma warning disable 1690
using System.Runtime.Serialization.Formatters.Soap;
#pragma warning restore 1690

using Infragistics.Win;
using Infragistics.Win.Layout;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.FormattedLinkLabel;

using FormResizeStyles = Infragistics.Win.UltraWinToolbars.FormResizeStyle;
using ToolbarDockAreas = Infragistics.Win.UltraWinToolbars.DockArea;
using ToolbarClosedEventArgs = Infragistics.Win.UltraWinToolbars.ToolbarOpenedClosedEventArgs;
using ToolbarOpenedEventArgs = Infragistics.Win.UltraWinToolbars.ToolbarOpenedClosedEventArgs;
using ToolbarClosedEventHandler = Infragistics.Win.UltraWinToolbars.ToolbarOpenedClosedEventHandler;
using ToolbarOpenedEventHandler = Infragistics.Win.UltraWinToolbars.ToolbarOpenedClosedEventHandler;
using Infragistics.Win.AppStyling;
using Infragistics.Win.Notifications;

#endregion Using directives

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Base for all tool classes.
	/// </summary>
	[ TypeConverter( typeof(ExpandableObjectConverter) ) ]
	[ DesignerSerializer( "Infragistics.Win.UltraWinToolbars.ToolCodeDomSerializer, Fensarix.Win.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a" ) ]
	[ DefaultProperty( "SharedProps" ) ]
	public abstract partial class ToolBase : KeyedSubObjectBase, IComparable, IKeyTipProvider, IProcessMnemonic, INotificationBadgeProvider, INotificationBadgeSettingsOwner
	{
		#region Public Properties

		// <doc-displayname>SharedPropsInternal Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// <para class="body">Provides access to the &lt;see cref="ToolBase.SharedProps">SharedProps&lt;/see> property of the tool to code dom serializer.</para>
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public SharedProps SharedPropsInternal
		{
			// While serializing, returns null when `ShouldSerializeSharedPropsInternal` is false,
			// so the content-serialized property writes nothing. Outside serialization it always
			// hands back `SharedProps`.
			get
			{
				if ( 
					this.IsSerializing && 
					this.ShouldSerializeSharedPropsInternal() == false )
				{
					return null;
				}

				return this.SharedProps;
			}
		}
		/// <summary>
		/// Internal method to the property serializer.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		protected bool ShouldSerializeSharedPropsInternal()
		{
			// Follows the component model's `ShouldSerialize<Name>` naming pattern for
			// `SharedPropsInternal` and simply forwards to the `SharedProps` check.
			return this.ShouldSerializeSharedProps();
		}

		// <doc-displayname>ShortcutResolved Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// <para class="body">returns the underlying tool (if it's an mdi merge tool) and uses the shortcut from that tool.</para>
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Shortcut ShortcutResolved
		{
			get
			{
				// A customized shortcut wins over everything, including the underlying tool's
				// shortcut.
				if ( this.SharedProps.IsShortcutCustomized )
					return this.SharedProps.CustomizedShortcut;

				ToolBase underlyingTool = this.UnderlyingTool;

				// A tool whose `UnderlyingTool` is null, such as a merge tool with no child data,
				// has no shortcut.
				if ( underlyingTool == null )
					return Shortcut.None;

				// Recurses into the underlying tool, which applies the same order; the recursion
				// stops at the tool whose `UnderlyingTool` is itself.
				if ( underlyingTool != this )
					return underlyingTool.ShortcutResolved;

				return this.SharedProps.Shortcut;
			}
		}

		// <doc-displayname>SpringResolved Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// <para class="body">returns the underlying tool (if it's an mdi merge tool) and uses the spring setting from that tool. If CanSetToolWidth returns false it resolves to false.</para>
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public bool SpringResolved
		{
			get 
			{
				// The customize-mode check is skipped for tools on a task pane toolbar and for
				// tools in a ribbon group.
				UltraToolbarBase toolbar = this.OwningToolbarInternal;

				if ( toolbar == null || toolbar.OwningTaskPaneToolbar == null )
				{
					if ( !this.OwnerIsRibbonGroup )
					{
						UltraToolbarsManager manager = this.ToolbarsManager;

						// While customizing with toolbars expanded to show all tools (or with no
						// dialog present), spring is forced off.
						if ( manager.Customizing == true &&
							( manager.CustomizeDialog == null ||
							manager.CustomizeDialog.ExpandToolbarsToDisplayAllTools ) )
						{
							// if the manager is customizing and the toolbars are
							// expanded to give access to all tools return false.
							return false;
						}
					}
				}


				// Tools that cannot have their width set never spring, whatever the other settings
				// say.
				if ( this.CanSetToolWidth == false )
				{
					return false;
				}

				// Reads the `underlyingTool` field rather than the `UnderlyingTool` property, so
				// only an explicitly linked tool is consulted here.
				if ( this.underlyingTool != null && this.underlyingTool != this )
					return this.underlyingTool.SpringResolved;

				// If current is Header Label tool then we dont need spring
				if ( this is TaskPaneToolbarMenuTool && toolbar != null && toolbar.OwningTaskPaneToolbar != null && toolbar.OwningTaskPaneToolbar.ShowHeaderLabelInToolbar)
				{
					return false;
				}

				// An instance-level spring value overrides the shared one once it has been set,
				// and any value other than `False` counts as true. Example: instance `True` with
				// shared `false` gives true.
				if( this.instanceProps != null && this.instanceProps.ShouldSerializeSpring())
				{
					if(this.instanceProps.Spring == Infragistics.Win.DefaultableBoolean.False)
						return false;

					return true;
				}

				return this.SharedProps.Spring;
			}
		}

		// <doc-displayname>ToolbarsManager Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// <para class="body">Returns a reference to the UltraToolbarsManager that this tool belongs to. Returns null if the tool doesn't belong to an UltraToolbarsManager.</para>
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UltraToolbarsManager ToolbarsManager
		{
			// These three tool types are reached through their owning toolbar or menu instead of a
			// parent collection.
			get
			{
				// If the tool is a SystemActionTool, SystemMenuTool or RibbonPinButtonTool it does not have a
				// parent collection so we need to get the toolbars manager through its owner
				if ( ( this is SystemActionTool || 
						this is SystemMenuTool ||
						this is RibbonPinButtonTool )  )
				{
					if ( this.OwnerIsToolbarInternal )
						return this.OwningToolbarInternal.ToolbarsManager;

					return this.OwningMenuInternal.ToolbarsManager;
				}

				// The current parent collection is preferred; the uncustomized one is the
				// fallback; with neither the result is null.
				if ( this.parentCollection != null )
					return this.parentCollection.ToolbarsManager;
	
				if ( this.unCustomizedParentCollection != null )
					return this.unCustomizedParentCollection.ToolbarsManager;	

				return null;
			}
		}

		// <doc-displayname>ToolTipTextFormattedResolved Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// <para class="body">returns the underlying tool (if it's an mdi merge tool) and uses the ToolTipTextFormatted setting from that tool.</para>
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string ToolTipTextFormattedResolved
		{
			get 
			{
				// For ordinary tools `UnderlyingTool` returns the tool itself, so the local
				// fallback is only used when `UnderlyingTool` is null.
				if ( this.UnderlyingTool != null )
					return this.UnderlyingTool.SharedProps.ToolTipTextFormatted;

				return this.SharedProps.ToolTipTextFormatted;
			}
		}

		// <doc-displayname>ToolTipTextResolved Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// <para class="body">returns the underlying tool (if it's an mdi merge tool) and uses the ToolTipText setting from that tool. If the underlying tool has a tooltip specified, that is used; otherwise the default tooltip is used, unless its blank (in which case a tooltip does not get shown).</para>
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string ToolTipTextResolved
		{
			get 
			{
				// The underlying tool's text is used only when it has been explicitly set, because
				// `ShouldSerializeToolTipText` must be true. Otherwise `DefaultToolTipText`
				// applies, even for a merge tool.
				if ( this.UnderlyingTool != null && UnderlyingTool.SharedProps.ShouldSerializeToolTipText() )
					return this.UnderlyingTool.SharedProps.ToolTipText;

				return this.DefaultToolTipText;
			}
		}
		
		// <doc-displayname>ToolTipTitleResolved Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// <para class="body">returns the underlying tool (if it's an mdi merge tool) and uses the ToolTipTitle setting from that tool.</para>
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string ToolTipTitleResolved
		{
			get 
			{
				if ( this.UnderlyingTool != null )
					return this.UnderlyingTool.SharedProps.ToolTipTitle;

				return this.SharedProps.ToolTipTitle;
			}
		}

		// <doc-displayname>UIElement Property</doc-displayname>
		// <doc-namespace>Infragistics.Win.UltraWinToolbars</doc-namespace>
		/// <summary>
		/// Returns a reference to the ui element for this tool.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UIElement UIElement
		{
			get 
			{
				// Looks up the element through the manager by element type and tool, so it returns
				// null when the tool has no manager.
				UltraToolbarsManager manager = this.ToolbarsManager;

				if ( manager == null )
					return null;

				// `Owner` is used for the application menu area and ribbon group tests.
				// `OwnerInternal` is used for the popup menu and toolbar tests.
				object owner = this.Owner;
				object ownerRaw = this.OwnerInternal;

				// attempt to create ui element
				if ( ownerRaw is PopupMenuTool || 
					 owner is ApplicationMenuAreaBase )
					return	manager.GetUIElement( typeof( PopupMenuItemUIElement ), this );
				else if ( ownerRaw is UltraToolbarBase ) 
				{
					// Some of our tools (e.g. combo's) are not supported as vertical
					// controls. So we need to dictate what ui element to create 
					// based not only on the orientation of the toolbar but the
					// current orientation of the control being displayed.
					if (this.IsOnVerticalToolbar)
						return manager.GetUIElement( this.GetVerticalToolbarUIElementType(), this );
					else
						return manager.GetUIElement( this.GetToolbarUIElementType(), this );
				}
				else if ( owner is RibbonGroup )
				{
					return manager.GetUIElement( GetRibbonToolUIElementType(), this );
				}

				// Any other owner kind yields no element.
				return null;
			}
		}

		/// <summary>
		/// Returns the role used for the edit area of the tool.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public virtual UIRole UIRoleForEditArea
		{
			get
			{
				// The base tool has no edit area role; overriding types supply one.
				return null;
			}
		}

		/// <summary>
		/// Returns the tool that provides the settings for this tool (the child tool if this is an mdi merge tool).
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public virtual ToolBase UnderlyingTool
		{
			get
			{
				// Resolution order: a popup menu that is not an MDI child menu is its own tool. An
				// unlinked non-root MDI child menu defers to its root tool. Next comes the
				// explicit `underlyingTool` field, then a merge tool's `ChildTool` from its `Tag`.
				// Anything else is itself.
				PopupMenuTool popupMenuTool = this as PopupMenuTool;

				if ( popupMenuTool != null )
				{
					if ( !popupMenuTool.IsMdiChildMenu )
						return this;

					if ( this.underlyingTool == null &&
						!this.IsRootTool &&
						this.sharedProps != null &&
						this.sharedProps.RootTool != null &&
						this.sharedProps.RootTool != this )
						return this.sharedProps.RootTool.UnderlyingTool;
				}

				if ( this.underlyingTool != null )
					return this.underlyingTool;

				if ( this.IsMdiMergeTool )
				{
					ToolsCollectionBase.MergeToolData mergeToolData = this.Tag as ToolsCollectionBase.MergeToolData;

					if ( mergeToolData != null )
						return mergeToolData.ChildTool;

					// A merge tool whose `Tag` holds no `MergeToolData` has no underlying tool,
					// which is what makes the `Resolved` getters above fall back or return
					// defaults.
					return null;
				}

				return this;
			}
		}

		/// <summary>
		/// Returns whether the tool is visible.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public bool VisibleResolved
		{
			get
			{
				// `VisibleResolved` and `VisibleWhenFloating` differ only in the flag passed to
				// `IsVisible`.
				return this.IsVisible( true );
			}
		}

		internal bool VisibleWhenFloating
		{
			get
			{
				return this.IsVisible( false );
			}
		}

		/// <summary>
		/// Returns the resolved width of the tool.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public int WidthResolved
		{
			get
			{
				// Delegates to `CalculateWidthResolved` with `true`.
				return this.CalculateWidthResolved( true );
			}
		}

		/// <summary>
		/// Gets or sets whether the tool uses a spacing icon.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public bool UseSpacingIcon
		{
			get
			{
				return this.useSpacingIcon;
			}
			set
			{
				// Plain stored flag; setting it raises no change notification and causes no
				// redraw.
				if ( this.useSpacingIcon != value )
					this.useSpacingIcon = value;
			}
		}
		#endregion Public Properties

		#region Internal Properties

		internal bool ShouldSerializeUseSpacingIcon()
		{
			// Always true, so `UseSpacingIcon` is serialized whatever its value.
			return true;
		}

		internal bool AlignRightOnToolbar
		{
			get
			{
				// When the tool is in Application Menu Footer then the button needs 
				// to be placed in a specific place on the UI element
				if ( this.Owner is ApplicationMenuFooterToolbar ) 
				{
					return true;
				}

				return this is SystemActionTool || this is ToolbarCloseButtonTool;
			}
		}

		internal bool AlwaysHiddenByMdiMerge
		{
			get 
			{
				// When the shared props have a root tool, its merge state replaces this tool's, so
				// every instance of the tool gets the same answer.
				MdiMergeState mergeState = this.MdiMergeState;

				if ( this.sharedProps != null && this.sharedProps.RootTool != null )
					mergeState = this.sharedProps.RootTool.MdiMergeState;

				// A bit test: true only if the `ReplacedByMdiMerge` flag is set in the combined
				// state.
				return ( mergeState & MdiMergeState.ReplacedByMdiMerge ) == MdiMergeState.ReplacedByMdiMerge;
			}
		}

		internal bool AreTransitionsEnabled
		{
			get
			{
				// With no manager in a control the areas resolve to `None`, so transitions are
				// off. `None` and `All` short-circuit before the owner is examined.
				ToolbarTransitionAreas resolved = (ToolbarTransitionAreas)(this.ToolbarsManagerInControl != null ? this.ToolbarsManagerInControl.TransitionAreasResolved : ToolbarTransitionAreas.None);

				switch ( resolved )
				{
					case ToolbarTransitionAreas.None:
						return false;
					case ToolbarTransitionAreas.All:
						return true;
				}

				object owner = this.Owner;
				object ownerRaw = this.OwnerInternal;

				// Each later test checks only the flag for the owner's category. Example: resolved
				// `MenuItems|RibbonTools` gives true on the quick access toolbar but false on the
				// main menu bar.
				if ( ownerRaw is PopupMenuTool || owner is ApplicationMenuAreaBase )
					return ( resolved & ToolbarTransitionAreas.MenuItems ) != 0;
				
				if ( owner is RibbonGroup )
					return ( resolved & ToolbarTransitionAreas.RibbonTools ) != 0;

				UltraToolbarBase toolbar = ownerRaw as UltraToolbarBase;
				
				if ( toolbar == null )
					return false;

				// These specific toolbar types are tested before the main menu bar check. Any
				// toolbar that matches nothing earlier uses the `ToolbarTools` flag.
				if ( toolbar is QuickAccessToolbar || 
					 toolbar is RibbonTabItemToolbar )
					return ( resolved & ToolbarTransitionAreas.RibbonTools ) != 0;

				if ( toolbar is ApplicationMenuFooterToolbar ) 
					return ( resolved & ToolbarTransitionAreas.MenuItems ) != 0;

				if ( toolbar.IsMainMenuBarInternal )
					return ( resolved & ToolbarTransitionAreas.MainMenuTools ) != 0;

				return ( resolved & ToolbarTransitionAreas.ToolbarTools ) != 0;
			}
		}

		internal virtual bool BringIntoViewOnKeyTipActivate
		{
			get
			{
                // By default a tool is not scrolled into view when its key tip activates;
                // overriding types can change this.
                return false;
            }
        }

		internal bool BumpedFromToolbar
		{ 
			get { return this.bumpedFromToolbar; }
			set
			{
				// Acts only on an actual change, so repeated assignments of the same value do
				// nothing.
				if ( value != this.bumpedFromToolbar )
				{
					this.bumpedFromToolbar = value;

					// When a control-hosting tool on a toolbar is bumped, and it is the tool that
					// contains the control, the control is moved far off-screen. Setting the flag
					// back to false does not move the control here.
					if ( value 
              && this.OwnerIsToolbarInternal 
              && null != this.UnderlyingTool
							&& this.UnderlyingTool is ControlContainerTool
							&& this.Control != null 
              && this.ToolWithContainedControl == this
							)
					{
						if ( null != this.Control )
							this.Control.Location = new Point( -10000, -10000 );
					}
				}
			}
		}

		internal virtual UIElementButtonStyle ButtonStyle
		{
			get
			{
				// Default button style for tools; overriding types supply others.
				return UIElementButtonStyle.Office2000ToolbarButton;
			}
		}

		/// <summary>
		/// Cached position data stored as given, with no validation.
		/// </summary>
		internal int CachedOwnerIndex
		{
			get {return this.cachedOwnerIndex;}
			set {this.cachedOwnerIndex = value;}
		}

		internal int CachedOwnerOccurrence
		{
			get {return this.cachedOwnerOccurrence;}
			set {this.cachedOwnerOccurrence = value;}
		}

		internal bool CanBeModified
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;

				// Modification is blocked only when the tool is inherited, has a manager, the
				// manager is not disposing, and it is in design mode.
				return	!this.InheritedResolved ||
						null == manager ||
						manager.IsDisposing || 
						!manager.IsDesignMode;
			}
		}

		internal string CaptionAsToolTip
		{
			get
			{
				// A null, empty or one-character caption is returned as is, without stripping.
				string caption = this.CaptionResolved;

				if ( string.IsNullOrEmpty( caption ) || caption.Length < 2 )
					return caption;

				// The stripped text is cached against the caption it came from, so it is
				// recomputed only when `CaptionResolved` changes.
				if ( null != this.captionAsToolTip && 
					caption == this.captionAsToolTipSource)
					return this.captionAsToolTip;

				this.captionAsToolTipSource = caption;
				this.captionAsToolTip		= Utilities.StripMnemonics(caption);

				return this.captionAsToolTip;
			}
		}

		internal string CategoryResolved
		{
			get
			{
				// A placeholder tool takes the category of its linked tool, or an empty string
				// when it has none.
				if ( this is MdiMergePlaceholderTool )
				{
					if ( this.underlyingTool != null )
						return this.underlyingTool.SharedProps.Category;

					return string.Empty;
				}

				else if ( this is PopupMenuTool && this.IsMdiMergeTool && this.underlyingTool != null )
				{
					return this.underlyingTool.SharedProps.Category;
				}

				return SharedProps.Category;
			}
		}

		internal bool CanEnterEditMode
		{
			get
			{
				// Edit mode needs an enabled tool, an editor, and an editor that accepts the
				// tool's `EditType`.
				return this.EnabledResolved && null != this.Editor && this.Editor.CanEditType(this.EditType);
			}
		}

		internal int ClickCount { get { return this.clickCount; } } 

		internal ToolBase ClonedFromTool { get { return this.clonedFromTool; } }		

		internal UIRole CurrentUIRole
		{
			get 
			{
				object owner = this.Owner;
				object ownerRaw = this.OwnerInternal;

				// Toolbars and ribbon groups use the toolbar role, menus and application menu
				// areas use the menu role, and any other owner gets null.
				if ( ownerRaw is UltraToolbarBase  || owner is RibbonGroup)					
					return this.UIRoleOnToolbars;

				if ( ownerRaw is PopupMenuTool ||
					 owner is ApplicationMenuAreaBase)
					return this.UIRoleOnMenus;

				return null;
			}			
		}

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]		
		public string CustomizedCaption
		{
			// All reads and writes go to `ToolWithCustomizeSettings`. The setter forwards once,
			// and the recursion ends at that tool, which stores the value.
			get { return this.ToolWithCustomizeSettings.customizedCaption; }
			set
			{
				if ( this.ToolWithCustomizeSettings != this )
				{
					this.ToolWithCustomizeSettings.CustomizedCaption = value;
					return;
				}

				// Only a real change bumps the shared metrics version.
				if ( value != this.customizedCaption )
				{
					this.customizedCaption = value;
					this.SharedProps.BumpMetricsVersion();
				}
			}
		}
		internal bool ShouldSerializeCustomizedCaption( bool resolve )
		{
			// With `resolve` false, only the tool that holds the settings reports a value. A
			// forwarding instance therefore does not serialize the same data again unless
			// `resolve` is true.
			if ( !resolve && !this.IsToolWithCustomizeSettings )
				return false;
			
			return false == ToolbarsManagerUtilities.IsNullOrEmpty( this.CustomizedCaption );
		}

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]		
		public ToolDisplayStyle CustomizedDisplayStyle
		{
			get { return this.ToolWithCustomizeSettings.customizedDisplayStyle; }
			set
			{
				// Validation runs before forwarding, so an undefined value throws on any instance.
				if ( false == Enum.IsDefined( typeof( ToolDisplayStyle ), value ) )
					throw new InvalidEnumArgumentException( "value", (int)value, typeof( ToolDisplayStyle ) );

				if ( this.ToolWithCustomizeSettings != this )
				{
					this.ToolWithCustomizeSettings.CustomizedDisplayStyle = value;
					return;
				}

				if ( value != this.customizedDisplayStyle )
				{
					this.customizedDisplayStyle = value;
					this.SharedProps.BumpMetricsVersion();
				}
			}
		}
		internal bool ShouldSerializeCustomizedDisplayStyle( bool resolve )
		{
			if ( !resolve && !this.IsToolWithCustomizeSettings )
				return false;

			// Compares against the enum's zero value, so only a non-default style is serialized.
			return this.CustomizedDisplayStyle != 0;
		}

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]		
		public Image CustomizedImage
		{
			get { return this.ToolWithCustomizeSettings.customizedImage; }
			set
			{
				if ( this.ToolWithCustomizeSettings != this )
				{
					this.ToolWithCustomizeSettings.CustomizedImage = value;
					return;
				}

				if ( value != this.customizedImage )
				{
					this.customizedImage = value;
					this.SharedProps.BumpMetricsVersion();
				}
			}
		}
		internal bool ShouldSerializeCustomizedImage( bool resolve )
		{
			if ( !resolve && !this.IsToolWithCustomizeSettings )
				return false;

			return this.CustomizedImage != null;
		}

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]		
		public DefaultableBoolean CustomizedIsFirstInGroup
		{
			get { return this.ToolWithCustomizeSettings.customizedIsFirstInGroup; }
			set
			{
				// Same forwarding and validation pattern as the display style.
				if ( false == Enum.IsDefined( typeof( DefaultableBoolean ), value ) )
					throw new InvalidEnumArgumentException( "value", (int)value, typeof( DefaultableBoolean ) );

				if ( this.ToolWithCustomizeSettings != this )
				{
					this.ToolWithCustomizeSettings.CustomizedIsFirstInGroup = value;
					return;
				}

				if ( value != this.customizedIsFirstInGroup )
				{
					this.customizedIsFirstInGroup = value;
					this.SharedProps.BumpMetricsVersion();
				}
			}
		}
		internal bool ShouldSerializeCustomizedIsFirstInGroup( bool resolve )
		{
			if ( !resolve && !this.IsToolWithCustomizeSettings )
				return false;

			// A value equal to the `DefaultableBoolean` zero value is not serialized.
			return this.CustomizedIsFirstInGroup != 0;
		}

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]		
		public DefaultableBoolean CustomizedRecentlyUsed
		{
			get { return this.ToolWithCustomizeSettings.customizedRecentlyUsed; }
			set
			{
				if ( false == Enum.IsDefined( typeof( DefaultableBoolean ), value ) )
					throw new InvalidEnumArgumentException( "value", (int)value, typeof( DefaultableBoolean ) );

				if ( this.ToolWithCustomizeSettings != this )
				{
					this.ToolWithCustomizeSettings.CustomizedRecentlyUsed = value;
					return;
				}

				// Unlike the other customized setters, this stores without a change check and
				// without bumping the metrics version.
				this.customizedRecentlyUsed = value;
			}
		}
		internal bool ShouldSerializeCustomizedRecentlyUsed( bool resolve )
		{
			if ( !resolve && !this.IsToolWithCustomizeSettings )
				return false;

			return this.CustomizedRecentlyUsed != 0;
		}

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]		
		public DefaultableBoolean CustomizedVisible
		{
			get { return this.ToolWithCustomizeSettings.customizedVisible; }
			set
			{
				if ( false == Enum.IsDefined( typeof( DefaultableBoolean ), value ) )
					throw new InvalidEnumArgumentException( "value", (int)value, typeof( DefaultableBoolean ) );

                if (this.ToolWithCustomizeSettings != this)
                {
                    this.ToolWithCustomizeSettings.CustomizedVisible = value;
                    return;
                }

				// On a change it bumps metrics, dirties all manager elements, and then raises
				// `OnVisibleChanged`.
				if ( this.customizedVisible != value )
				{
					this.customizedVisible = value;
					this.SharedProps.BumpMetricsVersion();

					// Cache and later restore the suspended state of the
					// DropDownManager so that dirtying the elements doesn't
					// trigger unnecessary auto close up processing.
					bool hadSuspended = DropDownManager.AutoCloseUpSuspended;
				
					// Auto close-up is suspended only if it was not already suspended, and the
					// `finally` resumes only in that case. An outer suspension stays intact even
					// if `DirtyAllElements` throws.
					if ( !hadSuspended)
						DropDownManager.SuspendAutoCloseUp();

					try
					{
						this.ToolbarsManager.DirtyAllElements();
					}
					finally
					{
						if ( !hadSuspended )
							DropDownManager.ResumeAutoCloseUp();
					}

					this.OnVisibleChanged();
				}
			}
		}
		internal bool ShouldSerializeCustomizedVisible( bool resolve )
		{
			if ( !resolve && !this.IsToolWithCustomizeSettings )
				return false;

			return this.CustomizedVisible != 0;
		}
		#endregion Internal Properties

		#region Internal Interface Members
	
		internal virtual bool DeactivateParentContainersOnKeyTipActivate
		{
			get
			{
				// By default, activating this tool's key tip deactivates its parent containers.
				return true;
			}
		}

		internal bool DelayUnderlyingToolHookup
		{ 
			// Plain stored flag with no side effects.
			get { return this.delayUnderlyingToolHookup; }
			set { this.delayUnderlyingToolHookup = value; }
		}

		protected internal virtual bool DrawAsActive
		{
			get
			{
				// Order matters: a disabled tool is never active, even when forced. A
				// `SystemMenuTool` is active only inside a menu or application menu area, and the
				// forced flag does not apply to it.
				if ( this.EnabledResolved == false )
					return false;

				// If this is the iconbar on a merged menu and it isn't
				// in a menu then return because it should never be
				// active
				if ( this is SystemMenuTool )
					return this.OwnerIsMenuInternal || this.OwnerIsApplicationMenuArea;

				if ( this.ForceDrawAsActive )
                    return true;

                // In a navigation menu, the tool also draws active when the backstage key
                // navigation manager has focus on it.
                NavigationMenu navigationMenu = this.UltimateOwner as NavigationMenu;
                if (null != navigationMenu)
                {
                    BackStageMenuAgent backStageMenuAgent = navigationMenu.ApplicationMenu2010.MenuAgent as BackStageMenuAgent;
                    if (null != backStageMenuAgent && backStageMenuAgent.HasKeyNavigationManager
                        && backStageMenuAgent.KeyNavigationManager.IsFocused(this))
                        return true;
                }

				return this.IsActiveTool;
			}
		}

		// <summary>
		// Gets a reference to the owner's KeyTipProvider which is responsible for activating
		// keytips in the drop down for that owner.
		// </summary>
		internal virtual IKeyTipProvider DropDownKeyTipProvider
		{
			// The base tool has no drop-down key tip provider.
			get { return null; }
		}

		internal bool ForceDrawAsActive
		{
			// The flag lives on `ToolBeingDisplayed`. The setter forwards to that tool, and only
			// the displayed tool stores the value.
			get { return this.ToolBeingDisplayed.forceDrawAsActive; }
            set
            {
                if (this.ToolBeingDisplayed != this)
                {
                    this.ToolBeingDisplayed.ForceDrawAsActive = value;
                    return;
                }

                if (this.forceDrawAsActive != value)
                {
                    this.forceDrawAsActive = value;

                    UltraToolbarsManager manager = this.ToolbarsManagerInControl;

                    if (null != manager)
                    {
                        // Setting the flag registers this tool with the manager. Clearing it
                        // resets the manager only if the manager still points at this tool, so
                        // another tool's registration is not wiped.
                        if (this.forceDrawAsActive)
                            manager.ToolForcedToDrawAsActive = this;
                        else if (manager.ToolForcedToDrawAsActive == this)
                            manager.ToolForcedToDrawAsActive = null;
                    }

                    // Child elements are dirtied so the new active state is drawn.
                    if (null != this.UIElement)
                        this.UIElement.DirtyChildElements();
                }
            }
		}

		internal ParsedFormattedTextValue FormattedDescriptionOnMenuResolved
		{
			get 
			{
				// Same resolution as the other formatted text: the underlying tool's value, or
				// this tool's when there is none.
				if ( this.UnderlyingTool != null )
					return this.UnderlyingTool.SharedProps.FormattedDescriptionOnMenu;

				return this.SharedProps.FormattedDescriptionOnMenu;
			}
		}

		internal bool HasFocus
		{
			get
			{
				// The active tool has focus only when it is the manager's focused tool and the
				// form is active.
				if ( this.IsActiveTool )
				{
					UltraToolbarsManager mgr =	this.ToolbarsManagerInControl;
					if ( mgr.ToolWithFocus == this &&
						 mgr.IsFormActiveInternal )
					return true;
				}

				// A menu item also has focus when its menu's popup is the current one and it is
				// that menu's active item.
				if (this.OwnerIsMenuInternal &&
					this.OwningMenuInternal.MenuAgent != null && 
					this.OwningMenuInternal.MenuAgent.ActiveMenuItem != null && 
                    this.OwningMenuInternal.ToolbarsManagerInControl.CurrentPopupControl == this.OwningMenuInternal.MenuAgent.PopupControl &&
					this == this.OwningMenuInternal.MenuAgent.ActiveMenuItem.Tool )
					return true;

                // Tools in the 2010 application menu navigation menu always report focus.
                if (this.OwnerIsApplicationMenu2010NavigationMenu)
                    return true;

				return false;
			}
		}

		internal HotkeyPrefix HotkeyPrefix
		{
			get
			{
				// With a visible ribbon, prefixes are hidden for ribbon group tools and for tools
				// on the listed toolbar types. Otherwise the manager's setting applies, and with
				// no manager the prefix is shown.
				UltraToolbarsManager toolbarsManager = this.ToolbarsManagerInControl;
				
				if (null != toolbarsManager && toolbarsManager.HasRibbon && toolbarsManager.Ribbon.VisibleResolved)
				{
					if (this.OwnerIsRibbonGroup)
						return HotkeyPrefix.Hide;
					if (this.Owner is RibbonTabItemToolbar || this.Owner is MiniToolbar || this.Owner is QuickAccessToolbar || 
                        this.Owner is UltraToolbar )
						return HotkeyPrefix.Hide;
				}

				if (toolbarsManager != null)
					return toolbarsManager.HotkeyPrefix;
				
				return HotkeyPrefix.Show;
			}
		}

		internal ImageList ImageList
		{
			get
			{
				// Use the underlying tool's image list if this is an MdiMergeTool
				if (this.IsMdiMergeTool && this.UnderlyingToolRaw != null)
				{
					ToolBase tempTool = null;
					try
					{
						tempTool = this.AttachToUnderlyingTool();
						return	this.UnderlyingToolRaw.ImageList;
					}
					finally
					{
						if ( null != tempTool )
							tempTool.AttachToUnderlyingTool();
					}
				}

				object ownerRaw = this.OwnerInternal;

				UltraToolbarsManager manager = this.ToolbarsManager;

				// The large/small choice depends on the owner. Menus and toolbars use their own
				// flags. A ribbon group uses large only when the current size info equals
				// `RibbonToolSizeInfo.Large`. Manager-owned tools always use small.
				if ( ownerRaw is PopupMenuTool || 
					 ownerRaw is ApplicationMenuAreaBase)
					return manager.GetImageList( this.UseLargeImagesOnMenuResolved );
				else if ( ownerRaw is UltraToolbarBase ) 
					return manager.GetImageList( this.UseLargeImagesOnToolbarResolved );
				else if ( ownerRaw is RibbonGroup ) 
					return manager.GetImageList( RibbonToolSizeInfo.Large.Equals( this.CurrentToolSizeInfo ) ); 
				else if ( ownerRaw is UltraToolbarsManager )
					return manager.GetImageList( false ); 	
				
				// Any other owner gets no image list.
				return null;
			}
		}

		internal Size ImageSizeResolved
		{
			get
			{
				bool useLargeImages;

				// The current ribbon size info decides large images first, then the menu flag for
				// menu tools, then the toolbar flag.
				if ( this.CurrentToolSizeInfo != null )
					useLargeImages = this.CurrentToolSizeInfo.UseLargeImages;
				else if ( this.OwnerIsMenuInternal )
					useLargeImages = this.UseLargeImagesOnMenuResolved;
				else
					useLargeImages = this.UseLargeImagesOnToolbarResolved;

				UltraToolbarsManager manager = this.ToolbarsManagerInControl;

				if ( null != manager )
				{
					// `&&` binds tighter than `||`, so 16x16 is returned for a quick access tool
					// under enforced resolution, or for the one named key in any location.
					if (this.IsOnQat && manager.EnforceOffice2007Resolution || this.Key == "cmdGiveFeedback")
						return new Size( 16, 16 );

					// The manager's base size for the chosen scale is then adjusted by
					// `ResolvingImageSize`.
					Size size = useLargeImages 
						? manager.ImageSizeLargeResolved 
						: manager.ImageSizeSmallResolved;

					return this.ResolvingImageSize( useLargeImages, manager, size );

				}
				else
					return new Size( 16, 16 );
			}
		}

		private Size ResolvingImageSize( bool useLargeImages, UltraToolbarsManager manager, Size oldSize )
		{
			// The base size is changed only when the manager uses large images on menus or
			// toolbars; otherwise it is returned unchanged.
			Size newSize = oldSize;
			ToolBase.RibbonToolSizeInfo toolSize = this.CurrentToolSizeInfo as ToolBase.RibbonToolSizeInfo;

            if (!useLargeImages)
            {
                if (manager.UseLargeImagesOnMenu || manager.UseLargeImagesOnToolbar)
                {
                    // Small images go through the ribbon small-size rules.
                    newSize = this.ResolvingRibbonSmallSize(newSize, toolSize);
                }
            }
            else if (manager.UseLargeImagesOnMenu || manager.UseLargeImagesOnToolbar)
            {
                // Large images on the quick access toolbar use the QAT rules; elsewhere the ribbon
                // large-image rules apply.
                if (this.IsOnQat)
                {
                    newSize = this.ResolvingQatImageSize(newSize);
                }
                else
                {
                    newSize = this.ResolvingRibbonLargeImageSize(newSize, toolSize);
                }
            }

			return newSize;
		}

	    private Size ResolvingQatImageSize(Size oldSize)
		{
			Size newSize = oldSize;

            // Below a horizontal DPI of 144 the base size is kept. At 144 or more, spacing-icon
            // tools get 36x36, or 28x28 for the five listed keys, and all others get 22x22.
            if (DrawUtility.ScreenDpi.Width >= 144f)
			{
				if ( this.UseSpacingIcon )
				{
					if ( this.Key == "cmdHomeEditingDelete" ||
						this.Key == "cmdTwitterSociogramViewMetricsGrid" ||
						this.Key == "cmdEditMediaEditingInsert" ||
						this.Key == "cmdFrameworkMatrixInsert" ||
						this.Key == "cmdEditTextEditingTable" )
					{
						newSize = new Size( 28, 28 );	
					}
					else
					{	
						newSize = new Size( 36, 36 );	
					}
				}
				else
				{
					newSize = new Size( 22, 22 );	
				}
			}
			
            // This check runs after the 144 check and overrides it. Example: a listed key with a
            // spacing icon at 192 DPI becomes 28x28, then 40x40.
            if (DrawUtility.ScreenDpi.Width >= 192f)
			{
				if ( this.UseSpacingIcon )
				{
					if ( this.Key == "cmdHomeEditingDelete" ||
						this.Key == "cmdTwitterSociogramViewMetricsGrid" ||
						this.Key == "cmdEditMediaEditingInsert" ||
						this.Key == "cmdFrameworkMatrixInsert" ||
						this.Key == "cmdEditTextEditingTable" )
					{
						newSize = new Size( 40, 40 );	
					}
					else
					{	
						newSize = new Size( 48, 48 );	
					}
				}
				else
				{
					newSize = new Size( 28, 28 );	
				}
			}
		
			return newSize;
		}

		private Size ResolvingRibbonSmallSize( Size oldSize, ToolBase.RibbonToolSizeInfo toolSizeInfo )
		{
			Size newSize = oldSize;			
			// This key is 22x22 at every DPI, ahead of all other rules.
			if ( this.Key == "cmdMediaPlaybackPlayModeSynchronize" )
			{
				return new Size( 22, 22 );
			}				

			// This key gets 28x28 above 192 DPI and 20x20 from 144 up to 192. Below 144 it falls
			// through to the general rules, which keep the base size there.
			if ( this.Key == "cmdHomeFormatBold")
			{
                if (DrawUtility.ScreenDpi.Width > 192f)
				    return new Size( 28, 28 );
                if (DrawUtility.ScreenDpi.Width >= 144f)
                    return new Size(20, 20);
            }				

            // General rule: 24x24 from 144 DPI and 32x32 above 192. Exactly 192 stays 24x24
            // because the second test is strict.
            if (DrawUtility.ScreenDpi.Width >= 144f)
            {
				newSize = new Size( 24, 24 );	
			}
			if (DrawUtility.ScreenDpi.Width > 192f)
			{
				newSize = new Size( 32, 32 );	
			} 

			// Only normal-size ribbon tools at 144 DPI or more are refined further. Each later
			// assignment overrides an earlier one.
			if ( null != toolSizeInfo )
			{
				if ( toolSizeInfo.ToolSize == RibbonToolSize.Normal )
				{
                    if (DrawUtility.ScreenDpi.Width >= 144f)
					{
						// Normal commands follow a ladder: 20x20 from 144 DPI, 24x24 at exactly
						// 192, and 32x32 above 192. Example: 168 DPI gives 20x20.
						if ( this.IsNormalToolCommand() )
						{
                            if (DrawUtility.ScreenDpi.Width >= 144f)
							{
								newSize = new Size( 20, 20 );	
							} 
                            if (DrawUtility.ScreenDpi.Width == 192f)
							{
								newSize = new Size( 24, 24 );	
							} 
                            if (DrawUtility.ScreenDpi.Width > 192f)
							{
								newSize = new Size( 32, 32 );	
							} 
						}					

						// These two keys get 32x32 from 144 DPI and 48x48 above 192.
						if ( this.Key == "cmdSourceVisualizeChart" || this.Key == "cmdNodeVisualizeChart" )
						{
                            if (DrawUtility.ScreenDpi.Width >= 144f)
							{
								newSize = new Size( 32, 32 );	
							} 
                            if (DrawUtility.ScreenDpi.Width > 192f)
							{
								newSize = new Size( 48, 48 );	
							} 							
						}				

						// These two keys follow the same ladder as normal commands.
						if ( this.Key == "cmdExploreVisualizationsComparisonCompareWith" || this.Key == "cmdExploreVisualizationsExplore" )
						{
                            if (DrawUtility.ScreenDpi.Width >= 144f)
							{
								newSize = new Size( 20, 20 );	
							} 
                            if (DrawUtility.ScreenDpi.Width == 192f)
							{
								newSize = new Size( 24, 24 );	
							} 
                            if (DrawUtility.ScreenDpi.Width > 192f)
							{
								newSize = new Size( 32, 32 );	
							} 
						}							
					}
				}
			} 

			// Returns the base size unless one of the rules above replaced it.
			return newSize;
		}

		#endregion Internal Interface Members
	}
}
