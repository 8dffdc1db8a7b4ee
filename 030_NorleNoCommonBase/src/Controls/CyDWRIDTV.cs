// Written from its callers (033's and 022's design-wide resource tables: clocks, interrupts, DMA): a table of the
// design-wide resources editor in which each row shows one ID of a resource model (a clock, an interrupt, a DMA
// channel). The editor hands it each ID's values by column name; the table keeps a row per ID, in its sort order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorleNo.Common.Base.Controls
{
    public abstract class CyDWRIDTV : CyTableView<CyTableViewRowSelector>
    {
        private readonly Dictionary<string, CyTableViewRow> m_rowsById = new Dictionary<string, CyTableViewRow>();
        private readonly Dictionary<CyTableViewRow, string> m_idsByRow = new Dictionary<CyTableViewRow, string>();
        private int m_suspendCount;
        private bool m_sortPending;

        /// <summary>Adds the columns (the editor calls it once the table's own settings are made).</summary>
        public abstract void SetupColumns();

        /// <summary>A new row, its cells in the order of the columns.</summary>
        protected abstract CyTableViewRow CreateRow();

        /// <summary>True while the table writes the model's values into its cells (no edit of the user's).</summary>
        protected bool ProgramaticallyUpdatingValues { get; private set; }

        /// <summary>The ID the row shows; null for a row of no ID.</summary>
        public string GetAssociatedId(CyTableViewRow row)
        {
            string id;
            return row != null && m_idsByRow.TryGetValue(row, out id) ? id : null;
        }

        /// <summary>The row of the ID; null when the table shows no such ID.</summary>
        public CyTableViewRow GetRow(string id)
        {
            CyTableViewRow row;
            return id != null && m_rowsById.TryGetValue(id, out row) ? row : null;
        }

        public IEnumerable<string> Ids
        {
            get { return m_rowsById.Keys; }
        }

        /// <summary>
        /// Shows the IDs, in their order, with their values (column name to value): a row is made for a new ID and
        /// dropped for an ID no longer given; then the rows are sorted again.
        /// </summary>
        public void UpdateData(IEnumerable<KeyValuePair<string, Dictionary<string, object>>> idInfos)
        {
            ProgramaticallyUpdatingValues = true;
            try
            {
                var given = new HashSet<string>();
                foreach (KeyValuePair<string, Dictionary<string, object>> idInfo in idInfos)
                {
                    given.Add(idInfo.Key);
                    CyTableViewRow row = GetRow(idInfo.Key);
                    if (row == null)
                    {
                        row = CreateRow();
                        m_rowsById[idInfo.Key] = row;
                        m_idsByRow[row] = idInfo.Key;
                        Rows.Add(row);
                    }
                    UpdateRowInfo(row, idInfo.Value);
                }
                foreach (string id in m_rowsById.Keys.Where(id => !given.Contains(id)).ToList())
                {
                    CyTableViewRow row = m_rowsById[id];
                    m_rowsById.Remove(id);
                    m_idsByRow.Remove(row);
                    Rows.Remove(row);
                }
            }
            finally
            {
                ProgramaticallyUpdatingValues = false;
            }
            UpdateSort();
        }

        /// <summary>Writes each value into the cell of the column of its name (values of no column are left to the subclass).</summary>
        protected virtual void UpdateRowInfo(CyTableViewRow row, Dictionary<string, object> info)
        {
            foreach (CyTableViewColumn col in Columns)
            {
                object value;
                if (col.Name != null && info.TryGetValue(col.Name, out value) && !Equals(row.Cells[col.Index].Value, value))
                {
                    row.Cells[col.Index].Value = value;
                }
            }
        }

        /// <summary>Shows each cell's error (the ID and column name give it; empty for none).</summary>
        public void UpdateErrors(Func<string, string, string> getErrorMsg)
        {
            foreach (KeyValuePair<string, CyTableViewRow> pair in m_rowsById)
            {
                foreach (CyTableViewColumn col in Columns)
                {
                    pair.Value.Cells[col.Index].ErrorText = getErrorMsg(pair.Key, col.Name);
                }
            }
            Invalidate();
        }

        protected void SetCellReadonly(string colName, CyTableViewRow row, bool readOnly)
        {
            row.Cells[colName].ReadOnly = readOnly;
        }

        /// <summary>Makes the ID's cell of the column current and scrolls to it.</summary>
        public bool GoTo(string id, string colName)
        {
            CyTableViewRow row = GetRow(id);
            if (row == null)
            {
                return false;
            }
            CurrentCell = row.Cells[colName];
            EnsureCurrentCellVisible(CyScrollPosition.Top);
            return true;
        }

        /// <summary>Holds the sorting (and drawing) back until ResumeUpdates; the calls nest.</summary>
        public void SuspendUpdates()
        {
            m_suspendCount++;
        }

        public void ResumeUpdates()
        {
            if (m_suspendCount > 0 && --m_suspendCount == 0)
            {
                if (m_sortPending)
                {
                    UpdateSort();
                }
                Invalidate();
            }
        }

        /// <summary>Sorts the rows again as they are sorted (after their values changed).</summary>
        protected void UpdateSort()
        {
            if (m_suspendCount > 0)
            {
                m_sortPending = true;
                return;
            }
            m_sortPending = false;
            if (Rows.Count > 0)
            {
                PerformSort();
            }
        }

        /// <summary>Sorts by the column the user sorted by, in its direction; unsorted rows stay in their order.</summary>
        protected virtual void PerformSort()
        {
            if (SortedColumn != null)
            {
                Sort(SortedColumn, SortOrder);
            }
        }
    }
}
