/*
 * Merges widget settings saved in a tuner XML string into the current widget data. The first
 * overload deserializes the saved widgets and binds them to the current parameters. It then runs
 * two diff passes: a user-confirmed text merge of user properties, followed by an automatic merge
 * of runtime properties. The second overload checks that both lists have the same shape, builds a
 * CyDiffRootNode and acts on it according to the merge mode.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CapSense_P4_v3_0.Controls;

namespace CapSense_P4_v3_0
{
	public static class CyTunerDiff
	{
		public static CyEMergeStatus MergeTunerConfig(CyParameters parameters, CyEMergeMode mode, IWin32Window owner = null)
		{
			CyWidgetData srcWidgets = parameters.Widgets;
			if (srcWidgets == null)
			{ return CyEMergeStatus.MergeError; }

			string currentXml = parameters.Settings.WidgetData;
			string savedXml = parameters.Settings.TunerWidgetData;
			// An empty saved string, or one identical to the current XML, means there is nothing
			// to compare, so both return NoDiff without deserializing.
			if (string.IsNullOrEmpty(savedXml))
			{ return CyEMergeStatus.NoDiff; }
			if (currentXml == savedXml)
			{ return CyEMergeStatus.NoDiff; }

			CyWidgetData destWidgets = CySerializer.Deserialize<CyWidgetData>(savedXml, true);
			if (destWidgets == null)
			{ return CyEMergeStatus.NoDiff; }

			// Prepare widget list from XML deserialized from tuner file
			foreach (CyWidget widget in destWidgets)
			{
				// Update saved widgets with values from cydwr
				widget.Properties.SetParameters(parameters);
				widget.InitializeSensors();
				widget.Properties.UpdateIdacs();
				foreach (CyElectrode electrode in widget.Electrodes)
				{
					electrode.Properties.SetParameters(parameters);
					electrode.Properties.UpdateIdacs();
				}
				foreach (CySensor sensor in widget.Sensors)
				{ sensor.Properties.SetParameters(parameters); }
			}

			CyEMergeStatus userRequestMerged;
			// The saved widgets go in as the source, so values flow from the tuner data into the
			// current widgets; the text prompt lists them as current -> saved.
			userRequestMerged = MergeTunerConfig(destWidgets, srcWidgets, CyEMergeMode.Text, CyEMergeStrategy.UserOnly);
			// If the user declines the first pass, the runtime pass is skipped too. Otherwise the
			// result becomes MergeDone when either pass merged.
			if (userRequestMerged != CyEMergeStatus.MergeCancelled)
			{
				CyEMergeStatus runTimeChecksMerged;
				runTimeChecksMerged = MergeTunerConfig(destWidgets, srcWidgets, CyEMergeMode.Automatic, CyEMergeStrategy.RuntimeOnly);
				if (runTimeChecksMerged == CyEMergeStatus.MergeDone)
				{
					userRequestMerged = CyEMergeStatus.MergeDone;
				}
			}
			return userRequestMerged;
		}

		public static CyEMergeStatus MergeTunerConfig(CyWidgetData srcWidgets, CyWidgetData destWidgets, CyEMergeMode mode, CyEMergeStrategy strategy, IWin32Window owner = null)
		{
			// Sanity checks
			if (srcWidgets.Count != destWidgets.Count)
			{ return CyEMergeStatus.MergeError; }
			for (int i = 0; i < srcWidgets.Count; ++i)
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
				for (int j = 0; j < srcWidget.SensorCount; ++j)
				{
					CySensor srcSensor = srcWidget.Sensors[j];
					CySensor destSensor = destWidgets[i].Sensors[j];
					if (srcSensor.Name != destSensor.Name)
					{
						return CyEMergeStatus.MergeError;
					}
				}
			}

			CyDiffRootNode rootNode = new CyDiffRootNode(srcWidgets, destWidgets, strategy);
			// Returns NoDiff before any dialog is shown when no property differs.
			if (!rootNode.IsActive)
			{ return CyEMergeStatus.NoDiff; }

			switch (mode)
			{
				case CyEMergeMode.Graphical:
				{
					CyMergeDialog mergeDialog = new CyMergeDialog();
					mergeDialog.SetRootNode(rootNode);
					mergeDialog.StartPosition = FormStartPosition.CenterParent;
					// OK counts as MergeDone, but this branch does not call rootNode.Merge itself.
					DialogResult merged = mergeDialog.ShowDialog(owner);
					if (merged == DialogResult.OK)
					{ return CyEMergeStatus.MergeDone; }
					else
					{ return CyEMergeStatus.MergeCancelled; }
				}
				case CyEMergeMode.Text:
				{
					string message = GetTextDiff(rootNode);
					string text = string.Format(ResourceGen.TunerMergeWidgetParamsFmt, message);
					DialogResult merged = MessageBox.Show(owner, text, ResourceGen.TunerMergeWidgetParamsHeader, MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
					if (merged == DialogResult.Yes)
					{
						rootNode.Merge();
						return CyEMergeStatus.MergeDone;
					}
					else
					{ return CyEMergeStatus.MergeCancelled; }
				}
				case CyEMergeMode.Automatic:
				{
					rootNode.Merge();
					return CyEMergeStatus.MergeDone;
				}
				case CyEMergeMode.Preview:
				{
					// Preview leaves the destination untouched and only reports that differences
					// exist.
					return CyEMergeStatus.MergePending;
				}
				default:
					throw new ArgumentException("mode");
			}
		}

		private static void CollectTextDiff(CyDiffNodeBase node, StringBuilder writer)
		{
			foreach (CyDiffItem item in node.SubItems)
			{
				if (item.IsChecked)
				{
					// Prints destination before source, which in the tuner merge reads as current
					// value -> saved value. Only changed items pass IsChecked, and each node's own
					// items come before its sub-nodes.
					writer.AppendFormatLine("{0} {1}: {2} -> {3}", node.DisplayName, item.DisplayName, item.DestValue, item.SrcValue);
				}
			}
			foreach (CyDiffNodeBase subNode in node.SubNodes)
			{
				CollectTextDiff(subNode, writer);
			}
		}

		public static string GetTextDiff(CyDiffNodeBase node)
		{
			StringBuilder writer = new StringBuilder();
			// The leading blank line separates the listing from the text that comes before it in
			// the message format.
			writer.AppendLine();
			CollectTextDiff(node, writer);
			return writer.ToString();
		}
	}
}
