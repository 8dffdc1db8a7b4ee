/*
 * Describes a cache cell as a fixed-function block whose definition is registered under RawName
 * with the RIGHT location kind and one digital input "interrupt" port. The cell finds that
 * definition by the same name and provides a static Create that just calls its public constructor.
 * It reads or writes the interrupt signal through the definition's port.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper(), Guid("94085035-1D39-420f-91F4-5FBC495847FD")]
    class CyPkCompDefCacheCell : CyPkFFBCompDef
    {
        public const string RawName = "cachecell";
        public readonly CyPortDef Interrupt;

        public CyPkCompDefCacheCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.RIGHT)
        {
            Interrupt = AddPortDef("interrupt", CyDirection.IN, CySignalType.DIGITAL);
        }

        protected CyPkCompDefCacheCell(CyArchiver ar)
            : base(ar)
        {
        }
    }

    [CySerializable(Version = 1), CyTypeMapper(), Guid("D0F40D52-D0EC-4d69-B88B-00C408D1AC09")]
    class CyPkCacheCell : CyPkFFBCell
    {
        /// <summary>
        /// The lookup key must match CyPkCompDefCacheCell.RawName so that the MyCompDef cast
        /// succeeds.
        /// </summary>
        public CyPkCacheCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefCacheCell.RawName), name)
        {
        }

        protected CyPkCacheCell(CyArchiver ar)
            : base(ar)
        {
        }

        #region Creation Functions

        /// <summary>
        /// Create a cache cell with the given name
        /// </summary>
        public static CyPkCacheCell Create(DralaLix d, CyName nm)
        {
            return new CyPkCacheCell(d,nm);
        }

        #endregion

        #region Helpers

        public CyPkCompDefCacheCell MyCompDef { get { return (CyPkCompDefCacheCell)this.CompDef; } }

        /// <summary>
        /// Both accessors route through the single interrupt port def declared by the definition.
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
