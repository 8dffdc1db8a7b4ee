/*
 * Extends the component parameter model for the tuner. It carries events for device updates and
 * automation commands, a register map built on load, and the logic that merges tuner edits back
 * into the configuration. GetParams must run before RegRam is used. MergeTunerChanges previews the
 * differences first, asks the user unless it runs non-interactively, checks widget and sensor
 * properties, and only then merges for real.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization; // [XmlIgnore] 
using System.Windows.Forms;
using CapSense_P4_v3_0.RegisterMap;

namespace CapSense_P4_v3_0.Tuner
{
    [Serializable]
    public class CyTunerParameters : CyParameters
    {
        /// <summary>
        /// The events, the register map and the automation flag are runtime state and are kept out
        /// of XML serialization.
        /// </summary>
        [XmlIgnore] public EventHandler<CyDeviceEventArgs> DeviceUpdated;
        [XmlIgnore] public EventHandler<CyAutoCmdEventArgs> AutoCmdSent;

        [XmlIgnore] public CyRegRam RegRam { get; set; }
        [XmlIgnore] public bool IsAutomationMode { get; set; }

        public CyTunerParameters() : this(null) { }

        /// <summary>
        /// Uses a tool query with device id zero until OnDeviceUpdated supplies a real device.
        /// </summary>
        public CyTunerParameters(ICyInstParameters inst)
            : base(true, inst, new CyTunerToolQuery())
        {}

        public CyTunerParameters(ICyInstParameters inst, ICyToolQuery toolQuery)
            : base(true, inst, toolQuery)
        { }

        public override void GetParams()
        {
            base.GetParams();
            // RegRam is built after the base load so it sees the loaded parameters. It stays null
            // until this method runs.
            RegRam = new CyRegRam(this);
        }
        
        public CyTunerParameters GetInitialParams()
        {
            ICyInstParameters ip = m_inst.GetInitialParams();
            CyTunerParameters p = new CyTunerParameters(ip);
            p.GetParams();
            return p;
        }
        
        /// <summary>
        /// Returns NoDiff without a prompt when the preview finds nothing to merge. With
        /// interactive set to false, the method takes the Yes path without asking.
        /// </summary>
        public CyEMergeStatus MergeTunerChanges(CyTunerParameters currentParameters, bool interactive = true)
        {
            CyEMergeStatus mergeResult = CyTunerDiff.MergeTunerConfig(
                currentParameters.Widgets, Widgets, CyEMergeMode.Preview, CyEMergeStrategy.UserOnly);

            if (mergeResult == CyEMergeStatus.NoDiff)
                return mergeResult;

            DialogResult res = DialogResult.Yes;
            if (interactive)
            {
                res = MessageBox.Show(TunerResources.SaveChangesQuestion,
                    GetComponentName(),
                        MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Warning);
            }
            
            switch (res)
            {
                case DialogResult.Cancel:
                    mergeResult = CyEMergeStatus.MergeCancelled;
                    break;
                case DialogResult.No:
                    // Declining the save is reported as NoDiff, so callers handle it the same way
                    // as having nothing to merge.
                    mergeResult = CyEMergeStatus.NoDiff;
                    break;
                case DialogResult.Yes:
                    // Check if there are any validation errors before saving the changes.
                    string errors = GetWidgetSensorPropertiesErrors(currentParameters);

                    if (!string.IsNullOrEmpty(errors))
                    {
                        DialogResult validationResult = MessageBox.Show(TunerResources.CannotSaveChanges + errors,
                             GetComponentName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);

                        // OK on the error box only cancels this save attempt. Cancel is reported
                        // as MergeError.
                        if (validationResult == DialogResult.OK)
                        {
                            mergeResult = CyEMergeStatus.MergeCancelled;
                        }
                        else
                        {
                            mergeResult = CyEMergeStatus.MergeError;
                        }
                    }
                    else
                    {
                        // The same merge as the preview, now run automatically and with the same
                        // user-only strategy.
                        mergeResult = CyTunerDiff.MergeTunerConfig(
                            currentParameters.Widgets, Widgets, CyEMergeMode.Automatic, CyEMergeStrategy.UserOnly);
                    }
                    break;
            }
            return mergeResult;
        }

        /// <summary>
        /// Returns an empty string when there are no errors. Otherwise the text starts with a blank
        /// line so it can be appended to a message. Example with one widget error and one sensor
        /// error: "\n\nWidgets\nW: e\n\nSensors\nS: f\n", where \n stands for Environment.NewLine.
        /// </summary>
        public static string GetWidgetSensorPropertiesErrors(CyParameters parameters)
        {
            string errors = string.Empty;
            List<string> widgetErrors = new List<string>();
            List<string> sensorErrors = new List<string>();

            foreach (CyWidget widget in parameters.Widgets)
            {
                foreach (string error in widget.Properties.GetErrors())
                {
                    widgetErrors.Add(String.Format("{0}: {1}", widget.Name, error));
                }
            }

            foreach (CySensor sensor in parameters.Sensors)
            {
                foreach (string error in sensor.Properties.GetErrors())
                {
                    sensorErrors.Add(String.Format("{0}: {1}", sensor.Name, error));
                }
            }

            if (widgetErrors.Count > 0)
            {
                errors = Environment.NewLine + Environment.NewLine;
                errors += "Widgets" + Environment.NewLine;
                foreach (string error in widgetErrors)
                {
                    errors += error + Environment.NewLine;
                }
            }

            if (sensorErrors.Count > 0)
            {
                if (string.IsNullOrEmpty(errors))
                {
                    // With no widget section before it, this adds the first of the two leading
                    // newlines that the sensor section would otherwise lack.
                    errors += Environment.NewLine;
                }

                errors += Environment.NewLine;
                errors += "Sensors" + Environment.NewLine;
                foreach (string error in sensorErrors)
                {
                    errors += error + Environment.NewLine;
                }
            }

            return errors;
        }

        public void OnDeviceUpdated(CyDeviceEventArgs e)
        {
            // The design is rebuilt with the new device id before subscribers are notified, and
            // the clock update comes last, so handlers see the updated design.
            ICyToolQuery toolQuery = new CyTunerToolQuery(e.DeviceId);
            UpdateDesign(toolQuery);

            if (DeviceUpdated != null)
            {
                DeviceUpdated(this, e);
            }

            OnClockUpdated();
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread. CyTunerAuto relies on this to check
        /// Received right after the call.
        /// </summary>
        public void OnAutoCmdSent(CyAutoCmdEventArgs e)
        {
            if (AutoCmdSent != null)
            {
                AutoCmdSent(this, e);
            }
        }
    }
}
