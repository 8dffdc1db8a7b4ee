/*
 * Wraps the component's instance parameters in typed properties, each of which hands its own
 * parameter name to the inherited GetValue or SetValue, so this class adds typing but not storage.
 * The XmlElement and XmlIgnore attributes split the same properties into those an XML serializer
 * writes and reads back and those it skips. On top of the stored settings, a group of computed
 * members turns enum values into byte sizes and counts. They also fold the paired CSD and CSX
 * settings, or the CSD0 and CSD1 settings, into one lookup keyed by sensing mode or block, and
 * pick a default instance name prefix from the symbol type. Outside the parameter store, the only
 * state is the two widget flags, held as plain auto properties that the caller must keep current.
 */
using System;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Typed view over the instance parameters of the component: each property reads and writes
    /// the parameter of its own name (the instance name is the host's INSTANCE_NAME). Settings
    /// marked XmlElement go into the saved configuration; the others are read from the instance
    /// (symbol flags) or derived from the widgets (pin counts and aliases, sensing enables).
    /// </summary>
    public class CySettings : CyParamInteraction
    {
        /// <summary>
        /// Used by the XML serializer: values read from a saved configuration are kept until
        /// SetImportedDataToSymbol writes them to the instance.
        /// </summary>
        public CySettings() { }

        /// <summary>
        /// This is the path for working on an instance: every property get and set below goes
        /// through the base class against the parameters passed here, unlike the parameterless
        /// constructor used for deserialization.
        /// </summary>
        public CySettings(ICyInstParameters inst) : base(inst) { }

        #region Parameters

        /// <summary>
        /// GetDefaultInstNamePrefix reads this together with IsAdcSupported to choose the symbol
        /// type; the serializer skips it, so a saved configuration neither carries nor overrides
        /// it.
        /// </summary>
        [XmlIgnore]
        public bool IsCapSenseSupported
        {
            get { return GetValue<bool>("IsCapSenseSupported"); }
            set { SetValue("IsCapSenseSupported", value); }
        }

        [XmlIgnore]
        public bool IsAdcSupported
        {
            get { return GetValue<bool>("IsAdcSupported"); }
            set { SetValue("IsAdcSupported", value); }
        }

        /// <summary>
        /// This is the one property whose parameter key differs from its own name: it reads and
        /// writes INSTANCE_NAME.
        /// </summary>
        [XmlIgnore]
        public string InstanceName
        {
            get { return GetValue<string>("INSTANCE_NAME"); }
            set { SetValue("INSTANCE_NAME", value); }
        }

        [XmlIgnore]
        public bool DoxygenMode
        {
            get { return GetValue<bool>("DoxygenMode"); }
            set { SetValue("DoxygenMode", value); }
        }

        [XmlIgnore]
        public bool RegisterMapSelfTest
        {
            get { return GetValue<bool>("RegisterMapSelfTest"); }
            set { SetValue("RegisterMapSelfTest", value); }
        }

        /// <summary>
        /// This class only stores and returns the widget string; it does not parse or check it.
        /// </summary>
        [XmlIgnore]
        public string WidgetData
        {
            get { return GetValue<string>("WidgetData"); }
            set { SetValue("WidgetData", value); }
        }

        /// <summary>
        /// This is kept apart from WidgetData as a second string parameter, and like it is skipped
        /// by the serializer.
        /// </summary>
        [XmlIgnore]
        public string TunerWidgetData
        {
            get { return GetValue<string>("TunerWidgetData"); }
            set { SetValue("TunerWidgetData", value); }
        }

        /// <summary>
        /// This is not the same as HasCsdWidgets below: this flag lives in the instance parameters,
        /// while that one is held only in this object.
        /// </summary>
        [XmlIgnore]
        public bool CsdEnable
        {
            get { return GetValue<bool>("CsdEnable"); }
            set { SetValue("CsdEnable", value); }
        }

        [XmlIgnore]
        public bool CsxEnable
        {
            get { return GetValue<bool>("CsxEnable"); }
            set { SetValue("CsxEnable", value); }
        }

        /// <summary>
        /// Each XmlElement name here equals its parameter name, so a saved element maps back to the
        /// parameter of the same name; renaming one without the other breaks that match for saved
        /// files.
        /// </summary>
        [XmlElement("AdcEnable")]
        public bool AdcEnable
        {
            get { return GetValue<bool>("AdcEnable"); }
            set { SetValue("AdcEnable", value); }
        }

        /// <summary>
        /// This class does no range check on the channel count; whatever int is set is passed to
        /// SetValue as is.
        /// </summary>
        [XmlElement("AdcTotalChannels")]
        public int AdcTotalChannels
        {
            get { return GetValue<int>("AdcTotalChannels"); }
            set { SetValue("AdcTotalChannels", value); }
        }

        /// <summary>
        /// Enum-typed settings pass the enum type to the generic GetValue, so turning the stored
        /// parameter into the enum is left to the base class.
        /// </summary>
        [XmlElement("AdcResolution")]
        public CyEAdcResolution AdcResolution
        {
            get { return GetValue<CyEAdcResolution>("AdcResolution"); }
            set { SetValue("AdcResolution", value); }
        }

        /// <summary>
        /// This is stored as a double with no bound checked in this class.
        /// </summary>
        [XmlElement("AdcVref")]
        public double AdcVref
        {
            get { return GetValue<double>("AdcVref"); }
            set { SetValue("AdcVref", value); }
        }

        [XmlElement("AdcAzEnable")]
        public bool AdcAzEnable
        {
            get { return GetValue<bool>("AdcAzEnable"); }
            set { SetValue("AdcAzEnable", value); }
        }

        [XmlElement("AdcAzTime")]
        public int AdcAzTime
        {
            get { return GetValue<int>("AdcAzTime"); }
            set { SetValue("AdcAzTime", value); }
        }

        [XmlElement("AdcAmuxbInputEnable")]
        public bool AdcAmuxbInputEnable
        {
            get { return GetValue<bool>("AdcAmuxbInputEnable"); }
            set { SetValue("AdcAmuxbInputEnable", value); }
        }

        [XmlElement("AdcSelectAmuxBusChannel")]
        public int AdcSelectAmuxBusChannel
        {
            get { return GetValue<int>("AdcSelectAmuxBusChannel"); }
            set { SetValue("AdcSelectAmuxBusChannel", value); }
        }

        /// <summary>
        /// The pin aliases and counts that follow are excluded from XML, so a saved configuration
        /// carries none of them.
        /// </summary>
        [XmlIgnore]
        public string AdcPinAlias
        {
            get { return GetValue<string>("AdcPinAlias"); }
            set { SetValue("AdcPinAlias", value); }
        }

        /// <summary>
        /// Pin counts are kept per CSD block here, and for CSX per role (Tx, Rx, Mptx), with Rx
        /// also split per block; this class never checks that the per-block Rx counts add up to
        /// CsxPinCountRx.
        /// </summary>
        [XmlIgnore]
        public int Csd0PinCount
        {
            get { return GetValue<int>("Csd0PinCount"); }
            set { SetValue("Csd0PinCount", value); }
        }

        [XmlIgnore]
        public int Csd1PinCount
        {
            get { return GetValue<int>("Csd1PinCount"); }
            set { SetValue("Csd1PinCount", value); }
        }

        [XmlIgnore]
        public string Csd0PinAlias
        {
            get { return GetValue<string>("Csd0PinAlias"); }
            set { SetValue("Csd0PinAlias", value); }
        }

        [XmlIgnore]
        public string Csd1PinAlias
        {
            get { return GetValue<string>("Csd1PinAlias"); }
            set { SetValue("Csd1PinAlias", value); }
        }

        [XmlIgnore]
        public int CsxPinCountTx
        {
            get { return GetValue<int>("CsxPinCountTx"); }
            set { SetValue("CsxPinCountTx", value); }
        }

        [XmlIgnore]
        public int CsxPinCountRx
        {
            get { return GetValue<int>("CsxPinCountRx"); }
            set { SetValue("CsxPinCountRx", value); }
        }

        [XmlIgnore]
        public int CsxPinCountMptx
        {
            get { return GetValue<int>("CsxPinCountMptx"); }
            set { SetValue("CsxPinCountMptx", value); }
        }

        [XmlIgnore]
        public int Csx0PinCountRx
        {
            get { return GetValue<int>("Csx0PinCountRx"); }
            set { SetValue("Csx0PinCountRx", value); }
        }

        [XmlIgnore]
        public int Csx1PinCountRx
        {
            get { return GetValue<int>("Csx1PinCountRx"); }
            set { SetValue("Csx1PinCountRx", value); }
        }

        [XmlIgnore]
        public string CsxPinAliasTx
        {
            get { return GetValue<string>("CsxPinAliasTx"); }
            set { SetValue("CsxPinAliasTx", value); }
        }

        [XmlIgnore]
        public string CsxPinAliasRx
        {
            get { return GetValue<string>("CsxPinAliasRx"); }
            set { SetValue("CsxPinAliasRx", value); }
        }

        [XmlIgnore]
        public string CsxPinAliasMptx
        {
            get { return GetValue<string>("CsxPinAliasMptx"); }
            set { SetValue("CsxPinAliasMptx", value); }
        }

        [XmlIgnore]
        public string Csx0PinAliasRx
        {
            get { return GetValue<string>("Csx0PinAliasRx"); }
            set { SetValue("Csx0PinAliasRx", value); }
        }

        [XmlIgnore]
        public string Csx1PinAliasRx
        {
            get { return GetValue<string>("Csx1PinAliasRx"); }
            set { SetValue("Csx1PinAliasRx", value); }
        }

        /// <summary>
        /// IsSmartSenseEnabled, IsSmartSenseAutoEnabled and ActualThresholdSize below all depend on
        /// this, so changing it can change the byte size that GetThresholdByteSize reports.
        /// </summary>
        [XmlElement("CsdTuningMode")]
        public CyECsdTuningMode CsdTuningMode
        {
            get { return GetValue<CyECsdTuningMode>("CsdTuningMode"); }
            set { SetValue("CsdTuningMode", value); }
        }

        /// <summary>
        /// Besides feeding IsDualChannelEnabled for CSD, this also gates CSD1 in
        /// GetCsdTotalShieldPinCount: with it false, CSD1 reports zero shield pins whatever its own
        /// shield settings.
        /// </summary>
        [XmlElement("Csd2xEnable")]
        public bool Csd2xEnable
        {
            get { return GetValue<bool>("Csd2xEnable"); }
            set { SetValue("Csd2xEnable", value); }
        }

        /// <summary>
        /// In this class it is read only through IsDualChannelEnabled for CSX; unlike Csd2xEnable,
        /// it plays no part in the shield pin count.
        /// </summary>
        [XmlElement("Csx2xEnable")]
        public bool Csx2xEnable
        {
            get { return GetValue<bool>("Csx2xEnable"); }
            set { SetValue("Csx2xEnable", value); }
        }

        /// <summary>
        /// The clock frequencies are doubles with no range or ratio check between modulator and
        /// sense clocks in this class.
        /// </summary>
        [XmlElement("CsdModClockFreq")]
        public double CsdModClockFreq
        {
            get { return GetValue<double>("CsdModClockFreq"); }
            set { SetValue("CsdModClockFreq", value); }
        }

        [XmlElement("CsdSenseClockFreq")]
        public double CsdSenseClockFreq
        {
            get { return GetValue<double>("CsdSenseClockFreq"); }
            set { SetValue("CsdSenseClockFreq", value); }
        }

        /// <summary>
        /// Each sensing mode has its own clock source setting, but this class offers no mode-keyed
        /// lookup for it, unlike the common-clock flag.
        /// </summary>
        [XmlElement("CsdSenseClockSource")]
        public CyEClockSource CsdSenseClockSource
        {
            get { return GetValue<CyEClockSource>("CsdSenseClockSource"); }
            set { SetValue("CsdSenseClockSource", value); }
        }

        /// <summary>
        /// IsCommonClockEnabled pairs this with CsxCommonTxClockEnable, choosing by sensing mode.
        /// </summary>
        [XmlElement("CsdCommonSenseClockEnable")]
        public bool CsdCommonSenseClockEnable
        {
            get { return GetValue<bool>("CsdCommonSenseClockEnable"); }
            set { SetValue("CsdCommonSenseClockEnable", value); }
        }

        [XmlElement("CsxModClockFreq")]
        public double CsxModClockFreq
        {
            get { return GetValue<double>("CsxModClockFreq"); }
            set { SetValue("CsxModClockFreq", value); }
        }

        [XmlElement("CsxTxClockFreq")]
        public double CsxTxClockFreq
        {
            get { return GetValue<double>("CsxTxClockFreq"); }
            set { SetValue("CsxTxClockFreq", value); }
        }

        [XmlElement("CsxTxClockSource")]
        public CyEClockSource CsxTxClockSource
        {
            get { return GetValue<CyEClockSource>("CsxTxClockSource"); }
            set { SetValue("CsxTxClockSource", value); }
        }

        [XmlElement("CsxCommonTxClockEnable")]
        public bool CsxCommonTxClockEnable
        {
            get { return GetValue<bool>("CsxCommonTxClockEnable"); }
            set { SetValue("CsxCommonTxClockEnable", value); }
        }

        /// <summary>
        /// IsIdacAutoCalibrateEnabled pairs this with CsxIdacAutoCalibrateEnable.
        /// </summary>
        [XmlElement("CsdIdacAutoCalibrateEnable")]
        public bool CsdIdacAutoCalibrateEnable
        {
            get { return GetValue<bool>("CsdIdacAutoCalibrateEnable"); }
            set { SetValue("CsdIdacAutoCalibrateEnable", value); }
        }

        [XmlElement("CsxIdacAutoCalibrateEnable")]
        public bool CsxIdacAutoCalibrateEnable
        {
            get { return GetValue<bool>("CsxIdacAutoCalibrateEnable"); }
            set { SetValue("CsxIdacAutoCalibrateEnable", value); }
        }

        /// <summary>
        /// No member of this class reads this or CsdDedicatedIdacCompEnable together, so any rule
        /// between the two is kept elsewhere.
        /// </summary>
        [XmlElement("CsdIdacCompEnable")]
        public bool CsdIdacCompEnable
        {
            get { return GetValue<bool>("CsdIdacCompEnable"); }
            set { SetValue("CsdIdacCompEnable", value); }
        }

        [XmlElement("CsdDedicatedIdacCompEnable")]
        public bool CsdDedicatedIdacCompEnable
        {
            get { return GetValue<bool>("CsdDedicatedIdacCompEnable"); }
            set { SetValue("CsdDedicatedIdacCompEnable", value); }
        }

        [XmlElement("CsdIdacConfig")]
        public CyEIdacConfig CsdIdacConfig
        {
            get { return GetValue<CyEIdacConfig>("CsdIdacConfig"); }
            set { SetValue("CsdIdacConfig", value); }
        }

        [XmlElement("CsdInactiveSensorConnection")]
        public CyESensorConnection CsdInactiveSensorConnection
        {
            get { return GetValue<CyESensorConnection>("CsdInactiveSensorConnection"); }
            set { SetValue("CsdInactiveSensorConnection", value); }
        }

        [XmlElement("CsdInitSwitchRes")]
        public CyEInitSwitchRes CsdInitSwitchRes
        {
            get { return GetValue<CyEInitSwitchRes>("CsdInitSwitchRes"); }
            set { SetValue("CsdInitSwitchRes", value); }
        }

        [XmlElement("CsxInitSwitchRes")]
        public CyEInitSwitchRes CsxInitSwitchRes
        {
            get { return GetValue<CyEInitSwitchRes>("CsxInitSwitchRes"); }
            set { SetValue("CsxInitSwitchRes", value); }
        }

        [XmlElement("CsdShieldSwitchRes")]
        public CyEShieldSwitchRes CsdShieldSwitchRes
        {
            get { return GetValue<CyEShieldSwitchRes>("CsdShieldSwitchRes"); }
            set { SetValue("CsdShieldSwitchRes", value); }
        }

        [XmlElement("CsdVrefV2")]
        public double CsdVrefV2
        {
            get { return GetValue<double>("CsdVrefV2"); }
            set { SetValue("CsdVrefV2", value); }
        }

        /// <summary>
        /// The V1 and V2 gain sets are stored side by side for each mode and block, eight settings
        /// in all; GetIdacGainV1 and GetIdacGainV2 each pick one of four from their set.
        /// </summary>
        [XmlElement("Csd0IdacGainV1")]
        public CyEIdacGainV1 Csd0IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>("Csd0IdacGainV1"); }
            set { SetValue("Csd0IdacGainV1", value); }
        }

        [XmlElement("Csd1IdacGainV1")]
        public CyEIdacGainV1 Csd1IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>("Csd1IdacGainV1"); }
            set { SetValue("Csd1IdacGainV1", value); }
        }

        [XmlElement("Csd0IdacGainV2")]
        public CyEIdacGainV2 Csd0IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>("Csd0IdacGainV2"); }
            set { SetValue("Csd0IdacGainV2", value); }
        }

        [XmlElement("Csd1IdacGainV2")]
        public CyEIdacGainV2 Csd1IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>("Csd1IdacGainV2"); }
            set { SetValue("Csd1IdacGainV2", value); }
        }

        [XmlElement("Csx0IdacGainV1")]
        public CyEIdacGainV1 Csx0IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>("Csx0IdacGainV1"); }
            set { SetValue("Csx0IdacGainV1", value); }
        }

        [XmlElement("Csx1IdacGainV1")]
        public CyEIdacGainV1 Csx1IdacGainV1
        {
            get { return GetValue<CyEIdacGainV1>("Csx1IdacGainV1"); }
            set { SetValue("Csx1IdacGainV1", value); }
        }

        [XmlElement("Csx0IdacGainV2")]
        public CyEIdacGainV2 Csx0IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>("Csx0IdacGainV2"); }
            set { SetValue("Csx0IdacGainV2", value); }
        }

        [XmlElement("Csx1IdacGainV2")]
        public CyEIdacGainV2 Csx1IdacGainV2
        {
            get { return GetValue<CyEIdacGainV2>("Csx1IdacGainV2"); }
            set { SetValue("Csx1IdacGainV2", value); }
        }

        /// <summary>
        /// The CSX IDAC bit counts are plain ints with no range enforced here.
        /// </summary>
        [XmlElement("CsxIdacBitsUsedV1")]
        public int CsxIdacBitsUsedV1
        {
            get { return GetValue<int>("CsxIdacBitsUsedV1"); }
            set { SetValue("CsxIdacBitsUsedV1", value); }
        }

        [XmlElement("CsxIdacBitsUsedV2")]
        public int CsxIdacBitsUsedV2
        {
            get { return GetValue<int>("CsxIdacBitsUsedV2"); }
            set { SetValue("CsxIdacBitsUsedV2", value); }
        }

        [XmlElement("CsxMaxFingers")]
        public int CsxMaxFingers
        {
            get { return GetValue<int>("CsxMaxFingers"); }
            set { SetValue("CsxMaxFingers", value); }
        }

        /// <summary>
        /// This gates both GetCsdShieldTankEnable and GetCsdTotalShieldPinCount for CSD0.
        /// </summary>
        [XmlElement("Csd0ShieldEnable")]
        public bool Csd0ShieldEnable
        {
            get { return GetValue<bool>("Csd0ShieldEnable"); }
            set { SetValue("Csd0ShieldEnable", value); }
        }

        [XmlElement("Csd1ShieldEnable")]
        public bool Csd1ShieldEnable
        {
            get { return GetValue<bool>("Csd1ShieldEnable"); }
            set { SetValue("Csd1ShieldEnable", value); }
        }

        /// <summary>
        /// This is the raw stored flag; GetCsdShieldTankEnable reports false whenever the CSD0
        /// shield is off, even when this is true.
        /// </summary>
        [XmlElement("Csd0ShieldTankEnable")]
        public bool Csd0ShieldTankEnable
        {
            get { return GetValue<bool>("Csd0ShieldTankEnable"); }
            set { SetValue("Csd0ShieldTankEnable", value); }
        }

        [XmlElement("Csd1ShieldTankEnable")]
        public bool Csd1ShieldTankEnable
        {
            get { return GetValue<bool>("Csd1ShieldTankEnable"); }
            set { SetValue("Csd1ShieldTankEnable", value); }
        }

        /// <summary>
        /// GetCsdTotalShieldCount returns the stored count even with the shield off; only
        /// GetCsdTotalShieldPinCount masks it to zero.
        /// </summary>
        [XmlElement("Csd0TotalShieldCount")]
        public int Csd0TotalShieldCount
        {
            get { return GetValue<int>("Csd0TotalShieldCount"); }
            set { SetValue("Csd0TotalShieldCount", value); }
        }

        [XmlElement("Csd1TotalShieldCount")]
        public int Csd1TotalShieldCount
        {
            get { return GetValue<int>("Csd1TotalShieldCount"); }
            set { SetValue("Csd1TotalShieldCount", value); }
        }

        [XmlElement("Csd0ShieldPrechargeSource")]
        public CyEShieldPrechargeSource Csd0ShieldPrechargeSource
        {
            get { return GetValue<CyEShieldPrechargeSource>("Csd0ShieldPrechargeSource"); }
            set { SetValue("Csd0ShieldPrechargeSource", value); }
        }

        [XmlElement("Csd1ShieldPrechargeSource")]
        public CyEShieldPrechargeSource Csd1ShieldPrechargeSource
        {
            get { return GetValue<CyEShieldPrechargeSource>("Csd1ShieldPrechargeSource"); }
            set { SetValue("Csd1ShieldPrechargeSource", value); }
        }

        [XmlElement("Csd0ShieldDelayV1")]
        public CyEShieldDelayV1 Csd0ShieldDelayV1
        {
            get { return GetValue<CyEShieldDelayV1>("Csd0ShieldDelayV1"); }
            set { SetValue("Csd0ShieldDelayV1", value); }
        }

        [XmlElement("Csd1ShieldDelayV1")]
        public CyEShieldDelayV1 Csd1ShieldDelayV1
        {
            get { return GetValue<CyEShieldDelayV1>("Csd1ShieldDelayV1"); }
            set { SetValue("Csd1ShieldDelayV1", value); }
        }

        [XmlElement("Csd0ShieldDelayV2")]
        public CyEShieldDelayV2 Csd0ShieldDelayV2
        {
            get { return GetValue<CyEShieldDelayV2>("Csd0ShieldDelayV2"); }
            set { SetValue("Csd0ShieldDelayV2", value); }
        }

        [XmlElement("Csd1ShieldDelayV2")]
        public CyEShieldDelayV2 Csd1ShieldDelayV2
        {
            get { return GetValue<CyEShieldDelayV2>("Csd1ShieldDelayV2"); }
            set { SetValue("Csd1ShieldDelayV2", value); }
        }

        /// <summary>
        /// This is one of the three flags IsAnyFilterEnabled ors for regular widgets.
        /// </summary>
        [XmlElement("RegularIirFilterEnable")]
        public bool RegularIirFilterEnable
        {
            get { return GetValue<bool>("RegularIirFilterEnable"); }
            set { SetValue("RegularIirFilterEnable", value); }
        }

        /// <summary>
        /// As a byte, the value is limited to 0 to 255 by its type; no narrower range is checked
        /// here.
        /// </summary>
        [XmlElement("RegularIirFilterRawCountN")]
        public byte RegularIirFilterRawCountN
        {
            get { return GetValue<byte>("RegularIirFilterRawCountN"); }
            set { SetValue("RegularIirFilterRawCountN", value); }
        }

        [XmlElement("RegularIirFilterRawCountType")]
        public CyEIirRawCountFilter RegularIirFilterRawCountType
        {
            get { return GetValue<CyEIirRawCountFilter>("RegularIirFilterRawCountType"); }
            set { SetValue("RegularIirFilterRawCountType", value); }
        }

        [XmlElement("RegularMedianFilterEnable")]
        public bool RegularMedianFilterEnable
        {
            get { return GetValue<bool>("RegularMedianFilterEnable"); }
            set { SetValue("RegularMedianFilterEnable", value); }
        }

        [XmlElement("RegularAverageFilterEnable")]
        public bool RegularAverageFilterEnable
        {
            get { return GetValue<bool>("RegularAverageFilterEnable"); }
            set { SetValue("RegularAverageFilterEnable", value); }
        }

        [XmlElement("RegularAverageFilterSampleSize")]
        public CyEAverageFilterSampleSize RegularAverageFilterSampleSize
        {
            get { return GetValue<CyEAverageFilterSampleSize>("RegularAverageFilterSampleSize"); }
            set { SetValue("RegularAverageFilterSampleSize", value); }
        }

        /// <summary>
        /// IsAnyFilterEnabled does not count this flag, so with only the custom filter on it
        /// reports no filter for regular widgets.
        /// </summary>
        [XmlElement("RegularCustomFilterEnable")]
        public bool RegularCustomFilterEnable
        {
            get { return GetValue<bool>("RegularCustomFilterEnable"); }
            set { SetValue("RegularCustomFilterEnable", value); }
        }

        [XmlElement("RegularIirFilterBaselineType")]
        public CyEIirBaselineFilter RegularIirFilterBaselineType
        {
            get { return GetValue<CyEIirBaselineFilter>("RegularIirFilterBaselineType"); }
            set { SetValue("RegularIirFilterBaselineType", value); }
        }

        [XmlElement("RegularIirFilterBaselineN")]
        public byte RegularIirFilterBaselineN
        {
            get { return GetValue<byte>("RegularIirFilterBaselineN"); }
            set { SetValue("RegularIirFilterBaselineN", value); }
        }

        /// <summary>
        /// The proximity filter settings mirror the regular ones, and IsAnyFilterEnabled(true)
        /// reads these instead.
        /// </summary>
        [XmlElement("ProxIirFilterEnable")]
        public bool ProxIirFilterEnable
        {
            get { return GetValue<bool>("ProxIirFilterEnable"); }
            set { SetValue("ProxIirFilterEnable", value); }
        }

        [XmlElement("ProxIirFilterRawCountN")]
        public byte ProxIirFilterRawCountN
        {
            get { return GetValue<byte>("ProxIirFilterRawCountN"); }
            set { SetValue("ProxIirFilterRawCountN", value); }
        }

        [XmlElement("ProxIirFilterRawCountType")]
        public CyEIirRawCountFilter ProxIirFilterRawCountType
        {
            get { return GetValue<CyEIirRawCountFilter>("ProxIirFilterRawCountType"); }
            set { SetValue("ProxIirFilterRawCountType", value); }
        }

        [XmlElement("ProxMedianFilterEnable")]
        public bool ProxMedianFilterEnable
        {
            get { return GetValue<bool>("ProxMedianFilterEnable"); }
            set { SetValue("ProxMedianFilterEnable", value); }
        }

        [XmlElement("ProxAverageFilterEnable")]
        public bool ProxAverageFilterEnable
        {
            get { return GetValue<bool>("ProxAverageFilterEnable"); }
            set { SetValue("ProxAverageFilterEnable", value); }
        }

        [XmlElement("ProxAverageFilterSampleSize")]
        public CyEAverageFilterSampleSize ProxAverageFilterSampleSize
        {
            get { return GetValue<CyEAverageFilterSampleSize>("ProxAverageFilterSampleSize"); }
            set { SetValue("ProxAverageFilterSampleSize", value); }
        }

        /// <summary>
        /// As with the regular custom filter, IsAnyFilterEnabled ignores this flag.
        /// </summary>
        [XmlElement("ProxCustomFilterEnable")]
        public bool ProxCustomFilterEnable
        {
            get { return GetValue<bool>("ProxCustomFilterEnable"); }
            set { SetValue("ProxCustomFilterEnable", value); }
        }

        [XmlElement("ProxIirFilterBaselineType")]
        public CyEIirBaselineFilter ProxIirFilterBaselineType
        {
            get { return GetValue<CyEIirBaselineFilter>("ProxIirFilterBaselineType"); }
            set { SetValue("ProxIirFilterBaselineType", value); }
        }

        [XmlElement("ProxIirFilterBaselineN")]
        public byte ProxIirFilterBaselineN
        {
            get { return GetValue<byte>("ProxIirFilterBaselineN"); }
            set { SetValue("ProxIirFilterBaselineN", value); }
        }

        [XmlElement("BaselineType")]
        public CyEBaselineType BaselineType
        {
            get { return GetValue<CyEBaselineType>("BaselineType"); }
            set { SetValue("BaselineType", value); }
        }

        /// <summary>
        /// GetBaselineResetByteSize divides the numeric value of this enum by 8 to get bytes, and
        /// reads it only when the auto-reset method is baseline based.
        /// </summary>
        [XmlElement("LowBaselineResetSize")]
        public CyEBaselineResetSize LowBaselineResetSize
        {
            get { return GetValue<CyEBaselineResetSize>("LowBaselineResetSize"); }
            set { SetValue("LowBaselineResetSize", value); }
        }

        /// <summary>
        /// Under full auto-tuning this stored size is overridden, so readers that need the size in
        /// effect should use ActualThresholdSize or GetThresholdByteSize.
        /// </summary>
        [XmlElement("ThresholdSize")]
        public CyEThresholdSize ThresholdSize
        {
            get { return GetValue<CyEThresholdSize>("ThresholdSize"); }
            set { SetValue("ThresholdSize", value); }
        }

        /// <summary>
        /// GetNumScanFreqs turns this into a frequency count.
        /// </summary>
        [XmlElement("MultiFreqScanEnable")]
        public bool MultiFreqScanEnable
        {
            get { return GetValue<bool>("MultiFreqScanEnable"); }
            set { SetValue("MultiFreqScanEnable", value); }
        }

        [XmlElement("SensorAutoResetEnable")]
        public bool SensorAutoResetEnable
        {
            get { return GetValue<bool>("SensorAutoResetEnable"); }
            set { SetValue("SensorAutoResetEnable", value); }
        }

        /// <summary>
        /// This decides whether GetBaselineResetByteSize uses LowBaselineResetSize or a fixed two
        /// bytes.
        /// </summary>
        [XmlElement("SensorAutoResetMethod")]
        public CyESensorAutoResetMethod SensorAutoResetMethod
        {
            get { return GetValue<CyESensorAutoResetMethod>("SensorAutoResetMethod"); }
            set { SetValue("SensorAutoResetMethod", value); }
        }

        [XmlElement("OffDebounceEnable")]
        public bool OffDebounceEnable
        {
            get { return GetValue<bool>("OffDebounceEnable"); }
            set { SetValue("OffDebounceEnable", value); }
        }

        /// <summary>
        /// GetNumCentroids returns the numeric value of this enum, so its underlying numbers serve
        /// as the centroid count.
        /// </summary>
        [XmlElement("NumCentroids")]
        public CyENumCentroids NumCentroids
        {
            get { return GetValue<CyENumCentroids>("NumCentroids"); }
            set { SetValue("NumCentroids", value); }
        }

        [XmlElement("SelfTestEnable")]
        public bool SelfTestEnable
        {
            get { return GetValue<bool>("SelfTestEnable"); }
            set { SetValue("SelfTestEnable", value); }
        }

        #endregion

        #region Derived from the widgets

        /// <summary>Set from the widget list whenever it changes; not saved.</summary>
        [XmlIgnore]
        public bool HasCsdWidgets { get; set; }

        /// <summary>
        /// Like HasCsdWidgets, this is an auto property held only in this object, so a new
        /// CySettings starts with it false until set.
        /// </summary>
        [XmlIgnore]
        public bool HasCsxWidgets { get; set; }

        #endregion

        #region Derived values

        /// <summary>True for both SmartSense modes (hardware parameters only and full auto).</summary>
        [XmlIgnore]
        public bool IsSmartSenseEnabled
        {
            // For example, SmartSenseManual passes the first test and SmartSenseAuto passes
            // through IsSmartSenseAutoEnabled; any other mode gives false.
            get { return CsdTuningMode == CyECsdTuningMode.SmartSenseManual || IsSmartSenseAutoEnabled; }
        }

        [XmlIgnore]
        public bool IsSmartSenseAutoEnabled
        {
            // This is true for the auto mode alone; the manual SmartSense mode gives false here
            // but true in IsSmartSenseEnabled.
            get { return CsdTuningMode == CyECsdTuningMode.SmartSenseAuto; }
        }

        /// <summary>Full auto-tuning computes 16-bit thresholds, whatever size is set.</summary>
        [XmlIgnore]
        public CyEThresholdSize ActualThresholdSize
        {
            // For example, in auto mode with ThresholdSize set to 8 bits, this still returns the
            // 16-bit value; in any other mode it returns ThresholdSize unchanged.
            get { return IsSmartSenseAutoEnabled ? CyEThresholdSize.ThresholdSize_16bits : ThresholdSize; }
        }

        /// <summary>Multi-frequency scan scans each sensor at three frequencies.</summary>
        public static int GetNumScanFreqs(bool multiFreqScanEnabled)
        {
            // A false flag gives one frequency, and a true flag gives three.
            return multiFreqScanEnabled ? 3 : 1;
        }

        public int GetNumScanFreqs()
        {
            // This instance form reads the stored MultiFreqScanEnable; the static overload lets a
            // caller get the count for a flag value that is not stored yet.
            return GetNumScanFreqs(MultiFreqScanEnable);
        }

        public int GetThresholdByteSize()
        {
            // The enum value is turned into bytes by integer division by 8, so a value of 16 gives
            // 2 and a value of 8 gives 1. The auto-tuning override is already applied through
            // ActualThresholdSize.
            return (int)ActualThresholdSize / 8;
        }

        /// <summary>
        /// The baseline-based reset counts in the low baseline reset size; the sample-based one in
        /// 16 bits.
        /// </summary>
        public int GetBaselineResetByteSize()
        {
            // For example, with the baseline-based method and a size value of 8, the result is 1;
            // any other method gives 2 whatever LowBaselineResetSize holds.
            return SensorAutoResetMethod == CyESensorAutoResetMethod.BaselineBased ? (int)LowBaselineResetSize / 8 : 2;
        }

        public int GetNumCentroids()
        {
            // This is a plain cast of the enum to int, with no mapping table.
            return (int)NumCentroids;
        }

        public bool IsAnyFilterEnabled(bool isProx)
        {
            // For example, with only RegularMedianFilterEnable set, IsAnyFilterEnabled(false) is
            // true while IsAnyFilterEnabled(true) is false; custom filter flags never count in
            // either branch.
            return isProx
                ? ProxIirFilterEnable || ProxMedianFilterEnable || ProxAverageFilterEnable
                : RegularIirFilterEnable || RegularMedianFilterEnable || RegularAverageFilterEnable;
        }

        public bool IsCommonClockEnabled(CyESensingMode mode)
        {
            // Any mode other than CSD, not just CSX, falls through to the CSX setting; the same
            // holds in the two mode lookups that follow.
            return mode == CyESensingMode.CSD ? CsdCommonSenseClockEnable : CsxCommonTxClockEnable;
        }

        public bool IsIdacAutoCalibrateEnabled(CyESensingMode mode)
        {
            return mode == CyESensingMode.CSD ? CsdIdacAutoCalibrateEnable : CsxIdacAutoCalibrateEnable;
        }

        public bool IsDualChannelEnabled(CyESensingMode mode)
        {
            // This reads the same flags as Csd2xEnable and Csx2xEnable, with no link to the widget
            // flags HasCsdWidgets or HasCsxWidgets.
            return mode == CyESensingMode.CSD ? Csd2xEnable : Csx2xEnable;
        }

        public CyEIdacGainV1 GetIdacGainV1(CyESensingMode mode, CyECsdBlock block)
        {
            // The choice has two levels: the mode picks the CSD or CSX set, then the block picks 0
            // or 1. Any block other than CSD0 reads the block 1 setting, and any mode other than
            // CSD reads the CSX setting.
            if (mode == CyESensingMode.CSD)
                return block == CyECsdBlock.CSD0 ? Csd0IdacGainV1 : Csd1IdacGainV1;
            return block == CyECsdBlock.CSD0 ? Csx0IdacGainV1 : Csx1IdacGainV1;
        }

        /// <summary>
        /// The selection matches GetIdacGainV1 but reads the V2 gain settings.
        /// </summary>
        public CyEIdacGainV2 GetIdacGainV2(CyESensingMode mode, CyECsdBlock block)
        {
            if (mode == CyESensingMode.CSD)
                return block == CyECsdBlock.CSD0 ? Csd0IdacGainV2 : Csd1IdacGainV2;
            return block == CyECsdBlock.CSD0 ? Csx0IdacGainV2 : Csx1IdacGainV2;
        }

        public bool GetCsdShieldEnable(CyECsdBlock block)
        {
            // Any block other than CSD0 reads the CSD1 setting; the shield lookups below follow
            // the same rule.
            return block == CyECsdBlock.CSD0 ? Csd0ShieldEnable : Csd1ShieldEnable;
        }

        /// <summary>The tank capacitor is used only with the shield of its block on.</summary>
        public bool GetCsdShieldTankEnable(CyECsdBlock block)
        {
            // For example, CSD1 with Csd1ShieldTankEnable true but Csd1ShieldEnable false gives
            // false; the stored tank flag itself is left unchanged.
            return GetCsdShieldEnable(block) && (block == CyECsdBlock.CSD0 ? Csd0ShieldTankEnable : Csd1ShieldTankEnable);
        }

        public CyEShieldPrechargeSource GetCsdShieldPrechargeSource(CyECsdBlock block)
        {
            // Unlike the tank flag, this precharge source is returned even when the block's shield
            // is off.
            return block == CyECsdBlock.CSD0 ? Csd0ShieldPrechargeSource : Csd1ShieldPrechargeSource;
        }

        public CyEShieldDelayV1 GetShieldDelayV1(CyECsdBlock block)
        {
            // This returns the stored V1 delay of the block with no check of the shield enable.
            return block == CyECsdBlock.CSD0 ? Csd0ShieldDelayV1 : Csd1ShieldDelayV1;
        }

        public CyEShieldDelayV2 GetShieldDelayV2(CyECsdBlock block)
        {
            // This returns the stored V2 delay of the block with no check of the shield enable.
            return block == CyECsdBlock.CSD0 ? Csd0ShieldDelayV2 : Csd1ShieldDelayV2;
        }

        public int GetCsdTotalShieldCount(CyECsdBlock block)
        {
            // This returns the raw stored count, shield on or off; GetCsdTotalShieldPinCount
            // applies the enables.
            return block == CyECsdBlock.CSD0 ? Csd0TotalShieldCount : Csd1TotalShieldCount;
        }

        /// <summary>
        /// Shield pins in use: none with the block's shield off, and none on CSD1 unless the
        /// second block is in use.
        /// </summary>
        public int GetCsdTotalShieldPinCount(CyECsdBlock block)
        {
            // The dual-channel test comes first, so CSD1 gives zero while Csd2xEnable is false
            // even with its shield on and a nonzero stored count.
            if (block == CyECsdBlock.CSD1 && !Csd2xEnable)
                return 0;
            // For example, CSD0 with its shield on and Csd0TotalShieldCount 3 returns 3; with the
            // shield off it returns 0 and the stored 3 is kept.
            return GetCsdShieldEnable(block) ? GetCsdTotalShieldCount(block) : 0;
        }

        /// <summary>The default instance name follows the symbol: CapSense, CapSense_ADC or ADC.</summary>
        public string GetDefaultInstNamePrefix()
        {
            // CyCsUtils.GetSymbolType decides how the two support flags map to a symbol type; this
            // switch only names the result.
            switch (CyCsUtils.GetSymbolType(IsCapSenseSupported, IsAdcSupported))
            {
                case CyESymbolType.ADC:
                    return "ADC";
                case CyESymbolType.CapSense_ADC:
                    return "CapSense_ADC";
                // Any symbol type other than the two named cases falls to the CapSense prefix.
                default:
                    return "CapSense";
            }
        }

        #endregion
    }
}
