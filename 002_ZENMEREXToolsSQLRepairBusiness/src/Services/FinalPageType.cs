namespace ZENMEREX.Tools.SQLRepair.Business.Services
{
    /// <summary>
    /// Chooses which final wizard page is shown.
    /// </summary>
    public enum FinalPageType
    {
        /// <summary>
        /// Displays a success page indicating NVivo has been successfully installed
        /// </summary>
        Success,

        /// <summary>
        /// Displays a failure page with given reason
        /// </summary>
        Failure
    }
}
