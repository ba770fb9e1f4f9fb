namespace Infragistics.UltraChart.Data.Series
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Resources.Appearance;

	/// <summary>
	/// A places to specify where data appearance data should come from for a four dimensional-type <see cref="System.Data.DataTable"/>.
	/// </summary>
	/// <remarks>
	/// Typically used by <see cref="XYZValueSeries"/> instances.
	/// </remarks>
    public class FourDimensionalNumericSeriesDataAppearance : SeriesDataAppearance
	{
		/// <summary>
		/// Constructs a <see cref="FourDimensionalNumericSeriesDataAppearance"/> instance
		/// </summary>
        public FourDimensionalNumericSeriesDataAppearance() : this( null ) {}

		/// <summary>
		/// Constructs a <see cref="FourDimensionalNumericSeriesDataAppearance"/> instance
		/// </summary>
		/// <param name="chartComponent">Reference to chart control object.</param>
        public FourDimensionalNumericSeriesDataAppearance( IChartComponent chartComponent ) : base( chartComponent ) {}

		#region Column Names


		/// <summary>
		/// Empty means no W column is chosen; the field starts at the same value as DefaultValue so
		/// a fresh instance is not persisted.
		/// </summary>
		private string _ValueWColumn = "";

		/// <summary>
		/// Provides a means to select the W column in the <see cref="DataSource"/> that will act as source data.
		/// </summary>
		/// <remarks>
		/// <para class="body">A DataSource can have more than one column, from which the user can select which column is used as the source of numeric W values that could be plotted on the chart.</para></remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		[DefaultValue("")]
		public string ValueWColumn
		{
			get
			{
				return this._ValueWColumn;
			}
			set
			{
				this._ValueWColumn = value;
			}
		}

		/// <summary>
		/// Used by the designer to determine if this property should be persisted.
		/// </summary>
		/// <returns>True if persisted.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeValueWColumn()
		{
			// Null and empty both count as unset, so only a named column is written out by the
			// designer.
			return this.ValueWColumn != null && this.ValueWColumn.Length > 0;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetValueWColumn()
		{
			// Resets to the empty string rather than null, matching the field's start value and
			// the DefaultValue attribute.
			this.ValueWColumn = "";
		}
		
		/// <summary>
		/// Empty means no X column is chosen; the field starts at the same value as DefaultValue so
		/// a fresh instance is not persisted.
		/// </summary>
		private string _ValueXColumn = "";

		/// <summary>
		/// Provides a means to select the X column in the <see cref="DataSource"/> that will act as source data.
		/// </summary>
		/// <remarks>
		/// <para class="body">A DataSource can have more than one column, from which the user can select which column is used as the source of numeric values X values.</para></remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		[DefaultValue("")]
		public string ValueXColumn
		{
			get
			{
				return this._ValueXColumn;
			}
			set
			{
				this._ValueXColumn = value;
			}
		}

		/// <summary>
		/// Used by the designer to determine if this property should be persisted.
		/// </summary>
		/// <returns>True if persisted.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeValueXColumn()
		{
			// Null and empty both count as unset, so only a named column is written out by the
			// designer.
			return this.ValueXColumn != null && this.ValueXColumn.Length > 0;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetValueXColumn()
		{
			// Resets to the empty string rather than null, matching the field's start value and
			// the DefaultValue attribute.
			this.ValueXColumn = "";
		}
		
		/// <summary>
		/// Empty means no Y column is chosen; the field starts at the same value as DefaultValue so
		/// a fresh instance is not persisted.
		/// </summary>
		private string _ValueYColumn = "";

		/// <summary>
		/// Provides a means to select the Y column in the <see cref="DataSource"/> that will act as source data.
		/// </summary>
		/// <remarks>
		/// <para class="body">A DataSource can have more than one column, from which the user can select which column is used as the source of numeric Y values that could be plotted on the chart.</para></remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		[DefaultValue("")]
		public string ValueYColumn
		{
			get
			{
				return this._ValueYColumn;
			}
			set
			{
				this._ValueYColumn = value;
			}
		}

		/// <summary>
		/// Used by the designer to determine if this property should be persisted.
		/// </summary>
		/// <returns>True if persisted.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeValueYColumn()
		{
			// Null and empty both count as unset, so only a named column is written out by the
			// designer.
			return this.ValueYColumn != null && this.ValueYColumn.Length > 0;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetValueYColumn()
		{
			// Resets to the empty string rather than null, matching the field's start value and
			// the DefaultValue attribute.
			this.ValueYColumn = "";
		}
		
		/// <summary>
		/// Empty means no Z column is chosen; the field starts at the same value as DefaultValue so
		/// a fresh instance is not persisted.
		/// </summary>
		private string _ValueZColumn = "";

		/// <summary>
		/// Provides a means to select the Z column in the <see cref="DataSource"/> that will act as source data.
		/// </summary>
		/// <remarks>
		/// <para class="body">A DataSource can have more than one column, from which the user can select which column is used as the source of numeric Z values that could be plotted on the chart.</para></remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		[DefaultValue("")]
		public string ValueZColumn
		{
			get
			{
				return this._ValueZColumn;
			}
			set
			{
				this._ValueZColumn = value;
			}
		}

		/// <summary>
		/// Used by the designer to determine if this property should be persisted.
		/// </summary>
		/// <returns>True if persisted.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeValueZColumn()
		{
			// Null and empty both count as unset, so only a named column is written out by the
			// designer.
			return this.ValueZColumn != null && this.ValueZColumn.Length > 0;
		}

		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ResetValueZColumn()
		{
			// Resets to the empty string rather than null, matching the field's start value and
			// the DefaultValue attribute.
			this.ValueZColumn = "";
		}
		
		#endregion Column Names
	}
}
