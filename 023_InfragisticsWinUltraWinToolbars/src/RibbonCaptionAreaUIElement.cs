using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

using Infragistics.Win.XPThemes;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// The UIElement for the caption area of a <see cref="Ribbon"></see>.
	/// </summary>
    public class RibbonCaptionAreaUIElement : UIElement,
        IElementSupportsGlass
	{
	    private RibbonCaptionUIElement captionElement;
        private QatQuickCustomizeToolUIElement customizeElement;
        private RibbonAutoHideBarUIElement autoHideElement;

        /// <summary>
        /// Read-only. Indicates whether the children of this element should be included in a provider fragment tree for accessibility purposes. Returns False if the element is not OnScreen.
        /// </summary>
        public override bool IsUiaDelegatingElement
        {
            get { return true; }
        }

	    #region Public Constructors
		internal RibbonCaptionAreaUIElement(RibbonAreaUIElement parent) 
			: base(parent)
		{
		}
        protected RibbonCaptionAreaUIElement(UIElement parent)
            : base(parent)
        {
        }
		    #endregion Public Constructors

 		#region Public Properties

        #region AutoHideElement

        private RibbonAutoHideBarUIElement AutoHideElement
        {
            get
            {
                if (this.autoHideElement == null)
                    this.autoHideElement = new RibbonAutoHideBarUIElement(this);
                return this.autoHideElement;
            }
        }

        #endregion //AutoHideElement
            
		#region Ribbon

		private Ribbon Ribbon
		{
			get
			{
                return this.GetContext(typeof(Ribbon)) as Ribbon;
			}
		}

		#endregion Ribbon

		#endregion Public Properties

		#region Base Overrides

		#region ContinueDescendantSearch

        /// <summary>
        /// Returns false to continue to the next element in the tree.
        /// </summary>
		protected override bool ContinueDescendantSearch(Type type, params object[] contexts)
		{
            // Groups and task pane toolbars never sit in the caption area, so the search stops
            // here for them instead of walking this subtree.
            if (typeof(RibbonGroupUIElement) == type || typeof(TaskPaneToolbarUIElement) == type)
				return false;

            if (contexts != null)
            {
                for (int i = 0; i < contexts.Length; i++)
                {
                    object context = contexts[i];

                    // Only the first toolbar context decides: descend for the quick access toolbar
                    // or the tab item toolbar, which can be hosted in the caption, and stop for
                    // any other toolbar.
                    if (context is UltraToolbarBase)
                    {
                        UltraToolbarBase tool = (UltraToolbarBase)context;

                        return tool is QuickAccessToolbar || tool is RibbonTabItemToolbar;

                    }
                }
            }

			// No context excludes this subtree, so the search keeps descending.
			return true;
		}

		#endregion ContinueDescendantSearch

        #region GetNonClientHitTestCode

        /// <summary>
        /// Returns a value from the <see cref="NonClientHitTestCode"/> that
        /// identifies the non-client area of the form that this element represents.
        /// </summary>
        /// <param name="point">Point client-relative point being tested, for example
        /// the location of the mouse cursor.</param>
        /// <returns>A <see cref="NonClientHitTestCode"/> value.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetNonClientHitTestCode( Point point ) 
        {
            // The whole element reports itself as caption, so pressing on it lets the window be
            // dragged like a native title bar, whatever the point.
            return (int) NonClientHitTestCode.Caption;
        }

        #endregion //GetNonClientHitTestCode
            
		#region InitAppearance
		/// <summary>
		/// Initializes the appearance.
		/// </summary>
		/// <param name="appearance">ref AppearanceData instance that should be
		/// initialized. Requested properites are passed in structure, and any
		/// property not in the requested flags should be added.</param>
		/// <param name="requestedProps">Flags indicating which properties are needed.</param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			Ribbon ribbon = this.Ribbon;

            if (null != ribbon)
            {
                // The ribbon resolves its caption-area settings first, so the base call only fills
                // properties still left in the requested flags.
                ribbon.ResolveCaptionAreaAppearance(ref appearance, ref requestedProps);
            }

			base.InitAppearance(ref appearance, ref requestedProps);
		}
		#endregion InitAppearance

		#region DrawBorders
		/// <summary>
		/// Draws the border area of the element.
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
		protected override void DrawBorders(ref UIElementDrawParams drawParams)
		{
			Ribbon ribbon = this.Ribbon;

            // In high contrast the two bottom lines are skipped and only the base borders are
            // drawn.
            if (!Utilities.IsHighContrast)
            {
                // The ribbon is dereferenced without a null check, so this path requires the
                // element to have a ribbon context.
                if (!ribbon.IsOnGlassArea &&
                    ribbon.ToolbarsManager.Style != ToolbarStyle.Office2010 &&
                    ribbon.ToolbarsManager.Style != ToolbarStyle.Office2013)
                {

                    Color colorLight = drawParams.AppearanceData.BorderColor2;
                    Color colorDark = drawParams.AppearanceData.BorderColor;
                    Color colorInactive = SystemColors.InactiveCaption;

                    ToolbarStyle toolbarStyle = this.Ribbon.ToolbarsManager.StyleResolved;

                    switch (toolbarStyle)
                    {
                        case ToolbarStyle.Office2003:

                            // An empty border colour in the appearance falls back to a style
                            // default, so explicit appearance colours always win.
                            if (colorLight == Color.Empty) colorLight = Office2003Colors.ToolbarGradientDark;
                            if (colorDark == Color.Empty) colorDark = Office2003Colors.ToolbarGradientLight;
                            break;

                        case ToolbarStyle.Office2007:

                            if (colorLight == Color.Empty) colorLight = Office2007ColorTable.Colors.RibbonCaptionAreaBottomInnerBorder;
                            if (colorDark == Color.Empty) colorDark = Office2007ColorTable.Colors.RibbonCaptionAreaBottomOuterBorder;
                            colorInactive = Office2007ColorTable.Colors.RibbonCaptionAreaInactive;
                            break;

                        default:

                            if (colorLight == Color.Empty) colorLight = SystemColors.Control;
                            if (colorDark == Color.Empty) colorDark = SystemColors.ControlLightLight;
                            break;
                    }

                    // The enclosing condition already excludes glass, so this blend applies
                    // whenever the caption is drawn as inactive.
                    if (this.Ribbon.DrawCaptionAsActive == false && !this.Ribbon.IsOnGlassArea)
                    {
                        // Blends 60% of the border colour with 40% of the inactive colour, e.g.
                        // channel 200 with 100 gives 160.
                        colorLight = DrawUtility.CombineRgbColors(colorLight, 0.6M, colorInactive, 0.40M);
                        colorDark = DrawUtility.CombineRgbColors(colorDark, 0.6M, colorInactive, 0.40M);

                    }

                    Pen lightPen = drawParams.GetPen(DrawCache.PenType.Color, colorLight);
                    Pen darkPen = drawParams.GetPen(DrawCache.PenType.ColorNoWidth, colorDark);

                    Rectangle r = drawParams.Element.Rect;

                    // Two one-pixel lines along the bottom edge: the light line second from the
                    // bottom, the dark line on the last row.
                    Point p1 = new Point(r.Left, r.Bottom - 2);
                    Point p2 = new Point(r.Right, r.Bottom - 2);

                    Point p1a = new Point(r.Left, r.Bottom - 1);
                    Point p2a = new Point(r.Right, r.Bottom - 1);

                    drawParams.Graphics.DrawLine(lightPen, p1, p2);

                    drawParams.Graphics.DrawLine(darkPen, p1a, p2a);
                }
            }


			base.DrawBorders(ref drawParams);
		}
		#endregion DrawBorders

            #region PositionChildElements

        /// <summary>
        /// Adds the child elements to this container's child elements collection.
        /// </summary>
        protected override void PositionChildElements()
        {
            // The old children are dropped before any early return, so a zero-size or ribbon-less
            // layout leaves the element without children.
            Rectangle rect = this.RectInsideBorders;

            // preserve applicable child elements
            ArrayList elements = this.childElementsCollection;

            // then discard the current childelements
            this.childElementsCollection = null;

            // Bails out only when both height and width are non-positive; one empty dimension
            // alone still continues.
            if (rect.Height <= 0 && rect.Width <= 0)
                return;

            // get a reference to the ribbon
            Ribbon ribbon = this.Ribbon;
            if (null == ribbon)
                return;

            // determine if we're drawing this for an AutoHideRibbon
            UltraToolbarsDockArea dockArea = this.Control as UltraToolbarsDockArea;
            // The dock area that shows the auto-hidden ribbon itself is excluded, so the indicator
            // appears only on the host's caption.
            bool isAutoHide = ribbon.DisplayModeResolved == RibbonDisplayMode.AutoHide && null != dockArea && !dockArea.IsAutoHideRibbon;
            bool backstageIsOpen = ribbon.IsOffice2013StyleBackStageOpen;

            if (isAutoHide && !backstageIsOpen)
            {
                // display the autohide indicator and that's it for this element
                Size btnSize = ribbon.Metrics.GetCaptionButtonSize(SystemButtonId.RibbonDisplayOptions);
                // The indicator spans the full width but only the height of a display-options
                // caption button.
                Rectangle autoHideButtonRect = new Rectangle(rect.X, rect.Y, rect.Width, btnSize.Height);

                if (autoHideButtonRect.Width > 0)
                {
                    this.AutoHideElement.Rect = autoHideButtonRect; 
                    this.ChildElements.Add(this.AutoHideElement);
                    // When the indicator is shown nothing else is laid out in this element.
                    return;
                }
            }
            else if (!backstageIsOpen && ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.Orb)
            {
                // leave a space for the 'Orb' - it will be centered in this space
                Size spacerSize = Ribbon.RibbonMetrics.ApplicationMenuButtonSize;
                // Shifts the remaining layout area right by the orb width so the application
                // button has room at the left.
                rect.X += spacerSize.Width;
                rect.Width -= spacerSize.Width;
            }
        }
            #endregion //PositionChildElements
            
		#region RectInsideBorders
		/// <summary>
		/// Returns the rectangle inside the border area(s) of the control.
		/// </summary>
		public override Rectangle RectInsideBorders 
		{
			get 
			{
				// Rect is a struct copy, so the adjustments below don't move the element itself.
				Rectangle rect = this.Rect;

				Ribbon ribbon = this.Ribbon;

				if (null != ribbon)
				{
					int topPadding = ribbon.Metrics.CaptionAreaPaddingTopResolved;

					rect.Height -= topPadding + ribbon.Metrics.CaptionAreaPaddingBottomResolved;

					rect.Y += topPadding;
				}
				else
				{
					// Without a ribbon a fixed 4-pixel top strip and 2-pixel bottom margin are
					// reserved: a height of 30 leaves 24 starting 4 pixels lower.
					int barHeight = 4;

					rect.Height -= barHeight + 2;
					rect.Y += barHeight;
				}

				// Clipping to the parent keeps padding from pushing the content area outside it.
				if (null != this.parentElement)
					rect.Intersect(this.parentElement.RectInsideBorders);
					
				return rect;				 
			}
		}
		#endregion RectInsideBorders

		#region UIRole

		/// <summary>
		/// Returns the UIRole associated with this UI Element
		/// </summary>
		public override Infragistics.Win.AppStyling.UIRole UIRole
		{
			get
			{
				Ribbon ribbon = this.Ribbon;

				if (null == ribbon)
					return null;

				return StyleUtils.GetRole(ribbon.ToolbarsManager, StyleUtils.Role.RibbonCaptionArea);
			}
		}
		#endregion UIRole

		#region DrawTheme
		/// <summary>
		/// Draws the element's themed border(s).
		/// </summary>
		/// <param name="drawParams">The draw parameters.</param>
        protected override bool DrawTheme(ref UIElementDrawParams drawParams)
        {
			Ribbon ribbon = this.Ribbon;
			// Reads ToolbarsManager from the ribbon without a null check, so a ribbon context is
			// required here.
			UltraToolbarsManager tbm = ribbon.ToolbarsManager;
			if (null == tbm)
				return base.DrawTheme(ref drawParams);

			// Only sizable borders use the themed window caption; other styles fall back to the
			// base drawing.
			if (tbm.CurrentToolbarFormBorderStyle != ToolbarFormBorderStyle.Sizable)
				return base.DrawTheme(ref drawParams);

			bool isActive = tbm.DrawCaptionAsActive;

			Rectangle windowRect = this.Rect;
			ThemedWindow.WindowEnabledState enabledState;
			// Disabled takes precedence over active, so a disabled element never draws with the
			// active caption look.
			if (this.Enabled == false)
				enabledState = ThemedWindow.WindowEnabledState.Disabled;
			else if (isActive)
				enabledState = ThemedWindow.WindowEnabledState.Active;
			else
				enabledState = ThemedWindow.WindowEnabledState.Inactive;

			Window.DrawWindowCaption(false, ThemedWindow.WindowState.Normal, enabledState, ref drawParams, windowRect, drawParams.InvalidRect);

			// True tells the caller the theme drew the background and borders.
			return true;
        }

        /// <summary>
        /// Draws the background.
        /// </summary>
        /// <param name="drawParams">The draw parameters.</param>
        protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
            // For the Office2010 ribbon style with the Max gradient style the back colour fill is
            // skipped, leaving the form's earlier fill showing.
            bool officeStyle = this.Ribbon.Style == RibbonStyle.Office2010;

            // The gradient style is taken from the appearance data directly; the resolved
            // gradient style would be inherited from the form and draw again on top of
            // the prior drawing.
            if (officeStyle && drawParams.AppearanceData.BackGradientStyle == GradientStyle.Max)
            {
                // this will avoid reset the gradient after the form fill drawing.
                return;
            }

            base.DrawBackColor(ref drawParams);
        }
			#endregion DrawTheme

		#endregion Base Overrides

        #region IElementSupportsGlass Implementation


        bool IElementSupportsGlass.ShouldDrawTextWithGlow
        {
            get
            {
                return this.Ribbon != null && this.Ribbon.DrawCaptionTextWithGlow;
            }
        }

        /// <summary>
        /// Requires a ribbon context; design mode never uses glass even when the ribbon is on a
        /// glass area.
        /// </summary>
        bool IElementSupportsGlass.SupportsGlass
        {
            get
            {
                Ribbon ribbon = this.Ribbon;
                return ribbon.IsDesignMode == false &&
                    (ribbon.IsOnGlassArea);
            }
        }

        #endregion

        #region Constants

        internal const int SCENIC_CONTEXTUALTABGROUP_LEFT_ADJUSTMENT = 2;
        internal const int SCENIC_CONTEXTUALTABGROUP_WIDTH_ADJUSTMENT = 5;
        internal const int SCENIC_CONTEXTUALTABGROUP_BAR_HEIGHT = 4;
        internal const int OFFICE2013_CONTEXTUALTABGROUP_BAR_HEIGHT = 6;
        #endregion //Constants

    }
}
