namespace ZENMEREX.OneNote.AddIn.Core.DTO
{
    /// <summary>
    /// Enum to handle responses.
    /// </summary>
    public enum ResponseEnum
    {
        /// <summary>
        /// Indicates the response couldn't be processed.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Indicates the product version is not recognised.
        /// </summary>
        InvalidProductVersion = 1,

        /// <summary>
        /// Indicates the license is not recognised.
        /// </summary>
        InvalidLicense = 2,

        /// <summary>
        /// Invalid details
        /// </summary>
        InvalidDetails = 3,

        /// <summary>
        /// Denorted for non match
        /// </summary>
        DeniedInvalidMatch = 4,

        /// <summary>
        /// Denorted for blocked
        /// </summary>
        DeniedBlocked = 5,

        /// <summary>
        /// Denotes a state where the activation has only recently completed.
        /// </summary>
        DeniedRecentActivation = 6,

        /// <summary>
        /// Denotes the license has no recognised expiry.
        /// </summary>
        DeniedExpiredLicense = 7,

        /// <summary>
        /// An invalid device ID.
        /// </summary>
        InvalidExtend = 8,

        /// <summary>
        /// A valid pre-existing device id.
        /// </summary>
        DeniedExtended = 9,

        /// <summary>
        /// Denotes a non-genuine status.
        /// </summary>
        DeniedNonGenuineLicense = 10,

        /// <summary>
        /// Denotes the response was working correctlt.
        /// </summary>
        Success = 1000
    }
}
