/*
 * Models clocks taken straight from a pin or a digital signal with no division, and gives divided
 * clocks a shared base that holds fractional-divider and phase-alignment settings. Each clock
 * keeps its settings as property objects. A config constructor reads them from a string-keyed
 * resource dictionary, an explicit constructor sets them directly, and a copy constructor copies
 * them. The classes that add settings override ConfigProperties to append their own properties to
 * the base list. CreateClk reads the "src_type" entry first and builds the pin or digital-signal
 * subclass, or returns null for anything else. Design rule checks report errors to the model, and
 * source-only clocks solve to their desired period at a fifty percent duty cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    /// <summary>
    /// Base for clocks that are fed from outside the clock tree. They have no source clock and no
    /// divider, and their period comes from the desired frequency alone.
    /// </summary>
    internal abstract class CyClockInfo2SourceOnly : CyHobtoClockInfo
    {
        protected enum CySrcOnlyClkType { UNKNOWN, PIN, DIG_SIGNAL, };

        /// <summary>
        /// Defaults to UNKNOWN until a constructor reads or sets the stored type; the copy
        /// constructor replaces this instance.
        /// </summary>
        CyClockInfoSrcOnlyClkTypeProperty m_srcType = new CyClockInfoSrcOnlyClkTypeProperty(CLK_KEY_SRC_TYPE, CySrcOnlyClkType.UNKNOWN);

        const string CLK_KEY_SRC_TYPE = "src_type";

        /// <summary>
        /// Defaults shared by the two-argument config constructor and the explicit constructor:
        /// scope NONE, derive type EXTERNAL and waveform NOT_DETERMINED. The three-argument config
        /// constructor lets a subclass supply its own.
        /// </summary>
        private static readonly CyClockInfoDefaults Defaults = new CyClockInfoDefaults(
            string.Empty,
            string.Empty,
            true,
            CyClockScope.NONE,
            CyClockDeriveType.EXTERNAL,
            0,
            0.0,
            (byte)CyClockWaveform.NOT_DETERMINED,
            string.Empty,
            string.Empty,
            0.0,
            0.0,
            false);

        /// <summary>
        /// Converts the source type between the enum and the string kept in the resource dictionary
        /// under "src_type".
        /// </summary>
        private class CyClockInfoSrcOnlyClkTypeProperty : CyClockInfoProperty<CySrcOnlyClkType>
        {
            public CyClockInfoSrcOnlyClkTypeProperty(CyClockInfoSrcOnlyClkTypeProperty other)
                : base(other)
            {
            }

            public CyClockInfoSrcOnlyClkTypeProperty(string key, CySrcOnlyClkType defaultValue)
                : base(key, defaultValue)
            {
                GetResourceEntry = GetScopeDWREntry;
            }

            #region CyClockInfoProperty<CySrcOnlyClkType> Members

            /// <summary>
            /// Matching is exact and case-sensitive, so a string such as "pin", an empty string or
            /// any unknown name gives UNKNOWN instead of throwing.
            /// </summary>
            protected override CySrcOnlyClkType GetValueFromString(string value)
            {
                switch (value)
                {
                    case "UNKNOWN":
                        return CySrcOnlyClkType.UNKNOWN;
                    case "PIN":
                        return CySrcOnlyClkType.PIN;
                    case "DIG_SIGNAL":
                        return CySrcOnlyClkType.DIG_SIGNAL;
                    default:
                        if (Enum.IsDefined(typeof(CySrcOnlyClkType), value))
                            return (CySrcOnlyClkType)Enum.Parse(typeof(CySrcOnlyClkType), value);
                        else
                            return CySrcOnlyClkType.UNKNOWN;
                }
            }

            /// <summary>
            /// The value arrives boxed, and the cast assumes it is a CySrcOnlyClkType. UNKNOWN, and
            /// any number outside the defined members, is written as "UNKNOWN".
            /// </summary>
            protected static CyResourceEntry GetScopeDWREntry(object value)
            {
                var scope = (CySrcOnlyClkType)value;
                switch (scope)
                {
                    case CySrcOnlyClkType.PIN:
                        return new CyResourceEntry("PIN");
                    case CySrcOnlyClkType.DIG_SIGNAL:
                        return new CyResourceEntry("DIG_SIGNAL");
                    default:
                        return new CyResourceEntry("UNKNOWN");
                }
            }

            #endregion
        }

        /// <summary>
        /// Builds a separate property object from the source's one instead of sharing it, so
        /// editing a clone made by CloneForEditor does not touch the original's property object.
        /// </summary>
        protected CyClockInfo2SourceOnly(CyClockInfo2SourceOnly src)
            : base(src)
        {
            m_srcType = new CyClockInfoSrcOnlyClkTypeProperty(src.m_srcType);
        }

        protected CyClockInfo2SourceOnly(string clkID, CyDictionary<string, CyResourceEntry> config)
            : this(clkID, config, Defaults)
        {
        }

        /// <summary>
        /// The base constructor reads the common settings from the dictionary, and then the source
        /// type is read from the same dictionary.
        /// </summary>
        protected CyClockInfo2SourceOnly(string clkID, CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults)
            : base(clkID, config, defaults)
        {
            m_srcType.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Explicit construction; the period is fixed from the given frequency here because
        /// PerformSolve later copies DesiredPeriod into the solution unchanged.
        /// </summary>
        protected CyClockInfo2SourceOnly(string clkID, string name, string netlistName, CyFrequency freq, double plusAccuracyPercent, double minusAccuracyPercent, CySrcOnlyClkType type)
            : base(clkID, name, netlistName, plusAccuracyPercent, minusAccuracyPercent, Defaults)
        {
            this.DesiredPeriod = CyFrequency.FreqToPeriod(freq.FreqValue, freq.Unit);
            m_srcType.Value = type;
        }

        /// <summary>
        /// Factory for stored configurations. It returns null when the stored type is missing or
        /// UNKNOWN, so callers must check the result before use.
        /// </summary>
        public static CyClockInfo2SourceOnly CreateClk(string clkID, CyDictionary<string, CyResourceEntry> clkConfig)
        {
            switch(GetSrcOnlyType(clkConfig))
            {
                case CySrcOnlyClkType.PIN:
                    return new CyClockInfo2SourceOnlyPin(clkID, clkConfig);
                case CySrcOnlyClkType.DIG_SIGNAL:
                    return new CyClockInfo2SourceOnlyDigSig(clkID, clkConfig);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the type through a temporary property so the subclass can be chosen before any
        /// clock object exists.
        /// </summary>
        private static CySrcOnlyClkType GetSrcOnlyType(CyDictionary<string, CyResourceEntry> clkConfig)
        {
            CyClockInfoSrcOnlyClkTypeProperty type = new CyClockInfoSrcOnlyClkTypeProperty(CLK_KEY_SRC_TYPE, CySrcOnlyClkType.UNKNOWN);
            type.InitValueFromStoredValue(clkConfig);
            return type.Value;
        }
        /// <summary>
        /// Appends the source-type property to the base list so it is handled together with the
        /// inherited settings.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_srcType
                };
            }
        }


        public override bool IsValidNewDividedLocalClkSrc
        {
            get { return false; } //no such thing as local clock anymore, always edge
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return false; } //no such thing as local clock anymore, always edge
        }


        /// <summary>
        /// Together with the three properties beside it, this lets these clocks be referenced only
        /// as existing design-wide sources, never as new divided sources or local sources.
        /// </summary>
        public override bool IsValidExistingDesignWideClkSrc
        {
            get { return true; }
        }

        public override bool IsValidNewDividedDesignWideClkSrc
        {
            get { return false; }
        }

        /// <summary>
        /// Disabled clocks are not checked. The referenced-signal check runs only when the
        /// configuration is sane, so one bad clock reports at most one of these two errors.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (Enabled)
            {
                if(!DRC_SourceSaneConfig(model))
                    DRC_ReferencedSignalExists(model, info);
            }
        }

        /// <summary>
        /// Returns true when it added an error. A clock fed from outside must have no source clock
        /// and a divider of zero, so either one marks the configuration as bad.
        /// </summary>
        private bool DRC_SourceSaneConfig(CyHobtoClockModel model)
        {
            if (HasSrcClk || Divider != 0)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_BadConfiguration);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Implementations add a clock-level error and return true when the referenced pin or
        /// signal cannot be found.
        /// </summary>
        protected abstract bool DRC_ReferencedSignalExists(CyHobtoClockModel model, CyElabInfo info);

        /// <summary>
        /// Empty source identifiers and a zero divider reflect that nothing divides this clock; the
        /// solved period is just the desired period.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.FIFTY_PERCENT_DC);
        }

        /// <summary>
        /// Accuracy is left unchanged here, whereas divided clocks derive theirs from a reference
        /// clock.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            //source clock
        }

        /// <summary>
        /// Clears only the calculated accuracy and period, which are the parts PerformSolve and
        /// accuracy handling produce for this clock.
        /// </summary>
        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.CALC_ACCURACY | CyClkSolutionParts.PERIOD);
        }

        

    }

    /// <summary>
    /// Source clock fed from a pin, identified by the pin instance's path and index, which are
    /// stored beside the common settings.
    /// </summary>
    internal class CyClockInfo2SourceOnlyPin : CyClockInfo2SourceOnly
    {
        CyClockInfoStringProperty m_pinGuidPath = new CyClockInfoStringProperty(CLK_KEY_PIN_GUID_PATH, string.Empty);
        /// <summary>
        /// An index of -1 is the default when the configuration holds no index.
        /// </summary>
        CyClockInfoIntProperty    m_pinIndex    = new CyClockInfoIntProperty(   CLK_KEY_PIN_INDEX,    -1);

        const string CLK_KEY_PIN_GUID_PATH = "pin_guid_path";
        const string CLK_KEY_PIN_INDEX = "pin_index";

        public CyClockInfo2SourceOnlyPin(CyClockInfo2SourceOnlyPin src)
            : base(src)
        {
            m_pinGuidPath = new CyClockInfoStringProperty(src.m_pinGuidPath);
            m_pinIndex = new CyClockInfoIntProperty(src.m_pinIndex);
        }

        /// <summary>
        /// The base reads the common settings and the source type, then this reads the pin path and
        /// index from the same dictionary.
        /// </summary>
        public CyClockInfo2SourceOnlyPin(string clkID, CyDictionary<string, CyResourceEntry> config)
            : base(clkID, config)
        {
            m_pinGuidPath.InitValueFromStoredValue(config);
            m_pinIndex.InitValueFromStoredValue(config);
        }

        public CyClockInfo2SourceOnlyPin(string clkID, string name, string netlistName, CyFrequency freq, double plusAccuracyPercent, double minusAccuracyPercent, string instGuidPath, int index)
            : base(clkID, name, netlistName, freq, plusAccuracyPercent, minusAccuracyPercent, CySrcOnlyClkType.PIN)
        {
            m_pinGuidPath.Value = instGuidPath;
            m_pinIndex.Value = index;
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_pinGuidPath,
                    m_pinIndex
                };
            }
        }

        public string PinInstGuidPath
        {
            get { return m_pinGuidPath.Value;  }
        }

        public int PinInstIndex
        {
            get { return m_pinIndex.Value; }
        }

        /// <summary>
        /// Always false, because nothing on the pin clock is edited through the editor.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return false; //not dependent on the editor
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyClockInfo2SourceOnlyPin(this);
        }

        /// <summary>
        /// Looks the clock's display name up as an instance in the flattened design and adds an
        /// error if it is absent. With null elaboration info no check is made and no error is
        /// reported.
        /// </summary>
        protected override bool DRC_ReferencedSignalExists(CyHobtoClockModel model, CyElabInfo info)
        {
            //look for signal in design
            if(info != null)
            {
                var inst = info.Design.FlatDesign.GetInstByName(DisplayName);
                if(inst == null)
                {
                    model.AddClockLevelError(this, string.Format(cyp3fit.DWR_Error_RefSignalNotFound, DisplayName));
                    return true;
                }
            }
            return false;
        }

    }

    /// <summary>
    /// Source clock fed from a digital signal in the design; it adds no stored settings of its own.
    /// </summary>
    internal class CyClockInfo2SourceOnlyDigSig : CyClockInfo2SourceOnly
    {
        public CyClockInfo2SourceOnlyDigSig(CyClockInfo2SourceOnlyDigSig src)
            : base(src)
        {
        }

        public CyClockInfo2SourceOnlyDigSig(string clkID, CyDictionary<string, CyResourceEntry> config)
            : base(clkID, config)
        {
        }

        public CyClockInfo2SourceOnlyDigSig(string clkID, string name, string netlistName, CyFrequency freq, double plusAccuracyPercent, double minusAccuracyPercent)
            : base(clkID, name, netlistName, freq, plusAccuracyPercent, minusAccuracyPercent, CySrcOnlyClkType.DIG_SIGNAL)
        {
        }

        /// <summary>
        /// The enabled flag is the only thing this method changes; DidDWREditorChange compares
        /// exactly that flag.
        /// </summary>
        internal void Configure(bool enabled)
        {
            this.Enabled = enabled;
        }

        /// <summary>
        /// Reports an editor change only when the enabled state differs from the given clock's
        /// state.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            return Enabled != clk.Enabled;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyClockInfo2SourceOnlyDigSig(this);
        }

        /// <summary>
        /// Delegates the lookup of the display name as a signal to the shared base helper.
        /// </summary>
        protected override bool DRC_ReferencedSignalExists(CyHobtoClockModel model, CyElabInfo info)
        {
            //look for signal in design
            return DRC_SignalExistsInDesign(model, info, DisplayName, true);
        }
    }

    //This is a helper class that encapsulates the behavior of dividing a clock which
    //includes aligning the clock to another clock (hardware limitation)
    internal abstract class CyClockInfo2DividedClk : CyHobtoClockInfo, ICyAlignedClockInfoQuery
    {
        #region Static

        /// <summary>
        /// Overload chain: this one uses zero tolerances with tolerance checking off, and the
        /// tolerance overload below fixes the scope to LOCAL. Both end in the five-argument
        /// version.
        /// </summary>
        protected static CyClockInfoDefaults CreateDefaults(CyClockDeriveType deriveType, CyClockScope scope)
        {
            return CreateDefaults(deriveType, scope, 0.0, 0.0, false);
        }

        protected static CyClockInfoDefaults CreateDefaults(CyClockDeriveType deriveType, double plusTolerance, double minusTolerance, bool checkTolerance)
        {
            return CreateDefaults(deriveType, CyClockScope.LOCAL, plusTolerance, minusTolerance, checkTolerance);
        }
        protected static CyClockInfoDefaults CreateDefaults(CyClockDeriveType deriveType, CyClockScope scope, double plusTolerance, double minusTolerance, bool checkTolerance)
        {
            return new CyClockInfoDefaults(
                string.Empty,
                string.Empty,
                true,
                scope,
                deriveType,
                0,
                0.0,
                (byte)CyClockWaveform.NOT_DETERMINED,
                string.Empty,
                string.Empty,
                plusTolerance,
                minusTolerance,
                checkTolerance);
        }

        #endregion

        const string CLK_KEY_USES_FRACT_DIV         = "uses_fract_divider";
        const string CLK_KEY_FRACT_DIV_NUM          = "fract_divider_numerator";
        const string CLK_KEY_FRACT_DIV_DEN          = "fract_divider_denominator";
        const string CLK_KEY_PH_ALIGN_CLK_ID        = "ph_align_clock_id";
        const string CLK_KEY_PH_ALIGN_CLK_NAME      = "ph_align_clock_name";    //only used to add DRC error text - could change this key (currently needed for compatibility)


        CyClockInfoBoolProperty         m_fractDividerInUse         = new CyClockInfoBoolProperty(  CLK_KEY_USES_FRACT_DIV,     false);
        CyClockInfoUIntProperty         m_fractDividerNumerator     = new CyClockInfoUIntProperty(  CLK_KEY_FRACT_DIV_NUM,      0);
        CyClockInfoUIntProperty         m_fractDividerDenominator   = new CyClockInfoUIntProperty(  CLK_KEY_FRACT_DIV_DEN,      0);

        CyClockInfoStringProperty       m_phAlignClkId              = new CyClockInfoStringProperty(CLK_KEY_PH_ALIGN_CLK_ID,    string.Empty);
        CyClockInfoStringProperty       m_phAlignClkName            = new CyClockInfoStringProperty(CLK_KEY_PH_ALIGN_CLK_NAME,  string.Empty);


        /// <summary>
        /// Explicit construction. Scope is set after the base constructor, so it overrides whatever
        /// scope the defaults carry, and the accuracy percentages start at zero.
        /// </summary>
        protected CyClockInfo2DividedClk(string clkID, string clkName, string netlistName, CyClockScope scope, bool useFractDivider, uint fractDividerNumerator, uint fractDividerDenominator, 
            string phaseAlignClkId, string phaseAlignClkName, CyClockInfoDefaults defaults) : base(clkID, clkName, netlistName, 0.0, 0.0, defaults)
        {
            Scope = scope;

            m_fractDividerInUse.Value = useFractDivider;

            m_fractDividerNumerator.Value = fractDividerNumerator;
            m_fractDividerDenominator.Value = fractDividerDenominator;

            m_phAlignClkId.Value = phaseAlignClkId;
            m_phAlignClkName.Value = phaseAlignClkName;
        }

        /// <summary>
        /// Reads the fractional-divider and phase-alignment settings from the same dictionary the
        /// base has already read.
        /// </summary>
        protected CyClockInfo2DividedClk(string clkID, CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults)
            : base(clkID, config, defaults)
        {
            m_fractDividerInUse.InitValueFromStoredValue(config);

            m_fractDividerNumerator.InitValueFromStoredValue(config);
            m_fractDividerDenominator.InitValueFromStoredValue(config);

            m_phAlignClkId.InitValueFromStoredValue(config);
            m_phAlignClkName.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Each property is rebuilt from the source's one so the copy does not share property
        /// objects with the original.
        /// </summary>
        protected CyClockInfo2DividedClk(CyClockInfo2DividedClk src) : base(src)
        {
            m_fractDividerInUse         = new CyClockInfoBoolProperty(src.m_fractDividerInUse);
            m_fractDividerNumerator     = new CyClockInfoUIntProperty(src.m_fractDividerNumerator);
            m_fractDividerDenominator   = new CyClockInfoUIntProperty(src.m_fractDividerDenominator);

            m_phAlignClkId              = new CyClockInfoStringProperty(src.m_phAlignClkId);
            m_phAlignClkName            = new CyClockInfoStringProperty(src.m_phAlignClkName);
        }

        /// <summary>
        /// Neither setter checks its value, so a numerator or denominator of zero is stored as
        /// given.
        /// </summary>
        protected void SetFractDividerNumerator(uint numerator)
        {
            m_fractDividerNumerator.Value = numerator;
        }

        protected void SetFractDividerDenominator(uint denominator)
        {
            m_fractDividerDenominator.Value = denominator;
        }


        /// <summary>
        /// Appends the fractional-divider and alignment properties after the inherited ones.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_fractDividerInUse,

                    m_fractDividerNumerator,
                    m_fractDividerDenominator,

                    m_phAlignClkId,
                    m_phAlignClkName
                };
            }
        }

        #region public members

        /// <summary>
        /// Each divided clock counts as one link when DRC_Chains3OrLessDividers totals the dividers
        /// along a chain.
        /// </summary>
        public override int NumDividersUsed
        {
            get { return 1; }
        }

        public override bool FractDividerInUse
        {
            get { return m_fractDividerInUse.Value; }
        }

        public override uint FractDividerNumerator
        {
            get { return m_fractDividerNumerator.Value; }
        }

        public override uint FractDividerDenominator
        {
            get { return m_fractDividerDenominator.Value; }
        }

        /// <summary>
        /// Identifier of the clock this one is phase-aligned to, or the empty default when none is
        /// stored.
        /// </summary>
        public string  AlignedClkID
        {
            get {return m_phAlignClkId.Value;}
        }

        public string AlignedClkName
        {
            get { return m_phAlignClkName.Value; }
        }

        #endregion

        /// <summary>
        /// DRC_ReferenceHasError runs only when both earlier reference checks report no error,
        /// meaning the reference exists and is enabled. Chain checks apply only to chained divider
        /// hardware and the size check only to mono hardware; any other divider type gets neither.
        /// The SYSCLK and auto-start checks always run.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            DRC_Enabled(model);
            if (!DRC_ReferenceExists(model) && !DRC_ReferenceEnabled(model))
                DRC_ReferenceHasError(model);

            switch (model.DWRMgr.SelectedDevice.DeviceParams.ClockDistribution.DividerType)
            {
                case CyPClkDistribution.DividerIPType.Chained:
                    DRC_Chains3OrLessDividers(model);
                    DRC_ChainLinkUsedInMultipleChains(model);
                    break;
                case CyPClkDistribution.DividerIPType.Mono:
                    DRC_DividerSize(model);
                    break;
            }

            model.DRC_NotFasterThanSYSCLK(this);
            DRC_IsAutoStartedSrcAutoStarted(model);
        }

        #region DRCs

        /// <summary>
        /// Walks the device's dividers until one fits, keeping the largest integer maximum seen. If
        /// none fits, every divider was examined, so the message shows the device-wide maximum.
        /// With an empty list the error reports a maximum of 0.
        /// </summary>
        private bool DRC_DividerSize(CyHobtoClockModel model)
        {
            var dividers = model.DWRMgr.SelectedDevice.DeviceParams.ClockDistribution.Dividers;

            //  look for a divider we can use
            long maxDividerValue = 0;
            bool foundDivider = false;
            for (byte i = 0; !foundDivider && (i < dividers.Count); i++)
            {
                maxDividerValue = Math.Max(maxDividerValue, dividers[i].MaxIntegerDividerValue);
                foundDivider = DividerFits(dividers[i]);
            }

            if(!foundDivider)
            {
                model.AddClockLevelError(this, string.Format("Unable to create a divider of {0} for clock \"{1}.\"  The maximum possible divider for this device is {2}.", 
                    Divider, DisplayName, maxDividerValue));
                return true;
            }

            return false;
        }

        private bool DRC_Chains3OrLessDividers(CyHobtoClockModel model)
        {
            int chainLen = 0;
            // Starts at this clock and follows source identifiers, adding each link's divider
            // count. The walk stops at a missing clock, or once the total exceeds 4, which bounds
            // it even if the sources loop. Example: this clock and two divided ancestors above it
            // total 3 and pass; a fourth divided link gives 4 and an error.
            for (ICyHobtoClockInfoQuery c = model.GetClockInfo2QueryByID(Id); (c != null) && (chainLen <= 4); c = model.GetClockInfo2QueryByID(c.SrcClkID))
                chainLen += c.NumDividersUsed;

            if (chainLen > 3)
            {
                model.AddClockLevelError(this, string.Format(cyp3fit.ClockErr_CannotChainMoreThan3Dividers, DisplayName));
                return true;
            }
            return false;
        }


        /// <summary>
        /// Applies only to clocks that are not existing ones and whose source itself uses a
        /// divider. It collects every such non-existing clock whose source is the same divided
        /// clock, and this clock counts as one of them. Example: if A and B are both fed by divided
        /// clock C, the list holds A and B, and the error names C.
        /// </summary>
        private bool DRC_ChainLinkUsedInMultipleChains(CyHobtoClockModel model)
        {
            //If all clocks have been assigned to sources, then will need to check this
            //  for divided clocks
            //
            if(!model.GetClockIsExisting(Id))
            {
                var src = model.GetClockInfo2QueryByID(SrcClkID);
                
                //is it more than an edge
                if(src != null && src.NumDividersUsed > 0)
                {

                    //search all clocks for clocks that are divided and use this as the source
                    var chainedDividedClocks = new List<string>();
                    foreach (var clk in model.ClockIDs)
                    {
                        if (!model.GetClockIsExisting(clk))
                        {
                            //will be null for all scopes other than local
                            var clkSrcId = model.GetSourceClockId(clk);
                            // Reuses src to test each candidate's own source; the outer test on
                            // this clock's source has already been passed.
                            src = model.GetClockInfo2QueryByID(clkSrcId);
                            if (src != null && src.NumDividersUsed > 0)
                            {
                                if (clkSrcId == SrcClkID)
                                    chainedDividedClocks.Add(model.GetClockDisplayName(clk));
                            }
                        }
                    }
                    // A count of one is this clock alone, so only a second user of the same
                    // divided source is an error.
                    if (chainedDividedClocks.Count > 1)
                    {
                        //a divided clock uses another other divided clock that is used by more than one divided clock

                        //get the name string
                        var srcName = model.GetClockDisplayName(SrcClkID);

                        model.AddClockLevelError(this, string.Format(cyp3fit.ClockErr_DividerUsedToSrcMultipleDividers, srcName, string.Join(", ", chainedDividedClocks.ToArray())));
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the DRC convention of returning true only when an error was added; the base
        /// class never adds one.
        /// </summary>
        protected virtual bool DRC_IsPreservedClockName(CyHobtoClockModel model)
        {
            return false;
        }


        #endregion

        /// <summary>
        /// Sets the accuracy from the reference clock through the shared helper, instead of leaving
        /// it unchanged as source-only clocks do.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

    }
}
