/*
 * Runs the drop-down for a quick access toolbar's customize tool. Before opening, it calls the
 * tool's tooltip methods, gives mouse capture to the tool's owner and clears the active tool. It
 * then builds a popup control with a fixed computed size that cannot be resized. The menu opens
 * only when it has visible items, shows no images but shows an add/remove check column, and
 * resolves its appearance from the QatCustomizeMenu style role. When the popup closes, the tool's
 * UI element is invalidated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars.OM;
using Infragistics.Shared;
using Infragistics.Win.AppStyling;

namespace Infragistics.Win.UltraWinToolbars
{
	#region QatCustomizeMenuAgent
	/// <summary>
	/// Class that isolates the 'Customize' popup management logic.
	/// </summary>
	internal class QatCustomizeMenuAgent : PopupToolAgentBase
	{
		#region Private Members

		private QatCustomizeMenuTool customizeTool;

		#endregion Private Members

		#region Methods

		internal QatCustomizeMenuAgent( QatCustomizeMenuTool customizeTool )
			: base( customizeTool )
		{
			this.customizeTool = customizeTool;
		}

		protected internal override void BeforeDropDown( ref bool cancel )
		{
			this.customizeTool.MouseHoverToolTip(  );
			this.customizeTool.HideToolTip(  );

			UltraToolbarsManager tbsManager = this.ToolbarsManager;

			// Capture and the cleared active tool are set before base.BeforeDropDown runs, so the
			// base logic sees this state.
			tbsManager.ToolOwnerWithCapture = this.customizeTool.Owner;
			tbsManager.InternalSetActiveTool( null, false, true );

			base.BeforeDropDown( ref cancel );
		}

		protected internal override bool CanResize
		{
			get { return false; }
		}

		protected internal override PopupControlBase GetPopupControl()
		{
			QatCustomizeMenuControl control = QatCustomizeMenuControl.Create( this );
			// The size is calculated once, when the control is created; because CanResize is
			// false, the user cannot change it afterwards.
			control.Size = this.CalculateRequiredDropDownSize(  );
			return control;
		}

		/// <summary>
		/// Indicates whether the items that are not recently used
		/// should be hidden. Relevant only for derived classes
		/// </summary>
		protected internal override bool HideNonRecentlyUsedItems
		{
			get
			{
				return false;
			}
		}

		protected internal override bool OkToDropDown
		{
			// With zero visible menu items this returns false, so an empty customize menu is not
			// dropped down.
			get { return this.VisibleMenuItemCount != 0; }
		}

		protected override bool ShowSupplementalDropShadows
		{
			get { return false; }
		}

		/// <summary>
		/// Raised when the popup control is closed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected internal override void OnPopupClosed( object sender, EventArgs e )
		{
			// Invalidating makes the tool's element repaint after the popup is gone; nothing
			// happens when the tool or its element is null.
			UIElement uiElement = this.customizeTool != null ? this.customizeTool.UIElement : null;

			if ( uiElement != null )
				uiElement.Invalidate();

			base.OnPopupClosed( sender, e );
		}

		#endregion Methods

		#region Appearance and Role

		internal override UIRole UIRole
		{
			get
			{
				UltraToolbarsManager manager = this.ToolbarsManager;

				// Returns null when there is no toolbars manager.
				return null == manager ? null : StyleUtils.GetRole( manager, StyleUtils.Role.QatCustomizeMenu );
			}
		}

		protected internal override void ResolveMenuAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps, object context )
		{
			// A null tool is passed, so the appearance is resolved from the popup role rather than
			// from any tool.
			this.ToolbarsManager.ResolvePopupAppearance( (ToolBase)null, this.UIRole, ref appearance, ref requestedProps );
		}

		#endregion Appearance and Role

		#region ShouldShowImages

		protected internal override bool ShouldShowImages( object context )
		{
			return false;
		}

		#endregion ShouldShowImages

		#region ShouldShowAddRemoveCheckColumn

		protected internal override bool ShouldShowAddRemoveCheckColumn( object context )
		{
			return true;
		}

		#endregion ShouldShowAddRemoveCheckColumn
	}

	#endregion QatCustomizeMenuAgent
}
