/*
 * Sets up the clock table's grid columns and cells, including three extra columns: a clock domain
 * column, an editable placement column and a read-only actual-placement column. It then turns user
 * edits in the placement and domain cells into PlacementChanged and DomainChanged events.
 * SetupColumns and CreateRow must list columns and cells in matching order. UpdateRowInfo decides
 * per row whether placement and domain can be edited. OnCellValueChange sends only user edits on
 * to the handlers, which parse the cell text back into the enum and raise the event with the row's
 * associated id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyP35ClockTV : CyClockTV
    {
        #region Constant
        public const string ClockDomainColName = "ClockDomain";
        public const string PlacementColName = "PlacementColName";
        public const string ActualPlacementColName = "ActualPlacementColName";
        public const string SyncWithBusClkColName = "SyncWithBusClkColName";
        #endregion

        #region Member Data
        /// <summary>
        /// Guards subscription and unsubscription of both the PlacementChanged and DomainChanged
        /// handlers.
        /// </summary>
        private readonly object m_lock = new object();

        #endregion

        #region Constructor(s)
        public CyP35ClockTV()
            : base()
        {
        }

        #endregion

        #region CyClockTV overrides
        public override void SetupColumns()
        {
            // Read-only cells are drawn as disabled, so the per-row read-only flags set in
            // UpdateRowInfo are visible to the user.
            DefaultCellStyle.ShowDisabledOnReadonly = true;

            // Wrapping plus a 40-pixel header leaves room for two-line titles such as the
            // actual-placement header built below.
            DefaultColumnHeadersStyle.LineWrap = true;
            ColumnHeadersHeight = 40;
            
            // Monospace font at the grid's current size, shared by the numeric columns so their
            // digits line up.
            Font font = new Font(System.Drawing.FontFamily.GenericMonospace, Font.Size);

            // One comparer instance is shared by every sortable column that takes it; the type and
            // frequency columns are set up without it.
            var comparer = new CyClockColumnComparer(DefaultComparer);

            SetupTypeColumn();
            SetupNameColumn(comparer);
            SetupDomainColumn(comparer);
            SetupDesiredFreqColumn(font);
            SetupActualFreqColumn(font);
            SetupAccuracyColumn(font, comparer);
            SetupToleranceColumn(font, comparer);
            SetupDividerColumn(font, comparer);
            SetupStartOnResetColumn(comparer);
            SetupPlacementColumn(comparer);
            SetupActualPlacementColumn(comparer);
            SetupInputClkColumn(comparer);
        }

        /// <summary>
        /// Hidden by default and read-only, so it only shows a value and is never edited.
        /// </summary>
        private void SetupActualPlacementColumn(CyClockColumnComparer defaultComparer)
        {
            var col = new CyTableViewColumn();
            col.Visible = false;
            // The header resource is a format string, and Environment.NewLine is passed as its
            // argument so the placeholder becomes a line break.
            col.HeaderCell.Text = String.Format(FitLib.cyfitlib.ClockHeaderText_ActPlcmnt, Environment.NewLine);
            col.Readonly = true;
            col.Name = ActualPlacementColName;
            col.SizeMode = CyTableViewSizeMode.FillView;
            col.SortAutomatically = true;
            col.Comparer = defaultComparer.Compare;
            Columns.Add(col);
        }

        /// <summary>
        /// Hidden by default but editable; edits here are what raise PlacementChanged.
        /// </summary>
        private void SetupPlacementColumn(CyClockColumnComparer defaultComparer)
        {
            var col = new CyTableViewColumn();
            col.Visible = false;
            col.HeaderCell.Text = FitLib.cyfitlib.ClockHeaderText_Plcmnt;
            col.Readonly = false;
            col.Name = PlacementColName;
            col.SizeMode = CyTableViewSizeMode.FillView;
            col.SortAutomatically = true;
            col.Comparer = defaultComparer.Compare;
            Columns.Add(col);
        }

        private void SetupDomainColumn(CyClockColumnComparer defaultComparer)
        {
            var col = new CyTableViewColumn();
            col.HeaderCell.Text = FitLib.cyfitlib.ClockHeaderText_Domain;
            col.Readonly = true;
            col.Name = ClockDomainColName;
            col.SizeMode = CyTableViewSizeMode.FillView;
            col.SortAutomatically = true;
            col.Comparer = defaultComparer.Compare;
            Columns.Add(col);
        }
        
        /// <summary>
        /// The cell order mirrors the column order in SetupColumns, so adding or moving a column
        /// means changing both lists in step.
        /// </summary>
        protected override CyTableViewRow CreateRow()
        {

            return new CyTableViewRow(new CyTableViewCell[]
                                          {
                                              CreateTypeCell(),
                                              CreateNameCell(),
                                              CreateDomainCell(),
                                              CreateDesiredFreqCell(),
                                              CreateActualFreqCell(),
                                              CreateAccuracyCell(),
                                              CreateToleranceCell(),
                                              CreateDividerCell(),
                                              CreateStartOnRestCell(),
                                              CreatePlacementCell(),
                                              CreateActualPlacementCell(),
                                              CreateInputClkCell()
                                          });
        }

        static CyTableViewTextCell CreateActualPlacementCell()
        {
            var cell = new CyTableViewTextCell(false);
            return cell;
        }

        /// <summary>
        /// Items are the enum names, and DropDownList keeps the value to one of them, so
        /// HandlePlacementChanged can convert the text back to CyClockPlacement.
        /// </summary>
        static CyTableViewComboBoxCell CreatePlacementCell()
        {
            var cell = new CyTableViewComboBoxCell(false);
            cell.Items.Add(CyClockPlacement.Placed.ToString());
            cell.Items.Add(CyClockPlacement.UnPlaced.ToString());
            cell.DisplayStyle = CyTableViewComboBoxDisplayStyle.ComboBox;
            cell.DropDownStyle = ComboBoxStyle.DropDownList;
            return cell;
        }

        /// <summary>
        /// Offers only the Analog and Digital enum names, which HandleDomainChanged parses back
        /// into CyClockDomains.
        /// </summary>
        static CyTableViewComboBoxCell<string> CreateDomainCell()
        {
            return new CyTableViewComboBoxCell<string>(false)
                       {
                           Items = {CyClockDomains.Analog.ToString(), CyClockDomains.Digital.ToString()},
                           DisplayStyle = CyTableViewComboBoxDisplayStyle.ComboBox,
                           DropDownStyle = ComboBoxStyle.DropDownList
                       };
        }

        /// <summary>
        /// The info dictionary must hold a bool under "CanEditPlacement" and "CanEditDomain" and a
        /// Color under "Color"; a missing key or a wrong type throws before the base update runs.
        /// </summary>
        protected override void UpdateRowInfo(CyTableViewRow row, Dictionary<String, Object> info)
        {
            Color color = (Color)info["Color"];

            bool readonlyState = !(bool)info["CanEditPlacement"];
            SetCellReadonly(CyP35ClockTV.PlacementColName, row, readonlyState);

            readonlyState = !(bool)info["CanEditDomain"];
            SetCellReadonly(CyP35ClockTV.ClockDomainColName, row, readonlyState);
            // The cast requires the domain cell to be the generic string combo box that
            // CreateDomainCell builds.
            var domainCell = (CyTableViewComboBoxCell<string>) row.Cells[CyP35ClockTV.ClockDomainColName];
            domainCell.DisplayStyle = readonlyState
                ? CyTableViewComboBoxDisplayStyle.ComboBox
                : CyTableViewComboBoxDisplayStyle.TextBox;

            // The subclass's read-only and display settings are applied first, then the base class
            // updates the rest of the row.
            base.UpdateRowInfo(row, info);
        }

        #endregion

        #region Notification Events

        /// <summary>
        /// Backing delegate; the public event wraps it only to lock around add and remove.
        /// </summary>
        private event EventHandler<CyClockPlacementEventArgs> m_placementChanged;
        public event EventHandler<CyClockPlacementEventArgs> PlacementChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_placementChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_placementChanged -= value;
                }
            }
        }

        protected virtual void OnPlacementChanged(CyClockPlacementEventArgs e)
        {
            CyBasic.RaiseEvent(m_placementChanged, this, e);
        }

        private event EventHandler<CyClockDomainEventArgs> m_domainChanged;
        public event EventHandler<CyClockDomainEventArgs> DomainChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_domainChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_domainChanged -= value;
                }
            }
        }

        protected virtual void OnDomainChanged(CyClockDomainEventArgs e)
        {
            CyBasic.RaiseEvent(m_domainChanged, this, e);
        }

        #endregion

        #region Grid Helper

        /// <summary>
        /// Changes made while ProgramaticallyUpdatingValues is set are not passed on, so filling
        /// the grid from code raises no placement or domain events; the base handler runs either
        /// way.
        /// </summary>
        protected override void OnCellValueChange(CyTableViewCellEventArgs e)
        {
            if (!ProgramaticallyUpdatingValues)
            {
                if (e.Cell.ColumnIndex == Columns[PlacementColName].Index)
                {
                    HandlePlacementChanged(e);
                }
                else if (e.Cell.ColumnIndex == Columns[ClockDomainColName].Index)
                {
                    HandleDomainChanged(e);
                }
            }

            base.OnCellValueChange(e);
        }

        private void HandlePlacementChanged(CyTableViewCellEventArgs e)
        {
            var col = Columns[PlacementColName];

            if (e.Cell != null)
            {
                // Parses the cell's text by enum name, e.g. the item "UnPlaced" yields
                // CyClockPlacement.UnPlaced; values whose type the converter cannot take are
                // ignored without an event.
                EnumConverter converter = new EnumConverter(typeof(NorleNo.Common.Db.GarreTec.CyClockPlacement));
                if (converter.CanConvertFrom(e.Cell.Value.GetType()))
                {
                    CyClockPlacement placement = (CyClockPlacement)converter.ConvertFrom(e.Cell.Value);
                    // The row's associated id tells listeners which clock the new placement
                    // belongs to.
                    string associatedId = GetAssociatedId(e.Cell.OwningRow);

                    var args = new CyClockPlacementEventArgs(associatedId, placement);
                    OnPlacementChanged(args);

                }
            }
        }

        private void HandleDomainChanged(CyTableViewCellEventArgs e)
        {
            var col = Columns[ClockDomainColName];

            if (e.Cell != null)
            {
                // Same parsing as for placement, e.g. "Digital" becomes CyClockDomains.Digital,
                // before DomainChanged is raised with the row's associated id.
                EnumConverter converter = new EnumConverter(typeof(NorleNo.Common.Db.GarreTec.CyClockDomains));
                if (converter.CanConvertFrom(e.Cell.Value.GetType()))
                {
                    CyClockDomains domain = (CyClockDomains)converter.ConvertFrom(e.Cell.Value);
                    string associatedId = GetAssociatedId(e.Cell.OwningRow);

                    var args = new CyClockDomainEventArgs(associatedId, domain);
                    OnDomainChanged(args);

                }
            }
        }


        #endregion
    }
}
