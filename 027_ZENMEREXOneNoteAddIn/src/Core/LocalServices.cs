/*
 * Holds one shared set of service objects for the add-in, created lazily on first access to
 * Instance. Reset builds the settings configuration service, the settings storage that is built on
 * it, and the NCapture proxy; the constructor calls Reset, so a new instance starts with all three
 * in place.
 */
namespace ZENMEREX.OneNote.AddIn.Core
{
    // Not strictly a DI or Service Locater. More of a dependency manager.
    public class LocalServices
    {
        #region Variables
        private ISettingsConfigurationService mySettingsConfigurationService;
        private static LocalServices myInstance;
        #endregion


        #region Constructors
        private LocalServices()
        {
            Reset();
        }
        #endregion

        #region Properties
        public static LocalServices Instance
        {
            get
            {
                if (myInstance == null)
                {
                    myInstance = new LocalServices();
                }
                return myInstance;
            }
        }

        public void Reset()
        {
            mySettingsConfigurationService = new SettingsConfigurationService();
            SettingsStorageService = new SettingsStorageService(mySettingsConfigurationService);
            NCaptureServiceProxy = new NCaptureServiceProxy();
        }

        public ISettingsService SettingsStorageService { get; private set; }

        /// <summary>
        /// A replacement lasts only until the next Reset, which builds the default implementations
        /// again; the same holds for OverwriteNCaptureServiceProxy.
        /// </summary>
        public void OverwriteSettingsStorageService(ISettingsService aSettingsService)
        {
            SettingsStorageService = aSettingsService;
        }

        public INCaptureServiceProxy NCaptureServiceProxy { get; private set; }

        public void OverwriteNCaptureServiceProxy(INCaptureServiceProxy anNCaptureServiceProxy)
        {
            NCaptureServiceProxy = anNCaptureServiceProxy;
        }
        #endregion
    }
}
