using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UIAutomation;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinExplorerBar
{
    #region NavigationOverflowButtonUIElement
	/// <summary>
	/// Primary element responsible for drawing the background and border of navigation overflow 
	/// buttons.
	/// </summary>
	/// <remarks>
	/// <p class="body">The NavigationOverflowButtonUIElement is contained by the <see cref="NavigationOverflowButtonAreaUIElement"/>.</p>
	/// </remarks>
	public class NavigationOverflowButtonUIElement : UIElement, IToolTipItem
    {
        #region Private Members

        private bool isMouseOver;

        #endregion // Private Members

        #region Constructor

        /// <summary>
		/// Constructor method
		/// </summary>
		public NavigationOverflowButtonUIElement( UIElement parent, UltraExplorerBarGroup group ) : base( parent )
		{
            this.Initialize( group );
        }

        #endregion // Constructor
        
        #region Base Class Overridesectable Members

        #region ClipSelf

        /// <summary>
        /// Gets a value indicating whether the cliping region should be adjusted based on this element's rectangle.
        /// </summary>
        protected override bool ClipSelf
        {
            get { return true; }
        }

        #endregion // ClipSelf

        #region Cursor

        /// <summary>
        /// Overridden. Returns the mouse cursor for screen coordinates.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                if ( !( this.ExplorerBar.Enabled ) && !( this.ExplorerBar.IsDesignMode ) )
                    return base.Cursor;

                return Cursors.Hand;
            }
        }
        #endregion // Cursor

        #region DrawFocus

        /// <summary>
        /// Draws the focus UI when the element has input focus
        /// </summary>
        /// <param name="drawParams"></param>
        protected override void DrawFocus(ref UIElementDrawParams drawParams)
        {
            drawParams.DrawFocusRectangle( this.RectInsideBorders );
        }

        #endregion // DrawFocus

        #region DrawFocusRect

        /// <summary>
        /// Gets a value indicating whether the element has requirements to draw the focus rectangle.
        /// </summary>
        protected override bool DrawsFocusRect
        {
            get 
            {
                if ( null == this.ExplorerBar )
                    return false;

                // The focus rect is only drawn for the active group.
                // 
                if ( ! this.ExplorerBar.Focused 
                    || ! object.ReferenceEquals( this.ExplorerBar.ActiveGroup, this.Group ) )
                    return false;
                
                return true;
            }
        }

        #endregion // DrawFocusRect

        #region InitAppearance

        /// <summary>
        /// Populates the AppearanceData object that is passed in by resolving the appearance of the element.
        /// </summary>
        /// <param name="appearance">AppearanceData object that should be populated with the property values of the Appearance object of this UIElement.</param>
        /// <param name="requestedProps">Specifies the AppearanceData properties that should be resolved.</param>
        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
            if ( null != this.Group )
                this.Group.ResolveNavigationOverflowButtonAppearance( ref appearance, ref requestedProps );
        }

        #endregion // InitAppearance

        #region OnClick

        /// <summary>
        /// Called after a mouse up on the element. This method is called only if both a mouse down
        /// and a mouse up occurred on the element.
        /// </summary>
        protected override void OnClick()
        {
            if ( null != this.Group )
                this.Group.DoHeaderClick( );
        }

		#endregion // OnClick

		#region OnMouseDown

		/// <summary>
		/// Called when the the mouse's button is pressed down while over this item.
		/// </summary>
		protected override bool OnMouseDown(MouseEventArgs e, 
			bool adjustableArea, ref UIElement captureMouseForElement)
		{
			if ( null != this.Group )
			{
				// The quick customize subclass shares this handler but has no group to activate.
				// Only a left press on an enabled group changes the active group.
				if ( ! ( this is NavigationOverflowQuickCustomizeButtonUIElement ) 
					&& ( MouseButtons.Left == ( e.Button & MouseButtons.Left ) ) 
					&& this.Group.EnabledResolved )
				{
					this.ExplorerBar.ActiveGroup = this.Group;
				}

				// The pressed button is stored on the group for every button, not only the left
				// one, so later header handling can see what started the click.
				this.Group.lastMouseButtonDownOnHeader = e.Button;

				if ((MouseButtons.Left == (e.Button & MouseButtons.Left)))
				{
					// Capturing the mouse keeps move and up events routed here while the left
					// button is held, and dirtying the parent redraws the pressed look. Returning
					// true stops further default handling of the press.
					captureMouseForElement = this;
					
					this.Parent.DirtyChildElements( true );

					return true;
				}
				
				return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
			}

			return base.OnMouseDown (e, adjustableArea, ref captureMouseForElement);
		}

		#endregion // OnMouseDown

		#region OnMouseEnter

		/// <summary>
		/// Sent after the mouse's entered an element and no element has captured the mouse.
		/// </summary>
		protected override void OnMouseEnter()
		{
			this.isMouseOver = true;

			base.OnMouseEnter();

			this.Parent.DirtyChildElements(true);

		}
		#endregion OnMouseEnter

		#region OnMouseLeave

		/// <summary>
		/// Sent when the mouse was within the element and now points outside of the element.
		/// </summary>
		protected override void OnMouseLeave()
		{
            this.isMouseOver = false;

            // The quick customize button has no group, so this check applies only to group
            // buttons. If the group has been detached from its explorer bar, the base leave
            // handling and the repaint are skipped.
            if (this.HasAssociatedGroup)
            {
                UltraExplorerBarGroup group = this.Group;
                if ( null == group || null == group.ExplorerBar )
                    return;
            }
            

			base.OnMouseLeave();

			this.Parent.DirtyChildElements(true);

			
		}
		#endregion OnMouseLeave
		
		#region OnMouseMove

		/// <summary>
		/// Called when the mouse moves and no element has captured the mouse.
		/// </summary>
		/// <param name="e">Supplies mouse pointer information.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// A captured drag still moves through here, so the hover flag is recomputed from the
			// point. The pressed look then clears when the pointer leaves the button and returns
			// when it comes back.
			if ( MouseButtons.Left == (e.Button & MouseButtons.Left) )
			{
                Point point = new Point(e.X, e.Y);
                this.isMouseOver = this.Rect.Contains(point);

				// Only mark the parent dirty if the left button is down and the 
				// mouse is moving. 
				// 
				this.Parent.DirtyChildElements(true);
			}

			base.OnMouseMove( e );
        }

        #endregion // OnMouseMove

        #region OnMouseUp

        /// <summary>
        /// Called when the the mouse's button is released while over this item.
        /// </summary>
        protected override bool OnMouseUp(MouseEventArgs e)
        {
            // A right release outside design mode opens the navigation context menu and consumes
            // the event, so the base click handling does not run.
            if ((MouseButtons.Right == (e.Button & MouseButtons.Right))
                && !this.ExplorerBar.IsDesignMode)
            {
                this.ExplorerBar.ShowNavigationContextMenu(this.Group, NavigationPaneClickArea.OverflowButton);
                return true;
            }

            // Always mark the parent dirty on mouse up.  Otherwise the appearance won't load properly on mouse up.
            if ((MouseButtons.Left == (e.Button & MouseButtons.Left)))
            {
                this.Parent.DirtyChildElements(true);
            }


            return base.OnMouseUp(e);
        }

        #endregion // OnMouseUp

        #region UIRole

        /// <summary>
        /// Gets the <see cref="Infragistics.Win.AppStyling.UIRole"/> for the element.
        /// </summary>
        public override UIRole UIRole
        {
            get { return StyleUtils.GetRole( this.ExplorerBar, StyleUtils.Role.NavigationOverflowButton ); }
        }
        #endregion // UIRole

        #endregion // Base Class Overridesectable Members
        
        #region Methods

        #region Initialize

        internal void Initialize( UltraExplorerBarGroup group )
        {
            // The group is stored as the primary context, and both the Group property and reuse
            // through Initialize depend on it. A null group is passed only by the quick customize
            // subclass.
            this.PrimaryContext = group;

            // If there is no group associated with this element, the quick customize button
            // tooltip is displayed. In that case the ShowTooltips option does not matter.
            // 
            if ( ( null != group && group.SettingsResolved.ShowToolTips )
                // The configure quick build button elements are derived from us.
                // 
                || null == group && this is NavigationOverflowQuickCustomizeButtonUIElement )
                this.ToolTipItem = this;
            else
                this.ToolTipItem = null;
        }

        #endregion // Initialize

        #region ShouldScaleImage

        internal bool ShouldScaleImage(Size imageSize, Size requiredSize)
        {
            // Scaling happens only when sizes differ and in two cases: the small size is required
            // and the image is larger in both dimensions, or the large size is required and the
            // image fits within the small size. For example, with a small size of 16x16 and a
            // large size of 32x32, a 24x24 image is not scaled for either size.
            if (imageSize == requiredSize)
                return false;

            if (requiredSize == this.ExplorerBar.ImageSizeSmall)
            {
                if (imageSize.Width > this.ExplorerBar.ImageSizeSmall.Width &&
                    imageSize.Height > this.ExplorerBar.ImageSizeSmall.Height)
                    return true;
            }

            if (requiredSize == this.ExplorerBar.ImageSizeLarge)
            {
                if (imageSize.Width <= this.ExplorerBar.ImageSizeSmall.Width && 
                    imageSize.Height <= this.ExplorerBar.ImageSizeSmall.Height)
                    return true;
            }

            return false;
        }

        #endregion // ShouldScaleImage

        #region PositionChildElements

        /// <summary>
        /// Adds elements to the children collection and apply their rendering logics
        /// </summary>
        protected override void PositionChildElements()
        {
            UIElementsCollection oldChildElements = this.ChildElements;
            base.childElementsCollection = null;

            Rectangle rectInBorders = this.RectInsideBorders;

            AppearanceData appearance = new AppearanceData();
            AppearancePropFlags flags = AppearancePropFlags.Image | 
                                        AppearancePropFlags.ImageHAlign |
                                        AppearancePropFlags.ImageVAlign;

            // get the image
            Image image = null;

            // The quick customize button has no group, so its image comes from the explorer bar.
            // Group buttons fall back to the default overflow image when the appearance supplies
            // none.
            if ( this is NavigationOverflowQuickCustomizeButtonUIElement )
            {
                image = this.ExplorerBar.NavigationOverflowQuickCustomizeImageResolved;
            }
            else
            {
                this.Group.ResolveNavigationOverflowButtonAppearance(ref appearance, ref flags);

                if (appearance.Image != null)
                    image = appearance.GetImage(Group.NavigationOverflowButtonImageList);

                if (null == image)
                    image = this.ExplorerBar.DefaultNavigationOverflowButtonImage;
            }

            // bail out if we didn't find an image
            if (image == null)
                return;

            NavigationOverflowButtonImageUIElement imageElement = UIElement.ExtractExistingElement(oldChildElements,
                typeof(NavigationOverflowButtonImageUIElement), true) as NavigationOverflowButtonImageUIElement;

            if (null == imageElement)
                imageElement = new NavigationOverflowButtonImageUIElement(this, image);
            else
                imageElement.Image = image;

            // now position the image
            imageElement.Scaled = this.ShouldScaleImage(image.Size, this.ExplorerBar.NavigationOverflowButtonImageSize);
            imageElement.CenterImage = true;

            // apply the transparent color if necessary
            UltraExplorerBarUtility.ApplyTransparentColor(imageElement, this.ExplorerBar.ImageTransparentColor);

            Rectangle tempRect = rectInBorders;

            // Base the available space on the padding metrics of the button type.
            // 
            if ( this is NavigationOverflowQuickCustomizeButtonUIElement )
            {
                // Each dimension is the smaller of the padded inner space and the image plus its
                // own padding. The quick customize button uses separate outer padding metrics.
                tempRect.Width = Math.Min( rectInBorders.Width - this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowQuickCustomizeButtonPaddingHorzTotal, image.Width + this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowButtonImagePaddingHorzTotal );
                tempRect.Height = Math.Min( rectInBorders.Height - this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowQuickCustomizeButtonPaddingVertTotal, image.Height + this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowButtonImagePaddingVertTotal );
            }
            else
            {
                tempRect.Width = Math.Min( rectInBorders.Width - this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowButtonPaddingHorzTotal, image.Width + this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowButtonImagePaddingHorzTotal );
                tempRect.Height = Math.Min( rectInBorders.Height - this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowButtonPaddingVertTotal, image.Height + this.ExplorerBar.Metrics.NavigationPane.NavigationOverflowButtonImagePaddingVertTotal );
            }

            // The image rect is centred in the inner bounds. With an inner width of 30 and an
            // image rect width of 20, it is moved 5 pixels right.
            tempRect.X += ( rectInBorders.Width - tempRect.Width ) / 2;
            tempRect.Y += ( rectInBorders.Height - tempRect.Height ) / 2;

            imageElement.Rect = tempRect;

            base.ChildElements.Add(imageElement);
        }
        #endregion PositionChildElements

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
        
        #region Group

        /// <summary>
        /// Retrieves the group associated with the element.
        /// </summary>
        public UltraExplorerBarGroup Group
        {
            get { return this.PrimaryContext as UltraExplorerBarGroup; }
        }
        #endregion // Group

        #region IsMouseOver

        /// <summary>
        /// Retrieves the value indicating if the mouse is currently over the element.
        /// </summary>
        public bool IsMouseOver
        {
            get { return this.isMouseOver; }
        }
        #endregion // IsMouseOver

        #region ToolTipLocation

        internal Point ToolTipLocation
        {
            get
            {
                Point location = System.Windows.Forms.Cursor.Position;
                // The tooltip is placed 20 pixels below the cursor so the pointer does not cover
                // it.
                location.Offset( 0, 20 );

				return location;
			}
		}
		#endregion // ToolTipLocation

		#region HasAssociatedGroup

		internal virtual bool HasAssociatedGroup
		{
			get { return true; }
		}
		#endregion // HasAssociatedGroup

		#endregion // Properties

        #region IToolTipItem Interface Implementation

        ToolTipInfo IToolTipItem.GetToolTipInfo( Point mousePosition, 
            UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfo )
        {
            if ( this is NavigationOverflowQuickCustomizeButtonUIElement )
            {
                toolTipInfo.ToolTipText = Infragistics.Shared.SR.GetString( "NavigationQuickCustomizeButton_Tooltip" );
            }
            else
            {
                // For group buttons, no text is set and the location is left unchanged when the
                // group is missing, disabled or has tooltips turned off.
                if ( null == this.Group || ! this.Group.EnabledResolved || ! this.Group.SettingsResolved.ShowToolTips )
                    return toolTipInfo;

                toolTipInfo.ToolTipText = this.Group.ToolTipTextResolved;
            }

            toolTipInfo.Location = this.ToolTipLocation;

            return toolTipInfo;
        }

        #endregion // IToolTipItem Interface Implementation
        
        #region UIAutomation Extensions  

        #region AccessibilityInstance

        /// <summary>
        /// Returns the element's AccessibleObject.
        /// </summary>
        public override System.Windows.Forms.AccessibleObject AccessibilityInstance
        {
            // This reads from Group without a null check, so it assumes a group is attached. The
            // quick customize subclass overrides it.
            get { return this.Group.OverflowButtonAccesibleObject; }
        }

        #endregion // AccessibilityInstance

        #region IsAccessibleElement

        /// <summary>
        /// Returns true
        /// </summary>
        public override bool IsAccessibleElement
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region IUIAutomationEvent Members

        #region UIAutomationProvider

        /// <summary>
        /// Returns the provider for this element.
        /// </summary>
        public override System.Windows.Automation.Provider.IRawElementProviderFragment UIAutomationProvider
        {
            get
            {
                return this.CreateUIAutomationProvider();
            }
        }

        #region CreateUIAutomationProvider

        /// <summary>
        /// Creates the provider for this element.
        /// </summary>
        protected override System.Windows.Automation.Provider.IRawElementProviderFragment CreateUIAutomationProvider()
        {
            // The provider is rebuilt on every access from the explorer bar's stub, with the
            // overflow button area stub as the parent fragment.
            var clientAreaProvider = ((UltraExplorerBar.UltraExplorerBarUIAProviderStub)Utilities.GetStub(this.ExplorerBar.UIAutomationProvider)).
                                        GetNavigationOverflowButtonAreaUiaProviderStub();  
                
            return ((Infragistics.Win.UIAutomation.Stubs.FragmentUIAProviderStub)this.Group.GetNavigationOverflowButtonUiaProviderStub(clientAreaProvider)).Provider;
        }
        #endregion // CreateUIAutomationProvider
        #endregion // UIAutomationProvider

        #region IsUiaElement

        /// <summary>
        /// Determines if this element is a IUIAutomation element.
        /// </summary>
        public override bool IsUiaElement
        {
            get
            {
                return true;
            }
        }
        #endregion // IsUiaElement

        #endregion // IUIAutomationEvent Members

        #endregion // UIAutomation Extensions  
    }
    #endregion // NavigationOverflowButtonUIElement

    #region NavigationOverflowButtonImageUIElement
    /// <summary>
	/// Primary element responsible for drawing the background and border of navigation overflow 
	/// button images.
	/// </summary>
	/// <remarks>
	/// <p class="body">The NavigationOverflowButtonImageUIElement is contained by the <see cref="NavigationOverflowButtonUIElement"/>.</p>
	/// </remarks>
	public class NavigationOverflowButtonImageUIElement : ImageUIElement
	{
		#region Constructors
		/// <summary>
		/// Constructor method
		/// </summary>
		public NavigationOverflowButtonImageUIElement(UIElement parent, Image image)
			: base(parent, image)
		{

		}
		#endregion
		#region Base Class Overrides

		#region BorderSides

		/// <summary>
		/// Returns the sides of the element that have a border.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				return Border3DSide.All;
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
				if ( this.ExplorerBar.IsViewStyleXP )
					return UIElementBorderStyle.Solid;

				return UIElementBorderStyle.None;

			}
		}
		#endregion  // BorderStyle

		#region DrawBackColor

        /// <summary>
        /// Draws the back color of the element
        /// </summary>
        /// <param name="drawParams"></param>
        protected override void DrawBackColor(ref UIElementDrawParams drawParams)
        {
			// we want to draw the back color with a brush prepared in the draw params
			if ( this.ExplorerBar.IsViewStyleXP && 
				this.NavigationOverflowButtonUIElement != null && 
				this.NavigationOverflowButtonUIElement.IsMouseOver )
			{
				drawParams.Graphics.FillRectangle(drawParams.BackBrush, this.Rect);
				return;
			}


            base.DrawBackColor(ref drawParams);
        }
		#endregion // DrawBackColor

		#region DrawBorders

		/// <summary>
		/// Draws the borders of the element.
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawBorders(ref UIElementDrawParams drawParams)
		{
			// The borders are only drawn when the mouse is over the parent element
			if ( this.ExplorerBar.IsViewStyleOffice2000 || this.ExplorerBar.IsViewStyleXP )
			{
				if ( this.NavigationOverflowButtonUIElement != null && 
					this.NavigationOverflowButtonUIElement.IsMouseOver )
				{
					base.DrawBorders( ref drawParams );
				}
				return;
			}
		}
		#endregion // DrawBorders

		#region InitAppearance

		/// <summary>
		/// Populates the AppearanceData object that is passed in by resolving the appearance of the element.
		/// </summary>
		/// <param name="appearance">AppearanceData object that should be populated with the property values of the Appearance object of this UIElement.</param>
		/// <param name="requestedProps">Specifies the AppearanceData properties that should be resolved.</param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{

			// In the XP view style, a hovered button gets a highlight border, and its back color
			// depends on whether the left button is currently held down.
			if ( this.ExplorerBar.IsViewStyleXP && 
				this.NavigationOverflowButtonUIElement.IsMouseOver )
			{
				UltraExplorerBarUtility.SetAppearanceColor( ref appearance, ref requestedProps, 
					AppearancePropFlags.BorderColor, XPItemColor.HighlightBorder );

				if ( ( Control.MouseButtons & MouseButtons.Left ) == MouseButtons.Left )
				{
					UltraExplorerBarUtility.SetAppearanceColor( ref appearance, ref requestedProps, 
						AppearancePropFlags.BackColor, XPItemColor.HighlightMouseDown );
				}
				else
				{
					UltraExplorerBarUtility.SetAppearanceColor( ref appearance, ref requestedProps, 
						AppearancePropFlags.BackColor, XPItemColor.HighlightMouseOver );
				}
			}

			return;
		}

		#endregion  // InitAppearance

		#endregion // Base Class Overrides

		#region Properties

		/// <summary>
		/// Returns the <see cref="UltraExplorerBar"/> that this element belongs to.
		/// </summary>
		public UltraExplorerBar ExplorerBar
		{
			get { return this.Control as UltraExplorerBar; }
		}

		/// <summary>
		/// Retrieves the group associated with the element.
		/// </summary>
		public UltraExplorerBarGroup Group
		{
			get { return this.PrimaryContext as UltraExplorerBarGroup; }
		}

		internal NavigationOverflowButtonUIElement NavigationOverflowButtonUIElement
		{
			get { return this.Parent as NavigationOverflowButtonUIElement; }
		}
		#endregion // Properties

	}
	#endregion // NavigationOverflowButtonImageUIElement

	#region NavigationOverflowQuickCustomizeButtonUIElement

	/// <summary>
	/// UI element that represents the navigation overflow quick customize button.
	/// </summary>
	public class NavigationOverflowQuickCustomizeButtonUIElement : NavigationOverflowButtonUIElement
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent"></param>
		public NavigationOverflowQuickCustomizeButtonUIElement( UIElement parent ) : base( parent, null )
		{
		}

		#endregion // Constructor

		#region Bae Class Overridden Members

		#region DrawsFocusRect

		/// <summary>
		/// Gets a value indicating whether the element has requirements to draw the focus rectangle.
		/// </summary>
		protected override bool DrawsFocusRect
		{
			get 
			{
				if ( null == this.ExplorerBar )
					return false;

				// This button's focus rect follows the explorer bar's active quick customize flag
				// rather than the active group.
				if ( this.ExplorerBar.IsQuickCustomizeButtonActive )
					return true;
                
				return false;
			}
		}

		#endregion // DrawsFocusRect

		#region InitAppearance

		/// <summary>
		/// Populates the AppearanceData object that is passed in by resolving the appearance of the element.
		/// </summary>
		/// <param name="appearance">AppearanceData object that should be populated with the property values of the Appearance object of this UIElement.</param>
		/// <param name="requestedProps">Specifies the AppearanceData properties that should be resolved.</param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			this.ExplorerBar.ResolveNavigationOverflowQuickCustomizeButtonAppearance( 
				ref appearance, ref requestedProps, this.IsMouseOver );
		}

		#endregion  // InitAppearance

		#region OnClick

		/// <summary>
		/// Called after a mouse up on the element. This method is called only if both a mouse down
		/// and a mouse up occurred on the element.
		/// </summary>
		protected override void OnClick()
		{
			this.ExplorerBar.ShowNavigationOverflowButtonAreaQuickCustomizeMenu( );
		}

		#endregion // OnClick

		#region OnMouseDown

		/// <summary>
		/// Called when the the mouse's button is pressed down while over this item.
		/// </summary>
		protected override bool OnMouseDown(MouseEventArgs e, 
			bool adjustableArea, ref UIElement captureMouseForElement)
		{
			// The active flag is set before the base handler runs, which then captures the mouse
			// and repaints the pressed look.
			if ( ( MouseButtons.Left == ( e.Button & MouseButtons.Left ) ) )
                this.ExplorerBar.IsQuickCustomizeButtonActive = true;

			return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
		}

		#endregion // OnMouseDown
		
		#region OnMouseUp

		/// <summary>
		/// Called when the the mouse's button is released while over this item.
		/// </summary>
		protected override bool OnMouseUp(MouseEventArgs e)
		{
			// A right release is consumed without a context menu, since this button has no group
			// to show one for.
			if ((MouseButtons.Right == (e.Button & MouseButtons.Right))
				&& !this.ExplorerBar.IsDesignMode)
			{				
				return true;
			}

			return base.OnMouseUp(e);
		}

		#endregion // OnMouseUp

		#region UIRole

		/// <summary>
		/// Gets the <see cref="Infragistics.Win.AppStyling.UIRole"/> for the element.
		/// </summary>
		public override UIRole UIRole
		{
			get { return StyleUtils.GetRole( this.ExplorerBar, StyleUtils.Role.NavigationOverflowQuickCustomizeButton ); }
		}
		#endregion // UIRole

		#endregion // Bae Class Overridden Members

		#region Properties

		#region HasAssociatedGroup

		internal override bool HasAssociatedGroup
		{
			get { return false; }
		}
		#endregion // HasAssociatedGroup

		#endregion // Properties

		#region UIAutomation Extensions  
		#region IsAccessibleElement

		/// <summary>
		/// Returns true
		/// </summary>
		public override bool IsAccessibleElement
		{
			get
			{
				return true;
			}
		}

		#endregion // IsAccessibleElement

		#region AccessibilityInstance

		/// <summary>
		/// Returns the element's AccessibleObject.
		/// </summary>
		public override System.Windows.Forms.AccessibleObject AccessibilityInstance
		{
			get
			{
				if ( null == this.ExplorerBar )
					return null;

				return this.ExplorerBar.QuickCustomizeButtonAccessibleObject;
			}
		}

		#endregion

		#region IUIAutomationEvent Members

		#region UIAutomationProvider

		/// <summary>
		/// Returns the provider for this element.
		/// </summary>
		public override System.Windows.Automation.Provider.IRawElementProviderFragment UIAutomationProvider
		{
			get
			{
				return this.CreateUIAutomationProvider();
			}
		}

		#region CreateUIAutomationProvider
      
		/// <summary>
		/// Creates the provider for this element.
		/// </summary>
		protected override System.Windows.Automation.Provider.IRawElementProviderFragment CreateUIAutomationProvider()
		{
			var configureButtonsProvider = ((UltraExplorerBar.UltraExplorerBarUIAProviderStub)Utilities.GetStub(this.ExplorerBar.UIAutomationProvider)).GetConfigureButtonsUiaProviderStub();

			return ((Infragistics.Win.UIAutomation.Stubs.FragmentUIAProviderStub)configureButtonsProvider).Provider;
		}
		#endregion // CreateUIAutomationProvider
		#endregion // UIAutomationProvider

		#region IsUiaElement

		/// <summary>
		/// Determines if this element is a IUIAutomation element.
		/// </summary>
		public override bool IsUiaElement
		{
			get
			{
				return true;
			}
		}
		#endregion // IsUiaElement

		#endregion // IUIAutomationEvent Members

		#endregion //UIAutomationExtensions
	}

	#endregion // NavigationOverflowQuickCustomizeButtonUIElement

    #region NavigationPaneExpansionButtonUIElement

    /// <summary>
    /// An element responsible for drawing the expansion button for the navigation pane area of an outlook group.
    /// </summary>
    public class NavigationPaneExpansionButtonUIElement : ButtonUIElement, IToolTipItem
    {
        #region Private Members

        private bool expanded;

        #endregion // Private Members

        #region Constructor
        /// <summary>
        /// Initializes a new <see cref="NavigationPaneExpansionButtonUIElement"/>
        /// </summary>
        /// <param name="parent">The parent element</param>
        /// <param name="expanded">Indicates if the navigation area is currently expanded</param>
        public NavigationPaneExpansionButtonUIElement(UltraExplorerBarGroupHeaderUIElement parent, bool expanded)
            : base(parent) 
        {
            this.Initialize(expanded);
        }
        #endregion //Constructor

        #region Constants
        /// <summary>
        /// The ideal size of the button
        /// </summary>
        public static readonly Size ElementSize = new Size(96, 96);

        /// <summary>
        /// Intial size of the image for the 100% case specified from unit test.
        /// </summary>
        public static readonly Size DefaultImageSize = new Size(24, 24);

        /// <summary>
        /// Intial offset of the image bounds y for the 100% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_Y_100 = 4;

        /// <summary>
        /// Intial offset of the image bounds y for the 150% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_Y_150 = 14;

        /// <summary>
        /// Intial offset of the image bounds y for the 200% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_Y_200 = 20;

        /// <summary>
        /// Intial offset of the image bounds y for the 250% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_Y_250 = 26;

        /// <summary>
        /// Intial offset of the image bounds x for the 100% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_X_100 = 6;       
        
        /// <summary>
        /// Intial offset of the image bounds x for the 150% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_X_150 = 7;

        /// <summary>
        /// Intial offset of the image bounds x for the 200% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_X_200 = 10;

        /// <summary>
        /// Intial offset of the image bounds x for the 250% case specified from unit test.
        /// </summary>
        public static readonly int OFFSET_IMAGE_RECT_X_250 = 12;

        /// <summary>
        /// Scale factor of the image for the 100% case specified from unit test.
        /// </summary>
        public static readonly double IMAGE_SCALE_FACTOR_100 = 0.8;

        /// <summary>
        /// Scale factor of the image for the 150% case specified from unit test.
        /// </summary>
        public static readonly double IMAGE_SCALE_FACTOR_150 = 0.7;

        /// <summary>
        /// Scale factor of the image for the 200% case specified from unit test.
        /// </summary>
        public static readonly double IMAGE_SCALE_FACTOR_200 = 0.75;

        /// <summary>
        /// Scale factor of the image for the 250% case specified from unit test.
        /// </summary>
        public static readonly double IMAGE_SCALE_FACTOR_250 = 0.75;
        #endregion //Constants

        #region Methods
        #region Initialize
        /// <summary>
        /// Initializes the element with the expanded state of the navigation pane.
        /// </summary>
        /// <param name="expanded">Indicates if the navigation area is currently expanded</param>
        public void Initialize(bool expanded)
        {
            this.expanded = expanded;
            UltraExplorerBar explorerBar = this.ExplorerBar;

            // Without an explorer bar the button is disabled, so OnClick ignores it.
            this.Enabled = explorerBar != null ? explorerBar.Enabled : false;

            this.ToolTipItem = this;
        }
        #endregion //Initialize

        #region DrawForeground
        /// <summary>
        /// Draws the element foreground
        /// </summary>
        /// <param name="drawParams">Element draw parameters</param>
        protected override void DrawForeground(ref UIElementDrawParams drawParams)
        {
            base.DrawForeground(ref drawParams);
        }
        #endregion //DrawForeground

        #region InitAppearance
        /// <summary>
        /// Populates the AppearanceData object that is passed in by resolving the appearance of the element.
        /// </summary>
        /// <param name="appearance">AppearanceData object that should be populated with the property values of the Appearance object of this UIElement.</param>
        /// <param name="requestedProps">Specifies the AppearanceData properties that should be resolved.</param>
        protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
        {
            // Requested properties are limited to the set this button uses before group
            // resolution, so the caller's flags are narrowed too.
            requestedProps = requestedProps & ApplicableAppearanceProperties;

            UltraExplorerBarGroup group = this.GetContext(typeof(UltraExplorerBarGroup)) as UltraExplorerBarGroup;

            if (group != null)
                group.ResolveNavigationPaneExpansionButtonAppearance(ref appearance, ref requestedProps, this.State);
        }
        #endregion //InitAppearance

        #region PositionChildElements
        /// <summary>
        /// Adds elements to the children collection and apply their rendering logics
        /// </summary>
        protected override void PositionChildElements()
        {
            bool isDefaultImage = false;
            Color foreColor = Color.Empty;
            Image image = this.GetImage(out isDefaultImage, out foreColor);

            if (image != null)
            {
                Rectangle rectInBorders = this.RectInsideBorders;
                UIElementsCollection oldChildElements = this.ChildElements;
                base.childElementsCollection = null;

                UltraExplorerBar explorerBar = this.ExplorerBar;
                ImageUIElement imageElement = UIElement.ExtractExistingElement(oldChildElements,
                    typeof(ImageUIElement), true) as ImageUIElement;

                if (imageElement != null)
                    imageElement.Image = image;
                else
                    imageElement = new ImageUIElement(this, image);

                imageElement.Scaled = true;

                // clear any color maps - we won't know what the default image 
                // may be but we assume that it is colored near the appropriate color.
                imageElement.ColorMaps = null;

                if (isDefaultImage == false)
                {
                    Color imageTransparentColor = explorerBar != null ? explorerBar.ImageTransparentColor : Color.Transparent;
                    UltraExplorerBarUtility.ApplyTransparentColor(imageElement, imageTransparentColor);
                }
                else
                {
                    UltraExplorerBarUtility.MapColor(imageElement, Color.Black, foreColor);
                }

                // get the possible size
                Size tmpImageSize = this.ImageSize;
                double imageScaleFactor = this.GetImageScaleFactor();

                // Each dimension is the smaller of the scaled inner size and the scaled default
                // size. At a factor of 1.0 with a scale factor of 0.8, a 24 pixel image becomes 19
                // (24 x 0.8 = 19.2, truncated).
                tmpImageSize.Width = Math.Min( 
                    (int)(rectInBorders.Width * DrawUtility.ScalingDpiFactor * imageScaleFactor), 
                    (int)(tmpImageSize.Width * DrawUtility.ScalingDpiFactor * imageScaleFactor));

                tmpImageSize.Height = Math.Min(
                    (int)(rectInBorders.Height * DrawUtility.ScalingDpiFactor * imageScaleFactor), 
                    (int)(tmpImageSize.Height * DrawUtility.ScalingDpiFactor * imageScaleFactor));

                Rectangle tempRect = rectInBorders;
                tempRect.Size = tmpImageSize;

                int offsetX = this.GetImageOffsetX();

                // X is based on half the parent control's width, less half the inner rect's X and
                // the DPI offset. With a 200-wide control, an X of 0 and an offset of 6, X is 94.
                tempRect.X = this.Parent.Control.Size.Width / 2 - tempRect.X / 2 - offsetX;
                
                // The two halves cancel, so the vertical shift equals only the DPI-dependent Y
                // offset.
                int offsetY = rectInBorders.Height / 2 - rectInBorders.Height / 2
                    + this.GetImageOffsetY();

                tempRect.Y += offsetY;

                tempRect.Location = new Point(tempRect.X, tempRect.Y);
                imageElement.Rect = tempRect;

                base.ChildElements.Add(imageElement);
            }
        }
        #endregion //PositionChildElements

        #region GetImageOffsetX
        private int GetImageOffsetX()
        {
            int offset = OFFSET_IMAGE_RECT_X_100;

            // The thresholds are checked from largest to smallest, so a factor of 2.2 uses the
            // 200% value and anything below 1.5 uses the 100% value.
            if (DrawUtility.ScalingDpiFactor >= 2.5)
                offset = OFFSET_IMAGE_RECT_X_250;
                                                         
            else if (DrawUtility.ScalingDpiFactor >= 2f)
                offset = OFFSET_IMAGE_RECT_X_200;
                                                        
            else if (DrawUtility.ScalingDpiFactor >= 1.5f)
                offset = OFFSET_IMAGE_RECT_X_150;

            return offset;
        }
        #endregion //GetImageOffsetX

        #region GetImageOffsetY
        private int GetImageOffsetY()
        {
            int offset = OFFSET_IMAGE_RECT_Y_100;

            if (DrawUtility.ScalingDpiFactor >= 2.5)
                offset = OFFSET_IMAGE_RECT_Y_250;
                                                         
            else if (DrawUtility.ScalingDpiFactor >= 2f)
                offset = OFFSET_IMAGE_RECT_Y_200;
                                                        
            else if (DrawUtility.ScalingDpiFactor >= 1.5f)
                offset = OFFSET_IMAGE_RECT_Y_150;

            return offset;
        }
        #endregion //GetImageOffsetY

        #region GetImageScaleFactor
        private double GetImageScaleFactor()
        {
            double imageScaleFactor = IMAGE_SCALE_FACTOR_100;

            if (DrawUtility.ScalingDpiFactor >= 2.5)
                imageScaleFactor = IMAGE_SCALE_FACTOR_250;
                                                         
            else if (DrawUtility.ScalingDpiFactor >= 2f)
                imageScaleFactor = IMAGE_SCALE_FACTOR_200;
                                                        
            else if (DrawUtility.ScalingDpiFactor >= 1.5f)
                imageScaleFactor = IMAGE_SCALE_FACTOR_150;

            return imageScaleFactor;
        }
        #endregion //GetImageScaleFactor

        #region OnClick
        /// <summary>
        /// Called when the element is clicked
        /// </summary>
        protected override void OnClick()
        {
            if (!this.Enabled)
                return;

            UltraExplorerBar explorerBar = this.ExplorerBar;

            if (explorerBar == null)
                return;

            // The click requests the opposite of the state captured at Initialize. The pane
            // manager applies it, and the element is expected to be reinitialized with the new
            // state.
            bool expand = !this.Expanded;

            explorerBar.NavigationPaneExpansionManager.ExpandNavigationPane(expand);
        }
        #endregion //OnClick

        #region GetImage
        /// <summary>
        /// Retrives the image to be displayed as well as the image's current forecolor (aka tintcolor in esentials).
        /// </summary>
        /// <param name="isDefaultImage"></param>
        /// <param name="foreColor"></param>
        /// <returns></returns>
        private Image GetImage(out bool isDefaultImage, out Color foreColor)
        {
            isDefaultImage = false;
            foreColor = Color.Empty;

            AppearanceData appearance = new AppearanceData();
            AppearancePropFlags flags = AppearancePropFlags.Image |
                AppearancePropFlags.ForeColor | 
                AppearancePropFlags.ForeColorDisabled;

            this.InitAppearance(ref appearance, ref flags);

            // An appearance image is used as is. Only the default image reports a fore color, and
            // that color is the disabled one when the button is disabled.
            if (appearance.Image is Image)
                return appearance.Image as Image;

            // we're dealing with the default image
            isDefaultImage = true;
            foreColor = this.Enabled ? appearance.ForeColor : appearance.ForeColorDisabled;

            UltraExplorerBar explorerBar = this.ExplorerBar;
            Bitmap image = null;

            if (explorerBar != null)
                image = explorerBar.GetNavigationPaneExpansionButtonImage(this.Expanded);

            return image;
        }
        #endregion //GetImage

        #region CreateUIAutomationProvider

        /// <summary>
        /// Creates the provider for this element.
        /// </summary>
        protected override System.Windows.Automation.Provider.IRawElementProviderFragment CreateUIAutomationProvider()
        {
            var stub = (Utilities.GetStub(this.ExplorerBar.UIAutomationProvider) as UltraExplorerBar.UltraExplorerBarUIAProviderStub);

            if (stub != null)
                return stub.GetNavigationPaneExpansionButtonProviderStub().Provider;

            return base.CreateUIAutomationProvider();
        }

        #endregion // CreateUIAutomationProvider

        #region GetToolTipInfo
        ToolTipInfo IToolTipItem.GetToolTipInfo(Point mousePosition, UIElement element, UIElement previousToolTipElement, ToolTipInfo toolTipInfo)
        {
            string stringId = this.Expanded ?
                "NavigationPaneExpansionButton_ToolTipText_Collapse" :
                "NavigationPaneExpansionButton_ToolTipText_Expand";

            toolTipInfo.ToolTipText = Infragistics.Shared.SR.GetString(stringId);

            Point point = Control.MousePosition;
            // Offsetting by the cursor height places the tooltip just below the pointer.
            point.Offset(0, SystemInformation.CursorSize.Height);
            toolTipInfo.Location = point;

            return toolTipInfo;
        }
        #endregion // GetToolTipInfo
        #endregion //Methods

        #region Properties

        #region ApplicableAppearanceProperties
        /// <summary>
        /// Returns the applicable appearance properties for the element.
        /// </summary>
        public static AppearancePropFlags ApplicableAppearanceProperties
        {
            get
            {
                return AppearancePropFlags.BackColor |
                    AppearancePropFlags.ForeColor |
                    AppearancePropFlags.BorderColor |
                    AppearancePropFlags.Image |
                    AppearancePropFlags.ForeColorDisabled |
                    AppearancePropFlags.BackColor2 |
                    AppearancePropFlags.BackGradientStyle |
                    AppearancePropFlags.BackColorDisabled |
                    AppearancePropFlags.BackColorDisabled2 |
                    AppearancePropFlags.BorderColor3DBase |
                    AppearancePropFlags.ImageBackground |
                    AppearancePropFlags.ThemedElementAlpha;
            }
        }
        #endregion //ApplicableAppearanceProperties

        #region ExplorerBar
        /// <summary>
        /// Returns the parent explorer bar control
        /// </summary>
        public UltraExplorerBar ExplorerBar
        {
            get { return this.Control as UltraExplorerBar; }
        }
        #endregion //ExplorerBar

        #region Expanded
        /// <summary>
        /// Returns a boolean value indicating if an expanded image should be used.
        /// </summary>
        public bool Expanded
        {
            get { return this.expanded; }
        }
        #endregion //Expanded

        #region ButtonStyle
        /// <summary>
        /// Overridden. Returns the button style of the button.
        /// </summary>
        public override UIElementButtonStyle ButtonStyle
        {
            get
            {
                UltraExplorerBar eb = this.ExplorerBar;
                if ( null == eb )
                    return UIElementButtonStyle.Office2003ToolbarButton;

                Infragistics.Win.AppStyling.ResolutionOrderInfo orderInfo = StyleUtils.GetResolutionOrder( eb );
                Infragistics.Win.AppStyling.UIRole role = StyleUtils.GetRole( eb, StyleUtils.Role.NavigationPaneExpansionButton );

                // An app style button style takes priority only when the style resolution order
                // uses the style. Otherwise the view style picks the look, and unlisted view
                // styles fall back to the Office 2003 toolbar button.
                UIElementButtonStyle defaultStyle = orderInfo.UseStyleBefore || orderInfo.UseStyleAfter
                    ? role.GetButtonStyle( null )
                    : UIElementButtonStyle.Default;

                if ( defaultStyle != UIElementButtonStyle.Default )
                    return defaultStyle;

                switch ( eb.ViewStyleResolved )
                {
                    case UltraExplorerBarViewStyle.Office2000:
                        return UIElementButtonStyle.Button3D;
                        
                    case UltraExplorerBarViewStyle.XP:
                        return UIElementButtonStyle.PopupSoftBorderless;

                    case UltraExplorerBarViewStyle.XPExplorerBar:
                        return UIElementButtonStyle.WindowsXPCommandButton;

                    case UltraExplorerBarViewStyle.VisualStudio2005:
                        return UIElementButtonStyle.VisualStudio2005Button;
				}

				return UIElementButtonStyle.Office2003ToolbarButton;
            }
        }
        #endregion //ButtonStyle

        #region State
        /// <summary>
        /// Returns the general state of the element
        /// </summary>
        public Infragistics.Win.AppStyling.RoleState State
        {
            get
            {
                // The state flags combine, so a hovered, pressed, expanded button reports all
                // three along with Normal.
                Infragistics.Win.AppStyling.RoleState state = Infragistics.Win.AppStyling.RoleState.Normal;

                if (this.IsHotTracked)
                    state |= Infragistics.Win.AppStyling.RoleState.HotTracked;

                if (this.IsPressed)
                    state |= Infragistics.Win.AppStyling.RoleState.Pressed;

                if (this.Expanded)
                   state |= Infragistics.Win.AppStyling.RoleState.Expanded;

                return state;
            }
        }
        #endregion //State

        #region UIRole
        /// <summary>
        /// Overridden. Returns the element's UI role
        /// </summary>
        public override Infragistics.Win.AppStyling.UIRole UIRole
        {
            get
            {
                return StyleUtils.GetRole(this.ExplorerBar, this.Expanded ? StyleUtils.Role.NavigationPaneExpansionButtonExpanded : StyleUtils.Role.NavigationPaneExpansionButton);
            }
        }
        #endregion //UIRole

        #region ImageSize
        /// <summary>
        /// Returns the size of the image to be displayed.
        /// </summary>
        public virtual Size ImageSize
        {
            get { return NavigationPaneExpansionButtonUIElement.DefaultImageSize; }
        }
        #endregion //ImageSize

        #endregion //Properties

        #region UIAutomation extensions

        #region IUIAutomationEvent Members

        #region UIAutomationProvider

        /// <summary>
        /// Returns the provider for this element.
        /// </summary>
        public override System.Windows.Automation.Provider.IRawElementProviderFragment UIAutomationProvider
        {
            get
            {
                return this.CreateUIAutomationProvider();
            }
        }

        #endregion // UIAutomationProvider

        #region IsUiaElement

        /// <summary>
        /// Returns true when the navigation pane expansion button is displayed in the Outlook navigation pane style.
        /// </summary>
        public override bool IsUiaElement
        {
            get
            {
                return this.ExplorerBar.IsOutlookNavigationPaneStyle && this.ExplorerBar.NavigationPaneExpansionButtonVisibleResolved;
            }
        }

        #endregion

        #endregion // IUIAutomationEvent Members

        #endregion // UIAutomation extensions
    }
    #endregion //NavigationPaneExpansionButtonUIElement

}
