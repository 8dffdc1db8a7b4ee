/*
 * Connects a BLE component to the design tool's customizer interfaces. It filters and renames the
 * generated API files and fills their shared macro dictionary, builds the tabbed parameter editor,
 * composes the instance tooltip, reports design rule checks and answers bootloader and
 * context-menu queries. Each entry point builds a fresh CyParameters from the query or edit object
 * it receives, and the class has no instance fields, so no state carries over between calls. API
 * filtering goes through FilterAPI, which reads the XML file list and passes the mode flags and
 * selected services to CyApiFileList.Filter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_PDL_v2_10.Tabs;
using BLE_PDL_v2_10.Profiles;
using BLE_PDL_v2_10.API_Generation;
using NorleNo.Toolkit;
using System.Text;

namespace BLE_PDL_v2_10
{
    [NorleNo.Extensions.Gde.CyCompDevCustomizer]
    public class CyCustomizer : ICyAPICustomize_v1, ICyParamEditHook_v1, ICyToolTipCustomize_v1, ICyDRCProvider_v1, IAlleMexLoaderSupport,
    ICyContextMenuItemProvider_v1
    {
        // The GAP and GATT services and characteristics every profile role holds.
        public const string GAP_CUSTOM_SERVICE_ID = CyProfileData.GAP_SERVICE_ID;
        public const string GATT_CUSTOM_SERVICE_ID = CyProfileData.GATT_SERVICE_ID;
        public const string DEVICE_NAME_CUSTOM_CHARACTERISTIC_ID = CyProfileData.DEVICE_NAME_CHAR_ID;
        public const string APPEARANCE_CUSTOM_CHARACTERISTIC_ID = CyProfileData.APPEARANCE_CHAR_ID;
        /// <summary>
        /// Unlike the constants above, this ID is a literal rather than an alias of a CyProfileData
        /// constant.
        /// </summary>
        public const string PPCP_CUSTOM_CHARACTERISTIC_ID = "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters";

        #region " API filtering mechanism "

        /// <summary>
        /// This function filters out not required API(s) i.e. will not generate API files for some services
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery,
            IEnumerable<CyAPICustomizer> apis)
        {
            // Get supplied APIs
            List<CyAPICustomizer> foundApis = new List<CyAPICustomizer>(apis);
            // This empty list is replaced by FilterAPI's result below.
            List<CyAPICustomizer> filteredApis = new List<CyAPICustomizer>();

            // Get Macro Dictionary
            Dictionary<String, String> macroDict = new Dictionary<string, string>();
            // Add existing definitions from previous customize API call (like clock definition)
            if (foundApis.Count > 0)
            {
                // The first customizer's dictionary is taken by reference, so the device
                // definitions added below go into that same object, which is then shared by every
                // filtered customizer. When no APIs are supplied, the fresh empty dictionary is
                // used.
                macroDict = foundApis[0].MacroDictionary;
            }

            CyParameters newParams = new CyParameters(query);
            // CodeParameterDictionary is read from a generator built on the configuration just
            // loaded from the query.
            CyApiCodeGen apiCodeGenerator = new CyApiCodeGen(newParams.BleConfiguration);

            // Filter out APIs
            filteredApis = FilterAPI(foundApis, newParams);

            // Add device definitions to Macro Dictionary
            foreach (var macro in apiCodeGenerator.CodeParameterDictionary)
            {
                // Dictionary.Add throws if the key is already present, so no generated macro name
                // may repeat one already held in the supplied dictionary.
                macroDict.Add(macro.Key, macro.Value);
            }

            // Replace "BLESS" with "BLE"
            for (int ind = 0; ind < filteredApis.Count; ++ind)
            {
                if (filteredApis[ind].OutputName.StartsWith(newParams.InstanceName) == true)
                {
                    // The instance-name prefix is cut off and replaced by BLE: with instance name
                    // BLESS, output name BLESS_gatt.c becomes BLE_gatt.c. Names that do not start
                    // with the instance name are left unchanged.
                    filteredApis[ind].OutputName = filteredApis[ind].OutputName.Remove(0, newParams.InstanceName.Length).Insert(0, "BLE");
                }
            }

            // Update macro dictionary in customizer object
            for (int ind = 0; ind < filteredApis.Count; ++ind)
            {
                // All customizers receive the same dictionary instance, including those that did
                // not supply it.
                filteredApis[ind].MacroDictionary = macroDict;
            }

            return filteredApis;
        }
        
        /// <summary>
        /// Filters required APIs from xml file. This will still keep common API left there
        /// </summary>
        /// <param name="inputCustomizers"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private static List<CyAPICustomizer> FilterAPI(List<CyAPICustomizer> inputCustomizers, CyParameters parameters)
        {
            // The file list is read and deserialized again on every call, with nothing cached.
            String xmlFile = CyUtils.GetXml("api_file_list");
            CyApiFileList apiList = CyUtils.Deserialize<CyApiFileList>(xmlFile);
            List<CyProfileTreeItem> selectedServices = new List<CyProfileTreeItem>();

            // Service files are allowed only in connectable profile mode. Otherwise the list stays
            // empty, and only common, profile and HCI files can pass.
            if (parameters.BleConfiguration.IsProfileConnectableMode)
            {
                selectedServices = parameters.BleConfiguration.Profile.GetAllServices();
            }

            Boolean profileMode = parameters.BleConfiguration.IsProfileMode;
            // True only when the mode is exactly HCI; Profile_HCI gives false here, so the HCI
            // files are allowed only in the pure HCI mode.
            Boolean HciMode     = (parameters.BleConfiguration.OperationMode == CyEOperationMode.HCI);

            List<CyAPICustomizer> output = apiList.Filter(inputCustomizers, selectedServices, profileMode, HciMode);

            return output;
        }

        #endregion " API filtering mechanism "

        #region " Parameter tabs handling "

        /// <summary>
        /// This function creates and adds all tabs into parameter editor
        /// </summary>
        public DialogResult EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            // This one parameters object is shared by all the tabs and captured by the delegates
            // below.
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
            parameters.ParamEditor = editor;

            // pre-edit event handlers for each tab
            CyParamExprDelegate generalExprFunct = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // Handle general parameters
                if (param.TabName == generalTab.TabName)
                {
                    // Each pre-edit delegate acts only for parameters of its own tab. It turns
                    // GlobalEditMode off, reloads that tab's parameters, refreshes the tab and
                    // turns the mode back on, so the reload and refresh always run with
                    // GlobalEditMode false.
                    parameters.GlobalEditMode = false;
                    parameters.LoadGeneralParameters();
                    generalTab.UpdateConnectionCount();
                    generalTab.UpdateHciSettings();
                    generalTab.UpdateCores();
                    parameters.GlobalEditMode = true;
                }
            };
            CyParamExprDelegate gapExprFunct = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // Handle GAP settings parameters
                if (param.TabName == gapSettingsTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    // The GAP and link-layer reloads both take the GapConfiguration of the current
                    // BleConfiguration.
                    parameters.LoadGAPSeparateParams(parameters.BleConfiguration.GapConfiguration);
                    gapSettingsTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };
            CyParamExprDelegate l2capFunct = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // Handle l2cap parameters
                if (param.TabName == l2capTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadL2capParams();
                    l2capTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };
            CyParamExprDelegate linkLayerFunct = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {

                if (param.TabName == linkLayerTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadLinkLayerParams(parameters.BleConfiguration.GapConfiguration);
                    linkLayerTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };
            CyParamExprDelegate advancedFunct = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {

                // Handle advanced parameters
                if (param.TabName == advancedTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadAdvancedParameters();
                    advancedTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };
            // The profiles tab gets a delegate that does nothing, so expression events for its
            // parameters cause no reload or refresh.
            CyParamExprDelegate profileTabFunct = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // nothing
            };

            // Add all custom pages
            editor.AddCustomPage(ResourceGen.GeneralTabDisplayName, generalTab, generalExprFunct, generalTab.TabName);
            editor.AddCustomPage(ResourceGen.ProfilesTabDisplayName, profilesTab, profileTabFunct, profilesTab.TabName);
            editor.AddCustomPage(ResourceGen.GapSettingsTabDisplayName, gapSettingsTab, gapExprFunct, gapSettingsTab.TabName);
            editor.AddCustomPage(ResourceGen.L2capTabDisplayName, l2capTab, l2capFunct, l2capTab.TabName);
            editor.AddCustomPage(ResourceGen.LinkLayerTabDisplayName, linkLayerTab, linkLayerFunct, linkLayerTab.TabName);
            editor.AddCustomPage(ResourceGen.AdvancedTabDisplayName, advancedTab, advancedFunct, advancedTab.TabName);
            // The host's built-in parameter page is added after all the custom tabs.
            editor.AddDefaultPage(ResourceGen.BuiltInTabDisplayName, "Built-in");

            // Enable tabs depending on specified operational mode
            parameters.UpdateTabVisibility();

            // Update UI after loading
            generalTab.UpdateUI();
            // All tabs are refreshed once, after tab visibility has been set from the operation
            // mode.
            profilesTab.UpdateUI();
            gapSettingsTab.UpdateUI();
            l2capTab.UpdateUI();
            linkLayerTab.UpdateUI();
            advancedTab.UpdateUI();
            // GlobalEditMode is set true only after every tab has been refreshed, just before the
            // dialog opens.
            parameters.GlobalEditMode = true;

            DialogResult res = editor.ShowDialog();
            return res;
        }
        /// <summary>
        /// The editor is not opened automatically when the component is dropped.
        /// </summary>
        public bool EditParamsOnDrop { get { return false; } }
        public CyCompDevParamEditorMode GetEditorMode() { return CyCompDevParamEditorMode.COMPLETE; }

        #endregion " Parameter tabs handling "

        #region " Tooltip handling "

        public string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            CyParameters parameters = new CyParameters(query);
            StringBuilder tooltip = new StringBuilder();
            tooltip.Append(query.DefaultToolTipText);
            tooltip.AppendLine(ResourceGen.TooltipParametersStr);
            tooltip.Append("\t");
            // The tooltip is the default text, the parameters heading, then GetTooltipText with
            // every line indented by one tab. A tab is written before the first line and inserted
            // after each newline, so "a\r\nb" becomes "\ta\r\n\tb". An empty text leaves only a
            // tab and a line break after the heading.
            tooltip.AppendLine(this.GetTooltipText(parameters).Replace(Environment.NewLine, Environment.NewLine + "\t"));
            return tooltip.ToString();
        }

        #endregion " Tooltip handling "

        private String GetTooltipText(CyParameters parameters)
        {
            // Stays empty for any operation mode other than Profile, Profile_HCI and HCI.
            String core = "";
            switch (parameters.BleConfiguration.OperationMode)
            {
                case CyEOperationMode.Profile:
                case CyEOperationMode.Profile_HCI:

                    // Both profile modes share one format: server instance count, client instance
                    // count and the comma-separated GAP role descriptions. For example, two roles
                    // described as A and B give "A, B".
                    Int32 gattServerCount = parameters.BleConfiguration.Profile.ServerInstCount;
                    Int32 gattClientCount = parameters.BleConfiguration.Profile.ClientInstCount;
                    Dictionary<CyEGapRole, String> dictEnum = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles);
                    String[] gapRolesName = new String[parameters.BleConfiguration.GapConfiguration.GapRoles.Count];
                    for (Int32 i = 0; i < parameters.BleConfiguration.GapConfiguration.GapRoles.Count; i++)
                    {
                        // Role descriptions come from the EnumDescGapRoles resource, and the
                        // indexer throws if a configured role has no entry there.
                        gapRolesName[i] = dictEnum[parameters.BleConfiguration.GapConfiguration.GapRoles[i]];
                    }
                    core = String.Format(
                        ResourceGen.TooltipParametersTextProfile,
                              gattServerCount, gattClientCount, String.Join( ", ", gapRolesName));

                    break;
                case CyEOperationMode.HCI:

                    core = String.Format(ResourceGen.TooltipParametersTextHci,
                            parameters.BleConfiguration.HciConfiguration.BaudRate);

                    break;

                default:
                    break;
            }

            return core;
        }

        #region " Design Rule Checks "

        /// <summary>
        /// Checks for the Design Rule Checks.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            // GetDRCs is an iterator, so none of these checks run until the host enumerates the
            // result, and they run in the order written. The WCO check yields a warning; all later
            // checks yield errors.
            CyCustErr wcoError = this.GetWcoDRCError(args);
            if (wcoError.IsNotOK)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Warning, ResourceGen.WcoError);
            }

            CyParameters parameters = new CyParameters(args.InstQueryV1);
            // The connection-count and service checks apply only in connectable profile mode,
            // while the CPU-core checks below run in every mode.
            if (parameters.BleConfiguration.IsProfileConnectableMode)
            {
                CyCustErr connCountError = CyConfigValidation.ValidateConnectionCount(parameters.BleConfiguration);

                if (connCountError.IsNotOK)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, connCountError.Message);
                }

                // Each error from the service validation becomes its own DRC entry, in list order.
                List<CyCustErr> errorList = CyConfigValidation.ValidateSupportedServices(parameters.BleConfiguration.Profile);
                for (Int32 i = 0; i < errorList.Count; i++)
                {
                    yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, errorList[i].Message);
                }
            }

            // Both CPU-core checks append the same single-core suffix to their message, and err is
            // reused for the second check.
            CyCustErr err = CyConfigValidation.ValidateCpuCore(parameters.BleConfiguration, parameters.IsSingleCore);
            if (err.IsNotOK)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, err.Message + ResourceGen.DrcErrorSingleCpuCore);
            }

            err = CyConfigValidation.ValidateHciCpuCore(parameters.BleConfiguration, parameters.IsSingleCore);
            if (err.IsNotOK)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.Error, err.Message + ResourceGen.DrcErrorSingleCpuCore);
            }
        }

        /// <summary>
        /// Performs DRC if wco is on and disabled.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private CyCustErr GetWcoDRCError(ICyDRCProviderArgs_v1 args)
        {
            CyCustErr ret = CyCustErr.OK;

            // Retrieve the specified UseDeepSleep state.
            Boolean useWCO = CyParameters.GetValue<bool>(args.InstQueryV1, "UseDeepSleep");
            // The check returns OK at once when the UseDeepSleep parameter is false.
            if (useWCO == false)
            {
                return ret;
            }

            // Without a terminal query, or when any clock along the chain is missing, the result
            // stays OK.
            if (args.TermQueryV1 != null)
            {
                // Only the first clock found on term1 of or_lfclk is examined.
                List < CyClockData > lfclkList = args.TermQueryV1.GetClockData("or_lfclk", "term1", 0);
                CyClockData lfclk = lfclkList.Count > 0 ? lfclkList[0] : null;
                if (lfclk != null)
                {
                    // only monitor output of the SRSS LF divider
                    CyClockData _lfclk0 = args.TermQueryV1.GetSourceClockData(lfclk); // related to orlfclk
                    if (_lfclk0 != null)
                    {
                        // The two GetSourceClockData steps walk back from the or_lfclk clock to
                        // the clock feeding it, then to that clock's own source, and this second
                        // source is the one tested.
                        CyClockData cClock_ = args.TermQueryV1.GetSourceClockData(_lfclk0); // input to srss lfclk div
                        if (cClock_ != null)
                        {
                            bool result = CyCustUtils.IsSourceP4WCO(cClock_);

                            // Because && binds tighter than ||, this reads (not WCO) or (WCO and
                            // frequency unknown). A WCO source with a known frequency is the only
                            // case that keeps OK.
                            if (result == false || result == true && cClock_.IsFrequencyKnown == false)
                            {
                                ret = new CyCustErr(ResourceGen.WcoError);
                            }
                        }
                    }
                }
            }

            return ret;
        }

        #endregion " Design Rule Checks "

        /// <summary>
        /// Performs bootloader ready check.
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public CyCustErr IsBootloaderReady(ICyInstQuery_v1 query)
        {
            // A null query is reported as no bootloader support instead of raising an exception.
            if (query == null)
            {
                return new CyCustErr(ResourceGen.MsgNoBootloaderSupport);
            }

            CyParameters parameters = new CyParameters(query);
            // Otherwise the answer comes entirely from CyParameters.IsBootloaderSupport for the
            // current instance.
            return (parameters.IsBootloaderSupport());
        }

        #region ICyContextMenuItemProvider_v1 Members

        public IEnumerable<NorleNo.Extensions.Gde.CyContextMenuItem_v1> GetContextMenuItems(NorleNo.Extensions.Gde.ICyContextMenuItemArgs_v1 args)
        {
            // Exactly one item is offered: the tool-launcher item built by CyToolLauncherMenuItem.
            yield return NorleNo.Toolkit.CyToolLauncherMenuItem.CreateCySmartMenuItem();

        }

        #endregion
    }
}
