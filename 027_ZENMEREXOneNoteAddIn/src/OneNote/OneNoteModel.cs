/*
 * Holds the loaded OneNote hierarchy as three roots: notebooks, open sections and an unfiled-notes
 * section, each of which may be null and is then skipped. Page enumeration and lookup walk these
 * roots in that fixed order. GetPackageNameBasedOnSelection turns a page selection into an export
 * file name. A single page uses its own name; otherwise the first root holding every selected page
 * is searched downward for the deepest section or section group that still holds them all, and a
 * resource default is used when no root qualifies. Each chosen name goes through
 * StringUtility.GetValidExportName together with the default package folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENMEREX.OneNote.AddIn.Properties;
using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// This class represents a representation of the entire OneNote model in
    /// a given system.
    /// </summary>
    public class OneNoteModel
    {
        #region Fields

        /// <summary>
        /// Starts as a folder named by a resource under the user's Personal (documents) folder and
        /// is computed when the model is created; the setter can replace it, and later name checks
        /// then use the new value.
        /// </summary>
        private string myDefaultPackageLocation = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Resources.OneNoteModel_DefaultPackageFolderName);
        private List<Notebook> myNotebooks;
        private List<Section> myOpenSections;
        private Section myUnfiledNotes;
        #endregion //Fields

        #region Properties

        public string DefaultPackageLocation
        {
            get { return myDefaultPackageLocation; }
            set { myDefaultPackageLocation = value; }
        }

        public List<Notebook> Notebooks
        {
            get
            {
                return myNotebooks;
            }
            set
            {
                myNotebooks = value;
            }
        }

        public List<Section> OpenSections
        {
            get
            {
                return myOpenSections;
            }
            set
            {
                myOpenSections = value;
            }
        }

        public Section UnfiledNotes
        {
            get
            {
                return myUnfiledNotes;
            }
            set
            {
                myUnfiledNotes = value;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Gets all of the pages contained in this model.
        /// </summary>
        /// <returns>A list of pages.</returns>
        public List<Page> GetAllPages()
        {
            // Pages come out in root order: all notebooks first, then open sections, then unfiled
            // notes.
            List<Page> pagesList = new List<Page>();

            if (myNotebooks != null)
            {
                foreach (Notebook notebook in myNotebooks)
                {
                    pagesList.AddRange(notebook.GetAllPages());
                }
            }

            if (myOpenSections != null)
            {
                foreach (Section section in myOpenSections)
                {
                    pagesList.AddRange(section.GetAllPages());
                }
            }

            if (myUnfiledNotes != null)
            {
                pagesList.AddRange(myUnfiledNotes.GetAllPages());
            }

            return pagesList;
        }

        /// <summary>
        /// Gets the <see cref="Page"/> with the matching ID.
        /// </summary>
        /// <param name="aPageId">The <see cref="Page"/> Id to search for.</param>
        /// <returns>The <see cref="Page"/> with the matching ID or null if no <see cref="Page"/> was found.</returns>
        public Page GetPageByID(string aPageId)
        {
            // The first match in root order wins; null means no root held the ID.
            if (myNotebooks != null)
            {
                foreach (Notebook notebook in myNotebooks)
                {
                    Page foundPage = notebook.GetPageByID(aPageId);
                    if (foundPage != null)
                    {
                        return foundPage;
                    }
                }
            }

            if (myOpenSections != null)
            {
                foreach (Section section in myOpenSections)
                {
                    Page foundPage = section.GetPageByID(aPageId);
                    if (foundPage != null)
                    {
                        return foundPage;
                    }
                }
            }

            if (myUnfiledNotes != null)
            {
                Page foundPage = myUnfiledNotes.GetPageByID(aPageId);
                if (foundPage != null)
                {
                    return foundPage;
                }
            }

            return null;
        }

        /// <summary>
        /// Computes the package name to export based on the selected pages.
        /// </summary>
        /// <param name="aSelectedPageList">The list of selected pages that exists.</param>
        public string GetPackageNameBasedOnSelection(List<Page> aSelectedPageList)
        {
            List<Page> selectionList = aSelectedPageList;
            // A single page names the package after itself. An empty list skips this branch and
            // counts as contained by every container, so the first existing root is chosen below.
            if (selectionList.Count == 1)
            {
                return StringUtility.GetValidExportName(selectionList[0].Name, myDefaultPackageLocation);
            }

            if (myNotebooks != null)
            {
                foreach (Notebook notebook in myNotebooks)
                {
                    // Membership is checked against the notebook's full page list, which includes
                    // pages inside its section groups.
                    if (DoesOneNoteObjectContainAllSelectedPages(notebook.GetAllPages(), aSelectedPageList))
                    {
                        return StringUtility.GetValidExportName(GetLowestLevelParent(aSelectedPageList, notebook), myDefaultPackageLocation);
                    }
                }
            }

            if (myOpenSections != null)
            {
                foreach (Section section in myOpenSections)
                {
                    if (DoesOneNoteObjectContainAllSelectedPages(section.GetAllPages(), aSelectedPageList))
                    {
                        return StringUtility.GetValidExportName(GetLowestLevelParent(aSelectedPageList, section), myDefaultPackageLocation);
                    }
                }
            }

            if (myUnfiledNotes != null)
            {
                if (DoesOneNoteObjectContainAllSelectedPages(myUnfiledNotes.GetAllPages(), aSelectedPageList))
                {
                    return StringUtility.GetValidExportName(GetLowestLevelParent(aSelectedPageList, myUnfiledNotes), myDefaultPackageLocation);
                }
            }

            // Reached when no single root holds the whole selection, for example when pages are
            // picked from two different notebooks.
            return Resources.ExportDialog_DefaultPackageName;
        }

        /// <summary>
        /// Gets the name of the lowest level parent (notebook, section group or section)
        /// that contains all of the selected pages.
        /// </summary>
        /// <param name="aSelectedPageList">The a selected page list.</param>
        /// <param name="anObject">An object.</param>
        /// <returns>String package name.</returns>
        private string GetLowestLevelParent(List<Page> aSelectedPageList, OneNoteObject anObject)
        {
            // An empty result tells the calling loops that this object does not hold all selected
            // pages.
            string lowestLevelParent = string.Empty;
            // Whichever cast succeeds decides which branch below runs.
            Notebook tempNotebook = anObject as Notebook;
            SectionGroup tempGroup = anObject as SectionGroup;
            Section tempSection = anObject as Section;

            // A notebook does not stop here: it hands the search to its children and falls back to
            // its own name only when none of them qualifies.
            if (tempNotebook != null && DoesOneNoteObjectContainAllSelectedPages(tempNotebook.GetAllPages(), aSelectedPageList))
            {
                lowestLevelParent = GetLowestLevelParentForNotebook(aSelectedPageList, tempNotebook, lowestLevelParent);
            }

            if (tempGroup != null && DoesOneNoteObjectContainAllSelectedPages(tempGroup.GetAllPages(), aSelectedPageList))
            {
                lowestLevelParent = GetLowestLevelParentForSectionGroup(aSelectedPageList, tempGroup, lowestLevelParent);
            }
            else if (tempSection != null && DoesOneNoteObjectContainAllSelectedPages(tempSection.GetAllPages(), aSelectedPageList))
            {
                // A section has no children to descend into, so its name is the deepest answer; an
                // empty name leaves the result empty.
                string tempName = tempSection.Name;
                if (!string.IsNullOrEmpty(tempName))
                {
                    lowestLevelParent = tempName;
                }
            }

            return lowestLevelParent;
        }

        /// <summary>
        /// Asks each section group and then each section for its deepest qualifying name, and each
        /// non-empty answer overwrites the previous one, so the last qualifying child wins.
        /// Example: notebook N holds section A with p1 and p2 and section B with p3. Selecting p1
        /// and p2 gives A; selecting p1 and p3 gets an empty answer from both sections and falls
        /// back to N.
        /// </summary>
        private string GetLowestLevelParentForNotebook(List<Page> aSelectedPageList, Notebook aNotebook, string aLowestLevelParentName)
        {
            if (aNotebook.SectionGroups != null)
            {
                foreach (SectionGroup sectionGroup in aNotebook.SectionGroups)
                {
                    string tempString = GetLowestLevelParent(aSelectedPageList, sectionGroup);
                    if (!string.IsNullOrEmpty(tempString))
                    {
                        aLowestLevelParentName = tempString;
                    }
                }
            }

            if (aNotebook.Sections != null)
            {
                foreach (Section section in aNotebook.Sections)
                {
                    string tempString = GetLowestLevelParent(aSelectedPageList, section);
                    if (!string.IsNullOrEmpty(tempString))
                    {
                        aLowestLevelParentName = tempString;
                    }
                }
            }

            // No child held the whole selection, so the notebook itself is the lowest container.
            if (string.IsNullOrEmpty(aLowestLevelParentName))
            {
                return aNotebook.Name;
            }
            else
            {
                return aLowestLevelParentName;
            }
        }

        /// <summary>
        /// Same descent as for a notebook, one level lower: nested section groups recurse through
        /// GetLowestLevelParent, so a selection inside a section of a group nested in another group
        /// resolves to that section's name.
        /// </summary>
        private string GetLowestLevelParentForSectionGroup(List<Page> aSelectedPageList, SectionGroup aSectionGroup, string aLowestLevelParentName)
        {
            if (aSectionGroup.SectionGroups != null)
            {
                foreach (SectionGroup sectionGroup in aSectionGroup.SectionGroups)
                {
                    string tempString = GetLowestLevelParent(aSelectedPageList, sectionGroup);
                    if (!string.IsNullOrEmpty(tempString))
                    {
                        aLowestLevelParentName = tempString;
                    }
                }
            }

            if (aSectionGroup.Sections != null)
            {
                foreach (Section section in aSectionGroup.Sections)
                {
                    string tempString = GetLowestLevelParent(aSelectedPageList, section);
                    if (!string.IsNullOrEmpty(tempString))
                    {
                        aLowestLevelParentName = tempString;
                    }
                }
            }

            // Falls back to the group's own name when the selection spans several of its children.
            if (string.IsNullOrEmpty(aLowestLevelParentName))
            {
                return aSectionGroup.Name;
            }
            else
            {
                return aLowestLevelParentName;
            }
        }

        /// <summary>
        /// Uses List.Contains, which compares pages by reference because neither Page nor
        /// OneNoteObject overrides Equals; each check scans the whole list, so the cost grows with
        /// selected pages times container pages.
        /// </summary>
        private bool DoesOneNoteObjectContainAllSelectedPages(List<Page> aPageList, List<Page> aSelectedPageList)
        {
            foreach (Page selectedPage in aSelectedPageList)
            {
                if (!aPageList.Contains(selectedPage))
                {
                    // Stops at the first selected page missing from the container.
                    return false;
                }
            }

            // An empty selection reaches here at once and counts as contained.
            return true;
        }
        #endregion //Methods
    }
}
