namespace Infragistics.UltraChart.Data.Series
{
	using System;
	using System.Collections;
	using System.Data;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Infragistics.UltraChart.Resources;
	using Infragistics.UltraChart.Shared.Styles;
	using Infragistics.UltraChart.Resources.Appearance;

	/// <summary>
	/// Base object for series objects, which are objects that contain both the data points AND the 
	/// visual appearance information needed for these points. It also contains the tie to potential
	/// data sources and columns, for use in data binding scenarios.
	/// </summary>
	[ Editor( "Infragistics.UltraChart.Resources.Editor.DataPointCollectionEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
	[ TypeConverter( typeof( Infragistics.UltraChart.Resources.Editor.ChartCollectionObjectConverter ) ) ]
	public abstract class SeriesBase : ISeries, ICloneable, IProvideChartComponent
	{
		#region SeriesBase
		/// <summary>
		/// Starts empty, matching DefaultValue(""), so ToString returns an empty string until a key
		/// is set.
		/// </summary>
		private String _Key = "";
		private IChartComponent _ChartComponent;

		/// <summary>
		/// Developer ready string that allows the developer to quickly to identify a particular series.
		/// The key is intentionally empty, therefore developers are encouraged to set this to a meaningful value to
		/// provide easier identification of this particular series. 
		/// </summary>
		[ LocalizedDescription("SR_20053_31") ]
		[ DefaultValue( "" ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		[ Infragistics.Win.UltraWinChart.PersistenceMode( Infragistics.Win.UltraWinChart.PersistenceMode.Attribute ) ]
		[ NotifyParentProperty( true ) ]
		public virtual String Key
		{
			get
			{
				return _Key;
			}
			set
			{
				_Key = value;
			}
		}

		/// <summary>
		/// Derived object must override this method to provide a clone of itself.
		/// </summary>
		/// <returns></returns>
		protected abstract ISeries OnClone( );

		#endregion SeriesBase

		#region DataSource

		// Keep a reference of all the delegates that we've attached so we can
		// remove them from the DataTable when needed. As per the docs,
		// the sample in the DataView doc'n won't work, unless we hold a reference
		// to all of them.
		ArrayList ListChangedDelegates = new ArrayList( );

		/// <summary>
		/// Returns the collection of points in the series.
		/// </summary>
		/// <remarks>
		/// This is used
		/// as the source of the points for the binding.
		/// </remarks>		
		public abstract IProvideDataPoints ProvidePoints( );
		private String _Label = "";
		private PaintElementCollection _Palette;

		/// <summary>
		/// Derived objects must override this method and return the data appearance object.
		/// </summary>
		/// <returns></returns>
		protected abstract SeriesDataAppearance GetDataAppearance( );

		#endregion DataSource

		#region Constructors

		/// <summary>
		/// Constructs a series object.
		/// </summary>
		protected SeriesBase() : this( null ) { }

		/// <summary>
		/// Constructs a series bject.
		/// </summary>
		/// <param name="chartComponent">Reference to the chart control object.</param>
		protected SeriesBase( IChartComponent chartComponent )
		{
			this._ChartComponent = chartComponent;
			// The palette gets the same component from the start, so paint elements can reach the
			// chart before SetPEs is ever called.
			this._Palette = new PaintElementCollection( chartComponent );
		}

		#endregion Constructors

		#region SetPEs
		/// <summary>
		/// Used by derived series class to set the collection length and the initial paint elements collection.
		/// </summary>
		/// <param name="pes"></param>
		protected void SetPEs( PaintElementCollection pes )
		{
			// The palette given here replaces the one made in the constructor and is linked to
			// this series' component.
			this._Palette = pes;
			this._Palette.Component = this.ChartComponent;
		}

		#endregion SetPEs

		/// <summary>
		/// Gets the ChartComponent
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IChartComponent ChartComponent
		{
			get 
			{
				return this._ChartComponent;
			}

			set 
			{
				this._ChartComponent = value;

				// A palette that already has a component keeps it; only an unattached palette
				// takes the new one.
				if ( this.PEs.Component == null )
					this.PEs.Component = value;

				// The point collection is told about the new component too, when it is able to
				// hold one.
				IProvideChartComponent pointsCapable = this.ProvidePoints( ) as IProvideChartComponent;
				if ( pointsCapable != null )
					pointsCapable.ChartComponent = this.ChartComponent; 
			}
		}


		/// <summary>
		/// The collection of paint element objects that contains the data for the actual paint elements in the 
		/// series.
		/// </summary>
		/// <remarks>
		/// <para class="body"> An array of <see cref="PaintElement"/> classes, and paint objects associated with a paint attribute, that contains parameters for filling a problem element. </para>
		/// <para class="body">Ordinarily, an element is filled with the next element in the <B>Paint Element</B> array.<B>Paint element</B>'s Background property is a Paint element instance. In case of a multi-colored fill, the element is filled by successive columns from left to right.</para>
		/// </remarks>
		[ Editor( "Infragistics.UltraChart.Resources.Editor.PaintElementCollectionEditor, Fensarix.Win.UltraChart.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof( System.Drawing.Design.UITypeEditor ) ) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[ Infragistics.Win.UltraWinChart.PersistenceMode( Infragistics.Win.UltraWinChart.PersistenceMode.InnerProperty ) ]
		[ LocalizedDescription("SR_20053_32") ]
		public virtual PaintElementCollection PEs
		{
			get
			{
				return this._Palette;
			}
		}

		/// <summary>
		/// returns the key value.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Key starts empty, so an unkeyed series shows as an empty string.
			return this.Key;
		}


		#region ICloneable Implementation
		/// <summary>
		/// ICloneable.Clone
		/// </summary>
		/// <returns></returns>
		object ICloneable.Clone( )
		{
			return this.OnClone( );
		}
		#endregion ICloneable Implementation

		#region Label
		/// <summary>
		/// 3D Chart Only - Not applicable to 2D charts
		/// <p class="body">A string that identifies each series.</p>
		/// </summary>
		[ LocalizedDescription("SR_20053_33") ]
		[ DefaultValue( "" ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		[ Infragistics.Win.UltraWinChart.PersistenceMode( Infragistics.Win.UltraWinChart.PersistenceMode.Attribute ) ]
		[ Localizable( true ) ]
		[ NotifyParentProperty( true ) ]
		public virtual String Label
		{
			get
			{
				return this._Label;
			}
			set
			{
				this._Label = value;
			}
		}
		#endregion Label

		#region ISeries Implementation

		IProvideDataPoints ISeries.GetPoints( )
		{
			return this.ProvidePoints( );
		}

		#endregion ISeries Implementation

		#region DataBinding

		/// <summary>
		/// Removes the data bound points from the series before it is bound again.
		/// </summary>
		protected virtual void InitializeData( )
		{
			// Only points flagged as DataBound are removed; points added by hand stay in the
			// series across rebinds.
			IProvideDataPoints points = this.ProvidePoints( );
			DataPointCollection pointCol = points as DataPointCollection;
			if ( pointCol != null )
			{
				// Remove one element at a time from the 
				// point list.
				for ( int i = 0; i < points.Count; i++ )
				{
					DataPointBase point = points[ i ] as DataPointBase;
					if ( point != null && point.DataBound )
					{
						pointCol.Remove( point );
						// Stepping back after a removal keeps the loop on the point that slid into
						// this index. For example, with bound points at 0 and 1, removing index 0
						// moves the next one to 0, and i-- makes the loop check it.
						i--;
					}
				}
			}
		}

		/// <summary>
		/// Called to bind the series to a dataview, if a binding is present.
		/// </summary>
		public virtual void DataBind( )
		{
			// Initialize the series for binding
			this.InitializeData( );

			// Remove the existing handlers before adding
			// a new handler
			this.ClearListChangedEventHandlers( );

			// Hook up the property change event
			this.ListChanged += new ListChangedEventHandler( this.BindingListChanged );
		}

		/// <summary>
		/// Only a DataTable source is followed; any other DataSource, or none, yields null, and no
		/// change handler is hooked.
		/// </summary>
		private DataView GetSourceDataView( )
		{
			Object dt = this.GetDataAppearance( ).DataSource;

			if ( dt is System.Data.DataTable )
			{
				DataTable table = (DataTable)dt;
				// Handlers go on the table's DefaultView, so changes seen through that view
				// trigger a redraw.
				return table.DefaultView;
			}

			return null;
		}

		// We don't attach the event handler directly to the dataset, but rather
		// to the DataView.
		private event System.ComponentModel.ListChangedEventHandler ListChanged
		{
			add
			{
				// The view is looked up again on each add and remove, so if DataSource changes
				// between the two, remove works on a different view.
				DataView view = this.GetSourceDataView( );
				if ( view != null )
				{
					view.ListChanged += value;
					// The delegate is kept in ListChangedDelegates so
					// ClearListChangedEventHandlers can detach it later.
					this.ListChangedDelegates.Add( value );
				}
			}

			remove
			{
				DataView view = this.GetSourceDataView( );
				if ( view != null )
				{
					view.ListChanged -= value;
					this.ListChangedDelegates.Remove( value );
				}
			}
		}
		
		internal void ClearListChangedEventHandlers( )
		{
			// Handlers are detached from the current source's view; the list is cleared even when
			// there is no view.
			DataView view = this.GetSourceDataView( );
			if ( view != null )
			{
				foreach ( ListChangedEventHandler h in this.ListChangedDelegates )
				{
					view.ListChanged -= h;
				}
			}
			this.ListChangedDelegates.Clear( );
		}

		private void BindingListChanged( object sender, ListChangedEventArgs e )
		{
			// A series with no chart component ignores data changes.
			if ( this.ChartComponent != null )
				this.ChartComponent.Invalidate( CacheLevel.LayerLevelCache );
		}

		#endregion DataBinding

		#region StopUpdate
		/// <summary>
		/// When the noUpdate value is true, any change to the value of the point that holds both the appearance (XYDataPoint) and the data value (double) 
		/// does NOT trigger a repaint operation. It is only used as a performance enhancement and should be turned back to false as soon as 
		/// we're done.
		/// </summary>
		/// <param name="noUpdate"></param>
		public virtual void SetNoUpdate( Boolean noUpdate )
		{
			// Only a DataPointCollection supports suspending updates; any other point provider is
			// left as it is.
			DataPointCollection points = this.ProvidePoints( ) as DataPointCollection;
			if ( points != null )
				points.SetNoUpdate( noUpdate );
		}
		#endregion StopUpdate

		#region Visible
		private bool _Visible = true;

		/// <summary>
		/// Determines whether a series is visible.
		/// </summary>
		[ DefaultValue( true ) ]
		[ NotifyParentProperty( true ) ]
		[ DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[ Infragistics.Win.UltraWinChart.PersistenceMode( Infragistics.Win.UltraWinChart.PersistenceMode.Attribute ) ]
		[ LocalizedDescription("SR_20063_01") ]
		public virtual bool Visible
		{
			get
			{
				return this._Visible;
			}
			set
			{
				this._Visible = value;
				// Every assignment triggers a repaint, even when the value does not change.
				this.Invalidate( );
			}
		}
		#endregion Visible

		#region Invalidate

		/// <summary>
		/// Invalidates the paint cache and forces the control to repaint itself.
		/// </summary>
		protected virtual void Invalidate( )
		{
			// With no chart component attached, nothing is repainted.
			if ( this.ChartComponent != null )
				this.ChartComponent.Invalidate( CacheLevel.LayerLevelCache );
		}
		#endregion Invalidate
	}
}
