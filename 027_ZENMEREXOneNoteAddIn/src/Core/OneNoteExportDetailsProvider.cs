using System;
using System.Threading;
using System.Windows.Forms;
using ZENMEREX.OneNote.AddIn.Forms;
using ZENMEREX.OneNote.AddIn.OneNote;

namespace ZENMEREX.OneNote.AddIn.Core
{
    /// <summary>
    /// This OneNoteExportDetailsProvider will provide the mechanism for retrieving export data from the user;
    /// </summary>
    public class OneNoteExportDetailsProvider : IOneNoteExportDetailsProvider
    {
        /// <summary>
        /// Gets the export details from the user via UIs;
        /// </summary>
        /// <param name="aOneNoteModel">The OneNote model to derive the export details from;</param>
        /// <param name="aWindowHandle">The window handle required to get the user inputs;</param>
        /// <returns>Export details;</returns>
        public OneNoteExportDetails GetExportDetails(OneNoteModel aOneNoteModel, IntPtr aWindowHandle)
        {
            // to create a modal dialog, thread and the thread's STA;
            Thread uiDialogThread = new Thread(new ParameterizedThreadStart(GetUserInput));
            // Windows Forms dialogs require a single-threaded apartment, so a dedicated STA thread
            // is used regardless of the caller's apartment.
            uiDialogThread.SetApartmentState(ApartmentState.STA);

            // use this state object to transfer input to and output from the thread - specifically
            // for this in and out operation;
            UIThreadStateObject uiState = new UIThreadStateObject() { myOneNoteModel = aOneNoteModel, myWindowHandle = aWindowHandle }; ;
            uiDialogThread.Start(uiState);

            // we need the thread completed in order to get the response back from the thread which is this (parent)
            // threads object;
            uiDialogThread.Join();

            // Null when the user closed the dialog without OK.
            return uiState.myExportDetails;
        }

        /// <summary>
        /// Gets the export details from the (modal) UI dialog;
        /// </summary>
        /// <param name="aState">A UIThreadStateObject instance which is the instance being operated on, that then gets
        /// transferred on return;</param>
        private static void GetUserInput(object aState)
        {
            UIThreadStateObject stateObj = aState as UIThreadStateObject;

            // the native window object is to ensure that the ui dialog stays on top of OneNote.
            NativeWindow thisWindow = new NativeWindow();
            // Wrapping the OneNote window handle makes it the dialog's owner so the dialog stays
            // above OneNote.
            thisWindow.AssignHandle(stateObj.myWindowHandle);

            using (ExportDialog ed = new ExportDialog(stateObj.myOneNoteModel))
            {
                if (ed.ShowDialog(thisWindow) == DialogResult.OK)
                {
                    stateObj.myExportDetails = ed.ExportDetails;
                }
            }
        }

        /// <summary>
        /// These member variables are used to pass data between threads;
        /// </summary>
        internal class UIThreadStateObject
        {
            /// <summary>
            /// The onenote model instance which is to be passed to the thread;
            /// </summary>
            internal OneNoteModel myOneNoteModel;

            /// <summary>
            /// The export details instance, which will be returned from the thread;
            /// </summary>
            internal OneNoteExportDetails myExportDetails;

            /// <summary>
            /// The parent hanlde - this is so the dialog stays on top of the OneNote UI;
            /// </summary>
            internal IntPtr myWindowHandle;
        }
    }
}
