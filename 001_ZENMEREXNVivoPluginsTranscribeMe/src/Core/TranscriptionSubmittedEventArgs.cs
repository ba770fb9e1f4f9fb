/*
 * Event data for TranscriptionSubmitted, carrying a Guid-to-Guid map of submitted recordings and a
 * failure flag; the parameterless constructor leaves the map null and HasFailure false.
 */
using System;
using System.Collections.Generic;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public class TranscriptionSubmittedEventArgs : EventArgs
    {
        public TranscriptionSubmittedEventArgs()
        {
        }

        public TranscriptionSubmittedEventArgs(Dictionary<Guid, Guid> aSubmittedRecordings, bool aHasFailure = false)
        {
            SubmittedRecordings = aSubmittedRecordings;
            HasFailure = aHasFailure;
        }

        public Dictionary<Guid, Guid> SubmittedRecordings { get; set; }

        public bool HasFailure { get; set; }
    }
}
