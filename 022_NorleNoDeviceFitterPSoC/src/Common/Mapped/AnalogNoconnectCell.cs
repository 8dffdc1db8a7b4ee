/*
 * Defines an analog no-connect cell and the component definition it is built from. The definition,
 * registered under RawName, declares one bidirectional analog port. The cell looks that definition
 * up by the same RawName and reads or writes the signal on that port. It also reports itself as an
 * analog control cell through IsVeraAnalogControl.
 */
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper(), Guid("8954C917-BCCF-47a8-B1AC-B8B7D34442F7")]
    class CyPkCompDefAnalogNoconnectCell : CyCompDef
    {
        /// <summary>
        /// Shared key: the definition passes it to its base, and the cell's constructor locates the
        /// definition by it, so both must stay equal.
        /// </summary>
        public const string RawName = "analognoconnectcell";

        public readonly CyPortDef Noconnect;

        protected CyPkCompDefAnalogNoconnectCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefAnalogNoconnectCell(DralaLix d)
            : base(d, RawName)
        {
            // This is the only port, and the cell's Noconnect property reads and writes through
            // this port def.
            Noconnect = AddPortDef("noconnect", CyDirection.INOUT, CySignalType.ANALOG);
        }
    }

    [CySerializable(Version = 1), CyTypeMapper(), Guid("EFCEE044-DDAA-4fc0-A1CE-A25FDBF49DD4")]
    class CyPkAnalogNoconnectCell : CyPkCell
    {
        protected CyPkAnalogNoconnectCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkAnalogNoconnectCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefAnalogNoconnectCell.RawName), name)
        {
        }

        #region Creation Functions

        /// <summary>
        /// Create an analog noconnect cell with the given name
        /// </summary>
        public static CyPkAnalogNoconnectCell Create(DralaLix d, CyName nm)
        {
            return new CyPkAnalogNoconnectCell(d, nm);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The cast holds because the public constructor locates the definition by
        /// CyPkCompDefAnalogNoconnectCell.RawName.
        /// </summary>
        public CyPkCompDefAnalogNoconnectCell MyCompDef { get { return (CyPkCompDefAnalogNoconnectCell)this.CompDef; } }

        public CySignal Noconnect
        {
            get
            {
                return GetSignal(MyCompDef.Noconnect);
            }
            set
            {
                SetSignal(value, MyCompDef.Noconnect);
            }
        }

        public override bool IsVeraAnalogControl { get { return true; } }
        #endregion
    }
}
