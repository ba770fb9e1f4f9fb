namespace Infragistics.Win.UltraWinTree.Printing
{
	/// <summary>
	/// Represents the method that allows intervention prior to printing, print preview, or print layout of a node by a printer tree.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An InitializeTreeEventArgs that contains the event data.</param>
	public delegate void InitializeTreeEventHandler(object sender, InitializeTreeEventArgs e);
}
