/*
 * Backs a component's design-tool integration: it generates API macros, runs a tabbed parameter
 * editor, and reports design-rule errors. CustomizeAPIs, EditParams and GetDRCs each build a fresh
 * GarlaBexParameters and fill its property sheets from the instance's committed parameters. API
 * generation hands the first customizer's macro dictionary and those parameters to CyApiGenerator,
 * then gives the resulting dictionary to every customizer. The editor creates the six custom tabs
 * and loads them from the properties. It then refreshes one tab whenever a parameter changes.
 * CyParamEditTemplate is the shared base for those tabs and adds docking, Enter-as-Tab handling
 * and General-tab validation errors.
 */
using System;
using NorleNo.Extensions;
using System.Collections;
using System.Timers;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
namespace LIN_v1_30
{
    [CyCompDevCustomizer()]
    public class CyCustomizer: ICyAPICustomize_v1, ICyParamEditHook_v1, ICyDRCProvider_v1
    {
        #region IAPICustomizer Members: APIs Generation

        /// <summary>
        /// Keys given to AddCustomPage for each page; when a parameter changes,
        /// UpdateTabFromProperties matches the parameter's TabName against each tab's TabName to
        /// pick the tab to refresh.
        /// </summary>
        public const string PAGE_PARAM_GENERAL = "General";
        public const string PAGE_PARAM_BAUDRATE = "Baud Rate";
        public const string PAGE_PARAM_FRAMES = "Frames";
        public const string PAGE_PARAM_SIGNALS = "Signals";
        public const string PAGE_PARAM_TRANSPORTLAYER = "Transport Layer";
        public const string PAGE_PARAM_CONFIGSERVICES = "Config. Services";
        const string PAGE_PARAM_BUILTIN = "Built-in";
        /// <summary>
        /// Being an iterator, none of this body runs until the caller enumerates the result.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query, 
			                                              ICyTerminalQuery_v1 termQuery, 
			                                              IEnumerable<CyAPICustomizer> apis)
        {
            List<CyAPICustomizer> customizers =
                new List<CyAPICustomizer>(apis);

            Dictionary<string, string> paramDict =
            new Dictionary<string, string>();

            // With no customizers the dictionary stays empty, generation still runs, and the loop
            // yields nothing.
            if (customizers.Count > 0)
            {
                paramDict = customizers[0].MacroDictionary;
            }

            GarlaBexParameters parameters = new GarlaBexParameters();
            // A null parameter means every parameter is read, not just one that changed.
            parameters.GetParams(query, null);
            
            string instance_name = query.GetCommittedParam("INSTANCE_NAME").Value;

            CyApiGenerator apiGen = new CyApiGenerator(paramDict, parameters, instance_name);
            apiGen.Generate();

            for (int i = 0; i < customizers.Count; i++)
            {
                // Every customizer receives the same dictionary instance produced by the
                // generator.
                customizers[i].MacroDictionary = apiGen.m_paramDict;
                yield return customizers[i];
            }
        }

        #endregion

        #region IParamEditorHook Members: Params Editor

        DialogResult ICyParamEditHook_v1.EditParams(ICyInstEdit_v1 edit, 
			                                        ICyTerminalQuery_v1 termQuery, 
			                                        ICyExpressMgr_v1 mgr)
        {
            // Static flag shared by every tab; set before the tabs load so they dock to fill their
            // page.
            CyParamEditTemplate.RUN_MODE = true;
            GarlaBexParameters parameters = new GarlaBexParameters(edit, termQuery);

            CyGeneralTab generalTab = new CyGeneralTab(parameters);
            CyBaudRateTab baudRateTab = new CyBaudRateTab(parameters);
            CyFramesTab framesTab = new CyFramesTab(parameters);
            CySignalsTab signalsTab = new CySignalsTab(parameters);
            CyTransportLayerTab transportLayerTab = new CyTransportLayerTab(parameters);
            CyConfigServicesTab configServicesTab = new CyConfigServicesTab(parameters);

            // AssignTabs copies the tab fields held by parameters into its list, and
            // UpdateTabsFromProperties walks that list, so the order of these two calls matters.
            parameters.AssignTabs();
            parameters.UpdateTabsFromProperties();

            // On each parameter change, re-reads only that parameter into the properties and
            // refreshes only the tab whose TabName equals the parameter's TabName.
            CyParamExprDelegate paramReadFn = (custEditor, param) =>
                {
                    parameters.GetParams(edit, param);
                    parameters.UpdateTabFromProperties(param.TabName);
                };

            ICyTabbedParamEditor custTabbedEditor = edit.CreateTabbedParamEditor();

            custTabbedEditor.UseBigEditor = true;
            custTabbedEditor.AddCustomPage(Properties.Resources.PageTitleGeneral, generalTab, paramReadFn, PAGE_PARAM_GENERAL);
            custTabbedEditor.AddCustomPage(Properties.Resources.PageTitleBaudRate, baudRateTab, paramReadFn, PAGE_PARAM_BAUDRATE);
            custTabbedEditor.AddCustomPage(Properties.Resources.PageTitleFrames, framesTab, paramReadFn, PAGE_PARAM_FRAMES);
            custTabbedEditor.AddCustomPage(Properties.Resources.PageTitleSignals, signalsTab, paramReadFn, PAGE_PARAM_SIGNALS);
            custTabbedEditor.AddCustomPage(Properties.Resources.PageTitleTransportLayer, transportLayerTab, paramReadFn, PAGE_PARAM_TRANSPORTLAYER);
            custTabbedEditor.AddCustomPage(Properties.Resources.PageTitleConfigServices, configServicesTab, paramReadFn, PAGE_PARAM_CONFIGSERVICES);
            custTabbedEditor.AddDefaultPage(Properties.Resources.PageTitleBuiltin, PAGE_PARAM_BUILTIN);
            // Registers the baud-rate tab's clock method as the callback for design updates.
            edit.NotifyWhenDesignUpdates(baudRateTab.GetClockFrequency);
            DialogResult user = custTabbedEditor.ShowDialog();
            return user;
        }

        bool ICyParamEditHook_v1.EditParamsOnDrop
        {
            get { return false; }
        }

        CyCompDevParamEditorMode ICyParamEditHook_v1.GetEditorMode()
        {
            return CyCompDevParamEditorMode.COMPLETE;
        }
	
        #endregion
        #region ICyDRCProvider_v1 Members

        /// <summary>
        /// Runs only when automatic response-error reporting is on. With no signals at all, one
        /// error naming "Response_Error" is yielded. Then every signal with the RESPONSE_ERROR
        /// attribute and frame ID -1 yields its own error. Example: signals A (user) and B
        /// (RESPONSE_ERROR, frame -1) give one error naming B.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            GarlaBexParameters parameters = new GarlaBexParameters();

            parameters.GetParams(args.InstQueryV1, null);

            if (true == parameters.m_linProperties.m_propertiesGeneral.AutoRespError)
            {
                CySignalInfo[] signals = parameters.m_linProperties.m_propertiesSignals.Signals;

                //check if RESPONSE_ERROR signal has been created
                if (0 == signals.Length)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format(Properties.Resources.WRG_MSG_RESPONSE_ERROR_UNPLACED, "Response_Error"));
                }

                for(int i = 0; i < signals.Length; i++)
                {
                    //check if RESPONSE_ERROR signal is not been placed into any frame
                    if (CySignalAttribute.RESPONSE_ERROR == signals[i].m_attribute && -1 == signals[i].m_frameID)
                    {
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format(Properties.Resources.WRG_MSG_RESPONSE_ERROR_UNPLACED, signals[i].m_signalName));
                    }
                }
            }

            yield break;
        }

        #endregion

        #region Errors

        /// <summary>
        /// Collects the error strings of committed parameters that are visible and belong to
        /// tabName, one CyCustErr per string. The type test is false only for a null edit, which
        /// returns an empty list.
        /// </summary>
        public static List<CyCustErr> GetErrors(ICyInstEdit_v1 edit, string tabName)
        {
            List<CyCustErr> errs = new List<CyCustErr>();

            if (edit is ICyInstEdit_v1)
            {
                foreach (string paramName in ((ICyInstQuery_v1)edit).GetParamNames())
                {
                    CyCompDevParam param = ((ICyInstQuery_v1)edit).GetCommittedParam(paramName);

                    if (param.IsVisible && param.TabName == tabName)
                    {
                        if (param.ErrorCount > 0)
                        {
                            foreach (string err in param.Errors)
                            {
                                errs.Add(new CyCustErr(err));
                            }
                        }
                    }
                }
            }

            return errs;
        }

        #endregion
    }

    #region CyParamEditTemplate

    /// <summary>
    /// Base class for the editor's tab controls; tabs override TabName and the two property-update
    /// methods and share m_parameters with the customizer.
    /// </summary>
    public class CyParamEditTemplate : UserControl, ICyParamEditingControl
    {
        public static bool RUN_MODE = false;

        public GarlaBexParameters m_parameters;
        public GarlaBexProperties m_linProperties;

        /// <summary>
        /// Subclasses override this; GetErrors and UpdateTabFromProperties select tabs by comparing
        /// this string.
        /// </summary>
        public virtual string TabName
        {
            get
            {
                return "Empty";
            }
        }


        #region UI

        public CyParamEditTemplate()
        {
            Load += new EventHandler(CyParamEditTemplate_Load);
        }

        private void CyParamEditTemplate_Load(object sender, EventArgs e)
        {
            if (RUN_MODE)
            {
                Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Enter is turned into a Tab keystroke and reported as handled, so it moves focus instead
        /// of reaching base key processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                SendKeys.Send("{TAB}");
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        #endregion

        #region Properties access

        public virtual void UpdateFromProperties() { }
        public virtual void UpdateProperties() { }

        #endregion

        #region ICyParamEditingControl Members

        public Control DisplayControl
        {
            get { return this; }
        }

        /// <summary>
        /// Returns errors only when the tab is bound to a live instance (m_inst set) and is named
        /// "General"; every other tab gets an empty list from here.
        /// </summary>
        public IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errors = new List<CyCustErr>();
            List<string> validationErrors;

            if ((null != m_parameters) && (null != m_parameters.m_inst))
            {
                //validation errors
                if (true == TabName.Equals("General") &&
                    false == this.m_parameters.m_generalTab.CheckUserEnteredSettings(out validationErrors, false))
                {
                    for (int i = 0; i < validationErrors.Count; i++)
                    {
                        errors.Add(new CyCustErr(validationErrors[i]));
                    }
                }
            }

            return errors;
        }

        #endregion
    }

    #endregion
}
