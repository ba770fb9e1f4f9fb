using System;
using System.Globalization;
using System.IO;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using NLog;

namespace ZENMEREX.Tools.SQLRepair.Business.Helpers
{
    /// <summary>
    /// <para>Description: All of the service calls that can be used in either the install or uninstall process.</para>
    /// </summary>
    internal class InstallHelper
    {
        #region Variables
        private static readonly Logger myLogger = LogManager.GetCurrentClassLogger();
        #region ExitCodes
        /// <summary>
        /// No error in exit code
        /// </summary>
        public const int NoErrorsFound = 0;

        /// <summary>
        /// If the user should reboot their computer the exit code will be 3010
        /// </summary>
        public const int ExitCodeReboot = 3010;

        /// <summary>
        /// If the installer was unable to determine the status of the computer the exit code will be -1
        /// </summary>
        public const int RequirementsError = -1;

        /// <summary>
        /// If the user's program files directory has been compressed the exit code will be 3015
        /// </summary>
        public const int CompressedFolderExists = 3015;

        /// <summary>
        /// If the user's login name matches the machine name the exit code will be 3016
        /// </summary>
        public const int MachinenameUsernameMatch = 3016;

        /// <summary>
        /// If the user doesn't have the privileges needed to install SQL the exit code will be 3017
        /// </summary>
        public const int NoGroupPolicyPrivileges = 3017;

        /// <summary>
        /// Returned when data files of the earlier instance are found.
        /// </summary>
        public const int PreviousInstanceExists = 3018;
        #endregion ExitCodes

        /// <summary>
        /// The registry key that holds the alert when the user needs to reboot their
        /// computer due to Windows updates
        /// </summary>
        private const string WUREQUIREREBOOT_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";
        #endregion Variables

        #region Public Setters
        /// <summary>
        /// Checks to see if the current user is an admin
        /// </summary>
        /// <returns>True if user is an admin</returns>
        public static bool IsAdmin()
        {
            var isAdmin = false;
            var winId = WindowsIdentity.GetCurrent();

            if (winId != null)
            {
                isAdmin = new WindowsPrincipal(winId).IsInRole(WindowsBuiltInRole.Administrator);
            }

            if (!isAdmin)
            {
                myLogger.Info("Not an admin");
            }

            return isAdmin;
        }

        /// <summary>
        /// Checks to see if the user's login name matches the computer machine name
        /// </summary>
        /// <returns>True if the login name matches the machine name</returns>
        public static bool LoginNameCheck()
        {
            // The names are compared without regard to case, and a match blocks the install with
            // MachinenameUsernameMatch.
            var userName = Environment.UserName.ToString(CultureInfo.InvariantCulture);
            var machineName = Environment.MachineName.ToString(CultureInfo.InvariantCulture);

            myLogger.Info("Machine Name {0} - Login Name {1}", machineName, userName);

            return string.Compare(userName, machineName, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) == 0;
        }

        /// <summary>
        /// Checks to see if the user is required to restart their computer before installing
        /// </summary>
        /// <returns>The exit code; reboot code if a reboot is required</returns>
        public static int RebootPendingCheck()
        {
            try
            {
                // Also sets the process exit code as a side effect. The presence of the
                // RebootRequired key alone signals that a reboot is pending.
                Environment.ExitCode = Registry.LocalMachine.OpenSubKey(WUREQUIREREBOOT_KEY) == null
                                           ? NoErrorsFound
                                           : ExitCodeReboot;
            }
            catch
            {
                // If the key cannot be read, the result is RequirementsError rather than a guess.
                Environment.ExitCode = RequirementsError;
            }

            return Environment.ExitCode;
        }

        /// <summary>
        /// Checks to see if the Program Files directory is compressed
        /// </summary>
        /// <returns>True if folder is compressed</returns>
        public static bool ExistingAndCompressedCheck()
        {
            // Walks up to the nearest existing folder, so a missing SQL Server folder is judged by
            // its parent.
            var path = ExistingFilePathCheck(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Microsoft SQL Server");
            var folderIsCompressed = IsFolderCompressed(path);

            myLogger.Info("Folder Compressed ({0}) - {1}", folderIsCompressed, path);

            // On 64-bit systems the x86 Program Files folder is checked only when the native one
            // is not compressed.
            if (!folderIsCompressed && NativeHelper.IsNative64)
            {
                var path64Bit = ExistingFilePathCheck(Environment.GetEnvironmentVariable("ProgramFiles(x86)") + @"\Microsoft SQL Server");
                folderIsCompressed = IsFolderCompressed(path64Bit);
                myLogger.Info("Folder Compressed ({0}) - {1}", folderIsCompressed, path64Bit);
            }

            return folderIsCompressed;
        }

        /// <summary>
        /// Checks to see if the folder is compressed.
        /// </summary>
        /// <param name="fullFilePath">Full path to the file</param>
        /// <returns>True if the file is compressed</returns>
        public static bool IsFolderCompressed(string fullFilePath)
        {
            var folderInfo = new DirectoryInfo(fullFilePath);

            // Tests only the Compressed attribute of the folder itself, not the files inside it.
            return (folderInfo.Attributes & FileAttributes.Compressed) == FileAttributes.Compressed;
        }

        /// <summary>
        /// Checks to see if the current user has the privileges needed to install SQL
        /// </summary>
        /// <returns></returns>
        public static int PrivilegesRequiredCheck()
        {
            if (Services.SqlPermissionService.HasEnoughTokenPrivileges())
            {
                return NoErrorsFound;
            }

            return NoGroupPolicyPrivileges;
        }

        public static bool AllPreviousInstancesExistsCheck()
        {
            // The instance counts as existing only if its DATA folder holds at least one .mdf
            // file.
            var allInstancesExist =
                InstanceFilesExist(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                                   @"\Microsoft SQL Server\MSSQL10_50.QSRNVIVO10\MSSQL\DATA");

            if (!allInstancesExist && NativeHelper.IsNative64)
            {
                return
                    InstanceFilesExist(Environment.GetEnvironmentVariable("ProgramFiles(x86)") +
                                       @"\Microsoft SQL Server\MSSQL10_50.QSRNVIVO10\MSSQL\DATA");
            }

            return allInstancesExist;
        }
        #endregion Public Setters

        #region Private Setters
        /// <summary>
        /// Checks to see if the file path exists and returns the next most appropriate
        /// file path if the path does not exist.
        /// </summary>
        /// <param name="filePath">Full path to the file</param>
        /// <returns>Full file path that exists</returns>
        private static string ExistingFilePathCheck(string filePath)
        {
            var dir = new DirectoryInfo(filePath);

            if (!dir.Exists)
            {
                // Strips the last path segment and retries. For example, "C:\A\B" becomes "C:\A\",
                // and then "C:\A\" becomes "C:\".
                filePath = ExistingFilePathCheck(Regex.Replace(filePath, @"[^\\]+\\?$", "", RegexOptions.IgnoreCase));
            }

            return filePath;
        }

        private static bool InstanceFilesExist(string instanceLocation)
        {
            var dir = new DirectoryInfo(instanceLocation);

            return dir.Exists && dir.GetFiles("*.mdf").Length > 0;
        }
        #endregion Private Setters
    }
}
