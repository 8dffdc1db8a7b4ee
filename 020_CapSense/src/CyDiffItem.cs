/*
 * Builds a tree that compares two widget configurations property by property, and copies the
 * chosen differences from the source into the destination. Each leaf item compares one property's
 * source and destination values when it is constructed. Each node (root, then widget, then sensor
 * or gesture) answers activity, selection and mergeability by asking its children. CyTunerDiff
 * rebuilds the source widgets from the tuner widget data, checks that both sets match in
 * structure, and builds the root. It then merges directly, shows a dialog, asks through a message
 * box, or only reports a pending merge, depending on the mode. Node merging copies only items
 * whose IsSelected is true, so selection must be set before Merge is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CapSense.Controls;

namespace CapSense
{
    [DebuggerDisplay("DisplayName={DisplayName}")]
    public abstract class CyDiffItemBase
    {
        /// <summary>
        /// The user's check state, which starts checked; IsSelected also requires IsActive.
        /// </summary>
        private bool m_isSelected = true;
        public const bool SELECTED_DEF = true;

        public abstract string DisplayName { get; }

        public bool IsSelected
        {
            // An unchanged item reads as unselected even when the user checked it, so it never
            // counts as checked and is never merged.
            get { return m_isSelected && IsActive; }
            set { m_isSelected = value; }
        }

        public bool HasUserDiff
        {
            get
            {
                // For a leaf this means a difference not flagged as runtime; for a node,
                // IsMergeable recurses, so it is true when any descendant has such a difference.
                return IsMergeable(CyEMergeStrategy.UserOnly) && IsActive;
            }
        }

        public abstract bool IsActive { get; }

        public abstract bool IsMergeable(CyEMergeStrategy strategy);
        public abstract void Merge(CyEMergeStrategy strategy);

        protected CyDiffItemBase()
        {
            m_isSelected = true;
        }
    }

    public class CyDiffItem : CyDiffItemBase
    {
        protected readonly CyProperties m_srcObj;
        protected readonly CyProperties m_destObj;
        private readonly PropertyDescriptor m_pd;
        private readonly bool m_isRunTime;
        private readonly bool m_isActive;
      
        /// <summary>
        /// Activity is worked out once, here; later changes to either object do not update
        /// IsActive.
        /// </summary>
        public CyDiffItem(CyProperties srcObj, CyProperties destObj,
            PropertyDescriptor pd, bool isRuntime)
        {
            m_srcObj = srcObj;
            m_destObj = destObj;
            m_pd = pd;
            m_isRunTime = isRuntime;

            object srcValue = m_pd.GetRealValue(m_srcObj);
            object destValue = m_pd.GetRealValue(m_destObj);
            // object.Equals accepts null on either side, so two null values count as equal and the
            // item is inactive.
            m_isActive = !object.Equals(srcValue, destValue);
        }

        public override string DisplayName
        {
            get { return m_pd.DisplayName; }
        }

        public bool IsRunTime
        {
            get { return m_isRunTime; }
        }

        public override bool IsActive
        {
            get { return m_isActive; }
        }

        public string SrcValue
        {
            get { return CyPropertyUtils.GetDisplayValue(m_pd, m_srcObj); }
        }

        public string DestValue
        {
            get { return CyPropertyUtils.GetDisplayValue(m_pd, m_destObj); }
        }

        /// <summary>
        /// Example: an active runtime item is mergeable under RuntimeOnly and under any other
        /// non-UserOnly strategy, but not under UserOnly; an inactive item is never mergeable.
        /// </summary>
        public override bool IsMergeable(CyEMergeStrategy strategy)
        {
            switch (strategy)
            {
                case CyEMergeStrategy.RuntimeOnly:
                    return m_isActive && m_isRunTime;
                case CyEMergeStrategy.UserOnly:
                    return m_isActive && !m_isRunTime;
                default:
                    return m_isActive;
            }
        }

        /// <summary>
        /// Reads the source value again at merge time and writes it to the destination; selection
        /// is not checked here but by the owning node.
        /// </summary>
        public override void Merge(CyEMergeStrategy strategy)
        {
            if (IsMergeable(strategy))
            {
                object value = m_pd.GetRealValue(m_srcObj);
                m_pd.SetValue(m_destObj, value);
            }
        }
    }

    public abstract class CyDiffNodeBase : CyDiffItemBase
    {
        /// <summary>
        /// The base constructor creates both lists empty; derived constructors fill them, and the
        /// root replaces m_subNodes with its own list.
        /// </summary>
        protected readonly List<CyDiffItem> m_subItems;
        protected List<CyDiffNodeBase> m_subNodes;

        protected CyDiffNodeBase()
        {
            m_subItems = new List<CyDiffItem>();
            m_subNodes = new List<CyDiffNodeBase>(); 
        }

        public override bool IsActive
        {
            get
            {
                // The check recurses through the whole subtree, and a node with no children is
                // inactive.
                return m_subItems.Exists((item) => item.IsActive)
                    || m_subNodes.Exists((node) => node.IsActive);
            }
        }

        public IEnumerable<CyDiffItem> SubItems
        {
            get
            {
                return m_subItems;
            }
        }

        public IEnumerable<CyDiffItem> UserSubItems
        {
            get
            {
                // FindAll returns a new list, so callers get a snapshot filtered to items with
                // user-level differences.
                return m_subItems.FindAll((item) => item.HasUserDiff);
            }
        }

        public IEnumerable<CyDiffNodeBase> SubNodes
        {
            get
            {
                return m_subNodes;
            }
        }

        public IEnumerable<CyDiffNodeBase> UserSubNodes
        {
            get
            {
                return m_subNodes.FindAll((node) => node.HasUserDiff);
            }
        }

        public bool HasSubElements
        {
            get
            {
                return m_subItems.Count > 0 || m_subNodes.Count > 0;
            }
        }

        public bool HasCheckedItems
        {
            get
            {
                // Items count only when both selected and active, and nodes recurse; a node's own
                // IsSelected plays no part.
                if (m_subItems.Find((item) => item.IsSelected) != null)
                {
                    return true;
                }
                if (m_subNodes.Find((node) => node.HasCheckedItems) != null)
                {
                    return true;
                }
                return false;
            }
        }

        public override bool IsMergeable(CyEMergeStrategy strategy)
        {
            // True when any item or any descendant node is mergeable under the strategy.
            if (m_subItems.Find((item) => item.IsMergeable(strategy)) != null)
            {
                return true;
            }
            if (m_subNodes.Find((node) => node.IsMergeable(strategy)) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only selected items are merged, and each still passes its own IsMergeable check. Every
        /// sub-node is descended into regardless of its own selection, and it then filters its own
        /// items.
        /// </summary>
        public override void Merge(CyEMergeStrategy strategy)
        {
            foreach (CyDiffItem item in m_subItems)
            {
                if (item.IsSelected)
                {
                    item.Merge(strategy);
                }
            }

            foreach (CyDiffNodeBase node in m_subNodes)
            {
                node.Merge(strategy);
            }
        }
    }

    public class CyDiffSensorNode : CyDiffNodeBase
    {
        private readonly string m_sensorName;

        public CyDiffSensorNode(CySensor srcSensor, CySensor destSensor)
        {
            // Callers pair sensors by position, so a name mismatch means the pairing is wrong and
            // construction fails.
            if (srcSensor.Name != destSensor.Name)
            {
                throw new ArgumentException("Sensors don't match");
            }

            m_sensorName = destSensor.Name;

            // GetDiffItems is called on the destination properties with the source properties as
            // its argument.
            foreach (CyDiffItem item in destSensor.Properties.GetDiffItems(srcSensor.Properties))
            {
                m_subItems.Add(item);
            }
        }

        public override string DisplayName
        {
            get { return m_sensorName; }
        }
    }

    public class CyDiffWidgetNode : CyDiffNodeBase
    {
        private readonly string m_widgetName;

        public CyDiffWidgetNode(CyWidget srcWidget, CyWidget destWidget)
        {
            if (srcWidget.Name != destWidget.Name
                || srcWidget.Type != destWidget.Type
                || srcWidget.Mode != destWidget.Mode)
            {
                throw new ArgumentException("Widgets don't match");
            }

            m_widgetName = destWidget.Name;

            foreach (CyDiffItem item in destWidget.Properties.GetDiffItems(srcWidget.Properties))
            {
                m_subItems.Add(item);
            }

            // Sensors are paired by index only when the counts are equal; otherwise no sensor
            // nodes are added, but the widget's own property items remain.
            if (srcWidget.Sensors.Count == destWidget.Sensors.Count)
            {
                for (int i = 0; i < srcWidget.Sensors.Count; i++)
                {
                    CySensor src = srcWidget.Sensors[i];
                    CySensor dest = destWidget.Sensors[i];
                    CyDiffSensorNode node = new CyDiffSensorNode(src, dest);
                    m_subNodes.Add(node);
                }
            }

            // Zip stops at the shorter sequence, so gestures beyond the common count on either
            // side get no node.
            if (destWidget.Properties.HasGestures)
            {
                var s1 = srcWidget.Properties.GetGestureProps();
                var s2 = destWidget.Properties.GetGestureProps();
                m_subNodes.AddRange(s1.Zip(s2, (src, dest)
                    => new CyDiffGestureNode(src, dest)));
            }
        }

        public override string DisplayName
        {
            get { return m_widgetName; }
        }
    }

    public class CyDiffGestureNode : CyDiffNodeBase
    {
        private readonly string m_gestureName;

        public CyDiffGestureNode(CyGestureProperties srcGesture, CyGestureProperties destGesture)
        {
            // A gesture pair must agree on both its owning widget's name and its own name.
            if (srcGesture.Widget.Name != destGesture.Widget.Name
                || srcGesture.Name != destGesture.Name)
            {
                throw new ArgumentException("Gestures don't match");
            }

            m_gestureName = destGesture.Name;

            foreach (var item in destGesture.GetDiffItems(srcGesture))
            {
                m_subItems.Add(item);
            }
        }

        public override string DisplayName
        {
            get { return m_gestureName; }
        }
    }

    public class CyDiffRootNode : CyDiffNodeBase
    {
        public CyDiffRootNode(CyWidgetData srcWidgets, CyWidgetData destWidgets)
        {
            if (srcWidgets.Count != destWidgets.Count)
            {
                throw new ArgumentException("Widget count differs in source and destination");
            }

            // Widgets are paired by position, so a reordered list makes CyDiffWidgetNode throw on
            // the name mismatch.
            m_subNodes = new List<CyDiffNodeBase>();
            for (int i = 0; i < destWidgets.Count; i++)
            {
                CyWidget src = srcWidgets[i];
                CyWidget dest = destWidgets[i];
                CyDiffWidgetNode node = new CyDiffWidgetNode(src, dest);
                m_subNodes.Add(node);
            }
        }

        public override string DisplayName
        {
            get { return "--ROOT--"; }
        }
    }

    public static class CyTunerDiff
    {
        /// <summary>
        /// Returns MergeError when there are no destination widgets. Returns NoDiff when the tuner
        /// data is empty, equals the widget data text, or fails to deserialize.
        /// </summary>
        public static CyEMergeStatus MergeTunerConfig(
            CyParameters parameters, CyEMergeMode mode, IWin32Window owner = null)
        {
            CyWidgetData destWidgets = parameters.Widgets;

            if (null == destWidgets)
                return CyEMergeStatus.MergeError;

            string srcXml = parameters.Settings.WidgetData;
            string destXml = parameters.Settings.TunerWidgetData;

            if (string.IsNullOrEmpty(destXml)) return CyEMergeStatus.NoDiff;
            if (srcXml == destXml)
            {
                return CyEMergeStatus.NoDiff;
            }

            // The tuner widget data becomes the source side of the comparison, and
            // parameters.Widgets is the destination.
            var srcWidgets = CySerializer.Deserialize<CyWidgetData>(destXml, true);

            if (srcWidgets == null)
                return CyEMergeStatus.NoDiff;

            // Each deserialized widget is bound to the same parameters, and its gestures, sensors,
            // electrodes and IDAC values are set up before the comparison runs.
            foreach (CyWidget widget in srcWidgets)
            {
                widget.Properties.SetParameters(parameters);
                widget.Gestures.SetWidget(widget, parameters);
                widget.InitializeSensors();
                widget.Properties.UpdateIdacs();
                
                foreach (CyElectrode electrode in widget.Electrodes)
                {
                    electrode.Properties.SetParameters(parameters);
                    electrode.Properties.UpdateIdacs();
                }

                foreach (CySensor sensor in widget.Sensors)
                {
                    sensor.Properties.SetParameters(parameters);
                }
            }

            // Always compares with the AllChanged strategy.
            return MergeTunerConfig(srcWidgets, destWidgets,mode, 
                CyEMergeStrategy.AllChanged);
        }
        public static CyEMergeStatus MergeTunerConfig(
            CyWidgetData srcWidgets, CyWidgetData destWidgets,
            CyEMergeMode mode, CyEMergeStrategy strategy, IWin32Window owner = null)
        {
            bool hasRuntimeChanges = false;

            // Structure checks come first: widget count, then per widget its name, type, mode,
            // sensor count and each sensor name by index. Any mismatch returns MergeError.
            if (srcWidgets.Count != destWidgets.Count)
            {
                return CyEMergeStatus.MergeError;
            }

            for (int i = 0; i < srcWidgets.Count; i++)
            {
                CyWidget srcWidget = srcWidgets[i];
                CyWidget destWidget = destWidgets[i];

                if (srcWidget.Name != destWidget.Name
                    || srcWidget.Type != destWidget.Type
                    || srcWidget.Mode != destWidget.Mode
                    || srcWidget.SensorCount != destWidget.SensorCount)
                {
                    return CyEMergeStatus.MergeError;
                }

                for (int j = 0; j < srcWidget.SensorCount; j++)
                {
                    CySensor srcSensor = srcWidget.Sensors[j];
                    CySensor destSensor = destWidget.Sensors[j];
                    if (srcSensor.Name != destSensor.Name)
                    {
                        return CyEMergeStatus.MergeError;
                    }
                }

                // Display-property changes are merged here, outside the tree, and are recorded so
                // they alone can prevent a NoDiff result.
                if (destWidget.MergeDisplayProperties(srcWidget))
                {
                    hasRuntimeChanges = true;
                }
            }

            CyDiffRootNode root = new CyDiffRootNode(srcWidgets, destWidgets);
            // NoDiff only when nothing in the tree is mergeable under the strategy and no display
            // property changed.
            if (!root.IsMergeable(strategy) && !hasRuntimeChanges)
            {
                return CyEMergeStatus.NoDiff;
            }
            
            switch (mode)
            {
                case CyEMergeMode.Graphical:
                    // With no user-level differences, runtime-only differences are merged silently
                    // without showing the dialog.
                    if (!root.HasUserDiff)
                    {
                        root.Merge(CyEMergeStrategy.RuntimeOnly);
                        return CyEMergeStatus.MergeDone;
                    }
                    CyMergeDialog dialog = new CyMergeDialog();
                    dialog.SetRootNode(root);
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    DialogResult dr = dialog.ShowDialog(owner);
                    // The status reflects only the dialog result; this method itself calls no
                    // Merge on this path.
                    if (dr == DialogResult.OK)
                    {
                        return CyEMergeStatus.MergeDone;
                    }
                    else
                    {
                        return CyEMergeStatus.MergeCancelled;
                    }
                case CyEMergeMode.Text:
                    {
                        // Lists the user-level differences; answering Yes merges everything the
                        // strategy allows among the selected items.
                        string diff = GetTextDiff(root);
                        string msg = string.Format(Resources.TunerMergeWidgetParamsFmt, diff);
                        DialogResult result = MessageBox.Show(owner, msg, Resources.TunerMergeWidgetParamsHeader,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                            MessageBoxDefaultButton.Button1);

                        if (result == DialogResult.Yes)
                        {
                            root.Merge(strategy);
                            return CyEMergeStatus.MergeDone;
                        }
                        else
                        {
                            return CyEMergeStatus.MergeCancelled;
                        }
                    }
                case CyEMergeMode.Automatic:
                    root.Merge(strategy);
                    return CyEMergeStatus.MergeDone;
                // No tree merge happens, though display properties merged in the validation loop
                // stay applied.
                case CyEMergeMode.Preview:
                    return CyEMergeStatus.MergePending;
                default:
                    throw new ArgumentException("mode");
            }
        }

        /// <summary>
        /// Writes one line per selected user-level item, walking depth-first with a node's items
        /// before its sub-nodes. Example: destination value 100 and source value 120 for item P
        /// under node W give "W P: 100 -&gt; 120", that is, the current value followed by the
        /// incoming one.
        /// </summary>
        private static void CollectTextDiff(CyDiffNodeBase node, StringBuilder writer)
        {
            foreach(var item in node.SubItems)
            {
                if (item.IsSelected && item.IsMergeable(CyEMergeStrategy.UserOnly))
                {
                    writer.AppendFormatLine("{0} {1}: {2} -> {3}",
                        node.DisplayName, item.DisplayName, item.DestValue, item.SrcValue);
                }
            }
        
            foreach(var subNode in node.SubNodes)
            {
                CollectTextDiff(subNode, writer);
            }
        }

        public static string GetTextDiff(CyDiffNodeBase node)
        {
            StringBuilder result = new StringBuilder();
            // The leading line break makes the list start on a new line when it is inserted into
            // the message format.
            result.AppendLine();
            CollectTextDiff(node, result);
            return result.ToString();
        }
    }

    public static class CyPropertyUtils
    {
        public static TypeConverter GetTypeConverter(PropertyDescriptor pd)
        {
            // Enum types get a new CyEnumConverter on each call; every other type uses the
            // converter that TypeDescriptor resolves.
            if (pd.PropertyType.IsEnum)
            {
                return new CyEnumConverter(pd.PropertyType);
            }
            else
            {
                return TypeDescriptor.GetConverter(pd.PropertyType);
            }
        }
        /// <summary>
        /// Converts the property's current real value on the component into display text, using the
        /// converter chosen above.
        /// </summary>
        public static string GetDisplayValue(PropertyDescriptor pd, object component)
        {
            var converter = GetTypeConverter(pd);
            object value = pd.GetRealValue(component);
            return converter.ConvertToString(value);
        }
    }
}
