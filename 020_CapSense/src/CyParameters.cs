/*
 * Holds a capacitive and inductive sensing component's configuration: the settings object and the
 * widget collection, plus the electrode, sensor, pin and scan-slot data derived from them. Edits
 * come in through the On*Changed methods, which act only while Settings.GlobalEditMode is true;
 * they rebuild derived data, raise the matching event for the UI and, where needed, call
 * SetCommitParams to write the widget XML and derived flags back to the instance. UpdateWidgetData
 * is the central rebuild and runs in a fixed order, because pins are built from the electrode list
 * made just before them. XML import and export, register-map export, resource and datasheet
 * lookup, and design-rule checks (GetDRCs) all read the same shared state. A tool query must be
 * assigned before any clock, pin or DRC method runs, because those methods read it without
 * checking for null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CapSense_P4_v6_0;
using CapSense.RegisterMap;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    /// <summary>
    /// Only Settings and Widgets lack XmlIgnore and have public setters, so they are the only
    /// members written to the XML element named by XmlType.
    /// </summary>
    [Serializable]
    [XmlType("CapSense_P4")]
    public class CyParameters : ICyPostDeserialization
    {
        #region Variables

        /// <summary>
        /// Instance parameters to commit to. Null on an object built by the parameterless
        /// constructor, so SetCommitParams checks before committing.
        /// </summary>
        protected readonly ICyInstParameters m_inst;
        readonly private bool m_isTuner;

        /// <summary>
        /// Replaced as a whole by LoadFromObject, so do not keep a reference to the old settings
        /// after an import.
        /// </summary>
        private CySettings m_settings;
        private CyWidgetData m_widgets;
        /// <summary>
        /// Flat list of every widget's electrodes, rebuilt by UpdateElectrodes. It stays null until
        /// UpdateWidgetData first runs, and so does m_sensors.
        /// </summary>
        private List<CyElectrode> m_electrodes;
        private List<CySensor> m_sensors;
        /// <summary>
        /// Built from the settings in the constructor, or lazily in UpdatePins when this object
        /// came from the deserializer.
        /// </summary>
        private CyPinData m_pins;
        private CyScanSlotData m_scanSlots;

        /// <summary>
        /// Set only through the ToolQuery setter, which also queries pin counts. It stays null
        /// after the parameterless constructor.
        /// </summary>
        private CyToolQuery m_toolQuery;
        /// <summary>
        /// Readonly and assigned only in the protected constructor, so an object made by the
        /// deserializer has no clock query. That is why LoadFromObject copies the data into the
        /// live object instead of using the deserialized one.
        /// </summary>
        private readonly CyClockQuery m_clockQuery;
        private bool m_syncRead;
        private bool m_syncScan;

        /// <summary>
        /// Created inline so it exists whichever constructor ran. LoadResourceDb fills it and
        /// CreateWidget hands it to new widgets.
        /// </summary>
        private readonly CyResources m_resourceDb = new CyResources();

        #region Target selection

        /// <summary>
        /// The three target selections are read once in the parameterless constructor, which every
        /// other constructor chains to. IsFeatureSupported picks one of them.
        /// </summary>
        readonly private CyETargetP4 m_currentTargetP4;
        readonly private CyETargetP6 m_currentTargetP6;
        readonly private CyETargetSel m_currentTargetSel;

        #endregion // Target selection

        #endregion // Variables

        #region Events

        #region UpdateUI

        /// <summary>
        /// Raised by OnUpdateUI while GlobalEditMode is off, so handlers can push values into
        /// controls without starting commits. All event fields carry XmlIgnore so the serializer
        /// skips them.
        /// </summary>
        [XmlIgnore]
        public EventHandler UpdateUI;

        #endregion // UpdateUI

        #region ParamsImported

        /// <summary>
        /// Raised after widget data has been rebuilt from XML, both by GetWidgetDataXml and after a
        /// successful configuration import.
        /// </summary>
        [XmlIgnore]
        public EventHandler ParamsImported;

        #endregion // ParamsImported

        #region HelpLoaded

        /// <summary>
        /// The only event with its own argument type. Its arguments carry the loaded resource
        /// database to handlers.
        /// </summary>
        [XmlIgnore]
        public EventHandler<CyResourceEventArgs> HelpLoaded;

        #endregion // HelpLoaded

        #region WidgetLayoutChanged

        /// <summary>
        /// Raised by OnWidgetLayoutChanged after derived data is rebuilt and before the commit.
        /// </summary>
        [XmlIgnore]
        public EventHandler WidgetLayoutChanged;

        #endregion // WidgetLayoutChanged

        #region WidgetClockParamChanged

        [XmlIgnore]
        public EventHandler WidgetClockParamChanged;

        #endregion // WidgetClockParamChanged

        #region SlotLayoutChanged

        /// <summary>
        /// Raised after scan slots are rebuilt and pins reinitialized, so handlers see the new slot
        /// layout.
        /// </summary>
        [XmlIgnore]
        public EventHandler SlotLayoutChanged;

        #endregion // SlotLayoutChanged

        #region SlotParamChanged

        [XmlIgnore]
        public EventHandler SlotParamChanged;

        #endregion // SlotParamChanged

        #region PinLayoutChanged

        [XmlIgnore]
        public EventHandler PinLayoutChanged;

        #endregion // PinLayoutChanged

        #region AvailablePinCountChanged

        /// <summary>
        /// Raised from OnCustomizerLoad after pin counts are queried, and from any caller of
        /// OnAvailablePinCountChanged while editing.
        /// </summary>
        [XmlIgnore]
        public EventHandler AvailablePinCountChanged;

        #endregion // AvailablePinCountChanged

        #region CsdTuningModeChanged

        [XmlIgnore]
        public EventHandler CsdTuningModeChanged;

        #endregion // CsdTuningModeChanged

        #region MultiFreqScanEnableChanged

        [XmlIgnore]
        public EventHandler MultiFreqScanEnableChanged;

        #endregion // MultiFreqScanEnableChanged

        #region ClockConfigChanged

        [XmlIgnore]
        public EventHandler ClockConfigChanged;

        #endregion // ClockConfigChanged

        #region CsdClockConfigChanged

        /// <summary>
        /// Raised only after the actual CSD modulator and sense clock frequencies and the suggested
        /// sense clocks have been recomputed.
        /// </summary>
        [XmlIgnore]
        public EventHandler CsdClockConfigChanged;

        #endregion // CsdClockConfigChanged

        #region CsdCommonSenseClockChanged

        [XmlIgnore]
        public EventHandler CsdCommonSenseClockChanged;

        #endregion // CsdCommonSenseClockChanged

        #region IdacAutoCalibrateEnableChanged

        [XmlIgnore]
        public EventHandler IdacAutoCalibrateEnableChanged;

        #endregion // IdacAutoCalibrateEnableChanged

        #region CsdIdacCompEnableChanged

        [XmlIgnore]
        public EventHandler CsdIdacCompEnableChanged;

        #endregion // CsdIdacCompEnableChanged

        #region CsdShieldPinCountChanged

        [XmlIgnore]
        public EventHandler CsdShieldPinCountChanged;

        #endregion // CsdShieldPinCountChanged

        #region CsxClockConfigChanged

        [XmlIgnore]
        public EventHandler CsxClockConfigChanged;

        #endregion // CsxClockConfigChanged

        #region CsxCommonTxClockChanged

        [XmlIgnore]
        public EventHandler CsxCommonTxClockChanged;

        #endregion // CsxCommonTxClockChanged

        #region IsxClockConfigChanged

        [XmlIgnore]
        public EventHandler IsxClockConfigChanged;

        #endregion // IsxClockConfigChanged

        #region IsxCommonTxClockChanged

        [XmlIgnore]
        public EventHandler IsxCommonTxClockChanged;

        #endregion // IsxCommonTxClockChanged

        #region CsxMaxFingersChanged

        [XmlIgnore]
        public EventHandler CsxMaxFingersChanged;

        #endregion // CsxMaxFingersChanged

        #region CentroidTypeChanged

        [XmlIgnore]
        public EventHandler CentroidTypeChanged;

        #endregion // CentroidTypeChanged

        #region TwoFingerDetectionChanged

        [XmlIgnore]
        public EventHandler TwoFingerDetectionChanged;

        #endregion // TwoFingerDetectionChanged

        #region ClockUpdated

        /// <summary>
        /// Raised by OnClockUpdated whatever the edit mode, after the clock query has refreshed its
        /// parameters.
        /// </summary>
        [XmlIgnore]
        public EventHandler ClockUpdated;

        #endregion // ClockUpdated

        #region DesignUpdated

        /// <summary>
        /// Raised each time a tool query is assigned, after pin counts have been queried.
        /// </summary>
        [XmlIgnore]
        public EventHandler DesignUpdated;

        #endregion // DesignUpdated

        #endregion // Events

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. This one sets only the target
        /// fields, so settings, widgets, pins, scan slots and queries stay null.
        /// </summary>
        public CyParameters()
        {
            m_currentTargetP4 = CyFeatureSet.GetCurrentTargetP4();
            m_currentTargetP6 = CyFeatureSet.GetCurrentTargetP6();
            m_currentTargetSel = CyFeatureSet.GetCurrentTargetSel();
        }

        /// <summary>
        /// Settings are created first because the pin data is built from them. Scan slots and the
        /// clock query get this object and read the rest through it.
        /// </summary>
        protected CyParameters(bool isTuner, ICyInstParameters inst)
            : this()
        {
            m_isTuner = isTuner;
            m_inst = inst;
            m_settings = new CySettings(m_inst);
            m_widgets = new CyWidgetData();
            m_pins = new CyPinData(m_settings);
            m_scanSlots = new CyScanSlotData(this);
            m_clockQuery = new CyClockQuery(this);
        }

        /// <summary>
        /// Wraps the instance and terminal queries in a CyCustomizerToolQuery and passes it to the
        /// constructor that takes a tool query.
        /// </summary>
        public CyParameters(bool isTuner, CyInstParameters inst, ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
            : this(isTuner, inst, new CyCustomizerToolQuery(instQuery, termQuery))
        {
        }

        public CyParameters(bool isTuner, ICyInstParameters inst, CyToolQuery toolQuery)
            : this(isTuner, inst)
        {
            // Assigning through the property, not the field, queries pin counts and raises
            // DesignUpdated during construction.
            ToolQuery = toolQuery;
        }

        #region Fields

        #region Public

        [XmlIgnore]
        public ICyInstParameters Inst
        {
            get { return m_inst; }
        }

        [XmlIgnore]
        public bool IsTuner
        {
            get { return m_isTuner; }
        }

        /// <summary>
        /// Public setter for the serializer. Swapping settings outside LoadFromObject leaves the
        /// pin data and m_settings.Inst attached to the previous settings.
        /// </summary>
        [XmlElement("Settings")]
        public CySettings Settings
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings; }
            set { m_settings = value; }
        }

        /// <summary>
        /// Serialized as a Widgets element with one Widget child per entry, which needs
        /// CyWidgetData to be an enumerable collection.
        /// </summary>
        [XmlArray("Widgets")]
        [XmlArrayItem("Widget")]
        public CyWidgetData Widgets
        {
            [ExcludeFromCodeCoverage]
            get { return m_widgets; }
            set { m_widgets = value; }
        }

        /// <summary>
        /// Null until UpdateWidgetData has run once. After that it is the same list object, cleared
        /// and refilled on each rebuild.
        /// </summary>
        [XmlIgnore]
        public List<CySensor> Sensors
        {
            [ExcludeFromCodeCoverage]
            get { return m_sensors; }
        }

        [XmlIgnore]
        public List<CyElectrode> Electrodes
        {
            [ExcludeFromCodeCoverage]
            get { return m_electrodes; }
        }

        [XmlIgnore]
        public CyPinData Pins
        {
            [ExcludeFromCodeCoverage]
            get { return m_pins; }
        }

        [XmlIgnore]
        public CyScanSlotData ScanSlots
        {
            [ExcludeFromCodeCoverage]
            get { return m_scanSlots; }
        }

        [XmlIgnore]
        public CyToolQuery ToolQuery
        {
            [ExcludeFromCodeCoverage]
            get { return m_toolQuery; }
            // Private, so a tool query is replaced only through the constructors or UpdateDesign.
            // A null value would throw when pin counts are queried.
            private set
            {
                m_toolQuery = value;

                // This call must be here
                m_toolQuery.QueryPinCounts();

                OnDesignUpdated();
            }
        }

        [XmlIgnore]
        public CyClockQuery ClockQuery
        {
            [ExcludeFromCodeCoverage]
            get { return m_clockQuery; }
        }

        [XmlIgnore]
        public CyResources ResourceDb
        {
            [ExcludeFromCodeCoverage]
            get { return m_resourceDb; }
        }

        /// <summary>
        /// True only when there are no widgets, at least one ADC channel is configured, and the
        /// symbol type is anything other than CapSense.
        /// </summary>
        [XmlIgnore]
        public bool IsAdcStandalone
        {
            [ExcludeFromCodeCoverage]
            get { return (m_widgets.Count == 0) && (m_settings.AdcTotalChannels > 0) && GetSymbolType() != CyESymbolType.CapSense; }
        }

        [XmlIgnore]
        public bool HasGestures
        {
            // Needs both the global gesture switch and at least one widget with gestures enabled.
            // An empty widget collection gives false.
            get { return m_settings.GestureEnable && m_widgets.Any(w => w.Gestures.Enabled); }
        }

        [XmlIgnore]
        public bool HasBallisticMultiplier
        {
            // A widget counts only if its properties both offer a ballistic multiplier and have it
            // turned on.
            get { return m_widgets.Any(w => (w.Properties.HasBallisticMultiplier && w.Properties.BallisticMultiplier)); }
        }

        /// <summary>
        /// Each IsSelfTest* property ANDs the master SelfTestEnable with its own test flag, so
        /// turning off the master flag disables every test.
        /// </summary>
        [XmlIgnore]
        public bool IsSelfTestGlobalCrcEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestGlobalCrcEnable; }
        }

        [XmlIgnore]
        public bool IsSelfTestWidgetCrcEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestWidgetCrcEnable; }
        }

        [XmlIgnore]
        public bool IsSelfTestBaselineDuplicationEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestBaselineDuplicationEnable; }
        }

        [XmlIgnore]
        public bool IsSelfTestBaselineRawCountRangeEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestBaselineRawCountRangeEnable; }
        }

        [XmlIgnore]
        public bool IsSelfTestSnsShortEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestSnsShortEnable; }
        }

        [XmlIgnore]
        public bool IsSelfTestSns2SnsEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestSns2SnsEnable; }
        }

        [XmlIgnore]
        public bool IsSelfTestSnsCapEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestSnsCapEnable; }
        }

        /// <summary>
        /// Needs self test, the shield-capacitance test, CSD widgets and a CSD0 shield, plus either
        /// at least one shield pin or inactive sensors connected to shield. Example: zero shield
        /// pins with inactive sensors on Shield still gives true.
        /// </summary>
        [XmlIgnore]
        public bool IsSelfTestShCapEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestShCapEnable && m_settings.HasCsdWidgets && m_settings.Csd0ShieldEnable && (m_settings.Csd0TotalShieldCount > 0 || m_settings.CsdInactiveSensorConnection == CyESensorConnection.Shield); }
        }

        /// <summary>
        /// Always returns false, whatever the settings.
        /// </summary>
        [XmlIgnore]
        public bool IsSelfTestIntCapEnabled
        {
            get { return false; }
        }

        [XmlIgnore]
        public bool IsSelfTestExtCapEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestExtCapEnable; }
        }

        [XmlIgnore]
        public bool IsSelfTestVddaEnabled
        {
            [ExcludeFromCodeCoverage]
            get { return m_settings.SelfTestEnable && m_settings.SelfTestVddaEnable; }
        }

        /// <summary>
        /// SyncRead and SyncScan are plain flags. No method here reads or changes them.
        /// </summary>
        [XmlIgnore]
        public bool SyncRead
        {
            [ExcludeFromCodeCoverage]
            get { return m_syncRead; }
            set { m_syncRead = value; }
        }

        [XmlIgnore]
        public bool SyncScan
        {
            [ExcludeFromCodeCoverage]
            get { return m_syncScan; }
            set { m_syncScan = value; }
        }

        /// <summary>
        /// Computed from the current settings and widgets on every read rather than stored, so it
        /// always reflects the latest edits.
        /// </summary>
        [XmlIgnore]
        public ushort ConfigId
        {
            [ExcludeFromCodeCoverage]
            get { return CyParamConfigId.GetConfigID(m_settings, m_widgets); }
        }

        #endregion // Public

        #endregion // Fields

        #region Methods

        #region Events

        #region Invoke

        /// <summary>
        /// Sends this object as sender with EventArgs.Empty. The null check covers an event with no
        /// subscribers.
        /// </summary>
        protected void ExecuteEvent(EventHandler eventH)
        {
            if ((eventH != null) && (eventH.GetInvocationList().Length > 0))
            {
                eventH(this, EventArgs.Empty);
            }
        }

        #endregion // Invoke

        #region UpdateUI

        /// <summary>
        /// Every On*Changed method and SetCommitParams check GlobalEditMode, so while it is false,
        /// values that UI handlers write back trigger no rebuilds or commits. Afterwards the flag
        /// is set to true, not restored to its earlier value.
        /// </summary>
        public void OnUpdateUI()
        {
            // To prevent the values commitment
            m_settings.GlobalEditMode = false;

            ExecuteEvent(UpdateUI);
            
            // To prevent the values commitment
            m_settings.GlobalEditMode = true;
        }

        #endregion // UpdateUI

        #region ParamsImported

        /// <summary>
        /// Private, so only the import paths in this class raise ParamsImported.
        /// </summary>
        private void OnParamsImported()
        {
            ExecuteEvent(ParamsImported);
        }

        #endregion // ParamsImported

        #region HelpLoaded

        /// <summary>
        /// Checked directly because ExecuteEvent only handles plain EventHandler fields with empty
        /// arguments.
        /// </summary>
        private void OnHelpLoaded(CyResourceEventArgs e)
        {
            if (HelpLoaded != null)
            {
                HelpLoaded(this, e);
            }
        }

        #endregion // HelpLoaded

        #region WidgetLayoutChanged

        /// <summary>
        /// Derived data is rebuilt first so handlers see the new widget layout. The commit comes
        /// last and also runs SetSchematicParams on the rebuilt flags.
        /// </summary>
        public void OnWidgetLayoutChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                UpdateWidgetData();

                ExecuteEvent(WidgetLayoutChanged);

                SetCommitParams();
            }
        }

        #endregion // WidgetLayoutChanged

        #region WidgetClockParamChanged

        public void OnWidgetClockParamChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(WidgetClockParamChanged);
            }
        }

        #endregion // WidgetClockParamChanged

        #region SlotLayoutChanged

        /// <summary>
        /// Scan slots are rebuilt before pins are reinitialized and the event is raised. Then the
        /// change is committed like a widget layout change.
        /// </summary>
        public void OnSlotLayoutChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                UpdateScanSlots();

                m_pins.Reinitialize();

                ExecuteEvent(SlotLayoutChanged);

                SetCommitParams();
            }
        }

        #endregion // SlotLayoutChanged

        #region SlotParamChanged

        public void OnSlotParamChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(SlotParamChanged);
            }
        }

        #endregion // SlotParamChanged

        #region PinLayoutChanged

        /// <summary>
        /// Reinitializes pins and notifies handlers but does not commit, unlike the two layout
        /// methods above.
        /// </summary>
        public void OnPinLayoutChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_pins.Reinitialize();

                ExecuteEvent(PinLayoutChanged);
            }
        }

        #endregion // PinLayoutChanged

        #region AvailablePinCountChanged

        public void OnAvailablePinCountChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(AvailablePinCountChanged);
            }
        }

        #endregion // AvailablePinCountChanged

        #region CsdTuningModeChanged

        public void OnCsdTuningModeChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(CsdTuningModeChanged);
            }
        }

        #endregion // CsdTuningModeChanged

        #region MultiFreqScanEnableChanged

        /// <summary>
        /// Enabling or disabling multi-frequency scan changes IDAC values, so widget and electrode
        /// IDACs are recomputed before handlers run.
        /// </summary>
        public void OnMultiFreqScanEnableChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                UpdateIdacs();

                ExecuteEvent(MultiFreqScanEnableChanged);
            }
        }

        #endregion // MultiFreqScanEnableChanged

        #region ClockConfigChanged

        public void OnClockConfigChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(ClockConfigChanged);
            }
        }

        #endregion // ClockConfigChanged

        #region CsdClockConfigChanged

        /// <summary>
        /// Runs in two passes. Example: a requested modulator frequency is first handed to the tool
        /// query so the achievable modulator frequency can be worked out. That actual value is then
        /// passed back in so the sense clock is derived from what the modulator can really reach.
        /// Swapping the passes would base the sense clock on the requested value.
        /// </summary>
        public void OnCsdClockConfigChanged()
        {
            // For update tuner range only
            if (m_settings.GlobalEditMode)
            {
                // Fill constraints for CSD GetActualCsdSenseClockFreq API
                m_toolQuery.SetCsdClockParams(m_settings.CsdModClockFreq, m_settings.CsdSenseClockSource);
                // Must run between the two SetCsdClockParams calls, because the second call reads
                // ActualCsdModClockFreq, which this refreshes.
                m_clockQuery.UpdateActualCsdModClockFreq();

                m_toolQuery.SetCsdClockParams(m_clockQuery.ActualCsdModClockFreq, m_settings.CsdSenseClockSource);
                m_clockQuery.UpdateActualCsdSenseClockFreq();
                m_clockQuery.UpdateSuggestedSenseClockFreqs();

                ExecuteEvent(CsdClockConfigChanged);
            }
        }

        #endregion // CsdClockConfigChanged

        #region CsdCommonSenseClockChanged

        /// <summary>
        /// Recomputes only the actual sense frequency. The modulator frequency and the suggested
        /// list are left as they were.
        /// </summary>
        public void OnCsdCommonSenseClockChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_clockQuery.UpdateActualCsdSenseClockFreq();

                ExecuteEvent(CsdCommonSenseClockChanged);
            }
        }

        #endregion // CsdCommonSenseClockChanged

        #region IdacAutoCalibrateEnableChanged

        /// <summary>
        /// Auto-calibration changes how IDAC values are set, so every widget and electrode
        /// recomputes them before handlers are told.
        /// </summary>
        public void OnIdacAutoCalibrateEnableChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                UpdateIdacs();

                ExecuteEvent(IdacAutoCalibrateEnableChanged);
            }
        }

        #endregion // IdacAutoCalibrateEnableChanged

        #region CsdIdacCompEnableChanged

        public void OnCsdIdacCompEnableChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(CsdIdacCompEnableChanged);
            }
        }

        #endregion // CsdIdacCompEnableChanged

        #region CsdShieldPinCountChanged

        public void OnCsdShieldPinCountChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(CsdShieldPinCountChanged);
            }
        }

        #endregion // CsdShieldPinCountChanged

        #region CsxClockConfigChanged

        /// <summary>
        /// Mirrors the CSD path. The achievable CSX modulator frequency is computed first and then
        /// used as the base for the actual Tx clock and the suggested Tx frequencies.
        /// </summary>
        public void OnCsxClockConfigChanged()
        {
            // For update tuner range only
            if (m_settings.GlobalEditMode)
            {
                // Fill constraints for CSX GetActualCsxTxClockFreq API
                m_toolQuery.SetCsxClockParams(m_settings.CsxModClockFreq, m_settings.CsxTxClockSource);
                m_clockQuery.UpdateActualCsxModClockFreq();

                m_toolQuery.SetCsxClockParams(m_clockQuery.ActualCsxModClockFreq, m_settings.CsxTxClockSource);
                m_clockQuery.UpdateActualCsxTxClockFreq();
                m_clockQuery.UpdateSuggestedCsxTxClockFreqs();

                ExecuteEvent(CsxClockConfigChanged);
            }
        }

        #endregion // CsxClockConfigChanged

        #region CsxCommonTxClockChanged

        public void OnCsxCommonTxClockChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                m_clockQuery.UpdateActualCsxTxClockFreq();

                ExecuteEvent(CsxCommonTxClockChanged);
            }
        }

        #endregion // CsxCommonTxClockChanged

        #region IsxClockConfigChanged

        /// <summary>
        /// Has only one pass. It refreshes the actual ISX modulator frequency and the suggested Tx
        /// clocks but, unlike CSX, does not compute an actual Tx frequency.
        /// </summary>
        public void OnIsxClockConfigChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                // Fill constrains for ISX GetActualCyModClockFreq API
                m_toolQuery.SetIsxClockParams(m_settings.IsxModClockFreq);

                m_clockQuery.UpdateActualIsxModClockFreq();
                m_clockQuery.UpdateSuggestedIsxTxClockFreqs();

                ExecuteEvent(IsxClockConfigChanged);
            }
        }

        #endregion // IsxClockConfigChanged

        #region CsxMaxFingersChanged

        public void OnCsxMaxFingersChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(CsxMaxFingersChanged);
            }
        }

        #endregion // CsxMaxFingersChanged

        #region CentroidTypeChanged

        public void OnCentroidTypeChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(CentroidTypeChanged);
            }
        }

        #endregion // CentroidTypeChanged

        #region TwoFingerDetectionChanged

        public void OnTwoFingerDetectionChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(TwoFingerDetectionChanged);
            }
        }

        #endregion // TwoFingerDetectionChanged

        #region ClockUpdated

        /// <summary>
        /// Not gated by GlobalEditMode, so it refreshes clock parameters even while the UI is being
        /// filled.
        /// </summary>
        public void OnClockUpdated()
        {
            m_clockQuery.UpdateClockParams();

            ExecuteEvent(ClockUpdated);
        }

        #endregion // ClockUpdated

        #region DesignUpdated

        public void OnDesignUpdated()
        {
            ExecuteEvent(DesignUpdated);
        }

        #endregion // DesignUpdated

        #endregion // Events

        #region UpdateDesign

        /// <summary>
        /// Both overloads go through the ToolQuery setter, so pin counts are queried again and
        /// DesignUpdated is raised.
        /// </summary>
        public void UpdateDesign(CyToolQuery toolQuery)
        {
            ToolQuery = toolQuery;
        }

        public void UpdateDesign(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
        {
            ToolQuery = new CyCustomizerToolQuery(instQuery, termQuery);
        }

        #endregion // UpdateDesign

        #region Settings

        /// <summary>
        /// Reads in the opposite direction to its name. It deserializes the widget XML kept in the
        /// settings string, replaces the widget collection, rebuilds all derived data and raises
        /// ParamsImported.
        /// </summary>
        public void GetWidgetDataXml()
        {
            string data = m_settings.WidgetData;
            m_widgets = CySerializer.Deserialize<CyWidgetData>(data, true);
            UpdateWidgetData();

            OnParamsImported();
        }

        /// <summary>
        /// Writes the widgets into the settings string with newlines changed to spaces, so the
        /// stored value is a single line. An empty collection stores an empty string, not an empty
        /// XML document.
        /// </summary>
        public void SetWidgetDataXml()
        {
            if (m_widgets.Count > 0)
            {
                string data = CySerializer.Serialize<CyWidgetData>(m_widgets);
                data = data.Replace(Environment.NewLine, " ");
                m_settings.WidgetData = data;
            }
            else
            {
                m_settings.WidgetData = string.Empty;
            }
        }

        /// <summary>
        /// Works out which sensing blocks the schematic needs. Example: with zero widgets,
        /// AdcEnable false, CSD supported and Csd2xEnable false, csdAdcStandalone is true, so
        /// CsdEnable is true. With Csd2xEnable true, CsdEnable is false however many CSD widgets
        /// there are.
        /// </summary>
        public void SetSchematicParams()
        {
            bool csdAdcStandalone = (m_widgets.Count == 0) && (!m_settings.AdcEnable) && m_settings.IsCsdSupported;
            bool isxAdcStandalone = (m_widgets.Count == 0) && (!m_settings.AdcEnable) && m_settings.IsIsxSupported;

            m_settings.CsdEnable = ((m_settings.HasCsdWidgets || csdAdcStandalone) &&
                                    (!m_settings.Csd2xEnable));
            m_settings.CsxEnable = m_settings.HasCsxWidgets;
            m_settings.CsxMultiphaseTxEnable = m_widgets.HasMultiphaseCsxTxWidgets;

            m_settings.IsxEnable = m_settings.HasIsxWidgets || isxAdcStandalone;

            // Pin parameters depend on whether the ADC is enabled, so they are set after the block
            // flags above.
            m_pins.SetPinParams(m_settings.AdcEnable);

            SetGestureParams();
        }

        /// <summary>
        /// Takes every per-gesture flag and the edge-swipe timeout from the first widget with
        /// gestures enabled. Other widgets' gesture settings do not affect these values.
        /// </summary>
        private void SetGestureParams()
        {
            bool gestureGlobalEnable = m_settings.GestureEnable;

            CyWidget widgetWithGestures = m_widgets.FirstOrDefault(w => w.Gestures.Enabled);

            // With no such widget, gestures are forced off. Each && below then stops before
            // touching the null widget, and the timeout falls back to 2000.
            if (widgetWithGestures == null)
            {
                gestureGlobalEnable = false;
            }

            m_settings.ClickEnable = (gestureGlobalEnable && widgetWithGestures.Gestures.Click.Enabled);

            // ReSharper disable once PossibleNullReferenceException .s
            m_settings.OneFingerScrollEnable =
                (gestureGlobalEnable && widgetWithGestures.Gestures.OneFingerScroll.Enabled);

            m_settings.TwoFingerScrollEnable =
                (gestureGlobalEnable && widgetWithGestures.Gestures.TwoFingerScroll.Enabled);

            m_settings.OneFingerFlickEnable =
                (gestureGlobalEnable && widgetWithGestures.Gestures.OneFingerFlick.Enabled);

            m_settings.OneFingerEdgeSwipeEnable =
                (gestureGlobalEnable && widgetWithGestures.Gestures.OneFingerEdgeSwipe.Enabled);

            m_settings.TwoFingerZoomEnable =
                (gestureGlobalEnable && widgetWithGestures.Gestures.TwoFingerZoom.Enabled);

            m_settings.OneFingerRotateEnable =
                (gestureGlobalEnable && widgetWithGestures.Gestures.OneFingerRotate.Enabled);

            // Example: with gestures on and the chosen widget's edge-swipe timeout at 1500, the
            // setting becomes 1500. Otherwise it is 2000. The result is cast to ushort.
            m_settings.OneFingerEdgeSwipeTimeoutInterval =
                (ushort) (gestureGlobalEnable
                    ? widgetWithGestures.Gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TimeoutInterval
                    : 2000);

            // GestureGlobalEnable is recomputed through HasGestures, which tests the same two
            // conditions used above, the global switch and any widget with gestures.
            m_settings.GestureGlobalEnable = HasGestures;

            m_settings.BallisticMultiplierEnable = HasBallisticMultiplier;
        }

        /// <summary>
        /// Does nothing while GlobalEditMode is false, which is what lets OnUpdateUI refresh
        /// controls without writing them back. The widget XML is stored before the schematic flags
        /// are derived, and both happen before the instance commit.
        /// </summary>
        public void SetCommitParams()
        {
            if (m_settings.GlobalEditMode)
            {
                SetWidgetDataXml();
                SetSchematicParams();

                // Commit modifications of symbol parameters values
                if (m_inst != null)
                {
                    m_inst.CommitParamExprs();
                }
            }
        }

        #endregion // Settings

        #region Widgets

        /// <summary>
        /// Settings flags come first because they are copied from the widgets. Electrodes come
        /// before pins because pins are built from the electrode list. Scan slots are rebuilt last.
        /// </summary>
        public void UpdateWidgetData()
        {
            UpdateSettings();
            UpdateWidgets();
            UpdateElectrodes();
            UpdatePins();
            UpdateIdacs();
            UpdateSensors();
            UpdateScanSlots();
        }

        /// <summary>
        /// Copies which sensing modes the widgets use into the settings. SetSchematicParams,
        /// IsDualBlock and GetDRCs read these copies, not the widgets.
        /// </summary>
        private void UpdateSettings()
        {
            m_settings.HasCsdWidgets = m_widgets.HasCsdWidgets;
            m_settings.HasCsxWidgets = m_widgets.HasCsxWidgets;
            m_settings.HasIsxWidgets = m_widgets.HasIsxWidgets;
            m_settings.HasModIsxClk = m_widgets.HasModIsxClk;
        }

        /// <summary>
        /// Gives each widget's properties and gesture block a reference to this object before the
        /// electrode and sensor passes run.
        /// </summary>
        private void UpdateWidgets()
        {
            // Update Widget parameters
            foreach (CyWidget widget in m_widgets)
            {
                widget.Properties.SetParameters(this);
                widget.Gestures.SetWidget(widget, this);
            }
        }

        /// <summary>
        /// The same list object is cleared and refilled, so anyone holding the Electrodes reference
        /// sees the new contents. Electrodes keep widget order.
        /// </summary>
        private void UpdateElectrodes()
        {
            // Create list of widgets
            if (m_electrodes == null)
            {
                m_electrodes = new List<CyElectrode>();
            }

            m_electrodes.Clear();

            // Fill widgets list
            foreach (CyWidget widget in m_widgets)
            {
                m_electrodes.AddRange(widget.Electrodes);
            }

            // Update widget's parameters
            foreach (CyElectrode electrode in m_electrodes)
            {
                electrode.Properties.SetParameters(this);
            }
        }

        /// <summary>
        /// Creates the pin data when this object came from the deserializer, then rebuilds it from
        /// the electrode list filled just before.
        /// </summary>
        private void UpdatePins()
        {
            if (m_pins == null)
            {
                m_pins = new CyPinData(m_settings);
            }

            // Update PIN parameters
            m_pins.Initialize(m_electrodes);
        }

        /// <summary>
        /// Walks widgets and each widget's own electrodes directly, not m_electrodes. That lets it
        /// run from the change handlers without a full rebuild.
        /// </summary>
        private void UpdateIdacs()
        {
            // Update IDAC parameters
            foreach (CyWidget widget in m_widgets)
            {
                widget.Properties.UpdateIdacs();

                foreach (CyElectrode electrode in widget.Electrodes)
                {
                    electrode.Properties.UpdateIdacs();
                }
            }
        }

        /// <summary>
        /// Each widget regenerates its sensors before they are collected, so the list reflects the
        /// widget's current layout. The list is then cleared and refilled the same way as the
        /// electrode list.
        /// </summary>
        private void UpdateSensors()
        {
            // Create list of sensors
            if (m_sensors == null)
            {
                m_sensors = new List<CySensor>();
            }

            m_sensors.Clear();

            // Fill sensors list
            foreach (CyWidget widget in m_widgets)
            {
                widget.InitializeSensors();
                m_sensors.AddRange(widget.Sensors);
            }

            // Update sensor's parameters
            foreach (CySensor sensor in m_sensors)
            {
                sensor.Properties.SetParameters(this);
            }
        }

        /// <summary>
        /// Not part of UpdateWidgetData. Scan times are refreshed only when a caller asks for it.
        /// </summary>
        public void UpdateWidgetsScanTimes()
        {
            foreach (CyWidget widget in m_widgets)
            {
                widget.Properties.UpdateScanTime();
            }
        }

        #endregion // Widgets

        #region Scanning slots

        /// <summary>
        /// Created lazily for the same reason as the pins: a deserialized object never ran the
        /// protected constructor.
        /// </summary>
        private void UpdateScanSlots()
        {
            if (m_scanSlots == null)
            {
                m_scanSlots = new CyScanSlotData(this);
            }

            // Update Slot parameters
            m_scanSlots.UpdateScanSlots();
        }

        #endregion // Scanning slots

        #region Import / Export

        /// <summary>
        /// Serializes the whole object, but XmlIgnore leaves only Settings and Widgets in the
        /// output.
        /// </summary>
        public string GetConfigXml()
        {
            return CySerializer.Serialize(this);
        }

        /// <summary>
        /// With no file name, the user picks one, starting from
        /// "&lt;InstanceName&gt;_Configuration". A cancelled or failed dialog returns its error
        /// before anything is serialized.
        /// </summary>
        public CyCustErr SaveConfigToXml(string fileName = null)
        {
            if (fileName == null)
            {
                fileName = string.Format("{0}_Configuration", m_settings.InstanceName);

                CyCustErr err = CyFileUtils.TrySaveFileDialog("XML files (*.xml)|*.xml|All files (*.*)|*.*", ref fileName);

                if (err.IsNotOk)
                {
                    return err;
                }
            }

            string str = GetConfigXml();

            if (string.IsNullOrEmpty(str))
            {
                return new CyCustErr("Cannot serialize component configuration to XML format");
            }

            return CyFileUtils.WriteToFile(fileName, str);
        }

        /// <summary>
        /// With no file name, an open dialog supplies one. Read failures return early, and the
        /// deserialized object is checked and copied by LoadFromObject.
        /// </summary>
        public CyCustErr LoadConfigFromXml(string fileName = null)
        {
            if (fileName == null)
            {
                CyCustErr err = CyFileUtils.TryOpenFileDialog("XML files (*.xml)|*.xml|All files (*.*)|*.*", out fileName);

                if (err.IsNotOk)
                {
                    return err;
                }
            }

            string xmlConfig;

            CyCustErr xmlErr = CyFileUtils.ReadFromFile(fileName, out xmlConfig);

            if (xmlErr.IsNotOk)
            {
                return xmlErr;
            }

            var param = CySerializer.Deserialize<CyParameters>(xmlConfig, true);
            return LoadFromObject(param);
        }

        /// <summary>
        /// Copies only Settings and Widgets from the deserialized object, because it has no
        /// instance, tool query or clock query. A null object or either part missing returns an
        /// error before any state changes.
        /// </summary>
        private CyCustErr LoadFromObject(CyParameters param)
        {
            if ((param == null) || (param.Settings == null) || (param.Widgets == null))
            {
                return new CyCustErr("Deserialized configuration in not serialized");
            }

            m_settings = param.Settings;
            m_widgets = param.Widgets;
            // Rebuilt before the instance is reattached, so the derived lists match the imported
            // widgets.
            UpdateWidgetData();

            m_settings.Inst = m_inst;
            // Edit mode must be on, or SetCommitParams below would skip the commit and the
            // imported values would never reach the instance.
            m_settings.GlobalEditMode = true; //Need to recalculate clock constraints

            // Special cases for Import dialog
            CyCustErr err = m_settings.SetImportedDataToSymbol();

            // On failure the new settings and widgets are already in place, but clocks are not
            // refreshed and nothing is committed.
            if (err.IsNotOk)
            {
                CyUtils.ShowErrorMessage(Resources.ConfigImportFailedItems, new[] { err.Message });

                return err;
            }

            // Clocks are refreshed before the commit so the committed values use the imported
            // clock settings. The UI is refreshed last, after the ParamsImported handlers.
            m_clockQuery.UpdateClockParams();

            SetCommitParams();
            OnParamsImported();
            OnUpdateUI();

            return CyCustErr.Ok;
        }

        #region RegMap

        /// <summary>
        /// When the save dialog fails, generation is skipped but the error is still shown if
        /// showStatus is true. An empty generator result becomes an error instead of an empty file.
        /// </summary>
        public CyCustErr SaveRegMapToXml(bool showStatus = true, string fileName = null)
        {
            CyCustErr err = CyCustErr.Ok;

            if (fileName == null)
            {
                fileName = string.Format("{0}_RegisterMap", m_settings.InstanceName);

                err = CyFileUtils.TrySaveFileDialog("XML files (*.xml)|*.xml|All files (*.*)|*.*", ref fileName);
            }

            if (err.IsOk)
            {
                string regMapStr = CyRegXmlGen.SaveToXml(this);

                if (string.IsNullOrEmpty(regMapStr))
                {
                    err = new CyCustErr("Cannot save register map to XML format");
                }
                else
                {
                    err = CyFileUtils.WriteToFile(fileName, regMapStr);
                }
            }

            if (showStatus)
            {
                ShowRegMapExportStatus(err, "XML", fileName);
            }

            return err;
        }

        /// <summary>
        /// PDF and RTF output both use CyRegPdfMap. Only the save method and the dialog filter
        /// differ.
        /// </summary>
        public CyCustErr SaveRegMapToPdf(bool showStatus = true, string fileName = null)
        {
            CyCustErr err = CyCustErr.Ok;

            if (fileName == null)
            {
                fileName = string.Format("{0}_RegisterMap", m_settings.InstanceName);

                err = CyFileUtils.TrySaveFileDialog("PDF files (*.pdf)|*.pdf|All files (*.*)|*.*", ref fileName);
            }

            if (err.IsOk)
            {
                var regMap = new CyRegPdfMap(this);
                err = regMap.SaveToPdf(fileName);
            }

            if (showStatus)
            {
                ShowRegMapExportStatus(err, "PDF", fileName);
            }

            return err;
        }

        public CyCustErr SaveRegMapToRtf(bool showStatus = true, string fileName = null)
        {
            CyCustErr err = CyCustErr.Ok;

            if (fileName == null)
            {
                fileName = string.Format("{0}_RegisterMap", m_settings.InstanceName);

                err = CyFileUtils.TrySaveFileDialog("RTF files (*.rtf)|*.rtf|All files (*.*)|*.*", ref fileName);
            }

            if (err.IsOk)
            {
                var regMap = new CyRegPdfMap(this);
                err = regMap.SaveToRtf(fileName);
            }

            if (showStatus)
            {
                ShowRegMapExportStatus(err, "RTF", fileName);
            }

            return err;
        }

        /// <summary>
        /// Shows an information box on success and an error box with the message on failure. It
        /// runs synchronously and blocks until the user closes it.
        /// </summary>
        private static void ShowRegMapExportStatus(CyCustErr err, string format, string fileName)
        {
            if (err.IsOk)
            {
                MessageBox.Show(string.Format("{0} register map was successfully saved as {1}", format, fileName), "Register map export complete",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(string.Format("{0} register map export to {1} failed with the following error:{2}{3}",
                        format, fileName, Environment.NewLine, err.Message), "Register map export failed",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion // RegMap

        #endregion // Import / Export

        /// <summary>
        /// Derived from three support flags in the settings plus IsP4, so it changes whenever those
        /// flags change.
        /// </summary>
        public CyESymbolType GetSymbolType()
        {
            return CyCsUtils.GetSymbolType(m_settings.IsCapSenseSupported,
                m_settings.IsAdcSupported, m_settings.IsIsxSupported, IsP4);
        }

        #region Widgets Add

        /// <summary>
        /// Properties are bound to this object before any mode change, and the widget is added to
        /// the collection before clock fixups. Then actual clock frequencies are computed and help
        /// resources attached.
        /// </summary>
        public CyWidget CreateWidget(CyEWidgetType type, CyESensingMode mode = CyESensingMode.CSD)
        {
            var widget = new CyWidget(type) { Name = m_widgets.GetDefaultWidgetName(type) };

            widget.Properties.SetParameters(this);

            if (mode != widget.Mode)
            {
                widget.ChangeMode(mode);
            }

            m_widgets.Add(widget);

            m_clockQuery.FixupWidgetClockFreqs(widget);
            m_clockQuery.UpdateAllActualClockFreq(widget);

            widget.LoadResourceDb(m_resourceDb);

            return widget;
        }

        /// <summary>
        /// Picks the first supported mode in the order CSD, CSX, ISX. ISX is returned whenever
        /// neither CSD nor CSX is supported, without checking ISX support.
        /// </summary>
        public CyESensingMode GetDefaultSensingMode()
        {
            if (Settings.IsCsdSupported)
            {
                return CyESensingMode.CSD;
            }

            if (Settings.IsCsxSupported)
            {
                return CyESensingMode.CSX;
            }

            return CyESensingMode.ISX;
        }

        /// <summary>
        /// Button when CSD is supported, otherwise Proximity, whatever the default sensing mode is.
        /// </summary>
        public CyEWidgetType GetDefaultWidgetType()
        {
            if (Settings.IsCsdSupported)
            {
                return CyEWidgetType.Button;
            }

            return CyEWidgetType.Proximity;
        }

        #endregion // Widgets Add

        #region Resources

        /// <summary>
        /// Looks for "&lt;ComponentName&gt;.csv" in the component directory. If loading fails,
        /// widgets are left as they were and HelpLoaded is not raised.
        /// </summary>
        public void LoadResourceDb()
        {
            string folder = m_toolQuery.GetComponentDirectory();
            string fileName = string.Format("{0}.csv", GetComponentName());
            string csvPath = Path.Combine(folder, fileName);

            if (m_resourceDb.LoadCsvFromFile(csvPath, Settings.IsxEnable))
            {
                m_widgets.ForEach(widget =>
                {
                    widget.LoadResourceDb(m_resourceDb);
                });

                OnHelpLoaded(new CyResourceEventArgs(m_resourceDb));
            }
        }

        #endregion // Resources

        #region OnLoad

        /// <summary>
        /// Skipped entirely for the ADC symbol type. Otherwise tuner data is merged first, then
        /// clocks are refreshed and pin counts queried before listeners are told.
        /// </summary>
        public void OnCustomizerLoad(IWin32Window owner)
        {
            if (GetSymbolType() != CyESymbolType.ADC)
            {
                MergeTunerConfig(owner);
                OnClockUpdated();

                m_toolQuery.QueryPinCounts();
                OnAvailablePinCountChanged();
            }
        }

        #endregion // OnLoad

        #region Tuner

        /// <summary>
        /// Derived data is rebuilt and the widget XML rewritten only when a merge took place. The
        /// stored tuner data is cleared whatever the merge status.
        /// </summary>
        private void MergeTunerConfig(IWin32Window owner)
        {
            CyEMergeStatus mergeStatus = CyTunerDiff.MergeTunerConfig(this, CyEMergeMode.Graphical, owner);

            if (mergeStatus == CyEMergeStatus.MergeDone)
            {
                UpdateWidgetData();
                SetWidgetDataXml();
                OnUpdateUI();
            }

            m_settings.TunerWidgetData = string.Empty;
        }

        #endregion // Tuner

        #region Helpers

        /// <summary>
        /// Features in the selection list are decided only by the current selection target, and the
        /// feature itself is not passed on. Since IsP4 is true, every other feature is checked
        /// against the P4 target.
        /// </summary>
        public bool IsFeatureSupported(CyEFeature feature)
        {
            //Check if feature is available for any selection target
            if (CyFeatureSet.m_selFeatureList.Contains(feature))
            {
                return CyFeatureSet.IsFeatureSupportedSel(m_currentTargetSel);
            }

            //Get current silicon target and check feature
            if (IsP4)
            {
                return CyFeatureSet.IsFeatureSupportedP4(feature, m_currentTargetP4);
            }

            return CyFeatureSet.IsFeatureSupportedP6(feature, m_currentTargetP6);
        }

        /// <summary>
        /// Returns false as soon as a block reports a negative count. Example: CSD0 gives 10 and
        /// CSD1 gives -1, so the method returns false with totalCount already at 10. With CSD1 at 8
        /// it returns true and 18.
        /// </summary>
        public bool GetTotalAvailablePinsCount(out int totalCount)
        {
            totalCount = 0;

            int pinCountCsd0 = m_toolQuery.GetAvailablePinsCount(CyECsdBlock.CSD0);

            if (pinCountCsd0 < 0)
            {
                return false;
            }

            totalCount += pinCountCsd0;

            if (IsDualBlock())
            {
                int pinCountCsd1 = m_toolQuery.GetAvailablePinsCount(CyECsdBlock.CSD1);

                if (pinCountCsd1 < 0)
                {
                    return false;
                }

                totalCount += pinCountCsd1;
            }

            return true;
        }

        /// <summary>
        /// Needs at least two blocks plus a 2x mode enabled for a mode that has widgets. Example:
        /// two blocks, CSX widgets and Csx2xEnable true gives true, but Csd2xEnable alone with no
        /// CSD widgets gives false.
        /// </summary>
        public bool IsDualBlock()
        {
            if (m_toolQuery.BlockCount < 2)
            {
                return false;
            }

            if (m_settings.HasCsdWidgets && m_settings.Csd2xEnable)
            {
                return true;
            }

            if (m_settings.HasCsxWidgets && (m_settings.Csx2xEnable))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Connecting inactive sensors to Shield is valid if the CSD0 shield is on, or if 2x mode
        /// is on and the CSD1 shield is on. Any other connection type is always accepted.
        /// </summary>
        public CyCustErr CheckValidCsdInactiveSensorConnection()
        {
            if (m_settings.CsdInactiveSensorConnection == CyESensorConnection.Shield)
            {
                if (!m_settings.Csd0ShieldEnable)
                {
                    if (!m_settings.Csd2xEnable || !m_settings.Csd1ShieldEnable)
                    {
                        return new CyCustErr(Resources.CsdShieldConnectionUnavailable);
                    }
                }
            }

            return CyCustErr.Ok;
        }

        /// <summary>
        /// The minimum is 1 and the maximum is the pin count. A count below 1, such as 0 or a
        /// negative failure value, turns the maximum into int.MaxValue. The default of 0 is passed
        /// as it stands.
        /// </summary>
        public CyRange GetShieldCountRange(CyECsdBlock block)
        {
            const int minVal = 1;
            const int defVal = 0;
            int maxVal = m_toolQuery.GetAvailablePinsCount(block);

            if (maxVal < minVal)
            {
                maxVal = int.MaxValue;
            }

            return new CyRange(minVal, defVal, maxVal);
        }

        /// <summary>
        /// Only CSX touchpad widgets make the maximum-fingers setting apply.
        /// </summary>
        public bool IsCsxMaxFingersSupported()
        {
            return m_widgets.HasCsxTouchpads;
        }

        #endregion // Helpers

        #region Tool info

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"),
         SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public IEnumerable<CyDRCInfo_v1> GetDRCs()
        {
            //This call should be placed on the beginning of the method
            bool adcUnsupported = m_toolQuery.BlockCount < 1;
            // Because this is an iterator, nothing runs until the result is enumerated, and each
            // check reads the state at that moment. The first check is fatal: it yields one error
            // and ends the sequence.
            bool notCsdV2 = !m_toolQuery.IsCsdv2Die;
            if ((adcUnsupported && m_settings.IsCapSenseSupported) || (notCsdV2 && m_settings.IsAdcSupported))
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                    string.Format(Resources.CapsenseNotSupportedFmt, GetComponentDisplayName()));

                yield break;
            }

            // With fewer than two blocks, each enabled 2x mode gives its own error. Checking
            // continues afterwards.
            if (m_toolQuery.BlockCount < 2)
            {
                if (m_settings.Csd2xEnable)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format("{0}: {1}", Resources.CsdSettings, Resources.Csd2xUnsupported));
                }

                if (m_settings.Csx2xEnable)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                        string.Format("{0}: {1}", Resources.CsxSettings, Resources.Csx2xUnsupported));
                }
            }

            if (IsP4 && m_settings.MultiFreqScanEnable)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Info, Resources.MultiFreqScanInfo);
            }

            //Combination of shield and shield tank electrodes for CSD and CSX widgets is not supported
            if (m_settings.HasCsdWidgets && m_settings.HasCsxWidgets && m_toolQuery.IsCsdV2 &&
                ((m_settings.Csd0ShieldEnable && m_settings.Csd0ShieldTankEnable) ||
                 (m_settings.IsDualChannelEnabled(CyESensingMode.CSD) && m_settings.Csd1ShieldEnable && m_settings.Csd1ShieldTankEnable)))
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format("{0}: {1}",
                                                Resources.CsdSettings, Resources.ShieldTankCsxError));
            }

            // A problem with the CSD sense clock source is reported as Info, not Error.
            if (m_settings.HasCsdWidgets)
            {
                CyCustErr err = m_clockQuery.GetCsdSenseClockSourceWarning();

                if (err.IsNotOK)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Info, string.Format("{0}: {1}",
                                                Resources.CsdSettings, err.Message));
                }
            }

            if (m_settings.HasCsxWidgets)
            {
                if (!m_toolQuery.IsCsxSupported)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.CsxUnsupported);
                }

                // Manual CSX IDAC values are range-checked only when auto-calibration is off. Each
                // CSX sensor out of range adds its own error, so several errors can appear.
                if (m_settings.CsxIdacAutoCalibrateEnable == false)
                {
                    CyRange range = CyConst.R_IDAC_CSX(m_toolQuery.IsCsdV2);
                    foreach (CySensor sensor in m_sensors)
                    {
                        if (!sensor.Widget.IsCsx)
                        {
                            continue;
                        }

                        CyCustErr err = sensor.Idac.CheckValidValue(range);

                        if (err.IsNotOk)
                        {
                            yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format("{0}: {1}", Resources.WidgetDetails, err.Message));
                        }
                    }
                }
            }

            // Same computation as GetSymbolType, done inline so the MagSense case below counts
            // even with no ISX widgets.
            CyESymbolType symbolType = CyCsUtils.GetSymbolType(m_settings.IsCapSenseSupported,
                m_settings.IsAdcSupported, m_settings.IsIsxSupported, IsP4);

            if (m_settings.HasIsxWidgets || symbolType == CyESymbolType.MagSense)
            {
                if (!m_toolQuery.IsIsxSupportedByDevice)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.IsxUnsupported);
                }

                if (m_settings.IsxIdacAutoCalibrateEnable == false)
                {
                    var range = CyConst.R_IDAC_ISX;
                    foreach (CySensor sensor in m_sensors)
                    {
                        if (!sensor.Widget.IsIsx)
                        {
                            continue;
                        }

                        CyCustErr err = sensor.Idac.CheckValidValue(range);

                        if (err.IsNotOk)
                        {
                            yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format("{0}: {1}", Resources.WidgetDetails, err.Message));
                        }
                    }
                }

                int pinCountRx = m_settings.IsxPinCountRx;
                // Example: IsxPinCountRx is 6, IndSenseCount is 0 and the device maximum is 4.
                // That gives an error with max = 4 and needed = 6.
                int indSenseCount = Inst.GetValue<int>("IndSenseCount") > 0
                    ? Inst.GetValue<int>("IndSenseCount")
                    : m_toolQuery.MaxIsxSensors; // to support backward compatibility
                if (pinCountRx > indSenseCount)
                {
                    yield return
                        new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                            string.Format("Maximum number of MagSense sensors exceeded. (max = {0}, needed = {1}).",
                                indSenseCount, pinCountRx));
                }
            }

            // These four checks run only when the device lacks gesture support. Each feature in
            // use then gives its own error.
            if (!m_toolQuery.IsGestureSupported)
            {
                if (HasGestures)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.GestureSupportedDrc);
                }

                if (HasBallisticMultiplier)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.BallisticMultiplerSupportedDrc);
                }

                if (m_widgets.HasAdvancedCentroidWidgets)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.AdvancedCentroidSupportedDrc);
                }

                if (m_widgets.HasAIIRFilterEnabledWidgets)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.AIIRFilterSupportedDrc);
                }
            }

            // Clock DRCs are added last and only when the HF clock frequency is known.
            if (m_clockQuery.IsHfClkKnown)
            {
                foreach (CyDRCInfo_v1 drc in m_clockQuery.GetClockDRCs())
                {
                    yield return drc;
                }
            }
        }

        #endregion // Tool info

        #region Datasheet Name

        /// <summary>
        /// Constant true, so every IsP4 branch in this class takes its P4 side.
        /// </summary>
        public static bool IsP4
        {
            get { return true; }
        }

        /// <summary>
        /// Any symbol type outside the four listed throws ArgumentException, unlike
        /// GetDatasheetFileName, which falls back to the CapSense name.
        /// </summary>
        public static string GetComponentDisplayName(CyESymbolType symbolType)
        {
            if (IsP4)
            {
                switch (symbolType)
                {
                    case CyESymbolType.CapSense:
                        return "CapSense";
                    case CyESymbolType.CapSense_ADC:
                        return "CapSense_ADC";
                    case CyESymbolType.ADC:
                        return "ADC_CSD";
                    case CyESymbolType.MagSense:
                        return "MagSense";
                    default:
                        throw new ArgumentException("symbolType");
                }
            }

            return "CapSense";
        }

        public string GetComponentDisplayName()
        {
            return GetComponentDisplayName(GetSymbolType());
        }

        /// <summary>
        /// Uses the namespace of CyCustomizer as the component name. That name also names the
        /// resource CSV and carries the version.
        /// </summary>
        public static string GetComponentName()
        {
            return typeof(CyCustomizer).Namespace;
        }

        public static string GetComponentVersion()
        {
            string name = GetComponentName();
            // Takes everything after the last "_v". Example: a name ending "Comp_v2_1" gives
            // "2_1". Without "_v", LastIndexOf returns -1 and only the first character is dropped.
            string ver = name.Substring(name.LastIndexOf("_v", StringComparison.Ordinal) + 2);

            return ver;
        }

        /// <summary>
        /// The ADC and CapSense_ADC types share one datasheet. Unlisted types fall back to the
        /// CapSense P4 file name.
        /// </summary>
        private static string GetDatasheetFileName(CyESymbolType symbolType)
        {
            if (IsP4)
            {
                switch (symbolType)
                {
                    case CyESymbolType.CapSense:
                        return string.Format("CapSense_P4_v{0}.pdf", GetComponentVersion());
                    case CyESymbolType.CapSense_ADC:
                    case CyESymbolType.ADC:
                        return string.Format("CapSense_P4_ADC_v{0}.pdf", GetComponentVersion());
                    case CyESymbolType.MagSense:
                        return string.Format("MagSense_P4_v{0}.pdf", GetComponentVersion());
                    default:
                        return string.Format("CapSense_P4_v{0}.pdf", GetComponentVersion());
                }
            }

            return string.Format("CapSense_v{0}.pdf", GetComponentVersion());
        }

        /// <summary>
        /// Combines the component directory from the tool query with the file name for the current
        /// symbol type. No check is made that the file exists.
        /// </summary>
        public string GetDatasheetPath()
        {
            string folder = m_toolQuery.GetComponentDirectory();
            string fileName = GetDatasheetFileName(GetSymbolType());

            return Path.Combine(folder, fileName);
        }

        #endregion // Datasheet Name

        #endregion // Methods

        #region ICyPostDeserialization Implementation

        /// <summary>
        /// Forwards the post-deserialization hook to the widget collection when one was
        /// deserialized. Derived data is not rebuilt here.
        /// </summary>
        public void ExecutePostDeserialization()
        {
            if (m_widgets != null)
            {
                m_widgets.ExecutePostDeserialization();
            }
        }

        #endregion // ICyPostDeserialization Implementation
    }
}
