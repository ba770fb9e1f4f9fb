/*
 * Defines the contract a cloud transcription plugin implements and the status values it reports.
 * Every operation except the hosting-region update takes an access token and a long account ID.
 * The upload and download calls also accept an int progress reporter and a cancellation token.
 * Transcription status can be read either as a task or synchronously.
 */
using ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces.DTOs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZENMEREX.NVivo.Plugins.CloudTranscription.Interface.Interfaces
{
    public interface ICloudTranscriptionPlugin
    {
        Task<string> UploadAudioFileAsync(string audioFilePath, string accessToken, IProgress<int> progress,  CancellationToken cancellationToken, long currentAccountID);

        Task<IList<ILanguage>> GetAvailableAudioLanguageAsync(string accessToken,long currentAccountID);

        Task TranscribeAsync(string transcriptionId, string languageCode,string accessToken, long currentAccountID);

        Task<IList<ITranscriptRow>> DownloadTranscriptAsync(string transcriptionId, string accessToken, IProgress<int> progress, CancellationToken cancellationToken, long currentAccountID);

        Task<TranscriptionStatus> GetTranscriptionStatusAsync(string transcriptionId, string accessToken, long currentAccountID);

        TranscriptionStatus GetTranscriptionStatus(string transcriptionId, string accessToken, long currentAccountID);

        Task OpenTranscriptEditor(string transcriptionId, string accessToken, long currentAccountID);

        void UpdateCurrentUserAccountHostingRegion(string aNewHostingRegion);
    }

    /// <summary>
    /// The four states are declared in this order, so their underlying integer values run from 0
    /// for Uploading to 3 for Transcribed.
    /// </summary>
    public enum TranscriptionStatus
    {
        Uploading,
        Uploaded,
        Transcribing,
        Transcribed
    }
}
