/*
 * Adapts a mapped PSoC design into the static timing analysis model, so that each component
 * matches a timing library cell before the timing graph is built. Two overridden hooks, one per
 * component definition and one per component, switch on the definition name. They add or rename
 * ports, record attributes and generics, and rewire signals: clocks are moved to FFB outputs,
 * datapath carry chains are split into direct per-signal links, and IO pads are split into input
 * and output halves. Each hook then renames definitions to their FFB type where that applies and
 * defers to the base class. CreateInternalEdges later adds zero-delay edges for datapath chain,
 * bus clock and USB DMA terminal links. Component ports created here name port definitions, such
 * as pin_input, that only the definition pass adds.
 */
using System;
using System.Collections.Generic;
using System.Text;

using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Mapped;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Placer;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    class CyPkStaDesignTransform : CyStaDesignTransform
    {
        #region Member
        
        #region IO Pin Names

        /// <summary>
        /// Port names that replace the IO cell's own ports: the input becomes pin_input, the
        /// bidirectional pad is split into pad_in and pad_out, and when OE sync is set, oe_reg
        /// drives oe_internal through a signal created in TransformIo.
        /// </summary>
        public const string IO_PIN_INPUT = "pin_input";
        public const string IO_PAD_IN = "pad_in";
        public const string IO_PAD_OUT = "pad_out";
        public const string IO_OE_REG = "oe_reg";
        public const string IO_OE_INTERNAL = "oe_internal";

        #endregion

        /// <summary>
        /// Mapped design taken from the DB at construction and only read afterwards. It supplies
        /// the mapped component definitions, the clock bus signal and the chip used for FFB
        /// renaming.
        /// </summary>
        protected CyPkDesignMapped MappedDesign
        {
            get;
            private set;
        }

        #endregion

        public CyPkStaDesignTransform(CyPkStaModel model, CyStaDesign design, CyPkDB db)
            : base(model, design, db.DWRMgr)
        {
            MappedDesign = db.MappedDesign;
        }

        #region Description Template Modifications

        /// <summary>
        /// Runs the cell-specific edits first, while the definition still has its mapped name,
        /// because the switch matches on that name. It then renames the definition and hands it to
        /// the base class. Names not listed, such as "usbcell", reach the rename and the base call
        /// with no change here.
        /// </summary>
        protected override CyErr TransformCompDef(CyStaCompDef compDef)
        {
            switch(compDef.Name)
            {
                case "clockblockcell":
                    this.TransformCompDefClockBlock(compDef);
                    break;
                case "iocell":
                    this.TransformCompDefIo(compDef);
                    break;
                case "datapathcell":
                    this.TransformCompDefDp(compDef);
                    break;
                case "macrocell":
                    this.TransformCompDefMc(compDef);
                    break;
                case "statuscell":
                    this.TransformCompDefStatus(compDef);
                    break;
                case "statusicell":
                    this.TransformCompDefStatusI(compDef);
                    break;
                case "synccell":
                    this.TransformCompDefSync(compDef);
                    break;
                case "controlcell":
                    this.TransformCompDefControl(compDef);
                    break;
                case "count7cell":
                    this.TransformCompDefCount7(compDef);
                    break;
                case "drqcell":
                    this.TransformDrq(compDef);
                    break;
                case "interrupt":
                    this.TransformInt(compDef);
                    break;
                case "emifcell":
                    AddBusClkPort(compDef);
                    break;
            }

            // Rename is done after the switch so the cases above see the original name. For
            // non-FFB definitions TransformCompDefName returns the same name, so the rename has no
            // effect.
            Design.CompDefMgr.RenameCompDef(compDef.Name, this.TransformCompDefName(compDef.Name));

            return base.TransformCompDef(compDef);
        }
        
        /// <summary>
        /// Returns the FFB type name for an FFB definition valid on this chip architecture, and the
        /// input name in every other case. That includes any name not found in the mapped
        /// definition manager, and every definition on P35 or M0S8 devices, which keep their mapped
        /// names.
        /// </summary>
        private string TransformCompDefName(string compDefName)
        {
            ICyDcDevice device = this.MappedDesign.Chip.DeviceNode;
            CyPkFFBCompDef compDef = this.MappedDesign.CompDefMgr.Locate(compDefName) as CyPkFFBCompDef;
            
            // Negated conjunction: a missing or non-FFB definition, an FFB type invalid for the
            // architecture, or a P35 or M0S8 device each make the name pass through unchanged.
            if (!(compDef != null && this.MappedDesign.Chip.IsValidFFBCompForArch(compDef)
                && !CyDcUtils.IsP35(device) && !CyDcUtils.IsM0S8(device)))
            {
                return compDefName;
            }
            
            return compDef.FFBType.ToString();
        }

        #endregion

        #region Design Mapping

        /// <summary>
        /// Per-component counterpart of TransformCompDef. It applies the cell-specific rewiring,
        /// then adds clock, enable and reset generics, then points the component at the renamed
        /// definition, then calls the base class. Only some cases return a CyErr; the void helpers
        /// leave res at Ok.
        /// </summary>
        protected override CyErr TransformComponent(CyStaComp comp)
        {
            CyErr res = CyErr.Ok;
            switch(comp.CompDefName)
            {
                case "clockblockcell":
                    res = TransformClockBlock(comp);
                    break;
                case "macrocell":
                    res = TransformMacrocell(comp);
                    break;
                case "iocell":
                    res = TransformIo(comp);
                    break;
                case "synccell":
                    res = TransformSync(comp);
                    break;
                case "controlcell":
                    res = TransformControl(comp);
                    break;
                case "count7cell":
                    res = TransformCount7(comp);
                    break;
                case "datapathcell":
                    res = TransformDp(comp);
                    break;
                case "drqcell":
                    this.AddDrqClock(comp);
                    break;
                case "interrupt":
                    this.AddIrqClock(comp);
                    break;
                case "logicalport":
                    this.TransformLogicalPort(comp);
                    break;
                case "emifcell":
                    this.AddBusClkTerm(comp);
                    break;
            }
            
            // An error, such as an IO component with no mapped IO cell, stops here. Clock and
            // reset generics, the rename and the base transform are then all skipped for that
            // component.
            if (res.IsNotOk)
            {
                return res;
            }

            this.AddClkResetAttributes(comp);

            // Uses the same mapping as the definition rename in TransformCompDef, so the component
            // keeps naming a definition that exists after the rename.
            comp.CompDefName = TransformCompDefName(comp.CompDefName);

            return base.TransformComponent(comp);
        }

        /// <summary>
        /// Adds edges that the base class does not derive from signals: datapath chain outputs, the
        /// datapath bus clock and the USB DMA terminal. It walks every component and runs before
        /// the base edge creation.
        /// </summary>
        public override CyErr CreateInternalEdges(CyStaGraph graph)
        {
            foreach (CyStaComp comp in Design.CompMgr)
            {
                switch (comp.CompDefName)
                {
                    case "datapathcell":
                        this.CreateDpEdges(graph, comp);
                        break;
                    case "usbcell":
                        this.CreateUsbEdges(graph, comp);
                        break;
                }
            }

            return base.CreateInternalEdges(graph);
        }

        #endregion

        #region Common attributes and values

        /// <summary>
        /// Writes clock-enable and reset generics from the mapped cell. clk_inv, clken_inv and
        /// reset_inv are written only when the matching signal exists, each true when its polarity
        /// is not Normal. clken_mode is written for every UDB content cell, even without an enable,
        /// where GetEnableVal gives 1. Example: an inverted clock with a constant-high enable gives
        /// clk_inv true, no clken_inv, and clken_mode 1.
        /// </summary>
        private void AddClkResetAttributes(CyStaComp comp)
        {
            ICyPkUdbContent content = comp.MappedComp as ICyPkUdbContent;
            if(content != null)
            {
                CyPolarity clkPolarity;
                CySignal clk = content.GetClock(out clkPolarity);
                if (clk != null)
                {
                    comp.Generics.Add("clk_inv", CyPkVh2Gen.FormatLit(clkPolarity != CyPolarity.Normal));
                }

                CySignal clkEn = content.ClkEnable;
                CyPolarity clkEnPolarity = content.ClkEnablePolarity;
                if(clkEn != null)
                {
                    comp.Generics.Add("clken_inv", CyPkVh2Gen.FormatLit(clkEnPolarity != CyPolarity.Normal));
                }
                // With no enable signal GetEnableVal returns 1, so this generic is always present
                // for UDB content.
                comp.Generics.Add("clken_mode", CyPkVh2Gen.FormatInt(GetEnableVal(clkEn, content.EnableMode)));
            }
            
            // A cell that implements the resettable interface takes the first branch. The
            // macrocell branch is used only otherwise, and it reads its reset as an equation
            // rather than a signal.
            ICyPkResetableCell resetContent = comp.MappedComp as ICyPkResetableCell;
            CyPkMacroCell mcContent = comp.MappedComp as CyPkMacroCell;

            if (resetContent != null)
            {
                CyPolarity resetPolarity;
                CySignal reset = resetContent.GetReset(out resetPolarity);
                if( reset != null)
                {
                    comp.Generics.Add("reset_inv", CyPkVh2Gen.FormatLit(resetPolarity != CyPolarity.Normal));
                }
            }
            else if ( mcContent != null )
            {
                CyPolarity resetPolarity;
                CyEqn reset = mcContent.GetReset(out resetPolarity);
                if ( reset != null )
                {
                    comp.Generics.Add("reset_inv", CyPkVh2Gen.FormatLit(resetPolarity != CyPolarity.Normal));
                }
            }
        }
      
        #endregion

        #region ClockBlock

        /// <summary>
        /// Adds FFB clock output port definitions to the clock block: one "_ff" port for the clock
        /// bus, and one indexed "_ff_i" port per bit of the analog and digital global clocks.
        /// Example: with an aclk width of 4, names "&lt;aclk&gt;_ff_0" through "&lt;aclk&gt;_ff_3"
        /// are added, plus the same four indices for the clk_a_dig global.
        /// </summary>
        private void TransformCompDefClockBlock(CyStaCompDef compDef)
        {
            CyP3CompDefClockBlockCell clockBlock = this.MappedDesign.CompDefClockBlockCell;

            compDef.AddPortDef(clockBlock.ClkBusGlb.Name + "_ff", CyDirection.Output, CyPkVh2Gen.c_std_ulogic);
            
            // The clk_a_dig ports use the aclk width as their bound, so both families always get
            // the same count.
            for(int i = 0; i < clockBlock.AclkGlb.FixedWidth; ++i)
            {
                compDef.AddPortDef(string.Format(
                    "{0}_ff_{1}",
                    clockBlock.AclkGlb.Name,
                    i), CyDirection.Output, CyPkVh2Gen.c_std_ulogic);
                compDef.AddPortDef(string.Format(
                    "{0}_ff_{1}",
                    clockBlock.ClkADigGlb.Name, i), CyDirection.Output, CyPkVh2Gen.c_std_ulogic);
            }

            for (int i = 0; i < clockBlock.DclkGlb.FixedWidth; ++i)
            {
                compDef.AddPortDef(string.Format(
                    "{0}_ff_{1}",
                   clockBlock.DclkGlb.Name, i), CyDirection.Output, CyPkVh2Gen.c_std_ulogic);
            }

        }

        /// <summary>
        /// Walks a copy of the port list because RedirectFFBClock may create a port on this same
        /// component through GetOrCreatePort, which would change comp.Ports during the loop. Always
        /// returns Ok.
        /// </summary>
        private CyErr TransformClockBlock(CyStaComp comp)
        {
            foreach (CyStaPort source in new List<CyStaPort>(comp.Ports.Values))
            {
                // check regular global clock signals
                CyPort port = source.MappedPort;
                if (port != null)
                {
                    // A null name means this port has no FFB counterpart, and its signal is left
                    // as it is.
                    string ffbClkName = Model.GetFFBClockName(port);
                    if (ffbClkName != null)
                    {
                        RedirectFFBClock(source, ffbClkName);
                    }
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Moves only the FFB targets of a clock signal onto the FFB clock output port of the same
        /// component. Non-FFB and emifcell targets stay on the original signal. When the port has
        /// no signal or no FFB target, nothing is created, so the extra output port exists only
        /// when it drives something.
        /// </summary>
        private void RedirectFFBClock(CyStaPort source, string ffbClkName)
        {
            CyStaSignal signal = source.Signal;
            if (signal == null)
            {
                return;
            }

            // Targets are gathered first because RemoveTarget below changes signal.Targets, which
            // cannot be changed while its keys are being enumerated.
            List<CyStaPort> ffbs = new List<CyStaPort>();

            // find all FFB targets
            foreach (CyStaPort target in signal.Targets.Keys)
            {
                // emifcell targets are kept on the original clock even though their mapped cell is
                // an FFB cell.
                if (target.Comp.MappedComp is CyPkFFBCell && target.Comp.CompDefName != "emifcell")
                {
                    ffbs.Add(target);
                }
            }

            if (ffbs.Count == 0)
            {
                return;
            }
            
            CyStaPort ffbclk = source.Comp.GetOrCreatePort(ffbClkName, CyDirection.Output);

            // disconnect them from the original source
            foreach (CyStaPort ffb in ffbs)
            {
                signal.RemoveTarget(ffb);

                // connect them to FFB clock output that was created in the ClockBlock component definition
                Connect(ffbclk, ffb);
            }
        }

        #endregion

        #region udb
        /// <summary>
        /// Overload for cells with one clock port and no preset.
        /// </summary>
        private void AddUdbSpecialPortAttributes(CyStaCompDef cd,
                                                 CyStaPortDef clock,
                                                 CyStaPortDef clkEn,
                                                 CyStaPortDef reset)
        {
            this.AddUdbSpecialPortAttributes(cd, new CyStaPortDef[] {clock}, clkEn, reset, null);
        }
        /// <summary>
        /// Overload for one clock port plus a preset, as used by the macrocell.
        /// </summary>
        private void AddUdbSpecialPortAttributes(CyStaCompDef cd,
                                                 CyStaPortDef clock,
                                                 CyStaPortDef clkEn,
                                                 CyStaPortDef reset,
                                                 CyStaPortDef preset)
        {
            this.AddUdbSpecialPortAttributes(cd, new CyStaPortDef[] { clock }, clkEn, reset, preset);
        }
        /// <summary>
        /// Records which ports play the clock, enable, reset and preset roles as string attributes
        /// udb_clk, udb_clken, udb_reset and udb_preset. Each is written only when its argument is
        /// given. udb_clk joins all clock names with commas, so clock ports "clock" and "clock_n"
        /// give "clock,clock_n".
        /// </summary>
        private void AddUdbSpecialPortAttributes(CyStaCompDef cd,
                                                 IEnumerable<CyStaPortDef> clock,
                                                 CyStaPortDef clkEn,
                                                 CyStaPortDef reset,
                                                 CyStaPortDef preset)
        {
            // MoveNext tests for at least one element without walking the sequence. An empty or
            // null clock list writes no udb_clk attribute.
            if (clock != null && clock.GetEnumerator().MoveNext())
            {
                StringBuilder clockStr = new StringBuilder();
                bool first = true;
                foreach (CyStaPortDef c in clock)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        clockStr.Append(',');
                    }
                    clockStr.Append(c.Name);
                }
                cd.Attributes.Add("udb_clk", CyPkVh2Gen.FormatString(clockStr.ToString()));
            }
            if (clkEn != null)
            {
                cd.Attributes.Add("udb_clken", CyPkVh2Gen.FormatString(clkEn.Name));
            }
            if (reset != null)
            {
                cd.Attributes.Add("udb_reset", CyPkVh2Gen.FormatString(reset.Name));
            }
            if (preset != null)
            {
                cd.Attributes.Add("udb_preset", CyPkVh2Gen.FormatString(preset.Name));
            }
        }
        #endregion
        #region Macrocell

        /// <summary>
        /// Adds a "&lt;Q&gt;_fixed" output definition, which TransformMacrocell uses to re-source a
        /// broken output. It also records the clock, enable, reset and preset roles and the carry
        /// chain pair as udb_chain "&lt;cin&gt;,&lt;cout&gt;".
        /// </summary>
        private void TransformCompDefMc(CyStaCompDef cd)
        {
            CyPkCompDefMacroCell mc = MappedDesign.CompDefMacroCell;

            // The loop stops at the first match, right after the port definition list grows, so at
            // most one "_fixed" definition is added.
            foreach (CyStaPortDef portDef in cd.PortDefs)
            {
                if (portDef.Name == mc.Q.Name)
                {
                    cd.AddPortDef(portDef.Name + "_fixed", portDef.Direction, portDef.Type);
                    break;
                }
            }

            // The "_0" suffix selects bit 0 of the clock, asynchronous reset and asynchronous
            // preset bus ports.
            AddUdbSpecialPortAttributes(cd, cd.GetPortDef(mc.Clk.Name + "_0"),
                                        cd.GetPortDef(mc.ClkEnable.Name),
                                        cd.GetPortDef(mc.AR.Name + "_0"),
                                        cd.GetPortDef(mc.AP.Name + "_0"));
            cd.Attributes.Add("udb_chain", CyPkVh2Gen.FormatString(mc.Cin.Name + "," + mc.Cout.Name));
        }
        
        /// <summary>
        /// Hard cast: this runs only for "macrocell" components, whose mapped cell is expected to
        /// be a CyPkMacroCell. Always returns Ok after the macrocell model fills the generics.
        /// </summary>
        private CyErr TransformMacrocell(CyStaComp staComp)
        {
            CyPkMacroCell mc = (CyPkMacroCell)staComp.MappedComp;
            CyPkCompDefMacroCell mcCd = MappedDesign.CompDefMacroCell;

            if(mc.Output != null && (mc.IsCCModeOn || mc.FixedByUser))
            {
                // we need to break this signal because B.3.1 macrocell will generate
                // combinatorial loops which the STA engine will naturally detect and bark at
                CyStaSignal signal = Design.SigMgr.GetSignal(mc.Output.Name);
                // The name matches the definition added in TransformCompDefMc. The new port takes
                // over the mapped port and becomes the signal's source, so the original Q port no
                // longer drives it.
                CyStaPort oldSource = staComp.GetOrCreatePort(mcCd.Q.Name + "_fixed", CyDirection.Output);
                oldSource.MappedPort = signal.Source.MappedPort;
                signal.Source = oldSource;
            }

            CyPkMacrocellModel.GetMacrocellParams(mc, staComp.Generics);

            return CyErr.Ok;
        }

        #endregion

        #region Ports

        /// <summary>
        /// Alternative clock inputs (inverted, external and inverted external) for sync and count7
        /// cells. They are listed with the main clock in udb_clk, and SetUdbClockPort may move the
        /// clock connection onto one of them.
        /// </summary>
        private static void AddUdbClockPorts(CyStaCompDef compDef)
        {
            compDef.AddPortDef(CyPkZCell.TermClockN, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);
            compDef.AddPortDef(CyPkZCell.TermExtClk, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);
            compDef.AddPortDef(CyPkZCell.TermExtClkN, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);
        }

        #endregion

        #region Status

        /// <summary>
        /// Status cell: clock, enable and reset roles only; the cell has no preset and no extra
        /// ports.
        /// </summary>
        private void TransformCompDefStatus(CyStaCompDef compDef)
        {
            CyPkCompDefStatusCell cd = this.MappedDesign.CompDefStatusCell;

            AddUdbSpecialPortAttributes(compDef,
                                        compDef.GetPortDef(cd.Clock.Name),
                                        compDef.GetPortDef(cd.ClkEnable.Name),
                                        compDef.GetPortDef(cd.Reset.Name));
        }
        /// <summary>
        /// Same role attributes for the status cell with interrupt.
        /// </summary>
        private void TransformCompDefStatusI(CyStaCompDef compDef)
        {
            CyPkCompDefStatusICell cd = this.MappedDesign.CompDefStatusICell;

            AddUdbSpecialPortAttributes(compDef,
                                        compDef.GetPortDef(cd.Clock.Name),
                                        compDef.GetPortDef(cd.ClkEnable.Name),
                                        compDef.GetPortDef(cd.Reset.Name));
        }
        #endregion

        #region Sync

        /// <summary>
        /// Adds the alternative clock ports, then lists all four as possible clocks. There is no
        /// reset or preset role for this cell.
        /// </summary>
        private void TransformCompDefSync(CyStaCompDef compDef)
        {
            CyPkCompDefSyncCell cd = this.MappedDesign.CompDefSyncCell;

            AddUdbClockPorts(compDef);
            AddUdbSpecialPortAttributes(compDef,
                                        new CyStaPortDef[] 
                                        {
                                            compDef.GetPortDef(cd.Clock.Name),
                                            compDef.GetPortDef(CyPkZCell.TermClockN),
                                            compDef.GetPortDef(CyPkZCell.TermExtClk),
                                            compDef.GetPortDef(CyPkZCell.TermExtClkN)
                                        },
                                        compDef.GetPortDef(cd.ClkEnable.Name),
                                        null,
                                        null);
        }

        /// <summary>
        /// Only moves the clock onto the port that matches its polarity and source. Always returns
        /// Ok.
        /// </summary>
        private CyErr TransformSync(CyStaComp staComp)
        {
            this.SetUdbClockPort(staComp);

            return CyErr.Ok;
        }

        #endregion

        #region Control

        /// <summary>
        /// The bus clock input added here is connected to the UDB clock bus in TransformControl.
        /// </summary>
        private void TransformCompDefControl(CyStaCompDef compDef)
        {
            compDef.AddPortDef(CyPkStaDpNames.BusClk, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);

            CyPkCompDefControlCell cd = this.MappedDesign.CompDefControlCell;
            AddUdbSpecialPortAttributes(compDef, compDef.GetPortDef(cd.Clock.Name),
                                        compDef.GetPortDef(cd.ClkEnable.Name),
                                        compDef.GetPortDef(cd.Reset.Name));
        }

        /// <summary>
        /// Connects the UDB clock bus signal, as chosen by the overridable GetUdbClkBusName, to the
        /// control cell's bus clock port. Always returns Ok.
        /// </summary>
        private CyErr TransformControl(CyStaComp staComp)
        {
            CyStaPort ctltermclk = staComp.GetOrCreatePort(CyPkStaDpNames.BusClk, CyDirection.Input);
            CyStaSignal busClk = this.Design.SigMgr.GetSignal(this.GetUdbClkBusName());
            busClk.AddTarget(ctltermclk);
            return CyErr.Ok;
        }

        #endregion

        #region Count 7

        /// <summary>
        /// Like the sync cell, with four possible clock ports, but it also records a reset role.
        /// </summary>
        private void TransformCompDefCount7(CyStaCompDef compDef)
        {
            AddUdbClockPorts(compDef);
            
            CyPkCompDefCount7Cell cd = this.MappedDesign.CompDefCount7Cell;

            AddUdbSpecialPortAttributes(compDef,
                                        new CyStaPortDef[] 
                                        {
                                            compDef.GetPortDef(cd.Clock.Name),
                                            compDef.GetPortDef(CyPkZCell.TermClockN),
                                            compDef.GetPortDef(CyPkZCell.TermExtClk),
                                            compDef.GetPortDef(CyPkZCell.TermExtClkN)
                                        },
                                        compDef.GetPortDef(cd.ClkEnable.Name),
                                        compDef.GetPortDef(cd.Reset.Name),
                                        null);
        }
        
        /// <summary>
        /// Moves the clock onto its polarity and source port. In alternate mode it also switches to
        /// the "count7cell_alt" library cell. Hard cast: count7cell components are expected to map
        /// to CyPkCount7Cell.
        /// </summary>
        protected virtual CyErr TransformCount7(CyStaComp staComp)
        {
            this.SetUdbClockPort(staComp);

            CyPkCount7Cell count7 = (CyPkCount7Cell)staComp.MappedComp;
            if(count7.AlternateMode)
            {
                staComp.LibCellName = "count7cell_alt";
            }
            return CyErr.Ok;
        }

        #endregion

        #region DP

        /// <summary>
        /// Replaces the single chain-in and chain-out ports with one input and one output per
        /// chained signal from GetChainPorts (key is the input, value is the output). It adds a bus
        /// clock input and lists every chain port in udb_chain. Example: pairs (a, b) and (c, d)
        /// give udb_chain "a,b,c,d".
        /// </summary>
        private void TransformCompDefDp(CyStaCompDef cd)
        {
            CyPkCompDefDatapathCell dp = MappedDesign.CompDefDPCell;
            cd.RemovePortDef(dp.ChainIn.Name);
            cd.RemovePortDef(dp.ChainOut.Name);

            foreach(KeyValuePair<string, string> ports in CyPkStaDpNames.GetChainPorts())
            {
                cd.AddPortDef(ports.Key, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);
                cd.AddPortDef(ports.Value, CyDirection.Output, CyPkVh2Gen.c_std_ulogic);
            }

            cd.AddPortDef(CyPkStaDpNames.BusClk, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);

            AddUdbSpecialPortAttributes(cd, cd.GetPortDef(dp.Clock.Name),
                                        cd.GetPortDef(dp.ClkEnable.Name),
                                        cd.GetPortDef(dp.Reset.Name));
            List<string> chain = new List<string>();
            foreach (KeyValuePair<string, string> ports in CyPkStaDpNames.GetChainPorts())
            {
                chain.Add(ports.Key);
                chain.Add(ports.Value);
            }
            cd.Attributes.Add("udb_chain", CyPkVh2Gen.FormatString(string.Join(",", chain.ToArray())));
        }

        /// <summary>
        /// Adds zero-delay edges from each chain output to each of its targets, and from the clock
        /// bus source port to this datapath's bus clock port. The bus clock port is created for
        /// every datapath in TransformDp, so GetPort finds it here.
        /// </summary>
        private void CreateDpEdges(CyStaGraph graph, CyStaComp comp)
        {
            foreach(KeyValuePair<string, string> ports in CyPkStaDpNames.GetChainPorts())
            {
                CyStaPort output = comp.GetPort(ports.Value);
                if(output == null)
                {
                    // Chain outputs never linked by TransformDp have no port, and are skipped.
                    continue;
                }
                CyStaSignal chain = output.Signal;
                if(chain == null)
                {
                    continue;
                }

                foreach(CyStaPort input in chain.Targets.Keys)
                {
                    // have to make sure its input never got hooked
                    if(output.Node != null && input.Node != null && chain.Targets[input].Count == 0)
                    {
                        graph.CreateEdge(output.Node, input.Node, CyStaDelay.Zero, input);
                    }
                }
            }

            CyStaPort clock = comp.GetPort(CyPkStaDpNames.BusClk);
            graph.CreateEdge(this.Design.CompMgr.LookupPort(this.MappedDesign.ClkBus.Source).Node, 
                                clock.Node, 0.0, clock);
        }
        
        /// <summary>
        /// Adds parallel input and output generics, hooks the bus clock, and splits the chain to
        /// the next datapath into direct per-signal links. When parallel out or parallel in is
        /// used, it also takes over the control PO or status PI cell in the same UDB. Always
        /// returns Ok.
        /// </summary>
        protected CyErr TransformDp(CyStaComp staComp)
        {
            CyPkCompDefDatapathCell cd = (CyPkCompDefDatapathCell)staComp.MappedComp.CompDef;
            CyPkDatapathCell mc = (CyPkDatapathCell)staComp.MappedComp;

            staComp.Generics.Add("uses_p_in", CyPkVh2Gen.FormatLit(mc.UsesParallelIn));
            staComp.Generics.Add("uses_p_out", CyPkVh2Gen.FormatLit(mc.UsesParallelOut));

            CyStaPort busClock = staComp.GetOrCreatePort(CyPkStaDpNames.BusClk, CyDirection.Input);
            CyStaSignal sig = this.Design.SigMgr.GetSignal(this.GetUdbClkBusName());
            sig.AddTarget(busClock);

            CyStaPort chainOut = staComp.GetPort(cd.ChainOut.Name);
            // Only the first target is rewired, because the loop ends after removing the chain
            // signal.
            if(chainOut != null && chainOut.Signal != null && chainOut.Signal.Targets.Count >= 1)
            {
                foreach(KeyValuePair<CyStaPort, IList<CyGraphEdge<CyStaNode, CyStaEdge>>> target 
                            in chainOut.Signal.Targets)
                {
                    CyStaPort other = target.Key;
                    CyStaComp otherComp = other.Comp;

                    // connect the ports up directly
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Ce0, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Ce0I, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Cl0, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Cl0I, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Z0, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Z0I, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Ff0, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Ff0I, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Ce1, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Ce1I, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Cl1, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Cl1I, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Z1, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Z1I, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Ff1, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Ff1I, CyDirection.Input));
                    
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.CoMsb, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Ci, CyDirection.Input));
                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.SolMsb, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Sir, CyDirection.Input));

                    this.Connect(staComp.GetOrCreatePort(CyPkStaDpNames.Cfbo, CyDirection.Output), 
                                 otherComp.GetOrCreatePort(CyPkStaDpNames.Cfbi, CyDirection.Input));

                    // Reverse links, where the next datapath drives this one: its right shift out
                    // feeds this cell's left shift in, and its msb output feeds this cell's msb
                    // input.
                    this.Connect(otherComp.GetOrCreatePort(CyPkStaDpNames.Sor, CyDirection.Output), 
                                 staComp.GetOrCreatePort(CyPkStaDpNames.Sil, CyDirection.Input));
                    this.Connect(otherComp.GetOrCreatePort(CyPkStaDpNames.Cmsbo, CyDirection.Output), 
                                 staComp.GetOrCreatePort(CyPkStaDpNames.Cmsbi, CyDirection.Input));

                    // The old chain net and both chain ports are removed once every per-signal
                    // link exists. The break is needed because RemoveTarget has changed the
                    // Targets collection being enumerated.
                    CyStaSignal chain = chainOut.Signal;
                    chain.RemoveTarget(other);
                    chain.Source = null;
                    staComp.RemovePort(cd.ChainOut.Name);
                    otherComp.RemovePort(cd.ChainIn.Name);
                    this.Design.SigMgr.Remove(chain.Name);
                    break;
                }
            }

            CyPkControlPOCell ctlPoc;   // check to see if we need to hook to control PO
            if (mc.UsesParallelOut && mc.Carrier != null)
            {
                CyPkUdb udb = (CyPkUdb)(mc.Carrier.Owner);
                ctlPoc = udb.Control.CarriedAsCell as CyPkControlPOCell;
                if (ctlPoc != null)
                {
                    CyStaComp ctlComp = Design.CompMgr.GetComp(ctlPoc.Name);
                    CyPkCompDefControlPOCell ctlComDef = (CyPkCompDefControlPOCell)ctlPoc.CompDef;
                    // Checks up to eight control bits. Each bit that has a port gets its signal
                    // re-sourced from this datapath's "<POut>_i" port, so those signals are now
                    // driven by the datapath rather than by the control cell.
                    for (int i = 0; i < 8; ++i)
                    {
                        CyStaPort origCtlPort = ctlComp.GetPort(ctlComDef.Control.Name, i);
                        if (origCtlPort != null)
                        {
                            CyStaPort newCtlPort = staComp.GetOrCreatePort(cd.POut.Name + "_" + i, origCtlPort.Direction);
                            origCtlPort.Signal.Source = newCtlPort;
                        }
                    }
                }
            }

            CyPkStatusPICell sPic;   // check to see if we need to hook to status PI
            if (mc.UsesParallelIn && mc.Carrier != null)
            {
                CyPkUdb udb = (CyPkUdb)(mc.Carrier.Owner);
                sPic = udb.Status.CarriedAsCell as CyPkStatusPICell;
                if (sPic != null)
                {
                    CyStaComp statComp = Design.CompMgr.GetComp(sPic.Name);
                    CyPkCompDefStatusPICell statComDef = (CyPkCompDefStatusPICell)sPic.CompDef;
                    // Each of up to eight status bits that has a port moves its signal's target
                    // from the status cell to this datapath's "<PIn>_i" port. ContainsKey keeps
                    // the port from being added to the same signal twice.
                    for (int i = 0; i < 8; ++i)
                    {
                        CyStaPort statusInPort = statComp.GetPort(statComDef.m_status.Name, i);
                        if (statusInPort != null)
                        {
                            CyStaPort newStatusInPort = staComp.GetOrCreatePort(cd.PIn.Name + "_" + i, statusInPort.Direction);
                            CyStaSignal statusInSig = statusInPort.Signal;
                            statusInSig.RemoveTarget(statusInPort);
                            if (!statusInSig.Targets.ContainsKey(newStatusInPort))
                            {
                                statusInSig.AddTarget(newStatusInPort);
                            }
                        }
                    }
                }
            }
            
            return CyErr.Ok;
        }

        #endregion

        /// <summary>
        /// Uses ClkBus.Name directly rather than GetUdbClkBusName. The TermClock port is the one
        /// TransformDrq added to the definition.
        /// </summary>
        private void AddDrqClock(CyStaComp comp)
        {
            CyStaPort clock = comp.GetOrCreatePort(CyPkZCell.TermClock, CyDirection.Input);
            this.Design.SigMgr.GetSignal(MappedDesign.ClkBus.Name).AddTarget(clock);
        }

        /// <summary>
        /// Same hookup for interrupts, to the port added by TransformInt.
        /// </summary>
        private void AddIrqClock(CyStaComp comp)
        {
            CyStaPort clock = comp.GetOrCreatePort(CyPkZCell.TermClock, CyDirection.Input);
            this.Design.SigMgr.GetSignal(MappedDesign.ClkBus.Name).AddTarget(clock);
        }

        /// <summary>
        /// Detaches the precharge port and every input port of the logical port from their signals.
        /// TransformIo connects those same input signals to each IO cell instead. The logical port
        /// also gets inversion and enable-mode generics for its input and output sides.
        /// </summary>
        private void TransformLogicalPort(CyStaComp comp)
        {
            CyPkLogicalPort port = (CyPkLogicalPort)comp.MappedComp;
            CyPkCompDefLogicalPort compDef = port.MyCompDef;

            CyStaPort var = comp.GetPort(compDef.Precharge.Name);
            if(var != null && var.Signal != null)
            {
                var.Signal.RemoveTarget(var);
                var.Signal = null;
            }
            
            foreach(CyPortDef pDef in compDef.PortDefs)
            {
                if(pDef.Direction == CyDirection.Input)
                {
                    var = comp.GetPort(pDef.Name);
                    if(var != null && var.Signal != null)
                    {
                        var.Signal.RemoveTarget(var);
                        var.Signal = null;
                    }
                }
            }

            // Inversion generics are written as 0 or 1; clken and reset inversion are 0 when no
            // signal is attached. Example: an inverted input clock with no enable gives in_clk_inv
            // 1, in_clken_inv 0, and in_clken_mode 1.
            comp.Generics.Add("in_clk_inv", CyPkVh2Gen.FormatInt((port.IsInClockInverted ? 1 : 0)));
            comp.Generics.Add("in_clken_inv",
                CyPkVh2Gen.FormatInt(
                    (port.InClkEnable == null ||
                    port.InClkEnablePolarity == CyPolarity.Normal ?
                        0 : 1)));
            comp.Generics.Add("in_clken_mode", CyPkVh2Gen.FormatInt(
                GetEnableVal(port.InClkEnable, port.InEnableMode)));

            {
                CyPolarity polarity;
                CySignal sig = port.GetInReset(out polarity);
                comp.Generics.Add("in_rst_inv",
                                    CyPkVh2Gen.FormatInt(
                                    (sig == null ||
                                    polarity == CyPolarity.Normal ?
                                        0 : 1) ));
            }

            comp.Generics.Add("out_clk_inv", CyPkVh2Gen.FormatInt((port.IsOutClockInverted ? 1 : 0)));
            comp.Generics.Add("out_clken_inv",
                CyPkVh2Gen.FormatInt(
                    (port.OutClkEnable == null ||
                    port.OutClkEnablePolarity == CyPolarity.Normal ?
                        0 : 1)));
            comp.Generics.Add("out_clken_mode", CyPkVh2Gen.FormatInt(
                GetEnableVal(port.OutClkEnable, port.OutEnableMode)));

            {
                CyPolarity polarity;
                CySignal sig = port.GetOutReset(out polarity);
                comp.Generics.Add("out_rst_inv",
                                    CyPkVh2Gen.FormatInt(
                                    (sig == null ||
                                    polarity == CyPolarity.Normal ?
                                        0 : 1) ));
            }
        }

        /// <summary>
        /// Encodes an enable as a mode number: no signal gives 1, a constant gives its value (1 or
        /// 0), a static enable gives 2, and a dynamic enable or any other type gives 3. Example: an
        /// enable tied constant low gives 0, which differs from the 1 given when there is no enable
        /// at all.
        /// </summary>
        private static int GetEnableVal(CySignal sig, CyEnableType type)
        {
            // special case
            if (sig == null)
            {
                return 1;
            }
            
            if(sig.IsConstant)
            {
                return sig.ConstantValue ? 1 : 0;
            }
            else switch (type)
            {
                case CyEnableType.Static:
                    return 2;
                case CyEnableType.Dynamic:
                    return 3;
                default:
                    // should never happen
                    return 3;
            }
        }

        /// <summary>
        /// Overridable choice of the clock bus used by control and datapath cells. DRQ, interrupt,
        /// EMIF, IO and the datapath bus-clock edge read ClkBus directly.
        /// </summary>
        protected virtual string GetUdbClkBusName()
        {
            return MappedDesign.ClkBus.Name;
        }

        /// <summary>
        /// Moves the clock connection when the clock is inverted or an external clock is used. The
        /// new port name is the external or normal clock name, plus "_n" when inverted. Example:
        /// inverted with no external clock gives TermClock + "_n"; external and not inverted gives
        /// TermExtClk. Nothing changes when there is no clock port, no connected signal or no
        /// mapped clock.
        /// </summary>
        private void SetUdbClockPort(CyStaComp comp)
        {
            ICyPkUdbContent content = comp.MappedComp as ICyPkUdbContent;
            if (content != null)
            {
                CyStaPort clk = comp.GetPort(CyPkZCell.TermClock);
                if(clk == null || clk.Signal == null)
                {
                    return;
                }

                CyPolarity clkPolarity;
                if(content.GetClock(out clkPolarity) != null)
                {
                    bool invertClock = clkPolarity != CyPolarity.Normal;
                    bool extClkUsed = content.ExtClkUsed;
                    if(invertClock || extClkUsed)
                    {
                        string portName = extClkUsed ? CyPkZCell.TermExtClk : CyPkZCell.TermClock;
                        if(invertClock)
                        {
                            portName += "_n";
                        }

                        // The old port is removed before the new one is created. The new port
                        // keeps the old mapped port, so it still refers back to the same mapped
                        // terminal.
                        CyStaSignal sig = clk.Signal;
                        sig.RemoveTarget(clk);
                        comp.RemovePort(clk.Name);

                        CyStaPort newPort = comp.GetOrCreatePort(portName, CyDirection.Input);
                        newPort.MappedPort = clk.MappedPort;
                        sig.AddTarget(newPort);
                    }
                }
            }
        }

        #region IO

        /// <summary>
        /// Renames the input definition to pin_input, and splits the pad into a pad_in input and a
        /// pad_out output. It adds the OE register pair and copies every logical port input except
        /// precharge as a std_ulogic input. Each loop stops right after changing PortDefs.
        /// </summary>
        private void TransformCompDefIo(CyStaCompDef cd)
        {
            CyPkCompDefIOCell io = MappedDesign.CompDefIOCell;
            foreach (CyStaPortDef portDef in cd.PortDefs)
            {
                if (portDef.Name == io.Input.Name)
                {
                    cd.RemovePortDef(portDef.Name);
                    cd.AddPortDef(IO_PIN_INPUT, portDef.Direction, portDef.Type);
                    break;
                }
            }
            foreach (CyStaPortDef portDef in cd.PortDefs)
            {
                if (portDef.Name == io.Pad.Name)
                {
                    cd.RemovePortDef(portDef.Name);
                    cd.AddPortDef(IO_PAD_IN, CyDirection.Input, portDef.Type);
                    cd.AddPortDef(IO_PAD_OUT, CyDirection.Output, portDef.Type);
                    break;
                }
            }

            cd.AddPortDef(IO_OE_REG, CyDirection.Output, CyPkVh2Gen.c_std_ulogic);
            cd.AddPortDef(IO_OE_INTERNAL, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);

            CyPkCompDefLogicalPort logcd = MappedDesign.CompDefLogicalPortCell;
            foreach (CyPortDef portDef in logcd.PortDefs)
            {
                if( portDef.Direction == CyDirection.Input && portDef != logcd.Precharge)
                {
                    cd.AddPortDef(portDef.Name, portDef.Direction, CyPkVh2Gen.c_std_ulogic);
                }
            }
        }

        /// <summary>
        /// Picks the timing library cell from the pad type, sync needs and voltage, then rebuilds
        /// the input, pad, logical port and OE ports and writes the sync and logical port generics.
        /// A null mapped IO cell returns ExpectedIoComponent, which TransformComponent passes up.
        /// </summary>
        private CyErr TransformIo(CyStaComp staComp)
        {
            CyPkIOCell io = (CyPkIOCell) staComp.MappedComp;
            if(io == null)
            {
                return new CyErr(cystares.ExpectedIoComponent, new object[] { staComp.Name });
            }

            CyStaPort port;
            string libCellName = "iocell";
            // With no location the voltage stays 3.3, so no "_lv" suffix is added.
            double voltage = 3.3;
            bool isSio = false, isUsb = false;
            if(staComp.Location != null)
            {
                CyPkIOBoxLocation loc = (CyPkIOBoxLocation)staComp.Location;
                if(CyPkStaModel.GetIOModelInfo((CyPkDB)io.DB, loc, out voltage, out isSio, out isUsb).IsOk)
                {
                    if (isSio)
                    {
                        libCellName = "sio";
                    }
                    else if (isUsb)
                    {
                        libCellName = "usbio";
                    }
                }
            }

            string suffix =  string.Empty;
            if (io.InSyncNeeded && io.OutSyncNeeded)
            {
                suffix = "_ioreg";
            }
            else if (io.InSyncNeeded)
            {
                suffix = "_ireg";
            }
            else if (io.OutSyncNeeded)
            {
                suffix = "_oreg";
            }
            
            // Example: an SIO pad with only input sync at 1.8 V gives "sio" + "_ireg" + "_lv",
            // that is "sio_ireg_lv".
            if (CyBasic.CompareDoubles(voltage, 3.0) < 0)
            {
                suffix += "_lv";
            }
            
            staComp.LibCellName = libCellName + suffix;
            
            CyPkCompDefIOCell cd = io.MyCompDef;

            // The input port is replaced by pin_input. It keeps the mapped port when there is one
            // and stays a target of the same signal.
            if(staComp.Ports.TryGetValue(cd.Input.Name, out port))
            {
                CyStaSignal sig = port.Signal;
                if(sig != null)
                {
                    sig.RemoveTarget(port);
                }
                staComp.RemovePort(port.Name);
                CyStaPort newPort;
                if(port.MappedPort != null)
                {
                    newPort = staComp.GetOrCreatePort(port.MappedPort, IO_PIN_INPUT);
                }
                else
                {
                    newPort = staComp.GetOrCreatePort(IO_PIN_INPUT, CyDirection.Input);
                }
                newPort.PortDef = IO_PIN_INPUT;
                if(sig != null)
                {
                    sig.AddTarget(newPort);
                }
            }

            // The pad signal is detached and its source cleared. With no input, pad_in becomes the
            // signal's source. Otherwise a new pad_out output, mapped to the pad, becomes the
            // source and pad_in is added as a target.
            if (staComp.Ports.TryGetValue(cd.Pad.Name, out port))
            {
                CyStaSignal sig = port.Signal;
                if(sig != null)
                {
                    sig.RemoveTarget(port);
                    sig.Source = null;  // unset it so we can set it up correctly
                }
                staComp.RemovePort(port.Name);

                if(sig != null)
                {
                    if(io.Input == null)
                    {
                        sig.Source = staComp.GetOrCreatePort(IO_PAD_IN, CyDirection.Input);
                    }
                    else
                    {
                        CyStaPort newPort = staComp.GetOrCreatePort(port.MappedPort, IO_PAD_OUT);
                        newPort.PortDef = IO_PAD_OUT;
                        newPort.Direction = CyDirection.Output;
                        sig.Source = newPort;
                        sig.AddTarget(staComp.GetOrCreatePort(IO_PAD_IN, CyDirection.Input));
                    }
                }
            }

            // Each IO cell gets a port for every logical port input except precharge. A port is
            // hooked to the logical port's own signal for that input when there is one. Otherwise
            // the input clock port gets the clock bus when input sync is needed, and the output
            // clock port gets it for output sync, OE sync or clock output mode. Other ports stay
            // unconnected.
            CyStaSignal clkBusSig = Design.SigMgr.GetSignal(MappedDesign.ClkBus.Name);
            CyPkCompDefLogicalPort logcd = (CyPkCompDefLogicalPort)io.DB.MappedDesign.CompDefMgr.Locate(
                                                "logicalport");
            foreach(CyPortDef pDef in logcd.PortDefs)
            {
                if(pDef.Direction == CyDirection.Input && pDef != logcd.Precharge)
                {
                    CyStaPort newPort = staComp.GetOrCreatePort(pDef.Name, pDef.Direction);
                    newPort.PortDef = pDef.Name;
                    newPort.Direction = pDef.Direction;

                    CyStaSignal sig = null;
                    // if mapped port, then hook to it
                    if (io.LogicalPort != null && io.LogicalPort.GetSignal(pDef) != null)
                    {
                        sig = Design.SigMgr.GetSignal(io.LogicalPort.GetSignal(pDef).Name);
                    }
                    else if (pDef.IsClockPort && (
                        (pDef == logcd.InClock && io.InSyncNeeded) ||
                        (pDef == logcd.OutClock && (io.OutSyncNeeded || io.OESyncOption == CyPkIOCell.SyncSetting.SYNC
                                                    || io.OutputMode == CyPkIOCell.OutModeSetting.CLOCK))))
                    {
                        sig = clkBusSig;
                    }

                    if (sig != null)
                    {
                        sig.AddTarget(newPort);
                    }
                }
            }

            // With OE sync, a signal named "<io>__oe_internal" runs from oe_reg to oe_internal
            // inside the same component, giving the OE path a register stage in the timing graph.
            if(io.OESyncOption == CyPkIOCell.SyncSetting.SYNC)
            {
                CyStaPort oeRegPort = staComp.GetOrCreatePort(IO_OE_REG, CyDirection.Output);
                CyStaPort oeMockPort = staComp.GetOrCreatePort(IO_OE_INTERNAL, CyDirection.Input);

                CyStaSignal tSig = this.Design.SigMgr.Create(CyPkVh2Gen.AppendIdentifier(io.Name, "__oe_internal"));
                tSig.Source = oeRegPort;
                tSig.AddTarget(oeMockPort);
            }


            staComp.Generics.Add("in_sync_mode", CyPkVh2Gen.FormatInt(GetInSyncModeRegVal(io)));
            staComp.Generics.Add("out_sync_mode", CyPkVh2Gen.FormatInt(GetOutSyncModeRegVal(io)));
            staComp.Generics.Add("oe_sync_mode", CyPkVh2Gen.FormatInt(GetOeSyncModeRegVal(io)));

            // Ports of one logical port share its escaped name and differ by pin index.
            // is_pa_output is written only when the pin is a PA output, or its index matches any
            // of the six PA clock, enable or reset pins.
            if (io.LogicalPort != null)
            {
                CyPkLogicalPort lp = io.LogicalPort;
                staComp.Generics["logicalport"] =
                    CyPkVh2Gen.FormatString(CyPkVh2Gen.EscapeIdentifier(lp.Name));
                int pinIndex = lp.PinIdx(io);
                staComp.Generics["logicalport_pin_id"] = CyPkVh2Gen.FormatInt(pinIndex);
                if (io.IsPaOutputPin
                    || lp.PaInClk == pinIndex
                    || lp.PaInClkEn == pinIndex
                    || lp.PaInReset == pinIndex
                    || lp.PaOutClk == pinIndex
                    || lp.PaOutClkEn == pinIndex
                    || lp.PaOutReset == pinIndex)
                {
                    staComp.Generics["is_pa_output"] = CyPkVh2Gen.FormatInt(1);
                }
            }

            // Required capabilities are written as a 64-bit bit string.
            staComp.Generics["io_capabilities"] = CyPkVh2Gen.FormatBitString((ulong)io.RequiredCapabilities, 64);
            
            return CyErr.Ok;
        }

        /// <summary>
        /// Returns 0 when input sync is not needed. Otherwise NONE gives 0, SINGLE gives 1, DOUBLE
        /// gives 2, and any other mode gives 0.
        /// </summary>
        private static int GetInSyncModeRegVal(CyPkIOCell io)
        {
            if (!io.InSyncNeeded)
            {
                return 0;
            }

            switch (io.InSyncMode)
            {
                case CyPkIOCell.InSyncModeSetting.NONE:
                    return 0;
                case CyPkIOCell.InSyncModeSetting.SINGLE:
                    return 1;
                case CyPkIOCell.InSyncModeSetting.DOUBLE:
                    return 2;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Clock output mode takes precedence: inverted gives 3 and normal gives 2. Otherwise the
        /// result is 1 when output sync is needed, else 0.
        /// </summary>
        private static int GetOutSyncModeRegVal(CyPkIOCell io)
        {
            if (io.OutputMode == CyPkIOCell.OutModeSetting.CLOCK)
            {
                return io.OutputAsClockMode == CyPkIOCell.OutClockModeSetting.INVERTED
                    ? 3 : 2;
            }
            if (!io.OutSyncNeeded)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Derived from OutSyncNeeded alone: 1 when output sync is needed, else 0.
        /// </summary>
        private static int GetOeSyncModeRegVal(CyPkIOCell io)
        {
            return io.OutSyncNeeded 
                ? 1 : 0;
        }

        #endregion

        #region busclk
        /// <summary>
        /// Bus clock input definition for emifcell, connected per component in AddBusClkTerm.
        /// </summary>
        private static void AddBusClkPort(CyStaCompDef compDef)
        {
            compDef.AddPortDef(CyPkStaDpNames.BusClk, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);
        }

        /// <summary>
        /// Connects the clock bus signal to the EMIF bus clock port.
        /// </summary>
        private void AddBusClkTerm(CyStaComp comp)
        {
            CyStaPort port = comp.GetOrCreatePort(CyPkStaDpNames.BusClk, CyDirection.Input);
            Design.SigMgr.GetSignal(MappedDesign.ClkBus.Name).AddTarget(port);
        }
        #endregion

        #region Drq

        /// <summary>
        /// Clock input definition for DRQ cells, connected in AddDrqClock.
        /// </summary>
        private void TransformDrq(CyStaCompDef compDef)
        {
            compDef.AddPortDef(CyPkZCell.TermClock, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);
        }

        #endregion

        #region Irq
        /// <summary>
        /// Clock input definition for interrupts, connected in AddIrqClock.
        /// </summary>
        private void TransformInt(CyStaCompDef compDef)
        {
            compDef.AddPortDef(CyPkZCell.TermClock, CyDirection.Input, CyPkVh2Gen.c_std_ulogic);      
        }
        #endregion

        #region Usb

        /// <summary>
        /// Adds a zero-delay edge from the USB DMA terminal port to each of its targets that has no
        /// edge yet, so targets that already have edges are not linked twice. Nothing is added when
        /// the port or its signal is missing.
        /// </summary>
        private void CreateUsbEdges(CyStaGraph graph, CyStaComp usb)
        {
            // need to create edge between DMATermin port and IO/DP connected to it
            var cvyPkUsbBlock = (CyPkCompDefUsbCell)usb.MappedComp.CompDef;
            var term = usb.GetPort(cvyPkUsbBlock.DMA_Termin.Name);
            if (term != null && term.Signal != null)
            {
                foreach (var tgt in term.Signal.Targets)
                {
                    var dest = tgt.Key;
                    var edgeList = tgt.Value;
                    if (edgeList.Count == 0)
                        graph.CreateEdge(term.Node, dest.Node, 0.0, dest);
                }
            }
        }

        #endregion
    }
}
