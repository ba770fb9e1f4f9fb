/*
 * Static helpers for the dock manager. Most of them wrap Windows Forms calls that can throw
 * SecurityException under partial trust. They assert UIPermission when
 * Infragistics.Win.Utilities.CanAssert allows it, and they return null or fall back to a native
 * window call when the managed call is refused. Two routines paint gripper patterns with pens
 * derived from a base color. GetTabChangeType turns property-change notifications into
 * TabManagerChangeType flags, following nested triggers. The rest lay out dialog buttons, read
 * weak references, measure a form's client offset and load embedded bitmaps.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security;
using System.Security.Permissions;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	/// <summary>
	/// Utilities
	/// </summary>
	public class Utilities
	{
		#region Constructor
		/// <summary>
		/// The private constructor keeps the class from being instantiated; every member is static.
		/// </summary>
		private Utilities()
		{
		}
		#endregion

		#region Methods

		#region Internal Methods

		#region ControlFromHandle
		/// <summary>
		/// Returns the managed Control that owns the handle, or null when the handle has no managed
		/// control or the security check fails. The assert applies only to this method's frame and
		/// lapses when it returns.
		/// </summary>
		internal static Control ControlFromHandle(IntPtr handle)
		{
			try
			{
				UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );
				if ( Infragistics.Win.Utilities.CanAssert )
					uiPerm.Assert();

				return Control.FromHandle( handle );
			}
			catch ( SecurityException )
			{
				return null;
			}
		}
		#endregion //ControlFromHandle

		#region DrawMac9Lines
		/// <summary>
		/// Draws right-to-left diagonal lines against a baseColor in a given Rectangle
		/// using reverse-video. Mimicks the look of a Mac 9 system title bar.
		/// </summary>
		/// <param name="g">Graphics to apply drawing to.</param>
		/// <param name="rect">Maximum drawing bounds.</param>
		/// <param name="baseColor">Color to lighten and darken when creating the reverse-video lines.</param>
		/// <param name="vertical">Whether to draw vertical or horizontal lines.</param>
		public static void DrawMac9Lines( Graphics g, Rectangle rect, Color baseColor, bool vertical )
		{
			// A zero-sized rectangle draws nothing; this also avoids creating pens that would
			// never be used.
			if ( rect.Width == 0 || rect.Height == 0 )
				return;

			// reverse-video colors
			Pen lightPen = new Pen( DrawUtility.LightLight( baseColor ) );
			Pen darkPen = new Pen( DrawUtility.DarkDark( baseColor ) );

			// determine line positions
			int start = vertical ? rect.Left : rect.Top;
			// Start and end are the first and one-past-last coordinate across the stripe
			// direction: columns when vertical, rows otherwise.
			int end = vertical ? rect.Right : rect.Bottom;

			// ensure there are even number of pixels
			if ( ( end - start ) % 2 != 0 )
				end--;

			// Correction makes the line at start use the light pen whatever its parity. Example:
			// Left 3, Width 5 gives start 3 and end 8, trimmed to 7. Correction is 1, so x 3 and 5
			// are light and x 4 and 6 are dark.
			int correction = start % 2;

			for ( int x = start; x < end; x++ )
			{
				bool isAltLine = ! ( x % 2 == correction );
				Pen p = isAltLine ? darkPen : lightPen;

				if ( vertical )
				{
					// Light lines run from the near edge to two pixels short of the far edge, and
					// dark lines are shifted one pixel inward. Each dark line is therefore offset
					// by one pixel from its light neighbour, which gives the staggered stripe.
					if ( isAltLine )
						g.DrawLine( p, x, rect.Top + 1, x, rect.Bottom - 1 );
					else
						g.DrawLine( p, x, rect.Top, x, rect.Bottom - 2 );
				}
				else
				{
					if ( isAltLine )
						g.DrawLine( p, rect.Left + 1, x, rect.Right - 1, x );
					else
						g.DrawLine( p, rect.Left, x, rect.Right - 2, x );
				}
			}

			// The pens are created per call and released here after the loop.
			lightPen.Dispose();
			darkPen.Dispose();
		}
		#endregion // DrawMac9Lines

		#region DrawVC6Lines
		/// <summary>
		/// Draws vertical or horizontal lines in a given Rectangle using the gripper pattern in Visual C++ 6.0
		/// </summary>
		/// <param name="g">Graphics to apply drawing to.</param>
		/// <param name="rect">Maximum drawing bounds.</param>
		/// <param name="baseColor">Color to lighten and darken when creating the reverse-video lines.</param>
		/// <param name="vertical">Whether to draw vertical or horizontal lines.</param>
		public static void DrawVC6Lines( Graphics g, Rectangle rect, Color baseColor, bool vertical )
		{
			if ( rect.Width == 0 || rect.Height == 0 )
				return;

			// After the shrink, Right and Bottom name the last pixel inside the original
			// rectangle, so lines drawn at Right and Bottom stay within bounds.
			rect.Width -= 1;
			rect.Height -= 1;

			// Don't draw a gripper if there's not enough vertical space
			if ( !vertical && rect.Height < 7 )
				return;

			// Don't draw a gripper if there's not enough horizontal space
			if ( vertical && rect.Width < 7 )
				return;

			// Create the gripper rec
			Rectangle gripperRect;
			if ( vertical )
			{
				// A vertical gripper spans the full height and is two pixels wide, so its outline
				// covers three columns; the horizontal case mirrors this.
				gripperRect = new Rectangle( rect.Left, rect.Top, 2, rect.Height );
			}
			else
			{
				gripperRect = new Rectangle( rect.Left, rect.Top, rect.Width, 2 );
			}

			// Position the gripper rec
			int position = vertical ? rect.Left + rect.Width / 2 : rect.Top + rect.Height / 2;
			// The two bars sit around the midpoint. Example: horizontal with Top 0 and Height 20
			// (19 after the shrink) puts the midpoint at row 9. The first bar's outline covers
			// rows 6 to 8, the second covers rows 10 to 12, and row 9 is left as the gap.
			if ( vertical )
				gripperRect.X = position - 3;
			else
				gripperRect.Y = position - 3;

			Pen light = new Pen( DrawUtility.LightLight( baseColor ) );
			// The highlight uses LightLight but the shadow uses Dark, not DarkDark as in
			// DrawMac9Lines.
			Pen dark = new Pen( DrawUtility.Dark( baseColor ) );

			// Draw the gripper
			g.DrawLine( light, gripperRect.Left, gripperRect.Top, gripperRect.Left, gripperRect.Bottom );
			// Light on the top and left edges and dark on the bottom and right edges give each bar
			// a raised bevel.
			g.DrawLine( dark, gripperRect.Right, gripperRect.Top, gripperRect.Right, gripperRect.Bottom );
			g.DrawLine( light, gripperRect.Left, gripperRect.Top, gripperRect.Right, gripperRect.Top );
			g.DrawLine( dark, gripperRect.Left, gripperRect.Bottom, gripperRect.Right, gripperRect.Bottom );

			// Draw the gripper shifted one pixel over
			if ( vertical )
				gripperRect.X = position + 1;
			else
				gripperRect.Y = position + 1;

			g.DrawLine( light, gripperRect.Left, gripperRect.Top, gripperRect.Left, gripperRect.Bottom );
			g.DrawLine( dark, gripperRect.Right, gripperRect.Top, gripperRect.Right, gripperRect.Bottom );
			g.DrawLine( light, gripperRect.Left, gripperRect.Top, gripperRect.Right, gripperRect.Top );
			g.DrawLine( dark, gripperRect.Left, gripperRect.Bottom, gripperRect.Right, gripperRect.Bottom );

			light.Dispose();
			dark.Dispose();
		}
		#endregion // DrawVC6Lines

		#region DockableWindow Helper Methods

		#region GetTabChangeType
		/// <summary>
		/// These are bit flags, so one change can ask for several actions at once. None (0) means
		/// nothing needs to happen.
		/// </summary>
		[Flags()]
		internal enum TabManagerChangeType
		{
			None = 0x00,
			Collection = 0x01,
			AllMetrics = 0x02,
			Invalidate = 0x04,
			Font = 0x08,
			PropertyCache = 0x10,
		}

		/// <summary>
		/// Maps a property id to the work the tab manager must do. Tab appearances and the settings
		/// objects request a full remeasure, repaint and font refresh. Layout and text properties
		/// request a remeasure and repaint. TabAreaAppearance and IsSelectedTab only repaint.
		/// TabWidth and Pinned request a collection rebuild and a repaint. ToolTipTab and any id
		/// not listed return None.
		/// </summary>
		internal static TabManagerChangeType GetTabChangeType(PropertyIds property)
		{
			switch ( property )
			{
				case PropertyIds.ActiveTabAppearance:
				case PropertyIds.HotTrackingTabAppearance:
				case PropertyIds.TabAppearance:
                case PropertyIds.Appearance:
                    case PropertyIds.SelectedTabAppearance:
					return TabManagerChangeType.AllMetrics | TabManagerChangeType.Invalidate | TabManagerChangeType.Font;
				case PropertyIds.Settings:
				case PropertyIds.DefaultPaneSettings:
				case PropertyIds.DefaultGroupSettings:
				case PropertyIds.GroupSettings:
					// whenever these change we need to force recalculating if the
					// specific default appearance objects exist on the owning
					// pane or group
					return TabManagerChangeType.AllMetrics | TabManagerChangeType.Invalidate | TabManagerChangeType.Font;
				case PropertyIds.TabAreaAppearance:
					return TabManagerChangeType.Invalidate;
				case PropertyIds.TabLocation:
				case PropertyIds.TabSizing:
				case PropertyIds.Closed:
				case PropertyIds.ShowCloseButton:
				case PropertyIds.ChildPaneStyle:
				case PropertyIds.Text:
				case PropertyIds.TextTab:
				case PropertyIds.Size:
				case PropertyIds.TabStyle:
				case PropertyIds.WindowStyle:
				case PropertyIds.CaptionStyle:
				case PropertyIds.IsMdiChild:
				case PropertyIds.CompressUnpinnedTabs:
				case PropertyIds.UnpinnedTabStyle:
				case PropertyIds.CloseButtonLocation:
					return TabManagerChangeType.AllMetrics | TabManagerChangeType.Invalidate;
				case PropertyIds.ToolTipTab:
					return TabManagerChangeType.None;
				case PropertyIds.IsSelectedTab:
					return TabManagerChangeType.Invalidate;
				case PropertyIds.TabWidth:
				case PropertyIds.Pinned:
					return TabManagerChangeType.Collection | TabManagerChangeType.Invalidate;
				case PropertyIds.CaptionLocation:
					return TabManagerChangeType.AllMetrics | TabManagerChangeType.Invalidate;
				default:
					return TabManagerChangeType.None;
			}
		}

		/// <summary>
		/// Resolves a change notification by its source. Settings objects and the two collections
		/// are mapped through their own property id, or recursively through the trigger when one
		/// exists. Appearance objects are checked more finely. Any other source, or a null info,
		/// returns None.
		/// </summary>
		internal static TabManagerChangeType GetTabChangeType(PropertyIds propertyChanged, Infragistics.Shared.PropChangeInfo propChangeInfo)
		{
			if ( null == propChangeInfo )
				return TabManagerChangeType.None;

			if (   propChangeInfo.Source is PaneSettings
				|| propChangeInfo.Source is GroupSettings
				|| propChangeInfo.Source is DockAreasCollection
				|| propChangeInfo.Source is DockablePanesCollection )
			{
				// A PropId of another enum type cannot be mapped to PropertyIds, so the change is
				// ignored.
				if ( !(propChangeInfo.PropId is PropertyIds) )
					return TabManagerChangeType.None;

				PropertyIds property = (PropertyIds)propChangeInfo.PropId;

				// With a trigger, the recursion keeps the outer property id and lets the nested
				// change choose the branch.
				if ( null == propChangeInfo.Trigger )
					return Utilities.GetTabChangeType( property );

				// fall through if there's a trigger
				return Utilities.GetTabChangeType( property, propChangeInfo.Trigger );
			}
			else if ( propChangeInfo.Source is Infragistics.Win.AppearanceBase )
			{
				// Check to see if this is a prop change on one of our known
				// Appearance objects
				switch ( propertyChanged )
				{
					// Only the tab appearance properties get the finer appearance analysis below.
					// A change on any other appearance is mapped through the property id alone.
					case PropertyIds.ActiveTabAppearance:
					case PropertyIds.HotTrackingTabAppearance:
					case PropertyIds.TabAppearance:
					case PropertyIds.SelectedTabAppearance:
						break;
					default:
						return Utilities.GetTabChangeType( propertyChanged );
				}

				// Font changes, including ones nested in triggers, need the Font flag so cached
				// font metrics are rebuilt.
				if ( Utilities.IsFontDataChange( propChangeInfo ) )
					return TabManagerChangeType.AllMetrics | TabManagerChangeType.Invalidate | TabManagerChangeType.Font;

				// Image and alignment changes affect tab measurements, so they force a remeasure;
				// other appearance changes only repaint.
				if ( propChangeInfo.PropId is Infragistics.Win.AppearancePropIds )
				{
					// certain props will always need to force a recalculate
					Infragistics.Win.AppearancePropIds appearanceId = (Infragistics.Win.AppearancePropIds)propChangeInfo.PropId;
					switch ( appearanceId )
					{
						case Infragistics.Win.AppearancePropIds.FontDataChanged:
						case Infragistics.Win.AppearancePropIds.Image:
						case Infragistics.Win.AppearancePropIds.ImageVAlign:
						case Infragistics.Win.AppearancePropIds.ImageHAlign:
						case Infragistics.Win.AppearancePropIds.TextHAlignAsString:
						case Infragistics.Win.AppearancePropIds.TextVAlignAsString:
							return TabManagerChangeType.AllMetrics | TabManagerChangeType.Invalidate;
					}
				}

				// default to invalidating (eg. BackColor, BackGradientStyle, etc.)
				return TabManagerChangeType.Invalidate;				
			}
			else
				return TabManagerChangeType.None;
		}

		/// <summary>
		/// Returns true when the PropId is a FontDataPropIds value, or an AppearancePropIds value
		/// of FontData or FontDataChanged. For an appearance source that carries a trigger, only
		/// the trigger chain is examined.
		/// </summary>
		private static bool IsFontDataChange( Infragistics.Shared.PropChangeInfo propChangeInfo )
		{
			if ( null == propChangeInfo )
				return false;

			if ( propChangeInfo.PropId is Infragistics.Win.FontDataPropIds )
				return true;

			if ( propChangeInfo.Source is Infragistics.Win.AppearanceBase )
			{
				if ( null != propChangeInfo.Trigger )
					return IsFontDataChange( propChangeInfo.Trigger );
			}

			if ( !( propChangeInfo.PropId is Infragistics.Win.AppearancePropIds ) )
				return false;

			Infragistics.Win.AppearancePropIds propId = (Infragistics.Win.AppearancePropIds)propChangeInfo.PropId;
			return propId == Infragistics.Win.AppearancePropIds.FontData || propId == Infragistics.Win.AppearancePropIds.FontDataChanged;
		}
		#endregion //GetTabChangeType

		#region IsWindowVisible
		/// <summary>
		/// A managed control is judged by its Visible property. A handle without a managed control,
		/// or one whose lookup was refused, is judged by the WS_VISIBLE bit in its native window
		/// style.
		/// </summary>
		internal static bool IsWindowVisible( IntPtr hwnd )
		{
			Control ctrl = ControlFromHandle( hwnd );

			if ( null != ctrl )
			{
				if ( !ctrl.Visible )
					return false;
			}
			else
			{
				IntPtr hwndStyle = NativeWindowMethods.GetWindowLong( hwnd, NativeWindowMethods.GWL_STYLE );
				if ( ! NativeWindowMethods.AreBitsPresent( hwndStyle, (int) NativeWindowMethods.WS_VISIBLE ) )
					return false;
			}

			return true;
		}
		#endregion // IsWindowVisible

		#region PositionDialogButtons

		/// <summary>
		/// Reads the shared button size from the localized resources under a fixed key and
		/// delegates the layout to the other overload.
		/// </summary>
		internal static void PositionDialogButtons( string buttonSizeResource, Button[] buttons )
		{
			Size buttonsSize = (Size)Infragistics.Shared.SR.GetObject( "DockControlsFormButtonSize" );

			Utilities.PositionDialogButtons( buttonsSize, buttons );
		}

        /// <summary>
        /// Packs the buttons in a row that grows leftward from the rightmost right edge, at the
        /// largest Top found. Array order runs from right to left, there are no gaps, and each
        /// button is resized. Example: Rights 300 and 220, Tops 10 and 12, size 75x23 gives
        /// (225,12) and then (150,12). A null or empty array changes nothing.
        /// </summary>
        internal static void PositionDialogButtons(Size size, Button[] buttons)
        {
            if (buttons == null || buttons.Length == 0)
            {
                return;
            }

            Point buttonPosition = Point.Empty;

            foreach (Button button in buttons)
            {
                if (button.Right > buttonPosition.X)
                {
                    buttonPosition.X = button.Right;
                }
                
                if (button.Top > buttonPosition.Y)
                {
                    buttonPosition.Y = button.Top;
                }
            }

            for (int i = 0; i < buttons.Length; i++)
            {
                Button button = buttons[i];
                button.Size = size;

                buttonPosition.Offset(-size.Width, 0);
                button.Location = buttonPosition;
            }
        }
		#endregion //PositionDialogButtons

		#region Set/GetActiveForm
		internal static void ActivateForm( Form form )
		{
			try
			{
				// When activation is refused, the fallback below needs a visible form with a
				// created handle, because both native calls use form.Handle.
				form.Activate();
			}
			catch ( System.Security.SecurityException )
			{
                // We should not be executing this code if the form is not visible
                if (form.Visible == false)
                    return;

                if (form.IsHandleCreated == false)
                    return;

				// OK.. we got a security exception while attemping to activate the form.
				// see if we can set focus to be the floating form itself.
				if ( form.IsMdiChild )
				{
					// what you have to do here is toggle the mdichild style between the parent
					// mdi client and the form
					MdiClient client = GetParent( form ) as MdiClient;
					if ( null != client )
					{
						try
						{
							// For an MDI child, WM_MDIACTIVATE is sent to the MdiClient that hosts
							// it. The fallback is skipped when the parent is not an MdiClient.
							NativeWindowMethods.SendMessageApi( client.Handle, NativeWindowMethods.WM_MDIACTIVATE, form.Handle, IntPtr.Zero );
						}
						catch ( System.Security.SecurityException )
						{
						}
					}
				}
				else
				{
					// otherwise, make the form the parent again.
					try
					{
						// A top-level form is brought forward with SetForegroundWindow. A refusal
						// here is swallowed, so activation may silently not happen.
						NativeWindowMethods.SetForegroundWindowApi( form.Handle );
					}
					catch ( System.Security.SecurityException )
					{
					}
				}
			}
		}

		/// <summary>
		/// Returns the application's active form, or null when the security check fails.
		/// </summary>
		internal static Form ActiveForm
		{
			get
			{
				try
				{
					UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );
					if ( Infragistics.Win.Utilities.CanAssert )
						uiPerm.Assert();

					return Form.ActiveForm;
				}
				catch ( SecurityException )
				{
					return null;
				}
			}
		}
		#endregion //Set/GetActiveForm

		#region FindForm
		/// <summary>
		/// Returns the form containing the control, or null when the security check refuses the
		/// call.
		/// </summary>
		internal static Form FindForm( Control control )
		{
			try
			{
				UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );
				if ( Infragistics.Win.Utilities.CanAssert )
					uiPerm.Assert();

				return control.FindForm();
			}
			catch ( SecurityException )
			{
				return null;
			}
		}
		#endregion //FindForm

		#region FocusControl
		/// <summary>
		/// If Focus is refused, the native SetFocus call is tried on focusable controls. The result
		/// comes from Focus when that succeeds, and otherwise from Focused after the fallback.
		/// </summary>
		internal static bool FocusControl( Control control )
		{
			try
			{
				return control.Focus();
			}
			catch ( System.Security.SecurityException )
			{
				try
				{
					if ( control.CanFocus )
						NativeWindowMethods.SetFocusApi( control.Handle );
				}
				catch ( System.Security.SecurityException )
				{
				}
			}

			return control.Focused;
		}
		#endregion //FocusControl

		#region GetContainerControl
		/// <summary>
		/// Returns the control's container, or null when the security check refuses the call.
		/// </summary>
		internal static IContainerControl GetContainerControl( Control control )
		{
			try
			{
				UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );

				if ( Infragistics.Win.Utilities.CanAssert )
					uiPerm.Assert();

				return control.GetContainerControl();
			}
			catch ( System.Security.SecurityException )
			{
				return null;
			}
		}
		#endregion //GetContainerControl

		#region GetOwner
		/// <summary>
		/// Returns the owner form, or null when the owner is unset or the lookup is refused.
		/// </summary>
		internal static Form GetOwner( Form form )
		{
			try
			{
				UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );

				if ( Infragistics.Win.Utilities.CanAssert )
					uiPerm.Assert();

				return form.Owner;
			}
			catch ( System.Security.SecurityException )
			{
				return null;
			}
		}
		#endregion //GetOwner

		#region GetMdiParent
		/// <summary>
		/// Returns null for a null form, for a form without an MDI parent, or when the lookup is
		/// refused.
		/// </summary>
		internal static Form GetMdiParent( Form form )
		{
			if ( form == null )
				return null;

			try
			{
				UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );

				if ( Infragistics.Win.Utilities.CanAssert )
					uiPerm.Assert();

				return form.MdiParent;
			}
			catch ( System.Security.SecurityException )
			{
				return null;
			}
		}
		#endregion //GetMdiParent

		#region GetParent
		/// <summary>
		/// Returns the parent, or null for a null control, a top-level control or a refused lookup.
		/// ActivateForm and GetClientAreaOffset rely on it.
		/// </summary>
		internal static Control GetParent( Control control )
		{
			if ( null == control )
				return null;

			try
			{
				UIPermission uiPerm = new UIPermission( UIPermissionWindow.AllWindows );

				if ( Infragistics.Win.Utilities.CanAssert )
					uiPerm.Assert();

				return control.Parent;
			}
			catch ( System.Security.SecurityException )
			{
				return null;
			}
		}
		#endregion //GetParent

		#region SetActiveControl
		/// <summary>
		/// Only a SecurityException is swallowed; any other exception from the setter reaches the
		/// caller.
		/// </summary>
		internal static void SetActiveControl( IContainerControl container, Control activeControl )
		{
			try
			{
				container.ActiveControl = activeControl;
			}
			catch ( System.Security.SecurityException )
			{
			}
		}
		#endregion //SetActiveControl

		#region SetCursorPosition
		/// <summary>
		/// If setting Cursor.Position is refused, the native SetCursorPos call moves the cursor
		/// instead; a refusal there leaves it where it was.
		/// </summary>
		internal static void SetCursorPosition( Point screenPosition )
		{
			try
			{
				Cursor.Position = screenPosition;
			}
			catch ( System.Security.SecurityException )
			{
				// ok.. this may screw up the window that had captured the
				// cursor, and the captured window might be in another
				// process.. but.. we have to try something
				try
				{
					NativeWindowMethods.SetCursorPosApi( screenPosition );
				}
				catch ( System.Security.SecurityException )
				{
				}
			}
		}
		#endregion //SetCursorPosition

		#region VerifyPermission
		/// <summary>
		/// Used to verify the specified permission (typically a derivative of CodeAccessPermission)
		/// and cause it to throw an exception if it doesn't have the required permission
		/// </summary>
		internal static void VerifyPermission( System.Security.IStackWalk permission )
		{
			// Demand skips the frame that calls it, so putting Demand in a helper makes the stack
			// walk start at this method. There it meets the Assert. When asserting is not allowed,
			// the full caller chain is checked, and a failure reaches the caller as a
			// SecurityException.
			if ( Infragistics.Win.Utilities.CanAssert )
				permission.Assert();

			Utilities.VerifyPermissionHelper( permission );
		}

		private static void VerifyPermissionHelper( System.Security.IStackWalk permission )
		{
			permission.Demand();
		}
		#endregion //VerifyPermission
  
		#endregion // DockableWindow Helper Methods

		#region GetWeakReferenceTarget
		/// <summary>
		/// Null or dead references yield null. Target can still return null if the object is
		/// collected after the IsAlive check, so callers must test the result.
		/// </summary>
		internal static object GetWeakReferenceTarget( System.WeakReference weakRef )
		{
			try
			{
				if ( null == weakRef || !weakRef.IsAlive )
					return null;
				return weakRef.Target;
			}
			catch ( System.InvalidOperationException )
			{
				return null;
			}
		}
		#endregion //GetWeakReferenceTarget

		#region GetClientAreaOffset

		/// <summary>
		/// Returns the distance, in screen pixels, from the form's outer top-left corner to its
		/// client-area origin (border plus caption). Bounds is parent-relative for a child form, so
		/// it is converted through the parent. Example: outer corner at screen (100,100) and client
		/// origin at (108,131) gives (8,31).
		/// </summary>
		internal static System.Drawing.Point GetClientAreaOffset( System.Windows.Forms.Form form )
		{
			System.Drawing.Point formScreenPoint = form.Bounds.Location;
			System.Drawing.Point formParentScreenPoint;

			System.Windows.Forms.Control parent = Utilities.GetParent( form );

			if ( parent == null )
				formParentScreenPoint = formScreenPoint;
			else
				formParentScreenPoint = parent.PointToScreen( formScreenPoint );

			System.Drawing.Point formClientAreaScreenPoint = form.PointToScreen( form.ClientRectangle.Location );

			return new System.Drawing.Point( formClientAreaScreenPoint.X - formParentScreenPoint.X, formClientAreaScreenPoint.Y - formParentScreenPoint.Y );
		}

		#endregion GetClientAreaOffset

        #region CreateImageFromResource
        internal static System.Drawing.Bitmap CreateImageFromResource(string imageResourceName)
		{
			Bitmap image = null;
			System.IO.Stream resourceStream = null;
			try
			{
				// The resource is looked up through the UltraDockManager type, so its name is
				// scoped by that type's namespace. A missing resource, a load failure or a
				// non-Bitmap image all give null.
				resourceStream = typeof(UltraDockManager).Module.Assembly.GetManifestResourceStream( typeof(UltraDockManager), imageResourceName );
				if ( resourceStream != null )
					image = Image.FromStream( resourceStream, true ) as Bitmap;

			}
			catch ( System.Exception )
			{
				image = null;
			}

			return image;
		}
		#endregion CreateImageFromResource

		#endregion // Internal Methods

		#endregion // Methods

		#region Properties
			
		#region Internal Properties

		#region IsClr1

		/// <summary>
		/// Computed once when the type initializes; it is true only when the running runtime's
		/// major version is 1.
		/// </summary>
		internal static readonly bool IsClr1 = ( System.Environment.Version.Major == 1 );

		#endregion //IsClr1

		#endregion // Internal Properties

		#endregion // Properties
	}
}
