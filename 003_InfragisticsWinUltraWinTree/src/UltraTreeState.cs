using System;

namespace Infragistics.Win.UltraWinTree
{
	/// <summary>
	/// Enumerated value that indicates the state of a tree control object.
	/// </summary>
	/// <remarks>
	/// <p class="body">This enumeration has a <see cref="System.FlagsAttribute"/> attribute that allows a bitwise combination of its member values.</p>
	/// <p class="body">The state of UltraTree object is platform independent.</p>
	/// </remarks>
	[System.FlagsAttribute]
	public enum UltraTreeState
	{
		/// <summary>
		/// (Not applicable to nodes) Indicates that the tree is in edit mode.
		/// </summary>
		InEdit = 0x1,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is a checkbox.
		/// </summary>
		IsCheckbox = 0x2,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is the first node in the tree.
		/// </summary>
		NodeFirst = 0x4,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is the last node in the tree.
		/// </summary>
		NodeLast = 0x8,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is a child node.
		/// </summary>
		NodeChild = 0x10,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is expandable.
		/// </summary>
		NodeExpandable = 0x20,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is expanded.
		/// </summary>
		NodeExpanded = 0x40,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is not expandable.  If there are child nodes, they will not be visible.
		/// </summary>
		NodeNotExpandable = 0x80,

		/// <summary>
		/// (Only applies to nodes) Indicates that node has children.
		/// </summary>
		NodeHasChildren = 0x100,

		/// <summary>
		/// (Only applies to nodes) Indicates that node is an option button.
		/// </summary>
		IsOptionButton = 0x200,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the selected cell(s)
		/// can be cut.
		/// </summary>
		AllowCut = 0x400,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the selected cell(s)
		/// can be copied.
		/// </summary>
		AllowCopy = 0x800,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the contents of the
		/// clipboard can be pasted.
		/// </summary>
		AllowPaste = 0x1000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that there is an active cell.
		/// </summary>
		ActiveCell = 0x2000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that a cell is in edit mode.
		/// </summary>
		CellInEditMode = 0x4000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the active cell 
		/// is shown in the first visible column.
		/// </summary>
		FirstCellActive = 0x8000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the active cell 
		/// is shown in the last visible column.
		/// </summary>
		LastCellActive = 0x10000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the active node has changes pending to be commited.
		/// </summary>
		HasNodeChangesPending = 0x20000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the node which is displayed (isn't hidden) before the 
		/// active cell is in cell mode and has cells associated with it
		/// </summary>
		PreviousNodeDisplaysCells = 0x40000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the node which is displayed (isn't hidden) after the 
		/// active cell is in cell mode and has cells associated with it
		/// </summary>
		NextNodeDisplaysCells = 0x80000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the active cell is on the logical last visible row
		/// </summary>
		ActiveCellIsOnLastLogicalRow = 0x100000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the active cell is on the logical first visible row
		/// </summary>
		ActiveCellIsOnFirstLogicalRow = 0x200000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the active cell is on the logical first visible column
		/// </summary>
		ActiveCellIsInFirstLogicalColumn = 0x400000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the active cell is on the logical last visible column
		/// </summary>
		ActiveCellIsInLastLogicalColumn = 0x800000,

		/// <summary>
		/// (Only applicable to nodes) Indicates that the node is the first visible node inside the active row
		/// </summary>
		FirstNodeActive = 0x1000000,

		/// <summary>
		/// (Only applicable to nodes) Indicates that the node is the last visible node inside the active row
		/// </summary>
		LastNodeActive = 0x2000000,

		/// <summary>
		/// (Not applicable to nodes) If the tab key will move focus off of the active cell and move the cursor to the next cell
		/// </summary>
		TabKeyNavigatesToNextCell = 0x4000000,

		/// <summary>
		/// (Not applicable to nodes) If the tab key will move focus off of the control to the next control in the tab order
		/// </summary>
		TabKeyNavigatesToNextControl = 0x8000000,

		/// <summary>
		/// (Only applicable to nodes) Indicates that the active node has cells
		/// </summary>
		ActiveNodeDisplaysCells = 0x10000000,

		/// <summary>
		/// (Not applicable to nodes) Indicates that the focus rect should not be drawn
		/// </summary>
		NoFocusRect = 0x20000000,
	}

}
