using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The placer's own check of a placement (issue 25; the PSoC 3/5 placer and its analog placers run it on the
    /// mapped design when they are done): every cell must sit in a box the chip has enabled; one placed in a disabled
    /// box fails the placement with the fitter's internal error.
    /// </summary>
    [Collection("serial")]
    public class P022_PlacementCheckTests : IDisposable
    {
        class Rtl : DralaLixRtl
        {
            public Rtl() : base(new CyDB(), 1) { }
        }

        class Lines : CyStsMsgDisp
        {
            public readonly List<string> Written = new List<string>();
            public override CyDialogResult DisplayMsg(CyStsMsgMgr mgr, string module, CyStsMsg msg, string summary, string desc) { Written.Add(summary); return CyDialogResult.OK; }
            public override void Write(string msg, CyStsMsgLevel level) { Written.Add(msg); }
        }

        readonly CyApp m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);

        public void Dispose()
        {
            m_app.Dispose();
        }

        [Fact]
        public void ACellInADisabledBoxFailsThePlacement()
        {
            var check = Type.GetType("NorleNo.Device.FitterPSoC.Common.Placer.CyP3PlaceUtils, NorleNo.Device.FitterPSoC", true)
                .GetMethod("CheckCellConsistency");
            var design = new Rtl();
            var def = (CyCompDef)Activator.CreateInstance(
                Type.GetType("NorleNo.Device.FitterPSoC.Common.Arch.CyCompDefP3DrqRtl, NorleNo.Device.FitterPSoC", true), design);
            var cell = new CyComp(design, def, design.NameMgr.FindName("dma_1"));
            var box = new CyMuxBox(null, null, "DRQ", 2, 1);
            cell.Carrier = box;
            var lines = new Lines();
            CyApp.CurrentMsgMgr.AddUnattenedDisplay(lines);

            Assert.True((bool)check.Invoke(null, new object[] { design.CompMgr }));
            Assert.Empty(lines.Written);

            box.SetDisabledState(CyDisabled.DISABLED);
            Assert.False((bool)check.Invoke(null, new object[] { design.CompMgr }));
            Assert.Contains(lines.Written, l => l.Contains("Cell placed into an invalid box."));
        }
    }
}
