/*
 * Represents a CPUSS instance as a fixed-function cell whose definition is found by the raw name
 * "CPUSS". Each signal property reads or writes the signal attached to one port of that definition
 * through GetSignal and SetSignal. The fault and cross-trigger interrupt ports are buses, and each
 * numbered property picks a single bit of its bus by index.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    // An instance of the CPUSS
    [Guid("13E5CC51-4DEC-48BF-ACFD-8B78D97C39E3")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    class CyMxS40CpussCell : CyPkFFBCell
    {
        /// <summary>
        /// The literal must match the name the CPUSS definition was registered under in the
        /// design's CompDefMgr.
        /// </summary>
        public CyMxS40CpussCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("CPUSS"), name)
        {
        }

        public CyMxS40CpussCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// The port lookups below rely on this cast, so the cell has to be built on a
        /// CyMxS40CompDefCpussCell.
        /// </summary>
        public CyMxS40CompDefCpussCell MyCompDef
        {
            get { return (CyMxS40CompDefCpussCell)CompDef; }
        }

        /// <summary>
        /// Bit 0 of the FaultInterrupts bus; FaultInterrupt1 uses bit 1 of the same port
        /// definition.
        /// </summary>
        public CySignal FaultInterrupt0
        {
            get { return this.GetSignal(this.MyCompDef.FaultInterrupts, 0); }
            set { this.SetSignal(value, this.MyCompDef.FaultInterrupts, 0); }
        }
        public CySignal FaultInterrupt1
        {
            get { return this.GetSignal(this.MyCompDef.FaultInterrupts, 1); }
            set { this.SetSignal(value, this.MyCompDef.FaultInterrupts, 1); }
        }
        public CySignal FmInterrupt
        {
            get { return this.GetSignal(this.MyCompDef.FmInterrupt); }
            set { this.SetSignal(value, this.MyCompDef.FmInterrupt); }
        }

        /// <summary>
        /// The two CM0 cross-trigger interrupts are bits 0 and 1 of CtiCm0Interrupt; the CM4 pair
        /// below follows the same pattern on CtiCm4Interrupt.
        /// </summary>
        public CySignal CtiCm0Interrupt0
        {
            get { return this.GetSignal(this.MyCompDef.CtiCm0Interrupt, 0); }
            set { this.SetSignal(value, this.MyCompDef.CtiCm0Interrupt, 0); }
        }
        public CySignal CtiCm0Interrupt1
        {
            get { return this.GetSignal(this.MyCompDef.CtiCm0Interrupt, 1); }
            set { this.SetSignal(value, this.MyCompDef.CtiCm0Interrupt, 1); }
        }

        public CySignal CtiCm4Interrupt0
        {
            get { return this.GetSignal(this.MyCompDef.CtiCm4Interrupt, 0); }
            set { this.SetSignal(value, this.MyCompDef.CtiCm4Interrupt, 0); }
        }
        public CySignal CtiCm4Interrupt1
        {
            get { return this.GetSignal(this.MyCompDef.CtiCm4Interrupt, 1); }
            set { this.SetSignal(value, this.MyCompDef.CtiCm4Interrupt, 1); }
        }
        /// <summary>
        /// Whole-port access with no index: TrFault here and FaultOut below are each read and
        /// written as a single signal.
        /// </summary>
        public CySignal FaultTriggers
        {
            get { return this.GetSignal(this.MyCompDef.TrFault); }
            set { this.SetSignal(value, this.MyCompDef.TrFault); }
        }
        public CySignal FaultOut
        {
            get { return this.GetSignal(this.MyCompDef.FaultOut); }
            set { this.SetSignal(value, this.MyCompDef.FaultOut); }
        }
    }
}
