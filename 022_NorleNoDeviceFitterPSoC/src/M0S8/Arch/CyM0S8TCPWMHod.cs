#region Using directives

using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Device.FitterPSoC.Common.Router;
using System;
using System.Diagnostics;
using NorleNo.Device.FitLib.Tools.Router;

#endregion Using directives

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    [DebuggerDisplay("Name={Name}")]
    class CyM0S8TCPWMHod : CyPkFFbHod
    {
        //
        //	Pseudo input signal-outputs that are routed to the wrappers
        //
        internal const string MUX_INPUT_NAME = "tr_in"; // MUX_INPUT_NAME + index = "tr_in0" .. "tr_in13"
        internal const string INPUT_NAME_START = "start";
        internal const string INPUT_NAME_RELOAD = "reload";
        internal const string INPUT_NAME_STOP = "stop";
        internal const string INPUT_NAME_COUNT = "count";
        internal const string INPUT_NAME_CAPTURE = "capture";
        internal static readonly string[] INPUT_NAMES = new string[]
                {
                    INPUT_NAME_START,
                    INPUT_NAME_RELOAD,
                    INPUT_NAME_STOP,
                    INPUT_NAME_COUNT,
                    INPUT_NAME_CAPTURE
                };

        //
        //	There are 8 blocks per hod, all identical in terms of inputs - not user config.
        // The number of hods depends on the device.  M0S8 parts' IP block tree has one or two HW instances (HW counts 8 or 2x8).
        // All of the registers are defined in TCPWM0, though.
        //
        public const int BLOCKS_PER_HOD = 8;

        //
        //	14 inputs per mux. So 8 blocks x 5 multiplexers x 14 inputs per multiplexer
        //
        public const int TCPWM_MUX_INPUTS = 14;

        //
        //	5 multiplexers per block: start, reload, stop, count & capture.
        //
        public const int TCPWM_INPUTS = 5;

        private const string PERMUTE_BASE_NAME = "permute";

        private CyMuxBox[] m_muxes;
        private CyPkBus m_bus;
        private int m_lastSeenPermuteId;
        private int m_lastSeenPermuteIdx;

        #region Constructors

        public CyM0S8TCPWMHod(CyHod owner,
                           CyPkFFbHodLocation loc)
            : base(owner, loc)
        { }

        /// <summary>
        /// Get the number of blocks in each TCPWM hard IP instance
        /// </summary>
        /// <param name="device"></param>
        /// <returns>An array of block counts indexed by the HW instance index</returns>
        static int[] GetBlockCounts(ICyDcDevice device)
        {
            ICyHardwareIPBlock info = device.IpBlocks.GetIPBlockInfo("m0s8tcpwm");
            // Falls back to the "mxtcpwm" IP name when "m0s8tcpwm" is absent or has no instances.
            if (info == null || info.HwCount == 0)
            {
                info = device.IpBlocks.GetIPBlockInfo("mxtcpwm");
            }
            // One entry per hardware instance, each holding that instance's CNT_NR counter count.
            int[] numblocks = new int[info.HwCount];
            for (int i = 0; i < numblocks.Length; i++)
            {
                numblocks[i] = int.Parse(info.GetParameterValueDie(i, "CNT_NR"));
            }
            return numblocks;
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Get the mux that drives the given input of the given block.
        /// </summary>
        /// <param name="idx">Block index</param>
        /// <param name="input">One of "start", "reload", "stop", "count", "capture"</param>
        /// <returns></returns>
        public CyMuxBox TCPWMMux(int idx, string input)
        {
            int index = Array.IndexOf<string>(INPUT_NAMES, input);
            // Returns null for an unknown input name or a block index at or past BlockCount; a
            // negative idx is not rejected here.
            if(index >= 0 && index < TCPWM_INPUTS && idx < BlockCount)
            {
                // Muxes are stored block-major, five per block in INPUT_NAMES order. Example:
                // block 2, "stop" is index 2*5+2 = 12.
                return m_muxes[idx*TCPWM_INPUTS + index];
            }
            return null;
        }
        #endregion Public methods

        #region Protected methods

        /// <summary>
        /// Bitstreams are generated for each cell on hod.  
        /// </summary>
        /// <returns></returns>
        public static CyConfigBits GeneratePhysicalBitstream(CyPkFFBCell cell)
        {
            CyConfigBits cfgBits = new CyConfigBits();
            CyPkChip chip = cell.Carrier.Chip as CyPkChip;
            int blkId = ((CyPkFixedFunctionBlockBox)cell.Carrier).Location.BlkId;
            int[] blockCounts = GetBlockCounts(chip.DeviceNode);
            int hw = 0;
            int module = blkId;
            // Converts the flat block id into a hardware instance and a counter index within it.
            // Example: with block counts {8, 8}, blkId 10 becomes hw 1, module 2.
            for (; hw < blockCounts.Length && module >= blockCounts[hw]; hw++)
            {
                module -= blockCounts[hw];
            }
            CyBlockRegMap regs = chip.Params.Device.RegisterMap;
            // Register names are tried from per-instance names to the older flat names, ending
            // with the bare name that only block 0 can use.
            CyBlockInst inst = regs.GetElementByFullName(string.Format("TCPWM{0}_CNT{1}", hw, module)) as CyBlockInst;
            if (inst == null)
            {
                // Try the legacy name
                inst = chip.Params.Device.RegisterMap.GetElementByFullName(string.Format("TCPWM_CNT{0}", blkId)) as CyBlockInst;
            }
            if (inst == null && blkId == 0)
            {
                // TCPWM_CNT is the legacy name for the first counter
                inst = chip.Params.Device.RegisterMap.GetElementByFullName("TCPWM_CNT") as CyBlockInst;
            }
            CyRegister reg = inst.GetRegisterByName("TR_CTRL0");
            CyRegField capSel = reg.GetFieldByName("CAPTURE_SEL");
            CyRegField countSel = reg.GetFieldByName("COUNT_SEL");
            CyRegField reloadSel = reg.GetFieldByName("RELOAD_SEL");
            CyRegField stopSel = reg.GetFieldByName("STOP_SEL");
            CyRegField startSel = reg.GetFieldByName("START_SEL");
            CyConfigBitsSection section = new CyConfigBitsSection(inst.FullName, reg,
                CyDevSection.TracePeripheral, ConfigBitsWordSize.Byte, (int)reg.Size,cell.Carrier);
            section.InitializationType = CyConfigBitsSection.InitType.AttrValue;
            
            uint value = 0;
            foreach (CyPort port in cell)
            {
                // Unconnected inputs leave their field at 0 in the register value.
                if (port.Direction == CyDirection.Input && port.Signal != null)
                {
                    CyRegField field = null;
                    if (port.PortDef.Name == INPUT_NAME_CAPTURE)
                    {
                        field = capSel;
                    }
                    else if (port.PortDef.Name == INPUT_NAME_COUNT)
                    {
                        field = countSel;
                    }
                    else if (port.PortDef.Name == INPUT_NAME_RELOAD)
                    {
                        field = reloadSel;
                    }
                    else if (port.PortDef.Name == INPUT_NAME_STOP)
                    {
                        field = stopSel;
                    }
                    else if (port.PortDef.Name == INPUT_NAME_START)
                    {
                        field = startSel;
                    }
                    if (field != null)
                    {
                        uint val = GetTriggerSelVal(port, blkId);
                        value = reg.SetField(value, field, val);
                    }
                }
            }
            
            // The 32-bit register value is written as four bytes, least significant first.
            section.SetWord(0, (byte)(value & 0xFF));
            section.SetWord(1, (byte)((value >> 8) & 0xFF));
            section.SetWord(2, (byte)((value >> 16) & 0xFF));
            section.SetWord(3, (byte)((value >> 24) & 0xFF));
            cfgBits.Append(section);
            return cfgBits;
        }

        internal static uint GetTriggerSelVal(CyPort port, int pos)
        {
            CyM0S8TCPWMHod hod = ((object)port.Comp.Carrier.Owner) as CyM0S8TCPWMHod;
            uint val;
            if (port.Signal.IsConstant)
            {
                val = port.Signal.IsOne ? (uint)1 : (uint)0;
            }
            else
            {
                // A routed (non-constant) trigger is encoded as the selected mux input plus 2,
                // since register values 0 and 1 select constant low and constant high. Example:
                // mux input 5 is written as 7.
                val = (uint)(2 + hod.TCPWMMux(pos, (string)port.Name).GetValue());
            }
            return val;
        }

        protected internal override void CleanupConnections()
        {
            // Rebuilt from scratch on every call, one mux per block input.
            m_muxes = new CyMuxBox[BlockCount * TCPWM_INPUTS];
            m_bus = new CyPkBus(this, new CyPkBusLocation(0, 0, Location), m_muxes.Length, 0, 0, CyPkBus.BusType.DEMUX, "TCPWM_MuxBus");
            byte muxIdx = 0;
            bool first = false;
            CyDictionary<string, CyJack> toRemove = new CyDictionary<string, CyJack>();
            for (int i = 0; i < BlockCount; i++)
            {
                CyPkFixedFunctionBlockBox blk = this[i];
                List<CyJack> otherJacks = new List<CyJack>();
                // Walks backwards because RemoveOwnedJack(j) shifts the jacks above j down.
                for (int j = blk.OwnedJackCount - 1; j >= 0; j--)
                {
                    CyJack jack = blk.GetOwnedJackAt(j);
                    if (jack.NameTag.StartsWith(MUX_INPUT_NAME))
                    {
                        // Only the first enabled block's tr_in jacks are kept, keyed by name, so
                        // their nets can be fanned out to every mux below; a duplicate name from
                        // the same block would make Add throw.
                        if (!first && !blk.IsDisabled)
                        {
                            toRemove.Add(jack.NameTag, jack);
                        }
                        else if (jack.Wire != null)
                        {
                            jack.Wire.RemoveJack(jack);
                        }
                    }
                    else
                    {
                        otherJacks.Add(jack);
                    }
                    blk.RemoveOwnedJack(j);
                }
                for (int j = 0; j < TCPWM_INPUTS; j++)
                {
                    // Create the muxes
                    string name = "hodmux_" + (string)blk.BaseName + "_" + INPUT_NAMES[j];
                    CyPkFFbHodMuxLocation loc = new CyPkFFbHodMuxLocation(this.Location.ChipId, Location.BlkType, muxIdx++);
                    CyMuxBox mux = new CyMuxBox(this, loc, name, TCPWM_MUX_INPUTS, 1);
                    mux.Initialize();
                    m_muxes[i*TCPWM_INPUTS + j] = mux;
                    CyWire wire = new CyWire(m_bus, 0, 0, 0);
                    // The mux output jack follows its 14 input jacks, so it sits at index
                    // TCPWM_MUX_INPUTS.
                    mux.GetOwnedJackAt(TCPWM_MUX_INPUTS).ConnectToWire(wire);
                    CyJack blkJack = new CyJack(blk, CyDirection.Input, j, INPUT_NAMES[j]);
                    blkJack.ConnectToWire(wire);
                }

                // Non-trigger jacks are recreated after the five mux-driven inputs, so the inputs
                // take owned indices 0 to 4 and the other jacks follow, moved onto the original
                // wires.
                foreach (CyJack jack in otherJacks)
                {
                    CyJack input = new CyJack(blk, jack.Direction, blk.OwnedJackCount, jack.NameTag);
                    if (jack.Wire != null)
                    {
                        jack.Wire.RemoveJack(jack);
                        input.ConnectToWire(jack.Wire);
                    }
                }
                // After the first enabled block has given up its tr_in jacks, later blocks just
                // detach theirs from the wires, so each net keeps exactly one representative jack
                // in toRemove.
                first = toRemove.Count > 0;
            }
            // Every mux input i is tied to the same net as the kept block jack tr_in[i], so any
            // block can select any of the 14 triggers.
            for (int i = 0; i < TCPWM_MUX_INPUTS; i++)
            {
                CyJack jack;
                if (toRemove.TryGetValue(string.Format("{0}[{1}]", MUX_INPUT_NAME, i), out jack))
                {
                    // We didn't remove them from the collection during the loop as we still needed them in the case of there being multiple HWs
                    foreach (CyMuxBox box in m_muxes)
                    {
                        box.GetOwnedJackAt(i).ConnectToWire(jack.Wire);
                    }
                    // Remove the extra HW jack that we dragged the net over to have to permute on; each block has its own jack and permute instead
                    jack.Wire.RemoveJack(jack);
                }
            }
        }

        #endregion Protected methods

        #region Arch specific fitlib functions

        private static string GetPermuteName(int flatIdx)
        {
            return string.Format("{0}[{1}]", PERMUTE_BASE_NAME, flatIdx);
        }

        private static int GetPermuteInst(string name)
        {
            // Strips "permute[" and the closing "]". Example: "permute[12]" yields 12.
            return int.Parse(name.Substring(PERMUTE_BASE_NAME.Length + 1, name.Length - PERMUTE_BASE_NAME.Length - 2));
        }

        /// <summary>
        /// Create a quickly identifiable name for the wire between the HOD mux output and the block input mux.
        /// They are unique PER BLOCK per SIGNAL, so there will be 8 blocks * 14 inputs/block = 112 signals total.
        /// </summary>
        /// <param name="blockIdx">Block index - 0 to 7</param>
        /// <param name="sigIdx">Signal</param>
        /// <returns></returns>
        public static string GetHodInputName(int blockIdx, int sigIdx)
        {
            return string.Format("{0}[{1},{2}]", MUX_INPUT_NAME, blockIdx, sigIdx);
        }

        /// <summary>
        /// These identify the inputs on the permute block: tr_in0, tr_in1, ...
        /// </summary>
        /// <param name="sigIdx"></param>
        /// <returns></returns>
        public static string GetPermuteInputName(int sigIdx)
        {
            return string.Format("{0}{1}", MUX_INPUT_NAME, sigIdx); 
        }

        private static string GetPermuteOutputName(int flatIdx, int sigNameIdx) 
        {
            return string.Format("{0}[{1}]", INPUT_NAMES[sigNameIdx], flatIdx);
        }

        private static string GetInstanceName(int flatIdx)
        {
            return string.Format("{0}[{1}]", CyPkFFBLocation.FFBType.TCPWM, flatIdx);
        }

        /// <summary>
        /// Create permute blocks:
        /// /permute[0] -> tr_in[0-13] -> /TCPWM[0-7] -> _start[0-7] | _reload[0-7] | _stop[0-7] | _count[0-7] |  _capture[0-7]
        /// </summary>
        /// <param name="arch"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public override IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
        {
            CySjInst hostFitlibBlock = GenerateForArch(arch, parent, false);
            CySjBlockType hostType = hostFitlibBlock.Block;
            int hwidx = 0;
            int[] blockCounts = GetBlockCounts(((DralaLix)DB.MappedDesign).Chip.DeviceNode);
            for (int hw = 0; hw < blockCounts.Length; hw++)
            {
                // New permute for each TCPWM HW.
                int blocks = blockCounts[hw];
                // Each hardware instance gets its own set of 14 trigger input ports that all of
                // its blocks share.
                CySjPort[] handles = new CySjPort[TCPWM_MUX_INPUTS];
                for (int j = 0; j < TCPWM_MUX_INPUTS; j++)
                {
                    handles[j] = hostType.CreatePortAndNet(GetHodInputName(hw, j), CyDirection.Input);
                }
                // Per block
                for (int i = 0; i < blocks; i++)
                {
                    // Looks up blocks by the index within the current instance, while hwidx
                    // numbers instances, permutes and nets across all instances.
                    CyPkFixedFunctionBlockBox blk = this[i];
                    CySjBlockType blockType = arch.GetBlockType(blk.Location.BlkType.ToString());
                    CySjInst inst = hostType.CreateInst(GetInstanceName(hwidx), blockType);
                    inst.CompRow = inst.CompCol = -1;
                    inst.CompIdx = hwidx;

                    // Each block gets one permute mapping the 14 shared triggers onto its five
                    // trigger inputs, so the router may choose which trigger feeds which input.
                    CySjPermute permute = hostType.CreatePermute(GetPermuteName(hwidx), TCPWM_INPUTS);
                    for (int j = 0; j < TCPWM_MUX_INPUTS; j++)
                    {
                        permute.AddInput(j.ToString(), handles[j].Net);
                    }

                    // Per signal, inclusive of start, reload, stop, count and capture (in that order).
                    for (int j = 0; j < INPUT_NAMES.Length; j++)
                    {
                        // Hook the permute up to the TCPWM block
                        CySjNet net = hostType.CreateNet(GetPermuteOutputName(hwidx, j));
                        permute.AddOutput(INPUT_NAMES[j], net);
                        inst.CreateTerm(blockType.Ports[INPUT_NAMES[j]], net);
                    }
                    
                    // And the block outputs and clocks to the host block wrapper.
                    foreach (CySjPort port in blockType.Ports.Values)
                    {
                        // Outputs and both the clock and its inverted form are exposed on the
                        // wrapper; trigger inputs reach the block only through the permute.
                        if (port.Direction == CyDirection.Output || port.Name == "clock" || port.Name == CyPkSjArchGeneratorBase.GetInvertedClockName("clock"))
                        {
                            string basename = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(inst, port);
                            CySjPort handle = hostType.CreatePortAndNet(basename, port.Direction);
                            inst.CreateTerm(port, handle.Net);
                        }
                    }
                    hwidx++;
                }   // end of per-block
            }   // end of per-IP-block
            return new [] { hostFitlibBlock.Name };
        }

        /// <summary>
        /// When the router fixes the output signal's path we need to be able to fix the permuter's position.
        /// </summary>
        /// <param name="sig"></param>
        /// <param name="sw"></param>
        /// <param name="from"></param>
        /// <param name="routeSuccess"></param>
        /// <returns></returns>
        public override bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
        {
            // The first switch reaching a permute records which block (permute id) and which mux
            // input (To) the signal enters; this state is read by the following output-side
            // switch.
            if (!from && sw.ToPath.Length == 2 && sw.ToPath[1].StartsWith(PERMUTE_BASE_NAME))
            {
                // Store the permute ID and output # for now
                m_lastSeenPermuteId = GetPermuteInst(sw.ToPath[1]);
                m_lastSeenPermuteIdx = int.Parse(sw.To);
                return true;
            }

            // Monitor the route: when we see a permute, we store it, when we see an output permute, we assume that the signal belongs to the last permute seen,
            // and lock the mux to that permute index.
            if (from && sw.FromPath.Length == 2 && sw.FromPath[1].StartsWith(PERMUTE_BASE_NAME))
            {
                // Snap it down - this is final.
                CyMuxBox mux = TCPWMMux(m_lastSeenPermuteId, sw.From);
                // Locks the mux to the routed input so GetTriggerSelVal later reads that input as
                // its value.
                mux.Mark(m_lastSeenPermuteIdx);
                return true;
            }
            return false;
        }
        #endregion Arch specific fitlib functions
    }
}
