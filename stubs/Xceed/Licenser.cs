// Stand-in for the zip library's licence holder (Xceed.Zip.Licenser): it keeps the key the code sets
// and checks none.
namespace Xceed.Zip
{
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }
}
