/*
 * Serves as the design-tool customizer for a capacitive-sensing component. It chooses which source
 * templates are generated for an instance, builds the tabbed parameter editor, and draws the
 * symbol shape. It also supplies design-rule checks, two context-menu items, a default
 * instance-name prefix, named expression functions and the tooltip text. The class keeps no
 * fields, so each entry point rebuilds its own state from the query objects it receives. Most
 * entry points wrap the query in CyInstParameters, build a CyParameters from it and call
 * GetWidgetDataXml before reading any settings or widgets.
 */
namespace CapSense_P4_v6_0
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;

    using CapSense;
    using CapSense.Tabs;
    using CapSense.Controls;
    using CapSense.Utils;
    using CapSense.API;


    /// <summary>
    /// Implements eight host interfaces, and each #region below serves one of them.
    /// </summary>
    [NorleNo.Extensions.Gde.CyCompDevCustomizerAttribute]
    public class CyCustomizer : ICyAPICustomize_v2, ICyParamEditHook_v1, ICyShapeCustomize_v2,
        ICyDRCProvider_v1, ICyContextMenuItemProvider_v1, ICyInstNameCustomizer_v1, ICyExprEval_v2, ICyToolTipCustomize_v1
    {
        #region ICyAPICustomize_v2 Members

        /// <summary>
        /// As an iterator, this method does no work until the result is enumerated: the parameter
        /// setup and filtering run on the first MoveNext, and templates are yielded one at a time
        /// as they pass the filter.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyAPICustomizeArgs_v2 args, IEnumerable<CyAPICustomizer> apis)
        {
            List<CyAPICustomizer> apisList = new List<CyAPICustomizer>(apis);
            // One macro dictionary, taken from the first template, is shared by every template
            // (see the assignment in the loop), so macros collected once reach all files; with no
            // templates a fresh dictionary is used and only the register-map file can be yielded.
            Dictionary<string, string> macro = (apisList.Count > 0) ? apisList[0].MacroDictionary : new Dictionary<string, string>();

            CyInstParameters parameters = new CyInstParameters(args.InstQuery);
            CyParameters cystruct = new CyParameters(false, parameters, args.InstQuery, args.TermQuery);
            // Widget data and the resource database are both loaded into cystruct before the
            // generator is built from it.
            cystruct.GetWidgetDataXml();
            cystruct.LoadResourceDb();

            var generator = new CyApiGenerator(cystruct);
            generator.CollectApi(macro);

            // Every flag below except adcEnable is forced false in ADC-only mode, so only the ADC
            // files and the two always-kept headers can survive the filter.
            bool isAdcStandalone = cystruct.IsAdcStandalone;
            bool adcEnable = cystruct.Settings.AdcEnable;
            bool isCsdEnabled = !isAdcStandalone && cystruct.Settings.CsdEnable;
            bool isCsxEnabled = !isAdcStandalone && cystruct.Settings.CsxEnable;
            bool isIsxEnabled = !isAdcStandalone && cystruct.Settings.IsxEnable;
            // Requires CSX enabled on a block that is not the V2 revision; this flag gates the
            // three assembly sources below.
            bool isCsdV1 = !isAdcStandalone && cystruct.Settings.CsxEnable && !cystruct.ToolQuery.IsCsdV2;
            bool isCsd2xEnabled = !isAdcStandalone && cystruct.Settings.HasCsdWidgets && cystruct.Settings.Csd2xEnable;
            bool isSmartSenseEnabled = !isAdcStandalone && cystruct.Settings.HasCsdWidgets && cystruct.Settings.IsSmartSenseEnabled;
            bool isCentroidsUsed = !isAdcStandalone && cystruct.Widgets.HasCentroids;
            bool isAlpFilterEnabled = !isAdcStandalone && cystruct.Settings.IsAlpFilterEnabled();
            bool isAIIRFilterEnabled = !isAdcStandalone && cystruct.Widgets.HasAIIRFilterEnabledWidgets;
            bool isAdvancedCentroidEnabled = !isAdcStandalone && cystruct.Widgets.HasAdvancedCentroidWidgets;
            bool isSelfTestUsed = !isAdcStandalone && cystruct.Settings.SelfTestEnable;
            bool isGestureEnabled = !isAdcStandalone && (cystruct.HasGestures || cystruct.HasBallisticMultiplier);

            // Matching uses only the file name, so any directory part of OriginalName is ignored;
            // a continue inside the switch skips the template, while break falls through to the
            // yield.
            foreach (var api in apisList)
            {
                api.MacroDictionary = macro;
                string filename = Path.GetFileName(api.OriginalName);

                switch (filename)
                {
                    case "CapSense_AdcStructure.c":
                    case "CapSense_AdcStructure.h":
                        if (!isAdcStandalone) continue;
                        // In ADC-only mode the AdcStructure pair takes the place of the regular
                        // Structure pair, which is skipped at the next case; for example, an
                        // output name ending in AdcStructure.c becomes one ending in Structure.c.
                        api.OutputName = api.OutputName.ReplaceLastOccurrence("AdcStructure", "Structure");
                        break;
                    case "CapSense_Structure.c":
                    case "CapSense_Structure.h":
                        if (isAdcStandalone) continue;
                        break;
                    case "CapSense_Adc.c":
                    case "CapSense_Adc.h":
                    case "CapSense_Adc_INT.c":
                        // Gated only by the ADC setting, so these files can appear in both full
                        // and ADC-only mode.
                        if (!adcEnable) continue;
                        break;
                    case "CapSense_SensingCSD_LL.c":
                    case "CapSense_SensingCSD_LL.h":
                    case "CapSense_INT.c":
                        if (!isCsdEnabled) continue;
                        break;
                    case "CapSense_SensingCSX_LL.c":
                    case "CapSense_SensingCSX_LL.h":
                        if (!isCsxEnabled) continue;
                        break;
                    case "CapSense_SensingISX_LL.c":
                    case "CapSense_SensingISX_LL.h":
                        if (!isIsxEnabled) continue;
                        break;
                    case "CapSense_SensingCSXGnu_LL.S":
                    case "CapSense_SensingCSXRv_LL.s":
                    case "CapSense_SensingCSXIar_LL.s":
                        if (!isCsdV1) continue;
                        break;
                    case "CapSense_SensingCSD2X_LL.c":
                    case "CapSense_SensingCSD2X_LL.h":
                        if (!isCsd2xEnabled) continue;
                        break;
                    case "CapSense_SmartSense_LL.c":
                    case "CapSense_SmartSense_LL.h":
                        if (!isSmartSenseEnabled) continue;
                        break;
                    case "CapSense_Centroid_LL.c":
                    case "CapSense_Centroid_LL.h":
                        if (!isCentroidsUsed) continue;
                        break;
                    case "CapSense_AlpFilter_LL.h":
                        if (!isAlpFilterEnabled) continue;
                        break;
                    case "CapSense_AdaptiveFilter_LL.h":
                        if (!isAIIRFilterEnabled) continue;
                        break;
                    case "CapSense_AdvancedCentroid_LL.h":
                        if (!isAdvancedCentroidEnabled) continue;
                        break;
                    case "CapSense_SelfTest.c":
                    case "CapSense_SelfTest.h":
                        if (!isSelfTestUsed) continue;
                        break;
                    case "CapSense_Gesture.c":
                    case "CapSense_Gesture.h":
                        if (!isGestureEnabled) continue;
                        break;
                    // These two headers are generated in every mode.
                    case "CapSense_Configuration.h":
                    case "CapSense_Sensing.h":
                        break;
                    // Any template not listed above is generated in full mode and dropped in
                    // ADC-only mode.
                    default:
                        if (isAdcStandalone) continue;
                        break;
                }

                yield return api;
            }

            // Added after the filtered templates, in any mode, with its own empty macro dictionary
            // and the TEST_COMPONENT build type; an instance named CS1 gets CS1_RegisterMap.c.
            if (cystruct.Settings.RegisterMapSelfTest)
            {
                string regMapSelfTest = generator.GetRegisterMapSelfTestApi();
                var regMapApi = new CyAPICustomizer("RegisterMap.c", string.Format("{0}_RegisterMap.c", cystruct.Settings.InstanceName), regMapSelfTest, new Dictionary<string,string>(), CyCustBuildTypeEnum.TEST_COMPONENT);
                yield return regMapApi;
            }
        }

        #endregion

        #region ICyParamEditHook_v1 Members

        /// <summary>
        /// Builds the dialog in this order: an optional toolbar, the parameter filter, custom tabs,
        /// the built-in page, a design-update subscription, the resource load and a UI refresh. It
        /// then shows the dialog modally and returns its result.
        /// </summary>
        public DialogResult EditParams(ICyInstEdit_v1 instEdit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr)
        {
            var parameters = new CyInstParameters(instEdit);
            var cystruct = new CyParameters(false, parameters, instEdit, termQuery);
            cystruct.GetWidgetDataXml();

            // The gestures tab appears when the tool supports gestures or when the saved settings
            // already enable them.
            bool showGesturesTab = cystruct.ToolQuery.IsGestureSupported || cystruct.Settings.GestureEnable;
            var paramEditor = instEdit.CreateTabbedParamEditor();

            // The load, save and register-map toolbar is added only for symbols that are not the
            // ADC type.
            if (cystruct.GetSymbolType() != CyESymbolType.ADC)
            {
                var toolbar = new CyToolBar();
                cystruct.HelpLoaded += toolbar.HelpLoadedEventHandler;
                paramEditor.AddControl(toolbar);

                toolbar.LoadClick += delegate { cystruct.LoadConfigFromXml(null); };
                toolbar.SaveClick += delegate { cystruct.SaveConfigToXml(null); };
                toolbar.RegMapXmlClick += delegate { cystruct.SaveRegMapToXml(true, null); };
                toolbar.RegMapPdfClick += delegate { cystruct.SaveRegMapToPdf(true, null); };
            }

            // Decides, per parameter name and block revision, through CyUtils.FilterParam.
            paramEditor.ParamFilter = delegate(CyCompDevParam param)
            {
                return CyUtils.FilterParam(param.Name, cystruct.ToolQuery.IsCsdV2);
            };

            CyBasicTab basicTab = null;
            CyAdvancedTab advancedTab = null;
            CyGesturesTab gesturestab = null;
            CyAdcTab adcTab = null;

            if (cystruct.Settings.IsCapSenseSupported || cystruct.Settings.IsIsxSupported)
            {
                paramEditor.UseBigEditor = true;

                basicTab = new CyBasicTab(cystruct);
                advancedTab = new CyAdvancedTab(cystruct);
                if (showGesturesTab)
                {
                    gesturestab = new CyGesturesTab(cystruct);
                }

                // Selecting the basic tab refreshes all three tabs with GlobalEditMode turned off,
                // and turns it back on afterward.
                CyParamExprDelegate onCapSenseTabSelect = delegate(ICyParamEditor param0, CyCompDevParam param1)
                {
                    cystruct.Settings.GlobalEditMode = false;
                    basicTab.UpdateUI();
                    advancedTab.UpdateUI();
                    if (showGesturesTab)
                    {
                        gesturestab.UpdateUI();
                    }
                    cystruct.Settings.GlobalEditMode = true;
                };

                // Recomputes the CSD, CSX, ISX and common clock configurations, in that order,
                // before refreshing; the basic tab is not refreshed here.
                CyParamExprDelegate onAdvancedTabSelect = delegate(ICyParamEditor param0, CyCompDevParam param1)
                {
                    cystruct.OnCsdClockConfigChanged();
                    cystruct.OnCsxClockConfigChanged();
                    cystruct.OnIsxClockConfigChanged();
                    cystruct.OnClockConfigChanged();
                    cystruct.Settings.GlobalEditMode = false;
                    advancedTab.UpdateUI();
                    if (showGesturesTab)
                    {
                        gesturestab.UpdateUI();
                    }
                    cystruct.Settings.GlobalEditMode = true;
                };

                // gesturestab is non-null here, because this handler is only registered when
                // showGesturesTab is true.
                CyParamExprDelegate onGestureTabSelect = delegate(ICyParamEditor param0, CyCompDevParam param1)
                {
                    cystruct.Settings.GlobalEditMode = false;
                    gesturestab.UpdateUI();
                    cystruct.Settings.GlobalEditMode = true;
                };

                // Pages are added in the order basic, advanced, gestures, ADC and then built-in,
                // which sets their tab order.
                paramEditor.AddCustomPage(basicTab.TabDisplayName, basicTab, onCapSenseTabSelect, basicTab.TabName);
                paramEditor.AddCustomPage(advancedTab.TabDisplayName, advancedTab, onAdvancedTabSelect, advancedTab.TabName);
                if (showGesturesTab)
                {
                    paramEditor.AddCustomPage(gesturestab.TabDisplayName, gesturestab, onGestureTabSelect, gesturestab.TabName);
                }

                // Subscribes after the tab has been added to the editor; OnCustomizerLoad receives
                // the form each time it raises Shown.
                basicTab.ParentForm.Shown += delegate { cystruct.OnCustomizerLoad(basicTab.ParentForm); };
            }

            // Independent of the branch above, so an instance supporting both sensing and ADC gets
            // both sets of tabs.
            if (cystruct.Settings.IsAdcSupported)
            {
                adcTab = new CyAdcTab(cystruct);
                CyParamExprDelegate onADCTabSelect = delegate(ICyParamEditor param0, CyCompDevParam param1)
                {
                    cystruct.Settings.GlobalEditMode = false;
                    adcTab.UpdateUI();
                    cystruct.Settings.GlobalEditMode = true;
                    // Pin aliases are updated after GlobalEditMode is restored, unlike the UI
                    // refresh.
                    adcTab.UpdatePinAlias();
                };

                paramEditor.AddCustomPage(adcTab.TabDisplayName, adcTab, onADCTabSelect, adcTab.TabName);
            }

            paramEditor.AddDefaultPage(Resources.BuiltInTabDisplayName, "Built-in");
            instEdit.NotifyWhenDesignUpdates(new DralaLixUpdated_v1(cystruct.UpdateDesign));
            // Loaded only after every tab exists and just before OnUpdateUI, whereas CustomizeAPIs
            // loads it immediately after the widget data.
            cystruct.LoadResourceDb();
            cystruct.OnUpdateUI();

            // ShowDialog blocks until the dialog closes, and its result is passed back to the
            // caller unchanged.
            DialogResult result = paramEditor.ShowDialog();
            return result;
        }

        /// <summary>
        /// Returns false, so dropping an instance does not open this editor.
        /// </summary>
        public bool EditParamsOnDrop
        {
            get { return false; }
        }

        public CyCompDevParamEditorMode GetEditorMode()
        {
            return CyCompDevParamEditorMode.COMPLETE;
        }

        #endregion

        #region ICyShapeCustomize_v2 Members

        /// <summary>
        /// Draws only on P4 targets; otherwise the shape is left as is, and Ok is returned either
        /// way. The symbol type comes from three instance parameters plus a fixed true argument.
        /// </summary>
        public CyCustErr CustomizeShapes(ICyShapeCustomizeArgs_v1 args)
        {
            if (CyParameters.IsP4)
            {
                var parameters = new CyInstParameters(args.InstQuery);
                var isCapSense = parameters.GetValue<bool>("IsCapSenseSupported");
                var isAdc = parameters.GetValue<bool>("IsAdcSupported");
                var isSymbolIsx = parameters.GetValue<bool>("IsIsxSupportedBySymbol");
                var symbolType = CyCsUtils.GetSymbolType(isCapSense, isAdc, isSymbolIsx, true);
                var shapeBuilder = new CyShapesBuilder(symbolType, args.ShapeEdit);
                shapeBuilder.DrawSymbol();
            }

            return CyCustErr.Ok;
        }

        #endregion

        #region ICyDRCProvider_v1 Members

        /// <summary>
        /// Rebuilds the parameters from the query on each call and loads widget data but not the
        /// resource database before CyParameters computes the checks.
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(ICyDRCProviderArgs_v1 args)
        {
            var parameters = new CyInstParameters(args.InstQueryV1);
            var cystruct = new CyParameters(false, parameters, args.InstQueryV1, args.TermQueryV1);
            cystruct.GetWidgetDataXml();
            return cystruct.GetDRCs();
        }

        #endregion

        #region ICyContextMenuItemProvider_v1 Members

        /// <summary>
        /// Always yields the same two items, XML and then PDF, whatever the args hold.
        /// </summary>
        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args)
        {
            yield return CyRegMapMenuItem.CreateRegMapXmlMenuItem();
            yield return CyRegMapMenuItem.CreateRegMapPdfMenuItem();
        }
        #endregion

        #region ICyInstNameCustomizer_v1 Members

        /// <summary>
        /// P4 targets take the prefix from their settings, other targets get the fixed text
        /// CapSense, and both paths return Ok.
        /// </summary>
        public CyCustErr GetDefaultInstNamePrefix(ICyInstNameCustomizerArgs_v1 args, out string instNamePrefix)
        {
            if (CyParameters.IsP4)
            {
                var instParam = new CyInstParameters(args.InstQuery);
                var sett = new CySettings(instParam);
                instNamePrefix = sett.GetDefaultInstNamePrefixP4();
            }
            else
            {
                instNamePrefix = "CapSense";
            }
            return CyCustErr.Ok;
        }

        #endregion

        #region ICyExprEval_v2 Members

        /// <summary>
        /// Maps exact, case-sensitive function names to static delegates; any other name returns
        /// null.
        /// </summary>
        public CyExprEvalFuncEx GetFunction(string exprFuncName)
        {
            switch (exprFuncName)
            {
                case "GetVDDA":
                    return CyCustomizerToolQuery.GetVDDA;
                case "RsvDisable":
                    return CyExpressionMethods.GetIsxRsvDisable;
                case "IsxControl":
                    return CyExpressionMethods.GetIsxControlFile;
                case "Dig1PinMask":
                    return CyExpressionMethods.GetDig1PinMask;
                case "Dig2PinMask":
                    return CyExpressionMethods.GetDig2PinMask;
                case "DigPort3Pin0":
                    return CyExpressionMethods.GetPort3Pin0;
                case "DigPort3Pin1":
                    return CyExpressionMethods.GetPort3Pin1;
                case "Port2PinCount":
                    return CyExpressionMethods.GetPort2PinCount;
                default:
                    return null;
            }
        }

        #endregion

        #region ICyToolTipCustomize_v1 Members

        public string CustomizeToolTip(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {
            string defaultTooltipText = query.DefaultToolTipText;
            // Drops the first line of the default tooltip, so "A\nB\nC" becomes "B\nC"; with no
            // newline, IndexOf returns -1, Substring(0) runs, and the whole text is kept.
            string customTooltipText = defaultTooltipText.Substring(defaultTooltipText.IndexOf("\n") + 1);

            return customTooltipText;
        }
        #endregion
    }
}
