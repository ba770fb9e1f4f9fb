/*
 * Registers and runs a COM add-in for OneNote 2007. The COM register and unregister hooks write
 * and remove the class, surrogate and add-in registry entries, and OneNote creates the class and
 * calls OnClick when its button is pressed. OnClick wraps the application object and the active
 * page id, hands them to a data controller that does the export, and reports any failure in a
 * message box owned by the OneNote window through Handle. Logging is set up lazily on the first
 * read of Logger, and a static field shares it across instances.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Microsoft.Office.Interop.OneNote;

using Microsoft.Win32;

using log4net;

using ZENMEREX.OneNote.AddIn.Utilities;

using ZENMEREX.OneNote.AddIn.Core;

namespace ZENMEREX.OneNote.AddIn
{
    /// <summary>
    /// OneNote 2007 Add-in class
    /// </summary>
    [ComVisible(true)]
    [Guid("188D4661-93A7-4F4C-B3DF-84C68F733EA6"), ProgId("ZENMEREX.OneNote.AddIn.OneNoteAddInManagerV12")]
    public class OneNoteAddInManagerV12 : IOneNoteAddIn, IWin32Window
    {
        /// <summary>
        /// Creates the OneNote application object once per add-in instance, and every click on this
        /// instance reuses it.
        /// </summary>
        public OneNoteAddInManagerV12()
        {
            // Reading Logger here also runs the one-time logging setup when no logger exists yet.
            Logger.Debug("Created instance of OneNoteAddInManagerV12");
            this.myApplication = new Microsoft.Office.Interop.OneNote.ApplicationClass();
            // The handler hands back this assembly whenever a load is requested by a name starting
            // with ZENMEREX.OneNote.AddIn.v12.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
        }

        #region OneNote callback

        /// <summary>
        /// Implementation of the OnClick event of the IOneNoteAddIn interface
        ///  </summary>
        /// <param name="anActivePageID">Parameter for the event</param>/// <returns>False if your add-in handles the event.
        /// If you return True, then OneNote will continue to chew on the click
        /// and do whatever it would've otherwise done (and so your handling of it will have no effect)</returns>
        public bool OnClick(string anActivePageID)
        {
            // Every exception, including those from the controller, is caught here so none reaches
            // OneNote, and the method returns true both on success and after a failure.
            try
            {
                Logger.Info("Export for NVivo started");
                // The zip licence is assigned on every click, before the controller does any work.
                Xceed.Zip.Licenser.LicenseKey = "YOUR-XCEED-ZIP-LICENSE-KEY";

                // The wrapper gets the shared application object and the page that was active when
                // the button was clicked.
                var application = new OneNoteApplicationV12(myApplication, anActivePageID);
                var controller = new OneNoteDataController();

                controller.Execute(application);

                Logger.Info("Export For NVivo Completed");
            }
            catch (System.Exception e)
            {
                // Logging is guarded on its own so that a failure inside the logger still lets the
                // user see the message box below.
                try
                {
                    Logger.Error("Export for NVivo threw an unhandled exception", e);
                }
                catch { }

                // An export exception that names its faulting page yields a message built from
                // that page's FullName. Any other exception, or one without a page, gets the
                // generic failure text.
                var oneNoteExportException = e as ZENMEREX.OneNote.AddIn.Core.Exceptions.OneNoteExportException;
                if (oneNoteExportException != null && oneNoteExportException.FaultingPage != null)
                {
                    string message = string.Format(Properties.Resources.OneNoteAddInManagerV12_ExportForNVivo_PageFailed, oneNoteExportException.FaultingPage.FullName);
                    // Passing this as owner makes the OneNote window, found through Handle, the
                    // parent of the box.
                    MessageBox.Show(this, message);
                }
                else
                {
                    MessageBox.Show(this, Properties.Resources.OneNoteAddInManagerV12_ExportForNVivo_Failed);
                }
            }

            return true;
        }

        /// <summary>
        /// Implementation of the OnEvent event of the IOneNoteAddIn interface
        ///  </summary>
        /// <param name="anAddInEvent">Parameter for the event</param>/// <param name="aParameter">Parameter for the event</param>/// <returns>False if your add-in handles the event.
        /// If you return True, then OneNote will continue to chew on the event
        /// and do whatever it would've otherwise done (and so your handling of it will have no effect)</returns>
        public bool OnEvent(OneNoteAddIn_Event anAddInEvent, string aParameter)
        {
            // Every event is only logged, and nothing else is done for it.
            Logger.Debug("OnEvent called");

            return true;
        }

        #endregion

        #region Private

        /// <summary>
        /// The logger lives in a static field. The first read configures logging from the file
        /// beside the assembly, and later reads from any instance reuse it. Assigning through the
        /// setter replaces it for every instance and skips that configuration.
        /// </summary>
        public ILog Logger
        {
            get
            {
                if (myLogger == null)
                {
                    LoggerConfiguration.ConfigureLogging();

                    myLogger = LogManager.GetLogger(typeof(OneNoteAddInManagerV12));
                }

                return myLogger;
            }
            set { myLogger = value; }
        }

        /// <summary>
        /// Implements IWin32Window so dialogs shown by this class are owned by the OneNote window.
        /// </summary>
        public IntPtr Handle 
        {
	        get 
	        {
                return OneNoteApplicationV12.GetOneNoteWindowHandle();
	        }
        }

        /// <summary>
        /// Only names that begin with the v12 prefix are answered with the executing assembly.
        /// Returning null for everything else leaves those loads to other handlers or to the
        /// runtime's own failure.
        /// </summary>
        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.StartsWith("ZENMEREX.OneNote.AddIn.v12"))
            {
                return Assembly.GetExecutingAssembly();
            }

            return null;
        }

        /// <summary>
        /// Runs during COM registration. It writes the class id under both HKEY_CLASSES_ROOT and
        /// HKEY_LOCAL_MACHINE\Software\Classes, links each CLSID key to an AppID key with the same
        /// id, and then adds the OneNote add-in entry. Each parent key that cannot be opened is
        /// skipped without error.
        /// </summary>
        [ComRegisterFunction]
        public static void Register(Type aType)
        {
            RegistryKey appId = Registry.ClassesRoot.OpenSubKey("AppId", true);
            if (appId != null)
            {
                RegistryKey subkey = appId.CreateSubKey(ONENOTE_ADDIN_APP_ID);
                if (subkey != null)
                {
                    // An empty DllSurrogate value tells COM to load this in-process server into
                    // the default surrogate process.
                    subkey.SetValue("DllSurrogate", "");
                    subkey.Close();
                }
                appId.Close();
            }

            RegistryKey classId = Registry.ClassesRoot.OpenSubKey("CLSID", true);
            if (classId != null)
            {
                RegistryKey subkey = classId.CreateSubKey(ONENOTE_ADDIN_APP_ID);
                if (subkey != null)
                {
                    subkey.SetValue("AppId", ONENOTE_ADDIN_APP_ID);
                    subkey.Close();
                }
                classId.Close();
            }

            RegistryKey localAppId = Registry.LocalMachine.OpenSubKey(@"Software\Classes\AppID", true);
            if (localAppId != null)
            {
                RegistryKey subkey = localAppId.CreateSubKey(ONENOTE_ADDIN_APP_ID);
                if (subkey != null)
                {
                    subkey.SetValue("DllSurrogate", "");
                    subkey.Close();
                }
                localAppId.Close();
            }

            RegistryKey localClassId = Registry.LocalMachine.OpenSubKey(@"Software\Classes\CLSID", true);
            if (localClassId != null)
            {
                RegistryKey subkey = localClassId.CreateSubKey(ONENOTE_ADDIN_APP_ID);
                if (subkey != null)
                {
                    subkey.SetValue("AppId", ONENOTE_ADDIN_APP_ID);
                    subkey.Close();
                }
                localClassId.Close();
            }

            // The add-ins key is opened for writing, or created when it is absent.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(ADDIN_PATH, true) ??
                              Registry.LocalMachine.CreateSubKey(ADDIN_PATH);

            if (key != null)
            {
                RegistryKey subkey = key.CreateSubKey(PROG_ID);
                string currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                if (!string.IsNullOrEmpty(currentDir))
                {
                    if (subkey != null)
                    {
                        // These values give OneNote the display name, the class to create, the
                        // button caption and the icon. The icon path is Resources\Icon.bmp beside
                        // the installed assembly.
                        subkey.SetValue("Name", Properties.Resources.OptionsProductName);
                        subkey.SetValue("CLSID", ONENOTE_ADDIN_APP_ID);
                        subkey.SetValue("ButtonText", Properties.Resources.ExportButtonText);
                        subkey.SetValue("IconPath", Path.Combine(currentDir, @"Resources\Icon.bmp"));
                        subkey.SetValue("CommandBar", 0);
                        subkey.Close();
                    }
                    key.Close();
                }
            }
        }

        /// <summary>
        /// Removes the keys written by Register, in the order shown, inside a single try block. The
        /// first deletion that throws, for example on a missing key, skips the ones after it. The
        /// exception is swallowed, so unregistration itself never fails.
        /// </summary>
        [ComUnregisterFunction]
        public static void Unregister(Type aType)
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Microsoft\Office\12.0\OneNote\AddIns\ZENMEREX.OneNote.AddIn.OneNoteAddInManagerV12");
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\CLSID\{188D4661-93A7-4F4C-B3DF-84C68F733EA6}");
                Registry.LocalMachine.DeleteSubKeyTree(@"Software\Classes\AppID\{188D4661-93A7-4F4C-B3DF-84C68F733EA6}");
                Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{188D4661-93A7-4F4C-B3DF-84C68F733EA6}");
                Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\{188D4661-93A7-4F4C-B3DF-84C68F733EA6}");
            }
            catch { }
        }

        /// <summary>
        /// Used both as the CLSID and as the AppID key name, and it must match the Guid attribute
        /// on the class.
        /// </summary>
        private const string ONENOTE_ADDIN_APP_ID = "{188D4661-93A7-4F4C-B3DF-84C68F733EA6}";
        private const string PROG_ID = "ZENMEREX.OneNote.AddIn.OneNoteAddInManagerV12";
        private const string ADDIN_PATH = @"Software\Microsoft\Office\12.0\OneNote\AddIns";

        /// <summary>
        /// Static, so every instance of the add-in shares one logger.
        /// </summary>
        private static ILog myLogger; 
        private readonly Microsoft.Office.Interop.OneNote.Application myApplication;

        #endregion

    }
}
