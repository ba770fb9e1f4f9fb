namespace Infragistics.UltraChart.Data.Series
{
	using System;
	using System.ComponentModel;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Resources.Appearance;

	/// <summary>
	/// A collection object that holds <see cref="XYZDataPoint"/> objects.
	/// </summary>
	public class XYZDataPointCollection : DataPointCollection
	{
		/// <summary>
		/// Constructs a <see cref="XYZDataPointCollection"/> instance
		/// </summary>
		public XYZDataPointCollection() : this( null ) {}

		/// <summary>
		/// Constructs a <see cref="XYZDataPointCollection"/> instance
		/// </summary>
		/// <param name="component"><see cref="IChartComponent"/> - A reference to the ChartControl that created collection.</param>
		public XYZDataPointCollection( IChartComponent component ) : base( component ) {}

		/// <summary>
		/// The <see cref="XYZDataPoint"/> object at the specified index.
		/// </summary>
		public new  XYZDataPoint this[ int index ]
		{
			// The "as" cast yields null instead of throwing when the slot holds another point
			// type, so callers must check for null.
			get { return this.List[ index ] as XYZDataPoint; }
			// The setter does no type check, so any object can be stored here through this
			// indexer.
			set { this.List[ index ] = value; }
		}

		/// <summary>
		/// Appends a <see cref="XYZDataPoint"/> to the end of the collection.
		/// </summary>
		/// <param name="point"><see cref="XYZDataPoint"/> to be added.</param>
		/// <returns>The 0 based index where the point was added to the collection.</returns>
		public int Add( XYZDataPoint point )
		{
			// AddPoint returns the index where the point landed, which OnAddNew uses to fetch the
			// new point back.
			return this.AddPoint( point );
		}
		/// <summary>
		/// Creates a clone of the specified instance of a class.
		/// </summary>
		/// <returns></returns>
		protected override DataPointCollection OnClone( )
		{
			// Routes the base class's untyped clone request to the strongly typed Clone below.
			return this.Clone( );
		}

		/// <summary>
		/// Creates a strongly typed clone of the instance of this object.
		/// </summary>
		/// <returns></returns>
		public XYZDataPointCollection Clone( )
		{
			// The copy is built with no chart component, so it is not attached to any chart until
			// one is assigned.
			XYZDataPointCollection result = new XYZDataPointCollection( );

			// Each point is cloned through ICloneable, and the "as" cast adds null if a clone is
			// not an XYZDataPoint.
			for ( int i = 0; i < this.Count; i++ )
				result.Add( ( (ICloneable)this[ i ] ).Clone( ) as XYZDataPoint );

			return result;
		}

		/// <summary>
		/// Adds a new item to the list by calling Add( new XYZDataPoint( ) );
		/// See <see cref="System.ComponentModel.IBindingList"/>
		/// </summary>
		/// <returns></returns>
		protected override object OnAddNew( )
		{
			// The point is added first and then read back by the returned index, so the caller
			// gets the instance that is now in the list.
			return this[ Add( new XYZDataPoint( ) ) ];
		}
	}
}
