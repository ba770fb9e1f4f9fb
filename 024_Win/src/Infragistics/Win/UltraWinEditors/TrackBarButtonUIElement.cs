using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// A UI element of <see cref="TrackBarEmbeddableUIElement"/> that represents  the decrement and increment arrow buttons.
	/// </summary>
	public class TrackBarButtonUIElement : ScrollButtonUIElement
	{
		#region Private Members

		private TrackBarButtonType			buttonType;
        private const int DefaultAutoRepeatDelay = 100;
		#endregion //Private Members

        #region Constants
        /// <summary>
        /// A ScalingDpiFactor exactly equal to this draws the image at zoom 1.5.
        /// </summary>
        public const double BUTTON_ZOOM_FACTOR_SMALL = 1.5;
        /// <summary>
        /// Zoom used for every ScalingDpiFactor above BUTTON_ZOOM_FACTOR_SMALL.
        /// </summary>
        public const int BUTTON_ZOOM_FACTOR_LARGE = 2;
        #endregion Constants

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TrackBarButtonUIElement"/> class.
		/// </summary>
		/// <param name="buttonType">Buttontype (increment or decrement)</param>
		/// <param name="parent">Parent embeddable element.</param>
		public TrackBarButtonUIElement( TrackBarButtonType buttonType, TrackBarEmbeddableUIElement parent )
			: base( parent, ScrollButton.Down )
		{
			this.buttonType = buttonType;
			// Stores the button type as the element's context so the buttons under one parent can
			// be told apart.
			this.PrimaryContext = buttonType;
            // Interval for repeating the button's action while it is held down.
            AutoRepeatDelay = DefaultAutoRepeatDelay;
		}

		#endregion //Constructor

		#region Methods

        #region ButtonStyle

		/// <summary>
		/// Determines whether the button should be drawn flat or not.
		/// </summary>
		public override UIElementButtonStyle ButtonStyle
		{
			get
			{
                // If this is a netscape style, then return borderless. 
                // 
                TrackBarViewStyle viewStyleResolved = this.TrackBarEditor.ViewStyleResolved;
                // Netscape view styles are always borderless and ignore the owner's button style.
                if ( viewStyleResolved == TrackBarViewStyle.Netscape6 ||
                    viewStyleResolved == TrackBarViewStyle.Netscape7 )
                    return UIElementButtonStyle.Borderless;

				UIElementButtonStyle buttonStyle;
                TrackBarEmbeddableUIElement parent = (TrackBarEmbeddableUIElement)this.parentElement;
                // The owner's style wins when it supplies one. Otherwise the base style is used.
                return parent.Owner.GetButtonStyle( parent.OwnerContext, out buttonStyle ) ? buttonStyle : base.ButtonStyle;
			}
		}

        #endregion ButtonStyle

		#region DrawForeground
		/// <summary>
		/// Draws the foreground of the element
		/// </summary>
		protected override void DrawForeground(ref UIElementDrawParams drawParams)
		{
		}
		#endregion //DrawForeground

		#region DrawImage

		/// <summary>
		/// Performs the drawing of the images on the button
		/// </summary>
		protected override void DrawImage(ref UIElementDrawParams drawParams)
		{
			Image image = drawParams.AppearanceData.GetImage( null );

			if ( null != image )
			{
				// If the default image is used, remap its magenta color
				// to the fore color of the appearance.
				//
				ImageAttributes imageAttributes = null;

				// Only the default non-theme image is recolored. A custom image is drawn with null
				// attributes and keeps its own colors.
				if ( ((TrackBarEmbeddableUIElement)this.parentElement).IsDefaultNonThemeImage( image ) )
				{
					ColorMap colorMap = new ColorMap( );

					colorMap.OldColor = Color.Magenta;

					// The fore color depends on Enabled, so a disabled button's arrow takes the
					// disabled fore color.
					colorMap.NewColor = drawParams.AppearanceData.GetForeColor( this.Enabled  );

					imageAttributes = new ImageAttributes( );

					imageAttributes.SetRemapTable( new ColorMap[] { colorMap } );
				}

                // Instead of leaving a gap when the scaling is in the 125% - 150% range,
                // we should just scale up to the larger size to compensate for the space
                // that may be taken by the extra borders
                if (DrawUtility.ScalingDpiFactor == BUTTON_ZOOM_FACTOR_SMALL)
                    drawParams.DrawZoomedImage(image, this.Rect, imageAttributes, BUTTON_ZOOM_FACTOR_SMALL);

                //include 200% scaling in our calculations
                //the buttons are too small to show images if we dont use strechfactor
                else if(DrawUtility.ScalingDpiFactor > BUTTON_ZOOM_FACTOR_SMALL)
                    drawParams.DrawZoomedImage(image, this.Rect, imageAttributes, BUTTON_ZOOM_FACTOR_LARGE);
                else 
				    drawParams.DrawZoomedImage( image, this.Rect, imageAttributes, drawParams.ZoomFactor );
			}
		}
		#endregion //DrawImage

		#region DrawTheme
		/// <summary>
		/// Draws the theme specific information.
		/// </summary>
		/// <param name="drawParams">Contains the ui element draw information.</param>
		/// <returns>True if the theme was successfully drawn.</returns>
		protected override bool DrawTheme(ref UIElementDrawParams drawParams)
		{
			//Do Rect, not ControlRect, because this should be within the border
			bool retVal = Infragistics.Win.XPThemes.Button.DrawPushButton( ref drawParams, this.Rect, drawParams.InvalidRect, this.ButtonState, false );

			// Now draw the image on top
			// If the image it transparent then that means an image was not specified
			// and the default one will be used. 
			// The drawImage takes care of that.
			//
			this.DrawImage( ref drawParams );

			// This reflects only the themed push button. The image is drawn regardless of the
			// result.
			return retVal;
		}

		#endregion //DrawTheme

		#region InitAppearance

		/// <summary>
		/// Initializes the appearance structure.
		/// </summary>
		/// <param name="appearanceData">Appearance Data to be populated.
		/// Would include image, background, and more</param>
		/// <param name="requestedProps">Flags specifying values of which 
		/// properties are needed.</param>
		protected override void InitAppearance(ref AppearanceData appearanceData, 
			ref AppearancePropFlags requestedProps)
		{
            ((TrackBarEmbeddableUIElement)this.parentElement).ResolveButtonAppearance(ref appearanceData, ref requestedProps, this.ButtonState, this.UIRole, this.buttonType);

			// The parent resolves first, and the base then gets requestedProps as the parent left
			// it.
			base.InitAppearance( ref appearanceData, ref requestedProps );
		}

		#endregion //InitAppearance

		#region IsButtonStyleMouseActive
		/// <summary>
		/// Indicates whether the button is to be shown as mouse active when the mouse is over it.
		/// </summary>
		protected override bool IsButtonStyleMouseActive
		{
			get
			{
				// Always return true. Its up to the UIElementButtonStyle which determines whether
				// to show the button as mouse active or not.
				//
				return true;
			}
		}
		#endregion //IsButtonStyleMouseActive

		#region OnClick

		/// <summary>
		/// Called when the mouse is released after having been clicked on the ui 
		/// element (usually by left button) or after a key has gone up
		/// </summary>
		protected internal override void OnClick()
		{
			// The base runs even when the button is disabled. Only the trackbar action is skipped.
			base.OnClick();

            if ( this.Enabled )
            {
                // Actions only apply while the parent is the element being edited. OnMouseDown
                // forwards to the parent so that this holds during click-and-hold.
                if ( this.TrackBarEditor.ElementBeingEdited == this.parentElement )
                {
                    switch ( this.buttonType )
                    {
                        case TrackBarButtonType.Decrement:
					    {
                            this.TrackBarEditor.PerformAction( TrackBarAction.SmallDecrement, TrackBarActionSource.DecrementButton );
						    break;
					    }
                        case TrackBarButtonType.Increment:
					    {
                            this.TrackBarEditor.PerformAction( TrackBarAction.SmallIncrement, TrackBarActionSource.IncrementButton );
						    break;
					    }
                        case TrackBarButtonType.Maximum:
					    {
                            this.TrackBarEditor.PerformAction( TrackBarAction.Last, TrackBarActionSource.MaximumButton );
						    break;
					    }
                        case TrackBarButtonType.Minimum:
					    {
                            this.TrackBarEditor.PerformAction( TrackBarAction.First, TrackBarActionSource.MinimumButton );
						    break;
					    }
                    }
                }   
            }
		}

		/// <summary>
		/// Called when the left mouse button has been pressed on this object
		/// </summary>
        /// <param name="e">Mouse arguments</param>
		/// <param name="adjustableArea">indicates if the mouse is over an area that can be adjusted (XPSplitter)</param>
		/// <param name="captureMouseForElement">Deterimines whether this element should capture the mouse for its duration.</param>
		/// <returns>True if the item has been selected, false otherwise</returns>
		protected internal override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
            // By calling parentElement.OnMouseDown, we are making sure that editor gets into edit 
            // mode and sets the ElementBeingEdited. Otherwise, click/hold of the buttons don't work
            // right since the ElementBeingEdited won't be set till we release the mouse.
            // 
			parentElement.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			// Runs after the parent, so anything the base writes to captureMouseForElement
			// replaces the parent's value.
			return base.OnMouseDown(e, adjustableArea, ref captureMouseForElement);
		}

		#endregion //OnClick

		#region UIRole

		/// <summary>
		/// Returns the object that returns  the ui element role.
		/// </summary>
		/// <remarks>
		/// <p class="body">Note: The roles on these buttons are evaluated first and before the
		/// TrackBarNavigationButton role. If there are customizations to the TrackBarNavigationButton
		/// role using the theme editors, the TrackBarNavigationButton will be overrided by the
		/// role exposed by this element.</p>
		/// <p class="body">Base returns null.</p>
		/// </remarks>
		public override Infragistics.Win.AppStyling.UIRole UIRole
		{
			get
			{
                Orientation orientation = this.TrackBarEditor.Orientation;

                string role;

                // The role name depends on both button type and orientation. Any other button type
                // falls back to the generic TrackBarButton role.
                switch ( this.buttonType )
                {
                    case TrackBarButtonType.Decrement:
                        role = orientation == Orientation.Horizontal ? "TrackBarDecrementButtonHorizontal" : "TrackBarDecrementButtonVertical";
                        break;
                    case TrackBarButtonType.Increment:
                        role = orientation == Orientation.Horizontal ? "TrackBarIncrementButtonHorizontal" : "TrackBarIncrementButtonVertical";
                        break;
                    case TrackBarButtonType.Maximum:
                        role = orientation == Orientation.Horizontal ? "TrackBarMaxButtonHorizontal" : "TrackBarMaxButtonVertical";
                        break;
                    case TrackBarButtonType.Minimum:
                        role = orientation == Orientation.Horizontal ? "TrackBarMinButtonHorizontal" : "TrackBarMinButtonVertical";
                        break;
                    default:
                        role = "TrackBarButton";
                        break;
                }

                Infragistics.Win.AppStyling.ComponentRole componentRole = this.GetComponentRole();
                // With no component role there is no role at all, matching the null the remarks
                // describe for the base.
                if (componentRole == null)
					return null;

				return componentRole.GetRole(role);
			}
		}

		#endregion //UIRole

		#endregion //Methods

		#region Properties

		private TrackBarEditor TrackBarEditor
		{
			get
			{
				// The cast relies on the parent always being a TrackBarEmbeddableUIElement, which
				// the constructor's parameter type ensures.
				return ((TrackBarEmbeddableUIElement)this.parentElement).TrackBarEditor;
			}
		}

		#endregion //Properties
	}
}
