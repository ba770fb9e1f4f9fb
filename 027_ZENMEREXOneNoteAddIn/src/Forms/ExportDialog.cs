/*
 * Lets the user pick pages to export in a hosted tree bound to an export view model, choose
 * whether linked files go along, and pick the package path. The constructor wraps the model in the
 * view model, binds the tree to it and listens for its ready-state changes, which enable or
 * disable OK. Clicking OK opens a save dialog seeded with a name from the model and the view
 * model's default folder; accepting it stores the path, marks the details ready and closes.
 * Callers may read ExportDetails only after the dialog closes that way, because any other close
 * leaves it throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ZENMEREX.OneNote.AddIn.Core;
using ZENMEREX.OneNote.AddIn.OneNote;
using ZENMEREX.OneNote.AddIn.Properties;
using ZENMEREX.OneNote.AddIn.ViewModel;

namespace ZENMEREX.OneNote.AddIn.Forms
{
    public partial class ExportDialog : Form
    {
        private readonly OneNoteExportViewModel myViewModel;
        private readonly OneNoteModel myModel;

        private string myPackageLocation = string.Empty;
        private bool myExportDetailsReady;

        public ExportDialog(OneNoteModel aModel)
        {
            InitializeComponent();

            myViewModel = new OneNoteExportViewModel(aModel);
            myModel = aModel;

            // Sets the first OK state from any pages already selected, before any ready-state
            // event can arrive.
            okButton.Enabled = myViewModel.SelectedPages.Any();

            // Setup the tree view data binding.
            exportTreeView1.myExportViewModel = myViewModel;
            // The tree needs its view model assigned before binding is set up.
            exportTreeView1.SetupDataBinding();

            myViewModel.ReadyStateChanged += ModelReadyStateChanged;
        }

        public OneNoteExportDetails ExportDetails
        {
            get
            {
                // Only OkButtonClick sets this flag, after a save path has been accepted.
                if (!myExportDetailsReady)
                {
                    throw new InvalidOperationException("You cannot get the export details before the dialog data has been accepted by the user.");
                }

                OneNoteExportDetails exportDetails = new OneNoteExportDetails
                {
                    IncludeLinkedFiles = includeAttachmentsCheckBox.Checked,
                    PackageLocation = myPackageLocation,
                    PagesToExport = myViewModel.SelectedPages
                };

                return exportDetails;
            }
        }

        private void ModelReadyStateChanged(ViewModelReadyStateEventArgs anEventArgs)
        {
            okButton.Enabled = anEventArgs.Ready;
        }

        private void OnHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the event stops the form from switching to its context-help cursor, and
            // the help resource is opened instead.
            e.Cancel = true;
            
            System.Diagnostics.Process.Start(Resources.ExportDialog_HelpRedirectUrl);
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            bool closeDialog = false;
            // Reopens the save dialog until a path is accepted or the dialog is cancelled; only a
            // caught PathTooLongException loops again.
            while (!closeDialog)
            {
                using (var fileSaveDialog = new SaveFileDialog())
                {
                    fileSaveDialog.Title = Resources.ExportDialog_OkButtonClick_Save_OneNote_Package;
                    fileSaveDialog.Filter = Resources.ExportDialog_OkButtonClick_OneNote_Export_Package_File_Filter;
                    fileSaveDialog.FileName = Resources.ExportDialog_DefaultPackageName;
                    fileSaveDialog.FileName = myModel.GetPackageNameBasedOnSelection(new List<Page>(myViewModel.SelectedPages));
                    
                    // Creating the default folder first lets the save dialog open inside it.
                    if (!Directory.Exists(myViewModel.DefaultPackagePath))
                    {
                        Directory.CreateDirectory(myViewModel.DefaultPackagePath);
                    }

                    fileSaveDialog.InitialDirectory = myViewModel.DefaultPackagePath;

                    if (fileSaveDialog.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            myPackageLocation = fileSaveDialog.FileName;
                            // The flag is set before Close so the caller can read ExportDetails
                            // once ShowDialog returns.
                            myExportDetailsReady = true;
                            Close();
                            closeDialog = true;
                        }
                        catch (PathTooLongException)
                        {
                            MessageBox.Show(Resources.ExportDialog_FileSaveError_Message, Resources.ExportDialog_OkButtonClick_Save_OneNote_Package, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        // The OK button's own DialogResult has already marked the form OK by the
                        // time this handler runs, so a cancelled save dialog must reset it to
                        // Cancel.
                        DialogResult = DialogResult.Cancel;
                        Close();
                        closeDialog = true;
                    }
                }
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
