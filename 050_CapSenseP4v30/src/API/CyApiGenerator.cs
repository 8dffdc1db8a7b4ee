/*
 * Builds the substitution values for a code template. Each Collect step turns settings, widgets,
 * pins and register maps into numbers, macro names or whole blocks of C source (typedefs,
 * initializer arrays, #define lists) and stores them as strings under fixed keys in the caller's
 * dictionary. The constructor snapshots the parameters, adds a placeholder widget when CapSense is
 * supported but no widget exists, and builds the flash and RAM register maps that most generators
 * later read. CollectApi runs every collector in a fixed order on one dictionary, and many keys go
 * in through Dictionary.Add, so each such key may be produced only once per dictionary. A separate
 * public method emits a register-map self-test source from the same maps, drawing values from a
 * deterministic generator held in a field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using CapSense_P4_v3_0.RegisterMap;

namespace CapSense_P4_v3_0.API
{
    /// <summary>
    /// Generates an API file from a template.
    /// </summary>
    public class CyApiGenerator
    {
        #region Members

        /// <summary>
        /// Shared source of settings, widgets, pins, resources and tool queries; every generator
        /// reads through it, and the constructor may add a widget and a pin to it.
        /// </summary>
        private readonly CyParameters m_parameters;
        private readonly CySettings m_settings;
        private readonly CyWidgetData m_widgets;
        /// <summary>
        /// Prefix of nearly every emitted C identifier and macro, for example
        /// "{instance}_CSD_IDAC_GAIN" or "{instance}_scanSlots".
        /// </summary>
        private readonly string m_instanceName;
        /// <summary>
        /// When true, many generators emit optional struct members, flags and sections as if the
        /// feature were enabled, whatever the stored settings say.
        /// </summary>
        private readonly bool m_doxygenMode;
        /// <summary>
        /// Read once, after any placeholder widget has been added; these gate the regular and
        /// proximity filter typedefs, the filter-variant union members and the RegularSensorEnable
        /// / ProximitySensorEnable keys.
        /// </summary>
        private readonly bool m_regularSensorEnable;
        private readonly bool m_proxSensorEnable;
        /// <summary>
        /// Flash and RAM register maps are built from the parameters in the constructor and then
        /// adjusted by the resources; the bit-field, register-map, data-structure and self-test
        /// generators all read them.
        /// </summary>
        private readonly CyRegFlash m_flash;
        private readonly CyRegRam m_ram;
        /// <summary>
        /// Its state survives between calls, so each call of GetRegisterMapSelfTestApi continues
        /// the value sequence instead of restarting it.
        /// </summary>
        private readonly CyRegRandom m_regRand = new CyRegRandom();

        #endregion

        /// <summary>
        /// The order of steps matters: the placeholder widget is added before the sensor-kind flags
        /// are read and before the register maps are built, so both the flags and the maps include
        /// it.
        /// </summary>
        public CyApiGenerator(CyParameters parameters)
        {
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
            m_widgets = m_parameters.Widgets;
            m_instanceName = m_settings.InstanceName;
            m_doxygenMode = m_settings.DoxygenMode;

            // With CapSense supported and no widget configured, a CSD button named "DummyWidget"
            // is created, the widget data refreshed and a dummy pin tied to its first electrode;
            // later generators index the first widget and first sensor entries of the register
            // maps and assume those lists are non-empty.
            if (m_settings.IsCapSenseSupported && m_parameters.Widgets.Count == 0)
            {
                CyWidget widget = m_parameters.CreateWidget(CyEWidgetType.Button, CyESensingMode.CSD);
                widget.Name = "DummyWidget";
                m_parameters.UpdateWidgetData();
                m_parameters.Pins.AddDummyPin(widget.Electrodes[0].Name);
            }

            m_regularSensorEnable = m_widgets.HasRegularSensors;
            m_proxSensorEnable = m_widgets.HasProxSensors;

            m_flash = new CyRegFlash(m_parameters);
            m_ram = new CyRegRam(m_parameters);

            // Resources are applied only after both maps exist, and before any generator runs, so
            // every generator sees the adjusted maps.
            m_parameters.Resources.ApplyToRegFlash(m_flash);
            m_parameters.Resources.ApplyToRegRam(m_ram);

            // Debug.Assert is compiled only into debug builds; there it checks that the flash map
            // has an electrode list whenever CapSense is supported, while release builds skip the
            // check.
            if (m_settings.IsCapSenseSupported)
            {
                Debug.Assert(m_flash.HasEltdList == true);
            }
        }

        /// <summary>
        /// Calls the collectors in a fixed order, all writing into the same dictionary. Keys
        /// inserted with Add must not already exist, because Dictionary.Add throws
        /// ArgumentException on a duplicate key; calling this twice on one dictionary therefore
        /// fails at the first Add.
        /// </summary>
        public void CollectApi(Dictionary<string, string> paramDict)
        {
            CollectWidgetsApi(paramDict);
            CollectCentroidApi(paramDict);
            CollectIoApi(paramDict);
            CollectGeneralApi(paramDict);
            CollectCsdApi(paramDict);
            CollectCsxApi(paramDict);
            CollectFilterApi(paramDict);
            CollectAdcApi(paramDict);
            CollectDataStructureApi(paramDict);
            CollectRegisterMapApi(paramDict);
            CollectScanSlotApi(paramDict);
            CollectBitFieldApi(paramDict);

            // These two keys are written after every collector has run, so in doxygen mode they
            // hold the last values stored for them.
            if (m_doxygenMode)
            {
                paramDict.Set("CsdCommonSenseClockEnable", "1");
                paramDict.Set("CsxCommonTxClockEnable", "1");
            }
        }

        #region Constants

        /// <summary>
        /// Suffixes of emitted C type names; each generated type is the instance name, an
        /// underscore and one of these.
        /// </summary>
        private const string FLASH_IO_STRUCT = "FLASH_IO_STRUCT";
        private const string SHIELD_IO_STRUCT = "SHIELD_IO_STRUCT";

        private const string RAM_SNS_STRUCT = "RAM_SNS_STRUCT";

        private const string SCAN_SLOT_STRUCT = "SCAN_SLOT_STRUCT";

        /// <summary>
        /// GetFilterDataStructSuffixAligned pads by the length difference between
        /// REGULAR_FLTR_STRUCT and PROX_FLTR_STRUCT, so renaming either constant changes the output
        /// alignment.
        /// </summary>
        private const string PTR_FILTER_VARIANT = "PTR_FILTER_VARIANT";
        private const string REGULAR_FLTR_STRUCT = "REGULAR_FLTR_STRUCT";
        private const string REGULAR_FLTR_CHANNEL_STRUCT = "REGULAR_FLTR_CHANNEL_STRUCT";
        private const string PROX_FLTR_STRUCT = "PROX_FLTR_STRUCT";
        private const string PROX_FLTR_CHANNEL_STRUCT = "PROX_FLTR_CHANNEL_STRUCT";

        /// <summary>
        /// Written into a scan-slot entry for any side of the slot that holds no sensor; it appears
        /// in the C output as "255u".
        /// </summary>
        private const int NULL_INDEX = 255;

        #endregion

        #region ADC API Helpers

        /// <summary>
        /// Returns an empty prefix when the component symbol is the ADC type, otherwise "Adc".
        /// </summary>
        private string GetAdcModulePrefix()
        {
            if (m_parameters.GetSymbolType() == CyESymbolType.ADC)
            {
                return string.Empty;
            }

            return "Adc";
        }

        /// <summary>
        /// Prefixes the formatted resolution with the instance name, giving a macro name rather
        /// than a number.
        /// </summary>
        private string GetAdcResolution()
        {
            string resolution = CyApiFormat.AdcResolutionFormat(m_settings.AdcResolution);
            return string.Format("{0}_{1}", m_instanceName, resolution);
        }

        /// <summary>
        /// A non-positive configured reference counts as unset and is replaced by the reference
        /// proposed for the current VDDA; the chosen voltage is then converted to millivolts
        /// together with VDDA. GetAdcGain repeats the same fallback, so both values derive from one
        /// reference.
        /// </summary>
        private int GetAdcVrefMv()
        {
            double vref = m_settings.AdcVref;
            double vdda = m_parameters.ToolQuery.VDDA;

            if (vref <= 0)
            {
                vref = CyCsUtils.GetProposedAdcVref(vdda);
            }

            int vrefMv = CyCsUtils.GetVrefMillivolts(vref, vdda);
            return vrefMv;
        }

        private int GetAdcGain()
        {
            double vref = m_settings.AdcVref;
            double vdda = m_parameters.ToolQuery.VDDA;

            if (vref <= 0)
            {
                vref = CyCsUtils.GetProposedAdcVref(vdda);
            }

            int gain = CyCsUtils.GetGain(vref, vdda);
            return gain;
        }

        /// <summary>
        /// Scales a base of 30 by clock ratio, reference and resolution: round(30 / (HfClkFreq /
        /// 48000) * (vrefMv / 1200) / 2^(res - 8)). Example: HfClkFreq 48000, vrefMv 1200 and a
        /// resolution whose enum value is 10 give 30 / 1 * 1 / 4 = 7.5, which Math.Round turns into
        /// 8.
        /// </summary>
        private int GetAdcIdacVal()
        {
            double scanHFDiv = m_parameters.ToolQuery.HfClkFreq / 48000.0;
            double adcHFDiv = GetAdcVrefMv() / 1200.0;
            // The resolution enum is used by its numeric value: 8 gives a factor of 1, and each
            // step above it halves the result.
            double adcResFac = Math.Pow(2, (int)m_settings.AdcResolution - 8);

            double adcVal = 30.0 / scanHFDiv * adcHFDiv;
            // Math.Round defaults to banker's rounding, so an exact half goes to the nearest even
            // integer (7.5 to 8, 6.5 to 6).
            int adcValRnd = (int)Math.Round(adcVal / adcResFac);

            // Keeps only the low 16 bits of the rounded value; for example 70000 becomes 70000 -
            // 65536 = 4464.
            int result = adcValRnd & (UInt16)0xFFFF;

            return result;
        }

        /// <summary>
        /// Every ADC key is written even when the ADC is disabled; only the IO arrays further down
        /// depend on the ADC enable.
        /// </summary>
        private void CollectAdcApi(Dictionary<string, string> paramDict)
        {
            paramDict.Add("AdcModulePrefix", GetAdcModulePrefix());
            paramDict.Set("AdcResolution", GetAdcResolution());
            paramDict.Add("AdcVrefMv", GetAdcVrefMv().ToString());
            paramDict.Add("AdcGain", GetAdcGain().ToString());
            paramDict.Add("AdcIdacVal", GetAdcIdacVal().ToString());
        }

        #endregion

        #region Bit Fields API Helpers

        /// <summary>
        /// Writes one C comment block for the field and, unless the field is reserved, three
        /// macros: SIZE in hex, SHIFT as the start bit and MASK built from the other two. EndBit is
        /// exclusive: StartBit 4, EndBit 8 and BitCount 4 give the label "Bits 4-7", while a
        /// one-bit field gets "Bit 4".
        /// </summary>
        private void GenerateBitField(StringBuilder writer, CyRegBitField bf)
        {
            string range = bf.BitCount >= 2
                ? string.Format("Bits {0}-{1}", bf.StartBit, bf.EndBit - 1)
                : string.Format("Bit {0}", bf.StartBit);

            writer.Append("/* ").Append(range);
            if (bf.Description != null)
            {
                writer.Append(": ");
                // Splitting on both CR and LF with RemoveEmptyEntries drops empty pieces, so a
                // "\r\n" line ending yields no blank continuation; each later line begins with " *
                // " to stay inside the C comment.
                string[] descLines = bf.Description.Split(new char[] { '\r', '\n' },
                    StringSplitOptions.RemoveEmptyEntries);

                for (int descIndex = 0; descIndex < descLines.Length; descIndex++)
                {
                    if (descIndex > 0)
                    {
                        writer.AppendLine().Append(" * ");
                    }

                    writer.Append(descLines[descIndex]);
                }
            }

            writer.AppendLine(" */");

            if (!bf.IsReserved)
            {
                // Macro names are padded to column 42 so the values line up; MASK is emitted as an
                // expression over the SIZE and SHIFT macros rather than as a computed number.
                writer.AppendFormatAlign(42, "#define {0}_{1}_SIZE", m_instanceName, bf.Name);
                writer.AppendFormatLine("(0x{0:X8}Lu)", bf.FieldSize);
                writer.AppendFormatAlign(42, "#define {0}_{1}_SHIFT", m_instanceName, bf.Name);
                writer.AppendFormatLine("({0}u)", bf.StartBit);
                writer.AppendFormatAlign(42, "#define {0}_{1}_MASK", m_instanceName, bf.Name);
                writer.AppendFormatLine("({0}_{1}_SIZE << {0}_{1}_SHIFT)", m_instanceName, bf.Name);
            }

            writer.AppendLine();
        }

        /// <summary>
        /// A register without a bit-field list produces no text at all, not even the heading line.
        /// </summary>
        private void GenerateBitFields(StringBuilder writer, CyRegister reg)
        {
            if (reg.BitFieldList != null)
            {
                writer.AppendFormatLine("/* {0} bit fields */", reg.GenericName);
                writer.AppendLine();
                foreach (CyRegBitField bf in reg.BitFieldList)
                {
                    GenerateBitField(writer, bf);
                }
            }
        }

        private void GenerateCsdConfigBitField(StringBuilder writer)
        {
            if (m_ram.Csd0Config != null)
            {
                GenerateBitFields(writer, m_ram.Csd0Config);
            }
        }

        private void GenerateStatusBitField(StringBuilder writer)
        {
            if (m_ram.Status != null)
            {
                GenerateBitFields(writer, m_ram.Status);
            }
        }

        /// <summary>
        /// Static configuration bit fields come only from the first flash widget; with no flash
        /// widgets the key gets an empty string.
        /// </summary>
        private void GenerateStaticConfigBitField(StringBuilder writer)
        {
            if (m_flash.WdgtArray.Count > 0)
            {
                GenerateBitFields(writer, m_flash.WdgtArray[0].StaticConfig);
            }
        }

        /// <summary>
        /// One builder is reused for all three keys; clearing it before each generator keeps text
        /// from one key out of the next.
        /// </summary>
        private void CollectBitFieldApi(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();

            writer.Clear();
            GenerateCsdConfigBitField(writer);
            paramDict.Add("CsdConfigBitField", writer.ToString());

            writer.Clear();
            GenerateStatusBitField(writer);
            paramDict.Add("StatusBitField", writer.ToString());

            writer.Clear();
            GenerateStaticConfigBitField(writer);
            paramDict.Add("StaticConfigBitField", writer.ToString());
        }

        #endregion

        #region Centroid API Helpers

        /// <summary>
        /// Counts centroid widgets by type and finds the longest centroid: electrode count for
        /// sliders, the larger of row and column count for touchpads. Example: a touchpad with 5
        /// rows and 7 columns plus a linear slider with 6 electrodes give MaxCentroidLength 7.
        /// Widgets that are not centroids are ignored entirely, including for the filter flags.
        /// </summary>
        private void CollectCentroidApi(Dictionary<string, string> paramDict)
        {
            bool centroidEnable = false;
            int diplexedSliders = 0;
            int linearSliders = 0;
            int radialSliders = 0;
            int touchpads = 0;
            int maxCentroidLength = 0;
            bool useIir = false;
            bool useMedian = false;
            bool useAverage = false;
            bool useJitter = false;
            bool csxTuchpadUseMedian = false;

            // In doxygen mode all five position-filter flags start true, and the widget loop can
            // only set flags, never clear them.
            useIir = m_doxygenMode;
            useMedian = m_doxygenMode;
            useAverage = m_doxygenMode;
            useJitter = m_doxygenMode;
            csxTuchpadUseMedian = m_doxygenMode;

            foreach (CyWidget widget in m_widgets)
            {
                if (widget.IsCentroid)
                {
                    centroidEnable = true;

                    switch (widget.Type)
                    {
                        case CyEWidgetType.LinearSlider:
                            {
                                linearSliders += 1;

                                // Diplexed sliders are counted only among linear sliders, so
                                // TotalDiplexedSliders never exceeds TotalLinearSliders.
                                if (widget.Properties.Diplexing)
                                {
                                    diplexedSliders += 1;
                                }
                            }
                            break;

                        case CyEWidgetType.RadialSlider:
                            {
                                radialSliders += 1;
                            }
                            break;

                        case CyEWidgetType.Touchpad:
                            {
                                touchpads += 1;
                            }
                            break;
                    }

                    switch (widget.Type)
                    {
                        case CyEWidgetType.LinearSlider:
                        case CyEWidgetType.RadialSlider:
                            {
                                if (widget.ElectrodeCount > maxCentroidLength)
                                {
                                    maxCentroidLength = widget.ElectrodeCount;
                                }

                                break;
                            }

                        case CyEWidgetType.Touchpad:
                            {
                                if (widget.RowCount > maxCentroidLength)
                                {
                                    maxCentroidLength = widget.RowCount;
                                }

                                if (widget.ColumnCount > maxCentroidLength)
                                {
                                    maxCentroidLength = widget.ColumnCount;
                                }

                                break;
                            }
                    }

                    switch (widget.Properties.PositionFilter)
                    {
                        case CyEPositionFilter.IirFilter:
                            {
                                useIir = true;
                                break;
                            }

                        case CyEPositionFilter.MedianFilter:
                            {
                                useMedian = true;

                                // The CSX touchpad median flag is set only together with the
                                // general median flag, never on its own.
                                if (widget.IsCsxTouchpad)
                                {
                                    csxTuchpadUseMedian = true;
                                }

                                break;
                            }

                        case CyEPositionFilter.AverageFilter:
                            {
                                useAverage = true;
                                break;
                            }

                        case CyEPositionFilter.JitterFilter:
                            {
                                useJitter = true;
                                break;
                            }
                    }
                }
            }

            paramDict.Add("CentroidEnable", centroidEnable ? "1" : "0");
            paramDict.Add("TotalDiplexedSliders", diplexedSliders.ToString());
            paramDict.Add("TotalLinearSliders", linearSliders.ToString());
            paramDict.Add("TotalRadialSliders", radialSliders.ToString());
            paramDict.Add("TotalTouchpads", touchpads.ToString());
            paramDict.Add("MaxCentroidLength", maxCentroidLength.ToString());

            // Filter enables are written as "0x01" / "0x00", unlike the decimal "1" / "0" used for
            // CentroidEnable above.
            paramDict.Add("PosIirFilterEnable", useIir ? "0x01" : "0x00");
            paramDict.Add("PosMedianFilterEnable", useMedian ? "0x01" : "0x00");
            paramDict.Add("PosAverageFilterEnable", useAverage ? "0x01" : "0x00");
            paramDict.Add("PosJitterFilterEnable", useJitter ? "0x01" : "0x00");
            paramDict.Add("CsxTouchpadPosMedianFilterEnable", csxTuchpadUseMedian ? "0x01" : "0x00");
        }

        #endregion

        #region CSD API helpers

        /// <summary>
        /// With no CSD widgets, the tuning mode macro is fixed to Manual (SmartSense off) whatever the
        /// stored setting is. The IDAC enables below are likewise forced to 0 in that case.
        /// </summary>
        private string GetCsdTuningMode()
        {
            CyECsdTuningMode value = m_settings.HasCsdWidgets
                ? m_settings.CsdTuningMode
                : CyECsdTuningMode.Manual;

            string mode = CyApiFormat.CsdTuningModeFormat(value);
            return string.Format("{0}_{1}", m_instanceName, mode);
        }

        private string GetCsdIdacAutoCalibrateEnable()
        {
            return m_settings.HasCsdWidgets && m_settings.CsdIdacAutoCalibrateEnable ? "1" : "0";
        }

        private string GetCsdIdacCompEnable()
        {
            return m_settings.HasCsdWidgets && m_settings.CsdIdacCompEnable ? "1" : "0";
        }

        private string GetCsdDedicatedIdacCompEnable()
        {
            return m_settings.HasCsdWidgets && m_settings.CsdDedicatedIdacCompEnable ? "1" : "0";
        }

        /// <summary>
        /// Both dividers come from the clock query, not from stored settings.
        /// </summary>
        private string GetCsdScanSpeedDivider()
        {
            return m_parameters.ClockQuery.GetCsdModClockDivider().ToString();
        }

        private string GetCsdSenseClockSource()
        {
            string value = CyApiFormat.ClockSourceFormat(m_settings.CsdSenseClockSource);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetCsdSenseClockDivider()
        {
            return m_parameters.ClockQuery.GetCsdSenseClockDivider().ToString();
        }

        private string GetCsdInactiveSensorConnection()
        {
            string value = CyApiFormat.SensorConnectionFormat(m_settings.CsdInactiveSensorConnection);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetCsdIdacConfig()
        {
            string value = CyApiFormat.IdacConfigFormat(m_settings.CsdIdacConfig);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetCsdInitSwitchRes()
        {
            string value = CyApiFormat.InitSwitchResFormat(m_settings.CsdInitSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetCsdShieldSwitchRes()
        {
            string value = CyApiFormat.ShieldSwitchResFormat(m_settings.CsdShieldSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        /// <summary>
        /// On the V2 block the configured reference, or the one proposed for VDDA when the setting
        /// is non-positive, is converted to millivolts; any other block always reports 1200.
        /// GetCsdGain follows the same pattern, with a fixed 31 for other blocks.
        /// </summary>
        private string GetCsdVrefMv()
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                double vref = m_settings.CsdVrefV2;
                double vdda = m_parameters.ToolQuery.VDDA;

                if (vref <= 0)
                {
                    vref = CyCsUtils.GetProposedCsdVref(vdda);
                }

                int vrefMv = CyCsUtils.GetVrefMillivolts(vref, vdda);
                return vrefMv.ToString();
            }

            return 1200.ToString();
        }

        private string GetCsdGain()
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                double vref = m_settings.CsdVrefV2;
                double vdda = m_parameters.ToolQuery.VDDA;

                if (vref <= 0)
                {
                    vref = CyCsUtils.GetProposedCsdVref(vdda);
                }

                int gain = CyCsUtils.GetGain(vref, vdda);
                return gain.ToString();
            }

            return 31.ToString();
        }

        /// <summary>
        /// Chooses the V2 or V1 gain enum and formatter by block version; it gives the same result
        /// as IdacGainFormat with the mode fixed to CSD.
        /// </summary>
        private string CsdIdacGainFormat(CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                CyEIdacGainV2 value = m_settings.GetIdacGainV2(CyESensingMode.CSD, block);
                return CyApiFormat.IdacGainV2Format(value);
            }
            else
            {
                CyEIdacGainV1 value = m_settings.GetIdacGainV1(CyESensingMode.CSD, block);
                return CyApiFormat.IdacGainV1Format(value);
            }
        }

        private string CsdShieldDelayFormat(CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                CyEShieldDelayV2 value = m_settings.GetShieldDelayV2(block);
                return CyApiFormat.ShieldDelayV2Format(value);
            }
            else
            {
                CyEShieldDelayV1 value = m_settings.GetShieldDelayV1(block);
                return CyApiFormat.ShieldDelayV1Format(value);
            }
        }

        /// <summary>
        /// Emits six #define lines for one block with no trailing newline, leaving the separator to
        /// the caller. With two blocks the names are "CSD0" and "CSD1", one character longer than
        /// "CSD", so the padding drops from 24 to 23 and the value column stays in the same place
        /// in both layouts.
        /// </summary>
        private void GenerateCsdConfig(StringBuilder writer, CyECsdBlock block)
        {
            const int indentSize = 24;
            int alignSize = m_settings.Csd2xEnable ? indentSize - 1 : indentSize;

            // Argument {0} is the instance and {1} the block name; later pairs are a padded macro
            // suffix and its value. IDAC gain, precharge source and shield delay become
            // instance-prefixed macro names, the other three become unsigned literals.
            writer.AppendFormat("#define {0}_{1}_{2} ({0}_{3})\r\n#define {0}_{1}_{4} ({5}u)\r\n" +
                                "#define {0}_{1}_{6} ({7}u)\r\n#define {0}_{1}_{8} ({0}_{9})\r\n#define {0}_{1}_{10} ({0}_{11})\r\n" +
                                "#define {0}_{1}_{12} ({13}u)",
                m_instanceName,
                GetCsdBlockName(block),
                "IDAC_GAIN".PadRight(alignSize), CsdIdacGainFormat(block),
                "SHIELD_EN".PadRight(alignSize), m_settings.GetCsdShieldEnable(block) ? "1" : "0",
                "SHIELD_TANK_EN".PadRight(alignSize), m_settings.GetCsdShieldTankEnable(block) ? "1" : "0",
                "CSH_PRECHARGE_SRC".PadRight(alignSize), CyApiFormat.ShieldPrechargeSourceFormat(m_settings.GetCsdShieldPrechargeSource(block)),
                "SHIELD_DELAY".PadRight(alignSize), CsdShieldDelayFormat(block),
                "TOTAL_SHIELD_COUNT".PadRight(alignSize), m_settings.GetCsdTotalShieldPinCount(block));
        }

        /// <summary>
        /// The second block is appended only when dual CSD is enabled, after a line break.
        /// </summary>
        private string GetCsdConfig()
        {
            StringBuilder builder = new StringBuilder();

            GenerateCsdConfig(builder, CyECsdBlock.CSD0);

            if (m_settings.Csd2xEnable)
            {
                builder.AppendLine();
                GenerateCsdConfig(builder, CyECsdBlock.CSD1);
            }

            return builder.ToString();
        }

        private void CollectCsdApi(Dictionary<string, string> paramDict)
        {
            paramDict.Set("CsdTuningMode", GetCsdTuningMode());
            paramDict.Set("CsdIdacAutoCalibrateEnable", GetCsdIdacAutoCalibrateEnable());
            paramDict.Set("CsdIdacCompEnable", GetCsdIdacCompEnable());
            paramDict.Set("CsdDedicatedIdacCompEnable", GetCsdDedicatedIdacCompEnable());
            paramDict.Add("CsdScanSpeedDivider", GetCsdScanSpeedDivider());
            paramDict.Set("CsdSenseClockSource", GetCsdSenseClockSource());
            paramDict.Set("CsdSenseClockDivider", GetCsdSenseClockDivider());
            paramDict.Set("CsdInactiveSensorConnection", GetCsdInactiveSensorConnection());
            paramDict.Set("CsdIdacConfig", GetCsdIdacConfig());
            paramDict.Set("CsdInitSwitchRes", GetCsdInitSwitchRes());
            paramDict.Set("CsdShieldSwitchRes", GetCsdShieldSwitchRes());
            paramDict.Add("CsdVrefMv", GetCsdVrefMv());
            paramDict.Add("CsdGain", GetCsdGain());
            paramDict.Add("CsdConfig", GetCsdConfig());
        }

        #endregion

        #region CSX API Helpers

        private string GetCsxScanSpeedDivider()
        {
            return m_parameters.ClockQuery.GetCsxModClockDivider().ToString();
        }

        /// <summary>
        /// Only the V2 block has a selectable TX clock source; other blocks always use the direct (undivided) clock.
        /// </summary>
        private string GetCsxTxClockSource()
        {
            CyEClockSource value = m_parameters.ToolQuery.IsCsdV2
                ? m_settings.CsxTxClockSource
                : CyEClockSource.Direct;

            string mode = CyApiFormat.ClockSourceFormat(value);
            return string.Format("{0}_{1}", m_instanceName, mode);
        }

        private string GetCsxTxClockDivider()
        {
            return m_parameters.ClockQuery.GetCsxTxClockDivider().ToString();
        }

        private string GetCsxIdacAutoCalibrateEnable()
        {
            return m_settings.HasCsxWidgets && m_settings.CsxIdacAutoCalibrateEnable ? "1" : "0";
        }

        private int GetCsxIdacBitsUsed()
        {
            return m_parameters.ToolQuery.IsCsdV2
                ? m_settings.CsxIdacBitsUsedV2
                : m_settings.CsxIdacBitsUsedV1;
        }

        /// <summary>
        /// Uses the same alignment rule as the CSD config, with "CSX" against "CSX0"/"CSX1", but
        /// writes only the IDAC gain line for each block.
        /// </summary>
        private void GenerateCsxConfig(StringBuilder writer, CyECsdBlock block)
        {
            const int indentSize = 24;
            int alignSize = m_settings.Csx2xEnable ? indentSize - 1 : indentSize;

            writer.AppendFormat("#define {0}_{1}_{2} ({0}_{3})", m_instanceName, GetCsxBlockName(block),
                "IDAC_GAIN".PadRight(alignSize), IdacGainFormat(CyESensingMode.CSX, block));
        }

        private string GetCsxConfig()
        {
            StringBuilder csxConfig = new StringBuilder();

            GenerateCsxConfig(csxConfig, CyECsdBlock.CSD0);

            if (m_settings.Csx2xEnable)
            {
                csxConfig.AppendLine();
                GenerateCsxConfig(csxConfig, CyECsdBlock.CSD1);
            }

            return csxConfig.ToString();
        }

        private string GetCsxInitSwitchRes()
        {
            string value = CyApiFormat.InitSwitchResFormat(m_settings.CsxInitSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        /// <summary>
        /// Returns the largest row count among CSX touchpads, or 0 when there are none; other CSX
        /// widgets are not counted.
        /// </summary>
        private int GetCsxMaxTxPhaseLength()
        {
            int maxTxRows = 0;
            int rowCount;

            foreach (CyWidget widget in m_widgets)
            {
                if (widget.IsCsxTouchpad)
                {
                    rowCount = widget.RowCount;

                    if (rowCount > maxTxRows)
                    {
                        maxTxRows = rowCount;
                    }
                }
            }

            return maxTxRows;
        }

        private void CollectCsxApi(Dictionary<string, string> paramDict)
        {
            paramDict.Add("CsxScanSpeedDivider", GetCsxScanSpeedDivider());
            paramDict.Set("CsxTxClockSource", GetCsxTxClockSource());
            paramDict.Add("CsxTxClockDivider", GetCsxTxClockDivider());
            paramDict.Set("CsxIdacAutoCalibrateEnable", GetCsxIdacAutoCalibrateEnable());
            paramDict.Add("CsxIdacBitsUsed", GetCsxIdacBitsUsed().ToString());
            paramDict.Add("CsxConfig", GetCsxConfig());
            paramDict.Set("CsxInitSwitchRes", GetCsxInitSwitchRes());
            paramDict.Add("CsxMaxTxPhaseLength", GetCsxMaxTxPhaseLength().ToString());
        }

        #endregion

        #region Filter API

        private string GetBaselineType()
        {
            string value = CyApiFormat.BaselineTypeFormat(m_settings.BaselineType);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        /// <summary>
        /// Regular and proximity IIR baseline types are formatted independently, and each becomes
        /// an instance-prefixed macro name.
        /// </summary>
        private string GetRegularIirFilterBaselineType()
        {
            string value = CyApiFormat.IirBaselineTypeFormat(m_settings.RegularIirFilterBaselineType);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetProxIirFilterBaselineType()
        {
            string value = CyApiFormat.IirBaselineTypeFormat(m_settings.ProxIirFilterBaselineType);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        /// <summary>
        /// Standard maps to a shift of 0 and Performance to 8; any other enum value throws, which
        /// aborts the whole collection.
        /// </summary>
        private static int GetIirBaselineShift(CyEIirBaselineFilter filter)
        {
            switch (filter)
            {
                case CyEIirBaselineFilter.BaselineStandard:
                    return 0;

                case CyEIirBaselineFilter.BaselinePerformance:
                    return 8;

                default:
                    throw new ArgumentException("filter");
            }
        }

        private string GetRegularIirFilterBaselineShift()
        {
            return GetIirBaselineShift(m_settings.RegularIirFilterBaselineType).ToString();
        }

        private string GetProxIirFilterBaselineShift()
        {
            return GetIirBaselineShift(m_settings.ProxIirFilterBaselineType).ToString();
        }

        /// <summary>
        /// Yields "1" only when regular sensors exist and at least one regular filter is on or
        /// doxygen mode is set; without regular sensors doxygen mode does not force it.
        /// GetProxFilterEnable applies the same rule to proximity sensors.
        /// </summary>
        private string GetRegularFilterEnable()
        {
            if (m_regularSensorEnable && (m_settings.RegularIirFilterEnable || m_settings.RegularMedianFilterEnable ||
                m_settings.RegularAverageFilterEnable || m_settings.RegularCustomFilterEnable || m_doxygenMode))
            {
                return "1";
            }

            return "0";
        }

        private string GetProxFilterEnable()
        {
            if (m_proxSensorEnable && (m_settings.ProxIirFilterEnable || m_settings.ProxMedianFilterEnable ||
                m_settings.ProxAverageFilterEnable || m_settings.ProxCustomFilterEnable || m_doxygenMode))
            {
                return "1";
            }

            return "0";
        }

        private string GetRegularIirFilterRawCountType()
        {
            string value = CyApiFormat.IirRawCountTypeFormat(m_settings.RegularIirFilterRawCountType);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetProxIirFilterRawCountType()
        {
            string value = CyApiFormat.IirRawCountTypeFormat(m_settings.ProxIirFilterRawCountType);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        /// <summary>
        /// Takes the largest numeric scan-resolution value among widgets whose filter sensor kind
        /// matches, or 0 when no widget matches.
        /// </summary>
        private int GetMaxResolution(CyESensorProxKind fltrType)
        {
            int maxResolution = 0;
            CyEScanResolution resolution;
            int resolutionVal;

            foreach (CyWidget widget in m_widgets)
            {
                if (CyCsUtils.GetFilterSensorType(widget.Type) == fltrType)
                {
                    resolution = widget.Properties.ScanResolution;
                    resolutionVal = (int)resolution;

                    if (resolutionVal > maxResolution)
                    {
                        maxResolution = resolutionVal;
                    }
                }
            }

            return maxResolution;
        }

        /// <summary>
        /// Memory mode shifts by the headroom the largest resolution leaves in 16 bits: a maximum
        /// resolution value of 12 gives 16 - 12 = 4, and with no matching widget the shift is 16.
        /// </summary>
        private int GetIirRawCountShift(CyEIirRawCountFilter filter, CyESensorProxKind fltrType)
        {
            switch (filter)
            {
                case CyEIirRawCountFilter.RawCountStandard:
                    return 0;

                case CyEIirRawCountFilter.RawCountPerformance:
                    return 8;

                case CyEIirRawCountFilter.RawCountMemory:
                    int maxResolution = GetMaxResolution(fltrType);
                    return 16 - maxResolution;

                default:
                    throw new ArgumentException("filter");
            }
        }

        private string GetRegularIirFilterRawCountShift()
        {
            return GetIirRawCountShift(m_settings.RegularIirFilterRawCountType, CyESensorProxKind.Regular).ToString();
        }

        private string GetProxIirFilterRawCountShift()
        {
            return GetIirRawCountShift(m_settings.ProxIirFilterRawCountType, CyESensorProxKind.Proximity).ToString();
        }

        /// <summary>
        /// Only 2 and 4 samples are accepted; the number becomes the suffix of a macro name such as
        /// "{instance}_AVERAGE_FILTER_LEN_4".
        /// </summary>
        private static int GetAverageFilterSampleSize(CyEAverageFilterSampleSize sample)
        {
            switch (sample)
            {
                case CyEAverageFilterSampleSize.Sample2:
                    return 2;

                case CyEAverageFilterSampleSize.Sample4:
                    return 4;

                default:
                    throw new ArgumentException("sample");
            }
        }

        private string GetRegularAverageFilterLength()
        {
            int sampleSize = GetAverageFilterSampleSize(m_settings.RegularAverageFilterSampleSize);

            return string.Format("{0}_{1}_{2}", m_instanceName, "AVERAGE_FILTER_LEN", sampleSize);
        }

        private string GetProxAverageFilterLength()
        {
            int sampleSize = GetAverageFilterSampleSize(m_settings.ProxAverageFilterSampleSize);

            return string.Format("{0}_{1}_{2}", m_instanceName, "AVERAGE_FILTER_LEN", sampleSize);
        }

        /// <summary>
        /// Builds a typedef whose members depend on which regular filters are on: IIR history (plus
        /// a low byte in Performance raw-count mode), a median history array and an average history
        /// array. emptyStruct records whether any member was written; if none was, a placeholder
        /// member is added, because standard C allows no struct without members. Nothing is written
        /// when there are no regular sensors.
        /// </summary>
        private void GenerateRegularFilterChannelStruct(StringBuilder writer)
        {
            if (!m_regularSensorEnable)
            {
                return;
            }

            bool emptyStruct = true;

            writer.Append(@"
/***************************************************************************//**
* \brief Declare filter channel structure for regular sensors
*******************************************************************************/
typedef struct
{");

            if (m_settings.RegularIirFilterEnable || m_doxygenMode)
            {
                // The first member needs no separator; each later member gets an extra line break
                // before its text.
                if (emptyStruct)
                {
                    emptyStruct = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.Append(@"
    /**
     *  IIR filter history
     */
    uint16 iirHistory;");

                if (m_settings.RegularIirFilterRawCountType == CyEIirRawCountFilter.RawCountPerformance ||
                    m_doxygenMode)
                {
                    writer.Append(@"

    /**
     *  IIR filter history low byte in case Performance method is chosen for
     *  calculation fraction storage
     */
    uint8  iirHistoryLow;");
                }
            }

            if (m_settings.RegularMedianFilterEnable || m_doxygenMode)
            {
                if (emptyStruct)
                {
                    emptyStruct = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.AppendFormat(@"

    /**
     *  Median filter history array contains two words per sensors
     */
    uint16 medHistory[{0}_{1}];", m_instanceName, "REGULAR_MEDIAN_LEN");
            }

            if (m_settings.RegularAverageFilterEnable || m_doxygenMode)
            {
                if (emptyStruct)
                {
                    emptyStruct = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.AppendFormat(@"
    /**
     *  Average filter history array contains one or three words per sensors
     */
    uint16 avgHistory[{0}_{1}];", m_instanceName, "REGULAR_AVERAGE_LEN");
            }

            if (emptyStruct)
            {
                writer.Append(@"
    uint16 notUsed;");
            }

            // Doubled braces are literal braces in a format string; the instance-prefixed name
            // closes the typedef.
            writer.AppendFormatLine(@"
}} {0}_{1};", m_instanceName, REGULAR_FLTR_CHANNEL_STRUCT);
        }

        /// <summary>
        /// Mirrors the regular version for proximity sensors, sizing the history arrays with the
        /// PROX_MEDIAN_LEN and PROX_AVERAGE_LEN macros.
        /// </summary>
        private void GenerateProxFilterChannelStruct(StringBuilder writer)
        {
            if (!m_proxSensorEnable)
            {
                return;
            }

            bool emptyStruct = true;

            writer.Append(@"
/***************************************************************************//**
* \brief Declare filter channel structure for proximity sensors
*******************************************************************************/
typedef struct
{");

            if (m_settings.ProxIirFilterEnable || m_doxygenMode)
            {
                if (emptyStruct)
                {
                    emptyStruct = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.Append(@"
    /**
     *  IIR filter history
     */
    uint16 iirHistory;");

                if (m_settings.ProxIirFilterRawCountType == CyEIirRawCountFilter.RawCountPerformance || m_doxygenMode)
                {
                    writer.Append(@"
    /**
     *  IIR filter history low byte in case Performance method is chosen for
     *  calculation fraction storage
     */
    uint8  iirHistoryLow;");
                }
            }

            if (m_settings.ProxMedianFilterEnable || m_doxygenMode)
            {
                if (emptyStruct)
                {
                    emptyStruct = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.AppendFormat(@"
    /**
     *  Median filter history array contains two words per sensors
     */
    uint16 medHistory[{0}_{1}];", m_instanceName, "PROX_MEDIAN_LEN");
            }

            if (m_settings.ProxAverageFilterEnable || m_doxygenMode)
            {
                if (emptyStruct)
                {
                    emptyStruct = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.AppendFormat(@"
    /**
     *  Average filter history array contains one or three words per sensors
     */
    uint16 avgHistory[{0}_{1}];", m_instanceName, "PROX_AVERAGE_LEN");
            }

            if (emptyStruct)
            {
                writer.Append(@"
    uint16 notUsed;");
            }

            writer.AppendFormatLine(@"
}} {0}_{1};", m_instanceName, PROX_FLTR_CHANNEL_STRUCT);
        }

        /// <summary>
        /// Wraps the channel struct in an array with one entry per scan frequency, sized by the
        /// NUM_SCAN_FREQS macro; it names the channel typedef, which must be emitted before it.
        /// </summary>
        private void GenerateRegularFilterStruct(StringBuilder writer)
        {
            if (!m_regularSensorEnable)
            {
                return;
            }

            writer.AppendFormatLine(@"
/***************************************************************************//**
* \brief Declare filter structure for regular sensors
*******************************************************************************/
typedef struct
{{
    /**
     *  Array of {0}_{1} for each available scan frequency
     */
    {0}_{1} regularChannel[{0}_{2}];
}} {0}_{3};", m_instanceName, REGULAR_FLTR_CHANNEL_STRUCT, "NUM_SCAN_FREQS", REGULAR_FLTR_STRUCT);
        }

        private void GenerateProxFilterStruct(StringBuilder writer)
        {
            if (!m_proxSensorEnable)
            {
                return;
            }

            writer.AppendFormatLine(@"
/***************************************************************************//**
* \brief Declare filter structure for proximity sensors
*******************************************************************************/
typedef struct
{{
    /**
    *  Array of {0}_{1} for each available scan frequency
    */
    {0}_{1} proxChannel[{0}_{2}];
}} {0}_{3};
", m_instanceName, PROX_FLTR_CHANNEL_STRUCT, "NUM_SCAN_FREQS", PROX_FLTR_STRUCT);
        }

        /// <summary>
        /// The union always carries a void pointer; typed pointers are added only for sensor kinds
        /// whose filter struct is generated, so it never names an undeclared type.
        /// </summary>
        private void GeneratePtrFilterVariant(StringBuilder writer)
        {
            writer.Append(@"
/***************************************************************************//**
* \brief Declare union for filter structure variants
*******************************************************************************/
typedef union
{
    /**
     *  Pointer to void type
     */
    void *ptr;");

            if (m_regularSensorEnable)
            {
                writer.AppendFormat(@"

    /**
     *  Pointer to {0}_{1} type
     */
    {0}_{1} *ptrRegular;", m_instanceName, REGULAR_FLTR_STRUCT);
            }

            if (m_proxSensorEnable)
            {
                writer.AppendFormat(@"

    /**
     *  Pointer to {0}_{1} type
     */
    {0}_{1} *ptrProx;", m_instanceName, PROX_FLTR_STRUCT);
            }

            writer.AppendFormatLine(@"
}} {0}_{1};", m_instanceName, PTR_FILTER_VARIANT);
        }

        /// <summary>
        /// The order matters in C: channel typedefs first, then the structs that contain them, then
        /// the union that points at those structs.
        /// </summary>
        private string GetFilterStruct()
        {
            StringBuilder filterStruct = new StringBuilder();

            GenerateRegularFilterChannelStruct(filterStruct);
            GenerateProxFilterChannelStruct(filterStruct);
            GenerateRegularFilterStruct(filterStruct);
            GenerateProxFilterStruct(filterStruct);
            GeneratePtrFilterVariant(filterStruct);

            return filterStruct.ToString();
        }

        /// <summary>
        /// Baseline and raw-count shifts are computed even when the matching sensors or filters are
        /// off, so an unsupported enum value throws regardless.
        /// </summary>
        private void CollectFilterApi(Dictionary<string, string> paramDict)
        {
            paramDict.Set("BaselineType", GetBaselineType());
            paramDict.Set("RegularIirFilterBaselineType", GetRegularIirFilterBaselineType());
            paramDict.Set("ProxIirFilterBaselineType", GetProxIirFilterBaselineType());
            paramDict.Add("RegularIirFilterBaselineShift", GetRegularIirFilterBaselineShift());
            paramDict.Add("ProxIirFilterBaselineShift", GetProxIirFilterBaselineShift());

            paramDict.Add("RegularSensorEnable", m_regularSensorEnable ? "1" : "0");
            paramDict.Add("ProximitySensorEnable", m_proxSensorEnable ? "1" : "0");

            paramDict.Add("RegularFilterEnable", GetRegularFilterEnable());
            paramDict.Add("ProxFilterEnable", GetProxFilterEnable());
            paramDict.Set("RegularIirFilterRawCountType", GetRegularIirFilterRawCountType());
            paramDict.Set("ProxIirFilterRawCountType", GetProxIirFilterRawCountType());
            paramDict.Add("RegularIirFilterRawCountShift", GetRegularIirFilterRawCountShift());
            paramDict.Add("ProxIirFilterRawCountShift", GetProxIirFilterRawCountShift());
            paramDict.Add("RegularAverageFilterLength", GetRegularAverageFilterLength());
            paramDict.Add("ProxAverageFilterLength", GetProxAverageFilterLength());

            paramDict.Add("FilterStruct", GetFilterStruct());
        }

        #endregion

        #region Common Helpers

        /// <summary>
        /// Single-block layouts use the bare name "CSD" for block 0; block 1 is always "CSD1",
        /// whatever the dual flag says.
        /// </summary>
        private string GetCsdBlockName(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return m_settings.Csd2xEnable ? "CSD0" : "CSD";

                case CyECsdBlock.CSD1:
                    return "CSD1";

                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Same rule as GetCsdBlockName, but keyed on the dual CSX flag.
        /// </summary>
        private string GetCsxBlockName(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return m_settings.Csx2xEnable ? "CSX0" : "CSX";

                case CyECsdBlock.CSD1:
                    return "CSX1";

                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// Shared by the CSX config; the sensing mode is passed through so the settings return the
        /// gain for that mode and block.
        /// </summary>
        private string IdacGainFormat(CyESensingMode mode, CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                CyEIdacGainV2 value = m_settings.GetIdacGainV2(mode, block);
                return CyApiFormat.IdacGainV2Format(value);
            }
            else
            {
                CyEIdacGainV1 value = m_settings.GetIdacGainV1(mode, block);
                return CyApiFormat.IdacGainV1Format(value);
            }
        }

        /// <summary>
        /// Maps a bit count to the smallest unsigned C type: 0 to 8 gives uint8, 9 to 16 uint16, 17
        /// to 32 uint32; negative counts and counts above 32 throw. Example: 12 gives uint16.
        /// </summary>
        private static string GetApiTypeForBitSize(int bitSize)
        {
            if (bitSize < 0)
            {
                throw new ArgumentException("bitSize");
            }

            if (bitSize <= 8)
            {
                return "uint8";
            }

            if (bitSize <= 16)
            {
                return "uint16";
            }

            if (bitSize <= 32)
            {
                return "uint32";
            }

            throw new ArgumentException("bitSize");
        }

        #endregion

        #region General API Helpers

        /// <summary>
        /// The threshold size enum is used as a numeric bit count, both for the size macro and,
        /// through GetApiTypeForBitSize, for the C type.
        /// </summary>
        private string GetThresholdSize()
        {
            string value = CyApiFormat.BitSizeFormat((int)m_settings.ActualThresholdSize);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetThresholdType()
        {
            return GetApiTypeForBitSize((int)m_settings.ActualThresholdSize);
        }

        private string GetLowBaselineResetSize()
        {
            string value = CyApiFormat.BitSizeFormat((int)m_settings.LowBaselineResetSize);
            return string.Format("{0}_{1}", m_instanceName, value);
        }

        private string GetLowBaselineResetType()
        {
            return GetApiTypeForBitSize((int)m_settings.LowBaselineResetSize);
        }

        /// <summary>
        /// Writes IsCsdV2SSC6to10 from the tool query as "1" or "0".
        /// </summary>
        private string GetCsdV2Ref9P6Enable()
        {
            return m_parameters.ToolQuery.IsCsdV2SSC6to10 ? "1" : "0";
        }

        private void CollectGeneralApi(Dictionary<string, string> paramDict)
        {
            paramDict.Set("ThresholdSize", GetThresholdSize());
            paramDict.Add("ThresholdType", GetThresholdType());
            paramDict.Set("LowBaselineResetSize", GetLowBaselineResetSize());
            paramDict.Set("LowBaselineResetType", GetLowBaselineResetType());
            paramDict.Add("CsdV2Ref9P6Enable", GetCsdV2Ref9P6Enable());
        }

        #endregion

        #region IO Helpers

        /// <summary>
        /// Writes the nine initializer fields of one IO entry after the opening brace written by
        /// the caller: HSIOM, PC, DR and PS register pointers, HSIOM mask, pin mask, HSIOM shift,
        /// pin shift and the pin shift times three. Real pins reference per-pin macros built from
        /// instance, pin instance name and pin index; dummy pins get zero pointers and zeros, so
        /// the array still holds one entry per IO in order.
        /// </summary>
        private void GenerateIoElement(StringBuilder writer, CyPin pin)
        {
            string instance = m_instanceName;

            if (!pin.IsDummy)
            {
                writer.AppendFormatLine(@"
        (reg32 *){0}_{1}__{2}__HSIOM,
        (reg32 *){0}_{1}__{2}__PC,
        (reg32 *){0}_{1}__{2}__DR,
        (reg32 *){0}_{1}__{2}__PS,
        {0}_{1}__{2}__HSIOM_MASK,
        {0}_{1}__{2}__MASK,
        {0}_{1}__{2}__HSIOM_SHIFT,
        (uint8){0}_{1}__{2}__SHIFT,
        (uint8){0}_{1}__{2}__SHIFT * 3u,", instance, pin.InstName, pin.Index);
            }
            else
            {
                writer.AppendLine(@"
        (reg32 *)0u,
        (reg32 *)0u,
        (reg32 *)0u,
        (reg32 *)0u,
        0u,
        0u,
        0u,
        (uint8)0u,
        (uint8)0u,");
            }
        }

        private void GenerateIoElementWithComment(StringBuilder writer, CyIo io, int index)
        {
            writer.AppendFormat("    {{ /* {0}: {1} */", index, io.Comment);
            GenerateIoElement(writer, io.Pin);
            writer.AppendLine("    },");
        }

        /// <summary>
        /// Entries follow IoList order, and the comment index is the position in that list.
        /// </summary>
        private void GenerateIoInit(StringBuilder writer)
        {
            for (int index = 0; index < m_parameters.Pins.IoList.Count; index++)
            {
                CyIo io = m_parameters.Pins.IoList[index];
                GenerateIoElementWithComment(writer, io, index);
            }
        }

        #endregion

        #region Shield IO Helpers

        /// <summary>
        /// Emits seven fields matching the SHIELD_IO_STRUCT member order: hsiomPtr, pcPtr, drPtr,
        /// hsiomMask, hsiomShift, drShift and shift. Unlike GenerateIoElement it has no PS pointer
        /// or pin mask, and it builds macro names from the pin name rather than the pin index.
        /// </summary>
        private void GenerateShieldIoElement(StringBuilder writer, CyPin pin)
        {
            string instance = m_instanceName;
            writer.AppendFormatLine(@"
        (reg32 *){0}_{1}__{2}__HSIOM,
        (reg32 *){0}_{1}__{2}__PC,
        (reg32 *){0}_{1}__{2}__DR,
        {0}_{1}__{2}__HSIOM_MASK,
        {0}_{1}__{2}__HSIOM_SHIFT,
        (uint8){0}_{1}__{2}__SHIFT,
        (uint8){0}_{1}__{2}__SHIFT * 3u,", instance, pin.InstName, pin.Name);
        }

        /// <summary>
        /// With dual CSD each block has its own shield pin instance; with one block the Shield
        /// instance is returned whatever block is passed.
        /// </summary>
        private CyEPinInstance GetShieldPinInstance(CyECsdBlock block)
        {
            if (m_settings.Csd2xEnable)
            {
                switch (block)
                {
                    case CyECsdBlock.CSD0:
                        return CyEPinInstance.Shield0;

                    case CyECsdBlock.CSD1:
                        return CyEPinInstance.Shield1;

                    default:
                        throw new ArgumentException("block");
                }
            }

            return CyEPinInstance.Shield;
        }

        /// <summary>
        /// Shield IO is generated for a block only with CSD widgets, the block's shield enabled and
        /// at least one shield pin; block 1 also needs dual CSD.
        /// </summary>
        private bool ShouldGenerateShieldIo(CyECsdBlock block)
        {
            if (!m_settings.HasCsdWidgets)
            {
                return false;
            }

            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return m_settings.Csd0ShieldEnable && m_settings.Csd0TotalShieldCount > 0;

                case CyECsdBlock.CSD1:
                    return m_settings.Csd2xEnable && m_settings.Csd1ShieldEnable && m_settings.Csd1TotalShieldCount > 0;

                default:
                    throw new ArgumentException("block");
            }
        }

        /// <summary>
        /// The typedef appears when either block needs shield IO or doxygen mode is on; its members
        /// must stay in the order GenerateShieldIoElement writes them.
        /// </summary>
        private void GenerateShieldIoStruct(StringBuilder writer)
        {
            if (ShouldGenerateShieldIo(CyECsdBlock.CSD0) ||
                ShouldGenerateShieldIo(CyECsdBlock.CSD1) ||
                m_doxygenMode)
            {
                writer.AppendFormatLine(@"
/***************************************************************************//**
* \brief Declares the Flash IO structure for Shield electrodes
*******************************************************************************/
typedef struct
{{
    /**
     *  Pointer to the HSIOM configuration register of the IO.
     */
    reg32  * hsiomPtr;

    /**
     *  Pointer to the port configuration register of the IO.
     */
    reg32  * pcPtr;

    /**
     *  Pointer to the port data register of the IO.
     */
    reg32  * drPtr;

    /**
     *  IO mask in the HSIOM configuration register.
     */
    uint32   hsiomMask;

    /**
     *  Position of the IO configuration bits in the HSIOM register.
     */
    uint8    hsiomShift;

    /**
     *  Position of the IO configuration bits in the DR and PS registers.
     */
    uint8    drShift;

    /**
     *  Position of the IO configuration bits in the PC register.
     */
    uint8    shift;
}} {0}_{1};
", m_instanceName, SHIELD_IO_STRUCT);
            }
        }

        /// <summary>
        /// Follows the same single/dual rule as GetShieldPinInstance, so the extern declaration and
        /// the definition use the same name.
        /// </summary>
        private string GetShieldIoVarName(CyECsdBlock block)
        {
            if (m_settings.Csd2xEnable)
            {
                switch (block)
                {
                    case CyECsdBlock.CSD0:
                        return "shield0IoList";

                    case CyECsdBlock.CSD1:
                        return "shield1IoList";

                    default:
                        throw new ArgumentException("block");
                }
            }

            return "shieldIoList";
        }

        /// <summary>
        /// The extern is sized by the block's TOTAL_SHIELD_COUNT macro, for example
        /// "{instance}_CSD0_TOTAL_SHIELD_COUNT" in dual mode.
        /// </summary>
        private void GenerateShieldIoBlockVar(StringBuilder writer, CyECsdBlock block)
        {
            if (ShouldGenerateShieldIo(block))
            {
                writer.AppendFormatLine(@"extern const {0}_{1}
    {0}_{2}[{0}_{3}_{4}];", m_instanceName, SHIELD_IO_STRUCT, GetShieldIoVarName(block), GetCsdBlockName(block),
                    "TOTAL_SHIELD_COUNT");
            }
        }

        private void GenerateShieldIoVar(StringBuilder writer)
        {
            GenerateShieldIoBlockVar(writer, CyECsdBlock.CSD0);
            GenerateShieldIoBlockVar(writer, CyECsdBlock.CSD1);
        }

        /// <summary>
        /// The C array length comes from the TOTAL_SHIELD_COUNT macro while the loop count comes
        /// from the settings; both describe the same block's shield pin count.
        /// </summary>
        private void GenerateShieldIoBlockInit(StringBuilder writer, CyECsdBlock block)
        {
            if (!ShouldGenerateShieldIo(block))
            {
                return;
            }

            writer.AppendFormatLine(@"
/**
 *  Array of pointers to the shield electrode specific register
 */
const {0}_{1} {0}_{2}[{0}_{3}_{4}] =", m_instanceName, SHIELD_IO_STRUCT, GetShieldIoVarName(block),
                GetCsdBlockName(block), "TOTAL_SHIELD_COUNT");

            writer.AppendLine("{");

            int shieldCount = m_settings.GetCsdTotalShieldPinCount(block);

            // Each entry builds a new pin object from the block's shield instance and the loop
            // index, 0 to count - 1.
            for (int index = 0; index < shieldCount; index++)
            {
                CyEPinInstance inst = GetShieldPinInstance(block);
                CyPin pin = new CyPin(inst, index);

                writer.Append("    {");
                GenerateShieldIoElement(writer, pin);
                writer.AppendLine("    },");
            }

            writer.Append("};");
        }

        private void GenerateShieldIoInit(StringBuilder writer)
        {
            GenerateShieldIoBlockInit(writer, CyECsdBlock.CSD0);
            GenerateShieldIoBlockInit(writer, CyECsdBlock.CSD1);
        }

        #endregion

        #region ADC input channels helpers

        /// <summary>
        /// The ADC IO arrays depend only on the ADC enable setting.
        /// </summary>
        private bool ShouldGenerateAdcIo()
        {
            return m_settings.AdcEnable;
        }

        private void GenerateAdcIoVar(StringBuilder writer)
        {
            if (!ShouldGenerateAdcIo())
            {
                return;
            }

            writer.AppendFormatLine(@"extern const {0}_{1} {0}_adcIoList[{0}_{2}];", m_instanceName, FLASH_IO_STRUCT,
                "ADC_TOTAL_CHANNELS");
        }

        /// <summary>
        /// Entries use the same nine-field layout as the sensor IO list and follow the order
        /// returned by GetAdcPins.
        /// </summary>
        private void GenerateAdcIoInit(StringBuilder writer)
        {
            if (!ShouldGenerateAdcIo())
            {
                return;
            }

            writer.AppendFormatLine(@"
/**
 *  Array of pointers to the ADC input channels specific register
 */
const {0}_{1} {0}_adcIoList[{0}_{2}] =", m_instanceName, FLASH_IO_STRUCT, "ADC_TOTAL_CHANNELS");

            writer.AppendLine("{");

            foreach (CyPin pin in m_parameters.Pins.GetAdcPins())
            {
                writer.Append("    {");
                GenerateIoElement(writer, pin);
                writer.AppendLine("    },");
            }

            writer.AppendLine("};").AppendLine();
        }
        #endregion

        /// <summary>
        /// Produces six keys. The shield extern and init keys are empty strings when no block needs
        /// shield IO, the struct key too unless doxygen mode is on, and both ADC keys are empty
        /// when the ADC is disabled.
        /// </summary>
        private void CollectIoApi(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();

            writer.Clear();
            GenerateIoInit(writer);
            paramDict.Add("IoInit", writer.ToString());

            writer.Clear();
            GenerateShieldIoStruct(writer);
            paramDict.Add("ShieldIoStruct", writer.ToString());

            writer.Clear();
            GenerateShieldIoVar(writer);
            paramDict.Add("ShieldIoVar", writer.ToString());

            writer.Clear();
            GenerateShieldIoInit(writer);
            paramDict.Add("ShieldIoInit", writer.GetString());

            writer.Clear();
            GenerateAdcIoVar(writer);
            paramDict.Add("AdcIoVar", writer.ToString());

            writer.Clear();
            GenerateAdcIoInit(writer);
            paramDict.Add("AdcIoInit", writer.ToString());
        }

        #region Register Map Helpers

        private void GenerateRamRegisterMap(StringBuilder writer)
        {
            m_ram.GenerateRegisterMap(writer);
        }

        private void GenerateFlashRegisterMap(StringBuilder writer)
        {
            m_flash.GenerateRegisterMap(writer);
        }

        /// <summary>
        /// Each map writes its own text through GenerateRegisterMap; RAM is generated before flash.
        /// </summary>
        private void CollectRegisterMapApi(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();

            writer.Clear();
            GenerateRamRegisterMap(writer);
            paramDict.Add("RamRegisterMap", writer.ToString());

            writer.Clear();
            GenerateFlashRegisterMap(writer);
            paramDict.Add("FlashRegisterMap", writer.ToString());
        }

        /// <summary>
        /// Linear congruential generator over a 32-bit unsigned state that starts at zero, so every
        /// new instance yields the same sequence.
        /// </summary>
        private class CyRegRandom
        {
            private uint m_value;

            private void NextPlease()
            {
                // In C#'s default unchecked context the uint multiply-add wraps modulo 2^32; from
                // zero the first state is 0 * 0x41C64E6D + 0x3039 = 0x3039.
                m_value = m_value * 0x41C64E6DU + 0x3039U;
            }

            /// <summary>
            /// The state is advanced before formatting, so the initial zero state is never
            /// returned; the size decides how CyRegUtils formats the value.
            /// </summary>
            public string GetNextRand(CyERegSize size)
            {
                NextPlease();
                return CyRegUtils.FormatRegValue(m_value, size);
            }
        }

        /// <summary>
        /// Produces a stand-alone C test source: includes, then one function checking the RAM map
        /// and one checking the flash map, each walking its register group recursively. RAM
        /// registers get a generated value written and then asserted back; flash registers are only
        /// asserted against their configured values. Because the generator is a field, a second
        /// call produces different RAM values.
        /// </summary>
        public string GetRegisterMapSelfTestApi()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("/* Register map self-test API");
            builder.AppendLine(" * Auto-generated by the API customizer");
            builder.AppendLine(" */");
            builder.AppendLine("#include <unity.h>");
            builder.AppendLine("#include <stdio.h>");
            builder.AppendLine("#include <string.h>");
            builder.AppendLine("#include <cytypes.h>");
            builder.AppendLine();
            builder.AppendFormatLine("#include \"{0}_RegisterMap.h\"", m_instanceName);
            // The function body opens without a newline; each register item starts with its own
            // blank line.
            builder.AppendFormat(@"void {0}_RegRamSelfTest()
{{", m_instanceName);

            GenerateRegGroupSelfTestApi(builder, m_ram);
            builder.AppendLine(@"}");
            builder.AppendLine();

            builder.AppendFormat(@"void {0}_RegFlashSelfTest()
{{", m_instanceName);
            GenerateRegGroupSelfTestApi(builder, m_flash);
            builder.AppendLine(@"}");
            builder.AppendLine();

            return builder.ToString();
        }

        /// <summary>
        /// Depth-first walk: each item is emitted before its children, and any item that is itself
        /// a group is descended into; groups that are not registers emit nothing themselves.
        /// </summary>
        private void GenerateRegGroupSelfTestApi(StringBuilder writer, CyRegGroup regGroup)
        {
            foreach (CyRegItem regItem in regGroup)
            {
                GenerateRegItemSelfTestApi(writer, regItem);
                CyRegGroup regItemGroup = regItem as CyRegGroup;
                if (regItemGroup != null)
                {
                    GenerateRegGroupSelfTestApi(writer, regItemGroup);
                }
            }
        }

        /// <summary>
        /// Only CyRegister items produce text. The Unity assertion macro comes from the uppercased
        /// C type for the register size, so a type of uint16 gives TEST_ASSERT_EQUAL_UINT16.
        /// </summary>
        private void GenerateRegItemSelfTestApi(StringBuilder writer, CyRegItem regItem)
        {
            CyRegister reg = regItem as CyRegister;
            if (reg != null)
            {
                CyERegSize regSize = reg.ItemSize;
                string fullRegName = string.Format("{0}_{1}", m_instanceName, reg.Name);
                string regAddress = reg.ApiAddress;
                string regSelfTestType = CyRegUtils.GetApiTypeForRegSize(reg.ItemSize).ToUpper();

                writer.AppendLine();
                writer.AppendFormatLine("    /* {0} */", reg.Name);

                if (regItem.Location == CyERegLocation.Ram)
                {
                    // The same literal is written to the register and then compared, and each RAM
                    // register takes one step of the generator in walk order.
                    string randomValue = m_regRand.GetNextRand(regSize);
                    writer.AppendFormatLine("    {0} = {1};", regAddress, randomValue);
                    writer.AppendFormatLine("    TEST_ASSERT_EQUAL_{0}({1}, {2});", regSelfTestType, randomValue, regAddress);
                }
                else
                {
                    // Flash registers are only read and compared against the value held in the
                    // map.
                    string formattedValue = CyRegUtils.FormatRegValue(reg.Value, reg.ItemSize);
                    writer.AppendFormatLine("    TEST_ASSERT_EQUAL_{0}({1}, {2});", regSelfTestType, formattedValue, regAddress);
                }
            }
        }
        #endregion

        #region Scan Slot API Helpers

        /// <summary>
        /// The scan-slot list exists only in dual-block configurations.
        /// </summary>
        private bool ShouldGenerateScanSlotList()
        {
            return m_parameters.IsDualBlock();
        }

        /// <summary>
        /// In dual-block mode this is the number of scan slots; otherwise each electrode counts as
        /// one slot.
        /// </summary>
        private int GetTotalScanSlots()
        {
            if (m_parameters.IsDualBlock())
            {
                return m_parameters.ScanSlots.Count;
            }

            return m_parameters.Electrodes.Count;
        }

        private void GenerateScanSlotListVar(StringBuilder writer)
        {
            if (!ShouldGenerateScanSlotList())
            {
                return;
            }

            writer.AppendFormatLine(@"extern const {0}_{1} {0}_scanSlots[{0}_{2}];", m_instanceName, SCAN_SLOT_STRUCT,
                "TOTAL_SCAN_SLOTS");
        }

        /// <summary>
        /// Each slot becomes "{ widget, sensor, widget, sensor }", with the block 0 pair first and
        /// the block 1 pair second; a side with no sensor keeps NULL_INDEX in both its fields.
        /// Widget indexes are positions in the widget list, sensor indexes positions within their
        /// widget.
        /// </summary>
        private void GenerateScanSlotListInit(StringBuilder writer)
        {
            if (!ShouldGenerateScanSlotList())
            {
                return;
            }

            writer.AppendFormatLine(@"/**
 *  Array of scan slot structures
 */
const {0}_{1} {0}_scanSlots[{0}_{2}] =", m_instanceName, SCAN_SLOT_STRUCT, "TOTAL_SCAN_SLOTS");

            writer.AppendLine("{");

            int widIndex;
            int sensIndex;
            int shieldIndex;
            int sensEltdIndex;

            foreach (CyScanSlot slot in m_parameters.ScanSlots)
            {
                // All four indexes are reset for every slot so a value from the previous slot
                // cannot carry into this one.
                widIndex = NULL_INDEX;
                sensIndex = NULL_INDEX;
                shieldIndex = NULL_INDEX;
                sensEltdIndex = NULL_INDEX;

                CySensor sensor = slot.Csd0Sensor;

                if (sensor != null)
                {
                    CyWidget widget = sensor.Widget;

                    widIndex = m_widgets.IndexOf(widget);
                    sensIndex = widget.Sensors.IndexOf(sensor);
                }

                CySensor shield = slot.Csd1Sensor;

                if (shield != null)
                {
                    CyWidget widget = shield.Widget;

                    shieldIndex = m_widgets.IndexOf(widget);
                    sensEltdIndex = widget.Sensors.IndexOf(shield);
                }

                writer.AppendFormatLine("    {{ {0}u, {1}u, {2}u, {3}u, }},",
                    widIndex, sensIndex, shieldIndex, sensEltdIndex);
            }

            writer.AppendLine("};");
        }

        /// <summary>
        /// TotalScanSlots is always written; the two list keys are empty strings outside dual-block
        /// mode. Setting Length to 0 empties the builder just as Clear does.
        /// </summary>
        private void CollectScanSlotApi(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();

            paramDict.Add("TotalScanSlots", GetTotalScanSlots().ToString());

            writer.Length = 0;
            GenerateScanSlotListVar(writer);
            paramDict.Add("ScanSlotListVar", writer.ToString());

            writer.Length = 0;
            GenerateScanSlotListInit(writer);
            paramDict.Add("ScanSlotListInit", writer.ToString());
        }

        #endregion
        /// <summary>
        /// One pass over the widgets sets a flag per widget type and, for matrix buttons and
        /// touchpads, a flag per sensing mode; CSD widgets add their electrode count to
        /// TotalCsdSensors while CSX widgets add their sensor count to TotalCsxNodes. Example: a
        /// CSD slider with 5 electrodes and a CSX matrix with 12 sensors give 5, 12,
        /// SliderWidgetEnable 1 and CsxMatrixWidgetEnable 1.
        /// </summary>
        private void CollectWidgetsApi(Dictionary<string, string> paramDict)
        {
            int totalWidgets = 0;
            int totalCsdWidgets = 0;
            int totalCsdSensors = 0;
            int totalCsxWidgets = 0;
            int totalCsxNodes = 0;
            int totalElectrodes;
            int totalIoCount;

            bool buttonWidgetEnable = false;
            bool sliderWidgetEnable = false;
            bool matrixWidgetEnable = false;
            bool touchpadWidgetEnable = false;
            bool proximityWidgetEnable = false;

            bool csdMatrixWidgetEnable = false;
            bool csxMatrixWidgetEnable = false;
            bool csdTouchpadWidgetEnable = false;
            bool csxTouchpadWidgetEnable = false;

            bool csdGangedSensorEnable = false;
            bool csxGangedSensorEnable = false;

            int maxSensorsPerWidget;
            string sensorStatusType;

            foreach (CyWidget widget in m_widgets)
            {
                totalWidgets++;

                switch (widget.Type)
                {
                    case CyEWidgetType.Button:
                        buttonWidgetEnable = true;
                        break;

                    // Linear and radial sliders share one flag.
                    case CyEWidgetType.LinearSlider:
                    case CyEWidgetType.RadialSlider:
                        sliderWidgetEnable = true;
                        break;

                    case CyEWidgetType.MatrixButtons:
                        matrixWidgetEnable = true;
                        switch (widget.Mode)
                        {
                            case CyESensingMode.CSD:
                                csdMatrixWidgetEnable = true;
                                break;

                            case CyESensingMode.CSX:
                                csxMatrixWidgetEnable = true;
                                break;
                        }
                        break;

                    case CyEWidgetType.Touchpad:
                        touchpadWidgetEnable = true;
                        switch (widget.Mode)
                        {
                            case CyESensingMode.CSD:
                                csdTouchpadWidgetEnable = true;
                                break;

                            case CyESensingMode.CSX:
                                csxTouchpadWidgetEnable = true;
                                break;
                        }
                        break;

                    case CyEWidgetType.Proximity:
                        proximityWidgetEnable = true;
                        break;
                }

                // Mode counts are kept apart from the type flags, so a CSD touchpad sets
                // TouchpadWidgetEnable and also counts in TotalCsdWidgets.
                switch (widget.Mode)
                {
                    case CyESensingMode.CSD:
                        totalCsdWidgets++;
                        totalCsdSensors += widget.ElectrodeCount;
                        if (widget.HasGangedSensors)
                        {
                            csdGangedSensorEnable = true;
                        }
                        break;

                    case CyESensingMode.CSX:
                        totalCsxWidgets++;
                        totalCsxNodes += widget.SensorCount;
                        if (widget.HasGangedSensors)
                        {
                            csxGangedSensorEnable = true;
                        }
                        break;
                }
            }

            // The two counts come from different sources: every pin for TotalIoCount, IoList
            // entries for TotalElectrodes.
            totalIoCount = m_parameters.Pins.Count;
            totalElectrodes = m_parameters.Pins.IoList.Count;
            // The widest sensor-status field in the RAM map picks the status C type: a 10-bit
            // maximum gives uint16, and more than 32 throws.
            maxSensorsPerWidget = m_ram.GetSnsStatusMaxBitSize();
            sensorStatusType = GetApiTypeForBitSize(maxSensorsPerWidget);

            paramDict.Add("TotalWidgets", totalWidgets.ToString());
            paramDict.Add("TotalCsdWidgets", totalCsdWidgets.ToString());
            paramDict.Add("TotalCsdSensors", totalCsdSensors.ToString());
            paramDict.Add("TotalCsxWidgets", totalCsxWidgets.ToString());
            paramDict.Add("TotalCsxNodes", totalCsxNodes.ToString());
            paramDict.Add("TotalIoCount", totalIoCount.ToString());
            paramDict.Add("TotalElectrodes", totalElectrodes.ToString());

            paramDict.Add("ButtonWidgetEnable", buttonWidgetEnable ? "1" : "0");
            paramDict.Add("SliderWidgetEnable", sliderWidgetEnable ? "1" : "0");
            paramDict.Add("MatrixWidgetEnable", matrixWidgetEnable ? "1" : "0");
            paramDict.Add("TouchpadWidgetEnable", touchpadWidgetEnable ? "1" : "0");
            paramDict.Add("ProximityWidgetEnable", proximityWidgetEnable ? "1" : "0");

            paramDict.Add("CsdMatrixWidgetEnable", csdMatrixWidgetEnable ? "1" : "0");
            paramDict.Add("CsxMatrixWidgetEnable", csxMatrixWidgetEnable ? "1" : "0");
            paramDict.Add("CsdTouchpadWidgetEnable", csdTouchpadWidgetEnable ? "1" : "0");
            paramDict.Add("CsxTouchpadWidgetEnable", csxTouchpadWidgetEnable ? "1" : "0");
            paramDict.Add("CsdGangedSensorEnable", csdGangedSensorEnable ? "1" : "0");
            paramDict.Add("CsxGangedSensorEnable", csxGangedSensorEnable ? "1" : "0");

            paramDict.Add("MaxSensorsPerWidget", maxSensorsPerWidget.ToString());
            paramDict.Add("SensorStatusType", sensorStatusType);
        }

        #region Generate Global Defines

        /// <summary>
        /// Looks up the flash widget by widget name and returns its sensor-count macro name, so the
        /// widget's name must be a key of the flash map's WidgetDict.
        /// </summary>
        private string GetNumSensorsMacro(CyWidget widget)
        {
            return m_flash.WidgetDict[widget.Name].GetNumSensorsMacro();
        }

        /// <summary>
        /// Returns the longest ApiType length, or 0 for an empty sequence; callers use it as the
        /// padding width for aligned member declarations.
        /// </summary>
        private static int GetMaxApiTypeLength(IEnumerable<CyRegGroup> structList)
        {
            int result = 0;

            foreach (CyRegGroup item in structList)
            {
                if (item.ApiType.Length > result)
                {
                    result = item.ApiType.Length;
                }
            }

            return result;
        }

        /// <summary>
        /// Macros are padded to column 48, like the per-widget defines below.
        /// </summary>
        private void GenerateRamGlobalDefines(StringBuilder writer)
        {
            m_ram.GenerateRegMacro(writer, 48);
        }

        #endregion

        #region Data Structure

        private static void GenerateWidgetDefinesHeader(StringBuilder writer, CyWidget widget, string location)
        {
            writer.AppendFormatLine(@"/***************************************************************************//**
* {0} initialization values for {1} data structure
*******************************************************************************/", widget.Name, location);
        }

        /// <summary>
        /// For each widget writes a FLASH header with that widget's flash macros, then a RAM header
        /// with its RAM macros, both aligned at column 48.
        /// </summary>
        private void GenerateWidgetDefines(StringBuilder writer)
        {
            bool firstGroup = false;

            foreach (CyWidget widget in m_widgets)
            {
                if (firstGroup)
                {
                    firstGroup = false;
                }
                else
                {
                    writer.AppendLine();
                }

                GenerateWidgetDefinesHeader(writer, widget, "FLASH");
                m_flash.WidgetDict[widget.Name].GenerateRegMacro(writer, 48);

                writer.AppendLine();
                GenerateWidgetDefinesHeader(writer, widget, "RAM");
                m_ram.WidgetDict[widget.Name].GenerateRegMacro(writer, 48);
            }
        }

        /// <summary>
        /// Only sensors with IDAC compensation add macros, and a trailing blank line is added only
        /// if at least one did.
        /// </summary>
        private void GenerateSensorDefines(StringBuilder writer)
        {
            bool groupUsed = false;

            foreach (CyRegRamSensor sensor in m_ram.SnsList)
            {
                if (sensor.HasIdacComp)
                {
                    sensor.IdacComp.GenerateRegMacro(writer, 48);
                    groupUsed = true;
                }
            }

            if (groupUsed)
            {
                writer.AppendLine();
            }
        }

        /// <summary>
        /// Widget IDs are positions in the widget list, so reordering widgets changes every
        /// generated ID. Names are uppercased invariantly: a first widget named "Button0" gives
        /// "{instance}_BUTTON0_WDGT_ID" with value (0u).
        /// </summary>
        private void GenerateWidgetAlias(StringBuilder writer)
        {
            int maxColumn = 48;

            for (int widIndex = 0; widIndex < m_widgets.Count; widIndex++)
            {
                CyWidget widget = m_widgets[widIndex];

                writer.AppendFormatAlign(maxColumn, "#define {0}_{1}_WDGT_ID",
                    m_instanceName, widget.Name.ToUpperInvariant());
                writer.AppendFormatLine("({0}u)", widIndex);
            }
        }

        /// <summary>
        /// Sensor IDs restart at 0 for each widget, so sensors of different widgets share ID values
        /// and are told apart only by macro name.
        /// </summary>
        private void GenerateSensorAlias(StringBuilder writer)
        {
            int maxColumn = 48;

            for (int widIndex = 0; widIndex < m_widgets.Count; widIndex++)
            {
                CyWidget widget = m_widgets[widIndex];

                writer.AppendLine();
                writer.AppendFormatLine("/* {0} */", widget.Name);

                for (int sensorIndex = 0; sensorIndex < widget.SensorCount; sensorIndex++)
                {
                    CySensor sensor = widget.Sensors[sensorIndex];

                    writer.AppendFormatAlign(maxColumn, "#define {0}_{1}_ID",
                        m_instanceName, sensor.Name.ToUpperInvariant());
                    writer.AppendFormatLine("({0}u)", sensorIndex);
                }
            }
        }

        /// <summary>
        /// The None type marks the common widget struct; every other type gets a description from
        /// its type and sensing mode.
        /// </summary>
        private static string GetWidgetRamStructHeader(CyEWidgetType type, CyESensingMode mode)
        {
            if (type == CyEWidgetType.None)
            {
                return "Declare common widget RAM parameters";
            }

            string widgetDescr = CyApiConst.GetWidgetDescription(type, mode);

            return string.Format("Declare RAM parameters for the {0}", widgetDescr);
        }

        /// <summary>
        /// Writes the typedef header and opening brace, lets the RAM widget write its members, then
        /// closes with the widget's ApiType as the type name.
        /// </summary>
        private void GenerateRamWidgetStructItem(StringBuilder writer, CyRegRamWidget ramWidget)
        {
            CyWidget widget = ramWidget.Widget;
            string header = GetWidgetRamStructHeader(widget.Type, widget.Mode);

            writer.AppendFormatLine(@"
/***************************************************************************//**
* \brief {0}
*******************************************************************************/
typedef struct
{{", header);

            ramWidget.GenerateStructTypedef(writer);

            writer.AppendFormat("}} {0};", ramWidget.ApiType);
            writer.AppendLine();
        }

        /// <summary>
        /// First emits the common widget struct from a temporary widget of type None, given the
        /// same parameters and resources as real widgets. Then it walks the RAM widget list and
        /// emits one typedef per distinct ApiType, skipping repeats; for a widget with touch data,
        /// the touch-report typedef is written before the widget typedef that follows it.
        /// </summary>
        private void GenerateRamWidgetStruct(StringBuilder writer)
        {
            CyWidget widget = new CyWidget(CyEWidgetType.None);
            widget.Properties.SetParameters(m_parameters);
            CyRegRamWidget regRamWidget = new CyRegRamWidget(m_parameters, widget);
            m_parameters.Resources.ApplyToRamGegGroup(regRamWidget);
            GenerateRamWidgetStructItem(writer, regRamWidget);

            List<string> widgetList = new List<string>();
            CyRegCsxTouch regCsxTouch;

            foreach (CyRegRamWidget ramWidget in m_ram.WdgtList)
            {
                // widgetList records type names already written, and touch type names share it, so
                // a touch type used by several widgets is written only once.
                if (!widgetList.Contains(ramWidget.ApiType))
                {
                    if (ramWidget.HasTouch)
                    {
                        // Only the first touch entry's type is examined.
                        regCsxTouch = ramWidget.Touch[0];

                        if (!widgetList.Contains(regCsxTouch.ApiType))
                        {
                            GenerateCsxTouchpadTouchStruct(writer, regCsxTouch);
                            widgetList.Add(regCsxTouch.ApiType);
                        }
                    }

                    GenerateRamWidgetStructItem(writer, ramWidget);
                    widgetList.Add(ramWidget.ApiType);
                }
            }
        }

        /// <summary>
        /// Pads each type name to the longest ApiType so member names line up; a field comment,
        /// when present, is preceded by a blank line except at the first entry.
        /// </summary>
        private void GenerateRamWidgetListStruct(StringBuilder writer)
        {
            int typeMax = GetMaxApiTypeLength(m_ram.WdgtList);

            for (int widgetIndex = 0; widgetIndex < m_ram.WdgtList.Count; widgetIndex++)
            {
                CyRegRamWidget ramWidget = m_ram.WdgtList[widgetIndex];

                if (ramWidget.FieldComment != null)
                {
                    if (widgetIndex > 0)
                    {
                        writer.AppendLine();
                    }

                    CyRegUtils.GenerateRegGroupFieldComment(writer, ramWidget.FieldComment);
                }

                writer.AppendFormatLine("    {0} {1};", ramWidget.ApiType.PadRight(typeMax),
                    ramWidget.Widget.Name.ToLowerInvariant());
            }
        }

        /// <summary>
        /// The sensor typedef is taken from the first RAM sensor, and all sensors are declared with
        /// that one struct type.
        /// </summary>
        private void GenerateRamSensorStruct(StringBuilder writer)
        {
            m_ram.SnsList[0].GenerateStructTypedef(writer);
        }

        /// <summary>
        /// One array member per widget, named by the lowercase widget name padded to the longest
        /// widget name and sized by the widget's sensor-count macro.
        /// </summary>
        private void GenerateRamSensorListStruct(StringBuilder writer)
        {
            int nameMax = m_widgets.GetMaxWidgetNameLength();

            for (int widgetIndex = 0; widgetIndex < m_widgets.Count; widgetIndex++)
            {
                CyWidget widget = m_widgets[widgetIndex];

                if (widgetIndex > 0)
                {
                    writer.AppendLine();
                }

                string baseComment = string.Format("{0} sensors RAM structures array", widget.Name);
                CyRegUtils.GenerateRegGroupFieldComment(writer, baseComment);

                writer.AppendFormatLine("    {0}_{1} {2} [{3}];", m_instanceName, RAM_SNS_STRUCT,
                    widget.Name.ToLowerInvariant().PadRight(nameMax), GetNumSensorsMacro(widget));
            }
        }

        /// <summary>
        /// Written only when the RAM map has sensor Cp data; each CSD widget gets one uint8 array
        /// and CSX widgets get none.
        /// </summary>
        private void GenerateSensorCpStruct(StringBuilder writer)
        {
            if (!m_ram.HasSnsCp)
            {
                return;
            }

            writer.Append(@"
/***************************************************************************//**
* \brief Declare sensor Cp data structure
*******************************************************************************/
typedef struct
{");

            foreach (CyWidget widget in m_widgets)
            {
                if (widget.IsCsd)
                {
                    writer.AppendFormat(@"
    uint8 {0}[{1}];", widget.Name.ToLowerInvariant(), GetNumSensorsMacro(widget));
                }
            }

            writer.AppendFormatLine(@"
}} {0}_{1};", m_instanceName, "SNS_CP_STRUCT");
        }

        private void GenerateRamStruct(StringBuilder writer)
        {
            m_ram.GenerateStructTypedef(writer);
        }

        /// <summary>
        /// The peak struct is written before the data struct in RamAuxStruct, because the data
        /// struct holds an array of it.
        /// </summary>
        private void GenerateCsxTouchpadPeakStruct(StringBuilder writer)
        {
            if (!m_widgets.HasCsxTouchpads)
            {
                return;
            }

            writer.AppendFormat(@"
/***************************************************************************//**
* \brief Declare structure for CSX touchpad finger detection
*******************************************************************************/
typedef struct
{{
    /**
     *  Stores the RX number of local maximum after FindLocalMaxDd API is called.
     *  Stores the X position of local maximum after CalcTouchPadCentroid API is called.
     */
    uint16 x;

    /**
     *  Stores the TX number of local maximum after FindLocalMaxDd API is called.
     *  Stores the Y position of local maximum after CalcTouchPadCentroid API is called.
     */
    uint16 y;

    /**
     *  Stores the Raw Count value of local maximum.
     */
    uint16 rawCount;

    /**
     *  Stores the age value of local maximum. Age incremented after each scanning
     *  if touch is present taking into account debounce procedure.
     */
    uint16 age;

    /**
     *  Stores the z value of local maximum. It characterizes the value of touch signal.
     */
    uint8  z;

    /**
     *  Stores the id value of touch.
     *  It is used to identify touch and associate it with a touch during previous scan.
     */
    uint8  id;

    /**
     *  Stores the debounce value of touch. It is used in touch town and lift off procedure.
     *  Debounce counter is the six LSBs in debounce variable.
     *  The sixth bit in debounce variable is a lift of mask (0x40),
     *  the seventh bit is a touch down mask (0x80)
     */
    uint8  debounce;
}} {0}_{1};", m_instanceName, "CSX_TOUCHPAD_PEAK_STRUCT").AppendLine();
        }

        /// <summary>
        /// The touch array is sized by CSX_MAX_LOCAL_PEAKS, and the whole typedef is emitted only
        /// when CSX touchpads exist.
        /// </summary>
        private void GenerateCsxTouchpadDataStruct(StringBuilder writer)
        {
            if (!m_widgets.HasCsxTouchpads)
            {
                return;
            }

            writer.AppendFormat(@"
/***************************************************************************//**
* \brief Declare structure for CSX touchpad finger detection internal data
*******************************************************************************/
typedef struct
{{
    /**
     * An array of touch structures used to store touch data.
     * The length of array is defined by the maximum number of local maxima.
     */
    {0}_{1} touch[{0}_{2}];

    /**
     * Stores the number of local maxima found and then new touches after processing.
     */
    uint8  touchNum;
}} {0}_{3};", m_instanceName, "CSX_TOUCHPAD_PEAK_STRUCT", "CSX_MAX_LOCAL_PEAKS",
            "CSX_TOUCHPAD_DATA_STRUCT").AppendLine();
        }

        /// <summary>
        /// Called from GenerateRamWidgetStruct once per distinct touch type; the touch object
        /// writes its own members between the braces.
        /// </summary>
        private void GenerateCsxTouchpadTouchStruct(StringBuilder writer, CyRegCsxTouch touch)
        {
            writer.AppendLine(@"
/***************************************************************************//**
* \brief Declare touch report structure for CSX touchpad
*******************************************************************************/
typedef struct
{");

            touch.GenerateStructTypedef(writer);

            writer.AppendFormatLine("}} {0};", touch.ApiType);
        }

        /// <summary>
        /// With an electrode list, each array that has a field comment becomes one member sized by
        /// its widget's electrode-count macro, and arrays without a comment produce no member.
        /// Without a list a uint8 placeholder is written, so the struct still has a member.
        /// </summary>
        private void GenerateFlashSensorListStruct(StringBuilder writer)
        {
            if (m_flash.HasEltdList)
            {
                for (int varIndex = 0; varIndex < m_flash.EltdList.Count; varIndex++)
                {
                    CyRegFlashElectrodeArray eltdArray = m_flash.EltdList[varIndex];

                    if (eltdArray.FieldComment != null)
                    {
                        if (varIndex > 0)
                        {
                            writer.AppendLine();
                        }

                        CyRegUtils.GenerateRegGroupFieldComment(writer, eltdArray.FieldComment);

                        // Type and name are padded to column 44 before the bracketed size.
                        writer.AppendFormatAlign(44, "    {0} {1}", eltdArray.ApiType,
                            eltdArray.Widget.Name.ToLowerInvariant());
                        CyRegFlashWidget regFlashWidget = m_flash.WidgetDict[eltdArray.Widget.Name];
                        writer.AppendFormatLine("[{0}];", regFlashWidget.GetNumElectrodesMacro());
                    }
                }
            }
            else
            {
                CyRegUtils.GenerateRegGroupFieldComment(writer, "No ganged sensors available");
                writer.AppendLine("    uint8 notUsed;");
            }
        }

        /// <summary>
        /// The flash widget typedef comes from the first flash widget entry.
        /// </summary>
        private void GenerateFlashWidgetStruct(StringBuilder writer)
        {
            m_flash.WdgtArray[0].GenerateStructTypedef(writer);
        }

        private void GenerateFlashStruct(StringBuilder writer)
        {
            m_flash.GenerateStructTypedef(writer);
        }
        #endregion

        #region Data Structure Initialization

        /// <summary>
        /// CSD touchpads and sliders need one debounce counter, proximity widgets two per sensor,
        /// and every other widget one per sensor. Example: a proximity widget gets "&lt;sensor
        /// macro&gt; * 2u", a button just the sensor macro.
        /// </summary>
        private string GetDebounceCountMacro(CyWidget widget)
        {
            string sensorCountMacro = GetNumSensorsMacro(widget);

            if (widget.IsCsdTouchpad || widget.IsSlider)
            {
                return "1u";
            }

            if (widget.IsProximity)
            {
                return string.Format("{0} * 2u", sensorCountMacro);
            }

            return sensorCountMacro;
        }

        /// <summary>
        /// CSX touchpads get no debounce array here.
        /// </summary>
        private void GenerateDebounceInit(StringBuilder writer)
        {
            foreach (CyWidget widget in m_widgets)
            {
                if (!widget.IsCsxTouchpad)
                {
                    writer.AppendFormatLine(@"static uint8 {0}_debounce{1}[{2}];", m_instanceName,
                        widget.Name, GetDebounceCountMacro(widget));
                }
            }
        }

        private void GenerateCsdNoiseEnvelopeInit(StringBuilder writer)
        {
            // && binds tighter than ||, so the group is written when (CSD widgets exist and
            // automatic SmartSense is on) or doxygen mode is set; in doxygen mode with no CSD
            // widgets only the header appears.
            if (m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled || m_doxygenMode)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Declare Noise Envelope data structures
*******************************************************************************/");

                foreach (CyWidget widget in m_widgets)
                {
                    if (widget.IsCsd)
                    {
                        writer.AppendFormatLine(@"static {0} {1}_noiseEnvlp{2}[{3}];", "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT",
                            m_instanceName, widget.Name, GetNumSensorsMacro(widget));
                    }
                }
            }
        }

        /// <summary>
        /// Only the regular and proximity kinds have filter structs; any other kind throws.
        /// </summary>
        private static string GetFilterDataStructSuffix(CyESensorProxKind fltrType)
        {
            switch (fltrType)
            {
                case CyESensorProxKind.Regular:
                    return REGULAR_FLTR_STRUCT;

                case CyESensorProxKind.Proximity:
                    return PROX_FLTR_STRUCT;

                default:
                    throw new ArgumentException("fltrType");
            }
        }

        /// <summary>
        /// Pads the proximity suffix by the length difference, 19 - 16 = 3 spaces, so regular and
        /// proximity history declarations line up in the output.
        /// </summary>
        private static string GetFilterDataStructSuffixAligned(CyESensorProxKind fltrType)
        {
            string result = GetFilterDataStructSuffix(fltrType);

            if (fltrType != CyESensorProxKind.Regular)
            {
                int proxAdjLength = REGULAR_FLTR_STRUCT.Length - PROX_FLTR_STRUCT.Length;
                result = result.PadRight(result.Length + proxAdjLength);
            }

            return result;
        }

        /// <summary>
        /// The section header is written once, before the first widget whose sensor kind has a
        /// filter enabled; widgets without filters get no history array.
        /// </summary>
        private void GenerateFilterHistoryInit(StringBuilder writer)
        {
            bool groupStarted = false;

            foreach (CyWidget widget in m_widgets)
            {
                if (m_settings.IsAnyFilterEnabled(widget.IsProximity))
                {
                    if (!groupStarted)
                    {
                        writer.AppendLine(@"
/***************************************************************************//**
* Declare Filter History Objects
*******************************************************************************/");
                        groupStarted = true;
                    }

                    writer.AppendFormatLine(@"static {0}_{1} {0}_fltrHistory{2}[{3}];", m_instanceName,
                        GetFilterDataStructSuffixAligned(CyCsUtils.GetFilterSensorType(widget.Type)),
                            widget.Name, GetNumSensorsMacro(widget));
                }
            }
        }

        /// <summary>
        /// A diplexed widget gets a uint8 table declared with twice its sensor count; the line
        /// break after entry sensorCount - 1 puts the first sensorCount values on one row and the
        /// rest on the next. Example: with 4 electrodes, entries 0 to 3 form the first row.
        /// </summary>
        private void GenerateDiplexTable(StringBuilder writer, CyWidget widget)
        {
            if (widget.IsDiplexed)
            {
                int sensorCount = widget.ElectrodeCount;

                int[] table = CyCsUtils.GenerateDiplexIndexes(sensorCount);

                writer.AppendFormatLine(@"static const uint8 {0}_diplexTable{1}[{2} * 2u] =",
                    m_instanceName, widget.Name, GetNumSensorsMacro(widget));

                writer.AppendLine("{");
                writer.Append("    ");

                for (int index = 0; index < table.Length; index++)
                {
                    writer.AppendFormat("{0}u, ", table[index]);

                    if (index == sensorCount - 1)
                    {
                        writer.AppendLine().Append("    ");
                    }
                }

                writer.AppendLine();
                writer.AppendLine("};");
            }
        }

        /// <summary>
        /// The section header appears only when at least one widget is diplexed;
        /// GenerateDiplexTable skips the rest.
        /// </summary>
        private void GenerateDiplexTablesInit(StringBuilder writer)
        {
            if (m_widgets.HasDiplexedWidgets)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Diplexing tables
*******************************************************************************/");

                foreach (CyWidget widget in m_widgets)
                {
                    GenerateDiplexTable(writer, widget);
                }
            }
        }

        /// <summary>
        /// In doxygen mode the header and trailing blank line appear even when no CSX touchpad
        /// exists.
        /// </summary>
        private void GenerateCsxTouchpadDataInit(StringBuilder writer)
        {
            if (m_widgets.HasCsxTouchpads || m_doxygenMode)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Declare CSX Touchpad data
*******************************************************************************/");

                foreach (CyWidget widget in m_widgets)
                {
                    if (widget.IsCsxTouchpad)
                    {
                        writer.AppendFormatLine("static {0}_{1} {0}_csxTouchpadData_{2};", m_instanceName,
                            "CSX_TOUCHPAD_DATA_STRUCT", widget.Name);
                    }
                }

                writer.AppendLine();
            }
        }

        /// <summary>
        /// CSX touchpads size their history by CSX_MAX_FINGERS, other centroids by NUM_CENTROIDS;
        /// the struct type comes from the widget type.
        /// </summary>
        private void GeneratePosHistoryInit(StringBuilder writer)
        {
            if (m_widgets.HasCentroids)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Centroid positions history
*******************************************************************************/");

                foreach (CyWidget widget in m_widgets)
                {
                    if (widget.IsCentroid)
                    {
                        string numFingersMacro = widget.IsCsxTouchpad ?
                            "CSX_MAX_FINGERS" : "NUM_CENTROIDS";
                        writer.AppendFormatLine("static {0}_{1} {0}_posHistory{2}[{0}_{3}];", m_instanceName,
                            CyApiConst.POS_HISTORY_STRUCT(widget.Type), widget.Name, numFingersMacro);
                    }
                }
            }
        }

        /// <summary>
        /// For each CSX touchpad in the flash widget array, the preferred deconvolution
        /// coefficients for its row count are turned into int16 values and written in the order
        /// returned, in an array sized by the widget's row-count macro.
        /// </summary>
        private void GenerateTxMpCoeffInit(StringBuilder writer)
        {
            if (m_widgets.HasMultiphaseTxWidgets)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Tx multiphase coefficients
*******************************************************************************/");
                CyWidget widget;
                double[] preferedDeconvCoeffs;
                short[] txMpCoeffs;

                foreach (CyRegFlashWidget regFlashWidget in m_flash.WdgtArray)
                {
                    widget = regFlashWidget.Widget;

                    if (widget.IsCsxTouchpad)
                    {
                        preferedDeconvCoeffs = CyMultiPhase.GetPreferredDeconvCoeffs(widget.RowCount);
                        txMpCoeffs = CyMultiPhase.GetDeconvArray(preferedDeconvCoeffs);

                        writer.AppendFormatLine("static const int16 {0}_txMpCoeff{1}[{2}] =", m_instanceName, widget.Name,
                            regFlashWidget.GetNumRowsMacro());

                        writer.AppendLine("{");
                        writer.Append("    ");

                        for (int index = 0; index < txMpCoeffs.Length; index++)
                        {
                            // X4 on a short prints its 16-bit two's-complement form, so -1 appears
                            // as 0xFFFF and 256 as 0x0100.
                            writer.AppendFormat("0x{0:X4}, ", txMpCoeffs[index]);
                        }

                        writer.AppendLine();
                        writer.AppendLine("};");
                    }
                }
            }
        }

        /// <summary>
        /// The flash widget array writes its own initializer at an indent of 4.
        /// </summary>
        private void GenerateFlashWidgetInit(StringBuilder writer)
        {
            const int indentSize = 4;
            m_flash.WdgtArray.GenerateRegInit(writer, indentSize);
        }

        /// <summary>
        /// Without an electrode list nothing is written and the key gets an empty string.
        /// </summary>
        private void GenerateFlashSensorInit(StringBuilder writer)
        {
            const int indentSize = 4;

            if (m_flash.HasEltdList)
            {
                m_flash.EltdList.GenerateRegInit(writer, indentSize);
            }
        }

        private void GenerateRamWidgetInit(StringBuilder writer)
        {
            const int indentSize = 4;
            m_ram.WdgtList.GenerateRegInit(writer, indentSize);
        }

        /// <summary>
        /// Returns without output when the first RAM sensor has no IDAC compensation field.
        /// Otherwise writes a uint8 array sized by TOTAL_SENSORS, times three with multi-frequency
        /// scanning; within each widget, sensors with compensation enabled write their own
        /// initializer values, the others write " 0u," after a three-space indent, and a line break
        /// ends any run of zeros.
        /// </summary>
        private void GenerateRamIdacInit(StringBuilder writer)
        {
            if (!m_ram.SnsList[0].HasIdacComp)
            {
                return; // Write nothing
            }

            writer.AppendLine();
            writer.AppendLine();
            writer.AppendLine("/* IDAC Initialization Data */");

            const int indentSize = 4;

            // The " * 3u" suffix is pasted straight into the C array size expression.
            string multiFreqData = m_settings.MultiFreqScanEnable ? " * 3u" : string.Empty;
            writer.AppendFormatLine("static const uint8 {0}_ramIdacInit[{0}_{1}{2}] =",
                m_instanceName, "TOTAL_SENSORS", multiFreqData);

            writer.Append("{");

            foreach (CyWidget widget in m_widgets)
            {
                writer.AppendLine();
                writer.AppendIndentFormatLine(indentSize, "/* {0} */", widget.Name);

                // groupSeparator stays true until the widget's first zero; it places the indent
                // once and later tells whether a closing line break is needed.
                bool groupSeparator = true;

                foreach (CySensor sensor in widget.Sensors)
                {
                    // Sensors are looked up by name, so every sensor of every widget must be a key
                    // of SensorDict.
                    CyRegRamSensor regRamSensor = m_ram.SensorDict[sensor.Name];

                    if (regRamSensor.IsIdacCompEnabled)
                    {
                        regRamSensor.IdacComp.GenerateRegInitBody(writer, indentSize);
                    }
                    else
                    {
                        if (groupSeparator)
                        {
                            groupSeparator = false;
                            writer.AppendFormat("   ");
                        }

                        writer.AppendFormat(" 0u,");
                    }
                }

                if (!groupSeparator)
                {
                    writer.AppendLine();
                }
            }

            writer.AppendLine("};");
        }

        /// <summary>
        /// RamGlobalDefines and RamStruct are always produced; every other key here exists only
        /// when CapSense is supported, so a template must not rely on them otherwise. RamAuxStruct
        /// and RamAuxInit each collect several generators in one builder, so their text is
        /// concatenated in call order.
        /// </summary>
        private void CollectDataStructureApi(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();

            // Global defines
            writer.Clear();
            GenerateRamGlobalDefines(writer);
            paramDict.Add("RamGlobalDefines", writer.ToString());

            if (m_settings.IsCapSenseSupported)
            {
                // Register Defines
                writer.Clear();
                GenerateWidgetDefines(writer);
                paramDict.Add("WidgetDefines", writer.ToString());

                writer.Clear();
                GenerateSensorDefines(writer);
                paramDict.Add("SensorDefines", writer.ToString());

                writer.Clear();
                GenerateWidgetAlias(writer);
                paramDict.Add("WidgetAlias", writer.ToString());

                writer.Clear();
                GenerateSensorAlias(writer);
                paramDict.Add("SensorAlias", writer.ToString());

                // RAM structures
                writer.Clear();
                GenerateRamWidgetStruct(writer);
                paramDict.Add("RamWidgetStruct", writer.ToString());

                writer.Clear();
                GenerateRamWidgetListStruct(writer);
                paramDict.Add("RamWidgetListStruct", writer.GetString());

                writer.Clear();
                GenerateRamSensorStruct(writer);
                paramDict.Add("RamSensorStruct", writer.GetString());

                writer.Clear();
                GenerateRamSensorListStruct(writer);
                paramDict.Add("RamSensorListStruct", writer.GetString());

                writer.Clear();
                GenerateSensorCpStruct(writer);
                // Cp struct, then peak struct, then data struct, so the data struct comes after
                // the peak type it uses.
                GenerateCsxTouchpadPeakStruct(writer);
                GenerateCsxTouchpadDataStruct(writer);
                paramDict.Add("RamAuxStruct", writer.ToString());
            }

            writer.Clear();
            GenerateRamStruct(writer);
            paramDict.Add("RamStruct", writer.GetString());

            if (m_settings.IsCapSenseSupported)
            {
                // Flash Structures
                writer.Clear();
                GenerateFlashSensorListStruct(writer);
                paramDict.Add("FlashSensorListStruct", writer.GetString());

                writer.Clear();
                GenerateFlashWidgetStruct(writer);
                paramDict.Add("FlashWidgetStruct", writer.GetString());

                writer.Clear();
                GenerateFlashStruct(writer);
                paramDict.Add("FlashStruct", writer.GetString());

                writer.Clear();
                GenerateDebounceInit(writer);
                paramDict.Add("DebounceInit", writer.ToString());

                writer.Clear();
                // These six generators share one key, and each writes nothing when its feature is
                // absent.
                GenerateCsdNoiseEnvelopeInit(writer);
                GenerateFilterHistoryInit(writer);
                GenerateDiplexTablesInit(writer);
                GenerateCsxTouchpadDataInit(writer);
                GeneratePosHistoryInit(writer);
                GenerateTxMpCoeffInit(writer);
                paramDict.Add("RamAuxInit", writer.ToString());

                writer.Clear();
                GenerateFlashWidgetInit(writer);
                paramDict.Add("FlashWidgetInit", writer.GetString());

                writer.Clear();
                GenerateFlashSensorInit(writer);
                paramDict.Add("FlashSensorInit", writer.ToString());

                writer.Clear();
                GenerateRamWidgetInit(writer);
                paramDict.Add("RamWidgetInit", writer.ToString());

                writer.Clear();
                GenerateRamIdacInit(writer);
                paramDict.Add("RamIdacInit", writer.ToString());
            }
        }
        #endregion
    }
}
