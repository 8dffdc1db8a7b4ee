/*
 * Builds Liberty timing models for UDB pieces. CyPkStaSjDpModel turns one datapath component into
 * a private timing graph and collects its input, output and clock nodes. It then hands them to
 * CyStaGraphModel to emit a lib cell, and can also dump the graph as DOT. CyPkStaSjScModel is a
 * factory-chosen base for status, status-interrupt and control cells. These write their cell, pin
 * and timing-arc groups straight to the generator, using delays looked up by parameter from
 * CyStaTimingInfo. Every BeginGroup is closed by a matching EndGroup, so the calls must stay
 * nested in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Wraps one datapath in a standalone graph so it can be characterised apart from the rest of
    /// the design. Everything is built in the constructor, and GenerateLibModel only reads it.
    /// </summary>
    internal class CyPkStaSjDpModel
    {
        private readonly CyStaComp m_datapath;
        /// <summary>
        /// These lists are filled by CreateInputsAndOutputs. Each clock node is also added to
        /// m_inputs, so m_clocks is a subset of the inputs.
        /// </summary>
        private List<CyGraphNode<CyStaNode, CyStaEdge>> m_inputs;
        private List<CyGraphNode<CyStaNode, CyStaEdge>> m_outputs;
        private List<CyGraphNode<CyStaNode, CyStaEdge>> m_clocks;
        private CyPkStaDatapathModel m_dpModel;

        private CyStaComp Dp
        {
            get { return this.m_datapath; }
        }

        private CyPkDatapathCell Cell
        {
            get { return (CyPkDatapathCell)this.Dp.MappedComp; }
        }

        private CyPkCompDefDatapathCell CompDef
        {
            get { return (CyPkCompDefDatapathCell)this.Cell.CompDef; }
        }

        private CyStaGraph Graph
        {
            get;
            set;
        }

        /// <summary>
        /// Clock and reset delays, kept so the routed-clock input delay can be picked later.
        /// </summary>
        private IDictionary<CyPkClkRstParam, CyStaDelay> m_crParam;

        public CyPkStaSjDpModel(CyStaComp datapath,
            IDictionary<CyPkDpParam, CyStaDelay> dpParam,
            IDictionary<CyPkClkRstParam, CyStaDelay> clkRstParam
        )
        {
            m_crParam = clkRstParam;
            // The model works on a new CyStaComp built from the given one. Its graph uses a fresh
            // CyPkStaDesign, so wide ports follow that class's width fixup.
            m_datapath = new CyStaComp(datapath);
            Graph = new CyStaGraph(new CyPkStaDesign());
            m_dpModel = new CyPkStaDatapathModel(dpParam, clkRstParam, Graph, m_datapath);
            // Generate runs first, and any port node it has already attached is reused by
            // CreateInputsAndOutputs rather than created again.
            m_dpModel.Generate();

            CreateInputsAndOutputs();
        }

        public void GenerateLibModel(ICyLibertyGenerator lib, string name)
        {
            // The three lists passed here decide which nodes the lib cell exposes as inputs,
            // outputs and clocks.
            CyStaGraphModel m = new CyStaGraphModel(name, Graph, m_inputs, m_outputs, m_clocks);
            m.GetLibModel(lib);

            // The DOT file name is relative, so the file lands in the current working directory.
            // The using block closes the writer even if PrintDot throws.
            if (m_datapath.MappedComp.DB.Options.IsCustomArgSet(CyP3FitOptions.FT_DUMP_SJ_DP))
            {
                using (StreamWriter w = new StreamWriter(name + ".dot"))
                {
                    Graph.PrintDot(w);
                }
            }
        }

        private void CreateInputsAndOutputs()
        {
            m_inputs = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            m_outputs = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            m_clocks = new List<CyGraphNode<CyStaNode, CyStaEdge>>();

            // Port defs become boundary nodes by direction: OUT ports go to the outputs, and every
            // other direction goes to the inputs.
            foreach (CyPortDef portDef in CompDef.PortDefs)
            {
                // Chain ports and the clock are handled separately further down.
                if (IgnoredDpPort(portDef))
                    continue;

                List<CyGraphNode<CyStaNode, CyStaEdge>> io;
                if (portDef.Direction == CyDirection.OUT)
                    io = m_outputs;
                else
                    io = m_inputs;
                if (portDef.IsWide)
                {
                    // A wide port expands to one node per bit. With FixedWidth 8 and the name A,
                    // the nodes are A_0 through A_7.
                    for (int i = 0; i < portDef.FixedWidth; ++i)
                    {
                        string portName = portDef.Name + "_" + i;
                        io.Add(this.GetOrCreatePortNode(portName, portDef.Direction));
                    }
                }
                else
                {
                    io.Add(this.GetOrCreatePortNode(portDef.Name, portDef.Direction));
                }
            }

            IEnumerable<KeyValuePair<string, string>> chain = CyPkStaDpNames.GetChainPorts();

            // Each pair adds its key as an input node and its value as an output node.
            foreach (KeyValuePair<string, string> ports in chain)
            {
                m_inputs.Add(this.GetOrCreatePortNode(ports.Key, CyDirection.IN));
                m_outputs.Add(this.GetOrCreatePortNode(ports.Value, CyDirection.OUT));
            }

            // busclk has no delay stage, so its port node itself is listed as both an input and a
            // clock.
            CyGraphNode<CyStaNode, CyStaEdge> portNode = this.GetOrCreatePortNode("busclk", CyDirection.IN);
            m_inputs.Add(portNode);
            m_clocks.Add(portNode);
            double dly = 0.0;
            // With a routed clock, the late extclk_clk delay is placed in front of the clock pin.
            // Otherwise a zero-delay stage is still added, so the listed clock node is always the
            // new stage and never the port node.
            if (Cell.RoutedClockUsed)
                dly = m_crParam[CyPkClkRstParam.extclk_clk].Late;
            portNode = DelayInput(this.GetOrCreatePortNode(this.CompDef.Clock.Name, CyDirection.IN), dly, this.CompDef.Clock.Name);
            m_inputs.Add(portNode);
            m_clocks.Add(portNode);
        }

        /// <summary>
        /// Inserts a fresh node in front of node, joined by an edge carrying delay. It returns the
        /// new node so the caller lists it as the boundary in place of the original.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> DelayInput(CyGraphNode<CyStaNode, CyStaEdge> node, double delay, string name)
        {
            CyGraphNode<CyStaNode, CyStaEdge> inNode = Graph.CreateNode();
            inNode.Data.Extension = "." + name;
            Graph.CreateEdge(inNode, node, delay);
            return inNode;
        }
        
        /// <summary>
        /// Returns true for ChainIn, ChainOut and Clock, the three ports that
        /// CreateInputsAndOutputs adds by other means.
        /// </summary>
        private bool IgnoredDpPort(CyPortDef portDef)
        {
            return portDef == CompDef.ChainIn ||
                portDef == CompDef.ChainOut ||
                portDef == CompDef.Clock;
        }

        /// <summary>
        /// Gets the port from the datapath by name and direction. It makes a graph node named with
        /// a dot and the port name only when the port has none yet, so later calls for the same
        /// port return that same node.
        /// </summary>
        private CyGraphNode<CyStaNode, CyStaEdge> GetOrCreatePortNode(string name, CyDirection dir)
        {
            var port = Dp.GetOrCreatePort(name, dir);
            var node = port.Node;
            if (node == null)
                node = Graph.CreateNode(Dp, port, "." + port.Name);
            return node;
        }
    }

    /// <summary>
    /// Base for the status, status-interrupt and control cell models. It holds the component and
    /// its timing data, and CreateClockAndReset writes the pins these cells share.
    /// </summary>
    internal abstract class CyPkStaSjScModel
    {
        public CyStaComp Comp
        {
            get;
            private set;
        }

        public abstract void GenerateLib(ICyLibertyGenerator lib);

        protected CyStaTimingInfo TimingInfo
        {
            get;
            private set;
        }

        protected CyPkStaSjScModel(CyStaTimingInfo timingInfo, CyStaComp comp)
        {
            this.TimingInfo = timingInfo;
            this.Comp = comp;
            // Each model takes its lib cell name from the component manager's UniqueCompDefName,
            // and the subclasses open their cell group under that name.
            this.Comp.LibCellName = comp.CompMgr.UniqueCompDefName(comp.CompDefName);
        }

        #region factory

        public static CyPkStaSjScModel Create(CyStaTimingInfo timingInfo, CyStaComp comp)
        {
            switch (comp.CompDefName)
            {
                case "statuscell":
                    return new CyPkStaSjStatusModel(timingInfo, comp);
                case "statusicell":
                    return new CyPkStaSjStatusIModel(timingInfo, comp);
                case "controlcell":
                    return new CyPkStaSjControlModel(timingInfo, comp);
            }
            // Any other def name gives null, so callers must check the result before calling
            // GenerateLib.
            return null;
        }
        #endregion

        /// <summary>
        /// Writes the clock, clk_en and reset pins. It must be called while the cell group is open,
        /// as each subclass does right after BeginGroup for the cell.
        /// </summary>
        protected void CreateClockAndReset(CyPolarity rstPol, ICyLibertyGenerator lib)
        {
            ICyPkUdbContent c = (ICyPkUdbContent)Comp.MappedComp;
            CyPolarity clkPol;
            // Only the clock polarity is used here; it picks the rising or falling form of every
            // arc below.
            c.GetClock(out clkPol);

            IDictionary<CyPkClkRstParam, CyStaDelay> clk = TimingInfo.GetParamDict<CyPkClkRstParam>("ClockReset");
            lib.BeginGroup("pin", "clock");
            lib.AttrRaw("direction", "input");
            lib.AttrBool("clock", true);
            lib.EndGroup();

            lib.BeginGroup("pin", "clk_en");
            lib.AttrRaw("direction", "input");
            double setup = clk[CyPkClkRstParam.in_edgedet].Late;
            // With a routed clock, the setup shrinks by the early extclk_edgeclk delay but never
            // drops below zero. A late in_edgedet of 1.2 with an early value of 0.5 gives 0.7,
            // while an early value of 1.5 gives 0.
            if (c.RoutedClockUsed)
                setup = Math.Max(0.0, setup - clk[CyPkClkRstParam.extclk_edgeclk].Early);

            CyLibertyGenerator.GenTimingArc(lib, clkPol == CyPolarity.POL_RISING ? "setup_rising" : "setup_falling", "clock", setup, setup);

            // The clk_en hold requirement is fixed at zero.
            CyLibertyGenerator.GenTimingArc(lib, clkPol == CyPolarity.POL_RISING ? "hold_rising" : "hold_falling", "clock", 0.0, 0.0);

            lib.EndGroup();

            lib.BeginGroup("pin", "reset");
            lib.AttrRaw("direction", "input");
            double rSetup = Double.NaN;
            double rHold = Double.NaN;
            // Reset polarity decides which value is zero: a rising reset sets hold, a falling one
            // sets setup, and the other stays NaN. The recovery and removal arcs both get this
            // same pair.
            if (rstPol == CyPolarity.POL_RISING)
                rHold = 0.0;
            else
                rSetup = 0.0;

            CyLibertyGenerator.GenTimingArc(lib, clkPol == CyPolarity.POL_RISING ? "recovery_rising" : "recovery_falling", "clock", rSetup, rHold);

            CyLibertyGenerator.GenTimingArc(lib, clkPol == CyPolarity.POL_RISING ? "removal_rising" : "removal_falling", "clock", rSetup, rHold);

            lib.EndGroup();
        }

        /// <summary>
        /// Models a status cell with eight status inputs. Only bits set in ModeSelect get setup and
        /// hold arcs to the cell clock; the rest are plain input pins.
        /// </summary>
        private class CyPkStaSjStatusModel : CyPkStaSjScModel
        {
            private CyPkStatusCell MappedComp
            {
                get { return (CyPkStatusCell)this.Comp.MappedComp; }
            }

            public CyPkStaSjStatusModel(CyStaTimingInfo timingInfo, CyStaComp comp)
                : base(timingInfo, comp)
            {
            }

            public override void GenerateLib(ICyLibertyGenerator lib)
            {
                CyPkCompDefStatusCell cd = MappedComp.MyCompDef;
                IDictionary<CyPkStatParam, CyStaDelay> status = TimingInfo.GetParamDict<CyPkStatParam>("Status");
                IDictionary<CyPkClkRstParam, CyStaDelay> clk = TimingInfo.GetParamDict<CyPkClkRstParam>("ClockReset");
                CyPolarity clkpol;
                MappedComp.GetClock(out clkpol);
                CyPolarity resetpol;
                MappedComp.GetReset(out resetpol);

                lib.BeginGroup("cell", Comp.LibCellName);

                CreateClockAndReset(resetpol, lib);

                // Setup is the late status setup, reduced by the early extclk_clk delay when the
                // clock is routed and floored at zero. Hold is the late extclk_clk delay whether
                // or not the clock is routed.
                double setup = status[CyPkStatParam.setup].Late;
                if (MappedComp.RoutedClockUsed)
                    setup = Math.Max(0.0, setup - clk[CyPkClkRstParam.extclk_clk].Early);
                double hold = clk[CyPkClkRstParam.extclk_clk].Late;
                for (int i = 0; i < 8; ++i)
                {
                    string snam = cd.Status.Name + "_" + i;

                    lib.BeginGroup("pin", snam);
                    lib.AttrRaw("direction", "input");

                    if (MappedComp.ModeSelect[i])
                    {
                        CyLibertyGenerator.GenTimingArc(lib, clkpol == CyPolarity.POL_RISING ? "setup_rising" : "setup_falling", cd.Clock.Name, setup, setup);

                        CyLibertyGenerator.GenTimingArc(lib, clkpol == CyPolarity.POL_RISING ? "hold_rising" : "hold_falling", cd.Clock.Name, hold, hold);
                    }

                    lib.EndGroup();
                }

                lib.EndGroup();
            }
        }

        /// <summary>
        /// Works like the status model but with seven status bits, plus an interrupt output whose
        /// arcs depend on the interrupt mask.
        /// </summary>
        private class CyPkStaSjStatusIModel : CyPkStaSjScModel
        {
            private CyPkStatusICell MappedComp
            {
                get { return (CyPkStatusICell)this.Comp.MappedComp; }
            }

            public CyPkStaSjStatusIModel(CyStaTimingInfo timingInfo, CyStaComp comp)
                : base(timingInfo, comp)
            {
            }

            public override void GenerateLib(ICyLibertyGenerator lib)
            {
                CyPkCompDefStatusICell cd = MappedComp.MyCompDef;
                IDictionary<CyPkStatParam, CyStaDelay> status = TimingInfo.GetParamDict<CyPkStatParam>("Status");
                IDictionary<CyPkClkRstParam, CyStaDelay> clk = TimingInfo.GetParamDict<CyPkClkRstParam>("ClockReset");
                CyPolarity clkpol;
                MappedComp.GetClock(out clkpol);
                CyPolarity resetpol;
                MappedComp.GetReset(out resetpol);

                lib.BeginGroup("cell", Comp.LibCellName);

                CreateClockAndReset(resetpol, lib);

                double setup = status[CyPkStatParam.setup].Late;
                if (MappedComp.RoutedClockUsed)
                    setup = Math.Max(0.0, setup - clk[CyPkClkRstParam.extclk_clk].Early);
                double hold = clk[CyPkClkRstParam.extclk_clk].Late;
                for (int i = 0; i < 7; ++i)
                {
                    string snam = cd.Status.Name + "_" + i;

                    lib.BeginGroup("pin", snam);
                    lib.AttrRaw("direction", "input");

                    if (MappedComp.ModeSelect[i])
                    {
                        CyLibertyGenerator.GenTimingArc(lib, clkpol == CyPolarity.POL_RISING ? "setup_rising" : "setup_falling", cd.Clock.Name, setup, setup);
                        CyLibertyGenerator.GenTimingArc(lib, clkpol == CyPolarity.POL_RISING ? "hold_rising" : "hold_falling", cd.Clock.Name, hold, hold);
                    }

                    lib.EndGroup();
                }

                // Interupt
                lib.BeginGroup("pin", cd.Interrupt.Name);
                lib.AttrRaw("direction", "output");

                bool all_compare = false;
                CyStaDelay combDly = status[CyPkStatParam.input_interrupt];
                // Only bits enabled in m_int_mask are considered. A masked bit outside ModeSelect
                // gets a positive-unate combinational arc with the input_interrupt delay, while a
                // masked bit in ModeSelect only sets all_compare.
                for (int i = 0; i < 7; ++i)
                {
                    if (MappedComp.m_int_mask[i])
                    {
                        string snam = cd.Status.Name + "_" + i;
                        if (MappedComp.ModeSelect[i])
                        {
                            all_compare = true;
                        }
                        else
                        {
                            CyLibertyGenerator.GenTimingArc(lib, "combinational", snam, combDly, combDly, "positive_unate");
                        }
                    }
                }
                // If any masked bit is in ModeSelect, one clock-edge arc is written with the late
                // clock_interrupt delay. One clear arc from reset is also written with the late
                // reset_interrupt delay, negative unate for a rising reset and positive otherwise.
                if (all_compare)
                {
                    double interrupt_int = status[CyPkStatParam.clock_interrupt].Late;
                    double interrupt_reset = status[CyPkStatParam.reset_interrupt].Late;

                    CyLibertyGenerator.GenTimingArc(lib, clkpol == CyPolarity.POL_RISING ? "rising_edge" : "falling_edge", cd.Clock.Name, interrupt_int, interrupt_int);

                    CyLibertyGenerator.GenTimingArc(lib, "clear", cd.Reset.Name, interrupt_reset, interrupt_reset, resetpol == CyPolarity.POL_RISING ? "negative_unate" : "positive_unate");
                }
                lib.EndGroup();

                lib.EndGroup();
            }
        }

        /// <summary>
        /// Models a control cell with eight outputs plus a busclk clock pin. Each output's clock,
        /// delay and clear arc come from its Mode1 and Mode0 bits.
        /// </summary>
        private class CyPkStaSjControlModel : CyPkStaSjScModel
        {
            private CyPkControlCell MappedComp
            {
                get { return (CyPkControlCell)this.Comp.MappedComp; }
            }

            public CyPkStaSjControlModel(CyStaTimingInfo timingInfo, CyStaComp comp)
                : base(timingInfo, comp)
            {
            }

            public override void GenerateLib(ICyLibertyGenerator lib)
            {
                CyPkCompDefControlCell cd = MappedComp.MyCompDef;
                IDictionary<CyPkCtlParam, CyStaDelay> control = TimingInfo.GetParamDict<CyPkCtlParam>("Control");
                CyPolarity clkpol;
                MappedComp.GetClock(out clkpol);
                CyPolarity resetpol;
                MappedComp.GetReset(out resetpol);

                lib.BeginGroup("cell", Comp.LibCellName);

                CreateClockAndReset(resetpol, lib);

                lib.BeginGroup("pin", "busclk");
                lib.AttrRaw("direction", "input");
                lib.AttrBool("clock", true);
                lib.EndGroup();

                CyStaDelay clrDly = control[CyPkCtlParam.reset_routed_control_out];

                for (int i = 0; i < 8; ++i)
                {
                    string snam = cd.Control.Name + "_" + i;

                    lib.BeginGroup("pin", snam);
                    lib.AttrRaw("direction", "output");

                    // Mode1 is the high bit and Mode0 the low bit. For example, Mode1 set and
                    // Mode0 clear gives 2, which takes the clk_ctrlsync2_out delay from the cell
                    // clock.
                    int opSel = (MappedComp.Mode1[i] ? 2 : 0) | (MappedComp.Mode0[i] ? 1 : 0);
                    string clkNode = cd.Clock.Name;
                    CyStaDelay delay;
                    switch (opSel)
                    {
                        // Mode 0 is timed from busclk with clk_control_out instead of from the
                        // cell clock.
                        case 0:
                            clkNode = "busclk";
                            delay = control[CyPkCtlParam.clk_control_out];
                            break;
                        case 1:
                            delay = control[CyPkCtlParam.clk_ctrlsync_out];
                            break;
                        case 2:
                            delay = control[CyPkCtlParam.clk_ctrlsync2_out];
                            break;
                        default:
                        // Mode 3 uses the same clk_ctrlsync_out delay as mode 1.
                        case 3:
                            delay = control[CyPkCtlParam.clk_ctrlsync_out];
                            break;
                    }

                    CyLibertyGenerator.GenTimingArc(lib, clkpol == CyPolarity.POL_RISING ? "rising_edge" : "falling_edge", clkNode, delay, delay);

                    // A clear arc from reset, using reset_routed_control_out, is written for modes
                    // 1 to 3, and for mode 0 only when ExtRes is set.
                    if (opSel != 0 || MappedComp.ExtRes)
                    {
                        CyLibertyGenerator.GenTimingArc(lib, "clear", cd.Reset.Name, clrDly, clrDly, resetpol == CyPolarity.POL_RISING ? "negative_unate" : "positive_unate");
                    }

                    lib.EndGroup();
                }

                lib.EndGroup();
            }
        }
    }
}
