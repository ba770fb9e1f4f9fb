using System.Drawing;

namespace Infragistics.Win.UltraWinDock
{
	/// <summary>
	/// VS2008-specific docking indicator. 
	/// This version uses a transparency mask rather than a region because it can't use a region when the show border is enabled.
	/// </summary>
	internal class DockingIndicatorVS2008XPDefinition : DockingIndicatorVS2005Definition
	{
		#region Member Variables

		/// <summary>
		/// Created once when the type is initialised; with the protected constructor this is the
		/// only instance outside subclasses.
		/// </summary>
		private static readonly DockingIndicatorVS2008XPDefinition instance = new DockingIndicatorVS2008XPDefinition();

		#endregion Member Variables
		
		#region Constructor

		/// <summary>
		/// Non public constructor.
		/// </summary>
		protected DockingIndicatorVS2008XPDefinition() { }

		#endregion Constructor
		
		#region Properties

		#region CenterIndicatorHCenterPortionStart

		/// <summary>
		/// Returns the horizontal location where the center indicator's center portion image starts.
		/// </summary>
		protected override int CenterIndicatorHCenterPortionStart { get { return 30; } }

		#endregion CenterIndicatorHCenterPortionStart

		#region CenterIndicatorHImageEnd

		/// <summary>
		/// Returns the horizontal location where the center indicator's image ends.
		/// </summary>
		protected override int CenterIndicatorHImageEnd { get { return 89; } }

		#endregion CenterIndicatorHImageEnd

		#region CenterIndicatorHRightPortionStart

		/// <summary>
		/// Returns the horizontal location where the center indicator's right portion image starts.
		/// </summary>
		protected override int CenterIndicatorHRightPortionStart { get { return 59; } }

		#endregion CenterIndicatorHRightPortionStart

		#region CenterIndicatorVBottomPortionStart

		/// <summary>
		/// Returns the vertical location where the center indicator's bottom portion image starts.
		/// </summary>
		protected override int CenterIndicatorVBottomPortionStart { get { return 59; } }

		#endregion CenterIndicatorVBottomPortionStart

		#region CenterIndicatorVImageEnd

		/// <summary>
		/// Returns the vertical location where the center indicator's image ends.
		/// </summary>
		protected override int CenterIndicatorVImageEnd { get { return 89; } }

		#endregion CenterIndicatorVImageEnd

		#region CenterIndicatorVMiddlePortionStart

		/// <summary>
		/// Returns the vertical location where the center indicator's middle portion image starts.
		/// </summary>
		protected override int CenterIndicatorVMiddlePortionStart { get { return 30; } }

		#endregion CenterIndicatorVMiddlePortionStart

		#endregion Properties
		#region Methods

		#region Base Class Methods

		#region CreateDisplayImage

		/// <summary>
		/// Creates the appropriate display image for the specified indicator portion.
		/// </summary>
		/// <param name="portion">The <see cref="DockingIndicatorPortion"/> specifying the portion to display.</param>
		/// <param name="isActive">A boolean indicating if the portion should be displayed in an activated state.</param>
		/// <returns>An image suitable for displaying as the indicator.</returns>
		protected override Bitmap CreateDisplayImage(DockingIndicatorPortion portion, bool isActive)
		{
			// All five positions share one centre image, so the base image for these positions is
			// never used by this definition; any other portion falls through to the base class.
			switch (portion)
			{
				case DockingIndicatorPortion.Top:
				case DockingIndicatorPortion.Bottom:
				case DockingIndicatorPortion.Left:
				case DockingIndicatorPortion.Right:
				case DockingIndicatorPortion.Other:
					return Utilities.CreateImageFromResource("Graphics.DockingIndicator_Center_Normal_vs2008_XP.png");

				default:
					return base.CreateDisplayImage(portion, isActive);
			}
		}

		#endregion CreateDisplayImage

		#region CreateIndicatorRegion

		/// <summary>
		/// Creates the region to use for the indicator form.
		/// </summary>
		/// <param name="form">The <see cref="DockingIndicatorFormUntrusted"/> that owns the <see cref="Region"/>.</param>
		/// <returns>A drawing <see cref="Region"/> to use for the indicator form.</returns>
		public override Region CreateIndicatorRegion(DockingIndicatorFormUntrusted form)
		{
			// Only the centre indicator gets a region; the side indicators return null and stay
			// plain rectangles.
			if (form.Position != DockingIndicatorPosition.Center)
				return null;

			Bitmap bkImage = this.GetDisplayImage(form.Position);

			if (bkImage == null)
				return null;

			// Color.Empty as the transparent colour passed to the region builder, so the region
			// follows the centre bitmap's own outline instead of its bounding box.
			return ImageManager.CreateBitmapRegion(bkImage, Color.Empty);
		}

		#endregion CreateIndicatorRegion

		#region DrawAlphaMap

		/// <summary>
		/// Draws the alpha map to use as the indicator form's transparency mask.
		/// </summary>
		/// <param name="form">The <see cref="DockingIndicatorFormUntrusted"/> whose indicator portion will be drawn.</param>
		/// <param name="graphics">The <see cref="Graphics"/> object to use when drawing the alpha map.</param>
		public override void DrawAlphaMap(DockingIndicatorFormUntrusted form, Graphics graphics)
		{
			// The target is read before any drawing so both the side branch and the centre switch
			// use the same value.
			DockTarget dockTarget = this.GetDockTarget(form);

			// Since we are applying a transparency level to the form we need to make sure it is heavier then 50% 
			// so that the indicator portion shows up ok since the bitmaps are mostly black. We could also make
			// the bitmaps mostly white and then not fill the background however the current approach seems more efficient.
			graphics.Clear(Color.FromArgb(191, Color.Black));

			// Each side indicator is a single target, so the whole form goes fully opaque when its
			// target is hit and stays at the 191 background otherwise.
			if (form.Position != DockingIndicatorPosition.Center)
			{
				if (dockTarget != DockTarget.None)
					graphics.Clear(Color.Black);

				return;
			}

			// On the centre indicator only the cells for the hit target are painted solid black
			// (opaque), leaving the rest at the 191 alpha set by the first Clear.
			switch (dockTarget)
			{
				case DockTarget.None:
					break;

				case DockTarget.Left:
					// The centre image is cut into a 3x3 grid by the overridden boundaries:
					// columns at 0, 30, 59 and 89, rows at 0, 30, 59 and 89, so each arm is
					// roughly 29 or 30 pixels wide.
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Left, CenterIndicatorVPortion.Middle));
					break;

				case DockTarget.Right:
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Right, CenterIndicatorVPortion.Middle));
					break;

				case DockTarget.Top:
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Center, CenterIndicatorVPortion.Top));
					break;

				case DockTarget.Bottom:
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Center, CenterIndicatorVPortion.Bottom));
					break;

				// The tabbed target lights the four corners plus the middle cell, which is the
				// whole grid except the four side arms.
				case DockTarget.TabbedOrMdiChildren:
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Left, CenterIndicatorVPortion.Top));
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Left, CenterIndicatorVPortion.Bottom));
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Right, CenterIndicatorVPortion.Top));
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Right, CenterIndicatorVPortion.Bottom));
					graphics.FillRectangle(Brushes.Black, this.GetCenterIndictorPortionRect(CenterIndicatorHPortion.Center, CenterIndicatorVPortion.Middle));
					break;

				default:
					break;
			}
		}

		#endregion DrawAlphaMap

		#region SupportsTransparency

		/// <summary>
		/// Returns true if this definition implementation supports translucency.
		/// </summary>
		public override bool SupportsTransparency { get { return true; } }

		#endregion SupportsTransparency
		
		#endregion Base Class Methods

		#endregion Methods

		#region Public Methods and Properties

		#region Instance

		/// <summary>
		/// Returns the one and only instance of this plugin.
		/// </summary>
		public static DockingIndicatorVS2008XPDefinition Instance { get { return instance; } }

		#endregion //Instance

		#endregion Public Methods and Properties
	}
}
