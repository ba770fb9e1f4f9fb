/*
 * Holds the page quads for one reference, together with the reference's type and guid and the
 * range it had in the stored text.
 */
using System;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    public class ReferenceQuads
    {
        public enum ReferenceType
        {
            NodeReference = 0,
            Annotation = 1,
            SeeAlsoFrom = 2,
            SeeAlsoTo = 3
        }

        public ReferenceQuads()
        {
        }

        /// <summary>
        /// The id must be a guid followed by one of the suffixes _1 to _4 added by DbManager's
        /// reference query. The suffix picks the type, and the last two characters are removed
        /// before the guid is parsed; for example, &lt;guid&gt;_3 gives SeeAlsoFrom. Any other
        /// suffix throws ArgumentException.
        /// </summary>
        public ReferenceQuads(string referenceId, PageQuads [] quads)
        {
            if (referenceId.EndsWith("_1"))
            {
                TypeId = ReferenceType.NodeReference;
            }
            else if (referenceId.EndsWith("_2"))
            {
                TypeId = ReferenceType.Annotation;
            }
            else if (referenceId.EndsWith("_3"))
            {
                TypeId = ReferenceType.SeeAlsoFrom;
            }
            else if (referenceId.EndsWith("_4"))
            {
                TypeId = ReferenceType.SeeAlsoTo;
            }
            else
            {
                throw new ArgumentException();
            }

            ReferenceId = new Guid(referenceId.Substring(0, referenceId.Length - 2));
            Quads = quads;
        }

        public ReferenceType TypeId { set; get; }
        public Guid ReferenceId { set; get; }
        public PageQuads [] Quads { set; get; }
        public int OldRangeStart { set; get; }
        public int OldRangeEnd { set; get; }
    }
}
