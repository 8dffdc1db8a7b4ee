/*
 * Verifies a Vidac block's strobe and jack signals against the bitstream. After base parsing,
 * ProcessBitstream reads the strobe selector from section word 7 and classifies it with
 * StrobeSelect. VerifyClock later uses that class to choose the expected strobe and compares it
 * with the cell's actual strobe, logging any mismatch. VerifySignals checks the input and
 * bidirectional jacks, skipping data jacks unless the placed cell takes its data from DSI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common;
namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
    #region Vidac
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyP3BVVidac : CyP3BVAnalogBlock
    {
        #region private variables
        /// <summary>
        /// Raw strobe selector. For analog strobes, this value minus 4 indexes the clock passed to
        /// GetClkADig.
        /// </summary>
        byte m_mxStrobe;

        CySignal m_strobe;

        CyPkBVClockType m_strobeType;
        #endregion

        #region constructors
        public CyP3BVVidac(CyPkFFBLocation location, string name, CyP3ClockBlockCell clockCell,
            CyPkBVLog log)
            : base(location, name, clockCell, log)
        {
        }
        #endregion

        #region public methods

        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            CyErr err = base.ProcessBitstream(section);

            // The strobe selector is read from word 7 of the section.
            int index = 7;

            byte val = (byte)section.GetWord(index );
            m_mxStrobe = (byte)(CyPkBVBitUtility.GetBits(val, 0, 2));

            m_strobeType = StrobeSelect(m_mxStrobe);
            return err;
        }

        public override CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            // Data jacks are checked only when a placed cell's data source is DSI. With no cell,
            // they are always skipped.
            bool verifyDataSource = false;
            if (DoesContainCell())
            {
                if ((FfbCell as CyPkVidacCell).DataSource == CyPkVidacCell.DataSources.DSI)
                {
                    verifyDataSource = true;
                }
            }
            foreach (CyPkBVJack jack in m_ijacks.Values)
            {
                // Input jacks whose names contain "data" (case-sensitive) are skipped unless
                // verifyDataSource is set. The first jack that fails ends the method with its
                // error.
                if (verifyDataSource || (!jack.Name.Contains("data")))
                {
                    err = jack.VerifySignal();
                    if (err.IsNotOk)
                    {
                        return (err);
                    }
                }
            }
            // Bidirectional jacks are verified whatever the data source.
            foreach (CyPkBVJack jack in m_bijacks.Values)
            {
                err = jack.VerifySignal();
                if (err.IsNotOk)
                {
                    return (err);
                }
            }
            return (err);
        }
        public override CyErr VerifyClock()
        {
            CyErr err = CyErr.Ok;
            try
            {
                CySignal signal = null;
                string arbClock = string.Format(NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource.StrobeName, m_name);

                if (DoesContainCell())
                {
                    CyPkBVJack testJack;
                    if (m_strobeType == CyPkBVClockType.Analog)
                    {
                        // Selectors of 4 and up map to digital clock index sel minus 4; for
                        // example, selector 5 gives GetClkADig(1).
                        m_strobe = ClockBlock.GetClkADig(m_mxStrobe - 4);
                        signal = (FfbCell as CyPkVidacCell).Strobe;
                    }
                    else if (m_strobeType == CyPkBVClockType.UDB)
                    {
                        testJack = this.GetUDBStrobeJack();
                        m_strobe = testJack.PropagatedSignal;
                        signal = testJack.Jack.Signal;
                    }
                    else if (m_strobeType == CyPkBVClockType.BusWriteStrobeSource)
                    {
                        // No cell signal is read for the bus write strobe, so signal stays null
                        // here.
                        signal = null;
                    }
                    else
                    {
                        Log.WriteError(string.Format(NorleNo.Device.FitterPSoC.Common.BitStreamVerifier.CyPkBVResource.BitstreamInvalid, Name, arbClock));
                    }
                    CySignal testClock = m_strobe;
                    // A null cell strobe against an expected strobe is reported as
                    // expected-but-missing. Everything else goes through the general mismatch
                    // check.
                    if (signal == null && testClock != null)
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
                err = new CyErr(e);
            }

            return (err);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Maps the selector as follows: 4 or more is Analog, 1 is UDB and 0 is
        /// BusWriteStrobeSource. Values 2 and 3 fall through to Invalid, and VerifyClock then logs
        /// BitstreamInvalid.
        /// </summary>
        private static CyPkBVClockType StrobeSelect(int sel)
        {
            if (sel >= 4)
            {
                return CyPkBVClockType.Analog;
            }
            else if (sel == 1)
            {
                return CyPkBVClockType.UDB;
            }
            else if (sel == 0)
            {
                return CyPkBVClockType.BusWriteStrobeSource;
            }
            return CyPkBVClockType.Invalid;
        }
        
        /// <summary>
        /// Scans the input jacks in order for the key "strobe_udb" and returns null if there is
        /// none. VerifyClock then throws when it reads that null jack, and its catch turns the
        /// exception into the returned error.
        /// </summary>
        public CyPkBVJack GetUDBStrobeJack()
        {
            foreach (KeyValuePair<string, CyPkBVJack> kvp in IJacks)
            {
                if (kvp.Key == "strobe_udb")
                {
                    return (kvp.Value);
                }
            }
            return (null);
        }

        #endregion

    }
    #endregion

}
