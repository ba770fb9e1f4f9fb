using System;
using Infragistics.Win.FormattedLinkLabel;

namespace Infragistics.Win.UltraWinToolbars
{
    #region RibbonCaptionUIElement
    /// <summary>
    /// Element representing a ribbon caption.
    /// </summary>
    public class RibbonCaptionUIElement : FormattedTextUIElement
    {
        #region UIA Provider

        #region RibbonCaptionUIElementUiaProviderStub
        /// <summary>
        /// A custom stub provider for the <see cref="RibbonCaptionUIElement"/>.
        /// </summary>
        public class RibbonCaptionUIElementUiaProviderStub : UIElementUIAProviderStub
        {
            #region Constructor

            internal RibbonCaptionUIElementUiaProviderStub( UIElement captionUIElement )
                : base( captionUIElement )
            {
            }

            #endregion // Constructor

            #region UIElementUIAProviderStub Overrides

            #region CreateAutomationId
            /// <summary>
            /// Creates the default AutomationId value associated with the <see cref="RibbonCaptionUIElement"/>. The default
            /// implementation ensures the element is named properly to indicate the purpose of the control.
            /// </summary>
            /// <returns>The Ribbon caption element has the automation Id "Caption".</returns>
            protected override string CreateAutomationId()
            {
                 // A fixed id lets automation clients find the caption without depending on its
                 // text, which changes with the form.
                 return "Caption";
            }
            #endregion // CreateAutomationId

            #region GetControlType
            /// <summary>
            /// Returns the ControlType value associated with the associated <see cref="RibbonCaptionUIElement"/>.
            /// </summary>
            /// <returns>Returns ControlType.TitleBar.</returns>
            public override System.Windows.Automation.ControlType GetControlType()
            {
                // Reported as a title bar so accessibility tools treat the ribbon caption like a
                // window caption.
                return System.Windows.Automation.ControlType.TitleBar;
            }
            #endregion // GetControlType

            #region GetIsKeyboardFocusable
            /// <summary>
            /// Determines if the <see cref="RibbonCaptionUIElement"/> receives keyboard focus on tabbing.
            /// </summary>
            /// <returns>Always false since it isn't an actual control that would have keyboard focus.</returns>
            protected override bool GetIsKeyboardFocusable()
            {
                // The caption is never a tab stop, so keyboard focus is not routed to it.
                return false;
            }
            #endregion // GetIsKeyboardFocusable

            #endregion // UIElementUIAProviderStub Overrides
        }
        #endregion // RibbonCaptionUIElementUiaProviderStub

        #region Overrides

        #region CreateUIAutomationProvider

        /// <summary>
        /// The factory method for creating the custom UIAutomation provider stub.
        /// </summary>
        /// <returns>A fragment stub for a Ribbon catpion label element.</returns>
        protected override System.Windows.Automation.Provider.IRawElementProviderFragment CreateUIAutomationProvider()
        {
            // The stub wraps this element; its Provider is what automation clients receive.
            return new RibbonCaptionUIElementUiaProviderStub( this ).Provider;
        }
        #endregion

        #endregion // Overrides

        #region Infrastructure

        #region IsUiaElement

        /// <summary>
        /// This element represents a RibbonCaption element in the RibbonControl and appears in the window title bar.
        /// </summary>
        public override bool IsUiaElement
        {
            get { return true; }
        }
        #endregion // IsUiaElement

        #endregion // Infrastructure

        #endregion // UIA Provider
     
		#region Constructor
		internal RibbonCaptionUIElement(RibbonCaptionAreaUIElement parent) 
			: base(parent)
		{
            // Captions stay on a single line, so a long title does not wrap into extra rows.
            this.WrapText = DefaultableBoolean.False;
        }
		#endregion Constructor

		#region Properties

		#region Ribbon

		private Ribbon Ribbon
		{
			get
			{
                return this.GetContext(typeof(Ribbon)) as Ribbon;
			}
		}

		#endregion Ribbon

		#endregion Properties

		#region Base Overrides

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
                // Call new method in the Ribbon class to resolve the
                // appearance for the caption element
                Infragistics.Win.AppearancePropFlags defaultRequestedProps =
                        Infragistics.Win.AppearancePropFlags.FontData |
                        Infragistics.Win.AppearancePropFlags.ForeColor;

                // Every render flag except font and fore colour.
                Infragistics.Win.AppearancePropFlags nonDefaultProps = AppearancePropFlags.AllRender ^ defaultRequestedProps;

                // Remembers which non-text properties the caller asked for, so they can be hidden
                // from the ribbon and restored afterwards.
                Infragistics.Win.AppearancePropFlags withheldProps = requestedProps & nonDefaultProps;

                requestedProps = requestedProps & ~withheldProps;
                // Here the ribbon can supply only font and fore colour, so the caption does not
                // draw the caption-area background a second time.
                ribbon.ResolveCaptionAreaAppearance(ref appearance, ref requestedProps);
                // Requests the withheld properties again so the base call still resolves them.
                requestedProps = requestedProps | withheldProps;
            }

			base.InitAppearance(ref appearance, ref requestedProps);

			// After resolution, alignment and font are cleared from the request so later resolvers
			// don't overwrite them.
			requestedProps = requestedProps & ~(AppearancePropFlags.TextHAlign | AppearancePropFlags.FontData);
		}
		#endregion InitAppearance

            #region PositionChildElements
            /// <summary>
            /// Positions child elements of this element.
            /// </summary>
            protected override void PositionChildElements()
            {
				Ribbon ribbon = this.Ribbon;

				// Set the Value property since it can becomme stale
				if (null != ribbon)
					this.Value = ribbon.CurrentCaptionValue;

                base.PositionChildElements();
            }
            #endregion //PositionChildElements

		#region GdiDrawStringFlags

        /// <summary>
        /// Gets the flags that determine how the text is drawn.
        /// </summary>
        protected override GdiDrawStringFlags GdiDrawStringFlags
		{
			get 
			{
                // The ribbon adjusts the default flags for caption drawing; this requires a ribbon
                // context.
                return this.Ribbon.GetGdiDrawStringFlagsForCaption(base.GdiDrawStringFlags);
			}
		}

		#endregion GdiDrawStringFlags

            #endregion // Base Overrides
    }
    #endregion // RibbonCaptionUIElement
}
