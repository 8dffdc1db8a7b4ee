/*
 * Models an external clock input for the MxS40 clock tree, whose period comes straight from the
 * entered frequency and whose pin is held as a port number and pin offset. An instance is built
 * from a default pad, from a stored configuration dictionary, or copied for the editor. Configure
 * pushes editor values in, and DidDWREditorChange compares two copies field by field. Enabled
 * clocks are checked for an allowed frequency range, which depends on whether the chosen pad is
 * HSIO, for a legal pin, and for power-mode limits.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoEXTCLK : CyMxS40ClockInfo
    {
        public const string GUID = "82BF9508-65AC-4E3C-A121-369F517EB9A1";
        public const string ID = GUID; // the name the model gives it
        internal const string NAME = "ExtClk";

        public const string CLK_KEY_PORT_NUMBER = "port_number";
        public const string CLK_KEY_PORT_OFFSET = "port_offset";
        public const string CLK_KEY_ACCURACY_DISP_UNIT = "accuracy_display_unit";

        /// <summary>
        /// Frequency limits, read by DRC_LegalDesiredFreq in CyFrequency.DEFAULT_UNIT; HSIO pads
        /// allow the higher maximum.
        /// </summary>
        private const uint MIN_FREQUENCY = 1;
        private const uint MAX_FREQUENCY_GPIO = 100;
        private const uint MAX_FREQUENCY_HSIO = 200;

        private const byte UNIT_HZ = 0;

        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(NAME, NAME, false, CyClockScope.DESIGN_WIDE, CyClockDeriveType.CAN_DERIVE,
                                           0, 24.0, CyFrequency.DEFAULT_UNIT, string.Empty, string.Empty, 0, 0, false);
        }

        public CyMxS40ClockInfoEXTCLK(CyPad defaultPad)
            : base(GUID, NAME, NAME, 0, 0, CreateDefaults())
        {
            Init(defaultPad);
        }

        /// <summary>
        /// Restores a clock from stored configuration. Init must run first because it creates the
        /// port properties that the following lines load values into; without it those fields would
        /// still be null.
        /// </summary>
        public CyMxS40ClockInfoEXTCLK(CyPad defaultPad, CyDictionary<String, CyResourceEntry> config)
            : base(GUID, config, CreateDefaults())
        {
            Init(defaultPad);

            m_portNumber.InitValueFromStoredValue(config);
            m_portOffset.InitValueFromStoredValue(config);
            m_accuracyDisplayUnit.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Copy used by the editor; each property object is rebuilt from the source, so the copy
        /// shares no property objects with it.
        /// </summary>
        private CyMxS40ClockInfoEXTCLK(CyMxS40ClockInfoEXTCLK src)
            : base(src)
        {
            m_portNumber = new CyClockInfoIntProperty(src.m_portNumber);
            m_portOffset = new CyClockInfoIntProperty(src.m_portOffset);
            m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
        }

        /// <summary>
        /// A null pad leaves port and offset at -1, and those values are then used for the pad
        /// lookup in DRC_LegalDesiredFreq and passed to the pin-assignment check.
        /// </summary>
        private void Init(CyPad defaultPad)
        {
            if (defaultPad != null)
            {
                m_portNumber = new CyClockInfoIntProperty(CLK_KEY_PORT_NUMBER, defaultPad.Port);
                m_portOffset = new CyClockInfoIntProperty(CLK_KEY_PORT_OFFSET, defaultPad.PortPin);
            }
            else
            {
                m_portNumber = new CyClockInfoIntProperty(CLK_KEY_PORT_NUMBER, -1);
                m_portOffset = new CyClockInfoIntProperty(CLK_KEY_PORT_OFFSET, -1);
            }
        }

        #region Properties

        private CyClockInfoIntProperty m_portNumber;
        public int PortNumber
        {
            get { return m_portNumber.Value; }
            set { m_portNumber.Value = value; }
        }

        private CyClockInfoIntProperty m_portOffset;
        public int PortOffset
        {
            get { return m_portOffset.Value; }
            set { m_portOffset.Value = value; }
        }
        #endregion

        #region DRCs

        /// <summary>
        /// Checks run only on enabled clocks, and all three run whatever the earlier ones found, so
        /// several errors can be reported together.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, NorleNo.Common.Db.GarreTec.CyElabInfo info)
        {
            if (Enabled)
            {
                DRC_LegalDesiredFreq(model);
                DRC_LegalPinAssignment(model);
                DRC_LegalDesiredFreqForPowerMode(model);
            }
        }

        private bool DRC_LegalDesiredFreq(CyHobtoClockModel model)
        {
            // If no pad is found for this port and offset, for example with the -1 defaults, the
            // GPIO limit applies.
            CyPad pad = model.DeviceQuery.SelectedDevice.PinPackage.GetPad(m_portNumber.Value,m_portOffset.Value);
            
            double maxFreq = pad != null && pad.IsHSIO ? MAX_FREQUENCY_HSIO : MAX_FREQUENCY_GPIO;

            // Limits are widened by 4%. With a GPIO pad the fastest allowed frequency is 100 + 4 =
            // 104, which gives the minimum period, and the slowest is 1 - 0.04 = 0.96, which gives
            // the maximum period, both in CyFrequency.DEFAULT_UNIT.
            double minPeriodDesired = CyFrequency.FreqToPeriod(maxFreq + (maxFreq * .04), (byte) CyFrequency.DEFAULT_UNIT);
            double maxPeriodDesired = CyFrequency.FreqToPeriod(MIN_FREQUENCY - (MIN_FREQUENCY * .04),
                                                               (byte) CyFrequency.DEFAULT_UNIT);
            // Range built from the desired period and both accuracy percentages; its MinPeriod and
            // MaxPeriod are compared against the widened limits.
            CyClkRange clockRange = new CyClkRange(DesiredPeriod, MinusAccuracyPercent, PlusAccuracyPercent);

            if (CyBasic.CompareDoubles(clockRange.MinPeriod, minPeriodDesired) < 0 ||
                CyBasic.CompareDoubles(clockRange.MaxPeriod, maxPeriodDesired) > 0)
            {
                model.AddClockLevelError(this, string.Format(cyp3fit.DRC_EXTCLKIllegalFreq, clockRange, MIN_FREQUENCY, maxFreq, 4.0));
                // Derived periods are cleared so that no solved period remains from an illegal
                // frequency.
                ClearSolution(CyClkSolutionParts.DERIVED_PERIODS);
                return true;
            }
            return false;
        }

        bool DRC_LegalPinAssignment(CyHobtoClockModel model)
        {
            return CyHobtoEXTCLK.DRC_LegalPinAssignment(model, this, PortNumber, PortOffset);
        }

        #endregion

        #region Methods

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.DERIVED_PERIODS);
        }

        /// <summary>
        /// The solved period is set straight to the desired period, with empty strings and 0 for
        /// the other solution arguments.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            SetSolution(String.Empty, String.Empty, 0, DesiredPeriod, CyClockWaveform.CYCLE_ONLY);
        }

        /// <summary>
        /// Left empty: the accuracy percentages stay as Configure or the base class set them,
        /// instead of being computed as the IMO does.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
        }

        /// <summary>
        /// Accuracy display unit, stored as an int and cast to CyUnit; it starts at 1 until a
        /// stored or configured value replaces it.
        /// </summary>
        private CyClockInfoIntProperty m_accuracyDisplayUnit = new CyClockInfoIntProperty(CLK_KEY_ACCURACY_DISP_UNIT, 1);
        public CyUnit AccuracyDisplayUnit
        {
            get { return (CyUnit) m_accuracyDisplayUnit.Value; }
            protected set { m_accuracyDisplayUnit.Value = (int) value; }
        }

        /// <summary>
        /// Applies all editor values in one call. The frequency is read in UNIT_HZ and converted to
        /// DesiredPeriod with that same unit.
        /// </summary>
        public void Configure(CyFrequency freq, int portNumber, int portOffset, CyAccuracyData accuracy, bool enabled)
        {
            DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(UNIT_HZ), UNIT_HZ);
            PortNumber = portNumber;
            PortOffset = portOffset;
            PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
            MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
            AccuracyDisplayUnit = accuracy.DisplayUnit;
            Enabled = enabled;
        }

        /// <summary>
        /// Returns true when any compared field differs, with doubles compared through
        /// CyBasic.DoubleEquals. The cast throws if clk is not an external clock.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
           CyMxS40ClockInfoEXTCLK other = (CyMxS40ClockInfoEXTCLK)(clk);
           bool retVal = (CyBasic.DoubleEquals(DesiredPeriod, other.DesiredPeriod) && 
                                    PortNumber == other.PortNumber &&
                                    PortOffset == other.PortOffset &&
                                    CyBasic.DoubleEquals(PlusAccuracyPercent, other.PlusAccuracyPercent) &&
                                    CyBasic.DoubleEquals(MinusAccuracyPercent, other.MinusAccuracyPercent) &&
                                    AccuracyDisplayUnit == other.AccuracyDisplayUnit &&
                                    Enabled == other.Enabled);
           return !retVal;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoEXTCLK(this);
        }
        #endregion

        #region Xml

        /// <summary>
        /// Configuration properties are the base class's list followed by port number, port offset
        /// and accuracy display unit.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                return (new List<ICyClockInfoProperty>(base.ConfigProperties)
                            {
                                m_portNumber,
                                m_portOffset,
                                m_accuracyDisplayUnit
                            });
            }
        }

        #endregion

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipExtClk;
        }
    }
}
