using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.GdeGfxlib;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The digital device viewer's blocks: a block of the chip (here a request box, as the viewer's DRQ
    /// row makes them) shows a wire per jack, used where the jack carries a signal, gathers the nets of
    /// its jacks (an output jack drives its net, an input jack is a sink of it) and highlights the
    /// wires of the nets the user selects.
    /// </summary>
    public class P022_DeviceViewerTests
    {
        const string Ns = "NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer.";
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static Type T(string name)
        {
            return Type.GetType(Ns + name + ", NorleNo.Device.FitterPSoC", true);
        }

        static CyStyle Style(string name)
        {
            return (CyStyle)T("CyDvStyles").GetField(name, Any).GetValue(null);
        }

        [Fact]
        public void ABlocksWiresAndNetsFollowTheSignalsOnItsJacks()
        {
            var box = new CyMuxBox(null, null, "DRQ", 2, 1);   // jacks: input_0, input_1, output_0
            box.Initialize();
            box.GetOwnedJackAt(0).Signal = new CySignal(new CyName("Net_a"), CySignalType.DIGITAL, 1);
            box.GetOwnedJackAt(2).Signal = new CySignal(new CyName("Net_b"), CySignalType.DIGITAL, 2);

            Type shapeType = T("CyDvIDBoxShape`1").MakeGenericType(typeof(CyMuxBox));
            object shape = Activator.CreateInstance(shapeType, Any, null,
                new object[] { "DRQ", 2, 1, "DRQ:", 0, new RectangleF(0, 0, 30, 120) }, null);
            Type netInfo = T("CyNetInfo");
            var nets = (IDictionary)Activator.CreateInstance(typeof(SortedDictionary<,>).MakeGenericType(typeof(string), netInfo));
            shapeType.GetMethod("UpdateUsed").Invoke(shape, new object[] { box, nets });

            var wires = (CyVirtualShape[])shapeType.BaseType.GetField("m_wires", Any).GetValue(shape);
            Assert.Same(Style("USED_ROUTE_STYLE"), wires[0].Style);
            Assert.Same(Style("UNUSED_ROUTE_STYLE"), wires[1].Style);
            Assert.Same(Style("USED_ROUTE_STYLE"), wires[2].Style);
            Assert.False((bool)shapeType.GetProperty("IsUsed").GetValue(shape));   // it carries nothing

            Assert.Equal(new[] { "Net_a", "Net_b" }, new List<string>(nets.Keys.Cast<string>()));
            object a = nets["Net_a"], b = nets["Net_b"];
            Assert.Null(netInfo.GetProperty("Source").GetValue(a));
            Assert.Single((IEnumerable)netInfo.GetProperty("Sinks").GetValue(a));
            Assert.NotNull(netInfo.GetProperty("Source").GetValue(b));
            Assert.Empty((IEnumerable)netInfo.GetProperty("Sinks").GetValue(b));
            Assert.Contains("Signals: #2:", (string)shapeType.GetMethod("GetProperties").Invoke(shape, null));

            // Selecting Net_b draws its wire in the selection's style; deselecting gives the used style back.
            var red = new CyStyle(new Pen(Color.Red, 0.8f), Brushes.Red);
            Type pair = typeof(CyPair<,>).MakeGenericType(netInfo, typeof(CyStyle));
            Array selected = Array.CreateInstance(pair, 1);
            selected.SetValue(Activator.CreateInstance(pair, b, red), 0);
            MethodInfo toggle = shapeType.GetMethod("ToggleSelection");
            toggle.Invoke(shape, new object[] { selected, true });
            Assert.Same(red, wires[2].Style);
            Assert.Same(Style("USED_ROUTE_STYLE"), wires[0].Style);
            toggle.Invoke(shape, new object[] { selected, false });
            Assert.Same(Style("USED_ROUTE_STYLE"), wires[2].Style);
        }
    }
}
