namespace ZENMEREX.OneNote.AddIn.Core
{
    using OneNote;

    /// <summary>
    /// Interface to export from OneNote to NVivo.
    /// </summary>
    public interface IOneNoteExporter
    {
        /// <summary>
        /// Export a bunch of OneNote stuff to package.
        /// </summary>
        /// <param name="aOneNoteExportDetails">Export details.</param>
        /// <param name="aOneNoteApplication">OneNote application.</param>
        /// <param name="aDisplayProgress">Control whether progress is displayed.</param>
        /// <returns>True if exported, false otherwise.</returns>
        bool Export(OneNoteExportDetails aOneNoteExportDetails, IOneNoteApplication aOneNoteApplication, bool aDisplayProgress);
    }
}
