/*
 * Exception subclass whose only member is a constructor forwarding the given message to Exception.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class FailedRetrievingRemainingBalanceException : Exception
    {
        public FailedRetrievingRemainingBalanceException(string message)
            : base(message)
        {
        }
    }
}
