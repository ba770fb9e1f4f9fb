using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using ZENMEREX.OneNote.AddIn.Core.DTO;
using ZENMEREX.OneNote.AddIn.Forms;
using ZENMEREX.OneNote.AddIn.Properties;
using log4net;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// Checks a web service for add-in updates, keeps any pending update as JSON in the settings,
    /// and later asks the user whether to update, be reminded later, or skip that version.
    /// </summary>
    public class OneNoteUpdateDetailsProvider : IOneNoteUpdateDetailsProvider
    {
        private const int NUMBER_OF_DAYS_UNTIL_NEXT_CHECK = 7;

        private ILog myLogger;
        private ISettingsService mySettingsService;
        private INCaptureServiceProxy myNCaptureServiceProxy;

        public OneNoteUpdateDetailsProvider()
        {
        }

        public OneNoteUpdateDetailsProvider(ILog aLogger, ISettingsService aSettingsService, INCaptureServiceProxy anNCaptureServiceProxy)
        {
            myLogger = aLogger;
            mySettingsService = aSettingsService;
            myNCaptureServiceProxy = anNCaptureServiceProxy;
        }

        ///<summary>
        /// Gets or sets an instance of ILog
        ///</summary>
        public ILog Logger
        {
            get
            {
                if (myLogger == null)
                {
                    myLogger = LogManager.GetLogger(typeof(OneNoteDataController));
                }

                return myLogger;
            }
            set
            {
                myLogger = value;
            }
        }

        /// <summary>
        /// Gets or sets an instance of ISettingsService
        /// If not set then LocalServices.Instance.SettingsStorageService is returned
        /// </summary>
        public ISettingsService SettingsService
        {
            get
            {
                if (mySettingsService == null)
                {
                    mySettingsService = LocalServices.Instance.SettingsStorageService;
                }
                return mySettingsService;
            }
            set
            {
                mySettingsService = value;
            }
        }

        /// <summary>
        /// Gets or sets an instance of INCaptureServiceProxy
        /// If not set then LocalServices.Instance.NCaptureServiceProxy is returned
        /// </summary>
        public INCaptureServiceProxy NCaptureServiceProxy
        {
            get
            {
                if (myNCaptureServiceProxy == null)
                {
                    myNCaptureServiceProxy = LocalServices.Instance.NCaptureServiceProxy;
                }
                return myNCaptureServiceProxy;
            }
            set
            {
                myNCaptureServiceProxy = value;
            }
        }

        /// <summary>
        /// Checks for product update request.
        /// The check for product update request is assynchronous
        /// </summary>
        /// <param name="aRunInBackground">true runs the check on a background worker, false runs it on the calling thread</param>
        public void BeginProductVersionUpdateCheck(bool aRunInBackground)
        {
            if (aRunInBackground)
            {
                var theWorker = new BackgroundWorker();
                // The worker is new here, so removing the handler first has no effect. It only
                // keeps a single subscription.
                theWorker.DoWork -= CheckVersionUpdateDoWork;
                theWorker.DoWork += CheckVersionUpdateDoWork;
                theWorker.RunWorkerAsync();
            }
            else
            {
                // Passing null event args is allowed because the handler does not read them.
                CheckVersionUpdateDoWork(this, null);
            }
        }

        /// <summary>
        /// Displays a Question Dialog if we need to prompt the User with a Response.
        /// </summary>
        /// <returns>true if user chooses to update</returns>
        public bool DisplayProductUpdateDialog(IntPtr aWindowHandle)
        {
            var updateResponseString = SettingsService.CheckUpdateResponse;
            // An empty response means there is nothing pending. Choosing update or remind later
            // clears it to this state.
            if (string.IsNullOrEmpty(updateResponseString))
            {
                // user dismiss and toolbar dialogs reset to empty
                return false;
            }

            var theUpdateResponse = JsonConvert.DeserializeObject(updateResponseString, typeof(UpdateResponse)) as UpdateResponse;
            // The version comparison ignores case here, unlike the exact comparison in
            // CheckForVersionUpdate.
            if (theUpdateResponse == null || string.Equals(theUpdateResponse.VersionId, SettingsService.SkipUpdateVersion, StringComparison.InvariantCultureIgnoreCase))
            {
                // the update has been skiped return
                return false;
            }

            var theState = new UIThreadStateObject {myUpdateResponse = theUpdateResponse, myWindowHandle = aWindowHandle};
            
            // The dialog runs on its own STA thread, which Windows Forms requires. Join blocks the
            // caller until the user closes the dialog.
            var theThread = new Thread(GetUserInput);
            theThread.SetApartmentState(ApartmentState.STA);
            theThread.Start(theState);
            theThread.Join();

            // UserSelectedOption keeps its value of -1 when the dialog closes without a choice.
            // That case falls through and only saves the settings.
            switch (theState.UserSelectedOption)
            {
                //user wants to download the update
                case VersionUpdateForm.INSTALL_NOW:
                    try
                    {
                        Logger.Info(string.Format("Installing OneNote AddIn update {0}.", theUpdateResponse.VersionId));

                        // Download URL from the Service will begin an install download process
                        Uri theUpdateUri;
                        // Only absolute http or https URLs are passed to Process.Start. Any other
                        // value shows the warning and leaves the pending response in place.
                        if (!Uri.TryCreate(theUpdateResponse.URL, UriKind.Absolute, out theUpdateUri) ||
                            (theUpdateUri.Scheme != Uri.UriSchemeHttp && theUpdateUri.Scheme != Uri.UriSchemeHttps))
                        {
                            Logger.Error(Resources.FileOpenExceptionMsg);
                            MessageBox.Show(Resources.FileOpenExceptionMsg, Resources.MessageBoxCaption,
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }

                        Process.Start(theUpdateUri.AbsoluteUri);

                        SettingsService.CheckUpdateResponse = string.Empty;
                        SaveSettings();
                        return true;
                    }
                    catch (Exception)
                    {
                        Logger.Error(Resources.FileOpenExceptionMsg);
                        MessageBox.Show(Resources.FileOpenExceptionMsg, Resources.MessageBoxCaption,
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                //The user chooses remind later
                case VersionUpdateForm.UPDATE_LATER:
                    Logger.Info("User chose to remind later.");
                    // Clearing the response stops the prompt until a later check stores a new one.
                    SettingsService.CheckUpdateResponse = string.Empty;
                    break;
                //the user chooses skip version
                case VersionUpdateForm.IGNORE_UPDATE:
                    Logger.Info(string.Format("User ignored OneNote AddIn update {0}.", theUpdateResponse.VersionId));
                    SettingsService.SkipUpdateVersion = theUpdateResponse.VersionId;
                    SettingsService.CheckUpdateResponse = string.Empty;
                    break;
            }
            SaveSettings();
            return false;
        }

        /// <summary>
        /// Use the ISettingsService property to store settings file on exit
        /// </summary>
        private void SaveSettings()
        {
            SettingsService.Save();
        }

        /// <summary>
        /// Invokes the appropriate dialog that displays update details and the buttons for opening and the browser and downloading updates
        /// </summary>
        /// <param name="aState"> The UpdateResponse and WindowHandle that are passed to the dialog</param>
        private static void GetUserInput(object aState)
        {
            // Runs on the STA thread started by DisplayProductUpdateDialog. The choice is passed
            // back through the shared state object.
            var theState = ((UIThreadStateObject) aState);
            var theWindow = new NativeWindow();
            theWindow.AssignHandle(theState.myWindowHandle);

            // make sure we dispose of dialog *after* the dialog forms has completed
            using (var theDialog = new VersionUpdateForm(theState.myUpdateResponse))
            {
                theDialog.ShowDialog(theWindow);
                theState.UserSelectedOption = theDialog.UserSelectedOption;
            } 
        }

        #region Private Methods

        /// <summary>
        /// Checks for a product update and, if one is available, stores the
        /// update response in the settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckVersionUpdateDoWork(object sender, DoWorkEventArgs e)
        {
            // we have decided to check for updates. Check with the service
            UpdateResponse theUpdateResponse = CheckForVersionUpdate();

            // there is an update available! JSON the Response
            if (theUpdateResponse != null)
            {
                Logger.Info("OneNote AddIn update available.");
                SettingsService.CheckUpdateResponse = JsonConvert.SerializeObject(theUpdateResponse);
                SaveSettings();
            }
        }

        /// <summary>
        /// Asks the service for a product update for the current version
        /// </summary>
        /// <returns>
        /// the update response if a new, not skipped update is available, otherwise null
        /// </returns>
        private UpdateResponse CheckForVersionUpdate()
        {
            // The running assembly version is the one sent to the service.
            var theVersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            // Get the update from the service (product version only check)
            UpdateResponse theUpdateResponse = NCaptureServiceProxy.FindProductUpdate("NA", theVersionNumber, "en-US", NUMBER_OF_DAYS_UNTIL_NEXT_CHECK);

            // A null result is treated as a failed request. NextCheckForUpdate is not moved, so
            // the next check tries again.
            if (theUpdateResponse == null)
            {
                // null return indicates network issue - will verify again
                Logger.Error("OneNote AddIn update check failed.");
                return null;
            }

            // Any answer from the service pushes the next check 7 days ahead. For example, a check
            // at 1 May UTC gives a next check on 8 May.
            SettingsService.NextCheckForUpdate = DateTime.UtcNow.AddDays(NUMBER_OF_DAYS_UNTIL_NEXT_CHECK);

            // check if the update skip is again the latest version
            if (string.Equals(SettingsService.SkipUpdateVersion, theUpdateResponse.VersionId))
            {
                return null;
            }

            // new version
            SettingsService.SkipUpdateVersion = string.Empty;

            // check for empty result (no description, no URL and no version means no resource on the service to check against)
            if (string.IsNullOrEmpty(theUpdateResponse.Description) && string.IsNullOrEmpty(theUpdateResponse.URL) && string.IsNullOrEmpty(theUpdateResponse.VersionId))
            {
                Logger.Info("No product update found.");
                theUpdateResponse = null;
            }

            return theUpdateResponse;
        }

        #endregion Private Methods

        internal class UIThreadStateObject
        {
            internal UpdateResponse myUpdateResponse;
            internal IntPtr myWindowHandle;
            /// <summary>
            /// NO_CHOOSE matches none of the dialog results, so it means no choice was made.
            /// </summary>
            internal int UserSelectedOption = VersionUpdateForm.NO_CHOOSE;
        }
    }
}
