/*
 * Holds one PDF's id, raw contents and plain text, plus the page and paragraph layout that
 * PdfFixer builds, and maps a plaintext offset to the page that contains it.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace ZENMEREX.Tools.PdfQuadRetriever
{
    public class PdfDocument
    {
        private byte[] myContent;

        public PdfDocument()
        {
        }

        internal PdfDocument(Guid anId, string aPlainText, string pdfFilePath)
        {
            ParagraphList = null;
            Pages = null;
            PdfFilePath = pdfFilePath;
            Id = anId;
            PlainText = aPlainText;
            myContent = null;
        }

        public string PdfFilePath { get; set; }

        internal List<PdfPage> Pages { get; set; }

        internal List<TextParagraph> ParagraphList { get; set; }

        /// <summary>
        /// Returns the stored bytes. If none are stored, the first call reads them from PdfFilePath
        /// and keeps them.
        /// </summary>
        public byte[] Content
        {
            get
            {
                if (myContent != null)
                {
                    return myContent;
                }
                return myContent = File.ReadAllBytes(PdfFilePath);
            }

            set
            {
                myContent = value;
            }
        }

        internal Guid Id { get; set; }
        public string PlainText { get; set; }

        /// <summary>
        /// Returns the 1-based number of the first page whose end offset lies past the given
        /// offset, or -1 if no page's does. For example, with pages of length 100 and 50, offset
        /// 120 gives 2 and offset 150 gives -1. Pages must already be filled.
        /// </summary>
        internal int GetPageNumberFromOffset(int aTotalOffset)
        {
            int found = -1;
            int pages = Pages.Count;

            for (int i = 1; (i <= pages) && (found < 0); i++)
            {
                if (GetPage(i).TotalLength > aTotalOffset)
                {
                    found = i;
                }                
            }

            return found;
        }

        /// <summary>
        /// Page numbers are 1-based; a negative number returns null.
        /// </summary>
        internal PdfPage GetPage(int aPageNumber)
        {
            if (aPageNumber >= 0)
                return Pages[aPageNumber - 1];
            return null;
        }

    }
}
