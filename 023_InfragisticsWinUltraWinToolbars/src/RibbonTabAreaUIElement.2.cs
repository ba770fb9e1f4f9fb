using System;
using System.Collections;
using Infragistics.Win;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.AppStyling.Runtime;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A UIElement used to display the Tab Item Area, the Tab Page and the QAT (TabArea)
    /// </summary>
    public class RibbonTabAreaUIElement : UIElement
    {
        #region Member Variables

        /// <summary>
        /// Extra vertical pixels added to the wrapped QAT width after the customize button is
        /// placed.
        /// </summary>
        private const int ADDITIONAL_Y_ALIGN_QAT = 2;

        private Ribbon ribbon;

        private UIElement tabItemAreaElement;
        private RibbonTabPageUIElement tabPageElement;
        private RibbonPagerAreaUIElement pagerAreaElement;
        private TabLineUIElement lineElement;
        private RibbonTabPageShadowUIElement tabPageShadowElement;

        private ScenicApplicationMenuButtonUIElement scenicApplicationMenuButtonElement;
        private QatTopAreaUIElement qatAreaElement;
        private QatQuickCustomizeToolUIElement customizeElement;
        #endregion

        #region Constructor and Destructor

        internal RibbonTabAreaUIElement(UIElement parent, Ribbon ribbon)
            : base(parent)
        {
            this.ribbon  = ribbon;
        }
        #endregion

        #region Properties

        #region CustomizeElement

        private QatQuickCustomizeToolUIElement CustomizeElement
        {
            get
            {
                // Rebuilt whenever the QAT's quick customize tool instance changes, so the element
                // never holds a stale tool.
                if (this.customizeElement == null || this.customizeElement.Tool != this.Ribbon.QuickAccessToolbar.QuickCustomizeTool)
                    this.customizeElement = new QatQuickCustomizeToolUIElement(this, this.Ribbon.QuickAccessToolbar.QuickCustomizeTool);

                return this.customizeElement;
            }
        }

        #endregion //CustomizeElement

        #region QatAreaElement

        private QatTopAreaUIElement QatAreaElement
        {
            get
            {
                if (this.qatAreaElement == null)
                    this.qatAreaElement = new QatTopAreaUIElement(this);

                return this.qatAreaElement;
            }
        }

        #endregion //QatAreaElement 

        #region LineElement

        private TabLineUIElement LineElement
        {
            get
            {
                // Created once, then reset against the current tab manager on every access, so a
                // replaced TabManager is picked up.
                if (lineElement == null)
                {
                    lineElement = new TabLineUIElement(this, this.Ribbon.TabManager);
                }
                else
                {
                    lineElement.Reset(this.ribbon.TabManager);
                }

                return lineElement;
            }
        }

        #endregion //LineElement 

        #region PagerAreaElement

        internal RibbonPagerAreaUIElement PagerAreaElement
        {
            get
            {
                // The content element is wired here on first creation. PositionChildElements
                // assigns it again each pass because TabItemAreaElement may be recreated.
                if (this.pagerAreaElement == null)
                {
                    this.pagerAreaElement = new RibbonPagerAreaUIElement(this, this.ribbon);
                    this.pagerAreaElement.ContentElement = this.TabItemAreaElement;
                }

                return this.pagerAreaElement;
            }
        }

        #endregion //PagerAreaElement

        #region Ribbon

        /// <summary>
        /// Gets the <see cref="Ribbon"/> instance.
        /// </summary>
        public Ribbon Ribbon
        {
            get { return this.ribbon; }
        }

        #endregion //Ribbon

	    #region ScenicApplicationMenuButtonElement

        private ScenicApplicationMenuButtonUIElement ScenicApplicationMenuButtonElement
        {
            get
            {
                if (this.scenicApplicationMenuButtonElement == null)
                    this.scenicApplicationMenuButtonElement = new ScenicApplicationMenuButtonUIElement(this);

                return this.scenicApplicationMenuButtonElement;
            }
        }

        #endregion //ScenicApplicationMenuButtonElement		

        #region TabItemAreaElement

        private UIElement TabItemAreaElement
        {
            get
            {
                // Recreated when missing, disposed, bound to another ribbon, or not the element
                // the current tab manager would build. The parentheses mean the ribbon check only
                // applies to RibbonTabItemAreaUIElement, while the tab manager check applies to
                // any element.
                if (this.tabItemAreaElement == null ||
                    this.tabItemAreaElement.Disposed ||
                    (this.tabItemAreaElement is RibbonTabItemAreaUIElement && ((RibbonTabItemAreaUIElement)this.tabItemAreaElement).Ribbon != this.ribbon ||
                    !(this.ribbon.TabManager as Ribbon.RibbonTabManager).IsSameTabAreaUIElement(this.tabItemAreaElement)))
                {
                    // The tab area is parented to the pager's content area, not to this element,
                    // so the pager can scroll it.
                    this.tabItemAreaElement = this.ribbon.TabManager.CreateTabAreaUIElement(this.PagerAreaElement.ContentAreaElement);
                }

                return this.tabItemAreaElement;
            }
        }

        #endregion //TabItemAreaElement

        #region TabPageElement

        /// <summary>
        /// Gets the TabPageUIElement
        /// </summary>
        /// <value>The TabPageUIElement</value>
        internal RibbonTabPageUIElement TabPageElement
        {
            get
            {
                // Create one of it doesnt exist
                if (this.tabPageElement == null)
                    this.tabPageElement = new RibbonTabPageUIElement(this);

                return this.tabPageElement;
            }
        }

        #endregion //TabPageElement

        #region TabPageShadow

        /// <summary>
        /// Gets the ShadowUIElement 
        /// </summary>
        /// <value>The TabPageShadowElement</value>
        internal RibbonTabPageShadowUIElement TabPageShadowElement
        {
            get
            {
                // Create one if it doesnt exist
                if (this.tabPageShadowElement == null)
                    this.tabPageShadowElement = new RibbonTabPageShadowUIElement(this);

                return this.tabPageShadowElement;
            }
        }

        #endregion // TabPageShadow 

        #endregion // Properties

        #region Methods

        #region Initialize
        /// <summary>
        /// Only swaps the ribbon reference; cached child elements are revalidated lazily by their
        /// properties.
        /// </summary>
        internal void Initialize(Ribbon ribbon)
        {
            this.ribbon = ribbon;
        }
        #endregion //Initialize

        // Encapsulated calculate width code in a separate method for reuse
        internal void CalculateWidthOfTabShappedFileMenuButton()
        {
            // Calculate width of the image/text
            int buttonWidth = -1;

            // The metrics font is disposed at the end of this block. The width is stored in
            // Metrics.ScenicApplicationMenuButtonWidth, and -1 is only a placeholder overwritten
            // inside the block.
            using (Font f = ribbon.CreateTabMetricsFont())
            {
                AppearanceData appData = new AppearanceData();
                // Without a toolbars manager, nothing is measured and the width is just the image
                // width, or 0 when there is no image.
                UltraToolbarsManager mgr = this.ribbon != null ? this.ribbon.ToolbarsManager : null;
                int w = 0;
                int textSize = 0;
                if (mgr != null)
                {
                    AppearancePropFlags flags = AppearancePropFlags.FontData | AppearancePropFlags.ImageHAlign |
                        AppearancePropFlags.ImageVAlign | AppearancePropFlags.ForeColor | AppearancePropFlags.TextHAlign |
                        AppearancePropFlags.TextVAlign;
                    this.ScenicApplicationMenuButtonElement.InitAppearanceInternal(ref appData, ref flags);
                    // "WWWW" sets a minimum width, so a short or empty caption still yields a
                    // button wide enough to click.
                    w = mgr.MeasureString(ref appData, f, "WWWW").Width;

                    if (this.ribbon.FileMenuButtonCaption != null)
                        textSize = this.ribbon.ToolbarsManager.MeasureString(ref appData, f, this.ribbon.FileMenuButtonCaption, false, HotkeyPrefix.Show, null, new StringFormat()).Width;
                }
                Image image = this.ScenicApplicationMenuButtonElement.GetImageForFileMenuButton();
                // The width is text plus image side by side. The larger of that and the "WWWW"
                // minimum wins, e.g. text 30 + image 16 = 46 against a minimum of 40 gives 46.
                if (image != null)
                    textSize += image.Width;

                buttonWidth = System.Math.Max(textSize, w);
            }
            this.ribbon.Metrics.ScenicApplicationMenuButtonWidth = buttonWidth;
        }

        #region ContinueDescendantSearch

        protected override bool ContinueDescendantSearch( Type type, object[] contexts )
        {
            // Task pane toolbars and caption areas never live under the tab area, so the search is
            // cut short for them.
            if ( typeof(TaskPaneToolbarUIElement) == type )
                return false;

            if ( typeof( RibbonCaptionAreaUIElement ) == type )
                return false;

            // The first ToolBase or RibbonTabItemToolbar context decides the result; later
            // contexts are not examined.
            if ( contexts != null ) 
            {
                for ( int i = 0; i < contexts.Length; i++ ) 
                {
                    if ( contexts[i] is ToolBase ) 
                    {
                        ToolBase tool = (ToolBase)contexts[i];

                        Object owner = tool.Owner;

                        // Only tools owned by a ribbon group or the tab item toolbar can have
                        // elements below this one.
                        return owner is RibbonGroup || owner is RibbonTabItemToolbar;
                    }
                    else if ( contexts[i] is RibbonTabItemToolbar )
                    {
                        return true;
                    }
                }

                // With contexts present but none matching, plain toolbar elements are not searched
                // here.
                if ( typeof(ToolbarUIElement) == type )
                    return false;
            }

            return true;
        }
        #endregion //ContinueDescendantSearch

        #region InitAppearance

        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
            Ribbon ribbon = this.Ribbon;

            // Ribbon-level tab area appearance is resolved before base defaults, so its values
            // take precedence.
            if (ribbon != null)
                ribbon.ResolveTabAreaAppearance(ref appearance, ref requestedProps);

            base.InitAppearance(ref appearance, ref requestedProps);
        }

        #endregion //InitAppearance	
        
        #region IsUiaDelegatingElement

        /// <summary>
        /// Returns true
        /// </summary>
        public override bool IsUiaDelegatingElement
        {
            get
            {
                return true;
            }
        }

        #endregion //IsUiaDelegatingElement

        #region PositionChildElements

        /// <summary>
        /// Rebuilds all children each pass. Space is consumed from the right: caption buttons, then
        /// QAT and customize button, then the tab item toolbar, each followed by a separator. The
        /// tab row gets whatever remains.
        /// </summary>
        protected override void PositionChildElements()
        {
            Rectangle rect = this.RectInsideBorders;

            // Get the exisitng toolbar element
            ToolbarUIElement oldToolbarElement = ExtractExistingElement(this.childElementsCollection, typeof(ToolbarUIElement), true) as ToolbarUIElement;

            UIElementsCollection oldElements = this.childElementsCollection;
            this.childElementsCollection = null;

            // Now clear the ChildElements collection. It will all be recreated here
            this.ChildElements.Clear();

            // Bails only when both dimensions are empty; a zero-height but wide rect still lays
            // out.
            if ( rect.Height <= 0 && rect.Width <= 0 )
                return;

            Ribbon ribbon = this.Ribbon;

            // A null ribbon yields false here; the check below then bails out.
            bool showingBackstage = ribbon != null && ribbon.IsOffice2013StyleBackStageOpen;

            // the ribbon/container could have been disposed since the time
            // this element was retrieved and this method was called. In this
            // case bail out.
            if (ribbon == null || ribbon.RibbonContainer == null)
                return;

            int width = 0;
            int height = ribbon.Metrics.TabItemAreaElementHeight;

            RibbonStyle style = ribbon.Style;

            // variables to make things clearer below
            bool isOffice2010 = style == RibbonStyle.Office2010;
            bool isOffice2013 = style == RibbonStyle.Office2013;
            
            // Added flag to track whether application menu button has been displayed
            //
            bool fileMenuButtonDisplayed = false;

            int separatorWidth = ribbon.Metrics.ToolbarSeparatorWidthInternal;

            #region Scenic/Office2010 application menu

            if (ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.TabShaped &&
                !ribbon.IsOffice2013StyleBackStageOpen)
            {
                int offsetFromLeftBorder = 0;
                if (isOffice2010)
                {
                    // WHen we're at the far edge of the form, the FileMenu button should have an empty space. 
                    // We're shifting the btn to right exactly this empty space as observed in Office 2010 
                    offsetFromLeftBorder = ApplicationMenu2010.FileMenuButtonOffsetFromLeftBorder;
                }
                // This button seems higher in Office 2013
                int buttonHeight = ((isOffice2010 || isOffice2013) ? height : height - 1);

                CalculateWidthOfTabShappedFileMenuButton();

                this.ScenicApplicationMenuButtonElement.Rect = new Rectangle(rect.X + offsetFromLeftBorder, rect.Y, ribbon.Metrics.ScenicApplicationMenuButtonWidth, buttonHeight);

				// In the Office2010 and Office2013 styles add the menu to the ChildElements collection
				// after positioning all the other child elements so it is drawn last.
				//
                if (isOffice2010 || isOffice2013)
                    fileMenuButtonDisplayed = true;
                else
                    this.ChildElements.Add(this.ScenicApplicationMenuButtonElement);
 
                // Align the built-in app menu with the bottom of the tab row, if it is 'Tab-shaped'.
                ribbon.ApplicationMenu.OffsetFromButton = new Point(0, -height);
            }
            #endregion //Scenic

            #region Caption Buttons

            Size sizeCaptionButtons = ribbon.Metrics.GetCaptionButtonsSize(true, false);

            FormCaptionButtons captionButtons = ribbon.GetCaptionAreaButtons(true, false);
            // calculate width for the tab item toolbar
            width = ribbon.Metrics.TabItemToolbarWidth;

            int heightCaptionButtons = sizeCaptionButtons.Height;
            bool hasRestoreButton = (captionButtons & FormCaptionButtons.Restore) != 0;
            // These are exclusive 2-pixel shifts. With a restore button, caption items move down
            // 2; without one, separators move up 2.
            int captionItemsOffsetY = hasRestoreButton ? 2 : 0;
            int separatorOffsetY = !hasRestoreButton ? 2 : 0;

            int xRight = 0;
            int separatorCount = 0;

            Rectangle rectCaptionButtons = Rectangle.Empty;
            int captionButtonsWidth = 0;

            // Room is also reserved when the form has a glass area but no caption buttons.
            if (captionButtons != 0 || ribbon?.ToolbarsManager.HasGlassArea == true)
            {
                captionButtonsWidth = sizeCaptionButtons.Width;

                int x = rect.Right - captionButtonsWidth;

                rectCaptionButtons = new Rectangle(x,
                    rect.Y + captionItemsOffsetY,
                    captionButtonsWidth,
                    heightCaptionButtons);

                var separator = new ToolbarSeparatorUIElement(this);

                // xRight is the running right edge; each later item is placed to its left and
                // subtracts its own width.
                xRight = x = x - separatorWidth;

                separator.Rect = new Rectangle(x, rect.Y - separatorOffsetY, separatorWidth, height);

                this.ChildElements.Add(separator);

                // separatorCount counts separators, and later code multiplies it by separatorWidth
                // to get the width taken from the tab row.
                separatorCount++;
            }

            int qatElementWidth = 0;

            if (ribbon.IsQatAboveRibbon && (!ribbon.IsOffice2013StyleBackStageOpen))
            {
                // Moved code from the ternary below into separate vars so we could handle
                // the wrap case were we couldn't squeeze in the QAT
                bool hasQat = false;

                qatElementWidth = ribbon.Metrics.QatExtentOnTop;
                Rectangle qatElementRect = rect;
                qatElementRect.X = xRight - qatElementWidth;
                qatElementRect.Width = qatElementWidth;
                qatElementRect.Height = heightCaptionButtons;

                int wrappedQatWidth = 0;

                // Used a flag for readability here and later in the method
                bool isQatVisible = qatElementWidth > 0;

                qatElementRect.Y = qatElementRect.Y + captionItemsOffsetY;
                // The QAT rect grows upward by the caption overlap, so it extends into the caption
                // area while its bottom stays put.
                qatElementRect.Y -= ribbon.Metrics.QatCaptionAreaOverlapResolved;
                qatElementRect.Height += ribbon.Metrics.QatCaptionAreaOverlapResolved;
                
                //remove 3 pixels from top when Scenic style and ribbon on glass and the form is in the normal state
                if ((ribbon.Style == RibbonStyle.Scenic || ribbon.Style == RibbonStyle.Office2010))
                {
                    if (ribbon.IsOnGlassArea && ribbon.ToolbarsManager.FormWindowState == FormWindowState.Normal)
                        qatElementRect.Y -= 3;
                }

                if (ribbon.Style == RibbonStyle.Scenic || ribbon.Style == RibbonStyle.Office2010)
                {
                    // Add left vertical strip to the qat
                    int dotWidth = 10;

                    // Don't show the QAT separator if HCM
                    if (!Utilities.IsHighContrast)
                    {
                        ImageUIElement image = new ImageUIElement(this, ribbon.ToolbarsManager.QatTopSeparatorBitmap);
                        if (style == RibbonStyle.Office2010)
                        {
                            image = new ImageUIElement(this, ribbon.ToolbarsManager.Office2010QATTopSeparatorBitmap);
                            dotWidth = 4;
                        }
                        image.CenterImage = true;
                        image.Rect = new Rectangle(qatElementRect.X, qatElementRect.Y, dotWidth, qatElementRect.Height);
                        this.ChildElements.Add(image);
                    }
                    // Adjust

                    qatElementRect.X += dotWidth;

                    wrappedQatWidth += dotWidth;

                }

                // If the element is too wide don't add it to the list of child elements.
                if (qatElementWidth <= rect.Width)
                {
                    wrappedQatWidth += qatElementWidth;

                    hasQat = true;
                    xRight -= qatElementWidth;
                    // The rect is assigned even when the width is 0, so the customize button
                    // positioning below still has a base rect.
                    this.QatAreaElement.Rect = qatElementRect;
                    if (isQatVisible)
                    {
                        this.ChildElements.Add(this.QatAreaElement);

                        wrappedQatWidth++;

                        if (style == RibbonStyle.Office2010)
                        {
                            // Add left vertical strip to the qat
                            int dotWidth = 4;

                            // Don't show the QAT separator if HCM
                            if (!Utilities.IsHighContrast)
                            {
                                ImageUIElement image = new ImageUIElement(this, ribbon.ToolbarsManager.Office2010QATTopSeparatorBitmap);
                                image.CenterImage = true;
                                image.Rect = new Rectangle(rect.X, qatElementRect.Y, dotWidth, qatElementRect.Height);
                                this.ChildElements.Add(image);
                            }
                            wrappedQatWidth += dotWidth;
                        }
                    }

                    // put the 'customize' button for the quick access toolbar to the right 
                    // of the qat element. The customize elemnt will manage itself
                    // and created a popup menu when it is clicked
                    //
                    Rectangle rectCustomizeElement = rect;

                    rectCustomizeElement.Width = ribbon.Metrics.QatCustomizeButtonWidth;
                    // The customize button sits at the right end of the QAT rect; the QAT rect is
                    // then shifted left by the same width, so the two don't overlap.
                    rectCustomizeElement.X = qatElementRect.X + qatElementRect.Width - rectCustomizeElement.Width;
                    rectCustomizeElement.Height = heightCaptionButtons;
                    rectCustomizeElement.Y = rectCustomizeElement.Y + captionItemsOffsetY;

                    if (rect.Width >= rectCustomizeElement.Width)
                    {
                        xRight -= rectCustomizeElement.Width;
                        // The customize width is added to qatElementWidth so the tab row width
                        // calculation also excludes it.
                        qatElementWidth += rectCustomizeElement.Width;
                        Rectangle customizeRect = this.QatAreaElement.Rect;
                        customizeRect.X -= rectCustomizeElement.Width;

                        //If we're at 144 or 192 DPIs adjust the y coordinate for QatAreaElement to render properly.
                        if(DrawUtility.ScreenDpi.Width == 144 || DrawUtility.ScreenDpi.Width == 192)
                            customizeRect.Y -= 2;
                        if (DrawUtility.ScreenDpi.Width > 192)
                            customizeRect.Y+= 2;

                        this.QatAreaElement.Rect = customizeRect;

                        // The customize button copies the QAT's inner vertical bounds, so both
                        // line up after the DPI nudge.
                        rectCustomizeElement.Y = this.QatAreaElement.RectInsideBorders.Y;
                        rectCustomizeElement.Height = this.QatAreaElement.RectInsideBorders.Height;

                        wrappedQatWidth += rectCustomizeElement.Width + ADDITIONAL_Y_ALIGN_QAT;

                        this.CustomizeElement.Rect = rectCustomizeElement;
                        this.ChildElements.Add(this.CustomizeElement);

                        // Don't show the QAT separator if HCM
                        // Added an image on the right of the QAT for the Scenic style
                        if (ribbon.Style == RibbonStyle.Scenic)
                        {
                            if (!Utilities.IsHighContrast)
                            {
                                ImageUIElement image = new ImageUIElement(this, ribbon.ToolbarsManager.QatTopSeparatorBitmap);
                                image.CenterImage = true;
                                image.Rect = new Rectangle(rect.X, qatElementRect.Y, 10, qatElementRect.Height);
                                this.ChildElements.Add(image);
                            }
                            wrappedQatWidth += 10;
                        }
                    }
                }
                // Only add the vertical separator if we have a QAT element
                if (hasQat)
                {
                    var separator = new ToolbarSeparatorUIElement(this);

                    xRight -= separatorWidth;

                    separator.Rect = new Rectangle(xRight, rect.Y - separatorOffsetY, separatorWidth, height);

                    this.ChildElements.Add(separator);
 
                    separatorCount++;
                }
            }

            #endregion //Caption Buttons

            #region TabItemToolbar

            if (ribbon.IsTabItemToolbarVisible)
            {
                // The toolbar element extracted earlier is reused and re-initialized; a new one is
                // made only when none existed.
                if (oldToolbarElement == null)
                    oldToolbarElement = new ToolbarUIElement(this, ribbon.TabItemToolbar, ribbon.RibbonContainer);
                else
                    oldToolbarElement.InitializeElement(ribbon.TabItemToolbar);

                width = ribbon.Metrics.TabItemToolbarWidth;

                Rectangle toolbarRect = rect;

                toolbarRect.X = xRight - width;
                toolbarRect.Width = width;
                toolbarRect.Height = heightCaptionButtons;
                toolbarRect.Y = toolbarRect.Y + captionItemsOffsetY;

                xRight -= width;

                oldToolbarElement.Rect = toolbarRect;
                this.ChildElements.Add(oldToolbarElement);

                var separator = new ToolbarSeparatorUIElement(this);

                xRight -= separatorWidth;

                separator.Rect = new Rectangle(xRight, rect.Y - separatorOffsetY, separatorWidth, height);

                this.ChildElements.Add(separator);
                
                separatorCount++;
            }

            #endregion //TabItemToolbar

            #region Caption Buttons
            // now that we have removed all the space that is available for caption buttons
            // and toolbars, we can position the caption buttons, the itemtoolbar was already taken care of above
            // 
            // Buttons are placed right to left in call order: close, maximize, restore, minimize,
            // feedback, then context help. Each call returns the rect narrowed by that button.
            if (captionButtons != 0)
            {
                bool hasClose = (captionButtons & FormCaptionButtons.Close) != 0;
                bool hasMaximize = (captionButtons & FormCaptionButtons.Maximize) != 0;
                bool hasRestore = (captionButtons & FormCaptionButtons.Restore) != 0;
                bool hasMinimize = (captionButtons & FormCaptionButtons.Minimize) != 0;
                bool hasContextHelp = (captionButtons & FormCaptionButtons.ContextHelp) != 0;
                bool hasFeedback = (captionButtons & FormCaptionButtons.Feedback) != 0;
                
                // SystemButtonId.RibbonDisplayOptions
                bool hasRibbonOptionsButton = false;

                // In this particular case we want the ctx help button to appear to the left
                // of the min/restore/max buttons
                bool moveContextHelpButton = hasContextHelp && !hasRibbonOptionsButton && 
                    (hasMinimize || hasMaximize || hasRestore)
                    && hasClose;

                // Context help moves left of the window buttons only in the Office 2013 toolbar
                // style, and only when close plus a min/max/restore button exist.
                if (moveContextHelpButton && ribbon.ToolbarsManager.StyleResolved == ToolbarStyle.Office2013)
                {
                    moveContextHelpButton = true;
                }
                else
                    moveContextHelpButton = false;

                if (hasClose)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.Close, oldElements);
                }
                if (hasMaximize)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.Maximize, oldElements);
                }
                if (hasRestore)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.Restore, oldElements);
                }
                if (hasMinimize)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.Minimize, oldElements);
                }
                if (hasFeedback)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.Feedback, oldElements);
                }

                // SystemButtonId.ContextHelp
                if (hasContextHelp && !moveContextHelpButton)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.ContextHelp, oldElements);
                }
                
                // SystemButtonId.RibbonDisplayOptions
                if (hasRibbonOptionsButton)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.RibbonDisplayOptions, oldElements);
                }

                // In this particular case we want the ctx help button to appear to the left
                // of the min/restore/max buttons
                if (moveContextHelpButton)
                {
                    rectCaptionButtons = this.PositionCaptionButton(ribbon, rectCaptionButtons, SystemButtonId.ContextHelp, oldElements);
                }
            }

            #endregion //Caption Buttons

            // Since we are in the Backstage (Start Page), we only need the CaptionArea to allow dragging and double clicking to the form.
            if (showingBackstage)
            {
                // Create a CaptionAreaUIElement for the formating and positioning.
                var captionArea = new CaptionAreaUIElement(this);
                // This should be the width of the ribbon minus all the special areas and caption buttons.
                int areaWidth = rect.Width - width - captionButtonsWidth - qatElementWidth - (separatorCount * separatorWidth) - Ribbon.RibbonMetrics.ApplicationMenuButtonSize.Width;
                // Set the rect so that it starts in the leftover area and works it's way to the right.
                captionArea.Rect = new Rectangle(rect.X + Ribbon.RibbonMetrics.ApplicationMenuButtonSize.Width, rect.Y, areaWidth, height);
                this.ChildElements.Add(captionArea);
            }
            else
            {
                TabItemAreaDisplayStyle displayStyle = ribbon.TabItemAreaDisplayStyleResolved;
                if (displayStyle != TabItemAreaDisplayStyle.Hidden)
                {
                    Rectangle rectArea = rect;

                    rectArea.Height = height;

                    // when the application menu button is visible, shift the tabs past it
                    if (this.ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.TabShaped && ribbon.Style == RibbonStyle.Office2010)
                    {
                        rectArea.X += ApplicationMenu2010.FileMenuButtonOffsetFromLeftBorder;
                    }

                    rectArea.X += ribbon.TabItemElementHorizontalInsetLeft;
                    // Tab row width is what is left after the insets, caption buttons, QAT plus
                    // customize button, tab item toolbar, and one separator per counted toolbar.
                    rectArea.Width -= ribbon.TabItemElementHorizontalInsetLeft + ribbon.TabItemElementHorizontalInsetRight + captionButtonsWidth + qatElementWidth + (ribbon.IsTabItemToolbarVisible ? width : 0) + (separatorCount * separatorWidth);

                    int widthForFalseTabItemHitTest = rectArea.Width;

                    this.PagerAreaElement.Rect = rectArea;

                    // make sure the tabitemelement is at least as big as the row extent
                    if (ribbon.TabManager.VisibleTabRowCount > 0)
                    {
                        int minWidth = ribbon.Metrics.MaxAvailableTabAreaSize.Width;
                        // The tab element may be wider than the pager viewport, but never
                        // narrower; the pager scrolls the excess.
                        rectArea.Width = minWidth < widthForFalseTabItemHitTest ? widthForFalseTabItemHitTest : minWidth;
                    }

                    this.TabItemAreaElement.Rect = rectArea;

                    if (ribbon.Style == RibbonStyle.Scenic)
                        this.PagerAreaElement.BorderStyleRegion = UIElementBorderStyle.Rounded1;
                    else
                        this.PagerAreaElement.BorderStyleRegion = ribbon.Metrics.TabPageBorderStyle;

                    // set the scroll handler
                    this.PagerAreaElement.ScrollHandler = ribbon.TabItemAreaScrolledCallback;

                    // set the element that scrolling will be done against
                    this.PagerAreaElement.ContentElement = this.TabItemAreaElement;

                    // Later elements use what is left below the tab row.
                    rect.Height -= rectArea.Height;

                    // move the y location down
                    rect.Y += rectArea.Height;
                }

                // Pulled the height of the tab vertical overlap into a local
                // so we can reuse it
                int tabPageVerticalOverlap = ribbon.Metrics.TabPageVerticalOverlap;

                // Is the TabPage visible
                if (ribbon.IsTabPageVisibleInTabArea)
                {
                    Rectangle tabPageRect = rect;

                    tabPageRect.Height = ribbon.Metrics.TabPageHeight;

                    // Compensate for vertical overlap so we don't see a line between the 
                    // tab area and the page area
                    tabPageRect.Y -= tabPageVerticalOverlap;

                    // Adjust the rect up by the amount we shifted the tabpage rect up
                    rect.Height -= tabPageRect.Height - tabPageVerticalOverlap;
                    rect.Y += tabPageRect.Height - tabPageVerticalOverlap;

                    // Adjust for horizontal inset
                    tabPageRect.Width -= ribbon.Metrics.TabAreaInsetHorizontal * 2;
                    tabPageRect.X += ribbon.Metrics.TabAreaInsetHorizontal;

                    // Adjust for the border on all sides below
                    rect.Height -= 1;

                    Rectangle shadowRect = tabPageRect;

                    // The shadow is the page rect offset one pixel down and right.
                    shadowRect.Y += 1;
                    shadowRect.X += 1;

                    this.TabPageShadowElement.Rect = shadowRect;

                    // add the shadow first so it renders under the page element
                    this.ChildElements.Add(this.TabPageShadowElement);

                    this.TabPageElement.Initialize(ribbon.SelectedTab);
                    this.TabPageElement.Rect = tabPageRect;

                    // The shadow was added first so the page draws over it.
                    this.ChildElements.Add(this.TabPageElement);
                }
                else
                {
                    // otherwise show the line element to give the impression of a closed tab
                    Rectangle rectLine = rect;

                    rectLine.Height = tabPageVerticalOverlap;

                    // The line occupies the bottom overlap strip of the remaining area.
                    rectLine.Y = rect.Bottom - tabPageVerticalOverlap;

                    if (ribbon.IsTabPageInView)
                    {
                        rectLine.X += ribbon.Metrics.TabItemAreaHorizontalInsetExpanded;
                        rectLine.Width -= 2 * ribbon.Metrics.TabItemAreaHorizontalInsetExpanded;
                    }

                    this.LineElement.Rect = rectLine;

                    this.ChildElements.Add(this.LineElement);
                }

                // The pager is added last, and only for the default display style. It has been
                // positioned for every non-hidden style.
                if (displayStyle == default(TabItemAreaDisplayStyle))
                    this.ChildElements.Add(this.PagerAreaElement);
            }

            // Added fileMenuButtonDisplayed to track if it has been added above. If its not 
            // add it here after all the other child elements are in place.
            //
            if (fileMenuButtonDisplayed)
				this.ChildElements.Add(this.ScenicApplicationMenuButtonElement);
			
		}
        #endregion //PositionChildElements

	    #region PositionCaptionButton

        /// <summary>
        /// Takes a button off the right of workRect and returns the narrowed rect for the next
        /// button. Existing button elements are reused by id.
        /// </summary>
        private Rectangle PositionCaptionButton(Ribbon ribbon, Rectangle workRect, SystemButtonId id, ArrayList oldElements)
        {
            Size size = ribbon.Metrics.GetCaptionButtonSize(id);
            Rectangle rectButton = new Rectangle(workRect.Right - size.Width, workRect.Y, size.Width, size.Height);

            // reduce the width regardless of HCM
            workRect.Width -= size.Width;

            // The 2007 & 2010 Styles have borders in the in-app window now, so we need to account
            // for them.  Otherwise, the close button overlaps a bit w/ the border and looks bad
            if (null != ribbon.ToolbarsManager)
            {
                // With themes on, every button leaves a 2-pixel gap; otherwise only Close does.
                // Office 2007 skips this unless its borders are drawn in the app window.
                if (ribbon.ToolbarsManager.StyleResolved != ToolbarStyle.Office2007 ||
                    ribbon.ToolbarsManager.FormDisplayStyleResolved == FormDisplayStyle.BordersInAppWindow)
                {
                    if (ribbon.ToolbarsManager.ThemesActive)
                    {
                        workRect.Width -= 2;
                    }
                    else
                    {
                        if (id == SystemButtonId.Close)
                        {
                            workRect.Width -= 2;
                        }
                    }
                }
            }

            RibbonCaptionButtonUIElement el = ExtractExistingElement(oldElements, typeof(RibbonCaptionButtonUIElement), true, id) as RibbonCaptionButtonUIElement;

            if (el == null)
                el = new RibbonCaptionButtonUIElement(this, ribbon, id);
            else
                el.InitializeElement(ribbon);

            el.Rect = rectButton;

            this.ChildElements.Add(el);

            return workRect;
        }

        #endregion // PositionCaptionButton

        #endregion // Methods

        #region Nested Classes

        /// <summary>
        /// Blank caption area with no children, used during the backstage so the strip still
        /// supports form dragging and double clicking.
        /// </summary>
        private class CaptionAreaUIElement : RibbonCaptionAreaUIElement
        {
            #region Constructor
            public CaptionAreaUIElement(RibbonTabAreaUIElement parent)
                : base(parent)
            {
            }
            #endregion // Constructor

            #region Overrides

            protected override void PositionChildElements()
            {
            }

            #endregion //Overrides
        }
        /// <summary>
        /// Separator drawn as a small gray dot centred in its rect; theme and border drawing are
        /// suppressed.
        /// </summary>
        private class ToolbarSeparatorUIElement : RibbonCaptionAreaUIElement
        {
            #region Constants

            private const int Diameter = 4;

            #endregion //Constants
            
            #region Constructor

            public ToolbarSeparatorUIElement(RibbonTabAreaUIElement parent)
                : base(parent)
            {
            }
            #endregion // Constructor

            #region Methods

            #region DrawBackColor

            protected override void DrawBackColor(ref UIElementDrawParams drawParams)
            {
                // Smoothing mode is restored afterwards because the Graphics is shared with other
                // elements.
                var oldSmoothingMode = drawParams.Graphics.SmoothingMode;

                drawParams.Graphics.SmoothingMode = SmoothingMode.HighQuality;

                // Integer division centres the 4-pixel dot. For a 5x20 rect, the offsets are 0 and
                // 8.
                drawParams.Graphics.FillEllipse(Brushes.Gray, new RectangleF(this.Rect.X + (this.Rect.Width - Diameter) / 2, this.Rect.Y + (this.Rect.Height - Diameter) / 2, Diameter, Diameter));

                drawParams.Graphics.SmoothingMode = oldSmoothingMode;
            }

            #endregion //DrawBackColor

            #region DrawTheme

            protected override bool DrawTheme(ref UIElementDrawParams drawParams)
            {
                return false;
            }

            #endregion // DrawTheme

            #region DrawBorders

            protected override void DrawBorders(ref UIElementDrawParams drawParams)
            {
                // DO NOTHING since we are handling the drawing above
            }

            #endregion //DrawBorders

            #region PositionChildElements

            protected override void PositionChildElements()
            {
            }

            #endregion // PositionChildElements

            #endregion //Methods
        }
        #endregion // Nested Classes
    }
}
