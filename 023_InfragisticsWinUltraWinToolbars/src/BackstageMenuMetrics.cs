/*
 * Sets the spacing for backstage menus by overriding popup menu metrics: no padding around each
 * item, a DPI-scaled gap between items, and separators inset from both sides.
 */
using System.Drawing;
namespace Infragistics.Win.UltraWinToolbars
{
    internal class BackStageMenuMetrics : PopupMenuMetrics
    {
        private const int DEFAULT_PADDING_BETWEEN_MENU_ITEMS = 3;
        #region Constructor.

        internal BackStageMenuMetrics(UltraToolbarsManager toolbarsManager) :
            base(toolbarsManager)
        {
        }
        #endregion

        #region Properties.
        #region UltraObscured

        internal override int PaddingAroundMenuitem
        {
            get
            {
                return 0;
            }
        }

        internal override int PaddingBetweenMenuItems
        {
            get
            {
                return DrawUtility.ScaledDpiValue(DEFAULT_PADDING_BETWEEN_MENU_ITEMS);
            }
        }

        #endregion
        #endregion

        internal override void AdjustSeparatorRect(ref Rectangle rect)
        {
            // Insets the separator by 12 pixels on each side, so a rect with X=0 and Width=200
            // becomes X=12 and Width=176. This offset is not DPI-scaled.
            int xOffset = 12;
            rect.X += xOffset;
            rect.Width -= (xOffset * 2);
        }
    }
}
