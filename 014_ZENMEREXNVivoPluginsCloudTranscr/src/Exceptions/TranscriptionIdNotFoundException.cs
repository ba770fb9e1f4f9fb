/*
 * Exception subclass carrying only a message, handed to Exception by its one constructor.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class TranscriptionIdNotFoundException : Exception
    {
        public TranscriptionIdNotFoundException(string message)
            : base(message)
        {
        }
    }
}
