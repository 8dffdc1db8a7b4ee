/*
 * Models one SAR-type fixed-function cell in a mapped design. Its ports come from the component
 * definition found under "sarcell", and the Set*Clock methods attach clock signals while recording
 * their polarity in fields. The routing, clock-gathering, bitstream, power-manager, vref-target
 * and design-rule interfaces then read those same ports back. Everything that names registers or
 * blocks (GenerateBitstream, RDLNames, TrimPrefixes, PmMask) takes the block ID from the placed
 * Carrier, so those members need the cell to be placed first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("7D3CAD7B-59FA-4d58-9EB6-3610A72F3CB2")]
    [CySerializable(Version = 1), CyTypeMapper()]
    internal class CyPkSarCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkClkdItem, ICyPkCgCell, ICyPkPmCell, ICyPkVrefTarget, ICyPkCellDevViewerHelper, ICyPkDRC
    {
        public const int IP_BLOCK_VERSION = 0;
        public const int UDBDATA_WIDTH = 12;
        public const int UDBCTL_WIDTH = 4;

        /// <summary>
        /// Polarity recorded by the clock setters and returned through the out parameter of the
        /// clock getters; it is forced to Straight whenever the signal set is null.
        /// </summary>
        CyPolarity m_clkPol = CyPolarity.Straight;
        /// <summary>
        /// Polarity of the clk_udb port, kept apart from m_clkPol and set only by SetUdbClock.
        /// </summary>
        CyPolarity m_clkUdbPol = CyPolarity.Straight;

        /// <summary>
        /// Deserialization constructor used by the archiver.
        /// </summary>
        protected CyPkSarCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Looks the definition up by the raw name "sarcell", so the design's CompDefMgr must
        /// already hold that definition.
        /// </summary>
        public CyPkSarCell(DralaLix design, CyName name) :
            base(design, design.CompDefMgr.Locate("sarcell"), name)
        { }

        public CyPkCompDefSarCell MyCompDef { get { return (CyPkCompDefSarCell)CompDef; } }


        public CySignal Vplus { get { return GetSignal(MyCompDef.Vplus); } }
        public CySignal Vminus { get { return GetSignal(MyCompDef.Vminus); } }
        public CySignal ExtVref { get { return GetSignal(MyCompDef.ExtPin); } }
        public CySignal VrefHiOut { get { return GetSignal(MyCompDef.VrefHiOut); } }
        public CySignal Vref { get { return GetSignal(MyCompDef.Vref); } }

        /// <summary>
        /// Port names not matched by the switch fall through to the final SetClock call.
        /// </summary>
        public void SetClockByPort(CySignal sig, string port)
        {
            switch (port)
            {
                case "clock": SetClock(sig); break;
                case "pump_clock": SetPumpClock(sig); break;
                case "clk_udb": SetClock(sig); break;
            }
            SetClock(sig);
        }
        public void SetClock(CySignal sig) { SetClock(sig, CyPolarity.Straight); }
        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // Keeps the requested polarity only when a signal is attached; clearing the clock
            // resets it to Straight.
            m_clkPol = (sig != null ? pol : CyPolarity.Straight);
            SetSignal(sig, MyCompDef.Clock);
        }
        public CySignal GetClock() { return GetSignal(MyCompDef.Clock); }
        public CySignal GetClock(out CyPolarity pol) { pol=m_clkPol; return GetClock();}

        public void SetPumpClock(CySignal sig) { SetPumpClock(sig, CyPolarity.Straight); }
        public void SetPumpClock(CySignal sig, CyPolarity pol)
        {
            // Any polarity that IsNegativePol accepts becomes Negative, and all others become
            // Straight, so only these two values are stored.
            m_clkPol = (sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.Negative : CyPolarity.Straight);
            SetSignal(sig, MyCompDef.PumpClock);
        }
        public CySignal GetPumpClock(out CyPolarity pol) { pol = m_clkPol; return GetSignal(MyCompDef.PumpClock); }

        public void SetUdbClock(CySignal sig, CyPolarity pol)
        {
            m_clkUdbPol = (sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.Negative : CyPolarity.Straight);
            SetSignal(sig, MyCompDef.ClkUdb);
        }
        public CySignal GetUdbClock(out CyPolarity pol) { pol = m_clkUdbPol; return GetSignal(MyCompDef.ClkUdb); }

        #region ICyPkAnalogRoutingInfo Members

        /// <summary>
        /// Every SAR analog port, VrefHiOut included, is added to the inputs set and nothing is
        /// added to outputs; AddSignalToSet receives unconnected ports too.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, Vplus);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vminus);
            CyPkRoutingUtils.AddSignalToSet(inputs, ExtVref);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vref);
            CyPkRoutingUtils.AddSignalToSet(inputs, VrefHiOut);
        }

        public bool IsValidForAnalogPlaceAndRoute { get { return true; } }
        #endregion

        #region ICyPkClkdItem Members

        /// <summary>
        /// Collects the main clock and the UDB clock; the polarity out values are read but not
        /// used.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            var sig = GetClock(out pol);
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
        /// Builds a single one-byte section on the CLK register of block
        /// "ANAIF_RT_SAR&lt;BlkId&gt;". The section is found through the chip's register map, so
        /// Carrier must be placed on a CyPkFFBLocation.
        /// </summary>
        public override CyConfigBits GenerateBitstream()
        {
            CyConfigBits bits = new CyConfigBits();
            var loc = Carrier.Location as CyPkFFBLocation;
            string blkName = string.Format("SAR{0}",loc.BlkId);
            string name = "ANAIF_RT_" + blkName;
            var chip = Carrier.Chip as CyPkChip;
            var regMap = chip.Params.Device.RegisterMap;
            var blk = regMap.GetElementByFullName(name) as CyBlockInst;
            var reg = blk.GetRegisterByName("CLK");
            var section = new CyConfigBitsSection(name, reg, CyDevSection.InFunction, ConfigBitsWordSize.Eight, /* Length in words */ 1, Carrier);
            bits.Append(section);
            CyPolarity pol;
            uint tmp = 0;

            var sig = GetClock(out pol);
            // A clock ID is used only for an analog clock that has a source; otherwise an attached
            // UDB clock selects the value 4 in the low field.
            if (sig != null && sig.IsAnalogClock && sig.Source != null )
            {
                tmp = (uint)sig.ClockId;
            } else if (GetUdbClock(out pol) != null)
            {
                tmp = 4;
            }

            sig = GetPumpClock(out pol);
            if (sig != null && sig.IsAnalogClock && sig.Source != null)
            {
                // The pump clock field starts at bit 5; for example, main clock ID 2 and pump
                // clock ID 1 give 2 | (1 << 5) = 0x22.
                tmp |= (uint)sig.ClockId << 5;
            }  else if (GetUdbClock(out pol) != null)
            {
                // 0x80 is 4 << 5, the same UDB selection as the low field but placed in the pump
                // field; with both fields on UDB the word becomes 0x84.
                tmp |= 0x80;
            }
            // ORs into the existing word rather than replacing it, so bits already present in the
            // section are kept.
            section.SetWord(0, section.GetWord(0) | tmp);

            return bits;
        }


        #endregion

        #region ICyPkPmCell Members

        /// <summary>
        /// Yields the four register-block names for this block ID, for example "ANAIF_CFG_SAR1" for
        /// BlkId 1, and yields nothing when the cell is unplaced.
        /// </summary>
        public IEnumerable<string> RDLNames
        {
            get
            { 
                if (Carrier != null) 
                { 
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                    yield return string.Format("MFGCFG_ANAIF_SAR{0}",pos);
                    yield return string.Format("ANAIF_CFG_SAR{0}", pos);
                    yield return string.Format("ANAIF_RT_SAR{0}", pos);
                    yield return string.Format("ANAIF_WRK_SAR{0}", pos);
                }
            }
        }

        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                if (Carrier != null)
                {
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                    yield return  string.Format("SAR{0}",pos);
                }
            }
        }

        public int PmRegister() { return 11; }
        /// <summary>
        /// One bit per block ID, for example BlkId 1 gives 0x2; the result is 0 when there is no
        /// Carrier or its location is not a CyPkFFBLocation.
        /// </summary>
        public int PmMask()
        {
            if (Carrier != null)
            {
                var loc = Carrier.Location as CyPkFFBLocation;
                if (loc != null)
                {
                    return 1 << loc.BlkId;
                }
            }
            return 0;
        }

        #endregion

        #region CyPkVrefCell target

        /// <summary>
        /// Accepts the vref only when it reports Is1024Vref and the connection lands on this cell's
        /// Vref port.
        /// </summary>
        public bool IsIntendedTarget(CyPkVrefCell vref, CyPortDef portDef)
        {
            return (vref.Is1024Vref && portDef == MyCompDef.Vref);
        }

        #endregion

        #region ICyPkDRC
        public IEnumerable<string> UserCompNames {
            get {
                return new string[]{Name};
            }
        }

        /// <summary>
        /// Walks every port on the Vref net. A vref cell, or a vidac's Vout port, counts as a valid
        /// driver; noconnect cells, terminal reserves and this cell are ignored, and any other port
        /// is collected. The collected ports are reported only if no valid driver was found.
        /// </summary>
        public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            // Vref-HiOut should connect only to a single vref or vidac comp
            if (Vref != null)
            {
                bool foundVout = false;
                List<CyPort> suspiciousLooking = new List<CyPort>();
                foreach (CyPort target in Vref.Targets)
                {
                    if (target.Comp is CyPkVrefCell)
                    {
                        foundVout = true;
                    }
                    else if (target.Comp is CyPkVidacCell)
                    {
                        // Assigns the flag rather than ORing it, so a later vidac target on a
                        // non-Vout port sets it back to false.
                        foundVout = (target.PortDef == (target.Comp as CyPkVidacCell).MyCompDef.Vout);
                    }
                    else if (!(target.Comp is CyPkAnalogNoconnectCell) && !(target.Comp is CyPkTerminalReserveCell) && target.Comp != this)
                    {
                        suspiciousLooking.Add(target);
                    }
                }
                if (!foundVout)
                {
                    foreach (CyPort port in suspiciousLooking)
                    {
                         apr.InvalidSarVRefConnection(msgMgr, appName, port.Comp.Name, Name);
                    }
                }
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
