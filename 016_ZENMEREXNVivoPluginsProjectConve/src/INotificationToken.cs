using System;
using System.ComponentModel;

namespace ZENMEREX.NVivo.Plugins.ProjectConverter.Interface
{
    public interface INotificationToken
    {
        /// <summary>
        /// Whether the operation is cancelling
        /// </summary>
        Boolean CancellationPending { set; get; }

        /// <summary>
        /// Error code
        /// </summary>
        ReturnCodeEnum ErrorCode { set; get; }

        /// <summary>
        /// Set progress on the progress bar
        /// </summary>
        /// <param name="aTotal">total progress bar length</param>
        /// <param name="aLabel">current label hint</param>
        void SetProgress(int aTotal, string aLabel);

        /// <summary>
        /// Set progress bar percentage
        /// </summary>
        /// <param name="aPercentage">progress percentage</param>
        void SetProgress(int aPercentage);

        /// <summary>
        /// Notify the controller to cancel convert operation
        /// </summary>
        void CancelConversion();
    }

    /// <summary>
    /// Wraps a BackgroundWorker that must not be null, because every progress and cancel call goes
    /// through it.
    /// </summary>
    public class NotificationToken : INotificationToken
    {
        BackgroundWorker myBackgroundWorker;
        ReturnCodeEnum myErrorCode;
        /// <summary>
        /// Separate from the worker's own CancellationPending, so a setter-based cancel never
        /// reaches the worker.
        /// </summary>
        bool myIsCancelling;

        public NotificationToken(BackgroundWorker aBackgroundWorker)
        {
            myBackgroundWorker = aBackgroundWorker;
        }

        #region INotificationToken Members

        public Boolean CancellationPending
        {
            set { myIsCancelling = value; }
            get { return myIsCancelling; }
        }

        public ReturnCodeEnum ErrorCode
        {
            set { myErrorCode = value; }
            get { return myErrorCode; }
        }

        public void SetProgress(int aTotal, string aLabel)
        {
            // ReportProgress throws unless the worker has WorkerReportsProgress set; aTotal is
            // passed as the percentage.
            myBackgroundWorker.ReportProgress(aTotal, aLabel);
        }

        public void SetProgress(int aPercentage)
        {
            myBackgroundWorker.ReportProgress(aPercentage);
        }

        public void CancelConversion()
        {
            // The flag is set before CancelAsync, which throws unless WorkerSupportsCancellation
            // is set, so the token reads as cancelling even then.
            myIsCancelling = true;
            myBackgroundWorker.CancelAsync();
        }

        #endregion
    }
}
