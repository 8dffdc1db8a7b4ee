/*
 * Base interrupt table. It lists instances with a priority drop-down and a vector cell, and can
 * add a checkbox column for assignment and make the vector editable. User edits pass from
 * OnCellValueChange through ChangeValue into PriorityChanged, AssignmentChanged or VectorChanged,
 * and each event re-sorts the table before handlers run. UpdateAvailableOptions must be called
 * with a model to fill the priority choices and set the sort direction; until then the drop-downs
 * are empty and sorting is ascending. Columns are always looked up by name, because the optional
 * assign column shifts the later indexes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitterFM.DesignWideResources.Interrupts
{
    public class CyOldInterruptTV : CyDWRIDTV
    {
        /// <summary>
        /// Guards only adding and removing handlers on the three event fields. Raising an event
        /// does not take this lock.
        /// </summary>
        protected readonly object m_lock = new object();

        /// <summary>
        /// Shared by PriorityComparer across all sort comparisons. ChangeValue creates its own
        /// converter instead.
        /// </summary>
        private CyPriorityTypeConverter m_prioritytypeConverter = new CyPriorityTypeConverter();

        public const string COL_NAME_NAME = "ComponentName";
        public const string COL_NAME_ASSIGN = "Assigned";
        public const string COL_NAME_PRIORITY = "Priority";
        public const string COL_NAME_VECTOR = "Vector";

		/// <summary>
		/// Stays at the enum default (Ascending) until UpdateAvailableOptions maps the model's
		/// direction. It applies to whichever default column PerformSort uses.
		/// </summary>
		private ListSortDirection m_priorityDirection;

		/// <summary>
		/// Starts empty, so rows created before UpdateAvailableOptions have no priority items until
		/// that call refills them.
		/// </summary>
		protected IEnumerable<CyPriority> m_priorities = new List<CyPriority>();

		internal readonly CyDcProcessor Processor;

		protected readonly bool Assignable;
        protected readonly bool VectorSelectable;

        public CyOldInterruptTV(CyDcProcessor processor, bool assignable = false, bool vectorSelectable = false)
        {
            Processor = processor;
            Assignable = assignable;
            VectorSelectable = vectorSelectable;
        }

        /// <summary>
        /// Column order is name, optional assign, priority, vector; CreateRow must add cells in
        /// exactly this order.
        /// </summary>
        public override void SetupColumns()
        {
            DefaultCellStyle.ShowDisabledOnReadonly = true;
            DefaultCellStyle.DisabledForeColor = Color.Black;
            DefaultCellStyle.DisabledBackColor = Color.FromArgb(232, 235, 241); // spta visual theme secondary 
            DefaultColumnHeadersStyle.Alignment = StringAlignment.Near;

            CyInterruptColumnComparer tableComparer = new CyInterruptColumnComparer(COL_NAME_VECTOR, DefaultComparer);

            CyTableViewColumn col = new CyTableViewColumn();
            col.HeaderCell.Text = cyfitlib.InterruptHeaderInstanceName;
            col.Readonly = true;
            col.Name = COL_NAME_NAME;
            col.SizeMode = CyTableViewSizeMode.Fill;
            col.SortAutomatically = true;
            col.Comparer = tableComparer.Compare;
            Columns.Add(col);

            if (Assignable)
            {
                CyTableViewColumn colChk = new CyTableViewColumn();
                CyTableViewSplitColumnHeaderCell hdrCell = new CyTableViewSplitColumnHeaderCell();
                // The split header's menu items route to CheckAssignAll and UncheckAssignAll,
                // which raise one bulk AssignmentChanged event rather than toggling individual
                // cells.
                hdrCell.Items.Add(cyfitlib.CheckAll, null, CheckAssignAll);
                hdrCell.Items.Add(cyfitlib.UncheckAll, null, UncheckAssignAll);
                colChk.HeaderCell = hdrCell;
                colChk.HeaderCell.Text = cyfitlib.InterruptHeaderAssign;
                colChk.Readonly = false;
                colChk.Name = COL_NAME_ASSIGN;
                colChk.SizeMode = CyTableViewSizeMode.Fill;
                colChk.SortAutomatically = true;
                colChk.Comparer = tableComparer.Compare;
                Columns.Add(colChk);
            }

            CyTableViewColumn colPri = new CyTableViewColumn();
            colPri.HeaderCell.Text = cyfitlib.InterruptHeaderPriority;
            colPri.Readonly = false;
            colPri.Name = COL_NAME_PRIORITY;
            colPri.SizeMode = CyTableViewSizeMode.Fill;
            colPri.SortAutomatically = true;

			CyInterruptColumnComparer priColComparer = new CyInterruptColumnComparer(COL_NAME_VECTOR, PriorityComparer);
			colPri.Comparer = priColComparer.Compare;

			Columns.Add(colPri);

            CyTableViewColumn colVector = new CyTableViewColumn();
            colVector.HeaderCell.Text = cyfitlib.InterruptHeaderVector;
            // Editable only when the table was created with vectorSelectable, which is also what
            // lets ChangeValue raise VectorChanged.
            colVector.Readonly = !VectorSelectable;
            colVector.Name = COL_NAME_VECTOR;
            colVector.SizeMode = CyTableViewSizeMode.Fit;
            colVector.SortAutomatically = true;
            colVector.Comparer = tableComparer.Compare;
            Columns.Add(colVector);

            // Assignable tables open sorted by name; others open sorted by priority, so the
            // highest or lowest priority is on top depending on m_priorityDirection.
            DefaultSortingColumn = Assignable ? COL_NAME_NAME : COL_NAME_PRIORITY;
        }

        protected override CyTableViewRow CreateRow()
        {
            // The checkbox cell is inserted only for assignable tables, keeping cell positions
            // aligned with the columns SetupColumns added.
            CyTableViewRow row = new CyTableViewRow();
            row.Cells.Add(new CyTableViewTextCell(false));
            if (Assignable)
            {
                row.Cells.Add(new CyTableViewCheckBoxCell(false));
            }

            row.Cells.Add(CreatePriorityCell());
            row.Cells.Add(CreateVectorCell());

            return row;
        }

        /// <summary>
        /// Virtual so subclasses can supply a different editor while keeping the column's position.
        /// </summary>
        protected virtual CyTableViewCell CreatePriorityCell()
        {
            CyTableViewComboBoxCell cell = new CyTableViewComboBoxCell(false);
            cell.DropDownStyle = ComboBoxStyle.DropDownList;
            cell.DisplayStyle = CyTableViewComboBoxDisplayStyle.DescriptionAndValue;
            foreach (CyPriority priority in m_priorities)
            {
                cell.Items.Add(priority);
            }
            return cell;
        }

        protected virtual CyTableViewCell CreateVectorCell()
        {
            CyTableViewCell cell = new CyTableViewTextCell(false);
            return cell;
        }

        public event EventHandler<CyInstPriorityEventArgs> PriorityChanged
        {
            add { lock (m_lock) { m_priorityChanged += value; } }
            remove { lock (m_lock) { m_priorityChanged -= value; } }
        }

        private event EventHandler<CyInstPriorityEventArgs> m_priorityChanged;

        /// <summary>
        /// The table re-sorts with the new value before handlers see the event.
        /// </summary>
        protected virtual void OnPriorityChanged(CyInstPriorityEventArgs e)
        {
            UpdateSort();
			CyBasic.RaiseEvent(m_priorityChanged, this, e);
        }

		public event EventHandler<CyInstAssignmentEventArgs> AssignmentChanged
        {
            add { lock (m_lock) { m_assignmentChanged += value; } }
            remove { lock (m_lock) { m_assignmentChanged -= value; } }
        }

		private event EventHandler<CyInstAssignmentEventArgs> m_assignmentChanged;

		protected void OnAssignmentChanged(CyInstAssignmentEventArgs e)
        {
            UpdateSort();
			CyBasic.RaiseEvent(m_assignmentChanged, this, e);
        }

		private void CheckAssignAll(object sender, EventArgs e)
		{
            // CHECK_UNCHECK_ALL stands in for an instance id; Assigned is true for check-all and
            // false for uncheck-all.
            OnAssignmentChanged( new CyInstAssignmentEventArgs(CyInstAssignmentEventArgs.CHECK_UNCHECK_ALL, Processor, true));
		}

		private void UncheckAssignAll(object sender, EventArgs e)
		{
            OnAssignmentChanged( new CyInstAssignmentEventArgs(CyInstAssignmentEventArgs.CHECK_UNCHECK_ALL, Processor, false));
		}

		public event EventHandler<CyInstVectorEventArgs> VectorChanged
        {
            add { lock (m_lock) { m_vectorChanged += value; } }
            remove { lock (m_lock) { m_vectorChanged -= value; } }
        }

        private event EventHandler<CyInstVectorEventArgs> m_vectorChanged;

        protected void OnVectorChanged(CyInstVectorEventArgs e)
        {
            UpdateSort();
            CyBasic.RaiseEvent(m_vectorChanged, this, e);
        }

        /// <summary>
        /// Edits made while ProgramaticallyUpdatingValues is set are not turned into change events;
        /// the base handler runs in both cases.
        /// </summary>
        protected override void OnCellValueChange(CyTableViewCellEventArgs e)
        {
            if (!ProgramaticallyUpdatingValues)
            {
                ChangeValue(e.Cell);
            }

            base.OnCellValueChange(e);
        }

        /// <summary>
        /// Compares the edited cell's column index against each known column in turn. Indexes are
        /// distinct, so at most one event is raised per edit.
        /// </summary>
        protected virtual void ChangeValue(CyTableViewCell cell)
        {
            CyTableViewColumn col = Columns[COL_NAME_PRIORITY];
            string instGuid = GetAssociatedId(cell.OwningRow);
            if (cell.ColumnIndex == col.Index)
            {
                CyPriorityTypeConverter priConv = new CyPriorityTypeConverter();
                if (priConv.CanConvertFrom(cell.Value.GetType()))
                {
                    CyPriority priority = (CyPriority)priConv.ConvertFrom(cell.Value);
                    OnPriorityChanged(new CyInstPriorityEventArgs(instGuid, priority));
                }
            }

            // The assign column exists only when Assignable, so looking it up by name is guarded.
            if (Assignable)
            {
                col = Columns[COL_NAME_ASSIGN];
                if (cell.ColumnIndex == col.Index)
                {
                    CyTableViewCheckBoxCell checkCell = (CyTableViewCheckBoxCell)cell;
                    OnAssignmentChanged(new CyInstAssignmentEventArgs(instGuid, Processor, checkCell.Checked));
                }
            }

            if (VectorSelectable)
            {
                col = Columns[COL_NAME_VECTOR];
                if (cell.ColumnIndex == col.Index)
                {
                    OnVectorChanged(new CyInstVectorEventArgs(instGuid, Processor, cell.Value));
                }
            }
        }

        /// <summary>
        /// Rebuilds priority choices from the model for this processor. The cached list is
        /// replaced, every row's drop-down is cleared and refilled, the model's direction is mapped
        /// to a sort direction, and the table is re-sorted.
        /// </summary>
        public virtual void UpdateAvailableOptions(ICyInterruptModel model)
        {
            CyPriorityInfo priorityInfo = model.GetPriorityInfo(Processor);

            // Update the list of valid priorities.
            m_priorities = priorityInfo.GetValidPriorities();
            CyTableViewColumn priorityCol = Columns[COL_NAME_PRIORITY];

            // Update the cell values in the table.
            foreach (CyTableViewRow row in GetAllRows())
            {
                CyTableViewComboBoxCell cell = row.Cells[priorityCol.Index] as CyTableViewComboBoxCell;
                cell.Items.Clear();
                foreach (CyPriority priority in m_priorities)
                {
                    cell.Items.Add(priority);
                }
            }

            // Update the sort direction.
            switch (priorityInfo.Direction)
            {
                case CyPriorityDir.Smaller:
                    m_priorityDirection = ListSortDirection.Descending;
                    break;
                case CyPriorityDir.Larger:
                    m_priorityDirection = ListSortDirection.Ascending;
                    break;
            }

            UpdateSort();
        }

        protected string DefaultSortingColumn { get; set; }

        /// <summary>
        /// With no column chosen by the user, sorts DefaultSortingColumn in m_priorityDirection and
        /// moves the current cell to the top-left. Otherwise the base sort keeps the user's column.
        /// </summary>
        protected override void PerformSort()
        {
            if (SortedColumn == null)
            {
                Sort(Columns[DefaultSortingColumn], m_priorityDirection == ListSortDirection.Ascending ? CyTableViewSortDirection.Ascending : CyTableViewSortDirection.Descending);

                CurrentCell = this[0, 0];
            }
            else
                base.PerformSort();
        }

		/// <summary>
		/// Converts both cell values to CyPriority and lets CyPriority.ComparePriorities decide.
		/// The cell text itself is never compared.
		/// </summary>
		protected int PriorityComparer(CyTableViewCell cell1, CyTableViewCell cell2)
        {
            CyPriority priority1 = (CyPriority)m_prioritytypeConverter.ConvertFrom(cell1.Value);
            CyPriority priority2 = (CyPriority)m_prioritytypeConverter.ConvertFrom(cell2.Value);
            return CyPriority.ComparePriorities(priority1, priority2);
        }

		/// <summary>
		/// Wraps a column comparison and adds a vector-based tie-break, so rows with equal keys
		/// keep a stable, predictable order.
		/// </summary>
		protected class CyInterruptColumnComparer
        {
            private readonly string m_vectorColName;
			private readonly Comparison<CyTableViewCell> m_comparer;

			public CyInterruptColumnComparer(string vectorColName, Comparison<CyTableViewCell> firstCompare)
            {
                m_vectorColName = vectorColName;
				m_comparer = firstCompare;
            }

			/// <summary>
			/// For example, two rows both at priority 3 compare as 0, so the result comes from
			/// their vector text instead. Cells in the vector column keep the wrapped result even
			/// when it is 0.
			/// </summary>
			public int Compare(CyTableViewCell cell1, CyTableViewCell cell2)
            {
				int result = m_comparer(cell1, cell2);
                if (result == 0 && cell1.ColumnIndex != cell1.OwningTable.Columns[m_vectorColName].Index)
                {
					result = CompareVectors(cell1.OwningRow, cell2.OwningRow);
                }
                return result;
            }

			private int CompareVectors(CyTableViewRow row1, CyTableViewRow row2)
            {
                CyTableViewColumn vectorCol = row1.OwningTable.Columns[m_vectorColName];
                CyTableViewCell cell1 = row1.Cells[vectorCol.Index];
                CyTableViewCell cell2 = row2.Cells[vectorCol.Index];

                // Both vector values are turned into strings and compared with
                // CyBasic.CompareAlphaNumericStrings.
                return CyBasic.CompareAlphaNumericStrings(cell1.Value.ToString(), cell2.Value.ToString());
            }
        }
    }
}
