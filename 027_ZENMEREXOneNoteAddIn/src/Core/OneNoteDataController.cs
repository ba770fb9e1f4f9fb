using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net;
using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// This class provides all of the functionality which is exposed by the OneNote AddIn;
    /// </summary>
    public class OneNoteDataController
    {
        #region fields
        /// <summary>
        /// The log4net logger used for logging of messages. Note the recommendation within the
        /// log4net documentation to use a static logger as this could improve application
        /// performance.
        /// </summary>
        private ILog myLogger = null;

        /// <summary>
        /// The exporter which deals with all of the processing;
        /// Can be initialised with a substitute strategy if required;
        /// </summary>
        private IOneNoteExporter myOneNoteExporter;

        /// <summary>
        /// The export details provider interface;
        /// </summary>
        private IOneNoteExportDetailsProvider myOneNoteExportDetailsProvider;

        /// <summary>
        /// The settings service used for storing user settings;
        /// </summary>
        private ISettingsService mySettingsService;

        /// <summary>
        /// Handles the product login and product update;
        /// </summary>
        private IOneNoteUpdateDetailsProvider myOneNoteUpdateDetailsProvider;
        #endregion

        /// <summary>
        /// Create an instance of the OneNoteDataController;
        /// </summary>
        public OneNoteDataController()
        {
        }

        /// <summary>
        /// Create an insance of the OneNoteDataController with the ability to provide substitute instances of various classes
        /// instead of using the defaults. This constructor is generally used for testing only;
        /// </summary>
        public OneNoteDataController(IOneNoteExporter aOneNoteExporter, IOneNoteExportDetailsProvider aOneNoteExportDetailsProvider,
            ILog aLog, ISettingsService aSettingsService, IOneNoteUpdateDetailsProvider aOneNoteUpdateDetailsProvider)
        {
            // Null arguments are allowed; each property below creates its default instance on
            // first access.
            myOneNoteExporter = aOneNoteExporter;
            myOneNoteExportDetailsProvider = aOneNoteExportDetailsProvider;
            myLogger = aLog;
            mySettingsService = aSettingsService;
            myOneNoteUpdateDetailsProvider = aOneNoteUpdateDetailsProvider;
        }
        #region properties
        /// <summary>
        /// The user interface pany provider which will handle getting input from the user;
        /// </summary>
        public IOneNoteExportDetailsProvider OneNoteExportDetailsProvider
        {
            set { myOneNoteExportDetailsProvider = value; }
            get
            {
                if (myOneNoteExportDetailsProvider == null)
                {
                    myOneNoteExportDetailsProvider = new OneNoteExportDetailsProvider();
                }
                return myOneNoteExportDetailsProvider;
            }
        }

        /// <summary>
        /// Provides a strategy for exporting selected information;
        /// </summary>
        public IOneNoteExporter OneNoteExporter
        {
            set { myOneNoteExporter = value; }
            get
            {
                if (myOneNoteExporter == null)
                {
                    myOneNoteExporter = new OneNoteExporter();
                }

                return myOneNoteExporter;
            }
        }

        /// <summary>
        /// Gives access to the logger; This allows the class to be unit tested without attempting to setup the Logger
        /// </summary>
        public ILog Logger
        {
            set { myLogger = value; }
            get
            {
                if (myLogger == null)
                {
                    myLogger = LogManager.GetLogger(typeof(OneNoteDataController));
                }
                return myLogger;
            }
        }

        /// <summary>
        /// Gives access to the settings service instance, giving model access to data persistency.
        /// </summary>
        public ISettingsService SettingsService
        {
            set { mySettingsService = value; }
            get
            {
                if (mySettingsService == null)
                {
                    mySettingsService = LocalServices.Instance.SettingsStorageService;
                }
                return mySettingsService;
            }
        }

        /// <summary>
        /// Provides a strategy object which handles login to the OneNote AddIn account and updates the OneNote AddInc;
        /// </summary>
        public IOneNoteUpdateDetailsProvider OneNoteUpdateDetailsProvider
        {
            set { myOneNoteUpdateDetailsProvider = value; }
            get
            {
                if (myOneNoteUpdateDetailsProvider == null)
                {
                    // Uses the Logger and SettingsService properties so those defaults are created
                    // first if not injected.
                    myOneNoteUpdateDetailsProvider = new OneNoteUpdateDetailsProvider(this.Logger, this.SettingsService, null);
                }
                return myOneNoteUpdateDetailsProvider;
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Executes the functionality implemented within this class;
        /// </summary>
        /// <param name="aOneNoteApplication">An IOneNoteApplication object which is used to allow data controller
        /// to obtain relevant data from OneNote. This implements an abstraction layer, allowing the implementation of the controller
        /// to be isolated from dependencies on the implementation of OneNote (OneNote version for example)
        /// </param>
        public void Execute(IOneNoteApplication aOneNoteApplication)
        {
            if (aOneNoteApplication == null)
            {
                throw new ArgumentNullException("aOneNoteApplication");
            }

            this.Logger.Debug("Executing OneNote Data Controller.");
            // GetOneNoteModel may build and cache the model, so this call can be slow the first
            // time.
            OneNoteModel oneNoteModel = aOneNoteApplication.GetOneNoteModel();
            if (oneNoteModel != null)
            {
                this.Logger.Info("OneNote model successfully built. Proceeding with display of dialog");

                // Get previously saved settings;
                this.SettingsService.Load();

                // check if the product version check dialog should be displayed;
                if (IsProductUpdateAvailable())
                {
                    this.Logger.Info("OneNote AddIn product update is available.");
                    // If the user accepts the update dialog, the method returns without saving
                    // settings or showing the export dialog.
                    if (this.OneNoteUpdateDetailsProvider.DisplayProductUpdateDialog((IntPtr)(long)aOneNoteApplication.OneNoteWindowHandle))
                    {
                        // Update available so exit the process leaving changed to be committed.
                        return;
                    }
                }
                else if (IsVersionUpdateCheckRequired())
                {
                    // display the update details and allow the user to perform product update
                    this.Logger.Info("Checking for OneNote AddIn product update.");
                    // Only runs when no update response is already stored; the two branches never
                    // both run.
                    OneNoteUpdateDetailsProvider.BeginProductVersionUpdateCheck(true);
                }

                // An empty stored location is seeded from the model; otherwise a differing stored
                // location overrides the model's default, compared case-insensitively.
                if (String.IsNullOrEmpty(this.SettingsService.SaveLocation))
                {
                    this.SettingsService.SaveLocation = oneNoteModel.DefaultPackageLocation;
                }
                else if (this.SettingsService.SaveLocation.Equals(oneNoteModel.DefaultPackageLocation, StringComparison.OrdinalIgnoreCase) == false)
                {
                    oneNoteModel.DefaultPackageLocation = this.SettingsService.SaveLocation;
                }

                OneNoteExportDetails details = (OneNoteExportDetailsProvider.GetExportDetails(oneNoteModel, new IntPtr((long)aOneNoteApplication.OneNoteWindowHandle)));
                // A null result or an empty selection are both treated as cancellation.
                if (details == null || details.PagesToExport.Any() == false)
                {
                    this.Logger.Info("User cancelled.");
                }
                else
                {
                    this.Logger.Info("User has made a valid selection. Continuing with Export.");

                    // Only the folder part is remembered, so the next export starts in the same
                    // directory.
                    string directory = Path.GetDirectoryName(details.PackageLocation);
                    if (this.SettingsService.SaveLocation.Equals(directory, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        this.SettingsService.SaveLocation = directory;
                    }

                    // The true parameter will close the active OneNote page in case 'Automatically discard pages after export' is enabled;
                    if (this.OneNoteExporter.Export(details, aOneNoteApplication, true))
                    {
                        this.Logger.Info("Export phase successful.");
                    }
                    else
                    {
                        this.Logger.Error("Export phase failed.");
                    }
                }

                // Save any changed settings;
                this.SettingsService.Save();
            }
            else
            {
                this.Logger.Error("OneNoteModel was null");
            }
        }

        /// <summary>
        /// Determines whether a version check is required - note this does not do a true check
        /// it simply checks if the required conditions are met;
        /// </summary>
        private bool IsVersionUpdateCheckRequired()
        {
            // Initially when the OneNote AddIn is installed we should setup the entry for NextCheckForUpdate;
            if (this.SettingsService.IsNextCheckForUpdateInit == false)
            {
                // we are now setting the event for the next update check;
                this.SettingsService.NextCheckForUpdate = DateTime.UtcNow;
                this.SettingsService.IsNextCheckForUpdateInit = true;
            }

            // simple date check;
            if (this.SettingsService.NextCheckForUpdate <= DateTime.UtcNow)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if a product update is available. This method checks the last AddIn version supplied;
        /// </summary>
        /// <returns>A boolean value indicated whether or not a product update is available;</returns>
        private bool IsProductUpdateAvailable()
        {
            // Any non-empty stored response counts as an available update; its content is not
            // inspected.
            if (String.IsNullOrEmpty(this.SettingsService.CheckUpdateResponse))
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
