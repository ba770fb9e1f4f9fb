// Stand-in for the PDF SDK's page iterator (pdftron.PDF.PageIterator): walks a PDFDoc's pages by number;
// HasNext is true while it stands on a page.
namespace pdftron.PDF
{
    public class PageIterator
    {
        private readonly PDFDoc myDoc;
        private int myPageNumber;

        internal PageIterator(PDFDoc aDoc, int aPageNumber)
        {
            myDoc = aDoc;
            myPageNumber = aPageNumber;
        }

        public bool HasNext()
        {
            return myPageNumber >= 1 && myPageNumber <= myDoc.GetPageCount();
        }

        public Page Current()
        {
            return myDoc.GetPage(myPageNumber);
        }

        public void Next()
        {
            myPageNumber++;
        }
    }
}
