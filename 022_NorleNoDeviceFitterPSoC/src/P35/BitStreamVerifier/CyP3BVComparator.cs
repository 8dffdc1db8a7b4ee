/*
 * Checks a P35 comparator block's clock against the mapped comparator cell. ProcessBitstream takes
 * the clock mux value from bits 0 to 2 of word 7 in each non-LUT section and turns it into a clock
 * type. VerifyClock later uses that type to pick either a global analog clock or the UDB clock
 * jack, and logs any mismatch with the cell's clock. VerifyClock depends on ProcessBitstream
 * having set the type.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP3BVComparator : CyP3BVAnalogBlock
    {
        private byte m_mxClk;
        private CySignal m_clock;
        private CyPkBVClockType m_clockType;

        public CyP3BVComparator(CyPkFFBLocation location, string name, CyP3ClockBlockCell clockCell
            ,  CyPkBVLog log)
            : base(location, name, clockCell, log)
        {
        }

        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            // Sections whose name contains "LUT" are ignored, including the base processing, and
            // leave the clock selection unchanged.
            if (section.Name.Contains("LUT"))
            {
                return CyErr.Ok;
            }

            CyErr err = base.ProcessBitstream(section);
            int idx = 0;

            byte misc1 = (byte)section.GetWord(idx + 7);

            m_mxClk = (byte)CyPkBVBitUtility.GetBits(misc1, 0, 2);

            m_clockType = ClockSelect(m_mxClk);

            return err;
        }

        /// <summary>
        /// Checks run only when a cell is placed here. Acomp_A100 compares global analog clock
        /// m_mxClk with the comparator cell's clock. UDB compares the UDB clock jack's propagated
        /// and mapped signals, and other types are logged as invalid. Exceptions, including the
        /// null from casting a cell that is not a CyPkComparatorCell, become a failed CyErr.
        /// </summary>
        public override CyErr VerifyClock()
        {
            CyErr err = CyErr.Ok;

            try
            {
                CyPolarity polarity;
                CySignal comparatorCellClock = null;

                string clockName = String.Format(CyPkBVResource.ARBClockName
                    , m_name);
                if (DoesContainCell())
                {
                    if (m_clockType == CyPkBVClockType.Acomp_A100)
                    {
                        m_clock = ClockBlock.GetAclkGlb(m_mxClk);
                        comparatorCellClock = (FfbCell as CyPkComparatorCell).GetClock(out polarity);
                    }
                    else if (m_clockType == CyPkBVClockType.UDB)
                    {
                        CyPkBVJack udbClockJack = GetUDBClockJack();
                        m_clock = udbClockJack.PropagatedSignal;
                        comparatorCellClock = udbClockJack.Jack.Signal;
                    }
                    else
                    {
                        string error = String.Format(CyPkBVResource.BitstreamInvalid, Name, clockName);
                        Log.WriteError(error);
                    }
                    
                    CySignal propagated = m_clock as CySignal;
                    // A null cell clock while a clock was selected is logged as an expected-signal
                    // mismatch; otherwise the two signals go through the general comparison.
                    if (comparatorCellClock == null && propagated != null)
                    {
                        Log.SignalMismatchExpected(comparatorCellClock, propagated, clockName, Name);
                    }
                    else
                    {
                        Log.CheckSignalMismatch(comparatorCellClock, propagated, clockName, Name);
                    }

                }
            }
            catch (Exception e)
            {
                err = new CyErr(e);
            }
            return err;
        }
    }
}
