/*
 * Models a chip-scope source clock with a selectable oscillator (1, 33 or 100 kHz) and three
 * enable flags, each held in a property object that the base class reaches through
 * GetDerivedConfigProperties. Before stored configuration is loaded, FixupDWRDataBeforeLoading
 * fills in missing or unusable enable flags using the stored oscillator name. Solving turns the
 * selected oscillator into a fixed period with 50% duty, and UpdateCalculatedAccuracy gives
 * matching accuracy bounds. CheckDRCs reports at most one error per call, testing its rules in a
 * fixed order. CloneForEditor copies the settings into fresh property objects, and GetAPIParamDict
 * exports the oscillator's integer value.
 */
using System.Collections.Generic;
using System.Text;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    class CyClockInfoILO : CyP35ClockInfo
    {
        #region construction

        /// <summary>
        /// Identity passed to the base constructor on every construction path, alongside NAME and
        /// pvt_NAME; pvt_NAME also supplies both names in the defaults.
        /// </summary>
        public const string GUID = "315365C3-2E3E-4f04-84A2-BB564A173261";
        private const string NAME = "ILO";
        internal const string pvt_NAME = "ILO";

        /// <summary>
        /// Used only by the parameterless constructor; it matches the default that
        /// InstantiateConfigProperties gives the oscillator property.
        /// </summary>
        private const CyILOOscillator DEFAULT_OSCILLATOR = CyILOOscillator.ILO_1kHz;

        /// <summary>
        /// Keys for the four properties in the config map; FixupDWRDataBeforeLoading reads and
        /// writes these same keys, so the two must stay in step.
        /// </summary>
        private const string CLK_KEY_ILO_OSCILLATOR = "ilo_oscillator";
        private const string CLK_KEY_ILO_1K_ENABLED = "ilo_1k_enabled";
        private const string CLK_KEY_ILO_33K_ENABLED = "ilo_33k_enabled";
        private const string CLK_KEY_ILO_100K_ENABLED = "ilo_100k_enabled";
        
        private CyClockInfoEnumProperty<CyILOOscillator> m_oscillatorProp;
        private CyClockInfoBoolProperty m_1kEnabledProp;
        private CyClockInfoBoolProperty m_33kEnabledProp;
        private CyClockInfoBoolProperty m_100kEnabledProp;

        /// <summary>
        /// Returns the same four properties whichever value onlyPersistedProperties has.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield return m_oscillatorProp;
            yield return m_1kEnabledProp;
            yield return m_33kEnabledProp;
            yield return m_100kEnabledProp;
        }

        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            // Defaults use pvt_NAME for both name fields, chip scope, a SOURCE derive type and any
            // placement; the remaining numeric and string arguments are zero, false or empty.
            return new CyP35ClockInfoDefaults(pvt_NAME, pvt_NAME, true, CyClockScope.CHIP, CyClockDeriveType.SOURCE, 0U, 0, 0, string.Empty,
                string.Empty, 0, 0, false, false, CyClockPlacement.ANY_PLACEMENT);
        }

        public CyClockInfoILO(CyILOOscillator osc, bool enable1k, bool enable33k, bool enable100k)
            : base(GUID, NAME, pvt_NAME, CreateDefaults())
        {
            // The property objects must exist before the values are assigned below; otherwise the
            // fields are still null and the assignments throw.
            InstantiateConfigProperties();

            m_oscillatorProp.Value = osc;
            m_1kEnabledProp.Value = enable1k;
            m_33kEnabledProp.Value = enable33k;
            m_100kEnabledProp.Value = enable100k;
        }   
        /// <summary>
        /// Default is the 1 kHz oscillator with only the 1 kHz flag on, a combination that passes
        /// both DRC_33kHzRequires100kHz and DRC_RoutedOscillatorEnabled.
        /// </summary>
        public CyClockInfoILO()
            : this(DEFAULT_OSCILLATOR, true, false, false)
        {
        }   
        /// <summary>
        /// Used by CloneForEditor: new property objects are created and only their values are
        /// copied, so the clone never shares property instances with the source.
        /// </summary>
        private CyClockInfoILO(CyClockInfoILO src)
            : base(src)
        {
            InstantiateConfigProperties();

            m_oscillatorProp.Value = src.m_oscillatorProp.Value;
            m_1kEnabledProp.Value = src.m_1kEnabledProp.Value;
            m_33kEnabledProp.Value = src.m_33kEnabledProp.Value;
            m_100kEnabledProp.Value = src.m_100kEnabledProp.Value;
        }

        private void InstantiateConfigProperties()
        {
            m_oscillatorProp = new CyClockInfoEnumProperty<CyILOOscillator>(CLK_KEY_ILO_OSCILLATOR, CyILOOscillator.ILO_1kHz);
            m_1kEnabledProp = new CyClockInfoBoolProperty(CLK_KEY_ILO_1K_ENABLED, true);
            m_33kEnabledProp = new CyClockInfoBoolProperty(CLK_KEY_ILO_33K_ENABLED, false);
            m_100kEnabledProp = new CyClockInfoBoolProperty(CLK_KEY_ILO_100K_ENABLED, false);
        }

        /// <summary>
        /// Repair any holes and fixup any data in the config map for backwards compatibility.
        /// </summary>
        /// <param name="dwrVersion">The design wide resources version the data is from.</param>
        /// <param name="model">The model, set if available.</param>
        /// <param name="clockConfig">The config map.</param>
        protected override void FixupDWRDataBeforeLoading(CyClockInfoDWRVersion dwrVersion, CyP35ClockModel model, CyDictionary<string, CyResourceEntry> clockConfig)
        {
            CyResourceEntry oscEntry;
            // oscValue stays null when the oscillator key is absent, which makes both is33k and
            // is100k false.
            bool hasOscEntry = clockConfig.TryGetValue(CLK_KEY_ILO_OSCILLATOR, out oscEntry);
            string oscValue = hasOscEntry ? oscEntry.GetValueAs<string>() : null;

            // Start off assuming that we have all params that we need
            bool falseIfAllSettingsAreThere = !clockConfig.ContainsKey(CLK_KEY_ILO_1K_ENABLED);

            // Compares against the enum member name, so a stored "ILO_33kHz" makes is33k true.
            bool is33k = CyILOOscillator.ILO_33kHz.ToString() == oscValue;
            bool is100k = CyILOOscillator.ILO_100kHz.ToString() == oscValue;

            // The flag is already true when the 1k key is missing. When that key exists, a rewrite
            // is still forced if the oscillator is 33 or 100 kHz and the stored 100k flag does not
            // parse as true.
            if (!falseIfAllSettingsAreThere)
            {
                // special corner case where we had a bit of an issue where 100kHz was added.
                CyResourceEntry en100kEntry;
                if (hasOscEntry && clockConfig.TryGetValue(CLK_KEY_ILO_100K_ENABLED, out en100kEntry))
                {
                    bool settingHasValidValue;
                    // bool.TryParse ignores case and yields false on failure, so unparsable text
                    // is treated the same as a stored "False".
                    bool.TryParse(en100kEntry.GetValueAs<string>(), out settingHasValidValue);

                    if (is100k || is33k)
                    {
                        if (!settingHasValidValue)
                        {
                            falseIfAllSettingsAreThere = true;
                        }
                    }
                }
            }

            if (falseIfAllSettingsAreThere)
            {
                // only add what we found
                if (hasOscEntry)
                {
                    // Rewrites all three flags from the oscillator name: 1k is always True, 33k
                    // only for 33 kHz, and 100k for 33 or 100 kHz. Example: "ILO_33kHz" with no 1k
                    // key ends as True, True, True, which passes DRC_33kHzRequires100kHz;
                    // "ILO_1kHz" gives True, False, False. With no oscillator entry, nothing is
                    // added.
                    clockConfig[CLK_KEY_ILO_1K_ENABLED] = new CyResourceEntry(true.ToString());
                    clockConfig[CLK_KEY_ILO_33K_ENABLED] = new CyResourceEntry(is33k.ToString());
                    clockConfig[CLK_KEY_ILO_100K_ENABLED] = new CyResourceEntry((is33k | is100k).ToString());
                }
            }

            // The base fixup runs after the flags are repaired, so it sees the completed map.
            base.FixupDWRDataBeforeLoading(dwrVersion, model, clockConfig);
        }
        #endregion

        #region accessors

        public CyILOOscillator Oscillator
        {
            get { return m_oscillatorProp.Value; }
        }

        /// <summary>
        /// Returns true without reading m_1kEnabledProp; that flag is read only in the copy
        /// constructor and DRC_RoutedOscillatorEnabled.
        /// </summary>
        public bool Enabled_1kHz
        {
            get { return true; }
        }

        public bool Enabled_33kHz
        {
            get { return m_33kEnabledProp.Value; }
        }

        public bool Enabled_100kHz
        {
            get { return m_100kEnabledProp.Value; }
        }

        public override bool CanBeDisabled
        {
            get { return true; }
        }

        public override bool CanBeDrivenBySourceOnlyClocks
        {
            get { return false; }
        }

        public override bool CanConfigurePlacement
        {
            get { return false; }
        }

        public override bool IsValidDesignWideReferenceSelection()
        {
            return true;
        }

        public override bool IsValidNewLocalReferenceSelection()
        {
            return true;
        }

        public override bool IsValidExistingLocalReferenceSelection()
        {
            return true;
        }

        public override bool IsToleranceUsed
        {
            get { return false; }
        }

        /// <summary>
        /// Bounds by oscillator: 1 kHz gives -50%/+100%, 33 and 100 kHz give -55%/+100%, and any
        /// other enum value sets both to zero.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            CyILOOscillator oscillator = Oscillator;

            switch (oscillator)
            {
                case CyILOOscillator.ILO_1kHz:
                    MinusAccuracyPercent = 50;
                    PlusAccuracyPercent = 100; 
                    break;

                case CyILOOscillator.ILO_100kHz:
                case CyILOOscillator.ILO_33kHz:
                      MinusAccuracyPercent = 55;
                      PlusAccuracyPercent = 100;
                    break;

                default:
                    MinusAccuracyPercent = PlusAccuracyPercent = 0;
                    break;
            }
        }

        #endregion

        

        #region solving

        public override void ResetSolution()
        {
            ClearSolution(true, AllSolutionParts);
        }

        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // Each case stores a period derived from the nominal frequency (1, 100 or 33), with
            // 50% duty and empty or zero values for the other arguments. An oscillator value
            // outside these three cases sets no solution.
            switch (Oscillator)
            {
                case CyILOOscillator.ILO_1kHz:
                    SetSolution(string.Empty, string.Empty, 0U, CyFrequency.FreqToPeriod(1, 3), CyClockWaveform.DUTY_50PERCENT);
                    break;

                case CyILOOscillator.ILO_100kHz:
                    SetSolution(string.Empty, string.Empty, 0U, CyFrequency.FreqToPeriod(100, 3), CyClockWaveform.DUTY_50PERCENT);
                    break;

                case CyILOOscillator.ILO_33kHz:
                    SetSolution(string.Empty, string.Empty, 0U, CyFrequency.FreqToPeriod(33, 3), CyClockWaveform.DUTY_50PERCENT);
                    break;
            }
        }

        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // Solving version 2 reuses version 1 unchanged, so both give the same period.
            PerformSolve_v1(model, sortedClocks);
        }

        #endregion


        #region clock Architectural rules checks

        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            // Checks stop at the first rule that reports an error. The 33k/100k rule and the
            // routed-oscillator rule run only if the device-speed and auto-start checks pass.
            if (Enabled)
            {
                if (DRC_NotFasterThanDevice(model))
                {
                    return;
                }

                if (DRC_IsAutoStartedSrcAutoStarted(model))
                {
                    return;
                }

                if (DRC_33kHzRequires100kHz())
                {
                    return;
                }
                
                if (DRC_RoutedOscillatorEnabled())
                {
                    return;
                }
            }
            else
            {
                // When this clock is disabled, the only check is that the clock fetched by fixed
                // id in DRC_32KHZ_Enabled is enabled.
                DRC_32KHZ_Enabled(model);
            }
        }

        #endregion


        public override CyClockInfo CloneForEditor()
        {
            // Goes through the private copy constructor, so edits to the clone's properties do not
            // reach this instance's property objects.
            CyClockInfoILO iLO = new CyClockInfoILO(this);
            return iLO;
        }

        protected override void DebuggerDisplay(StringBuilder sb)
        {
            sb.Append(" Oscillator=");
            sb.Append(Oscillator.ToString());

        }

        public override Dictionary<string, string> GetAPIParamDict(ICyClockModel model)
        {
            Dictionary<string, string> dict = base.GetAPIParamDict(model);

            // Exports the enum's underlying integer rather than its name. Dictionary.Add throws
            // ArgumentException if the base dictionary already holds this key.
            dict.Add("ILO_OSCILLATOR_VALUE", ((int)Oscillator).ToString());
            
            return dict;
        }

        protected bool DRC_32KHZ_Enabled(CyP35ClockModel model)
        {
            // Looks up another clock by a fixed id; if that clock is disabled, a configuration
            // error is set on this clock and true is returned.
            CyP35ClockInfo clock = model.pvt_GetClockById("EC9D9168-D68F-4573-AC21-F93D3BF005CD");
            if (!clock.Enabled)
            {
                SetError(cyp3fit.DWR_Error_IloAndXtal32Disabled, CyClockInfo.CyClkSolutionParts.Configuration);
                return true;
            }
            return false;
        }

        protected bool DRC_33kHzRequires100kHz()
        {
            // Having 33k on with 100k off is an error against the synthesized part.
            // FixupDWRDataBeforeLoading never writes 33k True without also writing 100k True.
            if (m_33kEnabledProp.Value && !m_100kEnabledProp.Value)
            {
                SetError(cyp3fit.DWR_Error_Ilo33kHzRequires100kHz, CyClockInfo.CyClkSolutionParts.Synthesized);
                return true;
            }
            return false;
        }

        protected bool DRC_RoutedOscillatorEnabled()
        {
            // An empty string means no error. A case fills in a display label only when the
            // selected oscillator's own flag is off, and that label is formatted into the message.
            // Example: the 100 kHz oscillator with the 100k flag false yields "100 kHz".
            string oscillator = string.Empty;
            
            switch (Oscillator)
            {
                case CyILOOscillator.ILO_1kHz:
                    if (!m_1kEnabledProp.Value)
                    {
                        oscillator = "1 kHz";
                    }
                    break;

                case CyILOOscillator.ILO_33kHz:
                    if (!m_33kEnabledProp.Value)
                    {
                        oscillator = "33 kHz";
                    }
                    break;

                case CyILOOscillator.ILO_100kHz:
                    if (!m_100kEnabledProp.Value)
                    {
                        oscillator = "100 kHz";
                    }
                    break;
            }

            if (!string.IsNullOrEmpty(oscillator))
            {
                SetError(string.Format(cyp3fit.DWR_Error_IloRoutedOscillatorNotEnabled, oscillator), CyClockInfo.CyClkSolutionParts.Synthesized);
                return true;
            }
            return false;
        }
    }
}
