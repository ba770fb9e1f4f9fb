/*
 * Declares callbacks that report download progress, a package left incompletely downloaded, and
 * the success or failure of the download, install and cleanup steps.
 */
using NLog;

namespace ZENMEREX.Tools.SQLRepair.Business.Services
{
    internal interface IDownloadAndInstallListener
    {
        void DownloadUpdated(int aProgressPercentage, long aBytesReceived, long aBytesRemaining);

        void DownloadCompleted();

        void DownloadFailed();

        void PackageNotFullyDownloaded();

        void InstallCompleted();

        void InstallFailed();

        void CleanupCompleted();

        void CleanupFailed();
    }
}
