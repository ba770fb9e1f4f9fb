using System.Collections.Generic;
using System.Linq;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// Model representing a OneNote Notebook <see cref="OneNoteObject"/>.
    /// </summary>
    public class Notebook : OneNoteObject
    {
        #region Fields

        /// <summary>
        /// Either list may be null, and every member below treats null as empty.
        /// </summary>
        private List<SectionGroup> mySectionGroups;
        private List<Section> mySections;
        #endregion //Fields

        #region Properties

        public override bool IsActive
        {
            get
            {
                // Active when any section or section group is active. A null list counts as having
                // none.
                return (mySections != null && mySections.Any(s => s.IsActive)) || 
                       (mySectionGroups != null && mySectionGroups.Any(sg => sg.IsActive));
            }
        }

        public List<SectionGroup> SectionGroups
        {
            get { return mySectionGroups; }
            set { mySectionGroups = value; }
        }

        public List<Section> Sections
        {
            get { return mySections; }
            set { mySections = value; }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Gets all of the pages for this notebook and any its children notebooks.
        /// </summary>
        /// <returns>List of all pages in the notebook and its child notebooks.</returns>
        public List<Page> GetAllPages()
        {
            // Pages from sections come before pages from section groups. Null or empty child
            // results are skipped.
            List<Page> pagesList = new List<Page>();
            if (mySections != null)
            {
                foreach (Section section in mySections)
                {
                    List<Page> sectionPagesList = section.GetAllPages();
                    if (sectionPagesList != null && sectionPagesList.Any())
                    {
                        pagesList.AddRange(sectionPagesList);
                    }
                }
            }

            if (mySectionGroups != null)
            {
                foreach (SectionGroup group in mySectionGroups)
                {
                    List<Page> sectionGroupsPagesList = group.GetAllPages();
                    if (sectionGroupsPagesList != null && sectionGroupsPagesList.Any())
                    {
                        pagesList.AddRange(sectionGroupsPagesList);
                    }
                }
            }

            return pagesList;
        }

        /// <summary>
        /// Find the page in the notebook model with the associated pageId.
        /// </summary>
        /// <param name="aPageId">The pageId to search for.</param>
        /// <returns>The page if one is found or null otherwise.</returns>
        public Page GetPageByID(string aPageId)
        {
            Page resultPage = null;
            // Sections are searched before section groups and the first match is returned. Null
            // means no child holds the ID.
            if (mySections != null)
            {
                foreach (Section section in mySections)
                {
                    resultPage = section.GetPageByID(aPageId);
                    if (resultPage != null)
                    {
                        return resultPage;
                    }
                }
            }

            if (mySectionGroups != null)
            {
                foreach (SectionGroup group in mySectionGroups)
                {
                    resultPage = group.GetPageByID(aPageId);
                    if (resultPage != null)
                    {
                        return resultPage;
                    }
                }
            }

            return null;
        }
        #endregion //Methods
    }
}
