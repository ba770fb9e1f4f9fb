namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Enumerated value that indicates when UltraTree applies changes.
	/// </summary>
	/// <remarks>
	/// <p class="body">The state of the UltraTree object is <b>platform independent</b>.</p>
	/// </remarks>
	public enum UpdateMode
	{
		/// <summary>
		/// Updates the tree as soon as the application changes the ActiveNode property.
		/// </summary>
		OnActiveNodeChange = 0,

		/// <summary>
		/// Updates the tree as soon as the application changes the ActiveNode property or loses focus.
		/// </summary>
		OnActiveNodeChangeOrLostFocus = 1,

		/// <summary>
		/// Updates the tree as soon as the application changes the ActiveCell property.
		/// </summary>
		OnActiveCellChange = 2,

		/// <summary>
		/// Updates the tree as soon as the application changes the ActiveCell property or loses focus.
		/// </summary>
		OnActiveCellChangeOrLostFocus = 3
	}
}
