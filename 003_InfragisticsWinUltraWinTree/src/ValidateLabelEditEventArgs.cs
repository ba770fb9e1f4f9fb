using System;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Event data of the ValidateLabelEdit event (see <see cref="ValidateLabelEditEventHandler"/>).
	/// </summary>
	public class ValidateLabelEditEventArgs : EventArgs
	{
	}
}
