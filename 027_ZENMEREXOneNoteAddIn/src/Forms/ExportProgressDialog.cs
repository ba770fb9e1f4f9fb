/*
 * Shows a progress bar with a Cancel button that only closes the form; the constructor that takes
 * a maximum sizes the bar, and UpdateProgress advances it.
 */
using System;
using System.Windows.Forms;

namespace ZENMEREX.OneNote.AddIn.Forms
{
    public partial class ExportProgressDialog : Form
    {
        public ExportProgressDialog()
        {
            InitializeComponent();
        }

        public ExportProgressDialog(int anProgressMaximum)
        {
            InitializeComponent();
            progressBar.Maximum = anProgressMaximum;
            // Reset the progress back to 0.
            progressBar.Value = 0;
        }

        public void UpdateProgress(int anUpdateValue)
        {
            if (progressBar.Value < progressBar.Maximum)
            {
                // Clamped at the maximum: with maximum 10 and value 8, a step of 5 gives 10.
                progressBar.Value = Math.Min(progressBar.Value + anUpdateValue, progressBar.Maximum);
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            Close();
        }
    }
}
