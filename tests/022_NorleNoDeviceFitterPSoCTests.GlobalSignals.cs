using System;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The global signal references as the design-wide resources know them: the model the PSoC 3/5 factory makes,
    /// reloaded from a design of the test's own, knows the design's references; each names its signal by its "guid"
    /// (what the PSoC 4 WDT clock checks a reference by).
    /// </summary>
    [Collection("serial")]
    public class P022_GlobalSignalRefTests : P022_DesignTests
    {
        const string CentralTimeWheel = "0335EFD7-9943-4db5-B556-454A5AD8A118";
        public P022_GlobalSignalRefTests() : base("p022gsref", "cy_gsref_v1_0",
            "<component name='cy_gsref_v1_0'><file type='VERILOG_SOURCE' name='cy_gsref_v1_0.v'/>" +
            "<param name='guid' type='string' value=''/><terminal name='sig_out' direction='output' type='digital'/></component>")
        {
        }

        [Fact]
        public void TheModelKnowsTheDesignsReferencesAndEachNamesItsSignal()
        {
            CyComponentMaster master = m_project.Library.GetComponentMaster("cy_gsref_v1_0", null);
            CyInst inst = CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, new CyEditorInstBindContext(m_top));
            m_top.InsertInst(inst);
            Assert.True(inst.SetParamExpr("guid", CentralTimeWheel).IsOk);
            Assert.True(inst.pvt_CompletedParamEdits(true).IsOk);
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);
            Assert.True(err.IsOk, err.Message);
            if (design.FlatDesign == null)
            {
                design.Flatten();
            }

            var model = (CyGlobalSignalRefModel)Type.GetType(
                "NorleNo.Device.FitterPSoC.P35.DesignWideResources.GlobalSignals.CyP35GlobalSignalRefModel, NorleNo.Device.FitterPSoC", true)
                .GetMethod("CreateGlobalSigRefModel").Invoke(null, new object[] { new CyDWRMgr(), null });
            model.ReloadDesign(design);

            string id = Assert.Single(model.InstIDs);
            var info = new CyGlobalSignalRefInfo();
            Assert.True(info.SetGlobalSignalRef(design.FlatDesign.GetInstByElabInst(model.GetInstance(id))));
            Assert.Equal(CentralTimeWheel, info.Id);
            Assert.Equal(0, info.TargetCount);
        }
    }

    /// <summary>
    /// The MxS40 global signals (issue 19): each GPIO port interrupt of the device's interrupt map is a signal of its
    /// own, "PICU[port]", whose id is the name-based GUID (RFC 4122 version 5) of the port number under the port
    /// interrupts' namespace, so a stored reference finds its port again on the next load; an unknown id finds none.
    /// </summary>
    public class P022_MxS40PortInterruptSignalTests
    {
        [Fact]
        public void EachPortInterruptHasAStableIdThatFindsItsPortAgain()
        {
            var device = new P022_MxS40Device();
            device.IrqLocations.Add(new NorleNo.Common.Db.DeviceDb.Catalog.CyIrqConnectionInfo("IOSS", "interrupt_port<3>"));
            device.IrqLocations.Add(new NorleNo.Common.Db.DeviceDb.Catalog.CyIrqConnectionInfo("CPUSS", "interrupt_dw0<0>"));
            device.IrqLocations.Add(new NorleNo.Common.Db.DeviceDb.Catalog.CyIrqConnectionInfo("IOSS", "interrupt_port<5>"));

            var gsrs = NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals.CyMxS40GSRHelper.GetGSRList(device);
            Assert.Equal(new[] { "PICU[3]", "PICU[5]" }, gsrs.Select(g => g.AbbrName).ToArray());
            Assert.Equal("516B75D1-CE62-51DB-9648-2A176B76FD29", gsrs[0].Id);
            Assert.Equal(5, NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals.CyMxS40GSRHelper.FindIDFromPICUGuid(device, gsrs[1].Id.ToLowerInvariant()));
            Assert.Equal(-1, NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals.CyMxS40GSRHelper.FindIDFromPICUGuid(device, Guid.NewGuid().ToString()));
        }
    }
}
