/*
 * Defines an ApplicationException subclass whose three constructors pass an optional message and
 * inner exception unchanged to the base class.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.ProjectConverter.Interface
{
    public class CopyException : ApplicationException
    {
        public CopyException()
        {
        }

        public CopyException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception available through InnerException.
        /// </summary>
        public CopyException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
