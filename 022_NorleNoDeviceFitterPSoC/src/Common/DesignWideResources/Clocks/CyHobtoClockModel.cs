/*
 * Keeps the device's clocks in one id-keyed table, m_clocks, and fills it from two sources: the
 * stored design-wide resource data and the clock instances found in the design. ReloadDWRInfo
 * drops every non-local clock and rebuilds from stored data in a fixed order (local
 * start-on-reset, design-wide, system, source, pump), then solves and raises the change event.
 * ReloadDesignInfo does the reverse: it drops only local clocks, rebuilds them from instance
 * parameters read through CyClockParamInfo, and reapplies start-on-reset from stored data. The
 * Configure* methods replace one entry at a time, re-solve and publish back to the resource store.
 * The DRC methods check divider usage against capacities counted once in the constructor, and
 * FitterDataChanged supplies the per-clock domains that GetClockDomain reports.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Models;
using NorleNo.Framework;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    //////////////////////////////////////////////////////////////////////////////////
    // Main entry point for clock model on PSoC3/4/5 devices.
    //////////////////////////////////////////////////////////////////////////////////
    internal abstract class CyHobtoClockModel : CyPkClockModel<CyHobtoClockInfo>
    {
        #region Class Definitions
        //////////////////////////////////////////////////////////////////////////////
        // Class to abstract clock param values from a device instance.  Will return
        // false, even for missing params
        //////////////////////////////////////////////////////////////////////////////
        private class CyClockParamInfo
        {
            #region Member fields
            public const string ClkTermName                 = "clock_out";
            private const string m_desiredFreqParamName     = "desired_freq";
            private const string m_desiredFreqUnitParamName = "desired_freq_unit";
            private const string m_srcClockNameParamName    = "source_clock_name";
            private const string m_srcClockIdParamName      = "source_clock_id";
            private const string m_dividerParamName         = "divisor";
            private const string m_isFreqParamName          = "is_freq";
            private const string m_isDividerParamName       = "is_divider";
            private const string m_isExistingParamName      = "is_direct";
            private const string m_minusToleranceParamName = "minus_tolerance";
            private const string m_plusToleranceParamName = "plus_tolerance";
            private const string m_checkToleranceParamName = "CheckTolerance";
            private const string m_syncWithBusClkParamName = "SyncWithBusClk";
            private const string m_useDigitalDomainOutputParamName = "EnableDigitalDomainOutput";
            private const string m_enableFractionalDivider = "FractDividerUsed";
            private const string m_fractionalDividerNumerator = "FractDividerNumerator";
            private const string m_fractionalDividerDenominator = "FractDividerDenominator";
            private const string m_phaseAlignClockID = "ph_align_clock_id";
            private const string m_phaseAlignClockName = "ph_align_clock_name";

            /// <summary>
            /// Holds only the params that were found and not in an error state. The
            /// fractional-divider and phase-align getters check for their key and fall back to a
            /// default. The other getters index the dictionary directly, so callers must only read
            /// params that were present on the instance.
            /// </summary>
            private Dictionary<string, CyParam> m_params = new Dictionary<string, CyParam>();
            #endregion

            #region Constructors
            //////////////////////////////////////////////////////////////////////////////
            // private default constructor to force creation through factory method
            //////////////////////////////////////////////////////////////////////////////
            private CyClockParamInfo() { }
            #endregion

            #region Factory methods
            //////////////////////////////////////////////////////////////////////////////
            // Creates a new clock param info object filled in with parameter values
            // from the specified instance and a list of params it was unable to read
            //////////////////////////////////////////////////////////////////////////////
            public static Tuple<CyClockParamInfo, List<string>> Create(CyInst clockInst)
            {
                // The missing-name list is built alongside the object and handed back as Item2 of
                // the tuple. Nothing is thrown when params are absent; the caller decides what to
                // do with the list.
                CyClockParamInfo clockInfo = new CyClockParamInfo();
                List<string> missingParams = new List<string>();

                // Each call files its name either into the dictionary or into missingParams, so
                // the missing list follows the order of these calls. SyncWithBusClk is read here
                // but no property below exposes it.
                clockInfo.AddParamToDict(m_desiredFreqParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_desiredFreqUnitParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_srcClockNameParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_srcClockIdParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_dividerParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_isFreqParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_isDividerParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_isExistingParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_minusToleranceParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_plusToleranceParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_checkToleranceParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_syncWithBusClkParamName, clockInst, missingParams);
                clockInfo.AddParamToDict(m_enableFractionalDivider, clockInst, missingParams);
                clockInfo.AddParamToDict(m_fractionalDividerNumerator, clockInst, missingParams);
                clockInfo.AddParamToDict(m_fractionalDividerDenominator, clockInst, missingParams);
                clockInfo.AddParamToDict(m_phaseAlignClockID, clockInst, missingParams);
                clockInfo.AddParamToDict(m_phaseAlignClockName, clockInst, missingParams);

                return Tuple.Create(clockInfo, missingParams);
            }
            #endregion

            #region Helper methods
            //////////////////////////////////////////////////////////////////////////////
            // Helper function to read param from instance and determine if we had
            // a problem attempting to read it.
            //////////////////////////////////////////////////////////////////////////////
            private void AddParamToDict(string paramName, CyInst clockInst, List<string> missingParams)
            {
                // A null result and a param whose IsInErrorState is set are handled the same way:
                // both count as missing, and neither gets a dictionary entry.
                CyParam clockParam = clockInst.GetParamByName(paramName);

                if (clockParam == null || clockParam.IsInErrorState)
                {
                    missingParams.Add(paramName);
                }
                else
                {
                    // The indexer assignment means reading the same name twice keeps the later
                    // param and does not throw.
                    m_params[paramName] = clockParam;
                }
            }
            #endregion

            #region Properties
            public string SrcClkId
            {
                get { return m_params[m_srcClockIdParamName].Value.GetValueAsString(); }
            }

            public string SrcClkName
            {
                get { return m_params[m_srcClockNameParamName].Value.GetValueAsString(); }
            }

            public double DesiredFreq
            {
                get { return m_params[m_desiredFreqParamName].Value.GetValueAsFloat(); }
            }

            public byte DesiredFreqUnit
            {
                get { return m_params[m_desiredFreqUnitParamName].Value.GetValueAsUInt8(); }
            }

            public double PlusTolerancePercent
            {
                get { return m_params[m_plusToleranceParamName].Value.GetValueAsFloat(); }
            }

            public double MinusTolerancePercent
            {
                get { return m_params[m_minusToleranceParamName].Value.GetValueAsFloat(); }
            }

            public bool CheckTolerance
            {
                get { return m_params[m_checkToleranceParamName].Value.GetValueAsBool(); }
            }

            public bool UseDivider
            {
                get { return m_params[m_isDividerParamName].Value.GetValueAsBool(); }
            }

            public uint Divider
            {
                get { return m_params[m_dividerParamName].Value.GetValueAsUInt32(); }
            }

            public bool DirectConnect
            {
                get { return m_params[m_isExistingParamName].Value.GetValueAsBool(); }
            }

            public bool UseDesiredFreq
            {
                get { return m_params[m_isFreqParamName].Value.GetValueAsBool(); }
            }

            public bool FractDividerUsed
            {
                get
                {
                    // The && short-circuits, so an absent FractDividerUsed param reads as false
                    // and the dictionary is never indexed.
                    return m_params.ContainsKey(m_enableFractionalDivider) &&
                        m_params[m_enableFractionalDivider].Value.GetValueAsBool();
                }
            }

            public uint FractDividerNumerator
            {
                get
                {
                    // An absent numerator yields 0u. LoadClockInfo passes that value straight into
                    // the named-source constructor.
                    if (m_params.ContainsKey(m_fractionalDividerNumerator))
                    {
                        return m_params[m_fractionalDividerNumerator].Value.GetValueAsUInt32();
                    }
                    return 0u;
                }
            }

            public uint FractDividerDenominator
            {
                get
                {
                    // An absent denominator also yields 0u; no check for zero is made here.
                    if (m_params.ContainsKey(m_fractionalDividerDenominator))
                    {
                        return m_params[m_fractionalDividerDenominator].Value.GetValueAsUInt32();
                    }
                    return 0u;
                }
            }

            public string PhaseAlignClkID
            {
                get
                {
                    // When the param is absent the getter returns an empty string, which is then
                    // passed on as the alignment clock id.
                    if (m_params.ContainsKey(m_phaseAlignClockID))
                    {
                        return m_params[m_phaseAlignClockID].Value.GetValueAsString();
                    }
                    return "";
                }
            }

            public string PhaseAlignClkName
            {
                get
                {
                    // Same fallback as PhaseAlignClkID: an absent param gives an empty name.
                    if (m_params.ContainsKey(m_phaseAlignClockName))
                    {
                        return m_params[m_phaseAlignClockName].Value.GetValueAsString();
                    }
                    return "";
                }
            }
            #endregion
        }
        #endregion

        #region Member fields
        /// <summary>
        /// Maps clock id to the domain the fitter assigned. It is emptied and refilled by
        /// FitterDataChanged, and GetClockDomain consults it before any deduced domain.
        /// </summary>
        private CyDictionary<string, CyClockDomains> m_fitterResults = new CyDictionary<string, CyClockDomains>();
        /// <summary>
        /// Bit flags taken from the device parameters in InitializeDeviceInfo;
        /// IsOptionalClockAvailable tests them as a mask.
        /// </summary>
        private CyOptionalClocks m_optionalClocksUsed;
        /// <summary>
        /// The next three fields hold per-domain divider capacity, read from the clock distribution
        /// and returned by GetMaxDividersByDomain for the ASC, DIG and PERI domains.
        /// </summary>
        private int m_numUDBDividers;
        private int m_numUABDividers;
        private int m_numPeripheralDividers;
        /// <summary>
        /// Totals built by the constructor's divider loop. DRC_NumDividersUsed checks against their
        /// sum, and DRC_NumFractionalDividersUsed checks against the fractional total alone.
        /// </summary>
        private int m_numIntegerDividersAvailable;
        private int m_numFractDividersAvailable;
        /// <summary>
        /// Zero stands for an unknown speed, and MaxCPUSpeed turns it into
        /// CyFrequency.UndefinedFreq.
        /// </summary>
        protected int m_deviceMaxCPUSpeedInMhz;
        /// <summary>
        /// Returned by both HasRoutedInputClocks and HasRoutedOutputClocks.
        /// </summary>
        private bool m_hasUdbs;
        #endregion

        #region Constructors
        //////////////////////////////////////////////////////////////////////////////
        // A constructor for use in creating a clock model for read-only purposes.
        //////////////////////////////////////////////////////////////////////////////
        public CyHobtoClockModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework) : base(dwrMgr, framework)
        {
            // preload a few things for use later
            // this should be the only time reqmts are looked at
            CyDcDeviceParams deviceParams = ((ICySelectedDeviceQuery) dwrMgr).SelectedDevice.DeviceParams;
            // Capacities are read once from the selected device's parameters; the cloning
            // constructor copies the totals instead of reading them again.
            CyPClkDistribution clockDistribution = deviceParams.ClockDistribution;

            // The product is zero when either dimension is zero. For example, 4 columns by 0 rows
            // gives 0, so m_hasUdbs is false.
            m_hasUdbs = !(deviceParams.UDBColumnsInChop * deviceParams.UDBRowsInChop == 0);
            m_numUDBDividers = clockDistribution.UDBClockCount;
            m_numUABDividers = clockDistribution.UABClockCount;
            m_numPeripheralDividers = clockDistribution.FFClockCount;

            var dividers = clockDistribution.Dividers;
            // A programmable divider IP counts as three dividers per entry, and any other type
            // counts as one. With a programmable IP, 2 fractional entries and 3 integer entries
            // give 6 fractional and 9 integer dividers available.
            int numDividersPerIpType = clockDistribution.DividerType == CyPClkDistribution.DividerIPType.Programmable
                ? 3 : 1;
            foreach (var divider in dividers)
            {
                // Any entry with fractional bits adds to the fractional count only, never to both.
                // Both counters start at the field default of 0 and only grow in this loop.
                if (divider.FractionalDividerBits > 0)
                {
                    m_numFractDividersAvailable += numDividersPerIpType;
                }
                else
                {
                    m_numIntegerDividersAvailable += numDividersPerIpType;
                }
            }
        }
        #endregion

        #region Cloning support
        /// <summary>
        /// Only the fields below, the notices, and clocks that are neither local nor design-wide
        /// are copied from the source model. Every other field keeps its default in the new
        /// instance.
        /// </summary>
        public CyHobtoClockModel(CyHobtoClockModel model) : base(model)
        {
            m_optionalClocksUsed = model.m_optionalClocksUsed;
            m_hasUdbs = model.m_hasUdbs;
            m_deviceMaxCPUSpeedInMhz = model.m_deviceMaxCPUSpeedInMhz;

            NumIntegerDividersAvailable = model.NumIntegerDividersAvailable;
            NumFractionalDividersAvailable = model.NumFractionalDividersAvailable;

            // clone clocks
            foreach (var clkInfo in model.m_clocks.Values)
            {
                // ignore local and design wide clocks
                if (clkInfo.Scope != CyClockScope.LOCAL &&
                    clkInfo.Scope != CyClockScope.DESIGN_WIDE)
                {
                    // Each kept clock is copied through CloneForEditor and stored under the
                    // clone's Id, so the new model holds its own entries.
                    var clone = (CyHobtoClockInfo)clkInfo.CloneForEditor();
                    m_clocks.Add(clone.Id, clone);
                }
            }

            // clone notices
            foreach (var notice in model.NoticeSet.Msgs)
            {
                // Each notice is wrapped in a new CyStsMsg before insertion into this model's
                // notice set.
                base.NoticeSet.Insert(new CyStsMsg(notice));
            }
        }
        #endregion

        #region Internal properties
        /// <summary>
        /// A fixed id is used as the m_clocks key for the pump clock. _loadDesignWideClocks skips
        /// this key so only _loadOrCreateAnalogPumpClk builds that clock.
        /// </summary>
        protected override string BoostClockId
        {
            get { return "25DEB02C-9C34-48fe-9589-089E8BFD03CC"; }
        }

        /// <summary>
        /// These private wrappers let the cloning constructor copy the divider totals by
        /// assignment.
        /// </summary>
        private int NumIntegerDividersAvailable
        {
            get { return m_numIntegerDividersAvailable; }
            set { m_numIntegerDividersAvailable = value; }
        }

        private int NumFractionalDividersAvailable
        {
            get { return m_numFractDividersAvailable; }
            set { m_numFractDividersAvailable = value; }
        }
        #endregion

        #region Pure Virtual Functions
        /// <summary>
        /// DRC_MuxOveruse is implemented by each device family and runs last in CheckDRCs.
        /// </summary>
        protected abstract void DRC_MuxOveruse();

        internal abstract bool DRC_NotFasterThanSYSCLK(CyClockInfo2DividedClk clkInfo);

        /// <summary>
        /// _loadOrCreateSystemClocks is called from ReloadDWRInfo after the design-wide clocks are
        /// loaded and before the source clocks.
        /// </summary>
        protected abstract void _loadOrCreateSystemClocks(CyDictionary<string, CyResourceEntry> data);

        public abstract void ConfigureDigSig(ICyReferenceSignal[] references);
        #endregion

        #region ICyClockModelQuery API
        public override bool GetClockIsDirectConnect(string clkID)
        {
            // This is a type test, so it is true for CyClockInfo2Existing and any subclass of it.
            return m_clocks[clkID] is CyClockInfo2Existing;
        }

        /// <summary>
        /// Resolution order: a clock of undefined scope is always GLOBAL. Otherwise a fitter result
        /// wins, then the boost pump clock is taken as PERI, and anything else is UNKNOWN until
        /// fitter data arrives.
        /// </summary>
        public override CyClockDomains GetClockDomain(string clkID)
        {
            if (GetClockScope(clkID) == CyClockScope.UNDEFINED)
            {
                return CyClockDomains.GLOBAL;
            }

            CyClockDomains domain;
            if (m_fitterResults.TryGetValue(clkID, out domain))
            {
                return domain;
            }
            // we don't have fitter results so assign these clocks to their known or deduced domain
            else if (IsScBoostPumpClk(clkID))
            {
                return CyClockDomains.PERI;
            }
            return CyClockDomains.UNKNOWN;
        }

        /// <summary>
        /// Collects every error whose agent's ToString equals id into numbered lines. Two matches
        /// give "Error 1: first" and "Error 2: second", where the word comes from cyp3fit.Error.
        /// Trim drops the last newline, and the result is empty when nothing matches.
        /// </summary>
        public override string GetErrorMsg(string id)
        {
            string retVal = string.Empty;
            int errorNumber = 0;

            foreach (CyStsMsg msg in NoticeSet.Msgs)
            {
                if (msg.MsgType == CyStsMsgType.Error && msg.Agent.ToString() == id)
                {
                    errorNumber++;
                    retVal += string.Format("{0} {1}: {2}{3}", cyp3fit.Error, errorNumber, msg.MsgSummary, Environment.NewLine);
                }
            }

            return retVal.Trim();
        }

        /// <summary>
        /// Works the same way as GetErrorMsg, but for Warning messages and with the cyp3fit.Warning
        /// label.
        /// </summary>
        public override string GetWarningMsg(string id)
        {
            string retVal = string.Empty;
            int warningNumber = 0;

            foreach (CyStsMsg msg in NoticeSet.Msgs)
            {
                if (msg.MsgType == CyStsMsgType.Warning && msg.Agent.ToString() == id)
                {
                    warningNumber++;
                    retVal += string.Format("{0} {1}: {2}{3}", cyp3fit.Warning, warningNumber, msg.MsgSummary, Environment.NewLine);
                }
            }

            return retVal.Trim();
        }
        #endregion

        #region Clock API helper methods
        protected override bool IsValidForVerilog(ICyClockInfoQuery clk)
        {
            // Only source-only DigSig clocks pass this check; every other clock type is rejected.
            return clk is CyClockInfo2SourceOnlyDigSig;
        }
        #endregion

        #region Pad query Helper methods
        /// <summary>
        /// A new list is built on every read and holds every bonded pad with CLK_PAD capability, in
        /// package order.
        /// </summary>
        public IList<CyPad> PossibleExtClkPads
        {
            get
            {
                List<CyPad> padList = new List<CyPad>();
                foreach (CyPad pad in DeviceQuery.SelectedDevice.PinPackage.BondedPads)
                {
                    if (pad.HasIoCapability(CyIOCapability.CLK_PAD))
                    {
                        padList.Add(pad);
                    }
                }
                return padList;
            }
        }

        /// <summary>
        /// Returns the first bonded pad that can take a clock, or null when there is none.
        /// Subclasses may override the choice.
        /// </summary>
        protected virtual CyPad GetDefaultExtClkPin()
        {
            foreach (CyPad pad in DeviceQuery.SelectedDevice.PinPackage.BondedPads)
            {
                if (pad.HasIoCapability(CyIOCapability.CLK_PAD))
                {
                    return pad;
                }
            }
            return null;
        }

        /// <summary>
        /// Follows SrcClkID links until it reaches a clock with no source. For A→B→C, where C has
        /// none, the result is C. A clock that has no source itself gives null rather than itself,
        /// and every id on the chain must be present in m_clocks.
        /// </summary>
        public ICyHobtoClockInfoQuery GetBaseSource(ICyHobtoClockInfoQuery clkInfo)
        {
            ICyHobtoClockInfoQuery srcClkInfo = clkInfo.HasSrcClk ? clkInfo : null;

            while (srcClkInfo != null && srcClkInfo.HasSrcClk)
            {
                srcClkInfo = m_clocks[srcClkInfo.SrcClkID];
            }

            return srcClkInfo;
        }

        /// <summary>
        /// Succeeds only when every bit set in clk is also set in the used flags, so a combined
        /// mask needs all of its members.
        /// </summary>
        public bool IsOptionalClockAvailable(CyOptionalClocks clk)
        {
            return (m_optionalClocksUsed & clk) == clk;
        }

        /// <summary>
        /// Only local and design-wide clocks can be divided clocks, and then only when they are not
        /// direct-connect. Every other scope reports false.
        /// </summary>
        public bool GetClockIsDividedClock(string clkID)
        {
            switch (m_clocks[clkID].Scope)
            {
                case CyClockScope.LOCAL:
                case CyClockScope.DESIGN_WIDE:
                    return !GetClockIsDirectConnect(clkID);
                default:
                    return false;
            }
        }
        #endregion

        #region DRC Helper methods
        /// <summary>
        /// The DRCs run in this order: the total divider count, then fractional dividers, then
        /// display-name collisions, then the family-specific mux check.
        /// </summary>
        protected override void CheckDRCs(CyElabInfo info)
        {
            // validate number of dividers used is not too many
            DRC_NumDividersUsed();
            DRC_NumFractionalDividersUsed();
            DRC_NameCollisions();
            DRC_MuxOveruse();
        }

        /// <summary>
        /// Capacity by domain: ASC maps to the UAB count, DIG to the UDB count and PERI to the
        /// fixed-function count. Any other domain, including UNKNOWN and GLOBAL, gets 0.
        /// </summary>
        public override int GetMaxDividersByDomain(CyClockDomains domain)
        {
            switch (domain)
            {
                case CyClockDomains.ASC:
                    return m_numUABDividers;
                case CyClockDomains.DIG:
                    return m_numUDBDividers;
                case CyClockDomains.PERI:
                    return m_numPeripheralDividers;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Adds NumDividersUsed over the clocks whose domain, as GetClockDomain reports it now,
        /// equals the argument. Before fitter results arrive most clocks are UNKNOWN and are not
        /// counted under ASC, DIG or PERI.
        /// </summary>
        public override int GetCurrentDividerCountByDomain(CyClockDomains domain)
        {
            int selectedDividerCount = 0;
            foreach (string clkID in ClockIDs)
            {
                var clkInfo = GetClockInfo2QueryByID(clkID);

                if (domain == GetClockDomain(clkID))
                {
                    selectedDividerCount += clkInfo.NumDividersUsed;
                }
            }
            return selectedDividerCount;
        }

        /// <summary>
        /// Checks the divider total across all clocks against integer plus fractional capacity.
        /// With 8 integer and 2 fractional available, clocks using 6, 3 and 2 give 11 &gt; 10, so
        /// one model error is raised. It points at every clock using at least one divider and names
        /// those using more than one.
        /// </summary>
        private void DRC_NumDividersUsed()
        {
            int selectedDividerCount = 0;
            List<string> clocksWithDividerCountGreaterThanOne = new List<string>();
            List<CyDocLoc> guiFmtErrList = new List<CyDocLoc>();
            foreach (string clkID in ClockIDs)
            {
                var clkInfo = GetClockInfo2QueryByID(clkID);
                selectedDividerCount += clkInfo.NumDividersUsed;

                if (clkInfo.NumDividersUsed > 0)
                {
                    guiFmtErrList.AddRange(CreateDocLoc(clkInfo, false));

                    if (clkInfo.NumDividersUsed > 1)
                    {
                        clocksWithDividerCountGreaterThanOne.Add(clkInfo.NetlistName);
                    }
                }
            }

            // The sum is taken here because any clock, fractional or not, draws from the combined
            // pool in this check.
            int numAvailableDividers = NumIntegerDividersAvailable + NumFractionalDividersAvailable;
            if (selectedDividerCount > numAvailableDividers)
            {
                string extraInfo = string.Empty;
                if (clocksWithDividerCountGreaterThanOne.Count > 0)
                {
                    // The add-on listing clocks that use several dividers is appended only when
                    // such clocks exist; otherwise the base message stands alone.
                    extraInfo = " " + string.Format(cyp3fit.DRC_TooManyDividersUsedAddOn, string.Join(", ", clocksWithDividerCountGreaterThanOne.ToArray()));
                }

                AddModelLevelError(string.Format(cyp3fit.DRC_TooManyDividersUsed, numAvailableDividers, selectedDividerCount) + extraInfo, guiFmtErrList);
            }
        }

        /// <summary>
        /// A clock counts as fractional if it uses a fractional divider itself, or if any
        /// design-wide clock it is derived from does. Non-design-wide clocks and clocks without a
        /// source stop after checking themselves.
        /// </summary>
        private bool DoesClockUseFractionalDivider(ICyHobtoClockInfoQuery clk)
        {
            if (clk.FractDividerInUse)
            {
                return true;
            }

            if (clk.Scope != CyClockScope.DESIGN_WIDE || clk.SrcClkID == null)
            {
                return false;
            }

            // detectedClocks records ids already visited, so a loop of design-wide clocks that
            // point at each other ends the walk instead of repeating.
            StringCollection detectedClocks = new StringCollection();
            detectedClocks.Add(clk.Id);

            var tmp = GetClockInfo2QueryByID(clk.SrcClkID);
            // The walk also stops at an unknown id (GetClockInfo2QueryByID gives null), at a clock
            // outside design-wide scope, or at one with no source. Such a clock's own fractional
            // flag is not checked.
            while (tmp != null &&
                !detectedClocks.Contains(tmp.Id) &&
                tmp.Scope == CyClockScope.DESIGN_WIDE &&
                tmp.SrcClkID != null)
            {
                if (tmp.FractDividerInUse)
                {
                    return true;
                }
                detectedClocks.Add(tmp.Id);
                tmp = GetClockInfo2QueryByID(tmp.SrcClkID);
            }

            return false;
        }

        /// <summary>
        /// Uses the same counting as DRC_NumDividersUsed but counts only clocks that resolve as
        /// fractional, and checks them against the fractional capacity alone. Both checks can
        /// therefore report errors for the same design.
        /// </summary>
        private void DRC_NumFractionalDividersUsed()
        {
            int selectedDividerCount = 0;
            List<string> clocksWithDividerCountGreaterThanOne = new List<string>();
            List<CyDocLoc> guiFmtErrList = new List<CyDocLoc>();
            foreach (string clkID in ClockIDs)
            {
                var clkInfo = GetClockInfo2QueryByID(clkID);

                if (DoesClockUseFractionalDivider(clkInfo))
                {
                    selectedDividerCount += clkInfo.NumDividersUsed;

                    if (clkInfo.NumDividersUsed > 0)
                    {
                        guiFmtErrList.AddRange(CreateDocLoc(clkInfo, false));

                        if (clkInfo.NumDividersUsed > 1)
                        {
                            clocksWithDividerCountGreaterThanOne.Add(clkInfo.NetlistName);
                        }
                    }
                }
            }

            // The same message format strings as the total check are reused, filled here with the
            // fractional capacity and count.
            if (selectedDividerCount > NumFractionalDividersAvailable)
            {
                string extraInfo = string.Empty;
                if (clocksWithDividerCountGreaterThanOne.Count > 0)
                {
                    extraInfo = " " + string.Format(cyp3fit.DRC_TooManyDividersUsedAddOn, string.Join(", ", clocksWithDividerCountGreaterThanOne.ToArray()));
                }

                AddModelLevelError(string.Format(cyp3fit.DRC_TooManyDividersUsed, NumFractionalDividersAvailable, selectedDividerCount) + extraInfo, guiFmtErrList);
            }
        }

        /// <summary>
        /// Clock names are compared after conversion to their API prefix and without regard to
        /// case, so two display names that differ only in case collide. The first clock seen claims
        /// the prefix, and each later clash is reported with document locations for both clocks.
        /// </summary>
        private void DRC_NameCollisions()
        {
            // StringComparer.OrdinalIgnoreCase is used so that the lookup treats prefixes
            // differing only in letter case as the same key.
            Dictionary<string, ICyHobtoClockInfoQuery> lookup = new Dictionary<string, ICyHobtoClockInfoQuery>(StringComparer.OrdinalIgnoreCase);
            foreach (string clkID in ClockIDs)
            {
                var clkInfo = GetClockInfo2QueryByID(clkID);
                string apiName = CyClockInfo.CreateClockAPIPrefix(clkInfo.DisplayName, clkInfo.Scope);
                if (lookup.ContainsKey(apiName))
                {
                    CyErr err =
                        new CyErr(String.Format(cyp3fit.ClkDRC_NameCollisionFmtString, clkInfo.DisplayName));

                    var guiFmtErrList = new List<CyDocLoc>();
                    guiFmtErrList.AddRange(CreateDocLoc(clkInfo, false));
                    guiFmtErrList.AddRange(CreateDocLoc(lookup[apiName], false));
                    AddModelLevelError(String.Format(cyp3fit.ClkDRC_NameCollisionFmtString, clkInfo.DisplayName),
                        guiFmtErrList);
                }
                else
                {
                    lookup.Add(apiName, clkInfo);
                }
            }
        }
        #endregion

        #region Model state helper methods
        internal virtual CyFrequency MaxCPUSpeed
        {
            get 
            {
                // Zero is kept both when no device was given and when the value was never set;
                // either way an undefined frequency is returned instead of 0 MHz.
                if (m_deviceMaxCPUSpeedInMhz == 0)
                {
                    return CyFrequency.UndefinedFreq;
                }
                else
                {
                    return new CyFrequency(m_deviceMaxCPUSpeedInMhz, CyFrequency.UnitType.MEGA_HZ);
                }
            }
        }

        /// <summary>
        /// A null device resets the CPU speed to 0 but leaves the optional clock flags as they
        /// were. Either way the model is then rebuilt from stored data.
        /// </summary>
        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            if (device != null)
            {
                m_optionalClocksUsed = device.DeviceParams.OptionalClocks;
                CyDcResource dcRes = device.GetResource(CyDevCatRsc.MAX_CPU_SPEED);
                m_deviceMaxCPUSpeedInMhz = dcRes.IntValue;
            }
            else
            {
                m_deviceMaxCPUSpeedInMhz = 0;
            }

            // this will load the model from DWR
            ReloadDWRInfo(CyDWRChangeType.ChangeModel);
        }

        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
            // Every load section reads this one resource key, and UpdateInstGuidKey writes back to
            // it.
            var data = GetStoredData(CyResourceDWRKey.Rsrc_PSoC4_Clocks_Frequency);
            List<string> idsToRemove = new List<string>();

            // sweep and remove DWR designated clocks, this covers reloads from hints and
            // returns from verilog only mode
            // and rebuild with DWR info
            foreach (CyHobtoClockInfo clkInfo in m_clocks.Values)
            {
                // Ids are gathered first and removed in a second loop, so m_clocks is not changed
                // while its values are enumerated. Everything except local clocks is dropped and
                // rebuilt from the stored data.
                if (clkInfo.Scope != CyClockScope.LOCAL)
                {
                    idsToRemove.Add(clkInfo.Id);
                }
            }
            foreach (string id in idsToRemove)
            {
                m_clocks.Remove(id);
            }

            // The load order matters because later loaders overwrite entries by key. Local
            // start-on-reset is applied first, then design-wide clocks, the family's system
            // clocks, source clocks and the pump clock, before the fixup hook, SolveClocks and the
            // change event.
            _updateLocalClocksWithDWRData(data);
            _loadDesignWideClocks(data);
            _loadOrCreateSystemClocks(data);
            _loadSourceClocks(data);
            _loadOrCreateAnalogPumpClk(data);

            PerformReloadFixup();
            SolveClocks();

            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Empty by default; subclasses can adjust the rebuilt clocks here before SolveClocks runs.
        /// </summary>
        protected virtual void PerformReloadFixup()
        {
        }

        /// <summary>
        /// Rewrites instance paths in the four clock sections of the stored data and returns true
        /// only if one of them changed.
        /// </summary>
        public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.Rsrc_PSoC4_Clocks_Frequency);

            CyDWRDataEdit editor = new CyDWRDataEdit(data);

            bool dirty = false;
            // The |= operator does not short-circuit, so all four sections are updated even after
            // one reports a change. The section key strings must match the ones used by the
            // loaders.
            dirty |= _updateInstGuidKey(oldInstGuidPath, newInstGuidPath, editor, "DesigneWideClks");
            dirty |= _updateInstGuidKey(oldInstGuidPath, newInstGuidPath, editor, "LocalClks");
            dirty |= _updateInstGuidKey(oldInstGuidPath, newInstGuidPath, editor, "SourceClks");
            dirty |= _updateInstGuidKey(oldInstGuidPath, newInstGuidPath, editor, "SystemClks");

            // now if we updated anything, commit the data
            if (dirty)
            {
                // Changed data is committed only when some section was dirty, so a rename that
                // touches nothing causes no write.
                SetDataInDWRMgr(CyResourceDWRKey.Rsrc_PSoC4_Clocks_Frequency, editor.Data,
                    new Dictionary<string, string>());
            }

            return dirty;
        }

        /// <summary>
        /// Every entry under SourceClks whose value is a dictionary is turned into a source-only
        /// clock and overwrites any clock with the same key. Entries of another type, and entries
        /// for which CreateClk returns null, are skipped. A missing section loads nothing.
        /// </summary>
        protected virtual void _loadSourceClocks(CyDictionary<string, CyResourceEntry> data)
        {
            CyDWRDataEdit editor = new CyDWRDataEdit(data);

            CyErr err = editor.GoTo("SourceClks");
            if (err.IsOk)
            {
                var keys = new List<string>(editor.Keys);
                Dictionary<string, string> valuesSeen = new Dictionary<string, string>();

                foreach (string key in keys)
                {
                    if (!valuesSeen.ContainsKey(key))
                    {
                        CyResourceEntry entry;
                        err = editor.GetValue(key, out entry);
                        if (err.IsOk && entry.IsType<CyDictionary<string, CyResourceEntry>>())
                        {
                            var dict = entry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                            CyClockInfo2SourceOnly clkInfo = CyClockInfo2SourceOnly.CreateClk(key, dict);
                            if (clkInfo != null)
                            {
                                m_clocks[key] = clkInfo;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes StartOnReset for every clock in the table. Only local clocks with a stored
        /// entry get that dictionary; all others pass null to GetStartOnReset.
        /// </summary>
        private void _updateLocalClocksWithDWRData(CyDictionary<string, CyResourceEntry> data)
        {
            CyErr err;
            CyDWRDataEdit editor = new CyDWRDataEdit(data);

            err = editor.GoTo("LocalClks");
            foreach (CyHobtoClockInfo clkInfo in m_clocks.Values)
            {
                CyDictionary<string, CyResourceEntry> dwrEntry = null;
                // err is reassigned by GetValue inside the loop, so once a read fails no later
                // clock gets stored data during this pass.
                if (err.IsOk && clkInfo.Scope == CyClockScope.LOCAL && editor.ContainsKey(clkInfo.Id))
                {
                    CyResourceEntry entry;
                    err = editor.GetValue(clkInfo.Id, out entry);
                    if (entry.IsType<CyDictionary<string, CyResourceEntry>>())
                    {
                        dwrEntry = entry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                    }
                }
                // Only a property on the stored object is set here, not the table itself, so this
                // is allowed while enumerating m_clocks.Values.
                m_clocks[clkInfo.Id].StartOnReset = m_clocks[clkInfo.Id].GetStartOnReset(dwrEntry);
            }
        }

        /// <summary>
        /// Builds design-wide clocks from the DesigneWideClks section, one per entry whose value is
        /// a dictionary. External-input entries and derive types not listed below are skipped.
        /// </summary>
        private void _loadDesignWideClocks(CyDictionary<string, CyResourceEntry> data)
        {
            CyErr err;
            CyDWRDataEdit editor = new CyDWRDataEdit(data);

            err = editor.GoTo("DesigneWideClks");
            if (err.IsOk)
            {
                var keys = new List<string>(editor.Keys);

                foreach (string key in keys)
                {
                    // The pump clock shares this section but is built only by
                    // _loadOrCreateAnalogPumpClk.
                    if (key == BoostClockId)
                    {
                        continue;
                    }
                    CyResourceEntry entry;
                    err = editor.GetValue(key, out entry);
                    if (entry.IsType<CyDictionary<string, CyResourceEntry>>())
                    {
                        var dict = entry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                        CyClockDeriveType deriveType = CyHobtoClockInfo.GetDerivedType(dict);
                        switch (deriveType)
                        {
                            case CyClockDeriveType.ExtInput:
                                continue;
                            case CyClockDeriveType.Automatic:
                            {
                                CyHobtoClockInfo clkInfo = new CyClockInfo2Auto(key, dict);
                                // A preserved name still creates the clock, but with an error set
                                // on it, so the problem is reported against that clock rather than
                                // dropped.
                                if (IsPreservedClockName(key))
                                {
                                    clkInfo.SetError(this, string.Format(cyp3fit.DWR_Error_ClockNamePreserved, key));
                                }

                                m_clocks[key] = clkInfo;
                                break;
                            }
                            case CyClockDeriveType.NamedSrc:
                            {
                                // For a named-source entry, a divider of 0 is taken to mean a
                                // direct connection to the source, so a CyClockInfo2Existing is
                                // built. Any other value produces a divided named-source clock.
                                uint divider = CyHobtoClockInfo.GetDivider(dict);
                                if (divider == 0u)
                                {
                                    m_clocks[key] = new CyClockInfo2Existing(key, dict);
                                }
                                else
                                {
                                    m_clocks[key] = new CyClockInfo2NamedSource(key, dict);
                                }
                                break;
                            }
                            // Direct entries are built as named-source clocks too, without the
                            // divider check.
                            case CyClockDeriveType.Direct:
                                m_clocks[key] = new CyClockInfo2NamedSource(key, dict);
                                break;
                        }
                    }
                }
            }
        }

        protected bool NeedVddaPumpClk
        {
            get { return false; }
        }

        /// <summary>
        /// These two routing properties follow m_hasUdbs; a device with no UDB grid has neither
        /// routed input nor routed output clocks.
        /// </summary>
        internal virtual bool HasRoutedInputClocks
        {
            get { return m_hasUdbs; }
        }

        internal virtual bool HasRoutedOutputClocks
        {
            get { return m_hasUdbs; }
        }

        internal virtual bool SupportsPinAsClockSource
        {
            get { return true; }
        }

        /// <summary>
        /// When the pump clock is needed, a stored dictionary entry for it is loaded. If the
        /// section or the key is missing, a default pump clock is built from
        /// VddaPumpClkStartOnReset. A stored entry that is not a dictionary creates nothing.
        /// </summary>
        private void _loadOrCreateAnalogPumpClk(CyDictionary<string, CyResourceEntry> data)
        {
            if (!NeedVddaPumpClk)
            {
                return;
            }

            CyErr err;
            CyDWRDataEdit editor = new CyDWRDataEdit(data);

            err = editor.GoTo("DesigneWideClks");
            if (err.IsOk)
            {
                if (editor.ContainsKey(BoostClockId))
                {
                    CyResourceEntry entry;

                    err = editor.GetValue(BoostClockId, out entry);
                    if (entry.IsType<CyDictionary<string, CyResourceEntry>>())
                    {
                        var dict = entry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                        m_clocks[BoostClockId] = new CyClockInfo2PumpClk(BoostClockId, dict);
                        return;
                    }
                }
                else
                {
                    m_clocks[BoostClockId] = new CyClockInfo2PumpClk(VddaPumpClkStartOnReset);
                    return;
                }
            }
            else
            {
                m_clocks[BoostClockId] = new CyClockInfo2PumpClk(VddaPumpClkStartOnReset);
            }
        }
        #endregion

        #region Fitter communication methods
        /// <summary>
        /// The old results are cleared before reading, so a failed read leaves every clock without
        /// a fitter domain rather than with stale ones.
        /// </summary>
        public override void FitterDataChanged(string fitterDBPath)
        {
            // load fitter clock assignments and validate clocks
            m_fitterResults.Clear();

            CyRsltOrErr<CyDictionary<string, CyClockDomains>> err = CyFitFile.ReadClockDomain(fitterDBPath);

            if (err.IsOk)
            {
                // The read results are copied into a new dictionary that this model owns. The
                // change event fires before the base class gets the notification.
                m_fitterResults = new CyDictionary<string, CyClockDomains>(err.Value);
            }

            OnModelChanged(EventArgs.Empty);
            base.FitterDataChanged(fitterDBPath);
        }
        #endregion

        #region Design reload methods
        /// <summary>
        /// Local clocks are always flushed first. When design is null none are rebuilt, but the
        /// clocks are still solved and the change event is still raised.
        /// </summary>
        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            _flushLocalClocks();

            if (design != null)
            {
                // Only instances whose component belongs to the CLOCK or CLOCK_USER system set
                // count as clock instances.
                Predicate<CyInst> orPredicate = inst => CySystemComponents.IsValidSystemComponent(
                    inst.ComponentName, CySystemComponents.Set.CLOCK, CySystemComponents.Set.CLOCK_USER);

                base.UpdateKnownInstances(design, orPredicate);
                _loadLocalClocks();
            }

            SolveClocks();
            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Ids are collected first and removed afterwards, so m_clocks is not changed during
        /// enumeration. Clocks of every other scope are kept.
        /// </summary>
        private void _flushLocalClocks()
        {
            var ids = new List<string>();
            foreach (CyHobtoClockInfo clk in m_clocks.Values)
            {
                if (clk.Scope == CyClockScope.LOCAL)
                {
                    ids.Add(clk.Id);
                }
            }
            foreach (string id in ids)
            {
                m_clocks.Remove(id);
            }
        }

        private void _loadLocalClocks()
        {
            // reload local clocks
            LoadClockInfo();
            // Stale source clocks are removed right after the local clocks are rebuilt. The local
            // clocks are new objects, so their start-on-reset settings must then be read again
            // from stored data.
            RemoveStaleSourceClocks();

            // restore start on reset settings for new clocks
            var data = GetStoredData(CyResourceDWRKey.Rsrc_PSoC4_Clocks_Frequency);
            _updateLocalClocksWithDWRData(data);
        }

        /// <summary>
        /// Builds one clock per known instance id. A bound instance with no source id becomes an
        /// automatic clock. Otherwise the flags are tried in order: DirectConnect, then UseDivider,
        /// then UseDesiredFreq. When none of them is set, clock stays null and null is stored for
        /// that id.
        /// </summary>
        private void LoadClockInfo()
        {
            foreach (string clkId in InstIDs)
            {
                CyInst clockInst = GetInstance(clkId);

                CyHobtoClockInfo clock = null;
                Tuple<CyClockParamInfo, List<string>> clkParamInfo =
                    CyClockParamInfo.Create(clockInst);
                CyClockParamInfo clkParams = clkParamInfo.Item1;

                // An instance that does not bind gets an error placeholder clock, and its
                // parameters are not used.
                if (clockInst.BindStatus.IsOk)
                {
                    // If the source clock is non existent, we must be an oscillator, not derived from another clock
                    if (string.IsNullOrEmpty(clkParams.SrcClkId))
                    {
                        clock = new CyClockInfo2Auto(clkId, clockInst.HierName, clockInst.NetlistName,
                            CyClockScope.LOCAL,
                            clkParams.DesiredFreq,
                            clkParams.DesiredFreqUnit,
                            clkParams.CheckTolerance,
                            clkParams.PlusTolerancePercent,
                            clkParams.MinusTolerancePercent,
                            clkParams.FractDividerUsed,
                            clkParams.PhaseAlignClkID,
                            clkParams.PhaseAlignClkName);
                    }
                    // we have a "srcClock" but we have no other param infomation to say what method was used to
                    // derive the clock, so guess based on other params available
                    else
                    {
                        // if Existing Clock
                        if (clkParams.DirectConnect)
                        {
                            clock = new CyClockInfo2Existing(CyClockScope.LOCAL,
                                clkId, clockInst.HierName, clockInst.NetlistName,
                                clkParams.SrcClkId, clkParams.SrcClkName, false);
                        }
                        // if divider
                        else if (clkParams.UseDivider)
                        {
                            clock = new CyClockInfo2NamedSource(clkId, clockInst.HierName, clockInst.NetlistName,
                                clkParams.SrcClkId, clkParams.SrcClkName,
                                CyClockScope.LOCAL, clkParams.Divider,
                                clkParams.FractDividerUsed,
                                clkParams.FractDividerNumerator,
                                clkParams.FractDividerDenominator,
                                clkParams.PhaseAlignClkID,
                                clkParams.PhaseAlignClkName);
                        }
                        // assume "is_freq"
                        else if (clkParams.UseDesiredFreq)
                        {
                            clock = new CyClockInfo2NamedSource(clkId, clockInst.HierName, clockInst.NetlistName,
                                clkParams.SrcClkId, clkParams.SrcClkName,
                                CyClockScope.LOCAL, clkParams.DesiredFreq, clkParams.DesiredFreqUnit,
                                clkParams.FractDividerUsed,
                                clkParams.PhaseAlignClkID,
                                clkParams.PhaseAlignClkName);
                        }
                    }
                }
                else
                {
                    // we shouldn't ever get an error if the instance binds otherwise
                    clock = CyHobtoClockInfoError.Create(clkId, clockInst.HierName, clockInst.NetlistName);
                }

                m_clocks[clkId] = clock;
            }
        }

        /// <summary>
        /// Collects every source id named by a local, design-wide or undefined-scope clock. It then
        /// removes external-input clocks that are not Fixed and that none of those clocks names.
        /// For example, an unreferenced pin source is removed, while a Fixed one is kept even if
        /// unused.
        /// </summary>
        private void RemoveStaleSourceClocks()
        {
            Dictionary<string, bool> dependencySeen = new Dictionary<string, bool>();

            // build list of source clocks
            foreach (CyHobtoClockInfo clk in m_clocks.Values)
            {
                if (clk.Scope == CyClockScope.LOCAL || clk.Scope == CyClockScope.DESIGN_WIDE || clk.Scope == CyClockScope.UNDEFINED)
                {
                    dependencySeen[clk.SrcClkID] = true;
                }
            }

            // remove all local source only clocks that are no longer needed
            List<string> idsToRemove = new List<string>();
            // Removal happens in a separate loop, so the key collection is not changed while it is
            // enumerated.
            foreach (string key in m_clocks.Keys)
            {
                if (m_clocks[key].Scope == CyClockScope.EXT_INPUT
                    && m_clocks[key].DeriveType != CyClockDeriveType.Fixed
                    && !dependencySeen.ContainsKey(key))
                {
                    idsToRemove.Add(key);
                }
            }
            foreach (string clkId in idsToRemove)
            {
                m_clocks.Remove(clkId);
            }
        }
        #endregion

        #region Model query Helper methods
        /// <summary>
        /// Gives null for an unknown id instead of indexing, which lets
        /// DoesClockUseFractionalDivider end its walk at a missing source.
        /// </summary>
        public ICyHobtoClockInfoQuery GetClockInfo2QueryByID(string clkID)
        {
            return IsKnownClockID(clkID) ? m_clocks[clkID] : null;
        }

        public bool GetClockIsExisting(string clkID)
        {
            return GetClockIsDirectConnect(clkID);
        }

        public Type GetClockType(string clkID)
        {
            return m_clocks[clkID].GetType();
        }

        public bool IsValidExistingLocalClkSrc(string clkID)
        {
            return m_clocks[clkID].IsValidExistingLocalClkSrc;
        }
        #endregion

        #region Configure HOBTO Clock features
        /// <summary>
        /// Removes source-only clocks that no clock in the table names as its source. Candidates
        /// are gathered first and struck off as references are found.
        /// </summary>
        private void PurgeUnusedSourceOnlyClocks()
        {
            Dictionary<string, CyHobtoClockInfo> orphanSourceOnlyClocks = new Dictionary<string, CyHobtoClockInfo>();

            // Build potential candidate list
            foreach (CyHobtoClockInfo clk in m_clocks.Values)
            {
                if (clk is CyClockInfo2SourceOnly)
                {
                    orphanSourceOnlyClocks.Add(clk.Id, clk);
                }
            }

            // eliminate candidates
            CyHobtoClockInfo tmp;
            // Each clock's source id removes at most one candidate; TryGetValue avoids an
            // exception when the source is not a source-only clock.
            foreach (CyHobtoClockInfo clk in m_clocks.Values)
            {
                if (orphanSourceOnlyClocks.TryGetValue(clk.SrcClkID, out tmp))
                {
                    orphanSourceOnlyClocks.Remove(clk.SrcClkID);
                }
            }

            // delete clocks that are no longer used
            foreach (string id in orphanSourceOnlyClocks.Keys)
            {
                m_clocks.Remove(id);
            }
        }

        /// <summary>
        /// Guids[i] pairs with references[i], so Guids needs at least as many entries as
        /// references. Each target entry must be a CyHobtoClockInfoDigSig, or the cast fails.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "maxDigSigClocks")]
        protected void ConfigureDigSig(ICyReferenceSignal[] references, int maxDigSigClocks, string[] Guids)
        {
            for (int i = 0; i < references.Length; i++)
            {
                var clk = (CyHobtoClockInfoDigSig)m_clocks[Guids[i]];

                var reference = references[i];
                clk.Configure(
                    reference.Enabled,
                    reference.Frequency,
                    reference.ID,
                    reference.Name,
                    reference.PlusAccuracyPercent,
                    reference.MinusAccuracyPercent);

                CyHobtoClockInfo clkSrc;
                // When a clock exists under the reference id, it must be a source-only DigSig
                // clock. It is enabled or disabled to match the reference, so the last reference
                // in the array decides the state of a shared source.
                if (m_clocks.TryGetValue(reference.ID, out clkSrc))
                {
                    // have to configure the source clock here since multiple DigSig clocks may be tied to a single source
                    ((CyClockInfo2SourceOnlyDigSig)clkSrc).Configure(reference.Enabled);
                }
            }

            // The clocks are solved and published once, after all references are applied, not once
            // per reference.
            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// Updates one DigSig clock. Unlike the array overload, this one always enables an existing
        /// source clock, whatever the enabled argument is.
        /// </summary>
        public void ConfigureDigSig(string guid, CyFrequency freq, string srcId,
            string srcName, double plusAccuracyPercent, double minusAccuracyPercent, bool enabled)
        {
            var clk = (CyHobtoClockInfoDigSig)m_clocks[guid];
            clk.Configure(enabled, freq, srcId, srcName, 
                plusAccuracyPercent, minusAccuracyPercent);

            CyHobtoClockInfo clkSrc;
            if (m_clocks.TryGetValue(srcId, out clkSrc))
            {
                // have to configure the source clock here since multiple DigSig clocks may be tied to a single source
                ((CyClockInfo2SourceOnlyDigSig)clkSrc).Configure(true);
            }

            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// Puts a source-only DigSig clock under clkID, replacing any existing entry, then
        /// re-solves and publishes.
        /// </summary>
        protected internal void ConfigureSourceOnlyDigSigClock(string clkID, string clkName, string clkNetlistName,
            CyFrequency freq, double plusAccuracyPercent, double minusAccuracyPercent)
        {
            var clk = new CyClockInfo2SourceOnlyDigSig(clkID, clkName, clkNetlistName, freq,
                plusAccuracyPercent, minusAccuracyPercent);
            m_clocks[clkID] = clk;
            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// Puts a source-only pin clock, tied to the given pin path and index, under clkID,
        /// replacing any existing entry, then re-solves and publishes.
        /// </summary>
        protected internal void ConfigureSourceOnlyPinClock(string clkID, string clkName, string clkNetlistName,
            CyFrequency freq, double plusAccuracyPercent, double minusAccuracyPercent, string instPinGuidPath, int pinIndex)
        {
            var clk = new CyClockInfo2SourceOnlyPin(clkID, clkName, clkNetlistName, freq,
                plusAccuracyPercent, minusAccuracyPercent, instPinGuidPath, pinIndex);
            m_clocks[clkID] = clk;
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureDesignWideExistingClock(string clkID, string clkName,
            string srcID, string srcName, bool syncWithHFClock)
        {
            // This overload passes clkName as the netlist name as well.
            ConfigureDesignWideExistingClock(clkID, clkName, clkName, srcID, srcName, syncWithHFClock);
        }

        protected internal void ConfigureDesignWideExistingClock(string clkID, string clkName, string clkNetlistName,
            string srcID, string srcName, bool syncWithHFClock)
        {
            var clk = new CyClockInfo2Existing(CyClockScope.DESIGN_WIDE, clkID, clkName, clkNetlistName,
                srcID, srcName, syncWithHFClock);
            m_clocks[clkID] = clk;
            SolveClocks();
            // This is the only configure method that purges orphaned source-only clocks. It does
            // so after solving and before publishing, so the published data leaves out any source
            // the new clock no longer uses.
            PurgeUnusedSourceOnlyClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureDesignWideAutoClock(string clkID, string clkName, CyFrequency freq,
            bool checkTolerance, double plusTolerance, double minusTolerance, bool useFractDivider, string alignClkId, string alignClkName)
        {
            // The frequency is split into value and unit for the constructor, and clkName is used
            // as both the display and the netlist name.
            var clk = new CyClockInfo2Auto(clkID, clkName, clkName, CyClockScope.DESIGN_WIDE,
                freq.FreqValue, freq.Unit, checkTolerance, plusTolerance, minusTolerance, useFractDivider, alignClkId, alignClkName);
            m_clocks[clkID] = clk;
            SolveClocks();
            PublishDwrClockInfo();
        }

        protected internal void ConfigureDesignWideClock(string clkID, string clkName,
            string srcID, string srcName, bool useFreq, CyFrequency freq, uint divider, bool useFractDivider,
            uint fractDividerNumerator, uint fractDividerDenominator, string alignClkId, string alignClkName)
        {
            // Both freq and divider are passed together; the useFreq flag stored in the
            // named-source clock tells which of them applies.
            var clk = new CyClockInfo2NamedSource(clkID, clkName, clkName, srcID, srcName, CyClockScope.DESIGN_WIDE,
                useFreq, freq.FreqValue, freq.Unit, divider, useFractDivider, fractDividerNumerator, fractDividerDenominator, alignClkId, alignClkName);
            m_clocks[clkID] = clk;
            SolveClocks();
            PublishDwrClockInfo();
        }

        /// <summary>
        /// A design-wide clock is a valid new local reference only when CyDcUtils.IsPreHobto is
        /// true for the selected device and the clock itself allows it. Clocks of any other scope
        /// rely on their own flag alone.
        /// </summary>
        public override bool IsValidNewLocalReference(string clkID)
        {
            var clock = m_clocks[clkID];
            var isValidNewDividedLocalClkSrc = clock.IsValidNewDividedLocalClkSrc;

            if (clock.Scope == CyClockScope.DESIGN_WIDE)
            {
                return CyDcUtils.IsPreHobto(DeviceQuery.SelectedDevice) ? isValidNewDividedLocalClkSrc : false;
            }

            return isValidNewDividedLocalClkSrc;
        }
        #endregion
    }
}
