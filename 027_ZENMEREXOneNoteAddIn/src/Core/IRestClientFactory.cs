namespace ZENMEREX.OneNote.AddIn.Core
{
    using Hammock;

    /// <summary>
    /// Simple interface for abstracting away the creation of a real client instance.
    /// </summary>
    public interface IRestClientFactory
    {
        /// <summary>
        /// Creates a new RestClient instance.
        /// </summary>
        /// <returns>The new instance.</returns>
        RestClient CreateClient();
    }
}
