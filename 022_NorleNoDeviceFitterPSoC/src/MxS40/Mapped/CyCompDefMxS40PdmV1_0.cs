/*
 * Registers the PDM block as a fitter component definition, reported as "PDM/PCM" in the interface
 * category. The design constructor binds it to the PDM FFB type and adds five ANALOG ports: a
 * clock input flagged CLK, the pdm_clk output, the pdm_data input, a receive-request trigger and
 * an interrupt. The archiver constructor forwards to the base only.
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
[Guid ("2277F2D2-6F84-5F09-8EB7-A88449A3A4C2")]
internal class CyCompDefMxS40PdmV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
{
    public const string RAW_NAME = "PDM";
    public string FriendlyName { get { return "PDM/PCM"; } }
    public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.InterfaceIntfPeripheral; } }
    #region Port definition
        public readonly CyPortDef Clock;
        public readonly CyPortDef PdmClk;
        public readonly CyPortDef PdmData;
        public readonly CyPortDef TrPdmRxReq;
        public readonly CyPortDef Interrupt;
    #endregion

    #region Constructors
    protected CyCompDefMxS40PdmV1_0(CyArchiver ar) : base (ar)
    {
    }

    public CyCompDefMxS40PdmV1_0(DralaLix design)
                        : base(design, RAW_NAME, CyPkFFBLocation.FFBType.PDM) // no need to call Update, since no controls etc
    {
            Clock = AddPortDef("clock", CyDirection.Input, CySignalType.ANALOG);
            // This clock gets PortDefClockFlags.CLK rather than HFCLK, and the flag can only be
            // set once AddPortDef has returned the port.
            Clock.ClockFlags = PortDefClockFlags.CLK;
            // pdm_clk is an output of the block, while pdm_data on the next line is an input.
            PdmClk = AddPortDef("pdm_clk", CyDirection.Output, CySignalType.ANALOG);
            PdmData = AddPortDef("pdm_data", CyDirection.Input, CySignalType.ANALOG);
            TrPdmRxReq = AddPortDef("tr_pdm_rx_req", CyDirection.Output, CySignalType.ANALOG);
            Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.ANALOG);
    }
    #endregion
}
}
