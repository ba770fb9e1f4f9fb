/*
 * Exception subclass whose sole constructor passes the given message on to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class InvalidLanguageCodeException : Exception
    {
        public InvalidLanguageCodeException(string message)
            : base(message)
        {
        }
    }
}
