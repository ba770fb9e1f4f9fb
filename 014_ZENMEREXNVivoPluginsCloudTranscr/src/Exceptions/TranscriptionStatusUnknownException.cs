/*
 * Exception subclass with a single constructor passing its message through to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class TranscriptionStatusUnknownException : Exception
    {
        public TranscriptionStatusUnknownException(string message)
            : base(message)
        {
        }
    }
}
