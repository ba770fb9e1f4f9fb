namespace ZENMEREX.OneNote.AddIn.Core
{
    using System;

    using OneNote;

    /// <summary>
    /// Interface to export from OneNote to NVivo.
    /// </summary>
    public interface IOneNoteExportDetailsProvider
    {
        /// <summary>
        /// Gets the export details.
        /// </summary>
        /// <param name="aOneNoteModel">A one note model.</param>
        /// <param name="aWindowHandle">One note window handle.</param>
        /// <returns>OneNoteExportDetails</returns>
        OneNoteExportDetails GetExportDetails(OneNoteModel aOneNoteModel, IntPtr aWindowHandle);
    }
}
