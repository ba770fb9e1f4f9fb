#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using pdftron.SDF;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO;
using ZENMEREX.Tools.ImportConverters.Evernote;
using Attribute = ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO.Attribute;
using Resource = ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.DTO.Resource;

#endregion

namespace ZENMEREX.Tools.ImportConverters
{

public class EvernoteConverterHelper
{
        #region Constants

        // EvernoteConverterHelper progress measurement constants
        internal const int NVIVO_INTERCHANGE_FILE_STAGE_EXTRA_STEPS = 2;

        // General Constants
        private const string ENEX_DTD_DEFINITION =
            @"<!DOCTYPE en-export SYSTEM ""http://xml.evernote.com/pub/evernote-export.dtd""";

        // Enex Constants
        private const string ENEX_NOTE = "note";
        /// <summary>
        /// Element names read from the ENEX stream. CreateEvernoteContent, GetNoteAttribute,
        /// GetEvernoteResource and GetResourceAttribute compare them against XmlReader.Name, so
        /// each must match the export's element name exactly, including case.
        /// </summary>
        private const string ENEX_TITLE = "title";
        private const string ENEX_CONTENT = "content";
        private const string ENEX_CREATED = "created";
        private const string ENEX_UPDATED = "updated";
        private const string ENEX_TAG = "tag";
        private const string ENEX_NOTEATTRIBUTES = "note-attributes";
        /// <summary>
        /// Both names sit inside note-attributes. The source value drives IsPdfTargetNote and the
        /// web-source test in CreateInterchangeFile; the source URL becomes the PDF footer and the
        /// URL classification value.
        /// </summary>
        private const string ENEX_NOTEATTRIBUTES_SOURCE = "source";
        private const string ENEX_NOTEATTRIBUTES_SOURCEURL = "source-url";
        private const string ENEX_RESOURCE = "resource";
        private const string ENEX_RESOURCE_DATA = "data";
        private const string ENEX_RESOURCE_MIME = "mime";
        private const string ENEX_RESOURCE_WIDTH = "width";
        private const string ENEX_RESOURCE_HEIGHT = "height";
        private const string ENEX_RESOURCE_DURATION = "duration";
        private const string ENEX_RESOURCE_ATTRIBUTES = "resource-attributes";
        /// <summary>
        /// Same text as ENEX_NOTEATTRIBUTES_SOURCEURL, but this one is read only inside
        /// resource-attributes by GetResourceAttribute.
        /// </summary>
        private const string ENEX_RESOURCE_ATTRIBUTES_SOURCEURL = "source-url";
        private const string ENEX_RESOURCE_ATTRIBUTES_FILENAME = "file-name";
        private const string ENEX_RESOURCE_ATTRIBUTES_ATTACHMENT = "attachment";

        // Enml Constants
        private const string ENML_DOCTYPE_PATTERN = @"<!DOCTYPE\s+([^>]*)";

        // Common patterns for xhtml
        private static string myXhtmlCharacterEntitySetDefinition;

        /// <summary>
        /// Format of the DOCTYPE that UpdateDocType writes when it is given no replacement text:
        /// {0} receives the cached entity declarations as an internal subset. It has no closing
        /// '&gt;' because ENML_DOCTYPE_PATTERN stops before the original '&gt;', and that '&gt;'
        /// stays in the text after the replacement.
        /// </summary>
        private const string ENML_XHTML_DEFINITION =
            @"<!DOCTYPE en-note[{0}]";

        /// <summary>
        /// Also has no closing '&gt;' for the same reason. For example, '&lt;!DOCTYPE en-note
        /// SYSTEM "x"&gt;' becomes this constant followed by the original '&gt;'.
        /// </summary>
        private const string HTML_4_01_TRANSITIONAL_DTD_DEFINITION =
            @"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN"" ""http://www.w3.org/TR/html4/loose.dtd""";

        // Converted Enml to Html Constants
        private const string ENML_ENNOTE_STARTTAG_PATTERN = @"<en-note\b([^>]*)>";
        /// <summary>
        /// Patterns used by GetEnmediaInfos. The first matches the self-closing en-media form. The
        /// second matches a start and end tag pair whose content is on one line, because '.' does
        /// not cross newlines without RegexOptions.Singleline.
        /// </summary>
        private const string ENML_ENMEDIA_TAG_PATTERN = @"<en-media\b[^>]*/>";
        private const string ENML_ENMEDIA_TAG_PAIR_PATTERN = @"<en-media\b[^>]*>(.*?)</en-media>";
        /// <summary>
        /// Matches only the exact self-closing checkbox forms with one whitespace character before
        /// checked and a value of true or false. Any other spelling is left in the HTML unchanged.
        /// </summary>
        private const string ENML_ENTODO_PATTERN = @"<en-todo\b\schecked=""true""/>|<en-todo\b\schecked=""false""/>";
        /// <summary>
        /// Attribute names that GetEnMediaInfo keeps apart from the rest; every other en-media
        /// attribute is copied onto the generated img element. ENML_ENMEDIA_TYPE is also reused as
        /// the name of the 'type' attribute on Folder elements.
        /// </summary>
        private const string ENML_ENMEDIA = "en-media";
        private const string ENML_ENMEDIA_HASH = "hash";
        private const string ENML_ENMEDIA_TYPE = "type";

        // Mime Types
        // Supported Mime Types for covert
        private const string MIMETYPE_IMAGE_GIF = "image/gif";
        /// <summary>
        /// IsImageMimeType and GetEvernoteResourceType treat these five types as images.
        /// MimeToExtension gives each one its extension; for example, image/jpeg maps to '.jpeg',
        /// not '.jpg'.
        /// </summary>
        private const string MIMETYPE_IMAGE_JPEG = "image/jpeg";
        private const string MIMETYPE_IMAGE_PNG = "image/png";
        private const string MIMETYPE_IMAGE_BMP = "image/bmp";
        private const string MIMETYPE_IMAGE_TIFF = "image/tiff";
        private const string MIMETYPE_APPLICATION_PDF = "application/pdf";
        private const string MIMETYPE_APPLICATION_MSWORD = "application/msword";
        private const string MIMETYPE_APPLICATION_MSWORD_2 = "application/vnd.ms-word";
        private const string MIMETYPE_APPLICATION_OFFICEDOCUMENT = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
        private const string MIMETYPE_APPLICATION_RTF = "application/rtf";
        private const string MIMETYPE_APPLICATION_RTF_2 = "text/rtf";
        /// <summary>
        /// MIMETYPE_AUDIO is a prefix: GetEvernoteResourceType classifies any type that starts with
        /// 'audio' as Audio. IsM4A groups the three m4a spellings, and these, together with AMR,
        /// are the types converted to WAV.
        /// </summary>
        private const string MIMETYPE_AUDIO = "audio";
        private const string MIMETYPE_AUDIO_AMR = "audio/amr";
        private const string MIMETYPE_AUDIO_M4A = "audio/m4a";
        private const string MIMETYPE_AUDIO_M4A_MP4 = "audio/mp4";
        private const string MIMETYPE_AUDIO_XM4A = "audio/x-m4a";
        private const string MIMETYPE_AUDIO_WAV = "audio/wav";
        private const string EXTENSION_AUDIO_WAV = ".wav";
        /// <summary>
        /// GetEvernoteResourceType checks this type before the 'video' prefix, so it is classified
        /// as Audio, not Video.
        /// </summary>
        private const string SPECIAL_CASE_MIMETYPE_AUDIO = "video/x-ms-wma";

        // Content Types Not Supported for Convert
        private const string MIMETYPE_VIDEO = "video";
        /// <summary>
        /// Video types get an extension from MimeToExtension and are classified as Video by their
        /// prefix. No conversion is attempted for them.
        /// </summary>
        private const string MIMETYPE_VIDEO_MP4 = "video/mp4";
        private const string MIMETYPE_VIDEO_QUICKTIME = "video/quicktime";
        private const string MIMETYPE_VIDEO_3GP = "video/3gpp";


        // Classification Constants
        private const string REFERENCE_NOTE_TITLE = "Title";
        /// <summary>
        /// Classification attribute keys. CreateInterchangeFile lists them,
        /// WriteClassificationElement gives each one an attribute id, and WriteSourceElement
        /// switches on the same strings to choose each value. A key must therefore stay the same in
        /// all three places, which these shared constants ensure.
        /// </summary>
        private const string REFERENCE_NOTE_AUTHOR = "Author";
        private const string REFERENCE_CREATED_DATE = "Created Date";
        private const string REFERENCE_ACCESS_DATE = "Access Date";
        private const string REFERENCE_UPDATED_DATE = "LastUpdated";
        private const string REFERENCE_SOURCEURL = "URL";
        private const string REFERENCE_TYPE = "Reference Type";
        /// <summary>
        /// Field ids written as endnoteId attributes. GetEndNoteFieldId maps each classification
        /// key to one of them. The reference type id appears both on the Classification element and
        /// on its Reference Type attribute.
        /// </summary>
        private const string CLASSIFICATION_REFERENCE_TYPE_ID = "1";
        private const string ENDNOTE_FIELD_ID_REFERENCETYPE = "1";
        private const string ENDNOTE_FIELD_ID_AUTHOR = "2";
        private const string ENDNOTE_FIELD_ID_TITLE = "4";
        private const string ENDNOTE_FIELD_ID_CREATION_DATE = "17";
        private const string ENDNOTE_FIELD_ID_ACCESS_DATE = "46";
        private const string ENDNOTE_FIELD_ID_URL = "41";
        private const string ENDNOTE_FIELD_ID_LAST_UPDATED = "54";

        private const string NODE_PARENT_FOLDER_NAME = "Evernote Tags";

        // Converter Constants
        private const string EVERNOTE_DEFAULT_NOTE_FONT_FAMILY = "Tahoma";
        /// <summary>
        /// Font family and size placed into the body style of the HTML head that replaces the
        /// en-note start tag in ConvertEnmlToHtml.
        /// </summary>
        private const string EVERNOTE_DEFAULT_NOTE_FONT_SIZE = "10pt";
        /// <summary>
        /// Wraps a value in square brackets. For example, hash 'ab12' gives the marker '[ab12]' in
        /// the HTML, and CreateDocInfoFromHtml later replaces that marker with the resource name in
        /// the same brackets, such as '[Trip_1]'.
        /// </summary>
        private const string SEE_ALSO_LINK_ANCHOR_FORMAT = "[{0}]";
        /// <summary>
        /// IsPdfTargetNote keeps Clearly notes off the PDF path. CreateInterchangeFile still treats
        /// them as web sources, so they receive the access date and URL classification values.
        /// </summary>
        private const string SOURCE_TYPE_CLEARLY = "Clearly";

        /// <summary>
        /// Mobile source values that keep a note off the PDF path. The blackberry value is compared
        /// as a prefix and the others exactly, so a source such as 'mobile.bb.x' also counts.
        /// </summary>
        private const string SOURCE_TYPE_EVERNOTE_IPHONE = "mobile.iphone";
        private const string SOURCE_TYPE_EVERNOTE_ANDROID = "mobile.android";
        private const string SOURCE_TYPE_EVERNOTE_WINPHONE = "mobile.wp";
        private const string SOURCE_TYPE_EVERNOTE_BLACKBERRY = "mobile.bb";

        /// <summary>
        /// Width in pixels above which DecodeResources makes a resized PNG copy for inline
        /// embedding. The height is scaled by the same ratio.
        /// </summary>
        private const int CONTENT_IMAGE_MAX_WIDTH = 1024;

        #endregion

        #region Public Functions

        /// <summary>
        /// Processes the evernote export file given by the file name and creates list of Evernote interchange info
        /// categorized by Notes.
        /// </summary>
        /// <param name="aFileName">Name of the input file.</param>
        /// <param name="aFolder">Target folder where resources and converted content will be saved.</param>
        /// <param name="aSourceMetadataList">Source metadata list obtained after running Nvivoproc</param>
        /// <param name="aFailedOrConvertedWithWarningsList">List of sources that failed or converted with warnings.</param>
        /// <param name="aProgressAndCancellationProvider">Import Converter Progress and cancellation provider.</param>
        /// <returns>
        /// List of Evernote Interchange info categorized by Notes.
        /// </returns>
        public static Dictionary<Note, List<EvernoteInterchangeInfo>> ParseAndConvertEvernoteEnexFile(string aFileName,
                                                                                                      string aFolder,
                                                                                                      IEnumerable<
                                                                                                          SourceMetadata>
                                                                                                          aSourceMetadataList,
                                                                                                      out List<SourceMetadata>
                                                                                                          aFailedOrConvertedWithWarningsList,
                                                                                                      IImportConverterProgressAndCancellation
                                                                                                          aProgressAndCancellationProvider)
        {
            // The out list is created first, so it is non-null on every return, including the
            // cancellation returns that hand back an empty dictionary.
            aFailedOrConvertedWithWarningsList = new List<SourceMetadata>();
            var result = new Dictionary<Note, List<EvernoteInterchangeInfo>>();
            // DTD parsing is enabled but XmlResolver is null, so the external DTD named in the
            // DOCTYPE is never fetched. Named entities can therefore resolve only through an
            // internal subset, such as the one PreProcessExportFile inserts.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };

            // The total is the number of source metadata entries. The loop advances progress by
            // one for each converted note.
            int totalNoOfItemsToProcess = aSourceMetadataList == null ? 0 : aSourceMetadataList.Count();
            int currentProgressValue = 0;
            // 0.1% complete
            if (ReportProgressAndCheckCancellation(currentProgressValue, totalNoOfItemsToProcess, aProgressAndCancellationProvider))
            {
                // Cancellation is checked once before the file is opened. In that case an empty
                // dictionary is returned and no note is read.
                return new Dictionary<Note, List<EvernoteInterchangeInfo>>();
            }

            try
            {
                // XmlReader.Create opens the file from its path. The reader and the file are
                // closed when the using block ends, including on the cancellation return inside
                // the loop.
                using (var reader = XmlReader.Create(aFileName, readerSettings))
                {
                    while (reader.Read())
                    {
                        // MoveToContent skips whitespace, comments and processing instructions, so
                        // IsStartElement tests a real element. Only note elements are handed on;
                        // every other node is passed over by the loop.
                        reader.MoveToContent();
                        if (reader.IsStartElement())
                        {
                            var nodeName = reader.Name;
                            if (nodeName == ENEX_NOTE)
                            {
                                Note note = null;
                                try
                                {
                                    // ReadSubtree limits CreateEvernoteContent to this one note.
                                    // Once the subtree reader is closed, the outer reader sits on
                                    // the note's end tag, and the next Read moves past it to the
                                    // following note.
                                    note = CreateEvernoteContent(reader.ReadSubtree(), aSourceMetadataList, aFolder);
                                    SourceMetadata source = null;
                                    if (aSourceMetadataList != null && aSourceMetadataList.Any())
                                    {
                                        // Metadata is matched on both title and creation time, and
                                        // the first match wins. Two metadata entries with the same
                                        // title and time would therefore both point to the first
                                        // entry.
                                        source =
                                            aSourceMetadataList.FirstOrDefault(
                                                sourceMetadata =>
                                                note.Title.Equals(sourceMetadata.Name) &&
                                                note.Created.Equals(sourceMetadata.CaptureDatetime));
                                    }
                                    // An empty list means the note produced no output. This
                                    // happens when it matched no metadata or when its conversion
                                    // returned no infos; the else branch then records its metadata
                                    // as failed.
                                    List<EvernoteInterchangeInfo> infoList = PostProcessEvernoteEnmlContent(note, aFolder, aSourceMetadataList);
                                    if (infoList.Any())
                                    {
                                        if (source != null)
                                        {
                                            // A note converted with a PDF warning still goes into
                                            // the result. Its metadata is also flagged and added
                                            // to the failed-or-warning list so the caller can
                                            // report it.
                                            if (infoList.FirstOrDefault(info => info.PdfConversionWarning) != null)
                                            {
                                                source.ConversionWarning = true;
                                                aFailedOrConvertedWithWarningsList.Add(source);
                                            }
                                        }
                                        result.Add(note, infoList);

                                        // Progress advances only for notes that produced output.
                                        // Skipped or failed notes leave the count unchanged, so
                                        // the final value can stay below the metadata count.
                                        currentProgressValue = currentProgressValue + 1;
                                        if (ReportProgressAndCheckCancellation(currentProgressValue, totalNoOfItemsToProcess, aProgressAndCancellationProvider))
                                        {
                                            return new Dictionary<Note, List<EvernoteInterchangeInfo>>();
                                        }
                                    }
                                    else
                                    {
                                        // file not converted properly
                                        if (source != null)
                                        {
                                            aFailedOrConvertedWithWarningsList.Add(source);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // if Xml is not valid ignore the writing interchange file for argument.
                                    if (ex is XmlException && (ex.InnerException == null || !(ex.InnerException is WebException)))
                                    {
                                        // An XmlException that does not wrap a WebException aborts
                                        // the whole import as invalid input. Any other exception,
                                        // including an XmlException wrapping a WebException, only
                                        // marks this note's metadata as failed, and parsing
                                        // continues with the next note.
                                        throw new InvalidInputFileException("Xml Invalid", ex);
                                    }
                                    // The lookup needs a title. If CreateEvernoteContent threw,
                                    // note is still null, so the note cannot be matched and is not
                                    // reported.
                                    if (note != null && !string.IsNullOrEmpty(note.Title))
                                    {
                                        var source = aSourceMetadataList.FirstOrDefault(
                                            sourceMetadata =>
                                            note.Title.Equals(sourceMetadata.Name) &&
                                            note.Created.Equals(sourceMetadata.CaptureDatetime));
                                        if (source != null)
                                        {
                                            aFailedOrConvertedWithWarningsList.Add(source);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                // A file that is not XML at all fails outside any note: it is an invalid input too.
                throw new InvalidInputFileException("Xml Invalid", ex);
            }
            // Names are made unique only after all notes are collected, because a duplicate can be
            // recognized only once the earlier titles are known.
            MakeNoteNamesUnique(result);
            return result;
        }

        /// <summary>
        /// Processes the evernote api import (not reading from .enex file, using list of notes from
        /// Api call) and creates list of Evernote interchange info categorized by Notes.
        /// </summary>
        public static Dictionary<Note, List<EvernoteInterchangeInfo>> ConvertEvernoteApiContent(
            IEnumerable<Note> aContentList,
            string aFolder,
            IEnumerable<SourceMetadata>
            aSourceMetadataList,
            out List<SourceMetadata>
            aFailedOrConvertedWithWarningsList,
            IImportConverterProgressAndCancellation
            aProgressAndCancellationProvider)
        {
            // Same flow as ParseAndConvertEvernoteEnexFile, except that the notes arrive already
            // built. No XML is read and no content is filtered here; conversion still goes through
            // PostProcessEvernoteEnmlContent.
            aFailedOrConvertedWithWarningsList = new List<SourceMetadata>();
            var result = new Dictionary<Note, List<EvernoteInterchangeInfo>>();
            int totalNoOfItemsToProcess = aSourceMetadataList == null ? 0 : aSourceMetadataList.Count();
            int currentProgressValue = 0;
            // 0.1% complete
            if (ReportProgressAndCheckCancellation(currentProgressValue, totalNoOfItemsToProcess, aProgressAndCancellationProvider))
            {
                return new Dictionary<Note, List<EvernoteInterchangeInfo>>();
            }
            // Each note is matched to metadata by title and creation time, as in the ENEX path.
            // Conversion, adding to the result and failure reporting all happen inside the
            // non-empty metadata check below.
            foreach (var note in aContentList)
            {
                SourceMetadata source = null;
                if (aSourceMetadataList != null && aSourceMetadataList.Any())
                {
                    source =
                        aSourceMetadataList.FirstOrDefault(
                            sourceMetadata =>
                                note.Title.Equals(sourceMetadata.Name) &&
                                note.Created.Equals(sourceMetadata.CaptureDatetime));
                    try
                    {
                        List<EvernoteInterchangeInfo> infoList = PostProcessEvernoteEnmlContent(note, aFolder, aSourceMetadataList);
                        if (infoList.Any())
                        {
                            if (source != null)
                            {
                                if (infoList.FirstOrDefault(info => info.PdfConversionWarning) != null)
                                {
                                    source.ConversionWarning = true;
                                    aFailedOrConvertedWithWarningsList.Add(source);
                                }
                            }
                            result.Add(note, infoList);

                            currentProgressValue = currentProgressValue + 1;
                            if (ReportProgressAndCheckCancellation(currentProgressValue, totalNoOfItemsToProcess, aProgressAndCancellationProvider))
                            {
                                return new Dictionary<Note, List<EvernoteInterchangeInfo>>();
                            }
                        }
                        else
                        {
                            // file not converted properly
                            if (source != null)
                            {
                                aFailedOrConvertedWithWarningsList.Add(source);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // if Xml is not valid ignore the writing interchange file for argument.
                        if (ex is XmlException && (ex.InnerException == null || !(ex.InnerException is WebException)))
                        {
                            // Same rule as the ENEX path: a plain XmlException ends the whole
                            // import as invalid input. Any other exception marks only this note's
                            // metadata as failed.
                            throw new InvalidInputFileException("Xml Invalid", ex);
                        }
                        if (source != null)
                        {
                            aFailedOrConvertedWithWarningsList.Add(source);
                        }
                    }
                }
            }
            MakeNoteNamesUnique(result);
            return result;
        }

        /// <summary>
        /// Some notes could have the same Name but exported. This method will postfix Name and appropriately
        /// the Title of the corresponding EvernoteInterchangeInfo reword to avoid hyperlink shortcut mapping problems.
        /// Results would be like SameName (2), SameName (3), etc. for the soure with same Note name.
        /// </summary>
        private static void MakeNoteNamesUnique(Dictionary<Note, List<EvernoteInterchangeInfo>> result)
        {
            // Titles are claimed in dictionary enumeration order. Example: three notes titled
            // 'Trip' keep 'Trip', then become 'Trip (2)' and 'Trip (3)'. For the third note, both
            // 'Trip' and 'Trip (2)' are already taken, so the counter reaches 3.
            HashSet<string> namesUsed = new HashSet<string>();
            foreach (KeyValuePair<Note, List<EvernoteInterchangeInfo>> kvp in result)
            {
                var note = kvp.Key;
                var infoList = kvp.Value;
                int seenCount = 1;
                string newNoteTitle = note.Title;
                // Each candidate is tested against every claimed name. A suffixed form that is
                // already a real title, such as an earlier note named 'Trip (2)', is therefore
                // skipped as well.
                while (namesUsed.Contains(newNoteTitle))
                {
                    newNoteTitle = string.Format("{0} ({1})", note.Title, ++seenCount);
                }
                if (seenCount > 1)
                {
                    // Only infos named after the note are renamed. Resource infos are named after
                    // their files and keep their names.
                    foreach (var info in infoList)
                    {
                        if (info.Name.Equals(note.Title))
                        {
                            info.Name = newNoteTitle;
                        }
                    }
                    note.Title = newNoteTitle;
                }
                // The final title is claimed whether or not it changed, so later notes see it as
                // taken.
                namesUsed.Add(note.Title);
            }
        }

        /// <summary>
        /// Creates the interchange file for NVivo import from the source infos in dictionary.
        /// </summary>
        /// <param name="anInfoListByNoteDictionary">Dictionary of Note and Source Info list.</param>
        /// <param name="anOutputFile">Output file.</param>
        /// <param name="aCreateNodes">if set to <c>true</c> [create nodes].</param>
        /// <param name="aProgressAndCancellationProvider">The progress and cancellation provider.</param>
        /// <param name="aGetLocalizedString">A function that is used to obtain localized strings based on reference keys.</param>
        public static void CreateInterchangeFile(Dictionary<Note, List<EvernoteInterchangeInfo>> anInfoListByNoteDictionary,
                                                 string anOutputFile, bool aCreateNodes,
                                                 IImportConverterProgressAndCancellation aProgressAndCancellationProvider,
                                                 Func<string, string> aGetLocalizedString)
        {
            // The localizer is checked first, even when no tag folder will be written. A missing
            // delegate therefore fails before the output file is created.
            if (aGetLocalizedString == null)
            {
                throw new ArgumentNullException("aGetLocalizedString");
            }
            // required classification attributes for evernote import
            var classificationAttributes = new List<string>();
            // The order of this list fixes the attribute ids. WriteClassificationElement numbers
            // them A1 to A7 in this order, so Reference Type is A1, Title is A2 and URL is A7.
            classificationAttributes.Add(REFERENCE_TYPE);
            classificationAttributes.Add(REFERENCE_NOTE_TITLE);
            classificationAttributes.Add(REFERENCE_NOTE_AUTHOR);
            classificationAttributes.Add(REFERENCE_CREATED_DATE);
            classificationAttributes.Add(REFERENCE_ACCESS_DATE);
            classificationAttributes.Add(REFERENCE_UPDATED_DATE);
            classificationAttributes.Add(REFERENCE_SOURCEURL);

            // No of notes + Classification Element  + Node Folder element + Node creation
            int totalNoOfItemsToProcess = anInfoListByNoteDictionary.Count +
                                          NVIVO_INTERCHANGE_FILE_STAGE_EXTRA_STEPS;
            // Progress runs from 0 up to this total: one step after the classification element,
            // one per note, and one after nodes and coding. Example: 5 notes give a total of 7,
            // and the reports go 0, then 1, then 2 to 6, then 7.
            int currentProgressValue = 0;
            // 0.1% complete
            if (ReportProgressAndCheckCancellation(currentProgressValue, totalNoOfItemsToProcess, aProgressAndCancellationProvider))
            {
                return;
            }

            // Under the root, elements follow a fixed order: Folder elements, one Classification,
            // Source elements, then Node elements with Coding, and finally Links. The ids written
            // early are referenced by the elements written later.
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter xmlWriter = XmlWriter.Create(anOutputFile, settings))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("NVivoImport",
                                            ConverterUtil.NIF_XML_NAMESPACE);
                xmlWriter.WriteAttributeString("schemaVersion",
                                               ConverterUtil.NVIVO_INTERCHANGE_FORMAT_SCHEMA_VERSION);

                // create a dictionary for the notebooks since each note could belong to a same notebook
                Dictionary<Notebook, string> folderIdsForNotebook = new Dictionary<Notebook, string>();
                // Folder ids come from nextIndex as F1, F2 and so on, in the order the folders are
                // written. A notebook gets one folder the first time it is seen. A note with more
                // than one info also gets its own folder under its notebook's folder, or at the
                // top level when it has no notebook.
                Dictionary<Note, string> folderIdForNote = new Dictionary<Note, string>();
                string nodeFolderId = null;
                int nextIndex = 1;
                bool hasTags = false;
                foreach (KeyValuePair<Note, List<EvernoteInterchangeInfo>> item in anInfoListByNoteDictionary)
                {
                    Note note = item.Key;
                    List<EvernoteInterchangeInfo> interchangeInfoList = item.Value;
                    string noteFolderId = null;
                    if (note.ParentNotebook != null)
                    {
                        if (!folderIdsForNotebook.ContainsKey(note.ParentNotebook))
                        {
                            noteFolderId = WriteFolderElement(xmlWriter, note.ParentNotebook.Title, "Internal", null,
                                                              nextIndex++);
                            folderIdsForNotebook.Add(note.ParentNotebook, noteFolderId);
                        }
                        else
                        {
                            noteFolderId = folderIdsForNotebook[note.ParentNotebook];
                        }
                    }
                    // A note with a single info gets no folder of its own; its one source goes
                    // straight into the notebook folder.
                    if (interchangeInfoList.Count > 1)
                    {
                        string childFolderId = WriteFolderElement(xmlWriter, note.Title, "Internal", noteFolderId,
                                                                  nextIndex++);
                        folderIdForNote.Add(note, childFolderId);
                    }
                    // hasTags only decides whether the tag node folder is written. The tags
                    // themselves are collected in the source loop below.
                    if (interchangeInfoList.Any(info => info.Nodes != null && info.Nodes.Any()))
                    {
                        hasTags = true;
                    }
                }

                // The node folder takes the next F number after all note and notebook folders.
                if (aCreateNodes && hasTags)
                {
                    nodeFolderId = WriteFolderElement(xmlWriter,
                                                      aGetLocalizedString(
                                                          "ImportConverters_Evernote_TagNodesFolderName"), "Node",
                                                      null, nextIndex++);
                }

                Dictionary<string, string> classificationAttributeIds;
                // Only one classification, C1, is written. Its attribute ids are returned so that
                // each Source can reference them.
                string classificationId = WriteClassificationElement(xmlWriter, classificationAttributes,
                                                                         out classificationAttributeIds);

                int sourceId = 1;
                // 1% complete
                if (
                    ReportProgressAndCheckCancellation(++currentProgressValue, totalNoOfItemsToProcess,
                                                       aProgressAndCancellationProvider))
                {
                    return;
                }

                HashSet<string> allUserTags = new HashSet<string>();
                Dictionary<string, string> nodeRefIdByTagName = new Dictionary<string, string>();
                Dictionary<string, List<string>> userTagsBySourceId = new Dictionary<string, List<string>>();
                Dictionary<EvernoteInterchangeInfo, string> sourceIdByResourceInfo = new Dictionary
                    <EvernoteInterchangeInfo, string>();
                Dictionary<string, Dictionary<Point, EvernoteInterchangeInfo>> anchorInfoBySourceId = new Dictionary
                    <string, Dictionary<Point, EvernoteInterchangeInfo>>();
                // write Source elements
                foreach (KeyValuePair<Note, List<EvernoteInterchangeInfo>> kvp in anInfoListByNoteDictionary)
                {
                    Note note = kvp.Key;
                    List<EvernoteInterchangeInfo> list = kvp.Value;
                    foreach (EvernoteInterchangeInfo info in list)
                    {
                        // Resource infos, meaning those with a ResourceHash, go into the note's
                        // own folder when it has one; the note's main document or PDF stays in the
                        // notebook folder. Example: a note in notebook folder F1 with a PDF and
                        // two attachments gets folder F2, the PDF goes to F1 and both attachments
                        // go to F2.
                        var parentFolderId = folderIdForNote.ContainsKey(note) && info.ResourceHash != null ? folderIdForNote[note] : note.ParentNotebook != null ? folderIdsForNotebook[note.ParentNotebook] : null;
                        // Web clips and Clearly notes are treated as web sources. For them,
                        // WriteSourceElement adds the access date and URL classification values.
                        bool isClearlySource = note.IsWebClip || (note.NoteAttribute != null && note.NoteAttribute.Source == SOURCE_TYPE_CLEARLY);
                        string currentSrcId = WriteSourceElement(xmlWriter, info,
                            isClearlySource, parentFolderId, classificationId,
                            classificationAttributeIds, sourceId++);
                        if (info.ResourceHash != null)
                        {
                            // Resource infos are stored by object reference. See-also links point
                            // at these same info objects, so the Links step can turn each one into
                            // a source id.
                            sourceIdByResourceInfo.Add(info, currentSrcId);
                        }
                        if (info.SeeAlsoLinks != null && info.SeeAlsoLinks.Any())
                        {
                            // Each info gets its own source id, so this key cannot repeat. The
                            // link map is keyed by the id of the document source that holds the
                            // anchors.
                            anchorInfoBySourceId.Add(currentSrcId, info.SeeAlsoLinks);
                        }
                        if (info.Nodes != null)
                        {
                            // Each source's tag list is kept for coding. allUserTags collects the
                            // distinct tag names across all notes, so each tag becomes exactly one
                            // node.
                            userTagsBySourceId.Add(currentSrcId, info.Nodes);
                            foreach (string tag in info.Nodes)
                            {
                                if (!allUserTags.Contains(tag))
                                {
                                    allUserTags.Add(tag);
                                }
                            }
                        }
                    }

                    // report progress
                    // 1% complete
                    if (ReportProgressAndCheckCancellation(++currentProgressValue, totalNoOfItemsToProcess, aProgressAndCancellationProvider))
                    {
                        return;
                    }
                }

                // Nodes and coding are written only when node creation is requested and at least
                // one tag exists. Otherwise the tags stay unused in the output.
                if (aCreateNodes && allUserTags.Any())
                {
                    // write Node Elements
                    foreach (string userTag in allUserTags)
                    {
                        // Node ids are N1, N2 and so on, numbered by how many tags already have
                        // ids. The HashSet's enumeration order decides which tag gets which
                        // number.
                        var refId = string.Format("N{0}", nodeRefIdByTagName.Keys.Count + 1);
                        ConverterUtil.WriteNodeElement(xmlWriter, userTag, refId, null, nodeFolderId);
                        nodeRefIdByTagName.Add(userTag, refId);
                    }

                    // write Coding Elements
                    xmlWriter.WriteStartElement("Coding");
                    // One Code element pairs a source id with the node id of each of its tags.
                    // Every tag has a node id here, because allUserTags was filled from the same
                    // lists.
                    foreach (var pair in userTagsBySourceId)
                    {
                        foreach (String tag in pair.Value)
                        {
                            ConverterUtil.WriteCodeElement(xmlWriter, nodeRefIdByTagName[tag], pair.Key);
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
                // 1% complete
                if (
                    ReportProgressAndCheckCancellation(++currentProgressValue, totalNoOfItemsToProcess,
                                                       aProgressAndCancellationProvider))
                {
                    return;
                }

                // write Links Elements
                if (anchorInfoBySourceId.Any())
                {
                    // Each link joins the source that holds the anchor, the anchor's Point as its
                    // location, and the source id of the resource it names. The lookup expects
                    // every linked info to have been written as a resource source above; links
                    // built by CreateDocInfoFromHtml from the note's own resource infos meet this.
                    xmlWriter.WriteStartElement("Links");
                    foreach (var linkSourceId in anchorInfoBySourceId.Keys)
                    {
                        foreach (var infoKeyValue in anchorInfoBySourceId[linkSourceId])
                        {
                            var location = infoKeyValue.Key;
                            var resourceSourceId = sourceIdByResourceInfo[infoKeyValue.Value];
                            ConverterUtil.WriteSeeAlsoLink(xmlWriter, linkSourceId, location, resourceSourceId);
                        }
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.Flush();
            }
        }

        private static bool ReportProgressAndCheckCancellation(int aCurrentProgress, int aTotalItems, IImportConverterProgressAndCancellation aProgressAndCancellationProvider)
        {
            // With no provider, nothing is reported and work is never stopped. When cancellation
            // is requested, the progress report is skipped and true is returned, so the caller
            // returns at once.
            if (aProgressAndCancellationProvider != null)
            {
                bool isCancellationRequested = aProgressAndCancellationProvider.IsCancellationRequested;
                if (!isCancellationRequested)
                {
                    aProgressAndCancellationProvider.ReportImportProgress(aCurrentProgress, aTotalItems);
                }
                return isCancellationRequested;
            }
            return false;
        }

        /// <summary>
        /// Preprocesses the export file given by file name. Since Mono Framework (Macintosh) is limited in its support for DtdProcessing,
        /// this function replaces the existing DTD reference with a manually defined one having the required xhtml Character Entity Sets.
        /// </summary>
        /// <param name="aFileName">Name of the file.</param>
        /// <param name="aFolder">Target Folder path.</param>
        /// <returns>Processed file name.</returns>
        public static string PreProcessExportFile(string aFileName, string aFolder)
        {
            // A missing input file gives an empty string instead of a path, so callers must check
            // the result before using it as a file name.
            if (!File.Exists(aFileName))
            {
                return string.Empty;
            }
            // The copy keeps the input's file name inside aFolder. StreamWriter overwrites any
            // existing file with that name.
            string fileName = Path.Combine(aFolder, Path.GetFileName(aFileName));
            string lineContent;
            using (
                var writer = new StreamWriter(fileName)
                )
            {
                using (var reader = new StreamReader(aFileName))
                {
                    lineContent = reader.ReadLine();
                    bool replaced = false;
                    while (lineContent != null)
                    {
                        // Only the first line holding the exact ENEX DOCTYPE text is changed. The
                        // constant has no closing '>', so the declarations are inserted in
                        // brackets just before the original '>', forming an internal subset: the
                        // DOCTYPE text, then ' [', the declarations, ']' and the original '>'.
                        if (!replaced && lineContent.Contains(ENEX_DTD_DEFINITION))
                        {
                            lineContent = lineContent.Replace(ENEX_DTD_DEFINITION,
                                                             string.Format("{0} [{1}]",
                                                                           ENEX_DTD_DEFINITION,
                                                                           GetXhtmlCharacterEntitySetDefinition()));
                            replaced = true;
                        }
                        // WriteLine uses the platform's line ending, so line breaks in the copy
                        // can differ from those in the input.
                        writer.WriteLine(lineContent);
                        lineContent = reader.ReadLine();
                    }
                }
            }
            return fileName;
        }

        private static Note CreateEvernoteContent(XmlReader aNoteXmlReader, IEnumerable<SourceMetadata> aSourceMetadataList, string aFolder)
        {
            // When there is no metadata, ignoreNote starts true, and the title check below also
            // sets it, so such notes keep only their title and dates. Otherwise the decision is
            // made as the title and created elements arrive.
            bool ignoreNote = aSourceMetadataList == null || !aSourceMetadataList.Any();
            var note = new Note(null);
            while (aNoteXmlReader.Read())
            {
                aNoteXmlReader.MoveToContent();
                if (aNoteXmlReader.IsStartElement())
                {
                    switch (aNoteXmlReader.Name)
                    {
                        // A title that appears in the metadata leaves the filter state unchanged;
                        // any other title turns filtering on. A continue inside the switch
                        // continues the reading loop, and since nothing follows the switch, it has
                        // the same effect as break.
                        case ENEX_TITLE:
                            note.Title = aNoteXmlReader.ReadString();
                            if (aSourceMetadataList != null && aSourceMetadataList.Any(sourceMetadata => note.Title.Equals(sourceMetadata.Name)))
                            {
                                continue;
                            }
                            ignoreNote = true;
                            break;
                        // The reader steps into the content element, and the value is kept only
                        // when the first content node is CDATA. Content in any other form leaves
                        // RawEnmlContent unset.
                        case ENEX_CONTENT:
                            if (ignoreNote)
                            {
                                continue;
                            }
                            aNoteXmlReader.Read();
                            aNoteXmlReader.MoveToContent();
                            if (aNoteXmlReader.NodeType == XmlNodeType.CDATA)
                            {
                                note.RawEnmlContent = aNoteXmlReader.Value;
                            }
                            break;
                        // The created element makes the filter stricter: the title must now match
                        // together with the creation time. This relies on title coming before
                        // created inside the note, because the check reads note.Title.
                        case ENEX_CREATED:
                            note.Created = ConverterUtil.GetDate(aNoteXmlReader.ReadString());
                            if (aSourceMetadataList != null && aSourceMetadataList.Any(sourceMetadata => note.Title.Equals(sourceMetadata.Name) && note.Created.Equals(sourceMetadata.CaptureDatetime)))
                            {
                                continue;
                            }
                            ignoreNote = true;
                            break;
                        // Updated is read even for filtered notes. CreateEverNoteInterchangeInfo
                        // uses Created instead whenever Updated equals DateTime.MinValue.
                        case ENEX_UPDATED:
                            note.Updated = ConverterUtil.GetDate(aNoteXmlReader.ReadString());
                            break;
                        case ENEX_TAG:
                            if (ignoreNote)
                            {
                                continue;
                            }
                            if (note.Tags == null)
                            {
                                note.Tags = new List<string>();
                            }
                            note.Tags.Add(aNoteXmlReader.ReadString());
                            break;
                        // Tags, note attributes and resources are read only for notes that are
                        // kept. Because filtering depends on elements already seen, elements that
                        // come before title and created are read regardless.
                        case ENEX_NOTEATTRIBUTES:
                            if (ignoreNote)
                            {
                                continue;
                            }
                            note.NoteAttribute = GetNoteAttribute(aNoteXmlReader.ReadSubtree());
                            break;
                        // GetEvernoteResource decodes each resource to a file straight away, so a
                        // kept note's resources are on disk before any conversion starts.
                        case ENEX_RESOURCE:
                            if (!ignoreNote)
                            {
                                if (note.Resources == null)
                                {
                                    note.Resources = new List<Resource>();
                                }
                                note.Resources.Add(GetEvernoteResource(aNoteXmlReader.ReadSubtree(), aFolder));
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            aNoteXmlReader.Close();
            return note;
        }

        /// <summary>
        /// Reads only source and source-url from a note-attributes subtree and ignores every other
        /// child. Author is never set by this reader.
        /// </summary>
        private static Attribute GetNoteAttribute(XmlReader aNoteAttributeReader)
        {
            var noteAttribute = new Attribute();
            while (aNoteAttributeReader.Read())
            {
                aNoteAttributeReader.MoveToContent();
                if (aNoteAttributeReader.IsStartElement())
                {
                    switch (aNoteAttributeReader.Name)
                    {
                        case ENEX_NOTEATTRIBUTES_SOURCE:
                            noteAttribute.Source = aNoteAttributeReader.ReadString();
                            break;
                        case ENEX_NOTEATTRIBUTES_SOURCEURL:
                            noteAttribute.SourceUrl = aNoteAttributeReader.ReadString();
                            break;
                        default:
                            break;
                    }
                }
            }
            aNoteAttributeReader.Close();
            return noteAttribute;
        }

        /// <summary>
        /// Builds a Resource from one resource subtree. Width, height and duration go through
        /// XmlConvert.ToInt32, so a non-numeric value throws; the caller's catch then runs while
        /// its note variable is still null, so the note is skipped without being reported.
        /// </summary>
        private static Resource GetEvernoteResource(XmlReader aNoteResourceReader, string aFolder)
        {
            var resource = new Resource();
            while (aNoteResourceReader.Read())
            {
                aNoteResourceReader.MoveToContent();
                if (aNoteResourceReader.IsStartElement())
                {
                    switch (aNoteResourceReader.Name)
                    {
                        // The data element is streamed to a file, so Data holds that file's path,
                        // not the bytes.
                        case ENEX_RESOURCE_DATA:
                            resource.Data = GetDecodedResource(aNoteResourceReader.ReadSubtree(), aFolder);
                            break;
                        case ENEX_RESOURCE_MIME:
                            resource.MimeType = aNoteResourceReader.ReadString();
                            break;
                        case ENEX_RESOURCE_WIDTH:
                            resource.Width = XmlConvert.ToInt32(aNoteResourceReader.ReadString());
                            break;
                        case ENEX_RESOURCE_HEIGHT:
                            resource.Height = XmlConvert.ToInt32(aNoteResourceReader.ReadString());
                            break;
                        case ENEX_RESOURCE_DURATION:
                            resource.Duration = XmlConvert.ToInt32(aNoteResourceReader.ReadString());
                            break;
                        case ENEX_RESOURCE_ATTRIBUTES:
                            resource.ResourceAttribute = GetResourceAttribute(aNoteResourceReader.ReadSubtree());
                            break;
                        default:
                            break;
                    }
                }
            }
            aNoteResourceReader.Close();
            return resource;
        }

        /// <summary>
        /// A new subtree reader starts before its root element, so ReadToFollowing first places it
        /// on the data element. The base64 text is then decoded in 1000-byte chunks into a new file
        /// in aFolder, named by a GUID with no extension. ReadElementContentAsBase64 returns 0 at
        /// the end of the element, which ends the loop, and the file's path is returned.
        /// </summary>
        private static string GetDecodedResource(XmlReader aResourceDataReader, string aFolder)
        {
            // go through all Element Nodes inside data element
            aResourceDataReader.ReadToFollowing(ENEX_RESOURCE_DATA);
            var readBuffer = new byte[1000];
            int length;
            var fileName = Path.Combine(aFolder, Guid.NewGuid().ToString());
            using (var fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write))
            {
                using (var writer = new BinaryWriter(fileStream))
                {
                    while ((length = aResourceDataReader.ReadElementContentAsBase64(readBuffer, 0, readBuffer.Length)) > 0)
                    {
                        writer.Write(readBuffer, 0, length);
                    }
                }
            }
            aResourceDataReader.Close();
            return fileName;
        }

        /// <summary>
        /// Reads the file name, source URL and attachment flag of one resource.
        /// XmlConvert.ToBoolean accepts only the XML forms true, false, 1 and 0, and throws on
        /// anything else.
        /// </summary>
        private static ResourceAttribute GetResourceAttribute(XmlReader aResourceAttributeReader)
        {
            var resourceAttribute = new ResourceAttribute();
            while (aResourceAttributeReader.Read())
            {
                aResourceAttributeReader.MoveToContent();
                if (aResourceAttributeReader.IsStartElement())
                {
                    switch (aResourceAttributeReader.Name)
                    {
                        case ENEX_RESOURCE_ATTRIBUTES_SOURCEURL:
                            resourceAttribute.SourceUrl = aResourceAttributeReader.ReadString();
                            break;
                        case ENEX_RESOURCE_ATTRIBUTES_FILENAME:
                            resourceAttribute.FileName = StripPostExtensionCharacters(aResourceAttributeReader.ReadString());
                            break;
                        case ENEX_RESOURCE_ATTRIBUTES_ATTACHMENT:
                            resourceAttribute.IsAttachment = XmlConvert.ToBoolean(aResourceAttributeReader.ReadString());
                            break;
                        default:
                            break;
                    }
                }
            }
            aResourceAttributeReader.Close();
            return resourceAttribute;
        }

        /// <summary>
        /// Example: 'report.pdf?x=1' returns 'report.pdf', the text before the first question mark.
        /// A name without '?' goes through ConverterUtil.GetValidName instead.
        /// </summary>
        private static string StripPostExtensionCharacters(string aFilename)
        {
            // Evernote injects a question mark to indicate the end of the file name and start of the
            // extra information
            int indexOfQuestionMark = aFilename.IndexOf('?');
            if (indexOfQuestionMark > -1)
            {
                return aFilename.Substring(0, indexOfQuestionMark);
            }
            return ConverterUtil.GetValidName(aFilename);
        }

        /// <summary>
        /// Decides what a note turns into. With no metadata list, each note becomes one info with
        /// an empty type and path, which WriteSourceElement writes as empty EmbeddedContent. With
        /// metadata, only a note matching on title and creation time is converted, and any other
        /// note gives an empty list that the callers treat as failed.
        /// </summary>
        private static List<EvernoteInterchangeInfo> PostProcessEvernoteEnmlContent(Note aNote, string aFolder, IEnumerable<SourceMetadata> aSourceMetadataList)
        {
            var result = new List<EvernoteInterchangeInfo>();
            if (aSourceMetadataList == null || !aSourceMetadataList.Any())
            {
                // keep files that dont have an associated sourcemetadata
                // Probably generated by mobile note creation app
                // these were exported but not imported
                EvernoteInterchangeInfo noSourceInfo = CreateEverNoteInterchangeInfo(aNote, string.Empty, string.Empty, false);
                result = new List<EvernoteInterchangeInfo> { noSourceInfo };
            }
            else if (aSourceMetadataList.Any(sourceMetadata => aNote.Title.Equals(sourceMetadata.Name) && aNote.Created.Equals(sourceMetadata.CaptureDatetime)))
            {
                // decode special chracters used in xhtml
                aNote.RawEnmlContent = PreProcessRawEnml(aNote.RawEnmlContent);
                // The raw ENML on the note has already been rewritten above. The source attribute
                // now chooses the path: a PDF through ConvertWebClipEvernoteEnmlContent, or a Word
                // document through ConvertNonWebClipEvernoteEnmlContent.
                if (IsPdfTargetNote(aNote))
                {
                    result = ConvertWebClipEvernoteEnmlContent(aNote, aFolder);
                }
                else
                {
                    result = ConvertNonWebClipEvernoteEnmlContent(aNote, aFolder);
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the note has a non-empty source other than Clearly and the mobile apps.
        /// Examples: 'web.clip' gives true, while 'mobile.iphone', 'Clearly', 'mobile.bb.x', an
        /// empty source or missing attributes give false.
        /// </summary>
        private static bool IsPdfTargetNote(Note aNote)
        {
            return aNote.NoteAttribute != null
                   && !string.IsNullOrEmpty(aNote.NoteAttribute.Source)
                   && aNote.NoteAttribute.Source != SOURCE_TYPE_CLEARLY
                   && aNote.NoteAttribute.Source != SOURCE_TYPE_EVERNOTE_ANDROID
                   && aNote.NoteAttribute.Source != SOURCE_TYPE_EVERNOTE_IPHONE
                   && aNote.NoteAttribute.Source != SOURCE_TYPE_EVERNOTE_WINPHONE
                   && !aNote.NoteAttribute.Source.StartsWith(SOURCE_TYPE_EVERNOTE_BLACKBERRY);
        }

        /// <summary>
        /// Only this exact attribute text is changed. Every other occurrence of the entity stays in
        /// the content.
        /// </summary>
        private static string PreProcessRawEnml(string rawEnmlContent)
        {
            return rawEnmlContent.Replace("alt=\"&nbsp;\"", "alt=\"\"");
        }

        /// <summary>
        /// Turns ENML into loose HTML through plain text and regex rewrites applied in a fixed
        /// order, then swaps the exact text of each en-media tag for its replacement from the
        /// mapping. Because the steps work on raw text, each pattern matches only the exact
        /// spelling it names.
        /// </summary>
        private static string ConvertEnmlToHtml(Note aNote, string aFolder, Dictionary<string, string> anEnMediaToReplaceContentMapping)
        {
            // UpdateDocType swaps the ENML DOCTYPE for the HTML 4.01 Transitional one and keeps
            // the original closing '>'.
            string htmlContent = UpdateDocType(aNote.RawEnmlContent, HTML_4_01_TRANSITIONAL_DTD_DEFINITION);
            // convert element en-todo to img
            if (htmlContent.Contains(@"<en-todo"))
            {
                htmlContent = ConvertEnmlEnTodoContent(htmlContent, aFolder);
            }
            // The en-note start tag, whatever its attributes, becomes the opening of html, head
            // and body. The doubled braces are literal CSS braces in string.Format, and the note
            // title is placed inside the title element.
            string enNoteReplacement =
                string.Format(
                    "<html><head><style>body {{font-family: {0}; font-size: {1}}}</style><title>{2}</title><meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\"></head><body>",
                    EVERNOTE_DEFAULT_NOTE_FONT_FAMILY, EVERNOTE_DEFAULT_NOTE_FONT_SIZE,
                    aNote.Title);

            // Note Tag conversion
            htmlContent = Regex.Replace(htmlContent, ENML_ENNOTE_STARTTAG_PATTERN, enNoteReplacement,
                                        RegexOptions.Compiled | RegexOptions.CultureInvariant);
            // The closing en-note tag is replaced as plain text, so it must appear exactly as
            // '</en-note>'.
            htmlContent = htmlContent.Replace("</en-note>", "</body></html>");

            // Ignore EnMedia Tags
            // since media tags can be text, images or attachments, and no clean way of replacing their
            // content, they will be replaced later on. 
            // until then leave them alone

            // html tags are case insensitive unlike Xml content,
            // byscale sometimes seems to add <BR></BR>, 
            // Letter-spacing property is incompatible with CADC background embedding routine
            htmlContent = htmlContent.Replace("letter-spacing:-1px;", "letter-spacing:0px;");

            // HtmlTag a does not always get paired with its equivalent end tag
            // find a tags that dont have en tag and add
            htmlContent = Regex.Replace(htmlContent, "<a\\s+([^>]*)/>", @"<a $1></a>",
                                        RegexOptions.Compiled | RegexOptions.CultureInvariant);

            // HtmlTag span does not always get paired with its equivalent end tag
            // find span tags that dont have en tag and add
            htmlContent = Regex.Replace(htmlContent, "<span\\s+([^>]*)/>", @"<span $1></span>",
                                        RegexOptions.Compiled | RegexOptions.CultureInvariant);
            htmlContent = htmlContent.Replace("<br></br>", "<br>");
            // Html does not accept multiple schemas defined in the html (xml schemas would be fine)
            htmlContent = Regex.Replace(htmlContent, "<\\?xml.*\\?>", string.Empty, RegexOptions.Compiled | RegexOptions.CultureInvariant);

            // divs tags with position:relative attribute may have absolute content positioning
            // hence do not render properly. replace the position text with empty string
            htmlContent = htmlContent.Replace("<div style=\"position: relative;\">", "<div>");
            // Both spellings, with and without the space after the colon, are handled. Any other
            // spelling of the style keeps its position rule.
            htmlContent = htmlContent.Replace("<div style=\"position:relative;\">", "<div>");

            // hyperlinks with url as data as in href="url:data:image/png;base64,iVBORw0KGgoAAAANSUhE.........." cause memory corruption
            // preprocess and remove such links completely
            htmlContent = Regex.Replace(htmlContent, "<a\\s+href=\"data:.*?</a>", string.Empty,
                                        RegexOptions.Compiled | RegexOptions.CultureInvariant);

            // div issue makes content overflows out of the dimension specified
            // bizzarely weird height, widths for div resulted is giving rise to cropping the text and images
            MatchEvaluator evaluator = match => match.Groups[1].Value +
                                                Regex.Replace(match.Groups[2].Value, @"[\w-]+:\d*\.?\d+mm[;]?", string.Empty, RegexOptions.Compiled | RegexOptions.CultureInvariant)
                                                +
                                                match.Groups[3];

            // Example of the div rewrite: '<div class="c" style="width:210mm;color:red">' keeps
            // its prefix, loses 'width:210mm;' from the style group and keeps 'color:red'. Values
            // in other units, such as px, are left in place.
            htmlContent = Regex.Replace(htmlContent, "(<div\\s+[^>]*?)(style\\s*=\\s*\"[^\"]*\")([^>]*?)", evaluator,
                                        RegexOptions.Compiled | RegexOptions.CultureInvariant);

            // StringBuilder.Replace changes every occurrence, so two identical en-media tags both
            // get the same replacement. The keys are the exact tag text found by GetEnmediaInfos,
            // so a tag that an earlier step altered no longer matches and stays in the HTML.
            var replacementSource = new StringBuilder();
            replacementSource.Append(htmlContent);

            if (anEnMediaToReplaceContentMapping != null)
            {
                foreach (var pair in anEnMediaToReplaceContentMapping)
                {
                    replacementSource.Replace(pair.Key, pair.Value);
                }
            }
            return replacementSource.ToString();
        }

        /// <summary>
        /// Maps the text of each en-media tag to its HTML replacement. Unknown hashes map to empty
        /// text, which removes the tag. Images become a line break plus an img whose src is the
        /// bare file name, followed by the tag's other attributes. Other resources become only the
        /// hash marker, or nothing when markers are off. Example: hash 'ab12', saved as 'Trip.png',
        /// width 200, markers on, gives '&lt;br&gt;&lt;img src="Trip.png"
        /// width="200"/&gt;&lt;br&gt;[ab12]'.
        /// </summary>
        private static Dictionary<string, string> GetEnMediaReplacedContent(IEnumerable<EnMediaInfo> aMediaContents, Dictionary<string, string> aDecodedResources, bool aIncludeHashTextForResources)
        {
            var result = new Dictionary<string, string>();
            foreach (var attribute in aMediaContents)
            {
                string containerHtmlContent = attribute.RawContent;
                if (!aDecodedResources.ContainsKey(attribute.Hash))
                {
                    // Add would throw on a repeated key, but GetEnmediaInfos has already removed
                    // duplicate tag texts.
                    result.Add(containerHtmlContent, string.Empty);
                }
                else
                {
                    var hashText = string.Format(SEE_ALSO_LINK_ANCHOR_FORMAT, attribute.Hash);
                    if (GetEvernoteResourceType(attribute.Type).Equals("Image"))
                    {
                        var builder = new StringBuilder();
                        builder.Append("<br><img");
                        // Only the file name is used, so the image resolves relative to the HTML
                        // file. Both converters write their HTML into the same folder as the
                        // decoded resources.
                        builder.Append(string.Format(" src=\"{0}\"", Path.GetFileName(aDecodedResources[attribute.Hash])));
                        foreach (var pair in attribute.EnMediaAttributes)
                        {
                            builder.Append(string.Format(" {0}=\"{1}\"", pair.Key, pair.Value));
                        }
                        builder.Append("/>");
                        if (aIncludeHashTextForResources)
                        {
                            builder.Append("<br>" + hashText);
                        }
                        result.Add(containerHtmlContent, builder.ToString());
                    }
                    else
                    {
                        result.Add(containerHtmlContent, aIncludeHashTextForResources ? hashText : string.Empty);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Moves each decoded resource of a known type from its GUID file to a readable name in
        /// aFolder and returns a map from hash to final path, keeping one path per hash. When
        /// aResizeResourceList is given, images wider than the maximum also get a resized PNG,
        /// recorded there under the same hash.
        /// </summary>
        private static Dictionary<string, string> DecodeResources(Note aNote,
                                                                  string aFolder,
                                                                  Dictionary<string, string>
                                                                      aResizeResourceList)
        {
            var decodedResources = new Dictionary<string, string>();
            if (aNote.Resources == null || aNote.Resources.Count == 0)
            {
                return decodedResources;
            }
            int count = 0;
            // Resources without a file name are named after the note title: the first uses the
            // title itself, and later ones add '_1', '_2' and so on.
            string noteBaseName = ConverterUtil.GetValidName(aNote.Title);
            // Conversions run first. For each converted resource they return the hash of its
            // original file, and that hash is used as the key below, so it still matches the
            // en-media tag that names the resource.
            Dictionary<Resource, string> resourcePathMapping = ConvertUnsupportedResources(aNote, aFolder);
            foreach (Resource resource in aNote.Resources)
            {
                // Resources whose type GetEvernoteResourceType does not recognize are skipped
                // entirely and stay in their GUID files.
                if (!string.IsNullOrEmpty(GetEvernoteResourceType(resource.MimeType)))
                {
                    string hash;
                    if (!resourcePathMapping.TryGetValue(resource, out hash))
                    {
                        hash = ConverterUtil.GetHash(resource.Data);
                    }
                    string fileName = string.Empty;
                    // A resource labeled as a Word document whose first bytes are an RTF header is
                    // relabeled as RTF. This changes its extension and sends it through FilterRtf
                    // below.
                    if (resource.MimeType == MIMETYPE_APPLICATION_MSWORD || resource.MimeType == MIMETYPE_APPLICATION_MSWORD_2)
                    {
                        if (HasRtfHeader(resource.Data))
                        {
                            resource.MimeType = MIMETYPE_APPLICATION_RTF;
                        }
                    }
                    string mimeTypeExtension = MimeToExtension(resource.MimeType);
                    if (resource.ResourceAttribute != null && !string.IsNullOrEmpty(resource.ResourceAttribute.FileName))
                    {
                        fileName = ConverterUtil.GetValidName(resource.ResourceAttribute.FileName);
                        string resourceExtension = Path.GetExtension(fileName);

                        // A given file name keeps its base name but takes the extension of its
                        // mime type. Example: 'photo.jpg' with image/jpeg becomes 'photo.jpeg'. A
                        // type with no known extension leaves the name as it is.
                        if (!string.IsNullOrEmpty(mimeTypeExtension) && resourceExtension != mimeTypeExtension)
                        {
                            fileName = Path.ChangeExtension(fileName, mimeTypeExtension);
                        }
                    }
                    else
                    {
                        // Example: a note titled 'Trip' with two unnamed PNG resources gives
                        // 'Trip.png' and then 'Trip_1.png'.
                        fileName = count == 0
                                       ? noteBaseName
                                       : string.Format("{0}_{1}", noteBaseName, count);
                        count++;
                        if (!string.IsNullOrEmpty(mimeTypeExtension))
                        {
                            fileName += mimeTypeExtension;
                        }
                    }
                    // converting the MS path exceeding 256 length is not supported
                    // in Cadc since all the managed c++ code needs to support unicode.
                    if (fileName.Length > (256 - aFolder.Length))
                    {
                        // The name is cut to at most 256 minus the folder length. For example, a
                        // 40-character folder allows 216 characters.
                        fileName = fileName.Substring(0, 256 - aFolder.Length);
                    }
                    string targetFileName = Path.Combine(aFolder, fileName);
                    // remember paths by hash for possible re-use (handlers for embedded images use this)
                    if (!decodedResources.ContainsKey(hash))
                    {
                        // Existing files are not overwritten: the counter suffix is added until a
                        // free name is found, for example 'Trip_3.png'. The same counter also
                        // numbers unnamed resources, so both uses advance it.
                        while (File.Exists(targetFileName))
                        {
                            string nameAddedCount = string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(fileName),
                                                                  count, Path.GetExtension(fileName));
                            targetFileName = Path.Combine(aFolder, nameAddedCount);
                            count++;
                        }
                        // Most resources are moved, so their GUID file disappears. RTF is written
                        // through FilterRtf instead, which leaves the GUID file in place.
                        if (resource.MimeType != MIMETYPE_APPLICATION_RTF && resource.MimeType != MIMETYPE_APPLICATION_RTF_2)
                        {
                            File.Move(resource.Data, targetFileName);
                        }
                        else
                        {
                            // Open the file to read from
                            FilterRtf(resource.Data, targetFileName);
                        }
                        // Only the first resource with a given hash writes a file. A later
                        // resource with the same hash skips this block, and the dictionary keeps
                        // the first path.
                        decodedResources.Add(hash, targetFileName);
                        // Big images are being resized to use as inline illustrations since Word 97 can't handle the inline images with 
                        // thumbnail preview hint correctly in embedded images, so the file size is ellooned to Gigabytes
                        if (aResizeResourceList != null && IsImageMimeType(resource.MimeType) && resource.Width > CONTENT_IMAGE_MAX_WIDTH)
                        {
                            // The resized copy is named '<name>_Resized.<ext>', with a number
                            // appended when that name is taken. The counter is reset to 1 for this
                            // search, which also changes the numbers of later unnamed resources.
                            string resizeTargetFileName = Path.Combine(aFolder, string.Format("{0}_Resized{1}", Path.GetFileNameWithoutExtension(fileName), Path.GetExtension(fileName)));
                            count = 1;
                            while (File.Exists(resizeTargetFileName))
                            {
                                resizeTargetFileName = Path.Combine(aFolder, string.Format("{0}_Resized{1}{2}", Path.GetFileNameWithoutExtension(fileName), count, Path.GetExtension(fileName)));
                                count++;
                            }
                            try
                            {
                                using (var image = Image.FromFile(targetFileName))
                                {
                                    // The height keeps the aspect ratio: a 2048 by 1536 image
                                    // becomes 1024 by 768, because 1536 × (1024 / 2048) = 768.
                                    // Width and height come from the ENEX attributes, not from the
                                    // image file.
                                    int newHeight = (int)(resource.Height * (CONTENT_IMAGE_MAX_WIDTH / (float)resource.Width));
                                    using (var resizedBmp = new Bitmap(CONTENT_IMAGE_MAX_WIDTH, newHeight))
                                    {
                                        resizedBmp.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                                        using (var graphics = Graphics.FromImage(resizedBmp))
                                        {
                                            // increase quality from default
                                            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                                            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                                            graphics.DrawImage(image, 0, 0, resizedBmp.Width, resizedBmp.Height);
                                        }
                                        // The copy is saved as PNG whatever its extension, so a
                                        // resized '.jpeg' path holds PNG data.
                                        resizedBmp.Save(resizeTargetFileName, System.Drawing.Imaging.ImageFormat.Png);
                                    }
                                }
                            }
                            finally
                            {
                                // The finally block registers the copy only if it was written. An
                                // exception from loading or drawing still propagates after this
                                // check.
                                if (File.Exists(resizeTargetFileName))
                                {
                                    aResizeResourceList.Add(hash, resizeTargetFileName);
                                }
                            }
                        }
                    }
                    // Data is set to the computed target path for every resource of a known type,
                    // whether or not this call moved a file there.
                    resource.Data = targetFileName;

                }
            }
            return decodedResources;
        }

        /// <summary>
        /// The same five image types that GetEvernoteResourceType treats as images. Here they
        /// decide whether a resource is considered for resizing.
        /// </summary>
        private static bool IsImageMimeType(string aMimeType)
        {
            return aMimeType == MIMETYPE_IMAGE_GIF || aMimeType == MIMETYPE_IMAGE_JPEG
                   || aMimeType == MIMETYPE_IMAGE_PNG || aMimeType == MIMETYPE_IMAGE_BMP
                   || aMimeType == MIMETYPE_IMAGE_TIFF;
        }

        /// <summary>
        /// MimeType to Extension Converter
        /// </summary>
        /// <param name="aMimeType">MimeType</param>
        /// <returns>default null for not found</returns>
        private static string MimeToExtension(string aMimeType)
        {
            // The three m4a spellings are checked first because they share one extension. Types
            // not listed, including the 'video/x-ms-wma' audio type, return null.
            if (IsM4A(aMimeType))
                return ".m4a";
            switch (aMimeType)
            {
                case MIMETYPE_AUDIO_AMR:
                    return ".amr";
                case MIMETYPE_AUDIO_WAV:
                    return ".wav";
                case MIMETYPE_IMAGE_GIF:
                    return ".gif";
                case MIMETYPE_IMAGE_JPEG:
                    return ".jpeg";
                case MIMETYPE_IMAGE_PNG:
                    return ".png";
                case MIMETYPE_IMAGE_BMP:
                    return ".bmp";
                case MIMETYPE_IMAGE_TIFF:
                    return ".tiff";
                case MIMETYPE_APPLICATION_PDF:
                    return ".pdf";
                case MIMETYPE_APPLICATION_MSWORD:
                case MIMETYPE_APPLICATION_MSWORD_2:
                    return ".doc";
                case MIMETYPE_APPLICATION_OFFICEDOCUMENT:
                    return ".docx";
                case MIMETYPE_APPLICATION_RTF:
                case MIMETYPE_APPLICATION_RTF_2:
                    return ".rtf";
                case MIMETYPE_VIDEO_MP4:
                    return ".mp4";
                case MIMETYPE_VIDEO_QUICKTIME:
                    return ".mov";
                case MIMETYPE_VIDEO_3GP:
                    return ".3gp";
                default:
                    return null;
            }
        }

        private static bool IsM4A(string aMimeType)
        {
            return aMimeType == MIMETYPE_AUDIO_M4A || aMimeType == MIMETYPE_AUDIO_M4A_MP4
                || aMimeType == MIMETYPE_AUDIO_XM4A;
        }

        /// <summary>
        /// Converts audio that needs it to WAV and, for notes off the PDF path, JPEG to PNG,
        /// updating each resource's type and data path in place. For each converted resource, the
        /// returned map holds the hash of the file before conversion, which DecodeResources uses in
        /// place of a hash of the new file.
        /// </summary>
        private static Dictionary<Resource, string>
            ConvertUnsupportedResources(Note aNote, string aFolder)
        {
            Dictionary<Resource, string> result = new Dictionary<Resource, string>();
            foreach (Resource resource in aNote.Resources)
            {
                string targetResourceMimeType;
                string targetResourceExtension;
                if (AudioResourceTypeNeedsConversionForInterchange(resource.MimeType, out targetResourceMimeType, out targetResourceExtension))
                {
                    // The GUID file has no extension, so it is first renamed with its native one,
                    // for example '<guid>' becomes '<guid>.m4a'. The converter then reads that
                    // file and writes 'conv-<guid>.wav' into aFolder.
                    string nativeExtension = MimeToExtension(resource.MimeType);
                    string resourceName = resource.Data;
                    // The hash is taken before the rename and the conversion, so it is computed
                    // from the decoded original.
                    string originalHash = ConverterUtil.GetHash(resource.Data);
                    string nativeOriginalFilePath = Path.ChangeExtension(resourceName, nativeExtension);
                    if (nativeOriginalFilePath != resourceName)
                    {
                        File.Move(resourceName, nativeOriginalFilePath);
                        resourceName = nativeOriginalFilePath;
                        resource.Data = nativeOriginalFilePath;
                    }
                    string nameWithoutExtension = Path.GetFileNameWithoutExtension(resourceName);
                    string convertedFileName = string.Format("conv-{0}{1}", nameWithoutExtension,
                                                             targetResourceExtension);
                    string targetFilePath = Path.Combine(aFolder, convertedFileName);
                    // A return value of 0 and an existing output file are both required. Otherwise
                    // the resource keeps its native file and type and is left out of the map, so
                    // DecodeResources computes its hash itself.
                    if (MediaConverterClient.Instance.Convert(resourceName, targetFilePath, -1) == 0)
                    {
                        if (File.Exists(targetFilePath))
                        {
                            resource.MimeType = targetResourceMimeType;
                            resource.Data = targetFilePath;
                            result.Add(resource, originalHash);
                        }                        
                    }
                }
                else if(!IsPdfTargetNote(aNote) && resource.MimeType == MIMETYPE_IMAGE_JPEG)
                {
                    // Convert Jpeg to PNG to avoid Cadc conversion issue
                    // Data loss caused by PDF page being split across two PDF pages
                    // JPG images may lose about 10 percent of the bottom section of the image
                    string targetPngPath = Path.ChangeExtension(resource.Data, ".png");
                    // The PNG is written next to the JPEG with only the extension changed, and the
                    // JPEG file is left in place. If loading fails, the exception propagates after
                    // the finally check, and the resource keeps its JPEG type.
                    string originalHash = ConverterUtil.GetHash(resource.Data);
                    try
                    {
                        using (var image = Image.FromFile(resource.Data))
                        {
                            // for file name for linking in the interchange file
                            image.Save(targetPngPath, System.Drawing.Imaging.ImageFormat.Png);
                        }
                    }
                    finally
                    {
                        if (File.Exists(targetPngPath))
                        {
                            resource.MimeType = MIMETYPE_IMAGE_PNG;
                            resource.Data = targetPngPath;
                            result.Add(resource, originalHash);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// To check if the first 5 bytes of the file are {\rtf.
        /// </summary>
        /// <param name="aPath">The file path.</param>
        /// <returns>Whether the file has Rtf Header.</returns>
        private static bool HasRtfHeader(string aPath)
        {
            // Example: a file that starts with '{\rtf1' passes. A file shorter than five bytes
            // fails, because Read returns fewer than five bytes.
            using (var fileStream = new FileStream(aPath, FileMode.Open, FileAccess.Read))
            {
                var buffer = new byte[5];
                if (fileStream.Read(buffer, 0, 5) == 5 && Encoding.UTF8.GetString(buffer).Equals("{\\rtf"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Filters the RTF. Read the text line from aSourcePath. For each text line check for the special characters "{\shp" or "{\nonshppict".
        /// If Special Character is found, start a counter. When the counter reaches 0, stop filtering and continue to write to aTargetPath file.
        /// </summary>
        /// <param name="aSourcePath">The source path.</param>
        /// <param name="aTargetPath">The target path.</param>
        private static void FilterRtf(string aSourcePath, string aTargetPath)
        {
            // Copies an RTF file while removing every group that opens with '{\shp' or
            // '{\nonshppict', including any nested braces. The '{\shp' test is a prefix test, so
            // groups such as '{\shpinst' are removed too. Example: the line 'a{\shp{x}}b' is
            // written as 'ab'.
            using (var sourceReader = new StreamReader(aSourcePath))
            {
                using (var targetWriter = new StreamWriter(aTargetPath))
                {
                    bool filter = false;
                    int braceDepth = 0;
                    while (sourceReader.Peek() != -1)
                    {
                        // ReadLine strips the line breaks, so each line's break is written back
                        // unless filtering is still in progress, because a break can end a
                        // control word.
                        string textLine = sourceReader.ReadLine();
                        // Scans character by character and tracks brace depth. Once a "{\shp" or
                        // "{\nonshppict" group opens, braceDepth counts nested '{' up and '}' down.
                        // When it returns to 0, the group's closing brace has been consumed and
                        // filtering stops. Characters inside the group, including both of its
                        // outer braces, are never written.
                        for (int i = 0; i < textLine.Length; ++i)
                        {
                            char c = textLine[i];
                            if (c == '{')
                            {
                                if (filter)
                                {
                                    ++braceDepth;
                                }
                                else if (textLine.Length > i + 4 && (textLine.Substring(i + 1, 4).Equals("\\shp")))
                                {
                                    // The length check makes sure the characters after the brace
                                    // exist before Substring reads them.
                                    filter = true;
                                    braceDepth = 1;
                                }
                                else if (textLine.Length > i + 11 && (textLine.Substring(i + 1, 11).Equals("\\nonshppict")))
                                {
                                    filter = true;
                                    braceDepth = 1;
                                }
                            }
                            else if (filter && c == '}')
                            {
                                --braceDepth;
                            }
                            if (!filter)
                            {
                                targetWriter.Write(c);
                            }
                            else if (braceDepth == 0)
                            {
                                // The brace that brings the depth back to 0 is the group's own
                                // closing brace. It is dropped, and writing resumes with the next
                                // character.
                                filter = false;
                            }
                        }
                        if (!filter)
                        {
                            targetWriter.WriteLine();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PDF path: the whole note, with its images inline, is rendered to one PDF, followed by
        /// one source for each non-image resource named by an en-media tag. Images appear only
        /// inside the PDF, and hash markers are off, so the PDF carries no link anchors.
        /// </summary>
        private static List<EvernoteInterchangeInfo> ConvertWebClipEvernoteEnmlContent(Note aNote, string aFolder)
        {
            // Convert ENML Content, Resources to XML
            string noDtdEnmlContent = UpdateDocType(aNote.RawEnmlContent, string.Empty);

            // want the en-media tags regardless as an interchange file
            // puts en-media at the top
            var sourceInfoList = new List<EvernoteInterchangeInfo>();
            // Tags are collected from a copy whose DOCTYPE has been replaced with the ENML one
            // carrying the entity declarations. Only this collection step uses that copy.
            IEnumerable<EnMediaInfo> mediaInfoList = GetEnmediaInfos(noDtdEnmlContent);

            // If image exists, insert images at end of content (link to images)
            // convert to pdf
            Dictionary<string, string> enMediaReplacedContent = null;
            Dictionary<string, string> decodedResources = null;
            bool hasMediaInfos = mediaInfoList.Any();
            if (hasMediaInfos)
            {
                // Resources are decoded only when the content names at least one en-media tag. A
                // note with resources but no tags keeps them in their GUID files and gets no
                // resource sources.
                decodedResources = DecodeResources(aNote, aFolder, null);
                enMediaReplacedContent = GetEnMediaReplacedContent(mediaInfoList, decodedResources, false);
            }

            string htmlContent = ConvertEnmlToHtml(aNote, aFolder, enMediaReplacedContent);
            // A null info means the HTML was empty. The list may then hold only resource infos, or
            // nothing at all.
            EvernoteInterchangeInfo pdfInfo = CreatePdfSourceInfoFromHtml(aNote, htmlContent, aFolder);
            if (pdfInfo != null)
            {
                sourceInfoList.Add(pdfInfo);
            }

            if (hasMediaInfos)
            {
                List<EvernoteInterchangeInfo> resourceInfoList = CreateSourceInfoListFromResources(aNote, mediaInfoList, decodedResources, false);
                sourceInfoList.AddRange(resourceInfoList);
            }
            return sourceInfoList;
        }

        /// <summary>
        /// Converts the Evernote file given by aFileName since the Evernote application saves the data as a webpage. Later we would support other formats supported by Nvivo.
        /// </summary>
        /// <param name="aNote">Note Attributes.</param>
        /// <param name="aFolder">Folder where the resources and converted files would be saved.</param>
        /// <returns>
        /// A list of EvernoteInterchangeInfo containing the source information such as content type,
        /// file path, title etc.
        /// </returns>
        private static List<EvernoteInterchangeInfo> ConvertNonWebClipEvernoteEnmlContent(Note aNote, string aFolder)
        {
            // Convert ENML Content, Resources to XML
            string noDtdEnmlContent = UpdateDocType(aNote.RawEnmlContent, string.Empty);

            // want the en-media tags regardless as an interchange file
            // puts en-media at the top
            var sourceInfoList = new List<EvernoteInterchangeInfo>();
            IEnumerable<EnMediaInfo> mediaInfoList = GetEnmediaInfos(noDtdEnmlContent);

            // If image exists, insert images at end of content (link to images)
            Dictionary<string, string> enMediaReplacedContent = null;
            if (mediaInfoList.Any())
            {
                Dictionary<string, string> decodedResources = null;
                Dictionary<string, string> resizedResources = new Dictionary<string, string>();
                // Resource sources are created before the resized copies are merged in, so they
                // point at the full-size files, while the HTML built below embeds the resized
                // copies.
                decodedResources = DecodeResources(aNote, aFolder, resizedResources);
                sourceInfoList.AddRange(
                    CreateSourceInfoListFromResources(aNote, mediaInfoList, decodedResources, true));
                // insert resized large images so they are shown in doc files as inline images
                foreach (KeyValuePair<string, string> keyValuePair in resizedResources)
                {
                    decodedResources[keyValuePair.Key] = keyValuePair.Value;
                }
                // Hash markers are on here, so each resource leaves '[hash]' text in the HTML for
                // CreateDocInfoFromHtml to turn into a named anchor.
                enMediaReplacedContent = GetEnMediaReplacedContent(mediaInfoList, decodedResources, true);
            }
            string htmlContent = ConvertEnmlToHtml(aNote, aFolder, enMediaReplacedContent);
            // read as htl using textcontrol and then save as doc file
            EvernoteInterchangeInfo sourceInfo = CreateDocInfoFromHtml(aNote, htmlContent, aFolder, sourceInfoList);
            // The document info is added last, after the resource infos, and its see-also links
            // point at those resource infos.
            if (sourceInfo != null)
            {
                sourceInfoList.Add(sourceInfo);
            }
            return sourceInfoList;
        }

        /// <summary>
        /// Collects the distinct text of every en-media tag, in both the self-closing and the
        /// paired form, and parses each into an EnMediaInfo. Tags that fail the checks in
        /// GetEnMediaInfo are left out.
        /// </summary>
        private static IEnumerable<EnMediaInfo> GetEnmediaInfos(string aRawEnmlContent)
        {
            var enMediaInfoList = new List<EnMediaInfo>();
            // selfclosing
            MatchCollection selfClosingMatches = Regex.Matches(aRawEnmlContent, ENML_ENMEDIA_TAG_PATTERN, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            MatchCollection pairTagMatches = Regex.Matches(aRawEnmlContent, ENML_ENMEDIA_TAG_PAIR_PATTERN, RegexOptions.Compiled | RegexOptions.CultureInvariant);
            // The set drops repeated identical tags, so GetEnMediaReplacedContent adds each text
            // only once.
            var enMediaContents = new HashSet<string>();
            // images, videos, attachments
            foreach (Match match in selfClosingMatches)
            {
                if (!enMediaContents.Contains(match.Value))
                {
                    enMediaContents.Add(match.Value);
                }
            }
            // text
            foreach (Match match in pairTagMatches)
            {
                if (!enMediaContents.Contains(match.Value))
                {
                    enMediaContents.Add(match.Value);
                }
            }
            foreach (string content in enMediaContents)
            {
                EnMediaInfo info = GetEnMediaInfo(content);
                if (info != null)
                {
                    enMediaInfoList.Add(info);
                }
            }
            return enMediaInfoList;
        }

        /// <summary>
        /// Parses one tag as a standalone XML fragment. Example: '&lt;en-media hash="ab12"
        /// type="image/png" width="200"/&gt;' gives Hash 'ab12', Type 'image/png' and the extra
        /// attribute width=200. A root other than en-media, or one without attributes, gives null;
        /// the inner content of a paired tag is not read.
        /// </summary>
        private static EnMediaInfo GetEnMediaInfo(string enMediaNodeContent)
        {
            var readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Parse;

            EnMediaInfo result = null;
            using (var reader = XmlReader.Create(new StringReader(enMediaNodeContent), readerSettings))
            {
                reader.Read();
                reader.MoveToContent();
                if (reader.Name == ENML_ENMEDIA && reader.HasAttributes)
                {
                    result = new EnMediaInfo();
                    result.RawContent = enMediaNodeContent;
                    result.EnMediaAttributes = new Dictionary<string, string>();
                    if (reader.HasAttributes)
                    {
                        while (reader.MoveToNextAttribute())
                        {
                            switch (reader.Name)
                            {
                                case ENML_ENMEDIA_HASH:
                                    result.Hash = reader.Value;
                                    break;
                                case ENML_ENMEDIA_TYPE:
                                    result.Type = reader.Value;
                                    break;
                                default:
                                    result.EnMediaAttributes.Add(reader.Name, reader.Value);
                                    break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces each checkbox tag with an img pointing at one of two images taken from the
        /// assembly's embedded resources and saved into aFolder under a fixed name. Any failure
        /// while loading or saving makes that match return empty text, so the checkbox disappears
        /// instead of stopping the conversion.
        /// </summary>
        private static string ConvertEnmlEnTodoContent(string aEnmlContent, string aFolder)
        {
            const string imageResourcePrefix = "ZENMEREX.Tools.ImportConverters.Evernote.Image";
            Regex regex = new Regex(ENML_ENTODO_PATTERN);

            return regex.Replace(aEnmlContent, new MatchEvaluator(aMatch =>
                {
                    string contentReplaced = string.Empty;
                    try
                    {
                        // The choice depends on 'true' appearing in the matched text, which the
                        // pattern allows only in the checked form.
                        string imageName = aMatch.Value.Contains("true") ? @"en_todo_checked.png" : @"en_todo_unchecked.png";
                        string resourceName = string.Format("{0}.{1}", imageResourcePrefix, imageName);
                        using (var manifestImageStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                        {
                            using (var image = Image.FromStream(manifestImageStream))
                            {
                                // The image is saved again for every match, overwriting the file
                                // with the same name.
                                image.Save(string.Format(@"{0}\{1}", aFolder, imageName));
                                contentReplaced = imageName;
                            }
                        }
                    }
                    catch
                    {
                    }
                    if (string.IsNullOrEmpty(contentReplaced))
                    {
                        return string.Empty;
                    }
                    return string.Format("<img src=\"{0}\"/>", contentReplaced);
                }));
        }

        /// <summary>
        /// Replaces each DOCTYPE declaration, up to but not including its '&gt;', with
        /// aReplceContent, or with the ENML DOCTYPE carrying the entity declarations when
        /// aReplceContent is null or empty. Example: '&lt;!DOCTYPE en-note SYSTEM "x"&gt;' with an
        /// empty argument becomes '&lt;!DOCTYPE en-note[', the declarations, then ']&gt;'.
        /// </summary>
        private static string UpdateDocType(string aRawEnmlContent, string aReplceContent)
        {
            Regex regex = new Regex(ENML_DOCTYPE_PATTERN);
            return regex.Replace(aRawEnmlContent, new MatchEvaluator(aMatch =>
                {
                    return !string.IsNullOrEmpty(aReplceContent)
                               ? aReplceContent
                               : string.Format(ENML_XHTML_DEFINITION, GetXhtmlCharacterEntitySetDefinition());
                }));
        }

        /// <summary>
        /// Creates one info for each decoded resource whose hash an en-media tag names; resources
        /// that no tag names produce nothing. The type comes from the tag's type attribute, not the
        /// resource's mime type, and images are kept only when anIsIncludeImage is set. Each info
        /// records its hash, which is used for link anchors and folder placement.
        /// </summary>
        private static List<EvernoteInterchangeInfo> CreateSourceInfoListFromResources(Note aNote, IEnumerable<EnMediaInfo> aMediaInfoList, Dictionary<string, string> aDecodedResources, bool anIsIncludeImage)
        {
            var result = new List<EvernoteInterchangeInfo>();
            foreach (var resourceInfo in aDecodedResources)
            {
                string resourceHash = resourceInfo.Key;
                string resourcePath = resourceInfo.Value;
                EnMediaInfo matchedMediaInfo = aMediaInfoList.FirstOrDefault(mediaInfo => mediaInfo.Hash == resourceHash);
                if (matchedMediaInfo != null)
                {
                    var type = GetEvernoteResourceType(matchedMediaInfo.Type);
                    if (anIsIncludeImage || !("Image".Equals(type, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        EvernoteInterchangeInfo info = CreateEverNoteInterchangeInfo(aNote, type, resourcePath, true);
                        info.ResourceHash = resourceHash;
                        result.Add(info);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Renders the HTML to a PDF and, when the note has a source URL, stamps a footer with that
        /// URL and the creation date on every page. NoteAttribute is read without a null check;
        /// this path is chosen only for notes whose attributes exist.
        /// </summary>
        private static EvernoteInterchangeInfo CreatePdfSourceInfoFromHtml(Note aNote, string aConvertedHtml, string aFolder)
        {
            EvernoteInterchangeInfo result = null;
            if (!string.IsNullOrEmpty(aConvertedHtml))
            {
                bool conversionWarning;
                string tempPdf = ConvertHtmlToPdf(aConvertedHtml, aFolder, out conversionWarning);
                if (!string.IsNullOrEmpty(aNote.NoteAttribute.SourceUrl))
                {
                    var srcUrl = aNote.NoteAttribute.SourceUrl;
                    // A single trailing slash is removed before the footer is built; for example,
                    // 'site/a/' becomes 'site/a', followed by six spaces and the short creation
                    // date.
                    if (srcUrl.EndsWith("/"))
                    {
                        srcUrl = srcUrl.Substring(0, srcUrl.Length - 1);
                    }
                    AddFooterText(tempPdf, string.Format("{0}      {1}", srcUrl, aNote.Created.ToShortDateString()));
                }
                result = CreateEverNoteInterchangeInfo(aNote, "PDF", tempPdf, false);
                result.PdfConversionWarning = conversionWarning;
            }
            return result;
        }

        /// <summary>
        /// Copies note metadata onto a new info. Name is the file name without extension for
        /// resources, for example 'Trip_1' for 'Trip_1.png', and the note title otherwise. Tags are
        /// copied into a new list, so later changes to one list do not affect the other.
        /// </summary>
        private static EvernoteInterchangeInfo CreateEverNoteInterchangeInfo(Note aNote, string aContentType, string aFilePath, bool anIsFromResource)
        {
            var info = new EvernoteInterchangeInfo();
            info.SourceType = aContentType;
            info.SourcePath = aFilePath;
            info.Title = aNote.Title;
            if (aNote.NoteAttribute != null)
            {
                info.Author = aNote.NoteAttribute.Author;
            }
            info.Name = anIsFromResource && !string.IsNullOrEmpty(aFilePath) ? Path.GetFileNameWithoutExtension(aFilePath) : aNote.Title;
            info.CreatedDate = aNote.Created;
            // An Updated value equal to DateTime.MinValue is treated as missing, so the created
            // time is used instead.
            info.UpdatedDate = aNote.Updated.Equals(DateTime.MinValue) ? aNote.Created : aNote.Updated;
            if (aNote.NoteAttribute != null && !string.IsNullOrEmpty(aNote.NoteAttribute.SourceUrl))
            {
                info.SourceUrl = aNote.NoteAttribute.SourceUrl;
            }

            if (aNote.Tags != null)
            {
                info.Nodes = new List<string>();
                info.Nodes.AddRange(aNote.Tags);
            }

            return info;
        }

        /// <summary>
        /// Writes the HTML to a GUID-named file in the same folder, so relative image names resolve
        /// against it, and passes it to ConverterUtil together with a locked document. The returned
        /// path is the one given to the converter, and the warning flag is the converter's return
        /// value.
        /// </summary>
        private static string ConvertHtmlToPdf(string aHtmlContent, string aFolderPath, out bool aConversionWarning)
        {
            // Create a new pdf source and open it for writing
            var tempPdf = Path.Combine(aFolderPath, string.Format("{0}.pdf", Guid.NewGuid()));
            var pdfDoc = new pdftron.PDF.PDFDoc();
            pdfDoc.Lock();

            try
            {
                var htmlFile = Path.Combine(aFolderPath, string.Format("{0}.html", Guid.NewGuid()));
                using (var writer = new StreamWriter(htmlFile))
                {
                    writer.Write(aHtmlContent);
                }
                aConversionWarning = ConverterUtil.ConvertHtmlToPdf(htmlFile, pdfDoc, tempPdf, null, null);
            }
            finally
            {
                // Unlock and Close run even when the conversion throws, so the document is
                // released before the exception leaves this method.
                pdfDoc.Unlock();
                pdfDoc.Close();
            }
            return tempPdf;
        }
        /// <summary>
        /// Opens the PDF, writes one 10-point Times Roman text run on each page, and saves it
        /// linearized back to the same path. Pages are numbered from 1 up to the page count.
        /// </summary>
        private static void AddFooterText(string aPdfFile, string aFooterText)
        {
            pdftron.PDF.PDFDoc docToBeModified = new pdftron.PDF.PDFDoc(aPdfFile);
            docToBeModified.Lock();
            try
            {
                // Add Footer
                pdftron.PDF.ElementWriter writer = new pdftron.PDF.ElementWriter();
                pdftron.PDF.ElementBuilder builder = new pdftron.PDF.ElementBuilder();
                int pageCount = docToBeModified.GetPageCount();
                for (int no = 1; no <= pageCount; no++)
                {
                    // Start the output page.
                    pdftron.PDF.Page page = docToBeModified.GetPage(no);
                    writer.Begin(page);
                    // Add footer.
                    builder.Reset();
                    pdftron.PDF.Element element = builder.CreateTextBegin(pdftron.PDF.Font.Create(docToBeModified, pdftron.PDF.Font.StandardType1Font.e_times_roman, true), 10);
                    writer.WriteElement(element);
                    pdftron.PDF.Element text = builder.CreateTextRun(aFooterText);
                    // Right-aligns the footer 20 units from the right page edge and 5 units above
                    // the bottom. For example, on a 612-wide page with a 200-wide text run, the x
                    // offset is 612 - 200 - 20 = 392. The matrix is set on the text run before
                    // the run is written.
                    text.SetTextMatrix(1, 0, 0, 1, (page.GetPageWidth() - text.GetTextLength() - 20), 5);
                    writer.WriteElement(text);
                    writer.WriteElement(builder.CreateTextEnd());
                    writer.End();
                }
                writer.Dispose();
                builder.Dispose();
                docToBeModified.Save(aPdfFile, SDFDoc.SaveOptions.e_linearized);
            }
            finally
            {
                docToBeModified.Unlock();
                docToBeModified.Close();
            }
        }

        /// <summary>
        /// Loads the HTML into a text control, turns each '[hash]' marker into '[name]' and records
        /// where it sits, then saves a Word document. Returns null when the loaded text is blank,
        /// so a note with no visible text produces no document source.
        /// </summary>
        private static EvernoteInterchangeInfo CreateDocInfoFromHtml(Note aNote, string aHtmlContent, string aFolderPath, IEnumerable<EvernoteInterchangeInfo> aResourceInfoList)
        {
            EvernoteInterchangeInfo result = null;
            var anchorInfoList = new Dictionary<Point, EvernoteInterchangeInfo>();

            var textControl = new TXTextControl.TextControl
            {
                AllowUndo = false,
                EditMode = TXTextControl.EditMode.ReadOnly
            };

            // The control is placed in a host that is shown before loading and closed in the
            // finally block, whatever happens in between.
            var tcHost = new HiddenControlHost(textControl);
            tcHost.Show();

            try
            {
                var htmlFile = Path.Combine(aFolderPath, string.Format("{0}.html", Guid.NewGuid()));
                using (var writer = new StreamWriter(htmlFile))
                {
                    writer.Write(aHtmlContent);
                }

                textControl.Load(htmlFile, TXTextControl.StreamType.HTMLFormat);

                // Blank text means no document is saved and the resource infos get no anchors.
                if (textControl.Text.Trim().Length > 0)
                {
                    // Order info list by index
                    var indexInfoList = new SortedDictionary<int, EvernoteInterchangeInfo>();
                    // First pass: every occurrence of every marker is found and ordered by
                    // position. Example: '[h2]' at 10 and '[h1]' at 40 and 90 give the order h2,
                    // h1, h1.
                    foreach (var info in aResourceInfoList)
                    {
                        var hashText = string.Format(SEE_ALSO_LINK_ANCHOR_FORMAT, info.ResourceHash);
                        int start = 0;
                        int index = textControl.Find(hashText, start, TXTextControl.FindOptions.NoMessageBox);
                        while (index != -1)
                        {
                            indexInfoList.Add(index, info);
                            start = index + hashText.Length;
                            index = textControl.Find(hashText, start, TXTextControl.FindOptions.NoMessageBox);
                        }
                    }
                    int previousIndex = 0;
                    int extraNewLinesCount = 0;
                    foreach (var orderedInfo in indexInfoList.Values)
                    {
                        var hashMarker = string.Format(SEE_ALSO_LINK_ANCHOR_FORMAT, orderedInfo.ResourceHash);
                        // Second pass: each search starts at the last position handled. The code
                        // relies on Find leaving the match selected, so setting Selection.Text
                        // replaces the marker with the name anchor; for example, '[ab12]' becomes
                        // '[Trip_1]'.
                        int index = textControl.Find(hashMarker, previousIndex, TXTextControl.FindOptions.NoMessageBox);
                        if (index != -1)
                        {
                            var nameAnchor = string.Format(SEE_ALSO_LINK_ANCHOR_FORMAT, orderedInfo.Name);
                            textControl.Selection.Text = nameAnchor;
                            // Newlines between the previous position and the current marker are
                            // counted into a running offset. Example: a marker at 50 with two
                            // newlines before it, counting from 0, is stored as Point(52, anchor
                            // length), where X is the adjusted start and Y is the length.
                            if (index > previousIndex)
                            {
                                // get the new line counts
                                textControl.Select(previousIndex, index - previousIndex);
                                string selectedText = textControl.Selection.Text;
                                extraNewLinesCount += selectedText.Count(c => c == '\n');
                                previousIndex = index;
                            }

                            // add the extra new line count for the content offset since content before the link
                            // got a new line character added
                            anchorInfoList.Add(new Point(index + extraNewLinesCount, nameAnchor.Length), orderedInfo);
                        }
                    }

                    var tempDoc = Path.Combine(aFolderPath, string.Format("{0}.doc", Guid.NewGuid()));
                    // Saved in the MSWord stream format under a GUID name. The info's SeeAlsoLinks
                    // hold the anchors that CreateInterchangeFile writes as Links.
                    textControl.Save(tempDoc, TXTextControl.StreamType.MSWord);
                    result = CreateEverNoteInterchangeInfo(aNote, "Text", tempDoc, false);
                    result.SeeAlsoLinks = anchorInfoList;
                }
            }
            finally
            {
                tcHost.Close();
            }

            return result;
        }

        /// <summary>
        /// Writes one Folder whose id is 'F' plus the index, with its type in the 'type' attribute,
        /// its name and, when given, a parent folder id. For example, index 3 gives 'F3'.
        /// </summary>
        private static string WriteFolderElement(XmlWriter aXmlWriter, string aFolderName,
                                                 string aFolderType, string aParentId, int aNextIndex)
        {
            string folderId = string.Format("F{0}", aNextIndex);
            aXmlWriter.WriteStartElement("Folder");
            aXmlWriter.WriteAttributeString("folderId", folderId);
            aXmlWriter.WriteAttributeString(ENML_ENMEDIA_TYPE, aFolderType);
            aXmlWriter.WriteElementString("Name", aFolderName);
            if (!string.IsNullOrEmpty(aParentId))
            {
                aXmlWriter.WriteElementString("Parent", aParentId);
            }
            aXmlWriter.WriteEndElement();
            return folderId;
        }

        /// <summary>
        /// Writes the single classification C1 with one Attribute for each key that has a field id.
        /// The ids count only the attributes actually written, so a key without a field id would
        /// not use up a number.
        /// </summary>
        private static string WriteClassificationElement(XmlWriter aXmlWriter, List<string> aClassificationAttributes,
                                                         out Dictionary<string, string> aClassificationAttributeIds)
        {
            string classificationId = string.Format("C{0}", 1);
            aClassificationAttributeIds = new Dictionary<string, string>();
            aXmlWriter.WriteStartElement("Classification");
            aXmlWriter.WriteAttributeString("classificationId", classificationId);
            aXmlWriter.WriteAttributeString("endnoteId", ENDNOTE_FIELD_ID_REFERENCETYPE);
            foreach (string aClassificationAttribId in aClassificationAttributes)
            {
                string attrId = string.Format("A{0}", aClassificationAttributeIds.Count + 1);
                string endnoteFieldId = GetEndNoteFieldId(aClassificationAttribId);

                if (!string.IsNullOrEmpty(endnoteFieldId))
                {
                    aXmlWriter.WriteStartElement("Attribute");
                    aXmlWriter.WriteAttributeString("attributeId", attrId);
                    aXmlWriter.WriteAttributeString("endnoteId", endnoteFieldId);
                    aXmlWriter.WriteEndElement();
                    aClassificationAttributeIds.Add(aClassificationAttribId, attrId);
                }
            }
            aXmlWriter.WriteEndElement();
            return classificationId;
        }
        /// <summary>
        /// Writes one Source whose id is 'D' plus the index. captureIdentifier is the note title
        /// and captureDate is the update time in the sortable 's' format. A non-empty path gives
        /// LinkedContent, and an empty path gives an empty EmbeddedContent.
        /// </summary>
        private static string WriteSourceElement(XmlWriter aXmlWriter, EvernoteInterchangeInfo anEvernoteInterchange, bool aIncludeWebAttributes,
                                                 string aFolderId, string aClassificationId,
                                                 Dictionary<string, string> aClassificationAttributes,
                                                 int aSourceIndex)
        {
            string sourceId = string.Format("D{0}", aSourceIndex);
            aXmlWriter.WriteStartElement("Source");
            aXmlWriter.WriteAttributeString("sourceId", sourceId);
            aXmlWriter.WriteAttributeString("sourceType", "Internal");
            aXmlWriter.WriteAttributeString("contentType", anEvernoteInterchange.SourceType);
            aXmlWriter.WriteAttributeString("captureIdentifier", anEvernoteInterchange.Title);
            aXmlWriter.WriteAttributeString("captureDate", anEvernoteInterchange.UpdatedDate.ToString("s"));
            aXmlWriter.WriteElementString("Name", ConverterUtil.GetValidName(anEvernoteInterchange.Name));
            if (!string.IsNullOrEmpty(anEvernoteInterchange.SourcePath))
            {
                aXmlWriter.WriteElementString("LinkedContent", anEvernoteInterchange.SourcePath);
            }
            else
            {
                aXmlWriter.WriteElementString("EmbeddedContent", string.Empty);
            }
            if (!string.IsNullOrEmpty(aFolderId))
            {
                aXmlWriter.WriteElementString("Folder", aFolderId);
            }
            aXmlWriter.WriteStartElement("Classification");
            aXmlWriter.WriteAttributeString("classificationId", aClassificationId);
            // A value is written for each classification key, and empty values are skipped. Dates
            // are converted to local time and formatted with 'g'. Access date and URL are written
            // only for web sources, while Reference Type is 'Web Page' whenever a source URL is
            // present, even for sources not treated as web.
            foreach (string aClassificationName in aClassificationAttributes.Keys)
            {
                var attrValue = string.Empty;
                switch (aClassificationName)
                {
                    case REFERENCE_NOTE_TITLE:
                        attrValue = anEvernoteInterchange.Title;
                        break;
                    case REFERENCE_NOTE_AUTHOR:
                        attrValue = anEvernoteInterchange.Author;
                        break;
                    case REFERENCE_CREATED_DATE:
                        attrValue = anEvernoteInterchange.CreatedDate.ToLocalTime().ToString("g");
                        break;
                    case REFERENCE_ACCESS_DATE:
                        if (aIncludeWebAttributes)
                        {
                            attrValue = anEvernoteInterchange.CreatedDate.ToLocalTime().ToString("g");
                        }
                        break;
                    case REFERENCE_UPDATED_DATE:
                        attrValue = anEvernoteInterchange.UpdatedDate.ToLocalTime().ToString("g");
                        break;
                    case REFERENCE_SOURCEURL:
                        if (aIncludeWebAttributes)
                        {
                            attrValue = anEvernoteInterchange.SourceUrl;
                        }
                        break;
                    case REFERENCE_TYPE:
                        attrValue = string.IsNullOrEmpty(anEvernoteInterchange.SourceUrl) ? "Generic" : "Web Page";
                        break;
                }
                if (!string.IsNullOrEmpty(attrValue))
                {
                    aXmlWriter.WriteStartElement("Value");
                    aXmlWriter.WriteAttributeString("attributeId", aClassificationAttributes[aClassificationName]);
                    aXmlWriter.WriteString(attrValue);
                    aXmlWriter.WriteEndElement();
                }
            }
            aXmlWriter.WriteEndElement();
            aXmlWriter.WriteEndElement();
            return sourceId;
        }

        /// <summary>
        /// Maps a classification key to its field id. Unknown keys give null, which
        /// WriteClassificationElement treats as no attribute.
        /// </summary>
        private static string GetEndNoteFieldId(string aMetadataKey)
        {
            switch (aMetadataKey)
            {
                case REFERENCE_NOTE_TITLE:
                    return ENDNOTE_FIELD_ID_TITLE;
                case REFERENCE_NOTE_AUTHOR:
                    return ENDNOTE_FIELD_ID_AUTHOR;
                case REFERENCE_CREATED_DATE:
                    return ENDNOTE_FIELD_ID_CREATION_DATE;
                case REFERENCE_ACCESS_DATE:
                    return ENDNOTE_FIELD_ID_ACCESS_DATE;
                case REFERENCE_UPDATED_DATE:
                    return ENDNOTE_FIELD_ID_LAST_UPDATED;
                case REFERENCE_SOURCEURL:
                    return ENDNOTE_FIELD_ID_URL;
                case REFERENCE_TYPE:
                    return ENDNOTE_FIELD_ID_REFERENCETYPE;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only some media types are imported into Nvivo. Evernote supports more exporatable file types.
        /// These include ones that need converting into a native file type. Evernote can record audio
        /// only in ACC format. Hence we need to convert these to Wav. Note that these Evernote files
        /// while playable in Tools/Options/Audio do not seem to be playable in WMP itself.
        /// So has to be converted to Wav.
        /// </summary>
        /// <param name="aResourceMimeType">Media File Type acc like audio resources.</param>
        /// <param name="aTargetMime">a targetmime type like wav.</param>
        /// <param name="aTargetExtension">a target extension like .wav.</param>
        /// <returns>Whether the resource media type needs converting</returns>
        private static bool AudioResourceTypeNeedsConversionForInterchange(string aResourceMimeType, out string aTargetMime, out string aTargetExtension)
        {
            // Both outputs stay null unless the type is one of the m4a spellings or AMR, all of
            // which map to WAV.
            aTargetMime = null;
            aTargetExtension = null;
            if (IsM4A(aResourceMimeType) || aResourceMimeType == MIMETYPE_AUDIO_AMR)
            {
                aTargetMime = MIMETYPE_AUDIO_WAV;
                aTargetExtension = EXTENSION_AUDIO_WAV;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a mime type to the source type name used in the interchange file; an empty result
        /// marks a type that DecodeResources skips. Prefix tests run only after the exact cases, so
        /// 'audio/amr' reaches Audio through the prefix and 'video/x-ms-wma' is Audio, not Video.
        /// </summary>
        private static string GetEvernoteResourceType(string anEnmediaType)
        {
            switch (anEnmediaType)
            {
                case MIMETYPE_IMAGE_GIF:
                case MIMETYPE_IMAGE_JPEG:
                case MIMETYPE_IMAGE_PNG:
                case MIMETYPE_IMAGE_BMP:
                case MIMETYPE_IMAGE_TIFF:
                    return "Image";
                case MIMETYPE_APPLICATION_PDF:
                    return "PDF";
                case MIMETYPE_APPLICATION_MSWORD:
                case MIMETYPE_APPLICATION_MSWORD_2:
                case MIMETYPE_APPLICATION_OFFICEDOCUMENT:
                    return "Text";
                case MIMETYPE_APPLICATION_RTF:
                case MIMETYPE_APPLICATION_RTF_2:
                    return "RTF";
                default:
                    if (anEnmediaType.StartsWith(MIMETYPE_AUDIO) || anEnmediaType.Equals(SPECIAL_CASE_MIMETYPE_AUDIO))
                    {
                        return "Audio";
                    }
                    if (anEnmediaType.StartsWith(MIMETYPE_VIDEO))
                    {
                        return "Video";
                    }
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the character entity set definition.
        /// </summary>
        /// <returns>xhtml character entity set definition.</returns>
        private static string GetXhtmlCharacterEntitySetDefinition()
        {
            // Builds the entity declaration block once and caches it in a static field, so later
            // calls return the same string. PreProcessExportFile and UpdateDocType both insert
            // this block as a DOCTYPE internal subset.
            if (myXhtmlCharacterEntitySetDefinition == null)
            {
                var builder = new StringBuilder();
                builder.AppendLine("<!ENTITY nbsp   \"&#160;\">");
                builder.AppendLine("<!ENTITY iexcl  \"&#161;\">");
                builder.AppendLine("<!ENTITY cent   \"&#162;\">");
                builder.AppendLine("<!ENTITY pound  \"&#163;\">");
                builder.AppendLine("<!ENTITY curren \"&#164;\">");
                builder.AppendLine("<!ENTITY yen    \"&#165;\">");
                builder.AppendLine("<!ENTITY brvbar \"&#166;\">");
                builder.AppendLine("<!ENTITY sect   \"&#167;\">");
                builder.AppendLine("<!ENTITY uml    \"&#168;\">");
                builder.AppendLine("<!ENTITY copy   \"&#169;\">");
                builder.AppendLine("<!ENTITY ordf   \"&#170;\">");
                builder.AppendLine("<!ENTITY laquo  \"&#171;\">");
                builder.AppendLine("<!ENTITY not    \"&#172;\">");
                builder.AppendLine("<!ENTITY shy    \"&#173;\">");
                builder.AppendLine("<!ENTITY reg    \"&#174;\">");
                builder.AppendLine("<!ENTITY macr   \"&#175;\">");
                builder.AppendLine("<!ENTITY deg    \"&#176;\">");
                builder.AppendLine("<!ENTITY plusmn \"&#177;\">");
                builder.AppendLine("<!ENTITY sup2   \"&#178;\">");
                builder.AppendLine("<!ENTITY sup3   \"&#179;\">");
                builder.AppendLine("<!ENTITY acute  \"&#180;\">");
                builder.AppendLine("<!ENTITY micro  \"&#181;\">");
                builder.AppendLine("<!ENTITY para   \"&#182;\">");
                builder.AppendLine("<!ENTITY middot \"&#183;\">");
                builder.AppendLine("<!ENTITY cedil  \"&#184;\">");
                builder.AppendLine("<!ENTITY sup1   \"&#185;\">");
                builder.AppendLine("<!ENTITY ordm   \"&#186;\">");
                builder.AppendLine("<!ENTITY raquo  \"&#187;\">");
                builder.AppendLine("<!ENTITY frac14 \"&#188;\">");
                builder.AppendLine("<!ENTITY frac12 \"&#189;\">");
                builder.AppendLine("<!ENTITY frac34 \"&#190;\">");
                builder.AppendLine("<!ENTITY iquest \"&#191;\">");
                builder.AppendLine("<!ENTITY Agrave \"&#192;\">");
                builder.AppendLine("<!ENTITY Aacute \"&#193;\">");
                builder.AppendLine("<!ENTITY Acirc  \"&#194;\">");
                builder.AppendLine("<!ENTITY Atilde \"&#195;\">");
                builder.AppendLine("<!ENTITY Auml   \"&#196;\">");
                builder.AppendLine("<!ENTITY Aring  \"&#197;\">");
                builder.AppendLine("<!ENTITY AElig  \"&#198;\">");
                builder.AppendLine("<!ENTITY Ccedil \"&#199;\">");
                builder.AppendLine("<!ENTITY Egrave \"&#200;\">");
                builder.AppendLine("<!ENTITY Eacute \"&#201;\">");
                builder.AppendLine("<!ENTITY Ecirc  \"&#202;\">");
                builder.AppendLine("<!ENTITY Euml   \"&#203;\">");
                builder.AppendLine("<!ENTITY Igrave \"&#204;\">");
                builder.AppendLine("<!ENTITY Iacute \"&#205;\">");
                builder.AppendLine("<!ENTITY Icirc  \"&#206;\">");
                builder.AppendLine("<!ENTITY Iuml   \"&#207;\">");
                builder.AppendLine("<!ENTITY ETH    \"&#208;\">");
                builder.AppendLine("<!ENTITY Ntilde \"&#209;\">");
                builder.AppendLine("<!ENTITY Ograve \"&#210;\">");
                builder.AppendLine("<!ENTITY Oacute \"&#211;\">");
                builder.AppendLine("<!ENTITY Ocirc  \"&#212;\">");
                builder.AppendLine("<!ENTITY Otilde \"&#213;\">");
                builder.AppendLine("<!ENTITY Ouml   \"&#214;\">");
                builder.AppendLine("<!ENTITY times  \"&#215;\">");
                builder.AppendLine("<!ENTITY Oslash \"&#216;\">");
                builder.AppendLine("<!ENTITY Ugrave \"&#217;\">");
                builder.AppendLine("<!ENTITY Uacute \"&#218;\">");
                builder.AppendLine("<!ENTITY Ucirc  \"&#219;\">");
                builder.AppendLine("<!ENTITY Uuml   \"&#220;\">");
                builder.AppendLine("<!ENTITY Yacute \"&#221;\">");
                builder.AppendLine("<!ENTITY THORN  \"&#222;\">");
                builder.AppendLine("<!ENTITY szlig  \"&#223;\">");
                builder.AppendLine("<!ENTITY agrave \"&#224;\">");
                builder.AppendLine("<!ENTITY aacute \"&#225;\">");
                builder.AppendLine("<!ENTITY acirc  \"&#226;\">");
                builder.AppendLine("<!ENTITY atilde \"&#227;\">");
                builder.AppendLine("<!ENTITY auml   \"&#228;\">");
                builder.AppendLine("<!ENTITY aring  \"&#229;\">");
                builder.AppendLine("<!ENTITY aelig  \"&#230;\">");
                builder.AppendLine("<!ENTITY ccedil \"&#231;\">");
                builder.AppendLine("<!ENTITY egrave \"&#232;\">");
                builder.AppendLine("<!ENTITY eacute \"&#233;\">");
                builder.AppendLine("<!ENTITY ecirc  \"&#234;\">");
                builder.AppendLine("<!ENTITY euml   \"&#235;\">");
                builder.AppendLine("<!ENTITY igrave \"&#236;\">");
                builder.AppendLine("<!ENTITY iacute \"&#237;\">");
                builder.AppendLine("<!ENTITY icirc  \"&#238;\">");
                builder.AppendLine("<!ENTITY iuml   \"&#239;\">");
                builder.AppendLine("<!ENTITY eth    \"&#240;\">");
                builder.AppendLine("<!ENTITY ntilde \"&#241;\">");
                builder.AppendLine("<!ENTITY ograve \"&#242;\">");
                builder.AppendLine("<!ENTITY oacute \"&#243;\">");
                builder.AppendLine("<!ENTITY ocirc  \"&#244;\">");
                builder.AppendLine("<!ENTITY otilde \"&#245;\">");
                builder.AppendLine("<!ENTITY ouml   \"&#246;\">");
                builder.AppendLine("<!ENTITY divide \"&#247;\">");
                builder.AppendLine("<!ENTITY oslash \"&#248;\">");
                builder.AppendLine("<!ENTITY ugrave \"&#249;\">");
                builder.AppendLine("<!ENTITY uacute \"&#250;\">");
                builder.AppendLine("<!ENTITY ucirc  \"&#251;\">");
                builder.AppendLine("<!ENTITY uuml   \"&#252;\">");
                builder.AppendLine("<!ENTITY yacute \"&#253;\">");
                builder.AppendLine("<!ENTITY thorn  \"&#254;\">");
                builder.AppendLine("<!ENTITY yuml   \"&#255;\">");
                builder.AppendLine("<!ENTITY fnof     \"&#402;\">");
                builder.AppendLine("<!ENTITY Alpha    \"&#913;\">");
                builder.AppendLine("<!ENTITY Beta     \"&#914;\">");
                builder.AppendLine("<!ENTITY Gamma    \"&#915;\">");
                builder.AppendLine("<!ENTITY Delta    \"&#916;\">");
                builder.AppendLine("<!ENTITY Epsilon  \"&#917;\">");
                builder.AppendLine("<!ENTITY Zeta     \"&#918;\">");
                builder.AppendLine("<!ENTITY Eta      \"&#919;\">");
                builder.AppendLine("<!ENTITY Theta    \"&#920;\">");
                builder.AppendLine("<!ENTITY Iota     \"&#921;\">");
                builder.AppendLine("<!ENTITY Kappa    \"&#922;\">");
                builder.AppendLine("<!ENTITY Lambda   \"&#923;\">");
                builder.AppendLine("<!ENTITY Mu       \"&#924;\">");
                builder.AppendLine("<!ENTITY Nu       \"&#925;\">");
                builder.AppendLine("<!ENTITY Xi       \"&#926;\">");
                builder.AppendLine("<!ENTITY Omicron  \"&#927;\">");
                builder.AppendLine("<!ENTITY Pi       \"&#928;\">");
                builder.AppendLine("<!ENTITY Rho      \"&#929;\">");
                builder.AppendLine("<!ENTITY Sigma    \"&#931;\">");
                builder.AppendLine("<!ENTITY Tau      \"&#932;\">");
                builder.AppendLine("<!ENTITY Upsilon  \"&#933;\">");
                builder.AppendLine("<!ENTITY Phi      \"&#934;\">");
                builder.AppendLine("<!ENTITY Chi      \"&#935;\">");
                builder.AppendLine("<!ENTITY Psi      \"&#936;\">");
                builder.AppendLine("<!ENTITY Omega    \"&#937;\">");
                builder.AppendLine("<!ENTITY alpha    \"&#945;\">");
                builder.AppendLine("<!ENTITY beta     \"&#946;\">");
                builder.AppendLine("<!ENTITY gamma    \"&#947;\">");
                builder.AppendLine("<!ENTITY delta    \"&#948;\">");
                builder.AppendLine("<!ENTITY epsilon  \"&#949;\">");
                builder.AppendLine("<!ENTITY zeta     \"&#950;\">");
                builder.AppendLine("<!ENTITY eta      \"&#951;\">");
                builder.AppendLine("<!ENTITY theta    \"&#952;\">");
                builder.AppendLine("<!ENTITY iota     \"&#953;\">");
                builder.AppendLine("<!ENTITY kappa    \"&#954;\">");
                builder.AppendLine("<!ENTITY lambda   \"&#955;\">");
                builder.AppendLine("<!ENTITY mu       \"&#956;\">");
                builder.AppendLine("<!ENTITY nu       \"&#957;\">");
                builder.AppendLine("<!ENTITY xi       \"&#958;\">");
                builder.AppendLine("<!ENTITY omicron  \"&#959;\">");
                builder.AppendLine("<!ENTITY pi       \"&#960;\">");
                builder.AppendLine("<!ENTITY rho      \"&#961;\">");
                builder.AppendLine("<!ENTITY sigmaf   \"&#962;\">");
                builder.AppendLine("<!ENTITY sigma    \"&#963;\">");
                builder.AppendLine("<!ENTITY tau      \"&#964;\">");
                builder.AppendLine("<!ENTITY upsilon  \"&#965;\">");
                builder.AppendLine("<!ENTITY phi      \"&#966;\">");
                builder.AppendLine("<!ENTITY chi      \"&#967;\">");
                builder.AppendLine("<!ENTITY psi      \"&#968;\">");
                builder.AppendLine("<!ENTITY omega    \"&#969;\">");
                builder.AppendLine("<!ENTITY thetasym \"&#977;\">");
                builder.AppendLine("<!ENTITY upsih    \"&#978;\">");
                builder.AppendLine("<!ENTITY piv      \"&#982;\">");
                builder.AppendLine("<!ENTITY bull     \"&#8226;\">");
                builder.AppendLine("<!ENTITY hellip   \"&#8230;\">");
                builder.AppendLine("<!ENTITY prime    \"&#8242;\">");
                builder.AppendLine("<!ENTITY Prime    \"&#8243;\">");
                builder.AppendLine("<!ENTITY oline    \"&#8254;\">");
                builder.AppendLine("<!ENTITY frasl    \"&#8260;\">");
                builder.AppendLine("<!ENTITY weierp   \"&#8472;\">");
                builder.AppendLine("<!ENTITY image    \"&#8465;\">");
                builder.AppendLine("<!ENTITY real     \"&#8476;\">");
                builder.AppendLine("<!ENTITY trade    \"&#8482;\">");
                builder.AppendLine("<!ENTITY alefsym  \"&#8501;\">");
                builder.AppendLine("<!ENTITY larr     \"&#8592;\">");
                builder.AppendLine("<!ENTITY uarr     \"&#8593;\">");
                builder.AppendLine("<!ENTITY rarr     \"&#8594;\">");
                builder.AppendLine("<!ENTITY darr     \"&#8595;\">");
                builder.AppendLine("<!ENTITY harr     \"&#8596;\">");
                builder.AppendLine("<!ENTITY crarr    \"&#8629;\">");
                builder.AppendLine("<!ENTITY lArr     \"&#8656;\">");
                builder.AppendLine("<!ENTITY uArr     \"&#8657;\">");
                builder.AppendLine("<!ENTITY rArr     \"&#8658;\">");
                builder.AppendLine("<!ENTITY dArr     \"&#8659;\">");
                builder.AppendLine("<!ENTITY hArr     \"&#8660;\">");
                builder.AppendLine("<!ENTITY forall   \"&#8704;\">");
                builder.AppendLine("<!ENTITY part     \"&#8706;\">");
                builder.AppendLine("<!ENTITY exist    \"&#8707;\">");
                builder.AppendLine("<!ENTITY empty    \"&#8709;\">");
                builder.AppendLine("<!ENTITY nabla    \"&#8711;\">");
                builder.AppendLine("<!ENTITY isin     \"&#8712;\">");
                builder.AppendLine("<!ENTITY notin    \"&#8713;\">");
                builder.AppendLine("<!ENTITY ni       \"&#8715;\">");
                builder.AppendLine("<!ENTITY prod     \"&#8719;\">");
                builder.AppendLine("<!ENTITY sum      \"&#8721;\">");
                builder.AppendLine("<!ENTITY minus    \"&#8722;\">");
                builder.AppendLine("<!ENTITY lowast   \"&#8727;\">");
                builder.AppendLine("<!ENTITY radic    \"&#8730;\">");
                builder.AppendLine("<!ENTITY prop     \"&#8733;\">");
                builder.AppendLine("<!ENTITY infin    \"&#8734;\">");
                builder.AppendLine("<!ENTITY ang      \"&#8736;\">");
                builder.AppendLine("<!ENTITY and      \"&#8743;\">");
                builder.AppendLine("<!ENTITY or       \"&#8744;\">");
                builder.AppendLine("<!ENTITY cap      \"&#8745;\">");
                builder.AppendLine("<!ENTITY cup      \"&#8746;\">");
                builder.AppendLine("<!ENTITY int      \"&#8747;\">");
                builder.AppendLine("<!ENTITY there4   \"&#8756;\">");
                builder.AppendLine("<!ENTITY sim      \"&#8764;\">");
                builder.AppendLine("<!ENTITY cong     \"&#8773;\">");
                builder.AppendLine("<!ENTITY asymp    \"&#8776;\">");
                builder.AppendLine("<!ENTITY ne       \"&#8800;\">");
                builder.AppendLine("<!ENTITY equiv    \"&#8801;\">");
                builder.AppendLine("<!ENTITY le       \"&#8804;\">");
                builder.AppendLine("<!ENTITY ge       \"&#8805;\">");
                builder.AppendLine("<!ENTITY sub      \"&#8834;\">");
                builder.AppendLine("<!ENTITY sup      \"&#8835;\">");
                builder.AppendLine("<!ENTITY nsub     \"&#8836;\">");
                builder.AppendLine("<!ENTITY sube     \"&#8838;\">");
                builder.AppendLine("<!ENTITY supe     \"&#8839;\">");
                builder.AppendLine("<!ENTITY oplus    \"&#8853;\">");
                builder.AppendLine("<!ENTITY otimes   \"&#8855;\">");
                builder.AppendLine("<!ENTITY perp     \"&#8869;\">");
                builder.AppendLine("<!ENTITY sdot     \"&#8901;\">");
                builder.AppendLine("<!ENTITY lceil    \"&#8968;\">");
                builder.AppendLine("<!ENTITY rceil    \"&#8969;\">");
                builder.AppendLine("<!ENTITY lfloor   \"&#8970;\">");
                builder.AppendLine("<!ENTITY rfloor   \"&#8971;\">");
                builder.AppendLine("<!ENTITY lang     \"&#9001;\">");
                builder.AppendLine("<!ENTITY rang     \"&#9002;\">");
                builder.AppendLine("<!ENTITY loz      \"&#9674;\">");
                builder.AppendLine("<!ENTITY spades   \"&#9824;\">");
                builder.AppendLine("<!ENTITY clubs    \"&#9827;\">");
                builder.AppendLine("<!ENTITY hearts   \"&#9829;\">");
                builder.AppendLine("<!ENTITY diams    \"&#9830;\">");
                builder.AppendLine("<!ENTITY quot    \"&#34;\">");
                builder.AppendLine("<!ENTITY amp     \"&#38;#38;\">");
                builder.AppendLine("<!ENTITY lt      \"&#38;#60;\">");
                builder.AppendLine("<!ENTITY gt      \"&#62;\">");
                builder.AppendLine("<!ENTITY apos	 \"&#39;\">");
                builder.AppendLine("<!ENTITY OElig   \"&#338;\">");
                builder.AppendLine("<!ENTITY oelig   \"&#339;\">");
                builder.AppendLine("<!ENTITY Scaron  \"&#352;\">");
                builder.AppendLine("<!ENTITY scaron  \"&#353;\">");
                builder.AppendLine("<!ENTITY Yuml    \"&#376;\">");
                builder.AppendLine("<!ENTITY circ    \"&#710;\">");
                builder.AppendLine("<!ENTITY tilde   \"&#732;\">");
                builder.AppendLine("<!ENTITY ensp    \"&#8194;\">");
                builder.AppendLine("<!ENTITY emsp    \"&#8195;\">");
                builder.AppendLine("<!ENTITY thinsp  \"&#8201;\">");
                builder.AppendLine("<!ENTITY zwnj    \"&#8204;\">");
                builder.AppendLine("<!ENTITY zwj     \"&#8205;\">");
                builder.AppendLine("<!ENTITY lrm     \"&#8206;\">");
                builder.AppendLine("<!ENTITY rlm     \"&#8207;\">");
                builder.AppendLine("<!ENTITY ndash   \"&#8211;\">");
                builder.AppendLine("<!ENTITY mdash   \"&#8212;\">");
                builder.AppendLine("<!ENTITY lsquo   \"&#8216;\">");
                builder.AppendLine("<!ENTITY rsquo   \"&#8217;\">");
                builder.AppendLine("<!ENTITY sbquo   \"&#8218;\">");
                builder.AppendLine("<!ENTITY ldquo   \"&#8220;\">");
                builder.AppendLine("<!ENTITY rdquo   \"&#8221;\">");
                builder.AppendLine("<!ENTITY bdquo   \"&#8222;\">");
                builder.AppendLine("<!ENTITY dagger  \"&#8224;\">");
                builder.AppendLine("<!ENTITY Dagger  \"&#8225;\">");
                builder.AppendLine("<!ENTITY permil  \"&#8240;\">");
                builder.AppendLine("<!ENTITY lsaquo  \"&#8249;\">");
                builder.AppendLine("<!ENTITY rsaquo  \"&#8250;\">");
                builder.AppendLine("<!ENTITY euro   \"&#8364;\">");
                myXhtmlCharacterEntitySetDefinition = builder.ToString();
            }
            return myXhtmlCharacterEntitySetDefinition;
        }
        #endregion
    }
}
