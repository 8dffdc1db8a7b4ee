namespace NorleNo.Common.Base.Controls {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.IO;
  using System.Text;
  using System.Windows.Forms;

  /// <summary>
  /// The debugger shows the column count and top-level row count produced by ToString.
  /// </summary>
  [DebuggerDisplay("{ToString()}")]
  public abstract class CyTableViewBase : Control {
    /// <summary>
    /// Pixel tolerance for header border hits. HitTest also widens the column header band by it:
    /// with ColumnHeadersHeight 22, points with Y from 0 to 23 are tested against column header
    /// cells, so a bottom border can be grabbed slightly below the header.
    /// </summary>
    private const int BorderHitHalo = 2;
    private const int UNSET = 0;
    /// <summary>
    /// The plus and minus glyphs are loaded once and shared by every instance; DrawPlusMinus picks
    /// one by the row's Expanded flag, and Init takes the glyph size from the expanded image.
    /// </summary>
    private static readonly Image m_expandedImage       = MiroVikResources.ExpandedImage;
    private static readonly Image m_collapsedImage      = MiroVikResources.CollapsedImage;
    /// <summary>
    /// Glyph size; _getPlusMinusBounds shrinks it to fit the 19-pixel slot and the row height, so a
    /// larger glyph never spills past its row.
    /// </summary>
    private          Size         m_plusMinusSize;
    /// <summary>
    /// Horizontal offset per nesting level in pixels; m_spacing is computed from it once in Init.
    /// </summary>
    private          int          m_indent               = 19;
    private          bool         m_showRootShadow;
    private          Color        m_rootShadowColor      = SystemColors.GrayText;
    /// <summary>
    /// Gap in pixels between checkbox, image, error icon and cell content. Init sets it to the
    /// absolute difference of Indent and the image width; with the defaults 19 and 16 it is 3.
    /// </summary>
    private          int          m_spacing;
    private          bool         m_showCellToolTips     = true;
    private          bool         m_showLines            = true;
    private          bool         m_showRootLine         = true;
    private          bool         m_showPlusMinus        = true;
    private          bool         m_showRootPlusMinus    = true;
    private          Color        m_lineColor            = SystemColors.GrayText;
    private          DashStyle    m_lineStyle            = DashStyle.Dot;
    /// <summary>
    /// Milliseconds passed to the tooltip when a hover shows error or tooltip text; 60000 keeps the
    /// tip up for a minute.
    /// </summary>
    private          int          m_toolTipDuration      = 60000;
    private          CyToolTip    m_tooltip;
    /// <summary>
    /// Frozen panes: the client drawer covers the corner that never scrolls, the HFrozen drawer a
    /// left strip that scrolls only vertically, and the VFrozen drawer a top strip that scrolls
    /// only horizontally; UpdateFrozenControlSizes sizes them.
    /// </summary>
    private          CyTableViewBase.CyTableViewDrawer m_clientDrawer;
    private          CyTableViewBase.CyTableViewDrawer m_hFrozenDrawer;
    private          CyTableViewBase.CyTableViewDrawer m_vFrozenDrawer;
    /// <summary>
    /// The scrolling control that fills the table, owns the scrollbars and paints the scrolled
    /// content; its AutoScrollPosition is the scroll offset that every coordinate conversion reads.
    /// </summary>
    private          CyTableViewBase.CyTableViewWorld  m_worldControl;
    /// <summary>
    /// Content size from the last layout, kept even while scrollbars are off; GetPreferredSize
    /// returns it.
    /// </summary>
    private          Size         m_contentSize;
    /// <summary>
    /// Set only when UpdateCursor put up the hand cursor, so the table restores the default cursor
    /// only over a cursor it chose itself.
    /// </summary>
    private          bool         m_cursorWasSet;
    private          CyTableViewColumnCollection m_columns;
    private          CyTableViewRowCollection    m_rows;
    private          CyImageList  m_images;
    private          bool         m_showCellErrors       = true;
    private          bool         m_showRowErrors        = true;
    private          CyTableViewStyle m_defaultCellStyle;
    private          CyTableViewStyle m_alternatingRowCellStyle;
    /// <summary>
    /// Maps each displayed row to its position among visible rows without a collapsed ancestor.
    /// GetDisplayedRowIndex builds it lazily, and it is set to null to force a rebuild after rows
    /// are added, removed or sorted or change visibility.
    /// </summary>
    private          Dictionary<CyTableViewRow,int> m_rowDisplayIndexCache;
    /// <summary>
    /// True when any top-level row has children; refreshed in each layout pass and used to reserve
    /// the plus/minus slot and to draw lines and the root shadow.
    /// </summary>
    private          bool         m_rowsUseHierarchy;
    /// <summary>
    /// A plain flag, not a count: a single ResumeBoundsUpdates ends any number of earlier
    /// SuspendBoundsUpdates calls.
    /// </summary>
    private          bool         m_boundsUpdatesSuspened;
    /// <summary>
    /// Set when UpdateAllBounds is skipped during a suspension, so ResumeBoundsUpdates knows to run
    /// the deferred layout.
    /// </summary>
    private          bool         m_boundsDirty;
    private          bool         m_columnHeadersVisible = true;
    private          CyTableViewStyle             m_defaultColumnHeadersStyle;
    private          int          m_columnHeadersHeight  = 22;
    private          bool         m_rowHeadersVisible    = true;
    private          CyTableViewStyle             m_defaultRowHeadersStyle;
    private          int          m_rowHeadersWidth      = 41;
    private          CyTableViewTopLeftHeaderCell m_topLeftHeaderCell;
    /// <summary>
    /// Result of the latest hit test under the mouse. It is never null: Init seeds it with a None
    /// result so the first UpdateCurrentInfo can read the old cell, row and column.
    /// </summary>
    private          CyTableViewBase.CyHitTestInfo m_currentInfo;
    private          CyTableViewSizeMode          m_rowSizeMode;
    /// <summary>
    /// Started when the mouse enters a cell and restarted whenever the mouse moves out of
    /// m_hoverRect; its tick shows the cell's tooltip once and stops the countdown.
    /// </summary>
    private          Timer           m_hoverTimer;
    /// <summary>
    /// Area of the system hover size built at the last resting point; moving within it does not
    /// restart the hover countdown.
    /// </summary>
    private          CyRectangleF    m_hoverRect;
    private          bool            m_checkForHover        = true;
    /// <summary>
    /// Checkbox glyph size measured once in Init; rows without a checkbox get zero-sized boxes
    /// instead.
    /// </summary>
    private          Size            m_checkBoxSize;
    /// <summary>
    /// Hit test result at the last mouse press, cleared on mouse up or on entering with no button
    /// down; clicks and drags compare against it.
    /// </summary>
    private          CyTableViewBase.CyHitTestInfo m_mouseDownInfo;
    /// <summary>
    /// Drag threshold area around the last press; Empty means no drag can start. OnMouseMove raises
    /// ItemDrag once the mouse leaves it and then resets it.
    /// </summary>
    private          CyRectangleF    m_itemDragRect         = CyRectangleF.Empty;
    /// <summary>
    /// Factory for the placeholder row; while it is null the user cannot add rows.
    /// </summary>
    private          CyTableViewBase.CyPlaceholderRowCreatorDelegate m_placeholderRowCreator;
    /// <summary>
    /// Remembers that MarkAllInheritedStylesDirty was requested while bounds updates were
    /// suspended; the next UpdateAllBounds performs it.
    /// </summary>
    private          bool         m_markAllInheritedStylesDirtyNeedsUpdating;
    /// <summary>
    /// True between promoting the placeholder row to a real row and the end of that edit.
    /// </summary>
    private          bool         m_editingPlaceholder;
    /// <summary>
    /// Set when a cell value changes during that edit; if it stays false, the end of the edit
    /// removes the promoted row again.
    /// </summary>
    private          bool         m_placeholderValueChanged;

    protected CyTableViewBase() {
      MakeId                         = DefaultRowIdMaker;
      AllowSelectionOfHiddenRows      = false;
      OnlyShowContentAsSelected       = false;
      ChangeSelectionOnRightClick     = true;
      CancelEditOnFailedValidation    = false;
      DrawFocusRect                   = true;
      DeeplyNestedControlsWorkaroundNeeded = false;
      TabCellControl                  = TabCellContr.CELL_SELECT;
      // The drawers and the world control are created before Init because Init sets BackColor and
      // Font, whose overrides write through to all four children.
      m_clientDrawer                  = new CyTableViewDrawer(CyCoordinateSystem.Client, this);
      m_hFrozenDrawer                 = new CyTableViewDrawer(CyCoordinateSystem.HFrozen, this);
      m_vFrozenDrawer                 = new CyTableViewDrawer(CyCoordinateSystem.VFrozen, this);
      m_worldControl                  = new CyTableViewWorld(this) { Dock = DockStyle.Fill };
      Init();

      // Every child forwards its mouse, key, focus and paint events to this control's handlers, so
      // subclasses override one set of On methods whichever pane got the input. Mouse coordinates
      // pass through unchanged, which relies on each child sitting at this control's origin.
      HookupUIEvents(m_clientDrawer);
      HookupUIEvents(m_hFrozenDrawer);
      HookupUIEvents(m_vFrozenDrawer);
      HookupUIEvents(m_worldControl);
      // Controls added earlier are higher in the z-order, so the client drawer lies over both
      // frozen strips and all three drawers lie over the world control beneath them.
      Controls.Add(m_clientDrawer);
      Controls.Add(m_hFrozenDrawer);
      Controls.Add(m_vFrozenDrawer);
      Controls.Add(m_worldControl);
      // Scrolling moves the editing controls hosted in the frozen drawers; a client size change,
      // such as a scrollbar appearing, resizes the drawers.
      m_worldControl.AutoScrollPositionChanged += new EventHandler<CyCustomScrollingUserControl.CyScrollEventArgs>(m_worldDrawer_AutoScrollPositionChanged);
      m_worldControl.ClientSizeChanged        += m_worldDrawer_ClientSizeChanged;

      // Turns on the world control's AutoScroll; later AutoScrollMinSize and AutoScrollPosition
      // writes reach the world control only while this is true.
      ShowScrollbars                   = true;

      // A click on a drawer moves focus to the world control, the child that handles keys and
      // scrolling for the table.
      m_clientDrawer.Click             += FocusScrollableControl;
      m_hFrozenDrawer.Click            += FocusScrollableControl;
      m_vFrozenDrawer.Click            += FocusScrollableControl;
    }

    private void FocusScrollableControl(Object sender, EventArgs e) {
      m_worldControl.Select();
    }

    /// <summary>
    /// Handlers are removed before the children are disposed, so no forwarded event reaches a
    /// half-disposed table; PerfromDispose then detaches the hover timer and disposes the tooltip.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        m_worldControl.ClientSizeChanged       -= m_worldDrawer_ClientSizeChanged;
        m_worldControl.AutoScrollPositionChanged-= m_worldDrawer_AutoScrollPositionChanged;
        m_clientDrawer.Click                   -=FocusScrollableControl;
        m_hFrozenDrawer.Click                  -=FocusScrollableControl;
        m_vFrozenDrawer.Click                  -=FocusScrollableControl;

        UnHookUIEvents(m_clientDrawer);
        UnHookUIEvents(m_hFrozenDrawer);
        UnHookUIEvents(m_vFrozenDrawer);
        UnHookUIEvents(m_worldControl);
        m_clientDrawer.Dispose();
        m_hFrozenDrawer.Dispose();
        m_vFrozenDrawer.Dispose();
        m_worldControl.Dispose();

        PerfromDispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Behavior switches read by derived classes; the constructor sets their defaults.
    /// </summary>
    public bool OnlyShowContentAsSelected       { get; set; }
    public bool AllowSelectionOfHiddenRows      { get; set; }
    public bool ChangeSelectionOnRightClick     { get; set; }
    public bool CancelEditOnFailedValidation    { get; set; }
    public bool DrawFocusRect                   { get; set; }
    public TabCellContr TabCellControl          { get; set; }
    public enum TabCellContr                    {CELL_SELECT, ROW_SELECT}
    /// <summary>
    /// When true, OnSizeChanged defers the base size handling to a later message.
    /// </summary>
    public bool DeeplyNestedControlsWorkaroundNeeded { get; set; }

    /// <summary>
    /// Subscribes seventeen forwarding handlers; UnHookUIEvents removes the same seventeen in
    /// Dispose, so both lists must change together.
    /// </summary>
    private void HookupUIEvents(Control control) {
      control.MouseClick     += control_MouseClick;
      control.MouseDoubleClick  += control_MouseDoubleClick;
      control.MouseUp        += control_MouseUp;
      control.MouseDown      += control_MouseDown;
      control.MouseMove      += control_MouseMove;
      control.MouseLeave     += control_MouseLeave;
      control.MouseEnter     += control_MouseEnter;
      control.Click          += control_Click;
      control.DoubleClick    += control_DoubleClick;
      control.KeyDown        += control_KeyDown;
      control.KeyUp          += control_KeyUp;
      control.KeyPress       += control_KeyPress;
      control.Paint          += control_Paint;
      control.Leave          += control_Leave;
      control.Enter          += control_Enter;
      control.LostFocus      += control_LostFocus;
      control.GotFocus       += control_GotFocus;
    }

    private void UnHookUIEvents(Control control) {
      control.MouseClick     -= control_MouseClick;
      control.MouseDoubleClick -= control_MouseDoubleClick;
      control.MouseUp        -= control_MouseUp;
      control.MouseDown      -= control_MouseDown;
      control.MouseMove      -= control_MouseMove;
      control.MouseLeave     -= control_MouseLeave;
      control.MouseEnter     -= control_MouseEnter;
      control.Click          -= control_Click;
      control.DoubleClick    -= control_DoubleClick;
      control.KeyDown        -= control_KeyDown;
      control.KeyUp          -= control_KeyUp;
      control.KeyPress       -= control_KeyPress;
      control.Paint          -= control_Paint;
      control.Leave          -= control_Leave;
      control.Enter          -= control_Enter;
      control.LostFocus      -= control_LostFocus;
      control.GotFocus       -= control_GotFocus;
    }

    private void control_MouseEnter(object sender, EventArgs e) {
      OnMouseEnter(e);
    }

    private void control_MouseLeave(object sender, EventArgs e) {
      OnMouseLeave(e);
    }

    private void control_LostFocus(object sender, EventArgs e) {
      OnLostFocus(e);
    }

    private void control_GotFocus(object sender, EventArgs e) {
      OnGotFocus(e);
    }

    private void control_Enter(object sender, EventArgs e) {
      OnEnter(e);
    }

    private void control_Leave(object sender, EventArgs e) {
      OnLeave(e);
    }

    /// <summary>
    /// A child's paint is reported through OnChildPainted rather than OnPaint, so subclasses can
    /// draw on top after a pane has painted; the base does nothing.
    /// </summary>
    private void control_Paint(object sender, PaintEventArgs e) {
      OnChildPainted(e);
    }

    protected virtual void OnChildPainted(PaintEventArgs e) {
    }

    private void control_MouseClick(object sender, MouseEventArgs e) {
      OnMouseClick(e);
    }
    private void control_MouseDoubleClick(object sender, MouseEventArgs e) {
      OnMouseDoubleClick(e);
    }

    private void control_MouseUp(object sender, MouseEventArgs e) {
      OnMouseUp(e);
    }

    private void control_MouseDown(object sender, MouseEventArgs e) {
      OnMouseDown(e);
    }

    private void control_MouseMove(object sender, MouseEventArgs e) {
      OnMouseMove(e);
    }

    private void control_Click(object sender, EventArgs e) {
      OnClick(e);
    }

    private void control_DoubleClick(object sender, EventArgs e) {
      OnDoubleClick(e);
    }

    private void control_KeyDown(object sender, KeyEventArgs e) {
      OnKeyDown(e);
    }

    private void control_KeyUp(object sender, KeyEventArgs e) {
      OnKeyUp(e);
    }

    private void control_KeyPress(object sender, KeyPressEventArgs e) {
      OnKeyPress(e);
    }

    /// <summary>
    /// Hosts an editing control in the child that matches the element's coordinate system, so it
    /// moves with that pane: a World cell's editor scrolls with the world control, while an HFrozen
    /// cell's editor is shifted by UpdateBasedOnScrollChanged. Screen elements get no host, yet
    /// EditingControlShowing is still raised.
    /// </summary>
    internal void AddEditingControl(CyTableViewElement elementToAddTo, Control controlToAdd) {
      switch (elementToAddTo.CoordinateSystem) {
        case (CyCoordinateSystem.Client):
          m_clientDrawer.Controls.Add(controlToAdd);
          break;
        case (CyCoordinateSystem.HFrozen):
          m_hFrozenDrawer.Controls.Add(controlToAdd);
          break;
        case (CyCoordinateSystem.VFrozen):
          m_vFrozenDrawer.Controls.Add(controlToAdd);
          break;
        case (CyCoordinateSystem.World):
          m_worldControl.Controls.Add(controlToAdd);
          break;
        case (CyCoordinateSystem.Screen):
          break;
      }
      OnEditingControlShowing(new CyTableViewEditingControlShowingEventArgs(controlToAdd));
    }

    /// <summary>
    /// Disposes every control hosted in the four children; focus returns to the table when anything
    /// was removed, so it does not stay on a disposed editor.
    /// </summary>
    internal void ClearAddedControls() {
      var hadControls = false;
      hadControls |= ClearAddedControls(m_clientDrawer);
      hadControls |= ClearAddedControls(m_hFrozenDrawer);
      hadControls |= ClearAddedControls(m_vFrozenDrawer);
      hadControls |= ClearAddedControls(m_worldControl);

      if (hadControls) {
        Focus();
      }
    }

    /// <summary>
    /// Recurses first, so nested children are disposed before their parent; reports whether the
    /// parent had any controls at all.
    /// </summary>
    private static bool ClearAddedControls(Control parent) {
      var hadControl = parent.Controls.Count > 0;
      foreach (Control control in parent.Controls) {
        ClearAddedControls(control);
        control.Dispose();
      }
      parent.Controls.Clear();
      return hadControl;
    }

    /// <summary>
    /// Hides hosted controls without disposing them. If the editor holds focus, focus moves to the
    /// table first, so the keyboard does not end up on an invisible control.
    /// </summary>
    internal void HideAddedControls() {
      if (EditingControl != null && EditingControl.EditingControl.ContainsFocus) {
        Focus();
      }
      HideControls(m_clientDrawer);
      HideControls(m_hFrozenDrawer);
      HideControls(m_vFrozenDrawer);
      HideControls(m_worldControl);
    }

    private void HideControls(Control control) {
      foreach (Control childControl in control.Controls) {
        childControl.Visible = false;
      }
    }

    /// <summary>
    /// Each pane paints the whole table with its own Graphics. The drawing data holds a clip
    /// rectangle and transform for every coordinate system, and each element uses the pair for its
    /// own system, so only what falls in this pane's area appears. Background comes first and
    /// headers last, so headers cover rows; the state is saved and restored because the draw
    /// methods overwrite g.Transform.
    /// </summary>
    private void PaintCells(CyCoordinateSystem system, PaintEventArgs e) {
      GraphicsState originalGraphicsState = e.Graphics.Save();
      var           data                  = GetDrawingData(e.ClipRectangle, e.Graphics.Transform);
      DrawBackground(e.Graphics, e.ClipRectangle);
      DrawRows(e.Graphics, data);
      DrawColumnHeaders(e.Graphics, data);
      DrawRowHeaders(e.Graphics, data);
      DrawTopLeftHeader(e.Graphics, data);

      e.Graphics.Restore(originalGraphicsState);
    }

    /// <summary>
    /// The delta goes to each drawer, but only the HFrozen and VFrozen drawers move their hosted
    /// controls. OnTableViewScrollPostionChanged then refreshes hover and hit info.
    /// </summary>
    private void m_worldDrawer_AutoScrollPositionChanged(object sender, CyCustomScrollingUserControl.CyScrollEventArgs e) {
      m_vFrozenDrawer.UpdateBasedOnScrollChanged(e.Delta);
      m_hFrozenDrawer.UpdateBasedOnScrollChanged(e.Delta);
      m_clientDrawer.UpdateBasedOnScrollChanged(e.Delta);

      OnTableViewScrollPostionChanged(e);
    }

    private void m_worldDrawer_ClientSizeChanged(object sender, EventArgs e) {
      UpdateFrozenControlSizes();
    }

    /// <summary>
    /// Frozen extents are clamped to the visible client size. Example: row headers 41 wide plus one
    /// frozen column of 100 give 141; with a 22-pixel header and no frozen rows, in a 500×300
    /// client the client drawer is 141×22, the left strip 141×300 and the top strip 500×22.
    /// </summary>
    private void UpdateFrozenControlSizes() {
      int frozenHeight = GetFrozenHeight();
      int frozenWidth  = GetFrozenWidth();
      int clientWidth  = Math.Min(frozenWidth, ScrollControlClientSize.Width);
      int clientHeight = Math.Min(frozenHeight, ScrollControlClientSize.Height);

      m_clientDrawer.Size = new Size(clientWidth, clientHeight);
      m_hFrozenDrawer.Size = new Size(clientWidth, ScrollControlClientSize.Height);
      m_vFrozenDrawer.Size = new Size(ScrollControlClientSize.Width, clientHeight);
    }

    /// <summary>
    /// Called by the world control before its own resize handling; empty in the base.
    /// </summary>
    protected internal virtual void OnWorldResized(EventArgs e) {
    }

    public event EventHandler WorldAutoScrollPositionChanged;

    protected internal virtual void OnWorldAutoScrollPositionChanged(CyCustomScrollingUserControl.CyScrollEventArgs e) {
      var handler = WorldAutoScrollPositionChanged;
      if (handler != null) { handler(this, e); }
    }

    /// <summary>
    /// Stores the laid-out size and, with AutoSize, resizes the table to it through
    /// GetPreferredSize; only with scrollbars on is it handed to the world control as scroll range.
    /// The getter reads the world control, so it lags the content size while scrollbars are off.
    /// </summary>
    private Size AutoScrollMinSize {
      set {
        m_contentSize = value;

        if (AutoSize) {
          var preferredSize = GetPreferredSize(Size);
          if (preferredSize.Width != Size.Width || preferredSize.Height != Size.Height) {
            Size = preferredSize;
          }
        }

        if (ShowScrollbars) {
          m_worldControl.AutoScrollMinSize = value;
        }
      }
      get { return m_worldControl.AutoScrollMinSize; }
    }

    /// <summary>
    /// Writes are ignored while scrollbars are off. The translation methods add this position when
    /// going to client coordinates and subtract it when coming back.
    /// </summary>
    private Point AutoScrollPosition {
      set {
        if (ShowScrollbars) {
          m_worldControl.AutoScrollPositionInWorld = value;
        }
      }
      get { return m_worldControl.AutoScrollPosition; }
    }

    public bool VerticalScrollVisible { get { return m_worldControl.VerticalScroll.Visible; } }

    public bool HorizontalScrollVisible { get { return m_worldControl.HorizontalScroll.Visible; } }

    public Size ScrollControlClientSize { get { return m_worldControl.ClientSize; } }

    public Rectangle ScrollControlClientRectangle { get { return m_worldControl.ClientRectangle; } }

    public bool ShowScrollbars { get { return m_worldControl.AutoScroll; } set { m_worldControl.AutoScroll = value; } }

    /// <summary>
    /// Size of the laid-out content as the world control holds it.
    /// </summary>
    public Size SizeUsed { get { return AutoScrollMinSize; } }

    /// <summary>
    /// The legacy ContextMenu is hidden and always null; setting it has no effect.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override ContextMenu ContextMenu {
      get { return null; }
      set { }
    }

    public override ContextMenuStrip ContextMenuStrip { get; set; }

    /// <summary>
    /// Focus goes to the world control, where keys and scrolling are processed, before the base
    /// raises GotFocus.
    /// </summary>
    protected override void OnGotFocus(EventArgs e) {
      m_worldControl.Focus();
      base.OnGotFocus(e);
    }

    /// <summary>
    /// Colors and font are pushed to all four children so every pane matches the table.
    /// </summary>
    public override Color BackColor {
      get { return base.BackColor; }
      set {
        base.BackColor               = value;
        m_clientDrawer.BackColor     = value;
        m_hFrozenDrawer.BackColor    = value;
        m_vFrozenDrawer.BackColor    = value;
        m_worldControl.BackColor     = value;
      }
    }

    public override Color ForeColor {
      get { return base.ForeColor; }
      set {
        base.ForeColor               = value;
        m_clientDrawer.ForeColor     = value;
        m_hFrozenDrawer.ForeColor    = value;
        m_vFrozenDrawer.ForeColor    = value ;
        m_worldControl.ForeColor     = value ;
      }
    }

    public override Font Font {
      get { return base.Font; }
      set {
        base.Font                    = value;
      m_clientDrawer.Font          = value;
      m_hFrozenDrawer.Font         = value;
      m_vFrozenDrawer.Font         = value;
      m_worldControl.Font          = value;
      }
    }

    /// <summary>
    /// With the workaround on, reading Handle makes sure the window handle exists, which
    /// BeginInvoke needs; the base size handling, including child layout, then runs later from the
    /// message queue instead of inside the current call.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e) {
      if (DeeplyNestedControlsWorkaroundNeeded) {
        var handle = Handle;
        MethodInvoker invoker = () => BaseOnSizeChanged(e);
        BeginInvoke(invoker);
      } else {
        base.OnSizeChanged(e);
      }
    }

    private void BaseOnSizeChanged(EventArgs e) {
      base.OnSizeChanged(e);
    }


    /// <summary>
    /// Events raised through the protected On methods below; each method copies the delegate to a
    /// local before the null check, so a handler removed meanwhile cannot cause a null call.
    /// </summary>
    public event EventHandler<CyTableViewMouseEventArgs> ContextMenuRequested;
    public event EventHandler SuspendBoundsUpdatesStateChanged;
    public event EventHandler SuspendBoundsUpdatesStateChanging;
    public event EventHandler<CyTableViewItemDragEventArgs> ItemDrag;
    public event EventHandler<CyTableViewContextMenuStripEventArgs> DisplayContextMenuStrip;
    public event EventHandler<CyTableViewCancelableRowsEventArgs> UserDeletingRows;
    public event EventHandler<CyTableViewRowEventArgs> UserDeletedRow;
    public event EventHandler<CyTableViewRowEventArgs> UserAddedRow;
    public event EventHandler<CyTableViewRowCollectionEventArgs> RowPreRemoved;
    public event EventHandler<CyTableViewRowCollectionEventArgs> RowRemoved;
    public event EventHandler<CyTableViewRowCollectionEventArgs> RowAdded;
    public event EventHandler<CyTableViewEditingControlShowingEventArgs> EditingControlShowing;
    public event EventHandler CurrentCellDirtyStateChanged;
    public event EventHandler<CyTableViewCancelableEventArgs> CurrentCellChanging;
    public event EventHandler<CyTableViewCellEventArgs> CurrentCellChanged;
    public event EventHandler<CyTableViewColumnEventArgs> ColumnAdded;
    public event EventHandler<CyTableViewCellEventArgs> CellValueChanged;
    public event EventHandler<CyTableViewCellEventArgs> CellMouseMove;
    public event EventHandler<CyTableViewCellEventArgs> CellMouseLeave;
    public event EventHandler<CyTableViewCellEventArgs> CellErrorTextChanged;
    public event EventHandler<CyTableViewCellEventArgs> CellMouseEnter;
    public event EventHandler<CyTableViewCellEventArgs> CellToolTipTextChanged;
    public event EventHandler AlternatingRowsDefaultCellStyleChanged;
    public event EventHandler AllowUserToDeleteRowsChanged;
    public event EventHandler AllowUserToAddRowsChanged;
    public event EventHandler<CyTableViewColumnEventArgs> ColumnWidthChanged;
    public event EventHandler<CyTableViewMouseEventArgs> MouseDoubleClickedTable;
    public event EventHandler<CyTableViewMouseEventArgs> MouseClickedTable;
    public event EventHandler<CyTableViewCancelableRowEventArgs> RowExpandedChanging;
    public event EventHandler<CyTableViewRowEventArgs> RowExpandedChanged;
    public event EventHandler AllExpandingCollapsing;
    public event EventHandler AllExpandedCollapsed;
    public event EventHandler<CyTableViewMouseEventArgs> MouseUpTable;
    public event EventHandler<CyTableViewMouseEventArgs> MouseDownTable;
    public event EventHandler<CyTableViewCancelableRowEventArgs> RowCheckedChanging;
    public event EventHandler<CyTableViewRowEventArgs> RowCheckedChanged;

    protected virtual void OnSuspendBoundsUpdatesStateChanged(EventArgs e) {
      var handler = SuspendBoundsUpdatesStateChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnSuspendBoundsUpdatesStateChanging(EventArgs e) {
      var handler = SuspendBoundsUpdatesStateChanging;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnItemDrag(CyTableViewItemDragEventArgs e) {
      var handler = ItemDrag;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Handlers can adjust the strip, location and direction in the arguments; the strip is then
    /// shown as they leave it, so e.ContextMenuStrip must not be null by then.
    /// </summary>
    protected internal void OnDisplayContextMenuStrip(CyTableViewContextMenuStripEventArgs e) {
      var handler = DisplayContextMenuStrip;
      if (handler != null) {
        handler(this, e);
      }

      e.ContextMenuStrip.Show(e.ScreenLocation, e.DropDownDirection);
    }

    protected internal virtual void OnContextMenuRequested(CyTableViewMouseEventArgs e) {
      var handler = ContextMenuRequested;
      if (handler != null) { handler(this, e); }
    }

    protected internal virtual void OnUserDeletingRows(CyTableViewCancelableRowsEventArgs e) {
      var handler = UserDeletingRows;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected internal virtual void OnUserDeletedRow(CyTableViewRowEventArgs e) {
      var handler = UserDeletedRow;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// The layout runs before handlers, so they see the new row in place.
    /// </summary>
    protected virtual void OnUserAddedRow(CyTableViewRowEventArgs e) {
      UpdateAllBounds();

      var handler = UserAddedRow;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected internal virtual void OnRowPreRemoved(CyTableViewRowCollectionEventArgs e) {
      var handler = RowPreRemoved;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// The display index cache is dropped and layout rerun before handlers, so they see the new row
    /// positions.
    /// </summary>
    protected internal virtual void OnRowRemoved(CyTableViewRowCollectionEventArgs e) {
      m_rowDisplayIndexCache = null;
      UpdateAllBounds();

      var handler = RowRemoved;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected internal virtual void OnColumnRemoved(CyTableViewColumnCollectionEventArgs e) {
      UpdateAllBounds();
    }

    /// <summary>
    /// Same as for removal: cache dropped and layout rerun before handlers run.
    /// </summary>
    protected internal virtual void OnRowAdded(CyTableViewRowCollectionEventArgs e) {
      m_rowDisplayIndexCache = null;
      UpdateAllBounds();

      var handler = RowAdded;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnEditingControlShowing(CyTableViewEditingControlShowingEventArgs e) {
      var handler = EditingControlShowing;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// The placeholder logic runs first, so the first change in the placeholder row turns it into a
    /// real row before handlers run. Then the row header strip, from 0 to RowHeadersWidth across
    /// the full height and with children included, is repainted so header cells show the new state.
    /// </summary>
    protected internal virtual void OnCurrentCellDirtyStateChanged(EventArgs e) {
      CurrentCellDirtyStateChangedUserAddRowHandler();
      if (RowHeadersVisible) {
        Invalidate(new Rectangle(0, 0, RowHeadersWidth, Height), true);
      }

      var handler = CurrentCellDirtyStateChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnCurrentCellChanging(CyTableViewCancelableEventArgs e) {
      var handler = CurrentCellChanging;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Repaints the same row header strip before handlers run.
    /// </summary>
    protected virtual void OnCurrentCellChanged(CyTableViewContextualCellEventArgs e) {
      if (RowHeadersVisible) {
        Invalidate(new Rectangle(0, 0, RowHeadersWidth, Height), true);
      }

      var handler = CurrentCellChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected internal virtual void OnColumnAdded(CyTableViewColumnEventArgs e) {
      UpdateAllBounds();

      var handler = ColumnAdded;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Records the value change for the placeholder logic before handlers run.
    /// </summary>
    protected internal virtual void OnCellValueChange(CyTableViewCellEventArgs e) {
      CellValueChangedUserAddRowHandler();

      var handler = CellValueChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Restarts the hover countdown when the mouse has moved out of the hover area.
    /// </summary>
    protected virtual void OnCellMouseMove(CyTableViewCellEventArgs e) {
      UpdateHoverInfo();

      var handler = CellMouseMove;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Stops the countdown and hides any tooltip as the mouse leaves the cell.
    /// </summary>
    protected virtual void OnCellMouseLeave(CyTableViewCellEventArgs e) {
      ResetHoverInfo();

      var handler = CellMouseLeave;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Recomputes the cell's bounds in place, keeping its location and size, because adding or
    /// removing error text changes the error icon and content areas; then repaints only that cell.
    /// </summary>
    protected virtual void OnCellErrorTextChanged(CyTableViewCellEventArgs e) {
      UpdateCellBounds(e.Cell, e.Cell.OwningRow.Level, e.Cell.Bounds.Location.X, e.Cell.Bounds.Location.Y, e.Cell.Bounds.Width, e.Cell.Bounds.Height);
      Invalidate(e.Cell);

      var handler = CellErrorTextChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Starts a hover countdown from the current mouse point.
    /// </summary>
    protected virtual void OnCellMouseEnter(CyTableViewCellEventArgs e) {
      StartHoverInfo();

      var handler = CellMouseEnter;
      if (handler != null) {
        handler(this, e);
      }
    }

    internal void RaiseCellToolTipTextChanged(CyTableViewCellEventArgs e) {
      OnCellToolTipTextChanged(e);
    }
    /// <summary>
    /// Restarts the hover countdown only for the cell under the mouse, so the changed text appears
    /// after a fresh hover delay.
    /// </summary>
    protected virtual void OnCellToolTipTextChanged(CyTableViewCellEventArgs e) {
      //don't start tool tip if you don't have mouse over this cell
      if (CurrentInfo.Cell == e.Cell) {
        StartHoverInfo();
      }

      var handler = CellToolTipTextChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnAlternatingRowsDefaultCellStyleChanged(EventArgs e) {
      var handler = AlternatingRowsDefaultCellStyleChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnAllowUserToDeleteRowsChanged(EventArgs e) {
      var handler = AllowUserToDeleteRowsChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnAllowUserToAddRowsChanged(EventArgs e) {
      var handler = AllowUserToAddRowsChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected internal virtual void OnColumnWidthChanged(CyTableViewColumnEventArgs e) {
      var handler = ColumnWidthChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// A double click on the plus/minus sign also toggles the row.
    /// </summary>
    protected virtual void OnMouseDoubleClickedTable(CyTableViewMouseEventArgs e) {
      TogglePlusMinus(e);

      var handler = MouseDoubleClickedTable;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// The click counts as a click on a table element only when press and release hit the same
    /// type, cell, column and row; otherwise only MouseClickedTable is raised. ModifierKeys is the
    /// live keyboard state at this moment.
    /// </summary>
    protected virtual void OnMouseClickedTable(CyTableViewMouseEventArgs e) {
      if (Equivalent(e.Info, m_mouseDownInfo)) {
        OnMouseClick(e, ModifierKeys);
        if (e.Info.Cell != null) {
          e.Info.Cell.RaiseEvent(CyTableViewElement.CyElementMouseEvent.MouseClick, e);
        }
      }

      var handler = MouseClickedTable;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnRowExpandedChanging(CyTableViewCancelableRowEventArgs e) {
      var handler = RowExpandedChanging;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnRowExpandedChanged(CyTableViewRowEventArgs e) {
      var handler = RowExpandedChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnAllExpandingCollapsing(EventArgs e) {
      var handler = AllExpandingCollapsing;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnAllExpandedCollapsed(EventArgs e) {
      var handler = AllExpandedCollapsed;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnRowCheckedChanging(CyTableViewCancelableRowEventArgs e) {
      var handler = RowCheckedChanging;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnRowCheckedChanged(CyTableViewRowEventArgs e) {
      var handler = RowCheckedChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// A visibility change shifts which rows are displayed, so the index cache is cleared; with an
    /// alternating row style later rows may change parity, so all inherited styles are marked stale
    /// before relayout.
    /// </summary>
    protected internal virtual void OnVisibleChanged() {
      m_rowDisplayIndexCache = null;
      if (AlternatingRowStyle != null) {
        MarkAllInheritedStylesDirty();
      }
      UpdateAllBounds();
    }

    /// <summary>
    /// Internal entry points that let rows, cells and collections trigger the protected virtual On
    /// methods.
    /// </summary>
    internal void RaiseCellErrorTextChanged(CyTableViewCellEventArgs args) {
      OnCellErrorTextChanged(args);
    }

    internal void RaiseRowCheckedChanging(CyTableViewCancelableRowEventArgs args) {
      OnRowCheckedChanging(args);
    }

    internal void RaiseRowCheckedChanged(CyTableViewRowEventArgs args) {
      OnRowCheckedChanged(args);
    }

    internal void RaiseRowExpandedChanging(CyTableViewCancelableRowEventArgs args) {
      OnRowExpandedChanging(args);
    }

    internal void RaiseRowExpandedChanged(CyTableViewRowEventArgs args) {
      OnRowExpandedChanged(args);
    }

    internal void RaiseCellValidatingEvent(CyTableViewCellValidatingEventArgs e) {
      OnCellValidating(e);
    }

    internal void RaiseCellValidatedEvent(CyTableViewEventArgs e) {
      OnCellValidated(e);
    }

    internal void RaiseCellBeginEditEvent(CyTableViewCancelableCellEventArgs e) {
      OnCellBeginEdit(e);
    }

    internal void RaiseCellEndEditEvent(CyTableViewCellEventArgs e) {
      OnCellEndEdit(e);
    }

    /// <summary>
    /// Compares the hit type and the cell, column and row by reference; the source is ignored, so a
    /// right-button press and release still match. Two nulls count as equal.
    /// </summary>
    private bool Equivalent(CyHitTestInfo info1, CyHitTestInfo info2) {
      if (info1 == null) return info2 == null;

      if (info2 == null) return false;

      var equals = true;
      equals &= info1.Type == info2.Type;
      equals &= info1.Cell == info2.Cell;
      equals &= info1.Column == info2.Column;
      equals &= info1.Row == info2.Row;

      return equals;
    }

    private void Init() {
      // Owner paint with double buffering; ResizeRedraw repaints the table on any resize.
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.Selectable, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      // Goes through the BackColor and Font overrides, which is why the children must already
      // exist.
      BackColor = SystemColors.AppWorkspace;
      Font = SystemFonts.MessageBoxFont;

      UpdatingAllBoundsInProgress   = false;
      m_rowSizeMode    = CyTableViewSizeMode.Fixed;
      m_columns        = new CyTableViewColumnCollection(this);
      m_rows           = new CyTableViewRowCollection(this);
      m_images         = new CyImageList();
      // With an indent of 19 and 16-pixel images this gives 3; with an indent of 10 it would give
      // 6 because of Math.Abs.
      m_spacing        = Math.Abs(m_indent - m_images.ImageSize.Width);
      m_tooltip        = new CyToolTip(100);
      m_tooltip.UseAnimation = false;
      m_tooltip.UseFading = false;
      m_plusMinusSize  = m_expandedImage.Size;
      // A None result, so hit-info comparisons never meet a null CurrentInfo.
      m_currentInfo    = new CyHitTestInfo(CyHitTestType.None, CyHitTestSource.Other, null, null, null);

      // Default styles for cells, column headers and row headers. Each copies the table font at
      // this point, so a later Font change does not reach them.
      m_defaultCellStyle                              = new CyTableViewStyle();
      m_defaultCellStyle.Alignment                    = StringAlignment.Near;
      m_defaultCellStyle.BackColor                    = SystemColors.Window;
      m_defaultCellStyle.Font                         = Font;
      m_defaultCellStyle.ForeColor                    = SystemColors.WindowText;
      m_defaultCellStyle.LineAlignment                = StringAlignment.Center;
      m_defaultCellStyle.LineWrap                     = false;
      m_defaultCellStyle.NullValue                    = null;
      m_defaultCellStyle.Padding                      = new Padding(0);
      m_defaultCellStyle.SelectionBackColor           = SystemColors.Highlight;
      m_defaultCellStyle.SelectionForeColor           = SystemColors.HighlightText;
      m_defaultCellStyle.BorderStyle                  = ButtonBorderStyle.Solid;
      m_defaultCellStyle.BorderSides                  = CyTableViewBorderSides.Right | CyTableViewBorderSides.Bottom;
      m_defaultCellStyle.BorderColor                  = SystemColors.GrayText;
      m_defaultCellStyle.ShowDisabledOnReadonly       = false;
      m_defaultCellStyle.DisabledBackColor            = SystemColors.ControlLight;
      m_defaultCellStyle.DisabledForeColor            = SystemColors.GrayText;
      m_defaultCellStyle.UnfocusedSelectionBackColor  = SystemColors.ControlDark;
      m_defaultCellStyle.UnfocusedSelectionForeColor  = SystemColors.WindowText;

      m_defaultColumnHeadersStyle                              = new CyTableViewStyle();
      m_defaultColumnHeadersStyle.Alignment                    = StringAlignment.Center;
      m_defaultColumnHeadersStyle.BackColor                    = SystemColors.Control;
      m_defaultColumnHeadersStyle.Font                         = Font;
      m_defaultColumnHeadersStyle.ForeColor                    = SystemColors.ControlText;
      m_defaultColumnHeadersStyle.LineAlignment                = StringAlignment.Center;
      m_defaultColumnHeadersStyle.LineWrap                     = false;
      m_defaultColumnHeadersStyle.NullValue                    = null;
      m_defaultColumnHeadersStyle.Padding                      = new Padding(0);
      m_defaultColumnHeadersStyle.SelectionBackColor           = SystemColors.MenuHighlight;
      m_defaultColumnHeadersStyle.SelectionForeColor           = SystemColors.MenuText;
      m_defaultColumnHeadersStyle.BorderStyle                  = ButtonBorderStyle.Solid;
      m_defaultColumnHeadersStyle.BorderSides                  = CyTableViewBorderSides.Right | CyTableViewBorderSides.Bottom;
      m_defaultColumnHeadersStyle.BorderColor                  = Color.LightGray;
      m_defaultColumnHeadersStyle.ShowDisabledOnReadonly       = false;
      m_defaultColumnHeadersStyle.DisabledBackColor            = SystemColors.ControlLight;
      m_defaultColumnHeadersStyle.DisabledForeColor            = SystemColors.GrayText;
      m_defaultColumnHeadersStyle.UnfocusedSelectionBackColor  = SystemColors.MenuHighlight;
      m_defaultColumnHeadersStyle.UnfocusedSelectionForeColor  = SystemColors.MenuText;

      m_defaultRowHeadersStyle                              = new CyTableViewStyle();
      m_defaultRowHeadersStyle.Alignment                    = StringAlignment.Center;
      m_defaultRowHeadersStyle.BackColor                    = SystemColors.Control;
      m_defaultRowHeadersStyle.Font                         = Font;
      m_defaultRowHeadersStyle.ForeColor                    = SystemColors.ControlText;
      m_defaultRowHeadersStyle.LineAlignment                = StringAlignment.Center;
      m_defaultRowHeadersStyle.LineWrap                     = false;
      m_defaultRowHeadersStyle.NullValue                    = null;
      m_defaultRowHeadersStyle.Padding                      = new Padding(0);
      m_defaultRowHeadersStyle.SelectionBackColor           = SystemColors.MenuHighlight;
      m_defaultRowHeadersStyle.SelectionForeColor           = SystemColors.MenuText;
      m_defaultRowHeadersStyle.BorderStyle                  = ButtonBorderStyle.Solid;
      m_defaultRowHeadersStyle.BorderSides                  = CyTableViewBorderSides.Right | CyTableViewBorderSides.Bottom;
      m_defaultRowHeadersStyle.BorderColor                  = Color.LightGray;
      m_defaultRowHeadersStyle.ShowDisabledOnReadonly       = false;
      m_defaultRowHeadersStyle.DisabledBackColor            = SystemColors.ControlLight;
      m_defaultRowHeadersStyle.DisabledForeColor            = SystemColors.GrayText;
      m_defaultRowHeadersStyle.UnfocusedSelectionBackColor  = SystemColors.MenuHighlight;
      m_defaultRowHeadersStyle.UnfocusedSelectionForeColor  = SystemColors.MenuText;

      m_topLeftHeaderCell = new CyTableViewTopLeftHeaderCell();
      m_topLeftHeaderCell.OwningTable = this;

      // The interval follows the system hover time but is at least 1 ms, since WinForms timers
      // reject smaller intervals.
      m_hoverTimer = new Timer();
      m_hoverTimer.Interval = Math.Max(1, SystemInformation.MouseHoverTime);
      m_hoverTimer.Tick += m_hoverTimer_Tick;

      // Measures the checkbox glyph once with a temporary Graphics.
      using (var graphics = CreateGraphics()) {
        m_checkBoxSize = CheckBoxRenderer.GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);
      }

      // Sorting defaults to the alphanumeric comparer and no column is sorted yet; user deletion
      // is off and a current cell is required.
      DefaultComparer = AlphaNumericComparer;
      SortedColumn    = null;
      SortOrder       = CyTableViewSortDirection.None;
      AllowUserToDeleteRows = false;
      CurrentCellRequired = true;
    }

    /// <summary>
    /// Releases what Dispose does not reach directly: the hover timer handler and the tooltip.
    /// </summary>
    private void PerfromDispose() {
      m_hoverTimer.Tick -= m_hoverTimer_Tick;
      m_tooltip.Dispose();
    }

    #region Public Members

    /// <summary>
    /// Ignores the proposed size and returns the content size from the last layout, so AutoSize
    /// makes the table exactly as large as its content.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize) {
      return m_contentSize;
    }

    public CyTableViewColumnCollection Columns { get { return m_columns; } }

    /// <summary>
    /// Public column listing with inclusion filters only.
    /// </summary>
    public IEnumerable<CyTableViewColumn> GetAllColumns(CyTableViewState inclusionFilters) {
      return _getAllColumns(inclusionFilters, CyTableViewState.None, false);
    }

    /// <summary>
    /// An index loop is used so the same code can run in either direction; each column is tested
    /// with the shared collection filter rule.
    /// </summary>
    private IEnumerable<CyTableViewColumn> _getAllColumns(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters, bool inReverse) {
      if (inReverse) {
        for (var ii = Columns.Count - 1; ii >= 0; ii--) {
          if (CyTableViewCollection<CyTableViewColumn>.PassesFilters(Columns[ii], inclusionFilters, exclusionFilters)) {
            yield return Columns[ii];
          }
        }
      }
      else {
        for (var ii = 0; ii < Columns.Count; ii++) {
          if (CyTableViewCollection<CyTableViewColumn>.PassesFilters(Columns[ii], inclusionFilters, exclusionFilters)) {
            yield return Columns[ii];
          }
        }
      }
    }

    public bool AllowUserToDeleteRows { get; set; }

    public CyTableViewSizeMode RowSizeMode { get { return m_rowSizeMode; } set { m_rowSizeMode = value; } }

    public CyImageList Images { get { return m_images; } set { m_images = value; } }

    public CyTableViewRowCollection Rows { get { return m_rows; } }

    /// <summary>
    /// Rows at every level in the collection's traversal order, without any state filter.
    /// </summary>
    public IEnumerable<CyTableViewRow> GetAllRows() {
      return CyTableViewRowCollection.RowTravseral(Rows);
    }

    public IEnumerable<CyTableViewRow> GetAllRows(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters) {
      return _getAllRows(inclusionFilters, exclusionFilters, false);
    }

    /// <summary>
    /// Yields rows from startingRow onward, startingRow included; if it never appears, nothing is
    /// yielded. Each call walks from the first row, so the cost grows with the row's position.
    /// </summary>
    public IEnumerable<CyTableViewRow> GetAllRows(CyTableViewRow startingRow) {
      var started = false;
      foreach (var row in GetAllRows()) {
        if (row == startingRow) {
          started = true;
        }
        if (started) {
          yield return row;
        }
      }
    }

    /// <summary>
    /// Same over the filtered sequence, so a startingRow that fails the filters yields nothing.
    /// </summary>
    public IEnumerable<CyTableViewRow> GetAllRows(CyTableViewRow startingRow, CyTableViewState inclusionFilters, CyTableViewState exclusionFilters) {
      var started = false;
      foreach (var row in GetAllRows(inclusionFilters, exclusionFilters)) {
        if (row == startingRow) {
          started = true;
        }
        if (started) {
          yield return row;
        }
      }
    }

    /// <summary>
    /// Reverse traversal order, without any state filter.
    /// </summary>
    public IEnumerable<CyTableViewRow> GetAllRowsInReverse() {
      return CyTableViewRowCollection.ReverseRowTravseral(Rows);
    }

    public IEnumerable<CyTableViewRow> GetAllRowsInReverse(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters) {
      return _getAllRows(inclusionFilters, exclusionFilters, true);
    }

    /// <summary>
    /// Yields from startingRow back toward the first row, startingRow included.
    /// </summary>
    public IEnumerable<CyTableViewRow> GetAllRowsInReverse(CyTableViewRow startingRow) {
      var started = false;
      foreach (var row in GetAllRowsInReverse()) {
        if (row == startingRow) {
          started = true;
        }
        if (started) {
          yield return row;
        }
      }
    }

    /// <summary>
    /// Reverse and filtered; a startingRow that fails the filters yields nothing.
    /// </summary>
    public IEnumerable<CyTableViewRow> GetAllRowsInReverse(CyTableViewRow startingRow, CyTableViewState inclusionFilters, CyTableViewState exclusionFilters) {
      var started = false;
      foreach (var row in GetAllRowsInReverse(inclusionFilters, exclusionFilters)) {
        if (row == startingRow) {
          started = true;
        }
        if (started) {
          yield return row;
        }
      }
    }

    /// <summary>
    /// Filters the plain traversal lazily; work continues only as far as the caller enumerates.
    /// </summary>
    private IEnumerable<CyTableViewRow> _getAllRows(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters, bool inReverse) {
      var rows = inReverse ? GetAllRowsInReverse() : GetAllRows();
      foreach (var row in rows) {
        if (CyTableViewCollection<CyTableViewRow>.PassesFilters(row, inclusionFilters, exclusionFilters)) {
          yield return row;
        }
      }
    }

    /// <summary>
    /// Checks only the given rows, not deeper levels, which suffices: a child anywhere means its
    /// top-level ancestor has children.
    /// </summary>
    private bool ContainsChildern(IEnumerable<CyTableViewRow> rows) {
      foreach (var row in rows) {
        if (ContainsChildern(row)) {
          return true;
        }
      }
      return false;
    }

    private bool ContainsChildern(CyTableViewRow row) {
      return row.Rows.Count > 0;
    }

    /// <summary>
    /// Every cell of every row, visiting rows in GetAllRows order and cells through each row's
    /// filter.
    /// </summary>
    public IEnumerable<CyTableViewCell> GetAllCells() {
      return GetAllCells(CyTableViewState.None, CyTableViewState.None);
    }

    public IEnumerable<CyTableViewCell> GetAllCells(CyTableViewState inclusionFilters, CyTableViewState exclusionFilters) {
      foreach (var row in GetAllRows()) {
        foreach (var cell in row.Cells.GetItems(inclusionFilters, exclusionFilters)) {
          yield return cell;
        }
      }
    }

    /// <summary>
    /// Counts by enumerating all rows and cells, so it is linear in table size.
    /// </summary>
    public int GetCellCount(CyTableViewState includeFilter) {
      var count = 0;
      foreach (var cell in GetAllCells(includeFilter, CyTableViewState.None)) {
        count++;
      }
      return count;
    }

    /// <summary>
    /// The first cell marked Displayed in row order, or null when none is.
    /// </summary>
    public CyTableViewCell FirstDisplayedCell {
      get {
        foreach (var cell in GetAllCells(CyTableViewState.Displayed, CyTableViewState.None)) {
          return cell;
        }
        return null;
      }
    }

    /// <summary>
    /// Addresses top-level rows only; Rows[rowIndex] does not reach nested rows.
    /// </summary>
    public CyTableViewCell this[int columnIndex, int rowIndex] {
      get {
        return Rows[rowIndex].Cells[columnIndex];
      }
    }

    /// <summary>
    /// Header sizes and visibility feed the layout, so their setters rerun UpdateAllBounds; style
    /// setters only swap the object.
    /// </summary>
    public bool ColumnHeadersVisible { get { return m_columnHeadersVisible; } set { m_columnHeadersVisible = value; UpdateAllBounds(); } }

    public CyTableViewStyle DefaultColumnHeadersStyle { get { return m_defaultColumnHeadersStyle; } set { m_defaultColumnHeadersStyle = value; } }

    public int ColumnHeadersHeight { get { return m_columnHeadersHeight; } set { m_columnHeadersHeight = value; UpdateAllBounds(); } }

    public bool RowHeadersVisible { get { return m_rowHeadersVisible; } set { m_rowHeadersVisible = value; UpdateAllBounds(); } }

    public CyTableViewStyle DefaultRowHeadersStyle { get { return m_defaultRowHeadersStyle; } set { m_defaultRowHeadersStyle = value; } }

    public int RowHeadersWidth { get { return m_rowHeadersWidth; } set { m_rowHeadersWidth = value; UpdateAllBounds(); } }

    /// <summary>
    /// A replacement header cell is linked back to this table; null is accepted and left unlinked.
    /// </summary>
    public CyTableViewTopLeftHeaderCell TopLeftHeaderCell { get { return m_topLeftHeaderCell; } set { m_topLeftHeaderCell = value; if (m_topLeftHeaderCell != null) { m_topLeftHeaderCell.OwningTable = this; } } }
    #endregion

    #region Bounds Updating

    /// <summary>
    /// Raises Changing before and Changed after the flag flips. While suspended, UpdateAllBounds,
    /// MarkAllInheritedStylesDirty, Invalidate for elements and InvalidateChildren defer or skip
    /// their work.
    /// </summary>
    public void SuspendBoundsUpdates() {
      OnSuspendBoundsUpdatesStateChanging(EventArgs.Empty);
      m_boundsUpdatesSuspened = true;
      OnSuspendBoundsUpdatesStateChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Runs the deferred layout, if any was requested, between Changing and Changed, then repaints
    /// the whole table, so work requested during the suspension is done once here.
    /// </summary>
    public void ResumeBoundsUpdates() {
      OnSuspendBoundsUpdatesStateChanging(EventArgs.Empty);
      m_boundsUpdatesSuspened = false;
      if (BoundsDirty) {
        PerformBoundsDirtyCleanUp();
        BoundsDirty = false;
      }
      OnSuspendBoundsUpdatesStateChanged(EventArgs.Empty);

      Invalidate();
    }

    /// <summary>
    /// Hook for subclasses that defer more work; the base only relayouts.
    /// </summary>
    protected virtual void PerformBoundsDirtyCleanUp() {
      UpdateAllBounds();
    }

    internal bool BoundsDirty { get { return m_boundsDirty; } set { m_boundsDirty = value; } }

    public bool BoundsUpdatesSuspended { get { return m_boundsUpdatesSuspened; } }

    /// <summary>
    /// True while UpdateAllBounds runs, suspended or not, so overrides reached from the layout pass
    /// can tell.
    /// </summary>
    protected bool UpdatingAllBoundsInProgress { get; private set; }

    #region Actual bounds updating methods

    /// <summary>
    /// The single layout pass. It places the top-left header, each visible column left to right,
    /// then each visible row without a collapsed ancestor top to bottom, with its header,
    /// plus/minus, checkbox, image and cells. Example: row headers 41, columns 100 and 80, header
    /// height 22 and three 20-pixel rows give column lefts 41 and 141, a content size of 221×82 and
    /// column heights of 60. When suspended it only sets BoundsDirty.
    /// </summary>
    internal void UpdateAllBounds() {
      UpdatingAllBoundsInProgress = true;
      if (!BoundsUpdatesSuspended) {
        // Style invalidation requested during a suspension is done now, before bounds are
        // computed.
        if (m_markAllInheritedStylesDirtyNeedsUpdating) {
          MarkAllInheritedStylesDirty();
        }

        // Hierarchy status comes first because every content start position depends on it.
        UpdateRowsUseHierarchyStatus();
        var size        = new Size(0, 0);
        var boundsPoint = new Point(0, 0);
        if (ColumnHeadersVisible) {
          if (RowHeadersVisible) {
            UpdateCellBounds(TopLeftHeaderCell, 0, boundsPoint.X, boundsPoint.Y, RowHeadersWidth, ColumnHeadersHeight);
            boundsPoint.X += TopLeftHeaderCell.BoundsWidth;
          }

          foreach (var column in Columns.GetItems(CyTableViewState.Visible, CyTableViewState.None)) {
            // Column bounds start below the header band while header cells sit at the top; both
            // share the same left edge.
            column.Left = boundsPoint.X;
            column.Top  = ColumnHeadersHeight;
            UpdateCellBounds(column.HeaderCell, 0, boundsPoint.X, boundsPoint.Y, column.Width, ColumnHeadersHeight);
            boundsPoint.X = boundsPoint.X + column.Bounds.Width;
          }

          boundsPoint.Y += ColumnHeadersHeight;
        }
        else {
          // Without column headers no header cell is placed; columns simply start after the row
          // header width.
          if (RowHeadersVisible) { boundsPoint.X += RowHeadersWidth; }

          foreach (var column in Columns.GetItems(CyTableViewState.Visible, CyTableViewState.None)) {
            column.Left = boundsPoint.X;
            column.Top = 0;
            boundsPoint.X = boundsPoint.X + column.Bounds.Width;
          }
        }

        var firstRow     = false;
        // With no displayed rows, the scroll step stays at the default row height.
        var minHeight    = CyTableViewRow.DefaultHeight;
        size.Width       = boundsPoint.X;
        // Row bounds exclude the row header: 221 minus 41 gives 180 in the example.
        var contentWidth = size.Width - (RowHeadersVisible ? RowHeadersWidth : 0);
        foreach (var row in GetAllRows(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed)) {
          if (!firstRow) {
            minHeight = row.Height;
            firstRow  = true;
          }
          minHeight = Math.Min(minHeight, row.Height);
          boundsPoint.X = 0;
          var level     = row.Level;
          if (RowHeadersVisible) {
            UpdateCellBounds(row.HeaderCell, level, boundsPoint.X, boundsPoint.Y, RowHeadersWidth, row.Height);
            boundsPoint.X = boundsPoint.X + row.HeaderCell.Bounds.Width;
          }
          row.SetBounds(boundsPoint.X, boundsPoint.Y, contentWidth, row.Height);
          // Order matters: the image is placed after the checkbox's right edge, so checkbox bounds
          // are set first.
          UpdatePlusMinusBounds(row, level);
          UpdateCheckBoxBounds(row, level);
          UpdateImageBounds(row, row.CheckBoxBounds.Right, level);
          foreach (var cell in row.Cells.GetItems(CyTableViewState.Visible, CyTableViewState.None)) {
            // A cell that spans all columns takes the row's full content width, and the next cell
            // starts at its right edge.
            var width = cell.SpansAllColumns ? row.BoundsWidth : Columns[cell.ColumnIndex].Width;
            UpdateCellBounds(cell, level, boundsPoint.X, boundsPoint.Y, width, row.Height);
            boundsPoint.X = cell.Bounds.Right;
          }
          boundsPoint.Y += row.Height;
        }

        m_worldControl.VerticalScroll.SmallChange = minHeight;

        size.Height = boundsPoint.Y;
        // Columns cover all row space below the header: 82 minus 22 is 60 in the example.
        var contentHeight = size.Height - (ColumnHeadersVisible ? ColumnHeadersHeight : 0);
        foreach (var column in Columns.GetItems(CyTableViewState.Visible, CyTableViewState.None)) {
          column.BoundsHeight = contentHeight;
        }

        // Frozen pane sizes depend on the new header and frozen row sizes, so they are refreshed
        // before the scroll range is set and the table repainted.
        UpdateFrozenControlSizes();
        _updateScrollSize(size);
        Invalidate(true);
      }
      else {
        BoundsDirty = true;
      }
      UpdatingAllBoundsInProgress = false;
    }

    internal void UpdateRowsUseHierarchyStatus() {
      m_rowsUseHierarchy = ContainsChildern(Rows);
    }

    /// <summary>
    /// Left edge where a row's first-column content can begin. Example with Indent 19, hierarchy
    /// and ShowRootPlusMinus on, level 2 and 41-pixel row headers: 19×2 + 19 + 41 = 98. Without
    /// hierarchy the 19-pixel plus/minus slot is not reserved, so level 0 content starts right
    /// after the row header.
    /// </summary>
    private int _getRowContentStartLeftPos(int rowLevel) {
      int leftPos;
      if (RowsUseHierarchy && ShowRootPlusMinus) {
        leftPos = (Indent * rowLevel) + PlusMinusIndent;
      } else {
        leftPos = (Indent * rowLevel);
      }

      if (RowHeadersVisible) {
        leftPos += RowHeadersWidth;
      }
      return leftPos;
    }

    /// <summary>
    /// The image sits after the checkbox plus spacing when one is shown, otherwise at the content
    /// start; a row without a valid image index gets a zero-sized box. CenterRectOnRect places it
    /// within the row's vertical extent.
    /// </summary>
    private Rectangle _getRowImageBounds(CyTableViewRow row, int checkBoxRight, int rowLevel) {
      var leftPos = row.ShowCheckBox ? checkBoxRight + m_spacing : _getRowContentStartLeftPos(rowLevel);
      int iconWidth, iconHeight;
      if (HasImage(row)) {
        iconWidth  = m_images.ImageSize.Width;
        iconHeight = m_images.ImageSize.Height;
      }
      else {
        iconWidth  = 0;
        iconHeight = 0;
      }
      var iconBounds = new Rectangle(leftPos, 0, iconWidth, iconHeight);
      iconBounds = CyBasic.CenterRectOnRect(iconBounds, new Rectangle(iconBounds.X, row.Bounds.Y, iconBounds.Width, row.Bounds.Height));
      return iconBounds;
    }

    /// <summary>
    /// The checkbox starts at the content start and is zero-sized when the row shows none;
    /// CenterRectOnRect places it within the row's vertical extent.
    /// </summary>
    private Rectangle _getCheckBoxBounds(CyTableViewRow row, int rowLevel) {
      var leftPos = _getRowContentStartLeftPos(rowLevel);
      int width, height;
      if (row.ShowCheckBox) {
        width  = m_checkBoxSize.Width;
        height = m_checkBoxSize.Height;
      }
      else {
        width  = 0;
        height = 0;
      }
      var checkBoxBounds = new Rectangle(leftPos, 0, width, height);
      checkBoxBounds = CyBasic.CenterRectOnRect(checkBoxBounds, new Rectangle(checkBoxBounds.X, row.Bounds.Y, checkBoxBounds.Width, row.Bounds.Height));
      return checkBoxBounds;
    }

    /// <summary>
    /// The slot is the PlusMinusIndent-wide strip just left of the content start, as tall as the
    /// row; content start 98 gives a slot from X 79 to 98. The glyph is clamped to the slot, or
    /// zero-sized when plus/minus is off or a root row has ShowRootPlusMinus off, then placed in
    /// the slot.
    /// </summary>
    private Rectangle _getPlusMinusBounds(Rectangle rowBounds,int rowLevel) {
      var leftPos       = _getRowContentStartLeftPos(rowLevel) - PlusMinusIndent;
      var maxPlusMinus  = new Rectangle(leftPos, rowBounds.Top, PlusMinusIndent, rowBounds.Height);
      var plusMinusSize = (ShowPlusMinus && (ShowRootPlusMinus || rowLevel != 0)) ? new Size(Math.Min(m_plusMinusSize.Width, maxPlusMinus.Width), Math.Min(m_plusMinusSize.Height, maxPlusMinus.Height)) : new Size(0, 0);
      var r             = new Rectangle(0, 0, plusMinusSize.Width, plusMinusSize.Height);
      r                 = CyBasic.CenterRectOnRect(r, maxPlusMinus);
      return r;
    }

    /// <summary>
    /// Width reserved for an error icon plus one spacing gap.
    /// </summary>
    private int GetPrefferedErrorIconWidth() {
      return CyTableViewCell.ErrorImageSize.Width + m_spacing;
    }

    /// <summary>
    /// Right edge of the tree part of a first-column cell: the image box, which falls back to the
    /// checkbox or content start when absent, plus one spacing gap when an image or checkbox is
    /// shown.
    /// </summary>
    private int GetTreeStructurePrefferedRight(CyTableViewCell cell) {
      var imageBounds = _getRowImageBounds(cell.OwningRow, cell.OwningRow.CheckBoxBounds.Right, cell.OwningRow.Level);
      if (HasImage(cell.OwningRow) || cell.OwningRow.ShowCheckBox) {
        imageBounds.Width += m_spacing;
      }
      return imageBounds.Right;
    }

    public Size GetPrefferedSize(CyTableViewCell cell, Graphics g, int widthRestriction, int heightRestriction) {
      return GetPrefferedSize(cell, g, widthRestriction, heightRestriction, cell.InheritedStyle);
    }

    /// <summary>
    /// Width a cell needs beyond its content: the error icon when errors show and text exists,
    /// plus, in the first visible column, the tree part measured from the cell's left. Example:
    /// cell left 41 and tree right 101 reserve 60.
    /// </summary>
    public int GetReservedWidth(CyTableViewCell cell) {
      var reservedWidth = 0;
      if (cell.ShowErrors && !string.IsNullOrEmpty(cell.ErrorText)) {
        reservedWidth += GetPrefferedErrorIconWidth();
      }
      if (cell.OwningRow != null && IsFirstVisibleColumn(cell.ColumnIndex)) {
        var treeStructurePrefferedRight = GetTreeStructurePrefferedRight(cell);
        reservedWidth += treeStructurePrefferedRight - cell.Left;
      }
      return reservedWidth;
    }

    /// <summary>
    /// Measures content within the width left after the reserved part, then adds the reserved part
    /// back, so the result is a full cell width.
    /// </summary>
    public Size GetPrefferedSize(CyTableViewCell cell, Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style) {
      var reservedWidth   = GetReservedWidth(cell);
      var prefferedSize   = cell.GetPrefferedContentSize(g, widthRestriction - reservedWidth, heightRestriction, style);
      prefferedSize.Width += reservedWidth;

      return prefferedSize;
    }

    /// <summary>
    /// Sets the outer bounds, then derives the content area. For a spanning cell or one in the
    /// first visible column, content starts after the image, else after the checkbox, else at the
    /// tree start, keeping the cell's right edge. With error text shown, the icon is placed and the
    /// content shrinks around it; otherwise error bounds are cleared.
    /// </summary>
    private void UpdateCellBounds(CyTableViewCell cell, int rowLevel, int locX, int locY, int width, int height) {
      cell.SetBounds(locX, locY, width, height);
      var contentBounds = cell.Bounds;

      if (cell.OwningRow != null) {
        if (cell.SpansAllColumns || IsFirstVisibleColumn(cell.ColumnIndex)) {
          var originalRight = contentBounds.Right;
          if (HasImage(cell.OwningRow)) {
            var imageBounds     = _getRowImageBounds(cell.OwningRow, cell.OwningRow.CheckBoxBounds.Right, rowLevel);
            contentBounds.X     = imageBounds.Right + m_spacing;
          }
          else if (cell.OwningRow.ShowCheckBox) {
            var checkBoxBounds  = _getCheckBoxBounds(cell.OwningRow, rowLevel);
            contentBounds.X     = checkBoxBounds.Right + m_spacing;
          }
          else {
            contentBounds.X     = _getRowContentStartLeftPos(rowLevel);
          }

          // The right edge is kept: a cell from 41 to 141 whose content starts at 98 keeps 43
          // pixels of content.
          contentBounds.Width = originalRight - contentBounds.X;
        }
      }

      // Row header cells follow ShowRowErrors; all other cells follow ShowCellErrors.
      var showErrors = cell is CyTableViewRowHeaderCell ? ShowRowErrors : ShowCellErrors;
      if (showErrors && !string.IsNullOrEmpty(cell.ErrorText)) {
        UpdateCellErrorIconBounds(cell, contentBounds.X);

        switch (cell.ErrorIconAlignment) {
          case CyErrorIconAlignment.Left:
            // Left icon: content moves right by the icon width plus spacing and narrows by the
            // same amount.
            cell.SetContentBounds(contentBounds.X + CyTableViewCell.ErrorImageSize.Width + m_spacing, contentBounds.Y, contentBounds.Width - CyTableViewCell.ErrorImageSize.Width - m_spacing, cell.Bounds.Height);
            break;
          case CyErrorIconAlignment.Right:
            // Right icon: content ends where the icon begins; content from 98 to 141 with the icon
            // at 122 becomes 98 to 122.
            cell.SetContentBounds(contentBounds.X, contentBounds.Y, contentBounds.Width - (contentBounds.Right - cell.ErrorBounds.Left), cell.Bounds.Height);
            break;
          default:
            // Any other alignment is handled like Right.
            cell.SetContentBounds(contentBounds.X, contentBounds.Y, contentBounds.Width - (contentBounds.Right - cell.ErrorBounds.Left), cell.Bounds.Height);
            break;
        }
      } else {
        cell.SetErrorBounds(0, 0, 0, 0);
        cell.SetContentBounds(contentBounds.X, contentBounds.Y, contentBounds.Width, contentBounds.Height);
      }
    }

    /// <summary>
    /// The box is emptied when the row has no visible cell. When it would reach past the right edge
    /// of the first visible cell's column, the Math.Max expression is negative, so the width
    /// becomes 0.
    /// </summary>
    private void UpdatePlusMinusBounds(CyTableViewRow row, int rowLevel) {
      var bounds = _getPlusMinusBounds(row.Bounds, rowLevel);

      var firstVisibleCell = row.Cells.GetFirstItem(CyTableViewState.Visible, CyTableViewState.None);
      if (firstVisibleCell == null) {
        bounds = Rectangle.Empty;
      }
      else if (firstVisibleCell.SpansAllColumns == false && firstVisibleCell.ColumnIndex >= 0 && bounds.Right > Columns[firstVisibleCell.ColumnIndex].Right) {
        bounds.Width = Math.Max(Columns[firstVisibleCell.ColumnIndex].Right - bounds.Right, 0);
      }

      row.SetPlusMinusBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// Same emptying and width rule as for the plus/minus box.
    /// </summary>
    private void UpdateCheckBoxBounds(CyTableViewRow row, int rowLevel) {
      var bounds        = _getCheckBoxBounds(row, rowLevel);

      var firstVisibleCell = row.Cells.GetFirstItem(CyTableViewState.Visible, CyTableViewState.None);
      if (firstVisibleCell == null) {
        bounds = Rectangle.Empty;
      }
      else if (firstVisibleCell.SpansAllColumns == false && firstVisibleCell.ColumnIndex >= 0 && bounds.Right > Columns[firstVisibleCell.ColumnIndex].Right) {
        bounds.Width = Math.Max(Columns[firstVisibleCell.ColumnIndex].Right - bounds.Right, 0);
      }

      row.SetCheckBoxBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// Same emptying and width rule, applied to the row image.
    /// </summary>
    private void UpdateImageBounds(CyTableViewRow row, int checkBoxRight, int rowLevel) {
      var bounds = _getRowImageBounds(row, checkBoxRight, rowLevel);

      var firstVisibleCell = row.Cells.GetFirstItem(CyTableViewState.Visible, CyTableViewState.None);
      if (firstVisibleCell == null) {
        bounds = Rectangle.Empty;
      }
      else if (firstVisibleCell.SpansAllColumns == false && firstVisibleCell.ColumnIndex >= 0 &&  bounds.Right > Columns[firstVisibleCell.ColumnIndex].Right) {
        bounds.Width = Math.Max(Columns[firstVisibleCell.ColumnIndex].Right - bounds.Right, 0);
      }

      row.SetImageBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// Left alignment puts the icon at the content start; any other alignment puts it flush right,
    /// less one spacing gap. If the content start lies right of that X, the icon gets width 0.
    /// Example: cell top 100, height 22 and a 16-high icon give Y 103.
    /// </summary>
    private void UpdateCellErrorIconBounds(CyTableViewCell cell, int contentBoundsX) {
      int x;
      switch (cell.ErrorIconAlignment) {
        case CyErrorIconAlignment.Left:
          x = contentBoundsX;
          break;
        case CyErrorIconAlignment.Right:
          x = cell.Right - CyTableViewCell.ErrorImageSize.Width - m_spacing;
          break;
        default:
          x = cell.Right - CyTableViewCell.ErrorImageSize.Width - m_spacing;
          break;
      }
      var y           = cell.Top;
      var imageHeight = CyTableViewCell.ErrorImageSize.Height;
      if (imageHeight > cell.BoundsHeight) { //If the cell is too short to fit the error image
        imageHeight = cell.BoundsHeight;
      }
      else { //If the cell is tall enough to fit the error image
        y = y + ((cell.BoundsHeight - imageHeight) / 2);
      }
      var width = CyTableViewCell.ErrorImageSize.Width;
      if (contentBoundsX > x) {
        width = 0;
      }
      cell.SetErrorBounds(x, y, width, imageHeight);
    }

    #endregion

    /// <summary>
    /// A row has an image only when its ImageIndex is a valid index into Images; negative or
    /// too-large indexes mean none.
    /// </summary>
    private bool HasImage(CyTableViewRow row) {
      return Images.ContainsIndex(row.ImageIndex);
    }

    private bool RowsUseHierarchy { get { return m_rowsUseHierarchy; } }

    public bool ShowCellErrors {
      get { return m_showCellErrors; }
      set {
        m_showCellErrors = value;
        UpdateAllBounds();
      }
    }

    public bool ShowRowErrors {
      get { return m_showRowErrors; }
      set {
        m_showRowErrors = value;
        UpdateAllBounds();
      }
    }

    private void _updateScrollSize(Size size) {
      AutoScrollMinSize = size;
    }

    /// <summary>
    /// Scrolls so the element's top-left corner lands just past the frozen area. Example: a World
    /// element at 500, 300 with frozen width 141 and frozen height 22 sets the scroll position to
    /// 359, 278.
    /// </summary>
    internal void ScrollToTopLeft(CyTableViewElement element) {
      var clientLoc = PointToClient(element.Bounds.Location, element.CoordinateSystem);
      var worldLoc  = PointFromClient(clientLoc, CyCoordinateSystem.World);
      worldLoc.X    = worldLoc.X - GetFrozenWidth();
      worldLoc.Y    = worldLoc.Y - GetFrozenHeight();
      AutoScrollPosition = worldLoc;
    }

    /// <summary>
    /// Vertical only: X is set to the current horizontal offset, the negated AutoScrollPosition.X,
    /// so the horizontal position stays.
    /// </summary>
    internal void ScrollToTop(CyTableViewElement element) {
      var clientLoc = PointToClient(element.Bounds.Location, element.CoordinateSystem);
      var worldLoc  = PointFromClient(clientLoc, CyCoordinateSystem.World);
      worldLoc.X    = -AutoScrollPosition.X;
      worldLoc.Y    = worldLoc.Y - GetFrozenHeight();
      AutoScrollPosition = worldLoc;
    }

    /// <summary>
    /// Aligns the element's bottom with the viewport bottom: world Y 300, height 20 and a 300-pixel
    /// viewport give Y 20, showing the element at 280 to 300.
    /// </summary>
    internal void ScrollToBottom(CyTableViewElement element) {
      var clientLoc = PointToClient(element.Bounds.Location, element.CoordinateSystem);
      var worldLoc  = PointFromClient(clientLoc, CyCoordinateSystem.World);
      worldLoc.X    = -AutoScrollPosition.X;
      worldLoc.Y    = worldLoc.Y - (ScrollControlClientSize.Height - element.BoundsHeight);
      AutoScrollPosition = worldLoc;
    }

    /// <summary>
    /// Aligns the element's right edge with the viewport's right edge, keeping the vertical offset.
    /// </summary>
    internal void ScrollToRight(CyTableViewElement element) {
      var clientLoc = PointToClient(element.Bounds.Location, element.CoordinateSystem);
      var worldLoc  = PointFromClient(clientLoc, CyCoordinateSystem.World);
      worldLoc.X    = worldLoc.X - (ScrollControlClientSize.Width - element.BoundsWidth);
      worldLoc.Y    = -AutoScrollPosition.Y;
      AutoScrollPosition = worldLoc;
    }

    /// <summary>
    /// Puts the element's left edge just past the frozen width, keeping the vertical offset.
    /// </summary>
    internal void ScrollToLeft(CyTableViewElement element) {
      var clientLoc = PointToClient(element.Bounds.Location, element.CoordinateSystem);
      var worldLoc  = PointFromClient(clientLoc, CyCoordinateSystem.World);
      worldLoc.X    = worldLoc.X - GetFrozenWidth();
      worldLoc.Y    = -AutoScrollPosition.Y;
      AutoScrollPosition = worldLoc;
    }

    /// <summary>
    /// Does nothing when there is no current cell.
    /// </summary>
    public void EnsureCurrentCellVisible(CyScrollPosition pos) {
      EnsureCellVisible(CurrentCell, pos);
    }

    /// <summary>Scrolls the current cell into view at the top left, where it is hidden.</summary>
    public void EnsureCurrentCellVisible() {
      EnsureCurrentCellVisible(CyScrollPosition.TopLeft);
    }

    /// <summary>
    /// Compares the cell's client bounds with the viewport minus the frozen area; an axis scrolls
    /// only when the cell is under the frozen part or past the far edge. Middle is handled like
    /// Top, and the horizontal write happens before the vertical one.
    /// </summary>
    internal void EnsureCellVisible(CyTableViewCell cell, CyScrollPosition pos) {
      if (cell != null) {
        var cellBounds   = cell.ClientBounds();
        var clientBounds = ScrollControlClientRectangle;
        switch (pos) {
          case CyScrollPosition.TopLeft:
            if ((clientBounds.Left + GetFrozenWidth()) > cellBounds.Left || cellBounds.Right > ScrollControlClientRectangle.Right) {
              ScrollToLeft(cell);
            }
            if ((clientBounds.Top + GetFrozenHeight()) > cellBounds.Top || cellBounds.Bottom > ScrollControlClientRectangle.Bottom) {
              ScrollToTop(cell);
            }
            break;
          case CyScrollPosition.TopRight:
            if ((clientBounds.Left + GetFrozenWidth()) > cellBounds.Left || cellBounds.Right > ScrollControlClientRectangle.Right) {
              ScrollToRight(cell);
            }
            if ((clientBounds.Top + GetFrozenHeight()) > cellBounds.Top || cellBounds.Bottom > ScrollControlClientRectangle.Bottom) {
              ScrollToTop(cell);
            }
            break;
          case CyScrollPosition.BottomLeft:
            if ((clientBounds.Left + GetFrozenWidth()) > cellBounds.Left || cellBounds.Right > ScrollControlClientRectangle.Right) {
              ScrollToLeft(cell);
            }
            if ((clientBounds.Top + GetFrozenHeight()) > cellBounds.Top || cellBounds.Bottom > ScrollControlClientRectangle.Bottom) {
              ScrollToBottom(cell);
            }
            break;
          case CyScrollPosition.BottomRight:
            if ((clientBounds.Left + GetFrozenWidth()) > cellBounds.Left || cellBounds.Right > ScrollControlClientRectangle.Right) {
              ScrollToRight(cell);
            }
            if ((clientBounds.Top + GetFrozenHeight()) > cellBounds.Top || cellBounds.Bottom > ScrollControlClientRectangle.Bottom) {
              ScrollToBottom(cell);
            }
            break;
          case CyScrollPosition.Left:
            if ((clientBounds.Left + GetFrozenWidth()) > cellBounds.Left || cellBounds.Right > ScrollControlClientRectangle.Right) {
              ScrollToLeft(cell);
            }
            break;
          case CyScrollPosition.Right:
            if ((clientBounds.Left + GetFrozenWidth()) > cellBounds.Left || cellBounds.Right > ScrollControlClientRectangle.Right) {
              ScrollToRight(cell);
            }
            break;
          case CyScrollPosition.Top:
          case CyScrollPosition.Middle:
            if ((clientBounds.Top + GetFrozenHeight()) > cellBounds.Top || cellBounds.Bottom > ScrollControlClientRectangle.Bottom) {
              ScrollToTop(cell);
            }
            break;
          case CyScrollPosition.Bottom:
            if ((clientBounds.Top + GetFrozenHeight()) > cellBounds.Top || cellBounds.Bottom > ScrollControlClientRectangle.Bottom) {
              ScrollToBottom(cell);
            }
            break;
        }
      }
    }

    public void Sort(CyTableViewColumn sortColumn, CyTableViewSortDirection direction) {
      Sort(new[] {sortColumn}, direction);
    }

    /// <summary>
    /// Sorts each level of the tree separately with one comparison: frozen rows before unfrozen
    /// ones, then each sort column in turn until one differs, using the column's comparer or
    /// DefaultComparer, negated for Descending. Only the first column is recorded as SortedColumn;
    /// an empty sequence makes all rows compare equal and leaves it null.
    /// </summary>
    public void Sort(IEnumerable<CyTableViewColumn> sortColumns, CyTableViewSortDirection direction) {
      Comparison<CyTableViewRow> rowComparison = (row1, row2) => {
        if (row1.Frozen && !row2.Frozen) { return -1; }
        if (row2.Frozen) { return 1; }

        var result = 0;

        foreach (var sortColumn in sortColumns) {
          var colComparison = sortColumn.Comparer == null ? DefaultComparer : sortColumn.Comparer;
          // Cells are taken by the column's Index, so every sorted row needs a cell at that index.
          result = colComparison.Invoke(row1.Cells[sortColumn.Index], row2.Cells[sortColumn.Index]);

          if (result != 0) {
            break;
          }
        }

        if (direction == CyTableViewSortDirection.Descending) {
          result = -1 * result;
        }

        return result;
      };

      SortRowCollections(Rows, rowComparison);

      SortedColumn = null;
      foreach (var sortColumn in sortColumns) {
        SortedColumn = sortColumn;
        break;
      }
      SortOrder    = direction;

      // The layout places rows in their new order; OnSorted then drops the display index cache.
      UpdateAllBounds();
      OnSorted();
    }

    /// <summary>
    /// With an alternating row style, sorting changes which rows are odd or even, so styles are
    /// marked stale.
    /// </summary>
    protected virtual void OnSorted() {
      m_rowDisplayIndexCache = null;
      if (AlternatingRowStyle != null) {
        MarkAllInheritedStylesDirty();
      }
    }

    /// <summary>
    /// The placeholder row is taken out so the comparison never sees it, then put back; each child
    /// collection is sorted recursively on its own.
    /// </summary>
    internal void SortRowCollections(CyTableViewRowCollection rowCollection, Comparison<CyTableViewRow> comparer) {
      var placeholder = rowCollection.GetPlaceholder();
      rowCollection.RemovePlaceholder();

      rowCollection.Sort(comparer);

      if (placeholder != null) {
        rowCollection.AddPlaceholder(placeholder);
      }

      foreach (var row in rowCollection) {
        SortRowCollections(row.Rows, comparer);
      }
    }

    public Comparison<CyTableViewCell> DefaultComparer { get; set; }

    public CyTableViewColumn SortedColumn { get; private set; }

    public CyTableViewSortDirection SortOrder { get; private set; }

    /// <summary>
    /// Nulls sort first, both for a missing cell and for a null value; otherwise values compare by
    /// their ToString text through the alphanumeric string comparison.
    /// </summary>
    public static int AlphaNumericComparer(CyTableViewCell cell1, CyTableViewCell cell2) {
      if (cell1 == null) {
        return cell2 == null ? 0 : -1;
      }
      if (cell2 == null) {
        return 1;
      }

      var value1 = cell1.Value;
      var value2 = cell2.Value;

      if (value1 == null) {
        return value2 == null ? 0 : -1;
      }
      if (value2 == null) {
        return 1;
      }

      return CyBasic.CompareAlphaNumericStrings(value1.ToString(), value2.ToString());
    }

    #endregion

    #region Point/Rectangle Translation

    /// <summary>
    /// Client equals world plus AutoScrollPosition: with AutoScrollPosition (-50, -200), world
    /// point (300, 400) becomes client point (250, 200).
    /// </summary>
    private Point _adjustByScrollToClient(Point point) {
      return new Point(point.X + AutoScrollPosition.X, point.Y + AutoScrollPosition.Y);
    }

    /// <summary>
    /// The inverse: client (250, 200) goes back to world (300, 400).
    /// </summary>
    private Point _adjustByScrollFromClient(Point point) {
      return new Point(point.X - AutoScrollPosition.X, point.Y - AutoScrollPosition.Y);
    }

    /// <summary>
    /// HFrozen keeps X and scrolls Y, VFrozen keeps Y and scrolls X, World scrolls both and Client
    /// is unchanged; Screen turns a screen point into this control's client coordinates.
    /// </summary>
    internal Point PointToClient(Point pt, CyCoordinateSystem system) {
      var adjustedPoint = _adjustByScrollToClient(pt);

      switch (system) {
        case (CyCoordinateSystem.Screen):
          return base.PointToClient(pt);
        case (CyCoordinateSystem.Client):
          return pt;
        case (CyCoordinateSystem.HFrozen):
          return new Point(pt.X, adjustedPoint.Y);
        case (CyCoordinateSystem.VFrozen):
          return new Point(adjustedPoint.X, pt.Y);
        case (CyCoordinateSystem.World):
          return new Point(adjustedPoint.X, adjustedPoint.Y);
        default:
          Debug.Assert(false); //not allowed
          return pt;
      }
    }

    /// <summary>
    /// This is the inverse of PointToClient for each system. The two must stay paired, or hit
    /// testing and painting will drift apart while scrolled.
    /// </summary>
    /// <summary>The client point in the coordinates of the cell's bounds.</summary>
    public Point PointFromClient(CyTableViewCell cell, Point clientPt) {
      return PointFromClient(clientPt, cell.CoordinateSystem);
    }

    /// <summary>How far the rows are scrolled.</summary>
    internal Point ScrollPosition {
      // Returns the offset as positive numbers, so AutoScrollPosition (-50, -200) reads as (50,
      // 200). The setter writes the world control directly, whether or not scrollbars are on.
      get { return new Point(-m_worldControl.AutoScrollPosition.X, -m_worldControl.AutoScrollPosition.Y); }
      set { m_worldControl.AutoScrollPosition = value; }
    }

    /// <summary>
    /// Per system, the same rule as PointToClient with the scroll offset subtracted; Screen
    /// converts the point as a screen point, just as PointToClient does.
    /// </summary>
    internal Point PointFromClient(Point clientPt, CyCoordinateSystem toSystem) {
      var adjustedPoint = _adjustByScrollFromClient(clientPt);

      switch (toSystem) {
        case (CyCoordinateSystem.Screen):
          return base.PointToClient(clientPt);
        case (CyCoordinateSystem.Client):
          return clientPt;
        case (CyCoordinateSystem.HFrozen):
          return new Point(clientPt.X, adjustedPoint.Y);
        case (CyCoordinateSystem.VFrozen):
          return new Point(adjustedPoint.X, clientPt.Y);
        case (CyCoordinateSystem.World):
          return new Point(adjustedPoint.X, adjustedPoint.Y);
        default:
          Debug.Assert(false); //not allowed
          return clientPt;
      }
    }

    /// <summary>
    /// Only the location is translated; sizes are the same in every system.
    /// </summary>
    internal Rectangle RectangleToClient(Rectangle rect, CyCoordinateSystem system) {
      var point = PointToClient(rect.Location, system);
      var r     = new Rectangle(point, rect.Size);
      return r;
    }

    /// <summary>
    /// Goes to this control's client coordinates first, then to the screen.
    /// </summary>
    internal Rectangle RectangleToScreen(Rectangle rect, CyCoordinateSystem system) {
      var rectangle = RectangleToClient(rect, system);
      return base.RectangleToScreen(rectangle);
    }

    internal Rectangle RectangleFromClient(Rectangle clientRect, CyCoordinateSystem toSystem) {
      var point = PointFromClient(clientRect.Location, toSystem);
      var r     = new Rectangle(point, clientRect.Size);
      return r;
    }
    #endregion

    #region Drawing

    /// <summary>
    /// Its bounds are taken to screen coordinates, and each pane invalidates its own part.
    /// </summary>
    public void Invalidate(CyTableViewElement element) {
      if (!BoundsUpdatesSuspended) {
        var screenBounds = RectangleToScreen(element.Bounds, element.CoordinateSystem);
        InvalidateChildren(screenBounds);
      }
    }

    /// <summary>
    /// Invalidates the union of the elements' client bounds in one rectangle.
    /// </summary>
    internal void Invalidate(IEnumerable<CyTableViewElement> elements) {
      if (!BoundsUpdatesSuspended) {
        var tracker = new CyBoundsTracker();
        foreach (var element in elements) {
          tracker.Union(element.ClientBounds());
        }
        var screenBounds = RectangleToScreen(tracker.UnionedBounds);
        InvalidateChildren(screenBounds);
      }
    }

    /// <summary>
    /// Each child converts the screen rectangle into its own client coordinates before invalidating
    /// it.
    /// </summary>
    internal void InvalidateChildren(Rectangle screenBounds) {
      if (!BoundsUpdatesSuspended) {
        m_clientDrawer.Invalidate(m_clientDrawer.RectangleToClient(screenBounds));
        m_hFrozenDrawer.Invalidate(m_hFrozenDrawer.RectangleToClient(screenBounds));
        m_vFrozenDrawer.Invalidate(m_vFrozenDrawer.RectangleToClient(screenBounds));
        m_worldControl.Invalidate(m_worldControl.RectangleToClient(screenBounds));
      }
    }

    /// <summary>
    /// Visual-only settings repaint without relayout; Indent, ShowPlusMinus and ShowRootPlusMinus
    /// move things and relayout.
    /// </summary>
    public bool DrawRootShadow {
      get { return m_showRootShadow;}
      set { m_showRootShadow = value;Invalidate();}
    }

    public Color RootShadowColor {
      get { return m_rootShadowColor;}
      set { m_rootShadowColor = value; Invalidate();}
    }

    /// <summary>
    /// Fixed 19-pixel width of the plus/minus slot and of the root shadow strip.
    /// </summary>
    private int PlusMinusIndent { get { return 19; } }

    public int Indent {
      get { return m_indent;}
      set { m_indent = value; UpdateAllBounds();}
    }

    public bool ShowLines {
      get { return m_showLines; }
      set { m_showLines = value; Invalidate(true); }
    }

    public bool ShowRootLine {
      get { return m_showRootLine; }
      set { m_showRootLine = value; Invalidate(true); }
    }

    public bool ShowPlusMinus {
      get { return m_showPlusMinus; }
      set { m_showPlusMinus = value; UpdateAllBounds(); }
    }

    public bool ShowRootPlusMinus {
      get { return m_showRootPlusMinus; }
      set { m_showRootPlusMinus = value; UpdateAllBounds(); }
    }

    public Color LineColor {
      get { return m_lineColor;}
      set { m_lineColor = value; Invalidate(true);}
    }

    public DashStyle LineStyle {
      get { return m_lineStyle; }
      set { m_lineStyle = value; Invalidate(true); }
    }

    /// <summary>
    /// Row header width plus the widths of visible frozen columns up to the first visible unfrozen
    /// one; hidden columns are skipped. Headers of 41 and frozen columns of 100 and 60 followed by
    /// an unfrozen column give 201; a frozen column after an unfrozen one does not count.
    /// </summary>
    internal int GetFrozenWidth() {
      var width = 0;
      if (RowHeadersVisible) {
        width += RowHeadersWidth;
      }

      foreach (var column in Columns) {
        if (column.Visible) {
          if (column.Frozen) {
            width += column.Width;
          } else {
            break;
          }
        }
      }
      return width;
    }

    /// <summary>
    /// Column header height plus the leading displayed frozen rows in traversal order, stopping at
    /// the first displayed unfrozen row. Two frozen 20-pixel rows under a 22-pixel header give 62.
    /// </summary>
    internal int GetFrozenHeight() {
      var height = 0;
      if (ColumnHeadersVisible) {
        height += ColumnHeadersHeight;
      }
      
      foreach (var row in GetAllRows()) {
        if (row.Visible && !row.AncestorCollapsed) {
          if (row.Frozen) {
            height += row.Height;
          } else {
            break;
          }
        }
      }
      return height;
    }

    /// <summary>
    /// One entry per coordinate system, so each element can look up the clip and transform of its
    /// own system.
    /// </summary>
    internal Dictionary<CyCoordinateSystem, CyCoordinateData> GetDrawingData(Rectangle clipRect, Matrix transform) {
      var dictionary = new Dictionary<CyCoordinateSystem, CyCoordinateData>();
      foreach (CyCoordinateSystem system in Enum.GetValues(typeof(CyCoordinateSystem))) {
        dictionary.Add(system, new CyCoordinateData(this, system, transform, clipRect));
      }
      return dictionary;
    }

    /// <summary>
    /// Frozen elements are tested against the whole viewport; columns against the strip right of
    /// the frozen width, rows against the strip below the frozen height, and other elements against
    /// the unfrozen corner.
    /// </summary>
    internal bool BoundsIntersectDisplayedArea(CyTableViewElement element) {
      var bounds = element.ClientBounds();
      var clientBounds = ScrollControlClientRectangle;
      if (element.IsFrozen) {
        return bounds.IntersectsWith(clientBounds);
      } else if (element is CyTableViewColumn) {
        var p = new Point(GetFrozenWidth(), GetFrozenHeight());
        var r = new Rectangle(p.X, clientBounds.Y, clientBounds.Right - p.X, clientBounds.Bottom);
        return bounds.IntersectsWith(r);
      } else if (element is CyTableViewRow) {
        var p = new Point(GetFrozenWidth(), GetFrozenHeight());
        var r = new Rectangle(clientBounds.X, p.Y, clientBounds.Right, clientBounds.Bottom - p.Y);
        return bounds.IntersectsWith(r);
      } else {
        var p = new Point(GetFrozenWidth(), GetFrozenHeight());
        var r = new Rectangle(p, new Size(clientBounds.Right - p.X, clientBounds.Bottom -p.Y));
        return bounds.IntersectsWith(r);
      }
    }

    /// <summary>
    /// Visible part of the element in client coordinates: clipped to the whole viewport for frozen
    /// elements and to the unfrozen corner otherwise; empty when nothing shows.
    /// </summary>
    public Rectangle GetDisplayedClientRectangle(CyTableViewElement element) {
      var bounds         = element.ClientBounds();
      var clientBounds   = ScrollControlClientRectangle;
      var p              = new Point(GetFrozenWidth(), GetFrozenHeight());
      var notFrozenRect  = new Rectangle(p, new Size(clientBounds.Right - p.X, clientBounds.Bottom - p.Y));
      var displayedRect  = element.IsFrozen ? clientBounds : notFrozenRect;
      displayedRect.Intersect(bounds);

      return displayedRect;
    }

    /// <summary>
    /// The drawers skip OnPaintBackground, so this fill is their only background.
    /// </summary>
    internal void DrawBackground(Graphics g, Rectangle clipRectangle) {
      using (var brush = new SolidBrush(BackColor)) {
        g.FillRectangle(brush, clipRectangle);
      }
    }

    /// <summary>
    /// Skipped entirely when no column is visible. Rows are drawn last to first, so where pieces
    /// overlap, rows nearer the top end up on top. Plus/minus and lines are drawn for every row,
    /// even outside the clip, because a line from a row to its next sibling can cross the clip
    /// through the rows between them.
    /// </summary>
    internal void DrawRows(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data) {
      var firstVisibleCell = Columns.GetFirstItem(CyTableViewState.Visible, CyTableViewState.None);
      if (firstVisibleCell != null) {
        var firstVisibleColumnIndex = firstVisibleCell.Index;

        foreach (var row in GetAllRowsInReverse(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed)) {
          bool drawContents = row.Bounds.IntersectsWith(data[row.CoordinateSystem].ClipRect);
          if (drawContents) {
            DrawCells(g, data, row);
            DrawImage(g, data, row, firstVisibleColumnIndex);
            DrawCheckBox(g, data, row, firstVisibleColumnIndex);
          }
          DrawPlusMinusAndLines(g, data, row, firstVisibleColumnIndex);
        }
      }
    }

    internal void DrawCells(Graphics g,Dictionary<CyCoordinateSystem, CyCoordinateData> data,CyTableViewRow row) {
      // Reverse order, so earlier cells are painted over later ones where they overlap; each cell
      // gets its own system's transform.
      foreach (var cell in row.Cells.GetItemsInReverse(CyTableViewState.Visible, CyTableViewState.None)) {
        if (cell.Bounds.IntersectsWith(data[cell.CoordinateSystem].ClipRect)) {
          g.Transform = data[cell.CoordinateSystem].Transform;
          cell.Paint(g, data[cell.CoordinateSystem].ClipRect);
        }
      }
    }

    /// <summary>
    /// Image and checkbox use the coordinate system of the row's cell in the first visible column,
    /// where they are drawn.
    /// </summary>
    internal void DrawImage(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data, CyTableViewRow row, int firstVisibleColumnIndex) {
      var clipRect = data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].ClipRect;
      if (HasImage(row)) {
        if (row.ImageBounds.IntersectsWith(data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].ClipRect)) {
          g.Transform = data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].Transform;
          row.DrawImage(g, clipRect);
        }
      }
    }

    internal void DrawCheckBox(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data, CyTableViewRow row, int firstVisibleColumnIndex) {
      var clipRect = data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].ClipRect;
      if (row.ShowCheckBox) {
        if (row.CheckBoxBounds.IntersectsWith(data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].ClipRect)) {
          g.Transform = data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].Transform;
          row.DrawCheckBox(g, clipRect);
        }
      }
    }

    /// <summary>
    /// The root shadow is a 19-pixel strip at the row's left; lines are drawn only when the rows
    /// form a hierarchy.
    /// </summary>
    internal void DrawPlusMinusAndLines(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data, CyTableViewRow row, int firstVisibleColumnIndex) {
      g.Transform = data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].Transform;
      //root shadow
      var contentStartLeftPos = _getRowContentStartLeftPos(row.Level);
      if (RowsUseHierarchy && DrawRootShadow) {
        using (var brush = new SolidBrush(RootShadowColor)) {
          g.FillRectangle(brush, row.Bounds.X, row.Bounds.Y, PlusMinusIndent, row.Bounds.Height);
        }
      }

      //draw lines
      if (RowsUseHierarchy) {
        if (ShowLines) {
          using (var linePen = new Pen(LineColor)) {
            linePen.DashStyle      = LineStyle;
            var plusMinusCenterPt  = CyRectangleF.GetCenterCenter(row.PlusMinusSignBounds);
            var rowBounds          = row.Bounds;
            var plusMinusBounds    = row.PlusMinusSignBounds;
            if (ShowRootLine || row.Level != 0) {
              // Horizontal stub from the sign's center to the content start, capped at the first
              // column's right edge; skipped when the sign's corner is outside the row or its
              // center lies past that edge.
              if (rowBounds.Contains(plusMinusBounds.Location) && plusMinusCenterPt.X < Columns[firstVisibleColumnIndex].Right) { //draw line from row start to +/- sign
                var lineEndPt = Math.Min(contentStartLeftPos, Columns[firstVisibleColumnIndex].Right);
                g.DrawLine(linePen, plusMinusCenterPt, new PointF(lineEndPt, plusMinusCenterPt.Y));
              }

              // Next visible sibling at the same level; the vertical line runs from this sign down
              // to it.
              var parentRows  = row.ParentRow != null ? row.ParentRow.Rows : Rows;
              var nextRow     = parentRows.GetNextItem(row);
              while(nextRow != null && nextRow.Visible == false) {
                nextRow = parentRows.GetNextItem(nextRow);
              }
              if (nextRow != null) {
                // The sibling may be in another coordinate system, such as a frozen row, so its
                // sign is taken to client coordinates and then into this row's system, letting
                // both ends share one transform.
                var nextRowPlusMinusClientBounds = RectangleToClient(nextRow.PlusMinusSignBounds, nextRow.Cells[firstVisibleColumnIndex].CoordinateSystem);
                var nextRowPlusMinusBounds       = RectangleFromClient(nextRowPlusMinusClientBounds, row.Cells[firstVisibleColumnIndex].CoordinateSystem);
                PointF nextRowPlusMinusPt;
                // For a sibling with children the line stops at the top of its sign box; otherwise
                // it ends at the center, where the sibling's own stub starts.
                if (!nextRow.IsLeaf) {
                  nextRowPlusMinusPt = CyRectangleF.GetCenterTop(nextRowPlusMinusBounds);
                }
                else {
                  nextRowPlusMinusPt = CyRectangleF.GetCenterCenter(nextRowPlusMinusBounds);
                }

                if (plusMinusCenterPt.X < Columns[firstVisibleColumnIndex].Right) { //don't draw line if it isn't visible
                  g.DrawLine(linePen, plusMinusCenterPt, nextRowPlusMinusPt);
                }
              }
              // The first child in its collection also gets a line up to the top of its
              // first-column cell, toward the parent above.
              if (parentRows.GetPreviousItem(row) == null && plusMinusCenterPt.X < Columns[firstVisibleColumnIndex].Right) { //first child
                g.DrawLine(linePen, plusMinusCenterPt, new PointF(plusMinusCenterPt.X, row.Cells[firstVisibleColumnIndex].Bounds.Top));
              }
            }
            else {
              // Root rows without a root line draw only the stub, and only when they have
              // children.
              if (rowBounds.Contains(row.PlusMinusSignBounds.Location) && !row.IsLeaf && plusMinusCenterPt.X < Columns[firstVisibleColumnIndex].Right) { //draw line from row start to +/- sign if not root
                var lineEndPt = Math.Min(contentStartLeftPos, Columns[firstVisibleColumnIndex].Right);
                g.DrawLine(linePen, plusMinusCenterPt, new PointF(lineEndPt, plusMinusCenterPt.Y));
              }
            }
          }
        }
      }

      //Draw PlusMinus
      var clipRect = data[row.Cells[firstVisibleColumnIndex].CoordinateSystem].ClipRect;
      DrawPlusMinus(g, clipRect, row);
    }

    /// <summary>
    /// Leaf rows get no glyph; the image is drawn unscaled and cut to the sign bounds.
    /// </summary>
    private void DrawPlusMinus(Graphics graphics, Rectangle clipRectangle, CyTableViewRow row) {
      if (!row.IsLeaf) {
        if (row.PlusMinusSignBounds.IntersectsWith(clipRectangle)) {
          if (row.Expanded) {
            graphics.DrawImageUnscaledAndClipped(m_expandedImage, row.PlusMinusSignBounds);
          }
          else {
            graphics.DrawImageUnscaledAndClipped(m_collapsedImage, row.PlusMinusSignBounds);
          }
        }
      }
    }

    /// <summary>
    /// Column header cells are drawn after all rows, in reverse column order.
    /// </summary>
    internal void DrawColumnHeaders(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data) {
      if (ColumnHeadersVisible) {
        foreach (var column in Columns.GetItemsInReverse(CyTableViewState.Visible, CyTableViewState.None)) {
          DrawHeader(g, data, column.HeaderCell);
        }
      }
    }

    /// <summary>
    /// Headers of visible rows without a collapsed ancestor, drawn after the rows.
    /// </summary>
    internal void DrawRowHeaders(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data) {
      if (RowHeadersVisible) {
        foreach (var row in GetAllRows(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed)) {
          DrawHeader(g, data, row.HeaderCell);
        }
      }
    }

    /// <summary>
    /// Only when both header bands are shown; drawn last so the corner lies over both bands.
    /// </summary>
    internal void DrawTopLeftHeader(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data) {
      if (ColumnHeadersVisible && RowHeadersVisible) {
        DrawHeader(g, data, TopLeftHeaderCell);
      }
    }

    internal void DrawHeader(Graphics g, Dictionary<CyCoordinateSystem, CyCoordinateData> data, CyTableViewHeaderCell headerCell) {
      if (headerCell.IntersectsWith(data[headerCell.CoordinateSystem].ClipRect)) {
        g.Transform = data[headerCell.CoordinateSystem].Transform;
        headerCell.Paint(g, data[headerCell.CoordinateSystem].ClipRect);
      }
    }
    #endregion

    #region Event Handling
    /// <summary>
    /// A left-button hit on a row checkbox flips Checked.
    /// </summary>
    private static void ToggleRowCheck(CyTableViewMouseEventArgs e) {
      if ((e.Button == MouseButtons.Left) && e.Info.Type == CyHitTestType.RowCheckBox) {
        var row = e.Info.Row;
        row.Checked = !row.Checked;
      }
    }

    /// <summary>
    /// Walks GetAllRows without any filter.
    /// </summary>
    public virtual void CheckAll() {
      foreach (var row in GetAllRows()) {
        row.Checked = true;
      }
    }

    public virtual void UncheckAll() {
      foreach (var row in GetAllRows()) {
        row.Checked = false;
      }
    } 

    /// <summary>
    /// Default click action: toggle plus/minus and checkbox; subclasses can extend it using the
    /// modifier keys.
    /// </summary>
    protected virtual void OnMouseClick(CyTableViewMouseEventArgs e, Keys modifierKeys) {
      TogglePlusMinus(e);
      ToggleRowCheck(e);
    }

    /// <summary>
    /// Only a left-button hit on the plus/minus sign toggles; the hit info decides, so a click
    /// elsewhere in the row does nothing here.
    /// </summary>
    private void TogglePlusMinus(CyTableViewMouseEventArgs e) {
      if ((e.Button == MouseButtons.Left) && e.Info.Type == CyHitTestType.PlusMinusSign) {
        var row = e.Info.Row;
        if(!IsCurrentCellInEditMode) //don't let user change expanded value of rows in edit mode
          row.Expanded = !row.Expanded;
      }
    }

    /// <summary>
    /// Bounds updates are suspended so any layout requested while rows change runs once on resume;
    /// the bracketing events let handlers prepare and refresh.
    /// </summary>
    public void CollapseAll() {
      OnAllExpandingCollapsing(EventArgs.Empty);
      SuspendBoundsUpdates();
      foreach (var row in GetAllRows()) {
        row.Expanded = false;
      }
      ResumeBoundsUpdates();
      OnAllExpandedCollapsed(EventArgs.Empty);
    }

    public void ExpandAll() {
      OnAllExpandingCollapsing(EventArgs.Empty);
      SuspendBoundsUpdates();
      foreach (var row in GetAllRows()) {
        row.Expanded = true;
      }
      ResumeBoundsUpdates();
      OnAllExpandedCollapsed(EventArgs.Empty);
    }

    public CyTableViewStyle DefaultCellStyle { get { return m_defaultCellStyle; } set { m_defaultCellStyle = value; } }

    /// <summary>
    /// Setting raises the change event but does not mark styles stale here.
    /// </summary>
    public CyTableViewStyle AlternatingRowStyle { get { return m_alternatingRowCellStyle; } set { m_alternatingRowCellStyle = value; OnAlternatingRowsDefaultCellStyleChanged(EventArgs.Empty); } }

    /// <summary>
    /// Zero-based position among visible rows without a collapsed ancestor, or -1 for any other
    /// row. The map is built once over all rows and reused until cleared; rows A, hidden B and C
    /// give A 0 and C 1.
    /// </summary>
    public int GetDisplayedRowIndex(CyTableViewRow row) {
      if (m_rowDisplayIndexCache == null) {
        m_rowDisplayIndexCache = new Dictionary<CyTableViewRow, int>();
        var index = 0;
        foreach (var r in GetAllRows(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed)) {
          m_rowDisplayIndexCache[r] = index;
          index++;
        }
      }
      int cachedIndex;
      if(!m_rowDisplayIndexCache.TryGetValue(row, out cachedIndex)) {
        cachedIndex = -1;
      }
      return cachedIndex;
    }

    /// <summary>
    /// Position in the full traversal, hidden and collapsed rows counted, or -1; computed by a
    /// linear walk on every call.
    /// </summary>
    public int GetRowNumber(CyTableViewRow row) {
      var index = 0;
      foreach (var r in GetAllRows()) {
        if (row == r) {
          return index;
        }
        index++;
      }
      return -1;
    }

    protected CyHitTestInfo CurrentInfo { get { return m_currentInfo; } set { m_currentInfo = value; } }

    /// <summary>
    /// Only Visible is filtered, so a row under a collapsed ancestor can still count as first.
    /// </summary>
    public bool IsFirstVisibleRow(CyTableViewRow row) {
      foreach (var r in GetAllRows(CyTableViewState.Visible, CyTableViewState.None)) {
        return r == row;
      }
      return false;
    }

    /// <summary>
    /// A column is first when it is visible and no visible column has a lower index.
    /// </summary>
    public bool IsFirstVisibleColumn(CyTableViewColumn column) {
      if (column == null || !column.Visible) {
        return false;
      }
      CyTableViewColumn firstColumn = null;
      for (var ii = 0; ii < Columns.Count; ii++) {
        if (Columns[ii].Visible) {
          firstColumn = Columns[ii];
          break;
        }
      }
      return (column == firstColumn);
    }

    /// <summary>
    /// Out-of-range indexes, negative ones included, give false.
    /// </summary>
    public bool IsFirstVisibleColumn(int columnIndex) {
      return (0 <= columnIndex && columnIndex < Columns.Count && IsFirstVisibleColumn(Columns[columnIndex]));
    }

    /// <summary>
    /// Tests regions in a fixed order: the top-left corner, the column header band widened by the
    /// halo, the row header strip, then the cell area; a miss inside a region returns None without
    /// trying the others. With 41×22 headers, (10, 10) is the corner, (200, 23) the column band,
    /// (10, 100) the row strip and (200, 100) the cells.
    /// </summary>
    public CyHitTestInfo HitTest(Point clientPt, CyHitTestSource source) {
      PointToScreen(clientPt);
      if (clientPt.X < RowHeadersWidth && clientPt.Y < ColumnHeadersHeight && ColumnHeadersVisible && RowHeadersVisible) {
        var cellPoint = PointFromClient(clientPt, TopLeftHeaderCell.CoordinateSystem);
        if (TopLeftHeaderCell.IsHitting(cellPoint)) {
          return new CyHitTestInfo(CyHitTestType.TopLeftHeader, source, null, null, TopLeftHeaderCell);
        }
      }
      else if (clientPt.Y < ColumnHeadersHeight+BorderHitHalo && ColumnHeadersVisible) {
        var columns = Columns.GetItems(CyTableViewState.Displayed, CyTableViewState.None);
        foreach (var col in columns) {
          var cellPoint = PointFromClient(clientPt, col.HeaderCell.CoordinateSystem);
          // Border checks come before the body, so a point within the halo of an edge is reported
          // as that border.
          if (col.HeaderCell.IsHittingRightBorder(BorderHitHalo, cellPoint)) {
            return new CyHitTestInfo(CyHitTestType.ColumnHeaderRightBorder, source, col, null, col.HeaderCell);
          }
          if (col.HeaderCell.IsHittingBottomBorder(BorderHitHalo, cellPoint)) {
            return new CyHitTestInfo(CyHitTestType.ColumnHeaderBottomBorder, source, col, null, col.HeaderCell);
          }
          if (col.HeaderCell.IsHitting(cellPoint)) {
            return new CyHitTestInfo(CyHitTestType.ColumnHeader, source, col, null, col.HeaderCell);
          }
        }
      }
      else if (clientPt.X < RowHeadersWidth && RowHeadersVisible) {
        var rows = GetAllRows(CyTableViewState.Displayed, CyTableViewState.None);
        foreach (var row in rows) {
          var cellPoint = PointFromClient(clientPt, row.HeaderCell.CoordinateSystem);
          if (row.HeaderCell.IsHittingRightBorder(BorderHitHalo, cellPoint)) {
            return new CyHitTestInfo(CyHitTestType.RowHeaderRightBorder, source, null, row, row.HeaderCell);
          }
          if (row.HeaderCell.IsHittingBottomBorder(BorderHitHalo, cellPoint)) {
            return new CyHitTestInfo(CyHitTestType.RowHeaderBottomBorder, source, null, row, row.HeaderCell);
          }
          if (row.HeaderCell.IsHitting(cellPoint)) {
            return new CyHitTestInfo(CyHitTestType.RowHeader, source, null, row, row.HeaderCell);
          }
        }
      }
      else {
        // Column and row are found independently by their own bounds; a cell is chosen only when
        // both are hit.
        CyTableViewColumn column = null; //hitTest column
        foreach (var col in GetAllColumns(CyTableViewState.Displayed)) {
          var pt = PointFromClient(clientPt, col.CoordinateSystem);
          if (col.Bounds.Contains(pt)) {
            column = col;
            break;
          }
        }
        var rows = GetAllRows(CyTableViewState.Displayed, CyTableViewState.None); //hitTest row
        CyTableViewRow row = null;
        foreach (var r in rows) {
          var pt = PointFromClient(clientPt, r.CoordinateSystem);
          if (r.Bounds.Contains(pt)) {
            row = r;
            break;
          }
        }
        if (column != null && row != null) { // if there is a cell that we're hitting
          var cell = row.Cells[column.Index];
          var pt = PointFromClient(clientPt, cell.CoordinateSystem);

          // Tree parts exist only in the first visible column and are tested in order: plus/minus,
          // image, checkbox.
          if (IsFirstVisibleColumn(cell.ColumnIndex)) {
            if (!row.IsLeaf && row.PlusMinusSignBounds.Contains(pt)) {
              return new CyHitTestInfo(CyHitTestType.PlusMinusSign, source, column, row, cell);
            }

            if (HasImage(row) && row.ImageBounds.Contains(pt)) {
              return new CyHitTestInfo(CyHitTestType.RowImage, source, column, row, cell);
            }

            if (row.ShowCheckBox && row.CheckBoxBounds.Contains(pt)) {
              return new CyHitTestInfo(CyHitTestType.RowCheckBox, source, column, row, cell);
            }
          }
          if (!String.IsNullOrEmpty(cell.ErrorText) && cell.ErrorBounds.Contains(pt)) {
            return new CyHitTestInfo(CyHitTestType.CellErrorIcon, source, column, row, cell);
          }
          if (cell.IsHittingContents(pt)) {
            return new CyHitTestInfo(CyHitTestType.CellContents, source, column, row, cell);
          }
          if (cell.Bounds.Contains(pt)) {
            return new CyHitTestInfo(CyHitTestType.Cell, source, column, row, cell);
          }
        }
      }
      // A miss always reports the Other source, whatever source was passed.
      return new CyHitTestInfo(CyHitTestType.None, CyHitTestSource.Other, null, null, null);
    }

    /// <summary>
    /// Builds a Cell hit for code that targets a cell without a mouse position.
    /// </summary>
    internal static CyHitTestInfo GetHitTestInfoForCell(CyTableViewCell cell, CyHitTestSource source) {
      return new CyHitTestInfo(CyHitTestType.Cell, source, cell.OwningTable.Columns[cell.ColumnIndex], cell.OwningRow, cell);
    }


    public int ToolTipDuration { get { return m_toolTipDuration; } set { m_toolTipDuration = value; } }

    public bool ShowCellToolTips { get { return m_showCellToolTips; } set { m_showCellToolTips = value; } }

    /// <summary>
    /// Error text wins over tooltip text; the title is the error type's title for errors and empty
    /// otherwise, and the tip appears at the cell's ToolTipLocation in client coordinates.
    /// </summary>
    protected virtual void OnCellHover(CyTableViewCell cell) {
      if (ShowCellToolTips) {
        if (cell.ShowErrors && !string.IsNullOrEmpty(cell.ErrorText)) {
          var location = PointToClient(cell.ToolTipLocation, cell.CoordinateSystem);
          m_tooltip.ToolTipTitle = cell.ErrorType.ToolTipTitle;
          m_tooltip.ShowToolTip(cell.ErrorText, this, location.X, location.Y, ToolTipDuration);
        }
        else if (!string.IsNullOrEmpty(cell.ToolTipText)) {
          var location = PointToClient(cell.ToolTipLocation, cell.CoordinateSystem);
          m_tooltip.ToolTipTitle = string.Empty;
          m_tooltip.ShowToolTip(cell.ToolTipText, this, location.X, location.Y, ToolTipDuration);
        }
      }
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e) {
      UpdateCurrentInfo(e.Location, CyHitTestSource.Other);
      OnMouseDoubleClickedTable(new CyTableViewMouseEventArgs(CurrentInfo, e.Button, e.Clicks, e.X, e.Y, e.Delta));

      base.OnMouseDoubleClick(e);
    }

    protected override void OnMouseClick(MouseEventArgs e) {
      // Any click that includes the right button is tagged RightClick.
      var hitTestSource = (e.Button & MouseButtons.Right) == MouseButtons.Right ? CyHitTestSource.RightClick : CyHitTestSource.Other;
      UpdateCurrentInfo(e.Location, hitTestSource);
      OnMouseClickedTable(new CyTableViewMouseEventArgs(CurrentInfo, e.Button, e.Clicks, e.X, e.Y, e.Delta));

      base.OnMouseClick(e);
    }

    /// <summary>
    /// After a scroll different content lies under a still mouse, so hover is reset and the hit
    /// info recomputed, which raises leave and enter events.
    /// </summary>
    protected virtual void OnTableViewScrollPostionChanged(CyCustomScrollingUserControl.CyScrollEventArgs e) {
      ResetHoverInfo();
      UpdateCurrentInfo(PointToClient(MousePosition), CyHitTestSource.Other);
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      UpdateCurrentInfo(e.Location, CyHitTestSource.Other);
      OnMouseMove(CurrentInfo, e);
      base.OnMouseMove(e);
    }

    /// <summary>
    /// A drag starts once the mouse leaves the press area; presses on row checkboxes, plus/minus
    /// signs and header borders never start one. The area is cleared afterward, so one press yields
    /// at most one ItemDrag.
    /// </summary>
    protected virtual void OnMouseMove(CyHitTestInfo info, MouseEventArgs e) {
      if (!(m_itemDragRect.Equals(CyRectangleF.Empty))) {
        if (!(m_itemDragRect.RectangleF.Contains(e.Location))) {
          switch (m_mouseDownInfo.Type) {
            case (CyHitTestType.Cell):
            case (CyHitTestType.CellErrorIcon):
            case (CyHitTestType.CellContents):
            case (CyHitTestType.RowImage):
            case (CyHitTestType.ColumnHeader):
            case (CyHitTestType.RowHeader):
            case (CyHitTestType.TopLeftHeader):
            case (CyHitTestType.Row):
            case (CyHitTestType.Column):
              OnItemDrag(new CyTableViewItemDragEventArgs(e.Button, m_mouseDownInfo));
              break;
            case (CyHitTestType.None):
              break;
          }
          m_itemDragRect = CyRectangleF.Empty;
        }
      }
    }

    protected override void OnMouseEnter(EventArgs e) {
      // No button is down, so any earlier press ended outside the table; its stale press and drag
      // state is dropped.
      if (MouseButtons == MouseButtons.None) {
        m_mouseDownInfo = null;
        m_itemDragRect  = CyRectangleF.Empty;
      }
      UpdateCurrentInfo(PointToClient(MousePosition), CyHitTestSource.Other);
      OnMouseEnter(CurrentInfo);
      base.OnMouseEnter(e);
    }

    protected virtual void OnMouseEnter(CyHitTestInfo info) {
    }

    internal void RaiseMouseLeave(EventArgs e) {
      OnMouseLeave(e);
    }

    /// <summary>
    /// Sets a None hit, which raises leave events for the previous cell, row and column; a second
    /// call finds nothing left to leave and raises nothing more.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e) {
      UpdateCurrentInfo(new CyHitTestInfo(CyHitTestType.None, CyHitTestSource.Other, null, null, null));
      OnMouseLeave(CurrentInfo);
      
      base.OnMouseLeave(e);
    }

    protected virtual void OnMouseLeave(CyHitTestInfo info) {
    }

    /// <summary>
    /// The cell under the mouse gets its MouseUp before the table-level handlers run.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e) {
      UpdateCurrentInfo(e.Location, CyHitTestSource.Other);
      var args = new CyTableViewMouseEventArgs(CurrentInfo, e.Button, e.Clicks, e.X, e.Y, e.Delta);

      if (CurrentInfo.Cell != null) {
        CurrentInfo.Cell.RaiseEvent(CyTableViewElement.CyElementMouseEvent.MouseUp, args);
      }

      OnMouseUpTable(args);

      base.OnMouseUp(e);
    }

    protected virtual void OnMouseUpTable(CyTableViewMouseEventArgs e) {
      m_mouseDownInfo = null;
      m_itemDragRect = CyRectangleF.Empty;

      var handler = MouseUpTable;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected override void OnMouseDown(MouseEventArgs e) {
      UpdateCurrentInfo(e.Location, CyHitTestSource.Other);
      var args = new CyTableViewMouseEventArgs(CurrentInfo, e.Button, e.Clicks, e.X, e.Y, e.Delta);

      if (CurrentInfo.Cell != null) {
        CurrentInfo.Cell.RaiseEvent(CyTableViewElement.CyElementMouseEvent.MouseDown, args);
      }

      OnMouseDownTable(args);
      
      base.OnMouseDown(e);
    }

    /// <summary>
    /// Stores the press info and drag area that OnMouseMove and OnMouseClickedTable compare
    /// against.
    /// </summary>
    protected virtual void OnMouseDownTable(CyTableViewMouseEventArgs e) {
      m_mouseDownInfo = e.Info;
      m_itemDragRect = new CyRectangleF(e.Location, SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);

      var handler = MouseDownTable;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected bool CursorWasSetByTable { get { return m_cursorWasSet; } set { m_cursorWasSet = value; } }

    /// <summary>
    /// Only the plus/minus sign sets the hand cursor; elsewhere the default returns only if the
    /// table set the hand, so a cursor set by other code stays.
    /// </summary>
    protected virtual void UpdateCursor(CyHitTestInfo info) {
      switch (info.Type) {
        case (CyHitTestType.None):
        case (CyHitTestType.Cell):
        case (CyHitTestType.CellErrorIcon):
        case (CyHitTestType.CellContents):
        case (CyHitTestType.RowImage):
        case (CyHitTestType.RowCheckBox):
        case (CyHitTestType.ColumnHeader):
        case (CyHitTestType.RowHeader):
        case (CyHitTestType.TopLeftHeader):
        case (CyHitTestType.ColumnHeaderRightBorder):
        case (CyHitTestType.ColumnHeaderBottomBorder):
        case (CyHitTestType.RowHeaderBottomBorder):
        case (CyHitTestType.RowHeaderRightBorder):
          if (CursorWasSetByTable) {
            Cursor = Cursors.Default;
            CursorWasSetByTable = false;
          }
          break;
        case (CyHitTestType.PlusMinusSign):
          Cursor = Cursors.Hand;
          CursorWasSetByTable = true;
          break;
        default:
          if (CursorWasSetByTable) {
            Cursor = Cursors.Default;
            CursorWasSetByTable = false;
          }
          break;
      }
    }

    private void UpdateCurrentInfo(Point clientMouseLoc, CyHitTestSource source) {
      var newInfo = HitTest(clientMouseLoc, source);
      UpdateCurrentInfo(newInfo);
    }
    /// <summary>
    /// Cell, row and column are compared one by one, so moving across cells within one row raises
    /// cell leave and enter but only a move event for the row.
    /// </summary>
    private void UpdateCurrentInfo(CyHitTestInfo newInfo) {
      var oldInfo = CurrentInfo;
      CurrentInfo = newInfo;
      ProcessCurrentInfoChange(oldInfo.Cell, CurrentInfo.Cell);
      ProcessCurrentInfoChange(oldInfo.Row, CurrentInfo.Row);
      ProcessCurrentInfoChange(oldInfo.Column, CurrentInfo.Column);
      UpdateCursor(CurrentInfo);
    }

    /// <summary>
    /// Different elements: leave on the old one, then enter on the new one, with table-level cell
    /// events. Same element: a move event carrying current buttons and mouse position, with no
    /// click count or wheel delta.
    /// </summary>
    private void ProcessCurrentInfoChange(CyTableViewElement oldElem, CyTableViewElement newElem) {
      if (oldElem != newElem) {
        if (oldElem != null) {
          oldElem.RaiseEvent(CyTableViewElement.CyElementEvent.MouseLeave);
          var celll = oldElem as CyTableViewCell;
          if (celll != null) {
            OnCellMouseLeave(new CyTableViewCellEventArgs(celll));
          }
        }
        if (newElem != null) {
          newElem.RaiseEvent(CyTableViewElement.CyElementEvent.MouseEnter);
          var cell = newElem as CyTableViewCell;
          if (cell != null) {
            OnCellMouseEnter(new CyTableViewCellEventArgs(cell));
          }
        }
      }
      else if(oldElem != null) {
        var mouseLoc = PointToClient(MousePosition);
        var args = new CyTableViewMouseEventArgs(CurrentInfo, MouseButtons, 0, mouseLoc.X, mouseLoc.Y, 0);
        oldElem.RaiseEvent(CyTableViewElement.CyElementMouseEvent.MouseMove, args);
        var cell = oldElem as CyTableViewCell;
        if (cell != null) {
          OnCellMouseMove(new CyTableViewCellEventArgs(cell));
        }
      }
    }

    private void m_hoverTimer_Tick(object sender, EventArgs e) {
      HoverOccured();
    }

    /// <summary>
    /// Hides any tooltip, takes the current mouse point as the hover origin and starts the
    /// countdown.
    /// </summary>
    private void StartHoverInfo() {
      m_tooltip.Hide(this);
      m_hoverRect = new CyRectangleF(PointToClient(MousePosition), SystemInformation.MouseHoverSize.Width, SystemInformation.MouseHoverSize.Height);
      m_checkForHover = true;
      m_hoverTimer.Start();
    }

    /// <summary>
    /// Stops the countdown entirely until the next StartHoverInfo.
    /// </summary>
    private void ResetHoverInfo() {
      m_tooltip.Hide(this);
      m_hoverTimer.Stop();
      m_hoverRect = CyRectangleF.Empty;
      m_checkForHover = false;
    }

    /// <summary>
    /// Acts only while a countdown is active; leaving the hover area restarts it from the new
    /// point.
    /// </summary>
    private void UpdateHoverInfo() {
      var mouseLoc = PointToClient(MousePosition);
      if (m_checkForHover) {
        if (!m_hoverRect.RectangleF.Contains(mouseLoc)) {
          m_hoverTimer.Stop();
          m_hoverRect = new CyRectangleF(mouseLoc, SystemInformation.MouseHoverSize.Width, SystemInformation.MouseHoverSize.Height);
          m_hoverTimer.Start();
        }
      }
    }

    /// <summary>
    /// Resets first so a tooltip fires once per rest, then raises hover on the cell under the mouse
    /// and shows its tooltip.
    /// </summary>
    private void HoverOccured() {
      ResetHoverInfo();
      var cell = CurrentInfo.Cell;
      cell.RaiseEvent(CyTableViewElement.CyElementEvent.MouseHover);
      OnCellHover(cell);
    }
    #endregion

    #region Data

    public bool CurrentCellRequired { get; set;}

    /// <summary>
    /// Members a derived table must implement for current cell, selection and editing.
    /// </summary>
    public abstract CyTableViewCell CurrentCell { get; set; }
    public abstract bool HideSelection { get; set; }

    public abstract void RaiseCurrentCellChangedEvent(CyHitTestInfo hitTestInfo);

    public abstract void RaiseCurrentCellChangingEvent(CyTableViewCancelableEventArgs e);

    public abstract void NotifyCurrentCellDirty(Boolean dirty);

    public abstract bool BeginEdit(bool selectAll);

    public abstract bool CancelEdit();

    public abstract bool CommitEdit();

    public abstract bool EndEdit();

    public abstract bool IsCurrentCellInEditMode { get; }

    public abstract bool IsCurrentCellDirty { get; }

    public abstract CyTableViewEditMode CellEditMode { get; set; }

    public abstract ICyTabelViewEditingControl EditingControl { get; }

    public abstract Panel EditingPanel { get; }

    public event EventHandler<CyTableViewCellValidatingEventArgs> CellValidating;

    public event EventHandler<CyTableViewEventArgs> CellValidated;

    public event EventHandler<CyTableViewCancelableCellEventArgs> CellBeginEdit;

    public event EventHandler<CyTableViewCellEventArgs> CellEndEdit;

    public event EventHandler<CyTableViewStyleChangedEventArgs> ElementStyleChanged;

    protected virtual void OnCellValidating(CyTableViewCellValidatingEventArgs e) {
      var handler = CellValidating;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnCellValidated(CyTableViewEventArgs e) {
      var handler = CellValidated;
      if (handler != null) {
        handler(this, e);
      }
    }

    protected virtual void OnCellBeginEdit(CyTableViewCancelableCellEventArgs e) {
      var handler = CellBeginEdit;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Placeholder bookkeeping runs before handlers, so an abandoned new row is already gone when
    /// CellEndEdit is raised.
    /// </summary>
    protected virtual void OnCellEndEdit(CyTableViewCellEventArgs e) {
      CellEndEditUserAddRowHandler();

      var handler = CellEndEdit;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// A cell's style change affects only that cell; any other element's change can reach inherited
    /// styles of many elements, so all are marked stale. The table repaints either way.
    /// </summary>
    protected internal virtual void OnElementStyleChanged(CyTableViewStyleChangedEventArgs e) {
      if (e.Element is CyTableViewCell) {
        e.Element.InheritedStyleDirty = true;
      } else {
        MarkAllInheritedStylesDirty();
      }

      Invalidate();

      var handler = ElementStyleChanged;
      if (handler != null) {
        handler(this, e);
      }
    }

    /// <summary>
    /// Marks every row, column, their header cells and every cell stale; during a suspension it
    /// only records the request for the next UpdateAllBounds.
    /// </summary>
    private void MarkAllInheritedStylesDirty() {
      if (!BoundsUpdatesSuspended) {
        m_markAllInheritedStylesDirtyNeedsUpdating = false;
        foreach (var row in GetAllRows()) {
          row.InheritedStyleDirty = true;
          if (row.HeaderCell != null) {
            row.HeaderCell.InheritedStyleDirty = true;
          }
        }
        foreach (var col in Columns) {
          col.InheritedStyleDirty = true;
          if (col.HeaderCell != null) {
            col.HeaderCell.InheritedStyleDirty = true;
          }
        }
        foreach (var cell in GetAllCells()) {
          cell.InheritedStyleDirty = true;
        }
      } else {
        m_markAllInheritedStylesDirtyNeedsUpdating = true;
      }
    }

    /// <summary>
    /// Key hooks for subclasses, where false means not handled; Enter and Space go to the current
    /// cell, and Escape cancels an active edit.
    /// </summary>
    protected virtual bool ProcessDeleteKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessDownKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessEndKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessEnterKey(Keys keyData) {
      return CurrentCell != null && CurrentCell.ProcessEnterKey(keyData);
    }

    protected virtual bool ProcessEscapeKey(Keys keyData) {
      if (IsCurrentCellInEditMode) {
        CancelEdit();
        return true;
      }
      return false;
    }

    protected virtual bool ProcessF2Key(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessHomeKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessInsertKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessLeftKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessPageDownKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessPageUpKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessRightKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessSpaceKey(Keys keyData) {
      return CurrentCell != null && CurrentCell.ProcessSpaceKey(keyData);
    }

    protected virtual bool ProcessTabKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessShiftTabKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessUpKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessControlRightKey(Keys keyData) {
      return false;
    }

    protected virtual bool ProcessControlLeftKey(Keys keyData) {
      return false;
    }

    /// <summary>
    /// True exactly when a placeholder factory is set.
    /// </summary>
    public bool AllowUserToAddRow { get { return !(UserAddRowPlaceHolderCreator == null); } }
    /// <summary>
    /// Setting raises the change event, drops any current placeholder and, when a factory is given,
    /// adds a fresh placeholder made by it.
    /// </summary>
    public CyPlaceholderRowCreatorDelegate UserAddRowPlaceHolderCreator {
      get { return m_placeholderRowCreator; }
      set {
        m_placeholderRowCreator = value;
        OnAllowUserToAddRowsChanged(EventArgs.Empty);

        RemovePlaceholderRow();
        if (m_placeholderRowCreator != null) {
          AddPlaceholderRow(m_placeholderRowCreator.Invoke());
        }
      }
    }

    /// <summary>
    /// True when an edit of a promoted placeholder row is ending with no value changed.
    /// </summary>
    protected bool EditingPlaceholderCanceled { get { return m_editingPlaceholder && !m_placeholderValueChanged; } }

    /// <summary>
    /// When the current cell belongs to the placeholder, that row becomes a normal row, a new
    /// placeholder comes from the factory, and UserAddedRow is raised for the promoted row.
    /// </summary>
    private void CurrentCellDirtyStateChangedUserAddRowHandler() {
      if (CurrentCell.IsPlaceholder) {
        CurrentCell.OwningRow.IsPlaceholder = false;
        AddPlaceholderRow(UserAddRowPlaceHolderCreator());
        OnUserAddedRow(new CyTableViewRowEventArgs(CurrentCell.OwningRow));
        m_editingPlaceholder = true;
      }
    }

    private void CellValueChangedUserAddRowHandler() {
      if (m_editingPlaceholder) {
        m_placeholderValueChanged = true;
      }
    }

    /// <summary>
    /// An abandoned new row is removed by position, as the second-to-last top-level row; both flags
    /// are reset at every edit end.
    /// </summary>
    private void CellEndEditUserAddRowHandler() {
      if (EditingPlaceholderCanceled) {
        Rows.RemoveAt(Rows.Count - 2);
      }
      m_editingPlaceholder = false;
      m_placeholderValueChanged = false;
    }

    private void AddPlaceholderRow(CyTableViewRow placeholderRow) {
      placeholderRow.IsPlaceholder = true;
      Rows.AddPlaceholder(placeholderRow);
    }

    private void RemovePlaceholderRow() {
      Rows.RemovePlaceholder();
    }

    /// <summary>
    /// Row id maker; the constructor installs DefaultRowIdMaker.
    /// </summary>
    public CyTableViewBase.MakeUniqueRowIdDelegate MakeId { get; set; }

    /// <summary>
    /// Joins the ToString text of the row and its ancestors, root first, each followed by
    /// Path.PathSeparator. For rows whose text is A and B, B a child of A, the result on Windows is
    /// A;B;.
    /// </summary>
    public static string DefaultRowIdMaker(CyTableViewRow row) {
      var sb = new StringBuilder();
      var currentRow = row;
      while (currentRow != null) {
        sb.Insert(0, Path.PathSeparator);
        sb.Insert(0, currentRow.ToString());
        currentRow = currentRow.ParentRow;
      }
      return sb.ToString();
    }

    public override string ToString() {
      return String.Format("Columns={0}, Rows={1}", Columns.Count, Rows.Count);
    }
    #endregion
    /// <summary>
    /// Images addressed by index or by an optional key; keys map to indexes in the list.
    /// </summary>
    public class CyImageList {
      private Size m_size      = new Size(16, 16);
      private List<Image> m_images           = new List<Image>();
      private Dictionary<String, Int32> m_keyToImageIndex = new Dictionary<string, Int32>();

      public Image this[Int32 index] { get { return m_images[index]; } }

      public Image this[String key] { get { return m_images[m_keyToImageIndex[key]]; } }

      public Size ImageSize { get {return m_size;} set { m_size = value; } }
      
      public Int32 Count { get { return m_images.Count; } }

      public Int32 AddImage(Image image) {
        var index = m_images.Count;
        m_images.Add(image);
        return index;
      }

      /// <summary>
      /// A key already in use throws, after the image itself has been added.
      /// </summary>
      public Int32 AddImage(String key, Image image) {
        var index = AddImage(image);
        m_keyToImageIndex.Add(key, index);
        return index;
      }

      public bool ContainsKey(String key) {
        if(key == null) return false;
        return m_keyToImageIndex.ContainsKey(key);
      }

      /// <summary>
      /// Linear search returning the first key mapped to the index, or null.
      /// </summary>
      public String KeyAtIndex(Int32 index) {
        foreach (var pair in m_keyToImageIndex) {
          if (pair.Value == index) {
            return pair.Key;
          }
        }
        return null;
      }

      /// <summary>
      /// An unknown key throws KeyNotFoundException.
      /// </summary>
      public Int32 IndexOfKey(String key) {
        return m_keyToImageIndex[key];
      }

      /// <summary>
      /// Adds another mapping; a name already in use throws.
      /// </summary>
      public void SetKeyName(Int32 index, String name) {
        m_keyToImageIndex.Add(name, index);
      }

      public bool ContainsIndex(int index) {
        return 0 <= index && index < Count;
      }
    }

    /// <summary>
    /// Clip rectangle and transform of one coordinate system for a single paint. The clip is the
    /// paint clip in that system's coordinates; the transform is the Graphics transform shifted by
    /// that system's scroll offset, so element coordinates draw in the right place.
    /// </summary>
    internal class CyCoordinateData {
      private Matrix        m_transform;
      private Rectangle     m_clipRect;
      private CyCoordinateSystem m_system;

      public CyCoordinateData(CyTableViewBase view, CyCoordinateSystem system, Matrix transform, Rectangle clipRectanlge) {
        m_system = system;
        m_clipRect = view.RectangleFromClient(clipRectanlge, m_system);
        m_transform = transform.Clone();

        // For World with AutoScrollPosition (-50, -200) and a zero offset, the offset maps to (50,
        // 200), so the transform moves by (-50, -200) and world point (300, 400) draws at (250,
        // 200).
        var point = Point.Round(new PointF(m_transform.OffsetX, m_transform.OffsetY));
        var oldPoint = view.PointFromClient(point, m_system);
        m_transform.Translate(point.X - oldPoint.X, point.Y - oldPoint.Y);
      }

      public Rectangle ClipRect {
        get { return m_clipRect; }
      }

      public Matrix Transform {
        get { return m_transform; }
      }

      public CyCoordinateSystem System {
        get { return m_system; }
      }
    }

    /// <summary>
    /// Pane for Client, HFrozen or VFrozen content; it paints through the table and hands dialog
    /// keys to it.
    /// </summary>
    private class CyTableViewDrawer : Control {
      public CyCoordinateSystem CoordinateSystem { get; private set; }

      private CyTableViewBase DrawerSupporter {
        get; set;
      }

      public CyTableViewDrawer(CyCoordinateSystem system, CyTableViewBase supporter) {
        if (system == CyCoordinateSystem.Screen || system == CyCoordinateSystem.World) {
          throw new ArgumentException("Screen doesn't make sense and World is handled by CyTableViewWorldDrawer as it needs to be a user control to get scroll bars");
        }
        CoordinateSystem = system;
        DrawerSupporter  = supporter;
        TabStop          = false;

        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
      }

      /// <summary>
      /// Left empty because PaintCells fills the background itself.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e) {
      }

      protected override void OnPaint(PaintEventArgs e) {
        DrawerSupporter.PaintCells(CoordinateSystem, e);
        base.OnPaint(e);
      }

      /// <summary>
      /// Keeps hosted editors aligned with scrolled content: HFrozen moves them by the vertical
      /// delta and VFrozen by the horizontal one, while the client pane leaves them.
      /// </summary>
      public void UpdateBasedOnScrollChanged(Point scrollDelta) {
        switch (CoordinateSystem) {
          case (CyCoordinateSystem.HFrozen):
            foreach (Control control in Controls) {
              control.Location = new Point(control.Location.X, control.Location.Y + scrollDelta.Y);
            }

            Invalidate(true);
            break;
          case (CyCoordinateSystem.VFrozen):
            foreach (Control control in Controls) {
              control.Location = new Point(control.Location.X + scrollDelta.X, control.Location.Y);
            }

            Invalidate(true);
            break;
        }
      }

      /// <summary>
      /// Dialog keys such as Tab and arrows go to the table's own processing.
      /// </summary>
      protected override bool ProcessDialogKey(Keys keyData) {
        return DrawerSupporter.ProcessDialogKey(keyData);
      }
    }

    /// <summary>
    /// Scrolling pane for World content; it reports resize, scroll and mouse leave to the table.
    /// </summary>
    private class CyTableViewWorld : CyCustomScrollingUserControl {
      public static CyCoordinateSystem CoordinateSystem {
        get { return CyCoordinateSystem.World; }
      }
      private CyTableViewBase DrawerSupporter { get; set; }
      public CyTableViewWorld(CyTableViewBase supporter) {
        DrawerSupporter = supporter;
        TabStop         = false;

        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
      }

      protected override void OnPaint(PaintEventArgs e) {
        DrawerSupporter.PaintCells(CoordinateSystem, e);
        base.OnPaint(e);
      }

      protected override bool ProcessDialogKey(Keys keyData) {
        return DrawerSupporter.ProcessDialogKey(keyData);
      }

      protected override void OnResize(EventArgs e) {
        DrawerSupporter.OnWorldResized(e);
        base.OnResize(e);
      }

      protected override void OnAutoScrollPositionChanged(CyCustomScrollingUserControl.CyScrollEventArgs e) {
        DrawerSupporter.OnWorldAutoScrollPositionChanged(e);
        base.OnAutoScrollPositionChanged(e);
      }

      protected override void OnMouseLeave(EventArgs e) {
        DrawerSupporter.RaiseMouseLeave(e);
        base.OnMouseLeave(e);
      }
    }

    internal enum CyCoordinateSystem {
      Screen,   //fixed relative to screen
      Client,   //fixed relative to picture box (for headers)
      HFrozen,  //frozen horizontally but not vertically (for columns)
      VFrozen,  //frozen vertically but not horizontally (for rows)
      World,   //scrolling world
    }

    /// <summary>
    /// Immutable hit result: type, source and the column, row and cell involved, any of which may
    /// be null.
    /// </summary>
    [DebuggerDisplay("Type={Type.ToString()}")]
    public class CyHitTestInfo {
      private readonly CyHitTestType   m_type;
      private readonly CyHitTestSource m_source;
      private readonly CyTableViewColumn       m_column;
      private readonly CyTableViewRow          m_row;
      private readonly CyTableViewCell         m_cell;

      internal CyHitTestInfo(CyHitTestType type, CyHitTestSource source, CyTableViewColumn column, CyTableViewRow row, CyTableViewCell cell) {
        m_type       = type;
        m_source     = source;
        m_column     = column;
        m_row        = row;
        m_cell       = cell;
      }

      public CyHitTestType Type { get { return m_type;} }
      
      public CyHitTestSource Source { get { return m_source; } }

      public CyTableViewColumn      Column { get { return m_column; } }

      public CyTableViewRow         Row { get { return m_row; } }
      
      public CyTableViewCell        Cell { get { return m_cell; } }
    }

    public enum CyHitTestSource {
      RightClick,
      Other,
    }

    public enum CyHitTestType {
      None,
      Cell,                       //cell
      CellErrorIcon,              //cell
      CellContents,               //cell
      /// <summary>
      /// Alias with the same value as CellContents; RowImage and later members continue numbering
      /// from CellContents.
      /// </summary>
      Contents = CellContents,
      RowImage,                   //cell
      RowCheckBox,                //cell
      PlusMinusSign,              //cell
      ColumnHeader,               //headercell
      RowHeader,                  //headercell
      TopLeftHeader,              //headercell
      ColumnHeaderRightBorder,    //headercell
      ColumnHeaderBottomBorder,   //headercell
      RowHeaderBottomBorder,      //headercell
      RowHeaderRightBorder,       //headercell
      Row,
      Column,
      EmptyFillSpace,             //below the last row
    }

    /// <summary>
    /// Factory for the placeholder row.
    /// </summary>
    public delegate CyTableViewRow CyPlaceholderRowCreatorDelegate();
    /// <summary>
    /// Maker of a row's id string, as used by MakeId.
    /// </summary>
    public delegate String MakeUniqueRowIdDelegate(CyTableViewRow row);
  }
}
