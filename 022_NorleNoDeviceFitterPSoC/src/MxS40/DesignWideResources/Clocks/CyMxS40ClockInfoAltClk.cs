/*
 * Builds clocks whose settings come from an XML description of alternate clock sources, checks
 * those settings, and turns them into C initialization code. CyAltClockInfo.Parse reads each Clock
 * element into an immutable description: its parameters, the indices of its frequency, divider and
 * accuracy parameters, and an optional config struct and function. The clock class wraps one
 * description and creates one editable property for each OPTION, CHOICE or RANGE parameter. These
 * properties sit in m_properties, keyed by parameter index, and every later step uses that
 * dictionary. Configure sets their values along with Enabled, Divider and DesiredFrequency;
 * CheckDRCs reports bad values; GetConfigCode formats the values into code through
 * GetParameterValue. AddPropertyElements must run in each constructor before any stored or copied
 * values are loaded, because it creates the entries those values go into.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using CyCompName = NorleNo.Common.ProjMgmt.Model.CyCompName;


namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    /// <summary>
    /// Represents a clock that is driven by an alternate clock source.
    /// </summary>
    internal abstract class CyMxS40ClockInfoAltClk : CyMxS40ClockInfo
    {
        #region Parameter Info and Value Retrieval
        // Keep a reference to our AltClockInfo.
        private readonly CyAltClockInfo m_altClockInfo;

        // Accuracy display unit.
        private readonly CyClockInfoIntProperty m_accuracyDisplayUnit;

        /// <summary>
        /// Create our defaults and pass them to the CyClkInfo constructor.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults(string name, CyAltClockInfo info)
        {
            // This runs as a constructor argument before m_altClockInfo is set, so it takes the
            // description as a parameter. The frequency comes from the default text of the
            // frequency parameter.
            CyFrequency defaultFrequency;
            // ParamIdxFrequency must be a valid index into Parameters, or the ReadOnlyCollection
            // indexer throws ArgumentOutOfRangeException.
            string defaultValueFreqParam = info.Parameters[info.ParamIdxFrequency].DefaultValueStr;
            CyErr parseResult = CyFrequency.TryParse(defaultValueFreqParam, out defaultFrequency);
            if (parseResult.IsNotOk)
            {
                // If the default text does not parse, the clock still starts with a usable
                // frequency: value 1.0 with unit value 0.
                defaultFrequency = new CyFrequency(1.0, 0);
            }

            // Only the name and the frequency change from one clock to the next. The other default
            // arguments are the same constants for every alternate clock.
            return new CyClockInfoDefaults(
                name,
                name,                   // We don't localize source design values.
                false,
                CyClockScope.Global,
                CyClockDeriveType.Derived,
                0u,
                defaultFrequency.FreqValue,
                defaultFrequency.Unit,
                string.Empty,
                string.Empty,
                0.0,
                0.0,
                false
                );
        }

        /// <summary>
        /// Get the positive accuracy percentage from our AltClockInfo
        /// </summary>
        private static double GetPlusAccuracyPercent(CyAltClockInfo info)
        {
            // The percentage is parsed from the parameter's default text, not from any value the
            // user set. Configure can later replace it with CyAccuracyData.
            return CyBasic.ParseDouble(info.Parameters[info.ParamIdxAccuracyPlus].DefaultValueStr);
        }

        /// <summary>
        /// Get the negative accuracy percentage from our AltClockInfo
        /// </summary>
        private static double GetMinusAccuracyPercent(CyAltClockInfo info)
        {
            // Mirrors GetPlusAccuracyPercent for the parameter at ParamIdxAccuracyMinus.
            return CyBasic.ParseDouble(info.Parameters[info.ParamIdxAccuracyMinus].DefaultValueStr);
        }
        #endregion

        #region CyClockInfo Implementation
        // Keep references to our config properties.
        private readonly Dictionary<int, ICyClockInfoProperty> m_properties = new Dictionary<int, ICyClockInfoProperty>();

        /// <summary>
        /// Create a new alt. clock with default settings.
        /// </summary>
        public CyMxS40ClockInfoAltClk(string clkID, string name, CyAltClockInfo info)
            : base(clkID, name, name,
                    GetPlusAccuracyPercent(info), GetMinusAccuracyPercent(info),
                    CreateDefaults(name, info)
                    )
        {
            // Must be assigned before AddPropertyElements, which loops over
            // m_altClockInfo.Parameters.
            m_altClockInfo = info;

            // Configure our properties.
            AddPropertyElements();

            // Configure our custom accuracy percentage display unit.
            m_accuracyDisplayUnit = CreateAccuracyDispUnit();
        }

        /// <summary>
        /// Create an alt. clock and initialize it from a stored configuration.
        /// </summary>
        public CyMxS40ClockInfoAltClk(string clkID, string name, CyAltClockInfo info, CyDictionary<string, CyResourceEntry> config)
            : base(clkID, config, CreateDefaults(name, info))
        {
            m_altClockInfo = info;

            // Configure our properties.
            AddPropertyElements();
            // Properties start at their parameter defaults, and stored config values are then
            // written over them. This must happen after AddPropertyElements, or there would be no
            // entries to fill.
            foreach (ICyClockInfoProperty prop in m_properties.Values)
            {
                prop.InitValueFromStoredValue(config);
            }

            // Configure our custom accuracy percentage display unit.
            m_accuracyDisplayUnit = CreateAccuracyDispUnit();
            // The display unit is restored from config in the same way, after it has been created
            // with its default of 1.
            m_accuracyDisplayUnit.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        protected CyMxS40ClockInfoAltClk(CyMxS40ClockInfoAltClk src)
            : base(src)
        {
            // Both clocks share the same description object. Its fields are readonly, so sharing
            // it does not let one clock change the other.
            m_altClockInfo = src.m_altClockInfo;

            // Configure our properties and copy values.
            AddPropertyElements();
            // Both instances build their keys from the same description, so every key found here
            // also exists in src.m_properties and the indexer does not throw.
            foreach (KeyValuePair<int, ICyClockInfoProperty> pair in m_properties)
            {
                // Copies each value into this clock's own new property objects, so later edits to
                // the copy do not reach src.
                pair.Value.TrySetValue(src.m_properties[pair.Key]);
            }

            // Copy the custom accuracy percentage display unit
            m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
        }

        /// <summary>
        /// Creates one property for each editable parameter, keyed by the parameter's position in
        /// Parameters. HIDDEN and DISPLAY parameters get no entry, so the keys can have gaps: for
        /// example, [HIDDEN, RANGE, CHOICE] gives keys 1 and 2. Dictionary.Add throws on a
        /// duplicate key, so this must run only once for each instance.
        /// </summary>
        private void AddPropertyElements()
        {
            for (int i = 0; i < m_altClockInfo.Parameters.Count; i++)
            {
                CyAltClockInfo.CyParameter paramInfo = m_altClockInfo.Parameters[i];
                switch (paramInfo.ParameterType)
                {
                    case CyAltClockInfo.ParamType.HIDDEN:
                    case CyAltClockInfo.ParamType.DISPLAY:
                        break;
                    case CyAltClockInfo.ParamType.OPTION:
                        // The property kind chosen here must match the casts in CheckDRCs and
                        // GetParameterValue: bool for OPTION, string for CHOICE and decimal for
                        // RANGE.
                        m_properties.Add(i, new CyClockInfoBoolProperty(paramInfo.Name, paramInfo.DefaultValueBool));
                        break;
                    case CyAltClockInfo.ParamType.CHOICE:
                        m_properties.Add(i, new CyClockInfoStringProperty(paramInfo.Name, paramInfo.DefaultValueStr));
                        break;
                    case CyAltClockInfo.ParamType.RANGE:
                        m_properties.Add(i, new CyClockInfoDecimalProperty(paramInfo.Name, paramInfo.DefaultValueRange));
                        break;
                }
            }
        }

        /// <summary>
        /// Starts at 1. The AccuracyUnit getter reads this int back as a CyUnit.
        /// </summary>
        private CyClockInfoIntProperty CreateAccuracyDispUnit()
        {
            return new CyClockInfoIntProperty("accuracy_display_unit", 1);
        }

        /// <summary>
        /// Check Design Rule Checks
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // Only do DRC-related checks if we are enabled.
            if (!Enabled)
            {
                // A disabled clock reports nothing, not even a missing source component.
                return;
            }

            // Check if the component that provides the source exist in the design          
            DRC_SourceCompTypePresent(model, info);
                        
            // Check parameter ranges
            for (int i = 0; i < m_altClockInfo.Parameters.Count; i++)
            {
                // Each case either skips the parameter with continue or falls through to the RANGE
                // check after the switch.
                CyAltClockInfo.CyParameter paramInfo = m_altClockInfo.Parameters[i];
                switch (paramInfo.ParameterType)
                {
                    case CyAltClockInfo.ParamType.HIDDEN:
                    case CyAltClockInfo.ParamType.DISPLAY:
                    case CyAltClockInfo.ParamType.OPTION:
                        // No range.
                        continue;

                    // A choice is valid only if it equals the value (Item2) of some option. Option
                    // names (Item1) are not compared. With options [("A","1"),("B","2")], the
                    // value "2" passes and "B" fails.
                    case CyAltClockInfo.ParamType.CHOICE:
                        // Check parameter is a valid one of the available Choice's
                        bool found = false;
                        // The cast holds because AddPropertyElements created a string property for
                        // every CHOICE index.
                        string choice = ((CyClockInfoStringProperty)m_properties[i]).Value;

                        // The loop stops at the first match.
                        for (int j = 0; !found && j < paramInfo.Options.Count; j++)
                        {
                            Tuple<string, string> option = paramInfo.Options[j];
                            found = (option.Item2 == choice);
                        }

                        if (!found)
                        {
                            model.AddClockLevelError(
                                this,
                                String.Format(
                                    cyp3fit.DRC_ClockParameterInvalidChoice,
                                    paramInfo.Name, DisplayName, choice
                                    )
                                );
                            // A failed check clears the frequency-error part of the solution, like
                            // the range error below.
                            ClearSolution(CyClkSolutionParts.FreqError);
                        }
                        // Skips the numeric range check, which only applies to RANGE parameters.
                        continue;
                    case CyAltClockInfo.ParamType.RANGE:
                        // Checked below.
                        break;
                    default:
                        // Any other parameter type is skipped.
                        continue;
                }

                // Only RANGE parameters get here. Both bounds are inclusive: with min 1 and max 8,
                // 8 passes and 9 reports an error.
                decimal value = ((CyClockInfoDecimalProperty)m_properties[i]).Value;
                if (paramInfo.MinValue > value || value > paramInfo.MaxValue)
                {
                    model.AddClockLevelError(this,
                        String.Format(
                            cyp3fit.DRC_ClockParameterOutOfRange,
                            paramInfo.Name, DisplayName, value, paramInfo.MinValue, paramInfo.MaxValue
                            )
                        );                    
                    ClearSolution(CyClkSolutionParts.FreqError);
                }
            }

            // Check ILO and low power mode
            DRC_LegalDesiredFreqForPowerMode(model);
        }

        /// <summary>
        /// Returns true only when it added a missing-source error. It checks nothing when info is
        /// null or when the description has no SourceCompType.
        /// </summary>
        protected bool DRC_SourceCompTypePresent(CyHobtoClockModel model, CyElabInfo info)
        {
            if (info != null && !string.IsNullOrEmpty(m_altClockInfo.SourceCompType))
            {
                CyFullDesign designData = info.Design;
                // Instance component names are split into name and version, and only the name is
                // compared. Any version of the source component therefore counts as present.
                List<CyInst> instances = CyResourceModel.GetAllInstancesOfComp(designData, (inst => { string name; CyVersion version; CyCompName.ParseCompName(inst.ComponentName, out name, out version); return m_altClockInfo.SourceCompType == name; }));
                if (instances.Count == 0)
                {
                    // Try to lookup the display name of the part in the device
                    string compName = m_altClockInfo.SourceCompType;
                    // Prefers the device block's display name in the message. If there is no block
                    // or its display name is empty, the raw SourceCompType is used.
                    CyPrimitiveBlockDef block = model.DeviceQuery.SelectedDevice.DeviceParams.GetBlock(compName);                    
                    if (block != null && !String.IsNullOrEmpty(block.DisplayName))
                    {
                        compName = block.DisplayName;
                    }
                   
                    model.AddClockLevelError(this,
                        String.Format(
                            cyp3fit.DWR_Error_AltClkSourceCompMissing,
                            compName,
                            m_altClockInfo.SourceName
                            )
                        );
                    // A required source component has no instance in the design.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clear any previous (global) wide resource solution.
        /// </summary>
        public override void ResetSolution()
        {
            // Clears only the frequency-error part of the solution.
            ClearSolution(CyClkSolutionParts.FreqError);
        }

        /// <summary>
        /// Nothing is searched for: the solution is just the current Divider and DesiredPeriod,
        /// with empty strings and no waveform.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            // Set solution values.
            base.SetSolution(
                string.Empty,
                string.Empty,
                Divider,
                DesiredPeriod,
                CyClockWaveform.None
                );
        }

        /// <summary>
        /// Used to update the accuracy based on the maximum temperature.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // No-op.
        }
        #endregion

        #region CyClockInfo I/O
        /// <summary>
        /// Used to set our options since our parameters are dynamic.
        /// </summary>
        internal void Configure(bool enabled, Dictionary<int,object> parameterValues, CyAccuracyData accuracyData)
        {
            // Set the 'Enabled' property
            Enabled = enabled;

            // Set the parameter values
            foreach (KeyValuePair<int, object> parameterPair in parameterValues)
            {
                // Every key in parameterValues must have a property, so a key for a HIDDEN or
                // DISPLAY parameter throws KeyNotFoundException. parameterValues must also contain
                // ParamIdxDivider, because the divider is read from it next.
                ICyClockInfoProperty prop = m_properties[parameterPair.Key];
                prop.TrySetValue(parameterPair.Value);
            }

            // Set the divider and frequency                     
            Divider = uint.Parse(parameterValues[this.m_altClockInfo.ParamIdxDivider].ToString());
            // The frequency entry is optional. If it is missing or does not parse,
            // DesiredFrequency stays as it was.
            if (parameterValues.Keys.Contains(m_altClockInfo.ParamIdxFrequency))
            {
                // Parse the raw frequency                    
                CyFrequency sourceFrequency;
                CyErr parseResult = CyFrequency.TryParse(parameterValues[this.m_altClockInfo.ParamIdxFrequency].ToString(), out sourceFrequency);
                if (parseResult.IsOk)
                {
                    // Now divide it to get to our actual expected output frequency
                    CyFrequency freq = new CyFrequency(sourceFrequency.FreqValue / Divider, sourceFrequency.Unit);
                    // The output frequency is the source frequency divided by Divider, in the same
                    // unit. For example, a source value of 48 with Divider 4 gives 12.
                    DesiredFrequency = freq;
                }
            }

            // Set the accuracy percentage data
            if (accuracyData != null)
            {
                // When accuracyData is null, the existing accuracy values and display unit are
                // kept.
                PlusAccuracyPercent = accuracyData.PlusAccuracyPercent;
                MinusAccuracyPercent = accuracyData.MinusAccuracyPercent;
                AccuracyUnit = accuracyData.DisplayUnit;
            }
        }

        /// <summary>
        /// Used to determine if a change occurred requiring a datasheet clock markup for this clock info.
        /// Data sheet setting for using true accuracy or absolute accuracy is the primary difference.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast throws InvalidCastException unless clk is also an alternate clock. result
            // means "equal so far".
            CyMxS40ClockInfoAltClk other = (CyMxS40ClockInfoAltClk)clk;

            bool result = Enabled == other.Enabled;

            if (result)
            {                
                // Compare parameters
                foreach (KeyValuePair<int, ICyClockInfoProperty> pair in m_properties)
                {
                    // Both clocks are assumed to have the same parameter keys, which holds when
                    // they were built from the same description.
                    ICyClockInfoProperty otherProp = other.m_properties[pair.Key];
                    result &= (pair.Value).ValuesEqual(otherProp);
                }
            }

            // Compare display unit
            if (result)
            {
                // The display unit is compared only when Enabled and every parameter already
                // match.
                result &= (AccuracyUnit == other.AccuracyUnit);
            }

            // result is true when everything matched, so this returns true only when something
            // differs.
            return !result;
        }

        /// <summary>
        /// Properties come out in this order: the parameter properties in dictionary enumeration
        /// order, then the accuracy display unit, then the base class properties.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {                
                // Return our properties first.
                foreach (ICyClockInfoProperty prop in m_properties.Values)
                {
                    yield return prop;
                }
                
                // Return the accuracy display unit
                yield return m_accuracyDisplayUnit;

                // Return the base class properties
                foreach (ICyClockInfoProperty prop in GetBaseConfigProperties())
                {
                    yield return prop;
                }
            }
        }
              

        /// <summary>
        /// Reads base.ConfigProperties from a separate method so that the base access stays outside
        /// the iterator block in ConfigProperties.
        /// </summary>
        private IEnumerable<ICyClockInfoProperty> GetBaseConfigProperties()
        {
            return base.ConfigProperties;
        }
        #endregion

        #region Data Access
        /// <summary>
        /// Exposes the shared description this clock was built from.
        /// </summary>
        public CyAltClockInfo AltClockInfo { get { return m_altClockInfo; } }
        

        /// <summary>
        /// Header file names from the description, for the function and the struct the generated
        /// code uses.
        /// </summary>
        public string ConfigFuncHeader { get { return m_altClockInfo.ConfigureFuncHeaderFile; } }
        public string ConfigStructHeader {get{return m_altClockInfo.ConfigureStructHeaderFile;}}

        /// <summary>
        /// With indent "\t", struct type T, struct name n, struct arguments a and b, and function F
        /// with argument x, the output lines are "\t{", "\t\tT n =", "\t\t{", "\t\t\ta,",
        /// "\t\t\tb", "\t\t};", "\t\tF(x);" and "\t}". When no struct type is set, only "\tF(x);"
        /// is written.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)", Justification = "Format is part of the definition.")]
        public string GetConfigCode(string indent)
        {
            string configIndnt = indent;
            StringBuilder sb = new StringBuilder();

            // Write out the struct init code only if the struct is defined ...
            if (!string.IsNullOrEmpty(m_altClockInfo.ConfigureStructType))
            {
                sb.Append(indent).AppendLine("{");

                // The function call is indented one tab deeper only when a struct block surrounds
                // it.
                configIndnt += "\t";

                sb.AppendFormat("{0}{1} {2} =", configIndnt, m_altClockInfo.ConfigureStructType, m_altClockInfo.ConfigureStructName).AppendLine();
                sb.Append(configIndnt).AppendLine("{");

                for (int i = 0; i < m_altClockInfo.ConfigStructParameters.Count; i++)
                {
                    sb.Append(configIndnt).Append("\t").Append(GetParameterValue(m_altClockInfo.ConfigStructParameters[i]));
                    // Every struct argument except the last is followed by a comma, as a C
                    // initializer list needs.
                    if (i < m_altClockInfo.ConfigStructParameters.Count - 1)
                    {
                        sb.AppendLine(",");
                    }
                    else
                    {
                        sb.AppendLine();
                    }
                }

                sb.Append(configIndnt).AppendLine("};");
            }
            //...  end struct init code

            sb.Append(configIndnt).Append(m_altClockInfo.ConfigureFuncName).Append("(");
            // Function arguments are joined with ", " and nothing comes before the first one.
            for (int i = 0; i < m_altClockInfo.ConfigFuncParameters.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }

                sb.Append(GetParameterValue(m_altClockInfo.ConfigFuncParameters[i]));
            }
            sb.AppendLine(");");

            // Write out the end of the struct init code only if the struct is defined ...
            if (!string.IsNullOrEmpty(m_altClockInfo.ConfigureStructType))
            {
                // Closes the brace block that was opened only when a struct type is set.
                sb.Append(indent).AppendLine("}");
            }
            //...  end struct init code

            return sb.ToString();
        }

        /// <summary>
        /// A literal argument returns its text unchanged. Any other argument formats its Expression
        /// with the referenced parameter's value in format mode. For example, the Expression "{0}u"
        /// with a RANGE value of 5 gives "5u".
        /// </summary>
        internal string GetParameterValue(CyAltClockInfo.CyArgument arg)
        {
            if (arg.IsValue)
            {
                return arg.Value;
            }
            else
            {
                return String.Format(arg.Expression, GetParameterValue((int)arg.Number, true));
            }
        }

        /// <summary>
        /// A parameter with a property returns its current value. HIDDEN and DISPLAY parameters
        /// have no property, so they return their default text. In format mode a CHOICE value
        /// becomes the matching option's name: with option ("A","1") and value "1" it returns "A".
        /// If no option matches, the raw value is returned.
        /// </summary>
        internal string GetParameterValue(int arg, bool format = false)
        {
            ICyClockInfoProperty prop;
            CyAltClockInfo.CyParameter paramInfo = m_altClockInfo.Parameters[arg];
            if (m_properties.TryGetValue(arg, out prop))
            {
                switch (paramInfo.ParameterType)
                {
                    case CyAltClockInfo.ParamType.CHOICE:
                        string choice = ((CyClockInfoStringProperty)prop).Value;
                        if (format)
                        {
                            foreach (Tuple<string, string> option in paramInfo.Options)
                            {
                                if (option.Item2 == choice)
                                {
                                    return option.Item1;
                                }
                            }
                        }
                        return choice;
                    case CyAltClockInfo.ParamType.OPTION:
                        // bool.ToString gives "True" or "False".
                        return ((CyClockInfoBoolProperty)prop).Value.ToString();
                    case CyAltClockInfo.ParamType.RANGE:
                        return ((CyClockInfoDecimalProperty)prop).Value.ToString();
                }
                // Returns empty for a property whose parameter type has no case above.
                return string.Empty;
            }
            else
            {
                return paramInfo.DefaultValueStr;
            }
        }

        /// <summary>
        /// The unit is stored as an int inside a config property, so it is saved and restored with
        /// the other ConfigProperties.
        /// </summary>
        internal CyUnit AccuracyUnit
        {
            get
            {
                return (CyUnit)m_accuracyDisplayUnit.Value;
            }
            set
            {
                m_accuracyDisplayUnit.Value = (int)value;
            }
        }
        #endregion

        /// <summary>
        /// Holds the immutable description of one alternate clock read from XML, shared by every
        /// clock instance built from it.
        /// </summary>
        internal class CyAltClockInfo
        {
            #region Enums
            /// <summary>
            /// Used as the dictionary key from Parse. The Clock element's name attribute is matched
            /// without regard to case.
            /// </summary>
            public enum AltClk
            {
                HF,
                LF
            }

            public enum ParamType
            {
                HIDDEN,             // Value is hard-coded. Not visible as a parameter but used in formulas
                DISPLAY,            // Displays a non-base value.
                OPTION,
                CHOICE,
                RANGE
            }
            #endregion

            #region Data Members
            public readonly string SourceName;
            public readonly string SourceCompType;
            public readonly string SourceResourceType;
            public readonly ReadOnlyCollection<CyParameter> Parameters;
            /// <summary>
            /// These four fields are indices into Parameters. They count only the Param* elements,
            /// in document order.
            /// </summary>
            public readonly int ParamIdxFrequency;
            public readonly int ParamIdxDivider;
            public readonly int ParamIdxAccuracyPlus;
            public readonly int ParamIdxAccuracyMinus;
            public readonly string ConfigureStructType;
            public readonly string ConfigureStructName;
            public readonly string ConfigureStructHeaderFile;
            public readonly ReadOnlyCollection<CyArgument> ConfigStructParameters;
            public readonly string ConfigureFuncName;
            public readonly string ConfigureFuncHeaderFile;
            public readonly ReadOnlyCollection<CyArgument> ConfigFuncParameters;
            #endregion

            #region constructor
            /// <summary>
            /// Constructor
            /// </summary>            
            private CyAltClockInfo(string sourceName, string sourceCompType, string sourceResourceType, IList<CyParameter> parameters,
                int frequencyParam, int dividerParam, int accuracyParamPlus, int accuracyParamMinus,
                string structType, string structName, string structHeader, IList<CyArgument> structParams,
                string configFunc, string configFuncHeader, IList<CyArgument> configFuncParams
                )
            {
                // The lists are wrapped as read-only views. Parse creates new lists for each
                // clock, so no two descriptions share them.
                SourceName = sourceName;
                SourceCompType = sourceCompType;
                SourceResourceType = sourceResourceType;
                Parameters = new ReadOnlyCollection<CyParameter>(parameters);
                ParamIdxFrequency = frequencyParam;
                ParamIdxDivider = dividerParam;
                ParamIdxAccuracyPlus = accuracyParamPlus;
                ParamIdxAccuracyMinus = accuracyParamMinus;
                ConfigureStructType = structType;
                ConfigureStructName = structName;
                ConfigureStructHeaderFile = structHeader;
                ConfigStructParameters = new ReadOnlyCollection<CyArgument>(structParams);
                ConfigureFuncName = configFunc;
                ConfigureFuncHeaderFile = configFuncHeader;
                ConfigFuncParameters = new ReadOnlyCollection<CyArgument>(configFuncParams);
            }
            #endregion

            #region Factory Methods
            /// <summary>
            /// Reads each element under /AlternateClocks/Clock into a description keyed by its name
            /// attribute. A duplicate name makes Dictionary.Add throw ArgumentException. A missing
            /// required attribute makes Attributes[...] return null, so reading its Value throws.
            /// </summary>
            public static Dictionary<AltClk, CyAltClockInfo> Parse(string file)
            {
                Dictionary<AltClk, CyAltClockInfo> altClocks = new Dictionary<AltClk, CyAltClockInfo>();
                using (Stream s = CyDcDeviceParams.OpenGarbeRiaFileStream(file))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver set, external resources referenced by the XML are not
                    // loaded.
                    doc.XmlResolver = null;
                    doc.Load(s);

                    foreach (XmlNode clockNode in doc.SelectNodes("/AlternateClocks/Clock"))
                    {
                        // Comments and other non-element nodes are skipped.
                        if (clockNode.NodeType == XmlNodeType.Element)
                        {
                            // Clock inputs
                            string structType = null;
                            string structName = null;
                            string structHeader = null;
                            string configFunc = null;
                            string configFuncHeader = null;
                            List<CyArgument> structArgs = new List<CyArgument>();
                            List<CyArgument> funcArgs = new List<CyArgument>();

                            // Only Param* elements add entries here. A parameter's index is
                            // therefore its position among those elements: for ParamHidden,
                            // ConfigStruct, ParamRange, the range parameter is index 1.
                            List<CyParameter> parameters = new List<CyParameter>();

                            foreach (XmlNode paramNode in clockNode.ChildNodes)
                            {
                                if (paramNode.NodeType == XmlNodeType.Element)
                                {
                                    if ("ParamHidden" == paramNode.Name)
                                    {
                                        parameters.Add(CyParameter.CreateHiddenParameter(paramNode.Attributes["value"].Value));
                                    }
                                    else if ("ParamDisplay" == paramNode.Name)
                                    {
                                        parameters.Add(CyParameter.CreateDisplayParameter(paramNode.Attributes["name"].Value, paramNode.Attributes["value"].Value));
                                    }
                                    else if ("ParamOption" == paramNode.Name)
                                    {
                                        parameters.Add(CyParameter.CreateOptionParameter(paramNode.Attributes["name"].Value, bool.Parse(paramNode.Attributes["default"].Value)));
                                    }
                                    else if ("ParamChoice" == paramNode.Name)
                                    {
                                        List<Tuple<string, string>> options = new List<Tuple<string, string>>();
                                        foreach (XmlNode optionNode in paramNode.ChildNodes)
                                        {
                                            if (optionNode.NodeType == XmlNodeType.Element)
                                            {
                                                // Each option stores its name as Item1 and its value
                                                // as Item2. CheckDRCs compares against the value;
                                                // formatted output uses the name.
                                                options.Add(Tuple.Create(optionNode.Attributes["name"].Value, optionNode.Attributes["value"].Value));
                                            }
                                        }

                                        parameters.Add(CyParameter.CreateChoiceParameter(paramNode.Attributes["name"].Value, paramNode.Attributes["default"].Value, options));
                                    }
                                    else if ("ParamRange" == paramNode.Name)
                                    {
                                        string defaultValue = paramNode.Attributes["default"].Value;
                                        string min = paramNode.Attributes["min"].Value;
                                        string max = paramNode.Attributes["max"].Value;
                                        // The default, min and max attributes must all parse as
                                        // decimals.
                                        parameters.Add(CyParameter.CreateRangeParameter(paramNode.Attributes["name"].Value, decimal.Parse(defaultValue), decimal.Parse(min), decimal.Parse(max)));
                                    }
                                    else if ("ConfigStruct" == paramNode.Name)
                                    {
                                        structName = paramNode.Attributes["name"].Value;
                                        structType = paramNode.Attributes["type"].Value;
                                        structHeader = paramNode.Attributes["headerFile"].Value;

                                        foreach (XmlNode param in paramNode.ChildNodes)
                                        {
                                            if (param.NodeType == XmlNodeType.Element)
                                            {
                                                // Parameter
                                                if (param.Attributes["paramNum"] != null)
                                                {
                                                    structArgs.Add(new CyArgument(uint.Parse(param.Attributes["paramNum"].Value), param.Attributes["formula"].Value));
                                                }
                                                else
                                                {
                                                    structArgs.Add(new CyArgument(param.Attributes["paramVal"].Value));
                                                }
                                            }
                                        }

                                    }
                                    else if ("ConfigFunc" == paramNode.Name)
                                    {
                                        configFunc = paramNode.Attributes["name"].Value;
                                        configFuncHeader = paramNode.Attributes["headerFile"].Value;

                                        foreach (XmlNode param in paramNode.ChildNodes)
                                        {
                                            if (param.NodeType == XmlNodeType.Element)
                                            {
                                                // Parameter
                                                if (param.Attributes["paramNum"] != null)
                                                {
                                                    funcArgs.Add(new CyArgument(uint.Parse(param.Attributes["paramNum"].Value), param.Attributes["formula"].Value));
                                                }
                                                else
                                                {
                                                    funcArgs.Add(new CyArgument(param.Attributes["paramVal"].Value));
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // The name is matched without regard to case, so "hf" maps to HF. Any
                            // name other than HF or LF makes Enum.Parse throw.
                            AltClk clkType = (AltClk)Enum.Parse(typeof(AltClk), clockNode.Attributes["name"].Value, true);
                            string sourceName = clockNode.Attributes["sourceName"].Value;
                            // Optional attributes become null when they are absent. A null
                            // SourceCompType turns off the source-component check.
                            string sourceCompType = clockNode.Attributes["sourceCompType"] != null ? clockNode.Attributes["sourceCompType"].Value : null;
                            string sourceResourceType = clockNode.Attributes["sourceResourceType"] != null ? clockNode.Attributes["sourceResourceType"].Value : null;
                            // These four index attributes are required and must parse as integers.
                            int frequencyIndex = int.Parse(clockNode.Attributes["frequencyParam"].Value);
                            int dividerIndex = int.Parse(clockNode.Attributes["dividerParam"].Value);
                            int accuracyPlusIndex = int.Parse(clockNode.Attributes["accuracyPlusParam"].Value);
                            int accuracyMinusIndex = int.Parse(clockNode.Attributes["accuracyMinusParam"].Value);

                            altClocks.Add(clkType,
                                new CyAltClockInfo(sourceName, sourceCompType, sourceResourceType, parameters,
                                frequencyIndex, dividerIndex, accuracyPlusIndex, accuracyMinusIndex,
                                structType, structName, structHeader, structArgs,
                                configFunc, configFuncHeader, funcArgs)
                                );
                        }
                    }
                }

                return altClocks;
            }
            #endregion

            #region CyParameter
            /// <summary>
            /// Describes a single parameter. Fields that do not apply to its type stay false, zero
            /// or null.
            /// </summary>
            public class CyParameter
            {
                #region Data Members
                public readonly ParamType ParameterType;
                public readonly string Name;
                public readonly bool DefaultValueBool;
                public readonly string DefaultValueStr;
                public readonly ReadOnlyCollection<Tuple<string, string>> Options;
                public readonly decimal DefaultValueRange;
                public readonly decimal MinValue;
                public readonly decimal MaxValue;
                #endregion

                #region Constructor
                private CyParameter(ParamType paramType, string name, bool defaultBool, string defaultStr, IList<Tuple<string, string>> options, decimal defaultRange, decimal min, decimal max)
                {
                    ParameterType = paramType;
                    Name = name;
                    DefaultValueBool = defaultBool;
                    DefaultValueStr = defaultStr;
                    // Only CHOICE parameters get an option list; all others have null here.
                    Options = (options != null) ? new ReadOnlyCollection<Tuple<string, string>>(options) : null;
                    DefaultValueRange = defaultRange;
                    MinValue = min;
                    MaxValue = max;
                }
                #endregion

                #region Factory Methods
                public static CyParameter CreateHiddenParameter(string value)
                {
                    // Hidden parameters have an empty name and keep their value as default text,
                    // which GetParameterValue returns.
                    return new CyParameter(ParamType.HIDDEN, String.Empty, false, value, null, (decimal)0, (decimal)0, (decimal)0);
                }

                public static CyParameter CreateDisplayParameter(string name, string value)
                {
                    return new CyParameter(ParamType.DISPLAY, name, false, value, null, (decimal)0, (decimal)0, (decimal)0);
                }

                public static CyParameter CreateOptionParameter(string name, bool defaultValue)
                {
                    // The default is also kept as text, "True" or "False", for code generation and
                    // CreateDefaults.
                    return new CyParameter(ParamType.OPTION, name, defaultValue, defaultValue.ToString(), null, (decimal)0, (decimal)0, (decimal)0);
                }

                public static CyParameter CreateChoiceParameter(string name, string defaultValue, IList<Tuple<string, string>> options)
                {
                    return new CyParameter(ParamType.CHOICE, name, false, defaultValue, options, (decimal)0, (decimal)0, (decimal)0);
                }

                public static CyParameter CreateRangeParameter(string name, decimal defaultValue, decimal min, decimal max)
                {
                    // DefaultValueBool is true only when the default is positive: 0 gives false
                    // and 2.5 gives true. The default is also stored as text, so CreateDefaults
                    // and the accuracy getters can parse it.
                    return new CyParameter(ParamType.RANGE, name, (defaultValue > 0m), defaultValue.ToString(), null, defaultValue, min, max);
                }
                #endregion
            }

            /// <summary>
            /// Holds either literal text or a parameter number with a format expression.
            /// </summary>
            internal class CyArgument
            {
                public readonly string Value;
                /// <summary>
                /// IsValue is true only when Value is neither null nor empty.
                /// </summary>
                public bool IsValue { get { return !String.IsNullOrEmpty(Value); } }

                public readonly uint Number;
                /// <summary>
                /// Stays empty for literal arguments, which never use it.
                /// </summary>
                public readonly string Expression = string.Empty;

                public CyArgument(string value)
                {
                    Value = value;
                }

                public CyArgument(uint number, string expr)
                {
                    Number = number;
                    Expression = expr;
                }
            }
            #endregion
        }
    }
}
