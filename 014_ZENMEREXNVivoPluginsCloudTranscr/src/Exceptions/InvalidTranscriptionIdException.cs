/*
 * Exception subclass adding no fields, just a constructor that forwards its message.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class InvalidTranscriptionIdException : Exception
    {
        public InvalidTranscriptionIdException(string message)
            : base(message)
        {
        }
    }
}
