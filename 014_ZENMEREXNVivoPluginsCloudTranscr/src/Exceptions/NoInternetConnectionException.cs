/*
 * Exception subclass with only a parameterless constructor, so it keeps Exception's default
 * message.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.Exceptions
{
    public class NoInternetConnectionException : Exception
    {
        public NoInternetConnectionException()
        {
        }
    }
}
