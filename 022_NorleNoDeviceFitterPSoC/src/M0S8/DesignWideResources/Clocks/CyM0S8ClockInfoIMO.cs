/*
 * Models the internal main oscillator of the M0S8 clock tree: its desired frequency, whether it is
 * enabled, and whether it is trimmed by the WCO, by USB or not at all. The frequency must be one
 * of the supplied valid MHz values, and each trim choice adds its own design rule checks against
 * the WCO, HFCLK and USB resources. Solving takes the desired period as the actual one.
 * UpdateCalculatedAccuracy then sets a symmetric accuracy from GetAccuracy, based on the trim
 * source, the frequency and the SRSS variant. As with the other clock infos, the editor works on a
 * clone, filled by Configure and compared by DidDWREditorChange.
 */
using System.Collections.Generic;
using System.Linq;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyM0S8ClockInfoIMO : CyHobtoClockInfo
    {
        public const string GUID = "A8C3204D-9BE8-4092-97CC-B0B247063044"; // {A8C3204D-9BE8-4092-97CC-B0B247063044}
        public const string GuidIMO = GUID; // the name the DPLL gives it
        internal const string NAME = "IMO";
        /// <summary>
        /// A boolean key that is read only when the trim_with key is absent from config.
        /// </summary>
        private const string CLK_KEY_TRIM_WCO = "trim_with_wco";
        private const string CLK_KEY_TRIM = "trim_with";

        private static CyClockInfoDefaults CreateDefaults(uint defaultFreqMhz)
        {
            return new CyClockInfoDefaults(NAME, NAME, 
                true,
                CyClockScope.CY_CLK_SCOPE_GLOBAL, 
                CyClockDeriveType.SYSTEM,
                0, defaultFreqMhz, 6, string.Empty, string.Empty, 0, 0, false);
        }

        /// <summary>
        /// Stored through m_trimmedWith under the trim_with key, with NONE as the default.
        /// </summary>
        internal enum TrimWith
        {
            NONE = 0,
            WCO = 1,
            USB = 2
        }

        private CyClockInfoEnumProperty<TrimWith> m_trimmedWith = new CyClockInfoEnumProperty<TrimWith>(CLK_KEY_TRIM, TrimWith.NONE);
        /// <summary>
        /// The allowed whole-MHz frequencies. DRC_LegalDesiredFreq checks membership in this list
        /// and builds its error message from it. The copy constructor shares the same vector
        /// instance.
        /// </summary>
        public readonly CyVector<int> ValidFrequenciesMhz;

        public CyM0S8ClockInfoIMO(uint defaultFreqMhz, bool isSRSSLite, bool isAvailableAsRoutedClock, CyVector<int> validFrequenciesMhz)
            : base(GUID, NAME, NAME, 0, 0, CreateDefaults(defaultFreqMhz))
        {
            IsSRSSLite = isSRSSLite;
            IsAvailableAsRoutedClock = isAvailableAsRoutedClock;
            ValidFrequenciesMhz = validFrequenciesMhz;
        }

        public CyM0S8ClockInfoIMO(uint defaultFreqMhz, bool isSRSSLite, bool isAvailableAsRoutedClock, CyVector<int> validFrequenciesMhz, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, CreateDefaults(defaultFreqMhz))
        {
            IsSRSSLite = isSRSSLite;
            IsAvailableAsRoutedClock = isAvailableAsRoutedClock;
            ValidFrequenciesMhz = validFrequenciesMhz;

            CyResourceEntry re;
            // When config has no trim_with entry but does have trim_with_wco, that boolean string
            // picks WCO or NONE. The method then returns, so the trim_with reader is skipped.
            // bool.Parse throws on any text other than true or false.
            if (config != null && !config.ContainsKey(CLK_KEY_TRIM) && config.TryGetValue(CLK_KEY_TRIM_WCO, out re))
            {
                TrimmedWith = bool.Parse(re.GetValueAs<string>()) ? TrimWith.WCO : TrimWith.NONE;
                return;
            }

            m_trimmedWith.InitValueFromStoredValue(config);
        }

        CyM0S8ClockInfoIMO(CyM0S8ClockInfoIMO src)
            : base(src)
        {
            IsSRSSLite = src.IsSRSSLite;
            IsAvailableAsRoutedClock = src.IsAvailableAsRoutedClock;
            ValidFrequenciesMhz = src.ValidFrequenciesMhz;
            // A new property object, so editing the clone's trim choice leaves the source
            // unchanged.
            m_trimmedWith = new CyClockInfoEnumProperty<TrimWith>(src.m_trimmedWith);
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return IsAvailableAsRoutedClock; }
        }

        public TrimWith TrimmedWith
        {
            get { return m_trimmedWith.Value; }
            protected set { m_trimmedWith.Value = value; }
        }

        public bool TrimWithWCO
        {
            get { return TrimmedWith == TrimWith.WCO; }
        }
        public bool TrimWithUSB
        {
            get { return TrimmedWith == TrimWith.USB; }
        }
    
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get { return new List<ICyClockInfoProperty>(base.ConfigProperties) { m_trimmedWith }; }
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // Checks run only when the clock is enabled. At most one trim branch applies, because
            // TrimmedWith holds a single value.
            if (Enabled)
            {
                DRC_LegalDesiredFreq(model);

                if (TrimWithWCO)
                {
                    DRC_WCOEnabledIfTrimmed(model);
                }

                if (TrimWithUSB)
                {
                    DRC_USBPresentIfTrimmed(model, info);
                    DRC_LegalDesiredFreqToTrimUSB(model);
                }
            }
        }

        private bool DRC_LegalDesiredFreq(CyHobtoClockModel model)
        {
            var desiredFreq = CyFrequency.PeriodToFreq(DesiredPeriod);
            // truncate because this should look like an int.
            var trunc = System.Math.Truncate(desiredFreq.GetFrequencyIn(CyFrequency.MHZ_UNIT) + 1.1920928955078125e-07);

            if (!ValidFrequenciesMhz.Contains((int)trunc))
            {
                string msg;
                // With more than five values, the message gives only the first and last entries as
                // a range; otherwise it lists every value.
                if (5 < ValidFrequenciesMhz.Count)
                {
                    msg = string.Format(cyp3fit.DRC_IMOIllegalFreq, ValidFrequenciesMhz[0], ValidFrequenciesMhz[ValidFrequenciesMhz.Count - 1]);
                }
                else
                {
                    var sb = new System.Text.StringBuilder(cyp3fit.DRC_IMOIllegalFreqValidValues);
                    foreach (var freq in ValidFrequenciesMhz)
                    {
                        sb.Append(freq).Append(" MHz, ");
                    }
                    // Replaces the comma of the final ", " with a period. For the values 24 and
                    // 48, the message is the prefix followed by "24 MHz, 48 MHz. ".
                    sb[sb.Length - 2] = '.';
                    msg = sb.ToString();
                }
                model.AddClockLevelError(this, msg);
                ClearSolution(CyClkSolutionParts.SOURCEDATA);
                return true;
            }

            return false;
        }

        protected bool DRC_WCOEnabledIfTrimmed(CyHobtoClockModel model)
        {
            // Both clocks are fetched by fixed IDs and cast to their WCO and HFCLK types.
            var wco = (CyM0S8ClockInfoWCO)model.GetClockInfo2QueryByID("238B4C77-851C-44d4-8040-C396F09E3440");
            var hfclk = (CyM0S8ClockInfoHFCLK)model.GetClockInfo2QueryByID("413DE2EF-D9F2-4233-A808-DFAF137FD877");
            // HFCLK's source is resolved to a clock ID. The IMO passes if it is either HFCLK's
            // direct source or that resolved source.
            var srcId = model.GetSourceClockId(hfclk.SrcClkID);
            // WCO trimming fails if no WCO clock is found, if it is disabled, or if it is internal
            // to the BLE block.
            if (wco == null || !wco.Enabled || wco.IsInternalToBleBlock)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_WcoTrimSourceIsDisabled);
                ClearSolution(CyClkSolutionParts.SOURCEDATA);
                return true;
            }
            else if ((hfclk.SrcClkID != Id) && (srcId != Id))
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_IMONotDirectHFCLKSourceForWCOTrim);
                ClearSolution(CyClkSolutionParts.SOURCEDATA);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The device check runs first. The search for a USB component in the design runs only when
        /// elaboration info is given.
        /// </summary>
        protected bool DRC_USBPresentIfTrimmed(CyHobtoClockModel model, CyElabInfo info)
        {
            if (!IsUSBSupported(model))
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_IMOTrimNoUSB);
                return true;
            }

            if (info != null)
            {
                // look through the design for a USBFS component
                var usbInstances = NorleNo.Device.FitLib.DesignWideResources.CyResourceModel.GetAllInstancesOfComp(
                    info.Design, 
                    inst => CySystemComponents.IsValidSystemComponent(inst.ComponentName, CySystemComponents.Set.USB)
                );
                // Reports an error when no instance in the design is a valid USB system component.
                if (usbInstances.Count() == 0)
                {
                    model.AddClockLevelError(this, cyp3fit.DWR_Error_IMOTrimNoUSBComp);
                    ClearSolution(CyClkSolutionParts.SOURCEDATA);
                    return true;
                }
            }

            return false;
        }

        private bool DRC_LegalDesiredFreqToTrimUSB(CyHobtoClockModel model)
        {
            var desiredFreq = CyFrequency.PeriodToFreq(DesiredPeriod);
            // truncate because this should look like an int.
            var trunc = System.Math.Truncate(desiredFreq.GetFrequencyIn(CyFrequency.MHZ_UNIT) + 1.1920928955078125e-07);

            // USB trimming accepts only 24 or 48 MHz, after the same offset-and-truncate step used
            // by DRC_LegalDesiredFreq.
            switch ((int)trunc)
            {
                case 24:
                case 48:
                    return false;
            }
            model.AddClockLevelError(this, cyp3fit.DWR_Error_ImoTrimUsbInvalidFreq);
            ClearSolution(CyClkSolutionParts.SOURCEDATA);
            return true;
        }

        /// <summary>
        /// Checks to see if the device supports USB and if the USB resource is not blocked off
        /// </summary>
        /// <param name="model">The IMO clock model</param>
        /// <returns>Returns true if USB is usable, false otherwise</returns>
        public static bool IsUSBSupported(CyHobtoClockModel model)
        {
            var device = model.DeviceQuery.SelectedDevice;
            var usbResource = device.GetResource(CyDevCatRsc.USB);

            // USB counts as usable only if the device has at least one m0s8usbdss block and the
            // USB resource at index 0 has not been removed.
            return device.IpBlocks.GetIPBlockInfo("m0s8usbdss").HwCount > 0 &&
                   !CyResourceMap.IsResourceRemoved(usbResource, 0);
        }

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.SOURCEDATA);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // The actual period equals the desired period; no divider or source is chosen.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.Rising);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // Works from the solved ActualPeriod and gives the plus and minus accuracy the same
            // value.
            var freq = CyFrequency.PeriodToFreq(ActualPeriod);
            double accuracy = GetAccuracy((CyM0S8ClockModel)model, freq, TrimmedWith);
            PlusAccuracyPercent = accuracy;
            MinusAccuracyPercent = accuracy;
        }

        /// <summary>
        /// Accuracy in percent, by case. With WCO trim it is 0.6 at 3 MHz, 0.4 at 5 MHz, 0.3 at 7
        /// or 9 MHz, and 0.2 otherwise. USB trim gives 0.25. Untrimmed SRSS-Lite gives 2 or 4 for
        /// listed frequencies and 10 for others. Every other case gives 2.
        /// </summary>
        public static double GetAccuracy(CyM0S8ClockModel model, CyFrequency freq, TrimWith trimmedWith)
        {
            double accuracy;

            if (TrimWith.WCO == trimmedWith)
            {
                var f = freq.GetFrequencyIn(CyFrequency.MHZ_UNIT);
                if (CyBasic.DoubleEquals(f, 3))
                {
                    accuracy = 0.6;
                }
                else if (CyBasic.DoubleEquals(f, 5))
                {
                    accuracy = 0.4;
                }
                else if (CyBasic.DoubleEquals(f, 7) || CyBasic.DoubleEquals(f, 9))
                {
                    accuracy = 0.3;
                }
                else
                {
                    accuracy = 0.2;
                }
            }
            else if (TrimWith.USB == trimmedWith)
            {
                accuracy = 0.25;
            }
            else if (model.IsSRSSLite)
            {
                // Adds 0.1 before the cast, so a value such as 23.9999 matches key 24 rather than
                // 23.
                uint uintFreq = (uint)(freq.FreqValue + 0.1);

                bool isValidFreq = model.DeviceQuery.SelectedDevice.DeviceParams.ImoFreqencies.ContainsKey(uintFreq);
                // A listed frequency gives 2 when the device is internally regulated and 4
                // otherwise; an unlisted frequency gives 10.
                accuracy = isValidFreq ? (model.IsInternallyRegulated ? 2 : 4) : 10;
            }
            else
            {
                accuracy = 2;
            }

            return accuracy;
        }

        public void Configure(CyFrequency freq, bool enabled, TrimWith trimmedWith)
        {
            // The frequency is normalized to Hz before conversion, so the resulting period does
            // not depend on freq's unit.
            DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(CyFrequency.HZ_UNIT), CyFrequency.HZ_UNIT);
            Enabled = enabled;
            TrimmedWith = trimmedWith;
        }

        /// <summary>
        /// Returns true if the period, the enabled flag or the trim source differs. The period is
        /// compared with DoubleEquals. The cast throws for any other clock type.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            var imo = (CyM0S8ClockInfoIMO)clk;
            bool ret = CyBasic.DoubleEquals(DesiredPeriod, imo.DesiredPeriod)
                && Enabled == imo.Enabled
                && TrimmedWith == imo.TrimmedWith;
            return !ret;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoIMO(this);
        }

        private readonly bool IsSRSSLite;
        /// <summary>
        /// Set in each constructor and returned by IsValidExistingLocalClkSrc.
        /// </summary>
        private readonly bool IsAvailableAsRoutedClock;
    }
}
