/*
 * Holds the design parameters of a sensing component: the serialized settings and widget
 * collection, plus electrode, sensor, pin and scan-slot data rebuilt from the widgets by
 * UpdateWidgetData. Editor code calls the On...Changed methods. While Settings.GlobalEditMode is
 * true, these refresh derived data or clock frequencies through the tool and clock queries and
 * raise the matching event. Layout changes also write the widget XML and schematic flags back and
 * commit them to the instance parameters. OnUpdateUI turns edit mode off while its handlers run,
 * so those methods do nothing during a UI refresh. Configuration import and export, register-map
 * export, design-rule checks and datasheet or resource lookup all work on the same shared state
 * and need a tool query attached through a constructor or UpdateDesign.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using CapSense.RegisterMap;

namespace CapSense
{
    /// <summary>
    /// CapSense component parameters
    /// This serializable class defines the basic structure that holds all CapSense design parameters.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType( "CapSense_P4" )]
    public class CyParameters : ICyPostDeserialization
    {
        #region Fields

        /// <summary>
        /// Instance parameter store. SetCommitParams commits to it, and LoadFromObject attaches it
        /// to imported settings. It is null for objects built only by the parameterless
        /// constructor, and SetCommitParams then skips the commit.
        /// </summary>
        protected readonly ICyInstParameters m_inst;
        /// <summary>
        /// Set only by the protected constructor; instances made by the parameterless constructor
        /// keep false.
        /// </summary>
        private readonly bool m_isTuner;
        private CySettings m_settings;
        private CyWidgetData m_widgets;
        /// <summary>
        /// Flattened list of every widget's electrodes, built by UpdateElectrodes. It stays null
        /// until UpdateWidgetData first runs; after that the same list instance is cleared and
        /// refilled.
        /// </summary>
        private List<CyElectrode> m_electrodes;
        /// <summary>
        /// Flattened list of every widget's sensors, built by UpdateSensors. It stays null until
        /// UpdateWidgetData first runs and is then reused the same way as the electrode list.
        /// </summary>
        private List<CySensor> m_sensors;
        private CyPinData m_pins;
        private CyScanSlotData m_scanSlots;
        /// <summary>
        /// Assigned only through the ToolQuery setter. The protected constructor alone leaves it
        /// null, so clock handlers, pin counts and DRCs need a query attached first.
        /// </summary>
        private CyToolQuery m_toolQuery;
        /// <summary>
        /// Readonly and created once by the protected constructor, then shared by every clock
        /// handler below. It is null for instances made by the parameterless constructor, such as
        /// the staging copies deserialized in LoadConfigFromXml.
        /// </summary>
        private readonly CyClockQuery m_clockQuery;
        private bool m_syncRead;
        private bool m_syncScan;
        /// <summary>
        /// Device targets are read once in the parameterless constructor, which every other
        /// constructor chains to. IsFeatureSupported tests features against these stored values for
        /// the life of the object.
        /// </summary>
        private readonly CyETargetP4 m_currentTargetP4;
        private readonly CyETargetP6 m_currentTargetP6;
        private readonly CyETargetSel m_currentTargetSel;

        /// <summary>
        /// Notification events follow. Each carries XmlIgnore, so the XML form holds only Settings
        /// and Widgets. Most are raised through ExecuteEvent by the matching On... method, and only
        /// while edit mode is on.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler UpdateUI;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler ParamsImported;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler<CyResourceEventArgs> HelpLoaded;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler WidgetLayoutChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler WidgetClockParamChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler SlotLayoutChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler SlotParamChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler PinLayoutChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler AvailablePinCountChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsdTuningModeChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler MultiFreqScanEnableChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler VddaClockConfigChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler SnsCapClockConfigChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler SnsCapSnsClockConfigChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler ClockConfigChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsdClockConfigChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsdCommonSenseClockChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler IdacAutoCalibrateEnableChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsdIdacCompEnableChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsdShieldPinCountChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsxClockConfigChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsxCommonTxClockChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler IsxClockConfigChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler IsxCommonTxClockChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CsxMaxFingersChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler CentroidTypeChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler TwoFingerDetectionChanged;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler ClockUpdated;
        [System.Xml.Serialization.XmlIgnore]
        public EventHandler DesignUpdated;

        /// <summary>
        /// Resource table filled from a CSV by LoadResourceDb and handed to each widget. It exists
        /// from construction, so widgets created before a load receive an empty table.
        /// </summary>
        private CyResources m_resourceDb = new CyResources();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Parameterless constructor, used by XML deserialization, including the staging copies in
        /// LoadConfigFromXml. It only records the device targets, leaving settings, pins, scan
        /// slots, clock query and instance unset.
        /// </summary>
        public CyParameters(
        )
            {
            // Get current targeted device
            m_currentTargetP4 = CyFeatureSet.GetCurrentTargetP4();
            m_currentTargetP6 = CyFeatureSet.GetCurrentTargetP6();
            m_currentTargetSel = CyFeatureSet.GetCurrentTargetSel();
            }

        /// <summary>
        /// This constructor should be used by unit tests to initialize the CyParameters instance. The ICyInstParameters
        /// object is initializied seprately through SetTestInstParams.
        /// </summary>
        protected CyParameters(
            bool isTuner,
            ICyInstParameters inst
        ) : this()
        {
            m_isTuner = isTuner;
            m_inst = inst;

            // Settings are built first because the pin data takes them. The scan-slot data and
            // clock query receive this object while it is still being constructed, and the scan
            // slots are created before m_clockQuery is assigned.
            m_settings = new CySettings(m_inst);
            m_widgets = new CyWidgetData();
            m_pins = new CyPinData(m_settings);
            m_scanSlots = new CyScanSlotData(this);
            m_clockQuery = new CyClockQuery(this);
        }

        /// <summary>
        /// Customizer entry point: wraps the instance and terminal queries in a
        /// CyCustomizerToolQuery and chains on. Construction therefore ends by querying pin counts
        /// and raising DesignUpdated.
        /// </summary>
        public CyParameters(
            bool isTuner,
            CyInstParameters inst,
            ICyInstQuery_v1 instQuery,
            ICyTerminalQuery_v1 termQuery
        ) : this(isTuner, inst, new CyCustomizerToolQuery(instQuery, termQuery))
        {
        }

        public CyParameters(
            bool isTuner,
            ICyInstParameters inst,
            CyToolQuery toolQuery
        ) : this(isTuner, inst)
        {
            // Goes through the private setter, so pin counts are queried and DesignUpdated is
            // raised during construction, before the caller has had a chance to subscribe to it.
            ToolQuery = toolQuery;
        }

        #endregion Constructors

        #region Serialized properties

        /// <summary>
        /// Serialized settings (with Widget data XML)
        /// </summary>
        [System.Xml.Serialization.XmlElement( "Settings" )]
        public CySettings Settings
        {
            // XML deserialization and LoadFromObject replace the settings wholesale through here.
            // Assigning does not rebuild any derived data.
            get { return m_settings; }
            set { m_settings = value; }
        }

        /// <summary>
        /// Serialized Widget data
        /// </summary>
        [System.Xml.Serialization.XmlArray( "Widgets" )]
        [System.Xml.Serialization.XmlArrayItem( "Widget" )]
        public CyWidgetData Widgets
        {
            // Assigning here skips the derived-data rebuild. GetWidgetDataXml and LoadFromObject
            // follow their assignment with UpdateWidgetData.
            get { return m_widgets; }
            set { m_widgets = value; }
        }
        #endregion Serialized properties

        #region Non-serialized properties

        [System.Xml.Serialization.XmlIgnore]
        public ICyInstParameters Inst
        {
            get { return m_inst; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsTuner
        {
            get { return m_isTuner; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public List<CySensor> Sensors
        {
            // Null until UpdateWidgetData has run at least once.
            get { return m_sensors; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public List<CyElectrode> Electrodes
        {
            // Null until UpdateWidgetData has run at least once.
            get { return m_electrodes; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public CyPinData Pins
        {
            get { return m_pins; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public CyScanSlotData ScanSlots
        {
            get { return m_scanSlots; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public CyToolQuery ToolQuery
        {
            get { return m_toolQuery; }
            // Private, reached only through the constructors and UpdateDesign. Pin counts are
            // refreshed from the new query before DesignUpdated is raised, so listeners see counts
            // for the new design.
            private set
            {
                m_toolQuery = value;
                m_toolQuery.QueryPinCounts();
                OnDesignUpdated();
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public CyClockQuery ClockQuery
        {
            get { return m_clockQuery; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public CyResources ResourceDb
        {
            get { return m_resourceDb; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsAdcStandalone
        {
            get
            {
                // True only with no widgets, at least one ADC channel and a symbol type other than
                // None. For example, 0 widgets and 2 channels gives true, while a single widget
                // gives false whatever the channel count.
                return m_widgets.Count == 0 &&
                       m_settings.AdcTotalChannels > 0 &&
                       GetSymbolType() != CyESymbolType.None;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool HasGestures
        {
            get
            {
                // Needs the global gesture switch and at least one widget with gestures enabled.
                // An enabled widget under a disabled global switch gives false.
                return m_settings.GestureEnable &&
                    m_widgets.Any(w => w.Gestures.Enabled);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool HasBallisticMultiplier
        {
            get
            {
                // A widget counts only if it supports the ballistic multiplier and also has it
                // switched on.
                return m_widgets.Any(w => w.Properties.HasBallisticMultiplier && w.Properties.BallisticMultiplier);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestGlobalCrcEnabled
        {
            // Each self-test flag below requires the global SelfTestEnable as well as its own
            // enable. Some also check which sensing types have widgets.
            get { return m_settings.SelfTestEnable && m_settings.SelfTestGlobalCrcEnable; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestWidgetCrcEnabled
        {
            get { return m_settings.SelfTestEnable && m_settings.SelfTestWidgetCrcEnable; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestBaselineDuplicationEnabled
        {
            get { return m_settings.SelfTestEnable && m_settings.SelfTestBaselineDuplicationEnable; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestBaselineRawCountRangeEnabled
        {
            // Also needs at least one CSD, CSX or ISX widget, so an empty design reports false.
            get { return m_settings.SelfTestEnable && m_settings.SelfTestBaselineRawCountRangeEnable && IsCorrectSensorsForSelfTestBaselineRawCountRange(); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestSnsShortEnabled
        {
            // The sensor check here is false only when ISX widgets exist with no CSD or CSX
            // widgets. A design with no widgets at all passes it.
            get { return m_settings.SelfTestEnable && m_settings.SelfTestSnsShortEnable && IsCorrectSensorsForSelfTestSnsShort(); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestSnsCapEnabled
        {
            // Uses the same sensor rule as the short test: a design holding only ISX widgets turns
            // it off.
            get { return m_settings.SelfTestEnable && m_settings.SelfTestSnsCapEnable && IsCorrectSensorsForSelfTestSelfTestSnsCap(); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestShCapEnabled
        {
            // Needs CSD widgets, the CSD0 shield enabled, and either at least one shield pin or
            // inactive sensors connected to the shield.
            get { return m_settings.SelfTestEnable && m_settings.SelfTestShCapEnable && m_settings.HasCsdWidgets &&
                m_settings.Csd0ShieldEnable && (m_settings.Csd0TotalShieldCount > 0 || m_settings.CsdInactiveSensorConnection == CyESensorConnection.Shield); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestIntCapEnabled
        {
            // Reports false whatever the settings hold.
            get { return false; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestExtCapEnabled
        {
            get { return m_settings.SelfTestEnable && m_settings.SelfTestExtCapEnable; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsSelfTestVddaEnabled
        {
            get { return m_settings.SelfTestEnable && m_settings.SelfTestVddaEnable; }
        }
        
        [System.Xml.Serialization.XmlIgnore]
        public bool SyncRead
        {
            get { return m_syncRead; }
            set { m_syncRead = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool SyncScan
        {
            get { return m_syncScan; }
            set { m_syncScan = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
#pragma warning disable 612     // Test overrides
        public ushort ConfigId
        {
            get { return CyParamConfigId.GetConfigID(m_settings, m_widgets); }
        }
#pragma warning restore 612     // Test overrides

        #endregion

        #region Events

        protected void ExecuteEvent(EventHandler eventH)
        {
            // Raises the handler with this object as sender and empty arguments, and does nothing
            // when no one has subscribed.
            if( eventH != null && eventH.GetInvocationList().Length > 0 )
                {
                eventH.Invoke( this, EventArgs.Empty );
                }
        }

        public void OnUpdateUI()
        {
            // Prevent re-entrancy and overhead from querying the device repeatedly for settings changes
            // that shouldn't affect validity. This component is inherently rife with code like that, so
            // we're going to work around it for now until the code can be refactored to work more like
            // the designer team intended
            m_settings.GlobalEditMode = false;

            ExecuteEvent( UpdateUI );

            // Always set back to true, not to whatever value it held on entry.
            m_settings.GlobalEditMode = true;
            }

        private void OnParamsImported()
        {
            ExecuteEvent( ParamsImported );
            }

        private void OnHelpLoaded(CyResourceEventArgs e)
        {
            // Raised directly instead of through ExecuteEvent because it carries resource
            // arguments rather than EventArgs.Empty.
            if( HelpLoaded != null )
                HelpLoaded( this, e );
        } // OnHelpLoaded

        public void OnWidgetLayoutChanged()
        {
            // Derived collections are rebuilt first so handlers see the new electrodes, sensors
            // and pins. The event comes next, and then the widget XML and schematic flags are
            // written and committed.
            if( m_settings.GlobalEditMode )
                {
                UpdateWidgetData();

                ExecuteEvent( WidgetLayoutChanged );

                SetCommitParams();
                }
            }

        public void OnWidgetClockParamChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                ExecuteEvent( WidgetClockParamChanged );
                }
            }

        public void OnSlotLayoutChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // Scan slots are rebuilt and pins re-initialized before listeners run. The commit
                // comes last, so the instance receives the new layout.
                UpdateScanSlots();
                m_pins.Reinitialize();

                ExecuteEvent( SlotLayoutChanged );

                SetCommitParams();
                }
            }

        public void OnSlotParamChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                ExecuteEvent( SlotParamChanged );
                }
            }

        public void OnPinLayoutChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // Only the pins are re-initialized here; no commit follows, unlike the widget and
                // slot layout handlers.
                m_pins.Reinitialize();

                ExecuteEvent( PinLayoutChanged );
                }
            }

        public void OnAvailablePinCountChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                ExecuteEvent( AvailablePinCountChanged );
                }
            }

        /// <summary>
        /// Run when CSD Tuning Mode changed on the BASC page.
        /// </summary>
        public void OnCsdTuningModeChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                ExecuteEvent(CsdTuningModeChanged);
            }
        }

        /// <summary>
        /// Run when multi-frequency scan enable is changed.
        /// </summary>
        public void OnMultiFreqScanEnableChanged()
        {
            if (m_settings.GlobalEditMode)
            {
                // IDACs are recalculated before listeners hear of the change, so they read updated
                // values.
                UpdateIdacs();
                ExecuteEvent(MultiFreqScanEnableChanged);
            }
        }

        public void OnClockConfigChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                ExecuteEvent( ClockConfigChanged );
                }
            }

        public void OnCsdClockConfigChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // Update active mod/sense clocks after change
                m_toolQuery.SetCsdClockParams( m_settings.CsdModClockFreq, m_settings.CsdSenseClockSource );
                // The tool query first gets the requested mod frequency so the actual one can be
                // computed, and is then told the actual value. The sense-clock and suggestion
                // updates that follow therefore work from the frequency really obtained.
                m_clockQuery.UpdateActualCsdModClockFreq();
                m_toolQuery.SetCsdClockParams( m_clockQuery.ActualCsdModClockFreq, m_settings.CsdSenseClockSource );
                m_clockQuery.UpdateActualCsdSenseClockFreq();
                m_clockQuery.UpdateSuggestedSenseClockFreqs();

                ExecuteEvent( CsdClockConfigChanged );
                }
            }

        public void OnSnsCapClockConfigChanged()
        {
            if( m_settings.GlobalEditMode )
            {
                // Recalculates the self-test sense-capacitance mod clock before notifying; the
                // tool query is left unchanged.
                m_clockQuery.UpdateActualSelfTestSnsCapModClockFreq();

                ExecuteEvent( SnsCapClockConfigChanged );
            }
        }

        public void OnSnsCapSnsClockConfigChanged()
        {
            if( m_settings.GlobalEditMode )
            {
                // Recalculates only the self-test sense-capacitance sense clock; the mod clock is
                // left as it was.
                m_clockQuery.UpdateActualSelfTestSnsCapSnsClockFreq();

                ExecuteEvent( SnsCapSnsClockConfigChanged );
            }
        }

        public void OnCsdCommonSenseClockChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // Only the CSD sense clock is recalculated. The mod clock and the tool-query
                // settings stay as they were.
                m_clockQuery.UpdateActualCsdSenseClockFreq();

                ExecuteEvent( CsdCommonSenseClockChanged );
                }
            }

        public void OnIdacAutoCalibrateEnableChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // IDACs depend on the auto-calibration setting, so they are refreshed before
                // listeners run.
                UpdateIdacs();
                ExecuteEvent( IdacAutoCalibrateEnableChanged );
                }
            }

        public void OnCsdIdacCompEnableChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                ExecuteEvent( CsdIdacCompEnableChanged );
                }
            }

        public void OnCsdShieldPinCountChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                ExecuteEvent( CsdShieldPinCountChanged );
                }
            }

        public void OnCsxClockConfigChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // Update active mod/Tx clocks after change
                m_toolQuery.SetCsxClockParams( m_settings.CsxModClockFreq, m_settings.CsxTxClockSource );
                // Same two-step pattern as the CSD handler. The Tx clock and its suggested
                // frequencies are recalculated only after the tool query holds the actual mod
                // frequency.
                m_clockQuery.UpdateActualCsxModClockFreq();
                m_toolQuery.SetCsxClockParams( m_clockQuery.ActualCsxModClockFreq, m_settings.CsxTxClockSource );
                m_clockQuery.UpdateActualCsxTxClockFreq();
                m_clockQuery.UpdateSuggestedCsxTxClockFreqs();

                ExecuteEvent( CsxClockConfigChanged );
                }
            }

        public void OnCsxCommonTxClockChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // Only the CSX Tx clock is recalculated; the mod clock and tool query stay
                // unchanged.
                m_clockQuery.UpdateActualCsxTxClockFreq();

                ExecuteEvent( CsxCommonTxClockChanged );
                }
            }

        public void OnIsxClockConfigChanged()
        {
            if( m_settings.GlobalEditMode )
                {
                // Update active mod clock after change
                m_toolQuery.SetIsxClockParams( m_settings.IsxModClockFreq );
                // The tool query is set once, with the requested frequency. Only the mod clock and
                // the suggested Tx frequencies are recalculated after that.
                m_clockQuery.UpdateActualIsxModClockFreq();
                m_clockQuery.UpdateSuggestedIsxTxClockFreqs();

                ExecuteEvent( IsxClockConfigChanged );
                }
            }

        public void OnCsxMaxFingersChanged()
        {
            if ( m_settings.GlobalEditMode )
            {
                ExecuteEvent( CsxMaxFingersChanged );
            }
        }

        public void OnCentroidTypeChanged()
        {
            if ( m_settings.GlobalEditMode )
            {
                ExecuteEvent( CentroidTypeChanged );
            }
        }

        public void OnTwoFingerDetectionChanged()
        {
            if ( m_settings.GlobalEditMode )
            {
                ExecuteEvent( TwoFingerDetectionChanged );
            }
        }
        
        public void OnClockUpdated()
        {
            // Unlike the change handlers, this runs whatever the edit mode and refreshes all clock
            // parameters before notifying.
            m_clockQuery.UpdateClockParams();

            ExecuteEvent( ClockUpdated );
            }

        public void OnDesignUpdated()
        {
            // Also raised by the ToolQuery setter each time a tool query is attached.
            ExecuteEvent( DesignUpdated );
            }

        #endregion Events

        public void UpdateDesign(CyToolQuery toolQuery)
        {
            // Replacing the query through the setter refreshes pin counts and raises
            // DesignUpdated.
            ToolQuery = toolQuery;
        }

        /// <summary>
        /// Convenience function taking the instance and terminal queries
        /// </summary>
        /// <param name="instQuery"></param>
        /// <param name="termQuery"></param>
        public void UpdateDesign(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
        {
            ToolQuery = new CyCustomizerToolQuery(instQuery, termQuery);
        }

        public void GetWidgetDataXml()
        {
            // Loads rather than returns: the widget XML stored in settings replaces the widget
            // collection, and then derived data are rebuilt and ParamsImported is raised.
            string widgetData = m_settings.WidgetData;

            m_widgets = CySerializer.Deserialize<CyWidgetData>( widgetData, true );

            UpdateWidgetData();
            OnParamsImported();
            }

        public void SetWidgetDataXml()
        {
            // An empty widget collection is stored as an empty string instead of being serialized.
            if( m_widgets.Count > 0 )
                {
                string widgetData = CySerializer.Serialize( m_widgets );

                // We've saved one XML parameter with line-feeds within (stock topology data).
                // Replace these with spaces so the resulting schematic can be exported to netlist
                widgetData = widgetData.Replace( Environment.NewLine, " " );

                m_settings.WidgetData = widgetData;
                }
            else
                {
                m_settings.WidgetData = string.Empty;
                }
            }

        public void SetSchematicParams()
        {
            // With no widgets and the ADC off, a device supporting CSD is CSD-standalone.
            // ISX-standalone is possible only when that is false, so the two are never true
            // together.
            bool isCsdStandalone = m_widgets.Count == 0 && m_settings.AdcEnable == false && m_settings.IsCsdSupported == true;
            bool isIsxStandalone = !isCsdStandalone && m_widgets.Count == 0 && m_settings.AdcEnable == false && m_settings.IsIsxSupported == true;

            // CSD is enabled for CSD widgets or standalone use, but off whenever the 2x option is
            // set. For example, CSD widgets with Csd2xEnable true give CsdEnable false.
            m_settings.CsdEnable = (m_settings.HasCsdWidgets || isCsdStandalone) && !m_settings.Csd2xEnable;
            m_settings.CsxEnable = m_settings.HasCsxWidgets;
            m_settings.CsxMultiphaseTxEnable = m_widgets.HasMultiphaseCsxTxWidgets;
            m_settings.IsxEnable = m_settings.HasIsxWidgets | isIsxStandalone;

            // Pin parameters are set according to whether the ADC is enabled.
            m_pins.SetPinParams(m_settings.AdcEnable);

            SetGestureParams();
        }

        private void SetGestureParams()
        {
            bool isGesturesEnabled = m_settings.GestureEnable;
            // The first widget with gestures enabled supplies every gesture flag and the
            // edge-swipe timeout; later widgets are not consulted.
            var firstGestureEnabledWidget = m_widgets.FirstOrDefault(w => w.Gestures.Enabled);
            if ( firstGestureEnabledWidget == null )
            {
                // With no such widget, gestures count as off. The && short-circuits below then
                // keep the null widget from being dereferenced.
                isGesturesEnabled = false;
            }
            m_settings.ClickEnable = isGesturesEnabled && firstGestureEnabledWidget.Gestures.Click.Enabled;
            m_settings.OneFingerScrollEnable = isGesturesEnabled && firstGestureEnabledWidget.Gestures.OneFingerScroll.Enabled;
            m_settings.TwoFingerScrollEnable = isGesturesEnabled && firstGestureEnabledWidget.Gestures.TwoFingerScroll.Enabled;
            m_settings.OneFingerFlickEnable = isGesturesEnabled && firstGestureEnabledWidget.Gestures.OneFingerFlick.Enabled;
            m_settings.OneFingerEdgeSwipeEnable = isGesturesEnabled && firstGestureEnabledWidget.Gestures.OneFingerEdgeSwipe.Enabled;
            m_settings.TwoFingerZoomEnable = isGesturesEnabled && firstGestureEnabledWidget.Gestures.TwoFingerZoom.Enabled;
            m_settings.OneFingerRotateEnable = isGesturesEnabled && firstGestureEnabledWidget.Gestures.OneFingerRotate.Enabled;
            // Without gestures, the timeout falls back to 2000. Otherwise the widget's value is
            // narrowed to ushort.
            m_settings.OneFingerEdgeSwipeTimeoutInterval = isGesturesEnabled ? (ushort)firstGestureEnabledWidget.Gestures.OneFingerEdgeSwipe.F1_EdgeSwipe_TimeoutInterval : (ushort)2000;
            // These two flags look at all widgets, unlike the per-gesture flags above.
            m_settings.GestureGlobalEnable = HasGestures;
            m_settings.BallisticMultiplierEnable = HasBallisticMultiplier;
        }

        public void SetCommitParams()
        {
            // Runs only in edit mode. Widgets are serialized into settings first and schematic
            // flags derived next, so a single commit sends both.
            if( m_settings.GlobalEditMode )
                {
                SetWidgetDataXml();
                SetSchematicParams();

                // CommitParamExprs throws an exception if inst is null (we call it outside of the test)
                if( m_inst != null )
                    {
                    m_inst.CommitParamExprs();
                    }
                }
            }

        public void UpdateWidgetData()
        {
            // Settings flags are refreshed from the widget collection first. Electrodes are
            // gathered before pins, which are initialized from them. Sensors are created per
            // widget, and scan slots are rebuilt last.
            UpdateSettings();
            UpdateWidgets();
            UpdateElectrodes();
            UpdatePins();
            UpdateIdacs();
            UpdateSensors();
            UpdateScanSlots();
            }

        private void UpdateSettings()
        {
            m_settings.HasCsdWidgets = m_widgets.HasCsdWidgets;
            m_settings.HasCsxWidgets = m_widgets.HasCsxWidgets;
            m_settings.HasIsxWidgets = m_widgets.HasIsxWidgets;
            m_settings.HasModIsxClk = m_widgets.HasModIsxClk;
            }

        private void UpdateWidgets()
        {
            foreach( CyWidget widget in m_widgets )
                {
                // Gives each widget's properties and gestures a reference to this object and its
                // settings.
                widget.Properties.SetParameters( this );
                widget.Gestures.SetWidget( widget, this );
                }
            }

        private void UpdateElectrodes()
        {
            // The list is created once and reused. Clearing it instead of replacing it keeps any
            // reference taken through Electrodes pointing at the current contents.
            if( m_electrodes == null )
                {
                m_electrodes = new List<CyElectrode>();
                }

            m_electrodes.Clear();

            foreach( CyWidget widget in m_widgets )
                {
                m_electrodes.AddRange( widget.Electrodes );
                }

            foreach( CyElectrode electrode in m_electrodes )
                {
                // Parameters are set only after the whole list is built.
                electrode.Properties.SetParameters( this );
                }
            }

        private void UpdatePins()
        {
            // Normally built by the constructor already. It is recreated from the current settings
            // only if missing.
            if( m_pins == null )
                {
                m_pins = new CyPinData( m_settings );
                }

            // Needs m_electrodes filled, which UpdateElectrodes guarantees when called first.
            m_pins.Initialize( m_electrodes );
            }

        private void UpdateIdacs()
        {
            foreach( CyWidget widget in m_widgets )
                {
                // Each widget's IDAC values are updated before those of its electrodes.
                widget.Properties.UpdateIdacs();
                foreach( CyElectrode electrode in widget.Electrodes )
                    {
                    electrode.Properties.UpdateIdacs();
                    }
                }
            }

        private void UpdateSensors()
        {
            if( m_sensors == null )
                {
                m_sensors = new List<CySensor>();
                }

            m_sensors.Clear();
            foreach( CyWidget widget in m_widgets )
                {
                // Each widget rebuilds its sensors before they are collected, so the flat list
                // never holds sensors from a previous layout.
                widget.InitializeSensors();
                m_sensors.AddRange( widget.Sensors );
                }

            foreach( CySensor sensor in m_sensors )
                {
                sensor.Properties.SetParameters( this );
                }
            }

        public void UpdateWidgetsScanTimes()
        {
            foreach( CyWidget widget in m_widgets )
                {
                // Not part of UpdateWidgetData; callers that need fresh scan times run this
                // separately.
                widget.Properties.UpdateScanTime();
                }
            }

        private void UpdateScanSlots()
        {
            if( m_scanSlots == null )
                {
                // Created lazily if missing and then asked to rebuild its slots from the current
                // widgets.
                m_scanSlots = new CyScanSlotData( this );
                }

            m_scanSlots.UpdateScanSlots();
            }

        public string GetConfigXml()
        {
            // Serializes the whole object. The XML holds only Settings and Widgets, because every
            // other public member carries XmlIgnore.
            return CySerializer.Serialize( this );
        }

        /// <summary>
        /// 1) Show "Save As" dialog with defined fileName
        /// 2) Save configuration data into XML file
        /// </summary>
        public CyCustErr SaveConfigToXml( string fileName = null )
        {
            // With no file name, a save dialog is shown, preset to "<InstanceName>_Configuration".
            // A cancel or dialog error returns that error and writes nothing.
            if( fileName == null )
                {
                fileName = string.Format( "{0}_Configuration", m_settings.InstanceName );

                CyCustErr err = CyFileUtils.TrySaveFileDialog( "XML files (*.xml)|*.xml|All files (*.*)|*.*", ref fileName );
                if( err.IsNotOk )
                    {
                    // Show error during export process or user cancel exporting
                    return err;
                    }
                }

            string widgetData = GetConfigXml();

            // An empty serialization result is reported as an error instead of writing an empty
            // file.
            if( string.IsNullOrEmpty( widgetData ) )
                {
                var error = new CyCustErr( "Cannot serialize component configuration to XML format" );
                return error;
                }

            return CyFileUtils.WriteToFile( fileName, widgetData );
            }

        /// <summary>
        /// 1) Load XML and Deserialize CapSense configuration data from XML file.
        /// 2) Update configuration data with XML data loaded
        /// </summary>
        /// <param name="fileName">Default on null will show "Open File" dialog. If not null XML is retrieved from this file instead.</param>
        public CyCustErr LoadConfigFromXml( string fileName = null )
        {
            CyCustErr err;
            string xmlData;

            if( fileName == null )
                {
                // With no file name, an open dialog picks the file. A cancel or dialog error is
                // returned before any reading.
                err = CyFileUtils.TryOpenFileDialog( "XML files (*.xml)|*.xml|All files (*.*)|*.*", out fileName );
                if( err.IsNotOk )
                    {
                    return err;
                    }
                }

            err = CyFileUtils.ReadFromFile( fileName, out xmlData );
            if( err.IsNotOk )
                {
                return err;
                }

            // Deserialized into a separate staging object through the parameterless constructor,
            // so the current configuration stays untouched until LoadFromObject accepts it.
            CyParameters staging = CySerializer.Deserialize<CyParameters>( xmlData, true );

            return LoadFromObject( staging );
            }

        private CyCustErr LoadFromObject( CyParameters param )
        {
            // A null object, or one missing settings or widgets, is rejected before any state
            // changes.
            if( param == null || param.Settings == null || param.Widgets == null )
                {
                return( new CyCustErr( "Deserialized configuration in not serialized" ) );
                }

            // Load settings and widget data
            m_settings = param.Settings;
            // The staging object's settings and widgets are adopted as they are, and all derived
            // collections are rebuilt from them.
            m_widgets = param.Widgets;

            UpdateWidgetData();

            // Sync Data from Widgets with IP data
            m_settings.Inst = m_inst;
            // Imported settings carry no instance link. It is attached, and edit mode is forced
            // on, before the values are pushed to the symbol.
            m_settings.GlobalEditMode = true;
            CyCustErr err = m_settings.SetImportedDataToSymbol();
            // On failure, the message is shown here and the error returned. The settings and
            // widgets have already been replaced by then.
            if( err.IsNotOk )
                {
                CyUtils.ShowErrorMessage( Resources.ConfigImportFailedItems, err.Message );
                // Loaded already with information messages about imported problems
                return err;
                }

            // Clocks are refreshed before the commit so the committed values reflect the imported
            // configuration. Listeners and the UI refresh come last.
            m_clockQuery.UpdateClockParams();

            SetCommitParams();

            OnParamsImported();

            // Cause a re-read of design pins, clock params, etc.
            OnUpdateUI();

            return CyCustErr.Ok;
            }

        /// <summary>
        /// Saves pins, clocks and registers data to XML in register map format
        /// </summary>
        /// <param name="showStatus">If true will display Error or Ok message.</param>
        /// <param name="fileName">Default on null will show "Save As" dialog. If not null XML is saved to this file instead.</param>
        public CyCustErr SaveRegMapToXml( bool showStatus = true, string fileName = null )
        {
            // Starts as Ok so that, when a file name is given, export proceeds without a dialog.
            CyCustErr err = CyCustErr.Ok;

            if( fileName == null )
                {
                fileName = string.Format( "{0}_RegisterMap", m_settings.InstanceName );

                err = CyFileUtils.TrySaveFileDialog( "XML files (*.xml)|*.xml|All files (*.*)|*.*", ref fileName );
                }

            if( err.IsOk )
                {
                // An empty generator result becomes an error instead of writing an empty file.
                string xmlData = CyRegXmlGen.SaveToXml( this );

                if( string.IsNullOrEmpty( xmlData ) )
                    {
                    err = new CyCustErr( "Cannot save register map to XML format" );
                    }
                else
                    {
                    err = CyFileUtils.WriteToFile( fileName, xmlData );
                    }
                }

            // When requested, the status box reports whichever result err holds, including an
            // error returned by the dialog.
            if( showStatus == true )
                {
                ShowRegMapExportStatus( err, "XML", fileName );
                }

            return err;
            }

        /// <summary>
        /// Saves pins, clocks and registers data to PDF in register map format
        /// </summary>
        /// <param name="showStatus">If true will display Error or Ok message.</param>
        /// <param name="fileName">Default on null will show "Save As" dialog. If not null PDF is saved to this file instead.</param>
        public CyCustErr SaveRegMapToPdf( bool showStatus = true, string fileName = null )
        {
            CyCustErr err = CyCustErr.Ok;

            if( fileName == null )
                {
                fileName = string.Format( "{0}_RegisterMap", m_settings.InstanceName );

                err = CyFileUtils.TrySaveFileDialog( "PDF files (*.pdf)|*.pdf|All files (*.*)|*.*", ref fileName );
                }

            if( err.IsOk )
                {
                // The register-map report object writes the PDF directly and returns its own
                // error.
                var pdfReport = new CyRegPdfMap( this );
                err = pdfReport.SaveToPdf( fileName );
                }

            if( showStatus == true )
                {
                ShowRegMapExportStatus( err, "PDF", fileName );
                }

            return err;
            }

        /// <summary>
        /// Saves pins, clocks and registers data to RTF in register map format
        /// </summary>
        /// <param name="showStatus">If true will display Error or Ok message.</param>
        /// <param name="fileName">Default on null will show "Save As" dialog. If not null RTF is saved to this file instead.</param>
        public CyCustErr SaveRegMapToRtf( bool showStatus = true, string fileName = null )
        {
            CyCustErr err = CyCustErr.Ok;

            if( fileName == null )
                {
                fileName = string.Format( "{0}_RegisterMap", m_settings.InstanceName );

                err = CyFileUtils.TrySaveFileDialog( "RTF files (*.rtf)|*.rtf|All files (*.*)|*.*", ref fileName );
                }

            if( err.IsOk )
                {
                // The same report class produces the RTF form through SaveToRtf.
                var rtfReport = new CyRegPdfMap( this );
                err = rtfReport.SaveToRtf( fileName );
                }

            if( showStatus == true )
                {
                ShowRegMapExportStatus( err, "RTF", fileName );
                }

            return err;
            }

        private static void ShowRegMapExportStatus( CyCustErr err, string format, string fileName )
        {
            if( err.IsOk )
                {
                // For example, format "PDF" and file "map.pdf" give "PDF register map was
                // successfully saved as map.pdf".
                MessageBox.Show(
                    string.Format( "{0} register map was successfully saved as {1}", format, fileName ),
                    "Register map export complete",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information );
                }
            else
                {
                // The error message goes on its own line after the format and file name.
                MessageBox.Show(
                    string.Format( "{0} register map export to {1} failed with the following error:{2}{3}",
                        format, fileName, Environment.NewLine, err.Message ),
                    "Register map export failed",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error );
                }
            }

        public CyESymbolType GetSymbolType()
        {
            // Derived on each call from the support flags in settings together with IsP4.
            return CyCsUtils.GetSymbolType(m_settings.IsCapSenseSupported, m_settings.IsAdcSupported, m_settings.IsIsxSupported, IsP4);
        }

        public CyWidget CreateWidget( CyEWidgetType type, CyESensingMode mode = CyESensingMode.CSD )
        {
            CyWidget newWidget = new CyWidget( type );

            // The widget is named and given parameters before any mode change, so ChangeMode works
            // on a configured widget. It is added to the collection before the clock fix-ups, then
            // handed the resource table.
            newWidget.Name = m_widgets.GetDefaultWidgetName( newWidget.Type );
            newWidget.Properties.SetParameters( this );

            // Change from the proper internal default sensing mode if needed
            if( mode != newWidget.Mode )
                {
                newWidget.ChangeMode( mode );
                }
            m_widgets.Add( newWidget );

            m_clockQuery.FixupWidgetClockFreqs( newWidget );
            m_clockQuery.UpdateAllActualClockFreq( newWidget );

            newWidget.LoadResourceDb( m_resourceDb );

            return newWidget;
            }

        public CyESensingMode GetDefaultSensingMode()
        {
            // Preference order is CSD, then CSX, with ISX as the fallback when neither is
            // supported.
            if( this.Settings.IsCsdSupported )
                return CyESensingMode.CSD;

            if( this.Settings.IsCsxSupported )
                return CyESensingMode.CSX;

            return CyESensingMode.ISX;
        }

        public CyEWidgetType GetDefaultWidgetType()
        {
            // Button when CSD is supported, otherwise Proximity.
            if( this.Settings.IsCsdSupported )
                return CyEWidgetType.Button;

            return CyEWidgetType.Proximity;
        }

        public void LoadResourceDb()
        {
            string dir = m_toolQuery.GetComponentDirectory();

            // The CSV is named after the component namespace and sits in the component directory,
            // for example "CapSense_P4_v7_0.csv".
            string file = string.Format( "{0}.csv", GetComponentName() );
            string path = Path.Combine( dir, file );

            // Widgets receive the table and HelpLoaded is raised only when the load succeeds. The
            // IsxEnable setting is passed to the loader.
            if (m_resourceDb.LoadCsvFromFile(path, Settings.IsxEnable))
            {
                m_widgets.ForEach((CyWidget widget) => widget.LoadResourceDb(m_resourceDb));
                OnHelpLoaded(new CyResourceEventArgs(m_resourceDb));
            }
        }

        public void OnCustomizerLoad(IWin32Window owner)
        {
            // Nothing happens for the ADC symbol type. Otherwise the tuner merge runs first, then
            // clocks, and pin counts are queried and announced last.
            if (GetSymbolType() != CyESymbolType.ADC)
            {
                MergeTunerConfig(owner);
                OnClockUpdated();

                // Report the total available pin count for resource counting purposes
                m_toolQuery.QueryPinCounts();
                OnAvailablePinCountChanged();
            }
        }

        private void MergeTunerConfig(IWin32Window owner)
        {
            // Only a completed merge rebuilds derived data, writes the widget XML and refreshes
            // the UI. The stored tuner widget data is cleared either way.
            if (CyTunerDiff.MergeTunerConfig(this, CyEMergeMode.Graphical, owner) == CyEMergeStatus.MergeDone)
            {
                UpdateWidgetData();
                SetWidgetDataXml();
                OnUpdateUI();
            }
            m_settings.TunerWidgetData = string.Empty;
        }

        /// <summary>
        /// Globally queries if a feature is supported on the selected target.
        /// </summary>
        /// <param name="feature">Feature to be queried</param>
        /// <returns>If the feature is supported</returns>
        public bool IsFeatureSupported(CyEFeature feature)
        {
            // Features in the selection list are decided by the selection target alone, without
            // passing the feature. Other features go to the P4 or P6 table, chosen by IsP4.
            if (CyFeatureSet.m_selFeatureList.Contains(feature))
            {
                return CyFeatureSet.IsFeatureSupportedSel(m_currentTargetSel);
            }
            else
            {
                if (IsP4)
                {
                    return CyFeatureSet.IsFeatureSupportedP4(feature, m_currentTargetP4);
                }
                else
                {
                    return CyFeatureSet.IsFeatureSupportedP6(feature, m_currentTargetP6);
                }
            }
        }

        public bool GetTotalAvailablePinsCount(out int totalCount)
        {
            // A negative count from the tool query makes the method return false. For example, 12
            // pins on CSD0 and 10 on CSD1 in a dual-block design give 22 and true.
            totalCount = 0;

            int availableCount = m_toolQuery.GetAvailablePinsCount(CyECsdBlock.CSD0);
            if (availableCount < 0)
            {
                return false;
            }

            totalCount += availableCount;

            // The second block's pins count only when IsDualBlock holds.
            if (IsDualBlock())
            {
                availableCount = m_toolQuery.GetAvailablePinsCount(CyECsdBlock.CSD1);
                if (availableCount < 0)
                {
                    return false;
                }

                totalCount += availableCount;
            }

            return true;
        }

        public bool IsDualBlock()
        {
            // Needs at least two hardware blocks, plus either CSD widgets with Csd2xEnable or CSX
            // widgets with Csx2xEnable. A 2x flag without widgets of that type gives false.
            if (m_toolQuery.BlockCount < 2)
            {
                return false;
            }
            else if (m_settings.HasCsdWidgets && m_settings.Csd2xEnable)
            {
                return true;
            }
            else if (m_settings.HasCsxWidgets && m_settings.Csx2xEnable)
            {
                return true;
            }
            return false;
        }

        public CyCustErr CheckValidCsdInactiveSensorConnection()
        {
            // Connecting inactive sensors to the shield needs the CSD0 shield, or the CSD1 shield
            // with Csd2xEnable set.
            if (m_settings.CsdInactiveSensorConnection == CyESensorConnection.Shield)
            {
                if (!(m_settings.Csd0ShieldEnable || (m_settings.Csd2xEnable && m_settings.Csd1ShieldEnable)))
                {
                    return new CyCustErr(Resources.CsdShieldConnectionUnavailable);
                }
            }
            return CyCustErr.Ok;
        }

        public CyCustErr CheckValidCsxInactiveSensorConnection()
        {
            // Accepts every CSX setting.
            return CyCustErr.Ok;
        }

        public CyRange GetShieldCountRange(CyECsdBlock block)
        {
            int min = 1;
            int offset = 0;
            // A count below 1 is treated as unbounded. For example, 6 available pins give 1..6,
            // while 0 or a negative count give 1..int.MaxValue.
            int max = m_toolQuery.GetAvailablePinsCount(block);
            
            if (max < 1)
            {
                max = int.MaxValue;
            }
            
            return new CyRange(min, offset, max);
        }

        public bool IsCsxMaxFingersSupported()
        {
            return m_widgets.HasCsxTouchpads;
        }

        /// <summary>
        /// Lazy iterator: checks run only as the result is enumerated, in this order, and each
        /// failing check adds one entry. Clock checks come last and are skipped while the HF clock
        /// frequency is unknown.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs()
        {
            // && binds tighter than ||. This errors when there are no blocks while sensing is
            // supported, or when IsCsdv2Die is false while the ADC is supported.
            if (m_toolQuery.BlockCount < 1 && m_settings.IsCapSenseSupported
                || !m_toolQuery.IsCsdv2Die && m_settings.IsAdcSupported)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                    string.Format(Resources.CapsenseNotSupportedFmt, GetComponentDisplayName()));
            }

            // With fewer than two blocks, each enabled 2x option gives its own error.
            if (m_toolQuery.BlockCount < 2)
            {
                if (m_settings.Csd2xEnable)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        string.Format("{0}: {1}", Resources.CsdSettings, Resources.Csd2xUnsupported));
                }

                if (m_settings.Csx2xEnable)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        string.Format("{0}: {1}", Resources.CsxSettings, Resources.Csx2xUnsupported));
                }
            }

            // Informational only: multi-frequency scan on P4 produces a note, not an error.
            if (IsP4 && m_settings.MultiFreqScanEnable)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.INFO, Resources.MultiFreqScanInfo);
            }

            if (m_settings.HasCsdWidgets)
            {
                // Errors when CSX widgets coexist with an enabled shield tank, on CSD0 or on CSD1
                // in dual-channel CSD mode, while IsCsdV2 holds.
                if (m_settings.HasCsxWidgets
                    && m_toolQuery.IsCsdV2
                    && ((m_settings.Csd0ShieldEnable && m_settings.Csd0ShieldTankEnable) 
                        || (m_settings.IsDualChannelEnabled(CyESensingMode.CSD)
                            && m_settings.Csd1ShieldEnable
                            && m_settings.Csd1ShieldTankEnable)))
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        string.Format("{0}: {1}", Resources.CsdSettings, Resources.ShieldTankCsxError));
                }

                // The sense-clock source warning is reported as INFO, not ERROR.
                CyCustErr err = m_clockQuery.GetCsdSenseClockSourceWarning();
                if (err.IsNotOK)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.INFO,
                        string.Format("{0}: {1}", Resources.CsdSettings, err.Message));
                }
            }

            if (m_settings.HasCsxWidgets)
            {
                if (!m_toolQuery.IsCsxSupported)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        Resources.CsxUnsupported);
                }

                if (!m_settings.CsxIdacAutoCalibrateEnable)
                {
                    // Manual IDAC values are range-checked only when auto-calibration is off. The
                    // range depends on IsCsdV2, and each CSX sensor out of range gives one error.
                    CyRange csxIdacRange = CyConst.R_IDAC_CSX(m_toolQuery.IsCsdV2);

                    foreach (var sensor in Sensors)
                    {
                        if (sensor.Widget.IsCsx)
                        {
                            CyCustErr idacError = sensor.Idac.CheckValidValue(csxIdacRange);
                            if (idacError.IsNotOk)
                            {
                                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                                    string.Format("{0}: {1}", Resources.WidgetDetails, idacError.Message));
                            }
                        }
                    }
                }
            }

            CyESymbolType symbolType = CyCsUtils.GetSymbolType(m_settings.IsCapSenseSupported,
                m_settings.IsAdcSupported, m_settings.IsIsxSupported, IsP4);

            // ISX checks also run for the MagSense and Senzei symbol types, even with no ISX
            // widgets.
            if (m_settings.HasIsxWidgets
                || symbolType == CyESymbolType.MagSense
                || symbolType == CyESymbolType.Senzei)
            {
                if (!m_toolQuery.IsIsxSupportedByDevice)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        Resources.IsxUnsupported);
                }

                if (!m_settings.IsxIdacAutoCalibrateEnable)
                {
                    // As with CSX, each ISX sensor whose manual IDAC falls outside the fixed ISX
                    // range yields one error.
                    CyRange isxIdacRange = CyConst.R_IDAC_ISX;

                    foreach (var sensor in Sensors)
                    {
                        if (sensor.Widget.IsIsx)
                        {
                            CyCustErr idacError = sensor.Idac.CheckValidValue(isxIdacRange);
                            if (idacError.IsNotOk)
                            {
                                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                                    string.Format("{0}: {1}", Resources.WidgetDetails, idacError.Message));
                            }
                        }
                    }
                }

                int maxPinCount = m_settings.IsxPinCountRx;
                // An IndSenseCount instance value above zero overrides the tool query's limit. For
                // example, IndSenseCount 4 with 6 Rx pins gives an error naming max = 4, needed =
                // 6.
                int deviceMaxPinCount = m_inst.GetValue<int>("IndSenseCount") > 0 ? m_inst.GetValue<int>("IndSenseCount") : m_toolQuery.MaxIsxSensors;
                if (maxPinCount > deviceMaxPinCount)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        string.Format("Maximum number of MagSense sensors exceeded. (max = {0}, needed = {1}).",
                            deviceMaxPinCount, maxPinCount));
                }
            }

            // Without gesture support, each advanced feature in use gets its own error: gestures,
            // ballistic multiplier, advanced centroid and AIIR filter.
            if (!m_toolQuery.IsGestureSupported)
            {
                if (HasGestures)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        Resources.GestureSupportedDrc);
                }
                if (HasBallisticMultiplier)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        Resources.BallisticMultiplerSupportedDrc);
                }
                if ( Widgets.HasAdvancedCentroidWidgets )
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        Resources.AdvancedCentroidSupportedDrc);
                }
                if ( Widgets.HasAIIRFilterEnabledWidgets )
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR,
                        Resources.AIIRFilterSupportedDrc);
                }
            }

            if (!m_clockQuery.IsHfClkKnown)
            {
                // Ends enumeration here, so clock DRCs are not produced.
                yield break;
            }

            foreach (var info in m_clockQuery.GetClockDRCs())
            {
                yield return info;
            }
        }

        /// <summary>
        /// Constant true, so every IsP4 test in this class takes its P4 branch.
        /// </summary>
        public static bool IsP4 { get { return true; } }

        public static string GetComponentDisplayName(CyESymbolType symbolType)
        {
            if (IsP4)
            {
                // Maps each symbol type to its display name. Any other value, such as None, throws
                // ArgumentException.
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
                    case CyESymbolType.Senzei:
                        return "Senzei";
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

        public static string GetComponentName()
        {
            // The namespace of the customizer type serves as the component name, for resource and
            // version lookups alike.
            return typeof(CapSense_P4_v7_0.CyCustomizer).Namespace;
        }

        public static string GetComponentVersion()
        {
            string name = GetComponentName();
            // Takes the text after the last "_v". For example, "CapSense_P4_v7_0" gives "7_0".
            return name.Substring( name.LastIndexOf( "_v", StringComparison.InvariantCulture ) + 2 );
        }

        private static string GetDatasheetFileName(CyESymbolType symbolType)
        {
            if (IsP4)
            {
                // CapSense_ADC and ADC share one datasheet, and unlisted types fall back to the
                // CapSense one. With version "7_0", CapSense gives "CapSense_P4_v7_0.pdf".
                switch (symbolType)
                {
                    case CyESymbolType.CapSense:
                        return string.Format("CapSense_P4_v{0}.pdf", GetComponentVersion());
                    case CyESymbolType.CapSense_ADC:
                    case CyESymbolType.ADC:
                        return string.Format("CapSense_P4_ADC_v{0}.pdf", GetComponentVersion());
                    case CyESymbolType.MagSense:
                        return string.Format("MagSense_P4_v{0}.pdf", GetComponentVersion());
                    case CyESymbolType.Senzei:
                        return string.Format("Senzei_P4_v{0}.pdf", GetComponentVersion());
                    default:
                        return string.Format("CapSense_P4_v{0}.pdf", GetComponentVersion());
                }
            }
            return string.Format("CapSense_v{0}.pdf", GetComponentVersion());
        }

        public string GetDatasheetPath()
        {
            // The datasheet is expected in the same component directory that LoadResourceDb reads
            // from.
            string dir = m_toolQuery.GetComponentDirectory();
            string file = GetDatasheetFileName(GetSymbolType());

            return Path.Combine(dir, file);
        }

        #region Post-deserialization handler

        public void ExecutePostDeserialization()
        {
            // Only the widget collection needs post-deserialization work here; it is skipped when
            // no widgets were read.
            if( m_widgets != null )
                {
                m_widgets.ExecutePostDeserialization();
                }
            }
        #endregion

        #region Private functions

        private bool IsCorrectSensorsForSelfTestBaselineRawCountRange()
        {
            // True when any CSD, CSX or ISX widget exists.
            return m_settings.HasCsxWidgets || m_settings.HasCsdWidgets || m_settings.HasIsxWidgets;
        }

        private bool IsCorrectSensorsForSelfTestSnsShort()
        {
            // False only when ISX widgets exist without CSD or CSX widgets. With no widgets at all
            // it returns true.
            return m_settings.HasCsxWidgets || m_settings.HasCsdWidgets || !m_settings.HasIsxWidgets;
        }

        private bool IsCorrectSensorsForSelfTestSelfTestSnsCap()
        {
            // Same rule as the short-test check: only a design holding just ISX widgets returns
            // false.
            return m_settings.HasCsxWidgets || m_settings.HasCsdWidgets || !m_settings.HasIsxWidgets;
        }

        #endregion
    } // CyParameters
} // namespace CapSense
