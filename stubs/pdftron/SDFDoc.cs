// Stand-in for the PDF SDK's low-level document options (pdftron.SDF.SDFDoc.SaveOptions); the stand-in
// PDFDoc writes the same PDF for each.
namespace pdftron.SDF
{
    public class SDFDoc
    {
        public enum SaveOptions
        {
            e_remove_unused,
            e_linearized
        }
    }
}
