/*
 * Keeps the add-in's settings in memory as one serializable object and persists it with
 * DataContractSerializer to settings.dat in the folder given by the configuration service. Load
 * replaces the in-memory object only when the file is read and deserialized successfully;
 * otherwise the current values stay, including the identifier made in the constructor. Save
 * rewrites the whole file. Save, Load and CheckUpdateResponse take a shared lock, while the other
 * properties read and write without it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace ZENMEREX.OneNote.AddIn.Core
{
    public class SettingsStorageService : ISettingsService
    {
        private const string APP_SETTINGS_FILE_NAME = @"settings.dat";

        /// <summary>
        /// Holds every persisted value; Save writes it and Load replaces it as a whole, so its
        /// members decide what settings.dat contains.
        /// </summary>
        [Serializable]
        private class ApplicationSettingsDTO
        {
            //update checker data
            public string SaveLocation { get; set; }
            /// <summary>
            /// Defaults to DateTime.MinValue in a fresh object until a value is set or loaded.
            /// </summary>
            public DateTime NextCheckForUpdate { get; set; }
            public bool NextCheckForUpdateInit { get; set; }
            public string SkipUpdateVersion { get; set; }
            public string CheckUpdateResponse { get; set; }
            public Guid ClientIdentifer { get; set; }
        }

        private ApplicationSettingsDTO myApplicationSettings;
        private ISettingsConfigurationService myConfigurationService;

        /// <summary>
        /// Serializes Save, Load and CheckUpdateResponse, since the update check may run on a
        /// background worker while the UI thread reads the response.
        /// </summary>
        private readonly object myLockObject = new object();
        
        public SettingsStorageService(ISettingsConfigurationService aConfigurationService)
        {
            myConfigurationService = aConfigurationService;
            // A new identifier per instance; a later successful Load overwrites it with the stored
            // one, so it stays stable across runs only after a Save.
            myApplicationSettings = new ApplicationSettingsDTO {ClientIdentifer = Guid.NewGuid()};
        }

        public void Save()
        {
            lock (myLockObject)
            {
                try
                {
                    var theSerializer = new DataContractSerializer(typeof(ApplicationSettingsDTO));
                    // FileMode.Create truncates any existing file, and FileShare.None keeps other
                    // readers out while writing; any failure is swallowed and the in-memory
                    // settings are left unchanged.
                    using (Stream theSettingsFile = new FileStream(ApplicationSettingsFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        theSerializer.WriteObject(theSettingsFile, myApplicationSettings);
                    }
                }
                catch
                {
                    // This "can" throw exceptions if there are problem writing the settings file
                    // but not interested if its caught
                }
            }
        }

        public void Load()
        {
            lock (myLockObject)
            {
                ApplicationSettingsDTO theSettings = null;
                try
                {
                    var theSerializer = new DataContractSerializer(typeof(ApplicationSettingsDTO));
                    using (Stream theSettingsFile = new FileStream(ApplicationSettingsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        // The as cast yields null if the content is not this type, which keeps the
                        // current settings.
                        theSettings = theSerializer.ReadObject(theSettingsFile) as ApplicationSettingsDTO;
                    }
                }
                catch (Exception)
                {
                    //any exception will cause the settings to use default values.
                }

                // A missing, locked or unreadable file leaves theSettings null, so the defaults
                // stay in use.
                if (theSettings != null)
                {
                    myApplicationSettings = theSettings;
                }
            }
        }

        //update check stuff
        public DateTime NextCheckForUpdate
        {
            get { return myApplicationSettings.NextCheckForUpdate; }
            set { myApplicationSettings.NextCheckForUpdate = value; }
        }
        public bool IsNextCheckForUpdateInit
        {
            get { return myApplicationSettings.NextCheckForUpdateInit; }
            set { myApplicationSettings.NextCheckForUpdateInit = value; }
        }
        public string SkipUpdateVersion
        {
            get { return myApplicationSettings.SkipUpdateVersion; }
            set { myApplicationSettings.SkipUpdateVersion = value; }
        }
        public string CheckUpdateResponse
        {
            get
            {
                lock(myLockObject)
                {
                    return myApplicationSettings.CheckUpdateResponse;
                }
            }
            set
            {
                lock (myLockObject)
                {
                    myApplicationSettings.CheckUpdateResponse = value; 
                }
            }
        }
        public string SaveLocation
        {
            get { return myApplicationSettings.SaveLocation; }
            set { myApplicationSettings.SaveLocation = value; }
        }
        public Guid ClientIdentifer
        {
            get { return myApplicationSettings.ClientIdentifer; }
            set { myApplicationSettings.ClientIdentifer = value; }
        }
        
        // Private helper to access the local application data directory
        private string ApplicationSettingsFilePath
        {
            get 
            {
                // Recomputed on each access, so the settings folder is checked or created every
                // time.
                return Path.Combine(myConfigurationService.ApplicationSettingsPath, APP_SETTINGS_FILE_NAME);
            }
        }
    }
}
