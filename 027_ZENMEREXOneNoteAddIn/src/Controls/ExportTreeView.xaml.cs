using System.Windows;
using System.Windows.Controls;
using ZENMEREX.OneNote.AddIn.ViewModel;

namespace ZENMEREX.OneNote.AddIn.Controls
{
    /// <summary>
    /// Interaction logic for ExportTreeView.xaml
    /// </summary>
    public partial class ExportTreeView
    {
        // I know, this is not the MVVM way, but it makes things a hell of a lot easier to maintain ...
        // It's not as if we'll ever want to swap out the VM for a refresh-job etc.
        public OneNoteExportViewModel myExportViewModel;

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportTreeView"/> class.
        /// </summary>
        public ExportTreeView()
        {
            InitializeComponent();
        }
        #endregion Constructors

        /// <summary>
        /// Call only after myExportViewModel is assigned. The field is read once here, so a view
        /// model assigned later is not shown until this runs again.
        /// </summary>
        public void SetupDataBinding()
        {
            treeView.DataContext = myExportViewModel;
            treeView.ItemsSource = myExportViewModel.Children;
        }
    }
}
