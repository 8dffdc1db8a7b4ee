/*
 * Builds the M0S8 routing architecture model by overriding steps of the base generator. The model
 * is made of block types, instances, nets, terminals and permutes. DMA request cells are created
 * per channel and their terminals are later referenced by channel index when the trigger-group
 * permutes are wired. IO port and pin blocks gain shared clock, enable and reset nets plus HSIOM
 * permutes, and a SmartIO layer is inserted between pin and HSIOM when the chip supports that
 * component. MakeChip then adds clock-path permutes, pass-block trigger permutes and
 * HSIOM-to-trigger terminals. State shared across these steps includes the inherited m_ioports,
 * m_ffbInsts, m_trGrps and m_clkBus, plus the per-net HSIOM permute cache in m_ffbInputPermutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Router;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;

namespace NorleNo.Device.FitterPSoC.M0S8.Router
{
    /// <summary>
    /// M0S8 specialization of CyPkSjArchGenerator; every override here first lets the base build
    /// its part where it calls base, then adds or rewires M0S8-specific nets and permutes on the
    /// result.
    /// </summary>
    class CyM0S8SjArchGenerator : CyPkSjArchGenerator
    {
        #region constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="db">DB to use</param>
        internal CyM0S8SjArchGenerator(CyPkDB db)
            : base(db)
        {
            
        }

        #endregion

        
        #region constants

        /// <summary>
        /// Clock-enable and reset port names are used on three block types: the ioport block, the
        /// iocell pin block and the logicalport block. The same string on each lets MakeIoPortBlock
        /// and MakePortAdapter look the ports up by name, alongside PORT_IN_CLOCK and
        /// PORT_OUT_CLOCK.
        /// </summary>
        private const string PORT_IN_CLOCK_EN = "in_clock_en";
        private const string PORT_IN_RESET = "in_reset";
        private const string PORT_OUT_CLOCK_EN = "out_clock_en";
        private const string PORT_OUT_RESET = "out_reset";

        /// <summary>
        /// Net base names get the pin index appended, for example "iocell_input3" and "iocell_fb3".
        /// They are created by GetSmartIoPinInputNet/GetSmartIoPinOutputNet and looked up by the
        /// same names in MakeSmartIoBlock, so both sides must agree.
        /// </summary>
        private const string PIN_IN_NET_BASENAME = "iocell_input";
        private const string PIN_OUT_NET_BASENAME = "iocell_fb";

        /// <summary>
        /// The eight HSIOM selections that get a dedicated fixed port per pin. Each entry yields
        /// ports named fixed_out_p&lt;pin&gt;_&lt;sel&gt; and fixed_in_p&lt;pin&gt;_&lt;sel&gt;,
        /// for example fixed_out_p3_ACT_1. Code elsewhere rebuilds these names from HSIOM setting
        /// values, so a selection missing here has no port to look up.
        /// </summary>
        private readonly CyM0S8HsiomSel[] FIXED_CONNECTIONS = new[]
        {
            CyM0S8HsiomSel.ACT_0, CyM0S8HsiomSel.ACT_1, CyM0S8HsiomSel.ACT_2, CyM0S8HsiomSel.ACT_3,
            CyM0S8HsiomSel.DPSLP_0, CyM0S8HsiomSel.DPSLP_1, CyM0S8HsiomSel.DPSLP_2, CyM0S8HsiomSel.DPSLP_3
        };

        #endregion

        #region members

        /// <summary>
        /// Cache keyed by "&lt;FFB input net&gt;__hsiom_permute". Several pads that can reach the
        /// same FFB input add their inputs to one shared permute instead of each creating its own.
        /// </summary>
        private Dictionary<string, CySjPermute> m_ffbInputPermutes = new Dictionary<string, CySjPermute>();

        /// <summary>
        /// The name "hfclk" matches the input name MakePortAdapter gives the main clock bus on each
        /// port's clock permute.
        /// </summary>
        protected override string UdbInputClkName 
        {
          get
              { return "hfclk"; }
        }

        #endregion

        #region methodsSjA

        /// <summary>
        /// Create the DMA_CHANNELS associated with the design
        /// </summary>
        /// <param name="parent">The block to instantiate the DMA_CHANNELs into</param>
        /// <param name="clkBus">The main clocking bus</param>
        protected override CySjInst[] MakeDMAChannels(CySjBlockType parent, CySjNet clkBus)
        {
            // The returned array always has NumDmaChannels entries, indexed by channel number;
            // with zero channels it is empty and no drqcell block type is created at all.
            var chip = DB.MappedDesign.Chip;
            var chipParams = chip.Params;
            var numChans = chipParams.NumDmaChannels;
            var drqInsts = new CySjInst[numChans];
            if (numChans > 0)
            {
                // The drqcell block type is created once and shared by every channel instance; its
                // port names come from the drq component definition, so later lookups by those
                // names match.
                var drqCellBlk = Arch.CreateBlockType("drqcell");
                var drqCompDef = DB.MappedDesign.CompDefDrqCell;
                var drqPort = drqCellBlk.CreatePort(drqCompDef.Drq.Name, CyDirection.Input);
                var termoutPort = drqCellBlk.CreatePort(drqCompDef.Termout.Name, CyDirection.Output);

                for (int i = 0; i < numChans; i++)
                {
                    // Instances are named "drqcell_<i>" and carry CompIdx i with row and column
                    // -1, so only the index identifies the channel.
                    var inst = drqInsts[i] = parent.CreateInst(drqCellBlk.Name + "_" + i, drqCellBlk);
                    inst.CompRow = -1;
                    inst.CompCol = -1;
                    inst.CompIdx = i;

                    // A terminal is only created when the port is still unconnected, so an
                    // existing connection on the instance is kept.
                    if (!inst.Terminals.ContainsKey(drqPort.Name))
                    {
                        var net = parent.CreateNet(inst.Name + "__" + drqPort.Name);
                        inst.CreateTerm(drqPort, net);
                    }

                    if (!inst.Terminals.ContainsKey(termoutPort.Name))
                    {
                        // The termout terminal joins the DSI net of CPUSS "dmac_tr_out" wire i
                        // when that location and its DSI terminal exist. Otherwise a private net
                        // such as "drqcell_0__<termout>" is made, so every instance ends with a
                        // termout net that ConnectTriggerInputs can read through GetTerm(...).Net.
                        var loc = chipParams.LocationOnDSI(CyPkFFBLocation.FFBType.CPUSS.ToString(), 0, "dmac_tr_out", i);
                        CySjNet net = null;

                        if (loc != null)
                        {
                            var termout = GetDsiTerm(parent, chipParams, loc);
                            if (termout != null)
                                net = termout.Net;
                        }

                        if (net == null)
                            net = parent.CreateNet(inst.Name + "__" + termoutPort.Name);

                        inst.CreateTerm(termoutPort, net);
                    }
                }
            }

            // Callers use this array as the drqInsts argument of MakeTriggerGroups, where trigger
            // inputs and outputs index it by wire number.
            return drqInsts;
        }

        /// <summary>
        /// Create the TR_GRPw_PERMUTE NorleNo.Device.FitLib.Tools.Router.CySjPermutes for all trigger groups on the design
        /// </summary>
        /// <param name="parent">The block to create the permutes in</param>
        protected override void MakeTriggerGroups(CySjBlockType parent, CySjInst[] drqInsts)
        {
            // One permute is made per trigger-map group and stored in m_trGrps at the group's
            // index; the connect helpers write into that slot, so the array must exist before they
            // run.
            var trigMap = DB.MappedDesign.Chip.Params.TriggerMap;

            m_trGrps = new CySjPermute[trigMap.Count];

            for (int trGrpIdx = 0; trGrpIdx < trigMap.Count; trGrpIdx++)
            {
                // Each permute is named like "tr_group2_permute" and is sized by the group's
                // output count. Inputs are wired before outputs, and both read drq terminals that
                // MakeDMAChannels created.
                m_trGrps[trGrpIdx] = parent.CreatePermute(string.Format("tr_group{0}_permute", trGrpIdx), trigMap[trGrpIdx].Outputs.Length);
                ConnectTriggerInputs(parent, drqInsts, trGrpIdx);
                ConnectTriggerOutputs(parent, drqInsts, trGrpIdx);
            }
        }

        /// <summary>
        /// Each group input is resolved to a net by trying these cases in order. A CPUSS
        /// "dmac_tr_out" maps to a DMA channel's termout net. A "PERI" input maps to a direct net
        /// of the UDB array. An FFB type name that parses and has an FFB terminal uses that
        /// terminal. Anything else falls back to a DSI location.
        /// </summary>
        private void ConnectTriggerInputs(CySjBlockType parent, CySjInst[] drqInsts, int trGrpIdx)
        {
            var indexCPUSS = CyPkFFBLocation.FFBType.CPUSS.ToString();
            var chipParams = DB.MappedDesign.Chip.Params;
            var trGrp = chipParams.TriggerMap[trGrpIdx];
            var drqTermoutPortName = DB.MappedDesign.CompDefDrqCell.Termout.Name;

            for (int i = 0; i < trGrp.Inputs.Length; i++)
            {
                // Only Item1 of each input tuple is used; the second tuple element plays no part
                // in wiring.
                var input = trGrp.Inputs[i].Item1;

                CySjNet net = null;
                CySjTerm ffbTerm = null;

                // input.Wire is used as the DMA channel index into drqInsts, so it must be below
                // the channel count or the indexing throws.
                if (input.FFB == indexCPUSS && input.Signal == "dmac_tr_out")
                    net = drqInsts[input.Wire].GetTerm(drqTermoutPortName).Net;

                else if ("PERI" == input.FFB)
                    net = CyMxS40SjArchGenerator.GetDirectNet(Arch, input, BLOCK_UDBARRAY);

                else if (Enum.TryParse(input.FFB, out CyPkFFBLocation.FFBType type) &&
                        (ffbTerm = GetFFBTerm(parent, type, input.Inst, input.Signal, input.Wire)) != null)
                    net = ffbTerm.Net;

                else
                {
                    // DSI fallback: the net comes from the DSI terminal at the input's location,
                    // if both exist.
                    var dsiLoc = chipParams.LocationOnDSI(input.FFB, input.Inst, input.Signal, input.Wire);
                    if (dsiLoc != null)
                    {
                        var dsiTerm = GetDsiTerm(parent, chipParams, dsiLoc);
                        if (dsiTerm != null)
                            net = dsiTerm.Net;
                    }
                    else
                        CyM0S8TriggerHod.IsZeroInput(input);
                }

                // Unresolved inputs are skipped, but the loop index still advances. Permute input
                // names keep their trigger-map position with gaps, for example in_0 and in_2 when
                // input 1 has no net.
                if (net != null)
                    m_trGrps[trGrpIdx].AddInput("in_" + i, net);
            }
        }

        /// <summary>
        /// Each group output is resolved to a net. A CPUSS "dmac_tr_in" maps to a DMA channel's drq
        /// net. A TCPWM "tr_in" gets a new net fanned out to TCPWM permutes. A parseable FFB type
        /// uses its terminal net. Anything else uses a DSI location. Outputs with no net are
        /// skipped, keeping the "out_&lt;i&gt;" position numbering.
        /// </summary>
        private void ConnectTriggerOutputs(CySjBlockType parent, CySjInst[] drqInsts, int trGrpIdx)
        {
            var indexCPUSS = CyPkFFBLocation.FFBType.CPUSS.ToString();
            var indexTCPWM = CyPkFFBLocation.FFBType.TCPWM.ToString();
            var chipParams = DB.MappedDesign.Chip.Params;
            var trGrp = chipParams.TriggerMap[trGrpIdx];
            var drqTerminPortName = DB.MappedDesign.CompDefDrqCell.Drq.Name;

            for (int i = 0; i < trGrp.Outputs.Length; i++)
            {
                // Only the first candidate ([0]) of each output's list decides the wiring.
                var output = trGrp.Outputs[i][0].Item1;

                //NOTE: Trigger outputs will match to any tcpwm, not just the one instance connected to the dut.
                CySjNet net = null;
                // The output wire indexes the DMA channel whose drq input receives the trigger.
                if (output.FFB == indexCPUSS && output.Signal == "dmac_tr_in")
                    net = drqInsts[output.Wire].GetTerm(drqTerminPortName).Net;

                else if (output.FFB == indexTCPWM && output.Signal == "tr_in")
                {
                    // For TCPWM wire 3 this creates net "m0s8tcpwmcell_0__tr_in3". The net is then
                    // added as input "tr_in<3>" to the "<inst>_permute" of every instance listed
                    // under an m_ffbInsts key starting with "TCPWM". Those permutes are made in
                    // CustomFFBFixup only when DoesTcpwmHaveInputs holds, so this lookup expects
                    // them to exist.
                    net = parent.CreateNet(string.Format("m0s8tcpwmcell_0__{0}{1}", output.Signal, output.Wire));
                    foreach (var kvp in m_ffbInsts)
                    {
                        var kvpName = kvp.Key;
                        var kvpNames = kvp.Value;
                        if (kvpName.StartsWith(indexTCPWM))
                            foreach (var name in kvpNames)
                            {
                                var permute = parent.Permutes[name.Name + "_permute"];
                                permute.AddInput(string.Format("{0}<{1}>", output.Signal, output.Wire), net);
                            }
                    }
                }

                else if (Enum.TryParse(output.FFB, out CyPkFFBLocation.FFBType type) &&
                    (net = GetFFBTerm(parent, type, output.Inst, output.Signal, output.Wire)?.Net) != null) ;

                else
                {
                    // DSI fallback, the same as for inputs: the net is taken from the DSI terminal
                    // when the location and its terminal both exist.
                    var dsiLoc = chipParams.LocationOnDSI(output.FFB, output.Inst, output.Signal, output.Wire);
                    if (dsiLoc != null)
                    {
                        var dsiTerm = GetDsiTerm(parent, chipParams, dsiLoc);
                        if (dsiTerm != null)
                            net = dsiTerm.Net;
                    }
                }

                // Output names are "out_<i>" by trigger-map position; a permute created with
                // Outputs.Length entries receives at most that many outputs.
                if (net != null)
                    m_trGrps[trGrpIdx].AddOutput("out_" + i, net);
            }
        }

        /// <summary>
        /// For each bonded pad, every PERI "tr_io_input" FFB reachable from the pad is handled. The
        /// pad's ioport instance gets a terminal on fixed_out_p&lt;pin&gt;_&lt;hsiom&gt;, attached
        /// to that trigger input's direct UDB-array net. This is the same net ConnectTriggerInputs
        /// resolves for "PERI" inputs, so the pin becomes a possible trigger source. A terminal
        /// that already exists is left unchanged.
        /// </summary>
        private void ConnectHsiomToTriggers()
        {
            var pkg = DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins).PinPackage;
            var chipParams = m_db.MappedDesign.Chip.Params;
            foreach (var pad in pkg.BondedPads)
            {
                foreach (var ffb in pad.GetAllFFBsFromPad("PERI", "tr_io_input", true, -1, -1))
                {
                    var hsiom = CyM0S8Chip.TryGetHsiomSettingForConnection(chipParams, pad, ffb);
                    // m_ioports is indexed by the pad's port number, so every bonded pad's port
                    // must have an ioport instance.
                    var portInst = m_ioports[pad.Port];
                    var fromHsiomPortName = string.Format("fixed_out_p{0}_{1}", pad.PortPin, hsiom.Value);

                    var fromHsiom = portInst.Block.Ports[fromHsiomPortName];
                    var fromTerm = portInst.GetTerm(fromHsiomPortName);
                    var dsiNet = CyMxS40SjArchGenerator.GetDirectNet(Arch, ffb, BLOCK_UDBARRAY);
                    if (fromTerm == null)
                        portInst.CreateTerm(fromHsiom, dsiNet);
                    else
                        dsiNet = fromTerm.Net;
                }
            }
        }

        /// <summary>
        /// Checks three sources in order and stops once one is found. First, whether the TCPWM's
        /// inputs have DSI access. Second, whether any trigger group output targets this FFB type's
        /// "tr_in". Third, whether a bonded port pin reaches "tr_in" through a valid HSIOM setting.
        /// CustomFFBFixup only builds the TCPWM input permute when this returns true.
        /// </summary>
        private bool DoesTcpwmHaveInputs(CyPkChipParams chipParams, CyPinPackage pkg, CyPkFFBLocation loc)
        {
            bool hasInputs = CyM0S8Chip.TCPWMInputsHaveDSI(loc.BlkId, chipParams);


            //Next, we must see if it has any trigger inputs.
            if (!hasInputs)
            {
                foreach (var trgroup in DB.MappedDesign.Chip.Params.TriggerMap)
                {
                    foreach (var trigCompIn in trgroup.Outputs)
                    {
                        foreach (var t in trigCompIn)
                        {
                            CyFixedFunction ffb = t.Item1;
                            // The match is on block type and signal only, so any trigger output
                            // aimed at a TCPWM "tr_in" counts for every TCPWM location.
                            if (ffb.FFB == loc.BlkType.ToString() && ffb.Signal == "tr_in")
                            {
                                hasInputs = true;
                                break;
                            }
                        }
                    }
                }
            }

            //Last, see if any external pins connect to it
            if (!hasInputs)
            {
                foreach (var pad in pkg.BondedPads)
                {
                    if (pad == null || !pad.IsPortPin)
                        continue;

                    // The HSIOM lookup uses instance BlkId / 8; for example BlkId 11 gives
                    // instance 1 and BlkId 7 gives 0.
                    var inst = loc.BlkId / 8;
                    var hsiom = CyM0S8Chip.TryGetHsiomSettingForConnection(chipParams, pad, new CyFixedFunction(loc.BlkType.ToString(), inst, "tr_in"));

                    // Both checks must pass: the HSIOM setting must resolve and the pad must have
                    // an FFB route to "tr_in".
                    if (hsiom.IsOk && pad.GetFFBFromPad(loc.BlkType.ToString(), "tr_in", true, -1) != null)
                    {
                        hasInputs = true;
                        break;
                    }
                }
            }


            return hasInputs;
        }

        /// <summary>
        /// TCPWM locations with inputs get a permute "&lt;inst&gt;_permute" that drives each listed
        /// input port, fed by DSI "tr_in" wires and pad "tr_in" routes. Then every IO-pin pad is
        /// checked against a set of FFB ports, five fixed ones for TCPWM or all block ports
        /// otherwise. Each pair with a valid HSIOM setting and an FFB route is tied to the matching
        /// fixed port on the pad's ioport instance.
        /// </summary>
        protected override void CustomFFBFixup(CySjBlockType parent, CySjBlockType ffbBlk, CyPkChipParams chipParams, CyPkFFBLocation loc, string instName, CySjInst ffbInst, List<string> inputs, CySjNet clkBus)
        {
            // Despite the m_ prefix this is a local; it stays null for non-TCPWM blocks and TCPWMs
            // without inputs, which skips the per-pad "tr_in" step below.
            CySjPermute m_clkPermuteInst = null;
            IEnumerable<string> ffbPorts;
            var pkg = DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins).PinPackage;

            if (loc.BlkType == CyPkFFBLocation.FFBType.TCPWM)
            {
                if (DoesTcpwmHaveInputs(chipParams, pkg, loc))
                {
                    var permuteName = instName + "_permute";
                    // The permute is created with size 5. Its outputs are the FFB input ports; its
                    // inputs are collected from DSI wires here and from pads in the loop below.
                    m_clkPermuteInst = parent.CreatePermute(permuteName, 5);

                    //create the main set of muxes
                    foreach (string port in inputs)
                    {
                        // Each input port gets a fresh net "<inst>_permute__<port>" that is both
                        // the FFB terminal and a permute output. Every name in inputs must exist
                        // on ffbBlk.
                        var p = ffbBlk.Ports[port];
                        var net = parent.CreateNet(permuteName + "__" + p.Name);
                        ffbInst.CreateTerm(p, net);
                        m_clkPermuteInst.AddOutput(p.Name, net);
                    }

                    //Connect the dsi's of the "dsi" inputs of tcpwm.
                    for (int i = 0; i < 14; i++)
                    {
                        // Names run "tr_in<0>" to "tr_in<13>"; wires with no DSI location or no
                        // DSI terminal are simply not added.
                        var tr = string.Format("{0}<{1}>", "tr_in", i);
                        var val = chipParams.LocationOnDSI(loc.BlkType.ToString(), loc.BlkId, tr);
                        if (val != null)
                        {
                            var net2 = GetDsiTerm(parent, chipParams, val);
                            if (net2 != null)
                                m_clkPermuteInst.AddInput(tr, net2.Net);
                        }
                    }
                }

                // pick ports which should be connected to io PHub
                ffbPorts = new[] { "tr_underflow", "tr_overflow", "tr_compare_match", "line", "line_compl" };
            }
            else
                ffbPorts = ffbBlk.Ports.Keys;

            // This pad loop runs for all FFB types; the TCPWM permute step at its end only runs
            // when that permute was made.
            foreach (CyPad pad in pkg.BondedPads)
            {
                if (!pad.IsIoPinPad)
                    continue;

                foreach (string port in ffbPorts)
                {
                    // The HSIOM setting is looked up for this exact block instance (BlkId) and
                    // port name.
                    var hsiom = CyM0S8Chip.TryGetHsiomSettingForConnection(chipParams, pad, new CyFixedFunction(loc.BlkType.ToString(), loc.BlkId, port));
                    bool hasFfbConnection = pad.GetFFBFromPad(loc.BlkType.ToString(), port, true, loc.BlkId) != null;

                    if (hsiom.IsOk && hasFfbConnection)
                    {
                        // An FFB terminal is created on demand with net "<inst>__<port>", so an
                        // unconnected port can still reach the pin.
                        CySjPort port1 = ffbInst.Block.Ports[port];
                        CySjTerm term = ffbInst.GetTerm(port);
                        if (term == null)
                        {
                            var net = parent.CreateNet(ffbInst.Name + "__" + port);
                            term = ffbInst.CreateTerm(port1, net);
                        }

                        var ioportInst = m_ioports[pad.Port];

                        // Direction is mirrored on the ioport side: an FFB output drives the
                        // port's "fixed_in" port and an FFB input reads a "fixed_out" port. For
                        // example, an output on pin 2 with setting S uses fixed_in_p2_S.
                        var dir = port1.Direction == CyDirection.Output ? "in" : "out";
                        var fixed_port = string.Format("fixed_{0}_p{1}_{2}", dir, pad.PortPin, hsiom.Value);

                        var port3 = ioportInst.Block.Ports[fixed_port];
                        var term2 = ioportInst.GetTerm(fixed_port);
                        switch (port1.Direction)
                        {
                            // The ioport's fixed_in terminal is pointed at the FFB output net,
                            // replacing any net it already had.
                            case CyDirection.Output:
                                SetOrCreateTerm(ioportInst, term.Net, port3);
                                break;
                            case CyDirection.Input:
                            case CyDirection.Bidirectional:
                                // Inputs go through a per-net HSIOM permute, so several pads able
                                // to feed the same FFB input all become candidate inputs of one
                                // permute.
                                var permuteInst = FindOrCreatePermute(term, parent);
                                CySjNet net = null;
                                if (term2 == null)
                                {
                                    net = parent.CreateNet(ioportInst.Name + "__" + fixed_port);
                                    ioportInst.CreateTerm(port3, net);
                                }
                                else
                                    net = term2.Net;

                                // The ioport net joins the permute under its own net name; names
                                // stay distinct because each includes the ioport instance, pin and
                                // setting.
                                permuteInst.AddInput(net.Name, net);
                                break;
                        }
                    }
                }

                if (m_clkPermuteInst != null)
                {
                    //There may be only 1 (or 0) in-mux groups for all 14 inputs
                    var hsiomGrp = CyM0S8Chip.TryGetHsiomSettingForConnection(chipParams, pad, new CyFixedFunction(loc.BlkType.ToString(), 0, "tr_in"));
                    // Instance 0 and block type TCPWM are used regardless of loc, so the group
                    // routing is shared by all TCPWM instances.
                    var anyFFBGrp = pad.GetFFBFromPad(CyPkFFBLocation.FFBType.TCPWM.ToString(), "tr_in", true, 0);
                    if (hsiomGrp.IsOk && anyFFBGrp != null)
                    {
                        // The pad's wire lands on the same "tr_in<w>" input names used for DSI
                        // wires above. For example, wire 5 gives input "tr_in<5>" and, if new, net
                        // "<inst>__tr_in5".
                        var portName = string.Format("{0}<{1}>", "tr_in", anyFFBGrp.Wire);
                        var netName = string.Format("{0}__{1}{2}", ffbInst.Name, "tr_in", anyFFBGrp.Wire);
                        var term = GetOrCreatePinTerm(parent, pad, hsiomGrp.Value.ToString(), netName);
                        m_clkPermuteInst.AddInput(portName, term.Net);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pad's ioport terminal on fixed_out_p&lt;pin&gt;_&lt;hsiom&gt;. If the
        /// terminal is missing it is created unattached. It receives a new net named netName only
        /// when it has no net yet, so later callers reuse the first caller's net.
        /// </summary>
        private CySjTerm GetOrCreatePinTerm(CySjBlockType parent, CyPad pad, string hsiom, string netName)
        {
            var srcName = string.Format("fixed_out_p{0}_{1}", pad.PortPin, hsiom);
            var srcPort = m_ioports[pad.Port].Block.Ports[srcName];
            var srcTerm = m_ioports[pad.Port].GetTerm(srcName);
            if (srcTerm == null)
                srcTerm = m_ioports[pad.Port].CreateTerm(srcPort, null);
            if (srcTerm.Net == null)
                srcTerm.Net = parent.CreateNet(netName);
            return srcTerm;
        }

        /// <summary>
        /// One size-1 permute per FFB input net, named "&lt;net&gt;__hsiom_permute", whose single
        /// output is that net. It is kept in m_ffbInputPermutes by that name so later pads add
        /// inputs to the same permute.
        /// </summary>
        private CySjPermute FindOrCreatePermute(CySjTerm ffbTerm, CySjBlockType parent)
        {
            var permuteName = ffbTerm.Net.Name + "__hsiom_permute";
            return m_ffbInputPermutes.GetOrCreateEntry(permuteName, () =>
            {
                var permute = parent.CreatePermute(permuteName, 1);
                permute.AddOutput(ffbTerm.Net.Name, ffbTerm.Net);
                return permute;
            });
        }

        /// <summary>
        /// If the port already has a terminal it is moved onto net, otherwise a terminal is
        /// created; either way the port ends up on net.
        /// </summary>
        private void SetOrCreateTerm(CySjInst inst, CySjNet net, CySjPort port)
        {
            var term = inst.GetTerm(port.Name);
            if (term != null)
            {
                term.Net = net;
                return;
            }
            inst.CreateTerm(port, net);
        }

        /// <summary>
        /// Create the ioport block representing each of the io's on the chip
        /// </summary>
        /// <param name="chip">The CyPkChip we're mapping currently</param>
        /// <returns>The newly created ioport</returns>
        protected override CySjBlockType MakeIoPortBlock(CyPkChip chip)
        {
            // The base ioport block is extended with four port-and-net pairs for clock enable and
            // reset. Every pin instance's six clock, enable and reset ports are tied to the
            // block-wide nets, so all pins of one port share them.
            var chipParams = chip.Params;
            var ioPortBlk = base.MakeIoPortBlock(chip);

            // Create termination ports on the ioports block
            ioPortBlk.CreatePortAndNet(PORT_IN_CLOCK_EN, CyDirection.Input);
            ioPortBlk.CreatePortAndNet(PORT_IN_RESET, CyDirection.Input);
            ioPortBlk.CreatePortAndNet(PORT_OUT_CLOCK_EN, CyDirection.Input);
            ioPortBlk.CreatePortAndNet(PORT_OUT_RESET, CyDirection.Input);

            // The iocell block type is expected to carry all six clock, enable and reset ports
            // that MakeIoPinBlock adds.
            var ioCellBlk = Arch.GetBlockType("iocell");

            for (int i = 0; i < chipParams.NumIoBoxesPerPort; i++)
            {
                // Pin instances "pin0" to "pin<N-1>" must already exist in the block made by the
                // base call.
                var inst = ioPortBlk.Insts["pin" + i];

                // The PORT_IN_CLOCK and PORT_OUT_CLOCK nets are not created here, so they must
                // already exist on ioPortBlk.
                inst.CreateTerm(ioCellBlk.Ports[PORT_IN_CLOCK], ioPortBlk.Nets[PORT_IN_CLOCK]);
                inst.CreateTerm(ioCellBlk.Ports[PORT_IN_CLOCK_EN], ioPortBlk.Nets[PORT_IN_CLOCK_EN]);
                inst.CreateTerm(ioCellBlk.Ports[PORT_IN_RESET], ioPortBlk.Nets[PORT_IN_RESET]);
                inst.CreateTerm(ioCellBlk.Ports[PORT_OUT_CLOCK], ioPortBlk.Nets[PORT_OUT_CLOCK]);
                inst.CreateTerm(ioCellBlk.Ports[PORT_OUT_CLOCK_EN], ioPortBlk.Nets[PORT_OUT_CLOCK_EN]);
                inst.CreateTerm(ioCellBlk.Ports[PORT_OUT_RESET], ioPortBlk.Nets[PORT_OUT_RESET]);
            }

            // SmartIO wiring looks up the iocell and hsiom nets by name, so those nets must
            // already exist in ioPortBlk when this runs.
            MakeSmartIoBlock(ioPortBlk);
            MakeIoPaOutput(ioPortBlk, ioCellBlk);
            return ioPortBlk;
        }

        /// <summary>
        /// Creates ioPin block that will  be replacing the iocell block type.
        /// </summary>
        protected override CySjBlockType MakeIoPinBlock(out CySjPort input, out CySjPort output, out CySjPort oe)
        {
            // All six added ports are inputs of the pin block, including the "out_" ones, because
            // they carry clocking and reset into the pin.
            var ioPinBlock = base.MakeIoPinBlock(out input, out output, out oe);

            ioPinBlock.CreatePort(PORT_IN_CLOCK, CyDirection.Input);
            ioPinBlock.CreatePort(PORT_IN_CLOCK_EN, CyDirection.Input);
            ioPinBlock.CreatePort(PORT_IN_RESET, CyDirection.Input);
            ioPinBlock.CreatePort(PORT_OUT_CLOCK, CyDirection.Input);
            ioPinBlock.CreatePort(PORT_OUT_CLOCK_EN, CyDirection.Input);
            ioPinBlock.CreatePort(PORT_OUT_RESET, CyDirection.Input);

            return ioPinBlock;
        }

        /// <summary>
        /// Does nothing unless the chip supports the SmartIO component, the same test
        /// GetPinInputNet/GetPinOutputNet use. When that test passes, those methods have created
        /// the iocell_* nets this method looks up.
        /// </summary>
        private void MakeSmartIoBlock(CySjBlockType ioPortBlk)
        {
            var chip = DB.MappedDesign.Chip;
            var smartIoDef = DB.MappedDesign.CompDefP4SmartIoCell;
            if (!chip.IsValidFFBCompForArch(smartIoDef))
                return;

            var smartIoBlk = MakeFixedBlockType(smartIoDef);
            // A single "smartio" instance per ioport serves all pins; its data<i>/gpio<i> ports
            // are wired per pin below.
            var smartIoInst = ioPortBlk.CreateInst("smartio", smartIoBlk);
            smartIoInst.CompRow = -1;
            smartIoInst.CompCol = -1;

            int numIoBoxesPerPort = chip.Params.NumIoBoxesPerPort;
            for (int i = 0; i < numIoBoxesPerPort; i++)
            {
                // For pin i the nets are smartio_in<i> (data output), smartio_out<i> (gpio
                // output), iocell_input<i>, iocell_fb<i>, hsiom<i>_in and hsiom<i>_out.
                var dataOutputNet = ioPortBlk.CreateNet("smartio_in" + i);
                var gpioOutputNet = ioPortBlk.CreateNet("smartio_out" + i);
                var dataInputNet = ioPortBlk.Nets[PIN_IN_NET_BASENAME + i]; // pin input to gpio cell
                var gpioInputNet = ioPortBlk.Nets[PIN_OUT_NET_BASENAME + i]; // gpio output to smartio/pinblock
                var smartioMuxInputNet = ioPortBlk.Nets[HsiomInputNetName(i)]; // feed smartio_mux
                var smartioMuxOutputNet = ioPortBlk.Nets[HsiomOutputNetName(i)]; // get output from smartio_mux

                // smartio block conenctions
                smartIoInst.CreateTerm(smartIoBlk.Ports[string.Format("data{0}_o", i)], dataOutputNet);
                // SmartIO data input takes the HSIOM output net, and its gpio input takes the
                // iocell feedback net.
                smartIoInst.CreateTerm(smartIoBlk.Ports[string.Format("data{0}_i", i)], smartioMuxOutputNet);
                smartIoInst.CreateTerm(smartIoBlk.Ports[string.Format("gpio{0}_o", i)], gpioOutputNet);
                smartIoInst.CreateTerm(smartIoBlk.Ports[string.Format("gpio{0}_i", i)], gpioInputNet);

                // connect direct_out/smartio_out -> smartio_mux -> pin_block.smartio_mux_in
                CySjPermute smartioMuxIn = ioPortBlk.CreatePermute("smartio_mux_in" + i, 1);
                // iocell_input<i> is fed either from SmartIO gpio output or directly from the
                // HSIOM output, letting the router bypass SmartIO.
                smartioMuxIn.AddInput("smartio_out", gpioOutputNet);
                smartioMuxIn.AddInput("direct_out", smartioMuxOutputNet);
                smartioMuxIn.AddOutput("smartio_mux_in", dataInputNet);

                // connect direct_in/smartio_in -> smartio_mux -> pin_mux_out
                CySjPermute smartioMuxOut = ioPortBlk.CreatePermute("smartio_mux_out" + i, 1);
                // hsiom<i>_in is fed either from SmartIO data output or directly from iocell
                // feedback.
                smartioMuxOut.AddInput("smartio_in", dataOutputNet);
                smartioMuxOut.AddInput("direct_in", gpioInputNet);
                smartioMuxOut.AddOutput("smartio_mux_out", smartioMuxInputNet);
            }
        }
            
        /// <summary>
        /// Pin 3 gives "hsiom3_in" and "hsiom3_out"; these helpers are used both where the nets are
        /// created and where MakeSmartIoBlock looks them up.
        /// </summary>
        private string HsiomInputNetName(int pinId) => "hsiom" + pinId + "_in";
        private string HsiomOutputNetName(int pinId) => "hsiom" + pinId + "_out";

        /// <summary>
        /// Create the dsi_in for this pin for the ioPortBlock to connect to the Pin Block
        /// </summary>
        /// <param name="ioPortBlk">ioport block belonging to parent</param>
        /// <param name="net">Net to connect to</param>
        /// <param name="pinId">Pin index [0,8]</param>
        private CySjNet GetHsiomPinOutputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId)
        {
            // Permute "hsiom_in<p>" takes the new net hsiom<p>_in as its only input. It spreads
            // that net to the eight fixed_out ports and to the given DSI net.
            CySjPermute dsiInPermute = ioPortBlk.CreatePermute("hsiom_in" + pinId, 1);
            foreach (var item in FIXED_CONNECTIONS)
            {
                // Each selection adds a block port with its own net, for example
                // fixed_out_p2_ACT_0. These are the ports CustomFFBFixup, GetOrCreatePinTerm and
                // ConnectHsiomToTriggers find by name.
                CySjPort port = ioPortBlk.CreatePortAndNet(string.Format("fixed_out_p{0}_{1}", pinId, item), CyDirection.Input);
                dsiInPermute.AddOutput("fixed_"+item, port.Net);
            }

            dsiInPermute.AddOutput("dsi", net);
            // The returned net is the permute's only input; callers attach the pin-side signal to
            // it.
            CySjNet dsiIn = ioPortBlk.CreateNet(HsiomInputNetName(pinId));
            dsiInPermute.AddInput(dsiIn.Name, dsiIn);
            return dsiIn;
        }

        /// <summary>
        /// Mirror of GetHsiomPinOutputNet: permute "hsiom_out&lt;p&gt;" collects the eight fixed_in
        /// port nets and the DSI net as inputs and drives the new net hsiom&lt;p&gt;_out, which is
        /// returned.
        /// </summary>
        private CySjNet GetHsiomPinInputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId)
        {
            CySjPermute dsiInPermute = ioPortBlk.CreatePermute("hsiom_out" + pinId, 1);
            foreach (var item in FIXED_CONNECTIONS)
            {
                CySjPort port = ioPortBlk.CreatePortAndNet(string.Format("fixed_in_p{0}_{1}", pinId, item), CyDirection.Input);
                dsiInPermute.AddInput("fixed_"+item, port.Net);
            }

            dsiInPermute.AddInput("dsi", net);
            CySjNet dsiOut = ioPortBlk.CreateNet(HsiomOutputNetName(pinId));
            dsiInPermute.AddOutput(dsiOut.Name, dsiOut);
            return dsiOut;
        }

        private CySjNet GetSmartIoPinInputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId)
        {
            // HSIOM input permute is shared with SmartIO output
            // HSIOM connections are based on iocell input (SmartIO output)
            GetHsiomPinInputNet(ioPortBlk, net, pinId);
            // The HSIOM permute is built but its net is not returned; MakeSmartIoBlock later looks
            // up hsiom<p>_out by name. The caller instead gets iocell_input<p>, which the
            // smartio_mux_in permute drives.
            return ioPortBlk.CreateNet(PIN_IN_NET_BASENAME + pinId);
        }

        private CySjNet GetSmartIoPinOutputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId)
        {
            // HSIOM output permute is shared with SmartIO input
            // HSIOM connections are based on iocell output (SmartIO input)
            GetHsiomPinOutputNet(ioPortBlk, net, pinId);
            // Same pattern for the output side: hsiom<p>_in is left for MakeSmartIoBlock, and the
            // caller gets iocell_fb<p>.
            return ioPortBlk.CreateNet(PIN_OUT_NET_BASENAME + pinId);
        }

        protected override CySjNet GetPinInputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId)
        {
            // Without SmartIO the HSIOM net is handed straight to the pin; with it, an iocell net
            // is returned and SmartIO muxes are inserted later.
            if (!DB.MappedDesign.Chip.IsValidFFBCompForArch(DB.MappedDesign.CompDefP4SmartIoCell))
                return GetHsiomPinInputNet(ioPortBlk, net, pinId);
            return GetSmartIoPinInputNet(ioPortBlk, net, pinId);
        }

        protected override CySjNet GetPinOutputNet(CySjBlockType ioPortBlk, CySjNet net, int pinId)
        {
            // Uses the same SmartIO test as GetPinInputNet and MakeSmartIoBlock, so input, output
            // and SmartIO wiring always take the same branch.
            if (!DB.MappedDesign.Chip.IsValidFFBCompForArch(DB.MappedDesign.CompDefP4SmartIoCell))
                return GetHsiomPinOutputNet(ioPortBlk, net, pinId);
            return GetSmartIoPinOutputNet(ioPortBlk, net, pinId);
        }

        protected override CySjBlockType MakeChip()
        {
            // MakePortAdapter runs before MakeClockGen because clock gen reads the udb_div_<i> and
            // ioport<n>__pin_rc nets it creates.
            var chipBlk = base.MakeChip();
            if (DB.MappedDesign.Chip.Params.UDBRowsInChop > 0)
            {
                MakePortAdapter(chipBlk, m_clkBus);
                MakeClockGen(chipBlk);
            }
            // Pass-block trigger permutes are only built when the device has at least one
            // m0s8pass4b block.
            if (DB.MappedDesign.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8pass4b").HwCount > 0) 
            {
                FixupPassInternalTriggers(chipBlk);
            }

            // Runs on every chip, after all other chip wiring, so the ioport instances in
            // m_ioports are in place.
            ConnectHsiomToTriggers();

            return chipBlk;
        }

        private void FixupPassInternalTriggers(CySjBlockType parent)
        {
            // The UAB count sets how many half-UAB and decimator instances the setup methods
            // address. Each method expects instances p4halfuabcell_<k> and p4decimatorcell_<k> for
            // k below twice this count, plus p4passblockcell (and p4sarcell for
            // SetupPassTriggers).
            var uabs = CyPkAnalogUtils.GetUabCount(DB.MappedDesign.Chip.DeviceNode);

            // The order matters for terminals: strobe setup may create decimator reset terminals,
            // and SetupDecimatorIncr creates incr/valid terminals before rewiring them.
            SetupPassTriggers(parent, uabs);
            SetupPassModbitTriggers(parent, uabs);
            SetupPassStrobeTriggers(parent, uabs);
            SetupDecimatorIncr(parent, uabs);
        }

        /// <summary>
        /// Adds exactly max inputs named in_&lt;permuteIndex&gt;, advancing the shared counter. For
        /// example, after 8 slots with max 23 it adds in_8 to in_30 and leaves the counter at 31.
        /// Each wire i uses the pass block's "tr_gen_trig_in_&lt;i&gt;" terminal if present.
        /// Otherwise it uses the first IO-pin pad with HSIOM info for PASSBLOCK "tr_gen_trig_in"
        /// wire i.
        /// </summary>
        private void AddGeneralTriggerInputs(CySjBlockType parent, CySjInst pass, CySjPermute permute, int max, ref int permuteIndex)
        {
            var pkg = DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins).PinPackage;
            var param = DB.MappedDesign.Chip.Params;
            for (int i = 0; i < max; i++)
            {
                CySjTerm term;
                pass.Terminals.TryGetValue("tr_gen_trig_in_" + i, out term);
                if (term == null)
                {
                    foreach (CyPad pad in pkg.BondedPads)
                    {
                        if (pad.IsIoPinPad)
                        {
                            CyFixedFunction ffb = new CyFixedFunction(CyPkFFBLocation.FFBType.PASSBLOCK.ToString(), 0, "tr_gen_trig_in", i);
                            var hsiom = param.TryGetFfbHsiomInfo(pad, ffb);
                            if (hsiom.IsOk)
                            {
                                var netName = string.Format("{0}__{1}_{2}", pass.Name, "tr_gen_trig_in", i);
                                // The pin net is named "<pass>__tr_gen_trig_in_<i>" unless the
                                // pad's fixed_out terminal already had a net.
                                term = GetOrCreatePinTerm(parent, pad, hsiom.Value.ToString(), netName);
                                break;
                            }
                        }
                    }
                }
                // When no terminal and no pad is found the input is still added with a null net,
                // so later indices keep their positions.
                permute.AddInput("in_" + permuteIndex++, term?.Net);
            }
        }

        /// <summary>
        /// Inputs are 8 half-UAB "uab_trig_out" slots (in_0 to in_7, null if absent), 23 general
        /// inputs (in_8 to in_30) and the SAR "tr_sar_out" (in_31). Outputs are a decimator trigger
        /// and a half-UAB trigger per k below 2*uabs, then the SAR "tr_sar_in". For uabs 2 that is
        /// 9 outputs.
        /// </summary>
        private void SetupPassTriggers(CySjBlockType parent, int uabs)
        {
            var numPassModbitTriggerSources = 5;
            // The permute is created with size 5, taken from numPassModbitTriggerSources as it
            // stands here.
            var passTriggerPermute = parent.CreatePermute("pass_permute_uab_decimator_trigger", numPassModbitTriggerSources);
            var sar = parent.Insts["p4sarcell"];
            var pass = parent.Insts["p4passblockcell"];
            int i = 0;
            for (int j = 0; j < 8; j++) // halfuab
            {
                CySjInst halfUab;
                // Missing half UABs still take a null-net slot, so general inputs always start at
                // in_8.
                if (parent.Insts.TryGetValue("p4halfuabcell_" + j, out halfUab))
                    passTriggerPermute.AddInput("in_" + i++, halfUab.Terminals["uab_trig_out"].Net);
                else
                    passTriggerPermute.AddInput("in_" + i++, null);
            }
            AddGeneralTriggerInputs(parent, pass, passTriggerPermute, 23, ref i);
            passTriggerPermute.AddInput("in_" + i++, sar.Terminals["tr_sar_out"].Net);

            for (int k = 0; k < 2 * uabs; k++) // half/dual in the chip
            {
                var decimator = parent.Insts["p4decimatorcell_" + k];
                // Trigger nets are named "<inst>_trigger" and become permute outputs under the
                // instance name.
                var trigger = parent.CreateNet(decimator.Name + "_trigger");
                decimator.CreateTerm(decimator.Block.Ports["trigger"], trigger);
                passTriggerPermute.AddOutput(decimator.Name, trigger);

                var halfUab = parent.Insts["p4halfuabcell_" + k];
                trigger = parent.CreateNet(halfUab.Name + "_trigger");
                halfUab.CreateTerm(halfUab.Block.Ports["trigger"], trigger);
                passTriggerPermute.AddOutput(halfUab.Name, trigger);
            }

            // The SAR output is added last, after all decimator and half-UAB outputs.
            var net = parent.CreateNet(sar.Name + "_" + "tr_sar_in");
            sar.CreateTerm(sar.Block.Ports["tr_sar_in"], net);
            passTriggerPermute.AddOutput(sar.Name, net);
        }

        /// <summary>
        /// Inputs are 8 half-UAB "comp" slots (null if absent) and 23 general inputs, 31 in all.
        /// Each half UAB below 2*uabs gets two outputs, "_modbitab" and "_modbitc" nets, both added
        /// under the half-UAB instance name.
        /// </summary>
        private void SetupPassModbitTriggers(CySjBlockType parent, int uabs)
        {
            var numPassModbitTriggerSources = 4; //modbit_a, modbit_b, modbit_c, modbit_d
            var passModbitPermute = parent.CreatePermute("pass_permute_uab_modbit", numPassModbitTriggerSources);
            var pass = parent.Insts["p4passblockcell"];
            int i = 0;
            for (int j = 0; j < 8; j++)
            {
                CySjInst halfUab;
                if (parent.Insts.TryGetValue("p4halfuabcell_" + j, out halfUab))
                    passModbitPermute.AddInput("in_" + i++, halfUab.Terminals["comp"].Net);
                else
                    passModbitPermute.AddInput("in_" + i++, null);
            }
            AddGeneralTriggerInputs(parent, pass, passModbitPermute, 23, ref i);

            for (int j = 0; j < 2 * uabs; j++) // upto two half/dual in one uab.
            {
                var halfUab = parent.Insts["p4halfuabcell_" + j];
                CySjNet trigger;
                trigger = parent.CreateNet(halfUab.Name + "_modbitab");
                halfUab.CreateTerm(halfUab.Block.Ports["modbitab"], trigger);
                passModbitPermute.AddOutput(halfUab.Name, trigger);

                trigger = parent.CreateNet(halfUab.Name + "_modbitc");
                halfUab.CreateTerm(halfUab.Block.Ports["modbitc"], trigger);
                passModbitPermute.AddOutput(halfUab.Name, trigger);
            }
        }

        /// <summary>
        /// Inputs are 8 decimator reset slots (null if absent) and 24 general inputs, 32 in all.
        /// Outputs are one "_strobe" net per half UAB below 2*uabs, named after the half UAB.
        /// </summary>
        private void SetupPassStrobeTriggers(CySjBlockType parent, int uabs)
        {
            var numPassStrobeTriggerSources = 2; //muxed_a and muxed_b
            var passStrobePermute = parent.CreatePermute("pass_permute_uab_strobe", numPassStrobeTriggerSources);
            var pass = parent.Insts["p4passblockcell"];
            CySjNet trigger;
            int i = 0;
            for (int j = 0; j < 8; j++)
            {
                CySjInst decimator;
                if (parent.Insts.TryGetValue("p4decimatorcell_" + j, out decimator))
                {
                    CySjTerm term;
                    // A reset terminal is created with net "<decimator>__reset" only when the
                    // decimator has none, so an existing reset net is reused.
                    if (!decimator.Terminals.TryGetValue(PORT_RESET, out term))
                    {
                        trigger = parent.CreateNet(decimator.Name + "__reset");
                        term = decimator.CreateTerm(decimator.Block.Ports[PORT_RESET], trigger);
                    }
                    passStrobePermute.AddInput("in_" + i++, term.Net);
                }
                else
                    passStrobePermute.AddInput("in_" + i++, null);
            }
            AddGeneralTriggerInputs(parent, pass, passStrobePermute, 24, ref i);

            for (int j = 0; j < 2 * uabs; j++)
            {
                var halfUab = parent.Insts["p4halfuabcell_" + j]; // upto two half/dual in one uab.
                trigger = parent.CreateNet(halfUab.Name + "_" + "strobe");
                halfUab.CreateTerm(halfUab.Block.Ports["strobe"], trigger);
                passStrobePermute.AddOutput(halfUab.Name, trigger);
            }
        }

        /// <summary>
        /// Picks the last pair of half UABs and decimators, at indices (numUabs-1)*2 and +1; for
        /// example numUabs 2 gives 2 and 3, and numUabs 1 gives 0 and 1. For each UAB it builds an
        /// incr permute and two valid permutes, then moves the decimators' incr/valid terminals
        /// onto the permute outputs.
        /// </summary>
        private void SetupDecimatorIncr(CySjBlockType parent, int numUabs)
        {
            // decimator incr is a combination of dac {a,b} comp, so it cannot be decided in the fitter.

            var decimatorInsts = new CySjInst[2];
            var halfUabInsts = new CySjInst[2];

            for (int i = 0; i < 2; i++)
            {
                byte index = (byte)((numUabs - 1) * 2 + i);// for each of 32k,128k,512K,1M, only 2 decimators
                halfUabInsts[i] = parent.Insts["p4halfuabcell_" + index];
                decimatorInsts[i] = parent.Insts["p4decimatorcell_" + index];
            }

            for (int i = 0; i < numUabs; i++)
            {
                foreach (var decimator in decimatorInsts)
                {
                    foreach (var port in new[] { "incr", "valid" })
                    {
                        // Missing incr/valid terminals get placeholder nets
                        // "<decimator>__incr"/"__valid" so the permutes below always have a source
                        // net.
                        if (!decimator.Terminals.ContainsKey(port))
                        {
                            var net = parent.CreateNet(decimator.Name + "__" + port);
                            decimator.CreateTerm(decimator.Block.Ports[port], net);
                        }
                    }
                }
                var permuteName = string.Format("pass_permute_uab{0}_decimator_incr", i);
                // Inputs are both half-UAB comp nets and both decimators' current incr nets. The
                // permute has two outputs, both named "incr", one per decimator.
                var permute = parent.CreatePermute(permuteName, 2);
                permute.AddInput("in_0", halfUabInsts[0].Terminals["comp"].Net);
                permute.AddInput("in_1", halfUabInsts[1].Terminals["comp"].Net);
                permute.AddInput("in_2", decimatorInsts[0].Terminals["incr"].Net);
                permute.AddInput("in_3", decimatorInsts[1].Terminals["incr"].Net);
                for (int j = 0; j < 2; j++)
                {
                    //Create a net and replace the input with the output 
                    //no matter what the source is - constant or pass.
                    var loadedTerm = decimatorInsts[j].Terminals["incr"];
                    // ReplaceNet moves the decimator's incr terminal to new net
                    // "<decimator>_incr". The old net stays as permute input in_2/in_3, so the
                    // permute sits between the previous source and the decimator. On the next UAB
                    // iteration those inputs read the net installed here.
                    var newNet = parent.CreateNet(decimatorInsts[j].Name + "_incr");
                    var oldNet = loadedTerm.Net;
                    loadedTerm.ReplaceNet(oldNet, newNet);
                    permute.AddOutput("incr", newNet);

                    // Valid permutes are per UAB and decimator, for example
                    // "pass_permute_uab0_decimator1_valid".
                    permuteName = string.Format("pass_permute_uab{0}_decimator{1}_valid", i, j);
                    var validPermute = parent.CreatePermute(permuteName, 1);
                    validPermute.AddInput("in_0", null); // no permute
                    validPermute.AddInput("in_1", decimatorInsts[j].Terminals["valid"].Net);
                    //Create a net and replace the input with the output 
                    //no matter what the source is - constant or pass.
                    loadedTerm = decimatorInsts[j].Terminals["valid"];
                    newNet = parent.CreateNet(decimatorInsts[j].Name + "_valid");
                    oldNet = loadedTerm.Net;
                    loadedTerm.ReplaceNet(oldNet, newNet);
                    validPermute.AddOutput("valid", newNet);
                }
            }
        }

        /// <summary>
        /// Creates nets udb_div_0 to udb_div_7. Then each port with an IO "in" DSI location gets
        /// three 2-output permutes (clock, clock enable, reset), whose outputs drive the
        /// logicalport terminals of instance "ioport&lt;i&gt;". The inputs are the clock-tree nets,
        /// the main clock bus, the port's pin net and up to three DSI wires.
        /// </summary>
        private void MakePortAdapter(CySjBlockType parent, CyPair<string, CySjNet> clkBus)
        {
            var chip = DB.MappedDesign.Chip;
            var chipParams = chip.Params;

            var loPortBlk = Arch.GetBlockType("logicalport");
            var port1In = loPortBlk.Ports[PORT_IN_CLOCK];
            var port1Out = loPortBlk.Ports[PORT_OUT_CLOCK];
            var portClockEnIn = loPortBlk.Ports[PORT_IN_CLOCK_EN];
            var portClockEnOut = loPortBlk.Ports[PORT_OUT_CLOCK_EN];
            var portIn_reset = loPortBlk.Ports[PORT_IN_RESET];
            var portOut_reset = loPortBlk.Ports[PORT_OUT_RESET];

            var ioPortBlk = Arch.GetBlockType("ioport");

            for (int i = 0; i < 8; i++)
                parent.CreateNet("udb_div_" + i);

            //Now, connect the ioport signals.
            int numPorts = 0;
            for (int i = 0; i < chipParams.NumPorts; i++)
            {
                // Port 4 gets no adapter when CyDcUtils.IsPSoC4A holds for the device.
                if (i == 4 && CyDcUtils.IsPSoC4A(chip.DeviceNode))
                    continue;

                // Ports without an IO "in" DSI location are skipped; this location also gives the
                // column and side used for the DSI wires below.
                var val = chipParams.LocationOnDSI(CyPkFFBLocation.FFBType.IO.ToString(), i, "in", 0);
                if (val != null)
                {
                    numPorts++;
                    var name = "ioport" + i;
                    // Instance "ioport<i>" must already exist in the chip block.
                    var portInst = parent.Insts[name];
                    var clkPermuteInst = parent.CreatePermute(name + "_clock_io_mux", 2);
                    var clkEnPermuteInst = parent.CreatePermute(name + "_clock_en_mux", 2);
                    var resetPermuteInst = parent.CreatePermute(name + "_reset_io_mux", 2);

                    var inNet = parent.CreateNet(name + "__clk_in");
                    var outNet = parent.CreateNet(name + "__clk_out");
                    var clkEnInNet = parent.CreateNet(name + "__clk_en_in");
                    var clkEnOutNet = parent.CreateNet(name + "__clk_en_out");
                    var resetInNet = parent.CreateNet(name + "__res_in");
                    var resetOutNet = parent.CreateNet(name + "__res_out");

                    clkPermuteInst.AddOutput("clk_in", inNet);
                    clkPermuteInst.AddOutput("clk_out", outNet);
                    clkEnPermuteInst.AddOutput("clk_en_in", clkEnInNet);
                    clkEnPermuteInst.AddOutput("clk_en_out", clkEnOutNet);
                    resetPermuteInst.AddOutput("res_in", resetInNet);
                    resetPermuteInst.AddOutput("res_out", resetOutNet);

                    portInst.CreateTerm(port1In, inNet);
                    portInst.CreateTerm(port1Out, outNet);
                    portInst.CreateTerm(portClockEnIn, clkEnInNet);
                    portInst.CreateTerm(portClockEnOut, clkEnOutNet);
                    portInst.CreateTerm(portIn_reset, resetInNet);
                    portInst.CreateTerm(portOut_reset, resetOutNet);

                    for (int j = 0; j < 8; j++)
                    {
                        var clktree_input = "clktree_input_" + j;
                        // clktree_input_<j> nets are shared across ports: the first port creates
                        // them and later ports reuse them, and MakeClockGen drives them later.
                        var net = parent.Nets.ContainsKey(clktree_input) ? parent.Nets[clktree_input] : parent.CreateNet(clktree_input);
                        clkPermuteInst.AddInput(net.Name, net);
                    }

                    // The main clock bus net (clkBus.Second) becomes the "hfclk" input, matching
                    // UdbInputClkName.
                    clkPermuteInst.AddInput("hfclk", clkBus.Second);

                    // Net "ioport<i>__pin_rc" attaches to the ioport block's "pa_out" port and is
                    // offered to all three permutes. MakeClockGen looks these nets up by name for
                    // its pin inputs.
                    var pinNetName = name + "__pin_rc";
                    var portPA = ioPortBlk.Ports["pa_out"];
                    var pinNet = parent.CreateNet(pinNetName);
                    portInst.CreateTerm(portPA, pinNet);
                    clkPermuteInst.AddInput(pinNetName, pinNet);
                    clkEnPermuteInst.AddInput(pinNetName, pinNet);
                    resetPermuteInst.AddInput(pinNetName, pinNet);

                    // j 4 to 6 gives DSI indices 28, 29 and 30 on the port's column and side; when
                    // IsPSoC4Gen4 holds, 28 is skipped.
                    for (byte j = 4; j <= 6; j++)
                    {
                        if (j == 4 && CyDcUtils.IsPSoC4Gen4(chip.DeviceNode))
                            continue;

                        var dsiIndex = (byte)(24 + j);
                        var loc = new CyDSILocation(val.Column, val.Side, dsiIndex);

                        // Each DSI location is offered to all three permutes, so any of them can
                        // select it.
                        ConnectDsiTerm(parent, chipParams, clkPermuteInst, loc);
                        ConnectDsiTerm(parent, chipParams, clkEnPermuteInst, loc);
                        ConnectDsiTerm(parent, chipParams, resetPermuteInst, loc);
                    }
                }

            }
        }

        /// <summary>
        /// Wires eight clock paths. Source selector "clkgen_tree_sel_&lt;i&gt;" feeds
        /// "genclkin_permute" input_&lt;i&gt;, whose output_&lt;i&gt; drives the clock gen cell's
        /// gen_clk_in_&lt;i&gt;. The cell's gen_clk_out_&lt;i&gt; drives clktree_input_&lt;i&gt;,
        /// which also reaches every udb instance. Selector sources are the UDB divider net, top and
        /// bottom pin nets and DSI wires.
        /// </summary>
        private void MakeClockGen(CySjBlockType parent)
        {
            var chipParams = DB.MappedDesign.Chip.Params;
            var chip = DB.MappedDesign.Chip;
            var clockCells = parent.Insts["m0s8clockblockcell"];
            var clockGenCells = parent.Insts["m0s8clockgenblockcell"];
            var udbBlk = Arch.GetBlockType("udb");

            // Both dclk_permute and genclkin_permute are sized by the row's UDB clock count,
            // although eight inputs go into genclkin_permute.
            var numClocksInUdbRow = chipParams.ClockDistribution.UDBClockCount;

            var udbPermuteInst = parent.CreatePermute("dclk_permute", numClocksInUdbRow);
            var clockGenPermuteInst = parent.CreatePermute("genclkin_permute", numClocksInUdbRow);

            for (int i = 0; i < 8; i++)
            {
                var clkPermute = parent.CreatePermute("clkgen_tree_sel_" + i, 1);
                var inNet = parent.CreateNet("clkgen_permute_in_" + i);
                clkPermute.AddOutput("output", inNet);
                clockGenPermuteInst.AddInput("input_" + i, inNet);

                var outNet = parent.CreateNet("clkgen_permute_out_" + i);
                var port = clockGenCells.Block.Ports["gen_clk_in_" + i];
                clockGenPermuteInst.AddOutput("output_" + i, outNet);
                clockGenCells.CreateTerm(port, outNet);

                // clktree_input_<i> must already exist; MakePortAdapter creates it when at least
                // one port has an adapter.
                var hfclk = parent.Nets["clktree_input_" + i];
                var genPort = clockGenCells.Block.Ports["gen_clk_out_" + i];
                clockGenCells.CreateTerm(genPort, hfclk);

                var tport = udbBlk.Ports["clktree_input_" + i];
                // Every instance of the udb block type gets its clktree_input_<i> port on this
                // net.
                foreach (var block in parent.Insts.Values)
                {
                    if (block.Block == udbBlk)
                        block.CreateTerm(tport, hfclk);
                }

                int portIdxDsiTop, portIdxDsiBot;
                int portIdxPaBot, portIdxPaTop;
                GetClockGenConnections(i, chip, out portIdxDsiTop, out portIdxDsiBot, out portIdxPaBot, out portIdxPaTop);

                var udb_div = parent.Nets["udb_div_" + i];
                // With a UDB clock count of 4, clocks 0 to 3 reach the selector through
                // dclk_permute (dclk_in_<i> to dclk_out_<i>). Clocks 4 to 7 take udb_div_<i>
                // directly. In both branches the clock block's udb_div_<i> port drives
                // udb_div_<i>.
                if (i < numClocksInUdbRow)
                {
                    var udbDivPermute = parent.CreateNet("udb_div_permuted_" + i);
                    udbPermuteInst.AddInput("dclk_in_" + i, udb_div);
                    udbPermuteInst.AddOutput("dclk_out_" + i, udbDivPermute);
                    var idx = "udb_div_" + i;
                    clockCells.CreateTerm(clockCells.Block.Ports[idx], udb_div);
                    clkPermute.AddInput("dclk_in", udbDivPermute);
                }
                else
                {
                    clkPermute.AddInput("dclk_in", udb_div);
                    var idx = "udb_div_" + i;
                    clockCells.CreateTerm(clockCells.Block.Ports[idx], udb_div);
                }

                CySjNet pinRc;
                // An index of -1 produces a name like "ioport-1__pin_rc", which MakePortAdapter
                // never creates, so the lookup fails and that pin input is skipped.
                if (parent.Nets.TryGetValue("ioport" + portIdxPaTop + "__pin_rc", out pinRc))
                    clkPermute.AddInput("pin_rc_in_top", pinRc);
                if (parent.Nets.TryGetValue("ioport" + portIdxPaBot + "__pin_rc", out pinRc))
                    clkPermute.AddInput("pin_rc_in_bot", pinRc);

                CyDSILocation dsiLocTop, dsiLocBot;
                // A null location, which arises when the port has no IO DSI location, leaves that
                // side unconnected.
                GetClockGenDSILocations(portIdxDsiTop, portIdxDsiBot, i, chipParams, out dsiLocTop, out dsiLocBot);
                if (dsiLocTop != null)
                    ConnectDsiTerm(parent, chipParams, clkPermute, dsiLocTop);
                if (dsiLocBot != null)
                    ConnectDsiTerm(parent, chipParams, clkPermute, dsiLocBot);
            }
        }

        /// <summary>
        /// Maps a clock id to port indices. With 4 UDB columns and clkId 5: PaBot 1, PaTop 5,
        /// DsiBot 2, DsiTop 6. With 2 columns and clkId 3: PaBot is 3, which is not below 2, so
        /// both PA values become -1, while DsiBot is 1 and DsiTop 3. -1 means no port.
        /// </summary>
        internal static void GetClockGenConnections(int clkId, CyPkChip chip, out int portIdxDsiTop, out int portIdxDsiBot, out int portIdxPaBot, out int portIdxPaTop)
        {
            var numOfUdbs = chip.Params.UDBColumnsInChop;
            portIdxPaBot = clkId % 4;
            portIdxPaTop = portIdxPaBot + numOfUdbs;
            if (portIdxPaBot >= numOfUdbs)
                portIdxPaTop = portIdxPaBot = -1;

            portIdxDsiBot = clkId / 2;
            portIdxDsiTop = portIdxDsiBot + numOfUdbs;
            if (portIdxDsiBot >= numOfUdbs)
                portIdxDsiTop = portIdxDsiBot = -1;

            // Without the top DSI row both top indices are cleared.
            if (!chip.Params.UsesTopDSIRow)
            {
                portIdxDsiTop = portIdxPaTop = -1;
            }

            // Without the bottom DSI row the bottom values move into the top slots and the bottom
            // ones become -1. If neither row is used every index ends as -1.
            if (!chip.Params.UsesBottomDSIRow)
            {
                //The data for PA can only be on the top row
                portIdxPaTop = portIdxPaBot;
                portIdxDsiTop = portIdxDsiBot;
                portIdxDsiBot = portIdxPaBot = -1;
            }

            //NOTE: So, it's possible that we will have -1's all the way around.
        }

        /// <summary>
        /// DSI index is 28 for even clock ids and 29 for odd ones, so clkId 5 gives 29. Column and
        /// side come from each port's IO "in" location, and a side is null when that lookup returns
        /// null.
        /// </summary>
        internal static void GetClockGenDSILocations(int portIdxDsiTop, int portIdxDsiBot, int clkId, CyPkChipParams chipParams, out CyDSILocation dsiLocTop, out CyDSILocation dsiLocBot)
        {
            byte dsiIndex = (byte)(28 + (clkId & 1));
            var val = chipParams.LocationOnDSI(CyPkFFBLocation.FFBType.IO.ToString(), portIdxDsiTop, "in", 0);
            dsiLocTop = val != null ? new CyDSILocation(val.Column, val.Side, dsiIndex) : null;

            val = chipParams.LocationOnDSI(CyPkFFBLocation.FFBType.IO.ToString(), portIdxDsiBot, "in", 0);
            dsiLocBot = val != null ? new CyDSILocation(val.Column, val.Side, dsiIndex) : null;
        }

        #region ICySjArchClockBlockWrapper implementation
        /// <summary>
        /// Supplies the clock-block view the base generator uses, backed by the M0S8 clock block
        /// cell definition.
        /// </summary>
        protected override ICySjArchClockBlockWrapper GetClockBlockWrapper(CyPkDesignMapped mappedDesign)
        {
            return new CySjArchM0S8ClockBlockWrapper(mappedDesign.M0S8CompDefClockBlockCell);
        }

        /// <summary>
        /// Adapter from the M0S8 clock block component definition to ICySjArchClockBlockWrapper.
        /// </summary>
        private class CySjArchM0S8ClockBlockWrapper : ICySjArchClockBlockWrapper
        {
            private readonly CyM0S8CompDefClockBlockCell ClockCell;
            internal CySjArchM0S8ClockBlockWrapper(CyM0S8CompDefClockBlockCell clkCell)
            {
                ClockCell = clkCell;
            }

            CyVector<CyPortDef> ICySjArchClockBlockWrapper.PortDefs => ClockCell.PortDefs;
            /// <summary>
            /// DsiIn is served by the cell's DsiOut port definition and GlobalSysClk by ClkHFCLK;
            /// CanGlobalSysClkConnectToDsi is always true here.
            /// </summary>
            CyPortDef ICySjArchClockBlockWrapper.DsiIn => ClockCell.DsiOut;
            CyPortDef ICySjArchClockBlockWrapper.GlobalSysClk => ClockCell.ClkHFCLK;
            bool ICySjArchClockBlockWrapper.CanGlobalSysClkConnectToDsi => true;
        }
        #endregion

        /// <summary>
        /// Create a pad for the paout i.e. the potential analog wire
        /// </summary>
        /// <param name="ioPortBlk">CySjBlockType of IO_PORT</param>
        /// <param name="ioPinBlk">CySjBlockType of IO_PIN</param>
        // ReSharper disable once SuggestBaseTypeForParameter
        private void MakeIoPaOutput(CySjBlockType ioPortBlk, CySjBlockType ioPinBlk)
        {
            var chipParams = DB.MappedDesign.Chip.Params;

            // Pin block wire "pa_out" to analog wire in ioport
            CySjPort pinPortPa = ioPinBlk.CreatePort("pa_out", CyDirection.Output);
            CySjPermute pinPaPermute = ioPortBlk.CreatePermute("pa_permute", 1);
            // Each pin instance i gets net "pin<i>_pa_out" on its pa_out port, and that net is an
            // input of the single "pa_permute".
            for (int i = 0; i < chipParams.NumIoBoxesPerPort; i++)
            {
                var pinInst = ioPortBlk.Insts["pin" + i];
                var paWire = ioPortBlk.CreateNet("pin" + i + "_pa_out");
                pinInst.CreateTerm(pinPortPa, paWire);
                pinPaPermute.AddInput("pin_pa" + i, paWire);
            }

            // Export analog wire in ioport
            var portPaNet = ioPortBlk.CreatePortAndNet("pa_out", CyDirection.Output);
            // The permute's only output is the ioport's exported pa_out net. MakePortAdapter
            // attaches this port to "ioport<i>__pin_rc" so pin signals can reach the clock, enable
            // and reset permutes.
            pinPaPermute.AddOutput("port_pa", portPaNet.Net);
        }
        #endregion
    }
}
