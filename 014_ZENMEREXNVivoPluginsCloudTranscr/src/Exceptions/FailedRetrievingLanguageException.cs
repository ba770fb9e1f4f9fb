/*
 * Exception subclass with a single constructor that hands its message to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class FailedRetrievingLanguageException : Exception
    {
        public FailedRetrievingLanguageException(string message)
            : base(message)
        {
        }
    }
}
