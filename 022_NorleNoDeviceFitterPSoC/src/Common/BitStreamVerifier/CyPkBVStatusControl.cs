/*
 * Decodes the control and status configuration words of one block from a bitstream section and
 * checks them against the status and control cells carried by the mapped design. ProcessBitstream
 * must run first, because it stores the status and control objects and the decoded mode fields
 * that every later check reads. MapJacks then binds the sixteen jacks to the jacks owned by the
 * status and control, after which PropagateSignals and VerifySignals walk those jacks.
 * VerifyConfig and VerifyClockReset compare cell types, mode bits, counter routing, clock, clock
 * enable and resets with the decoded bits. They write mismatches to the log and return Ok; only
 * the jack walks return a failing CyErr.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVStatusControl : CyPkBVChipResource
    {
        /// <summary>
        /// Four input jacks. MapJacks binds them to the status's owned jacks 0 to 3, and
        /// GetRouteLDSignal picks the counter load source among them by m_cnt_ld_sel.
        /// </summary>
        private CyPkBVJack[] m_ijacks;
        /// <summary>
        /// Four bidirectional jacks, bound to the status's owned jacks 4 to 7. GetRouteENSignal
        /// picks the routed counter enable among them, and PropagateSignals drives all of them in
        /// sync mode or only jack 3 in int mode.
        /// </summary>
        private CyPkBVJack[] m_bijacks;
        /// <summary>
        /// Eight output jacks, bound in order to the control's owned jacks 0 to 7. In counter mode
        /// VerifyCount7Perm expects count bits 0 to 6 on jacks 0 to 6 and the TC signal on jack 7.
        /// </summary>
        private CyPkBVJack[] m_ojacks;
        /// <summary>
        /// Passed to every jack as its owner in place of this object.
        /// </summary>
        private CyPkBVChipResource m_owner;

        /// <summary>
        /// Raw control mode words. Bit n of m_ctl_md1 and bit n of m_ctl_md0 together give the sync
        /// mode of physical control bit n.
        /// </summary>
        private byte m_ctl_md0;
        private byte m_ctl_md1;
        /// <summary>
        /// Status mode-select word. Bit n is compared with the mode select of the logical status
        /// bit mapped to physical bit n. When it is zero, IsVerifyClock may skip the clock check.
        /// </summary>
        private byte m_stat_md;
        /// <summary>
        /// Read from the word at offset + 4 with GetBits(ctl, 0, 1). FindControlMode maps 0 to 3
        /// onto the control modes and any other value to Unknown.
        /// </summary>
        private byte m_sc_out_ctl;
        /// <summary>
        /// Bits 2, 3 and 4 of the word at offset + 4. The two mode flags decide which bidirectional
        /// jacks PropagateSignals drives and whether GetRouteENSignal returns a jack signal.
        /// m_sc_ext_res is compared with the control cell's ExtRes.
        /// </summary>
        private bool m_sc_int_md;
        private bool m_sc_sync_md;
        private bool m_sc_ext_res;
        /// <summary>
        /// Bits 5 and 4 of the word at offset + 5. Each must equal the count7 cell's routed-enable
        /// or routed-load flag.
        /// </summary>
        private bool m_route_en;
        private bool m_route_ld;
        /// <summary>
        /// Selectors from the word at offset + 5. The enable selector (GetBits 2, 3) indexes
        /// m_bijacks, and the load selector (GetBits 0, 1) indexes m_ijacks.
        /// </summary>
        private byte m_cnt_en_sel;
        private byte m_cnt_ld_sel;
        /// <summary>
        /// Bit 6 of the word at offset + 5, compared with the count7 cell's AlternateMode.
        /// </summary>
        private bool m_alt_cnt;

        /// <summary>
        /// Assigned from the UDB on each ProcessBitstream call and null before it, so every
        /// verification and clock lookup needs that call first.
        /// </summary>
        private CyPkStatus m_status;
        private CyPkControl m_control;

        /// <summary>
        /// FindControlMode decodes this from m_sc_out_ctl. FindExpectedControlMode derives it from
        /// the carried cell's exact type, and a mismatch between the two is logged.
        /// </summary>
        private enum CyPkBVControlMode
        {
            Control,
            ParallelOut,
            Counter,
            Reserved,
            Unknown
        }

        /// <summary>
        /// ProcessBitstream sets Status and SetPIMode switches to ParallelIn.
        /// FindExpectedStatusMode derives the expected value from the cell type; an expected
        /// Counter makes VerifyStatusConfiguration skip the status checks.
        /// </summary>
        private enum CyPkBVStatusMode
        {
            Status,
            ParallelIn,
            Counter,
            Unknown
        }

        /// <summary>
        /// Cast directly from a two-bit number, with the high bit from m_ctl_md1 and the low bit
        /// from m_ctl_md0. The declaration order therefore fixes the decoding: 0 Bus, 1 Sync, 2
        /// Reserved, 3 Pulse. Reordering the members changes every decoded mode.
        /// </summary>
        private enum CyPkBVControlSyncMode
        {
            Bus,
            Sync,
            Reserved,
            Pulse
        }

        private CyPkBVControlMode m_ctrlMode;
        private CyPkBVStatusMode m_statMode;

        /// <summary>
        /// Eight entries, one per physical control bit, filled by ProcessBitstream. IsVerifyClock
        /// scans them for Sync or Pulse.
        /// </summary>
        private CyPkBVControlSyncMode[] m_ctrlSyncMode;

        /// <summary>
        /// Creates 4 input, 8 output and 4 bidirectional jacks named from m_name, with m_owner as
        /// their owner. They stay unbound until MapJacks assigns their Jack.
        /// </summary>
        public CyPkBVStatusControl(CyPkBVChipResource owner, CyPkSCLocation location, string name, CyPkBVLog log)
            :base(location, name, log)
        {
            this.m_owner = owner;

            this.m_ijacks = new CyPkBVJack[4];
            CyPkBVJack.ConstructJacks(m_ijacks, this.m_owner, m_name, 
                CyDirection.INPUT, log);

            this.m_ojacks = new CyPkBVJack[8];
            CyPkBVJack.ConstructJacks(m_ojacks, this.m_owner, m_name, 
                CyDirection.OUTPUT, log);

            this.m_bijacks = new CyPkBVJack[4];
            CyPkBVJack.ConstructJacks(m_bijacks, this.m_owner, m_name, 
                CyDirection.BIDIRECTIONAL, log);

            this.m_isJackOwner = true;
        }

        /// <summary>
        /// Reads six consecutive words from offset and returns offset + 6, so the caller can decode
        /// the next resource there; err is always Ok. Word order is the two control mode words, the
        /// status mode word, a word read and dropped, then two bit-field words.
        /// </summary>
        public int ProcessBitstream(CyConfigBitsSection section, int offset, CyPkUdb udb, 
            out CyErr err)
        {
            err = CyErr.Ok;
            m_status = udb.Status;
            m_control = udb.Control;

            int index = offset;
            this.m_ctl_md0 = (byte)section.GetWord(index++);
            this.m_ctl_md1 = (byte)section.GetWord(index++);

            // Example: m_ctl_md0 = 0x05 and m_ctl_md1 = 0x04 give bit 0 as hi 0, lo 1 = 1 (Sync),
            // bit 1 as 0 (Bus) and bit 2 as hi 1, lo 1 = 3 (Pulse).
            this.m_ctrlSyncMode = new CyPkBVControlSyncMode[8];
            for(int i=0; i<m_ctrlSyncMode.Length; i++)
            {
                byte hi = (byte)((m_ctl_md1 >> i) & 1);
                byte lo = (byte)((this.m_ctl_md0 >> i) & 1);

                m_ctrlSyncMode[i] = (CyPkBVControlSyncMode)((hi << 1) | lo);
            }

            this.m_stat_md = (byte)section.GetWord(index++);

            // The value read first is overwritten at once, so the word at offset + 3 only advances
            // index. The word at offset + 4 supplies the fields below.
            byte ctl = (byte)section.GetWord(index++);
            ctl = (byte)section.GetWord(index++);
            this.m_sc_out_ctl = (byte)CyPkBVBitUtility.GetBits(ctl, 0, 1);
            this.m_sc_int_md = CyPkBVBitUtility.GetBit(ctl, 2);
            this.m_sc_sync_md = CyPkBVBitUtility.GetBit(ctl, 3);
            this.m_sc_ext_res = CyPkBVBitUtility.GetBit(ctl, 4);

            // The word at offset + 5 holds the counter selectors and the route and alternate-count
            // flags.
            ctl = (byte)section.GetWord(index++);
            this.m_cnt_ld_sel = (byte)CyPkBVBitUtility.GetBits(ctl, 0, 1);
            this.m_cnt_en_sel = (byte)CyPkBVBitUtility.GetBits(ctl, 2, 3);
            this.m_route_ld = CyPkBVBitUtility.GetBit(ctl, 4);
            this.m_route_en = CyPkBVBitUtility.GetBit(ctl, 5);
            this.m_alt_cnt = CyPkBVBitUtility.GetBit(ctl, 6);

            this.m_ctrlMode = FindControlMode();
            // Each decode resets the status mode to Status, so SetPIMode must be called after
            // ProcessBitstream for a parallel-in setting to hold.
            this.m_statMode = CyPkBVStatusMode.Status;

            // The recorded range runs from offset to index, which here is offset + 6.
            this.BitSection.Bits = section;
            this.BitSection.StartOffset = offset;
            this.BitSection.EndOffset = index;

            return index;
        }

        /// <summary>
        /// The only shown way the status mode becomes ParallelIn. VerifyStatusConfiguration then
        /// expects a parallel-in cell, and IsVerifyClock no longer treats the status as being in
        /// Status mode.
        /// </summary>
        internal void SetPIMode()
        {
            m_statMode = CyPkBVStatusMode.ParallelIn;
        }

        /// <summary>
        /// Example: an output control value of 2 gives Counter. The clock, enable and reset lookups
        /// then use the count7 cell, and the control reset is checked even without alternate reset.
        /// </summary>
        private CyPkBVControlMode FindControlMode()
        {
            switch (m_sc_out_ctl)
            {
                case 0:
                    return CyPkBVControlMode.Control;
                case 1:
                    return CyPkBVControlMode.ParallelOut;
                case 2:
                    return CyPkBVControlMode.Counter;
                case 3:
                    return CyPkBVControlMode.Reserved;
                default:
                    return CyPkBVControlMode.Unknown;
            }
        }

        public CyPkBVJack[] InputJacks
        {
            get { return m_ijacks; }
        }

        public CyPkBVJack[] OutputJacks
        {
            get { return m_ojacks; }
        }

        public CyPkBVJack[] BiJacks
        {
            get { return m_bijacks; }
        }

        /// <summary>
        /// Propagates through all eight output jacks first. It then covers all four bidirectional
        /// jacks in sync mode, only jack 3 when just int mode is set, and none otherwise. Returns
        /// the first error at once, and needs MapJacks to have run.
        /// </summary>
        public CyErr PropagateSignals()
        {
            CyErr err = CyErr.Ok;

            foreach (CyPkBVJack jack in m_ojacks)
            {
                err = jack.PropagateSignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            if (m_sc_sync_md)
            {
                foreach (CyPkBVJack jack in m_bijacks)
                {
                    err = jack.PropagateSignal();
                    if (err.IsNotOk)
                    {
                        return err;
                    }
                }
            }
            else if (m_sc_int_md)
            {
                err = m_bijacks[3].PropagateSignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            return err;
        }


        /// <summary>
        /// Checks control before status, each only when that side carries a cell. The shown
        /// verifiers log mismatches and return Ok, so the early returns only pass on a failing
        /// CyErr.
        /// </summary>
        private CyErr VerifyConfiguration()
        {
            
            CyErr err = CyErr.Ok;

            if (m_control.IsCarryingCell)
            {
                err = VerifyControlConfiguration();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            if (m_status.IsCarryingCell)
            {
                err = VerifyStatusConfiguration();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            return err;
        }

        /// <summary>
        /// Skipped when the carried cell is a count7 status cell. In Status mode the cell must be a
        /// status or status-I cell, and in ParallelIn mode a parallel-in cell. Any other mode falls
        /// through with Ok.
        /// </summary>
        private CyErr VerifyStatusConfiguration()
        {
            CyErr err = CyErr.Ok;
            CyPkBVStatusMode expectedStatusMode = FindExpectedStatusMode(m_status);
            if (expectedStatusMode != CyPkBVStatusMode.Counter)
            {
                switch (m_statMode)
                {
                    case CyPkBVStatusMode.ParallelIn:
                        err = VerifyParllelInConfig();
                        break;
                    case CyPkBVStatusMode.Status:
                        err = VerifyStatusConfig();
                        break;
                }
            }
            return err;
        }


        /// <summary>
        /// Dispatches on the decoded output control. Unknown, from a value outside 0 to 3, is not
        /// checked.
        /// </summary>
        private CyErr VerifyControlConfiguration()
        {
            switch (m_ctrlMode)
            {
                case CyPkBVControlMode.Control:
                    return VerifyControlConfig();
                case CyPkBVControlMode.Counter:
                    return VerifyCounterConfig();
                case CyPkBVControlMode.ParallelOut:
                    return VerifyParallelOutConfig();
                case CyPkBVControlMode.Reserved:
                    return VerifyReservedConfig();
                default:
                    return CyErr.Ok;
            }
        }




        /// <summary>
        /// Any carried control cell is a mismatch in reserved mode, so the error is always logged
        /// when reached through VerifyConfiguration.
        /// </summary>
        private CyErr VerifyReservedConfig()
        {
            if (m_control.IsCarryingCell)
            {
                ControlModeMismatchError(m_control);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// The status cell must be a parallel-in cell; any other type is logged as a mode mismatch.
        /// </summary>
        private CyErr VerifyParllelInConfig()
        {
            CyPkStatusPICell cell = m_status.CarriedAsCell as CyPkStatusPICell;
            if (cell == null)
            {
                this.StatusModeMismatchError(m_status);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// The control cell must be a parallel-out cell; any other type is logged as a mode
        /// mismatch.
        /// </summary>
        private CyErr VerifyParallelOutConfig()
        {
            CyPkControlPOCell cell = m_control.CarriedAsCell as CyPkControlPOCell;
            if (cell == null)
            {
                this.ControlModeMismatchError(m_control);
            }
            return CyErr.Ok;
        }


        /// <summary>
        /// Logs the expected mode beside the decoded mode using the ModeMismatch format. The
        /// message names m_status rather than statBox, so callers pass m_status.
        /// </summary>
        private void StatusModeMismatchError(CyBox statBox)
        {
            CyPkBVStatusMode expected = FindExpectedStatusMode(statBox);
            CyPkBVStatusMode found = this.m_statMode;

            string error = String.Format(CyPkBVResource.ModeMismatch,expected,
                found, m_status.Name);
            this.Log.WriteError(error);
        }

        private void ControlModeMismatchError(CyBox ctrlBox)
        {
            
            CyPkBVControlMode expected = FindExpectedControlMode(ctrlBox);
            CyPkBVControlMode found = this.m_ctrlMode;

            string error = String.Format(CyPkBVResource.ModeMismatch,expected,
                found, m_control.Name);
            this.Log.WriteError(error);
        }


        /// <summary>
        /// Compares exact runtime types, so a subclass of any listed cell type maps to Unknown.
        /// Status and status-I cells both mean Status mode.
        /// </summary>
        private static CyPkBVStatusMode FindExpectedStatusMode(CyBox statBox)
        {
            CyPkBVStatusMode expected = CyPkBVStatusMode.Unknown;
            CyCell cell = statBox.CarriedAsCell;
            Type type = cell.GetType();
            if (type == typeof(CyPkStatusPICell))
            {
                expected = CyPkBVStatusMode.ParallelIn;
            }
            else if (type == typeof(CyPkStatusCell) ||
                type == typeof(CyPkStatusICell))
            {
                expected = CyPkBVStatusMode.Status;
            }
            else if (type == typeof(CyPkStatusCount7Cell))
            {
                expected = CyPkBVStatusMode.Counter;
            }
            else
            {
                expected = CyPkBVStatusMode.Unknown;
            }
            return expected;
        }

        /// <summary>
        /// Exact type match as well: parallel-out gives ParallelOut, a control cell gives Control,
        /// count7 gives Counter, and anything else gives Unknown.
        /// </summary>
        private static CyPkBVControlMode FindExpectedControlMode(CyBox ctrlBox)
        {
            CyPkBVControlMode expected = CyPkBVControlMode.Unknown;
            CyCell cell = ctrlBox.CarriedAsCell;
            Type type = cell.GetType();
            if (type == typeof(CyPkControlPOCell))
            {
                expected = CyPkBVControlMode.ParallelOut;
            }
            else if (type == typeof(CyPkControlCell))
            {
                expected = CyPkBVControlMode.Control;
            }
            else if (type == typeof(CyPkCount7Cell))
            {
                expected = CyPkBVControlMode.Counter;
            }
            else
            {
                expected = CyPkBVControlMode.Unknown;
            }
            return expected;
        }


        /// <summary>
        /// Accepts only a count7 cell. For it, the routed enable, routed load, eight output signals
        /// and alternate count flag are each checked and logged separately, so one mismatch does
        /// not hide the others.
        /// </summary>
        private CyErr VerifyCounterConfig()
        {
            CyPkCount7Cell cell = m_control.CarriedAsCell as CyPkCount7Cell;
            if (cell == null)
            {
                this.ControlModeMismatchError(m_control);
            }
            else
            {
                CyPkCompDefCount7Cell c7CompDef = cell.CompDef as CyPkCompDefCount7Cell;
                this.VerifyRouteEN(cell,c7CompDef);
                this.VerifyRouteLD(cell,c7CompDef);
                this.VerifyCount7Perm(cell);
                this.VerifyAltCnt(cell);
            }

            return CyErr.Ok;
        }




        private void VerifyAltCnt(CyPkCount7Cell c7cell)
        {
            this.Log.CheckBoolMismatch(c7cell.AlternateMode,
                m_alt_cnt, "ALT_CNT", m_control.Name);
        }

        /// <summary>
        /// Output jacks 0 to 6 must carry count bits 0 to 6. The loop leaves i at 7, so jack 7 must
        /// then carry the cell's TC signal. Reads Jack.Signal, so the output jacks must already be
        /// bound by MapJacks.
        /// </summary>
        private void VerifyCount7Perm(CyPkCount7Cell c7cell)
        {
            CySignal expected = null;
            CySignal found = null;
            int i;
            for(i=0; i<7; i++)
            {
                expected = c7cell.GetCount(i);
                found = this.OutputJacks[i].Jack.Signal;
                Log.CheckSignalMismatch(expected, 
                    found, OutputJacks[i].Name, m_control.Name);
            }
            expected = c7cell.TC;
            found = this.OutputJacks[i].Jack.Signal;
            Log.CheckSignalMismatch(expected, found,
                OutputJacks[i].Name, m_control.Name);
        }


        /// <summary>
        /// A differing route-load flag is logged and the signal is not compared. When both flags
        /// say routed, the input jack picked by m_cnt_ld_sel is compared with the cell's Load
        /// signal; when both are false nothing more is checked.
        /// </summary>
        private void VerifyRouteLD(CyPkCount7Cell c7cell, CyPkCompDefCount7Cell c7CompDef)
        {
            if (m_route_ld != c7cell.HasRoutedLoad)
            {
                Log.WriteBoolMismatch(c7cell.HasRoutedLoad, m_route_ld, "ROUTE LD", 
                    m_control.Name);
            }
            else
            {
                if (m_route_ld)
                {
                    // check signal
                    CySignal expected = GetRouteLDSignal();
                    CySignal found = c7cell.Load;
                    Log.CheckSignalMismatch(found, expected, c7CompDef.Load.Name,
                        m_control.Name);
                }
            }
        }

        /// <summary>
        /// Same pattern for enable. A flag mismatch is logged alone, and when both flags are set
        /// the cell's Enable is compared with the signal from GetRouteENSignal.
        /// </summary>
        private void VerifyRouteEN(CyPkCount7Cell c7cell, CyPkCompDefCount7Cell c7CompDef)
        {
            if (m_route_en != c7cell.HasRoutedEnable)
            {
                Log.WriteBoolMismatch(c7cell.HasRoutedEnable, m_route_en, "ROUTE EN",
                    m_control.Name);
            }
            else
            {
                if (m_route_en)
                {
                    // check signal
                    CySignal expected = this.GetRouteENSignal();
                    CySignal found = c7cell.Enable;
                    Log.CheckSignalMismatch(found, expected, c7CompDef.Enable.Name,
                        m_control.Name);
                }
            }
        }

        /// <summary>
        /// Returns null when sync or int mode is set, the modes in which PropagateSignals drives
        /// bidirectional jacks. Otherwise m_cnt_en_sel picks one of the four bidirectional jacks.
        /// </summary>
        private CySignal GetRouteENSignal()
        {
            if (m_sc_sync_md || m_sc_int_md)
            {
                return null;
            }
            return m_bijacks[m_cnt_en_sel].Jack.Signal;
        }

        private CySignal GetRouteLDSignal()
        {
            return m_ijacks[m_cnt_ld_sel].Jack.Signal;
        }


        /// <summary>
        /// Accepts a status cell or a status-I cell and checks the ModeSelect array of whichever
        /// cast succeeded. Any other type is logged as a mode mismatch.
        /// </summary>
        private CyErr VerifyStatusConfig()
        {
            CyPkStatusCell statCell = m_status.CarriedAsCell as CyPkStatusCell;
            CyPkStatusICell clkCell = m_status.CarriedAsCell as CyPkStatusICell;
            if (statCell == null && clkCell == null)
            {
                this.StatusModeMismatchError(m_status);
            }
            else
            {
                bool[] mdSelect = statCell != null ? statCell.ModeSelect : clkCell.ModeSelect;
                this.VerifyStatMD(mdSelect);
            }
            return CyErr.Ok;
        }

        private CyErr VerifyControlConfig()
        {
            CyPkControlCell cell = m_control.CarriedAsCell as CyPkControlCell;
            if (cell == null)
            {
                this.ControlModeMismatchError(m_control);
            }
            else
            {
                // Bits with no signal, or with a physical index of -1, are skipped. Example: if
                // logical bit 2 maps to physical 5 and m_ctl_md0 is 0x20, expectedMd0 is true, so
                // cell.Mode0[2] must be true.
                IList<int> l2p = m_control.LogicalToPhysicalMapping();
                for (int i=0; i < 8; i++)
                {
                    CySignal sig = cell.GetControl(i);
                    if (sig != null)
                    {
                        int phys = l2p[i];
                        if (phys != -1)
                        {
                            // The shift binds tighter than the mask, so this tests (m_ctl_md0 >>
                            // phys) & 1.
                            bool expectedMd0 = (m_ctl_md0 >> phys & 1) != 0;
                            bool expectedMd1 = (m_ctl_md1 >> phys & 1) != 0;
                            Log.CheckBoolMismatch(cell.Mode0[i],
                                expectedMd0, "CTL_MD0[" + i + "]", m_control.Name);
                            Log.CheckBoolMismatch(cell.Mode1[i],
                                expectedMd1, "CTL_MD1[" + i + "]", m_control.Name);
                        }
                    }
                }

                Log.CheckBoolMismatch(cell.ExtRes, m_sc_ext_res, "SC_EXT_RES",
                    m_control.Name);
            }
            return CyErr.Ok;
        }



        /// <summary>
        /// Iterates over the cell's mode-select entries and indexes the mapping by logical bit, so
        /// the mapping needs at least that many entries. Example: md_select[1] true with l2p[1] = 3
        /// passes only when bit 3 of m_stat_md is set.
        /// </summary>
        private void VerifyStatMD(bool[] md_select)
        {
            IList<int> l2p = m_status.LogicalToPhysicalMapping();
            for (int i=0; i < md_select.Length; i++)
            {
                int phys = l2p[i];
                if (phys != -1)
                {
                    bool found = CyPkBVBitUtility.GetBit(m_stat_md, phys);
                    string msg = String.Format(CyPkBVResource.StatMD, phys);
                    Log.CheckBoolMismatch(md_select[i], found, msg, m_status.Name);
                }
            }
        }




        /// <summary>
        /// Public entry for the configuration check. It returns Ok at once when neither status nor
        /// control carries a cell.
        /// </summary>
        public CyErr VerifyConfig()
        {

            if (!m_status.IsCarryingCell && !m_control.IsCarryingCell)
            {
                return CyErr.Ok;
            }

            return this.VerifyConfiguration();
        }


        /// <summary>
        /// Verifies the output jacks, then the input jacks, then the bidirectional jacks. Returns
        /// the first failure without checking the rest.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            foreach (CyPkBVJack jack in m_ojacks)
            {
                err = jack.VerifySignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            foreach (CyPkBVJack jack in m_ijacks)
            {
                err = jack.VerifySignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            foreach (CyPkBVJack jack in m_bijacks)
            {
                err = jack.VerifySignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            return err;
        }

        /// <summary>
        /// i keeps counting after the first loop, so the status's owned jacks 0 to 3 go to the
        /// input jacks and 4 to 7 go to the bidirectional jacks. The control's jacks 0 to 7 go to
        /// the outputs in order. Must run before any method that reads Jack.
        /// </summary>
        public void MapJacks(CyPkStatus status, CyPkControl control)
        {
            int i = 0;
            for (; i < 4; i++)
            {
                this.m_ijacks[i].Jack = status.GetOwnedJackAt(i);
            }
            for (int j = 0; j < 4; j++)
            {
                this.m_bijacks[j].Jack = status.GetOwnedJackAt(i);
                i++;
            }
            for (int j = 0; j < 8; j++)
            {
                this.m_ojacks[j].Jack = control.GetOwnedJackAt(j);
            }
        }

        /// <summary>
        /// First logs an error when a firmware reset is requested without alternate reset. Then, if
        /// either side carries a cell and IsVerifyClock agrees, it checks clock, clock enable and
        /// both resets through a CyPkBVClockResetVerifier. Mismatches go to the log, and err stays
        /// Ok.
        /// </summary>
        internal CyErr VerifyClockReset(CyPkBVClockReset clkRst, CyPkBVClockOptions clkopt)
        {
            CyErr err = CyErr.Ok;

            if (!clkRst.AltRes && clkopt.FRes)
            {
                string msg = String.Format(CyPkBVResource.FirmWareReset);
                this.Log.WriteError(msg);
            }

            if (m_status.IsCarryingCell || m_control.IsCarryingCell)
            {
                CyPkBVClockResetVerifier verifier =
                    new CyPkBVClockResetVerifier(clkRst, this.Name, this.Log);
                bool extClkUsed, routedClkUsed;
                CyPolarity polarity;
                CySignal clkSig = this.GetClockSignal(out polarity, out extClkUsed, out routedClkUsed);
                if (this.IsVerifyClock())
                {
                    verifier.VerifyClock(clkopt, clkSig, polarity);

                    CySignal clkEnSignal;
                    CyPolarity clkEnPolarity;
                    // With a routed clock that is not the external clock, the clock signal and its
                    // polarity are themselves checked as the route enable.
                    if (extClkUsed == false && routedClkUsed == true)
                    {
                        clkEnSignal = clkSig;
                        clkEnPolarity = polarity;
                    }
                    else
                    {
                        clkEnSignal = this.GetClockEnableSignal(out clkEnPolarity);
                    }
                    verifier.VerifyRouteEnable(clkopt, clkEnSignal, clkEnPolarity);


                    CyPolarity statResPolarity;
                    CySignal statRes = GetStatusReset(out statResPolarity);
                    // A reset counts as inactive when absent or tied to a constant at its inactive
                    // level, which is tested as IsZero XOR negative polarity. Example: constant
                    // zero with POS gives true ^ false, inactive. Constant zero with NEG gives
                    // true ^ true = false, an asserted active-low reset.
                    bool statResInactive = statRes == null ||
                        (statRes.IsConstant && (statRes.IsZero ^ (statResPolarity == CyPolarity.NEG)));
                    // With alternate reset, EN_RES_STAT must match whether a status reset is
                    // active, and the reset polarity is verified only when that bit is set.
                    // Without alternate reset, any active status reset is logged as unavailable.
                    if (clkRst.AltRes)
                    {
                        this.Log.CheckBoolMismatch(!statResInactive, clkRst.ResStat,
                            "EN_RES_STAT", m_status.Name);

                        if (clkRst.ResStat)
                        {
                            verifier.VerifyReset(clkopt, statRes, statResPolarity, 
                                "SC_RES_POL", m_status.Name);
                        }
                    }
                    else if (!statResInactive)
                    {
                        this.Log.WriteError(CyPkBVResource.UDBResetNotAvailable, statRes.Name, 
                            m_status.Name);
                    }
                    

                    CyPolarity ctrlResPolarity;
                    CySignal ctrlRes = GetControlReset(out ctrlResPolarity);
                    bool ctrlResInactive = ctrlRes == null ||
                        (ctrlRes.IsConstant && (ctrlRes.IsZero ^ (ctrlResPolarity == CyPolarity.NEG)));
                    // A control reset is allowed with alternate reset or in counter mode, and the
                    // field names in the messages follow which of the two applies. Otherwise an
                    // active control reset is logged as unavailable.
                    if (clkRst.AltRes || m_ctrlMode == CyPkBVControlMode.Counter)
                    {
                        string name = clkRst.AltRes ? "EN_RES_CNTCTL" : "EN_RES_CNT";
                        this.Log.CheckBoolMismatch(!ctrlResInactive, clkRst.ResCnt,
                            name, m_control.Name);

                        string polFld = clkRst.AltRes ? "SC_RES_POL" : "RES_POL";
                        if (clkRst.ResCnt)
                        {
                            verifier.VerifyReset(clkopt, ctrlRes, ctrlResPolarity, 
                                polFld, m_control.Name);
                        }
                    }
                    else if (!ctrlResInactive)
                    {
                        this.Log.WriteError(CyPkBVResource.UDBResetNotAvailable, ctrlRes.Name, 
                            m_control.Name);
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// verify starts true only in Control mode, with SC_EXT_RES set or any control bit in Sync
        /// or Pulse. The result is forced true when either mode is Counter, or when the status is
        /// in Status mode with m_stat_md non-zero. Example: ParallelOut control, Status mode and
        /// m_stat_md 0 gives false; m_stat_md 0x04 gives true.
        /// </summary>
        private bool IsVerifyClock()
        {
            bool verify = false;
            if (m_ctrlMode == CyPkBVControlMode.Control)
            {
                if (this.m_sc_ext_res)
                {
                    verify = true;
                }
                else
                {
                    for (int i = 0; i < m_ctrlSyncMode.Length; i++)
                    {
                        if (m_ctrlSyncMode[i] == CyPkBVControlSyncMode.Pulse ||
                            m_ctrlSyncMode[i] == CyPkBVControlSyncMode.Sync)
                        {
                            verify = true;
                            break;
                        }
                    }
                }
            }

            if ((m_statMode != CyPkBVStatusMode.Status) || 
                m_stat_md == 0)
            {
                if (m_statMode != CyPkBVStatusMode.Counter &&
                    m_ctrlMode != CyPkBVControlMode.Counter)
                {
                    return verify;
                }
            }
            return true;
        }
        

        /// <summary>
        /// Counter mode takes the clock from the count7 control cell; every other mode searches the
        /// status side and then the control cell. The out flags tell VerifyClockReset whether the
        /// found clock is external or routed.
        /// </summary>
        private CySignal GetClockSignal(out CyPolarity polarity, out bool extClkUsed, 
            out bool routedClockUsed)
        {
            polarity = CyPolarity.POS;
            extClkUsed = false;
            routedClockUsed = false;
            if (m_ctrlMode == CyPkBVControlMode.Counter)
            {
                return GetCounterClock(out polarity, out extClkUsed, out routedClockUsed);
            }

            return this.GetStatusControlClock(out polarity, out extClkUsed, out routedClockUsed);
        }

        /// <summary>
        /// Returns null when the control carries no count7 cell. Otherwise it returns the cell's
        /// clock, polarity and flags, even when that clock is null.
        /// </summary>
        private CySignal GetCounterClock(out CyPolarity polarity, out bool extClkUsed,
            out bool routedClockUsed)
        {
            polarity = CyPolarity.POS;
            extClkUsed = false;
            routedClockUsed = false;
            if (m_control.IsCarryingCell)
            {
                CyPkCount7Cell c7 = m_control.CarriedAsCell as CyPkCount7Cell;
                if (c7 != null)
                {
                    CySignal clkSig = c7.GetClock(out polarity);
                    extClkUsed = c7.ExtClkUsed;
                    routedClockUsed = c7.RoutedClockUsed;
                    return clkSig;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches in order: status cell, status-I cell, each sync cell of a carried sync block,
        /// then the control cell. The first non-null clock wins, and its cell supplies the flags.
        /// polarity may still hold a value set by an earlier GetClock call that returned null.
        /// </summary>
        private CySignal GetStatusControlClock(out CyPolarity polarity, out bool extClkUsed,
            out bool routedClockUsed)
        {
            polarity = CyPolarity.POS;
            extClkUsed = false;
            routedClockUsed = false;
            CySignal clkSig = null;
            // trace through status cell and syn block
            if (m_status.IsCarryingCell)
            {
                CyPkStatusCell statCell = m_status.CarriedAsCell as CyPkStatusCell;
                CyPkStatusICell icell = m_status.CarriedAsCell as CyPkStatusICell;
                // The sync block is taken from Carrying rather than CarriedAsCell and iterated as
                // a collection of mapped objects.
                CyPkSyncBlock sync = m_status.Carrying as CyPkSyncBlock;
                if (statCell != null)
                {
                    clkSig = statCell.GetClock(out polarity);
                    if (clkSig != null)
                    {
                        extClkUsed = statCell.ExtClkUsed;
                        routedClockUsed = statCell.RoutedClockUsed;
                        return clkSig;
                    }
                }
                if (icell != null)
                {
                    clkSig = icell.GetClock(out polarity);
                    if (clkSig != null)
                    {
                        extClkUsed = icell.ExtClkUsed;
                        routedClockUsed = icell.RoutedClockUsed;
                        return clkSig;
                    }
                }
                if (sync != null)
                {
                    foreach (CyLogObject mapped in sync)
                    {
                        CyPkSyncCell cell = mapped as CyPkSyncCell;
                        if (cell != null)
                        {
                            clkSig = cell.GetClock(out polarity);
                            if (clkSig != null)
                            {
                                extClkUsed = cell.ExtClkUsed;
                                routedClockUsed = cell.RoutedClockUsed;
                                return clkSig;
                            }
                        }
                    }
                }
            }


            // control cell clock if clock not found
            if (m_control.IsCarryingCell)
            {
                CyPkControlCell ctl = m_control.CarriedAsCell as CyPkControlCell;
                if (ctl != null)
                {
                    clkSig = ctl.GetClock(out polarity);
                    if (clkSig != null)
                    {
                        extClkUsed = ctl.ExtClkUsed;
                        routedClockUsed = ctl.RoutedClockUsed;
                        return clkSig;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Splits the same way as GetClockSignal: the count7 cell's enable in counter mode,
        /// otherwise the status side and then the control cell.
        /// </summary>
        private CySignal GetClockEnableSignal(out CyPolarity polarity)
        {
            polarity = CyPolarity.POS;
            if (m_ctrlMode == CyPkBVControlMode.Counter)
            {
                return GetCounterClockEnable(out polarity);
            }
            return GetStatusControlClockEnable(out polarity);
        }

        private CySignal GetCounterClockEnable(out CyPolarity polarity)
        {
            polarity = CyPolarity.POS;
            CySignal clkSig = null;
            if (m_control.IsCarryingCell)
            {
                CyPkCount7Cell c7 = m_control.CarriedAsCell as CyPkCount7Cell;
                if (c7 != null)
                {
                    polarity = c7.ClkEnablePolarity;
                    return c7.ClkEnable;
                }
            }
            return clkSig;
        }


        /// <summary>
        /// Same search order as the clock lookup, but the first sync cell found ends the search
        /// even when its enable is null. In that case the control cell is never consulted.
        /// </summary>
        private CySignal GetStatusControlClockEnable(out CyPolarity polarity)
        {
            polarity = CyPolarity.POS;
            CySignal clkSig = null;
            if (this.m_status.IsCarryingCell)
            {
                CyPkStatusCell statCell = m_status.CarriedAsCell as CyPkStatusCell;
                CyPkStatusICell iCell = m_status.CarriedAsCell as CyPkStatusICell;
                CyPkSyncBlock sync = m_status.Carrying as CyPkSyncBlock;
                if (statCell != null)
                {
                    clkSig = statCell.ClkEnable;
                    polarity = statCell.ClkEnablePolarity;
                    if (clkSig != null)
                    {
                        return clkSig;
                    }
                }
                if (iCell != null)
                {
                    clkSig = iCell.ClkEnable;
                    polarity = iCell.ClkEnablePolarity;
                    if (clkSig != null)
                    {
                        return clkSig;
                    }
                }
                if (sync != null)
                {
                    foreach (CyLogObject mapped in sync)
                    {
                        CyPkSyncCell cell = mapped as CyPkSyncCell;
                        if (cell != null)
                        {
                            polarity = cell.ClkEnablePolarity;
                            return cell.ClkEnable;
                        }
                    }
                }
            }


            // control cell clock if clock not found
            if (m_control.IsCarryingCell)
            {
                CyPkControlCell ctl = m_control.CarriedAsCell as CyPkControlCell;
                if (ctl != null)
                {
                    polarity = ctl.ClkEnablePolarity;
                    clkSig = ctl.ClkEnable;
                    if (clkSig != null)
                    {
                        return clkSig;
                    }
                }
            }
            return null;
        }



        /// <summary>
        /// Tries Carrying as a status cell, then as a status-I cell. Any other carried object gives
        /// null, which VerifyClockReset treats as an inactive reset.
        /// </summary>
        private CySignal GetStatusReset(out CyPolarity polarity)
        {
            polarity = CyPolarity.POS;
            CyPkStatusCell statcell = m_status.Carrying as CyPkStatusCell;
            if (statcell != null)
            {
                return statcell.GetReset(out polarity);
            }

            CyPkStatusICell icell = m_status.Carrying as CyPkStatusICell;
            if (icell != null)
            {
                return icell.GetReset(out polarity);
            }
            return null;
        }

        /// <summary>
        /// Tries a control cell, then a count7 cell. Anything else gives null, which
        /// VerifyClockReset treats as an inactive reset.
        /// </summary>
        private CySignal GetControlReset(out CyPolarity polarity)
        {
            polarity = CyPolarity.POS;
            CyPkControlCell ctlcell = m_control.Carrying as CyPkControlCell;
            if (ctlcell != null)
            {
                return ctlcell.GetReset(out polarity);
            }

            CyPkCount7Cell cnt = m_control.Carrying as CyPkCount7Cell;
            if (cnt != null)
            {
                return cnt.GetReset(out polarity);
            }
            return null;
        }
    }
}
