namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// Service to obtain settings configuration locations.
    /// </summary>
    public interface ISettingsConfigurationService
    {
        /// <summary>
        /// Gets the application settings path.
        /// </summary>
        /// <value>The application settings path.</value>
        string ApplicationSettingsPath { get; }
    }
}
