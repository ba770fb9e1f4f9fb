/*
 * Adapts a OneNote interop Application object to the base class's operations: reading the
 * hierarchy XML down to page level, reading one page's XML, publishing a page to a file in Word
 * format, and deriving a page's nesting level from its isSubPage attribute. The current page id is
 * fixed when the object is built. Window handles come from the first running process named
 * ONENOTE, or from the current process when none is found.
 */
namespace ZENMEREX.OneNote.AddIn
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Xml.Linq;

    using log4net;

    using Microsoft.Office.Interop.OneNote;

    using ZENMEREX.OneNote.AddIn.Core;

    using IApplication = Microsoft.Office.Interop.OneNote.IApplication;

    public class OneNoteApplicationV12 : OneNoteApplicationBase
    {
        /// <summary>
        /// Process name without the ".exe" extension, which is the form GetProcessesByName matches.
        /// </summary>
        private const string ONENOTE_PROCESS_NAME = "ONENOTE";

        private const string IS_SUBPAGE_ATTRIBUTE = "isSubPage";

        private readonly Application myApplication;

        private readonly string myCurrentPageId = string.Empty;

        private ILog myLogger;

        public OneNoteApplicationV12(Application anApplication, string aCurrentPageId)
        {
            myApplication = anApplication;
            // Kept exactly as passed in, including null; CurrentPageId returns it unchanged.
            myCurrentPageId = aCurrentPageId;
        }

        public override string GetOneNoteHierarchyXml()
        {
            string lHierarchyXml;
            // An empty start id asks for every notebook, and hsPages scope carries the hierarchy
            // down to individual pages.
            myApplication.GetHierarchy(string.Empty, HierarchyScope.hsPages, out lHierarchyXml);
            return lHierarchyXml;

        }

        public override void PublishPage(string aPageId, string aFilePath)
        {
            // Both guards throw before any COM call is made, using the parameter name as the
            // message.
            if (string.IsNullOrEmpty(aPageId))
            {
                throw new ArgumentException("aPageId");
            }
            if (string.IsNullOrEmpty(aFilePath))
            {
                throw new ArgumentException("aFilePath");
            }

            myApplication.Publish(aPageId, aFilePath, PublishFormat.pfWord, string.Empty);
        }

        public override string GetPageXml(string aPageId)
        {
            if (string.IsNullOrEmpty(aPageId))
            {
                throw new ArgumentException("aPageId");
            }
            string lPageXml;
            myApplication.GetPageContent(aPageId, out lPageXml, PageInfo.piBasic);
            return lPageXml;

        }

        protected override int GetPageLevel(XElement pg)
        {
            // A page is level 1 unless isSubPage is "true" in any letter case, which gives level
            // 2, so deeper nesting can't be told apart.
            int lLevel = 1;

            XAttribute lIsSubPageAttribute = pg.Attribute(IS_SUBPAGE_ATTRIBUTE);
            if (null != lIsSubPageAttribute && lIsSubPageAttribute.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                lLevel = 2;
            }

            return lLevel;
        }

        protected override ILog Logger
        {
            get
            {
                // Created on first use and then reused.
                if (myLogger == null)
                {
                    myLogger = LogManager.GetLogger(typeof(OneNoteApplicationV12));
                }

                return myLogger;
            }
        }

        public override ulong GetCurrentOneNoteWindowHandle()
        {
            // IntPtr converts explicitly to long but not to ulong, so the value passes through
            // long and a negative value wraps to a large ulong.
            IntPtr oneNoteWindowHandle = GetOneNoteWindowHandle();

            // Through not being able to find out the exact type its expecting to marshal/unmarshal as, we have resorted to do a cast to ulong... it works
            // but long winded tricky to do
            return (ulong)(long)oneNoteWindowHandle;
        }

        public override string CurrentPageId
        {
            get
            {
                return myCurrentPageId;
            }
        }

        public static IntPtr GetOneNoteWindowHandle()
        {

            Process oneNoteProcess = GetOneNoteProcess();
            IntPtr oneNoteWindowHandle;
            // Without a OneNote process the current process's main window is used, which can be
            // zero.
            if (null != oneNoteProcess)
            {
                oneNoteWindowHandle = oneNoteProcess.MainWindowHandle;
            }
            else
            {
                oneNoteWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            }

            return oneNoteWindowHandle;
        }

        private static Process GetOneNoteProcess()
        {
            // With several matching processes the first one returned is taken; null when there are
            // none.
            return Process.GetProcessesByName(ONENOTE_PROCESS_NAME).FirstOrDefault();
        }
    }
}
