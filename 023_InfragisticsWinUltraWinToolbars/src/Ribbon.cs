/*
 * Computes the ribbon's layout measurements and visual styles: heights, widths, paddings, border
 * and button styles. Inputs come from the owning ribbon, its toolbars manager and tab manager, and
 * system metrics. Many properties compute their value once and cache it in a field, treating a
 * negative int, an empty Size, a null reference or a Default enum value as "not yet computed".
 * Many values build on others. TabAreaHeight uses TabItemAreaElementHeight and TabPageHeight, and
 * TabPageHeight in turn uses GroupToolAreaHeight and the group tool heights.
 * MaxAvailableTabAreaSize subtracts QatExtentOnTop, which reads QatWidthActual, which first runs
 * AdjustQatWidthIfNecessary.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;

using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Notifications;
using Infragistics.Win.UIAutomation;
using Infragistics.Win.UltraWinTabControl;

namespace Infragistics.Win.UltraWinToolbars
{
    public partial class Ribbon
    {
        #region RibbonMetrics Class

        internal partial class RibbonMetrics
        {
            #region 2010

            /// <summary>
            /// Size of the dialog box launcher button: the launcher glyph scaled for touch mode,
            /// plus 4 pixels of padding, plus the button border widths of DialogBoxLauncherStyle.
            /// For example, a 12x12 glyph that touch mode leaves unchanged becomes 16x16, and
            /// one-pixel borders on every side make it 18x18.
            /// </summary>
            internal System.Drawing.Size DialogBoxLauncherSize
            {
                get
                {
                    // An empty Size means not yet computed. Once filled, the cached size is
                    // returned without measuring the glyph again.
                    if ( this.advancedButtonSize.IsEmpty )
                    {
                        Image img = ribbon.ToolbarsManager.GetDialogBoxLauncherGlyph( );
                        this.advancedButtonSize = ribbon.ToolbarsManager.AdjustSizeForTouchMode( img.Size, Win.Touch.TouchElementSizes.MediumWords );

                        // Add some padding around the image.
                        //
                        this.advancedButtonSize.Width += 4;
                        this.advancedButtonSize.Height += 4;

                        // The border widths depend on DialogBoxLauncherStyle, so that property is
                        // resolved first as a side effect.
                        UIElementBorderWidths borderWidths = Infragistics.Win.DrawUtility.CalculateButtonBorderWidths( DialogBoxLauncherStyle, UIElementButtonState.Normal, Border3DSide.All, null, true );
                        this.advancedButtonSize.Width += borderWidths.Left + borderWidths.Right;
                        this.advancedButtonSize.Height += borderWidths.Bottom + borderWidths.Top;
                    }

                    return this.advancedButtonSize;
                }
            }

            /// <summary>
            /// Maps the manager's resolved toolbar style to a button style, caching it in
            /// advancedButtonStyle. CollapsedRibbonGroupButtonStyle and PagerButtonStyle reuse this
            /// mapping.
            /// </summary>
            internal UIElementButtonStyle DialogBoxLauncherStyle
            {
                get
                {
                    if ( UIElementButtonStyle.Default == this.advancedButtonStyle )
                    {
                        switch ( ribbon.ToolbarsManager.StyleResolved )
                        {
                            // Any toolbar style not listed leaves the field at Default. The switch
                            // then runs again on every read, and Default is what gets returned.
                            default:
                                break;
                            case ToolbarStyle.Office2000:
                                this.advancedButtonStyle = UIElementButtonStyle.PopupBorderless;
                                break;
                            case ToolbarStyle.Office2003:
                            case ToolbarStyle.WindowsVista:
                                this.advancedButtonStyle = UIElementButtonStyle.Office2003ToolbarButton;
                                break;
                            case ToolbarStyle.OfficeXP:
                                this.advancedButtonStyle = UIElementButtonStyle.OfficeXPToolbarButton;
                                break;
                            case ToolbarStyle.VisualStudio2005:
                                this.advancedButtonStyle = UIElementButtonStyle.VisualStudio2005Button;
                                break;
                            case ToolbarStyle.Office2007:
                                this.advancedButtonStyle = UIElementButtonStyle.Office2007RibbonButton;
                                break;
                            case ToolbarStyle.ScenicRibbon:
                                this.advancedButtonStyle = UIElementButtonStyle.ScenicRibbonButton;
                                break;
                            case ToolbarStyle.Office2010:
                                this.advancedButtonStyle = UIElementButtonStyle.Office2010Button;
                                break;
                            case ToolbarStyle.Office2013:
                                this.advancedButtonStyle = UIElementButtonStyle.Office2013Button;
                                break;
                        }
                    }

                    return this.advancedButtonStyle;
                }
            }

            #endregion // 2010

            #region CaptionAreaHeight

            /// <summary>
            /// Height of the caption area. It is taken from the themed frame border height and
            /// cached once a non-negative value has been stored.
            /// </summary>
            internal int CaptionAreaHeight
            {
                get
                {
                    if ( this.captionAreaHeight < 0 )
                    {
                        this.captionAreaHeight = XPThemes.FrameBorderSize.Height;
                    }

                    return this.captionAreaHeight;
                }
            }

            #endregion // CaptionAreaHeight

            #region 2010

            /// <summary>
            /// Bottom caption padding is 0 for the Scenic, Office2010 and Office2013 ribbon styles,
            /// and 2 pixels for any other style.
            /// </summary>
            internal int CaptionAreaPaddingBottomResolved
            {
                get
                {
                    return ribbon.Style == RibbonStyle.Scenic || ribbon.Style == RibbonStyle.Office2013 || ribbon.Style == RibbonStyle.Office2010 ? 0 : 2;
                }
            }

            /// <summary>
            /// Top caption padding drops to 0 only for an Office2013 ribbon on a form that is not
            /// maximized. In every other case it uses the width component of the frame border size.
            /// </summary>
            internal int CaptionAreaPaddingTopResolved
            {
                get
                {
                    return ribbon.Style == RibbonStyle.Office2013 && ribbon.ToolbarsManager.FormWindowState != FormWindowState.Maximized ? 0 : XPThemes.FrameBorderSize.Width;
                }
            }

            #endregion // 2010

            #region CaptionFont
            /// <summary>
            /// The system caption font, fetched on first use and then kept in captionFont.
            /// </summary>
            internal Font CaptionFont
            {
                get
                {
                    if (this.captionFont == null)
                    {
                        this.captionFont = SystemFonts.CaptionFont;
                    }

                    return this.captionFont;
                }
            }
            #endregion //CaptionFont

            #region 2010

            /// <summary>
            /// Collapsed group buttons use the same style as the dialog box launcher. If that style
            /// is still unresolved (Default), this property stays Default and tries again on the
            /// next read.
            /// </summary>
            internal UIElementButtonStyle CollapsedRibbonGroupButtonStyle
            {
                get
                {
                    if ( UIElementButtonStyle.Default == this.collapsedRibbonGroupButtonStyle )
                        this.collapsedRibbonGroupButtonStyle = this.DialogBoxLauncherStyle;

                    return this.collapsedRibbonGroupButtonStyle;
                }
            }

            /// <summary>
            /// The measured caption height, from CalculateGroupCaptionSize with a null argument, is
            /// cached regardless of caption visibility. Hiding group captions makes the property
            /// return 0 while keeping the measured height for later.
            /// </summary>
            internal int DefaultGroupCaptionHeight
            {
                get
                {
                    if ( this.defaultGroupCaptionHeight < 0 )
                        this.defaultGroupCaptionHeight = this.ribbon.CalculateGroupCaptionSize( null ).Height;

                    return this.ribbon.showRibbonGroupCaption ? this.defaultGroupCaptionHeight : 0;
                }
            }

            /// <summary>
            /// Height of caption area including borders of group.
            /// </summary>
            internal int DefaultGroupCaptionHeightWithBorders
            {
                get
                {
                    // Adds the group's bottom border width to the caption height and caches the
                    // sum. The sum is taken from DefaultGroupCaptionHeight as it reads at that
                    // moment, so it includes 0 if captions are hidden then.
                    if ( this.defaultGroupCaptionHeightWithBorders < 0 )
                        this.defaultGroupCaptionHeightWithBorders = this.DefaultGroupCaptionHeight +
                            this.ribbon.GetGroupBorderWidths( ).Bottom;
                    return this.defaultGroupCaptionHeightWithBorders;
                }
            }

            /// <summary>
            /// Chooses the style of the form's caption buttons (minimize, maximize, close area) and
            /// caches it in formCaptionButtonStyle.
            /// </summary>
            internal UIElementButtonStyle FormCaptionButtonStyle
            {
                get
                {
                    if ( UIElementButtonStyle.Default == this.formCaptionButtonStyle )
                    {
                        UltraToolbarsManager mgr = ribbon.toolbarsManager;
                        // Without a toolbars manager the Office2007 ribbon button style is used. A
                        // StandardWithRibbon form display style always uses plain buttons,
                        // whatever the toolbar style.
                        if ( null == mgr )
                            this.formCaptionButtonStyle = UIElementButtonStyle.Office2007RibbonButton;
                        else if ( mgr.FormDisplayStyleResolved == FormDisplayStyle.StandardWithRibbon )
                            this.formCaptionButtonStyle = UIElementButtonStyle.Button;
                        else
                        {
                            switch ( mgr.StyleResolved )
                            {
                                // For the Office2007, Office2010 and Office2013 styles,
                                // high-contrast mode falls back to the VisualStudio2005 button
                                // style instead of the themed button.
                                case ToolbarStyle.Office2010:
                                    this.formCaptionButtonStyle = Utilities.IsHighContrast ? UIElementButtonStyle.VisualStudio2005Button : UIElementButtonStyle.Office2010Button;
                                    break;
                                case ToolbarStyle.Office2013:
                                    this.formCaptionButtonStyle = Utilities.IsHighContrast ? UIElementButtonStyle.VisualStudio2005Button : UIElementButtonStyle.Office2013Button;
                                    break;
                                case ToolbarStyle.WindowsVista:
                                    this.formCaptionButtonStyle = UIElementButtonStyle.WindowsVistaButton;
                                    break;
                                case ToolbarStyle.Office2007:
                                    this.formCaptionButtonStyle = Utilities.IsHighContrast ? UIElementButtonStyle.VisualStudio2005Button : UIElementButtonStyle.Office2007RibbonButton;
                                    break;
                                default:
                                    this.formCaptionButtonStyle = UIElementButtonStyle.Button;
                                    break;
                            }
                        }
                    }
                    return this.formCaptionButtonStyle;
                }
            }
            #endregion //2010

            #region GroupToolAreaHeight

            /// <summary>
            /// Height available for tools inside a group: the larger of one large tool or three
            /// stacked small tools. For example, a large height of 66 and a small height of 20 give
            /// max(66, 60) = 66.
            /// </summary>
            internal int GroupToolAreaHeight
            {
                get
                {
                    if ( this.groupToolAreaHeight < 0 )
                    {
                        this.groupToolAreaHeight = Math.Max( this.LargeGroupToolHeight, this.SmallGroupToolHeight * 3 );
                    }

                    return this.groupToolAreaHeight;
                }
            }

            #endregion // GroupToolAreaHeight

            #region LargeGroupToolHeight

            /// <summary>
            /// Height of a large group tool, computed by CalculateGroupToolHeight(true) and cached
            /// while the field is non-negative. SmallGroupToolHeight uses the same helper with
            /// false.
            /// </summary>
            internal int LargeGroupToolHeight
            {
                get
                {
                    if ( this.largeGroupToolHeight < 0 )
                        this.largeGroupToolHeight = this.CalculateGroupToolHeight( true );

                    return this.largeGroupToolHeight;
                }
            }

            #endregion // LargeGroupToolHeight

            #region ToolbarSeparatorWidthInternal

            /// <summary>
            /// Exposes ToolbarSeparatorWidth through an instance property.
            /// </summary>
            internal int ToolbarSeparatorWidthInternal
            {
                get
                {
                    return ToolbarSeparatorWidth;
                }
            }

            #endregion // ToolbarSeparatorWidthInternal

            #region MaxAvailableTabAreaSize

            /// <summary>
            /// Size of the tab area.
            /// </summary>
            internal Size MaxAvailableTabAreaSize
            {
                get
                {
                    // The computed size is cached. An empty Size means it must be recomputed;
                    // ScenicApplicationMenuButtonWidth clears it for that reason.
                    if ( this.maxAvailableTabAreaSize.IsEmpty )
                    {
                        Size size = Size.Empty;

                        Control containingForm = ribbon.RibbonContainer;
                        // With no ribbon container the size stays empty (0x0) and is cached that
                        // way. The only adjustment afterwards is the MinimumTabItemExtent floor
                        // applied on return.
                        if ( null != containingForm )
                        {
                            // Starts from the container extent minus the tab item element's left
                            // and right insets. The height is the client height of the manager's
                            // DockWithinContainer, when there is one.
                            size.Width = ribbon.RibbonContainerExtent - ribbon.TabItemElementHorizontalInsetLeft - ribbon.TabItemElementHorizontalInsetRight;

                            UltraToolbarsManager manager = ribbon.ToolbarsManager;

                            if ( null != manager )
                            {
                                Control dockWithinContainer = manager.DockWithinContainer;
                                if ( null != dockWithinContainer )
                                    size.Height = dockWithinContainer.ClientSize.Height;
                            }

                            // Subtracts the QAT when it sits above the ribbon, the caption
                            // buttons, the tab item toolbar, and a further 48 pixels. For example,
                            // 1000 - 10 insets - 150 QAT - 100 buttons - 40 toolbar - 48 = 652.
                            size.Width = size.Width - ( ribbon.IsQatAboveRibbon ? ribbon.Metrics.QatExtentOnTop : 0 );
                            size.Width = size.Width - ( ribbon.GetCaptionAreaButtons( true, false ) != CaptionAreaButtons.None ? this.GetCaptionButtonsSize( true, false ).Width : 0 );

                            size.Width -= this.TabItemToolbarWidth;

                            size.Width -= 48;

                            // The cached width never goes below 450, even if the subtractions
                            // leave less. A result of 300 becomes 450.
                            if ( size.Width < 450 )
                                size.Width = 450;						
                        }

                        this.maxAvailableTabAreaSize = size;
                    }

                    // The minimum tab extent is applied to a copy, not to the cache. The stored
                    // size keeps the value computed above, and only the returned width is raised
                    // to fit all visible tabs at their minimum width.
                    Size returnSize = this.maxAvailableTabAreaSize;

                    if ( returnSize.Width < this.MinimumTabItemExtent )
                        returnSize.Width = this.MinimumTabItemExtent;

                    return returnSize;
                }
            }
            #endregion //MaxAvailableTabAreaSize

            #region MinAvailableTabAreaWidth

            /// <summary>
            /// Narrowest usable tab area: two pager buttons plus the minimum visible tab width. For
            /// example, an unset pager extent of 0 resolves to 10, giving 20 + MinVisibleTabWidth.
            /// </summary>
            internal int MinAvailableTabAreaWidth
            {
                get
                {
                    if ( this.minAvailableTabAreaWidth < 0 )
                        this.minAvailableTabAreaWidth = 2 * this.PagerButtonExtentResolved + this.MinVisibleTabWidth;
                    return this.minAvailableTabAreaWidth;
                }
            }

            #endregion // MinAvailableTabAreaWidth

            #region MinimumCaptionAreaWidth

            /// <summary>
            /// Narrowest caption area the layout allows, cached once computed. It sums the
            /// application orb width or, when there is no orb, the system menu icon width; 20
            /// pixels for a caption-located visible QAT in Scenic or Office2010 styles; the caption
            /// buttons width; and MinimumCaptionWidth.
            /// </summary>
            internal int MinimumCaptionAreaWidth
            {
                get
                {
                    if ( this.minimumCaptionAreaWidth < 0 )
                    {
                        int width = 0;

                        // The orb and the system menu icon are exclusive. The system menu icon
                        // width is only added when the file menu button is not an orb.
                        if ( this.ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.Orb )
                            width += RibbonMetrics.ApplicationMenuButtonSize.Width;
                        else if ( this.ribbon.IsSystemMenuVisibleInCaption( false ) )
                            width += RibbonMetrics.SystemMenuIconSize.Width;

                        if ( ribbon.Style == Infragistics.Win.UltraWinToolbars.RibbonStyle.Scenic ||
                            ribbon.Style == Infragistics.Win.UltraWinToolbars.RibbonStyle.Office2010 )
                        {
                            if ( QuickAccessToolbarLocation.Caption == ribbon.QuickAccessToolbar.Location &&
                                ribbon.QuickAccessToolbar.VisibleResolved )
                                width += 20;
                        }

                        width += this.GetCaptionButtonsSize( false ).Width;

                        width += MinimumCaptionWidth;

                        this.minimumCaptionAreaWidth = width;
                    }

                    return this.minimumCaptionAreaWidth;
                }
            }

            #endregion // MinimumCaptionAreaWidth

            #region MinimumTabItemExtent

            /// <summary>
            /// Total width needed to show every visible tab at the tab provider's minimum width
            /// (not this class's MinTabWidth), plus the tab manager's spacing. For example, 4 tabs
            /// of 40 pixels with 2-pixel inter-tab spacing and 3 pixels before and after give 160 +
            /// 6 + 6 = 172.
            /// </summary>
            internal int MinimumTabItemExtent
            {
                get
                {
                    if ( this.minimumTabItemExtent < 0 )
                    {
                        int visibleTabs = this.ribbon.TabProvider.VisibleTabsCount;
                        int minExtent = visibleTabs * this.ribbon.TabProvider.MinTabWidth;
                        UltraWinTabs.TabManager tabMgr = this.ribbon.TabManager;

                        // Inter-tab spacing is counted only between tabs, so with no visible tabs
                        // the extent is just the space before and after.
                        if ( visibleTabs > 0 )
                            minExtent += tabMgr.InterTabSpacingResolved * ( visibleTabs - 1 );

                        minExtent += tabMgr.SpaceAfterTabsResolved + tabMgr.SpaceBeforeTabsResolved;

                        this.minimumTabItemExtent = minExtent;
                    }

                    return this.minimumTabItemExtent;
                }
            }

            #endregion // MinimumTabItemExtent

            #region MinTabWidth

            internal int MinTabWidth
            {
                get
                {
                    if ( this.minTabWidth < 0 )
                    {
                        // The width is a 19 pixel base plus the left and right tab borders, then
                        // scaled for touch mode.
                        int width = 19;

                        // The cast to RibbonTabManager assumes the ribbon's tab manager is always
                        // that type; any other type would throw InvalidCastException here.
                        UIElementBorderWidths tabBorders = ( ( RibbonTabManager ) this.ribbon.TabManager ).TabItemBorderWidths;
                        // For example, one-pixel left and right tab borders give 19 + 2 = 21
                        // pixels before the touch-mode adjustment.
                        width += tabBorders.Left + tabBorders.Right;

                        width = this.ribbon.ToolbarsManager.AdjustWidthForTouchMode( width, false );

                        this.minTabWidth = width;
                    }

                    return this.minTabWidth;
                }
            }

            #endregion // MinTabWidth

            #region PagerButtonExtentResolved

            /// <summary>
            /// Pager buttons are never narrower than 10 pixels, whatever pagerButtonExtent holds,
            /// including zero or negative values.
            /// </summary>
            internal int PagerButtonExtentResolved
            {
                get
                {
                    return Math.Max( this.pagerButtonExtent, 10 );
                }
            }

            #endregion // PagerButtonExtentResolved

            #region 2010

            /// <summary>
            /// Pager buttons share the dialog box launcher's button style.
            /// </summary>
            internal UIElementButtonStyle PagerButtonStyle
            {
                get
                {
                    return this.DialogBoxLauncherStyle;
                }
            }

            #endregion // 2010

            #region ParsedRibbonCaption

            /// <summary>
            /// Parses the active caption as formatted text, and caches the parsed value until
            /// parsedCaption is null again.
            /// </summary>
            internal Infragistics.Win.FormattedLinkLabel.ParsedFormattedTextValue ParsedRibbonCaption
            {
                get
                {
                    if ( null == this.parsedCaption )
                    {
                        Exception exception;
                        string s = ribbon.CaptionActiveResolved;
                        // The first attempt accepts either plain or formatted text. If that
                        // reports an exception, the caption is parsed again as formatted text
                        // only.
                        this.parsedCaption = ParsedFormattedTextValue.Parse( s, ParsedFormattedTextValue.ValueType.Plain | ParsedFormattedTextValue.ValueType.FormattedText, out exception );
                        if ( null != exception )
                            this.parsedCaption = ParsedFormattedTextValue.Parse( s, ParsedFormattedTextValue.ValueType.FormattedText, out exception );
                    }
                    return this.parsedCaption;
                }
            }

            #endregion // ParsedRibbonCaption

            #region ParsedRibbonCaptionInactive

            /// <summary>
            /// Same parsing as ParsedRibbonCaption, but for the inactive caption, cached separately
            /// in parsedCaptionInactive.
            /// </summary>
            internal Infragistics.Win.FormattedLinkLabel.ParsedFormattedTextValue ParsedRibbonCaptionInactive
            {
                get
                {
                    if ( null == parsedCaptionInactive )
                    {
                        Exception exception;
                        string s = ribbon.CaptionInactiveResolved;
                        this.parsedCaptionInactive = ParsedFormattedTextValue.Parse( s, ParsedFormattedTextValue.ValueType.Plain | ParsedFormattedTextValue.ValueType.FormattedText, out exception );
                        if ( null != exception )
                            this.parsedCaptionInactive = ParsedFormattedTextValue.Parse( s, ParsedFormattedTextValue.ValueType.FormattedText, out exception );
                    }
                    return this.parsedCaptionInactive;
                }
            }

            #endregion // ParsedRibbonCaptionInactive

            #region ShowContextualTabGroupCaptions

            // Gives one place to determine whether we should show contextual tab group captions.
            //
            internal bool ShowContextualTabGroupCaptions
            {
                get
                {
                    // With no visible contextual tab groups the answer is false, and the cached
                    // decision is neither read nor written.
                    if ( ribbon.ContextualTabGroups.VisibleTabGroupsCount == 0 )
                        return false;

                    if ( DefaultableBoolean.Default == this.showContextualTabGroupCaptions )
                    {
                        // Captions are shown only when all tabs fit at their minimum width within
                        // the available tab area and the ribbon area is not hidden. The decision
                        // is cached as True or False.
                        if ( MinimumTabItemExtent <= MaxAvailableTabAreaSize.Width && false == this.HideRibbonArea )
                            this.showContextualTabGroupCaptions = DefaultableBoolean.True;
                        else
                            this.showContextualTabGroupCaptions = DefaultableBoolean.False;
                    }

                    return DefaultableBoolean.True == this.showContextualTabGroupCaptions;
                }
            }

            #endregion // ShowContextualTabGroupCaptions

            #region HideRibbonArea

            /// <summary>
            /// Cached as a DefaultableBoolean so the ShouldHideRibbonArea check on the containing
            /// form size runs only while the field is Default.
            /// </summary>
            internal bool HideRibbonArea
            {
                get
                {
                    if ( DefaultableBoolean.Default == this.hideRibbonArea )
                    {
                        // For performance reasons we don't want to close dropdowns and recalc
                        // metrics everytime somebody changes the size of the containing form.
                        // Instead we will do it only some of the times the form/containing
                        // control is resized and calculate the value there.
                        //
                        if ( this.ShouldHideRibbonArea( ribbon.ContainingFormSize ) )
                            this.hideRibbonArea = DefaultableBoolean.True;
                        else
                            this.hideRibbonArea = DefaultableBoolean.False;
                    }

                    return DefaultableBoolean.True == this.hideRibbonArea;
                }
            }

            #endregion // HideRibbonArea

            #region SmallGroupToolHeight

            internal int SmallGroupToolHeight
            {
                get
                {
                    if ( this.smallGroupToolHeight < 0 )
                        this.smallGroupToolHeight = this.CalculateGroupToolHeight( false );

                    return this.smallGroupToolHeight;
                }
            }

            #endregion // SmallGroupToolHeight

            #region SystemMenuIconSize

            /// <summary>
            /// System small icon size plus 4 pixels in each direction, for example 16x16 becomes
            /// 20x20. It is static and not cached, so it follows the current system setting.
            /// </summary>
            internal static Size SystemMenuIconSize
            {
                get
                {
                    Size size = SystemInformation.SmallIconSize;

                    size.Width += 4;
                    size.Height += 4;

                    return size;
                }
            }

            #endregion // SystemMenuIconSize

            #region TabAreaHeight

            /// <summary>
            /// Total height of the tab area, recomputed on each read. It is the tab row height,
            /// plus the tab page (minus its vertical overlap, plus one) when the page shows in the
            /// tab area, plus the caption height when AutoOpenFileMenu is on. For example, 24 + (89
            /// - 1 + 1) = 113.
            /// </summary>
            internal int TabAreaHeight
            {
                get
                {
                    int height = this.TabItemAreaElementHeight;

					if ( this.ribbon.IsTabPageVisibleInTabArea )
						height += this.TabPageHeight - this.TabPageVerticalOverlap + 1;

					if ( this.ribbon.AutoOpenFileMenu )
						height += this.CaptionAreaHeight;

                    return height;
                }
            }

            #endregion // TabAreaHeight

			#region TabAreaInsetHorizontal

			// This value is accessed in many performance sensitive locations.
			internal int TabAreaInsetHorizontal
			{
				// Office2010 and Office2013 use no horizontal tab area inset. Every other ribbon
				// style, including ones not listed, uses 1 pixel.
				get
				{
					switch ( this.ribbon.Style )
					{
						case RibbonStyle.Office2007:
						case RibbonStyle.Scenic:
							return 1;
						case RibbonStyle.Office2010:
						case RibbonStyle.Office2013:
							return 0;
					}

					return 1;
				}
			}

			#endregion //TabAreaInsetHorizontal

			#region TabItemAreaHorizontalInsetExpanded

			// This value is accessed in many performance sensitive locations. This is cached on the metrics object.
			//
			internal int TabItemAreaHorizontalInsetExpanded
			{
				get
				{
					// Cached once non-negative. Only the Rounded1 and Rounded4 tab page border
					// styles add the tab page's left and top border widths; all other styles add
					// nothing beyond TabAreaInsetHorizontal.
					if ( this.tabItemAreaHorizontalInsetExpanded < 0 )
					{
						int horzInset;

						UIElementBorderStyle tabPageBorderStyle = this.TabPageBorderStyle;

						if ( tabPageBorderStyle == UIElementBorderStyle.Rounded1
							 || tabPageBorderStyle == UIElementBorderStyle.Rounded4 )
						{
							UIElementBorderWidths borderWidths = this.ribbon.CalculateBorderWidths( this.TabPageBorderStyle );
							horzInset = borderWidths.Left + borderWidths.Top;
						}
						else
							horzInset = 0;

						this.tabItemAreaHorizontalInsetExpanded = horzInset + this.TabAreaInsetHorizontal;
					}

					return this.tabItemAreaHorizontalInsetExpanded;
				}
			}

			#endregion //TabItemAreaHorizontalInsetExpanded

            #region TabItemAreaElementHeight

            /// <summary>
            /// Returns the height of the tab row, which is the larger of the tab area height
            /// and the height of the caption system menu when the tab item toolbar is visible.
            /// </summary>
            internal int GetHeight()
            {
                // Height of the tab row.
                int height = this.ribbon.TabManager.TabAreaSize.Height;

                // The caption system menu height takes part only while the tab item toolbar is
                // visible and the manager has a caption system menu.
                if ( this.ribbon.IsTabItemToolbarVisible && null != this.ribbon.ToolbarsManager.CaptionSystemMenu )
                    height = Math.Max( height, this.ribbon.ToolbarsManager.CaptionSystemMenu.Height );

                return height;
            }

            /// <summary>
            /// Height of the tab item row, recomputed on each read. It is 0 when the tab item area
            /// is hidden; otherwise it starts from GetHeight and may be raised for the orb or the
            /// tab-shaped file menu button.
            /// </summary>
            internal int TabItemAreaElementHeight
            {
                get
                {
                    if ( this.ribbon.TabItemAreaDisplayStyleResolved == Infragistics.Win.UltraWinToolbars.TabItemAreaDisplayStyle.Hidden )
                        return 0;

                    int height = GetHeight( );

                    int captionAreaPaddingTop = this.CaptionAreaPaddingTopResolved;

                    // Make-sure that the height of the tab item area is always
                    // at least the height of the orb.
                    // 
					FileMenuButtonStyle fileMenuButtonStyle = this.ribbon.FileMenuButtonStyleResolved;

					if ( FileMenuButtonStyle.Orb == fileMenuButtonStyle )
                    {
                        // Makes the row plus the caption area at least as tall as the orb plus the
                        // top padding plus 4. For example, a 20-pixel row, 30-pixel caption,
                        // padding 4 and a 46-pixel orb: 50 < 54, so the row becomes 46 - (30 - 8)
                        // = 24 and the total reaches exactly 54.
                        if ( height + this.CaptionAreaHeight < RibbonMetrics.ApplicationMenuButtonSize.Height + captionAreaPaddingTop + 4 )
                            height = RibbonMetrics.ApplicationMenuButtonSize.Height - ( this.CaptionAreaHeight - ( captionAreaPaddingTop + 4 ) );
                    }

                    // A tab-shaped file menu button needs a row of at least 23 pixels.
                    if ( FileMenuButtonStyle.TabShaped == fileMenuButtonStyle )
                        height = Math.Max( height, 23 );

                    return height;
                }
            }

            #endregion // TabItemAreaElementHeight

            #region TabItemToolbarWidth

            /// <summary>
            /// Width and height are read from the tab item toolbar on every call and never cached.
            /// </summary>
            internal int TabItemToolbarWidth
            {
                get
                {
                    return this.ribbon.TabItemToolbar.Width;
                }
            }

            internal int TabItemToolbarHeight
            {
                get
                {
                    return this.ribbon.TabItemToolbar.Height;
                }
            }

            #endregion // TabItemToolbarWidth

            #region TabPageBorderStyle

            /// <summary>
            /// Chooses the tab page border style from the resolved TabStyle and caches it. Some
            /// branches copy the tab manager's TabPageBorderStyle, so the result is whatever that
            /// manager reports.
            /// </summary>
            internal UIElementBorderStyle TabPageBorderStyle
            {
                get
                {
                    if (tabPageBorderStyle == UIElementBorderStyle.Default)
                    {
                        switch (this.TabStyle)
                        {
                            case UltraWinTabs.TabStyle.Office2010:
                                this.tabPageBorderStyle = UIElementBorderStyle.Solid;
                                break;
                            case UltraWinTabs.TabStyle.WindowsVista:
                                // Under the WindowsVista tab style, a Scenic toolbar style or
                                // high-contrast mode gives a solid border. Otherwise the border is
                                // Rounded4.
                                if (this.ribbon.ToolbarsManager.StyleResolved == ToolbarStyle.ScenicRibbon)
                                    this.tabPageBorderStyle = UIElementBorderStyle.Solid;
                                else if (Utilities.IsHighContrast)
                                    this.tabPageBorderStyle = UIElementBorderStyle.Solid;
                                else
                                    this.tabPageBorderStyle = UIElementBorderStyle.Rounded4;
                                break;
                            // TabStyle maps the Office2003 toolbar style to the Office2007 tab
                            // style, which is why Office2003 is tested inside this case.
                            case UltraWinTabs.TabStyle.Office2007:
                                // Use the style the associated TabManager determined instead of
                                // determining it again here.
                                if (this.ribbon.ToolbarsManager.StyleResolved == ToolbarStyle.Office2003)
                                    this.tabPageBorderStyle = UIElementBorderStyle.Rounded1;
                                else
                                    this.tabPageBorderStyle = this.ribbon.TabManager.TabPageBorderStyle;

                                break;
                            case UltraWinTabs.TabStyle.VisualStudio2005:
                                this.tabPageBorderStyle = UIElementBorderStyle.Rounded1;
                                break;
                            default:
                                this.tabPageBorderStyle = this.ribbon.TabManager.TabPageBorderStyle;
                                break;
                        }
                    }

                    return this.tabPageBorderStyle;
                }
            }

            #endregion // TabPageBorderStyle

            #region TabPageHeight

            /// <summary>
            /// Height of the tab page. It is the group tool area, plus the group caption, plus the
            /// group's top and bottom borders, plus 2, plus the tab page's top and bottom borders.
            /// For example, 66 + 17 + 2 + 2 + 2 = 89. The sum is cached while non-negative.
            /// </summary>
            internal int TabPageHeight
            {
                get
                {
                    if (this.tabPageHeight < 0)
                    {
                        int height = this.GroupToolAreaHeight;
                        // DefaultGroupCaptionHeight is 0 while group captions are hidden, and that
                        // 0 is what gets cached here.
                        height += this.DefaultGroupCaptionHeight;

                        {
                            UIElementBorderWidths borderWidths_Group = this.ribbon.GetGroupBorderWidths( );
                            height += borderWidths_Group.Top + borderWidths_Group.Bottom;
                        }
                        
                        height += 2;
                        {
                            UIElementBorderWidths borderWidths_TabPage = this.ribbon.CalculateBorderWidths( this.TabPageBorderStyle );
                            height += borderWidths_TabPage.Top + borderWidths_TabPage.Bottom;
                        }

                        this.tabPageHeight = height;
                    }

                    return this.tabPageHeight;
                }
            }

            #endregion // TabPageHeight

            #region TabPageVerticalOverlap

			// This value is accessed in many performance sensitive locations. This is cached on the metrics object.
            internal int TabPageVerticalOverlap
            {
                get
                {
                    // When the tab item area is hidden, 0 is returned without caching, so the
                    // check runs again on the next read.
                    if (this.tabPageVerticalOverlap < 0)
                    {
                        if (this.ribbon.TabItemAreaDisplayStyleResolved == Infragistics.Win.UltraWinToolbars.TabItemAreaDisplayStyle.Hidden)
                            return 0;

                        int overlap;

                        // Solid, soft-raised and rounded borders overlap by 1 pixel and Raised by
                        // 2. Any other style overlaps by its computed top border width.
                        switch (this.TabPageBorderStyle)
                        {
                            case UIElementBorderStyle.Solid:
                            case UIElementBorderStyle.RaisedSoft:
                            case UIElementBorderStyle.Rounded1:
                            case UIElementBorderStyle.Rounded4:
                                overlap = 1;
                                break;
                            case UIElementBorderStyle.Raised:
                                overlap = 2;
                                break;
                            default:
                                overlap = this.ribbon.CalculateBorderWidths(this.TabPageBorderStyle, Border3DSide.Top).Top;
                                break;
                        }


                        this.tabPageVerticalOverlap = overlap;
                    }

                    return this.tabPageVerticalOverlap;
                }
            }

            #endregion // TabPageVerticalOverlap

            #region TabStyle

            /// <summary>
            /// Maps the manager's toolbar style to a tab style. Every branch assigns a non-Default
            /// value, so the switch runs only on the first read.
            /// </summary>
            internal UltraWinTabs.TabStyle TabStyle
            {
                get
                {
                    if (this.tabStyle == UltraWinTabs.TabStyle.Default)
                    {
                        switch (this.ribbon.ToolbarsManager.StyleResolved)
                        {
							case ToolbarStyle.Office2000:
								tabStyle = UltraWinTabs.TabStyle.Office2000;
								break;
							case ToolbarStyle.Office2003:
								tabStyle = UltraWinTabs.TabStyle.Office2007;
								break;
							case ToolbarStyle.OfficeXP:
								tabStyle = UltraWinTabs.TabStyle.OfficeXP;
								break;
							case ToolbarStyle.VisualStudio2005:
								tabStyle = UltraWinTabs.TabStyle.VisualStudio2005;
								break;
							case ToolbarStyle.Office2007:
							case ToolbarStyle.WindowsVista:
                            case ToolbarStyle.ScenicRibbon:
								tabStyle = UltraWinTabs.TabStyle.WindowsVista;
								break;
							case ToolbarStyle.Office2010:
								tabStyle = UltraWinTabs.TabStyle.Office2010;
								break;
							case ToolbarStyle.Office2013:
								tabStyle = UltraWinTabs.TabStyle.Office2013;
								break;
							default:
								tabStyle = UltraWinTabs.TabStyle.WindowsVista;
								break;
                        }
                    }

                    return this.tabStyle;
                }
            }

            #endregion // TabStyle

            #region GetGroupSeparatorWidthArea

            /// <summary>
            /// Fixed values for the Office2010 group separator: a solid border, 2 pixels of padding
            /// and a width of 4.
            /// </summary>
            internal static int GetGroupSeparatorWidthOffice2010( out int padding, out UIElementBorderStyle borderStyle )
            {
                borderStyle = UIElementBorderStyle.Solid;
                padding = 2;
                return 4;
            }

            #endregion // GetGroupSeparatorWidthArea	

            #region PreQatBottomAreaSpacing

            /// <summary>
            /// Office2007, Scenic and Office2010 put no spacing above the bottom QAT area. Every
            /// other style adds 1 pixel, which QatBottomAreaHeight includes.
            /// </summary>
            internal int PreQatBottomAreaSpacing
            {
                get
                {
                    ToolbarStyle style = this.ribbon.ToolbarsManager.StyleResolved;
                    switch ( style )
                    {
                        case ToolbarStyle.Office2007:
                        case ToolbarStyle.ScenicRibbon:
                        case ToolbarStyle.Office2010:
                            return 0;
                        default:
                            return 1;
                    }
                }
            }

            #endregion // PreQatBottomAreaSpacing

            #region AdjustQatWidthIfNecessary

            /// <summary>
            /// Fits the QAT's tools into the space it has, but only while
            /// shouldAdjustQatToolbarWidth is set. QatWidthActual calls this before reading the
            /// toolbar width.
            /// </summary>
            internal void AdjustQatWidthIfNecessary( )
            {
                if ( this.shouldAdjustQatToolbarWidth )
                {
                    QuickAccessToolbar qat = this.ribbon.QuickAccessToolbar;
                    // The flag is cleared before the adjustment, so later calls do nothing until
                    // the flag is set again.
                    this.shouldAdjustQatToolbarWidth = false;

                    // The space depends on where the QAT sits: the fixed DPI-scaled top width when
                    // it is above the ribbon, otherwise the container-wide bottom width.
                    int availableWidth = this.ribbon.IsQatAboveRibbon ? this.QatTopAreaToolWidthAvailable : this.QatBottomToolWidthAvailable;
                    int minWidth = qat.MinimumWidth;

                    // Raises the minimum to leave room for style chrome. An Office2007 ribbon with
                    // an orb adds 9 + 5 + 2 = 16 pixels to qat.MinimumWidth. Scenic and Office2010
                    // instead take 10 pixels from the available width.
                    if ( RibbonStyle.Office2007 == this.ribbon.Style )
                        minWidth += 9;

                    if ( this.ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.Orb )
                        minWidth += 5;

                    RibbonStyle style = this.ribbon.Style;
                    if ( RibbonStyle.Office2007 == style )
                        minWidth += 2;

                    if ( style == RibbonStyle.Scenic || style == RibbonStyle.Office2010 )
                        availableWidth -= 10;

                    // The width handed to AdjustToolWidths is never below the minimum. For
                    // example, 150 available against a 160 minimum gives 160.
                    availableWidth = Math.Max( availableWidth, minWidth );
                    qat.AdjustToolWidths( availableWidth );
                }
            }

            #endregion // AdjustQatWidthIfNecessary

            #region QatBottomAreaHeight

            /// <summary>
            /// Height of the QAT area below the ribbon: the QAT height, plus the area's top and
            /// bottom borders for its style and sides, plus PreQatBottomAreaSpacing. The sum is
            /// cached once non-negative.
            /// </summary>
            internal int QatBottomAreaHeight
            {
                get
                {
                    if ( this.qatBottomAreaHeight < 0 )
                    {
                        int height = this.QatHeight;

                        UIElementBorderWidths borders = this.ribbon.CalculateBorderWidths( this.QatBottomAreaBorderStyle, this.QatBottomAreaBorderSides );
                        height += borders.Top + borders.Bottom;

                        height += this.PreQatBottomAreaSpacing;

                        this.qatBottomAreaHeight = height;
                    }

                    return this.qatBottomAreaHeight;
                }
            }

            #endregion // QatBottomAreaHeight

            #region QatBottomAreaBorderSides

            /// <summary>
            /// Which sides of the bottom QAT area get a border: top and bottom for Scenic, only
            /// bottom for Office2010, none for Office2013, and all sides otherwise.
            /// </summary>
            internal Border3DSide QatBottomAreaBorderSides
            {
                get
                {
                    switch ( this.ribbon.Style )
                    {
                        case RibbonStyle.Scenic:
                            return Border3DSide.Top | Border3DSide.Bottom;
                        case RibbonStyle.Office2010:
                            return Border3DSide.Bottom;
                        case RibbonStyle.Office2013:
                            return 0;
                        default:
                            return Border3DSide.All;
                    }
                }
            }

            #endregion // QatBottomAreaBorderSides

            #region QatBottomAreaBorderStyle

            internal UIElementBorderStyle QatBottomAreaBorderStyle
            {
                get
                {
                    // Maps the toolbar style to the bottom QAT area border and caches it. Every
                    // branch assigns a non-Default style, so the switch runs only once.
                    if ( this.qatBottomAreaBorder == UIElementBorderStyle.Default )
                    {
                        ToolbarStyle s = ribbon.ToolbarsManager.StyleResolved;
                        switch ( s )
                        {
                            case ToolbarStyle.Office2000:
                                this.qatBottomAreaBorder = UIElementBorderStyle.RaisedSoft;
                                break;
                            case ToolbarStyle.Office2003:
                                this.qatBottomAreaBorder = UIElementBorderStyle.Rounded1;
                                break;
                            case ToolbarStyle.Office2007:
                                this.qatBottomAreaBorder = UIElementBorderStyle.Rounded1Etched;
                                break;
                            case ToolbarStyle.OfficeXP:
                                this.qatBottomAreaBorder = UIElementBorderStyle.Etched;
                                break;
                            case ToolbarStyle.VisualStudio2005:
                                this.qatBottomAreaBorder = UIElementBorderStyle.Rounded1;
                                break;
                            case ToolbarStyle.ScenicRibbon:
                            case ToolbarStyle.Office2010:
                            case ToolbarStyle.Office2013:
                                this.qatBottomAreaBorder = UIElementBorderStyle.Solid;
                                break;
                            default:
                                this.qatBottomAreaBorder = UIElementBorderStyle.Rounded1;
                                break;
                        }
                    }

                    return this.qatBottomAreaBorder;
                }
            }

            #endregion // QatBottomAreaBorderStyle

            #region QatBottomToolWidthAvailable

            /// <summary>
            /// Width for QAT tools below the ribbon: the full container extent minus the area's
            /// left and right borders. It is cached once non-negative.
            /// </summary>
            internal int QatBottomToolWidthAvailable
            {
                get
                {
                    if ( this.qatBottomToolWidthAvailable < 0 )
                    {
                        int width = this.ribbon.RibbonContainerExtent;

                        // Subtract the left and right borders of the bottom area from the width.
                        //
                        UIElementBorderWidths borders = this.ribbon.CalculateBorderWidths( this.QatBottomAreaBorderStyle, this.QatBottomAreaBorderSides );
                        width -= borders.Left + borders.Right;

                        this.qatBottomToolWidthAvailable = width;
                    }

                    return this.qatBottomToolWidthAvailable;
                }
            }

            #endregion // QatBottomToolWidthAvailable

            #region QatCaptionAreaOverlapResolved

            /// <summary>
            /// The QAT overlaps the caption area by 2 pixels only for a Scenic ribbon without
            /// active themes, and by 0 otherwise.
            /// </summary>
            internal int QatCaptionAreaOverlapResolved
            {
                get
                {
                    return this.ribbon.Style == RibbonStyle.Scenic && ! this.ribbon.ToolbarsManager.ThemesActive ? 2 : 0;
                }
            }

            #endregion // QatCaptionAreaOverlapResolved

            #region QatCustomizeButtonWidth

            /// <summary>
            /// Width of the QAT's quick-customize button, from the tool's logical size, cached on
            /// first read.
            /// </summary>
            internal int QatCustomizeButtonWidth
            {
                get
                {
                    if ( this.qatCustomizeButtonWidth < 0 )
                    {
                        int width = ribbon.QuickAccessToolbar.QuickCustomizeTool.CalculateLogicalSizeOfToolInstance( ).Width;
                        this.qatCustomizeButtonWidth = width;
                    }

                    return this.qatCustomizeButtonWidth;
                }
            }

            #endregion // QatCustomizeButtonWidth

            #region QatTopAreaToolWidthAvailable

            /// <summary>
            /// The default top-area width is scaled for the current DPI once and then cached.
            /// </summary>
            internal int QatTopAreaToolWidthAvailable
            {
                get
                {
                    if ( this.qatTopAreaToolWidthAvailable < 0 )
                        this.qatTopAreaToolWidthAvailable = DrawUtility.ScaledDpiValue( QatTopAreaToolWidthAvailableDefault );

                    return this.qatTopAreaToolWidthAvailable;
                }
            }

            #endregion // QatTopAreaToolWidthAvailable

            #region QatExtentOnTop

            /// <summary>
            /// Horizontal space the QAT takes above the ribbon, recomputed on each read. It is 0
            /// when the QAT has no visible tools.
            /// </summary>
            internal int QatExtentOnTop
            {
                get
                {
                    int maxWidth = 0;

                    if ( ribbon.QuickAccessToolbar.Tools.ContainsVisibleTools( false ) )
                    {
                        // Reading QatWidthActual may first run AdjustQatWidthIfNecessary. For
                        // example, a 100-pixel QAT in an Office2007 ribbon with an orb gives 100 +
                        // 9 + 2 + 12 = 123.
                        maxWidth = this.QatWidthActual;

                        if ( RibbonStyle.Office2007 == ribbon.Style )
                        {
                            maxWidth += 9;

                            maxWidth += 2;
                        }

                        if ( ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.Orb )
                            maxWidth += 12;
                    }

                    return maxWidth;
                }
            }
            #endregion //QatExtentOnTop

            #region QatHeight

            /// <summary>
            /// QAT height from CalcHeight(false), cached once non-negative.
            /// </summary>
            internal int QatHeight
            {
                get
                {
                    if (this.qatHeightForAllTools < 0)
                        this.qatHeightForAllTools = this.ribbon.QuickAccessToolbar.CalcHeight(false);

                    return this.qatHeightForAllTools;
                }
            }
            #endregion //QatHeight

            #region QatWidthActual

            /// <summary>
            /// The QAT's width after any pending tool-width adjustment, cached along with the
            /// manager's ToolLayoutVersion at the time it was taken.
            /// </summary>
            internal int QatWidthActual
            {
                get
                {
                    if (this.qatWidthActual < 0)
                    {
                        // The adjustment must run before the width is read, so that the cached
                        // width reflects the tools already fitted to the available space.
                        this.AdjustQatWidthIfNecessary();

                        this.qatWidthActual = this.ribbon.QuickAccessToolbar.Width;

                        UltraToolbarsManager mgr = this.ribbon.ToolbarsManager;
                        if (null != mgr)
                            this.toolsLayoutVersion = mgr.ToolLayoutVersion;
                    }

                    return this.qatWidthActual;
                }
            }

            #endregion // QatWidthActual

            #region ScenicApplicationMenuButtonWidth

            /// <summary>
            /// Width used for the tab-shaped application menu button, cached in
            /// cachedScenicApplicationMenuButtonWidth. Any change through this property also clears
            /// the cached tab area size, because MaxAvailableTabAreaSize depends on the space this
            /// button takes.
            /// </summary>
            internal int ScenicApplicationMenuButtonWidth
            {
                get
                {
                    if ( this.cachedScenicApplicationMenuButtonWidth < 0 )
                    {
                        RibbonTabAreaUIElement rtae = this.ribbon.GetRibbonElement(typeof(RibbonTabAreaUIElement)) as RibbonTabAreaUIElement;

						// With no tab area element for this ribbon, the width is estimated by
						// measuring the text "WWWW" in a temporary tab metrics font. The using
						// block disposes the font after measuring.
						if ( null == rtae || rtae.Ribbon != this.ribbon )
                        {
                            // Use a using block to ensure the Font gets disposed
                            using ( Font font = ribbon.CreateTabMetricsFont() )
                            {
                                AppearanceData appData = new AppearanceData();
#pragma warning disable 0618
                                this.cachedScenicApplicationMenuButtonWidth = ribbon.ToolbarsManager.MeasureString( ref appData, font, "WWWW" ).Width;
#pragma warning restore 0618
                            }							
						}
						else if ( this.cachedScenicApplicationMenuButtonWidth < 0 )
							rtae.CalculateWidthOfTabShappedFileMenuButton( );

                        // Whether the width was estimated or left to the element, the cached tab
                        // area size is cleared so it is recomputed with the current button width.
                        this.maxAvailableTabAreaSize = Size.Empty;
                    }
                    return this.cachedScenicApplicationMenuButtonWidth;
                }
                // Setting the width also clears the cached tab area size, so the next
                // MaxAvailableTabAreaSize read recomputes it.
                set
                {
                    this.cachedScenicApplicationMenuButtonWidth = value;
                    this.maxAvailableTabAreaSize = Size.Empty;
                }
            }

            #endregion // ScenicApplicationMenuButtonWidth
        }
        #endregion // RibbonMetrics Class

    }
}
