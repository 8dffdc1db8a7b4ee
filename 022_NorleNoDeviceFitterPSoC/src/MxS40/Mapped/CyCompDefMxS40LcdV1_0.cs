/*
 * Registers the LCD block as a fitter component definition in the video category. The design
 * constructor binds it to the LCD FFB type and adds a clock input flagged HFCLK, plus two output
 * buses whose widths are named by parameters. The archiver constructor forwards to the base only.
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
[Guid ("072312C1-F7B7-5EBC-B3AC-F7C9F25A057D")]
internal class CyCompDefMxS40LcdV1_0 : CyHOBTOCompDef, ICyResourceMeterHelper
{
    public const string RAW_NAME = "LCD";
    /// <summary>
    /// The display name reuses RAW_NAME, so the resource meter shows "LCD".
    /// </summary>
    public string FriendlyName { get { return RAW_NAME; } }
    public CyUsedResourceCategory Category { get { return CyUsedResourceCategory.VideoIntfPeripheral; } }
    #region Port definition
        public readonly CyPortDef Clock;
        public readonly CyPortDef Com;
        public readonly CyPortDef Seg;
    #endregion

    #region Constructors
    protected CyCompDefMxS40LcdV1_0(CyArchiver ar) : base (ar)
    {
    }

    public CyCompDefMxS40LcdV1_0(DralaLix design)
                        : base(design, RAW_NAME, CyPkFFBLocation.FFBType.LCD) // no need to call Update, since no controls etc
    {
         Clock = AddPortDef("clock", CyDirection.Input, CySignalType.ANALOG);
         Clock.ClockFlags = PortDefClockFlags.HFCLK;
         // This AddPortDef overload takes a width-parameter name and a number; com names
         // "common_width" and seg names "segment_width", and both pass -1.
         Com = AddPortDef("com", CyDirection.Output, "common_width", -1, CySignalType.ANALOG);
         Seg = AddPortDef("seg", CyDirection.Output, "segment_width", -1, CySignalType.ANALOG);
     }
    #endregion
}
}
