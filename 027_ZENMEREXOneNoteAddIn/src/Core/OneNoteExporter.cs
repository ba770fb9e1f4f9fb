using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using log4net;
using ZENMEREX.OneNote.AddIn.Core.Exceptions;
using ZENMEREX.OneNote.AddIn.Forms;
using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// Runs one export on a background worker while the calling thread either shows a modal
    /// progress dialog or pumps messages, then rethrows any worker failure as a
    /// OneNoteExportException. A single instance caches its package, so it serves one export.
    /// </summary>
    public class OneNoteExporter : IOneNoteExporter
    {
        #region private member fields

        private ILog myLogger;
        private IPackage myPackage;
        private ExportProgressDialog myExportProgressDialog;
        private OneNoteExportDetails myCurrentExportDetails;
        private IOneNoteApplication myOneNoteApplication;
        private bool myBackgroundWorkerComplete;
        private Exception myWorkerException;

        #endregion

        #region public members

        public OneNoteExporter()
        {
        }

        /// <summary>
        /// This constructor is mostly for unit tests, allows the logger and package to be set explicitly.
        /// </summary>
        public OneNoteExporter(ILog aLogger, IPackage aPackage)
        {
            myLogger = aLogger;
            myPackage = aPackage;
        }

        /// <summary>
        /// Export Selected Notebooks from OneNote into the Package
        /// </summary>
        /// <param name="aOneNoteExportDetails"></param>
        /// <param name="aOneNoteApplication"></param>
        /// <param name="aDisplayProgress"></param>
        /// <returns></returns>
        public bool Export(OneNoteExportDetails aOneNoteExportDetails, IOneNoteApplication aOneNoteApplication, bool aDisplayProgress)
        {
            // Null arguments throw, but an empty package location or an empty page list returns
            // false without touching the package or the worker.
            if (aOneNoteExportDetails == null)
            {
                throw new ArgumentNullException("aOneNoteExportDetails");
            }

            if (aOneNoteApplication == null)
            {
                throw new ArgumentNullException("aOneNoteApplication");
            }

            if (string.IsNullOrEmpty(aOneNoteExportDetails.PackageLocation) ||
                !aOneNoteExportDetails.PagesToExport.Any())
            {
                // Nothing to export
                return false;
            }

            Logger.Info("Export called");

            myCurrentExportDetails = aOneNoteExportDetails;
            myOneNoteApplication = aOneNoteApplication;

            if (aDisplayProgress)
            {
                // Create a dialog to indicate progress
                myExportProgressDialog = new ExportProgressDialog(aOneNoteExportDetails.PagesToExport.Count());
            }

            // A new worker is made for each call, and its handlers are attached here and detached
            // by CleanupWorker afterwards.
            var theWorker = new BackgroundWorker();
            SetupWorker(theWorker);

            // Do background operation flat out without progress
            theWorker.RunWorkerAsync();

            // wait for background thread to finish, (progress) UI should pump events for responsive application
            if (aDisplayProgress)
            {
                var window = new NativeWindow();
                // The dialog is parented to the OneNote window handle so that it is modal over
                // OneNote rather than over a window of this process.
                window.AssignHandle(new IntPtr((long)myOneNoteApplication.OneNoteWindowHandle)); // required to support focus for all platforms
                var theResult = myExportProgressDialog.ShowDialog(window);
                // Cancel only matters if the worker is still running. If the worker has already
                // finished, the result is handled like a normal completion below.
                if (theResult == DialogResult.Cancel && !myBackgroundWorkerComplete)
                {
                    // Cancelling returns at once without waiting. The worker sees
                    // CancellationPending between pages and deletes the partial package itself.
                    theWorker.CancelAsync();
                    CleanupDialog();
                    return false;
                }
            }
            else
            {
                // This busy loop keeps the UI thread pumping, so the RunWorkerCompleted handler
                // can run and set the flag. Without the pumping the loop would never end.
                while (!myBackgroundWorkerComplete)
                {
                    Application.DoEvents();
                }
            }

            CleanupWorker(theWorker);

            // myWorkerException is set from e.Error in the completion handler, which runs before
            // either wait ends.
            if (myWorkerException != null)
            {
                // Export failures that already carry page details are rethrown unchanged. Any
                // other exception is wrapped once.
                if (myWorkerException is OneNoteExportException)
                {
                    // this must be trapped by the caller
                    throw myWorkerException;
                }

                throw new OneNoteExportException("An error occured during the OneNote export process", myWorkerException);
            }

            return true;
        }

        #endregion

        #region private members

        private void SetupWorker(BackgroundWorker aWorker)
        {
            aWorker.WorkerReportsProgress = true;
            aWorker.WorkerSupportsCancellation = true;
            aWorker.DoWork += BackgroundExportDoWork;
            aWorker.RunWorkerCompleted += BackgroundExportCompleted;
            aWorker.ProgressChanged += BackgroundExportProgressChanged;
        }

        private void CleanupWorker(BackgroundWorker aWorker)
        {
            aWorker.DoWork -= BackgroundExportDoWork;
            aWorker.RunWorkerCompleted -= BackgroundExportCompleted;
            aWorker.ProgressChanged -= BackgroundExportProgressChanged;
        }

        /// <summary>
        /// Gets the Logger to be used in the exporter
        /// </summary>
        private ILog Logger
        {
            get
            {
                if (myLogger == null)
                {
                    myLogger = LogManager.GetLogger(typeof (OneNoteExporter));
                }

                return myLogger;
            }
        }

        // package will not be create until needed. (backgroundworker needs to be created first)
        private IPackage Package
        {
            // The package is created lazily on first use, which is on the worker thread, and only
            // after Export has stored the details. Calling it earlier throws.
            get
            {
                if (myPackage == null)
                {
                    if(myCurrentExportDetails == null)
                    {
                        throw new InvalidOperationException("Cannot create a package without Export Details");
                    }
                    CreatePackage(myCurrentExportDetails.PackageLocation);
                }

                return myPackage;
            }
        }

        /// <summary>
        /// Runs on the worker thread. Each page is saved to XML, copied into the package and then
        /// removed from OneNote before the next page is started.
        /// </summary>
        private void BackgroundExport(OneNoteExportDetails aOneNoteExportDetails, IOneNoteApplication aOneNoteApplication, BackgroundWorker aWorker)
        {
            Logger.Debug("Package created: " + aOneNoteExportDetails.PackageLocation);

            // Process each page...
            foreach (var page in aOneNoteExportDetails.PagesToExport)
            {
                // Cancellation is checked once per page, so a page that is already in progress is
                // always finished first.
                if (aWorker.CancellationPending)
                {
                    CleanupOnCancel();
                    return;
                }

                // Publish the notebook page to XML and add this to the package
                string theOneNoteExportFile = aOneNoteApplication.SavePageContents(page);
                Logger.Debug(string.Format("Page published: {0}", page.HierarchicalName));

                // Add page to the package
                try
                {
                    if (AddPage(page, aOneNoteExportDetails.IncludeLinkedFiles, theOneNoteExportFile))
                    {
                        Logger.Debug("Page added");
                    }
                    else
                    {
                        // Both the false result and any exception delete the package before
                        // throwing. The throw inside this try is caught by the catch below, so
                        // CleanupOnCancel runs a second time.
                        CleanupOnCancel();
                        throw new OneNoteExportException(string.Format("Unable to add page {0}", page.Name), null, page);
                    }
                }
                catch (Exception aException)
                {
                    CleanupOnCancel();
                    throw new OneNoteExportException(string.Format("Unable to add page {0}", page.Name), aException, page);
                }

                Logger.Debug("Page added");

                // Free resources by removing the page from OneNote
                aOneNoteApplication.DeletePageContents(page);
                Logger.Debug("Page deleted");

                // Each call reports one step. The progress handler always adds 1, whatever
                // percentage is passed.
                aWorker.ReportProgress(1);
            }

            // The manifest is written even if cancellation arrived during the last page. In that
            // case the file is deleted straight after by the check below.
            Finalise();

            if (aWorker.CancellationPending)
            {
                CleanupOnCancel();
                return;
            }

            Logger.Info("Package saved");
        }

        /// <summary>
        /// Deletes the package file and logs the cancel message even if the delete throws. This
        /// path is also used for export errors.
        /// </summary>
        private void CleanupOnCancel()
        {
            try
            {
                Package.DeleteFile();
            }
            finally
            {
                Logger.Info("User cancelled the export.");
            }
        }

        /// <summary>
        /// Background Export to Package has completed (cancelled, errored, completed)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundExportCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // unblock the ExportProgressDialog
            myBackgroundWorkerComplete = true;

            // tell the user we are done
            if (myExportProgressDialog != null)
            {
                myExportProgressDialog.Close();
                CleanupDialog();
            }

            myWorkerException = e.Error;
        }

        private void CleanupDialog()
        {
            myExportProgressDialog.Dispose();
            myExportProgressDialog = null;
        }

        /// <summary>
        /// Export to Package a BackgroundWork Task
        /// </summary>
        /// <param name="aSender">BackgroundWorker object</param>
        /// <param name="anEventArgs"></param>
        private void BackgroundExportDoWork(object aSender, DoWorkEventArgs anEventArgs)
        {
            var worker = aSender as BackgroundWorker;

            if (worker != null && !worker.CancellationPending)
            {
                BackgroundExport(myCurrentExportDetails, myOneNoteApplication, worker);
            }
        }

        /// <summary>
        /// Provide progress (from the BackgroundWorker) while export is in progress
        /// This will ensure all marshalling is done on UI thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundExportProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (myExportProgressDialog != null)
            {
                // Invoke marshals the update onto the thread that owns the dialog. The same dialog
                // is shared, and it is null when progress is not shown.
                myExportProgressDialog.Invoke((MethodInvoker)(() => myExportProgressDialog.UpdateProgress(1)));
            }
        }

        /// <summary>
        /// Create the Export Package
        /// </summary>
        /// <param name="aPackageFilepath"></param>
        private void CreatePackage(string aPackageFilepath)
        {
            // The package filename is used as the package name also
            string thePackageName = System.IO.Path.GetFileNameWithoutExtension(aPackageFilepath);

            // Create the package (with notebook page hierarchy)
            myPackage = new Package(thePackageName, DateTime.Now, aPackageFilepath);
        }

        /// <summary>
        /// Add a notebook page to the export package
        /// </summary>
        /// <param name="aPage"></param>
        /// <param name="anExportLinkedFiles"></param>
        /// <param name="aPublishedPagePath"></param>
        /// <returns>true if page added</returns>
        private bool AddPage(Page aPage, bool anExportLinkedFiles, string aPublishedPagePath)
        {
            // Both out values stay null when the page file is missing. In that case the method
            // returns false and no manifest entry is written.
            string theUpdatedPageHierarchicalName, thePageArchivePath;

            // Copy the published page Xml to the package
            Package.AddPageFile(aPage.HierarchicalName, aPublishedPagePath, out theUpdatedPageHierarchicalName, out thePageArchivePath);

            if (thePageArchivePath != null && aPage.Detail != null)
            {
                // Post process the xml file to insert the correct path and extract metadata
                var nvcxWriter = new NvcxWriter(theUpdatedPageHierarchicalName, thePageArchivePath);

                nvcxWriter.AddMetaData(aPage.Detail.Author, aPage.Created, aPage.LastModified);
                nvcxWriter.AddPrimaryDocument(thePageArchivePath);

                // A linked file that cannot be added is still written to the page XML, but only as
                // a reference.
                if (anExportLinkedFiles)
                {
                    // add all attached files to the package
                    var theLinkedFiles = aPage.Detail.LinkedFiles;

                    Logger.Debug(string.Format("Adding {0} linked files", theLinkedFiles.Count()));
                    foreach (LinkedFile theLinkedFile in theLinkedFiles)
                    {
                        string theAttachedFileArchivePath = Package.AddAttachedFile(theUpdatedPageHierarchicalName, theLinkedFile.FileLocation);

                        if (theAttachedFileArchivePath != null)
                        {
                            nvcxWriter.AddAttachedDocument(theLinkedFile.Name, theAttachedFileArchivePath);
                        }
                        else
                        {
                            // some files (and links to other page names) will be left as references only
                            Logger.Debug(string.Format("Linked file {0} add failed", theLinkedFile.Name));
                        }
                    }
                }

                // save the Nvcx xml file
                Package.AddPage(theUpdatedPageHierarchicalName, aPage.LastModified, nvcxWriter.Save());

                return true;
            }

            return false;
        }

        /// <summary>
        /// Save and close the package
        /// </summary>
        private void Finalise()
        {
            Package.Save();
        }

        #endregion
    }
}
