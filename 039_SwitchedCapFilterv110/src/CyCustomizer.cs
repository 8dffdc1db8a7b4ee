/*
 * Connects a switched-capacitor biquad filter component to its host design tool: it shows the
 * parameter editor, checks the design for errors and warnings, and fills the macros used for API
 * code generation. EditParams must run first: it stores the instance editor in ICyInstance, which
 * every parameter read and write helper uses. In the editor, setting changes call back into
 * NotifyFilterResponseUpdate, which re-solves the filter, redraws it and writes the results back
 * as committed parameters. GetDRCs and CustomizeAPIs each rebuild their own settings from
 * committed parameters or macros, so they do not depend on editor state. Both scale an external
 * clock down by 4 to get the sample rate in kHz.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Steema.TeeChart;
using SwitchedCapFilter_v1_10.Controller;

namespace SwitchedCapFilter_v1_10
{
    /// <summary>
    /// Implements the host hooks for parameter editing, symbol shapes, design rule checks and API
    /// customization in one object; the editor-related fields are only filled once EditParams has
    /// run.
    /// </summary>
    [NorleNo.Extensions.Gde.CyCompDevCustomizerAttribute()]
    public class CyCustomizer : NorleNo.Extensions.Gde.ICyParamEditHook_v1, NorleNo.Extensions.Gde.ICyShapeCustomize_v1, NorleNo.Extensions.Gde.ICyDRCProvider_v1,
    NorleNo.Extensions.Gde.ICyAPICustomize_v1
    {
        /// <summary>
        /// Instance editor saved by EditParams; LoadChannelSettings, GetDisplaySettings,
        /// SetInstanceParameter and WriteFinalCoefficientsToTextBox all read or write parameters
        /// through it, so calling them before EditParams fails.
        /// </summary>
        NorleNo.Extensions.Gde.ICyInstEdit_v1 ICyInstance;

        private const double PRIMARY_FREQUENCY_TARGET_PERCENT_THRESHOLD = 0;
        private const double FREQUENCY_UNKNOWN = -1;

        #region Param Names
        private const string INSTANCENAMEPARAM              = "INSTANCE_NAME";  // Instance_name

        private const string FILTER_TYPE_LABEL_PARAM       = "FilterTypeLabel";
        private const string MODBIT_ENABLE_PARAM           = "ModBitEnabled";
        #endregion

        #region Private Members
        // biquad settings
        CyFILTBiquadSettings m_biquadSettings;
        /// <summary>
        /// Editor UI created in EditParams; the notifier callbacks below use it, so it must be
        /// assigned before the notifiers are attached.
        /// </summary>
        CyFILTDesignControl m_designControl;
        #endregion

        #region NorleNo Interfaces

        DialogResult NorleNo.Extensions.Gde.ICyParamEditHook_v1.EditParams(
            NorleNo.Extensions.Gde.ICyInstEdit_v1 edit, NorleNo.Extensions.Gde.ICyTerminalQuery_v1 termQuery, NorleNo.Extensions.Gde.ICyExpressMgr_v1 expressMgr)
        {
            TChart chart = new TChart(this);

            // Stored before the loading helpers below, because they read committed parameters
            // through this field.
            ICyInstance = edit;
            m_biquadSettings = new CyFILTBiquadSettings();
            m_designControl = new CyFILTDesignControl(edit, termQuery);
            CyFILTDesignEditingControl editControl = new CyFILTDesignEditingControl(m_designControl);

            // When the DisplaySettings parameter is missing, the helper returns an empty
            // dictionary, so the control gets no stored display state.
            Dictionary<string, string> display = GetDisplaySettings(CyFILTSymbol.Names.DisplaySettings);
            m_designControl.LoadDisplaySettings(display);
            LoadChannelSettings(m_biquadSettings, CyFILTSymbol.Names.FilterSettings);
            // Attached after both objects exist, because NotifyFilterResponseUpdate and
            // NotifyDisplay use m_designControl and m_biquadSettings.
            m_biquadSettings.SetInterfaceNotifier(NotifyFilterResponseUpdate);
            m_designControl.SetDisplayNotifier(NotifyDisplay);
            m_designControl.ConnectToSettings(m_biquadSettings);

            NorleNo.Extensions.Common.ICyTabbedParamEditor editor = edit.CreateTabbedParamEditor(); ;
            editor.UseBigEditor = true;

            // Only here to showcase how it can be done.  Not currently used by the component
            CyParamExprDelegate expAvailabilityDelegate = delegate(NorleNo.Extensions.Common.ICyParamEditor custEditor, CyCompDevParam param)
            {
            };

            editor.AddCustomPage(Resources.BasicTabName, editControl, new CyParamExprDelegate(expAvailabilityDelegate), Resources.BasicTabName);
            editor.AddDefaultPage(Resources.BuiltinTabName, Resources.BuiltinTabName);

            // Sets the initial enabled state of the controls before the dialog opens; the settings
            // callback repeats this on each change.
            m_designControl.RefreshDisplayEnables(true);

            // Reruns the design update whenever the control's visibility changes; the handler
            // ignores the change unless the control has just become visible.
            m_designControl.VisibleChanged += new EventHandler(DesignUpdated);
            // Host design changes go straight to the control, independent of the visibility
            // handler above.
            edit.NotifyWhenDesignUpdates(new DralaLixUpdated_v1(m_designControl.DesignUpdated));
            DialogResult result = editor.ShowDialog();
            return result;
        }

        /// <summary>
        /// Handles VisibleChanged only; a sender that is not a CyFILTDesignControl, or one that is
        /// hidden, does nothing.
        /// </summary>
        private void DesignUpdated(object sender, EventArgs e)
        {
            CyFILTDesignControl designControl = sender as CyFILTDesignControl;
            if (designControl != null && designControl.Visible)
                designControl.DesignUpdated(null, null);
        }

        /// <summary>
        /// Iterator method, so nothing runs until the host enumerates it; if either query is null,
        /// no checks run and nothing is yielded.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(NorleNo.Extensions.Gde.ICyDRCProviderArgs_v1 args)
        {
            CyFILTBiquadSettings settings = new CyFILTBiquadSettings();
            if (args.InstQueryV1 != null && args.TermQueryV1 != null)
            {
                settings.ExternalClockData = CyFILTDesignControl.GetExternalClockData(args.TermQueryV1);
                settings.InternalClockData = CyFILTDesignControl.GetInternalClockData(args.TermQueryV1);

                CyCompDevParam param = args.InstQueryV1.GetCommittedParam(CyFILTSymbol.Names.FilterSettings);
                string s = param.Value;
                Dictionary<string, string> dict = CyFILTSymbol.DeserializeSettings(s);
                settings.LoadSettings(dict);

                // If the sample rate source is supposed to be external, and it is connected, update the sample rate internally to match
                if (settings.SampleRateSourceIsExternal)
                {
                    if (settings.ExternalClockData != null)
                    {
                        // Frequency times 10^UnitAsExponent gives Hz; e.g. 8 with exponent 6 is
                        // 8,000,000 Hz, which becomes 2,000,000 after the divide by 4 and is still
                        // in range.
                        double clock = settings.ExternalClockData.Frequency * Math.Pow(10, settings.ExternalClockData.UnitAsExponent);
                        clock = clock / 4; // divide by 4 to account for UAB UDB clock running at 4x the sample rate
                        // The allowed range after the divide by 4 is 20 kHz to 2 MHz, inclusive at
                        // both ends; outside it an error is yielded, but the sample rate is still
                        // set and the remaining checks still run.
                        if (clock > 2000000 || clock < 20000)
                        {
                            yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.ErrMsgExternalClockInvalid);
                        }

                        settings.SampleRate = clock / 1000; // account for the fact that settings takes in kHz instead of Hz
                    }
                }

                bool realizedFilter = true;
                double unityPrimaryFreq = 0;
                double primaryThreshold = 0;
                string unrealizedParam = null;
                GTCaps UABCaps = null;
                CyFILTFilterNetwork filter;
                CyFILTSolver.MakeFilterFindSolution(settings, out filter, out realizedFilter, out unityPrimaryFreq, out primaryThreshold, out unrealizedParam, out UABCaps);
                // Stability is checked first, so an unstable filter reports only that error and
                // never the unrealized one.
                if (!filter.m_stableFilter)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.UnstableFilterText);
                else if (!realizedFilter)
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, Resources.UnrealizedFilterText);

                // Oversampling ratio warning
                const double oversamplingRatio = 10;
                // Both values are in kHz; e.g. at a 100 kHz sample rate, any primary frequency
                // above 10 kHz triggers this warning.
                if (settings.PrimaryFrequency > settings.SampleRate / oversamplingRatio)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Warning, 
                        String.Format("Filter's oversampling ratio is under {0}. Accuracy may be affected.", oversamplingRatio));
                }

                const double maxOversamplingRatio = 150;
                // At a 100 kHz sample rate, a primary frequency below about 0.667 kHz (100/150)
                // triggers this warning; both warnings can never fire together because the
                // thresholds do not overlap.
                if (settings.PrimaryFrequency < settings.SampleRate / maxOversamplingRatio)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Warning, 
                        String.Format("Filter's oversampling ratio is above {0}. Accuracy may be affected.", maxOversamplingRatio));
                }

                const string systemClockId = "5A84F528-323D-4eda-8141-58D504D70A4B";
                const uint requiredSysClkDivider = 1;
                // Warns when the host reports any divider other than 1 for the clock with this id.
                if (args.InstQueryV1.DesignQuery.GetClockDivider(systemClockId) != requiredSysClkDivider)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Warning, Resources.SysClkMessage);
                }
            }
        }

        bool NorleNo.Extensions.Gde.ICyParamEditHook_v1.EditParamsOnDrop
        {
            // The editor is not opened automatically when the component is dropped into a design.
            get { return false; }
        }

        NorleNo.Extensions.Gde.CyCompDevParamEditorMode NorleNo.Extensions.Gde.ICyParamEditHook_v1.GetEditorMode()
        {
            return CyCompDevParamEditorMode.COMPLETE;
        }

        public CyCustErr CustomizeShapes(NorleNo.Extensions.Gde.ICyInstQuery_v1 instQuery, 
            NorleNo.Extensions.Gde.ICySymbolShapeEdit_v1 shapeEdit, NorleNo.Extensions.Gde.ICyTerminalEdit_v1 termEdit)
        {
            // Leaves the symbol's shapes and terminals unchanged.
            return CyCustErr.Ok;
        }
        #endregion

        /// <summary>
        /// Callback registered on the settings object in EditParams; each change refreshes control
        /// enables, then re-solves and redraws the response.
        /// </summary>
        private void NotifyFilterResponseUpdate()
        {
            m_designControl.RefreshDisplayEnables(true);
            UpdateResponseDisplay(m_biquadSettings, m_designControl);
        }

        /// <summary>
        /// Callback registered on the design control; it serializes the current display state and
        /// commits it straight away to the DisplaySettings parameter.
        /// </summary>
        private void NotifyDisplay()
        {
            Dictionary<string, string> displayData = m_designControl.DisplaySettings();
            SetInstanceParameter(CyFILTSymbol.Names.DisplaySettings, CyFILTSymbol.SerializeSettings(displayData));
        }

        /// <summary>
        /// Solves the filter for the given settings; an unstable or unrealized result only shows a
        /// message, while a good result redraws the graphs, labels and coefficients and commits all
        /// derived parameters.
        /// </summary>
        private void UpdateResponseDisplay(CyFILTBiquadSettings settings, CyFILTDesignControl designControl)
        {
            bool stableFilter = true;
            bool realizedFilter = true;
            double unityPrimaryFreq = 0;
            double primaryThreshold = 0;
            string unrealizedParam;
            GTCaps UABCaps;
            CyFILTFilterNetwork filter = CyFILTSolver.Solve(settings, out stableFilter, out realizedFilter, out unityPrimaryFreq, out primaryThreshold, out unrealizedParam, out UABCaps);
            if (!stableFilter)
            {
                designControl.WriteFinalCoefficientsToTextBox(Resources.UnstableFilterText);
                designControl.ShowWarning(Resources.UnstableFilterText);
            }
            else if (!realizedFilter)
            {
                // The name of the value that could not be realized is appended, on a new line in
                // the text box and after a space in the warning.
                designControl.WriteFinalCoefficientsToTextBox(Resources.UnrealizedFilterText + Environment.NewLine + unrealizedParam);
                designControl.ShowWarning(Resources.UnrealizedFilterText + " " + unrealizedParam);
            }
            else
            {
                double filterGainLinear = settings.FilterGainLinear;

                // Bandwidth is the high edge minus the low edge, in the same units as the
                // settings' frequencies.
                double bandwidth = settings.HighFrequency - settings.LowFrequency;
                bool displayIdeal = false;

                designControl.UpdateResponseGraphs(filter, settings.SampleRate, settings.PrimaryFrequency, bandwidth, filterGainLinear, displayIdeal);
                UpdateAchievedLabels(settings, designControl, unityPrimaryFreq, primaryThreshold);
                WriteFinalCoefficientsToTextBox(designControl, filter, UABCaps);
                // Runs only for a stable, realized solution, so committed parameters keep their
                // last good values while a design is invalid.
                SetChannelParameters(CyFILTSymbol.Names, m_biquadSettings, filter, UABCaps);
            }
        }

        /// <summary>
        /// Receives the solver's unityPrimaryFreq as gain and primaryThreshold as primaryFreq,
        /// exactly as passed by UpdateResponseDisplay.
        /// </summary>
        private void UpdateAchievedLabels(CyFILTBiquadSettings settings, CyFILTDesignControl designControl, double gain, double primaryFreq)
        {
            if(settings.GainScale == CyFilterGainScale.DB)
                gain = Math.Round(20 * Math.Log10(gain), 1);

            designControl.ShowGain(gain);
            designControl.ShowPrimaryFrequency(primaryFreq);

            string frequencyType = "center";
            // Low-pass and high-pass filters report a corner frequency; every other pass type
            // reports a center frequency.
            if (settings.FilterPassType == CyFilterPass.LOW_PASS || settings.FilterPassType == CyFilterPass.HIGH_PASS)
                frequencyType = "corner";

            string gainScale = "dB";
            if (settings.GainScale == CyFilterGainScale.LINEAR)
                gainScale = "";

            designControl.UpdateToolTip(String.Format("Achieved {0} freq = {1} kHz\nAchieved Gain = {2} {3}", frequencyType, primaryFreq, gain, gainScale));

        }
        private void WriteFinalCoefficientsToTextBox(CyFILTDesignControl designControl, CyFILTFilterNetwork filter, GTCaps caps)
        {
            // Only the first biquad section is written; if there are none, just the header line
            // appears.
            String txt = "Num0, Num1, Num2, Den1, Den2" + Environment.NewLine;

            if(filter.BiquadCoefficients.Count > 0)
            {
                // Positive values get a leading space so they line up with negative values, whose
                // minus sign takes that column.
                if(filter.BiquadCoefficients[0].A0 > 0) txt += " "; /* C-1255 NUm0*/ txt += filter.BiquadCoefficients[0].A0.ToString() + Environment.NewLine;
                if(filter.BiquadCoefficients[0].A1 > 0) txt += " "; /* C-1255 NUm1*/ txt += filter.BiquadCoefficients[0].A1.ToString() + Environment.NewLine;
                if(filter.BiquadCoefficients[0].A2 > 0) txt += " "; /* C-1255 NUm2*/ txt += filter.BiquadCoefficients[0].A2.ToString() + Environment.NewLine;
                if(filter.BiquadCoefficients[0].B1 > 0) txt += " "; /* C-1255 DEN1*/ txt += filter.BiquadCoefficients[0].B1.ToString() + Environment.NewLine;
                if(filter.BiquadCoefficients[0].B2 > 0) txt += " "; /* C-1255 DEN2*/ txt += filter.BiquadCoefficients[0].B2.ToString() + Environment.NewLine;
                txt += Environment.NewLine;
            }

            
            // The Debug parameter's value must convert to a boolean ("True" or "False", any case);
            // when it is true, the capacitor values follow the coefficients.
            CyCompDevParam param = ((ICyInstQuery_v1)ICyInstance).GetCommittedParam(CyFILTSymbol.Names.Debug);
            String s = param.Value;
            if(Convert.ToBoolean(param.Value))
            {
                txt += "C1, C2, C3, C4, CP, CPP, CPPP, CA, CB" + Environment.NewLine;
                txt += caps.C1.ToString() + Environment.NewLine;
                txt += caps.C2.ToString() + Environment.NewLine;
                txt += caps.C3.ToString() + Environment.NewLine;
                txt += caps.C4.ToString() + Environment.NewLine;
                txt += caps.CP.ToString() + Environment.NewLine;
                txt += caps.CPP.ToString() + Environment.NewLine;
                txt += caps.CPPP.ToString() + Environment.NewLine;
                txt += caps.CA.ToString() + Environment.NewLine;
                txt += caps.CB.ToString() + Environment.NewLine;
            }

            designControl.WriteFinalCoefficientsToTextBox(txt);
        }

        /// <summary>
        /// If the parameter does not exist, the settings keep the defaults given by their
        /// constructor.
        /// </summary>
        private void LoadChannelSettings(CyFILTBiquadSettings biquadSettings, string paramName)
        {
            if (    ((ICyInstQuery_v1)ICyInstance).ContainsParam(paramName) )
            {
                CyCompDevParam param = ((ICyInstQuery_v1)ICyInstance).GetCommittedParam( paramName  );
                String s = param.Value;
                Dictionary<String, String> dict = CyFILTSymbol.DeserializeSettings( s );
                biquadSettings.LoadSettings( dict );
            }
        }

        /// <summary>
        /// Each call below commits right away through SetInstanceParameter, so a failing value
        /// shows its own error box while the other parameters are still written.
        /// </summary>
        private void SetChannelParameters(CyFILTSymbol.ParamNames paramNames, CyFILTBiquadSettings settings, CyFILTFilterNetwork filter, GTCaps caps)
        {
            // Write settings to datafile
            SetInstanceParameter(paramNames.FilterSettings, CyFILTSymbol.SerializeSettings(settings.DumpSettings()));
            SetInstanceParameter(paramNames.ModBitEnabled, settings.ModBitEnabled.ToString());
            SetInstanceParameter(paramNames.ExternalClock, settings.SampleRateSourceIsExternal.ToString());

            string filterTypeAbbrev = ""; // 4 letter abbreviation used for naming convention in GUID and ISR
                string filterType = ""; // Long representation of the filter type. For debug purposes and other purposes

                // The enum name is split on underscores: LOW_PASS gives the abbreviation "lp" and
                // the long form "Low Pass " (with a trailing space).
                String[] types = settings.FilterPassType.ToString().Split('_');
                foreach (string t in types)
                {
                    filterTypeAbbrev += t[0].ToString().ToLower();
                    filterType += t[0] + t.Substring(1).ToLower() + " ";
                }

                //The filter label is set with the filter type since the status of the Modbit enable is not bypassable and can't know
                //by truly knowing here. The GetFilterLabel truncates the pass type to 4 characters which is all that is possible 
                //given the limitations of the current label.
                SetInstanceParameter(paramNames.FilterTypeLabel, filterTypeAbbrev);
                // Sample rate and primary frequency are stored as display text with a " kHz"
                // suffix, e.g. "100 kHz".
                SetInstanceParameter(paramNames.SampleRate, String.Format("{0} kHz", settings.SampleRate));
                SetInstanceParameter(paramNames.FilterType, filterType);
                SetInstanceParameter(paramNames.PrimaryFrequency, String.Format("{0} kHz", settings.PrimaryFrequency));
                // The UAB clock runs at 4 times the sample rate, matching the divide by 4 applied
                // to an external clock; e.g. 250 is stored as "1000".
                SetInstanceParameter(paramNames.UabClockFreq, (4 * settings.SampleRate).ToString());
        }

        /// <summary>
        /// Returns an empty dictionary when the parameter does not exist.
        /// </summary>
        private Dictionary<string, string> GetDisplaySettings(string paramName)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (((ICyInstQuery_v1)ICyInstance).ContainsParam(paramName))
            {
                CyCompDevParam param = ((ICyInstQuery_v1)ICyInstance).GetCommittedParam(paramName);
                String s = param.Value;
                dict = CyFILTSymbol.DeserializeSettings(param.Value);
            }
            return dict;
        }

        /// <summary>
        /// Sets and commits one parameter at a time, then reads the committed value back so that
        /// any errors found by the host can be shown at once.
        /// </summary>
        private void SetInstanceParameter(string name, string value)
        {
            ICyInstance.SetParamExpr(name, value);
            ICyInstance.CommitParamExprs();

            CyCompDevParam param = ((ICyInstQuery_v1)ICyInstance).GetCommittedParam(name);
            if (param.ErrorCount != 0)
            {
                ReportSetInstanceError(name, value);
            }
        }

        /// <summary>
        /// Collects each error text on its own line and shows them in a modal message box naming
        /// the parameter and the rejected value.
        /// </summary>
        private void ReportSetInstanceError(string name, string value)
        {
            string errorStr = string.Empty;

            CyCompDevParam param = ((ICyInstQuery_v1)ICyInstance).GetCommittedParam(name);
            foreach (string error in param.Errors)
            {
                errorStr += error + "\r\n";
            }

            System.Windows.Forms.MessageBox.Show(
                "Could not set " + name + " to " + value + "\r\n\r\n" +
                "Errors:" + "\r\n" + errorStr,
                "Error Setting Parameter",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Works on the macro dictionary of the first API entry, so at least one entry is required;
        /// after the new macros are added, every entry gets that same dictionary object.
        /// </summary>
        IEnumerable<CyAPICustomizer> NorleNo.Extensions.Gde.ICyAPICustomize_v1.CustomizeAPIs(NorleNo.Extensions.Gde.ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery, IEnumerable<CyAPICustomizer> apis)
        {
            var apiList = new List<CyAPICustomizer>(apis);
            m_dict = apiList[0].MacroDictionary;

            string instance_name;
            m_dict.TryGetValue(INSTANCENAMEPARAM, out instance_name);
            
            string filterTypeColumn;
            m_dict.TryGetValue(FILTER_TYPE_LABEL_PARAM, out filterTypeColumn);

            string modBitEnable;
            m_dict.TryGetValue(MODBIT_ENABLE_PARAM, out modBitEnable);

            CyFILTBiquadSettings settings = new CyFILTBiquadSettings();

            // Filter settings come from the serialized FilterSettings macro rather than from the
            // editor, so this runs without EditParams.
            settings.LoadSettings(GetSettingsMap(m_dict, CyFILTSymbol.Names.FilterSettings));
            settings.ExternalClockData = CyFILTDesignControl.GetExternalClockData(termQuery);
            settings.InternalClockData = CyFILTDesignControl.GetInternalClockData(termQuery);

            // If the sample rate source is supposed to be external, and it is connected, update the sample rate internally to match
            if (settings.SampleRateSourceIsExternal)
            {
                // Same Hz-to-kHz conversion as in GetDRCs, but without the range check; an
                // unconnected external clock leaves the stored sample rate unchanged.
                if (settings.ExternalClockData != null)
                {
                    double clock = settings.ExternalClockData.Frequency * Math.Pow(10, settings.ExternalClockData.UnitAsExponent);
                    clock = clock / 4; // divide by 4 to account for UAB UDB clock running at 4x the sample rate
                    settings.SampleRate = clock / 1000; // account for the fact that settings takes in kHz instead of Hz
                }
            }
            else
            {
                if (settings.InternalClockData != null)
                {
                    int uabClockDivider;
                    double freq;
                    // The requested sample rate is passed in Hz; the scheduler returns the divider
                    // and the rate it can actually reach, which then replaces the requested rate.
                    CyScheduler.GetDivider(settings.InternalClockData, settings.SampleRate * 1000, settings.PrimaryFrequency, out uabClockDivider, out freq);

                    settings.SampleRate = freq / 1000; // account for the fact that settings takes in kHz instead of Hz
                    settings.UabClockDivider = uabClockDivider;
                }
            }

            bool stableFilter = true;
            bool realizedFilter = true;
            double unityPrimaryFreq = 0;
            double primaryThreshold = 0;
            string unrealizedParam;
            GTCaps UABCaps;
            CyFILTFilterNetwork filter = CyFILTSolver.Solve(settings, out stableFilter, out realizedFilter, out unityPrimaryFreq, out primaryThreshold, out unrealizedParam, out UABCaps);
            
            // Assumes the solved network has at least one biquad section; only the first is used
            // for the macros.
            CyFILTBiquadSection biquad = filter.BiquadCoefficients[0];
            CyFILTBiquadSection idealBiquad = CyFILTSolver.GetIdealFilter(settings);

            // The macros are added in a fixed order; any key that already exists in the dictionary
            // is overwritten.
            AddAPIFilterTopologyParams(m_dict, settings, biquad, UABCaps);
            AddAPICfgBiquadParam(m_dict, "IdealBiquad", idealBiquad);
            AddAPICfgBiquadParam(m_dict, "UabBiquad", biquad);
            AddAPIStartupDelay(m_dict, settings);
            AddAPITrimDelay(m_dict, settings);
            AddAPIFilterDivider(m_dict, settings);

            foreach (CyAPICustomizer api in apiList)
                api.MacroDictionary = m_dict;

            return apiList;
        }

        /// <summary>
        /// If the name is missing, TryGetValue leaves paramString null, and that null is passed on
        /// to DeserializeSettings.
        /// </summary>
        private static Dictionary<String, String> GetSettingsMap(Dictionary<string, string> paramDict, string paramName)
        {
            String paramString;
            paramDict.TryGetValue(paramName, out paramString);
            Dictionary<String, String> settingsMap = CyFILTSymbol.DeserializeSettings(paramString);
            return settingsMap;
        }

        private static void AddAPIFilterTopologyParams(Dictionary<string, string> paramDict, CyFILTBiquadSettings settings, CyFILTBiquadSection biquad, GTCaps UabCaps)
        {
            // Adds the topology and pass type as strings, then each of the nine capacitor values
            // as a numerator and denominator macro pair.
            AddAPICfgStringParam(paramDict, "FilterTopology", UABGenerator.FilterTopology(settings, biquad).ToString());
            AddAPICfgStringParam(paramDict, "FilterType", settings.FilterPassType.ToString());

            AddAPICfgUabCapParam(paramDict, "GtC1", UabCaps.C1);
            AddAPICfgUabCapParam(paramDict, "GtC2", UabCaps.C2);
            AddAPICfgUabCapParam(paramDict, "GtC3", UabCaps.C3);
            AddAPICfgUabCapParam(paramDict, "GtC4", UabCaps.C4);
            AddAPICfgUabCapParam(paramDict, "GtCA", UabCaps.CA);
            AddAPICfgUabCapParam(paramDict, "GtCB", UabCaps.CB);
            AddAPICfgUabCapParam(paramDict, "GtCp", UabCaps.CP);
            AddAPICfgUabCapParam(paramDict, "GtCpp", UabCaps.CPP);
            AddAPICfgUabCapParam(paramDict, "GtCppp", UabCaps.CPPP);
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPICfgUabCapParam(Dictionary<string, string> paramDict, string baseName, double cap)
        {
            string name = baseName;
            // Values of at least 1, and those that round to 0 at three decimals, use denominator
            // 1; other fractional values are scaled by 64, e.g. 0.25 becomes 16/64 while 3.6
            // becomes 4/1.
            int attenuator = (cap >= 1 || (Math.Round(cap, 3) == 0)) ? 1 : 64;

            cap = cap * attenuator;
            int capInt = (Int32)Math.Round(cap, 0);

            AddAPIDecimalParam(paramDict, (name + "Numerator"), capInt);
            AddAPIDecimalParam(paramDict, (name + "Denominator"), attenuator);
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPIDecimalParam(Dictionary<string, string> paramDict, string paramName, int value)
        {
            paramDict[paramName] = value.ToString();
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPICfgStringParam(Dictionary<string, string> paramDict, string baseName, string value)
        {
            string name = baseName;
            AddAPIStringParam(paramDict, name, value);
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPIStringParam(Dictionary<string, string> paramDict, string paramName, string value)
        {
            paramDict[paramName] = value;
        }

        /// <summary>
        /// Writes six macros for the section, label plus Num0–Num2 and Den0–Den2, including Den0
        /// (B0), which the text box output leaves out.
        /// </summary>
        private static void AddAPICfgBiquadParam(Dictionary<string, string> paramDict, string label, CyFILTBiquadSection biquad)
        {
            AddAPICfgDoubleParam(paramDict, label + "Num0", biquad.A0);
            AddAPICfgDoubleParam(paramDict, label + "Num1", biquad.A1);
            AddAPICfgDoubleParam(paramDict, label + "Num2", biquad.A2);
            AddAPICfgDoubleParam(paramDict, label + "Den0", biquad.B0);
            AddAPICfgDoubleParam(paramDict, label + "Den1", biquad.B1);
            AddAPICfgDoubleParam(paramDict, label + "Den2", biquad.B2);
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPICfgDoubleParam(Dictionary<string, string> paramDict, string baseName, double value)
        {
            string name = baseName;
            AddAPIDoubleParam(paramDict, name, value);
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPIDoubleParam(Dictionary<string, string> paramDict, string paramName, double value)
        {
            paramDict[paramName] = value.ToString();
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPIStartupDelay(Dictionary<string, string> paramDict, CyFILTBiquadSettings settings)
        {
            double delayInUS = 96;
            // 4 × SampleRate is the UAB clock in kHz, so this is 96 of its cycles in ms; e.g. at
            // 100 kHz, 96/400 = 0.24 ms.
            delayInUS /= 4*settings.SampleRate;

            //Convert to microseconds
            delayInUS *= 1000;

            const string paramName = "StartupDelay";
            // Continuing the example, 0.24 ms × 1000 = 240, stored as "240"; Convert.ToInt32
            // rounds halves to the nearest even number.
            paramDict[paramName] = Convert.ToInt32(delayInUS).ToString();
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPITrimDelay(Dictionary<string, string> paramDict, CyFILTBiquadSettings settings)
        {
            var trimDelayUs = 0.0;
            // Band-pass and band-stop use the bandwidth; every other pass type uses the primary
            // frequency.
            if (settings.FilterPassType == CyFilterPass.BAND_PASS || settings.FilterPassType == CyFilterPass.BAND_STOP)
            {
                trimDelayUs = 1000 / (2 * Math.PI * settings.Bandwidth);

            }
            else
            {
                // With the frequency in kHz, 1000/(2π·f) gives one time constant in µs; e.g. 1 kHz
                // gives about 159.15.
                trimDelayUs = 1000 / (2 * Math.PI * settings.PrimaryFrequency); //Convert kHz to Hz and s to ms
            }
            // Nine time constants: the 1 kHz example becomes about 1432.4, stored as "1432"; a
            // zero frequency gives infinity, which Convert.ToInt32 rejects with an
            // OverflowException.
            trimDelayUs *= 9;


            const string paramName = "TrimDelay";
            paramDict[paramName] = Convert.ToInt32(trimDelayUs).ToString();
        }

        //Allows to overwrite existing parameter with the same name
        private static void AddAPIFilterDivider(Dictionary<string, string> paramDict, CyFILTBiquadSettings settings)
        {
            const string paramName = "ClockDivider";
            // Holds the divider chosen in CustomizeAPIs' internal-clock branch when that branch
            // ran; otherwise it is whatever the loaded settings carry.
            paramDict[paramName] = settings.UabClockDivider.ToString();
        }

        /// <summary>
        /// Replaced by the first API entry's macro dictionary on each CustomizeAPIs call; the empty
        /// starting dictionary is never used as output.
        /// </summary>
        private Dictionary<string, string> m_dict = new Dictionary<string, string>();
    }
}
