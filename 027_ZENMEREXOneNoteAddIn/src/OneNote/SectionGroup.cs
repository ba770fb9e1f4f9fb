using System.Collections.Generic;
using System.Linq;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// Class that holds collection of Sections and collection of SectionGroups
    /// </summary>
    public class SectionGroup : OneNoteObject
    {
        #region Public Properties
        public override bool IsActive
        {
            get
            {
                // Active when any section or nested group below it is active. This ultimately
                // means any page in the subtree, and null lists count as empty.
                return (mySections != null && mySections.Any(s => s.IsActive))
                    || (mySectionGroups != null && mySectionGroups.Any(sg => sg.IsActive));
            }
        }
        public List<Section> Sections
        {
            get { return mySections; }
            set { mySections = value; }
        }

        public List<SectionGroup> SectionGroups
        {
            get { return mySectionGroups; }
            set { mySectionGroups = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the all pages.
        /// </summary>
        /// <returns>A list of all pages.</returns>
        public List<Page> GetAllPages()
        {
            // return a list of all pages.  Having this function simplifies the 
            // export logic later.
            var pagesList = new List<Page>();

            // add this sections pages
            if (mySections != null)
            {
                // Pages come out in this order: the direct sections first, then each nested group
                // depth-first. The tree view builds its children in the same order.
                foreach (Section section in mySections)
                {
                    var pages = section.GetAllPages();

                    if (pages != null && pages.Any())
                    {
                        pagesList.AddRange(pages);
                    }
                }
            }

            // add subsection groups pages.
            if (mySectionGroups != null)
            {
                foreach (SectionGroup sg in mySectionGroups)
                {
                    var sgPages = sg.GetAllPages();

                    if (sgPages != null && sgPages.Any())
                    {
                        pagesList.AddRange(sgPages);
                    }
                }
            }

            // Always a new list, never null; empty when the group holds no pages.
            return pagesList;
        }

        /// <summary>
        /// Gets the page by id.
        /// </summary>
        /// <param name="aPageId">A page id.</param>
        /// <returns>The page, or null if not found.</returns>
        public Page GetPageByID(string aPageId)
        {
            // look for page in sections
            Page page = null;
            
            // Depth-first search with direct sections before nested groups, so the first match in
            // that order is returned.
            if (mySections != null)
            {
                foreach (Section section in mySections)
                {
                    page = section.GetPageByID(aPageId);
                    if (page != null)
                    {
                        return page;
                    }
                }
            }

            if (mySectionGroups != null)
            {
                foreach (SectionGroup sg in mySectionGroups)
                {
                    page = sg.GetPageByID(aPageId);
                    if (page != null)
                    {
                        return page;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Private

        private List<Section> mySections;
        private List<SectionGroup> mySectionGroups;

        #endregion
    }
}
