/*
 * Adjusts backstage spacing for the navigation menu. It keeps the inherited separator inset and
 * the zero padding around each item, removes the gap between items, and sets its own DPI-scaled
 * image and text offsets.
 */
namespace Infragistics.Win.UltraWinToolbars
{
    internal class BackStageNavigationMenuMetrics : BackStageMenuMetrics
    {
        private const int DEFAULT_MENU_ITEM_TEXT_PADDING_LEFT = 2;
        /// <summary>
        /// This is an instance field, not a const, so it can be reassigned per instance before
        /// MenuitemImagePaddingLeft scales it.
        /// </summary>
        internal int DEFAULT_MENU_ITEM_IMAGE_PADDING_LEFT = 18;
        #region Constructor.

        internal BackStageNavigationMenuMetrics(UltraToolbarsManager toolbarsManager) :
            base(toolbarsManager)
        {
        }
        #endregion

        #region Properties.
        #region UltraObscured

        internal override int MenuitemImagePaddingLeft
        {
            get
            {
                return DrawUtility.ScaledDpiValue(DEFAULT_MENU_ITEM_IMAGE_PADDING_LEFT);
            }
        }

        internal override int MenuitemImagePaddingRight
        {
            get
            {
                return 0;
            }
        }

        internal override int MenuitemTextPaddingLeft
        {
            get
            {
                return DrawUtility.ScaledDpiValue(DEFAULT_MENU_ITEM_TEXT_PADDING_LEFT);
            }
        }
        internal override int PaddingBetweenMenuItems
        {
            get
            {
                // Overrides the inherited 3-pixel scaled gap, so items sit edge to edge.
                return 0;
            }
        }


        #endregion
        #endregion
    }
}
