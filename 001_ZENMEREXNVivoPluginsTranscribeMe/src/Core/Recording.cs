/*
 * Carries one media item through pricing, conversion and upload. It starts with a file location
 * and a source id. Settings such as language, turnaround, speaker count and the TranscribeMe
 * recording id are filled in later through setters.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public class Recording
    {
        /// <summary>
        /// The id passed here is stored as StreamSourceId; every other property keeps its default
        /// until set.
        /// </summary>
        public Recording(string aLocation, Guid anNvivoSourceId)
        {
            FileLocation = aLocation;
            StreamSourceId = anNvivoSourceId;
        }

        public string MediaOriginalFormat { get; set; }
        public double Duration { get; set; }
        public long ConvertedSize { get; set; }
        public string Language { get; set; }
        public TurnaroundTime TurnaroundTime { get; set; }
        public int SpeakerCount { get; set; }
        public Verbatim Verbatim { get; set; }
        public string PromoCode { get; set; }
        public decimal Quote { get; set; }
        public double UploadDuration { get; set; }
        public Guid TranscribeMeRecordingId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Format { get; set; }
        public string Accent { get; set; }
        public string FileLocation { get; set; }
        public Guid StreamSourceId { get; set; }
    }
}
