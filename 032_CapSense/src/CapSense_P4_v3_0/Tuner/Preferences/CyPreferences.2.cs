/*
 * Holds the tuner's view settings as an XML-serializable tree: CyViewPreferences contains widget
 * explorer and graph settings. Each constructor creates its lists, so a fresh instance has no null
 * lists for the Set methods or the serializer to meet. The Set methods copy the current UI state
 * into these lists by clearing them and then recording node or item text, so each call replaces
 * the previous contents instead of adding to them. Entries are stored by display text, so nodes
 * with the same text produce duplicate entries.
 */
namespace CapSense_P4_v3_0.Tuner.Preferences
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Windows.Forms;

    /// <summary>
    /// Tuner User preferences
    /// </summary>
    [Serializable]
    public class CyViewPreferences
    {
        #region ctors

        /// <summary>
        /// Initializes new instance of CyViewPreferences class with default values 
        /// </summary>
        public CyViewPreferences()
        {
            // The sub-objects exist by default, so callers can use them without null checks;
            // LastConnectedPort stays null until it is set.
            this.WidgetExplorer = new CyWidgetExplorerPreferences();
            this.GraphSetup = new CyGraphSetupPreferences();
        }

        #endregion

        #region properties

        /// <summary>
        /// XmlSerializer writes no element for a null string, so an unset port is left out of the
        /// file.
        /// </summary>
        [XmlElement("LastConnectedPort")]
        public String LastConnectedPort { get; set; }

        [XmlElement("WidgetExplorer")]
        public CyWidgetExplorerPreferences WidgetExplorer { get; set; }

        [XmlElement("GraphSetup")]
        public CyGraphSetupPreferences GraphSetup { get; set; }

        #endregion
    }

    [Serializable]
    public class CyWidgetExplorerPreferences
    {
        #region ctors

        public CyWidgetExplorerPreferences()
        {
            this.UncheckedWidgets = new List<String>();
            this.CheckedSensors = new List<String>();
            this.CollapsedWidgets = new List<String>();
        }

        #endregion

        #region methods

        /// <summary>
        /// Two lists share the item name WidgetName but are kept apart by their array element
        /// names.
        /// </summary>
        [XmlArray("UncheckedWidgets")]
        [XmlArrayItem("WidgetName")]
        public List<String> UncheckedWidgets { get; set; }

        [XmlArray("CheckedSensors")]
        [XmlArrayItem("SensorName")]
        public List<String> CheckedSensors { get; set; }

        [XmlArray("CollapsedWidgets")]
        [XmlArrayItem("WidgetName")]
        public List<String> CollapsedWidgets { get; set; }

        /// <summary>
        /// Reads unckecked widgets to preferences
        /// </summary>
        /// <param name="tree">WidgetExplorer tree</param>
        public void SetUncheckedWidgets(TreeView tree)
        {
            // Clearing first makes the list reflect only the tree's current state.
            this.UncheckedWidgets.Clear();

            // Only top-level nodes are examined, and a widget is recorded when unchecked, whatever
            // the state of its children.
            foreach (TreeNode wgt in tree.Nodes)
            {
                if (!wgt.Checked)
                {
                    this.UncheckedWidgets.Add(wgt.Text);
                }
            }
        }

        public void SetCollapsedWidgets(TreeView tree)
        {
            this.CollapsedWidgets.Clear();

            foreach (TreeNode wgt in tree.Nodes)
            {
                // Any top-level node that is not expanded is recorded as collapsed.
                if (!wgt.IsExpanded)
                {
                    this.CollapsedWidgets.Add(wgt.Text);
                }
            }
        }
        

        /// <summary>
        /// Reads checked sensors to preferences
        /// </summary>
        /// <param name="tree">WidgetExplorer tree</param>
        public void SetCheckedSensors(TreeView tree)
        {
            this.CheckedSensors.Clear();

            foreach (TreeNode wgt in tree.Nodes)
            {
                // Only nodes exactly one level under a widget are treated as sensors; deeper nodes
                // are ignored.
                foreach (TreeNode snsr in wgt.Nodes)
                {
                    if (snsr.Checked)
                    {
                        this.CheckedSensors.Add(snsr.Text);
                    }
                }
            }
        }

        #endregion
    }

    [Serializable]
    public class CyGraphSetupPreferences
    {
        #region ctors

        public CyGraphSetupPreferences()
        {
            // Defaults: the touch signal graph and legend are shown, marks are hidden, reads are
            // not synchronized, and no thresholds are checked.
            this.DisplayTouchSignalGraph = true;
            this.ShowLegend = true;
            this.ShowMarks = false;
            this.SyncedRead = false;
            this.CheckedThresholds = new List<String>();
        }

        #endregion

        #region properties

        [XmlElement("DisplayTouchSignalGraph")]
        public bool DisplayTouchSignalGraph { get; set; }
        
        [XmlElement("ShowLegend")]
        public bool ShowLegend { get; set; }

        [XmlElement("ShowMarks")]
        public bool ShowMarks { get; set; }

        [XmlElement("SyncedRead")]
        public bool SyncedRead { get; set; }

        [XmlArray("CheckedThresholds")]
        [XmlArrayItem("Threshold")]
        public List<String> CheckedThresholds { get; set; }

        #endregion

        /// <summary>
        /// Stores the display text of each checked item; for GetThresholdTypeByName to map these
        /// back, the text must match its labels exactly, or the result is None.
        /// </summary>
        public void SetCheckedThresholds(CheckedListBox.CheckedItemCollection checkedItems)
        {
            this.CheckedThresholds.Clear();
            foreach (var item in checkedItems)
            {
                this.CheckedThresholds.Add(item.ToString());
            }
        }
    }
}
