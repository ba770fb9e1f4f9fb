/*
 * Exports media for upload: it converts one recording to an MP3 and returns the file name, or
 * exports a list by a per-source format map and returns temp file paths and a success flag.
 */
using System;
using System.Collections.Generic;
using ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface
{
    public interface IMediaExporter
    {
        bool TryConvertSourceToMp3(Recording aRecording, out string anExportedFileName);

        List<Recording> ExportEmbeddedContentForRecordingList(List<Recording> aRecordingList, Dictionary<Guid, string> sourceIdToFileFormatMap, 
            out List<string> aTempFilePaths, out bool anExportSuccess);
    }
}
