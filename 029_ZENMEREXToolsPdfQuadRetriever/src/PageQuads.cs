using pdftron;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    /**
     * class to contain the quads to represent text in pdf pages.
     **/
    public class PageQuads
    {
        /// <summary>
        /// Each quad is 8 doubles holding four x,y points. LineQuads joins one quad per line, so
        /// its length is 8 times the number of lines. Page numbers start at 1.
        /// </summary>
        private int myPageNumber = 1; // the page number in the pdf content.
        private double[] myLineQuads;  // one quad per line of the range on this page.
        private double[] myFirstLineStartQuad; // quad of the first glyph of the range on this page.
        private double[] myLastLineEndQuad; // quad of the last glyph of the range on this page.

        public int PageNumber
        {
            get
            {
                return this.myPageNumber;
            }

            set
            {
                this.myPageNumber = value;
            }
        }

        public double[] FirstLineStartQuad
        {
            get
            {
                return myFirstLineStartQuad;
            }

            set
            {
                myFirstLineStartQuad = value;
            }
        }

        public double[] LastLineEndQuad
        {
            get
            {
                return myLastLineEndQuad;
            }

            set
            {
                myLastLineEndQuad = value;
            }
        }

        /// <summary>
        /// Empty when no words of the range fall on this page.
        /// </summary>
        public double[] LineQuads
        {
            get
            {
                return myLineQuads;
            }

            set
            {
                myLineQuads = value;
            }
        }
    }
}
