namespace ZENMEREX.OneNote.AddIn.Core
{
    using System;

    /// <summary>
    /// Provide details of product updates.
    /// </summary>
    public interface IOneNoteUpdateDetailsProvider
    {
        /// <summary>
        /// Start check.
        /// </summary>
        /// <param name="aRunInBackground">if for the purposes of a silent check for updates.</param>
        /// <remarks>Subsequent invocations will be ignored while a check is outstanding.</remarks>
        void BeginProductVersionUpdateCheck(bool aRunInBackground);

        /// <summary>
        /// Displays a product update dialog (if necessary), all logic regarding version interrogation has been taken care of
        /// invoke within a GUI loop.
        /// </summary>
        bool DisplayProductUpdateDialog(IntPtr aWindowHandle);
    }
}
