/*
 * Solves and checks the pump clock, which runs in one of three modes. In HighPerformance or
 * LowPower mode, PerformSolve calls CalculateSourceAndDivider. That method scans every enabled
 * clock path with the legal HFCLK dividers, then tries the Clk_Peri-based source. It returns the
 * first candidate inside the mode's target range, or else the one closest to it. When that source
 * is Clk_PumpPeri, the divider goes into PeriDivider and Divider stays at 1. The Configure
 * overload that takes a source keeps the same layout. Solving also switches Clk_PumpPeri on or
 * off, and that clock reads SelectionMode and PeriDivider back during its own solve.
 */
using System.Collections.Generic;

using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using static NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo;
using System;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoPumpClk : NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks.CyMxS40ClockInfo
    {
        public CyMxS40ClockInfoPumpClk()
            : base(GUID, NAME, NETLIST_NAME, 0, 0, CreateDefaults())
        {
        }

        /// <summary>
        /// Along with the base fields, the mode and the Peri divider are read from the stored
        /// config under the keys pump_mode and peri_divider.
        /// </summary>
        public CyMxS40ClockInfoPumpClk(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, CreateDefaults())
        {
            m_name.Value = NAME;
            m_netlistName.Value = NETLIST_NAME;
            m_clkMode.InitValueFromStoredValue(config);
            m_periDivider.InitValueFromStoredValue(config);        
        }

        /// <summary>
        /// The clone gets new property objects built from the source's, so editing the clone does
        /// not change the mode or Peri divider of the original.
        /// </summary>
        private CyMxS40ClockInfoPumpClk(CyMxS40ClockInfoPumpClk src)
            : base(src)
        {
            m_clkMode = new CyClockInfoEnumProperty<PumpClockMode>(src.m_clkMode); 
            m_periDivider = new CyClockInfoUIntProperty(src.m_periDivider);
        }

        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults( NAME,
                                            NETLIST_NAME,
                                            true,
                                            CyClockScope.DWRInternal,
                                            CyClockDeriveType.Divider,
                                            1,
                                            0,
                                            CyClockInfo.INVALID_CLK_ID,
                                            CyMxS40ClockInfoPathMux.GUIDS[0],
                                            CyMxS40ClockInfoHFCLK.GetName(0), // Clk_HF0
                                            0.0,
                                            0.0,
                                            false);
        }

        /// <summary>
        /// Runs only for an enabled clock. The checks run in order and stop at the first one that
        /// returns true. The range warning is reached only when the reference exists, is enabled,
        /// has no error and the frequency is legal for the power mode.
        /// </summary>
        protected override void CheckDRCs( CyHobtoClockModel model, CyElabInfo info )
        {
            if ( Enabled )
            {
                if ( DRC_ReferenceExists( model ) )
                {
                    return;
                }
                else if ( DRC_ReferenceEnabled( model ) )
                {
                    return;
                }
                else if ( DRC_ReferenceHasError( model ) )
                {
                    return;
                }
                else if ( DRC_LegalDesiredFreqForPowerMode( model ) )
                {
                    return;
                }

                DRC_AutoFreqInValidRange( model );
            }
        }

        /// <summary>
        /// Applies to the automatic modes only; a Manual configuration is never compared against
        /// the target range. A solved frequency outside the range adds a warning, not an error, and
        /// the solution is kept.
        /// </summary>
        private void DRC_AutoFreqInValidRange( CyHobtoClockModel model )
        {
            if ( SelectionMode != PumpClockMode.Manual )
            {
                bool preferHigh;
                CyClkRange validRange;
                GetTargetFrequencyRange(SelectionMode, out preferHigh, out validRange);

                if ( !validRange.Contains( ActualPeriod ) )
                {
                    string freqString = CyFrequency.PeriodToFreq( ActualPeriod ).ToString();
                    string warnText = string.Format( cyp3fit.DRC_PumpClockAutoSolveOutOfRange, freqString, validRange.ToStringErrMsgFormat() );

                    model.AddClockLevelWarning( this, warnText );
                }
            }
        }

        public override void ResetSolution()
        {
            // Resetting clears only the actual-frequency part of the solution.
            ClearSolution( CyClkSolutionParts.ActualFreq );
        }

        /// <summary>
        /// In the automatic modes, the source, divider and period are chosen by search. In Manual
        /// mode only the period is computed from the chosen source. After either branch, the
        /// solution is recorded and Clk_PumpPeri is switched on or off.
        /// </summary>
        protected override void PerformSolve( ICyClockModel model )
        {
            string resultClkId;
            string resultClkName;
            uint resultDivider;
            double resultActualPeriod;

            // Pump Clock uses a target frequency range dependent on its power mode.
            // To solve, select the available source frequency that requires minimal
            // dividers to satisfy the range

            if ( m_clkMode.Value != PumpClockMode.Manual )
            {
                CalculateSourceAndDivider( model, m_clkMode.Value, out resultClkId, out resultClkName, out resultDivider, out resultActualPeriod );

                if ( resultClkId == CyMxS40ClockInfoPumpPeri.GUID )
                {
                    Divider = 1;
                    m_periDivider.Value = resultDivider;
                }
                else
                {
                    Divider = resultDivider;
                }

                SrcClkID = resultClkId;
                SrcClkName = resultClkName;

                ActualPeriod = resultActualPeriod;
            }
            else
            {
                // In Manual mode with the Peri source, only PeriDivider is applied. Divider is not
                // used in this branch, and Configure sets it to 1 for this source.
                if ( SrcClkID == CyMxS40ClockInfoPumpPeri.GUID )
                {
                    // Reads the source named Clk_Peri, which Clk_PumpPeri divides, not
                    // Clk_PumpPeri itself. Example: a source period of 10 ns with PeriDivider 4
                    // gives 40 ns.
                    ActualPeriod = model.GetClockActualFreq( "2FB4EC85-8328-4C5A-9ED9-8B63060178EB" ).ToPeriodfs() * PeriDivider;
                }
                else
                {
                    ActualPeriod = model.GetClockActualFreq( SrcClkID ).ToPeriodfs() * Divider;
                }
            }

            // If the source ID does not match any clock in the model, no solution is recorded and
            // Clk_PumpPeri is left as it was.
            ICyClockInfoQuery src = model.GetClockInfoQueryByID( SrcClkID );
            if ( src != null )
            {
                SetSolution( SrcClkID, SrcClkName, Divider, ActualPeriod, CyClockWaveform.NamedConstant );

                // DesiredPeriod is set to the result, so the desired value always matches what was
                // solved.
                DesiredPeriod = ActualPeriod;

                // Enable pump_peri
                CyMxS40ClockInfoPumpPeri pumpPeri = (CyMxS40ClockInfoPumpPeri)model.GetClockInfoQueryByID( CyMxS40ClockInfoPumpPeri.GUID );
                // Clk_PumpPeri is on exactly when it is the selected source, so choosing any other
                // source turns it off.
                pumpPeri.Enabled = src.Id == CyMxS40ClockInfoPumpPeri.GUID;
            }
        }

        internal static void CalculateSourceAndDivider(  ICyClockModel model, 
                                                         PumpClockMode pumpClockMode, 
                                                         out string resultClkId, 
                                                         out string resultClkName,
                                                         out uint resultDivider,
                                                         out double resultActualPeriod )
        {
            bool preferHigh;
            CyClkRange validRange;
            GetTargetFrequencyRange(pumpClockMode, out preferHigh, out validRange);

            CyMxS40ClockModel mxModel = (CyMxS40ClockModel)model;

            // The closest-candidate tracker starts at double.MaxValue, so the first out-of-range
            // candidate found always replaces it.
            double closestPeriod = double.MaxValue;
            double closestActual = 0;
            uint closestDivider = 0;
            string closestName = string.Empty;
            string closestID = string.Empty;

            foreach (ICyClockInfoQuery clkQuery in mxModel.GetClockPaths())
            {
                if (clkQuery == null || !clkQuery.Enabled)
                    continue;

                CyFrequency desiredFreq = clkQuery.DesiredFrequency;
                // With preferHigh the scan runs from divider 1 upward, so the first hit is the
                // highest in-range frequency for that path. Otherwise it runs from 16 downward.
                // Example: a 48 MHz path in HighPerformance mode fails with divider 1 and is
                // accepted with divider 2, giving 24 MHz.
                int startDiv = preferHigh ? 0 : LegalHfclkDividers.Length - 1;
                int stopDiv = preferHigh ? LegalHfclkDividers.Length : -1;
                int changeDiv = preferHigh ? 1 : -1;

                for (int i = startDiv; i != stopDiv; i += changeDiv)
                {
                    uint div = LegalHfclkDividers[i];

                    double freqPeriod = desiredFreq.ToPeriodfs();

                    // The path to the src will not include the dividers from the src to HFCLK.
                    // Need to manually include the outbound dividers
                    double actualPeriod = freqPeriod * div;

                    // Any path's first hit ends the search, so the order from GetClockPaths
                    // decides between paths that could both reach the range.
                    if (validRange.Contains(actualPeriod))
                    {
                        resultClkId = clkQuery.Id;
                        resultClkName = clkQuery.DisplayName;
                        resultDivider = div;
                        resultActualPeriod = actualPeriod;
                        return;
                    }
                    else
                    {
                        // How far is this period outside the desired range?
                        double deviation = actualPeriod > validRange.MaxPeriod ? (actualPeriod - validRange.MaxPeriod) : (actualPeriod - validRange.MinPeriod);
                        // The deviation is the distance to the nearer bound. For a range of 10–20
                        // ns, an actual period of 25 ns deviates by 5 and 8 ns deviates by 2.
                        deviation = Math.Abs(deviation);

                        // The comparison is strict, so on a tie the earlier path or divider is
                        // kept.
                        if (deviation < closestPeriod)
                        {
                            closestPeriod = deviation;
                            closestActual = actualPeriod;
                            closestDivider = div;
                            closestName = clkQuery.DisplayName;
                            closestID = clkQuery.Id;
                        }
                    }
                }
            }

            // No match from available HF clock paths
            // Get the candidate freq for Clk_PumpPeri
            ICyClockInfoQuery peri1 = model.GetClockInfoQueryByID( "2FB4EC85-8328-4C5A-9ED9-8B63060178EB" );
            // Fallback: CalculateDividers takes the Clk_Peri-named clock's period and accuracy,
            // plus the target period and tolerances, and returns a Peri divider and the resulting
            // pump period.
            uint calcPeriDiv;
            double calcPumpClkActual;
            CyClockInfo2Auto.CalculateDividers( peri1.ActualPeriod, peri1.PlusAccuracyPercent, peri1.MinusAccuracyPercent,
                                                           validRange.Period, validRange.PlusPercent, validRange.MinusPercent,
                                                           out calcPeriDiv, out calcPumpClkActual );

            // Clk_PumpPeri is chosen only when no path and divider pair was in range and this
            // calculated period is in range.
            if ( validRange.Contains(calcPumpClkActual) )
            {
                resultClkId = CyMxS40ClockInfoPumpPeri.GUID;
                resultClkName = CyMxS40ClockInfoPumpPeri.NAME;
                resultDivider = calcPeriDiv;
                resultActualPeriod = calcPumpClkActual;
                return;
            }

            // No match at all - just go with the closest match
            // How far is this period outside the desired range?
            double periodDeviation = calcPumpClkActual > validRange.MaxPeriod ? (calcPumpClkActual - validRange.MaxPeriod) : (calcPumpClkActual - validRange.MinPeriod);
            periodDeviation = Math.Abs(periodDeviation);

            // The Peri candidate competes with the best path candidate. If no enabled path was
            // seen, closestPeriod is still MaxValue and the Peri candidate wins.
            if (periodDeviation < closestPeriod)
            {
                closestPeriod = periodDeviation;
                closestActual = calcPumpClkActual;
                closestDivider = calcPeriDiv;
                closestName = CyMxS40ClockInfoPumpPeri.NAME;
                closestID = CyMxS40ClockInfoPumpPeri.GUID;
            }

            // Reached only when nothing was in range; the caller's DRC then warns that the solved
            // frequency is out of range.
            resultClkId = closestID;
            resultClkName = closestName;
            resultDivider = closestDivider;
            resultActualPeriod = closestActual;
        }

        /// <summary>
        /// Manual mode shares the HighPerformance range: a 24 MHz target with 10 percent each way,
        /// and the highest in-range frequency preferred. LowPower and any other value aim at 8 MHz
        /// and prefer the lowest frequency.
        /// </summary>
        internal static void GetTargetFrequencyRange(PumpClockMode pumpClockMode, out bool preferHigh, out CyClkRange validRange)
        {
            const double TOLERANCE_PERCENT = 10;

            switch (pumpClockMode)
            {
                case PumpClockMode.HighPerformance:
                case PumpClockMode.Manual:
                    preferHigh = true;
                    validRange = new CyClkRange(CyFrequency.FreqToPeriod( MAX_FREQ_MHZ, 6 ), TOLERANCE_PERCENT, TOLERANCE_PERCENT);
                    break;
                case PumpClockMode.LowPower:
                default:
                    preferHigh = false;
                    // This works out as 264 - (-72) = 336, and 336 / 8 = 42. The low-power range
                    // is therefore built with tolerance arguments of 10 and 42 percent.
                    double availableFreqRange = 264d - (-72d);
                    double tolPercent = availableFreqRange / LOW_POWER_MIN_MHZ;
                    validRange = new CyClkRange(CyFrequency.FreqToPeriod(LOW_POWER_MIN_MHZ, 6), TOLERANCE_PERCENT, tolPercent);
                    break;
            }
        }

        /// <summary>
        /// Accuracy is taken from the reference clock, not computed from the divider chain.
        /// </summary>
        protected override void UpdateCalculatedAccuracy( ICyClockModel model )
        {
            SetAccuracyBasedOnRefClk( this, model );
        }

        /// <summary>
        /// Sets only the mode; the source and dividers are chosen again on the next solve.
        /// </summary>
        public void Configure(PumpClockMode mode)
        {
            m_clkMode.Value = mode;
        }

        /// <summary>
        /// Switches to Manual mode. For the Clk_PumpPeri source the given divider becomes
        /// PeriDivider and Divider becomes 1, so PerformSolve and DidDWREditorChange read the same
        /// fields.
        /// </summary>
        public void Configure(string srcID, string srcName, uint divider)
        {
            m_clkMode.Value = PumpClockMode.Manual;
            SrcClkID = srcID;
            SrcClkName = srcName;
            if (srcID == CyMxS40ClockInfoPumpPeri.GUID)
            {
                m_periDivider.Value = divider;
                Divider = 1;
            }
            else
                Divider = divider;
        }

        /// <summary>
        /// Returns true when the editor copy differs. In the automatic modes only the mode is
        /// compared. In Manual mode the source, name and Divider are compared as well, plus
        /// PeriDivider when the source is Clk_PumpPeri.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            CyMxS40ClockInfoPumpClk that = (CyMxS40ClockInfoPumpClk)clk;

            bool retVal = m_clkMode.Value == that.m_clkMode.Value;

            if (m_clkMode.Value == PumpClockMode.Manual)
            {
                retVal &= (SrcClkID == that.SrcClkID &&
                           SrcClkName == that.SrcClkName &&
                           Divider == that.Divider);

                if (SrcClkID == CyMxS40ClockInfoPumpPeri.GUID)
                {
                    retVal &= PeriDivider == that.PeriDivider;
                }
            }

            return !retVal;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoPumpClk(this);
        }

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipPumpClk;
        }

        /// <summary>
        /// The array must stay in ascending order; the scan direction in CalculateSourceAndDivider
        /// depends on it.
        /// </summary>
        public static readonly uint[] LegalHfclkDividers = new uint[] { 1u, 2u, 4u, 8u, 16u };

        public PumpClockMode SelectionMode
        {
            get { return m_clkMode.Value; }
        }

        public uint PeriDivider
        {
            get { return m_periDivider.Value; }
        }

        /// <summary>
        /// Yields the base properties first, then the mode and the Peri divider, so both are
        /// handled alongside the base fields.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                foreach (var prop in base.ConfigProperties)
                {
                    yield return prop;
                }
                yield return m_clkMode;
                yield return m_periDivider;
            }
        }

        public const string GUID = "14CA2D02-47B3-450D-8582-9F89752FD19F";
        public const string ID = GUID; // the name the model gives it
        public const string NAME = "Clk_Pump";
        private const string NETLIST_NAME = "PumpClk";

        /// <summary>
        /// HighPerformance is value 0 and the default for a new clock.
        /// </summary>
        internal enum PumpClockMode
        {
            HighPerformance = 0,
            LowPower,
            Manual
        }

        private const PumpClockMode DEFAULT_CLK_MODE = PumpClockMode.HighPerformance;
        private const string KEY_PUMP_MODE = "pump_mode";
        private const string KEY_PERI_DIVIDER = "peri_divider";

        private const int LOW_POWER_MIN_MHZ = 8;
        public const int MAX_FREQ_MHZ = 24;
        public const int RANGE_TOLERANCE_PERCENT = 10;

        /// <summary>
        /// A new clock starts in HighPerformance mode with a Peri divider of 1.
        /// </summary>
        private CyClockInfoEnumProperty<PumpClockMode> m_clkMode = new CyClockInfoEnumProperty<PumpClockMode>(KEY_PUMP_MODE, DEFAULT_CLK_MODE);
        private CyClockInfoUIntProperty m_periDivider = new CyClockInfoUIntProperty(KEY_PERI_DIVIDER, 1);
    }

}
