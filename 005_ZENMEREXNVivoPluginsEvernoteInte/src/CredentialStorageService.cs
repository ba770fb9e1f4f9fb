/*
 * Caches one set of Evernote credentials in memory and persists them to a file under the user's
 * roaming application data folder. Save wraps the cached credentials in the nested DTO, whose
 * constructor has EncryptionService protect them, and then writes the resulting bytes. Load reads
 * the file back, wraps the raw bytes in the DTO and asks it to unprotect them. The Credentials
 * getter loads lazily whenever the cache is null, and DeleteCredentials clears both the cache and
 * the file. File and directory errors are swallowed, so a missing or unreadable file leaves the
 * credentials null.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using ZENMEREX.NVivo.Plugins.Evernote.Interface.Core.Interfaces;

namespace ZENMEREX.NVivo.Plugins.Evernote.Interface.Core
{
    public class CredentialStorageService : ICredentialStorageService
    {
        /// <summary>
        /// Holds credentials only in protected form. The first constructor encrypts right away, the
        /// second adopts bytes already read from disk, and ToCredentials decrypts on each call,
        /// returning null when decryption or parsing fails.
        /// </summary>
        [Serializable]
        private class EvernoteCredentialsDto
        {
            #region public methods

            /// <summary>
            /// Initializes a new instance of the EvernoteCredentialsDto class.
            /// </summary>
            /// <param name="aEvernoteCredentialsToCopy"></param>
            public EvernoteCredentialsDto(IEvernoteCredentials aEvernoteCredentialsToCopy)
            {
                myProtectedCredentials = EncryptionService.Instance.ProtectEvernoteCredentials(aEvernoteCredentialsToCopy);
            }

            /// <summary>
            /// Initializes a new instance of the EvernoteCredentialsDto class from already protected data.
            /// </summary>
            public EvernoteCredentialsDto(byte[] aProtectedCredentials)
            {
                myProtectedCredentials = aProtectedCredentials;
            }

            public IEvernoteCredentials ToCredentials()
            {
                return EncryptionService.Instance.UnprotectEvernoteCredentials(myProtectedCredentials);
            }

            public byte[] ProtectedCredentials
            {
                get { return myProtectedCredentials; }
            }

            #endregion
           
            #region private fields

            private readonly byte[] myProtectedCredentials;

            #endregion
        }

        #region private fields

        /// <summary>
        /// Cached credentials; null means nothing has been loaded or nothing is stored, and in
        /// either case the Credentials getter tries Load again.
        /// </summary>
        private IEvernoteCredentials myCredentials;
        private static ICredentialStorageService myInstance;
        private const string CREDENTIAL_FILE = "ecd.dat";
       
        /// <summary>
        /// The name of the subfolder where the plugin writes data in the user profile 
        /// </summary>
        private const string ZENMEREX_EVERNOTE_FOLDER_NAME = "ZENMEREX_International\\Evernote";

        #endregion

        #region public methods

        /// <summary>
        /// Load the stored credentials.
        /// </summary>
        public void Load()
        {
            EvernoteCredentialsDto creds = null;
           
            try
            {
                // FileMode.Open throws when the file does not exist; the catch below turns that
                // into an early return that leaves the cache unchanged.
                using (Stream s = new FileStream(CredentialFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var ms = new MemoryStream();
                    s.CopyTo(ms);
                    creds = new EvernoteCredentialsDto(ms.ToArray());
                }
            }
            catch
            {
            }

            if (creds == null)
            {
                return;
            }

            // A file that exists but cannot be unprotected, for example one protected under
            // another Windows user, yields null here and overwrites any cached value.
            myCredentials = creds.ToCredentials();
        }

        /// <summary>
        /// Removes stored credentials in the cache and delete the credential file
        /// </summary>
        public void DeleteCredentials()
        {
            // The cache is cleared first so the credentials are gone from memory even if deleting
            // the file below fails.
            myCredentials = null;

            if (File.Exists(CredentialFilePath))
            {
                try
                {
                    File.Delete(CredentialFilePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Write the EvernoteCredentials instance to a file.
        /// </summary>
        public void Save()
        {
            // When myCredentials is null the DTO still holds protected bytes that encode only a
            // false presence flag, so Save records an empty state rather than skipping the write.
            EvernoteCredentialsDto dto = new EvernoteCredentialsDto(myCredentials);

            try
            {
                // FileMode.Create truncates any existing file before anything is written, so when
                // protection failed and data is null the file is left empty.
                using (Stream s = new FileStream(CredentialFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    byte[] data = dto.ProtectedCredentials;
                    if (data != null)
                    {
                        s.Write(data, 0, data.Length);
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Gets the EvernoteCredentials instance stored in the user's credential file (in the Windows profile)
        /// </summary>
        public IEvernoteCredentials Credentials
        {
            get
            {
                // Each get re-reads the file while the cache is null, so when no credentials are
                // stored every access touches the disk.
                if (myCredentials == null)
                {
                    Load();
                }

                return myCredentials;
            }

            set
            {
                myCredentials = value;
            }
        }
       
        /// <summary>
        /// Singleton access
        /// </summary>
        public static ICredentialStorageService Instance
        {
            get
            {
                // Created lazily on first access and shared afterwards by every caller of
                // Instance.
                if (myInstance == null)
                {
                    myInstance = new CredentialStorageService();
                }

                return myInstance;
            }
        }

        #endregion

        #region private properties

        private string CredentialFilePath
        {
            get
            {
                // The path is resolved afresh on every access. A failed directory creation is
                // ignored here and shows up only when the file is opened, where the callers' catch
                // blocks absorb it.
                var folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), CredentialStorageService.ZENMEREX_EVERNOTE_FOLDER_NAME);
                if (!Directory.Exists(folderPath))
                {
                    try
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    catch
                    {
                    }
                }
                
                return Path.Combine(folderPath, CREDENTIAL_FILE);
            }
        }
        #endregion
    }
}
