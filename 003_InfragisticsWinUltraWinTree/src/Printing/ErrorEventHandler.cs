namespace Infragistics.Win.UltraWinTree.Printing
{
	/// <summary>
	/// Represents the method that handles an Error event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An ErrorEventArgs that contains the event data.</param>
	public delegate void ErrorEventHandler(object sender,ErrorEventArgs e);
}
