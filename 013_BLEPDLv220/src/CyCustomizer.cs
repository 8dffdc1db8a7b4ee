/*
 * Plugs the BLE component into the design tool through several interfaces: API file selection and
 * macro setup, a tabbed parameter editor, the tooltip, design rule checks, bootloader readiness
 * and a context menu entry. Most entry points build a fresh CyParameters from the query or edit
 * object they receive and read its BleConfiguration, so the class keeps no fields between calls.
 * CustomizeAPIs filters the predefined APIs through CyApiFileList by operation mode and services,
 * then renames outputs and attaches one shared macro dictionary. EditParams wires per-tab handlers
 * that reload parameters and refresh their tab whenever one of that tab's parameters changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using BLE_PDL_v2_20.API_Generation;
using BLE_PDL_v2_20.Tabs;
using BLE_PDL_v2_20.Profiles;
using NorleNo.Toolkit;

namespace BLE_PDL_v2_20
{
    [NorleNo.Extensions.Gde.CyCompDevCustomizerAttribute]
    public class CyCustomizer : ICyAPICustomize_v1, ICyParamEditHook_v1, ICyToolTipCustomize_v1, ICyDRCProvider_v1, IAlleMexLoaderSupport, ICyContextMenuItemProvider_v1 
    {
        #region ICyAPICustomize_v1 Members

        /// <summary>
        /// Implements the CustomizeAPIs method of ICyAPICustomize_v1 interface. 
        /// This method is called when parameters of a selected TopDesign instance are changed.
        /// </summary>
        /// <param name="query">The instance query interface.</param>
        /// <param name="termQuery">The terminal query interface.</param>
        /// <param name="apis">The names of predefined APIs from component customizer.json.</param>
        /// <returns>The APIs associated with the instance.</returns>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery, IEnumerable<CyAPICustomizer> apis)
        {
            List<CyAPICustomizer> codeParams = new List<CyAPICustomizer>(apis);

            List<CyAPICustomizer> returnParams = new List<CyAPICustomizer>();

            // The first entry's MacroDictionary is the base for the macros; an empty dictionary is
            // used only when no APIs were passed in.
            Dictionary<string, string> macroDictionary = new Dictionary<string, string>();
            if (codeParams.Count > 0)
            {
                macroDictionary = codeParams[0].MacroDictionary;
            }
            CyParameters parameters = new CyParameters(query);

            // The code generator is built from the same configuration, and its
            // CodeParameterDictionary supplies the macro values added below.
            CyApiCodeGen apiCodeGen = new CyApiCodeGen(parameters.BleConfiguration);            

            returnParams = FilterAPI(codeParams, parameters);

            // Entries go in with Add, so a key already present, whether from the first customizer
            // or repeated, throws an ArgumentException instead of being overwritten.
            foreach (KeyValuePair<string, string> itemCodeParameter in apiCodeGen.CodeParameterDictionary)
            {
                macroDictionary.Add(itemCodeParameter.Key, itemCodeParameter.Value);
            }

            // Output names that start with the instance name get that prefix replaced by BLE. For
            // instance name BLE_1 and output BLE_1_gatt.c, the result is BLE_gatt.c. Other names
            // are left unchanged.
            for (int i = 0; i < returnParams.Count; i++)
            {
                if (returnParams[i].OutputName.StartsWith(parameters.InstanceName))
                {
                    returnParams[i].OutputName = returnParams[i].OutputName.Remove(0, parameters.InstanceName.Length).Insert(0, "BLE");
                }                
            }
            
            // Every returned customizer gets the same dictionary object, so all of them see the
            // same macro entries.
            for (int i = 0; i < returnParams.Count; i++)
            {
                returnParams[i].MacroDictionary = macroDictionary;
            }

            return returnParams;
        }

        /// <summary>
        /// Loads the file groups from the api_file_list XML resource on each call. Service-specific
        /// files are considered only in connectable profile mode; otherwise the service list stays
        /// empty and only common, profile or HCI files can pass.
        /// </summary>
        private static List<CyAPICustomizer> FilterAPI(List<CyAPICustomizer> inputCustomizers, CyParameters parameters)
        {
            CyApiFileList apiFileList = CyUtils.Deserialize<CyApiFileList>(CyUtils.GetXml("api_file_list"));
            List<CyProfileTreeItem> allServices = new List<CyProfileTreeItem>();
            
            if (parameters.BleConfiguration.IsProfileConnectableMode)
            {               
                allServices = parameters.BleConfiguration.Profile.GetAllServices();
            } 

            bool isProfile = parameters.BleConfiguration.IsProfileMode;
            // isHci is true only when OperationMode is exactly HCI, not Profile_HCI.
            bool isHci     = parameters.BleConfiguration.OperationMode == CyEOperationMode.HCI;

            return apiFileList.Filter(inputCustomizers, allServices, isProfile, isHci);
        }
        #endregion

        #region ICyParamEditHook_v1 Members
        /// <summary>
        /// Implements the EditParams method of ICyParamEditHook_v1.
        /// </summary>
        /// <param name="edit">The instance design interface.</param>
        /// <param name="termQuery">The terminal query interface.</param>
        /// <param name="mgr">The parameter expression manager.</param>
        /// <returns>The result of the edit session.</returns>
        /// <remarks>WARNING: DO NOT PERFORM EXPENSIVE OR
        /// LONG RUNNING OPERATIONS IN THIS METHOD.</remarks>

        public DialogResult EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            // One CyParameters instance is shared by every tab and handler, so a value reloaded
            // through it is seen by all tabs.
            CyParameters parameters = new CyParameters(edit);
            // Create tabs
            CyGeneralTab generalTab = new CyGeneralTab(parameters);
            CyProfilesTab profilesTab = new CyProfilesTab(parameters);
            CyGAPSettingsTab gapSettingsTab = new CyGAPSettingsTab(parameters);
            CyL2capTab l2capTab = new CyL2capTab(parameters);
            CyLinkLayerTab linkLayerTab = new CyLinkLayerTab(parameters);
            CyAdvancedTab advancedTab = new CyAdvancedTab(parameters);

            ICyTabbedParamEditor editor = edit.CreateTabbedParamEditor();
            editor.UseBigEditor = true;
            // The editor is stored on parameters before any tab is refreshed and before tab
            // visibility is updated.
            parameters.ParamEditor = editor;

            // Handle the updates of the general tab
            CyParamExprDelegate generalTabHandler = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // Each handler reacts only to parameters whose TabName is its own tab.
                // GlobalEditMode is cleared while values are reloaded and the tab is refreshed,
                // and set again afterwards. Here the general tab also refreshes the connection
                // count, HCI settings and cores.
                if (param.TabName == generalTab.TabName)
                {
                    parameters.GlobalEditMode = false;

                    parameters.LoadGeneralParameters();
                    generalTab.UpdateConnectionCount();
                    generalTab.UpdateHciSettings();
                    generalTab.UpdateCores();

                    parameters.GlobalEditMode = true;
                }
            };

            // Handle the updates of the GAP Settings tab
            CyParamExprDelegate gapSettingsHandler = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // The GAP settings and link layer handlers both pass the current GapConfiguration
                // to their load methods before refreshing their tab.
                if (param.TabName == gapSettingsTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    // Load new configuration
                    parameters.LoadGAPSeparateParams(parameters.BleConfiguration.GapConfiguration);
                    // Update UI
                    gapSettingsTab.UpdateUI();
                    
                    parameters.GlobalEditMode = true;
                }
            };

            // Handle the updates of the L2cap tab
            CyParamExprDelegate l2capHandler = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                if (param.TabName == l2capTab.TabName)
                {
                    parameters.GlobalEditMode = false;

                    parameters.LoadL2capParams();
                    l2capTab.UpdateUI();

                    parameters.GlobalEditMode = true;
                }
            };

            // Handle the updates of the LinkLayer tab
            CyParamExprDelegate linkLayerHandler = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                if (param.TabName == linkLayerTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                                       
                    // Load new configuration
                    parameters.LoadLinkLayerParams(parameters.BleConfiguration.GapConfiguration);
                    // Update UI
                    linkLayerTab.UpdateUI();
                    
                    parameters.GlobalEditMode = true;
                }
            };
            // Handle the updates of the Advanced tab
            CyParamExprDelegate advancedTabHandler = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                if (param.TabName == advancedTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    
                    parameters.LoadAdvancedParameters();
                    // Update UI
                    advancedTab.UpdateUI();
                    
                    parameters.GlobalEditMode = true;
                }
            };
            
            // The profiles tab is registered with a handler that does nothing, so its parameter
            // changes trigger no reload or refresh here.
            CyParamExprDelegate profileTabHandler = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {            
            };
            
            // Add these custom pages to the editor
            editor.AddCustomPage(ResourceGen.GeneralTabDisplayName, generalTab, generalTabHandler, new string[] { generalTab.TabName });
            editor.AddCustomPage(ResourceGen.ProfilesTabDisplayName, profilesTab, profileTabHandler, new string[] { profilesTab.TabName });
            editor.AddCustomPage(ResourceGen.GapSettingsTabDisplayName, gapSettingsTab, gapSettingsHandler, new string[] { gapSettingsTab.TabName });
            editor.AddCustomPage(ResourceGen.L2capTabDisplayName, l2capTab, l2capHandler, new string[] { l2capTab.TabName });            
            editor.AddCustomPage(ResourceGen.LinkLayerTabDisplayName, linkLayerTab, linkLayerHandler, new string[] { linkLayerTab.TabName });
            editor.AddCustomPage(ResourceGen.AdvancedTabDisplayName, advancedTab, advancedTabHandler, new string[] { advancedTab.TabName });
            // Besides the six custom pages, a default page shows the parameters assigned to the
            // Built-in tab.
            editor.AddDefaultPage(ResourceGen.BuiltInTabDisplayName, new string[] { "Built-in" });

            // Update visibility of tabs
            parameters.UpdateTabVisibility();

            // Update UI
            generalTab.UpdateUI();
            profilesTab.UpdateUI();
            gapSettingsTab.UpdateUI();
            l2capTab.UpdateUI();
            linkLayerTab.UpdateUI();
            advancedTab.UpdateUI();

            // GlobalEditMode is switched on only after the visibility update and all six UI
            // refreshes, just before the dialog is shown; the handlers then toggle it around each
            // later reload.
            parameters.GlobalEditMode = true;

            return editor.ShowDialog();
        }

        public bool EditParamsOnDrop
        {
            get
            {
                // do not let the editor open when the component is dropped on the canvas.
                return false;
            }
        }

        /// <summary>
        /// Implements GetEditorMode method of ICyParamEditHook_v1.
        /// </summary>
        /// <returns>Mode of main parameter editor.</returns>
        public CyCompDevParamEditorMode GetEditorMode()
        {
            return CyCompDevParamEditorMode.COMPLETE;
        }
        #endregion

        #region ICyToolTipCustomize_v1 Members
        public string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            CyParameters parameters = new CyParameters(query);

            StringBuilder tooltipAppend = new StringBuilder();
            // The tooltip is the default text, a header line, then the mode-specific text indented
            // by a tab on every line. Text A, newline, B becomes tab A, newline, tab B: the
            // leading tab covers the first line and the Replace covers the rest.
            tooltipAppend.Append(query.DefaultToolTipText);
            tooltipAppend.AppendLine(ResourceGen.TooltipParametersStr);
            tooltipAppend.Append("\t");
            tooltipAppend.AppendLine(GetTooltipText(parameters).Replace(Environment.NewLine, Environment.NewLine + "\t"));
            return tooltipAppend.ToString();
        }

        private string GetTooltipText(CyParameters parameters)
        {
            string tooltipText;

            // Profile and Profile_HCI share one format with server and client instance counts and
            // the GAP role descriptions joined by a comma and space. HCI shows only the baud rate.
            // Any other mode yields an empty string, leaving just the header and a tab line.
            switch (parameters.BleConfiguration.OperationMode)
            {
                case CyEOperationMode.Profile:
                case CyEOperationMode.Profile_HCI:
                    int serverCount = parameters.BleConfiguration.Profile.ServerInstCount;
                    int clientCount = parameters.BleConfiguration.Profile.ClientInstCount;
 
                    // Get descriptions for values
                    Dictionary<CyEGapRole, string> gapRoleDescriptions = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles);
                    // Each configured GAP role is mapped to its display text through the enum
                    // description dictionary, keeping the configured order.
                    var gapRoles = new string[parameters.BleConfiguration.GapConfiguration.GapRoles.Count];
                    for (int i = 0; i < parameters.BleConfiguration.GapConfiguration.GapRoles.Count; ++i)
                    {
                        gapRoles[i] = gapRoleDescriptions[parameters.BleConfiguration.GapConfiguration.GapRoles[i]];
                    }
 
                    // Construct the string
                    tooltipText = string.Format(
                        ResourceGen.TooltipParametersTextProfile,
                        serverCount,
                        clientCount,
                        string.Join(", ", gapRoles));
                    break;

                case CyEOperationMode.HCI:
                    tooltipText = string.Format(
                        ResourceGen.TooltipParametersTextHci,
                        parameters.BleConfiguration.HciConfiguration.BaudRate);
                    break;

                default:
                    tooltipText = "";
                    break;
            }

            return tooltipText;
        }

        /// <summary>
        /// Being an iterator, the checks run lazily as the caller enumerates. The WCO deep sleep
        /// check comes first and runs before CyParameters is built. Connection and service checks
        /// apply only in connectable profile mode. Both CPU core checks run in every mode, and each
        /// of their messages gets the single-core suffix appended.
        /// </summary>
        public System.Collections.Generic.IEnumerable<NorleNo.Extensions.Gde.CyDRCInfo_v1> GetDRCs(NorleNo.Extensions.Gde.ICyDRCProviderArgs_v1 args)
        {
            if (GetWcoDRCError(args).IsNotOK)
            {
                // The WCO error uses the fixed resource message, not the message of the returned
                // CyCustErr.
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, ResourceGen.WcoError);
            }

            CyParameters parameters = new CyParameters(args.InstQueryV1);

            if (parameters.BleConfiguration.IsProfileConnectableMode)
            {
                CyCustErr connectionError = CyConfigValidation.ValidateConnectionCount(parameters.BleConfiguration);
                if (connectionError.IsNotOK)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, connectionError.Message);
                }

                // After Connection count error all other errors are conditional (e.g. check each service inst count 
                // if total instance count exceed the maximum). Show them only when Connection count is correct.
                else
                {
                    List<CyCustErr> errors = CyConfigValidation.ValidateSupportedServices(parameters.BleConfiguration.Profile);

                    foreach (CyCustErr err in errors)
                    {   
                        yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, err.Message);
                    }
                }
            }

            CyCustErr cpuCoreError = CyConfigValidation.ValidateCpuCore(parameters.BleConfiguration, parameters.IsSingleCore);
            if (cpuCoreError.IsNotOK)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                                              cpuCoreError.Message + ResourceGen.DrcErrorSingleCpuCore);
            }

            // The same variable is reused for the HCI core check, so the two CPU errors are
            // reported independently and both can appear.
            cpuCoreError = CyConfigValidation.ValidateHciCpuCore(parameters.BleConfiguration, parameters.IsSingleCore);
            if (cpuCoreError.IsNotOK)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error,
                                              cpuCoreError.Message + ResourceGen.DrcErrorSingleCpuCore);
            }
        }

        // Component should return DRC error when Deep Sleep is selected and WCO is not enabled
        CyCustErr GetWcoDRCError(NorleNo.Extensions.Gde.ICyDRCProviderArgs_v1 args)
        {
            CyCustErr error = CyCustErr.OK;

            // Only an enabled UseDeepSleep triggers the clock check; without it the result is
            // always OK.
            bool isDeepSleep = CyParameters.GetValue<bool>(args.InstQueryV1, "UseDeepSleep");

            if (!isDeepSleep)
            {
                return error;
            }

            // The clock chain is walked from the or_lfclk clock on terminal term1, to its source,
            // and then to that source's source. If the terminal query is absent or any step finds
            // no clock, no error is reported.
            if (null != args.TermQueryV1)
            {
                NorleNo.Extensions.Gde.CyClockData lfclk = args.TermQueryV1.GetClockData("or_lfclk", "term1", 0).FirstOrDefault();
                if (null != lfclk)
                {
                    var sourceClock = args.TermQueryV1.GetSourceClockData(lfclk);
                    if (null != sourceClock)
                    {
                        var sourceOfSourceClock = args.TermQueryV1.GetSourceClockData(sourceClock);
                        if (null != sourceOfSourceClock)
                        {
                            // The WCO test is made on the clock two levels up from or_lfclk, not
                            // on its direct source.
                            bool isWCO = CyCustUtils.IsSourceP4WCO(sourceOfSourceClock);
                            
                            // If the source clock is WCO check if it is enabled
                            if ((isWCO && !sourceOfSourceClock.IsFrequencyKnown) || !isWCO)
                            {
                                // Reached for a non-WCO source or for a WCO whose frequency is
                                // unknown; only a WCO with a known frequency leaves the result OK.
                                error = new CyCustErr(ResourceGen.WcoError);
                            }
                        }
                    }
                }
            }

            return error;
        }
        #endregion

        #region IAlleMexLoaderSupport Members
        /// <summary>
        /// Validates whether component is valid for the current TopDesign configuration.
        /// </summary>
        /// <param name="query"><see cref="ICyInstQuery_v1"/>Instance query object.</param> 
        /// <returns>Returns error if any.</returns>
        /// <remarks>
        /// TopDesigne configuration check is done on instance basis therefore no terminal validation
        /// is performed.
        /// </remarks>
        public CyCustErr IsBootloaderReady(ICyInstQuery_v1 query)
        {
            // A null query is reported as having no bootloader support instead of being
            // dereferenced; otherwise CyParameters.IsBootloaderSupport decides.
            if (null == query)
            {
                return new CyCustErr(ResourceGen.MsgNoBootloaderSupport);
            }

            CyParameters parameters = new CyParameters(query);

            return parameters.IsBootloaderSupport();
        }
        #endregion

        #region ICyContextMenuItemProvider_v1 Members

        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args)
        {
            // Exactly one menu item is offered, whatever the arguments.
            yield return CyToolLauncherMenuItem.CreateCySmartMenuItem();
        }
        #endregion
    }
}
