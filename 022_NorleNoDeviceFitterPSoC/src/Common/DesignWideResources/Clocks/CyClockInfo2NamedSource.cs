/*
 * Models a clock divided down from a named source clock, in one of two modes: a hand-set integer
 * divider (ByHand) or a desired frequency from which a divider is searched (FromFreq). The
 * constructors and both Configure overloads record the source ID and name, the mode, and either
 * Divider or DesiredPeriod. PerformSolve looks up the source clock in the model and derives the
 * actual period from the source's actual period. CheckDRCs runs the base checks first and then
 * flags a missing solution. CloneForEditor makes the copy that DidDWREditorChange later compares
 * against the current settings.
 */
using System.ComponentModel;


using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal class CyClockInfo2NamedSource : CyClockInfo2DividedClk
    {
        /// <summary>
        /// Frequency-mode constructor: the fractional numerator and denominator go to the base as
        /// 0, because in FromFreq mode PerformSolve computes them.
        /// </summary>
        public CyClockInfo2NamedSource(string clkID,
                             string clkName,
                             string netlistName,
                             string srcID,
                             string srcName,
                             NorleNo.Common.Db.GarreTec.CyClockScope scope,
                             double desiredFreq,
                             byte unit,

                             bool useFractDivider,
                             string phaseAlignClkId,
                             string phaseAlignClkName
                             )
            : base(clkID, clkName, netlistName, scope, useFractDivider, 0, 0, phaseAlignClkId, phaseAlignClkName, DEFAULTS)
        {
            this.SrcClkID = srcID;
            this.SrcClkName = srcName;
            // The requested frequency in the given unit is turned into a period, and the solver
            // works only with DesiredPeriod.
            this.DesiredPeriod = CyFrequency.FreqToPeriod(desiredFreq, unit);
            this.DeriveType = CyClockDeriveType.FromFreq;
        }

        public CyClockInfo2NamedSource(string clkID,
                             string clkName,
                             string netlistName,
                             string srcID,
                             string srcName,
                             CyClockScope scope,
                             uint divider,
                             
                             bool useFractDivider,
                             uint fractDividerNumerator, uint fractDividerDenominator,
                             string phaseAlignClkId,
                             string phaseAlignClkName)
            : base(clkID, clkName, netlistName, scope, useFractDivider, fractDividerNumerator, fractDividerDenominator, phaseAlignClkId, phaseAlignClkName, DEFAULTS)
        {
            this.SrcClkID = srcID;
            this.SrcClkName = srcName;
            this.Divider = divider;
            this.DeriveType = CyClockDeriveType.ByHand;
        }

        /// <summary>
        /// Stores both the desired period and the divider, and useFreq picks which one PerformSolve
        /// uses; the other value stays stored.
        /// </summary>
        public CyClockInfo2NamedSource(string clkID,
                             string clkName,
                             string netlistName,
                             string srcID,
                             string srcName,
                             CyClockScope scope,
                             bool useFreq,
                             double desiredFreq,
                             byte unit,
                             uint divider,

                             bool useFractDivider,
                             uint fractDividerNumerator, uint fractDividerDenominator,
                             string phaseAlignClkId,
                             string phaseAlignClkName)
            : base(clkID, clkName, netlistName, scope, useFractDivider, fractDividerNumerator, fractDividerDenominator, phaseAlignClkId, phaseAlignClkName, DEFAULTS)
        {
            this.SrcClkID = srcID;
            this.SrcClkName = srcName;
            this.DesiredPeriod = CyFrequency.FreqToPeriod(desiredFreq, unit);
            this.Divider = divider;
            this.DeriveType = useFreq ? CyClockDeriveType.FromFreq : CyClockDeriveType.ByHand;
        }

        /// <summary>
        /// Restores settings from a stored config dictionary through the base class, with the same
        /// DEFAULTS as the other constructors.
        /// </summary>
        public CyClockInfo2NamedSource(string clkID, CyDictionary<string, CyResourceEntry> config)
            : base(clkID, config, DEFAULTS)
        {
        }

        //
        // Copy init constructor
        //

        private CyClockInfo2NamedSource(CyClockInfo2NamedSource src)
            : base(src)
        {
        }

        /// <summary>
        /// The no-solution check runs only when the base checks logged no error for this Id, so it
        /// does not add a second error to a clock that already has one.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            base.CheckDRCs(model, info);

            if (!model.ContainsError(Id))
            {
                DRC_HasSolution(model);
            }
        }

        /// <summary>
        /// Returns true when it adds an error; CheckDRCs ignores the result. A zero ActualPeriod or
        /// a zero Divider is treated as "no solution found".
        /// </summary>
        bool DRC_HasSolution(CyHobtoClockModel model)
        {
            if (ActualPeriod == 0.0 || Divider == 0)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_CantFindSolution);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Static readonly field, set by the static initializer before any instance constructor
        /// passes it to the base: ByDividerRange mode with Undefined scope.
        /// </summary>
        static readonly CyClockInfoDefaults DEFAULTS = CreateDefaults(CyClockDeriveType.ByDividerRange, CyClockScope.Undefined);

        //
        // implement abstract inherited methods
        //

        public override void ResetSolution()
        {
            // Only ByHand and FromFreq clocks lose their solution here; other derive types keep
            // theirs.
            switch (DeriveType)
            {
                case CyClockDeriveType.ByHand:
                case CyClockDeriveType.FromFreq:
                    ClearSolution(CyClkSolutionParts.Full);
                    break;
            }
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // The cast yields null when the model is not a CyHobtoClockModel; the divider-size
            // check gets that null, and the error path checks for it.
            CyHobtoClockModel hobtoModel = model as CyHobtoClockModel;

            NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoQuery srcClk = model.GetClockInfoQueryByID(this.SrcClkID);

            // When the source ID is not found in the model, SetSolution is not called at all.
            if (srcClk != null)
            {
                switch (DeriveType)
                {
                    case CyClockDeriveType.ByHand:
                        {
                            double actualPeriod;
                            if (FractDividerInUse)
                            {
                                // Period = source period × (Divider + numerator/denominator).
                                // Example: a 10 ns source, Divider 4, numerator 8 and denominator
                                // 32 gives 40 + 2.5 = 42.5 ns.
                                actualPeriod = (srcClk.ActualPeriod * this.Divider) + ((srcClk.ActualPeriod * FractDividerNumerator) / FractDividerDenominator);
                            }
                            else
                            {
                                // Example: a 10 ns (100 MHz) source with Divider 4 gives 40 ns, or
                                // 25 MHz.
                                actualPeriod = (srcClk.ActualPeriod * this.Divider);
                            }
                            SetSolution(SrcClkID, SrcClkName, Divider, actualPeriod, CyClockWaveform.Default);
                            break;
                        }
                    case CyClockDeriveType.FromFreq:
                        {
                            double actualPeriod;
                            uint divider, numerator;

                            if (FractDividerInUse)
                            {
                                // The denominator comes from the chip database, not from the
                                // stored value, and it is stored at 171 before the size check at
                                // 178 reads FractDividerDenominator.
                                IGarreTecChipQuery chip = model.DWRMgr.GetResourceModel(CyResourceType.S3Db) as IGarreTecChipQuery;
                                uint denominator = chip.ClkFractDividerDenominator;
                                // Uses the source's accuracy and this clock's tolerances to search
                                // a divider and numerator for the fixed chip denominator, and
                                // returns the period they give.
                                CyClockInfo2Auto.CalculateFractDividers(srcClk.ActualPeriod, srcClk.PlusAccuracyPercent, srcClk.MinusAccuracyPercent,
                                   this.DesiredPeriod, this.PlusTolerancePercent, this.MinusTolerancePercent,
                                   denominator,
                                   out divider, out numerator, out actualPeriod);
                                SetFractDividerNumerator(numerator);
                                SetFractDividerDenominator(denominator);
                            }
                            else
                            {
                                // The integer search is called with zero tolerances.
                                CyClockInfo2Auto.CalculateDividers(srcClk.ActualPeriod, srcClk.PlusAccuracyPercent, srcClk.MinusAccuracyPercent,
                                    this.DesiredPeriod, 0, 0, out divider, out actualPeriod);
                            }
                            // The solution is accepted only if the divider, and the denominator
                            // when fractional, fits some peripheral clock divider. Otherwise an
                            // error is set and no solution is stored.
                            if (CyHobtoClockInfo.DoesDividerSizeFitAnyPClkDiv(hobtoModel, divider, FractDividerDenominator, FractDividerInUse))
                            {
                                SetSolution(this.SrcClkID, SrcClkName, divider, actualPeriod, CyClockWaveform.Default);
                            }
                            else
                            {
                                // Default message. It is swapped for the NoAuto variant only on a
                                // device that is neither P35 nor M0S8, with a clock model present,
                                // where at most one clock ID counts as a valid new local
                                // reference.
                                string errorMessage = string.Format(cyp3fit.DWR_Error_NamedSourceRequestingChainedDividers, DisplayName);

                                if (model.DWRMgr != null && !CyDcUtils.IsP35(model.DWRMgr.SelectedDevice) && !CyDcUtils.IsM0S8(model.DWRMgr.SelectedDevice))
                                {
                                    if (hobtoModel != null)
                                    {
                                        int clockCount = 0;
                                        // Counts the model's clocks that IsValidNewLocalReference
                                        // accepts; a count of 0 or 1 selects the NoAuto message.
                                        foreach (string id in model.ClockIDs)
                                        {
                                            if (hobtoModel.IsValidNewLocalReference(id)) clockCount++;
                                        }
                                        if (clockCount <= 1)
                                        {
                                            errorMessage = string.Format(cyp3fit.DWR_Error_NamedSourceRequestingChainedDividersNoAuto, DisplayName);
                                        }
                                    }
                                }
                               
                                SetError(model, errorMessage);
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Switches to frequency mode; Divider is left as it was.
        /// </summary>
        public void Configure(string srcID, string srcName, double desiredFreq, byte unit)
        {
            this.SrcClkID = srcID;
            this.SrcClkName = srcName;
            this.DesiredPeriod = CyFrequency.FreqToPeriod(desiredFreq, unit);
            this.DeriveType = CyClockDeriveType.FromFreq;
        }

        /// <summary>
        /// Switches to divider mode and zeroes DesiredPeriod. The frequency overload, by contrast,
        /// leaves Divider untouched.
        /// </summary>
        public void Configure(string srcID, string srcName, uint divider)
        {
            this.SrcClkID = srcID;
            this.SrcClkName = srcName;
            this.Divider = divider;
            this.DesiredPeriod = 0;
            this.DeriveType = CyClockDeriveType.ByHand;
        }

        /// <summary>
        /// Returns true when the editor copy differs. Source ID and name must match first. Then
        /// ByHand compares only the divider, and FromFreq compares only the desired period; in
        /// both, a mode change also counts as a difference. Other modes compare only the source.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            bool same = (SrcClkID == clk.SrcClkID && SrcClkName == clk.SrcClkName);
            if (same)
            {
                switch (DeriveType)
                {
                    case CyClockDeriveType.ByHand:
                        same = (clk.DeriveType == CyClockDeriveType.ByHand && Divider == clk.Divider);
                        break;
                    case CyClockDeriveType.FromFreq:
                        same = (clk.DeriveType == CyClockDeriveType.FromFreq && DesiredPeriod == clk.DesiredPeriod);
                        break;
                    case CyClockDeriveType.None:
                    case CyClockDeriveType.Dependent:
                    case CyClockDeriveType.ByDividerRange:
                        same = true;
                        break;
                }
            }
            return !same;

        }

        /// <summary>
        /// Uses the private copy constructor, so the editor works on a separate instance.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyClockInfo2NamedSource(this);
        }
    }
}
