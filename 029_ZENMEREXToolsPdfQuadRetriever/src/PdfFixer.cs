/*
 * Rebuilds a plain-text layout of a PDF with PDFNet's text extractor and converts character ranges
 * in that text into quads for drawing highlights on the pages. RangesToQuads first runs
 * PreparePdfSource, which sets the document's Pages, PlainText and ParagraphList. It then runs
 * ConvertOffsetToQuads for each range, which walks the same words again and recomputes offsets to
 * find the glyphs at the range's ends. Both walks must count words, lines, paragraphs and pages
 * with the same separators and the same dehyphenation rule, or the offsets stop matching. The
 * loaded PDFDoc is held until Cleanup disposes it.
 */
using pdftron;
using pdftron.PDF;
using pdftron.SDF;
using System.Collections.Generic;
using System.Text;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    public class PdfFixer
    {
        /// <summary>
        /// Both text walks use the same flags, so they see the same words.
        /// </summary>
        private const TextExtractor.ProcessingFlags TEXT_EXTRACTOR_PROCESSING_FLAGS = TextExtractor.ProcessingFlags.e_no_ligature_exp;

        /// <summary>
        /// Separator lengths used both when building the text and when re-counting it: one
        /// character after each word, nothing at a line end, and two characters after a paragraph
        /// or a page.
        /// </summary>
        private const string CUSTOM_WORD_SEP = " ";
        private const string CUSTOM_END_OF_LINE_SEP = "";
        private const string CUSTOM_PARAGRAPH_SEP = "\r\n";
        private const string CUSTOM_PAGE_SEP = "\r\n";

        private PDFDoc myPdfDoc;
        private PdfDocument myPdf;
        /// <summary>
        /// Loads the document from the contents bytes. If it is encrypted and the password map has
        /// an entry for the lowercased id, that password initializes the standard security handler
        /// and the handler is then cleared. Without an entry the document is left as loaded.
        /// </summary>
        public PdfFixer(PdfDocument aPdf, Dictionary<string, string> aPdfPasswordList)
        {
            myPdf = aPdf;
            myPdfDoc = new PDFDoc(aPdf.Content, aPdf.Content.Length);
            if (myPdfDoc.IsEncrypted())
            {
                if (aPdfPasswordList.ContainsKey(aPdf.Id.ToString().ToLower()))
                {
                    myPdfDoc.InitStdSecurityHandler(aPdfPasswordList[aPdf.Id.ToString().ToLower()]);
                    myPdfDoc.SetSecurityHandler(null);
                }
            }
        }

        /// <summary>
        /// Converts a char range in plaintext to the quads that represent it.
        /// </summary>
        /// <param name="aTextRange">The range of characters in the plaintext.</param>
        /// <returns>The quads of the range, one entry per page it covers.</returns>
        public List<PageQuads> ConvertOffsetToQuads(TextRange aTextRange)
        {
            List<PageQuads> quadList = new List<PageQuads>();

            TextExtractor textExtractor = new TextExtractor();

            // The walk starts at the page that contains the range's first character, taken from
            // the page table built by PreparePdfSource.
            int startPageNumber = myPdf.GetPageNumberFromOffset(aTextRange.StartPosition);
            int pageNumber = startPageNumber;

            // endPos is inclusive: a range starting at 10 with length 5 ends at 14.
            int endPos = aTextRange.StartPosition + aTextRange.Length - 1;
            bool done = false;

            // The document stays locked for the whole walk and is unlocked after the last page.
            myPdfDoc.Lock();
            var iterator = myPdfDoc.GetPageIterator(startPageNumber);
            
            while (iterator.HasNext() && !done)
            {

                /**
                * "first line in the page" quad is used for the first text page.
                **/
                PageQuads quads = new PageQuads()
                {
                    PageNumber = pageNumber
                };

                // Collects one line quad per in-range line of this page. The running offset
                // restarts from the page's stored start, which already includes the previous
                // page's separator, so this loop never adds a page separator.
                List<double> lineQuads = new List<double>();
                /**
                * Convert start and end points into the equivalent Quads for drawing on the reference control.
                **/
                int currentOffset = myPdf.GetPage(pageNumber).TotalOffset;

                textExtractor.Begin(iterator.Current(), null, TEXT_EXTRACTOR_PROCESSING_FLAGS);

                // The line loop and the word loop both stop as soon as the range's last character
                // has been reached.
                for (var currLine = textExtractor.GetFirstLine(); currLine.IsValid() && !done; currLine = currLine.GetNextLine())
                {
                    TextExtractor.Word firstWordInRange = null;
                    int firstLetterIndex = -1;

                    TextExtractor.Word lastWordInRange = null;
                    int lastLetterIndex = -1;

                    var nextLine = currLine.GetNextLine();
                    // Every line but the page's last is followed by the end-of-line separator.
                    bool currLineEndsWithWordSeparator = nextLine.IsValid();

                    for (var currWord = currLine.GetFirstWord(); currWord.IsValid() && !done; currWord = currWord.GetNextWord())
                    {
                        int stringLength = currWord.GetStringLen();
                        bool hyphenDropped = false;
                        // A dropped one-character word counts as nothing and gets no word
                        // separator. This matches PreparePdfSource, which leaves that word out of
                        // the text.
                        if (ShouldDehyphenate(currLine, currWord, nextLine))
                        {
                            hyphenDropped = true;
                            stringLength--;
                        }

                        // currentOffset is now one past the word's last character, so the word
                        // covers currentOffset - stringLength up to currentOffset - 1.
                        currentOffset += stringLength;

                        // The first word on this line that ends after the range start opens the
                        // line's span. For example, with the range starting at 10 and a word
                        // "hello" covering 8 to 12, firstLetterIndex is 2. On later lines the
                        // index comes out negative, and the glyph check below turns that into the
                        // word's first glyph.
                        if (currentOffset > aTextRange.StartPosition)
                        {
                            if (firstWordInRange == null)
                            {
                                firstLetterIndex = aTextRange.StartPosition - (currentOffset - stringLength);
                                firstWordInRange = currWord;
                            }
                            lastWordInRange = currWord;
                        }

                        // The word that reaches endPos ends the whole walk, and lastLetterIndex is
                        // the end's position inside it: endPos 11 in a word covering 8 to 12 gives
                        // 3. Lines that do not reach endPos keep -1 and fall back to their last
                        // word's final glyph.
                        if (currentOffset >= endPos)
                        {
                            done = true;
                            lastLetterIndex = endPos - (currentOffset - stringLength);
                        }

                        if (!hyphenDropped)
                        {
                            currentOffset += CUSTOM_WORD_SEP.Length;
                        }
                    }

                    if (firstWordInRange != null && lastWordInRange != null)
                    {
                        // Each glyph is a quad of eight doubles, so letter n starts at index 8n.
                        var firstWordGlyphs = GetWordGlyphs(firstWordInRange);
                        var lastWordGlyphs = GetWordGlyphs(lastWordInRange);

                        int startOffset = firstLetterIndex * 8;
                        int endOffset = lastLetterIndex * 8;

                        // A start index before the word or past its last glyph falls back to the
                        // word's first glyph. The same check on the end falls back to the last
                        // word's final glyph, and both then use offset 0.
                        if ((startOffset > firstWordGlyphs.Length - 8) || (startOffset < 0))
                        {
                            firstWordGlyphs = firstWordInRange.GetGlyphQuad(0);
                            startOffset = 0;
                        }
                        if ((endOffset > lastWordGlyphs.Length - 8) || (endOffset < 0))
                        {
                            lastWordGlyphs = lastWordInRange.GetGlyphQuad(lastWordInRange.GetNumGlyphs() - 1);
                            endOffset = 0;
                        }
                        var currLineQuads = BuildLineQuad(firstWordGlyphs, startOffset, lastWordGlyphs, endOffset);

                        lineQuads.AddRange(currLineQuads);

                        if (quads.LastLineEndQuad == null)
                        {
                            quads.LastLineEndQuad = new double[8];
                        }
                        // The end quad is overwritten on every line, so it ends up holding the
                        // final glyph of the last in-range line; the start quad is set only once,
                        // from the first such line.
                        System.Array.Copy(lastWordGlyphs, endOffset, quads.LastLineEndQuad, 0, 8);

                        if (quads.FirstLineStartQuad == null)
                        {
                            quads.FirstLineStartQuad = new double[8];
                            System.Array.Copy(firstWordGlyphs, startOffset, quads.FirstLineStartQuad, 0, 8);
                        }
                    }

                    if (currLineEndsWithWordSeparator)
                    {
                        currentOffset += CUSTOM_END_OF_LINE_SEP.Length;
                    }

                    // A paragraph change between this line and the next adds the paragraph
                    // separator, as PreparePdfSource does.
                    if (currLineEndsWithWordSeparator && ((currLine.GetNextLine().GetParagraphID()) != (currLine.GetParagraphID())))
                    {
                        currentOffset += CUSTOM_PARAGRAPH_SEP.Length;
                    }
                }

                // Each page from the start page until the range ends gets one entry, with its line
                // quads in extractor order.
                quads.LineQuads = lineQuads.ToArray();
                pageNumber++;
                quadList.Add(quads);

                iterator.Next();
            }
            
            myPdfDoc.Unlock();
            
            textExtractor.Dispose();

            return quadList;
        }

        /// <summary>
        /// Flattens a word's glyph quads into one array, with glyph j at indexes 8j to 8j+7.
        /// </summary>
        private static double[] GetWordGlyphs(TextExtractor.Word aWord)
        {
            int glyphCount = aWord.GetNumGlyphs();
            double[] glyphs = new double[8 * glyphCount];
            for (int j = 0; j < glyphCount; j++)
            {
                System.Array.Copy(aWord.GetGlyphQuad(j), 0, glyphs, j * 8, 8);
            }
            return glyphs;
        }

        /// <summary>
        /// Joins two glyph quads into one line quad. Points one and four come from the start glyph
        /// and points two and three from the end glyph, so the quad spans from the first letter to
        /// the last.
        /// </summary>
        private static double[] BuildLineQuad(double[] aStartWord, int anStartWordOffset, double[] anEndWord, int anEndWordOffset)
        {
            return new double[]
            {
                aStartWord[anStartWordOffset + 0] ,aStartWord[anStartWordOffset + 1],  //the start of the first letter is the start of the line.
                anEndWord[anEndWordOffset + 2] ,anEndWord[anEndWordOffset + 3],  //the end of the last letter is the end of the line.
                anEndWord[anEndWordOffset + 4] ,anEndWord[anEndWordOffset + 5],
                aStartWord[anStartWordOffset + 6] ,aStartWord[anStartWordOffset + 7],
            };
        }

        /// <summary>
        /// Converts the passed in list of ranges into quads that represent highlighting areas for the diplayed equivilents.
        /// Also returns the equivilent text offsets for each of these source ranges in text (where the sources are concatenated with \n)
        /// </summary>
        public ReferenceQuads[] RangesToQuads(Dictionary<string, TextRange> anOldOffsets)
        {
            // PreparePdfSource must run first, because ConvertOffsetToQuads reads the page table
            // it builds.
            Dictionary<int, int> map = new Dictionary<int, int>();
            
            PreparePdfSource(map);

            // Results follow the dictionary's enumeration order, and each keeps the stored start
            // and end of its range beside its quads.
            ReferenceQuads[] quads = new ReferenceQuads[anOldOffsets.Count];
            int i = 0;
            foreach (var kvp in anOldOffsets)
            {
                quads[i] = new ReferenceQuads (kvp.Key, ConvertOffsetToQuads(kvp.Value).ToArray())
                {
                    OldRangeEnd = kvp.Value.EndPosition,
                    OldRangeStart = kvp.Value.StartPosition,
                    
                };
                i++;
            }

            return quads;
        }

        /// <summary>
        /// cleanup is costly in terms of timing, so do it outside of the main loop that does the quad calculations.
        /// </summary>
        internal void Cleanup()
        {
            if (myPdfDoc != null)
            {
                myPdfDoc.Dispose();
            }
        }
        /// <summary>
        /// Walks every page to rebuild the document text with the custom separators, replacing
        /// myPdf.Pages, PlainText and ParagraphList. It records dehyphenated positions in aMap and
        /// returns page start and end offsets as boundaries.
        /// </summary>
        private List<int> PreparePdfSource(Dictionary<int, int> aMap)
        {
            List<int> aBoundaries = new List<int>();

            myPdf.Pages = new List<PdfPage>();

            StringBuilder pdfText = new StringBuilder();
            TextExtractor textExtractor = new TextExtractor();

            // currModifiedPlaintextOffset counts every word as its full length plus a separator,
            // even when a word is dropped. currOriginalPlaintextOffset advances page by page, only
            // by the characters actually appended.
            int currModifiedPlaintextOffset = 0;
            int currOriginalPlaintextOffset = 0;
            
            for (var iterator = myPdfDoc.GetPageIterator(1); iterator.HasNext(); iterator.Next())
            {
                StringBuilder pageText = new StringBuilder();
                textExtractor.Begin(iterator.Current(), null, TEXT_EXTRACTOR_PROCESSING_FLAGS);

                //We build a "custom" plaintext represenatation of the pdf (to match with internal representations, see below) and remove dehyphenation so that strings can be matched correctly
                //since the dehyphenation format is non stanard we search the words instead of lines.
                for (var currLine = textExtractor.GetFirstLine(); currLine.IsValid(); currLine = currLine.GetNextLine())
                {
                    bool currLineEndsWithWordSeparator = currLine.GetNextLine().IsValid();

                    for (var currWord = currLine.GetFirstWord(); currWord.IsValid(); currWord = currWord.GetNextWord())
                    {
                        string wordChars = currWord.GetString();
                        int stringLength = currWord.GetStringLen();

                        currModifiedPlaintextOffset += wordChars.Length + CUSTOM_WORD_SEP.Length;

                        // For a dropped word, its last character and the following separator are
                        // left out of the text.
                        if (ShouldDehyphenate(currLine, currWord))
                        {
                            /**
                             * In this case, we're going to remap this combined string,
                             * later on in the code once we need to find the conversion for the
                             * assocated charrange we need, we can main the conversions automatically.
                             * We don't support hyphenation overlapping pages yet, so we shouldn't
                             * add any end of paragraphs or boundaries to the map to worry about.
                             **/
                            int hyphenPairId = (aMap.Count / 2) + 1;
                            int hyphenSepLength = "- ".Length;
                            int nextPosLen = " ".Length;
                            
                            // Each dropped word adds a pair of keys: the two positions just before
                            // the running offset, with values -(2k-1) and -2k for the k-th pair.
                            // For example, the first pair with the offset at 50 maps 48 to -1 and
                            // 49 to -2.
                            aMap.Add(currModifiedPlaintextOffset - hyphenSepLength, -((2 * hyphenPairId) - 1));
                            aMap.Add(currModifiedPlaintextOffset - nextPosLen, -(2 * hyphenPairId));
                            // For a one-character word this appends nothing.
                            pageText.Append(wordChars.Substring(0, stringLength - 1));
                        }
                        else
                        {
                            pageText.Append(wordChars);
                            pageText.Append(CUSTOM_WORD_SEP);
                        }
                    }

                    if (currLineEndsWithWordSeparator)
                    {
                        currModifiedPlaintextOffset += CUSTOM_END_OF_LINE_SEP.Length;
                        pageText.Append(CUSTOM_END_OF_LINE_SEP);
                    }

                    if (currLineEndsWithWordSeparator && ((currLine.GetNextLine().GetParagraphID()) != (currLine.GetParagraphID())))
                    {
                        currModifiedPlaintextOffset += CUSTOM_PARAGRAPH_SEP.Length;
                        pageText.Append(CUSTOM_PARAGRAPH_SEP);
                    }

                } // End for (textExtractor.Line currLine ...)

                // Every page, the last included, ends with the page separator, so the page's
                // length includes it.
                currModifiedPlaintextOffset += CUSTOM_PAGE_SEP.Length;
                pageText.Append(CUSTOM_PAGE_SEP);
                string pageString = pageText.ToString();

                // Page size comes from the crop box with both corners mapped through the page's
                // default matrix. The larger coordinate is taken on each axis and truncated to
                // int.
                Rect bbox = iterator.Current().GetBox(pdftron.PDF.Page.Box.e_crop);

                double bx1 = bbox.x1;
                double bx2 = bbox.x2;
                double by1 = bbox.y1;
                double by2 = bbox.y2;

                pdftron.Common.Matrix2D m = iterator.Current().GetDefaultMatrix();
                m.Mult(ref bx1, ref by1);
                m.Mult(ref bx2, ref by2);

                // TotalOffset is the sum of the lengths of all earlier pages.
                PdfPage aPdfPage = new PdfPage ()
                {
                    Length = pageString.Length,
                    TotalOffset = currOriginalPlaintextOffset,
                    Width = (int)System.Math.Max(bx1, bx2),
                    Height = (int)System.Math.Max(by1, by2)
                };

                pdfText.Append(pageString);
                myPdf.Pages.Add(aPdfPage);

                /**
                 * We do the pdf offsets after we process each page, not each line,
                 * because a pdf line can span pages. We deal with differences in 
                 * image offset and plaintext offsets separatly by page.
                 **/
                currOriginalPlaintextOffset += pageString.Length;

            } //end for (var iterator=...)
             
            textExtractor.Dispose ();
             

            myPdf.PlainText = pdfText.ToString();

            myPdf.ParagraphList = new List<TextParagraph>();
            TextParagraph paragraph = new TextParagraph();
            paragraph.StartPosition = 0;

            int nChars = myPdf.PlainText.Length;
            // Splits the text after each '\n' and keeps the '\n' in its paragraph. For example,
            // "ab\r\ncd\r\n" gives a paragraph at 0 with length 4 and one at 4 with length 4.
            for (int i = 0; i < nChars ; ++i)
            {
                if (pdfText[i] == '\n')
                {
                    paragraph.Length = i - paragraph.StartPosition + 1;
                    myPdf.ParagraphList.Add(paragraph);
                    paragraph = new TextParagraph();
                    paragraph.StartPosition = i + 1;
                }
            }

            // Add remaining partial paragraph
            if (paragraph.StartPosition < nChars)
            {
                paragraph.Length = nChars - paragraph.StartPosition;
                myPdf.ParagraphList.Add(paragraph);

                aBoundaries.Add(paragraph.StartPosition);
                aBoundaries.Add(paragraph.StartPosition + paragraph.Length - 1);
            }

            // Adds each page's first and last character offsets, once each.
            foreach (var page in myPdf.Pages)
            {
                if (!aBoundaries.Contains(page.TotalOffset))
                {
                    aBoundaries.Add(page.TotalOffset);
                }

                int pageEnd = page.TotalOffset + page.Length - 1;
                if (!aBoundaries.Contains(pageEnd))
                {
                    aBoundaries.Add(pageEnd);
                }
            }

            return aBoundaries;
        }

        /// <summary>
        /// Checks against the line that follows in the extractor.
        /// </summary>
        private static bool ShouldDehyphenate (TextExtractor.Line aLine, TextExtractor.Word aWord)
        {
            return ShouldDehyphenate(aLine, aWord, null);
        }

        /// <summary>
        /// True only for the last word of a line that ends with a hyphen, when that word is at most
        /// one character long and the next line exists and belongs to the same paragraph.
        /// </summary>
        private static bool ShouldDehyphenate(TextExtractor.Line aLine, TextExtractor.Word aWord, TextExtractor.Line aNextLine)
        {
            if (aWord.GetNextWord().IsValid() || !aLine.EndsWithHyphen() || (aWord.GetStringLen() > 1))
            {
                return false;
            }
            if (aNextLine == null)
            {
                aNextLine = aLine.GetNextLine();
            }
            return aNextLine.IsValid() && (aNextLine.GetParagraphID() == aLine.GetParagraphID());
        }

    }
}
