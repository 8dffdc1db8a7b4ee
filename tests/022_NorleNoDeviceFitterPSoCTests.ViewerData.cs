using System;
using System.Collections;
using System.IO;
using System.Reflection;
using NorleNo.Common.Base;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The digital device viewer keeps each signal's colour and selection with the project (its custom data):
    /// written and read back, every signal comes back with its colour and check, past a section the viewer does
    /// not know.
    /// </summary>
    public class P022_ViewerDataTests
    {
        const string Ns = "NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer.";
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static Type T(string name)
        {
            return Type.GetType(Ns + name + ", NorleNo.Device.FitterPSoC", true);
        }

        static object Info(string signal, uint color, bool selected)
        {
            object info = Activator.CreateInstance(T("CyDvResourceInfo"), true);
            info.GetType().GetProperty("Signal").SetValue(info, signal);
            info.GetType().GetProperty("Color").SetValue(info, color);
            info.GetType().GetProperty("IsSelected").SetValue(info, selected);
            return info;
        }

        [Fact]
        public void TheSignalsColoursAndChecksComeBack()
        {
            // The types are found from the fitter's assembly, as callalio hands it to the type mapper; the test
            // runner gives the scan no entry assembly to start from, so the fitter's stands for it.
            CyTypeMapper.pvt_MapTypesFromAssembly(T("CyDvCustomData").Assembly);
            typeof(CyTypeMapper).GetField("m_haveMapped", Any).SetValue(CyTypeMapper.GetInstance(), true);
            Type infoType = T("CyDvResourceInfo");
            var state = (IDictionary)Activator.CreateInstance(typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(typeof(string), infoType));
            state["Net_12"] = Info("Net_12", 0xFF00FF00u, true);
            state["clk"] = Info("clk", 255u, false);
            var viewerData = (ICyCustomData)Activator.CreateInstance(T("CyDvCustomData"), Any, null, new object[] { state }, null);

            string file = Path.Combine(Path.GetTempPath(), "p022-viewer-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                using (var writer = System.Xml.XmlWriter.Create(file))
                {
                    viewerData.WriteXml(writer);
                }

                // A section a newer viewer wrote does not stop the signals being read.
                string text = File.ReadAllText(file);
                Assert.Contains("Name=\"Net_12\" Color=\"4278255360\" IsChecked=\"True\"", text);
                File.WriteAllText(file, text.Replace("<Resource Name=\"clk\"", "<Layout Zoom=\"2\" /><Resource Name=\"clk\""));

                var back = (ICyCustomData)Activator.CreateInstance(T("CyDvCustomData"), true);
                using (var reader = System.Xml.XmlReader.Create(file))
                {
                    back.ReadXml(reader);
                }
                var backState = (IDictionary)back.GetType().GetProperty("ResourceState").GetValue(back);
                Assert.Equal(2, backState.Count);
                Assert.Equal(0xFF00FF00u, (uint)infoType.GetProperty("Color").GetValue(backState["Net_12"]));
                Assert.True((bool)infoType.GetProperty("IsSelected").GetValue(backState["Net_12"]));
                Assert.Equal(255u, (uint)infoType.GetProperty("Color").GetValue(backState["clk"]));
                Assert.False((bool)infoType.GetProperty("IsSelected").GetValue(backState["clk"]));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
