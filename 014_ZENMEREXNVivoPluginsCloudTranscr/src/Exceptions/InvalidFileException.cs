/*
 * Exception subclass with one constructor that forwards its message to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class InvalidFileException : Exception
    {
        public InvalidFileException(string message)
            : base(message)
        {
        }
    }
}
