#region Using directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;
using System.Security.Permissions;

using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.Layout;
using Infragistics.Shared;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.Design;
using Infragistics.Win.UltraWinToolbars.Design;
using Infragistics.Win.AppStyling;
using Infragistics.Win.AppStyling.Runtime;
using Infragistics.Win.AppStyling.Definitions;
using System.ComponentModel.Design.Serialization;
using Infragistics.Win.Notifications;
using System.Windows.Automation.Provider;
using Win=System.Windows.Automation;
using System.CodeDom.Compiler;


#endregion // Using directives

namespace Infragistics.Win.UltraWinToolbars
{
    public abstract partial class ToolBase : KeyedSubObjectBase, System.IComparable, IKeyTipProvider, Infragistics.Win.UltraWinToolbars.IProcessMnemonic
        , Infragistics.Win.Notifications.INotificationBadgeProvider
		, Infragistics.Win.Notifications.INotificationBadgeSettingsOwner
	{
		#region Methods

        #region IsNormalToolCommand

        /// <summary>
        /// Returns true only for the listed command keys. Every other key returns false.
        /// </summary>
        private bool IsNormalToolCommand()
        {
            switch (this.Key)
            {
                case "cmdAnalyzeUncodingUncode":
                case "cmdAnalyzeCodingAutoCode":
                case "cmdAnalyzeCodingRangeCode":
                case "cmdMediaPlaybackVolume":
                case "cmdMediaPlaybackVolumeMute":
                case "cmdViewWindowZoom":
                case "cmdHomeItemOpenOpenExternalFile":
                case "cmdAnalyzeCodingCodeInVivo":
                case "cmdViewDetailViewNodeMatrixCellContentDurationCoded":
                case "cmdCommonResetSettings":
                case "cmdViewVisualizationColorScheme":
                case "cmdChartLabelsEditLabels":
                case "cmdHierarchyChartColorByHierarchy":
                case "cmdHierarchyChartColorByItemsCoded":
                case "cmdHierarchyChartColorByCodingReferences":
                case "cmdViewWorkspaceQuickCoding": //QuickCoding
                case "cmdViewWindowLayout":
                case "cmdMediaViewLinks":
                case "cmdViewWindowBookmarks":
                case "cmdHomeClipboardCut":
                case "cmdHomeClipboardCopy":
                    return true;
                default:
                    return false;;
            }
        }

        #endregion //IsNormalToolCommand

        #region ResolvingRibbonLargeImageSize

        /// <summary>
        /// Fixed image sizes for particular command keys, then a DPI scale-up for large ribbon
        /// tools. DPI 144 is 150% and 192 is 200% of the 96 baseline. For example, a large tool at
        /// 144 DPI returns 48x48, and at 192 DPI it returns 64x64. Keys and scales that are not
        /// matched keep oldSize.
        /// </summary>
        private Size ResolvingRibbonLargeImageSize(Size oldSize, ToolBase.RibbonToolSizeInfo toolSizeInfo)
        {
            Size newSize = oldSize;
            if (this.Key == "cmdNodeViewContent")
            {
                return new Size(48, 48);
            }
            else if (this.Key == "cmdPlatformsIdentityLoginOrSignupPopup"
                || this.Key == "cmdPlatformsIdentity")
            {
                // Below 144 DPI these keys fall through to the large-tool rule, and then keep
                // oldSize.
                if (DrawUtility.ScreenDpi.Width >= 192)
                {
                    //Scaling to 200% and above
                    return new Size(48, 48);
                }
                else if (DrawUtility.ScreenDpi.Width >= 144)
                {
                    //Scaling to 150% under 200%
                    return new Size(32, 32);
                }
            }
            else if (this.Key == "cmdTwitterSociogramViewTweetsViewEdge"
                || this.Key == "cmdTwitterSociogramViewTweetsViewVertex"
                || this.Key == "cmdCrosstabCellContentCasesCoded"
                || this.Key == "cmdCrosstabLayoutResetSettings"
                || this.Key == "cmdCommonResetSettings")
            {
                if (DrawUtility.ScreenDpi.Width >= 192)
                {
                    //Scaling to 200% and above
                    return new Size(48, 48);
                }
                else if (DrawUtility.ScreenDpi.Width >= 144)
                {
                    //Scaling to 150% under 200%
                    return new Size(32, 32);
                }
            }
            else if (this.Key == "cmdMediaPlaybackPlayModeSynchronize")
            {
                return new Size(24, 24);
            }
            else if (this is PopupMenuTool)
            {
                if (this.Key == "cmdOneNote" || this.Key == "cmdEvernote")
                {
                    if (DrawUtility.ScreenDpi.Width >= 144)
                    {
                        newSize = new Size(24, 24);
                    }
                    if (DrawUtility.ScreenDpi.Width > 192)
                    {
                        newSize = new Size(32, 32);
                    }
                    return newSize;
                }
            }
            if (toolSizeInfo != null && toolSizeInfo.ToolSize == RibbonToolSize.Large)
            {
                if (DrawUtility.ScreenDpi.Width >= 144)
                {
                    newSize = new Size(48, 48);
                }
                if (DrawUtility.ScreenDpi.Width >= 144)
                {
                    if (DrawUtility.ScreenDpi.Width >= 192)
                    {
                        newSize = new Size(64, 64);
                    }
                }
               
            }
            return newSize;
        }

        #endregion//ResolvingRibbonLargeImageSize

        #region OnToolbarsManagerInitialized

		/// <summary>
		/// Invoks when the root tool instance has access to the collections at the main Toolbars Manager
		/// </summary>
		internal virtual void OnToolbarsManagerInitialized()
		{
			// Runs once the root tool can reach the manager's collections, so that hosted controls
			// are synced with the loaded state.
			this.SyncControlAfterLoad();
		}
		#endregion //OnToolbarsManagerInitialized

        #endregion Methods

		#region Properties

		#region Inherited
		internal bool Inherited
		{
			get { return inherited; }
			set { inherited = value; }
		}
		#endregion //Inherited

		#region InheritedResolved
		internal bool InheritedResolved
		{
			get 
			{
				// Only the root tool has the inherited flags
				if (this.sharedProps != null && sharedProps.RootTool != null)
					return sharedProps.RootTool.Inherited; 

				return this.inherited; 
			}
		}
		#endregion //InheritedResolved

        #region IsArrangedVertically

        // Helper property to know if the tool's owner is being arranged vertically
        //
        internal bool IsArrangedVertically
        {
            get
            {
                UltraToolbarBase tb = this.OwningToolbarInternal;

                return null != tb && tb.IsVertical;
            }
        }
        #endregion //IsArrangedVertically

        #region IsFirstVisibleTool

        internal bool IsFirstVisibleTool
        {
            get
            {
                if (this.VisibleResolved == false)
                    return false;

                // This tool is the first visible tool only when it is the first tool in its parent
                // collection whose VisibleResolved is true. With no parent collection the result
                // is false.
                if (null != this.parentCollection)
                {
                    for (int i = 0; i < this.parentCollection.Count; i++)
                    {
                        ToolBase tool = this.parentCollection[i];

                        if (tool.VisibleResolved == false)
                            continue;

                        return tool == this;
                    }
                }

                return false;
            }
        }
        #endregion //IsFirstVisibleTool

        #region IsDesignMode

        /// <summary>
		/// Returns true if the ToolbarsManager is in DesignMode.
		/// </summary>
		internal bool IsDesignMode
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;

				return null != manager && manager.IsDesignMode;
			}
		}

		#endregion IsDesignMode

        #region IsHiddenByMdiMerge

        internal virtual bool IsLabelHeader
        {
            get { return false; }
        }

        protected internal virtual bool IsHiddenByMdiMerge
        {
            get
            {
                // A synchronized instance defers to its unsynchronized counterpart, so every copy
                // of a tool reports the same merge visibility.
                ToolBase unsyncedTool = this.UnsynchronizedTool;
                if (unsyncedTool != this)
                    return unsyncedTool.IsHiddenByMdiMerge;

                // HiddenByMdiMerge is one bit in a flags value, so it is masked out rather than
                // compared for equality. Other merge bits such as CreatedInstanceToHostChildTool
                // may be set at the same time.
                bool hiddenByMerge = (MdiMergeState.HiddenByMdiMerge == (this.MdiMergeState & MdiMergeState.HiddenByMdiMerge));

                // A merge-hidden tool stays visible only when it sits on a tearaway toolbar. There
                // it still needs to be shown with the merged content.
                if (hiddenByMerge)
                {
                    if (false == this.OwnerIsToolbarInternal
                        || this.OwningToolbarInternal.ToolbarType != ToolbarType.Tearaway)
                        return true;
                }

                // A merge tool whose child tool has gone has nothing to display, so it is treated
                // as hidden.
                if ( this.IsMdiMergeTool && this.UnderlyingToolRaw == null )
                    return true;

                    // A root tool uses its own flag. A non-root instance reads the flag from its
                    // root through the shared props, and is shown when it has no root.
                    return this.IsRootTool ? hiddenByMerge :
                    (null != this.sharedProps && null != this.sharedProps.RootTool ?
                    (MdiMergeState.HiddenByMdiMerge == (MdiMergeState.HiddenByMdiMerge & this.sharedProps.RootTool.MdiMergeState))
                    : false);
            }
            // The setter only sets or clears the HiddenByMdiMerge bit, leaving the other
            // MdiMergeState bits as they are.
            set
            {
                if (value)
                    this.MdiMergeState |= MdiMergeState.HiddenByMdiMerge;
                else
                    this.MdiMergeState &= ~MdiMergeState.HiddenByMdiMerge;
            }
        }
        #endregion //IsHiddenByMdiMerge

        #region IsInstanceInherited

        internal bool IsInstanceInherited
		{
			get
			{
				return this.isInstanceInherited;
			}

			set
			{
				this.isInstanceInherited = value;

				// Setting the flag on a root tool passes it on to every instance of that tool. A
				// non-root instance changes only itself.
				if (this.IsRootTool)
				{
					ToolsCollection toolInstances = this.SharedProps.ToolInstances;

					for (int i = 0, count = toolInstances.Count; i < count; i++)
						toolInstances[i].IsInstanceInherited = value;
				}
			}
		}
		#endregion //IsInstanceInherited

        #region IsOnBackStage

        /// <summary>
        /// Indicates this tool is on the back stage
        /// </summary>
        /// <remarks>
        /// This is not necessarily the tool resides within the NavigationMenu object, but is on the backstage.  This will be true if
        /// the NavigationMenu is his UltimateOwner.
        /// </remarks>
        internal bool IsOnBackStage
        {
            get
            {
                return this.UltimateOwner is NavigationMenu;
            }
        }
        #endregion //IsOnBackStage

        #region IsOnVerticalToolbar


        internal bool IsOnVerticalToolbar
        {
            get
            {
                return this.OwnerIsToolbarInternal && this.OwningToolbarInternal.IsVertical;
            }
        }
        #endregion //IsOnVerticalToolbar

        #region IsOnQat

        internal bool IsOnQat
        {
            get
            {
                // Besides tools owned directly by the QAT, tools bumped from the QAT into its
                // overflow toolbar also count as being on the QAT.
                if (this.Owner is QuickAccessToolbar)
                    return true;

                UltraToolbarBase ownerToolbar = OwningToolbarInternal;

                if (null != ownerToolbar && ownerToolbar.IsBumpedToolsToolbar && ownerToolbar.MainRootToolbar is QuickAccessToolbar)
                    return true;

                return false;
            }
        }
        #endregion //IsOnQat

        #region IsOrientationSwitched

        // We need to see if this tool's owner is being switched from vertical to horizontal
        // (or vice versa) during the layout
        internal bool IsOrientationSwitched
        {
            get 
            {
                return this.IsArrangedVertically != this.IsVertical;
            }
        }
        #endregion //IsOrientationSwitched

        #region IsSerializing

        internal bool IsSerializing
		{
			get
			{
				return isSerializing;
			}

			set
			{
				isSerializing = value;
			}
		}
		#endregion //IsSerializing

		#region IsToolInEditMode

		internal bool IsToolInEditMode
		{
			get
			{
				if ( null == this.ToolbarsManager )
					return false;
				else if ( null == this.Editor )
					return false;
				else if ( ! this.Editor.IsInEditMode )
					return false;

				// Only the element being edited knows which tool owns the editor. Comparing
				// SharedProps treats every instance of the same tool as in edit mode.
				ToolEditorAreaUIElement toolEditorAreaElem = this.Editor.ElementBeingEdited.OwnerContext as ToolEditorAreaUIElement;
				ToolBase editingTool = toolEditorAreaElem.Tool;

				if ( null != editingTool && editingTool.SharedProps == this.SharedProps )
					return true;

				// For a merge tool, the tool actually being edited is the merged child, so the
				// comparison is repeated against the underlying tool.
				if ( null != editingTool && editingTool.IsMdiMergeTool )
					editingTool = editingTool.UnderlyingTool;

				if ( null != editingTool && editingTool.SharedProps == this.SharedProps )
					return true;

				return false;
			}
		}
		#endregion //IsToolInEditMode

        #region LargeRibbonButtonTextInfo

        // We need to cache text information about the tool similar to how the leveltool appearance cache works.
        //
        internal ToolBase.LargeRibbonButtonTextInfoCache LargeRibbonButtonTextInfo
        {
            get 
            {
                // A clone stores its cached text info on the tool it is attached to, so both share
                // one cache.
                if (null != this.AttachedParentTool)
                    return this.AttachedParentTool.LargeRibbonButtonTextInfo;

                // The cache is cleared whenever the tool is not at large ribbon size, so stale
                // measurements are never reused.
                if (!this.IsLargeRibbonTool)
                    this.largeRibbonButtonTextInfo = null;

                return this.largeRibbonButtonTextInfo;
            }
            set
            {
                if (null != this.AttachedParentTool)
                    this.AttachedParentTool.LargeRibbonButtonTextInfo = value;
                else
                    this.largeRibbonButtonTextInfo = value;
            }
        }
        #endregion //LargeRibbonButtonTextInfo

        #region IsSpecialTool

        /// <summary>
        /// Indicates this tool is a 'Special' tool.  NOTE: This property will require updating when new special tools are added.
        /// </summary>
        internal bool IsSpecialTool
        {
            get
            {
                return this is QuickCustomizeToolBase || this is SystemActionTool || this is Design.NewToolPlaceHolderTool ||
                    this is TaskPaneToolbarMenuTool || this is ToolbarCloseButtonTool || this is TaskPaneNavigationTool ||
                    this is TaskPaneToolbarLabelTool || this is QatCustomizeMenuTool || this is SystemMenuTool ||
                    this is RibbonPinButtonTool;
            }
        }
        #endregion //IsSpecialTool

        #region InstanceDisplaysImage

        /// <summary>
        /// Indicates whether this instance of the tool would display an image.
		/// </summary>
		/// <remarks>
		/// Image will be displayed for a tool if its <see cref="Infragistics.Win.UltraWinToolbars.ToolBase.DisplayStyle"/> mode resolves to 
		/// <b>ToolDisplayStyle.ImageAndText</b>, or if <b>DisplayStyle</b> resolves to <b>ToolDisplayStyle.DefaultForToolType</b> and
		/// the owner for this tool instance has settings which would result in an image being displayed for this tool. Similarly, <b>InstanceDisplaysImage</b> would
		/// return <b>false</b> if <b>DisplayStyle</b> mode resolves to <b>ToolDisplayStyle.TextOnlyAlways</b>, or if <b>DisplayStyle</b> mode resolves to 
		/// <b>ToolDisplayStyle.DefaultForToolType</b> and the relevant owner settings would result in no image being displayed for this tool instance. Note that setting
		/// <b>DisplayStyle</b> to <b>ToolDisplayStyle.ImageOnlyOnToolbars</b> would also result in an image being displayed if owner for the specified instance is a toolbar.
		/// </remarks>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolBase.DisplayStyle"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolBase.InstanceDisplaysText"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysImageOnToolbars"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysImageOnMenus"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysImageOnNavigationMenu"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysTextOnToolbars"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysTextOnMenus"/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool InstanceDisplaysImage
		{
			get { return this.InstanceDisplaysImageInternal; }
		}

		#endregion //InstanceDisplaysImage

		// IsLargeRibbonTool is a helper property that tells us if we're using the CurrentToolSizeInfo
		// that specified the ToolSize to the LargeRibbonTool Constant.
		#region IsLargeRibbonTool

		internal bool IsLargeRibbonTool
		{
			get
			{
				// Compares against the shared Large size constant, not against a ToolSize value.
				return ToolBase.RibbonToolSizeInfo.Large.Equals(this.CurrentToolSizeInfo);
			}
		}
		#endregion //IsLargeRibbonTool

		#region InstanceDisplaysImageInternal

		internal virtual bool InstanceDisplaysImageInternal
		{
			get
			{
				ToolBase tool = this.UnderlyingTool;
				if (null == tool)
					tool = this;
		
				// We need to base this part on the column settings of the ToolSizeInfo for the currently
				// displayed size considering the special case of a showimageandtext when using a large size
				// on a ribbon
				if (this.CurrentToolSizeInfo != null)
					return this.CurrentToolSizeInfo.DisplayImage;

				object owner = this.Owner;
				object ownerInternal = this.OwnerInternal;

				// System and task pane label tools ignore DisplayStyle and use only the owner-type
				// defaults. They show no image when the owner is neither a menu nor a toolbar.
				if (this is SystemActionTool || this is SystemMenuTool || this is TaskPaneToolbarLabelTool)
				{
					if (ownerInternal is PopupMenuTool || owner is ApplicationMenuAreaBase )
						return tool.DefaultInstanceDisplaysImageOnMenus;
					else if (ownerInternal is UltraToolbarBase)
						return tool.DefaultInstanceDisplaysImageOnToolbars;

					return false;
				}

				// If the toolbar is arranged vertically, TextOnlyAlways will no longer show
				// text unless there's a DropDownArrow, in which case we'd still want to show the Image
				//
				if (this.OwnerIsToolbarInternal && this.IsVertical)
				{
					// Use the resolved value
					PopupToolBase popupTool = this.PopupTool;

					// On a vertical toolbar, a tool with a segmented drop-down arrow always shows
					// its image, because the text may not be shown there.
					if (popupTool != null && popupTool.DisplayDropDownArrowSegmented)
						return true;
				}

				switch (this.DisplayStyleResolved)
				{
					case ToolDisplayStyle.TextOnlyAlways:
						return false;
					case ToolDisplayStyle.ImageAndText:
						return true;
					case ToolDisplayStyle.TextOnlyInMenus:
						// TextOnlyInMenus hides the image only in menus. Elsewhere the owner
						// default decides.
						if (ownerInternal is PopupMenuTool || owner is ApplicationMenuAreaBase)
							return false;

						goto default;
					case ToolDisplayStyle.ImageOnlyOnToolbars:
						if (ownerInternal is UltraToolbarBase)
							return true;

						goto default;
					default:
					// DefaultForToolType, and any style not handled above, falls back to the
					// default for the owner type. An owner of any other type shows no image.
					case Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.DefaultForToolType:
						if (ownerInternal is PopupMenuTool || owner is ApplicationMenuArea )
							return tool.DefaultInstanceDisplaysImageOnMenus;
						else if (ownerInternal is NavigationMenu)
							return tool.DefaultInstanceDisplaysImageOnNavigationMenu;
						else if (ownerInternal is UltraToolbarBase)
							return tool.DefaultInstanceDisplaysImageOnToolbars;
						break;
				}

				return false;
			}
		}
		#endregion //InstanceDisplaysImageInternal

		#region InstanceDisplaysText

		/// <summary>
		/// Returns true if the caption for this instance of the clone will be displayed next to the image or hover image, false otherwise.
		/// </summary>
		/// <remarks>
		/// <para><class>If the <see cref="Infragistics.Win.UltraWinToolbars.ToolBase.DisplayStyle"/> mode is not one of the modes that displays text
		/// when the specified tool instance is on a toolbar, <see cref="Caption"/> consists of only an image, or the owner of this tool instance
		/// has the relevant properties set to display only an image for this type of tool.</class></para>
		/// </remarks>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolBase.DisplayStyle"/> 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.ToolBase.InstanceDisplaysImage"/> 
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysImageOnToolbars"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysImageOnMenus"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysImageOnNavigationMenu"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysTextOnToolbars"/>
		/// <seealso cref="Infragistics.Win.UltraWinToolbars.UltraToolbarsManager.DefaultInstanceDisplaysTextOnMenus"/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]      
		public bool InstanceDisplaysText
		{
			get
			{
				ToolBase tool = this.UnderlyingTool;
				if (null == tool)
					tool = this;

				// We need to base this part on the column settings of the ToolSizeInfo for the currently
				// displayed size considering the special case of a showimageandtext when using a large size
				// on a ribbon
				if (this.CurrentToolSizeInfo != null)
					return this.CurrentToolSizeInfo.DisplayText;

				// We don't typically display the text if the tool is in the Quick Access Toolbar
				if (this.IsOnQat)
				{
					StateButtonTool sbTool = this as StateButtonTool;

					// If we have a state button tool and it specifically dictates the glyph-only display mode
					// we will show the text
					if (null == sbTool || sbTool.ToolbarDisplayStyle != StateButtonToolbarDisplayStyle.Glyph)
						return false;
				}

				object owner = this.Owner;
				object ownerInternal = this.OwnerInternal;

                UltraToolbarBase toolbar = ownerInternal as UltraToolbarBase;
				
				bool isMenu = ownerInternal is PopupMenuTool;
				bool isAppMenu = owner is ApplicationMenuAreaBase; 

				if (this is SystemActionTool || this is SystemMenuTool || 
					this is ToolbarCloseButtonTool || this is TaskPaneNavigationTool || this is TaskPaneToolbarLabelTool)
				{
					if (isMenu || isAppMenu)
						return tool.DefaultInstanceDisplaysTextOnMenus;
					else if (toolbar != null)
						return tool.DefaultInstanceDisplaysTextOnToolbars;

					return false;
				}

				// If the toolbar is arranged vertically, TextOnlyAlways will no longer show
				// text unless there's a DropDownArrow, in which case we'd still want to show the Image
				//
				if (toolbar != null && this.IsVertical)
				{
					// Use the resolved value
					PopupToolBase popupTool = this.PopupTool;
					// A vertical toolbar tool with a segmented arrow that already shows its image
					// drops its text.
					if (popupTool != null && popupTool.DisplayDropDownArrowSegmented && this.InstanceDisplaysImage)
						return false;
				}

				switch (this.DisplayStyleResolved)
				{
					case ToolDisplayStyle.TextOnlyAlways:
					case ToolDisplayStyle.ImageAndText:
						return true;
					// ImageOnlyOnToolbars hides the text on toolbars. In other places the owner
					// default applies.
					case ToolDisplayStyle.ImageOnlyOnToolbars:
						if (toolbar != null)
							return false;

						goto default;
					default:
						if (isMenu || isAppMenu)
							return tool.DefaultInstanceDisplaysTextOnMenus;
						else if (toolbar != null)
							return tool.DefaultInstanceDisplaysTextOnToolbars;
						break;
				}

				return false;
			}
		}
		#endregion //InstanceDisplaysText

		#region IsMdiMergeTool

		// IsMdiMergeTool is a helper property that tells us if we're an MdiMergeTool
		// so we don't want to rely upon the UnderlyingTool since that would return the
		// child tool that is merged up
		internal virtual bool IsMdiMergeTool
		{
			get { return false; }
		}

		#endregion //IsMdiMergeTool

		#region IsToolbarBeingDragged

		internal bool IsToolbarBeingDragged
		{
			get
			{
				if (this.OwnerIsToolbarInternal)
				{
					UltraToolbarsManager manager = this.ToolbarsManagerInControl;
					if (manager != null)
						return manager.IsToolbarBeingDragged(this.OwningToolbarInternal);
				}

				return false;
			}
		}
		#endregion //IsToolbarBeingDragged

		#region IsVertical

		internal bool IsVertical
		{
			get
			{
				// The Quick customization tools should be displayed with vertical look if their 
				// toolbar display vertically.
				// 
				if ( this is QuickCustomizeToolBase )
					return this.IsArrangedVertically;

				// An explicit tool orientation on the toolbar overrides the toolbar's arrangement.
				// BaseOnToolbarOrientation defers to that arrangement.
				if ( null != this.OwningToolbarInternal 
					&& this.OwningToolbarInternal.ToolOrientationResolved != ToolOrientation.BaseOnToolbarOrientation )
					return this.OwningToolbarInternal.ToolOrientationResolved == ToolOrientation.Vertical;

				return this.IsArrangedVertically;
			}
		}
		#endregion //IsVertical

		#region KeyboardShortcut

		internal string KeyboardShortcut
		{
			get
			{
				if ( !this.EnabledResolved || !this.VisibleResolved )
					return null;

				// Unless this tool is on the popup menu that is open and active right now, or is a
				// ButtonTool, the shortcut text comes from the keyboard shortcut rather than from
				// the caption mnemonic.
				if ( !this.OwnerIsMenuInternal || !this.OwningMenuInternal.IsOpen ||
					this.ToolbarsManagerInControl.CurrentPopupControl.MenuAgent != this.OwningMenuInternal.MenuAgent
					|| this is ButtonTool)
				{
					Shortcut shortcut = this.ShortcutResolved;
					if ( Shortcut.None != shortcut && null != this.UnderlyingTool )
						return this.UnderlyingTool.SharedProps.ShortcutString;
					else
						return null;
				}

				// The mnemonic path below needs instance props and visible caption text. Without
				// them no mnemonic is shown.
				if ( null == this.InstanceProps || ! this.InstanceDisplaysText )
					return null;
				string cap = this.CaptionResolved;
				int index = cap.IndexOf( '&');
				if ( index < 0 )
					return null;
				// Scans for a mnemonic after each '&', stepping two characters so that an escaped
				// "&&" is skipped. The first letter or digit after an '&' becomes the shortcut.
				// For example, "Sa&ve" yields "v".
				for ( ; index < cap.Length - 2; index = cap.IndexOf( '&', index + 2 ) )
				{
					char ch = cap[index + 1];
					if ( char.IsLetterOrDigit( ch ) )
						return new string( ch, 1 );

					if ( cap.IndexOf( '&' , index + 2 ) <= index )
						break;
				}

				return null;
			}
		}

		#endregion KeyboardShortcut

		#region KeyTipResolvedInternal

		internal virtual string KeyTipResolvedInternal
		{
			get
			{
				// We need to cause the keytips on the QAT to reflect the actual keytips
				// of the tools a when the tool is displayed as a bumped tool
				if (this.IsOnQat)
				{
					ToolBase originalTool = this;
					QuickAccessToolbar qat = this.OwningToolbarInternal as QuickAccessToolbar;

					// For a tool bumped into the overflow of the QAT, the key tip is looked up by
					// the visible index of the tool it was cloned from on the main QAT. This keeps
					// the key tips matching the QAT itself.
					if (this.OwningToolbarInternal.IsBumpedToolsToolbar && this.OwningToolbarInternal.MainRootToolbar is QuickAccessToolbar)
					{
						originalTool = originalTool.clonedFromTool;
						qat = (QuickAccessToolbar)this.OwningToolbarInternal.MainRootToolbar;
					}

					return qat.GetKeyTipAtIndex(qat.Tools.VisibleIndexOf(originalTool));
				}

				return this.KeyTipResolved;
			}
		}
		#endregion //KeyTipResolvedInternal

		#region LimitSpringUsingMaxWidth

		internal bool LimitSpringUsingMaxWidth
		{
			get
			{
				return this is TaskPaneToolbarMenuTool || this is TaskPaneToolbarLabelTool;
			}
		}

		#endregion // LimitSpringUsingMaxWidth

        #region MdiMergeState
        internal MdiMergeState MdiMergeState
        {
            get { return this.mdiMergeState; }
            set { this.mdiMergeState = value; }
        }
        #endregion //MdiMergeState

        #region WasInstanceCreatedToHostChildTool

        internal bool WasInstanceCreatedToHostChildTool
        {
            get
            {
                // Merge bookkeeping data in Tag takes precedence over the flag. An instance whose
                // merge data has no parent tool exists only to host a child tool.
                ToolsCollectionBase.MergeToolData mtd = this.Tag as ToolsCollectionBase.MergeToolData;
                if (null != mtd)
                    return null == mtd.ParentTool;

                return MdiMergeState.CreatedInstanceToHostChildTool == (this.MdiMergeState & MdiMergeState.CreatedInstanceToHostChildTool);
            }
        }
        #endregion //WasInstanceCreatedToHostChildTool

        #region MergeOrderResolved

        internal int MergeOrderResolved
        {
            get
            {
                // A clone or merge tool takes the merge order of the tool it displays, so both
                // sort the same way.
                ToolBase underlyingTool = this.UnderlyingTool;
                if (null != underlyingTool && underlyingTool != this)
                    return underlyingTool.MergeOrderResolved;

                // The merge order is cached for mdi merge tools so that the tear away toolbar
                // can be displayed with the same ordering that the actual Mdi menu/tool had.
                // 
				if ( this.IsMdiMergeTool && this.cachedMergeOrder >= 0 )
					return this.cachedMergeOrder;

				return this.SharedProps.MergeOrder;
			}
		}
		#endregion //MergeOrderResolved

		#region OwnerIndex

		internal int OwnerIndex
		{
			get
			{
				// During a merge, the position is taken from the parent tool when there is one,
				// and from the child tool otherwise. The assert records that at least one of the
				// two is always set.
				ToolsCollectionBase.MergeToolData mtd = this.Tag as ToolsCollectionBase.MergeToolData;
				if (null != mtd)
				{
					Debug.Assert(null != mtd.ParentTool || null != mtd.ChildTool);
					if (null != mtd.ParentTool)
						return mtd.ParentTool.OwnerIndex;
					else
						return mtd.ChildTool.OwnerIndex;
				}

                // The ownerIndex is cached since we can not rely on it if the tool has been removed
                // from the tool's owner.
                // 
                if (cachedOwnerIndex < 0)
                {
				    // The root tool always has an index of -1
				    if (this.IsRootTool)
					    return -1;

				    return this.Index;
                }

                return cachedOwnerIndex;
			}
		}
		#endregion //OwnerIndex

		#region OwnerOccurrence

		internal int OwnerOccurrence
		{
			get
			{
				// A value of zero means no occurrence has been cached. In that case a merge tool
				// reports its child's occurrence, and any other tool asks its parent collection.
				if (this.cachedOwnerOccurrence == 0)
				{
					if (this.IsMdiMergeTool && null != this.UnderlyingToolRaw)
					{
						Debug.Assert(this.cachedOwnerOccurrence == 0, "How could this be already set for child tool ? !");
						return this.UnderlyingToolRaw.OwnerOccurrence;
					}

					if (null != this.parentCollection)
						return this.parentCollection.GetOccurrenceNumber(this);
				}

				return this.cachedOwnerOccurrence;
			}
		}
		#endregion //OwnerOccurrence

		#region OwnerSettings

		internal SettingsBase OwnerSettings
		{
			get
			{
				object owner = this.OwnerInternal;
				PopupMenuTool popupMenuTool = owner as PopupMenuTool;

				if (null != popupMenuTool)
					return popupMenuTool.Settings;
				else
				{
					UltraToolbarBase toolbar = owner as UltraToolbarBase;

					if (toolbar != null)
                    {
                        // In Office2000 style every toolbar tool uses the toolbar's own settings.
                        // In other styles, a tool on a popup-type toolbar takes the settings of
                        // the popup menu that was torn away, and gets none when that menu cannot
                        // be found.
                        if (this.ToolbarsManagerInControl.StyleResolved == ToolbarStyle.Office2000)
                        {
                            return toolbar.SettingsInternal;
                        }
                        else
                        {
                            // if this tool is in a popup menu, get its settings
                            // from the owning toolbar
                            if (toolbar.ToolbarType == ToolbarType.Popup)
                            {
                                PopupMenuTool ownerPopup = null;

                                // TearawayToolOwnerInternal should be set if this is a tearaway,
                                // but belt-and-suspenders
                                if (toolbar.TearawayToolOwnerInternal != null)
                                    ownerPopup = toolbar.TearawayToolOwnerInternal.UnderlyingTool as PopupMenuTool;

                                if (ownerPopup != null)
                                    return ownerPopup.Settings;
                            }
                            else
                                return toolbar.SettingsInternal;
                        }
					}

					RibbonGroup ribbonGroup = owner as RibbonGroup;
					if ( null != ribbonGroup )
						return ribbonGroup.Settings;

					ApplicationMenuAreaBase appMenuArea = owner as ApplicationMenuAreaBase;
					if ( null != appMenuArea )
						return appMenuArea.Settings;
				}

				return null;
			}
		}
		#endregion //OwnerSettings

		#region OwnerInternal

		internal object OwnerInternal
		{
			get
			{
                // NavBarManager Tools have to be owned by the hosted NavigationMenu
				object owner = this.Owner;
                UltraTaskPaneToolbar taskPaneToolbar = owner as UltraTaskPaneToolbar;
                if (taskPaneToolbar != null)
                {
                    // Tools owned by a task pane toolbar are moved onto one of its inner parts.
                    // Header tools (close button, navigation, label, menu) belong to the header
                    // toolbar, and all other tools belong to the hosted navigation menu.
                    if (this is ToolbarCloseButtonTool || this is TaskPaneNavigationTool || this is TaskPaneToolbarLabelTool || this is TaskPaneToolbarMenuTool)
                        return taskPaneToolbar.HeaderToolbar;
                    else
                        return taskPaneToolbar.NavigationMenuTool;
                }
                return owner;
			}
		}
		#endregion //OwnerInternal

		#region OwnerIsMenuInternal

		internal bool OwnerIsMenuInternal
		{
			get { return this.OwnerInternal is PopupMenuTool; }
		}
		#endregion //OwnerIsMenuInternal

		#region OwnerIsPopup

		internal bool OwnerIsPopup
		{
			get
			{
				return UltraToolbarsManager.OwnerIsPopup( this.OwnerInternal );
			}
		}

		#endregion //OwnerIsPopup

		#region OwnerIsToolbarInternal

		internal bool OwnerIsToolbarInternal
		{
			get { return this.OwnerInternal is UltraToolbarBase; }
		}
		#endregion //OwnerIsToolbarInternal

        #region OwnerUIRoleInternal

        internal UIRole OwnerUIRoleInternal
        {
            get
            {
                object owner = this.OwnerInternal;

                UltraToolbarBase toolbar = owner as UltraToolbarBase;
                if (toolbar != null)
                    return toolbar.UIRole;

                PopupMenuTool menuTool = owner as PopupMenuTool;
                if (menuTool != null)
                    return menuTool.MenuUIRole;

                RibbonGroup ribbonGroup = owner as RibbonGroup;
                if (ribbonGroup != null)
                    return ribbonGroup.UIRole;

                ApplicationMenuArea appMenuArea = owner as ApplicationMenuArea;
                if (appMenuArea != null)
                    return appMenuArea.UIRole;

                //this is for Navigation Menu case
                NavigationMenu navMenu = owner as NavigationMenu;
                if (navMenu != null)
                    return navMenu.UIRole;

                return null;
            }
        }
        #endregion //OwnerUIRoleInternal

        #region OwningMenuInternal

        internal PopupMenuTool OwningMenuInternal
		{
			get { return this.OwnerInternal as PopupMenuTool; }
		}
		#endregion //OwningMenuInternal

		#region OwningToolbarInternal

		internal UltraToolbarBase OwningToolbarInternal
		{
			get { return this.OwnerInternal as UltraToolbarBase; }
		}
		#endregion //OwningToolbarInternal

        #region ParentCollectionOwner
        /// <summary>
        /// Indicates the main collection that contains this tool
        /// </summary>
        /// <remarks>
        /// <para class="body">This property allows a consumer to get access to the owner of the main tool collection that 
        /// contains this tool (not cloned/synchronized instances). This can be used, for example, when dealing with clones 
        /// to determine where the tools really reside - for example an mdimerge tool is on a group that belongs to a common 
        /// menu of an mdi parent form but may be displayed somewhere else using clones.</para>
        /// </remarks>
        protected internal object ParentCollectionOwner
        {
            get
            {
                if (this.parentCollection == null)
                    return null;

                return this.parentCollection.Owner;
            }
        }
        #endregion //ParentCollectionOwner

        #region PopupTool

        internal PopupToolBase PopupTool
        {
            get
            {
                // A popup menu is its own popup tool. Other tools use the underlying tool when it
                // is a popup.
                if (this is PopupMenuTool)
                    return this as PopupToolBase;

                return this.UnderlyingTool as PopupToolBase;
            }
        }
        #endregion //PopopTool

        #region RequiresOffice2007Support

        internal virtual bool RequiresOffice2007Support
        {
            get { return false; }
        }
        #endregion //RequiresOffice2007Support

        #region ResizableExtentResolved

        internal int ResizableExtentResolved
        {
            get
            {
                // if the tool's owner is being switched from horizontal 
                // to vertical, then the width will be its height 
                // (if the owner is being switched from vertical to 
                // horizontal, Width is already its height) 
                if (this.IsOrientationSwitched)
                    return this.Height;
                else
                    return this.WidthResolved;
            }
        }
        #endregion //ResizableExtentResolved

        #region RibbonCustomizablesStockLargeImage

        // Allows tools that are being customized by
        // the end user and are on the ribbon to be created with the stock
        // image they want displayed
        internal object RibbonCustomizedStockLargeImage
        {
            get { return this.ribbonCustomizedStockLargeImage; }
            set { this.ribbonCustomizedStockLargeImage = value; }
        }

        /// <summary>
        /// Serialized only when a stock image has been assigned.
        /// </summary>
        internal bool ShouldSerializeRibbonCustomizedStockLargeImage()
        {
            return this.RibbonCustomizedStockLargeImage != null;
        }
        #endregion //RibbonCustomizablesStockLargeImage
        
        #region RibbonCustomizablesStockSmallImage

        // Allows tools that are being customized by
        // the end user and are on the ribbon to be created with the stock
        // image they want displayed
        internal object RibbonCustomizedStockSmallImage
        {
            get { return this.ribbonCustomizedStockSmallImage; }
            set { this.ribbonCustomizedStockSmallImage = value; }
        }

        /// <summary>
        /// Serialized only when a stock image has been assigned.
        /// </summary>
        internal bool ShouldSerializeRibbonCustomizedStockSmallImage()
        {
            return this.RibbonCustomizedStockSmallImage != null;
        }
        #endregion //RibbonCustomizablesStockSmallImage

		#region SpringWidth
		
		internal int SpringWidth
		{
			get
			{
				// Don't return any width for non-toolbar fixed or entire row tools.
				// Toolbar fixed tools are processed at the beginning of layout, so by
				// this time they could have their spring width set even if they are not
				// spring tools.
				if ( this.OwnerIsToolbarInternal && this.SpringResolved )
				{
					// We need to set SpringWidth on the underlying tool so that a clone tool 
					// for a spring tool can use the SpringWith of the parent tool to display itself.
					//
					if ( null != this.underlyingTool && this.underlyingTool != this )
						return this.underlyingTool.springWidth;

					return this.springWidth;
				}

				return 0;
			}

			set
			{
				// We need to set SpringWidth on the underlying tool so that a clone tool 
				// for a spring tool can use the SpringWith of the parent tool to display itself.
				//
				if ( null != this.underlyingTool && this.underlyingTool != this )
					this.underlyingTool.SpringWidth = value;

				this.springWidth = value;
			}
		}

		#endregion // SpringWidth

        #region StatusTextResolved

        internal string StatusTextResolved
        {
			get
            {
				// Status text is taken from this tool only when it was set explicitly, then from
				// the underlying tool, and otherwise falls back to the tooltip text.
				if ( null != sharedProps && sharedProps.ShouldSerializeStatusText( ) )
					return sharedProps.StatusText;

                ToolBase underlyingTool = this.UnderlyingTool;
				if ( null != underlyingTool && null!=underlyingTool.sharedProps && underlyingTool.sharedProps.ShouldSerializeStatusText( ) )
					return underlyingTool.sharedProps.StatusText;

				return ToolTipTextResolved;
            }
        }
        #endregion // StatusTextResolved
		
		#region ToolbarsManagerInControl

		internal UltraToolbarsManager ToolbarsManagerInControl
		{
			get
			{
				UltraToolbarsManager manager = null;

				// A clone attached to a parent uses that parent's manager first. When the parent
				// has none, the clone's own manager is used.
				if ( null != this.attachedParentTool )
					manager = this.attachedParentTool.ToolbarsManager;

				if ( null == manager )
				{
					manager = this.ToolbarsManager;

					if ( null == manager )
						return null;
				}

				// SystemMenuTool and SystemActionTool are controlled by their own
				// ToolbarsManager.
				//
				if ( this is SystemMenuTool || this is SystemActionTool )
					return manager;

				// If the toolbars manager is mdi merged than go with the mdi parent manager.
				//
				if ( null != manager.MdiParentManagerInternal && manager.IsMdiMerged )
				{
					return manager.MdiParentManagerInternal;
				}


				return manager;
			}
		}
		#endregion //ToolbarsManagerInControl

        #region ToolBeingDisplayed

        internal ToolBase ToolBeingDisplayed
		{
			get
			{
				if ( null != this.attachedParentTool )
					return this.attachedParentTool;

				return this;
			}
		}
		#endregion //ToolBeingDisplayed

        #region UltimateOwner

        protected internal object UltimateOwner
		{
			get
			{
				object owner = this.OwnerInternal;

				while (owner != null)
				{
					// walk up through any submenu's till we find the root PopupMenuTool
					PopupMenuTool pmOwner = owner as PopupMenuTool;
					if (pmOwner != null)
					{
						object newOwner = pmOwner.OwnerInternal;

						// if there is an owner return that otherwise return 
						// the PopupMenuTool
						if ( newOwner == null )
							return pmOwner;

						owner = newOwner;
						continue;
					}

                    RibbonGroup group = owner as RibbonGroup;

                    // Similar to the PopupMenuTool case above, we should walk up through 
                    // the popuptool associated with the group.
                    //
                    if (group != null && group.OwningPopupTool != null)
                    {
                        owner = group.OwningPopupTool;
                        continue;
                    }

					UltraToolbar ownerToolbar = owner as UltraToolbar;
					if (ownerToolbar != null)
						return ownerToolbar;

					break;
				}

				return owner;
			}
		}
		#endregion //UltimateOwner

        #region UnCustomizedIndex

        internal int UnCustomizedIndex
        {
            get
            {
                if (null == this.unCustomizedParentCollection)
                    return -1;

                ArrayList tools = this.unCustomizedParentCollection.UnCustomizedTools;

                if (null == tools)
                    return -1;
                else if (0 <= this.cachedUnCustomizedIndex
                    && this.cachedUnCustomizedIndex < tools.Count
                    && this == tools[this.cachedUnCustomizedIndex])
                    return this.cachedUnCustomizedIndex;

                cachedUnCustomizedIndex = tools.IndexOf(this);
                return cachedUnCustomizedIndex;
            }
        }
        #endregion //UnCustomizedIndex

        #region UnderlyingToolRaw

        internal ToolBase UnderlyingToolRaw
		{
			get
			{
				// Child menu instances refer to the underlying tool of their root tool.
				//
				if ( this is PopupMenuTool && ! this.IsRootTool 
					&& null != this.sharedProps && null != this.sharedProps.RootTool )
					return this.sharedProps.RootTool.underlyingTool;

				return this.underlyingTool;
			}
		}
		#endregion //UnderlyingToolRaw

		#region UnderlyingToolOwnerOccurrence

		internal int UnderlyingToolOwnerOccurrence
		{
			get
			{
				return this.underlyingToolOwnerOccurrence;
			}
		}

		#endregion // UnderlyingToolOwnerOccurrence

        #region UnderlyingToolTypeID

        internal ToolTypeID UnderlyingToolTypeID
        {
            get
            {
                // The type ID is computed once and cached. While there is no underlying tool, null
                // is returned and nothing is cached, so a later call can still fill it in.
                if (this.underlyingToolTypeID == null)
                {
                    if (null == this.UnderlyingTool)
                        return null;

                    this.underlyingToolTypeID =
                        ToolTypeID.GetToolTypeIDFromType(this.UnderlyingTool.GetType());
                }

                return this.underlyingToolTypeID;
            }
        }
        #endregion // UnderlyingToolTypeID

		#region UseLargeImagesOnMenuResolved

		internal bool UseLargeImagesOnMenuResolved
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManagerInControl;
				if ( null == manager )
					return false;

				PopupMenuTool menu = this.OwningMenuInternal;
				// The owner of a tool might be its ApplicationMenu
				ApplicationMenuAreaBase appMenu = this.OwningApplicationMenuAreaBase;
				if ( null != menu )
				{
					// The resolution goes in this order: the menu's explicit setting, then the
					// left area of the application menu that hosts the menu (its explicit setting,
					// then its resolved setting), then the application menu area that owns the
					// tool, then the 2010 content area, and finally the manager default.
					DefaultableBoolean useLargeImages = menu.Settings.UseLargeImages;

					if ( DefaultableBoolean.Default != useLargeImages )
						return DefaultableBoolean.True == useLargeImages;

					ApplicationMenuArea area = menu.OwningApplicationMenuArea;
					if ( area is ApplicationMenuLeftArea )
					{
						DefaultableBoolean defaultValue = area.Settings.UseLargeImages;
						if ( DefaultableBoolean.Default != defaultValue )
							return DefaultableBoolean.True == defaultValue;

						return area.SettingsResolved.UseLargeImagesResolved;
					}
				}

				if ( null != appMenu )
				{
					DefaultableBoolean defaultValue = appMenu.Settings.UseLargeImages;
					if ( DefaultableBoolean.Default != defaultValue )
						return DefaultableBoolean.True == defaultValue;
				}
				else 
				{
					if ( this.OwnerIsApplicationMenu2010ContentArea )
					{
						return this.ToolbarsManager.Ribbon.ApplicationMenu2010.ContentArea.SettingsResolved.UseLargeImagesResolved;
					} 
				}

				return manager.UseLargeImagesOnMenuResolved;
			}
		}

		#endregion // UseLargeImagesOnMenuResolved

		#region UseLargeImagesOnToolbarResolved

		internal bool UseLargeImagesOnToolbarResolved
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManagerInControl;
				if ( null != manager )
				{
					UltraToolbarBase toolbar = this.OwningToolbarInternal;
					if ( null != toolbar )
					{
						// We don't want the toolbar settings to override the resolution for the qat.
						if ( ( toolbar is QuickAccessToolbar ) && manager.EnforceOffice2007Resolution )
							return false;

						// Tolbars embedded in task pane toolbars inherit their resolution
						// from the task pane toolbar's owner.
						if ( null != toolbar.OwningTaskPaneToolbar )
							return false;

						// A toolbar that holds only bumped tools follows its main toolbar, so
						// overflow tools keep the same image size as the toolbar they came from.
						if (toolbar.BumpedToolsOnly && toolbar.MainRootToolbar != null)
							return toolbar.MainRootToolbar.UseLargeImagesResolved;

						return toolbar.UseLargeImagesResolved;
					}

					return manager.UseLargeImagesOnToolbarResolved;
				}

				return false;
			}
		}

		#endregion // UseLargeImagesOnToolbarResolved

		#region UseLargeImages

		internal bool UseLargeImages
		{
			get
			{
				// The OwnerInternal of a tool might be its ApplicationMenu
				object ownerInternal = this.OwnerInternal;
				if ( ownerInternal is PopupMenuTool || ownerInternal is ApplicationMenuAreaBase)
				{
					return this.UseLargeImagesOnMenuResolved;
				}
				// When we're dealing with a ribbon tool, we should be looking at its presence on the ribbon.
				//
				else if (ownerInternal is UltraToolbarBase)
					return this.UseLargeImagesOnToolbarResolved;
				else if (ownerInternal is RibbonGroup && ToolBase.RibbonToolSizeInfo.Large.Equals(this.CurrentToolSizeInfo))
					return true;

				return false;
			}
		}

		#endregion // UseLargeImages

		#region UseVerticalInsertionBar

		internal bool UseVerticalInsertionBar
		{
			get
			{
				// A horizontal ribbon group takes a vertical insertion bar. Elsewhere the bar runs
				// across the arrangement of the owner.
				if ( this.OwnerIsRibbonGroup )
					return this.OwningRibbonGroup.LayoutDirection == RibbonGroupToolLayoutDirection.Horizontal;

				return !this.IsArrangedVertically;
			}
		}
		#endregion //UseVerticalInsertionBar

		#region WasReplacedDuringMerge

		// We replace the parent tools to provide ui element and keep the user seeing 
		// everything. Prior to that we want to cache the dimensions of the tools so
		// we know how much we need to indent the parent tool's clone in the popup's
		// rect.
		//
		internal bool WasReplacedDuringMerge
		{
			get
			{
				return this.wasReplacedDuringMerge;
			}
			set
			{
				this.wasReplacedDuringMerge = value;
			}
		}
		#endregion //WasReplacedDuringMerge

		#region HasControlWithFocus

		internal virtual bool HasControlWithFocus
		{
			get
			{
				return false;
			}
		}

		#endregion //HasControlWithFocus

		#region CaptionPlacement

        // [protected internal] so subclasses can call this from InstanceDisplaysImageInternal,
        // InstanceDisplaysTextInternal, or RefreshUsingCurrentCaption/Image
        protected internal Infragistics.Win.TextPlacement CaptionPlacement
        {
            get
            {
                // A toolbar owner decides caption placement. After that the current size info
                // decides, and the default is text to the right of the image.
                if (this.OwnerIsToolbarInternal)
                    return this.OwningToolbarInternal.CaptionPlacementResolved;

                if (this.CurrentToolSizeInfo != null)
                    return this.CurrentToolSizeInfo.CaptionPlacement;

                return TextPlacement.RightOfImage;
            }
        }
        #endregion //CaptionPlacement

		#region CurrentToolSizeInfo

		protected internal ToolSizeInfo CurrentToolSizeInfo
		{
			get
			{
				// We store the current size on a clone, and we just setup the real
				// tool as a proxy for the clone
				//
				ToolBase clonePair = this.AttachedParentTool;
				if (clonePair != null)
					return clonePair.currentToolSizeInfo;

				return this.currentToolSizeInfo;
			}
		}
		#endregion //CurrentToolSizeInfo

        #region ExtraSharedPropsCount

        /// <summary>
        /// Returns the number of top-level properties that
        /// need to be serialized in addition to the properties
        /// returned by the <b>Serialized</b> property. This
        /// property allow the VB CodeDOM serializer to walk
        /// the peroperties and serialize them to resource.
        /// This member is read-only.
        /// </summary>
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        protected virtual int ExtraSharedPropsCount
		{
			get
			{
				return 0;
			}
		}

        #endregion // ExtraSharedPropsCount

        #region IsToolWithCustomizeSettings

        private bool IsToolWithCustomizeSettings
        {
            get
            {
				// True only when this tool itself holds the customize settings.
				return this.ToolWithCustomizeSettings == this;
            }
        }

        #endregion //IsToolWithCustomizeSettings

        #endregion Properties
	}
}
