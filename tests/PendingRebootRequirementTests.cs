/*
 * Runs the pending-reboot program twice against Mono's registry, first without and then with the
 * reboot-required key, and checks its exit code and printed value each time.
 */
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class PendingRebootRequirementTests
    {
        const string Key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";

        [Fact]
        public void ReportsARestartOnlyWhileTheKeyExists()
        {
            // Passing false makes the delete a no-op when the key is already absent.
            Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            var run = ProgramRunner.Run("ZENMEREX.Tools.PendingRebootRequirement");
            Assert.Equal((0, "0"), (run.ExitCode, run.Output.Trim()));

            Registry.LocalMachine.CreateSubKey(Key).Close();
            try
            {
                run = ProgramRunner.Run("ZENMEREX.Tools.PendingRebootRequirement");
                // 3010 & 0xFF is 194, so 194 is the exit code expected while the key exists.
                Assert.Equal((3010 & 0xFF, "3010"), (run.ExitCode, run.Output.Trim())); // a process exit code keeps its low byte here
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(Key, false);
            }
        }
    }
}
