// Stand-in for the PDF SDK's element writer (pdftron.PDF.ElementWriter): writes text runs onto a page,
// each placed by its own text matrix.
namespace pdftron.PDF
{
    public class ElementWriter : System.IDisposable
    {
        private Page myPage;

        public void Begin(Page aPage)
        {
            myPage = aPage;
        }

        public void WriteElement(Element anElement)
        {
            if (anElement.ElementKind == Element.Kind.TextRun)
            {
                myPage.AddText(anElement.Text, anElement.Font, anElement.Size, anElement.X, anElement.Y);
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
