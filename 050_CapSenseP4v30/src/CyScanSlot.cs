/*
 * Represents one scan slot: the sensor pair that the CSD0 and CSD1 blocks hold at the same slot
 * position. It turns that pair into clock frequency, resolution and scan time, both as numbers and
 * as display strings. Either side may be null, and every getter checks for that first, returning 0
 * or an empty string. Clock values come from the parameters' ClockQuery, and CSD widgets show
 * ResourceGen.NA while IsSmartSenseEnabled is set. GetDRCs compares the two sides and yields
 * errors or warnings when they disagree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CapSense_P4_v3_0
{
    [DebuggerDisplay("{FormatCsd0Sensor()} {FormatCsd1Sensor()}")]
    public class CyScanSlot
    {
        /// <summary>
        /// The settings reference is read from the parameters once, in the constructor, so this
        /// slot does not see a later replacement of parameters.Settings.
        /// </summary>
        readonly CyParameters m_parameters;
        readonly CySettings m_settings;

        public int SlotIndex { get; set; }
        /// <summary>
        /// Null marks an empty side; both sensors are assigned from outside after construction.
        /// </summary>
        public CySensor Csd0Sensor { get; set; }
        public CySensor Csd1Sensor { get; set; }

        public CyScanSlot(CyParameters parameters, int slotIndex)
        {
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
            SlotIndex = slotIndex;
        }

        public bool Csd0Empty { get { return Csd0Sensor == null; } }
        public bool Csd1Empty { get { return Csd1Sensor == null; } }
        public bool SlotEmpty { get { return Csd0Empty && Csd1Empty; } }

        /// <summary>
        /// For a CSD sensor on a row electrode this is the widget's row clock (see
        /// GetClockFrequency); an empty side gives 0.
        /// </summary>
        public double Csd0ClkFreq
        {
            get
            {
                return Csd0Empty ? 0 : GetClockFrequency(Csd0Sensor);
            }
        }
        public double Csd1ClkFreq
        {
            get
            {
                return Csd1Empty ? 0 : GetClockFrequency(Csd1Sensor);
            }
        }

        public int Csd0Resolution
        {
            get
            {
                return Csd0Empty ? 0 : GetResolution(Csd0Sensor);
            }
        }
        public int Csd1Resolution
        {
            get
            {
                return Csd1Empty ? 0 : GetResolution(Csd1Sensor);
            }
        }

        public string FormatCsd0SensorName()
        {
            return Csd0Empty ? string.Empty : Csd0Sensor.Name;
        }

        public string FormatCsd1SensorName()
        {
            return Csd1Empty ? string.Empty : Csd1Sensor.Name;
        }

        /// <summary>
        /// Mode is read from CSD0 only, so a slot whose CSD0 side is empty shows an empty string
        /// even when CSD1 holds a sensor.
        /// </summary>
        public string FormatSensingMode()
        {
            return Csd0Empty ? string.Empty :
                Csd0Sensor.Mode == CyESensingMode.CSD ?
                "CSD" : "CSX";
        }

        public string FormatCsd0ClkFreq()
        {
            if (Csd0Empty)
            {
                return string.Empty;
            }
            // A CSD widget under IsSmartSenseEnabled shows ResourceGen.NA without querying the
            // clock, while CSX widgets still show their value.
            if (Csd0Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return ResourceGen.NA;
            }
            // A frequency of 0 or less also shows as ResourceGen.NA; otherwise "0.#" keeps at most
            // one decimal, so 1500.27 becomes "1500.3" and 2400 becomes "2400".
            return Csd0ClkFreq <= 0 ? ResourceGen.NA : Csd0ClkFreq.ToString("0.#");
        }
        public string FormatCsd1ClkFreq()
        {
            if (Csd1Empty)
            {
                return string.Empty;
            }
            if (Csd1Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return ResourceGen.NA;
            }
            return Csd1ClkFreq <= 0 ? ResourceGen.NA : Csd1ClkFreq.ToString("0.#");
        }

        public string FormatCsd0Resolution()
        {
            if (Csd0Empty)
            {
                return string.Empty;
            }
            if (Csd0Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return ResourceGen.NA;
            }
            // A zero value is not turned into NA here; an empty side was already handled above.
            return Csd0Resolution.ToString();
        }
        public string FormatCsd1Resolution()
        {
            if (Csd1Empty)
            {
                return string.Empty;
            }
            if (Csd1Sensor.Widget.IsCsd && m_settings.IsSmartSenseEnabled)
            {
                return ResourceGen.NA;
            }
            return Csd1Resolution.ToString();
        }

        public string FormatScanTime()
        {
            if (SlotEmpty)
            {
                return string.Empty;
            }
            // A single CSD sensor on either side makes the whole slot's time NA under
            // IsSmartSenseEnabled, even when the other side is CSX.
            if (m_settings.IsSmartSenseEnabled)
            {
                if (!Csd0Empty && Csd0Sensor.Widget.IsCsd ||
                    !Csd1Empty && Csd1Sensor.Widget.IsCsd)
                {
                    return ResourceGen.NA;
                }
            }
            double scantime = CalculateScanTimeUsec();
            // "F0" rounds to whole microseconds, so 42.67 becomes "43"; 0 means that neither side
            // produced a usable time.
            return scantime > 0 ? scantime.ToString("F0") : ResourceGen.NA;
        }

        /// <summary>
        /// Returns null for an empty side and throws ArgumentException for any block other than
        /// CSD0 and CSD1.
        /// </summary>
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
        /// Gives microseconds for 2^n modulator cycles at a frequency in kHz, where n is the enum's
        /// integer value. For example, a value of 10 at 24000 kHz gives 1000 * 1024 / 24000 ≈ 42.67
        /// µs. A frequency of 0.00001 or below returns 0 instead of dividing.
        /// </summary>
        static double CalculateCsdScanTime(CyEScanResolution resolution, double modClkFreq)
        {
            if (modClkFreq <= 0.00001)
            {
                return 0;
            }
            double scanTimeUsec = 1000.0 * Math.Pow(2, (int)resolution);
            scanTimeUsec /= modClkFreq;
            return scanTimeUsec;
        }

        /// <summary>
        /// Gives microseconds for numConversions Tx periods at a frequency in kHz; for example, 100
        /// conversions at 300 kHz give ≈ 333.3 µs.
        /// </summary>
        static double CalculateCsxScanTimeUsec(int numConversions, double txClkFreq)
        {
            if (txClkFreq <= 0.00001)
            {
                return 0;
            }
            double scanTimeUsec = 1000 * numConversions;
            scanTimeUsec /= txClkFreq;
            return scanTimeUsec;
        }

        /// <summary>
        /// CSD sensors use the component-wide modulator clock, not a per-widget clock, and they
        /// return 0 under IsSmartSenseEnabled.
        /// </summary>
        double CalculateScanTimeUsec(CySensor sensor)
        {
            if (sensor.Widget.IsCsd)
            {
                if (m_settings.IsSmartSenseEnabled)
                {
                    return 0.0;
                }

                double modClkFreq = m_parameters.ClockQuery.ActualCsdModClockFreq;
                return CalculateCsdScanTime(sensor.Widget.Properties.ScanResolution, modClkFreq);
            }
            else
            {
                int numConversions = sensor.Widget.Properties.NumConversions;
                double txClkFreq = GetClockFrequency(sensor);
                return CalculateCsxScanTimeUsec(numConversions, txClkFreq);
            }
        }

        /// <summary>
        /// The slot time is the longer of the two sides, and an empty side counts as 0; for
        /// example, 40 µs and 333.3 µs give 333.3 µs.
        /// </summary>
        public double CalculateScanTimeUsec()
        {
            double csd0ScanTime = Csd0Empty ? 0.0 : CalculateScanTimeUsec(Csd0Sensor);
            double csd1ScanTime = Csd1Empty ? 0.0 : CalculateScanTimeUsec(Csd1Sensor);

            return Math.Max(csd0ScanTime, csd1ScanTime);
        }

        /// <summary>
        /// The Try result is ignored, so the method returns whatever the query wrote to the out
        /// parameter.
        /// </summary>
        double GetClockFrequency(CySensor sensor)
        {
            double val = 0;
            if (sensor is CyCsdSensor && (sensor as CyCsdSensor).Electrode.Kind == CyEElectrodeKind.Row)
            {
                m_parameters.ClockQuery.TryGetActualWidgetRowClockFreq(sensor.Widget, out val);
            }
            else
            {
                m_parameters.ClockQuery.TryGetActualWidgetClockFreq(sensor.Widget, out val);
            }
            return val;
        }

        /// <summary>
        /// CSD widgets report scan resolution and CSX widgets report their number of conversions,
        /// so the two sides are comparable only when both are of the same kind.
        /// </summary>
        int GetResolution(CySensor sensor)
        {
            return sensor.Widget.IsCsd ?
                (int)sensor.Widget.Properties.ScanResolution :
                sensor.Widget.Properties.NumConversions;
        }

        /// <summary>
        /// An empty side gives a single entry: an error if both sides are empty, a warning if only
        /// one is. A full slot is compared only when both sides are CSD with IsSmartSenseEnabled
        /// off, or when both are CSX; a CSD/CSX mix yields nothing.
        /// </summary>
        public IEnumerable<NorleNo.Extensions.Gde.CyDRCInfo_v1> GetDRCs()
        {
            if (Csd0Empty && Csd1Empty)
            {
                yield return new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Error,
                    string.Format(ResourceGen.DrcScanSlotEmptyFmt, SlotIndex), new string[] { SlotIndex.ToString() });
            }
            else if (Csd0Empty)
            {
                yield return new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Warning,
                    string.Format(ResourceGen.DrcSlotBlockEmptyFmt, SlotIndex, "CSD0"), new string[] { SlotIndex.ToString() });
            }
            else if (Csd1Empty)
            {
                yield return new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Warning,
                    string.Format(ResourceGen.DrcSlotBlockEmptyFmt, SlotIndex, "CSD1"), new string[] { SlotIndex.ToString() });
            }
            else if (Csd0Sensor.Widget.IsCsd)
            {
                if (Csd1Sensor.Widget.IsCsd && !m_settings.IsSmartSenseEnabled)
                {
                    // Frequencies that differ by more than 0.00001 are an error, while a
                    // resolution mismatch is only a warning; both can be yielded for the same
                    // slot.
                    if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > 0.00001)
                        yield return new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Error,
                                string.Format(ResourceGen.DrcSlotSenseClkFreqDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });

                    if (Csd0Resolution != Csd1Resolution)
                        yield return new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Warning,
                                string.Format(ResourceGen.DrcSlotResolutionDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
                }
            }
            else if (Csd0Sensor.Widget.IsCsx && Csd1Sensor.Widget.IsCsx)
            {
                // The same tolerance applies to CSX Tx clocks, and the resolution values compared
                // here are numbers of conversions.
                if (Math.Abs(Csd0ClkFreq - Csd1ClkFreq) > 0.00001)
                    yield return new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Error,
                            string.Format(ResourceGen.DrcSlotTxClkFreqDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });

                if (Csd0Resolution != Csd1Resolution)
                    yield return new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Warning,
                            string.Format(ResourceGen.DrcSlotNumConvDiffFmt, SlotIndex), new string[] { SlotIndex.ToString() });
            }
        }
    }
}
