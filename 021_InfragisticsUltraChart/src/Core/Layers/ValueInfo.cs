/*
 * Holds one charted value with its series, data point, fill and outline colors, row and column
 * indexes and an optional stacked value, plus a comparer that orders these records by Value.
 */
using System;
using System.Collections;
using System.Drawing;
using Infragistics.UltraChart.Data.Series;

namespace Infragistics.UltraChart.Core.Layers
{
	internal class ValueInfo
	{ 
		private ISeries _Series;
		internal ISeries Series
		{
			get { return _Series; }
			set { _Series = value; }
		}

		private IDataPoint _DataPoint;
		internal IDataPoint DataPoint
		{
			get { return _DataPoint; }
			set { _DataPoint = value; }
		}

		internal double Value;
		internal Color FillColor;
		internal Color OutlineColor;
		/// <summary>
		/// -1 marks an index that has not been assigned.
		/// </summary>
		internal int Column = -1;
		internal int Row = -1;
		internal double? StackedValue;
        
		public ValueInfo()
		{
		}

		internal class ValueComparer : IComparer
		{
			int IComparer.Compare(object a, object b)
			{
				ValueInfo vA = a as ValueInfo;
				ValueInfo vB = b as ValueInfo;
				if (vA != null &&
					vB != null)
				{
					return vA.Value.CompareTo(vB.Value);
				}
				// Any argument that is not a ValueInfo, null included, compares as equal to the
				// other.
				return 0;
			}		
		}
	}
}
