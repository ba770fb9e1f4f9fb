/*
 * A page node that carries its active flag, timestamps, indent level, an optional parent page for
 * subpages and a detail object loaded on demand. Detail calls the assigned page expander on first
 * read, and the path name folds parent page names into the page's own segment.
 */
using System;
using System.IO;
using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{

    /// <summary>
    /// Model representing a OneNote Page <see cref="OneNoteObject"/>.
    /// </summary>
    public class Page : OneNoteObject
    {
        #region Fields
        /// <summary>
        /// Joins a parent page's name to a subpage's name in PageName.
        /// </summary>
        private const string SUBPAGE_NAME_SEPARATOR = " - ";

        private bool myPageActive;
        internal PageDetail myDetail;
        private DateTime myCreated;
        private DateTime myLastModified;
        private int myLevel;
        private Page myParentPage;
        private IPageExpander myPageExpander;

        #endregion //Fields

        #region Properties

        public override bool IsActive
        {
            get { return myPageActive; }
        }

        /// <summary>
        /// Write-only; the value is read back only through IsActive.
        /// </summary>
        public bool PageActive
        {
            set { myPageActive = value; }
        }

        public DateTime Created
        {
            get
            {
                return myCreated;
            }
            set
            {
                myCreated = value;
            }
        }

        public DateTime LastModified
        {
            get
            {
                return myLastModified;
            }
            set
            {
                myLastModified = value;
            }
        }

        public int Level
        {
            get
            {
                return myLevel;
            }
            set
            {
                myLevel = value;
            }
        }

        /// <summary>
        /// Write-only; read only by PageName to prefix subpage names.
        /// </summary>
        public Page ParentPage
        {
            set 
            {
                myParentPage = value;
            }
        }

        public PageDetail Detail
        {
            get
            {
                // Loaded lazily: while the detail is null and an expander is set, each read asks
                // the expander to fill this page, and the read returns whatever the detail field
                // holds afterwards, null if nothing was set.
                if(myDetail == null && myPageExpander != null)
                    myPageExpander.ExpandPage(this);
                return myDetail;
            }
            set
            {
                myDetail = value;
            }
        }

        public IPageExpander PageExpander
        {
            set
            {
                myPageExpander = value;
            }
        }

        /// <summary>
        /// Returns the name of the object preceeded by all parent names.
        /// </summary>
        public override string HierarchicalName
        {
            get
            {
                // Unlike the base version, the last segment is PageName, so subpage names carry
                // their parent page names.
                return Parent == null ? PageName : Path.Combine(Parent.HierarchicalName, PageName);
            }
        }

        public string FullName
        {
            get
            {
                // Uses the raw Name instead of a cleaned one and needs Parent to be set.
                return Path.Combine(Parent.HierarchicalName, Name);
            }
        }

        private string PageName
        {
            get
            {
                // Recurses through parent pages: Goals under Intro becomes Intro - Goals, and a
                // page under that becomes Intro - Goals - Next.
                return myParentPage == null ? StringUtility.GetValidName(Name) : myParentPage.PageName + SUBPAGE_NAME_SEPARATOR + StringUtility.GetValidName(Name);
            }
        }
        #endregion //Properties
    }
}
