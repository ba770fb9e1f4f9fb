using System.Collections.Generic;
using System.Linq;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// Class that holds collection of Pages
    /// </summary>
    public class Section : OneNoteObject
    {
        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether this item is in the current selection for export.
        /// </summary>
        /// <value>True if active, false if not.</value>
        public override bool IsActive
        {
            // A section counts as active when any of its pages is; a null page list counts as
            // inactive.
            get { return myPages != null && myPages.Any(p => p.IsActive); }
        }

        /// <summary>
        /// Gets or sets the collection of Pages.
        /// </summary>
        public List<Page> Pages
        {
            get { return myPages; }
            set { myPages = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets all pages for this Section.
        /// </summary>
        /// <returns>The list of pages.</returns>
        public List<Page> GetAllPages()
        {
            // Returns the stored list itself rather than a copy, so a caller that changes it
            // changes this section too.
            return myPages;
        }

        /// <summary>
        /// Gets the page by id.
        /// </summary>
        /// <param name="aPageId">A page id.</param>
        /// <returns>The page.</returns>
        public Page GetPageByID(string aPageId)
        {
            // A null page list counts as empty. Returns null when no page has the id; on duplicate ids the
            // first one wins.
            return myPages == null ? null : myPages.FirstOrDefault(p => p.ID == aPageId);
        }

        #endregion

        #region Private

        private List<Page> myPages;

        #endregion
    }
}
