/*
 * Checks the CapSense P4 v3_0 customizer and its parameter model. The customizer tests place an
 * instance on a schematic through P026_Placed, add a widget through the instance manager's edit
 * object and apply the edits. They then drive the customizer's jobs: editor pages, API file
 * selection, DRCs, context menu, name prefix and expression functions. The parameter tests use
 * P050_Host as query, edit object and device in one, so they check widget storage, XML
 * configurations, register map exports and dual-block rules without a schematic. Widgets are added
 * in the same sequence in both paths: GetParams, CreateWidget, then OnWidgetLayoutChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;
using CapSense_P4_v3_0;

namespace NorleNo.Tests
{
    /// <summary>
    /// 017's parameter store and device with the parameters of this component's symbol, typed as the
    /// symbol declares them, for the rules that need a device (the jobs run on the IDE's host).
    /// </summary>
    class P050_Host : P017_Host
    {
        public P050_Host()
        {
            // Each parameter gets a value of the type the symbol declares (enum, double, int or
            // bool). Everything starts off or zero, so no sensing mode is enabled until a widget
            // is added.
            Params["INSTANCE_NAME"] = "CapSense";
            Params["IsAdcSupported"] = false;
            Params["TunerWidgetData"] = "";
            Params["CsdTuningMode"] = CyECsdTuningMode.Manual;
            Params["CsdModClockFreq"] = 0.0;
            Params["CsdSenseClockFreq"] = 0.0;
            Params["CsxModClockFreq"] = 0.0;
            Params["CsxTxClockFreq"] = 0.0;
            Params["AdcTotalChannels"] = 0;
            Params["CsdEnable"] = false;
            Params["Csd2xEnable"] = false;
            Params["Csx2xEnable"] = false;
            Params["CsxEnable"] = false;
            Params["NumCentroids"] = CyENumCentroids.NumCentroids_1;
            Params["ThresholdSize"] = CyEThresholdSize.ThresholdSize_8bits;
            Params["LowBaselineResetSize"] = CyEBaselineResetSize.BaselineResetSize_8bits;
        }

        /// <summary>Parameters over this host, as the jobs make them, with one widget stored in it.</summary>
        public CyParameters WithWidget(CyEWidgetType type, CyESensingMode mode)
        {
            // Casting to ICyInstEdit_v1 hands the parameters an editable instance, so the widget
            // layout can be written back into Params.
            var parameters = new CyParameters(false, new CyInstParameters((ICyInstEdit_v1)this), this, this);
            // Current values must be read before the widget is added. OnWidgetLayoutChanged then
            // stores the layout, e.g. a CSX button leaves "Button0" in WidgetData and CsxEnable
            // true.
            parameters.GetParams();
            parameters.CreateWidget(type, mode);
            parameters.OnWidgetLayoutChanged();
            return parameters;
        }
    }

    /// <summary>The CapSense P4 v3_0 customizer's jobs for an instance placed on a schematic: the host's query, edit object and editor.</summary>
    [Collection("serial")]
    public class P050_CustomizerTests
    {
        static CyCustomizer Customizer() { return new CyCustomizer(); }

        static List<CyAPICustomizer> Apis(params string[] names)
        {
            // Each API file gets its name as both names, an empty macro dictionary and the
            // project-source build type; the customizer fills the macros.
            return names.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE)).ToList();
        }

        /// <summary>A widget made as the customizer makes it, through the host's edit object, and committed to the instance.</summary>
        internal static void WithWidget(P026_Placed cs, CyEWidgetType type, CyESensingMode mode)
        {
            WithWidget(cs.Inst, cs.Ctx, type, mode);
        }

        internal static void WithWidget(NorleNo.Common.Db.GarreTec.CyInst inst, NorleNo.Common.Db.GarreTec.CyInstBindContext ctx, CyEWidgetType type, CyESensingMode mode)
        {
            // The manager is disposed after ApplyEdits commits the widget to the instance, so
            // later jobs see it.
            using (var mgr = new NorleNo.Common.Db.GarreTec.CyInstMgr(inst, ctx))
            {
                ICyInstEdit_v1 edit = mgr.GetInstEditV1();
                var parameters = new CyParameters(false, new CyInstParameters(edit), edit, mgr);
                parameters.GetParams();
                parameters.CreateWidget(type, mode);
                parameters.OnWidgetLayoutChanged();
                Assert.True(mgr.ApplyEdits().IsOk);
            }
        }

        static List<string> Pages(P026_Placed cs)
        {
            List<string> pages = null;
            // The editor is cancelled once its page titles are read, so the dialog closes and
            // nothing is committed.
            cs.Edit(form =>
            {
                pages = P026_Placed.Pages(form);
                P008_ParamEditTests.Click(form, "cancel");
            });
            return pages;
        }

        [Fact]
        public void EditParamsShowsTheTabbedEditor()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v3_0"))
            {
                WithWidget(cs, CyEWidgetType.Button, CyESensingMode.CSD);
                Assert.Equal(new[] { "Basic", "Advanced", "Built-in" }, Pages(cs).ToArray());
            }
        }

        [Fact]
        public void EditParamsOfTheAdcSymbolShowsOnlyTheAdcPage()
        {
            // The flags are set before the editor opens; an ADC-only symbol drops the CapSense
            // pages.
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v3_0").Set("IsCapSenseSupported", "false").Set("IsAdcSupported", "true"))
            {
                Assert.Equal(new[] { "ADC", "Built-in" }, Pages(cs).ToArray());
            }
        }

        [Fact]
        public void CustomizeApisKeepsTheFilesOfTheFeaturesInUse()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v3_0"))
            {
                WithWidget(cs, CyEWidgetType.LinearSlider, CyESensingMode.CSD);
                // With one CSD linear slider, the ADC, CSX and SmartSense files are dropped, and
                // the kept files keep their input order.
                var kept = Customizer().CustomizeAPIs(cs.Args(), Apis("CapSense_Configuration.h", "CapSense_Adc.c",
                    "CapSense_CSD_LL.c", "CapSense_CSX_LL.c", "CapSense_Centroid_LL.c", "CapSense_SmartSense_LL.c")).ToList();
                Assert.Equal(new[] { "CapSense_Configuration.h", "CapSense_CSD_LL.c", "CapSense_Centroid_LL.c" },
                    kept.Select(a => a.OriginalName).ToArray());
                // the files share the macros the generator collected
                Assert.NotEmpty(kept[0].MacroDictionary);
                // Both kept files must carry the same TotalWidgets value.
                Assert.Equal(kept[0].MacroDictionary["TotalWidgets"], kept[1].MacroDictionary["TotalWidgets"]);
            }
        }

        /// <summary>The schematic's project selects no device yet, so it has no CapSense block.</summary>
        [Fact]
        public void GetDRCsReportsADeviceWithoutCapSenseBlocks()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v3_0"))
            {
                WithWidget(cs, CyEWidgetType.Button, CyESensingMode.CSD);
                // Any Error-type DRC satisfies the check; the message is not examined.
                Assert.Contains(Customizer().GetDRCs(cs.Mgr), d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error);
            }
        }

        [Fact]
        public void ContextMenuOffersTheRegisterMapExportsOfTheTarget()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v3_0"))
            {
                try
                {
                    // the first target has no register map exports; XML and PDF come with IPS3B
                    Assert.Empty(cs.Inst.GetContextMenuItems(cs.Ctx));
                    // The finally clears CAPSENSE_P4_TARGET, so later tests in the serial
                    // collection do not inherit this target.
                    CyFeatureSet.SetCurrentTarget(CyETarget.IPS3B);
                    Assert.Equal(2, cs.Inst.GetContextMenuItems(cs.Ctx).Count());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("CAPSENSE_P4_TARGET", null);
                }
            }
        }

        [Fact]
        public void DefaultInstNamePrefixFollowsTheSymbol()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v3_0"))
            {
                Assert.Equal("CapSense", cs.Inst.GetDefaultInstNamePrefix(cs.Ctx));
                cs.Set("IsCapSenseSupported", "false").Set("IsAdcSupported", "true");
                Assert.Equal("ADC", cs.Inst.GetDefaultInstNamePrefix(cs.Ctx));
            }
        }

        /// <summary>An expression of a parameter calls the customizer's function, which asks the design's VDDA (5 V by default).</summary>
        [Fact]
        public void ExpressionFunctions()
        {
            using (P026_Placed cs = new P026_Placed("CapSense_P4_v3_0").Set("AdcVref", "GetVDDA()"))
            {
                // Compared to 3 decimal places, since the value is read back as a float.
                Assert.Equal(NorleNo.Common.Db.GarreTec.CyDesignQuery.DefaultVdda, cs.Inst.ActiveParams["AdcVref"].ValueAsFloat, 3);
                // An unknown function name yields null rather than an error.
                Assert.Null(Customizer().GetFunction("NoSuchFunction"));
            }
        }
    }

    /// <summary>The rules the jobs rest on: widgets kept in the instance, the configuration and register map files.</summary>
    [Collection("serial")]
    public class P050_ParametersTests
    {
        [Fact]
        public void AWidgetIsStoredInTheInstanceAndReadBack()
        {
            P050_Host host = new P050_Host();
            host.WithWidget(CyEWidgetType.Button, CyESensingMode.CSX);
            Assert.Contains("Button0", (string)host.Params["WidgetData"]);
            Assert.Equal(true, host.Params["CsxEnable"]);

            // A second parameter object over the same host reads the widget back only from the
            // stored parameters.
            var again = new CyParameters(false, new CyInstParameters((ICyInstQuery_v1)host), host, host);
            again.GetParams();
            Assert.Equal(1, again.Widgets.Count);
            Assert.Equal(CyESensingMode.CSX, again.Widgets[0].Mode);
            Assert.True(again.Settings.HasCsxWidgets);
        }

        [Fact]
        public void ASavedConfigurationLoadsIntoAnotherInstance()
        {
            P050_Host host = new P050_Host();
            var parameters = host.WithWidget(CyEWidgetType.Touchpad, CyESensingMode.CSD);
            // The setting is changed after the widget exists, so the saved file must carry it.
            parameters.Settings.Csd2xEnable = true;
            // A fixed file name in the shared temp folder; the finally deletes it even when an
            // assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "P050_Configuration.xml");
            try
            {
                Assert.True(parameters.SaveConfigToXml(file).IsOk);

                P050_Host other = new P050_Host();
                // The fresh host has no widgets, so everything asserted below must come from the
                // loaded file.
                var loaded = new CyParameters(false, new CyInstParameters((ICyInstEdit_v1)other), other, other);
                loaded.GetParams();
                CyCustErr err = loaded.LoadConfigFromXml(file);
                Assert.True(err.IsOk, err.Message);
                Assert.Equal(CyEWidgetType.Touchpad, loaded.Widgets.Single().Type);
                Assert.Equal(true, other.Params["Csd2xEnable"]);
                Assert.Contains("Touchpad0", (string)other.Params["WidgetData"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RegisterMapExportsWriteXmlAndPdf()
        {
            P050_Host host = new P050_Host();
            var parameters = host.WithWidget(CyEWidgetType.Button, CyESensingMode.CSD);
            // Resources are loaded before either export.
            parameters.LoadResources();
            string xml = Path.Combine(Path.GetTempPath(), "P050_RegisterMap.xml");
            string pdf = Path.Combine(Path.GetTempPath(), "P050_RegisterMap.pdf");
            try
            {
                Assert.True(parameters.SaveRegMapToXml(xml).IsOk);
                Assert.Contains("Button0", File.ReadAllText(xml));
                CyCustErr err = parameters.SaveRegMapToPdf(pdf);
                Assert.True(err.IsOk, err.Message);
                // The file is read as text only to check the PDF signature at its start.
                Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            }
            finally
            {
                File.Delete(xml);
                File.Delete(pdf);
            }
        }

        [Fact]
        public void DualBlockNeedsTwoBlocksAndWidgetsOfTheModeIn2x()
        {
            P050_Host host = new P050_Host();
            var parameters = host.WithWidget(CyEWidgetType.Button, CyESensingMode.CSD);
            // With 2x CSD on but the host's default block count, dual block is off and a DRC error
            // names the resource text for Csd2xUnsupported.
            parameters.Settings.Csd2xEnable = true;
            Assert.False(parameters.IsDualBlock());
            Assert.Contains(parameters.GetDRCs(), d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error && d.Message.Contains(ResourceName("Csd2xUnsupported")));

            // UpdateDesign re-reads the device, so the raised block count takes effect.
            host.CsdBlocks = 2;
            parameters.UpdateDesign(host, host);
            Assert.True(parameters.IsDualBlock());
            // Switching 2x to CSX turns dual block off again, because the only widget senses in
            // CSD.
            parameters.Settings.Csx2xEnable = true;
            parameters.Settings.Csd2xEnable = false;
            Assert.False(parameters.IsDualBlock());
        }

        static string ResourceName(string key)
        {
            // The message is read from the component's resources, so the check follows the
            // resource text rather than a literal.
            return new System.Resources.ResourceManager("CapSense_P4_v3_0.ResourceGen", typeof(CyParameters).Assembly).GetString(key);
        }
    }
}
