/*
 * Pairs a component definition that owns one digital output port, "pm_int", with a cell that
 * reaches it. The cell finds the definition by the shared RawName, and its PmInterrupt property
 * reads or assigns the design signal on that port definition.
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

    [Guid("D455F554-5F8B-40fc-95C8-6EE321486033")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8CompDefPmCell : CyPkFFBCompDef
    {
        public const string RawName = "m0s8pmcell";

        public readonly CyPortDef PmInterrupt;

        public CyM0S8CompDefPmCell(DralaLix d)
            : base(d, CyM0S8CompDefPmCell.RawName, (CyPkFFBLocation.FFBType) CyPkFFBLocation.FFBType.CP_ACELLM0S8_PM)
        { 
            PmInterrupt = AddPortDef("pm_int", CyDirection.OUTPUT, CySignalType.DIGITAL_UDB);
        }

        protected CyM0S8CompDefPmCell(CyArchiver ar) : base(ar)
        { }
    }

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("B7672636-40F5-496a-8B45-2135190345C7")]
    internal class CyM0S8PmCell : CyPkFFBCell
    {
        /// <summary>
        /// Passing the RawName constant, rather than a literal, keeps this lookup in step with the
        /// name the definition registers under.
        /// </summary>
        public CyM0S8PmCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyM0S8CompDefPmCell.RawName), name)
        {}

        protected CyM0S8PmCell(CyArchiver ar) : base(ar) {}

        public CyM0S8CompDefPmCell MyCompDef {get {return (CyM0S8CompDefPmCell)(CompDef);}}

        /// <summary>
        /// Both accessors go through MyCompDef, whose cast throws InvalidCastException if the cell
        /// was built on some other definition type.
        /// </summary>
        public CySignal PmInterrupt
        {
            get { return GetSignal(MyCompDef.PmInterrupt); }
            set { SetSignal(value, MyCompDef.PmInterrupt); }
        }
    }
}
