/*
 * Shows a processor's interrupts in a three-column table (vector, priority, name) and reuses the
 * events, sorting and priority list of CyOldInterruptTV. The base constructor gets only the
 * processor, so Assignable and VectorSelectable keep their false defaults and no assign column is
 * added. SetupColumns and CreateRow must agree on column order, because CreateRow fills cells by
 * position. Only the priority column is editable, so ChangeValue raises only PriorityChanged. Rows
 * sort by vector until the user picks another column.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitterFM.DesignWideResources.Interrupts
{
    public class CyFMInterruptTV : CyOldInterruptTV
    {
        public CyFMInterruptTV(CyDcProcessor processor)
            : base(processor)
        {
        }

        public override void SetupColumns()
        {
            DefaultCellStyle.ShowDisabledOnReadonly = true;
            DefaultCellStyle.DisabledForeColor = Color.Black;
            DefaultCellStyle.DisabledBackColor = Color.FromArgb(232, 235, 241); // spta visual theme secondary 
            DefaultColumnHeadersStyle.Alignment = StringAlignment.Near;

			// Breaks ties between equal cells by comparing vector text. When the vector column
			// itself is sorted, the tie-break is skipped and DefaultComparer decides alone.
			CyInterruptColumnComparer tableComparer = new CyInterruptColumnComparer(COL_NAME_VECTOR, DefaultComparer);

            CyTableViewColumn colVector = new CyTableViewColumn();
            colVector.HeaderCell.Text = cyfitlib.InterruptHeaderVector;
            colVector.Readonly = true;
            colVector.Name = COL_NAME_VECTOR;
            colVector.SizeMode = CyTableViewSizeMode.Fit;
            colVector.SortAutomatically = true;
            colVector.Comparer = tableComparer.Compare;
            Columns.Add(colVector);

            CyTableViewColumn colPri = new CyTableViewColumn();
            colPri.HeaderCell.Text = cyfitlib.InterruptHeaderPriority;
            colPri.Readonly = false;
            colPri.Name = COL_NAME_PRIORITY;
            colPri.SizeMode = CyTableViewSizeMode.Fill;
            colPri.SortAutomatically = true;

			// Orders by CyPriority rather than by display text. Equal priorities then fall back to
			// vector order.
			CyInterruptColumnComparer priColComparer = new CyInterruptColumnComparer(COL_NAME_VECTOR, PriorityComparer);
			colPri.Comparer = priColComparer.Compare;

			Columns.Add(colPri);

			CyTableViewColumn col = new CyTableViewColumn();
			col.HeaderCell.Text = cyfitter_fm.InterruptHeaderName;
			col.Readonly = true;
			col.Name = COL_NAME_NAME;
			col.SizeMode = CyTableViewSizeMode.AutoFill;
			col.SortAutomatically = true;
			col.Comparer = tableComparer.Compare;
			Columns.Add(col);

			// PerformSort in the base class applies m_priorityDirection to this column as well, so
			// the vector order flips when the priority direction is Descending.
			DefaultSortingColumn = COL_NAME_VECTOR;
        }

        protected override CyTableViewRow CreateRow()
        {
            // The three cells are built in the same order as Columns (vector, priority, name),
            // because CyTableViewRow takes them by position.
            CyTableViewTextCell vectorCell = new CyTableViewTextCell(false);

            CyTableViewComboBoxCell priorityCell = new CyTableViewComboBoxCell(false);
            priorityCell.DropDownStyle = ComboBoxStyle.DropDownList;
            priorityCell.DisplayStyle = CyTableViewComboBoxDisplayStyle.DescriptionAndValue;
            // The drop-down gets the priorities known when the row is created;
            // UpdateAvailableOptions later replaces the items in every existing row.
            foreach (CyPriority priority in m_priorities)
            {
                priorityCell.Items.Add(priority);
            }

            CyTableViewTextCell nameCell = new CyTableViewTextCell(false);

            return new CyTableViewRow(new CyTableViewCell[] { vectorCell, priorityCell, nameCell });
        }

		/// <summary>
		/// Replaces the base logic entirely and does not call it, so assignment and vector cells
		/// never raise events here.
		/// </summary>
		protected override void ChangeValue(CyTableViewCell cell)
        {
            CyTableViewColumn col = Columns[COL_NAME_PRIORITY];
            if (cell.ColumnIndex == col.Index)
            {
                CyPriorityTypeConverter priConv = new CyPriorityTypeConverter();
                // Values the converter cannot take are ignored, so no event is raised for them.
                if (priConv.CanConvertFrom(cell.Value.GetType()))
                {
                    CyPriority priority = (CyPriority)priConv.ConvertFrom(cell.Value);
                    // The event carries the row's interrupt id (the row index follows the sort order).
                    OnPriorityChanged(new CyInstPriorityEventArgs(GetAssociatedId(cell.OwningRow), priority));
                }
            }
        }
    }
}
