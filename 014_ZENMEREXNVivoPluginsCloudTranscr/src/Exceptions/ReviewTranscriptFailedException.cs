/*
 * Exception subclass with two constructors: one forwards a given message, the other passes an
 * empty string as the message.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class ReviewTranscriptFailedException : Exception
    {
        public ReviewTranscriptFailedException()
            : base(string.Empty)
        {
        }
        public ReviewTranscriptFailedException(string message)
            : base(message)
        {
        }
    }
}
