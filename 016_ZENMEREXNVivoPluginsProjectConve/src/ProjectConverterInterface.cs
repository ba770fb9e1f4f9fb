namespace ZENMEREX.NVivo.Plugins.ProjectConverter.Interface
{
    /// <summary>
    /// Return code that is written to stdout of Converter 
    /// </summary>
    public enum ReturnCodeEnum
    {
        /// <summary>
        /// These values are written to stdout, so existing numbers must not change; new codes go at
        /// the end.
        /// </summary>
        Success = 0,
        PipeCommunicationError = 1,
        ConversionError = 2,
        Cancelled = 3,
        NonFatalError = 4,
        NotEnoughStartParameters = 5,
        WrongVersionProject = 6
    }

    /// <summary>
    /// Interface for ProjectConverter, the converter implements this interface and support the project transfer based conversion only
    /// </summary>
    public interface IProjectConverter
    {
        /// <summary>
        /// Runs synchronously on the caller's thread and reports through the token.
        /// </summary>
        void Convert(INotificationToken aNotificationToken, ConversionParameters aParameters);
    }
}
