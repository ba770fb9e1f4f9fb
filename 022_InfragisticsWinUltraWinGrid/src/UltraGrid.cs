namespace Infragistics.Win.UltraWinGrid
{
#pragma warning disable 1591

    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Design;
    using System.IO;
    using System.Text;
    using System.Reflection;
    using System.Collections;
    using System.Reflection.Emit;
    using System.Windows.Forms;
    using System.Resources;
    using System.Security.Permissions;
    using System.Security;
    
    using Infragistics.Shared;
    using Infragistics.Win;

    using Infragistics.Win.UltraWinGrid.Design;
    using Infragistics.Win.Touch;
    using Infragistics.Win.AutoEditMode;

    #region UltraGrid Class

    /// <summary>
    /// A component that displays tabular data in a highly configurable format.
    /// </summary>
	public partial class UltraGrid : UltraGridBase
	,
		ISelectionManager

		,
		System.ComponentModel.ISupportInitialize,
		Infragistics.Shared.IUltraLicensedComponent,
		Infragistics.Win.IValidatorClient
		,Infragistics.Win.UltraWinGrid.Design.IGridDesignInfo
		,Infragistics.Win.Touch.IGestureConsumer
		,Infragistics.Win.AutoEditMode.IAutoEditMode       
	{
		#region OnPaint

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="pe">Paint event arguments.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// the first time we draw may be during a kick start scenario
			// so call GetUIElement with disposeExisting set to true
			//
			if ( this.FirstDraw )
				this.DisplayLayout.GetUIElement( true, true );

			// This runs before the DisplayLayout null check, so it must itself tolerate a missing
			// layout.
			this.EnsureTempActiveRowAssigned( );

			if ( this.DisplayLayout == null )
				return;

			// store off the first draw state since the flag gets reset below
			bool firstDrawState = this.FirstDraw;

			// if this is the first draw then mark the col scroll region as dirty
			//			
			if ( this.FirstDraw )
			{
				this.ResetFirstDrawFlag( );

				// Fix the primary scroll regions and mark their metrics as dirty.
				// 
				this.DisplayLayout.GetColScrollRegions( true ).DirtyMetrics( );
			}
			
			// The drawing flag is raised on both this control and the layout for the duration of
			// the base paint. The finally block lowers both even if painting throws, so a failed
			// paint never leaves the layout in drawing mode.
			drawingValue = true;
			this.DisplayLayout.InitializeDrawingFlag( true );

			try
			{
				base.OnPaint(pe);
			}
			finally
			{
				drawingValue = false;
				this.DisplayLayout.InitializeDrawingFlag( false );

				// The last clip rectangle is recorded even when painting fails, so the layout
				// always has the area of the most recent paint attempt.
				this.DisplayLayout.lastPaintRect = pe.ClipRectangle;
			}

			// This runs only after the first successful paint, once InitializeLayout may have
			// redefined the layout styles, so the row scroll regions re-check their scrollbar
			// positions against the final layout.
			if ( firstDrawState )
			{
				// We need to verify our scrollbar positions
				// now that the layout has been initialized in case the 
				// layout styles were redefined in the InitializeLayout event
				this.DisplayLayout.RowScrollRegions.VerifyAllScrollbarPositions();
			}

			// Reposition the text edit control if its position has been dirtied,
			// e.g. by scrolling the active cell.
			//
			if (this.DisplayLayout.TextControlPositionDirty)
			{
				// We need to set the flag to false before calling repositionTextBoxCtl since something in
				// the stack checks against the dirty flag
				this.DisplayLayout.TextControlPositionDirty = false;
				// Any exception from repositioning the edit control is swallowed, so a paint never
				// fails because of the text box position.
				try
				{
					// ActiveCell is read once into a local so the null check and the call use the
					// same cell.
					UltraGridCell tmpActiveCell = this.ActiveCell;
					if (null != tmpActiveCell)
						tmpActiveCell.RepositionTextBoxCtl();

				}
				catch (System.Exception)
				{
				}
			}
		}
		#endregion OnPaint

		#region OnPropertyChanged

		/// <summary>
		/// Called when the property of this object gets modified.
		/// </summary>
		/// <param name="e">PropertyChangedEventArgs parameter.</param>
		protected override void OnPropertyChanged( Infragistics.Win.PropertyChangedEventArgs e ) 
		{
			// PropId is type-checked before the cast because this handler also receives property
			// ids of other enum types.
			if ( e.ChangeInfo.PropId is Infragistics.Win.UltraControlPropIds &&
				 (Infragistics.Win.UltraControlPropIds)e.ChangeInfo.PropId == Infragistics.Win.UltraControlPropIds.BorderStyle )
			{
				// A border style change alters the client area, so the synchronized column lists,
				// the grid element and the column scroll region metrics are all invalidated before
				// the base handler runs.
				this.DisplayLayout.SynchronizedColListsDirty = true;
				this.DisplayLayout.DirtyGridElement();
				//
				// Invalidate the scroll region size caches so they get recalculated.
				//
				this.DisplayLayout.GetColScrollRegions( false ).DirtyMetrics( false );			
			}

			base.OnPropertyChanged (e);
		}
		
		#endregion // OnPropertyChanged

		#region OnBasePropChanged
		/// <summary>
		/// Called when a property on a referenced object changes. The PropChangedInfo parameter provides 
		/// information on the nature of the change.
		/// </summary>
		/// <param name="propChange">Provides information on the nature of the change that occurred to the referenced object.</param>
		protected override void OnBasePropChanged(Infragistics.Shared.PropChangeInfo propChange)
		{	
			// The base handler sits in a finally block, so it runs on every path, including the
			// early return after a font change and any exception thrown here.
			try
			{
				if ( propChange.Source == this.DisplayLayout )
				{
					// Font and text orientation changes are checked before the switch on PropId
					// because they affect cached caption heights and font-dependent caches no
					// matter which layout property reported them. Handling them returns early, so
					// the switch is skipped.
					if ( propChange.FindPropId( Infragistics.Win.AppearancePropIds.FontData ) != null
                        || propChange.FindPropId( PropertyIds.TextOrientation )	!= null )
					{
						this.DisplayLayout.ClearCachedCaptionHeight( );

						// When the font changes, there are cached values that
						// depend on that font. Notify the layout so it can clear
						// that cache. 
						//
						this.DisplayLayout.OnBaseFontChanged();

						this.DisplayLayout.DirtyGridElement( );
					
						return;
					}

					// This cast assumes PropId is a PropertyIds value. Ids of any other value fall
					// through to the default case and do nothing.
					PropertyIds propId = (PropertyIds)propChange.PropId;

					switch ( propId )
					{
						case PropertyIds.Appearance:
						case PropertyIds.CaptionAppearance:
						case PropertyIds.NoDataSourceMessageAppearance:
#pragma warning disable 618, 1522 // Suppress the obsolete warnings for EmptyRowsAppearance
                        case PropertyIds.EmptyRowsAppearance:
#pragma warning restore 618, 1522
						case PropertyIds.EmptyRowSettings:
						{
							bool dirtyGridElement = true;

							// A null trigger means the appearance object itself was replaced
							// rather than one of its sub-properties. Only then are the caption
							// height and the per-band font caches cleared.
							if ( propChange.Trigger == null )
							{
								this.DisplayLayout.ClearCachedCaptionHeight( );

								if ( this.DisplayLayout.Bands != null )
									this.DisplayLayout.Bands.OnBaseFontChanged( );
							}

							// A cursor change only needs a repaint.
							//
							if ( propChange.FindPropId( Infragistics.Win.AppearancePropIds.Cursor ) != null )
								dirtyGridElement = false;

							if ( dirtyGridElement )
								this.DisplayLayout.DirtyGridElement( false );
							else
								this.Invalidate( );

							break;
						}

                        case PropertyIds.Caption:
                        case PropertyIds.CaptionVisible:
                        case PropertyIds.NoDataSourceMessageText:
						case PropertyIds.MaxRowScrollRegions:
						case PropertyIds.MaxColScrollRegions:
							this.DisplayLayout.DirtyGridElement();
							break;

						case PropertyIds.InterBandSpacing:
						case PropertyIds.BorderStyle:
							// set the display layout's dirty flag so it will recalc the
							// layout when the grid is repainted
							//
							this.DisplayLayout.DirtyGridElement();
							this.DisplayLayout.ColScrollRegions.DirtyMetrics();
							break;	
		
						case PropertyIds.BorderStyleCaption:
							// set the display layout's dirty flag so it will recalc the
							// layout when the grid is repainted
							//
							this.DisplayLayout.DirtyGridElement();
							break;	

						case PropertyIds.ViewStyleBand:
						{
							// set the flag so the synchronized collections will get rebuilt
							//
							this.DisplayLayout.SynchronizedColListsDirty = true;
							break;
						}

						case PropertyIds.ViewStyle:
						{
							// Selection is cleared before the active row is moved, so no selected
							// items are left in bands the new view style may not show.
							this.ClearAllSelected();
              
							// set the active row to the top most parent if we aren't in multi-band mode
							//
							if ( !this.DisplayLayout.ViewStyleImpl.IsMultiBandDisplay )
							{
								UltraGridRow activeRow = this.ActiveRow;

								// Outside multi-band display only top-level rows are shown. The
								// loop walks up to the root ancestor; a null active row stays
								// null.
								while ( activeRow != null && activeRow.ParentRow != null )
									activeRow = activeRow.ParentRow;

								this.ActiveRow = activeRow;									
							}

							// Set the active row to null if view style is changed to ViewStyle.SingleBandDisplay
							// and the active row is a group by row
							//
							if ( this.DisplayLayout.ViewStyleImpl != null
								&& ! this.DisplayLayout.ViewStyleImpl.SupportsGroupByRows
								&& this.ActiveRow != null
								&& this.ActiveRow is UltraGridGroupByRow )
							{
								// Set the active row to the data row associated with the first record in the 
								// first band's bindingmgr.
								//
								int pos = -1;
								UltraGridRow newActiveRow = null;
								try
								{
									UltraGridBand band = this.DisplayLayout.SortedBands[0];
									if ( band.BindingManager != null )
									{
										pos = band.BindingManager.Position;
										newActiveRow = band.Layout.Rows[ pos ];
									}
								}
								catch ( Exception )
								{
								}

								// newActiveRow is null whenever the lookup above failed, so the
								// group-by row is deactivated even when no data row replaces it.
								this.ActiveRow = newActiveRow;
							}
						
							this.DisplayLayout.SynchronizedColListsDirty = true;
							this.DisplayLayout.DirtyGridElement();
							this.DisplayLayout.GetColScrollRegions( false ).DirtyMetrics( false );
							break;
						}

						case PropertyIds.AutoFitStyle:
						case PropertyIds.ScrollBarLook:
						{
							this.DisplayLayout.SynchronizedColListsDirty = true;
							this.DisplayLayout.DirtyGridElement();
							this.DisplayLayout.GetColScrollRegions( false ).DirtyMetrics( false );
							
							// Reset the last applied adjustment on all the columns
							//
							this.DisplayLayout.ResetAutoFit_ColumnLastAdjustmentFullyAppliedToIndex();

							// Bump the row layout version.
							// 
							this.DisplayLayout.BumpRowLayoutVersion(  );

							break;
						}
						case PropertyIds.Scrollbars:
						{
							if ( this.DisplayLayout != null )
							{
								this.DisplayLayout.UIElementInternal.DirtyChildElements( );
							}

							break;
						}

						case PropertyIds.ColScrollRegions:
						case PropertyIds.RowScrollRegions:
						{
							// Hiding, removing or changing a scrollbar on a scroll region changes
							// the geometry and needs a full layout recalculation. Any other region
							// change only needs a repaint.
							if ( propChange.FindPropId( PropertyIds.Hidden ) != null ||
								propChange.FindPropId( PropertyIds.Scrollbar ) != null ||
								propChange.FindPropId( PropertyIds.Remove ) != null )
							{
								this.DisplayLayout.DirtyGridElement( );
							}
							else
							{
								this.Invalidate( );
							}

							break;
						}
						case PropertyIds.InterlacedRowAppearance:
						case PropertyIds.InterlacedRowsStride:
						case PropertyIds.InterlacedRowsStrideStartIndex:
						{
							this.Invalidate( );
							break;
						}
					// Since AlphaBlendEnabled has a resolved property associated with it, the
					// elements and the cached property values have to be dirtied here.
					//
					case PropertyIds.AlphaBlendEnabled:
					case PropertyIds.RowConnectorColor:
					case PropertyIds.RowConnectorStyle:
					{
						bool dirtyGridElement = true;

						// When only the cursor changed, a repaint is enough and the layout is not
						// recalculated.
						if ( propChange.FindPropId( Infragistics.Win.AppearancePropIds.Cursor ) != null )
							dirtyGridElement = false;

						if ( dirtyGridElement )
							this.DisplayLayout.DirtyGridElement( false );
						else
							this.Invalidate( );

						StyleUtils.DirtyCachedPropertyVals( this.DisplayLayout );
						break;
					}
						
					default:
						break;
					}
				}
			}
			finally
			{
				base.OnBasePropChanged (propChange);
			}

		}
		#endregion // OnBasePropChanged
		
		#region OnBeforeSummaryDialog
		/// <summary>
		/// Called before the summary settings dialog is shown.
		/// </summary>
		/// <param name="e">A BeforeSummaryDialogEventArgs that contains the event data.</param>
		protected virtual void OnBeforeSummaryDialog (BeforeSummaryDialogEventArgs e)
		{
			BeforeSummaryDialogEventHandler eh = (BeforeSummaryDialogEventHandler)(this.EventsOptimized[EVENT_BEFORESUMMARYDIALOG]);
			if (eh != null)
				eh(this, e);
		}

		#endregion //OnBeforeSummaryDialog

		#region OnSummaryValueChanged
		/// <summary>
		/// Raises the SummaryValueChanged event.
		/// </summary>
		/// <param name="e">An instance of SummaryValueChangedEventArgs which provides information about the event.</param>
		protected virtual void OnSummaryValueChanged(SummaryValueChangedEventArgs e)
		{
			SummaryValueChangedEventHandler eh = (SummaryValueChangedEventHandler)this.EventsOptimized[ EVENT_SUMMARYVALUECHANGED ];
			if ( null != eh )
				eh( this, e );
		}

		#endregion OnSummaryValueChanged

		#region OnFontChanged
		/// <summary>
		/// OnFontChanged event. This virtual method is called for the control when the Font object property changes.
		/// </summary>
		/// <param name="e">Standard event parameters</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			if (this.toolTip != null)
				this.TooltipTool.Font = this.Font;
		}
		#endregion

		#region OnExternalSummaryValueRequested
		/// <summary>
		/// Raises the ExternalSummaryValueRequested event.
		/// </summary>
		/// <param name="e">An instance of ExternalSummaryValueEventArgs which provides information about the event.</param>
		protected virtual void OnExternalSummaryValueRequested(ExternalSummaryValueEventArgs e)
		{
			ExternalSummaryValueRequestedEventHandler eh = (ExternalSummaryValueRequestedEventHandler)this.EventsOptimized[ EVENT_EXTERNALSUMMARYVALUEREQUESTED ];
			if ( null != eh )
				eh( this, e );
		}

		#endregion //OnExternalSummaryValueRequested

		#region OnBeforeChildBandExpanded

		/// <summary>
		/// Called before a child band gets expanded.
		/// </summary>
		/// <param name="e">CancelableChildBandEventArgs parameter.</param>
		protected virtual void OnBeforeChildBandExpanded( CancelableChildBandEventArgs e )
		{
			EventHandler<CancelableChildBandEventArgs> eh = (EventHandler<CancelableChildBandEventArgs>)this.EventsOptimized[EVENT_BEFORECHILDBANDEXPANDED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnBeforeChildBandExpanded

		#region OnBeforeChildBandCollapsed

		/// <summary>
		/// Called before a child band gets collapsed.
		/// </summary>
		/// <param name="e">CancelableChildBandEventArgs parameter.</param>
		protected virtual void OnBeforeChildBandCollapsed( CancelableChildBandEventArgs e )
		{
			EventHandler<CancelableChildBandEventArgs> eh = (EventHandler<CancelableChildBandEventArgs>)this.EventsOptimized[EVENT_BEFORECHILDBANDCOLLAPSED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnBeforeChildBandCollapsed

		#region OnAfterChildBandExpanded

		/// <summary>
		/// Called after a child band gets expanded. Applies to multi-band display style.
		/// </summary>
		/// <param name="e">ChildBandEventArgs parameter.</param>
		protected virtual void OnAfterChildBandExpanded( ChildBandEventArgs e )
		{
			EventHandler<ChildBandEventArgs> eh = (EventHandler<ChildBandEventArgs>)this.EventsOptimized[EVENT_AFTERCHILDBANDEXPANDED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnAfterChildBandExpanded

		#region OnAfterChildBandCollapsed

		/// <summary>
		/// Called after a child band gets collapsed. Applies to multi-band display style.
		/// </summary>
		/// <param name="e">ChildBandEventArgs parameter.</param>
		protected virtual void OnAfterChildBandCollapsed( ChildBandEventArgs e )
		{
			EventHandler<ChildBandEventArgs> eh = (EventHandler<ChildBandEventArgs>)this.EventsOptimized[EVENT_AFTERCHILDBANDCOLLAPSED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnAfterChildBandCollapsed

		#region OnBeforeGroupExpanded

		/// <summary>
		/// Called before a group gets expanded.
		/// </summary>
		/// <param name="e">CancelableGroupEventArgs parameter.</param>
		protected virtual void OnBeforeGroupExpanded( CancelableGroupEventArgs e )
		{
			EventHandler<CancelableGroupEventArgs> eh = (EventHandler<CancelableGroupEventArgs>)this.EventsOptimized[EVENT_BEFOREGROUPEXPANDED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnBeforeGroupExpanded

		#region OnBeforeGroupCollapsed

		/// <summary>
		/// Called before a group gets collapsed.
		/// </summary>
		/// <param name="e">CancelableGroupEventArgs parameter.</param>
		protected virtual void OnBeforeGroupCollapsed( CancelableGroupEventArgs e )
		{
			EventHandler<CancelableGroupEventArgs> eh = (EventHandler<CancelableGroupEventArgs>)this.EventsOptimized[EVENT_BEFOREGROUPCOLLAPSED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnBeforeGroupCollapsed

		#region OnAfterGroupExpanded

		/// <summary>
		/// Called after a group gets expanded.
		/// </summary>
		/// <param name="e">GroupEventArgs parameter.</param>
		protected virtual void OnAfterGroupExpanded( GroupEventArgs e )
		{
			EventHandler<GroupEventArgs> eh = (EventHandler<GroupEventArgs>)this.EventsOptimized[EVENT_AFTERGROUPEXPANDED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnAfterGroupExpanded

		#region OnAfterGroupCollapsed

		/// <summary>
		/// Called after a group gets collapsed.
		/// </summary>
		/// <param name="e">GroupEventArgs parameter.</param>
		protected virtual void OnAfterGroupCollapsed( GroupEventArgs e )
		{
			EventHandler<GroupEventArgs> eh = (EventHandler<GroupEventArgs>)this.EventsOptimized[EVENT_AFTERGROUPCOLLAPSED];
			
			if ( eh != null )
				eh( this, e );
		}
		#endregion OnAfterGroupCollapsed
		
		#region Selected

		/// <summary>
		/// Contains a collection of all selected UltraGridRows, UltraGridColumns and UltraGridCells.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selected Selected
		{
			get
			{
				// Selected is created on first access. HasSelectedBeenAllocated and
				// SelectedIfAllocated let internal code check it without allocating.
				if ( null == this.selected )
				{
					this.selected = new Selected();
					this.selected.Initialize( this );
				}
				return this.selected; 
			}
		}

		internal bool HasSelectedBeenAllocated { get { return null != this.selected; } }
		internal Selected SelectedIfAllocated { get { return this.selected; } }

		private Selected InitialSelection
		{
			get
			{
				if ( null == this.initialSelection )
					this.initialSelection = new Selected();
				return this.initialSelection;
			}
		}
		#endregion Selected

		#region EventManager

		/// <summary>
		/// Used to allow events to be suspended or set to immediate mode.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEventManager EventManager
		{
			get
			{
				// The event manager is created lazily and set back to null on dispose, so reading
				// this after disposal creates a new one.
				if ( null == this.eventManager )
					this.eventManager = new GridEventManager( this );

				return this.eventManager;
			}
		}
		#endregion EventManager

		#region CurrentState

		/// <summary>
		/// Returns an UltraGridState which indicates the current state of the grid.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public UltraGridState CurrentState
		{
			get 
			{
				// The state is built as an int bit mask and cast back at the end. The flags are
				// OR-ed independently, so several can be set together.
				int state = 0;

				if ( null != swapDropDown && ((Infragistics.Win.IValueList)swapDropDown).IsDroppedDown )
					state |= (int)UltraGridState.SwapDropDownActive;

				UltraGridCell cell = this.ActiveCell;
				if ( null != cell )
				{
					state |= (int)UltraGridState.ActiveCellExists;				
					
					// check if there are more cells to the left or right of the active cell
					UltraGridColumn prevCol = cell.Band.GetRelatedVisibleCol( this.activeCell.Column, NavigateType.Prev, false );
					UltraGridColumn nextCol = cell.Band.GetRelatedVisibleCol( this.activeCell.Column, NavigateType.Next, false );

					if ( null != prevCol )
						state |= (int)UltraGridState.ActiveCellHasLeftSiblingCell;

					if ( null != nextCol )
						state |= (int)UltraGridState.ActiveCellHasRightSiblingCell;

					// set cell edit mode flag
					//
					if ( cell.IsInEditMode )
					{
						state |= (int)UltraGridState.ActiveCellIsInEditMode;

						if ( Infragistics.Win.DefaultableBoolean.True == cell.Column.CellMultiLineResolved )
							state |= (int)UltraGridState.ActiveCellIsInEditModeAndMultiline;
					}

					// set active cell has drop down flag
					//
					if ( cell.HasDropDown )
					{
						state |= (int)UltraGridState.ActiveCellHasDropDown;
						
						Infragistics.Win.EmbeddableEditorBase editor = cell.EditorResolved;
						
						if ( editor != null 
							&& editor.SupportsDropDown && editor.IsDroppedDown)
							state |= (int)UltraGridState.ActiveCellDropDownIsOpen;
					}

					switch( cell.StyleResolved )
					{
						case Infragistics.Win.UltraWinGrid.ColumnStyle.TriStateCheckBox:
						case Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox:
							state |= (int)UltraGridState.ActiveCellIsCheckBox;		
							break;
					}
				}

				UltraGridRow activeRow = this.ActiveRow;

				if ( null != activeRow )
				{
					state |= (int)UltraGridState.ActiveRowExists;

					// A row with no previous sibling, including special rows, counts as the top
					// visible row. It is also the top-level row only if no sibling exists in a
					// previous sibling band, and only then is the absolute-first-row check made.
					if ( !activeRow.HasPrevSibling( false, true, IncludeRowTypes.SpecialRows) )
					{
						state |= (int)UltraGridState.ActiveRowIsTopVisibleRow;

						if ( !activeRow.HasSiblingInPrevSiblingBand(true) )
						{
							state |= (int)UltraGridState.ActiveRowIsTopLevelRow;

                            if (activeRow.IsAbsoluteFirstRow())
                                state |= (int)UltraGridState.ActiveRowIsAbsoluteFirstRow;
						}
					}
					
					if ( activeRow.Expanded )
						state |= (int)UltraGridState.ActiveRowIsExpanded;


					// check for absolute last row
					//
					UltraGridRow row = this.DisplayLayout.GetNextRow( NavigateType.Next, activeRow, false, false, true, true, false, false );

                    if (row == null)
					{
						state |= (int)UltraGridState.ActiveRowIsBottomVisibleRow;
						state |= (int)UltraGridState.ActiveRowIsBottomLevelRow;
						state |= (int)UltraGridState.AbsoluteLastRowIsVisible;
					}
                    else if ( row.Band != activeRow.Band )
					{
						state |= (int)UltraGridState.ActiveRowIsBottomVisibleRow;
						
						if ( row.ParentRow != activeRow.ParentRow )
							state |= (int)UltraGridState.ActiveRowIsBottomLevelRow;

					}
					
					// Group-by rows use IsExpandable; other rows use HasExpansionIndicator to
					// decide whether the expandable flag applies.
					if ( !(activeRow.IsGroupByRow) )
					{
						// if not a group by row, see if should show expansion indicator
						//
						if( activeRow.HasExpansionIndicator ) 
							state |= (int)UltraGridState.ActiveRowIsExpandable;

					}
					else if( activeRow.IsExpandable )
					{
						// if this active row is a group by row and is expandable, set the flags
						//
						state |= (int)UltraGridState.ActiveRowIsExpandable;
					}

					// see if it has parent row
					//
					if ( activeRow.ParentRow != null )
						state |= (int)UltraGridState.ActiveRowHasParentRow;

					// see if it is a GroupByRow
					//
					if ( activeRow is UltraGridGroupByRow )
						state |= (int)UltraGridState.ActiveRowIsGroupByRow;

					// An add row counts as changed even when no data has been changed yet.
					if ( activeRow.DataChanged || activeRow.IsAddRow )
						state |= (int)UltraGridState.ActiveRowHasChanged;

					if ( activeRow.IsFilterRow )
						state |= (int)UltraGridState.ActiveRowIsFilteredOutRow;

					if ( activeRow.IsAddRow )
						state |= (int)UltraGridState.ActiveRowIsAddRow;				
				}

				// Multi-cell operations
				if(this.DisplayLayout != null)
				{
					// Multi-cell operation flags come from the action history and are merged into
					// the same mask.
					state |= (int)this.DisplayLayout.ActionHistory.MultiCellOperationInfo.GetMultiCellOperationRelatedState();
				}
				return (UltraGridState)state;
			}
		}

		#endregion CurrentState

		#region SelectionStrategyFilter

		/// <summary>
		/// Used to prevent or allow a selectable item from becoming selected.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Infragistics.Win.ISelectionStrategyFilter SelectionStrategyFilter
		{
			get { return this.selectionStrategyFilter; }
			set { 
					if ( value != this.selectionStrategyFilter )
					{
						this.selectionStrategyFilter = value;
						this.NotifyPropChange( PropertyIds.SelectionStrategyFilter ); 
					}
				}
		}
		
		#endregion SelectionStrategyFilter

		#region PerformAction
		
		/// <summary>
		/// Performs a specified action against the control.
		/// </summary>
		/// <param name="actionCode">An enumeration value of the UltraGridAction enumeration.</param>
		/// <param name="shift">True to simulate the shift key being pressed; false otherwise.</param>
		/// <param name="control">True to simulate the control key being pressed; false otherwise.</param>
		/// <returns>True if the action succeeded; false otherwise.</returns>
		public virtual bool PerformAction( UltraGridAction actionCode, bool shift,  bool control )
		{
			if ( this.DisplayLayout != null )
			{
				// Rows are synced with the data source before CurrentState is computed, so the
				// allowed-action check sees current rows.
				this.DisplayLayout.EnsureRowsSyncedWithDataSource( );
			}
			
			// The action is refused, returning false, when the key action mappings do not allow it
			// in the current state; the layout is not called at all.
			if( ! this.KeyActionMappings.IsActionAllowed( 
				actionCode,
				(int)this.CurrentState ) )
				return false;

			return this.DisplayLayout.PerformAction( actionCode, shift,  control );
		}
		/// <summary>
		/// Performs a specified action against the control.
		/// </summary>
		/// <param name="actionCode">An enumeration value of the UltraGridAction enumeration.</param>
		/// <returns>True if the action succeeded; false otherwise.</returns>
		public bool PerformAction( UltraGridAction actionCode )
		{
			return this.PerformAction( actionCode, false, false );
		}
		#endregion PerformAction

		#region ProcessMnemonic

		/// <summary>
		/// Processes a mnemonic character.
		/// </summary>
		/// <param name="charCode">Specifies the character code to process.</param>
		/// <returns>true if the character was processed as a mnemonic by the control; otherwise, false.</returns>
		[UIPermission(SecurityAction.LinkDemand, Window=UIPermissionWindow.AllWindows), UIPermission(SecurityAction.InheritanceDemand, Window=UIPermissionWindow.AllWindows)]
		protected override bool ProcessMnemonic(char charCode)
		{
			// At design time the mnemonic goes to the base control and the add-new buttons are
			// never triggered.
			if ( this.DesignMode )
				return base.ProcessMnemonic (charCode);

			if ( this.DisplayLayout != null && this.DisplayLayout.HasAddNewBox && ! this.DisplayLayout.AddNewBox.Hidden )
			{
				Infragistics.Win.UIElement elem = this.DisplayLayout.UIElementInternal;
				AddNewBoxUIElement addNewBoxUIElement = elem != null ? (AddNewBoxUIElement)elem.GetDescendant( typeof( AddNewBoxUIElement ) ) : null;

				// If the add-new box element has not been created yet, the mnemonic is not handled
				// even though the box is not hidden.
				if ( addNewBoxUIElement == null )
					return false;
				
				// Bands are scanned in sorted order, and the first enabled button whose text
				// matches the mnemonic wins.
				for ( int i = 0; i < this.DisplayLayout.SortedBands.Count; i++ )
				{		
					UltraGridBand band = this.DisplayLayout.SortedBands[i];

					AddNewRowButtonUIElement addNewRowButtonUIElement =
						addNewBoxUIElement != null
						? (AddNewRowButtonUIElement)addNewBoxUIElement.GetDescendant( typeof( AddNewRowButtonUIElement ), band )
						: null;

					if ( addNewRowButtonUIElement != null
						&& addNewRowButtonUIElement.Enabled
						&& addNewRowButtonUIElement.Text != null
						&& Control.IsMnemonic( charCode, addNewRowButtonUIElement.Text ) )
					{
						Control control = this.ControlForGridDisplay;

						// Focus is moved to the display control before adding a row. If focusing
						// throws, the mnemonic is reported as unhandled and no row is added.
						if ( ! control.Focused )
						{						
							try
							{
								if ( DisposableObject.HasSamePublicKey( control.GetType( ) ) )
									GridUtils.FocusControl( control );
								else
									control.Focus( );
							}
							catch ( Exception )
							{
								return false;
							}
						}
					
						band.InternalAddNew( );

						return true;
					}
				}
			}
			return false;
		}
		#endregion ProcessMnemonic

		#region KeyActionMappings

		/// <summary>
		/// Provides access to the KeyActionMappings.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public GridKeyActionMappings KeyActionMappings
		{
			get
			{
				if ( this.keyActionMappings == null )
					this.keyActionMappings = this.CreateKeyActionMappings();

				return this.keyActionMappings;
			}
		}

		internal virtual GridKeyActionMappings CreateKeyActionMappings()
		{
			return new GridKeyActionMappings();
		}
		#endregion KeyActionMappings

		#region UpdateMode

		/// <summary>
		/// Gets/sets when changes are pushed to the data source
		/// </summary>
		/// <remarks>
		/// The UpdateMode determines when changes in the UltraGrid will be applied to the data 
		/// source.  Valid options are OnCellChange, OnEnter, OnLostFocus, OnCellChangeOrLostFocus and OnRowChange.  
		/// </remarks>
		[LocalizedDescription("LD_UltraGrid_P_UpdateMode")]
		[LocalizedCategory("LC_Behavior")]
		public UpdateMode UpdateMode
		{
			get	{ return this.updateMode; }
			set	
			{ 
				if ( value != this.updateMode )
				{
					// The value is validated only when it differs from the current one, so
					// assigning the current value never throws.
					if ( !Enum.IsDefined( typeof(UpdateMode), value ) )
						throw new InvalidEnumArgumentException( Shared.SR.GetString("LE_ArgumentException_290"));

					// in general we should forcibly update the data sources
					// if (1) one or the other tag are currently set and (2) the
					// value is changing; we should not, however, force the update
					// if we're changing from OnCellChangeOrLostFocus to OnLostFocus
					// or vice versa
					//
					if ( UpdateMode.OnCellChange != this.updateMode
						&& UpdateMode.OnCellChangeOrLostFocus != this.updateMode
						&& ( UpdateMode.OnRowChange == this.updateMode 
						|| this.updateMode == UpdateMode.OnRowChangeOrLostFocus ) 
						&& UpdateMode.OnCellChange == value )
					{
						// UpdateData() we call updates the datasource from the
						// active cell - Only do if there is an active row
						this.UpdateData( );
					}

					this.updateMode = value;
					this.NotifyPropChange( PropertyIds.UpdateMode );
				}
			}
		}
		/// <summary>
		/// Returns a boolean indicating whether the property is to be serialized. Used at design time by the property browser.
		/// </summary>
		/// <returns>Returns a boolean indicating whether the property is to be serialized. Used at design time by the property browser.</returns>
		protected bool ShouldSerializeUpdateMode()	
		{
			// OnRowChangeOrLostFocus is the default, so only other values are serialized.
			// ResetUpdateMode restores the same value.
			return this.updateMode != UpdateMode.OnRowChangeOrLostFocus;
		}
		/// <summary>
		/// Resets the property to its default value.
		/// </summary>
		public void ResetUpdateMode()
		{
			this.UpdateMode = UpdateMode.OnRowChangeOrLostFocus;
		}
		#endregion // UpdateMode

		#region ClearSelectedItemsOfType

		internal bool ClearSelectedItemsOfType( GridItemBase item )
		{
			if ( item is UltraGridRow )
				return this.ClearSelectedRows( );

			if ( item is UltraGridCell )
				return this.ClearSelectedCells( );

			if ( item is HeaderBase )
				return this.ClearSelectedColumns( );

			return false;
		}
		#endregion

		#region ClearSelectedCells

		internal bool ClearSelectedCells( )
		{
			if ( null != this.Selected.Cells && this.Selected.Cells.Count > 0 )
			{
				Selected selected = new Selected();
				// A true result from SelectNewSelection makes this return true, and the pivot
				// items are left unchanged. Otherwise this returns false even though the selection
				// was cleared.
				bool skip = this.SelectNewSelection( typeof( UltraGridCell), selected );

				if ( skip )
					return true;
				
				// clear the pivot item so we can select multiple rows with shift
				//
				this.ActiveRowScrollRegion.SetPivotItem( null );
				this.ActiveColScrollRegion.SetPivotCell( null );

				return false;
			}

			return false;
		}
		#endregion ClearSelectedCells

		#region ClearSelectedRows

		internal bool ClearSelectedRows( )
		{
			// check the selected collection for UltraGridRow type
			//
			if ( null != this.Selected.Rows && this.Selected.Rows.Count > 0 )
			{
				// clear the current selection
				//
				Selected selected = new Selected();
				bool skip = this.SelectNewSelection( typeof( UltraGridRow), selected );

				if ( skip )
					return true;
				
				// clear the pivot item so we can select multiple rows with shift
				//
				this.ActiveRowScrollRegion.SetPivotItem( null );

				return false;

			}
			return false;
		}
		#endregion ClearSelectedRows

		#region ClearSelectedColumns
			
		internal bool ClearSelectedColumns( )
		{
			// check the selected collection for column types
			//
			if ( null != this.Selected.Columns && this.Selected.Columns.Count > 0 )
			{
				// clear the current selection
				//
				Selected selected = new Selected();
				bool skip = this.SelectNewSelection( typeof( ColumnHeader ), selected );

				if ( skip )
					return true;
				
				// clear the pivot item so we can select multiple rows with shift
				//
				this.ActiveRowScrollRegion.SetPivotItem( null );

				return false;

			}
			return false;
		}
		#endregion ClearSelectedColumns

		#region ClearAllSelected

		internal bool ClearAllSelected()
		{
			return this.ClearAllSelected(false);
		}

		internal bool ClearAllSelected( bool dontClearPivotItems )
		{
			// Only the type of the first populated collection is passed, in the order cells, rows,
			// columns. An empty selection returns false without calling SelectNewSelection.
			Type type = null;
				
			if ( null != this.Selected.Cells && this.Selected.Cells.Count > 0 )
				type = this.Selected.Cells[0].GetType();
			else if ( null != this.Selected.Rows && this.Selected.Rows.Count > 0 )
				type = this.Selected.Rows[0].GetType();
			else if ( null != this.Selected.Columns && this.Selected.Columns.Count > 0 )
				type = this.Selected.Columns[0].GetType();
			else
				return false;

			Selected selected = new Selected();
			bool skip = this.SelectNewSelection( type, selected );

			if ( skip )
				return true;
				
			// Callers that need to keep shift-range selection anchored pass true to keep the pivot
			// items.
			if( !dontClearPivotItems )
			{
				// clear the pivot item so we can select multiple rows with shift
				//
				this.ActiveRowScrollRegion.SetPivotItem( null );
				this.ActiveColScrollRegion.SetPivotCell( null );
			}

			return false;
		}
		#endregion ClearAllSelected

		#region IsEventInProgress
		
		/// <summary>
		/// Returns true if the event associated with the type of argument passed in is currently in progress.
		/// </summary>
		/// <param name="eventId">Event identifier of event. </param>
		/// <returns>True if the event associated with the type of argument passed in is currently in progress.</returns>
		protected internal override bool IsEventInProgress( Enum eventId )
		{
			return this.EventManager.InProgress( (GridEventIds)eventId );
		}
		#endregion IsEventInProgress

		#region SupportsPrinting
			
		/// <summary>
		/// Indicates whether the UltraGrid supports printing.
		/// </summary>
		protected internal override bool SupportsPrinting
		{
			get
			{
				return true;
			}
		}
		#endregion SupportsPrinting

		#region ControlUIElement

		// Overrode the ControlUIElement property so the base prints our element.
		//
		/// <summary>
		/// Returns the root-level user interface element associated with the control.
		/// </summary>
		protected override Infragistics.Win.ControlUIElementBase ControlUIElement
		{
			get 
			{
				if ( null != this.DisplayLayout )
					return this.DisplayLayout.UIElement;

				return null;
			}
		}

		#endregion // ControlUIElement

		#region HasCaption

		internal bool HasCaption
		{
			get 
			{ 
				// An explicit CaptionVisible value wins. When it is unset or the layout is
				// missing, a caption is shown only when Text is non-empty.
				if ( null != this.DisplayLayout && this.DisplayLayout.CaptionVisible != Infragistics.Win.DefaultableBoolean.Default )
					return this.DisplayLayout.CaptionVisible == Infragistics.Win.DefaultableBoolean.True;

				return this.Text != null && this.Text.Length > 0;
			}
		}

		#endregion // HasCaption

		#region ActiveRowIcon

		internal Icon ActiveRowIcon
		{
			get
			{
				if ( null == this.activeRowIcon )
				{
					// The icon resource is loaded once and cached. If the stream is missing, the
					// property returns null, and every later call tries the load again.
					System.IO.Stream iconStream = typeof( UltraGrid ).Module.Assembly.GetManifestResourceStream(typeof(UltraGrid), "ActiveRow.ico");

					if ( null != iconStream )
					{
						// The loaded icon is cloned so the cached copy does not depend on the
						// stream, which is closed right after.
						using ( Icon readIcon = new Icon( iconStream, 16, 16 ) )
						{
							this.activeRowIcon = readIcon.Clone( ) as Icon;
						}

						iconStream.Close( );
					}
				}

				return this.activeRowIcon;
			}
		}
		#endregion ActiveRowIcon

		#region ActiveRowAddedIcon

		internal Icon ActiveRowAddedIcon
		{
			get
			{
				if ( null == this.activeRowAddedIcon )
				{
					System.IO.Stream iconStream = typeof( UltraGrid ).Module.Assembly.GetManifestResourceStream(typeof(UltraGrid), "ActiveRowAdded.ico");

					if ( null != iconStream )
					{
						using ( Icon readIcon = new Icon( iconStream, 16, 16 ) )
						{
							this.activeRowAddedIcon = readIcon.Clone( ) as Icon;
						}

						iconStream.Close();
					}
				}

				return this.activeRowAddedIcon;
			}
		}
		#endregion ActiveRowAddedIcon

		#region ActiveRowModifiedIcon

		internal Icon ActiveRowModifiedIcon
		{
			get
			{
				if ( null == this.activeRowModifiedIcon )
				{
					System.IO.Stream iconStream = typeof( UltraGrid ).Module.Assembly.GetManifestResourceStream(typeof(UltraGrid), "ActiveRowModified.ico");

					if ( null != iconStream )
					{
						using ( Icon readIcon = new Icon( iconStream, 16, 16 ) )
						{
							this.activeRowModifiedIcon = readIcon.Clone( ) as Icon;
						}

						iconStream.Close();
					}
				}

				return this.activeRowModifiedIcon;
			}
		}
		#endregion ActiveRowModifiedIcon

		#region RowAddedIcon

		internal Icon RowAddedIcon
		{
			get
			{
				if ( null == this.rowAddedIcon )
				{
					System.IO.Stream iconStream = typeof( 
						UltraGrid ).Module.Assembly.GetManifestResourceStream(
						typeof(UltraGrid), "RowAdded.ico");

					if ( null != iconStream )
					{
						using ( Icon readIcon = new Icon( iconStream, 16, 16 ) )
						{
							this.rowAddedIcon = readIcon.Clone( ) as Icon;
						}

						iconStream.Close();
					}
				}

				return this.rowAddedIcon;
			}
		}
		#endregion RowAddedIcon

		#region RowModifiedIcon

		internal Icon RowModifiedIcon
		{
			get
			{
				if ( null == this.rowModifiedIcon )
				{
					System.IO.Stream iconStream = typeof( 
						UltraGrid ).Module.Assembly.GetManifestResourceStream(
						typeof(UltraGrid), "RowModified.ico");

					if ( null != iconStream )
					{
						using ( Icon readIcon = new Icon( iconStream, 16, 16 ) )
						{
							this.rowModifiedIcon = readIcon.Clone( ) as Icon;
						}

						iconStream.Close();
					}
				}

				return this.rowModifiedIcon;
			}
		}
		#endregion RowModifiedIcon

		#region GetCachedBitmapFromIcon

		internal Bitmap GetCachedBitmapFromIcon( object icon, Color foreColor )
		{
			if ( null == this.cachedBitmapsFromIcons )
				this.cachedBitmapsFromIcons = new Hashtable();

			// Bitmaps are cached per icon object in a hashtable created on first use. The per-icon
			// cache then resolves the bitmap for the requested fore color.
			BitmapFromIconCache cache = (BitmapFromIconCache)this.cachedBitmapsFromIcons[ icon ];

			if ( null == cache )
				this.cachedBitmapsFromIcons[ icon ] = cache = new BitmapFromIconCache( icon );

			return cache.GetBitmap( foreColor );
		}
		#endregion GetCachedBitmapFromIcon

		#region Dispose

		/// <summary>
		/// Cleans up the image cache and calls base.Dispose.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if ( this.license != null )
				{
					this.license.Dispose();
					this.license = null;
				}

				if ( null != this.activeRowIcon )
				{
					this.activeRowIcon.Dispose( );
					this.activeRowIcon = null;
				}

				if ( null != this.activeRowAddedIcon )
				{
					this.activeRowAddedIcon.Dispose( );
					this.activeRowAddedIcon = null;
				}

				if ( null != this.activeRowModifiedIcon )
				{
					this.activeRowModifiedIcon.Dispose( );
					this.activeRowModifiedIcon = null;
				}

				if ( this.filterDropDown != null )
				{
					this.filterDropDown.Dispose( );
					this.filterDropDown = null;
				}

				if ( null != this.rowAddedIcon )
				{
					this.rowAddedIcon.Dispose( );
					this.rowAddedIcon = null;
				}

				if ( null != this.rowModifiedIcon )
				{
					this.rowModifiedIcon.Dispose( );
					this.rowModifiedIcon = null;
				}

				if ( this.swapDropDown != null )
				{
					this.swapDropDown.Dispose();
					this.swapDropDown = null;
				}

				// Dispose of the down arrow images created for the drop down indicators.
				//
				if ( this.defaultDropIndicatorDownArrowImage != null )
				{
					this.defaultDropIndicatorDownArrowImage.Dispose( );
					this.defaultDropIndicatorDownArrowImage = null;
				}

				if ( this.colorizableDropIndicatorDownArrowImage != null )
				{
					this.colorizableDropIndicatorDownArrowImage.Dispose( );
					this.colorizableDropIndicatorDownArrowImage = null;
				}

				// Unhook from the mouse up, mouse down and click of the tool tip control.
				//
				if ( null != this.toolTip )
				{
					if ( null != this.toolTip.Control )
					{
						// The handlers are detached before the tooltip is disposed, so its control
						// no longer references this grid.
						this.toolTip.Control.MouseDown -= new MouseEventHandler( this.ToolTip_MouseDown );
						this.toolTip.Control.MouseUp -= new MouseEventHandler( this.ToolTip_MouseUp );
						this.toolTip.Control.Click -= new System.EventHandler( this.ToolTip_Click );
					}

					this.toolTip.Dispose();
					this.toolTip = null;
				}

                // The component change service is unhooked before base disposal, so no design-time
                // change notifications reach a control being disposed.
                this.UnhookComponentChangeService();

				if ( null != this.asyncExportStatusDisplay )
				{
					// The status handler is removed before disposal so the display cannot call
					// back into this grid afterwards.
					this.asyncExportStatusDisplay.StatusChanged -= new System.EventHandler( this.asyncExportStatusDisplay_StatusChanged );
					this.asyncExportStatusDisplay.Dispose( );
					this.asyncExportStatusDisplay = null;
				}
			}

			// call the base last after performing any necessary disposal (this 
			// may call this method again when it disposes of any contained items)
			//
			base.Dispose( disposing );	
			
			if ( disposing )
			{
				// Don't hold onto the active cell after the control has been disposed off.
				//
				this.activeCell = null;

				this.eventManager = null;
			}
		}
		#endregion Dispose
	}
	
	#endregion UltraGrid Class
}
