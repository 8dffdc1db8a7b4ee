/*
 * Builds a tree that compares the tuner's widget settings (source) with the current ones
 * (destination) and copies chosen differences back into the destination. Each CyDiffItem leaf
 * wraps one property descriptor and decides when it is built whether the two objects' values
 * differ. The node classes pair widgets, sensors and gestures by position, and they report
 * activity, selection and mergeability as an OR over their children. CyTunerDiff first checks that
 * both widget lists have the same shape and then builds a CyDiffRootNode. Depending on the merge
 * mode, it merges silently, asks through a dialog or message box, or only reports that a merge is
 * pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CapSense
{
    [System.Diagnostics.DebuggerDisplay("DisplayName={DisplayName}")]
    public abstract class CyDiffItemBase
    {
        /// <summary>
        /// Every element starts selected; the constructor assigns this same value to the field
        /// again.
        /// </summary>
        public const bool SELECTED_DEF = true;

        public abstract string DisplayName { get; }
        public abstract bool IsActive { get; }
        public abstract bool IsMergeable(CyEMergeStrategy strategy);
        public abstract void Merge(CyEMergeStrategy strategy);

        private bool m_isSelected = SELECTED_DEF;
        protected CyDiffItemBase()
        {
            this.m_isSelected = SELECTED_DEF;
        }

        /// <summary>
        /// An inactive element never reports itself as selected, whatever the setter stored, so
        /// ticking an element that has no difference has no effect.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.m_isSelected && this.IsActive;
            }
            set
            {
                this.m_isSelected = value;
            }
        }

        /// <summary>
        /// True when there is a difference that is not a runtime value; CyTunerDiff uses this to
        /// decide whether the user has to be asked.
        /// </summary>
        public bool HasUserDiff
        {
            get { return this.IsMergeable(CyEMergeStrategy.UserOnly) && this.IsActive; }
        }
    }

    /// <summary>
    /// One property compared between two CyProperties objects through a PropertyDescriptor; the
    /// runtime flag divides differences into user and runtime groups for the merge strategies.
    /// </summary>
    public class CyDiffItem : CyDiffItemBase
    {
        protected readonly CyProperties m_srcObj;
        protected readonly CyProperties m_destObj;
        private readonly System.ComponentModel.PropertyDescriptor m_pd;
        private readonly bool m_isRunTime;
        private readonly bool m_isActive;

        public CyDiffItem(
          CyProperties srcObj,
          CyProperties destObj,
          System.ComponentModel.PropertyDescriptor pd,
          bool isRuntime)
        {
            this.m_srcObj = srcObj;
            this.m_destObj = destObj;
            this.m_pd = pd;
            this.m_isRunTime = isRuntime;
            // Activity is computed only once, from the real values here, so later edits to either
            // object do not change IsActive or IsMergeable.
            object srcValue = m_pd.GetRealValue(this.m_srcObj);
            object destValue = m_pd.GetRealValue(this.m_destObj);
            this.m_isActive = !object.Equals(srcValue, destValue);
        }

        public override string DisplayName
        {
            get
            {
                return this.m_pd.DisplayName;
            }
        }

        public bool IsRunTime
        {
            get
            {
                return this.m_isRunTime;
            }
        }

        public override bool IsActive
        {
            get
            {
                return this.m_isActive;
            }
        }

        public string SrcValue
        {
            get
            {
                // Display text comes from the enum-aware converter in CyPropertyUtils rather than
                // from the raw value.
                return CyPropertyUtils.GetDisplayValue(this.m_pd, this.m_srcObj);
            }
        }

        public string DestValue
        {
            get
            {
                return CyPropertyUtils.GetDisplayValue(this.m_pd, this.m_destObj);
            }
        }

        /// <summary>
        /// AllChanged takes every difference, UserOnly only non-runtime ones and RuntimeOnly only
        /// runtime ones; any other value acts like AllChanged. For example, an active runtime item
        /// is mergeable under AllChanged and RuntimeOnly but not under UserOnly.
        /// </summary>
        public override bool IsMergeable(CyEMergeStrategy strategy)
        {
            switch (strategy)
            {
                case CyEMergeStrategy.AllChanged:
                    return this.m_isActive;
                case CyEMergeStrategy.UserOnly:
                    return this.m_isActive && !this.m_isRunTime;

                case CyEMergeStrategy.RuntimeOnly:
                    return this.m_isActive && this.m_isRunTime;
            }
            return this.m_isActive;
        }

        /// <summary>
        /// IsSelected is not checked here; the parent node's Merge applies selection. The source
        /// value is read again at merge time instead of being reused from the constructor.
        /// </summary>
        public override void Merge(CyEMergeStrategy strategy)
        {
            if (this.IsMergeable(strategy))
            {
                object srcValue = m_pd.GetRealValue(this.m_srcObj);
                this.m_pd.SetValue(this.m_destObj, srcValue);
            }
        }
    }

    /// <summary>
    /// A node has no value of its own and derives activity, selection and mergeability from its
    /// items and child nodes, so a node with no children is inactive and never mergeable.
    /// </summary>
    public abstract class CyDiffNodeBase : CyDiffItemBase
    {
        protected readonly List<CyDiffItem> m_subItems;
        /// <summary>
        /// Not readonly because CyDiffRootNode replaces this list in its constructor.
        /// </summary>
        protected List<CyDiffNodeBase> m_subNodes;

        protected CyDiffNodeBase()
        {
            this.m_subItems = new List<CyDiffItem>();
            this.m_subNodes = new List<CyDiffNodeBase>();
        }

        public override bool IsActive
        {
            get
            {
                return this.m_subItems.Exists(item => item.IsActive)
                    || this.m_subNodes.Exists(node => node.IsActive);
            }
        }

        public IEnumerable<CyDiffItem> SubItems
        {
            get
            {
                return this.m_subItems;
            }
        }

        /// <summary>
        /// FindAll returns a new list, so changing it does not change the node's own items.
        /// </summary>
        public IEnumerable<CyDiffItem> UserSubItems
        {
            get
            {
                return this.m_subItems.FindAll(item => item.HasUserDiff);
            }
        }

        public IEnumerable<CyDiffNodeBase> SubNodes
        {
            get
            {
                return this.m_subNodes;
            }
        }

        public IEnumerable<CyDiffNodeBase> UserSubNodes
        {
            get
            {
                return this.m_subNodes.FindAll(node => node.HasUserDiff);
            }
        }

        public bool HasSubElements
        {
            get
            {
                return (this.m_subItems.Count > 0) || (this.m_subNodes.Count > 0);
            }
        }

        /// <summary>
        /// Recurses into child nodes, so one selected leaf anywhere below makes this true.
        /// </summary>
        public bool HasCheckedItems
        {
            get
            {
                return this.m_subItems.Find(item => item.IsSelected) != null
                    || this.m_subNodes.Find(node => node.HasCheckedItems) != null;
            }
        }

        public override bool IsMergeable(CyEMergeStrategy strategy)
        {
            return this.m_subItems.Find(item => item.IsMergeable(strategy)) != null
                || this.m_subNodes.Find(node => node.IsMergeable(strategy)) != null;
        }

        /// <summary>
        /// Items are merged only when selected and mergeable under the strategy. Child nodes are
        /// always recursed into, so a child node's own IsSelected does not stop its selected items
        /// from merging.
        /// </summary>
        public override void Merge(CyEMergeStrategy strategy)
        {
            foreach (CyDiffItem item in this.m_subItems)
            {
                if (item.IsSelected)
                {
                    item.Merge(strategy);
                }
            }
            foreach (CyDiffNodeBase node in this.m_subNodes)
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
            // Sensors are matched by name; a mismatch throws instead of producing a partial node.
            if (srcSensor.Name != destSensor.Name)
            {
                throw new ArgumentException("Sensors don't match");
            }

            this.m_sensorName = destSensor.Name;

            var subItems = destSensor.Properties.GetDiffItems(srcSensor.Properties);
            foreach (CyDiffItem item in subItems)
            {
                this.m_subItems.Add(item);
            }
        }

        public override string DisplayName
        {
            get
            {
                return this.m_sensorName;
            }
        }
    }

    public class CyDiffWidgetNode : CyDiffNodeBase
    {
        private readonly string m_widgetName;

        public CyDiffWidgetNode(CyWidget srcWidget, CyWidget destWidget)
        {
            // A widget pair can be compared only when name, type and mode agree; otherwise the
            // constructor throws ArgumentException. CyTunerDiff checks the same fields first so
            // that this case is not reached.
            if (
                (srcWidget.Name != destWidget.Name)
                || (srcWidget.Type != destWidget.Type)
                || (srcWidget.Mode != destWidget.Mode)
                )
            {
                throw new ArgumentException("Widgets don't match");
            }

            this.m_widgetName = destWidget.Name;

            var subItems = destWidget.Properties.GetDiffItems(srcWidget.Properties);
            foreach (CyDiffItem item in subItems)
            {
                this.m_subItems.Add(item);
            }
            // Sensors are paired by index, and only when both widgets have the same count; with
            // different counts the node gets no sensor children, and sensor differences are
            // neither shown nor merged.
            if (srcWidget.Sensors.Count == destWidget.Sensors.Count)
            {
                for (int idx = 0; idx < srcWidget.Sensors.Count; ++idx)
                {
                    var sensorNode = new CyDiffSensorNode(srcWidget.Sensors[idx], destWidget.Sensors[idx]);
                    this.m_subNodes.Add(sensorNode);
                }
            }

            // Gestures are paired by position with Zip, which stops at the shorter sequence; the
            // check here looks only at the destination widget.
            if (destWidget.Properties.HasGestures)
            {
                IEnumerable<CyGestureProperties> srcGestures = srcWidget.Properties.GetGestureProps();
                IEnumerable<CyGestureProperties> destGestures = destWidget.Properties.GetGestureProps();
                this.m_subNodes.AddRange(srcGestures.Zip(destGestures, (src, dest) => (CyDiffNodeBase)new CyDiffGestureNode(src, dest)));
            }
        }

        public override string DisplayName
        {
            get
            {
                return this.m_widgetName;
            }
        }
    }

    public class CyDiffGestureNode : CyDiffNodeBase
    {
        private readonly string m_gestureName;

        public CyDiffGestureNode(CyGestureProperties srcGesture, CyGestureProperties destGesture)
        {
            // Both the owning widget's name and the gesture name must match, or construction
            // throws.
            if (
                (srcGesture.Widget.Name != destGesture.Widget.Name)
                || (srcGesture.Name != destGesture.Name)
                )
            {
                throw new ArgumentException("Gestures don't match");
            }

            this.m_gestureName = destGesture.Name;

            var subItems = destGesture.GetDiffItems(srcGesture);
            foreach (CyDiffItem item in subItems)
            {
                this.m_subItems.Add(item);
            }
        }

        public override string DisplayName
        {
            get
            {
                return this.m_gestureName;
            }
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
            // Replaces the list already created by the base constructor.
            this.m_subNodes = new List<CyDiffNodeBase>();
            // Widgets are paired strictly by index, so a reordered list makes CyDiffWidgetNode
            // throw ArgumentException.
            for (int i = 0; i < destWidgets.Count; i++)
            {
                var srcWidget = srcWidgets[i];
                var destWidget = destWidgets[i];
                var node = new CyDiffWidgetNode(srcWidget, destWidget);
                this.m_subNodes.Add(node);
            }
        }

        public override string DisplayName
        {
            get
            {
                // The root holds no items of its own, so this label never appears in GetTextDiff
                // output.
                return "--ROOT--";
            }
        }
    }

    public static class CyTunerDiff
    {
        /// <summary>
        /// Reads the tuner's serialized widget data from the settings, rebuilds it as source
        /// widgets bound to the given parameters, and merges it into parameters.Widgets.
        /// </summary>
        public static CyEMergeStatus MergeTunerConfig(
            CyParameters parameters, 
            CyEMergeMode mode, 
            IWin32Window owner = null)
        {
            CyWidgetData destWidgets = parameters.Widgets;
            if (destWidgets == null)
            {
                return CyEMergeStatus.MergeError;
            }
            // Deserialized objects need to be manually linked to Parameters.
            // Lots of code expects Widgets to be bound.
            string currentXml = parameters.Settings.WidgetData;
            string tunerXml = parameters.Settings.TunerWidgetData;
            // Missing tuner data, or tuner text identical to the current text, means there is
            // nothing to merge. The comparison is on raw XML strings, so any textual difference
            // leads to the full comparison below.
            if (string.IsNullOrEmpty(tunerXml))
            {
                return CyEMergeStatus.NoDiff;
            }
            
            if (currentXml == tunerXml)
            {
                return CyEMergeStatus.NoDiff;
            }

            CyWidgetData srcWidgets = CySerializer.Deserialize<CyWidgetData>(tunerXml, true);
            if (srcWidgets == null)
            {
                return CyEMergeStatus.NoDiff;
            }

            // Every deserialized widget, with its gestures, electrodes and sensors, is bound to
            // the parameters before comparison. InitializeSensors runs before the sensor loop so
            // that the loop works on the repopulated list.
            foreach (var widget in srcWidgets)
            {
                widget.Properties.SetParameters(parameters);
                widget.Gestures.SetWidget(widget, parameters);
                widget.InitializeSensors(); // repopulate lists
                widget.Properties.UpdateIdacs(); // settings (like IDAC targets) should be in sync

                foreach (var el in widget.Electrodes)
                {
                    el.Properties.SetParameters(parameters);
                    el.Properties.UpdateIdacs();
                }

                foreach (var sns in widget.Sensors)
                {
                    sns.Properties.SetParameters(parameters);
                }
            }
            // Always apply user choice automatically for following reasons:
            // - User has already explicitly decided that data in Tuner is higher priority
            //   by pressing 'Synchronize' button
            return MergeTunerConfig(srcWidgets, destWidgets, mode, 
                CyEMergeStrategy.AllChanged, null);
        }

        /// <summary>
        /// Checks that both lists have the same shape before building the diff tree, so the node
        /// constructors' exceptions are not reached. On a mismatch it returns MergeError, but
        /// display properties of earlier widgets may already have been merged by this same loop.
        /// </summary>
        public static CyEMergeStatus MergeTunerConfig(
            CyWidgetData srcWidgets,
            CyWidgetData destWidgets,
            CyEMergeMode mode, 
            CyEMergeStrategy strategy,
            IWin32Window owner = null)
        {
            bool needUpdate = false;

            if (srcWidgets.Count != destWidgets.Count)
            {
                return CyEMergeStatus.MergeError;
            }
            for (int i = 0; i < srcWidgets.Count; i++)
            {
                CyWidget srcWidget = srcWidgets[i];
                CyWidget destWidget = destWidgets[i];
                if (
                    (srcWidget.Name != destWidget.Name)
                    || (srcWidget.Type != destWidget.Type)
                    || (srcWidget.Mode != destWidget.Mode)
                    || (srcWidget.SensorCount != destWidget.SensorCount)
                    )
                {
                    return CyEMergeStatus.MergeError;
                }
                // Sensors must match by name at each index, not merely in count.
                for (int k = 0; k < srcWidget.SensorCount; k++)
                {
                    CySensor srcSns = srcWidget.Sensors[k];
                    CySensor destSns = destWidget.Sensors[k];
                    if (srcSns.Name != destSns.Name)
                    {
                        return CyEMergeStatus.MergeError;
                    }
                }

                // needed to synchronize settings that match not in widget but in pins:
                //  pin subtype (btn/slider/prox), filter
                if (destWidget.MergeDisplayProperties(srcWidget))
                {
                    needUpdate = true;
                }
            }
            
            var rootNode = new CyDiffRootNode(srcWidgets, destWidgets);
            // Example: no property differs under the strategy but a display property was merged
            // above; the method continues and, in Automatic mode, returns MergeDone.
            if (!rootNode.IsMergeable(strategy) && !needUpdate)
            {
                return CyEMergeStatus.NoDiff;
            }

            switch (mode)
            {
                case CyEMergeMode.Graphical:
                    // With no user differences no question is asked: only runtime differences are
                    // merged, whatever strategy was passed, and MergeDone is returned.
                    if (!rootNode.HasUserDiff)
                    {
                        rootNode.Merge(CyEMergeStrategy.RuntimeOnly);
                        return CyEMergeStatus.MergeDone;
                    }
                    // The dialog receives the tree; this method returns MergeDone on OK without
                    // calling Merge itself.
                    var mergeDlg = new CapSense.Controls.CyMergeDialog();
                    mergeDlg.SetRootNode(rootNode);
                    mergeDlg.StartPosition = FormStartPosition.CenterParent;
                    if (mergeDlg.ShowDialog(owner) == DialogResult.OK)
                    {
                        return CyEMergeStatus.MergeDone;
                    }
                    return CyEMergeStatus.MergeCancelled;

                case CyEMergeMode.Text:
                    {
                        // informed user on updates
                        string updates = GetTextDiff(rootNode);
                        string message = string.Format(Resources.TunerMergeWidgetParamsFmt, updates);
                        // The text lists only selected user differences, while Yes merges every
                        // selected item that is mergeable under the strategy, including runtime
                        // ones not shown in the text.
                        if (MessageBox.Show(
                            owner, 
                            message, 
                            Resources.TunerMergeWidgetParamsHeader, 
                            MessageBoxButtons.YesNo, 
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            rootNode.Merge(strategy);
                            return CyEMergeStatus.MergeDone;
                        }
                        return CyEMergeStatus.MergeCancelled;
                    }
                case CyEMergeMode.Automatic:
                    rootNode.Merge(strategy);
                    return CyEMergeStatus.MergeDone;

                // Preview reports only that differences exist; the tree is dropped without
                // merging.
                case CyEMergeMode.Preview:
                    return CyEMergeStatus.MergePending;
            }
            // Any mode value not handled above throws.
            throw new ArgumentException("mode");
        }

        /// <summary>
        /// Depth-first walk that writes one line per selected user difference: node name, item
        /// name, current destination value, then incoming source value. Example: widget node
        /// Button0 with an item showing 100 in the destination and 120 in the source yields
        /// "Button0 &lt;item&gt;: 100 -&gt; 120".
        /// </summary>
        private static void CollectTextDiff(CyDiffNodeBase node, StringBuilder writer)
        {
            foreach (CyDiffItem item in node.SubItems)
            {
                if (item.IsSelected && item.IsMergeable(CyEMergeStrategy.UserOnly))
                {
                    writer.AppendFormatLine("{0} {1}: {2} -> {3}",
                        node.DisplayName, item.DisplayName, item.DestValue, item.SrcValue);
                }
            }
            foreach (CyDiffNodeBase subNode in node.SubNodes)
            {
                CollectTextDiff(subNode, writer);
            }
        }

        public static string GetTextDiff(CyDiffNodeBase node)
        {
            var sb = new StringBuilder();
            // The result starts with a line break and is followed by one line per difference.
            sb.AppendLine();
            CollectTextDiff(node, sb);
            return sb.ToString();
        }
    }
}
