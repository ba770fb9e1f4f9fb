using System;
using System.Collections;
using Infragistics.Win;
using Infragistics.Win.AppStyling;
using Infragistics.Win.AppStyling.Definitions;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinListView
{
	/// <summary>
	/// A collection of UltraListViewCustomPropertyInfo instances.
	/// </summary>
	/// <remarks>
	/// This class derives from CollectionBase and implements IComparer so
	/// that the collection can be automatically sorted by the CollectionBase.
	/// We bypass the typical way of accessing the List and use the InnerList
	/// property so that the order of the items is not modified.
	/// </remarks>
	internal class UltraListViewCustomPropertyInfoCollection : CollectionBase, IComparer
	{
		#region Constructor

        /// <summary>
        /// Initializes a new <see cref="UltraListViewCustomPropertyInfoCollection"/> instance.
        /// </summary>
		public UltraListViewCustomPropertyInfoCollection()
		{
			this.Populate();
		}

		#endregion Constructor

		#region Indexer

		/// <summary>
		/// Indexer that returns the UltraListViewCustomPropertyInfo instance corresponding to the specified property enum.
		/// </summary>
		public UltraListViewCustomPropertyInfo this[UltraListViewApplicationStylingCustomProperty property]
		{
			get
			{
                // The enum value doubles as a list position, so this relies on the sort leaving
                // entry N at the slot whose ToInteger value is N; an out-of-range value throws
                // from InnerList.
                int index = UltraListViewCustomPropertyInfo.ToInteger(property);
				return this.InnerList[index] as UltraListViewCustomPropertyInfo;
			}
		}

        /// <summary>
        /// Allows you to access a UltraListViewCustomPropertyInfo by the index.
        /// </summary>
        /// <param name="index">Index of the UltraListViewCustomPropertyInfo to return.</param>
        public UltraListViewCustomPropertyInfo this[int index]
        {
            get
            {
                return this.InnerList[index] as UltraListViewCustomPropertyInfo;
            }
        }

        /// <summary>
		/// Indexer that returns the UltraListViewCustomPropertyInfo instance corresponding to the specified AppStyleProperty.
		/// </summary>
		public UltraListViewCustomPropertyInfo this[PropertyIds property]
		{
			// Linear search by PropertyId; returns null when no entry carries the id, so callers
			// must check for null.
			get
			{
				ArrayList innerList = this.InnerList;
				int count = innerList.Count;

				for (int i = 0; i < count; i++)
				{
					UltraListViewCustomPropertyInfo propInfo = innerList[i] as UltraListViewCustomPropertyInfo;

					// A null entry would throw here, so every slot is assumed to hold an
					// UltraListViewCustomPropertyInfo.
					if ( propInfo.PropertyId == property )
						return propInfo;
				}

				return null;
			}
		}

		#endregion Indexer

		#region Private Methods

		#region Sort
		private void Sort( )
		{
			// The collection itself is the comparer, so order comes from
			// UltraListViewCustomPropertyInfo.CompareTo.
			this.InnerList.Sort( this );
		}
		#endregion // Sort

		#region Populate

		private void Populate()
		{
			// One entry is built per enum member, so adding a member to the enum adds an entry
			// even with no switch case for it.
			Array enumValues = Enum.GetValues( typeof( UltraListViewApplicationStylingCustomProperty ) );
			int count = enumValues.Length;
			// Clearing first keeps a repeated call from doubling the entries.
			this.InnerList.Clear();

            for (int i = 0; i < count; i++)
            {
                UltraListViewApplicationStylingCustomProperty val = (UltraListViewApplicationStylingCustomProperty)enumValues.GetValue(i);
                string name = UltraListViewCustomPropertyInfo.ToName(val);
                // These defaults stand for any member the switch does not handle: no type, null
                // defaults, DefaultImage id and an empty description.
                Type propType = null;
                object defaultValue = null;
                object defaultResolvedValue = null;
                PropertyIds id = PropertyIds.DefaultImage;
                string description = string.Empty;

                switch (val)
                {
                    case UltraListViewApplicationStylingCustomProperty.DefaultImage: { propType = typeof(System.Drawing.Image); defaultValue = null; defaultResolvedValue = null; id = PropertyIds.DefaultImage; description = Infragistics.Shared.SR.GetString("UltraListViewItemSettings_P_DefaultImage"); break; }
                    // The default is Color.Empty, while the resolved default comes from
                    // UltraListView, so an unset value can be told apart from the value used when
                    // drawing.
                    case UltraListViewApplicationStylingCustomProperty.ImageTransparentColor: { propType = typeof(System.Drawing.Color); defaultValue = System.Drawing.Color.Empty; defaultResolvedValue = UltraListView.defaultImageTransparentColor; id = PropertyIds.ImageTransparentColor; description = Infragistics.Shared.SR.GetString("UltraListView_P_ImageTransparentColor"); break; }
                }

                this.InnerList.Add(new UltraListViewCustomPropertyInfo(val, name, propType, defaultValue, defaultResolvedValue, id, description));
            }

            // Sorting must follow all the adds, since the enum indexer reads positions from the
            // sorted list.
            this.Sort( );
		}
		#endregion Populate

		#endregion Private Methods

		#region Public Properties

		#region PropertyNames

		public string[] PropertyNames
		{
			get
			{
				// The result follows list order, so it lines up index for index with
				// AppStyleProperties.
				int count = this.Count;
				string[] names = new string[count];
				
				for ( int i = 0; i < count; i++ )
					names[i] = this[i].Name;

				return names;
			}
		}

		#endregion PropertyNames

		#region AppStyleProperties

		public AppStyleProperty[] AppStyleProperties
		{
			get
			{
				int count = this.Count;
				AppStyleProperty[] properties = new AppStyleProperty[count];
				
				for ( int i = 0; i < count; i++ )
					properties[i] = this[i].AppStyleProperty;

				return properties;
			}
		}

		#endregion AppStyleProperties

		#endregion Public Properties

		#region IComparer Implementation

		/// <summary>
		/// Implementation of the IComparer interface.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			IComparable ic = x as UltraListViewCustomPropertyInfo;
			IComparable icToCompare = y as UltraListViewCustomPropertyInfo;

			// Anything not of the info type compares equal, so a sort leaves it in no defined
			// place.
			if ( ic == null || icToCompare == null )
				return 0;

			return ic.CompareTo( icToCompare );
		}

		#endregion IComparer Implementation
	}
}
