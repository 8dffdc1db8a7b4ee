/*
 * Keeps its own tree of rows and columns and mirrors it into a private DataGridView. A change to
 * rows or columns marks the table dirty, and a single rebuild runs later: it is posted with
 * BeginInvoke, held until bounds updates resume, or run at once when a reader needs current
 * layout. A rebuild flattens the visible rows, with the children of expanded rows under their
 * parent, into a display list, and a reverse index maps each row to its grid row. Grid events are
 * translated back to table cells through that list and re-raised as the table's own events. A
 * syncing flag keeps the table's own writes to the grid from looking like user edits. Check boxes
 * and self-drawn cell contents are painted in CellPainting, header clicks sort the rows, and
 * selection is left to a selector supplied by CyTableView<T>.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// A table of rows (a row may hold child rows) and columns, shown through an inner WinForms
    /// DataGridView: each displayed row is a grid row, each cell a grid cell of the matching kind.
    /// </summary>
    public abstract class CyTableViewBase : Control
    {
        /// <summary>
        /// The painted check box is 13 pixels wide. GetIndent and the click test add a 4-pixel gap
        /// to it, so a row with a check box is indented 17 pixels more.
        /// </summary>
        private const int CHECKBOX_SIZE = 13;
        // INDENT of each level of child rows, in pixels.
        private const int INDENT = 16;

        private readonly CyGrid m_grid;
        private readonly CyTableViewColumnCollection m_columns;
        private readonly CyTableViewRowCollection m_rows;
        /// <summary>
        /// The rows on screen, in screen order; entry i is grid row i until the next rebuild.
        /// </summary>
        private readonly List<CyTableViewRow> m_displayedRows = new List<CyTableViewRow>();
        /// <summary>
        /// Reverse lookup into m_displayedRows. A row that is hidden, or under a collapsed parent,
        /// has no entry.
        /// </summary>
        private readonly Dictionary<CyTableViewRow, int> m_displayIndex = new Dictionary<CyTableViewRow, int>();
        private CyTableViewStyle m_defaultCellStyle = new CyTableViewStyle();
        /// <summary>
        /// Nesting depth of SuspendBoundsUpdates calls; layout waits while it is above zero.
        /// </summary>
        private int m_suspendCount;
        /// <summary>
        /// Set when the grid no longer matches the rows and columns; many lookups return nothing
        /// while it is set.
        /// </summary>
        private bool m_dirty;
        /// <summary>
        /// True while a rebuild is queued with BeginInvoke, so a burst of changes queues only one.
        /// </summary>
        private bool m_rebuildPosted;
        /// <summary>
        /// True while the table itself writes to the grid or runs value-change handlers. Grid
        /// events are ignored and rebuilds are put off meanwhile.
        /// </summary>
        private bool m_syncing;
        /// <summary>
        /// The cell the mouse last entered, kept so the leave event can report it.
        /// </summary>
        private CyTableViewCell m_hoverCell;

        /// <summary>
        /// The collections are created and given this table before the grid is created. Each grid
        /// event is routed into a handler here.
        /// </summary>
        protected CyTableViewBase()
        {
            m_columns = new CyTableViewColumnCollection(this);
            m_rows = new CyTableViewRowCollection(this, null);
            m_grid = new CyGrid(this);
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.AllowUserToResizeRows = false;
            m_grid.AutoGenerateColumns = false;
            m_grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            m_grid.CellValueChanged += Grid_CellValueChanged;
            m_grid.CurrentCellDirtyStateChanged += (s, e) => OnCurrentCellDirtyStateChanged(EventArgs.Empty);
            m_grid.CellBeginEdit += Grid_CellBeginEdit;
            // GetCell can give null here, for a column the row has no cell for.
            m_grid.CellEndEdit += (s, e) => { if (CellEndEdit != null) CellEndEdit(this, new CyTableViewCellEventArgs(GetCell(e.RowIndex, e.ColumnIndex))); };
            m_grid.EditingControlShowing += Grid_EditingControlShowing;
            m_grid.CellContentClick += Grid_CellContentClick;
            // A click passes a null button, which Grid_CellMouse takes as the click. Down and up
            // pass the button and whether it is a press.
            m_grid.CellMouseClick += (s, e) => Grid_CellMouse(e, null, false);
            m_grid.CellMouseDown += (s, e) => Grid_CellMouse(e, e.Button, true);
            m_grid.CellMouseUp += (s, e) => Grid_CellMouse(e, e.Button, false);
            m_grid.CellMouseDoubleClick += Grid_CellMouseDoubleClick;
            m_grid.CellMouseEnter += Grid_CellMouseEnter;
            m_grid.CellMouseLeave += Grid_CellMouseLeave;
            m_grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            m_grid.SelectionChanged += (s, e) => OnSelectionChanged();
            m_grid.CellPainting += Grid_CellPainting;
            // Grid data errors, such as a value a grid cell cannot take, are swallowed instead of
            // thrown.
            m_grid.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(m_grid);
        }

        internal DataGridView Grid { get { return m_grid; } }

        #region Events

        public event EventHandler<CyTableViewCellEventArgs> CellValueChanged;
        public event EventHandler CurrentCellDirtyStateChanged;
        public event EventHandler<CyTableViewCancelableEventArgs> CurrentCellChanging;
        public event EventHandler<CyTableViewCancelableCellEventArgs> CellBeginEdit;
        public event EventHandler<CyTableViewCellEventArgs> CellEndEdit;
        public event EventHandler<CyTableViewCellEventArgs> CellMouseEnter;
        public event EventHandler<CyTableViewCellEventArgs> CellMouseLeave;
        public event EventHandler<CyTableViewMouseEventArgs> MouseClickedTable;
        public event EventHandler<CyTableViewMouseEventArgs> MouseDoubleClickedTable;
        public event EventHandler<CyTableViewCancelableRowEventArgs> RowCheckedChanging;
        public event EventHandler<CyTableViewRowEventArgs> RowCheckedChanged;

        protected virtual void OnCurrentCellDirtyStateChanged(EventArgs e)
        {
            if (CurrentCellDirtyStateChanged != null) CurrentCellDirtyStateChanged(this, e);
        }

        protected virtual void OnCellValueChanged(CyTableViewCellEventArgs e)
        {
            if (CellValueChanged != null) CellValueChanged(this, e);
        }

        internal void RaiseRowCheckedChanging(CyTableViewCancelableRowEventArgs e)
        {
            if (RowCheckedChanging != null) RowCheckedChanging(this, e);
        }

        internal void RaiseRowCheckedChanged(CyTableViewRowEventArgs e)
        {
            if (RowCheckedChanged != null) RowCheckedChanged(this, e);
        }

        /// <summary>
        /// Raised before the current cell moves to the cell under the mouse; the move is canceled
        /// when a handler cancels.
        /// </summary>
        internal bool RaiseCurrentCellChanging(CyTableViewCell target)
        {
            // With no handlers, the move is allowed without building event args.
            if (CurrentCellChanging == null) return true;
            CyTableViewCancelableEventArgs e = new CyTableViewCancelableEventArgs(CreateHitTestInfo(target));
            CurrentCellChanging(this, e);
            return !e.Cancel;
        }

        #endregion

        #region Layout

        public CyTableViewColumnCollection Columns { get { return m_columns; } }

        public CyTableViewRowCollection Rows { get { return m_rows; } }

        public CyTableViewStyle DefaultCellStyle
        {
            get { return m_defaultCellStyle; }
            // A null style is replaced by an empty one, so GetEffectiveStyle always has a last
            // style to merge. Any change forces a full relayout.
            set { m_defaultCellStyle = value ?? new CyTableViewStyle(); OnStructureChanged(); }
        }

        public bool RowHeadersVisible
        {
            get { return m_grid.RowHeadersVisible; }
            set { m_grid.RowHeadersVisible = value; }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            // m_grid can still be null if this setter runs before the constructor body has created
            // the grid.
            set { base.BackColor = value; if (m_grid != null) m_grid.BackgroundColor = value; }
        }

        /// <summary>
        /// Calls nest, so each Suspend needs a matching Resume.
        /// </summary>
        public void SuspendBoundsUpdates()
        {
            m_suspendCount++;
        }

        public void ResumeBoundsUpdates()
        {
            // Extra Resume calls stop at zero. The last Resume lays out pending changes at once,
            // not through a posted rebuild.
            if (m_suspendCount > 0) m_suspendCount--;
            if (m_suspendCount == 0 && m_dirty) Rebuild();
        }

        /// <summary>
        /// A change to rows or columns is laid out once, when the messages in hand are done (or
        /// at once where the table's state is read); a change while bounds updates are suspended,
        /// when they resume.
        /// </summary>
        internal void OnStructureChanged()
        {
            m_dirty = true;
            // Nothing is queued while bounds updates are suspended (Resume rebuilds), while
            // syncing (the handlers that set it call this again if still dirty), before a handle
            // exists (OnHandleCreated lays out), or when a rebuild is already queued.
            if (m_suspendCount > 0 || m_syncing || !IsHandleCreated || m_rebuildPosted) return;
            m_rebuildPosted = true;
            // BeginInvoke runs this on the UI thread after the pending messages, so many changes
            // in one message cost one rebuild.
            BeginInvoke(new MethodInvoker(() =>
            {
                m_rebuildPosted = false;
                EnsureLayout();
            }));
        }

        internal void EnsureLayout()
        {
            // Readers such as CurrentCell and GetCellBounds call this, so they see current layout
            // even before the posted rebuild has run.
            if (m_dirty && m_suspendCount == 0 && !m_syncing) Rebuild();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            EnsureLayout();
        }

        /// <summary>
        /// Lays the columns and the displayed rows (the top rows and the children of expanded
        /// rows) out in the inner grid.
        /// </summary>
        private void Rebuild()
        {
            // m_dirty is cleared before CurrentCell is read. That getter calls EnsureLayout, and
            // with m_dirty still set it would start Rebuild again.
            m_dirty = false;
            // The current cell is kept as a table cell, not a grid position, so it can be restored
            // after rows have moved.
            CyTableViewCell current = CurrentCell;
            m_syncing = true;
            try
            {
                // Clearing and re-adding rows raises grid events; m_syncing keeps the value and
                // selection handlers from treating them as user changes.
                m_grid.Rows.Clear();
                m_grid.Columns.Clear();
                foreach (CyTableViewColumn column in m_columns)
                {
                    // Each grid column uses a plain text cell template; other kinds of cell come
                    // per row from CreateGridCell.
                    DataGridViewColumn gc = new DataGridViewColumn(new DataGridViewTextBoxCell());
                    gc.HeaderText = column.HeaderCell.Text;
                    // Width is at least 2 and never below the minimum. For example, MinWidth 0 and
                    // Width 1 give MinimumWidth 2 and Width 2.
                    gc.MinimumWidth = Math.Max(2, column.MinWidth);
                    gc.Width = Math.Max(gc.MinimumWidth, column.Width);
                    gc.AutoSizeMode = GetAutoSizeMode(column.SizeMode);
                    // Programmatic mode lets the header show a sort glyph while Sort reorders the
                    // table's own rows, not the grid's.
                    gc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    gc.Visible = column.Visible;
                    m_grid.Columns.Add(gc);
                    if (column == m_sortedColumn)
                    {
                        gc.HeaderCell.SortGlyphDirection = m_sortOrder == CyTableViewSortDirection.Ascending
                            ? System.Windows.Forms.SortOrder.Ascending : System.Windows.Forms.SortOrder.Descending;
                    }
                }
                m_displayedRows.Clear();
                m_displayIndex.Clear();
                AddDisplayedRows(m_rows);
                // A DataGridView cannot take rows while it has no columns, so with no columns only
                // the display list is built.
                if (m_columns.Count > 0)
                {
                    foreach (CyTableViewRow row in m_displayedRows) m_grid.Rows.Add(CreateGridRow(row));
                    // A second pass writes values and styles through UpdateGridRow, which
                    // addresses grid rows by display index.
                    for (int i = 0; i < m_displayedRows.Count; i++) UpdateGridRow(i);
                }
                // The cell is restored only if it still belongs to this table. The setter clears
                // the grid's current cell if the cell's row is no longer displayed.
                if (current != null && current.OwningTable == this) CurrentCell = current;
            }
            finally
            {
                m_syncing = false;
            }
            // The selected rows or cells stay selected wherever they moved.
            if (GetSelection() != null) GetSelection().Reapply();
        }

        /// <summary>
        /// The walk is depth first, recording a row's index before its children, so a parent always
        /// comes just before its expanded children. A hidden row is skipped along with its whole
        /// subtree.
        /// </summary>
        private void AddDisplayedRows(CyTableViewRowCollection rows)
        {
            foreach (CyTableViewRow row in rows)
            {
                if (!row.Visible) continue;
                m_displayIndex[row] = m_displayedRows.Count;
                m_displayedRows.Add(row);
                if (row.Expanded) AddDisplayedRows(row.Rows);
            }
        }

        private DataGridViewRow CreateGridRow(CyTableViewRow row)
        {
            DataGridViewRow gr = new DataGridViewRow();
            for (int c = 0; c < m_columns.Count; c++)
            {
                // A row with fewer cells than columns gets empty text cells for the rest.
                CyTableViewCell cell = c < row.Cells.Count ? row.Cells[c] : null;
                gr.Cells.Add(cell == null ? new DataGridViewTextBoxCell() : cell.CreateGridCell());
            }
            // Row height is kept at 2 pixels or more.
            gr.Height = Math.Max(2, row.Height);
            return gr;
        }

        private void UpdateGridRow(int index)
        {
            CyTableViewRow row = m_displayedRows[index];
            for (int c = 0; c < m_columns.Count; c++) UpdateGridCell(row, index, c);
        }

        /// <summary>
        /// m_syncing is saved and restored rather than cleared, because Rebuild and
        /// Grid_CellValueChanged call this while already holding it. Setting it keeps the Value
        /// write from reaching Grid_CellValueChanged as an edit.
        /// </summary>
        private void UpdateGridCell(CyTableViewRow row, int rowIndex, int columnIndex)
        {
            CyTableViewCell cell = columnIndex < row.Cells.Count ? row.Cells[columnIndex] : null;
            DataGridViewCell gc = m_grid.Rows[rowIndex].Cells[columnIndex];
            bool syncing = m_syncing;
            m_syncing = true;
            try
            {
                gc.Value = cell == null ? null : cell.GridValue;
                // The grid cell is read-only for a missing cell, a read-only cell, or a cell
                // handled by click rather than by editing.
                gc.ReadOnly = cell == null || cell.Readonly || cell.ClickedNotEdited;
                gc.ToolTipText = cell == null ? string.Empty : (cell.ToolTipText ?? string.Empty);
                gc.ErrorText = cell == null ? string.Empty : (cell.ErrorText ?? string.Empty);
                CyTableViewStyle style = GetEffectiveStyle(row, cell);
                DataGridViewCellStyle gs = gc.Style;
                gs.BackColor = style.BackColor;
                gs.ForeColor = style.ForeColor;
                gs.Alignment = GetAlignment(style);
                // Only the first column is indented. For example, level 2 with a check box gives
                // 2*16 + 17 = 49 pixels of left padding.
                gs.Padding = new Padding(columnIndex == 0 ? GetIndent(row) : 0, 0, 0, 0);
            }
            finally
            {
                m_syncing = syncing;
            }
        }

        private int GetIndent(CyTableViewRow row)
        {
            return row.Level * INDENT + (row.ShowCheckBox ? CHECKBOX_SIZE + 4 : 0);
        }

        internal CyTableViewStyle GetEffectiveStyle(CyTableViewRow row, CyTableViewCell cell)
        {
            // A cell that takes the whole row lends its look to the rest of the row.
            if (cell == null && row.Cells.Count > 0 && row.Cells[0].FillRow) cell = row.Cells[0];
            // Merge gets the cell style, the row style and the table default, in that order. An
            // empty back color then falls back to the window color, and the fore color is always
            // the control's ForeColor, whatever the styles hold.
            CyTableViewStyle res = CyTableViewStyle.Merge(cell == null ? null : cell.CellStyle, row.Style, m_defaultCellStyle);
            if (res.BackColor.IsEmpty) res.BackColor = SystemColors.Window;
            res.ForeColor = ForeColor;
            return res;
        }

        private static DataGridViewContentAlignment GetAlignment(CyTableViewStyle style)
        {
            // Near gives 0, Center 1 and anything else 2. For example, Center gives 16 << 1 = 32.
            int h = style.Alignment == StringAlignment.Near ? 0 : style.Alignment == StringAlignment.Center ? 1 : 2;
            // DataGridViewContentAlignment: MiddleLeft = 16, each step right doubles.
            return (DataGridViewContentAlignment)(16 << h);
        }

        private static DataGridViewAutoSizeColumnMode GetAutoSizeMode(CyTableViewSizeMode mode)
        {
            // The three Fill modes all map to grid Fill; any mode not listed maps to None.
            switch (mode)
            {
                case CyTableViewSizeMode.AutoSizeAllCells: return DataGridViewAutoSizeColumnMode.AllCells;
                case CyTableViewSizeMode.AutoSizeAllCellsExceptHeader: return DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
                case CyTableViewSizeMode.AutoSizeToAllHeaders: return DataGridViewAutoSizeColumnMode.ColumnHeader;
                case CyTableViewSizeMode.Fill:
                case CyTableViewSizeMode.AutoSizeAllCellsOrFill:
                case CyTableViewSizeMode.AutoSizeAllCellsExceptHeaderOrFill: return DataGridViewAutoSizeColumnMode.Fill;
                default: return DataGridViewAutoSizeColumnMode.None;
            }
        }

        /// <summary>
        /// Returns the grid's live width, which can differ from the stored one after resizing or
        /// auto-size. The caller's width comes back while the grid is out of date or the column is
        /// not found.
        /// </summary>
        internal int GetColumnWidth(CyTableViewColumn column, int width)
        {
            int index = m_columns.IndexOf(column);
            return (index >= 0 && index < m_grid.Columns.Count && !m_dirty) ? m_grid.Columns[index].Width : width;
        }

        /// <summary>
        /// Refreshes one grid cell in place without a rebuild. Nothing happens while a rebuild is
        /// pending, which will redo the cell anyway, or when the row is not displayed.
        /// </summary>
        internal void InvalidateCell(CyTableViewCell cell)
        {
            int index;
            if (m_dirty || cell.OwningRow == null || !m_displayIndex.TryGetValue(cell.OwningRow, out index)) return;
            int column = cell.ColumnIndex;
            if (column >= 0 && column < m_grid.ColumnCount) UpdateGridCell(cell.OwningRow, index, column);
        }

        internal void InvalidateRow(CyTableViewRow row)
        {
            int index;
            // Only repaints the grid row; values are not rewritten.
            if (!m_dirty && m_displayIndex.TryGetValue(row, out index)) m_grid.InvalidateRow(index);
        }

        public void Invalidate(CyTableViewElement element)
        {
            // A cell gets its value and style rewritten; any other element falls back to
            // Control.Invalidate on the table.
            CyTableViewCell cell = element as CyTableViewCell;
            if (cell != null) InvalidateCell(cell);
            else Invalidate();
        }

        internal Rectangle GetCellBounds(CyTableViewCell cell)
        {
            // Layout is brought up to date first. A cell whose row is not displayed gets
            // Rectangle.Empty.
            EnsureLayout();
            int index;
            if (m_dirty || cell.OwningRow == null || !m_displayIndex.TryGetValue(cell.OwningRow, out index)) return Rectangle.Empty;
            Rectangle r = m_grid.GetCellDisplayRectangle(cell.ColumnIndex, index, false);
            // The grid rectangle is moved by the grid's location into the table's coordinates.
            r.Offset(m_grid.Location);
            return r;
        }

        internal int GetDisplayedRowIndex(CyTableViewRow row)
        {
            int index;
            // Returns -1 for a null row or for one not on screen.
            return (row != null && m_displayIndex.TryGetValue(row, out index)) ? index : -1;
        }

        #endregion

        #region Rows and cells

        internal CyTableViewCell GetCell(int rowIndex, int columnIndex)
        {
            // Header positions (index -1) and indexes past the display list give null, as do
            // columns the row has no cell for.
            if (rowIndex < 0 || rowIndex >= m_displayedRows.Count) return null;
            CyTableViewRow row = m_displayedRows[rowIndex];
            return (columnIndex >= 0 && columnIndex < row.Cells.Count) ? row.Cells[columnIndex] : null;
        }

        /// <summary>
        /// Every row of the tree, each parent before its children.
        /// </summary>
        public IEnumerable<CyTableViewRow> GetAllRows()
        {
            return GetAllRows(m_rows);
        }

        /// <summary>
        /// A lazy recursive walk; each child collection is read only when the walk reaches it.
        /// </summary>
        private static IEnumerable<CyTableViewRow> GetAllRows(CyTableViewRowCollection rows)
        {
            foreach (CyTableViewRow row in rows)
            {
                yield return row;
                foreach (CyTableViewRow child in GetAllRows(row.Rows)) yield return child;
            }
        }

        public IEnumerable<CyTableViewCell> GetAllCells()
        {
            foreach (CyTableViewRow row in GetAllRows())
            {
                foreach (CyTableViewCell cell in row.Cells) yield return cell;
            }
        }

        public void ExpandAll() { SetExpanded(true); }

        public void CollapseAll() { SetExpanded(false); }

        private void SetExpanded(bool expanded)
        {
            // Changes made while suspended are laid out once, when the matching Resume runs.
            SuspendBoundsUpdates();
            foreach (CyTableViewRow row in GetAllRows()) row.Expanded = expanded;
            ResumeBoundsUpdates();
        }

        public virtual void CheckAll() { SetChecked(true); }

        public virtual void UncheckAll() { SetChecked(false); }

        private void SetChecked(bool value)
        {
            // All rows are gathered into a list before any Checked setter runs. Rows whose check
            // box is hidden or disabled keep their state.
            foreach (CyTableViewRow row in new List<CyTableViewRow>(GetAllRows()))
            {
                if (row.ShowCheckBox && row.CheckBoxEnabled) row.Checked = value;
            }
        }

        #endregion

        #region Current cell and editing

        public CyTableViewCell CurrentCell
        {
            get
            {
                EnsureLayout();
                DataGridViewCell gc = m_grid.CurrentCell;
                // The grid's indexes are mapped through the display list. The result is null when
                // there is no current cell or the row has no cell in that column.
                return gc == null ? null : GetCell(gc.RowIndex, gc.ColumnIndex);
            }
            set
            {
                EnsureLayout();
                int index;
                // A null cell, a cell with no row, or a row not on screen clears the grid's
                // current cell. A column past the grid's columns leaves the current cell
                // unchanged.
                if (value == null || value.OwningRow == null || !m_displayIndex.TryGetValue(value.OwningRow, out index))
                {
                    m_grid.CurrentCell = null;
                }
                else if (value.ColumnIndex < m_grid.ColumnCount)
                {
                    m_grid.CurrentCell = m_grid.Rows[index].Cells[value.ColumnIndex];
                }
            }
        }

        public bool IsCurrentCellDirty { get { return m_grid.IsCurrentCellDirty; } }



        /// <summary>
        /// Returns the grid's own result for committing the edit in progress.
        /// </summary>
        public bool CommitEdit() { return m_grid.CommitEdit(DataGridViewDataErrorContexts.Commit); }



        public void NotifyCurrentCellDirty(bool dirty)
        {
            // Does nothing when there is no current cell.
            if (m_grid.CurrentCell != null) m_grid.NotifyCurrentCellDirty(dirty);
        }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            CyTableViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
            // Editing is refused for a missing or read-only cell, or one that offers no editing
            // control, before CellBeginEdit handlers are asked. A handler can still cancel the
            // rest.
            if (cell == null || cell.Readonly || cell.CreateEditingControl() == null)
            {
                e.Cancel = true;
                return;
            }
            if (CellBeginEdit != null)
            {
                CyTableViewCancelableCellEventArgs args = new CyTableViewCancelableCellEventArgs(cell);
                CellBeginEdit(this, args);
                e.Cancel = args.Cancel;
            }
        }

        private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            CyTableViewCell cell = CurrentCell;
            // The current cell is told its editing control is about to show.
            if (cell != null) cell.EditingControlShowing();
        }

        /// <summary>
        /// An edit committed in the grid goes to the cell through CellEditValue, and the grid
        /// then shows the value the cell kept.
        /// </summary>
        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignored while the table writes to the grid itself, and for header positions.
            if (m_syncing || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            CyTableViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
            object value = m_grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            // A grid value equal to what the cell already shows is not an edit, so no handler
            // runs.
            if (cell == null || Equals(value, cell.GridValue)) return;
            // Rows the handlers add or remove are laid out once the grid has finished the edit.
            m_syncing = true;
            try
            {
                cell.CellEditValue = value;
                // The grid is updated before the handlers run, so they read the stored value and
                // the grid shows it.
                UpdateGridCell(cell.OwningRow, e.RowIndex, e.ColumnIndex);
                OnCellValueChanged(new CyTableViewCellEventArgs(cell));
            }
            finally
            {
                m_syncing = false;
            }
            // Structure changes made by the handlers were held back while syncing; this queues the
            // single rebuild for them.
            if (m_dirty) OnStructureChanged();
        }

        #endregion

        #region Mouse

        private CyHitTestInfo CreateHitTestInfo(CyTableViewCell cell)
        {
            return new CyHitTestInfo(cell);
        }

        private CyTableViewMouseEventArgs CreateMouseArgs(DataGridViewCellMouseEventArgs e, CyTableViewCell cell)
        {
            Rectangle r = m_grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            // Grid mouse positions are cell-relative; adding the cell's origin gives grid
            // coordinates. For example, (5,3) in a cell at (120,40) becomes (125,43).
            return new CyTableViewMouseEventArgs(e.Button, e.Clicks, r.X + e.X, r.Y + e.Y, CreateHitTestInfo(cell));
        }

        private void Grid_CellMouse(DataGridViewCellMouseEventArgs e, MouseButtons? button, bool down)
        {
            CyTableViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
            CyTableViewMouseEventArgs args = CreateMouseArgs(e, cell);
            // Only a left click in the first column can toggle a check box, and only inside the
            // box strip. That strip runs from Level*16 for 17 pixels, so 16 to 32 at level 1.
            if (button == null && e.RowIndex >= 0 && e.ColumnIndex == 0 && e.Button == MouseButtons.Left)
            {
                CyTableViewRow row = m_displayedRows[e.RowIndex];
                int left = row.Level * INDENT;
                if (row.ShowCheckBox && row.CheckBoxEnabled && e.X >= left && e.X < left + CHECKBOX_SIZE + 4)
                {
                    row.Checked = !row.Checked;
                }
            }
            // The cell gets the event after any toggle. MouseClickedTable then fires for clicks
            // over a row.
            if (cell != null) cell.RaiseMouse(args, button, down);
            if (button == null && e.RowIndex >= 0 && MouseClickedTable != null) MouseClickedTable(this, args);
        }

        private void Grid_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Header double clicks are ignored.
            if (e.RowIndex < 0) return;
            CyTableViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
            CyTableViewRow row = m_displayedRows[e.RowIndex];
            // A double click in the first column of a row with children toggles Expanded.
            if (row.Rows.Count > 0 && e.ColumnIndex == 0) row.Expanded = !row.Expanded;
            if (MouseDoubleClickedTable != null) MouseDoubleClickedTable(this, CreateMouseArgs(e, cell));
        }

        private void Grid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // The entered cell is stored even when null, so a later leave reports nothing for it.
            m_hoverCell = GetCell(e.RowIndex, e.ColumnIndex);
            if (m_hoverCell != null && CellMouseEnter != null) CellMouseEnter(this, new CyTableViewCellEventArgs(m_hoverCell));
        }

        private void Grid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // The stored cell is reported, and cleared first so a second leave raises nothing.
            CyTableViewCell cell = m_hoverCell;
            m_hoverCell = null;
            if (cell == null) return;
            cell.RaiseMouseLeave();
            if (CellMouseLeave != null) CellMouseLeave(this, new CyTableViewCellEventArgs(cell));
        }

        private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            CyTableViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
            // CellValueChanged is raised only when the cell's ContentClick returns true. m_syncing
            // holds back rebuilds until the handlers have finished.
            if (cell == null || cell.Readonly || !cell.ContentClick()) return;
            bool syncing = m_syncing;
            m_syncing = true;
            try
            {
                OnCellValueChanged(new CyTableViewCellEventArgs(cell));
            }
            finally
            {
                m_syncing = syncing;
            }
            // If the handlers changed the structure, one rebuild is queued now.
            if (m_dirty) OnStructureChanged();
        }

        #endregion

        #region Painting

        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Headers and rows outside the display list are left to the grid.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= m_displayedRows.Count) return;
            CyTableViewRow row = m_displayedRows[e.RowIndex];
            CyTableViewCell cell = GetCell(e.RowIndex, e.ColumnIndex);
            bool ownContents = cell != null && cell.DrawsContents;
            bool checkBox = e.ColumnIndex == 0 && row.ShowCheckBox;
            // Cells that neither draw their own contents nor carry a check box are painted
            // entirely by the grid.
            if (!ownContents && !checkBox) return;

            // The grid paints background, borders and selection. Its own content is left out only
            // when the cell draws its contents itself.
            e.Paint(e.ClipBounds, ownContents ? e.PaintParts & ~DataGridViewPaintParts.ContentForeground : e.PaintParts);
            int left = e.CellBounds.X + GetIndent(row);
            if (checkBox)
            {
                // The box sits 2 pixels past the level indent, centered vertically. For example,
                // at level 1 in a 22-pixel row it is at X+18, Y+4.
                Point pt = new Point(e.CellBounds.X + row.Level * INDENT + 2, e.CellBounds.Y + (e.CellBounds.Height - CHECKBOX_SIZE) / 2);
                // Indeterminate takes precedence over Checked, and each state has a disabled look
                // when the box is disabled.
                CheckBoxRenderer.DrawCheckBox(e.Graphics, pt, row.CheckStateIndeterminate
                    ? (row.CheckBoxEnabled ? CheckBoxState.MixedNormal : CheckBoxState.MixedDisabled)
                    : row.Checked
                    ? (row.CheckBoxEnabled ? CheckBoxState.CheckedNormal : CheckBoxState.CheckedDisabled)
                    : (row.CheckBoxEnabled ? CheckBoxState.UncheckedNormal : CheckBoxState.UncheckedDisabled));
            }
            if (ownContents)
            {
                // The content area starts 2 pixels after the indent and keeps a small margin on
                // each side.
                Rectangle content = new Rectangle(left + 2, e.CellBounds.Y + 1, e.CellBounds.Right - left - 4, e.CellBounds.Height - 3);
                // A cell that takes the whole row writes across the cells to its right.
                if (cell.FillRow)
                {
                    for (int c = e.ColumnIndex + 1; c < m_grid.ColumnCount; c++)
                    {
                        // Hidden columns add no width.
                        content.Width += m_grid.Columns[c].Visible ? m_grid.Columns[c].Width : 0;
                    }
                }
                CyTableViewStyle style = GetEffectiveStyle(row, cell);
                // Selected cells draw their text in the grid's selection fore color.
                if ((e.State & DataGridViewElementStates.Selected) != 0) style.ForeColor = e.CellStyle.SelectionForeColor;
                cell.PaintContents(e.Graphics, e.ClipBounds, content, style);
            }
            // Handled stops the grid from painting the cell again over this.
            e.Handled = true;
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Compares two cells when sorting; the alphanumeric comparer when null.
        /// </summary>
        private CyTableViewColumn m_sortedColumn;
        /// <summary>
        /// Direction of the last sort. The header click reads it with m_sortedColumn, and so does
        /// Rebuild for the sort glyph.
        /// </summary>
        private CyTableViewSortDirection m_sortOrder;

        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.ColumnIndex < 0 || e.ColumnIndex >= m_columns.Count) return;
            CyTableViewColumn column = m_columns[e.ColumnIndex];
            if (!column.SortAutomatically) return;
            // Clicking the column already sorted ascending sorts it descending. Any other click,
            // on a new column or on one sorted descending, sorts ascending.
            Sort(column, (column == m_sortedColumn && m_sortOrder == CyTableViewSortDirection.Ascending)
                ? CyTableViewSortDirection.Descending : CyTableViewSortDirection.Ascending);
        }

        /// <summary>
        /// Orders the rows, and the child rows of each row, by their cells in the column.
        /// </summary>
        private void Sort(CyTableViewColumn sortColumn, CyTableViewSortDirection direction)
        {
            int index = m_columns.IndexOf(sortColumn);
            m_sortedColumn = sortColumn;
            m_sortOrder = direction;
            // Descending negates every comparison, so missing cells then come last.
            int sign = direction == CyTableViewSortDirection.Descending ? -1 : 1;
            // Every level of the tree is sorted by the same column, and children stay under their
            // parent. A row with no cell at that index compares as a missing cell.
            SortRows(m_rows, (a, b) => sign * AlphaNumericComparer(
                index < a.Cells.Count ? a.Cells[index] : null, index < b.Cells.Count ? b.Cells[index] : null));
            // The new order reaches the grid through a posted rebuild.
            OnStructureChanged();
        }

        private static void SortRows(CyTableViewRowCollection rows, Comparison<CyTableViewRow> comparison)
        {
            rows.Sort(comparison);
            foreach (CyTableViewRow row in rows) SortRows(row.Rows, comparison);
        }

        /// <summary>
        /// Compares the cells' texts, taking runs of digits as numbers ("a9" before "a10"); a
        /// missing cell comes first.
        /// </summary>
        private static int AlphaNumericComparer(CyTableViewCell cell1, CyTableViewCell cell2)
        {
            // A missing cell counts 0 and a present one 1, so a null cell sorts first; two nulls
            // are equal.
            if (cell1 == null || cell2 == null) return (cell1 == null ? 0 : 1) - (cell2 == null ? 0 : 1);
            string s1 = cell1.Text ?? string.Empty;
            string s2 = cell2.Text ?? string.Empty;
            int i = 0, j = 0;
            while (i < s1.Length && j < s2.Length)
            {
                if (char.IsDigit(s1[i]) && char.IsDigit(s2[j]))
                {
                    int si = i, sj = j;
                    while (i < s1.Length && char.IsDigit(s1[i])) i++;
                    while (j < s2.Length && char.IsDigit(s2[j])) j++;
                    // Leading zeros are trimmed and the digit runs compared as strings: first by
                    // length, then digit by digit. So "a007" equals "a7", "a10" follows "a9" (2
                    // digits against 1), and runs of any length compare without parsing.
                    string n1 = s1.Substring(si, i - si).TrimStart('0');
                    string n2 = s2.Substring(sj, j - sj).TrimStart('0');
                    int res = n1.Length != n2.Length ? n1.Length.CompareTo(n2.Length) : string.CompareOrdinal(n1, n2);
                    if (res != 0) return res;
                }
                else
                {
                    // Other characters compare without regard to case, one by one.
                    int res = char.ToUpperInvariant(s1[i]).CompareTo(char.ToUpperInvariant(s2[j]));
                    if (res != 0) return res;
                    i++;
                    j++;
                }
            }
            // When one text runs out, the one with more left sorts later, so "ab" comes before
            // "abc"; equal remainders give 0.
            return (s1.Length - i).CompareTo(s2.Length - j);
        }

        #endregion

        #region Selection

        internal abstract CyTableViewSelector GetSelection();

        private void OnSelectionChanged()
        {
            // Selection changes caused by the table's own grid writes are not passed to the
            // selector.
            if (!m_syncing) GetSelection().Sync();
        }

        /// <summary>
        /// This is the live list, replaced in place by each rebuild.
        /// </summary>
        internal IList<CyTableViewRow> DisplayedRows { get { return m_displayedRows; } }

        #endregion

        /// <summary>
        /// What lies under the mouse.
        /// </summary>
        public class CyHitTestInfo
        {
            internal CyHitTestInfo(CyTableViewCell cell)
            {
                Cell = cell;
            }

            public CyTableViewCell Cell { get; private set; }
        }

        /// <summary>
        /// The inner grid; it asks the table before the mouse moves the current cell.
        /// </summary>
        private class CyGrid : DataGridView
        {
            private readonly CyTableViewBase m_owner;

            public CyGrid(CyTableViewBase owner)
            {
                m_owner = owner;
                // Double buffering cuts flicker from the custom cell painting.
                DoubleBuffered = true;
            }

            /// <summary>
            /// Mono's grid makes the form's binding context on first use and ends the edit in
            /// progress when it does; a combo box cell would first use it while its edit starts.
            /// </summary>
            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                // The property is read for its effect alone; the local is never used.
                BindingContext context = BindingContext;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                HitTestInfo info = HitTest(e.X, e.Y);
                // A press on a cell other than the current one asks the table first. If a
                // CurrentCellChanging handler cancels, the base handler never runs, so this press
                // neither moves the current cell nor starts a selection.
                if (info.Type == DataGridViewHitTestType.Cell &&
                    (CurrentCell == null || CurrentCell.RowIndex != info.RowIndex || CurrentCell.ColumnIndex != info.ColumnIndex) &&
                    !m_owner.RaiseCurrentCellChanging(m_owner.GetCell(info.RowIndex, info.ColumnIndex)))
                {
                    return;
                }
                base.OnMouseDown(e);
            }
        }
    }

    /// <summary>
    /// A CyTableView whose selection follows the selector T: single cells, single rows or
    /// several rows.
    /// </summary>
    public class CyTableView<T> : CyTableViewBase where T : CyTableViewSelector, new()
    {
        private readonly T m_selection;

        public CyTableView()
        {
            // The selector is made with its parameterless constructor and attached here, so
            // GetSelection returns it once construction is done.
            m_selection = new T();
            m_selection.Attach(this);
        }

        public T Selection { get { return m_selection; } }

        internal override CyTableViewSelector GetSelection() { return m_selection; }
    }
}
