/*
 * Registers the SAMPLEHOLD block as a fitter component definition, reported as "Sample and Hold"
 * in the power, analog and amux category. The design constructor binds it to the SAMPLEHOLD FFB
 * type and adds one port.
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
[Guid ("6549AB0C-EF1F-5694-9BB8-7CFC421F816F")]
internal class CyCompDefMxS40SampleholdV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
{
    public const string RAW_NAME = "SAMPLEHOLD";
    public string FriendlyName { get { return "Sample and Hold"; } }
    public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.PowerAnalogAmuxPeripheral; } }
    #region Port definition
        public readonly CyPortDef Vin;
    #endregion

    #region Constructors
    protected CyCompDefMxS40SampleholdV1_0(CyArchiver ar) : base (ar)
    {
    }

    public CyCompDefMxS40SampleholdV1_0(DralaLix design)
                        : base(design, RAW_NAME, CyPkFFBLocation.FFBType.SAMPLEHOLD)
    {
        // vin is an Inout port of type HARDWIRED.
        Vin = AddPortDef("vin", CyDirection.Inout, CySignalType.HARDWIRED);
    }
    #endregion
}
}
