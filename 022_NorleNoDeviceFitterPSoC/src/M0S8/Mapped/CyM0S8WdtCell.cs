/*
 * Holds a definition for the "m0s8wdtcell" component with one digital output, "wdt_int", and the
 * cell class built on it. A cell locates its definition through the design's CompDefMgr by
 * RawName, and WdtInterrupt gets or sets the design signal attached to that output.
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

    [Guid("351B9B41-9441-4ba5-870A-33DFFCC60119")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8CompDefWdtCell : CyPkFFBCompDef
    {
        public const string RawName = "m0s8wdtcell";

        public readonly CyPortDef WdtInterrupt;

        public CyM0S8CompDefWdtCell(DralaLix d)
            : base(d, CyM0S8CompDefWdtCell.RawName, (CyPkFFBLocation.FFBType) CyPkFFBLocation.FFBType.CP_ACELLM0S8_WDT)
        { 
            // The string "wdt_int" is the port's registered name; the WdtInterrupt field keeps the
            // definition for the cell's accessors.
            WdtInterrupt = AddPortDef("wdt_int", CyDirection.OUTPUT, CySignalType.DIGITAL_UDB);
        }

        protected CyM0S8CompDefWdtCell(CyArchiver ar) : base(ar)
        { }
    }

    [Guid("AE7183A7-C774-420f-B43B-A3F202A09D0A")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8WdtCell : CyPkFFBCell
    {
        public CyM0S8WdtCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyM0S8CompDefWdtCell.RawName), name)
        {}

        protected CyM0S8WdtCell(CyArchiver ar) : base(ar) {}

        /// <summary>
        /// A direct cast, so a cell whose CompDef is not a CyM0S8CompDefWdtCell throws here.
        /// </summary>
        public CyM0S8CompDefWdtCell MyCompDef {get {return (CyM0S8CompDefWdtCell)(CompDef);}}

        /// <summary>
        /// Reading and writing both go through the same port definition, so a value set here is
        /// what the getter returns for this cell.
        /// </summary>
        public CySignal WdtInterrupt
        {
            get { return GetSignal(MyCompDef.WdtInterrupt); }
            set { SetSignal(value, MyCompDef.WdtInterrupt); }
        }
    }
}
