/*
 * Runs bitstream verification on a chip model as a fixed pipeline: map jacks, process the
 * bitstream, propagate signals, verify signals, then verify configuration. Each step runs only if
 * the one before returned ok, so the first error found is returned. When no step fails, the
 * verdict is read from the log's error and warning counts, a pass or fail heading is written, and
 * the log is cleaned up. Exceptions are turned into a CyErr rather than passed to the caller.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBitstreamVerifier
    {
        //******* Private Objects *******//
        private readonly CyConfigBits m_phyBitStream;
        private readonly CyPkBVChip m_chip;
        private readonly CyPkBVLog m_log;

        //******* Constructor *******//
        public CyPkBitstreamVerifier(CyConfigBits phyBitStream, CyPkBVChip chip, CyPkBVLog log)
        {
            m_phyBitStream = phyBitStream;
            m_chip = chip;
            m_log = log;
        }
        //******* Public Methods *******//
        public void BitStreamVerify(out CyErr err)
        {
            try
            {
                Log.WriteHeading(CyPkBVResource.VerifyingBitstream);
                err = pvt_BitStreamVerify();
                // A pipeline error returns at once, which skips both the verdict heading and
                // Log.Cleanup.
                if (err.IsNotOk)
                {
                    return;
                }
                // The run passes only when both counts are zero; a single warning with no errors
                // still writes the failure heading. The error count fills the first slot of
                // VerifyFailed and the warning count the second.
                if (Log.ErrorCount == 0 && Log.WarningCount == 0)
                {
                    Log.WriteLine(String.Empty);
                    Log.WriteHeading(CyPkBVResource.VerifyPassed);
                }
                else
                {
                    Log.WriteLine(String.Empty);
                    string result = String.Format(CyPkBVResource.VerifyFailed, Log.ErrorCount, Log.WarningCount);
                    Log.WriteHeading(result);
                }
                Log.Cleanup();
            }
            catch (Exception e)
            {
                // Any exception, including one thrown while logging, ends up only in err, and
                // Log.Cleanup is not reached.
                err = new CyErr(e);
            }
        }

        //******* Private Methods *******//

        private CyErr pvt_BitStreamVerify()
        {
            Log.WriteSubHeading(CyPkBVResource.MapJacks);
            // A sub-heading is written just before each step that actually starts, so the log
            // shows where a failing run stopped.
            CyErr err = m_chip.MapJacks();
            if (err.IsOk)
            {
                Log.WriteSubHeading(CyPkBVResource.ProcessingBitstream);
                err = m_chip.ProcessBitstream(m_phyBitStream);
            }
            if (err.IsOk)
            {
                Log.WriteSubHeading(CyPkBVResource.PropagatingSignals);
                err = m_chip.PropagateSignals();
            }
            if (err.IsOk)
            {
                Log.WriteSubHeading(CyPkBVResource.VerifyingSignals);
                err = m_chip.VerifySignals();
            }
            if (err.IsOk)
            {
                Log.WriteSubHeading(CyPkBVResource.VerifyingConfiguration);
                err = m_chip.VerifyConfig();
            }
            return err;
        }

        //******* Public Properties *******//
        public CyPkBVLog Log
        {
            get { return m_log; }
        }
    }
}
