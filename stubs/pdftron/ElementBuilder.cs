// Stand-in for the PDF SDK's element builder (pdftron.PDF.ElementBuilder): makes text elements;
// a run takes the font and size of the last text begin.
namespace pdftron.PDF
{
    public class ElementBuilder : System.IDisposable
    {
        private Element myTextBegin;

        public void Reset()
        {
            myTextBegin = null;
        }

        public Element CreateTextBegin(Font aFont, double aFontSize)
        {
            myTextBegin = new Element(Element.Kind.TextBegin, aFont, aFontSize, null);
            return myTextBegin;
        }

        public Element CreateTextRun(string aText)
        {
            return new Element(Element.Kind.TextRun, myTextBegin?.Font, myTextBegin?.Size ?? 0, aText);
        }

        public Element CreateTextEnd()
        {
            return new Element(Element.Kind.TextEnd, null, 0, null);
        }

        public void Dispose()
        {
        }
    }
}
