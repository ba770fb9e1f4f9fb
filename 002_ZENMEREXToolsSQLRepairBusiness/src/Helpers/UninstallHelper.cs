using System.Diagnostics;
using System.Text;
using NLog;
using IO = System.IO;

namespace ZENMEREX.Tools.SQLRepair.Business.Helpers
{
    public class UninstallHelper
    {
        #region Variables
        private const string LOCALDB_EXPRESS_2012_X64 = "{6C026A91-640F-4A23-8B68-05D589CC6F18}";
        private const string LOCALDB_EXPRESS_2014_X64 = "{AB8DE9BA-19E1-446A-BCFA-6B3DA9751E21}";
        private const string LOCALDB_EXPRESS_2014_X86 = "{4A1DEB7A-341B-453E-A3AF-7EA9902F9711}";

        /// <summary>
        /// Checked in this order. Uninstalling stops at the first failure, so later products are
        /// not attempted.
        /// </summary>
        public static readonly string[] LOCALDB_GUIDS =
        {
            LOCALDB_EXPRESS_2012_X64,
            LOCALDB_EXPRESS_2014_X64,
            LOCALDB_EXPRESS_2014_X86
        };

        private static readonly Logger myLogger = LogManager.GetCurrentClassLogger();
        #endregion Variables

        #region Public Accessors
        /// <summary>
        /// Uninstalls LocalDB
        /// </summary>
        /// <returns>False if the uninstallation failed</returns>
        public static bool UninstallLocalDb()
        {
            myLogger.Info("Uninstalling LocalDb");
            foreach (var localDbGuid in LOCALDB_GUIDS)
            {
                // Only installed products are passed to msiexec, and any nonzero exit code counts
                // as a failure.
                if (GuidIsInstalled(localDbGuid) && (LaunchProcess("msiexec.exe", "/passive /x" + localDbGuid) != 0))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Search the computer for a certain GUID
        /// </summary>
        /// <param name="guid">Guid to search for</param>
        /// <returns>True if is installed, false otherwise.</returns>
        public static bool GuidIsInstalled(string guid)
        {
            var len = 512;
            var val = new StringBuilder(len);
            // MsiGetProductInfo returns 0 on success, so being able to read InstallDate means the
            // product is registered.
            return (NativeHelper.MsiGetProductInfo(guid, "InstallDate", val, ref len) == 0);
        }
        #endregion Public Accessors

        #region Private Accessors
        /// <summary>
        /// Launches the given .exe file with the specified argument
        /// </summary>
        /// <param name="aFileName">The .exe file to run</param>
        /// <param name="anArgument">The arguments for the .exe</param>
        /// <returns>The exit code for the process</returns>
        private static int LaunchProcess(string aFileName, string anArgument)
        {
            // Runs without a shell and blocks until the process exits.
            var process = new Process { StartInfo = new ProcessStartInfo(aFileName, anArgument) { UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden } };

            process.Start();
            process.WaitForExit();

            return process.ExitCode;
        }
        #endregion Private Accessors
    }
}
