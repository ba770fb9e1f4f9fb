namespace ZENMEREX.OneNote.AddIn.Core
{
    using OneNote;

    /// <summary>
    /// Access to OneNote for the add-in: reading notebooks as a model, saving and deleting page
    /// contents, and the window handle used to parent dialogs.
    /// </summary>
    public interface IOneNoteApplication
    {
        /// <summary>
        /// Gets the current OneNote notebook's as a model.
        /// </summary>
        /// <returns>The Notebooks as the domain object model.</returns>
        OneNoteModel GetOneNoteModel();

        /// <summary>
        /// Saves the page to the save location associated with the object.  It will only save if the page has
        /// both content and I've been added to or touched by this add-in (its 'pragma').
        /// </summary>
        /// <param name="aPage">The object model page.</param>
        /// <returns>The relative path to the file on the file system made up of pagename.htm</returns>
        string SavePageContents(OneNote.Page aPage);

        /// <summary>
        /// Deletes the page.
        /// </summary>
        /// <param name="aPage">The object model page.</param>
        void DeletePageContents(OneNote.Page aPage);

        /// <summary>
        /// Gets current one note window handle.
        /// </summary>
        /// <remarks>
        /// This has been wrapped into a separate method due to the fact that the .net framework isn't marshaling the unmanaged type correctly.
        /// consequently meaning the resultant unmanaged code throws a PInvokeStackImbalance
        /// </remarks>
        ulong OneNoteWindowHandle { get; }
    }
}
