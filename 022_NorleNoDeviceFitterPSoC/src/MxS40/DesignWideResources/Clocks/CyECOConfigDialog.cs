/*
 * Checks the ECO values entered in the shared SRSS ECO dialog, which is built here with its C0
 * field shown. It passes desired frequency, drive level, ESR, load capacitance and C0 to the MxS40
 * ECO rule, and any rejected combination gives one illegal-parameters error.
 */
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyECOConfigDialog : CyHobtoSRSSECOConfigDialog
    {
        public CyECOConfigDialog()
            : base("ECO", CyEcoDialogFlags.ShowC0)
        {
        }

        protected override CyErr IsValid()
        {
            if (CyMxS40ClockInfoECO.IsValid(DesiredFreq, DriveLevel, ESR, CLoad, C0) == false)
            {
                return new CyErr(cyp3fit.DRC_ECOIllegalParameters);
            }
            return CyErr.Ok;
        }
    }
}
