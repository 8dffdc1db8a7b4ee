using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using CapSense_P4_v3_0.RegisterMap;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// The component's parameters: the settings over the instance, the widgets stored in its
    /// WidgetData parameter, and what is derived from them (electrodes, sensors, pins, scan slots),
    /// with the device and clock queries. The customizer's jobs, its tabs and the register map all
    /// work through this object; its events tell the tabs what changed. The saved configuration
    /// is this object in XML (settings and widgets).
    /// </summary>
    [Serializable]
    [XmlType("CapSense_P4")]
    public class CyParameters : ICyPostDeserialization
    {
        #region Fields

        protected readonly ICyInstParameters m_inst;
        private readonly bool m_isTuner;
        private CySettings m_settings;
        private CyWidgetData m_widgets = new CyWidgetData();
        private readonly List<CyElectrode> m_electrodes = new List<CyElectrode>();
        private readonly List<CySensor> m_sensors = new List<CySensor>();
        private readonly CyPinData m_pins;
        private readonly CyScanSlotData m_scanSlots;
        private ICyToolQuery m_toolQuery;
        private readonly CyClockQuery m_clockQuery;
        private readonly CyResources m_resources = new CyResources();

        [XmlIgnore] public EventHandler UpdateUI;
        [XmlIgnore] public EventHandler ParamsImported;
        [XmlIgnore] public EventHandler DesignUpdated;
        [XmlIgnore] public EventHandler<CyResourceEventArgs> HelpLoaded;
        [XmlIgnore] public EventHandler<CyIconEventArgs> PdfIconUpdated;
        [XmlIgnore] public EventHandler<CyIconEventArgs> RtfIconUpdated;
        [XmlIgnore] public EventHandler WidgetLayoutChanged;
        [XmlIgnore] public EventHandler SlotLayoutChanged;
        [XmlIgnore] public EventHandler SlotParamChanged;
        [XmlIgnore] public EventHandler PinLayoutChanged;
        [XmlIgnore] public EventHandler AvailablePinCountChanged;
        [XmlIgnore] public EventHandler CsdTuningModeChanged;
        [XmlIgnore] public EventHandler MultiFreqScanEnableChanged;
        [XmlIgnore] public EventHandler CsdClockConfigChanged;
        [XmlIgnore] public EventHandler CsdCommonSenseClockChanged;
        [XmlIgnore] public EventHandler IdacAutoCalibrateEnableChanged;
        [XmlIgnore] public EventHandler CsdIdacCompEnableChanged;
        [XmlIgnore] public EventHandler CsdShieldPinCountChanged;
        [XmlIgnore] public EventHandler CsxClockConfigChanged;
        [XmlIgnore] public EventHandler CsxCommonTxClockChanged;
        [XmlIgnore] public EventHandler ClockUpdated;

        #endregion

        #region Constructors

        /// <summary>Used by the XML serializer for a saved configuration.</summary>
        public CyParameters()
        {
        }

        public CyParameters(bool isTuner, ICyInstParameters inst, ICyToolQuery toolQuery)
        {
            m_isTuner = isTuner;
            m_inst = inst;
            m_settings = new CySettings(inst);
            m_pins = new CyPinData(m_settings);
            m_scanSlots = new CyScanSlotData(this);
            // The clock query follows DesignUpdated, so it is made before the tool query is set.
            m_clockQuery = new CyClockQuery(this);
            ToolQuery = toolQuery;
        }

        public CyParameters(bool isTuner, CyInstParameters inst, ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
            : this(isTuner, inst, new CyToolQuery(instQuery, termQuery))
        {
        }

        #endregion

        #region Properties

        [XmlElement("Settings")]
        public CySettings Settings
        {
            get { return m_settings; }
            set { m_settings = value; }
        }

        [XmlArray("Widgets")]
        [XmlArrayItem("Widget")]
        public CyWidgetData Widgets
        {
            get { return m_widgets; }
            set { m_widgets = value; }
        }

        [XmlIgnore]
        public ICyInstParameters Inst { get { return m_inst; } }

        [XmlIgnore]
        public bool IsTuner { get { return m_isTuner; } }

        /// <summary>
        /// Set while the tuner reads the device; the tuner then shows the values it read as
        /// editable.
        /// </summary>
        [XmlIgnore]
        public bool SyncRead { get; set; }

        [XmlIgnore]
        public List<CyElectrode> Electrodes { get { return m_electrodes; } }

        [XmlIgnore]
        public List<CySensor> Sensors { get { return m_sensors; } }

        [XmlIgnore]
        public CyPinData Pins { get { return m_pins; } }

        [XmlIgnore]
        public CyScanSlotData ScanSlots { get { return m_scanSlots; } }

        [XmlIgnore]
        public CyClockQuery ClockQuery { get { return m_clockQuery; } }

        [XmlIgnore]
        public CyResources Resources { get { return m_resources; } }

        [XmlIgnore]
        public ICyToolQuery ToolQuery
        {
            get { return m_toolQuery; }
            private set
            {
                m_toolQuery = value;
                m_toolQuery.QueryPinCounts();
                OnDesignUpdated();
            }
        }

        /// <summary>The checksum of the configuration the firmware reports to the tuner.</summary>
        [XmlIgnore]
        public ushort ConfigId
        {
            get { return CyParamConfigId.GetConfigID(m_settings, m_widgets); }
        }

        #endregion

        #region Reading and writing the instance

        /// <summary>
        /// Reads the widgets from the instance and derives the rest from them. Once read, the
        /// settings write back to the instance (edit mode on).
        /// </summary>
        public virtual void GetParams()
        {
            m_settings.GlobalEditMode = false;
            string widgetData = m_settings.WidgetData;
            CyWidgetData widgets = string.IsNullOrEmpty(widgetData) ? null
                : CySerializer.Deserialize<CyWidgetData>(widgetData, !m_isTuner);
            m_widgets = widgets ?? new CyWidgetData();
            UpdateWidgetData();
            m_settings.GlobalEditMode = true;
            // Clocks left unset take their defaults (kept aside where the instance is read-only).
            m_clockQuery.UpdateClockParams();
            OnParamsImported();
        }

        /// <summary>
        /// Writes the widgets and what the schematic reads from them (sensing enables, pin counts
        /// and aliases) to the instance.
        /// </summary>
        public void SetParams()
        {
            m_settings.WidgetData = m_widgets.Count > 0
                // The XML goes into one parameter line: line feeds would break the netlist.
                ? CySerializer.Serialize(m_widgets).Replace(Environment.NewLine, " ")
                : string.Empty;
            m_settings.CsdEnable = m_settings.HasCsdWidgets;
            m_settings.CsxEnable = m_settings.HasCsxWidgets;
            m_pins.SetPinParams();
            m_pins.SetAdcPinAlias();
        }

        /// <summary>Writes the parameters and commits them, in edit mode only.</summary>
        public void SetCommitParams()
        {
            if (m_settings.GlobalEditMode)
            {
                SetParams();
                if (m_inst != null)
                    m_inst.CommitParamExprs();
            }
        }

        /// <summary>
        /// Rebuilds what derives from the widgets, in order: the settings' widget flags, the
        /// widgets' parameters, electrodes, pins, IDACs, sensors and scan slots.
        /// </summary>
        public void UpdateWidgetData()
        {
            m_settings.HasCsdWidgets = m_widgets.HasCsdWidgets;
            m_settings.HasCsxWidgets = m_widgets.HasCsxWidgets;

            m_electrodes.Clear();
            foreach (CyWidget widget in m_widgets)
            {
                widget.Properties.SetParameters(this);
                m_electrodes.AddRange(widget.Electrodes);
            }
            foreach (CyElectrode electrode in m_electrodes)
                electrode.Properties.SetParameters(this);

            m_pins.Initialize(m_electrodes);
            UpdateIdacs();

            m_sensors.Clear();
            foreach (CyWidget widget in m_widgets)
            {
                widget.InitializeSensors();
                m_sensors.AddRange(widget.Sensors);
            }
            foreach (CySensor sensor in m_sensors)
                sensor.Properties.SetParameters(this);

            m_scanSlots.UpdateScanSlots();
        }

        private void UpdateIdacs()
        {
            foreach (CyWidget widget in m_widgets)
            {
                widget.Properties.UpdateIdacs();
                foreach (CyElectrode electrode in widget.Electrodes)
                    electrode.Properties.UpdateIdacs();
            }
        }

        /// <summary>
        /// Adds a widget of this type and sensing mode under the next free default name, with its
        /// clocks set from the common ones.
        /// </summary>
        public CyWidget CreateWidget(CyEWidgetType type, CyESensingMode mode)
        {
            CyWidget widget = new CyWidget(type);
            widget.Name = m_widgets.GetDefaultWidgetName(type);
            widget.Properties.SetParameters(this);
            if (widget.Mode != mode)
                widget.ChangeMode(mode);
            m_widgets.Add(widget);
            m_clockQuery.FixupWidgetClockFreqs(widget);
            return widget;
        }

        /// <summary>
        /// The help texts: the component's CSV file beside the symbol when there is one, else
        /// the texts built into the customizer; then the export icons of the toolbar.
        /// </summary>
        public void LoadResources()
        {
            string csv = Path.Combine(m_toolQuery.GetComponentDirectory() ?? string.Empty, GetComponentName() + ".csv");
            if (File.Exists(csv))
                m_resources.LoadFromCsvFile(csv);
            else
                m_resources.LoadFromResx();
            if (HelpLoaded != null)
                HelpLoaded(this, new CyResourceEventArgs(m_resources));

            if (PdfIconUpdated != null && CyFeatureSet.IsFeatureSupported(CyEFeature.RegMapPdf))
                PdfIconUpdated(this, new CyIconEventArgs(ResourceGen.Info));
            if (RtfIconUpdated != null && CyFeatureSet.IsFeatureSupported(CyEFeature.RegMapRtf))
                RtfIconUpdated(this, new CyIconEventArgs(ResourceGen.Info));
        }

        /// <summary>The host's callback when the design changes: the device queries anew.</summary>
        public void UpdateDesign(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
        {
            ToolQuery = new CyToolQuery(instQuery, termQuery);
        }

        /// <summary>The tuner's form of it: the device as the tuner's tool query sees it.</summary>
        public void UpdateDesign(ICyToolQuery toolQuery)
        {
            ToolQuery = toolQuery;
        }

        /// <summary>
        /// Runs once the editor is shown: offers the values the tuner saved, then the clocks and
        /// pin counts of the design.
        /// </summary>
        public void OnCustomizerLoad(IWin32Window owner)
        {
            if (CyTunerDiff.MergeTunerConfig(this, CyEMergeMode.Graphical, owner) == CyEMergeStatus.MergeDone)
            {
                UpdateWidgetData();
                SetCommitParams();
                OnUpdateUI();
            }
            // The tuner's values are offered once.
            m_settings.TunerWidgetData = string.Empty;

            OnClockUpdated();
            m_toolQuery.QueryPinCounts();
            OnAvailablePinCountChanged();
        }

        #endregion

        #region Events

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>Refreshes the tabs from the parameters; the refresh writes nothing back.</summary>
        public void OnUpdateUI()
        {
            bool editMode = m_settings.GlobalEditMode;
            m_settings.GlobalEditMode = false;
            Raise(UpdateUI);
            m_settings.GlobalEditMode = editMode;
        }

        private void OnParamsImported() { Raise(ParamsImported); }

        private void OnDesignUpdated() { Raise(DesignUpdated); }

        public void OnWidgetLayoutChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                UpdateWidgetData();
                Raise(WidgetLayoutChanged);
                SetCommitParams();
            }
        }

        public void OnSlotLayoutChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_scanSlots.UpdateScanSlots();
                m_pins.Reinitialize();
                Raise(SlotLayoutChanged);
                SetCommitParams();
            }
        }

        public void OnSlotParamChanged()
        {
            if (m_settings.GlobalEditMode)
                Raise(SlotParamChanged);
        }

        public void OnPinLayoutChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_pins.Reinitialize();
                Raise(PinLayoutChanged);
                SetCommitParams();
            }
        }

        private void OnAvailablePinCountChanged()
        {
            Raise(AvailablePinCountChanged);
        }

        public void OnCsdTuningModeChanged()
        {
            if (m_settings.GlobalEditMode)
                Raise(CsdTuningModeChanged);
        }

        public void OnMultiFreqScanEnableChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                UpdateIdacs();
                Raise(MultiFreqScanEnableChanged);
            }
        }

        /// <summary>
        /// The modulator clock asked for is set first and the one the divider gives is read back;
        /// the sense clock is derived from that actual modulator clock.
        /// </summary>
        public void OnCsdClockConfigChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_toolQuery.SetCsdClockParams(m_settings.CsdModClockFreq, m_settings.CsdSenseClockSource);
                m_clockQuery.UpdateActualCsdModClockFreq();
                m_toolQuery.SetCsdClockParams(m_clockQuery.ActualCsdModClockFreq, m_settings.CsdSenseClockSource);
                m_clockQuery.UpdateActualCsdSenseClockFreq();
                m_clockQuery.UpdateSuggestedSenseClockFreqs();
                Raise(CsdClockConfigChanged);
            }
        }

        public void OnCsdCommonSenseClockChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_clockQuery.UpdateActualCsdSenseClockFreq();
                Raise(CsdCommonSenseClockChanged);
            }
        }

        public void OnIdacAutoCalibrateEnableChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                UpdateIdacs();
                Raise(IdacAutoCalibrateEnableChanged);
            }
        }

        public void OnCsdIdacCompEnableChanged()
        {
            if (m_settings.GlobalEditMode)
                Raise(CsdIdacCompEnableChanged);
        }

        public void OnCsdShieldPinCountChanged()
        {
            if (m_settings.GlobalEditMode)
                Raise(CsdShieldPinCountChanged);
        }

        /// <summary>The CSX clocks, in the order of the CSD ones.</summary>
        public void OnCsxClockConfigChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_toolQuery.SetCsxClockParams(m_settings.CsxModClockFreq, m_settings.CsxTxClockSource);
                m_clockQuery.UpdateActualCsxModClockFreq();
                m_toolQuery.SetCsxClockParams(m_clockQuery.ActualCsxModClockFreq, m_settings.CsxTxClockSource);
                m_clockQuery.UpdateActualCsxTxClockFreq();
                m_clockQuery.UpdateSuggestedTxClockFreqs();
                Raise(CsxClockConfigChanged);
            }
        }

        public void OnCsxCommonTxClockChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_clockQuery.UpdateActualCsxTxClockFreq();
                Raise(CsxCommonTxClockChanged);
            }
        }

        public void OnClockUpdated()
        {
            m_clockQuery.UpdateClockParams();
            Raise(ClockUpdated);
        }

        #endregion

        #region Configuration and register map files

        /// <summary>Saves the configuration as XML; with no file name the user picks one.</summary>
        public CyCustErr SaveConfigToXml(string fileName)
        {
            if (fileName == null)
            {
                fileName = string.Format("{0}_Configuration", m_settings.InstanceName);
                CyCustErr err = CyFileUtils.TrySaveFileDialog("XML files (*.xml)|*.xml|All files (*.*)|*.*", ref fileName);
                if (err.IsNotOk)
                    return err;
            }
            string xml = CySerializer.Serialize(this);
            if (string.IsNullOrEmpty(xml))
                return new CyCustErr("Cannot serialize component configuration to XML format");
            return CyFileUtils.WriteToFile(fileName, xml);
        }

        /// <summary>
        /// Loads a saved configuration: its settings are written to the instance, its widgets
        /// replace the current ones. With no file name the user picks one.
        /// </summary>
        public CyCustErr LoadConfigFromXml(string fileName)
        {
            CyCustErr err;
            if (fileName == null)
            {
                err = CyFileUtils.TryOpenFileDialog("XML files (*.xml)|*.xml|All files (*.*)|*.*", out fileName);
                if (err.IsNotOk)
                    return err;
            }
            string xml;
            err = CyFileUtils.ReadFromFile(fileName, out xml);
            if (err.IsNotOk)
                return err;

            CyParameters loaded = CySerializer.Deserialize<CyParameters>(xml, true);
            if (loaded == null || loaded.Settings == null || loaded.Widgets == null)
                return new CyCustErr(ResourceGen.DeserializationFailed);

            loaded.Settings.Inst = m_inst;
            loaded.Settings.GlobalEditMode = true;
            err = loaded.Settings.SetImportedDataToSymbol();
            if (err.IsNotOk)
                CyUtils.ShowErrorMessage(ResourceGen.ConfigImportFailedItems, err.Message);

            m_widgets = loaded.Widgets;
            UpdateWidgetData();
            m_clockQuery.UpdateClockParams();
            SetCommitParams();
            OnParamsImported();
            OnUpdateUI();
            return err;
        }

        /// <summary>Saves the register map as XML; with no file name the user picks one.</summary>
        public CyCustErr SaveRegMapToXml(string fileName)
        {
            return SaveRegMap("XML", fileName, delegate(string file)
            {
                string xml = CyRegXmlMap.SaveToXml(this);
                return string.IsNullOrEmpty(xml) ? new CyCustErr("Cannot save register map to XML format")
                    : CyFileUtils.WriteToFile(file, xml);
            });
        }

        public CyCustErr SaveRegMapToPdf(string fileName)
        {
            return SaveRegMap("PDF", fileName, delegate(string file) { return new CyRegPdfMap(this).SaveToPdf(file); });
        }

        public CyCustErr SaveRegMapToRtf(string fileName)
        {
            return SaveRegMap("RTF", fileName, delegate(string file) { return new CyRegPdfMap(this).SaveToRtf(file); });
        }

        /// <summary>
        /// Writes one register map file. Asked for a file, the user is told how the export went.
        /// </summary>
        private CyCustErr SaveRegMap(string format, string fileName, Func<string, CyCustErr> save)
        {
            bool interactive = fileName == null;
            if (interactive)
            {
                fileName = string.Format("{0}_RegisterMap", m_settings.InstanceName);
                CyCustErr dialogErr = CyFileUtils.TrySaveFileDialog(
                    string.Format("{0} files (*.{1})|*.{1}|All files (*.*)|*.*", format, format.ToLowerInvariant()), ref fileName);
                if (dialogErr.IsNotOk)
                    return dialogErr;
            }
            CyCustErr err = save(fileName);
            if (interactive)
            {
                if (err.IsOk)
                    MessageBox.Show(string.Format("{0} register map was saved as {1}", format, fileName),
                        GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    CyUtils.ShowErrorMessage(err.Message);
            }
            return err;
        }

        #endregion

        #region Queries and checks

        public CyESymbolType GetSymbolType()
        {
            return CyCsUtils.GetSymbolType(m_settings.IsCapSenseSupported, m_settings.IsAdcSupported);
        }

        public bool IsFeatureSupported(CyEFeature feature)
        {
            return CyFeatureSet.IsFeatureSupported(feature);
        }

        /// <summary>Both CSD blocks are used when the device has two and 2x mode is on for widgets in use.</summary>
        public bool IsDualBlock()
        {
            return m_toolQuery.BlockCount >= 2 &&
                ((m_settings.HasCsdWidgets && m_settings.Csd2xEnable) || (m_settings.HasCsxWidgets && m_settings.Csx2xEnable));
        }

        /// <summary>The pins the blocks in use offer; false while a count is not known.</summary>
        public bool GetTotalAvailablePinsCount(out int totalCount)
        {
            totalCount = m_toolQuery.GetAvailablePinsCount(CyECsdBlock.CSD0);
            if (totalCount < 0)
                return false;
            if (IsDualBlock())
            {
                int csd1 = m_toolQuery.GetAvailablePinsCount(CyECsdBlock.CSD1);
                if (csd1 < 0)
                    return false;
                totalCount += csd1;
            }
            return true;
        }

        /// <summary>A shield takes one pin at least and at most the block's pins (no limit while unknown).</summary>
        public CyRange GetShieldCountRange(CyECsdBlock block)
        {
            int max = m_toolQuery.GetAvailablePinsCount(block);
            return new CyRange(1, 1, max < 1 ? int.MaxValue : max);
        }

        public bool IsCsxMaxFingersSupported()
        {
            return m_widgets.HasCsxTouchpads;
        }

        /// <summary>The CSD v1 block sinks current; the v2 block only where the feature is supported.</summary>
        public bool CheckIdacSinkingSupported()
        {
            return !m_toolQuery.IsCsdV2 || IsFeatureSupported(CyEFeature.IdacSinkingCSDv2);
        }

        public CyCustErr CheckValidIdacSensingConfig()
        {
            if (m_settings.CsdIdacConfig == CyEIdacConfig.IdacSinking && !CheckIdacSinkingSupported())
                return new CyCustErr(ResourceGen.IdacSinkingError);
            return CyCustErr.Ok;
        }

        /// <summary>Inactive sensors connect to a shield only where a shield is on.</summary>
        public CyCustErr CheckValidCsdInactiveSensorConnection()
        {
            if (m_settings.CsdInactiveSensorConnection == CyESensorConnection.Shield &&
                !(m_settings.Csd0ShieldEnable || (m_settings.Csd2xEnable && m_settings.Csd1ShieldEnable)))
                return new CyCustErr(ResourceGen.CsdShieldConnectionUnavailable);
            return CyCustErr.Ok;
        }

        public IEnumerable<CyDRCInfo_v1> GetDRCs()
        {
            if (m_settings.IsCapSenseSupported && m_toolQuery.BlockCount < 1)
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                    "CapSense is not supported by the selected device.");

            if (m_settings.IsAdcSupported && m_settings.AdcEnable && !m_toolQuery.IsCsdV2)
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, ResourceGen.AdcNotSupported);

            if (m_toolQuery.BlockCount < 2)
            {
                if (m_settings.HasCsdWidgets && m_settings.Csd2xEnable)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsdSettings, ResourceGen.Csd2xUnsupported));
                if (m_settings.HasCsxWidgets && m_settings.Csx2xEnable)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsxSettings, ResourceGen.Csx2xUnsupported));
            }

            if (m_settings.MultiFreqScanEnable)
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Info, ResourceGen.MultiFreqScanInfo);

            if (m_settings.HasCsdWidgets)
            {
                // The shield tank capacitor pin is the one CSX uses on the v2 block.
                if (m_settings.HasCsxWidgets && m_toolQuery.IsCsdV2 &&
                    (m_settings.GetCsdShieldTankEnable(CyECsdBlock.CSD0) ||
                     (m_settings.Csd2xEnable && m_settings.GetCsdShieldTankEnable(CyECsdBlock.CSD1))))
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsdSettings, ResourceGen.ShieldTankCsxError));

                CyCustErr err = CheckValidIdacSensingConfig();
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsdSettings, err.Message));
                err = CheckValidCsdInactiveSensorConnection();
                if (err.IsNotOk)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", ResourceGen.CsdSettings, err.Message));
            }

            if (m_settings.HasCsxWidgets && !m_toolQuery.IsCsxSupported)
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, ResourceGen.CsxUnsupported);

            if (IsDualBlock())
            {
                foreach (CyDRCInfo_v1 info in m_scanSlots.GetDRCs())
                    yield return info;
            }

            // Clock checks need the high-frequency clock of the design.
            if (m_clockQuery.IsHfClkKnown)
            {
                foreach (CyDRCInfo_v1 info in m_clockQuery.GetClockDRCs())
                    yield return info;
            }
        }

        /// <summary>The component's datasheet, beside its symbol.</summary>
        public string GetDatasheetPath()
        {
            return Path.Combine(m_toolQuery.GetComponentDirectory() ?? string.Empty, GetComponentName() + ".pdf");
        }

        /// <summary>The component's name, that of its namespace, e.g. CapSense_P4_v3_0.</summary>
        public static string GetComponentName()
        {
            return typeof(CyParameters).Namespace;
        }

        /// <summary>The version part of the name, e.g. "3_0".</summary>
        public static string GetComponentVersion()
        {
            string name = GetComponentName();
            return name.Substring(name.LastIndexOf("_v", StringComparison.Ordinal) + 2);
        }

        #endregion

        public void ExecutePostDeserialization()
        {
            if (m_widgets != null)
                m_widgets.ExecutePostDeserialization();
        }
    }
}
