namespace Infragistics.Win.UltraWinGrid
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Infragistics.Shared;
    using Infragistics.Win;
    using Infragistics.Win.AppStyling;
    using Infragistics.Win.Layout;

    #region UltraGridBand
    /// <summary>
	/// A UltraGridBand object.
	/// </summary>
    public partial class UltraGridBand :
		Infragistics.Shared.KeyedSubObjectBase, ISelectionStrategyProvider, ILayoutGroup, ISerializable
	{
		// Appearance properties that are resolved when measuring header captions.
		//
		private const Infragistics.Win.AppearancePropFlags HeaderCaptionMeasurePropFlags = (Infragistics.Win.AppearancePropFlags)0x3E00008;

        #region OnSubObjectPropChanged

        /// <summary>
        /// Handles a PropChange notification that is passed to the object
        /// </summary>
        /// <param name="propChange">A PropChangeInfo instance containing information about the change</param>
        protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
        {
            // ignore prop changes if we don't have a layout yet
            //
            if ( null == this.layout )
                return;

			// Every sub-object change bumps the grand verify version before dispatch, so even
			// changes no branch below handles make elements re-verify.
			this.layout.BumpGrandVerifyVersion();

            // handle changes to our overrideObj
            //
            if ( propChange.Source == this.overrideObj )
            {
				// PropId may be of another enum type; the cast is guarded by an 'is' check so
				// foreign ids skip cache dirtying but still reach the layout and the subscribers.
				if ( propChange.PropId is PropertyIds )
				{
					if ( PropertyIds.HeaderAppearance == (PropertyIds)propChange.PropId 
						|| PropertyIds.GroupByColumnHeaderAppearance == (PropertyIds)propChange.PropId )
					{	
						this.isColHdrFontHeightCached = false;
						this.isGroupHdrFontHeightCached = false;
						this.isCardLabelFontHeightCached = false;
						// Header appearance feeds column, group and card label font heights and
						// the column card font cache, so all of them are invalidated together.
						this.isColumnCardFontCacheDirty = true;
					}
					else if ( PropertyIds.CardCaptionAppearance == (PropertyIds)propChange.PropId ||
						PropertyIds.ActiveCardCaptionAppearance == (PropertyIds)propChange.PropId ||
						PropertyIds.SelectedCardCaptionAppearance == (PropertyIds)propChange.PropId )
					{
						this.isCardCaptionFontHeightCached = false;
					}
					// Cell padding and spacing are calculated into the min row height.
					//
					else if ( PropertyIds.CellPadding == (PropertyIds)propChange.PropId ||
						PropertyIds.CellSpacing == (PropertyIds)propChange.PropId )
						this.isMinRowHeightCached = false;
					else if ( PropertyIds.HeaderCheckBoxAlignment == (PropertyIds)propChange.PropId )
					{
						StyleUtils.DirtyCachedPropertyVals( this );
						this.DirtyRowLayoutCachedInfo( );
						this.DirtyCachedContainsCheckboxOnTopOrBottom( );
					}
					else if ( PropertyIds.HeaderCheckBoxVisibility == (PropertyIds)propChange.PropId )
					{
						this.DirtyRowLayoutCachedInfo( );
						this.DirtyCachedContainsCheckboxOnTopOrBottom( );
					}
				}

				this.layout.OnOverrideChanged( propChange, this );

                this.NotifyPropChange( PropertyIds.Override, propChange );

                return;
            }

            // handle changes to our columns collection
            //
            if ( propChange.Source == this.columns )
            {
				if ( propChange.PropId is PropertyIds )
				{
					PropertyIds propId = (PropertyIds)propChange.PropId;

					// When a column is added or removed after the columns are initialized, the sorted
					// columns and all the rows need to be notified that the columns changed.
					//
					if ( PropertyIds.Add == propId 
						|| PropertyIds.Remove == propId 
						|| PropertyIds.ClearUnbound == propId )
					{
						// During a sync pass over all sub items the rows are not told about column
						// changes here; OnColumnsChanged is skipped.
						if ( layout.InitializingAllSubItems == false )
							this.OnColumnsChanged();

						// The synchronized column lists are dirtied even during initialization, so
						// they are rebuilt once the pass ends.
						this.layout.SynchronizedColListsDirty = true;

						// Don't dirty the display metrics if we are in the middle
						// of a sync pass.
						//
						if ( false == this.layout.InitializingAllSubItems )
						{
							this.layout.DirtyGridElement(false);

							if ( this.layout.GetColScrollRegions(false) != null )
								this.layout.GetColScrollRegions( false ).DirtyMetrics( );
						}

						// Dirty the element attribute cache in the col region infrastructure since the
						// columns have changed.
						//
						if ( null != this.layout )
							this.layout.BumpCellChildElementsCacheVersion( );		

						this.DirtyRowLayoutCachedInfo();

						this.BumpFixedHeadersVerifyVersion( );

						this.DirtyCachedContainsCheckboxOnTopOrBottom();
					}
					else
					{
						bool performDefaultAction				= false;
						bool bumpGrandVerifyVerNumber			= false;

						#region Switch Statement

						// Changes bubbled up from a single column arrive with the column's own
						// property in Trigger; without a PropertyIds trigger none of the cases run
						// and only the default dirtying below happens.
						if ( null != propChange.Trigger && propChange.Trigger.PropId is PropertyIds )
						{
							switch ( (PropertyIds)propChange.Trigger.PropId )
							{							
								case PropertyIds.ColSpan:
								case PropertyIds.Columns:
								case PropertyIds.Group:
								case PropertyIds.Hidden:
								case PropertyIds.Level:
								case PropertyIds.VisiblePosition:
								case PropertyIds.Width:
								case PropertyIds.IsGroupByColumn:
								case PropertyIds.HiddenWhenGroupBy:
								case PropertyIds.Fixed:
								case PropertyIds.FixOnRight:
									{
										if ( null != this.layout )
										{
											this.layout.SynchronizedColListsDirty = true;						

											if ( null != this.layout.GetColScrollRegions( false ) )
												this.layout.GetColScrollRegions( false ).DirtyMetrics( );
										}

										this.ClearCachedHeightValues( );
										this.BumpMajorRowHeightVersion( );

										// Dirty the element attribute cache in the col region infrastructure since the
										// columns have changed.
										//
										if ( null != this.layout )
											this.layout.BumpCellChildElementsCacheVersion( );

										this.DirtyRowLayoutCachedInfo( );

										// Passing true when Fixed changed lets the fixed-header
										// verification know that the fixed state itself changed,
										// not just the layout.
										this.BumpFixedHeadersVerifyVersion( PropertyIds.Fixed == (PropertyIds)propChange.Trigger.PropId );
                        
										// We need to update our cached list of tab-ordered columns.
										// 
										this.DirtyTabOrderedColumns( );

										if ( PropertyIds.Hidden == (PropertyIds)propChange.Trigger.PropId
											|| PropertyIds.HiddenWhenGroupBy == (PropertyIds)propChange.Trigger.PropId )
											this.DirtyCachedContainsCheckboxOnTopOrBottom();
									}
									break;

								// If the button style changes, bump the attribute
								// versions so the cell areas will be updated
								//
								case PropertyIds.ButtonDisplayStyle:
								case PropertyIds.Style:
								case PropertyIds.ValueList:
									this.Layout.BumpCellChildElementsCacheVersion( );

									// Style, button style and value list changes can change a
									// cell's editor and its size, so the grid element is dirtied
									// with the default action and cached heights are cleared.
									performDefaultAction = true;

									this.ClearCachedHeightValues(  );
						
									this.BumpHeaderCheckBoxSynchronizationVersion( );
	
									this.DirtyCachedContainsCheckboxOnTopOrBottom();
									break;

								case PropertyIds.CellDisplayStyle:
									if ( null != this.Layout )
									{
										this.Layout.BumpCellChildElementsCacheVersion();

										// Cell display style doesn't affect the number of rows so just 
										// dirty the grid element, not the grid element metrics.
										// 
										this.Layout.DirtyGridElement( false, true );
									}
									break;

								// Take care of all properties that require a grand verify
								//
								case PropertyIds.Case:
								case PropertyIds.AllowRowFiltering:
								case PropertyIds.UseEditorMaskSettings:
								case PropertyIds.ShowInkButton:
								case PropertyIds.CharacterCasing:
								case PropertyIds.ActiveAppearancesEnabled:
								case PropertyIds.SelectedAppearancesEnabled:

									if ( PropertyIds.AllowRowFiltering == (PropertyIds)propChange.Trigger.PropId )
										this.DirtyAllColumnsDisallowFilteringVersion( );

									bumpGrandVerifyVerNumber = true;
									break;

								// Take care of all merged cell properties
								//
								case PropertyIds.MergedCellAppearance:
								case PropertyIds.MergedCellStyle:
								case PropertyIds.MergedCellEvaluationType:
								case PropertyIds.MergedCellContentArea:
								case PropertyIds.MergedCellEvaluator:
									this.BumpMergedCellVersion();
									break;

								// Take care of all filter row specific properties
								//
								case PropertyIds.FilterOperandStyle:
								case PropertyIds.FilterOperatorLocation:
								case PropertyIds.FilterOperatorDefaultValue:
								case PropertyIds.FilterOperatorDropDownItems:

									if ( PropertyIds.FilterOperandStyle == (PropertyIds)propChange.Trigger.PropId )
										this.DirtyAllColumnsDisallowFilteringVersion( );

									this.layout.BumpVerifyEditorVersionNumber(this);
						
									break;

								case PropertyIds.GroupByMode:
									this.BumpGroupByHierarchyVersion();
						
									if ( null != this.layout )
									{
										// If the GroupByMode changes then we need to refresh the 
										// rows.
										// 
										this.layout.DirtyGridElement( true );
									}
						
									break;
				
								case PropertyIds.SortComparisonType:

									// Sort comparison changes only matter when something is
									// sorted; with no sorted columns nothing is bumped.
									if ( this.HasSortedColumns )
									{
										this.SortedColumns.BumpSortVersion( );
							
										performDefaultAction = true;

										// Bump groupByHierarchyVersion so we get fresh row objects when the sort changes.
										this.BumpGroupByHierarchyVersion();
									}
									break;				
					
								case PropertyIds.Editor:
						
									this.BumpHeaderCheckBoxSynchronizationVersion( );
	
									this.DirtyCachedContainsCheckboxOnTopOrBottom();
									break;

								case PropertyIds.CellMultiLine:
									if (this.Layout != null)
										this.Layout.BumpCellChildElementsCacheVersion();

									bumpGrandVerifyVerNumber = true;
									break;

								case PropertyIds.Header:
									{
										// The header's own changed property is two Trigger levels
										// down; without one, default(PropertyIds) matches no case
										// here.
										PropertyIds triggerPropId = propChange.Trigger.Trigger != null && propChange.Trigger.Trigger.PropId is PropertyIds
											? (PropertyIds)propChange.Trigger.Trigger.PropId
											: default(PropertyIds);

										switch (triggerPropId)
										{
											// Refresh the draw cache when the caption of the header changes
											// in card-view.
											case PropertyIds.Caption:
												if (this.CardView)
													this.ClearDrawCache(); 
												break;

											case PropertyIds.HeaderCheckBoxVisibility:
											case PropertyIds.HeaderCheckBoxAlignment:
												this.DirtyCachedContainsCheckboxOnTopOrBottom();
												break;
										}

										break;
									}
							}
						}
						#endregion Switch Statement

						if ( null != this.layout )
						{
							// Every column change reaches this, with performDefaultAction false
							// unless a case above set it.
							this.layout.DirtyGridElement( performDefaultAction );

							// Dirty the grand verify element version when a property that might affect
							// visibility, row-spanning, col-spanning etc... on the element changes.
							//
							if ( bumpGrandVerifyVerNumber )
								this.layout.BumpGrandVerifyVersion( );
						}
					}
				}
				else
					this.layout.DirtyGridElement( false );

				// Subscribers are notified for every column change, including ones whose PropId is
				// not a PropertyIds.
				this.NotifyPropChange( PropertyIds.Columns, propChange );

				return;
			}

			// handle changes to our Groups collection
			//
			if ( propChange.Source == this.groups )
			{
				// clear the cached height values
				//
				this.ClearCachedHeightValues();

				// dirty the synchronized row height adjustment list
				//
				this.layout.SynchronizedColListsDirty = true;

				// dirty the layout.
				//
				this.layout.DirtyGridElement(false);

				// GetColScrollRegions's return value could be null (for example when
				// the control is not visible).
				//
				if ( this.layout.GetColScrollRegions(false) != null )
					this.layout.GetColScrollRegions(false).DirtyMetrics();

				// Groups changes are assumed to carry a PropertyIds id; a PropId of another type
				// would throw on this cast.
				switch((PropertyIds) propChange.PropId)
				{
					case PropertyIds.Add:
					case PropertyIds.Group:
					case PropertyIds.Remove:
						this.DirtyRowLayoutCachedInfo( );
						break;
				}
                  
				this.BumpFixedHeadersVerifyVersion( );

				// let the subscribers know that the Groups have changed
				//
				this.NotifyPropChange( PropertyIds.Groups, propChange );

				// We need to update our cached list of tab-ordered columns.
				// 
				this.DirtyTabOrderedColumns( );

				return;
			}

			if ( propChange.Source == this.header )
			{
				// If the caption changes and the text orientation is not horizontal, then we need to 
				// re-initialize the caption's height.
				//
				if ( propChange.PropId is PropertyIds
					&& PropertyIds.Caption == (PropertyIds)propChange.PropId 
					&& null != this.header.TextOrientationResolved 
					&& !this.header.TextOrientationResolved.Equals( TextOrientationInfo.Horizontal ) )
				{
					this.layout.ClearCachedCaptionHeight( );
					this.layout.DirtyGridElement( true );
				}
				else
				{
					PropertyIds headerPropId = propChange.PropId is PropertyIds
						? (PropertyIds)propChange.PropId
						: default(PropertyIds);

					if (PropertyIds.HeaderCheckBoxVisibility == headerPropId ||
						PropertyIds.HeaderCheckBoxAlignment == headerPropId)
						DirtyCachedContainsCheckboxOnTopOrBottom();

					this.layout.DirtyGridElement( false );
				}

				// let the subscriber know that the header has changed
				//
				this.NotifyPropChange( PropertyIds.Header, propChange );

				return;
			}

			if ( propChange.Source == this.cardSettings )
			{
				// Dirty the layout.
				//
				this.layout.DirtyGridElement( false );

				if ( this.layout.GetColScrollRegions(false) != null )
					this.layout.GetColScrollRegions(false).DirtyMetrics();

				// Bump the verify version number for the atttributes if card view is on and
				// the card settings property change.
				//
				if ( this.CardView )					
					this.DirtyRowLayoutCachedInfo( );

                StyleUtils.DirtyCachedPropertyVals( this.layout );

				// let the subscribers know that the card settings has changed
				//
				this.NotifyPropChange( PropertyIds.CardSettings, propChange );

				return;
			}

            if ( null != this.columnFilters && propChange.Source == this.columnFilters )
            {
                // Column filter changes only re-filter here when filters apply to all rows of the
                // band; other modes re-filter elsewhere.
                if ( RowFilterMode.AllRowsInBand == this.RowFilterModeResolved )
                {
					this.BumpRowFiltersVersion( );
                    
					this.Layout.BumpScrollableRowCountVersion();
    
                    this.Layout.RowScrollRegions.DirtyAllVisibleRows();
                    this.Layout.DirtyGridElement();
                }

                this.NotifyPropChange(PropertyIds.ColumnFilters);

                return;
            }

            // Summaries change the visible rows and where the summary footer sits, so rows are
            // dirtied and the grid element redrawn.
            if ( null != this.summaries && 
				propChange.Source == this.summaries )
            {
                this.Layout.RowScrollRegions.DirtyAllVisibleRows();
                this.Layout.DirtyGridElement();

                // Since summaries affect the title and the summary footer positions, dirty the row 
                // layout cached info.
                // 
                this.DirtyRowLayoutCachedInfo( );

                this.NotifyPropChange(PropertyIds.Summaries);

                return;
            }

            if ( this.rowLayouts != null && propChange.Source == this.RowLayouts)
            {
                this.NotifyPropChange(PropertyIds.Band, propChange);
                return;
            }
		}
        #endregion OnSubObjectPropChanged

		#region OnColumnsChanged

		private void OnColumnsChanged( )
		{
			// Ordered columns are rebuilt lazily on next access.
			this.orderedColumnsDirty = true;

			// We need to update our cached list of tab-ordered columns.
			// 
			this.DirtyTabOrderedColumns( );

			// If the control is not initialized, the rows get notified that their
			// columns changed when the control is initialized.
			//
			if ( this.Layout.IsDisplayLayout == false && this.Layout.IsPrintLayout == false && this.Layout.IsExportLayout == false
				|| this.Layout.Grid.InInitializeLayout )
			{
				// The flag is set only if the rows collection already exists; one created later
				// starts fresh.
				if ( this.Layout.IsRowsCollectionAllocated )
					this.Layout.Rows.fireInitializeRowsOnAllRow = true;

				return;
			}

			// Sorted columns are verified before rows are notified so removed columns drop out of
			// the sort first.
			if ( null != this.sortedColumns )
				this.sortedColumns.VerifyColumns( );

			// Notify all the existing rows that their columns changed
			//
			foreach ( UltraGridRow row in this.layout.Rows.NonNullItems )
				row.OnColumnsChanged();
		}

		#endregion // OnColumnsChanged 

		#region ActualColDisplayLevels
		internal int ActualColDisplayLevels
		{
			get
			{
				// This returns the actual outer column levels for displaying headers.
				//
				return this.GroupsDisplayed && this.RowLayoutStyle != RowLayoutStyle.GroupLayout
					? this.levelCount
					: 1;
			}
		}
		#endregion ActualColDisplayLevels

		#region GetTotalHeaderHeight

		internal int GetTotalHeaderHeight( )
		{
			return GetTotalHeaderHeight( true );
		}

		internal int GetTotalHeaderHeight( bool includeOverlappedBorders )
		{
			UltraGridLayout layout = this.layout;
			ViewStyleBase viewStyle = null != layout ? layout.ViewStyleImpl : null;

			// The total header height is cached in the process of row layout as this
			// is an expensive operation.
			// 
			if ( null != viewStyle && viewStyle.FixedHeaderHeightCachingEnabled )
			{
				// With caching on, a band's header height is computed once per layout pass and
				// served from the view style's cache afterwards.
				int cachedHeight;

				if ( viewStyle.TotalHeaderHeightCache.TryGetValue( this, out cachedHeight ) )
					return cachedHeight;
			}

			int totalHeight;

			totalHeight = this.Header.GetBandHeaderHeight();

			// Without row layout the plain column header height is used; with it the preferred
			// header layout size is used, falling back to one header line plus 4 when that size is
			// zero and the row selector header style is separate or without header rows.
			if ( !this.UseRowLayoutResolved )
				totalHeight += this.GetColumnHeaderHeight( includeOverlappedBorders );
			else if ( this.ColHeadersVisibleInSeparateAreaResolved || this.GroupHeadersVisibleInSeparateAreaResolved )
			{
				if ( this.PreferredHeaderLayoutSize.Height != 0 )
					totalHeight += this.PreferredHeaderLayoutSize.Height;
				else if ( this.RowSelectorHeaderStyleResolved == RowSelectorHeaderStyle.SeparateElementEnclosingHeaderRows			
					|| this.RowSelectorHeaderStyleResolved == RowSelectorHeaderStyle.WithoutHeaderRows )
				{
					totalHeight += this.GetColumnHeaderHeightHelper( 1 );
					totalHeight += 4;
				}
			}

			// Group headers add height only outside card view and outside the column and group row
			// layout styles.
			if ( ! this.CardView )
			{
				RowLayoutStyle rowLayoutStyle = this.RowLayoutStyle;
				if ( RowLayoutStyle.ColumnLayout != rowLayoutStyle 
					&& RowLayoutStyle.GroupLayout != rowLayoutStyle )
					totalHeight += this.GroupHeaderHeight;
			}

			// Only take the special row separator into account if there is already a 
			// header present.
			//
			if ( totalHeight > 0 && this.HasSpecialRowSeparatorAfterHeaders )
				totalHeight +=  this.SpecialRowSeparatorHeightResolved;

			// Column header's height may be overridden by the synchronized minimum band headers' 
			// heights.
			// 
			if ( null != layout )
			{
				UltraGridBase grid = layout.Grid;
				if ( null != grid )
				{
					// A synchronized minimum from the grid can only raise the height, never lower
					// it.
					int? minHeight = grid.GetMinimumBandHeadersHeight( this );
					if ( minHeight != null )
						totalHeight = Math.Max( totalHeight, minHeight.Value );
				}
			}

			// The cached value includes the synchronized minimum and whatever
			// includeOverlappedBorders was on the first call of the pass.
			if ( null != viewStyle && viewStyle.FixedHeaderHeightCachingEnabled )			
				viewStyle.TotalHeaderHeightCache[ this ] = totalHeight;

			return totalHeight;
		}

		#endregion GetTotalHeaderHeight 

		#region HasSpecialRowSeparatorAfterHeaders

		internal bool HasSpecialRowSeparatorAfterHeaders
		{
			get
			{
				// The separator style is resolved with a null argument, giving the band-wide
				// setting.
				return ( RowSeparatorOptions.AfterHeaders & this.GetSpecialRowSeparatorResolved( null ) ) != 0;
			}
		}

		#endregion HasSpecialRowSeparatorAfterHeaders
        
		#region GroupHeaderHeight

		internal int GroupHeaderHeight
		{
			get
			{
				return this.GetGroupHeaderHeight(false);
			}
		}
		
		internal int GetGroupHeaderHeight(bool ignoreHidden)
		{
			System.Collections.Generic.List<UltraGridGroup> visibleGroups = this.GetVisibleGroupsList();

			if (visibleGroups == null)
				return 0;

			// With ignoreHidden, a height is returned even when group headers are hidden, as long
			// as groups are visible.
			if ((!ignoreHidden && !this.groupHeadersVisible) || visibleGroups.Count == 0 )
				return	0;

			if ( !this.isGroupHdrFontHeightCached )
			{
				int maxGroupFontHeight = 0;
				
				if ( null != this.groups )
					maxGroupFontHeight = this.groups.MaxHeaderFontHeight;

				int appFontHeight = this.GetBLOverrideAppearanceFontHeight(
					UltraGridOverride.OverrideAppearanceIndex.Header,
					StyleUtils.Role.GroupHeader, Infragistics.Win.AppStyling.RoleState.Normal);

				this.cachedGroupHdrFontHeight = Math.Max( appFontHeight, maxGroupFontHeight );

				// cache the group header font height
				//
				this.isGroupHdrFontHeightCached = true;
			}

			// Base height is font height times line count, e.g. a 13 px font with 2 lines gives
			// 26.
			int tmpHeight = this.cachedGroupHdrFontHeight * this.GroupHeaderLines;

			// Keep track of whether the groups have a fixed header indicator.
			//
			bool hasGroupsWithFixedIndicator = false;

			foreach (UltraGridGroup _group in visibleGroups)
			{
				if (_group.HiddenResolved || _group.Header.Hidden)
					continue;

				if (FixedHeaderIndicator.Button == _group.Header.FixedHeaderIndicatorResolved &&
					this.UseFixedHeaders)
					hasGroupsWithFixedIndicator = true;

				TextOrientationInfo textOrientation =
					_group.Header.TextOrientationResolved;

				bool isTextOrientationSet =
					textOrientation != null &&
					!textOrientation.Equals(TextOrientationInfo.Horizontal);

				bool wrapHeaderText = this.WrapHeaderTextResolved;

				if (wrapHeaderText || isTextOrientationSet)
				{
					Infragistics.Win.AppearanceData appData = new Infragistics.Win.AppearanceData();

					_group.Header.ResolveAppearance(ref appData, HeaderCaptionMeasurePropFlags);

					// Rotated text takes its measured extent; wrapped text takes the group's card
					// label height. Both only raise the base height.
					if (isTextOrientationSet)
						tmpHeight = Math.Max(tmpHeight,
							this.layout.CalculateFontSize(ref appData, _group.Header.Caption, -1, textOrientation).Height);
					else if (wrapHeaderText)
						tmpHeight = Math.Max(tmpHeight, _group.CardLabelSize.Height);
				}
			}

			// E.g. 26 px of text with 1 px borders gives 26 + 2 + 4 = 32 before any touch
			// adjustment.
			tmpHeight += 2 * this.HeaderBorderThickness;

			//adjust for > between group indicator margins
			tmpHeight += 4;

			// Adjust for touch mode.
			if ( hasGroupsWithFixedIndicator )
				tmpHeight = this.Layout.AdjustForTouchMode( tmpHeight,
					false,// No fudge needed on column headers.
					0 );

			return tmpHeight;
		}

		#endregion GroupHeaderHeight
		
		#region LowestLevelOverride

		// Resolves to the layout's override when the band doesn't have one.
		// 
		internal UltraGridOverride LowestLevelOverride
		{
			get
			{
				if ( null != this.overrideObj )
					return this.overrideObj;

				// Returns null when neither band nor layout has an override, which callers must
				// handle.
				if ( this.layout.HasOverride )
					return this.layout.Override;

				return null;
			}
		} 

		#endregion // LowestLevelOverride
		
		#region GetColumnHeaderHeight

        /// <summary>
        /// Retreives the estimated height of the column headers.
		/// </summary>
        /// <returns>The current estimated height of the column headers.</returns>
		public int GetColumnHeaderHeight()
		{
			return GetColumnHeaderHeight( true );
		}
		#endregion GetColumnHeaderHeight

		#region GetColumnHeaderHeightIgnoreHidden
		internal int GetColumnHeaderHeightIgnoreHidden( )
		{
			return GetColumnHeaderHeight( true, false, true );
		}
		#endregion GetColumnHeaderHeightIgnoreHidden

		#region CardLabelHeightDefault
		internal int CardLabelHeightDefault
		{
			get
			{
				if (!this.CardView)
					return 0;
				
				if (!this.isCardLabelFontHeightCached)
				{
					// cache the card label font height
					//
					this.cachedCardLabelFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.Header, StyleUtils.Role.ColumnHeader, Infragistics.Win.AppStyling.RoleState.Normal );

					this.isCardLabelFontHeightCached = true;
				}

				return this.cachedCardLabelFontHeight;
			}
		}
		#endregion CardLabelHeightDefault

		#region GetColumnHeaderHeight

        // The includeOverlappedBorders parameter specifies whether to overlap 
        // the borders or not.
        //
        internal int GetColumnHeaderHeight( bool includeOverlappedBorders )
        {
			return this.GetColumnHeaderHeight( includeOverlappedBorders, false, false );
        }
		
		internal int GetColumnHeaderHeight( bool includeOverlappedBorders,
			bool singleHeaderHeight, bool ignoreHidden )
		{
			// Hidden column headers give 0 unless a single header height or ignoreHidden is asked
			// for.
			if ( ! ignoreHidden && ! singleHeaderHeight &&
				! this.ColHeadersVisibleInSeparateAreaResolved )
				return 0;

			this.CacheColumnHeaderFontHeight();

			int tmpHeight = 0;

			// With wrapping, heights come from card label sizes and the border is not added on
			// that path.
			if ( this.WrapHeaderTextResolved )
			{
				foreach ( UltraGridColumn column in this.Columns )
				{
					if ( ! column.Hidden && ! column.Header.HiddenResolved )
						tmpHeight = Math.Max( tmpHeight, column.CardLabelSize.Height );
				}

				if ( this.RowSelectorHeaderStyleResolved == RowSelectorHeaderStyle.SeparateElementEnclosingHeaderRows
					|| this.RowSelectorHeaderStyleResolved == RowSelectorHeaderStyle.WithoutHeaderRows )
					tmpHeight = Math.Max( tmpHeight, this.GetColumnHeaderHeightHelper( 1 ) );
			}
			else
			{
				tmpHeight = this.cachedColHdrFontHeight * this.colHeaderLines;

				foreach ( UltraGridColumn column in this.Columns )
				{
					// don't include hidden columns in the max calculation of a col's non-wrap-text height
					//
					if ( column.Hidden || column.Header.HiddenResolved )
						continue;

					// for column that have a vertical text orientation
					// calculate their height
					//
					TextOrientationInfo textOrientation	= column.Header.TextOrientationResolved;

					if ( null != textOrientation && !textOrientation.Equals( TextOrientationInfo.Horizontal ) )
					{
						Infragistics.Win.AppearanceData appData = new Infragistics.Win.AppearanceData();

						column.Header.ResolveAppearance( ref appData, HeaderCaptionMeasurePropFlags );

						Size extent = this.layout.CalculateFontSize( ref appData, column.Header.Caption, -1, textOrientation );

						tmpHeight = Math.Max( tmpHeight, extent.Height );
					}
				}

				tmpHeight += 2 * this.HeaderBorderThickness;
			}

            // Account for the header of a column having a check box.
            //
			if ( this.ContainsColumnWithVisibleHeaderCheckBoxOnTopOrBottom )
			{
				// Top or bottom header check boxes stack with the caption, so their full height is
				// added.
				Size headerCheckBoxSize = this.GetHeaderCheckBoxSize( GlyphType.CheckBox, this.Layout.UIElementInternal );
				tmpHeight += headerCheckBoxSize.Height;
			}

			//adjust for > between column indicator (only a 2 pixel tall vertical
			//indicator)
			tmpHeight += 4;

			// Adjust for touch mode.
			tmpHeight = this.AdjustForTouchMode( tmpHeight, false, 0 );

			if ( singleHeaderHeight )
				return tmpHeight;

			// With row layout the height computed above is discarded in favour of the preferred
			// header layout size.
			if ( this.UseRowLayoutResolved )
			{
				return this.PreferredHeaderLayoutSize.Height;
			}
			else
			{
				// E.g. 32 px headers in a band with 3 group levels give 96.
				tmpHeight *= this.ActualColDisplayLevels;

				// Bands that share row borders overlap the headers' bottom border with the first
				// row by one pixel, so it is dropped when asked not to include it.
				if ( ! includeOverlappedBorders && this.ShareRowBorders )
					tmpHeight--;

				return tmpHeight; 
			}
		}

		private int GetColumnHeaderHeightHelper( int colHeaderLines )
		{
			this.CacheColumnHeaderFontHeight( );

			int tmpHeight = this.cachedColHdrFontHeight * colHeaderLines;

			tmpHeight += 2 * this.HeaderBorderThickness;
			return tmpHeight;
		}

		private void CacheColumnHeaderFontHeight( )
		{
			if ( !this.isColHdrFontHeightCached )
			{
				int maxColFontHeight = 0;
				
				if ( null != this.columns )
					maxColFontHeight = this.columns.MaxHeaderFontHeight;

				int appFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.Header,StyleUtils.Role.ColumnHeader, Infragistics.Win.AppStyling.RoleState.Normal );

				this.cachedColHdrFontHeight	= Math.Max( appFontHeight, maxColFontHeight );
				// cache the column header font height
				//
				this.isColHdrFontHeightCached = true;
			}
		}
		
		#endregion GetColumnHeaderHeight

		#region IsDescendantOfBand

		internal bool IsDescendantOfBand( UltraGridBand ancestorBand ) 
		{ 
			// Recurses up the parent chain; passing null returns true for any root band, since its
			// parent is null.
			if ( this.parentBand == ancestorBand )
				return true;

			if ( this.parentBand == null )
				return false;

			return this.parentBand.IsDescendantOfBand( ancestorBand ); 
		}

		#endregion IsDescendantOfBand
        
		#region IsTrivialDescendantOf

		internal bool IsTrivialDescendantOf( UltraGridBand band ) 
		{ 
			return this == band || this.IsDescendantOfBand( band );
		}

		#endregion IsTrivialDescendantOf

		#region AdjustOrigin

		internal void AdjustOrigin( int adjustment ) 
		{ 
			this.origin += adjustment;
		}

		#endregion AdjustOrigin

		#region ShareRowBorders

		internal bool ShareRowBorders
		{
			get	
			{ 
                return this.layout.CanMergeAdjacentBorders( this.BorderStyleRowResolved );
            }
		}

		#endregion ShareRowBorders

		#region GroupsDisplayed

		internal bool GroupsDisplayed
		{
			get
			{
				return null != this.groups && this.RowLayoutStyle != RowLayoutStyle.ColumnLayout 
					&& this.groups.Count > 0;
			}
		}

		#endregion GroupsDisplayed

		#region HasSiblingBands

		internal bool HasSiblingBands
		{
			get
			{
				// Only multi-band view styles have sibling bands, and root bands never count.
				if ( !this.layout.ViewStyleImpl.IsMultiBandDisplay || this.parentBand == null )
					return false;

				// The loop starts at 1, so the first sorted band is never treated as a sibling.
				for ( int i = 1; i < this.layout.SortedBands.Count; i++ )
				{
					if ( this.layout.SortedBands[i] != this && 
						 !this.layout.SortedBands[i].HiddenResolved &&
						 this.layout.SortedBands[i].ParentBand == this.parentBand )
						return true;
				}

				return false;
			}
		}

		#endregion HasSiblingBands

		#region MinHeightRequiredByColumns
		internal int MinHeightRequiredByColumns
		{
			get
			{
				if ( null != this.columns )
					return this.columns.MinHeightRequiredByColumns;

				return 0;
			}
		}
		#endregion MinHeightRequiredByColumns

		#region ResizeRow

		internal void ResizeRow( UltraGridRow row, int newHeight, bool fireEvents )
		{
			UltraGrid grid = this.Layout.Grid as UltraGrid;

			if ( fireEvents && grid != null )
			{
				BeforeRowResizeEventArgs e = new BeforeRowResizeEventArgs( row, newHeight );
				grid.FireEvent( GridEventIds.BeforeRowResize, e );

				// If the event was cancelled, return without updating the heights.
				if ( e.Cancel )
					return;
			}

			// Synchronized row sizing causes this method to recurse since it calls SetHeight on
			// every row. The isSynchronizingRowHeights flag prevents the nested calls from
			// synchronizing again, and synchronizedRowHeight holds the height for all the rows.
			//
			if ( ! this.isSynchronizingRowHeights && RowSizingResolved == RowSizing.Sychronized )
			{
				// Subtract off the auto preview height from the newHeight to get the actual row height.
				this.synchronizedRowHeight = newHeight - ( null != row ? row.AutoPreviewHeight : 0 );
				// The version is bumped before and after the pass so rows that compare against
				// synchronizedRowHeightVersion see a change both while heights are being set and
				// once the pass is done.
				this.synchronizedRowHeightVersion++;
				this.isSynchronizingRowHeights = true;

				// Any exception thrown while resizing the visible rows is swallowed, so the flag
				// reset after the catch still runs and later resizes can synchronize again.
				try
				{
					if ( null != this.Layout.RowScrollRegions )
					{
						for ( int j = 0; j < this.Layout.RowScrollRegions.Count; j++ )
						{
							RowScrollRegion rsr = this.Layout.RowScrollRegions[ j ];

							if ( null != rsr )
							{
								bool firstItr = true;

								// Every visible row of this band in every scroll region gets the
								// full newHeight, auto preview included, while
								// synchronizedRowHeight keeps the height without it.
								for ( int i = 0; i < rsr.VisibleRows.Count; i++ )
								{
									VisibleRow vr = rsr.VisibleRows[ i ];

									if ( null != vr && null != vr.Row && this == vr.Band )
									{
										vr.Row.SetHeight( newHeight );

										// The ancestor chain is walked once per scroll region, on
										// that region's first matching row, so same-tier parent
										// rows are synchronized once per region and not once per
										// row.
										if ( firstItr )
										{
											// Also synchronise the heights of rows whose tiers are the same as
											// the parent row, by bubbling up.
											UltraGridRow parentRow = row;
											// This starts from the row being resized, not from
											// vr.Row; if row is null no ancestors are
											// synchronized.
											while ( null != parentRow )
											{
												parentRow = parentRow.ParentRow;
												if ( null != parentRow )
													parentRow.SynchSameTierParentRows( newHeight );
											}

											firstItr = false;
										} 
									}
								}
							}
						}

                        // We need to reverify the row heights in order to have the rows get
                        // refreshed.
                        //
                        this.synchronizedRowHeightVersion++;
                        this.Layout.BumpGrandVerifyVersion();
                        this.Layout.RowScrollRegions.DirtyAllVisibleRows( false );
                        this.Layout.DirtyGridElement( false );
					}					
				}
				catch ( System.Exception )
				{
				}

				// Cleared after the try so the flag is never left set once the pass ends, even
				// when an exception was swallowed.
				this.isSynchronizingRowHeights = false;
			}
			else
			{
				// Non-synchronized path, also taken by the nested SetHeight calls of a sync pass;
				// row must be non-null here.
				row.SetHeight( newHeight );
			}

			if ( fireEvents && grid != null )
			{
				grid.FireEvent( GridEventIds.AfterRowResize, new RowEventArgs( row ) );
			}
		}

		#endregion ResizeRow

		#region OverrideMinRowHeight

		internal int OverrideMinRowHeight
		{
			get
			{
				// A MinRowHeight counts only when it was explicitly set, band override first, then
				// layout override; -1 means none set.
				if ( this.HasOverride && this.overrideObj.ShouldSerializeMinRowHeight( ) )
					return this.overrideObj.MinRowHeight;

				if ( this.layout.HasOverride && this.layout.Override.ShouldSerializeMinRowHeight( ) )
					return this.layout.Override.MinRowHeight;

				return -1;
			}
		}

		#endregion OverrideMinRowHeight

		#region GetMinRowHeight

		internal int GetMinRowHeight( )
		{
			return this.GetMinRowHeightHelper( true );
		}

		private int CalcMinRowHeight( )
		{
			int selectedRowFontHeight = 0;
			int selectedCellFontHeight = 0;
            int editCellFontHeight = 0;
			int activeRowFontHeight = 0;
			int activeCellFontHeight = 0;
			int cellFontHeight = 0;
			int rowFontHeight = 0;
			int rowAlternateFontHeight = 0;
			int minRequired = this.MinHeightRequiredByColumns;

			UltraGridOverride ovr = this.LowestLevelOverride;

			// Without an override every state font stays 0, so the row height comes from the
			// default font and the columns' minimum.
			if ( null != ovr )
			{
				selectedRowFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.SelectedRow, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.Selected );
				selectedCellFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.SelectedCell, false, StyleUtils.Role.Cell, Infragistics.Win.AppStyling.RoleState.Selected );
				editCellFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.EditCell, false, StyleUtils.Role.Cell, Infragistics.Win.AppStyling.RoleState.EditMode );
				activeRowFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.ActiveRow, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.Active );
				activeCellFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.ActiveCell, false, StyleUtils.Role.Cell, Infragistics.Win.AppStyling.RoleState.Active );
				cellFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.Cell, false, StyleUtils.Role.Cell, Infragistics.Win.AppStyling.RoleState.Normal );
				rowFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.Row, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.Normal );
				rowAlternateFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.RowAlternate, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.RowAlternate );
			}

			// The override fonts could come back empty in which case we use the
			// layout's default font height.
			//
			if ( rowFontHeight == 0 )
			{
				rowFontHeight = this.layout.DefaultFontHeight;
			}

			int tmpMinRowHeight = 0;

			// The minimum row height is the largest font over all row and cell states, so a row
			// never shrinks when it becomes selected, active or edited.
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, selectedRowFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, selectedCellFontHeight );
            tmpMinRowHeight = Math.Max(tmpMinRowHeight, editCellFontHeight);
            tmpMinRowHeight = Math.Max( tmpMinRowHeight, activeRowFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, activeCellFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, cellFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, rowFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, rowAlternateFontHeight );
			// Columns can demand more height than any font, e.g. for editors or images.
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, minRequired );

			return tmpMinRowHeight;
		}

		#endregion GetMinRowHeight

		#region CalcMinGroupByRowHeight

		/// <summary>
		/// Group-by rows have no cells, so only the row state fonts count and the columns' minimum
		/// is left out.
		/// </summary>
		internal int CalcMinGroupByRowHeight( )
		{
			int selectedRowFontHeight = 0;
			int activeRowFontHeight = 0;
			int rowFontHeight = 0;
			int rowAlternateFontHeight = 0;

			UltraGridOverride ovr = this.LowestLevelOverride;

			if ( null != ovr )
			{
				selectedRowFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.SelectedRow, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.Selected );
				activeRowFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.ActiveRow, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.Active );
				rowFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.Row, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.Normal );
				rowAlternateFontHeight = this.GetBLOverrideAppearanceFontHeight( UltraGridOverride.OverrideAppearanceIndex.RowAlternate, false, StyleUtils.Role.Row, Infragistics.Win.AppStyling.RoleState.RowAlternate );
			}

			if ( rowFontHeight == 0 )
				rowFontHeight = this.layout.DefaultFontHeight;

			int tmpMinRowHeight = 0;

			tmpMinRowHeight = Math.Max( tmpMinRowHeight, selectedRowFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, activeRowFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, rowFontHeight );
			tmpMinRowHeight = Math.Max( tmpMinRowHeight, rowAlternateFontHeight );

			return tmpMinRowHeight;
		}
		#endregion // CalcMinGroupByRowHeight 
        
	} // UltraGridBand

	#endregion UltraGridBand
}
