/*
 * Records one page of the rebuilt plaintext: where it starts in the whole text, how many
 * characters it holds, and the page's crop-box width and height.
 */
namespace ZENMEREX.Tools.PdfQuadRetriever
{
    internal class PdfPage
    {
        private int myLength;
        private int myTotalOffset;
        private int myWidth, myHeight;

        internal int TotalOffset
        {
            get
            {
                return myTotalOffset;
            }
            set
            {
                myTotalOffset = value;
            }
        }

        internal int Length
        {
            get
            {
                return myLength;
            }
            set
            {
                myLength = value;
            }
        }

        /// <summary>
        /// One past the page's last character. For example, TotalOffset 100 and Length 50 give 150,
        /// which is where the next page starts.
        /// </summary>
        internal int TotalLength
        {
            get
            {
                return TotalOffset + Length;
            }
        }

        internal int Width
        {
            get
            {
                return myWidth;
            }
            set
            {
                myWidth = value;

            }
        }

        internal int Height
        {
            get
            {
                return myHeight;
            }
            set
            {
                myHeight = value;
            }
        }
    }
}
