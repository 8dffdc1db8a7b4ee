/*
 * Checks a Dsm analog block's clock against the mapped CyPkDsModCell. ProcessBitstream passes
 * every section to the base class. It decodes the clock mux value only from the section whose
 * start element matches this block's id. VerifyClock then uses the resulting clock type to choose
 * between a global analog clock and the UDB clock jack, and logs any mismatch with the cell's
 * clock.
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
    internal class CyP3BVDsm : CyP3BVAnalogBlock
    {
        private byte m_mxClk;
        private CySignal m_clock;
        private CyPkBVClockType m_clockType;

        public CyP3BVDsm(CyPkFFBLocation location, string name, CyP3ClockBlockCell clockCell
            , CyPkBVLog log)
            :base(location, name, clockCell, log)
        {
        }

        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            CyErr err = base.ProcessBitstream(section);
            // Clock bits are read only when the section starts at this block's own element; for
            // BlkId 2 the compared name is "ANAIF_RT_DSM2_SW0". A Location of another type makes
            // the cast throw.
            if (section.StartElement.FullName == String.Format("ANAIF_RT_DSM{0}_SW0", ((CyPkFFBLocation)Location).BlkId))
            {
                int i = 0;
                // Bits 0 to 2 of word 7 hold the clock mux value, which ClockSelect maps to a
                // clock type.
                byte misc1 = (byte)section.GetWord(i + 7);

                m_mxClk = (byte)CyPkBVBitUtility.GetBits(misc1, 0, 2);

                m_clockType = ClockSelect(m_mxClk);
            }
            return err;
        }

        /// <summary>
        /// Checks run only when a cell is placed here. Acomp_A100 compares global analog clock
        /// m_mxClk with the CyPkDsModCell's clock, and UDB compares the UDB clock jack's propagated
        /// and mapped signals. An unknown type is logged under the sync clock name, while
        /// mismatches are logged under the plain clock name. Exceptions, such as the null from
        /// casting a different cell type, become a failed CyErr.
        /// </summary>
        public override CyErr VerifyClock()
        {
            CyErr err = CyErr.Ok;

            try
            {
                CyPolarity polarity;
                CySignal dsModCellClock = null;

                String clockName = String.Format(CyPkBVResource.ARBClockName
                    , m_name);
                String syncClockName = String.Format(CyPkBVResource.ARBSyncClockName
                    , m_name);
                if (DoesContainCell())
                {
                    if (m_clockType == CyPkBVClockType.Acomp_A100)
                    {
                        m_clock = ClockBlock.GetAclkGlb(m_mxClk);
                        dsModCellClock = (FfbCell as CyPkDsModCell).GetClock(out polarity); 
                    }
                    else if (m_clockType == CyPkBVClockType.UDB)
                    {
                        CyPkBVJack udbClockJack = GetUDBClockJack();
                        m_clock = udbClockJack.PropagatedSignal;
                        dsModCellClock = udbClockJack.Jack.Signal;
                    }
                    else
                    {
                        string error = String.Format(CyPkBVResource.BitstreamInvalid, Name, syncClockName);
                        Log.WriteError(error);
                    }

                    CySignal propagated = m_clock as CySignal;
                    // A null cell clock while a clock was selected is logged as an expected-signal
                    // mismatch; otherwise the signals go through the general comparison.
                    if (dsModCellClock == null && propagated != null)
                    {
                        Log.SignalMismatchExpected(dsModCellClock, propagated, clockName, Name);
                    }
                    else
                    {
                        Log.CheckSignalMismatch(dsModCellClock, propagated, clockName, Name);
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
