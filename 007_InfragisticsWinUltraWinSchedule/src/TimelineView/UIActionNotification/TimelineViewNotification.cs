/*
 * Declares two enumerations of named values, one public and one internal, with no behavior of
 * their own.
 */
namespace Infragistics.Win.UltraWinSchedule.TimelineView.UIActionNotification
{
    public enum TimelineViewAdjustableElementResizingPhase
    {
        /// <summary>
        /// As the first member, None has value zero, so it is the default for this enum.
        /// </summary>
        None,
        Beginning,
        Continuing,
        Canceling,
        Ending,
    }

    internal enum TimelineViewUINotification
    {
        ColumnResizing,
        ColumnResized,
        ColumnAutoSizing,
        ColumnAutoSized,
        KeyActionPerforming,
        KeyActionPerformed,
        RowResizing,
        RowResized,
        Scroll
    }
}
