/*
 * Draws the glyph of a quick access toolbar's customize-menu tool and decides when its borders
 * show as active. DrawImage takes the manager's customize bitmap for the tool's toolbar. It remaps
 * black and white to the light and dark QAT glyph colors, taken from the Office 2013 color table
 * when the resolved style is Office2013 and from the Office 2007 table otherwise. It then draws
 * the bitmap centered at DPI-scaled size before the base drawing runs.
 */
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars.OM;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	#region QatCustomizeMenuToolUIElement

	/// <summary>
	/// UIElement for the <see cref="QatCustomizeMenuTool"/>.
	/// </summary>
	public class QatCustomizeMenuToolUIElement : SpecialPopupToolUIElement
	{
		#region Constructor
		internal QatCustomizeMenuToolUIElement( UIElement parent, QatCustomizeMenuTool tool )
			: base( parent, tool )
		{
		}
		#endregion Constructor

		internal override bool ActiveBorders
		{
			get
			{	
				UltraToolbarsManager manager = ToolbarsManager;

				// Since && binds tighter than ||, this is true when a manager exists, no tool is
				// being edited, and either the QAT holds capture with no active tool or no toolbar
				// holds capture.
				if ( manager != null && 
					manager.ToolBeingEdited == null &&
					( manager.ToolOwnerWithCapture is QuickAccessToolbar && manager.ActiveTool == null ||
					manager.ToolbarWithCapture == null ) )
					return true;

				return false;
			}
		}

		protected override void DrawImage( ref UIElementDrawParams drawParams )
		{
			UltraToolbarsManager manager = ToolbarsManager;

			if ( manager != null )
			{
				Image image = manager.GetCustomize2007Bitmap( ( (QatCustomizeMenuTool) this.Tool ).Toolbar );

				if ( image != null )
				{
					ToolbarStyle style = manager.StyleResolved; 

					using ( System.Drawing.Imaging.ImageAttributes attr 
						= new System.Drawing.Imaging.ImageAttributes(  ) )
					{
						System.Drawing.Imaging.ColorMap[] map = new System.Drawing.Imaging.ColorMap[2];
						map[0] = new System.Drawing.Imaging.ColorMap(  );
						map[0].OldColor = Color.Black;

						// Any style other than Office2013 falls through to the Office 2007 colors.
						if ( style == ToolbarStyle.Office2013 )
						{
							map[0].NewColor = Office2013ColorTable.Colors.RibbonQATGlyphLight;
						}
						else
						{
							map[0].NewColor = Office2007ColorTable.Colors.RibbonQATGlyphLight;
						}

						map[1] = new System.Drawing.Imaging.ColorMap(  );
						map[1].OldColor = Color.White;

						if ( style == ToolbarStyle.Office2013 )
						{
							map[1].NewColor = Office2013ColorTable.Colors.RibbonQATGlyphDark;
						}
						else
						{
							map[1].NewColor = Office2007ColorTable.Colors.RibbonQATGlyphDark;
						}

						attr.SetRemapTable( map );

						Rectangle rect = this.Rect;
						Size sz = DrawUtility.ScaledDpiSize( image.Size );
						// For example, a 22x22 rect at (0,0) with a 16x16 scaled image gives a
						// destination of (3,3,16,16); odd leftovers round down by integer
						// division.
						Rectangle newRect = new Rectangle( rect.X + ( rect.Width - sz.Width ) / 2, rect.Y + ( rect.Height - sz.Height ) / 2, sz.Width, sz.Height );

						drawParams.DrawImage( image, newRect, true, attr );
					}
				}		
			}

			// The base drawing still runs after the custom draw, and also when there is no manager
			// or no image.
			base.DrawImage( ref drawParams );
		}
	}
	#endregion QatCustomizeMenuToolUIElement
}
