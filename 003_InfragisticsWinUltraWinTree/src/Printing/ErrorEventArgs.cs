using System;

namespace Infragistics.Win.UltraWinTree.Printing
{
	/// <summary>
	/// Event data of an Error event (see <see cref="ErrorEventHandler"/>).
	/// </summary>
	public class ErrorEventArgs : EventArgs
	{
	}
}
