namespace ZENMEREX.NVivo.Common.Business.Services
{
    // What names the suite's licence: its product code and major version.
    public static class ApplicationService
    {
        public const string ProductCode = "Suite";

        public const int ApplicationMajorVersion = 1;
    }
}
