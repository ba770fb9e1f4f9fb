/*
 * Result for one PDF: its id and the quads of its references, or an empty reference array with
 * ErrorMessage set when processing that PDF failed.
 */
using System;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    public class PdfReferences
    {
        public PdfReferences()
        {
        }

        public PdfReferences(Guid pdfId, ReferenceQuads[] references)
        {
            this.PdfId = pdfId;
            this.References = references;
        }

        public Guid PdfId { set; get; }
        public ReferenceQuads[] References { set; get; }
        public string ErrorMessage { set; get; }
    }
}
