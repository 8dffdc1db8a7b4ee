/*
 * Models a system clock whose frequency comes either from a fixed internal oscillator setting or,
 * when the setting is NOT_USED, from a separate reference clock, with an optional doubler that
 * halves the resulting period. The oscillator setting and the doubler flag live in two config
 * properties. Every constructor creates them through InstantiateConfigProperties, and
 * GetDerivedConfigProperties hands them to the base class. PerformSolve_v1 turns the settings into
 * a period and a solution, UpdateCalculatedAccuracy applies a per-setting accuracy table, and
 * CheckDRCs then validates the reference choice and the doubler range. TrimRegister and
 * GetAPIParamDict export the same settings as a trim name and as API parameters.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoIMO : CyP35ClockInfo
    {
        #region Constants
        /// <summary>
        /// Identifier that other clocks store as their source ID; CalcPlusAccuracyPercent and the
        /// PLL compare against it to tell that this clock drives them.
        /// </summary>
        public const string GUID = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
        private const string NAME = "IMO";             // not localized internal reference name
        internal const string pvt_NAME = "IMO";

        // clock defaults
        private const CyIMOOscillator DEFAULT_OSCILLATOR = CyIMOOscillator.IMO_3MHZ;
        /// <summary>
        /// Used by the parameterless constructor and as the initial values of the properties built
        /// in InstantiateConfigProperties.
        /// </summary>
        private const bool DEFAULT_DOUBLER               = false;

        // clock properties
        private const string CLK_KEY_IMO_DOUBLER        = "imo_doubler";
        /// <summary>
        /// Keys under which the two settings are read from and stored into the clock configuration
        /// dictionary.
        /// </summary>
        private const string CLK_KEY_IMO_OSCILLATOR     = "imo_oscillator";
        #endregion

        #region Fields
        /// <summary>
        /// The selected oscillator; NOT_USED means the frequency is taken from the reference clock
        /// instead.
        /// </summary>
        private CyClockInfoEnumProperty<CyIMOOscillator>    m_oscillatorProp;
        /// <summary>
        /// When true, the solved period is halved and CheckDRCs raises a warning.
        /// </summary>
        private CyClockInfoBoolProperty m_useDoublerProp;
        #endregion

        #region Protected Methods
        /// <summary>
        /// Rewrites old stored data before the base class loads it. Only version v0 data on a PSoC5
        /// device is touched: there a stored IMO_72MHZ is replaced by IMO_74MHZ in clockConfig. All
        /// other versions and devices pass straight to the base implementation.
        /// </summary>
        protected override void FixupDWRDataBeforeLoading(CyClockInfoDWRVersion dwrVersion, CyP35ClockModel model, CyDictionary<string, CyResourceEntry> clockConfig)
        {
            switch (dwrVersion)
            {
                case CyClockInfoDWRVersion.v0:
                    {
                        ICyDcDevice d = model.DeviceQuery.SelectedDevice;
                        if (d != null && d.IsPSoC5)
                        {
                            // reset IMO 72 MHz to 74 MHz
                            CyClockInfoEnumProperty<CyIMOOscillator> prop = new CyClockInfoEnumProperty<CyIMOOscillator>(CLK_KEY_IMO_OSCILLATOR, CyIMOOscillator.NOT_USED);
                            // A throwaway property with NOT_USED as its default reads the stored
                            // value, so the member properties are not altered here; the value is
                            // written back only when it changes.
                            prop.InitValueFromStoredValue(clockConfig);
                            if (prop.Value == CyIMOOscillator.IMO_72MHZ)
                            {
                                prop.Value = CyIMOOscillator.IMO_74MHZ;
                                prop.StoreValue(clockConfig);
                            }
                        }
                    }
                    break;
            }

            // Runs after the fixup so the base class sees the rewritten value.
            base.FixupDWRDataBeforeLoading(dwrVersion, model, clockConfig);
        }

        /// <summary>
        /// Yields both properties whatever onlyPersistedProperties is.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            yield return m_oscillatorProp;
            yield return m_useDoublerProp;
        }
        #endregion

        #region Constructors
        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            // Unlike the PLL defaults, the frequency, unit and source entries here are zero or
            // empty, so the frequency comes only from the oscillator setting or the chosen
            // reference.
            return new CyP35ClockInfoDefaults(pvt_NAME, pvt_NAME, true, CyClockScope.SYSTEM_CLOCK, CyClockDeriveType.Derived,
                                              0, 0, 0, String.Empty, String.Empty, 0.0, 0.0, true, false,
                                              CyClockPlacement.Interconnect);
        }

        /// <summary>
        /// Defaults to IMO_3MHZ without the doubler and with no reference clock.
        /// </summary>
        public CyClockInfoIMO()
            : this(DEFAULT_OSCILLATOR, DEFAULT_DOUBLER)
        {
        }

        public CyClockInfoIMO(CyIMOOscillator osc, bool useDoubler)
            : this(String.Empty, String.Empty, osc, useDoubler)
        {
        }

        /// <summary>
        /// Builds a reference-driven instance: the oscillator is NOT_USED, so PerformSolve_v1 takes
        /// the frequency from the clock named by srcClkId.
        /// </summary>
        public CyClockInfoIMO(string srcClkId, string lastKnownSrcClkName, bool useDoubler)
            : this(srcClkId, lastKnownSrcClkName, CyIMOOscillator.NOT_USED, useDoubler)
        {
        }

        private CyClockInfoIMO(string srcClkId, string lastKnownSrcClkName, CyIMOOscillator osc, bool useDoubler)
            : base(GUID, pvt_NAME, pvt_NAME, CreateDefaults())
        {
            // Must run before the assignments below, which would otherwise hit null property
            // fields.
            InstantiateConfigProperties();

            m_srcClkID.Value = srcClkId;
            m_srcClkName.Value = lastKnownSrcClkName;
            m_oscillatorProp.Value = osc;
            m_useDoublerProp.Value = useDoubler;
        }

        /// <summary>
        /// Clone constructor: the base copies its own state, then new property objects are created
        /// and only their values copied, so the clone and the source never share property
        /// instances.
        /// </summary>
        public CyClockInfoIMO(CyClockInfoIMO src)
            : base(src)
        {
            // clone local members
            InstantiateConfigProperties();

            m_oscillatorProp.Value = src.m_oscillatorProp.Value;
            m_useDoublerProp.Value = src.m_useDoublerProp.Value;
        }

        private void InstantiateConfigProperties()
        {
            m_oscillatorProp = new CyClockInfoEnumProperty<CyIMOOscillator>(CLK_KEY_IMO_OSCILLATOR, DEFAULT_OSCILLATOR);
            m_useDoublerProp = new CyClockInfoBoolProperty(CLK_KEY_IMO_DOUBLER, DEFAULT_DOUBLER);
        }
        #endregion

        #region Properties
        public bool UseDoubler
        {
            get 
            {
                return m_useDoublerProp.Value;
            }
        }

        public CyIMOOscillator Oscillator
        {
            get
            {
                return m_oscillatorProp.Value;
            }
        }

        public override bool CanBeDisabled
        {
            get 
            {
                return false;
            }
        }

        public override bool CanBeDrivenBySourceOnlyClocks
        {
            get
            {
                return false;
            }
        }

        public override bool CanConfigurePlacement
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region Methods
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
            return false;
        }

        /// <summary>
        /// Maps the oscillator setting to a trim name. IMO_24MHZ gives "IMO_USB" when
        /// usbEnabledAt24Mhz is true and "IMO_24MHZ" otherwise, and IMO_72MHZ and IMO_74MHZ share
        /// one name. NOT_USED or any unlisted value returns null, which callers must handle.
        /// </summary>
        public string TrimRegister(bool usbEnabledAt24Mhz)
        {
            string trim = null;
            switch (this.Oscillator)
            {
                case CyIMOOscillator.IMO_3MHZ:   trim = "IMO_3MHZ";     break;
                case CyIMOOscillator.IMO_6MHZ:   trim = "IMO_6MHZ";     break;
                case CyIMOOscillator.IMO_12MHZ:  trim = "IMO_12MHZ";    break;
                case CyIMOOscillator.IMO_24MHZ:
                    if (usbEnabledAt24Mhz)
                        trim = "IMO_USB";
                    else
                        trim = "IMO_24MHZ";
                    break;
                case CyIMOOscillator.IMO_48MHZ:  trim = "IMO_TR1";     break;
                case CyIMOOscillator.IMO_62MHZ:  trim = "IMO_67MHZ";    break; 
                case CyIMOOscillator.IMO_72MHZ:
                case CyIMOOscillator.IMO_74MHZ:  trim = "IMO_80MHZ";    break; 
                case CyIMOOscillator.IMO_92MHZ:  trim = "IMO_92MHZ";    break;
                default:
                    trim = null;        break;
            }
            return (trim);
        }

        /// <summary>
        /// True only when the current setting compares greater than startSpeed; the comparison uses
        /// the enum's underlying values, so it follows the declaration order of CyIMOOscillator.
        /// </summary>
        public bool TrimBeforeChange(CyIMOOscillator startSpeed)
        {

            return((Oscillator > startSpeed) ? true : false);
        }

        public override bool IsToleranceUsed
        {
            get 
            { 
                // can't configure accuracy/tolerance
                return false; 
            }
        }

        /// <summary>
        /// Returns the plus-side accuracy in percent for osc on the selected device. With no device
        /// selected, for NOT_USED, or for an unlisted value it returns 0. Three settings depend on
        /// the device or on another clock.
        /// </summary>
        public double CalcPlusAccuracyPercent(CyP35ClockModel model, CyIMOOscillator osc)
        {
            double plusAccPercent = 0d;

            ICyDcDevice d = model.DeviceQuery.SelectedDevice;
            if (d != null)
            {
                switch (osc)
                {
                    case CyIMOOscillator.NOT_USED:
                        // ok
                        break;
                    case CyIMOOscillator.IMO_3MHZ:
                        // The 3 MHz figure is 2% for the CY8C32 and CY8C34 marketing series and 1%
                        // for every other series.
                        if (d.MarketingSeries.Name == "CY8C32" ||
                            d.MarketingSeries.Name == "CY8C34")
                            plusAccPercent = 2.0;
                        else
                            plusAccPercent = 1.0;
                        break;
                    case CyIMOOscillator.IMO_6MHZ:
                        plusAccPercent = 2.0;
                        break;
                    case CyIMOOscillator.IMO_12MHZ:
                        plusAccPercent = 3.0;
                        break;
                    case CyIMOOscillator.IMO_24MHZ:
                        // Looks up the clock stored under this fixed ID. 24 MHz gets 0.25% only
                        // while that clock exists, is enabled and has this IMO as its source;
                        // otherwise it gets 4%.
                        CyP35ClockInfo usbClk = model.pvt_GetClockById("96816ED8-BCFA-4aad-B6AF-0E41C02E8C31");
                        if (usbClk != null && usbClk.Enabled && usbClk.SrcClkID == GUID)
                            plusAccPercent = 0.25;
                        else
                            plusAccPercent = 4.0;
                        break;
                    case CyIMOOscillator.IMO_48MHZ:
                        plusAccPercent = 5.0;
                        break;
                    case CyIMOOscillator.IMO_62MHZ:
                        plusAccPercent = 7.0;
                        break;
                    case CyIMOOscillator.IMO_72MHZ:
                        // The 72 and 74 MHz settings carry a nonzero figure only on PSoC5 devices.
                        if (d.IsPSoC5)
                            plusAccPercent = 10.0;
                        else
                            plusAccPercent = 0.0;
                        break;
                    case CyIMOOscillator.IMO_74MHZ:
                        if (d.IsPSoC5)
                            plusAccPercent = 7.0;
                        else
                            plusAccPercent = 0.0;
                        break;
                    case CyIMOOscillator.IMO_92MHZ:
                        plusAccPercent = 0.0;
                        break;
                }
            }

            return plusAccPercent;
        }

        /// <summary>
        /// Without a selected device the accuracy is left untouched. A reference-driven IMO copies
        /// its accuracy from the reference; otherwise the table value is applied to both sides,
        /// e.g. IMO_12MHZ yields plus and minus 3%.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model)
        {
            ICyDcDevice d = model.DeviceQuery.SelectedDevice;
            if (d == null)
                return;

            if (CyIMOOscillator.NOT_USED == Oscillator)
                CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
            else
            {
                PlusAccuracyPercent = CalcPlusAccuracyPercent(model, Oscillator);
                MinusAccuracyPercent = PlusAccuracyPercent;
            }
        }

        public override void ResetSolution()
        {
            // Only base solution state is cleared; the oscillator and doubler settings are kept.
            ClearSolution(true, CyClkSolutionParts.All);
        }

        /// <summary>
        /// Converts the setting to a frequency and unit (MHz for fixed settings), then to a period.
        /// freq stays 0 and no solution is set when the reference is missing, disabled, in error or
        /// has no period, or when the setting is unlisted. A missing reference and an unlisted
        /// setting also record an error on the Reference part.
        /// </summary>
        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            double freq = 0.0;
            byte unit = CyFrequency.MHZ;

            switch (Oscillator)
            {
                case CyIMOOscillator.IMO_3MHZ:  freq = 3.0;     break;
                case CyIMOOscillator.IMO_6MHZ:  freq = 6.0;     break;
                case CyIMOOscillator.IMO_12MHZ: freq = 12.0;    break;
                case CyIMOOscillator.IMO_24MHZ: freq = 24.0;    break;
                case CyIMOOscillator.IMO_48MHZ: freq = 48.0;    break;
                case CyIMOOscillator.IMO_62MHZ: freq = 62.6;    break;
                case CyIMOOscillator.IMO_72MHZ: freq = 72.0;    break;
                case CyIMOOscillator.IMO_74MHZ: freq = 74.7;    break;
                case CyIMOOscillator.IMO_92MHZ: freq = 92.0;    break;
                case CyIMOOscillator.NOT_USED:
                    {
                        // Reference path: frequency and unit come from the reference's actual
                        // period, so the unit need not be MHz.
                        CyP35ClockInfo src = model.pvt_GetClockById(SrcClkID);
                        if (src != null)
                        {
                            if (src.Enabled && src.Error.IsOk && (src.ActualPeriod != 0.0))
                                CyFrequency.PeriodToFreq(src.ActualPeriod, out freq, out unit);
                        }
                        else
                            SetError(String.Format(cyfitlib.DWR_Error_ReferenceNotFound, SrcClkName, this.DisplayName), CyClkSolutionParts.Reference);
                    }
                    break;

                default:
                    SetError(cyp3fit.DWR_Error_BadConfiguration, CyClkSolutionParts.Reference);
                    break;
            }

            if (freq != 0.0)
            {
                double period = CyFrequency.FreqToPeriod(freq, unit);
                // The doubler halves the period, doubling the frequency: a 24 MHz setting with the
                // doubler yields the period of 48 MHz.
                if (UseDoubler)
                    period /= 2.0;

                // DesiredPeriod is overwritten with the computed period, so the stored solution
                // matches it exactly.
                DesiredPeriod = period;
                SetSolution(SrcClkID, SrcClkName, 0, period, CyClockWaveform.Unspecified);
            }
        }

        /// <summary>
        /// Both solver versions share the same logic.
        /// </summary>
        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v1(model, sortedClocks);
        }

        /// <summary>
        /// Runs checks in a fixed order and stops at the first DRC that returns true. The doubler
        /// warning comes first, so it appears even when the clock is off or a later check fails.
        /// Reference checks run only for NOT_USED, the one case that uses a reference.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            // Warnings to check for
            DRC_IMODoublerUsed();

            // no further checks if this clock is off
            if (DRC_Enabled(model))                 return;

            if (Oscillator == CyIMOOscillator.NOT_USED)
            {
                // check reference issues
                if (DRC_ReferenceExists(model))     return;
                if (DRC_ReferenceEnabled(model))    return;
                if (DRC_ReferenceHasError(model))   return;
                // The last reference check limits the source to two fixed clock IDs.
                if (DRC_IMOReferenceIsLegal())      return;
            }

            // IMO Specific DRCs
            if (DRC_IMODoublerInRange())            return;

            // Standard DRCs
            if (DRC_NotFasterThanDevice(model))     return;
            if (DRC_IsAutoStartedSrcAutoStarted(model))
                return;
        }

        public override CyClockInfo CloneForEditor()
        {
            // Uses the clone constructor so editor changes don't touch this instance's property
            // objects.
            CyClockInfoIMO cloned = new CyClockInfoIMO(this);
            return cloned;
        }

        protected override void DebuggerDisplay(StringBuilder sb)
        {
            sb.Append(" Oscillator="); sb.Append(this.Oscillator.ToString());
            sb.Append(" UseDoubler="); sb.Append(this.UseDoubler.ToString());
        }

        /// <summary>
        /// Adds IMO parameters on top of the base set. They are the doubler and oscillator-use
        /// flags as "1" or "0", the raw integer value of the oscillator enum, and a flag set when
        /// the source is one specific clock ID. Dictionary.Add throws if the base dictionary
        /// already holds any of these keys.
        /// </summary>
        public override Dictionary<string, string> GetAPIParamDict(ICyClockModel model)
        {
            Dictionary<string, string> dict = base.GetAPIParamDict(model);
            dict.Add("IMO_USE_DOUBLER", UseDoubler ? "1" : "0");
            dict.Add("IMO_USE_OSCILLATOR", (Oscillator != CyIMOOscillator.NOT_USED) ? "1" : "0");
            dict.Add("IMO_OSCILLATOR_VALUE", ((int)Oscillator).ToString());
            dict.Add("IMO_IMO2X_SRC", SrcClkID == "46B167E3-1786-4598-8688-AACCF18668D4" ? "1" : "0");

            return dict;
        }
        #endregion

        #region DRC Methods
        /// <summary>
        /// Applies only to reference-driven setups: the reference must be one of two fixed clock
        /// IDs. Otherwise a Reference error is set and true is returned to stop further checks.
        /// </summary>
        private bool DRC_IMOReferenceIsLegal()
        {
            if (Oscillator == CyIMOOscillator.NOT_USED)
            { 
                if (this.SrcClkID != "1F7CF08C-1B36-4851-9441-035049A4211B" &&
                    this.SrcClkID != "46B167E3-1786-4598-8688-AACCF18668D4")
                {
                    SetError(cyp3fit.DWR_Error_ReferenceIllegal, CyClkSolutionParts.Reference);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With the doubler on, ActualPeriod must lie between the periods of 48 MHz and 12 MHz
        /// inclusive. A clock at 96 MHz has a period shorter than the 48 MHz bound and fails.
        /// Without the doubler the check always passes.
        /// </summary>
        private bool DRC_IMODoublerInRange()
        {
            double minDoubPeriod = CyFrequency.FreqToPeriod(48, CyFrequency.MHZ);
            double maxDoubPeriod = CyFrequency.FreqToPeriod(12, CyFrequency.MHZ);

            if (UseDoubler == true)
            {
                if ((this.ActualPeriod > maxDoubPeriod) || (this.ActualPeriod < minDoubPeriod))
                {
                    SetError(cyp3fit.DWR_Error_IMODoublerFreqRange, CyClkSolutionParts.Reference);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the doubler is on, but CheckDRCs ignores the result, so this warning
        /// never stops other checks.
        /// </summary>
        private bool DRC_IMODoublerUsed()
        {
            if (UseDoubler == true)
            {
                SetWarning(cyp3fit.DWR_Warning_IMODoublerUsed);
                return true;
            }
            return false;
        }
        #endregion
    }
}
