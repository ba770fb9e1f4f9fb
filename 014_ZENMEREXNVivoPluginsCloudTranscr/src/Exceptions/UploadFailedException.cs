/*
 * Exception subclass that adds no state, just a constructor forwarding its message.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class UploadFailedException : Exception
    {
        public UploadFailedException(string message)
            : base(message)
        {
        }
    }
}
