/*
 * Lays out the ribbon's tab header row and shapes how it behaves. It builds its rows as ribbon tab
 * rows and takes its style role from the ribbon's toolbars manager. It reports glass support based
 * on the ribbon's style and design mode. In the Office2010 and Office2013 toolbar styles, the
 * empty strip to the right of the last shown tab returns its own hit-test code instead of the base
 * result.
 */
using System;
using Infragistics.Win;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabs;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A UIElement used to display the TabHeader area 
    /// </summary>
    public class RibbonTabItemAreaUIElement : TabGroupUIElement, IElementSupportsGlass
    {
         #region Member Variables

        /// <summary>
        /// Set by the constructor and replaced by Initialize; UIRole, SupportsGlass and the hit
        /// test all read it without a null check.
        /// </summary>
        private Ribbon ribbon;

        #endregion // Member Variables
        #region Constructor and Destructor

        internal RibbonTabItemAreaUIElement(UIElement parent, Ribbon ribbon)
            : base(parent, ribbon.TabManager)
        {
            this.ribbon = ribbon;
        }

        /// <summary>
        /// Makes every row this group creates a ribbon-specific row element instead of the base tab
        /// row.
        /// </summary>
        protected override TabRowUIElement CreateTabRowUIElement()
        {
            return new RibbonTabRowUIElement(this);
        }
        #endregion //Constructor and Destructor

        #region Properties

        /// <summary>
        /// Gets the ribbon.
        /// </summary>
        public Ribbon Ribbon
        {
            get { return this.ribbon; }
        }
        #endregion //Properties

        #region Methods

        #region Initialize
        /// <summary>
        /// Rebinds to another ribbon; RibbonTabAreaUIElement compares this Ribbon to its own ribbon
        /// and recreates the element when they differ.
        /// </summary>
        internal void Initialize(Ribbon ribbon)
        {
            this.ribbon = ribbon;
        }
        #endregion //Initialize

        #endregion // Methods

        #region Infragistics.Win.AppStyling Support
        /// <summary>
        /// Gets the UIRole used for styling the element. Null if no styling or no UI role is found.
        /// </summary>
        public override AppStyling.UIRole UIRole
        {
            get
            {
                // With no toolbars manager the role is null, so no app styling applies.
                UltraToolbarsManager mgr = ribbon.ToolbarsManager;
                return mgr != null ? StyleUtils.GetRole(mgr, StyleUtils.Role.RibbonTabItemArea) : null;
            }
        }
        #endregion //Infragistics.Win.AppStyling Support

        #region IElementSupportsGlass

        bool IElementSupportsGlass.ShouldDrawTextWithGlow
        {
            get
            {
                return false;
            }
        }

        bool IElementSupportsGlass.SupportsGlass
        {
            get
            {
                Ribbon ribbon = this.Ribbon;
                // Added design mode check.
                bool RetVal = !ribbon.IsDesignMode && ribbon.IsOnGlassArea;

                // Glass starts out true only outside design mode and on a glass area; Fluent,
                // Scenic and Office2013 then turn it off, so for example Office2010 on glass stays
                // true.
                if ( RetVal )
                {
                    switch ( ribbon.Style ) 
                    {
                        case RibbonStyle.Fluent:
                        case RibbonStyle.Scenic:
                        case RibbonStyle.Office2013:
                            RetVal = false;
                            break;
                    }
                }
                return RetVal;
            }
        }
        #endregion // IElementSupportsGlass

        // To prevent the TabAreaUIElement from consuming the Tab Message
        #region GetNonClientHitTestCode

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetNonClientHitTestCode(Point point)
        {
            UltraToolbarsManager mgr = this.ribbon.ToolbarsManager;

            // Any other toolbar style, or a null manager, goes straight to the base hit test.
            if (mgr != null && (mgr.StyleResolved == ToolbarStyle.Office2010 || mgr.StyleResolved == ToolbarStyle.Office2013))
            {
                if (base.RectInsideBorders.Contains(point))
                {
                    //Check to see if the point is to the right of the last visible TabItemElement
                    int x = this.RectInsideBorders.Left;
                    // Steps back from the last visible tab until one has an element; a tab with no
                    // element here is passed over, and if none is found x stays at the left edge.
                    ITabItem currentTab = this.TabManager.LastVisibleTabItem;

                    TabItemUIElement tabItemUIElement = this.GetDescendant(typeof(TabItemUIElement), currentTab) as TabItemUIElement;
                    while (tabItemUIElement == null)
                    {
                        currentTab = this.TabManager.GetPreviousVisibleTabItem(currentTab);
                        if (currentTab == null)
                            break;
                        tabItemUIElement = this.GetDescendant(typeof(TabItemUIElement), currentTab) as TabItemUIElement;
                    }

                    if (tabItemUIElement != null)
                        x = Math.Max(tabItemUIElement.Rect.Right, x);

                    // With left 10 and the found tab ending at 300, X 301 returns 2 while X 300
                    // falls through to the base result.
                    if (point.X > x)
                        return 2;
                }
            }

            return base.GetNonClientHitTestCode(point);
        }

        #endregion //GetNonClientHitTestCode
    }
}
