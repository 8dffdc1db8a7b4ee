/*
 * Implements the host's customization interfaces for the component: choosing and generating API
 * files, building the parameter editor dialog, drawing the symbol, reporting DRCs, offering
 * register-map menu items, naming new instances and supplying an expression function. Three entry
 * points build the same chain: a CyInstParameters over the host's query object, wrapped in a
 * CyParameters on which GetParams is called before any settings are read. The class keeps no
 * fields, so each call starts from fresh parameter objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

using CapSense_P4_v3_0.Tabs;

namespace CapSense_P4_v3_0
{
    [CyCompDevCustomizer()]
    public class CyCustomizer : ICyParamEditHook_v1, ICyShapeCustomize_v2, ICyDRCProvider_v1,
        ICyContextMenuItemProvider_v1, ICyInstNameCustomizer_v1, ICyAPICustomize_v2, ICyExprEval_v2
    {   
        #region ICyAPICustomize_v2 Members

        /// <summary>
        /// This is an iterator, so none of the body runs until the result is enumerated. Files are
        /// filtered in the order the host supplied them, and the optional register-map file comes
        /// last.
        /// </summary>
        public IEnumerable<CyAPICustomizer> CustomizeAPIs(ICyAPICustomizeArgs_v2 args, IEnumerable<CyAPICustomizer> apis)
        {
            List<CyAPICustomizer> customizerList = new List<CyAPICustomizer>(apis);
            // The dictionary is taken from the first customizer, or is a new empty one when there
            // are none. The same instance is passed to CollectApi and then assigned to every
            // customizer, so whatever CollectApi puts in it is seen by every file.
            Dictionary<string, string> macroDictionary =
                (customizerList.Count > 0 ? customizerList[0].MacroDictionary : new Dictionary<string, string>());
            
            CyInstParameters instParams = new CyInstParameters(args.InstQuery);
            CyParameters parameters = new CyParameters(false,
                                                        instParams,
                                                        (ICyInstQuery_v1)args.InstQuery,
                                                        (ICyTerminalQuery_v1)args.TermQuery);

            parameters.GetParams();
		    parameters.LoadResources();

            API.CyApiGenerator apiGenerator = new API.CyApiGenerator(parameters);
            apiGenerator.CollectApi(macroDictionary);
            
            bool isCapSenseEnabled = parameters.Settings.IsCapSenseSupported;
            bool isAdcEnabled = parameters.Settings.AdcEnable;
            bool isCsdEnabled = parameters.Settings.CsdEnable;
            bool isCsxEnabled = parameters.Settings.CsxEnable;
            // The CSX assembly files also need a tool query that is not IsCsdV2, so CSX enabled on
            // a V2 block still drops them.
            bool isCsxAstyleEnabled = parameters.Settings.CsxEnable && (!parameters.ToolQuery.IsCsdV2);
            // The 2X and SmartSense files are kept only when the design also has CSD widgets, not
            // just when the flag is set.
            bool isCsd2xEnabled = parameters.Settings.HasCsdWidgets && parameters.Settings.Csd2xEnable;
            bool isSmartSenseLafEnabled = parameters.Settings.HasCsdWidgets && parameters.Settings.IsSmartSenseEnabled;
            bool isCentroidEnabled = parameters.Widgets.HasCentroids;

            foreach (CyAPICustomizer customizer in customizerList)
            {
                customizer.MacroDictionary = macroDictionary;

                string name = customizer.OriginalName;

                // Configuration and structure files are emitted regardless of any enable flag,
                // even when IsCapSenseSupported is false. The continue skips all later checks for
                // them.
                if (name.EndsWith("Configuration.h") ||
                    name.EndsWith("Structure.h") ||
                    name.EndsWith("Structure.c"))
                {
                    yield return customizer;
                    continue;
                }

                // ADC files depend only on AdcEnable, so an ADC-only instance still gets them
                // while every other file below is dropped.
                if (name.EndsWith("Adc.c") ||
                    name.EndsWith("Adc.h") ||
                    name.EndsWith("Adc_INT.c"))
                {
                    if (isAdcEnabled)
                    {
                        yield return customizer;
                    }
                }
                else
                {
                    // Every remaining file is dropped when IsCapSenseSupported is false. Otherwise
                    // a feature's low-level files are dropped only when that feature is off. For
                    // example, with CsdEnable true and Csd2xEnable false, a name ending CSD_LL.c
                    // is kept and one ending CSD2X_LL.c is skipped, because the two suffixes do
                    // not overlap.
                    if (!isCapSenseEnabled ||
                        (!isCsdEnabled && (name.EndsWith("CSD_LL.c") || name.EndsWith("CSD_LL.h"))) ||
                        (!isCsxEnabled && (name.EndsWith("CSX_LL.c") || name.EndsWith("CSX_LL.h"))) ||
                        (!isCsxAstyleEnabled && (name.EndsWith("CSXGnu_LL.s") || name.EndsWith("CSXRv_LL.s") ||
                                                    name.EndsWith("CSXIar_LL.s"))) || 
                        (!isCsd2xEnabled && (name.EndsWith("CSD2X_LL.c") || name.EndsWith("CSD2X_LL.h"))) ||
                        (!isSmartSenseLafEnabled && (name.EndsWith("SmartSense_LL.c") || name.EndsWith("SmartSense_LL.h"))) ||
                        (!isCentroidEnabled && (name.EndsWith("Centroid_LL.c") || name.EndsWith("Centroid_LL.h"))))
                    {
                        continue;
                    }

                    // continue here in order to exclude extra customizers
                    yield return customizer;
                }
            }

            // When RegisterMapSelfTest is set, one extra C file is added to the project. For
            // instance name CS1 it is named CS1_RegisterMap.c, and its content comes from the
            // generator built above.
            if (parameters.Settings.RegisterMapSelfTest)
            {
                string apiTest = apiGenerator.GetRegisterMapSelfTestApi();

                string registerMapFile = parameters.Settings.InstanceName + "_RegisterMap.c";

                CyAPICustomizer apiCustomizer = new CyAPICustomizer(
                    "RegisterMap.c",
                    registerMapFile,
                    apiTest,
                    new Dictionary<string, string>(), // empty dictionary - do not simplify
                    CyCustBuildTypeEnum.PROJ_CFILE);

                yield return apiCustomizer;
            }
        }

        #endregion

        #region ICyParamEditHook_v1 Members

        /// <summary>
        /// The tabs depend on the symbol type. Any type but ADC gets the toolbar, the basic tab and
        /// the advanced tab, and any type but CapSense gets the ADC tab, so a type that is neither
        /// gets all of them.
        /// </summary>
        public DialogResult EditParams( ICyInstEdit_v1 instEdit, ICyTerminalQuery_v1 termQuery, ICyExpressMgr_v1 mgr )
        {
            CyInstParameters instParams = new CyInstParameters(instEdit);
            CyParameters parameters = new CyParameters(false,
                                                        instParams,
                                                        (ICyInstQuery_v1)instEdit,
                                                        (ICyTerminalQuery_v1)termQuery);

            parameters.GetParams();

            CyESymbolType symbolType = parameters.GetSymbolType();

            ICyTabbedParamEditor paramEditor = instEdit.CreateTabbedParamEditor();
            
            if (symbolType != CyESymbolType.ADC)
            {
                Controls.CyToolBar toolBar = new Controls.CyToolBar();
                
                // These subscriptions are made before LoadResources is called further down, so any
                // of these events it raises reach the toolbar.
                parameters.HelpLoaded += new EventHandler<CyResourceEventArgs>(toolBar.HelpLoadedEventHandler);
                parameters.PdfIconUpdated += new EventHandler<CyIconEventArgs>(toolBar.PdfIconChangedEventHandler);
                parameters.RtfIconUpdated += new EventHandler<CyIconEventArgs>(toolBar.RtfIconChangedEventHandler);
                
                paramEditor.AddControl(toolBar);
                // Each toolbar action calls the matching CyParameters method with a null argument.
                toolBar.LoadClick += delegate(object sender, ToolStripItemClickedEventArgs e) { parameters.LoadConfigFromXml(null); };
                toolBar.SaveClick += delegate(object sender, ToolStripItemClickedEventArgs e) { parameters.SaveConfigToXml(null); };
                toolBar.RegMapXmlClick += delegate(object sender, ToolStripItemClickedEventArgs e) { parameters.SaveRegMapToXml(null); };
                toolBar.RegMapPdfClick += delegate(object sender, ToolStripItemClickedEventArgs e) { parameters.SaveRegMapToPdf(null); };
                toolBar.RegMapRtfClick += delegate(object sender, ToolStripItemClickedEventArgs e) { parameters.SaveRegMapToRtf(null); };
            }

            // The built-in page shows a parameter only when CyUtils.FilterParam accepts its name
            // for the current IsCsdV2 value.
            paramEditor.ParamFilter = delegate(CyCompDevParam param)
            {
                return CyUtils.FilterParam(param.Name, parameters.ToolQuery.IsCsdV2);
            };

            Tabs.CyBasicTab basicTab = null;
            Tabs.CyAdvancedTab advancedTab = null;
            Tabs.CyAdcTab adcTab = null;

            if (symbolType != CyESymbolType.ADC)
            {
                paramEditor.UseBigEditor = true;

                basicTab = new CyBasicTab(parameters);
                advancedTab = new CyAdvancedTab(parameters);

                // GlobalEditMode is false only while both tabs refresh from the changed parameter,
                // and is set back to true afterwards.
                CyParamExprDelegate EditDelegate = delegate(ICyParamEditor editor, CyCompDevParam param)
                {
                    parameters.Settings.GlobalEditMode = false;

                    basicTab.UpdateUI();
                    advancedTab.UpdateUI();

                    parameters.Settings.GlobalEditMode = true;
                };

                // The CSD and CSX clock settings are recomputed first, so the advanced tab then
                // refreshes from the new clock values. The basic tab is not refreshed here.
                CyParamExprDelegate ExpressDelegate = delegate(ICyParamEditor editor, CyCompDevParam param)
                {
                    parameters.OnCsdClockConfigChanged();
                    parameters.OnCsxClockConfigChanged();
                    
                    parameters.Settings.GlobalEditMode = false;
                    advancedTab.UpdateUI();
                    parameters.Settings.GlobalEditMode = true;
                };
                
                paramEditor.AddCustomPage(basicTab.TabDisplayName, basicTab, EditDelegate, basicTab.TabName);
                paramEditor.AddCustomPage(
                    advancedTab.TabDisplayName, advancedTab, ExpressDelegate, advancedTab.TabName);

                // ParentForm is read after the tab has been added to the editor. OnCustomizerLoad
                // runs each time that form raises Shown.
                Form basicParentForm = basicTab.ParentForm;
                basicParentForm.Shown += 
                    delegate(object sender, EventArgs e) { parameters.OnCustomizerLoad(basicTab.ParentForm); };
            }

            if (symbolType != CyESymbolType.CapSense)
            {
                adcTab = new Tabs.CyAdcTab(parameters);

                // The pin alias is updated after GlobalEditMode is restored, not inside the
                // refresh window.
                CyParamExprDelegate EditDelegate = delegate(ICyParamEditor editor, CyCompDevParam param)
                {
                    parameters.Settings.GlobalEditMode = false;
                    adcTab.UpdateUI();
                    parameters.Settings.GlobalEditMode = true;

                    adcTab.UpdatePinAlias();
                };

                paramEditor.AddCustomPage(adcTab.TabDisplayName, adcTab, EditDelegate, adcTab.TabName);
            }

            // The built-in page is added after every custom page.
            paramEditor.AddDefaultPage(ResourceGen.BuiltInTabDisplayName, "Built-in");

            // The design-update hook, resource loading and first UI refresh all happen after every
            // tab exists and before ShowDialog blocks.
            instEdit.NotifyWhenDesignUpdates(parameters.UpdateDesign);
            parameters.LoadResources();
            parameters.OnUpdateUI();

            // Show the param editor dialog
            DialogResult result = paramEditor.ShowDialog();

            return result;
        }

        /// <summary>
        /// We don't use that, but we should return always false
        /// </summary>
        public bool EditParamsOnDrop { get { return false; } }
        public CyCompDevParamEditorMode GetEditorMode() { return CyCompDevParamEditorMode.COMPLETE; }

        #endregion

        #region ICyShapeCustomize_v2 Members

        /// <summary>
        /// Reads the two support flags straight from the instance parameters, without building
        /// CyParameters. The symbol drawn follows the combination of those two flags.
        /// </summary>
        public CyCustErr CustomizeShapes(ICyShapeCustomizeArgs_v1 args)
        {
            CyInstParameters instParams = new CyInstParameters(args.InstQuery);

            bool isCapSenseSupported = instParams.GetValue<bool>("IsCapSenseSupported");
            bool isAdcSupported = instParams.GetValue<bool>("IsAdcSupported");

            CyESymbolType symbolType = CyCsUtils.GetSymbolType(isCapSenseSupported, isAdcSupported);

            CyShapesBuilder shapesBuilder = new CyShapesBuilder(symbolType, args.ShapeEdit);
            shapesBuilder.DrawSymbol();

            return CyCustErr.Ok;
        }

        #endregion

        #region ICyDRCProvider_v1 Members

        /// <summary>
        /// Uses the same parameter chain as the other entry points, but the DRC args already expose
        /// V1 query objects, so no casts are needed.
        /// </summary>
        public IEnumerable<NorleNo.Extensions.Gde.CyDRCInfo_v1> GetDRCs(NorleNo.Extensions.Gde.ICyDRCProviderArgs_v1 args)
        {
            CyInstParameters instParams = new CyInstParameters(args.InstQueryV1);

            CyParameters parameters = new CyParameters(false,
                                                        instParams,
                                                        args.InstQueryV1,
                                                        args.TermQueryV1);

            parameters.GetParams();

            return parameters.GetDRCs();
        }

        #endregion

        #region ICyContextMenuItemProvider_v1 Members

        /// <summary>
        /// Each register-map item is offered only when its feature is supported, in XML, PDF and
        /// RTF order. The result can be empty.
        /// </summary>
        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(ICyContextMenuItemArgs_v1 args)
        {
            if (CyFeatureSet.IsFeatureSupported(CyEFeature.RegMapXml))
            {
                yield return CyRegMapMenuItem.CreateRegMapXmlMenuItem();
            }

            if (CyFeatureSet.IsFeatureSupported(CyEFeature.RegMapPdf))
            {
                yield return CyRegMapMenuItem.CreateRegMapPdfMenuItem();
            }

            if (CyFeatureSet.IsFeatureSupported(CyEFeature.RegMapRtf))
            {
                yield return CyRegMapMenuItem.CreateRegMapRtfMenuItem();
            }
        }

        #endregion

        #region ICyInstNameCustomizer_v1

        /// <summary>
        /// The prefix comes from a CySettings built only over the instance parameters. This call
        /// always reports Ok.
        /// </summary>
        public CyCustErr GetDefaultInstNamePrefix(ICyInstNameCustomizerArgs_v1 args, out string instNamePrefix)
        {
            CyInstParameters instParams = new CyInstParameters(args.InstQuery);
            
            CySettings settings = new CySettings(instParams);

            instNamePrefix = settings.GetDefaultInstNamePrefix();

            return CyCustErr.Ok;
        }

        #endregion

        #region ICyExprEval_v2

        /// <summary>
        /// Only GetVDDA is resolved; any other function name returns null.
        /// </summary>
        public CyExprEvalFuncEx GetFunction(string exprFuncName)
        {
            switch (exprFuncName)
            {
                case "GetVDDA":
                    return CyToolQuery.GetVDDA;
                default:
                    return null;
            }
        }

        #endregion
    }
}
