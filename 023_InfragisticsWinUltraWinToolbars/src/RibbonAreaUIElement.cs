/*
 * Lays out and paints the top-level ribbon area inside a toolbars dock area. PositionChildElements
 * rebuilds the child list on every layout pass. It adds the caption area and, if shown, the tab
 * area. When the backstage view is open it adds only the back button; otherwise it adds the
 * application menu orb and the bottom quick access toolbar area. The child elements are created
 * lazily and reused across passes. DrawBackColor and DrawImageBackground paint style-specific
 * glass fills, contextual tab group separators and highlights, and a backstage navigation panel
 * whose width PositionChildElements caches, so layout must run before the panel gets a nonzero
 * width.
 */
using System;
using Infragistics.Win;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win.UIAutomation;
using System.Windows.Automation.Provider;
using Infragistics.Win.AppStyling;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// The RibbonAreaUIElement is the top level ui element on Ribbon.
	/// </summary>
	public class RibbonAreaUIElement: UIElement
	{
		#region Private Fields
		/// <summary>
		/// Control that owns the parent dock area element, set once in the constructor; the Ribbon
		/// property and the layout and drawing code reach the toolbars manager through it.
		/// </summary>
		private UltraToolbarsDockArea dockArea;
		private RibbonTabAreaUIElement tabAreaElement;
		private RibbonCaptionAreaUIElement captionAreaElement;
		private ApplicationMenuButtonUIElement	fileMenuElement;
		private QatBottomAreaUIElement qatAreaElement;
		/// <summary>
		/// Width of the backstage navigation panel, computed by PositionChildElements while the
		/// backstage view is open and reset to 0 otherwise. DrawBackColor uses it as the panel
		/// width, and layout uses it to push the Office 2013 caption to the right.
		/// </summary>
		private int cachedApplicationWidth;
		private ApplicationMenuBackButtonUIElement backButtonUIElement;
        /// <summary>
        /// Back button offsets from the element's inner top-left corner, passed through
        /// DrawUtility.ScaledDpiValue before use in PositionChildElements.
        /// </summary>
        internal const int DEFAULT_BACK_BUTTON_MARGIN_LEFT = 15;
        internal const int DEFAULT_BACK_BUTTON_MARGIN_TOP = 15;
		#endregion Private Fields

		#region Constructor
		internal RibbonAreaUIElement(UltraToolbarsDockAreaUIElement parent)
			:
			base(parent)
		{
			// An "as" cast, so dockArea is null if the parent's control is not an
			// UltraToolbarsDockArea.
			this.dockArea = parent.Control as UltraToolbarsDockArea;
		}
		#endregion Constructor

		#region Private Properties

		#region CaptionAreaElement

		/// <summary>
		/// Created on first access and then kept, so the same caption element is re-added on each
		/// layout pass instead of being rebuilt.
		/// </summary>
		private RibbonCaptionAreaUIElement CaptionAreaElement
		{
			get
			{
				if (null == this.captionAreaElement)
					this.captionAreaElement = new RibbonCaptionAreaUIElement(this);

				return this.captionAreaElement;
			}
		}
		#endregion CaptionAreaElement

		#region ApplicationMenuElement

		/// <summary>
		/// Created lazily like the caption area; it is added to the children only when the orb
		/// style applies and the backstage view is closed.
		/// </summary>
		private ApplicationMenuButtonUIElement ApplicationMenuElement
		{
			get
			{
				if (null == this.fileMenuElement)
					this.fileMenuElement = new ApplicationMenuButtonUIElement(this);

				return this.fileMenuElement;
			}
		}
        #endregion ApplicationMenuElement

        #region QatBottomAreaElement

		/// <summary>
		/// Created lazily; it is added only when the quick access toolbar is placed below the
		/// ribbon.
		/// </summary>
		private QatBottomAreaUIElement QatAreaElement
		{
			get
			{
				if (null == this.qatAreaElement)
					this.qatAreaElement = new QatBottomAreaUIElement(this);

				return this.qatAreaElement;
			}
		}
		#endregion QatBottomAreaElement

		#region Ribbon

		/// <summary>
		/// Null when the dock area has no toolbars manager; callers here check for null before
		/// using it.
		/// </summary>
		internal Ribbon Ribbon
		{
			get
			{
				return null != this.dockArea.ToolbarsManager ? this.dockArea.ToolbarsManager.Ribbon : null;
			}
		}
		#endregion Ribbon

        #region TabAreaElement

		private RibbonTabAreaUIElement TabAreaElement
		{
			get
			{
				// The tab area receives the ribbon that exists at first access.
				// PositionChildElements also calls Initialize on it with the current ribbon on
				// each pass.
				if (null == this.tabAreaElement)
					this.tabAreaElement = new RibbonTabAreaUIElement(this, this.Ribbon);

				return this.tabAreaElement;
			}
		}
		#endregion TabAreaElement

		#region BackButtonUIElement
		
		/// <summary>
		/// Created lazily; it is used only while the Office 2013 style backstage view is open.
		/// </summary>
		private ApplicationMenuBackButtonUIElement BackButtonUIElement
		{
			get
			{
				if (null == this.backButtonUIElement)
					this.backButtonUIElement = new ApplicationMenuBackButtonUIElement(this);

				return this.backButtonUIElement;
			}
		}
		#endregion BackButtonUIElement

        #endregion Private Properties

		#region Overrides
		
		#region ToolbarsOverrides

		#region DrawBackColor
		/// <summary>
		/// Draws the background color of the element
		/// </summary>
		/// <param name="drawParams">Draw parameters</param>
		protected override void DrawBackColor(ref UIElementDrawParams drawParams)
		{
			// Draw regioned backcolor
			bool backgroundDrawn = ToolbarsManagerUtilities.DrawRegionedAreaForGlass( this.dockArea, this, ref drawParams );

			// Fill glass rect with one of the colors of the caption
			Ribbon ribbon = this.Ribbon;
			// Office 2010 branch, which is skipped in high contrast mode.
			if ( ribbon != null && 
				 ribbon.ToolbarsManager.StyleResolved == ToolbarStyle.Office2010 && 
				 !Utilities.IsHighContrast )
			{
				Rectangle glassRect = this.dockArea.CalculateGlassRect( );
				// The caption appearance is painted here only when the regioned glass pass drew
				// nothing and the glass rectangle has area. Otherwise the else branch lays a fade
				// over the glass.
				if ( !backgroundDrawn && glassRect.Width > 0 && glassRect.Height > 0 )
				{
					AppearanceData appearance = new AppearanceData( );
                    AppearancePropFlags flags = (AppearancePropFlags)0x14000001L;
					this.Ribbon.ResolveCaptionAreaAppearance( ref appearance, ref flags );

                    // For a vertical gradient, the whole element is filled with BackColor2 first,
                    // and then the glass rectangle gets a gradient from BackColor down to
                    // BackColor2, so the area outside the glass matches the gradient's bottom
                    // color.
                    if ( appearance.BackGradientStyle == GradientStyle.Vertical )
                    {
                        using (Brush fillBrush = new SolidBrush(appearance.BackColor2))
                        {
                            drawParams.Graphics.FillRectangle(fillBrush, this.Rect);
                        }

                        using (LinearGradientBrush brush = new LinearGradientBrush(glassRect, appearance.BackColor, appearance.BackColor2, LinearGradientMode.Vertical))
                        {
							drawParams.Graphics.FillRectangle( brush, glassRect );
						}
					}
					else
					{
						base.DrawBackColor( ref drawParams );
					}
				}
				else
				{
					// Fill the glass rect with some semi-transparent color
					System.Drawing.Graphics currentGraphics = drawParams.Graphics;
					if ( glassRect.Width > 0 && glassRect.Height > 0 )
					{
						Color startColor = Color.Transparent;
						// The fade runs from transparent at the top to black for the Black color
						// scheme, or to white for other schemes.
						Color endColor = Office2010ColorTable.ColorSchemeResolved == Office2010ColorScheme.Black ? Color.Black : Color.White;
						if ( !this.Ribbon.IsTabAreaVisible )
						{
							// Alpha 128 of 255 makes the bottom color about half opaque when the
							// tab area is hidden.
							endColor = Color.FromArgb( 128, endColor );
						}
						using ( LinearGradientBrush brush = new LinearGradientBrush( glassRect, startColor, endColor, LinearGradientMode.Vertical ) )
						{
							drawParams.Graphics.FillRectangle( brush, glassRect );
						}
					}
				}

				// Draw separators in office 2010 style
				// Except if we are in Backstage view
				if ( !ribbon.IsOffice2013StyleBackStageOpen && 
					 ( this.Ribbon.DisplayModeResolved != RibbonDisplayMode.AutoHide || this.dockArea.IsAutoHideRibbon ) )
				{
					// Separators are drawn only for groups whose caption resolves to a vertical
					// gradient and that currently have a UI element.
					foreach ( ContextualTabGroup group in ribbon.ContextualTabGroups )
					{
						AppearanceData appearance = new AppearanceData();
						AppearancePropFlags flags = (AppearancePropFlags)0x14000001L;
						group.ResolveCaptionAppearance(ref appearance, ref flags);

						if ( appearance.BackGradientStyle == GradientStyle.Vertical && group.UIElement != null )
						{
							Rectangle groupHeaderRect = group.UIElement.RectInsideBorders;
							// yChange moves the group header's top to one pixel below this
							// element's inner top. For example, with an inner top of 0 and a
							// header at Y=10, yChange is -9, and the strip is drawn at Y=1.
							int yChange = this.RectInsideBorders.Y - groupHeaderRect.Y + 1;

							if ( this.Ribbon.ToolbarsManager.FormWindowState == FormWindowState.Maximized )
							{
								// When the form is maximized, the header is moved down by the
								// caption top padding so the strip keeps the same spacing from the
								// visible caption.
								int captionAreaTopPadding = this.Ribbon.Metrics.CaptionAreaPaddingTopResolved;
								groupHeaderRect.Y += captionAreaTopPadding;
								groupHeaderRect.Height -= captionAreaTopPadding;
							}
							// Draw the header color
							Rectangle headerRect = groupHeaderRect;
							headerRect.Y += yChange;
							// A 4 pixel colored strip above the group. For a header at X=100 with
							// Width=80, the strip becomes X=103 and Width=73 after the +2, -5 and
							// Inflate(-1, 0) steps.
							headerRect.Height = 4;
							headerRect.X += 2;
							headerRect.Width -= 5;
							headerRect.Inflate( -1, 0 );
							using ( SolidBrush brush = new SolidBrush( appearance.BackColor ) )
							{
								drawParams.Graphics.FillRectangle( brush, headerRect );
							}
							// Draw the separator color
							Rectangle separatorRect = groupHeaderRect;
							// The separator is first extended by the tab item area height, so it
							// reaches down beside the group's tabs.
							separatorRect.Height += this.Ribbon.Metrics.TabItemAreaElementHeight;
							int separatorYChange = yChange + 4;
							separatorRect.Y += separatorYChange;
							// The separator starts just under the 4 pixel strip. For example, with
							// yChange=-9 and a header height of 20, Y moves by -5 and the extended
							// height shrinks by 6.
							separatorRect.Height -= separatorYChange - 1;
							separatorRect.X += 3;
							separatorRect.Width -= 7;
							Color edgeColor = ControlPaint.Dark( appearance.BackColor, 0.01f );
							edgeColor = Color.FromArgb(128, edgeColor);
							Color interiorColor = appearance.BackColor2;
							if ( interiorColor.IsEmpty )
								interiorColor = Color.Transparent;
							if ( separatorRect.Width > 0 && separatorRect.Height > 0 )
							{
								using ( LinearGradientBrush brush = new LinearGradientBrush( separatorRect, edgeColor, interiorColor, LinearGradientMode.Vertical ) )
								{
									// The color moves 70% of the way from the edge color to the
									// interior color by the midpoint, and reaches the interior
									// color at the bottom.
									Blend blend = new Blend( 3 );
									blend.Positions = new float[] { 0.0F, 0.5F, 1.0f } ;
									blend.Factors = new float[] { 0, .7f, 1f };
									brush.Blend = blend;
									drawParams.Graphics.FillRectangle( brush, separatorRect );
								}
							}
							// Draw the separator bevel
							separatorRect.Y -= 4;
							separatorRect.Height += 4;
							separatorRect.Inflate( 1, 0 );
							edgeColor = ControlPaint.Dark( appearance.BackColor, 0.2f );
							edgeColor = Color.FromArgb(128, edgeColor);
							interiorColor = Color.Transparent;
							if ( separatorRect.Width > 0 && separatorRect.Height > 0 )
							{
								using ( LinearGradientBrush brush = new LinearGradientBrush( separatorRect, edgeColor, interiorColor, LinearGradientMode.Vertical ) )
								{
									Blend blend = new Blend( 3 );
									blend.Positions = new float[] { 0.0F, .7f, 1f } ;
									blend.Factors = new float[] { 0.0F, .1f, 1f };
									brush.Blend = blend;
									using ( System.Drawing.Pen bevelPen = new System.Drawing.Pen( brush ) )
									{
										Point startPoint = new Point( separatorRect.X, separatorRect.Top );
										Point endPoint = new Point( separatorRect.X, separatorRect.Bottom );
										drawParams.Graphics.DrawLine( bevelPen, startPoint, endPoint );
										startPoint = new Point( separatorRect.Right - 1, separatorRect.Top );
										endPoint = new Point( separatorRect.Right - 1, separatorRect.Bottom );
										drawParams.Graphics.DrawLine( bevelPen, startPoint, endPoint );
									}
								}
							}
							// Draw the highlight
							separatorRect.Inflate( 1, 0 );
							edgeColor = System.Drawing.Color.White;
							interiorColor = Color.Transparent;
							if ( separatorRect.Width > 0 && separatorRect.Height > 0 )
							{
								using ( LinearGradientBrush brush = new LinearGradientBrush( separatorRect, edgeColor, interiorColor, LinearGradientMode.Vertical ) )
								{
									using ( System.Drawing.Pen highlightPen = new System.Drawing.Pen( brush ) )
									{
										Point startPoint = new Point( separatorRect.X, separatorRect.Top );
										Point endPoint = new Point( separatorRect.X, separatorRect.Bottom );
										drawParams.Graphics.DrawLine( highlightPen, startPoint, endPoint );
										startPoint = new Point( separatorRect.Right - 1, separatorRect.Top );
										endPoint = new Point( separatorRect.Right - 1, separatorRect.Bottom );
										drawParams.Graphics.DrawLine( highlightPen, startPoint, endPoint );
									}
								}
							}
						}
					}
				}
			}
			else if ( ribbon != null &&
				ribbon.ToolbarsManager.StyleResolved == ToolbarStyle.Office2013 &&
				!Utilities.IsHighContrast )
			{
				// Office 2013 branch. Glows are drawn only when the ribbon is not collapsed in
				// auto-hide mode and the backstage view is closed.
				if ( ( this.Ribbon.DisplayModeResolved != RibbonDisplayMode.AutoHide || this.dockArea.IsAutoHideRibbon ) &&
					 !ribbon.IsOffice2013StyleBackStageOpen )
				{
					// Draw a light glow around the caption area separators for contextual tab groups
					foreach ( ContextualTabGroup group in ribbon.ContextualTabGroups )
					{
						AppearanceData appearance = new AppearanceData( );
						AppearancePropFlags flags = (AppearancePropFlags)0x14000001L;
                        group.ResolveCaptionAppearance(ref appearance, ref flags);

						// Only groups with no gradient and a live UI element get the highlight.
						if ( appearance.BackGradientStyle == GradientStyle.None && group.UIElement != null )
						{
							Rectangle groupHeaderRect = group.UIElement.RectInsideBorders;
							int yChange = this.RectInsideBorders.Y - groupHeaderRect.Y + 1;

							if ( this.Ribbon.ToolbarsManager.FormWindowState == FormWindowState.Maximized )
							{
								int captionAreaTopPadding = this.Ribbon.Metrics.CaptionAreaPaddingTopResolved;
								groupHeaderRect.Y += captionAreaTopPadding;
								groupHeaderRect.Height -= captionAreaTopPadding;
							}
							// Draw the header white
							Rectangle bigHighlight = groupHeaderRect;
							// The same yChange offset as above, plus 6 pixels, so the highlight
							// starts below the group's caption text band and runs down through the
							// tab item area.
							bigHighlight.Y += 1 + 5 + yChange;
							bigHighlight.Height -= 1 + 5 + yChange;
							bigHighlight.Height += this.Ribbon.Metrics.TabItemAreaElementHeight;
							bigHighlight.X += 2;
							bigHighlight.Width -= 5;

							Color edgeColor = Color.FromArgb( 24, appearance.BackColor );
							Color interiorColor = appearance.BackColor2;
							if ( interiorColor.IsEmpty )
								interiorColor = edgeColor;
							if ( bigHighlight.Width > 0 && bigHighlight.Height > 0 )
							{
								// A white fill followed by a fill with alpha 24 of 255 in the
								// caption color gives a pale tint that does not depend on what was
								// painted underneath.
								using ( SolidBrush brush = new SolidBrush( Color.White ) )
								{
									drawParams.Graphics.FillRectangle( brush, bigHighlight );
								}
								using ( SolidBrush brush = new SolidBrush( edgeColor ) )
								{
									drawParams.Graphics.FillRectangle( brush, bigHighlight );
								}
							}
						}
					}
				}
			}
			else if ( !backgroundDrawn )
			{
				// Reached only for styles other than Office 2010 and 2013, or in high contrast
				// mode; the default fill is used if the regioned glass pass drew nothing.
				base.DrawBackColor( ref drawParams );
			}

			// The backstage navigation panel is painted after the style-specific background, so it
			// covers the left part of the element.
			if (ribbon != null && ribbon.IsOffice2013StyleBackStageOpen)
			{
                NavigationMenu backStageNavigationMenu = ribbon.ApplicationMenu2010.NavigationMenu;

                // The panel follows the backstage view's horizontal scroll. The scroll position is
                // 0 when the popup is not a BackStageViewControl.
                int backstageViewScrollPosition = (this.Ribbon.ApplicationMenu2010.BackStageMenuAgent.PopupControl as BackStageViewControl) != null
                    ? (this.Ribbon.ApplicationMenu2010.BackStageMenuAgent.PopupControl as BackStageViewControl).ScrollPosition
                    : 0;

                AppearanceData appData = new AppearanceData();
                AppearancePropFlags propFlags = (AppearancePropFlags)0x214010001L;
                backStageNavigationMenu.ResolveAppearance ( backStageNavigationMenu.UIRole, ref appData, ref propFlags);

                Rectangle rect = this.Rect;

                // The panel width is the width cached by the last layout pass; before layout it is
                // 0.
                rect.Width = this.cachedApplicationWidth;
                rect.X -= backstageViewScrollPosition;

                // For styles other than Office 2013, the panel starts below the caption area and
                // to the right of the rounded form border.
                if (ribbon.ToolbarsManager.StyleResolved != ToolbarStyle.Office2013)
                {
                    int offset = this.Ribbon.Metrics.CaptionAreaHeight;

                    rect.Y += offset;
                    rect.Height -= offset;
                    rect.X += ribbon.ToolbarsManager.RoundedFormBorderWidth;
                }

                drawParams.DrawBackColor(ref appData, rect, drawParams.InvalidRect, true);
			}
		}
		#endregion DrawBackColor

        #region DrawImageBackground
		/// <summary>
		/// Draws image in the background of the element
		/// </summary>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			// The base image is drawn first, so the glows below land on top of it.
			base.DrawImageBackground( ref drawParams );
			// Set by InitAppearance
			if ( drawParams.AppearanceData.HasPropertyBeenSet( AppearancePropFlags.Image ) )
			{
				Ribbon ribbon = this.Ribbon;
				if ( ribbon != null &&
					ribbon.ToolbarsManager.StyleResolved == ToolbarStyle.Office2013 &&
					!Utilities.IsHighContrast )
				{
					if ( ( ribbon.DisplayModeResolved != RibbonDisplayMode.AutoHide || this.dockArea.IsAutoHideRibbon ) &&
						 !ribbon.IsOffice2013StyleBackStageOpen )
					{
						// Draw a light glow around the caption area separators for contextual tab groups
						foreach ( ContextualTabGroup group in ribbon.ContextualTabGroups )
						{
							AppearanceData appearance = new AppearanceData( );
							// All render properties are requested here, while DrawBackColor
							// requests a fixed flag mask.
							AppearancePropFlags flags = AppearancePropFlags.AllRender;
                            group.ResolveCaptionAppearance(ref appearance, ref flags);

							// Only groups whose resolved gradient is None get the glow here.
							// DrawBackColor draws it too, and this pass redraws it over
							// the background image.
							if ( appearance.BackGradientStyleResolved == GradientStyle.None && group.UIElement != null )
							{
								Rectangle groupHeaderRect = group.UIElement.RectInsideBorders;
								int yChange = this.RectInsideBorders.Y - groupHeaderRect.Y + 1;

								if ( this.Ribbon.ToolbarsManager.FormWindowState == FormWindowState.Maximized )
								{
									int captionAreaTopPadding = this.Ribbon.Metrics.CaptionAreaPaddingTopResolved;
									groupHeaderRect.Y += captionAreaTopPadding;
									groupHeaderRect.Height -= captionAreaTopPadding;
								}

                                // Draw the header white
                                Rectangle bigHighlight = groupHeaderRect;
                                // 6 matches the 1 + 5 offset used in DrawBackColor, so both passes
                                // highlight the same rectangle.
                                bigHighlight.Y += 6 + yChange;
                                bigHighlight.Height -= 6 + yChange;
                                bigHighlight.Height += ribbon.Metrics.TabItemAreaElementHeight;
                                bigHighlight.X += 2;
                                bigHighlight.Width -= 5;

								Color edgeColor = Color.FromArgb( 24, appearance.BackColor );
								Color interiorColor = appearance.BackColor2;
								if ( interiorColor.IsEmpty )
									interiorColor = edgeColor;
								if ( bigHighlight.Width > 0 && bigHighlight.Height > 0 )
								{
									using ( SolidBrush brush = new SolidBrush( Color.White ) )
									{
										drawParams.Graphics.FillRectangle( brush, bigHighlight );
									}
									using ( SolidBrush brush = new SolidBrush( edgeColor ) )
									{
										drawParams.Graphics.FillRectangle( brush, bigHighlight );
									}
								}
							}
						}
					}
				}
			}
		}
        #endregion DrawImageBackground

		#endregion ToolbarsOverrides

		#region OnMouseDown
		/// <summary>
		/// Invoked when the left mouse button is pressed while the mouse is positioned over the element
		/// </summary>
		/// <param name="e">Provides data for mouse events.</param>
		/// <param name="adjustableArea">Specifies the element that was clicked is an adjacent resizable area.</param>
		/// <param name="captureMouseForElement"></param>
		/// <returns>True if down was handled by this element, false otherwise</returns>
		/// <remarks>
		/// In this element we are only care about left down so notify the dock area to end edit operation.
		/// </remarks>
		protected override bool OnMouseDown( System.Windows.Forms.MouseEventArgs e,
			bool adjustableArea,
			ref UIElement captureMouseForElement )
		{
			// A bit test, so the left button counts even while other buttons are held.
			if ( ( e.Button & System.Windows.Forms.MouseButtons.Left ) == System.Windows.Forms.MouseButtons.Left )
			{
				if ( this.dockArea != null && this.dockArea.ToolbarsManager != null )
				{
					// Any active edit is ended before the base element handles the press.
					this.dockArea.ToolbarsManager.ExitEditMode();
				}
			}

			// The return value always comes from the base class, whichever button was pressed.
			return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
		}
        #endregion OnMouseDown

        #region PositionChildElements
		/// <summary>
		/// Positions child elements.
		/// </summary>
		protected override void PositionChildElements()
		{
			Ribbon ribbon = this.Ribbon;
			Rectangle elementRect = this.RectInsideBorders;
			// The ribbon padding shifts the usable area to the right and narrows it by the same
			// amount.
			if ( ribbon != null && ribbon.PaddingForRibbon != 0 )
			{
				elementRect.X += ribbon.PaddingForRibbon;
				elementRect.Width -= ribbon.PaddingForRibbon;
			}

			// Children are cleared on every pass and re-added below, so an element that is not
			// added this pass stops being a child.
			this.ChildElements.Clear();

			// no need to continue if the Rect isn't set
			if ( elementRect.Height <= 0
				&&
				elementRect.Width <= 0 )
				return;

			if ( null == ribbon )
			{
				return;
			}

			// do not draw a ribbon if we're in autohide mode and neither an toolbar nor the
			// dockarea are gripped
			bool inAutoHide = ribbon.DisplayModeResolved == RibbonDisplayMode.AutoHide && 
							null != this.dockArea && !this.dockArea.IsAutoHideRibbon;

			bool inBackstageView = ribbon.IsOffice2013StyleBackStageOpen;
			#region Backstage view layout
			if ( inBackstageView )
			{
				NavigationMenu navigationMenu = ribbon.ApplicationMenu2010.NavigationMenu;
				// Panel must be wide enough for all the sub-elements
				this.cachedApplicationWidth = navigationMenu.UIElementInternal == null 
                    ? navigationMenu.CalculateRequiredSize( ).Width 
                    : navigationMenu.UIElementInternal.Rect.Size.Width;

				if ( ribbon.HasLeftDockable )
				{
					// With a left dockable area, the rounded form border width is subtracted from
					// the panel width.
					this.cachedApplicationWidth -= ribbon.ToolbarsManager.RoundedFormBorderWidth;
				}

				if ( ribbon.Style == RibbonStyle.Office2013 )
				{
					// Office 2013 style adds one pixel to the panel width.
					this.cachedApplicationWidth++;
				}


                Rectangle backButtonRect = elementRect;
                // The back button is a square of 23 scaled units, offset from the padded inner
                // corner by the scaled margins.
                int backButtonSize = DrawUtility.ScaledDpiValue(23);
                backButtonRect.Width    = backButtonSize;
                backButtonRect.Height   = backButtonSize;
                backButtonRect.X        += DrawUtility.ScaledDpiValue(DEFAULT_BACK_BUTTON_MARGIN_LEFT);
                backButtonRect.Y        += DrawUtility.ScaledDpiValue(DEFAULT_BACK_BUTTON_MARGIN_TOP);
				
				this.BackButtonUIElement.Rect = backButtonRect;
			}
			// reset this value so that we recalculate it if the backstage view is opened
			else
			{
				// Clearing the width here makes the panel width be recalculated the next time the
				// backstage view opens. It also removes the Office 2013 caption shift.
				this.cachedApplicationWidth = 0;
			}

			#endregion // Backstage view layout

			#region Calculate placement for various elements

			Rectangle boundsFileMenu = Rectangle.Empty;
			// The orb is placed only for the orb button style and when the ribbon is not collapsed
			// in auto-hide. Otherwise its bounds stay empty and it is not added.
			if ( ribbon.FileMenuButtonStyleResolved == FileMenuButtonStyle.Orb && !inAutoHide )
			{
				boundsFileMenu = new Rectangle( elementRect.Location, Ribbon.RibbonMetrics.ApplicationMenuButtonSize );
				boundsFileMenu.Y += ribbon.Metrics.CaptionAreaPaddingTopResolved;
			}
			Rectangle boundsCaption = elementRect;

			boundsCaption.Height = ribbon.Metrics.CaptionAreaHeight;

			// The caption spans the element's full Rect horizontally, ignoring the padding and the
			// dock area adjustment applied to elementRect.
			boundsCaption.X = Rect.Left;
			boundsCaption.Width = Rect.Width;

			if ( ribbon.Style == RibbonStyle.Office2013 )
			{
				// In Office 2013 style, the caption starts to the right of the backstage panel.
				// The shift is 0 when the backstage view is closed.
				boundsCaption.X += this.cachedApplicationWidth;
				boundsCaption.Width -= this.cachedApplicationWidth;
			}

			this.CaptionAreaElement.Rect = boundsCaption;
			// Each placed band consumes its height from the top of elementRect, so later elements
			// stack beneath it.
			elementRect.Y += boundsCaption.Height;
			elementRect.Height -= boundsCaption.Height;

			if ( ribbon.IsTabAreaVisible )
			{
				if ( ribbon.DisplayModeResolved != RibbonDisplayMode.AutoHide || this.dockArea.IsAutoHideRibbon )
				{
					Rectangle boundsTabArea = elementRect;
					boundsTabArea.Height = ribbon.Metrics.TabAreaHeight;

					this.TabAreaElement.Rect = boundsTabArea;
					// Initialize is called after Rect is set, on every pass.
					this.TabAreaElement.Initialize( ribbon );
					this.ChildElements.Add( this.TabAreaElement );

					elementRect.Height -= boundsTabArea.Height;
					elementRect.Y += boundsTabArea.Height;
				}
			}

			// The caption is added after the tab area, so the tab area comes first in the child
			// order when both are present.
			this.ChildElements.Add( this.CaptionAreaElement );


			// If we are in backstage view, we need to add the back button UI element
			if ( inBackstageView )
			{
				// While the backstage view is open, the back button replaces the orb. Its
				// rectangle is published as the ribbon's file menu rectangle, and the method
				// returns before the bottom quick access toolbar is added.
				this.ChildElements.Add( this.BackButtonUIElement );
				ribbon.FileMenuRect = this.BackButtonUIElement.Rect;
				ribbon.FileMenuRectReady = true;
				return;
			}
			// Otherwise, handle the rest of the UI elements based upon the display style.
			else if ( !boundsFileMenu.IsEmpty )
			{
				this.ApplicationMenuElement.Rect = boundsFileMenu;
				this.ChildElements.Add( this.ApplicationMenuElement );
			}

			// The bottom quick access toolbar gets whatever remains below the caption and tab
			// area, minus the pre-QAT spacing.
			if ( ribbon.IsQatBelowRibbon )
			{
				elementRect.Y += ribbon.Metrics.PreQatBottomAreaSpacing;
				elementRect.Height -= ribbon.Metrics.PreQatBottomAreaSpacing;

				if ( ribbon.PaddingForRibbon != 0 )
				{
					// With ribbon padding, the toolbar is inset one more pixel on the left.
					elementRect.X += 1;
					elementRect.Width -= 1;
				}

				this.QatAreaElement.Rect = elementRect;
				this.ChildElements.Add( this.QatAreaElement );
			}

			#endregion // Calculate placement for various elements
		}
		#endregion PositionChildElements

		#region WantsInputNotification
		/// <summary>
		/// Returns whether the element wants to be notified of the specified input.
		/// </summary>
		protected override bool WantsInputNotification( UIElementInputType inputType, Point point )
		{
			// Without a ribbon no input notifications are wanted; otherwise the ribbon decides for
			// each input type.
			return this.Ribbon != null && !this.Ribbon.PreventMouseInputNotification( inputType );
		}
		#endregion WantsInputNotification

		#endregion Overrides

		#region Public Properties

		#region IsUiaElement

		public override bool IsUiaElement
		{
			get
			{
				// Always exposed to UI Automation; the provider comes from the ribbon found
				// through GetContext.
				return true;
			}
		}
		#endregion IsUiaElement

		#region RectInsideBorders

		public override Rectangle RectInsideBorders
		{
			get
			{
				// Starts from Rect and lets the dock area adjust it for the form's window state.
				// Layout and the yChange offsets in drawing are measured from this rectangle.
				Rectangle result = this.Rect;

				// Adjust rect for the dockarea because it accounts for the formwindowstate
				if ( null != this.dockArea )
					this.dockArea.AdjustClientRect( ref result );

				return result;
			}
		}
		#endregion RectInsideBorders

		#region UIRole

		public override UIRole UIRole
		{
			get
			{
				Ribbon ribbon = this.Ribbon;
				return ribbon != null ? ribbon.UIRole : null;
			}
		}
		#endregion UIRole


		#region UIAutomationProvider
		public override IRawElementProviderFragment UIAutomationProvider
		{
			get
			{
				// GetContext below answers requests for the Ribbon type with this element's
				// ribbon, so the provider is null when there is no ribbon or it does not implement
				// IProvideUIAutomation.
				IProvideUIAutomation iUia = base.GetContext(typeof(Ribbon)) as IProvideUIAutomation;
				return iUia != null ? iUia.UIAutomationProvider : null;			
			}
		}
		#endregion // UIAutomationProvider


		#endregion Public Properties

		#region Public Methods
		
		#region GetContext
		public override object GetContext( Type type, bool checkParentElementContexts )
		{
            // IsAssignableFrom also matches any base type or interface of Ribbon, so a request for
            // object returns the ribbon. In that branch checkParentElementContexts is not used,
            // and a null type goes to the base.
            if (type != null && type.IsAssignableFrom(typeof(Ribbon)))
			{
				return this.Ribbon;
			}
            else
				return base.GetContext( type, checkParentElementContexts );
		}
		#endregion GetContext
		#endregion Public Methods

		#region Protected Methods

		#region InitAppearance
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			// Give appearance back to ribbon. May have image backcolors.
			if ( null != this.Ribbon )
			{
				// The ribbon resolves its appearance first, and the base class then resolves
				// whatever properties are still requested.
				this.Ribbon.ResolveRibbonAreaAppearance( ref appearance, ref requestedProps );
			}

			base.InitAppearance(ref appearance, ref requestedProps);

			// The mask is cleared from requestedProps only after both the ribbon and the base have
			// resolved their properties.
			requestedProps &= ~(AppearancePropFlags)0x3E00008L;
		}
		#endregion // InitAppearance

		#endregion Protected Methods
	}
}
