/*
 * Connects a CapSense component instance to the design tool's hooks: choosing and renaming the
 * generated source files, building the tabbed parameter editor, drawing the symbol, reporting
 * DRCs, adding context menu items, and supplying the default instance name prefix, expression
 * functions and tooltip text. The class has no fields, so each hook rebuilds what it needs from
 * the query arguments it is given. Several hooks build a CyParameters from the instance and
 * terminal queries and call GetWidgetDataXml before reading settings or widgets. In the editor,
 * every tab callback clears GlobalEditMode, refreshes the affected tabs and then sets the flag to
 * true again.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows.Forms;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;


namespace CapSense_P4_v7_0
{
    /// <summary>
    /// Every interface method works only on its own arguments and on the static CyParameters.IsP4
    /// flag, so calls to different hooks share no instance state.
    /// </summary>
    [CyCompDevCustomizer()]
    public class CyCustomizer : ICyAPICustomize_v2,
        ICyParamEditHook_v1,
        ICyShapeCustomize_v2,
        ICyDRCProvider_v1,
        ICyContextMenuItemProvider_v1,
        ICyInstNameCustomizer_v1,
        ICyExprEval_v2,
        ICyToolTipCustomize_v1
    {
        /// <summary>
        /// Because this is an iterator, none of the body runs until the caller starts enumerating.
        /// Each input file is then yielded or dropped by its file name, and an extra register map
        /// source may be appended at the end.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyAPICustomizeArgs_v2 args, IEnumerable<CyAPICustomizer> apis)
        {
            List<CyAPICustomizer> allApi = new List<CyAPICustomizer>(apis);
            // The first customizer's macro dictionary is filled by CollectApi and then assigned to
            // every input file, so all of them share one dictionary object; with no inputs a new
            // empty dictionary is used instead.
            var macroDictionary = (allApi.Count > 0) ? allApi[0].MacroDictionary : new Dictionary<string, string>();

            CapSense.CyInstParameters instParams = new CapSense.CyInstParameters(args.InstQuery);
            CapSense.CyParameters parameters = new CapSense.CyParameters(false, instParams, args.InstQuery, args.TermQuery);
            // Widget data and the resource database are loaded into the parameters before the API
            // generator is built from them.
            parameters.GetWidgetDataXml();
            parameters.LoadResourceDb();

            CapSense.API.CyApiGenerator apiGenerator = new CapSense.API.CyApiGenerator(parameters);

            apiGenerator.CollectApi(macroDictionary);

            // In ADC standalone mode isOldGen is false, so every flag below except adcEnable is
            // false. For example, standalone with AdcEnable set yields the renamed AdcStructure
            // files, the ADC files, Configuration.h and Sensing.h, and drops everything else.
            bool isOldGen = !parameters.IsAdcStandalone;
            bool adcEnable = parameters.Settings.AdcEnable;
            bool csdEnable = isOldGen && parameters.Settings.CsdEnable;
            bool csxEnable = isOldGen && parameters.Settings.CsxEnable;
            bool isxEnable = isOldGen && parameters.Settings.IsxEnable;
            // The CSX assembly sources need CSX enabled and also a tool that is not CSDv2, so a
            // CSDv2 target gets the CSX C files but none of the three assembly files.
            bool csxAngelEnable = isOldGen && parameters.Settings.CsxEnable && !parameters.ToolQuery.IsCsdV2;
            bool csd2xEnable = isOldGen && parameters.Settings.HasCsdWidgets && parameters.Settings.Csd2xEnable;
            bool smartSenseEnable = isOldGen && parameters.Settings.HasCsdWidgets && parameters.Settings.IsSmartSenseEnabled;
            bool centroidEnable = isOldGen && parameters.Widgets.HasCentroids;
            bool centroidAlpFilterEnable = isOldGen && parameters.Settings.IsAlpFilterEnabled();
            bool aiirFilterEnable = isOldGen && parameters.Widgets.HasAIIRFilterEnabledWidgets;
            bool advCentroidEnable = isOldGen && parameters.Widgets.HasAdvancedCentroidWidgets;
            bool selfTestEnable = isOldGen && parameters.Settings.SelfTestEnable;
            // Gesture files are kept if either gestures or the ballistic multiplier is in use.
            bool gesturesEnable = isOldGen && (parameters.HasGestures || parameters.HasBallisticMultiplier);

            foreach (var api in allApi)
            {
                api.MacroDictionary = macroDictionary;

                // Only the file name is compared, so the directory part of OriginalName has no
                // effect on the choice.
                string fileName = Path.GetFileName(api.OriginalName);
                switch (fileName)
                {
                    case "CapSense_AdcStructure.c":  
                    case "CapSense_AdcStructure.h":  
                        if (!isOldGen) 
                        {
                            // Only the last "AdcStructure" in the output name is replaced; an
                            // output name ending in "AdcStructure.h" becomes one ending in
                            // "Structure.h", so the standalone structure files take over the names
                            // of the regular Structure files, which this mode drops.
                            api.OutputName = CapSense.CyExtensions.ReplaceLastOccurrence(api.OutputName, "AdcStructure", "Structure");
                            yield return api;
                        } 
                        break;
                    case "CapSense_Structure.c":  
                    case "CapSense_Structure.h":  
                        if (isOldGen) yield return api;
                        break;
                    case "CapSense_Adc.c":
                    case "CapSense_Adc.h":
                    case "CapSense_Adc_INT.c":
                        if (adcEnable) yield return api;
                        break;
                    case "CapSense_SensingCSD_LL.c":
                    case "CapSense_SensingCSD_LL.h":
                    case "CapSense_INT.c":
                        if (csdEnable) yield return api;
                        break;
                    case "CapSense_SensingCSX_LL.c":
                    case "CapSense_SensingCSX_LL.h":
                        if (csxEnable) yield return api;
                        break;
                    case "CapSense_SensingISX_LL.c":
                    case "CapSense_SensingISX_LL.h":
                        if (isxEnable) yield return api;
                        break;
                    case "CapSense_SensingCSXGnu_LL.S":
                    case "CapSense_SensingCSXRv_LL.s":
                    case "CapSense_SensingCSXIar_LL.s":
                        if (csxAngelEnable) yield return api;
                        break;
                    case "CapSense_SensingCSD2X_LL.c":
                    case "CapSense_SensingCSD2X_LL.h":
                        if (csd2xEnable) yield return api;
                        break;
                    case "CapSense_SmartSense_LL.c":
                    case "CapSense_SmartSense_LL.h":
                        if (smartSenseEnable) yield return api;
                        break;
                    case "CapSense_Centroid_LL.c":
                    case "CapSense_Centroid_LL.h":
                        if (centroidEnable) yield return api;
                        break;
                    case "CapSense_AlpFilter_LL.h":
                        if (centroidAlpFilterEnable) yield return api;
                        break;
                    case "CapSense_AdaptiveFilter_LL.h":
                        if (aiirFilterEnable) yield return api;
                        break;
                    case "CapSense_AdvancedCentroid_LL.h":
                        if (advCentroidEnable) yield return api;
                        break;
                    case "CapSense_SelfTest.c":
                    case "CapSense_SelfTest.h":
                        if (selfTestEnable) yield return api;
                        break;
                    case "CapSense_Gesture.c":
                    case "CapSense_Gesture.h":
                        if (gesturesEnable) yield return api;
                        break;
                    // The configuration and sensing headers are kept in both modes.
                    case "CapSense_Configuration.h":
                        yield return api;
                        break;
                    case "CapSense_Sensing.h":
                        yield return api;
                        break;
                    // A file not listed above is kept only outside ADC standalone mode.
                    default:
                        if (isOldGen) yield return api;
                        break;
                }
            }

            // This extra file depends only on RegisterMapSelfTest, not on the mode, and gets an
            // empty macro dictionary. An instance named "CapSense_1" produces
            // "CapSense_1_RegisterMap.c", built as project source.
            if (parameters.Settings.RegisterMapSelfTest)
            {
                string code = apiGenerator.GetRegisterMapSelfTestApi();
                yield return new CyAPICustomizer("RegisterMap.c", string.Format("{0}_RegisterMap.c", parameters.Settings.InstanceName), code, new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE);
            }
        }

        /// <summary>
        /// Every tab, toolbar handler and callback below captures the same parameters object, so an
        /// edit on one page is seen by the others. The result of the modal dialog is returned to
        /// the caller.
        /// </summary>
        public DialogResult EditParams(ICyInstEdit_v1 instEdit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            CapSense.CyInstParameters instParams = new CapSense.CyInstParameters(instEdit);
            CapSense.CyParameters parameters = new CapSense.CyParameters(false, instParams, instEdit, termQuery);
            parameters.GetWidgetDataXml();
            bool showGesturesTab = parameters.ToolQuery.IsGestureSupported || parameters.Settings.GestureEnable;
            ICyTabbedParamEditor editor = instEdit.CreateTabbedParamEditor();
            
            // The toolbar is left out for the ADC symbol type; otherwise each of its buttons
            // forwards to the matching load, save or register map export method on the parameters.
            if (parameters.GetSymbolType() != CapSense.CyESymbolType.ADC)
            {
                var toolbar = new CapSense.Controls.CyToolBar();
                parameters.HelpLoaded += toolbar.HelpLoadedEventHandler;
                editor.AddControl(toolbar);
                
                // Load Event
                toolbar.LoadClick += delegate(object o, ToolStripItemClickedEventArgs e)
                {
                    parameters.LoadConfigFromXml(null);
                };

                // Save Event
                toolbar.SaveClick += delegate(object o, ToolStripItemClickedEventArgs e)
                {
                    parameters.SaveConfigToXml(null);
                };

                // Save to XML Event
                toolbar.RegMapXmlClick += delegate(object o, ToolStripItemClickedEventArgs e)
                {
                    parameters.SaveRegMapToXml(true, null);
                };
                
                // Save to PDF Event
                toolbar.RegMapPdfClick += delegate(object o, ToolStripItemClickedEventArgs e)
                {
                    parameters.SaveRegMapToPdf(true, null);
                };    
            }

            // Which parameters the editor shows is decided by FilterParam from the parameter's
            // name and whether the tool is CSDv2.
            editor.ParamFilter = delegate(CyCompDevParam param) 
            { 
                return CapSense.CyUtils.FilterParam(param.Name, parameters.ToolQuery.IsCsdV2); 
            }; 

            CapSense.Tabs.CyBasicTab basicTab = null;
            CapSense.Tabs.CyAdvancedTab advancedTab = null;
            CapSense.Tabs.CyGesturesTab gesturestab = null;
            CapSense.Tabs.CyAdcTab adcTab = null;
    
            // The basic and advanced tabs, and the gestures tab when it is allowed, are created
            // only when CapSense or ISX sensing is supported.
            if (parameters.Settings.IsCapSenseSupported || parameters.Settings.IsIsxSupported)
            {
                editor.UseBigEditor = true;
                basicTab = new CapSense.Tabs.CyBasicTab(parameters);
                advancedTab = new CapSense.Tabs.CyAdvancedTab(parameters);
                if (showGesturesTab)
                {
                    gesturestab = new CapSense.Tabs.CyGesturesTab(parameters);
                }

                // BasicTab Delegate
                CyParamExprDelegate basicTabCallback = delegate(ICyParamEditor e, CyCompDevParam g)
                {
                    parameters.Settings.GlobalEditMode = false;
                    basicTab.UpdateUI();
                    advancedTab.UpdateUI();
                    if (showGesturesTab)
                    {
                        gesturestab.UpdateUI();
                    }
                    parameters.Settings.GlobalEditMode = true;
                };

                // AdvancedTab Delegate
                CyParamExprDelegate advancedTabCallback = delegate(ICyParamEditor e, CyCompDevParam g)
                {
                    parameters.OnCsdClockConfigChanged();
                    parameters.OnCsxClockConfigChanged();
                    parameters.OnIsxClockConfigChanged();
                    parameters.OnClockConfigChanged();
                    parameters.OnSnsCapClockConfigChanged();
                    parameters.OnSnsCapSnsClockConfigChanged();
                    parameters.Settings.GlobalEditMode = false;
                    advancedTab.UpdateUI();
                    if (showGesturesTab)
                    {
                        gesturestab.UpdateUI();
                    }
                    parameters.Settings.GlobalEditMode = true;
                };

                // GesturesTab Delegate
                CyParamExprDelegate gesturesTabCallback = delegate(ICyParamEditor e, CyCompDevParam g)
                {
                    parameters.Settings.GlobalEditMode = false;
                    gesturestab.UpdateUI();
                    parameters.Settings.GlobalEditMode = true;
                };

                editor.AddCustomPage(basicTab.TabDisplayName, basicTab, basicTabCallback, basicTab.TabName);
                editor.AddCustomPage(advancedTab.TabDisplayName, advancedTab, advancedTabCallback, advancedTab.TabName);
                if (showGesturesTab)
                {
                    editor.AddCustomPage(gesturestab.TabDisplayName, gesturestab, gesturesTabCallback, gesturestab.TabName);
                }

                // OnCustomizerLoad runs once the form holding the tabs is first shown, and that
                // form is reached through the basic tab.
                basicTab.ParentForm.Shown += delegate(Object sender, EventArgs e)
                {
                    parameters.OnCustomizerLoad(basicTab.ParentForm);
                };
            }

            // The ADC tab does not depend on the branch above, so an instance can show the
            // CapSense tabs and the ADC tab together.
            if (parameters.Settings.IsAdcSupported)
            {
                adcTab = new CapSense.Tabs.CyAdcTab(parameters);

                // AdcTab Delegate
                CyParamExprDelegate adcTabCallback = delegate(ICyParamEditor e, CyCompDevParam g)
                {
                    parameters.Settings.GlobalEditMode = false;
                    adcTab.UpdateUI();
                    parameters.Settings.GlobalEditMode = true;
                    adcTab.UpdatePinAlias();
                };

                editor.AddCustomPage(adcTab.TabDisplayName, adcTab, adcTabCallback, adcTab.TabName);
            }

            // The built-in parameter page is added after all custom pages.
            editor.AddDefaultPage(CapSense.Resources.BuiltInTabDisplayName, "Built-in");
            // Design change notifications, the resource database and the first UI update are all
            // set up before the modal dialog is opened.
            instEdit.NotifyWhenDesignUpdates(parameters.UpdateDesign);
            parameters.LoadResourceDb();
            parameters.OnUpdateUI();
            return editor.ShowDialog();
        }

        public bool EditParamsOnDrop
        {
            // Returning false means the editor is not opened when the component is dropped into a
            // design.
            get { return false; }
        }

        public CyCompDevParamEditorMode GetEditorMode()
        {
            return CyCompDevParamEditorMode.COMPLETE;
        }

        /// <summary>
        /// The symbol is drawn only when IsP4 is set; in both cases the result is Ok.
        /// </summary>
        public CyCustErr CustomizeShapes(ICyShapeCustomizeArgs_v1 args)
        {
            if (CapSense.CyParameters.IsP4)
            {
                CapSense.CyInstParameters instQuery = new CapSense.CyInstParameters(args.InstQuery);
                bool isCapSenseSupported = instQuery.GetValue<bool>("IsCapSenseSupported");
                bool isAdcSupported  = instQuery.GetValue<bool>("IsAdcSupported");
                bool isIsxSupportedBySymbol = instQuery.GetValue<bool>("IsIsxSupportedBySymbol");
                // The symbol type comes from three instance flags plus a fixed true argument, and
                // the builder draws onto the given shape editor.
                CapSense.CyShapesBuilder shapes = new CapSense.CyShapesBuilder(CapSense.CyCsUtils.GetSymbolType(
                    isCapSenseSupported, isAdcSupported, isIsxSupportedBySymbol, true), args.ShapeEdit);
                shapes.DrawSymbol();
            }

            return CyCustErr.Ok;
        }

        /// <summary>
        /// Widget data is loaded before DRCs are collected, but the resource database is not loaded
        /// here.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            CapSense.CyInstParameters instQuery = new CapSense.CyInstParameters(args.InstQueryV1);
            CapSense.CyParameters parameters = new CapSense.CyParameters(false, instQuery, args.InstQueryV1, args.TermQueryV1);
            parameters.GetWidgetDataXml();
            return parameters.GetDRCs();
        }

        /// <summary>
        /// The same two register map export items are offered every time, whatever the instance
        /// settings are.
        /// </summary>
        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args)
        {
            yield return CapSense.CyRegMapMenuItem.CreateRegMapXmlMenuItem();
            yield return CapSense.CyRegMapMenuItem.CreateRegMapPdfMenuItem();
        }

        /// <summary>
        /// On P4 the prefix comes from the instance settings; otherwise a fixed prefix is used. The
        /// result is Ok either way.
        /// </summary>
        public CyCustErr GetDefaultInstNamePrefix(ICyInstNameCustomizerArgs_v1 args, out string instNamePrefix)
        {
            if (CapSense.CyParameters.IsP4)
            {
                CapSense.CyInstParameters instQuery = new CapSense.CyInstParameters(args.InstQuery);
                CapSense.CySettings settings = new CapSense.CySettings(instQuery);
                instNamePrefix = settings.GetDefaultInstNamePrefixP4();
            }
            else
            {
                // return the current name
                instNamePrefix = "CapSense";
            }

            return CyCustErr.Ok;
        }

        /// <summary>
        /// Maps each expression function name to its handler; a name not listed gets null.
        /// </summary>
        public CyExprEvalFuncEx GetFunction(string exprFuncName)
        {
            switch (exprFuncName)
	        {
                case "GetVDDA":
                    return CapSense.CyCustomizerToolQuery.GetVDDA;
                case "RsvDisable":
                    return CapSense.Utils.CyExpressionMethods.GetIsxRsvDisable;
                case "IsxControl":
                    return CapSense.Utils.CyExpressionMethods.GetIsxControlFile;
                case "Dig1PinMask":
                    return CapSense.Utils.CyExpressionMethods.GetDig1PinMask;
                case "Dig2PinMask":
                    return CapSense.Utils.CyExpressionMethods.GetDig2PinMask;
                case "DigPort3Pin0":
                    return CapSense.Utils.CyExpressionMethods.GetPort3Pin0;
                case "DigPort3Pin1":
                    return CapSense.Utils.CyExpressionMethods.GetPort3Pin1;
                case "Port2PinCount":
                    return CapSense.Utils.CyExpressionMethods.GetPort2PinCount;
		        default:
                    return null;
            }
        }

        /// <summary>
        /// Drops the first line of the default tooltip. For "A\nB\nC" the result is "B\nC"; with no
        /// newline, IndexOf gives -1, the start index becomes 0 and the whole text is returned.
        /// </summary>
        public string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            // string.split generates garbage. so let's just do this.
            string tokenText = query.DefaultToolTipText;
            return tokenText.Substring(tokenText.IndexOf("\n") + 1);
        }
    }
}
