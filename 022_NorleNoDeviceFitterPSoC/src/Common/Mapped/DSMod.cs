/*
 * Models the DSM fixed-function block for the fitter. CyPkCompDefDsModCell declares its ports:
 * analog inputs, digital clock and reset inputs, and digital outputs whose widths come from
 * CyPkDsModCell's constants. CyPkDsModCell binds a design's signals to those ports and reports its
 * analog inputs and its clock and reset nets to routing through the Gather methods.
 * GeneratePhysicalBitstream turns the placed cell's clock and modbit connections into two 32-bit
 * register words, named from the block's location id. RDLNames lists the register names tied to
 * that placed block.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    #region CyPkCompDefDsModCell

    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("7CE6E881-DC09-400d-BB28-6A12FF794FED")]
    [CySerializable(Version = 1)]
    internal class CyPkCompDefDsModCell : CyPkFFBCompDef
    {
        public const string RawName = "dsmodcell";

        public readonly CyPortDef Aclock;
        public readonly CyPortDef Vplus;
        public readonly CyPortDef Vminus;
        public readonly CyPortDef Modbit;
        public readonly CyPortDef ResetUdb;
        public readonly CyPortDef ResetDec;
        public readonly CyPortDef ExtClkCpUdb;
        public readonly CyPortDef ClkUdb;

        public readonly CyPortDef Ext_Vssa;
        public readonly CyPortDef Ext_Pin_1;
        public readonly CyPortDef Ext_Pin_2;
        public readonly CyPortDef Qtz_Ref;

        public readonly CyPortDef DecClock;
        public readonly CyPortDef Moddat;
        public readonly CyPortDef DoutUDB;

        protected CyPkCompDefDsModCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefDsModCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.DSMOD)
        {
            Aclock = AddPortDef("aclock", CyDirection.INPUT, CySignalType.DIGITAL);
            // aclock is flagged Analog and Synchronous, while extclk_cp_udb and clk_udb further
            // down are flagged only Sampled.
            Aclock.ClockFlags = PortDefClockFlags.Analog | PortDefClockFlags.Synchronous;
            Vplus = AddPortDef("vplus", CyDirection.INPUT, CySignalType.ANALOG);
            Vminus = AddPortDef("vminus", CyDirection.INPUT, CySignalType.ANALOG);
            Modbit = AddPortDef("modbitin_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ResetUdb = AddPortDef("reset_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ResetDec = AddPortDef("reset_dec", CyDirection.INPUT, CySignalType.DIGITAL);
            DecClock = AddPortDef("dec_clock", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // mod_dat is DATA_WIDTH (4) bits and dout_udb is UDBDATA_WIDTH (8) bits wide, so
            // changing those constants on CyPkDsModCell changes these port widths.
            Moddat = AddPortDef("mod_dat", CyDirection.OUTPUT, null, CyPkDsModCell.DATA_WIDTH, CySignalType.DIGITAL);
            DoutUDB = AddPortDef("dout_udb", CyDirection.OUTPUT, null, CyPkDsModCell.UDBDATA_WIDTH, CySignalType.DIGITAL);
            ExtClkCpUdb = AddPortDef("extclk_cp_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ExtClkCpUdb.ClockFlags = PortDefClockFlags.Sampled;
            ClkUdb = AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.DIGITAL);
            ClkUdb.ClockFlags = PortDefClockFlags.Sampled;
            Ext_Vssa = AddPortDef("ext_vssa", CyDirection.INPUT, CySignalType.ANALOG);
            Ext_Pin_1 = AddPortDef("ext_pin_1", CyDirection.INPUT, CySignalType.ANALOG);
            Ext_Pin_2 = AddPortDef("ext_pin_2", CyDirection.INPUT, CySignalType.ANALOG);
            Qtz_Ref = AddPortDef("qtz_ref", CyDirection.INPUT, CySignalType.ANALOG);
        }
    }

    #endregion CyPkCompDefDsModCell

    #region CyPkDsModCell

    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("F634CA8F-96AA-4765-9425-46459A42849E")]
    [CySerializable(Version = 1)]
    internal class CyPkDsModCell: 
        CyPkFFBCell, 
        ICyPkAnalogRoutingInfo, 
        ICyPkClkdItem,
        ICyPkCgCell,
        ICyPkCellDevViewerHelper
    {
        /// <summary>
        /// Read by the definition's constructor as the widths of the mod_dat and dout_udb output
        /// ports.
        /// </summary>
        public const int DATA_WIDTH = 4;
        public const int UDBDATA_WIDTH = 8;

        /// <summary>
        /// Used only when no signal is bound to the modbit port; GeneratePhysicalBitstream then
        /// writes 9 for true and 10 for false.
        /// </summary>
        private bool m_modbitValue = false;
        /// <summary>
        /// All four polarities start as IGNORED. Within this class only m_clkPol is ever written,
        /// by SetClock; the Get methods return the other three exactly as held.
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.IGNORED;
        private CyPolarity m_clkUdbPol = CyPolarity.IGNORED;
        private CyPolarity m_resetUdbPol = CyPolarity.IGNORED;
        private CyPolarity m_resetDecPol = CyPolarity.IGNORED;

        protected CyPkDsModCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkDsModCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefDsModCell.RawName), name)
        {
        }

        public CyPkCompDefDsModCell MyCompDef
        {
            get { return (CyPkCompDefDsModCell)CompDef; }
        }

        public CySignal Vplus
        {
            get { return GetSignal(MyCompDef.Vplus); }
        }

        public CySignal Vminus
        {
            get { return GetSignal(MyCompDef.Vminus); }
        }

        public CySignal Modbit
        {
            get { return GetSignal(MyCompDef.Modbit); }
        }

        public void SetClock(CySignal sig)
        {
            SetClock(sig, CyPolarity.IGNORED);
        }

        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // When the clock is cleared with null, the polarity is forced to IGNORED so that
            // GetClock(out pol) does not report a polarity for a port with no signal.
            m_clkPol = sig == null ? CyPolarity.IGNORED : pol;
            SetSignal(sig, MyCompDef.Aclock);
        }

        public CySignal GetClock()
        {
            return GetSignal(MyCompDef.Aclock);
        }

        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetClock();
        }

        public CySignal GetUdbClock(out CyPolarity pol)
        {
            pol = m_clkUdbPol;
            return GetSignal(MyCompDef.ClkUdb);
        }

        public CySignal GetResetUdb(out CyPolarity pol)
        {
            pol = m_resetUdbPol;
            return GetSignal(MyCompDef.ResetUdb);
        }

        public CySignal GetResetDec(out CyPolarity pol)
        {
            pol = m_resetDecPol;
            return GetSignal(MyCompDef.ResetDec);
        }

        public CySignal Ext_Vssa
        {
            get { return GetSignal(MyCompDef.Ext_Vssa); }
        }

        public CySignal Ext_Pin_1
        {
            get { return GetSignal(MyCompDef.Ext_Pin_1); }
        }

        public CySignal Ext_Pin_2
        {
            get { return GetSignal(MyCompDef.Ext_Pin_2); }
        }

        public CySignal Qtz_Ref
        {
            get { return GetSignal(MyCompDef.Qtz_Ref); }
        }

        public bool ModbitValue
        {
            get { return m_modbitValue; }
            set { m_modbitValue = value; }
        }

        //
        // Get a list of analog signals that require a routable interconnect
        //
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            // Only the six analog inputs are added. outputs is left unchanged, since the
            // definition has no analog output ports.
            CyPkRoutingUtils.AddSignalToSet(inputs, Vplus);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vminus);
            CyPkRoutingUtils.AddSignalToSet(inputs, Ext_Pin_1);
            CyPkRoutingUtils.AddSignalToSet(inputs, Ext_Pin_2);
            CyPkRoutingUtils.AddSignalToSet(inputs, Ext_Vssa);
            CyPkRoutingUtils.AddSignalToSet(inputs, Qtz_Ref);
        }

        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                return true;
            }
        }

        //
        // Get a list of clock nets.
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            // Adds the aclock signal first and then the clk_udb signal; the out polarity is
            // required by the getters but is not passed on.
            CySignal sig = GetClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);

            sig = GetUdbClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);
        }

        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            // Adds the clock nets first, then reset_udb and reset_dec, so callers receive clocks
            // ahead of resets in the same set.
            GatherClockSignals(inputs, routeableOnly);

            CyPolarity pol;
            CySignal sig = GetResetUdb(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);

            sig = GetResetDec(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
        }

        public override CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits bits = new CyConfigBits();

            // The block id forms every register name. For example, BlkId 0 gives baseName "DSM0"
            // and the clock register "ANAIF_RT_DSM0_CLK".
            CyPkFFBLocation loc = Carrier.Location as CyPkFFBLocation;
            string baseName = string.Format("DSM{0}", loc.BlkId);
            string anaifRt = "ANAIF_RT_" + baseName;

            // Clock Bits:
            CyPkChip chip = Carrier.Chip as CyPkChip;
            CyBlockRegMap blockRegMap = chip.Params.Device.RegisterMap;
            CyRegister clockReg = (CyRegister)blockRegMap.GetElementByFullName(anaifRt + "_CLK");
            // A single 32-bit word section is built over the clock register and appended before
            // any bits are ORed into its word 0.
            CyConfigBitsSection anaifClkSection = new CyConfigBitsSection(anaifRt, (CyBlockElement)clockReg, CyDevSection.DSM, ConfigBitsWordSize.BITS32, 1, Carrier);
            bits.Append(anaifClkSection);

            CyPolarity pol;
            CySignal sig = GetClock(out pol);
            // The aclock signal wins if it is an analog clock with a source: its ClockId is ORed
            // into word 0, so ClockId 3 sets the low bits to 3. Otherwise, if a clk_udb signal is
            // bound, 0x4 is ORed in instead. If neither applies, the word keeps its initial value.
            if (sig != null && sig.IsAnalogClock && sig.Source != null)
            {
                anaifClkSection.SetWord(0, (uint)(anaifClkSection.GetWord(0) | (uint)sig.ClockId));
            }
            else
            {
                CySignal udbSig = GetUdbClock(out pol); // To decide the UDB clock bit.
                if (udbSig != null)
                {
                    anaifClkSection.SetWord(0, (uint)(anaifClkSection.GetWord(0) | 0x00000004));
                }
            }

            // Modbit Bits:
            byte val = 0;
            // The modbit value is chosen as follows. With no signal, it is 9 when ModbitValue is
            // true and 10 otherwise. A constant-zero signal gives 10, a constant-one signal gives
            // 9, and any other signal gives 8.
            CySignal sigModBit = this.Modbit;
            if (sigModBit == null)
            {
                 val |= (byte)(this.ModbitValue ? 9 : 10);
            }
            else
            {
                if (sigModBit.IsZero)
                {
                    val |= 10;
                }
                else if (sigModBit.IsOne)
                {
                    val |= 9;
                }
                else
                {
                    val |= 8;
                }
            }            

            // write CFG CR3 setting
            string anaifCfg = string.Format(System.Globalization.CultureInfo.InvariantCulture, "ANAIF_CFG_DSM{0}", loc.BlkId);
            // The CR3 register of ANAIF_CFG_DSM<id> gets its own one-word section. Word 0 is
            // overwritten with val rather than ORed, so it holds only the modbit value.
            CyBlockElement cfgCrReg = blockRegMap.GetElementByFullName(anaifCfg + "_CR3");
            CyConfigBitsSection anaifMFGCfgSection = new CyConfigBitsSection(anaifCfg, cfgCrReg, CyDevSection.DSM, ConfigBitsWordSize.BITS32, 1, Carrier);
            bits.Append(anaifMFGCfgSection);
            anaifMFGCfgSection.SetWord(0, val);
            return bits;
        }

        public System.Collections.Generic.IEnumerable<string> RDLNames
        {
            get
            {
                // Runs as an iterator, so the Carrier cast happens when enumeration starts, not
                // when the property is read. The first name is fixed and the other three end in
                // the block id; for example, id 1 yields ANAIF_CFG_DSM1, ANAIF_RT_DSM1 and
                // ANAIF_WRK_DSM1.
                int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                yield return "MFGCFG_ANAIF_NPUMP_DSM";
                yield return string.Concat("ANAIF_CFG_DSM", pos);
                yield return string.Concat("ANAIF_RT_DSM", pos);
                yield return string.Concat("ANAIF_WRK_DSM", pos);
            }
        }

        public System.Collections.Generic.IEnumerable<string> TrimPrefixes
        {
            // Yields an empty sequence.
            get { yield break; }
        }

        public System.Collections.Generic.IEnumerable<string> UserCompNames
        {
            // Returns a one-element array holding the cell's Name converted to string.
            get { return new string[] { (string)Name }; }
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the base Name.
        /// </summary>
        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
    }

    #endregion CyPkDsModCell
}
