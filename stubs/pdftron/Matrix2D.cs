// Stand-in for the PDF SDK's affine matrix (pdftron.Common.Matrix2D): x' = a*x + c*y + h, y' = b*x + d*y + v.
namespace pdftron.Common
{
    public class Matrix2D
    {
        private readonly double a, b, c, d, h, v;

        internal Matrix2D(double anA, double aB, double aC, double aD, double anH, double aV)
        {
            a = anA;
            b = aB;
            c = aC;
            d = aD;
            h = anH;
            v = aV;
        }

        public void Mult(ref double x, ref double y)
        {
            double x0 = x;
            x = a * x0 + c * y + h;
            y = b * x0 + d * y + v;
        }
    }
}
