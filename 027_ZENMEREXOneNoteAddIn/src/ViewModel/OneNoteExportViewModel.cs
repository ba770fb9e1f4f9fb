/*
 * Builds a tree of checkable view items from the OneNote model for the export dialog and tracks
 * whether any page is checked. Top-level items come from notebooks, open sections and unfiled
 * notes, and each item is built recursively with its parent. The initial check marks come from
 * each object's IsActive. Every item reports selection changes back here, which recomputes the
 * ready state and raises ReadyStateChanged only when it flips.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn.ViewModel
{
    /// <summary>
    /// View Model for the export dialog.
    /// </summary>
    public class OneNoteExportViewModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OneNoteExportViewModel"/> class.
        /// </summary>
        /// <param name="aOneNoteModel">A one note model.</param>
        public OneNoteExportViewModel(OneNoteModel aOneNoteModel)
        {
            myModel = aOneNoteModel;

            // A null model leaves the tree and the default package path empty, so the view model
            // starts not ready.
            if (myModel != null)
            {
                // get notebooks and add view item.
                if (myModel.Notebooks != null)
                {
                    // Top-level items come in this order: notebooks, then open sections, then the
                    // unfiled notes item. Each is built with no parent.
                    foreach (Notebook ntb in myModel.Notebooks)
                    {
                        myChildren.Add(AddViewItem(ntb, null));
                    }
                }

                // get open sections and add view item.
                if (myModel.OpenSections != null)
                {
                    foreach (Section s in myModel.OpenSections)
                    {
                        myChildren.Add(AddViewItem(s, null));
                    }
                }

                // get unfiled notes and add view item.
                if (myModel.UnfiledNotes != null)
                {
                    myChildren.Add(AddViewItem(myModel.UnfiledNotes, null));
                }

                myDefaultPackagePath = myModel.DefaultPackageLocation;
            }

            // The initial ready state is computed without raising ReadyStateChanged, since no
            // handler can be attached while the constructor runs.
            myReadyState = SelectedPages.Any();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the children for this view.
        /// </summary>
        public ObservableCollection<OneNoteViewItem> Children
        {
            get { return myChildren; }
        }

        /// <summary>
        /// Gets the default package path.
        /// </summary>
        /// <value>The default package path.</value>
        public string DefaultPackagePath
        {
            get { return myDefaultPackagePath; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the selected pages for export.
        /// </summary>
        public IEnumerable<Page> SelectedPages
        {
            // Recomputed on every read by walking the whole tree, so it reflects the current check
            // marks.
            get { return GetSelectedPages(myChildren); }
        }

        /// <summary>
        /// Gets the one note color via string.
        /// </summary>
        /// <param name="aColorString">A color string.</param>
        /// <returns>The OneNoteColor represented by the the string.</returns>
        public static OneNoteColor GetOneNoteColorFromString(string aColorString)
        {
            // The shared map is filled on the first call only, and its keys are upper-case hex
            // colour strings.
            if (myColorStringToColorMap.Count == 0)
            {
                myColorStringToColorMap.Add("#8AA8E4", OneNoteColor.Blue);
                myColorStringToColorMap.Add("#FFD869", OneNoteColor.Yellow);
                myColorStringToColorMap.Add("#B7C997", OneNoteColor.Green);
                myColorStringToColorMap.Add("#EE9597", OneNoteColor.Red);
                myColorStringToColorMap.Add("#B49EDE", OneNoteColor.Purple);
                myColorStringToColorMap.Add("#91BAAE", OneNoteColor.Cyan);
                myColorStringToColorMap.Add("#F6B078", OneNoteColor.Orange);
                myColorStringToColorMap.Add("#D5A4BB", OneNoteColor.Magenta);
                myColorStringToColorMap.Add("#9BBBD2", OneNoteColor.BlueMist);
                myColorStringToColorMap.Add("#AB9CB7", OneNoteColor.PurpleMist);
                myColorStringToColorMap.Add("#E8D199", OneNoteColor.Tan);
                myColorStringToColorMap.Add("#F5F96F", OneNoteColor.Lemon);
                myColorStringToColorMap.Add("#ADE792", OneNoteColor.Apple);
                myColorStringToColorMap.Add("#4DBCCA", OneNoteColor.Teal);
                myColorStringToColorMap.Add("#BA7575", OneNoteColor.RedChalk);
                myColorStringToColorMap.Add("#9595AA", OneNoteColor.Silver);
            }

            // Input is upper-cased, so "#8aa8e4" matches Blue. A null, empty or unknown string
            // gives OneNoteColor.None.
            string colorKey = string.IsNullOrEmpty(aColorString) ? string.Empty : aColorString.ToUpperInvariant();
            if (!myColorStringToColorMap.ContainsKey(colorKey))
            {
                return OneNoteColor.None;
            }

            return myColorStringToColorMap[colorKey];
        }

        #endregion

        #region Private

        /// <summary>
        /// Walks the tree depth first, parent before children. It adds the model's page for each
        /// page item whose IsChecked is exactly true. Unchecked and partial items add nothing, but
        /// their children are still searched.
        /// </summary>
        private IEnumerable<Page> GetSelectedPages(IEnumerable<OneNoteViewItem> aChildList)
        {
            List<Page> selectedPages = new List<Page>();

            foreach (var viewItem in aChildList)
            {
                if (viewItem.ItemType == OneNoteItemType.Page)
                {
                    if (viewItem.IsChecked == true)
                    {
                        selectedPages.Add(myModel.GetPageByID(viewItem.Id));
                    }
                }

                // now check children.
                if (viewItem.Children.Any())
                {
                    selectedPages.AddRange(GetSelectedPages(viewItem.Children));
                }
            }

            return selectedPages;
        }

        private void FireReadyStateChangedEvent(bool ready)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = ReadyStateChanged;
            if (handler != null)
            {
                ViewModelReadyStateEventArgs eventArgs = new ViewModelReadyStateEventArgs();
                eventArgs.Ready = ready;

                handler(eventArgs);
            }
        }
        /// <summary>
        /// Builds the view item for one model object and, recursively, for everything under it. It
        /// passes the new item as parent so that check changes can climb back up. Notebooks and
        /// section groups list sections before section groups, sections list pages, and pages have
        /// no children. Any other object type gets no children and keeps the default item type.
        /// </summary>
        private OneNoteViewItem AddViewItem(OneNoteObject anObject, OneNoteViewItem aParentObject)
        {
            var viewItem = new OneNoteViewItem(GetInitialCheckedState(anObject), anObject.Name, anObject.ID, aParentObject)
            {
                Color = GetOneNoteColorFromString(anObject.Color)
            };

            if (anObject is Notebook)
            {
                viewItem.ItemType = OneNoteItemType.Notebook;

                // do sections  
                if (((Notebook)anObject).Sections != null)
                {
                    foreach (Section s in ((Notebook)anObject).Sections)
                    {
                        var child = AddViewItem(s, viewItem);
                        viewItem.Children.Add(child);
                    }
                }

                // do section groups
                if (((Notebook)anObject).SectionGroups != null)
                {
                    foreach (SectionGroup sg in ((Notebook)anObject).SectionGroups)
                    {
                        var child = AddViewItem(sg, viewItem);
                        viewItem.Children.Add(child);
                    }
                }
            }
            else if (anObject is SectionGroup)
            {
                viewItem.ItemType = OneNoteItemType.SectionGroup;

                if (((SectionGroup)anObject).Sections != null)
                {
                    // do sections
                    foreach (Section s in ((SectionGroup)anObject).Sections)
                    {
                        var child = AddViewItem(s, viewItem);
                        viewItem.Children.Add(child);
                    }
                }

                if (((SectionGroup)anObject).SectionGroups != null)
                {
                    // do section groups.
                    foreach (SectionGroup sg in ((SectionGroup)anObject).SectionGroups)
                    {
                        var child = AddViewItem(sg, viewItem);
                        viewItem.Children.Add(child);
                    }
                }
            }
            else if (anObject is Section)
            {
                viewItem.ItemType = OneNoteItemType.Section;

                if (((Section)anObject).Pages != null)
                {
                    // add pages
                    foreach (Page p in ((Section)anObject).Pages)
                    {
                        var child = AddViewItem(p, viewItem);
                        viewItem.Children.Add(child);
                    }
                }
            }
            else if (anObject is Page)
            {
                viewItem.ItemType = OneNoteItemType.Page;
            }

            // Every item at every depth reports selection changes here, so the ready state can be
            // rechecked.
            viewItem.OnItemSelectionChanged += OnItemSelectionChanged;
            return viewItem;
        }

        /// <summary>
        /// Pages start checked exactly when they are active. Containers start partial (null) when
        /// any page below them is active and unchecked otherwise, so they never start fully
        /// checked. For a section with three pages, one of them active, the section starts null and
        /// that page true.
        /// </summary>
        private bool? GetInitialCheckedState(OneNoteObject anObject)
        {
            // for pages, grab the state of the IsActive flag.
            if (anObject is Page)
            {
                return anObject.IsActive;
            }

            // if it's active make it null.
            if (anObject.IsActive)
            {
                return null;
            }

            return false;
        }

        /// <summary>
        /// Ready means at least one page is checked. With no subscriber nothing is recomputed, so
        /// the stored state can be out of date when a handler is attached later. The event fires
        /// only on a change, for example from false to true when the first page is checked, and not
        /// again when a second page is checked.
        /// </summary>
        private void OnItemSelectionChanged()
        {
            // ready state is determined by checking to see if any page is selected.
            if (ReadyStateChanged != null)
            {
                bool oldReadyState = myReadyState;

                myReadyState = SelectedPages.Any();
                if (oldReadyState != myReadyState)
                {
                    FireReadyStateChangedEvent(myReadyState);
                }
            }
        }
        #endregion

        #region ReadyStateChanged

        /// <summary>
        /// Handlers receive the new ready value in the event arguments.
        /// </summary>
        public delegate void ViewModelReadyStateChanged(ViewModelReadyStateEventArgs anEventArgs);
        public event ViewModelReadyStateChanged ReadyStateChanged;

        #endregion

        #region Private

        /// <summary>
        /// Used to resolve checked page ids back to Page objects.
        /// </summary>
        private readonly OneNoteModel myModel;
        private readonly ObservableCollection<OneNoteViewItem> myChildren = new ObservableCollection<OneNoteViewItem>();
        private readonly string myDefaultPackagePath = string.Empty;

        private bool myReadyState;

        private const int EXPECTED_NUM_COLORS = 16;
        /// <summary>
        /// Static, so every view model shares the map and it is filled once per process.
        /// </summary>
        private static readonly Dictionary<string, OneNoteColor> myColorStringToColorMap = new Dictionary<string, OneNoteColor>(EXPECTED_NUM_COLORS);
        #endregion   
    }

}
