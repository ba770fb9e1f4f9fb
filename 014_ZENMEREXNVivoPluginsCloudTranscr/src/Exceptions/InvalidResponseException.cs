/*
 * Exception subclass that only forwards a caller's message to the base Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class InvalidResponseException : Exception
    {
        public InvalidResponseException(string message)
            : base(message)
        {
        }
    }
}
