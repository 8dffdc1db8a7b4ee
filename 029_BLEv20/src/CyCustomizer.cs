using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Toolkit;

using BLE_v2_0.Tabs;
using BLE_v2_0.Utils;
using BLE_v2_0.Profiles;
using BLE_v2_0.API_Generation;

namespace BLE_v2_0
{
    [CyCompDevCustomizer()]
    public class CyCustomizer : ICyAPICustomize_v1, ICyParamEditHook_v1, ICyToolTipCustomize_v1, ICyLibraryCustomize_v1, ICyContextMenuItemProvider_v1, ICyDRCProvider_v1, IAlleMexLoaderSupport
    {
        private static CyParamExprDelegate m_paramExprDelegate;

        #region ICyAPICustomize THROUGH THE LATEST VERSION OF ICyAPICustomize_v2 Members

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyInstQuery_v1 query,
            ICyTerminalQuery_v1 termQuery,
            IEnumerable<CyAPICustomizer> apis)

        {

            // Create a list from this read only IEnumerable
            // This customizes ALL files
            List<CyAPICustomizer> cyapicustomizerList = new List<CyAPICustomizer>(apis);
            // make list of CyAPICustomizers to return after we revome
            // files we don't want.
            List<CyAPICustomizer> returnCyAPICustomizer = new List<CyAPICustomizer>();

            // Get and populate the generator dictionary as we see fit
            Dictionary<string, string> defDict = new Dictionary<string, string>();
            if (cyapicustomizerList.Count > 0)
            {
                // Get the default GenDictionary that is shared by all CyApiCustomizers
                defDict = cyapicustomizerList[0].MacroDictionary;
            }
            
            CyParameters parameters = new CyParameters(query);
            CyApiCodeGen apiCodeGen = new CyApiCodeGen(parameters.BleConfiguration);
            // Filter the API files by the selected services
            returnCyAPICustomizer = FilterAPI(cyapicustomizerList, (parameters));
            // merge dictionaries
            foreach (KeyValuePair<string, string> kvp in apiCodeGen.CodeParameterDictionary)
            {
                // Dictionary.Add throws if a generated key already exists in the shared default
                // dictionary, so the code generator must not reuse a key the tool already defines.
                defDict.Add(kvp.Key, kvp.Value);
            }

            // Assign the merged dictionary to each file
            for (int i = 0; i < returnCyAPICustomizer.Count; i++)
            {
                // Every kept file gets the same merged dictionary instance, so the macros are
                // identical across all generated files.
                returnCyAPICustomizer[i].MacroDictionary = defDict;
            }

            return returnCyAPICustomizer;
        }

        private static List<CyAPICustomizer> FilterAPI(List<CyAPICustomizer> inputCustomizers, CyParameters parameters)
        {
            string s = CyUtils.GetXml(@"api_file_list");
            
            CyApiFileList apiFileList = CyUtils.Deserialize<CyApiFileList>(s);
            
            List<CyProfileTreeItem> selectedServices = new List<CyProfileTreeItem>();
            
            // Outside profile mode no services are selected, so only the common files survive the
            // filter.
            if (parameters.BleConfiguration.IsProfileMode)
            {
                selectedServices = parameters.BleConfiguration.Profile.GetAllServices();
            }
            
            List<CyAPICustomizer> returnCyApiCustomizer = apiFileList.Filter(inputCustomizers, selectedServices);

            return returnCyApiCustomizer;
        }
        #endregion

        #region ICyParamEditHook Members
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public DialogResult EditParams(ICyInstEdit_v1 edit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            // Init all tabs.
            CyParameters parameters = new CyParameters(edit);
            CyGeneralTab generalTab = new CyGeneralTab(parameters);
            CyProfilesTab profilesTabs = new CyProfilesTab(parameters);
            CyGAPSettingsTab gapSettingsTab = new CyGAPSettingsTab(parameters);
            CyL2capTab l2capTab = new CyL2capTab(parameters);

            // Main Param Editor
            ICyTabbedParamEditor paramEditor = edit.CreateTabbedParamEditor();
            paramEditor.UseBigEditor = true;
            parameters.ParamEditor = paramEditor;

            CyParamExprDelegate warningParam = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // Reloading the baud rate and deep-sleep values writes back to the parameters, so
                // GlobalEditMode is switched off around the reload to stop those writes from being
                // treated as user edits. It is switched on again afterwards.
                if (param.Name == "HalBaudRate" || param.Name == "UseDeepSleep")
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadBaudRate();
                    parameters.LoadUseDeepSleep();

                    generalTab.UpdateBaudRate();
                    generalTab.UpdateUseDeepSleep();
                    parameters.GlobalEditMode = true;
                }
            };

            // updates the L2CAP parameters
            CyParamExprDelegate l2capParamDel = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
                // Reacts only to parameters that belong to the L2CAP tab, using the same edit-mode
                // guard as above.
                if (param.TabName == l2capTab.TabName)
                {
                    parameters.GlobalEditMode = false;
                    parameters.LoadL2capParams();
                    l2capTab.UpdateUI();
                    parameters.GlobalEditMode = true;
                }
            };

            // These tabs need no update when an expression changes, but AddCustomPage still takes
            // a delegate.
            CyParamExprDelegate dummyDelegate = delegate(ICyParamEditor custEditor, CyCompDevParam param)
            {
            };

            // Add the tabs
            paramEditor.AddCustomPage(ResourceGen.GeneralTabDisplayName, (generalTab as ICyParamEditingControl), warningParam, generalTab.TabName);
            paramEditor.AddCustomPage(ResourceGen.ProfilesTabDisplayName, (profilesTabs as ICyParamEditingControl), dummyDelegate, profilesTabs.TabName);
            paramEditor.AddCustomPage(ResourceGen.GapSettingsTabDisplayName, (gapSettingsTab as ICyParamEditingControl), dummyDelegate, gapSettingsTab.TabName);
            paramEditor.AddCustomPage(ResourceGen.L2capTabDisplayName, (l2capTab as ICyParamEditingControl), l2capParamDel, l2capTab.TabName);
            paramEditor.AddDefaultPage(ResourceGen.BuiltInTabDisplayName, "Built-in");

            // Tab visibility and UI state are set before edit mode is turned on, so that filling
            // the controls does not count as editing.
            parameters.UpdateTabVisibility();
            generalTab.UpdateUI();
            gapSettingsTab.UpdateUI();
            l2capTab.UpdateUI();
            
            // From here on, control changes made by the user are treated as edits.
            parameters.GlobalEditMode = true;

            System.Windows.Forms.DialogResult dr = paramEditor.ShowDialog();

            return dr;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]

        /// <summary>
        /// Handle for the EditParamsOnDrop property of ICyParamEditHook_v1 interface.
        /// It makes sure that customize dialog is not launched when this customizer 
        /// is added from the quick pick bar.
        /// </summary>
        public bool EditParamsOnDrop
        {
            get { return false; }
        }

        /// <summary>
        /// Handle for the EditMode property of ICyParamEditHook_v1 interface.
        /// It makes sure that Customizer launches Customizer only from the Pick List.
        /// </summary>
        /// <returns>Returns the CyParamEdiorMode enum</returns>
        public CyCompDevParamEditorMode GetEditorMode()
        {
            return CyCompDevParamEditorMode.PICKLIST;
        }


        #endregion

        /// <summary>
        /// This is a method that needs to be defined as part of the
        /// <see cref="T:NorleNo.Extensions.Gde.ICyParamEditHook_v1"/> interface to customize
        /// the tooltip text of a specific codeless component or device.
        /// </summary>
        /// <param name="query">This provides the specific placed instance we are customizing the tool tip for which provides
        /// shlib access to the component' or device's parameters.</param>
        /// <param name="termQuery">This is used by the DRC to query the source schematic's netlist. This parameter is not applicable to shlib peripherals.</param>
        /// <returns>The customized tooltip string</returns>
        public string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            CyParameters parameters = new CyParameters(query);

            StringBuilder parameterToolTip = new StringBuilder();
            parameterToolTip.Append(query.DefaultToolTipText);
            parameterToolTip.AppendLine(ResourceGen.TooltipParametersStr);
            parameterToolTip.Append("\t");
            // Indents every line of the parameter text by one tab, so it lines up under the
            // parameters heading.
            parameterToolTip.AppendLine(GetTooltipText(parameters).Replace(Environment.NewLine, Environment.NewLine + "\t"));

            return parameterToolTip.ToString();
        }

        /// <summary>
        /// Gets the tooltip text for the BLE
        /// </summary>
        /// <param name="parameters">Parameters to display</param>
        /// <returns>Text</returns>
        string GetTooltipText(CyParameters parameters)
        {
            string tooltipText;
            switch (parameters.BleConfiguration.OperationMode)
            {
                case CyEOperationMode.Profile:
                case CyEOperationMode.Profile_HCI:
                    string serviceName = parameters.BleConfiguration.Profile.DisplayName;
                    string serviceRoleTitle = parameters.BleConfiguration.Profile.GetProfileRoleTitle();
                    Dictionary<CyEGapRole, string> gapRoles = CyUtils.GetEnumDictionary<CyEGapRole>(ResourceGen.EnumDescGapRoles);
                    // Assumes every CyEGapRole value has an entry in the resource description; a
                    // missing role would throw KeyNotFoundException.
                    string gapRoleName = gapRoles[parameters.BleConfiguration.Profile.GapRole];

                    tooltipText = ResourceGen.TooltipParametersTextProfile;
                    tooltipText = String.Format(tooltipText, serviceName, serviceRoleTitle, gapRoleName);
                    break;
                case CyEOperationMode.HCI:
                    tooltipText = ResourceGen.TooltipParametersTextHci;
                    tooltipText = String.Format(tooltipText, parameters.BleConfiguration.HciConfiguration.BaudRate);
                    break;
                // Other operation modes add no parameter text to the tooltip.
                default:
                    tooltipText = "";
                    break;
            }
            return tooltipText;
        }

        /// <summary>
        /// Handler for the ICyLibraryCustomize_v1 interface which allows clients to customize the libraries that get
        /// linked in for the project.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="libs">The list of libraries to customize</param>
        /// <returns>The resultion list of librares to link in for the project</returns>
        public IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> CustomizeLibraryList(ICyLibraryCustomizeArgs_v1 args, IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libs)
        {
            // Left empty, so the library names below are used as they stand.
            string libPrefix = string.Empty;

            string gccLib_Slave = libPrefix + "gccBelmeRixStack_BLE_SOC_PERIPHERAL.a";
            string gccLib_Master = libPrefix + "gccBelmeRixStack_BLE_SOC_CENTRAL.a";
            string gccLib_MasterSlave = libPrefix + "gccBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a";
            string gccLib_Hci = libPrefix + "gccBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a";

            string mdkLib_Slave = libPrefix + "mdkBelmeRixStack_BLE_SOC_PERIPHERAL.a";
            string mdkLib_Master = libPrefix + "mdkBelmeRixStack_BLE_SOC_CENTRAL.a";
            string mdkLib_MasterSlave = libPrefix + "mdkBelmeRixStack_BLE_SOC_CENTRAL_PERIPHERAL.a";
            string mdkLib_Hci = libPrefix + "mdkBelmeRixStack_HCI_MODE_CENTRAL_PERIPHERAL.a";

            // Create all the lib lists to return
            List<KeyValuePair<string, CyCustBuildTypeEnum>> slaveList = new List<KeyValuePair<string, CyCustBuildTypeEnum>>()
            {
                { new KeyValuePair<string, CyCustBuildTypeEnum>(gccLib_Slave, CyCustBuildTypeEnum.CY_CUST_TYPE_GCC_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Slave, CyCustBuildTypeEnum.CY_CUST_TYPE_DEBUG) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Slave, CyCustBuildTypeEnum.CY_CUST_TYPE_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Slave, CyCustBuildTypeEnum.CY_CUST_TYPE_MISRA_DEBUG)}
            };

            List<KeyValuePair<string, CyCustBuildTypeEnum>> masterList = new List<KeyValuePair<string, CyCustBuildTypeEnum>>()
            {
                { new KeyValuePair<string, CyCustBuildTypeEnum>(gccLib_Master, CyCustBuildTypeEnum.CY_CUST_TYPE_GCC_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Master, CyCustBuildTypeEnum.CY_CUST_TYPE_DEBUG) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Master, CyCustBuildTypeEnum.CY_CUST_TYPE_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Master, CyCustBuildTypeEnum.CY_CUST_TYPE_MISRA_DEBUG)}
            };

            List<KeyValuePair<string, CyCustBuildTypeEnum>> masterSlaveList = new List<KeyValuePair<string, CyCustBuildTypeEnum>>()
            {
                { new KeyValuePair<string, CyCustBuildTypeEnum>(gccLib_MasterSlave, CyCustBuildTypeEnum.CY_CUST_TYPE_GCC_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_MasterSlave, CyCustBuildTypeEnum.CY_CUST_TYPE_DEBUG) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_MasterSlave, CyCustBuildTypeEnum.CY_CUST_TYPE_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_MasterSlave, CyCustBuildTypeEnum.CY_CUST_TYPE_MISRA_DEBUG)}
            };

            List<KeyValuePair<string, CyCustBuildTypeEnum>> hciList = new List<KeyValuePair<string, CyCustBuildTypeEnum>>()
            {
                { new KeyValuePair<string, CyCustBuildTypeEnum>(gccLib_Hci, CyCustBuildTypeEnum.CY_CUST_TYPE_GCC_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Hci, CyCustBuildTypeEnum.CY_CUST_TYPE_DEBUG) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Hci, CyCustBuildTypeEnum.CY_CUST_TYPE_RELEASE) },
                { new KeyValuePair<string, CyCustBuildTypeEnum>(mdkLib_Hci, CyCustBuildTypeEnum.CY_CUST_TYPE_MISRA_DEBUG)}
            };


            // Return nothing if the configuration is for Importing a config
            CyParameters parameters = new CyParameters(args.InstQuery);
            // An imported shared configuration links no stack library at all.
            if (parameters.BleConfiguration.SharingMode == CyESharingMode.ImportSharing)
            {
                return new Dictionary<string, CyCustBuildTypeEnum>();
            }

            if (parameters.BleConfiguration.IsProfileMode)
            {
                CyProfileExt profile = parameters.BleConfiguration.Profile;
                // The combined library is checked first, because a profile that is both peripheral
                // and central would otherwise match the peripheral-only case.
                if (profile.IsGapRolePeripheral() && profile.IsGapRoleCentral())
                {
                    return masterSlaveList;
                }
                else
                {
                    if (profile.IsGapRolePeripheral())
                    {
                        return slaveList;
                    }
                    else
                    {
                        if (profile.IsGapRoleCentral())
                        {
                            return masterList;
                        }
                    }
                }
            }
            else
            {
                // Any mode other than profile mode links the HCI-mode library.
                return hciList;
            }

            // Reached only in profile mode when the GAP role is neither peripheral nor central, so
            // no library is linked.
            return new Dictionary<string, CyCustBuildTypeEnum>();
        }
        #region ICyContextMenuItemProvider Members
        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args)
        {
            yield return CyToolLauncherMenuItem.CreateCySmartMenuItem();
            yield return CyHelpLauncherMenuItem.CreateHelpMenuItem(args.InstQueryV1);
        }
        #endregion ICyContextMenuItemProvider Members

        #region ICyDRCProvider Members
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            // With no netlist query there is nothing to check, so no DRCs are reported.
            if (args.TermQueryV1 != null)
            {
                // Check if the LF clock being driven to us is from WCO or any other ILO and its freq is not known.
                // It should be invalid for all other cases.
                List<CyClockData> clkdataList = args.TermQueryV1.GetClockData("or_lfclk", "term1", 0);
                // Only the first clock connected to or_lfclk term1 is examined.
                CyClockData belmeRixClk = (clkdataList.Count > 0) ? clkdataList[0] : null;

                if (belmeRixClk != null)
                {
                    // Steps back two levels from the component clock, to the LF clock and then to
                    // its own source. That final source is the one tested for WCO.
                    CyClockData lfClk = args.TermQueryV1.GetSourceClockData(belmeRixClk);                    
                    if (lfClk != null)
                    {
                        CyClockData lfClkSrc = args.TermQueryV1.GetSourceClockData(lfClk);
                        bool deepSleep = CyParameters.GetValue<bool>(args.InstQueryV1, "UseDeepSleep");
                        bool isSourceWCO = CyCustUtils.IsSourceP4WCO(lfClkSrc);

                        // Ecos WCO cannot be changed
                        if (deepSleep && !isSourceWCO)
                        {
                            yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.CY_DRC_ERROR_v1, ResourceGen.WcoError);
                        }

                        // Ecos WCO can be changed, but it should not be set to unknown. In that case, Ecos WCO will be 
                        // assumed as the source clock.
                        if (deepSleep && isSourceWCO &&
                            lfClkSrc.IsFrequencyKnown == false)
                        {
                            yield return new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.CY_DRC_ERROR_v1, ResourceGen.WcoError);
                        }
                    }
                }
            }
        }
        #endregion

        #region IAlleMexLoaderSupport Members

        public CyCustErr IsBootloaderReady(ICyInstQuery_v1 query)
        {
            CyCustErr retVal;

            // A null query is reported as lacking bootloader support, instead of throwing.
            if (query == null)
                return new CyCustErr(ResourceGen.MsgNoBootloaderSupport);

            CyParameters parameters = new CyParameters(query);

            retVal = parameters.IsBootloaderSupport();

            return retVal;
        }

        #endregion
    }

    /// <summary>
    /// <para>This class describes the xml format of ApiFileList.xml</para>
    /// <para>This file used for filtering selected services and corresponding API files</para>
    /// <para>Root element: ApiFileList</para>
    /// <para>Service Attributes:   ID</para>
    /// <para>Service Children Element: File</para>
    /// <para>Common Child: File</para>
    /// </summary>
    [XmlRoot("ApiFileList")]
    public class CyApiFileList
    {
        #region Properties
        private List<CyApiServiceFileList> m_serviceFileList;
        [XmlElement("Service")]
        public List<CyApiServiceFileList> ServiceFileList
        {
            get { return m_serviceFileList; }
            set { m_serviceFileList = value; }
        }

        private List<string> m_commonFiles;
        [XmlArray("Common")]
        [XmlArrayItem("File")]
        public List<string> CommonFiles
        {
            get { return m_commonFiles; }
            set { m_commonFiles = value; }
        }
        #endregion
        /// <summary>
        /// Starts with an empty service list, so a file with no Service elements still filters
        /// without errors.
        /// </summary>
        public CyApiFileList()
        {
            m_serviceFileList = new List<CyApiServiceFileList>();
        }

        /// <summary>
        /// Gets the names of all API files listed in this file list,
        /// the common files and the files of every service.
        /// </summary>
        /// <returns>Return list of API file names</returns>
        public List<string> GetAllApiFiles()
        {
            List<string> allFileList = new List<string>();

            // CommonFiles is not set by the constructor, so a list with no Common element leaves
            // it null, and AddRange then throws.
            allFileList.AddRange(CommonFiles);
            for (int i = 0; i < this.ServiceFileList.Count; i++)
            {
                allFileList.AddRange(this.ServiceFileList[i].FilesInclude);
            }
            return allFileList;
        }

        /// <summary>
        /// Filters out files that are not a part of the selected services
        /// </summary>
        /// <param name="inputCustomizers">The list of API files to filter</param>
        /// <param name="selectedServices">The full list of services user selected</param>
        /// <returns>Return list of CyAPICustomizers that the user actually cares about for generation</returns>
        public List<CyAPICustomizer> Filter(List<CyAPICustomizer> inputCustomizers,
                    List<CyProfileTreeItem> selectedServices)

        {
            List<CyAPICustomizer> returnCyApiCustomizer = new List<CyAPICustomizer>();
            List<string> fileIncludeList = new List<string>();
            List<string> allFileList = this.GetAllApiFiles();

            for (int i = 0; i < CommonFiles.Count; i++)
            {
                fileIncludeList.Add(CommonFiles[i]);
            }

            // for each service UUID
            for (int i = 0; i < selectedServices.Count; i++)
            {
                // iterate over services in file
                for (int j = 0; j < ServiceFileList.Count; j++)
                {
                    // Only the selected service is passed in, so whether it matches the standard
                    // UUID decides the branch, whatever entry j is. A non-matching service skips
                    // ahead to the custom-service entry, takes its files and stops.
                    if (!CyProfileData.ServiceUuidStringIdEqual(selectedServices[i]))
                    {
                        // other services use the custom service files
                        if (ServiceFileList[j].ServiceID != "org.bluetooth.service.custom")
                        {
                            // The custom entry can sit anywhere in the list, so the search keeps
                            // looking until it reaches it.
                            continue;
                        }

                        // Several custom services each add the same files again. That is harmless,
                        // because the list is only used for Contains checks.
                        fileIncludeList.AddRange(ServiceFileList[j].FilesInclude);
                        break;
                    }

                    // if UUID matches add all files
                    if (selectedServices[i].StringID == ServiceFileList[j].ServiceID)
                    {
                        fileIncludeList.AddRange(ServiceFileList[j].FilesInclude);
                        break;
                    }
                }
            }

            // Add the filtered file list and their corresponding MacroDictionary
            // FINAL GENERATION OF FILES
            foreach (CyAPICustomizer cust in inputCustomizers)
            {
                string apiFileName = Path.GetFileName(cust.OriginalName);

                // Matching is by file name only, so listed names must not include a directory.
                if (fileIncludeList.Contains(apiFileName))
                {
                    returnCyApiCustomizer.Add(cust);
                    continue;
                }
                // A listed file that is not needed is dropped. A file that is not in the list is
                // also dropped, since the loop adds nothing outside the include list.
                if (allFileList.Contains(apiFileName))
                {
                    // If the API file is present in CyFileList.xml
                    // But not needed by the selected service, then don't add.
                    continue;
                }
            }
            return returnCyApiCustomizer;
        }

        public List<CyAPICustomizer> FilterSharing(List<CyAPICustomizer> inputCustomizers,
                    List<CyProfileTreeItem> selectedServices,
                    CyESharingMode sharingMode)

        {
            List<CyAPICustomizer> returnCyApiCustomizer = new List<CyAPICustomizer>();
            List<string> fileIncludeList = new List<string>();
            List<string> allFileList = this.GetAllApiFiles();

            for (int i = 0; i < CommonFiles.Count; ++i)
            {
                // In export sharing every common file is kept. Otherwise only the common files
                // ending in _gatt.c or _gatt.h are kept, compared without regard to case.
                if (sharingMode == CyESharingMode.ExportSharing ||
                    CommonFiles[i].ToLower().EndsWith("_gatt.c") ||
                    CommonFiles[i].ToLower().EndsWith("_gatt.h"))
                {
                    fileIncludeList.Add(CommonFiles[i]);
                }
            }

            // for each service UUID
            for (int i = 0; i < selectedServices.Count; i++)
            {
                // iterate over services in file
                for (int j = 0; j < ServiceFileList.Count; j++)
                {
                    // Same service matching as in Filter: a non-standard service takes the
                    // custom-service files.
                    if (!CyProfileData.ServiceUuidStringIdEqual(selectedServices[i]))
                    {
                        // other services use the custom service files
                        if (ServiceFileList[j].ServiceID != "org.bluetooth.service.custom")
                        {
                            continue;
                        }

                        fileIncludeList.AddRange(ServiceFileList[j].FilesInclude);
                        break;
                    }

                    // if UUID matches add all files
                    if (selectedServices[i].StringID == ServiceFileList[j].ServiceID)
                    {
                        fileIncludeList.AddRange(ServiceFileList[j].FilesInclude);
                        break;
                    }
                }
            }

            // Add the filtered file list and their corresponding MacroDictionary
            // FINAL GENERATION OF FILES
            foreach (CyAPICustomizer cust in inputCustomizers)
            {
                string apiFileName = Path.GetFileName(cust.OriginalName);

                if (fileIncludeList.Contains(apiFileName))
                {
                    returnCyApiCustomizer.Add(cust);
                    continue;
                }
                if (allFileList.Contains(apiFileName))
                {
                    // If the API file is present in CyFileList.xml
                    // But not needed by the selected service, then don't add.
                    continue;
                }
            }
            return returnCyApiCustomizer;
        }
    }
    public class CyApiServiceFileList
    {
        #region Properties
        private string m_serviceID;
        [XmlAttribute("ID")]
        public string ServiceID
        {
            get { return m_serviceID; }
            set { m_serviceID = value; }
        }

        private List<string> m_filesInclude;
        [XmlElement("File")]
        public List<string> FilesInclude
        {
            get { return m_filesInclude; }
            set { m_filesInclude = value; }
        }
        #endregion
        /// <summary>
        /// Starts with an empty file list, so a Service element with no File children adds nothing.
        /// </summary>
        public CyApiServiceFileList()
        {
            m_filesInclude = new List<string>();
        }
    }
}
