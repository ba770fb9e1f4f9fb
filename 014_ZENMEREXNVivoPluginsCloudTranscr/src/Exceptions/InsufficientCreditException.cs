/*
 * Exception subclass that adds no state, only a constructor forwarding its message.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class InsufficientCreditException : Exception
    {
        public InsufficientCreditException(string message)
            : base(message)
        {
        }
    }
}
