using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Globalization;
using GDE = NorleNo.Extensions.Gde;

namespace CapSense
{
    /// <summary>
    /// Allows to retrieve sensing parameters for a selected scanning slot.
    /// </summary>
    [DebuggerDisplay("{FormatCsd0Sensor()} {FormatCsd1Sensor()}")]
    public class CyScanSlot
    {
        /// <summary>
        /// The parameters container is kept along with its Settings so the formatting and DRC code
        /// can check whether SmartSense auto-tune is enabled.
        /// </summary>
        private readonly CyParameters m_parameters;
        private readonly CySettings m_settings;

        /// <summary>
        /// Gets or sets scanning slot index.
        /// </summary>
        public int SlotIndex { get; set; }

        /// <summary>
        /// Gets or sets sensing parameters for a given scanning slot CSD0.
        /// </summary>
        public CySensor Csd0Sensor { get; set; }
        /// <summary>
        /// Gets or sets sensing parameters for a given scanning slot CSD1.
        /// </summary>
        public CySensor Csd1Sensor { get; set; }
        
        /// <summary>
        /// Initializes this instance of the CyScanSlot class.
        /// </summary>
        /// <param name="parameters">Instance of the parameters container.</param>
        /// <param name="slotIndex">Scanning slot index. 0...31.</param>
        public CyScanSlot(CyParameters parameters, int slotIndex)
        {
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
            SlotIndex = slotIndex;
        }

        /// <summary>
        /// Gets whether CSD0 part of the scanning slot is empty.
        /// </summary>
        public bool Csd0Empty { get { return null == Csd0Sensor; } }
        /// <summary>
        /// Gets whether CSD1 part of the scanning slot is empty.
        /// </summary>
        public bool Csd1Empty { get { return null == Csd1Sensor; } }
        /// <summary>
        /// Gets whether both parts of the scanning slot are empty.
        /// </summary>
        public bool SlotEmpty { get { return Csd0Empty && Csd1Empty; } }

        /// <summary>
        /// Gets clock frequency (CSD0->Clock).
        /// </summary>
        public double Csd0ClkFreq
        {
            // An empty half reports 0, so an empty CSD0 compared with a populated CSD1 always
            // shows a frequency difference; GetDRCs only compares the two when both halves are
            // populated.
            get { return Csd0Empty ? 0 : Csd0Sensor.Properties.GetClockFrequency(); }
        }
        /// <summary>
        /// Gets clock frequency (CSD1->Clock).
        /// </summary>
        public double Csd1ClkFreq
        {
            get { return Csd1Empty ? 0 : Csd1Sensor.Properties.GetClockFrequency(); }
        }
        /// <summary>
        /// Gets Counter bitness for CSD0 sensor.
        /// </summary>
        public int Csd0Resolution
        {
            // Zero stands for an empty half, not a real resolution, so callers must check
            // Csd0Empty before trusting this value.
            get { return Csd0Empty ? 0 : Csd0Sensor.Properties.GetResolution(); }
        }
        /// <summary>
        /// Gets Counter bitness for CSD1 sensor.
        /// </summary>
        public int Csd1Resolution
        {
            get { return Csd1Empty ? 0 : Csd1Sensor.Properties.GetResolution(); }
        }

        /// <summary>
        /// Formats CSD0 Sensor Name.
        /// </summary>
        /// <returns>CSD0 Sensor Name.</returns>
        public string FormatCsd0SensorName()
        {
            return Csd0Empty ? String.Empty : Csd0Sensor.Name;
        }
        /// <summary>
        /// Formats CSD1 Sensor Name.
        /// </summary>
        /// <returns>CSD1 Sensor Name.</returns>
        public string FormatCsd1SensorName()
        {
            return Csd1Empty ? String.Empty : Csd1Sensor.Name;
        }

        /// <summary>
        /// Only the CSD0 half decides the reported mode; an empty CSD0 gives an empty string even
        /// if CSD1 is populated, and a mode outside the three cases also gives an empty string.
        /// </summary>
        public string FormatSensingMode()
        {
            if (Csd0Empty) return string.Empty;

            var details = string.Empty;
            var s = Csd0Sensor;
            switch(s.Mode)
            {
                case CyESensingMode.CSD:
                    details = "CSD";
                    break;
                case CyESensingMode.CSX:
                    details = "CSX";
                    break;
                case CyESensingMode.ISX:
                    details = "ISX";
                    break;
            }
            return details;
        }

        /// <summary>
        /// Returns a string representing the CSD0 PRS Clock Frequency.
        /// </summary>
        /// <returns>For mnual settings mode returns CSD0 PRS Clock Frequency in MHz; otherwise returns "N/A".</returns>
        public string FormatCsd0ClkFreq()
        {
            if (Csd0Empty) return string.Empty;
            //bug 20374. Always N/A for SmartSense auto-tune settings
            if (Csd0Sensor.Widget.IsCsd /*232564*/ && m_settings.IsSmartSenseEnabled) return Resources.NA;
            // A zero or negative frequency means it has not been set, so it shows as N/A.
            // Invariant culture keeps the decimal point fixed, e.g. 3.75 formats as "3.8".
            return Csd0ClkFreq <= 0.0 ? Resources.NA : Csd0ClkFreq.ToString("0.#", CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Returns a string representing the CSD1 PRS Clock Frequency.
        /// </summary>
        /// <returns>For mnual settings mode returns CSD1 PRS Clock Frequency in MHz; otherwise returns "N/A".</returns>
        public string FormatCsd1ClkFreq()
        {
            if (Csd1Empty) return string.Empty;
            //bug 20374. Always N/A for SmartSense auto-tune settings
            if (Csd1Sensor.Widget.IsCsd /*232564*/ && m_settings.IsSmartSenseEnabled) return Resources.NA;
            return Csd1ClkFreq <= 0.0 ? Resources.NA : Csd1ClkFreq.ToString("0.#", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns a string representing the CSD0 Counter bitness.
        /// </summary>
        /// <returns>For mnual settings mode returns CSD0 Counter bitness; otherwise returns "N/A".</returns>
        public string FormatCsd0Resolution()
        {
            if (Csd0Empty) return string.Empty;
            //bug 20374. Always N/A for SmartSense auto-tune settings
            if (Csd0Sensor.Widget.IsCsd /*232564*/ && m_settings.IsSmartSenseEnabled) return Resources.NA;
            return Csd0Resolution.ToString();
        }
        /// <summary>
        /// Returns a string representing the CSD1 Counter bitness.
        /// </summary>
        /// <returns>For mnual settings mode returns CSD1 Counter bitness; otherwise returns "N/A".</returns>
        public string FormatCsd1Resolution()
        {
            if (Csd1Empty) return string.Empty;
            //bug 20374. Always N/A for SmartSense auto-tune settings
            if (Csd1Sensor.Widget.IsCsd /*232564*/ && m_settings.IsSmartSenseEnabled) return Resources.NA;
            return Csd1Resolution.ToString();
        }

        /// <summary>
        /// Returns a string representing the Scan Time for the given scanning slot in usec.
        /// </summary>
        /// <returns>For mnual settings mode returns Scan Time in usec; otherwise returns "N/A".</returns>
        public string FormatScanTime()
        {
            if (SlotEmpty) return string.Empty;
            //bug 20374. Always N/A for SmartSense auto-tune settings
            if (m_settings.IsSmartSenseEnabled)
            {
                // One CSD half under SmartSense is enough to make the whole slot's time unknown,
                // because the slot time is the larger of the two halves.
                if (!Csd0Empty && Csd0Sensor.Widget.IsCsd /*232564*/ || 
                    !Csd1Empty && Csd1Sensor.Widget.IsCsd) return Resources.NA;
            }
            var time = CalculateScanTimeUsec();
            // Any time in the range 0..1 usec, including exactly 0, is raised to 1, so a populated
            // slot never shows "0". Only a negative time falls through to N/A.
            if (time >= 0.0 && time <= 1.0) time = 1.0;
            
            // F0 uses the current culture and rounds to whole microseconds, e.g. 12.6 formats as
            // "13".
            return time > 0.0 ? time.ToString("F0") : Resources.NA;
        }

        /// <summary>
        /// Gets sensing parameters for a given block.
        /// </summary>
        /// <param name="block">CSD block.</param>
        /// <returns>Sensing parameters for a given CSD block.</returns>
        public CySensor GetSensor(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0: return Csd0Sensor;
                case CyECsdBlock.CSD1: return Csd1Sensor;
                default: throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Calculates scan time (usec) of the slot.
        /// </summary>
        /// <returns>Scan time (usec).</returns>
        public double CalculateScanTimeUsec()
        {
            var csd0Scantime = Csd0Empty ? 0.0 : Csd0Sensor.Properties.CalculateScanTimeUsec();
            var csd1Scantime = Csd1Empty ? 0.0 : Csd1Sensor.Properties.CalculateScanTimeUsec();
            // Both halves of a slot scan in parallel, so the slot takes as long as its slower
            // half, e.g. max(120, 85) = 120 usec. An empty half counts as 0.
            return Math.Max(csd0Scantime, csd1Scantime);
        }

        /// <summary>
        /// Enumerates DRC implicator records for this scanning slot.
        /// </summary>
        /// <returns>Enumerable DRC implicator records.</returns>
        public IEnumerable<GDE.CyDRCInfo_v1> GetDRCs()
        {
            // Rules: a fully empty slot is an error, and one empty half is only a warning. The
            // pairing checks below run only when both halves are populated.
            if (Csd0Empty && Csd1Empty)
            {
                yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Error,
                    String.Format(Resources.DrcScanSlotEmptyFmt, SlotIndex), new string[] { SlotIndex.ToString() });
            }
            else
            {
                if (Csd0Empty)
                {
                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Warning,
                        String.Format(Resources.DrcSlotBlockEmptyFmt, SlotIndex, CyECsdBlock.CSD0.ToString()), new string[] { SlotIndex.ToString() });
                }
                else if (Csd1Empty)
                {
                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Warning,
                        String.Format(Resources.DrcSlotBlockEmptyFmt, SlotIndex, CyECsdBlock.CSD1.ToString()), new string[] { SlotIndex.ToString() });
                }
                else
                {
                    // The pair is checked only when CSD1 uses the same sensing mode as CSD0. A
                    // frequency mismatch is an error and a resolution mismatch is a warning. A
                    // mixed-mode pair gets no check here.
                    switch(Csd0Sensor.Mode)
                    {
                        case CyESensingMode.CSD:
                            // Under SmartSense the CSD clock and resolution are set by auto-tune,
                            // so the manual values are not compared.
                            if (Csd1Sensor.Widget.IsCsd && !m_settings.IsSmartSenseEnabled)
                            {
                                // The tolerance absorbs floating-point noise, so the frequencies
                                // are treated as equal when they differ by up to 1e-5.
                                if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > 0.00001)
                                {
                                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Error,
                                        String.Format(Resources.DrcSlotSenseClkFreqDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
                                }
                                if (Csd0Resolution != Csd1Resolution)
                                {
                                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Warning,
                                        String.Format(Resources.DrcSlotResolutionDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
                                }
                            }
                            break;
                        case CyESensingMode.CSX:
                            if (Csd1Sensor.Widget.IsCsx)
                            {
                                if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > 0.00001)
                                {
                                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Error,
                                        String.Format(Resources.DrcSlotTxClkFreqDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
                                }
                                if (Csd0Resolution != Csd1Resolution)
                                {
                                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Warning,
                                        String.Format(Resources.DrcSlotNumConvDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
                                }
                            }
                            break;
                        case CyESensingMode.ISX:
                            if (Csd1Sensor.Widget.IsIsx)
                            {
                                if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > 0.00001)
                                {
                                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Error,
                                        String.Format(Resources.DrcSlotTxClkFreqDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
                                }
                                if (Csd0Resolution != Csd1Resolution)
                                {
                                    yield return new GDE.CyDRCInfo_v1(GDE.CyDRCInfo_v1.CyDRCType_v1.Warning,
                                        String.Format(Resources.DrcSlotNumConvDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
                                }
                            }
                            break;
                        default:
                            // The throw happens lazily, only when the enumeration reaches this
                            // slot.
                            throw new ArgumentException("GetDRCs mode");
                    }
                }
            }
        }
    }
}
