/*
 * Exception type deriving from ApplicationException; its constructors forward an optional message
 * and wrapped inner exception unchanged to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace ZENMEREX.Tools.ImportConverters
{
    [Serializable]
    public class SourceCreationFailedException : ApplicationException
    {
        public SourceCreationFailedException() { }
        public SourceCreationFailedException(string aMessage) : base(aMessage) { }
        public SourceCreationFailedException(string aMessage, Exception anInner) : base(aMessage, anInner) { }

        /// <summary>
        /// Serialization constructor, kept so instances of this [Serializable] type can be rebuilt
        /// by the base class from SerializationInfo.
        /// </summary>
        protected SourceCreationFailedException(
            SerializationInfo anInfo,
            StreamingContext aContext)
            : base(anInfo, aContext) { }
    }
}
