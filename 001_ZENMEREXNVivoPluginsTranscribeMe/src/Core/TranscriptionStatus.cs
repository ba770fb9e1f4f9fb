/*
 * Status values a recording can report, numbered from the upload states (4–8) up to Completed (50)
 * and Cancelled (60); Unknown is -666, apart from the rest.
 */
namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public enum TranscriptionStatus
    {
        QueuedForUpload = 4,
        ErrorDuringUpload = 6,
        EmptyFile = 7,
        UploadInProgress = 8,
        ReadyForTranscription = 10,
        AwaitingPayment = 20,
        Queued = 30,
        ProcessingAudio = 35,
        ErrorProcessingAudio = 38,
        AudioNotProcessed = 39,
        InProgress = 40,
        Completed = 50,
        Cancelled = 60,
        Unknown = -666
    }
}
