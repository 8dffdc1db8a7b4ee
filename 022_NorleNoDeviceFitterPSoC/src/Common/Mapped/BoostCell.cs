/*
 * Describes a boost cell as a fixed-function block. Its definition passes RawName and the MIDDLE
 * location kind to the fixed-function base and declares one digital input "interrupt" port. The
 * cell locates that definition by RawName, offers a static Create wrapper around its public
 * constructor, and exposes the interrupt signal through a property.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper(), Guid("7E8D9464-C8E5-4231-9EC7-B256A9D4CADE")]
    class CyPkCompDefBoostCell : CyPkFFBCompDef
    {
        public const string RawName = "boostcell";

        public readonly CyPortDef Interrupt;

        public CyPkCompDefBoostCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.MIDDLE)
        {
            Interrupt = AddPortDef("interrupt", CyDirection.IN, CySignalType.DIGITAL);
        }

        protected CyPkCompDefBoostCell(CyArchiver ar)
            : base(ar)
        {
        }
    }

    [CySerializable(Version = 1), CyTypeMapper(), Guid("2103E7FD-433C-4f66-98C2-B779823C5B10")]
    class CyPkBoostCell : CyPkFFBCell
    {
        /// <summary>
        /// The lookup by RawName ties this cell to CyPkCompDefBoostCell, which MyCompDef relies on
        /// when casting.
        /// </summary>
        public CyPkBoostCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefBoostCell.RawName), name)
        {
        }

        protected CyPkBoostCell(CyArchiver ar)
            : base(ar)
        {
        }

        #region Creation Functions

        /// <summary>
        /// Create a boost cell with the given name
        /// </summary>
        public static CyPkBoostCell Create(DralaLix d, CyName nm)
        {
            return new CyPkBoostCell(d, nm);
        }

        #endregion

        #region Helpers

        public CyPkCompDefBoostCell MyCompDef { get { return (CyPkCompDefBoostCell)this.CompDef; } }

        /// <summary>
        /// Both accessors go through MyCompDef, so they need CompDef to be the boost definition.
        /// </summary>
        public CySignal Interrupt
        {
            get
            {
                return GetSignal(MyCompDef.Interrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.Interrupt);
            }
        }

        #endregion
    }
}
