namespace Infragistics.UltraChart.Data.Series
{
	/// <summary>
	/// A chart series (held by ValueInfo).
	/// </summary>
	public interface ISeries
	{
	}
}
