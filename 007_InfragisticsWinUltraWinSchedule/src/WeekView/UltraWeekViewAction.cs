#region Using directives


#endregion // Using directives
namespace Infragistics.Win.UltraWinSchedule.WeekView
{
    #region UltraWeekViewAction enumeration

    /// <summary>
    /// Actions that can be triggered via <see cref="UltraWeekViewKeyActionMapping"/> objects added to the <see cref="UltraWeekView"/>.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// <p><b>See Also: </b><see cref="UltraWeekView"/>, <see cref="UltraWeekView.PerformAction"/>, 
    /// <see cref="UltraWeekView.State"/>, <see cref="UltraWeekViewKeyActionMappingCollection"/>, 
    /// <see cref="UltraWeekViewKeyActionMapping"/>, <see cref="UltraWeekViewState"/></p>
    /// </para>
    /// </remarks>
    public enum UltraWeekViewAction : int
    {
        //NOTE: zero is a reserved value for undefined and no action
		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.NextDay">
		/// Go to the next day.
		/// </summary>
        NextDay = 1,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.PreviousDay">
		/// Go to the previous day.
		/// </summary>
        PreviousDay = 2,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.DayToTheLeft">
		/// Change the pivot item to the next day to the left.
		/// </summary>
		DayToTheLeft = 3,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.DayToTheRight">
		/// Change the pivot item to the next day to the right.
		/// </summary>
		DayToTheRight = 4,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.LastDayInWeek">
		/// Go to the last day of the week.
		/// </summary>
        LastDayInWeek = 5,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.FirstDayInWeek">
		/// Go to the first day of the week.
		/// </summary>
        FirstDayInWeek = 6,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.NextActivityByTab">
		/// Go to the next activity.
		/// </summary>
        NextActivityByTab = 7,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.PreviousActivityByTab">
		/// Go to the previous activity.
		/// </summary>
        PreviousActivityByTab = 8,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.EnterEditMode">
		/// Start editing the activity text.
		/// </summary>
        EnterEditMode = 9,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.ExitEditModeAndSaveChanges">
		/// Exit editing an activity and save the changes made to the activity text.
		/// </summary>
        ExitEditModeAndSaveChanges = 10,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.ExitEditModeAndCancelChanges">
		/// Exit editing an activity and cancel any changes made to activity text.
		/// </summary>
        ExitEditModeAndCancelChanges = 11,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.ToggleDaySelection">
		/// Change the day selection in the <see cref="UltraWeekView"/>.
		/// </summary>
        ToggleDaySelection = 12,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.ScrollDownByLargeChange">
		/// Scroll down by large change.
		/// </summary>
        ScrollDownByLargeChange = 13,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.ScrollUpByLargeChange">
		/// Scroll up by large change.
		/// </summary>
        ScrollUpByLargeChange = 14,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.RemoveSelectedActivities">
		/// Remove the selected activities.
		/// </summary>
        RemoveSelectedActivities = 15,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.DisplayAppointmentDialog">
		/// Display the selected activity via the appointment dialog.
		/// </summary>
		DisplayAppointmentDialog = 16,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewAction.AddNewAppointment">
		/// Add new activity and display it via the appointment dialog.
		/// </summary>
		AddNewAppointment = 17,
    }

    #endregion // UltraWeekViewAction enumeration

    #region UltraWeekViewState enumeration

    /// <summary>
    /// Represents the possible states of the user interface.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// <p><b>See Also: </b><see cref="UltraWeekView.PerformAction"/>, <see cref="UltraWeekView"/>, 
    /// <see cref="UltraWeekView.State"/>, <see cref="UltraWeekViewKeyActionMappingCollection"/>, 
    /// <see cref="UltraWeekViewKeyActionMapping"/>, <see cref="UltraWeekViewAction"/></p>
    /// </para>
    /// </remarks>
    [System.Flags]
    public enum UltraWeekViewState : int
    {
        //NOTE: zero is a reserved value for 'no state'
		
		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewState.Day">
		/// In day state, which means the pivot item is a day, an activity, an activity spanning multiple days, 
        /// or an activity in all-day mode.
        /// </summary>
        Day = 1 << 0,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewState.DayFirst">
		/// The pivot item is the first week day.
		/// </summary>
        DayFirst = 1 << 1,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewState.DayLast">
		/// The pivot item is the last week day.
		/// </summary>
        DayLast = 1 << 2,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewState.ActivityInEditMode">
		/// An activity is in edit mode.
		/// </summary>
        ActivityInEditMode = 1 << 3,

        /// <summary Locale = "Enumeration/WeekView_UI_Action/UltraWeekViewState.PivotItemIsActivity">
        /// The pivot item is an activity.
        /// </summary>
        PivotItemIsActivity = 1 << 4,

		/// <summary Localize = "Enumerations/WeekView_UI_Action/UltraWeekViewState.PivotItemIsAppointment">
		/// The pivot item is a day.
		/// </summary>
		PivotItemIsDay = 1 << 5,

        /// <summary>
        /// The day is half height because it is above the activity area and the activity area is in
        /// compressed mode.
        /// </summary>
        DayIsHalfHeightOnTop = 1 << 6,

        /// <summary>
        /// The day is half height because it is below the activity area and the activity area is in
        /// compressed mode.
        /// </summary>
        DayIsHalfHeightOnBottom = 1 << 7,

        /// <summary Locale = "Enumeration/WeekView_UI_Action/UltraWeekViewState.SelectedAppointments">
        /// There are one or more selected schedule item objects.
        /// </summary>
        SelectedAppointments = 1 << 8,

        /// <summary Locale = "Enumeration/WeekView_UI_Action/UltraWeekViewState.NoSelectedAppointments">
        /// There are no selected schedule item objects.
        /// </summary>
        NoSelectedActivities = 1 << 9,

        /// <summary Locale="Enumeration/WeekView_UI_Action/UltraWeekViewState.AppointmentDialogAutoShownToEdit">
        /// The appointment dialog will be shown when an activity is edited and the user has either entered edit mode using the Enter key or
        /// some other means, e.g. double-clicking, triple-clicking, clicking within an selected activity.
        /// </summary>
        AutoAppointmentDialogEnabled = 1 << 10,

		/// <summary Locale="Enumeration/WeekView_UI_Action/UltraWeekViewState.ActivityLocked">
		/// The activity is locked.
		/// </summary>
		ActivityIsLocked = 1 << 11,

		/// <summary Locale="Enumeration/WeekView_UI_Action/UltraWeekViewState.NextDayIsInMinMaxRange">
		/// The next day is in the <see cref="WeekViewSettings.MinimumAvailableDate"/>/<see cref="WeekViewSettings.MaximumAvailableDate"/> range.
		/// </summary>
		NextDayIsInMinMaxRange = 1 << 12,

		/// <summary Locale="Enumeration/WeekView_UI_Action/UltraWeekViewState.PreviousDayIsInMinMaxRange">
		/// The previous day is in the <see cref="WeekViewSettings.MinimumAvailableDate"/>/<see cref="WeekViewSettings.MaximumAvailableDate"/> range.
		/// </summary>
		PreviousDayIsInMinMaxRange = 1 << 13,

		/// <summary Locale="Enumeration/WeekView_UI_Action/UltraWeekViewState.AppointmentInEditMode">
		/// An appointment is in edit mode.
		/// </summary>
		AppointmentInEditMode = 1 << 14,

		/// <summary Locale="Enumeration/WeekView_UI_Action/UltraWeekViewState.NoteInEditMode">
		/// A note is in edit mode.
		/// </summary>
		NoteInEditMode = 1 << 15,
    }

    #endregion // UltraWeekViewState enumerations
}
