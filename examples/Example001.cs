/*
 * Drives a NotificationToken by hand through a 1000000-byte upload sent in 250000-byte steps. Once
 * the cancel flag is set, the loop reports completion with the argument true and stops.
 */
using System;
using ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core;
using ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core.Interfaces;

namespace Examples
{
    // 001: a transcription upload reports its progress through the token until the user cancels.
    static class Example001
    {
        public static int Run(string[] args)
        {
            INotificationToken token = new NotificationToken();
            token.ProgressChanged += (s, e) =>
                Console.WriteLine("sent {0} of {1} bytes, {2} left", e.BytesSent, e.TotalBytesToSend, e.TimeRemaining);
            token.ProgressCompleted += (s, e) => Console.WriteLine("completed, failure: {0}", e.HasFailure);

            Guid source = Guid.NewGuid();
            const long total = 1000000;
            // sent takes the values 0, 250000, 500000 and 750000. At 750000 the flag is set before
            // the check, so three progress events print and no progress is reported for 750000.
            for (long sent = 0; sent <= total; sent += 250000)
            {
                if (sent == 750000)
                {
                    token.IsCancelled = true;   // the user presses Cancel
                }
                if (token.IsCancelled)
                {
                    token.OnProgressCompleted(new UploadCompletedEventArgs(true));
                    break;
                }
                token.OnProgressChanged(new UploadProgressChangedEventArgs(sent, total, 50000, source));
            }
            return 0;
        }
    }
}
