namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Represents the method that handles the <see cref="UltraTree.ValidateLabelEdit"/> event of a <see cref="UltraTree"/>.
	/// </summary>
	/// <param name="sender">
	/// The source of the event.
	/// </param>
	/// <param name="e">
	/// A <see cref="ValidateLabelEditEventArgs"/> that contains the event data.
	/// </param>
	/// <remarks>
	/// <p class="body">
	/// When you create a <see cref="ValidateLabelEditEventHandler"/> delegate, you identify the method that will handle the event.
	/// To associate the event with your event handler, add an instance of the delegate to the event. The event handler is called
	/// whenever the event occurs, unless you subsequently remove the delegate.
	/// </p>
	/// <seealso cref="ValidateLabelEditEventArgs"/>
	/// </remarks>
	public delegate void ValidateLabelEditEventHandler(object sender, ValidateLabelEditEventArgs e);
}
