namespace ZENMEREX.Tools.ImportConverters
{
    /// <summary>
    /// Interface for Evernote ink note media converter.
    /// </summary>
    public interface IMediaConverterClient
    {
        /// <summary>
        /// Callers that pass no timeout get the default of -1.
        /// </summary>
        int Convert(string aSourcePath, string aDestinationPath, int aWaitTimeout = -1);
    }
}
