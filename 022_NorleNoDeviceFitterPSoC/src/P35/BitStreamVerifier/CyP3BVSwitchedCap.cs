/*
 * Checks a switched-capacitor analog block's clock configuration against the bitstream.
 * ProcessBitstream must run first. After the base class parses its part of the section, it reads
 * the main clock selector from word 11 and the boost clock selector from word 12, and classifies
 * each with ClockSelect. VerifyConfig then checks the main clock and, only if that check returns
 * OK, the boost clock. Each check works out the clock the bitstream implies and compares it with
 * the signal the placed cell actually carries, reporting any difference through Log.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.Common;
namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
    #region SwitchedCap
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP3BVSwitchedCap : CyP3BVAnalogBlock
    {
        #region private variables
        /// <summary>
        /// Raw main clock selector. When the clock is analog it is also the index passed to
        /// ClockBlock.GetAclkGlb.
        /// </summary>
        byte m_mxClk;
        byte m_mxBstClk;

        /// <summary>
        /// Clock the bitstream implies, set by VerifyClock and compared with the cell's own clock
        /// signal.
        /// </summary>
        CySignal m_clock;
        CySignal m_bstClock;

        /// <summary>
        /// Classification of each raw selector, which decides the branch the matching verify method
        /// takes.
        /// </summary>
        CyPkBVClockType m_clockType;
        CyPkBVClockType m_bstClkType;
        #endregion

        #region constructors
        public CyP3BVSwitchedCap(CyPkFFBLocation location, string name,  CyP3ClockBlockCell clockCell,
            CyPkBVLog log)
            : base(location, name, clockCell, log)
        {
        }
        #endregion

        #region public methods

        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            // The base parse's error is what gets returned, but the selector reads below still run
            // if it failed.
            CyErr err = base.ProcessBitstream(section);
            // Offsets are counted from the start of the section, so the selectors come from words
            // 11 and 12.
            int index = 0;
            byte val = (byte)section.GetWord(index + 11);
            m_mxClk = (byte)(CyPkBVBitUtility.GetBits(val, 0, 2));
            val = (byte)section.GetWord(index + 12);
            m_mxBstClk = (byte)(CyPkBVBitUtility.GetBits(val, 0, 2));
            
            m_clockType = ClockSelect(m_mxClk);
            m_bstClkType = ClockSelect(m_mxBstClk);
            return err;
        }

        public override CyErr VerifyConfig()
        {
            // Mismatches are logged rather than returned, so VerifyClock only reports not-OK when
            // it caught an exception; only then is the boost clock check skipped.
            CyErr err = VerifyClock();
            if (err.IsOk)
            {
                err = VerifyBoostClock();
            }
            return err;
        }
        public override CyErr VerifyClock()
        {
            CyErr err = CyErr.Ok;
            try
            {
                CyPolarity pol;
                CySignal signal = null;
                // Display name for log messages, built from a resource format string and the block
                // name.
                string arbClock = string.Format(NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource.ARBClockName, m_name);
                string arbSyncClock = string.Format(NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource.ARBSyncClockName, m_name);

                // With no placed cell there is nothing to compare, so the result stays OK and
                // nothing is logged.
                if (DoesContainCell())
                {
                    CyPkBVJack testJack;
                    if (m_clockType == CyPkBVClockType.Analog)
                    {
                        // The expected clock is the global analog clock at the raw selector index,
                        // and the actual one is the cell's analog clock. The returned polarity is
                        // not used. If FfbCell is not a CyPkScblockCell, the cast yields null and
                        // the call throws, which the catch below handles.
                        m_clock = ClockBlock.GetAclkGlb(m_mxClk);
                        CyPkScblockCell cell = FfbCell as CyPkScblockCell;
                        signal = cell.GetAClock(out pol);
                    }
                    else if (m_clockType == CyPkBVClockType.UDB)
                    {
                        // For a UDB clock, the expected signal is the one propagated to the UDB
                        // clock jack and the actual one is the signal on the jack itself.
                        testJack = this.GetUDBClockJack();
                        m_clock = testJack.PropagatedSignal;
                        signal = testJack.Jack.Signal;
                    }
                    else
                    {
                        Log.WriteError(string.Format(NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource.BitstreamInvalid, Name, arbClock));
                    }
                    CySignal testClock = m_clock;
                    // A missing cell signal against an expected clock goes to
                    // SignalMismatchExpected. Every other case, including both being null, goes to
                    // CheckSignalMismatch.
                    if(signal == null && testClock != null)
                    {
                        Log.SignalMismatchExpected(signal, testClock, arbClock, Name);
                    }
                    else
                    {
                        Log.CheckSignalMismatch(signal, testClock, arbClock, Name);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a null cell or jack, becomes the returned error instead
                // of propagating.
                err = new CyErr(e);
            }

            return (err);
        }
        /// <summary>
        /// Same comparison as VerifyClock, but for the boost clock selected by word 12. It uses the
        /// cell's boost clock in the analog case and the same UDB clock jack lookup in the UDB
        /// case.
        /// </summary>
        public CyErr VerifyBoostClock()
        {
            CyErr err = CyErr.Ok;
            try
            {
                CyPolarity pol;
                CySignal signal = null;
                string bstClock = string.Format(NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource.BoostClockName, m_name);

                if (DoesContainCell())
                {
                    CyPkBVJack testJack;
                    if (m_bstClkType == CyPkBVClockType.Analog)
                    {
                        m_bstClock = ClockBlock.GetAclkGlb(m_mxBstClk);
                        CyPkScblockCell cell = FfbCell as CyPkScblockCell;
                        signal = cell.GetBstClock(out pol);
                    }
                    else if (m_bstClkType == CyPkBVClockType.UDB)
                    {
                        testJack = this.GetUDBClockJack();
                        m_bstClock = testJack.PropagatedSignal;
                        signal = testJack.Jack.Signal;
                    }
                    else
                    {
                        Log.WriteError(string.Format(NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource.BitstreamInvalid, Name, bstClock));
                    }
                    CySignal testClock = m_bstClock;
                    if (signal == null && testClock != null)
                    {
                        Log.SignalMismatchExpected(signal, testClock, bstClock, Name);
                    }
                    else
                    {
                        Log.CheckSignalMismatch(signal, testClock, bstClock, Name);
                    }
                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }

            return (err);
        }
        #endregion
    }

    #endregion SwitchedCap
}
