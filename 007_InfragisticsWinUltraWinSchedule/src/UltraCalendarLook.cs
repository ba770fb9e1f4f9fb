#region Infragistics Source Cleanup Region

#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using System.Configuration;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;
using Infragistics;
using Infragistics.Shared;
using Infragistics.Win.UltraWinTabControl;

#endregion // Using directives

namespace Infragistics.Win.UltraWinSchedule
{
		#region UltraCalendarLook Class

	/// <summary>
	/// Object which provides a centralized source for UltraCalendarInfo appearances.
	/// </summary>
	public partial class UltraCalendarLook : System.ComponentModel.Component, IUltraLicensedComponent, System.Configuration.IPersistComponentSettings
	{
		// We need to define our own enum here since we are actually using our
		// appearances for these objects and not embedding them.
		//
		internal enum CalendarLookAppearanceIndex
		{
			/// <summary>
			/// Each value is the slot for one appearance this component keeps. The values run from
			/// 0 to 27 with no gaps or repeats, so the set can be held in a 28-slot array. Keep
			/// each existing number fixed and add any new appearance at the end.
			/// </summary>
			ActiveDay		= 0,
			AllDayEvent		= 1,
			AlternateMonth	= 2,
			AlternateMonthDay	= 3,
			AlternateMonthHeader = 4,
			Appointment		= 5,
			Day				= 6,
			DayOfWeekHeader	= 7,
			DayWithActivity	= 8,
			Holiday			= 9,
			Month			= 10,
			MonthHeader		= 11,
			Note			= 12,
			SelectedAppointment	= 13,
			SelectedDay		= 14,
			SelectedHoliday	= 15,
			SelectedNote	= 16,
			TrailingDay		= 17,
			/// <summary>
			/// MonthDay, Today and the later members follow the selection entries instead of
			/// sitting in alphabetical order. Sorting the names would change their numbers and move
			/// each appearance to another slot.
			/// </summary>
			MonthDay		= 18,
			Today			= 19,
			Week			= 20,
			WeekHeader		= 21,
			DayHeader		= 22,
			AlternateMonthDayHeader	= 23,
			TodayHeader		= 24,
			OwnerHeader		= 25,
			DayHeaderHotTracking = 26,
			WeekHeaderHotTracking = 27,
		}
	}

	#endregion // UltraCalendarLook Class

	#region CalendarLookConverter Class

	/// <summary>
	/// Type converter for the <see cref="UltraCalendarLook"/> class.
	/// </summary>
	[ EditorBrowsable(EditorBrowsableState.Never) ]
	public class CalendarLookConverter : ComponentConverter
	{
		#region Constructor
			
		/// <summary>
		/// Constructor for CalendarLookConverter
		/// </summary>
		public CalendarLookConverter() : base( typeof( UltraCalendarLook ) )
		{
		}

		#endregion Constructor
	
		#region GetPropertiesSupported
		/// <summary>
		/// Indicates whether this object supports properties.
		/// </summary>
		/// <param name="context">Where you are</param>
		/// <returns>True if object supports properties</returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context) 
		{
			// Returning false means property grids and the designer show no expandable child
			// properties for this component through this converter.
			return false;
		}
		#endregion GetPropertiesSupported
	}
	#endregion CalendarLookConverter Class
}

#endregion // Infragistics Source Cleanup Region
