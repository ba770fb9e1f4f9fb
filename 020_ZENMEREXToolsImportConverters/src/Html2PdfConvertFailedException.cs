/*
 * Exception type deriving from ApplicationException; each constructor passes its optional message
 * and inner exception unchanged to the base class, adding no state of its own.
 */
using System;
using System.Runtime.Serialization;

namespace ZENMEREX.Tools.ImportConverters
{
    [Serializable]
    public class Html2PdfConvertFailedException : ApplicationException
    {
        public Html2PdfConvertFailedException() { }
        public Html2PdfConvertFailedException(string aMessage) : base(aMessage) { }
        public Html2PdfConvertFailedException(string aMessage, Exception anInner) : base(aMessage, anInner) { }

        /// <summary>
        /// Serialization constructor, needed so the [Serializable] type can be rebuilt by the base
        /// class from SerializationInfo.
        /// </summary>
        protected Html2PdfConvertFailedException(
            SerializationInfo anInfo,
            StreamingContext aContext)
            : base(anInfo, aContext) { }
    }
}
