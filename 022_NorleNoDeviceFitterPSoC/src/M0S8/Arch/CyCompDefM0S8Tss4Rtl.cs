/*
 * Declares a serializable component definition for RAW_NAME with twenty-two digital ports: seven
 * inputs and fifteen outputs. The design constructor creates each port with AddPortDef and stores
 * it in a readonly field, while the archiver constructor only passes through to the base class.
 * The outputs fall into detection and phase signals, reject/start pairs for ipq, epq and mcs, a
 * switch signal and two adc signals.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    [CySerializable]
    [System.Runtime.InteropServices.Guid ( "0C4832AF-9D99-479f-B5E2-5670348B2AA6" )]
    [CyTypeMapperAttribute]
    internal class CyCompDefM0S8Tss4Rtl : CyCompDef
    {
        #region Constants

        public const string RAW_NAME = "cy_tsg4_tss_v1_0";

        #endregion

        #region Members

        public readonly CyPortDef ClkSeq;
        public readonly CyPortDef ClkAdc;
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

        #endregion

        #region Constructors

        /// <summary>
        /// Used when the definition is read back from an archive; only base state is restored, and
        /// the port fields stay unassigned.
        /// </summary>
        protected CyCompDefM0S8Tss4Rtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefM0S8Tss4Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            ClkSeq    = this.AddPortDef("clk_seq",   CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            ClkAdc    = this.AddPortDef("clk_adc",   CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            // ExtReject is added before ExtSync, the reverse of the field order, so the order in
            // which ports are added comes from these calls and not from the declarations.
            ExtReject = this.AddPortDef("ext_reject", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            ExtSync   = this.AddPortDef("ext_sync",  CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            TxSync    = this.AddPortDef("tx_sync",   CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            // The port names reject_in and start_in differ from the field names Reject and Start,
            // so code that looks a port up by name must use these strings.
            Reject    = this.AddPortDef("reject_in", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            Start     = this.AddPortDef("start_in", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);

            // These output names carry an lx_ prefix that the fields DetHi and DetLo drop.
            DetHi        = this.AddPortDef("lx_det_hi", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            DetLo        = this.AddPortDef("lx_det_lo", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            RejWindow    = this.AddPortDef("rej_window", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            TxHiLo       = this.AddPortDef("tx_hilo", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            PhaseEnd     = this.AddPortDef("phase_end", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            // PhaseNum is the only port here that uses the longer AddPortDef overload, passing
            // null and 4 where the others pass only the signal type.
            PhaseNum     = this.AddPortDef("phase_num", CyDirection.OUTPUT, null, 4, CySignalType.DIGITAL_SIGNAL);

            IpqReject   = this.AddPortDef("ipq_reject", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            IpqStart    = this.AddPortDef("ipq_start",  CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            EpqReject   = this.AddPortDef("epq_reject", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            EpqStart    = this.AddPortDef("epq_start",  CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            McsReject   = this.AddPortDef("mcs_reject", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            McsStart    = this.AddPortDef("mcs_start",  CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);

            DoSwitch    = this.AddPortDef("do_switch", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);

            AdcStart    = this.AddPortDef("adc_start", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            AdcDone     = this.AddPortDef("adc_done", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
        }

        #endregion
    }
}
