/*
 * Registers the CSIDAC7 block as a fitter component definition, shown to the resource meter as
 * "7-Bit IDAC" under the power, analog and amux category. The design constructor ties the
 * definition to the CSIDAC FFB type and adds five ports: one hardwired output and four ANALOG
 * inputs. The archiver constructor forwards to the base without assigning any port field.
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
[Guid ("91C4E133-3644-5F00-A0B5-A5F3FC4781F0")]
internal class CyCompDefMxS40CsidacV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
{
    /// <summary>
    /// The raw name differs from the CSIDAC FFB type passed to the base, so the two strings are not
    /// interchangeable.
    /// </summary>
    public const string RAW_NAME = "CSIDAC7";
    public string FriendlyName { get { return "7-Bit IDAC"; } }
    public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.PowerAnalogAmuxPeripheral; } }
    #region Port definition
        public readonly CyPortDef Iout;
        public readonly CyPortDef DsiIdacLeg1En;
        public readonly CyPortDef DsiIdacLeg2En;
        public readonly CyPortDef DsiIdacLeg3En;
        public readonly CyPortDef DsiIdacPol;
    #endregion

    #region Constructors
    protected CyCompDefMxS40CsidacV1_0(CyArchiver ar) : base (ar)
    {
    }

    public CyCompDefMxS40CsidacV1_0(DralaLix design)
                        : base(design, RAW_NAME, CyPkFFBLocation.FFBType.CSIDAC) // no need to call Update, since no controls etc
    {
            // Only iout is given CySignalType.HARDWIRED; the three leg enables and the polarity
            // input that follow all use ANALOG.
            Iout = AddPortDef("iout", CyDirection.Output, CySignalType.HARDWIRED);
            DsiIdacLeg1En = AddPortDef("dsi_idac_leg1_en", CyDirection.Input, CySignalType.ANALOG);
            DsiIdacLeg2En = AddPortDef("dsi_idac_leg2_en", CyDirection.Input, CySignalType.ANALOG);
            DsiIdacLeg3En = AddPortDef("dsi_idac_leg3_en", CyDirection.Input, CySignalType.ANALOG);
            DsiIdacPol = AddPortDef("dsi_idac_pol", CyDirection.Input, CySignalType.ANALOG);
    }
    #endregion
}
}
