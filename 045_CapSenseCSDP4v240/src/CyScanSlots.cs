using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>One sensor pin of a widget: sensor index m_index of widget (part) m_widget.</summary>
    [Serializable]
    public class CyTerminal
    {
        public CyWidget m_widget;
        public int m_index;

        public CyTerminal()
        {
        }

        public CyTerminal(CyWidget widget, int index)
        {
            m_widget = widget;
            m_index = index;
        }

        public CySensorType WidgetType
        {
            get { return m_widget.m_type; }
        }

        /// <summary>The pin's name in the generated code, e.g. "Slider0_e2__LS".</summary>
        public override string ToString()
        {
            return m_widget.GetSensorName(m_index);
        }
    }

    /// <summary>
    /// One scan of the hardware: a simple slot scans the one terminal it holds, a complex slot
    /// (of a proximity or generic widget) scans several terminals ganged, or none yet.
    /// </summary>
    [Serializable]
    public class CyScanSlot : CyCSPostSerialization, ICyPropertiesWrapper
    {
        public CyWidget m_widget;
        public int m_index;
        public List<CyTerminal> m_terminals = new List<CyTerminal>();
        public int m_idac1Settings = CyCsConst.C_IDAC1_SETTINGS_DEF;
        public int m_idac2Settings = CyCsConst.C_IDAC2_SETTINGS_DEF;
        public int m_sensitivity = CyCsConst.C_SENSITIVITY_DEF;
        public ushort m_senseClockDivider = (ushort)CyCsConst.C_SENSE_CLOCK_DIVIDER_CSD_V2.m_value;
        public ushort m_modulatorDivider = (ushort)CyCsConst.C_MODULATOR_DIVIDER_CSD_V2.m_value;

        public CyScanSlot()
        {
        }

        public CyScanSlot(CyWidget widget, int index)
        {
            m_widget = widget;
            m_index = index;
        }

        public CySensorType WidgetType
        {
            get { return m_widget.m_type; }
        }

        public string WidgetName
        {
            get { return m_widget.m_name; }
        }

        public List<CyTerminal> GetTerminals()
        {
            return m_terminals;
        }

        /// <summary>True unless the slot scans exactly one terminal.</summary>
        public bool IsScanSlotComplex()
        {
            return m_terminals.Count != 1;
        }

        /// <summary>The terminal of a simple slot; null for a complex one.</summary>
        public CyTerminal GetHeaderTerminal()
        {
            return IsScanSlotComplex() ? null : m_terminals[0];
        }

        public string GetHeaderTerminalName()
        {
            CyTerminal header = GetHeaderTerminal();
            return header != null ? header.ToString() : string.Empty;
        }

        /// <summary>The sensor's name in the generated defines.</summary>
        public string GenHeader()
        {
            return m_widget.GetSensorName(m_index);
        }

        /// <summary>The sense clock divider register value of this slot's dividers.</summary>
        public byte GetAnalogSwitchRegValue()
        {
            if (m_settings == null)
                return Convert.ToByte(m_senseClockDivider);
            return m_settings.GetAnalogSwitchRegValue(m_senseClockDivider, m_modulatorDivider);
        }

        public object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }
    }

    /// <summary>The scan slots in scan order, and the guard sensor's slot.</summary>
    [Serializable]
    public class CyScanSlotsList
    {
        public List<CyScanSlot> m_listScanSlots = new List<CyScanSlot>();
        public CyScanSlot m_guardSensorScanSlot;

        /// <summary>The slots in scan order, the guard sensor's slot last when it is on.</summary>
        public List<CyScanSlot> GetListScanSlotsFull(bool withGuardSensor)
        {
            List<CyScanSlot> list = new List<CyScanSlot>(m_listScanSlots);
            if (withGuardSensor && m_guardSensorScanSlot != null)
                list.Add(m_guardSensorScanSlot);
            return list;
        }

        public int GetComplexScanSlotCount()
        {
            int count = 0;
            foreach (CyScanSlot ss in m_listScanSlots)
                if (ss.IsScanSlotComplex())
                    count++;
            return count;
        }

        /// <summary>The complex slots that scan no terminal.</summary>
        public List<CyScanSlot> GetEmptyComplexScanSlot()
        {
            List<CyScanSlot> list = new List<CyScanSlot>();
            foreach (CyScanSlot ss in m_listScanSlots)
                if (ss.GetTerminals().Count == 0)
                    list.Add(ss);
            return list;
        }
    }

    /// <summary>
    /// The widgets of the configuration with their terminals and scan slots. A touchpad or
    /// matrix button is two widgets, the column part first.
    /// </summary>
    [Serializable]
    [XmlRoot("WidgetsData")]
    public class CyWidgetsList
    {
        public List<CyButton> m_listButtons = new List<CyButton>();
        public List<CySlider> m_listSliders = new List<CySlider>();
        public List<CyTouchPad> m_listTouchPads = new List<CyTouchPad>();
        public List<CyMatrixButton> m_listMatrixButtons = new List<CyMatrixButton>();
        [XmlIgnore]
        public List<CyTerminal> m_listTerminals = new List<CyTerminal>();
        [XmlIgnore]
        public CyScanSlotsList m_scanSlots = new CyScanSlotsList();
        [XmlIgnore]
        public CyButton m_guardSensor;
        [XmlIgnore]
        public CyTerminal m_guardSensorTerminal;

        public CyWidgetsList()
        {
            m_guardSensor = new CyButton(CyCsConst.C_WIDGET_NAME_GUARD_SENSOR, CySensorType.Button);
            m_guardSensorTerminal = new CyTerminal(m_guardSensor, 0);
            m_scanSlots.m_guardSensorScanSlot = new CyScanSlot(m_guardSensor, 0);
            m_scanSlots.m_guardSensorScanSlot.m_terminals.Add(m_guardSensorTerminal);
        }

        /// <summary>
        /// Adds a widget of the type with its sensors: a terminal and a scan slot each. A
        /// touchpad or matrix button adds its column and row parts; isTrackpadGesture makes a
        /// touchpad a trackpad with gestures. Returns the (main part of the) widget.
        /// </summary>
        public CyWidget AddWidget(string name, CySensorType type, bool isTrackpadGesture)
        {
            List<CyWidget> parts = new List<CyWidget>();
            switch (type)
            {
                case CySensorType.SliderLinear:
                case CySensorType.SliderRadial:
                    CySlider slider = new CySlider(name, type);
                    m_listSliders.Add(slider);
                    parts.Add(slider);
                    break;
                case CySensorType.TouchpadColumn:
                case CySensorType.TouchpadRow:
                    CyTouchPad col = new CyTouchPad(name, CySensorType.TouchpadColumn);
                    CyTouchPad row = new CyTouchPad(name, CySensorType.TouchpadRow);
                    row.m_touchpadExtension = col.m_touchpadExtension;
                    col.IsTrackpadGesture = isTrackpadGesture;
                    m_listTouchPads.Add(col);
                    m_listTouchPads.Add(row);
                    parts.Add(col);
                    parts.Add(row);
                    break;
                case CySensorType.MatrixButtonsColumn:
                case CySensorType.MatrixButtonsRow:
                    CyMatrixButton mbCol = new CyMatrixButton(name, CySensorType.MatrixButtonsColumn);
                    CyMatrixButton mbRow = new CyMatrixButton(name, CySensorType.MatrixButtonsRow);
                    m_listMatrixButtons.Add(mbCol);
                    m_listMatrixButtons.Add(mbRow);
                    parts.Add(mbCol);
                    parts.Add(mbRow);
                    break;
                default:
                    CyButton button = new CyButton(name, type);
                    m_listButtons.Add(button);
                    parts.Add(button);
                    break;
            }
            foreach (CyWidget part in parts)
                AddSensors(part);
            return parts[0];
        }

        /// <summary>A terminal and a scan slot for each sensor of the widget (part).</summary>
        private void AddSensors(CyWidget part)
        {
            for (int i = 0; i < part.GetCount(); i++)
            {
                CyTerminal terminal = new CyTerminal(part, i);
                m_listTerminals.Add(terminal);
                CyScanSlot ss = new CyScanSlot(part, i);
                ss.m_terminals.Add(terminal);
                m_scanSlots.m_listScanSlots.Add(ss);
            }
        }

        /// <summary>
        /// The widgets saved in the instance's WidgetsData parameter (this class as XML); an empty
        /// list when there is none. The parts of a touchpad share the column part's extension
        /// again, and each sensor gets its terminal and scan slot.
        /// </summary>
        public static CyWidgetsList Load(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return new CyWidgetsList();
            CyWidgetsList list = (CyWidgetsList)new XmlSerializer(typeof(CyWidgetsList)).Deserialize(new StringReader(xml));
            foreach (CyTouchPad row in list.m_listTouchPads)
                if (row.m_type == CySensorType.TouchpadRow)
                    foreach (CyTouchPad col in list.m_listTouchPads)
                        if (col.m_type == CySensorType.TouchpadColumn && col.m_name == row.m_name)
                            row.m_touchpadExtension = col.m_touchpadExtension;
            foreach (CyWidget widget in list.GetListWidgets(false))
                list.AddSensors(widget);
            return list;
        }

        /// <summary>
        /// The widgets, centroid widgets (sliders, then touchpad parts) first, then buttons and
        /// matrix button parts; the guard sensor last when asked for.
        /// </summary>
        public List<CyWidget> GetListWidgets(bool withGuardSensor)
        {
            List<CyWidget> list = new List<CyWidget>();
            list.AddRange(m_listSliders.ToArray());
            list.AddRange(m_listTouchPads.ToArray());
            list.AddRange(m_listButtons.ToArray());
            list.AddRange(m_listMatrixButtons.ToArray());
            if (withGuardSensor)
                list.Add(m_guardSensor);
            return list;
        }

        /// <summary>The column parts of the touchpads that are trackpads with gestures.</summary>
        public List<CyTouchPad> GetTrackpadsGesture()
        {
            List<CyTouchPad> list = new List<CyTouchPad>();
            foreach (CyTouchPad tp in m_listTouchPads)
                if (tp.IsTrackpadGesture && CyCsConst.IsMainPartOfWidget(tp.m_type))
                    list.Add(tp);
            return list;
        }

        /// <summary>Both parts of a two-part widget, the main part first; else the widget alone.</summary>
        public List<CyWidget> GetBothParts(CyWidget widget)
        {
            List<CyWidget> parts = new List<CyWidget>();
            foreach (CySensorType type in CyCsConst.GetBothParts(widget.m_type))
            {
                foreach (CyWidget w in GetListWidgets(false))
                {
                    if (w.m_name == widget.m_name && w.m_type == type)
                    {
                        parts.Add(w);
                        break;
                    }
                }
            }
            if (parts.Count == 0)
                parts.Add(widget);
            return parts;
        }

        /// <summary>
        /// Puts the scan slots in the order of the widgets (GetListWidgets), keeping the order of
        /// each widget's own slots.
        /// </summary>
        public void PrepareWidgetsForAPIGenerator()
        {
            List<CyWidget> widgets = GetListWidgets(false);
            List<CyScanSlot> ordered = new List<CyScanSlot>(m_scanSlots.m_listScanSlots.Count);
            foreach (CyWidget widget in widgets)
                foreach (CyScanSlot ss in m_scanSlots.m_listScanSlots)
                    if (ss.m_widget == widget)
                        ordered.Add(ss);
            foreach (CyScanSlot ss in m_scanSlots.m_listScanSlots)
                if (!ordered.Contains(ss))
                    ordered.Add(ss);
            m_scanSlots.m_listScanSlots = ordered;
        }
    }
}
