/*
 * Event data for ProgressCompleted: either a bare failure flag, or the record id, source id and
 * URL of one finished upload. No constructor sets Error, so it has to be assigned separately.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public class UploadCompletedEventArgs : EventArgs
    {
        public UploadCompletedEventArgs()
        {
        }

        public UploadCompletedEventArgs(bool aHasFailure)
        {
            HasFailure = aHasFailure;
        }

        public UploadCompletedEventArgs(Guid aRecordId, Guid aSourceId, string aUrl, bool aHasFailure = false)
        {
            RecordId = aRecordId;
            SourceId = aSourceId;
            HasFailure = aHasFailure;
            Url = aUrl;
        }

        public Guid RecordId { get; set; }
        public Guid SourceId { get; set; }
        public bool HasFailure { get; set; }
        public string Url { get; set; }
        public Exception Error { get; set; }
    }
}
