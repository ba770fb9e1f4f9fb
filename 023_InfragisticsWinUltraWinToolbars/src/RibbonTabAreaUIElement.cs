/*
 * Lays out the strip at the top of a Ribbon: the file menu button, the form caption buttons, the
 * Quick Access Toolbar with its customize button, the tab item toolbar, the scrollable row of
 * tabs, and either the selected tab page or a thin line under the tabs. PositionChildElements
 * rebuilds the children on each layout, filling the right side from the edge toward the left with
 * a shrinking rightX cursor and then giving the remaining width to the tab row. Child elements are
 * created lazily by the private properties and kept in fields, so they are reused between layouts.
 * Caption buttons and toolbars from the previous layout are recovered from the old child
 * collection instead of being recreated. The Ribbon passed to the constructor or to Initialize
 * provides every metric and style decision.
 */
using Infragistics.Win;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// UI Element which represents the tab area at the top of the Ribbon.
    /// </summary>
    public class RibbonTabAreaUIElement : UIElement
    {
        #region Nested Classes

        /// <summary>
        /// Plain caption area child that positions no children of its own; used to fill the free
        /// space of the strip while the Office 2013 style backstage is open.
        /// </summary>
        private class CaptionAreaUIElement : RibbonCaptionAreaUIElement
        {
            public CaptionAreaUIElement(RibbonTabAreaUIElement parent)
                : base(parent)
            {
            }

            protected override void PositionChildElements()
            {
            }
        }

        /// <summary>
        /// Separator between groups on the right side of the strip, drawn only as a small gray dot
        /// centered in its rectangle, with no theme, border or children.
        /// </summary>
        private class ToolbarSeparatorUIElement : RibbonCaptionAreaUIElement
        {
            private const int Diameter = 4;

            public ToolbarSeparatorUIElement(RibbonTabAreaUIElement parent)
                : base(parent)
            {
            }

            protected override void DrawBackColor(ref UIElementDrawParams drawParams)
            {
                // The graphics smoothing mode is saved and restored afterwards so the
                // anti-aliasing used for the dot does not leak into drawing by later elements.
                // With a rect 7 wide at X=100, the dot starts at 100 + (7-4)/2 = 101 by integer
                // division.
                System.Drawing.Drawing2D.SmoothingMode oldMode = drawParams.Graphics.SmoothingMode;
                drawParams.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                drawParams.Graphics.FillEllipse(Brushes.Gray, new RectangleF(this.Rect.X + (this.Rect.Width - Diameter)/2, this.Rect.Y + (this.Rect.Height - Diameter)/2 , Diameter, Diameter));
                drawParams.Graphics.SmoothingMode = oldMode;
            }

            protected override bool DrawTheme(ref UIElementDrawParams drawParams)
            {
                // Returning false sends drawing down the non-themed path, so DrawBackColor above
                // always paints the dot.
                return false;
            }

            protected override void DrawBorders(ref UIElementDrawParams drawParams)
            {
            }

            protected override void PositionChildElements()
            {
            }
        }

        #endregion Nested Classes

        private const int QAT_Y_ALIGN_OFFSET       = 5;
        private const int QAT_Y_ALIGN_SMALL_OFFSET = 4;

        #region Member Variables

        /// <summary>
        /// Owning ribbon; it can be replaced after construction through Initialize.
        /// </summary>
        private Ribbon                      ribbon;
        /// <summary>
        /// Typed as UIElement because the tab manager creates it. It is rebuilt by the
        /// TabItemAreaElement getter whenever it stops matching the current ribbon.
        /// </summary>
        private UIElement					tabItemAreaElement;
        private RibbonTabPageUIElement		tabPageElement;
		private RibbonPagerAreaUIElement    pagerAreaElement;
        private Infragistics.Win.UltraWinTabs.TabLineUIElement lineElement;
        private RibbonTabPageShadowUIElement    tabPageShadowElement;
        private ScenicApplicationMenuButtonUIElement scenicApplicationMenuButtonElement;
        private QatTopAreaUIElement         qatAreaElement;
        private QatQuickCustomizeToolUIElement customizeElement;

        /// <summary>
        /// Feedback toolbar chosen during the current layout. PositionCaptionButton reads it when
        /// it places the Feedback button, so it must be assigned before that call.
        /// </summary>
        private ToolbarUIElement feedbackUIElement;


        #endregion Member Variables

        #region Constructor

        internal RibbonTabAreaUIElement(UIElement parent, Ribbon ribbon)
            : base(parent)
        {
            // Only the reference is stored; no children are built until the first layout.
            this.ribbon = ribbon;
        }

        #endregion Constructor

        #region Properties

        private QatQuickCustomizeToolUIElement CustomizeElement
        {
            get
            {
                // The element is rebuilt when the QAT's quick customize tool has been replaced, so
                // it never points at a stale tool.
                if (this.customizeElement == null ||
                    this.customizeElement.Tool != this.Ribbon.QuickAccessToolbar.QuickCustomizeTool)
					this.customizeElement = new QatQuickCustomizeToolUIElement(this, this.Ribbon.QuickAccessToolbar.QuickCustomizeTool);

                return this.customizeElement;
            }
        }

        private QatTopAreaUIElement QatAreaElement
        {
            get
            {
                if (this.qatAreaElement == null)
                    this.qatAreaElement = new QatTopAreaUIElement(this);

                return this.qatAreaElement;
            }
        }

        private Infragistics.Win.UltraWinTabs.TabLineUIElement LineElement
        {
            get
            {
                // Every read of this property resets an existing line element against the current
                // tab manager, not only the first read, so each access during layout reinitializes
                // it.
                if (this.lineElement == null)				
					this.lineElement = new Infragistics.Win.UltraWinTabs.TabLineUIElement(this, ribbon.TabManager);
				else
					this.lineElement.Reset(this.ribbon.TabManager );

                return this.lineElement;
			}
		}

        internal RibbonPagerAreaUIElement PagerAreaElement
        {
            get
            {
                if (this.pagerAreaElement == null)
                {
					// The field is assigned before ContentElement is set. Reading
					// TabItemAreaElement calls back into this getter, and at that point the
					// non-null field is returned instead of starting a second creation.
					this.pagerAreaElement = new RibbonPagerAreaUIElement(this, this.ribbon);
					this.pagerAreaElement.ContentElement = this.TabItemAreaElement;
				}

                return this.pagerAreaElement;
            }
        }

        /// <summary>
        /// Returns the Ribbon that owns this element.
        /// </summary>
        public Ribbon Ribbon
        {
            get { return ribbon; }
        }

        private ScenicApplicationMenuButtonUIElement ScenicApplicationMenuButtonElement
        {
            get
            {
                if (this.scenicApplicationMenuButtonElement == null)
                    this.scenicApplicationMenuButtonElement = new ScenicApplicationMenuButtonUIElement(this);

                return this.scenicApplicationMenuButtonElement;
            }
        }

		private UIElement TabItemAreaElement
		{
            get
            {
                // The tab row is recreated when it is missing or disposed, when it is a ribbon tab
                // row owned by another ribbon, or when the tab manager no longer recognizes it.
                // The new element is parented to the pager's content area so that paging can
                // scroll it.
                if ((this.tabItemAreaElement == null)
                    || (this.tabItemAreaElement.Disposed)
                    || (this.tabItemAreaElement is RibbonTabItemAreaUIElement && ((RibbonTabItemAreaUIElement)this.tabItemAreaElement).Ribbon != this.ribbon)
                    || (!((Ribbon.RibbonTabManager)ribbon.TabManager).IsSameTabAreaUIElement(this.tabItemAreaElement)))
                {
				    this.tabItemAreaElement = ribbon.TabManager.CreateTabAreaUIElement(this.PagerAreaElement.ContentAreaElement);
                }

                return this.tabItemAreaElement;
            }
        }

        internal RibbonTabPageUIElement TabPageElement
        {
            get
            {
                if (this.tabPageElement == null)
                    this.tabPageElement = new RibbonTabPageUIElement(this);

                return this.tabPageElement;
            }
        }

        internal RibbonTabPageShadowUIElement TabPageShadowElement
        {
            get
            {
                if (this.tabPageShadowElement == null)
                    this.tabPageShadowElement = new RibbonTabPageShadowUIElement(this);

                return this.tabPageShadowElement;
            }
        }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Retargets this element to another ribbon. Lazily created children keep whatever they
		/// were built with until their own getters rebuild them.
		/// </summary>
		internal void Initialize(Ribbon ribbon)
		{
			this.ribbon = ribbon;
		}

        /// <summary>
        /// Works out the width of the tab-shaped file menu button and stores it in the ribbon
        /// metrics, where PositionChildElements reads it right after calling this method. The
        /// result is the larger of two values: the width of four W's in the tab font, and the
        /// caption width plus the image width. With the W's at 40, the caption at 30 and the image
        /// at 16, the result is max(46, 40) = 46.
        /// </summary>
        internal void CalculateWidthOfTabShappedFileMenuButton()
        {
            int width = -1;
            // The font is created only for these measurements and disposed at the end of the using
            // block.
            using (Font cachedTabMetricsFont = ribbon.CreateTabMetricsFont())
            {
                AppearanceData appData = new AppearanceData();


                // Without a toolbars manager nothing is measured, so both widths stay 0 and only
                // the image width, if there is an image, can make the result larger than zero.
                UltraToolbarsManager manager = this.ribbon != null ? this.ribbon.ToolbarsManager : null;
                int stringWidth = 0;
                int captionAndImageWidth = 0;
                
                if (manager != null)
                {

                    // The flag set is passed by reference into the button's appearance resolution,
                    // and the resolved appData then drives both measurements below.
                    AppearancePropFlags requestedProps = (AppearancePropFlags)65011720;

                    ScenicApplicationMenuButtonElement.InitAppearanceInternal(ref appData, ref requestedProps);

                
                    // This measurement sets the lower bound, so a short or missing caption still
                    // gives a button of usable width.
                    stringWidth = manager.MeasureString(ref appData, cachedTabMetricsFont, "WWWW").Width;

                    if (ribbon.FileMenuButtonCaption != null)
                    {
                        // HotkeyPrefix.Show treats an ampersand as a mnemonic marker, so a caption
                        // such as "&File" is measured without the ampersand.
                        captionAndImageWidth = ribbon.ToolbarsManager.MeasureString(ref appData, cachedTabMetricsFont, ribbon.FileMenuButtonCaption, false, System.Drawing.Text.HotkeyPrefix.Show, null, new StringFormat()).Width;
                    }
                    
                
                }

                Image img = ScenicApplicationMenuButtonElement.GetImageForFileMenuButton();
                if (img != null)
                {
                    captionAndImageWidth += img.Width;
                }

                // This value is written to the metrics even when it is 0.
                width = Math.Max(captionAndImageWidth, stringWidth); 
            }

            ribbon.Metrics.ScenicApplicationMenuButtonWidth = width;
        }

		#endregion Methods

        #region Base Class Overrides

        #region ContinueDescendantSearch

        /// <summary>
        /// Controls whether a search for a descendant element goes below this strip. Task pane
        /// toolbar and caption area searches stop here. Otherwise the first ToolBase in the
        /// contexts decides: the search continues only if that tool's owner is a ribbon group, the
        /// tab item toolbar or the QAT. A RibbonTabItemToolbar context also continues the search.
        /// </summary>
        protected override bool ContinueDescendantSearch(Type type, params object[] contexts)
        {
            if (typeof(Infragistics.Win.UltraWinToolbars.TaskPaneToolbarUIElement) == type ||
                typeof(RibbonCaptionAreaUIElement) == type)
                return false;

            // If we are looking for an element associated with a tool that
            // resides within the ribbon caption area, then continue searching.
            //
            if (null != contexts)
            {

                // The loop returns on the first context that is a ToolBase or a
                // RibbonTabItemToolbar, so contexts after it are never inspected.
                int i;
                for (i = 0; i < contexts.Length; i++)
                {
                    if (contexts[i] is ToolBase)
                    {
                        ToolBase tool = (ToolBase)contexts[i];
                        object owner = tool.Owner;

                        return owner is RibbonGroup || owner is RibbonTabItemToolbar ||
                            owner is QuickAccessToolbar;
                    }


                    // Search for ribbon group elements (tabpage caption element).
                    if (contexts[i] is RibbonTabItemToolbar)
                        return true;
                }

                // When a toolbar UI element itself is being asked to search for a toolbar element, we should
                // stop searching descendants so that we don't continue finding other toolbars.
                if (typeof(ToolbarUIElement) == type)
                    return false;
            }

            return true;
        }

        #endregion //ContinueDescendantSearch

        #region InitAppearance

		/// <summary>
		/// Initializes the appearance for this element.
		/// </summary>
		/// <param name="appearance">The appearance object to populate.</param>
		/// <param name="requestedProps">The properties which need to be resolved.</param>
		/// <remarks>
		/// <p class="body">
		/// The appearance structure is intialized with transparent values. Thus, if the element does not
		/// require color info, the color of the parent element will apply. If the element requires non-default 
		/// drawing, it should set the value of the <b>BackColor</b> property to <b>Color.Empty</b>
		/// </p>
		/// <p class="body">
		/// Any elements that derive from this base element can override this method to alter the appearance
		/// for the element. You should first call the base class method, which will initialize the 
		/// <b>appearance</b> with the settings that are applicable based on the IsSelected and IsSelectable 
		/// states. Optionally you can then check whether they are still unresolved using 
		/// the <see cref="AppearanceData.HasRequestedPropsBeenSet(AppearancePropFlags)"/> method of the
		/// AppearanceData takeing the Flag from the IsPropertyResolvedFlags enumeration.
		/// Then set any properties
		/// as desired.
		/// </p>
		/// <p class="body">See the <see cref="Infragistics.Win.UIElement"/> class overview for more information about initializing appearances.</p>
		/// </remarks>
        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
			// The ribbon resolves the tab area appearance before the base call, and requestedProps
			// is passed along by reference, so the base class works from what the ribbon left for
			// it.
			Ribbon ribbon = this.Ribbon;

			// apply the color from the tab area
			if ( null != ribbon )
				ribbon.ResolveTabAreaAppearance( ref appearance, ref requestedProps );

            // call the base class
            base.InitAppearance( ref appearance, ref requestedProps );
        }
        #endregion InitAppearance

        #region IsUiaDelegatingElement
        public override bool IsUiaDelegatingElement
        {
            get { return true; }
        }

        #endregion //IsUiaDelegatingElement

        #region PositionChildElements

        /// <summary>
        /// Method called to position child elements.
        /// </summary>
        protected override void PositionChildElements()
        {
            // Layout fills the strip from the right edge leftwards in this order: caption buttons,
            // QAT with its customize button, then the tab item toolbar, with a separator after
            // each group. The leftover width goes to the tab row, and below it the tab page or the
            // tab line. Each group's width is also added to a running total that the tab row
            // subtracts later.
            Rectangle workRect = this.RectInsideBorders;
            
            // Both calls look for ToolbarUIElement children of the previous layout. The first
            // result is reused as the tab item toolbar and the second as the feedback toolbar,
            // which keeps the existing instances instead of creating new ones.
            ToolbarUIElement tabItemToolbarElement = UIElement.ExtractExistingElement( 
                this.childElementsCollection, 
                typeof( ToolbarUIElement ), 
                true ) as ToolbarUIElement;

            ToolbarUIElement feedbackToolbarElement = UIElement.ExtractExistingElement( 
                this.childElementsCollection, 
                typeof( ToolbarUIElement ), 
                true ) as ToolbarUIElement;

            // The old collection is kept aside so PositionCaptionButton can recover caption
            // buttons from it. Nulling the field makes ChildElements start from an empty
            // collection.
            UIElementsCollection oldElements = this.childElementsCollection;
            this.childElementsCollection = null;

            this.ChildElements.Clear();

            // If no size, bail out
            if (workRect.Height <= 0 && workRect.Width <= 0)
                return;

        
            // The early exit below requires both width and height to be non-positive. A strip with
            // zero height but positive width continues with the layout.
            Ribbon ribbon = this.Ribbon;


            bool isOffice2013StyleBackStageOpen = ribbon != null && ribbon.IsOffice2013StyleBackStageOpen;


            if (ribbon == null || ribbon.RibbonContainer == null )
                return;
            
            
            int tabItemToolbarWidth = 0;
            int height = ribbon.Metrics.TabItemAreaElementHeight;
            RibbonStyle style = ribbon.Style;
            // Office 2010 shifts the file menu button and the tab row right by a fixed offset.
            // Office 2010 and 2013 also draw that button at full height and add it as the last
            // child.
            bool containsMenuButton = style == RibbonStyle.Office2010;

            bool use2013TabAreaForStartButton = style == RibbonStyle.Office2013;
            bool containsMenuAsFileMenuButton = false;

            // ADDED SEPARATOR BUTTONS
            int toolbarSeparatorWidth = ribbon.Metrics.ToolbarSeparatorWidthInternal;
                        
            // ADD THE FILE MENU BUTTON
            if ( ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.TabShaped && !ribbon.IsOffice2013StyleBackStageOpen
                )
            {
				int extraOffset = 0;

                if ( containsMenuButton )
                    extraOffset = Infragistics.Win.UltraWinToolbars.ApplicationMenu2010.FileMenuButtonOffsetFromLeftBorder;
                
                // The other styles make the button one pixel shorter than the tab row.
                int scenicMenuButtonHeight = ( containsMenuButton || use2013TabAreaForStartButton ) ? height : height -1;
               
                // This must run before the Rect assignment below, because it writes the
                // ScenicApplicationMenuButtonWidth that the assignment reads.
                this.CalculateWidthOfTabShappedFileMenuButton();

                this.ScenicApplicationMenuButtonElement.Rect = new Rectangle( workRect.X + extraOffset, workRect.Y, ribbon.Metrics.ScenicApplicationMenuButtonWidth, scenicMenuButtonHeight );
                if ( containsMenuButton || use2013TabAreaForStartButton)
                {
                    // Since the FileMenuButton is aligned with the Quick Access Toolbar, instead of
                    // adding it to the Tab Area we want to draw it the the QAT so we set this flag.
                    containsMenuAsFileMenuButton = true;
                }
                else
                {
                    // In the other styles the button is added now, ahead of every other child.
                    this.ChildElements.Add( this.ScenicApplicationMenuButtonElement );
                }

                this.Ribbon.ApplicationMenu.OffsetFromButton = new Point(0, -height);
            }
                        
            Size captionButtonsSize = ribbon.Metrics.GetCaptionButtonsSize( true, false );

            FormCaptionButtons formCaptionButtons = ribbon.GetCaptionAreaButtons(true, false );
            
            tabItemToolbarWidth = ribbon.Metrics.TabItemToolbarWidth;
            
            int captionButtonHeight = captionButtonsSize.Height;

            // The vertical offsets depend on the window state. When Restore is shown, caption
            // buttons, the QAT and the tab item toolbar move down 2 pixels and separators stay at
            // the top. Otherwise separators move up 2 pixels and the rest stay at the top.
            bool isRestore = ( formCaptionButtons & FormCaptionButtons.Restore ) != 0;
            int restoreCloseOffsetY = isRestore ? 2 : 0;
            int restoreOffsetY = !isRestore ? 2 : 0;

            // When there are no caption buttons and no glass area, rightX, buttonsWidth and
            // captionRect keep these initial values.
            int rightX = 0;
            int buttonsWidth = 0;
            int separatorCount = 0;

            Rectangle captionRect = Rectangle.Empty;
            
            // If the caption buttons should be displayed at all OR the form
            // has a glass area then add the buttons
            if ( formCaptionButtons != FormCaptionButtons.None ||
                 ( null != ribbon && ribbon.ToolbarsManager.HasGlassArea == true ) )				
            {
                buttonsWidth = captionButtonsSize.Width;
                // The caption buttons take the right end of the strip. rightX becomes the cursor
                // that every later right-side group moves left from.
                rightX = workRect.Right - buttonsWidth;
                captionRect = new System.Drawing.Rectangle( rightX, workRect.Y + restoreCloseOffsetY, buttonsWidth, captionButtonHeight );

                // While the 2013 backstage is open, this separator appears only if the QAT sits
                // above the ribbon. The same rule applies to the separator after the tab item
                // toolbar and to the Feedback button.
                if (!isOffice2013StyleBackStageOpen || ribbon.IsQatAboveRibbon)
                {
                    ToolbarSeparatorUIElement separator = new ToolbarSeparatorUIElement(this);

                    rightX -= toolbarSeparatorWidth;
                    separator.Rect = new Rectangle( rightX, workRect.Y - restoreOffsetY, toolbarSeparatorWidth, height );
                    this.ChildElements.Add( separator );
                    separatorCount++;
                }
            }
            
            // ADD THE QUICK ACCESS TOOLBAR IF IT EXISTS
            int qatWidth = 0;

            if (ribbon.IsQatAboveRibbon && !ribbon.IsOffice2013StyleBackStageOpen )
            {
                bool qatAdded = false;

                //Obtain QAT width               
                qatWidth = ribbon.Metrics.QatExtentOnTop;

                // The QAT is as tall as the caption buttons plus the caption area overlap, and it
                // is moved up by that overlap so it extends into the caption.
                Rectangle newQatRect = workRect;
                newQatRect.X = rightX - qatWidth;

                newQatRect.Width = qatWidth;

                newQatRect.Height = captionButtonHeight;
                bool containsNavPaneAndRibbonSubItems =  qatWidth > 0;
                
                newQatRect.Y += restoreCloseOffsetY;
                newQatRect.Y -= this.ribbon.Metrics.QatCaptionAreaOverlapResolved;
                newQatRect.Height += this.ribbon.Metrics.QatCaptionAreaOverlapResolved;

                if ((this.ribbon.Style == RibbonStyle.Scenic || this.ribbon.Style == RibbonStyle.Office2010 )
                    &&
                     this.ribbon.IsOnGlassArea && this.ribbon.ToolbarsManager.FormWindowState == FormWindowState.Normal)
                    newQatRect.Y -= 3;

                // Scenic and Office 2010 reserve a strip at the left of the QAT rectangle, 10
                // pixels and 4 pixels wide respectively, for a separator image. The QAT is shifted
                // right by that amount even in high contrast mode, where the image itself is not
                // added.
                if ((ribbon.Style == RibbonStyle.Scenic || ribbon.Style == RibbonStyle.Office2010))
                {
                    int increment = 10;
					if ( !Utilities.IsHighContrast )
					{
                        Infragistics.Win.ImageUIElement separatorElement = new ImageUIElement(this, ribbon.ToolbarsManager.QatTopSeparatorBitmap);
                        if (ribbon.Style == RibbonStyle.Office2010)
                        {
                            separatorElement = new ImageUIElement(this, ribbon.ToolbarsManager.Office2010QATTopSeparatorBitmap);
                            increment = 4;
                        }
                        separatorElement.CenterImage = true;
                        separatorElement.Rect = new Rectangle(newQatRect.X, newQatRect.Y, increment, newQatRect.Height);

                        this.ChildElements.Add(separatorElement);
					}

                    newQatRect.X += increment;
                }

                // If the entire width of the QAT can't fit, do not add it
                if (qatWidth <= workRect.Width)
                {
                    qatAdded = true;
                    rightX -= qatWidth;

                    QatAreaElement.Rect = newQatRect;
                    // A zero-width QAT still moves the cursor and gets a customize button, but the
                    // QAT element itself is not added.
                    if ( containsNavPaneAndRibbonSubItems )
                    {
                        this.ChildElements.Add( QatAreaElement );

                        if (ribbon.Style == RibbonStyle.Office2010)
                        {
							if ( !Utilities.IsHighContrast )
							{
								ImageUIElement separatorElement = new ImageUIElement(this, ribbon.ToolbarsManager.Office2010QATTopSeparatorBitmap);
								separatorElement.CenterImage = true;
								separatorElement.Rect = new Rectangle(workRect.X, newQatRect.Y, 4, newQatRect.Height);

								this.ChildElements.Add(separatorElement);
							}                               
                        }
                    }


                    // ADD CUSTOMIZE BUTTON					
                    System.Drawing.Rectangle customizeElementRect = workRect;
                    customizeElementRect.Width = ribbon.Metrics.QatCustomizeButtonWidth;


                    // The DPI checks run in sequence, so the last matching one wins. At 240 DPI or
                    // more the width becomes 59 whatever the earlier checks set.
                    if (Infragistics.Win.DrawUtility.IsLargeDpiSetting())
                        customizeElementRect.Width = 32;
                    if (Infragistics.Win.DrawUtility.IsExtraLargeDpiSetting())
                        customizeElementRect.Width = 52;
                    if (Infragistics.Win.DrawUtility.ScreenDpi.Width >= 240)
                        customizeElementRect.Width = 59;


                    // The customize button first sits at the right end of the QAT rectangle.
                    customizeElementRect.X = newQatRect.X + newQatRect.Width - customizeElementRect.Width;
                    customizeElementRect.Height = captionButtonHeight; 
                    customizeElementRect.Y += restoreCloseOffsetY; 

                    // When the button fits, the QAT is moved left by the button's width so the
                    // button takes the QAT's former right end. qatWidth grows by the same amount
                    // so the tab row subtraction covers both. The button then copies the QAT's
                    // inner top and height after the DPI adjustment.
                    if ( workRect.Width >= customizeElementRect.Width )
                    {
						rightX -= customizeElementRect.Width;
						qatWidth += customizeElementRect.Width;

						Rectangle qatRect = QatAreaElement.Rect;
						qatRect.X -= customizeElementRect.Width;
						this.ResolveQatLocation( ref qatRect );
						QatAreaElement.Rect = qatRect;

						customizeElementRect.Y = QatAreaElement.RectInsideBorders.Y;
						customizeElementRect.Height = QatAreaElement.RectInsideBorders.Height;

                        this.CustomizeElement.Rect = customizeElementRect;
                        this.ChildElements.Add( this.CustomizeElement ); 
                        
                        if (ribbon.Style == RibbonStyle.Scenic)
                        {
							if ( !Utilities.IsHighContrast )
							{
								ImageUIElement separatorElement = new ImageUIElement(this, ribbon.ToolbarsManager.QatTopSeparatorBitmap);
								separatorElement.CenterImage = true;
								separatorElement.Rect = new Rectangle(workRect.X, newQatRect.Y, 10, newQatRect.Height);

								this.ChildElements.Add(separatorElement);
							}
                        }
                    }
                }

                if ( qatAdded )
                {
                    ToolbarSeparatorUIElement	separator = new ToolbarSeparatorUIElement(this);

                    rightX -= toolbarSeparatorWidth;
                    separator.Rect = new Rectangle( rightX, workRect.Y - restoreOffsetY, toolbarSeparatorWidth, height );
                    
                    this.ChildElements.Add( separator );
                    separatorCount++;
                }
            }

            // The tab item toolbar sits left of the QAT, or left of the caption buttons when there
            // is no QAT. It is as tall as the caption buttons and gets its own separator.
            if ( ribbon.IsTabItemToolbarVisible )
            {
				if ( null == tabItemToolbarElement )
					tabItemToolbarElement = new ToolbarUIElement( this, ribbon.TabItemToolbar, ribbon.RibbonContainer );
				else
					tabItemToolbarElement.InitializeElement( ribbon.TabItemToolbar);

                tabItemToolbarWidth = ribbon.Metrics.TabItemToolbarWidth;

                Rectangle toolbarRect = workRect;
                toolbarRect.X = rightX - tabItemToolbarWidth;
                toolbarRect.Width = tabItemToolbarWidth;
                toolbarRect.Height = captionButtonHeight;
                toolbarRect.Y += restoreCloseOffsetY;
                rightX -= tabItemToolbarWidth;
                tabItemToolbarElement.Rect = toolbarRect;
                this.ChildElements.Add( tabItemToolbarElement );

                if (!isOffice2013StyleBackStageOpen || ribbon.IsQatAboveRibbon)
                {
                    ToolbarSeparatorUIElement separator = new ToolbarSeparatorUIElement(this);

                    rightX -= toolbarSeparatorWidth;
                    separator.Rect = new Rectangle( rightX, workRect.Y - restoreOffsetY, toolbarSeparatorWidth, height );
                    
                    this.ChildElements.Add( separator );
                    separatorCount++;
                }
            }

            // Buttons are placed right to left in this order: Close, Maximize, Restore, Minimize,
            // Feedback, ContextHelp. Each call returns captionRect narrowed by the width just
            // used, and the next button is placed against that narrower rectangle.
            if ( formCaptionButtons != FormCaptionButtons.None )
            {
                bool containsClose         = (formCaptionButtons & FormCaptionButtons.Close      ) != 0;
                bool containsMaximize      = (formCaptionButtons & FormCaptionButtons.Maximize   ) != 0;
                bool containsRestore       = (formCaptionButtons & FormCaptionButtons.Restore    ) != 0;
                bool containsMinimize      = (formCaptionButtons & FormCaptionButtons.Minimize   ) != 0;
                bool containsContextHelp   = (formCaptionButtons & FormCaptionButtons.ContextHelp) != 0;
                // Feedback additionally requires that the 2013 backstage is closed or that the QAT
                // sits above the ribbon, the same rule used for the separators.
                bool containsFeedbackButton = (formCaptionButtons & FormCaptionButtons.Feedback) != 0 && (!isOffice2013StyleBackStageOpen || ribbon.IsQatAboveRibbon);
                bool containsRibbonDisplayOptionsButton = false;

                bool containsBothContextHelpAndOtherButtons = ( containsContextHelp && containsRibbonDisplayOptionsButton &&
                    ( containsMinimize || containsMaximize || containsRestore ) &&
                    containsClose && ribbon.ToolbarsManager.StyleResolved == ToolbarStyle.Office2013 );

                if ( containsClose )
                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.Close, oldElements );

                if ( containsMaximize )
                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.Maximize, oldElements );

                if ( containsRestore )
                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.Restore, oldElements );

                if ( containsMinimize )
                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.Minimize, oldElements );

                if ( containsFeedbackButton )
                {
					if ( null == feedbackToolbarElement )
						feedbackToolbarElement = new ToolbarUIElement( this, ribbon.TabFeedbackItemToolbar, ribbon.RibbonContainer );
					else
						feedbackToolbarElement.InitializeElement( ribbon.TabFeedbackItemToolbar );

					// Stored before PositionCaptionButton runs, because that method places and
					// adds this toolbar instead of creating a caption button.
					this.feedbackUIElement = feedbackToolbarElement;

                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.Feedback, oldElements );
                }

                if ( containsContextHelp && !containsBothContextHelpAndOtherButtons )
                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.ContextHelp, oldElements );

                if ( containsRibbonDisplayOptionsButton )
                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.RibbonDisplayOptions, oldElements );

                if ( containsBothContextHelpAndOtherButtons )
                    captionRect = this.PositionCaptionButton( ribbon, captionRect, SystemButtonId.ContextHelp, oldElements );
            }

            // While the 2013 backstage is open, a caption area fills the space between the
            // application menu button width and the right-side groups. Layout ends here, so no tab
            // row, tab page or line is added.
            if ( isOffice2013StyleBackStageOpen )
            {
                CaptionAreaUIElement captionArea = new CaptionAreaUIElement( this );

                int captionWidth = workRect.Width
                    - tabItemToolbarWidth
                    - buttonsWidth
                    - qatWidth
                    - ( separatorCount * toolbarSeparatorWidth )
                    - Ribbon.RibbonMetrics.ApplicationMenuButtonSize.Width;

                captionArea.Rect = new Rectangle( workRect.X + Ribbon.RibbonMetrics.ApplicationMenuButtonSize.Width, workRect.Y, captionWidth, height );
                this.ChildElements.Add( captionArea );
                return;
            }

            // SETUP THE GROUP AREA
            TabItemAreaDisplayStyle displayMode = ribbon.TabItemAreaDisplayStyleResolved;

            if ( displayMode != TabItemAreaDisplayStyle.Hidden)
            {
                Rectangle r = workRect;
                r.Height = height;

                if ( ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.TabShaped && this.ribbon.Style == RibbonStyle.Office2010 )
                    r.X += Infragistics.Win.UltraWinToolbars.ApplicationMenu2010.FileMenuButtonOffsetFromLeftBorder;
                
                r.X+= ribbon.TabItemElementHorizontalInsetLeft;
                // The tab row gets what remains after the insets and all right-side groups. With a
                // width of 800, insets of 4 and 4, caption buttons 140, QAT 100, two separators of
                // 7 and a toolbar of 60, the row gets 800 - 8 - 140 - 100 - 14 - 60 = 478.
                r.Width -= ribbon.TabItemElementHorizontalInsetLeft + ribbon.TabItemElementHorizontalInsetRight + buttonsWidth + qatWidth + separatorCount * toolbarSeparatorWidth
                    + ( ribbon.IsTabItemToolbarVisible ? tabItemToolbarWidth : 0 );
                
                int defaultWidth = r.Width;

                // The pager keeps the available width. When tab rows are visible, the tab row
                // inside it can be widened to the maximum tab area width, which is never below the
                // available width, and the pager scrolls over the part that does not fit.
                this.PagerAreaElement.Rect = r;

                if (ribbon.TabManager.VisibleTabRowCount > 0)
                {
                    int maxTabAreaWidth = ribbon.Metrics.MaxAvailableTabAreaSize.Width;
                    r.Width = maxTabAreaWidth < defaultWidth ? defaultWidth : maxTabAreaWidth;
                }
                this.TabItemAreaElement.Rect = r; 

                if (ribbon.Style == RibbonStyle.Scenic)
					this.PagerAreaElement.BorderStyleRegion = (UIElementBorderStyle)10;
                else
					this.PagerAreaElement.BorderStyleRegion = ribbon.Metrics.TabPageBorderStyle;

                this.PagerAreaElement.ScrollHandler = ribbon.TabItemAreaScrolledCallback;
                this.PagerAreaElement.ContentElement = this.TabItemAreaElement;

                // The tab row height is taken from the top of workRect so the tab page or the line
                // is placed under it.
                workRect.Height -= r.Height;
                workRect.Y      += r.Height;
            }

            // SETUP THE TABPAGE REGION
            int overlapConstant = ribbon.Metrics.TabPageVerticalOverlap;
			// The tab page overlaps the tab row by the overlap constant. With workRect.Y at 30, a
			// page height of 90 and an overlap of 2, the page starts at 28 and workRect then
			// starts at 30 + 88 = 118.
			if ( ribbon.IsTabPageVisibleInTabArea )
            {
                Rectangle r = workRect;
                r.Height = ribbon.Metrics.TabPageHeight;
                r.Y -= overlapConstant;
                workRect.Height -= r.Height - overlapConstant;
                workRect.Y      += r.Height - overlapConstant;

				r.Width -= ribbon.Metrics.TabAreaInsetHorizontal * 2;
				r.X += ribbon.Metrics.TabAreaInsetHorizontal;

				workRect.Height -= 1;
                // The shadow uses the page rectangle shifted 1 pixel right and down. It is added
                // before the page, so the page comes after it in the child order.
                Rectangle r2 = r;
                r2.Y += 1;
                r2.X += 1;
                this.TabPageShadowElement.Rect = r2;
                this.ChildElements.Add( this.TabPageShadowElement );

                this.TabPageElement.Initialize(ribbon.SelectedTab);
                this.TabPageElement.Rect = r;
                this.ChildElements.Add( this.TabPageElement );
            }
            else
            {
                // Without a visible tab page, a line as tall as the overlap is drawn along the
                // bottom of the remaining area.
                Rectangle r = workRect;
                r.Height = overlapConstant;
                r.Y = workRect.Bottom - overlapConstant;

                // Only inset the line when the tab page is in view.
                if ( ribbon.IsTabPageInView )
                {
                    r.X     += ribbon.Metrics.TabItemAreaHorizontalInsetExpanded;
                    r.Width -= 2 * ribbon.Metrics.TabItemAreaHorizontalInsetExpanded;
                }
                
                this.LineElement.Rect = r;                
                this.ChildElements.Add( this.LineElement );
            }

            // The pager is positioned for any display style other than Hidden, but it is added as
            // a child only for the Default style.
            if ( displayMode == TabItemAreaDisplayStyle.Default)
            {
                this.ChildElements.Add( this.PagerAreaElement );
            }

            // Office 2010 and 2013 add the file menu button last, after the tab row and tab page.
            if (containsMenuAsFileMenuButton == true)
            {
				this.ChildElements.Add(this.ScenicApplicationMenuButtonElement);
            }
        }

        #region ResolveQatLocation

        /// <summary>
        /// Raises the QAT and makes it taller on high-DPI screens, checking the thresholds from the
        /// highest down. At 192 DPI, a rectangle at Y=10 with height 24 becomes Y=6 with height 28.
        /// Below 144 DPI it is left unchanged.
        /// </summary>
        private void ResolveQatLocation(ref Rectangle newQatRect)
        {
            if (Infragistics.Win.DrawUtility.ScreenDpi.Width >= 240)
            {
                newQatRect.Y -= 3;
                newQatRect.Height += 3;
            }
            else if (Infragistics.Win.DrawUtility.ScreenDpi.Width >= 192)
            {
                newQatRect.Y -= 4;
                newQatRect.Height += 4;
            }
            else if (Infragistics.Win.DrawUtility.ScreenDpi.Width >= 144)
            {
                newQatRect.Y -= 6;
                newQatRect.Height += 6;
            }
        }
        #endregion

        /// <summary>
        /// Places one caption button at the right end of workRect and returns workRect narrowed by
        /// the button width, plus a 2-pixel gap in some cases. With a right edge of 500 and a Close
        /// button 45 wide, the button spans 455 to 500 and the next button ends at 453 when the gap
        /// applies.
        /// </summary>
        private Rectangle PositionCaptionButton( Ribbon ribbon, Rectangle workRect, SystemButtonId id, UIElementsCollection oldElements )
        {
            Size size = ribbon.Metrics.GetCaptionButtonSize( id );

            Rectangle r = new Rectangle( workRect.Right - size.Width, workRect.Y, size.Width, size.Height );
            workRect.Width -= size.Width;

            // Leave a 2 pixel gap between the buttons.
            UltraToolbarsManager manager = ribbon.ToolbarsManager;
            if ( null != manager )
            {
                // The 2-pixel gap is skipped in the Office 2007 style unless the form display
                // style is Windows Vista. Otherwise it applies after every button when themes are
                // active, and only after Close when they are not.
                if ( manager.StyleResolved != ToolbarStyle.Office2007 || manager.FormDisplayStyleResolved == FormDisplayStyle.WindowsVista )
                {
                    if ( manager.ThemesActive )
                        workRect.Width -= 2;
                    else if ( SystemButtonId.Close == id )
                        workRect.Width -= 2;
                }
            }

            // Feedback is represented by the toolbar chosen in PositionChildElements, not by a
            // caption button element, so it takes the computed rectangle and returns here.
            if ( SystemButtonId.Feedback == id && null != this.feedbackUIElement )
            {
                this.feedbackUIElement.Rect = r;
                this.ChildElements.Add( this.feedbackUIElement );
                return workRect;
            }

            // The button for this id is taken from the previous layout's children when it exists
            // and reinitialized, so its instance is kept across layouts; otherwise a new button is
            // created.
            RibbonCaptionButtonUIElement  element = UIElement.ExtractExistingElement( 
                oldElements, 
                typeof( RibbonCaptionButtonUIElement ), 
                true, 
                (object)id ) as RibbonCaptionButtonUIElement;

            if ( null == element )
                element = new RibbonCaptionButtonUIElement( this, ribbon, id );
            else
                element.InitializeElement( ribbon );

			element.Rect = r;

            this.ChildElements.Add( element );

            return workRect;
        }
        #endregion PositionChildElements

        #endregion Base Class Overrides
    }
}
