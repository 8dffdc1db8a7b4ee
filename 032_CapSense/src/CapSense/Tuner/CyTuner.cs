/*
 * Keeps three parallel copies of the component parameters, all built from the same instance data.
 * The initial set is the saved baseline, the current set is what the user edits, and the device
 * set mirrors the device. Each current widget and sensor takes its saved values from the initial
 * copy and its default values from the device copy, matched by index. Register RAM views are built
 * over these sets and are rebuilt on every configuration load. Diff and merge calls compare
 * current widgets against the initial or device widgets to set dirty flags, apply changes, or
 * prompt before saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics.Contracts;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Tuner;

using CapSense.Tuner.Communication;
using CapSense.Tuner.Controls;
using CapSense.Tuner.Preferences;
using CapSense.RegisterMap;


namespace CapSense.Tuner
{
    public class CyTuner
    {
        /// <summary>
        /// This is the baseline set, and it is put in global edit mode. ApplyToProject merges
        /// against it with every changed property, and the chart and logging RAM views are built
        /// over it.
        /// </summary>
        private readonly CyParameters m_initialParameters;
        /// <summary>
        /// This is the working set, and it is the only set that gets the resource database loaded.
        /// </summary>
        private readonly CyParameters m_currentParameters;
        /// <summary>
        /// The device-side set; merges against it (ApplyToDevice and its dirty flag) use user
        /// changes only.
        /// </summary>
        private readonly CyParameters m_deviceParameters;
        /// <summary>
        /// All four RAM views are reassigned on every configuration load, so a reference taken
        /// before a load keeps pointing at the old view.
        /// </summary>
        private CyRegRam m_currentRam;
        private CyRegRam m_chartRam;
        private CyRegRam m_loggingRam;    
        private CyRegRam m_deviceRam;
        private readonly CyPreferences m_preferences;
        /// <summary>
        /// These flags are written only by UpdateParametersDirtyFlag and
        /// UpdateDutParametersDirtyFlag, so they reflect the last call to each, not live edits.
        /// </summary>
        private bool m_parametersDirty;
        private bool m_dutParametersDirty;

        /// <summary>
        /// Raised by OnDeviceUpdated after all three parameter sets have received the new device
        /// query.
        /// </summary>
        public EventHandler DeviceUpdated;

        public CyTuner(CyTunerParams_v1 tunerParams)
        {
            // One instance wrapper feeds all three sets, which keeps their widget and sensor lists
            // the same length and order for the index-based linking below.
            CyTunerInstParameters instParams = new CyTunerInstParameters(tunerParams);
            m_initialParameters = GetInitialParams(instParams);
            m_currentParameters = GetInitialParams(instParams);
            m_deviceParameters = GetInitialParams(instParams);

            m_initialParameters.Settings.GlobalEditMode = true;
            m_currentParameters.LoadResourceDb();
            
            // Must run after all three sets exist and before the RAM views are built, so the views
            // see linked saved and default values.
            SetDeviceParametersAsDefault();
            SetInitialParametersAsSavedValues();

            m_currentRam = new CyRegRam(m_currentParameters);
            m_chartRam = new CyRegRam(m_initialParameters);
            m_loggingRam = new CyRegRam(m_initialParameters);
            m_deviceRam = new CyRegRam(m_deviceParameters);

            // Preferences are loaded first and then forced into global edit mode, whatever value
            // was loaded.
            m_preferences = new CyPreferences(instParams);
            m_preferences.Load();

            m_preferences.GlobalEditMode = true;
        }

        public CySettings Settings
        {
            get { return m_currentParameters.Settings; }
        }
        public CyParameters InitialParameters
        {
            get { return m_initialParameters; }
        }
        public CyParameters CurrentParameters
        {
            get { return m_currentParameters; }
        }
        public CyParameters DeviceParameters
        {
            get { return m_deviceParameters; }
        }

        public CyRegRam CurrentRam
        {
            get { return m_currentRam; }
        }

        public CyRegRam ChartRam
        {
            get { return m_chartRam; }
        }

        public CyRegRam LoggingRam
        {
            get { return m_loggingRam; }
        }

        public CyRegRam DeviceRam
        {
            get { return m_deviceRam; }
        }

        public CyPreferences Preferences
        {
            get { return m_preferences; }
        }

        public bool ParametersDirty
        {
            get { return m_parametersDirty; }
        }

        public bool DutParametersDirty
        {
            get { return m_dutParametersDirty; }
        }

        /// <summary>
        /// Builds a CyParameters over inst with a fresh default tool query, parses the widget data
        /// XML and computes widget scan times. The object returned by inst.GetInitialParams is not
        /// used, so the set is built from inst itself.
        /// </summary>
        private CyParameters GetInitialParams(ICyInstParameters inst)
        {
            inst.GetInitialParams();
            CyParameters parameters = new CyParameters(true, inst, new CyTunerToolQuery());
            parameters.GetWidgetDataXml();
            parameters.UpdateWidgetsScanTimes();
            return parameters;
        }

        /// <summary>
        /// Loads one XML file into the initial, current and device sets in that order and stops at
        /// the first failure. A failure after the first load leaves the earlier sets loaded while
        /// the links and RAM views stay unchanged. On success it repeats the constructor's linking
        /// and RAM rebuilding.
        /// </summary>
        public CyCustErr LoadConfigurationFromFile()
        {
            string fileName;
            // Any error from the file dialog is returned before any parameter set is touched.
            CyCustErr err = CyFileUtils.TryOpenFileDialog("XML files (*.xml)|*.xml|All files (*.*)|*.*", out fileName);
            if (err.IsNotOk)
            {
                return err;
            }
            
            err = m_initialParameters.LoadConfigFromXml(fileName);
            if (err.IsNotOk)
            {
                return err;
            }
            
            err = m_currentParameters.LoadConfigFromXml(fileName);
            if (err.IsNotOk)
            {
                return err;
            }
            
            err = m_deviceParameters.LoadConfigFromXml(fileName);
            if (err.IsNotOk)
            {
                return err;
            }

            m_currentParameters.LoadResourceDb();
            
            SetDeviceParametersAsDefault();
            SetInitialParametersAsSavedValues();

            // New RAM views are built so they reflect the newly loaded widget configuration.
            m_currentRam = new CyRegRam(m_currentParameters);
            m_chartRam = new CyRegRam(m_initialParameters);
            m_loggingRam = new CyRegRam(m_initialParameters);
            m_deviceRam = new CyRegRam(m_deviceParameters);
            
            return CyCustErr.OK;
        }

        public void SaveConfigurationToFile()
        {
            // Only the current set is written. Passing null leaves the destination to
            // SaveConfigToXml.
            m_currentParameters.SaveConfigToXml(null);
        }

        /// <summary>
        /// Points each current widget's and sensor's saved values at the property object at the
        /// same index in the initial set. The loop count comes from the current set, so the initial
        /// set needs at least as many entries.
        /// </summary>
        public void SetInitialParametersAsSavedValues()
        {
            for(int i = 0; i < m_currentParameters.Widgets.Count; i++)
            {
                m_currentParameters.Widgets[i].Properties.SavedValues = m_initialParameters.Widgets[i].Properties;
            }

            for(int i = 0; i < m_currentParameters.Sensors.Count; i++)
            {
                m_currentParameters.Sensors[i].Properties.SavedValues = m_initialParameters.Sensors[i].Properties;
            }
        }

        /// <summary>
        /// Same index-based linking as SetInitialParametersAsSavedValues, but the device set's
        /// properties become the defaults.
        /// </summary>
        public void SetDeviceParametersAsDefault()
        {
            for(int i = 0; i < m_currentParameters.Widgets.Count; i++)
            {
                m_currentParameters.Widgets[i].Properties.DefaultValues = m_deviceParameters.Widgets[i].Properties;
            }

            for(int i = 0; i < m_currentParameters.Sensors.Count; i++)
            {
                m_currentParameters.Sensors[i].Properties.DefaultValues = m_deviceParameters.Sensors[i].Properties;
            }
        }

        /// <summary>
        /// Runs an automatic merge between current and initial widgets covering all changed
        /// properties. ApplyToDevice differs only in targeting the device set and merging user
        /// changes only.
        /// </summary>
        public CyEMergeStatus ApplyToProject()
        {
            return CyTunerDiff.MergeTunerConfig(m_currentParameters.Widgets, m_initialParameters.Widgets, CyEMergeMode.Automatic, CyEMergeStrategy.AllChanged);
        }

        public CyEMergeStatus ApplyToDevice()
        {
            return CyTunerDiff.MergeTunerConfig(m_currentParameters.Widgets, m_deviceParameters.Widgets, CyEMergeMode.Automatic, CyEMergeStrategy.UserOnly);
        }

        /// <summary>
        /// Previews the same merge that ApplyToProject performs, and a pending merge sets the flag.
        /// The flag is cleared first, so any other status, including an error, reads as clean.
        /// </summary>
        public void UpdateParametersDirtyFlag()
        {
            m_parametersDirty = false;
            CyEMergeStatus status = CyTunerDiff.MergeTunerConfig(m_currentParameters.Widgets, m_initialParameters.Widgets, CyEMergeMode.Preview, CyEMergeStrategy.AllChanged);
            if(status == CyEMergeStatus.MergePending)
            {
                m_parametersDirty = true;
            }
        }

        /// <summary>
        /// Mirrors UpdateParametersDirtyFlag, but against the device set with user-only changes,
        /// matching ApplyToDevice.
        /// </summary>
        public void UpdateDutParametersDirtyFlag()
        {
            m_dutParametersDirty = false;
            CyEMergeStatus status = CyTunerDiff.MergeTunerConfig(m_currentParameters.Widgets, m_deviceParameters.Widgets, CyEMergeMode.Preview, CyEMergeStrategy.UserOnly);
            if(status == CyEMergeStatus.MergePending)
            {
                m_dutParametersDirty = true;
            }
        }

        public void CommitParams()
        {
            m_initialParameters.SetCommitParams();
        }

        /// <summary>
        /// Builds one tool query for the new device and pushes it into all three sets before
        /// raising DeviceUpdated, so handlers see the sets already updated.
        /// </summary>
        public void OnDeviceUpdated(ushort deviceId, ushort hwClock)
        {
            CyToolQuery toolQuery = new CyTunerToolQuery(deviceId, hwClock);

            UpdateToolQuery(m_currentParameters, toolQuery);
            UpdateToolQuery(m_initialParameters, toolQuery);
            UpdateToolQuery(m_deviceParameters, toolQuery);

            if (DeviceUpdated != null)
            {
                DeviceUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Updates the design from the query, then raises the set's own ClockUpdated event with the
        /// set as sender.
        /// </summary>
        private void UpdateToolQuery(CyParameters parameters, CyToolQuery toolQuery)
        {
            parameters.UpdateDesign(toolQuery);

            if (parameters.ClockUpdated != null)
            {
                parameters.ClockUpdated(parameters, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns NoDiff at once when a user-only preview finds nothing to merge. Otherwise it
        /// asks the owner whether to save: Cancel gives MergeCancelled, No gives NoDiff, and Yes
        /// validates first and then runs the automatic user-only merge. When validation finds
        /// errors they are shown, and the result is MergeCancelled whichever button is pressed.
        /// </summary>
        public CyEMergeStatus MergeTunerChanges(ICyMessageHost owner = null)
        {
            CyEMergeStatus mergeStatus = CyTunerDiff.MergeTunerConfig(m_currentParameters.Widgets, m_initialParameters.Widgets, CyEMergeMode.Preview, CyEMergeStrategy.UserOnly);

            if(mergeStatus == CyEMergeStatus.NoDiff)
            {
                return mergeStatus;
            }

            DialogResult result = DialogResult.Yes;

            result = owner.ShowYesNoCancel(TunerResources.SaveChangesQuestion);

            switch(result)
            {
                case DialogResult.Cancel:
                    mergeStatus = CyEMergeStatus.MergeCancelled;
                    break;
                case DialogResult.No:
                    mergeStatus = CyEMergeStatus.NoDiff;
                    break;
                case DialogResult.Yes:
                    {
                        // Validation runs before the merge, so a configuration with property
                        // errors is never merged here.
                        string errors = GetWidgetSensorPropertiesErrors(m_currentParameters);
                        if (!string.IsNullOrEmpty(errors))
                        {
                            DialogResult warningResult = owner.ShowOkCancel(TunerResources.CannotSaveChanges + errors);
                            if (warningResult == DialogResult.OK)
                            {
                                mergeStatus = CyEMergeStatus.MergeCancelled;
                            }
                            else
                            {
                                mergeStatus = CyEMergeStatus.MergeCancelled;
                            }
                            break;
                        }
                        mergeStatus = CyTunerDiff.MergeTunerConfig(m_currentParameters.Widgets, m_initialParameters.Widgets, CyEMergeMode.Automatic, CyEMergeStrategy.UserOnly);
                    }
                    break;
            }

            return mergeStatus;
        }

        /// <summary>
        /// Collects every widget's and then every sensor's property errors as "name: error" lines,
        /// under a Widgets or Sensors heading. The result is empty when there are no errors. For
        /// example, one widget error and one sensor error give two newlines, "Widgets", newline,
        /// the widget line, newline, then a blank line, "Sensors", newline, the sensor line,
        /// newline.
        /// </summary>
        public static string GetWidgetSensorPropertiesErrors(CyParameters parameters)
        {
            string result = string.Empty;
            List<string> widgetsWarnings = new List<string>();
            List<string> sensorWarnings = new List<string>();
            foreach (var widget in parameters.Widgets)
            {
                var errors = widget.Properties.GetErrors();
                foreach (var err in errors)
                {
                    widgetsWarnings.Add(string.Format("{0}: {1}", widget.Name, err));
                }
            }
            foreach (var sensor in parameters.Sensors)
            {
                var errors = sensor.Properties.GetErrors();
                foreach (var err in errors)
                {
                    sensorWarnings.Add(string.Format("{0}: {1}", sensor.Name, err));
                }
            }
            if (widgetsWarnings.Count > 0)
            {
                result += Environment.NewLine + Environment.NewLine + "Widgets" + Environment.NewLine;
                foreach (var widgetsWarning in widgetsWarnings)
                    result += (widgetsWarning + Environment.NewLine);
            }
            
            if (sensorWarnings.Count > 0)
            {
                // Supplies the extra newline that the widget block would have started with, so the
                // Sensors heading always opens after two newlines.
                if (String.IsNullOrEmpty(result))
                {
                    result += Environment.NewLine;
                }
                result += Environment.NewLine + "Sensors" + Environment.NewLine;
                foreach (var sensorsWarning in sensorWarnings)
                    result += (sensorsWarning + Environment.NewLine);
            }
            return result;
        }
    }
}
