// Written from its callers (part 022: the families' system models, the fitter, timing and API generation; 033's FM
// system model): the system settings a family adds for the device (each with its display name, kind, default,
// description and validator; a choice among named values for an enumerated one), read back with the user's stored
// value, and what they give: the generated header's macros, the supply voltages, the debug port. Only the members
// the callers use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitLib.DesignWideResources.Systems
{
    /// <summary>Checks a value the user gives a setting; Ok, or why it is refused.</summary>
    public delegate CyErr CySystemDataValidator(CySystemDataInfo data, string value);

    /// <summary>
    /// One system setting as the family adds it: its display name, kind, value (the default until the user stores
    /// one), description and validator; whether it applies to the design (IsValid), may be changed (read-only and
    /// why) and is left out of the generated header (Suppress).
    /// </summary>
    public class CySystemDataInfo
    {
        public CySystemDataInfo(string displayName, CyExprKind kind, string defaultValue, bool suppress, string description,
            CySystemDataValidator validator)
        {
            DisplayName = displayName;
            Kind = kind;
            DefaultValue = defaultValue ?? string.Empty;
            Value = DefaultValue;
            Suppress = suppress;
            Description = description;
            Validator = validator;
            IsValid = true;
        }

        /// <summary>The macro name the setting is stored and generated under (e.g. CYDEV_HEAP_SIZE).</summary>
        public string OfficialName { get; internal set; }
        public string DisplayName { get; private set; }
        public CyExprKind Kind { get; private set; }
        public string DefaultValue { get; private set; }
        public string Description { get; private set; }
        public CySystemDataValidator Validator { get; private set; }
        /// <summary>The value (for a choice, the text shown).</summary>
        public string Value { get; protected set; }
        /// <summary>Whether the generated header leaves the setting out.</summary>
        public bool Suppress { get; private set; }
        /// <summary>Whether the setting applies to the device and design (else it is shown disabled and not generated).</summary>
        public bool IsValid { get; set; }
        public bool IsReadOnly { get; private set; }
        public string ReadOnlyReason { get; private set; }

        /// <summary>What the user sees of the setting: its display name last.</summary>
        public string[] DisplayInfo
        {
            get { return new[] { DisplayName }; }
        }

        /// <summary>Takes the value without checking it (a stored value, or one that follows from another setting).</summary>
        public virtual void pvt_SetValue(string value)
        {
            Value = value ?? string.Empty;
        }

        /// <summary>Ok when the validator takes the value (a setting with none takes any).</summary>
        public CyErr Validate(string value)
        {
            return Validator != null ? Validator(this, value) : CyErr.Ok;
        }

        public void MakeReadonly(string reason)
        {
            IsReadOnly = true;
            ReadOnlyReason = reason;
        }

        public void MakeEditable()
        {
            IsReadOnly = false;
            ReadOnlyReason = null;
        }

        /// <summary>The value as the generated header writes it: a boolean as 1 or 0, the rest as it is.</summary>
        public virtual string GetDataPrintValue(string officialName)
        {
            bool b;
            if (Kind == CyExprKind.BOOL && bool.TryParse(Value, out b))
            {
                return b ? "1" : "0";
            }
            return Value;
        }
    }

    /// <summary>
    /// A setting that takes one of named values: each a key (stored, and generated as the setting's macro name then
    /// _key) and the text shown, which is the setting's value.
    /// </summary>
    public class CySystemDataInfoEnum : CySystemDataInfo
    {
        private IDictionary<string, string> m_validValues;

        /// <param name="defaultKey">The key of the default choice.</param>
        public CySystemDataInfoEnum(string displayName, string defaultKey, bool suppress, string description,
            CySystemDataValidator validator, IDictionary<string, string> validValues)
            : this(displayName, defaultKey, suppress, description, validator, validValues, false)
        {
        }

        /// <param name="keepOrder">Whether the choices are shown in the order given (else by their text).</param>
        public CySystemDataInfoEnum(string displayName, string defaultKey, bool suppress, string description,
            CySystemDataValidator validator, IDictionary<string, string> validValues, bool keepOrder)
            : base(displayName, CyExprKind.ENUM, defaultKey, suppress, description, validator)
        {
            KeepOrder = keepOrder;
            pvt_SetValidValues(validValues);
            pvt_SetValue(defaultKey);
        }

        public bool KeepOrder { get; private set; }

        /// <summary>The choices: key, text shown.</summary>
        public IDictionary<string, string> ValidValues
        {
            get { return m_validValues; }
        }

        /// <summary>Takes other choices (the value stays when its key is still one).</summary>
        public void pvt_SetValidValues(IDictionary<string, string> validValues)
        {
            string key = m_validValues != null ? pvt_GetKeyFromValue(Value) : null;
            m_validValues = new Dictionary<string, string>(validValues ?? new Dictionary<string, string>());
            if (key != null)
            {
                pvt_SetValue(key);
            }
        }

        public bool IsValidKey(string key)
        {
            return key != null && m_validValues.ContainsKey(key);
        }

        /// <summary>The key of a choice's text (a key is its own key); the value itself when no choice has it.</summary>
        public string pvt_GetKeyFromValue(string value)
        {
            if (IsValidKey(value))
            {
                return value;
            }
            foreach (KeyValuePair<string, string> choice in m_validValues)
            {
                if (choice.Value == value)
                {
                    return choice.Key;
                }
            }
            return value;
        }

        /// <summary>The text of the choice of that key; the key itself when no choice has it.</summary>
        public string GetValueFromKey(string key)
        {
            string text;
            return key != null && m_validValues.TryGetValue(key, out text) ? text : key;
        }

        /// <summary>Takes a choice by its key or its text; the value is the choice's text.</summary>
        public override void pvt_SetValue(string value)
        {
            base.pvt_SetValue(GetValueFromKey(value));
        }

        /// <summary>The macro of the chosen key: the setting's name, then _key.</summary>
        public override string GetDataPrintValue(string officialName)
        {
            return officialName + "_" + pvt_GetKeyFromValue(Value);
        }
    }

    public partial class CySystemModel
    {
        private readonly Dictionary<string, CySystemDataInfo> m_dataInfos = new Dictionary<string, CySystemDataInfo>();
        private readonly List<string> m_dataOrder = new List<string>();

        /// <summary>A check the bootloader's users add to the system model's: it adds its notices to the set.</summary>
        public delegate void BootloaderErrorDelegate(CyStsMsgNoticeSet noticeSet);

        /// <summary>The project whose design-wide resources these are; null outside a project.</summary>
        protected NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe m_project
        {
            get { return OwningPrj; }
        }

        /// <summary>Each supply voltage setting by its supply's name (e.g. VDDA), its official name.</summary>
        protected readonly Dictionary<string, string> m_voltageOptions = new Dictionary<string, string>();

        /// <summary>The supply of each supply pad by the pad's name.</summary>
        protected readonly Dictionary<string, string> m_voltagePadToSupplyMap = new Dictionary<string, string>();

        /// <summary>The device changed: the family's settings for it are made again, each with its stored value.</summary>
        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            base.InitializeDeviceInfo(device);
            m_dataInfos.Clear();
            m_dataOrder.Clear();
            m_voltageOptions.Clear();
            m_voltagePadToSupplyMap.Clear();
            if (device != null)
            {
                AddAllSettings(device);
            }
        }

        /// <summary>Adds the device's settings: the debug port, the configuration, the voltages.</summary>
        protected virtual void AddAllSettings(ICyDcDevice device)
        {
            AddDebugInfos(device);
            AddConfigInfos(device);
            AddVoltageInfos(device);
        }

        /// <summary>The debug port setting, when the family offers choices for the device.</summary>
        protected virtual void AddDebugInfos(ICyDcDevice device)
        {
            IDictionary<string, string> options = GetDebugDPSOptions(device);
            if (options.Count > 0)
            {
                AddDataInfo(DebugSelectInfo, new CySystemDataInfoEnum("Debug Select", GetDefaultValue(DebugSelectInfo, device), false,
                    GetDebugDPSDesc(device), ValidateEnumVal, options));
            }
        }

        /// <summary>The supply voltage setting the clocks' ranges depend on (its supply is the name after CYDEV_).</summary>
        protected virtual void AddVoltageInfos(ICyDcDevice device)
        {
            string name = GetVoltageConfigName();
            if (!string.IsNullOrEmpty(name))
            {
                string supply = name.StartsWith("CYDEV_", StringComparison.Ordinal) ? name.Substring("CYDEV_".Length) : name;
                AddDataInfo(name, new CySystemDataInfo(supply + " (V)", CyExprKind.FLOAT, GetDefaultValue(name, device), false,
                    "The voltage of the " + supply + " supply, in volts.", ValidateFloatVal));
                m_voltageOptions[supply] = name;
            }
        }

        /// <summary>Adds (or replaces) the setting under its official name; it takes the value the user stored, if any.</summary>
        protected void AddDataInfo(string officialName, CySystemDataInfo info)
        {
            info.OfficialName = officialName;
            CyResourceEntry entry;
            if (GetStoredData(CyResourceDWRKey.DEVICE_CONFIG).TryGetValue(officialName, out entry))
            {
                info.pvt_SetValue(entry.Value);
            }
            if (!m_dataInfos.ContainsKey(officialName))
            {
                m_dataOrder.Add(officialName);
            }
            m_dataInfos[officialName] = info;
        }

        protected bool TryGetDataInfo(string officialName, out CySystemDataInfo info)
        {
            info = null;
            return officialName != null && m_dataInfos.TryGetValue(officialName, out info);
        }

        protected bool ContainsInfo(string officialName)
        {
            return officialName != null && m_dataInfos.ContainsKey(officialName);
        }

        /// <summary>The settings by official name, in the order they were added.</summary>
        public IEnumerable<KeyValuePair<string, CySystemDataInfo>> DataPairs
        {
            get { return m_dataOrder.Select(name => new KeyValuePair<string, CySystemDataInfo>(name, m_dataInfos[name])).ToList(); }
        }

        /// <summary>The chosen key of an enumerated setting as the enum T; an error when there is no such setting or choice.</summary>
        protected CyErr GetEnumData<T>(string officialName, out T value) where T : struct
        {
            value = default(T);
            CySystemDataInfo info = GetSystemData(officialName);
            if (info == null)
            {
                return new CyErr("There is no system setting '{0}'.", officialName);
            }
            var choices = info as CySystemDataInfoEnum;
            string key = choices != null ? choices.pvt_GetKeyFromValue(info.Value) : info.Value;
            return Enum.TryParse(key, true, out value) ? CyErr.Ok : new CyErr("'{0}' is no value of the setting '{1}'.", key, info.DisplayName);
        }

        /// <summary>The setting's value as a 16-bit number (decimal or 0x hex); 0 when it is none.</summary>
        protected ushort GetValueAsUshort(string officialName)
        {
            CySystemDataInfo info = GetSystemData(officialName);
            ushort value;
            return info != null && TryParseUint16(info.Value, out value) ? value : (ushort)0;
        }

        /// <summary>Where messages about the setting show.</summary>
        protected IEnumerable<CyDocLoc> CreateDocLocs(string officialName)
        {
            return new[] { CreateDocLoc(officialName) };
        }

        /// <summary>The name of the analog supply (its voltage setting is CYDEV_ then the name).</summary>
        public virtual string VddaPinName
        {
            get { return "VDDA"; }
        }

        /// <summary>The name of the digital supply.</summary>
        public virtual string VdddPinName
        {
            get { return "VDDD"; }
        }

        /// <summary>The supplies that have a voltage setting.</summary>
        public IEnumerable<string> VoltagePins
        {
            get { return m_voltageOptions.Keys.ToList(); }
        }

        /// <summary>The voltage of the supply as the user gave it (text); empty when the supply has no setting.</summary>
        public string GetPinVoltage(string supply)
        {
            string name;
            CySystemDataInfo info = supply != null && m_voltageOptions.TryGetValue(supply, out name) ? GetSystemData(name) : null;
            return info != null ? info.Value : string.Empty;
        }

        /// <summary>The voltage setting (text) of the supply the pad's I/O takes; empty when it has none.</summary>
        public string PinSupplyVoltage(CyPad pad)
        {
            return GetPinVoltage(pad.IOSupply);
        }

        /// <summary>The voltage of the supply; NaN when it has no setting or the setting is no number.</summary>
        public double GetPinVoltValue(string supply)
        {
            double volts;
            return double.TryParse(GetPinVoltage(supply), NumberStyles.Float, CultureInfo.InvariantCulture, out volts) ? volts : double.NaN;
        }

        /// <summary>The supply's voltage in millivolts (text), for the generated header; empty when it has none.</summary>
        protected string GetMilliVoltValue(string supply)
        {
            double volts = GetPinVoltValue(supply);
            return double.IsNaN(volts) ? string.Empty : ((int)Math.Round(volts * 1000)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The voltage of the supply the pad's I/O runs from; an error when it has no number.</summary>
        public CyRsltOrErr<double> GetParsedPinSupplyVoltageFor(CyPad pad)
        {
            double volts = GetPinVoltValue(pad.IOSupply);
            return double.IsNaN(volts)
                ? new CyRsltOrErr<double>(new CyErr("The supply {0} of {1} has no voltage.", pad.IOSupply, pad.Name))
                : new CyRsltOrErr<double>(volts);
        }

        /// <summary>Each supply's voltage that is a number.</summary>
        public Dictionary<string, double> RetrievePinSupplyVoltages()
        {
            var voltages = new Dictionary<string, double>();
            foreach (string supply in VoltagePins)
            {
                double volts = GetPinVoltValue(supply);
                if (!double.IsNaN(volts))
                {
                    voltages[supply] = volts;
                }
            }
            return voltages;
        }

        /// <summary>The range (volts) of the device's analog supply, which the family takes from the device; NaN where it gives none.</summary>
        protected double m_minAnalogVolt = double.NaN;
        protected double m_maxAnalogVolt = double.NaN;

        /// <summary>Each supply's voltage setting is checked against the device's supply range.</summary>
        protected override void UpdateErrors()
        {
            base.UpdateErrors();
            ClearModelLevelErrors();
            foreach (string supply in VoltagePins)
            {
                CheckVoltage(supply, m_minAnalogVolt, m_maxAnalogVolt, string.Empty);
            }
        }

        /// <summary>
        /// Reports the supply's voltage setting (on the setting) when it is no number or lies outside minVal..maxVal (a
        /// bound that is NaN is not checked); above maxVal with the reason given, when there is one.
        /// </summary>
        protected virtual void CheckVoltage(string pinName, double minVal, double maxVal, string reasonForMax)
        {
            string officialName;
            if (pinName == null || !m_voltageOptions.TryGetValue(pinName, out officialName))
            {
                return;
            }
            double volts = GetPinVoltValue(pinName);
            string msg = null;
            if (double.IsNaN(volts))
            {
                msg = string.Format("The {0} voltage '{1}' is not a number.", pinName, GetPinVoltage(pinName));
            }
            else if (!double.IsNaN(minVal) && volts < minVal)
            {
                msg = string.Format(CultureInfo.InvariantCulture, "The {0} voltage {1} V is below the device's minimum of {2} V.", pinName, volts, minVal);
            }
            else if (!double.IsNaN(maxVal) && volts > maxVal)
            {
                msg = string.Format(CultureInfo.InvariantCulture, "The {0} voltage {1} V is above the device's maximum of {2} V.", pinName, volts, maxVal);
                if (!string.IsNullOrEmpty(reasonForMax))
                {
                    msg += " " + reasonForMax;
                }
            }
            if (msg != null)
            {
                AddModelLevelError(msg, CreateDocLocs(officialName));
            }
        }

        /// <summary>The analog supply's voltage, else that of the supply the clocks depend on; NaN without either.</summary>
        public double GetVoltageConfigurationVdda()
        {
            double vdda = GetPinVoltValue(VddaPinName);
            if (double.IsNaN(vdda))
            {
                CySystemDataInfo info = GetSystemData(GetVoltageConfigName());
                if (info == null || !double.TryParse(info.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out vdda))
                {
                    vdda = double.NaN;
                }
            }
            return vdda;
        }

        /// <summary>Whether trace is on (the family's setting); off in the base.</summary>
        public virtual CyErr GetTraceEnabled(out bool enabled)
        {
            enabled = false;
            return CyErr.Ok;
        }

        /// <summary>Whether the serial wire viewer is on: the debug port is set to SWD with SWV.</summary>
        public virtual CyErr GetSWVEnabled(out bool enabled)
        {
            string settingName;
            enabled = GetDebugSelectValue(out settingName) == CyDebugDPS.DPS_SWD_SWV;
            return CyErr.Ok;
        }

        /// <summary>The family checks the settings that depend on others (e.g. makes one read-only); nothing in the base.</summary>
        public virtual void UpdateOptionsValidity()
        {
        }

        /// <summary>A choice stored for another device that this one lacks is replaced; nothing in the base.</summary>
        protected virtual void DeviceChangedDataFixup(CyDictionary<string, CyResourceEntry> data)
        {
        }

        /// <summary>Stored choices of an older form are turned into keys; nothing in the base.</summary>
        protected virtual void PerformEnumConfigFixup(CyDictionary<string, CyResourceEntry> data)
        {
        }

        #region Validators

        /// <summary>Ok for a key or text of the setting's choices.</summary>
        public static CyErr ValidateEnumVal(CySystemDataInfo data, string value)
        {
            var choices = data as CySystemDataInfoEnum;
            if (choices == null || choices.IsValidKey(value) || choices.ValidValues.Values.Contains(value))
            {
                return CyErr.Ok;
            }
            return new CyErr("'{0}' is not a value of '{1}'.", value, data.DisplayName);
        }

        public static CyErr ValidateBoolVal(CySystemDataInfo data, string value)
        {
            bool b;
            return bool.TryParse(value, out b) ? CyErr.Ok : new CyErr("'{0}' must be True or False.", data.DisplayName);
        }

        public static CyErr ValidateFloatVal(CySystemDataInfo data, string value)
        {
            double d;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && !double.IsNaN(d) && !double.IsInfinity(d)
                ? CyErr.Ok : new CyErr("'{0}' must be a number.", data.DisplayName);
        }

        /// <summary>Ok for a 16-bit number, decimal or 0x hex.</summary>
        public static CyErr ValidateUint16Val(CySystemDataInfo data, string value)
        {
            ushort u;
            return TryParseUint16(value, out u) ? CyErr.Ok : new CyErr("'{0}' must be a number from 0 to 65535 (decimal or 0x hex).", data.DisplayName);
        }

        private static bool TryParseUint16(string value, out ushort result)
        {
            value = (value ?? string.Empty).Trim();
            return value.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? ushort.TryParse(value.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out result)
                : ushort.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out result);
        }

        #endregion
    }

    public partial class CySystemModel
    {
        /// <summary>What the design builds as (bootloader, bootloadable, ...), as its last elaboration found it.</summary>
        protected NorleNo.Common.ProjMgmt.Model.DralaLixProjectVariation m_projectVariation;

        protected override void ReloadDesignInfo(NorleNo.Common.Db.GarreTec.CyFullDesign design)
        {
            m_projectVariation = design != null ? design.ElabVariation : NorleNo.Common.ProjMgmt.Model.DralaLixProjectVariation.NONE;
            base.ReloadDesignInfo(design);
        }

        /// <summary>The chosen value of an enumerated setting as the enum T; T's default, and why in error, when there is no such setting or choice.</summary>
        public T GetSelectedEnumValue<T>(string officialName, out string error) where T : struct
        {
            T value;
            CyErr err = GetEnumData(officialName, out value);
            error = err.IsOk ? string.Empty : err.Message;
            return value;
        }

        /// <summary>
        /// The user's value of a setting (of a setting with choices, a choice's key or text): checked by the setting, then
        /// stored (a choice by its key) with what the family makes follow from it, and the settings checked again. A value
        /// the setting refuses is not stored: the error says why.
        /// </summary>
        public CyErr SetSystemData(string officialName, string value)
        {
            CySystemDataInfo info;
            if (!TryGetDataInfo(officialName, out info))
            {
                return new CyErr("There is no system setting '{0}'.", officialName);
            }
            if (info.IsReadOnly)
            {
                return new CyErr("'{0}' cannot be changed: {1}", info.DisplayName, info.ReadOnlyReason);
            }
            CyErr err = info.Validate(value);
            if (err.IsNotOk)
            {
                return err;
            }
            var choices = info as CySystemDataInfoEnum;
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.DEVICE_CONFIG);
            data[officialName] = new CyResourceEntry(choices != null ? choices.pvt_GetKeyFromValue(value) : value);
            info.pvt_SetValue(value);
            OnSettingSystemData(officialName, data);
            SetDataInDWRMgr(data);
            UpdateErrors();
            OnModelChanged(EventArgs.Empty);
            return CyErr.Ok;
        }

        /// <summary>Stores the system settings (the device configuration's entries).</summary>
        protected void SetDataInDWRMgr(CyDictionary<string, CyResourceEntry> data)
        {
            SetDataInDWRMgr(CyResourceDWRKey.DEVICE_CONFIG, data, null);
        }

        /// <summary>Whether the settings lock the design against reading it back from the device; the base model locks nothing.</summary>
        public virtual CyErr GetIsDesignLocked(out bool locked)
        {
            locked = false;
            return CyErr.Ok;
        }

        /// <summary>The analog system reference's voltage; NaN where the family has none or it is not known.</summary>
        public virtual double GetVoltageConfigurationSystemReference()
        {
            return double.NaN;
        }

        /// <summary>The analog reference's current setting; invalid where the family has none.</summary>
        public virtual NorleNo.Extensions.Gde.CyArefCurrent_v1 GetVoltageConfigurationReferenceCurrent()
        {
            return NorleNo.Extensions.Gde.CyArefCurrent_v1.AREF_CURRENT_INVALID;
        }

        /// <summary>Whether the pad supplies power (or ground) to the device.</summary>
        protected virtual bool IsSupplyPad(CyPad pad)
        {
            return pad.IsPowerPad;
        }

        /// <summary>Whether the analog reference's external input takes the pad; the base model takes none.</summary>
        public virtual bool IsReservedForAref(CyPad pad)
        {
            return false;
        }

        /// <summary>Reports (on the setting) that the design's component is older than the version the setting's value needs.</summary>
        protected void AddComponentTooOldForSettingError(string officialName, string compName, CyVersion minVersion)
        {
            CySystemDataInfo info = GetSystemData(officialName);
            string setting = info != null ? info.DisplayName : officialName;
            AddModelLevelError(string.Format("The setting '{0}' needs version {1} or later of {2}; the design uses {3}.", setting, minVersion,
                new NorleNo.Common.ProjMgmt.Model.CyCompName(compName).BaseName, compName), CreateDocLocs(officialName));
        }
    }
}
