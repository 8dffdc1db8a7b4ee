/*
 * Registers the LPCOMP block as a fitter component definition, reported as "LP Comparator" in the
 * power, analog and amux category. The design constructor binds it to the LPCOMP FFB type and adds
 * three ports. The archiver constructor forwards to the base only.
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
[Guid ("BF2BF467-EC64-531E-8465-039BADA16374")]
internal class CyCompDefMxS40LpcompV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
{
    public const string RAW_NAME = "LPCOMP";
    public string FriendlyName { get { return "LP Comparator"; } }
    public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.PowerAnalogAmuxPeripheral; } }
    #region Port definition
        public readonly CyPortDef Inp;
        public readonly CyPortDef Inn;
        public readonly CyPortDef DsiComp;
    #endregion

    #region Constructors
    protected CyCompDefMxS40LpcompV1_0(CyArchiver ar) : base (ar)
    {
    }

    public CyCompDefMxS40LpcompV1_0(DralaLix design)
                        : base(design, RAW_NAME, CyPkFFBLocation.FFBType.LPCOMP) // no need to call Update, since no controls etc
    {
            // Both comparator inputs, inp and inn, are HARDWIRED.
            Inp = AddPortDef("inp", CyDirection.Input, CySignalType.HARDWIRED);
            Inn = AddPortDef("inn", CyDirection.Input, CySignalType.HARDWIRED);
            // The single output, dsi_comp, is typed ANALOG, unlike the two inputs.
            DsiComp = AddPortDef("dsi_comp", CyDirection.Output, CySignalType.ANALOG);
    }
    #endregion
}
}
