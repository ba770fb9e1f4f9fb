using System;

namespace Infragistics.Win.UltraWinTree.Design
{
	/// <summary>
	/// Event data of the data source events (see <see cref="DataSourceEventHandler"/>).
	/// </summary>
	public class DataSourceEventArgs : EventArgs
	{
	}
}
