using System;
using System.Diagnostics;
using System.IO;

// The tests start programs, change Mono's registry and open forms: run them one at a time, as concurrent
// process starts and registry writes under Mono hang now and then.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts one of the suite's programs as its user does: `MONO_IOMAP=all mono <exe> <args>`.
    static class ProgramRunner
    {
        public static string Exe(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".exe");

        public static (int ExitCode, string Output) Run(string exeName, params string[] args)
        {
            var info = new ProcessStartInfo("mono")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            info.Arguments = "\"" + Exe(exeName) + "\"";
            foreach (string arg in args)
                info.Arguments += " \"" + arg + "\"";
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // A program's online call goes to a proxy port on this machine where nothing listens, so an
            // outside address is not even looked up.
            info.EnvironmentVariables["http_proxy"] = info.EnvironmentVariables["https_proxy"] = "http://127.0.0.1:9";
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.StandardError.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }
    }
}
