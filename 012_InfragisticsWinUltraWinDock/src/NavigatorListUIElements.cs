using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.AppStyling;

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>
    /// Element represents a single column of a navigation list
    /// </summary>
	internal class NavigatorListColumnUIElement : UIElement
	{
		private readonly int index;
		
		public NavigatorListColumnUIElement( NavigatorListUIElement parent, int index )
			: base( parent )
		{
			this.index = index;
		}

		#region ColumnAccessibleObject

		private AccessibleObject accessibleObject;

		/// <summary>
		/// An accessible object representing this UIElement.
		/// </summary>
		public AccessibleObject ColumnAccessibleObject
		{
			get
			{
				if (this.accessibleObject == null)
					this.accessibleObject = new NavigatorListColumnAccessibleObject(this).AccessibleObject;

				return this.accessibleObject;
			}
		}

		public class NavigatorListColumnAccessibleObject : UIElementAccessibleObject
		{
			#region Private Members

			private NavigatorListColumnUIElement navigatorListColumnUIElement;

			#endregion // Private Members

			#region Constructor

			public NavigatorListColumnAccessibleObject(NavigatorListColumnUIElement element)
				:
				base(element)
			{
				this.navigatorListColumnUIElement = element;
			}

			#endregion // Constructor
			
			#region Role

			public override AccessibleRole Role
			{
				get
				{
					return AccessibleRole.List;
				}
			}

			#endregion // Role

			#region GetChild

			public override AccessibleObject GetChild(int index)
			{
				int? navigatorListColumnElementCount = this.navigatorListColumnUIElement?.ChildElements?.Count;
				// The index counts list items only. Scroll buttons in the child collection are
				// skipped, so the index matches GetChildCount.
				if (navigatorListColumnElementCount != null && 0 <= index)
					foreach (object child in this.navigatorListColumnUIElement.ChildElements)
						if (child is NavigatorListItemUIElement itemUIElement && index-- == 0)
							return itemUIElement.ItemAccessibleObject;

				return null;
			}

			#endregion // GetChild

			#region GetChildCount

			public override int GetChildCount()
			{
				int? itemCount = this.navigatorListColumnUIElement?.ItemCount;
				// With no column element, the count is 0, so accessibility clients see an empty
				// list.
				if (itemCount == null) return 0;

				return (int)itemCount;
			}

			#endregion // GetChildCount
		}

		#endregion // ColumnAccessibleObject
		
		/// <summary>
		/// Overrides base appearance initializaiton to force the background color to Transparent to avoid
		/// it's being drawn
		/// </summary>
		/// <param name="appearanceData">Resolved 'starting point' for appearance resolution</param>
		/// <param name="requestedProps">The appearance properties requested to be resolved</param>
		protected override void InitAppearance( ref AppearanceData appearanceData, ref AppearancePropFlags requestedProps )
		{
			appearanceData.BackColor = Color.Transparent;
			// Removes the bits in this mask from the request before the base resolution runs, so
			// the base never resolves those properties for the column. Together with the
			// Transparent back color, this keeps the column from painting over the list
			// background.
			requestedProps &= ~(AppearancePropFlags)0x4000101;
			base.InitAppearance( ref appearanceData, ref requestedProps );
		}
		
		/// <summary>
		/// Overrridden. Positions all of the child items of this column. 
		/// </summary>
		protected override void PositionChildElements()
		{
			// Store away the old element collection
			ArrayList oldElements = new ArrayList( this.ChildElements );

			// Clear the child element collection
			this.childElementsCollection = null;

			Point currentLocation = FirstItemLocation;
			Size itemSize = this.NavigatorList.Metrics.ItemSize;
			int spacingPlusSize = itemSize.Height + this.NavigatorList.Metrics.InterItemSpacing;

			int firstVisibleItemIndex = this.FirstItemIndex;
			int lastVisibleItemIndex = this.NavigatorList.LastVisibleItemIndex;
			int maxItemsPerColumnResolved = this.NavigatorList.MaxItemsPerColumnResolved;
			bool hasTopArrow = this.HasScrollUpButton;

			// The down arrow needs a slot of its own. It is suppressed when the column holds only
			// one slot, so that slot stays free for an item.
			bool hasDownArrow = this.HasScrollDownButton && maxItemsPerColumnResolved > 1;
			// Each arrow takes one item slot. Because
			// HasScrollUpButton is true only for column 0 and HasScrollDownButton only for the
			// last column, both arrows can appear together only when there is a single column.
			if ( hasTopArrow )
				maxItemsPerColumnResolved--;
			if ( hasDownArrow )
				maxItemsPerColumnResolved--;

			// Create an item for every item we'll show in this column
			ValueListItemsCollection items = this.NavigatorList.Items.ValueListItems;

			ArrayList additionalColumnElementsToDisplay = new ArrayList(2);

			// Stops at the column's slot count or at the end of the item list, whichever comes
			// first. With no items, nothing is added.
			for (int i = firstVisibleItemIndex; i < firstVisibleItemIndex + maxItemsPerColumnResolved && i < items.Count; i++)
			{
				// The up arrow is placed above the first visible item. This holds only in column
				// 0, because HasScrollUpButton is false elsewhere.
				if (hasTopArrow && i == this.NavigatorList.FirstVisibleItemIndex)
				{
					
					additionalColumnElementsToDisplay.Add(this.NavigatorList.GetCachedScrollButton(this, true));
				}

				//Create the list item for this item and add it to our child element list
				
				additionalColumnElementsToDisplay.Add( InitializeNavigatorListItem( oldElements, i, items[i] ) );
		
				// The down arrow goes directly below the last visible item. If that item is not in
				// this column, no arrow is added here.
				if (hasDownArrow && i == lastVisibleItemIndex)
				{
					additionalColumnElementsToDisplay.Add(this.NavigatorList.GetCachedScrollButton(this, false));
				}

				// Each element is stacked below the previous one, at item height plus spacing.
				// With a height of 20 and a spacing of 2, the tops fall at y, y+22, y+44 and so
				// on.
				foreach (UIElement element in additionalColumnElementsToDisplay)
				{
					element.Rect = new Rectangle( currentLocation, itemSize );
					currentLocation.Offset( 0, spacingPlusSize );
					// Add to this column's child collection.
					// 
					this.ChildElements.Add(element);
				}
				// The buffer is reused for the next item, so it must be emptied. Otherwise the
				// elements already added would be placed and added a second time.
				additionalColumnElementsToDisplay.Clear();
				
			}
		}

		/// <summary>
		/// Gets the relative index of the first item in this column
		/// </summary>
		internal int FirstItemIndex
		{
			get
			{
				int itemsPerColumn = this.NavigatorList.MaxItemsPerColumnResolved;
				// Each column starts a full column's worth of items after the first visible item.
				int firstItemIndex = this.NavigatorList.FirstVisibleItemIndex + (itemsPerColumn * this.index);

                // Column 0 gave one slot to the up arrow, so every later column starts one item
                // earlier to avoid skipping an item. For example, with FirstVisibleItemIndex 5, 10
                // per column and index 1, the column starts at 15 - 1 = 14.
                if (this.index > 0 && itemsPerColumn > 1 && this.NavigatorList.Metrics.ScrollButtonUpRequired)
					firstItemIndex--;

				return firstItemIndex;
			}
		}

		/// <summary>
		/// Gets whether this column should display a down arrow at the bottom
		/// </summary>
		internal bool HasScrollDownButton
		{
			get
			{
				if (!this.IsLastColumn || !this.NavigatorList.Metrics.ScrollButtonDownRequired)
					return false;

				// A last column holding a single item shows no down arrow, so the arrow does not
				// take the only slot.
				if (this.ItemCount == 1)
						return false;

				return true;
			}
		}

		/// <summary>
		/// Gets whether this column should display an up arrow at the top
		/// </summary>
		internal bool HasScrollUpButton
		{
			get
			{
				if (this.Index != 0 ||
					!this.NavigatorList.Metrics.ScrollButtonUpRequired)
					return false;

				// If there is only one item and no scroll button in the column yet,
				// don't return true so a scroll button isn't added at the top of the list
				// when we don't have to scroll.
				if (this.ItemCount == 1 && 
					this.GetDescendant(typeof(NavigatorListScrollButtonUIElement)) == null )
				{
						
					// There is no scroll button in the list. 
					return false;
				}

				return true;
			}		
		}

		/// <summary>
		/// Gets the relative of this column
		/// </summary>
		internal int Index
		{
			get
			{
				return this.index;
			}
		}

		/// <summary>
		/// Gets the number of items in this column
		/// </summary>
		internal int ItemCount
		{
			get 
			{
				// The child elements must be positioned before they are counted. Otherwise the
				// count could reflect a stale layout.
				this.VerifyChildElements();

				int count = 0;

				for ( int i = 0; i < this.ChildElements.Count; i++ )
				{
					// Scroll buttons are children too, but only list items are counted.
					if ( this.ChildElements[i] is NavigatorListItemUIElement )
						count++;
				}

				return count;
			}
		}

		/// <summary>
		/// Gets whether this column is the first column
		/// </summary>
		internal bool IsFirstColumn
		{
			get
			{
				return this == this.NavigatorList.UIElement.FirstColumn;
			}
		}

		/// <summary>
		/// Gets whether this column is the last column
		/// </summary>
		internal bool IsLastColumn
		{
			get
			{
				return this == this.NavigatorList.UIElement.LastColumn;
			}
		}

		/// <summary>
		/// Gets the the highest relative index shown in this column
		/// </summary>
		private int LastItemIndex
		{
			get
			{
				// A last column without a down arrow holds everything that remains. Every other
				// column holds a full first-column count.
				int itemsShown = ( this.IsLastColumn && !this.HasScrollDownButton )
					? this.NavigatorList.ItemCount - this.FirstItemIndex
					: this.NavigatorList.Metrics.NumItemsInFirstColumn;

		
				// Any arrow in this column costs one item slot. This matches the decrement made in
				// PositionChildElements.
				if ( this.HasScrollUpButton )
					itemsShown--;
				if ( this.HasScrollDownButton )
					itemsShown--;

                return this.FirstItemIndex + ( itemsShown - 1 );
			}
		}
		
		/// <summary>
		/// Returns whether the kiven item relative item index is contained within this column
		/// </summary>
		internal bool ContainsItem( int itemIndex )
		{
			// Items that are scrolled out of view above the list count as belonging to the first
			// column. Items scrolled out below count as belonging to the last column. This way,
			// any list index maps to some column.
			if ( itemIndex < this.FirstItemIndex
				&& this.IsFirstColumn )
				return true;

			if ( this.LastItemIndex < itemIndex
				&& this.IsLastColumn )
				return true;

			return this.FirstItemIndex <= itemIndex && itemIndex <= this.LastItemIndex;
		}

		internal int GetIndexOfItemAtVisibleIndex( int visibleIndex )
		{
			this.VerifyChildElements();

			for ( int i = 0; i < this.ChildElements.Count; i++ )
			{
				NavigatorListItemUIElement item = this.ChildElements[i] as NavigatorListItemUIElement;

				if ( item == null )
					continue;

				// Visible indexes count the up arrow as slot 0, so they can differ from the item's
				// position among items.
				bool isSameItem = ( item.VisibleIndex == visibleIndex );
				// This maps a row that has no item here onto the nearest item: the arrow row (0)
				// or a row above it (negative) maps to the first item below the arrow. A column
				// holding a single item answers for row 1.
				bool isTopItemAndEquvalentToBottomItem =
					( visibleIndex == 0 && item.VisibleIndex == 1 )
					|| ( visibleIndex < 0 && item.VisibleIndex == 0 )
					|| ( visibleIndex == 1 && this.ItemCount == 1 );

				if ( isSameItem || isTopItemAndEquvalentToBottomItem )
					return item.Index;
			}

			// If no item matches the row, the column's last item is used.
			return this.LastItemIndex;
		}

        /// <summary>
        /// Returns the visible index within this column of the item at the given list index
        /// </summary>
        internal int GetVisibleIndexFromListIndex( int listIndex )
        {
            // This is the same arithmetic as NavigatorListItemUIElement.VisibleIndex, applied to a
            // list index instead of an element.
            int visibleIndex = listIndex - this.FirstItemIndex;
            
            // The up arrow occupies visible slot 0, which pushes every item down by one.
            if ( this.HasScrollUpButton )
                visibleIndex++;

            return visibleIndex;
        }

        /// <summary>
		/// Creates, configures and initializes an element to represent the item at the given index
		/// </summary>
		/// <param name="index">The index of the item to represent</param>
		/// <param name="oldElements">A list of UIElements that existed before the cells were dirtied and therefore can be reused by this method.</param>
		/// <param name="valueListItem">The ValueListItem which we are trying to get the NavigatorListItemUIElement of</param>
		/// <returns>The initialized NavigatorListItemUIElement</returns>
		private NavigatorListItemUIElement InitializeNavigatorListItem( ArrayList oldElements, int index, ValueListItem valueListItem )
		{
			// An element from the previous layout is reused when one is available. Its index is
			// then reassigned, because it may now show a different item.
			NavigatorListItemUIElement navigatorListItem = ExtractExistingElement( oldElements, typeof( NavigatorListItemUIElement ), true, index ) as NavigatorListItemUIElement;
			if ( navigatorListItem == null )
				navigatorListItem = new NavigatorListItemUIElement( this, index );
			else
				navigatorListItem.Index = index;

			// The item is marked checked only when it is the list's selected item. This is
			// re-evaluated on every layout.
			navigatorListItem.IsChecked = navigatorListItem.Index == this.NavigatorList.SelectedIndex;
			navigatorListItem.ImageAndTextElement.Text = valueListItem.DisplayText;
			// A default vertical alignment resolves to Middle, so text is centered in the item's
			// height.
			navigatorListItem.ImageAndTextElement.TextVAlign = valueListItem.Appearance.TextVAlign == VAlign.Default ? VAlign.Middle :
				valueListItem.Appearance.TextVAlign;
			navigatorListItem.ImageAndTextElement.TextHAlign = valueListItem.Appearance.TextHAlign;

			AppearanceData tempAppearance = new AppearanceData();
			// Only the image is resolved here. The text and alignments are taken directly from the
			// ValueListItem.
			AppearancePropFlags flags = AppearancePropFlags.Image;
			this.NavigatorList.ResolveItemAppearance( ref tempAppearance, ref flags, index, navigatorListItem.IsHotTracked );
			navigatorListItem.ImageAndTextElement.Image = tempAppearance.Image as Image;

			navigatorListItem.ImageAndTextElement.ImageElement.ColorMaps =
				this.NavigatorList.NavigatorForm.DockManager.GetImageColorMapTable( tempAppearance.Image );

			navigatorListItem.ImageAndTextElement.ImagePadding = new Size( 1, 1 );

			return navigatorListItem;
		}

		/// <summary>
		/// Gets the location of the first item within this column
		/// </summary>
		private Point FirstItemLocation
		{
			get
			{
				Point firstItemLocation = this.RectInsideBorders.Location;

				// Items are inset from the column's inner border by the metrics' horizontal and
				// vertical item padding.
				firstItemLocation.Offset(
					this.NavigatorList.Metrics.HorizontalItemPadding,
					this.NavigatorList.Metrics.VerticalItemPadding	 );

				return firstItemLocation;
			}
		}

		private NavigatorList NavigatorList
		{
			get
			{
				return this.Control as NavigatorList;
			}
		}
	}

    /// <summary>
    /// UIElement used to draw the individual items in a NavigatorList control
    /// </summary>
	internal class NavigatorListItemUIElement : ImageAndTextButtonExUIElement
	{
		private int index;
		
		public NavigatorListItemUIElement( NavigatorListColumnUIElement parent, int index )
			: base( parent )
		{
			this.index = index;
			// The item index is stored as the element's primary context as well as in the index
			// field.
			this.PrimaryContext = index;
		}

		#region ItemAccessibleObject

		private AccessibleObject accessibleObject;

		/// <summary>
		/// An accessible object representing this UIElement.
		/// </summary>
		public AccessibleObject ItemAccessibleObject
		{
			get
			{
				if (this.accessibleObject == null)
					this.accessibleObject = new NavigatorListItemAccessibleObject(this).AccessibleObject;

				return this.accessibleObject;
			}
		}

		#region NavigatorListItemAccessibleObject

		public class NavigatorListItemAccessibleObject : ButtonUIElementBase.ButtonElementAccessibleObject
		{
			#region Private Members

			private NavigatorListItemUIElement navigatorListItemUIElement;

			#endregion // Private Members

			#region Constructor

			public NavigatorListItemAccessibleObject(NavigatorListItemUIElement element)
				:
				base(element)
			{
				this.navigatorListItemUIElement = element;
			}

			#endregion // Constructor
			
			#region Role

			public override AccessibleRole Role
			{
				get
				{
					return AccessibleRole.ListItem;
				}
			}

			#endregion // Role

			#region Name

			public override string Name
			{
				get
				{
					return this.navigatorListItemUIElement?.ImageAndTextElement?.Text ?? string.Empty;
				}
			}

			#endregion // Name

			#region State

			public override AccessibleStates State
			{
				get
				{
					AccessibleStates accesibleStates = AccessibleStates.None;

					accesibleStates |= AccessibleStates.Focusable;
					accesibleStates |= AccessibleStates.Selectable;

					// Preference the selected item as focused.  This will fire focus events but we never hook them.
					int? index = this.navigatorListItemUIElement?.NavigatorList?.SelectedIndex;
					int? elementIndex = this.navigatorListItemUIElement?.Index;

					// The selected item is reported as both Selected and Focused.
					if (elementIndex != null && index != null && elementIndex == index)
					{
						accesibleStates |= AccessibleStates.Selected;
						accesibleStates |= AccessibleStates.Focused;
					}

					return accesibleStates;
				}
			}
			#endregion //State

			#region Parent

			public override AccessibleObject Parent
			{
				get
				{
					return this.navigatorListItemUIElement?.Column?.ColumnAccessibleObject;
				}
			}

			#endregion // Parent
		}

		#endregion // NavigatorListItemAccessibleObject

		#endregion // ItemAccessibleObject

		/// <summary>
		/// Overriden. Called when the button element has been clicked.
		/// </summary>
		/// <returns></returns>
		protected override bool ButtonClick()
		{
			// Clicking selects the item and then activates the selection, in that order, so
			// activation acts on the clicked item.
			this.NavigatorList.SelectedIndex = this.Index;
			this.NavigatorList.ActivateSelectedItem();

			return false;
		}

		/// <summary>
		/// Overridden. Returns the appropriate button style for the items in this list.
		/// </summary>
		public override UIElementButtonStyle ButtonStyle
		{
			get
			{
				return this.NavigatorList.NavigatorForm.ButtonStyleItem;
			}
		}

		/// <summary>
		/// Returns Color.Transparent so nothing gets drawn in the background of this element unless 
		/// a language settigns or a user setting specifies an appearance whose background color 
		/// needs to be drawn. 
		/// </summary>
		protected override System.Drawing.Color DefaultBackColor
		{
			get
			{
				return Color.Transparent;
			}
		}

		/// <summary>
		/// Overridden to do custom drawing for drawing hot tracked and select items in the list.
		/// </summary>
		/// <param name="drawParams"></param>
		protected override void DrawBackColor(ref UIElementDrawParams drawParams)
		{
			base.DrawBackColor(ref drawParams);

            // The themed highlight is drawn only for the VisualStudio2008Vista navigator style.
            // Other styles rely on the base back color alone.
            if (this.NavigatorList.NavigatorForm.DockManager.NavigatorSettings.NavigatorStyleResolved == 
                NavigatorStyle.VisualStudio2008Vista)
			{
				Rectangle rect = this.Rect;

				if (this.Index == this.NavigatorList.SelectedIndex)
				{
					// The selected item gets the stronger highlight (0.5 opacity). A hot-tracked
					// item that is not selected gets 0.2.
					this.DrawThemedHotTrackedButton(ref drawParams, rect, .5f);
				}
				else if (this.IsHotTracked)
				{
					this.DrawThemedHotTrackedButton(ref drawParams, rect, .2f);
				}			
			}
		}

		/// <summary>
		/// Overrride base appearance initialization to resolve the proper appearance for this list item.
		/// </summary>
		/// <param name="appearanceData"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance( ref AppearanceData appearanceData, ref AppearancePropFlags requestedProps )
		{
			this.NavigatorList.ResolveItemAppearance( ref appearanceData, ref requestedProps, this.Index, this.IsHotTracked );

			base.InitAppearance( ref appearanceData, ref requestedProps );
		}

		/// <summary>
		/// Returns the UIRole object that should be used for the item within the navigator list.
		/// </summary>
		public override Infragistics.Win.AppStyling.UIRole UIRole
		{
			get
			{
				UltraDockManager dockManager = this.NavigatorList.NavigatorForm.DockManager;

				if (dockManager == null)
					return null;

				return StyleUtils.GetRole(dockManager, StyleUtils.Role.NavigatorItem);
			}
		}
		private void DrawThemedHotTrackedButton(ref UIElementDrawParams drawParams, Rectangle rect, float opacity)
		{
			// The themed button is rendered into an off-screen bitmap, because it is then blended
			// onto the real surface at partial opacity.
			using (Bitmap image = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb))
			{
				using (System.Drawing.Graphics graphichs = System.Drawing.Graphics.FromImage(image))
				{
					// The translation shifts the element's rect to the bitmap's origin, so drawing
					// at rect lands at (0,0) in the bitmap.
					graphichs.TranslateTransform(-rect.X, -rect.Y);
					// Create a DrawCache instance bound to us so the drawing that we will be performing
					// on a temporary graphics does not use the global cache and mess up with its static fields.
					// 
					ControlUIElementBase ctrlElem = this.ControlElement;
					using (DrawCache cache = new DrawCache(graphichs, this, AlphaBlendMode.NoBitmaps, false,
						null != ctrlElem ? ctrlElem.ZoomFactor : 1.0f))
					{
						UIElementDrawParams itemDrawParams = new UIElementDrawParams(this, cache,
							rect, ref drawParams.AppearanceData, false, true, false, 1.0f);
					XPThemes.Button.DrawPushButton( ref itemDrawParams, rect, rect, UIElementButtonState.HotTracked, false );
					}
				}
				
				ImageAttributes attributes = new ImageAttributes();
				ColorMatrix matrix = new ColorMatrix();
				// Matrix33 scales the alpha channel, so every pixel of the bitmap is drawn at the
				// given opacity.
				matrix.Matrix33 = opacity;
				attributes.SetColorMatrix( matrix );
				
				// The whole bitmap is drawn back onto the original graphics at the element's rect.
				drawParams.Graphics.DrawImage( image, rect,
					0, 0, rect.Width, rect.Height, 
					GraphicsUnit.Pixel, attributes );
			}
		}

		/// <summary>
		/// Returns the column ui element which contains this item
		/// </summary>
		internal NavigatorListColumnUIElement Column
		{
			get
			{
				return this.GetAncestor(typeof( NavigatorListColumnUIElement ) ) as NavigatorListColumnUIElement;
			}
		}


		/// <summary>
		/// Returns or sets the index of the item represented by this element
		/// </summary>
		internal int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}			
        
		/// <summary>
		/// Gets the control containing this element as a NavigatorList instance
		/// </summary>
		private NavigatorList NavigatorList
		{
			get
			{
                return this.Control as NavigatorList;
			}
		}

        /// <summary>
        /// Returns the visible index of this item
        /// </summary>
        internal int VisibleIndex
        {
            get
            {
                // The same offset rules apply as in the column: the position is taken relative to
                // the column's first item, plus one when an up arrow occupies slot 0.
                int visibleIndex = this.Index - this.Column.FirstItemIndex;

                if (this.Column.HasScrollUpButton)
                    visibleIndex++;

                return visibleIndex;
            }
        }	
	}

	/// <summary>
	/// Class containing various metrics used to size the UIElements used by its NavigatorList.
	/// </summary>
	internal class NavigatorListMetrics
	{
		private readonly NavigatorList navigatorList;		// Reference to the navigation list
		private int horizontalItemPadding = 4;				// Horizontal padding between our border and each item's border
		private int innerItemPadding = 4;					// Padding between the text in our item and our item's border
		private int interColumnSpacing = 8;					// Horizontal spacing between each column
		private int interItemSpacing = 2;					// Vertical spacing between each item
		private bool isItemSizeDirty = true;				// Flag specifying that the item size needs to be re-calculated
		/// <summary>
		/// This default width and height is used until the height is computed from a font. The
		/// width is never recalculated here.
		/// </summary>
		private Size itemSize = new Size( 161, 20 );		// Cached item size
		private Size outerColumnPadding = new Size(2, 2);	// Padding around our outside border

		private int verticalItemPadding = 2;				// Vertical padding between our border and each item's border

		public NavigatorListMetrics( NavigatorList navigatorList )
		{
			this.navigatorList = navigatorList;
		}

        internal Size ColumnSize
        {
            get
            {
				// Column height is the item rows plus the gaps between them, plus vertical padding
				// at the top and bottom. With height 20, spacing 2 and 10 rows, this is 22*10-2 =
				// 218, plus 2*2 = 222.
				int columnHeight = this.PaddedItemHeight * this.NumItemsInFirstColumn - this.InterItemSpacing;
				int paddedColumnHeight = this.VerticalItemPadding * 2 + columnHeight;

				return new Size(this.PreferredColumnWidth, paddedColumnHeight);
            }
        }
		internal int HorizontalItemPadding
		{
			get
			{
				return this.horizontalItemPadding;
			}
		}

		internal int InterColumnSpacing
		{
			get
			{
				return this.interColumnSpacing;
			}
		}

		internal int InterItemSpacing
		{
			get
			{
				return this.interItemSpacing;
			}
		}

		internal Size ItemSize
		{
			get
			{
				// The size is recomputed only when marked dirty and the list has items. An empty
				// list keeps the previous or default size, and the cache stays dirty.
				if ( this.isItemSizeDirty && this.navigatorList.ItemCount > 0 )
				{
					AppearanceData appearanceData = new AppearanceData();
					AppearancePropFlags requestedProps = AppearancePropFlags.FontData;
					// The font is resolved from the appearance of item 0, so all items are sized
					// by that one font.
					this.navigatorList.ResolveItemAppearance( ref appearanceData, ref requestedProps, 0 );

					Font font = appearanceData.CreateFont( this.navigatorList.Font );
					bool foundCustomFont = null != font;
					if ( !foundCustomFont )
						font = this.navigatorList.Font;

					// Item height is the font height plus inner padding above and below. For
					// example, a 13-pixel font gives 13 + 4*2 = 21.
					int itemHeight = font.Height + this.innerItemPadding * 2;

					this.itemSize = new Size( this.itemSize.Width, itemHeight );

					// Only the font created from the appearance is disposed. The control's own
					// Font is left alone.
					if ( foundCustomFont  )
						font.Dispose();

					// The touch-mode adjustment is applied after the font-based height, so it acts
					// on the final size.
					this.itemSize = this.navigatorList.UIElement.AdjustForTouchMode(this.itemSize);

					this.isItemSizeDirty = false;
				}

				return this.itemSize;
			}
		}

		internal int MaxVisibleItems
		{
			get
            {
                // This is the capacity of the grid before any slots are given to scroll arrows.
                return this.navigatorList.MaxColumnsResolved * this.navigatorList.MaxItemsPerColumnResolved;
			}
		}

		internal int MaxVisibleItemsResolved
		{
			get 
			{ 
				int result = this.MaxVisibleItems;
				// Each required arrow takes one item slot away from the capacity.
				if (this.ScrollButtonUpRequired)
					result--;
				if (this.ScrollButtonDownRequired)
					result--;

				return result;
			}
		}

        internal int NumItemsInFirstColumn
        {
            get
            {
                if (this.navigatorList.ItemCount >= this.navigatorList.MaxItemsPerColumnResolved)
                    return this.navigatorList.MaxItemsPerColumnResolved;
                else
                    return this.navigatorList.ItemCount;
            }
        }

		internal Size OuterColumnPadding
		{
			get
			{
				return this.outerColumnPadding;
			}

		}

		internal int PaddedColumnWidth
		{
			get
			{
				return this.ColumnSize.Width + this.InterColumnSpacing;
			}
		}

		internal int PaddedItemHeight
		{
			get
			{
				return this.ItemSize.Height + this.InterItemSpacing;
			}
		}
		
		/// <summary>
		/// Returns the width used for each column.
		/// </summary>
        internal int PreferredColumnWidth
        {
            get
            {
				return 170;
            }
        }

		internal bool ScrollButtonDownRequired
		{
			get
			{
				if (!this.ScrollButtonsRequired) 
					return false;

				// The down arrow is needed only while the top index can still advance. For
				// example, with 30 items, 2 columns of 10 and an up arrow, 19 slots remain, so the
				// maximum top index is 11.
				int maxVisibleItems = this.MaxVisibleItems;
				if(this.ScrollButtonUpRequired) maxVisibleItems--;
				int maxTopIndex = this.navigatorList.ItemCount - maxVisibleItems;

				if (this.navigatorList.FirstVisibleItemIndex >= maxTopIndex) 
					return false;

				return true;
			}
		}

		internal bool ScrollButtonsRequired
		{
			get
			{
				// Scroll buttons are needed when items overflow the grid or the list is already
				// scrolled down. In the second case, the up arrow is still needed even if the
				// remaining items fit.
				if (this.navigatorList.ItemCount > this.MaxVisibleItems || this.navigatorList.FirstVisibleItemIndex > 0) 
					return true;
				
				return false;
			}
		}

		internal bool ScrollButtonUpRequired
		{
			get
			{
				// The up arrow is required only once the list has been scrolled past its first
				// item.
				if (this.navigatorList.FirstVisibleItemIndex <= 0) 
					return false;

				return true;
			}
		}

		internal int VerticalItemPadding
		{
			get
			{
				return this.verticalItemPadding;
			}
		}
        
		internal void DirtyItemSizeCache()
		{
			this.isItemSizeDirty = true;
		}

        /// <summary>
        /// Returns the number of columns required to display all the items given the NavigatorList MaxItemsResolved property.
        /// </summary>
        /// <param name="constrained">Specifies whether to return the constrained version of the property.  If false, returns the unconstrained value.</param>
        public int GetNumColumns( bool constrained )
        {
            if ( this.navigatorList == null || this.navigatorList.IsDisposed )
                return 0;

            int maxItemsPerColumn = this.navigatorList.MaxItemsPerColumnResolved;
			int itemCount = this.navigatorList.ItemCount;

            // Returns zero columns when a column cannot hold any items or when there is nothing to
            // show. This also guards against dividing by zero.
            if ( maxItemsPerColumn < 1 || itemCount == 0 )
                return 0;

			// This is ceiling division. For example, 23 items at 10 per column give 2 full columns
			// plus 1 partial column, for 3 columns.
			int numCompleteColumns = itemCount / maxItemsPerColumn;
			int partialColumnCount = itemCount % maxItemsPerColumn;
            int numColumns = numCompleteColumns + (partialColumnCount > 0 ? 1 : 0);

            // The unconstrained count is capped by MaxColumns, and the constrained count by
            // MaxColumnsResolved.
            if ( ! constrained )
                return Math.Min( numColumns, this.navigatorList.MaxColumns );
            else
                return Math.Min( numColumns, this.navigatorList.MaxColumnsResolved );
        }
	}
    
	/// <summary>
    /// ScrollButtonUIElement for the NavigatorList
    /// </summary>
	internal class NavigatorListScrollButtonUIElement : ScrollButtonUIElement
	{
		public NavigatorListScrollButtonUIElement( NavigatorListColumnUIElement parent, ScrollButton scrollButton )
			: base( parent, scrollButton )
		{
		}

		/// <summary>
		/// Returns the UIElementButtonStyle to use for this scroll button.
		/// </summary>
		public override UIElementButtonStyle ButtonStyle
		{
			get
			{
				return this.NavigatorList.NavigatorForm.ButtonStyleScrollButton;
			}
		}
		
		/// <summary>
		/// Overriden. Called to resolve the appearance for this element.
		/// </summary>
		/// <param name="appearanceData"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance( ref AppearanceData appearanceData, ref AppearancePropFlags requestedProps )
		{
			this.NavigatorList.ResolveScrollButtonAppearance( ref appearanceData, ref requestedProps, this.IsMouseOver, this.IsHotTracked );

			base.InitAppearance( ref appearanceData, ref requestedProps );
		}

		/// <summary>
		/// Overridden. Called when this button has been clicked. Scrolls appropriately.
		/// </summary>
		protected override void OnClick()
		{
			base.OnClick();

			// The list scrolls up for an up button and down for any other button type.
			this.NavigatorList.Scroll( this.ScrollButtonType == ScrollButton.Up );
		}

		/// <summary>
		///	Overridden. We don't want to call our UltraControl's OnFocus so don't call base
		/// </summary>
		/// <param name="controlElement"></param>
		protected override void OnControlFocus( ref ControlUIElementBase controlElement )
		{
		}

		/// <summary>
		/// Gets the NavigatorList which owns this element.
		/// </summary>
		private NavigatorList NavigatorList
		{
			get
			{
				return this.Control as NavigatorList;
			}
		}

		/// <summary>
		/// Reparents this element to the given UI element.
		/// </summary>
		/// <param name="newParent">Parent UIElement for this UIElement</param>
		internal void Reparent( UIElement newParent )
		{
			this.SetParent( newParent );
		}
	}

    /// <summary>
    /// NavigatorList's ControlUIElement.
    /// </summary>
	internal class NavigatorListUIElement : ControlUIElementBase
	{
		public NavigatorListUIElement( NavigatorList navigatorList, IUltraControl ultraControl )
			: base( navigatorList, ultraControl )
		{
		}

		/// <summary>
		/// Overriden. Resolves the appearance for this element
		/// </summary>
		/// <param name="appearanceData">Appearance data structure to use to resolve appearance. Must not be null.</param>
		/// <param name="requestedProps">The appearance properties requested to be resolved</param>
		protected override void InitAppearance( ref AppearanceData appearanceData, ref AppearancePropFlags requestedProps )
		{
			this.NavigatorList.ResolveAppearance( ref appearanceData, ref requestedProps );

			base.InitAppearance( ref appearanceData, ref requestedProps );
		}
        
        /// <summary>
        /// Positions this element and all columns within it.
        /// </summary>
		protected override void PositionChildElements()
		{
			ArrayList childElements = this.ChildElements;
			// Columns are rebuilt from scratch on every layout. Column elements are not reused,
			// unlike items.
			childElements.Clear();

			NavigatorListColumnUIElement column;
            // The first column is inset by the outer padding, and each following column moves
            // right by the column width plus the inter-column spacing.
            Point currentLocation = new Point( this.NavigatorList.Metrics.OuterColumnPadding );
			Size columnSize = this.NavigatorList.Metrics.ColumnSize;
			int columnWidth = this.NavigatorList.Metrics.PaddedColumnWidth;
			
			// Only the constrained column count is laid out.
			int numColumns = this.NavigatorList.Metrics.GetNumColumns(true);
			for( int i = 0; i < numColumns; i++)
			{
				column = new NavigatorListColumnUIElement( this, i );

				column.Rect = new Rectangle( currentLocation, columnSize );
                				
				currentLocation.Offset( columnWidth, 0);
				childElements.Add( column );
			}
		}

		/// <summary>
		/// Returns the number of columns in the navigator list
		/// </summary>
		internal int ColumnCount
		{
			get
			{
				this.VerifyChildElements();

				int count = 0;

				for ( int i = 0; i < this.ChildElements.Count; i++ )
				{
					if ( this.ChildElements[i] is NavigatorListColumnUIElement )
						count++;
				}

                return count;
			}
		}

		/// <summary>
		/// Returns the left-most column in the back to front stacking order
		/// </summary>
		internal NavigatorListColumnUIElement FirstColumn
		{
			get
			{
				this.VerifyChildElements();

				for ( int i = 0; i < this.ChildElements.Count; i++ )
				{
					if ( this.ChildElements[i] is NavigatorListColumnUIElement )
						return this.ChildElements[i] as NavigatorListColumnUIElement;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns the right-most column in the back to front stacking order
		/// </summary>
		internal NavigatorListColumnUIElement LastColumn
		{
			get
			{
				this.VerifyChildElements();

				// The children are searched from the end, so this finds the last column even when
				// other element types follow it.
				for ( int i = this.ChildElements.Count - 1; i > -1; i-- )
				{
					if ( this.ChildElements[i] is NavigatorListColumnUIElement )
						return this.ChildElements[i] as NavigatorListColumnUIElement;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets the UIRole object to use when applying styles to this element.
		/// </summary>
		public override Infragistics.Win.AppStyling.UIRole UIRole
		{
			get
			{
				UltraDockManager dockManager = this.NavigatorList.NavigatorForm.DockManager;

				if (dockManager == null)
					return null;

				return StyleUtils.GetRole(dockManager, StyleUtils.Role.NavigatorItemArea);
			}
		}
		
		/// <summary>
		/// Gets the relative index of the item in the next or previous
		/// column at the same apparent vertical position of the current
		/// item.
		/// </summary>
		/// <param name="nextColumn">If true, search the column to the right, otherwise look left</param>
		/// <param name="selectedItemIndex">The relative index of the current selected item</param>
		/// <returns>The index of the item, or -1 if there is none</returns>
		internal int GetIndexOfItemAtEquivalentIndex( int selectedItemIndex, bool nextColumn )
		{
			NavigatorListColumnUIElement selectedItemColumn;
			// The visible row is computed within the item's own column, so that the same row can
			// be looked up in the neighbouring column.
			int selectedItemVisibleIndex = this.GetVisibleIndexFromListIndex( selectedItemIndex, out selectedItemColumn );

            // A list index that no column claims gives -1 with no column, and no adjacent lookup
            // is made.
            if ( selectedItemColumn == null )
                return -1;

			NavigatorListColumnUIElement adjacentColumn = this.FindAdjacentColumn( selectedItemColumn, nextColumn );

			if ( adjacentColumn != null )
                return adjacentColumn.GetIndexOfItemAtVisibleIndex( selectedItemVisibleIndex );
			else
				return -1;
		}

        /// <summary>
        /// Gets the item visible index from the given list index.
        /// </summary>
        internal int GetVisibleIndexFromListIndex( int listIndex )
        {
            NavigatorListColumnUIElement columnElem;

            return this.GetVisibleIndexFromListIndex( listIndex, out columnElem );
        }

        /// <summary>
        /// Gets the item visible index from the given list index.
        /// </summary>
        private int GetVisibleIndexFromListIndex( int listIndex, out NavigatorListColumnUIElement columnElem )
        {
            this.VerifyChildElements();

            for ( int i = 0; i < this.ChildElements.Count; i++ )
            {
                columnElem = this.ChildElements[i] as NavigatorListColumnUIElement;

                if ( columnElem == null )
                    continue;

                // Because ContainsItem lets the first and last columns claim out-of-range indexes,
                // any index finds a column whenever at least one column exists.
                if ( columnElem.ContainsItem( listIndex ) )
                    return columnElem.GetVisibleIndexFromListIndex( listIndex );
            }

            columnElem = null;
            return -1;
        }

        /// <summary>
        /// Gets the column adjacent to the given column by traversing the children collection forward or backward.
        /// </summary>
        private NavigatorListColumnUIElement FindAdjacentColumn( NavigatorListColumnUIElement columnElem, bool nextColumn )
        {
            NavigatorListColumnUIElement adjacentColumn = null;

            // Walks outward from the column's position in the collection, skipping children that
            // are not columns. The result is null when no column lies on that side.
            int index = this.ChildElements.IndexOf( columnElem );

            if ( nextColumn )
            {
                while ( ( ++index ) < this.ChildElements.Count )
                {
                    adjacentColumn = this.ChildElements[index] as NavigatorListColumnUIElement;
                    if ( adjacentColumn != null )
                        break;
                }
            }
            else
            {
                while ( ( --index ) > -1 )
                {
                    adjacentColumn = this.ChildElements[index] as NavigatorListColumnUIElement;
                    if ( adjacentColumn != null )
                        break;
                }
            }

            return adjacentColumn;
        }

		/// <summary>
		/// Returns the NavigatorList which owns this element.
		/// </summary>
		private NavigatorList NavigatorList
		{
			get
			{
				return this.Control as NavigatorList;
			}
		}
	}
}
