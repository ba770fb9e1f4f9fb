/*
 * Base for converters that read capture-package XML and write an import XML document made of
 * folders, nodes, a classification and sources. GetCapturePackageData reads one package into a
 * CapturePackageData by dispatching on each child element; the web page, dataset, online document
 * and linked document readers are virtual hooks that only skip their element here. On the write
 * side, WriteNodeFolders must run before WriteNodes so that node parents can be found in
 * myFolderHierarchicalNameToFolderIdMap, and WriteClassificationElement must run before
 * WriteLinkedSourceElement because it fills each package's MappedMetadata. Folder, node, source
 * and memo IDs come from instance maps and counters that nothing here resets, so numbering
 * continues across calls on the same instance. Cleanup deletes the folder named by myTempFolder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO;

namespace ZENMEREX.Tools.ImportConverters
{
    public abstract class NVivoCaptureConverter : IImportConverter
    {
        #region Tempfolder handling

        /// <summary>
        /// Deletes the folder in myTempFolder and everything under it. Only IOException is
        /// swallowed, so an access error such as UnauthorizedAccessException still reaches the
        /// caller. The field is not cleared afterwards; a second call finds no directory and does
        /// nothing.
        /// </summary>
        public void Cleanup()
        {
            try
            {
                if (!string.IsNullOrEmpty(myTempFolder) && System.IO.Directory.Exists(myTempFolder))
                {
                    System.IO.Directory.Delete(myTempFolder, true);
                }
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// Path of a working folder. This class only reads it, in Cleanup, and never assigns it.
        /// </summary>
        protected string myTempFolder;

        #endregion

        #region Keys

        /// <summary>
        /// NVivo Web Exhange XMl Identifiers
        /// </summary>
        protected const string WDP_XML_NVIVO_WEB_DATA_PACKAGE = "NVivoWebDataPackage";
        /// <summary>
        /// Namespace passed when reading the named elements below; an element in another namespace
        /// makes ReadElementContentAsString throw XmlException.
        /// </summary>
        protected const string WDP_XML_NAMESPACE = "http://zenmerex.com.au/NVivoWebExportXMLSchema.xsd";
        protected const string WDP_XML_ATT_SCHEMA_VERSION = "schemaVersion";
        protected const string WDP_XML_SOURCE_NAME = "SourceName";
        protected const string WDP_XML_FOLDER = "Folder";
        protected const string WDP_XML_NODE = "Node";
        protected const string WDP_XML_MEMO = "Memo";
        protected const string WDP_XML_DESCRIPTION = "Description";
        protected const string WDP_XML_METADATA = "Metadata";
        protected const string WDP_XML_KEY = "Key";
        protected const string WDP_XML_ATT_NAME = "name";
        protected const string WDP_XML_WEB_PAGE = "WebPage";
        protected const string WDP_XML_EMBEDDED_RESOURCES = "EmbeddedResources";
        protected const string WDP_XML_RESOURCE = "Resource";
        protected const string WDP_XML_ATT_URI = "uri";
        protected const string WDP_XML_ATT_FRIENDLY_NAME = "friendlyName";
        protected const string WDP_XML_HTML = "Html";
        protected const string WDP_XML_DATASET = "Dataset";
        protected const string WDP_XML_DATASET_HEADINGS = "Headings";
        protected const string WDP_XML_DATASET_HEADING = "Heading";
        protected const string WDP_XML_ATT_ANALYSIS_TYPE = "analysisType";
        protected const string WDP_XML_ATT_DATA_TYPE = "dataType";
        protected const string WDP_XML_ATT_COLUMN_IDENTIFIER = "columnIdentifier";
        protected const string WDP_XML_DATASET_ROWS = "Rows";
        protected const string WDP_XML_DATASET_ROW = "Row";
        protected const string WDP_XML_DATASET_COLUMN = "Column";
        protected const string WDP_XML_ONLINE_DOCUMENT = "OnlineDocument";
        protected const string WDP_XML_ONLINE_DOCUMENT_CONTENT = "Content";
        protected const string WDP_XML_ATT_CONTENT_TYPE = "contentType";
        protected const string WDP_XML_LINKED_DOCUMENT = "LinkedDocument";
        protected const string WDP_XML_LINKED_DOCUMENT_PRIMARY_DOCUMENT = "PrimaryDocument";
        protected const string WDP_XML_LINKED_DOCUMENT_ATTACHED_RESOURCE = "AttachedResource";
        /// <summary>
        /// NVivo Web Exhange Metadata Identifiers
        /// </summary>
        protected const string WDP_METADATA_URL = "url";
        protected const string WDP_METADATA_PAGE_TITLE = "title";
        protected const string WDP_METADATA_DESCRIPTION = "description";
        protected const string WDP_METADATA_ACCESS_DATE = "accessDate";
        protected const string WDP_METADATA_CREATED = "createdDate";
        protected const string WDP_METADATA_UPATED = "lastUpdateDate";
        protected const string WDP_METADATA_KEYWORDS = "keywords";
        protected const string WDP_METADATA_VIDEO_ID = "id";
        protected const string WDP_METADATA_VIDEO_NUM_VIEWS = "numViews";
        protected const string WDP_METADATA_VIDEO_NUM_COMMENTS = "numComments";
        protected const string WDP_METADATA_VIDEO_NUM_LIKES = "numLikes";
        protected const string WDP_METADATA_VIDEO_NUM_DISLIKES = "numDislikes";
        protected const string WDP_METADATA_VIDEO_CATEGORY = "category";
        protected const string WDP_METADATA_VIDEO_CONTENT = "content";
        protected const string WDP_METADATA_VIDEO_PUBLISHED = "published";
        protected const string WDP_METADATA_VIDEO_UPDATED = "updated";
        protected const string WDP_METADATA_VIDEO_AUTHOR = "author";
        protected const string WDP_METADATA_VIDEO_AUTHOR_NAME = "authorName";
        protected const string WDP_METADATA_VIDEO_AUTHOR_LOCATION = "authorLocation";
        protected const string WDP_METADATA_VIDEO_DURATION = "duration";
        protected const string WDP_METADATA_VIDEO_THUMBNAIL = "thumbnail";
        protected const string WDP_METADATA_DATA_ORIGIN = "dataOrigin";
        protected const string WDP_METADATA_DATA_TYPE = "dataType";
        protected const string WDP_METADATA_DATA_IDENTIFIER = "dataIdentifier";
        /// <summary>
        /// NVivo Web Exhange Endnote Identifiers
        /// </summary>
        protected const string CLASSIFICATION_ID_REFERENCE = "1";
        /// <summary>
        /// Identifiers written into endnoteId attributes. The Classification element carries
        /// CLASSIFICATION_ID_YOU_TUBE when the reference type is REFERENCE_TYPE_YOU_TUBE and
        /// REFERENCE_FIELD_ID_REFERENCE_TYPE otherwise.
        /// </summary>
        protected const string REFERENCE_FIELD_ID_REFERENCE_TYPE = "1";
        protected const string REFERENCE_FIELD_ID_URL = "41";
        protected const string REFERENCE_FIELD_ID_TITLE = "4";
        protected const string REFERENCE_FIELD_ID_DATE = "17";
        protected const string REFERENCE_FIELD_ID_ACCESS_DATE = "46";
        protected const string REFERENCE_FIELD_ID_UPDATE_DATE = "54";
        protected const string REFERENCE_FIELD_ID_KEYWORDS = "37";
        protected const string CLASSIFICATION_ID_YOU_TUBE = "500";
        public const string YOU_TUBE_FIELD_ID_TITLE = "1";
        public const string YOU_TUBE_FIELD_ID_ID = "2";
        public const string YOU_TUBE_FIELD_ID_NUM_VIEWS = "3";
        public const string YOU_TUBE_FIELD_ID_NUM_COMMENTS = "4";
        public const string YOU_TUBE_FIELD_ID_NUM_LIKES = "5";
        public const string YOU_TUBE_FIELD_ID_NUM_DISLIKES = "6";
        public const string YOU_TUBE_FIELD_ID_CATEGORY = "7";
        public const string YOU_TUBE_FIELD_ID_CONTENT = "8";
        public const string YOU_TUBE_FIELD_ID_PUBLISHED = "9";
        public const string YOU_TUBE_FIELD_ID_UPDATED = "10";
        public const string YOU_TUBE_FIELD_ID_AUTHOR = "11";
        public const string YOU_TUBE_FIELD_ID_AUTHOR_NAME = "12";
        public const string YOU_TUBE_FIELD_ID_AUTHOR_LOCATION = "13";
        /// <summary>
        /// NVivo Web Exhange Name invariants
        /// </summary>
        protected const string NODES_SYSTEM_FOLDER_PREFIX = "Nodes\\\\";
        /// <summary>
        /// Separators of hierarchical names: a node segment ends in one backslash and a folder
        /// segment in two. So Topics\\Area\\Parent\Child, with \\ meaning two backslash characters
        /// and \ one, is folder Topics, folder Area, node Parent, node Child.
        /// NODES_SYSTEM_FOLDER_PREFIX is removed from the front before parsing.
        /// </summary>
        protected const string NODE_SUFFIX = "\\";
        protected const string FOLDER_SUFFIX = "\\\\";
        protected const string REFERENCE_TYPE_WEB_PAGE = "Web Page";
        protected const string REFERENCE_TYPE_GENERIC = "Generic";
        protected const string REFERENCE_TYPE_YOU_TUBE = "YouTube";
        /// <summary>
        /// File Extensions
        /// </summary>
        protected const string EXTENSION_DOC = ".doc";
        /// <summary>
        /// GetContentTypeFromExtension compares these against a lower-cased extension, so each must
        /// be lower case and include its leading dot.
        /// </summary>
        protected const string EXTENSION_DOCX = ".docx";
        protected const string EXTENSION_RTF = ".rtf";
        protected const string EXTENSION_TXT = ".txt";
        protected const string EXTENSION_PDF = ".pdf";
        protected const string EXTENSION_MP3 = ".mp3";
        protected const string EXTENSION_WMA = ".wma";
        protected const string EXTENSION_WAV = ".wav";
        protected const string EXTENSION_M4A = ".m4a";
        protected const string EXTENSION_MPG = ".mpg";
        protected const string EXTENSION_MPEG = ".mpeg";
        protected const string EXTENSION_MPE = ".mpe";
        protected const string EXTENSION_WMV = ".wmv";
        protected const string EXTENSION_AVI = ".avi";
        protected const string EXTENSION_THREEGP = ".3gp";
        protected const string EXTENSION_MTS = ".mts";
        protected const string EXTENSION_M2TS = ".m2ts";
        protected const string EXTENSION_MOV = ".mov";
        protected const string EXTENSION_QT = ".qt";
        protected const string EXTENSION_MP4 = ".mp4";
        protected const string EXTENSION_JPG = ".jpg";
        protected const string EXTENSION_JPEG = ".jpeg";
        protected const string EXTENSION_GIF = ".gif";
        protected const string EXTENSION_TIF = ".tif";
        protected const string EXTENSION_TIFF = ".tiff";
        protected const string EXTENSION_BMP = ".bmp";
        protected const string EXTENSION_PNG = ".png";
        #endregion

        #region IImportConverter implemention

        public abstract List<SourceMetadata> ParseMetadata(string anInputFile);
        /// <summary>
        /// Wraps the bool into an options list holding a single CreateTagsAsNodes entry whose value
        /// is bool.ToString(), either "True" or "False", then hands off to the abstract options
        /// overload.
        /// </summary>
        public List<SourceMetadata> Convert(string anInputFile, IEnumerable<SourceMetadata> aSourceMetadataList, string anOutputFile, bool aCreateNodesFromTags, Func<string, string> aGetLocalizedString)
        {
            return Convert(anInputFile, aSourceMetadataList, anOutputFile, new List<KeyValuePair<ImportOptions, string>> { new KeyValuePair<ImportOptions, string>(ImportOptions.CreateTagsAsNodes, aCreateNodesFromTags.ToString()) }, aGetLocalizedString);
        }

        public abstract List<SourceMetadata> Convert(string anInputFile, IEnumerable<SourceMetadata> aSourceMetadataList, string anOutputFile, List<KeyValuePair<ImportOptions, string>> anOptionsList, Func<string, string> aGetLocalizedString);

        /// <summary>
        /// This overload always throws NotSupportedException; these converters work only from an
        /// input file.
        /// </summary>
        public List<SourceMetadata> Convert(IEnumerable<Note> aNoteList, string anOutputFile, bool aCreateNodesFromTags,
                                                  Func<string, string> aGetLocalizedString)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region CapturePackage Import

        /// <summary>
        /// Everything read from one capture package. GetCapturePackageData and its reader hooks
        /// fill it, and the write methods consume it later.
        /// </summary>
        protected class CapturePackageData
        {
            /// <summary>
            /// The two dictionaries and the attached-resource list start empty so readers can add
            /// to them directly. Every other member starts null, LinkedDocumentPrimaryDocument
            /// included by default, so consumers must check for null.
            /// </summary>
            public CapturePackageData()
            {
                this.SourceMetadata = null;
                SourceName = null;
                InternalFolderName = null;
                FullHierarchicalNodeNameList = null;
                MemoText = null;
                DescriptionText = null;
                Metadata = new Dictionary<string, string>();
                MappedMetadata = new Dictionary<string, string>();
                PdfFilepath = null;
                IgnoredPageLoadErrrors = false;
                DatasetHeadings = null;
                DatasetRows = null;
                OnlineDocumentFilepath = null;
                OnlineDocumentType = null;
                LinkedDocumentAttachedResources = new List<List<string>>();
            }

            public SourceMetadata SourceMetadata { get; set; }
            public string SourceName { get; set; }
            public string InternalFolderName { get; set; }
            /// <summary>
            /// Stays null, not empty, when the package has no Node element that passes
            /// IsValidHierarchicalNodeName.
            /// </summary>
            public List<string> FullHierarchicalNodeNameList { get; set; }
            public string MemoText { get; set; }
            public string DescriptionText { get; set; }
            /// <summary>
            /// Raw key/value pairs from the Metadata element; a repeated key makes
            /// ReadMetadataElement throw.
            /// </summary>
            public Dictionary<string, string> Metadata { get; set; }
            /// <summary>
            /// Maps attribute ID to value. WriteClassificationElement rebuilds it for every
            /// package, and WriteLinkedSourceElement reads it.
            /// </summary>
            public Dictionary<string, string> MappedMetadata { get; set; }
            public string PdfFilepath { get; set; }
            public bool IgnoredPageLoadErrrors { get; set; }
            public List<List<string>> DatasetHeadings { get; set; }
            public List<List<string>> DatasetRows { get; set; }
            public string OnlineDocumentFilepath { get; set; }
            public string OnlineDocumentType { get; set; }
            public string LinkedDocumentPrimaryDocument { get; set; }
            public List<List<string>> LinkedDocumentAttachedResources { get; set; }
        }

        /// <summary>
        /// The reader must be positioned on the root package element, because its schemaVersion
        /// attribute is read before ReadStartElement consumes the start tag. On return the reader
        /// rests on the root's end tag, which is left unconsumed.
        /// </summary>
        protected CapturePackageData GetCapturePackageData(XmlReader anXmlReader, SourceMetadata aSourceMetadata)
        {
            var result = new CapturePackageData {SourceMetadata = aSourceMetadata};
            // Validate schema version
            float schemaVersion = 0.0f;
            if (anXmlReader.MoveToAttribute(WDP_XML_ATT_SCHEMA_VERSION))
            {
                // Accepts only digits and a decimal point, parsed with the invariant culture. So
                // "1.2" parses, but "-1", "1,2" or a missing attribute leave schemaVersion at 0.
                float.TryParse(anXmlReader.ReadContentAsString(), NumberStyles.AllowDecimalPoint,
                                  NumberFormatInfo.InvariantInfo, out schemaVersion);
            }
            // A value of 0 means the attribute was missing, unparsable or zero, and the whole
            // input is rejected.
            if (schemaVersion == 0.0f)
            {
                throw new InvalidInputFileException();
            }
            anXmlReader.ReadStartElement(WDP_XML_NVIVO_WEB_DATA_PACKAGE);
            // Skips whitespace so the reader sits on the first child. SourceName must be that
            // child, because ReadElementContentAsString throws XmlException for any other element
            // name. The name then passes through ConverterUtil.GetValidName.
            anXmlReader.MoveToContent();
            // Handle source name
            result.SourceName = ConverterUtil.GetValidName(ReadStringElement(anXmlReader, WDP_XML_SOURCE_NAME, WDP_XML_NAMESPACE));
            bool anIgnoredPageLoadErrors;
            // Loops while the reader is on a child element, and the root's end tag stops it. Each
            // case must consume its whole element and leave the reader on the next content node;
            // otherwise the loop would repeat on the same element.
            while (anXmlReader.NodeType == XmlNodeType.Element)
            {
                switch(anXmlReader.Name)
                {
                    // A repeated Folder element overwrites the earlier value, and one leading
                    // backslash is removed.
                    case WDP_XML_FOLDER:
                        result.InternalFolderName = StripLeadingSlash(ReadStringElement(anXmlReader, WDP_XML_FOLDER, WDP_XML_NAMESPACE));
                        break;
                    // Node elements accumulate in document order, and empty or invalid names are
                    // dropped without error.
                    case WDP_XML_NODE:
                        string aHierarchicalNodeName = ReadStringElement(anXmlReader, WDP_XML_NODE, WDP_XML_NAMESPACE);
                        if (!string.IsNullOrEmpty(aHierarchicalNodeName) && IsValidHierarchicalNodeName(aHierarchicalNodeName))
                        {
                            if (result.FullHierarchicalNodeNameList == null)
                            {
                                result.FullHierarchicalNodeNameList = new List<string>();
                            }
                            result.FullHierarchicalNodeNameList.Add(aHierarchicalNodeName);
                        }
                        break;
                    case WDP_XML_MEMO:
                        result.MemoText = ReadStringElement(anXmlReader, WDP_XML_MEMO, WDP_XML_NAMESPACE);
                        break;
                    case WDP_XML_METADATA:
                        // Passing true turns the access-date and update-date values into local
                        // display text.
                        ReadMetadataElement(anXmlReader, result.Metadata, true);
                        break;
                    case WDP_XML_WEB_PAGE:
                        // The returned string goes into PdfFilepath, and the out flag goes into
                        // IgnoredPageLoadErrrors. The base hook skips the element and returns null
                        // and false.
                        result.PdfFilepath = ReadWebPageElement(anXmlReader, result.SourceName, result.Metadata, out anIgnoredPageLoadErrors);
                        result.IgnoredPageLoadErrrors = anIgnoredPageLoadErrors;
                        break;
                    case WDP_XML_DATASET:
                        ReadDatasetElement(anXmlReader, result);
                        break;
                    case WDP_XML_ONLINE_DOCUMENT:
                        ReadOnlineContentElement(anXmlReader, result);
                        break;
                    case WDP_XML_LINKED_DOCUMENT:
                        ReadLinkedDocumentElement(anXmlReader, result);
                        break;
                    case WDP_XML_DESCRIPTION:
                        result.DescriptionText = ReadStringElement(anXmlReader, WDP_XML_DESCRIPTION, WDP_XML_NAMESPACE);
                        break;
                    default:
                        // Unknown elements are skipped together with their contents, so unexpected
                        // element types do not stop reading.
                        anXmlReader.Skip();
                        break;
                }
                // Moves past whitespace so the while test sees the next element or the root's end
                // tag.
                anXmlReader.MoveToContent();
            }
            return result;
        }

        /// <summary>
        /// Extension hooks for derived converters, like the three that follow. Each base version
        /// skips the whole element, so a converter that does not override one simply ignores that
        /// content.
        /// </summary>
        protected virtual string ReadWebPageElement(XmlReader anXmlReader, string aSourceName, Dictionary<string, string> aMetadata, out bool anIgnoredPageLoadErrors)
        {
            anXmlReader.Skip();
            anIgnoredPageLoadErrors = false;
            return null;
        }

        protected virtual void ReadDatasetElement(XmlReader anXmlReader, CapturePackageData aCapturePackageData)
        {
            anXmlReader.Skip();
        }

        protected virtual void ReadOnlineContentElement(XmlReader anXmlReader, CapturePackageData aCapturePackageData)
        {
            anXmlReader.Skip();
        }

        protected virtual void ReadLinkedDocumentElement(XmlReader anXmlReader, CapturePackageData aCapturePackageData)
        {
            anXmlReader.Skip();
        }

        /// <summary>
        /// Returns the text of the current element, which must have this name and namespace. It
        /// then moves on to the next content node, so the caller's NodeType checks see an element
        /// or end tag rather than whitespace.
        /// </summary>
        protected string ReadStringElement(XmlReader xmlReader, string anElementName, string aNameSpace)
        {
            string aString = xmlReader.ReadElementContentAsString(anElementName, aNameSpace);
            xmlReader.MoveToContent();
            return aString;
        }

        /// <summary>
        /// Parses with the current culture. Text without an offset is taken as UTC and any offset
        /// is converted to UTC, so the result has Kind Utc. Unparsable text yields
        /// DateTime.MinValue, the value TryParse writes on failure.
        /// </summary>
        protected static DateTime ReadDateElement(XmlReader anXmlReader, string anElementName, string aNameSpace)
        {
            DateTime result = DateTime.MinValue;
            string aDateString = anXmlReader.ReadElementContentAsString(anElementName, aNameSpace);
            anXmlReader.MoveToContent();
            DateTime.TryParse(aDateString, null, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out result);
            return result;
        }

        /// <summary>
        /// Reads consecutive Key children of a Metadata element into aMetadata, keyed by each name
        /// attribute. A missing or empty name throws InvalidInputFileException, and a name already
        /// in the dictionary makes Dictionary.Add throw ArgumentException. Any child other than Key
        /// ends the loop.
        /// </summary>
        protected void ReadMetadataElement(XmlReader anXmlReader, Dictionary<string, string> aMetadata, bool aConvertDataTimeValuesForAttributes)
        {
            anXmlReader.ReadStartElement(WDP_XML_METADATA);
            anXmlReader.MoveToContent();
            while (anXmlReader.NodeType == XmlNodeType.Element && anXmlReader.Name == WDP_XML_KEY)
            {
                string aKey = null;
                // The attribute is read without a namespace. MoveToContent below returns the
                // reader from the attribute to its element before the value is read.
                if (anXmlReader.MoveToAttribute(WDP_XML_ATT_NAME))
                {
                    aKey = anXmlReader.ReadContentAsString();
                }
                if (string.IsNullOrEmpty(aKey))
                {
                    throw new InvalidInputFileException();
                }
                anXmlReader.MoveToContent();
                string aValue = anXmlReader.ReadElementContentAsString(WDP_XML_KEY, WDP_XML_NAMESPACE);
                if (aConvertDataTimeValuesForAttributes)
                {
                    // Only the access-date and last-update keys are converted; every other value
                    // is kept exactly as read.
                    if (aKey.Equals(WDP_METADATA_ACCESS_DATE) || aKey.Equals(WDP_METADATA_UPATED))
                    {
                        // Change from UTC to local, makes no difference for NVivo since these are just displayed, but
                        // makes a big difference for the view only attributes dockpane
                        DateTime aDateValue;

                        if (DateTime.TryParse(aValue,
                                              null,
                                              DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
                                              out aDateValue))
                        {
                            // Format "g" gives the current culture's short date and short time, so
                            // seconds are dropped. An unparsable value keeps its original text.
                            aValue = aDateValue.ToLocalTime().ToString("g");
                        }
                    }
                }
                aMetadata.Add(aKey, aValue);
                anXmlReader.MoveToContent();
            }
            // Consumes the Metadata end tag and moves to the next content node for the caller's
            // loop.
            anXmlReader.ReadEndElement();
            anXmlReader.MoveToContent();
        }

        /// <summary>
        /// Accepts a name only when it has no forward slash, no run of three backslashes, no
        /// trailing backslash, and no single backslash before a double one, so every folder segment
        /// comes before every node segment. For example, Topics\\Parent\Child (\\ two backslashes,
        /// \ one) passes. Parent\Topics\\Child fails, because the text before the double backslash
        /// contains a single one. A name without any backslash is always valid.
        /// </summary>
        protected bool IsValidHierarchicalNodeName(string aHierachicalNodeName)
        {
            // Sanity check
            if (aHierachicalNodeName.Contains("/"))
            {
                return false;
            }
            // Only names containing a backslash get the structural checks. The trailing test below
            // rejects any final backslash, single or double, so a name ending in a folder
            // separator also fails.
            if (aHierachicalNodeName.Contains("\\"))
            {
                // No three or more backslashes
                if (aHierachicalNodeName.Contains("\\\\\\"))
                {
                    return false;
                }
                // Does not end in a single backslash
                if (aHierachicalNodeName.Substring(aHierachicalNodeName.Length - 1).Contains("\\"))
                {
                    return false;
                }
                string aSplitNames = aHierachicalNodeName;
                // Each pass removes the text up to and including the next double backslash. The
                // loop ends once only node segments remain.
                while (aSplitNames.Contains(FOLDER_SUFFIX))
                {
                    // Clip off a folder name
                    int aFolderSuffixPosition = aSplitNames.IndexOf(FOLDER_SUFFIX, StringComparison.InvariantCulture);
                    // No single backslashes up to the suffix
                    if (aSplitNames.Substring(0, aFolderSuffixPosition).Contains("\\"))
                    {
                        return false;
                    }
                    aSplitNames = aSplitNames.Substring(aFolderSuffixPosition + FOLDER_SUFFIX.Length);
                }
            }
            return true;
        }

        #region Export to NVivo XML

        /// <summary>
        /// Maps a cumulative folder path, with each segment still ending in its two backslashes, to
        /// its written folder ID. Its count also numbers new IDs, and keys compare
        /// case-sensitively.
        /// </summary>
        protected Dictionary<string, string> myFolderHierarchicalNameToFolderIdMap = new Dictionary<string, string>();

        /// <summary>
        /// Writes one Folder element and returns its ID, numbered from the current map count; with
        /// two folders mapped, the new ID is F3. This method does not add to the map, so the caller
        /// must record each ID before the next call or the next folder gets the same ID. The Parent
        /// child is written only for a non-empty parent ID.
        /// </summary>
        protected string WriteFolderElement(XmlWriter anXmlWriter, string aFolderName, string aFolderType,
                                               string aParentId)
        {
            string aFolderId = string.Format("F{0}", myFolderHierarchicalNameToFolderIdMap.Count + 1);
            anXmlWriter.WriteStartElement(WDP_XML_FOLDER);
            // Attributes
            anXmlWriter.WriteAttributeString("folderId", aFolderId);
            anXmlWriter.WriteAttributeString("type", aFolderType);
            // Name Element
            anXmlWriter.WriteElementString("Name", aFolderName);
            // Parent Element
            if (!string.IsNullOrEmpty(aParentId))
            {
                anXmlWriter.WriteElementString("Parent", aParentId);
            }
            anXmlWriter.WriteEndElement();
            return aFolderId;
        }

        /// <summary>
        /// Only creates to folder tree, does not create node elements
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="aFullHierarchicalNameList"></param>
        protected void WriteNodeFolders(XmlWriter xmlWriter,
                                             IEnumerable<string> aFullHierarchicalNameList)
        {
            // Trace with an empty map for Topics\\Area\\Parent\Child (\\ two backslashes, \ one):
            // the first pass writes folder Topics with no parent as F1. The second writes Area
            // with parent F1 as F2, keyed by the whole prefix so far. Parent\Child is left for
            // WriteNodes. A later name sharing the prefix reuses the mapped IDs instead of writing
            // new folders.
            foreach (string aHierarchicalNodeName in aFullHierarchicalNameList)
            {
                string aFolderHierarchicalName = string.Empty;
                string anRemainingName = aHierarchicalNodeName;
                // Test for source of Nodes System Folder
                if (anRemainingName.StartsWith(NODES_SYSTEM_FOLDER_PREFIX, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    // The prefix test ignores case, but the folder map keys do not.
                    anRemainingName = anRemainingName.Substring(NODES_SYSTEM_FOLDER_PREFIX.Length);
                }
                string aParentId = null;
                while (anRemainingName.Contains(FOLDER_SUFFIX))
                {
                    // Adding 2, the length of FOLDER_SUFFIX, keeps the separator inside the
                    // segment and in the cumulative key. It is cut off only for the written folder
                    // name.
                    int aFolderSuffixPosition = anRemainingName.IndexOf(FOLDER_SUFFIX, System.StringComparison.InvariantCulture) + 2;
                    string anNextFolderName = anRemainingName.Substring(0, aFolderSuffixPosition);
                    anRemainingName = anRemainingName.Substring(aFolderSuffixPosition);
                    aFolderHierarchicalName += anNextFolderName;
                    // Formal uniqueness test and folder element write
                    if (!myFolderHierarchicalNameToFolderIdMap.ContainsKey(aFolderHierarchicalName))
                    {
                        string aFolderId = WriteFolderElement(xmlWriter, anNextFolderName.Substring(0, anNextFolderName.Length - 2), WDP_XML_NODE, aParentId);
                        myFolderHierarchicalNameToFolderIdMap.Add(aFolderHierarchicalName, aFolderId);
                        // The folder just written, or the existing one found below, becomes the
                        // parent of the next segment.
                        aParentId = aFolderId;
                    }
                    else
                    {
                        aParentId = myFolderHierarchicalNameToFolderIdMap[aFolderHierarchicalName];
                    }
                }
            }
        }

        /// <summary>
        /// Writes the single classification, always with ID C1, plus one Attribute element per
        /// distinct metadata key that GetEndNoteFieldId maps to a non-empty field ID. It also
        /// rebuilds each package's MappedMetadata from attribute ID to value. IDs come from the
        /// count of mapped keys: for a non-video type whose first package has url then title, the
        /// reference type is A1, url A2 and title A3. A second package holding only title reuses
        /// A3.
        /// </summary>
        protected string WriteClassificationElement(XmlWriter aXmlWriter, List<CapturePackageData> aCapturePackageDataList, string aSourceReferenceType)
        {
            string aClassificationId = string.Format("C{0}", 1);
            aXmlWriter.WriteStartElement("Classification");
            aXmlWriter.WriteAttributeString("classificationId", aClassificationId);
            string aReferenceTypeAttributeId = null;
            // Attributes
            if (aSourceReferenceType != REFERENCE_TYPE_YOU_TUBE)
            {
                // For every type except REFERENCE_TYPE_YOU_TUBE, the classification carries the
                // reference type field and an A1 attribute. The value of that attribute in each
                // package is the type name itself.
                aXmlWriter.WriteAttributeString("endnoteId", REFERENCE_FIELD_ID_REFERENCE_TYPE);
                aReferenceTypeAttributeId = string.Format("A{0}", 1);
                aXmlWriter.WriteStartElement("Attribute");
                aXmlWriter.WriteAttributeString("attributeId", aReferenceTypeAttributeId);
                aXmlWriter.WriteAttributeString("endnoteId", REFERENCE_FIELD_ID_REFERENCE_TYPE);
                aXmlWriter.WriteEndElement();
            }
            else
            {
                // This classification has no reference type attribute, so its first metadata
                // attribute is A1.
                aXmlWriter.WriteAttributeString("endnoteId", CLASSIFICATION_ID_YOU_TUBE);
            }

            Dictionary<string, string> aFieldIdToAttributeIdMap = new Dictionary<string, string>();
            // Reference type is default metadata, although only required for web pages and sources with an Capture providing metadata
            if (aReferenceTypeAttributeId != null)
            {
                aFieldIdToAttributeIdMap.Add(aSourceReferenceType, aReferenceTypeAttributeId);
            }
            foreach (CapturePackageData aCapturePackageData in aCapturePackageDataList)
            {
                // Replaces whatever the package held, so this must run before
                // WriteLinkedSourceElement reads the map.
                aCapturePackageData.MappedMetadata = new Dictionary<string, string>();
                if (aReferenceTypeAttributeId != null)
                {
                    aCapturePackageData.MappedMetadata.Add(aReferenceTypeAttributeId, aSourceReferenceType);
                }
                foreach (string aMetadataKey in aCapturePackageData.Metadata.Keys)
                {
                    // There's no presumptions on valid metadata packages
                    if (!aFieldIdToAttributeIdMap.ContainsKey(aMetadataKey))
                    {
                        // Numbered from the map count before the key is added. A key with an empty
                        // field ID is not added, so it takes no number and is looked up again for
                        // the next package.
                        string anAttributeIdentifier = string.Format("A{0}", aFieldIdToAttributeIdMap.Keys.Count + 1);
                        string anEndnoteFieldId = GetEndNoteFieldId(aMetadataKey, aSourceReferenceType);
                        if (!string.IsNullOrEmpty(anEndnoteFieldId))
                        {
                            aXmlWriter.WriteStartElement("Attribute");
                            aXmlWriter.WriteAttributeString("attributeId", anAttributeIdentifier);
                            aXmlWriter.WriteAttributeString("endnoteId", anEndnoteFieldId);
                            aXmlWriter.WriteEndElement();
                            aCapturePackageData.MappedMetadata.Add(anAttributeIdentifier,
                                                                   aCapturePackageData.Metadata[aMetadataKey]);
                            aFieldIdToAttributeIdMap.Add(aMetadataKey, anAttributeIdentifier);
                        }
                    }
                    else
                    {
                        // A key that is already mapped reuses its attribute ID, so all packages
                        // share one attribute per key.
                        aCapturePackageData.MappedMetadata.Add(aFieldIdToAttributeIdMap[aMetadataKey],
                                                               aCapturePackageData.Metadata[aMetadataKey]);
                    }
                }
            }
            aXmlWriter.WriteEndElement();
            return aClassificationId;
        }

        /// <summary>
        /// Returns the field ID written as endnoteId for a metadata key. Returning null or empty
        /// leaves the key out of the classification and out of MappedMetadata.
        /// </summary>
        protected abstract string GetEndNoteFieldId(string aMetadataKey, string aSourceReferenceType);

        /// <summary>
        /// Writes a Source element pointing to aFilepath and returns its ID: D followed by the
        /// incremented source counter, so the first is D1. Capture attributes appear only with a
        /// non-empty capture identifier, with the date in sortable "s" form. Child order is Name,
        /// optional Description, LinkedContent, optional Folder, then an optional Classification
        /// holding one Value per MappedMetadata entry.
        /// </summary>
        protected string WriteLinkedSourceElement(XmlWriter aXmlWriter, CapturePackageData aCapturePackageData, string aSourceName, string aDescription, string aFilepath, string aContentType, string aFolderId, string aClassificationId, string aCaptureIdentifier, DateTime aCaptureDatetime)
        {
            string aSourceId = "D{0}";
            aSourceId = string.Format(aSourceId, ++myCreatedSourceCount);
            aXmlWriter.WriteStartElement("Source");
            // Attributes
            aXmlWriter.WriteAttributeString("sourceId", aSourceId);
            aXmlWriter.WriteAttributeString("sourceType", "Internal");
            aXmlWriter.WriteAttributeString(WDP_XML_ATT_CONTENT_TYPE, aContentType);
            // Capture location information
            if (!string.IsNullOrEmpty(aCaptureIdentifier))
            {
                aXmlWriter.WriteAttributeString("captureIdentifier", aCaptureIdentifier);
                aXmlWriter.WriteAttributeString("captureDate", aCaptureDatetime.ToString("s"));
            }
            // Name element
            aXmlWriter.WriteElementString("Name", aSourceName);
            if (!string.IsNullOrEmpty(aDescription))
            {
                aXmlWriter.WriteElementString(WDP_XML_DESCRIPTION, aDescription);
            }
            // Linked Content Element
            aXmlWriter.WriteElementString("LinkedContent", aFilepath);
            // Folder Element
            if (!string.IsNullOrEmpty(aFolderId))
            {
                aXmlWriter.WriteElementString(WDP_XML_FOLDER, aFolderId);
            }
            // Classificaton element
            if (!string.IsNullOrEmpty(aClassificationId))
            {
                aXmlWriter.WriteStartElement("Classification");
                aXmlWriter.WriteAttributeString("classificationId", aClassificationId);
                foreach (string aAttributeId in aCapturePackageData.MappedMetadata.Keys)
                {
                    aXmlWriter.WriteStartElement("Value");
                    aXmlWriter.WriteAttributeString("attributeId", aAttributeId);
                    aXmlWriter.WriteString(aCapturePackageData.MappedMetadata[aAttributeId]);
                    aXmlWriter.WriteEndElement();
                }
                aXmlWriter.WriteEndElement();
            }
            aXmlWriter.WriteEndElement();
            return aSourceId;
        }

        /// <summary>
        /// Writes a memo Source with its text embedded as unformatted text. Its IDs use a separate
        /// counter, M1, M2 and so on, so they never clash with the D IDs of linked sources.
        /// </summary>
        protected string WriteMemoSourceElement(XmlWriter aXmlWriter, string aSourceName, string aMemoText)
        {
            string aSourceId = "M{0}";
            aSourceId = string.Format(aSourceId, ++myCreatedMemoCount);
            aXmlWriter.WriteStartElement("Source");
            // Attributes
            aXmlWriter.WriteAttributeString("sourceId", aSourceId);
            aXmlWriter.WriteAttributeString("sourceType", WDP_XML_MEMO);
            aXmlWriter.WriteAttributeString(WDP_XML_ATT_CONTENT_TYPE, "UnformattedText");
            // Name Elemen
            aXmlWriter.WriteElementString("Name", aSourceName);
            // Embedded Content
            aXmlWriter.WriteElementString("EmbeddedContent", aMemoText);
            aXmlWriter.WriteEndElement();
            return aSourceId;
        }

        /// <summary>
        /// IDs of nodes created as the last segment of a name. Nodes reached only as ancestors, or
        /// already present, are not added.
        /// </summary>
        protected List<string> myLeafNodes = new List<string>();
        /// <summary>
        /// Maps the full hierarchical name, folders included and ending in one backslash, to its
        /// node ID. Its count numbers new nodes, and the same node name under different parents or
        /// folders gets separate IDs.
        /// </summary>
        protected Dictionary<string, string> myNodeHierarchicalNameToNodeIdMap = new Dictionary<string, string>();
        
        /// <summary>
        /// Relies on WriteNodeFolders having mapped the folder part first; if that prefix is not in
        /// the map, the top node gets no folder. Trace for Topics\\Area\\Parent\Child (\\ two
        /// backslashes, \ one), with the folders mapped as F1 and F2 and no nodes yet: the folder
        /// part gives F2. Parent is written as N1 in folder F2, then Child as N2 under N1 with no
        /// folder. Only N2 goes into myLeafNodes.
        /// </summary>
        protected void WriteNodes(XmlWriter xmlWriter, IEnumerable<string> aFullHierarchicalNameList)
        {
            // Iterate Nodes to commit
            foreach (string aHierarchicalNodeName in aFullHierarchicalNameList)
            {
                string aParentFolderName = string.Empty;
                string aRemainingName = aHierarchicalNodeName;
                // Test for source of Nodes System Folder
                if (aRemainingName.StartsWith(NODES_SYSTEM_FOLDER_PREFIX, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    aRemainingName = aRemainingName.Substring(NODES_SYSTEM_FOLDER_PREFIX.Length);
                }
                // Parse remaining nodes and create as required
                string aParentFolderId = null;
                if (aRemainingName.Contains(FOLDER_SUFFIX))
                {
                    // Cuts just after the last double backslash and keeps it, so the prefix
                    // matches the cumulative keys written by WriteNodeFolders.
                    aParentFolderName = aRemainingName.Substring(0, aRemainingName.LastIndexOf(FOLDER_SUFFIX, StringComparison.InvariantCulture) + FOLDER_SUFFIX.Length);
                    aRemainingName = aRemainingName.Substring(aParentFolderName.Length);
                    if (myFolderHierarchicalNameToFolderIdMap.ContainsKey(aParentFolderName))
                    {
                        aParentFolderId = myFolderHierarchicalNameToFolderIdMap[aParentFolderName];
                    }
                }

                // Create ancestors as required
                string aProcessedHierarchicalName = aParentFolderName;
                string aParentNodeId = null;
                while (aRemainingName.Contains(NODE_SUFFIX))
                {
                    // Clip off a node name
                    int aNodeSuffixPosition = aRemainingName.IndexOf(NODE_SUFFIX, StringComparison.InvariantCulture) + 1;
                    string anAncestorNodeName = aRemainingName.Substring(0, aNodeSuffixPosition);
                    aRemainingName = aRemainingName.Substring(aNodeSuffixPosition);
                    aProcessedHierarchicalName += anAncestorNodeName;
                    if (!myNodeHierarchicalNameToNodeIdMap.ContainsKey(aProcessedHierarchicalName))
                    {
                        // Only the topmost new node gets the folder; deeper nodes link to their
                        // parent node instead. The trailing backslash is removed from the written
                        // name.
                        string aNodeId = WriteNodeElement(xmlWriter, aProcessedHierarchicalName, anAncestorNodeName.Substring(0, anAncestorNodeName.Length - 1), aParentNodeId, aParentNodeId != null ? null : aParentFolderId);
                        aParentNodeId = aNodeId;
                        // A name ending in a backslash has nothing left after its last segment, so
                        // that node counts as a leaf.
                        if (string.IsNullOrEmpty(aRemainingName))
                        {
                            myLeafNodes.Add(aNodeId);
                        }
                    }
                    else
                    {
                        aParentNodeId = myNodeHierarchicalNameToNodeIdMap[aProcessedHierarchicalName];
                    }
                }
                // Check if node exists and create if not
                if(!string.IsNullOrEmpty(aRemainingName))
                {
                    aProcessedHierarchicalName += aRemainingName;
                    // Nodes from tags or attribute dependancies might not have a backslash terminated, make it so before checking
                    if(!aProcessedHierarchicalName.EndsWith(NODE_SUFFIX))
                    {
                        // Appending the suffix gives Parent\Child and Parent\Child\ one shared
                        // key, so neither form creates a duplicate node.
                        aProcessedHierarchicalName += NODE_SUFFIX;
                    }
                    if (!myNodeHierarchicalNameToNodeIdMap.ContainsKey(aProcessedHierarchicalName))
                    {
                        // There is no else branch: an existing node is neither written again nor
                        // added to myLeafNodes again.
                        string aNodeId = WriteNodeElement(xmlWriter, aProcessedHierarchicalName, aRemainingName, aParentNodeId, aParentNodeId != null ? null : aParentFolderId);
                        myLeafNodes.Add(aNodeId);
                    }
                }
            }
        }

        /// <summary>
        /// Numbers the node from the map count and records it before writing, so the next call gets
        /// the next number. Dictionary.Add throws if the hierarchical name is already mapped, so
        /// both callers test ContainsKey first.
        /// </summary>
        protected string WriteNodeElement(XmlWriter anXmlWriter, string aHierarchicalNodeName, string aNodeName, string aParentId, string aFolderId)
        {
            string aNodeId = string.Format("N{0}", myNodeHierarchicalNameToNodeIdMap.Count + 1);
            myNodeHierarchicalNameToNodeIdMap.Add(aHierarchicalNodeName, aNodeId);
            ConverterUtil.WriteNodeElement(anXmlWriter, aNodeName, aNodeId, aParentId, aFolderId);
            return aNodeId;
        }

        /// <summary>
        /// WriteLinkedSourceElement and WriteMemoSourceElement increment these before use. Like the
        /// maps above, nothing in this class resets them, so a reused instance continues its
        /// numbering.
        /// </summary>
        protected int myCreatedSourceCount;
        protected int myCreatedMemoCount;

        #endregion

        #region Helpers

        /// <summary>
        /// Maps an extension, with its leading dot and in any letter case, to a content type name:
        /// ".PDF" gives "PDF" and ".docx" gives "Text". An unlisted extension, or one without the
        /// dot, returns null.
        /// </summary>
        protected string GetContentTypeFromExtension(string anExtension)
        {
            switch (anExtension.ToLower())
            {
                case EXTENSION_DOC:
                case EXTENSION_DOCX:
                    return "Text";
                case EXTENSION_RTF:
                    return "RTF";
                case EXTENSION_TXT:
                    return "UnformattedText";
                case EXTENSION_PDF:
                    return "PDF";
                case EXTENSION_MP3:
                case EXTENSION_WMA:
                case EXTENSION_WAV:
                case EXTENSION_M4A:
                    return "Audio";
                case EXTENSION_MPG:
                case EXTENSION_MPEG:
                case EXTENSION_MPE:
                case EXTENSION_WMV:
                case EXTENSION_AVI:
                case EXTENSION_THREEGP:
                case EXTENSION_MTS:
                case EXTENSION_M2TS:
                case EXTENSION_MOV:
                case EXTENSION_QT:
                case EXTENSION_MP4:
                    return "Video";
                case EXTENSION_JPG:
                case EXTENSION_JPEG:
                case EXTENSION_GIF:
                case EXTENSION_TIF:
                case EXTENSION_TIFF:
                case EXTENSION_BMP:
                case EXTENSION_PNG:
                    return "Image";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Removes at most one leading backslash: one backslash before Folder gives Folder, and two
        /// leave one. Null, empty and forward-slash names pass through unchanged.
        /// </summary>
        protected string StripLeadingSlash(string aFolderName)
        {
            if(!string.IsNullOrEmpty(aFolderName) && aFolderName.StartsWith("\\"))
            {
                return aFolderName.Substring(1);
            }
            return aFolderName;
        }
        #endregion       
        #endregion
    }
}
