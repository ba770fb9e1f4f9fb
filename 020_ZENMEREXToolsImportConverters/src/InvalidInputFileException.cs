/*
 * Exception type deriving from ApplicationException, adding no fields; its constructors forward an
 * optional message and inner exception to the base.
 */
using System;
using System.Runtime.Serialization;

namespace ZENMEREX.Tools.ImportConverters
{
    [Serializable]
    public class InvalidInputFileException : ApplicationException
    {
        public InvalidInputFileException() { }
        public InvalidInputFileException(string aMessage) : base(aMessage) {}
        public InvalidInputFileException(string aMessage, Exception anInner) : base(aMessage, anInner) { }

        /// <summary>
        /// Protected serialization constructor, which the [Serializable] attribute relies on so the
        /// base class can restore message and inner exception.
        /// </summary>
        protected InvalidInputFileException(
            SerializationInfo anInfo, 
            StreamingContext aContext) 
            : base(anInfo, aContext)   {}
    }
}
