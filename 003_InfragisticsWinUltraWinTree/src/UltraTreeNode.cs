namespace Infragistics.Win.UltraWinTree 
{
	using Infragistics.Shared;

	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Automation;
	using System.Windows.Automation.Provider;
	using Infragistics.Win;
	using Infragistics.Win.Layout;
	using Infragistics.Win.UIAutomation;
	using Infragistics.Win.UIAutomation.Stubs;

	/// <summary>
	/// Class that represents a node in an UltraTree control
	/// </summary>
	public partial class UltraTreeNode : KeyedSubObjectBase, System.Runtime.Serialization.ISerializable, ICloneable, IComparable, ISelectableItem, IDeserializationCallback
	{
		#region Methods


		#region Private Methods

            #region Tooltip Look in Win 7 Mockup

            /// <summary>
            /// Draws the node hover area into a bitmap, and displays the result in the tooltip
            /// </summary>
            /// <param name="rect"></param>
            /// <param name="maxWidth"></param>
            /// <param name="point"></param>
            private void ShowToolTipWindowsVista(Rectangle rect, int maxWidth, Point point)
            {
                TreeNodeUIElement treeNodeElement = this.UIElement;
                if (treeNodeElement == null)
                {
                    // Without a UI element there is nothing to copy into a bitmap, so the standard
                    // text tooltip is used.
                    this.ShowToolTipStandard(rect, maxWidth, point);
                    return;
                }

                NodeSelectableAreaUIElement nodeSelectableAreaElement = treeNodeElement.GetDescendant(typeof(NodeSelectableAreaUIElement)) as NodeSelectableAreaUIElement;
                PreNodeAreaUIElement preNodeElement = treeNodeElement.GetDescendant(typeof(PreNodeAreaUIElement)) as PreNodeAreaUIElement;

                if (nodeSelectableAreaElement == null)
                {
                    // The bitmap look needs the node's selectable area. Without it the standard
                    // tooltip is used.
                    this.ShowToolTipStandard(rect, maxWidth, point);
                    return;
                }

                // From here on out the tool tip will be drawn to a control element designed specifically for the tree node hover area.
                // This is used to control exactly how the tree node drawn, i.e. does it have the background image or not
                Rectangle textRectangle = this.TextRectangle;
                Bitmap bitmap = null;
                Graphics graphics = null;
                Matrix graphicsMatrix = null;
                Rectangle boundsWithShadow;

                try
                {
                    // check for FVT - tooltip destorting backcolor when hovering on the node
                    if ((treeNodeElement.Control.Name == FOLDERS_ULTRATREE_CONTROL ||
                        treeNodeElement.Control.Name == FAVORITE_ULTRATREE_CONTROL) &&
                        treeNodeElement.AccessibilityInstanceResolved.Value == "0")
                    {
                        treeNodeElement.Node.Override.HotTrackingNodeAppearance.BackColor = Color.Transparent;
                        // When the selectable area is already wider than the unconstrained text,
                        // or there is no pre-node element, no tooltip is drawn or shown. The
                        // hot-tracking back color stays Transparent on this path.
                        if ((nodeSelectableAreaElement.Rect.Width > this.UnconstrainedTextSize.Width) ||
                            preNodeElement == null)
                        {
                            return;
                        }
                        else
                        {
                            // The selectable area is widened to the full text width plus the
                            // pre-node area width. For example, text 120 wide with a pre-node area
                            // 20 wide gives a width of 140. X, Y and Height are kept.
                            nodeSelectableAreaElement.Rect = new Rectangle(nodeSelectableAreaElement.Rect.X, nodeSelectableAreaElement.Rect.Y,
                                this.UnconstrainedTextSize.Width + preNodeElement.Rect.Width, nodeSelectableAreaElement.Rect.Height);
                            // This captures the hot-tracking back color as it stands after the
                            // Transparent assignment above. The drawing step below restores that
                            // value once the bitmap is rendered.
                            originalBackColor = treeNodeElement.Node.Override.HotTrackingNodeAppearance.BackColor;
                            // The replacement back color is only in effect while the tooltip
                            // bitmap is drawn.
                            treeNodeElement.Node.Override.HotTrackingNodeAppearance.BackColor = LISTVIEW_HOVER_NEWBACKCOLOR;
                        }
                    }
                    else
                    {
                        // The area is only ever widened to the unconstrained text width, never
                        // narrowed. A node whose text already fits keeps its own width.
                        if (nodeSelectableAreaElement.Rect.Width < this.UnconstrainedTextSize.Width)
                        {
                            nodeSelectableAreaElement.Rect = new Rectangle(nodeSelectableAreaElement.Rect.X, nodeSelectableAreaElement.Rect.Y,
                                this.UnconstrainedTextSize.Width, nodeSelectableAreaElement.Rect.Height);
                        }
                        
                    }
                    // The incoming rect argument is discarded from here on. The bitmap and the
                    // drawing element use the adjusted selectable area instead.
                    rect = nodeSelectableAreaElement.Rect;

                    UIElement parentElement = treeNodeElement.ControlElement;
                    // A separate NodeSelectableAreaUIElement is built for the bitmap, so drawing
                    // does not change the position or children of the element that is actually on
                    // screen.
                    NodeSelectableAreaUIElement imageElement = new NodeSelectableAreaUIElement(parentElement);
                    imageElement.IsToolTipElement = true;
                    imageElement.InitializeNode(this);
                    imageElement.Rect = rect;
                    // Child elements must be created for the new rect before Draw, or the bitmap
                    // would lack the node's image and text.
                    imageElement.VerifyChildElements();

                    // The bitmap has exactly the size of the hover area. It is not disposed in the
                    // finally block because the tooltip keeps it as CustomToolTipImage after this
                    // method returns.
                    bitmap = new Bitmap(rect.Width, rect.Height);
                    graphics = Graphics.FromImage(bitmap);
                    // The matrix shifts drawing by -rect.X and -rect.Y, so an element drawn at its
                    // control coordinates lands at the bitmap's origin. For example, a rect at
                    // (40, 100) puts control point (40, 100) at bitmap pixel (0, 0).
                    graphicsMatrix = new Matrix(1, 0, 0, 1, -rect.X, -rect.Y);
                    // The rendering origin is set to the rect's top-left so that brush patterns
                    // line up with the translated coordinates.
                    graphics.RenderingOrigin = new Point(rect.X, rect.Y);
                    graphics.Transform = graphicsMatrix;
                    imageElement.Draw(graphics, rect, true, AlphaBlendMode.Standard);

                    // The original back color is put back before the bitmap is handed to the
                    // tooltip. originalBackColor is then reset to Empty so a later call does not
                    // restore a stale value.
                    if (originalBackColor != Color.Empty)
                    {
                        treeNodeElement.Node.Override.HotTrackingNodeAppearance.BackColor = originalBackColor;
                        originalBackColor = Color.Empty;
                    }
                }
                finally
                {
                    if (graphics != null)
                        graphics.Dispose();

                    if (graphicsMatrix != null)
                        graphicsMatrix.Dispose();

                    // TextRectangle is saved before drawing and restored here, so drawing the
                    // tooltip copy of the node cannot leave the live node with a changed text
                    // rectangle. This runs on every path, including the early return inside the
                    // try block.
                    this.TextRectangle = textRectangle;
                }

                // Convert to screen co-ordinates
                boundsWithShadow = this.owningControl.RectangleToScreen(nodeSelectableAreaElement.DrawingRect);

                // Configure tooltip for the Windows Vista look
                Infragistics.Win.ToolTip toolTip = this.owningControl.toolTip;
                // The border, margins, text, app styling and shadow are all turned off, so the
                // tooltip shows only the custom bitmap.
                toolTip.BorderStyle = ToolTipBorderStyle.None;
                toolTip.ToolTipText = string.Empty;
                toolTip.SetMargin(0, 0, 0, 0);
                toolTip.ToolTipImage = ToolTipImage.Custom;
                toolTip.CustomToolTipImage = bitmap;
                toolTip.UseAppStyling = false;
                toolTip.DisplayShadow = false;

                // Use custom positioning
                toolTip.Show(boundsWithShadow, false);
            }

            #endregion // Tooltip Look in Win 7 Mockup

			#region VerifyChildNodeCheckBoxSynchronization

			private void VerifyChildNodeCheckBoxSynchronization( HashSet<UltraTreeNode> affectedNodes )
			{
				if ( !this.IsSynchronizedCheckBox )
					return;

				CheckState checkState = this.CheckedState;
				// An Indeterminate parent is not pushed down, because that state is derived from
				// mixed children and does not name a state to copy.
				if ( CheckState.Indeterminate != checkState )
				{
					foreach ( UltraTreeNode childNode in this.Nodes )
					{
						// Only children that resolve to SynchronizedCheckBox follow the parent.
						// Children with other styles keep their own state.
						if ( childNode.GetNodeStyleResolved( false ) == NodeStyle.SynchronizedCheckBox )
						{
							// To preserve the original state of the check value and whether it transitions from checked to 
							// unchecked, etc., we need to do this before calling set check state. Before we would do this after
							// and so the value would always appear to not change and not cause reverify on the parent.
							if (childNode.CheckedState != checkState)
								affectedNodes.Add(childNode);

							// Each synchronized child takes the parent's state. The children's
							// parents are not re-verified (the last argument is false), which
							// avoids bouncing back up to this node.
							childNode.SetCheckState( checkState, affectedNodes, true, false );
						}
					}
				}
			}

			#endregion // VerifyChildNodeCheckBoxSynchronization

			#region VerifyParentNodeCheckBoxSynchronization

			// Added VerifyCheckBoxSynchronization methods. Made this method internal so 
			// treenodescollection could call it.
			// 
			// Made this method internal so it could be called from the TreeNodesCollection.
			// 
			internal void VerifyParentNodeCheckBoxSynchronization( HashSet<UltraTreeNode> affectedNodes )
			{
				if ( !this.IsSynchronizedCheckBox )
					return;

				UltraTreeNode parentNode = this.Parent;
				// Only one level is verified here. Whether the change carries further up depends
				// on the parent's own SetCheckState call.
				if ( null != parentNode && parentNode.IsSynchronizedCheckBox )
					parentNode.VerifyCheckBoxSynchronization( affectedNodes );
			}

			#endregion // VerifyParentNodeCheckBoxSynchronization

			#region VerifyCheckBoxSynchronization

			// Added VerifyCheckBoxSynchronization methods.
			//
			// Made this method internal so it can be called from TreenodeCollection.
			// 
			internal void VerifyCheckBoxSynchronization( HashSet<UltraTreeNode> affectedNodes )
			{
				// If this is not a synchronized check box then return.
				//
				if ( !this.IsSynchronizedCheckBox )
					return;

				// We need to update the check state of node depending upon the state of the children.
				// 
				Nullable<CheckState> synchedState = this.Nodes.GetResolvedSynchronizedCheckState( );
				// A null state means the children give no state to adopt, so this node keeps its
				// current check state.
				if ( synchedState != null )
					this.SetCheckState( this.Nodes.GetResolvedSynchronizedCheckState( ).Value, affectedNodes, false, true );
			}

			// Added VerifyCheckBoxSynchronization methods.
			//
			private void VerifyCheckBoxSynchronization( CheckState originalCheckedState, bool synchChildren, bool synchParent, HashSet<UltraTreeNode> affectedNodes )
			{
				// If synchronized check box then verify by synchronizing check box.
				//
				if ( this.IsSynchronizedCheckBox )
				{
					// Children are synchronized first, so the parent collection and the parent
					// node then see the final child states.
					if ( synchChildren )
						this.VerifyChildNodeCheckBoxSynchronization( affectedNodes );

					// The parent collection is told the state this node had before the change, so
					// it can account for the old and new values.
					TreeNodesCollection parentCollection = this.ParentNodesCollection;
					if ( null != parentCollection )
						parentCollection.UpdateSynchronizedNodeCheckState( this, originalCheckedState );

					// The parent is verified last, once this node and its children have settled.
					if ( synchParent )
						this.VerifyParentNodeCheckBoxSynchronization( affectedNodes );
				}
			}

			#endregion // VerifyCheckBoxSynchronization

			#region CalculateNodeStyleResolved

		// 5/15/05 - Optimizations
		// 
		// ---------------------------------------------------------------
		private NodeStyle CalculateNodeStyleResolved( )
		{
			// ShowColumnsResolved resolved to false when PreNodeArea is displayed
			if (this.ShowColumnsResolved)
				return Infragistics.Win.UltraWinTree.NodeStyle.Standard;

			// if we have an override then the the node style is determined by it
			if ( this.HasOverride && this.overrideObj.ShouldSerializeNodeStyle() )
			{
				// The node's own override wins only when its NodeStyle was explicitly set.
				// Otherwise, in order: the nodes override, the per-level override, the control,
				// then Standard.
				return this.overrideObj.NodeStyle;
			}
			else
			{
				// 11/13/04 - Optimization 
				// Get the nodes override because we need to check it in multiple places
				Override nodesOverride = this.GetNodesOverride( );

				if ((null != nodesOverride) && nodesOverride.ShouldSerializeNodeStyle() )
				{
					return nodesOverride.NodeStyle;
				}
				else if ( null != this.owningControl && 
					this.owningControl.HasNodeLevelOverride(this.level) &&
					this.owningControl.NodeLevelOverrides[this.level].ShouldSerializeNodeStyle() )
				{
					// This applies only when a level override exists for this node's level and
					// sets NodeStyle explicitly.
					return this.owningControl.NodeLevelOverrides[this.level].NodeStyle;
				}
				else if ( null != this.owningControl )
				{
					// A node attached to a control with no explicit override falls back to the
					// control's resolved style.
					return this.owningControl.NodeStyleResolved;
				}
				else
				{
					// A node with no owning control always resolves to Standard.
					return NodeStyle.Standard;
				}
			}
		}

		internal void InitializeLastNodeStyleResolved( bool recursive = false )
		{
			// The computed style is cached. With recursive true, every descendant is refreshed as
			// well, with depth first through Nodes.
			this.lastNodeStyleResolved = this.CalculateNodeStyleResolved( );
			
			if ( recursive )
			{
				foreach ( UltraTreeNode childNode in this.Nodes )
					childNode.InitializeLastNodeStyleResolved( true );
			}
		}
		// ---------------------------------------------------------------

			#endregion // CalculateNodeStyleResolved

		#region FireAfterCheckSynchronization

		private void FireAfterCheckSynchronization( HashSet<UltraTreeNode> affectedNodes )
		{
			UltraTree ultraTree = this.Control;
			if ( null == ultraTree )
				return;

			ultraTree.FireAfterCheckSynchronization( affectedNodes );
		}

		#endregion // FireAfterCheckSynchronization

		#endregion Private Methods

		#endregion //Methods

		#region UiaProviderStub

        internal class NodeUiaProviderStub : FragmentUIAProviderStub, IScrollItemProvider, IExpandCollapseProvider, IToggleProvider
        {
			#region Constructor

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="node"></param>
			/// <remarks>
			/// <para class="body">
			/// <br>NodeUiaProviderStub</br> stands for Node User 
			/// Interface Automation Provider Stub.</para>
			/// </remarks>
			internal NodeUiaProviderStub(UltraTreeNode node)
				: base(node)
			{
			}

	

			#endregion //Constructor

			#region Properties

				#region Private

				#region TreeNodeUIElement

		private TreeNodeUIElement TreeNodeUIElement
		{
			get
			{
				return this.Node.UIElement;
			}
		}


				#endregion //TreeNodeUIElement

				#endregion //Private

				#region Internal

				#region Node

		/// <summary>
		/// Returns the <see cref="UltraTreeNode"/>.
		/// </summary>
		public UltraTreeNode Node
		{
			get
			{
				return (this.Context as UltraTreeNode);
			}
		}


				#endregion //Node

				#endregion //Internal
	
			#endregion //Properties

			#region Methods

				#region Private Methods

					#region GetCellsCollectionUiaProviderStub

		private TreeNodeCellsCollection.TreeNodeCellsCollectionUiaProviderStub GetCellsCollectionUiaProviderStub()
		{
			if (!this.Node.ShowColumnsResolved)
				return null;

			return this.Node.Cells.GetUiaProviderStub();
		}

					#endregion //GetCellsCollectionUiaProviderStub

					// Added GetColumnHeaderAreaUiaProviderStub method.
					// 
					#region GetColumnHeaderAreaUiaProviderStub

		private UltraTreeNode.ColumnHeaderAreaUiaProviderStub GetColumnHeaderAreaUiaProviderStub()
		{
			return this.Node.GetColumnHeaderAreaUiaProviderStub();
		}

					#endregion //GetColumnHeaderAreaUiaProviderStub

					// Added GetColumnHeaderAreaUIElement method.
					// 
					#region GetColumnHeaderAreaUIElement

		private ColumnHeaderAreaUIElement GetColumnHeaderAreaUIElement()
		{
			return this.Node.GetColumnHeaderAreaUIElement();
		}

					#endregion //GetColumnHeaderAreaUIElement

					#region GetNodesCollectionUiaProviderStub

		private TreeNodesCollection.NodesCollectionUiaProviderStub GetNodesCollectionUiaProviderStub()
		{
			// A node without child nodes exposes no nodes collection child.
			if (0 == this.Node.Nodes.Count)
				return null;

			// Check if the node is collapsed in which case we don't want to return the node's child nodes
			// collection stub since it's inaccessible.
			//
			// ------------------------------------------------------------------------------------------
			if ( !this.Node.Expanded )
				return null;
			// ------------------------------------------------------------------------------------------

			return this.Node.Nodes.GetUiaProviderStub();
		}

					#endregion //GetNodesCollectionUiaProviderStub

					#region SetNodeExpanded

		private void SetNodeExpanded(bool expanded)
		{
			this.Node.Expanded = expanded;
		}

					#endregion //SetNodeExpanded

				#endregion //Private Methods

				#region Internal Methods

					// 1/8/09 - NAS9.1 Record Filtering
					// 
					#region GetAutomationIDInternal

		internal string GetAutomationIDInternal()
		{
			return this.GetAutomationId();
		}

					#endregion // GetAutomationIDInternal

					#region BuildAutomationId

		internal static string BuildAutomationId(UltraTreeNode node)
		{
			// The id chains indices from the root down. For example, the node at index 2 under the
			// root node at index 0 gets "[Node] 0, [Node] 2". The recursion depth equals the
			// node's level.
			string result = string.Format("[Node] {0}", node.Index.ToString());

			UltraTreeNode parentNode = node.parent;

			if ( parentNode != null)
				result = BuildAutomationId (parentNode) + ", " + result;

			return result;
		}
					#endregion //BuildAutomationId

				#endregion //Internal Methods

				#region Overrides

					#region CreateAutomationId

		/// <summary>
		/// Used to create the <see cref="FragmentUIAProviderStub.AutomationId"/>.
		/// </summary>
		/// <returns></returns>
		protected override string CreateAutomationId()
		{
			// Created static version of this.
			//
			return BuildAutomationId( this.Node );
		}

					#endregion //CreateAutomationId

					#region GetBoundingRectangle

		/// <summary>
		/// Returns the XYWH coordinates relative to the screen 
		/// of the associated UI element
		/// </summary>
		/// <returns></returns>
		public override Rectangle GetBoundingRectangle()
		{
			// 
			// ------------------------------------------------------------------------
			UltraTreeNode node = this.Node;
			UIElement nodeElement = this.TreeNodeUIElement;
			if ( null != nodeElement )
			{
				Control control = nodeElement.Control;
				// A disposed or disposing control yields an empty rectangle instead of a screen
				// conversion.
				if ( null != control && !control.Disposing && !control.IsDisposed )
				{
					Rectangle rect = nodeElement.DrawingRect;
					// When a header area is shown for the node, the bounds cover both the node and
					// the header area.
					ColumnHeaderAreaUIElement columnHeaderAreaElem = this.GetColumnHeaderAreaUIElement( );
					if ( null != columnHeaderAreaElem )
						rect = Rectangle.Union( rect, columnHeaderAreaElem.DrawingRect );

					return control.RectangleToScreen( rect );
				}
			}

			return Rectangle.Empty;
			// ------------------------------------------------------------------------
		}

					#endregion //GetBoundingRectangle

					#region GetControlType

		/// <summary>
		/// Retrieves the control's type.
		/// </summary>
		/// <returns>A <b>ControlType</b> associated with the control.</returns>
		/// <seealso cref="FragmentUIAProviderStub.GetControlType"/>
		/// <seealso cref="ControlType"/>
		//
		public override ControlType GetControlType()
		{
			return ControlType.DataItem;
		}

					#endregion //GetControlType

					#region GetDefaultName

		/// <summary>
		/// Returns the <see cref="UltraTreeNode"/>'s text.
		/// </summary>
		/// <returns></returns>
		/// <seealso cref="FragmentUIAProviderStub.GetDefaultName"/>
		//
		protected override string GetDefaultName()
		{
			return GetDefaultName( Node  );
		}

		/// <summary>
		/// Returns the text of the specified node.
		/// </summary>
		/// <param name="node">The node whose text is returned.</param>
		/// <returns></returns>
		internal static string GetDefaultName( UltraTreeNode node )
		{
			return node.Text;
		}
		
					#endregion // GetDefaultName

					#region GetFirstChild

		/// <summary>
		/// Retrieves the first child element.
		/// </summary>
		/// <returns>The first child element of this element, or a null reference if no child element exists.</returns>
		/// <seealso cref="FragmentUIAProviderStub.GetFirstChild"/>
		//
		public override IRawElementProviderFragment GetFirstChild()
		{
				UltraTreeNode.ColumnHeaderAreaUiaProviderStub columnHeaderAreaUiaProviderStub = this.GetColumnHeaderAreaUiaProviderStub();
				// The children are ordered header area, then cells, then child nodes. GetLastChild
				// and NavigateChildren must keep this same order.
				if ( null != columnHeaderAreaUiaProviderStub )
					return columnHeaderAreaUiaProviderStub.Provider;

            TreeNodeCellsCollection.TreeNodeCellsCollectionUiaProviderStub cellUiaProviderStub = this.GetCellsCollectionUiaProviderStub();
            if ( null != cellUiaProviderStub )
                return cellUiaProviderStub.Provider;

            TreeNodesCollection.NodesCollectionUiaProviderStub childNodesCollectionUiaProviderStub = this.GetNodesCollectionUiaProviderStub();
            if (null != childNodesCollectionUiaProviderStub)
                return childNodesCollectionUiaProviderStub.Provider;


			return null;
		}

					#endregion //GetFirstChild

					#region GetLastChild

		/// <summary>
		/// Retrieves the last child.
		/// </summary>
        /// <returns>The last child element of this element, or a null reference if no child element exists.</returns>
		/// <seealso cref="FragmentUIAProviderStub.GetLastChild"/>
		//
		public override IRawElementProviderFragment GetLastChild()
		{
			{
				// The last child is sought in reverse order: child nodes, then cells, then the
				// header area.
				TreeNodesCollection.NodesCollectionUiaProviderStub childNodesCollectionUiaProviderStub = this.GetNodesCollectionUiaProviderStub();
				if ( null != childNodesCollectionUiaProviderStub )
					return childNodesCollectionUiaProviderStub.Provider;
			}

            TreeNodeCellsCollection.TreeNodeCellsCollectionUiaProviderStub cellUiaProviderStub = this.GetCellsCollectionUiaProviderStub();
            if ( null != cellUiaProviderStub )
                return cellUiaProviderStub.Provider;

				{
					UltraTreeNode.ColumnHeaderAreaUiaProviderStub columnHeaderAreaUiaProviderStub = this.GetColumnHeaderAreaUiaProviderStub();
					if ( null != columnHeaderAreaUiaProviderStub )
						return columnHeaderAreaUiaProviderStub.Provider;
				}
            

			return null;
		}

					#endregion //GetLastChild

					#region GetFragmentRoot

		/// <summary>
		/// Gets the root element for the UltraTree
		/// </summary>
		/// <returns>An <see cref="IRawElementProviderFragmentRoot"/> or null</returns>
		public override IRawElementProviderFragmentRoot GetFragmentRoot()
		{
			UltraTree tree = this.Node.Control;

			// A node that is not in a tree has no fragment root.
			return null != tree ? Infragistics.Win.UIAutomation.Utilities.GetFragmentRootFromUIElement(tree.UIElement) : null;
		}

					#endregion //GetFragmentRoot

					#region GetIsEnabled

		/// <summary>
		/// Returns whether or not the associated object is enabled.
		/// </summary>
		/// <returns></returns>
		protected override bool GetIsEnabled()
		{
			return this.Node.EnabledResolved;
		}

					#endregion //GetIsEnabled

					#region GetIsKeyboardFocusable

		/// <summary>
		/// Returns whether or not the associated object
		/// is keyboard focusable
		/// </summary>
		/// <returns></returns>
		protected override bool GetIsKeyboardFocusable()
		{
			return true;
		}

					#endregion //GetIsKeyboardFocusable

					#region GetMarshallingControl

		/// <summary>
		/// Returns the context control
		/// </summary>
		/// <returns></returns>
		protected override Control GetMarshallingControl()
		{
			return this.Node.Control;			
		}
		
		
					#endregion // GetMarshallingControl

					#region GetParent

		/// <summary>
		/// Retrieves the parent element.
		/// </summary>
		/// <returns>The parent element, or a null reference (Nothing in Visual Basic) if no parent element exists, such as if this is a root element.</returns>
		/// <seealso cref="FragmentUIAProviderStub.GetParent"/>
		//
		public override IRawElementProviderFragment GetParent()
		{
			// A node's automation parent is its containing nodes collection, not the parent node.
			return this.Node.ParentNodesCollection.GetUiaProviderStub().Provider;
		}

					#endregion //GetParent

					#region GetPatternProvider

		/// <summary>
		/// Returns the appropriate provider based on the passed 
		/// in <see cref="AutomationPatternIds"/>.
		/// </summary>
		/// <param name="patternId">An <b>AutomationPatternIds</b> 
		/// enumeration that indicates which pattern you want to
		/// receive a reference to.</param>
		/// <returns></returns>
		/// <seealso cref="FragmentUIAProviderStub.GetPatternProvider"/>
		//
		public override object GetPatternProvider(AutomationPatternIds patternId)
		{
			switch (patternId)
			{
				case(AutomationPatternIds.Toggle):
				{
					// The Toggle pattern is offered only for check box and option button styles.
					// All other pattern ids go to the base class.
					switch (this.Node.NodeStyleResolved)
					{
						case(NodeStyle.CheckBox):
						case(NodeStyle.CheckBoxTriState):
						case(NodeStyle.OptionButton):
						case(NodeStyle.SynchronizedCheckBox):
						{
							return this;
						}					
						default:
						{
							return null;
						}						
					}
				}
			}

			return base.GetPatternProvider(patternId);
		}

					#endregion // GetPatternProvider

					#region NavigateChildren

		/// <summary>
		/// Retrieves the next previous or next sibling.
		/// </summary>
		/// <param name="childStub">The child stub to navigate from.</param>
		/// <param name="forward">The direction to navigate.</param>
		/// <returns>The next or previous sibling, depending on the navigation direction. Returns null if there is no next or previous sibling in the specified direction, or if this element has no parent.</returns>
		/// <seealso cref="FragmentUIAProviderStub.NavigateChildren"/>
		//
		public override IRawElementProviderFragment NavigateChildren(FragmentUIAProviderStub childStub, bool forward)
		{
            UltraTreeNode node = this.Node;

			// From the header area only forward moves are possible, to the cells or else to the
			// child nodes.
			ColumnHeaderAreaUiaProviderStub columnHeaderAreaUiaProviderStub = childStub as UltraTreeNode.ColumnHeaderAreaUiaProviderStub;
			if ( null != columnHeaderAreaUiaProviderStub )
			{
				if ( !forward )
					return null;

                TreeNodeCellsCollection.TreeNodeCellsCollectionUiaProviderStub cellUiaProviderStub = this.GetCellsCollectionUiaProviderStub();
                if ( null != cellUiaProviderStub )
                    return cellUiaProviderStub.Provider;

                TreeNodesCollection.NodesCollectionUiaProviderStub nodesCollectionUiaProviderStub = this.GetNodesCollectionUiaProviderStub();
                if ( null != nodesCollectionUiaProviderStub )
                    return nodesCollectionUiaProviderStub.Provider;

				return null;
			}

            TreeNodeCellsCollection.TreeNodeCellsCollectionUiaProviderStub cellUiaProviderStub2 = childStub as TreeNodeCellsCollection.TreeNodeCellsCollectionUiaProviderStub;
            // From the cells, forward leads to the child nodes and backward to the header area.
            if ( null != cellUiaProviderStub2 )
            {
                if( forward )
                {
                    TreeNodesCollection.NodesCollectionUiaProviderStub nodesCollectionUiaProviderStub = this.GetNodesCollectionUiaProviderStub();
                    if ( null != nodesCollectionUiaProviderStub )
                        return nodesCollectionUiaProviderStub.Provider;
                }
                else
                {
                    UltraTreeNode.ColumnHeaderAreaUiaProviderStub headerAreaUiaProviderStub = this.GetColumnHeaderAreaUiaProviderStub();
				    if ( null != headerAreaUiaProviderStub )
					    return headerAreaUiaProviderStub.Provider;
				}

                return null;
            }

            TreeNodesCollection.NodesCollectionUiaProviderStub nodesCollectionUiaProviderStub2 = childStub as TreeNodesCollection.NodesCollectionUiaProviderStub;
            // The child nodes collection is last, so only backward moves are possible, to the
            // cells or else to the header area.
            if ( null != nodesCollectionUiaProviderStub2 )
            {
				if ( forward )
					return null;

                TreeNodeCellsCollection.TreeNodeCellsCollectionUiaProviderStub cellUiaProviderStub = this.GetCellsCollectionUiaProviderStub();
                if ( null != cellUiaProviderStub )
                    return cellUiaProviderStub.Provider;

					{
						UltraTreeNode.ColumnHeaderAreaUiaProviderStub headerAreaUiaProviderStub = this.GetColumnHeaderAreaUiaProviderStub();
						if ( null != headerAreaUiaProviderStub )
							return headerAreaUiaProviderStub.Provider;
					}
				

                return null;
            }


			// Any other child stub has no siblings under this node.
			return null;
		}

					#endregion //NavigateChildren

					#region Pattern Provider Methods

				#region IExpandCollapseProvider Members

		void IExpandCollapseProvider.Collapse()
		{
			this.SetNodeExpanded(false);
		}

		void IExpandCollapseProvider.Expand()
		{
			this.SetNodeExpanded(true);
		}

		/// <summary>
		/// Indicates the current collapsed state.
		/// </summary>
		/// <seealso cref="IExpandCollapseProvider.ExpandCollapseState"/>
		ExpandCollapseState IExpandCollapseProvider.ExpandCollapseState
		{
				get
				{
					UltraTreeNode node = this.Node;

					// The state is either Expanded or Collapsed. A node without children still
					// reports Collapsed or Expanded from its Expanded flag.
					return node.Expanded ? ExpandCollapseState.Expanded
						: ExpandCollapseState.Collapsed;
				}
		}

				#endregion // IExpandCollapseProvider Members

				#region IScrollItemProvider Members

		/// <summary>
		/// Scrolls node into view if not visible.
		/// </summary>
		/// <seealso cref="IScrollItemProvider.ScrollIntoView"/>
		void IScrollItemProvider.ScrollIntoView()
		{
			UltraTree tree = this.Node.Control;
			tree.ScrollNodeIntoView(this.Node, true);
		}

				#endregion // IScrollItemProvider Members

				#region IToggleProvider Members

		void IToggleProvider.Toggle()
		{
			UltraTreeNode node = this.Node;

			// For other node styles Toggle does nothing.
			switch (node.NodeStyleResolved)
			{
				case (NodeStyle.CheckBox):
				case (NodeStyle.CheckBoxTriState):
				case (NodeStyle.OptionButton):
				case (NodeStyle.SynchronizedCheckBox):
				{
					UltraTree tree = node.Control;
					// The toggle action takes no node argument, so the node is made active first
					// so that the action applies to it.
					tree.ActiveNode = node;

					tree.PerformAction(UltraTreeAction.ToggleCheckbox, false, false);
					break;
				}					
			}
		}

		/// <summary>
		/// Returns the <see cref="ToggleState"/> that corresponds to the node's
		/// <see cref="UltraTreeNode.CheckedState"/>.
		/// </summary>
		ToggleState IToggleProvider.ToggleState
		{
			get
			{
                // Since this provider is only returned for nodes that support
                // checkbox scenarios, simply map the UltraTreeNode.CheckedState
                // to ToggleState instead of only returning ToggleState.On only if
                // UltraTreeNode.CheckedState is CheckState.Checked.
                //
                
                UltraTreeNode node = this.Node;
                // Every CheckState is mapped, including Indeterminate, instead of reporting On
                // only for Checked.
                return TreeUtils.GetToggleState(node.CheckedState);
            }
		}

				#endregion // IToggleProvider Members

					#endregion //Pattern Provider Methods

				#endregion //Overrides

			#endregion //Methods
		}

		#endregion //UiaProviderStub

		#region ColumnHeaderAreaUiaProviderStub

		// Derived from FragmentUIAProviderStub and implemented IScrollItemProvider.
		// 
        internal class ColumnHeaderAreaUiaProviderStub : FragmentUIAProviderStub, IScrollItemProvider
		{
			#region Constructor

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="node"></param>
			internal ColumnHeaderAreaUiaProviderStub(UltraTreeNode node)
				: base(node)
			{
			}

	

			#endregion //Constructor

			#region Properties

				#region Private/Internal

					#region Node

		/// <summary>
		/// Returns the associated node.
		/// </summary>
		public UltraTreeNode Node
		{
			get { return this.Context as UltraTreeNode; }
		}

					#endregion //Node

					#region GetColumnHeaderAreaUIElement

		private ColumnHeaderAreaUIElement GetColumnHeaderAreaUIElement()
		{
			UltraTreeNode node = this.Node;
			UIElement nodeElem = node.UIElement;
			// The header area element is searched for only when the node displays a header area
			// and currently has a UI element.
			if ( null != nodeElem && node.DisplaysHeaderArea )
			{
				NodeClientAreaUIElement nodeClientAreaElem = nodeElem.GetAncestor( typeof( NodeClientAreaUIElement ) ) as NodeClientAreaUIElement;
				if ( null != nodeClientAreaElem )
				{
					// The search is filtered by this node, so the header area found belongs to
					// this node and not to another node under the same client area.
					return nodeClientAreaElem.GetDescendant( typeof( ColumnHeaderAreaUIElement ), node ) as ColumnHeaderAreaUIElement;
				}
			}

			return null;
		}

					#endregion //GetColumnHeaderAreaUIElement

					#region GetFirstChildRowLayout

		private IRawElementProviderFragment GetFirstChildRowLayout()
		{
			FragmentUIAProviderStub layoutItemUiaProviderStub = this.GetRelatedLayoutItemUiaProviderStub( null, true );
			if ( null != layoutItemUiaProviderStub )
				return layoutItemUiaProviderStub.Provider;

			return null;
		}

					#endregion //GetFirstChildRowLayout

					#region GetLastChildRowLayout

		private IRawElementProviderFragment GetLastChildRowLayout()
		{
			FragmentUIAProviderStub layoutItemUiaProviderStub = this.GetRelatedLayoutItemUiaProviderStub( null, false );
			if ( null != layoutItemUiaProviderStub )
				return layoutItemUiaProviderStub.Provider;

			return null;
		}

					#endregion //GetLastChildRowLayout

					#region GetHeaderUiaProviderStub

		private FragmentUIAProviderStub GetHeaderUiaProviderStub( UltraTreeNodeColumn ultraTreeNodeColumn, bool createIfNeeded )
		{
			return this.Node.GetHeaderUiaProviderStub( ultraTreeNodeColumn, createIfNeeded );
		}

					#endregion //GetHeaderUiaProviderStub

					#region GetLayoutItem
		
		private ILayoutItem GetLayoutItem( FragmentUIAProviderStub layoutItemUiaProviderStub )
		{
			// Only cell header stubs map to a layout item. Any other stub yields null, which ends
			// navigation.
			UltraTreeNodeCell.CellHeaderUiaProviderStub headerLayoutItemUiaProviderStub = layoutItemUiaProviderStub as UltraTreeNodeCell.CellHeaderUiaProviderStub;
			if ( null != headerLayoutItemUiaProviderStub )
				return headerLayoutItemUiaProviderStub.GetLayoutItem( );

			return null;
		}

					#endregion //GetLayoutItem

					#region GetLayoutItemUiaProviderStub

		// Added an overload that takes in createIfNeeded parameter. Implemented
		// that overload. Before we were not passing in the createIfNeeded flag.
		// 
		internal FragmentUIAProviderStub GetLayoutItemUiaProviderStub( ILayoutItem layoutItem )
		{
			// This overload always asks for the stub to be created if it does not exist yet.
			return this.GetLayoutItemUiaProviderStub( layoutItem, true );
		}
		
		

		internal FragmentUIAProviderStub GetLayoutItemUiaProviderStub( ILayoutItem layoutItem, bool createIfNeeded )
		{
			// Only header layout items have a provider stub. Other layout items are not exposed to
			// UI Automation.
			HeaderLayoutItem headerLayoutItem = layoutItem as HeaderLayoutItem;
			if ( null != headerLayoutItem )
				return this.GetHeaderUiaProviderStub( headerLayoutItem.OwningColumn, createIfNeeded );

			return null;
		}

					#endregion //GetLayoutItemUiaProviderStub

					#region GetRelatedLayoutItemUiaProviderStub
		
		private FragmentUIAProviderStub GetRelatedLayoutItemUiaProviderStub( FragmentUIAProviderStub layoutItemUiaProviderStub, bool forward )
		{
			UltraTreeNode node = this.Node;
			ColumnSetLayoutManager columnSetLayoutManager = node.DisplayColumnSetResolved.LayoutManager;

			GridBagLayoutManager layoutManager = columnSetLayoutManager.HeaderAreaLayoutManager;

			// A missing layout manager, or one with no items, means the header area has no
			// children.
			if ( null == layoutManager || 0 == layoutManager.LayoutItems.Count )
				return null;

			int overAllStart;
			// This is the stop value that lies one step past the last valid index in the chosen
			// direction: Count going forward, -1 going back.
			int stopIndex = forward ? layoutManager.LayoutItems.Count : -1;
			int i, increment = forward ? 1 : -1;

			if ( null != layoutItemUiaProviderStub )
			{
				ILayoutItem item = this.GetLayoutItem( layoutItemUiaProviderStub );
				overAllStart = layoutManager.LayoutItems.IndexOf( item );

				// A stub whose layout item is not in this header area has no sibling here.
				if ( -1 == overAllStart )
					return null;
			}
			else
				overAllStart = forward ? -1 : layoutManager.LayoutItems.Count;


			// The start index is first moved one step past the given item. With no item, the start
			// is -1 going forward or Count going back, so the scan begins at 0 or Count-1. For
			// example, an item at index 2 going forward starts the scan at 3.
			for ( i = overAllStart = overAllStart + increment; i != stopIndex; i += increment )
			{
				ILayoutItem item = layoutManager.LayoutItems[i];

				// Hidden layout items are skipped, so navigation only reaches visible headers. If
				// none remain, the result is null.
				if ( item.IsVisible )
					return this.GetLayoutItemUiaProviderStub( item );
			}

			return null;
		}

					#endregion //GetRelatedLayoutItemUiaProviderStub

					#region NavigateChildrenRowLayout

		private IRawElementProviderFragment NavigateChildrenRowLayout( FragmentUIAProviderStub childStub, bool forward )
		{
			FragmentUIAProviderStub layoutItemUiaProviderStub = childStub;

					// A child that maps to no layout item has no siblings in the header area, so
					// navigation returns null.
					ILayoutItem item = this.GetLayoutItem( layoutItemUiaProviderStub );

					if ( null != item )
					{
						FragmentUIAProviderStub nextLayoutItemUiaProviderStub = this.GetRelatedLayoutItemUiaProviderStub( layoutItemUiaProviderStub, forward );

						if ( null != nextLayoutItemUiaProviderStub )
							return nextLayoutItemUiaProviderStub.Provider;

						return null; 
					}

			return null;
		}

					#endregion //NavigateChildrenRowLayout

				#endregion //Private/Internal

			#endregion //Properties

			#region Methods

				#region Overrides

					#region CreateAutomationId

		/// <summary>
		/// Used to create the <see cref="FragmentUIAProviderStub.AutomationId"/>.
		/// </summary>
		/// <returns></returns>
		protected override string CreateAutomationId()
		{
			// The id is the same for every node's header area. It is only unique together with the
			// parent node's provider.
			return "Column Header Area";
		}

					#endregion //CreateAutomationId

					#region GetBoundingRectangle

		/// <summary>
		/// Returns the XYWH coordinates relative to the screen 
		/// of the associated UI element
		/// </summary>
		/// <returns></returns>
		public override Rectangle GetBoundingRectangle()
		{
            ColumnHeaderAreaUIElement columnHeaderAreaElem = this.GetColumnHeaderAreaUIElement( );
			if ( null != columnHeaderAreaElem )
			{
                Control control = columnHeaderAreaElem.Control;
                // A control that is disposed or disposing cannot map to screen coordinates, so an
                // empty rectangle is returned instead.
                if ( null != control && !control.Disposing && !control.IsDisposed )
                {
				    return control.RectangleToScreen( columnHeaderAreaElem.DrawingRect );
                }
			}

			return Rectangle.Empty;
		}

					#endregion //GetBoundingRectangle

					#region GetControlType

		/// <summary>
		/// Returns the automation control type of the corresponding UI element.
		/// </summary>
		/// <returns>The ControlType.Header value.</returns>
		public override ControlType GetControlType()
		{
			return ControlType.Header;
		}

					#endregion //GetControlType

					#region GetFirstChild

		/// <summary>
		/// Retrieves the first child element.
		/// </summary>
		/// <returns>The first child element of this element, or a null reference if no child element exists.</returns>
		/// <seealso cref="FragmentUIAProviderStub.GetFirstChild"/>
		//
		public override IRawElementProviderFragment GetFirstChild()
		{
			return this.GetFirstChildRowLayout();
		}

					#endregion //GetFirstChild

					#region GetLastChild

		/// <summary>
		/// Retrieves the last child.
		/// </summary>
		/// <returns>The last child element of this element, or a null reference (Nothing in Visual Basic) if no child element exists.</returns>
		/// <seealso cref="FragmentUIAProviderStub.GetLastChild"/>
		//
		public override IRawElementProviderFragment GetLastChild()
		{
			return this.GetLastChildRowLayout();
		}

					#endregion //GetLastChild

					#region GetFragmentRoot

		/// <summary>
		/// Gets the root element for the UltraTree
		/// </summary>
		/// <returns>An <see cref="IRawElementProviderFragmentRoot"/> or null</returns>
		public override IRawElementProviderFragmentRoot GetFragmentRoot()
		{
			UltraTree tree = this.Node.Control;

			return null != tree ? Infragistics.Win.UIAutomation.Utilities.GetFragmentRootFromUIElement(tree.UIElement) : null;
		}

					#endregion //GetFragmentRoot

					#region GetIsEnabled

		/// <summary>
		/// Returns whether or not the associated object is enabled.
		/// </summary>
        /// <returns>True</returns>
		protected override bool GetIsEnabled()
		{
			return true;
		}

					#endregion //GetIsEnabled

					#region GetIsKeyboardFocusable

		/// <summary>
		/// Returns whether or not the associated object
		/// is keyboard focusable
		/// </summary>
        /// <returns>False</returns>
		protected override bool GetIsKeyboardFocusable()
		{
			return false;
		}

					#endregion //GetIsKeyboardFocusable

					#region GetMarshallingControl

		/// <summary>
		/// Returns the context control.
		/// </summary>
		/// <returns></returns>
		protected override Control GetMarshallingControl()
		{
			return this.Node.Control;			
		}
		
					#endregion //GetMarshallingControl

					#region GetParent

		/// <summary>
		/// Returns the Node's <see cref="IRawElementProviderFragment"/>.
		/// </summary>
		/// <returns></returns>
		public override IRawElementProviderFragment GetParent()
		{
			// The header area is always a child of its node's provider.
			return this.Node.GetUiaProviderStub().Provider;
		}

					#endregion //GetParent

					#region NavigateChildren

		/// <summary>
		/// Returns the next child element.
		/// </summary>
		/// <param name="childStub">The child stub to navigate from.</param>
		/// <param name="forward">The direction to navigate.</param>
		/// <returns>The next or previous sibling, depending on the navigation direction. Returns null if there is no next or previous sibling in the specified direction, or if this element has no parent.</returns>
		/// <seealso cref="FragmentUIAProviderStub.NavigateChildren"/>
		//
		public override IRawElementProviderFragment NavigateChildren(FragmentUIAProviderStub childStub, bool forward)
		{
			return this.NavigateChildrenRowLayout( childStub, forward );
		}

					#endregion //NavigateChildren

					#region Pattern Provider Methods
			#region IScrollItemProvider Members

		/// <summary>
		/// Scrolling brings the owning node into view, because the header area moves with it.
		/// </summary>
		void IScrollItemProvider.ScrollIntoView()
		{
			UltraTree tree = this.Node.Control;
			tree.ScrollNodeIntoView(this.Node, true);
		}
			#endregion //IScrollItemProvider Members
					#endregion //Pattern Provider Methods

				#endregion //Overrides


			#endregion //Methods
		}

		#endregion //ColumnHeaderAreaUiaProviderStub

        // Needed to derive from TypeConverter in order to disable auto-conversion of
        // strings to enums which is only needed for nodes under VS.NET.
        //
        /// <summary>
        /// Default Converter class for the UltraTreeNode.
        /// </summary>
        public sealed class UltraTreeNodeTypeConverter: TypeConverter
        {
            /// <summary>
            /// Returns whether this converter can convert the object to the specified type.
            /// </summary>
            public override bool CanConvertTo( ITypeDescriptorContext context ,
                Type destinationType)
            {
                // InstanceDescriptor is supported so that designers can emit code that creates
                // nodes.
                if ( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) )
                {   
                    return true;
                }

                return base.CanConvertTo( context, destinationType );
            }

            /// <summary>
            /// Converts the given value object to the specified type, using the specified context and culture information.
            /// </summary>
            public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
                object value, Type destinationType )
            {
                if ( null == destinationType )
                {
                    // A null destination type is rejected before any conversion is tried.
                    throw new ArgumentNullException(  Infragistics.Shared.SR.GetString("LE_ArgumentNullException_17") );
                }

                if ( destinationType == typeof( System.ComponentModel.Design.Serialization.InstanceDescriptor ) && value is UltraTreeNode )
                {
                    ConstructorInfo info = value.GetType().GetConstructor(new Type[0]);

                    if ( info != null )
                    {
                        // The descriptor uses the parameterless constructor and is marked not
                        // complete, so the serializer still writes the node's properties after
                        // construction.
                        return new System.ComponentModel.Design.Serialization.InstanceDescriptor( info, new Object[0], false);
                    }
                }

                return base.ConvertTo( context, culture, value, destinationType );
            }
        }

		#region NodeAccessibleObject Class
		/// <summary>
		/// Accessible object for node's
		/// </summary>
		public partial class NodeAccessibleObject : AccessibleObjectWrapper
		{
			private UltraTreeNode node;


			/// <summary>
			/// Constructor
			/// </summary>
			public NodeAccessibleObject( UltraTreeNode node )
			{
				// A null node is rejected here, so every member below can use the node without
				// checking it.
				if (null == node)
				{
					throw new ArgumentNullException("node");
				}

				this.node = node;
			}

			/// <summary>
			/// Returns the bounds of the associated Node
			/// </summary>
			public override Rectangle Bounds
			{
				get
				{
					UIElement element = this.node.UIElement;

					if ( null == element )
						return Rectangle.Empty;

					Control control = element.Control;
	
					if ( null == control )
						return Rectangle.Empty;

					// ClipRect is used, so the bounds cover only the visible part of the node.
					return control.RectangleToScreen( element.ClipRect );
				}
			}

			/// <summary>
			/// Returns the Action available on this node
			/// </summary>
			public override string DefaultAction
			{
				get
				{
					// The default action exists only when the node has child nodes. It names the
					// opposite of the current expanded state.
					if ( node.HasNodes && node.Nodes.Count > 0 )
						return node.Expanded ? Infragistics.Shared.SR.GetString("DefaultAction_Collapse") : Infragistics.Shared.SR.GetString("DefaultAction_Expand");

					return null;
				}
			}

			/// <summary>
			/// Returns the node description
			/// </summary>
			public override string Description
			{
				get
				{
					return null;
				}
			}


			/// <summary>
			/// Performs the default action
			/// </summary>
			public override void DoDefaultAction()
			{
				if ( node.HasNodes && node.Nodes.Count > 0 )
				{
					// This toggles expansion, matching the text given by DefaultAction.
					node.Expanded = !node.Expanded;
				}
			}

			/// <summary>
			/// Returns a child accessible object
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public override AccessibleObject GetChild(int index)
			{
				if ( !node.ShowColumnsResolved )
				{
					// Without columns, the only child is the editor at index 0, and only while
					// this node is active and editing.
					if ( 0 == index && node.IsActive && node.IsEditing )
						return this.node.EditorAccessibilityObject;

					return null;
				}

				UltraTreeColumnSet columnSet = this.node.DisplayColumnSetResolved;

				if ( null == columnSet )
					return null;

				// Indices at or past the visible column count have no cell.
				if ( index >= columnSet.VisibleColumns.Count )
					return null;

				UltraTreeNodeColumn column = columnSet.VisibleColumns[index];

				return node.Cells[column].AccessibilityObject;
			}

			/// <summary>
			/// Returns the number of child accessible objects
			/// </summary>
			/// <returns></returns>
			public override int GetChildCount()
			{
				if ( !this.node.ShowColumnsResolved )
					return 0;

				UltraTreeColumnSet columnSet = this.node.DisplayColumnSetResolved;

				// Without columns this is 0, even when GetChild returns the editor at index 0.
				return columnSet.VisibleColumns.Count;
			}

			/// <summary>
			/// Returns the focused accessible object
			/// </summary>
			/// <returns></returns>
			public override AccessibleObject GetFocused()
			{
				// Nothing is returned unless the node itself has focus. While editing, the
				// editor's focused object takes precedence.
				if ( 0 == ( AccessibleStates.Focused & this.State ) )
					return null;

				if ( this.node.IsEditing )
				{
					AccessibleObject retVal = this.node.EditorAccessibilityObject.GetFocused();

					if ( null != retVal )
						return retVal;
				}

				return this.AccessibleObject;
			}

			// 5/26/04
			// Added a GetMarshallingControl method to the AccessibleObjectWrapper.
			//
			// ----------------------------------------------------------------------
			/// <summary>
			/// Returns the owning control
			/// </summary>
			/// <returns></returns>
			protected override Control GetMarshallingControl( )
			{
				return node.Control;
			}

			// ----------------------------------------------------------------------

			/// <summary>
			/// Returns the selected accessible object
			/// </summary>
			/// <returns></returns>
			public override AccessibleObject GetSelected()
			{
				// The editor's selection is checked before the node's own Selected state, so an
				// editor selection is reported even when the node is not marked selected.
				if ( this.node.IsEditing )
				{
					AccessibleObject retVal = this.node.EditorAccessibilityObject.GetSelected();

					if ( null != retVal )
						return retVal;
				}

				if ( 0 == ( AccessibleStates.Selected & this.State ) )
					return null;

				return this.AccessibleObject;
			}

			/// <summary>
			/// Returns the node help
			/// </summary>
			public override string Help
			{
				get
				{
					return null;
				}
			}

			/// <summary>
			/// Returns the node name
			/// </summary>
			public override string Name
			{
				get
				{
					string name = base.Name;

					// An explicitly set name wins. An empty or null name falls back to the
					// rendered node text.
					if ( null != name && name.Length > 0 )
						return name;

					return this.node.TextToRender;
				}
				set
				{
					base.Name = value;
				}
			}
		}
	
		#endregion NodeAccessibleObject Class

		#region INTERNALONLY
		/// <summary>
		/// This is the minimum size of a node: 4 wide by 16 high.
		/// </summary>
		internal static readonly Size MINIMUM_SIZE = new Size(4, 16);
		#endregion INTERNALONLY
	}
}
