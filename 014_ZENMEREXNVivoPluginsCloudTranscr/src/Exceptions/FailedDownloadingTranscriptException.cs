/*
 * Exception subclass that adds only a constructor passing its message through to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class FailedDownloadingTranscriptException : Exception
    {
        public FailedDownloadingTranscriptException(string message)
            : base(message)
        {
        }
    }
}
