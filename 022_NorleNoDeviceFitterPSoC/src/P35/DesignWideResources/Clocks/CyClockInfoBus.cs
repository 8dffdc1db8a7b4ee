/*
 * Models the fixed, global bus clock that is derived from the master clock. Its period comes
 * either from a fixed divider or from a desired frequency. The use-divider flag is a persisted
 * config property: the non-copy constructors create it through InstantiateConfigProperties before
 * setting it, and clones get their own copy. Both solve versions check the reference clock in the
 * same order, then take the divider branch, the solver branch or an error; they differ only in
 * which auto-solver finds the divisor. CheckDRCs runs its rules in a fixed order and stops at the
 * first one that reports, ending with a USB speed rule kept in this class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    public class CyClockInfoBus : CyP35ClockInfo
    {
        #region Variables

        public const string GUID = "75C2148C-3656-4d8a-846D-0CAE99AB6FF7";
        private const string NAME = "BUS_CLK";
        internal const string pvt_NAME = "BUS_CLK";
        private const bool DEFAULT_USE_DIVIDER = true;
        private const uint DEFAULT_DIVIDER = 1;
        private const string DEFAULT_SRC_ID = "61737EF6-3B74-48f9-8B91-F7473A442AE7";
        private const string DEFAULT_SRC_NAME = "MASTER_CLK";

        // config items
        private const string CLK_KEY_BUS_USEDIVIDER = "clk_key_bus_usedivider";

        /// <summary>
        /// Persisted flag: the divider constructor sets it true and the frequency constructor sets
        /// it false. ResetSolution reads it to decide whether the divider is also cleared.
        /// </summary>
        private CyClockInfoBoolProperty m_useDividerProp;

        #endregion


        #region Properties

        public override bool IsSyncWithMasterClockSettable { get { return false; } }

        /// <summary>
        /// Hands the use-divider flag to the base for persistence, whatever onlyPersistedProperties
        /// asks for.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield return m_useDividerProp;
        }

        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            // Global scope, master-derived, divider 1, no desired frequency, zero tolerances,
            // fixed placement, with the default master clock as source.
            return new CyP35ClockInfoDefaults(NAME, NAME, DEFAULT_USE_DIVIDER, CyClockScope.GLOBAL,
                CyClockDeriveType.MASTER, DEFAULT_DIVIDER, 0.0, 0,
                DEFAULT_SRC_ID, DEFAULT_SRC_NAME, 0, 0, true, true, CyClockPlacement.FIXED);
        }

        #endregion


        #region Constructors

        /// <summary>
        /// not valid until MASTER_CLK is set.
        /// </summary>
        internal CyClockInfoBus()
            : this(DEFAULT_DIVIDER)
        {
        }

        /// <summary>
        /// Frequency mode. m_useDividerProp belongs to this class and the base constructor does not
        /// create it, so it must be instantiated before its Value is set. Without that, the
        /// assignment below would hit a null reference.
        /// </summary>
        internal CyClockInfoBus(double desiredFreq, byte freqUnit)
            : base(GUID, NAME, NAME, CreateDefaults())
        {
            InstantiateConfigProperties();

            m_desiredFreq.Value = desiredFreq;
            m_desiredUnit.Value = freqUnit;
            m_useDividerProp.Value = false;
         }

        /// <summary>
        /// Divider mode. The parameterless constructor lands here with divider 1, so the first
        /// solve yields the source period times 1.
        /// </summary>
        internal CyClockInfoBus(uint divider)
            : base(GUID, NAME, NAME, CreateDefaults())
        {
            InstantiateConfigProperties();

            m_divider.Value = divider;
            m_useDividerProp.Value = true;
        }

        /// <summary>
        /// The base copies the shared settings. The flag gets a new property object, so editing a
        /// clone cannot change the original's flag.
        /// </summary>
        internal CyClockInfoBus(CyClockInfoBus other)
            : base(other)
        {
            m_useDividerProp = new CyClockInfoBoolProperty(other.m_useDividerProp);
        }

        private void InstantiateConfigProperties()
        {
            m_useDividerProp = new CyClockInfoBoolProperty(CLK_KEY_BUS_USEDIVIDER, DEFAULT_USE_DIVIDER);
        }

        #endregion

        #region Properties

        public bool UsingDivider
        {
            get { return m_useDividerProp.Value; }
        }

        /// <summary>
        /// This bus clock is always on, fixed in place and unusable as a design-wide or new local
        /// reference. Only an existing local reference selection is accepted.
        /// </summary>
        public override bool CanBeDisabled { get { return false; } }
        
        public override bool CanBeDrivenBySourceOnlyClocks { get { return false; } }

        public override bool CanConfigurePlacement { get { return false; } }

        public override bool IsValidDesignWideReferenceSelection() { return false; }

        public override bool IsValidNewLocalReferenceSelection() { return false; }

        public override bool IsValidExistingLocalReferenceSelection() { return true; }

        protected internal override bool IsLegalDesignWideReference() { return false; }

        protected internal override bool IsLegalLocalReference() { return false; }

        public override bool IsToleranceUsed { get { return false; } }

        #endregion


        #region overrides

        /// <summary>
        /// Accuracy is not computed here; it is taken from the reference clock through the shared
        /// static helper.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        public override void ResetSolution()
        {
            // In frequency mode the divider is a solve result, so its part is added to the cleared
            // parts. In divider mode it is the user's setting and is not added.
            var parts = CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ALLBUT_ERROR;
            if (!UsingDivider) parts |= CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_DIVIDER;
            ClearSolution(true, parts );
        }
        
        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);

            // Each reference failure records an error part and returns before any solution is set.
            // The last check matters because the divider product below needs a known, non-zero
            // source period.
            if (srcClk == null)
            {
                SetError(string.Format(FitLib.cyfitlib.DWR_Error_ReferenceNotFound, SrcClkName, DisplayName), CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }
            if (!srcClk.Enabled)
            {
                SetError(cyp3fit.DWR_Error_ReferenceIsDisabled, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }
            if (srcClk.Error.IsNotOk)
            {
                SetError(String.Format(cyp3fit.DWR_Error_ReferenceContainsError, srcClk.DisplayName), CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }
            if (srcClk.ActualPeriod == 0)
            {
                SetError(cyp3fit.DWR_Error_RefFreqUnknownNeedDivider, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }

            // A positive divider wins over a desired frequency: period = source period × divider.
            // For example, a 20 ns source with divider 3 gives 60 ns.
            if (Divider > 0)
            {
                SetSolution(SrcClkID, SrcClkName, Divider, srcClk.ActualPeriod * Divider, CyClockWaveform.Divided);
            }
            else if (DesiredPeriod > 0)
            {
                // The solver's divider is accepted only in 1..65535 (ushort.MaxValue). A result of
                // 0 or 65536 records the illegal-divider error instead of a solution.
                CyClkSolutionInfo solution = CyAutoClockSolver_v1.FindDivisor(this, srcClk);
                if ((1 <= solution.Divider) &&
                    (solution.Divider <= ushort.MaxValue))
                    SetSolution(SrcClkID, SrcClkName, solution.Divider, solution.Period, CyClockWaveform.Divided);
                else
                    SetError(cyp3fit.DWR_Error_IllegalDivider, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
            }
            else
            {
                // Reached only when neither a divider nor a desired period was given.
                SetError(cyp3fit.DWR_Error_MustSpecifiyDividerOrFreq, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
            }
        }

        /// <summary>
        /// Same sequence as PerformSolve_v1, except that the divisor search uses
        /// CyAutoClockSolver_v2. A change to the checks has to be made in both methods.
        /// </summary>
        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);

            if (srcClk == null)
            {
                SetError(string.Format(FitLib.cyfitlib.DWR_Error_ReferenceNotFound, SrcClkName, DisplayName), CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }
            if (!srcClk.Enabled)
            {
                SetError(cyp3fit.DWR_Error_ReferenceIsDisabled, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }
            if (srcClk.Error.IsNotOk)
            {
                SetError(String.Format(cyp3fit.DWR_Error_ReferenceContainsError, srcClk.DisplayName), CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }
            if (srcClk.ActualPeriod == 0)
            {
                SetError(cyp3fit.DWR_Error_RefFreqUnknownNeedDivider, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
                return;
            }

            if (Divider > 0)
            {
                SetSolution(SrcClkID, SrcClkName, Divider, srcClk.ActualPeriod * Divider, CyClockWaveform.Divided);
            }
            else if (DesiredPeriod > 0)
            {
                CyClkSolutionInfo solution = CyAutoClockSolver_v2.FindDivisor(this, srcClk);
                if((1 <= solution.Divider) &&
                   (solution.Divider <= ushort.MaxValue))
                    SetSolution(SrcClkID, SrcClkName, solution.Divider, solution.Period, CyClockWaveform.Divided);
                else
                    SetError(cyp3fit.DWR_Error_IllegalDivider, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
            }
            else
            {
                SetError(cyp3fit.DWR_Error_MustSpecifiyDividerOrFreq, CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_ERROR);
            }
        }

        /// <summary>
        /// Each rule returns true to end the chain; DRC_CorrectSpeedForUSB shows the pattern by
        /// returning true right after SetError. So at most one later rule runs after a failure, and
        /// the last rule's result is not needed.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, NorleNo.Common.Db.GarreTec.CyElabInfo info)
        {
            if(DRC_Enabled(model)) return;
            if(DRC_ReferenceExists(model)) return;
            if (DRC_ReferenceEnabled(model))return;
            if (DRC_ReferenceHasError(model))return;
            if (DRC_ReferenceFreqKnown(model))return;
            if (DRC_LegalDivider()) return;

            if (DRC_NotFasterThanDevice(model)) return;

            if (DRC_IsAutoStartedSrcAutoStarted(model)) return;

            if (DRC_CorrectSpeedForUSB(model)) return;
            DRC_DesiredFreqNoFasterThanSourceFreq(model);
        }

        /// <summary>
        /// Applies only when the design uses USB. The bus clock's actual frequency must then be at
        /// least 24 MHz.
        /// </summary>
        private bool DRC_CorrectSpeedForUSB(CyP35ClockModel model)
        {
            if (model.USBUsedInDesign)
            {
                var device = model.DeviceQuery.SelectedDevice;

                NorleNo.Common.Base.CyFrequency freq =
                    NorleNo.Common.Base.CyFrequency.PeriodToFreq(ActualPeriod);

                // GetFrequencyIn with MHZ_UNIT yields megahertz. A 12 MHz bus clock gives 12 < 24
                // and fails; exactly 24 passes.
                double hertz = freq.GetFrequencyIn(NorleNo.Common.Base.CyFrequency.MHZ_UNIT);
                if (hertz < 24)
                {
                    // Recorded with CYCLK_SOLUTIONPARTS_NONE, unlike the other errors in this
                    // class, which pass the ERROR part.
                    SetError(
                        cyp3fit.DWR_Error_BUSClkMisconfigForUSB_NewRevs,
                        CyClockInfo.CyClkSolutionParts.CYCLK_SOLUTIONPARTS_NONE);
                    return true;
                }
            }

            return false;
        }
        #endregion


        #region Clone

        public override CyClockInfo CloneForEditor()
        {
            // Uses the copy constructor, so the editor works on separate flag objects.
            var cloneMe = new CyClockInfoBus(this);
            return cloneMe;
        }

        #endregion
    }


}
