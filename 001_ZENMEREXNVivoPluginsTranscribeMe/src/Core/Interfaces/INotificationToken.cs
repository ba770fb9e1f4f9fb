/*
 * Describes the object handed to session operations so the caller can cancel work, read back an
 * error message, code or exception, and receive upload-progress, completion and submission events
 * raised through the matching On methods.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core.Interfaces
{
    public interface INotificationToken
    {
        bool IsCancelled { get; set; }
        string ErrorMessage { get; set; }
        TranscribeMeError ErrorCode { get; set; }
        Exception Exception { get; set; }

        void OnProgressChanged(UploadProgressChangedEventArgs e);
        void OnProgressCompleted(UploadCompletedEventArgs e);
        void OnTranscriptionSubmitted(TranscriptionSubmittedEventArgs e);

        event EventHandler<TranscriptionSubmittedEventArgs> TranscriptionSubmitted;
        event EventHandler<UploadProgressChangedEventArgs> ProgressChanged;
        event EventHandler<UploadCompletedEventArgs> ProgressCompleted;
    }
}
