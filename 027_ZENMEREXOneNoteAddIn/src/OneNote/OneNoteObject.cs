/*
 * Base type for every node of the OneNote hierarchy, holding its ID, name, color and parent link;
 * each subclass supplies IsActive, and HierarchicalName walks the parent chain to build a path.
 */
using System.IO;
using ZENMEREX.OneNote.AddIn.Utilities;

namespace ZENMEREX.OneNote.AddIn.OneNote
{
    /// <summary>
    /// This class is the base class of any object in OneNote's hierarchy.
    /// </summary>
    public abstract class OneNoteObject
    {
        /// <summary>
        /// Names the four levels a node can have, from page up to notebook.
        /// </summary>
        public enum OneNoteObjectType
        {
            Page,
            Section,
            SectionGroup,
            Notebook
        };

        #region Fields

        private string myId;
        private string myName;
        private string myColor;
        /// <summary>
        /// Null at the top of the hierarchy, which ends the recursion in HierarchicalName.
        /// </summary>
        private OneNoteObject myParent;
        #endregion //Fields

        #region Properties

        public abstract bool IsActive { get; }

        public string ID
        {
            get
            {
                return myId;
            }
            set
            {
                myId = value;
            }
        }

        public string Name
        {
            get
            {
                return myName;
            }
            set
            {
                myName = value;
            }
        }

        public string Color
        {
            get
            {
                return myColor;
            }
            set
            {
                myColor = value;
            }
        }

        public OneNoteObject Parent
        {
            get
            {
                return myParent;
            }
            set
            {
                myParent = value;
            }
        }

        public virtual string HierarchicalName
        {
            get
            {
                // Each level's name goes through StringUtility.GetValidName and is joined with
                // Path.Combine, so section S under notebook N gives N\S on Windows.
                return myParent == null ? StringUtility.GetValidName(myName) : Path.Combine(myParent.HierarchicalName, StringUtility.GetValidName(myName));
            }
        }

        #endregion //Properties
    }
}
