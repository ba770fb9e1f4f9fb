// Stand-in for the PDF SDK's rectangle (pdftron.PDF.Rect): two corners in PDF user space.
namespace pdftron.PDF
{
    public class Rect
    {
        public double x1;
        public double y1;
        public double x2;
        public double y2;

        internal Rect(double anX1, double anY1, double anX2, double anY2)
        {
            x1 = anX1;
            y1 = anY1;
            x2 = anX2;
            y2 = anY2;
        }
    }
}
