using System;
using System.IO;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// Provides the settings folder under the roaming ApplicationData folder, creating the folder
    /// if needed.
    /// </summary>
    public class SettingsConfigurationService : ISettingsConfigurationService
    {
        private const string ZENMEREX_ONENOTE_FOLDER_NAME = @"ExampleVendor\NVivoAddIn\OneNote";
        public string ApplicationSettingsPath
        {
            get
            {
                // Get the roaming app data directory, and make sure we have one
                string theSettingsDir = Path.Combine(Environment.GetFolderPath(
                                                  Environment.SpecialFolder.ApplicationData), ZENMEREX_ONENOTE_FOLDER_NAME);
                // A failure to create the folder is ignored. The path is returned anyway, and the
                // save and load of the settings swallow any error that follows.
                if (!Directory.Exists(theSettingsDir))
                {
                    // We don't really care about errors if we can't create the directory 
                    // specified cause the caller will cope..
                    try
                    {
                        Directory.CreateDirectory(theSettingsDir);
                    }
                    catch
                    {
                    }
                }

                return theSettingsDir;
            }
        }
    }
}
