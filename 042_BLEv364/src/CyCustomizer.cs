/*
 * Hooks a BLE component into the design tool: it builds the API macro set, the parameter editor,
 * the tooltip, the stack library list, design-rule checks and the code-sharing data for one
 * instance. Nearly every entry point builds a fresh CyParameters from the instance query or edit
 * handle and reads BleConfiguration from it. No state is kept between calls except the static
 * symbol tables and constants. The sharing mode ties several parts together: it picks the
 * code-sharing mode, the imported CSA file, and whether bootloader symbol renames are produced.
 */
namespace BLE_v3_64
{
    using BLE_v3_64.API_Generation;
    using BLE_v3_64.Profiles;
    using BLE_v3_64.Tabs;
    using BLE_v3_64.Utils;

    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using NorleNo.Toolkit;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// The tool calls each interface member on its own, so each call re-reads its settings from the
    /// instance it is given.
    /// </summary>
    [CyCompDevCustomizerAttribute]
    public class CyCustomizer : NorleNo.Extensions.Gde.ICyAPICustomize_v2,
                                NorleNo.Extensions.Gde.ICyParamEditHook_v1,
                                NorleNo.Extensions.Gde.ICyToolTipCustomize_v1,
                                NorleNo.Extensions.Gde.ICyLibraryCustomize_v1,
                                NorleNo.Extensions.Gde.ICyContextMenuItemProvider_v1,
                                NorleNo.Extensions.Gde.ICyDRCProvider_v1,
                                NorleNo.Extensions.Common.IAlleMexLoaderSupport,
                                NorleNo.Extensions.Gde.ICyPropertyBundleProvider_v1,
                                NorleNo.Extensions.Gde.ILanmeFenRenameCodeCustomizer_v1,
                                NorleNo.Extensions.Gde.ILanmeFenCodeCustomizer_v1
    {
        #region ICyAPICustomize_v2 Members

        /// <summary>
        /// Filters the tool's API customizers by profile, then merges the code generator's macros
        /// and a device flag into one dictionary, which every kept customizer receives.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyAPICustomizeArgs_v2 args, IEnumerable<CyAPICustomizer> apis)
        {

            // Copies the incoming sequence so it can be indexed and counted.
            var apiCustomizers = new List<CyAPICustomizer>(apis);
            var resultApiCustomizers = new List<CyAPICustomizer>();
            var apiMacroDictionary = new Dictionary<string, string>();
            // With no incoming customizers the macros go into a new empty dictionary instead of
            // the first customizer's dictionary.
            if (apiCustomizers.Count > 0)
            {
                apiMacroDictionary = apiCustomizers[0].MacroDictionary;
            }

            var parameters = new CyParameters(args.InstQuery);
            var codeGen = new CyApiCodeGen(parameters.BleConfiguration);

            // Filtering uses the original list, so customizers that are dropped here never get the
            // merged macros.
            resultApiCustomizers = FilterAPI(apiCustomizers, parameters);

            //Add CodeGen parameters to the Customizers macro dictionary
            foreach (var macroPair in codeGen.CodeParameterDictionary) 
            {
                // Dictionary.Add throws if a code-gen key is already in the first customizer's
                // macros, so the generator's keys must not clash with the tool's own macros.
                apiMacroDictionary.Add(macroPair.Key, macroPair.Value);
            }
            // Added last, so a code-gen parameter named PsvpDevice would make this Add throw.
            apiMacroDictionary.Add("PsvpDevice", GetCurrentDeviceType(args.InstQuery));

            for (int i = 0; i < resultApiCustomizers.Count; i++)
            {
                // Each kept customizer is given the merged dictionary, so all of them expand the
                // same macro values.
                resultApiCustomizers[i].MacroDictionary = apiMacroDictionary;
            }

            return resultApiCustomizers;
        }

        /// <summary>
        /// Reads the API file map from the embedded "api_file_list" XML and lets it decide which
        /// customizers to keep for the services in use.
        /// </summary>
        private static List<CyAPICustomizer> FilterAPI(List<CyAPICustomizer> inputCustomizers, CyParameters parameters)
        {
            var apiMap = CyUtils.Deserialize<CyApiFileList>(CyUtils.GetXml("api_file_list"));
            var usedProfileServices = new List<CyProfileTreeItem>();
            // Outside profile connectable mode the service list stays empty, so only files the map
            // does not tie to a service can survive the filter.
            if (parameters.BleConfiguration.IsProfileConnectableMode)
            {
                usedProfileServices = parameters.BleConfiguration.Profile.GetAllServices();
            }
            return apiMap.Filter(inputCustomizers, usedProfileServices);
        }

        private string GetCurrentDeviceType(ICyInstQuery_v1 instQuery)
        {
            // Yields C unsigned literal text for a macro: "1u" only when the device reports a JTAG
            // ID and it equals this one value, otherwise "0u", including when no ID is available.
            return (instQuery.DeviceQuery.JTagIDAvailable && instQuery.DeviceQuery.JTagID == 318771619U) ? "1u" : "0u";
        }

        #endregion

        #region ICyParamEditHook_v1 Members

        /// <summary>
        /// Builds the tabbed editor with five custom pages sharing one CyParameters, plus the
        /// built-in page, and shows it modally; the dialog result is returned to the tool.
        /// </summary>
        public DialogResult EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            var parameters = new CyParameters(edit);

            var generalTab = new CyGeneralTab(parameters);
            var profilesTab = new CyProfilesTab(parameters);
            var gapSettingsTab = new CyGAPSettingsTab(parameters);
            var l2capTab = new CyL2capTab(parameters);
            var advancedTab = new CyAdvancedTab(parameters);

            var paramEditor = edit.CreateTabbedParamEditor();
            paramEditor.UseBigEditor = true;
            // Set before UpdateTabVisibility and the UpdateUI calls below, which come after this
            // point.
            parameters.ParamEditor = paramEditor;

            // Called when a parameter changes; it acts only if the parameter belongs to the
            // General tab. It then reloads the UART settings and refreshes that tab, with
            // GlobalEditMode off until both are done.
            CyParamExprDelegate generalParamUpdate = (custEditor, param) =>
                {
                    if (param.TabName == generalTab.TabName)
                    {
                        parameters.GlobalEditMode = false;
                        parameters.LoadUartSettings();
                        generalTab.UpdateUartSettings();
                        parameters.GlobalEditMode = true;
                    }
                };
            // Same pattern for the GAP Settings tab: reload the separate GAP parameters into the
            // current GapConfiguration, then refresh the tab.
            CyParamExprDelegate gapSettingsParamUpdate = (custEditor, param) =>
            {
                if (param.TabName == gapSettingsTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadGAPSeparateParams(parameters.BleConfiguration.GapConfiguration);
                    gapSettingsTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };
            // Same pattern for the L2CAP tab.
            CyParamExprDelegate l2capParamUpdate = (custEditor, param) =>
            {
                if (param.TabName == l2capTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadL2capParams();
                    l2capTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };

            // Same pattern for the Advanced tab.
            CyParamExprDelegate advancedParamUpdate = (custEditor, param) =>
            {
                if (param.TabName == advancedTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadAdvancedParameters();
                    advancedTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };

            // The Profiles tab has no reload on parameter change, and it also gets no UpdateUI
            // call below.
            CyParamExprDelegate profileParamUpdate = (custEditor, param) => { };
            
            // Page order here is the order the tabs are added. The last argument ties each page to
            // the tab name the delegates compare against.
            paramEditor.AddCustomPage(ResourceGen.GeneralTabDisplayName, (ICyParamEditingControl)generalTab, generalParamUpdate, generalTab.TabName);
            paramEditor.AddCustomPage(ResourceGen.ProfilesTabDisplayName, (ICyParamEditingControl)profilesTab, profileParamUpdate, profilesTab.TabName);
            paramEditor.AddCustomPage(ResourceGen.GapSettingsTabDisplayName, (ICyParamEditingControl)gapSettingsTab, gapSettingsParamUpdate, gapSettingsTab.TabName);
            paramEditor.AddCustomPage(ResourceGen.L2capTabDisplayName, (ICyParamEditingControl)l2capTab, l2capParamUpdate, l2capTab.TabName);
            paramEditor.AddCustomPage(ResourceGen.AdvancedTabDisplayName, (ICyParamEditingControl)advancedTab, advancedParamUpdate, advancedTab.TabName);
            paramEditor.AddDefaultPage(ResourceGen.BuiltInTabDisplayName, "Built-in");            

            // The initial UI refresh runs before GlobalEditMode is set to true, so filling the
            // controls happens in whatever mode CyParameters starts with.
            parameters.UpdateTabVisibility();
            generalTab.UpdateUI();
            gapSettingsTab.UpdateUI();
            l2capTab.UpdateUI();
            advancedTab.UpdateUI();

            parameters.GlobalEditMode = true;
            return paramEditor.ShowDialog();
        }

        /// <summary>
        /// False means the editor is not opened automatically when an instance is dropped.
        /// </summary>
        public bool EditParamsOnDrop
        {
            get { return false; }
        }

        public CyCompDevParamEditorMode GetEditorMode()
        {
            return CyCompDevParamEditorMode.INSTANCEONLY;
        }

        #endregion

        #region ICyToolTipCustomize Members

        /// <summary>
        /// Appends a parameter summary to the tool's default tooltip. Each line of the summary
        /// after the first is indented with a tab: "A\r\nB" becomes "\tA\r\n\tB" after the leading
        /// tab is added.
        /// </summary>
        public string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            var parameters = new CyParameters(query);
            var sb = new StringBuilder();

            sb.Append(query.DefaultToolTipText);

            sb.AppendLine(ResourceGen.TooltipParametersStr);
            sb.Append("\t");
            sb.AppendLine(GetTooltipText(parameters).Replace(System.Environment.NewLine, System.Environment.NewLine + "\t"));

            return sb.ToString();
        }

        /// <summary>
        /// Picks the summary by operation mode. Profile modes show the profile name, profile role
        /// and GAP role. HCI shows the baud rate for UART or a fixed text otherwise. Any other mode
        /// gives an empty string.
        /// </summary>
        private string GetTooltipText(CyParameters parameters)
        {
            string text;
            switch (parameters.BleConfiguration.OperationMode)
            {
                case CyEOperationMode.Profile:
                case CyEOperationMode.Profile_HCI:
                    string profileName = parameters.BleConfiguration.Profile.DisplayName;
                    string profileRole = parameters.BleConfiguration.Profile.GetProfileRoleTitle();
                    // Maps the profile's GapRole to its display text through the enum-description
                    // resource. An indexer lookup throws if the role has no entry.
                    string gapRole = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles)[parameters.BleConfiguration.Profile.GapRole];
                    text = string.Format(ResourceGen.TooltipParametersTextProfile, profileName, profileRole, gapRole);
                    break;
                case CyEOperationMode.HCI:
                    if (parameters.BleConfiguration.HciConfiguration.HciMode == CyEHciInterface.HciUart)
                    {
                        text = string.Format(ResourceGen.TooltipParametersTextHci, parameters.BleConfiguration.HciConfiguration.BaudRate);
                    }
                    else
                    {
                        text = ResourceGen.TooltipParametersTextHciSw;
                    }
                    break;
                default:
                    text = "";
                    break;
            }
            return text;
        }

        #endregion

        #region ICyLibraryCustomize_v1 Members

        /// <summary>
        /// Chooses which prebuilt stack library set to link from the GAP roles of the profile; with
        /// no instance it returns an empty list.
        /// </summary>
        public IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> CustomizeLibraryList(ICyLibraryCustomizeArgs_v1 args, IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libs)
        {
            if (args.InstQuery == null) 
            {
                return new List<KeyValuePair<string, CyCustBuildTypeEnum>>();
            }

            var parameters = new CyParameters(args.InstQuery);
            // Starts as PERIPHERAL, so a profile that is neither peripheral nor central still
            // links the peripheral set.
            CyEGapRole curRole = CyEGapRole.PERIPHERAL;
            bool hci = false;

            if (parameters.BleConfiguration.IsProfileMode)
            {
                var profile = parameters.BleConfiguration.Profile;
                // Sharing mode forces the combined set even for a single-role profile, the same
                // set GetSharedLibraries always exports.
                if ((profile.IsGapRolePeripheral() && profile.IsGapRoleCentral()) || parameters.BleConfiguration.IsSharingMode)
                {
                    curRole = CyEGapRole.PERIPHERAL_AND_CENTRAL;
                }
                else if (profile.IsGapRolePeripheral())
                {
                    curRole = CyEGapRole.PERIPHERAL;
                }
                else if (profile.IsGapRoleCentral())
                {
                    curRole = CyEGapRole.CENTRAL;
                }                
            }
            else
            {
                // Any non-profile operation mode is treated as HCI and gets the HCI library set.
                hci = true;
            }

            return GetLibraryList(curRole, hci);
        }

        /// <summary>
        /// Returns three entries, one per toolchain, for the chosen role. A role value not covered
        /// by the switch leaves the list empty.
        /// </summary>
        private IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> GetLibraryList(CyEGapRole gapRole, bool hci)
        {
            var resultList = new List<KeyValuePair<string, CyCustBuildTypeEnum>>();
            var extraLibs = new List<KeyValuePair<string, CyCustBuildTypeEnum>>();

            if (!hci)
            {
                switch (gapRole)
                {
                    case CyEGapRole.PERIPHERAL:
                        resultList = GetLibrarySet("gccBelmeRixStack_BLE_SOC_PERIPHERAL.a", "gccBelmeRixStack_BLE_SOC_PERIPHERAL.a", "mdkBelmeRixStack_BLE_SOC_PERIPHERAL.a");
                        break;
                    case CyEGapRole.CENTRAL:
                        resultList = GetLibrarySet("gccBelmeRixStack_BLE_SOC_CENTRAL.a", "gccBelmeRixStack_BLE_SOC_CENTRAL.a", "mdkBelmeRixStack_BLE_SOC_CENTRAL.a");
                        break;
                    case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                        resultList = GetLibrarySet("gccBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a", "gccBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a", "mdkBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a");
                        break;
                }
            }
            else
            {
                resultList = GetLibrarySet("gccBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a", "gccBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a", "mdkBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a");
            }
            resultList.AddRange(extraLibs);
            return resultList;
        }

        /// <summary>
        /// Pairs each library name with its build type: GCC, IAR and RealView (MDK), in that order.
        /// </summary>
        private List<KeyValuePair<string, CyCustBuildTypeEnum>> GetLibrarySet(string gccLib, string iarLib, string mdkLib)
        {
            return new List<KeyValuePair<string, CyCustBuildTypeEnum>>()
            {
                new KeyValuePair<string, CyCustBuildTypeEnum>(gccLib, CyCustBuildTypeEnum.CY_BUILD_GCC_A),
                new KeyValuePair<string, CyCustBuildTypeEnum>(iarLib, CyCustBuildTypeEnum.CY_BUILD_IAR_A),
                new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib, CyCustBuildTypeEnum.CY_BUILD_RealView_A)
            };
        }

        #endregion

        #region ICyContextMenuItemProvider_v1 Members

        /// <summary>
        /// Always yields the same two menu items, a tool launcher first and then help for this
        /// instance.
        /// </summary>
        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args)
        {
            yield return CyToolLauncherMenuItem.CreateCySmartMenuItem();
            yield return CyHelpLauncherMenuItem.CreateHelpMenuItem(args.InstQueryV1);
        }

        #endregion

        #region ICyDRCProvider_v1 Members

        /// <summary>
        /// Yields warnings and errors lazily. They cover the low-frequency clock source, an
        /// import-sharing setup with no file, and the Ble256v2 feature checks.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            if (args.TermQueryV1 != null)
            {
                // Follows the or_lfclk terminal two source steps up the clock tree. Any null link
                // along the way skips the clock check without a warning.
                var clocks = args.TermQueryV1.GetClockData("or_lfclk", "term1", 0);
                CyClockData clk = clocks.Count > 0 ? clocks[0] : null;

                if (clk != null)
                {
                    var sourceClock = args.TermQueryV1.GetSourceClockData(clk);
                    if (sourceClock != null)
                    {
                        var wcoClock = args.TermQueryV1.GetSourceClockData(sourceClock);
                        var useDeepSleep = CyParameters.GetValue<bool>(args.InstQueryV1, "UseDeepSleep");

                        if (wcoClock != null)
                        {
                            var isWcoClock = CyCustUtils.IsSourceP4WCO(wcoClock);
                            // Reduces to deep sleep enabled and either the source is not the WCO
                            // or its frequency is unknown; without deep sleep no warning is
                            // raised.
                            if ((useDeepSleep && !isWcoClock)
                                || (useDeepSleep && isWcoClock && !wcoClock.IsFrequencyKnown))
                            {
                                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.WARNING, ResourceGen.WcoError);
                            }
                        }
                    }
                }
            }

            var currConfig = new CyParameters(args.InstQueryV1);
            // Import sharing needs a path to the exported stack, so an empty or null path is
            // reported as an error.
            if (currConfig.BleConfiguration.IsSharingMode 
                && currConfig.BleConfiguration.SharingMode == CyESharingMode.ImportSharing
                && string.IsNullOrEmpty(currConfig.BleConfiguration.ImportFilepath))
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR, ResourceGen.ErrorEmptyStackDependency);
            }

            // Every error returned by the feature validation becomes its own DRC error, using its
            // message.
            var drcs = CyConfigValidation.DrcValidateBle256v2Features(currConfig.BleConfiguration, currConfig.Ble256v2);
            foreach(CyCustErr curErr in drcs)
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR, curErr.Message);
            }

            yield break;
        }

        #endregion

        #region IAlleMexLoaderSupport Members

        /// <summary>
        /// With no instance query it reports bootloader support as unavailable; otherwise the
        /// parameters decide.
        /// </summary>
        public CyCustErr IsBootloaderReady(ICyInstQuery_v1 query)
        {
            if (query == null)
            {
                return new CyCustErr(ResourceGen.MsgNoBootloaderSupport);
            }
            var parameters = new CyParameters(query);
            return parameters.IsBootloaderSupport();
        }

        #endregion

        #region ILanmeFenCodeCustomizer_v1 Members
        /// <summary>
        /// Start-up and linker symbols for each toolchain that an exporting project renames with
        /// BOOTLOADER_PREFIX. GetSharedSymbols exports the prefixed names and GetRenameSymbols maps
        /// each name to its prefixed form, so both read these same arrays.
        /// </summary>
        private static readonly string[] GccExtraSymbols = new string[] { "__cy_regions", "__cy_region_num", "__libc_init_array", "__bss_end__" };
        private static readonly string[] MdkExtraSymbols = new string[] { "Image$$DATA$$ZI$$Limit", "__main" };
        private static readonly string[] IarExtraSymbols = new string[] { "__iar_data_init3" };

        /// <summary>
        /// Translates the component's sharing mode into the tool's mode. A null query or an unknown
        /// value gives NONE_SHARING, and the result is always OK.
        /// </summary>
        public CyCustErr GetCodeSharingMode(ICyInstQuery_v1 query, out CyCodeSharingMode_v1 mode)
        {
            if (query == null)
            {
                mode = CyCodeSharingMode_v1.NONE_SHARING;
                return CyCustErr.OK;
            }

            var parameters = new CyParameters(query);
            switch (parameters.BleConfiguration.SharingMode)
            {
                case CyESharingMode.NoneSharing:
                    mode = CyCodeSharingMode_v1.NONE_SHARING;
                    break;
                case CyESharingMode.ExportSharing:
                    mode = CyCodeSharingMode_v1.EXPORT;
                    break;
                case CyESharingMode.ImportSharing:
                    mode = CyCodeSharingMode_v1.IMPORT;
                    break;
                default:
                    mode = CyCodeSharingMode_v1.NONE_SHARING;
                    break;
            }
            return CyCustErr.OK;
        }

        /// <summary>
        /// Ignores the query and always exports the combined central and peripheral SOC set.
        /// </summary>
        public CyCustErr GetSharedLibraries(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libraries)
        {
            libraries = GetLibraryList(CyEGapRole.PERIPHERAL_AND_CENTRAL, false);
            return CyCustErr.OK;
        }

        /// <summary>
        /// Each non-blank line of the embedded "export_symbols" text becomes three entries, one per
        /// build type, after trimming. The toolchain-specific extras follow with the prefix added.
        /// For example "__main" becomes "Bootloader___main" for RealView only.
        /// </summary>
        public CyCustErr GetSharedSymbols(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> symbols)
        {
            // Splitting on both CR and LF with empty entries removed handles CRLF and LF line
            // endings alike.
            string[] result = CyUtils.GetXml("export_symbols").Split(new char[] {'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            var buildSymbols = new List<KeyValuePair<string, CyCustBuildTypeEnum>>();
            for (int i = 0; i < result.Length; i++)
            {
                string symbol = result[i].Trim();
                buildSymbols.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(symbol, CyCustBuildTypeEnum.CY_BUILD_GCC_A));
                buildSymbols.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(symbol, CyCustBuildTypeEnum.CY_BUILD_IAR_A));
                buildSymbols.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(symbol, CyCustBuildTypeEnum.CY_BUILD_RealView_A));
            }
            for (int i = 0; i < GccExtraSymbols.Length; i++) 
            {
                buildSymbols.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + GccExtraSymbols[i], CyCustBuildTypeEnum.CY_BUILD_GCC_A));
            }
            for (int i = 0; i < MdkExtraSymbols.Length; i++) 
            {
                buildSymbols.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + MdkExtraSymbols[i], CyCustBuildTypeEnum.CY_BUILD_RealView_A));
            }
            for (int i = 0; i < IarExtraSymbols.Length; i++) 
            {
                buildSymbols.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + IarExtraSymbols[i], CyCustBuildTypeEnum.CY_BUILD_IAR_A));
            }

            symbols = buildSymbols;
            return CyCustErr.OK;
        }

        /// <summary>
        /// The only header shared is the stack header, whatever the instance settings.
        /// </summary>
        public CyCustErr GetSharedHeaders(ICyInstQuery_v1 query, out IEnumerable<string> headers)
        {
            var curHeaders = new string[] { "BLE_Stack.h" };
            headers = curHeaders;
            return CyCustErr.OK;
        }

        /// <summary>
        /// Only import sharing has an imported CSA file; other modes return an empty string.
        /// </summary>
        public CyCustErr GetImportedCSAFile(ICyInstQuery_v1 query, out string csaFile)
        {
            var parameters = new CyParameters(query);
            csaFile = parameters.BleConfiguration.SharingMode == CyESharingMode.ImportSharing ? parameters.BleConfiguration.ImportFilepath : string.Empty;
            return CyCustErr.OK;
        }
        
        #endregion

        #region ILanmeFenRenameCodeCustomizer_v1 Members

        /// <summary>
        /// Only an exporting instance renames symbols. It produces seven pairs from the three
        /// arrays, each mapping the plain name to the prefixed name for one build type. All other
        /// modes return an empty list.
        /// </summary>
        public CyCustErr GetRenameSymbols(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>> renameSymbols)
        {
            var parameters = new CyParameters(query);
            if (parameters.BleConfiguration.SharingMode != CyESharingMode.ExportSharing)
            {
                renameSymbols = new List<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>>();
                return CyCustErr.OK;
            }

            var symbols = new List<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>>();
            for (int i = 0; i < GccExtraSymbols.Length; i++)
            {
                symbols.Add(new KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>(GccExtraSymbols[i], new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + GccExtraSymbols[i], CyCustBuildTypeEnum.CY_BUILD_GCC_A)));
            }
            for (int i = 0; i < MdkExtraSymbols.Length; i++)
            {
                symbols.Add(new KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>(MdkExtraSymbols[i], new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + MdkExtraSymbols[i], CyCustBuildTypeEnum.CY_BUILD_RealView_A)));
            }
            for (int i = 0; i < IarExtraSymbols.Length; i++)
            {
                symbols.Add(new KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>(IarExtraSymbols[i], new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + IarExtraSymbols[i], CyCustBuildTypeEnum.CY_BUILD_IAR_A)));
            }
            renameSymbols = symbols;
            return CyCustErr.OK;
        }

        #endregion

        #region ICyPropertyBundleProvider_v1 Members

        /// <summary>
        /// Always advertises a single bundle ID.
        /// </summary>
        public IEnumerable<string> GetProvidedBundleIDs(ICyProvidedBundleIDsArgs_v1 args)
        {
            yield return BUNDLE_ID_CHECKSUM_EXCLUDE_SIZE;
        }
        
        /// <summary>
        /// Returns null unless the component is in profile mode with bonding enabled. Otherwise it
        /// returns one CHECKSUM_EXCLUDE_SIZE value computed from the profile and the maximum number
        /// of bonded devices.
        /// </summary>
        public CyPropertyBundleData GetPropertyBundle(ICyProvidedBundleArgs_v1 args)
        {
            var parameters = new CyParameters(args.InstQuery_v1);
            if (!parameters.BleConfiguration.IsProfileMode 
                || parameters.BleConfiguration.GapConfiguration.SecurityConfig.Bonding != CyEBonding.BONDING)
            {
                return null;
            }

            uint excudeSize = CyProfileData.CalculateChecksumExcudeSize(parameters.BleConfiguration.Profile, parameters.BleConfiguration.GapConfiguration.SecurityConfig.MaxBondedDevices);
            var data = new CyPropertyBundleData(args.BundleID);
            data.Add(BUNDLE_PARAM_CHECKSUM_EXCLUDE_SIZE, excudeSize);
            return data;
        }

        /// <summary>
        /// Added in front of the toolchain extra symbols in both the exported list and the rename
        /// map.
        /// </summary>
        private const string BOOTLOADER_PREFIX = "Bootloader_";
        /// <summary>
        /// Key of the single value stored in the bundle that GetPropertyBundle returns.
        /// </summary>
        private const string BUNDLE_PARAM_CHECKSUM_EXCLUDE_SIZE = "CHECKSUM_EXCLUDE_SIZE";
        /// <summary>
        /// The ID advertised by GetProvidedBundleIDs and used for that bundle.
        /// </summary>
        private const string BUNDLE_ID_CHECKSUM_EXCLUDE_SIZE = "CHECKSUM_EXCLUDE_SIZE_BUNDLE";
        
        #endregion        
    }
}
