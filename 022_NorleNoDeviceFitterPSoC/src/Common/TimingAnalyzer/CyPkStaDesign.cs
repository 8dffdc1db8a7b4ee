/*
 * Supplies a port-width rule to the static timing design base. Both constructors pass
 * PortDefWidthFixup to the base, which uses it to learn how many bits each component port carries;
 * the default is one.
 */
using System;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal class CyPkStaDesign : CyStaDesign
    {
        public static int PortDefWidthFixup(CyCompDef compDef, CyPortDef portDef)
        {
            int width = 1;
            CyCompDefMxS40LcdV1_0 lcd = compDef as CyCompDefMxS40LcdV1_0;

            if (compDef.Name == "macrocell")
            {
                CyPkCompDefMacroCell mc = compDef as CyPkCompDefMacroCell;
                // A def named macrocell that is not a CyPkCompDefMacroCell has no AP, AR or Clk to
                // compare against, so all of its ports become 12 wide.
                if (mc == null || (portDef != mc.AP && portDef != mc.AR && portDef != mc.Clk))
                    width = 12;
            }
            else if (lcd != null)
            {
                // LCD Com and Seg are both treated as 64 bits wide, and any other LCD port stays
                // at 1.
                if (portDef == lcd.Com)
                    width = 64;
                else if (portDef == lcd.Seg)
                    width = 64;
            }

            return width;
        }

        public CyPkStaDesign()
            : base(new Func<CyCompDef, CyPortDef, int>(PortDefWidthFixup))
        {
        }

        public CyPkStaDesign(DralaLix design)
            : base(design, new Func<CyCompDef, CyPortDef, int>(PortDefWidthFixup))
        {
        }
    }
}
