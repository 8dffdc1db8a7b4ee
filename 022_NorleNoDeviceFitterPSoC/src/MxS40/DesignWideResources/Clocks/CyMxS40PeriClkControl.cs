/*
 * Edits the peripheral clock divider with a range of 1 to 256. ConfigurePeriClk stores the divider
 * before the base store step runs.
 */
using System.Windows.Forms;
using NorleNo.Device.FitLib;


namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40PeriClkControl : CyMxS40CpuClkControl
    {
        internal CyMxS40PeriClkControl() : base("2FB4EC85-8328-4C5A-9ED9-8B63060178EB", 1u, 256u)
        {
        }

        protected override void PutEditorDataInModel()
        {
            Model.ConfigurePeriClk(Divider);
            base.PutEditorDataInModel();
        }
    }
}
