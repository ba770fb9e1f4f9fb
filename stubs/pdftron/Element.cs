// Stand-in for the PDF SDK's content element (pdftron.PDF.Element): a text begin (font and size),
// a text run (with its text matrix) or a text end, made by ElementBuilder.
namespace pdftron.PDF
{
    public class Element
    {
        internal enum Kind
        {
            TextBegin,
            TextRun,
            TextEnd
        }

        internal Element(Kind aKind, Font aFont, double aSize, string aText)
        {
            ElementKind = aKind;
            Font = aFont;
            Size = aSize;
            Text = aText;
        }

        internal Kind ElementKind { get; }
        internal Font Font { get; }
        internal double Size { get; }
        internal string Text { get; }
        internal double X { get; private set; }
        internal double Y { get; private set; }

        public void SetTextMatrix(double a, double b, double c, double d, double h, double v)
        {
            X = h;
            Y = v;
        }

        public double GetTextLength()
        {
            return Font == null ? 0 : Font.Measure(Text, Size);
        }
    }
}
