/*
 * Builds the XML manifest that describes one exported page as a data package: source name, folder,
 * metadata keys and linked document paths. The constructor splits the page's hierarchical name and
 * records the package folder, AddMetaData, AddPrimaryDocument and AddAttachedDocument collect
 * values in memory, and Save writes them all out as an indented XML string without touching disk.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

namespace ZENMEREX.OneNote.AddIn.Core
{
    public class NvcxWriter
    {

        const string WDP_XML_NVIVO_WEB_DATA_PACKAGE = "NVivoWebDataPackage";
        const string WDP_XML_NAMESPACE = @"http://zenmerex.com.au/NVivoWebExportXMLSchema.xsd";
        const string WDP_XML_ATT_SCHEMA_VERSION = "schemaVersion";
        const string NVIVO_INTERCHANGE_FORMAT_SCHEMA_VERSION = "0.3";
        const string WDP_XML_SOURCE_NAME = "SourceName";
        const string WDP_XML_FOLDER = "Folder";
        const string WDP_XML_METADATA = "Metadata";
        const string WDP_XML_KEY = "Key";
        const string WDP_XML_ATT_NAME = "name";
        const string WDP_XML_LINKED_DOCUMENT = "LinkedDocument";
        const string WDP_XML_LINKED_DOCUMENT_PRIMARY_DOCUMENT = "PrimaryDocument";
        const string WDP_XML_LINKED_DOCUMENT_ATTACHED_RESOURCE = "AttachedResource";

        string myPageTitle;
        string myPageHierarchy;
        string myZipPageHierarchyFolder;
        string myPrimaryDocument;
        Dictionary<string, string> myMetadata = new Dictionary<string, string>();
        List<List<string>> myAttachedDocuments = new List<List<string>>();

        /// <summary>
        /// A name like Notebook\Section\My Page splits at its last backslash into the title My Page
        /// and the folder Notebook\Section. Only the directory part of the package path is kept, so
        /// any file name in it is dropped.
        /// </summary>
        public NvcxWriter(string aPageHierarchicalName, string aPackageHierarchyFilepath)
        {
            int i = aPageHierarchicalName.LastIndexOf('\\');
            if (i > -1)
            {
                myPageTitle = aPageHierarchicalName.Substring(i + 1);
                myPageHierarchy = aPageHierarchicalName.Substring(0, i);
            }
            else
            {
                myPageTitle = aPageHierarchicalName;
                myPageHierarchy = aPageHierarchicalName;
            }

            
            myZipPageHierarchyFolder = Path.GetDirectoryName(aPackageHierarchyFilepath);

        }

        /// <summary>
        /// Dates are converted to UTC and written in the "u" sortable form ending in Z. Keys go in
        /// through Dictionary.Add, so a second call throws ArgumentException on the duplicate
        /// "title" key.
        /// </summary>
        public void AddMetaData(string anAuthor, DateTime aCreatedDate, DateTime anUpdatedDate)
        {
            myMetadata.Add("title", myPageTitle);
            myMetadata.Add("author", anAuthor);
            myMetadata.Add("createdDate", aCreatedDate.ToUniversalTime().ToString("u"));
            myMetadata.Add("lastUpdateDate", anUpdatedDate.ToUniversalTime().ToString("u"));
        }

        /// <summary>
        /// Only the file name is kept, and Save prefixes it with the package folder. Save passes
        /// this value to Path.Combine, which throws on null, so call this before Save.
        /// </summary>
        public void AddPrimaryDocument(string aFilename)
        {
            myPrimaryDocument = Path.GetFileName(aFilename);
        }

        /// <summary>
        /// Each entry is a two-item list, title then file name, which Save reads back by index;
        /// attachments keep the order they were added in.
        /// </summary>
        public void AddAttachedDocument(string aTitle, string aFilename)
        {
            myAttachedDocuments.Add(new List<string>() { aTitle, Path.GetFileName(aFilename) });

        }

        /// <summary>
        /// Elements come out in this order: SourceName, Folder, Metadata with one Key per entry,
        /// then LinkedDocument holding PrimaryDocument and one AttachedResource per attachment,
        /// with each path joined to the package folder.
        /// </summary>
        public string Save()
        {
            StringBuilder output = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings() { Indent = true }))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(WDP_XML_NVIVO_WEB_DATA_PACKAGE, WDP_XML_NAMESPACE);
                writer.WriteAttributeString(WDP_XML_ATT_SCHEMA_VERSION, NVIVO_INTERCHANGE_FORMAT_SCHEMA_VERSION);
                writer.WriteElementString(WDP_XML_SOURCE_NAME, myPageTitle);
                writer.WriteElementString(WDP_XML_FOLDER, myPageHierarchy);

                writer.WriteStartElement(WDP_XML_METADATA);
                
                foreach(KeyValuePair<string, string> kvp in myMetadata)
                {
                    writer.WriteStartElement(WDP_XML_KEY);
                    writer.WriteAttributeString(WDP_XML_ATT_NAME, kvp.Key);
                    writer.WriteString(kvp.Value);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteStartElement(WDP_XML_LINKED_DOCUMENT);
                writer.WriteElementString(WDP_XML_LINKED_DOCUMENT_PRIMARY_DOCUMENT, Path.Combine(myZipPageHierarchyFolder, myPrimaryDocument));
                foreach(List<string> item in myAttachedDocuments)
                {
                    writer.WriteStartElement(WDP_XML_LINKED_DOCUMENT_ATTACHED_RESOURCE);
                    writer.WriteAttributeString(WDP_XML_ATT_NAME, item[0]);
                    writer.WriteString(Path.Combine(myZipPageHierarchyFolder, item[1]));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                
                writer.WriteEndElement();

                writer.WriteEndDocument();
            }

            return output.ToString();
        }
    }
}
