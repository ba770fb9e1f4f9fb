using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;

namespace Infragistics.Win.UltraWinExplorerBar
{
    #region NavigationOverflowButtonAreaUIElement
	/// <summary>
	/// Primary element responsible for drawing the background and border of navigation overflow 
	/// button area.
	/// </summary>
	/// <remarks>
	/// <p class="body">The NavigationOverflowButtonAreaUIElement is contained by the <see cref="UltraExplorerBarUIElement"/>.</p>
	/// </remarks>
	public class NavigationOverflowButtonAreaUIElement : UIElement
	{
		#region Constructors
        /// <summary>
        /// Constructor method
        /// </summary>
        public NavigationOverflowButtonAreaUIElement(UIElement parent) : base(parent) { }
		#endregion
		#region Base Class Overridesectable Members

		#region BorderSides

		/// <summary>
		/// Returns the sides of the element that have a border.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				return System.Windows.Forms.Border3DSide.All;
			}
		}
		#endregion  // BorderSides

		#region BorderStyle

		/// <summary>
		/// Returns the border style of the element.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				if ( this.ExplorerBar.IsViewStyleOffice2000 )
					return UIElementBorderStyle.RaisedSoft;

				return UIElementBorderStyle.None;
			}
		}
		#endregion  // BorderStyle

		#region InitAppearance

		/// <summary>
		/// Populates the AppearanceData object that is passed in by resolving the appearance of the element.
		/// </summary>
		/// <param name="appearance">AppearanceData object that should be populated with the property values of the Appearance object of this UIElement.</param>
		/// <param name="requestedProps">Specifies the AppearanceData properties that should be resolved.</param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			ExplorerBar.ResolveNavigationOverflowButtonAreaAppearance( ref appearance, ref requestedProps );
		}
		#endregion  // InitAppearance

		#region UIRole

		/// <summary>
		/// UIRole object used for resolving appearance of this element.
		/// </summary>
		public override UIRole UIRole
		{
			get
			{
				// There is a specific role for the navigation overflow button area.
				//
				return StyleUtils.GetRole( this.ExplorerBar, StyleUtils.Role.NavigationOverflowButtonArea );
			}
		}

		#endregion //UIRole

		#endregion // Base Class Overridesectable Members

		#region Methods

		/// <summary>
		/// Adds elements to the children collection and apply their rendering logics
		/// </summary>
		protected override void PositionChildElements()
		{           
			UIElementsCollection oldChildElements = this.ChildElements;
			// The old children are kept aside and the collection reset so existing elements can be
			// reused through ExtractExistingElement; anything not extracted is dropped when the
			// new collection is built.
			base.childElementsCollection = null;

			Rectangle rectInBorders = this.RectInsideBorders;

			Rectangle tempRect = Rectangle.Empty;

			UltraExplorerBarGroup group = null;

			// Only the groups that are not displayed as headers in the navigation pane get
			// a navigation overflow button.
			// 
			for ( int i = this.ExplorerBar.Metrics.NavigationPane.NavigationGroupHeaderCount;
				i < this.ExplorerBar.VisibleGroups.Count; i++ )
			{
				group = this.ExplorerBar.VisibleGroupsManager.VisibleGroups[i] as UltraExplorerBarGroup;

				// If the virtual rect for the nav button is empty, don't bother creating the element.
				//
				if ( group.VirtualRectNavigationOverflowButtonArea == Rectangle.Empty )
					continue;

				NavigationOverflowButtonUIElement groupElement = UIElement.ExtractExistingElement(oldChildElements, 
					typeof(NavigationOverflowButtonUIElement), true) as NavigationOverflowButtonUIElement;

				if ( null == groupElement )
					groupElement = new NavigationOverflowButtonUIElement( this, group );
				else
					groupElement.Initialize( group );

				tempRect = group.VirtualRectNavigationOverflowButtonArea;
				
				// The group's virtual rect is relative to the area's inner bounds, so it is
				// shifted into element coordinates. The height is then stretched to fill the
				// strip, so every button shares the same vertical extent.
				tempRect.Offset( rectInBorders.Left, rectInBorders.Top );
				tempRect.Y = rectInBorders.Top;
				tempRect.Height = rectInBorders.Height;

				groupElement.Rect = tempRect;

				base.ChildElements.Add( groupElement );			
			}

			// Only show the quick customize button if there are some groups.
			//
			if ( this.ExplorerBar.Groups.Count > 0 )
			{
				NavigationOverflowQuickCustomizeButtonUIElement quickCustomizeButtonElement = UIElement.ExtractExistingElement( oldChildElements,
					typeof( NavigationOverflowQuickCustomizeButtonUIElement ), true ) as NavigationOverflowQuickCustomizeButtonUIElement;

				if ( null == quickCustomizeButtonElement )
					quickCustomizeButtonElement = new NavigationOverflowQuickCustomizeButtonUIElement( this );

				tempRect = rectInBorders;
				// The quick customize button is pinned to the right edge. With an inner rect from
				// 10 to 210 and a width of 20, it spans x 190 to 210.
				tempRect.X = rectInBorders.Right - this.ExplorerBar.Metrics.NavigationPane.NavigationQuickCustomizeButtonWidth;
				tempRect.Width = this.ExplorerBar.Metrics.NavigationPane.NavigationQuickCustomizeButtonWidth;
				quickCustomizeButtonElement.Rect = tempRect;
				base.ChildElements.Add( quickCustomizeButtonElement );
			}
		}
		#endregion // Methods

		#region Properties

		#region ExplorerBar

		/// <summary>
		/// Returns the <see cref="UltraExplorerBar"/> that this element belongs to.
		/// </summary>
		public UltraExplorerBar ExplorerBar
		{
			get { return this.Control as UltraExplorerBar; }
		}
		#endregion  // ExplorerBar	
		#endregion  // Properties
	}
	#endregion // NavigationOverflowButtonAreaUIElement
}
