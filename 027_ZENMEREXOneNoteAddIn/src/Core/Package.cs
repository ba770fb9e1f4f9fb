using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using log4net;
using Xceed.FileSystem;
using Xceed.Zip;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// Builds an uncompressed zip file. Each page gets its own folder, F0, F1 and so on, holding
    /// the page XML, its .nvcx file and any attachments. Save adds a Manifest.xml listing the
    /// pages.
    /// </summary>
    public class Package : IPackage
    {
        // Package contents...
        internal const string ARCHIVE_RESOURCES_FOLDER_NAME = "Resources"; // internal for test access
        private const string NVCX_EXTENSION = ".nvcx";
        
        // NVOZ file manifest constants
        private const string NVOZ_MANIFEST_FILENAME = "Manifest.xml";
        private const string NVOZ_XML_MANIFEST_NAMESPACE = "http://zenmerex.com.au/NVivoOneNoteExportManifestSchema.xsd";
        private const string NVOZ_XML_MANIFEST_ROOT = "Manifest";
        private const string NVOZ_XML_MANIFEST_PACKAGE_NAME = "PackageName";
        private const string NVOZ_XML_MANIFEST_CREATION_DATE = "CreationDate";
        private const string NVOZ_XML_MANIFEST_PAGE = "Page";
        private const string NVOZ_XML_MANIFEST_PAGE_NAME = "Name";
        private const string NVOZ_XML_MANIFEST_PAGE_FILENAME = "Filename";
        private const string NVOZ_XML_MANIFEST_PAGE_LAST_UPDATED = "LastUpdated";
        private const string NVOZ_XML_MANIFEST_HAS_ATTACHMENTS = "hasAttachments";

        /// <summary>
        /// These are positions within each myManifestPageData entry.
        /// </summary>
        private const int MANIFEST_PAGE_DATA_HIERARCHICAL_NAME_INDEX = 0;
        private const int MANIFEST_PAGE_DATA_PAGE_FILENAME_INDEX = 1;
        private const int MANIFEST_PAGE_DATA_PAGE_LAST_UPDATED_INDEX = 2;

        private const string FOLDER_PREFIX = "F";

        private ZipArchive myZipArchive;
        private string myPackageName;
        private DateTime myPackageCaptureDate = DateTime.MinValue;
        private List<List<string>> myManifestPageData = new List<List<string>>();
        private HashSet<string> myPageHasAttachments = new HashSet<string>();
        private Dictionary<string, string> myPageHierarchicalNameToFolderMap = new Dictionary<string, string>();

        private ILog myLogger;

        #region Constructors

        /// <summary>
        /// Constructor for a Package
        /// </summary>
        /// <param name="aPackageName"></param>
        /// <param name="aCaptureDate"></param>
        /// <param name="anOutputFile"></param>
        /// <param name="aLogger"></param>
        public Package(string aPackageName, DateTime aCaptureDate, string anOutputFile, ILog aLogger)
        {
            myLogger = aLogger;
            InitializePackage(aPackageName, aCaptureDate, anOutputFile);
        }

        /// <summary>
        /// Constructor for a Package
        /// </summary>
        /// <param name="aPackageName"></param>
        /// <param name="aCaptureDate"></param>
        /// <param name="anOutputFile"></param>
        public Package(string aPackageName, DateTime aCaptureDate, string anOutputFile)
        {
            InitializePackage(aPackageName, aCaptureDate, anOutputFile);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add an actual page source to the package
        /// 
        /// We must uniquify the page hierarchical name. This occurs when two pages
        /// have the same name and field in the same notebook, section and page.
        /// </summary>
        /// <param name="aPageHierarchicalName">The original page indentity</param>
        /// <param name="aFilepath">The file containing the page contents xml (NCaptureAddIn.exe)</param>
        /// <param name="anUpdatedPageHierarchicalName">The unique page identity, uniquifying with a numeric suffix string "(n)"</param>
        /// <param name="aPageArchiveFilePath">The path of the page content file in the package</param>
        public void AddPageFile(string aPageHierarchicalName, string aFilepath, out string anUpdatedPageHierarchicalName, out string aPageArchiveFilePath)
        {
            anUpdatedPageHierarchicalName = null;
            aPageArchiveFilePath = null;
            
            if (File.Exists(aFilepath))
            {
                string thePageFilename = Path.GetFileName(aFilepath);
                if (thePageFilename != null)
                {
                    Logger.Debug(string.Format("Adding Page File {0} from filepath {1}", aPageHierarchicalName, aFilepath));

                    string thePageHierarchicalName = aPageHierarchicalName;
                    // Duplicate names get suffixes starting at 2. For example, a second "A/B"
                    // becomes "A/B(2)" and a third becomes "A/B(3)".
                    var thePageSuffix = 2;
                    
                    while (myPageHierarchicalNameToFolderMap.ContainsKey(thePageHierarchicalName))
                    {
                        // uniquify the pages
                        thePageHierarchicalName = string.Format("{0}({1})", aPageHierarchicalName, thePageSuffix++);
                    }

                    // The folder name uses the map count taken before this add, so each page gets
                    // a distinct folder. For example, the third page goes in F2.
                    var theFolderName = FOLDER_PREFIX + myPageHierarchicalNameToFolderMap.Count;
                    myPageHierarchicalNameToFolderMap.Add(thePageHierarchicalName, theFolderName);

                    var theTargetPath = Path.Combine(theFolderName, thePageFilename);
                    AbstractFile theSourceFile = new DiskFile(aFilepath);
                    myZipArchive.BeginUpdate();
                    AbstractFile theTargetFile = myZipArchive.CreateFile(theTargetPath, true);
                    theSourceFile.CopyTo(theTargetFile, true);
                    myZipArchive.EndUpdate();

                    anUpdatedPageHierarchicalName = thePageHierarchicalName;
                    aPageArchiveFilePath = theTargetPath;
                }
            }
        }

        /// <summary>
        /// Add page to the package
        /// </summary>
        /// <param name="aPageHierarchicalName"></param>
        /// <param name="aPageUpdateDate"></param>
        /// <param name="xml"></param>
        public void AddPage(string aPageHierarchicalName, DateTime aPageUpdateDate, string xml)
        {
            Logger.Debug(string.Format("Adding page {0} to manifest", aPageHierarchicalName));
            // Throws KeyNotFoundException unless AddPageFile has already registered this name,
            // which must be the updated, suffixed name.
            var theFolderName = myPageHierarchicalNameToFolderMap[aPageHierarchicalName];

            // Get a unique random archive path
            var theArchivePath = Path.Combine(theFolderName, System.Guid.NewGuid() + NVCX_EXTENSION);

            // Store the details for later (these are recorded inthe manifest)
            myManifestPageData.Add(new List<string>(new[] { aPageHierarchicalName, theArchivePath, aPageUpdateDate.ToUniversalTime().ToString("u") }));

            // Add the page file in UNICODE (16 bit)
            myZipArchive.BeginUpdate();
            AbstractFile theArchiveFile = myZipArchive.CreateFile(theArchivePath, true);
            // Encoding.Unicode is UTF-16 little-endian, with no byte-order mark written by
            // GetBytes.
            byte[] theData = Encoding.Unicode.GetBytes(xml);
            using (Stream theStream = theArchiveFile.OpenWrite(true))
            {
                theStream.Write(theData, 0, theData.Length);
            }
            myZipArchive.EndUpdate();
        }

        /// <summary>
        /// Add file as an attachment to a page
        /// </summary>
        /// <param name="aPageHierarchicalName"></param>
        /// <param name="aFilepath"></param>
        /// <returns>path to attached file inside archive</returns>
        public string AddAttachedFile(string aPageHierarchicalName, string aFilepath)
        {
            if (File.Exists(aFilepath))
            {
                Logger.Debug(string.Format("Adding Attached File {0} from filepath {1}", aPageHierarchicalName, aFilepath));

                var theFilename = Path.GetFileName(aFilepath);
                if (theFilename != null)
                {
                    var theFolderName = myPageHierarchicalNameToFolderMap[aPageHierarchicalName];
                    // Two attachments with the same file name on the same page go to the same
                    // target path. CreateFile is called with overwrite set to true.
                    var theTargetPath = Path.Combine(theFolderName, theFilename);
                    AbstractFile theSourceFile = new DiskFile(aFilepath);
                    myZipArchive.BeginUpdate();
                    AbstractFile theTargetFile = myZipArchive.CreateFile(theTargetPath, true);
                    theSourceFile.CopyTo(theTargetFile, true);
                    myZipArchive.EndUpdate();

                    if (!myPageHasAttachments.Contains(aPageHierarchicalName))
                    {
                        myPageHasAttachments.Add(aPageHierarchicalName);
                    }

                    // The full name inside the archive has a leading backslash, which is removed
                    // so that the path is relative to the archive root.
                    theTargetPath = theTargetFile.FullName;

                    if (theTargetPath.StartsWith("\\"))
                    {
                        theTargetPath = theTargetPath.Substring(1);
                    }

                    return theTargetPath;
                }
            }

            return null;
        }

        /// <summary>
        /// Save the package. Adds the required file manifest and closes all resources
        /// </summary>
        public void Save()
        {
            Logger.Info("Saving the package");
            
            // create the manifest in archive   
            var theManifestFile = myZipArchive.CreateFile(NVOZ_MANIFEST_FILENAME, true);

            using (Stream theStream = theManifestFile.OpenWrite(true))
            {
                using (XmlWriter theXmlWriter = XmlWriter.Create(theStream, new XmlWriterSettings { Indent = true }))
                {
                    theXmlWriter.WriteStartDocument();
                    theXmlWriter.WriteStartElement(NVOZ_XML_MANIFEST_ROOT, NVOZ_XML_MANIFEST_NAMESPACE);
                    theXmlWriter.WriteElementString(NVOZ_XML_MANIFEST_PACKAGE_NAME, myPackageName);
                    theXmlWriter.WriteElementString(NVOZ_XML_MANIFEST_CREATION_DATE, myPackageCaptureDate.ToUniversalTime().ToString("u"));

                    foreach (var thePageData in myManifestPageData)
                    {
                        theXmlWriter.WriteStartElement(NVOZ_XML_MANIFEST_PAGE);
                        // hasAttachments is true only if at least one attachment copy actually
                        // succeeded for that page.
                        theXmlWriter.WriteAttributeString(NVOZ_XML_MANIFEST_HAS_ATTACHMENTS, myPageHasAttachments.Contains(thePageData[MANIFEST_PAGE_DATA_HIERARCHICAL_NAME_INDEX]) ? "true" : "false");
                        theXmlWriter.WriteElementString(NVOZ_XML_MANIFEST_PAGE_NAME, thePageData[MANIFEST_PAGE_DATA_HIERARCHICAL_NAME_INDEX]);
                        theXmlWriter.WriteElementString(NVOZ_XML_MANIFEST_PAGE_FILENAME, thePageData[MANIFEST_PAGE_DATA_PAGE_FILENAME_INDEX]);
                        theXmlWriter.WriteElementString(NVOZ_XML_MANIFEST_PAGE_LAST_UPDATED, thePageData[MANIFEST_PAGE_DATA_PAGE_LAST_UPDATED_INDEX]);
                        theXmlWriter.WriteEndElement();
                    }

                    theXmlWriter.WriteEndElement();
                    theXmlWriter.WriteEndDocument();

                    theXmlWriter.Flush();
                    theXmlWriter.Close();
                    theStream.Close();
                }
            }
        }

        /// <summary>
        /// Cancel the export and delete the package file.
        /// </summary>
        public void DeleteFile()
        {
            if (File.Exists(myZipArchive.ZipFile.FullName))
            {
                myZipArchive.ZipFile.Delete();
            }
        }

        #endregion

        #region Private Members

        private void InitializePackage(string aPackageName, DateTime aCaptureDate, string anOutputFile)
        {
            Logger.Info(string.Format("Initializing package {0}: Output filename {1}", aPackageName,
                                      anOutputFile));

            // Initialise the archive
            myPackageName = aPackageName;
            myPackageCaptureDate = aCaptureDate;

            // Any existing file at the output path is deleted first, so an earlier package is
            // never appended to.
            if (File.Exists(anOutputFile))
            {
                File.Delete(anOutputFile);
            }

            // Only useful portection if this is re-instantiated: this will cause exception if export file cannot be opened due to another process using it.
            AbstractFile theZipFile = new DiskFile(anOutputFile);
            myZipArchive = new ZipArchive(theZipFile);
            // Entries are stored without compression.
            myZipArchive.DefaultCompressionLevel = Xceed.Compression.CompressionLevel.None;
        }

        /// <summary>
        /// Gets the Logger to be used in the Package
        /// </summary>
        private ILog Logger
        {
            get
            {
                if (myLogger == null)
                {
                    myLogger = LogManager.GetLogger(typeof(Package));
                }

                return myLogger;
            }
        }

        #endregion
    }
}
