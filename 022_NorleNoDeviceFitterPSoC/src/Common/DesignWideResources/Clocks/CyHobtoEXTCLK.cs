/*
 * Design-rule check that the pin assigned to an EXTCLK clock is one of the model's possible EXTCLK
 * pads; if it is not, it logs a clock-level error listing every allowed pad.
 */
using System;
using System.Collections.Generic;


using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;
using NorleNo.Common.ProjMgmt.Library;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal static class CyHobtoEXTCLK
    {
        //
        // DRC: Check that the assigned pin is one of the possible EXTCLK pads
        //
        public static bool DRC_LegalPinAssignment(CyHobtoClockModel model, NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo extclk,
                                                  int portNumber, int portOffset)
        {
            // Collects pad names only for the error message. A match returns false (no error) at
            // once; if no pad matches, the error names the assigned pin and all candidate pads,
            // and the method returns true.
            List<string> pinList = new List<string>();
            foreach (CyPad p in model.PossibleExtClkPads)
            {
                if (portNumber == p.Port && portOffset == p.PortPin)
                {
                    return false;
                }
                pinList.Add(p.ToString());

            }
            string name = CyPad.MakeIOName(portNumber, portOffset);
            string pinNames = String.Join(", ", pinList.ToArray());
            model.AddClockLevelError(extclk, string.Format( cyp3fit.DRC_EXTCLKInvalidPinAssignment, name, pinNames));
            return true;
        }
    }
}
