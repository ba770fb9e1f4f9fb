/*
 * Draws a line through an array of DataPoint objects, linking each non-null point back to this
 * line as its parent and passing chart type changes down to the points. When HighLightLine is set,
 * highlighting adds a second, restyled polyline over the same points to the scene and leaves this
 * one unchanged.
 */
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Shared.Styles;
using Infragistics.UltraChart.Resources.Appearance;

namespace Infragistics.UltraChart.Core.Primitives
{
	public class Polyline : PrimitiveShape
	{
		public float splineTension;

		public DataPoint[] points;

		private bool highLightLine = false;

		private double resolution;
		internal bool _ClosedCurve = false;

		public Polyline( DataPoint[] points )
		{
			this.points = points;
			setPolyLineAsParent();
		}
		public Polyline( DataPoint[] points, LineStyle style ) : base( style )
		{
			this.points = points;
			setPolyLineAsParent();
		}
		private void setPolyLineAsParent()
		{
			// Null entries are skipped, so a gap in the array stays null and gets no parent.
			for ( int i = 0; i < points.Length; i++ )
			{
				if ( points[i] != null )
				{
					points[i].PolylineParent = this;
				}
			}

		}

		public override System.Collections.IList GetPrimitives()
		{
			// The point array itself is returned as the list.
			return this.points;
		}

		public override ChartType Chart
		{
			get
			{
				return base.Chart;
			}
			set
			{
				base.Chart = value;
				if ( points != null )
				{
					int count = points.Length;
					for ( int i = 0; i < count; i++ )
					{
						if ( points[i] != null )
							points[i].Chart = value;
					}
				}
			}
		}
		#region HighLightLine

		public bool HighLightLine
		{
			get
			{
				return this.highLightLine;
			}
			set
			{
				this.highLightLine = value;
			}
		}

		public override void Highlight( SceneGraph scene, Color outlineColor, Color fillColor )
		{
			if ( this.HighLightLine )
			{
                // The copy shares this DataPoint array, and its constructor re-parents every
                // non-null point to the copy.
                Polyline p = new Polyline(this.points);
				p.PE.Stroke = outlineColor;
				// Opacity comes from each colour's alpha channel, 0 to 255.
				p.PE.StrokeOpacity = outlineColor.A;
				p.PE.Fill = fillColor;
				p.PE.FillOpacity = fillColor.A;
				p.PE.StrokeWidth = this.PE.StrokeWidth;

				p.highLightLine = true;
				scene.Add(p);
			}
		}
		#endregion


		internal bool ClosedCurve { get{ return _ClosedCurve; } set{ _ClosedCurve = value; } }

		internal double Resolution  { get { return resolution; } set { resolution = value; } }


	}
}
