// Stand-in for the PDF SDK's HTML renderer (pdftron.PDF.HTML2PDF and its WebPageSettings). No HTML
// engine here: Convert lays the text of the inserted local pages (HtmlAgilityPack) out on pages of the
// chosen paper size, in Times 11 pt, through PDFDoc; a page that can't be read fails the conversion
// with "Error: Failed loading page file" in the log, unless load errors are ignored.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using PaperSize = pdftron.PDF.PrinterMode.PaperSize;
using System.IO;
using System.Text;
using pdftron.PDF.PrinterMode;

namespace pdftron.PDF
{
    /// <summary>
    /// Of the SDK's processing flags only e_no_ligature_exp exists in this stub, and it is the only
    /// flag that Begin acts on.
    /// </summary>
    public class HTML2PDF
    {
        private const double FontSize = 11;
        private const double Margin = 54;
        private const double Leading = 14;

        private readonly List<KeyValuePair<string, WebPageSettings>> myPages = new List<KeyValuePair<string, WebPageSettings>>();
        private readonly StringBuilder myLog = new StringBuilder();
        private PaperSize myPaperSize = PaperSize.e_letter;
        private bool myLandscape;
        private int myHttpErrorCode;

        /// <summary>
        /// The path is ignored in this stub, while the SDK uses it to find its HTML2PDF module.
        /// </summary>
        public static void SetModulePath(string aPath)
        {
        }

        /// <summary>
        /// Image quality and DPI are ignored here because nothing is rendered as an image, while
        /// the SDK applies both to its output.
        /// </summary>
        public void SetImageQuality(int aQuality)
        {
        }

        public void SetImageDPI(int aDpi)
        {
        }

        public void SetPaperSize(PaperSize aSize)
        {
            myPaperSize = aSize;
        }

        public void SetPaperSize(PaperKind aKind)
        {
            myPaperSize = (PaperSize)(int)aKind;
        }

        public void SetLandscape(bool aLandscape)
        {
            myLandscape = aLandscape;
        }

        public void SetQuiet(bool aQuiet)
        {
        }

        public void InsertFromURL(string anUrl, WebPageSettings aSettings)
        {
            myPages.Add(new KeyValuePair<string, WebPageSettings>(anUrl, aSettings));
        }

        public bool Convert(PDFDoc aDoc)
        {
            myLog.Length = 0;
            myHttpErrorCode = 0;
            double width, height;
            PageSize(out width, out height);
            var font = Font.Create(aDoc, Font.StandardType1Font.e_times_roman, true);
            foreach (var pair in myPages)
            {
                string text;
                try
                {
                    // Only local files are read. A URL that is not a file URI is opened as a plain
                    // path, so a web address fails to load here, where the SDK would fetch it.
                    var uri = new Uri(pair.Key, UriKind.RelativeOrAbsolute);
                    text = Stubs.HtmlText.FromFile(uri.IsAbsoluteUri && uri.IsFile ? uri.LocalPath : pair.Key);
                }
                catch (Exception e)
                {
                    myLog.AppendLine("Error: Failed loading page file " + pair.Key + " (" + e.Message + ")");
                    // e_skip stops the conversion here just as e_abort does, whereas the SDK drops
                    // the page and goes on.
                    if (pair.Value.LoadErrorHandling != WebPageSettings.ErrorHandling.e_ignore)
                    {
                        return false;
                    }
                    text = string.Empty;
                }
                LayOut(aDoc, font, text, width, height);
            }
            return true;
        }

        /// <summary>
        /// Always 0 in this stub, since nothing is fetched over HTTP.
        /// </summary>
        public int GetHTTPErrorCode()
        {
            return myHttpErrorCode;
        }

        public string GetLog()
        {
            return myLog.ToString();
        }

        private void PageSize(out double aWidth, out double aHeight)
        {
            switch (myPaperSize)
            {
                case PaperSize.e_tabloid: aWidth = 792; aHeight = 1224; break;
                case PaperSize.e_legal: aWidth = 612; aHeight = 1008; break;
                case PaperSize.e_a4: aWidth = 595; aHeight = 842; break;
                case PaperSize.e_a3: aWidth = 842; aHeight = 1191; break;
                case PaperSize.e_a2: aWidth = 1191; aHeight = 1684; break;
                default: aWidth = 612; aHeight = 792; break;
            }
            if (myLandscape)
            {
                var swap = aWidth;
                aWidth = aHeight;
                aHeight = swap;
            }
        }

        // Wraps the text at word boundaries to the page width and fills pages top to bottom.
        private static void LayOut(PDFDoc aDoc, Font aFont, string aText, double aWidth, double aHeight)
        {
            Page page = aDoc.AddPage(aWidth, aHeight);
            double y = aHeight - Margin;
            foreach (var paragraph in aText.Split('\n'))
            {
                foreach (var line in Wrap(aFont, paragraph, aWidth - 2 * Margin))
                {
                    if (y < Margin)
                    {
                        page = aDoc.AddPage(aWidth, aHeight);
                        y = aHeight - Margin;
                    }
                    page.AddText(line, aFont, FontSize, Margin, y);
                    y -= Leading;
                }
            }
        }

        private static IEnumerable<string> Wrap(Font aFont, string aParagraph, double aWidth)
        {
            var line = new StringBuilder();
            foreach (var word in aParagraph.Split(' '))
            {
                var candidate = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && aFont.Measure(candidate, FontSize) > aWidth)
                {
                    yield return line.ToString();
                    line.Clear().Append(word);
                }
                else
                {
                    line.Clear().Append(candidate);
                }
            }
            yield return line.ToString();
        }

        public class WebPageSettings
        {
            public enum ErrorHandling
            {
                e_abort,
                e_skip,
                e_ignore
            }

            internal ErrorHandling LoadErrorHandling { get; private set; } = ErrorHandling.e_abort;

            public void SetAllowJavaScript(bool aValue) { }
            public void SetAllowPlugins(bool aValue) { }
            public void SetBlockLocalFileAccess(bool aValue) { }
            public void SetDebugJavaScriptOutput(bool aValue) { }
            public void SetExternalLinks(bool aValue) { }
            public void SetIncludeInOutline(bool aValue) { }
            public void SetInternalLinks(bool aValue) { }
            public void SetPrintBackground(bool aValue) { }
            public void SetPrintMediaType(bool aValue) { }
            public void SetProduceForms(bool aValue) { }

            public void SetLoadErrorHandling(ErrorHandling aHandling)
            {
                LoadErrorHandling = aHandling;
            }
        }
    }
}
