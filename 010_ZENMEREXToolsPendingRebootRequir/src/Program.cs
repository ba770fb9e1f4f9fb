/*
 * Checks whether a reboot is pending by looking for a registry key under the local machine hive.
 * The exit code is set to 3010 if the key exists, 0 if not, and -1 on any error, then printed.
 */
using System;
using Microsoft.Win32;

namespace ZENMEREX.Tools.PendingRebootRequirement
{
    #region class Program
    class Program
    {
        #region Constents

        const string WUREQUIREREBOOT_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";
        const Int32 EXIT_CODE_SUCCESS = 0;
        const Int32 EXIT_CODE_REBOOT = 3010;
        const Int32 EXIT_CODE_FAILED = -1;

        #endregion

        #region void Main()

        static void Main()
        {
            try
            {
                // OpenSubKey returns null when the key is absent, so only the key's existence is
                // tested and none of its values are read.
                RegistryKey regKeyPending = Registry.LocalMachine.OpenSubKey(WUREQUIREREBOOT_KEY);
                Environment.ExitCode = regKeyPending != null ? EXIT_CODE_REBOOT : EXIT_CODE_SUCCESS;
            }
            catch (Exception)
            {
                // Any exception ends here with the failure code rather than an unhandled crash.
                Environment.ExitCode = EXIT_CODE_FAILED;
            }

            Console.WriteLine(Environment.ExitCode);
        }

        #endregion
    }
    #endregion
}
