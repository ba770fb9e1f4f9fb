/*
 * Holds a fixed snapshot of one upload's progress, keyed by source id, and estimates the time left
 * from the remaining bytes and the given speed.
 */
using System;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core
{
    public class UploadProgressChangedEventArgs : EventArgs
    {
        private readonly long myBytesSent;
        private readonly long myTotalBytesToSend;
        private readonly double mySpeed;
        private readonly Guid mySourceId;

        public UploadProgressChangedEventArgs(long aBytesSent, long aTotalBytesToSend, double aSpeed, Guid aSourceId)
        {
            myBytesSent = aBytesSent;
            myTotalBytesToSend = aTotalBytesToSend;
            mySpeed = aSpeed;
            mySourceId = aSourceId;
        }

        public long BytesSent
        {
            get { return myBytesSent; }
        }

        public long TotalBytesToSend
        {
            get { return myTotalBytesToSend; }
        }

        public double Speed
        {
            get { return mySpeed; }
        }

        public TimeSpan TimeRemaining
        {
            get
            {
                // Remaining bytes are divided by speed and cut to whole seconds, with a zero speed
                // treated as 1 to avoid dividing by zero. For example, 5,000,000 of 8,000,000
                // bytes sent at a speed of 100,000 gives 30 seconds.
                return new TimeSpan(0, 0, (int)((TotalBytesToSend - myBytesSent) / (mySpeed == 0 ? 1 : mySpeed)));
            }
        }

        public Guid SourceId
        {
            get
            {
                return mySourceId;
            }
        }
    }
}
