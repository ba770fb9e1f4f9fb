using System;

namespace Infragistics.Win.UltraWinTree.Design
{
	#region DataSourceEventHandler Delegate

	/// <summary>
	/// A delegate that wraps the event handlers for events related to data sources.
	/// </summary>
	public delegate void DataSourceEventHandler(object sender, DataSourceEventArgs e);

	#endregion DataSourceEventHandler Delegate
	
	#region ITreeDesignInfo Interface

	/// <summary>
	/// The interface for misc design-time only settings.
	/// </summary>
	public interface ITreeDesignInfo
	{
		#region PreventColumnOverlap

		/// <summary>
		/// Gets or sets a value indicating whether the designer should prevent column overlap.  The default is False.
		/// </summary>
		/// <remarks>
		/// <p class="body">This designer property prevents a scroll position being applied through the column overlap code.</p>
		/// </remarks>
		bool PreventColumnOverlap { get; set; }

		#endregion PreventColumnOverlap

		#region ForceSpanResizeMode

		/// <summary>
		/// Gets or sets a value indicating whether the resize mode of the last visible column is forced to be span. The default is False.
		/// </summary>
		/// <remarks>
		/// <p class="body">This designer property allows the resize mode of the last visible column can be forced to be span.</p>
		/// </remarks>
		bool ForceSpanResizeMode { get; set; }

		#endregion ForceSpanResizeMode

		#region Events

		/// <summary>
		/// Occurs immediately before the data source is set.
		/// </summary>
		event DataSourceEventHandler BeforeDataSourceChanged;

		#endregion Events
	}

	#endregion ITreeDesignInfo Interface
}
