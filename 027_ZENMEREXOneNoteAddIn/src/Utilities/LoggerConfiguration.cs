/*
 * Loads log4net settings from LogConfiguration.xml beside the add-in assembly. It then points the
 * first rolling file appender at a folder under the user's local application data. It stops
 * without further changes when the assembly folder, the target folder or the log file name cannot
 * be obtained.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Config;

namespace ZENMEREX.OneNote.AddIn.Utilities
{
    /// <summary>
    /// Handles configuration of logging to a file.
    /// </summary>
    public class LoggerConfiguration
    {

        #region Internal Methods

        /// <summary>
        /// Configures the logging.
        /// </summary>
        internal static void ConfigureLogging()
        {
            // With no assembly folder there is nowhere to look for the file, so logging stays
            // unconfigured.
            string currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(currentDir))
            {
                return;
            }

            string logConfigurationAddress = Path.Combine(currentDir, "LogConfiguration.xml");
            FileInfo configFile = new FileInfo(logConfigurationAddress);

            // Configure applies the file's settings and creates the appenders that are moved
            // below.
            XmlConfigurator.Configure(configFile);

            Hierarchy hierarchy = (Hierarchy)LogManager.GetRepository();
            // Only the first rolling file appender is moved. Its configured folder is dropped and
            // its file name is kept, e.g. "logs\addin.log" becomes
            // "<LocalApplicationData>\ZENMEREX_International\addin.log".
            var fileAppender = hierarchy.GetAppenders().OfType<RollingFileAppender>().FirstOrDefault();
            if (fileAppender != null)
            {
                // The target folder is created on demand. If creating it fails with an I/O or
                // access error, the appender keeps the path from the configuration file.
                var appDataPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                                                         LoggerConfiguration.COMPANY_APP_DATA_FOLDER_NAME);
                try
                {
                    if (!System.IO.Directory.Exists(appDataPath))
                    {
                        System.IO.Directory.CreateDirectory(appDataPath);
                    }
                }
                catch (System.IO.IOException) { return; }
                catch (UnauthorizedAccessException) { return; }

                // An appender with no file name has nothing to move, so it is left as configured.
                string logFileName = System.IO.Path.GetFileName(fileAppender.File);
                if (string.IsNullOrEmpty(logFileName))
                {
                    return;
                }
                appDataPath = System.IO.Path.Combine(appDataPath, logFileName);
                fileAppender.File = appDataPath;
                // ActivateOptions makes the appender take up the new File value, so logging
                // continues at the new path.
                fileAppender.ActivateOptions();
            }
        }
        #endregion

        #region Private

        private const string COMPANY_APP_DATA_FOLDER_NAME = "ZENMEREX_International";

        #endregion
    }
}
