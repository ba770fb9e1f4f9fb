namespace Infragistics.UltraChart.Data.Series
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using Infragistics.UltraChart.Resources;

	/// <summary>
	/// A place to specify where data appearance data should come from for a numeric time type <see cref="System.Data.DataTable"/>.
	/// </summary>
	/// <remarks>
	/// Typically used by <see cref="NumericTimeSeries"/> instances.
	/// </remarks>
	public class NumericTimeSeriesDataAppearance : SeriesDataAppearance
	{
		/// <summary>
		/// Constructs a <see cref="NumericTimeSeriesDataAppearance"/> instance
		/// </summary>
		public NumericTimeSeriesDataAppearance() : this( null ) {}

		/// <summary>
		/// Constructs a <see cref="NumericTimeSeriesDataAppearance"/> instance
		/// </summary>
		/// <param name="chartComponent">Reference to the chart control object.</param>
		public NumericTimeSeriesDataAppearance( IChartComponent chartComponent ) : base( chartComponent ) { }

		#region Backing Members

		/// <summary>
		/// Both column names start as null, meaning unset; no DefaultValue attribute is declared
		/// for either property.
		/// </summary>
		private String _ValueColumn;
		/// <summary>
		/// Pairs with the value column, giving each numeric value its time from the same row.
		/// </summary>
		private String _TimeValueColumn;

		#endregion Backing Members

		#region Public Members

		#region ValueColumn

		/// <summary>
		/// Provides a means to select the Numeric column in the <see cref="DataSource"/> that will act as a new Value
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String ValueColumn
		{
			get { return this._ValueColumn; }
			set 
			{
				// Stored as given, with no check that the column exists or holds numeric values.
				this._ValueColumn = value; 
			}
		}

		#endregion ValueColumn

		#region TimeValueColumn

		/// <summary>
		/// Provides a means to select the DateTime column in the <see cref="DataSource"/> that will act as a time value for a numeric value.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesDateTimeDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String TimeValueColumn
		{
			get { return this._TimeValueColumn; }
			// Stored as given, with no check that the column exists or holds DateTime values.
			set { this._TimeValueColumn = value; }
		}

		#endregion TimeValueColumn

		#endregion Public Members
	}
}
