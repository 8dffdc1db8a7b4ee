/*
 * Defines a switched-capacitor block cell type and its component definition.
 * CyPkCompDefScblockCell declares the port set once under the raw name "sccell", and
 * CyPkScblockCell looks that definition up and reads or writes signals on those ports. The cell
 * stores a separate polarity for each of its three clocks. Bitstream generation, register names,
 * header masks and the power-manager mask all take the block ID from the placed Carrier.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("F8D5B133-7441-449c-AAAA-14D7745FBFB0")]
    [CySerializable(Version = 1), CyTypeMapper()]
    internal class CyPkCompDefScblockCell : CyPkFFBCompDef
    {

        /// <summary>
        /// Key under which the definition is registered; the cell constructor locates the
        /// definition with this same constant.
        /// </summary>
        public const string RawName = "sccell";

        public readonly CyPortDef Vref;
        public readonly CyPortDef Vin;
        public readonly CyPortDef Aclk;
        public readonly CyPortDef BstClk;
        public readonly CyPortDef ClkUdb;
        public readonly CyPortDef DynCntl;
        public readonly CyPortDef Modout;
        public readonly CyPortDef Vout;


        /// <summary>
        /// Deserialization constructor used by the archiver.
        /// </summary>
        protected CyPkCompDefScblockCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Creates the ports in a fixed order and marks the three clock ports with clock flags:
        /// aclk and bst_clk get Precise | NotAsync, while clk_udb gets UDBClk.
        /// </summary>
        public CyPkCompDefScblockCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.SCBLOCK)
        {
            Vref = AddPortDef("vref", CyDirection.INPUT, CySignalType.ANALOG);
            Vin = AddPortDef("vin", CyDirection.INPUT, CySignalType.ANALOG);
            Aclk = AddPortDef("aclk", CyDirection.INPUT, CySignalType.IO);
            Aclk.ClockFlags = PortDefClockFlags.Precise | PortDefClockFlags.NotAsync ;
            BstClk = AddPortDef("bst_clk", CyDirection.INPUT, CySignalType.IO);
            BstClk.ClockFlags = PortDefClockFlags.Precise | PortDefClockFlags.NotAsync ;
            ClkUdb= AddPortDef("clk_udb", CyDirection.INPUT, CySignalType.IO);
            ClkUdb.ClockFlags = PortDefClockFlags.UDBClk;

            Modout = AddPortDef("modout", CyDirection.OUTPUT, CySignalType.IO);
            Vout = AddPortDef("vout", CyDirection.OUTPUT, CySignalType.ANALOG);
            DynCntl = AddPortDef("dyn_cntl_udb", CyDirection.INPUT, CySignalType.IO);
        }
    }

    [Guid("DC8DA420-F3B9-46ac-BEAA-1DEA22A75D49")]
    [CySerializable(Version = 1), CyTypeMapper()]
    internal class CyPkScblockCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkClkdItem, ICyPkCgCell, ICyPkCgSpecialCell, ICyPkPmCell, ICyPkVrefTarget, ICyPkCellDevViewerHelper
    {

        /// <summary>
        /// Polarities for aclk, bst_clk and clk_udb; each is Straight unless a non-null signal was
        /// set with a negative polarity.
        /// </summary>
        CyPolarity m_clkPol = CyPolarity.Straight;
        CyPolarity m_bstClkPol = CyPolarity.Straight;
        CyPolarity m_clkUdbPol = CyPolarity.Straight;

        protected CyPkScblockCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Needs the "sccell" definition to be already present in the design's CompDefMgr.
        /// </summary>
        public CyPkScblockCell(DralaLix design, CyName name)  :
            base(design, design.CompDefMgr.Locate(CyPkCompDefScblockCell.RawName), name)
        { }

        public CyPkCompDefScblockCell MyCompDef { get { return (CyPkCompDefScblockCell)CompDef; } }


        public CySignal Vref { get { return GetSignal(MyCompDef.Vref); } set { SetSignal(value, MyCompDef.Vref); } }
        public CySignal Vin { get { return GetSignal(MyCompDef.Vin); } set { SetSignal(value, MyCompDef.Vin); } }
        public CySignal Vout { get { return GetSignal(MyCompDef.Vout); } set { SetSignal(value, MyCompDef.Vout); } }
        public CySignal Modout { get { return GetSignal(MyCompDef.Modout); } set { SetSignal(value, MyCompDef.Modout); } }
        public CySignal DynCntl { get { return GetSignal(MyCompDef.DynCntl); } set { SetSignal(value, MyCompDef.DynCntl); } }

        /// <summary>
        /// Maps a port name to its setter with Straight polarity; names other than the three listed
        /// are ignored.
        /// </summary>
        public void SetClockByName(CySignal sig, string name)
        {
            switch (name)
            {
                case "aclk": SetAClock(sig); return;
                case "bst_clk": SetBstClock(sig); return;
                case "clk_udb": SetUdbClock(sig); return;
            }
        }

        public void SetAClock(CySignal sig) { SetAClock(sig, CyPolarity.Straight); }
        public void SetAClock(CySignal sig, CyPolarity pol)
        {
            m_clkPol = (sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.Negative : CyPolarity.Straight);
            SetSignal(sig, MyCompDef.Aclk);
        }
        public CySignal GetAClock() { return GetSignal(MyCompDef.Aclk); }
        public CySignal GetAClock(out CyPolarity pol) { pol = m_clkPol; return GetAClock(); }
        /// <summary>
        /// Reports inversion only while a signal is attached and its stored polarity is negative.
        /// </summary>
        public bool IsAClockInverted { get { return GetSignal(MyCompDef.Aclk) != null && CyArchBasic.IsNegativePol(m_clkPol) ; } }

        public void SetBstClock(CySignal sig) { SetBstClock(sig, CyPolarity.Straight); }
        public void SetBstClock(CySignal sig, CyPolarity pol)
        {
            m_bstClkPol = (sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.Negative : CyPolarity.Straight);
            SetSignal(sig, MyCompDef.BstClk);
        }
        public CySignal GetBstClock(out CyPolarity pol) { pol = m_bstClkPol; return GetSignal(MyCompDef.BstClk); }
        public bool IsBstClockInverted { get { return GetSignal(MyCompDef.BstClk) != null && CyArchBasic.IsNegativePol(m_bstClkPol); } }

        public void SetUdbClock(CySignal sig) { SetUdbClock(sig, CyPolarity.Straight); }
        public void SetUdbClock(CySignal sig, CyPolarity pol)
        {
            m_clkUdbPol= (sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.Negative : CyPolarity.Straight);
            SetSignal(sig, MyCompDef.ClkUdb);
        }
        public CySignal GetUdbClock() { return GetSignal(MyCompDef.ClkUdb); }
        public CySignal GetUdbClock(out CyPolarity pol) { pol = m_clkUdbPol; return GetUdbClock();}
        public bool IsUdbClockInverted { get { return GetSignal(MyCompDef.ClkUdb) != null && CyArchBasic.IsNegativePol(m_clkUdbPol); } }

        #region ICyPkAnalogRoutingInfo Members

        /// <summary>
        /// Vref and Vin go to the inputs set and Vout to the outputs set; Modout and DynCntl are
        /// not analog-routed.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, Vref);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vin);
            CyPkRoutingUtils.AddSignalToSet(outputs, Vout);
        }

        public bool IsValidForAnalogPlaceAndRoute { get { return true; } }
        #endregion

        #region ICyPkClkdItem Members

        /// <summary>
        /// Collects all three clocks; the out polarity values are read but not used.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            var sig = GetAClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);
            sig = GetBstClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);
            sig = GetUdbClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, sig);
        }
        // No resets
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly) 
        { GatherClockSignals(inputs, routeableOnly); }

        // no clock enables
        public void GatherClockEnableSignal(CySet<CySignal> inputs) { }

        #endregion

        #region ICyPkCgCell Members

        /// <summary>
        /// Builds a two-byte section starting at register "ANAIF_RT_SC&lt;BlkId&gt;_CLK", with word
        /// 0 for aclk and word 1 for bst_clk. Carrier must be placed on a CyPkFFBLocation.
        /// </summary>
        public override CyConfigBits GenerateBitstream()
        {
            CyConfigBits bits = new CyConfigBits();
            var loc = Carrier.Location as CyPkFFBLocation;
            string blkName = string.Format("ANAIF_RT_SC{0}",loc.BlkId);
            var chip = Carrier.Chip as CyPkChip;
            var regMap= chip.Params.Device.RegisterMap;
            var reg = regMap.GetElementByFullName(blkName+"_CLK") as CyRegister;
            var section = new CyConfigBitsSection(blkName,reg , CyDevSection.InFunction, ConfigBitsWordSize.Eight, /* Length in words */ 2, Carrier);
            bits.Append(section);
            if (DynCntl != null)
            {
                // A connected dyn_cntl_udb signal sets bit 5 of word 0; for example, together with
                // aclk ID 3, word 0 becomes 0x20 | 0x3 = 0x23.
                section.SetBit(0, 5, true);
            }
            CyPolarity pol;
            var sig = GetAClock(out pol);
            // A clock ID is used only for an analog clock that has a source; otherwise an attached
            // UDB clock writes 0x4 into the same low field.
            if (sig != null && sig.IsAnalogClock && sig.Source != null)
            {
                section.SetWord(0, section.GetWord(0) | (uint)sig.ClockId);
            }
            else if (GetUdbClock(out pol) != null)
            {
                section.SetWord(0, section.GetWord(0) | 0x4);
            }
            sig = GetBstClock(out pol);
            if (sig != null && sig.IsAnalogClock && sig.Source != null)
            {
                section.SetWord(1, section.GetWord(1) | (uint)sig.ClockId);
            }
            else if (GetUdbClock(out pol) != null)
            {
                section.SetWord(1, section.GetWord(1) | 0x4);
            }

            return bits;
        }

        #endregion

        #region ICyPkPmCell Members

        /// <summary>
        /// The per-block names carry the block ID, but "ANAIF_WRK_SC" has no suffix, so every
        /// placed SC cell yields the same work-register name; an unplaced cell yields nothing.
        /// </summary>
        public IEnumerable<string> RDLNames
        {
            get
            { 
                if (Carrier != null) 
                { 
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                    yield return string.Format("ANAIF_CFG_SC{0}", pos);
                    yield return string.Format("ANAIF_RT_SC{0}", pos);
                    yield return "ANAIF_WRK_SC";
                }
            }
        }

        public IEnumerable<string> TrimPrefixes { get { yield break; } }

        /// <summary>
        /// For each register in block "ANAIF_WRK_SC", adds the key "&lt;hier
        /// name&gt;__&lt;register&gt;_MASK" with this block's bit written as hex, for example
        /// "0x04u" for BlkId 2. X2 sets only a minimum width, so BlkId 8 gives "0x100u".
        /// Dictionary.Add throws if the key is already present.
        /// </summary>
        public void GenerateHeader(System.Collections.Generic.Dictionary<string, string> cgDict)
        {
            // Does nothing unless the cell is placed on a fixed-function block box, because the
            // mask depends on its block ID.
            if (!(Carrier is CyPkFixedFunctionBlockBox)) return;
            int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
            string cName = CyRTLUtils.ConvertRTLNameToHierName(Name);
            var chip = Carrier.Chip as CyPkChip;
            CyBlockInst blk = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("ANAIF_WRK_SC");
            if (blk != null)
            {
                foreach (CyRegister cgReg in blk.Registers )
                {
                    cgDict.Add(cName+"__"+cgReg.Name+"_MASK",string.Format("0x{0:X2}u",1 << pos));
                }
            }

            return;
        }

        public int PmRegister() { return 9; }
        /// <summary>
        /// Uses the same one-bit-per-block mask as the header, for example BlkId 3 gives 8; the
        /// Carrier is cast without a null check, so the cell must be placed.
        /// </summary>
        public int PmMask()
        {
            return 1 << (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
        }

        #endregion
        
        #region VREF target
        /// <summary>
        /// Accepts the vref only when it reports Is1024Vref and the connection lands on either the
        /// Vin or the Vref port.
        /// </summary>
        public bool IsIntendedTarget(CyPkVrefCell vref, CyPortDef portDef)
        {
            return (vref.Is1024Vref && (portDef == MyCompDef.Vin || portDef == MyCompDef.Vref));
        }
        #endregion

        #region ICyPkDRC
        public IEnumerable<string> UserCompNames {
            get {
                return new string[]{Name};
            }
        }
        #endregion    

        #region ICyPkCellDevViewerHelper

        /// <summary>
        /// Explicit implementation that exposes the cell's own Name for the viewer interface.
        /// </summary>
        CyName ICyPkCellDevViewerHelper.Name { get { return Name; } }

        #endregion
    }
}
