namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// Implementations fill in the given page, which is changed in place rather than returned.
    /// </summary>
    public interface IPageExpander
    {
        /// <summary>
        /// Expand a page.
        /// </summary>
        /// <param name="aPage">The page.</param>
        void ExpandPage(Page aPage);
    }
}
