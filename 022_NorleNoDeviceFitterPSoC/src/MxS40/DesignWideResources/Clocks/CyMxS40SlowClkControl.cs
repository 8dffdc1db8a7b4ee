/*
 * Edits the slow clock divider with a range of 1 to 256. ConfigureSlowClk stores the divider
 * before the base store step runs.
 */
using System.Windows.Forms;
using NorleNo.Device.FitLib;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40SlowClkControl : CyMxS40CpuClkControl
    {
        internal CyMxS40SlowClkControl()
            : base("BAE5EB24-1ECF-44AC-90E5-F6AE7E694F04", 1u, 256u)
        {
        }

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureSlowClk(Divider);
            base.PutEditorDataInModel();
        }
    }
}
