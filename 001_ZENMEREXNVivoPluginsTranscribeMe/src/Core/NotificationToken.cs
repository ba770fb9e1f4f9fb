/*
 * Implements the notification token with plain auto-properties that both the caller and the
 * session read and write, while each On method raises its matching event with this token as the
 * sender.
 */
using System;
using ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core.Interfaces;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public class NotificationToken : INotificationToken
    {
        public event EventHandler<UploadProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<UploadCompletedEventArgs> ProgressCompleted;
        public event EventHandler<TranscriptionSubmittedEventArgs> TranscriptionSubmitted;

        /// <summary>
        /// Nothing in this class reads the flag, so acting on a cancellation is up to the code
        /// holding the token.
        /// </summary>
        public bool IsCancelled { get; set; }
        public string ErrorMessage { get; set; }
        public TranscribeMeError ErrorCode { get; set; }
        public Exception Exception { get; set; }

        public void OnProgressChanged(UploadProgressChangedEventArgs e)
        {
            // Raising only when a handler is attached avoids a NullReferenceException when nobody
            // subscribed; the other two On methods use the same guard.
            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }

        public void OnProgressCompleted(UploadCompletedEventArgs e)
        {
            if (ProgressCompleted != null)
            {
                ProgressCompleted(this, e);
            }
        }

        public void OnTranscriptionSubmitted(TranscriptionSubmittedEventArgs e)
        {
            if (TranscriptionSubmitted != null)
            {
                TranscriptionSubmitted(this, e);
            }
        }
    }
}
