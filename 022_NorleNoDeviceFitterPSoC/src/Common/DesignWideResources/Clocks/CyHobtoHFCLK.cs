/*
 * Design-rule check that, while any USB system component is in the design, HFCLK's actual
 * frequency with its accuracy bounds stays within 36–60 MHz; otherwise it logs an error and clears
 * HFCLK's frequency solution.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.ProjMgmt.Library;


namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal static class CyHobtoHFCLK
    {
        //
        // DRC: Check the HFCLK accuracy range when a USB component is in the design
        //
        public static bool DRC_AccuracyForUSB(CyHobtoClockModel model, CyElabInfo info, NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo hfclk, CySystemComponents.Set usbPrimitive)
        {
            // The actual period is converted to MHz for comparison with the fixed limits.
            double finalFreq = CyFrequency.PeriodToFreq(hfclk.ActualPeriod).GetFrequencyIn(CyFrequency.FreqUnit.MHz);

            // Without elaboration info there is no design to search, so the check passes.
            if (info != null)
            {
                // The accuracy values are applied as fractions. With 48 MHz, a value of 0.25 on
                // both sides gives exactly 60.0 and 36.0, which pass because both comparisons are
                // strict.
                if ((finalFreq * (1 + hfclk.PlusAccuracyPercent) > 60.0) || (finalFreq * (1 - hfclk.MinusAccuracyPercent) < 36.0))
                {
                    CyFullDesign design = info.Design;
                    // The error is raised only if the design holds at least one instance the USB
                    // predicate accepts; an out-of-range clock with no USB passes.
                    List<CyInst> instances = CyResourceModel.GetAllInstancesOfComp(design, inst => CySystemComponents.IsValidSystemComponent(inst.ComponentName, usbPrimitive));
                    if (instances.Count > 0)
                    {
                        // The message is formatted with the fixed values 48 and 0.25. Clearing the
                        // frequency after logging the error means a failing HFCLK leaves no
                        // frequency solution behind.
                        model.AddClockLevelError(hfclk, string.Format(cyp3fit.DWR_Error_HfClkAccruacyWithUSB, 48, 0.25));
                        hfclk.ClearSolution(NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo.CyClkSolutionParts.Frequency);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
