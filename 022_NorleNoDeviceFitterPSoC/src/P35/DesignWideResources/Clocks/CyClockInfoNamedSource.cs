/*
 * Models a clock that takes its timing from another clock, found by ID in the clock model. It can
 * be set up in one of three ways: pass the source period straight through (direct connect), divide
 * the source by a fixed divider, or ask the solver to find a divisor for a desired period. Every
 * constructor creates the direct-connect property before anything else, because it is the one
 * config property this class adds. The solve methods read the source clock's actual period and
 * record a solution. CheckDRCs runs ordered rule checks and stops at the first one that reports an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [System.Diagnostics.DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoNamedSource : CyP35ClockInfo
    {
        #region Constants
        // Defaults
        private const bool DEFAULT_DIRECT_CONNECT = false;
        private const double DEFAULT_DESIRED_FREQ = 24.0;
        private const byte DEFAULT_DESIRED_UNIT = 6;

        private const uint DEFAULT_DIVIDER = 1;

        // Global dictionary keys for config properties in this class.
        private const string CLK_KEY_NAMED_SRC_DIRECTCONNECT = "named_src_direct_connect";
        #endregion

        #region Fields
        // Global dictionary config properties in this class
        private CyClockInfoBoolProperty m_directConnectProp;                                        // GlobalDictionary "named_src_direct_connect"

        #endregion

        #region ICyClockInfo

        #region Properties


        /// <summary>
        /// When only persisted properties are requested and the scope is Local, nothing is yielded,
        /// so a local clock's direct-connect flag is never persisted. Design-scope clocks, and
        /// requests for all properties, still get the property.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            if (!onlyPersistedProperties || Scope != CyClockScope.Local)
            {
                // Local history is COMPLETELY NON-PERSISTED!
                yield return m_directConnectProp;
            }
        }

        /// <summary>
        /// Builds the base defaults for the given scope with derive type NamedSource and the
        /// desired frequency and unit constants. The remaining positional values are passed exactly
        /// as shown.
        /// </summary>
        private static CyP35ClockInfoDefaults CreateDefaults(CyClockScope scope)
        {
            return new CyP35ClockInfoDefaults(String.Empty, String.Empty, true, scope
                , CyClockDeriveType.NamedSource, 1, DEFAULT_DESIRED_FREQ, DEFAULT_DESIRED_UNIT
                , string.Empty, string.Empty
                , 5, 5, true, true, CyClockPlacement.Automatic);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Converts the frequency and unit to a period with CyFrequency.FreqToPeriod, then
        /// delegates as a NamedSource clock with divider 0 and no direct connect. The solver then
        /// searches for a divisor.
        /// </summary>
        public CyClockInfoNamedSource(string clkID, string name, string netlistName, CyClockScope scope,
            string srcClkID, string lastKownSrcClkName, double freq, byte unit)
            : this(clkID, name, netlistName, scope, CyClockDeriveType.NamedSource, srcClkID, lastKownSrcClkName,
                  CyFrequency.FreqToPeriod(freq, unit), 0, DEFAULT_DIRECT_CONNECT)
        {
        }

        /// <summary>
        /// Same as the frequency overload, but takes the desired period as given.
        /// </summary>
        public CyClockInfoNamedSource(string clkID, string name, string netlistName, CyClockScope scope
            , string srcClkID, string lastKnownSrcClkName, double desiredPeriod)
            : this(clkID, name, netlistName, scope, CyClockDeriveType.NamedSource, srcClkID, lastKnownSrcClkName,
                 desiredPeriod, 0, DEFAULT_DIRECT_CONNECT)
        {
        }

        /// <summary>
        /// A fixed-divider clock: the desired period is 0 and the divider is kept. The solvers then
        /// compute the period as source period times divider.
        /// </summary>
        public CyClockInfoNamedSource(string clkID, string name, string netlistName, CyClockScope scope
            , string srcClkID, string lastKnownClkSrcName, uint divider)
            : this(clkID, name, netlistName, scope, CyClockDeriveType.DividedNamedSource, srcClkID, lastKnownClkSrcName,
            0.0, divider, DEFAULT_DIRECT_CONNECT)
        {
        }

        /// <summary>
        /// Divider 0 and period 0 are what DRC_NamedSaneConfig requires when directConnect is true.
        /// If directConnect is false, the same zeros fail that check, because no divider or period
        /// is set.
        /// </summary>
        public CyClockInfoNamedSource(string clkID, string name, string netlistName, CyClockScope scope
            , string srcClkID, string lastKnownSrcClkName, bool directConnect)
            : this(clkID, name, netlistName, scope, CyClockDeriveType.DividedNamedSource, srcClkID, lastKnownSrcClkName,
            0.0, 0, directConnect)
        {
        }

        /// <summary>
        /// InstantiateConfigProperties must run before m_directConnectProp is assigned, or the
        /// field is still null. The desired period is stored back as a frequency and unit pair
        /// through CyFrequency.PeriodToFreq.
        /// </summary>
        public CyClockInfoNamedSource(string clkID, string name, string netlistName, CyClockScope scope
            , CyClockDeriveType deriveType, string srcClkID, string lastKnownSrcClkName
            , double desiredPeriod, uint divider, bool directConnect)
            : base(clkID, name, netlistName, CreateDefaults(scope))
        {
            InstantiateConfigProperties();

            // Set the proper values into the dictionaries.
            m_scope.Value = scope;
            m_deriveType.Value = deriveType;
            m_srcClkID.Value = srcClkID;
            m_srcClkName.Value = lastKnownSrcClkName;
            m_divider.Value = divider;
            m_directConnectProp.Value = directConnect;
            double freq;
            byte unit;
            CyFrequency.PeriodToFreq(desiredPeriod, out freq, out unit);

            m_desiredFreq.Value = freq;
            m_desiredUnit.Value = unit;
        }

        /// <summary>
        /// Leaves every value at the CreateDefaults settings, and direct connect at false.
        /// </summary>
        public CyClockInfoNamedSource(string clkID, CyClockScope scope)
            : base(clkID, CreateDefaults(scope))
        {
            InstantiateConfigProperties();
        }

        /// <summary>
        /// Used solely to copy a clkInfo object.
        /// </summary>
        private CyClockInfoNamedSource(CyClockInfoNamedSource src)
            : base(src)
        {
            // The direct-connect property belongs to this class, so the copy builds its own
            // property object and copies only the value. Changes to the clone's flag do not reach
            // the source object.
            InstantiateConfigProperties();
            this.m_directConnectProp.Value = src.m_directConnectProp.Value;
        }

        /// <summary>
        /// Creates the bool property under its global dictionary key with the default of false.
        /// Each constructor calls this first.
        /// </summary>
        private void InstantiateConfigProperties()
        {
            m_directConnectProp = new CyClockInfoBoolProperty(CLK_KEY_NAMED_SRC_DIRECTCONNECT
                , DEFAULT_DIRECT_CONNECT);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Read-only here; the value is set only by the constructors or the copy constructor.
        /// </summary>
        public bool DirectConnect
        {
            get { return m_directConnectProp.Value; }
        }

        public override bool CanBeDisabled
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Only design-scope named clocks can be driven by source-only clocks.
        /// </summary>
        public override bool CanBeDrivenBySourceOnlyClocks
        {
            get { return Scope == CyClockScope.Design; }
        }

        public override bool CanConfigurePlacement
        {
            get { return true; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This check and the two below accept a named-source clock as a reference only when it is
        /// design-wide.
        /// </summary>
        public override bool IsValidDesignWideReferenceSelection()
        {
            return Scope == CyClockScope.Design;
        }

        public override bool IsValidNewLocalReferenceSelection()
        {
            return Scope == CyClockScope.Design;
        }

        public override bool IsValidExistingLocalReferenceSelection()
        {
            return Scope == CyClockScope.Design;
        }
        /// <summary>
        /// Keeps the base rule and adds the design-scope requirement.
        /// </summary>
        protected internal override bool IsLegalDesignWideReference()
        {
            return base.IsLegalDesignWideReference() && Scope == CyClockScope.Design;
        }
        protected internal override bool IsLegalLocalReference()
        {
            return base.IsLegalLocalReference() && Scope == CyClockScope.Design;
        }
        #endregion

        #region Config/Import
        /// <summary>
        /// After the base values load, a divided clock's desired period is forced to 0. This stops
        /// a leftover period from counting as a second setting next to the divider in
        /// DRC_NamedSaneConfig and the DesiredPeriod checks in CheckDRCs.
        /// </summary>
        public override void InitializeFromConfigDict(CyDictionary<string, CyResourceEntry> config)
        {
            base.InitializeFromConfigDict(config);

            if (DeriveType == CyClockDeriveType.DividedNamedSource)
            {
                DesiredPeriod = 0;
            }
        }

        public override bool IsToleranceUsed
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Solver
        /// <summary>
        /// Accuracy is taken from the reference clock through SetAccuracyBasedOnRefClk.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            SetAccuracyBasedOnRefClk(this, model);
        }

        /// <summary>
        /// Divider and accuracy are always cleared. The period is cleared only for derive types
        /// other than the two named-source types, so a named-source clock keeps its period across a
        /// reset.
        /// </summary>
        public override void ResetSolution()
        {
            CyClkSolutionParts clearPartsMask = CyClkSolutionParts.Div|CyClkSolutionParts.Accuracy;

            if (DeriveType != CyClockDeriveType.DividedNamedSource && DeriveType != CyClockDeriveType.NamedSource)
            {
                clearPartsMask |= CyClkSolutionParts.Period;
            }
            ClearSolution(true, clearPartsMask);
        }

        /// <summary>
        /// If the source ID does not resolve, no solution is set. Direct connect records divider 0,
        /// the source's actual period and a LowHigh waveform. A fixed divider gives period = source
        /// period × divider; for example, 10 × 4 records 40.
        /// </summary>
        protected override void PerformSolve_v1( CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);

            if (srcClk != null)
            {
                if (DirectConnect)
                {
                    SetSolution(SrcClkID, SrcClkName, 0, srcClk.ActualPeriod, CyClockWaveform.LowHigh);
                }
                else
                {
                    if (DeriveType == CyClockDeriveType.DividedNamedSource)
                    {
                        SetSolution(SrcClkID, SrcClkName, Divider, srcClk.ActualPeriod*Divider,
                                    CyClockWaveform.HighLow);
                    }
                    else
                    {
                        // The divisor search runs only when both periods are positive; otherwise
                        // no solution is written. A failed search records divider 0 and period 0.
                        if (DesiredPeriod > 0 && srcClk.ActualPeriod > 0)
                        {
                            CyClkSolutionInfo solution = CyAutoClockSolver_v1.FindDivisor(this, srcClk);
                            if (solution != null)
                            {
                                SetSolution(SrcClkID, SrcClkName, solution.Divider, solution.Period,
                                    CyClockWaveform.HighLow);
                            }
                            else
                            {
                                SetSolution(SrcClkID, SrcClkName, 0, 0, CyClockWaveform.HighLow);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as PerformSolve_v1, except the divisor search uses CyAutoClockSolver_v2.
        /// </summary>
        protected override void PerformSolve_v2(
            CyP35ClockModel model,
            IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);

            if (srcClk != null)
            {
                if (DirectConnect)
                {
                    SetSolution(SrcClkID, SrcClkName, 0, srcClk.ActualPeriod, CyClockWaveform.LowHigh);
                }
                else
                {
                    if (DeriveType == CyClockDeriveType.DividedNamedSource)
                    {
                        SetSolution(SrcClkID, SrcClkName, Divider, srcClk.ActualPeriod * Divider,
                                    CyClockWaveform.HighLow);
                    }
                    else
                    {
                        if (DesiredPeriod > 0 && srcClk.ActualPeriod > 0)
                        {
                            CyClkSolutionInfo solution = CyAutoClockSolver_v2.FindDivisor(this, srcClk);

                            if (solution != null)
                            {
                                SetSolution(SrcClkID, SrcClkName, solution.Divider, solution.Period,
                                    CyClockWaveform.HighLow);
                            }
                            else
                            {
                                SetSolution(SrcClkID, SrcClkName, 0, 0, CyClockWaveform.HighLow);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region DRCs
        /// <summary>
        /// Each DRC helper returns true after setting an error, and the order matters. Later checks
        /// assume that earlier ones passed, for example that the reference exists and the
        /// configuration is consistent.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            // Get out of here right away if this is disabled
            if (DRC_Enabled(model)) return;

            // Bail out as soon as you find any show-stopper problems
            // Jump to the next bail-grouping when none of the previous checks found an issue
            if (DRC_ReferenceExists(model)) return;
            if (DRC_ReferenceEnabled(model)) return;
            if (DRC_ReferenceHasError(model)) return;

            if (DRC_NamedSaneConfig()) return;

            if (this.DRC_NotFasterThanMasterClk(model)) return;
            if (this.DRC_NotFasterThanDevice(model)) return;
            if (this.DRC_NotEqualToMasterClk(model)) return;
            // The result is ignored, so the checks after it still run whatever it reports.
            DRC_NotFasterThanHalfSyncFreq(model);
            // The reference frequency must be known only when a desired period asks the solver to
            // divide.
            if (DesiredPeriod != 0 && base.DRC_ReferenceFreqKnown(model)) return;

            // A direct connection has no divider, so the divider legality check applies only to
            // divided clocks.
            if (!DirectConnect && this.DRC_LegalDivider()) return;

            if (Scope == CyClockScope.Local && this.DRC_ReferenceNotSource(model)) return;

            if (DRC_DirectConnectSrcLegal(model)) return;

            if (DRC_NotDividingBusClk()) return;

            if (DRC_NotDesignWideAndDirectConnect()) return;

            if (DRC_IsAutoStartedSrcAutoStarted(model)) return;
            // For a design-wide clock whose source has scope None, the source signal must also
            // exist in the design.
            if (this.Scope == CyClockScope.Design)
            {
                CyP35ClockInfo srcClock = model.pvt_GetClockById(SrcClkID);
                System.Diagnostics.Debug.Assert(srcClock != null);
                if (srcClock.Scope == CyClockScope.None && DRC_RefSignalExistsInDesign(model, info)) return;
            }
            if (DRC_DigitalAnalogCheck(model)) return;

            if (DRC_ReferenceMisusingIMODoubler(model)) return;
        }

        /// <summary>
        /// Uses the private copy constructor, so the clone carries the direct-connect value as
        /// well.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            CyClockInfoNamedSource result = new CyClockInfoNamedSource(this);
            return result;
        }

        /// <summary>
        /// Adds this class's flag to the text shown by the DebuggerDisplay attribute.
        /// </summary>
        protected override void DebuggerDisplay(StringBuilder sb)
        {
            sb.Append(" DirectConnect=");
            sb.Append(DirectConnect.ToString());
        }

        /// <summary>
        /// Design-wide clocks may not be direct connect; the error is attached to the divider part
        /// of the solution.
        /// </summary>
        protected bool DRC_NotDesignWideAndDirectConnect()
        {
            if (Scope == CyClockScope.Design && DirectConnect)
            {
                SetError(cyp3fit.DWR_Error_DWClkCannotBeDirectConnect, CyClkSolutionParts.Div);
                return true;
            }
            return false;
        }

        /// <summary>
        /// A source with this fixed ID may be used only by direct connect. Any divided or
        /// desired-period setup on it is rejected.
        /// </summary>
        protected bool DRC_NotDividingBusClk()
        {
            if (this.SrcClkID == "75C2148C-3656-4d8a-846D-0CAE99AB6FF7" && !DirectConnect)
            {
                SetError(cyp3fit.DWR_Error_CannotDivideBusClk, CyClkSolutionParts.Div);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Two setups are valid. Either direct connect is on and both divider and period are zero,
        /// or it is off and at least one of them is nonzero. For example, direct connect off with
        /// divider 0 and period 0 gives BadConfiguration.
        /// </summary>
        private bool DRC_NamedSaneConfig()
        {
            if (DirectConnect)
            {
                if (Divider != 0 || DesiredPeriod != 0.0)
                {
                    SetError(cyp3fit.DWR_Error_BadConfiguration, CyClkSolutionParts.Div);
                    return true;
                }
            }

            if (DesiredPeriod != 0.0 && DirectConnect)
            {
                SetError(cyp3fit.DWR_Error_BadConfiguration, CyClkSolutionParts.Div);
                return true;
            }
            if (!DirectConnect && Divider == 0 && DesiredPeriod == 0.0)
            {
                SetError(cyp3fit.DWR_Error_BadConfiguration, CyClkSolutionParts.Div);
                return true;
            }
            return false;
        }

        /// <summary>
        /// This runs after the reference-existence check in CheckDRCs. A direct-connect source must
        /// be design-scope or match one of three fixed IDs.
        /// </summary>
        private bool DRC_DirectConnectSrcLegal(CyP35ClockModel model)
        {
            if (DirectConnect)
            {
                CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
                if (srcClk.Scope != CyClockScope.Design
                    && srcClk.Id != "75C2148C-3656-4d8a-846D-0CAE99AB6FF7"
                    && srcClk.Id != "315365C3-2E3E-4f04-84A2-BB564A173261"
                    && srcClk.Id != "EC9D9168-D68F-4573-AC21-F93D3BF005CD")
                {
                    SetError(cyp3fit.DWR_Error_InvalidDirectConnectSrc, CyClkSolutionParts.Div);
                    return true;
                }
            }
            return false;
        }




        #endregion
        #endregion
    }
}
