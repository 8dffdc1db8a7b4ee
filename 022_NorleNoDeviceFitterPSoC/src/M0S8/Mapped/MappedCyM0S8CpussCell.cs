/*
 * Pairs a component definition for the "m0s8cpusscell" block with a cell type that wraps instances
 * of it. The definition's constructor declares the DMA and SPCIF interrupt output ports once and
 * keeps them in readonly fields. Each cell then finds that definition through the design's
 * CompDefMgr by RawName. It reads or writes signals by passing those port fields to GetSignal and
 * SetSignal.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(Version = 1)]
    [Guid("0F1C2BA4-FB85-4F2E-B99E-7D013C06FFEF")]
    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    internal class CyM0S8CompDefCpussCell : CyPkFFBCompDef
    {
        // Constructor
		#region Constructor

        public CyM0S8CompDefCpussCell(DralaLix d)
            : base(d, "m0s8cpusscell", CyPkFFBLocation.FFBType.CPUSS)
        {
            // Both interrupts are declared as outputs of signal type PWM. The cell's properties
            // refer to them through these fields, not through the port name strings.
            DmaInterrupt = base.AddPortDef("interrupt_dma", CyDirection.OUT, CySignalType.PWM);
            SpcifInterrupt = base.AddPortDef("interrupt_spcif", CyDirection.OUT, CySignalType.PWM);
        }

        protected CyM0S8CompDefCpussCell(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        // Public
		#region Public

		public const string RawName = "m0s8cpusscell";

        public readonly CyPortDef DmaInterrupt;
		public readonly CyPortDef SpcifInterrupt;

		#endregion
		}

    [Guid("E5F915A2-DAF4-41C5-816C-9970A50BD717")]
    [CySerializable(Version = 1)]
    [NorleNo.Common.Base.CyTypeMapper(CyArchTypes.Device_M0S8)]
    internal class CyM0S8CpussCell : CyPkFFBCell
    {
        /// <summary>
        /// RawName holds the same text as the literal the definition passes to its base
        /// constructor, so the two must be changed together.
        /// </summary>
        public CyM0S8CpussCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate(CyM0S8CompDefCpussCell.RawName), name)
        {
        }

        public CyM0S8CpussCell(CyArchiver ar) : base(ar)
        {
        }

        public CyM0S8CompDefCpussCell MyCompDef
        {
            get
            {
                return (CyM0S8CompDefCpussCell)CompDef;
            }
        }

        public CySignal DmaInterrupt
        {
            get
            {
                return GetSignal(MyCompDef.DmaInterrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.DmaInterrupt);
            }
        }

		public CySignal SpcifInterrupt
        {
            get
            {
                return GetSignal(MyCompDef.SpcifInterrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.SpcifInterrupt);
            }
        }
    }
}
