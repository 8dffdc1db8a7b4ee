/*
 * Holds the tuner's saved view settings as an object tree that XmlSerializer can write and read: a
 * root with the last port string and three nested groups for the widget explorer, the graph setup
 * and the gesture monitor. Each constructor fills in defaults, so an instance built during
 * deserialization keeps those values for any element missing from the XML. The widget explorer and
 * graph groups also copy state out of WinForms controls: each Set method clears a list and refills
 * it from a TreeView or from the checked items of a CheckedListBox, so the lists match the
 * controls only after those calls run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CapSense.Tuner.Preferences
{
    [Serializable]
    public class CyViewPreferences
    {
        /// <summary>
        /// The three nested groups are created here so callers can read WidgetExplorer, GraphSetup
        /// and GestureMonitor without a null check after default construction; XmlSerializer also
        /// needs this public parameterless constructor.
        /// </summary>
        public CyViewPreferences()
        {
            WidgetExplorer = new CyWidgetExplorerPreferences();
            GraphSetup = new CyGraphSetupPreferences();
            GestureMonitor = new CyGestureMonitorPreferences();
        }

        #region Properties
        [XmlElement("LastConnectedPort")]
        public string LastConnectedPort
        {
            get
            {
                return m_lastConnectedPort;
            }
            set
            {
                m_lastConnectedPort = value;
            }
        }
        /// <summary>
        /// Nothing gives this a default, so it stays null when the XML has no LastConnectedPort
        /// element.
        /// </summary>
        private string m_lastConnectedPort;

        [XmlElement("WidgetExplorer")]
        public CyWidgetExplorerPreferences WidgetExplorer
        {
            get
            {
                return m_widgetExplorer;
            }
            set
            {
                m_widgetExplorer = value;
            }
        }
        private CyWidgetExplorerPreferences m_widgetExplorer;

        [XmlElement("GraphSetup")]
        public CyGraphSetupPreferences GraphSetup
        {
            get
            {
                return m_graphSetup;
            }
            set
            {
                m_graphSetup = value;
            }
        }
        private CyGraphSetupPreferences m_graphSetup;

        [XmlElement("GestureMonitor")]
        public CyGestureMonitorPreferences GestureMonitor
        {
            get
            {
                return m_gestureMonitor;
            }
            set
            {
                m_gestureMonitor = value;
            }
        }
        private CyGestureMonitorPreferences m_gestureMonitor;
        #endregion
    }

    #region WidgetExplorer
    [Serializable]
    public class CyWidgetExplorerPreferences
    {
        /// <summary>
        /// All three lists start empty rather than null so the Set methods below can call Clear and
        /// Add on them directly.
        /// </summary>
        public CyWidgetExplorerPreferences()
        {
            UncheckedWidgets = new List<string>();
            CheckedSensors = new List<string>();
            CollapsedWidgets = new List<string>();
        }

        #region Properties
        [XmlArrayItem("WidgetName")]
        [XmlArray("UncheckedWidgets")]
        public List<string> UncheckedWidgets
        {
            get
            {
                return m_uncheckedWidgets;
            }
            set
            {
                m_uncheckedWidgets = value;
            }
        }
        private List<string> m_uncheckedWidgets;

        [XmlArray("CheckedSensors")]
        [XmlArrayItem("SensorName")]
        public List<string> CheckedSensors
        {
            get
            {
                return m_checkedSensors;
            }
            set
            {
                m_checkedSensors = value;
            }
        }
        private List<string> m_checkedSensors;

        [XmlArrayItem("WidgetName")]
        [XmlArray("CollapsedWidgets")]
        public List<string> CollapsedWidgets
        {
            get
            {
                return m_CollapsedWidgets;
            }
            set
            {
                m_CollapsedWidgets = value;
            }
        }
        private List<string> m_CollapsedWidgets;
        #endregion

        #region Methods
        /// <summary>
        /// Records the Text of every top-level node whose box is unchecked; child nodes are not
        /// visited. Clearing first makes repeated calls replace the list instead of appending, e.g.
        /// top nodes A checked and B unchecked give exactly ["B"]. Nodes are kept only by their
        /// text, so two widgets with the same text cannot be told apart in the list.
        /// </summary>
        public void SetUncheckedWidgets(TreeView tree)
        {
            UncheckedWidgets.Clear();
            foreach (TreeNode tn in tree.Nodes)
            {
                // Only save unchecked nodes
                if (tn.Checked == false)
                {
                    UncheckedWidgets.Add(tn.Text);
                }
            }
        }

        /// <summary>
        /// Same pattern for expansion state: the Text of each top-level node that is not expanded
        /// is saved, replacing the previous contents.
        /// </summary>
        public void SetCollapsedWidgets(TreeView tree)
        {
            CollapsedWidgets.Clear();
            foreach (TreeNode tn in tree.Nodes)
            {
                // Only save collapsed nodes
                if (tn.IsExpanded == false)
                {
                    CollapsedWidgets.Add(tn.Text);
                }
            }
        }

        /// <summary>
        /// Unlike widgets, sensors are saved by their checked state and are read one level down,
        /// from the children of each top-level node; deeper descendants are ignored. Example:
        /// widget W with sensors S0 checked and S1 unchecked yields ["S0"].
        /// </summary>
        public void SetCheckedSensors(TreeView tree)
        {
            CheckedSensors.Clear();

            // Iterate topnode widgets
            foreach (TreeNode topNode in tree.Nodes)
            {
                foreach (TreeNode sensorNode in topNode.Nodes)
                {
                    // Add checked Sensors
                    if (sensorNode.Checked == true)
                    {
                        CheckedSensors.Add(sensorNode.Text);
                    }
                }
            }
        }
        #endregion
    }
    #endregion

    #region GraphSetup
    [Serializable]
    public class CyGraphSetupPreferences
    {
        /// <summary>
        /// Defaults: touch signal graph and legend shown, marks hidden, synced read off, no
        /// thresholds checked.
        /// </summary>
        public CyGraphSetupPreferences()
        {
            DisplayTouchSignalGraph = true;
            ShowLegend = true;
            ShowMarks = false;
            SyncedRead = false;
            CheckedThresholds = new List<string>();
        }

        #region Properties
        [XmlElement("DisplayTouchSignalGraph")]
        public bool DisplayTouchSignalGraph
        {
            get;
            set;
        }

        [XmlElement("ShowLegend")]
        public bool ShowLegend
        {
            get;
            set;
        }

        [XmlElement("ShowMarks")]
        public bool ShowMarks
        {
            get;
            set;
        }

        [XmlElement("SyncedRead")]
        public bool SyncedRead
        {
            get;
            set;
        }

        [XmlArray("CheckedThresholds")]
        [XmlArrayItem("Threshold")]
        public List<string> CheckedThresholds
        {
            get;
            set;
        }
        #endregion

        #region Methods List
        /// <summary>
        /// Replaces the saved thresholds with the ToString text of each item in the given
        /// collection, in that collection's order; an empty collection leaves the list empty.
        /// </summary>
        public void SetCheckedThresholds(CheckedListBox.CheckedItemCollection checkedItems)
        {
            CheckedThresholds.Clear();
            foreach (var item in checkedItems)
            {
                CheckedThresholds.Add(item.ToString());
            }
        }
        #endregion
    }
    #endregion

    #region GestureMonitor
    [Serializable]
    public class CyGestureMonitorPreferences
    {
        /// <summary>
        /// Defaults: delay on, with an interval of 1000.
        /// </summary>
        public CyGestureMonitorPreferences()
        {
            DelayEnabled = true;
            DelayInterval = 1000;
        }

        #region Properties
        [XmlElement("DelayEnabled")]
        public bool DelayEnabled
        {
            get;
            set;
        }

        [XmlElement("DelayInterval")]
        public int DelayInterval
        {
            get;
            set;
        }
        #endregion
    }
    #endregion
}
