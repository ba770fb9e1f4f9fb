// Stand-in for the PDF SDK's text extractor (pdftron.PDF.TextExtractor), handed on to PdfPig: its words and
// letters with their boxes. Words on one baseline make a line (top to bottom, words left to right); a gap
// between lines at least one line high starts a new paragraph. A glyph quad is the letter's box from its
// advance start to its end and from the font's descent to its ascent: lower left, lower right, upper right,
// upper left, in the page's user space.
using System;
using System.Collections.Generic;
using System.Linq;
using UglyToad.PdfPig.Content;

namespace pdftron.PDF
{
    public class TextExtractor : IDisposable
    {
        public enum ProcessingFlags
        {
            e_no_ligature_exp = 1
        }

        // Ligatures that PdfPig reads as their letters; e_no_ligature_exp keeps each one a single character.
        private static readonly Dictionary<string, string> Ligatures = new Dictionary<string, string>
        {
            { "ff", "\uFB00" }, { "fi", "\uFB01" }, { "fl", "\uFB02" }, { "ffi", "\uFB03" }, { "ffl", "\uFB04" }
        };

        private List<List<UglyToad.PdfPig.Content.Word>> myLines = new List<List<UglyToad.PdfPig.Content.Word>>();
        private List<int> myParagraphIds = new List<int>();
        private ProcessingFlags myFlags;

        public void Begin(Page aPage, Rect aClip, ProcessingFlags aFlags)
        {
            myFlags = aFlags;
            myLines = new List<List<UglyToad.PdfPig.Content.Word>>();
            myParagraphIds = new List<int>();

            var words = aPage.Doc.GetSourcePage(aPage.SourceNumber).GetWords()
                .Where(w => w.Letters.Count > 0)
                .Where(w => aClip == null || (w.BoundingBox.Left >= aClip.x1 && w.BoundingBox.Right <= aClip.x2
                    && w.BoundingBox.Bottom >= aClip.y1 && w.BoundingBox.Top <= aClip.y2))
                .OrderByDescending(w => w.Letters[0].StartBaseLine.Y).ThenBy(w => w.BoundingBox.Left);

            double lineBaseline = 0, lineBottom = 0;
            foreach (var word in words)
            {
                var box = word.Letters[0].GlyphRectangleLoose;
                double baseline = word.Letters[0].StartBaseLine.Y;
                if (myLines.Count == 0 || Math.Abs(lineBaseline - baseline) > box.Height / 2)
                {
                    // a gap of a whole line height or more between this line and the one above ends a paragraph
                    int paragraph = myLines.Count == 0 ? 0 : myParagraphIds[myLines.Count - 1];
                    if (myLines.Count > 0 && lineBottom - box.Top >= box.Height)
                    {
                        paragraph++;
                    }
                    myLines.Add(new List<UglyToad.PdfPig.Content.Word>());
                    myParagraphIds.Add(paragraph);
                    lineBaseline = baseline;
                    lineBottom = box.Bottom;
                }
                myLines[myLines.Count - 1].Add(word);
                lineBottom = Math.Min(lineBottom, box.Bottom);
            }
            foreach (var line in myLines)
            {
                line.Sort((w1, w2) => w1.BoundingBox.Left.CompareTo(w2.BoundingBox.Left));
            }
        }

        public Line GetFirstLine()
        {
            return new Line(this, 0);
        }

        public void Dispose()
        {
            myLines = new List<List<UglyToad.PdfPig.Content.Word>>();
            myParagraphIds = new List<int>();
        }

        private string LetterText(Letter aLetter)
        {
            string ligature;
            if ((myFlags & ProcessingFlags.e_no_ligature_exp) != 0 && Ligatures.TryGetValue(aLetter.Value, out ligature))
            {
                return ligature;
            }
            return aLetter.Value;
        }

        public class Line
        {
            private readonly TextExtractor myExtractor;
            private readonly int myIndex;

            internal Line(TextExtractor anExtractor, int anIndex)
            {
                myExtractor = anExtractor;
                myIndex = anIndex;
            }

            public bool IsValid()
            {
                return myIndex < myExtractor.myLines.Count;
            }

            public Line GetNextLine()
            {
                return new Line(myExtractor, myIndex + 1);
            }

            public Word GetFirstWord()
            {
                return new Word(myExtractor, myExtractor.myLines[myIndex], 0);
            }

            public int GetParagraphID()
            {
                return myExtractor.myParagraphIds[myIndex];
            }

            public bool EndsWithHyphen()
            {
                var words = myExtractor.myLines[myIndex];
                string last = words[words.Count - 1].Text;
                char c = last[last.Length - 1];
                return c == '-' || c == '\u00AD' || c == '\u2010';
            }
        }

        public class Word
        {
            private readonly TextExtractor myExtractor;
            private readonly List<UglyToad.PdfPig.Content.Word> myLine;
            private readonly int myIndex;

            internal Word(TextExtractor anExtractor, List<UglyToad.PdfPig.Content.Word> aLine, int anIndex)
            {
                myExtractor = anExtractor;
                myLine = aLine;
                myIndex = anIndex;
            }

            private IReadOnlyList<Letter> Letters
            {
                get { return myLine[myIndex].Letters; }
            }

            public bool IsValid()
            {
                return myIndex < myLine.Count;
            }

            public Word GetNextWord()
            {
                return new Word(myExtractor, myLine, myIndex + 1);
            }

            public string GetString()
            {
                return string.Concat(Letters.Select(myExtractor.LetterText));
            }

            public int GetStringLen()
            {
                return GetString().Length;
            }

            public int GetNumGlyphs()
            {
                return Letters.Count;
            }

            public double[] GetGlyphQuad(int aGlyphIndex)
            {
                var box = Letters[aGlyphIndex].GlyphRectangleLoose;
                return new[]
                {
                    box.BottomLeft.X, box.BottomLeft.Y, box.BottomRight.X, box.BottomRight.Y,
                    box.TopRight.X, box.TopRight.Y, box.TopLeft.X, box.TopLeft.Y
                };
            }
        }
    }
}
