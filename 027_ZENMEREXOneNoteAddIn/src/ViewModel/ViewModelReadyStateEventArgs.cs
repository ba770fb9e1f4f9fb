using System;
using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn.ViewModel
{
    /// <summary>
    /// Event argument class for events sent from the view model.
    /// </summary>
    public class ViewModelReadyStateEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the view model is ready.
        /// </summary>
        /// <value><c>true</c> if ready; otherwise, <c>false</c>.</value>
        public bool Ready
        {
            // True when at least one page is checked for export, false when none is.
            get { return myReady; }
            set { myReady = value; }
        }
        #endregion

        #region Private

        private bool myReady;

        #endregion
    }
}
