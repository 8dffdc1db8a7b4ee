/*
 * Builds the architecture model for the clock block holder. It creates the holder block with a
 * permute that carries 116 clk_ff signals out to wrapper ports, and puts dsi_out ports on the nets
 * of the matching hfclk terminals. It then wires ff clocks and root clocks from the device's clock
 * distribution, and decides which routed switches belong to the holder. GenerateConnectionsForArch
 * finds the holder instance in the parent by name and binds terms to wrapper ports made during
 * block generation, so block generation must run first.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.MxS40.Router;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyMxS40ClockHod: CyPkFFbHod
    {
        /// <summary>
        /// Prefix used both as the permute's name and in ApplySwitch to recognise switch paths that
        /// pass through the permute.
        /// </summary>
        private const string PERMUTE_NAME_FF = "ff_permute";

        public CyMxS40ClockHod(CyHod owner, CyPkFFbHodLocation loc) : base(owner, loc)
        {
        }

        public override IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
        {
            var hodInst = GenerateForArch(arch, parent, true);
            var hodType = hodInst.Block;
            // The permute width of 116 must match the loop bound below, or some clk_ff signals
            // would have no permute slot.
            var permuteFF = hodType.CreatePermute(PERMUTE_NAME_FF, 116);
            var design = Owner.Design as CyPkDesignMapped;
            var compDef = design.MxS40CompDefClockBlockCell;
            // Index -1 yields the name of the single clock block instance inside the holder;
            // GenerateConnectionsForArch rebuilds the same name to reach its wrapper ports.
            var ffbInstName = CyPkSjArchGeneratorBase.CreateInstanceName(CyPkFFBLocation.FFBType.Clock.ToString(), -1);
            var ffbInst = hodType.Insts[ffbInstName];
            for (int i = 0; i < 116; i++)
            {
                // Connect the individual signals of clk_ff into the permute.
                var ffSignalName = CyPkSjArchGeneratorBase.CreateSignalName(compDef.ClkFF.Name, i);
                var wrapperPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(ffbInstName, ffSignalName);
                // A separate "_raw" net now joins the block's clk_ff terminal to the permute
                // input, so the terminal reaches the wrapper port only through the permute.
                var net = hodType.CreateNet(wrapperPortName + "_raw");
                ffbInst.Terminals[ffSignalName].Net = net;
                permuteFF.AddInput(ffSignalName, net);
                // The permute output lands on the wrapper net that block generation is expected to
                // have created under the wrapper port name.
                permuteFF.AddOutput(wrapperPortName, hodType.Nets[wrapperPortName]);
            }

            // Both names are returned so the caller sees the permute as a block alongside the
            // holder.
            return new[] { hodType.Name, permuteFF.Name };
        }

        protected override CySjInst GenerateInstance(CySjBlockType hodType, CySjBlockType ffbType,
                                                     CyPkFixedFunctionBlockBox box, int idx)
        {
            // This is overridden so that we can route the dsi_out* signals as top level
            // ports, instead of being internal to the HOD block.
            var inst = hodType.CreateInst(((CyCarrier)box).BaseName.ToString(), ffbType);
            // Row and column are set to -1; only the index identifies this component.
            inst.CompRow = inst.CompCol = -1;
            inst.CompIdx = idx;
            var outPorts = new List<CySjPort>();

            foreach (var port in ffbType.Ports.Values)
            {
                var wrapperPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(inst, port);
                // Ports whose names start with dsi_out are held back until every other port has a
                // wrapper port and net.
                if (port.Name.StartsWith("dsi_out"))
                {
                    // Defer the port associated with the dsi_out signals
                    outPorts.Add(port);
                }
                else
                {
                    // Route any other ports through
                    var wrapperPort = hodType.CreatePortAndNet(wrapperPortName, port.Direction);
                    inst.CreateTerm(port, wrapperPort.Net);
                }
            }

            foreach (var port in outPorts)
            {
                // Create a new port for this connection
                var wrapperPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(inst, port);
                // CreatePort makes no net here, unlike CreatePortAndNet above, because the net is
                // taken from the hfclk terminal below.
                var wrapperPort = hodType.CreatePort(wrapperPortName, port.Direction);

                // Get the HFCLK signals that correspond with the dsi_out signals
                var suffix = port.Name.Substring("dsi_out".Length);
                var hfclkName = "hfclk" + suffix;

                // Connect the wrapper signal to the opposite
                wrapperPort.Net = inst.Terminals[hfclkName].Net;
            }

            return inst;
        }



        public override void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
        {
            var hodInst = parent.Insts[CyPkFFbHod.GetName(CyPkFFBLocation.FFBType.Clock)];
            var design = Owner.Design as CyPkDesignMapped;
            var compDef = design.MxS40CompDefClockBlockCell;
            var cdb = this.DB.MappedDesign.Chip.DeviceNode.DeviceParams;
            var distribution = cdb.ClockDistribution;
            var ffConns = distribution.GetFFClockLocations(CyPClkDistribution.ClockType.ff);
            var ffbInstName = CyPkSjArchGeneratorBase.CreateInstanceName(CyPkFFBLocation.FFBType.Clock.ToString(), -1);

            foreach (var conn in ffConns)
            {
                // Connect up "ff" clocks only.
                var ffbType = System.Enum.Parse(typeof(CyPkFFBLocation.FFBType), conn.BlockType);
                // A null term means no matching block terminal exists, and the connection is
                // skipped.
                var term = CyMxS40SjArchGenerator.GetFFBTerm(arch, (CyPkFFBLocation.FFBType)ffbType, (int)conn.BlockIndex, conn.SignalName, -1);
                if (term != null)
                {
                    // The first nine characters of the register name are dropped, and the rest is
                    // parsed as the clk_ff index.
                    var regIdx = int.Parse(conn.Register.Substring(9));
                    var ffSignalName = CyPkSjArchGeneratorBase.CreateSignalName(compDef.ClkFF.Name, regIdx);
                    var wrapperPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(ffbInstName, ffSignalName);
                    hodInst.CreateTerm(hodInst.Block.Ports[wrapperPortName], term.Net);
                }
            }

            // Root clock index i selects the hfclk signal of the same index for every consumer of
            // that root clock.
            for (var i = 0; i < distribution.RootClockCount; i++)
            {
                var clkConns = distribution.GetRootClockConnections(i);
                foreach (var conn in clkConns)
                {
                    var wireSignalName = CyPkSjArchGeneratorBase.CreateSignalName(compDef.ClkHFCLK.Name, i);

                    CyPkFFBLocation.FFBType ffbType;
                    // Connections whose FFB name is not an FFBType value, or whose signal is not
                    // declared on that component, are skipped.
                    if (System.Enum.TryParse(conn.FFB, out ffbType))
                    {
                        bool exists = false;
                        foreach (CyPortDef pd in this.DB.MappedDesign.CompDefMgr.Locate(conn.FFB).PortDefs)
                        {
                            if (pd.Name == conn.Signal)
                            {
                                exists = true;
                            }
                        }
                        if (exists)
                        {
                            CySjTerm term = CyMxS40SjArchGenerator.GetFFBTerm(arch, ffbType, conn.Inst,
                                                                              conn.Signal, conn.Wire);
                            string wrapperPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(ffbInstName, wireSignalName);
                            // If an earlier connection for this root clock already made the holder
                            // term, its net is reused so all consumers share one net.
                            CySjTerm termHod = hodInst.GetTerm(hodInst.Block.Ports[wrapperPortName].Name);
                            if (termHod != null)
                            {
                                term.Net = termHod.Net;
                            }
                            else
                            {
                                CySjPort portHod = hodInst.Block.Ports[wrapperPortName];
                                hodInst.CreateTerm(portHod, parent.CreateNet(portHod.Net.Name));
                                term.Net = portHod.Net;
                            }
                        }
                    }
                }
            }
        }

        public override bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
        {
            var hodName = this[0].UserFriendlyName;

            // A switch is claimed when the second element of its from path or to path starts with
            // the permute prefix or the holder's name; paths shorter than two elements never
            // match.
            return (sw.FromPath.Length >= 2 && (sw.FromPath[1].StartsWith(PERMUTE_NAME_FF) || sw.FromPath[1].StartsWith(hodName))) ||
                   (sw.ToPath.Length >= 2 && (sw.ToPath[1].StartsWith(PERMUTE_NAME_FF) || sw.ToPath[1].StartsWith(hodName)));
        }
    }
}
