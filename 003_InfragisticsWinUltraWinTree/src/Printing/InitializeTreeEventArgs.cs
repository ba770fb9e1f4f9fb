using System;

namespace Infragistics.Win.UltraWinTree.Printing
{
	/// <summary>
	/// Event data of the InitializeTree event (see <see cref="InitializeTreeEventHandler"/>).
	/// </summary>
	public class InitializeTreeEventArgs : EventArgs
	{
	}
}
