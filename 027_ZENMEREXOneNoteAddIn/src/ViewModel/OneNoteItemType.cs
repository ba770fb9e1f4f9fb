namespace ZENMEREX.OneNote.AddIn.ViewModel
{
    /// <summary>
    /// The OneNote Item type for mapping inclusion for export to icons.
    /// </summary>
    public enum OneNoteItemType
    {
        /// <summary>
        /// Default is first, so it is the value an uninitialised field of this type holds.
        /// </summary>
        Default,
        Notebook,
        SectionGroup,
        Section,
        Page
    }
}
