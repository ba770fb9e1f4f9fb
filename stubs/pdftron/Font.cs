// Stand-in for the PDF SDK's font (pdftron.PDF.Font): a standard Type 1 font, handed on to PdfPig's
// standard-14 fonts; it measures text with their metrics.
using System.Linq;
using System.Text;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace pdftron.PDF
{
    public class Font
    {
        public enum StandardType1Font
        {
            e_times_roman
        }

        private Font(StandardType1Font aType)
        {
            Type = aType;
        }

        internal StandardType1Font Type { get; }

        internal Standard14Font Standard14
        {
            get { return Standard14Font.TimesRoman; }
        }

        public static Font Create(PDFDoc aDoc, StandardType1Font aType, bool anEmbed)
        {
            return new Font(aType);
        }

        // The width of a text run at the given size, in PDF units.
        internal double Measure(string aText, double aSize)
        {
            var text = Encodable(aText);
            if (text.Length == 0)
            {
                return 0;
            }
            using (var builder = new PdfDocumentBuilder())
            {
                var font = builder.AddStandard14Font(Standard14);
                var letters = builder.AddPage(1000, 1000).MeasureText(text, aSize, new PdfPoint(0, 0), font);
                return letters.Count == 0 ? 0 : letters.Max(l => l.EndBaseLine.X);
            }
        }

        // Standard Type 1 fonts hold the Latin-1 characters only; others are written as '?'.
        internal static string Encodable(string aText)
        {
            var result = new StringBuilder();
            foreach (var c in aText ?? string.Empty)
            {
                result.Append((c >= 32 && c < 127) || (c >= 160 && c <= 255) ? c : '?');
            }
            return result.ToString();
        }
    }
}
