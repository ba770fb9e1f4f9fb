using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using pdftron.Common;
using pdftron.PDF;
using pdftron.PDF.PrinterMode;
using pdftron.SDF;
using TXTextControl;
using Control = System.Windows.Forms.Control;
using PaperSize = pdftron.PDF.PrinterMode.PaperSize;
using WebPageSettings = pdftron.PDF.HTML2PDF.WebPageSettings;

namespace ZENMEREX.Tools.ImportConverters
{
    /// <summary>
    /// Static helpers shared by the converters. They write interchange XML elements, build names,
    /// folders and hashes, and render HTML notes to PDF.
    /// </summary>
    public class ConverterUtil
    {
        #region Constants

        internal const string NIF_XML_NAMESPACE = "http://zenmerex.com.au/NVivoInterchangeFileXMLSchema.xsd";

        // Main tags
        internal const string NIF_XML_NVIVO_IMPORT = "NVivoImport";
        // NVivoImport attributes
        internal const string NIF_XML_ATT_SCHEMA_VERSION = "schemaVersion";

        // Common tags
        internal const string NIF_XML_NAME = "Name";
        internal const string NIF_XML_DESCRIPTION = "Description";
        internal const string NIF_XML_FOLDER = "Folder";
        internal const string NIF_XML_FOLDER_PARENT = "Parent";
        // Folder attributes
        internal const string NIF_XML_ATT_FOLDER_ID = "folderId";
        internal const string NIF_XML_ATT_FOLDER_TYPE = "type";

        internal const string NIF_XML_CLASSIFICATION = "Classification";
        // Classification attributes
        internal const string NIF_XML_ATT_CLASSIFICATION_ID = "classificationId";
        internal const string NIF_XML_ATT_ENDNOTE_ID = "endnoteId";

        internal const string NIF_XML_ATTRIBUTE = "Attribute";
        // Attribute attributes
        internal const string NIF_XML_ATT_ATTRIBUTE_ID = "attributeId";

        internal const string NIF_XML_SOURCE = "Source";
        internal const string NIF_XML_LINKED_CONTENT = "LinkedContent";
        // LinkedContent attributes
        internal const string NIF_XML_ATT_ONLINE_VIDEO_ID    = "onlineVideoId";
        internal const string NIF_XML_ATT_ONLINE_VIDEO_DURATION = "onlineVideoDuration";
        internal const string NIF_XML_ATT_ONLINE_VIDEO_THUMBNAIL = "onlineVideoThumbnail";
        internal const string NIF_XML_EMBEDDED_CONTENT = "EmbeddedContent";
        // EmbeddedContent attributes
        internal const string NIF_XML_ATT_URI                = "uri";
        // Common attributes
        internal const string NIF_XML_ATT_SOURCE_ID          = "sourceId";
        internal const string NIF_XML_ATT_SOURCE_TYPE        = "sourceType";
        internal const string NIF_XML_ATT_CONTENT_TYPE       = "contentType";

        internal const string NIF_XML_ATTRIBUTE_VALUE        = "Value";
        // AttributeValue attributes
        internal const string NIF_XML_ATT_MERGE_IF_MATCHING_SOURCE       = "mergeIfMatchingSource";
        internal const string NIF_XML_ATT_CAPTURE_IDENTIFIER             = "captureIdentifier";
        internal const string NIF_XML_ATT_CAPTURE_DATE                   = "captureDate";

        internal const string NIF_XML_COMPONENTS             = "Components"; // Optional (internal only)

        internal const string NIF_XML_DATASET                = "Dataset";    // Optional (only applicable to tabular data)
        // Dataset Attributes
        internal const string NIF_XML_DATASET_ATT_DATA_ORIGIN = "dataOrigin";
        internal const string NIF_XML_DATASET_ATT_DATA_TYPE  = "dataType";
        internal const string NIF_XML_DATASET_ATT_DATA_IDENTIFIER = "dataIdentifier";
        internal const string NIF_XML_HEADINGS               = "Headings";   // Optional (only applicable to tabular data)
        internal const string NIF_XML_HEADING                = "Heading";    // Optional (only applicable to tabular data)
        // Headings Attributes
        internal const string NIF_XML_HEADING_ATT_ANALYSIS_TYPE = "analysisType";
        internal const string NIF_XML_HEADING_ATT_DATA_TYPE  = "dataType";
        internal const string NIF_XML_HEADING_ATT_COLUMN_IDENTIFIER = "columnIdentifier";
        internal const string NIF_XML_HEADING_ATT_IS_PRIMARY_KEY = "isPrimaryKey";
        internal const string NIF_XML_SORT_ORDER             = "SortOrder";
        internal const string NIF_XML_SORT_COLUMN_INDEX      = "ColumnIndex";
        internal const string NIF_XML_SORT_COLUMN_INDEX_ATT_IS_ASCENDING = "isAscending";
        internal const string NIF_XML_ROWS                   = "Rows";       // Optional (only applicable to tabular data)
        internal const string NIF_XML_ROW                    = "Row";        // Optional (only applicable to tabular data)
        internal const string NIF_XML_COLUMN                 = "Column";     // Optional (only applicable to tabular data

        internal const string NIF_XML_NODE                   = "Node";
        internal const string NIF_XML_NODE_PARENT            = "Parent";
        internal const string NIF_XML_NODE_FOLDER            = "Folder";
        // Node attributes
        internal const string NIF_XML_ATT_NODE_ID            = "nodeId";
        internal const string NIF_XML_ATT_NODE_TYPE          = "type";

        internal const string NIF_XML_CODING                 = "Coding";
        internal const string NIF_XML_CODE                   = "Code";

        internal const string NIF_XML_LINKS                  = "Links";
        internal const string NIF_XML_LINK                   = "Link";
        // Link attributes
        internal const string NIF_XML_ATT_LINK_TYPE          = "type";
        internal const string NIF_XML_ORIGIN                 = "Origin";
        internal const string NIF_XML_DESTINATION            = "Destination";
        internal const string NIF_XML_RANGE                  = "Range";
        internal const string NIF_XML_RANGE_START            = "Start";
        internal const string NIF_XML_RANGE_LENGTH           = "Length";

        internal const string NVIVO_INTERCHANGE_FORMAT_SCHEMA_VERSION = "0.5";

        internal const string XML_TRUE_VALUE                 = "true";
        internal const string XML_FALSE_VALUE                = "false";

        /// <summary>
        /// Ids are built by formatting a number into these patterns. For example, string.Format
        /// with 7 gives "N7" for a node, "F7" for a folder and "D7" for a source.
        /// </summary>
        internal const string NIF_NODE_ID_FORMAT             = "N{0}";
        internal const string NODE_TYPE_HIERARCHICAL         = "Hierarchical";

        // LinkType
        internal const string LINK_TYPE_MEMO                 = "Memo";
        internal const string LINK_TYPE_SEE_ALSO_LINK        = "SeeAlsoLink";

        internal const string NIF_FOLDER_ID_FORMAT           = "F{0}";
        internal const string NIF_FOLDER_TYPE_INTERNAL       = "Internal";
        internal const string NIF_FOLDER_TYPE_NODE           = "Node";

        internal const string NIF_CLASSIFICATION_ID_FORMAT   = "C{0}";
        internal const string NIF_ATTRIBUTE_ID_FORMAT        = "A{0}";
        internal const string NIF_SOURCE_ID_FORMAT           = "D{0}";
        internal const string NIF_MEMO_ID_FORMAT             = "M{0}";

        internal const string SOURCE_TYPE_INTERNAL           = "Internal";
        internal const string SOURCE_TYPE_MEMO               = "Memo";

        internal const string CONTENT_TYPE_PDF               = "PDF";
        internal const string CONTENT_TYPE_RTF               = "RTF";
        internal const string CONTENT_TYPE_TEXT              = "Text";
        internal const string CONTENT_TYPE_IMAGE             = "Image";
        internal const string CONTENT_TYPE_AUDIO             = "Audio";
        internal const string CONTENT_TYPE_VIDEO             = "Video";
        internal const string CONTENT_TYPE_ONLINE_VIDEO      = "OnlineVideo";
        internal const string CONTENT_TYPE_UNFORMATTED_TEXT  = "UnformattedText"; //For Evernote Converter
        internal const string CONTENT_TYPE_DATASET           = "Dataset";

        /// <summary>
        /// Every character in this string is swapped for REPLACEMENT_CHARACTER by GetValidName. The
        /// list includes tab, newline and carriage return, so multi-line titles collapse to a
        /// single line.
        /// </summary>
        internal const string INVALID_NAME_CHARACTERS = "\\:/*?\"<>|\t\n\r";

        internal const char REPLACEMENT_CHARACTER = '~';

        /// <summary>
        /// GetValidName truncates to this length before replacing characters. The result is
        /// therefore never longer than this.
        /// </summary>
        internal const int MAX_NAME_LENGTH = 256;

        /// <summary>
        /// This matches a CSS background-image url that contains "http" anywhere inside the
        /// parentheses. It is stripped from the HTML only when a conversion fails with
        /// "Authentication Required".
        /// </summary>
        internal const string BACKGROUND_IMAGE_PATTERN = @"background-image:\s*url\([^\)]*http[^\)]*\)";

        #endregion

        #region Public interface

        /// <summary>
        /// Writes out the Node xml element with the specified parameters
        /// </summary>
        /// <param name="aXmlWriter">The XmlWriter to send output to.</param>
        /// <param name="aNodeName">The name of node</param>
        /// <param name="aNodeId">The id of the node</param>
        /// <param name="aParentId">The parent id. If this is empty, an aFolderId must be provided.</param>
        /// <param name="aFolderId">The folder id. Only provide this if the aParentId is empty.</param>
        public static void WriteNodeElement(XmlWriter aXmlWriter, string aNodeName, string aNodeId, string aParentId, string aFolderId)
        {
            // The type is always Hierarchical. Parent and Folder are mutually exclusive: Parent
            // wins when both are given, and neither is written when both are null or empty.
            aXmlWriter.WriteStartElement(NIF_XML_NODE);
            aXmlWriter.WriteAttributeString(NIF_XML_ATT_NODE_ID, aNodeId);
            aXmlWriter.WriteAttributeString(NIF_XML_ATT_NODE_TYPE, NODE_TYPE_HIERARCHICAL);
            aXmlWriter.WriteElementString(NIF_XML_NAME, aNodeName);
            if (!string.IsNullOrEmpty(aParentId))
            {
                aXmlWriter.WriteElementString(NIF_XML_NODE_PARENT, aParentId);
            }
            else if (!string.IsNullOrEmpty(aFolderId))
            {
                aXmlWriter.WriteElementString(NIF_XML_NODE_FOLDER, aFolderId);
            }
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes out the Memo link specified
        /// </summary>
        /// <param name="aXmlWriter">The XmlWriter to send output to.</param>
        /// <param name="aSourceId">The origin source Id.</param>
        /// <param name="aMemoId">The memo source Id.</param>
        public static void WriteMemoLink(XmlWriter aXmlWriter, string aSourceId, string aMemoId)
        {
            // A memo link has no Range, so the whole origin source links to the memo source.
            aXmlWriter.WriteStartElement(NIF_XML_LINK);
            aXmlWriter.WriteAttributeString(NIF_XML_ATT_LINK_TYPE, LINK_TYPE_MEMO);
            aXmlWriter.WriteStartElement(NIF_XML_ORIGIN);
            aXmlWriter.WriteElementString(NIF_XML_SOURCE, aSourceId);
            aXmlWriter.WriteEndElement();
            aXmlWriter.WriteStartElement(NIF_XML_DESTINATION);
            aXmlWriter.WriteElementString(NIF_XML_SOURCE, aMemoId);
            aXmlWriter.WriteEndElement();
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes out the SeeAlso link specified
        /// </summary>
        /// <param name="aXmlWriter">The XmlWriter to send output to.</param>
        /// <param name="anOriginSourceId">The origin source Id.</param>
        /// <param name="anOriginRange">The origin range the link refers to.</param>
        /// <param name="aDestinationSourceId">The destination source Id.</param>
        public static void WriteSeeAlsoLink(XmlWriter aXmlWriter, string anOriginSourceId, Point anOriginRange, string aDestinationSourceId)
        {
            aXmlWriter.WriteStartElement(NIF_XML_LINK);
            aXmlWriter.WriteAttributeString(NIF_XML_ATT_LINK_TYPE, LINK_TYPE_SEE_ALSO_LINK);
            aXmlWriter.WriteStartElement(NIF_XML_ORIGIN);
            aXmlWriter.WriteElementString(NIF_XML_SOURCE, anOriginSourceId);
            // Point is reused as a range: X is the start and Y is the length. Both are written
            // with the invariant culture so digits never pick up locale formatting.
            aXmlWriter.WriteStartElement(NIF_XML_RANGE);
            aXmlWriter.WriteElementString(NIF_XML_RANGE_START, anOriginRange.X.ToString(CultureInfo.InvariantCulture));
            aXmlWriter.WriteElementString(NIF_XML_RANGE_LENGTH, anOriginRange.Y.ToString(CultureInfo.InvariantCulture));
            aXmlWriter.WriteEndElement();
            aXmlWriter.WriteEndElement();
            aXmlWriter.WriteStartElement(NIF_XML_DESTINATION);
            aXmlWriter.WriteElementString(NIF_XML_SOURCE, aDestinationSourceId);
            aXmlWriter.WriteEndElement();
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes out the specified Node and Source Ids
        /// </summary>
        /// <param name="aXmlWriter">The XmlWriter to send output to.</param>
        /// <param name="aNodeIds">The node ids to code</param>
        /// <param name="aSourceIds">The source ids to apply the code on.</param>
        public static void WriteCodeElements(XmlWriter aXmlWriter, List<string> aNodeIds, List<string> aSourceIds)
        {
            // Writes one Code for every node and source pair. Two nodes and three sources give six
            // Code elements. If either list is empty, an empty Coding element is still written.
            aXmlWriter.WriteStartElement(NIF_XML_CODING);
            foreach (var nodeId in aNodeIds)
            {
                foreach (var sourceId in aSourceIds)
                {
                    WriteCodeElement(aXmlWriter, nodeId, sourceId);
                }
            }
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes out a Code xml element within a coding section
        /// </summary>
        /// <param name="aXmlWriter">The XmlWriter to send output to.</param>
        /// <param name="nodeId">The node id to code.</param>
        /// <param name="sourceId">The source id to code.</param>
        public static void WriteCodeElement(XmlWriter aXmlWriter, string nodeId, string sourceId)
        {
            aXmlWriter.WriteStartElement(NIF_XML_CODE);
            aXmlWriter.WriteAttributeString(NIF_XML_ATT_NODE_ID, nodeId);
            aXmlWriter.WriteAttributeString(NIF_XML_ATT_SOURCE_ID, sourceId);
            aXmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Parses the aDateString into a valid C# DateTime object
        /// </summary>
        /// <param name="aDateString">The date String to parse.</param>
        /// <returns>DateTime object</returns>
        public static DateTime GetDate(string aDateString)
        {
            DateTime creationDate;
            // Only the compact UTC form is accepted, such as "20130405T142233Z", which gives 5
            // April 2013 14:22:33. With DateTimeStyles.None, the Z is matched as a literal and the
            // result's Kind is Unspecified, not Utc. A null or malformed string returns
            // DateTime.MinValue instead of throwing.
            if (!DateTime.TryParseExact(aDateString, @"yyyyMMdd\THHmmss\Z", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out creationDate))
            {
                // Could not parse date.
                creationDate = DateTime.MinValue;
            }
            return creationDate;
        }

        /// <summary>
        /// Gets a temporary folder that exists and is empty
        /// </summary>
        /// <returns>a string folder path</returns>
        public static string GetTempFolder()
        {
            string aTempFolderPath;
            // Random names are drawn until one does not already exist. This way the folder
            // returned is newly created and empty.
            do
            {
                aTempFolderPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            } while (Directory.Exists(aTempFolderPath));

            Directory.CreateDirectory(aTempFolderPath);
            return aTempFolderPath;
        }

        /// <summary>
        /// Gets a valid name with invalid NVivo name characters replaced
        /// Will be truncated to 256 characters
        /// </summary>
        /// <param name="aName">The input name</param>
        /// <returns>A valid name</returns>
        public static string GetValidName(string aName)
        {
            var validName = new StringBuilder();
            // Truncation happens before replacement. Since each character maps to exactly one
            // character, the length limit still holds afterwards. A null name throws.
            var partialName = aName.Length > MAX_NAME_LENGTH ? aName.Substring(0, MAX_NAME_LENGTH) : aName;
            foreach (var character in partialName)
            {
                if (INVALID_NAME_CHARACTERS.Contains(new string(character, 1)))
                {
                    validName.Append(REPLACEMENT_CHARACTER);
                }
                else
                {
                    validName.Append(character);
                }
            }

            return validName.ToString();
        }

        /// <summary>
        /// Converts html file contents to a formatted PDF file
        /// </summary>
        /// <param name="aHtmlFilePath">The html file URL.</param>
        /// <param name="aPdfDoc">The PDFDoc to save the resulting PDF string of the Html content</param>
        /// <param name="aPdfFilePath">The pdf file Path to save the resulting PDF string of the Html content</param>
        /// <param name="aPageWidth">The width of the PDF page (in pixels. the default DPI is 96dpi). If unspecified, will use the default printer size.</param>
        /// <param name="aDpi"> The PDF page's dpi, default DPI is 96dpi. PDF page size = width * dpi</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "webPageSettings",
            Justification = "WebPageSettings has no Dispose method")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom",
            Justification = "not calling LoadFrom, calling method GetExecutionAssembly to load Assembly to get our code base")]
        [CLSCompliant(false)]
        public static bool ConvertHtmlToPdf(
            string aHtmlFilePath,
            PDFDoc aPdfDoc,
            string aPdfFilePath,
            string aPageWidth = null,
            string aDpi = null)
        {
            // HTML2PDF looks for its conversion module beside this assembly, so the module path
            // must be set before any HTML2PDF instance is used.
            HTML2PDF.SetModulePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

            var webPageSettings = new WebPageSettings();
            webPageSettings.SetAllowJavaScript(false);
            webPageSettings.SetAllowPlugins(false);
            // Leaving local file access enabled lets the page load the images and files extracted
            // beside the HTML in the temp folder.
            webPageSettings.SetBlockLocalFileAccess(false); // Local file access is needed to create an interchange file.
            webPageSettings.SetDebugJavaScriptOutput(false);
            webPageSettings.SetExternalLinks(true);
            webPageSettings.SetIncludeInOutline(true);
            webPageSettings.SetInternalLinks(true);
            webPageSettings.SetPrintBackground(true);
            webPageSettings.SetPrintMediaType(false);
            webPageSettings.SetProduceForms(false);
            webPageSettings.SetIncludeInOutline(false);

            // Returns true only when the page had to be converted a second time with load errors
            // ignored. Callers can use this to know that some resources may be missing.
            var useFallbackLoadErrorHandling = false;
            string conversionFailReason = ConvertHtmlToPdf(aHtmlFilePath, aPdfDoc, aPdfFilePath, webPageSettings, aPageWidth, aDpi);

            // Only this specific load failure triggers a retry. Any other failure text, or a
            // second failure, is thrown as Html2PdfConvertFailedException.
            if (!String.IsNullOrEmpty(conversionFailReason) && conversionFailReason.Contains(@"Error: Failed loading page file"))
            {
                // load failed with error, converting failed, we need to run the conversion again ignoring load errors
                webPageSettings.SetLoadErrorHandling(WebPageSettings.ErrorHandling.e_ignore);
                conversionFailReason = ConvertHtmlToPdf(aHtmlFilePath, aPdfDoc, aPdfFilePath, webPageSettings, aPageWidth, aDpi);
                useFallbackLoadErrorHandling = true;
            }

            if (!String.IsNullOrEmpty(conversionFailReason))
            {
                throw new Html2PdfConvertFailedException(conversionFailReason);
            }

            return useFallbackLoadErrorHandling;
        }

        /// <summary>
        /// Converts html file contents to a formatted PDF file
        /// Unable to dispose html2pdfconvert object since pdftron provided no way to dispose it.
        /// </summary>
        /// <param name="aHtmlFilePath">The html file URL.</param>
        /// <param name="aPdfDoc">The PDFDoc to save the resulting PDF string of the Html content</param>
        /// <param name="aPdfFilePath">The pdf file Path to save the resulting PDF string of the Html content</param>
        /// <param name="webPageSettings">The webPageSettings object which dictated the conversion to a pdf file.</param>
        /// <param name="aPageWidth">The width of the PDF page (in pixels. the default DPI is 96dpi). If unspecified, will use the default printer size.</param>
        /// <param name="aDpi"> The PDF page's dpi, default DPI is 96dpi. PDF page size = width * dpi</param>
        /// <returns>error string if failed, null otherwise.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", MessageId = "html2PdfConvert",
            Justification = "Can't dispose that object since pdftron provided no dispose method")]
        private static string ConvertHtmlToPdf(
            string aHtmlFilePath,
            PDFDoc aPdfDoc,
            string aPdfFilePath,
            WebPageSettings webPageSettings,
            string aPageWidth = null,
            string aDpi = null)
        {
            // A new converter is created on every call. The retry in the public overload therefore
            // starts from fresh paper settings, with only the web page settings changed.
            var html2PdfConvert = new HTML2PDF();
            html2PdfConvert.SetImageQuality(100);
            html2PdfConvert.SetImageDPI(300);

            // Setup default page settings for printing
            PageSettings aDefaultPageSettings = null;
            // The default printer's page settings drive paper size. If no valid printer is
            // installed, aDefaultPageSettings stays null and the converter's own default size is
            // used.
            var aPrintDocument = new PrintDocument();
            if (aPrintDocument.PrinterSettings != null &&
                aPrintDocument.PrinterSettings.IsValid &&
                aPrintDocument.PrinterSettings.DefaultPageSettings != null)
            {
                aDefaultPageSettings = aPrintDocument.PrinterSettings.DefaultPageSettings;
            }

            // userPageWidth is in pixels
            var userPageWidth = -1;
            var userDpi = 96.0; // Windows' dpi in general

            // An empty or non-numeric width leaves no positive width, so the printer default path
            // below is taken. Note that TryParse sets the out value to 0 on failure.
            if (!string.IsNullOrEmpty(aPageWidth))
            {
                Int32.TryParse(aPageWidth, out userPageWidth);
            }

            if (!string.IsNullOrEmpty(aDpi))
            {
                Double.TryParse(aDpi, out userDpi);
            }

            // PDF paper sizes are in inches
            if (userPageWidth > 0)
            {
                // Customize PDF page if PageWidth is specified.
                var userPageWidthInInches = userPageWidth / userDpi;

                object[][] zoomSizes;
                PaperSize userPaperSize;
                bool userIsLandscape;

                // North American printer paper selects the Letter, Legal and Tabloid family. Every
                // other kind selects the ISO A family.
                if (aDefaultPageSettings != null && (aDefaultPageSettings.PaperSize.Kind == PaperKind.Letter
                    || aDefaultPageSettings.PaperSize.Kind == PaperKind.Legal
                    || aDefaultPageSettings.PaperSize.Kind == PaperKind.Ledger
                    || aDefaultPageSettings.PaperSize.Kind == PaperKind.Tabloid))
                {
                    // Using Letter as default paper size
                    userPaperSize = PaperSize.e_tabloid;
                    userIsLandscape = true;

                    // Each entry is the page width in inches, then landscape, then paper. Entries
                    // are ordered by ascending width, so the first one wide enough wins. For
                    // example, 10.42 in picks Letter landscape at 11 in.
                    zoomSizes = new object[][]
                    {
                        new object[] {(Double)8.5, false, PaperSize.e_letter},
                        new object[] {(Double)11, true, PaperSize.e_letter},
                        new object[] {(Double)14, true, PaperSize.e_legal},
                        new object[] {(Double)17, true, PaperSize.e_tabloid}
                    };
                }
                else
                {
                    // Using A4 as default paper size
                    userPaperSize = PaperSize.e_a2;
                    userIsLandscape = true;

                    // These are ISO widths in inches: A4 portrait 8.27, A4 landscape 11.69, A3
                    // landscape 16.54 and A2 landscape 23.39. For example, 15 in at 96 dpi picks
                    // A3 landscape.
                    zoomSizes = new object[][]
                    {
                        new object[] {(Double)8.27, false, PaperSize.e_a4},
                        new object[] {(Double)11.69, true, PaperSize.e_a4},
                        new object[] {(Double)16.54, true, PaperSize.e_a3},
                        new object[] {(Double)23.39, true, PaperSize.e_a2},
                    };
                }

                // If no entry is wide enough, the values assigned before the table are kept. For
                // example, 2400 px at 96 dpi is 25 in, which is wider than every A entry.
                foreach (var zoomSize in zoomSizes)
                {
                    var size = (Double)zoomSize[0];

                    if (size >= userPageWidthInInches)
                    {
                        userPaperSize = (PaperSize)zoomSize[2];
                        userIsLandscape = (bool)zoomSize[1];
                        break;
                    }
                }

                html2PdfConvert.SetPaperSize(userPaperSize);
                html2PdfConvert.SetLandscape(userIsLandscape);
            }
            else if (aDefaultPageSettings != null && aDefaultPageSettings.PaperSize.Kind != PaperKind.Custom)
            {
                // When page width is not specified: Use the default printer paper size and orientation.
                html2PdfConvert.SetPaperSize(aDefaultPageSettings.PaperSize.Kind);
                html2PdfConvert.SetLandscape(aDefaultPageSettings.Landscape);
            }

            html2PdfConvert.SetQuiet(true);
            html2PdfConvert.InsertFromURL(aHtmlFilePath, webPageSettings);

            // Exceptions are returned as text rather than thrown. This lets the public overload
            // inspect the message and decide whether to retry.
            var isConvertSuccessfully = false;
            try
            {
                isConvertSuccessfully = html2PdfConvert.Convert(aPdfDoc);
            }
            catch (PDFNetException pdfnetException)
            {
                return pdfnetException.Message;
            }
            catch (Exception generalException)
            {
                return generalException.Message;
            }

            if (isConvertSuccessfully)
            {
                // Save it
                aPdfDoc.Save(aPdfFilePath, SDFDoc.SaveOptions.e_remove_unused);
            }
            else
            {
                // We try to remove the background image as work around.
                var httpErrorCode = html2PdfConvert.GetHTTPErrorCode();
                var errorLog = html2PdfConvert.GetLog();

                if (errorLog.Contains("Authentication Required"))
                {
                    // This rewrites the caller's HTML file in place. The page is then converted
                    // again with the same converter and document.
                    var htmlContent = File.ReadAllText(aHtmlFilePath);
                    htmlContent = new Regex(BACKGROUND_IMAGE_PATTERN).Replace(htmlContent, string.Empty);
                    File.WriteAllText(aHtmlFilePath, htmlContent);

                    isConvertSuccessfully = html2PdfConvert.Convert(aPdfDoc);
                }
                if (isConvertSuccessfully)
                {
                    // Save it
                    aPdfDoc.Save(aPdfFilePath, SDFDoc.SaveOptions.e_remove_unused);
                }
                else
                {
                    // The error is returned as "<http code> : <converter log>". The public
                    // overload searches this text for the load failure message.
                    return httpErrorCode + @" : " + errorLog;
                }
            }
            return null;
        }

        /// <summary>
        /// Computes MD5 Hash for given file
        /// </summary>
        /// <param name="aFileName">File to compute hash from.</param>
        /// <returns>The MD5 hash.</returns>
        public static string GetHash(string aFileName)
        {
            byte[] hashArray;
            // MD5 is used here to fingerprint file content. FileShare.Read lets other readers keep
            // the file open while it is hashed.
            using (MD5 md5 = MD5.Create())
            {
                using (var fileStream = new FileStream(aFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    hashArray = md5.ComputeHash(fileStream);
                }

                var hashString = new StringBuilder();
                for (var i = 0; i < hashArray.Length; i++)
                {
                    // Each of the 16 bytes becomes two lowercase hex digits, giving a 32-character
                    // string.
                    hashString.Append(hashArray[i].ToString(@"x2"));
                }
                return hashString.ToString();
            }
        }

        #endregion
    }
}
