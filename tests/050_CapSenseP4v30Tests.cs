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
    /// Plays the host for the CapSense P4 v3_0 customizer: 017's host (instance, terminal, device
    /// and shape queries, a tabbed editor that shows each page once and closes with OK) with the
    /// parameters of this component's symbol, typed as the symbol declares them.
    /// </summary>
    class P050_Host : P017_Host
    {
        public P050_Host()
        {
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
            var parameters = new CyParameters(false, new CyInstParameters((ICyInstEdit_v1)this), this, this);
            parameters.GetParams();
            parameters.CreateWidget(type, mode);
            parameters.OnWidgetLayoutChanged();
            return parameters;
        }
    }

    [Collection("serial")]
    public class P050_CustomizerTests
    {
        static CyCustomizer Customizer() { return new CyCustomizer(); }

        static List<CyAPICustomizer> Apis(params string[] names)
        {
            return names.Select(n => new CyAPICustomizer(n, n, "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE)).ToList();
        }

        [Fact]
        public void EditParamsShowsTheTabbedEditor()
        {
            P050_Host host = new P050_Host();
            host.WithWidget(CyEWidgetType.Button, CyESensingMode.CSD);
            DialogResult result = Customizer().EditParams(host, host, null);
            Assert.Equal(DialogResult.OK, result);
            Assert.NotNull(host.Shown);
            Assert.Empty(host.UiErrors);
            Assert.Equal(new[] { "Basic", "Advanced", "Built-in" }, host.Pages.ToArray());
        }

        [Fact]
        public void EditParamsOfTheAdcSymbolShowsOnlyTheAdcPage()
        {
            P050_Host host = new P050_Host();
            host.Params["IsCapSenseSupported"] = false;
            host.Params["IsAdcSupported"] = true;
            Assert.Equal(DialogResult.OK, Customizer().EditParams(host, host, null));
            Assert.Empty(host.UiErrors);
            Assert.Equal(new[] { "ADC", "Built-in" }, host.Pages.ToArray());
        }

        [Fact]
        public void CustomizeApisKeepsTheFilesOfTheFeaturesInUse()
        {
            P050_Host host = new P050_Host();
            host.WithWidget(CyEWidgetType.LinearSlider, CyESensingMode.CSD);
            var kept = Customizer().CustomizeAPIs(host, Apis("CapSense_Configuration.h", "CapSense_Adc.c",
                "CapSense_CSD_LL.c", "CapSense_CSX_LL.c", "CapSense_Centroid_LL.c", "CapSense_SmartSense_LL.c")).ToList();
            Assert.Equal(new[] { "CapSense_Configuration.h", "CapSense_CSD_LL.c", "CapSense_Centroid_LL.c" },
                kept.Select(a => a.OriginalName).ToArray());
            // the files share the macros the generator collected
            Assert.NotEmpty(kept[0].MacroDictionary);
            Assert.Equal(kept[0].MacroDictionary["TotalWidgets"], kept[1].MacroDictionary["TotalWidgets"]);
        }

        [Fact]
        public void GetDRCsReportsADeviceWithoutCapSenseBlocks()
        {
            P050_Host host = new P050_Host();
            host.WithWidget(CyEWidgetType.Button, CyESensingMode.CSD);
            Assert.DoesNotContain(Customizer().GetDRCs(host), d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error);

            host.CsdBlocks = 0;
            Assert.Contains(Customizer().GetDRCs(host), d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error);
        }

        [Fact]
        public void CustomizeShapesDrawsTheSymbol()
        {
            P050_Host host = new P050_Host();
            Assert.True(Customizer().CustomizeShapes(host).IsOk);
            Assert.NotEmpty(host.Shapes);
        }

        [Fact]
        public void ContextMenuOffersTheRegisterMapExportsOfTheTarget()
        {
            try
            {
                // the first target has no register map exports; XML and PDF come with IPS3B
                Assert.Empty(Customizer().GetContextMenuItems(null));
                CyFeatureSet.SetCurrentTarget(CyETarget.IPS3B);
                Assert.Equal(2, Customizer().GetContextMenuItems(null).Count());
            }
            finally
            {
                Environment.SetEnvironmentVariable("CAPSENSE_P4_TARGET", null);
            }
        }

        [Fact]
        public void DefaultInstNamePrefixFollowsTheSymbol()
        {
            P050_Host host = new P050_Host();
            string prefix;
            Assert.True(Customizer().GetDefaultInstNamePrefix(host, out prefix).IsOk);
            Assert.Equal("CapSense", prefix);
            host.Params["IsCapSenseSupported"] = false;
            host.Params["IsAdcSupported"] = true;
            Customizer().GetDefaultInstNamePrefix(host, out prefix);
            Assert.Equal("ADC", prefix);
        }

        [Fact]
        public void ExpressionFunctions()
        {
            P050_Host host = new P050_Host();
            CyExprEvalFuncEx vdda = Customizer().GetFunction("GetVDDA");
            Assert.Equal(3.3, (double)vdda("GetVDDA", new object[0], new P017_ExprArgs(host), null));
            Assert.Null(Customizer().GetFunction("NoSuchFunction"));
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
            parameters.Settings.Csd2xEnable = true;
            string file = Path.Combine(Path.GetTempPath(), "P050_Configuration.xml");
            try
            {
                Assert.True(parameters.SaveConfigToXml(file).IsOk);

                P050_Host other = new P050_Host();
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
            parameters.LoadResources();
            string xml = Path.Combine(Path.GetTempPath(), "P050_RegisterMap.xml");
            string pdf = Path.Combine(Path.GetTempPath(), "P050_RegisterMap.pdf");
            try
            {
                Assert.True(parameters.SaveRegMapToXml(xml).IsOk);
                Assert.Contains("Button0", File.ReadAllText(xml));
                CyCustErr err = parameters.SaveRegMapToPdf(pdf);
                Assert.True(err.IsOk, err.Message);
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
            parameters.Settings.Csd2xEnable = true;
            Assert.False(parameters.IsDualBlock());
            Assert.Contains(parameters.GetDRCs(), d => d.Type == CyDRCInfo_v1.CyDRCType_v1.Error && d.Message.Contains(ResourceName("Csd2xUnsupported")));

            host.CsdBlocks = 2;
            parameters.UpdateDesign(host, host);
            Assert.True(parameters.IsDualBlock());
            parameters.Settings.Csx2xEnable = true;
            parameters.Settings.Csd2xEnable = false;
            Assert.False(parameters.IsDualBlock());
        }

        static string ResourceName(string key)
        {
            return new System.Resources.ResourceManager("CapSense_P4_v3_0.ResourceGen", typeof(CyParameters).Assembly).GetString(key);
        }
    }
}
