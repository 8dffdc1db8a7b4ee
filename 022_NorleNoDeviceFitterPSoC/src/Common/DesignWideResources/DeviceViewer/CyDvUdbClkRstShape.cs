using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    /// <summary>
    /// This class draws the outer boundary for a UDB clock/reset block
    /// </summary>
    internal class CyDvUdbClkRstShape : CyDvUdbBoxBaseShape<CyPkClkReset>
    {
        #region Constructors
        /// <summary>
        /// Constructs the UDB clock/reset shape instance.
        /// </summary>
        /// <param name="numInputs">The total number of inputs.</param>
        /// <param name="isTop">Indicates if this clock/reset block is a top or bottom block.</param>
        /// <param name="bounds">The bounds for this shape</param>
        public CyDvUdbClkRstShape(int numInputs, bool isTop, RectangleF bounds)
            : base(numInputs, 0, "Clock/Reset", isTop, true, bounds, STR_FORMAT)
        {
        }
        #endregion

        #region Drawing


        /// <summary>
        /// Override that draws the detailed view for the udb clock/reset block.
        /// </summary>
        /// <param name="e">The graphics object to draw on.</param>
        /// <param name="style">The style to draw in.</param>
        protected override void DrawDetailed(PaintEventArgs e, CyStyle style)
        {
            // The clock/reset block has no per-mode detail, so its zoomed-in view is the same
            // generic drawing as the overview.
            DrawGeneric(e, style);
        }
        #endregion
    }
}
