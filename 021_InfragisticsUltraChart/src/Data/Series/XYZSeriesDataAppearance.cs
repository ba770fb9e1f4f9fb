/*
 * Holds the names of the data columns that supply the X, Y and Z values of a series, on top of the
 * appearance settings it inherits. Each property stores and returns its string unchanged, so
 * nothing here checks that a column exists or holds numbers.
 */
namespace Infragistics.UltraChart.Data.Series
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel;

    using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Resources.Appearance;
	using Infragistics.UltraChart.Resources.Serializer;

	/// <summary>
	/// Describes the appearance of an XYZ data series.
	/// </summary>
	public class XYZSeriesDataAppearance :
		SeriesDataAppearance
	{
		
		/// <summary>
		/// These three names stay null until set, since neither constructor assigns them.
		/// </summary>
		private string _ValueXColumn;
		private string _ValueYColumn;
		private string _ValueZColumn;

		
		/// <summary>
		/// Chains to the other constructor with no chart component, so both paths run the same base
		/// setup.
		/// </summary>
		public XYZSeriesDataAppearance() : this(null) 
		{
		}
		
		public XYZSeriesDataAppearance(IChartComponent chartComponent) : base(chartComponent)
		{
		}

        /// <summary>
        /// The attribute only tells a design-time property grid which editor to open for picking a
        /// numeric column; the setter accepts any string, null included.
        /// </summary>
        [Editor("Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueXColumn
		{
			set 
			{
				_ValueXColumn = value;
			}
			get 
			{
				return _ValueXColumn;
			}
		}

		/// <summary>
		/// Same editor as ValueXColumn, so the Y column name is stored exactly as given.
		/// </summary>
		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueYColumn
		{
			set 
			{
				_ValueYColumn = value;
			}
			get 
			{
				return _ValueYColumn;
			}
		}

		/// <summary>
		/// Same editor again, so the Z column name is stored exactly as given.
		/// </summary>
		[Editor("Infragistics.UltraChart.Resources.Editor.SeriesNumericDataColumnEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueZColumn
		{
			set 
			{
				_ValueZColumn = value;
			}
			get 
			{
				return _ValueZColumn;
			}
		}
	}
}
