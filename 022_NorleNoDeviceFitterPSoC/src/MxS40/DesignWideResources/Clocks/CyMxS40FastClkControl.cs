/*
 * Edits the fast clock divider with a range of 1 to 256. ConfigureFastClk stores the divider
 * before the base store step runs.
 */
using System.Windows.Forms;
using NorleNo.Device.FitLib;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40FastClkControl : CyMxS40CpuClkControl
    {
        internal CyMxS40FastClkControl()
            : base("6EACA723-B6E0-41AC-AE21-41E3ED0E6CA7", 1u, 256u)
        {
        }

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureFastClk(Divider);
            base.PutEditorDataInModel();
        }
    }
}
