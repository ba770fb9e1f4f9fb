namespace Infragistics.UltraChart.Data.Series
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using Infragistics.UltraChart.Resources;

	/// <summary>
	/// A place to specify where data appearance data should come from for a numeric type <see cref="System.Data.DataTable"/>.
	/// </summary>
	/// <remarks>
	/// Typically used by <see cref="NumericSeries"/> instances.
	/// </remarks>
	public class NumericSeriesDataAppearance : SeriesDataAppearance
	{
		/// <summary>
		/// Constructs a <see cref="NumericSeriesDataAppearance"/> instance
		/// </summary>
		public NumericSeriesDataAppearance() : this( null ) {}

		/// <summary>
		/// Constructs a <see cref="NumericSeriesDataAppearance"/> instance
		/// </summary>
		/// <param name="chartComponent">Reference to the chart control object.</param>
        public NumericSeriesDataAppearance( IChartComponent chartComponent ) : base( chartComponent ) { }

        #region Backing Members

		/// <summary>
		/// Null is the default, matching DefaultValue(null) on the property, so an unset column is
		/// not persisted.
		/// </summary>
		private String _ValueColumn;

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
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		[Infragistics.Win.UltraWinChart.PersistenceMode( Infragistics.Win.UltraWinChart.PersistenceMode.Attribute )]
		[NotifyParentProperty( true)]
		[DefaultValue( null )]		
		public String ValueColumn
		{
			// The value may be null when no column has been chosen.
			get { return this._ValueColumn; }
			set 
			{
				// Stored as given, with no check that the column exists or holds numeric values.
				this._ValueColumn = value; 
			}
		}

		#endregion ValueColumn

		#endregion Public Members
	}
}
