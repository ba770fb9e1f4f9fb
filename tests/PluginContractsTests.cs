/*
 * Exercises the plugin interface types directly, without starting any program. The tests cover
 * Evernote credentials saved and read back through fresh service instances, the TranscribeMe,
 * SurveyMonkey and converter notification tokens, the SurveyMonkey data set's rows, and how
 * conversion parameters pick a server direction. The two worker-backed tests share the Worker
 * helper, which records each progress report as "percent state" in the caller's list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;
using Evernote = ZENMEREX.NVivo.Plugins.Evernote.Interface.Core;
using SurveyMonkey = ZENMEREX.NVivo.Plugins.SurveyMonkey.Interface.Core;
using TranscribeMe = ZENMEREX.NVivo.Plugins.TranscribeMe.Interface.Core;
using ZENMEREX.NVivo.Plugins.ProjectConverter.Interface;

namespace Tests
{
    public class PluginContractsTests
    {
        [Fact]
        public void CredentialsAreStoredEncryptedReadBackAndDeleted()
        {
            var token = new Evernote.EvernoteOAuthToken { AccessToken = "access", UserId = "7", Expiration = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc) };
            var store = new Evernote.CredentialStorageService();
            store.Credentials = new Evernote.EvernoteCredentials("someone", token);
            store.Save();

            // A new service instance is used so the values come back from storage, not from the
            // object that saved them; the Shard that was never set reads back as null.
            var read = new Evernote.CredentialStorageService().Credentials;
            Assert.Equal("someone", read.Username);
            Assert.Equal("access", read.OAuthToken.AccessToken);
            Assert.Null(read.OAuthToken.Shard);
            Assert.Equal(token.Expiration, read.OAuthToken.Expiration);

            // After deletion a fresh instance finds nothing, and unprotecting three arbitrary
            // bytes yields null instead of throwing.
            store.DeleteCredentials();
            Assert.Null(new Evernote.CredentialStorageService().Credentials);
            Assert.Null(Evernote.EncryptionService.Instance.UnprotectEvernoteCredentials(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void TranscriptionTokenRaisesItsEvents()
        {
            var token = new TranscribeMe.NotificationToken();
            var seen = new List<string>();
            token.ProgressChanged += (s, e) => seen.Add("progress " + e.TimeRemaining.TotalSeconds);
            token.ProgressCompleted += (s, e) => seen.Add("completed " + e.HasFailure);
            token.TranscriptionSubmitted += (s, e) => seen.Add("submitted");

            // The expected 20 seconds is 5000000 divided by 250000; the next call, with a zero
            // third argument, must still give 1 second.
            token.OnProgressChanged(new TranscribeMe.UploadProgressChangedEventArgs(0, 5000000, 250000, Guid.NewGuid()));
            token.OnProgressChanged(new TranscribeMe.UploadProgressChangedEventArgs(999, 1000, 0, Guid.NewGuid()));
            token.OnTranscriptionSubmitted(null);
            token.OnProgressCompleted(new TranscribeMe.UploadCompletedEventArgs(true));

            // Handlers append in the order the On methods are called, so the list also checks that
            // each call raises only its own event.
            Assert.Equal(new[] { "progress 20", "progress 1", "submitted", "completed True" }, seen);
            new TranscribeMe.NotificationToken().OnProgressChanged(null);   // no subscriber: nothing happens
        }

        static BackgroundWorker Worker(List<string> seen)
        {
            // Both flags are needed: BackgroundWorker throws on ReportProgress without
            // WorkerReportsProgress and on CancelAsync without WorkerSupportsCancellation.
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            worker.ProgressChanged += (s, e) => seen.Add(e.ProgressPercentage + " " + e.UserState);
            return worker;
        }

        [Fact]
        public void SurveyTokenReportsThroughItsWorker()
        {
            var seen = new List<string>();
            var worker = Worker(seen);
            var token = new SurveyMonkey.NotificationToken(worker);

            // The second argument travels as the worker's user state, giving the entry "40 250".
            token.ReportProgress(40, 250);
            Assert.False(token.CancellationPending);
            worker.CancelAsync();

            Assert.True(token.CancellationPending);
            Assert.Equal(new[] { "40 250" }, seen);
        }

        [Fact]
        public void ConverterTokenReportsAndCancelsThroughItsWorker()
        {
            var seen = new List<string>();
            var worker = Worker(seen);
            var token = new NotificationToken(worker);

            token.SetProgress(100, "Copying sources");
            // Without a message the user state is null or empty, which the concatenation renders
            // as nothing after the space.
            token.SetProgress(30);
            // Setting the token's own flag does not reach the worker; CancelConversion is what
            // forwards the request.
            token.CancellationPending = true;
            Assert.False(worker.CancellationPending);
            token.CancelConversion();

            Assert.True(worker.CancellationPending);
            Assert.Equal(new[] { "100 Copying sources", "30 " }, seen);
        }

        [Fact]
        public void NewRowHasACellForEachColumnAddedBeforeIt()
        {
            var dataSet = new SurveyMonkey.SurveyMonkeyDataSet();
            dataSet.AddColumn(new SurveyMonkey.SurveyMonkeyDatasetColumn { ColumnId = "Q1" });
            dataSet.AddColumn(new SurveyMonkey.SurveyMonkeyDatasetColumn { ColumnId = "Q2" });
            // The row is built from the columns present at this moment, so Q3, added afterwards,
            // gets no cell in it.
            var row = dataSet.GetNewRow();
            dataSet.AddColumn(new SurveyMonkey.SurveyMonkeyDatasetColumn { ColumnId = "Q3" });

            Assert.Equal(new object[] { null, null }, row.Values);
            Assert.Equal(new[] { "Q1", "Q2" }, row.Keys);
            dataSet.AddColumn(new SurveyMonkey.SurveyMonkeyDatasetColumn { ColumnId = "Q1" });
            // AddColumn accepts a second column with Id Q1, but the duplicate Id makes the next
            // row fail.
            Assert.Throws<ArgumentException>(() => dataSet.GetNewRow());
        }

        [Theory]
        [InlineData(null, "Server=x", false, true, false)]
        [InlineData(null, "Server=x", true, false, true)]
        [InlineData("a.nvp", "Server=x", false, false, false)]
        [InlineData(null, "", false, false, false)]
        public void ServerDirectionFollowsFromTheParameters(string winProject, string connection, bool fromWinToMac, bool toServer, bool fromServer)
        {
            // Across these rows, a server conversion needs no WinProject and a non-empty
            // connection string; IsFromWinToMac then picks from-server when true and to-server
            // when false.
            var parameters = new ConversionParameters { WinProject = winProject, ServerProjectConnectionString = connection, IsFromWinToMac = fromWinToMac };
            Assert.Equal((toServer, fromServer), (parameters.IsConvertToServerProject, parameters.IsConvertFromServerProject));
        }
    }
}
