/*
 * Describes a clock derived from another named clock, either by a fixed divider or by a target
 * frequency that the solver turns into a divider. The value-based constructors record the source
 * clock's ID and name, store Divider, DesiredPeriod or both, and set DeriveType to DIVIDED or
 * NAMED_FREQ. The dictionary and cloning constructors leave all of this to the base. PerformSolve
 * looks up the source clock by ID, then either multiplies the source period by the divider or asks
 * CyM0S8ClockInfoAuto for the best integer or fractional divider. CheckDRCs reports a clock
 * without a solution once the base checks pass, and the Configure overloads and DidDWREditorChange
 * serve the editor.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyM0S8ClockInfoNamedSource : CyM0S8ClockInfoDividedClk
    {
        // source ID is a frequency
        public CyM0S8ClockInfoNamedSource(String clkID, String clkName, String netlistName, String srcID, String srcName, CyClockScope scope, double desiredFreq,
                                          byte unit, bool useFractDivider, String phaseAlignClkId, String phaseAlignClkName)
            : base(clkID, clkName, netlistName, scope, useFractDivider, 0, 0, phaseAlignClkId, phaseAlignClkName, DEFAULTS)
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
            // The requested frequency is stored as a period, and finding a divider is left to the
            // solver.
            DesiredPeriod = CyFrequency.FreqToPeriod(desiredFreq, unit);
            DeriveType = CyClockDeriveType.NAMED_FREQ;
        }

        // source ID is a clock and a divider is specified
        public CyM0S8ClockInfoNamedSource(String clkID, String clkName, String netlistName, String srcID, String srcName, CyClockScope scope, uint divider,
            bool useFractDivider, uint fractDividerNumerator, uint fractDividerDenominator, String phaseAlignClkId, String phaseAlignClkName)
            : base(clkID, clkName, netlistName, scope, useFractDivider, fractDividerNumerator,fractDividerDenominator, phaseAlignClkId, phaseAlignClkName, DEFAULTS)
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
            // Only the divider is set here; DesiredPeriod is not touched by this constructor.
            Divider = divider;
            DeriveType = CyClockDeriveType.DIVIDED;
        }

        // source ID is a clock and either a desired freq or divider is specified
        public CyM0S8ClockInfoNamedSource(String clkID, String clkName, String netlistName, String srcID, String srcName, CyClockScope scope, bool useFreq, double desiredFreq, byte unit,
                                          uint divider, bool useFractDivider, uint fractDividerNumerator, uint fractDividerDenominator, String phaseAlignClkId, String phaseAlignClkName)
            : base(clkID, clkName, netlistName, scope, useFractDivider, fractDividerNumerator, fractDividerDenominator, phaseAlignClkId, phaseAlignClkName, DEFAULTS) 
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
            DesiredPeriod = CyFrequency.FreqToPeriod(desiredFreq, unit);
            Divider = divider;
            // Both values are stored, and useFreq picks which one PerformSolve uses; the other is
            // kept but ignored while solving.
            DeriveType = useFreq ? CyClockDeriveType.NAMED_FREQ : CyClockDeriveType.DIVIDED;
        }

        /// <summary>
        /// Passes config and DEFAULTS to the base; nothing else is set here.
        /// </summary>
        public CyM0S8ClockInfoNamedSource(String clkID, CyDictionary<String, CyResourceEntry> config)
            : base(clkID, config, DEFAULTS)
        {
        }
        #region Cloning Constructor
        private CyM0S8ClockInfoNamedSource(CyM0S8ClockInfoNamedSource src)
            : base(src)
        {
        }
        #endregion

        #region DRCs
        /// <summary>
        /// The base checks run first, and the solution check is skipped when an error is already
        /// recorded for this clock, so such a clock does not also get the no-solution error.
        /// </summary>
        protected override void CheckDRCs(CyM0S8ClockModel model, CyElabInfo info)
        {
            base.CheckDRCs(model, info);

            if (!model.ContainsError(Id))
            {
                DRC_HasSolution(model);
            }
        }

        /// <summary>
        /// Returns true when it adds an error; a zero ActualPeriod or a zero Divider counts as no
        /// solution found.
        /// </summary>
        private bool DRC_HasSolution(CyM0S8ClockModel model)
        {
            if ((ActualPeriod == 0) || (Divider == 0))
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_CantFindSolution);
                return true;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Both derive types clear only the desired-source part of the solution, and other derive
        /// types leave the solution as it is.
        /// </summary>
        public override void ResetSolution()
        {
            switch (DeriveType)
            {
                case CyClockDeriveType.DIVIDED:     // no-break
                case CyClockDeriveType.NAMED_FREQ:
                    ClearSolution(CyClkSolutionPart.SOLUTION_PART_DESIRED_SOURCE);
                    break;
            }
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // When no clock has SrcClkID, nothing is solved and no error is set here. Derive types
            // other than the two below are also left unsolved.
            ICyClockInfoQuery srcClk = model.GetClockInfoQueryByID(SrcClkID);
            if (srcClk != null)
            {
                switch (DeriveType)
                {
                    case CyClockDeriveType.NAMED_FREQ:
                    case CyClockDeriveType.DIVIDED:

                        // divide down - always 50% duty cycle
                        if (DeriveType == CyClockDeriveType.DIVIDED)
                        {
                            // Example: a source ActualPeriod of 10 and a Divider of 4 give a
                            // period of 40. The waveform is always FIFTY.
                            SetSolution(SrcClkID, SrcClkName, Divider, srcClk.ActualPeriod * Divider, CyClockWaveform.FIFTY);
                            break;//divided case break;

                        }
                        // NAMED_FREQ
                        List<uint> dividerList;
                        uint newOptimalDivider;
                        double newOptimalPeriod;

                        if (FractDividerInUse)
                        {
                            // Precondition: the CHIP resource model implements IGarreTecChipQuery,
                            // because the cast result is used without a null check. The
                            // denominator is fixed by the chip, so only the numerator and the
                            // integer divider are searched.
                            IGarreTecChipQuery chipQuery = model.DWRMgr.GetResourceModel(CyResourceType.CHIP) as IGarreTecChipQuery;
                            uint newOptimalFractDividerDenominator = chipQuery.ClkFractDividerDenominator;
                            uint newOptimalFractDividerNumerator;

                            // Searches with the source period and accuracy against DesiredPeriod
                            // and this clock's tolerances. The numerator and denominator are
                            // stored before the divider-count check, so they stay set even when
                            // the result is rejected below.
                            dividerList = CyM0S8ClockInfoAuto.CalculateFractDividers(
                                srcClk.ActualPeriod, srcClk.PlusAccuracyPercent, srcClk.MinusAccuracyPercent,
                                DesiredPeriod, PlusTolerancePercent, MinusTolerancePercent, newOptimalFractDividerDenominator,
                                out newOptimalDivider, out newOptimalFractDividerNumerator,  out newOptimalPeriod);

                            SetFractDividerNumerator(newOptimalFractDividerNumerator);
                            SetFractDividerDenominator(newOptimalFractDividerDenominator);
                        }
                        else
                        {
                            // The integer path passes 0 for both tolerances and only reports the
                            // divider and period found.
                            dividerList = CyM0S8ClockInfoAuto.CalculateDividers(srcClk.ActualPeriod, srcClk.PlusAccuracyPercent, srcClk.MinusAccuracyPercent,
                                                                            DesiredPeriod, 0, 0, out newOptimalDivider, out newOptimalPeriod);
                        }

                        // A one-entry list means a single divider reaches the target. Any other
                        // count, an empty list included, sets an error that names this clock.
                        if (dividerList.Count == 1)  // can't have chained dividers
                        {
                            SetSolution(SrcClkID, SrcClkName, newOptimalDivider, newOptimalPeriod, CyClockWaveform.FIFTY);
                        }
                        else
                        {
                            SetError(model, String.Format(cyp3fit.DWR_Error_NamedSourceRequestingChainedDividers, DisplayName));
                        }
                        break;
                }
            }
        }

        // used by the interface to changing the desired frequency
        public void Configure(String srcID, String srcName, double desiredFreq, byte unit)
        {
            // Switches to frequency mode; Divider keeps its old value, which PerformSolve ignores
            // in this mode.
            SrcClkID = srcID;
            SrcClkName = srcName;
            DesiredPeriod = CyFrequency.FreqToPeriod(desiredFreq, unit);
            DeriveType = CyClockDeriveType.NAMED_FREQ;
        }

        // used by the interface for changing a divider
        public void Configure(String srcID, String srcName, uint divider)
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
            Divider = divider;
            // Zeroing DesiredPeriod leaves only the divider to describe the clock.
            DesiredPeriod = 0;
            DeriveType = CyClockDeriveType.DIVIDED;
        }

        /// <summary>
        /// Returns true when clk differs in what the editor can change: the source ID or name, the
        /// derive type, and then the divider for DIVIDED or the desired period for NAMED_FREQ. For
        /// any other derive type of this clock, only the source is compared.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            bool isSame = (SrcClkID == clk.SrcClkID) && (SrcClkName == clk.SrcClkName);
            if (isSame)
            {
                switch (DeriveType)
                {
                    case CyClockDeriveType.DIVIDED:
                        isSame = (clk.DeriveType == CyClockDeriveType.DIVIDED) && (Divider == clk.Divider);
                        break;

                    case CyClockDeriveType.NAMED_FREQ:
                        isSame = (clk.DeriveType == CyClockDeriveType.NAMED_FREQ) && (DesiredPeriod == clk.DesiredPeriod);
                        break;

                    default:
                        isSame = true;
                        break;
                }
            }
            return !isSame;
        }

        public override CyClockInfo CloneForEditor()
        {
            // Copies through the private cloning constructor, which passes everything to the base.
            CyM0S8ClockInfoNamedSource clk = new CyM0S8ClockInfoNamedSource(this);

            return clk;
        }

        /// <summary>
        /// Being static, it is initialized before any constructor passes it to the base. The
        /// NAMED_SOURCE type and GLOBAL scope are defaults; the value-based constructors overwrite
        /// DeriveType.
        /// </summary>
        static readonly CyClockInfoDefaults DEFAULTS = CyM0S8ClockInfoDividedClk.CreateDefaults(
                                      CyClockDeriveType.NAMED_SOURCE, CyClockScope.GLOBAL);
    }
}
