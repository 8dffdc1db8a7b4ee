/*
 * Defines three packed cell types: a clock control cell, a comparator with its component
 * definition, and a connector with its component definition. Each cell finds its component
 * definition by raw name through the design's manager and binds signals to the port definitions
 * that definition declares. Clock polarity is kept in a field beside the clock signal and goes
 * back to negative whenever the clock is cleared. The comparator reads register names and
 * addresses from the chip's register map and uses its block id to pick registers and bit positions
 * for configuration bits and header defines. Connectors follow the targets of their signals
 * recursively to collect every component reachable through chains of connectors.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    #region ClockCtrl

    /// <summary>
    /// A cell holding one polarized clock and a separate AdigClock signal; only the polarized clock
    /// is reported when clock signals are gathered.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("CEA73661-582F-4af4-969D-697D13338EF7")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyPkClockCtrlCell : CyPkCell, ICyPkClkdItem
    {
        /// <summary>
        /// Starts negative and is read only together with an attached clock signal.
        /// </summary>
        CyPolarity m_clkPol = CyPolarity.NEGATIVE;

        protected CyPkClockCtrlCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// MyCompDef casts CompDef to CyPkCompDefClockCtrlCell, so the definition registered as
        /// "clockctrlcell" must be of that type.
        /// </summary>
        public CyPkClockCtrlCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate("clockctrlcell"), name) { }

        public CyPkCompDefClockCtrlCell MyCompDef { get { return (CyPkCompDefClockCtrlCell)this.CompDef; } }

        public void SetClock(CySignal sig) { this.SetClock(sig, CyPolarity.NEGATIVE); }
        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // A null signal forces the polarity back to negative whatever pol says, so detaching a
            // clock never leaves an inverted setting behind.
            m_clkPol = sig != null ? pol : CyPolarity.NEGATIVE;
            this.SetSignal(sig, this.MyCompDef.Clock);
        }
        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return this.GetSignal(this.MyCompDef.Clock);
        }
        /// <summary>
        /// With no clock attached this is false even though the stored polarity is negative.
        /// </summary>
        public bool IsClockInverted { get { return (this.GetSignal(this.MyCompDef.Clock) != null && CyArchBasic.IsNegativePol(m_clkPol)); } }

        public CySignal AdigClock
        {
            get { return this.GetSignal(this.MyCompDef.AdigClock); }
            set { this.SetSignal(value, this.MyCompDef.AdigClock); }
        }

        /// <summary>
        /// Only the Clock port is added; AdigClock is not part of the gathered set.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, this.GetSignal(MyCompDef.Clock));
        }

        /// <summary>
        /// Delegates, so reset gathering yields exactly the same signals as clock gathering.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
        }

        /// <summary>
        /// Contributes no enable signal; inputs is left unchanged.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {

        }
    }


    #endregion

    #region Comparator

    /// <summary>
    /// Declares two analog inputs, one digital output and two digital clock inputs, tied to
    /// comparator fixed-function locations through the FFB type.
    /// </summary>
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [System.Runtime.InteropServices.GuidAttribute("1C878F7F-655F-47f8-B2F9-A9390724B2DD")]
    internal class CyPkCompDefComparatorCell : CyPkFFBCompDef
    {
        public const string RawName = "comparatorcell";

        public readonly CyPortDef Vplus, Vminus;
        public readonly CyPortDef ClkUdb;
        public readonly CyPortDef Clock;
        public readonly CyPortDef Cmpout;

        protected CyPkCompDefComparatorCell(CyArchiver ar) : base(ar) { }

        public CyPkCompDefComparatorCell(DralaLix d) : base(d, RawName, CyPkFFBLocation.FFBType.Comparator)
        {
            this.Vplus = this.AddPortDef("vplus", CyDirection.IN, CySignalType.ANALOG);
            this.Vminus = this.AddPortDef("vminus", CyDirection.IN, CySignalType.ANALOG);
            this.Cmpout = this.AddPortDef("out", CyDirection.OUT, CySignalType.DIGITAL);
            this.ClkUdb = this.AddPortDef("clk_udb", CyDirection.IN, CySignalType.DIGITAL);
            // The UDB clock is placed and routed manually, while the main clock may come from
            // global GPIO, analog GPIO or global routing.
            this.ClkUdb.ClockFlags = PortDefClockFlags.ManualPlaceAndRoute;
            this.Clock = this.AddPortDef("clock", CyDirection.IN, CySignalType.DIGITAL);
            this.Clock.ClockFlags = PortDefClockFlags.AllowGlobalGPIO | PortDefClockFlags.AllowAnalogGPIO | PortDefClockFlags.AllowGlobalRoute;
        }
    }

    /// <summary>
    /// A comparator placed in a fixed-function block; the block id of its carrier selects
    /// registers, bit positions and the names it reports.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.GuidAttribute("0FA8A09C-BEB4-4917-BAD6-D1A043621B92")]
    internal class CyPkComparatorCell : CyPkFFBCell, ICyPkCgCell, ICyPkAnalogRoutingInfo, ICyPkCgSpecialCell, ICyPkPmCell, ICyPkClkdItem, ICyPkVrefTarget, ICyPkCellDevViewerHelper
    {
        CyPolarity m_clkPol = CyPolarity.NEGATIVE;
        /// <summary>
        /// Each polarity belongs to its own clock port, so Clock and ClkUdb can be inverted
        /// independently.
        /// </summary>
        CyPolarity m_clkUdbPol = CyPolarity.NEGATIVE;

        /// <summary>
        /// The timing engine needs to be informed of which cells in the project correspond to
        /// comparator location 0 and 1. Comparator location 0 can actually be one of two different
        /// cells. Layer boundaries blur what needs to be layer engine internal by only providing
        /// names as strings. This field keeps track of the names assigned by the HAL when a PK is
        /// passed through the Media Access Layer.
        /// </summary>
        private CyVector<string> m_userCompNames = new CyVector<string>();

        protected CyPkComparatorCell(CyArchiver ar) : base(ar) { }

        public CyPkComparatorCell(DralaLix design, CyName name) : base(design, design.CompDefMgr.Locate("comparatorcell"), name) 
        {
            // The list starts with the cell's own name; SetUserCompNames can replace it later.
            this.m_userCompNames.Add(name);
        }

        public CyPkCompDefComparatorCell MyCompDef { get { return (CyPkCompDefComparatorCell)this.CompDef; } }

        public CySignal Vplus { get { return this.GetSignal(MyCompDef.Vplus); } set { this.SetSignal(value, MyCompDef.Vplus); } }
        public CySignal Vminus { get { return this.GetSignal(MyCompDef.Vminus); } set { this.SetSignal(value, MyCompDef.Vminus); } }
        public CySignal Cmpout { get { return this.GetSignal(MyCompDef.Cmpout); } set { this.SetSignal(value, MyCompDef.Cmpout); } }
        
        public void SetClock(CySignal sig) { this.SetClock(sig, CyPolarity.NEGATIVE); }
        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // Same rule as the UDB clock: clearing the signal resets polarity to negative.
            m_clkPol = sig != null ? pol : CyPolarity.NEGATIVE;
            this.SetSignal(sig, MyCompDef.Clock);
        }
        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return this.GetSignal(MyCompDef.Clock);
        }
        public bool IsClockInverted { get { return (this.GetSignal(MyCompDef.Clock) != null && CyArchBasic.IsNegativePol(m_clkPol)); } }

        public void SetUdbClock(CySignal sig) { this.SetUdbClock(sig, CyPolarity.NEGATIVE); }
        public void SetUdbClock(CySignal sig, CyPolarity pol)
        {
            m_clkUdbPol = sig != null ? pol : CyPolarity.NEGATIVE;
            this.SetSignal(sig, MyCompDef.ClkUdb);
        }
        public CySignal GetUdbClock(out CyPolarity pol)
        {
            pol = m_clkUdbPol;
            return this.GetSignal(MyCompDef.ClkUdb);
        }
        public bool IsUdbClockInverted { get { return (this.GetSignal(MyCompDef.ClkUdb) != null && CyArchBasic.IsNegativePol(m_clkUdbPol)); } }

        /// <summary>
        /// Only the two analog inputs are reported; Cmpout is digital and outputs stays untouched.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, Vplus);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vminus);
        }

        public bool IsValidForAnalogPlaceAndRoute => true;

        /// <summary>
        /// Requires a placed carrier whose Location is a CyPkFFBLocation and whose Chip is a
        /// CyPkChip, because both are used straight after the as casts. Builds a LUT section, then
        /// a routing section whose clock selection depends on which clock is attached.
        /// </summary>
        public override CyConfigBits GenerateBitstream()
        {
            CyConfigBits bits = new CyConfigBits();

            CyPkFFBLocation loc = this.Carrier.Location as CyPkFFBLocation;
            string lutName = string.Format("ANAIF_CFG_LUT{0}", loc.BlkId);
            CyPkChip chip = this.Carrier.Chip as CyPkChip;
            CyBlockRegMap block_reg_map = chip.Params.Device.RegisterMap;
            CyBlockInst blk = (CyBlockInst)block_reg_map.GetElementByFullName(lutName);
            CyRegister reg = null;
            // Picks the register sitting at the block's base address; if none matches, reg stays
            // null and is passed as it is.
            foreach (CyRegister r in blk.Registers)
            {
                if (r.Address == blk.Address)
                {
                    reg = r;
                    break;
                }
            }
            CyConfigBitsSection section = new CyConfigBitsSection(lutName, reg, CyDevSection.DatapathConfig, ConfigBitsWordSize.ONE_BIT, 2, this.Carrier);
            // Word 0 gets 0x3 and word 1 the block id, so a comparator in block 1 writes the words
            // 3 and 1.
            section.SetWord(0, 0x3);
            section.SetWord(1, (uint)loc.BlkId);
            bits.Append(section);

            string cmpName = String.Format("CMP{0}", loc.BlkId);
            string cmpRtName = "ANAIF_RT_" + cmpName;
            blk = (CyBlockInst)block_reg_map.GetElementByFullName(cmpRtName);
            reg = blk.GetRegisterByName("CLK");
            // A single one-bit word taken from the CLK register of the ANAIF_RT_CMP block for this
            // id.
            section = new CyConfigBitsSection(cmpRtName, reg, CyDevSection.DatapathConfig, ConfigBitsWordSize.ONE_BIT, 1, this.Carrier);
            bits.Append(section);

            CyPolarity pol;
            CySignal sig = this.GetClock(out pol);
            // An analog clock with a source wins: its clock id is ORed into word 0. Otherwise an
            // attached UDB clock sets bit 2 (value 4). With neither, the word keeps its initial
            // value.
            if (sig != null && sig.IsAnalogClock && sig.Source != null)
            {
                section.SetWord(0, section.GetWord(0) | (uint)sig.ClockId);
            }
            else if (this.GetUdbClock(out pol) != null) // should be digital clock
                section.SetWord(0, section.GetWord(0) | (1 << 2));

            return bits;
        }

        /// <summary>
        /// Offers both the main clock and the UDB clock, in that order.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            CySignal sig = this.GetClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);
            sig = this.GetUdbClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);
        }

        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {

        }

        /// <summary>
        /// Yields nothing while unplaced; in block 2 it yields ANAIF_CFG_CMP2, ANAIF_RT_CMP2 and
        /// MFGCFG_ANAIF_CMP2.
        /// </summary>
        public IEnumerable<string> RDLNames
        {
            get
            {
                if (null != Carrier)
                {
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                    yield return "ANAIF_CFG_CMP" + pos;
                    yield return "ANAIF_RT_CMP" + pos;
                    yield return "MFGCFG_ANAIF_CMP" + pos;
                }
            }
        }

        /// <summary>
        /// One prefix per placed comparator, for example CMP2 in block 2.
        /// </summary>
        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                if (null != Carrier)
                {
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                    yield return "CMP" + pos;
                }
            }
        }

        /// <summary>
        /// Writes C defines keyed by the hierarchical instance name. Dictionary.Add throws on a
        /// duplicate key, so each instance can add its entries only once per dictionary. An
        /// unplaced cell adds nothing.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            if (!(Carrier is CyPkFixedFunctionBlockBox))
                return;

            int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;

            string inst = CyRTLUtils.ConvertRTLNameToHierName(this.Name);
            CyPkChip chip = (this.Carrier.Chip as CyPkChip);

            CyBlockInst blk = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("ANAIF_WRK_CMP");
            CyRegister reg = blk.GetRegisterByName("WRK");

            // The WRK register is shared by all comparators, so each one also gets its own shift
            // and one-bit mask into it.
            cgDict.Add(inst + "__" + reg.Name, reg.ShortDefineAddress);
            cgDict.Add(inst + "__" + reg.Name + "_SHIFT", string.Format("{0}u", pos.ToString()));
            // For block 2 the SHIFT entry is "2u" and the MASK entry is "0x04u", since 1 << 2 is
            // 4.
            cgDict.Add(inst + "__" + reg.Name + "_MASK", string.Format("0x{0:X2}u", 1 << pos));
            cgDict.Add(inst + "__" + "CMP_NUMBER", string.Format("{0}u", pos));
            cgDict.Add(inst + "__" + "CMP_MASK", string.Format("0x{0:X2}u", 1 << pos));

            // This comparator's own LUT block supplies its CR and MX register addresses, with no
            // shift or mask.
            blk = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("ANAIF_CFG_LUT" + pos);

            reg = blk.GetRegisterByName("CR");
            cgDict.Add(inst + "__LUT__" + reg.Name, reg.ShortDefineAddress);

            reg = blk.GetRegisterByName("MX");
            cgDict.Add(inst + "__LUT__" + reg.Name, reg.ShortDefineAddress);

            // The shared LUT status and mask registers use the same one-bit-per-block layout as
            // WRK.
            blk = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("ANAIF_WRK_LUT");

            reg = blk.GetRegisterByName("SR");
            cgDict.Add(inst + "__LUT__" + reg.Name, reg.ShortDefineAddress);
            cgDict.Add(inst + "__LUT__" + reg.Name + "_SHIFT", string.Format("{0}u", pos.ToString()));
            cgDict.Add(inst + "__LUT__" + reg.Name + "_MASK", string.Format("0x{0:X2}u", 1 << pos));

            reg = blk.GetRegisterByName("MSK");
            cgDict.Add(inst + "__LUT__" + reg.Name, reg.ShortDefineAddress);
            cgDict.Add(inst + "__LUT__" + reg.Name + "_SHIFT", string.Format("{0}u", pos.ToString()));
            cgDict.Add(inst + "__LUT__" + reg.Name + "_MASK", string.Format("0x{0:X2}u", 1 << pos));
        }

        #region ICyPkPmCell Members

        /// <summary>
        /// Always the same register index for every comparator; the block id only changes the mask.
        /// </summary>
        public int PmRegister() { return 7; }

        /// <summary>
        /// One bit per block, for example 0x08 for block 3; needs the carrier to be a
        /// CyPkFixedFunctionBlockBox.
        /// </summary>
        public int PmMask() { return 1 << (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId; }

        #endregion

        #region ICyPkVrefTarget Members

        /// <summary>
        /// Only the Vminus port accepts a voltage reference; any other port definition is refused.
        /// </summary>
        public bool IsIntendedTarget(CyPkVrefCell vref, CyPortDef portDef) { return portDef == this.MyCompDef.Vminus; }

        #endregion

        /// <summary>
        /// Yields the stored names lazily, so each enumeration sees whatever the list holds at that
        /// time.
        /// </summary>
        public IEnumerable<string> UserCompNames
        {
            get
            {
                foreach (string name in m_userCompNames)
                    yield return name;
            }
        }

        internal void SetUserCompNames(IEnumerable<string> userCompNames)
        {
            // Clears the list before adding, so the old names, including the constructor's own
            // name, are replaced and not merged.
            this.m_userCompNames.Clear();
            this.m_userCompNames.AddRange(userCompNames);
        }

        #region ICyPkCellDevViewerHelper Members

        /// <summary>
        /// Explicit interface member that returns the inherited cell name.
        /// </summary>
        NorleNo.Common.Db.DeviceDb.Arch.CyName NorleNo.Device.FitterPSoC.Common.Mapped.ICyPkCellDevViewerHelper.Name
        {
            get { return this.Name; }
        }

        #endregion
    } // CyPkComparatorCell

    #endregion

    #region Connector

    /// <summary>
    /// Declares two analog input ports, both sized by the design's "sig_width" name.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("44E71FD3-AC4E-4a7c-AF04-A96FAEBED175")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyPkCompDefConnectorCell : CyCompDef
    {
        public const string RawName = "connectorcell";

        public readonly CyPortDef Signal1;
        public readonly CyPortDef Signal2;

        protected CyPkCompDefConnectorCell(CyArchiver ar) : base(ar) { }

        public CyPkCompDefConnectorCell(DralaLix d) : base(d, RawName)
        {
            // The width name comes from the design's name manager, so both ports share one width
            // parameter.
            CyName sigWidth = new CyName(d.NameMgr.FindName("sig_width"));

            this.Signal1 = this.AddPortDef("signal1", CyDirection.IN, sigWidth, -1, CySignalType.ANALOG);
            this.Signal2 = this.AddPortDef("signal2", CyDirection.IN, sigWidth, -1, CySignalType.ANALOG);
        }
    }

    /// <summary>
    /// Joins analog signals bit by bit across two ports; the width passed at construction bounds
    /// every offset it accepts.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("00FFA772-1B58-4676-AD19-0E3FD3D45248")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    internal class CyPkConnectorCell : CyPkCell, ICyPkCellDevViewerHelper
    {
        int m_width;
        /// <summary>
        /// Set once at construction; it decides both IsVeraAnalogControl and whether analog place
        /// and route considers the cell.
        /// </summary>
        bool m_isNetJoin;

        protected CyPkConnectorCell(CyArchiver ar) : base(ar) { }

        public CyPkConnectorCell(DralaLix design, CyName name, int width, bool isNetJoin) : base(design, design.CompDefMgr.Locate("connectorcell"), name)
        {
            this.m_width = width;
            this.m_isNetJoin = isNetJoin;
        }

        public CyPkCompDefConnectorCell MyCompDef { get { return (CyPkCompDefConnectorCell)this.CompDef; } }

        public void SetSignal1(CySignal sig, int off)
        {
            // Negative offsets are ignored and nothing is set.
            if (off >= 0)
            {
                this.SetSignal(sig, this.MyCompDef.Signal1, off);
            }
        }
        public CySignal GetSignal1(int off)
        {
            // An offset outside 0 to Width-1 returns null without touching the port.
            return ((off >= 0 && off < this.Width) ? this.GetSignal(this.MyCompDef.Signal1, off) : null);
        }

        public void SetSignal2(CySignal sig, int off)
        {
            if (off >= 0 && off < this.Width)
            {
                this.SetSignal(sig, this.MyCompDef.Signal2, off);
            }
        }
        public CySignal GetSignal2(int off)
        {
            return ((off >= 0 && off < this.Width) ? this.GetSignal(this.MyCompDef.Signal2, off) : null);
        }

        public int Width { get { return m_width; } }

        public bool IsNetJoin { get { return m_isNetJoin; } }

        /// <summary>
        /// Net-join connectors count as Vera analog controls; all other connectors do not.
        /// </summary>
        public override bool IsVeraAnalogControl { get { return IsNetJoin; } }

        /// <summary>
        /// Walks every offset of Signal1, then every offset of Signal2, adding what each position
        /// holds.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs)
        {
            for (int i = 0; i < Width; i++)
                CyPkRoutingUtils.AddSignalToSet(inputs, GetSignal1(i));
            for (int i = 0; i < Width; i++)
                CyPkRoutingUtils.AddSignalToSet(inputs, GetSignal2(i));
        }

        /// <summary>
        /// Net joins are always excluded; otherwise the connector qualifies only when gathering
        /// finds at least one signal, so the result rests on the gathered inputs.
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                if (IsNetJoin)
                    return false;

                CySet<CySignal> routeInputs = new CySet<CySignal>();
                CySet<CySignal> routeOutputs = new CySet<CySignal>();

                GatherRoutableAnalogSignals(routeInputs);
                return (routeInputs.Count != 0) || (routeOutputs.Count != 0);
            }
        }

        /// <summary>
        /// Depth-first walk shared with FindComponentsPerSignal. The seen list is passed through
        /// every recursive call, so a signal is expanded only once, and that stops endless loops
        /// when connectors reference each other.
        /// </summary>
        public void FindAllConnectedComponents(List<CySignal> seen, List<CyComp> comps)
        {
            for (int index = 0; index < Width; index++)
            {
                CySignal sig1 = GetSignal1(index);
                if (sig1 != null)
                {
                    if (!seen.Contains(sig1))
                    {
                        seen.Add(sig1);
                        FindComponentsPerSignal(sig1, seen, comps);
                    }
                }
                CySignal sig2 = GetSignal2(index);
                if (sig2 != null)
                {
                    if (!seen.Contains(sig2))
                    {
                        seen.Add(sig2);
                        FindComponentsPerSignal(sig2, seen, comps);
                    }
                }
            }
        }

        /// <summary>
        /// Each target of the signal is visited. A connector other than this one is expanded
        /// recursively before it is itself added. Every component goes into comps at most once, and
        /// this connector is never added. Example: this connector A reaches connector B on signal
        /// s, and B reaches component X on signal t. Expanding B finds s already seen, so it
        /// expands t and adds X; back in A, B is added, giving comps = [X, B].
        /// </summary>
        void FindComponentsPerSignal(CySignal signal, List<CySignal> seen, List<CyComp> comps)
        {
            foreach (CyPort target in signal.Targets)
            {
                if (target.Comp.CompDef == MyCompDef)
                {
                    // skip ourself
                    if (target.Comp == this)
                    {
                        continue;
                    }
                    CyPkConnectorCell other = target.Comp as CyPkConnectorCell;
                    other.FindAllConnectedComponents(seen, comps);
                }
                if (!comps.Contains(target.Comp))
                {
                    comps.Add(target.Comp);
                }
            }
        }
        #region ICyPkCellDevViewerHelper Members

        /// <summary>
        /// Returns a one-element array holding the connector's name.
        /// </summary>
        public IEnumerable<string> UserCompNames
        {
            // Only ever one name for a connector, there should be no need to return them
            // as an Enumerable. Bug 209174.
            get { return new string[] { this.Name }; }
        }
        /// <summary>
        /// Explicit interface member that returns the inherited cell name.
        /// </summary>
        CyName ICyPkCellDevViewerHelper.Name { get { return Name; } }
        #endregion
    }

    #endregion
}
