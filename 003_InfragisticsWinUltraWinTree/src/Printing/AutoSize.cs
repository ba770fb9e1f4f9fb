namespace Infragistics.Win.UltraWinTree.Printing
{
	/// <summary>
	/// An enumeration of values indicating how the element will automatically adjust its size for printing.
	/// </summary>
	public enum AutoSize
	{
		/// <summary>
		/// No auto-sizing will be done.
		/// </summary>
		None = 0,

		/// <summary>
		/// The columns will be auto-sized to fit their contents.
		/// </summary>
		SizeColumnsToContent = 1,

		/// <summary>
		/// The nodes will be auto-sized to fit their contents.
		/// </summary>
		SizeNodesToContent = 2,

		/// <summary>
		/// Combination of 'SizeColumnsToContent' and 'SizeNodesToContent'.
		/// </summary>
		SizeColumnsAndNodesToContent = 3
	}
}
