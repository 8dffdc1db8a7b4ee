/*
 * Registers the PROFILE block as a fitter component definition, reported as "Energy Profiler" in
 * the communication category. The design constructor binds it to the PROFILE FFB type and adds
 * four ANALOG ports: a clock input flagged CLK, an interrupt output, and two trigger inputs,
 * tr_start and tr_stop. The archiver constructor forwards to the base only.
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
[Guid ("5BC45404-1CFF-54C1-A9C1-1B4500C1BDED")]
internal class CyCompDefMxS40ProfileV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
{
    public const string RAW_NAME = "PROFILE";
    public string FriendlyName { get { return "Energy Profiler"; } }
    public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.CommunicationIntfPeripheral; } }
    #region Port definition
        public readonly CyPortDef Clock;
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef TrStart;
        public readonly CyPortDef TrStop;
    #endregion

    #region Constructors
    protected CyCompDefMxS40ProfileV1_0(CyArchiver ar) : base (ar)
    {
    }

    public CyCompDefMxS40ProfileV1_0(DralaLix design)
                        : base(design, RAW_NAME, CyPkFFBLocation.FFBType.PROFILE) // no need to call Update, since no controls etc
    {
        Clock = AddPortDef("clock", CyDirection.Input, CySignalType.ANALOG);
        // Like every ClockFlags assignment here, this depends on the port object returned by the
        // call above it.
        Clock.ClockFlags = PortDefClockFlags.CLK;
        Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.ANALOG);
        // Both trigger ports are inputs to the block.
        TrStart = AddPortDef("tr_start", CyDirection.Input, CySignalType.ANALOG);
        TrStop = AddPortDef("tr_stop", CyDirection.Input, CySignalType.ANALOG);
    }
    #endregion
}
}
