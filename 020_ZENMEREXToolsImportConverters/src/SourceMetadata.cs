/*
 * Mutable data holder for one source: paths, name, capture and modification times, URL and flags.
 */
using System;

namespace ZENMEREX.Tools.ImportConverters
{
    public class SourceMetadata
    {
        public string Filepath { get; set; }
        public string Name { get; set; }
        public DateTime CaptureDatetime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string CaptureUrl { get; set; }
        public string ArchiveFilepath { get; set; }
        public bool HasAttachments { get; set; }

        public bool ExistsInProject { get; set; }

        public bool ConversionWarning { get; set; }

        public override string ToString()
        {
            // Uses CaptureUrl when present, else Name: Name "Report" with a null URL gives "Report
            // : " and then the capture time.
            return string.Format("{0} : {1}", string.IsNullOrEmpty(CaptureUrl) ? Name : CaptureUrl, CaptureDatetime);
        }
    }
}
