namespace ZENMEREX.OneNote.AddIn.Core
{
    using System;

    /// <summary>
    /// Defines what it means to be something which persists settings for the OneNote AddIn.
    /// </summary>
    public interface ISettingsService
    {
        /// <summary>
        /// Gets or sets the save location.
        /// </summary>
        /// <value>The save location.</value>
        string SaveLocation { get; set; }

        /// <summary>
        /// Gets or sets the next time the add-in will check for an update on the web.
        /// </summary>
        DateTime NextCheckForUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the object has been initialised.
        /// </summary>
        bool IsNextCheckForUpdateInit { get; set; }

        /// <summary>
        /// Gets or sets the skip update version.
        /// </summary>
        /// <value>The skip update version.</value>
        string SkipUpdateVersion { get; set; }

        /// <summary>
        /// Gets or sets the response of the last check for an update.
        /// </summary>
        string CheckUpdateResponse { get; set; }

        /// <summary>
        /// Gets or sets an anonymous unique identifier for the client.
        /// </summary>
        Guid ClientIdentifer { get; set; }

        /// <summary>
        /// Persist the settings to the file system.
        /// </summary>
        void Save();

        /// <summary>
        /// Load the settings from the file system.
        /// </summary>
        void Load();
    }
}
