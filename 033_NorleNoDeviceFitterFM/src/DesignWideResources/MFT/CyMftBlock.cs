/*
 * Provides the shared base for the configurable blocks of one CyMftData unit. Each block keeps its
 * property descriptors keyed by insensitive name, with optional validators. It saves them as
 * strings into a nested resource dictionary under its DataKey, and ReadData loads them back.
 * Validation runs only while the block's Configure property is true. Derived blocks supply code
 * generation, pin lists and schematic instances, and use CreatePin to wire pin instances to signal
 * bits. CyChBlock adds a channel number and builds its data key as "<block> ch.<n>".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{ 
    internal abstract class CyMftBlock
    {
        /// <summary>
        /// Category for the two properties every block registers; block-specific properties use the
        /// per-instance Category built from DataKey.
        /// </summary>
        protected const string BASIC_CATEGORY = "1. Basic";
        protected const string CONFIGURE_PROP_INSEN_NAME = "Configure";
        private const string CONST_PROP_INSEN_NAME = "CY_CONST_CONFIG";

        /// <summary>
        /// The enum's position is what CreatePin sends as the pin_type parameter: none=0,
        /// digital_in=1, digital_out=2, digital_in_out=3, analog=4. Reordering these changes the
        /// generated pin type.
        /// </summary>
        protected enum CyPinType { none, digital_in, digital_out, digital_in_out, analog }

        protected readonly CyMftData Mft;
        internal readonly string DataKey;
        internal readonly string Category;
        /// <summary>
        /// Keyed by InsensitiveName; a second property with the same key makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<string, CyPropDescriptor> m_properties;
        /// <summary>
        /// Holds at most one validator per descriptor; adding another for the same descriptor
        /// throws.
        /// </summary>
        private Dictionary<CyPropDescriptor, CyPropValidator> m_validators;

        /// <summary>
        /// Registers Configure and the constant-config flag before any derived constructor runs, so
        /// ShouldConfigure and IsConfigurationConstant can always find their descriptors.
        /// </summary>
        protected CyMftBlock(string dataKey, CyMftData mft)
        {
            this.DataKey = dataKey;
            // For example, a DataKey of "Blk ch.1" gives the Category "2. Blk ch.1", which sorts
            // after "1. Basic".
            this.Category = "2. " + this.DataKey;
            this.Mft = mft;

            this.m_properties = new Dictionary<string, CyPropDescriptor>();
            this.m_validators = new Dictionary<CyPropDescriptor, CyPropValidator>();

            CyPropDescriptor configProp = new CyPropDescriptor(typeof(bool), CONFIGURE_PROP_INSEN_NAME, false, "Specifies whether or not this channel should be configured.", BASIC_CATEGORY, CONFIGURE_PROP_INSEN_NAME);
            this.AddProperty(configProp);

            CyPropDescriptor constConfigProp = new CyPropDescriptor(typeof(bool), "Const config", true, "Controls whether the configuration structure is stored in flash (const, true) or SRAM (not const, false).", BASIC_CATEGORY, CONST_PROP_INSEN_NAME);
            this.AddProperty(constConfigProp);
        }

        /// <summary>
        /// Validate checks this before running any validator. The value is read with a null
        /// component, and the cast throws if the stored value is not a bool.
        /// </summary>
        public bool ShouldConfigure
        {
            get
            {
                PropertyDescriptor prop = GetProperty(CONFIGURE_PROP_INSEN_NAME);
                return (bool)prop.GetValue(null);
            }
        }

        public bool IsConfigurationConstant
        {
            get
            {
                PropertyDescriptor prop = GetProperty(CONST_PROP_INSEN_NAME);
                return (bool)prop.GetValue(null);
            }
        }

        /// <summary>
        /// The property is added before the validator, so a duplicate name throws before any
        /// validator is recorded.
        /// </summary>
        protected void AddProperty(CyPropDescriptor prop, CyPropValidator validator = null)
        {
            this.m_properties.Add(prop.InsensitiveName, prop);
            if (validator != null)
            {
                this.m_validators.Add(prop, validator);
            }
        }

        protected void AddValidator(CyPropDescriptor prop, CyPropValidator validator)
        {
            this.m_validators.Add(prop, validator);
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing; callers that dereference the
        /// result need a registered name.
        /// </summary>
        protected CyPropDescriptor GetProperty(string insenName)
        {
            CyPropDescriptor prop;
            if (!this.m_properties.TryGetValue(insenName, out prop))
            {
                prop = null;
            }
            return prop;
        }

        public int PropertiesCount
        {
            get
            {
                return this.m_properties.Count;
            }
        }

        public IEnumerable<CyPropDescriptor> Properties
        {
            get
            {
                return this.m_properties.Values;
            }
        }

        /// <summary>
        /// Reuses the existing nested dictionary under DataKey when it has the right type, so
        /// entries this block does not own are kept. A missing entry, or one of another type, is
        /// replaced by a fresh dictionary.
        /// </summary>
        internal void WriteData(CyDictionary<string, CyResourceEntry> dict)
        {
            if (this.PropertiesCount > 0)
            {
                CyDictionary<string, CyResourceEntry> chDict;
                CyResourceEntry ent;
                if (dict.TryGetValue(this.DataKey, out ent) && ent.IsType <CyDictionary<string, CyResourceEntry>>())
                {
                    chDict = ent.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                }
                else
                {
                    chDict = new CyDictionary<string, CyResourceEntry>();
                }

                // One string is reused by reference for every property; each entry is written
                // under the property's insensitive name.
                string value = null;
                foreach (CyPropDescriptor prop in this.Properties)
                {
                    prop.GetValueAsString(ref value);
                    chDict[prop.InsensitiveName] = new CyResourceEntry(value);
                }

                // Stored again even when reused, so a newly created dictionary gets attached to
                // the parent.
                dict[this.DataKey] = new CyResourceEntry(chDict);
            }
        }

        /// <summary>
        /// Missing or non-string entries are skipped and those properties keep their current
        /// values. A missing block entry gives an empty dictionary, so nothing changes.
        /// </summary>
        internal void ReadData(CyDictionary<string, CyResourceEntry> dict)
        {
            if (this.PropertiesCount > 0)
            {
                CyDictionary<string, CyResourceEntry> chDict;
                CyResourceEntry ent;
                if (dict.TryGetValue(this.DataKey, out ent) && ent.IsType <CyDictionary<string, CyResourceEntry>>())
                {
                    chDict = ent.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                }
                else
                {
                    chDict = new CyDictionary<string, CyResourceEntry>();
                }

                foreach (CyPropDescriptor prop in this.Properties)
                {
                    CyResourceEntry propEnt;
                    if (chDict.TryGetValue(prop.InsensitiveName, out propEnt) && propEnt.IsType<string>())
                    {
                        string sval = propEnt.GetValueAs<string>();
                        prop.SetValueFromString(sval, true);
                    }
                }
            }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated, and ShouldConfigure
        /// is read at that time. It yields one CyValidationData per validator that returns false,
        /// and nothing when Configure is false.
        /// </summary>
        internal IEnumerable<CyValidationData> Validate()
        {
            if (this.ShouldConfigure)
            {
                foreach (var propValidatorPair in this.m_validators)
                {
                    CyPropDescriptor prop = propValidatorPair.Key;
                    CyPropValidator validator = propValidatorPair.Value;

                    string msg;
                    if (!validator(prop, prop.GetValue(null), out msg))
                    {
                        // The message reads, for example, "Blk ch.1's property 'Mode' is invalid.
                        // <validator message>".
                        var validData = new CyValidationData(this.Mft.Number, new CyErr("{0}'s property '{1}' is invalid. {2}", this.DataKey, prop.DisplayName, msg), CyMftData.CreateResInfo(this.Mft.Number, this.DataKey, prop), this.DataKey);
                        yield return validData;
                    } 
                }
            }
        }

        /// <summary>
        /// Fails when the named enable property is true and the callback is null or empty;
        /// otherwise it falls through to the identifier check. For example, enabled with "" gives
        /// false, while disabled with "" passes.
        /// </summary>
        protected bool ValidateInterruptCallback(string interruptEnabledPropInsesName, string humanReadableInterruptName, object value, out string msg)
        {
            string val = value as string;

            // This must name a registered bool property; otherwise the null descriptor or the cast
            // throws.
            PropertyDescriptor intrEnabledProp = GetProperty(interruptEnabledPropInsesName);
            bool intrEnabled = (bool)intrEnabledProp.GetValue(null);

            if (intrEnabled && string.IsNullOrEmpty(val))
            {
                msg = "'" + humanReadableInterruptName + "' interrupt enabled but no callback function has been specified.";
                return false;
            }
            return this.ValidateInterruptCallback(humanReadableInterruptName, value, out msg);
        }

        /// <summary>
        /// A null, empty or non-string value passes. A non-empty string must be a valid C/C++
        /// identifier, and the checker's message is prefixed with the interrupt name.
        /// </summary>
        protected bool ValidateInterruptCallback(string humanReadableInterruptName, object value, out string msg)
        {
            string val = value as string;
            if (!string.IsNullOrEmpty(val) && !CyBasic.IsValidCCppIdentifierName(val, out msg))
            {
                msg = "'" + humanReadableInterruptName + "' interrupt callback function is not valid. " + msg;
                return false;
            }

            msg = string.Empty;
            return true;
        }

        /// <summary>
        /// The cast throws if value is not a T. Membership uses List.Contains, so it relies on T's
        /// default equality.
        /// </summary>
        protected bool ValidateLegalOption<T>(List<T> legalOptions, object value, out string msg)
        {
            T val = (T)value;

            if (!legalOptions.Contains(val))
            {
                msg = "'" + val.ToString() + "' is not support for the current device.";
                return false;
            }

            msg = string.Empty;
            return true;
        }

        /// <summary>
        /// Gives the uppercase TRUE/FALSE tokens written into generated code.
        /// </summary>
        protected string GetBoolean_t(bool val)
        {
            if (!val)
                return "FALSE";
            return "TRUE";
        }

        /// <summary>
        /// Compares the numeric core-type values, so it is true for PDL_FM4_TYPE3 and for any core
        /// type whose value is greater.
        /// </summary>
        protected static bool GreaterThanEqualToPdlFm4Type3(ICyDcDevice device)
        {
            return device.DeviceParams.FmData.GetCurrentMcuCoreType(device) >= device.DeviceParams.FmData.GetMcuCoreTypeValue("PDL_FM4_TYPE3");
        }

        /// <summary>
        /// Forms a C initializer: "cb" becomes "&amp;cb", while null or empty becomes "NULL".
        /// </summary>
        internal static string GetIrqCallbackValue(string irqCallback)
        {
            if (!string.IsNullOrEmpty(irqCallback))
                return "&" + irqCallback;
            return "NULL";
        }

        protected string GenerateVarName(string postFix)
        {
            return this.Mft.GenerateVarName(postFix);
        }

        /// <summary>
        /// The members below are implemented by each concrete block for the generated header,
        /// implementation, pin list and schematic instances.
        /// </summary>
        internal abstract void GetHeaderIncludes(HashSet<string> includes);
        internal abstract void EnableDefinesInPdlUserFile(HashSet<string> defines);
        internal abstract void GenerateHeaderCode(StringBuilder sb);
        internal abstract void GenerateImplCode(StringBuilder sb);
        internal abstract IEnumerable<string> GetPins();
        internal abstract IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic, CyInst mftInst, GarreTecName dttixSignalName, GarreTecName icSignalName, GarreTecName rtoSignalName);

        /// <summary>
        /// Creates the latest pin component and connects its terminals. A terminal whose signal
        /// type and direction match the requested pin type goes to bit sigIndex of mftSignalName;
        /// every other terminal gets a fresh unused net.
        /// </summary>
        protected CyInst CreatePin(CySchematic topSchematic, string pinName, CyPinType type, GarreTecName mftSignalName, int sigIndex)
        {
            // With Mft number 0 and pinName "P" this gives "CyMft0_P". The UUID is built from this
            // unadjusted name, while the instance name goes through GetAvailableHdlName.
            string instHdlName = string.Format("CyMft{0}_{1}", this.Mft.Number, pinName);
            CyCompName golatestPin = CySystemComponents.GetLatest(CySystemComponents.CompName.Pin, topSchematic.Project);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["INSTANCE_NAME"] = topSchematic.GetAvailableHdlName(instHdlName);
            parameters["pin_type"] = ((int)type).ToString();
            CyErr err;
            CyInst pinInst = CyInst.CreateBgeInjectableInst(new CyNameBasedUUID(CyMftData.MFT_GUID_NAMESPACE, instHdlName), golatestPin.ComponentName, new CyElabInstBindContext(this.Mft.ResModel.DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>()), parameters, out err);

            CyDcDeviceParams devParams = this.Mft.ResModel.DWRMgr.SelectedDevice.DeviceParams;
            CyPrimitiveBlockDef primitive = devParams.GetPrimitive(golatestPin.ComponentName);
            foreach (CyPrimitiveTerminalDef terminal in primitive.Terminals)
            {
                string name = terminal.Name;
                int width = (int)terminal.Width;
                CySignalType sigType = terminal.SignalType;
                CyDirection sigDir = terminal.Direction;
                
                // specific behavior for port pins
                if ((type == CyPinType.digital_in && sigType == CySignalType.Digital && sigDir == CyDirection.In) ||
                    (type == CyPinType.digital_out && sigType == CySignalType.Digital && sigDir == CyDirection.Out) ||
                    (type == CyPinType.digital_in_out && sigType == CySignalType.Digital && sigDir == CyDirection.InOut) ||
                    (type == CyPinType.analog && sigType == CySignalType.Analog))
                {
                    // For example, a base name "sig" with sigIndex 3 gives the net "sig[3]".
                    GarreTecName dig = new GarreTecName(mftSignalName.BaseName + "[" + sigIndex + "]");
                    CyMftData.AddSigSegToTerminal(topSchematic, pinInst, name, dig);
                }
                else
                {
                    GarreTecName dig = new GarreTecName(topSchematic.GetAvailableNetName());
                    CyMftData.AddSigSegToTerminal(topSchematic, pinInst, name, dig);
                }
            }

            return pinInst;
        }

        /// <summary>
        /// Searches by DisplayName, not insensitive name, and the first match wins. It returns an
        /// error when no property matches or the string conversion fails.
        /// </summary>
        internal CyRsltOrErr<string> GetValue(string propDisplayName)
        {
            foreach (CyPropDescriptor prop in this.Properties)
            {
                if (prop.DisplayName == propDisplayName)
                {
                    string val = null;
                    if (prop.GetValueAsString(ref val))
                    {
                        return new CyRsltOrErr<string>(val);
                    }
                    else
                    {
                        return new CyRsltOrErr<string>(new CyErr("Failed to convert value to string: " + propDisplayName));
                    }
                }
            }

            return new CyRsltOrErr<string>(new CyErr("Property not found: " + propDisplayName));
        }

        /// <summary>
        /// Matches by DisplayName and returns whatever error the descriptor reports for the string.
        /// It returns a not-found error when nothing matches.
        /// </summary>
        internal CyErr SetValue(string propDisplayName, string value)
        {
            foreach (CyPropDescriptor prop in this.Properties)
            {
                if (prop.DisplayName == propDisplayName)
                {
                    CyErr err = prop.SetValueFromString(value, false);
                    return err;
                }
            }

            return new CyErr("Property not found: " + propDisplayName);
        }

        /// <summary>
        /// An error is returned when the property has no ValueSet; otherwise each legal value is
        /// turned into text with ToString.
        /// </summary>
        internal CyRsltOrErr<IEnumerable<string>> GetLegalValues(string propDisplayName)
        {
            foreach (CyPropDescriptor prop in this.Properties)
            {
                if (prop.DisplayName == propDisplayName)
                {
                    if (prop.ValueSet == null)
                    {
                        return new CyRsltOrErr<IEnumerable<string>>(new CyErr("This property does not support a legal value set: " + propDisplayName));
                    }
                    else
                    {
                        List<string> ret = new List<string>();
                        foreach (object v in prop.ValueSet)
                        {
                            ret.Add(v.ToString());
                        }
                        return new CyRsltOrErr<IEnumerable<string>>(ret);
                    }
                }
            }

            return new CyRsltOrErr<IEnumerable<string>>(new CyErr("Property not found: " + propDisplayName));
        }
    }

    /// <summary>
    /// Base for blocks tied to one numbered channel; the data key comes from CreateDataKey, so two
    /// channels of the same block never share stored data.
    /// </summary>
    internal abstract class CyChBlock : CyMftBlock
    {
        protected readonly string BlockName;
        protected readonly byte ChannelNumber;
        protected readonly ICyDcDevice Device;

        /// <summary>
        /// For example, ("Blk", 2) gives "Blk ch.2".
        /// </summary>
        internal static string CreateDataKey(string blockName, int channelNumber)
        {
            return string.Format("{0} ch.{1}", blockName, channelNumber);
        }

        protected CyChBlock(string blockName, byte channelNum, ICyDcDevice device, CyMftData mft)
            :base(CreateDataKey(blockName, channelNum), mft)
        {
            this.BlockName = blockName;
            this.ChannelNumber = channelNum;
            this.Device = device;
        }

        /// <summary>
        /// With BlockName "Blk", channel 2 and postFix "Cfg", this passes "BlkCh2_Cfg" to the
        /// unit's GenerateVarName.
        /// </summary>
        protected string GenerateChannelVarName(string postFix)
        {
            return this.GenerateVarName(string.Format("{0}Ch{1}_{2}", this.BlockName, this.ChannelNumber, postFix));
        }
    }
}
