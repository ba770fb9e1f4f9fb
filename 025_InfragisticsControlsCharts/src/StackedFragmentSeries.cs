namespace Infragistics.Controls.Charts
{
	/// <summary>
	/// One series of a stacked series, found by its name in a <see cref="StackedSeriesCollection"/>.
	/// </summary>
	public class StackedFragmentSeries
	{
		/// <summary>
		/// The series name.
		/// </summary>
		public string Name { get; set; }
	}
}
