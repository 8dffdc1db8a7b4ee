/*
 * Turns the component's widget and scan-slot configuration into generated C text, such as array
 * initializers, #define lists and code fragments, and stores each piece in a caller-supplied
 * dictionary under a template parameter name. The constructor does all the analysis up front. It
 * puts generic widgets last, collects the terminals used by complex scan slots, counts widgets per
 * API type, and derives the centroid counts, debounce offsets, checksum, immunity count and clock
 * dividers. The Collect methods then only read those results. Each public Collect method adds its
 * keys with Dictionary.Add, so calling one twice on the same dictionary throws on the duplicate
 * key. CollectApiCFile runs ApiCollectCVariablesCommon, which sets the port-pin table size that
 * CollectGeneralParameters reports, so that value stays 0 unless the C file parameters are
 * collected first.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Any dummy widget the constructor adds goes into the package's own widget collection through
    /// AddWidget, not into a private copy, so later readers of that collection see it too.
    /// </summary>
    public class CyAPIGenerator
    {
        /// <summary>
        /// Dictionary key under which CollectApiHFile stores the generated include lines.
        /// </summary>
        private const string PA_INCLUDE = "Include";
        /// <summary>
        /// Dictionary key for the common and per-sensor #define text built by CollectApiHFile.
        /// </summary>
        private const string PA_DEFINE_CONSTANTS = "DefineConstants";
        /// <summary>
        /// Dictionary key under which CollectApiCSHLHFile stores the widget defines, counts, filter
        /// masks and index bounds.
        /// </summary>
        private const string PA_CSHL_H_FILE = "writerCSHLHFile";
        /// <summary>
        /// Suffix joined to the instance name to form an include file name, as in
        /// &lt;instance&gt;_IntClock.h; the other SH_ include suffixes below work the same way.
        /// </summary>
        private const string SH_INT_CLK = "IntClock";
        private const string SH_COMP = "CompCH";
        private const string SH_AMUX = "AMuxCH";
        /// <summary>
        /// Middle part of every pin macro name in the port tables, as in
        /// &lt;instance&gt;_Sns__&lt;terminal&gt;__PC.
        /// </summary>
        private const string SH_CSPORT = "Sns";
        private const string SH_REF_VDAC = "VdacRefCH";
        /// <summary>
        /// Name of the placeholder button added when the configuration has no widgets;
        /// ApiCollectCVariablesCommon checks for this name to write a 0 pin shift.
        /// </summary>
        private const string DUMMY_WIDGET = "DummyWidget";
        /// <summary>
        /// Port table size used when the device's family member name has no entry in numOfPinsDic.
        /// </summary>
        private const int NUM_OF_PINS_DEFOULT = 1;
        /// <summary>
        /// Multiplier applied to button widgets in the high-immunity sensor count, and the base of
        /// the 3 * 3 + 1 = 10 zero entries padded onto the raw-data and sensor-count tables.
        /// </summary>
        private const byte IMMUNITY_CHANN_NUM = 3;
        /// <summary>
        /// Mask applied by AddToCheckSum whenever either byte of the sum reaches 0xFF; it clears
        /// bit 15 and bit 0.
        /// </summary>
        private const ushort CHECK_SUM_FINAL_MASK = 0x7FFE;


        /// <summary>
        /// Number of port register entries emitted for each listed family member name; any other
        /// name falls back to NUM_OF_PINS_DEFOULT.
        /// </summary>
        private static Dictionary<string, int> numOfPinsDic = new Dictionary<string, int>()
        {
            {"PSoC4_1",4},
            {"PSoC4_2",13},
            {"PSoC4_3",7},
            {"PSoC4_4",8},
            {"PSoC4A",5}
        };

        /// <summary>
        /// Selects which register family ApiCollectRegistersDefinitions writes defines for.
        /// </summary>
        private enum CyERegisterType
        {
            HISIOM,
            CONFIG,
            DATA
        }

        /// <summary>
        /// Prefix of every generated C identifier and macro, copied from the settings.
        /// </summary>
        public string m_instanceName;

        /// <summary>
        /// Sum of linear sliders, radial sliders and touchpad entries. The code treats the first
        /// this many entries of m_listWidgetCSHL as the centroid widgets when it writes the
        /// hysteresis, debounce, centroid multiplier and position filter tables.
        /// </summary>
        public int m_widgetsWithCentroids = 0;
        /// <summary>
        /// Centroid widget count plus the gesture trackpad count; a gesture trackpad is already in
        /// the Touchpad count, so it is counted twice here.
        /// </summary>
        public int m_numberOfCentroids = 0;
        /// <summary>
        /// Set to the number of full scan slots and emitted as TOTAL_SCANSLOT_COUNT.
        /// </summary>
        public int m_totalScanSlotLayers;
        /// <summary>
        /// Index of the spare debounce counter, emitted as UNUSED_DEBOUNCE_COUNTER_INDEX; it is -1
        /// only until the constructor sets it.
        /// </summary>
        private int m_debounceMaxOffset = -1;


        /// <summary>
        /// Widget counts indexed by CyWidgetAPITypes value, one slot per enum name, filled by the
        /// constructor and read through GetWidgetCount.
        /// </summary>
        private int[] m_widgetsCount = new int[Enum.GetNames(typeof(CyWidgetAPITypes)).Length];
        /// <summary>
        /// Set by the constructor to "const " under manual tuning and to an empty string otherwise,
        /// then prefixed to the tuning tables so they are const only in manual mode.
        /// </summary>
        private string m_constTuner = " ";

        /// <summary>
        /// Distinct terminals of complex scan slots whose widget type supports complex slots. Their
        /// port table entries follow all scan-slot entries, and FillIndexTable numbers them from
        /// m_listSS.Count upward.
        /// </summary>
        private List<CyTerminal> m_listDedicatedTerminals = new List<CyTerminal>();

        /// <summary>
        /// Modulator divider used for the sample clock table; stays 1 unless auto tuning sets it
        /// from the IMO frequency.
        /// </summary>
        private ushort m_modulatorDiv = 1;
        /// <summary>
        /// Analog switch divider used for the sense clock table; stays 1 unless auto tuning sets it
        /// to 8 or 16.
        /// </summary>
        private ushort m_analogSwitchDiv = 1;
        /// <summary>
        /// 16-bit configuration checksum built by the AddToCheckSum calls in the constructor and
        /// emitted by CollectApiHFile.
        /// </summary>
        public ushort m_checkSum = 0;

        /// <summary>
        /// True when at least one linear slider is diplexed; adds the diplex argument to centroid
        /// calls and turns on the diplex table.
        /// </summary>
        private bool m_isDiplexSlider;
        /// <summary>
        /// True when any slider or touchpad exists; gates the centroid multiplier table.
        /// </summary>
        private bool m_isAnyCentroid;
        /// <summary>
        /// Result of IsAloneSlider; when false, centroid calls get an extra widget type argument.
        /// </summary>
        private bool m_isSliderAlone;
        /// <summary>
        /// Set only when the constructor added the dummy widget; pin macros and the port, pc and
        /// mask entries are then written as 0.
        /// </summary>
        private bool m_isEmptyCapSense;

        /// <summary>
        /// All scan slots in scan order; the per-sensor tables and SENSOR defines are indexed by
        /// position in this list.
        /// </summary>
        public List<CyScanSlot> m_listSS;
        /// <summary>
        /// Every widget, with non-generic widgets first in their original order and generics
        /// appended after them; widget indexes in the generated tables refer to this order.
        /// </summary>
        public List<CyWidget> m_listWidget;
        /// <summary>
        /// Only the non-generic widgets, in the same order as the head of m_listWidget, so index i
        /// names the same widget in both lists for any i below this list's count.
        /// </summary>
        public List<CyWidget> m_listWidgetCSHL;

        public CyCSSettings m_settings;
        public CyCSParameters m_packParams;

        /// <summary>
        /// OR of the position filter masks of all non-generic widgets; when 0, the posFiltersMask
        /// and posFiltersData tables are not written.
        /// </summary>
        private byte m_posFiltersMask = 0;

        /// <summary>
        /// Position filter mask of the first gesture trackpad that has filter properties, and 0
        /// when there is none.
        /// </summary>
        public volatile byte m_touchPadFiltersInitialMask = 0;

        /// <summary>
        /// Length of the low-baseline-reset table and of the padded auto sensitivity table; it
        /// equals the scan slot count unless immunity is High.
        /// </summary>
        int m_totalImmunityNum = 0;

        /// <summary>
        /// Entry count of the pc, port, mask and shift tables; it stays zero until
        /// ApiCollectCVariablesCommon has run.
        /// </summary>
        int m_portPinConfigTableSize = 0;

        private CyWidgetsList m_widgets;

        /// <summary>
        /// Runs all analysis before any Collect call, and later steps depend on earlier ones. The
        /// checksum uses widget indexes taken after generics are moved to the end, and the centroid
        /// and debounce values come from the type counts.
        /// </summary>
        public CyAPIGenerator(CyCSParameters packParams, CyCSInstParameters query)
        {
            // With no parameter set the constructor returns at once, leaving m_settings, the lists
            // and the counts unset, so no Collect method can then be used on the instance.
            if (packParams == null) {
                return;
            }

            m_packParams = packParams;
            m_settings = packParams.m_settings;
            m_widgets = packParams.m_widgets;

            m_instanceName = m_settings.InstanceName;

            // The runtime type name must equal CyCSParameters exactly, so a derived parameter
            // class never gets the dummy widget. Otherwise an empty widget list with no guard
            // sensor gets one button, whose scan slots are post-serialized before the lists are
            // read.
            if (packParams.GetType().ToString().Equals(typeof(CyCSParameters).ToString()) &&
                m_widgets.GetListWidgets(false).Count == 0 && !m_settings.m_guardSensorEnable) {
                m_widgets.AddWidget(DUMMY_WIDGET, CySensorType.Button, false);
                foreach (CyScanSlot ss in m_widgets.m_scanSlots.m_listScanSlots) {
                    ss.ExecutePostSerialization(m_packParams);
                }
                m_isEmptyCapSense = true;
            }
           
            // Must run before the widget and scan-slot lists are read below.
            m_widgets.PrepareWidgetsForAPIGenerator();
            // The guard sensor widget is included only when the guard sensor option is on.
            m_listWidget = m_widgets.GetListWidgets(m_settings.m_guardSensorEnable);

            List<CyWidget> listGenerics = new List<CyWidget>();

            m_listWidgetCSHL = new List<CyWidget>(m_listWidget.Count);
            // The index advances only when the widget is kept, because RemoveAt shifts the next
            // widget into position i. Example: [Button A, Generic G, Slider S] gives
            // m_listWidgetCSHL [A, S] and leaves m_listWidget as [A, S] before the generics are
            // added back.
            for (int i = 0; i < m_listWidget.Count; ) {
                CyWidget widget = m_listWidget[i];
                if (widget.m_type == CySensorType.Generic) {
                    listGenerics.Add(widget);
                    m_listWidget.RemoveAt(i);
                    continue;
                }
                m_listWidgetCSHL.Add(widget);

                i++;
            }
            // Generics are appended at the end, giving [A, S, G] in the example, so generic
            // widgets always have the highest widget indexes.
            for (int i = 0; i < listGenerics.Count; i++) {
                m_listWidget.Add(listGenerics[i]);
            }

            // Scan slots for all widgets, including the guard sensor when it is enabled.
            m_listSS = m_widgets.m_scanSlots.GetListScanSlotsFull(m_settings.m_guardSensorEnable);
            m_totalScanSlotLayers = m_listSS.Count;

            // Gathers each terminal of the complex slots once; the IndexOf test skips a terminal
            // that an earlier slot already added.
            for (int i = 0; i < m_listSS.Count; i++) {
                // Only complex slots contribute, and a terminal counts only if its own widget type
                // can have complex scan slots.
                if (m_listSS[i].IsScanSlotComplex()) {
                    for (int j = 0; j < m_listSS[i].GetTerminals().Count; j++) {
                        CyTerminal terminal = m_listSS[i].GetTerminals()[j];
                        if (CyCsConst.HasComplexScanSlot(terminal.WidgetType) && m_listDedicatedTerminals.IndexOf(terminal) == -1) {
                            m_listDedicatedTerminals.Add(terminal);
                        }
                    }
                }
            }

            List<CyWidget> lwi = m_listWidgetCSHL;
            // All counts only the non-generic widgets; Generic is the number of widgets the loop
            // above moved to the end.
            m_widgetsCount[(int)CyWidgetAPITypes.All] = lwi.Count;
            m_widgetsCount[(int)CyWidgetAPITypes.Generic] = m_listWidget.Count - m_listWidgetCSHL.Count;
            // A widget may raise several counters: a diplexed linear slider counts as both
            // SliderLinear and SliderLinearDiplexed, and a gesture trackpad as both Touchpad and
            // TrackpadGesture. Each CyTouchPad and CyMatrixButton entry counts once here, and the
            // header later halves those counts.
            for (int i = 0; i < lwi.Count; i++) {
                if (lwi[i] is CyButton) {
                    m_widgetsCount[(int)CyWidgetAPITypes.Button]++;
                }
                if (lwi[i] is CyTouchPad) {
                    m_widgetsCount[(int)CyWidgetAPITypes.Touchpad]++;
                    if ((lwi[i]as CyTouchPad).IsTrackpadGesture) {
                        m_widgetsCount[(int)CyWidgetAPITypes.TrackpadGesture]++;
                    }
                }
                if (lwi[i] is CyMatrixButton) {
                    m_widgetsCount[(int)CyWidgetAPITypes.MatrixButton]++;
                }
                if (lwi[i].m_type == CySensorType.SliderLinear) {
                    m_widgetsCount[(int)CyWidgetAPITypes.SliderLinear]++;
                    if ((lwi[i] as CySlider).m_diplexing) {
                        m_widgetsCount[(int)CyWidgetAPITypes.SliderLinearDiplexed]++;
                    }
                }
                if (lwi[i].m_type == CySensorType.SliderRadial) {
                    m_widgetsCount[(int)CyWidgetAPITypes.SliderRadial]++;
                }
                if (lwi[i].m_type == CySensorType.Proximity) {
                    m_widgetsCount[(int)CyWidgetAPITypes.Proximity]++;
                }
            }

            // These flags are fixed from the counts here and reused by every Collect method.
            m_isDiplexSlider = GetWidgetCount(CyWidgetAPITypes.SliderLinearDiplexed) > 0;
            m_isAnyCentroid = IsAnyCentroid();
            m_isSliderAlone = IsAloneSlider();

            // Example: one linear slider, one radial slider and two touchpad entries give 4
            // centroid widgets.
            m_widgetsWithCentroids = GetWidgetCount(CyWidgetAPITypes.SliderLinear) +
                                     GetWidgetCount(CyWidgetAPITypes.SliderRadial) +
                                     GetWidgetCount(CyWidgetAPITypes.Touchpad);
            m_numberOfCentroids = m_widgetsWithCentroids + GetWidgetCount(CyWidgetAPITypes.TrackpadGesture);

            // All takes every widget's own mask, so this is the union of all slider and touchpad
            // position filters.
            m_posFiltersMask = GetPosFiltersMask(CyWidgetAPITypes.All);
            
            // Spare debounce index: one counter per non-centroid widget, plus count extra counters
            // for each widget with more than one sensor, matching the table that
            // ApiCollectDebounceCounter writes. Example: slider, button, button and a 4-sensor
            // matrix button give 4 - 1 = 3, plus 4, which is 7, the last entry of an 8-entry
            // table.
            m_debounceMaxOffset = m_listWidgetCSHL.Count - m_widgetsWithCentroids;
            for (int i = m_widgetsWithCentroids; i < m_listWidgetCSHL.Count; i++) {
                int count = m_listWidgetCSHL[i].GetCount();
                if (count > 1) {
                    m_debounceMaxOffset += count;
                }
            }
            
            m_constTuner = (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Manual) ? "const " : string.Empty;
            // Global values enter with weight 1. Later values are weighted by their position plus
            // one, so the same values in another order usually give a different sum.
            AddToCheckSum(m_settings.IdacCount, 0);
            AddToCheckSum((int)m_settings.m_widgetResolution, 0);

            // For each widget, its sensor count, full resolution and widget type are each weighted
            // by the widget's index + 1 in m_listWidget.
            for (int i = 0; i < m_listWidget.Count; i++) {
                AddToCheckSum(m_listWidget[i].GetCount(), i);
                // Gesture trackpads add no resolution term.
                if (!CyCsConst.IsTrackpadGesture(m_listWidget[i])) {
                    AddToCheckSum((int)m_listWidget[i].GetFullResolution(), i);
                }
                AddToCheckSum((int)m_listWidget[i].m_type, i);
            }
            
            // For each scan slot, its widget type and its widget's index are weighted by slot
            // position. Then each terminal's type and widget index are weighted by the terminal's
            // position inside the slot, not by the slot.
            for (int i = 0; i < m_listSS.Count; i++) {
                AddToCheckSum((int)m_listSS[i].WidgetType, i);
                AddToCheckSum(m_listWidget.IndexOf(m_listSS[i].m_widget), i);
                for (int j = 0; j < m_listSS[i].GetTerminals().Count; j++) {
                    CyTerminal terminal = m_listSS[i].GetTerminals()[j];
                    AddToCheckSum((int)terminal.WidgetType, j);
                    AddToCheckSum(m_listWidget.IndexOf(terminal.m_widget), j);
                }
            }

            // Manual tuning adds the tuning values, so a changed threshold, IDAC or divider
            // changes the checksum; only widgets with additional properties add their thresholds.
            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Manual) {
                for (int i = 0; i < m_listWidget.Count; i++) {
                    if (m_listWidget[i].GetAdditionalProperties().Length > 0) {
                        CyTuningProperties prop = m_listWidget[i].GetWidgetProperties();
                        AddToCheckSum(prop.m_debounce, i);
                        AddToCheckSum(prop.m_hysteresis, i);
                        AddToCheckSum(prop.m_noiseThreshold, i);
                        AddToCheckSum(prop.m_fingerThreshold, i);
                        AddToCheckSum((int)prop.m_scanResolution, i);
                    }
                }
                for (int i = 0; i < m_listSS.Count; i++) {
                    AddToCheckSum(m_listSS[i].m_idac1Settings, i);
                    AddToCheckSum(m_listSS[i].m_idac2Settings, i);
                    // Dividers are added per slot when multiple analog switch dividers are on, and
                    // once from the global settings otherwise.
                    if (m_settings.m_multipleASD) {
                        AddToCheckSum(m_listSS[i].m_senseClockDivider, i);
                        AddToCheckSum(m_listSS[i].m_modulatorDivider , i);
                    }
                }
                if (!m_settings.m_multipleASD) {
                    AddToCheckSum(m_settings.AnalogSwitchDivider, 0);
                    AddToCheckSum(m_settings.ModulatorDivider, 0);
                }
            }

            // With High immunity, up to EmcSensorNumber button widgets count IMMUNITY_CHANN_NUM
            // times each and the remaining scan slots count once. Example: 12 slots, 5 buttons and
            // EmcSensorNumber 3 give 3 * 3 + (12 - 5) = 16; with EmcSensorNumber 8 the result is 5
            // * 3 + 7 = 22.
            if (m_settings.ImmunityLevel == CyImmunityLevelOptions.High) {
                int numOfButtons = GetWidgetCount(CyWidgetAPITypes.Button);
                int numOfOtherSS = m_listSS.Count - numOfButtons;

                if (numOfButtons < m_settings.EmcSensorNumber) {
                    m_totalImmunityNum = numOfButtons * IMMUNITY_CHANN_NUM + numOfOtherSS;
                } else {
                    m_totalImmunityNum = m_settings.EmcSensorNumber * IMMUNITY_CHANN_NUM + numOfOtherSS;
                }
            } else {
                m_totalImmunityNum = m_listSS.Count;
            }

            // Dividers are computed only for auto tuning; other modes keep 1 here and take their
            // dividers from the settings or the scan slots.
            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                // Fill modulation ratio and AMux
                if (m_settings.IsBle() || m_settings.IsPSoC4AM() || m_settings.IsPSoC4AL()) {
                    // For devices matched by IsBle, IsPSoC4AM or IsPSoC4AL, an IMO up to 12 MHz
                    // gives divider 1, up to 24 MHz gives 2, and anything faster gives 4; for
                    // example, 48 MHz gives 4.
                    double imoFreq = m_settings.GetIMOClockFrequency();
                    m_modulatorDiv = (ushort) (imoFreq <= 12000000.0 ? 1 : imoFreq <= 24000000.0 ? 2 : 4);
                } else {
                    // On other devices the divider is 1 unless the CSD block is version 0; there
                    // an IMO up to 24 MHz gives 2 and a faster one gives 4.
                    if (!m_settings.IsCsdIpBlockVer0()) {
                        m_modulatorDiv = 1;
                    } else {
                        m_modulatorDiv = (ushort) (m_settings.GetIMOClockFrequency() <= 24000000.0 ? 2 : 4);
                    }
                }
                // The analog switch divider is 16, except on version 0 CSD blocks of devices not
                // matched by IsStreetFighter, which get 8.
                if (m_settings.IsStreetFighter()) {
                    m_analogSwitchDiv = 16;
                } else {
                    if (m_settings.IsCsdIpBlockVer0()) {
                        m_analogSwitchDiv = 8;
                    } else {
                        m_analogSwitchDiv = 16;
                    }
                }
            }

            // Only the first gesture trackpad is used, and only if its filter properties exist.
            List<CyTouchPad> listTrackpads = m_packParams.m_widgets.GetTrackpadsGesture();
            CyTouchPad firstTrackpad = listTrackpads.Count > 0? listTrackpads[0] : null;
            if (firstTrackpad != null && firstTrackpad.FilterProperties != null) {
                m_touchPadFiltersInitialMask = firstTrackpad.FilterProperties.GetPosFilterMask();
            }
        }

        /// <summary>
        /// Adds the generation flags and counts that do not depend on the widget tables; noHLAPI
        /// reports whether only generic widgets exist.
        /// </summary>
        public void CollectGeneralParameters(Dictionary<string, string> paramDict, out bool noHLAPI)
        {
            // The shield delay is written as its enum value in a byte. On CSD blocks other than
            // version 0, a non-zero delay is raised by one, so an enum value of 1 is written as 2
            // while 0 stays 0.
            byte firstStageDelay = (byte)m_settings.m_shieldDelay;

            if (!m_settings.IsCsdIpBlockVer0() && m_settings.m_shieldDelay != CyShieldDelayOptions.ShieldDelay_0) {
                firstStageDelay += 1;
            }

            paramDict.Add("ShieldDelayValue", firstStageDelay.ToString());

            // IsComplexScanSlots is written as 1 or 0 through Convert.ToByte of the bool.
            int complexScanSlotCount = m_widgets.m_scanSlots.GetComplexScanSlotCount();
            paramDict.Add("ComplexScanSlotCount", complexScanSlotCount.ToString());
            paramDict.Add("IsComplexScanSlots", Convert.ToByte(complexScanSlotCount > 0).ToString());

            // Zero unless ApiCollectCVariablesCommon has already run on this instance.
            paramDict.Add("PortPinConfigTableSize", m_portPinConfigTableSize.ToString());

            // Sums the button counts of complex proximity scan slots whose widget is a CyButton;
            // every other slot adds nothing.
            int numOfDedicatedSensors = 0;
            foreach (CyScanSlot ss in m_widgets.m_scanSlots.m_listScanSlots) {
                if (ss.WidgetType == CySensorType.Proximity && ss.m_widget is CyButton && ss.IsScanSlotComplex()) {
                    numOfDedicatedSensors = numOfDedicatedSensors + (int)(ss.m_widget as CyButton).ButtonCount;
                }
            }

            paramDict.Add("DedicatedSensorCount", numOfDedicatedSensors.ToString());

            // True only when there are no non-generic widgets but at least one generic one; with
            // no widgets at all it is false. CshlApiGenerate is its inverse, written as 1 or 0.
            noHLAPI = GetWidgetCount(CyWidgetAPITypes.All) == 0 ? GetWidgetCount(CyWidgetAPITypes.Generic) > 0 : false;
            paramDict.Add("CshlApiGenerate", Convert.ToByte(!noHLAPI).ToString());
        }

        /// <summary>
        /// Adds one weighted term to m_checkSum; each call starts from the previous result, so the
        /// order of the calls in the constructor decides the final value.
        /// </summary>
        private void AddToCheckSum(long val, int i)
        {
            // The product is computed as a long, and the cast keeps its low 16 bits in the default
            // unchecked context.
            m_checkSum = (ushort) (m_checkSum + val * (i + 1));
            // When either byte equals 0xFF, bits 15 and 0 are cleared: 0x00FE + 1 = 0x00FF becomes
            // 0x00FE, and a sum of 0xFF10 becomes 0x7F10.
            if ((m_checkSum & 0x00FF) == 0x00FF || m_checkSum >> 8 == 0x00FF) {
                m_checkSum = (ushort) (m_checkSum & CHECK_SUM_FINAL_MASK);
            }
        }

        /// <summary>
        /// Maps a scan resolution to the macro suffix placed after the instance name; any value
        /// outside 6 to 16 bits falls back to the 8-bit suffix.
        /// </summary>
        public static string GetResolution(CyScanResolutionType resolution)
        {
            switch(resolution) {
                case CyScanResolutionType._6:
                    return "_RESOLUTION_6_BITS";
                case CyScanResolutionType._7:
                    return "_RESOLUTION_7_BITS";
                case CyScanResolutionType._8:
                    return "_RESOLUTION_8_BITS";
                case CyScanResolutionType._9:
                    return "_RESOLUTION_9_BITS";
                case CyScanResolutionType._10:
                    return "_RESOLUTION_10_BITS";
                case CyScanResolutionType._11:
                    return "_RESOLUTION_11_BITS";
                case CyScanResolutionType._12:
                    return "_RESOLUTION_12_BITS";
                case CyScanResolutionType._13:
                    return "_RESOLUTION_13_BITS";
                case CyScanResolutionType._14:
                    return "_RESOLUTION_14_BITS";
                case CyScanResolutionType._15:
                    return "_RESOLUTION_15_BITS";
                case CyScanResolutionType._16:
                    return "_RESOLUTION_16_BITS";
                default:
                    return "_RESOLUTION_8_BITS";      
            }
        }

        /// <summary>
        /// Writes the widget name as a C comment after the last scan slot of each run of slots that
        /// share a widget name, then a line break and four spaces for the next entries; the caller
        /// trims the four spaces left after the final slot.
        /// </summary>
        private void AddDescription(StringBuilder writer, int index_ss)
        {
            // The last-index test comes first, so the lookahead to index_ss + 1 never reads past
            // the list.
            if (index_ss == m_listSS.Count - 1 || m_listSS[index_ss].WidgetName != m_listSS[index_ss + 1].WidgetName) {
                writer.AppendFormat("/* {0} */", m_listSS[index_ss].WidgetName);
                writer.AppendLine();
                writer.Append("    ");
            }
        }

        /// <summary>
        /// Returns the slider's diplex indexes as a "Nu, " list, or an empty string for a widget
        /// that is not a CySlider.
        /// </summary>
        private static string AddDiplexing(CyWidget wi)
        {
            string data = string.Empty;
            int[] diplex = null;
            if (wi is CySlider) {
                diplex = (wi as CySlider).GenerateDiplexIndexes();
                for (int j = 0; j < diplex.Length; j++) {
                    data += diplex[j].ToString() + "u, ";
                }
            }
            return data;
        }

        /// <summary>
        /// Returns the count the constructor stored; the header halves the Touchpad,
        /// TrackpadGesture and MatrixButton counts before writing them.
        /// </summary>
        public int GetWidgetCount(CyWidgetAPITypes stype)
        {
            return m_widgetsCount[(int)stype];
        }

        /// <summary>
        /// True when at least one widget of that type was counted; for All and Generic it tests the
        /// non-generic and generic totals.
        /// </summary>
        public bool IsWidgetCSHL(CyWidgetAPITypes stype)
        {
            return m_widgetsCount[(int)stype] > 0;
        }

        /// <summary>
        /// True when any slider or touchpad was counted.
        /// </summary>
        public bool IsAnyCentroid()
        {
            return IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) ||
                   IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) ||
                   IsWidgetCSHL(CyWidgetAPITypes.SliderRadial) ||
                   IsWidgetCSHL(CyWidgetAPITypes.Touchpad);
        }

        /// <summary>
        /// False only when a radial slider exists together with a touchpad or a linear slider; in
        /// that case CollectApiCSHLCFile adds a type argument to the centroid calls.
        /// </summary>
        public bool IsAloneSlider()
        {
            return !IsWidgetCSHL(CyWidgetAPITypes.SliderRadial) || 
                   (!IsWidgetCSHL(CyWidgetAPITypes.Touchpad) && !IsWidgetCSHL(CyWidgetAPITypes.SliderLinear));
        }

        /// <summary>
        /// Uses integer halves of the Touchpad and MatrixButton counts: 4 touchpad entries give 2
        /// &gt; 1 and return true, while 2 entries give 1 and do not. Having both types present
        /// also returns true.
        /// </summary>
        public bool IsTwoDoubleWidgets()
        {
            return GetWidgetCount(CyWidgetAPITypes.Touchpad) / 2 > 1 ||
                   GetWidgetCount(CyWidgetAPITypes.MatrixButton) / 2 > 1 ||
                   (IsWidgetCSHL(CyWidgetAPITypes.Touchpad) && IsWidgetCSHL(CyWidgetAPITypes.MatrixButton));
        }

        /// <summary>
        /// ORs together the own masks of the widgets that match t; the flag named skip marks a
        /// widget whose mask is included. All takes every widget, both slider types take linear
        /// sliders only, the two touchpad types split on IsTrackpadGesture, and Button, Proximity
        /// and other types give 0.
        /// </summary>
        private byte GetPosFiltersMask(CyWidgetAPITypes t)
        {
            byte mask = 0;
            for (int i = 0; i < m_listWidgetCSHL.Count; i++) {
                bool skip = false;
                CyWidget wi = m_listWidgetCSHL[i];
                // Null entries are passed over.
                if (wi != null) {
                    switch (t) {
                        case CyWidgetAPITypes.All:
                            skip = true;
                            break;
                        case CyWidgetAPITypes.SliderLinear:
                        case CyWidgetAPITypes.SliderLinearDiplexed:
                            if (wi.m_type == CySensorType.SliderLinear) {
                                skip = true;
                            }
                            break;
                        case CyWidgetAPITypes.SliderRadial:
                            if (wi.m_type == CySensorType.SliderRadial) {
                                skip = true;
                            }
                            break;
                        case CyWidgetAPITypes.Touchpad:
                        case CyWidgetAPITypes.TrackpadGesture:
                            if (wi is CyTouchPad) {
                                CyTouchPad tp = (wi as CyTouchPad);
                                if (tp.IsTrackpadGesture && t == CyWidgetAPITypes.TrackpadGesture ||
                                    !tp.IsTrackpadGesture && t == CyWidgetAPITypes.Touchpad) {
                                    skip = true;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                    if (skip) {
                        mask = (byte)(mask | GetPosFiltersMask(m_listWidgetCSHL[i]));
                    }
                }
            }
            return mask;
        }

        /// <summary>
        /// A slider's mask comes straight from its position filter setting. A touchpad contributes
        /// only when its type is the main part, so the other part of a pair adds 0, and any other
        /// widget adds 0.
        /// </summary>
        private byte GetPosFiltersMask(CyWidget widget)
        {
            byte mask = 0;
            if (widget is CySlider) {
                mask = (byte)(widget as CySlider).m_filterPropertiesPos;
            } else if (widget is CyTouchPad) {
                CyTouchPad wtp = widget as CyTouchPad;
                if (CyCsConst.IsMainPartOfWidget(wtp.m_type)) {
                    mask = wtp.GetPosFilterMask();
                } else {
                    return 0;
                }
            }
            return mask;
        }
        
        /// <summary>
        /// Builds the pin macros, pin drive mode calls, auto tuning tables and the C variable
        /// tables; the last step also sets m_portPinConfigTableSize.
        /// </summary>
        public void CollectApiCFile(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();
            writer = new StringBuilder();
            // Works on a copy, so adding the guard sensor terminal leaves the collection's own
            // terminal list unchanged.
            List<CyTerminal> terminals = new List<CyTerminal>(m_widgets.m_listTerminals);
            if (m_settings.m_guardSensorEnable) {
                terminals.Add(m_widgets.m_guardSensorTerminal);
            }
            // A single Cmod channel, CH0, is defined and configured.
            int numOfcmods = 1;
            for (int j = 0; j < terminals.Count; j++) {
                string widgetName = terminals[j].ToString();
                int numberOfSensors = 0;
                // numberOfSensors is 0 here, so every macro name uses PortCH0; with the dummy
                // widget the macro expands to 0 instead of a __PC name.
                string terminalName = string.Format("#define {0}_PortCH{1}__{2}  {0}_PortCH{1}__{2}__PC", m_instanceName, numberOfSensors, widgetName);
                if (m_isEmptyCapSense) {
                    terminalName = string.Format("#define {0}_PortCH{1}__{2}  0", m_instanceName, numberOfSensors, widgetName);
                }
                writer.AppendLine(terminalName);
            }
            writer.AppendLine("/* For Cmods*/");
            for (int j = 0; j < numOfcmods; j++) {
                writer.AppendFormat("#define {0}_CmodCH{1}_Cmod_CH{1}       {0}_CmodCH{1}__Cmod_CH{1}__PC", m_instanceName, j).AppendLine();
            }
            paramDict.Add("writerHpinsDefines", writer.ToString());

            writer = new StringBuilder();

            // One drive mode call per terminal, in the same order as the macros above.
            for (int j = 0; j < terminals.Count; j++) {
                string widgetName = terminals[j].ToString();
                int numberOfSensors = 0;
                writer.AppendFormat("    CyPins_SetPinDriveMode({0}_PortCH{1}__{2}, mode);", m_instanceName, numberOfSensors, widgetName).AppendLine();
            }

            paramDict.Add("writerHsensorsDM", writer.ToString());
            writer = new StringBuilder();
            for (int j = 0; j < numOfcmods; j++) {
                string cmodName = string.Format("    CyPins_SetPinDriveMode({0}_CmodCH{1}_Cmod_CH{1}, mode);", m_instanceName, j);
                writer.AppendLine(cmodName);
            }
            paramDict.Add("writerHcmodsDM", writer.ToString());

            // The sensitivity and prescaler tables are written only for auto tuning.
            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                double imoFreq = m_settings.GetIMOClockFrequency();
                // Fill Sensitivity table
                writer = new StringBuilder();
                writer.AppendLine("uint8 " + m_instanceName + "_sensorSensitivity[] = {");
                writer.AppendFormat("    ");
                // Writes one entry per scan slot, then zeros up to m_totalImmunityNum; for
                // example, 12 slots and an immunity count of 16 add four 0u entries, and there is
                // no padding when the count is not larger.
                for (int i = 0; i < m_listSS.Count; i++) {
                    writer.AppendFormat("{0}u, ", m_listSS[i].m_sensitivity);
                }
                for (int i = 0; i < m_totalImmunityNum - m_listSS.Count; i++) {
                    writer.AppendFormat("0u, ");
                }
                writer.AppendLine();
                writer.Append("};");
                paramDict.Add("writerCAutoSensitivity", writer.ToString());

                // Fill Prescaler table
                double[] prescalerTable = new double[] {4, 7, 11, 15, 19, 22, 26, 30, 34, 37, 41, 45, 49, 52, 56, 60};
                writer = new StringBuilder();
                writer.AppendLine("const uint8 CYCODE SMS_LIB_PrescalerTbl[] = {");
                writer.AppendFormat("    ");
                // Each entry is 2 raised to ceil(log2(4800 * value * 1e-12 * imoFreq)), with
                // negative exponents clamped to 0. At 24 MHz, 4 gives log2(0.4608) ≈ -1.1, clamped
                // to 2^0 = 1, while 60 gives log2(6.912) ≈ 2.8, rounded up to an exponent of 3,
                // which is 8.
                for (int i = 0; i < prescalerTable.Length; i++) {
                    double pico = prescalerTable[i] * 1e-12;
                    int prescaler = (int)Math.Ceiling(Math.Log(4800 * pico * imoFreq, 2));
                    prescaler = prescaler < 0 ? 0 : prescaler;
                    prescaler = (1 << prescaler);
                    writer.AppendFormat("{0}u, ", (byte)prescaler);
                }
                writer.AppendLine(string.Empty);
                writer.Append("};");

                paramDict.Add("writerCAutoPrescalerTbl", writer.ToString());
            }
            // Creates a fresh writer holding the shared variable tables, then appends the port
            // register tables to the same text.
            ApiCollectCVariablesCommon(out writer);
            int tableSize;
            ApiCollectCPrtTables(writer, out tableSize);
            paramDict.Add("cfgRegTblSize", tableSize.ToString());
            paramDict.Add("writerCVariables", writer.ToString());
        }

        /// <summary>
        /// Writes the HSIOM select, port config and data register pointer tables, each with one
        /// entry per port for the device's family member; tableSize is returned so the caller can
        /// store it as cfgRegTblSize.
        /// </summary>
        private void ApiCollectCPrtTables(StringBuilder writer, out int tableSize)
        {
            string archFamilyMemberName = m_settings.m_deviceQuery.ArchFamilyMember;
            tableSize = NUM_OF_PINS_DEFOULT;
            if (numOfPinsDic.ContainsKey(archFamilyMemberName)) {
                tableSize = numOfPinsDic[archFamilyMemberName];
            }
            // Doubled braces in the format strings produce a literal brace in the output.
            writer.AppendFormat("reg32* const {0}_prtSelTbl[{1}] = {{", m_instanceName, m_instanceName + "_CFG_REG_TBL_SIZE").AppendLine();
            for (int i = 0; i < tableSize; i++) {
                writer.AppendFormat("    ((reg32 *) CYREG_HSIOM_PORT_SEL{0}),", i).AppendLine();
            }
            writer.AppendLine("};").AppendLine();

            writer.AppendFormat("reg32* const {0}_prtCfgTbl[{1}] = {{", m_instanceName, m_instanceName + "_CFG_REG_TBL_SIZE").AppendLine(); 
            for (int i = 0; i < tableSize; i++) {
                // Port register names are built from the settings' replacement string, for example
                // <prefix>_PRT2_PC for port 2.
                writer.AppendFormat("    ((reg32 *) {0}_PRT{1}_PC),", m_settings.PrtRegNameReplacementString, i).AppendLine();
            }
            writer.AppendLine("};").AppendLine();

            writer.AppendFormat("reg32* const {0}_prtDRTbl[{1}] = {{", m_instanceName, m_instanceName + "_CFG_REG_TBL_SIZE").AppendLine();
            for (int i = 0; i < tableSize; i++) {
                writer.AppendFormat("    ((reg32 *) {0}_PRT{1}_DR),", m_settings.PrtRegNameReplacementString, i).AppendLine();
            }
            writer.AppendLine("};");
        }

        /// <summary>
        /// Writes the sensor enable mask and the pc, port, index, mask and shift tables, then the
        /// IDAC, resolution, clock divider and widget number tables; the out writer is always a new
        /// StringBuilder.
        /// </summary>
        public void ApiCollectCVariablesCommon(out StringBuilder writer)
        {
            bool executeTunerReplacements = m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto;
            writer = new StringBuilder();
            // One bit per scan slot, eight slots per byte, with proximity slots starting with
            // their bit clear. Example: 10 slots with slot 2 a proximity slot give 0xFBu for slots
            // 0 to 7 and 0x3u for slots 8 and 9.
            writer.AppendLine("uint8 " + m_instanceName + "_sensorEnableMask[(((" + m_instanceName + "_TOTAL_SENSOR_COUNT - 1u) / 8u) + 1u)] = {");
            uint bit0 = 0;
            for (int i = 0; i < m_listSS.Count; i++) {
                int bitN = (i % 8);
                if (m_listSS[i].WidgetType != CySensorType.Proximity) {
                    CyBitOperations.AddBit(ref bit0, bitN);
                }
                // A byte is flushed after bit 7 or after the last slot, so a partly filled last
                // byte is still written.
                if (bitN == 7 || i == m_listSS.Count - 1) {
                    writer.AppendFormat("0x{0:X}u, ", bit0);
                    bit0 = 0;
                }
            }
            writer.AppendLine("};");
            writer.AppendLine(string.Empty);
            List<string> listSenseEntries = new List<string>();
            List<string> listPortEntries = new List<string>();
            List<string> listMaskEntries = new List<string>();
            List<string> listShiftEntries = new List<string>();
            List<string> listIndexTable = new List<string>();

            string _volatile;
            string _constant;

            int indexOffset = 0;

            // Scan slots come first and dedicated terminals after them, so dedicated terminal k
            // sits at index m_listSS.Count + k; FillIndexTable uses the same numbering.
            for (int i = 0; i < m_listSS.Count + m_listDedicatedTerminals.Count; i++) {
                // Scan slots are named by their header terminal, and dedicated terminals by their
                // ToString text.
                string terminalName = i < m_listSS.Count? m_listSS[i].GetHeaderTerminalName() : m_listDedicatedTerminals[i - m_listSS.Count].ToString();

                string pcTableString = string.Format("    ({0}){1}_{2}__{3}__PC, ", "reg32 *", m_instanceName, SH_CSPORT, terminalName);
                string maskTableString = string.Format("    {0}_{1}__{2}__MASK, ", m_instanceName, SH_CSPORT, terminalName);
                string portTableString = string.Format("    {0}_{1}__{2}__PORT, ", m_instanceName, SH_CSPORT, terminalName);
                // An empty terminal name gets a literal 0 shift instead of a macro reference.
                string shiftTableString = string.IsNullOrEmpty(terminalName) ? "    0u,"
                                           : string.Format("    (uint8) {0}_{1}__{2}__SHIFT, ", m_instanceName, SH_CSPORT, terminalName);
                // A configuration that holds only the dummy widget also gets a 0 shift.
                if (m_listSS.Count == 1 && m_listSS[0].m_widget.m_name == DUMMY_WIDGET) {
                    shiftTableString = "    0u,";
                }

                // A complex slot has no single pin, so its mask entry holds its terminal count and
                // its pc entry is 0.
                if (i < m_listSS.Count && m_listSS[i].IsScanSlotComplex()) {
                    maskTableString = string.Format("    {0}u, /*{1}*/", m_listSS[i].GetTerminals().Count, m_listSS[i].WidgetName);
                    pcTableString = "    0u, ";
                }
                // Its port entry is its start offset in the index table with bit 0x80 set. Offsets
                // grow by terminal count in slot order, so slots with 3 and then 2 terminals get
                // 0u | 0x80u and 3u | 0x80u, matching the rows FillIndexTable writes.
                if (i < m_listSS.Count && m_listSS[i].IsScanSlotComplex()) {
                    portTableString = string.Format("    {0}u | 0x80u, /* {1} */", indexOffset, m_listSS[i].WidgetName);
                    indexOffset += m_listSS[i].GetTerminals().Count;
                }
                // With the dummy widget, the port, pc and mask entries become a plain 0.
                if (m_isEmptyCapSense) {
                    portTableString = "0u,";
                    pcTableString = "0u,";
                    maskTableString = "0u,";
                }

                listShiftEntries.Add(shiftTableString);
                listMaskEntries.Add(maskTableString);
                listPortEntries.Add(portTableString);
                listSenseEntries.Add(pcTableString);
            }
            // Stored for CollectGeneralParameters, which reports it as PortPinConfigTableSize.
            m_portPinConfigTableSize = listSenseEntries.Count;

            // Only the rows are used here; ApiCollectH__DefineCommon recomputes the element count
            // for INDEX_TABLE_SIZE.
            FillIndexTable(listIndexTable);

            writer.AppendLine("reg32 * " + m_instanceName + "_pcTable[] = {");
            // The pc, port, mask and shift tables share one entry order, so one index names the
            // same terminal in each of them.
            for (int i = 0; i < listSenseEntries.Count; i++) {
                writer.AppendLine(listSenseEntries[i]);
            }
            writer.AppendLine("};");
            writer.AppendLine();

            writer.AppendLine("const uint8 " + m_instanceName + "_portTable[] = {");
            for (int i = 0; i < listPortEntries.Count; i++) {
                writer.AppendLine(listPortEntries[i]);
            }
            writer.AppendLine("};");
            writer.AppendLine();

            // The index table is written only when some slot is complex; the header still defines
            // its size, which is 0 in that case.
            if (listIndexTable.Count > 0) {
                writer.AppendFormat("const uint8 CYCODE {0}_indexTable[{0}_INDEX_TABLE_SIZE] = {{", m_instanceName);
                writer.AppendLine();
                for (int i = 0; i < listIndexTable.Count; i++) {
                    writer.AppendLine(listIndexTable[i]);
                }
                writer.AppendLine("};");
                writer.AppendLine();
            }

            writer.AppendLine("const uint32 " + m_instanceName + "_maskTable[] = {");
            for (int i = 0; i < listMaskEntries.Count; i++) {
                writer.AppendLine(listMaskEntries[i]);
            }
            writer.AppendLine("};");
            writer.AppendLine();

            writer.AppendLine("const uint8 " + m_instanceName + "_pinShiftTbl[] = {");
            for (int i = 0; i < listShiftEntries.Count; i++) {
                writer.AppendLine(listShiftEntries[i]);
            }
            writer.AppendLine("};");
            writer.AppendLine();
           
            // The IDAC tables are const only with manual tuning and auto calibration off.
            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Manual && m_settings.EnableAutoCalibration == false) {
                _constant = "const ";
            } else {
                _constant = string.Empty;
            }

            // Devices matched by IsStreetFighter size the IDAC tables with the immunity count
            // macro instead of the sensor count.
            string size;
            if (m_settings.IsStreetFighter()) {
                size = "_TOTAL_IMMUNITY_COUNT";
            } else {
                size = "_TOTAL_SENSOR_COUNT";
            }
            // Auto tuning declares the table without values; other modes fill it with each slot's
            // IDAC1 setting.
            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                writer.AppendFormat("{0}uint8 {1}_modulationIDAC[{1}{2}];", _constant, m_instanceName, size);
                writer.AppendLine();
            } else {
                writer.AppendFormat("{0}uint8 {1}_modulationIDAC[{1}{2}] = {{", _constant, m_instanceName, size);
                writer.AppendLine();
                writer.Append("    ");
                for (int i = 0; i < m_listSS.Count; i++) {
                    writer.AppendFormat("{0}u, ", m_listSS[i].m_idac1Settings);
                }
                writer.AppendLine();
                writer.AppendLine("};");
            }

            // The compensation table exists only when there is more than one IDAC.
            if (m_settings.IdacCount > 1) {
                if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                    writer.AppendFormat("{0}uint8 {1}_compensationIDAC[{1}{2}];", _constant, m_instanceName, size);
                    writer.AppendLine();
                } else {
                    writer.AppendFormat("{0}uint8 {1}_compensationIDAC[{1}{2}] = {{", _constant, m_instanceName, size);
                    writer.AppendLine();
                    writer.Append("    ");
                    for (int i = 0; i < m_listSS.Count; i++) {
                        writer.AppendFormat("{0}u, ", m_listSS[i].m_idac2Settings);
                    }
                    writer.AppendLine();
                    writer.AppendLine("};");
                }
                writer.AppendLine();
            }

            // Devices matched by IsStreetFighter use uint8 entries and insert _CNT_MSB into each
            // macro name.
            string cnt = string.Empty;
            string msb = string.Empty;
            if (m_settings.IsStreetFighter()) {
                cnt = "uint8";
                msb = "_CNT_MSB";
            } else {
                cnt = "uint32";
            }
            writer.AppendFormat("{0}{1} {2}_widgetResolution[{2}_RESOLUTIONS_TBL_SIZE] = {{", m_constTuner, cnt, m_instanceName);
            writer.AppendLine();
            for (int i = 0; i < m_listWidget.Count; i++) {
                CyTuningProperties widgetProp = m_listWidget[i].GetWidgetProperties();
                // Auto tuning writes 12 bits for every widget, and other modes write each widget's
                // own scan resolution. For example, instance CS at 10 bits gives
                // CS_RESOLUTION_10_BITS, or CS_CNT_MSB_RESOLUTION_10_BITS with the MSB part.
                writer.AppendFormat("    {0}{1}{2},", m_instanceName, msb, GetResolution(executeTunerReplacements ? CyScanResolutionType._12: widgetProp.m_scanResolution));
                writer.AppendLine();
            }
            writer.AppendLine("};");
            writer.AppendLine();

            // With multiple analog switch dividers, each scan slot gets its own sense and sample
            // clock divider entry; otherwise single values from the settings are written.
            if (m_settings.m_multipleASD) {
                if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                    writer.AppendFormat("uint8 {0}_senseClkDividerVal[{0}_TOTAL_SCANSLOT_COUNT];", m_instanceName);
                    writer.AppendLine();
                } else {
                    // This branch is not auto tuning, so executeTunerReplacements is false and
                    // each slot's own register value is written; the array is const only under
                    // manual tuning.
                    if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Manual) {
                        writer.AppendFormat("const uint8 {0}_senseClkDividerVal[{0}_TOTAL_SCANSLOT_COUNT] = {{", m_instanceName);
                    } else {
                        writer.AppendFormat("uint8 {0}_senseClkDividerVal[{0}_TOTAL_SCANSLOT_COUNT] = {{", m_instanceName);
                    }
                    writer.AppendLine();
                    writer.Append("    ");
                    for (int i = 0; i < m_listSS.Count; i++) {
                        writer.AppendFormat("{0}u, ", executeTunerReplacements ? m_analogSwitchDiv.ToString() : m_listSS[i].GetAnalogSwitchRegValue().ToString());
                    }
                    writer.AppendLine();
                    writer.AppendLine("};");
                }
                // Auto tuning on devices matched by IsStreetFighter declares a single sample
                // divider instead of a per-slot array.
                if (m_settings.IsStreetFighter() && m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                    writer.AppendFormat("uint8 {0}_sampleClkDividerVal;", m_instanceName);
                    writer.AppendLine();
                } else if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                    writer.AppendFormat("uint8 {0}_sampleClkDividerVal[{0}_TOTAL_SCANSLOT_COUNT];", m_instanceName);
                    writer.AppendLine();
                } else {
                    if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Manual) {
                        writer.AppendFormat("const uint8 {0}_sampleClkDividerVal[{0}_TOTAL_SCANSLOT_COUNT] = {{", m_instanceName);
                    } else {
                        writer.AppendFormat("uint8 {0}_sampleClkDividerVal[{0}_TOTAL_SCANSLOT_COUNT] = {{", m_instanceName);
                    }
                    writer.AppendLine();
                    writer.Append("    ");
                    for (int i = 0; i < m_listSS.Count; i++) {
                        // As with the sense divider, this branch is outside auto tuning, so each
                        // slot's own modulator divider is written.
                        writer.AppendFormat("{0}u, ", executeTunerReplacements ? m_modulatorDiv.ToString() : m_listSS[i].m_modulatorDivider.ToString());
                    }
                    writer.AppendLine();
                    writer.AppendLine("};");
                    writer.AppendLine();
                }
                writer.AppendLine();
            } else {
                if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Manual) {
                    writer.AppendLine("const uint8 " + m_instanceName + "_senseClkDividerVal = " + m_settings.GetAnalogSwitchRegValue() + "u;");
                    writer.AppendLine("const uint8 " + m_instanceName + "_sampleClkDividerVal = " + m_settings.ModulatorDivider + "u;");
                } else {
                    writer.AppendLine("uint8 " + m_instanceName + "_senseClkDividerVal = " + m_settings.GetAnalogSwitchRegValue() + "u;");
                    writer.AppendLine("uint8 " + m_instanceName + "_sampleClkDividerVal = " + m_settings.ModulatorDivider + "u;");
                }
                writer.AppendLine("");
            }

            // For each scan slot, the index of its widget in m_listWidget, where generics are
            // numbered last.
            if (m_settings.IsStreetFighter()) {
                writer.AppendFormat("uint8 {0}_widgetNumber[{0}_TOTAL_SENSOR_COUNT] = {{", m_instanceName);
            } else {
                writer.AppendFormat("const uint8 {0}_widgetNumber[{0}_TOTAL_SENSOR_COUNT] = {{", m_instanceName);
            }
            writer.AppendLine();
            writer.Append("    ");
            for (int i = 0; i < m_listSS.Count; i++) {
                int widgetNumVal = m_listWidget.IndexOf(m_listSS[i].m_widget);
                writer.AppendFormat("{0}u, ", widgetNumVal.ToString());
                AddDescription(writer, i);
            }
            // Drops the four spaces that AddDescription left after the final slot, so the closing
            // brace starts its own line.
            writer.Length -= 4;
            writer.AppendLine("};");
            writer.AppendLine("");
        }

        /// <summary>
        /// For each complex scan slot, writes one row holding the table index of each of its
        /// terminals, and returns the total number of indexes written.
        /// </summary>
        private int FillIndexTable(List<string> listIndexTable) {
            int numEls = 0;
            // The loop bound also covers the dedicated terminals, but only indexes below
            // m_listSS.Count can be complex slots and produce rows.
            for (int i = 0; i < m_listSS.Count + m_listDedicatedTerminals.Count; i++) {
                if (i < m_listSS.Count && m_listSS[i].IsScanSlotComplex()) {
                    string entry = string.Empty;
                    List<CyTerminal> terminals = m_listSS[i].GetTerminals();
                    for (int j = 0; j < terminals.Count; j++) {
                        CyTerminal terminal = terminals[j];
                        int index = 0;
                        // A dedicated terminal maps to its position after all scan slots; any
                        // other terminal maps to the scan slot whose header terminal it is, or to
                        // 0 if none matches. Example: with 4 slots and dedicated terminals [T1,
                        // T2], T2 maps to 5 and the header terminal of slot 1 maps to 1.
                        if (m_listDedicatedTerminals.IndexOf(terminal) != -1) {
                            index = m_listSS.Count + m_listDedicatedTerminals.IndexOf(terminal);
                        } else {
                            for (int k = 0; k < m_listSS.Count; k++) {
                                if (m_listSS[k].GetHeaderTerminal() == terminal) {
                                    index = k;
                                    break;
                                }
                            }
                        }
                        // numEls counts every index written, across all rows.
                        entry += string.Format("{0}u, ", index);
                        numEls++;
                    }
                    listIndexTable.Add(string.Format("    {0} /*{1}*/", entry, m_listSS[i].WidgetName));
                }
            }
            return numEls;
        }
        
        /// <summary>
        /// Fills the high-level C file keys: the threshold and widget tables, generated code for
        /// debounce, enable, disable and activity checks, the centroid call argument strings, and
        /// the proximity, immunity and baseline tables.
        /// </summary>
        public void CollectApiCSHLCFile(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();
            
            // True when sliders or touchpads exist without buttons, proximity widgets or matrix
            // buttons; the debounce counter table is then stored under its own key instead of
            // inside the variables text.
            bool centroidOnly = IsAnyCentroid() && 
                (!IsWidgetCSHL(CyWidgetAPITypes.Button) && !IsWidgetCSHL(CyWidgetAPITypes.Proximity) && !IsWidgetCSHL(CyWidgetAPITypes.MatrixButton));

            ApiCollectCSHLVariables(writer, centroidOnly);
            paramDict.Add("writerCSHLCVariables", writer.ToString());
            
            writer = new StringBuilder();
            ApiCollectCSHLDebounceInit(writer);
            paramDict.Add("writerCSHLDebounceInit", writer.ToString());

            writer = new StringBuilder();
            ApiCollectCSHLEnWidget(writer);
            paramDict.Add("writerCSHLEnWidget", writer.ToString());

            writer = new StringBuilder();
            ApiCollectCSHLDisWidget(writer);
            paramDict.Add("writerCSHLDisWidget", writer.ToString());

            writer = new StringBuilder();
            ApiCollectCSHLIsSensorActive(writer);
            paramDict.Add("writerCSHLIsSensor", writer.ToString());
            
            writer = new StringBuilder();
            ApiCollectCSHLIsWidget(writer);
            paramDict.Add("writerCSHLIsWidget", writer.ToString());
            
            writer = new StringBuilder();
            ApiCollectCSHLIsAnyWidget(writer);
            paramDict.Add("writerCSHLIsAnyWidget", writer.ToString());

            writer = new StringBuilder();
            // Extra leading arguments for the centroid calls: a type argument unless IsAloneSlider
            // holds, and a diplex argument when any slider is diplexed. The linear slider call
            // passes its diplex table, while the radial and touchpad calls pass 0.
            if (!m_isSliderAlone) {
                writer.Append("uint8 type, ");
            }
            if (m_isDiplexSlider) {
                writer.Append("const uint8 CYCODE *diplex, ");
            }
            paramDict.Add("CalcCentroidPrototypeCallReplacementString", writer.ToString());

            writer = new StringBuilder();
            if (!m_isSliderAlone) {
                writer.Append(m_instanceName + "_TYPE_LINEAR_SLIDER, ");
            }
            if (m_isDiplexSlider) {
                writer.Append("diplex, ");
            }
            paramDict.Add("CalcCentroidLinearSliderCallReplacementString", writer.ToString());
            
            writer = new StringBuilder();
            if (!m_isSliderAlone) {
                writer.Append(m_instanceName + "_TYPE_RADIAL_SLIDER, ");
            }
            if (m_isDiplexSlider) {
                writer.Append("0, ");
            }
            paramDict.Add("CalcCentroidRadialSliderCallReplacementString", writer.ToString());

            writer = new StringBuilder();
            // Touchpads pass the linear slider type as their type argument.
            if (!m_isSliderAlone) {
                writer.Append(m_instanceName + "_TYPE_LINEAR_SLIDER, ");
            }
            if (m_isDiplexSlider) {
                writer.Append("0, ");
            }
            paramDict.Add("CalcCentroidTouchPadCallReplacementString", writer.ToString());
            // Centroid multipliers are 32-bit when a trackpad is available and 16-bit otherwise,
            // the same choice the centroidMult table makes.
            paramDict.Add("CentroidMultReplacementString", m_packParams.IsTrackpadAvailable ? "uint32" : "uint16");
            
            writer = new StringBuilder();
            ApiCollectProxTouchParams(writer);
            paramDict.Add("ProxTouchTables", writer.ToString());

            writer = new StringBuilder();
            ApiCollectCollectImmSnsMap(writer);
            paramDict.Add("ImmSnsMap", writer.ToString());

            writer = new StringBuilder();
            ApiCollectLowBaselineReset(writer);
            paramDict.Add("LowBaselineResetArray", writer.ToString());

            if (centroidOnly) {
                writer = new StringBuilder();
                ApiCollectDebounceCounter(writer);
                paramDict.Add("DebounceCounter", writer.ToString());
            }
        }

        /// <summary>
        /// Writes the threshold, hysteresis and debounce tables, the raw data index and sensor
        /// count tables, and the centroid, position filter and diplex tables, all indexed by
        /// widget.
        /// </summary>
        private void ApiCollectCSHLVariables(StringBuilder writer, bool isCentroidOnly)
        {
            // Threshold entries are 8-bit for 8-bit widget resolution and 16-bit otherwise; on
            // devices matched by IsStreetFighter the noise tables use the threshold size type
            // macro instead.
            string type = m_settings.m_widgetResolution == CyWidgetResolution.Res8 ? "uint8" : "uint16";
            string noiseType = m_settings.IsStreetFighter() ? m_instanceName + "_THRESHOLD_SIZE_TYPE" : type;
            int numOfSliders = m_widgets.m_listSliders.Count;

            // Finger thresholds are only declared under auto tuning without threshold mode;
            // otherwise one value is written per non-generic widget.
            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto && !m_settings.ThresholdMode) {
                writer.AppendFormat("{0} {1}_fingerThreshold[{1}_THRESHOLD_TBL_SIZE];", type, m_instanceName);
                writer.AppendLine();
            } else {
                writer.AppendFormat("{0}{1} {2}_fingerThreshold[] = {{", m_constTuner, type, m_instanceName);
                writer.AppendLine();
                writer.Append("    ");
                for (int i = 0; i < m_listWidgetCSHL.Count; ++i) {
                    CyTuningProperties prop = m_listWidgetCSHL[i].GetWidgetProperties();
                    writer.AppendFormat("{0}u, ", prop.m_fingerThreshold);
                }
                writer.AppendLine();
                writer.AppendLine("};");
            }
            writer.AppendLine();
            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                writer.AppendFormat("{0} {1}_noiseThreshold[{1}_THRESHOLD_TBL_SIZE];", type, m_instanceName);
                writer.AppendLine();
            } else {
                // The noise thresholds use noiseType, while the finger thresholds above use type.
                writer.AppendFormat("{0}{1} {2}_noiseThreshold[] = {{", m_constTuner, noiseType, m_instanceName);
                writer.AppendLine();
                writer.Append("    ");
                for (int i = 0; i < m_listWidgetCSHL.Count; ++i) {
                    CyTuningProperties prop = m_listWidgetCSHL[i].GetWidgetProperties();
                    writer.AppendFormat("{0}u, ", prop.m_noiseThreshold);
                }
                writer.AppendLine();
                writer.AppendLine("};");
            }
            writer.AppendLine();

            // The negative noise table is skipped entirely under manual tuning; in modes other
            // than auto, every entry repeats the global NegativeNoiseThreshold.
            if (m_settings.TuningMethod != CyTuningMethodOptions.Tuning_Manual) {
                if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                    writer.AppendFormat("{0} {1}_negativeNoiseThreshold[{1}_THRESHOLD_TBL_SIZE];", type, m_instanceName);
                    writer.AppendLine();
                } else {
                    writer.AppendFormat("{0}{1} {2}_negativeNoiseThreshold[] = {{", m_constTuner, noiseType, m_instanceName);
                    writer.AppendLine();
                    writer.Append("    ");
                    for (int i = 0; i < m_listWidgetCSHL.Count; ++i) {
                        writer.AppendFormat("{0}u, ", m_settings.NegativeNoiseThreshold);
                    }
                    writer.AppendLine();
                    writer.AppendLine("};");
                }
                writer.AppendLine();
            }

            if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto) {
                writer.AppendFormat("{0} {1}_hysteresis[{1}_WIDGET_PARAM_TBL_SIZE];", type, m_instanceName);
                writer.AppendLine();
            } else {
                writer.AppendFormat("{0}{1} {2}_hysteresis[] = {{", m_constTuner, noiseType, m_instanceName);
                writer.AppendLine();
                writer.Append("    ");
                // Centroid widgets, the first m_widgetsWithCentroids entries, get a hysteresis of
                // 0.
                for (int i = 0; i < m_listWidgetCSHL.Count; ++i) {
                    CyTuningProperties prop = m_listWidgetCSHL[i].GetWidgetProperties();
                    writer.AppendFormat("{0}u, ", (i < m_widgetsWithCentroids) ? 0 : prop.m_hysteresis);
                }
                writer.AppendLine();
                writer.AppendLine("};");
            }
            writer.AppendLine();

            writer.AppendFormat("{0}uint8 {1}_debounce[] = {{", m_constTuner, m_instanceName);
            writer.AppendLine();
            writer.Append("    ");
            // Centroid widgets get a debounce of 1, and this table is initialized in every tuning
            // mode.
            for (int i = 0; i < m_listWidgetCSHL.Count; ++i) {
                CyTuningProperties prop = m_listWidgetCSHL[i].GetWidgetProperties();
                writer.AppendFormat("{0}u, ", (i < m_widgetsWithCentroids) ? 1 : prop.m_debounce);
            }
            writer.AppendLine();
            writer.AppendLine("};");
            writer.AppendLine();
            
            // When only centroid widgets exist, CollectApiCSHLCFile writes this table under its
            // own key instead.
            if (!isCentroidOnly) {
                ApiCollectDebounceCounter(writer);
            }

            // rawDataIndex is writable only on devices matched by IsStreetFighter with two or more
            // sliders, which also get ten extra zero entries (3 * 3 + 1).
            if (m_settings.IsStreetFighter()) {
                writer.AppendLine((numOfSliders < 2 ? "const " : "") + "uint8 " + m_instanceName + "_rawDataIndex[] = {");
            } else {
                writer.AppendLine("const uint8 " + m_instanceName + "_rawDataIndex[] = {");
            }
            for (int i = 0; i < m_listWidget.Count; i++) {
                int rawIndex = 0;
                // Finds the first scan slot owned by the widget. The search has no bound, so it
                // requires every widget in m_listWidget to own at least one slot. Example: slots
                // [B0, B1, S, S, S] give 0, 1 and 2 for widgets B0, B1 and S.
                for (; m_listSS[rawIndex].m_widget != m_listWidget[i]; rawIndex++) ;
                writer.AppendFormat("    {0}u, /* {1} */", rawIndex, m_listWidget[i].ToString());
                writer.AppendLine();
            }
            if (m_settings.IsStreetFighter() && numOfSliders >= 2) {
                writer.Append("    ");
                // The padding is IMMUNITY_CHANN_NUM squared plus one zeros, which is 10.
                for (int i = 0; i < IMMUNITY_CHANN_NUM * IMMUNITY_CHANN_NUM + 1; ++i) {
                    writer.AppendFormat("{0}u, ", 0);
                }
                writer.AppendLine();
            }
            writer.AppendLine("};");
            writer.AppendLine("");
            if (m_settings.IsStreetFighter()) {
                writer.AppendLine((numOfSliders < 2 ? "const " : "") + "uint8 " + m_instanceName + "_numberOfSensors[] = {");
            } else {
                writer.AppendLine("const uint8 " + m_instanceName + "_numberOfSensors[] = {");
            }
            // The sensor count of each widget, generics included, padded the same way as
            // rawDataIndex.
            for (int i = 0; i < m_listWidget.Count; i++) {
                writer.AppendFormat("    {0}u, /* {1} */", m_listWidget[i].GetCount(), m_listWidget[i].ToString());
                writer.AppendLine();
            }
            if (m_settings.IsStreetFighter() && numOfSliders >= 2) {
                writer.Append("    ");
                for (int i = 0; i < IMMUNITY_CHANN_NUM * IMMUNITY_CHANN_NUM + 1; ++i) {
                    writer.AppendFormat("{0}u, ", 0);
                }
                writer.AppendLine();
            }
            writer.AppendLine("};");
            writer.AppendLine("");
            
            // Full resolution of each centroid widget. The table is 32-bit when a trackpad is
            // available; otherwise it is 16-bit, and static const except on devices matched by
            // IsStreetFighter.
            if (m_isAnyCentroid) {
                if (m_packParams.IsTrackpadAvailable) {
                    writer.AppendLine("uint32 " + m_instanceName + "_centroidMult[] = {");
                } else {
                    if (m_settings.IsStreetFighter()) {
                        writer.AppendLine("uint16 " + m_instanceName + "_centroidMult[] = {");
                    } else {
                        writer.AppendLine("static const uint16 " + m_instanceName + "_centroidMult[] = {");
                    }
                }
                writer.Append("    ");
                for (int i = 0; i < m_widgetsWithCentroids; i++) {
                    int res = m_listWidgetCSHL[i].GetFullResolution();
                    writer.AppendFormat("{0}u, ", res);
                }
                writer.AppendLine("");
                writer.AppendLine("};");
                writer.AppendLine("");
            }

            // The position filter tables are written only when some non-generic widget has a
            // non-zero filter mask.
            if (m_posFiltersMask != 0) {
                string constPostfix = string.Empty;
                if (!m_packParams.IsTrackpadAvailable) {
                    constPostfix = "static ";
                }
                if (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Manual) {
                    constPostfix += "const ";
                }
                writer.AppendFormat("{0}uint8 {1}_posFiltersMask[] = {{", constPostfix, m_instanceName).AppendLine();
                writer.Append("    ");
                // One mask per centroid widget, which is 0 for the second part of a touchpad.
                for (int i = 0; i < m_widgetsWithCentroids; i++) {
                    writer.AppendFormat("0x{0:X}u, ", GetPosFiltersMask(m_listWidgetCSHL[i]));
                }
                writer.AppendLine("");
                writer.AppendLine("};");
                writer.AppendLine("");

                // ORs the slider noise filters and the non-gesture touchpad filters as integers;
                // the data table is written only when the result is above None.
                int summOfMasks = 0;
                foreach (CySlider s in m_widgets.m_listSliders) {
                    summOfMasks = summOfMasks | (int)s.PositionNoiseFilter;
                }
                foreach (CyTouchPad tp in m_widgets.m_listTouchPads) {
                    if (!tp.IsTrackpadGesture) {
                        summOfMasks = summOfMasks | (int)tp.PositionFilter;
                    }
                }

                if (summOfMasks > (int)CyPosFilterOptions.None) {
                    writer.AppendLine("static uint8 " + m_instanceName + "_posFiltersData[] = {");
                    writer.Append("    ");
                    // sizeNeeded[i] is the start offset of widget i's filter data. k starts after
                    // one offset slot per centroid widget; a main-part widget then adds 1, Median
                    // or Averaging adds 2, the IIR and Jitter options add 1, and any other mask
                    // value adds nothing.
                    int[] sizeNeeded = new int[m_widgetsWithCentroids * 4];
                    int k = m_widgetsWithCentroids;
                    for (int i = 0; i < m_widgetsWithCentroids; i++) {
                        CyPosFilterOptions mask = CyPosFilterOptions.None;
                        if (m_listWidgetCSHL[i] is CySlider) {
                            mask = (m_listWidgetCSHL[i] as CySlider).m_filterPropertiesPos;
                        } else if (m_listWidgetCSHL[i] is CyTouchPad) {
                            mask = (m_listWidgetCSHL[i] as CyTouchPad).PositionFilter;
                        }
                        // Example: W0 a main part with Median and W1 a second part with Jitter
                        // give offsets 2 and 5 and a final k of 6, written as 2u, 5u, 0u, 0u, 0u,
                        // 0u.
                        sizeNeeded[i] = k;
                        if (CyCsConst.IsMainPartOfWidget(m_listWidgetCSHL[i].m_type)) {
                            k++;
                        }
                        switch (mask) {
                            case CyPosFilterOptions.None:
                                break;
                            case CyPosFilterOptions.Median:
                            case CyPosFilterOptions.Averaging:
                                k += 2;
                                break;
                            case CyPosFilterOptions.FirstOrderIIR0_5:
                            case CyPosFilterOptions.FirstOrderIIR0_75:
                            case CyPosFilterOptions.Jitter:
                                k++;
                                break;
                            default:
                                break;
                        }

                    }
                    // Writes k entries: the real offsets followed by zeros up to the total size k.
                    for (int i = 0; i < k; i++) {
                        writer.AppendFormat("{0}u, ", sizeNeeded[i]);
                    }
                    writer.AppendLine("");
                    writer.AppendLine("};");
                    writer.AppendLine("");
                }
            }
            // The diplex table has an offsets row followed by one row of diplex indexes per
            // diplexed slider; it requires the diplexed sliders to be the first numDiplexSliders
            // entries of m_listWidgetCSHL.
            if (m_isDiplexSlider) {
                int numDiplexSliders = GetWidgetCount(CyWidgetAPITypes.SliderLinearDiplexed);
                // The first offset skips the offsets row itself, then each slider moves the offset
                // on by twice its sensor count. Example: two diplexed sliders of 5 and 8 sensors
                // give offsets 2u and 12u.
                int tableOffset = numDiplexSliders;
                string[] diplexTuple = new string[numDiplexSliders + 1];
                for (int i = 0; i < numDiplexSliders; i++) {
                    // The offsets row is built up across iterations in diplexTuple[0].
                    diplexTuple[0] += string.Format("{0}u, ", tableOffset);
                    diplexTuple[i + 1] = AddDiplexing(m_listWidgetCSHL[i]);
                    tableOffset = tableOffset + m_listWidgetCSHL[i].GetCount() * 2; // one more (m_count++) is added by the array access function
                }
                writer.AppendLine("const uint8 CYCODE " + m_instanceName + "_diplexTable[] = {");
                for (int i = 0; i < diplexTuple.Length; i++) {
                    writer.AppendLine(string.Format("    {0} /*{1}*/", diplexTuple[i], (i == 0) ? "Offsets" : m_listWidgetCSHL[i - 1].ToString()));
                }
                writer.AppendLine("");
                writer.AppendLine("};");
                writer.AppendLine("");
            }
        }

        /// <summary>
        /// Generates C code that loads a widget's debounce counter from its debounce setting,
        /// choosing branches by which widget kinds exist. The counter table has no entries for
        /// centroid widgets, so when they exist the index is shifted down by END_OF_TOUCH_PAD_INDEX
        /// + 1. Matrix buttons are indexed per sensor, from the sensor's offset in the widget plus
        /// the base stored in the widget's own counter entry.
        /// </summary>
        private void ApiCollectCSHLDebounceInit(StringBuilder writer)
        {
            string excludedLinRadSlid = "";
            string excludedBut = "";
            string excludedMatBut = "";
            if (IsAnyCentroid()) {
                excludedLinRadSlid = "(widget > " + m_instanceName + "_END_OF_TOUCH_PAD_INDEX)";
            }
            if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                excludedBut = "(widget < (" + m_instanceName + "_END_OF_BUTTONS_INDEX + 1u))";
            }
            if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                excludedMatBut = "(widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
            }
            // TP only
            if (excludedLinRadSlid != "" && excludedBut == "" && excludedMatBut == "") {
                // With only centroid widgets, nothing is generated, since they have no counters.
                return;
            }
            // Matrices and buttons only
            if (excludedBut != "" && excludedMatBut != "") {
                // With buttons, matrix buttons and centroid widgets, the code forms a three-way
                // chain whose final else stays empty for centroid widgets.
                if (excludedLinRadSlid != "") {
                    writer.AppendLine("    if (" + excludedLinRadSlid + " && " + excludedBut + ")");
                    // excludedMatBut is reused here as the index shift text appended to widget.
                    excludedMatBut = " - (" + m_instanceName + "_END_OF_TOUCH_PAD_INDEX + 1u)";
                    writer.AppendLine("    {");
                    writer.AppendLine("        " + m_instanceName + "_debounceCounter[widget" + excludedMatBut + "] = " + m_instanceName + "_debounce[widget];");
                    writer.AppendLine("    }");
                    writer.AppendLine("    else if (widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)");
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = (uint8)sensor - " + m_instanceName + "_rawDataIndex[widget];");
                    writer.AppendLine("        debounceIndex += " + m_instanceName + "_debounceCounter[widget" + excludedMatBut + "];");
                    writer.AppendLine("        " + m_instanceName + "_debounceCounter[debounceIndex] = " + m_instanceName + "_debounce[widget];");
                    writer.AppendLine("    }");
                    writer.AppendLine("    else");
                    writer.AppendLine("    {");
                    writer.AppendLine("     ");
                    writer.AppendLine("    }");
                } else {
                    // Without centroid widgets the plain widget index is used: directly for
                    // buttons, and per sensor for matrix buttons.
                    writer.AppendLine("    if" + excludedBut);
                    excludedMatBut = "";
                    writer.AppendLine("    {");
                    writer.AppendLine("        " + m_instanceName + "_debounceCounter[widget" + excludedMatBut + "] = " + m_instanceName + "_debounce[widget];");
                    writer.AppendLine("    }");
                    writer.AppendLine("    else");
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = (uint8)sensor - " + m_instanceName + "_rawDataIndex[widget];");
                    writer.AppendLine("        debounceIndex += " + m_instanceName + "_debounceCounter[widget" + excludedMatBut + "];");
                    writer.AppendLine("        " + m_instanceName + "_debounceCounter[debounceIndex] = " + m_instanceName + "_debounce[widget];");
                    writer.AppendLine("    }");
                }
            } else {
                // With buttons but no matrix buttons there is one counter per widget, guarded only
                // when centroid widgets exist.
                if (excludedBut != "") {
                    if (excludedLinRadSlid != "") {
                        excludedMatBut = " - (" + m_instanceName + "_END_OF_TOUCH_PAD_INDEX + 1u)";
                        writer.AppendLine("    if" + excludedLinRadSlid);
                        writer.AppendLine("    {");
                        writer.AppendLine("        " + m_instanceName + "_debounceCounter[widget" + excludedMatBut + "] =  " + m_instanceName + "_debounce[widget];");
                        writer.AppendLine("    }");
                    } else {
                        writer.AppendLine("    " + m_instanceName + "_debounceCounter[widget] =  " + m_instanceName + "_debounce[widget];");
                    }
                } else {
                    // With no buttons, per-sensor counters are generated, guarded when centroid
                    // widgets exist; this path is also taken when no counted kind exists at all.
                    if (excludedLinRadSlid != "") {
                        excludedMatBut = " - (" + m_instanceName + "_END_OF_TOUCH_PAD_INDEX + 1u)";
                        writer.AppendLine("    if" + excludedLinRadSlid);
                        writer.AppendLine("    {");
                        writer.AppendLine("        debounceIndex = (uint8)sensor - " + m_instanceName + "_rawDataIndex[widget];");
                        writer.AppendLine("        debounceIndex += " + m_instanceName + "_debounceCounter[widget" + excludedMatBut + "];");
                        writer.AppendLine("        " + m_instanceName + "_debounceCounter[debounceIndex] = " + m_instanceName + "_debounce[widget];");
                        writer.AppendLine("    }");
                    } else {
                        writer.AppendLine("    debounceIndex = (uint8)sensor - " + m_instanceName + "_rawDataIndex[widget];");
                        writer.AppendLine("    debounceIndex += " + m_instanceName + "_debounceCounter[widget];");
                        writer.AppendLine("    " + m_instanceName + "_debounceCounter[debounceIndex] = " + m_instanceName + "_debounce[widget];");
                    }
                }
            }
        }

        /// <summary>
        /// Generates C code that chooses debounceIndex for a sensor. Centroid widgets share the
        /// spare counter at UNUSED_DEBOUNCE_COUNTER_INDEX, forced to 1. Buttons use their widget
        /// index, shifted past the centroid widgets when those exist. Matrix buttons use the
        /// sensor's offset in the widget plus the base held in the widget's own counter entry. The
        /// pieces join into one if / else if / else chain.
        /// </summary>
        private void ApiCollectCSHLIsSensorActive(StringBuilder writer)
        {
            string linRadSlid = "";
            string Buts = "";
            string matButs = "";

            if (IsAnyCentroid()) {
                linRadSlid = "(widget < " + m_instanceName + "_TOTAL_CENTROIDS_COUNT)";
            }
            if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                Buts = "(widget < (" + m_instanceName + "_END_OF_BUTTONS_INDEX + 1u))";
            }
            if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                matButs = "else";
            }
            if (linRadSlid != "") {
                if (Buts != "" || matButs != "") {
                    writer.AppendLine("    if " + linRadSlid);
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = " + m_instanceName + "_UNUSED_DEBOUNCE_COUNTER_INDEX;");
                    writer.AppendLine("        " + m_instanceName + "_debounceCounter[debounceIndex] = 1u;");
                    writer.AppendLine("    }");
                } else {
                    writer.AppendLine("    debounceIndex = " + m_instanceName + "_UNUSED_DEBOUNCE_COUNTER_INDEX;");
                    writer.AppendLine("    " + m_instanceName + "_debounceCounter[debounceIndex] = 1u;");
                }
            }
            if (Buts != "") {
                // With all three kinds present, buttons take the middle else-if; with only
                // centroid widgets and buttons they take the else; with matrix buttons but no
                // centroid widgets they open the chain.
                if (linRadSlid != "" && matButs != "") {
                    writer.AppendLine("    else if " + Buts);
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = widget - (" + m_instanceName + "_END_OF_TOUCH_PAD_INDEX + 1u);");
                    writer.AppendLine("    }");
                } else if (linRadSlid != "") {
                    writer.AppendLine("    else");
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = widget - (" + m_instanceName + "_END_OF_TOUCH_PAD_INDEX + 1u);");
                    writer.AppendLine("    }");
                } else if (matButs != "") {
                    writer.AppendLine("    if " + Buts);
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = widget;");
                    writer.AppendLine("    }");
                } else {
                    writer.AppendLine("    debounceIndex = widget;");
                }
            }
            // Example for the matrix branch: a widget whose counter entry holds base 3, and a
            // sensor two places after rawDataIndex[widget], gives a debounceIndex of 5.
            if (matButs != "") {
                if (linRadSlid != "") {
                    writer.AppendLine("    else");
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = (uint8)sensor - " + m_instanceName + "_rawDataIndex[widget];");
                    writer.AppendLine("        debounceIndex += " + m_instanceName + "_debounceCounter[widget - (" + m_instanceName + "_END_OF_TOUCH_PAD_INDEX + 1u)];");
                    writer.AppendLine("    }");
                } else if (Buts != "") {
                    writer.AppendLine("    else");
                    writer.AppendLine("    {");
                    writer.AppendLine("        debounceIndex = (uint8)sensor - " + m_instanceName + "_rawDataIndex[widget];");
                    writer.AppendLine("        debounceIndex += " + m_instanceName + "_debounceCounter[widget];");
                    writer.AppendLine("    }");
                } else {
                    writer.AppendLine("    debounceIndex = (uint8)sensor - " + m_instanceName + "_rawDataIndex[widget];");
                    writer.AppendLine("    debounceIndex += " + m_instanceName + "_debounceCounter[widget];");
                }
            }
        }

        /// <summary>
        /// Generates C code that, for a two-part widget (touchpad or matrix button), also enables
        /// every sensor of the part at widget + 1. The condition limits this to the touchpad and
        /// matrix index ranges; when no bound is needed the loop is emitted unconditionally, and
        /// with neither kind present nothing is written.
        /// </summary>
        private void ApiCollectCSHLEnWidget(StringBuilder writer)
        {
            string linRadSlid = "";
            string Buts = "";
            string excludedSums = "";

            // Touchpad range: above the last slider and below the end of the touchpads, each bound
            // added only when a kind on that side exists; generics without matrix buttons also add
            // the upper bound.
            if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial)) {
                    linRadSlid = "(widget > " + m_instanceName + "_END_OF_SLIDERS_INDEX)";
                }
                if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    Buts = "(widget < " + m_instanceName + "_END_OF_TOUCH_PAD_INDEX)";
                } else if (IsWidgetCSHL(CyWidgetAPITypes.Generic) && !IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                    Buts = "(widget < " + m_instanceName + "_END_OF_TOUCH_PAD_INDEX)";
                }
                if (linRadSlid != "" && Buts != "") {
                    excludedSums = "(" + linRadSlid + " && " + Buts + ")";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                } else {
                    excludedSums = Buts;
                }
            }
            linRadSlid = "";
            // The matrix range gets END_OF_BUTTONS_INDEX as a lower bound when buttons or
            // proximity widgets exist, or, without touchpads, sliders; generics add
            // END_OF_MATRIX_BUTTONS_INDEX as an upper bound.
            if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                    if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                        linRadSlid = "(widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                    }
                } else if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial) || IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    linRadSlid = "(widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                }
                if (IsWidgetCSHL(CyWidgetAPITypes.Generic)) {
                    if (linRadSlid != "") {
                        linRadSlid = "(" + linRadSlid + " && (widget < " + m_instanceName + "_END_OF_MATRIX_BUTTONS_INDEX))";
                    } else {
                        linRadSlid = "(widget < " + m_instanceName + "_END_OF_MATRIX_BUTTONS_INDEX)";
                    }
                }
                if (excludedSums != "" && linRadSlid != "") {
                    // The backslash before the line break continues the C line inside the
                    // generated condition.
                    excludedSums = excludedSums + " || \\\r\n         " + linRadSlid;
                    excludedSums = "( " + excludedSums + " )";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                }
            }
            if (excludedSums != "") {
                writer.AppendLine("    if " + excludedSums);
                writer.AppendLine("    {");
                writer.AppendLine("       widget++;");
                writer.AppendLine("       rawIndex = " + m_instanceName + "_rawDataIndex[widget];");
                writer.AppendLine("       numOfSensors = " + m_instanceName + "_numberOfSensors[widget] + rawIndex;");
                writer.AppendLine("        ");
                writer.AppendLine("        /* Disable all sensors of the widget */");
                // The generated loop sets bit (rawIndex & 7) of byte rawIndex >> 3 for each sensor
                // from rawDataIndex[widget] up to that index plus numberOfSensors[widget];
                // rawIndex 10, for example, sets 0x04 in byte 1, and the do-while always handles
                // at least one sensor.
                writer.AppendLine("        do");
                writer.AppendLine("        {");
                writer.AppendLine("            pos = (rawIndex >> 3u);");
                writer.AppendLine("            enMask = 0x01u << (rawIndex & 0x07u);");
                writer.AppendLine("            ");
                writer.AppendLine("            " + m_instanceName + "_SensorEnableMask[pos] |= enMask;");
                writer.AppendLine("            rawIndex++;");
                writer.AppendLine("        }");
                writer.AppendLine("        while(rawIndex < numOfSensors);");
                writer.AppendLine("    }");
            } else if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton) || IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                writer.AppendLine("    widget++;");
                writer.AppendLine("    rawIndex = " + m_instanceName + "_rawDataIndex[widget];");
                writer.AppendLine("    numOfSensors = " + m_instanceName + "_numberOfSensors[widget] + rawIndex;");
                writer.AppendLine("    ");
                writer.AppendLine("    /* Disable all sensors of the widget */");
                writer.AppendLine("    do");
                writer.AppendLine("    {");
                writer.AppendLine("        pos = (rawIndex >> 3u);");
                writer.AppendLine("        enMask = 0x01u << (rawIndex & 0x07u);");
                writer.AppendLine("        ");
                writer.AppendLine("        " + m_instanceName + "_SensorEnableMask[pos] |= enMask;");
                writer.AppendLine("        rawIndex++;");
                writer.AppendLine("    }");
                writer.AppendLine("    while(rawIndex < numOfSensors);");
            }
        }

        /// <summary>
        /// Uses the same conditions as ApiCollectCSHLEnWidget, but the generated loop clears the
        /// enable bits of the sensors at widget + 1.
        /// </summary>
        private void ApiCollectCSHLDisWidget(StringBuilder writer)
        {
            string linRadSlid = "";
            string Buts = "";
            string excludedSums = "";

            if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial)) {
                    linRadSlid = "(widget > " + m_instanceName + "_END_OF_SLIDERS_INDEX)";
                }
                if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    Buts = "(widget < " + m_instanceName + "_END_OF_TOUCH_PAD_INDEX)";
                } else if (IsWidgetCSHL(CyWidgetAPITypes.Generic) && !IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                    Buts = "(widget < " + m_instanceName + "_END_OF_TOUCH_PAD_INDEX)";
                }
                if (linRadSlid != "" && Buts != "") {
                    excludedSums = "(" + linRadSlid + " && " + Buts + ")";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                } else {
                    excludedSums = Buts;
                }
            }
            linRadSlid = "";

            if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                    if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                        linRadSlid = "(widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                    }
                } else if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial) || IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    linRadSlid = "(widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                }
                if (IsWidgetCSHL(CyWidgetAPITypes.Generic)) {
                    if (linRadSlid != "") {
                        linRadSlid = "(" + linRadSlid + " && (widget < " + m_instanceName + "_END_OF_MATRIX_BUTTONS_INDEX))";
                    } else {
                        linRadSlid = "(widget < " + m_instanceName + "_END_OF_MATRIX_BUTTONS_INDEX)";
                    }
                }
                if (excludedSums != "" && linRadSlid != "") {
                    excludedSums = excludedSums + " || \\\r\n         " + linRadSlid;
                    excludedSums = "( " + excludedSums + " )";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                }
            }
            if (excludedSums != "") {
                writer.AppendLine("    if " + excludedSums);
                writer.AppendLine("    {");
                writer.AppendLine("       widget++;");
                writer.AppendLine("       rawIndex = " + m_instanceName + "_rawDataIndex[widget];");
                writer.AppendLine("       numOfSensors = " + m_instanceName + "_numberOfSensors[widget] + rawIndex;");
                writer.AppendLine("        ");
                writer.AppendLine("        /* Disable all sensors of the widget */");
                writer.AppendLine("        do");
                writer.AppendLine("        {");
                writer.AppendLine("            pos = (rawIndex >> 3u);");
                writer.AppendLine("            enMask = 0x01u << (rawIndex & 0x07u);");
                writer.AppendLine("            ");
                // Clearing uses &= with the inverted byte mask; rawIndex 10, for example, clears
                // 0x04 in byte 1.
                writer.AppendLine("            " + m_instanceName + "_SensorEnableMask[pos] &= (uint8)(~enMask);");
                writer.AppendLine("            rawIndex++;");
                writer.AppendLine("        }");
                writer.AppendLine("        while(rawIndex < numOfSensors);");
                writer.AppendLine("    }");
            } else if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton) || IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                writer.AppendLine("    widget++;");
                writer.AppendLine("    rawIndex = " + m_instanceName + "_rawDataIndex[widget];");
                writer.AppendLine("    numOfSensors = " + m_instanceName + "_numberOfSensors[widget] + rawIndex;");
                writer.AppendLine("    ");
                writer.AppendLine("    /* Disable all sensors of the widget */");
                writer.AppendLine("    do");
                writer.AppendLine("    {");
                writer.AppendLine("        pos = (rawIndex >> 3u);");
                writer.AppendLine("        enMask = 0x01u << (rawIndex & 0x07u);");
                writer.AppendLine("        ");
                writer.AppendLine("        " + m_instanceName + "_SensorEnableMask[pos] &= (uint8)(~enMask);");
                writer.AppendLine("        rawIndex++;");
                writer.AppendLine("    }");
                writer.AppendLine("    while(rawIndex < numOfSensors);");
            }
        }

        /// <summary>
        /// Generates C code that checks the part at widget + 1 of a two-part widget. Any active
        /// sensor there sets SENSOR_2_IS_ACTIVE, and the widget is reported active only when state
        /// also holds SENSOR_1_IS_ACTIVE; otherwise state becomes 0.
        /// </summary>
        private void ApiCollectCSHLIsWidget(StringBuilder writer)
        {
            string linRadSlid = "";
            string Buts = "";
            string excludedSums = "";

            if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial)) {
                    linRadSlid = "(widget > " + m_instanceName + "_END_OF_SLIDERS_INDEX)";
                }
                // Unlike the enable and disable variants, generics add no touchpad upper bound
                // here, and the matrix range has no END_OF_MATRIX_BUTTONS_INDEX bound.
                if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    Buts = "(widget < " + m_instanceName + "_END_OF_TOUCH_PAD_INDEX)";
                }
                if (linRadSlid != "" && Buts != "") {
                    excludedSums = "(" + linRadSlid + " && " + Buts + ")";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                } else {
                    excludedSums = Buts;
                }
            }
            linRadSlid = "";
            if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                    if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                        linRadSlid = "(widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                    }
                } else if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial) || IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    linRadSlid = "(widget > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                }
                if (excludedSums != "" && linRadSlid != "") {
                    excludedSums = excludedSums + " || \\\r\n         " + linRadSlid;
                    excludedSums = "( " + excludedSums + " )";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                }
            }
            if (excludedSums != "") {
                writer.AppendLine("    if " + excludedSums);
                writer.AppendLine("    {");
                writer.AppendLine("        widget++;");
                writer.AppendLine("        rawIndex = " + m_instanceName + "_rawDataIndex[widget];");
                writer.AppendLine("        numOfSensors = " + m_instanceName + "_numberOfSensors[widget] + rawIndex;");
                writer.AppendLine("        ");
                writer.AppendLine("        /* Check all sensors of the widget */");
                writer.AppendLine("        do ");
                writer.AppendLine("        {");
                writer.AppendLine("            if (" + m_instanceName + "_CheckIsSensorActive(rawIndex) != 0u)");
                writer.AppendLine("            {");
                writer.AppendLine("                state |= " + m_instanceName + "_SENSOR_2_IS_ACTIVE;");
                writer.AppendLine("            }");
                writer.AppendLine("            rawIndex++;");
                writer.AppendLine("        }");
                writer.AppendLine("        while(rawIndex < numOfSensors);");
                writer.AppendLine("        ");
                writer.AppendLine("        /* Define active as Row and Col cross */");
                writer.AppendLine("        if ( ((state & " + m_instanceName + "_SENSOR_1_IS_ACTIVE) != 0u) && \\");
                writer.AppendLine("             ((state & " + m_instanceName + "_SENSOR_2_IS_ACTIVE) != 0u) ) ");
                writer.AppendLine("        {");
                writer.AppendLine("            state = " + m_instanceName + "_WIDGET_IS_ACTIVE;");
                writer.AppendLine("        }");
                writer.AppendLine("        else");
                writer.AppendLine("        {");
                writer.AppendLine("            state = 0u;");
                writer.AppendLine("        }");
                writer.AppendLine("    }");
            } else if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton) || IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                writer.AppendLine("    widget++;");
                writer.AppendLine("    rawIndex = " + m_instanceName + "_rawDataIndex[widget];");
                writer.AppendLine("    numOfSensors = " + m_instanceName + "_numberOfSensors[widget] + rawIndex;");
                writer.AppendLine("    ");
                writer.AppendLine("    /* Check all sensors of the widget */");
                writer.AppendLine("    do ");
                writer.AppendLine("    {");
                writer.AppendLine("        if (" + m_instanceName + "_CheckIsSensorActive(rawIndex) != 0u)");
                writer.AppendLine("        {");
                writer.AppendLine("            state |= " + m_instanceName + "_SENSOR_2_IS_ACTIVE;");
                writer.AppendLine("        }");
                writer.AppendLine("        rawIndex++;");
                writer.AppendLine("    }");
                writer.AppendLine("    while(rawIndex < numOfSensors);");
                writer.AppendLine("    ");
                writer.AppendLine("    /* Define active as Row and Col cross */");
                writer.AppendLine("    if ( ((state & " + m_instanceName + "_SENSOR_1_IS_ACTIVE) != 0u) && \\");
                writer.AppendLine("         ((state & " + m_instanceName + "_SENSOR_2_IS_ACTIVE) != 0u) ) ");
                writer.AppendLine("    {");
                writer.AppendLine("        state = " + m_instanceName + "_WIDGET_IS_ACTIVE;");
                writer.AppendLine("    }");
                writer.AppendLine("    else");
                writer.AppendLine("    {");
                writer.AppendLine("        state = 0u;");
                writer.AppendLine("    }");
            }
        }

        /// <summary>
        /// Generates C code that walks TOTAL_WIDGET_COUNT logical widgets and sets state when any
        /// of them is active. realIndex steps over the second part of two-part widgets by moving 2
        /// inside the touchpad or matrix range and 1 elsewhere. Example: one slider, two touchpad
        /// entries and a button give END_OF_SLIDERS 0 and END_OF_TOUCH_PAD 2, so realIndex runs 0,
        /// 1, 3.
        /// </summary>
        private void ApiCollectCSHLIsAnyWidget(StringBuilder writer)
        {
            string linRadSlid = "";
            string Buts = "";
            string excludedSums = "";

            if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial)) {
                    linRadSlid = "(realIndex > " + m_instanceName + "_END_OF_SLIDERS_INDEX)";
                }
                if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    Buts = "(realIndex < " + m_instanceName + "_END_OF_TOUCH_PAD_INDEX)";
                }
                if (linRadSlid != "" && Buts != "") {
                    excludedSums = "(" + linRadSlid + " && " + Buts + ")";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                } else {
                    excludedSums = Buts;
                }
            }
            linRadSlid = "";
            if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton)) {
                if (IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                    if (IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                        linRadSlid = "(realIndex > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                    }
                } else if (IsWidgetCSHL(CyWidgetAPITypes.SliderLinearDiplexed) || IsWidgetCSHL(CyWidgetAPITypes.SliderLinear) || IsWidgetCSHL(CyWidgetAPITypes.SliderRadial) || IsWidgetCSHL(CyWidgetAPITypes.Button) || IsWidgetCSHL(CyWidgetAPITypes.Proximity)) {
                    linRadSlid = "(realIndex > " + m_instanceName + "_END_OF_BUTTONS_INDEX)";
                }
                if (excludedSums != "" && linRadSlid != "") {
                    excludedSums = excludedSums + " || \\\r\n         " + linRadSlid;
                    excludedSums = "(" + excludedSums + ")";
                } else if (linRadSlid != "") {
                    excludedSums = linRadSlid;
                }
            }
            if (excludedSums != "") {
                writer.AppendLine("    uint32 i;");
                writer.AppendLine("    uint32 state = 0u;");
                writer.AppendLine("    uint32 realIndex = 0u;");
                writer.AppendLine("    ");
                writer.AppendLine("    for(i = 0u; i < " + m_instanceName + "_TOTAL_WIDGET_COUNT; i++)");
                writer.AppendLine("    {");
                writer.AppendLine("        if (" + m_instanceName + "_CheckIsWidgetActive(realIndex) != 0u)");
                writer.AppendLine("        {");
                writer.AppendLine("            state = " + m_instanceName + "_WIDGET_IS_ACTIVE;");
                writer.AppendLine("        }");
                writer.AppendLine("        ");
                writer.AppendLine("        if " + excludedSums);
                writer.AppendLine("        {");
                writer.AppendLine("            realIndex++;");
                writer.AppendLine("        }");
                writer.AppendLine("        ");
                writer.AppendLine("        realIndex++;");
                writer.AppendLine("    }");
                writer.AppendLine("    ");
            } else if (IsWidgetCSHL(CyWidgetAPITypes.MatrixButton) || IsWidgetCSHL(CyWidgetAPITypes.Touchpad)) {
                writer.AppendLine("    uint32 i;");
                writer.AppendLine("    uint32 state = 0u;");
                writer.AppendLine("    uint32 realIndex = 0u;");
                writer.AppendLine("    ");
                writer.AppendLine("    for(i = 0u; i < " + m_instanceName + "_TOTAL_WIDGET_COUNT; i++)");
                writer.AppendLine("    {");
                writer.AppendLine("        if (" + m_instanceName + "_CheckIsWidgetActive(realIndex) != 0u)");
                writer.AppendLine("        {");
                writer.AppendLine("            state = " + m_instanceName + "_WIDGET_IS_ACTIVE;");
                writer.AppendLine("        }");
                writer.AppendLine("            realIndex += 2u;");
                writer.AppendLine("    }");
                writer.AppendLine("    ");
            } else {
                writer.AppendLine("    uint32 i;");
                writer.AppendLine("    uint32 state = 0u;");
                writer.AppendLine("    ");
                writer.AppendLine("    for(i = 0u; i < " + m_instanceName + "_TOTAL_WIDGET_COUNT; i++)");
                writer.AppendLine("    {");
                writer.AppendLine("        if (" + m_instanceName + "_CheckIsWidgetActive(i) != 0u)");
                writer.AppendLine("        {");
                writer.AppendLine("            state = " + m_instanceName + "_WIDGET_IS_ACTIVE;");
                writer.AppendLine("        }");
                writer.AppendLine("    }");
                writer.AppendLine("    ");
            }
        }

        /// <summary>
        /// Writes the proximity touch threshold table and a per-widget map from widget index to
        /// proximity number; nothing is written when there are no widgets.
        /// </summary>
        private void ApiCollectProxTouchParams(StringBuilder writer)
        {
            string type = m_settings.m_widgetResolution == CyWidgetResolution.Res16 || 
                             m_settings.IsStreetFighter() ? "uint16" : "uint8";

            if (m_listWidget.Count > 0) {
                // The threshold table is initialized with a single 100u entry, whatever the
                // proximity count.
                writer.AppendLine(m_constTuner + type + " " + m_instanceName + "_proxTouchThreshold[" + m_instanceName + "_TOTAL_PROX_SENSORS_COUNT] = {");
                writer.Append("    ");
                writer.AppendLine();
                writer.AppendLine("100u};");
                writer.AppendLine();

                int counter = 0;
                writer.AppendLine("const uint8 " + m_instanceName + "_proxTouchThresMap[] = {");
                writer.Append("    ");
                // Proximity widgets get running numbers and every other widget gets 255; for
                // example, [Button, Proximity, Proximity] maps to 255u, 0u, 1u.
                for (int i = 0; i < m_listWidget.Count; i++) {
                    if (m_listWidget[i].m_type == CySensorType.Proximity) {
                        writer.Append(counter.ToString() + "u, ");
                        counter++;
                    } else {
                        writer.Append("255u, ");
                    }
                }
                writer.AppendLine();
                writer.AppendLine("};");
                writer.AppendLine();
            }
        }

        /// <summary>
        /// Only with High immunity and at least one slot: maps each scan slot to a running number,
        /// with slider and generic slots marked 255. Example: [Button, Slider, Button] gives 0u,
        /// 255u, 1u.
        /// </summary>
        private void ApiCollectCollectImmSnsMap(StringBuilder writer)
        {
            if (m_settings.ImmunityLevel == CyImmunityLevelOptions.High) {
                if(m_listSS.Count > 0) {
                    writer.AppendFormat("const uint8 {0}_ImmSnsMap[{0}_TOTAL_SCANSLOT_COUNT] = {{", m_instanceName);
                    writer.AppendLine();
                    writer.Append("    ");
                    int i;
                    int counter = 0;
                    for (i = 0; i < m_listSS.Count; i++) {
                        if (m_listSS[i].WidgetType != CySensorType.SliderLinear && m_listSS[i].WidgetType != CySensorType.SliderRadial
                            && m_listSS[i].WidgetType != CySensorType.Generic) {
                            writer.AppendFormat("{0}u, ", counter);
                            counter++;
                        } else {
                            writer.Append("255u, ");
                        }
                    }
                    writer.AppendLine();
                    writer.AppendLine("};");
                    writer.AppendLine();
                }
            }
        }

        /// <summary>
        /// Writes m_totalImmunityNum entries, each 30 under auto tuning or the configured
        /// LowBaselineReset value otherwise; the declared size macro depends on IsStreetFighter.
        /// </summary>
        private void ApiCollectLowBaselineReset(StringBuilder writer)
        {
            string size;
            if (m_settings.IsStreetFighter()) {
                size = "TOTAL_IMMUNITY_COUNT";
            } else {
                size = "TOTAL_SENSOR_COUNT";
            }
            writer.AppendLine(string.Format("uint8 {0}_lowBaselineReset[{0}_{1}] = {{", m_instanceName, size));
            writer.Append("    ");
            
            byte value = (m_settings.TuningMethod == CyTuningMethodOptions.Tuning_Auto)? (byte)30 : m_settings.LowBaselineReset;
            for (int i = 0; i < m_totalImmunityNum; i++) {
                writer.AppendFormat("{0}u, ", value);
            }
            writer.AppendLine();
            writer.AppendLine("};");
            writer.AppendLine();
        }

        /// <summary>
        /// Devices matched by IsStreetFighter only declare the table. Otherwise there is one entry
        /// per non-centroid widget: 0 for a single-sensor widget, or the base offset of its
        /// per-sensor counters. Zeros then follow, one for each per-sensor counter plus one spare.
        /// </summary>
        private void ApiCollectDebounceCounter(StringBuilder writer)
        {
            if (m_settings.IsStreetFighter()) {
                writer.AppendFormat("uint8 {0}_debounceCounter[{0}_DEBOUNCE_CNT_TBL_SIZE];", m_instanceName);
                writer.AppendLine();
            } else {
                writer.AppendLine("static uint8 " + m_instanceName + "_debounceCounter[] = {");
                writer.Append("    ");
                int nextValidDelta;
                // Per-sensor counters start right after the per-widget entries, so the first base
                // equals the number of non-centroid widgets.
                int i = m_listWidgetCSHL.Count - m_widgetsWithCentroids;
                nextValidDelta = i;

                for (int index = m_widgetsWithCentroids; index < m_listWidgetCSHL.Count; index++) {
                    int count = m_listWidgetCSHL[index].GetCount();
                    int value = ((count > 1) ? nextValidDelta : 0);
                    if (count > 1) {
                        nextValidDelta += count;
                    }
                    writer.AppendFormat("{0}u, ", value);
                }

                // Example: a slider, two 1-sensor buttons and a 4-sensor matrix button give 0u,
                // 0u, 3u and then five zeros, 8 entries in all, whose last index 7 equals
                // m_debounceMaxOffset.
                for (int k = 0; k < (nextValidDelta - i) + 1; k++) {
                    writer.AppendFormat("{0}u, ", 0);
                }

                writer.AppendLine("");
                writer.AppendLine("};");
            }
            writer.AppendLine();
        }

        /// <summary>
        /// Stores the widget defines, type counts, filter masks and index range bounds under
        /// writerCSHLHFile.
        /// </summary>
        public void CollectApiCSHLHFile(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();
            ApiCollectCSHLFunctionPrototypesCommon(writer);

            paramDict.Add(PA_CSHL_H_FILE, writer.ToString());
        }

        /// <summary>
        /// Writes index defines for main-part widgets, the per-type counts, the filter masks and
        /// the END_OF_*_INDEX bounds that the generated conditions compare against.
        /// </summary>
        private void ApiCollectCSHLFunctionPrototypesCommon(StringBuilder writer)
        {
            for (int i = 0; i < m_listWidget.Count; i++) {
                // For a widget with two parts, the combined name and the first part's typed name
                // both map to index i, and the second part's typed name maps to i + 1.
                if (CyCsConst.IsMainPartOfWidget(m_listWidget[i].m_type)) {
                    List<CyWidget> bothParts = m_widgets.GetBothParts(m_listWidget[i]);
                    CyWidget part = bothParts[0];
                    writer.AppendFormat("#define {0}_{1}        ({2}u)\r\n", m_instanceName, part.GetWidgetDefine().ToUpper(), i);
                    if (bothParts.Count > 1) {
                        writer.AppendFormat("#define {0}_{1}        ({2}u)\r\n", m_instanceName, part.GetWidgetDefine(part.m_type).ToUpper(), i);
                        part = bothParts[1];
                        writer.AppendFormat("#define {0}_{1}        ({2}u)\r\n", m_instanceName, part.GetWidgetDefine(part.m_type).ToUpper(), i + 1);
                    }
                }
            }
            
            writer.AppendLine("");
            writer.AppendFormat("#define {0}_TOTAL_DIPLEXED_SLIDERS_COUNT        ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.SliderLinearDiplexed)).AppendLine();
            writer.AppendFormat("#define {0}_TOTAL_LINEAR_SLIDERS_COUNT          ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.SliderLinear)).AppendLine();
            writer.AppendFormat("#define {0}_TOTAL_RADIAL_SLIDERS_COUNT          ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.SliderRadial)).AppendLine();
            // Touchpad, gesture and matrix button counts are halved by integer division. Basic
            // touchpads are touchpads minus gesture trackpads; for example, 6 touchpad entries
            // with 2 gesture entries give 3 and 3 - 1 = 2.
            writer.AppendFormat("#define {0}_TOTAL_TOUCH_PADS_COUNT              ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.Touchpad) / 2).AppendLine();
            writer.AppendFormat("#define {0}_TOTAL_TOUCH_PADS_BASIC_COUNT        ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.Touchpad) / 2
                                - GetWidgetCount(CyWidgetAPITypes.TrackpadGesture) / 2).AppendLine();
            writer.AppendFormat("#define {0}_TOTAL_TRACKPAD_GESTURES_COUNT       ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.TrackpadGesture) / 2).AppendLine();
            writer.AppendFormat("#define {0}_TOTAL_BUTTONS_COUNT                 ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.Button)).AppendLine();
            writer.AppendFormat("#define {0}_TOTAL_MATRIX_BUTTONS_COUNT          ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.MatrixButton) / 2).AppendLine();
            // Generics are the widgets that the constructor left out of the non-generic list.
            writer.AppendFormat("#define {0}_TOTAL_GENERICS_COUNT                ({1}u)", m_instanceName,
                                (m_listWidget.Count - m_listWidgetCSHL.Count).ToString()).AppendLine();
            writer.AppendLine("");

            writer.AppendFormat("#define {0}_POS_FILTERS_MASK                    (0x{1:X}u)",       m_instanceName, m_posFiltersMask).AppendLine();
            writer.AppendFormat("#define {0}_LINEAR_SLIDERS_POS_FILTERS_MASK     (0x{1:X}u)",       m_instanceName, GetPosFiltersMask(CyWidgetAPITypes.SliderLinear)).AppendLine();
            writer.AppendFormat("#define {0}_RADIAL_SLIDERS_POS_FILTERS_MASK     (0x{1:X}u)",       m_instanceName, GetPosFiltersMask(CyWidgetAPITypes.SliderRadial)).AppendLine();
            writer.AppendFormat("#define {0}_TOUCH_PADS_POS_FILTERS_MASK         (0x{1:X}u)",       m_instanceName, GetPosFiltersMask(CyWidgetAPITypes.Touchpad)).AppendLine();
            writer.AppendFormat("#define {0}_TRACKPAD_GEST_POS_FILTERS_MASK      (0x{1:X}u)",       m_instanceName, GetPosFiltersMask(CyWidgetAPITypes.TrackpadGesture)).AppendLine();
            writer.AppendLine("");

            // Equals the index of the last entry in the debounce counter table that
            // ApiCollectDebounceCounter writes.
            writer.AppendFormat("#define {0}_UNUSED_DEBOUNCE_COUNTER_INDEX       ({1}u)", m_instanceName, m_debounceMaxOffset).AppendLine();
            writer.AppendLine("");

            writer.AppendFormat("#define {0}_TOTAL_PROX_SENSORS_COUNT            ({1}u)", m_instanceName,
                                GetWidgetCount(CyWidgetAPITypes.Proximity));
            writer.AppendLine("");
            writer.AppendLine("");

            // Each END_OF_*_INDEX is the running last index of its group, in the order sliders,
            // touchpads, buttons, matrix buttons. Only the first non-empty group subtracts 1 to
            // turn a count into a zero-based index, an empty group repeats the previous bound, and
            // empty groups before the first non-empty one stay 0. Example: 2 sliders, 2 touchpad
            // entries, 3 buttons and no matrix buttons give 1, 3, 6 and 6.
            int offset = 0;
            int slidersIndex = GetWidgetCount(CyWidgetAPITypes.SliderLinear) + GetWidgetCount(CyWidgetAPITypes.SliderRadial);
            bool firstWidget = false;
            if (slidersIndex > 0) {
                firstWidget = true;
                slidersIndex--;
            }
            offset = slidersIndex;

            int touchPadIndex = GetWidgetCount(CyWidgetAPITypes.Touchpad);
            if (!firstWidget && touchPadIndex > 0) {
                firstWidget = true;
                touchPadIndex--;
            }
            offset = offset + touchPadIndex;
            touchPadIndex = offset;

            int buttonsIndex = GetWidgetCount(CyWidgetAPITypes.Button);
            if (!firstWidget && buttonsIndex > 0) {
                firstWidget = true;
                buttonsIndex = buttonsIndex - 1;
            }
            offset = offset + buttonsIndex;
            buttonsIndex = offset;

            int matrixButtonsIndex = GetWidgetCount(CyWidgetAPITypes.MatrixButton);
            if (!firstWidget && matrixButtonsIndex > 0) {
                firstWidget = true;
                matrixButtonsIndex = matrixButtonsIndex - 1;
            }
            offset = offset + matrixButtonsIndex;
            matrixButtonsIndex = offset;

            // END_OF_WIDGETS_INDEX is the non-generic widget count, not a last index.
            int widgetsIndex = GetWidgetCount(CyWidgetAPITypes.All);

            writer.AppendFormat("#define {0}_END_OF_SLIDERS_INDEX                ({1}u)", m_instanceName, slidersIndex).AppendLine();
            writer.AppendFormat("#define {0}_END_OF_TOUCH_PAD_INDEX              ({1}u)", m_instanceName, touchPadIndex).AppendLine();
            writer.AppendFormat("#define {0}_END_OF_BUTTONS_INDEX                ({1}u)", m_instanceName, buttonsIndex).AppendLine();
            writer.AppendFormat("#define {0}_END_OF_MATRIX_BUTTONS_INDEX         ({1}u)", m_instanceName, matrixButtonsIndex).AppendLine();
            writer.AppendFormat("#define {0}_END_OF_WIDGETS_INDEX                ({1}u)", m_instanceName, widgetsIndex).AppendLine();
        }

        /// <summary>
        /// Stores the include lines, sensor and count defines, checksum, dividers, widget count,
        /// trackpad defines and port register defines. The trackpad filter and centroid keys are
        /// added only when their text is non-empty, which happens only when a gesture trackpad
        /// exists.
        /// </summary>
        public void CollectApiHFile(Dictionary<string, string> paramDict)
        {
            StringBuilder writer = new StringBuilder();

            ApiCollectH__Includes(writer);
            paramDict.Add(PA_INCLUDE, writer.ToString());

            writer = new StringBuilder();
            ApiCollectH__DefineCommon(writer);
            ApiCollectH__DefineSns(writer);
            paramDict.Add(PA_DEFINE_CONSTANTS, writer.ToString());

            paramDict.Add("CheckSum", m_checkSum.ToString());
            paramDict.Add("ModulatorDiv", m_modulatorDiv.ToString());
            paramDict.Add("AnalogSwitchDiv", m_analogSwitchDiv.ToString());
            paramDict.Add("WidgetElementCount", m_listWidget.Count.ToString());

            string AdaptiveIIRFilterDefines = GetAdaptiveIIRFilterDefines();
            string BallisticMultiplierDefines = GetBallisticMultiplierDefines();
            string AdvCentroidDefines = GetAdvancedCentroidDefines();

            if (AdaptiveIIRFilterDefines.Length > 0) {
                paramDict.Add("AdaptiveIIRFilterDefines", AdaptiveIIRFilterDefines);
            }
            if (BallisticMultiplierDefines.Length > 0) {
                paramDict.Add("BallisticMultiplier", BallisticMultiplierDefines);
            }
            if (AdvCentroidDefines.Length > 0) {
                paramDict.Add("AdvCentroidThresholds", AdvCentroidDefines);
            }

            // 255 when no gesture trackpad exists.
            paramDict.Add("trackpadWithGesturesWidgetID", GetTrackpadWithGesturesIndex().ToString());

            paramDict.Add("hsiomRegisters", ApiCollectRegistersDefinitions(CyERegisterType.HISIOM));
            paramDict.Add("configRegisters", ApiCollectRegistersDefinitions(CyERegisterType.CONFIG));
            paramDict.Add("dataRegisters", ApiCollectRegistersDefinitions(CyERegisterType.DATA));
        }

        /// <summary>
        /// Writes a _REG and a _PTR define, both holding the same dereferenced expression, for each
        /// port up to the device's table size. {0} is the instance name, {1} the port number and
        /// {2} the register name prefix, which the HSIOM format does not use.
        /// </summary>
        private string ApiCollectRegistersDefinitions(CyERegisterType registerType)
        {
            StringBuilder writer = new StringBuilder();

            string archFamilyMemberName = m_settings.m_deviceQuery.ArchFamilyMember;
            int tableSize = NUM_OF_PINS_DEFOULT;
            string portCfg = string.Empty;
            string portCfgPtr = string.Empty;

            if (numOfPinsDic.ContainsKey(archFamilyMemberName)) {
                tableSize = numOfPinsDic[archFamilyMemberName];
            }


            if (registerType == CyERegisterType.DATA) {
                portCfg = "#define {0}_PORT{1}_DR_REG          (*(reg32 *) {2}_PRT{1}_DR )";
                portCfgPtr = "#define {0}_PORT{1}_DR_PTR          (*(reg32 *) {2}_PRT{1}_DR )";

            } else if (registerType == CyERegisterType.CONFIG) {
                portCfg = "#define {0}_PORT{1}_PC_REG          (*(reg32 *) {2}_PRT{1}_PC )";
                portCfgPtr = "#define {0}_PORT{1}_PC_PTR          (*(reg32 *) {2}_PRT{1}_PC )";
            } else if (registerType == CyERegisterType.HISIOM) {
                portCfg = "#define {0}_PORT_SEL{1}_REG          (*(reg32 *) CYREG_HSIOM_PORT_SEL{1} )";
                portCfgPtr = "#define {0}_PORT_SEL{1}_PTR          (*(reg32 *) CYREG_HSIOM_PORT_SEL{1} )";
            } else {
                // Not reached for any of the three listed register types.
                return string.Empty;
            }

            for (int i = 0; i < tableSize; i++) {
                writer.AppendFormat(portCfg, m_instanceName, i, m_settings.PrtRegNameReplacementString).AppendLine();
                writer.AppendFormat(portCfgPtr, m_instanceName, i, m_settings.PrtRegNameReplacementString).AppendLine();
                writer.AppendLine();
            }

            return writer.ToString();
        }

        /// <summary>
        /// The sensor count and scan slot count both come from the length of m_listSS; the immunity
        /// count and device flag are added only on devices matched by IsStreetFighter.
        /// </summary>
        private void ApiCollectH__DefineCommon(StringBuilder writer)
        {
            writer.AppendFormat("#define " + m_instanceName + "_TOTAL_SENSOR_COUNT            ({0}u)\r\n", m_listSS.Count);
            writer.AppendFormat("#define " + m_instanceName + "_TOTAL_SCANSLOT_COUNT          ({0}u)\r\n", m_totalScanSlotLayers);
            if (m_settings.IsStreetFighter()) {
                writer.AppendFormat("#define " + m_instanceName + "_TOTAL_IMMUNITY_NUM            ({0}u)\r\n", m_totalImmunityNum);
                writer.AppendFormat("#define {0}_IS_STREET_FIGHTER             (1u)", m_instanceName).AppendLine();
            }
           

            // FillIndexTable runs on a throwaway list only for its count, which equals the number
            // of indexes in the C file's index table, and 0 when no slot is complex.
            int size = FillIndexTable(new List<string>());
            writer.AppendFormat("#define {0}_INDEX_TABLE_SIZE              ({1}u)", m_instanceName, size); writer.AppendLine();
        }

        /// <summary>
        /// One SENSOR define per scan slot, numbered in the same order as the per-sensor tables.
        /// </summary>
        private void ApiCollectH__DefineSns(StringBuilder writer)
        {
            writer.AppendLine("");
            writer.AppendLine("/* Define Sensors */");
            for (int i = 0; i < m_listSS.Count; i++) {
                string defineString = "#define " + m_instanceName + "_SENSOR_" +
                                      m_listSS[i].GenHeader().ToUpper() + "    (" + i + "u)";
                writer.AppendLine(defineString);
            }
        }

        /// <summary>
        /// Adaptive filter defines from the first gesture trackpad only; the text is empty when
        /// there is none, and the last define has no line end.
        /// </summary>
        private string GetAdaptiveIIRFilterDefines()
        {
            StringBuilder writer = new StringBuilder();

            List<CyTouchPad> listTrackpads = m_widgets.GetTrackpadsGesture();
            CyTouchPad firstTrackpad = listTrackpads.Count > 0 ? listTrackpads[0] : null;

            if (firstTrackpad != null) {
                writer.AppendFormat("#define {0}_MAX_FILTER_COEF            ({1}u)", m_instanceName, firstTrackpad.FilterProperties.AdaptiveFilterCoeffMax).AppendLine();
                writer.AppendFormat("#define {0}_MIN_FILTER_COEF            ({1}u)", m_instanceName, firstTrackpad.FilterProperties.AdaptiveFilterCoeffMin).AppendLine();
                writer.AppendFormat("#define {0}_LARGE_MOVE_THRESHOLD       ({1}u)", m_instanceName, firstTrackpad.FilterProperties.AdaptiveFilterLargeMove).AppendLine();
                writer.AppendFormat("#define {0}_LITTLE_MOVE_THRESHOLD      ({1}u)", m_instanceName, firstTrackpad.FilterProperties.AdaptiveFilterLittleMove).AppendLine();
                writer.AppendFormat("#define {0}_NO_MOVE_THRESHOLD          ({1}u)", m_instanceName, firstTrackpad.FilterProperties.AdaptiveFilterNoMove).AppendLine();
                writer.AppendFormat("#define {0}_DIVISOR                    ({1}u)", m_instanceName, firstTrackpad.FilterProperties.AdaptiveFilterDivisor);
            }
            
            return writer.ToString();
        }

        /// <summary>
        /// Ballistic multiplier defines, built the same way from the first gesture trackpad's
        /// filter properties.
        /// </summary>
        private string GetBallisticMultiplierDefines()
        {
            StringBuilder writer = new StringBuilder();

            List<CyTouchPad> listTrackpads = m_widgets.GetTrackpadsGesture();
            CyTouchPad firstTrackpad = listTrackpads.Count > 0 ? listTrackpads[0] : null;

            if (firstTrackpad != null) {
                writer.AppendFormat("#define {0}_ACCELERATION_LEVEL            ({1}u)", m_instanceName, firstTrackpad.FilterProperties.BallisticAccelLevel).AppendLine();
                writer.AppendFormat("#define {0}_SPEED_LEVEL                   ({1}u)", m_instanceName, firstTrackpad.FilterProperties.BallisticSpeedLevel).AppendLine();
                writer.AppendFormat("#define {0}_DIVISOR_VALUE                 ({1}u)", m_instanceName, firstTrackpad.FilterProperties.BallisticDivisor).AppendLine();
                writer.AppendFormat("#define {0}_SPEED_THRESHOLD_X             ({1}u)", m_instanceName, firstTrackpad.FilterProperties.BallisticSpeedThresholdX).AppendLine();
                writer.AppendFormat("#define {0}_SPEED_THRESHOLD_Y             ({1}u)", m_instanceName, firstTrackpad.FilterProperties.BallisticSpeedThresholdY);
            }
            return writer.ToString();
        }

        /// <summary>
        /// Advanced centroid thresholds, taken from the first gesture trackpad's touchpad extension
        /// in the same way.
        /// </summary>
        private string GetAdvancedCentroidDefines()
        {
            StringBuilder writer = new StringBuilder();

            List<CyTouchPad> listTrackpads = m_widgets.GetTrackpadsGesture();
            CyTouchPad firstTrackpad = listTrackpads.Count > 0 ? listTrackpads[0] : null;

            if (firstTrackpad != null) {
                writer.AppendFormat("#define {0}_ADV_PENULTIMATE_THRESHOLD         ({1}u)", m_instanceName, firstTrackpad.TouchpadExtension.AdvPenultimateThreshold).AppendLine();
                writer.AppendFormat("#define {0}_ADV_VIRTUAL_SENSOR_THRESHOLD      ({1}u)", m_instanceName, firstTrackpad.TouchpadExtension.AdvVirtualSensorThreshold).AppendLine();
                writer.AppendFormat("#define {0}_ADV_CROSS_COUPLING_THRESHOLD      ({1}u)", m_instanceName, firstTrackpad.TouchpadExtension.AdvCrossCouplingThreshold);
            }
            return writer.ToString();
        }

        /// <summary>
        /// The VdacRefCH header is included only when the reference option is Vdac; the other
        /// headers are always included.
        /// </summary>
        private void ApiCollectH__Includes(StringBuilder writer)
        {
            writer.AppendLine("");
            writer.AppendLine("#include \"" + m_instanceName + "_" + SH_INT_CLK + ".h\"");
            writer.AppendLine("");
            writer.AppendLine("#include \"" + m_instanceName + "_" + SH_AMUX + ".h\"");
            writer.AppendLine("#include \"" + m_instanceName + "_" + SH_COMP + ".h\"");
            if (m_settings.m_vrefOption == CyVrefOptions.Ref_Vdac) {
                writer.AppendLine("#include \"" + m_instanceName + "_" + SH_REF_VDAC + ".h\"");
            }
            writer.AppendLine("#include \"" + m_instanceName + "_Idac.h\"");
        }

        /// <summary>
        /// Returns the index of the last main-part gesture trackpad in m_listWidget, because the
        /// loop does not stop at the first match, or 255 when there is none.
        /// </summary>
        private int GetTrackpadWithGesturesIndex()
        {
            int trackpadWithGesturesIndex = 255;
            for (int i = 0; i < m_listWidget.Count; i++) {
                if (CyCsConst.IsMainPartOfWidget(m_listWidget[i].m_type) && m_listWidget[i] is CyTouchPad &&
                    (m_listWidget[i] as CyTouchPad).IsTrackpadGesture) {
                    trackpadWithGesturesIndex = i;
                }
            }
            return trackpadWithGesturesIndex;
        }
    }
}
