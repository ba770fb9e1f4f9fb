/*
 * Defines what a TranscribeMe session offers: login, status and info lookup, pricing, upload,
 * transcript download and the dialogs used for ordering. Most calls return a bool for success,
 * give other results through out parameters, and report errors and progress through the supplied
 * notification token.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core.Interfaces
{
    public interface ITranscribeMeSession
    {
        bool InitializeSession(string aUserName, string aPassword, INotificationToken aNotificationToken);

        bool CheckStatus(Guid aRecordingId, out TranscriptionStatus aRecordingInfoStatus, INotificationToken aNotificationToken);

        bool GetSimpleRecordingInfo(Guid aRecordingId, out SimpleRecordingInfo aRecordingInfo, INotificationToken aNotificationToken);

        /// <summary>
        /// The promo code defaults to empty; the array overload below takes several recordings in
        /// one call.
        /// </summary>
        void UploadContent(Recording aRecording, INotificationToken aNotificationToken, string aLicenseKey, string aPromoCode = "");

        void UploadContent(Recording[] aRecordings, INotificationToken aNotificationToken, string aLicenseKey, string aPromoCode = "");

        bool CalculatePrice(Recording[] aRecordings, out decimal aResult, INotificationToken aNotificationToken, string aPromoCode = "");

        bool ShowLoginDialog();

        bool ShowOrderDialog(List<Recording> aRecordingList);

        bool ShowConfirmationDialog(bool isUnsavedChanges);

        /// <summary>
        /// Returns through the out map which source ids were paired with which recording ids; the
        /// exporter and heartbeat checker are passed in for the dialog to call.
        /// </summary>
        bool ShowUploadDialog(List<Recording> aRecordingList, Dictionary<Guid, string> aRecordingIdToFormatMap, IMediaExporter aMediaExporter, out Dictionary<Guid, Guid> aSourceIdToRecordingIdMap,
            string aLicenseKey, IProjectHeartbeatChecker aProjectHeartbeatChecker);

        bool GetTranscript(Guid aRecordingId, out Stream aResult, INotificationToken aNotificationToken);

        bool HasValidSession();
    }
}
