/*
 * Defines the clock block cell component. Its constructor registers every port with the base
 * CyPkFFBCompDef under RawName and the Clock FFB type, and keeps each returned CyPortDef in a
 * field, so other code can refer to a port without looking it up by name. Outputs cover the
 * divided dclk and aclk clocks with their global variants, the clk_a_dig copies, bus, sync,
 * fixed-rate, USB, status and source clocks. The only inputs are the four DSI divider ports. The
 * third AddPortDef argument is given only for the divider groups: 8 for the digital ones and 4 for
 * the analog ones.
 */
#region Using statements

using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.Mapped
{
    [Guid("A41F7500-A858-4a83-86EA-A4DBC1D75EF2")]
    [CySerializable(Version=1)]
    [CyTypeMapper]
    internal class CyP3CompDefClockBlockCell : CyPkFFBCompDef
    {
        #region Constructors

        /// <summary>
        /// Every port field is assigned here, and the readonly ones could not be set anywhere
        /// outside a constructor.
        /// </summary>
        public CyP3CompDefClockBlockCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.Clock)
        {
            // The digital divider ports pass 8 and the analog ones below pass 4, matching the
            // widths of dsi_dig_div and dsi_ana_div further down.
            Dclk = AddPortDef("dclk", CyDirection.Output, 8);
            DclkGlb = AddPortDef("dclk_glb", CyDirection.Output, 8);
            Aclk = AddPortDef("aclk", CyDirection.Output, 4);
            AclkGlb = AddPortDef("aclk_glb", CyDirection.Output, 4);
            ClkADig = AddPortDef("clk_a_dig", CyDirection.Output, 4);
            ClkADigGlb = AddPortDef("clk_a_dig_glb", CyDirection.Output, 4);
            // From here on the ports pass no third argument, unlike the divider groups above.
            ClkBus = AddPortDef("clk_bus", CyDirection.Output);
            ClkBusGlb = AddPortDef("clk_bus_glb", CyDirection.Output);
            ClkSync = AddPortDef("clk_sync", CyDirection.Output);
            Clk32kXtal = AddPortDef("clk_32k_xtal", CyDirection.Output);
            Clk100k = AddPortDef("clk_100k", CyDirection.Output);
            Clk32k = AddPortDef("clk_32k", CyDirection.Output);
            Clk1k = AddPortDef("clk_1k", CyDirection.Output);
            ClkUsb = AddPortDef("clk_usb", CyDirection.Output);
            XMHzErr = AddPortDef("xmhz_xerr", CyDirection.Output);
            PLLLock = AddPortDef("pll_lock_out", CyDirection.Output);

            // These four are the only ports declared with CyDirection.Input.
            DsiDigDiv = AddPortDef("dsi_dig_div", CyDirection.Input, 8);
            DsiAnaDiv = AddPortDef("dsi_ana_div", CyDirection.Input, 4);
            DsiGlbDiv = AddPortDef("dsi_glb_div", CyDirection.Input);
            DsiClkinDiv = AddPortDef("dsi_clkin_div", CyDirection.Input);

            ClkIMO = AddPortDef("imo", CyDirection.Output);
            ClkILO = AddPortDef("ilo", CyDirection.Output);
            ClkXTAL = AddPortDef("xtal", CyDirection.Output);
            ClkPLL = AddPortDef("pllout", CyDirection.Output);
        }

        /// <summary>
        /// Assigns none of the port fields in its body and only forwards the archiver to the base
        /// class.
        /// </summary>
        protected CyP3CompDefClockBlockCell(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Definitions

        /// <summary>
        /// Passed to the base constructor as the name of this component.
        /// </summary>
        public const string RawName = "clockblockcell";

        public readonly CyPortDef DsiDigDiv;
        public readonly CyPortDef DsiAnaDiv;
        public readonly CyPortDef DsiGlbDiv;
        public readonly CyPortDef DsiClkinDiv;
        public readonly CyPortDef Dclk;
        public readonly CyPortDef DclkGlb;
        public readonly CyPortDef Aclk;
        public readonly CyPortDef AclkGlb;
        public readonly CyPortDef ClkADig;
        public readonly CyPortDef ClkADigGlb;
        public readonly CyPortDef ClkBus;
        public readonly CyPortDef ClkBusGlb;
        public readonly CyPortDef ClkSync;
        public readonly CyPortDef Clk32kXtal;
        public readonly CyPortDef Clk100k;
        public readonly CyPortDef Clk32k;
        public readonly CyPortDef Clk1k;
        public readonly CyPortDef ClkUsb;
        /// <summary>
        /// XMHzErr and PLLLock are the only port fields that are not readonly, so code can reassign
        /// them after construction.
        /// </summary>
        public CyPortDef XMHzErr;
        public CyPortDef PLLLock;
        public readonly CyPortDef ClkIMO;
        public readonly CyPortDef ClkILO;
        public readonly CyPortDef ClkXTAL;
        public readonly CyPortDef ClkPLL;    

        #endregion
    }
}
