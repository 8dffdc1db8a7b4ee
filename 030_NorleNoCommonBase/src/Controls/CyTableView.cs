using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>A table that decides which of its elements are selected.</summary>
    internal interface ICyTableViewSelectionOwner
    {
        bool IsSelected(CyTableViewElement element);

        /// <summary>True while the selection is not to be drawn (HideSelection and no focus).</summary>
        bool HideSelectionNow { get; }
    }

    /// <summary>How a table view selects: the selection follows the current cell and row-header clicks.</summary>
    public abstract class CyTableViewSelector
    {
        public event EventHandler SelectionChanged;

        internal CyTableViewBase Table { get; set; }

        protected void OnSelectionChanged()
        {
            EventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        internal abstract bool IsSelected(CyTableViewElement element);

        internal virtual void OnCurrentCellChanged(CyTableViewCell cell, Keys modifiers)
        {
        }

        internal virtual void OnRowHeaderClicked(CyTableViewRow row, Keys modifiers)
        {
        }

        internal virtual void OnRowRemoved(CyTableViewRow row)
        {
        }

        internal virtual IEnumerable<CyTableViewRow> RowsToDelete
        {
            get { yield break; }
        }
    }

    /// <summary>Nothing is ever selected.</summary>
    public class CyTableViewNoSelect : CyTableViewSelector
    {
        internal override bool IsSelected(CyTableViewElement element)
        {
            return false;
        }
    }

    /// <summary>The current cell is the selection.</summary>
    public class CyTableViewCellSelector : CyTableViewSelector
    {
        public CyTableViewCell SelectedItem { get; private set; }

        internal override bool IsSelected(CyTableViewElement element)
        {
            return element != null && element == SelectedItem;
        }

        internal override void OnCurrentCellChanged(CyTableViewCell cell, Keys modifiers)
        {
            SelectedItem = cell;
            OnSelectionChanged();
        }

        internal override void OnRowRemoved(CyTableViewRow row)
        {
            if (SelectedItem != null && SelectedItem.OwningRow == row)
            {
                SelectedItem = null;
                OnSelectionChanged();
            }
        }
    }

    /// <summary>A change of a table view's selection of items of type T.</summary>
    public class CyTableViewSelectionEventArgs<T> : EventArgs
    {
        public CyTableViewSelectionEventArgs() { }

        public CyTableViewSelectionEventArgs(T previousSelectedItem, T currentSelectedItem)
        {
            PreviousSelectedItem = previousSelectedItem;
            CurrentSelectedItem = currentSelectedItem;
        }

        /// <summary>The item selected before the change (default when none was).</summary>
        public T PreviousSelectedItem { get; private set; }
        /// <summary>The item selected now (default when none is).</summary>
        public T CurrentSelectedItem { get; private set; }
    }

    /// <summary>Items of a multi-row selection that were selected, or unselected, together.</summary>
    public class CyTableViewMultiSelectionEventArgs<T> : EventArgs
    {
        public CyTableViewMultiSelectionEventArgs(IList<T> itemsChanged, bool itemsSelected)
        {
            ItemsChanged = itemsChanged;
            ItemsSelected = itemsSelected;
        }

        /// <summary>The items whose state changed.</summary>
        public IList<T> ItemsChanged { get; private set; }
        /// <summary>Whether they are selected now (else unselected).</summary>
        public bool ItemsSelected { get; private set; }
    }

    /// <summary>The row of the current cell is the selection.</summary>
    public class CyTableViewRowSelector : CyTableViewSelector
    {
        /// <summary>The selected row; a dialog sets it to select a row it added.</summary>
        public CyTableViewRow SelectedItem { get; set; }

        /// <summary>The selection changed, from the row selected before to the row selected now.</summary>
        public new event EventHandler<CyTableViewSelectionEventArgs<CyTableViewRow>> SelectionChanged;

        private void Select(CyTableViewRow row)
        {
            CyTableViewRow previous = SelectedItem;
            SelectedItem = row;
            OnSelectionChanged();
            EventHandler<CyTableViewSelectionEventArgs<CyTableViewRow>> handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, new CyTableViewSelectionEventArgs<CyTableViewRow>(previous, row));
            }
        }

        internal override bool IsSelected(CyTableViewElement element)
        {
            return element != null && element == SelectedItem;
        }

        internal override void OnCurrentCellChanged(CyTableViewCell cell, Keys modifiers)
        {
            Select(cell == null || !cell.OwningRow.Selectable ? null : cell.OwningRow);
        }

        internal override void OnRowHeaderClicked(CyTableViewRow row, Keys modifiers)
        {
            Select(row);
        }

        internal override void OnRowRemoved(CyTableViewRow row)
        {
            if (SelectedItem == row)
            {
                Select(null);
            }
        }

        internal override IEnumerable<CyTableViewRow> RowsToDelete
        {
            get { if (SelectedItem != null) yield return SelectedItem; }
        }
    }

    /// <summary>
    /// Any set of rows: a click selects the row alone, Ctrl+click toggles it, Shift+click selects
    /// the range from the last row clicked.
    /// </summary>
    public class CyTableViewMultiRowSelector : CyTableViewSelector
    {
        private readonly List<CyTableViewRow> m_selected = new List<CyTableViewRow>();
        private CyTableViewRow m_anchor;

        /// <summary>A copy of the selected rows, in the order they were selected.</summary>
        public IList<CyTableViewRow> SelectedItems
        {
            get { return new List<CyTableViewRow>(m_selected); }
        }

        /// <summary>The row selected last, or null.</summary>
        public CyTableViewRow SelectedItem
        {
            get { return m_selected.Count > 0 ? m_selected[m_selected.Count - 1] : null; }
        }

        /// <summary>The row a Shift range starts from.</summary>
        public CyTableViewRow StartOffset
        {
            get { return m_anchor; }
        }

        internal override bool IsSelected(CyTableViewElement element)
        {
            CyTableViewRow row = element as CyTableViewRow;
            return row != null && m_selected.Contains(row);
        }

        /// <summary>Rows were selected or unselected: which, and which way (once for each way).</summary>
        public new event EventHandler<CyTableViewMultiSelectionEventArgs<CyTableViewRow>> SelectionChanged;

        private void OnItemsChanged(List<CyTableViewRow> rows, bool selected)
        {
            EventHandler<CyTableViewMultiSelectionEventArgs<CyTableViewRow>> handler = SelectionChanged;
            if (handler != null && rows.Count > 0)
            {
                handler(this, new CyTableViewMultiSelectionEventArgs<CyTableViewRow>(rows, selected));
            }
        }

        public void SetSelected(CyTableViewRow row, bool selected)
        {
            SetSelected(new[] { row }, selected);
        }

        /// <summary>Selects (or unselects) each of the rows; the change is told for the rows whose state changed.</summary>
        public void SetSelected(IEnumerable<CyTableViewRow> rows, bool selected)
        {
            List<CyTableViewRow> changed = new List<CyTableViewRow>();
            foreach (CyTableViewRow row in rows)
            {
                bool has = m_selected.Contains(row);
                if (selected && !has) m_selected.Add(row);
                else if (!selected && has) m_selected.Remove(row);
                else continue;
                changed.Add(row);
            }
            if (changed.Count == 0) return;
            OnSelectionChanged();
            OnItemsChanged(changed, selected);
        }

        public void ReplaceSelectedItems(IEnumerable<CyTableViewRow> rows)
        {
            List<CyTableViewRow> wanted = new List<CyTableViewRow>(rows);
            List<CyTableViewRow> dropped = m_selected.FindAll(row => !wanted.Contains(row));
            List<CyTableViewRow> added = wanted.FindAll(row => !m_selected.Contains(row));
            m_selected.Clear();
            m_selected.AddRange(wanted);
            OnSelectionChanged();
            OnItemsChanged(dropped, false);
            OnItemsChanged(added, true);
        }

        public void SelectAll()
        {
            ReplaceSelectedItems(Table.GetAllRows(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed));
        }

        public void UnselectAll()
        {
            m_anchor = null;
            ReplaceSelectedItems(new CyTableViewRow[0]);
        }

        /// <summary>Selects the shown rows from first to last (either order), and only those.</summary>
        public void SelectRange(CyTableViewRow first, CyTableViewRow last)
        {
            List<CyTableViewRow> rows = new List<CyTableViewRow>();
            bool inside = false;
            foreach (CyTableViewRow row in Table.GetAllRows(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed))
            {
                bool end = row == first || row == last;
                if (end || inside) rows.Add(row);
                if (end && (inside || first == last)) break;
                if (end) inside = true;
            }
            ReplaceSelectedItems(rows);
        }

        internal override void OnCurrentCellChanged(CyTableViewCell cell, Keys modifiers)
        {
            if (cell != null && cell.OwningRow != null)
            {
                OnRowHeaderClicked(cell.OwningRow, modifiers);
            }
        }

        internal override void OnRowHeaderClicked(CyTableViewRow row, Keys modifiers)
        {
            if ((modifiers & Keys.Shift) != 0 && m_anchor != null)
            {
                SelectRange(m_anchor, row);
                return;
            }
            m_anchor = row;
            if ((modifiers & Keys.Control) != 0)
            {
                SetSelected(row, !m_selected.Contains(row));
            }
            else
            {
                ReplaceSelectedItems(new CyTableViewRow[] { row });
            }
        }

        internal override void OnRowRemoved(CyTableViewRow row)
        {
            if (m_anchor == row) m_anchor = null;
            if (m_selected.Remove(row))
            {
                OnSelectionChanged();
                OnItemsChanged(new List<CyTableViewRow> { row }, false);
            }
        }

        internal override IEnumerable<CyTableViewRow> RowsToDelete
        {
            get { return SelectedItems; }
        }
    }

    /// <summary>Makes a table's context menu where the user right-clicks, and shows it there (none: no menu).</summary>
    public abstract class CyTableViewContextMenuDisplayer
    {
        protected abstract ContextMenuStrip GetContextMenu(CyTableViewMouseEventArgs e);

        internal void Attach(CyTableViewBase table)
        {
            table.MouseClickedTable += (sender, e) =>
            {
                if (e.Button != MouseButtons.Right)
                {
                    return;
                }
                ContextMenuStrip strip = GetContextMenu(e);
                if (strip != null)
                {
                    table.OnDisplayContextMenuStrip(new CyTableViewContextMenuStripEventArgs(strip, table.PointToScreen(e.Location), ToolStripDropDownDirection.BelowRight));
                }
            };
        }
    }

    /// <summary>The selected rows of a multi-row table by their ids, to select again the rows of those ids once the rows are made anew.</summary>
    public class CyTableViewMultiRowSelectState
    {
        private readonly HashSet<string> m_selectedIds = new HashSet<string>();

        public static CyTableViewMultiRowSelectState Save(CyTableView<CyTableViewMultiRowSelector> table)
        {
            CyTableViewMultiRowSelectState state = new CyTableViewMultiRowSelectState();
            foreach (CyTableViewRow row in table.Selection.SelectedItems)
            {
                state.m_selectedIds.Add(table.MakeId(row));
            }
            return state;
        }

        /// <summary>Selects the table's rows of the saved ids, and only those.</summary>
        public void Restore(CyTableView<CyTableViewMultiRowSelector> table)
        {
            List<CyTableViewRow> rows = new List<CyTableViewRow>();
            foreach (CyTableViewRow row in table.GetAllRows())
            {
                if (m_selectedIds.Contains(table.MakeId(row)))
                {
                    rows.Add(row);
                }
            }
            table.Selection.ReplaceSelectedItems(rows);
        }
    }

    /// <summary>
    /// The table view: the current cell, its selection (made by T), text editing of the current
    /// cell, keyboard moves and row deletion.
    /// </summary>
    public class CyTableView<T> : CyTableViewBase, ICyTableViewSelectionOwner where T : CyTableViewSelector, new()
    {
        private CyTableViewCell m_currentCell;
        private bool m_editing;
        private bool m_dirty;
        private TextBox m_editor;
        private Panel m_editingPanel;

        private class CyEditingControl : ICyTabelViewEditingControl
        {
            public Control EditingControl { get; set; }
        }

        /// <summary>A table whose context menu the displayer makes (on a right click).</summary>
        public CyTableView(CyTableViewContextMenuDisplayer contextMenuDisplayer) : this()
        {
            contextMenuDisplayer.Attach(this);
        }

        public CyTableView()
        {
            Selection = new T();
            Selection.Table = this;
            Selection.SelectionChanged += (s, e) => Invalidate(true);
            CellEditMode = CyTableViewEditMode.OnF2;
        }

        public T Selection { get; private set; }

        bool ICyTableViewSelectionOwner.IsSelected(CyTableViewElement element)
        {
            return Selection.IsSelected(element);
        }

        bool ICyTableViewSelectionOwner.HideSelectionNow
        {
            get { return HideSelection && !ContainsFocus; }
        }

        public override bool HideSelection { get; set; }
        public override CyTableViewEditMode CellEditMode { get; set; }

        public override CyTableViewCell CurrentCell
        {
            get { return m_currentCell; }
            set { SetCurrentCell(value, null, Keys.None); }
        }

        /// <summary>
        /// Makes cell current: the change may be refused by a CurrentCellChanging handler or by a
        /// failed validation of the cell being edited. In OnEnter mode the new cell starts editing.
        /// </summary>
        private bool SetCurrentCell(CyTableViewCell cell, CyHitTestInfo info, Keys modifiers)
        {
            if (cell == m_currentCell)
            {
                return true;
            }
            CyTableViewCancelableEventArgs changing = new CyTableViewCancelableEventArgs(m_currentCell, cell);
            RaiseCurrentCellChangingEvent(changing);
            if (changing.Cancel || !EndEdit())
            {
                return false;
            }
            m_currentCell = cell;
            Selection.OnCurrentCellChanged(cell, modifiers);
            RaiseCurrentCellChangedEvent(info ?? (cell != null ? GetHitTestInfoForCell(cell, CyHitTestSource.Other) : null));
            Invalidate(true);
            if (cell != null && CellEditMode == CyTableViewEditMode.OnEnter)
            {
                BeginEdit(true);
            }
            return true;
        }

        public override void RaiseCurrentCellChangedEvent(CyHitTestInfo hitTestInfo)
        {
            if (m_currentCell != null)
            {
                OnCurrentCellChanged(new CyTableViewContextualCellEventArgs(m_currentCell, hitTestInfo));
            }
        }

        public override void RaiseCurrentCellChangingEvent(CyTableViewCancelableEventArgs e)
        {
            OnCurrentCellChanging(e);
        }

        public override bool IsCurrentCellInEditMode
        {
            get { return m_editing; }
        }

        public override bool IsCurrentCellDirty
        {
            get { return m_dirty; }
        }

        public override void NotifyCurrentCellDirty(bool dirty)
        {
            if (m_dirty != dirty)
            {
                m_dirty = dirty;
                OnCurrentCellDirtyStateChanged(EventArgs.Empty);
            }
        }

        public override ICyTabelViewEditingControl EditingControl
        {
            get { return m_editing ? new CyEditingControl { EditingControl = m_editor } : null; }
        }

        public override Panel EditingPanel
        {
            get { return m_editingPanel; }
        }

        /// <summary>Opens a text box over the current cell, when it is an editable text cell.</summary>
        public override bool BeginEdit(bool selectAll)
        {
            CyTableViewCell cell = m_currentCell;
            if (m_editing)
            {
                return true;
            }
            if (cell == null || cell.ReadOnly || !(cell is ICyTableViewEditingCell))
            {
                return false;
            }
            CyTableViewCancelableCellEventArgs begin = new CyTableViewCancelableCellEventArgs(cell);
            RaiseCellBeginEditEvent(begin);
            if (begin.Cancel)
            {
                return false;
            }
            m_editing = true;
            m_editor = new TextBox();
            m_editor.BorderStyle = BorderStyle.None;
            m_editor.Dock = DockStyle.Fill;
            m_editor.Text = cell.Value == null ? string.Empty : cell.Value.ToString();
            m_editor.TextChanged += (s, e) => NotifyCurrentCellDirty(true);
            Rectangle client = RectangleToClient(cell.ContentBounds, cell.CoordinateSystem);
            m_editingPanel = new Panel();
            m_editingPanel.Bounds = client;
            m_editingPanel.Controls.Add(m_editor);
            AddEditingControl(cell, m_editingPanel);
            m_editor.Focus();
            if (selectAll)
            {
                m_editor.SelectAll();
            }
            return true;
        }

        /// <summary>
        /// Validates the edited text (CellValidating may refuse it) and stores it as the value,
        /// unless a validating handler already set the value itself.
        /// </summary>
        public override bool CommitEdit()
        {
            if (!m_editing)
            {
                return true;
            }
            CyTableViewCell cell = m_currentCell;
            CyHitTestInfo info = GetHitTestInfoForCell(cell, CyHitTestSource.Other);
            object before = cell.Value;
            CyTableViewCellValidatingEventArgs validating = new CyTableViewCellValidatingEventArgs(info, m_editor.Text);
            RaiseCellValidatingEvent(validating);
            if (validating.Cancel)
            {
                if (CancelEditOnFailedValidation)
                {
                    CancelEdit();
                }
                return false;
            }
            string oldText = before == null ? string.Empty : before.ToString();
            if (Equals(before, cell.Value) && oldText != m_editor.Text)
            {
                cell.Value = m_editor.Text;
            }
            RaiseCellValidatedEvent(new CyTableViewEventArgs(info));
            return true;
        }

        public override bool EndEdit()
        {
            if (!m_editing)
            {
                return true;
            }
            if (!CommitEdit())
            {
                return false;
            }
            CloseEditor();
            return true;
        }

        public override bool CancelEdit()
        {
            if (!m_editing)
            {
                return false;
            }
            CloseEditor();
            return true;
        }

        private void CloseEditor()
        {
            CyTableViewCell cell = m_currentCell;
            m_editing = false;
            m_editor = null;
            m_editingPanel = null;
            ClearAddedControls();
            NotifyCurrentCellDirty(false);
            RaiseCellEndEditEvent(new CyTableViewCellEventArgs(cell));
            Invalidate(true);
        }

        /// <summary>Left clicks make a cell current (F2 mode: a click on the current cell edits it); row-header clicks select; column-header clicks sort.</summary>
        protected override void OnMouseClick(CyTableViewMouseEventArgs e, Keys modifierKeys)
        {
            base.OnMouseClick(e, modifierKeys);
            bool left = e.Button == MouseButtons.Left;
            if (!left && !(e.Button == MouseButtons.Right && ChangeSelectionOnRightClick))
            {
                return;
            }
            switch (e.Info.Type)
            {
                case CyHitTestType.Cell:
                case CyHitTestType.CellContents:
                case CyHitTestType.CellErrorIcon:
                case CyHitTestType.RowImage:
                    if (e.Info.Cell == m_currentCell)
                    {
                        if (left && CellEditMode == CyTableViewEditMode.OnF2 && e.Info.Type == CyHitTestType.CellContents)
                        {
                            BeginEdit(false);
                        }
                    }
                    else
                    {
                        SetCurrentCell(e.Info.Cell, e.Info, modifierKeys);
                    }
                    break;
                case CyHitTestType.RowHeader:
                    if (EndEdit())
                    {
                        Selection.OnRowHeaderClicked(e.Info.Row, modifierKeys);
                    }
                    break;
                case CyHitTestType.ColumnHeader:
                    CyTableViewColumn column = e.Info.Column;
                    if (left && column.SortAutomatically && column.HeaderCell.ClickHereCausesSort(e.Location) && EndEdit())
                    {
                        bool ascending = SortedColumn == column && SortOrder == CyTableViewSortDirection.Ascending;
                        Sort(column, ascending ? CyTableViewSortDirection.Descending : CyTableViewSortDirection.Ascending);
                    }
                    break;
            }
        }

        protected internal override void OnRowRemoved(CyTableViewRowCollectionEventArgs e)
        {
            if (m_currentCell != null && m_currentCell.OwningRow == e.Row)
            {
                if (m_editing)
                {
                    m_editing = false;
                    ClearAddedControls();
                }
                m_currentCell = null;
            }
            Selection.OnRowRemoved(e.Row);
            base.OnRowRemoved(e);
        }

        protected internal override void OnWorldResized(EventArgs e)
        {
            base.OnWorldResized(e);
            foreach (CyTableViewColumn column in Columns)
            {
                if (column.SizeMode == CyTableViewSizeMode.Fill)
                {
                    UpdateAllBounds();
                    break;
                }
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Enter:
                    if (m_editing) return EndEdit() || true;
                    if (ProcessEnterKey(keyData)) return true;
                    return BeginEdit(true);
                case Keys.Escape:
                    return ProcessEscapeKey(keyData) || base.ProcessDialogKey(keyData);
                case Keys.F2:
                    return BeginEdit(false);
                case Keys.Up:
                    return !m_editing && MoveCurrentRow(-1);
                case Keys.Down:
                    return !m_editing && MoveCurrentRow(1);
                case Keys.Delete:
                    return !m_editing && DeleteSelectedRows();
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>Moves the current cell to the same column of the shown row above (-1) or below (1).</summary>
        private bool MoveCurrentRow(int step)
        {
            if (m_currentCell == null || m_currentCell.OwningRow == null)
            {
                return false;
            }
            List<CyTableViewRow> rows = new List<CyTableViewRow>(GetAllRows(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed));
            int index = rows.IndexOf(m_currentCell.OwningRow) + step;
            if (index < 0 || index >= rows.Count)
            {
                return true;
            }
            CyTableViewCell next = rows[index].Cells[m_currentCell.ColumnIndex];
            if (next != null && SetCurrentCell(next, null, Keys.None))
            {
                EnsureCurrentCellVisible(step < 0 ? CyScrollPosition.Top : CyScrollPosition.Bottom);
            }
            return true;
        }

        /// <summary>Deletes the selected rows (never the placeholder) unless UserDeletingRows cancels, as the Delete key does.</summary>
        public bool DeleteSelectedRows(bool userInitiated)
        {
            return DeleteSelectedRows();
        }

        /// <summary>Deletes the selected rows (never the placeholder) unless UserDeletingRows cancels.</summary>
        private bool DeleteSelectedRows()
        {
            if (!AllowUserToDeleteRows)
            {
                return false;
            }
            List<CyTableViewRow> rows = new List<CyTableViewRow>();
            foreach (CyTableViewRow row in Selection.RowsToDelete)
            {
                if (!row.IsPlaceholder) rows.Add(row);
            }
            if (rows.Count == 0)
            {
                return false;
            }
            CyTableViewCancelableRowsEventArgs deleting = new CyTableViewCancelableRowsEventArgs(rows);
            OnUserDeletingRows(deleting);
            if (!deleting.Cancel)
            {
                foreach (CyTableViewRow row in rows)
                {
                    (row.ParentRow != null ? row.ParentRow.Rows : Rows).Remove(row);
                    OnUserDeletedRow(new CyTableViewRowEventArgs(row));
                }
            }
            return true;
        }

        #region Printing
        private List<List<CyTableViewRow>> m_printPages;

        /// <summary>
        /// Lays the table out to print on pages of the area's size: the rows shown, in order, as many
        /// on each page as fit below the column headers (a row taller than a page takes one alone).
        /// </summary>
        public void BeginPrint(RectangleF area)
        {
            UpdateAllBounds();
            m_printPages = new List<List<CyTableViewRow>>();
            float available = area.Height - (ColumnHeadersVisible ? ColumnHeadersHeight : 0);
            List<CyTableViewRow> page = null;
            float used = 0;
            foreach (CyTableViewRow row in GetAllRows(CyTableViewState.Visible, CyTableViewState.AncestorCollapsed))
            {
                if (page == null || (page.Count > 0 && used + row.Height > available))
                {
                    page = new List<CyTableViewRow>();
                    m_printPages.Add(page);
                    used = 0;
                }
                page.Add(row);
                used += row.Height;
            }
        }

        /// <summary>
        /// Draws page pageNumber (from 1) of the layout BeginPrint made at the top left of the area: the
        /// column headers, then the page's rows. True when more pages follow.
        /// </summary>
        public bool Print(int pageNumber, Graphics g, RectangleF area)
        {
            if (m_printPages == null || pageNumber < 1 || pageNumber > m_printPages.Count)
            {
                return false;
            }
            GraphicsState state = g.Save();
            Matrix pageTransform = g.Transform;
            float y = area.Top;
            if (ColumnHeadersVisible)
            {
                foreach (CyTableViewColumn column in Columns.GetItems(CyTableViewState.Visible, CyTableViewState.None))
                {
                    PrintCell(g, pageTransform, column.HeaderCell, area.Left, y);
                }
                y += ColumnHeadersHeight;
            }
            foreach (CyTableViewRow row in m_printPages[pageNumber - 1])
            {
                if (RowHeadersVisible)
                {
                    PrintCell(g, pageTransform, row.HeaderCell, area.Left, y - row.Top);
                }
                foreach (CyTableViewCell cell in row.Cells.GetItems(CyTableViewState.Visible, CyTableViewState.None))
                {
                    PrintCell(g, pageTransform, cell, area.Left, y - row.Top);
                }
                y += row.Height;
            }
            g.Restore(state);
            return pageNumber < m_printPages.Count;
        }

        /// <summary>Paints the cell moved by (dx, dy) from its place in the table.</summary>
        private static void PrintCell(Graphics g, Matrix pageTransform, CyTableViewCell cell, float dx, float dy)
        {
            g.Transform = pageTransform;
            g.TranslateTransform(dx, dy);
            cell.Paint(g, cell.Bounds);
        }
        #endregion
    }

    /// <summary>The table's scroll position, kept while its rows are rebuilt; the selection is not kept.</summary>
    public class CyTableViewNoSelectionState
    {
        private Point m_scrollPosition;

        /// <summary>Takes the state of the table, whose bounds updates are suspended.</summary>
        public static CyTableViewNoSelectionState Save(CyTableViewBase table)
        {
            return new CyTableViewNoSelectionState { m_scrollPosition = table.ScrollPosition };
        }

        /// <summary>Resumes the table's bounds updates and scrolls it back.</summary>
        public void Restore(CyTableViewBase table)
        {
            table.ResumeBoundsUpdates();
            table.ScrollPosition = m_scrollPosition;
        }
    }
}
