namespace ZENMEREX.OneNote.AddIn.Core
{
    using ZENMEREX.OneNote.AddIn.Core.DTO;

    /// <summary>
    /// Simple proxy object for the current v2 client application.
    /// </summary>
    public interface INCaptureServiceProxy
    {
        /// <summary>
        /// Finds the product update.
        /// </summary>
        /// <param name="aProductId">The product id.</param>
        /// <param name="aVersion">The version.</param>
        /// <param name="aLanguageId">The language id.</param>
        /// <param name="aPlatformId">The platform id.</param>
        /// <returns><see cref="UpdateResponse"/></returns>
        UpdateResponse FindProductUpdate(string aProductId, string aVersion, string aLanguageId, int aPlatformId);
    }
}
