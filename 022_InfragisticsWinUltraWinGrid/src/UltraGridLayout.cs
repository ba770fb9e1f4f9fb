/*
 * Responds to a changed override property on the layout or on a band by invalidating whatever
 * cached state that property can affect. OnOverrideChanged first bumps the grand verify version
 * and dirties cached style values for every change. It then switches on the property id to choose
 * the follow-up work: bumping version counters, dirtying column scroll region metrics, clearing
 * visible rows, clearing cached band row heights, or marking the grid element for redraw. Several
 * cases use ClearBandRowHeightMetrics, which clears cached heights for one band, or for every band
 * in sortedBands when the band is null.
 */
using System;
using System.Runtime.Serialization;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinGrid.Rubberbands;

namespace Infragistics.Win.UltraWinGrid
{
	/// <summary>
	/// This is the main object model for an UltraGrid. It includes settings and properties that must
	/// apply to all bands being displayed in an UltraGrid.
	/// </summary>
	public partial class UltraGridLayout : Infragistics.Shared.KeyedSubObjectBase, ICloneable, ISelectionStrategyProvider, ISerializable, IImageListProvider, ISupportPresets
	{
		#region NonPublic Methods
		/// <summary>
		/// The band argument may be null; in that case the font, summary row height and row height
		/// cases apply their work layout-wide instead of to a single band.
		/// </summary>
		internal void OnOverrideChanged( Infragistics.Shared.PropChangeInfo propChange, UltraGridBand band )
		{
			// These two calls come before the switch, so every change invalidates these caches,
			// including property ids with no case below and ids that are not PropertyIds at all.
			this.BumpGrandVerifyVersion();

			this.StyleUtils.DirtyCachedPropertyVals( this );

			// Only PropertyIds values reach the switch; a change reported with any other id type
			// gets only the two steps above.
			if ( propChange.PropId is PropertyIds )
			{
				PropertyIds propId = (PropertyIds)propChange.PropId;

				switch ( propId )
				{		
					// The grid element is dirtied here only when the layout is attached to a grid;
					// with no grid, these two ids cause nothing beyond the common steps.
					case PropertyIds.AllowAddNew:
					case PropertyIds.AllowUpdate:
						// If either allow add or allow update on the layout got changed, then we
						// need to dirty all the grid element so that the AddNewBox refreshes.
						//
						if ( null != this.grid )
						{
							this.DirtyGridElement( true, true );
							// Bump this up if we dirty UI elements because it may lead to change in
							// the scrollable row count.
							//
							this.BumpScrollableRowCountVersion();
						}
						break;
					case PropertyIds.Appearance:
						this.DirtyGridElement(true);
						this.BumpCellChildElementsCacheVersion();
						break;
					// Hiding or showing group-by columns changes which headers take part in
					// layout, so column metrics, the synchronized column lists, row layout and
					// fixed headers are all refreshed.
					case PropertyIds.GroupByColumnsHidden:
						if ( this.colScrollRegions != null )
							this.ColScrollRegions.DirtyMetrics();
						this.SynchronizedColListsDirty = true;
						this.DirtyGridElement();
						this.BumpRowLayoutVersion();
						this.BumpFixedHeadersVerifyVersion();
						break;
					// For these appearances, a font change can alter header and row heights.
					case PropertyIds.HeaderAppearance:
					case PropertyIds.NullText:
					case PropertyIds.RowAlternateAppearance:
					case PropertyIds.RowPreviewAppearance:
					case PropertyIds.RowAppearance:
					case PropertyIds.GroupByColumnAppearance:
					case PropertyIds.GroupByColumnHeaderAppearance:
					case PropertyIds.RowSelectorHeaderAppearance:
						// Check to see whether any of the font props of the 
						// context have changed. If so, we need to let the
						// BandCollection know so that it can set up the 
						// outlook group by font and default font height on
						// the visible header elements
						//
						if ( null != propChange.FindPropId( Infragistics.Win.AppearancePropIds.FontData ) )
						{
							if ( null != this.bands && null != band )
								this.bands.OnBaseFontChanged( );
							else
								this.OnBaseFontChanged( );
						}
						else
						{
							this.DirtyGridElement();

							// Only the row-level appearances among this group affect the cells'
							// cached child elements.
							if ( PropertyIds.RowPreviewAppearance == propId || PropertyIds.RowAppearance == propId || PropertyIds.RowAlternateAppearance == propId )
								this.BumpCellChildElementsCacheVersion();
						}

						// The row layout version is bumped whether or not the font changed.
						this.BumpRowLayoutVersion();
						break;
					case PropertyIds.BorderStyleHeader:
						this.DirtyGridElement();

						// Header border style changes header sizes, so column metrics are dirtied
						// only if the column scroll regions already exist.
						if ( this.colScrollRegions != null )
							this.GetColScrollRegions( false ).DirtyMetrics();

						this.BumpRowLayoutVersion();
						break;
					// Padding and spacing change row heights and column widths directly.
					case PropertyIds.CellPadding:
					case PropertyIds.CellSpacing:
						this.ClearBandRowHeightMetrics( band );
						this.DirtyGridElement( true );
						if ( null != this.colScrollRegions )
							this.colScrollRegions.DirtyMetrics( );
						// The goto carries padding and spacing into the large group below, so they
						// also run all of its steps. That includes a second height clear and a
						// second metrics dirty.
						goto case PropertyIds.AllowColSizing;
					// Broad visual and filtering settings share one full refresh. A few ids first
					// add their own extra step, picked out by the if checks before the common
					// work.
					case PropertyIds.AllowColSizing:
					case PropertyIds.BorderStyleRow:
					case PropertyIds.BorderStyleCell:
					case PropertyIds.ExpansionIndicator:                
					case PropertyIds.Clear:
					case PropertyIds.DefaultColWidth:
					case PropertyIds.RowSelectors:
					case PropertyIds.GroupByRowAppearance:
					case PropertyIds.GroupByRowPadding:
					case PropertyIds.GroupByRowDescriptionMask:
					case PropertyIds.ButtonStyle:
					case PropertyIds.BorderStyleCard:
					case PropertyIds.BorderStyleCardArea:
					case PropertyIds.CardSpacing:
					case PropertyIds.RowSelectorWidth:
					case PropertyIds.BorderStyleRowSelector:
					case PropertyIds.BorderStyleTemplateAddRow:
					case PropertyIds.RowSelectorHeaderStyle:
					case PropertyIds.SupportDataErrorInfo:
					case PropertyIds.DataErrorRowAppearance:
					case PropertyIds.DataErrorCellAppearance:
					case PropertyIds.DataErrorRowSelectorAppearance:
					case PropertyIds.SummaryDisplayArea:
					case PropertyIds.FilterCellAppearance:
					case PropertyIds.FilterCellAppearanceActive:
					case PropertyIds.FilterOperandStyle:
					case PropertyIds.FilterOperatorAppearance:
					case PropertyIds.FilterOperatorDefaultValue:
					case PropertyIds.FilterOperatorLocation:
					case PropertyIds.BorderStyleFilterCell:
					case PropertyIds.BorderStyleFilterOperator:
					case PropertyIds.BorderStyleFilterRow:
					case PropertyIds.BorderStyleSpecialRowSeparator:
					case PropertyIds.FilterClearButtonAppearance:
					case PropertyIds.FilterClearButtonLocation:
					case PropertyIds.FilterRowAppearance:
					case PropertyIds.FilterRowAppearanceActive:
					case PropertyIds.FilterRowPromptAppearance:
					case PropertyIds.FilterRowPrompt:
					case PropertyIds.FilterRowSelectorAppearance:
					case PropertyIds.FilterRowSpacingAfter:
					case PropertyIds.FilterRowSpacingBefore:
					case PropertyIds.FilterUIType:
					case PropertyIds.FilterUIProvider:
					case PropertyIds.FilterOperatorDropDownItems:
					case PropertyIds.FixedRowAppearance:
					case PropertyIds.FixedRowCellAppearance:
					case PropertyIds.FixedRowIndicator:
					case PropertyIds.FixedRowSelectorAppearance:
					case PropertyIds.FixedRowStyle:
					case PropertyIds.FixedRowSortOrder:
					case PropertyIds.FixedRowsLimit:
					case PropertyIds.GroupBySummaryDisplayStyle:
					case PropertyIds.SequenceFilterRow:
					case PropertyIds.SequenceFixedAddRow:
					case PropertyIds.SequenceSummaryRow:
					case PropertyIds.SpecialRowSeparator:
					case PropertyIds.SpecialRowSeparatorAppearance:
					case PropertyIds.SpecialRowSeparatorHeight:
					case PropertyIds.SummaryFooterSpacingAfter:
					case PropertyIds.SummaryFooterSpacingBefore:
					case PropertyIds.TemplateAddRowPromptAppearance:
					case PropertyIds.TemplateAddRowPrompt:
					case PropertyIds.RowSelectorNumberStyle:
					case PropertyIds.HeaderStyle:
					case PropertyIds.RowSelectorStyle:
					case PropertyIds.WrapHeaderText:
					case PropertyIds.HeaderPlacement:
					case PropertyIds.RowEditTemplateUIType:
					case PropertyIds.RowEditTemplateRowSelectorImage:
						// The operand style can change which columns allow filtering, so each
						// band's cached disallow-filtering state is invalidated.
						if ( PropertyIds.FilterOperandStyle == propId )
							this.DirtyAllColumnsDisallowFilteringVersionForAllBands( );

						// Style, limit and sort order decide which rows are fixed, so the fixed
						// rows collections must be rebuilt.
						if ( PropertyIds.FixedRowStyle == propId || PropertyIds.FixedRowsLimit == propId || PropertyIds.FixedRowSortOrder == propId )
							this.BumpFixedRowsCollectionsVersion( );

						if ( PropertyIds.FilterUIType == propId || PropertyIds.FilterUIProvider == propId )
						{
							// Changing the filter UI type or provider empties the list of the
							// existing filter drop-down, so it is refilled under the new setting.
							if ( null != this.grid && this.grid.HasFilterDropDown )
								this.grid.FilterDropDown.ValueListItems.Clear( );
						}

						// These ids can add or remove special rows, so the count of scrollable
						// rows may change.
						if ( PropertyIds.SummaryDisplayArea == propId || PropertyIds.FilterUIProvider == propId || PropertyIds.FilterUIType == propId )
							this.BumpScrollableRowCountVersion( );

						this.BumpVerifyEditorVersionNumber( null );

						this.synchronizedColListsDirty = true;

						// to recalc size of headers
						//
						if ( this.colScrollRegions != null )
							this.GetColScrollRegions( false ).DirtyMetrics();

						// The band can be null here, in which case ClearBandRowHeightMetrics
						// clears heights for every band in sortedBands.
						this.ClearBandRowHeightMetrics( band );

						// also the visible rows need to be 
						// cleared and redrawn
						//
						if ( this.rowScrollRegions != null )
							this.rowScrollRegions.DirtyAllVisibleRows();

						this.DirtyGridElement(true);

						this.BumpCellChildElementsCacheVersion();

						this.BumpRowLayoutVersion();
						break;
					// Height and spacing settings only need row heights recalculated and visible
					// rows redrawn. Unlike the group above, this group does not bump the row
					// layout version.
					case PropertyIds.DefaultRowHeight:
					case PropertyIds.RowSpacingAfter:
					case PropertyIds.RowSpacingBefore:
					case PropertyIds.TemplateAddRowSpacingAfter:
					case PropertyIds.TemplateAddRowSpacingBefore:
					case PropertyIds.MinRowHeight:
					case PropertyIds.GroupByRowSpacingAfter:
					case PropertyIds.GroupByRowSpacingBefore:
					case PropertyIds.GroupByRowExpansionStyle:
					case PropertyIds.GroupByRowInitialExpansionState:
						this.ClearBandRowHeightMetrics( band );

						if ( this.rowScrollRegions != null )
							this.rowScrollRegions.DirtyAllVisibleRows( );

						this.DirtyGridElement( true );
						break;
					// Only the cell being edited shows this appearance, so just that cell is
					// invalidated. If no cell is in edit mode, nothing happens.
					case PropertyIds.EditCellAppearance:
						if ( this.CellInEditMode != null )
							this.CellInEditMode.InvalidateItem();
						break;
					case PropertyIds.ActiveCellAppearance:
					case PropertyIds.ActiveRowAppearance:
					case PropertyIds.CellAppearance:
					case PropertyIds.RowSelectorAppearance:
					case PropertyIds.SelectecCellAppearance:
					case PropertyIds.SelectedRowAppearance:
					case PropertyIds.CellButtonAppearance:
					case PropertyIds.CardCaptionAppearance:
					case PropertyIds.ActiveCardCaptionAppearance:
					case PropertyIds.SelectedCardCaptionAppearance:
					case PropertyIds.FixedCellSeparatorColor:
					case PropertyIds.FixedHeaderAppearance:
					case PropertyIds.FixedCellAppearance:
					case PropertyIds.FilteredOutRowAppearance:
					case PropertyIds.FilteredOutCellAppearance:
					case PropertyIds.FilteredInRowAppearance:
					case PropertyIds.FilteredInCellAppearance:
						// Appearances can carry fonts or borders that change row heights and
						// header metrics, not just colors.
						this.ClearBandRowHeightMetrics( band );
						this.DirtyGridElement( true );

						if ( this.colScrollRegions != null )
							this.GetColScrollRegions( false ).DirtyMetrics();

						this.BumpCellChildElementsCacheVersion();
						this.BumpRowLayoutVersion();
						break;
					case PropertyIds.AllowColSwapping:
					case PropertyIds.AllowGroupSwapping:
					case PropertyIds.CardAreaAppearance:
					case PropertyIds.AllowRowFiltering:
					case PropertyIds.AllowRowSummaries:
					case PropertyIds.FixedHeaderIndicator:
					case PropertyIds.AllowGroupCollapsing:
						// Swapping, filtering, summary and fixed-header settings can add or remove
						// header buttons and indicators, so column metrics are dirtied.
						if ( this.ColScrollRegions != null )
							this.ColScrollRegions.DirtyMetrics();

						// Every id here except AllowRowFiltering just dirties elements. Row
						// filtering instead changes which columns can filter and may show or hide
						// a filter row, which changes the scrollable row count.
						if ( PropertyIds.AllowRowFiltering != propId )
						{
							// Dirty the UI elements so rows can repostion themselves.
							//
							this.DirtyGridElement( false );
						}
						else
						{
							this.DirtyAllColumnsDisallowFilteringVersionForAllBands( );

							// Also dirty the scrollable row count version as it could affect the row count.
							//
							this.BumpScrollableRowCountVersion( );
						}

						this.BumpRowLayoutVersion();
						break;
					case PropertyIds.RowSizing:
						this.DirtyGridElement( true );
						// Null is passed on purpose, so the cached heights of every band are
						// cleared even when a specific band changed.
						this.ClearBandRowHeightMetrics( null );
						break;
					case PropertyIds.RowFilterMode:
					case PropertyIds.RowFilterAction:
						// When the filtering changes, we need to refilter.
						// 
						this.BumpRowFiltersVersion( );
						// Refiltering can hide or show rows, so the scrollable row count must also
						// be recomputed.
						this.BumpScrollableRowCountVersion( );
						break;
					case PropertyIds.BorderStyleSummaryFooter:
					case PropertyIds.BorderStyleSummaryValue:
					case PropertyIds.SummaryFooterAppearance:
					case PropertyIds.SummaryValueAppearance:
					case PropertyIds.AddRowAppearance:
					case PropertyIds.TemplateAddRowAppearance:
					case PropertyIds.AddRowCellAppearance:
					case PropertyIds.TemplateAddRowCellAppearance:
					case PropertyIds.GroupByRowConnectorAppearance:
					case PropertyIds.GroupBySummaryValueAppearance:
					case PropertyIds.SummaryFooterCaptionVisible:
					case PropertyIds.BorderStyleSummaryFooterCaption:
					case PropertyIds.SummaryFooterCaptionAppearance:
					case PropertyIds.HotTrackHeaderAppearance:
					case PropertyIds.HotTrackCellAppearance:
					case PropertyIds.HotTrackRowAppearance:
					case PropertyIds.HotTrackRowCellAppearance:
					case PropertyIds.HotTrackRowSelectorAppearance:
						// These settings affect only how rows are drawn, so visible rows are
						// cleared and redrawn without touching metrics.
						if ( this.rowScrollRegions != null )
							this.rowScrollRegions.DirtyAllVisibleRows();
						this.DirtyGridElement( true );
						break;
					case PropertyIds.CellMultiLine:
					case PropertyIds.CellDisplayStyle:
					case PropertyIds.ShowInkButton:
					case PropertyIds.ReadOnlyCellAppearance:
					case PropertyIds.ActiveRowCellAppearance:
					case PropertyIds.ActiveAppearancesEnabled:
					case PropertyIds.SelectedAppearancesEnabled:
						// These affect cell content and how it is drawn, so the cached cell child
						// elements are discarded.
						this.DirtyGridElement();
						this.BumpCellChildElementsCacheVersion();
						break;
					case PropertyIds.Fixed:
					case PropertyIds.MergedCellAppearance:
					case PropertyIds.MergedCellStyle:
					case PropertyIds.MergedCellEvaluationType:
					case PropertyIds.MergedCellContentArea:
						// Fixing and merged-cell settings change how adjacent cells merge, so the
						// merged cell version alone is bumped.
						this.BumpMergedCellVersion( );
						break;
					case PropertyIds.SortComparisonType:

						// Bump the sort version so the bands can be resorted.
						// 
						this.BumpSortVersionNumber( );
	
						break;
					case PropertyIds.ColumnHeaderTextOrientation:
					case PropertyIds.GroupHeaderTextOrientation:
						// Rotated header text changes header height, so the cached caption height
						// is cleared and the header checkbox helper is dirtied for the band.
						this.ClearCachedCaptionHeight();
						this.DirtyGridElement();
						this.BumpRowLayoutVersion();
						this.DirtyHeaderCheckBoxHelper( band );
						break;
					case PropertyIds.FixHeadersOnRight:
						// Whenever anything changes on the layout that can affect the fixed headers,
						// we need to call BumpFixedHeadersVerifyVersion, so the resolved value can
						// be updated if needed.
						//
						this.BumpFixedHeadersVerifyVersion( );
						break;
					case PropertyIds.HeaderCheckBoxSynchronization:
						this.BumpHeaderCheckBoxSynchronizationVersion( band );
						break;
					case PropertyIds.ActiveCellBorderThickness:
						{
							// The layout's Grid may not be an UltraGrid; in that case, or when
							// there is no active cell, nothing is invalidated.
							UltraGrid ultraGrid = this.Grid as UltraGrid;

							if ( ultraGrid != null && ultraGrid.ActiveCellInternal != null )
								ultraGrid.ActiveCellInternal.InvalidateItemAllRegions();
						}
						break;
					case PropertyIds.HeaderCheckBoxAlignment:
					case PropertyIds.HeaderCheckBoxVisibility:
						this.DirtyHeaderCheckBoxHelper( band );
						break;
					case PropertyIds.DefaultSummaryRowHeight:
					case PropertyIds.MinSummaryRowHeight:
						// With no band, each band in the bands collection that resolves to row
						// layout mode has its row layout cache dirtied. With a band, only that
						// band is checked.
						if ( null == band )
						{
							if ( null != this.bands )
								foreach ( UltraGridBand uoBand in this.bands )
								{
									if ( uoBand.UseRowLayoutResolved )
										uoBand.DirtyRowLayoutCachedInfo();
								}
						}
						else
						{
							if ( band.UseRowLayoutResolved )
								band.DirtyRowLayoutCachedInfo(); 
						}

						this.DirtyGridElement();
						break;					
					case PropertyIds.ActiveCellColumnHeaderAppearance:
						{
							// Only the active cell's column header shows this appearance, so only
							// that header is invalidated in every region.
							UltraGridCell activeCell = this.ActiveCellInternal;

							if ( activeCell != null )
								activeCell.Column.Header.InvalidateItemAllRegions();
						}
						break;
					case PropertyIds.ActiveCellRowSelectorAppearance:
						{
							UltraGridCell activeCell = this.ActiveCellInternal;

							// Each break exits early when there is no active cell or when its row
							// currently has no RowUIElement, for example when it is not displayed.
							if ( activeCell == null )
								break;

							RowUIElement rowElement = activeCell.Row.GetUIElement() as RowUIElement;

							if ( rowElement == null )
								break;

							// The row selector is found among the row element's descendants, so
							// only the selector is redrawn, not the whole row.
							Infragistics.Win.UIElement rowSelectorElement = rowElement.GetDescendant( typeof( RowSelectorUIElementBase ) );

							if ( rowSelectorElement != null )
								rowSelectorElement.Invalidate();
						}
						break;
					// Message text and appearance show only when the grid has no rows to display,
					// so a redraw is enough.
					case PropertyIds.NoDataSourceMessageText:
					case PropertyIds.NoRowsInDataSourceMessageText:
					case PropertyIds.NoVisibleRowsMessageText:
					case PropertyIds.NoDataSourceMessageAppearance:
					case PropertyIds.NoRowsInDataSourceMessageAppearance:
					case PropertyIds.NoVisibleRowsMessageAppearance:
						this.DirtyGridElement();
						break;
				}
			}
		}
		#endregion NonPublic Methods

        #region ClearBandRowHeightMetric

        /// <summary>
        /// Parameterless overload that clears cached row heights for every band.
        /// </summary>
        internal void ClearBandRowHeightMetrics()
        {
            this.ClearBandRowHeightMetrics(null);
        }

        internal void ClearBandRowHeightMetrics(UltraGridBand band)
        {
            // With a band, only that band's cached heights are cleared; the other bands keep
            // theirs.
            if (band != null)
            {
                band.ClearCachedHeightValues();
            }
            else
            {
                // If sortedBands has not been built yet, no band has cached heights to clear, so
                // the method returns.
                if (this.sortedBands == null)
                    return;

                // Each band in sortedBands clears its own cached height values.
                for (int i = 0; i < this.sortedBands.Count; i++)
                {
                    UltraGridBand b = this.sortedBands[i];

                    b.ClearCachedHeightValues();
                }
            }
        }
        #endregion ClearBandRowHeightMetric
    }
}
