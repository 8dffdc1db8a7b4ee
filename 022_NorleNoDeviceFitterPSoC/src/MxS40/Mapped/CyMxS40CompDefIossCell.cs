/*
 * Pairs the IOSS component definition with the cell type that uses it. CyMxS40CompDefIossCell
 * registers under "IOSS" and declares two single interrupt outputs plus a per-port interrupt bus.
 * CyMxS40IossCell finds that definition by RawName through the design's CompDefMgr and exposes the
 * ports as signals. The cell's accessors cast CompDef back to the IOSS definition, so a cell has
 * to be built on that definition.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [Guid("C8F5713B-097B-404C-90C7-6F63532AB4B1")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    class CyMxS40CompDefIossCell : CyPkFFBCompDef
    {
        public const string RawName = "IOSS";

        public CyMxS40CompDefIossCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.IOSS)
        {
            InterruptGpio = AddPortDef("interrupt_gpio", CyDirection.OUTPUT, CySignalType.DIGITAL);
            InterruptVdd = AddPortDef("interrupt_vdd", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // The bus width equals the chip's port count, so d.Chip must be a CyPkChip or the cast
            // throws; a chip with 10 ports gives a 10-bit interrupt_port output.
            InterruptPicu = AddPortDef(INTERRUPT_PORT, CyDirection.OUTPUT, null, ((CyPkChip)(d.Chip)).PortCount, CySignalType.DIGITAL);

        }

        protected CyMxS40CompDefIossCell(CyArchiver ar)
            : base(ar)
        {
        }

        public const string INTERRUPT_PORT = "interrupt_port";


        public readonly CyPortDef InterruptGpio;
        public readonly CyPortDef InterruptVdd;
        public readonly CyPortDef InterruptPicu;
    }

    [Guid("8DE13A2A-A75F-4573-AF09-40526CA8EB7A")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    class CyMxS40IossCell : CyPkFFBCell
    {
        /// <summary>
        /// Locate must find a definition registered under RawName in the design before this cell
        /// can be built.
        /// </summary>
        public CyMxS40IossCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyMxS40CompDefIossCell.RawName), name)
        {
        }

        protected CyMxS40IossCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Every signal accessor below goes through this cast, which throws InvalidCastException if
        /// CompDef is another definition type.
        /// </summary>
        public CyMxS40CompDefIossCell MyCompDef
        {
            get { return (CyMxS40CompDefIossCell)CompDef; }
        }



        public CySignal InterruptGpio
        {
            get { return GetSignal(MyCompDef.InterruptGpio); }
            set { SetSignal(value, MyCompDef.InterruptGpio); }
        }
        public CySignal InterruptVdd
        {
            get { return GetSignal(MyCompDef.InterruptVdd); }
            set { SetSignal(value, MyCompDef.InterruptVdd); }
        }
        /// <summary>
        /// Read-only: the per-port bus has a getter but no setter, unlike the two single interrupts
        /// above.
        /// </summary>
        public CySignal InterruptPicu
        {
            get { return GetSignal(MyCompDef.InterruptPicu); }
        }

    }
}
