/*
 * Writes the analog device editor's custom data (zoom flag, zoom scale, scroll position and one
 * item's colour) to an XML file, corrupts the scale, and reads it into a fresh instance. The
 * editor types are reached by name through reflection, and the type mapper is primed before any
 * serialization.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using NorleNo.Common.Base;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The analog device editor keeps its view with the project (the user's custom data): the zoom, the scroll
    /// position and each item's colour come back; a value that does not read keeps the editor's default.
    /// </summary>
    public class P022_AnalogEditorDataTests
    {
        const string Ns = "NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor.";
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Builds an assembly-qualified name from the namespace prefix; throwOnError true makes a
        /// missing type throw instead of returning null.
        /// </summary>
        static Type T(string name)
        {
            return Type.GetType(Ns + name + ", NorleNo.Device.FitterPSoC", true);
        }

        [Fact]
        public void TheEditorsViewComesBackAndAnUnreadableScaleKeepsTheDefault()
        {
            CyTypeMapper.pvt_MapTypesFromAssembly(T("CyCustomAnalogDevData").Assembly);
            // After the editor assembly's types are mapped directly, the mapper's private
            // m_haveMapped flag is set through reflection.
            typeof(CyTypeMapper).GetField("m_haveMapped", Any).SetValue(CyTypeMapper.GetInstance(), true);
            Type dataType = T("CyCustomAnalogDevData");
            // The nonPublic argument true lets Activator use a non-public parameterless
            // constructor.
            var data = (ICyCustomData)Activator.CreateInstance(dataType, true);
            Assert.Equal(CySerializationMode.USER, data.DataType);
            dataType.GetProperty("ZoomToPage").SetValue(data, false);
            dataType.GetProperty("ZoomScale").SetValue(data, 2.5f);
            dataType.GetProperty("ScrollPositionInWorld").SetValue(data, new Point(30, 40));
            var states = (IDictionary)dataType.GetProperty("ComponentStates").GetValue(data);
            // CyItemState is created through its (string, Color) constructor, which is located
            // with the same binding flags.
            states["Opamp_1"] = Activator.CreateInstance(T("CyItemState"), Any, null, new object[] { "Opamp_1", Color.Red }, null);

            // The "N" GUID format gives 32 hex digits without hyphens, which keeps the file name
            // unique.
            string file = Path.Combine(Path.GetTempPath(), "p022-adv-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                using (var writer = System.Xml.XmlWriter.Create(file))
                {
                    data.WriteXml(writer);
                }
                string text = File.ReadAllText(file);
                Assert.Contains("ZoomScale=\"2.5\"", text);
                // 2.5 is replaced by "big", so only the scale becomes unreadable; the zoom flag,
                // scroll point and colour are left as written.
                File.WriteAllText(file, text.Replace("ZoomScale=\"2.5\"", "ZoomScale=\"big\""));

                var back = (ICyCustomData)Activator.CreateInstance(dataType, true);
                using (var reader = System.Xml.XmlReader.Create(file))
                {
                    back.ReadXml(reader);
                }
                Assert.False((bool)dataType.GetProperty("ZoomToPage").GetValue(back));
                // The unreadable scale reads back as 1, while the scroll position still returns as
                // (30, 40).
                Assert.Equal(1f, (float)dataType.GetProperty("ZoomScale").GetValue(back));
                Assert.Equal(new Point(30, 40), (Point)dataType.GetProperty("ScrollPositionInWorld").GetValue(back));
                var backStates = (IDictionary)dataType.GetProperty("ComponentStates").GetValue(back);
                Assert.Equal(1, backStates.Count);
                Assert.Equal(Color.Red.ToArgb(), ((Color)T("CyItemState").GetProperty("Color").GetValue(backStates["Opamp_1"])).ToArgb());
            }
            finally
            {
                // The finally block removes the temporary file even when an assert fails.
                File.Delete(file);
            }
        }
    }
}
