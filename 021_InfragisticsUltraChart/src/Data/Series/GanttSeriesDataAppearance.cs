namespace Infragistics.UltraChart.Data.Series
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Shared.Styles;

	/// <summary>
	/// A place to specify where data appearance data should come from for a gantt-type <see cref="System.Data.DataTable"/>.
	/// </summary>
	/// <remarks>
	/// Typically used by <see cref="GanttSeries"/> instances.
	/// </remarks>
	public class GanttSeriesDataAppearance : SeriesDataAppearance
	{
		#region Private Data members
		/// <summary>
		/// Unlike the four-dimensional appearance, these column names start as null rather than
		/// empty, and no DefaultValue or ShouldSerialize members are declared for them here.
		/// </summary>
		private String _StartTimeColumn;
		private String _EndTimeColumn;
		/// <summary>
		/// The ID column and the link column below both use the Int32 column editor, so a row's
		/// link value is expected to hold another row's entry ID.
		/// </summary>
		private String _TimeEntryIDColumn;
		private String _LinkToIDColumn;
		private String _PercentCompleteColumn;
		private String _OwnerColumn;
		#endregion Private Data members
		
		/// <summary>
		/// Constructs a <see cref="GanttSeriesDataAppearance"/> instance
		/// </summary>
		public GanttSeriesDataAppearance() : this( null ) {}

		/// <summary>
		/// Constructs a <see cref="GanttSeriesDataAppearance"/> instance
		/// </summary>
		/// <param name="chartComponent">Reference to the chart control object.</param>
		public GanttSeriesDataAppearance( IChartComponent chartComponent ) : base( chartComponent ) {}

		#region Column Names
		/// <summary>
		/// Provides a means to select the DateTime column in the <see cref="DataSource"/> that will act as a starting time
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesDateTimeDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String StartTimeColumn
		{
			// The value is stored as given, with no check that the column exists or holds DateTime
			// values.
			get { return _StartTimeColumn; }
			set { _StartTimeColumn = value; }
		}

		/// <summary>
		/// Provides a means to select the DateTime column in the <see cref="DataSource"/> that will act as an end time.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesDateTimeDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String EndTimeColumn
		{
			// The value is stored as given, with no check that the column exists or holds DateTime
			// values.
			get { return _EndTimeColumn; }
			set { _EndTimeColumn = value; }
		}
		
		/// <summary>
		/// Provides a means to select the Int32 column in the <see cref="DataSource"/> that will act as an TimeEntryID.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesInt32DataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String TimeEntryIDColumn
		{
			// The value is stored as given, with no check that the column exists or holds Int32
			// values.
			get { return _TimeEntryIDColumn; }
			set { _TimeEntryIDColumn = value; }
		}
		
		/// <summary>
		/// Provides a means to select the Int32 column in the <see cref="DataSource"/> that will represent a reference to a TimeEntry.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesInt32DataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String LinkToIDColumn
		{
			// The value is stored as given, with no check that it names an Int32 column or that
			// linked IDs exist.
			get { return _LinkToIDColumn; }
			set { _LinkToIDColumn = value; }
		}
		
		/// <summary>
		/// Provides a means to select the Numeric column in the <see cref="DataSource"/> that will provide the values for a percent complete.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String PercentCompleteColumn
		{
			// No range is applied to the percent values here; whatever the column holds is passed
			// on.
			get { return _PercentCompleteColumn; }
			set { _PercentCompleteColumn = value; }
		}
		
		/// <summary>
		/// Provides a means to select the String column in the <see cref="DataSource"/> that will provide ownership for the entry
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A DataSource can have more than one column, from which the user can select which column is used as the source of numeric
		/// values that will be plotted on the chart.
		/// </para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesStringDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		public String OwnerColumn
		{
			// The value is stored as given, with no check that the column exists or holds strings.
			get { return _OwnerColumn; }
			set { _OwnerColumn = value; }
		}
		#endregion Column Names
	}
}
