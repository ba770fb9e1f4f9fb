/*
 * Implements INotificationToken over a BackgroundWorker: cancellation checks and progress reports
 * go to the wrapped worker, while the status and error members are plain properties. Both
 * constructors start the token at ErrorCode Success with an empty ErrorMessage.
 */
using System;
using System.ComponentModel;
using System.Net;
using ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.DTO;
using ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core.Interfaces;

namespace ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core
{
    public class NotificationToken : INotificationToken
    {
        /// <summary>
        /// Set only by the constructor that takes a worker; CancellationPending and ReportProgress
        /// both read it.
        /// </summary>
        private BackgroundWorker myBackgroundWorker;

        public bool CancellationPending
        {
            get
            {
                // Turns true once CancelAsync has been called on the worker, so long loops can
                // poll it and stop early.
                return myBackgroundWorker.CancellationPending;
            }
        }

        public SurveyMonkeyApiError ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public AuthenticationStatus AuthenticationStatus { get; set; }
        public Restriction[] Restrictions { get; set; }

        public NotificationToken(BackgroundWorker aBackgroundWorker)
        {
            this.ErrorCode = SurveyMonkeyApiError.Success;
            this.ErrorMessage = String.Empty;
            this.myBackgroundWorker = aBackgroundWorker;
        }

        public NotificationToken()
        {
            this.ErrorCode = SurveyMonkeyApiError.Success;
            this.ErrorMessage = String.Empty;
        }

        public void ReportProgress(int aPercentComplete, int aTotalRows)
        {
            // Passes aTotalRows as the worker's user state, so a ProgressChanged handler reads it
            // from UserState. The worker must have WorkerReportsProgress set, or this call throws
            // InvalidOperationException.
            this.myBackgroundWorker.ReportProgress(aPercentComplete, aTotalRows);
        }
    }
}
