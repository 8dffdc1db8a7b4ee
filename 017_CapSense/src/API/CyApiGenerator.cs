namespace CapSense.API
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using CapSense.RegisterMap;

    /// <summary>
    ///  Provides access to the API of the CapSense (PSoC4) user module.
    /// </summary>
    public class CyApiGenerator
    {
        #region API Generation

        private readonly CyParameters m_parameters;
        private readonly CySettings m_settings;
        private readonly CyWidgetData m_widgets;
        private readonly string m_instanceName;
        private readonly bool m_doxygenMode;
        private readonly bool m_isAdcOnly;
        private readonly bool m_regularSensorEnable;
        private readonly bool m_proxSensorEnable;
        private readonly CyRegFlash m_flash;
        private readonly CyRegRam m_ram;

        private readonly CyRegRandom m_regRand = new CyRegRandom();

        private class CyRegRandom
        {
            #region Private methods

            private void NextPlease()
            {
                m_value--;
            }

            #endregion Private methods

            public string GetNextRand(CyERegSize size)
            {
                NextPlease();

                return CyRegUtils.FormatRegValue(m_value, size);
            }

            private uint m_value = 0xFFFFFFFF;
        }

        #region Constructor

        public CyApiGenerator(CyParameters parameters)
        {
            m_parameters = parameters;

            m_settings = m_parameters.Settings;
            m_widgets = m_parameters.Widgets;
            m_instanceName = m_settings.InstanceName;
            m_doxygenMode = m_settings.DoxygenMode;

            m_isAdcOnly = m_parameters.IsAdcStandalone;

            // Create default dummy widget if no widgets have been defined.
            if (!m_isAdcOnly && m_widgets.Count == 0)
            {
                var widget = m_parameters.CreateWidget(m_parameters.GetDefaultWidgetType(), m_parameters.GetDefaultSensingMode());
                widget.Name = "DummyWidget";
                m_parameters.UpdateWidgetData();
            }

            m_regularSensorEnable = m_widgets.HasRegularSensors;
            m_proxSensorEnable = m_widgets.HasProxSensors;

            // Make register maps.
            m_flash = new CyRegFlash(m_parameters);
            m_ram = new CyRegRam(m_parameters);

            // Fill register maps with the actual data
            m_parameters.ResourceDb.ApplyToRegFlash(m_flash);
            m_parameters.ResourceDb.ApplyToRegRam(m_ram);
        }

        #endregion Constructor

        #region Public methods

        public void CollectApi(Dictionary<string, string> paramDict)
        {
            CollectWidgetsApi(paramDict);
            CollectCentroidApi(paramDict);
            CollectIoApi(paramDict);
            CollectGeneralApi(paramDict);
            CollectCsdApi(paramDict);
            CollectCsxApi(paramDict);
            CollectIsxApi(paramDict);
            CollectFilterApi(paramDict);
            CollectAdcApi(paramDict);
            CollectDataStructureApi(paramDict);
            CollectRegisterMapApi(paramDict);
            CollectScanSlotApi(paramDict);
            CollectBitFieldApi(paramDict);
            CollectSelfTestApi(paramDict);

            if (m_doxygenMode)
            {
                CyExtensions.Set(paramDict, "CsdCommonSenseClockEnable", "1");
                CyExtensions.Set(paramDict, "CsxCommonTxClockEnable", "1");
            }
        }

        #endregion Public methods

        #region ADC API

        private bool IsAdcModulePrefixNeeded()
        {
            return m_parameters.GetSymbolType() != CyESymbolType.ADC;
        }

        private string GetAdcModulePrefix()
        {
            return IsAdcModulePrefixNeeded() ? "Adc" : string.Empty;
        }

        private string GetAdcModulePrefixMacro()
        {
            return IsAdcModulePrefixNeeded() ? "ADC_" : string.Empty;
        }

        private string GetAdcCapsensePrefix()
        {
            return m_isAdcOnly ? string.Empty : "Adc";
        }

        private string GetAdcResolution()
        {
            string res = CyApiFormat.AdcResolutionFormat(m_settings.AdcResolution);
            return string.Format("{0}_{1}", m_instanceName, res);
        }

        private string GetAdcMeasureMode()
        {
            string mode = CyApiFormat.AdcMeasureModeFormat(m_settings.AdcMeasureMode);
            return string.Format("{0}_{1}", m_instanceName, mode);
        }

        private string GetAdcGain()
        {
            double vref = m_settings.AdcVref;
            var vdda = m_parameters.ToolQuery.VDDA;
            return CyRefGen.GetAdcGain(vref, vdda).ToString();
        }

        private string GetAdcVrefMv()
        {
            double vref = m_settings.AdcVref;
            var vdda = m_parameters.ToolQuery.VDDA;
            return CyRefGen.GetAdcVrefMv(vref, vdda).ToString();
        }

        private string GetAdcIdacDefault()
        {
            double vref = m_settings.AdcVref;
            var vdda = m_parameters.ToolQuery.VDDA;
            var clk = m_parameters.ToolQuery.MaxModClockFreq;
            var res = m_settings.AdcResolution;
            var mode = m_settings.AdcMeasureMode;
            var isPSoC4AS3 = m_parameters.ToolQuery.IsPSoC4AS3;

            return CyRefGen.GetAdcIdacDefault(vref, vdda, clk, res, mode, isPSoC4AS3).ToString();
        }

        private string GetAdcModClkDivDefault()
        {
            return m_parameters.ClockQuery.GetMaxModClockDivider().ToString();
        }

        private void CollectAdcApi(Dictionary<string, string> paramDict)
        {
            paramDict.Add("AdcModulePrefix", GetAdcModulePrefix());
            paramDict.Add("AdcModulePrefixMacro", GetAdcModulePrefixMacro());
            paramDict.Add("AdcCapSensePrefix", GetAdcCapsensePrefix());
            paramDict.Add("AdcStandaloneEnable", m_parameters.IsAdcStandalone ? "1" : "0");
            CyExtensions.Set(paramDict, "AdcResolution", GetAdcResolution());
            CyExtensions.Set(paramDict, "AdcMeasureMode", GetAdcMeasureMode());
            paramDict.Add("AdcVrefMv", GetAdcVrefMv());
            paramDict.Add("AdcGain", GetAdcGain());
            paramDict.Add("AdcIdacDefault", GetAdcIdacDefault());
            paramDict.Add("AdcModClkDivDefault", GetAdcModClkDivDefault());
        }

        #endregion ADC API

        #region Bit Field API

        private void GenerateBitField(StringBuilder writer, CyRegBitField bf)
        {
            string range = bf.BitCount >= 2 ? string.Format("Bits {0}-{1}", bf.StartBit, bf.EndBit - 1) : string.Format("Bit {0}", bf.StartBit);
            writer.Append("/* ").Append(range);
            if (bf.Description != null)
            {
                writer.Append(": ");
                string[] descriptions = bf.Description.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < descriptions.Length; ++i)
                {
                    if (i > 0)
                    {
                        writer.AppendLine().Append(" * ");
                    }

                    writer.Append(descriptions[i]);
                }
            }

            writer.AppendLine(" */");

            //remove field if reserved
            if (!bf.IsReserved)
            {
                //size defines and macros
                writer.AppendFormatAlign(42, "#define {0}_{1}_SIZE", this.m_instanceName, bf.Name);
                writer.AppendFormatLine("(0x{0:X8}Lu)", bf.FieldSize);
                writer.AppendFormatAlign(42, "#define {0}_{1}_SHIFT", this.m_instanceName, bf.Name);
                writer.AppendFormatLine("({0}u)", bf.StartBit);
                writer.AppendFormatAlign(42, "#define {0}_{1}_MASK", this.m_instanceName, bf.Name);
                writer.AppendFormatLine("({0}_{1}_SIZE << {0}_{1}_SHIFT)", this.m_instanceName, bf.Name);
            }

            writer.AppendLine();
        }

        private void GenerateBitFields(StringBuilder writer, CyRegister reg)
        {
            if (reg.BitFieldList != null)
            {
                writer.AppendFormatLine("/* {0} bit fields */", reg.GenericName);
                writer.AppendLine();

                foreach (var bf in reg.BitFieldList)
                {
                    GenerateBitField(writer, bf);
                }
            }
        }

        private void GenerateCsdConfigBitField(StringBuilder writer)
        {
            if (this.m_ram.Csd0Config != null)
            {
                GenerateBitFields(writer, this.m_ram.Csd0Config);
            }
        }

        private void GenerateStatusBitField(StringBuilder writer)
        {
            if (this.m_ram.Status != null)
            {
                GenerateBitFields(writer, this.m_ram.Status);
            }
        }

        private void GenerateStaticConfigBitField(StringBuilder writer)
        {
            if (this.m_flash.WdgtArray.Count > 0)
            {
                GenerateBitFields(writer, m_flash.WdgtArray[0].StaticConfig);
            }
        }

        private void CollectBitFieldApi(Dictionary<string, string> paramDict)
        {
            var sb = new StringBuilder();

            sb.Clear();
            GenerateCsdConfigBitField(sb);
            paramDict.Add("CsdConfigBitField", sb.ToString());

            sb.Clear();
            GenerateStatusBitField(sb);
            paramDict.Add("StatusBitField", sb.ToString());

            sb.Clear();
            GenerateStaticConfigBitField(sb);
            paramDict.Add("StaticConfigBitField", sb.ToString());
        }

        #endregion Bit Field API

        #region Centroid API

        private void CollectCentroidApi(Dictionary<string, string> paramDict)
        {
            bool isCentroidEnable = false;
            int totalDiplexedSliders = 0;
            int totalLinearSliders = 0;
            int totalRadialSliders = 0;
            int totalTouchpads = 0;
            int maxCentroidLength = 0;
            bool posIirFilterEnable = false;
            bool posMedianFilterEnable = false;
            bool posAverageFilterEnable = false;
            bool posJitterFilterEnable = false;
            bool csxTouchpadPosMedianFilterEnable = false;

            foreach (CyWidget widget in m_widgets)
            {
                if (widget.IsCentroid)
                {
                    isCentroidEnable = true;

                    switch (widget.Type)
                    {
                        case CyEWidgetType.LinearSlider:
                            totalLinearSliders++;
                            if (widget.Properties.Diplexing)
                            {
                                totalDiplexedSliders++;
                            }
                            break;
                        case CyEWidgetType.RadialSlider:
                            totalRadialSliders++;
                            break;
                        case CyEWidgetType.Touchpad:
                            totalTouchpads++;
                            break;
                    }

                    switch (widget.Type)
                    {
                        case CyEWidgetType.LinearSlider:
                        case CyEWidgetType.RadialSlider:
                            if (widget.ElectrodeCount > maxCentroidLength)
                            {
                                maxCentroidLength = widget.ElectrodeCount;
                            }
                            break;
                        case CyEWidgetType.Touchpad:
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

                    if (widget.Properties.IirFilter)
                    {
                        posIirFilterEnable = true;
                    }

                    if (widget.Properties.MedianFilter)
                    {
                        posMedianFilterEnable = true;
                        if (widget.IsCsxTouchpad)
                        {
                            csxTouchpadPosMedianFilterEnable = true;
                        }
                    }

                    if (widget.Properties.AverageFilter)
                    {
                        posAverageFilterEnable = true;
                    }

                    if (widget.Properties.JitterFilter)
                    {
                        posJitterFilterEnable = true;
                    }
                }
            }

            paramDict.Add("CentroidEnable", isCentroidEnable ? "1" : "0");
            paramDict.Add("TotalDiplexedSliders", totalDiplexedSliders.ToString());
            paramDict.Add("TotalLinearSliders", totalLinearSliders.ToString());
            paramDict.Add("TotalRadialSliders", totalRadialSliders.ToString());
            paramDict.Add("TotalTouchpads", totalTouchpads.ToString());
            paramDict.Add("MaxCentroidLength", maxCentroidLength.ToString());
            paramDict.Add("PosIirFilterEnable", posIirFilterEnable ? "1" : "0");
            paramDict.Add("PosMedianFilterEnable", posMedianFilterEnable ? "1" : "0");
            paramDict.Add("PosAverageFilterEnable", posAverageFilterEnable ? "1" : "0");
            paramDict.Add("PosJitterFilterEnable", posJitterFilterEnable ? "1" : "0");
            paramDict.Add("CsxTouchpadPosMedianFilterEnable", csxTouchpadPosMedianFilterEnable ? "1" : "0");
        }

        #endregion Centroid API

        #region CSD API

        private string GetCsdTuningMode()
        {
            var mode = CyApiFormat.CsdTuningModeFormat(m_settings.HasCsdWidgets ? m_settings.CsdTuningMode : CyECsdTuningMode.Manual);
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

        private string GetCsdScanSpeedDivider()
        {
            int div = m_parameters.ClockQuery.GetCsdModClockDivider();

            return div.ToString();
        }

        private string GetCsdSenseClockSource()
        {
            var source = CyApiFormat.ClockSourceFormat(m_settings.CsdSenseClockSource);
            return string.Format("{0}_{1}", m_instanceName, source);
        }

        private string GetCsdSenseClockDivider()
        {
            int div = m_parameters.ClockQuery.GetCsdSenseClockDivider();

            return div.ToString();
        }

        private string GetCsdInactiveSensorConnection()
        {
            var connection = CyApiFormat.SensorConnectionFormat(m_settings.CsdInactiveSensorConnection);
            return string.Format("{0}_{1}", m_instanceName, connection);
        }

        private string GetCsdIdacConfig()
        {
            var idacConfig = CyApiFormat.IdacConfigFormat(m_settings.CsdIdacConfig);
            return string.Format("{0}_{1}", m_instanceName, idacConfig);
        }

        private string GetCsdInitSwitchRes()
        {
            var resistance = CyApiFormat.InitSwitchResFormat(m_settings.CsdInitSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetCsdShieldSwitchRes()
        {
            var resistance = CyApiFormat.ShieldSwitchResFormat(m_settings.CsdShieldSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetCsdShieldEnable(CyECsdBlock block)
        {
            bool enable = (block == CyECsdBlock.CSD0)
                ? m_settings.Csd0ShieldEnable
                : m_settings.Csd1ShieldEnable;

            return m_settings.HasCsdWidgets && enable ? "1" : "0";
        }

        private string GetCsdShieldTankEnable(CyECsdBlock block)
        {
            bool enable = (block == CyECsdBlock.CSD0)
                ? m_settings.Csd0ShieldTankEnable
                : m_settings.Csd1ShieldTankEnable;

            return m_settings.HasCsdWidgets && enable ? "1" : "0";
        }

        private string GetCsdVrefMv()
        {
            double vref = m_settings.CsdVrefV2;
            var vdda = m_parameters.ToolQuery.VDDA;
            var csdV2 = m_parameters.ToolQuery.IsCsdV2;
            var srss = m_settings.IsSrssReference;
            var idacConfig = m_settings.CsdIdacConfig;

            return CyRefGen.GetCsdVrefMv(vref, vdda, csdV2, srss, idacConfig).ToString();
        }

        private string GetCsdGain()
        {
            double vref = m_settings.CsdVrefV2;
            var vdda = m_parameters.ToolQuery.VDDA;
            var csdV2 = m_parameters.ToolQuery.IsCsdV2;
            var srss = m_settings.IsSrssReference;
            var idacConfig = m_settings.CsdIdacConfig;

            return CyRefGen.GetCsdGain(vref, vdda, csdV2, srss, idacConfig).ToString();
        }

        private string GetCsdGainIndex()
        {
            return m_settings.GetCsdGainIndex(m_parameters.ToolQuery).ToString();
        }

        private string CsdIdacGainFormat(CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                return CyApiFormat.IdacGainV2Format(m_settings.GetIdacGainV2(CyESensingMode.CSD, block));
            }

            return CyApiFormat.IdacGainV1Format(m_settings.GetIdacGainV1(CyESensingMode.CSD, block));
        }

        private string CsdShieldDelayFormat(CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                return CyApiFormat.ShieldDelayV2Format(m_settings.GetShieldDelayV2(block));
            }
            else if (m_parameters.ToolQuery.IsCsdV1Ver1)
            {
                return CyApiFormat.ShieldDelayV1Ver1Format(m_settings.GetShieldDelayV1Ver1(block));
            }

            return CyApiFormat.ShieldDelayV1Format(m_settings.GetShieldDelayV1(block));
        }

        private void GenerateCsdConfig(StringBuilder writer, CyECsdBlock block)
        {
            int padsize = m_settings.Csd2xEnable ? 23 : 24;

            writer.AppendFormat(
                @"#define {0}_{1}_{2} ({0}_{8})
#define {0}_{1}_{3} ({9}u)
#define {0}_{1}_{4} ({10}u)
#define {0}_{1}_{5} ({0}_{11})
#define {0}_{1}_{6} ({0}_{12})
#define {0}_{1}_{7} ({13}u)",
                m_instanceName,
                GetCsdBlockName(block),
                "IDAC_GAIN".PadRight(padsize),
                "SHIELD_EN".PadRight(padsize),
                "SHIELD_TANK_EN".PadRight(padsize),
                "CSH_PRECHARGE_SRC".PadRight(padsize),
                "SHIELD_DELAY".PadRight(padsize),
                "TOTAL_SHIELD_COUNT".PadRight(padsize),
                CsdIdacGainFormat(block),
                GetCsdShieldEnable(block),
                GetCsdShieldTankEnable(block),
                CyApiFormat.ShieldPrechargeSourceFormat(m_settings.GetCsdShieldPrechargeSource(block)),
                CsdShieldDelayFormat(block),
                m_settings.GetCsdTotalShieldPinCount(block));
        }

        private string GetCsdConfig()
        {
            var writer = new StringBuilder();

            GenerateCsdConfig(writer, CyECsdBlock.CSD0);
            if (m_settings.Csd2xEnable)
            {
                writer.AppendLine();
                GenerateCsdConfig(writer, CyECsdBlock.CSD1);
            }

            return writer.ToString();
        }

        private void CollectCsdApi(Dictionary<string, string> paramDict)
        {
            CyExtensions.Set(paramDict, "CsdTuningMode", GetCsdTuningMode());
            CyExtensions.Set(paramDict, "CsdIdacAutoCalibrateEnable", GetCsdIdacAutoCalibrateEnable());
            CyExtensions.Set(paramDict, "CsdIdacCompEnable", GetCsdIdacCompEnable());
            CyExtensions.Set(paramDict, "CsdDedicatedIdacCompEnable", GetCsdDedicatedIdacCompEnable());
            paramDict.Add("CsdScanSpeedDivider", GetCsdScanSpeedDivider());
            CyExtensions.Set(paramDict, "CsdSenseClockSource", GetCsdSenseClockSource());
            CyExtensions.Set(paramDict, "CsdSenseClockDivider", GetCsdSenseClockDivider());
            CyExtensions.Set(paramDict, "CsdInactiveSensorConnection", GetCsdInactiveSensorConnection());
            CyExtensions.Set(paramDict, "CsdIdacConfig", GetCsdIdacConfig());
            CyExtensions.Set(paramDict, "CsdInitSwitchRes", GetCsdInitSwitchRes());
            CyExtensions.Set(paramDict, "CsdShieldSwitchRes", GetCsdShieldSwitchRes());
            CyExtensions.Set(paramDict, "Csd0ShieldEnable", GetCsdShieldEnable(CyECsdBlock.CSD0));
            CyExtensions.Set(paramDict, "Csd0ShieldTankEnable", GetCsdShieldTankEnable(CyECsdBlock.CSD0));
            CyExtensions.Set(paramDict, "Csd1ShieldEnable", GetCsdShieldEnable(CyECsdBlock.CSD1));
            CyExtensions.Set(paramDict, "Csd1ShieldTankEnable", GetCsdShieldTankEnable(CyECsdBlock.CSD1));
            paramDict.Add("CsdVrefMv", GetCsdVrefMv());
            paramDict.Add("CsdGain", GetCsdGain());
            paramDict.Add("CsdGainIndex", GetCsdGainIndex());
            paramDict.Add("CsdConfig", GetCsdConfig());
        }

        #endregion CSD API

        #region CSX API

        private string GetCsxScanSpeedDivider()
        {
            int div = m_parameters.ClockQuery.GetCsxModClockDivider();

            return div.ToString();
        }

        private string GetCsxTxClockSource()
        {
            var csxSource = m_parameters.ToolQuery.IsCsdV2 ? m_settings.CsxTxClockSource : CyEClockSource.Direct;
            var source = CyApiFormat.ClockSourceFormat(csxSource);
            return string.Format("{0}_{1}", m_instanceName, source);
        }

        private string GetCsxTxClockDivider()
        {
            int div = m_parameters.ClockQuery.GetCsxTxClockDivider();

            return div.ToString();
        }

        private string GetCsxInactiveSensorConnection()
        {
            var connection = CyApiFormat.SensorConnectionFormat(m_settings.CsxInactiveSensorConnection);
            return string.Format("{0}_{1}", m_instanceName, connection);
        }

        private string GetCsxIdacAutoCalibrateEnable()
        {
            return m_settings.HasCsxWidgets && m_settings.CsxIdacAutoCalibrateEnable ? "1" : "0";
        }

        private int GetCsxIdacBitsUsed()
        {
            return m_parameters.ToolQuery.IsCsdV2 ? m_settings.CsxIdacBitsUsedV2 : m_settings.CsxIdacBitsUsedV1;
        }

        private void GenerateCsxConfig(StringBuilder writer, CyECsdBlock block)
        {
            int padsize = m_settings.Csx2xEnable ? 23 : 24;

            writer.AppendFormat(
                "#define {0}_{1}_{2} ({0}_{3})",
                m_instanceName,
                GetCsxBlockName(block),
                "IDAC_GAIN".PadRight(padsize),
                IdacGainFormat(CyESensingMode.CSX, block));
        }

        private string GetCsxConfig()
        {
            var writer = new StringBuilder();

            GenerateCsxConfig(writer, CyECsdBlock.CSD0);
            if (m_settings.Csx2xEnable)
            {
                writer.AppendLine();
                GenerateCsxConfig(writer, CyECsdBlock.CSD1);
            }

            return writer.ToString();
        }

        private int GetCsxMaxTxPhaseLength()
        {
            int maxLen = 0;

            foreach (CyWidget widget in m_widgets)
            {
                if (widget.IsCsxTouchpad)
                {
                    int len = widget.RowCount;
                    if (len > maxLen)
                    {
                        maxLen = len;
                    }
                }
            }

            return maxLen;
        }

        private string GetCsxInitSwitchRes()
        {
            var resistance = CyApiFormat.InitSwitchResFormat(m_settings.CsxInitSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetCsxScanSwitchRes()
        {
            var resistance = CyApiFormat.ScanSwitchResFormat(m_settings.CsxScanSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetCsxInitShieldSwitchRes()
        {
            var resistance = CyApiFormat.InitShieldSwitchResFormat(m_settings.CsxInitShieldSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetCsxScanShieldSwitchRes()
        {
            var resistance = CyApiFormat.ScanShieldSwitchResFormat(m_settings.CsxScanShieldSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private void CollectCsxApi(Dictionary<string, string> paramDict)
        {
            paramDict.Add("CsxScanSpeedDivider", GetCsxScanSpeedDivider());
            CyExtensions.Set(paramDict, "CsxTxClockSource", GetCsxTxClockSource());
            paramDict.Add("CsxTxClockDivider", GetCsxTxClockDivider());
            CyExtensions.Set(paramDict, "CsxInactiveSensorConnection", GetCsxInactiveSensorConnection());
            CyExtensions.Set(paramDict, "CsxIdacAutoCalibrateEnable", GetCsxIdacAutoCalibrateEnable());
            paramDict.Add("CsxIdacBitsUsed", GetCsxIdacBitsUsed().ToString());
            paramDict.Add("CsxConfig", GetCsxConfig());
            paramDict.Add("CsxMaxTxPhaseLength", GetCsxMaxTxPhaseLength().ToString());
            CyExtensions.Set(paramDict, "CsxInitSwitchRes", GetCsxInitSwitchRes());
            CyExtensions.Set(paramDict, "CsxScanSwitchRes", GetCsxScanSwitchRes());
            CyExtensions.Set(paramDict, "CsxInitShieldSwitchRes", GetCsxInitShieldSwitchRes());
            CyExtensions.Set(paramDict, "CsxScanShieldSwitchRes", GetCsxScanShieldSwitchRes());
        }

        #endregion CSX API

        #region ISX API

        private string GetIsxScanSpeedDivider()
        {
            int div = m_parameters.ClockQuery.GetIsxModClockDivider();

            return div.ToString();
        }

        private string GetIsxTxClockDivider()
        {
            int div = m_parameters.ClockQuery.GetIsxTxClockDivider();

            return div.ToString();
        }

        private string GetIsxIdacAutoCalibrateEnable()
        {
            return m_settings.HasIsxWidgets && m_settings.IsxIdacAutoCalibrateEnable ? "1" : "0";
        }

        private int GetIsxIdacBitsUsed()
        {
            return m_settings.IsxIdacBitsUsedV2;
        }

        private void GenerateIsxConfig(StringBuilder writer, CyECsdBlock block)
        {
            int padsize = 24;

            writer.AppendFormat(
                "#define {0}_{1}_{2} ({0}_{3})",
                m_instanceName,
                GetIsxBlockName(block),
                "IDAC_GAIN".PadRight(padsize),
                IdacGainFormat(CyESensingMode.ISX, block));
        }

        private string GetIsxConfig()
        {
            var writer = new StringBuilder();

            GenerateIsxConfig(writer, CyECsdBlock.CSD0);

            return writer.ToString();
        }

        private int GetIsxMaxTxPhaseLength()
        {
            // Inductive sensing does not support multiphase TX.
            return 0;
        }

        private string GetIsxInitSwitchRes()
        {
            var resistance = CyApiFormat.InitSwitchResFormat(m_settings.IsxInitSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetIsxScanSwitchRes()
        {
            var resistance = CyApiFormat.ScanSwitchResFormat(m_settings.IsxScanSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetIsxInitShieldSwitchRes()
        {
            var resistance = CyApiFormat.InitShieldSwitchResFormat(m_settings.IsxInitShieldSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private string GetIsxScanShieldSwitchRes()
        {
            var resistance = CyApiFormat.ScanShieldSwitchResFormat(m_settings.IsxScanShieldSwitchRes);
            return string.Format("{0}_{1}", m_instanceName, resistance);
        }

        private void CollectIsxApi(Dictionary<string, string> paramDict)
        {
            paramDict.Add("IsxScanSpeedDivider", GetIsxScanSpeedDivider());
            paramDict.Add("IsxTxClockDivider", GetIsxTxClockDivider());
            CyExtensions.Set(paramDict, "IsxIdacAutoCalibrateEnable", GetIsxIdacAutoCalibrateEnable());
            paramDict.Add("IsxIdacBitsUsed", GetIsxIdacBitsUsed().ToString());
            paramDict.Add("IsxConfig", GetIsxConfig());
            paramDict.Add("IsxMaxTxPhaseLength", GetIsxMaxTxPhaseLength().ToString());
            CyExtensions.Set(paramDict, "IsxInitSwitchRes", GetIsxInitSwitchRes());
            CyExtensions.Set(paramDict, "IsxScanSwitchRes", GetIsxScanSwitchRes());
            CyExtensions.Set(paramDict, "IsxInitShieldSwitchRes", GetIsxInitShieldSwitchRes());
            CyExtensions.Set(paramDict, "IsxScanShieldSwitchRes", GetIsxScanShieldSwitchRes());
        }

        #endregion

        #region General API

        private string GetBaselineType()
        {
            var type = CyApiFormat.BaselineTypeFormat(m_settings.BaselineType);
            return string.Format("{0}_{1}", m_instanceName, type);
        }

        private string GetRegularIirFilterBaselineType()
        {
            var type = CyApiFormat.IirBaselineTypeFormat(m_settings.RegularIirFilterBaselineType);
            return string.Format("{0}_{1}", m_instanceName, type);
        }

        private string GetProxIirFilterBaselineType()
        {
            var type = CyApiFormat.IirBaselineTypeFormat(m_settings.ProxIirFilterBaselineType);
            return string.Format("{0}_{1}", m_instanceName, type);
        }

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

        private string GetRegularFilterEnable()
        {
            var enabled =
                m_regularSensorEnable &&
                (m_settings.RegularIirFilterEnable || m_settings.RegularMedianFilterEnable ||
                    m_settings.RegularAverageFilterEnable || m_settings.RegularCustomFilterEnable || m_settings.RegularAlpFilterEnable);

            return enabled ? "1" : "0";
        }

        private string GetProxFilterEnable()
        {
            var enabled =
                m_proxSensorEnable &&
                (m_settings.ProxIirFilterEnable || m_settings.ProxMedianFilterEnable ||
                    m_settings.ProxAverageFilterEnable || m_settings.ProxCustomFilterEnable || m_settings.ProxAlpFilterEnable);

            return enabled ? "1" : "0";
        }

        private bool GetRegularAlpFilterEnable()
        {
            return m_regularSensorEnable && m_settings.RegularAlpFilterEnable;
        }

        private bool GetProxAlpFilterEnable()
        {
            return m_proxSensorEnable && m_settings.ProxAlpFilterEnable;
        }

        private string GetRegularIirFilterRawCountType()
        {
            var type = CyApiFormat.IirRawCountTypeFormat(m_settings.RegularIirFilterRawCountType);
            return string.Format("{0}_{1}", m_instanceName, type);
        }

        private string GetProxIirFilterRawCountType()
        {
            var type = CyApiFormat.IirRawCountTypeFormat(m_settings.ProxIirFilterRawCountType);
            return string.Format("{0}_{1}", m_instanceName, type);
        }

        private int GetMaxResolution(CyESensorProxKind fltrType)
        {
            int resolution = 0;

            foreach (var widget in m_widgets)
            {
                if (CyCsUtils.GetFilterSensorType(widget.Type) == fltrType)
                {
                    var res = (int)widget.Properties.ScanResolution;

                    if (res > resolution)
                    {
                        resolution = res;
                    }
                }
            }

            return resolution;
        }

        private int GetIirRawCountShift(CyEIirRawCountFilter filter, CyESensorProxKind fltrType)
        {
            switch (filter)
            {
                case CyEIirRawCountFilter.RawCountStandard:
                    return 0;
                case CyEIirRawCountFilter.RawCountPerformance:
                    return 8;
                case CyEIirRawCountFilter.RawCountMemory:
                    int res = GetMaxResolution(fltrType);
                    return 16 - res;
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
            int len = GetAverageFilterSampleSize(m_settings.RegularAverageFilterSampleSize);

            return string.Format("{0}_{1}_{2}", m_instanceName, "AVERAGE_FILTER_LEN", len);
        }

        private string GetProxAverageFilterLength()
        {
            int len = GetAverageFilterSampleSize(m_settings.ProxAverageFilterSampleSize);

            return string.Format("{0}_{1}_{2}", m_instanceName, "AVERAGE_FILTER_LEN", len);
        }

        private void GenerateRegularFilterChannelStruct(StringBuilder writer)
        {
            if (!m_regularSensorEnable)
            {
                return;
            }

            bool firstTime = true;

            writer.Append(@"
/***************************************************************************//**
* \brief Declares filter channel structure for regular sensors
*******************************************************************************/
typedef struct
{");

            if (m_settings.RegularIirFilterEnable)
            {
                if (firstTime)
                { firstTime = false; }
                else
                { writer.AppendLine(); }

                writer.Append(@"
    /**
     *  IIR filter history
     */
    uint16 iirHistory;");

                if (m_settings.RegularIirFilterRawCountType == CyEIirRawCountFilter.RawCountPerformance)
                {
                    writer.Append(@"

    /**
     *  IIR filter history low byte in case Performance method is chosen for
     *  calculation fraction storage
     */
    uint8  iirHistoryLow;");
                }
            }

            if (m_settings.RegularMedianFilterEnable)
            {
                if (firstTime)
                { firstTime = false; }
                else
                { writer.AppendLine(); }

                writer.AppendFormat(@"

    /**
     *  Median filter history array contains two words per sensors
     */
    uint16 medHistory[{0}_{1}];",
                    m_instanceName, "REGULAR_MEDIAN_LEN");
            }

            if (m_settings.RegularAverageFilterEnable)
            {
                if (firstTime)
                { firstTime = false; }
                else
                { writer.AppendLine(); }

                writer.AppendFormat(@"
    /**
     *  Average filter history array contains one or three words per sensors
     */
    uint16 avgHistory[{0}_{1}];",
                    m_instanceName, "REGULAR_AVERAGE_LEN");
            }

            if (firstTime)
            {
                // *****************************
                //  must not have empty structure
                //  because it will not compile.
                writer.Append(@"
    uint16 notUsed;");
            }

            writer.AppendFormatLine(@"
}} {0}_{1};", m_instanceName, "REGULAR_FLTR_CHANNEL_STRUCT");
        }

        private void GenerateProxFilterChannelStruct(StringBuilder writer)
        {
            if (!m_proxSensorEnable)
            {
                return;
            }

            var firstTime = true;

            writer.Append(@"
/***************************************************************************//**
* \brief Declares filter channel structure for proximity sensors
*******************************************************************************/
typedef struct
{");

            if (m_settings.ProxIirFilterEnable)
            {
                if (firstTime)
                {
                    firstTime = false;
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

                if (m_settings.ProxIirFilterRawCountType == CyEIirRawCountFilter.RawCountPerformance)
                {
                    writer.Append(@"
    /**
     *  IIR filter history low byte in case Performance method is chosen for
     *  calculation fraction storage
     */
    uint8  iirHistoryLow;");
                }
            }

            if (m_settings.ProxMedianFilterEnable)
            {
                if (firstTime)
                {
                    firstTime = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.AppendFormat(@"
    /**
     *  Median filter history array contains two words per sensors
     */
    uint16 medHistory[{0}_{1}];",
                    m_instanceName, "PROX_MEDIAN_LEN");
            }

            if (m_settings.ProxAverageFilterEnable)
            {
                if (firstTime)
                {
                    firstTime = false;
                }
                else
                {
                    writer.AppendLine();
                }

                writer.AppendFormat(@"
    /**
     *  Average filter history array contains one or three words per sensors
     */
    uint16 avgHistory[{0}_{1}];",
                    m_instanceName, "PROX_AVERAGE_LEN");
            }

            if (firstTime)
            {
                //****************************
                // must not have an empty structure
                // because it will not compile;
                writer.Append(@"
    uint16 notUsed;");
            }

            writer.AppendFormatLine(@"
}} {0}_{1};", m_instanceName, "PROX_FLTR_CHANNEL_STRUCT");
        }

        private void GenerateRegularFilterStruct(StringBuilder writer)
        {
            if (!m_regularSensorEnable)
            {
                return;
            }

            writer.AppendFormatLine(@"
/***************************************************************************//**
* \brief Declares filter structure for regular sensors
*******************************************************************************/
typedef struct
{{
    /**
     *  Array of {0}_{1} for each available scan frequency
     */
    {0}_{1} regularChannel[{0}_{2}];
}} {0}_{3};", m_instanceName, "REGULAR_FLTR_CHANNEL_STRUCT", "NUM_SCAN_FREQS", "REGULAR_FLTR_STRUCT");
        }

        private void GenerateProxFilterStruct(StringBuilder writer)
        {
            if (!m_proxSensorEnable)
            {
                return;
            }

            writer.AppendFormatLine(@"
/***************************************************************************//**
* \brief Declares filter structure for proximity sensors
*******************************************************************************/
typedef struct
{{
    /**
    *  Array of {0}_{1} for each available scan frequency
    */
    {0}_{1} proxChannel[{0}_{2}];
}} {0}_{3};
", m_instanceName, "PROX_FLTR_CHANNEL_STRUCT", "NUM_SCAN_FREQS", "PROX_FLTR_STRUCT");
        }

        private void GenerateAlpFilterStruct(StringBuilder writer)
        {
            if (!GetRegularAlpFilterEnable() && !GetProxAlpFilterEnable())
            {
                return;
            }

            writer.AppendFormatLine(@"
/***************************************************************************//**
* \brief Declares ALP filter structure
*******************************************************************************/
typedef struct
{{
    /**
     *  Array of {1} for each available scan frequency
     */
    {1} channel[{0}_{2}];
}} {0}_{3};", m_instanceName, "ALP_FLTR_CHANNEL_STRUCT", "NUM_SCAN_FREQS", "ALP_FLTR_STRUCT");
        }

        private void GeneratePtrFilterVariant(StringBuilder writer)
        {
            writer.Append(@"
/***************************************************************************//**
* \brief Declares union for filter structure variants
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
    {0}_{1} *ptrRegular;", m_instanceName, "REGULAR_FLTR_STRUCT");
            }

            if (m_proxSensorEnable)
            {
                writer.AppendFormat(@"

    /**
     *  Pointer to {0}_{1} type
     */
    {0}_{1} *ptrProx;", m_instanceName, "PROX_FLTR_STRUCT");
            }

            if (GetRegularAlpFilterEnable() || GetProxAlpFilterEnable())
            {
                writer.AppendFormat(@"

    /**
     *  Pointer to {0}_{1} type
     */
    {0}_{1} *ptrAlp;", m_instanceName, "ALP_FLTR_STRUCT");
            }

            writer.AppendFormatLine(@"
}} {0}_{1};", m_instanceName, "PTR_FILTER_VARIANT");
        }

        private string GetFilterStruct()
        {
            var writer = new StringBuilder();

            GenerateRegularFilterChannelStruct(writer);
            GenerateProxFilterChannelStruct(writer);
            GenerateRegularFilterStruct(writer);
            GenerateProxFilterStruct(writer);
            GenerateAlpFilterStruct(writer);
            GeneratePtrFilterVariant(writer);

            return writer.ToString();
        }

        private void CollectFilterApi(Dictionary<string, string> paramDict)
        {
            CyExtensions.Set(paramDict, "BaselineType", GetBaselineType());
            CyExtensions.Set(paramDict, "RegularIirFilterBaselineType", GetRegularIirFilterBaselineType());
            CyExtensions.Set(paramDict, "ProxIirFilterBaselineType", GetProxIirFilterBaselineType());
            paramDict.Add("RegularIirFilterBaselineShift", GetRegularIirFilterBaselineShift());
            paramDict.Add("ProxIirFilterBaselineShift", GetProxIirFilterBaselineShift());
            paramDict.Add("RegularSensorEnable", m_regularSensorEnable ? "1" : "0");
            paramDict.Add("ProximitySensorEnable", m_proxSensorEnable ? "1" : "0");
            paramDict.Add("RegularFilterEnable", GetRegularFilterEnable());
            paramDict.Add("ProxFilterEnable", GetProxFilterEnable());
            CyExtensions.Set(paramDict, "RegularIirFilterRawCountType", GetRegularIirFilterRawCountType());
            CyExtensions.Set(paramDict, "ProxIirFilterRawCountType", GetProxIirFilterRawCountType());
            paramDict.Add("RegularIirFilterRawCountShift", GetRegularIirFilterRawCountShift());
            paramDict.Add("ProxIirFilterRawCountShift", GetProxIirFilterRawCountShift());
            paramDict.Add("RegularAverageFilterLength", GetRegularAverageFilterLength());
            paramDict.Add("ProxAverageFilterLength", GetProxAverageFilterLength());
            paramDict.Add("AlpFilterEnable", GetRegularAlpFilterEnable() || GetProxAlpFilterEnable() ? "1" : "0");
            CyExtensions.Set(paramDict, "RegularAlpFilterEnable", GetRegularAlpFilterEnable() ? "1" : "0");
            CyExtensions.Set(paramDict, "ProxAlpFilterEnable", GetProxAlpFilterEnable() ? "1" : "0");
            paramDict.Add("FilterStruct", GetFilterStruct());

            // Force IIR, median and average filter to disable if corresponding sensor type is not present.
            if (!m_regularSensorEnable)
            {
                CyExtensions.Set(paramDict, "RegularIirFilterEnable", "0");
                CyExtensions.Set(paramDict, "RegularMedianFilterEnable", "0");
                CyExtensions.Set(paramDict, "RegularAverageFilterEnable", "0");
                CyExtensions.Set(paramDict, "RegularCustomFilterEnable", "0");
            }

            if (!m_proxSensorEnable)
            {
                CyExtensions.Set(paramDict, "ProxIirFilterEnable", "0");
                CyExtensions.Set(paramDict, "ProxMedianFilterEnable", "0");
                CyExtensions.Set(paramDict, "ProxAverageFilterEnable", "0");
                CyExtensions.Set(paramDict, "ProxCustomFilterEnable", "0");
            }
        }

        #endregion General API

        #region IO API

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

        private string GetIsxBlockName(CyECsdBlock block)
        {
            switch (block)
            {
                case CyECsdBlock.CSD0:
                    return "ISX";
                case CyECsdBlock.CSD1:
                    return "ISX1";
                default:
                    throw new ArgumentException("block");
            }
        }

        private string IdacGainFormat(CyESensingMode mode, CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2)
            {
                return CyApiFormat.IdacGainV2Format(m_settings.GetIdacGainV2(mode, block));
            }

            return CyApiFormat.IdacGainV1Format(m_settings.GetIdacGainV1(mode, block));
        }

        /// <summary>
        /// Returns custom PSoC4 types defined in "cydevice.h" for the specified bit size of data.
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

        private string GetThresholdSize()
        {
            var size = CyApiFormat.BitSizeFormat((int)m_settings.ActualThresholdSize);
            return string.Format("{0}_{1}", m_instanceName, size);
        }

        private string GetThresholdType()
        {
            return GetApiTypeForBitSize((int)m_settings.ActualThresholdSize);
        }

        private string GetLowBaselineResetSize()
        {
            var size = CyApiFormat.BitSizeFormat((int)m_settings.LowBaselineResetSize);
            return string.Format("{0}_{1}", m_instanceName, size);
        }

        private string GetLowBaselineResetType()
        {
            return GetApiTypeForBitSize((int)m_settings.LowBaselineResetSize);
        }

        private string GetCsdV2Ref9P6Enable()
        {
            return m_parameters.ToolQuery.IsCsdV2SSC6to10 ? "1" : "0";
        }

        private string GetCsdIdacMin()
        {
            sbyte idacMin = m_settings.CsdIdacMin;
            if (m_settings.CsdIdacMin == -1)
            {
                if (m_settings.CsdIdacCompEnable)
                {
                    idacMin = (sbyte)Math.Ceiling((m_settings.CsdRawCountCalibrationLevel + 100) /
                        ((double)m_settings.CsdCalibrationError) + 1);
                }
                else
                {
                    idacMin = (sbyte)Math.Ceiling(m_settings.CsdRawCountCalibrationLevel /
                        ((double)m_settings.CsdCalibrationError) + 1);
                }
            }

            return idacMin.ToString();
        }

        private void CollectGeneralApi(Dictionary<string, string> paramDict)
        {
            CyExtensions.Set(paramDict, "ThresholdSize", GetThresholdSize());
            paramDict.Add("ThresholdType", GetThresholdType());
            CyExtensions.Set(paramDict, "LowBaselineResetSize", GetLowBaselineResetSize());
            CyExtensions.Set(paramDict, "LowBaselineResetType", GetLowBaselineResetType());
            paramDict.Add("CsdV2Ref9P6Enable", GetCsdV2Ref9P6Enable());
            CyExtensions.Set(paramDict, "CsdIdacMin", GetCsdIdacMin());
        }

        #region Pin0 and Pin1 API

        private bool HasPc2Ptr
        {
            get { return CyParameters.IsP4 && m_parameters.IsSelfTestSnsShortEnabled; }
        }

        private void GenerateIoPc2Ptr(StringBuilder writer)
        {
            if (HasPc2Ptr)
            {
                writer.AppendLine(@"
    /**
     *  The pointer to the port configuration register of the IO.
     */
    reg32  * pc2Ptr;");
            }
        }

        private void GenerateIoElementP4(StringBuilder writer, CyPin pin)
        {
            if (!pin.IsDummy)
            {
                writer.AppendFormat(@"
        (reg32 *){0}_{1}__{2}__HSIOM,
        (reg32 *){0}_{1}__{2}__PC,", m_instanceName, pin.InstName, pin.Index);

                if (HasPc2Ptr)
                {
                    writer.AppendFormat(@"
        (reg32 *){0}_{1}__{2}__PC2,", m_instanceName, pin.InstName, pin.Index);
                }

                writer.AppendFormatLine(@"
        (reg32 *){0}_{1}__{2}__DR,
        (reg32 *){0}_{1}__{2}__PS,
        {0}_{1}__{2}__HSIOM_MASK,
        {0}_{1}__{2}__MASK,
        {0}_{1}__{2}__HSIOM_SHIFT,
        (uint8){0}_{1}__{2}__SHIFT,
        (uint8){0}_{1}__{2}__SHIFT * 3u,", this.m_instanceName, pin.InstName, pin.Index);
            }
            else
            {
                writer.Append(@"
        (reg32 *)0u,
        (reg32 *)0u,");

                if (HasPc2Ptr)
                {
                    writer.Append(@"
        (reg32 *)0u,");
                }

                writer.AppendLine(@"
        (reg32 *)0u,
        (reg32 *)0u,
        0u,
        0u,
        0u,
        (uint8)0u,
        (uint8)0u,");
            }
        }

        private void GenerateIoElementP6(StringBuilder writer, CyPin pin)
        {
            if (!pin.IsDummy)
            {
                writer.AppendFormatLine(@"
        {0}_{1}_{2}_PORT,
        (uint8){0}_{1}_{2}_NUM,", this.m_instanceName, pin.InstName, pin.Index);
            }
            else
            {
                writer.AppendLine(@"
        (GPIO_PRT_Type *)0u,
        (uint8)0u,");
            }
        }

        private void GenerateIoElement(StringBuilder writer, CyPin pin)
        {
            if (CyParameters.IsP4)
            {
                GenerateIoElementP4(writer, pin);
            }
            else
            {
                GenerateIoElementP6(writer, pin);
            }
        }

        private void GenerateIoElementWithComment(StringBuilder writer, CyIo io, int index)
        {
            writer.AppendFormat("    {{ /* {0}: {1} */", index, io.Comment);
            GenerateIoElement(writer, io.Pin);
            writer.AppendLine("    },");
        }

        private void GenerateIoInit(StringBuilder writer)
        {
            for (int i = 0; i < m_parameters.Pins.IoList.Count; ++i)
            {
                GenerateIoElementWithComment(writer, m_parameters.Pins.IoList[i], i);
            }
        }

        #endregion Pin0 and Pin1 API

        #region Shield Pin API

        private void GenerateShieldIoElementP4(StringBuilder writer, CyPin pin)
        {
            writer.AppendFormat(@"
        (reg32 *){0}_{1}__{2}__HSIOM,
        (reg32 *){0}_{1}__{2}__PC,", m_instanceName, pin.InstName, pin.Name);

            if (HasPc2Ptr)
            {
                writer.AppendFormat(@"
        (reg32 *){0}_{1}__{2}__PC2,", m_instanceName, pin.InstName, pin.Index);
            }

            writer.AppendFormat(@"
        (reg32 *){0}_{1}__{2}__DR,
        {0}_{1}__{2}__HSIOM_MASK,
        {0}_{1}__{2}__HSIOM_SHIFT,
        (uint8){0}_{1}__{2}__SHIFT,
        (uint8){0}_{1}__{2}__SHIFT * 3u,", m_instanceName, pin.InstName, pin.Name);

            writer.AppendLine();
        }

        private void GenerateShieldIoElementP6(StringBuilder writer, CyPin pin)
        {
            writer.AppendFormatLine(@"
        {0}_{1}_{2}_PORT,
        (uint8){0}_{1}_{2}_NUM,", m_instanceName, pin.InstName, pin.Name);
        }

        private void GenerateShieldIoElement(StringBuilder writer, CyPin pin)
        {
            if (CyParameters.IsP4)
            {
                GenerateShieldIoElementP4(writer, pin);
            }
            else
            {
                GenerateShieldIoElementP6(writer, pin);
            }
        }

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

        private void GenerateShieldIoStruct(StringBuilder writer)
        {
            if (CyParameters.IsP4)
            {
                if (ShouldGenerateShieldIo(CyECsdBlock.CSD0) || ShouldGenerateShieldIo(CyECsdBlock.CSD1))
                {
                    writer.Append(@"
/***************************************************************************//**
* \brief Declares the Flash IO structure for Shield electrodes
*******************************************************************************/
typedef struct
{
    /**
     *  The pointer to the HSIOM configuration register of the IO.
     */
    reg32  * hsiomPtr;

    /**
     *  The pointer to the port configuration register of the IO.
     */
    reg32  * pcPtr;");
                    GenerateIoPc2Ptr(writer);
                    writer.AppendFormatLine(@"
    /**
     *  The pointer to the port data register of the IO.
     */
    reg32  * drPtr;

    /**
     *  The IO mask in the HSIOM configuration register.
     */
    uint32   hsiomMask;

    /**
     *  The position of the IO configuration bits in the HSIOM register.
     */
    uint8    hsiomShift;

    /**
     *  The position of the IO configuration bits in the DR and PS registers.
     */
    uint8    drShift;

    /**
     *  The position of the IO configuration bits in the PC register.
     */
    uint8    shift;
}} {0}_{1};
", m_instanceName, "SHIELD_IO_STRUCT");
                }
            }
        }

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

        private void GenerateShieldIoBlockVar(StringBuilder writer, CyECsdBlock block)
        {
            if (!ShouldGenerateShieldIo(block))
            {
                return;
            }

            var structName = CyParameters.IsP4 ? "SHIELD_IO_STRUCT" : "FLASH_IO_STRUCT";

            writer.AppendFormatLine(@"extern const {0}_{1}
    {0}_{2}[{0}_{3}_{4}];",
                m_instanceName,
                structName,
                GetShieldIoVarName(block),
                GetCsdBlockName(block),
                "TOTAL_SHIELD_COUNT");
        }

        private void GenerateShieldIoVar(StringBuilder writer)
        {
            GenerateShieldIoBlockVar(writer, CyECsdBlock.CSD0);
            GenerateShieldIoBlockVar(writer, CyECsdBlock.CSD1);
        }

        private void GenerateShieldIoBlockInit(StringBuilder writer, CyECsdBlock block)
        {
            if (!ShouldGenerateShieldIo(block))
            {
                return;
            }

            var structName = CyParameters.IsP4 ? "SHIELD_IO_STRUCT" : "FLASH_IO_STRUCT";

            writer.AppendFormatLine(@"
/**
 *  The array of the pointers to the shield electrode specific register.
 */
const {0}_{1} {0}_{2}[{0}_{3}_{4}] =",
                m_instanceName,
                structName,
                GetShieldIoVarName(block),
                GetCsdBlockName(block),
                "TOTAL_SHIELD_COUNT");
            writer.AppendLine("{");

            int shieldPinCount = m_settings.GetCsdTotalShieldPinCount(block);
            for (int pinInd = 0; pinInd < shieldPinCount; ++pinInd)
            {
                CyPin pin = new CyPin(GetShieldPinInstance(block), pinInd);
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

        #endregion Shield Pin API

        #region ADC Pin API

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

            writer.AppendFormatLine(@"extern const {0}_{1} {0}_adcIoList[{0}_{2}];",
                m_instanceName,
                "FLASH_IO_STRUCT",
                "ADC_TOTAL_CHANNELS");
        }

        private void GenerateAdcIoInit(StringBuilder writer)
        {
            if (!ShouldGenerateAdcIo())
            {
                return;
            }

            writer.AppendFormatLine(@"
/**
 *  The array of the pointers to the ADC input channels specific register.
 */
const {0}_{1} {0}_adcIoList[{0}_{2}] =",
                m_instanceName,
                "FLASH_IO_STRUCT",
                "ADC_TOTAL_CHANNELS");
            writer.AppendLine("{");

            foreach (CyPin pin in m_parameters.Pins.GetAdcPins())
            {
                writer.Append("    {");
                GenerateIoElement(writer, pin);
                writer.AppendLine("    },");
            }

            writer.AppendLine("};").AppendLine();
        }

        #endregion ADC Pin API

        private void CollectIoApi(Dictionary<string, string> paramDict)
        {
            var sb = new StringBuilder();

            sb.Clear();
            GenerateIoPc2Ptr(sb);
            paramDict.Add("IoPc2Ptr", sb.ToString());

            sb.Clear();
            GenerateIoInit(sb);
            paramDict.Add("IoInit", sb.ToString());

            sb.Clear();
            GenerateShieldIoStruct(sb);
            paramDict.Add("ShieldIoStruct", sb.ToString());

            sb.Clear();
            GenerateShieldIoVar(sb);
            paramDict.Add("ShieldIoVar", sb.ToString());

            sb.Clear();
            GenerateShieldIoInit(sb);
            paramDict.Add("ShieldIoInit", CyExtensions.GetString(sb));

            sb.Clear();
            GenerateAdcIoVar(sb);
            paramDict.Add("AdcIoVar", sb.ToString());

            sb.Clear();
            GenerateAdcIoInit(sb);
            paramDict.Add("AdcIoInit", sb.ToString());
        }

        #endregion IO API

        #region Register Map API

        private void GenerateRamRegisterMap(StringBuilder writer)
        {
            m_ram.GenerateRegisterMap(writer);
        }

        private void GenerateFlashRegisterMap(StringBuilder writer)
        {
            m_flash.GenerateRegisterMap(writer);
        }

        private void CollectRegisterMapApi(Dictionary<string, string> paramDict)
        {
            var sb = new StringBuilder();

            sb.Clear();
            GenerateRamRegisterMap(sb);
            paramDict.Add("RamRegisterMap", sb.ToString());

            sb.Clear();
            GenerateFlashRegisterMap(sb);
            paramDict.Add("FlashRegisterMap", sb.ToString());
        }

        #endregion Register Map API

        #region Register Map Self-test API

        public string GetRegisterMapSelfTestApi()
        {
            var writer = new StringBuilder();

            //File header
            writer.AppendFormat(@"/*******************************************************************************
* \file {0}_RegisterMap.c
* \version {1}
*
* \brief Register Map self-test module.
*
* \note This file is automatically generated by CapSense_P4 customizer.
*
********************************************************************************
* Copyright (c) 2016-2017 Galdenia Semiconductor Corporation.  All rights reserved.
* You may use this file only in accordance with the license, terms, conditions,
* disclaimers, and limitations in the end user license agreement accompanying
* the software package with which this file was provided.
********************************************************************************/",
                m_instanceName,
                CyParameters.GetComponentVersion());

            //Include files
            writer.AppendFormat(@"

#include ""{0}_RegisterMap.h""

#ifdef UNITY_FRAMEWORK_H
void {0}_RegRamSelfTest()
{{", m_instanceName);
            GenerateRegGroupSelfTestApi(writer, m_ram);
            writer.AppendLine("}");

            writer.AppendLine();

            writer.AppendFormat(@"void {0}_RegFlashSelfTest()
{{", m_instanceName);
            GenerateRegGroupSelfTestApi(writer, m_flash);
            writer.AppendLine("}");

            writer.AppendLine(@"#endif");

            return writer.ToString();
        }

        private void GenerateRegGroupSelfTestApi(StringBuilder writer, CyRegGroup regGroup)
        {
            foreach (CyRegItem regItem in regGroup)
            {
                GenerateRegItemSelfTestApi(writer, regItem);

                var subGroup = regItem as CyRegGroup;
                if (subGroup != null)
                {
                    GenerateRegGroupSelfTestApi(writer, subGroup);
                }
            }
        }

        private void GenerateRegItemSelfTestApi(StringBuilder writer, CyRegItem regItem)
        {
            string apiPtr = regItem.ApiAddress;

            var size = regItem.ItemSize;
            string offsetMacro = GetRegMapSelfTestOffsetMacro(regItem.Location);

            int idx = regItem.ApiAddress.IndexOf('.');
            var offsetString = idx >= 0 ? regItem.ApiAddress.Substring(idx + 1) : regItem.ApiAddress;

            var regItemRegister = regItem as CyRegister;
            if (regItemRegister != null)
            {
                string type = CyRegUtils.GetApiTypeForRegSize(regItemRegister.ItemSize).ToUpper();

                writer.AppendLine();
                writer.AppendFormatLine(@"    /* {0} */", regItemRegister.Name);

                if (!regItem.SkipMacro)
                {
                    writer.AppendFormatLine(@"    TEST_ASSERT_EQUAL_{0}({1}, {2});", type, regItemRegister.Macro, apiPtr);
                }
                if (!regItem.FieldName.StartsWith("ptr2"))
                {
                    string nextRand = m_regRand.GetNextRand(size);

                    writer.AppendFormatLine(@"    {0} = {1};", apiPtr, nextRand);
                    writer.AppendFormatLine(@"    TEST_ASSERT_EQUAL_{0}({1}, {2}_{3}_VALUE);", type, nextRand, m_instanceName, regItemRegister.Name);
                }

                writer.AppendFormatLine(@"    TEST_ASSERT_EQUAL_{0}(sizeof({1}), {2}_{3}_SIZE);", type, apiPtr, m_instanceName, regItemRegister.Name);
                writer.AppendFormatLine(@"    TEST_ASSERT_EQUAL_{0}({1}({2}), {3}_{4}_OFFSET);", type, offsetMacro, offsetString, m_instanceName, regItemRegister.Name);
            }
        }

        private static string GetRegMapSelfTestOffsetMacro(CyERegLocation location)
        {
            switch (location)
            {
                case CyERegLocation.Ram:
                    return "GET_RAM_STRUCT_OFFSET";
                case CyERegLocation.Flash:
                    return "GET_FLASH_STRUCT_OFFSET";
                default:
                    throw new ArgumentException("location");
            }
        }

        #endregion

        #region Scan Slot API

        private bool ShouldGenerateScanSlotList()
        {
            return m_parameters.IsDualBlock();
        }

        private int GetTotalScanSlots()
        {
            return m_parameters.IsDualBlock() ? m_parameters.ScanSlots.Count : m_parameters.Electrodes.Count;
        }

        private void GenerateScanSlotListVar(StringBuilder writer)
        {
            if (!ShouldGenerateScanSlotList())
            {
                return;
            }

            writer.AppendFormatLine(@"extern const {0}_{1} {0}_scanSlots[{0}_{2}];", m_instanceName, "SCAN_SLOT_STRUCT", "TOTAL_SCAN_SLOTS");
        }

        private void GenerateScanSlotListInit(StringBuilder writer)
        {
            if (!ShouldGenerateScanSlotList())
            {
                return;
            }

            writer.AppendFormatLine(@"/**
 *  Array of scan slot structures
 */
const {0}_{1} {0}_scanSlots[{0}_{2}] =", m_instanceName, "SCAN_SLOT_STRUCT", "TOTAL_SCAN_SLOTS");
            writer.AppendLine("{");

            const int invalidIndex = 0xFF;
            foreach (var slot in m_parameters.ScanSlots)
            {
                var csd0WidgetIndex = invalidIndex;
                var csd0SensorIndex = invalidIndex;
                var csd1WidgetIndex = invalidIndex;
                var csd1SensorIndex = invalidIndex;
                var csd0Sensor = slot.Csd0Sensor;
                if (csd0Sensor != null)
                {
                    var csd0Widget = csd0Sensor.Widget;
                    csd0WidgetIndex = m_widgets.IndexOf(csd0Widget);
                    csd0SensorIndex = csd0Widget.Sensors.IndexOf(csd0Sensor);
                }

                var csd1Sensor = slot.Csd1Sensor;
                if (csd1Sensor != null)
                {
                    var csd1Widget = csd1Sensor.Widget;
                    csd1WidgetIndex = m_widgets.IndexOf(csd1Widget);
                    csd1SensorIndex = csd1Widget.Sensors.IndexOf(csd1Sensor);
                }

                writer.AppendFormatLine("    {{ {0}u, {1}u, {2}u, {3}u, }},",
                    csd0WidgetIndex,
                    csd0SensorIndex,
                    csd1WidgetIndex,
                    csd1SensorIndex);
            }

            writer.AppendLine("};");
        }

        private void CollectScanSlotApi(Dictionary<string, string> paramDict)
        {
            var sb = new StringBuilder();

            paramDict.Add("TotalScanSlots", GetTotalScanSlots().ToString());

            sb.Length = 0;
            GenerateScanSlotListVar(sb);
            paramDict.Add("ScanSlotListVar", sb.ToString());

            sb.Length = 0;
            GenerateScanSlotListInit(sb);
            paramDict.Add("ScanSlotListInit", sb.ToString());
        }

        #endregion Scan Slot API

        #region Self-test API

        private int GetSelfTestMacroAlign()
        {
            return Math.Max(56 - m_instanceName.Length, 1);
        }

        private class CySelfTest
        {
            public CySelfTest(string macro, int index, bool enabled, bool includeInMask, bool includeInStartMask)
            {
                Macro = macro;
                Index = index;
                Enabled = enabled;
                IncludeInMask = includeInMask;
                IncludeInStartMask = includeInStartMask;
            }

            public string Macro { get; private set; }
            public int Index { get; private set; }
            public bool Enabled { get; private set; }
            public bool IncludeInMask { get; private set; }
            public bool IncludeInStartMask { get; private set; }
        }

        private IEnumerable<CySelfTest> GetAvailableTests()
        {
            yield return new CySelfTest("TST_GLOBAL_CRC",
                0,
                m_parameters.IsSelfTestGlobalCrcEnabled,
                true,
                true);

            yield return new CySelfTest("TST_WDGT_CRC",
                1,
                m_parameters.IsSelfTestWidgetCrcEnabled,
                true,
                true);

            yield return new CySelfTest("TST_BSLN_DUPLICATION",
                4,
                m_parameters.IsSelfTestBaselineDuplicationEnabled,
                true,
                false);

            yield return new CySelfTest("TST_BSLN_RAW_OUT_RANGE",
                5,
                m_parameters.IsSelfTestBaselineRawCountRangeEnabled,
                false,
                false);

            yield return new CySelfTest("TST_SNS_SHORT",
                8,
                m_parameters.IsSelfTestSnsShortEnabled,
                true,
                true);

            yield return new CySelfTest("TST_SNS_CAP",
                12,
                m_parameters.IsSelfTestSnsCapEnabled,
                true,
                false);

            yield return new CySelfTest("TST_SH_CAP",
                13,
                m_parameters.IsSelfTestShCapEnabled,
                true,
                false);

            yield return new CySelfTest("TST_INTERNAL_CAP",
                14,
                m_parameters.IsSelfTestIntCapEnabled,
                true,
                false);

            yield return new CySelfTest("TST_EXTERNAL_CAP",
                16,
                m_parameters.IsSelfTestExtCapEnabled,
                true,
                false);

            yield return new CySelfTest("TST_VDDA",
                20,
                m_parameters.IsSelfTestVddaEnabled,
                true,
                false);
        }

        private string GetSelfTestMaskDefines()
        {
            if (!m_settings.SelfTestEnable)
            {
                return string.Empty;
            }

            int macroAlign = GetSelfTestMacroAlign();

            var defines = new StringBuilder();
            var maskMacro_TST_RUN_SELF_TEST_MASK = new StringBuilder();
            var maskMacro_TST_RUN_SELF_TEST_START_MASK = new StringBuilder();

            bool firstMaskBodyItem = true;
            bool firstStartMaskBodyItem = true;

            maskMacro_TST_RUN_SELF_TEST_MASK.AppendFormatAlign(macroAlign, "#define {0}_TST_RUN_SELF_TEST_MASK", m_instanceName);
            maskMacro_TST_RUN_SELF_TEST_MASK.Append("(");
            maskMacro_TST_RUN_SELF_TEST_START_MASK.AppendFormatAlign(macroAlign, "#define {0}_TST_RUN_SELF_TEST_START_MASK", m_instanceName);
            maskMacro_TST_RUN_SELF_TEST_START_MASK.Append("(");

            foreach (var test in GetAvailableTests())
            {
                if (test.Enabled)
                {
                    string macro = string.Format("{0}_{1}", m_instanceName, test.Macro);

                    if (test.IncludeInMask)
                    {
                        if (firstMaskBodyItem)
                        {
                            firstMaskBodyItem = false;
                            defines.AppendLine();
                        }
                        else
                        {
                            maskMacro_TST_RUN_SELF_TEST_MASK.AppendLine(" | \\").AppendAlign(macroAlign + 1, string.Empty);
                        }

                        maskMacro_TST_RUN_SELF_TEST_MASK.Append(macro);
                    }

                    defines.AppendFormatAlign(macroAlign, "#define {0}", macro);
                    defines.AppendFormatLine("(1Lu << {0}u)", test.Index);

                    if (test.IncludeInStartMask)
                    {
                        if (firstStartMaskBodyItem)
                        {
                            firstStartMaskBodyItem = false;
                        }
                        else
                        {
                            maskMacro_TST_RUN_SELF_TEST_START_MASK.AppendLine(" | \\").AppendAlign(macroAlign + 1, string.Empty);
                        }

                        maskMacro_TST_RUN_SELF_TEST_START_MASK.Append(macro);
                    }
                }
            }

            maskMacro_TST_RUN_SELF_TEST_MASK.Append(firstMaskBodyItem ? "0Lu" : string.Format(""));
            maskMacro_TST_RUN_SELF_TEST_MASK.Append(")");

            maskMacro_TST_RUN_SELF_TEST_START_MASK.Append(firstStartMaskBodyItem ? "0Lu" : string.Format(""));
            maskMacro_TST_RUN_SELF_TEST_START_MASK.Append(")");

            defines.AppendLine(maskMacro_TST_RUN_SELF_TEST_MASK.ToString());
            defines.Append(maskMacro_TST_RUN_SELF_TEST_START_MASK.ToString());

            return defines.ToString();
        }

        private string GetSelfTestDefines(out string flashExtCapMappingVar, out string flashExtCapMappingInit, Dictionary<string, string> paramDict)
        {
            string[] preDefines =
            {
                "TstGlobalCrcAreaStart",
                "TstGlobalAreaSize",
                "TstWidgetCrcAreaStart",
                "TestWidgetCrcAreaSize",
                "TstCref1Id",
                "TstCref2Id",
                "TstModClkDivider",
                "TstModClkKHz",
                "TstVddaVrefMv",
                "TstVddaVrefGain",
                "TstVddaIdacDefault",
            };

            flashExtCapMappingVar = string.Empty;
            flashExtCapMappingInit = string.Empty;

            if (m_parameters.IsAdcStandalone || !m_settings.SelfTestEnable)
            {
                foreach (string key in preDefines)
                {
                    if (!paramDict.ContainsKey(key))
                    {
                        paramDict.Add(key, "0");
                    }
                }

                if (m_settings.SelfTestIdacGainIndexDefault == -1)
                {
                    CyExtensions.Set(paramDict, "SelfTestIdacGainIndexDefault", "0xFF");
                }

                return string.Empty;
            }

            int macroAlign = GetSelfTestMacroAlign();

            var defines = new StringBuilder();
            defines.AppendLine();

            if (m_ram.WdgtList.Count > 0)
            {
                int globalCrcAreaStart = m_ram.GetGlobalCrcAreaStart();
                int globalCrcAreaSize = m_ram.GetGlobalCrcAreaSize();
                int widgetCrcAreaStart = m_ram.WdgtList[0].GetWidgetCrcAreaStart();
                int widgetCrcAreaSize = m_ram.WdgtList[0].GetWidgetCrcAreaSize();

                paramDict.Add("TstGlobalCrcAreaStart", globalCrcAreaStart.ToString());
                paramDict.Add("TstGlobalAreaSize", globalCrcAreaSize.ToString());
                paramDict.Add("TstWidgetCrcAreaStart", widgetCrcAreaStart.ToString());
                paramDict.Add("TestWidgetCrcAreaSize", widgetCrcAreaSize.ToString());
            }

            if (m_parameters.IsSelfTestIntCapEnabled)
            {
                paramDict.Add("TstCref1Id", "0");
                paramDict.Add("TstCref2Id", "1");
            }

            if (m_parameters.IsSelfTestExtCapEnabled)
            {
                flashExtCapMappingVar = string.Format("extern const uint8 {0}_extCapMap[{0}_TST_EXT_CAPS_NUM];", m_instanceName);

                var varExtCapMap = new StringBuilder();
                varExtCapMap.AppendLine();
                varExtCapMap.AppendLine("/* Ext Cap Mapping Data */");
                varExtCapMap.AppendFormatLine("const uint8 {0}_extCapMap[{0}_TST_EXT_CAPS_NUM] =", m_instanceName);
                varExtCapMap.AppendLine("{");

                var total = 0u;

                defines.AppendLine();

                if (m_settings.CsdEnable)
                {
                    varExtCapMap.AppendFormatLine("    {0}_TST_CMOD_MAP,", m_instanceName);
                    defines.AppendFormatAlign(macroAlign, "#define {0}_TST_CMOD_ID", m_instanceName);
                    defines.AppendFormatLine("({0}u)", total++);
                }

                if (m_settings.CsdEnable && m_settings.Csd0ShieldEnable && m_settings.Csd0ShieldTankEnable)
                {
                    varExtCapMap.AppendFormatLine("    {0}_TST_CSH_MAP,", m_instanceName);
                    defines.AppendFormatAlign(macroAlign, "#define {0}_TST_CSH_ID", m_instanceName);
                    defines.AppendFormatLine("({0}u)", total++);
                }

                if (m_settings.CsxEnable || m_settings.IsxEnable)
                {
                    varExtCapMap.AppendFormatLine("    {0}_TST_CINTA_MAP,", m_instanceName);
                    defines.AppendFormatAlign(macroAlign, "#define {0}_TST_CINTA_ID", m_instanceName);
                    defines.AppendFormatLine("({0}u)", total++);

                    varExtCapMap.AppendFormatLine("    {0}_TST_CINTB_MAP,", m_instanceName);
                    defines.AppendFormatAlign(macroAlign, "#define {0}_TST_CINTB_ID", m_instanceName);
                    defines.AppendFormatLine("({0}u)", total++);
                }

                defines.AppendFormatAlign(macroAlign, "#define {0}_TST_EXT_CAPS_NUM", m_instanceName);
                defines.AppendFormatLine("({0}u)", total);

                varExtCapMap.AppendLine("};");
                flashExtCapMappingInit = varExtCapMap.ToString();
                defines.AppendLine();
            }

            int modClkDiv = m_parameters.ClockQuery.GetMaxModClockDivider();
            double modClkFreq = m_parameters.ClockQuery.GetModClockByDivider(modClkDiv);
            int snsClkMaxDiv = GetTestSenseClockMaxDivider(modClkDiv, out double maxSnsClkFreq);

            paramDict.Add("TstModClkDivider", modClkDiv.ToString());
            paramDict.Add("TstModClkKHz", ((int)(Math.Round(modClkFreq))).ToString());
            paramDict.Add("TstVddaVrefMv", GetSelfTestVddaVrefMv());
            paramDict.Add("TstVddaVrefGain", GetSelfTestVddaVrefGain());
            paramDict.Add("TstVddaIdacDefault", GetSelfTestVddaIdacDefault());

            if (m_settings.SelfTestSnsClkDividerDefault == -1)
            {
                CyExtensions.Set(paramDict, "TstSnsClkDividerDefault", snsClkMaxDiv.ToString());
            }
            else
            {
                CyExtensions.Set(paramDict, "TstSnsClkDividerDefault", m_settings.SelfTestSnsClkDividerDefault.ToString());
                maxSnsClkFreq = GetTestSenseClockFreqByDiv(modClkDiv, m_settings.SelfTestSnsClkDividerDefault);
            }

            CyExtensions.Set(paramDict, "TstSnsClkKHz", ((int)(Math.Round(maxSnsClkFreq))).ToString());

            if (m_settings.SelfTestIdacGainIndexDefault == -1)
            {
                CyExtensions.Set(paramDict, "SelfTestIdacGainIndexDefault", m_settings.GetCsdGainIndex(m_parameters.ToolQuery).ToString());
            }

            foreach (string key in preDefines)
            {
                if (!paramDict.ContainsKey(key))
                {
                    paramDict.Add(key, "0");
                }
            }

            // Fill defines
            defines.AppendLine("/* The divider that provides highest possible modulator clock frequency */");
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_MOD_CLK_DIVIDER", m_instanceName);
            defines.AppendFormatLine("({0}u)", modClkDiv);

            defines.AppendLine("/* The modulator clock frequency in kHz */");
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_MOD_CLK_KHZ", m_instanceName);
            defines.AppendFormatLine("({0}u)", m_parameters.ClockQuery.GetModClockFrequency());

            int snsClkMinDiv = GetTestSenseClockMinDivider();
            defines.AppendLine("/* The highest possible sense clock frequency to satisfy equation:");
            defines.AppendLine(" * SnsClkFreq < 1 / (10 * R * 500pF) */");
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_BASE_SNS_CLK_KHZ", m_instanceName);
            defines.AppendFormatLine("({0}u)", (int)Math.Round(maxSnsClkFreq));

            defines.AppendLine("/* The sense clock frequency to measure sensor capacitance should satisfy equation:");
            defines.AppendLine(" * SnsClkFreq < 1 / (10 * R * 250pF) */");
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_SNS_CAP_SNS_CLK_HZ", m_instanceName);
            double tstSnsCapClkFreqHz;
            int tstSnsCapClkDiv = m_parameters.ClockQuery.GetTestSenseClockSnsCapDivider(modClkDiv, out tstSnsCapClkFreqHz);
            string tstSnsCapClkFreqStr = m_parameters.ClockQuery.Convert2String(tstSnsCapClkFreqHz * 1E3);
            defines.AppendFormatLine("({0}u)", tstSnsCapClkFreqStr);

            defines.AppendFormatLine("/* The sense clock divider for {0}_TST_SNS_CAP_SNS_CLK_HZ */", m_instanceName);
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_SNS_CAP_SNS_CLK_DIVIDER", m_instanceName);
            defines.AppendFormatLine("({0}u)", tstSnsCapClkDiv);

            defines.AppendFormatLine("/* The sense clock divider for {0}_TST_BASE_SNS_CLK_KHZ */", m_instanceName);
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_BASE_SNS_CLK_DIVIDER", m_instanceName);
            defines.AppendFormatLine("({0}u)", snsClkMaxDiv);

            defines.AppendFormatLine("/* The minimum valid sense clock divider */", m_instanceName);
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_MIN_SNS_CLK_DIVIDER", m_instanceName);
            defines.AppendFormatLine("({0}u)", snsClkMinDiv);

            defines.AppendLine("/* Sensor capacitance measurement test configuration */");
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_SNS_CAP_VREF_MV", m_instanceName);
            defines.AppendFormatLine("({0}u)", GetSelfTestSnsCapVrefMv());
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_SNS_CAP_VREF_GAIN", m_instanceName);
            defines.AppendFormatLine("({0}u)", GetSelfTestSnsCapVrefGain());

            defines.AppendLine("/* External capacitor capacitance measurement test configuration */");
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_EXT_CAP_VREF_MV", m_instanceName);
            defines.AppendFormatLine("({0}u)", GetSelfTestExtCapVrefMv());
            defines.AppendFormatAlign(macroAlign, "#define {0}_TST_EXT_CAP_VREF_GAIN", m_instanceName);
            defines.AppendFormatLine("({0}u)", GetSelfTestExtCapVrefGain());

            return defines.ToString();
        }

        private string GetSelfTestSnsCapCsdInactiveState()
        {
            var state = CyApiFormat.SensorConnectionFormat(m_settings.SelfTestSnsCapCsdInactiveState);
            return string.Format("{0}_{1}", m_instanceName, state);
        }

        private string GetSelfTestSnsCapCsxInactiveState()
        {
            var state = CyApiFormat.SensorConnectionFormat(m_settings.SelfTestSnsCapCsxInactiveState);
            return string.Format("{0}_{1}", m_instanceName, state);
        }

        private string GetSelfTestShieldCapInactiveState()
        {
            var state = CyApiFormat.SensorConnectionFormat(m_settings.SelfTestShieldCapInactiveState);
            return string.Format("{0}_{1}", m_instanceName, state);
        }

        private string GetSelfTestSnsCapVrefMv()
        {
            var vref = m_settings.SelfTestSnsCapVref;
            var vdda = m_parameters.ToolQuery.VDDA;

            return CyRefGen.GetSnsCapVrefMv(vref, vdda).ToString();
        }

        private string GetSelfTestSnsCapVrefGain()
        {
            var vref = m_settings.SelfTestVddaVref;
            var vdda = m_parameters.ToolQuery.VDDA;

            return CyRefGen.GetSnsCapGain(vref, vdda).ToString();
        }

        private string GetSelfTestExtCapVrefMv()
        {
            var vref = m_settings.SelfTestSnsCapVref;
            var vdda = m_parameters.ToolQuery.VDDA;

            return CyRefGen.GetSnsCapVrefMv(vref, vdda).ToString();
        }

        private string GetSelfTestExtCapVrefGain()
        {
            var vref = m_settings.SelfTestVddaVref;
            var vdda = m_parameters.ToolQuery.VDDA;

            return CyRefGen.GetSnsCapGain(vref, vdda).ToString();
        }

        /// <summary>
        /// Determines maximum divider for sense clock. Obtained sense clock frequency must satisfy equation:
        /// SnsClkFreq &lt; 1 / (10 * R * 500pF)
        /// </summary>
        private int GetTestSenseClockMaxDivider(int tstModClkDiv, out double snsClkFreq)
        {
            double hfClkFreq = m_parameters.ToolQuery.HfClkFreq;
            double maxSenseClockFreq = 45;
            double srcFreq = 400000 / m_settings.CsdSnsClockConstantR;
            if (srcFreq < maxSenseClockFreq)
            {
                srcFreq = maxSenseClockFreq;
            }

            // Work with hfClkFreq == 0 gracefully.
            if (hfClkFreq <= 0)
            {
                snsClkFreq = 400;
                return 4;
            }

            int chainDiv = CyClock.GetChainDivider(m_parameters.ToolQuery.IsCsdV2);
            if (m_parameters.ToolQuery.IsSenseClockChained)
            {
                chainDiv *= tstModClkDiv;
            }

            double minSnsClkFreq = hfClkFreq / chainDiv;

            int divider = CyClockUtils.GetClosestPowerOfTwoDivider(srcFreq, minSnsClkFreq, maxSenseClockFreq, srcFreq);
            if (divider >= 1)
            {
                int denom = divider * chainDiv;
                snsClkFreq = hfClkFreq / denom;
                var maxFreq = Math.Max(maxSenseClockFreq * 2, srcFreq);
                if (snsClkFreq > maxFreq + 1E-5)
                {
                    divider *= 2;
                    snsClkFreq = snsClkFreq / 2;
                }
            }
            else
            {
                snsClkFreq = 400;
            }

            return divider;
        }

        private int GetTestSenseClockMinDivider()
        {
            double selfTestMaxSenseClockFreq = m_parameters.ToolQuery.MaxSenseClockFreq;

            return m_parameters.ClockQuery.GetCsdSenseClockDivider(selfTestMaxSenseClockFreq);
        }

        private double GetTestSenseClockFreqByDiv(int tstModClkDiv, int tstSnsClkDiv)
        {
            double modClkFreq = 400;
            double hfClkFreq = m_parameters.ToolQuery.HfClkFreq;

            if (hfClkFreq <= 0)
            {
                return modClkFreq;
            }

            int chainDiv = CyClock.GetChainDivider(m_parameters.ToolQuery.IsCsdV2);
            if (m_parameters.ToolQuery.IsSenseClockChained)
            {
                chainDiv *= tstModClkDiv;
            }

            // Invalid dividers are not valid clock frequencies
            if (tstSnsClkDiv >= 1)
            {
                int denom = tstSnsClkDiv * chainDiv;
                modClkFreq = hfClkFreq / denom;
            }

            return modClkFreq;
        }

        private string GetSelfTestVddaVrefGain()
        {
            var vref = m_settings.SelfTestVddaVref;
            var vdda = m_parameters.ToolQuery.VDDA;
            var csdV2 = m_parameters.ToolQuery.IsCsdV2;
            var srss = m_settings.IsSrssReference;
            var idacConfig = m_settings.CsdIdacConfig;

            return CyRefGen.GetCsdGain(vref, vdda, csdV2, srss, idacConfig).ToString();
        }

        private string GetSelfTestVddaVrefMv()
        {
            var vref = m_settings.SelfTestVddaVref;
            var vdda = m_parameters.ToolQuery.VDDA;
            var csdV2 = m_parameters.ToolQuery.IsCsdV2;
            var srss = m_settings.IsSrssReference;
            var idacConfig = m_settings.CsdIdacConfig;

            return CyRefGen.GetCsdVrefMv(vref, vdda, csdV2, srss, idacConfig).ToString();
        }

        private string GetSelfTestVddaIdacDefault()
        {
            var vref = m_settings.SelfTestVddaVref;
            var vdda = m_parameters.ToolQuery.VDDA;
            var clk = m_parameters.ToolQuery.MaxModClockFreq;
            var res = CyEAdcResolution.AdcResolution_10bits;
            var mode = CyEAdcMeasureModeType.FullRangeMode;
            var isPSoC4AS3 = m_parameters.ToolQuery.IsPSoC4AS3;

            return CyRefGen.GetAdcIdacDefault(vref, vdda, clk, res, mode, isPSoC4AS3).ToString();
        }

        private void CollectSelfTestApi(Dictionary<string, string> paramDict)
        {
            CyExtensions.Set(paramDict, "SelfTestEnable", m_settings.SelfTestEnable && m_parameters.Widgets.Count > 0 ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestGlobalCrcEnable", m_parameters.IsSelfTestGlobalCrcEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestWidgetCrcEnable", m_parameters.IsSelfTestWidgetCrcEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestBaselineDuplicationEnable", m_parameters.IsSelfTestBaselineDuplicationEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestBaselineRawCountRangeEnable", m_parameters.IsSelfTestBaselineRawCountRangeEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestSnsShortEnable", m_parameters.IsSelfTestSnsShortEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestSnsCapEnable", m_parameters.IsSelfTestSnsCapEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestShCapEnable", m_parameters.IsSelfTestShCapEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestExtCapEnable", m_parameters.IsSelfTestExtCapEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestIntCapEnable", m_parameters.IsSelfTestIntCapEnabled ? "1" : "0");
            CyExtensions.Set(paramDict, "SelfTestVddaEnable", m_parameters.IsSelfTestVddaEnabled ? "1" : "0");
            paramDict.Add("SelfTestMaskDefines", GetSelfTestMaskDefines());

            string extCapMapping;
            string extCapInit;
            paramDict.Add("SelfTestDefines", GetSelfTestDefines(out extCapMapping, out extCapInit, paramDict));
            paramDict.Add("FlashExtCapMappingVar", extCapMapping);
            paramDict.Add("FlashExtCapMappingInit", extCapInit);

            CyExtensions.Set(paramDict, "SelfTestSnsCapCsdInactiveState", GetSelfTestSnsCapCsdInactiveState());
            CyExtensions.Set(paramDict, "SelfTestSnsCapCsxInactiveState", GetSelfTestSnsCapCsxInactiveState());
            CyExtensions.Set(paramDict, "SelfTestShieldCapInactiveState", GetSelfTestShieldCapInactiveState());
        }

        #endregion Self-test API

        #region Widget API

        private void CollectWidgetsApi(Dictionary<string, string> paramDict)
        {
            var totalWidgets = 0;
            var totalCsdWidgets = 0;
            var totalCsdSensors = 0;
            var totalCsxWidgets = 0;
            var totalCsxNodes = 0;
            var totalIsxWidgets = 0;
            var totalIsxNodes = 0;

            var buttonWidgetEnable = false;
            var sliderWidgetEnable = false;
            var matrixWidgetEnable = false;
            var touchpadWidgetEnable = false;
            var proximityWidgetEnable = false;
            var encoderDialWidgetEnable = false;
            var csdMatrixWidgetEnable = false;
            var csxMatrixWidgetEnable = false;
            var csdTouchpadWidgetEnable = false;
            var csxTouchpadWidgetEnable = false;
            var centroid3x3CsdEnable = false;
            var centroid5x5CsdEnable = false;
            var posAdaptiveIirFilterEnable = false;
            var positionFilterEnable = false;
            var csdGangedSensorEnable = false;
            var csxGangedSensorEnable = false;
            var isxGangedSensorEnable = false;
            int csd5x5maxFingers = 1;
            int csd5x5maxSensors = 3;

            foreach (CyWidget widget in m_widgets)
            {
                totalWidgets++;

                switch (widget.Type)
                {
                    case CyEWidgetType.Button:
                        buttonWidgetEnable = true;
                        break;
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
                    case CyEWidgetType.EncoderDial:
                        encoderDialWidgetEnable = true;
                        break;
                }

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
                    case CyESensingMode.ISX:
                        totalIsxWidgets++;
                        totalIsxNodes += widget.SensorCount;
                        if (widget.HasGangedSensors)
                        {
                            isxGangedSensorEnable = true;
                        }
                        break;
                }

                if (widget.Properties.HasCentroidType)
                {
                    switch (widget.Properties.CentroidType)
                    {
                        case CyECentroidType.Csd3x3:
                            centroid3x3CsdEnable = true;
                            break;
                        case CyECentroidType.Csd5x5:
                            centroid5x5CsdEnable = true;
                            break;
                    }
                }

                if (widget.Properties.HasAIIrFilter && widget.Properties.AIirFilter)
                {
                    posAdaptiveIirFilterEnable = true;
                }

                if (widget.HasAnyPositionFilter)
                {
                    positionFilterEnable = true;
                }

                if (widget.IsCsdTouchpad && widget.Properties.CentroidType == CyECentroidType.Csd5x5 && widget.Properties.TwoFingerDetection)
                {
                    csd5x5maxFingers = 2;
                }

                if (widget.IsTouchpad && widget.Properties.HasCentroidType && widget.Properties.CentroidType == CyECentroidType.Csd5x5)
                {
                    csd5x5maxSensors = Math.Max(csd5x5maxSensors, widget.ElectrodeCount);
                }
            }

            int totalIoCount = m_parameters.Pins.Count;
            int totalElectrodes = m_parameters.Pins.IoList.Count;
            int maxSensorsPerWidget = m_ram.GetSnsStatusMaxBitSize();
            string apiType = GetApiTypeForBitSize(maxSensorsPerWidget);
            bool gangedSensorEnable = csdGangedSensorEnable || csxGangedSensorEnable || isxGangedSensorEnable;

            int gestureEnWidget = 0;
            if (m_parameters.HasGestures)
            {
                gestureEnWidget = m_widgets.FindIndex(w => w.Properties.HasGestures);
            }

            int ballisticEnWidget = 0;
            if (m_parameters.HasBallisticMultiplier)
            {
                ballisticEnWidget = m_widgets.FindIndex(w => w.Properties.BallisticMultiplier);
            }

            paramDict.Add("TotalWidgets", totalWidgets.ToString());
            paramDict.Add("TotalCsdWidgets", totalCsdWidgets.ToString());
            paramDict.Add("TotalCsdSensors", totalCsdSensors.ToString());
            paramDict.Add("TotalCsxWidgets", totalCsxWidgets.ToString());
            paramDict.Add("TotalCsxNodes", totalCsxNodes.ToString());
            paramDict.Add("TotalIsxWidgets", totalIsxWidgets.ToString());
            paramDict.Add("TotalIsxNodes", totalIsxNodes.ToString());
            paramDict.Add("TotalIoCount", totalIoCount.ToString());
            paramDict.Add("TotalElectrodes", totalElectrodes.ToString());

            paramDict.Add("ButtonWidgetEnable", buttonWidgetEnable ? "1" : "0");
            paramDict.Add("SliderWidgetEnable", sliderWidgetEnable ? "1" : "0");
            paramDict.Add("MatrixWidgetEnable", matrixWidgetEnable ? "1" : "0");
            paramDict.Add("TouchpadWidgetEnable", touchpadWidgetEnable ? "1" : "0");
            paramDict.Add("ProximityWidgetEnable", proximityWidgetEnable ? "1" : "0");
            paramDict.Add("EncoderDialWidgetEnable", encoderDialWidgetEnable ? "1" : "0");
            paramDict.Add("CsdMatrixWidgetEnable", csdMatrixWidgetEnable ? "1" : "0");
            paramDict.Add("CsxMatrixWidgetEnable", csxMatrixWidgetEnable ? "1" : "0");
            paramDict.Add("CsdTouchpadWidgetEnable", csdTouchpadWidgetEnable ? "1" : "0");
            paramDict.Add("CsxTouchpadWidgetEnable", csxTouchpadWidgetEnable ? "1" : "0");
            paramDict.Add("Centroid3x3CsdEnable", centroid3x3CsdEnable ? "1" : "0");
            paramDict.Add("Centroid5x5CsdEnable", centroid5x5CsdEnable ? "1" : "0");
            paramDict.Add("PosAdaptiveIirFilterEnable", posAdaptiveIirFilterEnable ? "1" : "0");
            paramDict.Add("PositionFilterEnable", positionFilterEnable ? "1" : "0");
            paramDict.Add("GangedSensorEnable", gangedSensorEnable ? "1" : "0");
            paramDict.Add("CsdGangedSensorEnable", csdGangedSensorEnable ? "1" : "0");
            paramDict.Add("CsxGangedSensorEnable", csxGangedSensorEnable ? "1" : "0");
            paramDict.Add("IsxGangedSensorEnable", isxGangedSensorEnable ? "1" : "0");
            paramDict.Add("Csd5x5maxFingers", csd5x5maxFingers.ToString());
            paramDict.Add("MaxSensorsPerWidget", maxSensorsPerWidget.ToString());
            paramDict.Add("MaxSensorsPer5x5Touchpad", csd5x5maxSensors.ToString());
            paramDict.Add("SensorStatusType", apiType);
            paramDict.Add("GestureEnWidget", gestureEnWidget.ToString());
            paramDict.Add("BallisticEnWidget", ballisticEnWidget.ToString());
        }

        #endregion Widget API

        #region Data Structure API

        private string GetNumSensorsMacro(CyWidget widget)
        {
            var flashWidget = m_flash.WidgetDict[widget.Name];
            return flashWidget.GetNumSensorsMacro();
        }

        private string GetNumElectrodesMacro(CyWidget widget)
        {
            var flashWidget = m_flash.WidgetDict[widget.Name];
            return flashWidget.GetNumElectrodesMacro();
        }

        private static int GetMaxApiTypeLength(IEnumerable<CyRegGroup> structList)
        {
            int maxTypeLength = 0;

            foreach (var item in structList)
            {
                if (item.ApiType.Length > maxTypeLength)
                {
                    maxTypeLength = item.ApiType.Length;
                }
            }

            return maxTypeLength;
        }

        private void GenerateRamGlobalDefines(StringBuilder writer)
        {
            const int align = 48;

            m_ram.GenerateRegMacro(writer, align);
        }

        private static void GenerateWidgetDefinesHeader(StringBuilder writer, CyWidget widget, string location)
        {
            writer.AppendFormatLine(@"/*******************************************************************************
* {0} initialization values for {1} data structure
*******************************************************************************/", widget.Name, location);
        }

        private void GenerateWidgetDefines(StringBuilder writer)
        {
            const int align = 48;
            var firstTime = true;
            foreach (var widget in m_widgets)
            {
                if (firstTime)
                {
                    firstTime = false;
                }
                else
                {
                    writer.AppendLine();
                }

                GenerateWidgetDefinesHeader(writer, widget, "FLASH");
                m_flash.WidgetDict[widget.Name].GenerateRegMacro(writer, align);
                writer.AppendLine();

                GenerateWidgetDefinesHeader(writer, widget, "RAM");
                m_ram.WidgetDict[widget.Name].GenerateRegMacro(writer, align);
            }
        }

        private void GenerateSensorDefines(StringBuilder writer)
        {
            const int align = 48;
            var isFirst = false;
            foreach (var item in m_ram.SnsList)
            {
                if (item.HasIdacComp)
                {
                    item.IdacComp.GenerateRegMacro(writer, align);

                    isFirst = true;
                }
            }

            if (isFirst)
            {
                writer.AppendLine();
            }
        }

        private void GenerateGesturesDefines(StringBuilder writer)
        {
            const int align = 60;

            if (m_ram.HasGestures)
            {
                writer.AppendLine("/* Gestures */");

                // Generate Gestures field defines
                foreach (CyRegItem item in m_ram.Gestures)
                {
                    item.GenerateRegMacro(writer, align);
                }

                // Generate Gestures additional timing defines
                writer.AppendFormatAlign(60, "#define {0}_{1}_GES_DT_SETTLING_TIME", m_instanceName, m_ram.Gestures.RegNamePrefix);
                writer.AppendFormatLine("({0}u)", m_settings.TwoFingerSettlingTime);
                writer.AppendFormatAlign(60, "#define {0}_{1}_STES_DETECTION_TIME", m_instanceName, m_ram.Gestures.RegNamePrefix);
                writer.AppendFormatLine("({0}u)", m_ram.Gestures.Widget.Gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_DetectionTime);
            }
        }

        private void GenerateWidgetAlias(StringBuilder writer)
        {
            for (int index = 0; index < m_widgets.Count; ++index)
            {
                string uppercaseName = m_widgets[index].Name.ToUpperInvariant();
                WriteAliasDefine(writer, index, "{0}_{1}_WDGT_ID", m_instanceName, uppercaseName);
            }
        }

        private void GenerateSensorAlias(StringBuilder writer)
        {
            for (int index = 0; index < m_widgets.Count; ++index)
            {
                CyWidget widget = m_widgets[index];
                string uppercaseName = widget.Name.ToUpperInvariant();

                writer.AppendLine();
                switch (widget.Mode)
                {
                    case CyESensingMode.CSD:
                        writer.AppendFormatLine("/* {0} sensor names */", widget.Name);
                        for (int sensorIndex = 0; sensorIndex < widget.SensorCount; ++sensorIndex)
                        {
                            var sensor = widget.Sensors[sensorIndex];

                            WriteAliasDefine(writer,
                                sensorIndex,
                                "{0}_{1}_ID",
                                m_instanceName,
                                sensor.Name.ToUpper());
                        }
                        break;
                    case CyESensingMode.CSX:
                        var cSxNodeNamesSb = new StringBuilder();

                        writer.AppendFormatLine("/* {0} sensor names */", widget.Name);
                        cSxNodeNamesSb.AppendFormatLine("/* {0} node names */", widget.Name);
                        string dimSuffix = "TX";
                        for (int i = 0; i < widget.ColumnCount; i++)
                        {
                            for (int j = 0; j < widget.RowCount; j++)
                            {
                                int index2 = (i * widget.RowCount) + j;
                                WriteAliasDefine(writer,
                                    index2,
                                    "{0}_{1}_SNS{2}_ID",
                                    m_instanceName,
                                    widget.Name.ToUpper(),
                                    index2);

                                WriteAliasDefine(cSxNodeNamesSb,
                                    index2,
                                    "{0}_{1}_RX{2}_{3}{4}_ID",
                                    m_instanceName,
                                    widget.Name.ToUpper(),
                                    i,
                                    dimSuffix,
                                    j);
                            }
                        }

                        writer.AppendLine();
                        writer.Append(cSxNodeNamesSb.ToString());
                        break;
                    case CyESensingMode.ISX:
                        var iSxNodeNamesSb = new StringBuilder();
                        writer.AppendFormatLine("/* {0} sensor names */", widget.Name);
                        iSxNodeNamesSb.AppendFormatLine("/* {0} node names */", widget.Name);
                        dimSuffix = "LX";
                        for (int columnIndex = 0; columnIndex < widget.ColumnCount; columnIndex++)
                        {
                            int nodeIndex = columnIndex;
                            WriteAliasDefine(writer,
                                nodeIndex,
                                "{0}_{1}_SNS{2}_ID",
                                m_instanceName,
                                widget.Name.ToUpper(),
                                nodeIndex);

                            WriteAliasDefine(iSxNodeNamesSb,
                                nodeIndex,
                                "{0}_{1}_RX{2}_{3}{4}_ID",
                                m_instanceName,
                                widget.Name.ToUpper(),
                                columnIndex,
                                dimSuffix,
                                columnIndex);
                        }

                        writer.AppendLine();
                        writer.Append(iSxNodeNamesSb.ToString());
                        break;
                    default:
                        throw new ArgumentException("GenerateSensorAlias mode");
                }

                if (widget.IsCsd && widget.Is2D)
                {
                    writer.AppendLine();
                    writer.AppendFormatLine("/* {0} sensor element IDs */", widget.Name);
                    for (int electrodeIndex = 0; electrodeIndex < widget.SensorCount; ++electrodeIndex)
                    {
                        WriteAliasDefine(writer,
                            electrodeIndex,
                            "{0}_{1}_SNS{2}_ID",
                            m_instanceName,
                            uppercaseName,
                            electrodeIndex);
                    }
                }

                if (widget.IsCsx || widget.IsIsx)
                {
                    string dimSuffix = (widget.IsCsx) ? "TX" : "LX";

                    writer.AppendLine();
                    writer.AppendFormatLine("/* {0} sensor element IDs */", widget.Name);

                    for (int columnIndex = 0; columnIndex < widget.ColumnCount; ++columnIndex)
                    {
                        WriteAliasDefine(writer,
                            columnIndex,
                            "{0}_{1}_RX{2}_ID",
                            m_instanceName,
                            uppercaseName,
                            columnIndex);
                    }

                    for (int rowIndex = 0; rowIndex < widget.RowCount; ++rowIndex)
                    {
                        WriteAliasDefine(writer,
                            widget.ColumnCount + rowIndex,
                            "{0}_{1}_{2}{3}_ID",
                            m_instanceName,
                            uppercaseName,
                            dimSuffix,
                            rowIndex);
                    }
                }
            }
        }

        private static void WriteAliasDefine(StringBuilder writer, int value, string format, params object[] args)
        {
            const int align = 48;
            writer.AppendFormatAlign(align, "#define {0}", string.Format(format, args));
            writer.AppendFormatLine("({0}u)", value);
        }

        private void GenerateSlotAlias(StringBuilder writer)
        {
            if (!m_parameters.IsDualBlock())
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Defines scan slot IDs");
            writer.AppendLine("*******************************************************************************/");

            for (int i = 0; i < m_parameters.ScanSlots.Count; i++)
            {
                const int align = 48;

                writer.AppendFormatAlign(align, "#define {0}_SLOT_ID_{1}", this.m_instanceName, i);
                writer.AppendFormatLine("({0}u)", i);
            }
        }

        private void GenerateAdcChannelAlias(StringBuilder writer)
        {
            if (!m_settings.AdcEnable)
            {
                return;
            }

            string adcModulePrefix = GetAdcModulePrefix();

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Defines ADC channel IDs");
            writer.AppendLine("*******************************************************************************/");

            for (int i = 0; i < m_settings.AdcTotalChannels; i++)
            {
                const int align = 48;
                writer.AppendFormatAlign(align, "#define {0}_{1}CHANNEL_{2}", m_instanceName, adcModulePrefix, i);
                writer.AppendFormatLine("({0}u)", i);
            }

            writer.AppendLine();
        }

        private static string GetWidgetRamStructHeader(CyEWidgetType type, CyESensingMode mode)
        {
            // Common section
            if (type == CyEWidgetType.None)
            {
                return "Declares common widget RAM parameters";
            }

            string wgtType = CyApiConst.GetWidgetDescription(type, mode);
            return string.Format("Declares RAM parameters for the {0}", wgtType);
        }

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

        private void GenerateRamWidgetStruct(StringBuilder writer)
        {
            // Generate the common RAM structure
            var cmnWidget = new CyWidget(CyEWidgetType.None);
            cmnWidget.Properties.SetParameters(m_parameters);

            var cmnRamWidget = new CyRegRamWidget(m_parameters, cmnWidget);
            m_parameters.ResourceDb.ApplyToRamGegGroup(cmnRamWidget);

            GenerateRamWidgetStructItem(writer, cmnRamWidget);

            var dumpedTypes = new List<string>();

            foreach (var ramWidget in m_ram.WdgtList)
            {
                if (dumpedTypes.Contains(ramWidget.ApiType))
                {
                    continue;
                }

                // The CSX touch struct is generated once per distinct type name.
                if (ramWidget.HasTouch)
                {
                    var csxTouch = ramWidget.CsxTouch[0];
                    if (!dumpedTypes.Contains(csxTouch.ApiType))
                    {
                        GenerateCsxTouchpadTouchStruct(writer, csxTouch);
                        dumpedTypes.Add(csxTouch.ApiType);
                    }
                }

                GenerateRamWidgetStructItem(writer, ramWidget);
                dumpedTypes.Add(ramWidget.ApiType);
            }
        }

        private void GenerateRamWidgetListStruct(StringBuilder writer)
        {
            int maxApiTypeLen = GetMaxApiTypeLength(m_ram.WdgtList);
            for (int i = 0; i < m_ram.WdgtList.Count; i++)
            {
                var widget = m_ram.WdgtList[i];
                if (widget.FieldComment != null)
                {
                    if (i > 0)
                    {
                        writer.AppendLine();
                    }
                    CyRegUtils.GenerateRegGroupFieldComment(writer, widget.FieldComment);
                }

                writer.AppendFormatLine("    {0} {1};", widget.ApiType.PadRight(maxApiTypeLen), widget.Widget.Name.ToLowerInvariant());
            }
        }

        private void GenerateRamSensorListStruct(StringBuilder writer)
        {
            int maxWidgetNameLen = m_widgets.GetMaxWidgetNameLength();
            for (int i = 0; i < m_widgets.Count; i++)
            {
                var widget = m_widgets[i];

                if (i > 0)
                {
                    writer.AppendLine();
                }

                string comment = string.Format("{0} sensors RAM structures array", widget.Name);
                CyRegUtils.GenerateRegGroupFieldComment(writer, comment);
                writer.AppendFormatLine(
                    "    {0}_{1} {2} [{3}];",
                    m_instanceName,
                    "RAM_SNS_STRUCT",
                    widget.Name.ToLowerInvariant().PadRight(maxWidgetNameLen),
                    GetNumSensorsMacro(widget));
            }
        }

        private void GenerateRamSelfTestStruct(StringBuilder writer)
        {
            if (m_ram.HasSelfTest)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* \brief Declares self test data structure
*******************************************************************************/
typedef struct
{");
                m_ram.SelfTest.GenerateStructTypedef(writer);
                writer.AppendFormatLine("}} {0}_{1};", m_instanceName, "RAM_SELF_TEST_STRUCT");
                writer.AppendLine();
            }
        }

        private void GenerateRamSnsCpStruct(StringBuilder writer)
        {
            if (m_parameters.IsSelfTestSnsCapEnabled)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* \brief Declares sensor Cp data structure
*******************************************************************************/
typedef struct
{");
                foreach (CyWidget widget in m_widgets)
                {
                    string comment = string.Format("Sensor Cp data for {0} widget", widget.Name);
                    CyRegUtils.GenerateRegGroupFieldComment(writer, comment);
                    writer.AppendFormatLine("    uint32 {0}[{1}];", widget.Name.ToLowerInvariant(), GetNumElectrodesMacro(widget));
                }
                writer.AppendFormatLine("}} {0}_{1};", m_instanceName, "RAM_SNS_CP_STRUCT");
            }
        }

        private void GenerateRamSelfTestConfigStruct(StringBuilder writer)
        {
            if (m_ram.HasSelfTest)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* \brief Declares self test configuration structure
*******************************************************************************/
typedef struct
{");
                m_ram.SelfTestConfig.GenerateStructTypedef(writer);
                writer.AppendFormatLine("}} {0}_{1};", m_instanceName, "RAM_TST_CONFIG_STRUCT");
                writer.AppendLine();
            }
        }

        private void GenerateRamSensorStruct(StringBuilder writer)
        {
            m_ram.SnsList[0].GenerateStructTypedef(writer);
        }

        private void GenerateRamStruct(StringBuilder writer)
        {
            m_ram.GenerateStructTypedef(writer);
        }

        private void GenerateCsxTouchpadPeakStruct(StringBuilder writer)
        {
            if (!m_widgets.HasCsxTouchpads)
            {
                return;
            }

            writer.AppendFormat(@"
/***************************************************************************//**
* \brief Declares structure for CSX touchpad finger detection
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

        private void GenerateCsxTouchpadDataStruct(StringBuilder writer)
        {
            if (!m_widgets.HasCsxTouchpads)
            {
                return;
            }

            writer.AppendFormat(@"
/***************************************************************************//**
* \brief Declares structure for CSX touchpad finger detection internal data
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
}} {0}_{3};", m_instanceName, "CSX_TOUCHPAD_PEAK_STRUCT", "CSX_MAX_LOCAL_PEAKS", "CSX_TOUCHPAD_DATA_STRUCT").AppendLine();
        }

        private void GenerateCsxTouchpadTouchStruct(StringBuilder writer, CyRegCsxTouch touch)
        {
            writer.AppendLine(@"
/***************************************************************************//**
* \brief Declares touch report structure for CSX touchpad
*******************************************************************************/
typedef struct
{");
            touch.GenerateStructTypedef(writer);
            writer.AppendFormatLine("}} {0};", touch.ApiType);
        }

        private void GenerateFlashSensorListStruct(StringBuilder writer)
        {
            if (m_flash.HasEltdList)
            {
                for (int i = 0; i < m_flash.EltdList.Count; i++)
                {
                    var eltdArray = m_flash.EltdList[i];
                    if (eltdArray.FieldComment != null)
                    {
                        if (i > 0)
                        {
                            writer.AppendLine();
                        }
                        CyRegUtils.GenerateRegGroupFieldComment(writer, eltdArray.FieldComment);
                        writer.AppendFormatAlign(44, "    {0} {1}", eltdArray.ApiType, eltdArray.Widget.Name.ToLowerInvariant());
                        var widget = m_flash.WidgetDict[eltdArray.Widget.Name];
                        writer.AppendFormatLine("[{0}];", widget.GetNumElectrodesMacro());
                    }
                }
            }
            else
            {
                CyRegUtils.GenerateRegGroupFieldComment(writer, "No ganged sensors available");
                writer.AppendLine("    uint8 notUsed;");
            }
        }

        private void GenerateFlashWidgetStruct(StringBuilder writer)
        {
            m_flash.WdgtArray[0].GenerateStructTypedef(writer);
        }

        private void GenerateFlashStruct(StringBuilder writer)
        {
            m_flash.GenerateStructTypedef(writer);
        }

        private string GetDebounceCountMacro(CyWidget widget)
        {
            string numSensorsMacro = GetNumSensorsMacro(widget);

            if (widget.IsCsdTouchpad || widget.IsSlider)
            {
                return "1u";
            }
            if (widget.IsProximity)
            {
                return string.Format("{0} * 2u", numSensorsMacro);
            }
            return numSensorsMacro;
        }

        private void GenerateDebounceInit(StringBuilder writer)
        {
            foreach (CyWidget widget in m_widgets)
            {
                if (widget.IsCsxTouchpad)
                {
                    continue;
                }

                writer.AppendFormatLine(
                    "static uint8 {0}_debounce{1}[{2}];",
                    m_instanceName,
                    widget.Name,
                    GetDebounceCountMacro(widget));
            }
        }

        private void GenerateCsdNoiseEnvelopeInit(StringBuilder writer)
        {
            if ((m_settings.HasCsdWidgets && m_settings.IsSmartSenseAutoEnabled) || m_doxygenMode)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Declares Noise Envelope data structures
*******************************************************************************/");

                foreach (CyWidget widget in m_widgets)
                {
                    if (widget.IsCsd)
                    {
                        writer.AppendFormatLine("static {0} {1}_noiseEnvlp{2}[{3}];",
                            "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT",
                            m_instanceName,
                            widget.Name,
                            GetNumSensorsMacro(widget));
                    }
                }
            }
        }

        private static string GetFilterDataStructSuffix(CyESensorProxKind fltrType)
        {
            switch (fltrType)
            {
                case CyESensorProxKind.Regular:
                    return "REGULAR_FLTR_STRUCT";
                case CyESensorProxKind.Proximity:
                    return "PROX_FLTR_STRUCT";
                default:
                    throw new ArgumentException("fltrType");
            }
        }

        private static string GetFilterDataStructSuffixAligned(CyESensorProxKind fltrType)
        {
            string str = GetFilterDataStructSuffix(fltrType);
            return fltrType == CyESensorProxKind.Regular ? str : str.PadRight(3);
        }

        private void GenerateFilterHistoryInit(StringBuilder writer)
        {
            var first = false;
            foreach (CyWidget widget in m_widgets)
            {
                if (m_settings.IsAnyFilterEnabled(widget.IsProximity))
                {
                    if (!first)
                    {
                        writer.AppendLine(@"
/***************************************************************************//**
* Declares Filter History Objects
*******************************************************************************/");

                        first = true;
                    }

                    writer.AppendFormatLine("static {0}_{1} {0}_fltrHistory{2}[{3}];",
                        m_instanceName,
                        GetFilterDataStructSuffixAligned(CyCsUtils.GetFilterSensorType(widget.Type)),
                        widget.Name,
                        GetNumSensorsMacro(widget));
                }
            }
        }

        private void GenerateAlpFilterHistoryInit(StringBuilder writer)
        {
            bool first = false;
            foreach (CyWidget widget in m_widgets)
            {
                if (m_settings.IsAlpFilterEnabled(widget.IsProximity))
                {
                    if (!first)
                    {
                        writer.AppendLine(@"
/***************************************************************************//**
* Declares ALP Filter History Objects
*******************************************************************************/");

                        first = true;
                    }

                    writer.AppendFormatLine(
                        "static {0}_{1} {0}_alpHistory{2}[{3}];",
                        m_instanceName,
                        "ALP_FLTR_STRUCT",
                        widget.Name,
                        GetNumSensorsMacro(widget));
                }
            }
        }

        private void GenerateDiplexTable(StringBuilder writer, CyWidget widget)
        {
            if (!widget.IsDiplexed)
            {
                return;
            }

            int electrodesNo = widget.ElectrodeCount;
            int[] index = CyCsUtils.GenerateDiplexIndexes(electrodesNo);

            writer.AppendFormatLine(
                "static const uint8 {0}_diplexTable{1}[{2} * 2u] =",
                m_instanceName,
                widget.Name,
                GetNumSensorsMacro(widget));
            writer.AppendLine("{");

            writer.Append("    ");
            for (int i = 0; i < index.Length; ++i)
            {
                writer.AppendFormat("{0}u, ", index[i]);

                if (i == electrodesNo - 1)
                {
                    writer.AppendLine().Append("    ");
                }
            }
            writer.AppendLine();
            writer.AppendLine("};");
        }

        private void GenerateDiplexTablesInit(StringBuilder writer)
        {
            if (m_widgets.HasDiplexedWidgets)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Diplexing tables
*******************************************************************************/");

                foreach (var widget in m_widgets)
                {
                    GenerateDiplexTable(writer, widget);
                }
            }
        }

        private void GenerateCsxTouchpadDataInit(StringBuilder writer)
        {
            if (m_widgets.HasCsxTouchpads)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Declares CSX Touchpad data
*******************************************************************************/");

                foreach (CyWidget widget in m_widgets)
                {
                    if (widget.IsCsxTouchpad)
                    {
                        writer.AppendFormatLine("static {0}_{1} {0}_csxTouchpadData_{2};",
                            m_instanceName,
                            "CSX_TOUCHPAD_DATA_STRUCT",
                            widget.Name);
                    }
                }

                writer.AppendLine();
            }
        }

        private void GeneratePosHistoryInit(StringBuilder writer)
        {
            if (m_widgets.Any(w => w.HasAnyPositionFilter))
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Centroid positions history
*******************************************************************************/");

                foreach (CyWidget widget in m_widgets)
                {
                    if (widget.HasAnyPositionFilter)
                    {
                        string arrLenMacro = GetPosHistoryArrayLenMacro(widget);
                        writer.AppendFormatLine(
                            "static {0}_{1} {0}_posHistory{2}[{3}];",
                            m_instanceName,
                            CyApiConst.POS_HISTORY_STRUCT(widget.Type),
                            widget.Name,
                            arrLenMacro);
                    }
                }
            }
        }

        private string GetPosHistoryArrayLenMacro(CyWidget widget)
        {
            string macro;

            if (widget.IsRadialSlider)
            {
                return "1u";
            }

            if (widget.IsCsdTouchpad && widget.Properties.CentroidType == CyECentroidType.Csd5x5)
            {
                macro = "CSD_5X5_MAX_FINGERS";
            }
            else if (widget.IsCsxTouchpad)
            {
                macro = "CSX_MAX_FINGERS";
            }
            else
            {
                macro = "NUM_CENTROIDS";
            }

            return string.Format("{0}_{1}", m_instanceName, macro);
        }

        private void GenerateTxMpCoeffInit(StringBuilder writer)
        {
            if (m_widgets.HasMultiphaseCsxTxWidgets)
            {
                writer.AppendLine(@"
/***************************************************************************//**
* Tx multiphase coefficients
*******************************************************************************/");

                foreach (CyRegFlashWidget flashWidget in m_flash.WdgtArray)
                {
                    CyWidget widget = flashWidget.Widget;
                    if (widget.IsCsxTouchpad)
                    {
                        var coefIndexList = CyMultiPhase.GetDeconvArray(
                            CyMultiPhase.GetPreferredDeconvCoeffs(widget.RowCount));

                        writer.AppendFormatLine(
                            "static const int16 {0}_txMpCoeff{1}[{2}] =",
                            m_instanceName,
                            widget.Name,
                            flashWidget.GetNumRowsMacro());
                        writer.AppendLine("{");

                        writer.Append("    ");
                        for (int i = 0; i < coefIndexList.Length; ++i)
                        {
                            writer.AppendFormat("0x{0:X4}, ", coefIndexList[i]);
                        }

                        writer.AppendLine();

                        writer.AppendLine("};");
                    }
                }
            }
        }

        #endregion Data Structure API

        #region Initial API

        private void GenerateFlashWidgetInit(StringBuilder writer)
        {
            m_flash.WdgtArray.GenerateRegInit(writer, 4);
        }

        private void GenerateFlashSensorInit(StringBuilder writer)
        {
            if (m_flash.HasEltdList)
            {
                m_flash.EltdList.GenerateRegInit(writer, 4);
            }
        }

        private void GenerateRamWidgetInit(StringBuilder writer)
        {
            m_ram.WdgtList.GenerateRegInit(writer, 4);
        }

        #endregion Initial API

        #region IDAC

        private void GenerateRamIdacVar(StringBuilder writer)
        {
            if (!m_ram.SnsList[0].HasIdacComp)
            {
                return;
            }

            writer.AppendFormatLine("extern const uint8 {0}_ramIdacInit[{0}_{1}{2}];",
                m_instanceName,
                "TOTAL_SENSORS",
                m_settings.MultiFreqScanEnable ? " * 3u" : "");
        }

        private void GenerateRamIdacInit(StringBuilder writer)
        {
            if (!m_ram.SnsList[0].HasIdacComp)
            {
                return;
            }

            writer.AppendLine();
            writer.AppendLine();
            writer.AppendLine("/* IDAC Initialization Data */");

            writer.AppendFormatLine("const uint8 {0}_ramIdacInit[{0}_{1}{2}] =",
                m_instanceName,
                "TOTAL_SENSORS",
                m_settings.MultiFreqScanEnable ? " * 3u" : "");

            writer.Append("{");

            foreach (CyWidget widget in m_widgets)
            {
                writer.AppendLine();
                writer.AppendIndentFormatLine(4, "/* {0} */", widget.Name);

                var firstTime = true;
                foreach (CySensor sensor in widget.Sensors)
                {
                    var ramSensor = m_ram.SensorDict[sensor.Name];
                    if (ramSensor.IsIdacCompEnabled)
                    {
                        ramSensor.IdacComp.GenerateRegInitBody(writer, 4);
                    }
                    else
                    {
                        if (firstTime)
                        {
                            firstTime = false;
                            writer.AppendFormat("   ");
                        }
                        writer.AppendFormat(" 0u,");
                    }
                }

                if (!firstTime)
                {
                    writer.AppendLine();
                }
            }

            writer.AppendLine("};");
        }

        #endregion IDAC

        #region Ballistic Multiplier

        private void GenerateBallisticVar(StringBuilder writer)
        {
            if (!m_ram.HasBallisticMultiplier)
            {
                return;
            }

            writer.AppendFormatLine("extern const {0}_{1} {0}_ramBallisticInit;", m_instanceName, "TMG_BALLISTIC_MULT");
        }

        private void GenerateBallisticInit(StringBuilder writer)
        {
            if (!m_ram.HasBallisticMultiplier)
            {
                writer.AppendLine();
                return;
            }

            writer.AppendLine();
            writer.AppendLine();
            writer.AppendLine("/* Ballistic Multiplier Initialization Data */");

            writer.AppendFormatLine("const {0}_{1} {0}_ramBallisticInit =", m_instanceName, "TMG_BALLISTIC_MULT");
            writer.AppendLine("{");
            m_ram.BallisticConfig.GenerateRegInitBody(writer, 4);
            writer.AppendLine("};");
        }

        #endregion Ballistic Multiplier

        #region Gestures

        private void GenerateRamGesturesVar(StringBuilder writer)
        {
            if (!m_ram.HasGestures)
            {
                return;
            }

            writer.AppendFormatLine("extern const {0}_{1} {0}_ramGesturesInit;", m_instanceName, "TMG_CONFIG_STRUCT");
        }

        private void GenerateRamGesturesInit(StringBuilder writer)
        {
            if (!m_ram.HasGestures)
            {
                writer.AppendLine();
                return;
            }

            writer.AppendLine();
            writer.AppendLine();
            writer.AppendLine("/* Gesture Initialization Data */");

            writer.AppendFormatLine("const {0}_{1} {0}_ramGesturesInit =", m_instanceName, "TMG_CONFIG_STRUCT");
            writer.AppendLine("{");
            m_ram.Gestures.GenerateRegInitBody(writer, 4);
            writer.AppendLine("};");
        }

        #endregion Gestures

        private void CollectDataStructureApi(Dictionary<string, string> paramDict)
        {
            var sb = new StringBuilder();

            sb.Clear();
            GenerateRamGlobalDefines(sb);
            paramDict.Add("RamGlobalDefines", sb.ToString());

            if (!m_isAdcOnly)
            {
                sb.Clear();
                GenerateWidgetDefines(sb);
                paramDict.Add("WidgetDefines", sb.ToString());

                sb.Clear();
                GenerateSensorDefines(sb);
                paramDict.Add("SensorDefines", sb.ToString());

                sb.Clear();
                GenerateGesturesDefines(sb);
                paramDict.Add("GesturesDefines", sb.ToString());

                sb.Clear();
                GenerateWidgetAlias(sb);
                paramDict.Add("WidgetAlias", sb.ToString());

                sb.Clear();
                GenerateSensorAlias(sb);
                paramDict.Add("SensorAlias", sb.ToString());

                sb.Clear();
                GenerateSlotAlias(sb);
                paramDict.Add("SlotAlias", sb.ToString());

                sb.Clear();
                GenerateRamWidgetStruct(sb);
                paramDict.Add("RamWidgetStruct", sb.ToString());

                sb.Clear();
                GenerateRamWidgetListStruct(sb);
                paramDict.Add("RamWidgetListStruct", CyExtensions.GetString(sb));

                sb.Clear();
                GenerateRamSensorStruct(sb);
                paramDict.Add("RamSensorStruct", CyExtensions.GetString(sb));

                sb.Clear();
                GenerateRamSensorListStruct(sb);
                paramDict.Add("RamSensorListStruct", CyExtensions.GetString(sb));

                //Add RAM Self Test Struct
                sb.Clear();
                GenerateRamSelfTestStruct(sb);
                GenerateRamSnsCpStruct(sb);
                GenerateRamSelfTestConfigStruct(sb);
                paramDict.Add("RamSelfTestStruct", sb.ToString());

                //Add RAM Aux Struct
                sb.Clear();
                GenerateCsxTouchpadPeakStruct(sb);
                GenerateCsxTouchpadDataStruct(sb);
                paramDict.Add("RamAuxStruct", sb.ToString());
            }

            if (m_settings.IsAdcSupported)
            {
                // ADC API
                sb.Clear();
                GenerateAdcChannelAlias(sb);
                paramDict.Add("AdcChannelAlias", sb.ToString());
            }

            sb.Clear();
            GenerateRamStruct(sb);
            paramDict.Add("RamStruct", CyExtensions.GetString(sb));

            if (!m_isAdcOnly)
            {
                sb.Clear();
                GenerateFlashSensorListStruct(sb);
                paramDict.Add("FlashSensorListStruct", CyExtensions.GetString(sb));

                sb.Clear();
                GenerateFlashWidgetStruct(sb);
                paramDict.Add("FlashWidgetStruct", CyExtensions.GetString(sb));

                sb.Clear();
                GenerateFlashStruct(sb);
                paramDict.Add("FlashStruct", CyExtensions.GetString(sb));

                sb.Clear();
                GenerateDebounceInit(sb);
                paramDict.Add("DebounceInit", sb.ToString());

                sb.Clear();
                GenerateCsdNoiseEnvelopeInit(sb);
                GenerateFilterHistoryInit(sb);
                GenerateAlpFilterHistoryInit(sb);
                GenerateDiplexTablesInit(sb);
                GenerateCsxTouchpadDataInit(sb);
                GeneratePosHistoryInit(sb);
                GenerateTxMpCoeffInit(sb);
                paramDict.Add("RamAuxInit", sb.ToString());

                sb.Clear();
                GenerateFlashWidgetInit(sb);
                paramDict.Add("FlashWidgetInit", CyExtensions.GetString(sb));

                sb.Clear();
                GenerateFlashSensorInit(sb);
                paramDict.Add("FlashSensorInit", sb.ToString());

                sb.Clear();
                GenerateRamWidgetInit(sb);
                paramDict.Add("RamWidgetInit", sb.ToString());

                sb.Clear();
                GenerateRamIdacVar(sb);
                paramDict.Add("RamIdacVar", sb.ToString());

                sb.Clear();
                GenerateRamIdacInit(sb);
                paramDict.Add("RamIdacInit", sb.ToString());

                sb.Clear();
                GenerateBallisticVar(sb);
                paramDict.Add("RamBallisticVar", sb.ToString());

                sb.Clear();
                GenerateRamGesturesInit(sb);
                paramDict.Add("RamGesturesInit", sb.ToString());

                sb.Clear();
                GenerateRamGesturesVar(sb);
                paramDict.Add("RamGesturesVar", sb.ToString());

                sb.Clear();
                GenerateBallisticInit(sb);
                paramDict.Add("RamBallisticInit", sb.ToString());
            }
        }

        #endregion API Generation
    }
}
