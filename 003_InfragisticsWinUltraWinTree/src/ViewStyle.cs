namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Enumerated value that indicates the different styles in which nodes and their sub-elements appear within the tree.
	/// </summary>
	/// <remarks>
	/// <p class="body">The state of the UltraTree is platform independent.</p>
	/// </remarks>
	public enum ViewStyle
	{
		/// <summary>
		/// Unspecified view style.
		/// </summary>
		Default = 0,

		/// <summary>
		/// Standard Windows Explorer view style.
		/// </summary>
		Standard = 1,

		/// <summary>
		/// OutlookExpress Windows Explorer view style.
		/// </summary>
		OutlookExpress = 2,

		/// <summary>
		/// Create grid with cell within the tree.
		/// </summary>
		Grid = 3,

		/// <summary>
		/// Create grid with cell within the tree that is not subject to the normal rigidity of a grid.
		/// </summary>
		FreeForm = 4,
	}
}
