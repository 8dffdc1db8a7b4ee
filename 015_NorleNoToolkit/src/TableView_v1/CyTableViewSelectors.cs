/*
 * Keeps the table's selection model in step with the DataGridView that shows it. Attaching a
 * selector sets the grid's selection mode and multi-select flag. SetSelected and Reapply change
 * the grid inside Apply, and Sync then reads the grid back into a list of rows or cells, raising
 * SelectionChanged only when that set differs from the last one read. The cell and row selectors
 * differ only in how they map grid positions to table elements and back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// What a CyTableView lets the user select, and what is selected.
    /// </summary>
    public abstract class CyTableViewSelector
    {
        internal CyTableViewBase m_table;

        internal abstract CyTableViewSelectionMode SelectionMode { get; }

        /// <summary>
        /// Whether several items can be selected at once.
        /// </summary>
        internal virtual bool MultiSelect { get { return false; } }

        public event EventHandler SelectionChanged;

        internal void Attach(CyTableViewBase table)
        {
            m_table = table;
            // Attach must run before SetSelected, Reapply or Sync, since they all use m_table; a
            // mode other than Cell or Row falls through to full column selection.
            table.Grid.MultiSelect = MultiSelect;
            table.Grid.SelectionMode = SelectionMode == CyTableViewSelectionMode.Cell ? DataGridViewSelectionMode.CellSelect
                : SelectionMode == CyTableViewSelectionMode.Row ? DataGridViewSelectionMode.FullRowSelect
                : DataGridViewSelectionMode.FullColumnSelect;
        }

        internal abstract void Sync();

        internal abstract void Reapply();


        protected void OnSelectionChanged()
        {
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }
    }

    public abstract class CyTableViewSelector<TItem> : CyTableViewSelector where TItem : CyTableViewElement
    {
        private List<TItem> m_selected = new List<TItem>();

        /// <summary>
        /// The first selected item in display order, or null.
        /// </summary>
        public TItem SelectedItem { get { return m_selected.Count > 0 ? m_selected[0] : null; } }

        public IList<TItem> SelectedItems { get { return m_selected.AsReadOnly(); } }

        /// <summary>
        /// Selects or unselects the items; where only one item may be selected, selecting one
        /// unselects the others.
        /// </summary>
        public void SetSelected(IEnumerable<TItem> items, bool selected)
        {
            m_table.EnsureLayout();
            Apply(false, () =>
            {
                foreach (TItem item in items)
                {
                    // When multi-select is off, the grid is cleared before each item, so of
                    // several items passed with selected true only the last stays selected:
                    // passing rows a and b selects just b.
                    if (selected && !MultiSelect) m_table.Grid.ClearSelection();
                    SelectInGrid(item, selected);
                }
            });
        }

        /// <summary>
        /// Changes the grid's selection, then reads it back once.
        /// </summary>
        private void Apply(bool clear, Action change)
        {
            // While the flag is set Sync returns at once, so the change is read back a single
            // time, after all its steps, rather than after each one.
            m_applying = true;
            try
            {
                if (clear) m_table.Grid.ClearSelection();
                change();
            }
            finally
            {
                m_applying = false;
            }
            Sync();
        }
        private bool m_applying;

        internal override void Reapply()
        {
            // Reselects the last read set from scratch after the grid selection is cleared; an
            // item the grid no longer shows is skipped by SelectInGrid, so the following Sync
            // drops it and raises SelectionChanged.
            List<TItem> selected = m_selected;
            Apply(true, () => selected.ForEach(item => SelectInGrid(item, true)));
        }

        internal override void Sync()
        {
            if (m_applying) return;
            List<TItem> selected = new List<TItem>(ReadGrid());
            // The same count with every new item already in the old list counts as no change,
            // whatever the order, so no event is raised.
            if (selected.Count == m_selected.Count && selected.TrueForAll(m_selected.Contains)) return;
            m_selected = selected;
            OnSelectionChanged();
        }

        protected abstract IEnumerable<TItem> ReadGrid();

        protected abstract void SelectInGrid(TItem item, bool selected);
    }

    public class CyTableViewCellSelector : CyTableViewSelector<CyTableViewCell>
    {
        internal override CyTableViewSelectionMode SelectionMode { get { return CyTableViewSelectionMode.Cell; } }

        protected override IEnumerable<CyTableViewCell> ReadGrid()
        {
            DataGridView grid = m_table.Grid;
            for (int r = 0; r < grid.RowCount; r++)
            {
                for (int c = 0; c < grid.ColumnCount; c++)
                {
                    // Cells for which the table gives no element are left out.
                    CyTableViewCell cell = grid.Rows[r].Cells[c].Selected ? m_table.GetCell(r, c) : null;
                    if (cell != null) yield return cell;
                }
            }
        }

        protected override void SelectInGrid(CyTableViewCell item, bool selected)
        {
            int r = item.RowIndex, c = item.ColumnIndex;
            if (r >= 0 && c >= 0 && c < m_table.Grid.ColumnCount) m_table.Grid.Rows[r].Cells[c].Selected = selected;
        }
    }

    public class CyTableViewRowSelector : CyTableViewSelector<CyTableViewRow>
    {
        internal override CyTableViewSelectionMode SelectionMode { get { return CyTableViewSelectionMode.Row; } }

        protected override IEnumerable<CyTableViewRow> ReadGrid()
        {
            DataGridView grid = m_table.Grid;
            for (int r = 0; r < grid.RowCount; r++)
            {
                // Grid rows map by position to the table's DisplayedRows list.
                if (grid.Rows[r].Selected) yield return m_table.DisplayedRows[r];
            }
        }

        protected override void SelectInGrid(CyTableViewRow item, bool selected)
        {
            // A row the table does not display gives an index below zero and is left unchanged.
            int r = m_table.GetDisplayedRowIndex(item);
            if (r >= 0) m_table.Grid.Rows[r].Selected = selected;
        }
    }

    /// <summary>
    /// Selects whole rows, several at once (Ctrl and Shift clicks).
    /// </summary>
    public class CyTableViewMultiRowSelector : CyTableViewRowSelector
    {
        internal override bool MultiSelect { get { return true; } }
    }
}
