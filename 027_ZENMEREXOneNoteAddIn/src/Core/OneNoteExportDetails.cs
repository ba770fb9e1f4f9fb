using System.Collections.Generic;
using System.IO;
using ZENMEREX.OneNote.AddIn.OneNote;
using ZENMEREX.OneNote.AddIn.Properties;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// A DTO like class which holds the details for the export operation;
    /// </summary>
    public class OneNoteExportDetails
    {
        /// <summary>
        /// The save location of the OPC package;
        /// </summary>   
        private string myPackageLocation = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), Resources.OneNoteModel_DefaultPackageFolderName);

        /// <summary>
        /// Indicates whether or not to include linked files scheme;
        /// </summary>
        private bool myIncludeLinkedFiles = false;

        /// <summary>
        /// A list of pages to export;
        /// </summary>
        private IEnumerable<Page> myPagesToExport;

        /// <summary>
        /// Gets or sets the location of the package to be saved;
        /// </summary>
        public string PackageLocation
        {
            get { return myPackageLocation; }
            set { myPackageLocation = value; }
        }

        /// <summary>
        /// Gets or sets whether linked files are included;
        /// </summary>
        public bool IncludeLinkedFiles
        {
            get { return myIncludeLinkedFiles; }
            set { myIncludeLinkedFiles = value; }
        }

        /// <summary>
        /// Gets or sets the pages to export;
        /// </summary>
        public IEnumerable<Page> PagesToExport
        {
            // May be null until set; callers check it before use.
            get { return myPagesToExport; }
            set { myPagesToExport = value; }
        }
    }

}
