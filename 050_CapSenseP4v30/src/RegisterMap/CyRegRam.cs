/*
 * Builds the RAM data-structure register group and moves values between it and the settings,
 * widgets and sensors. Collect creates and appends each register, bit field and array in a fixed
 * order. Items gated by IsCapSenseSupported, AdcEnable or a Has* property stay null when their
 * condition fails. SetValues writes configuration into the registers that were created and, when
 * recursive, passes the work on to the widget and sensor lists. GetValues and GetRuntimeValues
 * read sensor status bits back onto the CySensor objects. The constructor indexes widget and
 * sensor entries by name after Initialize has run.
 */
using System.Collections.Generic;



namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegRam : CyRegGroup
    {
        /// <summary>
        /// Names and host access are set before Initialize is called. The dictionaries are filled
        /// afterwards because they read WdgtList and SnsList, which only Collect assigns.
        /// </summary>
        public CyRegRam(CyParameters parameters) : base(parameters)
        {
            BaseName = @"RAM_STRUCT";

            FieldName = string.Format(@"{0}_dsRam", m_instanceName);
            ApiType = string.Format(@"{0}_{1}", m_instanceName, @"RAM_STRUCT");

            HostAccess = CyEAccess.RW;

            Initialize();

            WidgetDict = new Dictionary<string, CyRegRamWidget>();
            SensorDict = new Dictionary<string, CyRegRamSensor>();
            // When CapSense is not supported, WdgtList and SnsList are never assigned and both
            // dictionaries stay empty. Dictionary.Add throws if two widgets or two sensors share a
            // name.
            if (m_parameters.Settings.IsCapSenseSupported == true)
            {
                foreach (CyRegRamWidget wdgt in WdgtList)
                {
                    WidgetDict.Add(wdgt.Widget.Name, wdgt);
                }
                foreach (CyRegRamSensor sns in SnsList)
                {
                    SensorDict.Add(sns.Sensor.Name, sns);
                }
            }
        }

        /// <summary>
        /// Per-widget and per-sensor RAM entries, keyed by the Name of the widget or sensor they
        /// wrap.
        /// </summary>
        public Dictionary<string, CyRegRamWidget> WidgetDict { get; private set; }
        public Dictionary<string, CyRegRamSensor> SensorDict { get; private set; }

        public CyRegister ConfigId { get; private set; }
        public CyRegister DeviceId { get; private set; }
        
        public CyRegister TunerCmd { get; private set; }
        public CyRegBitField Cmd { get; private set; }
        public CyRegBitField Complete { get; private set; }

        public CyRegister ScanCounter { get; private set; }

        public CyRegister Status { get; private set; }
        public CyRegBitField Wdgt0 { get; private set; }
        public CyRegBitField Csd0 { get; private set; }
        public CyRegBitField Wdgt1 { get; private set; }
        public CyRegBitField Csd1 { get; private set; }
	    public CyRegBitField Wdgt0Busy	{ get; private set; }
	    public CyRegBitField Wdgt1Busy	{ get; private set; }
	    public CyRegBitField Err { get; private set; }

        public CyRegBitArray WdgtEnable { get; private set; }
        public CyRegBitArray WdgtWorking { get; private set; }    
        public CyRegBitArray WdgtStatus { get; private set; }
        public CyRegJaggedBitArray SnsStatus { get; private set; }

        public CyRegister Csd0Config { get; private set; }
        public CyRegBitField Csd0MultiFreqEn { get; private set; }
        public CyRegBitField Csd0SnsArst { get; private set; }
        public CyRegBitField Csd0IdacRange { get; private set; }
        public CyRegBitField Csd0ShldEn { get; private set; }
        public CyRegBitField Csd0ShldDly { get; private set; }

        public CyRegister Csd1Config { get; private set; }
        public CyRegBitField Csd1MultiFreqEn { get; private set; }
        public CyRegBitField Csd1SnsArst { get; private set; }
        public CyRegBitField Csd1IdacRange { get; private set; }
        public CyRegBitField Csd1ShldEn { get; private set; }
        public CyRegBitField Csd1ShldDly { get; private set; }

        public CyRegister ModCsdClk { get; private set; }
        public CyRegister ModCsxClk { get; private set; }
        public CyRegister SnsCsdClk { get; private set; }
        public CyRegister SnsCsxClk { get; private set; }

        public CyRegArray AdcResult { get; private set; }
        public CyRegister AdcStatus { get; private set; }
        public CyRegister AdcResolution { get; private set; }
        public CyRegister AdcIdac { get; private set; }
        public CyRegister AdcAzTime { get; private set; }

        public CyRegister GlbCrc { get; private set; }

        public CyRegRamWidgetList WdgtList { get; private set; }
        public CyRegRamSensorList SnsList { get; private set; }

        public CyRegRamSnsCp SnsCp { get; private set; }

        public CyRegister SnrTestWidgetId { get; private set; }
        public CyRegister SnrTestSensorId { get; private set; }
        public CyRegister SnrTestScanCounter { get; private set; }
        public CyRegArray SnrTestRawCount { get; private set; }

        #region --- ADD --HasRegisters

        /// <summary>
        /// Each Has* flag decides in Collect whether the matching register is created. For several
        /// of them, m_doxygenMode turns the flag on whatever the settings say.
        /// </summary>
        public bool HasWdgtWorking	{ get { return m_settings.SelfTestEnable; } }

        public bool HasCsd1Config { get { return m_settings.Csd2xEnable || m_doxygenMode; } }

        public bool HasModCsdClk { get { return m_settings.HasCsdWidgets || m_doxygenMode; } }
        public bool HasModCsxClk { get { return m_settings.HasCsxWidgets || m_doxygenMode; } }
        /// <summary>
        /// The sense and Tx clock registers need both the widget type and the common-clock option.
        /// For example, CSX widgets with CsxCommonTxClockEnable off produce no SNS_CSX_CLK.
        /// </summary>
        public bool HasSnsCsxClk { get { return (m_settings.HasCsxWidgets && m_settings.CsxCommonTxClockEnable) || m_doxygenMode; } }
        public bool HasSnsCsdClk { get { return (m_settings.HasCsdWidgets && m_settings.CsdCommonSenseClockEnable) || m_doxygenMode; } }

        public bool HasAdcAzTime { get { return m_settings.AdcAzEnable || m_doxygenMode; } }

        public bool HasGlbCrc { get { return m_settings.SelfTestEnable; } }

        /// <summary>
        /// True for CSD widgets with self test enabled, and also whenever the SensorCp feature is
        /// supported, regardless of settings.
        /// </summary>
        public bool HasSnsCp { get { return (m_settings.HasCsdWidgets && m_settings.SelfTestEnable) || m_parameters.IsFeatureSupported(CyEFeature.SensorCp); } }
        #endregion

        public override CyERegLocation Location { get { return CyERegLocation.Ram; } }

        protected override void Collect()
        {
            // wdgtNum sizes the widget bit arrays and the SnsStatus rows. Each ownerSym string is
            // the symbol name passed to an array together with its length.
            int wdgtNum = m_widgets.Count;

            string ownerSymWdgtNum = string.Format(@"{0}_{1}", m_instanceName, @"WDGT_STATUS_WORDS");

            // All SnsStatus rows share one element size, chosen from the widest widget's bit
            // count.
            CyERegSize snsStsRegSize = GetSnsStatusSize();
            string ownerSymBitSize = string.Format(@"{0}_{1}", m_instanceName, @"SNS_STS_TYPE");

            string ownerSymSnsNum = string.Format(@"{0}_{1}", m_instanceName, @"TOTAL_WIDGETS");


            // numFreqs sets the element count of SNR_TEST_RAW_COUNT.
            int numFreqs = m_settings.GetNumScanFreqs();
            string ownerSymNumFreqs = string.Format(@"{0}_{1}", m_instanceName, @"NUM_SCAN_FREQS");

            int numChs = m_settings.AdcTotalChannels;
            string ownerSymNumChs = string.Format(@"{0}_{1}", m_instanceName, @"ADC_TOTAL_CHANNELS");

            // Items are appended in creation order, so moving a block changes the sequence of
            // members in the group.
            if (m_settings.IsCapSenseSupported == true)
            {
                ConfigId = new CyRegister(CyERegSize.UInt16, @"CONFIG_ID", @"configId", CyEAccess.RO);
                ConfigId.ValueFormat = "(0x{0:X4}u)";
                Append(ConfigId);

                DeviceId = new CyRegister(CyERegSize.UInt16, @"DEVICE_ID", @"deviceId", CyEAccess.RO);
                DeviceId.ValueFormat = "(0x{0:X4}u)";
                Append(DeviceId);

                // TUNER_CMD puts CMD in bits 0–14 and COMPLETE in bit 15, which fills all 16 bits.
                // Any further field would make Append throw ArgumentException.
                TunerCmd = new CyRegister(CyERegSize.UInt16, @"TUNER_CMD", @"tunerCmd");
                TunerCmd.TunerAccess = CyEAccess.RO;
                TunerCmd.SkipMacro = true;
                Append(TunerCmd);

                Cmd = new CyRegBitField(15, @"CMD");
                TunerCmd.Append(Cmd);

                Complete = new CyRegBitField(1, @"COMPLETE");
                TunerCmd.Append(Complete);

                ScanCounter = new CyRegister(CyERegSize.UInt16, @"SCAN_COUNTER", @"scanCounter", CyEAccess.RO);
                ScanCounter.SkipMacro = true;
                Append(ScanCounter);

                // By append order, STATUS holds WDGT0 in bits 0–6, CSD0 in bit 7, WDGT1 in bits
                // 8–14, CSD1 in bit 15, WDGT0_BUSY in bit 16, WDGT1_BUSY in bit 17, reserved bits
                // 18–23 and ERR in bits 24–31. That is exactly 32 bits.
                Status = new CyRegister(CyERegSize.UInt32, @"STATUS", @"status", CyEAccess.RO);
                Status.SkipMacro = true;
                Append(Status);

                Wdgt0 = new CyRegBitField(7, @"STATUS_WDGT0");
                Status.Append(Wdgt0);

                Csd0 = new CyRegBitField(1, @"STATUS_CSD0");
                Status.Append(Csd0);

                Wdgt1 = new CyRegBitField(7, @"STATUS_WDGT1");
                Status.Append(Wdgt1);

                Csd1 = new CyRegBitField(1, @"STATUS_CSD1");
                Status.Append(Csd1);

                Wdgt0Busy = new CyRegBitField(1, @"STATUS_WDGT0_BUSY");
                Status.Append(Wdgt0Busy);

                Wdgt1Busy = new CyRegBitField(1, @"STATUS_WDGT1_BUSY");
                Status.Append(Wdgt1Busy);

                // These six reserved bits are what make ERR start at bit 24; changing the count
                // shifts ERR and overflows or underfills the word.
                Status.AppendReservedBits(6);

                Err = new CyRegBitField(8, @"STATUS_ERR");
                Status.Append(Err);

                // Holds one bit per widget, packed into UInt32 words.
                WdgtEnable = new CyRegBitArray(CyERegSize.UInt32, wdgtNum, @"WDGT_ENABLE", @"wdgtEnable", ownerSymWdgtNum);
                WdgtEnable.TunerAccess = CyEAccess.RO;
                WdgtEnable.SkipMacro = true;
                Append(WdgtEnable);

				if( HasWdgtWorking )
				{
					WdgtWorking = new CyRegBitArray( CyERegSize.UInt32, wdgtNum, @"WDGT_WORKING", @"wdgtWorking", ownerSymWdgtNum );
					WdgtWorking.HostAccess = CyEAccess.RO;
					WdgtWorking.SkipMacro = true;
					Append( WdgtWorking );
				}

                WdgtStatus = new CyRegBitArray(CyERegSize.UInt32, wdgtNum, @"WDGT_STATUS", @"wdgtStatus", ownerSymWdgtNum);
                WdgtStatus.HostAccess = CyEAccess.RO;
                WdgtStatus.SkipMacro = true;
                Append(WdgtStatus);

                // Jagged array: row id holds that widget's own bit count from
                // GetSnsStatusBitCount, while every row uses the element size from
                // GetSnsStatusSize.
                SnsStatus = new CyRegJaggedBitArray(snsStsRegSize, wdgtNum, @"SNS_STATUS", @"snsStatus", ownerSymSnsNum);
                SnsStatus.HostAccess = CyEAccess.RO;
                SnsStatus.ApiType = ownerSymBitSize;
                SnsStatus.SkipMacro = true;
                for (int id = 0; id < wdgtNum; id++)
                {
                    CyWidget widget = m_widgets[id];
                    int bitCount = GetSnsStatusBitCount(widget);
                    SnsStatus.SetBitCount(id, bitCount);
                }
                Append(SnsStatus);
            }

            // ADC_RESULT and ADC_STATUS sit between the status arrays and CSD0_CONFIG. The
            // remaining ADC registers are appended later, after the clock registers.
            if (m_settings.AdcEnable == true)
            {
                AdcResult = new CyRegArray(CyERegSize.UInt16, numChs, @"ADC_RESULT", @"adcResult", ownerSymNumChs);
                AdcResult.HostAccess = CyEAccess.RO;
                AdcResult.SkipMacro = true;
                Append(AdcResult);

                AdcStatus = new CyRegister(CyERegSize.UInt8, @"ADC_STATUS", @"adcStatus", CyEAccess.RO);
                AdcStatus.SkipMacro = true;
                Append(AdcStatus);
            }

            if (m_settings.IsCapSenseSupported == true)
            {
                // CSD0_CONFIG holds MULTI_FREQ_EN in bit 0, SNS_ARST in bit 1, IDAC_RANGE in bits
                // 2–3, reserved bits 4–7, SHLD_EN in bit 8 and SHLD_DLY in bits 9–10. Bits 11–15
                // are not assigned.
                Csd0Config = new CyRegister(CyERegSize.UInt16, @"CSD0_CONFIG", @"csd0Config");
                Csd0Config.TunerAccess = CyEAccess.RO;
                Csd0Config.ValueFormat = "(0x{0:X4}u)";
                Append(Csd0Config);

                Csd0MultiFreqEn = new CyRegBitField(1, @"MULTI_FREQ_EN");
                Csd0Config.Append(Csd0MultiFreqEn);

                Csd0SnsArst = new CyRegBitField(1, @"SNS_ARST");
                Csd0Config.Append(Csd0SnsArst);

                Csd0IdacRange = new CyRegBitField(2, @"IDAC_RANGE");
                Csd0Config.Append(Csd0IdacRange);

                Csd0Config.AppendReservedBits(4);

                Csd0ShldEn = new CyRegBitField(1, @"SHLD_EN");
                Csd0Config.Append(Csd0ShldEn);

                Csd0ShldDly = new CyRegBitField(2, @"SHLD_DLY");
                Csd0Config.Append(Csd0ShldDly);

                // CSD1_CONFIG repeats the CSD0_CONFIG layout bit for bit.
                if (HasCsd1Config == true)
                {
                    Csd1Config = new CyRegister(CyERegSize.UInt16, @"CSD1_CONFIG", @"csd1Config");
                    Csd1Config.TunerAccess = CyEAccess.RO;
                    Csd1Config.ValueFormat = "(0x{0:X4}u)";
                    Append(Csd1Config);

                    Csd1MultiFreqEn = new CyRegBitField(1, @"MULTI_FREQ_EN");
                    Csd1Config.Append(Csd1MultiFreqEn);

                    Csd1SnsArst = new CyRegBitField(1, @"SNS_ARST");
                    Csd1Config.Append(Csd1SnsArst);

                    Csd1IdacRange = new CyRegBitField(2, @"IDAC_RANGE");
                    Csd1Config.Append(Csd1IdacRange);

                    Csd1Config.AppendReservedBits(4);

                    Csd1ShldEn = new CyRegBitField(1, @"SHLD_EN");
                    Csd1Config.Append(Csd1ShldEn);

                    Csd1ShldDly = new CyRegBitField(2, @"SHLD_DLY");
                    Csd1Config.Append(Csd1ShldDly);
                }

                // Each clock divider register exists only when its Has* flag is true. SetValues
                // writes to them through the SetValue extension, which ignores a null register.
                if (HasModCsdClk == true)
                {
                    ModCsdClk = new CyRegister(CyERegSize.UInt8, @"MOD_CSD_CLK", @"modCsdClk");
                    ModCsdClk.TunerAccess = CyEAccess.RO;
                    ModCsdClk.SkipMacro = true;
                    Append(ModCsdClk);
                }
                if (HasModCsxClk == true)
                {
                    ModCsxClk = new CyRegister(CyERegSize.UInt8, @"MOD_CSX_CLK", @"modCsxClk");
                    ModCsxClk.TunerAccess = CyEAccess.RO;
                    ModCsxClk.SkipMacro = true;
                    Append(ModCsxClk);
                }

                if (HasSnsCsdClk == true)
                {
                    SnsCsdClk = new CyRegister(CyERegSize.UInt8, @"SNS_CSD_CLK", @"snsCsdClk");
                    SnsCsdClk.TunerAccess = CyEAccess.RO;
                    SnsCsdClk.SkipMacro = true;
                    Append(SnsCsdClk);
                }
                if (HasSnsCsxClk == true)
                {
                    SnsCsxClk = new CyRegister(CyERegSize.UInt8, @"SNS_CSX_CLK", @"snsCsxClk");
                    SnsCsxClk.TunerAccess = CyEAccess.RO;
                    SnsCsxClk.SkipMacro = true;
                    Append(SnsCsxClk);
                }
            }

            if (m_settings.AdcEnable == true)
            {
                AdcResolution = new CyRegister(CyERegSize.UInt8, @"ADC_RESOLUTION", @"adcResolution", CyEAccess.RO);
                AdcResolution.SkipMacro = true;
                Append(AdcResolution);

                AdcIdac = new CyRegister(CyERegSize.UInt8, @"ADC_IDAC", @"adcIdac", CyEAccess.RO);
                AdcIdac.SkipMacro = true;
                Append(AdcIdac);

                if (HasAdcAzTime == true)
                {
                    AdcAzTime = new CyRegister(CyERegSize.UInt8, @"ADC_AZTIME", @"adcAzTime", CyEAccess.RO);
                    AdcAzTime.SkipMacro = true;
                    Append(AdcAzTime);
                }
            }

            if (m_settings.IsCapSenseSupported == true)
            {
                if (HasGlbCrc == true)
                {
                    GlbCrc = new CyRegister(CyERegSize.UInt16, @"GLB_CRC", @"glbCrc", CyEAccess.RO);
                    GlbCrc.ValueFormat = "(0x{0:X4}u)";
                    Append(GlbCrc);
                }

                // The widget list is built before SnsCp because SnsCp is constructed from it.
                WdgtList = new CyRegRamWidgetList(m_parameters);
                Append(WdgtList);

                SnsList = new CyRegRamSensorList(m_parameters);
                Append(SnsList);

                if (HasSnsCp == true)
                {
                    SnsCp = new CyRegRamSnsCp(m_parameters, WdgtList);
                    Append(SnsCp);
                }

                // The SNR test ID registers are read-only for the tuner, while the SNR scan
                // counter and raw counts are read-only for the host.
                SnrTestWidgetId = new CyRegister(CyERegSize.UInt8, @"SNR_TEST_WIDGET_ID", @"snrTestWidgetId");
                SnrTestWidgetId.TunerAccess = CyEAccess.RO;
                SnrTestWidgetId.SkipMacro = true;
                Append(SnrTestWidgetId);

                SnrTestSensorId = new CyRegister(CyERegSize.UInt8, @"SNR_TEST_SENSOR_ID", @"snrTestSensorId");
                SnrTestSensorId.TunerAccess = CyEAccess.RO;
                SnrTestSensorId.SkipMacro = true;
                Append(SnrTestSensorId);

                SnrTestScanCounter = new CyRegister(CyERegSize.UInt16, @"SNR_TEST_SCAN_COUNTER", @"snrTestScanCounter");
                SnrTestScanCounter.HostAccess = CyEAccess.RO;
                SnrTestScanCounter.SkipMacro = true;
                Append(SnrTestScanCounter);

                // Holds one UInt16 raw count per scan frequency.
                SnrTestRawCount = new CyRegArray(CyERegSize.UInt16, numFreqs, @"SNR_TEST_RAW_COUNT", @"snrTestRawCount", ownerSymNumFreqs);
                SnrTestRawCount.HostAccess = CyEAccess.RO;
                SnrTestRawCount.SkipMacro = true;
                Append(SnrTestRawCount);
            }
        }

        /// <summary>
        /// Copies settings into the registers. ConfigId, DeviceId and the clock and ADC registers
        /// go through the SetValue extension, which does nothing for a null register, so optional
        /// registers that Collect skipped are passed over.
        /// </summary>
        protected override void SetValues(bool recursive)
        {
            ConfigId.SetValue<ushort>(m_parameters.ConfigId);

            DeviceId.SetValue<ushort>(m_parameters.ToolQuery.DeviceId);

            Csd0MultiFreqEn.SetValue(m_settings.MultiFreqScanEnable ? 1u : 0u);
            
			Csd0SnsArst.SetValue(m_settings.SensorAutoResetEnable ? 1u : 0u);

            Csd0IdacRange.SetValue(GetCsdIdacGainValue(CyECsdBlock.CSD0));

            Csd0ShldEn.SetValue(m_settings.Csd0ShieldEnable ? 1u : 0u);

            // SHLD_DLY takes its value from the shield delay enum that matches the CSD block
            // version.
            if(m_parameters.ToolQuery.IsCsdV2 == true)
            {
                Csd0ShldDly.SetValue<CyEShieldDelayV2>(m_settings.Csd0ShieldDelayV2);
            }
            else
            {
                Csd0ShldDly.SetValue<CyEShieldDelayV1>(m_settings.Csd0ShieldDelayV1);
            }

            Csd1MultiFreqEn.SetValue(m_settings.MultiFreqScanEnable ? 1u : 0u);
			
			Csd1SnsArst.SetValue(m_settings.SensorAutoResetEnable ? 1u : 0u);

            Csd1IdacRange.SetValue(GetCsdIdacGainValue(CyECsdBlock.CSD1));

            Csd1ShldEn.SetValue(m_settings.Csd1ShieldEnable ? 1u : 0u);

            if(m_parameters.ToolQuery.IsCsdV2 == true)
            {
                Csd1ShldDly.SetValue<CyEShieldDelayV2>(m_settings.Csd1ShieldDelayV2);
            }
            else
            {
                Csd1ShldDly.SetValue<CyEShieldDelayV1>(m_settings.Csd1ShieldDelayV1);
            }

            // Each clock register receives the divider computed by ClockQuery.
            ModCsdClk.SetValue<int>(m_parameters.ClockQuery.GetCsdModClockDivider());
            ModCsxClk.SetValue<int>(m_parameters.ClockQuery.GetCsxModClockDivider());
            SnsCsdClk.SetValue<int>(m_parameters.ClockQuery.GetCsdSenseClockDivider());
            SnsCsxClk.SetValue<int>(m_parameters.ClockQuery.GetCsxTxClockDivider());

            AdcResolution.SetValue<CyEAdcResolution>(m_settings.AdcResolution);

            AdcAzTime.SetValue<int>(m_settings.AdcAzTime);

            // A recursive call also pushes values into the widget list first and then the sensor
            // list.
            if (recursive == true)
            {
                SetWidgetValues();
                SetSensorValues();
            }
        }

        protected override void GetValues(bool recursive)
        {
            // SnsStatus is null when CapSense is not supported, so it is decoded only when it
            // exists.
            if (SnsStatus != null)
            {
                GetSnsStatus();
            }

            if (recursive == true)
            {
                GetWidgetValues();
                GetSensorValues();
            }
        }

        /// <summary>
        /// Copies the SNS_STATUS bits into IsTouched on each sensor. CSX touchpads are skipped
        /// because their row is sized by the finger count rather than by sensors.
        /// </summary>
        public void GetSnsStatus()
        {
            int wdgtNum = m_widgets.Count;

            for (int id = 0; id < wdgtNum; id++)
            {
                CyWidget widget = m_widgets[id];

                int bitCount = SnsStatus[id].Count;

                if (widget.IsCsxTouchpad == false)
                {
                    if (widget.IsProximity == true)
                    {
                        // A proximity row holds two bits per sensor, and only the even bit of each
                        // pair is copied. Bits 0 and 2 go to sensors 0 and 1; odd bits are
                        // ignored.
                        for (int no = 0; no < bitCount; no++)
                        {
                            CySensor simulationProximity = widget.Sensors[no / 2];

                            if (no % 2 == 0)
                            {
                                simulationProximity.IsTouched = SnsStatus[id][no];
                            }
                        }
                    }
                    else
                    {
                        // For other widgets, bit n maps directly to sensor n.
                        for (int no = 0; no < bitCount; no++)
                        {
                            CySensor simulationWidget = widget.Sensors[no];
                            simulationWidget.IsTouched = SnsStatus[id][no];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the sensor status first, then refreshes the runtime values of the widget list
        /// and the sensor list.
        /// </summary>
        public void GetRuntimeValues()
        {
            GetSnsStatus();
            WdgtList.GetRuntimeValues();
            SnsList.GetRuntimeValues();
        }

        public void SetWidgetValues()
        {
            WdgtList.SetValues();
        }

        public void GetWidgetValues()
        {
            WdgtList.GetValues();
        }

        public void SetSensorValues()
        {
            SnsList.SetValues();
        }

        public void GetSensorValues()
        {
            SnsList.GetValues();
        }

        /// <summary>
        /// Returns the SNS_STATUS bits for one widget: CsxMaxFingers for a CSX touchpad, twice
        /// SensorCount for proximity (3 sensors give 6 bits), and SensorCount otherwise.
        /// </summary>
        private int GetSnsStatusBitCount(CyWidget widget)
        {
            int bitCount = widget.SensorCount;

            if (widget.IsCsxTouchpad == true)
            {
                bitCount = m_settings.CsxMaxFingers;
            }
            else
            {
                if (widget.IsProximity == true)
                {
                    bitCount *= 2;
                }
            }

            return bitCount;
        }

        /// <summary>
        /// Returns the largest per-widget bit count, or 0 when there are no widgets.
        /// </summary>
        public int GetSnsStatusMaxBitSize()
        {
            int maxBitSize = 0;

            foreach (CyWidget w in m_widgets)
            {
                int bitCount = GetSnsStatusBitCount(w);

                if (bitCount > maxBitSize)
                {
                    maxBitSize = bitCount;
                }
            }

            return maxBitSize;
        }

        /// <summary>
        /// Converts the widest row's bit count into a register size through
        /// CyRegUtils.GetRegSizeForBitCount.
        /// </summary>
        private CyERegSize GetSnsStatusSize()
        {
            int bitCount = GetSnsStatusMaxBitSize();
            CyERegSize itemSize = CyRegUtils.GetRegSizeForBitCount(bitCount);
            return itemSize;
        }

        /// <summary>
        /// Encodes the CSD IDAC gain for the 2-bit IDAC_RANGE field. On CSD v2, Low, Medium and
        /// High give 0, 1 and 2; otherwise 4x gives 0 and 8x gives 1. Any other enum value throws
        /// ArgumentException.
        /// </summary>
        private uint GetCsdIdacGainValue(CyECsdBlock block)
        {
            if (m_parameters.ToolQuery.IsCsdV2 == true)
            {
                CyEIdacGainV2 idacGain = m_settings.GetIdacGainV2(CyESensingMode.CSD, block);

                switch (idacGain)
                {
                    case CyEIdacGainV2.IdacGainLow: return 0u;
                    case CyEIdacGainV2.IdacGainMedium: return 1u;
                    case CyEIdacGainV2.IdacGainHigh: return 2u;
                    default: throw new System.ArgumentException(@"idacGain");
                }
            }

            CyEIdacGainV1 idacGainV1 = m_settings.GetIdacGainV1(CyESensingMode.CSD, block);

            switch (idacGainV1)
            {
                case CyEIdacGainV1.IdacGain4x: return 0u;
                case CyEIdacGainV1.IdacGain8x: return 1u;
                default: throw new System.ArgumentException(@"idacGain");
            }
        }
    }
}
