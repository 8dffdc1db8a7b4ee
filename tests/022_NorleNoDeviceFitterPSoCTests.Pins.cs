using System;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// Issue 19: a pin of the design assigned to a port pin. A design of the test's own (a 2-pin instance of the pins
    /// component) on a device whose package bonds ports 2 and 3; the project's design-wide resources file read as the
    /// project reads it, the family's pin model (the MxS40 one, as its factory makes it) reloaded from the design: the
    /// pins tab shows the pads the user locked, the mapper reads them as the pins' forced places, and a lock the
    /// model's guidance refuses is reported.
    /// </summary>
    [Collection("serial")]
    public class P022_PinTests : P022_DesignTests
    {
        public P022_PinTests() : base("p022pins", "cy_pins_v2_10",
            "<component name='cy_pins_v2_10'><file type='VERILOG_SOURCE' name='cy_pins_v2_10.v'/>" +
            "<param name='Width' type='uint8' value='2'/><terminal name='y' direction='output'/></component>")
        {
        }

        /// <summary>The pin model of the design, its pins locked on the two port pins (port, pin) given.</summary>
        CyPinModel Model(out CyDWRMgr mgr, out string guidPath, params string[] pads)
        {
            CyComponentMaster master = m_project.Library.GetComponentMaster("cy_pins_v2_10", null);
            CyInst inst = CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, new CyEditorInstBindContext(m_top));
            m_top.InsertInst(inst);
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);
            Assert.True(err.IsOk, err.Message);
            guidPath = design.FindAllElabInsts().Single().InstGuidPath;

            string file = Path.Combine(m_dir, "p.cydwr");
            File.WriteAllText(file, "<DesignWideResources><Section name='PinsData'>" + string.Concat(pads.Select((pad, i) =>
                string.Format("<Entry key='{0}#{1}' value='{2},Assigned,False,0'/>", inst.InstGuidPath, i, pad))) + "</Section></DesignWideResources>");
            mgr = new CyDWRMgr();
            Assert.True(mgr.LoadModel(file).IsOk);
            var pins = Enumerable.Range(16, 16).Select(n => new CyPin("P" + n, new[] { new CyPad(n, true, CyIOCapability.None, new CyFixedFunction[0]) }));
            mgr.UpdateSelectedDevice(new P022_MxS40Device(CyDcProcessorType.CM0_PLUS) { PinPackage = new CyPinPackage(pins) });
            var model = (CyPinModel)Activator.CreateInstance(Type.GetType(
                "NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Pins.CyMxS40PinModel, NorleNo.Device.FitterPSoC", true), mgr, null);
            mgr.AllModels.Add(model);
            model.ReloadDesign(design);
            return model;
        }

        [Fact]
        public void ThePinsLockedOnPortPinsAreShownAndForcedForTheFitter()
        {
            CyPinModel model = Model(out CyDWRMgr mgr, out string guidPath, "2,3", "2,4");
            using (var editor = (CyPinEditor)CyPinEditor.SetupInfo.Item3(mgr, null))
            {
                Assert.Equal(new[] { "cy_pins_v2_10_1[0]|P2[3]|Locked", "cy_pins_v2_10_1[1]|P2[4]|Locked" },
                    editor.DwrTv.Rows.Cast<CyTableViewRow>().Select(row => string.Join("|", row.Cells.Cast<CyTableViewCell>().Select(c => c.Value))));
            }
            // What the mapper forces the logical port's pins to (by the pin's index: port, pin).
            var forced = model.GetUserPinOptions()[guidPath];
            Assert.Equal(Tuple.Create(2, 3), Tuple.Create(forced["0"].First, forced["0"].Second));
            Assert.Equal(Tuple.Create(2, 4), Tuple.Create(forced["1"].First, forced["1"].Second));
            Assert.Empty(model.NoticeSet.Msgs);
        }

        [Fact]
        public void ALockRunningPastTheEndOfItsPortIsReported()
        {
            CyPinModel model = Model(out CyDWRMgr mgr, out string guidPath, "2,7", "3,0");
            CyStsMsg msg = Assert.Single(model.NoticeSet.Msgs);
            Assert.Equal("Pin 'cy_pins_v2_10_1' on P2[7]: 2 pins starting at P2[7] do not fit in port 2.", msg.MsgSummary);
        }
    }

    /// <summary>
    /// Issue 19: an interrupt assigned to its processor with a priority, as the PSoC 3/5 and PSoC 4 factories make the
    /// interrupt model and its tab: on a device with one processor (priorities 0-3), a design interrupt is the
    /// processor's at the default priority and waits for the build's vector; a priority chosen in the tab is the one
    /// the mapper gives the interrupt; a stored priority outside the range is an error on the interrupt.
    /// </summary>
    [Collection("serial")]
    public class P022_InterruptAssignmentTests : P022_DesignTests
    {
        public P022_InterruptAssignmentTests() : base("p022isr", "cy_isr_v1_70",
            "<component name='cy_isr_v1_70'><file type='VERILOG_SOURCE' name='cy_isr_v1_70.v'/>" +
            "<terminal name='int_signal' direction='input'/></component>")
        {
        }

        CyInterruptModel Model(string storedPriority, out CyDWRMgr mgr, out string hierName)
        {
            CyComponentMaster master = m_project.Library.GetComponentMaster("cy_isr_v1_70", null);
            CyInst inst = CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, new CyEditorInstBindContext(m_top));
            m_top.InsertInst(inst);
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);
            Assert.True(err.IsOk, err.Message);
            hierName = design.FindAllElabInsts().Single().HierName;

            mgr = new CyDWRMgr();
            if (storedPriority != null)
            {
                string file = Path.Combine(m_dir, "p.cydwr");
                File.WriteAllText(file, string.Format("<DesignWideResources><Section name='Priority'><Entry key='{0}|CM0P' value='True,{1},-1'/>" +
                    "</Section></DesignWideResources>", inst.InstGuidPath, storedPriority));
                Assert.True(mgr.LoadModel(file).IsOk);
            }
            mgr.UpdateSelectedDevice(new P022_MxS40Device(CyDcProcessorType.CM0_PLUS));
            var model = new CyInterruptModel(mgr, null);
            mgr.AllModels.Add(model);
            model.ReloadDesign(design);
            return model;
        }

        [Fact]
        public void APriorityChosenInTheTabIsTheOneTheMapperGivesTheInterrupt()
        {
            CyInterruptModel model = Model(null, out CyDWRMgr mgr, out string hierName);
            var cm0p = new CyDcProcessor(CyDcProcessorType.CM0_PLUS);
            string id = model.GetGUIDByHierName(hierName);
            using (var editor = (CyInterruptEditor)CyInterruptEditor.SetupInfo.Item3(mgr, null))
            {
                CyTableViewRow row = editor.DwrTv.GetRow(id);
                var priority = (CyTableViewComboBoxCell)row.Cells[CyInterruptEditor.CyInterruptTV.PriorityColName(cm0p)];
                Assert.Equal(3, ((CyPriority)priority.Value).Priority);   // the processor's default
                Assert.Equal("Unassigned (build required)", row.Cells[CyInterruptEditor.CyInterruptTV.VectorColName(cm0p)].Value);
                priority.SelectedItem = priority.Items.Cast<CyPriority>().Single(p => p.Priority == 1);
            }
            // As the mapper reads it: the interrupt of that name, the priority of the first processor it is assigned to.
            CyInterruptData data = model.GetInterruptData(model.GetInterruptData(), cm0p, model.GetGUIDByHierName(hierName));
            Assert.True(data.Assigned);
            Assert.Equal(1, data.Priority.Priority);
            Assert.False(data.Priority.IsDefault);
            Assert.True(mgr.IsModified);
        }

        [Fact]
        public void AStoredPriorityOutsideTheProcessorsRangeIsAnErrorOfTheInterrupt()
        {
            CyInterruptModel model = Model("5", out CyDWRMgr mgr, out string hierName);
            string expected = "The priority 5 of interrupt '" + hierName + "' is outside the range 0-3.";
            Assert.Equal(expected, model.GetErrorMsg(model.GetGUIDByHierName(hierName)));
            Assert.Equal(expected, Assert.Single(model.NoticeSet.Msgs).MsgSummary);
        }
    }
}
