// Stand-in for the PDF SDK's element writer (pdftron.PDF.ElementWriter): writes text runs onto a page,
// placed by the text matrix of the open text begin.
namespace pdftron.PDF
{
    public class ElementWriter : System.IDisposable
    {
        private Page myPage;
        private Element myTextBegin;

        public void Begin(Page aPage)
        {
            myPage = aPage;
            myTextBegin = null;
        }

        public void WriteElement(Element anElement)
        {
            switch (anElement.ElementKind)
            {
                case Element.Kind.TextBegin:
                    myTextBegin = anElement;
                    break;
                case Element.Kind.TextRun:
                    myPage.AddText(anElement.Text, anElement.Font, anElement.Size, myTextBegin?.X ?? 0, myTextBegin?.Y ?? 0);
                    break;
                case Element.Kind.TextEnd:
                    myTextBegin = null;
                    break;
            }
        }

        public void End()
        {
            myPage = null;
        }

        public void Dispose()
        {
        }
    }
}
