/*
 * Builds the trigger routing of the chip and turns its routed state into configuration bits. Each
 * trigger group in the chip parameters' TriggerMap gets one demux bus with a wire per group
 * output. Each output also gets a mux whose output jack drives that wire. ConnectTriggerMuxes
 * wires CPUSS DSI signals into the mux inputs and hands CPUSS outputs to DRQ boxes. After routing
 * has set the mux values, GeneratePhysicalBitstream packs each group's selections into a register
 * and adds UDB interface trigger settings. CreateHodsAndBuses must run before CreateBoxes, because
 * CreateBoxes reaches the bus wires through TriggerWire.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    [Guid("C88CFBAD-88E1-4BF7-A25B-6FA26DDE25D4"),
    DebuggerDisplay("Name={Name}"), CySerializable, CyTypeMapper]
    class CyM0S8TriggerHod : CyHod, ICyPhysicalBitstreamGenerator
    {
        /// <summary>
        /// Passes owner and location to CyHod; the bus and mux arrays stay null until
        /// CreateHodsAndBuses and CreateBoxes fill them.
        /// </summary>
        public CyM0S8TriggerHod(CyHod owner, CyPkLocation loc)
            : base(owner, loc)
        {}

        /// <summary>
        /// Rebuilds the hod from a CyArchiver; the trigger arrays are filled only by the Create
        /// methods shown here.
        /// </summary>
        protected CyM0S8TriggerHod(CyArchiver ar): base(ar) {}

        // One bus per trigger group, with one wire per group output.
        CyPkBus[] m_triggerBuses;

        // One mux per trigger group output.
        CyMuxBox[][] m_triggerMuxes;

        #region Public Methods

        /// <summary>
        /// Creates a bus for each trigger group, with a wire for each of its outputs.
        /// </summary>
        protected override void CreateHodsAndBuses()
        {
            CyPkChip topChip = CyPkChip.FindRoot(this);
            CyPkChipParams parms = topChip.Params;
            CyPkChipLocation chipLoc = topChip.Location;

            // Bus index i matches group index i throughout, so TriggerBus(i) always belongs to
            // trGrps[i].
            IList<CyTriggerGroup> trGrps = parms.TriggerMap;
            m_triggerBuses = new CyPkBus[trGrps.Count];

            for (int i = 0; i < trGrps.Count; i++)
            {
                CyTriggerGroup trGrp = trGrps[i];
                // Each bus takes the next bus allocation id from the root chip and records this
                // hod's location.
                CyPkBusLocation trBusLoc =
                    new CyPkBusLocation(chipLoc, (int)topChip.GetNextBusAllocId(), (CyPkLocation)Location);
                // Track count equals the group's output count; for a hod named "trig", group 2
                // gives "trig_TRGRP2_BUS".
                CyPkBus trBus = m_triggerBuses[i] = new CyPkBus(
                    this, trBusLoc, trGrp.Outputs.Length, 0, 1, CyPkBus.BusType.DEMUX,
                    string.Format(Name + "_TRGRP{0}_BUS", i));

                // Creates one wire per track over the bus's owned track span; TriggerWire(i, j)
                // later fetches wire j of this bus.
                for (int j = 0; j < trBus.TrackCount; j++)
                {
                    new CyWire(trBus, j, trBus.OwnedTrackStart, trBus.OwnedTrackEnd);
                }
            }
            
            // The base class runs only after every trigger bus and wire exists.
            base.CreateHodsAndBuses();
        }

        /// <summary>
        /// The muxes for the trigger data that this hod may possibly drive.
        /// Outputs single wire per bus.
        /// </summary>
        protected override void CreateBoxes()
        {
            CyPkChip topChip = CyPkChip.FindRoot(this);
            CyPkChipParams parms = topChip.Params;
            CyPkChipLocation chipLoc = topChip.Location;
            IList<CyTriggerGroup> trGrps = parms.TriggerMap;

            // Jagged array: group i holds one mux per output, and each mux has one input per group
            // input.
            m_triggerMuxes = new CyMuxBox[trGrps.Count][];
            for (int i = 0; i < trGrps.Count; ++i)
            {
                CyTriggerGroup trGrp = trGrps[i];
                m_triggerMuxes[i] = new CyMuxBox[trGrp.Outputs.Length];
                for (int j = 0; j < trGrp.Outputs.Length; j++)
                {

                    string name = String.Format("hodmux_trgrp{0}_tr{1}", i, j);
                    CyLocation loc = new CyPkTriggerMuxLocation(chipLoc.ChipId, (byte)i, (byte)j);
                    // Jacks 0 to NumInputs-1 are the inputs, matched to group input indexes; the
                    // jack at NumInputs is the single output.
                    CyMuxBox tgMux = m_triggerMuxes[i][j] = new CyMuxBox(this, loc, name, trGrp.Inputs.Length, 1);
                    tgMux.Initialize();

                    // Connect output wire
                    tgMux.GetOwnedJackAt(tgMux.NumInputs).ConnectToWire(TriggerWire(i, j));
                }
            }

            base.CreateBoxes();
        }

        public CyWire TriggerWire(int groupIdx, int outIdx)
        {
            // Wire at track outIdx, index 0, of the group's bus; out-of-range indexes throw from
            // the array lookup.
            return TriggerBus(groupIdx).GetOwnedWireAt(outIdx, 0);
        }

        public CyPkBus TriggerBus(int groupIdx)
        {
            return m_triggerBuses[groupIdx];
        }

        public CyMuxBox TriggerMux(int groupIdx, int outIdx)
        {
            return m_triggerMuxes[groupIdx][outIdx];
        }

        /// <summary>
        /// Handles each group in three passes: it resolves DSI source wires, connects them to every
        /// mux of the group, and then links CPUSS outputs to DRQ boxes.
        /// </summary>
        public virtual void ConnectTriggerMuxes()
        {
            CyPkChip topChip = CyPkChip.FindRoot(this);
            CyPkChipParams parms = topChip.Params;
            IList<CyTriggerGroup> trGrps = parms.TriggerMap;
            // The enum name matches the "CPUSS" literal tested by IsZeroInput.
            string CPUSSstr = CyPkFFBLocation.FFBType.CPUSS.ToString();
            for (int i = 0; i < trGrps.Count; i++)
            {
                CyTriggerGroup trGrp = trGrps[i];

                // DSI wires feeding the trigger group inputs
                CyWire[] inputWires = new CyWire[trGrp.Inputs.Length];
                for (int j = 0; j < trGrp.Inputs.Length; j++)
                {
                    // An entry stays null for a zero input, a non-CPUSS block, a signal other than
                    // out_tr or tr_udb, or a missing DSI location.
                    CyFixedFunction source = trGrp.Inputs[j].Item1;
                    if (! IsZeroInput(source))
                    {
                        if (source.FFB == CPUSSstr)
                        {
                            if (source.Signal == "out_tr" || source.Signal == "tr_udb")
                            {
                                // Looks the signal up on CPUSS instance 0 and converts the DSI
                                // location to the chip's DSI wire.
                                CyDSILocation dsiLoc = parms.LocationOnDSI(CPUSSstr, 0, source.Signal, source.Wire);
                                inputWires[j] = dsiLoc == null ? null : topChip.GetDsiWire(dsiLoc);
                            }
                        }
                    }
                }

                // Connect the DSI wires to every mux of the group
                for (int j = 0; j < trGrp.Outputs.Length; j++)
                {
                    CyMuxBox grpMux = TriggerMux(i, j);
                    // The same wire goes to jack k of every mux, so any output can select any
                    // connected input; null entries leave that jack open.
                    for (int k = 0; k < trGrp.Inputs.Length; k++)
                    {
                        if (inputWires[k] != null)
                        {
                            grpMux.GetOwnedJackAt(k).ConnectToWire(inputWires[k]);
                        }
                    }
                }

                for (int j = 0; j < trGrp.Outputs.Length; j++)
                {
                    // Only the first route listed for an output decides its destination.
                    CyFixedFunction ff = trGrp.Outputs[j][0].Item1;

                    CyWire trigger = TriggerWire(i, j);

                    if (ff.FFB == CPUSSstr)
                    {
                        // A CPUSS destination is bound to the DRQ box numbered by the function's
                        // instance in the first DRQ controller; other destinations get no
                        // connection here.
                        CyPkDrqBox drq = topChip.GetDrqAt(0).GetDrqBox(ff.Inst);
                        drq.ConnectToDrq(trigger);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the selected input of each trigger mux into its trigger group output register,
        /// then adds the DSI trigger configuration.
        /// </summary>
        /// <returns>The physical bitstream</returns>
        public virtual CyConfigBits GeneratePhysicalBitstream()
        {
            // Each trigger group is a single register, 4 bits per mux
            CyPkChip topChip = (CyPkChip) Chip;
            // The section of each group covers 4 bits per output: a group with 3 outputs gives 12
            // bits, and mux j occupies bits 4j to 4j+3.
            CyPkChipParams parms = topChip.Params;
            CyBlockRegMap regMap = topChip.DeviceNode.RegisterMap;
            IList<CyTriggerGroup> trGrps = parms.TriggerMap;

            CyConfigBits bs = new CyConfigBits();
            for (int i = 0; i < trGrps.Count; i++)
            {
                CyTriggerGroup trGrp = trGrps[i];

                // The register can be null if none of the searched names exist in the map.
                CyBlockElement reg = GetOutputRegisterName(regMap, i);
                CyConfigBitsSection bits = new CyConfigBitsSection(
                    "TR_GROUP" + i, reg, CyDevSection.CONFIG, 0, 4 * trGrp.Outputs.Length);
                bits.InitializationType = CyConfigBitsSection.InitType.DONTKNOW_EXPLICIT_NOWRITE;
                // A negative mux value, which ConfigureDsiTriggers treats as no selection, is
                // written as 0; value 5 on output 2 puts 0101 in bits 8 to 11.
                for (int j = 0; j < trGrp.Outputs.Length; ++j)
                {
                    // One nibble per mux.
                    bits.SetWord(4 * j, (uint) Math.Max(m_triggerMuxes[i][j].GetValue(), 0));
                }

                // Group sections come first, followed by any UDB interface sections that
                // ConfigureDsiTriggers appends.
                bs.Append(bits);
            }

            // Configure DSI triggers based on routes.
            ConfigureDsiTriggers(bs);
            
            return bs;
        }
        
        #endregion

        #region Privates

        /// <summary>
        /// Finds the trigger group output control register under one of its known names.
        /// </summary>
        /// <param name="regMap">Register map</param>
        /// <param name="grpIdx">Group index of the register</param>
        /// <returns>The register if found</returns>
        static CyBlockElement GetOutputRegisterName(CyBlockRegMap regMap, int grpIdx)
        {
            // For group 1 it tries "PERI_TR_GROUP1_TR_OUT_CTL", then the same with "0", then the
            // two names without a group number, and returns null if all miss.
            string name = "PERI_TR_GROUP" + grpIdx + "_TR_OUT_CTL";
            CyBlockElement search = regMap.GetElementByFullName(name);
            if (search == null)
                search = regMap.GetElementByFullName(name + "0");

            if (search == null)
                search = regMap.GetElementByFullName("PERI_TR_GROUP_TR_OUT_CTL");
            if (search == null)
                search = regMap.GetElementByFullName("PERI_TR_GROUP_TR_OUT_CTL0");
            return search;
        }

        /// <summary>
        /// Bits needed for software-controlled triggers from UDBs to DSI.
        /// </summary>
        /// <param name="bs">The overall bitstream</param>
        void ConfigureDsiTriggers(CyConfigBits bs)
        {
            // In trigger groups, find routes from udb/software:udb to cpu:dsi.
            CyM0S8Chip chip = (CyM0S8Chip) Chip;
            CyPkChipParams parms = chip.Params;
            IList<CyTriggerGroup> trGrps = parms.TriggerMap;
            string CPUSSstr = CyPkFFBLocation.FFBType.CPUSS.ToString();

            // Without a UDB interface block or its TR_CFG register, nothing is appended.
            CyBlockInst udbif = chip.GetUdbifBlock();
            if (udbif == null)
                return;

            CyRegister tr_cfg = udbif.GetRegisterByName("TR_CFG");
            if (tr_cfg == null)
                return;

            // One bit per DMA request wire that a tr_udb source feeds; dsi2udbRegs records whether
            // any output selects tr_udb at all.
            uint dmaIfTrInMask = 0;
            bool dsi2udbRegs = false;
            for (int i = 0; i < trGrps.Count; i++)
            {
                CyTriggerGroup trGrp = trGrps[i];

                for (int j = 0; j < trGrp.Outputs.Length; j++)
                {
                    CyFixedFunction ff = trGrp.Outputs[j][0].Item1;
                    // The mux value indexes the group's inputs directly, so the input order must
                    // match the mux jack order from ConnectTriggerMuxes.
                    int muxVal = TriggerMux(i, j).GetValue();

                    if (muxVal >= 0)
                    {
                        CyFixedFunction source = trGrps[i].Inputs[muxVal].Item1;

                        if (source.FFB == CPUSSstr && source.Signal == "tr_udb")
                        {
                            dsi2udbRegs = true;

                            // Mask bits are considered only when the controller has DRQs and the
                            // destination is CPUSS dmac_tr_in.
                            if (parms.NumDrqsPerController != 0)
                            {
                                if (ff.FFB == CPUSSstr && ff.Signal == "dmac_tr_in")
                                {
                                    // Here the DRQ box is chosen by the function's wire number and
                                    // a bit is set only for a carried cell of DrqType 0; wire 3
                                    // sets 0x8.
                                    CyPkDrqBox drq = chip.GetDrqAt(0).GetDrqBox(ff.Wire);
                                    CyPkDrqCell drqCell = drq.Carrying as CyPkDrqCell;
                                    if (drqCell != null && drqCell.DrqType == 0)
                                        dmaIfTrInMask |= (1u << ff.Wire);
                                }
                            }
                        }
                    }
                }
            }

            // Send DMAs to UDB via tr_cfg control
            if (dmaIfTrInMask != 0)
            {
                // TR_CFG is written only when at least one mask bit is set, as one 32-bit word at
                // offset 0.
                CyConfigBitsSection setup = new CyConfigBitsSection(
                    tr_cfg.Name, tr_cfg, CyDevSection.CONFIG, 0, 4);
                setup.SetWords(0, dmaIfTrInMask, ConfigBitsWordSize.WORD_32_BIT);
                setup.InitializationType = CyConfigBitsSection.InitType.DONTKNOW_EXPLICIT_NOWRITE;
                bs.Append(setup);
            }

            // Enable UDBIF TR_CLK_CTL clocks
            CyRegister tr_clk_ctl = udbif.GetRegisterByName("TR_CLK_CTL");
            // The clock enable bit is written when any output selects tr_udb, even if no mask bit
            // was set.
            CyRegField trclkBit = tr_clk_ctl.GetFieldByName("TR_CLOCK_ENABLE");
            if (dsi2udbRegs)
            {
                CyConfigBitsSection trclk = new CyConfigBitsSection(
                    tr_clk_ctl.Name, tr_clk_ctl, CyDevSection.CONFIG, 0, 1);
                // Writes the field's mask, which sets every bit of TR_CLOCK_ENABLE.
                trclk.SetWord(0, trclkBit.Mask);
                bs.Append(trclk);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// See if this is an always-zero route descriptor for the trigger group
        /// </summary>
        /// <param name="ff">The route endpoint</param>
        /// <returns>Is it an always zero input?</returns>
        static internal bool IsZeroInput(CyFixedFunction ff)
        {
            // Matches only the CPUSS "zero" signal; such inputs never get a wire.
            return ff.FFB == "CPUSS" && ff.Signal == "zero";
        }

        #endregion
    }
}
