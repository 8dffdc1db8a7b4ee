using System;
using System.Collections.Generic;
using System.Globalization;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>The design-wide clocks of a design, as the fitter and the clock editor ask them.</summary>
    public interface ICyClockModel
    {
        /// <summary>The clock the model's clock dividers take as their source (the timing models' master clock).</summary>
        string DividerSourceClockId { get; }
        Clocks.ICyClockInfoQuery GetClockInfoQueryByID(string clkID);
        bool GetClockEnabled(string clkID);
        bool ContainsError(string clkID);
        /// <summary>The frequency the clock runs at (057's bus clock check).</summary>
        CyFrequency GetClockActualFreq(string clkID);
        /// <summary>The model's clocks (the clock editor's rows).</summary>
        System.Collections.Generic.IEnumerable<string> ClockIDs { get; }
        string GetClockDisplayName(string clkID);
        bool GetStartedOnReset(string clkID);
        /// <summary>Whether a clock (e.g. a crystal) takes the pad (the pin guidance's reserved pads).</summary>
        bool ReservedForClockUse(CyPad pad, out string clkName);
        /// <summary>The project's design-wide resources (the clocks read the chip model through them).</summary>
        ICyResourceModelMgr DWRMgr { get; }
        double GetClockPlusAccuracyPercent(string clkID);
        double GetClockMinusAccuracyPercent(string clkID);
        CyClockDomains GetClockDomain(string clkID);
        /// <summary>Whether the clock is the analog boost pump's.</summary>
        bool IsScBoostPumpClk(string clkID);
        /// <summary>The clock solver the fitter runs (of <see cref="NumClockSolvers"/>).</summary>
        int ActiveClockSolver { get; }
        uint NumClockSolvers { get; }
        /// <summary>The component whose API the design-wide clocks get (the API generation's).</summary>
        string GetDesignWideClockCompName();
        /// <summary>The clocks the user configures (the API generation makes the system-scope ones' APIs).</summary>
        System.Collections.Generic.IEnumerable<string> ConfigurableClockIDs { get; }
        CyClockScope GetClockScope(string clkID);
        /// <summary>Whether the clock drives its loads directly (no divider, so no API of its own).</summary>
        bool GetClockIsDirectConnect(string clkID);
        /// <summary>The values the clock's API templates take (INSTANCE_NAME, CY_COMPONENT_NAME, ...); null for no such clock.</summary>
        Dictionary<string, string> GetAPIParamDict(string clkID);
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>What the fitter and other clocks read of a clock.</summary>
    public interface ICyClockInfoQuery : IComparable<ICyClockInfoQuery>
    {
        string Id { get; }
        string DisplayName { get; }
        string NetlistName { get; }
        bool Enabled { get; }
        CyClockScope Scope { get; }
        string SrcClkID { get; }
        string SrcClkName { get; }
        bool HasSrcClk { get; }
        uint Divider { get; }
        CyFrequency DesiredFrequency { get; }
        double DesiredPeriod { get; }
        double ActualPeriod { get; }
        double PlusAccuracyPercent { get; }
        double MinusAccuracyPercent { get; }
        CyClockWaveform Waveform { get; }
    }

    /// <summary>What the mapper and placer ask of a clock that takes the model.</summary>
    public static class CyClockInfoQueryExtensions
    {
        /// <summary>
        /// Whether the clock runs in step with the model's divider source (the master clock): it is that clock,
        /// or its sources lead to it.
        /// </summary>
        public static bool IsSynchronous(this ICyClockInfoQuery clock, ICyClockModel model)
        {
            var seen = new HashSet<string>();
            for (ICyClockInfoQuery c = clock; c != null && seen.Add(c.Id); c = c.HasSrcClk ? model.GetClockInfoQueryByID(c.SrcClkID) : null)
            {
                if (c.Id == model.DividerSourceClockId)
                    return true;
            }
            return false;
        }
    }

    /// <summary>A clock that may align its phase to another clock (the PSoC 4 divided clocks).</summary>
    public interface ICyAlignedClockInfoQuery : ICyClockInfoQuery
    {
    }

    /// <summary>The shape a clock's solution gives its output (the names the families use).</summary>
    public enum CyClockWaveform
    {
        Undefined,
        Square,
        Divided,
        HighLow,
        LowHigh,
        HighLowHigh,
        Rising,
        NamedConstant,
        // A divided clock's duty cycle (the PSoC 3/5 divider's modes, as the placer's timing names them).
        Zero_Center_Pulse,
        Symmetrical_Rounded_Up,
        All_Odd_Divider_Factors_Have_50percent_Dutycycle,
        Symmetrical_Rounded_Down,
        Nonsymmetrical_PWM,
        Zero_PWM,
        /// <summary>A clock taken as its source gives it (the PSoC 4 existing clocks).</summary>
        LowLow,
        UNDEFINED = Undefined, Unknown = Undefined, Unspecified = Undefined, None = Undefined, NONE = Undefined,
        NOT_DETERMINED = Undefined, Invalid = Undefined, Default = Square,
        SquareWave = Square, WaveInfoSquare = Square, DUTY_50PERCENT = Square, IMO = Square,
        SYMMETRIC = Square, FiftyFifty = Square, DEFAULT = Square, FIFTY = Square, FIFTY_PERCENT = Square, FIFTY_PERCENT_DC = Square, PERIOD_50_DUTY_CLK = Square,
        DIVIDED = Divided, DutyCycle = Undefined, CYCLE_ONLY = Undefined,
        /// <summary>A continuous analog signal (no digital waveform).</summary>
        ANALOG_CONT = Undefined,
    }

    /// <summary>A clock's settings as they are when the design gives none (the clock's factory values).</summary>
    public class CyClockInfoDefaults
    {
        /// <summary>The clock's name and its name in the netlist (the names one caller gives them), its settings.</summary>
        public CyClockInfoDefaults(string hobtoinstance, string formalInstanceName, bool enabled, CyClockScope scope,
            CyClockDeriveType deriveType, uint divider, double desiredFreq, byte desiredUnit, string srcClkID = null, string srcClkName = null,
            double plusTolerancePercent = 0, double minusTolerancePercent = 0, bool checkTolerance = false)
        {
            Name = hobtoinstance;
            NetlistName = formalInstanceName;
            Enabled = enabled;
            Scope = scope;
            DeriveType = deriveType;
            Divider = divider;
            DesiredFreq = desiredFreq;
            DesiredUnit = desiredUnit;
            SrcClkID = srcClkID;
            SrcClkName = srcClkName;
            PlusTolerance = plusTolerancePercent;
            MinusTolerance = minusTolerancePercent;
            CheckTolerance = checkTolerance;
        }

        public readonly string Name;
        public readonly string NetlistName;
        public readonly bool Enabled;
        public readonly CyClockScope Scope;
        public readonly CyClockDeriveType DeriveType;
        public readonly uint Divider;
        public readonly double DesiredFreq;
        public readonly byte DesiredUnit;
        public readonly string SrcClkID;
        public readonly string SrcClkName;
        public readonly double PlusTolerance;
        public readonly double MinusTolerance;
        public readonly bool CheckTolerance;
        public bool StartOnReset = true;
    }

    /// <summary>One stored setting of a clock: its key in the .cydwr entries, its value and its default.</summary>
    public interface ICyClockInfoProperty
    {
        string Key { get; }
        void StoreValue(CyDictionary<string, CyResourceEntry> config);
        void InitValueFromStoredValue(CyDictionary<string, CyResourceEntry> config);
        bool ValuesEqual(ICyClockInfoProperty other);
        /// <summary>Takes the value of another property of its kind, or a value (or its text); false when it can't.</summary>
        bool TrySetValue(object value);
    }

    public abstract class CyClockInfoProperty<T> : ICyClockInfoProperty
    {
        protected delegate CyResourceEntry CyGetResourceEntry(object value);

        protected CyClockInfoProperty(string key, T defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
            Value = defaultValue;
            GetResourceEntry = v => new CyResourceEntry(Convert.ToString(v, CultureInfo.InvariantCulture));
        }

        protected CyClockInfoProperty(CyClockInfoProperty<T> other)
        {
            Key = other.Key;
            DefaultValue = other.DefaultValue;
            Value = other.Value;
            GetResourceEntry = other.GetResourceEntry;
        }

        public string Key { get; private set; }
        public T Value { get; set; }
        public T DefaultValue { get; private set; }

        /// <summary>How the value is written as an entry (by default its invariant text).</summary>
        protected CyGetResourceEntry GetResourceEntry { get; set; }

        protected abstract T GetValueFromString(string value);

        public void StoreValue(CyDictionary<string, CyResourceEntry> config)
        {
            config.AddOrReplace(Key, GetResourceEntry(Value));
        }

        /// <summary>Reads the value under the key; a missing or unreadable entry gives the default.</summary>
        public void InitValueFromStoredValue(CyDictionary<string, CyResourceEntry> config)
        {
            CyResourceEntry entry;
            Value = DefaultValue;
            if (config != null && config.TryGetValue(Key, out entry))
            {
                try { Value = GetValueFromString(entry.Value); }
                catch (FormatException) { }
                catch (ArgumentException) { }
                catch (OverflowException) { }
            }
        }

        /// <summary>Reads the value under the key when the validator accepts it; else the value stays.</summary>
        public void InitValueFromStoredValue(CyDictionary<string, CyResourceEntry> config, Func<T, bool> isValid)
        {
            CyResourceEntry entry;
            if (config != null && config.TryGetValue(Key, out entry))
            {
                try
                {
                    T value = GetValueFromString(entry.Value);
                    if (isValid(value)) Value = value;
                }
                catch (FormatException) { }
                catch (ArgumentException) { }
                catch (OverflowException) { }
            }
        }

        public bool TrySetValue(object value)
        {
            var other = value as CyClockInfoProperty<T>;
            try
            {
                if (other != null) Value = other.Value;
                else if (value is T) Value = (T)value;
                else if (value is string) Value = GetValueFromString((string)value);
                else if (value != null && typeof(T).IsEnum) Value = (T)Enum.ToObject(typeof(T), value);
                else Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException) { }
            catch (ArgumentException) { }
            catch (OverflowException) { }
            catch (InvalidCastException) { }
            catch (NullReferenceException) { }
            return false;
        }

        public bool ValuesEqual(ICyClockInfoProperty other)
        {
            var o = other as CyClockInfoProperty<T>;
            return o != null && Key == o.Key && EqualityComparer<T>.Default.Equals(Value, o.Value);
        }

        public override string ToString()
        {
            return Key + "=" + Value;
        }
    }

    public class CyClockInfoBoolProperty : CyClockInfoProperty<bool>
    {
        public CyClockInfoBoolProperty(string key, bool defaultValue) : base(key, defaultValue) { }
        public CyClockInfoBoolProperty(CyClockInfoBoolProperty other) : base(other) { }
        protected override bool GetValueFromString(string value) { return bool.Parse(value); }
    }

    public class CyClockInfoIntProperty : CyClockInfoProperty<int>
    {
        public CyClockInfoIntProperty(string key, int defaultValue) : base(key, defaultValue) { }
        public CyClockInfoIntProperty(CyClockInfoIntProperty other) : base(other) { }
        protected override int GetValueFromString(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
    }

    public class CyClockInfoUIntProperty : CyClockInfoProperty<uint>
    {
        public CyClockInfoUIntProperty(string key, uint defaultValue) : base(key, defaultValue) { }
        public CyClockInfoUIntProperty(CyClockInfoUIntProperty other) : base(other) { }
        protected override uint GetValueFromString(string value) { return uint.Parse(value, CultureInfo.InvariantCulture); }
    }

    public class CyClockInfoByteProperty : CyClockInfoProperty<byte>
    {
        public CyClockInfoByteProperty(string key, byte defaultValue) : base(key, defaultValue) { }
        public CyClockInfoByteProperty(CyClockInfoByteProperty other) : base(other) { }
        protected override byte GetValueFromString(string value) { return byte.Parse(value, CultureInfo.InvariantCulture); }
    }

    public class CyClockInfoDoubleProperty : CyClockInfoProperty<double>
    {
        public CyClockInfoDoubleProperty(string key, double defaultValue) : base(key, defaultValue)
        {
            GetResourceEntry = v => new CyResourceEntry(((double)v).ToString("R", CultureInfo.InvariantCulture));
        }
        public CyClockInfoDoubleProperty(CyClockInfoDoubleProperty other) : base(other) { }
        protected override double GetValueFromString(string value) { return double.Parse(value, CultureInfo.InvariantCulture); }
    }

    public class CyClockInfoDecimalProperty : CyClockInfoProperty<decimal>
    {
        public CyClockInfoDecimalProperty(string key, decimal defaultValue) : base(key, defaultValue) { }
        public CyClockInfoDecimalProperty(CyClockInfoDecimalProperty other) : base(other) { }
        protected override decimal GetValueFromString(string value) { return decimal.Parse(value, CultureInfo.InvariantCulture); }
    }

    public class CyClockInfoStringProperty : CyClockInfoProperty<string>
    {
        public CyClockInfoStringProperty(string key, string defaultValue) : base(key, defaultValue) { }
        public CyClockInfoStringProperty(CyClockInfoStringProperty other) : base(other) { }
        protected override string GetValueFromString(string value) { return value; }
    }

    /// <summary>An enum setting, stored by its name.</summary>
    public class CyClockInfoEnumProperty<T> : CyClockInfoProperty<T> where T : struct
    {
        public CyClockInfoEnumProperty(string key, T defaultValue) : base(key, defaultValue) { }
        public CyClockInfoEnumProperty(CyClockInfoEnumProperty<T> other) : base(other) { }
        protected override T GetValueFromString(string value) { return (T)Enum.Parse(typeof(T), value, true); }
    }

    public class CyClockInfoDerivedTypeProperty : CyClockInfoEnumProperty<CyClockDeriveType>
    {
        public CyClockInfoDerivedTypeProperty(string key, CyClockDeriveType defaultValue) : base(key, defaultValue) { }
        public CyClockInfoDerivedTypeProperty(CyClockInfoDerivedTypeProperty other) : base(other) { }
    }

    /// <summary>
    /// A design-wide clock: its settings (stored as properties under their keys), and its solution (the source,
    /// divider and period the clock solver found, with the accuracy it inherits from its source).
    /// </summary>
    public abstract class CyClockInfo : ICyClockInfoQuery
    {
        /// <summary>The parts of a clock's solution that a solve sets and an error clears (the names the families use).</summary>
        [Flags]
        public enum CyClkSolutionParts
        {
            None = 0,
            CYCLK_SOLUTIONPARTS_ERROR = 1,
            SrcClk = 2,
            Divider = 4,
            Frequency = 8,
            Waveform = 16,
            Accuracy = 32,
            All = 63,
            CYCLK_SOLUTIONPARTS_NONE = None, NotApplicable = None, Blt = None, CompensationDelay = None,
            Configuration = None, DESIGN_CHANGED_DWR = None, Feasibility = None, ModelIsSane = None,
            PLACEMENT = None, ROUTE = None, RackAtoD = None,
            Source = SrcClk, SolutionSrc = SrcClk, Derived_Source = SrcClk, Reference = SrcClk, ReferenceClk = SrcClk,
            SOURCEDATA = SrcClk, Input = SrcClk, Clk = SrcClk,
            Div = Divider, DIVIDE = Divider, CYCLK_SOLUTIONPARTS_DIVIDER = Divider,
            ActualFreq = Frequency, ActualFrequency = Frequency, ActualPeriod = Frequency, Period = Frequency,
            PERIOD = Frequency, FREQ = Frequency, F_OUT = Frequency, Output = Frequency, DERIVED_PERIODS = Frequency,
            Synthesized = Frequency,
            DERIVED_CLK_WAVERFORM = Waveform,
            ACCURACY = Accuracy, CALC_ACCURACY = Accuracy, UseTol = Accuracy, FreqError = Accuracy,
            Derived_FrequencyAccuracyPeriod = Frequency | Accuracy,
            ACCURACY_AND_REFERENCE_SOLUTION = Accuracy | SrcClk,
            ALL = All, Everything = All, Full = All, Solution = All, Enabled = None,
            CYCLK_SOLUTIONPARTS_ALLBUT_ERROR = All & ~CYCLK_SOLUTIONPARTS_ERROR,
        }

        protected const CyClkSolutionParts AllSolutionParts = CyClkSolutionParts.All;

        /// <summary>No clock (where a clock index is asked).</summary>
        public const int INVALID_CLK_ID = 0;

        protected const string CLK_KEY_NAME = "name";
        protected const string CLK_KEY_NETLIST_NAME = "netlist_name";
        protected const string CLK_KEY_ENABLED = "enabled";
        protected const string CLK_KEY_SCOPE = "scope";
        protected const string CLK_KEY_DERIVE_TYPE = "derive_type";
        protected const string CLK_KEY_DIVIDER = "divider";
        protected const string CLK_KEY_DESIRED_FREQ = "desired_freq";
        protected const string CLK_KEY_DESIRED_UNIT = "desired_unit";
        protected const string CLK_KEY_SRC_CLK_ID = "src_clk_id";
        protected const string CLK_KEY_SRC_CLK_NAME = "src_clk_name";
        protected const string CLK_KEY_PLUS_TOL = "plus_tolerance";
        protected const string CLK_KEY_MINUS_TOL = "minus_tolerance";
        protected const string CLK_KEY_CHECK_TOL = "check_tolerance";
        protected const string CLK_KEY_START_ON_RESET = "start_on_reset";
        protected const string CLK_KEY_PLUS_ACC = "plus_accuracy";
        protected const string CLK_KEY_MINUS_ACC = "minus_accuracy";

        protected CyClockInfo(string clkID, string name, string netlistName, double plusAccuracyPercent,
            double minusAccuracyPercent, CyClockInfoDefaults defaults, string plusAccuracyKey, string minusAccuracyKey)
        {
            m_id = clkID;
            m_name = new CyClockInfoStringProperty(CLK_KEY_NAME, string.IsNullOrEmpty(name) ? defaults.Name : name);
            m_netlistName = new CyClockInfoStringProperty(CLK_KEY_NETLIST_NAME,
                string.IsNullOrEmpty(netlistName) ? defaults.NetlistName : netlistName);
            m_enabled = new CyClockInfoBoolProperty(CLK_KEY_ENABLED, defaults.Enabled);
            m_scope = new CyClockInfoEnumProperty<CyClockScope>(CLK_KEY_SCOPE, defaults.Scope);
            m_deriveType = new CyClockInfoDerivedTypeProperty(CLK_KEY_DERIVE_TYPE, defaults.DeriveType);
            m_divider = new CyClockInfoUIntProperty(CLK_KEY_DIVIDER, defaults.Divider);
            m_desiredFreq = new CyClockInfoDoubleProperty(CLK_KEY_DESIRED_FREQ, defaults.DesiredFreq);
            m_desiredUnit = new CyClockInfoByteProperty(CLK_KEY_DESIRED_UNIT, defaults.DesiredUnit);
            m_srcClkID = new CyClockInfoStringProperty(CLK_KEY_SRC_CLK_ID, defaults.SrcClkID ?? string.Empty);
            m_srcClkName = new CyClockInfoStringProperty(CLK_KEY_SRC_CLK_NAME, defaults.SrcClkName ?? string.Empty);
            m_plusTolerancePercent = new CyClockInfoDoubleProperty(CLK_KEY_PLUS_TOL, defaults.PlusTolerance);
            m_minusTolerancePercent = new CyClockInfoDoubleProperty(CLK_KEY_MINUS_TOL, defaults.MinusTolerance);
            m_checkTolerance = new CyClockInfoBoolProperty(CLK_KEY_CHECK_TOL, defaults.CheckTolerance);
            m_defaultStartOnReset = defaults.StartOnReset;
            m_startOnReset = new CyClockInfoBoolProperty(CLK_KEY_START_ON_RESET, defaults.StartOnReset);
            m_plusAccuracyPercent = new CyClockInfoDoubleProperty(plusAccuracyKey, plusAccuracyPercent);
            m_minusAccuracyPercent = new CyClockInfoDoubleProperty(minusAccuracyKey, minusAccuracyPercent);
            m_waveform = CyClockWaveform.Undefined;
        }

        /// <summary>A clock whose settings are read from its stored entries.</summary>
        protected CyClockInfo(string clkID, string name, string netlistName, double plusAccuracyPercent,
            double minusAccuracyPercent, CyDictionary<string, CyResourceEntry> config, CyClockInfoDefaults defaults,
            string plusAccuracyKey, string minusAccuracyKey)
            : this(clkID, name, netlistName, plusAccuracyPercent, minusAccuracyPercent, defaults, plusAccuracyKey, minusAccuracyKey)
        {
            InitProperties(config);
        }

        /// <summary>A copy with its own properties (the editor changes the copy, the model keeps the original).</summary>
        protected CyClockInfo(CyClockInfo src)
        {
            m_id = src.m_id;
            m_name = new CyClockInfoStringProperty(src.m_name);
            m_netlistName = new CyClockInfoStringProperty(src.m_netlistName);
            m_enabled = new CyClockInfoBoolProperty(src.m_enabled);
            m_scope = new CyClockInfoEnumProperty<CyClockScope>(src.m_scope);
            m_deriveType = new CyClockInfoDerivedTypeProperty(src.m_deriveType);
            m_divider = new CyClockInfoUIntProperty(src.m_divider);
            m_desiredFreq = new CyClockInfoDoubleProperty(src.m_desiredFreq);
            m_desiredUnit = new CyClockInfoByteProperty(src.m_desiredUnit);
            m_srcClkID = new CyClockInfoStringProperty(src.m_srcClkID);
            m_srcClkName = new CyClockInfoStringProperty(src.m_srcClkName);
            m_plusTolerancePercent = new CyClockInfoDoubleProperty(src.m_plusTolerancePercent);
            m_minusTolerancePercent = new CyClockInfoDoubleProperty(src.m_minusTolerancePercent);
            m_checkTolerance = new CyClockInfoBoolProperty(src.m_checkTolerance);
            m_defaultStartOnReset = src.m_defaultStartOnReset;
            m_startOnReset = new CyClockInfoBoolProperty(src.m_startOnReset);
            m_plusAccuracyPercent = new CyClockInfoDoubleProperty(src.m_plusAccuracyPercent);
            m_minusAccuracyPercent = new CyClockInfoDoubleProperty(src.m_minusAccuracyPercent);
            m_actualPeriod = src.m_actualPeriod;
            m_waveform = src.m_waveform;
        }

        /// <summary>Reads every setting of <see cref="ConfigProperties"/> from the stored entries.</summary>
        protected void InitProperties(CyDictionary<string, CyResourceEntry> config)
        {
            if (config == null) return;
            foreach (ICyClockInfoProperty prop in ConfigProperties)
            {
                prop.InitValueFromStoredValue(config);
            }
        }

        /// <summary>The settings the clock stores.</summary>
        protected virtual IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                yield return m_name;
                yield return m_netlistName;
                yield return m_enabled;
                yield return m_scope;
                yield return m_deriveType;
                yield return m_divider;
                yield return m_desiredFreq;
                yield return m_desiredUnit;
                yield return m_srcClkID;
                yield return m_srcClkName;
                yield return m_plusTolerancePercent;
                yield return m_minusTolerancePercent;
                yield return m_checkTolerance;
                yield return m_startOnReset;
                yield return m_plusAccuracyPercent;
                yield return m_minusAccuracyPercent;
            }
        }

        public string Id { get { return m_id; } }
        public virtual string DisplayName { get { return m_name.Value; } }
        public string NetlistName { get { return m_netlistName.Value; } }
        public bool Enabled { get { return m_enabled.Value; } set { m_enabled.Value = value; } }
        public CyClockScope Scope { get { return m_scope.Value; } set { m_scope.Value = value; } }
        public CyClockDeriveType DeriveType { get { return m_deriveType.Value; } set { m_deriveType.Value = value; } }
        public virtual uint Divider { get { return m_divider.Value; } protected set { m_divider.Value = value; } }
        public string SrcClkID { get { return m_srcClkID.Value; } set { m_srcClkID.Value = value ?? string.Empty; } }
        public string SrcClkName { get { return m_srcClkName.Value; } set { m_srcClkName.Value = value ?? string.Empty; } }
        public bool HasSrcClk { get { return !string.IsNullOrEmpty(SrcClkID); } }
        public bool StartOnReset { get { return m_startOnReset.Value; } set { m_startOnReset.Value = value; } }
        public bool CheckTolerance { get { return m_checkTolerance.Value; } set { m_checkTolerance.Value = value; } }
        public double PlusTolerancePercent { get { return m_plusTolerancePercent.Value; } set { m_plusTolerancePercent.Value = value; } }
        public double MinusTolerancePercent { get { return m_minusTolerancePercent.Value; } set { m_minusTolerancePercent.Value = value; } }
        public double PlusAccuracyPercent { get { return m_plusAccuracyPercent.Value; } set { m_plusAccuracyPercent.Value = value; } }
        public double MinusAccuracyPercent { get { return m_minusAccuracyPercent.Value; } set { m_minusAccuracyPercent.Value = value; } }

        /// <summary>Whether the clock shows in the design-wide resources' clock tab; by default it does.</summary>
        public virtual bool ShowInDWR { get { return true; } }

        /// <summary>Whether the solver keeps the clock within its tolerance; families whose clocks have none say no.</summary>
        public virtual bool UseTolerance { get { return true; } }

        /// <summary>The wanted frequency (value and unit exponent, e.g. 24 and 6 for 24 MHz).</summary>
        public CyFrequency DesiredFrequency
        {
            get { return m_desiredFreq.Value == 0 ? CyFrequency.UndefinedFreq : new CyFrequency(m_desiredFreq.Value, m_desiredUnit.Value); }
            set
            {
                bool undefined = value == null || value.Undefined;
                m_desiredFreq.Value = undefined ? 0 : value.FreqValue;
                m_desiredUnit.Value = undefined ? m_desiredUnit.Value : value.Unit;
            }
        }

        /// <summary>The wanted period in femtoseconds, 0 when no frequency is wanted; set, it stores the frequency.</summary>
        public double DesiredPeriod
        {
            get { return m_desiredFreq.Value == 0 ? 0.0 : CyFrequency.FreqToPeriod(m_desiredFreq.Value, m_desiredUnit.Value); }
            set
            {
                if (value == 0)
                {
                    m_desiredFreq.Value = 0;
                    return;
                }
                double freq;
                byte unit;
                CyFrequency.PeriodToFreq(value, out freq, out unit);
                m_desiredFreq.Value = freq;
                m_desiredUnit.Value = unit;
            }
        }

        /// <summary>The period the solution gives, in femtoseconds; 0 while unsolved.</summary>
        public double ActualPeriod { get { return m_actualPeriod; } protected set { m_actualPeriod = value; } }
        public CyClockWaveform Waveform { get { return m_waveform; } }

        /// <summary>Whether the clock may be chosen as the source of a local or design-wide clock; by default not.</summary>
        /// <summary>Whether the design's flat netlist has a signal of that name.</summary>
        protected static bool DoesSignalExist(string signalName, CyElabInfo info)
        {
            CyFlatDesign flat = info != null && info.Design != null ? info.Design.FlatDesign : null;
            if (flat == null)
            {
                return false;
            }
            foreach (CyFlatSignal signal in flat.Signals)
            {
                if (signal.Name == signalName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Clocks in the order of their names (then of their IDs).</summary>
        public int CompareTo(ICyClockInfoQuery other)
        {
            if (other == null)
            {
                return 1;
            }
            int byName = string.Compare(DisplayName, other.DisplayName, StringComparison.Ordinal);
            return byName != 0 ? byName : string.Compare(Id, other.Id, StringComparison.Ordinal);
        }

        /// <summary>The prefix of the clock's generated API and defines: its name as a C identifier (other characters '_').</summary>
        public static string CreateClockAPIPrefix(string name, CyClockScope scope)
        {
            var prefix = new System.Text.StringBuilder(name ?? string.Empty);
            for (int i = 0; i < prefix.Length; i++)
            {
                char c = prefix[i];
                if (!(c == '_' || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9')))
                {
                    prefix[i] = '_';
                }
            }
            return prefix.ToString();
        }

        /// <summary>The prefix of the clock's API named after its instance (its netlist name; its display name when it has none).</summary>
        public string CreateAPIPrefixWithInstanceName()
        {
            return CreateClockAPIPrefix(string.IsNullOrEmpty(NetlistName) ? DisplayName : NetlistName, Scope);
        }

        public virtual bool IsValidExistingLocalClkSrc { get { return false; } }
        public virtual bool IsValidExistingDesignWideClkSrc { get { return false; } }
        public virtual bool IsValidPhaseAlignClkSrc { get { return false; } }
        public virtual bool IsValidNewDividedLocalClkSrc { get { return false; } }
        public virtual bool IsValidNewDividedDesignWideClkSrc { get { return false; } }

        /// <summary>Sets the solution: the source the clock runs from, its divider, its period and waveform.</summary>
        public void SetSolution(string srcClkID, string srcClkName, uint divider, double period, CyClockWaveform waveform)
        {
            SrcClkID = srcClkID;
            SrcClkName = srcClkName;
            m_divider.Value = divider;
            m_actualPeriod = period;
            m_waveform = waveform;
        }

        /// <summary>Drops the solved period and waveform the parts name; the settings stay.</summary>
        public void ClearSolution(CyClkSolutionParts partsToClear)
        {
            if ((partsToClear & CyClkSolutionParts.Frequency) != 0)
            {
                m_actualPeriod = 0;
            }
            if ((partsToClear & CyClkSolutionParts.Waveform) != 0)
            {
                m_waveform = CyClockWaveform.Undefined;
            }
        }

        protected void ClearSolution()
        {
            ClearSolution(AllSolutionParts);
        }

        public virtual void ResetSolution()
        {
            ClearSolution(AllSolutionParts);
        }

        /// <summary>Solves the clock against the model's other clocks, then its accuracy.</summary>
        public void Solve(ICyClockModel model)
        {
            PerformSolve(model);
            UpdateCalculatedAccuracy(model);
        }

        /// <summary>The model found the clock unsolvable (its source is missing, or on a cycle): the clock's error.</summary>
        internal void SetSolveError(ICyClockModel model, string msg)
        {
            SetError(model, msg, AllSolutionParts);
        }

        /// <summary>Checks the clock's settings against the elaborated design (the family's rules); none by default.</summary>
        public virtual void CheckDRCs(ICyClockModel model, CyElabInfo info)
        {
        }

        protected abstract void PerformSolve(ICyClockModel model);
        protected abstract void UpdateCalculatedAccuracy(ICyClockModel model);
        protected abstract void SetError(ICyClockModel model, string msg, CyClkSolutionParts partsToClear);

        /// <summary>An error of a design rule: the clock keeps its solution.</summary>
        protected void SetError(ICyClockModel model, string msg)
        {
            SetError(model, msg, CyClkSolutionParts.None);
        }

        /// <summary>The copy the clock editor changes (the model keeps this clock until the editor's data is taken).</summary>
        public abstract CyClockInfo CloneForEditor();

        /// <summary>What the editor shows over the clock; none by default.</summary>
        public virtual string GetToolTip()
        {
            return string.Empty;
        }

        /// <summary>The parameters the clock gives the generated API (name to value); none by default.</summary>
        public virtual Dictionary<string, string> GetAPIParamDict(ICyClockModel model)
        {
            return new Dictionary<string, string>();
        }

        /// <summary>The source's name as the model knows it now, else the name last stored.</summary>
        public virtual string GetSrcDisplayName(ICyClockModel model)
        {
            ICyClockInfoQuery src = HasSrcClk ? model.GetClockInfoQueryByID(SrcClkID) : null;
            return src != null ? src.DisplayName : SrcClkName;
        }

        /// <summary>Whether the solver computes the clock (a clock with a fixed frequency needs none).</summary>
        public virtual bool RequiresSolving
        {
            get { return true; }
        }

        /// <summary>A fractional divider (divider + numerator / denominator), where the family's dividers have one.</summary>
        public virtual bool FractDividerInUse { get { return false; } }
        public virtual uint FractDividerNumerator { get { return 0; } }
        public virtual uint FractDividerDenominator { get { return 0; } }

        /// <summary>Whether the editor's copy differs from this clock (the families compare what they store).</summary>
        public virtual bool DidDWREditorChange(CyClockInfo model)
        {
            return true;
        }

        /// <summary>A disabled clock is not checked further: true when it is disabled.</summary>
        protected bool DRC_Enabled(ICyClockModel model)
        {
            return !Enabled;
        }

        /// <summary>
        /// The clock's solved frequency and its accuracy, e.g. "24 MHz \u00b12%" (or "+1%/-2%" when the sides differ);
        /// "? MHz" while it is unsolved.
        /// </summary>
        public static string GetFreqAccuracyStr(ICyClockInfoQuery clk, string freqFormat, string accuracyFormat)
        {
            if (clk == null || clk.ActualPeriod == 0)
            {
                return CyFrequency.UndefinedFreq.ToString();
            }
            CyFrequency freq = CyFrequency.PeriodToFreq(clk.ActualPeriod);
            string unit;
            CyFrequency.TryConvertUnitToString(freq.Unit, out unit);
            string accuracy = clk.PlusAccuracyPercent == clk.MinusAccuracyPercent
                ? "\u00b1" + clk.PlusAccuracyPercent.ToString(accuracyFormat) + "%"
                : "+" + clk.PlusAccuracyPercent.ToString(accuracyFormat) + "%/-" + clk.MinusAccuracyPercent.ToString(accuracyFormat) + "%";
            return string.Format("{0} {1} {2}", freq.FreqValue.ToString(freqFormat), unit, accuracy);
        }

        /// <summary>A clock runs as accurately as its source: the source's accuracy becomes the clock's.</summary>
        public static void SetAccuracyBasedOnRefClk(CyClockInfo clock, ICyClockModel model)
        {
            ICyClockInfoQuery src = clock.HasSrcClk ? model.GetClockInfoQueryByID(clock.SrcClkID) : null;
            if (src != null)
            {
                clock.PlusAccuracyPercent = src.PlusAccuracyPercent;
                clock.MinusAccuracyPercent = src.MinusAccuracyPercent;
            }
        }

        private readonly string m_id;
        private double m_actualPeriod;
        private CyClockWaveform m_waveform;
        protected readonly bool m_defaultStartOnReset;
        protected CyClockInfoStringProperty m_name;
        protected CyClockInfoStringProperty m_netlistName;
        protected CyClockInfoBoolProperty m_enabled;
        protected CyClockInfoEnumProperty<CyClockScope> m_scope;
        protected CyClockInfoDerivedTypeProperty m_deriveType;
        protected CyClockInfoUIntProperty m_divider;
        protected CyClockInfoDoubleProperty m_desiredFreq;
        protected CyClockInfoByteProperty m_desiredUnit;
        protected CyClockInfoStringProperty m_srcClkID;
        protected CyClockInfoStringProperty m_srcClkName;
        protected CyClockInfoDoubleProperty m_plusTolerancePercent;
        protected CyClockInfoDoubleProperty m_minusTolerancePercent;
        protected CyClockInfoBoolProperty m_checkTolerance;
        protected CyClockInfoBoolProperty m_startOnReset;
        protected CyClockInfoDoubleProperty m_plusAccuracyPercent;
        protected CyClockInfoDoubleProperty m_minusAccuracyPercent;
    }
}
