/*
 * Per-operation status: a cancellation flag, an EvernoteError code, error message text and a wait
 * duration.
 */
namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces
{
    public interface INotificationToken
    {
        bool IsCancelled { get; set; }
        EvernoteError Error { get; set; }
        string ErrorMesssage { get; set; }
        int WaitDuration { get; set; }
    }
}
