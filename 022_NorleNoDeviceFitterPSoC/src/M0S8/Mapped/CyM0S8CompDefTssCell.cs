/*
 * Declares the port set of the TSS cell definition: seven regular inputs and seventeen regular
 * outputs, one of them a four-bit bus. The sequencer clock, ADC clock and tx_sync inputs get clock
 * flags right after they are added. CyM0S8TssCell finds this definition by RawName and reads
 * signals through these fields.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("806CF613-B9F9-4273-B1DC-B3CD1919BD79")]
    internal class CyM0S8CompDefTssCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Width of the phase_num output bus; CyM0S8TssCell.SetPhaseNum addresses its bits by index
        /// 0..3.
        /// </summary>
        public const int PHASE_NUM_OUTPUTS = 4;

        /// <summary>
        /// Lookup key used by CyM0S8TssCell's constructor.
        /// </summary>
        public const string RawName = "m0s8tsscell";
        public readonly CyPortDef ClkSeq;
        public readonly CyPortDef ClkAdc;
        /// <summary>
        /// ExtSync and ExtReject are the inputs for which CyM0S8TssCell requests extra analog pin
        /// features.
        /// </summary>
        public readonly CyPortDef ExtSync;
        public readonly CyPortDef ExtReject;
        public readonly CyPortDef TxSync;
        public readonly CyPortDef Reject;
        public readonly CyPortDef Start;
        public readonly CyPortDef DetHi;
        public readonly CyPortDef DetLo;
        public readonly CyPortDef RejWindow;
        public readonly CyPortDef TxHiLo;
        public readonly CyPortDef PhaseEnd;
        public readonly CyPortDef PhaseNum;
        public readonly CyPortDef IpqReject;
        public readonly CyPortDef IpqStart;
        public readonly CyPortDef EpqReject;
        public readonly CyPortDef EpqStart;
        public readonly CyPortDef McsReject;
        public readonly CyPortDef McsStart;
        public readonly CyPortDef DoSwitch;
        public readonly CyPortDef AdcStart;
        public readonly CyPortDef AdcDone;
        public readonly CyPortDef Irq;
        public readonly CyPortDef CmpOut;

        /// <summary>
        /// Used when loading from an archive; it adds no ports itself.
        /// </summary>
        protected CyM0S8CompDefTssCell(CyArchiver ar) : base(ar) { }

        public CyM0S8CompDefTssCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.TSS)
        {
            // Inputs

            ClkSeq = AddPortDef("clk_seq", CyDirection.Input, CySignalType.Regular);
            // Both the sequencer and ADC clock inputs are flagged SweepClock on the port
            // definition, so the flag holds for every cell built from it.
            ClkSeq.ClockFlags = PortDefClockFlags.SweepClock;
            ClkAdc = AddPortDef("clk_adc", CyDirection.Input, CySignalType.Regular);
            ClkAdc.ClockFlags = PortDefClockFlags.SweepClock;
            ExtReject = AddPortDef("ext_reject", CyDirection.Input, CySignalType.Regular);
            ExtSync = AddPortDef("ext_sync", CyDirection.Input, CySignalType.Regular);
            TxSync = AddPortDef("tx_sync", CyDirection.Input, CySignalType.Regular);
            // tx_sync gets its own TxSync flag rather than SweepClock.
            TxSync.ClockFlags = PortDefClockFlags.TxSync;
            // The Reject and Start fields map to ports named reject_in and start_in, so refer to
            // them through the fields.
            Reject = AddPortDef("reject_in", CyDirection.Input, CySignalType.Regular);
            Start = AddPortDef("start_in", CyDirection.Input, CySignalType.Regular);

            // Outputs

            DetHi = AddPortDef("lx_det_hi", CyDirection.Output, CySignalType.Regular);
            DetLo = AddPortDef("lx_det_lo", CyDirection.Output, CySignalType.Regular);
            RejWindow = AddPortDef("rej_window", CyDirection.Output, CySignalType.Regular);
            TxHiLo = AddPortDef("tx_hilo", CyDirection.Output, CySignalType.Regular);
            PhaseEnd = AddPortDef("phase_end", CyDirection.Output, CySignalType.Regular);
            // Uses the overload that takes a width, here PHASE_NUM_OUTPUTS, making this the only
            // multi-bit port.
            PhaseNum = AddPortDef("phase_num", CyDirection.Output, null, PHASE_NUM_OUTPUTS, CySignalType.Regular);
            IpqReject = AddPortDef("ipq_reject", CyDirection.Output, CySignalType.Regular);
            IpqStart = AddPortDef("ipq_start", CyDirection.Output, CySignalType.Regular);
            EpqReject = AddPortDef("epq_reject", CyDirection.Output, CySignalType.Regular);
            EpqStart = AddPortDef("epq_start", CyDirection.Output, CySignalType.Regular);
            McsReject = AddPortDef("mcs_reject", CyDirection.Output, CySignalType.Regular);
            McsStart = AddPortDef("mcs_start", CyDirection.Output, CySignalType.Regular);
            DoSwitch = AddPortDef("do_switch", CyDirection.Output, CySignalType.Regular);
            AdcStart = AddPortDef("adc_start", CyDirection.Output, CySignalType.Regular);
            AdcDone = AddPortDef("adc_done", CyDirection.Output, CySignalType.Regular);
            Irq = AddPortDef("irq", CyDirection.Output, CySignalType.Regular);
            CmpOut = AddPortDef("cmpout", CyDirection.Output, CySignalType.Regular);
        }
    }
}
