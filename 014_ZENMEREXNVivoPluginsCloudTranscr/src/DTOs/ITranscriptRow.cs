/*
 * Declares a transcript row contract: a span from start to end time, text and speaker.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.DTOs
{
    public interface ITranscriptRow
    {
        TimeSpan StartTime { get; set; }
        TimeSpan EndTime { get; set; }

        string Text { get; set; }

        string Speaker { get; set; }
    }
}
