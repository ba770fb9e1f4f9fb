namespace Infragistics.UltraChart.Data.Series
{
	/// <summary>
	/// A data point of a chart series (held by ValueInfo).
	/// </summary>
	public interface IDataPoint
	{
	}
}
