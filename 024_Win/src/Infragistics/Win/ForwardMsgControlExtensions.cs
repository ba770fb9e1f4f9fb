using System;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public static class ForwardMsgControlExtensions
    {
		public static void ForwardMsg (this Control control, ref Message m)
		{
			if(control is Infragistics.Win.IForwardMsg)
			{
				// Clearing the flag consumes it, so the next call leaves m untouched unless the
				// flag is set again.
				if(((Infragistics.Win.IForwardMsg)control).ByPassMsg)
				{
                    ((Infragistics.Win.IForwardMsg)control).ByPassMsg = false;
					m.Result = (IntPtr) (-1);

					// We should also try to forward the message to any IForwardMsg parents.
					// The direct parent is used so that any number of levels is handled.
					if (null != control.Parent && control.Parent is Infragistics.Win.IForwardMsg)
						((Infragistics.Win.IForwardMsg)control.Parent).ByPassMsg = true;

				}
			}
			else
			{
				// Controls without IForwardMsg always set the result and flag their parent.
				m.Result = (IntPtr) (-1);
				// Also bypass the message on an IForwardMsg parent.
				if(control.Parent != null)
				{
					if(control.Parent is Infragistics.Win.IForwardMsg)
					{
						((Infragistics.Win.IForwardMsg)control.Parent).ByPassMsg = true;
					}
				}
			}
		}
    }
}
