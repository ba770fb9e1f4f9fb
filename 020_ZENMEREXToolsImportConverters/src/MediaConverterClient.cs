/*
 * Runs an external media converter executable as a child process and returns its exit code,
 * through a shared instance that is created on first use and can be replaced.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ZENMEREX.Tools.ImportConverters
{
    public class MediaConverterClient : IMediaConverterClient
    {
        #region Constructors

        private MediaConverterClient() { }

        #endregion

        #region Methods
        private const string CONVERTER_SUBPATH = "Converters\\MediaConverter\\ZENMEREX.Tools.MediaConverter.exe";

        /// <summary>
        /// Passes the source and destination as two quoted arguments and waits up to aWaitTimeout
        /// milliseconds; the default of -1 waits indefinitely. A timeout and any exception, such as
        /// a missing executable, both return -1, so a caller cannot tell them apart from the tool
        /// itself exiting with -1.
        /// </summary>
        public int Convert(string aSourcePath, string aDestinationPath, int aWaitTimeout=-1)
        {
            try
            {
                using (Process aConvertProcess = new Process())
                {
	                aConvertProcess.StartInfo.FileName = ConverterPath;
	                aConvertProcess.StartInfo.Arguments = string.Format("\"{0}\" \"{1}\"", aSourcePath, aDestinationPath);
	                aConvertProcess.StartInfo.CreateNoWindow = true;
	                aConvertProcess.StartInfo.UseShellExecute = false;
	                aConvertProcess.Start();
                    aConvertProcess.WaitForExit(aWaitTimeout);

                    if(!aConvertProcess.HasExited)
                    {
                        return -1; // Time Out
                    }

	                return aConvertProcess.ExitCode;
                }
            }
            catch
            {
                return -1; // Failed
            }
        }

        #endregion

        #region Singleton

        private static IMediaConverterClient myInstance;

        public static IMediaConverterClient Instance
        {
            get
            {
                if (myInstance == null)
                {
                    myInstance = new MediaConverterClient();
                }
                return myInstance;
            }
            // Any IMediaConverterClient can replace the instance, and assigning null makes the
            // next get create a new MediaConverterClient.
            set { myInstance = value;  }
        }

        private string ConverterPath
        {
            get
            {
                // Resolved next to the running application's executable each time it is read.
                return System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, CONVERTER_SUBPATH);
            }
        }
        #endregion
    }
}
