/*
 * Builds the P35 routing architecture by overriding hooks of CyPkSjArchGenerator. It names the UDB
 * input clock, adds a bus-clock port to the EMIF component definition, and ties EMIF and IO-port
 * clock ports to the shared clock bus. Timer inputs are wired through a permute fed by the timer's
 * DSI lines. MakeDMAChannels creates one drqcell instance per DRQ channel and connects its
 * request, terminal-in and terminal-out signals to FFB and DSI sources through permutes and muxes.
 * The clock block reaches the base generator through a private wrapper around the P35 clock block
 * component definition.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.P35.Mapped;

namespace NorleNo.Device.FitterPSoC.P35.Router
{
    class CyP3SjArchGenerator : CyPkSjArchGenerator
    {
        internal CyP3SjArchGenerator(CyPkDB db)
            : base(db)
        {

        }

        /// <summary>
        /// Returned to the base generator as the clock name used for UDB inputs on this family.
        /// </summary>
        protected override string UdbInputClkName { get { return "clk_bus_glb"; } }

        /// <summary>
        /// Only Timer and EMIF blocks get extra wiring here; every other block type falls through
        /// the switch untouched.
        /// </summary>
        protected override void CustomFFBFixup(CySjBlockType parent, CySjBlockType ffbBlk, CyPkChipParams chipParams, CyPkFFBLocation loc, string instName, CySjInst ffbInst, List<string> inputs, CySjNet clkBus)
        {
            switch (loc.BlkType)
            {
                case CyPkFFBLocation.FFBType.Timer:
                    {
                        // Each port named in inputs gets its own net, driven by the output of the
                        // same name on a permute created with inputs.Count. The permute's inputs
                        // are the timer's DSI lines in0..in3, so the permute sits between the DSI
                        // side and the ports the design uses.
                        var pname = instName + "_permute";
                        var p = parent.CreatePermute(pname, inputs.Count);
                        foreach (var input in inputs)
                        {
                            var p0 = ffbBlk.Ports[input];
                            var n0 = parent.CreateNet(pname + "__" + p0.Name);
                            ffbInst.CreateTerm(p0, n0);
                            p.AddOutput(p0.Name, n0);
                        }
                        // A DSI line becomes a permute input only when the chip has a DSI location
                        // for that name on this timer and a term exists there, so the permute can
                        // end up with fewer than four inputs.
                        var names = new[] { "in0", "in1", "in2", "in3" };
                        foreach (var name in names)
                        {
                            CyDSILocation dsiLoc = chipParams.LocationOnDSI(loc.BlkType.ToString(), loc.BlkId, name);
                            if (dsiLoc != null)
                            {
                                var term = GetDsiTerm(parent, chipParams, dsiLoc);
                                if (term != null)
                                    p.AddInput(name, term.Net);
                            }
                        }
                    }
                    break;
                case CyPkFFBLocation.FFBType.EMIF:
                    {
                        // Looks up the PORT_BUSCLK port that CustomizeEmifCompDef adds to the
                        // emifcell block type, so that port must already exist on the block before
                        // this runs.
                        ffbInst.CreateTerm(ffbBlk.Ports[PORT_BUSCLK], clkBus);
                    }
                    break;
            }
        }

        protected override void CustomizeFixedCompDef(CySjBlockType ffb, CyCompDef ffbCd)
        {
            // The base customization runs first; only the emifcell definition gets anything extra,
            // namely its bus clock input.
            base.CustomizeFixedCompDef(ffb, ffbCd);
            switch (ffbCd.Name)
            {
                case "emifcell":
                    CustomizeEmifCompDef(ffb);
                    break;
            }
        }

        private static void CustomizeEmifCompDef(CySjBlockType emif)
        {
            emif.CreatePort(PORT_BUSCLK, CyDirection.Input);
        }

        protected override CyPkSjArchGenerator.ICySjArchClockBlockWrapper GetClockBlockWrapper(CyPkDesignMapped mappedDesign)
        {
            return new CySjArchP35ClockBlockWrapper(mappedDesign.CompDefClockBlockCell);
        }
        protected override CySjInst MakeIoPortInst(int portId, CySjBlockType ioPortBlk, CySjBlockType parent, CySjNet clkBus, CyPkChip chip)
        {
            // A null result means the base created no instance for this port, and it is passed
            // through untouched. Otherwise both the input and output clock ports are tied to the
            // same clock bus.
            CySjInst inst = base.MakeIoPortInst(portId, ioPortBlk, parent, clkBus, chip);
            if (inst != null)
            {
                inst.CreateTerm(ioPortBlk.Ports[PORT_IN_CLOCK], clkBus);
                inst.CreateTerm(ioPortBlk.Ports[PORT_OUT_CLOCK], clkBus);
            }
            return inst;
        }

        protected override CySjInst[] MakeDMAChannels(CySjBlockType parent, CySjNet clkBus)
        {
            CyPkChip chip = m_db.MappedDesign.Chip;
            CyPkChipParams chipParams = chip.Params;
            // Builds the drqcell block type with drq, termin, termout and clock ports, then wires
            // one instance per channel against it.
            CySjBlockType dmaCell = Arch.CreateBlockType("drqcell");
            CyPkCompDefDrqCell dmaCd = m_db.MappedDesign.CompDefDrqCell;
            CySjPort drqPort = dmaCell.CreatePort(dmaCd.Drq.Name, CyDirection.Input);
            CySjPort terminPort = dmaCell.CreatePort(dmaCd.Termin.Name, CyDirection.Input);
            CySjPort termoutPort = dmaCell.CreatePort(dmaCd.Termout.Name, CyDirection.Output);
            CySjPort clockPort = dmaCell.CreatePort(PORT_CLOCK, CyDirection.Input);

            // Each of the 16 terminal-in slots in_0..in_15 is fed from an FFB term when the chip
            // reports an FFB for that slot, otherwise from the slot's DSI location. Slots with
            // neither source get no input.
            CySjPermute terminPermute = parent.CreatePermute("dma_termin_permute", 16);
            for (int i = 0; i < 16; i++)
            {
                CyPkFFBLocation.FFBType ffbType;
                int loc;
                string portName;
                int portIndex;
                if (chipParams.FFBConnectedToTermin(i, out ffbType, out loc, out portName, out portIndex))
                {
                    var term = GetFFBTerm(parent, ffbType, loc, portName, portIndex);
                    if (term != null)
                    {
                        terminPermute.AddInput(@"in_" + i, term.Net);
                    }
                }
                else
                {
                    var dsiLoc = chipParams.TerminToDsiLocation(i);
                    if (dsiLoc != null)
                    {
                        CySjTerm term = GetDsiTerm(parent, chipParams, dsiLoc);
                        if (term != null)
                            terminPermute.AddInput(@"in_" + i, term.Net);
                    }
                }
            }

            // Vectors of per-channel one-input permutes that carry termout. Channels are split by
            // i / 16: channels 0-15 go in the first vector and channels 16-31 in the second.
            var termoutPermutes0 = new CyVector<CySjPermute>();
            var termoutPermutes1 = new CyVector<CySjPermute>();
            termoutPermutes0.SetSize(chipParams.NumDrqsPerController);
            termoutPermutes1.SetSize(chipParams.NumDrqsPerController);

            var dmaChannels = new CySjInst[chipParams.NumDrqsPerController];
            for (int i = 0; i < chipParams.NumDrqsPerController; i++)
            {
                var dmaName = "dma_" + i;
                var dma = parent.CreateInst(dmaName, dmaCell);
                dma.CompRow = -1;
                dma.CompCol = -1;
                dma.CompIdx = i;
                dmaChannels[i] = dma;

                var drqNet = parent.CreateNet(dma.Name + "__" + drqPort.Name);
                dma.CreateTerm(drqPort, drqNet);

                var terminNet = parent.CreateNet(dma.Name + "__" + terminPort.Name);
                dma.CreateTerm(terminPort, terminNet);

                var termoutNet = parent.CreateNet(dma.Name + "__" + termoutPort.Name);
                dma.CreateTerm(termoutPort, termoutNet);

                dma.CreateTerm(clockPort, clkBus);

                // Channel i's termin net is driven by output out_i of the shared termin permute
                // built above.
                terminPermute.AddOutput(@"out_" + i, terminNet);

                // drq
                CySjNet[] idmuxSources = new CySjNet[16];
                // Of the 16 mux source slots, only slot 0 (the FFB connected to this channel) and
                // slot 1 (the DMAC drq DSI location at index i) are filled. The rest stay null,
                // and slots 0 and 1 are also null when no term is found.
                idmuxSources[0] = null;
                CyPkFFBLocation.FFBType ffbType;
                int loc;
                string portName;
                int portIndex;
                if (chipParams.FFBConnectedToDMA(i, out ffbType, out loc, out portName, out portIndex))
                {
                    CySjTerm src = GetFFBTerm(parent, ffbType, loc, portName, portIndex);
                    if (src != null)
                        idmuxSources[0] = src.Net;
                    else
                        idmuxSources[0] = null;
                }
                var dsiLoc = chipParams.LocationOnDSI("DMAC", 0, drqPort.Name, i);
                var dsiTerm = GetDsiTerm(parent, chipParams, dsiLoc);
                idmuxSources[1] = null;
                if (dsiTerm != null)
                    idmuxSources[1] = dsiTerm.Net;
                String idmuxName = @"dma_idmux_" + i;
                CreateMux(parent, idmuxName, drqNet, idmuxSources);

                // Example: i = 5 gives ix = 0 and a demux named dma_termout0_demux_5, while i = 20
                // gives ix = 1 and dma_termout1_demux_20.
                int ix = i / 16;
                if (ix == 0)
                {
                    var p = parent.CreatePermute(@"dma_termout0_demux_" + i, 1);
                    p.AddInput("in", termoutNet);
                    termoutPermutes0[i] = p;
                }
                if (ix == 1)
                {
                    var p = parent.CreatePermute(@"dma_termout1_demux_" + i, 1);
                    p.AddInput("in", termoutNet);
                    termoutPermutes1[i] = p;
                }
            }

            // This second pass links each demux to a mux on the DSI termout0 or termout1 location
            // at idx = i % 16. For i = 20: ix = 1 and idx = 4, so output out_4 of
            // dma_termout1_demux_20 drives net dma_termout1_demux_20__out_4, which feeds input
            // in_20 of dma_dsi_termout1_mux_4. The DSI term becomes that mux's output only if it
            // exists.
            for (int i = 0; i < chipParams.NumDrqsPerController; i++)
            {
                int ix = i / 16;
                int idx = (i % 16);
                var portIn = @"out_" + idx.ToString();
                var portOut = @"in_" + i.ToString();
                if (ix == 0)
                {
                    var p = parent.CreatePermute(@"dma_dsi_termout0_mux_" + idx, 1);
                    var dsiLoc = chipParams.LocationOnDSI("DMAC", 0, termoutPort.Name + "0", idx);
                    var dsiTerm = GetDsiTerm(parent, chipParams, dsiLoc);
                    if (dsiTerm != null)
                        p.AddOutput("out", dsiTerm.Net);
                    var net = parent.CreateNet(termoutPermutes0[i].Name + "__" + portIn);
                    termoutPermutes0[i].AddOutput(portIn, net);
                    p.AddInput(portOut, net);
                }
                else
                {
                    var p = parent.CreatePermute(@"dma_dsi_termout1_mux_" + idx, 1);
                    var dsiLoc = chipParams.LocationOnDSI("DMAC", 0, termoutPort.Name + "1", idx);
                    var dsiTerm = GetDsiTerm(parent, chipParams, dsiLoc);
                    if (dsiTerm != null)
                        p.AddOutput("out", dsiTerm.Net);
                    var net = parent.CreateNet(termoutPermutes1[i].Name + "__" + portIn);
                    termoutPermutes1[i].AddOutput(portIn, net);
                    p.AddInput(portOut, net);
                }
            }
            return dmaChannels;
        }

        #region Clock Block Wrapper class

        /// <summary>
        /// Exposes the P35 clock block definition to the base generator. The DSI input maps to
        /// DclkGlb and the global system clock to ClkBusGlb, and the global system clock is
        /// reported as unable to reach the DSI.
        /// </summary>
        private class CySjArchP35ClockBlockWrapper : CyPkSjArchGenerator.ICySjArchClockBlockWrapper 
        {
            private CyP3CompDefClockBlockCell ClockCell;

            internal CySjArchP35ClockBlockWrapper(CyP3CompDefClockBlockCell clkCell)
            {
                ClockCell = clkCell;
            }
            NorleNo.Common.Base.CyVector<CyPortDef> CyPkSjArchGenerator.ICySjArchClockBlockWrapper.PortDefs
            {
                get { return ClockCell.PortDefs; }
            }

            CyPortDef CyPkSjArchGenerator.ICySjArchClockBlockWrapper.DsiIn
            {
                get { return ClockCell.DclkGlb; }
            }

            CyPortDef CyPkSjArchGenerator.ICySjArchClockBlockWrapper.GlobalSysClk
            {
                get { return ClockCell.ClkBusGlb; }
            }

            bool CyPkSjArchGenerator.ICySjArchClockBlockWrapper.CanGlobalSysClkConnectToDsi
            {
                get { return false; }
            }
        }
        #endregion
    }
}
