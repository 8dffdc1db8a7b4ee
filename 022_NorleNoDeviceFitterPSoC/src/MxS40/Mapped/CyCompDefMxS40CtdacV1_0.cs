/*
 * Registers the CTDAC block as a fitter component definition, reported as "Continuous Time DAC" in
 * the power, analog and amux category. The design constructor binds it to the CTDAC FFB type and
 * adds eight ports. One is a clock input flagged HFCLK, four are hardwired reference and output
 * pins, and three are ANALOG strobe, trigger and interrupt signals. The archiver constructor
 * forwards to the base only.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
[CySerializable]
[CyTypeMapper]
[Guid ("271D941F-32C1-5612-826F-C1E12364C0DA")]
internal class CyCompDefMxS40CtdacV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
{
    public const string RAW_NAME = "CTDAC";
    public string FriendlyName { get { return "Continuous Time DAC"; } }
    public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.PowerAnalogAmuxPeripheral; } }
    #region Port definition
        public readonly CyPortDef Clock;
        public readonly CyPortDef Ctdrefdrive;
        public readonly CyPortDef Ctdrefsense;
        public readonly CyPortDef Ctdvout;
        public readonly CyPortDef Ctdvoutsw;
        public readonly CyPortDef DsiCtdacStrobe;
        public readonly CyPortDef TrCtdacEmpty;
        public readonly CyPortDef InterruptDac;
    #endregion

    #region Constructors
    protected CyCompDefMxS40CtdacV1_0(CyArchiver ar) : base (ar)
    {
    }

    public CyCompDefMxS40CtdacV1_0(DralaLix design)
                        : base(design, RAW_NAME, CyPkFFBLocation.FFBType.CTDAC) // no need to call Update, since no controls etc
    {
            Clock = AddPortDef("clock", CyDirection.Input, CySignalType.ANALOG);
            // ClockFlags is set on the object that AddPortDef has just returned, so this line has
            // to follow the call above; moved before it, Clock would still be null and the
            // assignment would throw. The flag here is HFCLK, not the CLK used by the PDM and
            // Profile clocks.
            Clock.ClockFlags = PortDefClockFlags.HFCLK;
            // The four ctdref and ctdvout ports use HARDWIRED; of these, only ctdrefdrive is an
            // input.
            Ctdrefdrive = AddPortDef("ctdrefdrive", CyDirection.Input, CySignalType.HARDWIRED);
            Ctdrefsense = AddPortDef("ctdrefsense", CyDirection.Output, CySignalType.HARDWIRED);
            Ctdvout = AddPortDef("ctdvout", CyDirection.Output, CySignalType.HARDWIRED);
            Ctdvoutsw = AddPortDef("ctdvoutsw", CyDirection.Output, CySignalType.HARDWIRED);
            DsiCtdacStrobe = AddPortDef("dsi_ctdac_strobe", CyDirection.Input, CySignalType.ANALOG);
            TrCtdacEmpty = AddPortDef("tr_ctdac_empty", CyDirection.Output, CySignalType.ANALOG);
            InterruptDac = AddPortDef("interrupt_dac", CyDirection.Output, CySignalType.ANALOG);
    }
    #endregion
}
}
