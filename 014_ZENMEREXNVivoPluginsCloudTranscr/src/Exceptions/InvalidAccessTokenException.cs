/*
 * Exception subclass that adds nothing but a constructor passing its message to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class InvalidAccessTokenException : Exception
    {
        public InvalidAccessTokenException(string message)
            : base(message)
        {
        }
    }
}
