/*
 * Builds the chip-level routing architecture for the MxS40 router and the database that writes
 * routed results back to the design. MakeChip creates the "chip" block type, lets each owned arch
 * member add its blocks and then its connections, and records which block names each member
 * produced. CreateRouterDb hands that record to CyMxS40SjRouterDb, so MakeChip must run first. The
 * static helpers find or lazily create terms, nets and permutes in an arch built this way, for DSI
 * locations, fixed-function blocks and IO ports. CyMxS40SjRouterDb passes each routed switch or
 * terminal to the member that owns the block named by the first element of its path.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.MxS40.Arch;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.MxS40.Router
{
    class CyMxS40SjArchGenerator : CyPkSjArchGeneratorBase
    {
        #region Constants

        /// <summary>
        /// Name of the top-level block type. MakeChip creates it under this name, and the static
        /// lookups below find the chip by it.
        /// </summary>
        internal const string BLOCK_CHIP = "chip";
        /// <summary>
        /// Appended to a term's net name to name the one permute that feeds that net. Both
        /// GetFfbInputPermuteName and the check in CyMxS40SjRouterDb.ApplySwitch depend on this
        /// suffix.
        /// </summary>
        internal const string FFB_INPUT_PERMUTE_SUFFIX = "_input_permute";

        #endregion

        #region Member Data

        /// <summary>
        /// Pairs each arch member with the block names it generated, in the chip's ownership order.
        /// It is filled by MakeChip and stays null until then.
        /// </summary>
        private List <Tuple<ICySjArchMember, IEnumerable<string>>> m_itemsByOwner;

        #endregion

        #region Public/Protected Methods

        internal CyMxS40SjArchGenerator(CyPkDB db) : base(db)
        {
        }

        /// <summary>
        /// Collects one wildcard switch key per qualifying IO cell, each mapped to 1. A cell
        /// qualifies when its pad exists in the package, carries the PERI tr_io_input fixed
        /// function, and has an input signal or a non-constant output enable.
        /// </summary>
        public override IDictionary<string, int> GetExcludedSwitches(CyStaDesign design)
        {
            var newSwitches = new Dictionary<string, int>();

            var chip = (CyMxS40SrssChip) m_db.MappedDesign.Chip;
            var pkg = chip.DeviceNode.PinPackage;
            foreach (var comp in design.CompMgr)
            {
                // Only IO cell components are examined, and every other component is skipped.
                if (comp.CompDefName != "iocell")
                {
                    continue;
                }

                var iocell = (CyPkIOCell) comp.MappedComp;
                var loc = (CyPkIOBoxLocation)iocell.Location;
                // A location with no pad in this package is skipped.
                var pad = pkg.GetPad(loc.RealPortId, loc.IoId);
                if (pad == null)
                {
                    continue;
                }

                if (!pad.FixedFunctions.Any(ff => ff.FFB == "PERI" && ff.Signal == "tr_io_input"))
                {
                    continue;
                }

                var compDef = (CyPkCompDefIOCell) comp.MappedComp.CompDef;
                var input = iocell.GetSignal(compDef.Input);
                var oe = iocell.GetSignal(compDef.Oe);
                // A cell with no input signal is skipped when its output enable is absent or
                // constant. An input signal, or a non-constant enable, keeps the cell.
                if (input == null && (oe == null || oe.IsConstant))
                {
                    continue;
                }

                var portName = chip.GetPortAt(loc.PortId);
                string portNameStr = ((CyCarrier)portName).BaseName;
                    
                string wireName = CyMxS40IOPort.GetHsiomInName(loc.IoId);
                // For a port base name P and an HSIOM input wire w, the key is "*==>:P:w.w". The
                // key is assigned through the indexer, so a repeated key overwrites the entry
                // instead of throwing.
                newSwitches[String.Format("*==>:{0}:{1}.{1}", portNameStr, wireName)] = 1;
            }

            return newSwitches;
        }

        public override ICySjRouterDb CreateRouterDb(bool wasSuccessful)
        {
            // Passes m_itemsByOwner. Called before MakeChip, the list is null and the router db
            // constructor throws when it iterates it.
            return new CyMxS40SjRouterDb(m_db, wasSuccessful, m_itemsByOwner);
        }

        /// <summary>
        /// Creates the chip block type and fills it in two passes over the chip's owned objects,
        /// recording the block names returned by each member.
        /// </summary>
        protected override CySjBlockType MakeChip()
        {
            var retVal = m_arch.CreateBlockType(BLOCK_CHIP);

            m_itemsByOwner = new List<Tuple<ICySjArchMember, IEnumerable<string>>>();
            // Only owned objects that implement ICySjArchMember contribute. All other objects are
            // ignored.
            foreach (var owner in ((CyHod)m_db.MappedDesign.Chip).Owned)
            {
                var member = owner as ICySjArchMember;
                if (member != null)
                {
                    var newBlockNames = member.GenerateBlocksForArch(m_arch, retVal);
                    m_itemsByOwner.Add(Tuple.Create(member, newBlockNames));
                }
            }
            // This second pass starts only after every member has generated its blocks, so a
            // member's connections can refer to blocks created by any member.
            foreach (var entry in m_itemsByOwner)
            {
                entry.Item1.GenerateConnectionsForArch(m_arch, retVal);
            }

            return retVal;
        }

        private static string GetFfbInputPermuteName(CySjTerm ffbTerm)
        {
            return ffbTerm.Net.Name + FFB_INPUT_PERMUTE_SUFFIX;
        }

        /// <summary>
        /// Returns the permute named after the term's net, creating it on the first request with
        /// that net as its only output. Later calls for any term on the same net get the same
        /// permute, and ConnectIoPort adds inputs to it.
        /// </summary>
        public static CySjPermute GetOrCreateFfbInputPermute(CySjTerm ffbTerm, CySjBlockType parent)
        {
            var permuteName = GetFfbInputPermuteName(ffbTerm);
            return parent.Permutes.GetOrCreateEntry(permuteName, () =>
                                                          {
                                                              var retval = new CySjPermute(permuteName, 1, parent);
                                                              retval.AddOutput(ffbTerm.Net.Name, ffbTerm.Net);
                                                              return retval;
                                                          });
        }

        /// <summary>
        /// Left empty, so this architecture runs no disabled-switch test.
        /// </summary>
        protected override void DisabledSwitchTest()
        {
        }
        #endregion

        #region Public/Protected Static Methods

        // Gets the term for the specified dsi location in the specified arch
        // The arch must have been created by this generator.
        // Return null is this generator does not support assigned dsi locations
        public static CySjTerm GetDsiTerm(CySjArch arch, CyDcDeviceParams deviceParams, CyDSILocation dsiLoc)
        {
            var chip = arch.GetBlockType(BLOCK_CHIP);
            CySjInst udbArray;
            // TryGetValue leaves udbArray null when the chip has no UDB_Array instance, and the
            // method then returns null.
            chip.Insts.TryGetValue("UDB_Array", out udbArray);
            var termName = CyMxS40UdbArray.GetDsiPortName(deviceParams, dsiLoc);
            CySjTerm term = null;
            if (udbArray != null)
            {
                term = udbArray.GetTerm(termName);  // search for the term
                // A missing term is created on a new chip net named after the DSI port. Repeated
                // calls for the same location therefore return the same term.
                if (term == null)
                {
                    // Must create a new term
                    term = udbArray.CreateTerm(udbArray.Block.Ports[termName], chip.CreateNet(termName));
                }
            }
            return term;
        }

        #region FFB terms

        public static CySjTerm GetFFBTerm(CySjArch arch, CyPkFFBLocation.FFBType ffbType, int ffbIdx,
            string termName, int termIdx)
        {
            // The enum value is turned into its name here, and GetOrCreateFfbTerm parses that name
            // back with Enum.Parse.
            return GetFFBTerm(arch, new CyFixedFunction(ffbType.ToString(), ffbIdx, termName, termIdx));
        }

        public static CySjTerm GetFFBTerm(CySjArch arch, CyFixedFunction function)
        {
            var chip = arch.GetBlockType(BLOCK_CHIP);
            return (GetOrCreateFfbTerm(chip, function));
        }

        /// <summary>
        /// Returns the net shared by the chip routing graph.  If the chip routing graph does
        /// not contain a net for the specified function, and no net was created, returns null.
        /// </summary>
        /// <param name="arch">The routing graph.</param>
        /// <param name="function">The specified function.</param>
        /// <param name="chipType">Optional chip type string.  Defaults to
        /// using the chip type string from an MxS40 chip.</param>
        /// <returns>The net shared by the chip routing graph</returns>
        public static CySjNet GetDirectNet(CySjArch arch, CyFixedFunction function, string chipType = BLOCK_CHIP)
        {
            CySjNet net;
            var name = function.ToString();
            // Only PERI functions get a direct net. The chip net named by the function's string
            // form is reused if present and created otherwise. Any other FFB gives null.
            if ("PERI" == function.FFB)
            {
                var chip = arch.GetBlockType(chipType);
                if (!chip.Nets.TryGetValue(name, out net))
                {
                    net = chip.CreateNet(name);
                }
            }
            else
            {
                net = null;
            }

            return (net);
        }

        /// <summary>
        /// Finds or creates the terminal on the fixed-function block instance for one signal and
        /// wire, with its own net.
        /// </summary>
        private static CySjTerm GetOrCreateFfbTerm(CySjBlockType chip, CyFixedFunction function)
        {
            // Enum.Parse throws for a string that is not an FFBType member name, so function.FFB
            // must name one.
            var ffbType = (CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), function.FFB);

            string instName;
            string blockName;
            string netName;
            string signalName = CreateSignalName(function.Signal, function.Wire);
            if (ffbType == CyPkFFBLocation.FFBType.SmartIO)
            {
                // SmartIO cells do not have a function index, so if one exists
                // in an input function, it will be interpreted as an IO port number
                blockName = CyPkIOPort.GetPortName(function.Inst);
                instName = CreateInstanceName(function.FFB, -1);
                // For SmartIO, every port gets the same instance name, because the index is -1.
                // Prefixing the net with the port's block name keeps the nets of different ports
                // apart.
                netName = blockName + "_" + GetBlockWrapperPortName(instName, signalName);
            }
            else
            {
                blockName = CyPkFFbHod.GetName(ffbType);
                instName = CreateInstanceName(function.FFB, function.Inst);
                netName = GetBlockWrapperPortName(instName, signalName);
            }

            var portName_ = GetBlockWrapperPortName(instName, signalName);
            var ffbInst = chip.Insts[blockName];
            var ffbPort = ffbInst.Block.Ports[portName_];
            CySjTerm ffbTerm;
            // An existing terminal on that port is returned unchanged. Only a missing terminal
            // gets a new net.
            if (!ffbInst.Terminals.TryGetValue(portName_, out ffbTerm))
            {
                var net = chip.CreateNet(netName);
                ffbTerm = ffbInst.CreateTerm(ffbPort, net);
            }

            return (ffbTerm);
        }

        /// <summary>
        /// Attaches port portPortName of instance ioPortName to the given FFB term, either directly
        /// or through the term net's input permute.
        /// </summary>
        public static void ConnectIoPort(CySjBlockType parent, CySjTerm term, string ioPortName, string portPortName)
        {
            CySjNet ioNet;
            var ioPortInst = parent.Insts[ioPortName];
            var ioPortIoPort = ioPortInst.Block.Ports[portPortName];
            // A term that is not inout gets a new net, for example "IOP_p" for ioPortName "IOP"
            // and port "p". That net becomes an input of the permute driving the term's net. An
            // inout term shares its own net with the IO port.
            if (term.Port.Direction != CyDirection.Inout)
            {
                // For now, assume all FFB functions that terminate on IO ports connect to inout ports.
                // Optimally, we should use sourcesinks.xml db info and create either a permute with
                // a single input to drive the term or a tristate and so forth for inout FFB terminals.
                var inputPermute = GetOrCreateFfbInputPermute(term, parent);
                ioNet = parent.CreateNet((GetPinPermuteInputName(ioPortName, ioPortIoPort.Name))); //connect the permute to the term on the boundary
                inputPermute.AddInput(ioNet.Name, ioNet);
            }
            else
            {
                ioNet = term.Net;
            }
            ioPortInst.CreateTerm(ioPortIoPort, ioNet); //connect the ioport to the net
        }

        private static string GetPinPermuteInputName(string portName, string portPortName)
        {
            return portName + "_" + portPortName;
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Router database for MxS40. It maps top-level block names to the arch members that generated
    /// them and lets those members apply routed switches and terminals.
    /// </summary>
    internal class CyMxS40SjRouterDb : ICySjRouterDb
    {
        #region Private data
        private readonly CyPkDB DB;
        private readonly bool WasSuccessful;
        /// <summary>
        /// Block name to the member whose GenerateBlocksForArch returned it.
        /// </summary>
        private readonly Dictionary<string, ICySjArchMember> BlockToOwnerMap;
        #endregion

        #region Public/Protected Methods
        public CyMxS40SjRouterDb(CyPkDB db, bool wasSuccessful, List<Tuple<ICySjArchMember, IEnumerable<string>>> itemsByOwner)
        {
            DB = db;
            WasSuccessful = wasSuccessful;
            BlockToOwnerMap = new Dictionary<string, ICySjArchMember>();
            foreach (var entry in itemsByOwner)
            {
                foreach (var blockName in entry.Item2)
                {
                    // Dictionary.Add throws if two members report the same block name, so block
                    // names must be unique across all members.
                    BlockToOwnerMap.Add(blockName, entry.Item1);
                }
            }
        }

        /// <summary>
        /// Only the first path element selects the owner. An empty path or an unknown name gives
        /// null.
        /// </summary>
        private ICySjArchMember GetSubBlock(string[] path)
        {
            ICySjArchMember subBlock = null;
            if (path.Length > 0)
            {
                BlockToOwnerMap.TryGetValue(path[0], out subBlock);
            }
            return subBlock;
        }

        /// <summary>
        /// Offers the switch to the owner of its source block with true and to the owner of its
        /// destination block with false. Both owners are always tried, even when the first one
        /// succeeds.
        /// </summary>
        public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw)
        {
            var routeSuccessFrom = false;
            var subBlockFrom = GetSubBlock(sw.FromPath);
            if (subBlockFrom != null)
            {
                routeSuccessFrom = subBlockFrom.ApplySwitch(sig, sw, true, WasSuccessful);
            }

            var routeSuccessTo = false;
            var subBlockTo = GetSubBlock(sw.ToPath);
            if (subBlockTo != null)
            {
                routeSuccessTo = subBlockTo.ApplySwitch(sig, sw, false, WasSuccessful);
            }

            // A switch whose source path is a single block containing the input-permute suffix
            // counts as applied even if no owner accepted it.
            var skip = sw.FromPath.Length == 1 && sw.FromPath[0].Contains("_input_permute");

            return skip || routeSuccessFrom || routeSuccessTo;
        }

        /// <summary>
        /// Returns false when no member owns the terminal's first path element. Otherwise it
        /// returns that member's result.
        /// </summary>
        public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term)
        {
            var subBlock = GetSubBlock(term.InstancePath);
            if (subBlock == null)
            {
                return false;
            }
            return subBlock.ApplyTerminal(sig, term, WasSuccessful);
        }
        #endregion
    }
}
