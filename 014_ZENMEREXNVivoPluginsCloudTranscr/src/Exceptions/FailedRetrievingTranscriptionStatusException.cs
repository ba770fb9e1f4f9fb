/*
 * Exception subclass carrying only a message, which its one constructor passes to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class FailedRetrievingTranscriptionStatusException : Exception
    {
        public FailedRetrievingTranscriptionStatusException(string message)
            : base(message)
        {
        }
    }
}
