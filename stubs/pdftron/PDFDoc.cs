// Stand-in for the PDF SDK's document (pdftron.PDF.PDFDoc): pages read from a PDF file or added by HTML2PDF,
// text written onto them by ElementWriter; Save writes the result through the PdfPig package.
using System.Collections.Generic;
using System.IO;
using System.Threading;
using pdftron.SDF;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Writer;

namespace pdftron.PDF
{
    public class PDFDoc : System.IDisposable
    {
        private byte[] mySource;
        private List<Page> myPages = new List<Page>();
        private string myPassword = string.Empty;
        private bool myEncrypted;
        private System.Exception myOpenError;
        private PdfDocument myReader;

        public PDFDoc()
        {
        }

        public PDFDoc(string aPath)
        {
            Load(File.ReadAllBytes(aPath));
        }

        // A PDF held in memory; an encrypted one opens once InitStdSecurityHandler is given its password.
        public PDFDoc(byte[] aBuffer, int aBufferSize)
        {
            var bytes = new byte[aBufferSize];
            System.Array.Copy(aBuffer, bytes, aBufferSize);
            try
            {
                Load(bytes);
            }
            catch (UglyToad.PdfPig.Exceptions.PdfDocumentEncryptedException e)
            {
                myEncrypted = true;
                myOpenError = e;
            }
        }

        public bool IsEncrypted()
        {
            return myEncrypted;
        }

        // True when the password opens the document.
        public bool InitStdSecurityHandler(string aPassword)
        {
            myPassword = aPassword;
            try
            {
                Load(mySource);
                myOpenError = null;
                return true;
            }
            catch (UglyToad.PdfPig.Exceptions.PdfDocumentEncryptedException e)
            {
                myOpenError = e;
                return false;
            }
        }

        // null takes the document's security away: it no longer counts as encrypted.
        public void SetSecurityHandler(object aHandler)
        {
            if (aHandler == null)
            {
                myEncrypted = false;
            }
        }

        // A document that could not be opened (encrypted, no right password) has no pages to walk.
        public PageIterator GetPageIterator(int aPageNumber)
        {
            if (myOpenError != null)
            {
                throw new pdftron.Common.PDFNetException(myOpenError.Message);
            }
            return new PageIterator(this, aPageNumber);
        }

        // The PdfPig page that a page read from this document's bytes stands on; the reader stays open until Close.
        internal UglyToad.PdfPig.Content.Page GetSourcePage(int aPageNumber)
        {
            if (myReader == null)
            {
                myReader = PdfDocument.Open(mySource, new ParsingOptions { Password = myPassword });
            }
            return myReader.GetPage(aPageNumber);
        }

        private void CloseReader()
        {
            if (myReader != null)
            {
                myReader.Dispose();
                myReader = null;
            }
        }

        private void Load(byte[] aBytes)
        {
            mySource = aBytes;
            myPages = new List<Page>();
            CloseReader();
            using (var document = PdfDocument.Open(aBytes, new ParsingOptions { Password = myPassword }))
            {
                myEncrypted = document.IsEncrypted;
                for (int no = 1; no <= document.NumberOfPages; no++)
                {
                    var page = document.GetPage(no);
                    myPages.Add(new Page(this, no, page.Width, page.Height));
                }
            }
        }

        public void Lock()
        {
            Monitor.Enter(this);
        }

        public void Unlock()
        {
            Monitor.Exit(this);
        }

        public void Close()
        {
            mySource = null;
            myPages = new List<Page>();
            CloseReader();
        }

        public void Dispose()
        {
            Close();
        }

        public int GetPageCount()
        {
            return myPages.Count;
        }

        public Page GetPage(int aPageNumber)
        {
            return myPages[aPageNumber - 1];
        }

        internal Page AddPage(double aWidth, double aHeight)
        {
            var page = new Page(this, 0, aWidth, aHeight);
            myPages.Add(page);
            return page;
        }

        public void Save(string aPath, SDFDoc.SaveOptions anOptions)
        {
            File.WriteAllBytes(aPath, Build());
        }

        internal byte[] Build()
        {
            byte[] bytes;
            PdfDocument source = mySource == null ? null : PdfDocument.Open(mySource);
            try
            {
                using (var builder = new PdfDocumentBuilder())
                {
                    foreach (var page in myPages)
                    {
                        var pageBuilder = page.SourceNumber > 0
                            ? builder.AddPage(source, page.SourceNumber)
                            : builder.AddPage(page.Width, page.Height);
                        page.WriteTo(builder, pageBuilder);
                    }
                    bytes = builder.Build();
                }
            }
            finally
            {
                if (source != null)
                {
                    source.Dispose();
                }
            }
            // the saved bytes become the document's content
            Load(bytes);
            return bytes;
        }
    }
}
