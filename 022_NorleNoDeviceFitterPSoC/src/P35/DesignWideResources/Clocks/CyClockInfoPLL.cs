/*
 * Computes settings for a clock made by multiplying a reference clock. The solver picks integer
 * factors P and Q so that the reference frequency times P over Q comes closest to the desired
 * frequency, and sets a value ICP from the target frequency. These results live in plain fields.
 * ResetSolution zeroes them, the private copy constructor duplicates them for CloneForEditor, and
 * GetAPIParamDict exports them with a mux code for the source. For an enabled clock, CheckDRCs
 * validates the reference's existence, state, frequency range and identity before the device speed
 * checks.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoPLL : CyP35ClockInfo
    {
        #region Constants
        public const string GUID = "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D";
        private const string NAME = "PLL_OUT";      // not localized internal reference name 
        internal const string pvt_NAME = "PLL_OUT";

        #endregion

        #region Fields
        /// <summary>
        /// Factors chosen by PerformSolve_v1, where output period equals reference period times Q
        /// over P; zero means no solution yet.
        /// </summary>
        private uint m_p;
        private uint m_q;
        private bool m_divout;
        /// <summary>
        /// Set to 2 or 3 by the solver, 0 before solving.
        /// </summary>
        private int m_icp;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Yields nothing, so P, Q, DivOut and ICP are not passed to the base as config properties;
        /// they come only from solving.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield break;
        }
        #endregion

        #region Constructors
        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            // Defaults to a desired 24 MHz output sourced from the IMO clock by its ID and name.
            return new CyP35ClockInfoDefaults(pvt_NAME,                   // internal name
                              pvt_NAME,                   // displayName
                              true,                         // ConfigurableInDesignCreation
                              CyClockScope.SYSTEM_CLOCK,    // DWRClk
                              CyClockDeriveType.Derived,    // DWRCreateOnlyWhenUsed
                              0,                            // DWRRefMask
                              24,                           // freq
                              6,                            // MHZ
                              CyClockInfoIMO.GUID,          // DFLT_SRCCLK_ID,
                              CyClockInfoIMO.pvt_NAME,      // DFLT_SRCCLK_NAME,
                              0.0,                          // DFLT_INPUTTOLERANCE
                              0.0,                          // DFLT_OUTPUTTOLERANCE
                              true,                         // share reference
                              false,                        // Sync Wit Master Clock Setting 
                              CyClockPlacement.Interconnect);   // placement
        }

        /// <summary>
        /// Chains to the parameterless constructor first so defaults and zeroed fields exist, then
        /// overrides source and desired frequency.
        /// </summary>
        public CyClockInfoPLL(string srcClkId, string lastKnownSrcClkName, 
                                double desiredFreq, byte desiredUnit)
            : this()
        {
            m_srcClkID.Value = srcClkId;
            m_srcClkName.Value = lastKnownSrcClkName;
            m_desiredFreq.Value = desiredFreq;
            m_desiredUnit.Value = desiredUnit;
        }

        public CyClockInfoPLL()
            : base(GUID, NAME, pvt_NAME, CreateDefaults())
        {
            m_p = 0;
            m_q = 0;
            m_divout = false;
            m_icp = 0;
        }

        /// <summary>
        /// Private; used by CloneForEditor, and copies the solver results along with base state.
        /// </summary>
        private CyClockInfoPLL(CyClockInfoPLL src)
            : base(src)
        {
            m_p = src.m_p;
            m_q = src.m_q;
            m_divout = src.m_divout;
            m_icp = src.m_icp;
        }
        #endregion

        #region Properties
        public override bool IsSyncWithMasterClockSettable
        {
            get
            {
                return false;
            }
        }

        public uint P
        {
            get
            {
                return m_p;
            }
        }

        public uint Q
        {
            get
            {
                return m_q;
            }
        }

        public bool DivOut
        {
            get
            {
                return m_divout;
            }
        }

        public int ICP
        {
            get
            {
                return m_icp;
            }
        }

        public override bool CanBeDisabled
        {
            get 
            {
                return true;
            }
        }

        public override bool CanBeDrivenBySourceOnlyClocks
        {
            get 
            {
                return false;
            }
        }

        public override bool CanConfigurePlacement
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Methods
        public override bool IsValidDesignWideReferenceSelection()
        {
            return true;
        }

        public override bool IsValidNewLocalReferenceSelection()
        {
            return true;
        }

        public override bool IsValidExistingLocalReferenceSelection()
        {
            return false;
        }

        public override bool IsToleranceUsed
        {
            get
            {
                // can't configure accuracy/tolerance
                return false;
            }
        }

        /// <summary>
        /// Accuracy always follows the reference clock.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        /// <summary>
        /// Clears the base solution and zeroes the solver outputs so stale P and Q are not
        /// exported.
        /// </summary>
        public override void ResetSolution()
        {
            ClearSolution(true, CyClkSolutionParts.All);
            m_p = 0;
            m_q = 0;
            m_divout = false;
            m_icp = 0;
        }

        /// <summary>
        /// Searches P and Q by brute force. Without a desired period it stops at once. A missing or
        /// disabled reference sets an error, while a reference already in error stops silently.
        /// </summary>
        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            if (DesiredPeriod == 0.0)
                return;

            // try to get actual period of reference
            CyP35ClockInfo src = model.pvt_GetClockById(SrcClkID);

            if (src == null)
            {
                SetError(String.Format(cyfitlib.DWR_Error_ReferenceNotFound, SrcClkName, this.DisplayName), CyClkSolutionParts.Reference);
                return;
            }

            if (!src.Enabled)
            {
                SetError(cyp3fit.DWR_Error_ReferenceIsDisabled, CyClkSolutionParts.Reference);
                return;
            }

            if (src.Error.IsNotOk)
                return;

            // Bounds are periods, so the smaller one belongs to the higher frequency: reference
            // period times Q must lie between the periods of 3 MHz and 1 MHz, i.e. the reference
            // frequency divided by Q must be 1 to 3 MHz.
            double refMinPeriod = CyFrequency.FreqToPeriod(3.0, CyFrequency.MHZ);
            double refMaxPeriod = CyFrequency.FreqToPeriod(1.0, CyFrequency.MHZ);
            // The reference itself must run between 1 and 48 MHz.
            double min2xDoubPeriod = CyFrequency.FreqToPeriod(48, CyFrequency.MHZ);
            double max2xDoubPeriod = CyFrequency.FreqToPeriod(1, CyFrequency.MHZ);
            double minPhaseFreq = 24;

            double maxPhaseFreq;
            // The upper output bound comes from the device's MaxPLLFreqMHz resource, or 100 MHz
            // without a selected device; the lower bound is 24 MHz.
            if (model.DeviceQuery != null && model.DeviceQuery.SelectedDevice != null)
            {
                CyDcResource dcResourceMaxPll = model.DeviceQuery.SelectedDevice.GetResource(CyDevCatRsc.MaxPLLFreqMHz);
                maxPhaseFreq = dcResourceMaxPll.DoubleValue;
            }
            else
            {
                maxPhaseFreq = 100;
            }

            double minPDF = CyFrequency.FreqToPeriod(maxPhaseFreq, CyFrequency.MHZ);
            double maxPDF = CyFrequency.FreqToPeriod(minPhaseFreq, CyFrequency.MHZ);

            // Targets faster than 67 MHz get ICP 3, all others 2.
            double minICPperiod = CyFrequency.FreqToPeriod(67, CyFrequency.MHZ);

            double myRefPeriod = src.ActualPeriod;
            double desiredPeriod = DesiredPeriod;

            double t1;
            double fp;
            double fs;
            double newPeriod;
            double dDesired;

            // Search space: P from 8 to 100, Q from 16 down to 1.
            uint minP = 8;
            uint maxP = 100;
            uint maxQ = 16;
            uint minQ = 1;

            uint locQ;
            bool firstFind = true;


            if (myRefPeriod == 0.0)
            {
                SetError(cyp3fit.DWR_Error_PLLReferenceFreqUnknown, CyClkSolutionParts.Reference);
                return;
            }

            if ((myRefPeriod < min2xDoubPeriod || myRefPeriod > max2xDoubPeriod))
            {
                SetError(cyp3fit.DWR_Error_PLLReferenceFreqRange, CyClkSolutionParts.Reference);
                return;
            }

            if (desiredPeriod < minPDF || desiredPeriod > maxPDF)
            {
                // The message reports the 24 MHz lower bound and the device-dependent upper bound.
                SetError(String.Format(cyp3fit.DWR_Error_PLLDesiredFreqRange, CyClockInfoPLL.pvt_NAME, minPhaseFreq, maxPhaseFreq), CyClkSolutionParts.Reference);
                return;
            }


            newPeriod = desiredPeriod;
            // Starts the best error at the largest ulong value so any candidate beats it;
            // firstFind also forces the first candidate to be taken.
            dDesired = t1 = 18446744073709551615;

            m_p = 0;
            m_q = 0;

            // Q counts down, and a candidate with equal error replaces the stored one, so ties end
            // at the smallest Q and, within one Q, the largest P. Example: a 24 MHz reference
            // allows Q from 8 to 16 (24/8 = 3, 24/16 = 1.5 MHz). For a 48 MHz target every P = 2Q
            // is exact, so when those errors compare equal, Q = 8 and P = 16 is kept.
            for (locQ = maxQ; locQ >= minQ; locQ--)
            {
                fs = myRefPeriod * locQ;
                if (fs < refMinPeriod || fs > refMaxPeriod)
                    continue;

                for (uint p = minP; p <= maxP; p++)
                {
                    // Candidate output period is reference period times Q over P; its absolute
                    // difference from the target is the error.
                    fp = myRefPeriod * locQ / p;
                    if (fp > newPeriod)
                        t1 = fp - newPeriod;
                    else
                        t1 = newPeriod - fp;
                    if (firstFind || t1 <= dDesired)
                    {
                        m_p = p;
                        m_q = locQ;
                        dDesired = t1;
                        firstFind = false;
                    }
                }
            }
            if (desiredPeriod < minICPperiod)
                m_icp = 3;
            else
                m_icp = 2;


            // calculate what clock would be based on 
            if (P != 0 && Q != 0)
            {
                // calculate actual period
                fp = myRefPeriod * Q / P;

                // Doubles the computed period when m_divout is set.
                if (m_divout)
                    fp = fp * 2;

                // Reached only when some Q fits the 1 to 3 MHz window; otherwise P and Q stay 0
                // and no solution is set. The stored period may differ from DesiredPeriod by the
                // remaining error.
                SetSolution(SrcClkID, SrcClkName, 0, fp, CyClockWaveform.Unspecified);
            }
        }

        /// <summary>
        /// Both solver versions share the same logic.
        /// </summary>
        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v1(model, sortedClocks);
        }

        /// <summary>
        /// Only an enabled PLL is checked, stopping at the first DRC that returns true; device
        /// speed checks run only after every reference check passes.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            // no further checks if this clock is off
            if (Enabled)
            {
                if (DRC_ReferenceExists(model))     return;
                if (DRC_ReferenceEnabled(model))    return;
                if (DRC_ReferenceHasError(model))   return;
                if (DRC_PLLReferenceLegalFrequency(model)) return;
                if (DRC_PLLReferenceIsLegal())      return;

                // only check clock speed if there's nothing wrong with the settings
                if (DRC_NotFasterThanDevice(model))     return;
                if (DRC_IsAutoStartedSrcAutoStarted(model))
                    return;
            }
        }

        public override CyClockInfo CloneForEditor()
        {
            CyClockInfoPLL cloned = new CyClockInfoPLL(this);
            return cloned;
        }
        protected override void DebuggerDisplay(StringBuilder sb)
        {
            sb.Append(" P=");
            sb.Append(this.P.ToString());
            sb.Append(" Q=");
            sb.Append(this.Q.ToString());
            sb.Append(" DivOut=");
            sb.Append(this.DivOut.ToString());
            sb.Append(" ICP=");
            sb.Append(this.ICP.ToString());
        }

        public override Dictionary<string, string> GetAPIParamDict(ICyClockModel model)
        {
            Dictionary<string, string> dict = base.GetAPIParamDict(model);

            dict.Add("PLL_P", this.P.ToString());
            dict.Add("PLL_Q", this.Q.ToString());

            // Encodes the source as a mux index: 0 for the IMO, 1 and 2 for two fixed clock IDs,
            // and a marker string for any other source.
            dict.Add("PLL_CLK_MUX", SrcClkID == CyClockInfoIMO.GUID ? "0" : 
                                    SrcClkID == "46B167E3-1786-4598-8688-AACCF18668D4" ? "1" :
                                    SrcClkID == "1F7CF08C-1B36-4851-9441-035049A4211B" ? "2" : "-1 /* illegal PLL reference */");

            return dict;
        }
        #endregion

        #region DRC Methods
        /// <summary>
        /// Allows a reference between 1 and 48 MHz. Here refMinPeriod is the period of 1 MHz, the
        /// longest allowed, and refMaxPeriod the period of 48 MHz, the shortest allowed.
        /// </summary>
        private bool DRC_PLLReferenceLegalFrequency(CyP35ClockModel model)
        {
            CyP35ClockInfo src = model.pvt_GetClockById(SrcClkID);
            double refMinPeriod = CyFrequency.FreqToPeriod(1.0, CyFrequency.MHZ);
            double refMaxPeriod = CyFrequency.FreqToPeriod(48, CyFrequency.MHZ);

            if (refMinPeriod < src.ActualPeriod || src.ActualPeriod < refMaxPeriod)
            {
                SetError(cyp3fit.DWR_Error_PLLReferenceFreqRange, CyClkSolutionParts.Reference);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts only the three source IDs that GetAPIParamDict maps to mux codes; any other
        /// source sets a Reference error and stops further checks.
        /// </summary>
        private bool DRC_PLLReferenceIsLegal()
        {
            if (this.SrcClkID != CyClockInfoIMO.GUID &&
                this.SrcClkID != "46B167E3-1786-4598-8688-AACCF18668D4" && 
                this.SrcClkID != "1F7CF08C-1B36-4851-9441-035049A4211B") 
            {
                SetError(cyp3fit.DWR_Error_ReferenceIllegal, CyClkSolutionParts.Reference);
                return true;
            }
            return false;
        }
         #endregion
    }
}
