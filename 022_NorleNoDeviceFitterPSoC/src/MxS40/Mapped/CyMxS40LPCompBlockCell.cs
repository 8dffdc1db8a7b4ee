/*
 * Declares the low-power comparator block as a definition registered under "LPCOMPBLOCK" with one
 * digital interrupt output, together with the CyMxS40Cell built on it. The cell locates its
 * definition by RAW_NAME, so the definition has to be registered in the design before a cell is
 * constructed. Its Interrupt property reads and writes the signal on that single port.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("78584849-428B-4DB2-AA0A-A3E725A0D808")]
    class CyMxS40CompDefLPCompBlockCell : CyHOBTOCompDef
    {
        protected CyMxS40CompDefLPCompBlockCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyMxS40CompDefLPCompBlockCell(DralaLix d)
            : base(d, RAW_NAME, CyPkFFBLocation.FFBType.LPCOMP)
        {
            // The only port of this definition; the cell's Interrupt property maps onto it.
            Interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }

        public const string RAW_NAME = "LPCOMPBLOCK";

        public readonly CyPortDef Interrupt;
    }

    [Guid("34831899-BF49-403B-9881-65B7F0D73C14")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    class CyMxS40LPCompBlockCell : CyMxS40Cell
    {
        protected CyMxS40LPCompBlockCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyMxS40LPCompBlockCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyMxS40CompDefLPCompBlockCell.RAW_NAME),name )
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException if the cell was built on a different definition
        /// type.
        /// </summary>
        public CyMxS40CompDefLPCompBlockCell MyCompDef
        {
            get { return (CyMxS40CompDefLPCompBlockCell)CompDef; }
        }

        public CySignal Interrupt
        {
            get { return GetSignal(MyCompDef.Interrupt); }
            set { SetSignal(value, MyCompDef.Interrupt); }
        }
    }
}
