/*
 * Solves an automatically derived divided clock: from a desired frequency and tolerance, it picks
 * an integer divider, or an integer plus fractional divider, of the model's divider source clock.
 * PerformSolve reads the source clock's actual frequency and accuracy from the model. Depending on
 * FractDividerInUse, it then calls CalculateDividers or CalculateFractDividers. Both reduce the
 * chosen divider to a list of values that each fit in 16 bits with FactorDividerInto16BitValues,
 * and multiply them back with Multiply. A solution is stored only when that list has at most two
 * entries; the count and list stay in fields read by NumDividersUsed and Dividers until
 * ResetSolution clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    /// <summary>
    /// Solving always works on periods, so the requested frequency is turned into DesiredPeriod
    /// once and every range below is built around periods.
    /// </summary>
    class CyClockInfo2Auto : CyClockInfo2DividedClk
    {
        #region Clock Config Properties

        #endregion

        #region Class/Subclass Methods

        /// <summary>
        /// Subclasses call this form to supply their own defaults; it converts freq and unit to a
        /// period and marks the derive type as AutoSelect.
        /// </summary>
        protected CyClockInfo2Auto(
            string clkID,
            string clkName,
            string netlistName,
            CyClockScope scope,
            double freq,
            byte unit,
            bool checkTolerance,
            double plusTolerance,
            double minusTolerance,
            bool useFractDivider,
            string phaseAlignClkID,
            string phaseAlignClkName,
            CyClockInfoDefaults defaults
            )
            : base(clkID, 
                   clkName, 
                   netlistName,
                   scope,
                   useFractDivider, 
                   0,
                   0,
                   phaseAlignClkID,
                   phaseAlignClkName,
                   defaults
                  )
        {
            DesiredPeriod = CyFrequency.FreqToPeriod(freq, unit);
            CheckTolerance = checkTolerance;
            PlusTolerancePercent = plusTolerance;
            MinusTolerancePercent = minusTolerance;

            DeriveType = CyClockDeriveType.AutoSelect;
        }

        /// <summary>
        /// Public form that uses this class's own DEFAULTS.
        /// </summary>
        public CyClockInfo2Auto(
            string clkID,
            string clkName,
            string netlistName,
            CyClockScope scope,
            double freq,
            byte unit,
            bool checkTolerance,
            double plusTolerance,
            double minusTolerance,
            bool useFractDivider,
            string phaseAlignClkID,
            string phaseAlignClkName
        )
            : this(clkID, 
                   clkName, 
                   netlistName, 
                   scope, 
                   freq, 
                   unit, 
                   checkTolerance, 
                   plusTolerance, 
                   minusTolerance, 
                   useFractDivider,
                   phaseAlignClkID,
                   phaseAlignClkName,
                   DEFAULTS)
        {
        }

        /// <summary>
        /// Loads the clock from a stored config with defaults chosen by a subclass.
        /// </summary>
        protected CyClockInfo2Auto(string clkID, CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults)
            : base(clkID, config, defaults)
        {
        }

        public CyClockInfo2Auto(string clkID, CyDictionary<string, CyResourceEntry> config)
            : base(clkID, config, DEFAULTS)
        {
        }

        /// <summary>
        /// Used by CloneForEditor; m_numDividersUsed and m_dividers are not copied here, so a clone
        /// starts with one divider used and an empty list until it is solved again.
        /// </summary>
        protected CyClockInfo2Auto(CyClockInfo2Auto src) : base(src) 
        { 
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // Base DRCs run first. The solution and tolerance checks run only when no error is
            // recorded for this clock yet.
            base.CheckDRCs(model, info);

            if (!model.ContainsError(Id))
            {
                // DRC_HasSolution returns true when it has just reported a missing solution, so
                // the tolerance check runs only for a clock that has one.
                if (!DRC_HasSolution(model))
                {
                    DRC_WithinTolerance(model);
                }
            }

            // The preserved-name check runs whether or not earlier checks failed.
            DRC_IsPreservedClockName(model);
        }

        private bool DRC_HasSolution(CyHobtoClockModel model)
        {
            // PerformSolve stores nothing when more than two 16-bit dividers are needed, so
            // ActualPeriod or Divider can remain zero and land here.
            if (ActualPeriod == 0 || Divider == 0)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_CantFindSolution);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the clock name is preserved
        /// </summary>
        protected override bool DRC_IsPreservedClockName(CyHobtoClockModel model)
        {
            // The pump clock subclass overrides this to report nothing for its own name.
            if (model.IsPreservedClockName(DisplayName))
            {
                SetError(model, string.Format(cyp3fit.DWR_Error_ClockNamePreserved, DisplayName));
                return true;
            }

            return false;
        }

        /// <summary>
        /// PerformSolve honours the tolerance percentages only when this and CheckTolerance are
        /// both true; subclasses returning false solve with zero tolerance.
        /// </summary>
        public override bool UseTolerance { get { return true; } }

        #endregion

        #region CyClockInfo ICyClockInfoQuery Implementation

        /// <summary>
        /// Set by PerformSolve to the size of the divider list and reset to 1 by ResetSolution.
        /// </summary>
        public override int NumDividersUsed { get { return m_numDividersUsed; } }

        public override IEnumerable<uint> Dividers { get { return m_dividers; } }

        #endregion

        #region CyClockInfo Method

        protected override void PerformSolve(ICyClockModel model)
        {
            // The source is whatever clock the model names as the divider source, and all ratios
            // below use its actual frequency rather than a nominal one.
            var srcClockID = model.DividerSourceClockId;
            var srcFreq = model.GetClockActualFreq(srcClockID);

            var srcPeriod = CyFrequency.FreqToPeriod(srcFreq.FreqValue, srcFreq.Unit);

            // Zero tolerance makes the desired range collapse onto the desired period itself.
            var plusTolerance = UseTolerance && CheckTolerance ? PlusTolerancePercent : 0.0;
            var minusTolerance = UseTolerance && CheckTolerance ? MinusTolerancePercent : 0.0;

            var plusAccuracy = model.GetClockPlusAccuracyPercent(srcClockID);
            var minusAccuracy = model.GetClockMinusAccuracyPercent(srcClockID);

            // The two branches below differ only in how the divider is computed and in whether a
            // fractional numerator and denominator are recorded.
            var useFractDivider = FractDividerInUse;

            if (useFractDivider)
            {
                uint intDivider;
                uint fractDividerNumerator;
                double actualPeriod;

                // The fractional denominator comes from the chip resource model, so the numerator
                // computed below is always in units of that chip's denominator.
                var s3dbChip = model.DWRMgr.GetResourceModel(CyResourceType.Chip) as IGarreTecChipQuery;
                var factDividerDenominator = s3dbChip.ClkFractDividerDenominator;

                var cuDividers = CalculateFractDividers(
                                    srcPeriod,
                                    plusAccuracy,
                                    minusAccuracy,
                                    DesiredPeriod,
                                    plusTolerance,
                                    minusTolerance,
                                    factDividerDenominator,
                                    out intDivider,
                                    out fractDividerNumerator,
                                    out actualPeriod);

                // More than two 16-bit values cannot be used, so no solution is recorded in that
                // case and DRC_HasSolution reports it later.
                if (cuDividers.Count <= 2)
                {
                    var srcClockDisplayName = model.GetClockDisplayName(srcClockID);
                    m_numDividersUsed = cuDividers.Count;
                    m_dividers = new CyVector<uint>(cuDividers);
                    // The integer part goes to SetSolution as the divider, and the fractional part
                    // is held as numerator and denominator.
                    SetFractDividerNumerator(fractDividerNumerator);      // This DWR clock now has a fract divider
                    SetFractDividerDenominator(factDividerDenominator);
                    SetSolution(srcClockID, srcClockDisplayName, intDivider, actualPeriod, CyClockWaveform.HighLowHigh);
                }
            }
            else
            {
                uint divider;
                double actualPeriod;
                var cuDividers = CalculateDividers(srcPeriod,
                                                   plusAccuracy,
                                                   minusAccuracy,
                                                   DesiredPeriod,
                                                   plusTolerance,
                                                   minusTolerance,
                                                   out divider,
                                                   out actualPeriod);

                if (cuDividers.Count <= 2)
                {
                    var srcClockDisplayName = model.GetClockDisplayName(srcClockID);
                    m_numDividersUsed = cuDividers.Count;
                    m_dividers = new CyVector<uint>(cuDividers);
                    SetSolution(srcClockID, srcClockDisplayName, divider, actualPeriod, CyClockWaveform.HighLowHigh);
                }
            }
        }

        // this method returns fractional dividers whose denominator is ClkFractDividerDenominator
        // but its aware of SRSS limitations so integerDivider == 1 and fractDividerNumerator != 0 is
        // not possible.  The CalculateDividers method is similar except that it returns nonfractional
        // dividers.
        internal static List<uint> CalculateFractDividers(
            double srcActualPeriod,
            double srcPlusAccuracy,
            double srcMinusAccuracy,
            double desiredPeriod,
            double plusTolerance,
            double minusTolerance,
            uint factDividerDenominator,
            out uint integerDivider,
            out uint fractDividerNumerator,
            out double actualPeriod)
        {
            // Example with source period 20, desired period 50 and denominator 32: floor(2.5)
            // gives 2, factoring keeps [2], the remainder is 10, and the ratio of 0.5 rounds to
            // numerator 16. The actual period becomes 20 * (2 + 16/32) = 50. A desired period
            // below the source period floors to 0 and is raised to 1.
            integerDivider = (uint)(Math.Floor(desiredPeriod / srcActualPeriod));

            if (integerDivider == 0)
            {
                integerDivider = 1;
            }

            var dividers = FactorDividerInto16BitValues(
                            srcActualPeriod,
                            srcPlusAccuracy,
                            srcMinusAccuracy,
                            desiredPeriod,
                            plusTolerance,
                            minusTolerance,
                            integerDivider);

            // Factoring can replace an over-range divider with a neighbour, so the integer part is
            // recomputed from the factors before the remainder is taken.
            integerDivider = Multiply(dividers);

            actualPeriod = srcActualPeriod * integerDivider;

            var remainder = desiredPeriod - actualPeriod;

            var orgRemainder = remainder;
            var ratio = orgRemainder / srcActualPeriod;


            // The part of the desired period left after the integer divider, measured in source
            // periods, is scaled to the denominator and rounded.
            var numerator = (uint)Math.Round(ratio * factDividerDenominator);
            fractDividerNumerator = numerator;

            actualPeriod = srcActualPeriod * (integerDivider + ((double)fractDividerNumerator / factDividerDenominator));

            //Computing Fractional Values
            if (integerDivider == 1)
            {
                // With integer divider 1, no fraction is kept. For example, source 20 and desired
                // 35 with denominator 32 gives numerator 24, which is above 16, so the divider
                // becomes 2 and the period 40. Desired 25 gives numerator 8, so the divider stays
                // 1 and the period 20.
                if (fractDividerNumerator > 16) // S4666
                {
                    //this scenario cannot be achieved therefore
                    //the values are set as integerDivider == 2 and FractionalDividerNumerator == 0
                    integerDivider = 2;
                    dividers[0] = 2;
                }

                fractDividerNumerator = 0;
                actualPeriod = srcActualPeriod * integerDivider;
            }

            return dividers;
        }

        internal static List<uint> CalculateDividers(
            double srcActualPeriod,
            double srcPlusAccuracy,
            double srcMinusAccuracy,
            double desiredPeriod,
            double plusTolerance,
            double minusTolerance,
            out uint divider,
            out double actualPeriod)
        {
            // Period and tolerances start as requested and are replaced only when the requested
            // range has to be widened to the source accuracy below.
            var period = desiredPeriod;
            var cuPlusTolerance = plusTolerance;
            var cuMinusTolerance = minusTolerance;

            var designSpec = new CyClkRange(desiredPeriod, minusTolerance, plusTolerance);

            // Both ranges are centred on the desired period, so this compares only the tolerance
            // percentages with the source accuracy percentages.
            var srcClk = new CyClkRange(desiredPeriod, srcMinusAccuracy, srcPlusAccuracy);

            if (!designSpec.Contains(srcClk))
            {
                // When both tolerances are narrower than the accuracies, the spec is kept
                // unchanged. Otherwise the range is adjusted from whichever side is narrower than
                // the source, and its period and percentages are used from here on.
                if (!((minusTolerance < srcMinusAccuracy) && (plusTolerance < srcPlusAccuracy)))
                {
                    var cuADR = new CyClkRange(desiredPeriod, minusTolerance, plusTolerance);
                    if (minusTolerance < srcMinusAccuracy)
                        cuADR.AdjustFromMinus(srcMinusAccuracy);
                    else if (plusTolerance < srcPlusAccuracy)
                        cuADR.AdjustFromPlus(srcPlusAccuracy);

                    cuPlusTolerance = cuADR.PlusPercent;
                    cuMinusTolerance = cuADR.MinusPercent;
                    period = cuADR.Period;
                }
            }

            // The desired divider is chosen with the possibly adjusted period but the original
            // tolerances, while factoring below uses the adjusted tolerances.
            var desiredDivider = CalculateDesiredDivider(srcActualPeriod,
                                                          srcPlusAccuracy,
                                                          srcMinusAccuracy,
                                                          period,
                                                          plusTolerance,
                                                          minusTolerance);


            var dividers = FactorDividerInto16BitValues(
                                srcActualPeriod,
                                srcPlusAccuracy,
                                srcMinusAccuracy,
                                period,
                                cuPlusTolerance,
                                cuMinusTolerance,
                                desiredDivider);

            // The product of the factors can differ from desiredDivider when a prime above 16 bits
            // was moved to a neighbour, so the actual period is taken from the product.
            divider = Multiply(dividers);
            actualPeriod = srcActualPeriod * divider;

            return dividers;
        }

        // If desiredDivider * actualPeriod is outside either
        // ERRRangePlus or ERRRangeMinus, try the other integer, improving
        // the chance of getting inside the range of allowable values.
        private static uint CalculateDesiredDivider(
            double actualPeriod,
            double srcPlusAccuracy,
            double srcMinusAccuracy,
            double desiredPeriod,
            double plusTolerance,
            double minusTolerance)
        {
            uint desiredDivider;
            // Both neighbouring integers are tried, each raised to at least 1. The one whose
            // period range fits inside the desired range while the other does not is preferred.
            var iceil = (uint)Math.Ceiling(desiredPeriod / actualPeriod);
            if (iceil == 0) iceil = 1;

            var ifloor = (uint)Math.Floor(desiredPeriod / actualPeriod);
            if (ifloor == 0) ifloor = 1;

            var desiredRange = new CyClkRange(desiredPeriod, minusTolerance, plusTolerance);
            var iceilRange = new CyClkRange(actualPeriod * iceil, srcMinusAccuracy, srcPlusAccuracy);
            var ifloorRange = new CyClkRange(actualPeriod * ifloor, srcMinusAccuracy, srcPlusAccuracy);
            if (desiredRange.Contains(iceilRange) && !desiredRange.Contains(ifloorRange))
                desiredDivider = iceil;
            else if (desiredRange.Contains(ifloorRange) && !desiredRange.Contains(iceilRange))
                desiredDivider = ifloor;
            else
            {
                // When both fit or neither does, the ratio is rounded with ties to even. For
                // example, 25 / 10 gives 2 and 35 / 10 gives 4; when ceiling and floor are equal,
                // as for 30 / 10, both fit and 3 results.
                desiredDivider = (uint)Math.Round(desiredPeriod / actualPeriod, MidpointRounding.ToEven);
                if (desiredDivider == 0)
                    desiredDivider = 1;
            }

            return desiredDivider;
        }

        // factors a number into multiples and sums of 16b dividers that
        // are as close as possible to the original desired period
        private static List<uint> FactorDividerInto16BitValues(
            double srcActualPeriod,
            double srcPlusAccuracy,
            double srcMinusAccraucy,
            double desiredPeriod,
            double plusTolerance,
            double minusToleranace,
            uint desiredDivider)
        {
            var dividers = new List<uint>();

            // A divider up to 65535 is kept as a single entry.
            if (desiredDivider <= ushort.MaxValue)
                dividers.Add(desiredDivider);
            else
            {
                var composite = true;
                // Trial division runs from the square root downward, and the first factor found
                // splits the divider into two parts that are each factored again. For example,
                // 70000 has no divisor from 264 down to 251 and splits at 250 into [280, 250].
                // These are not merged, since their product exceeds 65535.
                for (var index = (uint)Math.Sqrt(desiredDivider); index > 1; index--)
                {
                    if (desiredDivider % index == 0)
                    {
                        dividers.AddRange(FactorDividerInto16BitValues(
                                            srcActualPeriod,
                                            srcPlusAccuracy,
                                            srcMinusAccraucy,
                                            desiredPeriod,
                                            plusTolerance,
                                            minusToleranace,
                                            desiredDivider / index));

                        dividers.AddRange(FactorDividerInto16BitValues(
                                            srcActualPeriod,
                                            srcPlusAccuracy,
                                            srcMinusAccraucy,
                                            desiredPeriod,
                                            plusTolerance,
                                            minusToleranace,
                                            index));

                        composite = false;
                        break;
                    }
                }

                // No factor was found, so the divider is prime and is replaced by a neighbour.
                // That neighbour, being even, can then be factored.
                if (composite)
                {
                    uint divider;
                    // if divider + 1 is in the desired range (and not divider - 1) use that
                    // else if divider - 1 is in the desired range (and not divider + 1) use that
                    // else if divider + 1 is closer to the desired period than divider - 1 use that
                    // else use divider - 1
                    var plusDQRange = new CyClkRange(srcActualPeriod * (desiredDivider + 1), srcMinusAccraucy, srcPlusAccuracy);
                    var minusDQRange = new CyClkRange(srcActualPeriod * (desiredDivider - 1), srcMinusAccraucy, srcPlusAccuracy);
                    var desiredRange = new CyClkRange(desiredPeriod, minusToleranace, plusTolerance);
                    if (desiredRange.Contains(plusDQRange) && !desiredRange.Contains(minusDQRange))
                        divider = desiredDivider + 1;
                    else if (desiredRange.Contains(minusDQRange) && !desiredRange.Contains(plusDQRange))
                        divider = desiredDivider - 1;
                    else
                    {
                        var plusDQDiff = Math.Abs(desiredPeriod - plusDQRange.Period);
                        var minusDQDiff = Math.Abs(desiredPeriod - minusDQRange.Period);
                        // On equal distance the larger divider, desiredDivider + 1, wins.
                        divider = minusDQDiff < plusDQDiff ? desiredDivider - 1 : desiredDivider + 1;
                    }

                    dividers.AddRange(FactorDividerInto16BitValues(
                                    srcActualPeriod,
                                    srcPlusAccuracy,
                                    srcMinusAccraucy,
                                    desiredPeriod,
                                    plusTolerance,
                                    minusToleranace,
                                    divider));
                }
            }

            // try to fit back into 16bits if they add up
            for (int index = 0; index < dividers.Count; ++index)
                for (int index2 = index + 1; index2 < dividers.Count; ++index2)
                    if (dividers[index] * dividers[index2] <= ushort.MaxValue)
                    {
                        // Two entries are merged only when their product still fits in 16 bits, so
                        // the overall product is unchanged. Each product of two values up to 65535
                        // fits in a uint. The break lets each entry absorb at most one partner.
                        dividers[index] = (ushort)(dividers[index] * dividers[index2]);
                        dividers.RemoveAt(index2);
                        break;
                    }
            return dividers;
        }

        private static uint Multiply(IEnumerable<uint> nums)
        {
            // An empty list gives 0. The list from FactorDividerInto16BitValues always has at
            // least one entry.
            var ret_val = (uint)0;
            bool first = true;
            foreach (var num in nums)
            {
                if (first)
                {
                    ret_val = num;
                    first = false;
                }
                else
                {
                    ret_val *= num;
                }
            }
            return ret_val;
        }

        public override void ResetSolution()
        {
            // Restores the unsolved state: one divider used, an empty list, and the tolerance,
            // period, divider and compensation-delay parts of the solution cleared.
            m_numDividersUsed = 1;
            m_dividers.Clear();
            ClearSolution(NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo.CyClkSolutionParts.UseTol
                                | NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo.CyClkSolutionParts.ActualPeriod
                                | NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo.CyClkSolutionParts.Divider
                                | NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo.CyClkSolutionParts.CompensationDelay);
        }

        /// <summary>
        /// Updates only the requested period and tolerance from the editor; the solution is left as
        /// it is.
        /// </summary>
        public void Configure(CyFrequency desiredFreq, bool checkTolerance, double plusTolerance, double minusTolerance)
        {
            // The frequency is read and converted back with the same unit 0, so the period is
            // independent of the unit desiredFreq was given in.
            DesiredPeriod = CyFrequency.FreqToPeriod(desiredFreq.GetFrequencyIn(0), 0);
            CheckTolerance = checkTolerance;
            PlusTolerancePercent = plusTolerance;
            MinusTolerancePercent = minusTolerance;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // isDifferent is true when all four values match, so the method returns true when any
            // of desired period, tolerance flag or either percentage differs.
            var isDifferent = DesiredPeriod.DoubleEquals(clk.DesiredPeriod)
                              && CheckTolerance == clk.CheckTolerance
                              && PlusTolerancePercent.DoubleEquals(clk.PlusTolerancePercent)
                              && MinusTolerancePercent.DoubleEquals(clk.MinusTolerancePercent);
            return (!isDifferent);
        }

        public override CyClockInfo CloneForEditor()
        {
            // Goes through the copy constructor, which does not carry over the divider count or
            // list.
            return new CyClockInfo2Auto(this);
        }

        /// <summary>
        /// Written only by PerformSolve and ResetSolution.
        /// </summary>
        private int m_numDividersUsed = 1;
        private CyVector<uint> m_dividers = new CyVector<uint>();
        /// <summary>
        /// The pump clock subclass passes its own defaults instead of these.
        /// </summary>
        private static readonly CyClockInfoDefaults DEFAULTS = CreateDefaults(CyClockDeriveType.AutoSelect, 5, 5, true);

        #endregion
    }
}
