/*
 * Works out, while a dockable pane is being dragged, where it would land and what kind of docking
 * change that drop means, then carries the change out. HitTest runs with the current mouse
 * position. It fills the shared dropInfo record (dock location, change type, new parent, index,
 * child style), builds the preview rectangle in screen coordinates, filters the result through the
 * pane's allow settings and lets BeforeDockChange handlers cancel it. ProcessDrop later reads the
 * dropInfo and dropRect left by the last HitTest, so HitTest must run first. The Initialize
 * helpers turn a target into dropInfo, and GetRect, SetDragPaneSize and GetDragPaneExtent turn
 * that result into rectangles and pane sizes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Shared;


namespace Infragistics.Win.UltraWinDock
{
    #region DropLocation Class

    /// <summary>
    /// Holds the state of one drag: the pane being dragged, the grab offsets and the latest
    /// hit-test result. The drag pane can be swapped with ResetDragPane, but the dock manager is
    /// captured once in the constructor.
    /// </summary>
    internal class DropLocation
    {
        #region Member Variables

        private DockablePaneBase dragPane;
        private static bool OutputDebug = false;
        private Rectangle dropRect = Rectangle.Empty;
        /// <summary>
        /// Fraction of the floating width at which the pane was grabbed. GetFloatRect multiplies it
        /// by the width so the cursor keeps the same relative spot on the preview; offsetY does the
        /// same for the height.
        /// </summary>
        private decimal offsetX;
        private decimal offsetY;
        private UltraDockManager dockManager;
        /// <summary>
        /// Result of the latest HitTest. It is reset at the start of each HitTest and read by
        /// ProcessDrop and by the public properties.
        /// </summary>
        private DropInfo dropInfo;
        /// <summary>
        /// Tab strip side for a tab drop preview. It is set back to Location.Default on every
        /// HitTest and changed only by GetRect for tab-group targets.
        /// </summary>
        private Location tabLocation;
        private bool wasControlKeyDown;
        #endregion // Member Variables

        /// <summary>
        /// offsetX and offsetY are used as fractions of the pane size, as GetFloatRect shows. The
        /// dock manager is read from this pane here and is kept even if ResetDragPane later changes
        /// the drag pane.
        /// </summary>
        internal DropLocation(DockablePaneBase dragPane, decimal offsetX, decimal offsetY)
        {
            this.dragPane = dragPane;
            this.dockManager = dragPane.Manager;

            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        internal bool IsValidDropLocation
        {
            get { return this.dropInfo.IsValidLocation; }
        }

        internal DockablePaneBase DragPane
        {
            get { return this.dragPane; }
        }

        private bool IsControlKeyDown
        {
            get
            {
                // Reads the live keyboard state instead of an event argument, so the answer
                // reflects the moment of each HitTest.
                return (Control.ModifierKeys & Keys.Control) != 0;
            }
        }
        private UltraDockManager DockManager
        {
            get { return this.dockManager; }
        }

        /// <summary>
        /// Position of the drag pane's own dock area in the manager's list, used as the insert
        /// index when the pane is floated in place. Returns 0 when either the manager or the pane
        /// is missing.
        /// </summary>
        private int CurrentDockAreaIndex
        {
            get
            {
                if (this.DockManager != null && this.DragPane != null)
                    return this.DockManager.DockAreas.IndexOf(this.DragPane.DockAreaPane);

                return 0;
            }
        }

        private bool IsFloating
        {
            get { return this.DragPane.DockedState == DockedState.Floating; }
        }

        /// <summary>
        /// Preview rectangle from the last HitTest, in screen coordinates and already multiplied by
        /// the display scaling factor.
        /// </summary>
        internal Rectangle DisplayRect
        {
            get { return this.dropRect; }
        }
    
        internal Location TabLocation
        {
            get { return this.tabLocation; }
        }
            
        internal DockedLocation DropDockLocation
        {
            get { return this.dropInfo.DockLocation; }
        }

        internal DockChangeType ChangeType
        {
            get { return this.dropInfo.DockType; }
        }

        /// <summary>
        /// Targets a whole dock area at newLocation, inserted at newIndex in the manager's dock
        /// area list. A dock area pane that is already floating and stays floating only moves its
        /// window, so that case becomes FloatingWindowReposition instead of NewDockArea.
        /// </summary>
        private void InitializeNewDockAreaDropInfo(DockedLocation newLocation, int newIndex)
        {
            this.dropInfo.DockLocation = newLocation;
            this.dropInfo.PaneIndex = newIndex;

			if (this.IsFloating && newLocation == DockedLocation.Floating && dragPane is DockAreaPane)
				this.dropInfo.DockType = DockChangeType.FloatingWindowReposition;
			else
				this.dropInfo.DockType = DockChangeType.NewDockArea;
        }

        /// <summary>
        /// Maps a known drop element, as returned by GetKnownDropElement, to drop info. Returns
        /// false when the element gives no drop, either because its kind is not handled here or
        /// because AllowDockAsTab is False for a tabbing drop. A false result lets HitTest fall
        /// back to edge-testing the enclosing pane elements.
        /// </summary>
        private bool InitializDropInfoFromElement(UIElement element)
        {
            if (element == null)
                return false;

			DockablePaneBase dragPane = this.DragPane;

			// A splitter between docking windows creates a new dock area on the same side, placed
			// right after the area that owns the splitter. A splitter on the area at index 2 gives
			// index 3.
			if (element is WindowDockingAreaSplitterUIElement)
			{
				DockAreaPane dockArea = element.GetContext(typeof(DockAreaPane), true) as DockAreaPane;

				DockedLocation location = dockArea.DockedLocation;

				int dockAreaIndex = this.DockManager.DockAreas.IndexOf(dockArea) + 1;

				this.InitializeNewDockAreaDropInfo(location, dockAreaIndex);
			}
			else if (element is PaneCaptionUIElement)
			{
				DockablePaneBase pane = element.GetContext(typeof(DockablePaneBase), true) as DockablePaneBase;

				// Over a group caption, AllowDockAsTab can refuse the drop only when the pane
				// would join a different group. This check does not block a move within the pane's
				// own parent group.
				if (pane is DockableGroupPane)
				{
					DockableGroupPane group = (DockableGroupPane)pane;

					if (dragPane.Parent != group && dragPane.SettingsResolved.AllowDockAsTab == DefaultableBoolean.False)
						return false;

					switch (group.ChildPaneStyle)
					{
						// A tab group caption appends the pane as the last tab.
						case ChildPaneStyle.TabGroup:
							this.InitializeNewChildPane(group, group.Panes.Count);
							break;

						case ChildPaneStyle.HorizontalSplit:
						case ChildPaneStyle.VerticalSplit:
						case ChildPaneStyle.SlidingGroup:
						
							// inherit pane style from parent
							// create new group pane and add this pane after pane not contained in this group
							this.InitializeNewGroupPane(group.Parent, ChildPaneStyle.TabGroup, group, false);
							break;		
					}
				}
				else
				{
					// Over the caption of a single pane, the dragged pane is tabbed together with
					// it, which needs AllowDockAsTab not set to False.
					if (dragPane.SettingsResolved.AllowDockAsTab == DefaultableBoolean.False)
						return false;

					this.InitializeNewGroupPane(pane.Parent, ChildPaneStyle.TabGroup, pane, false);
				}
			}
			else if (element is PaneSlidingGroupUIElement)
			{
				// A sliding group button inserts the pane at that button's slot. When the hovered
				// pane is the drag pane itself, the index moves one past it, so the target is the
				// next slot instead of the pane's own.
				DockablePaneBase pane = element.GetContext(typeof(DockablePaneBase), true) as DockablePaneBase;

				DockableGroupPane group = pane.Parent;
				
				int paneIndex = group.Panes.IndexOf(pane);
				if (group == dragPane.Parent)
				{
					int dragPaneIndex = group.Panes.IndexOf(dragPane);
					if (paneIndex == dragPaneIndex)
						++paneIndex;
				}

				this.InitializeNewChildPane(group, paneIndex);
			}
			else if (element is PaneSplitterUIElement)
			{
				// A splitter between two panes of a group inserts the pane at the index of the
				// pane after the splitter, which places it between the two.
				PaneSplitterUIElement splitter = (PaneSplitterUIElement)element;
				DockableGroupPane group = splitter.GroupPane;

				this.InitializeNewChildPane(group, group.Panes.IndexOf(splitter.PaneAfter));
			}
			else if (element is TabItemUIElement || element is TabItemButtonUIElement)
			{
				// A tab inserts the pane at that tab's index. Joining a tab group other than the
				// pane's own parent needs AllowDockAsTab not False; reordering inside the same
				// group skips that check.
				DockablePaneBase pane = element.GetContext(typeof(DockablePaneBase), true) as DockablePaneBase;

				DockableGroupPane group = pane.Parent;

				this.dropInfo.PaneStyle = ChildPaneStyle.TabGroup;

				int paneIndex = group.Panes.IndexOf(pane);
				if (group == dragPane.Parent)
				{
					int dragPaneIndex = group.Panes.IndexOf(dragPane);
					if (paneIndex == dragPaneIndex && pane != this.dragPane)
						++paneIndex;
				}
				else
				{
					if (dragPane.SettingsResolved.AllowDockAsTab == DefaultableBoolean.False)
						return false;
				}

				this.InitializeNewChildPane(group, paneIndex);
			}
			else if (element is TabRowUIElement || element is TabGroupUIElement)
			{
				// The empty part of a tab row or tab group appends the pane as the last tab. If
				// the pane is already in that group, its own slot is not counted, so with 3 tabs
				// the index becomes 2 instead of 3.
				DockableGroupPane group = element.GetContext(typeof(DockableGroupPane), true) as DockableGroupPane;

				int paneIndex = group.Panes.Count;

				this.dropInfo.PaneStyle = ChildPaneStyle.TabGroup;

				if (dragPane.Parent == group)
					--paneIndex;
				else
				{
					if (dragPane.SettingsResolved.AllowDockAsTab == DefaultableBoolean.False)
						return false;
				}

				this.InitializeNewChildPane(group, paneIndex);					
			}
			else
			{
				return false;
			}

            return true;
        }

        /// <summary>
        /// Targets a drop beside siblingPane, before it when beforeSibling is true, with the two
        /// arranged in paneStyleParent. If the sibling already sits in a group of that style, no
        /// new group is needed and the pane simply joins that parent. Otherwise dropInfo describes
        /// a NewGroup, where a new group of that style takes the sibling's place and holds both
        /// panes.
        /// </summary>
        private void InitializeNewGroupPane(DockableGroupPane parent, ChildPaneStyle paneStyleParent, DockablePaneBase siblingPane, bool beforeSibling)
        {
            #region Inherit Pane Style From Parent

            // Example: targeting the right side of a sibling at index 2 of a VerticalSplit parent,
            // with VerticalSplit requested, becomes a plain insert at index 3. Targeting its left
            // side gives index 2.
            if (parent != null && paneStyleParent == siblingPane.PaneStyle)
            {
                int paneIndex = parent.Panes.IndexOf(siblingPane);

                if (beforeSibling == false)
                    paneIndex++;

                this.InitializeNewChildPane(parent, paneIndex);
                return;
            }

            #endregion //Inherit Pane Style From Parent

            // NewParent is the parent that will receive the new group. It is null when the sibling
            // has no parent, and ProcessDrop handles that case by creating a new dock area.
            // NewSibling is the pane the group replaces.
            this.dropInfo.DockLocation = siblingPane.DockAreaPane.DockedLocation;
            this.dropInfo.DockType = DockChangeType.NewGroup;
            this.dropInfo.NewSibling = siblingPane;
            this.dropInfo.PaneStyle = paneStyleParent;
            this.dropInfo.NewParent = parent;

            // Here PaneIndex is not a list index but a side flag: 0 puts the drag pane before the
            // sibling inside the new group, and 1 puts it after. ProcessDrop and GetRect read it
            // that way.
            if (beforeSibling)
                this.dropInfo.PaneIndex = 0;
            else
                this.dropInfo.PaneIndex = 1;
        }

        /// <summary>
        /// Targets an insert into an existing group at newIndex, taking the group's own child
        /// style. A move within the current parent is a SiblingPaneReposition; a move to any other
        /// parent is a NewSiblingPane.
        /// </summary>
        private void InitializeNewChildPane(DockableGroupPane parent, int newIndex)
        {
            this.dropInfo.DockLocation = parent.DockAreaPane.DockedLocation;
            this.dropInfo.NewParent = parent;
            this.dropInfo.PaneIndex = newIndex;
            this.dropInfo.PaneStyle = parent.ChildPaneStyle;

            if (this.dragPane.Parent == parent)
                this.dropInfo.DockType = DockChangeType.SiblingPaneReposition;
            else	   
            	this.dropInfo.DockType = DockChangeType.NewSiblingPane;
        }

        /// <summary>
        /// Recomputes the drop target for the current mouse position. It returns true on its single
        /// return path, and validity is reported through IsValidDropLocation instead. Holding Ctrl
        /// forces a float. When docking indicators are enabled and the cursor is not over a tab
        /// group, the indicators decide the target; otherwise the element under the cursor decides
        /// it.
        /// </summary>
        internal bool HitTest()
        {
			Point pos = Control.MousePosition;
			bool controlKeyDown = this.IsControlKeyDown;

			this.wasControlKeyDown = controlKeyDown;
            this.DockingIndicatorManager.CurrentMousePosition = pos;
			// Each call clears the record, then marks it valid, with the cursor position and the
			// drag pane's own style as starting values.
			this.dropInfo.Reset();
			this.dropInfo.Location = pos;
			this.tabLocation = Location.Default;
			this.dropInfo.PaneStyle = this.DragPane.PaneStyle;
			this.dropInfo.IsValidLocation = true;

			bool checkForTabDraggingCondition = true;

			// Over a tab group the indicators are hidden and the indicator path is skipped, so the
			// element-based path below handles drops onto the tab strip.
			if (!controlKeyDown && this.DockManager.ShowDockingIndicators)
			{
				UIElement element = this.ElementFromPoint(pos, false);

				if (element != null &&
					 this.DockManager.IsInheritedDesignComponent(element.Control) == false)
				{
					UIElement knownDropElement = GetKnownDropElement(element, this.dragPane);

					if ((knownDropElement != null) && (null != knownDropElement.GetAncestor(typeof(TabGroupUIElement))))
					{
						// hide docking indicators if still displayed.  can't dock on tabs if indicators are displayed
						if ( this.DockingIndicatorManager.IsDisplayingIndicators( DockingIndicators.Global ) || 
							 this.DockingIndicatorManager.IsDisplayingIndicators( DockingIndicators.Central ) )
							this.DockingIndicatorManager.HideDockingIndicators( DockingIndicators.GlobalAndCentral );

						checkForTabDraggingCondition = false;
					}
				}
			}

			// Ctrl floats the pane as a new dock area at its current area index, and hides any
			// indicators that are showing.
			if (controlKeyDown)
			{
				this.InitializeNewDockAreaDropInfo(DockedLocation.Floating, this.CurrentDockAreaIndex);

				if ( null != this.DockManager && 
					this.DockManager.ShowDockingIndicators &&
					 this.DockingIndicatorManager.IsDisplayingIndicators() )
					this.DockingIndicatorManager.HideDockingIndicators();
			}
			else if ( checkForTabDraggingCondition && this.DockManager.ShowDockingIndicators)
			{
				DockingIndicators newIndicators = this.DockingIndicatorManager.DockingIndicatorsToDisplay;

				// No indicator applies at this position, so the pane floats. A floating dock area
				// only moves its window.
				if (DockingIndicators.None == newIndicators)
				{
					// hide docking indicators if still displayed
					if ( this.DockingIndicatorManager.IsDisplayingIndicators() )
						this.DockingIndicatorManager.HideDockingIndicators();

					if (this.IsFloating && this.DragPane is DockAreaPane)
						this.dropInfo.DockType = DockChangeType.FloatingWindowReposition;
					else
						this.InitializeNewDockAreaDropInfo(DockedLocation.Floating, this.CurrentDockAreaIndex);
				}
				else
				{
					// Docking indicators that should be displayed
					if (this.DockingIndicatorManager.ShouldRecreateDockingIndicators(newIndicators))
					{
						// Indicators are rebuilt only when the wanted set differs from what is
						// shown. A global indicator already on screen is removed from the new set
						// so it is not hidden and shown again. The hide set starts as the new set
						// and adds any global or central indicators no longer wanted, and the hide
						// runs before the show.
						bool isDisplayingNewGlobalIndicator = (0 != ( DockingIndicators.Global & newIndicators ));
						bool isDisplayingCurrentGlobalIndicator = this.DockingIndicatorManager.IsDisplayingIndicators( DockingIndicators.Global );
						if ( isDisplayingNewGlobalIndicator && isDisplayingCurrentGlobalIndicator)
							newIndicators = newIndicators & ~DockingIndicators.Global;  // Don't show anything different than already displayed

						DockingIndicators indicatorsToHide = newIndicators;

						if (isDisplayingCurrentGlobalIndicator && !isDisplayingNewGlobalIndicator)
						{
							// The current indicator is a global one, and the currently calculated indicators do not include any global indicators
							indicatorsToHide = indicatorsToHide | DockingIndicators.Global;
						}

						bool isDisplayingNewCentralIndicator = (0 != ( DockingIndicators.Central & newIndicators ));
						bool isDisplayingCurrentCentralIndicator = this.DockingIndicatorManager.IsDisplayingIndicators( DockingIndicators.Central );
						if (isDisplayingCurrentCentralIndicator && !isDisplayingNewCentralIndicator)
						{
							// The current indicator is a central one, and the currently calculated indicators do not include any central indicators
							indicatorsToHide = indicatorsToHide | DockingIndicators.Central;
						}
							
						this.DockingIndicatorManager.HideDockingIndicators( indicatorsToHide );
						this.DockingIndicatorManager.ShowDockingIndicators( newIndicators );
					}

					// Determine what the drop info relative to the active docking indicators
					DockingIndicatorManager.DockingIndicatorInfo indicatorInfo	= this.DockingIndicatorManager.ActiveIndicatorInfo;

					// ActiveIndicatorInfo describes the indicator under the cursor. A null value
					// means the cursor is over none, and the pane floats as in the no-indicator
					// case.
					if ( null != indicatorInfo )
					{
						if ( true == indicatorInfo.IsCenterIndicator )
						{
							DockablePaneBase paneUnderCursor = indicatorInfo.PaneUnderCursor;

							// With no pane under the centre indicator, the target is a new dock
							// area appended after the existing ones. The tabbed or MDI button is
							// valid only when the drag manager allows MDI display, and it turns
							// the change into DisplayAsMdiChildren.
							if ( null == paneUnderCursor )
							{
								if (indicatorInfo.DockTarget == DockTarget.TabbedOrMdiChildren)
								{
									this.dropInfo.IsValidLocation
										= this.DragManager.CanDragPaneDisplayAsMdiChild;
								}

								// only want to mdi-dockable panes to display indicators in this position.
								if ( this.dropInfo.IsValidLocation )
								{
									// make a new dockarea that will hold the currently dragged pane
									this.InitializeNewDockAreaDropInfo(indicatorInfo.DockedLocation, this.DockManager.DockAreas.Count );

									if ( indicatorInfo.DockTarget == DockTarget.TabbedOrMdiChildren )
										this.dropInfo.DockType = DockChangeType.DisplayAsMdiChildren;
								}
							}
							else
							{
								// For edge targets, a pane inside a tab group is replaced by that
								// group, so the split happens beside the whole tab group instead
								// of beside one tab.
								if (indicatorInfo.DockTarget   !=  DockTarget.TabbedOrMdiChildren)
								{						
									if (paneUnderCursor.HasParent && paneUnderCursor.PaneStyle == ChildPaneStyle.TabGroup)
									{
										paneUnderCursor = paneUnderCursor.Parent;
									}
								}

								// Top and Bottom split horizontally and Left and Right split
								// vertically; Top and Left place the pane before the target.
								// Floating leaves the record unchanged.
								switch ( indicatorInfo.DockTarget )
								{
									case DockTarget.Floating:
										break;

									case DockTarget.Top:
										this.InitializeNewGroupPane(paneUnderCursor.Parent, ChildPaneStyle.HorizontalSplit, paneUnderCursor, true );
										break;

									case DockTarget.Bottom:
										this.InitializeNewGroupPane(paneUnderCursor.Parent, ChildPaneStyle.HorizontalSplit, paneUnderCursor, false );
										break;

									case DockTarget.Left:
										this.InitializeNewGroupPane(paneUnderCursor.Parent, ChildPaneStyle.VerticalSplit, paneUnderCursor, true );
										break;

									case DockTarget.Right:
										this.InitializeNewGroupPane(paneUnderCursor.Parent, ChildPaneStyle.VerticalSplit, paneUnderCursor, false );
										break;

									// The centre button tabs the pane with the target, or marks
									// the location invalid when the drag manager refuses tab
									// docking.
									case DockTarget.TabbedOrMdiChildren:
										if (this.DragManager.CanDragPaneBeDockedAsTab)
										{
											this.InitializeNewGroupPane(paneUnderCursor.Parent, ChildPaneStyle.TabGroup, paneUnderCursor, true )	;
										}
										else
											this.dropInfo.IsValidLocation = false;
										break;
								}
							}
						}
						else
						{
							// Reinitialize drop info to docking relative to outer indicators
							this.InitializeNewDockAreaDropInfo(indicatorInfo.DockedLocation, 0        );
						}
					}
					else
					{
						// No active indicator: same float fallback as when no indicators are
						// wanted.
						if (this.IsFloating && this.DragPane is DockAreaPane)
							this.dropInfo.DockType = DockChangeType.FloatingWindowReposition;
						else
							this.InitializeNewDockAreaDropInfo(DockedLocation.Floating, this.CurrentDockAreaIndex);
					}
				}
			}
			else
			{
                // Without indicators, the element under the cursor decides. If there is no
                // element, or it belongs to an inherited design component, the cursor is outside
                // every area, and the edge bands around the dock manager choose a side for a new
                // dock area.
                UIElement element = this.ElementFromPoint(pos, false);

				if (element == null ||
					 this.DockManager.IsInheritedDesignComponent(element.Control))
				{
					// The drag pane is outside of areas bounds.  Create a new dock area.
					int dockAreaIndex;
					DockedLocation dockedLocation = this.LocationFromPoint(pos, out dockAreaIndex);
					this.InitializeNewDockAreaDropInfo(dockedLocation, dockAreaIndex);
				}
				else
				{
					UIElement knownDropElement = GetKnownDropElement(element, this.dragPane);

					if (knownDropElement == null)
					{
						// If control pane elments are being ignored let's try again.
						// This might happen if we're dragging over a drag widget.
						//
						UIElement newElement = this.ElementFromPoint(pos, false);
						element = newElement;
						knownDropElement = GetKnownDropElement(newElement, this.dragPane);
					}

					// A pane body is tested by its edges. Any other known element is interpreted
					// directly; if that gives no drop, the code climbs through enclosing known
					// elements and edge-tests each one until one accepts. If none accepts, the
					// location is invalid.
					if (knownDropElement != null)
					{
						if (knownDropElement is PaneUIElement)
							this.HitTestPaneUIElement(knownDropElement, pos);
						else
						{
							// Check for drop info with non-pane element.  If there isn't drop info, 
							// check parent elements.
							//
                            if (this.InitializDropInfoFromElement(knownDropElement) == false)
                            {
								UIElement parentElement = GetKnownDropElement(knownDropElement.Parent, this.dragPane);

                                bool elementIsValidDropLocation = false;

								while (parentElement != null)
								{
									elementIsValidDropLocation = this.HitTestPaneUIElement(parentElement, pos);
									if (elementIsValidDropLocation)
                                        break;

									parentElement = GetKnownDropElement(parentElement.Parent, this.dragPane);
								}

                                if (elementIsValidDropLocation == false)
                                    this.dropInfo.IsValidLocation = false;
                            }
						}
					}
					else
					{
						// With no known element under the cursor, the pane floats as a new dock
						// area appended at the end of the list.
						this.InitializeNewDockAreaDropInfo(DockedLocation.Floating, this.DockManager.DockAreas.Count);
					}
				}
			}

			// The preview is built from the final drop info and then scaled. With a scaling factor
			// of 1.5, a rectangle at (100, 40) sized 200 by 80 becomes (150, 60) sized 300 by 120.
			this.dropRect = this.GetRect( this.dropInfo, pos );
			float scalingFactor = Infragistics.Win.DrawUtility.ScalingFactor;
			if ( scalingFactor != 1 )
				this.dropRect = new Rectangle( (int)(dropRect.X * scalingFactor), (int)(dropRect.Y * scalingFactor),
					(int)(dropRect.Width * scalingFactor), (int)(dropRect.Height * scalingFactor) );
						

			#region Check Allow Settings

			// New groups and new sibling panes are accepted as they are, and MDI display is
			// checked again. Other change types are checked against the allow setting of the
			// target side when that side differs from the pane's current side, or when a new dock
			// area is being made from a pane whose dock area is a fill pane.
			if (this.dropInfo.IsValidLocation)
			{
				DockChangeType changeType = this.dropInfo.DockType;

				if (changeType == DockChangeType.NewGroup 
					|| changeType == DockChangeType.NewSiblingPane)
				{
					// all newpane actions are valid
					//
				}
				else if (changeType == DockChangeType.DisplayAsMdiChildren)
				{
					this.dropInfo.IsValidLocation = this.DragManager.CanDragPaneDisplayAsMdiChild;
				}
				else
				{
					DockedLocation existingLocation = this.dragPane.DockAreaPane.DockedLocation;
					bool filledPaneDocking = this.dropInfo.DockType == DockChangeType.NewDockArea &&
												 this.dragPane.DockAreaPane.IsFillPane &&
												 (this.dropInfo.NewParent == null || !this.dropInfo.NewParent.DockAreaPane.IsFillPane);

					// if we're docking to the same locations, ignore allowed dock settings.  only exception
					// is unfilled panes
					if (existingLocation != this.dropInfo.DockLocation ||
						 filledPaneDocking)
					{
						switch (this.dropInfo.DockLocation)
						{
							case DockedLocation.DockedTop:
								this.dropInfo.IsValidLocation = (this.dragPane.SettingsResolved.AllowDockTop == DefaultableBoolean.True);
								break;

							case DockedLocation.DockedBottom:
								this.dropInfo.IsValidLocation = (this.dragPane.SettingsResolved.AllowDockBottom == DefaultableBoolean.True);
								break;

							case DockedLocation.DockedLeft:
								this.dropInfo.IsValidLocation = (this.dragPane.SettingsResolved.AllowDockLeft == DefaultableBoolean.True);
								break;

							case DockedLocation.DockedRight:
								this.dropInfo.IsValidLocation = (this.dragPane.SettingsResolved.AllowDockRight == DefaultableBoolean.True);
								break;

							case DockedLocation.Floating:
								this.dropInfo.IsValidLocation = this.dragPane.SettingsResolved.AllowFloating == DefaultableBoolean.True;
								break;
						}
					}
				}
			}
			#endregion //Check Allow Settings

			if (this.dropInfo.IsValidLocation)
			{
				// Handlers of BeforeDockChange see the planned change and can veto it by setting
				// Cancel. A veto marks the location invalid instead of ending the drag.
				BeforeDockChangeEventArgs e = new BeforeDockChangeEventArgs(this.dropInfo.DockLocation,
																			 this.dropInfo.DockType,
																			 this.dropInfo.NewParent,
																			 this.dropInfo.PaneIndex,
																			 this.dragPane);
		
				this.DockManager.FireEvent(DockManagerEventIds.BeforeDockChange, e );
				
				if (e.Cancel)
					this.dropInfo.IsValidLocation = false;
			}

			return true;
        }

        /// <summary>
        /// Edge-tests a pane element. The element is first replaced by that of the nearest ancestor
        /// pane not inside a tab group or sliding group, so the test uses the outer group's bounds.
        /// A point within 28 pixels inside an edge targets that side; a point deeper inside floats
        /// the pane as a new dock area. Returns false only when no such pane or element exists.
        /// </summary>
        private bool HitTestPaneUIElement(UIElement element, Point pt)
        {
            if (element is PaneUIElement)
            {
                #region Reset Element

				// Check to see if the pane is in a TabGroup or in floating a SlidingGroup.
				//
				DockablePaneBase pane = element.GetContext(typeof(DockablePaneBase), true) as DockablePaneBase;

				while (pane != null && (pane.PaneStyle == ChildPaneStyle.SlidingGroup ||
					 pane.PaneStyle == ChildPaneStyle.TabGroup) )
				{
					pane = pane.Parent;

					if (pane != null)
						element = pane.Element;
				}

                if (pane == null || element == null)
                    return false;
                
                #endregion //Reset Element
                    
                Rectangle area = element.Control.RectangleToScreen(element.Rect);

				// minDelta -28 and maxDelta 0 select a band that runs from each edge to 28 pixels
				// inside the rectangle.
				DockedLocation location = DockedLocationFromPoint(area, pt, -28, 0);

				switch (location)
				{
					case DockedLocation.Floating:
						this.InitializeNewDockAreaDropInfo(location, this.DockManager.DockAreas.Count);
						break;
					
					case DockedLocation.DockedLeft:
						this.InitializeNewGroupPane(pane.Parent, ChildPaneStyle.VerticalSplit, pane, true);
						break;
					
					case DockedLocation.DockedRight:
						this.InitializeNewGroupPane(pane.Parent, ChildPaneStyle.VerticalSplit, pane, false);
						break;
					
					case DockedLocation.DockedBottom:
						this.InitializeNewGroupPane(pane.Parent, ChildPaneStyle.HorizontalSplit, pane, false);
						break;
					
					case DockedLocation.DockedTop:
						this.InitializeNewGroupPane(pane.Parent, ChildPaneStyle.HorizontalSplit, pane, true);
						break;
				} 

                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the change chosen by the last HitTest and does nothing when that result was
        /// invalid. The dock manager's layout is suspended for the whole change and resumed after
        /// AfterDockChange fires.
        /// </summary>
        internal void ProcessDrop()
        {
			if (!this.IsValidDropLocation)
				return;

			this.DockManager.SuspendLayout();

            DockablePaneBase newPane = null;

			switch (this.dropInfo.DockType)
			{
				case DockChangeType.FloatingWindowReposition:
					// A floating window only moves: its new location is the preview's top-left
					// corner.
					this.dragPane.DockAreaPane.FloatingLocation = this.dropRect.Location;
					break;

				case DockChangeType.NewDockArea:
					// Docking to a side passes the preview size as the pane size. Floating places
					// the pane in the preview rectangle.
					switch (this.dropInfo.DockLocation)
					{
                        case DockedLocation.DockedBottom:
                            newPane = this.DockManager.DockPane(this.dragPane, DockedSide.Bottom, this.dropInfo.PaneIndex, this.dropRect.Size);
							break;

						case DockedLocation.DockedLeft:
                            newPane = this.DockManager.DockPane(this.dragPane, DockedSide.Left, this.dropInfo.PaneIndex, this.dropRect.Size);
							break;

						case DockedLocation.DockedRight:
                            newPane = this.DockManager.DockPane(this.dragPane, DockedSide.Right, this.dropInfo.PaneIndex, this.dropRect.Size);
							break;

						case DockedLocation.DockedTop:
                            newPane = this.DockManager.DockPane(this.dragPane, DockedSide.Top, this.dropInfo.PaneIndex, this.dropRect.Size);
							break;

						case DockedLocation.Floating:
							this.DockManager.FloatPane(this.dragPane, false, this.dropRect); 
							break;
					}
					break;

				case DockChangeType.NewGroup:
                    DockableGroupPane group = null;
					bool dragPaneIsFillPane = false;
					Size dragPaneSize = Size.Empty;

					// For a dock area pane, the first child's display size is saved here and
					// reapplied after the move.
					if (this.dragPane is DockAreaPane)
						dragPaneSize = ((DockAreaPane)this.dragPane).Panes[0].DisplaySize;

					// With a parent, a new group takes the sibling's place in that parent. Without
					// one, a new dock area is inserted at the sibling area's index, or appended
					// when the sibling is not a dock area.
					if (this.dropInfo.NewParent != null)
					{
                        // Make a new group

						group = new DockableGroupPane();

						group.ChildPaneStyle = this.dropInfo.PaneStyle;

						// set the new pane size to the new siblings size if the new parent isn't of the same style.
						// when replacing an existing pane (tabbing) the size won't be used.
						if ( this.dropInfo.NewSibling.Parent == this.dragPane.Parent &&
							this.dropInfo.NewParent.Panes.Count == 2 )
						{
							// Reset the existing group pane size to work around the divide by zero problem.
							group.Size = this.dropInfo.NewParent.DisplaySize;
						}
						else
							group.Size = this.dropInfo.NewSibling.Size;


						// The index is read before the insert, so the new group lands where the
						// sibling was, and the sibling moves one place on until it is reparented
						// below.
						int siblingPaneIndex = this.dropInfo.NewParent.Panes.IndexOf(this.dropInfo.NewSibling);
						
						// Sizing runs before the insert, so the new group is not among the panes
						// it measures.
						SetDragPaneSize(this.dropInfo.NewSibling.Parent);

						this.dropInfo.NewParent.Panes.Insert(group, siblingPaneIndex);
					}
					else
					{
						// Add a new dock area

						DockAreaPane newArea = new DockAreaPane(this.dropInfo.DockLocation);

						newArea.ChildPaneStyle = this.dropInfo.PaneStyle;
						newArea.Size = this.dropInfo.NewSibling.Size;

						// The drag pane takes the preview size, while the new area takes the
						// sibling's size.
						this.dragPane.Size = this.dropRect.Size;

						int dockAreaIndex;

						if (this.dropInfo.NewSibling is DockAreaPane)
						{
							dockAreaIndex = this.DockManager.DockAreas.IndexOf((DockAreaPane)this.dropInfo.NewSibling);

							DockAreaPane paneArea = (DockAreaPane)this.dropInfo.NewSibling;

							// set the new area to the new siblings unfilled size
							newArea.UnfilledSize = paneArea.UnfilledSize;

							// A fill-pane sibling gives the new area its unfilled size. The flag
							// set here makes the code below size the sibling's new parent to what
							// remains after the drop.
							if (paneArea.IsFillPane)
							{
								newArea.Size = newArea.UnfilledSize;
								dragPaneIsFillPane = true;
							}

							// set the floating position to the new sibling floating position
							newArea.FloatingLocation = paneArea.FloatingLocation;
						}
						else
						{
							// A sibling that is not a dock area makes the new area go last, with
							// its floating window at the preview's corner.
							dockAreaIndex = this.DockManager.DockAreas.Count;
							newArea.FloatingLocation = this.dropRect.Location;
						}

						this.DockManager.DockAreas.Insert(newArea, dockAreaIndex); 

						group = newArea;
					}

					// Reparent drag pane and sibling pane to new group
					// 
					bool groupChildren = this.dropInfo.PaneStyle == ChildPaneStyle.TabGroup ||
										 this.dropInfo.PaneStyle == ChildPaneStyle.SlidingGroup;

                    // Tab and sliding styles add the pane as grouped children. The drag pane goes
                    // in first at index 0. The sibling then goes at the end when PaneIndex is 0,
                    // so the drag pane stays first, or at index 0 when PaneIndex is 1, which
                    // pushes the drag pane to second place.
                    newPane = this.DockManager.RepositionPane(this.DragPane, group, 0, groupChildren, true, false);

					if (dragPaneSize.IsEmpty == false)
						this.DragPane.Size = dragPaneSize;

					bool groupSibling = false;

					// When tabbing don't preserve the pane size because we're replacing the pane and
					// the new size won't be use anyway.
					// Also don't resize if the new sibling is already a group.  Leave this up to the
					// group management logic.
					//
					if (groupChildren)
					{
						DockableGroupPane siblingGroup = this.dropInfo.NewSibling as DockableGroupPane;

						// Only a sibling group holding exactly one pane is passed with the
						// grouping flag set; any other sibling is passed with it off.
						if (siblingGroup != null && siblingGroup.Panes.Count == 1)
							groupSibling = true;
					}

                    DockableGroupPane newParent = this.DockManager.RepositionPane(this.dropInfo.NewSibling, group, 
									(this.dropInfo.PaneIndex == 0) ? group.Panes.Count : 0,
									groupSibling, false, true);

					// When the sibling was a fill area and the style is a split, the sibling's new
					// parent gets the group size minus the preview along the split. A 600 by 400
					// group with a 200 wide preview in a vertical split gives 400 by 400.
					if (!groupChildren && dragPaneIsFillPane)
					{
						Size groupSize = group.Size;
						newParent.Size = (this.dropInfo.PaneStyle == ChildPaneStyle.VerticalSplit)
										? new Size(groupSize.Width - this.dropRect.Width, groupSize.Height)
										: new Size(groupSize.Width, groupSize.Height - this.dropRect.Height);
					}

					// preserve keys - restore.
					// Differentiate between the group pane docked as a tab group or dragged via the TabStrip
					// (so when we dock the group back, we try to match our group according to the keyed
					// subobject key.
					// 
					if ( newParent != this.dropInfo.NewSibling &&
						this.dropInfo.NewSibling is DockableGroupPane )
					{
						string newParentKey = this.dropInfo.NewSibling.Key;
						this.dropInfo.NewSibling.Key = null;
						newParent.Key = newParentKey;
					}


					// Refresh the float child pane windows so the tab group docking indicator
					// refreshes.
					// 
					this.DockManager.VerifyPaneControlElements( group.DockAreaPane.Container, true );

					break;

				case DockChangeType.NewSiblingPane:
					Size oldDragPaneSize = Size.Empty;

					// As for NewGroup, a dock area pane's first child keeps its display size
					// across the move. SetDragPaneSize first sizes the pane when the target is a
					// split.
					if (this.dragPane is DockAreaPane)
						oldDragPaneSize = ((DockAreaPane)this.dragPane).Panes[0].DisplaySize;

					this.SetDragPaneSize(this.dropInfo.NewParent);
					
                    newPane = this.DockManager.RepositionPane(this.DragPane, this.dropInfo.NewParent, 
						this.dropInfo.PaneIndex,
						this.dropInfo.PaneStyle == ChildPaneStyle.TabGroup ||
						this.dropInfo.PaneStyle == ChildPaneStyle.SlidingGroup,
						true, false);

					if (oldDragPaneSize.IsEmpty == false)
						this.DragPane.Size = oldDragPaneSize;
					break;

				case DockChangeType.SiblingPaneReposition:
                    this.DockManager.RepositionPane(this.DragPane, this.dropInfo.NewParent,
						this.dropInfo.PaneIndex,
						false,
						true);
					break;

				case DockChangeType.DisplayAsMdiChildren:
					// Controlpanes need to be converted to mdichildren if necessary.
					//
					if (this.DragPane.SettingsResolved.CanDisplayAsMdiChild == DefaultableBoolean.True)
						this.MakeControlPanesMdiChildren(this.dragPane);
					break;
			}

            // AfterDockChange reports the pane returned by the move when a whole dock area was
            // dragged and a pane came back; otherwise it reports the drag pane itself.
            DockablePaneBase paneArg = this.dragPane is DockAreaPane && null != newPane ? newPane : this.dragPane;
			PaneEventArgs e = new PaneEventArgs(paneArg);
			
			this.DockManager.FireEvent(DockManagerEventIds.AfterDockChange, e);
			this.DockManager.ResumeLayout();
        }

        /// <summary>
        /// Builds the preview rectangle in screen coordinates for the chosen change, or
        /// Rectangle.Empty when a case has nothing to measure. It also sets tabLocation for tab
        /// drops, so HitTest calls it only after dropInfo is final.
        /// </summary>
        private Rectangle GetRect(DropInfo dropInfo, Point pt)
        {
            DockChangeType dockType = dropInfo.DockType;

            switch (dockType)
            {
                case DockChangeType.FloatingWindowReposition:
                    return this.GetFloatRect(pt, false);

                // A new docked area previews as a strip along its side. Its depth is the pane's
                // size capped at half the inner docked bounds, its length spans the containing
                // rectangle, and it is aligned to the target edge.
                case DockChangeType.NewDockArea:
                    if (dropInfo.DockState == DockedState.Floating)
                    {
                        return this.GetFloatRect(pt, true);
                    }
                    else
                    {
						Rectangle groupRect = this.DockManager.InnerDockedControlsBounds;
						Rectangle startupContainingRect = this.DockManager.ContainingRect(100 - (dropInfo.PaneIndex-1));
						startupContainingRect = this.DockManager.RectangleToScreen(startupContainingRect);

						Size paneSize;

						// A pane inside a tab or sliding group uses the size of its parent group.
						if (null == dragPane.Parent)
							paneSize = dragPane.DisplaySize;
						else
						{
							ChildPaneStyle paneStyle = dragPane.PaneStyle;
							
							if (paneStyle == ChildPaneStyle.TabGroup || paneStyle == ChildPaneStyle.SlidingGroup)
								paneSize = dragPane.Parent.DisplaySize;
							else
								paneSize = dragPane.DisplaySize;
						}
							

						Rectangle dragPaneRect = new Rectangle(Point.Empty, paneSize);

						DockedLocation dockLocation = dropInfo.DockLocation;
						if (dockLocation == DockedLocation.DockedTop		|| 
								dockLocation == DockedLocation.DockedBottom	)
						{
							// For a pane 300 high and inner bounds 400 high, the strip is min(200,
							// 300) = 200 high.
							dragPaneRect.Height = Math.Min(groupRect.Height / 2,
														   dragPaneRect.Height);
							dragPaneRect.Width = startupContainingRect.Width;
							
							Infragistics.Win.HAlign hAlign;
							if ( this.dropInfo.DockLocation == DockedLocation.DockedRight )
								hAlign = Infragistics.Win.HAlign.Right;
							else
								hAlign = Infragistics.Win.HAlign.Left;

							Infragistics.Win.VAlign vAlign;
							if ( this.dropInfo.DockLocation == DockedLocation.DockedBottom )
								vAlign = Infragistics.Win.VAlign.Bottom;
							else
								vAlign = Infragistics.Win.VAlign.Top;

							Infragistics.Win.DrawUtility.AdjustHAlign(hAlign, ref dragPaneRect, startupContainingRect);
							Infragistics.Win.DrawUtility.AdjustVAlign(vAlign, ref dragPaneRect, startupContainingRect);
						}
						else // Left or Right
						{
							dragPaneRect.Width = Math.Min(groupRect.Width / 2,
														   dragPaneRect.Width);
							dragPaneRect.Height = startupContainingRect.Height;

							Infragistics.Win.HAlign hAlign;
							if ( this.dropInfo.DockLocation == DockedLocation.DockedRight )
								hAlign = Infragistics.Win.HAlign.Right;
							else
								hAlign = Infragistics.Win.HAlign.Left;

							Infragistics.Win.VAlign vAlign;
							if ( this.dropInfo.DockLocation == DockedLocation.DockedBottom )
								vAlign = Infragistics.Win.VAlign.Bottom;
							else
								vAlign = Infragistics.Win.VAlign.Top;

							Infragistics.Win.DrawUtility.AdjustHAlign(hAlign, ref dragPaneRect, startupContainingRect);
							Infragistics.Win.DrawUtility.AdjustVAlign(vAlign, ref dragPaneRect, startupContainingRect);
						}

						return dragPaneRect;
                    }

                // A new group previews the part of the sibling the drag pane will take: at most
                // half the sibling along the split, on the left or top when PaneIndex is 0. A 400
                // wide sibling and a 300 wide pane give a 200 wide strip. For a tab group, the
                // whole sibling is shown and only the tab side is chosen.
                case DockChangeType.NewGroup:
                    {
                        // Same as sibling panes rect since the new group will be the same size.
						DockablePaneBase sibling = dropInfo.NewSibling;
                        UIElement siblingElement = sibling.Element;

						if (null == siblingElement)
							return Rectangle.Empty;

                        Rectangle newPaneRect = siblingElement.Rect;
                        newPaneRect = siblingElement.Control.RectangleToScreen(newPaneRect);

                        ChildPaneStyle dockingPaneStyle = dropInfo.PaneStyle;

                        if (dockingPaneStyle == ChildPaneStyle.VerticalSplit)
                        {
                            Rectangle newRect = newPaneRect;

                            newRect.Width = Math.Min( this.dragPane.DisplaySize.Width, newPaneRect.Width / 2 );

                            if (dropInfo.PaneIndex == 0)	
                            {
								Infragistics.Win.DrawUtility.AdjustHAlign(Infragistics.Win.HAlign.Left, ref newRect, newPaneRect);
                            }
                            else						
                            {
								Infragistics.Win.DrawUtility.AdjustHAlign(Infragistics.Win.HAlign.Right, ref newRect, newPaneRect);
                            }

							newPaneRect = newRect;
                        }
                        else if (dockingPaneStyle == ChildPaneStyle.HorizontalSplit)
                        {
                            Rectangle newRect = newPaneRect;

                            newRect.Height = Math.Min( this.dragPane.DisplaySize.Height, newPaneRect.Height / 2 );

                            if (dropInfo.PaneIndex == 0)	
                            {
								Infragistics.Win.DrawUtility.AdjustVAlign(Infragistics.Win.VAlign.Top, ref newRect, newPaneRect);
                            }
                            else						
                            {
								Infragistics.Win.DrawUtility.AdjustVAlign(Infragistics.Win.VAlign.Bottom, ref newRect, newPaneRect);
                            }

							newPaneRect = newRect;
                        }
                        else if (dockingPaneStyle == ChildPaneStyle.TabGroup)
                        {
                            // The tab side comes from the sibling group, else from a parent with
                            // one pane, else it defaults to bottom.
                            if (sibling is DockableGroupPane)
                                this.tabLocation = ((DockableGroupPane)sibling).GroupSettingsResolved.TabLocation;
                            else if (dropInfo.NewParent != null && dropInfo.NewParent.Panes.Count == 1)
                                this.tabLocation = dropInfo.NewParent.GroupSettingsResolved.TabLocation;
                            else
                                this.tabLocation = Location.Bottom;
                        }

                        return newPaneRect;
                    }

                case DockChangeType.NewSiblingPane:
                    {
                        // Inserting into a group: a tab target previews the whole group, while a
                        // split or sliding target previews a slot cut from the group's pane
                        // control area.
                        DockableGroupPane parent = dropInfo.NewParent;
						UIElement element = parent.Element;

						// With no element for the parent there is nothing to measure; the break
						// leads to Rectangle.Empty.
						if (null == element)
						{
							dropInfo.IsValidLocation = false;
							break;
						}

						// if the drop position is adding a new tab to a tab group, then the rect is the 
						// child pane container
                        if (this.dropInfo.PaneStyle == ChildPaneStyle.TabGroup)
                        {
							// A group with one pane supplies the tab side for the preview.
							if (parent.Panes.Count == 1)
							{
								this.tabLocation = parent.GroupSettingsResolved.TabLocation;
							}

							return element.Control.RectangleToScreen(element.Rect);
						}

						// Otherwise we need calculate the rectangle of the dragging pane.
						//

						element = element.GetDescendant(typeof(PaneControlAreaUIElement));
						Rectangle siblingsRect = element.Control.RectangleToScreen(element.Rect);
						// The index is clamped to 0 through Panes.Count, so an index past the end
						// means after the last pane.
						int paneIndex = Math.Max(0, Math.Min(parent.Panes.Count, dropInfo.PaneIndex));

						Rectangle newPaneRect = siblingsRect;

                        if (this.dropInfo.PaneStyle == ChildPaneStyle.VerticalSplit ||
                            this.dropInfo.PaneStyle == ChildPaneStyle.HorizontalSplit)
                        {
                            // Visible panes share the container in proportion to their sizes, with
                            // one splitter width removed per visible pane. Each visible pane
                            // before the index shifts the slot by its share of the room left after
                            // the new pane, plus one splitter. Example, vertical: container 600,
                            // splitter 4, visible panes 100 and 300, drag pane 250. The room is
                            // 592, the width is min(250, 296) = 250, and at index 1 the shift is
                            // 0.25 × 342 = 85, plus 4, so 89.
                            Size visiblePaneExtent = Size.Empty;

                            bool verticalSplit = this.dropInfo.PaneStyle == ChildPaneStyle.VerticalSplit;

                            Size childPaneContainerSize = siblingsRect.Size;
                            int splitterWidth = this.DockManager.SplitterBarWidthResolved;

                            // get the sum of the visible pane extents and subtract the spliiter width
                            foreach (DockablePaneBase pane in parent.Panes)
							{
								if (pane.IsVisible)
								{
									if (verticalSplit)
									{
										visiblePaneExtent.Width += pane.Size.Width;
										childPaneContainerSize.Width -= splitterWidth;
									}
									else
									{
										visiblePaneExtent.Height += pane.Size.Height;
										childPaneContainerSize.Height -= splitterWidth;	
									}
								}
							}

                            // calculate the relative offset of the new sibling
                            for (int i = 0; i < paneIndex; i++)
                            {
                                DockablePaneBase paneBefore = parent.Panes[i];
								if (paneBefore.IsVisible)
								{
									if (verticalSplit)
									{
										int opposingExtent = childPaneContainerSize.Width;
										int maxSize = opposingExtent / 2;
										int maxDragSize = Math.Min(this.dragPane.DisplaySize.Width,
																	maxSize);

										// Math.Max(..., 1) keeps the divisor at least 1 when the
										// visible panes add up to zero width, and the cast to int
										// truncates the decimal result.
										int deltaOffset = (int)((((decimal)paneBefore.Size.Width) / Math.Max(visiblePaneExtent.Width, 1)) *
																(decimal)(childPaneContainerSize.Width - maxDragSize));
										
										newPaneRect.Offset(deltaOffset + splitterWidth, 0);
									}
									else
									{
										int opposingExtent = childPaneContainerSize.Height;
										int maxSize = opposingExtent / 2;
										int maxDragSize = Math.Min(this.dragPane.DisplaySize.Height,  maxSize);
										
										int deltaOffset = (int)((((decimal)paneBefore.Size.Height) / Math.Max(visiblePaneExtent.Height,1)) *
																(decimal)(childPaneContainerSize.Height - maxDragSize));

										newPaneRect.Offset(0, deltaOffset + splitterWidth);
									}
								}
							}

							newPaneRect.Size = childPaneContainerSize;

							if (verticalSplit)
								newPaneRect.Width = Math.Min( this.dragPane.DisplaySize.Width,
															  childPaneContainerSize.Width / 2);
							else
								newPaneRect.Height = Math.Min( this.dragPane.DisplaySize.Height,
															   childPaneContainerSize.Height / 2);

							// Clipped to the group's pane control area, so a slot at the far end
							// stays inside it.
							newPaneRect.Intersect(siblingsRect);

							return newPaneRect;
                        }
                        else if (this.dropInfo.PaneStyle == ChildPaneStyle.SlidingGroup)
                        {
							// Each visible pane's sliding group strip is taken off the area, and
							// the slot moves past the strips of the visible panes before the
							// index, along the group's orientation.
							bool slidingGroupIsVertical = parent.GroupSettingsResolved.SlidingGroupOrientation == DefaultableOrientation.Vertical;

							Size newPaneSize = siblingsRect.Size;

							for (int i = 0; i < parent.Panes.Count; i++)
							{
								DockablePaneBase pane = parent.Panes[i];
								if (!pane.IsVisible)
									continue;

								if (slidingGroupIsVertical)
									newPaneSize.Width -= pane.Metrics.SlidingGroupSize.Width;
								else
									newPaneSize.Height -= pane.Metrics.SlidingGroupSize.Height;
							}

							newPaneRect.Size = newPaneSize;

							// calculate the relative offset of the new sibling
							for (int i = 0; i < paneIndex; i++)
							{
								DockablePaneBase pane = parent.Panes[i];
								if (!pane.IsVisible)
									continue;

								if (slidingGroupIsVertical)
									newPaneRect.Offset(pane.Metrics.SlidingGroupSize.Width, 0);
								else
									newPaneRect.Offset(0, pane.Metrics.SlidingGroupSize.Height);
							}

							newPaneRect.Intersect(siblingsRect);

							return newPaneRect;
                        }
                    }
                    break;

                // Reordering within the same group: the preview is the drag pane's own rectangle
                // moved to the start of the container, then shifted past other panes until
                // PaneIndex of them have been passed. Splits add one splitter width per pane and
                // are clipped to the container; sliding groups shift by pane size only.
                case DockChangeType.SiblingPaneReposition:
                    {
                        DockableGroupPane groupPane = this.dropInfo.NewParent;
                        UIElement groupElement = groupPane.Element;

                        // A tab reorder previews the whole group.
                        if (this.dropInfo.PaneStyle == ChildPaneStyle.TabGroup)
                        {
							return groupElement.Control.RectangleToScreen(groupElement.Rect);
                        }
						
						groupElement = groupElement.GetDescendant(typeof(PaneControlAreaUIElement));
						Rectangle childPaneContainerRect = groupElement.Control.RectangleToScreen(groupElement.Rect);

						UIElement dragPaneElement = this.dragPane.Element;
						Rectangle dragPaneRect = dragPaneElement.Control.RectangleToScreen(dragPaneElement.Rect);
						dragPaneRect.Location = childPaneContainerRect.Location;

						int splitterBarWidth = this.DockManager.SplitterBarWidthResolved;

						switch (this.dropInfo.PaneStyle)
						{
							case ChildPaneStyle.HorizontalSplit:
								int visiblePaneCount = 0;
								for (int i = 0; i < groupPane.Panes.Count; i++)
								{
									// visiblePaneCount counts panes other than the drag pane, so
									// the drag pane's own slot adds no offset. Example: panes A,
									// drag, B with heights 100 and 150, splitter 4 and PaneIndex 2
									// give 104 + 154 = 258.
									if (visiblePaneCount >= this.dropInfo.PaneIndex)
										break;

									DockablePaneBase pane = groupPane.Panes[i];
									if (pane != this.dragPane)
									{
										visiblePaneCount++;
										dragPaneRect.Offset(0, pane.DisplaySize.Height + splitterBarWidth);
									}
								}

								dragPaneRect.Intersect(childPaneContainerRect);
								return dragPaneRect;

							case ChildPaneStyle.VerticalSplit:
								visiblePaneCount = 0;
								for (int i = 0; i < groupPane.Panes.Count; i++)
								{
									if (visiblePaneCount >= this.dropInfo.PaneIndex)
										break;

									DockablePaneBase pane = groupPane.Panes[i];
									if (pane != this.dragPane)
									{
										visiblePaneCount++;
										dragPaneRect.Offset(pane.DisplaySize.Width + splitterBarWidth, 0);
									}
								}

								dragPaneRect.Intersect(childPaneContainerRect);
								return dragPaneRect;

							case ChildPaneStyle.SlidingGroup:
								// The shift direction follows the drag pane's own sliding group
								// button orientation.
								bool slidingGroupIsVertical = this.dragPane.HasVerticalSlidingGroupButton;

								visiblePaneCount = 0;
                                for (int i = 0; i < groupPane.Panes.Count; i++)
								{
									if (visiblePaneCount >= this.dropInfo.PaneIndex)
										break;

									DockablePaneBase pane = groupPane.Panes[i];
									if (pane != this.dragPane)
									{
										visiblePaneCount++;
										if (slidingGroupIsVertical)
											dragPaneRect.Offset(pane.DisplaySize.Width, 0);
										else
											dragPaneRect.Offset(0, pane.DisplaySize.Height);
									}
								}
								return dragPaneRect;
						}
                    }
                    break;
            }

			return Rectangle.Empty;
        }

		/// <summary>
		/// Walks from element up through its ancestors and returns the first one that can take a
		/// drop. Tab items and tab buttons qualify at once. Captions, splitters, sliding groups,
		/// tab rows, tab groups and pane elements qualify only when their pane is neither
		/// paneToIgnore nor inside it, so a pane or group is not dropped onto itself. Returns null
		/// for null input or when no ancestor qualifies.
		/// </summary>
		private UIElement GetKnownDropElement(UIElement element, DockablePaneBase paneToIgnore)
		{
			UIElement ancestor = element;

			DockableGroupPane paneAsGroup = paneToIgnore as DockableGroupPane;

			while (ancestor != null)
			{
				// We need to handle the case where we're over a tab item. Otherwise
				// we may find the pane containing the tab item as being a known drop
				// element and then parse its context which is not what we want. This
				// is primarily a problem when docking an entire group to another position
				// where the drag during the hittest is over the drop location but the
				// drag is actually in a different place.
				//
				if (ancestor is TabItemUIElement || ancestor is TabItemButtonUIElement)
					return ancestor;

				if (ancestor is WindowDockingAreaSplitterUIElement ||
					ancestor is PaneCaptionUIElement ||
					ancestor is PaneSlidingGroupUIElement ||
					ancestor is PaneSplitterUIElement ||
					ancestor is TabRowUIElement ||
					ancestor is TabGroupUIElement ||
					ancestor is PaneUIElement)
				{
					DockablePaneBase pane = ancestor.GetContext(typeof(DockablePaneBase), true) as DockablePaneBase;

					if (pane != null)
					{
						if (paneToIgnore != pane &&
							(paneAsGroup == null || paneAsGroup.Contains(pane, true) == false))
						{
							return ancestor;
						}
					}
				}

				ancestor = ancestor.Parent;
			}
            
			return null;
		}

		/// <summary>
		/// Classifies pt against rect's edges. Each delta is how far the point lies outside an
		/// edge, negative when inside, and an edge qualifies when its delta is within minDelta to
		/// maxDelta. When opposite sides both qualify, the smaller delta is kept, with right or
		/// bottom on a tie. A corner goes to the nearer edge, and a single edge also needs the
		/// point within the rectangle's span along it. Otherwise the result is Floating.
		/// </summary>
		private static DockedLocation DockedLocationFromPoint(Rectangle rect, Point pt, int minDelta, int maxDelta )
		{
			int deltaLeft = rect.Left - pt.X;
			int deltaTop = rect.Top - pt.Y;
			int deltaBottom = pt.Y - rect.Bottom;
			int deltaRight = pt.X - rect.Right;

			bool left = deltaLeft <= maxDelta && deltaLeft >=  minDelta;
			bool right = deltaRight <= maxDelta && deltaRight >= minDelta; 
			bool top =  deltaTop <= maxDelta && deltaTop >= minDelta;
			bool bottom = deltaBottom <= maxDelta && deltaBottom >= minDelta;
			
			// If the delta leftor right are within the left/right delta range, then we need to adjust and turn off
			// either the left or right.
			if (left && right)
			{
                if ( deltaLeft < deltaRight )
                    right = false;
                else
                    left = false;
			}

			if (top && bottom)
			{
				if (deltaTop < deltaBottom)
					bottom = false;
                else
					top = false;
			}

            // Example with left 100, top 100, right 300, bottom 300 and band -28 to 0: point (110,
            // 105) has deltaLeft -10 and deltaTop -5, and top is nearer, so the result is
            // DockedTop. Point (150, 150) is in no band and gives Floating.
            if ((top || bottom) && (left || right))
            {
                // Then the point is on the corner of one of the areas, so we should determine
                // which border the point is closer to.
                //
                int absMainDelta = 0;
                int absSecDelta = 0;

                if (top)
                    absMainDelta = deltaTop;
                else
                    absMainDelta = deltaBottom;

                if (left)
                    absSecDelta = deltaLeft;
                else
                    absSecDelta = deltaRight;

                bool closerToSideEdge = System.Math.Abs(absSecDelta) < System.Math.Abs(absMainDelta);

                if (closerToSideEdge)
                {
                    top = false;
                    bottom = false;
                }
                else
                {
                    left = false;
                    right = false;
                }
            }
            else if (top || bottom)
            {
                // If the point is on a top or bottom, then we should make sure the x value of the 
                // point is within borders.
                //
                if (pt.X < rect.Left || pt.X > rect.Right)
                {
                    top = false;
                    bottom = false;
                }
            }
            else if (left || right)
            {
                // If the point is on a left or right, then we should make sure the y value of the 
                // point is within borders.
                //
                if (pt.Y < rect.Top || pt.Y > rect.Bottom)
                {
                    left = false;
                    right = false;
                }
                
            }

			if (left)
				return DockedLocation.DockedLeft;

			if (right)
				return DockedLocation.DockedRight;

			if (top)
				return DockedLocation.DockedTop;

			if (bottom)
				return DockedLocation.DockedBottom;

			return DockedLocation.Floating;
		}

        /// <summary>
        /// Chooses a side for a new dock area when the cursor is over no pane. Inside the unpinned
        /// tab area bounds, the band is the 11 pixels just inside the inner dock area bounds, and
        /// the area is appended. Outside them, the band reaches up to 24 pixels beyond the unpinned
        /// bounds, and the area goes first at index 0.
        /// </summary>
        private DockedLocation LocationFromPoint(Point pt, out int dockAreaIndex)
        {
            Rectangle unpinnedTabGroupRect = this.dockManager.InnerUnpinnedTabAreaBounds;
            unpinnedTabGroupRect = this.dockManager.RectangleToScreen(unpinnedTabGroupRect);

			if (unpinnedTabGroupRect.Contains(pt))
			{
				dockAreaIndex = this.DockManager.DockAreas.Count;
						
				Rectangle dockAreasRect = this.DockManager.InnerDockAreaBounds;
				dockAreasRect = this.DockManager.RectangleToScreen(dockAreasRect);

				return DockedLocationFromPoint(dockAreasRect, pt, -11, 0);
			}

			DockedLocation retVal = DockedLocationFromPoint(unpinnedTabGroupRect, pt, 0, 24);
			dockAreaIndex = 0;
			return retVal;
		}
		
		/// <summary>
		/// Finds the pane element under pt with a PaneLocator that leaves out auto-hide and
		/// unpinned tab areas. The locator receives the drag pane and, for a dock area pane, its
		/// window container; ignoreControlPane switches control panes out of the search.
		/// </summary>
		private UIElement ElementFromPoint(Point pt, bool ignoreControlPane)
		{
			WindowDockingArea container = null;

			if (this.dragPane is DockAreaPane)
				container = ((DockAreaPane)this.dragPane).Container;

            bool allowFloating = this.dragPane.SettingsResolved.AllowFloating == DefaultableBoolean.True;

			PaneLocator locator = new PaneLocator(this.DockManager);
			
			locator.IncludeControlPanes = !ignoreControlPane;
			locator.IncludeAutoHideControl = false;
			locator.IncludeUnpinnedTabAreas = false;

			locator.FindPaneElement(pt, container, this.dragPane);

			return locator.Element;	
		}

		#region GetFloatRect

		/// <summary>
		/// Floating preview at the cursor, shifted by the grab offsets. The size comes from the
		/// floating parent, else from the sliding group parent, else from a group's stored floating
		/// size when requested, else from the display size. Example: a size of 200 by 100 with
		/// offsets 0.25 and 0.5 puts the top-left 50 pixels left of and 50 above the cursor.
		/// </summary>
		private Rectangle GetFloatRect(Point pt, bool useGroupFloatingSize)
		{
			DockablePaneBase pane = this.dragPane;

			Size floatingSize;
			if (pane.ParentFloating != null) 
			{
				floatingSize = pane.ParentFloating.DisplaySize; 
			}
			else if (pane.Parent != null && pane.PaneStyle == ChildPaneStyle.SlidingGroup)
			{
				floatingSize = pane.Parent.DisplaySize;
			}
			else
			{
				if (useGroupFloatingSize && pane is DockableGroupPane && pane.FloatingSize != Size.Empty)
					floatingSize = pane.FloatingSize;
				else
					// use the displaysize for panes being docked out
					floatingSize = pane.DisplaySize;
			}

			Rectangle newRect = new Rectangle(pt, floatingSize);

			int deltaX = (int)(this.offsetX * floatingSize.Width);
			int deltaY = (int)(this.offsetY * floatingSize.Height);

			newRect.Offset(-deltaX, -deltaY);

			return newRect;
		}
		#endregion GetFloatRect

		/// <summary>
		/// Both managers are reached through the dock manager on every access, not cached here.
		/// </summary>
		private DockingIndicatorManager DockingIndicatorManager
		{
			get { return this.DragManager.DockingIndicatorManager; }
		}

		private DragManager DragManager
		{
			get { return this.DockManager.DragManager; }
		}

        /// <summary>
        /// Recursively marks control panes that allow MDI display as MDI children, walking each
        /// group's children from last to first.
        /// </summary>
        private void MakeControlPanesMdiChildren(DockablePaneBase dockablePane)
        {
            DockableGroupPane group = dockablePane as DockableGroupPane;

            if (group != null)
            {
                for (int i = group.Panes.Count - 1; i > -1; i--)
                    this.MakeControlPanesMdiChildren(group.Panes[i]);
            }
            else
            {
                DockableControlPane cp = dockablePane as DockableControlPane;

                if (cp != null && cp.SettingsResolved.CanDisplayAsMdiChild == DefaultableBoolean.True)
                    cp.IsMdiChild = true;
            }

        }

		/// <summary>
		/// Swaps the pane being dragged; the offsets, the dock manager and the last drop result
		/// stay as they are.
		/// </summary>
		internal void ResetDragPane(DockablePaneBase newDragPane)
		{
			this.dragPane = newDragPane;
		}

		private void SetDragPaneSize(DockableGroupPane newParent)
		{
			// This function is used to create a size for the new pane based on target location.
			// Calculate the line or sash in the size where the docking drop indicators were, if
			// the parent pane was to be replaced by a new parent pane.  Actually, a pane may be 
			// replaced my itself to preserved it's keys.
			// 
			// In the case of tabbing, the pane will end up with the same size as the one being replaced
			// Beacause the replace-self always replaces.
			//
			if (this.dropInfo.PaneStyle != ChildPaneStyle.HorizontalSplit &&
				this.dropInfo.PaneStyle != ChildPaneStyle.VerticalSplit)
			{
				return;
			}

			// Only split targets are sized. The free extent is the parent's display extent minus
			// one splitter per visible pane, and the widest visible pane along the split is the
			// reference. Panes[0] is the default reference, so newParent needs at least one pane.
			bool verticalSplit = this.dropInfo.PaneStyle == ChildPaneStyle.VerticalSplit;

			Size totalSize = newParent.DisplaySize;
			int splitterWidth = this.DockManager.SplitterBarWidthResolved;
			
			int maxPaneExtent = 0;
			DockablePaneBase maxSiblingPane = newParent.Panes[0];

			foreach (DockablePaneBase pane in newParent.Panes)
			{
				if (pane.IsVisible)
				{
					if (verticalSplit)
					{
						totalSize.Width -= splitterWidth;

						if (maxPaneExtent  < pane.Size.Width)
						{
							maxPaneExtent = pane.Size.Width;
							maxSiblingPane = pane;
						}
					}
					else
					{
						totalSize.Height -= splitterWidth;

						if (maxPaneExtent  < pane.Size.Height)
						{
							maxPaneExtent = pane.Size.Height;
							maxSiblingPane = pane;
						}
					}
				}
			}
		

			DockablePaneBase dragPaneToResize = this.dragPane;

			// A dock area holding a single pane passes the new extent to that pane instead of to
			// the area.
			DockAreaPane dragPaneDocArea = this.dragPane as DockAreaPane;
			if (dragPaneDocArea != null && dragPaneDocArea.Panes.Count == 1)
				dragPaneToResize = dragPaneDocArea.Panes[0];

			int newSize;
			if (verticalSplit)
			{
				newSize = GetDragPaneExtent(totalSize.Width, dropRect.Width, 
											maxSiblingPane.DisplaySize.Width, maxSiblingPane.Size.Width);

				dragPaneToResize.Size = new Size(newSize, dragPaneToResize.Size.Height);
			}
			else
			{
				newSize = GetDragPaneExtent(totalSize.Height, dropRect.Height, 
												 maxSiblingPane.DisplaySize.Height, maxSiblingPane.Size.Height);

				dragPaneToResize.Size = new Size(dragPaneToResize.Size.Width, newSize);
			}
		}

        /// <summary>
        /// Converts the preview extent into the sibling's Size units. The drag extent is capped at
        /// half the parent, the sibling's display share of the parent is applied to what remains,
        /// and the drag extent is scaled by the sibling's Size over that new display extent.
        /// Example: parent 400, preview 300, sibling display 200 and Size 100 give a cap of 200, a
        /// new sibling extent of 100 and 200 × 100 / 100 = 200. A sibling Size of 50 gives 100.
        /// </summary>
        private static int GetDragPaneExtent(int parentDisplayExtent, int dragPaneDisplayExtent, int siblingPaneDisplayExtent, int siblingPaneExtent)
        {
            int maxSize = parentDisplayExtent / 2;
            dragPaneDisplayExtent = Math.Min(dragPaneDisplayExtent, maxSize);

            double siblingProportion = (double)siblingPaneDisplayExtent / (double)parentDisplayExtent;
            int siblingNewExtent = (int)(siblingProportion * (parentDisplayExtent - dragPaneDisplayExtent));
            return dragPaneDisplayExtent * siblingPaneExtent / siblingNewExtent;
        }

    }

    #endregion // DropLocation Class
}
