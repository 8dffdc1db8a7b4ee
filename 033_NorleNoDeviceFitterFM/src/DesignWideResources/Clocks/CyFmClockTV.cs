/*
 * Sets up the clock table view for this family with seven columns, from type through input clock,
 * and builds rows with one matching cell per column.
 */
#region Using Directives

using System.Drawing;

using NorleNo.Common.Base.Controls;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    internal class CyFmClockTV : CyClockTV
    {
        #region Constructors

        public CyFmClockTV()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Key that CyFmClockEditor.GetIdInfo uses for the clock-domain text.
        /// </summary>
        public const string ClockDomainColName = "ClockDomain";

        #endregion

        #region Methods

        public override void SetupColumns()
        {
            DefaultCellStyle.ShowDisabledOnReadonly = true;
            DefaultColumnHeadersStyle.LineWrap = true;
            ColumnHeadersHeight = 40;

            // The monospace font goes to the frequency, accuracy and divider columns so their
            // digits line up.
            Font fixedFont = new Font(FontFamily.GenericMonospace, this.Font.Size);

            CyClockColumnComparer comparer = new CyClockColumnComparer(DefaultComparer);

            SetupTypeColumn();
            SetupNameColumn(comparer);
            SetupActualFreqColumn(fixedFont);
            SetupAccuracyColumn(fixedFont, comparer);
            SetupDividerColumn(fixedFont, comparer);
            SetupStartOnResetColumn(comparer);
            SetupInputClkColumn(comparer);
        }

        protected override CyTableViewRow CreateRow()
        {
            // Cells must stay in the same order as the columns in SetupColumns, since each cell is
            // matched to its column by position alone.
            CyTableViewRow row = new CyTableViewRow(
                new CyTableViewCell[]
                {
                    CreateTypeCell(),
                    CreateNameCell(),
                    CreateActualFreqCell(),
                    CreateAccuracyCell(),
                    CreateDividerCell(),
                    CreateStartOnRestCell(),
                    CreateInputClkCell()
                }
            );

            return row;
        }

        #endregion
    }
}
