/*
 * Models the FRCK design-wide clock, whose default is 24 MHz from the IMO, plus the port and pin
 * it is routed to and the unit used to display its accuracy. The three extra properties are built
 * by the constructors and joined to the base configuration list, so they are saved and loaded with
 * it. Configure writes editor values into the clock. DidDWREditorChange compares it with another
 * FRCK, and CloneForEditor copies it. When enabled, CheckDRCs reports a frequency range outside
 * about 0.96 to 49.92 MHz, or a pin not in the model's FRCK pad list. Solving just adopts the
 * desired period.
 */
#region using

using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    #region CyFMClockInfoFRCK

    internal class CyFMClockInfoFRCK : CyFmClockInfo
    {
        #region Constructors

        /// <summary>
        /// Builds the fixed defaults passed to every public base constructor: global scope,
        /// independent derivation, divider 0, 24 MHz, IMO source and zero accuracy.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults()
        {
            // Clock defaults ...

            string name = NAME;
            string clockAlias = NAME;

            bool disableKeywordCheck = false;
            CyClockScope scope = CyClockScope.DWR; // Global
            CyClockDeriveType deriveType = CyClockDeriveType.INDEPENDENT;

            uint divider = 0;
            double freqMhz = 24;

            // Note: FRCK can only be sourced by IMO ...
            byte imoSourceId = (byte)CyClockSourceType.SOURCE_IMO;

            string driverName = string.Empty;
            string deviceName = string.Empty;

            double minAccuracy = 0;
            double plusAccuracy = 0;

            bool staleDsfStructure = false;

            return new CyClockInfoDefaults(name, clockAlias, disableKeywordCheck,
                scope, deriveType, divider, freqMhz, imoSourceId,
                driverName, deviceName, minAccuracy, plusAccuracy, staleDsfStructure);
        }

        public CyFMClockInfoFRCK(CyPad defaultPad) : base(GUID, NAME, 0.0, 0.0, CreateDefaults())
        {
            // Runs after the base constructor so the port properties exist before any stored
            // values are applied to them.
            Init(defaultPad);
        }

        public CyFMClockInfoFRCK(CyPad defaultPad, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, 0.0, 0.0, config, CreateDefaults())
        {
            Init(defaultPad);

            // Runs after Init, so Init supplies the key and fallback value, and a stored value in
            // config replaces it.
            m_portNumber.InitValueFromStoredValue(config);
            m_portOffset.InitValueFromStoredValue(config);

            m_accuracyDisplayUnit.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Used only by CloneForEditor; each property is copied into a new instance so the clone
        /// can be edited without changing the source.
        /// </summary>
        private CyFMClockInfoFRCK(CyFMClockInfoFRCK src) : base(src)
        {
            m_portNumber = new CyClockInfoIntProperty(src.m_portNumber);
            m_portOffset = new CyClockInfoIntProperty(src.m_portOffset);

            m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
        }

        /// <summary>
        /// Takes the port and pin from the default pad, or uses -1 for both when there is none, so
        /// a clock without a pad fails DRC_LegalPinAssignment unless a pad reports port -1.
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

        #endregion

        #region Public Constants

        public const string GUID = "464EAFF0-0B36-455A-92C3-A302779DAAC5";

        #endregion

        #region Internal Constants

        internal const string NAME = "FRCK";

        #endregion

        #region Public Constants

        public const string CLK_KEY_PORT_NUMBER = @"port_number";
        public const string CLK_KEY_PORT_OFFSET = @"port_offset";

        public const string CLK_KEY_ACCURACY_DISP_UNIT = @"accuracy_display_unit";

        #endregion

        #region Private Constants

        private const uint MIN_FREQUENCY = 1; // Min allowed by expression 1/(MIN_PERIOD_PLUS_ACCURACY)
        private const uint MAX_FREQUENCY = 48; // Max allowed for FRCK

        #endregion

        #region Members

        private CyClockInfoIntProperty m_portNumber;
        private CyClockInfoIntProperty m_portOffset;

        /// <summary>
        /// Starts at unit value 1 for every instance; the config constructor and Configure may
        /// overwrite it.
        /// </summary>
        private CyClockInfoIntProperty m_accuracyDisplayUnit = new CyClockInfoIntProperty(CLK_KEY_ACCURACY_DISP_UNIT, 1);

        #endregion

        #region Public Overrides

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // Appends the three FRCK properties to the base list so generic save, load and
                // copy code handles them too.
                var list = new List<ICyClockInfoProperty>(base.ConfigProperties)
                             {
                                 m_portNumber,
                                 m_portOffset,

                                 m_accuracyDisplayUnit,
                             };
                return list;
            }
        }

        #endregion

        #region Public Properties -> Saved

        public int PortNumber
        {
            get { return m_portNumber.Value; }
            set { m_portNumber.Value = value; }
        }

        public int PortOffset
        {
            get { return m_portOffset.Value; }
            set { m_portOffset.Value = value; }
        }

        #endregion

        #region Public methods -> Reports in UI

        public override void CheckDRCs(ICyClockModel model, CyElabInfo info)
        {
            // The cast throws InvalidCastException if the model is not a CyFmClockModel.
            var m = (CyFmClockModel)model;

            if (Enabled)
            {
                // Both checks run even if the first fails, so one call can report a frequency
                // error and a pin error; their return values are not used.
                DRC_LegalDesiredFreq(m);
                DRC_LegalPinAssignment(m);
            }
        }

        #endregion

        #region Public methods -> No Reports in UI

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Solution);
        }

        #endregion

        #region Protected Overrides

        protected override void PerformSolve(ICyClockModel model)
        {
            // No divider or source is chosen: the solution is the desired period itself, with
            // divider 0 and a 50/50 waveform.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.FiftyFifty);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // No accuracy for FRCK
        }

        #endregion

        #region Public Properties -> Not Saved

        public CyUnit AccuracyDisplayUnit
        {
            get { return (CyUnit)m_accuracyDisplayUnit.Value; }
            protected set { m_accuracyDisplayUnit.Value = (int)value; }
        }

        #endregion

        #region Public Methods

        public void Configure(CyFrequency freq, int portNumber, int portOffset, CyAccuracyData accuracy, bool enabled)
        {
            // The frequency is converted to Hz and then to a period, because the clock stores a
            // desired period rather than a frequency.
            DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(CyUnitType.HZ), CyUnitType.HZ);
            PortNumber = portNumber;
            PortOffset = portOffset;
            PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
            MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
            AccuracyDisplayUnit = accuracy.DisplayUnit;
            Enabled = enabled;
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            var src = clk as CyFMClockInfoFRCK;
            if (src == null)
            {
                // Any clock that is not an FRCK counts as changed.
                return true;
            }

            // Doubles are compared with CyBasic.DoubleEquals rather than ==, so tiny
            // floating-point differences do not count as an edit.
            bool res = CyBasic.DoubleEquals(DesiredPeriod, src.DesiredPeriod)
                       && PortNumber == src.PortNumber
                       && PortOffset == src.PortOffset
                       && CyBasic.DoubleEquals(PlusAccuracyPercent, src.PlusAccuracyPercent)
                       && CyBasic.DoubleEquals(MinusAccuracyPercent, src.MinusAccuracyPercent)
                       && AccuracyDisplayUnit == src.AccuracyDisplayUnit
                       && Enabled == src.Enabled;

            return !res;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyFMClockInfoFRCK(this);
        }
        
        #endregion

        #region Private methods

        private bool DRC_LegalDesiredFreq(CyFmClockModel model)
        {
            // Note FRCK cannot use period, because if tries to a fractional frequency it will be truncated to integer value
            double maxFreq = MAX_FREQUENCY;
            // 48 MHz raised by 4% is 49.92 MHz, so this is the shortest allowed period.
            double minPeriodPlusAccuracy = CyFrequency.FreqToPeriod(maxFreq * (1.0 + 4.0 / 100), CyUnitType.MHZ); // 4% = +24MHz accuracy ...
            // 1 MHz lowered by 4% is 0.96 MHz, so this is the longest allowed period.
            double maxPeriodMinusAccuracy = CyFrequency.FreqToPeriod(1.00 - 4.0 / 100, CyUnitType.MHZ); // 4% = -1MHz accuracy ...

            /* Build the range for the frequency */
            var range = new CyClkRange(DesiredPeriod,
                                       MinusAccuracyPercent,
                                       PlusAccuracyPercent);

            // A shorter minimum period means too high a frequency, and a longer maximum period
            // means too low a frequency. For example, 24 MHz with ±1% stays inside both limits,
            // and 50 MHz fails the first test.
            if (CyBasic.CompareDoubles(range.MinPeriod, minPeriodPlusAccuracy) < 0 ||
                CyBasic.CompareDoubles(range.MaxPeriod, maxPeriodMinusAccuracy) > 0)
            {
                model.AddClockLevelError(this, string.Format(cyfitter_fm.DRC_FRCKIllegalFreq, range, MIN_FREQUENCY, maxFreq, 4.0));
                // Clears the solution so a clock with a rejected frequency keeps no solved period.
                ClearSolution(CyClkSolutionParts.Solution);
                return true;
            }

            return false;
        }

        /* This DRC checks whether the currently assigned pin is a valid FRCK pin. */

        private bool DRC_LegalPinAssignment(CyFmClockModel model)
        {
            var strRecommendedPins = new List<string>();
            // Returns at the first pad matching both port and pin, so the recommended list is
            // complete only when no pad matches. If the model has no pads, every assignment is
            // reported.
            foreach (CyPad fr in model.PossibleFRClkPads)
            {
                if (PortNumber == fr.Port && PortOffset == fr.PortPin)
                {
                    return false;
                }
                strRecommendedPins.Add(fr.ToString());
            }
            // Formats the assigned pin for the message; for example, port 2 and pin 3 give P2[3].
            string pin = string.Format("P{0}[{1}]", PortNumber, PortOffset);
            string pins = string.Join(", ", strRecommendedPins.ToArray());

            model.AddClockLevelError(this, string.Format(cyfitter_fm.DRC_FRCKInvalidPinAssignment, pin, pins));
            return true;
        }

        #endregion
    }

    #endregion
}
