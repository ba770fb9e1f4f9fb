/*
 * Exception for export failures, offering the usual exception constructors plus one that also
 * records the page being processed. Only that four-argument constructor sets FaultingPage; every
 * other constructor leaves it null, so handlers must check it before use.
 */
using System;
using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn.Core.Exceptions
{
    public class OneNoteExportException : Exception
    {
        #region Variables
        private readonly Page myFaultingPage;
        #endregion


        #region Constructors
        public OneNoteExportException()
        {
        }


        public OneNoteExportException(string aMessage) : base(aMessage)
        {
        }


        public OneNoteExportException(string aMessage, Exception anInnerException) : base(aMessage, anInnerException)
        {
        }


        public OneNoteExportException(string aMessage, Exception anInnerException, Page aFaultingPage) : base(aMessage, anInnerException)
        {
            myFaultingPage = aFaultingPage;
        }
        #endregion


        #region Properties
        public Page FaultingPage
        {
            get { return myFaultingPage; }
        }
        #endregion
    }
}
