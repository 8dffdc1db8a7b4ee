/*
 * Models one UDB for bitstream checking as five sub-blocks: two PLD labs, a datapath, a
 * status/control block and a clock/reset block. Each phase is fanned out to them in a fixed order.
 * ProcessBitstream reads each sub-block's bits from the section at running offsets and keeps the
 * section's carrier as the reference UDB. MapJacks links the sub-blocks to the mapped carrier, and
 * PropagateSignals, VerifySignals and VerifyConfig stop at the first sub-block that fails. The
 * constructor also builds a flat 64-entry jack table, exposed as HCJacks. VerifyConfig may read
 * the reference UDB stored by ProcessBitstream, so it relies on that call having run.
 */
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    class CyPkBVUdb : CyPkBVChipResource
    {
        CyPkBVLab m_lab0;
        CyPkBVLab m_lab1;
        CyPkBVDatapath m_datapath;
        CyPkBVStatusControl m_statctrl;
        CyPkBVClockReset m_clkrst;
        CyPkBVChipResource m_owner;
        CyPkClockBlockCell m_clockCell;
        /// <summary>
        /// Reference UDB from the last processed section; VerifyUdbClockReset compares the decoded
        /// reset routing against it.
        /// </summary>
        CyPkUdb m_udbHod;
        /// <summary>
        /// Filled by Initialize in a fixed order; the sub-blocks' jack counts must total at most
        /// 64, or Initialize throws IndexOutOfRangeException.
        /// </summary>
        CyPkBVJack[] m_hcJacks;

        public CyPkBVUdb(CyPkBVChipResource owner, CyPkUdbLocation location, CyPkBVLog log )
            : this(owner, location, log, null )
        {
        }

        public CyPkBVUdb(CyPkBVChipResource owner, CyPkUdbLocation location, CyPkBVLog log, CyPkClockBlockCell clockCell )
            : base(location, string.Empty, log)
        {
            m_owner = owner;
            m_clockCell = clockCell;
            CyPkLabLocation labLoc = new CyPkLabLocation(location, CyPkLabType.PLD0);
            m_lab0 = new CyPkBVLab(this, labLoc, "pld0", log );
            CyPkLabLocation labLoc1 = new CyPkLabLocation(location, CyPkLabType.PLD1);
            m_lab1 = new CyPkBVLab(this, labLoc1, "pld1", log );
            CyPkDPLocation dpLoc = new CyPkDPLocation(location );
            m_datapath = new CyPkBVDatapath(this, dpLoc, "dp", log);
            CyPkSCLocation scLoc = new CyPkSCLocation(location);
            m_statctrl = new CyPkBVStatusControl(this, scLoc, "statctrl", log );
            CyPkCRLocation crLoc = new CyPkCRLocation(location);
            m_clkrst = new CyPkBVClockReset(this, crLoc, "clkrst", log );
            m_hcJacks = new CyPkBVJack[64];
            m_isJackOwner = true;
            // Must follow creation of all sub-blocks, because it reads their jack arrays.
            Initialize();
        }

        public void Initialize()
        {
            int jackIdx = 0;
            for (int i = 0; i < m_lab0.InputJacks.Length; i++ )
            {
                m_hcJacks[jackIdx++] = m_lab0.InputJacks[i];
            }
            for (int i = 0; i < m_lab0.OutputJacks.Length; i++)
            {
                m_hcJacks[jackIdx++] = m_lab0.OutputJacks[i];
            }
            // PLD1 jacks go in outputs first, each array in reverse index order, so PLD1's stretch
            // of the table is the exact reverse of PLD0's inputs-then-outputs layout.
            for (int i = m_lab1.OutputJacks.Length - 1; i >= 0; i--)
            {
                m_hcJacks[jackIdx++] = m_lab1.OutputJacks[i];
            }
            for (int i = m_lab1.InputJacks.Length - 1; i >= 0; i--)
            {
                m_hcJacks[jackIdx++] = m_lab1.InputJacks[i];
            }
            for (int i = 0; i < m_datapath.InputJacks.Length; i++)
            {
                m_hcJacks[jackIdx++] = m_datapath.InputJacks[i];
            }
            for (int i = 0; i < m_datapath.OutputJacks.Length; i++)
            {
                m_hcJacks[jackIdx++] = m_datapath.OutputJacks[i];
            }
            // Status/control contributes inputs, then bidirectional jacks, then outputs;
            // clock/reset contributes only inputs.
            for (int i = 0; i < m_statctrl.InputJacks.Length; i++)
            {
                m_hcJacks[jackIdx++] = m_statctrl.InputJacks[i];
            }
            for (int i = 0; i < m_statctrl.BiJacks.Length; i++)
            {
                m_hcJacks[jackIdx++] = m_statctrl.BiJacks[i];
            }
            for (int i = 0; i < m_statctrl.OutputJacks.Length; i++)
            {
                m_hcJacks[jackIdx++] = m_statctrl.OutputJacks[i];
            }
            for (int i = 0; i < m_clkrst.InputJacks.Length; i++)
            {
                m_hcJacks[jackIdx++] = m_clkrst.InputJacks[i];
            }
        }

        public CyPkBVJack[] HCJacks
        {
            get { return m_hcJacks; }
        }

        public CyPkBVLab Lab0
        {
            get { return m_lab0; }
        }

        public CyPkBVLab Lab1
        {
            get { return m_lab1; }
        }

        public CyPkBVDatapath Datapath
        {
            get { return m_datapath; }
        }

        public CyPkBVClockReset ClkRst
        {
            get { return m_clkrst; }
        }

        public CyPkBVStatusControl StatCtrl
        {
            get { return m_statctrl; }
        }

        public CyPkBVLab GetLab(CyPkLabLocation location)
        {
            CyPkUdbLocation myLoc = Location as CyPkUdbLocation;
            // A lab matches only when row and column equal this UDB's and the block id is PLD0 or
            // PLD1; any other location gives null. Location must be a CyPkUdbLocation, or myLoc is
            // null and the comparison throws.
            if (location.RowId == myLoc.RowId && location.ColId == myLoc.ColId && location.LogBlkId == CyPkBVLab.PLD0)
            {
                return Lab0;
            }
            else if (location.RowId == myLoc.RowId && location.ColId == myLoc.ColId && location.LogBlkId == CyPkBVLab.PLD1)
            {
                return Lab1;
            }
            return null;
        }

        public CyErr PropagateSignals()
        {
            // Sub-blocks run in fixed order (labs, datapath, status/control, clock/reset), and the
            // first error skips the remaining ones.
            CyErr err = m_lab0.PropagateSignals();
            if (err.IsOk) err = m_lab1.PropagateSignals();
            if (err.IsOk) err = m_datapath.PropagateSignals();
            if (err.IsOk) err = m_statctrl.PropagateSignals();
            if (err.IsOk) err = m_clkrst.PropagateSignals();
            return err;
        }

        public CyErr VerifyConfig()
        {
            CyErr err = m_lab0.VerifyConfig();
            if (err.IsOk) err = m_lab1.VerifyConfig();
            if (err.IsOk) err = m_datapath.VerifyConfig();
            if (err.IsOk) err = m_statctrl.VerifyConfig();
            if (err.IsOk) err = m_clkrst.VerifyConfig();
            // The clock/reset cross-check runs only after every sub-block's own configuration
            // passed.
            if (err.IsOk) err = VerifyClockReset();
            return err;
        }

		CyErr VerifyClockReset()
		{
			// Each sub-block is checked against the clock option set that the clock/reset block
			// holds for that sub-block.
			CyErr err = m_lab0.VerifyClockReset( m_clkrst, m_clkrst.Pld0ClockOptions );
			if ( err.IsOk )
            {
				err = m_lab1.VerifyClockReset( m_clkrst, m_clkrst.Pld1ClockOptions );
            }
			if ( err.IsOk )
			{
				err = m_statctrl.VerifyClockReset( m_clkrst, m_clkrst.StatCtrlClockOptions );
			}
			if ( err.IsOk )
			{
				err = m_datapath.VerifyClockReset( m_clkrst, m_clkrst.DatapathClockOptions );
			}
			// Runs even when an earlier check failed; it reports only through Log, so its outcome
			// does not change the returned error.
			VerifyUdbClockReset();
			return err;
		}

        void VerifyUdbClockReset()
        {
            // Only checked when AltRes is false and ResCnt is true; the reset routed in the
            // reference UDB and its polarity are then compared with the decoded reset selection
            // and the RES_POL bit.
            if (!m_clkrst.AltRes && m_clkrst.ResCnt)
            {
                CyPolarity polarity;
                CySignal signal = m_udbHod.ClkReset.RoutedReset(out polarity);
                CySignal routedSignal = m_clkrst.RoutedReset;

                Log.CheckSignalMismatch(signal, routedSignal, m_clkrst.InputJacks[m_clkrst.ResSel].Name, Name);
                // The decoded RES_POL flag is true for active-low, so the reference polarity is
                // turned into the same boolean before comparing.
                bool polarityHOD = polarity == CyPolarity.ACTIVE_LOW;
                Log.CheckBoolMismatch(polarityHOD, m_clkrst.ResPol, "RES_POL", Name);
            }
        }

        public CyErr VerifySignals()
        {
            CyErr err = m_lab0.VerifySignals();
            if (err.IsOk) err = m_lab1.VerifySignals();
            if (err.IsOk) err = m_datapath.VerifySignals();
            if (err.IsOk) err = m_statctrl.VerifySignals();
            if (err.IsOk) err = m_clkrst.VerifySignals();
            return err;
        }

        public CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            CyErr err = CyErr.Ok;
            int bitsOffset = 0;
            CyPkUdb udbHod = section.Carrier1 as CyPkUdb;
            m_udbHod = udbHod;
            // A hot-swap section holds only clock/reset bits, read from offset 0; the other
            // sub-blocks keep their earlier state and BitSection is not updated.
            if (section.InitializationType == CyConfigBitsSection.InitType.HOTSWAP)
            {
                m_clkrst.ProcessBitstream(section, bitsOffset, udbHod, out err);
            }
            else
            {
                // Each reader returns the offset where the next one starts; e.g. if PLD0 ends at
                // 10, the datapath starts at 10.
                bitsOffset = m_lab0.ProcessBitstream(section, bitsOffset, udbHod, CyPkBVLab.PLD0, out err);
                // PLD1 is read from the fixed offset 1 and its returned offset is not used, so the
                // datapath continues from where PLD0 ended.
                m_lab1.ProcessBitstream(section, 1, udbHod, CyPkBVLab.PLD1, out err);
                bitsOffset = m_datapath.ProcessBitstream(section, bitsOffset, udbHod, out err);
                bitsOffset = m_statctrl.ProcessBitstream(section, bitsOffset, udbHod, out err);
                bitsOffset = m_clkrst.ProcessBitstream(section, bitsOffset, udbHod, out err);
                // Status/control is switched to PI mode only after both it and the datapath have
                // been decoded, because the datapath's PiSel and PiDyn flags decide it.
                if (m_datapath.PiSel || m_datapath.PiDyn)
                {
                    m_statctrl.SetPIMode();
                }
                // Records the span this UDB consumed, from 0 to the end offset returned by
                // clock/reset.
                BitSection.Bits = section;
                BitSection.StartOffset = 0;
                BitSection.EndOffset = bitsOffset;
            }
            return err;
        }

        public override bool IsUtilized
        {
            get
            {
                // A UDB counts as used when any one of its five sub-blocks is used.
                return m_lab0.IsUtilized || m_lab1.IsUtilized || m_datapath.IsUtilized || m_statctrl.IsUtilized || m_clkrst.IsUtilized;
            }
        }

        public override void MapJacks(CyCarrier udbcar)
        {
            // udbcar must be a CyPkUdb; otherwise udb is null and the first call throws.
            CyPkUdb udb = udbcar as CyPkUdb;
            m_lab0.MapJacks(udb.GetLabAt( CyPkBVLab.PLD0));                   
            m_lab1.MapJacks(udb.GetLabAt( CyPkBVLab.PLD1));
            m_datapath.MapJacks(udb.Dp);
            
            m_statctrl.MapJacks(udb.Status, udb.Control);
            m_clkrst.MapJacks(udb.ClkReset);
        }
    }
}
