/*
 * Merges widget settings held by the tuner into the design's widgets. The parameter overload
 * deserializes the tuner's widget data, binds it to the current parameters, and hands it to the
 * core overload. The core overload checks that both widget lists have the same shape and builds a
 * CyDiffRootNode. Depending on the mode, it then merges automatically, asks through a dialog or a
 * message box, or only reports a pending merge.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace CapSense
{
    public static class CyTunerDiff
    {
        #region Public Static Methods

        /// <summary>
        /// Returns NoDiff when there is no tuner data, when the tuner data equals the stored widget
        /// data string, or when it does not deserialize. It returns MergeError only when the
        /// parameters have no widgets.
        /// </summary>
        public static CyEMergeStatus MergeTunerConfig(CyParameters parameters, CyEMergeMode mode, IWin32Window owner = null)
        {
            var destWidgets = parameters.Widgets;

            if (destWidgets == null)
                return CyEMergeStatus.MergeError;

            var srcData = parameters.Settings.WidgetData;
            var destData = parameters.Settings.TunerWidgetData;

            if (String.IsNullOrEmpty(destData))
                return CyEMergeStatus.NoDiff;

            if (srcData == destData)
                return CyEMergeStatus.NoDiff;

            // The deserialized tuner widgets become the merge source and parameters.Widgets
            // becomes the destination, always with the AllChanged strategy.
            var srcWidgets = CySerializer.Deserialize<CyWidgetData>(destData, true);

            if (srcWidgets == null)
                return CyEMergeStatus.NoDiff;

            // Freshly deserialized widgets are not yet bound. Each widget, electrode and sensor
            // gets the parameters before any property is compared, and sensors are initialized
            // before the sensor loop reads them.
            foreach (var widget in srcWidgets)
            {
                widget.Properties.SetParameters(parameters);
                widget.Gestures.SetWidget(widget, parameters);
                widget.InitializeSensors();
                widget.Properties.UpdateIdacs();

                foreach (var elect in widget.Electrodes)
                {
                    elect.Properties.SetParameters(parameters);
                    elect.Properties.UpdateIdacs();
                }

                foreach (var sensor in widget.Sensors)
                {
                    sensor.Properties.SetParameters(parameters);
                }
            }

            return MergeTunerConfig(srcWidgets, destWidgets, mode, CyEMergeStrategy.AllChanged, null);
        }

        /// <summary>
        /// Validates the structure before building the tree. Widget counts must be equal, and at
        /// each index the name, type, mode, sensor count and sensor names must match. Any mismatch
        /// returns MergeError instead of letting the diff node constructors throw.
        /// </summary>
        public static CyEMergeStatus MergeTunerConfig(CyWidgetData srcWidgets, CyWidgetData destWidgets, CyEMergeMode mode, CyEMergeStrategy strategy, IWin32Window owner = null)
        {
            bool destWasChanged = false;
            if (srcWidgets.Count != destWidgets.Count)
                return CyEMergeStatus.MergeError;

            for (var widgetIndex = 0; widgetIndex < srcWidgets.Count; widgetIndex++)
            {
                var srcWidget = srcWidgets[widgetIndex];
                var destWidget = destWidgets[widgetIndex];

                if (srcWidget.Name != destWidget.Name || srcWidget.Type != destWidget.Type ||
                    srcWidget.Mode != destWidget.Mode ||
                    srcWidget.SensorCount != destWidget.SensorCount)
                    return CyEMergeStatus.MergeError;

                for (var sensorIndex = 0; sensorIndex < srcWidget.SensorCount; sensorIndex++)
                {
                    var srcSensor = srcWidget.Sensors[sensorIndex];
                    var destSensor = destWidget.Sensors[sensorIndex];

                    if (srcSensor.Name != destSensor.Name)
                        return CyEMergeStatus.MergeError;
                }

                // Display properties are handled apart from the diff tree. A true result is
                // remembered so the call does not report NoDiff even when no diff item is
                // mergeable.
                if(destWidget.MergeDisplayProperties(srcWidget))
                    destWasChanged = true;
            }

            var diffRoot = new CyDiffRootNode(srcWidgets, destWidgets);

            if (!diffRoot.IsMergeable(strategy) && !destWasChanged)
                return CyEMergeStatus.NoDiff;

            switch (mode)
            {
                case CyEMergeMode.Graphical:
                    // Without user-side differences, only runtime items are merged and no dialog
                    // appears.
                    if (!diffRoot.HasUserDiff)
                    {
                        diffRoot.Merge(CyEMergeStrategy.RuntimeOnly);
                        return CyEMergeStatus.MergeDone;
                    }
                    
                    // User has some changes in his parameters ask him for confirmation
                    var flmMergeDialog = new Controls.CyMergeDialog();

                    flmMergeDialog.SetRootNode(diffRoot);

                    flmMergeDialog.StartPosition = FormStartPosition.CenterParent;

                    var mergeResult = flmMergeDialog.ShowDialog(owner);

                    // OK yields MergeDone without Merge being called here.
                    if (mergeResult == DialogResult.OK)
                    {
                        return CyEMergeStatus.MergeDone;
                    }
                    return CyEMergeStatus.MergeCancelled;

                case CyEMergeMode.Text:
                    // The message lists only user-side differences, yet on Yes every item the
                    // strategy covers is merged.
                    var diffText = GetTextDiff(diffRoot);

                    var msgStr =
                        String.Format(Resources.TunerMergeWidgetParamsFmt,
                                         diffText);

                    var msgResult = MessageBox.Show(owner,
                                                    msgStr,
                                                    Resources.TunerMergeWidgetParamsHeader,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);

                    if (msgResult == DialogResult.Yes)
                    {
                        diffRoot.Merge(strategy);
                        return CyEMergeStatus.MergeDone;
                    }
                    return CyEMergeStatus.MergeCancelled;
                
                case CyEMergeMode.Automatic:
                    diffRoot.Merge(strategy);

                    return CyEMergeStatus.MergeDone;

                case CyEMergeMode.Preview:
                    // Preview merges nothing from the tree, although MergeDisplayProperties has
                    // still run above.
                    return CyEMergeStatus.MergePending;

                default:
                    throw new ArgumentException("mode");
            }
        }

        #endregion

        #region Private Static Methods

        private static void CollectTextDiff(CyDiffNodeBase node, StringBuilder writer)
        {
            foreach (var item in node.SubItems)
            {
                // Each line reads "node item: destination -> source", that is, the current value
                // and then the value a merge would write. Only selected user-side items are
                // written, but every subnode is visited.
                if (item.IsSelected && item.IsMergeable(CyEMergeStrategy.UserOnly))
                    writer.AppendFormatLine("{0} {1}: {2} -> {3}", node.DisplayName,
                                            item.DisplayName,
                                            item.DestValue,
                                            item.SrcValue);
            }

            foreach (var subNode in node.SubNodes)
            {
                CollectTextDiff(subNode, writer);
            }
        }

        public  static string GetTextDiff(CyDiffNodeBase node)
        {
            StringBuilder builder = new StringBuilder();
            // The text starts with a line break, so the first entry begins on its own line.
            builder.AppendLine();
            CollectTextDiff(node, builder);

            return builder.ToString();
        }

        #endregion
    }
}
