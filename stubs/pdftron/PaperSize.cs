// Stand-in for the PDF SDK's paper sizes (pdftron.PDF.PrinterMode.PaperSize). The numbers are the
// Windows paper numbers, as System.Drawing.Printing.PaperKind has them.
namespace pdftron.PDF.PrinterMode
{
    public enum PaperSize
    {
        e_letter = 1,
        e_tabloid = 3,
        e_legal = 5,
        e_a3 = 8,
        e_a4 = 9,
        e_a2 = 66
    }
}
