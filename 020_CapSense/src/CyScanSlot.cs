namespace CapSense
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Serialization;
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;

    /// <summary>
    /// Encapsulates Slot flags and scan slots.
    /// </summary>
	[DebuggerDisplay("{FormatCsd0Sensor()} {FormatCsd1Sensor()}")]
	public class CyScanSlot
	{
        #region Private Members
        /// <summary>
        /// Tolerance used when comparing clock frequencies
        /// </summary>
        private const double precision = 1e-05;

        /// <summary>
        /// Parameters
        /// </summary>
        private readonly CyParameters m_parameters;

        /// <summary>
        /// Settings
        /// </summary>
        private readonly CySettings m_settings;
        #endregion

        #region Public Properties

        /// <summary>
        /// Scan Slot Index
        /// </summary>
        public int SlotIndex { get; set; }

        /// <summary>
        /// CSD0 Sensor
        /// </summary>
        public CySensor Csd0Sensor { get; set; }

        /// <summary>
        /// CSD1 Sensor
        /// </summary>
        public CySensor Csd1Sensor { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="CyScanSlot"/> class.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="slotIndex">Index of the slot.</param>
        public CyScanSlot(CyParameters parameters, int slotIndex)
        {
            // Settings is read once here, and this slot uses that reference for every later N/A
            // decision and design rule check.
            m_parameters = parameters;
            m_settings = m_parameters.Settings;

            SlotIndex = slotIndex;
        }

        /// <summary>
        /// Gets a value indicating whether [CSD0 empty].
        /// </summary>
        /// <value><c>true</c> if [CSD0 empty]; otherwise, <c>false</c>.</value>
        public bool Csd0Empty
        {
            get
            {
                // A null sensor marks an unused block. The Format methods return an empty string
                // for it, and the numeric getters return 0.
                return Csd0Sensor == null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [CSD1 empty].
        /// </summary>
        /// <value><c>true</c> if [CSD1 empty]; otherwise, <c>false</c>.</value>
        public bool Csd1Empty
        {
            get
            {
                return Csd1Sensor == null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [slot empty].
        /// </summary>
        /// <value><c>true</c> if [slot empty]; otherwise, <c>false</c>.</value>
        public bool SlotEmpty
        {
            get
            {
                return (Csd0Empty && Csd1Empty);
            }
        }

        /// <summary>
        /// Gets the CSD0 clock freq.
        /// </summary>
        /// <value>The CSD0 clock freq.</value>
        public Double Csd0ClkFreq
        {
            get
            {
                // An empty block reports 0, so callers can compare or take the maximum of both
                // blocks without checking for null.
                if (!Csd0Empty)
                {
                    return Csd0Sensor.Properties.GetClockFrequency();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the CSD1 clock freq.
        /// </summary>
        /// <value>The CSD1 clock freq.</value>
        public Double Csd1ClkFreq
        {
            get
            {
                if (!Csd1Empty)
                {
                    return Csd1Sensor.Properties.GetClockFrequency();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the CSD0 resolution.
        /// </summary>
        /// <value>The CSD0 resolution.</value>
        public int Csd0Resolution
        {
            get
            {
                if (!Csd0Empty)
                {
                    return Csd0Sensor.Properties.GetResolution();
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the CSD1 resolution.
        /// </summary>
        /// <value>The CSD1 resolution.</value>
        public int Csd1Resolution
        {
            get
            {
                if (!Csd1Empty)
                {
                    return Csd1Sensor.Properties.GetResolution();
                }

                return 0;
            }
        }

        /// <summary>
        /// Format CSD0 sensor name.
        /// </summary>
        /// <returns>Name of the sensor</returns>
        public string FormatCsd0SensorName()
        {
            if (Csd0Empty)
            {
                return string.Empty;
            }

            return Csd0Sensor.Name;
        }

        /// <summary>
        /// Format CSD1 sensor name.
        /// </summary>
        /// <returns>Name of the sensor</returns>
        public string FormatCsd1SensorName()
        {
            if (Csd1Empty)
            {
                return string.Empty;
            }

            return Csd1Sensor.Name;
        }

        /// <summary>
        /// Format sensing mode.
        /// </summary>
        /// <returns>CSD, CSX or ISX</returns>
        /// <remarks>Based on CSD0</remarks>
        public string FormatSensingMode()
        {
            if (Csd0Empty)
            {
                return string.Empty;
            }

            string mode = string.Empty;
            switch (Csd0Sensor.Mode)
            {
                case CyESensingMode.CSD:
                    mode = "CSD";
                    break;
                case CyESensingMode.CSX:
                    mode = "CSX";
                    break;
                case CyESensingMode.ISX:
                    mode = "ISX";
                    break;
            }

            return mode;
        }

        /// <summary>
        /// Formats the CSD0 CLK freq.
        /// </summary>
        /// <returns>Sensor frequency</returns>
        public string FormatCsd0ClkFreq()
        {
            if (Csd0Empty)
            {
                return string.Empty;
            }

            // If sensor is CSD then return N/A
            if (Csd0Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return Resources.NA;
            }

            // A non-positive frequency shows as N/A instead of a number.
            if (Csd0ClkFreq <= 0)
            {
                return Resources.NA;
            }

            // InvariantCulture keeps '.' as the separator, and "0.#" keeps at most one decimal.
            // For example, 24.06 gives "24.1" and 48.0 gives "48".
            return Csd0ClkFreq.ToString("0.#", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats the CSD1 CLK freq.
        /// </summary>
        /// <returns>Sensor frequency</returns>
        public string FormatCsd1ClkFreq()
        {
            if (Csd1Empty)
            {
                return string.Empty;
            }

            // If sensor is CSD then return N/A
            if (Csd1Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return Resources.NA;
            }

            if (Csd1ClkFreq <= 0)
            {
                return Resources.NA;
            }

            return Csd1ClkFreq.ToString("0.#", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Formats the CSD0 resolution.
        /// </summary>
        /// <returns>Sensor resolution</returns>
        public string FormatCsd0Resolution()
        {
            if (Csd0Empty)
            {
                return string.Empty;
            }

            // If sensor is CSD then return N/A
            if (Csd0Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return Resources.NA;
            }

            return Csd0Resolution.ToString();
        }

        /// <summary>
        /// Formats the CSD1 resolution.
        /// </summary>
        /// <returns>Sensor resolution</returns>
        public string FormatCsd1Resolution()
        {
            if (Csd1Empty)
            {
                return string.Empty;
            }

            // If sensor is CSD then return N/A
            if (Csd1Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return Resources.NA;
            }

            return Csd1Resolution.ToString();
        }

        /// <summary>
        /// Formats the scan time.
        /// </summary>
        /// <returns>Sensor scan time in 1 LSB resolution</returns>
        public string FormatScanTime()
        {
            if (SlotEmpty)
            {
                return string.Empty;
            }

            if (m_settings.IsSmartSenseEnabled)
            {
                // Under SmartSense, one CSD widget in either occupied block makes the whole slot's
                // scan time N/A, even if the other block is CSX or ISX.
                bool scanTimeNotApplicable = 
                      (!Csd0Empty && Csd0Sensor.Widget.IsCsd)
                    ||(!Csd1Empty && Csd1Sensor.Widget.IsCsd);

                if (scanTimeNotApplicable)
                {
                    return Resources.NA;
                }
            }

            double scanTime = CalculateScanTimeUsec();

            // Values from 0 to 1 are shown as 1
            // any value that is not positive returns N/A
            if ((scanTime >= 0) && (scanTime <= 1))
            {
                scanTime = 1;
            }
                        
            // The negated test also catches NaN, which the range check above lets through.
            if (!(scanTime > 0))
            {
                return Resources.NA;
            }

            // "F0" rounds to whole microseconds. For example, 12.6 gives "13".
            return scanTime.ToString("F0");
        }
        /// <summary>
        /// Gets the sensor.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <returns>The sensor of the block</returns>
        /// <exception cref="System.ArgumentException">block</exception>
        public CySensor GetSensor(CyECsdBlock block)
        {
            // The result is null for an empty block. Only CSD0 and CSD1 are accepted.
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return Csd0Sensor;
                case CyECsdBlock.CSD1:
                    return Csd1Sensor;
                default:
                    throw new ArgumentException("block");
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Calculates the scan time usec.
        /// </summary>
        /// <returns>The longer scan time of both blocks</returns>
        public Double CalculateScanTimeUsec()
        {
            // An empty block counts as 0, so the slot time is the longer of the two. For example,
            // 120 and 95 give 120.
            Double csd0ScanTime = Csd0Empty
                ? 0
                : Csd0Sensor.Properties.CalculateScanTimeUsec();
            Double csd1ScanTime = Csd1Empty
                ? 0
                : Csd1Sensor.Properties.CalculateScanTimeUsec();

            return Math.Max(csd0ScanTime, csd1ScanTime);
        }

        #region Design Rule Checks

        /// <summary>
        /// Gets the DRCs.
        /// </summary>
        /// <returns>The DRC results of the slot</returns>
        public IEnumerable<CyDRCInfo_v1> GetDRCs()
        {
            // This is an iterator, so nothing runs until it is enumerated. Each empty-block case
            // ends the sequence, so the pairing checks below run only when both blocks hold a
            // sensor.
            if (Csd0Empty && Csd1Empty)
            {
                yield return new CyDRCInfo_v1(
                    CyDRCInfo_v1.CyDRCType_v1.Error,
                    string.Format(Resources.DrcScanSlotEmptyFmt, SlotIndex),
                    new[] { SlotIndex.ToString() });
                yield break;
            }

            if (Csd0Empty)
            {
                yield return new CyDRCInfo_v1(
                    CyDRCInfo_v1.CyDRCType_v1.Warning,
                    string.Format(Resources.DrcSlotBlockEmptyFmt, SlotIndex, CyECsdBlock.CSD0),
                    new[] { SlotIndex.ToString() });
                yield break;
            }

            if (Csd1Empty)
            {                
                yield return new CyDRCInfo_v1(
                    CyDRCInfo_v1.CyDRCType_v1.Warning,
                    string.Format(Resources.DrcSlotBlockEmptyFmt, SlotIndex, CyECsdBlock.CSD1),
                    new[] { SlotIndex.ToString() });
                yield break;
            }

            // If CSD0 and CSD1 is being used
            // Sensors in a slot must all use the same clock frequency from the same instance.
            switch (Csd0Sensor.Mode)
            {
                // The mode of CSD0 selects the checks. If the CSD1 sensor is of another mode,
                // nothing is reported for the pair.
                case CyESensingMode.CSD:
                    // With SmartSense on, CSD frequency and resolution are not compared at all.
                    // Frequencies within 1e-05 of each other count as equal.
                    if (Csd1Sensor.Widget.IsCsd &&
                        !m_settings.IsSmartSenseEnabled)
                    {
                        // For CSD:
                        if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > precision)
                        {
                            yield return new CyDRCInfo_v1(
                                CyDRCInfo_v1.CyDRCType_v1.Error,
                                string.Format(Resources.DrcSlotSenseClkFreqDiffFmt, SlotIndex),
                                new[] { SlotIndex.ToString() });
                        }
                        if (Csd0Resolution != Csd1Resolution)
                        {
                            yield return new CyDRCInfo_v1(
                                CyDRCInfo_v1.CyDRCType_v1.Warning,
                                string.Format(Resources.DrcSlotResolutionDiffFmt, SlotIndex),
                                new[] { SlotIndex.ToString() });
                        }
                    }
                    break;

                case CyESensingMode.CSX:
                    // For CSX:
                    // Verify that TX number of conversion matches
                    // Verify TX clock is the same
                    if (Csd1Sensor.Widget.IsCsx)
                    {
                        // A clock mismatch is an error, but a conversion-count mismatch is only a
                        // warning.
                        if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > precision)
                        {
                            yield return new CyDRCInfo_v1(
                                CyDRCInfo_v1.CyDRCType_v1.Error,
                                string.Format(Resources.DrcSlotTxClkFreqDiffFmt, SlotIndex),
                                new[] { SlotIndex.ToString() });
                        }
                        if (Csd0Resolution != Csd1Resolution)
                        {
                            yield return new CyDRCInfo_v1(
                                CyDRCInfo_v1.CyDRCType_v1.Warning,
                                string.Format(Resources.DrcSlotNumConvDiffFmt, SlotIndex),
                                new[] { SlotIndex.ToString() });
                        }
                    }
                    break;

                case CyESensingMode.ISX:
                    // For ISX:
                    if (Csd1Sensor.Widget.IsIsx)
                    {
                        // Verify RX drive clock is the same as TX
                        if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > precision)
                        {
                            // This reuses the TX clock message format from the CSX branch.
                            yield return new CyDRCInfo_v1(
                                CyDRCInfo_v1.CyDRCType_v1.Error,
                                string.Format(Resources.DrcSlotTxClkFreqDiffFmt, SlotIndex),
                                new[] { SlotIndex.ToString() });
                        }
                        if (Csd0Resolution != Csd1Resolution)
                        {
                            yield return new CyDRCInfo_v1(
                                CyDRCInfo_v1.CyDRCType_v1.Warning,
                                string.Format(Resources.DrcSlotNumConvDiffFmt, SlotIndex),
                                new[] { SlotIndex.ToString() });
                        }
                    }
                    break;

                default:
                    // An unlisted mode throws only when enumeration reaches this point, not when
                    // GetDRCs is called.
                    throw new ArgumentException("GetDRCs mode");
            }
        }
        #endregion

        #endregion
	}
}
