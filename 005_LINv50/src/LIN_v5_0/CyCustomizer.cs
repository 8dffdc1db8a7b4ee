/*
 * Connects the LIN component to the design tool through the four interfaces it implements: it
 * fills the macro dictionaries of the generated API files, supplies property bundles, opens the
 * tabbed parameter editor and reports design-rule errors. Each entry point builds a new
 * GarlaBexParameters object from the query it is given. The class holds no fields besides
 * constants, so nothing carries over between calls. The editor path connects six custom tabs and
 * one default page to a shared delegate. That delegate rereads the parameters and refreshes the
 * tab that changed. GetErrors lets a tab collect the committed-parameter errors for its own page.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using LIN_v5_0.Properties;

namespace LIN_v5_0
{
    /// <summary>
    /// The class which customizes the PSoCCreator GDE API.
    /// </summary>
	[CyCompDevCustomizer()]
	public class CyCustomizer : ICyAPICustomize_v1, ICyPropertyBundleProvider_v1, ICyParamEditHook_v1, ICyDRCProvider_v1
    {
        #region Defines

        /// <summary>
        /// Keys under which GetPropertyBundle stores the generated C text, the header text, the
        /// interface number and the multi-instance flag.
        /// </summary>
        private const string BDNAME_C_FILE = "LIN_DWC_C";
        private const string BDNAME_H_FILE = "LIN_DWC_H";
        private const string BDNAME_IFC_NUM = "ifcNumber";
        private const string BDNAME_MULT_INST_SUPPORT = "multipleInstSupport";
        private const string BUNDLE_ID_GENERAL = "LIN";
        /// <summary>
        /// Offered as a bundle ID only when the interface number is 1; see GetProvidedBundleIDs.
        /// </summary>
        private const string BUNDLE_ID_IFC1 = "LIN_IFC1";
        private const string SECOND_INST_NAME = "`$secondInstName`";

        // Page definitions
        public const string PAGE_PARAM_GENERAL = "General";
        /// <summary>
        /// These names are passed as the last argument of AddCustomPage and compared with parameter
        /// TabName values by updateParams and GetErrors.
        /// </summary>
        public const string PAGE_PARAM_BAUDRATE = "Baud Rate";
        public const string PAGE_PARAM_FRAMES = "Frames";
        public const string PAGE_PARAM_SIGNALS = "Signals";
        public const string PAGE_PARAM_TRANSPORTLAYER = "Transport Layer";
        public const string PAGE_PARAM_CONFIGSERVICES = "Config. Services";
        private const string PAGE_PARAM_BUILTIN = "Built-in";

        #endregion

        #region APIs Handling

        /// <summary>
        /// Because this is an iterator, nothing runs until the caller enumerates the result. The
        /// parameters are read and CyApiGenerator runs once, then every API is given the
        /// generator's m_paramDict, so all generated files see the same macro values.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery, IEnumerable<CyAPICustomizer> apis)
        {
            // Copied into a list so the count and first element can be checked before the loop.
            List<CyAPICustomizer> unvistedApis = new List<CyAPICustomizer>(apis);

            // Build a macro dictionary for the CyApiGenerator to generate with for C files
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // With no APIs the dictionary stays empty and generation still runs, but the loop
            // yields nothing.
            if (unvistedApis.Count > 0)
            {
                dict = unvistedApis[0].MacroDictionary; // grab the dict from the first one, and it gets reused for all after
            }

		// Generate the APIs
		GarlaBexParameters linParams = new GarlaBexParameters(query);
                
            // Get the parameter values for this component instance
            linParams.GetParams(query, null);
            // The committed instance name is handed to the generator along with the parameters.
            string inst_name = query.GetCommittedParam("INSTANCE_NAME").Value;
            CyApiGenerator apiGen = new CyApiGenerator(dict, linParams, inst_name);

            // Run functions to fill in all the macros
            apiGen.Generate();

            // Loop through all the APIs we need to generate
            foreach (CyAPICustomizer api in unvistedApis)
            {
                // Update the macro dictionary that comes from the .c file
                api.MacroDictionary = apiGen.m_paramDict;

                // Yield the API which is now completed
                yield return api;
            }
        }

        #endregion APIs Handling

        #region Bundle Handling
        /// <summary>
        /// Yields LIN_IFC1 before LIN when the interface number is 1; for any other value only LIN
        /// is yielded.
        /// </summary>
        public IEnumerable<string> GetProvidedBundleIDs(ICyProvidedBundleIDsArgs_v1 args)
        {
            GarlaBexParameters linParams = new GarlaBexParameters((ICyInstEdit_v1)args.InstQuery_v1, args.TermQuery_v1);

            if (linParams.m_linProperties.m_propertiesGeneral.InterfaceNumber == 1)
            {
			    yield return BUNDLE_ID_IFC1;
            }     

		    yield return BUNDLE_ID_GENERAL;
        }

        /// <summary>
        /// The bundle content does not depend on the requested ID. Generated C and header text are
        /// added only for interface number 1, while the interface number and multi-instance flag
        /// are always added.
        /// </summary>
        public CyPropertyBundleData GetPropertyBundle(ICyProvidedBundleArgs_v1 args)
        {
            CyPropertyBundleData bundle = new CyPropertyBundleData(args.BundleID);

            GarlaBexParameters linParams = new GarlaBexParameters((ICyInstEdit_v1)args.InstQuery_v1, args.TermQuery_v1);

            CyDWCApiGenerator apiGen = new CyDWCApiGenerator(linParams, args.InstQuery_v1.InstanceName);

            if (linParams.m_linProperties.m_propertiesGeneral.InterfaceNumber == 1)
            {
                bundle.Add(BDNAME_C_FILE, apiGen.GenerateC());
                bundle.Add(BDNAME_H_FILE, apiGen.GenerateH());
            }

            bundle.Add(BDNAME_IFC_NUM, linParams.m_linProperties.m_propertiesGeneral.InterfaceNumber);
            bundle.Add(BDNAME_MULT_INST_SUPPORT, linParams.m_linProperties.m_propertiesGeneral.MultipleInstSupport);

            return bundle;
        }
        #endregion Bundle Handling

        #region ICyParamEditHook_v1 Members

        /// <summary>
        /// Order matters here: RUN_MODE is set before any tab is built. All six tabs are also
        /// constructed before AssignTabs and UpdateTabsFromProperties run on the shared parameters.
        /// </summary>
        DialogResult ICyParamEditHook_v1.EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            CyParamEditTemplate.RUN_MODE = true;

            GarlaBexParameters linParams = new GarlaBexParameters(edit, termQuery);

            // Get the data objects for the tabs
            CyGeneralTab generalTab = new CyGeneralTab(linParams);
            CyBaudRateTab baudrateTab = new CyBaudRateTab(linParams);
            CyFramesTab framesTab = new CyFramesTab(linParams);
            CySignalsTab signalsTab = new CySignalsTab(linParams);
            CyTransportLayerTab tlTab = new CyTransportLayerTab(linParams);
            CyConfigServicesTab conserTab = new CyConfigServicesTab(linParams);

		linParams.AssignTabs();
            linParams.UpdateTabsFromProperties();

            // Runs on each parameter change from any custom page. It rereads all parameters,
            // passing the changed one, and refreshes only the tab whose name equals param.TabName.
            CyParamExprDelegate updateParams = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // Update properties from the control changes that may have changed
                linParams.GetParams(edit, param);

                // ... and update the Customizer tabs
                linParams.UpdateTabFromProperties(param.TabName);
            };

            // Create the default tabbed editor
            ICyTabbedParamEditor editor = edit.CreateTabbedParamEditor();
            editor.UseBigEditor = true;
            // The last argument of each call names the page, and updateParams uses these names to
            // send a parameter change to the right tab.
            editor.AddCustomPage(Resources.PageTitleGeneral, generalTab, updateParams, PAGE_PARAM_GENERAL);
            editor.AddCustomPage(Resources.PageTitleBaudRate, baudrateTab, updateParams, PAGE_PARAM_BAUDRATE);
            editor.AddCustomPage(Resources.PageTitleFrames, framesTab, updateParams, PAGE_PARAM_FRAMES);
            editor.AddCustomPage(Resources.PageTitleSignals, signalsTab, updateParams, PAGE_PARAM_SIGNALS);
            editor.AddCustomPage(Resources.PageTitleTransportLayer, tlTab, updateParams, PAGE_PARAM_TRANSPORTLAYER);
            editor.AddCustomPage(Resources.PageTitleConfigServices, conserTab, updateParams, PAGE_PARAM_CONFIGSERVICES);
            editor.AddDefaultPage(Resources.PageTitleBuiltin, PAGE_PARAM_BUILTIN);

            // Registers the baud rate tab's GetClockFrequency so the tool calls it whenever the
            // design updates.
            edit.NotifyWhenDesignUpdates(baudrateTab.GetClockFrequency);

            DialogResult result = editor.ShowDialog();
            return (result);
        }

        /// <summary>
        /// The editor is not opened automatically when the component is dropped into a design.
        /// </summary>
        bool ICyParamEditHook_v1.EditParamsOnDrop { get { return false; } }
        CyCompDevParamEditorMode ICyParamEditHook_v1.GetEditorMode() { return CyCompDevParamEditorMode.COMPLETE; }
        #endregion ICyParamEditHook_v1 Members

        #region ICyDRCProvider_v1 Members

        /// <summary>
        /// An iterator that yields one error per failed rule and nothing when every check passes.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            GarlaBexParameters linParams = new GarlaBexParameters(args.InstQueryV1);

            linParams.GetParams(args.InstQueryV1, (CyCompDevParam)null);

            // Response_Error must be placed
            if (linParams.m_linProperties.m_propertiesGeneral.AutoRespError)
            {
                CySignalInfo[] signals = linParams.m_linProperties.m_propertiesSignals.Signals;

                // With AutoRespError set and no signals at all, a single error naming
                // Response_Error is reported. Otherwise every RESPONSE_ERROR signal whose frame ID
                // is -1 yields the unplaced message with its own signal name.
                if (signals.Length == 0)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format(Resources.WRG_MSG_RESPONSE_ERROR_UNPLACED, "Response_Error"));
                }
                for (int i = 0; i < signals.Length; ++i)
                {
                    if (signals[i].m_attribute == CySignalAttribute.RESPONSE_ERROR && signals[i].m_frameID == -1)
                    {
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format(Resources.WRG_MSG_RESPONSE_ERROR_UNPLACED, signals[i].m_signalName));
                    }
                }

                signals = null;
            }

	        // Clock divider must be at minimum set to 75 to avoid timing issues
	        if (linParams.m_linProperties.m_propertiesBaudRate.AutoBaudRateSync && args.InstQueryV1 != null && args.TermQueryV1 != null)
            {
                // This check runs only when auto baud rate sync is on and both queries are
                // present. The clock ID found here selects the divider that is read next. Example:
                // a divider of 64 yields an error carrying 75 in its message, while 75 or more
                // yields none.
                string clkID = GarlaBexParameters.GetClockID(args.InstQueryV1, args.TermQueryV1);
		        uint clkDiv = (uint)args.InstQueryV1.DesignQuery.GetClockDivider(clkID);

		        if (clkDiv < 75)
		        {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, string.Format(Resources.WRG_MSG_CLOCK_DIVIDER, 75));
                }
            }
        }
        #endregion ICyDRCProvider_v1 Members

#region GetErrors

        // Utility method to get errors
        public static List<CyCustErr> GetErrors(ICyInstEdit_v1 edit, string tabName)
        {
            // A null edit gives an empty list. Otherwise one CyCustErr is added for each error
            // message on each committed parameter that is visible and belongs to tabName. Hidden
            // parameters are skipped even when they have errors.
            List<CyCustErr> errs = new List<CyCustErr>();

            if (edit != null)
            {
                foreach (string param in edit.GetParamNames())
                {
                    CyCompDevParam p = edit.GetCommittedParam(param);

                    if (p.IsVisible && p.TabName == tabName)
                    {
                        if (p.ErrorCount > 0)
                        {
                            foreach (string err in p.Errors)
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
}
