namespace ZENMEREX.Tools.ImportConverters
{
    /// <summary>
    /// Converter must be able to report progress, as well as provide the UI a way to cancel an on-going conversion.
    /// </summary>
    public interface IImportConverterProgressAndCancellation
    {
        /// <summary>
        /// Converter can drive the progress bar on the UI.
        /// </summary>
        /// <param name="aCurrentCount">count of newly imported items</param>
        /// <param name="aTotalCount">count of attempted items</param>
        void ReportImportProgress(int aCurrentCount, int aTotalCount);

        /// <summary>
        /// UI can tell the worker conversion thread to abort any import in progress, maybe because the user cancelled.
        /// </summary>
        bool IsCancellationRequested { get; }
    }
}
