using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZENMEREX.OneNote.AddIn.ViewModel
{
    /// <summary>
    /// Class that handles view settings for an item.
    /// </summary>
    public class OneNoteViewItem : INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OneNoteViewItem"/> class.
        /// </summary>
        /// <param name="anIsChecked">If true, is checked.</param>
        /// <param name="aCaption">A caption for display purposes.</param>
        /// <param name="anId">A one note id.</param>
        /// <param name="aParent">The parent view item.</param>
        public OneNoteViewItem(bool? anIsChecked, string aCaption, string anId, OneNoteViewItem aParent)
        {
            // A null parent marks a root item. Roots never trigger a parent check.
            myIsChecked = anIsChecked;
            myCaption = aCaption;
            myId = anId;
            myParent = aParent;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OneNoteViewItem"/> class.
        /// </summary>
        /// <param name="anIsChecked">If true, is checked.</param>
        /// <param name="aCaption">A caption for display purposes.</param>
        /// <param name="anId">A one note id.</param>
        public OneNoteViewItem(bool anIsChecked, string aCaption, string anId)
        {
            // Builds an item without a parent, so check changes never propagate upward from it.
            myIsChecked = anIsChecked;
            myCaption = aCaption;
            myId = anId;
        }
        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value>
        /// null = partially selected
        /// true = checked
        /// false = not checked
        /// </value>
        public bool? IsChecked
        {
            get { return myIsChecked; }
            set
            {
                // Only a direct set through this property raises OnItemSelectionChanged. Changes
                // propagated to children and parents go through SetIsChecked and raise only
                // PropertyChanged. A null set here raises nothing.
                SetIsChecked(value, true, true);
                if (OnItemSelectionChanged != null && value != null)
                {
                    OnItemSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption
        {
            get { return myCaption; }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        public string Id
        {
            get { return myId; }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public ObservableCollection<OneNoteViewItem> Children
        {
            get { return myChildren; }
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        public OneNoteViewItem Parent
        {
            get { return myParent; }
        }

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        public OneNoteItemType ItemType
        {
            get { return myItemType; }
            set { myItemType = value; }
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public OneNoteColor Color
        {
            get { return myColor; }
            set { myColor = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is expanded.
        /// </summary>
        public bool IsExpanded
        {
            // Items start expanded when checked or partial. The value is read when bound; no
            // change notification is raised for it.
            get { return myIsChecked == null ? true : myIsChecked.Value == true; }
        }

        /// <summary>
        /// Set the new check state for an object.
        /// </summary>
        /// <param name="value">The new value.</param>
        /// <param name="updateChildren">If true will update all children.</param>
        /// <param name="updateParent">If true will verify check state of parent.</param>
        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // The early return stops the upward recursion once a parent's state no longer changes.
            if (value == myIsChecked)
                return;

            myIsChecked = value;

            // A partial (null) state is never pushed down, so children keep their own mix.
            // Children are updated with updateParent false so the parent is checked once, below,
            // rather than once for each child.
            if (updateChildren && myIsChecked.HasValue)
            {
                foreach (OneNoteViewItem child in Children)
                    child.SetIsChecked(myIsChecked, true, false);
            }

            if (updateParent && Parent != null)
                Parent.VerifyCheckState();

            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs("IsChecked"));
        }

        /// <summary>
        /// Verifies the check state.  Checks children and sets parent accordingly.
        /// The common state if all children are of equal checked state.
        /// null if children differ in state.
        /// </summary>
        private void VerifyCheckState()
        {
            // Takes the common state of all children, or null as soon as two children differ; e.g.
            // true, true, false gives null.
            bool? state = null;

            for (int i = 0; i < Children.Count; ++i)
            {
                bool? current = Children[i].IsChecked;

                if (i == 0)
                    state = current;
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }

            // Passes updateParent true, so the change keeps climbing toward the root until a level
            // is unchanged.
            SetIsChecked(state, false, true);
        }
        #endregion

        #region OnItemSelectionChanged

        public delegate void ItemSelectionChanged();
        public event ItemSelectionChanged OnItemSelectionChanged;
        #endregion

        #region Private

        private bool? myIsChecked;
        private readonly string myCaption = string.Empty;
        private readonly string myId = string.Empty;
        private readonly ObservableCollection<OneNoteViewItem> myChildren = new ObservableCollection<OneNoteViewItem>();
        private readonly OneNoteViewItem myParent;
        private OneNoteItemType myItemType;
        private OneNoteColor myColor;
        #endregion;
    }
}
