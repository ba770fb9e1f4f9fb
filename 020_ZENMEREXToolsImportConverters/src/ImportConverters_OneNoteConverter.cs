using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using Xceed.FileSystem;
using Xceed.Zip;

namespace ZENMEREX.Tools.ImportConverters
{
    /// <summary>
    /// Defines options applied during the import
    /// </summary>
    public enum ImportOptions
    {
        /// <summary>
        /// Specifies whether tags should be created in the project file as NVivo single
        /// selection value nodes or as NVivo cases linked to a Tags node in the project file. 
        /// May be boolean value "true" or "false" 
        /// If not specified, default value of "false" applied
        /// </summary>
        CreateTagsAsNodes,

        /// <summary>
        /// Specifies whether the internal folderhierarchy structure of the expored file should
        /// created in the NVivo project file.
        /// May be boolean value "true" or "false" 
        /// If not specified, default value of "true" applied
        /// </summary>
        CreateFolderStructure               
    }

    /// <summary>
    /// Handles the parsing and conversion of .nvoz files (as exported by NVivo portion of the
    /// OneNote Integration Plugin) into .nvi files (NVivoImport) loadable by NVivo
    /// </summary>
    public class OneNoteConverter : NVivoCaptureConverter
    {
        private const string NVOZ_MANIFEST_FILENAME = "Manifest.xml";

        private const string NVOX_XML_MANIFEST_NAMESPACE = "http://zenmerex.com.au/NVivoOneNoteExportManifestSchema.xsd";

        private const string NVOZ_XML_MANIFEST_ROOT = "Manifest";
        private const string NVOX_XML_MANIFEST_PACKAGE_NAME = "PackageName";
        private const string NVOX_XML_MANIFEST_CREATION_DATE = "CreationDate";
        private const string NVOX_XML_MANIFEST_PAGE = "Page";
        private const string NVOX_XML_MANIFEST_PAGE_NAME = "Name";
        private const string NVOX_XML_MANIFEST_PAGE_FILENAME = "Filename";
        private const string NVOX_XML_MANIFEST_PAGE_LAST_UPDATED = "LastUpdated";
        private const string NVOX_XML_MANIFEST_HAS_ATTACHMENTS = "hasAttachments";

        private readonly IImportConverterProgressAndCancellation myProgressAndCancellationProvider;

        /// <summary>
        /// Instantiates the OneNoteConverter with the progress and cancellation provider.
        /// </summary>
        /// <param name="aProgressAndCancellationProvider"></param>
        public OneNoteConverter(IImportConverterProgressAndCancellation aProgressAndCancellationProvider)
        {
            myProgressAndCancellationProvider = aProgressAndCancellationProvider;
        }

        /// <summary>
        /// Parses the provided .nvoz file for OneNoteItems metadata, and converts these to SourceMetadata for
        /// subsequent verification and eventual import as NVivoImport format
        /// </summary>
        /// <param name="anInputFile">.nvoz file</param>
        /// <returns>Metadata for OneNoteItems contained in the .nvoz file</returns>
        public override System.Collections.Generic.List<SourceMetadata> ParseMetadata(string anInputFile)
        {
            if (!File.Exists(anInputFile))
            {
                throw new System.IO.FileNotFoundException();
            }

            AbstractFile aFile = new DiskFile(anInputFile);
            ZippedFile aManifestZippedFile = new ZippedFile(aFile, NVOZ_MANIFEST_FILENAME);
            // The manifest is read directly from the archive entry without being extracted to
            // disk.
            using (XmlReader aXmlReader = XmlReader.Create(aManifestZippedFile.OpenRead()))
            {

                // Move to first content node and check is element with valid manifest root element
                aXmlReader.MoveToContent();
                // The manifest root must be the first element. Anything else is rejected before
                // parsing.
                if (aXmlReader.NodeType != XmlNodeType.Element || aXmlReader.Name != NVOZ_XML_MANIFEST_ROOT)
                {
                    throw new InvalidInputFileException();
                }

                return ParseManifest(aXmlReader, anInputFile);
            }
        }

        /// <summary>
        /// Convert the provided .nvoz file, with relevant metadata configuration, to NVivoImport in .nvi format
        /// ready for import to an NVivo project.
        /// </summary>
        /// <param name="anInputFile"></param>
        /// <param name="aSourceMetadataList"></param>
        /// <param name="anOutputFile"></param>
        /// <param name="anOptionsList"></param>
        /// <param name="aGetLocalizedString"></param>
        /// <returns></returns>
        public override List<SourceMetadata> Convert(string anInputFile, IEnumerable<SourceMetadata> aSourceMetadataList, string anOutputFile, List<KeyValuePair<ImportOptions, string>> anOptionsList, Func<string, string> aGetLocalizedString)
        {
            if (!File.Exists(anInputFile))
            {
                throw new System.IO.FileNotFoundException();
            }

            // Folder creation stays on unless the option is given.
            bool aCreateFolderStructure = true;

            
            // Iterate through options
            foreach (KeyValuePair<ImportOptions, string> aOption in anOptionsList)
            {
                ImportOptions optionType = aOption.Key;

                if (optionType == ImportOptions.CreateFolderStructure)
                {
                    // TryParse sets the out value to false when it fails, so any value that is not
                    // a boolean turns folder creation off.
                    Boolean.TryParse(aOption.Value, out aCreateFolderStructure);
                }
            }

            // The extracted files are placed under this folder for the import that follows.
            myTempFolder = ConverterUtil.GetTempFolder();

            try
            {
                AbstractFile aFile = new DiskFile(anInputFile);

                var aCapturePackageDataList = new List<CapturePackageData>();
                foreach(var aSourceData in aSourceMetadataList)
                {
                    ZippedFile aDataCaptureFile = new ZippedFile(aFile, aSourceData.ArchiveFilepath);
                    using (XmlReader aDataCaptureXmlReader = XmlReader.Create(aDataCaptureFile.OpenRead()))
                    {
                        aDataCaptureXmlReader.MoveToContent();
                        // Every page entry must point to a data package whose root is the web data
                        // package element.
                        if (aDataCaptureXmlReader.NodeType != XmlNodeType.Element || aDataCaptureXmlReader.Name != WDP_XML_NVIVO_WEB_DATA_PACKAGE)
                        {
                            throw new InvalidInputFileException();
                        }

                        var aCapturePackageData = GetCapturePackageData(aDataCaptureXmlReader, aSourceData);
                        aCapturePackageDataList.Add(aCapturePackageData);
                    }

                    // Check whether cancelled, if so, return
                    if (myProgressAndCancellationProvider != null && myProgressAndCancellationProvider.IsCancellationRequested)
                    {
                        // On cancellation an empty list is returned, and no output file has been
                        // created yet.
                        return Enumerable.Empty<SourceMetadata>().ToList();
                    }

                }

                // If no pages were selected, this is treated as an invalid input rather than
                // producing an empty output file.
                if (aCapturePackageDataList.Count == 0)
                {
                    throw new InvalidInputFileException();
                }

                using (XmlWriter aXmlWriter = XmlWriter.Create(anOutputFile, new XmlWriterSettings { Indent = true }))
                {
                    aXmlWriter.WriteStartDocument();
                    aXmlWriter.WriteStartElement("NVivoImport", "http://zenmerex.com.au/NVivoInterchangeFileXMLSchema.xsd");
                    aXmlWriter.WriteAttributeString(WDP_XML_ATT_SCHEMA_VERSION, ConverterUtil.NVIVO_INTERCHANGE_FORMAT_SCHEMA_VERSION);

                    // If create folder structure
                    if (aCreateFolderStructure == true)
                    {
                        foreach (var aCapturePackageData in aCapturePackageDataList)
                        {
                            if (!string.IsNullOrEmpty(aCapturePackageData.InternalFolderName))
                            {
                                string aParentFolderHierarcicalName = string.Empty;
                                string aParentFolderId = null;
                                string[] aInternalFolderHierarchy = aCapturePackageData.InternalFolderName.Split('\\');
                                foreach (string aInternalFolderName in aInternalFolderHierarchy)
                                {
                                    // Every hierarchy key ends with a backslash, so "Sec\Sub"
                                    // produces the keys "Sec\" and then "Sec\Sub\". This suffix
                                    // has to match the lookups made later when sources are
                                    // written.
                                    aParentFolderHierarcicalName += aInternalFolderName + "\\";
                                    // Folders shared by several pages are written only once. Later
                                    // pages reuse the stored id as the parent for the next level
                                    // down.
                                    if (!myFolderHierarchicalNameToFolderIdMap.ContainsKey(aParentFolderHierarcicalName))
                                    {
                                        string aFolderId = WriteFolderElement(aXmlWriter, aInternalFolderName, "Internal", aParentFolderId);
                                        myFolderHierarchicalNameToFolderIdMap.Add(aParentFolderHierarcicalName, aFolderId);
                                        aParentFolderId = aFolderId;
                                    }
                                    else
                                    {
                                        aParentFolderId = myFolderHierarchicalNameToFolderIdMap[aParentFolderHierarcicalName];
                                    }

                                }
                                // A page gets its own folder only when it has attachments, keyed
                                // as "Sec\Sub\PageName\". The attachment loop looks up this same
                                // key.
                                if (aCapturePackageData.LinkedDocumentAttachedResources.Count > 0)
                                {
                                    aParentFolderHierarcicalName += aCapturePackageData.SourceName + "\\";
                                    if (!myFolderHierarchicalNameToFolderIdMap.ContainsKey(aParentFolderHierarcicalName))
                                    {
                                        string aFolderId = WriteFolderElement(aXmlWriter, aCapturePackageData.SourceName, "Internal", aParentFolderId);
                                        myFolderHierarchicalNameToFolderIdMap.Add(aParentFolderHierarcicalName, aFolderId);
                                    }
                                }
                            }
                        }                            
                    }
                    
                    string aClassificationId = null;

                    // Write out metadata fields for this set of capture packages - assume common set of fields identical per 
                    // file being imported
                    if (aCapturePackageDataList[0].Metadata.Count > 0)
                    {
                        aClassificationId = WriteClassificationElement(aXmlWriter, aCapturePackageDataList, REFERENCE_TYPE_GENERIC);
                    }
                    for (int aSourceIndex = 0; aSourceIndex < aCapturePackageDataList.Count; aSourceIndex++)
                    {
                        CapturePackageData aCapturePackageData = aCapturePackageDataList[aSourceIndex];
                        // This is built the same way as the last key written in the hierarchy
                        // loop. When the folder structure option is off, or the page has no
                        // internal folder, the map has no entry and the source is written with a
                        // null folder id.
                        string aSourceFolderHierarchicalName = aCapturePackageData.InternalFolderName + "\\";
                        string aSourceFolderId = myFolderHierarchicalNameToFolderIdMap.ContainsKey(aSourceFolderHierarchicalName) ? myFolderHierarchicalNameToFolderIdMap[aSourceFolderHierarchicalName] : null;

                        // Only proceed if valid item file found in the package
                        string aItemFilename = Path.GetFileName(aCapturePackageData.LinkedDocumentPrimaryDocument);
                        if (!string.IsNullOrEmpty(aItemFilename))
                        {
                            // local reference identifier copied from WDP import process
                            string aLocalReferenceIdentifier = "F" + aSourceIndex;
                            string aContentReference = Path.Combine(aLocalReferenceIdentifier, aItemFilename);
                            string aDiskItem = Path.Combine(myTempFolder, aContentReference);

                            // Write linked source element
                            WriteLinkedSourceElement(aXmlWriter, aCapturePackageData, aCapturePackageData.SourceName, aCapturePackageData.DescriptionText, aDiskItem, "Text", aSourceFolderId, aClassificationId, aCapturePackageData.SourceMetadata.CaptureUrl, aCapturePackageData.SourceMetadata.ModifiedDateTime);

                            // Write out item file to disk (needed by NVivo subsequently)
                            ZippedFile aItemDataFile = new ZippedFile(aFile, aCapturePackageData.LinkedDocumentPrimaryDocument);
                            AbstractFile aDiskFile = new DiskFile(aDiskItem);
                            aItemDataFile.CopyTo(aDiskFile, true);

                            // Now process attachments
                            string aWriteItemFolderHierarcicalName = aCapturePackageData.InternalFolderName + "\\" + aCapturePackageData.SourceName + "\\";
                            string aWriteItemFolderId = myFolderHierarchicalNameToFolderIdMap.ContainsKey(aWriteItemFolderHierarcicalName) ? myFolderHierarchicalNameToFolderIdMap[aWriteItemFolderHierarcicalName] : null;

                            foreach (var aLinkedDocumentAttachment in aCapturePackageData.LinkedDocumentAttachedResources)
                            {
                                string aUniversalType = GetContentTypeFromExtension(Path.GetExtension(aLinkedDocumentAttachment[1]));

                                // Get name of save item
                                string aWriteItemFilename = Path.GetFileName(aLinkedDocumentAttachment[1]);

                                // Write out attachments - if supported type
                                if (!string.IsNullOrEmpty(aUniversalType) && !string.IsNullOrEmpty(aWriteItemFilename))
                                {
                                    aContentReference = Path.Combine(aLocalReferenceIdentifier, aWriteItemFilename);
                                    aDiskItem = Path.Combine(myTempFolder, aContentReference);

                                    // Write as a linked source element
                                    WriteLinkedSourceElement(aXmlWriter, aCapturePackageData, aLinkedDocumentAttachment[0], String.Empty, aDiskItem, aUniversalType, aWriteItemFolderId, null, null, DateTime.MinValue);

                                    // Write out item file to disk (needed by NVivo subsequently)
                                    aItemDataFile = new ZippedFile(aFile, aLinkedDocumentAttachment[1]);
                                    aDiskFile = new DiskFile(aDiskItem);
                                    aItemDataFile.CopyTo(aDiskFile, true);

                                    // OLE attachments come in as Read Only - need to set to be writable so that NVivo
                                    // can remove the file in one of their deferred actions - yuck.
                                    if ((aDiskFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                    {
                                        // The flag was just checked to be set, so subtracting it
                                        // clears only the read-only bit and leaves the other
                                        // attributes as they were. The import later has to remove
                                        // this file, and a read-only copy would block that.
                                        aDiskFile.Attributes -= FileAttributes.ReadOnly;
                                    }
                                }

                            }
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                // XML parse errors are reported as an invalid input file, with the original kept
                // as the inner exception. Other exceptions are rethrown unchanged, so their stack
                // trace is kept.
                if (ex is System.Xml.XmlException)
                {
                    throw new InvalidInputFileException("Xml Invalid", ex);
                }
                else
                {
                    throw;
                }
            }

            // On success the result is always an empty list.
            return new System.Collections.Generic.List<SourceMetadata>();
        }

        /// <summary>
        /// Parses the manifest of NVOZ files for source metadata
        /// </summary>
        /// <param name="anXmlReader"></param>
        /// <param name="anInputFile"></param>
        /// <returns></returns>
        private List<SourceMetadata> ParseManifest(XmlReader anXmlReader, string anInputFile)
        {
            anXmlReader.ReadStartElement(NVOZ_XML_MANIFEST_ROOT);
            anXmlReader.MoveToContent();

            // Read package name (UI convenience)
            ConverterUtil.GetValidName(ReadStringElement(anXmlReader, NVOX_XML_MANIFEST_PACKAGE_NAME, NVOX_XML_MANIFEST_NAMESPACE));
            anXmlReader.MoveToContent();

            // Read export date (captured date convenience)
            DateTime aCreationDate = ReadDateElement(anXmlReader, NVOX_XML_MANIFEST_CREATION_DATE, NVOX_XML_MANIFEST_NAMESPACE);
            // A manifest with no readable creation date gives an empty list instead of an
            // exception.
            if (aCreationDate == DateTime.MinValue)
            {
                // If no date - then we're outta here
                return new System.Collections.Generic.List<SourceMetadata>();
            }

            List<SourceMetadata> aMetadata = new System.Collections.Generic.List<SourceMetadata>();

            // Read pages into linked source elements
            while (anXmlReader.NodeType == XmlNodeType.Element && anXmlReader.Name == NVOX_XML_MANIFEST_PAGE)
            {
                string aPageName = null;
                string aLongPageName = null;
                string aWDPArchivePath = null;
                DateTime aLastModified = DateTime.MinValue;
                bool aHasAttachments = false;

                // Get attribute - _before_ we move into the child elements
                if (anXmlReader.MoveToAttribute(NVOX_XML_MANIFEST_HAS_ATTACHMENTS))
                {
                    aHasAttachments = anXmlReader.ReadContentAsBoolean();
                }
                
                anXmlReader.ReadStartElement(NVOX_XML_MANIFEST_PAGE);
                anXmlReader.MoveToContent();
                while (anXmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (anXmlReader.Name)
                    {
                        case NVOX_XML_MANIFEST_PAGE_NAME:
                            aLongPageName = ReadStringElement(anXmlReader, NVOX_XML_MANIFEST_PAGE_NAME, NVOX_XML_MANIFEST_NAMESPACE);
                            int slashIndex = aLongPageName.LastIndexOf('\\');
                            // Only the text after the last backslash becomes the page name, so
                            // "Sec\Page" gives "Page". The full path is kept as CaptureUrl.
                            aPageName = (slashIndex > -1) ? aLongPageName.Substring(slashIndex + 1) : aLongPageName;
                            break;
                        case NVOX_XML_MANIFEST_PAGE_FILENAME:
                            aWDPArchivePath = ReadStringElement(anXmlReader, NVOX_XML_MANIFEST_PAGE_FILENAME, NVOX_XML_MANIFEST_NAMESPACE);
                            break;
                        case NVOX_XML_MANIFEST_PAGE_LAST_UPDATED:
                            aLastModified = ReadDateElement(anXmlReader, NVOX_XML_MANIFEST_PAGE_LAST_UPDATED, NVOX_XML_MANIFEST_NAMESPACE);
                            break;
                        default:
                            // Unknown child elements are skipped with their whole subtree, which
                            // keeps the reader on the next sibling.
                            anXmlReader.Skip();
                            break;
                    }
                    anXmlReader.MoveToContent();
                }

                // Validate complete set of data - then add
                if (!string.IsNullOrEmpty(aPageName) && !string.IsNullOrEmpty(aWDPArchivePath) && aLastModified > DateTime.MinValue)
                {
                    SourceMetadata aSourceMetadata = new SourceMetadata
                    {
                        Filepath = anInputFile,
                        Name = aPageName,
                        CaptureDatetime = aCreationDate,
                        ModifiedDateTime = aLastModified,
                        CaptureUrl = aLongPageName,
                        ArchiveFilepath = aWDPArchivePath,
                        HasAttachments = aHasAttachments,
                    };

                    aMetadata.Add(aSourceMetadata);
                }

                // This consumes the Page end tag, so the loop condition then checks the next
                // sibling.
                anXmlReader.ReadEndElement();
                anXmlReader.MoveToContent();
            }

            return aMetadata;
        }

        protected override void ReadLinkedDocumentElement(XmlReader anXmlReader, CapturePackageData aCapturePackageData)
        {
            anXmlReader.ReadStartElement(WDP_XML_LINKED_DOCUMENT);
            anXmlReader.MoveToContent();
            // The primary document element is required and must come first. Without it the package
            // is rejected.
            if (anXmlReader.NodeType == XmlNodeType.Element && anXmlReader.Name == WDP_XML_LINKED_DOCUMENT_PRIMARY_DOCUMENT)
            {
                aCapturePackageData.LinkedDocumentPrimaryDocument = anXmlReader.ReadElementContentAsString(WDP_XML_LINKED_DOCUMENT_PRIMARY_DOCUMENT, WDP_XML_NAMESPACE);
                anXmlReader.MoveToContent();
            }
            else
            {
                throw new InvalidInputFileException();
            }

            while (anXmlReader.NodeType == XmlNodeType.Element && anXmlReader.Name == WDP_XML_LINKED_DOCUMENT_ATTACHED_RESOURCE)
            {
                // Get name element
                string aResourceName = null;
                if (anXmlReader.MoveToAttribute(WDP_XML_ATT_NAME))
                {
                    aResourceName = anXmlReader.ReadContentAsString();
                    anXmlReader.MoveToContent();
                }

                // If no name then is invalid file
                if (string.IsNullOrEmpty(aResourceName))
                {
                    throw new InvalidInputFileException();
                }

                string aResourcePath = anXmlReader.ReadElementContentAsString(WDP_XML_LINKED_DOCUMENT_ATTACHED_RESOURCE, WDP_XML_NAMESPACE);
                // Each entry holds the display name at index 0 and the archive path at index 1,
                // and the attachment loop in Convert relies on this order.
                aCapturePackageData.LinkedDocumentAttachedResources.Add(new System.Collections.Generic.List<string> { aResourceName, aResourcePath });
                anXmlReader.MoveToContent();
            }
            // This consumes the linked document end tag once the attached resources have been
            // read.
            anXmlReader.ReadEndElement();
            anXmlReader.MoveToContent();
        }

        /// <summary>
        /// Returns the mapping of the WDP metadata key to an appropriate mapping (for EndNote) to be applied when
        /// creating the NVivo project
        /// </summary>
        /// <param name="aMetadataKey"></param>
        /// <param name="aSourceReferenceType"></param>
        /// <returns></returns>
        protected override string GetEndNoteFieldId(string aMetadataKey, string aSourceReferenceType)
        {
            string fieldId;
            switch (aMetadataKey)
            {
                case WDP_METADATA_PAGE_TITLE:
                    fieldId = REFERENCE_FIELD_ID_TITLE;
                    break;

                case WDP_METADATA_CREATED:
                    fieldId = REFERENCE_FIELD_ID_DATE;
                    break;

                case WDP_METADATA_UPATED:
                    fieldId = REFERENCE_FIELD_ID_UPDATE_DATE;
                    break;

                case "author":
                    fieldId = "2";
                    break;

                // Metadata keys with no mapping return null.
                default:
                    fieldId = null;
                    break;
            }

            return fieldId;
        }


    }
}
