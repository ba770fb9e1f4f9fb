using System.Windows.Forms;
using Infragistics.Win;
using System.Drawing;
using System.Drawing.Imaging;


namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A UIElement for a QatQuickCustomizeTool that hosts an image of an arrow that when clicked, will add or remove the parent (Qat) toolbars dock area under the ribbon.
    /// </summary>
    public class QatQuickCustomizeToolUIElement : SpecialPopupToolUIElement
    {
        /// <summary>
        /// Creates a new <see cref="QatQuickCustomizeToolUIElement"/>.
        /// </summary>
        internal QatQuickCustomizeToolUIElement(UIElement parent, QuickCustomizeToolBase tool)
            : base(parent, tool)
        {
            // Keeps the tool as primary context so the QuickCustomizeTool property can resolve it
            // later.
            this.PrimaryContext = tool;
        }

        /// <summary>
        /// Draws the image of the UIElement.
        /// </summary>
        protected override void DrawImage(ref Infragistics.Win.UIElementDrawParams drawParams)
        {
            UltraToolbarsManager tlbrsMgr = this.ToolbarsManager;
            if (tlbrsMgr != null)
            {
                QuickCustomizeToolBase tool = this.Tool as QuickCustomizeToolBase;
                // Bumped tools get a style-specific bitmap, with Office2010 separate and every
                // other style using the 2007 one. Otherwise the 2007 customize bitmap serves all
                // styles.
                System.Drawing.Image img = tool.Toolbar.ToolsHaveBeenBumped ? (tlbrsMgr.StyleResolved == ToolbarStyle.Office2010 ? tlbrsMgr.GetCustomizeBumped2010Bitmap(tool.Toolbar) : tlbrsMgr.GetCustomizeBumped2007Bitmap(tool.Toolbar)) : tlbrsMgr.GetCustomize2007Bitmap(tool.Toolbar);
                if (img != null)
                {
                    using (ImageAttributes imageAttributes = new ImageAttributes())
                    {
                        // The arrow images only hue from black to the hot fore color. Because the hot fore color may be black (so the arrow has no contrast when
                        // the button is hot), remap all black pixels in the arrow image to a grayish color.
                        ColorMap[] remapTable = new ColorMap[2];
                        remapTable[0] = new ColorMap();
                        remapTable[0].OldColor = System.Drawing.Color.Black;
                        switch (tlbrsMgr.StyleResolved)
                        {
                            case ToolbarStyle.ScenicRibbon:
                                remapTable[0].NewColor = ScenicRibbonColorTable.Colors.RibbonQATGlyphLight;
                                break;
                            case ToolbarStyle.Office2010:
                                remapTable[0].NewColor = Office2010ColorTable.Colors.RibbonQATGlyphLight;
                                break;
                            case ToolbarStyle.Office2013:
                                remapTable[0].NewColor = Office2013ColorTable.Colors.RibbonQATGlyphLight;
                                break;
                            default:
                                remapTable[0].NewColor = Office2007ColorTable.Colors.RibbonQATGlyphLight;
                                break;
                        }
                        remapTable[0].NewColor = Color.FromArgb(99, 99, 99);

                        remapTable[1] = new ColorMap();
                        remapTable[1].OldColor = System.Drawing.Color.White;
                        // White pixels take the resolved fore color, so the arrow follows the
                        // element's appearance, including its hot state.
                        remapTable[1].NewColor = drawParams.AppearanceData.ForeColor;

                        imageAttributes.SetRemapTable(remapTable);

                        Rectangle origImgRect = this.Rect;
                        Size imgSize = DrawUtility.GetScaledDpiSize(img, tlbrsMgr.UseLargeImagesOnMenu || tlbrsMgr.UseLargeImagesOnToolbar);
                        // Centers the scaled image in the element. For a 20x24 rect and a 16x16
                        // image the offset is (2, 4). With an odd leftover, integer division puts
                        // the extra pixel on the right or bottom.
                        Rectangle imgRect = new Rectangle(origImgRect.X + (origImgRect.Width - imgSize.Width) / 2, origImgRect.Y + (origImgRect.Height - imgSize.Height) / 2, imgSize.Width, imgSize.Height);
                        // The DPI nudge is applied after centering, so it shifts the already
                        // centered position.
                        this.ResolveImageRectangle(ref imgRect);
                        drawParams.DrawImage(img, imgRect, true, imageAttributes);
                    }
                }
            }
            // Base drawing always runs, even when there is no manager or image.
            base.DrawImage(ref drawParams);
        }

        private void ResolveImageRectangle(ref Rectangle imageRect)
        {
            // Shift the image slightly so its level with the QAT. 
            // There's a 3px difference in portrait mode between the QAT and 
            // image, and a 2px difference in landscape. 
            if (DrawUtility.ScreenDpi.Width < 240)
            {
                // Only one shift ever applies, and at normal DPI neither does.
                if (DrawUtility.IsExtraLargeDpiSetting())
                {
                    imageRect.Y += 3;
                }
                else if (DrawUtility.IsLargeDpiSetting())
                {
                    imageRect.Y += 2;
                }
            }
        }

        /// <summary>
        /// Called when the mouse enters the element.
        /// </summary>
        protected override void OnMouseEnter()
        {
            base.OnMouseEnter();
        }

        /// <summary>
        /// Called when the mouse leaves the element.
        /// </summary>
        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();

            QatQuickCustomizeTool customizeTool = this.Tool as QatQuickCustomizeTool;
            QuickAccessToolbar qat = customizeTool != null ? customizeTool.OwningToolbarInternal as QuickAccessToolbar : null;
            // A transition starts only when the owner is a QuickAccessToolbar whose ribbon enables
            // transitions.
            if (qat != null && qat.Ribbon != null && qat.Ribbon.AreTransitionsEnabled)
                this.InitiateTransition(UltraToolbarsManager.DefaultTransitionSettings);
        }

        /// <summary>
        /// Called when the mouse button is released.
        /// </summary>
        /// <param name="e"><see cref="MouseEventArgs"/> that provides extended information about the event.</param>
        protected override bool OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // If the tools in qat are bumped, then clicking on the arrow should do normal quick customize arrow behavior,
            // that is to expand the ribbon in normal popup mode.
            // 
            if (MouseButtons.Left == e.Button && this.QuickCustomizeTool != null && this.QuickCustomizeTool.Toolbar != null && !this.QuickCustomizeTool.Toolbar.ToolsHaveBeenBumped)
            {
                Control ctrl = this.Control;
                // PointToScreen needs a window handle. Without one, the click falls through to
                // base handling.
                if (ctrl != null && ctrl.IsHandleCreated)
                {
                    // The mouse position is in client coordinates, so it is converted to screen
                    // coordinates to open the menu at the cursor.
                    Point menuLocation = ctrl.PointToScreen(new Point(e.X, e.Y));
                    this.QuickCustomizeTool.ShowPopup(menuLocation);

                    // Base mouse-up handling is skipped once the menu has been shown.
                    return false;
                }
            }

            return base.OnMouseUp(e);
        }

        private QuickCustomizeToolBase QuickCustomizeTool
        {
            // Yields null when the context is not a QuickCustomizeToolBase, so callers check it.
            get { return this.PrimaryContext as QuickCustomizeToolBase; }
        }
    }


}
