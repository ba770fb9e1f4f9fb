/*
 * Puts a control on a fully transparent 100x100 form that stays out of the taskbar, so the control
 * gets a shown window without the user seeing it. Call Show before Close, since Close closes and
 * disposes the form that Show creates.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZENMEREX.Tools.ImportConverters.Evernote
{
    public class HiddenControlHost
    {
        public HiddenControlHost(Control aControl)
        {
            myControl = aControl;
        }

        public Control Control
        {
            get { return myControl; }
        }

        public void Show()
        {
            myForm = new Form();
            myForm.ShowInTaskbar = false;
            // Zero opacity hides the form while it still counts as shown, so the control it holds
            // is still created and live.
            myForm.Opacity = 0;
            myForm.Text = string.Empty;
            myForm.Size = new Size(100, 100);
            myForm.Controls.Add(myControl);
            myForm.Show();
        }

        public void Close()
        {
            myForm.Close();
            // The form is disposed right after closing, so each Show builds a new form.
            myForm.Dispose();
        }

        private Form myForm;
        private Control myControl;
    }
}
