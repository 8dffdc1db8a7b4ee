/*
 * Defines a clock table view that adds a read-only, automatically sorted domain column after the
 * name column. SetupColumns sets the header style and then adds the columns in a fixed order, and
 * CreateRow builds one cell per column in that same order, so the two sequences must stay aligned
 * position by position. The frequency, accuracy, tolerance and divider columns share a monospace
 * font at the view's current font size.
 */
using System.Drawing;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal class CyHobtoClockTV : CyClockTV
    {
        /// <summary>
        /// Name assigned to the domain column, so that code elsewhere can find the column by name
        /// instead of by position.
        /// </summary>
        public const string ClockDomainColName = "ClockDomain";

        public override void SetupColumns()
        {
            DefaultCellStyle.ShowDisabledOnReadonly = true;
            DefaultColumnHeadersStyle.LineWrap = true;
            // A taller header together with LineWrap gives long header text room to wrap onto a
            // second line.
            ColumnHeadersHeight = 40;

            var font = new Font(FontFamily.GenericMonospace, Font.Size);
            // One comparer wrapper around DefaultComparer is shared by every column that is sorted
            // through it.
            var defaultComparer = new CyClockColumnComparer(DefaultComparer);

            // The order of these calls sets the column order, and CreateRow must produce its cells
            // in the same order; the domain column is third, after the name column.
            SetupTypeColumn();
            SetupNameColumn(defaultComparer);
            SetupDomainColumn(defaultComparer);
            SetupDesiredFreqColumn(font);
            SetupActualFreqColumn(font);
            SetupAccuracyColumn(font, defaultComparer);
            SetupToleranceColumn(font, defaultComparer);
            SetupDividerColumn(font, defaultComparer);
            SetupStartOnResetColumn(defaultComparer);
            SetupInputClkColumn(defaultComparer);
        }

        private void SetupDomainColumn(CyClockColumnComparer defaultComparer)
        {
            var domainCol = new CyTableViewColumn();
            domainCol.HeaderCell.Text = cyfitlib.ClockHeaderText_Domain;
            domainCol.Readonly = true;
            domainCol.Name = ClockDomainColName;
            domainCol.SizeMode = CyTableViewSizeMode.AutoSizeToFit;
            domainCol.SortAutomatically = true;
            domainCol.Comparer = defaultComparer.Compare;
            Columns.Add(domainCol);
        }

        protected override CyTableViewRow CreateRow()
        {
            // Cell order mirrors the column order from SetupColumns, so the domain cell is at
            // index 2; adding or moving a column means changing both lists.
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
                   CreateInputClkCell()
               });
        }

        private static CyTableViewTextCell CreateDomainCell()
        {
            // The domain cell holds plain text, and its column is marked read-only in
            // SetupDomainColumn.
            var domainCell = new CyTableViewTextCell(false);
            return domainCell;
        }
        public CyHobtoClockTV()
        {
        }
    }
}
