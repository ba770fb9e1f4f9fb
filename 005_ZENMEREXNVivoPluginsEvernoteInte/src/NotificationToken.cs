/*
 * Plain implementation of INotificationToken with auto-properties. A new instance starts
 * uncancelled, with Error at EvernoteError.Ok because that member has the value zero, a null
 * message and a zero wait duration.
 */
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core
{
    public class NotificationToken : INotificationToken
    {
        #region properties

        public bool IsCancelled
        {
            get;
            set;
        }

        public EvernoteError Error
        {
            get;
            set;
        }

        public string ErrorMesssage
        {
            get;
            set;
        }

        public int WaitDuration
        {
            get;
            set;
        }

        #endregion
    }
}
