using System;
using System.Collections;
using System.Collections.Generic;

namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// Anything a CyTableView shows: a row, a column or a cell.
    /// </summary>
    public abstract class CyTableViewElement
    {
        private bool m_visible = true;

        public object Tag { get; set; }

        public abstract CyTableViewBase OwningTable { get; }

        public virtual bool Readonly { get; set; }

        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; Changed(); }
        }

        /// <summary>
        /// Tells the owning table that the element's contents or layout changed.
        /// </summary>
        protected void Changed()
        {
            CyTableViewBase table = OwningTable;
            if (table != null) table.OnStructureChanged();
        }
    }

    /// <summary>
    /// A row of a CyTableView. A row may hold child rows, shown below it while it is expanded, and
    /// a check box in front of its first cell.
    /// </summary>
    public class CyTableViewRow : CyTableViewElement
    {
        public const int DefaultHeight = 22;

        private readonly CyTableViewCellCollection m_cells;
        private readonly CyTableViewRowCollection m_rows;
        private CyTableViewStyle m_style;
        private bool m_expanded;
        private bool m_checked;
        private bool m_showCheckBox;
        private bool m_checkBoxEnabled = true;
        private int m_height = DefaultHeight;
        internal CyTableViewRowCollection m_owningCollection;

        public CyTableViewRow()
        {
            m_cells = new CyTableViewCellCollection(this);
            m_rows = new CyTableViewRowCollection(null, this);
        }

        public CyTableViewCellCollection Cells { get { return m_cells; } }

        /// <summary>
        /// The child rows.
        /// </summary>
        public CyTableViewRowCollection Rows { get { return m_rows; } }

        public CyTableViewRow ParentRow
        {
            get { return m_owningCollection == null ? null : m_owningCollection.OwningRow; }
        }

        public override CyTableViewBase OwningTable
        {
            get { return m_owningCollection == null ? null : m_owningCollection.OwningTable; }
        }

        public override bool Readonly
        {
            get { return base.Readonly; }
            set { base.Readonly = value; Changed(); }
        }

        public CyTableViewStyle Style
        {
            get { return m_style; }
            set { m_style = value; Changed(); }
        }

        public int Height
        {
            get { return m_height; }
            set { m_height = value; Changed(); }
        }

        public bool Expanded
        {
            get { return m_expanded; }
            set
            {
                if (m_expanded == value) return;
                m_expanded = value;
                Changed();
            }
        }

        public bool ShowCheckBox
        {
            get { return m_showCheckBox; }
            set { m_showCheckBox = value; Changed(); }
        }

        public bool CheckBoxEnabled
        {
            get { return m_checkBoxEnabled; }
            set { m_checkBoxEnabled = value; Changed(); }
        }

        /// <summary>
        /// The state of the row's check box. Setting it, from code too, raises the table's
        /// RowCheckedChanging (which may cancel) and RowCheckedChanged.
        /// </summary>
        public bool Checked
        {
            get { return m_checked; }
            set
            {
                if (m_checked == value) return;
                CyTableViewBase table = OwningTable;
                if (table != null)
                {
                    CyTableViewCancelableRowEventArgs e = new CyTableViewCancelableRowEventArgs(this);
                    table.RaiseRowCheckedChanging(e);
                    if (e.Cancel) return;
                }
                m_checked = value;
                if (table != null)
                {
                    table.InvalidateRow(this);
                    table.RaiseRowCheckedChanged(new CyTableViewRowEventArgs(this));
                }
            }
        }

        /// <summary>
        /// Shows the check box as neither checked nor unchecked.
        /// </summary>
        public bool CheckStateIndeterminate
        {
            get { return m_indeterminate; }
            set
            {
                m_indeterminate = value;
                if (OwningTable != null) OwningTable.InvalidateRow(this);
            }
        }
        private bool m_indeterminate;

        /// <summary>
        /// The position of the row among its siblings.
        /// </summary>
        public int Index
        {
            get { return m_owningCollection == null ? -1 : m_owningCollection.IndexOf(this); }
        }

        /// <summary>
        /// The number of rows above this one in the tree.
        /// </summary>
        internal int Level
        {
            get { return ParentRow == null ? 0 : ParentRow.Level + 1; }
        }
    }

    /// <summary>
    /// The text shown on top of a column.
    /// </summary>
    public class CyTableViewColumnHeaderCell
    {
        private string m_text = string.Empty;
        internal CyTableViewColumn m_column;

        public string Text
        {
            get { return m_text; }
            set
            {
                m_text = value;
                if (m_column != null && m_column.OwningTable != null) m_column.OwningTable.OnStructureChanged();
            }
        }
    }

    /// <summary>
    /// A column of a CyTableView: its header, width rule and whether a click on its header sorts.
    /// </summary>
    public class CyTableViewColumn : CyTableViewElement
    {
        private readonly CyTableViewColumnHeaderCell m_headerCell = new CyTableViewColumnHeaderCell();
        private CyTableViewSizeMode m_sizeMode = CyTableViewSizeMode.Fixed;
        private int m_width = 100;
        private int m_minWidth;
        internal CyTableViewBase m_owningTable;

        public CyTableViewColumn()
        {
            m_headerCell.m_column = this;
            SortAutomatically = true;
        }

        public CyTableViewColumnHeaderCell HeaderCell { get { return m_headerCell; } }

        public override CyTableViewBase OwningTable { get { return m_owningTable; } }

        public CyTableViewSizeMode SizeMode
        {
            get { return m_sizeMode; }
            set { m_sizeMode = value; Changed(); }
        }

        public int Width
        {
            get { return OwningTable == null ? m_width : OwningTable.GetColumnWidth(this, m_width); }
            set { m_width = value; Changed(); }
        }

        public int MinWidth
        {
            get { return m_minWidth; }
            set { m_minWidth = value; Changed(); }
        }

        /// <summary>
        /// Whether a click on the header sorts the rows by this column.
        /// </summary>
        public bool SortAutomatically { get; set; }

        public int Index
        {
            get { return m_owningTable == null ? -1 : m_owningTable.Columns.IndexOf(this); }
        }

    }

    /// <summary>
    /// Ordered list of elements that tells its table about every change.
    /// </summary>
    public abstract class CyTableViewElementCollection<T> : IEnumerable<T> where T : CyTableViewElement
    {
        protected readonly List<T> m_items = new List<T>();

        public int Count { get { return m_items.Count; } }

        public T this[int index] { get { return m_items[index]; } }

        protected abstract CyTableViewBase Table { get; }

        protected abstract void Attach(T item, bool attach);

        /// <summary>
        /// Appends the item and answers its index.
        /// </summary>
        public int Add(T item)
        {
            Insert(m_items.Count, item);
            return m_items.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            m_items.Insert(index, item);
            Attach(item, true);
            Changed();
        }

        public bool Remove(T item)
        {
            int index = m_items.IndexOf(item);
            if (index < 0) return false;
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            T item = m_items[index];
            m_items.RemoveAt(index);
            Attach(item, false);
            Changed();
        }

        public void Clear()
        {
            foreach (T item in m_items) Attach(item, false);
            m_items.Clear();
            Changed();
        }

        public int IndexOf(T item) { return m_items.IndexOf(item); }

        public bool Contains(T item) { return m_items.Contains(item); }

        internal void Sort(Comparison<T> comparison)
        {
            // A stable sort: rows that compare equal keep their order.
            List<T> copy = new List<T>(m_items);
            m_items.Sort((a, b) =>
            {
                int res = comparison(a, b);
                return res != 0 ? res : copy.IndexOf(a).CompareTo(copy.IndexOf(b));
            });
        }

        private void Changed()
        {
            CyTableViewBase table = Table;
            if (table != null) table.OnStructureChanged();
        }

        public IEnumerator<T> GetEnumerator() { return m_items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    /// <summary>
    /// The rows of a table, or the child rows of a row.
    /// </summary>
    public class CyTableViewRowCollection : CyTableViewElementCollection<CyTableViewRow>
    {
        private readonly CyTableViewBase m_table;
        private readonly CyTableViewRow m_owningRow;

        internal CyTableViewRowCollection(CyTableViewBase table, CyTableViewRow owningRow)
        {
            m_table = table;
            m_owningRow = owningRow;
        }

        internal CyTableViewRow OwningRow { get { return m_owningRow; } }

        internal CyTableViewBase OwningTable
        {
            get { return m_table ?? (m_owningRow == null ? null : m_owningRow.OwningTable); }
        }

        protected override CyTableViewBase Table { get { return OwningTable; } }

        protected override void Attach(CyTableViewRow item, bool attach)
        {
            item.m_owningCollection = attach ? this : null;
        }
    }

    public class CyTableViewColumnCollection : CyTableViewElementCollection<CyTableViewColumn>
    {
        private readonly CyTableViewBase m_table;

        internal CyTableViewColumnCollection(CyTableViewBase table)
        {
            m_table = table;
        }

        protected override CyTableViewBase Table { get { return m_table; } }

        protected override void Attach(CyTableViewColumn item, bool attach)
        {
            item.m_owningTable = attach ? m_table : null;
        }
    }

    /// <summary>
    /// The cells of a row, in column order.
    /// </summary>
    public class CyTableViewCellCollection : CyTableViewElementCollection<CyTableViewCell>
    {
        private readonly CyTableViewRow m_row;

        internal CyTableViewCellCollection(CyTableViewRow row)
        {
            m_row = row;
        }

        protected override CyTableViewBase Table { get { return m_row.OwningTable; } }

        protected override void Attach(CyTableViewCell item, bool attach)
        {
            item.m_owningRow = attach ? m_row : null;
        }
    }
}
