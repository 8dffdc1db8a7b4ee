// Written from its callers (033's DMA table, the MxS40 DMA table and the DMA editor): the DMA editor's table, a row per
// DMA instance with its name, its priority (a choice of the device's priorities where the table is editable) and the
// channel the fitter gave it (last: a family's table puts its own columns before it); its column comparer sorts by a
// column and breaks ties by the first column, as numbers.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitLib.DesignWideResources.DMA
{
    public class CyDMATV : CyDWRIDTV
    {
        public const string InstanceNameColName = "InstanceName";
        public const string PriorityColName = "Priority";
        public const string ChannelNumColName = "ChannelNum";

        /// <summary>The column's comparison; ties go by the first column (the channel number), as numbers.</summary>
        public class CyDMAColumnComparer
        {
            private readonly Comparison<CyTableViewCell> m_comparer;

            public CyDMAColumnComparer(Comparison<CyTableViewCell> firstCompare)
            {
                m_comparer = firstCompare;
            }

            public int Compare(CyTableViewCell cell1, CyTableViewCell cell2)
            {
                int result = m_comparer(cell1, cell2);
                if (result == 0 && cell1.ColumnIndex != 0)
                {
                    result = CyBasic.CompareAlphaNumericStrings(Convert.ToString(cell1.OwningRow.Cells[0].Value),
                        Convert.ToString(cell2.OwningRow.Cells[0].Value));
                }
                return result;
            }
        }

        private readonly bool m_editable;

        /// <param name="editable">Whether the user chooses the priorities (else the table only shows them).</param>
        public CyDMATV(bool editable)
        {
            m_editable = editable;
        }

        /// <summary>The priorities the priority cells offer (the device's).</summary>
        public IEnumerable<CyPriority> Priorities { get; set; }

        /// <summary>The user chose a priority: the instance's ID and the priority.</summary>
        public event EventHandler<CyValueEventArgs<Tuple<string, CyPriority>>> PriorityChanged;

        public override void SetupColumns()
        {
            var comparer = new CyDMAColumnComparer(DefaultComparer);
            AddColumn(InstanceNameColName, cyfitlib.InterruptHeaderInstanceName, CyTableViewSizeMode.Fill, comparer);
            AddColumn(PriorityColName, cyfitlib.InterruptHeaderPriority, CyTableViewSizeMode.AutoSizeOnContent, comparer);
            AddColumn(ChannelNumColName, cyfitlib.DMAHeaderText_ChannelNum, CyTableViewSizeMode.AutoSizeOnContent, comparer);
            Columns[PriorityColName].Readonly = !m_editable;
        }

        private void AddColumn(string name, string header, CyTableViewSizeMode sizeMode, CyDMAColumnComparer comparer)
        {
            var col = new CyTableViewColumn();
            col.HeaderCell.Text = header;
            col.Readonly = true;
            col.Name = name;
            col.SizeMode = sizeMode;
            col.SortAutomatically = true;
            col.Comparer = comparer.Compare;
            Columns.Add(col);
        }

        /// <summary>Cells in the columns' order: name, priority, channel.</summary>
        protected override CyTableViewRow CreateRow()
        {
            var priority = new CyTableViewComboBoxCell(!m_editable);
            if (Priorities != null)
            {
                priority.Items.AddRange(Priorities);
            }
            return new CyTableViewRow(new CyTableViewCell[] { new CyTableViewTextCell(false), priority, new CyTableViewTextCell(false) });
        }

        /// <summary>Only the user's choice of a priority is told (not the table's own updates).</summary>
        protected override void OnCellValueChange(CyTableViewCellEventArgs e)
        {
            base.OnCellValueChange(e);
            var priority = e.Cell.Value as CyPriority;
            if (!ProgramaticallyUpdatingValues && priority != null && e.Cell.ColumnIndex == Columns[PriorityColName].Index)
            {
                CyBasic.RaiseEvent(PriorityChanged, this,
                    new CyValueEventArgs<Tuple<string, CyPriority>>(Tuple.Create(GetAssociatedId(e.Cell.OwningRow), priority)));
            }
        }
    }
}
