/*
 * Holds the summary of one recording: id, name, creation time, duration, and a status with a
 * localized message.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public class SimpleRecordingInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public DateTime DateCreated { get; set; }
        public double Duration { get; set; }
        public TranscriptionStatus Status { get; set; }
        public string LocalizedStatusMessage { get; set; }
    }
}
