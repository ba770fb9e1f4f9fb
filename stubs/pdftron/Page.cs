// Stand-in for the PDF SDK's page (pdftron.PDF.Page): its size, and the text runs written onto it
// (by ElementWriter) until the document is saved.
using System.Collections.Generic;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace pdftron.PDF
{
    public class Page
    {
        private readonly List<TextRun> myTextRuns = new List<TextRun>();

        internal Page(PDFDoc aDoc, int aSourceNumber, double aWidth, double aHeight)
        {
            Doc = aDoc;
            SourceNumber = aSourceNumber;
            Width = aWidth;
            Height = aHeight;
        }

        internal PDFDoc Doc { get; }
        // the page's number in the document it was read from; 0 for a new page
        internal int SourceNumber { get; }
        internal double Width { get; }
        internal double Height { get; }

        public enum Box
        {
            e_crop
        }

        // The box in the page's user space, as the PDF the page was read from gives it.
        public Rect GetBox(Box aBox)
        {
            var bounds = Doc.GetSourcePage(SourceNumber).CropBox.Bounds;
            return new Rect(bounds.Left, bounds.Bottom, bounds.Right, bounds.Top);
        }

        // Moves the crop box's lower left corner to the origin, then turns by the page's rotation (clockwise).
        public pdftron.Common.Matrix2D GetDefaultMatrix()
        {
            var source = Doc.GetSourcePage(SourceNumber);
            var crop = source.CropBox.Bounds;
            double x = crop.Left, y = crop.Bottom, w = crop.Width, h = crop.Height;
            switch (source.Rotation.Value)
            {
                case 90: return new pdftron.Common.Matrix2D(0, -1, 1, 0, -y, w + x);
                case 180: return new pdftron.Common.Matrix2D(-1, 0, 0, -1, w + x, h + y);
                case 270: return new pdftron.Common.Matrix2D(0, 1, -1, 0, h + y, -x);
                default: return new pdftron.Common.Matrix2D(1, 0, 0, 1, -x, -y);
            }
        }

        public double GetPageWidth()
        {
            return Width;
        }

        internal void AddText(string aText, Font aFont, double aSize, double anX, double aY)
        {
            myTextRuns.Add(new TextRun { Text = aText, Font = aFont, Size = aSize, X = anX, Y = aY });
        }

        internal void WriteTo(PdfDocumentBuilder aBuilder, PdfPageBuilder aPageBuilder)
        {
            var fonts = new Dictionary<Font.StandardType1Font, PdfDocumentBuilder.AddedFont>();
            foreach (var run in myTextRuns)
            {
                if (!fonts.ContainsKey(run.Font.Type))
                {
                    fonts[run.Font.Type] = aBuilder.AddStandard14Font(run.Font.Standard14);
                }
                aPageBuilder.AddText(Font.Encodable(run.Text), run.Size, new PdfPoint(run.X, run.Y), fonts[run.Font.Type]);
            }
        }

        private class TextRun
        {
            public string Text;
            public Font Font;
            public double Size;
            public double X;
            public double Y;
        }
    }
}
