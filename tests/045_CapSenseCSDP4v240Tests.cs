/*
 * Tests the CapSense CSD P4 v2_40 customizer against an instance placed on a schematic. Helpers
 * save a widget list into the instance's WidgetsData parameter as XML, run API customization on
 * one CapSense.h template and return its macro dictionary, or open the parameter editor and record
 * its pages. Tests then check generated defines, sensor numbering, gesture parameters and
 * validation errors. The editor helper always presses OK, so parameter changes made while it is
 * shown are written back to the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CapSense_CSD_P4_v2_40;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The CapSense CSD P4 v2_40 customizer's jobs for an instance placed on a schematic: the host's query, edit object and editor.</summary>
    [Collection("serial")]
    public class P045_CustomizerTests
    {
        /// <summary>A placed instance; widgets are saved the way the component reads them: WidgetsData as XML.</summary>
        static P026_Placed CapSense(CyWidgetsList widgets = null)
        {
            // With no widgets passed, WidgetsData stays unset and the component falls back to its
            // placeholder widget.
            P026_Placed cs = new P026_Placed("CapSense_CSD_P4_v2_40");
            if (widgets != null)
            {
                StringWriter text = new StringWriter();
                // Serialized with XmlSerializer over CyWidgetsList, the same form the component
                // reads back.
                new XmlSerializer(typeof(CyWidgetsList)).Serialize(text, widgets);
                cs.Set(CyCsConst.P_WIDGETS_DATA, text.ToString());
            }
            return cs;
        }

        static Dictionary<string, string> CustomizeAPIs(P026_Placed cs)
        {
            // A single project-source API template named CapSense.h with empty starting macros.
            // Its macro dictionary holds everything the customizer generated.
            var api = new CyAPICustomizer("CapSense.h", "CapSense.h", "", new Dictionary<string, string>(),
                CyCustBuildTypeEnum.PROJ_SOURCE);
            List<CyAPICustomizer> apis = new CyCustomizer().CustomizeAPIs(cs.Mgr, cs.Mgr, new[] { api }).ToList();
            // Exactly one customized API must come back for the one template passed in.
            Assert.Single(apis);
            return apis[0].MacroDictionary;
        }

        static List<string> Edit(P026_Placed cs, Action<NorleNo.Common.Db.GarreTec.CyTabbedParamEditor> whileShown)
        {
            List<string> pages = null;
            // The page names are recorded before the callback runs. OK is pressed afterwards, so
            // edits made in the callback are saved.
            cs.Edit(form =>
            {
                pages = P026_Placed.Pages(form);
                whileShown(form);
                P008_ParamEditTests.Click(form, "ok");
            });
            return pages;
        }

        [Fact]
        public void CustomizeAPIs_WithoutWidgetsGeneratesForAPlaceholderButton()
        {
            using (P026_Placed cs = CapSense())
            {
                var macros = CustomizeAPIs(cs);
                // Without saved widgets, the pin and sensor tables hold one dummy button at index
                // 0.
                Assert.Contains("#define CapSense_1_PortCH0__DummyWidget__BTN  0", macros["writerHpinsDefines"]);
                Assert.Equal("1", macros["CshlApiGenerate"]);
                Assert.Contains("CapSense_1_SENSOR_DUMMYWIDGET__BTN    (0u)", macros["DefineConstants"]);
            }
        }

        [Fact]
        public void CustomizeAPIs_TablesFollowTheSavedWidgets()
        {
            var widgets = new CyWidgetsList();
            widgets.AddWidget("Button0", CySensorType.Button, false);
            // The slider gets three sensors through CountSlider.
            CySlider slider = (CySlider)widgets.AddWidget("Slider0", CySensorType.SliderLinear, false);
            slider.CountSlider = 3;
            using (P026_Placed cs = CapSense(widgets))
            {
                var macros = CustomizeAPIs(cs);
                string pins = macros["writerHpinsDefines"];
                // The slider's three sensors come before the button: centroid widgets lead the tables.
                Assert.Contains("CapSense_1_PortCH0__Slider0_e2__LS  CapSense_1_PortCH0__Slider0_e2__LS__PC", pins);
                Assert.Contains("CapSense_1_PortCH0__Button0__BTN", pins);
                string defines = macros["DefineConstants"];
                Assert.Contains("CapSense_1_SENSOR_SLIDER0_E0__LS    (0u)", defines);
                // The slider's sensors take indices 0, 1 and 2, so the button, though added first,
                // gets index 3.
                Assert.Contains("CapSense_1_SENSOR_BUTTON0__BTN    (3u)", defines);
                Assert.Contains("#define CapSense_1_TOTAL_LINEAR_SLIDERS_COUNT          (1u)", macros["writerCSHLHFile"]);
            }
        }

        [Fact]
        public void CustomizeAPIs_TrackpadWithGesturesGivesItsFilterDefines()
        {
            var widgets = new CyWidgetsList();
            widgets.AddWidget("Buttons", CySensorType.Button, false);
            // The trackpad is created with the last argument true, unlike the Buttons widget added
            // before it.
            CyTouchPad trackpad = (CyTouchPad)widgets.AddWidget("Trackpad", CySensorType.TouchpadColumn, true);
            // The adaptive filter maximum of 42 is expected to appear unchanged in the filter
            // defines.
            trackpad.FilterProperties.AdaptiveFilterCoeffMax = 42;
            using (P026_Placed cs = CapSense(widgets))
            {
                var macros = CustomizeAPIs(cs);
                // The trackpad's ID is 0 even though the buttons were added first.
                Assert.Equal("0", macros["trackpadWithGesturesWidgetID"]);   // its column part leads the widgets
                Assert.Contains("#define CapSense_1_MAX_FILTER_COEF            (42u)", macros["AdaptiveIIRFilterDefines"]);
                Assert.Equal("uint32", macros["CentroidMultReplacementString"]);
            }
        }

        [Fact]
        public void EditParams_GesturesPageWritesTheEnabledGestures()
        {
            using (P026_Placed cs = CapSense().Set("IsTrackpadSupported", "true"))
            {
                List<string> pages = Edit(cs, form =>
                {
                    // The gestures page has one tree view; checking its Clicks node enables click
                    // gestures.
                    TreeView tree = FindAll<TreeView>(form).Single();
                    TreeNode clicks = tree.Nodes.Cast<TreeNode>().First(n => n.Text == "Clicks");
                    clicks.Checked = true;
                });
                Assert.Equal(new[] { "Gestures", "Built-in" }, pages);
                // Pressing OK stores the checked node as the string "True" in
                // Gestures_ClicksEnabled.
                Assert.Equal("True", cs.Param("Gestures_ClicksEnabled"));
            }
        }

        [Fact]
        public void EditParams_NoGesturesPageWithoutTrackpadSupport()
        {
            using (P026_Placed cs = CapSense())
            {
                // With trackpad support unset, only the built-in page is shown.
                Assert.Equal(new[] { "Built-in" }, Edit(cs, form => { }));
            }
        }

        [Fact]
        public void GesturesPage_ReportsScrollThresholdsOutOfOrder()
        {
            // Threshold 2 X is 5, below threshold 1 X at 10, which the gestures page must reject.
            using (P026_Placed cs = CapSense().Set("IsTrackpadSupported", "true").Set("Gestures_OneFingerScrollsEnabled", "true")
                .Set("Gestures_OneFingerScrollThreshold1X", 10).Set("Gestures_OneFingerScrollThreshold2X", 5))
            {
                List<string> errors = null;
                cs.Edit(form =>
                {
                    errors = form.GetErrors();
                    // Cancel leaves the instance's parameters as they were.
                    P008_ParamEditTests.Click(form, "cancel");
                });
                // The error text is prefixed with the page name and the parameter group.
                Assert.Contains(errors, e => e.StartsWith("Gestures: One Finger Scroll Parameters: ") &&
                    e.Contains("Scroll threshold 2 X must not be less than scroll threshold 1 X"));
            }
        }

        [Fact]
        public void WidgetsPage_ReportsFingerThresholdPlusHysteresisOverTheLimit()
        {
            var widgets = new CyWidgetsList();
            CyWidget button = widgets.AddWidget("Button0", CySensorType.Button, false);
            // A finger threshold of 250 plus a hysteresis of 10 gives 260, which must exceed the
            // limit the widgets tab checks.
            button.GetWidgetProperties().FingerThreshold = 250;
            button.GetWidgetProperties().Hysteresis = 10;
            List<string> errors;
            using (P026_Placed cs = CapSense(widgets))
            {
                var parameters = new CyCSParameters(cs.Mgr, cs.Mgr);
                // The widgets tab is validated directly on parameters read from the instance,
                // without opening the editor.
                errors = new CyWidgetsTab(parameters).GetErrors().Select(e => e.Message).ToList();
            }
            Assert.Single(errors);
            // Each widget error is prefixed with the widget's name.
            Assert.StartsWith("Button0: ", errors[0]);
            Assert.Contains("Finger threshold plus hysteresis must not exceed", errors[0]);
        }

        /// <summary>
        /// Depth-first search that yields every nested control of type T, checking each control
        /// before its children.
        /// </summary>
        static IEnumerable<T> FindAll<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T)
                    yield return (T)c;
                foreach (T t in FindAll<T>(c))
                    yield return t;
            }
        }
    }
}
