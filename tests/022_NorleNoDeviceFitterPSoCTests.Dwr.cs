/*
 * Tests for the MxS40 and PSoC 3/5 design-wide resource models, with the shared fixtures they
 * need. A clock-supervision solver is called through reflection, and its out parameter is read
 * back from the argument array. A hand-made MxS40 device implements the catalog's interfaces by
 * returning itself, and it serves CPU subsystem parameters from a fixed table. An abstract base
 * class builds a console app, a freshly emptied project folder holding one component definition,
 * and a top schematic. The interrupt and voltage reference tests place instances there, elaborate
 * them and reload their models from the result. Classes in the "serial" collection do not run in
 * parallel, which matters because they set a process-wide environment variable and reuse fixed
 * temp folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources;
using NorleNo.Framework;
using Xunit;

namespace NorleNo.Tests
{
    // Issue 19: the design-wide resource models' rules (the classes are internal: called as their callers call them).
    public class P022_ClockSupervisionTests
    {
        /// <summary>
        /// Resolved once, with throwOnError true, so a missing type fails when the class is first
        /// used rather than giving null.
        /// </summary>
        static readonly Type Solver = Type.GetType(
            "NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks.CyFreqCsvSolver, NorleNo.Device.FitterPSoC", true);

        /// <summary>
        /// Reflection writes Solve's out parameter into args[3], so it is read back from the array
        /// after Invoke; it is null when solving fails.
        /// </summary>
        static CyErr Solve(CyFrequency supervisor, double us, CyClkRange measured, out object data)
        {
            var args = new object[] { supervisor, us, measured, null };
            var err = (CyErr)Solver.GetMethod("Solve").Invoke(null, args);
            data = args[3];
            return err;
        }

        /// <summary>
        /// Reads a public field by name and unboxes it, so the field must be a uint or the cast
        /// throws.
        /// </summary>
        static uint Field(object data, string name)
        {
            return (uint)data.GetType().GetField(name).GetValue(data);
        }

        [Fact]
        public void CountsOfAWindowFollowTheSupervisorAndTheMeasuredClocksTolerance()
        {
            // 8 MHz supervises 10 MHz -3%/+3% over 33 us: 264 supervisor cycles, 9.7 MHz * 33 us = 320.1 pulses
            // at the slowest (truncated), 10.3 MHz * 33 us = 339.9 at the fastest (rounded up).
            var measured = new CyClkRange(new CyFrequency(10, CyFrequency.MHZ_UNIT).ToPeriodfs(), 3, 3);
            CyErr err = Solve(new CyFrequency(8, CyFrequency.MHZ_UNIT), 33, measured, out object data);
            Assert.True(err.IsOk, err.Message);
            Assert.Equal(264u, Field(data, "SupervisingClkCycles"));
            Assert.Equal(320u, Field(data, "MeasuredClkPulseCountLower"));
            Assert.Equal(340u, Field(data, "MeasuredClkPulseCountUpper"));
        }

        [Fact]
        public void AWindowPastSixteenBitsOrATooNarrowToleranceIsRefused()
        {
            var measured = new CyClkRange(new CyFrequency(10, CyFrequency.MHZ_UNIT).ToPeriodfs(), 3, 3);
            // 10000 us at 8 MHz is 80000 supervisor cycles, past 16 bits; the message's bound is
            // 65535 cycles / 8 MHz = 8191.875 us.
            CyErr err = Solve(new CyFrequency(8, CyFrequency.MHZ_UNIT), 10000, measured, out object data);
            Assert.False(err.IsOk);
            Assert.Null(data);
            Assert.Contains("allowable maximum 8191.875", err.Message);

            // At 33 us, a tolerance of 0.01% each way is refused by the solver as too small to
            // measure.
            var narrow = new CyClkRange(new CyFrequency(10, CyFrequency.MHZ_UNIT).ToPeriodfs(), 0.01, 0.01);
            err = Solve(new CyFrequency(8, CyFrequency.MHZ_UNIT), 33, narrow, out data);
            Assert.False(err.IsOk);
            Assert.Contains("is too small to be measured", err.Message);
        }
    }

    /// <summary>
    /// An MxS40 device as the device catalog hands it to the design-wide resources: a CM0+ (priorities 0-3) and a
    /// CM4 (0-7), and the CPU subsystem's interrupt counts (8 of the CM0+'s vectors wake it from deep sleep).
    /// </summary>
    class P022_MxS40Device : CyDcDeviceParams, ICyDcDevice, ICyDcHardwareDie, ICyDcIpBlocks, ICyHardwareIPBlock
    {
        /// <summary>
        /// GetParameterValue indexes this table directly, so asking for any parameter not listed
        /// throws KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<string, string> Cpuss = new Dictionary<string, string>
        {
            { "IRQ_NR", "168" }, { "DPSLP_IRQ_NR", "41" }, { "CM0_DPSLP_IRQ_NR", "8" }, { "CM4_LVL_WIDTH", "3" },
        };

        /// <summary>
        /// The arguments pick which of the two processors are usable; with no arguments, none is.
        /// </summary>
        public P022_MxS40Device(params CyDcProcessorType[] usable)
        {
            AllProcessors = new List<CyDcProcessor> { new CyDcProcessor(CyDcProcessorType.CM0_PLUS), new CyDcProcessor(CyDcProcessorType.CKT_CORTEX_M4) };
            UsableProcessors = AllProcessors.Where(p => usable.Contains(p.Type)).ToList();
            // The CM0+ string gives the 0-3 range of the summary and the CM4 string the 0-7 range;
            // the CM4 test expects its interrupt at 7.
            InterruptPriorities = new Dictionary<CyDcProcessor, string> { { AllProcessors[0], "0,3,3" }, { AllProcessors[1], "0,7,7" } };
        }

        public IList<CyDcProcessor> AllProcessors { get; private set; }
        public IList<CyDcProcessor> UsableProcessors { get; private set; }
        /// <summary>
        /// Every interface accessor returns this same object, so one instance serves as device,
        /// die, IP block list and IP block, whatever feature is asked for.
        /// </summary>
        public CyDcDeviceParams DeviceParams { get { return this; } }
        public ICyDcHardwareDie HardwareDie { get { return this; } }
        public ICyDcIpBlocks IpBlocks { get { return this; } }
        public ICyHardwareIPBlock GetIPBlockInfo(string feature) { return this; }
        public string GetParameterValue(string parameter) { return Cpuss[parameter]; }
        public string GetParameterValueDie(string parameter) { return Cpuss[parameter]; }
        public int Version { get { return 1; } }
        public int DeviceCount { get { return 1; } }
        public int HwCount { get { return 1; } }
        public string Name { get { return "PSoC6A"; } }
        public ICyDcHardwareArchitecture HardwareArchitecture { get { return null; } }
        public string ArchMemberName { get { return Name; } }
        /// <summary>
        /// No silicon revisions are known: the mappings give Unknown or -1 and the list is empty.
        /// </summary>
        public CyDcSiliconRev GetReverseSiliconRevMapping(int value) { return CyDcSiliconRev.Unknown; }
        public IEnumerable<CyDcSiliconRev> SiliconRevisions { get { return new CyDcSiliconRev[0]; } }
        public int GetSiliconRevMapping(CyDcSiliconRev revision) { return -1; }
        public IEnumerable<int> InstanceNumbers { get { return new[] { 0 }; } }
        public IEnumerable<ICyDcDevice> GetDevices() { return new ICyDcDevice[] { this }; }
        public ICyDcDevice DefaultDevice { get { return this; } }
        public CyDcProcessorType ProcessorType { get { return CyDcProcessorType.CKT_CORTEX_M4; } }
        public CyDcResource GetResource(CyDevCatRsc rsc) { return null; }
        public string Family { get { return "MXS40"; } }
        public string PartNumber { get { return "CY8C6347BZI-BLD53"; } }
        public bool IsPSoC3 { get { return false; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsPSoC4() { return false; }
        public ICyDcMarketingSeries MarketingSeries { get { return null; } }
        public CyPinPackage PinPackage { get; set; }
        public uint GetSiliconID() { return 0; }
        public int GetSiliconRevMapping() { return -1; }
        public CyBlockRegMap RegisterMap { get { return null; } }
        public CyDcSiliconRev Revision { get { return CyDcSiliconRev.Production; } }
    }

    /// <summary>
    /// A design of a test's own: in a console application with the GarreTec factory and the background elaborator, a
    /// project whose folder holds the definition of the component the test places, and its top schematic.
    /// </summary>
    public abstract class P022_DesignTests : IDisposable
    {
        protected readonly CyApp m_app;
        protected readonly string m_dir;
        protected readonly LanlaToProjectPSoCExe m_project;
        protected readonly CySchematic m_top;

        /// <summary>
        /// The folder name is fixed per subclass, so a leftover folder from an earlier run is
        /// deleted and made again before the definition is written.
        /// </summary>
        protected P022_DesignTests(string dir, string component, string definition)
        {
            m_dir = Path.Combine(Path.GetTempPath(), dir);
            // Set before the console app is created, as every app these tests make does.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            m_app = CyApp.CreateConsoleUnattendedApp(new string[0]);
            CyPlugin.InitializePlugins(new ICyPlugin[] { new GarreTecFactory(), new CyBGElaborator() }, new NorleNoFramework());
            if (Directory.Exists(m_dir))
            {
                Directory.Delete(m_dir, true);
            }
            Directory.CreateDirectory(m_dir);
            // Named after the component, so the project library finds the master by that name.
            File.WriteAllText(Path.Combine(m_dir, component + ".cycomp"), definition);
            m_project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj"));
            m_top = new CySchematic("Top", m_project, Path.Combine(m_dir, "Top.cysch"));
        }

        /// <summary>
        /// Only the app is disposed; the folder stays until the next run of the same subclass
        /// empties it.
        /// </summary>
        public void Dispose()
        {
            m_app.Dispose();
        }
    }

    /// <summary>
    /// The MxS40 interrupt model as the design-wide resources run it: a design of the test's own (a project whose
    /// folder holds the interrupt component's definition, a top schematic with interrupts) elaborated, the model
    /// reloaded from it, then the user's choices checked.
    /// </summary>
    [Collection("serial")]
    public class P022_InterruptTests : P022_DesignTests
    {
        public P022_InterruptTests() : base("p022intr", "cy_mxs40_isr_v1_0",
            "<component name='cy_mxs40_isr_v1_0'><file type='VERILOG_SOURCE' name='cy_mxs40_isr_v1_0.v'/>" +
            "<terminal name='int_signal' direction='input'/></component>")
        {
        }

        /// <summary>The model of a design with <paramref name="count"/> interrupts on a device with the usable processors.</summary>
        CyMxS40InterruptModel Model(int count, out string[] ids, params CyDcProcessorType[] usable)
        {
            // Each call adds count more instances to the same top schematic; every test here calls
            // it once.
            CyComponentMaster master = m_project.Library.GetComponentMaster("cy_mxs40_isr_v1_0", null);
            for (int i = 0; i < count; i++)
            {
                m_top.InsertInst(CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, new CyEditorInstBindContext(m_top)));
            }
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);
            Assert.True(err.IsOk, err.Message);

            var mgr = new CyDWRMgr();
            mgr.UpdateSelectedDevice(new P022_MxS40Device(usable));
            // Built directly, with a null second argument, since this model's type is public.
            var model = new CyMxS40InterruptModel(mgr, null);
            model.ReloadDesign(design);
            // Each elaborated instance is mapped to the model's GUID through its hierarchical
            // name; a null would mean the model did not pick the instance up.
            ids = design.FindAllElabInsts().Select(inst => model.GetGUIDByHierName(inst.HierName)).ToArray();
            Assert.DoesNotContain(null, ids);
            return model;
        }

        [Fact]
        public void OnACm0pAloneEachInterruptTakesTheFirstFreeVectorPastTheDeepSleepVectors()
        {
            CyMxS40InterruptModel model = Model(2, out string[] ids, CyDcProcessorType.CM0_PLUS);
            var cm0p = new CyDcProcessor(CyDcProcessorType.CM0_PLUS);
            var data = model.GetInterruptData();
            // Vectors 3-7 wake the CM0+ from deep sleep; the first others are 8 and 9.
            Assert.True(model.GetInterruptData(data, cm0p, ids[0]).Assigned);
            // Sorted, since only the set of vectors is checked, not which instance got which.
            Assert.Equal(new[] { 8, 9 }, ids.Select(id => model.GetInterruptData(data, cm0p, id).Vector).OrderBy(v => v));
            // Used: the 2 and the vectors the user may not choose (0-2, 30, 31), of 32.
            Assert.Equal(Tuple.Create(7, 32), model.GetNumVectorsAndUsed(cm0p));
            Assert.Equal(string.Empty, model.GetErrorMsg(ids[0]));
        }

        [Fact]
        public void OnACm4AndACm0pTheCm4TakesTheInterruptsAtItsLowestPriority()
        {
            // Both processors are usable, so the choice between them is the model's.
            CyMxS40InterruptModel model = Model(1, out string[] ids, CyDcProcessorType.CM0_PLUS, CyDcProcessorType.CKT_CORTEX_M4);
            var data = model.GetInterruptData();
            CyInterruptData cm4 = model.GetInterruptData(data, new CyDcProcessor(CyDcProcessorType.CKT_CORTEX_M4), ids[0]);
            Assert.True(cm4.Assigned);
            Assert.Equal(7, cm4.Priority.Priority);   // 2^3 - 1: three priority bits
            Assert.False(model.GetInterruptData(data, new CyDcProcessor(CyDcProcessorType.CM0_PLUS), ids[0]).Assigned);
        }

        [Fact]
        public void PriorityZeroOnTheCm0pIsReportedAsReservedForSystemCalls()
        {
            CyMxS40InterruptModel model = Model(1, out string[] ids, CyDcProcessorType.CM0_PLUS);
            // The false flag marks the priority as the user's choice rather than the default.
            model.SetPriority(new CyDcProcessor(CyDcProcessorType.CM0_PLUS), ids[0], new CyPriority(0, false));
            Assert.Contains("Priority 0 of CM0+ core is reserved for SystemCall.", model.GetErrorMsg(ids[0]));
            // The error is also posted in the model's notice set, not only returned per instance.
            Assert.Contains(model.NoticeSet.Msgs, m => m.MsgSummary.Contains("reserved for SystemCall"));
        }
    }

    /// <summary>
    /// The PSoC 3/5 voltage references as the design-wide resources check them: a design of vref instances
    /// elaborated and flattened, the model reloaded from it.
    /// </summary>
    [Collection("serial")]
    public class P022_VRefTests : P022_DesignTests
    {
        /// <summary>
        /// The ids the reference instances select through their guid parameter; the checked message
        /// names them Vdda and Vddd.
        /// </summary>
        const string Vdda = "1285E699-D5F8-4949-8B44-A4CC98CBA2DD", Vddd = "5499430B-31B8-44f1-80BA-E089CFA660C7";
        /// <summary>
        /// The definition gives the component a string parameter guid, empty by default, and one
        /// analog output.
        /// </summary>
        public P022_VRefTests() : base("p022vref", "cy_vref_v1_0",
            "<component name='cy_vref_v1_0'><file type='VERILOG_SOURCE' name='cy_vref_v1_0.v'/>" +
            "<param name='guid' type='string' value=''/><terminal name='vout' direction='output' type='analog'/></component>")
        {
        }

        /// <summary>The notices the P35 model posts for the design with references selecting the IDs added.</summary>
        IEnumerable<string> Check(params string[] ids)
        {
            CyComponentMaster master = m_project.Library.GetComponentMaster("cy_vref_v1_0", null);
            foreach (string id in ids)
            {
                CyInst inst = CyInst.Create(master, CyInst.CreateSymbol(master, m_project), m_top, new CyEditorInstBindContext(m_top));
                m_top.InsertInst(inst);
                // Each instance's guid is set, then the edits are completed so elaboration sees
                // the new value.
                Assert.True(inst.SetParamExpr("guid", id).IsOk);
                Assert.True(inst.pvt_CompletedParamEdits(true).IsOk);
            }
            var design = new CyFullDesign();
            CyErr err = design.ElaborateForUnitTest(m_top);
            Assert.True(err.IsOk, err.Message);

            // This manager has no device selected; the check below needs none.
            var mgr = new CyDWRMgr();
            var model = (CyResourceModel)Activator.CreateInstance(Type.GetType(
                "NorleNo.Device.FitterPSoC.P35.DesignWideResources.GlobalSignals.CyP35VRefModel, NorleNo.Device.FitterPSoC", true), mgr, null);
            model.ReloadDesign(design);
            // Every instance on the top becomes one reference in the model; instances from earlier
            // Check calls stay on the top and are counted too.
            Assert.Equal(m_top.Insts.Count(), ((CyPkVRefModel)model).VRefs.Count());
            return model.NoticeSet.Msgs.Select(m => m.MsgSummary).ToList();
        }

        [Fact]
        public void VddaAndVdddAsReferencesTogetherAreReportedOneUsedTwiceIsNot()
        {
            // The first check leaves two instances, selecting Vdda and Vddd; removing the last one
            // and adding another Vdda leaves Vdda twice, which posts no notice.
            Assert.Contains(Check(Vdda, Vddd), m => m.Contains("Only one of the Vrefs \"Vdda\", \"Vddd\" or \"Vbat\""));
            m_top.RemoveInst(m_top.Insts.Last());
            Assert.Empty(Check(Vdda));   // Vdda twice
        }
    }
}
