/*
 * Declares a component definition with a clock input, a multi-bit input and an output, plus a cell
 * class bound to it through RawName. The cell's constructor locates the definition in the design's
 * manager, and MyCompDef casts it back so SsClk can fetch the signal wired to the clock port
 * definition.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    using System;
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;

    [Guid("8E96ED74-2C2D-405e-B563-BFE287DE59A1")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8CompDefFssCell : CyPkFFBCompDef
    {
        public readonly CyPortDef SsClk;
        public readonly CyPortDef SS;
        public readonly CyPortDef SsUpdn;

        public const string RawName = "m0s8fsscell";

        protected CyM0S8CompDefFssCell(CyArchiver ar) : base(ar)
        {}
           
        public CyM0S8CompDefFssCell(DralaLix d)
            : base(d, CyM0S8CompDefFssCell.RawName, (CyPkFFBLocation.FFBType) CyPkFFBLocation.FFBType.CP_ACELLM0S8_FSS)
        {
            SsClk = AddPortDef("ss_clock", CyDirection.INPUT, CySignalType.DIGITAL_UDB);
            // Only the clock input gets the ExcludeMiscClockAnalysis flag; the other two ports
            // keep their default clock flags.
            SsClk.ClockFlags = PortDefClockFlags.ExcludeMiscClockAnalysis;

            // The 5 passed here equals CyM0S8FssCell.WIDTH, but the two are separate literals, so
            // changing one leaves the other as it was.
            SS = AddPortDef("ss", CyDirection.INPUT, null, 5, CySignalType.DIGITAL_UDB);

            SsUpdn = AddPortDef("ss_updn", CyDirection.OUTPUT, CySignalType.DIGITAL_UDB);
        }
    }

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("98AAA3E4-0F6A-478f-AB80-CBD9DAAC58AE")]
    internal class CyM0S8FssCell : CyPkFFBCell
    {
        public const int WIDTH = 5;

        protected CyM0S8FssCell(CyArchiver ar) : base(ar) {}

        public CyM0S8FssCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyM0S8CompDefFssCell.RawName), name)
        {}

        public CyM0S8CompDefFssCell MyCompDef {get {return (CyM0S8CompDefFssCell)(CompDef);}}

        /// <summary>
        /// Read-only: the clock signal can be fetched through this cell but not assigned here.
        /// </summary>
        public CySignal SsClk
        {
            get { return GetSignal(MyCompDef.SsClk); }
        }
    }
}
