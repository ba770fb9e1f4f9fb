/*
 * Exception subclass that adds only a constructor forwarding its message to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class AccessDeniedException : Exception
    {
        public AccessDeniedException(string message)
            : base(message)
        {
        }
    }
}
