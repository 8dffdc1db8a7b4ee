/*
 * Provides the three-column DMA table used by the FM DMA editor: channel number, an editable
 * Enable checkbox, and a name. When the user edits an Enable cell, it sorts the table again and
 * then raises EnableChanged with that row's id and its new value. Changes made while
 * ProgramaticallyUpdatingValues is set raise nothing. When a refresh changes a row's existing
 * enable value, it moves the current cell to that checkbox and scrolls it into view. With no
 * column chosen, the table sorts by channel number ascending.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.DMA;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.DMA
{
    public class CyFmDmaTV : CyDWRIDTV
    {
        public const string COL_NAME_VECTOR = "ChannelNum";
        public const string COL_NAME_NAME = "Name";
        public const string COL_NAME_ENABLE = "Enable";

        /// <summary>
        /// Guards adding and removing handlers on m_enableChanged, so subscriptions from different
        /// threads do not overwrite each other.
        /// </summary>
        private readonly object m_lock = new object();

        #region Constructor
        public CyFmDmaTV() : base() { }
        #endregion
        
        #region Column Setup

        public override void SetupColumns()
        {
            // Read-only cells are drawn in the disabled style, with black text on a light
            // blue-grey background.
            DefaultCellStyle.ShowDisabledOnReadonly = true;
            DefaultCellStyle.DisabledForeColor = Color.Black;
            DefaultCellStyle.DisabledBackColor = Color.FromArgb(232, 235, 241);

            DefaultColumnHeadersStyle.Alignment = System.Drawing.StringAlignment.Near;

            // One comparer instance, which wraps DefaultComparer, is shared by the channel and
            // name columns; the Enable column gets its own wrapper around EnableComparer.
            CyDMATV.CyDMAColumnComparer dmaComparer = new CyDMATV.CyDMAColumnComparer(DefaultComparer);
            {
                CyTableViewColumn column = new CyTableViewColumn
                {
                    HeaderCell = { Text = NorleNo.Device.FitLib.cyfitlib.DMAHeaderText_ChannelNum },
                    Readonly = true,
                    Name = COL_NAME_VECTOR,
                    SizeMode = CyTableViewSizeMode.AutoSizeOnContent,
                    SortAutomatically = true,
                    Comparer = dmaComparer.Compare
                };
                Columns.Add(column);
            }

            {
                // The only editable column; OnCellValueChange watches it to raise EnableChanged.
                CyTableViewColumn column = new CyTableViewColumn
                {
                    HeaderCell = { Text = valreza.HeaderText_Enable },
                    Readonly = false,
                    Name = COL_NAME_ENABLE,
                    SizeMode = CyTableViewSizeMode.AutoSizeOnContent,
                    SortAutomatically = true,
                    Comparer = new CyDMATV.CyDMAColumnComparer(EnableComparer).Compare
                };
                Columns.Add(column);
            }

            {
                CyTableViewColumn column = new CyTableViewColumn
                {
                    HeaderCell = { Text = valreza.DMAHeaderText_Name },
                    Readonly = true,
                    Name = COL_NAME_NAME,
                    SizeMode = CyTableViewSizeMode.Fill,
                    SortAutomatically = true,
                    Comparer = dmaComparer.Compare
                };
                Columns.Add(column);
            }
        }
        #endregion

        #region Row Creation

        protected override CyTableViewRow CreateRow()
        {
            CyTableViewTextCell vectorCell = new CyTableViewTextCell(false);
            CyTableViewCheckBoxCell enableCell = new CyTableViewCheckBoxCell(false);
            CyTableViewTextCell nameCell = new CyTableViewTextCell(false);
            return new CyTableViewRow(new CyTableViewCell[] { nameCell, enableCell, vectorCell });
        }
        #endregion

        #region Sorting

        /// <summary>
        /// Both cell values must be boxed bools, since the casts fail on null or any other type;
        /// bool.CompareTo puts false before true, so an ascending sort lists disabled channels
        /// first.
        /// </summary>
        int EnableComparer(CyTableViewCell cell1, CyTableViewCell cell2)
        {
            bool cell1Bool = (bool) cell1.Value;
            bool cell2Bool = (bool) cell2.Value;
            return cell1Bool.CompareTo(cell2Bool);
        }

        /// <summary>
        /// With no sort column yet, the table sorts by channel number ascending and selects the
        /// top-left cell; once the user picks a column, the base sort applies.
        /// </summary>
        protected override void PerformSort()
        {
            if (SortedColumn == null)
            {
                Sort(Columns[COL_NAME_VECTOR], CyTableViewSortDirection.Ascending);
                CurrentCell = this[0, 0];
            }
            else
            {
                base.PerformSort();
            }
        }
        #endregion

        #region Events

        private event EventHandler<CyValueEventArgs<Tuple<string, bool>>> m_enableChanged;
        public event EventHandler<CyValueEventArgs<Tuple<string, bool>>> EnableChanged
        {
            add { lock (m_lock) { m_enableChanged += value; } }
            remove { lock (m_lock) { m_enableChanged -= value; } }
        }

        /// <summary>
        /// Sorting before handlers run lets an edited row take its place under an active Enable
        /// sort.
        /// </summary>
        protected virtual void OnEnableChanged(CyValueEventArgs<Tuple<string,bool>> e)
        {
            UpdateSort();
            CyBasic.RaiseEvent(m_enableChanged, this, e);
        }

        /// <summary>
        /// Only user edits of the Enable column are forwarded. The ProgramaticallyUpdatingValues
        /// check keeps the editor's own data refresh from echoing back into the model as SetEnabled
        /// calls. The base handler runs for every change.
        /// </summary>
        protected override void OnCellValueChange(CyTableViewCellEventArgs e)
        {
            if (!ProgramaticallyUpdatingValues)
            {
                var enableColumn = Columns[COL_NAME_ENABLE];
                if (e.Cell.ColumnIndex == enableColumn.Index)
                {
                    var newValue = (bool)e.Cell.Value;
                    // The row's channel id is sent (the row index follows the sort order).
                    OnEnableChanged(new CyValueEventArgs<Tuple<string, bool>>(Tuple.Create(GetAssociatedId(e.Cell.OwningRow), newValue)));
                }
            }

            base.OnCellValueChange(e);
        }
        #endregion

        #region Row Updating

        /// <summary>
        /// Compares the incoming enable value with the displayed one. On the first fill the
        /// existing value is null, so no focus jump happens. A later change on a cell that is not
        /// selected makes it the current cell and scrolls it to the middle if it is hidden.
        /// </summary>
        protected override void UpdateRowInfo(CyTableViewRow row, Dictionary<string, object> info)
        {
            var enableColumn = Columns[COL_NAME_ENABLE];
            var existingEnableVal = row.Cells[enableColumn.Index].Value;

            object newEnableVal = info[COL_NAME_ENABLE];
            if (!newEnableVal.Equals(existingEnableVal))
            {
                var cell = row.Cells[enableColumn.Index];
                if (existingEnableVal != null && !cell.Selected)
                {
                    this.CurrentCell = cell;

                    if (!this.CurrentCell.Displayed)
                    {
                        // Any scrolling failure is swallowed so that the row still receives its
                        // new values through base.UpdateRowInfo.
                        try
                        {
                            this.EnsureCurrentCellVisible(CyScrollPosition.Middle);
                        }
                        catch (Exception)
                        {
                            //ignore
                        }
                    }
                }
            }
    
            base.UpdateRowInfo(row, info);
        }
        #endregion
    }
}
