using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinDock
{
	/// <summary>
	/// The <see cref="WindowDockingArea"/> class represents an area that is docked within the 
	/// <see cref="Infragistics.Win.UltraWinDock.UltraDockManager"/>. This class is a control
	/// that is used internally to manage the display of <see cref="Infragistics.Win.UltraWinDock.DockableWindow DockableWindows"/>
	/// and <see cref="Infragistics.Win.UltraWinDock.TabGroupPane TabGroupPanes"/>.
	/// </summary>
	/// <remarks>
	/// <p class="note"><b>Note:</b> Objects of this type are created and added to a <see cref="Infragistics.Win.UltraWinDock.UltraDockManager"/>
	/// automatically when a <see cref="Infragistics.Win.UltraWinDock.DockableWindow"/> is added to 
	/// the <see cref="Infragistics.Win.UltraWinDock.UltraDockManager"/>'s <see cref="Infragistics.Win.UltraWinDock.DockAreaPaneCollection DockAreaPanes collection"/>
	/// via the <see cref="Infragistics.Win.UltraWinDock.DockableWindowsCollection.Add(Infragistics.Win.UltraWinDock.DockableWindow)">Add</see> method. 
	/// </p>
	/// </remarks>
    [Designer("Infragistics.Win.UltraWinDock.Design.WindowDockingAreaDesigner, Fensarix.Win.v16.3.Design, Version=16.3.20162.2182, Culture=neutral", typeof(IDesigner))]
    [ToolboxItem(false)]
    public class WindowDockingArea : DockControlBase, IDockingArea, IDockAreaContainer, IForwardMsg
	{
		#region Member Variables

		/// <summary>
		/// This element is created lazily in ControlUIElement, and setting the pane re-initializes
		/// it.
		/// </summary>
		private WindowDockingAreaUIElement controlElement;

		private DockAreaPane pane;

		private string dockAreaId;

		/// <summary>
		/// While this is true, resize notifications raised during handle creation do not write a
		/// size back to the pane.
		/// </summary>
		private bool creatingHandle;

		/// <summary>
		/// This stays true while this control sets its own size from the pane, so that OnResize
		/// does not copy the size back into the pane.
		/// </summary>
		private bool adjustingSize;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="WindowDockingArea"/> class,
		/// and configures the control to properly handle control painting operations.
		/// </summary>
		public WindowDockingArea() : base()
		{
			// The fixed-size styles keep Windows Forms from rescaling this control's width and
			// height automatically. Size is driven only by the pane.
			this.SetStyle( ControlStyles.FixedHeight, true );
			this.SetStyle( ControlStyles.FixedWidth, true );
			this.UpdateStyles();

		}
		#endregion //Constructor	
		
		#region Base Class Overrides

		#region WndProc
		/// <summary>
		/// Processes Windows messages. 
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{            
			base.WndProc( ref m );            

			// Forwarding runs after the base class has processed the message, so whatever receives
			// it sees the control's state after the update.
			this.ForwardMsg( ref m );            
		}
		#endregion //WndProc

        #region ValidateChildren
        /// <summary>
        /// Do not call this method. Internal implementation.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool ValidateChildren()
        {
            // The dock manager is told before and after validation, and the finally block makes
            // sure the end notice is sent even if validation throws.
            UltraDockManager dockManager = this.DockManager;

            if (dockManager != null)
                dockManager.NotifyValidateChildren(true);

            try
            {
                return base.ValidateChildren();
            }
            finally
            {
                if (dockManager != null)
                    dockManager.NotifyValidateChildren(false);
            }
        }
        #endregion ValidateChildren

        #region ValidateChildren(ValidationConstraints validationConstraints)
        /// <summary>
        /// Do not call this method. Internal implementation.
        /// </summary>
        /// <param name="validationConstraints"></param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool ValidateChildren(ValidationConstraints validationConstraints)
        {
            UltraDockManager dockManager = this.DockManager;

            if (dockManager != null)
                dockManager.NotifyValidateChildren(true);

            try
            {
                return base.ValidateChildren(validationConstraints);
            }
            finally
            {
                if (dockManager != null)
                    dockManager.NotifyValidateChildren(false);
            }
        }
        #endregion ValidateChildren

        #endregion //Base Class Overrides

        #region IForwardMsg Members
        /// <summary>
        /// Determines whether the messages will continue to be forwarded
        /// </summary>
        public bool ByPassMsg { get; set; }
        #endregion

        #region Properties

        #region Public Properties

        #region DisplayRectangle
        /// <summary>
		/// Returns the rectangle representing the remaining area available for any additional controls to be embedded 
		/// within this area.
		/// </summary>
		/// <value>A rectangle representing the remaining area.</value>
		public override System.Drawing.Rectangle DisplayRectangle
		{

			get
			{ 
				// The splitter bar sits on the edge that faces the interior of the form. For a
				// Right dock this is the left edge, so X is moved by the splitter width and the
				// width is then reduced as it is for Left.
				System.Drawing.Rectangle rc = base.DisplayRectangle;
				DockAreaPane pane = this.DockAreaPane;
				if (pane != null && pane.Manager != null )
				{											
					UltraDockManager manager = pane.Manager;
					int splitterWidth = manager.SplitterBarWidthResolved;

					switch ( this.Dock )
					{
						case DockStyle.Left:
							rc.Width -= splitterWidth;
							break;
						case DockStyle.Right:
							rc.X += splitterWidth;
							goto case DockStyle.Left;
						case DockStyle.Top:
							rc.Height -= splitterWidth;
							break;
						case DockStyle.Bottom:
							rc.Y += splitterWidth;
							goto case DockStyle.Top;
					}
				}

				return rc;
			}
		}
		#endregion //DisplayRectangle

		#region Pane
		/// <summary>
		/// Returns the object containing the DockableWindows that window area manages.
		/// </summary>
		[LocalizedDescription("LD_WindowDockingArea_P_Pane")]
		[LocalizedCategory("LC_Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DockAreaPane Pane
		{
			get{ return this.DockAreaPane; }
		}
		#endregion //Pane

		#endregion // Public Properties

		#region Internal Properties

		#region DockAreaPaneId
		internal string DockAreaPaneId
		{
			get { return this.dockAreaId; }
			set { this.dockAreaId = value; }
		}
		#endregion //DockAreaPaneId

		#region DockAreaPane
		internal DockAreaPane DockAreaPane
		{
			get
			{
				return this.pane;
			}
			set
			{
				// Reassigning the same pane changes nothing, so events are not subscribed twice.
				if ( value == this.pane )
					return;

				// The handler is moved from the old pane to the new one, so the old pane no longer
				// calls into this control.
				if ( null != this.pane )
					this.pane.SubObjectPropChanged -= new PropChangeEventHandler( this.SubObjectPropChangeHandler );

				this.pane = value;

				if ( null == value )
					this.dockAreaId = null;
				else
					this.dockAreaId = this.pane.InternalIdString;

				if ( null != this.Pane )
				{
					this.Pane.SubObjectPropChanged += new PropChangeEventHandler( this.SubObjectPropChangeHandler );

					if ( this.Pane.Manager != null && Utilities.GetParent( this ) != null )
					{
						Size newSize = this.Pane.Size;

						// Outside initialization, a newly docked area is limited to three quarters
						// of the inner dock area along its docking axis. With an 800-wide inner
						// area, a left-docked pane asks for at most 600.
						if ( value.Manager.InitializingComponent == false && value.Manager.IsInitializing == false )
						{
							Rectangle bounds;

							switch ( value.DockedLocation )
							{
								case DockedLocation.DockedLeft:
								case DockedLocation.DockedRight:
									bounds = value.Manager.InnerDockAreaBounds;

									if ( bounds.IsEmpty == false )
										newSize.Width = (int)Math.Min( newSize.Width, bounds.Width * 0.75 );
									break;
								case DockedLocation.DockedTop:
								case DockedLocation.DockedBottom:
									bounds = value.Manager.InnerDockAreaBounds;

									if ( bounds.IsEmpty == false )
										newSize.Height = (int)Math.Min( newSize.Height, bounds.Height * 0.75 );
									break;
							}
						}

						// Dock must be set before sizing, because GetPaneDisplaySize picks the
						// dimension from Dock.
						this.Dock = Infragistics.Win.UltraWinDock.DockAreaPane.DockedLocationToDockStyle( this.Pane.DockedLocation );

						this.GetPaneDisplaySize( newSize, false );

						// For panes that are not docked, the pane's size is updated from the
						// control's actual size.
						if ( this.Pane.DockedState != DockedState.Docked &&
							this.Pane.Manager.IsHostLayoutSuspended == false )
							this.Pane.Size = this.Size;
					}
					else
					{
						this.Dock = Infragistics.Win.UltraWinDock.DockAreaPane.DockedLocationToDockStyle( this.Pane.DockedLocation );
					}
				}

				if ( null != this.controlElement )
					this.controlElement.Initialize( this.pane );

				// This reads DockManager without a null check, so an owning manager must exist
				// whenever the pane is assigned.
				this.Visible = this.DockManager.IsWindowDockingAreaVisible( this );
				this.Enabled = this.DockManager.Enabled;
			}
		}
		#endregion //DockAreaPane

		#region ControlUIElement
		/// <summary>
		/// Returns the main element of the control.
		/// </summary>
		protected override Infragistics.Win.ControlUIElementBase ControlUIElement
		{
			get
			{
				// No element is handed out during teardown, so painting cannot rebuild one on a
				// dying manager.
				if ( this.Disposing || null == this.DockManager || this.DockManager.IsUnhooking )
					return null;

				if ( null == this.controlElement && null != this.Owner )
				{
					this.controlElement = new WindowDockingAreaUIElement( this, this.Owner as UltraDockManager );
					this.controlElement.Initialize( this.DockAreaPane );
				}

				return this.controlElement;
			}
		}
		#endregion //ControlUIElement

		#region HasControlUIElement
		/// <summary>
		/// Indicates whether the main element of the control has been created.
		/// </summary>
		protected internal override bool HasControlUIElement
		{
			get { return null != this.controlElement && null != this.ControlUIElement; }
		}
		#endregion //HasControlUIElement

		#endregion //Internal Properties

		#region Private Properties
			
		#region DockManager
		private UltraDockManager DockManager
		{
			get{ return this.Owner as UltraDockManager; }
		}
		#endregion //DockManager
		#endregion //Private Properties
			
		#endregion //Properties	
	
		#region Methods

		#region Private Methods

		#region AddSplitterSize
		/// <summary>
		/// Adds the splitter width to the dimension that matches Dock. Fill and None leave the size
		/// unchanged.
		/// </summary>
		private System.Drawing.Size AddSplitterSize(System.Drawing.Size size)
		{
			if (this.DockManager == null)
				return size;

			switch (this.Dock)
			{
				case DockStyle.Top:
				case DockStyle.Bottom:
                    size.Height += this.Pane.Manager.SplitterBarWidthResolved;
                    break;
				case DockStyle.Left:
				case DockStyle.Right:
					size.Width += this.Pane.Manager.SplitterBarWidthResolved;
                    break;
			}			
			return size;
		}
		#endregion //AddSplitterSize

		#region RemoveSplitterSize
		private System.Drawing.Size RemoveSplitterSize(System.Drawing.Size size)
		{
			if (this.DockManager == null)
				return size;

			switch (this.Dock)
			{
				case DockStyle.Top:
				case DockStyle.Bottom:
					size.Height -= DockManager.SplitterBarWidthResolved;
					break;
				case DockStyle.Left:
				case DockStyle.Right:
					size.Width -= DockManager.SplitterBarWidthResolved;
					break;
			}			
			return size;
		}
		#endregion //RemoveSplitterSize

		#region GetPaneDisplaySize
		/// <summary>
		/// Despite the name, this pushes a pane size onto the control. When honorSplitterWidth is
		/// true and the manager needs a splitter for this pane, the splitter width is added along
		/// the docking axis. With a 200-wide pane and a 4-pixel splitter, a Left dock ends up 204
		/// wide.
		/// </summary>
		private void GetPaneDisplaySize( System.Drawing.Size newSize, bool honorSplitterWidth )
		{
			if ( null == this.Pane )
				return;

			if ( this.DockManager == null || this.DockManager.IsDisposing )
				return;

			// The flag is set around the resizes, so the resulting OnResize calls do not write the
			// size back to the pane.
			this.adjustingSize = true;

			switch ( this.Dock )
			{
				case DockStyle.Left:
				case DockStyle.Right:
					if ( honorSplitterWidth && this.DockManager.IsSplitterBarRequired( this.Pane ) )
						this.Width = newSize.Width + this.Pane.Manager.SplitterBarWidthResolved;
					else
						this.Width = newSize.Width;
					break;
				case DockStyle.Top:
				case DockStyle.Bottom:
					if ( honorSplitterWidth && this.DockManager.IsSplitterBarRequired( this.Pane ) )
						this.Height = newSize.Height + this.Pane.Manager.SplitterBarWidthResolved;
					else
						this.Height = newSize.Height;
					break;
				case DockStyle.None:
					this.ClientSize = newSize;
					break;
			}

			this.adjustingSize = false;
		}
		#endregion //GetPaneDisplaySize

		#region SetPaneDisplaySize
        /// <summary>
        /// Copies the control's current size to the pane, minus the splitter along the docking
        /// axis. The early returns cover handle creation, unhooking, panes that are not yet
        /// initialized and the manager resuming its layout.
        /// </summary>
        private void SetPaneDisplaySize()
		{
			if ( this.creatingHandle )
				return;

			if ( null == this.pane )
				return;

            // Don't synch up if the DockArea is being removed from the DockManager.
            //
            if ((this.DockManager!=null) && this.DockManager.IsUnhooking)
                return;

			// if this objects pane is still initializing, then
			// the inner objects won't be initialized, so we
			// cannot set this objects size yet.
			if ( !this.DockAreaPane.IsInitialized )
                return;

			// if the dockmanager is in the middle of resuming the layout, don't update the sizes of the windows
			if ( this.DockManager.IsResumingLayout && 
				 !this.DockManager.IsRemovingUnreferencedDockAreas )
				return;

            // The splitter width is taken off here only when a splitter is required, as in
            // GetPaneDisplaySize.
            Size paneSize = this.Size;

			if ( null != this.DockManager && this.DockManager.IsSplitterBarRequired( this.pane ) )
			{
				switch ( this.Dock )
				{
					case DockStyle.Top:
					case DockStyle.Bottom:
						paneSize.Height -= this.DockManager.SplitterBarWidthResolved;
						break;
					case DockStyle.Left:
					case DockStyle.Right:
						paneSize.Width -= this.DockManager.SplitterBarWidthResolved;
						break;
				}
			}

            this.pane.Size = paneSize;
		}

		// Used by other classes in this assembly.
		internal void SynchronizePaneDisplaySize()
		{
			this.SetPaneDisplaySize();
		}
		#endregion //SetPaneDisplaySize

		#endregion //Private Methods

		#region Protected Methods

		#region OnResize
		/// <summary>
		/// Called when the docking area has been resized.
		/// </summary>
		/// <param name="e">Event args</param>
		/// <remarks>
		/// <p class="body">If overridden, the OnResize method raises the Resize event.</p>
		/// <p class="body">Notes to Inheritors: When overriding OnResize in a derived class, be sure to call the
		/// base class's OnResize method.</p>
		/// </remarks>
		protected override void OnResize(System.EventArgs e)
		{
			// Don't attempt to set the pane's size if we are adjusting it here.
			//
			if (!this.adjustingSize)
			{
                bool isWindowMinimized = false;

                try
                {
                    UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);

                    if (Infragistics.Win.Utilities.CanAssert)
                        perm.Assert();

                    // The assertion is reverted right after FindForm, so it covers only that call.
                    Form form = this.FindForm();

                    System.Security.CodeAccessPermission.RevertAssert();

                    // Store if the form is minimized in a local variable since we can't tell if the form
                    // is minimized after we call SetPaneDisplaySize, since that method will resize it.
                    if (form != null && form.WindowState == FormWindowState.Minimized)
                        isWindowMinimized = true;
                }
                catch { }

                // Don't process resize events when the form is minimized.
                if ((this.DockManager != null) && (this.DockManager.InitializingComponent == false) && (isWindowMinimized == false))           
                    this.SetPaneDisplaySize();                    
			}			
            
			// The base handler runs last, so Resize listeners see the pane size after it has been
			// synchronized.
			base.OnResize(e);

		}
		#endregion //OnResize
		
		#region OnSubObjectPropChanged

		/// <summary>
		/// This method is invoked when a sub object's property has changed.
		/// </summary>
		/// <param name="propChange"></param>
		protected override void OnSubObjectPropChanged(Infragistics.Shared.PropChangeInfo propChange)
		{
            // Verify if there is any child dock area(s) visible even if it's empty
            this.DockManager.SetControlVisibility( this, this.DockManager.IsWindowDockingAreaVisible( this ) );
            // Any sub-object change re-evaluates visibility and enabled state. This reads
            // DockManager without a null check, so an owner must exist.
            this.Enabled = this.DockManager.Enabled;            
        }

		#endregion // OnSubObjectPropChanged

		#region OnPaint
		/// <summary>
		/// Called when the control is painted.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			// Showing a control within the docking area can cause circular pushes in the
			// layout engine, so the layout is suspended while painting so the controls
			// are not positioned until the paint is done.
			this.SuspendLayout();

			// Paint is wrapped in Suspend and ResumeLayout, so layout runs once, after painting
			// has finished.
			base.OnPaint( pe );

			this.ResumeLayout();
		}
		#endregion //OnPaint

		#region OnParentVisibleChanged

		/// <summary>
		/// Called when the <see cref="Visible"/> becomes visible or invisible.
		/// </summary>
		protected override void OnParentVisibleChanged(EventArgs e)
		{
            base.OnParentVisibleChanged( e );

			if ( this.DesignMode && this.DockManager != null )
			{
				this.Visible = DockManager.IsWindowDockingAreaVisible( this );
				this.Enabled = DockManager.Enabled; 
			}
		}
		#endregion //OnParentVisibleChanged

        #region CreateHandle

        /// <summary>
        /// Overridden. Invoked when the control is being created.
        /// </summary>
        protected override void CreateHandle()
        {
            this.creatingHandle = true;
            try
            {
                base.CreateHandle();
            }
            finally
            {
                this.creatingHandle = false;
            }
        }

        #endregion //CreateHandle
        
        #endregion // Protected Methods
        
        #endregion //Methods

		#region IDockingArea Members
		int IDockingArea.PriorityLevel
		{
			get
			{ 
				// Areas that come earlier in the DockAreas collection get a higher priority. Index
				// 0 gives 100 and index 3 gives 97. An area with no pane or no manager stays at
				// 100.
				int rank = 100;

				if ( this.DockAreaPane != null && this.DockManager != null )
					rank -= this.DockManager.DockAreas.IndexOf( this.DockAreaPane );

				return rank;
			}
		}
		#endregion

        #region IDockAreaContainer Members

        void IDockAreaContainer.UpdateSize(Size newSize)
        {
            // The splitter is left out while the manager is initializing its component, because
            // the serialized sizes are used as they are.
            this.GetPaneDisplaySize( newSize, !this.DockManager.InitializingComponent );
        }

        DockAreaPane IDockAreaContainer.DockAreaPane
        {
            get { return this.DockAreaPane; }
        }

        Control IDockAreaContainer.Host
        {
            get { return this; }
        }

        Infragistics.Win.UltraWinDock.UltraDockManager IDockAreaContainer.Manager
        {
            get { return this.Owner as UltraDockManager; }
        }

        #endregion
    }
}
