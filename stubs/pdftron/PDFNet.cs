// Stand-in for the PDF SDK's library entry point (pdftron.PDFNet): the licence key is kept as set; nothing checks it.
namespace pdftron
{
    public static class PDFNet
    {
        private static string myLicenseKey;

        public static void Initialize(string aLicenseKey)
        {
            myLicenseKey = aLicenseKey;
        }
    }
}
