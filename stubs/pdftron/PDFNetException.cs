// Stand-in for the PDF SDK's exception (pdftron.Common.PDFNetException).
namespace pdftron.Common
{
    public class PDFNetException : System.Exception
    {
        public PDFNetException(string aMessage) : base(aMessage)
        {
        }
    }
}
