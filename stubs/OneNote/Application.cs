// Stand-in for the note-taking application and its interop (Microsoft.Office.Interop.OneNote), which
// a host program supplies. It serves the notebooks a host hands to Serve: the hierarchy XML, and one
// page XML per page (its root's ID attribute names the page). Publish writes the page into the target file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.OneNote
{
    public interface IOneNoteAddIn
    {
        bool OnClick(string bstrActivePageID);

        bool OnEvent(OneNoteAddIn_Event evt, string bstrParameter);
    }

    public enum OneNoteAddIn_Event
    {
    }

    public enum HierarchyScope
    {
        hsPages
    }

    public enum PublishFormat
    {
        pfWord
    }

    public enum PageInfo
    {
        piBasic
    }

    public interface IApplication
    {
        void GetHierarchy(string bstrStartNodeID, HierarchyScope hsScope, out string pbstrHierarchyXmlOut);

        void GetPageContent(string bstrPageID, out string pbstrPageXmlOut, PageInfo pageInfoToExport);

        void Publish(string bstrHierarchyID, string bstrTargetFilePath, PublishFormat pfPublishFormat, string bstrCLSIDofExporter);
    }

    public interface Application : IApplication
    {
    }

    public class ApplicationClass : Application
    {
        private static string ourHierarchyXml;
        private static readonly Dictionary<string, string> ourPageXmls = new Dictionary<string, string>();

        /// <summary>
        /// What the application holds from now on, for every instance.
        /// </summary>
        public static void Serve(string aHierarchyXml, IEnumerable<string> aPageXmls)
        {
            lock (ourPageXmls)
            {
                ourHierarchyXml = aHierarchyXml;
                ourPageXmls.Clear();
                foreach (var pageXml in aPageXmls)
                {
                    ourPageXmls[(string)XDocument.Parse(pageXml).Root.Attribute("ID")] = pageXml;
                }
            }
        }

        // From the top (an empty start id) the whole hierarchy down to the pages.
        public void GetHierarchy(string bstrStartNodeID, HierarchyScope hsScope, out string pbstrHierarchyXmlOut)
        {
            if (!string.IsNullOrEmpty(bstrStartNodeID))
            {
                throw new COMException("Only the whole hierarchy is served.");
            }
            pbstrHierarchyXmlOut = ourHierarchyXml;
        }

        public void GetPageContent(string bstrPageID, out string pbstrPageXmlOut, PageInfo pageInfoToExport)
        {
            pbstrPageXmlOut = FindPage(bstrPageID);
        }

        public void Publish(string bstrHierarchyID, string bstrTargetFilePath, PublishFormat pfPublishFormat, string bstrCLSIDofExporter)
        {
            File.WriteAllText(bstrTargetFilePath, FindPage(bstrHierarchyID));
        }

        private static string FindPage(string aPageId)
        {
            lock (ourPageXmls)
            {
                string pageXml;
                if (!ourPageXmls.TryGetValue(aPageId, out pageXml))
                {
                    throw new COMException("The object does not exist: " + aPageId);
                }
                return pageXml;
            }
        }
    }
}
