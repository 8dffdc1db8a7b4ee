using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_v3_10.Tabs;
using BLE_v3_10.Profiles;
using BLE_v3_10.Utils;
using NorleNo.Toolkit;
using BLE_v3_10.API_Generation;
using System.Xml;
using System.Xml.Serialization;

namespace BLE_v3_10
{
    /// <summary>
    /// Design-tool plug-in for the BLE component: API filtering and macros, tabbed editor, tooltip,
    /// stack library choice, DRCs, bootloader readiness, code-sharing symbols and headers, and the
    /// checksum property bundle.
    /// </summary>
    [CyCompDevCustomizerAttribute()]
    public class CyCustomizer : ICyAPICustomize_v1, ICyParamEditHook_v1,
                ICyToolTipCustomize_v1, ICyLibraryCustomize_v1, ICyContextMenuItemProvider_v1,
                ICyDRCProvider_v1, IAlleMexLoaderSupport, ICyPropertyBundleProvider_v1, ILanmeFenRenameCodeCustomizer_v1, ILanmeFenCodeCustomizer_v1
    {



        #region ICyAPICustomize_v1 implementation
        /// <summary>
        /// Builds the file list the generator keeps and gives every kept file one shared macro
        /// dictionary. The output can be shorter than the input, since files the configuration does
        /// not need are dropped.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery, IEnumerable<CyAPICustomizer> apis)
        {
            //Get API List from input
            List<CyAPICustomizer> customizerInputList = new List<CyAPICustomizer>(apis);

            //Declare Output List
            List<CyAPICustomizer> customizerOutputList = new List<CyAPICustomizer>();

            // Create Empty Global Dictuinary to be able to use filter 
            // Load API files structure, Filter API and register all Global Macros before Code transformation
            Dictionary<string, string> macroDic = new Dictionary<string, string>();
            // With no input files the dictionary stays a new, unshared one, so the macros added
            // below reach no file.
            if (customizerInputList.Count > 0)
            {
                // All files share the first file's dictionary object, so macros added here are
                // seen by every file. Adding a key that is already there throws, so code parameter
                // names must not collide with existing global macros or with "PsvpDevice".
                macroDic = customizerInputList[0].MacroDictionary; //rest files will need same global directory to be copied as they will be in the same component so we have to only fill it once
            }

            // Create BLE Parameters for available Component 
            var param = new CyParameters(query);

            // Create BLE Code Generator for current Test
            var cg = new CyApiCodeGen(param.BleConfiguration);

            // Filtering API to restrict source files 
            customizerOutputList = FilterAPI(customizerInputList, param);


            // Adding Global Code_Sub Parameters
            foreach (KeyValuePair<string, string> pair in cg.CodeParameterDictionary)
                macroDic.Add(pair.Key, pair.Value);

            //Adding PSVP type information
            macroDic.Add("PsvpDevice",GetCurrentDeviceType(query)); 
            
            // Assigning created Global Dictionary to all Customizer API's
            for (int c = 0; c < customizerOutputList.Count; c++)
                customizerOutputList[c].MacroDictionary = macroDic;


            // Each output customizer now points at the same dictionary instance; changing it
            // through one file changes it for all of them.
            return customizerOutputList;
        }



        /// <summary>
        /// Filtering list of all *.c and *.h files in component with input from Customizare File List
        /// </summary>
        /// <param name="inputCustomizers"> List of All files inside Component</param>
        /// <param name="parameters">Ble configuration settings </param>
        /// <returns> Filtered Output customizers  </returns>
        static List<CyAPICustomizer> FilterAPI(List<CyAPICustomizer> inputCustomizers,CyParameters parameters)
        {
            // The XML resource lists which source files belong to which service; if it fails to
            // deserialize, no filtering can happen.
            string content = CyUtils.GetXml("api_file_list"); //Get API file structure inside Resources
            CyApiFileList ApiFileList = CyUtils.Deserialize<CyApiFileList>(content); //Load File Loading Xml Content into ApiFileList Structure to This Class

            // Stays empty in any mode that is not connectable profile mode, so the filter then
            // gets no service list to match against.
            List<CyProfileTreeItem> allServices = new List<CyProfileTreeItem>();
            if (parameters.BleConfiguration.IsProfileConnectableMode)
            {
                //generate list of files to include with acording to actual project configuration
                allServices = parameters.BleConfiguration.Profile.GetAllServices();
            }

            //Filtering API to restrict source files according to customizer settings
            List<CyAPICustomizer> outputCustomizers = ApiFileList.Filter(inputCustomizers, allServices);
            // The returned list is a subset of the input and drives which files are generated.
            return outputCustomizers;
        }

        /// <summary>
        /// Returns a C literal string, "1u" or "0u", that is stored as the "PsvpDevice" macro.
        /// </summary>
        string GetCurrentDeviceType(ICyInstQuery_v1 instQuery)
        {
            // The result is "1u" only when a JTAG ID is available and equals this one exact value;
            // if no ID is available the result is always "0u".
            bool cs48 = (instQuery.DeviceQuery.JTagIDAvailable && instQuery.DeviceQuery.JTagID == 0x130011A3u);
            if (!cs48)
            {
                return "0u";
            }
            return "1u";
        }

        #endregion


        #region ICyParamEditHook_v1

        /// <summary>
        /// Customized Tabbed form. To create a custom editor, first you must create an editor by using the 
        /// <see cref="NorleNo.Extensions.Gde.ICyInstEdit_v1.CreateTabbedParamEditor()">CreateTabbedParamEditor</see>.
        /// and then walking you through the design.
        /// </summary>
        /// <param name="edit">An artifact of the parameter editor of the component</param>
        /// <param name="termQuery">The terminal hook is used to query the component about details of its terminals.
        /// For example, to get information about the number of wires attached to the input terminal</param>
        /// <param name="mgr">An object that provides an interface to the GDE's expression manager. This is a rare interface 
        /// and probably will not be used by many customizers</param>
        /// <returns>The end result of commiting or not commiting the parameter choices you made during your edit session</returns>
        public DialogResult EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            // Init parameter helper class.
            var params_ = new CyParameters(edit);
            
            // Create tabs.
            var generalTab = new CyGeneralTab(params_);
            // All tabs share one CyParameters instance, so a change made through one tab is seen
            // by the others.
            var profilesTab = new CyProfilesTab(params_);
            var GAPSettingsTab = new CyGAPSettingsTab(params_);
            var l2capTab = new CyL2capTab(params_);
            var advancedTab = new CyAdvancedTab(params_);

            // Create and show the tab dialog.
            var custTabDlg = edit.CreateTabbedParamEditor();
            // This must be set before the dialog is shown, and ParamEditor must be assigned before
            // any tab reacts to an edit.
            custTabDlg.UseBigEditor = true;
            // Tabs reach the editor through the parameters object, so this assignment has to come
            // before UpdateTabVisibility and UpdateUI.
            params_.ParamEditor = custTabDlg;

            // Creating the delegate to call with UpdateParams
            var generalUpdateParams = new CyParamExprDelegate(delegate (ICyParamEditor custEditor, CyCompDevParam param)
        {
            // Only these two parameters affect the General tab, so other edits on that tab do not
            // reload it.
            if(param.Name == "HalBaudRate" || param.Name == "UseDeepSleep")
            {
                // GlobalEditMode is turned off while values are reloaded so the UI refresh does
                // not write the same values back into parameters and start a feedback loop. It
                // must be turned back on afterwards, otherwise later user edits are ignored.
                params_.GlobalEditMode = false;

                // Both values are reloaded before the tab redraws so the baud rate UI reflects the
                // new deep-sleep setting too.
                params_.LoadBaudRate();
                params_.LoadUseDeepSleep();
                
                generalTab.UpdateBaudRate();
                
                params_.GlobalEditMode = true;
            }
        });

        // Creating the delegate to call with UpdateParams
        var gapUpdateParams = new CyParamExprDelegate(delegate (ICyParamEditor custEditor, CyCompDevParam param)
        {
            // Matched by tab name, so any parameter shown on the GAP tab triggers a full reload of
            // the GAP settings.
            if (param.TabName == GAPSettingsTab.TabName)
            {
                params_.GlobalEditMode = false;

                params_.LoadGAPSeparateParams(params_.BleConfiguration.GapConfiguration);

                GAPSettingsTab.UpdateUI();
                params_.GlobalEditMode = true;
            }
        });

        // Creating the delegate to call with UpdateParams
        var l2capUpdateParams = new CyParamExprDelegate(delegate (ICyParamEditor custEditor, CyCompDevParam param)
        {
            // Same reload pattern as the GAP tab: edit mode off, reload, redraw, edit mode back
            // on.
            if (param.TabName == l2capTab.TabName)
            {
                //do not allow to call this function when the global edit mode is disabled
                params_.GlobalEditMode = false;

                params_.LoadL2capParams();

                l2capTab.UpdateUI();
                params_.GlobalEditMode = true;
            }
        });

            // Creating the delegate to call with UpdateParams
        var advancedUpdateParams = new CyParamExprDelegate(delegate (ICyParamEditor custEditor, CyCompDevParam param)
        {
            // Any parameter on the Advanced tab reloads deep-sleep and PA control before the tab
            // redraws.
            if (param.TabName == advancedTab.TabName)
            {
                params_.GlobalEditMode = false;

                // Initialize this param due to our code can't set default value for it to avoid
                // design save for all PSoCs.
                params_.LoadUseDeepSleep();
                params_.LoadEnablePAControl();
                advancedTab.UpdateUI();
                
                params_.GlobalEditMode = true;  
            }
        });

        // Creating the delegate to call with UpdateParams
        var profilesUpdateParams = new CyParamExprDelegate(delegate (ICyParamEditor custEditor, CyCompDevParam param)
        {
        });

        //Initialize the custom form that will be displayed as a custom tab in parameter editor
        custTabDlg.AddCustomPage(ResourceGen.GeneralTabDisplayName, (ICyParamEditingControl)generalTab,
            generalUpdateParams, generalTab.TabName);

        // The Profiles tab gets an empty update delegate, so expression edits never refresh it
        // from here.
        custTabDlg.AddCustomPage(ResourceGen.ProfilesTabDisplayName, (ICyParamEditingControl)profilesTab,
                profilesUpdateParams, profilesTab.TabName);

        custTabDlg.AddCustomPage(ResourceGen.GapSettingsTabDisplayName, (ICyParamEditingControl)GAPSettingsTab,
               gapUpdateParams, GAPSettingsTab.TabName);

        custTabDlg.AddCustomPage(ResourceGen.L2capTabDisplayName, (ICyParamEditingControl)l2capTab,
                     l2capUpdateParams, l2capTab.TabName);

        custTabDlg.AddCustomPage(ResourceGen.AdvancedTabDisplayName, (ICyParamEditingControl)advancedTab,
        advancedUpdateParams, advancedTab.TabName);

        // The built-in page holds the parameters that no custom tab shows.
        custTabDlg.AddDefaultPage(ResourceGen.BuiltInTabDisplayName, "Built-in");


            // Call to set initial visibility
            params_.UpdateTabVisibility();

            // Initialize UI here.
            generalTab.UpdateUI();
            // The Profiles tab is not refreshed here, unlike the other custom tabs.
            GAPSettingsTab.UpdateUI();
            l2capTab.UpdateUI();
            advancedTab.UpdateUI();

            // Edit mode is turned on only after the first UpdateUI calls, so the initial fill of
            // the controls is not written back as user edits.
            params_.GlobalEditMode = true;

            // Showing of the dialog.
            DialogResult DR = custTabDlg.ShowDialog();

            return DR;
        }
        /// <summary>
        /// False is required for customized parameter editor to always be displayed whenever the component is dragged 
        /// and dropped onto the design canvas, regardless if Quick Config is on or off.
        /// </summary>
        public bool EditParamsOnDrop { get { return false; } }

        /// <summary>
        /// In this function we are request from Customizer to show custom schematic dialog
        /// </summary>
        /// <returns> in this case we want to return editor for schematic parameters</returns>
        public CyCompDevParamEditorMode GetEditorMode()
        {
            // COMPLETE makes the tool show the full custom editor rather than a reduced one.
            return CyCompDevParamEditorMode.COMPLETE;
        }

        #endregion


        #region ICyToolTipCustomize_v1 implementation
        /// <summary>
        /// Customization of Tooltip text.
        /// </summary>
        /// <param name="query">An artifact of the parameter editor of the component</param>
        /// <param name="termQuery">Provides information for the associate terminals</param>
        /// <returns>New tooltip text</returns>
        public string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            // Create parameters wrapper.
            var parameters = new CyParameters(query);

            // Create target tooltip.
            var sbMessage = new StringBuilder();
            // The default text comes first, then a parameters section whose lines are indented
            // with tabs.
            sbMessage.Append(query.DefaultToolTipText);

            // Get and Append parameters tooltip text.
            sbMessage.AppendLine(ResourceGen.TooltipParametersStr);
            sbMessage.Append("\t");
            // Every line break inside the text is followed by a tab, so a multi-line summary stays
            // indented under the heading.
            sbMessage.AppendLine(GetTooltipText(parameters).Replace(Environment.NewLine, Environment.NewLine + "\t"));

            return sbMessage.ToString();
        }
        private string GetTooltipText(CyParameters parameters)
        {
            string tooltipMessage;

            // Only profile and HCI modes have a summary; any other mode gives an empty string,
            // leaving just the heading.
            switch (parameters.BleConfiguration.OperationMode)
            {
                case CyEOperationMode.Profile:
                case CyEOperationMode.Profile_HCI:
                    {
                        // Getting required data.
                        var profileName = parameters.BleConfiguration.Profile.DisplayName;
                        var roleName = parameters.BleConfiguration.Profile.GetProfileRoleTitle();
                        var gapRoleList = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles);
                        // The indexer throws KeyNotFoundException if the profile's GAP role has no
                        // entry in the description map.
                        var gapRoleName = gapRoleList[parameters.BleConfiguration.Profile.GapRole];

                        // Creating tooltip text template.
                        tooltipMessage = String.Format(ResourceGen.TooltipParametersTextProfile, profileName, roleName, gapRoleName);
                    } break;
                case CyEOperationMode.HCI:
                    {
                        tooltipMessage = String.Format(ResourceGen.TooltipParametersTextHci, parameters.BleConfiguration.HciConfiguration.BaudRate);
                    } break;
                default:
                    {
                        tooltipMessage = "";
                    } break;
            }

            return tooltipMessage;
        }
        #endregion

        #region ICyLibrary_v1 implementation


        /// <summary>
        /// We use this function to replace precompiled with different CYWare library. 
        /// Library is chosen by GAP role
        /// </summary>
        /// <param name="args">An instance queery for parameters for current component instance</param>
        /// <param name="libs">A dicitonary of libraries that are user pairs by default . Key -is Library file name , The value is a CyCustBuildTypeEnum corresponding to compiler </param>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> CustomizeLibraryList(ICyLibraryCustomizeArgs_v1 args, IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libs)
        {
            // With no instance query there are no parameters to read, so the result is an empty
            // list and no stack library is linked.
            if (args.InstQuery == null)
                return new List<KeyValuePair<string, CyCustBuildTypeEnum>>();

            var param = new CyParameters(args.InstQuery);

            // Peripheral is the default when profile mode finds neither role.
            var gapRole = CyEGapRole.PERIPHERAL;
            var hci = false;

            if (param.BleConfiguration.IsProfileMode)
            {
                var profile = param.BleConfiguration.Profile;

                // Because && binds tighter than ||, sharing mode alone forces the combined library
                // whatever the profile's roles are.
                if (profile.IsGapRolePeripheral() && profile.IsGapRoleCentral() || param.BleConfiguration.IsSharingMode)
                {
                    gapRole = CyEGapRole.PERIPHERAL_AND_CENTRAL;
                }
                else if (profile.IsGapRolePeripheral())
                {
                    gapRole = CyEGapRole.PERIPHERAL;
                }
                else if (profile.IsGapRoleCentral())
                {
                    gapRole = CyEGapRole.CENTRAL;
                }
            }
            else
            {
                // Any mode that is not profile mode links the HCI library, and the GAP role is
                // then ignored.
                hci = true;
            }

            return GetLibraryList(gapRole, hci);
        }

        /// <summary>
        /// This method defines list of library names to use in build for specific compiler. 
        /// </summary>
        /// <param name="gapRole">Defines GAP role used in design. </param>
        /// <param name="hci">Deines hci usage in design.</param>
        /// <returns>Returns list of library names to use. </returns>
        private IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> GetLibraryList(CyEGapRole gapRole, bool hci)
        {
            // GCC gets its own archive; both Keil entries use the same mdk archive.
            var peripheralLibs = new List<KeyValuePair<string, CyCustBuildTypeEnum>>
            {
                new KeyValuePair<string, CyCustBuildTypeEnum>("gccBelmeRixStack_BLE_SOC_PERIPHERAL.a", CyCustBuildTypeEnum.ARMGCC), 
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_BLE_SOC_PERIPHERAL.a", CyCustBuildTypeEnum.ARMKeilC5),
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_BLE_SOC_PERIPHERAL.a", CyCustBuildTypeEnum.ARMKeilC6)
            };

            var centralLibs = new List<KeyValuePair<string, CyCustBuildTypeEnum>>
            {
                new KeyValuePair<string, CyCustBuildTypeEnum>("gccBelmeRixStack_BLE_SOC_CENTRAL.a", CyCustBuildTypeEnum.ARMGCC), 
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_BLE_SOC_CENTRAL.a", CyCustBuildTypeEnum.ARMKeilC5),
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_BLE_SOC_CENTRAL.a", CyCustBuildTypeEnum.ARMKeilC6)
            };

            var bothRoles = new List<KeyValuePair<string, CyCustBuildTypeEnum>>
            {
                new KeyValuePair<string, CyCustBuildTypeEnum>("gccBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a", CyCustBuildTypeEnum.ARMGCC), 
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a", CyCustBuildTypeEnum.ARMKeilC5),
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a", CyCustBuildTypeEnum.ARMKeilC6)
            };

            var hciLibs = new List<KeyValuePair<string, CyCustBuildTypeEnum>>
            {
                new KeyValuePair<string, CyCustBuildTypeEnum>("gccBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a", CyCustBuildTypeEnum.ARMGCC), 
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a", CyCustBuildTypeEnum.ARMKeilC5),
                new KeyValuePair<string, CyCustBuildTypeEnum>("mdkBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a", CyCustBuildTypeEnum.ARMKeilC6)
            };


            // Exactly one of the lists below is returned; the choice depends on the HCI flag and
            // the GAP role.
            if (!hci)
                switch (gapRole)
                {
                    case CyEGapRole.PERIPHERAL:
                        return peripheralLibs;
                    case CyEGapRole.CENTRAL:
                        return centralLibs;
                    case CyEGapRole.PERIPHERAL_AND_CENTRAL:
                        return bothRoles;
                    default:
                        // Any other role value produces an empty list, so nothing is linked.
                        return new Dictionary<string, CyCustBuildTypeEnum>();
                }
            else
                return hciLibs;
        }



        #endregion

        #region ICyContextMenuItemProvider_v1 implementation
        /// <summary>
        /// Implementation of "Load Profile" and "Get Help" item actions in context menu.
        /// </summary>
        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args)
        {
            // Lazy iteration: the second item's call runs only when the caller asks for it.
            yield return CyToolLauncherMenuItem.CreateCySmartMenuItem();
            yield return CyHelpLauncherMenuItem.CreateHelpMenuItem(args.InstQueryV1);
        }

        #endregion

        #region ICyDRCProvider_v1 Implementation
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            if (args.TermQueryV1 != null)
            {
                // Follows the clock chain from the BLE LF clock input, through the LF clock, to
                // that clock's source. A null at any step skips the WCO warning.
                List<CyClockData> clkdataList = args.TermQueryV1.GetClockData("or_lfclk", "term1", 0);
                CyClockData belmeRixClk = clkdataList.Count > 0 ? clkdataList[0] : null;
                if (belmeRixClk != null)
                {
                    CyClockData lfClk = args.TermQueryV1.GetSourceClockData(belmeRixClk);
                    if (lfClk != null)
                    {
                        CyClockData lfClkSrc = args.TermQueryV1.GetSourceClockData(lfClk);

                        // The deep sleep will be enabled by default (customer can disable it).
                        bool deepSleep = CyParameters.GetValue<bool>(args.InstQueryV1, "UseDeepSleep");

                        if (lfClkSrc != null)
                        {
                            //Check for WCO requirements on parameter Use_Deep_Sleep in General Tab
                            bool isSourceWCO = NorleNo.Extensions.Common.CyCustUtils.IsSourceP4WCO(lfClkSrc);
                            // The warning fires when deep sleep is on and the LF source is not the
                            // WCO, or is the WCO with an unknown frequency. With deep sleep off it
                            // never fires.
                            if ((deepSleep && !isSourceWCO)
                                || (deepSleep && isSourceWCO && !lfClkSrc.IsFrequencyKnown))
                            {
                                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.WARNING_DRC, ResourceGen.WcoError);
                            }
                        }
                    }
                }
            }


            // These checks run even when there is no terminal query.
            var parameters = new CyParameters(args.InstQueryV1);

            // Import sharing needs a CSA file path; an empty one blocks the build with an error.
            if (parameters.BleConfiguration.IsSharingMode
                && (parameters.BleConfiguration.SharingMode == CyESharingMode.ImportSharing)
                && string.IsNullOrEmpty(parameters.BleConfiguration.ImportFilepath))
            {
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR_DRC,
                    ResourceGen.ErrorEmptyStackDependency);
            }

            // Check BLE256v2 configuration DRC.
            var errors = CyConfigValidation.DrcValidateBle256v2Features(parameters.BleConfiguration, parameters.Ble256v2);
            for (var i = 0; i < errors.Count; i++)
            {
                // Each validation failure becomes its own error DRC.
                yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR_DRC, errors[i].Message);
            }
        }
        #endregion

        #region IAlleMexLoaderSupport Implementation
        /// <summary>
        /// Implementation of IAlleMexLoaderSupport interface method. 
        /// </summary>
        /// <param name="query">Provides interface to retrieve component parameters.</param>
        /// <returns></returns> 
        public CyCustErr IsBootloaderReady(ICyInstQuery_v1 query)
        {
            // With no instance query the answer is "not supported", returned as an error value
            // rather than an exception.
            if (query == null)
            {
                // Covering query=null case. Other options - throw new exception, assert.
                return new CyCustErr(ResourceGen.MsgNoBootloaderSupport);
            }

            var param = new CyParameters(query);
            return param.IsBootloaderSupport();
        }
        #endregion

        #region ILanmeFenCodeCustomizer_v1 Implementation
              
        // Symbols required on e2 build (mdk, gcc, iar)
        static readonly string[] GccExtraSymbols = new[] { "__cy_regions", "__cy_region_num", "__libc_init_array", "__bss_end__" };
        /// <summary>
        /// In GetSharedSymbols and GetRenameSymbols these symbols are tagged ARMKeilC6.
        /// </summary>
        static readonly string[] MdkExtraSymbols = new[] { "Image$$DATA$$ZI$$Limit", "__main" };
        /// <summary>
        /// Although these are listed as IAR symbols, they are tagged ARMKeilC5 when used.
        /// </summary>
        static readonly string[] IarExtraSymbols = new[] { "__iar_data_init3" };

        /// <summary>
        /// Prefix added to the extra symbols; in export mode each plain name is mapped to its
        /// prefixed form.
        /// </summary>
        const string BOOTLOADER_PREFIX = "Bootloader_";

        /// <summary>
        /// [ILanmeFenCodeCustomizer_v1] Virtual method to get output code sharing mode, either none, export or import sharing.
        /// </summary>
        /// <param name="query">Component's instance query. May be null.</param>
        /// <param name="mode">Component's code sharing mode.</param>
        /// <returns>OK - if no error occurred.</returns>
        public CyCustErr GetCodeSharingMode(ICyInstQuery_v1 query, out CyCodeSharingMode_v1 mode)
        {
            // A null query means no sharing, and the call still reports OK.
            if (query == null)
            {
                mode = CyCodeSharingMode_v1.NONE;
                return CyCustErr.OK;
            }

            var param = new CyParameters(query);
            switch (param.BleConfiguration.SharingMode)
            {
                case CyESharingMode.ExportSharing:
                    mode = CyCodeSharingMode_v1.EXPORT;
                    break;
                case CyESharingMode.ImportSharing:
                    mode = CyCodeSharingMode_v1.IMPORT;
                    break;
                default:
                    mode = CyCodeSharingMode_v1.NONE;
                    break;
            }

            return CyCustErr.OK;
        }

        /// <summary>
        /// [ILanmeFenCodeCustomizer_v1] Virtual method to get a list of libraries to be built with user code. This requires CustomizeLibraryList implementation.
        /// </summary>
        /// <param name="query">Component's instance query. May be null.</param>
        /// <param name="libraries">Libraries' paths with build targets.</param>
        /// <returns>OK - if no error occurred.</returns>
        public CyCustErr GetSharedLibraries(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libraries)
        {
            // Always the combined peripheral and central SoC libraries, whatever the instance's
            // role, so shared code covers both roles.
            libraries = GetLibraryList(CyEGapRole.PERIPHERAL_AND_CENTRAL, false);
            return CyCustErr.OK;
        }

        /// <summary>
        /// [ILanmeFenCodeCustomizer_v1] Virtual method to get a list of required external symbols.
        /// Parameter build specifies the source of the requirements as the build type corresponding to compiler.
        /// </summary>
        /// <param name="query">Component's instance query. May not be null.</param>
        /// <param name="symbols">Symbols with build target.</param>
        /// <returns>OK - if no error occurred.</returns>
        public CyCustErr GetSharedSymbols(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> symbols)
        {
            // One symbol per line; blank lines are dropped and each entry is trimmed. Each symbol
            // is added for all three build types.
            var content = CyUtils.GetXml("export_symbols");
            var symbolList = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            var results = new List<KeyValuePair<string, CyCustBuildTypeEnum>>();

            foreach (var item in symbolList)
            {
                var symbol = item.Trim();
                results.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(symbol, CyCustBuildTypeEnum.ARMGCC));
                results.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(symbol, CyCustBuildTypeEnum.ARMKeilC5));
                results.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(symbol, CyCustBuildTypeEnum.ARMKeilC6));
            }

            // Adding extra symbols
            for (int i = 0; i < GccExtraSymbols.Length; i++)
            {
                // The extra symbols are added with the prefix already applied, which matches the
                // rename targets in GetRenameSymbols.
                results.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + GccExtraSymbols[i], CyCustBuildTypeEnum.ARMGCC));
            }

            for (var i = 0; i < MdkExtraSymbols.Length; i++)
            {
                results.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + MdkExtraSymbols[i], CyCustBuildTypeEnum.ARMKeilC6));
            }

            for (var i = 0; i < IarExtraSymbols.Length; i++)
            {
                results.Add(new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + IarExtraSymbols[i], CyCustBuildTypeEnum.ARMKeilC5));
            }

            symbols = results;
            return CyCustErr.OK;
        }
        
        /// <summary>
        /// [ILanmeFenCodeCustomizer_v1] Virtual method to get a list of required exported headers.
        /// </summary>
        /// <param name="query">Component's instance query. May not be null.</param>
        /// <param name="headers">Headers paths.</param>
        /// <returns>OK - if no error occurred.</returns>
        public CyCustErr GetSharedHeaders(ICyInstQuery_v1 query, out IEnumerable<string> headers)
        {
            // List of headers to be translated into #ifdef in automatically generated file USER_CODE_OPTIONS.h.
            var exportHeaders = new[] { @"BLE_Stack.h" };

            // Every entry becomes an #ifdef in USER_CODE_OPTIONS.h.
            headers = exportHeaders;

            return CyCustErr.OK;
        }

        /// <summary>
        /// [ILanmeFenCodeCustomizer_v1] Virtual method to get path to the CSA file associated with this component.
        /// Empty string means that the CSA file doesn't exist.
        /// </summary>
        /// <param name="query">Component's instance query. May not be null.</param>
        /// <param name="csaFile">Path to CSA file.</param>
        /// <returns>OK - if no error occurred.</returns>
        public CyCustErr GetImportedCSAFile(ICyInstQuery_v1 query, out string csaFile)
        {
            var param = new CyParameters(query);

            // An empty string means "no CSA file", so any mode other than import sharing reports
            // none.
            csaFile = (param.BleConfiguration.SharingMode == CyESharingMode.ImportSharing) ?
                param.BleConfiguration.ImportFilepath : string.Empty;

            return CyCustErr.OK;
        }
        
        /// <summary>
        /// [ILanmeFenRenameCodeCustomizer_v1] Virtual method to get map of symbols to be renamed.
        /// This method also requires to implement GetSharedSymbols.
        /// </summary>
        /// <param name="query">Component's instance query. May not be null.</param>
        /// <param name="renameSymbols">Symbols to be renamed.</param>
        /// <returns>OK - if no error occurred.</returns>
        public CyCustErr GetRenameSymbols(ICyInstQuery_v1 query, out IEnumerable<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>> renameSymbols)
        {
            var param = new CyParameters(query);

            // Symbols are renamed only when exporting; other modes return an empty map.
            if(param.BleConfiguration.SharingMode != CyESharingMode.ExportSharing)
            {
                renameSymbols = new List<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>>();
                return CyCustErr.OK;
            }

            var extraSymbols = new List<KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>>();

            foreach(var gcc in GccExtraSymbols)
            {
                // Maps the plain name to the prefixed name for that build type. The set must stay
                // in step with the prefixed symbols from GetSharedSymbols.
                extraSymbols.Add(new KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>(gcc, new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + gcc, CyCustBuildTypeEnum.ARMGCC)));
            }

            foreach (var mdk in MdkExtraSymbols)
            {
                extraSymbols.Add(new KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>(mdk, new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + mdk, CyCustBuildTypeEnum.ARMKeilC6)));
            }

            foreach (var iar in IarExtraSymbols)
            {
                extraSymbols.Add(new KeyValuePair<string, KeyValuePair<string, CyCustBuildTypeEnum>>(iar, new KeyValuePair<string, CyCustBuildTypeEnum>(BOOTLOADER_PREFIX + iar, CyCustBuildTypeEnum.ARMKeilC5)));
            }
         
            renameSymbols = extraSymbols;
            return CyCustErr.OK;
        }
        #endregion

        #region ICyPropertyBundleProvider_v1 Implementation
        /// <summary>
        /// Key inside the bundle; the bundle ID below names the bundle that carries it.
        /// </summary>
        const string BUNDLE_PARAM_CHECKSUM_EXCLUDE_SIZE = "CHECKSUM_EXCLUDE_SIZE";
        const string BUNDLE_ID_CHECKSUM_EXCLUDE_SIZE = "CHECKSUM_EXCLUDE_SIZE_BUNDLE";

        /// <summary>
        ///GAP lets BLE stack issue this property with checksum value. 
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public IEnumerable<string> GetProvidedBundleIDs(ICyProvidedBundleIDsArgs_v1 args)
        {
            yield return BUNDLE_ID_CHECKSUM_EXCLUDE_SIZE;
        }

        /// <summary>
        /// Implementation of the interface, we return only one parameter, and computer calculates checksum value in this virtual method.
        /// This value will be send to bootloader if .cyacd file is created.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public CyPropertyBundleData GetPropertyBundle(ICyProvidedBundleArgs_v1 args)
        {
            var param = new CyParameters(args.InstQuery_v1);

            // The bundle is returned only in profile mode with NO_BONDING; in every other case the
            // result is null.
            if (!param.BleConfiguration.IsProfileMode || param.BleConfiguration.GapConfiguration.SecurityConfig.Bonding != CyEBonding.NO_BOND)
                return null;

            // The size depends on the profile and the maximum number of bonded devices, so
            // changing either changes the value sent.
            UInt32 checksumExcludeSize = CyProfileData.CalculateChecksumExcudeSize(param.BleConfiguration.Profile, param.BleConfiguration.GapConfiguration.SecurityConfig.MaxBondedDevices);
            var result = new CyPropertyBundleData(args.BundleID);
            result.Add(BUNDLE_PARAM_CHECKSUM_EXCLUDE_SIZE, checksumExcludeSize);
            return result;
        }
        #endregion
    }
}
