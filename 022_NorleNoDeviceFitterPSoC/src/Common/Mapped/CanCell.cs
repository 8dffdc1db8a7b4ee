/*
 * Models the CAN block as a fixed-function cell. Its definition declares a digital clock output
 * with clock flags, receive and transmit lines, a transmit enable and an interrupt. The cell
 * exposes those ports as signal properties and also acts as a clocked cell: it remembers the clock
 * polarity beside the clock signal and reports the clock whenever clock or clock-reset signals are
 * gathered. It also supplies a register map name chosen by checking the chip's register map, plus
 * fixed power-manager register and mask values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper(), Guid("0A76A1C9-9AC5-4e02-9E87-C2BCF3E57867")]
    class CyPkCompDefCanCell : CyPkFFBCompDef
    {
        public const string RawName = "cancell";

        /// <summary>
        /// Assigned in the design constructor; the cell's properties use them as port keys.
        /// </summary>
        public CyPortDef Clock;
        public CyPortDef RX;
        public CyPortDef TX;
        public CyPortDef TX_en;
        public CyPortDef Interrupt;

        protected CyPkCompDefCanCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefCanCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.CAN)
        {
            Clock = AddPortDef("clock", CyDirection.OUT, CySignalType.DIGITAL);
            // The clock flags are set on the port def right after it is created, before any cell
            // uses it.
            Clock.ClockFlags = PortDefClockFlags.NoSync | PortDefClockFlags.TransitionOnlyToSource;
            RX = AddPortDef("can_rx", CyDirection.OUT, CySignalType.DIGITAL);
            TX = AddPortDef("can_tx", CyDirection.IN, CySignalType.DIGITAL);
            TX_en = AddPortDef("can_tx_en", CyDirection.IN, CySignalType.DIGITAL);
            Interrupt = AddPortDef("interrupt", CyDirection.IN, CySignalType.DIGITAL);
        }

    }

    [CySerializable(Version = 1), CyTypeMapper(), Guid("0976394F-5732-4b62-BA49-0434816512EA")]
    class CyPkCanCell : CyPkFFBCell, ICyPkCgCell, ICyPkClkdItem, ICyPkPmCell
    {
        public CyPkCanCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefCanCell.RawName), name)
        {
        }

        protected CyPkCanCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefCanCell MyCompDef { get { return (CyPkCompDefCanCell)this.CompDef; } }

        #region Helpers
        public CySignal RX
        {
            get
            {
                return GetSignal(MyCompDef.RX);
            }
            set
            {
                SetSignal(value, MyCompDef.RX);
            }
        }

        public CySignal TX
        {
            get
            {
                return GetSignal(MyCompDef.TX);
            }
            set
            {
                SetSignal(value, MyCompDef.TX);
            }
        }

        public CySignal TX_en
        {
            get
            {
                return GetSignal(MyCompDef.TX_en);
            }
            set
            {
                SetSignal(value, MyCompDef.TX_en);
            }
        }

        public CySignal Interrupt
        {
            get
            {
                return GetSignal(MyCompDef.Interrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.Interrupt);
            }
        }
        #endregion

        #region ICyPkCgCell
        /// <summary>
        /// Held only in the cell, not in the port; it is what GetClock(out) and IsClockInverted
        /// report.
        /// </summary>
        private CyPolarity m_clkPol = CyPolarity.NONINVERTING;

        public void SetClock(CySignal sig)
        {
            // Convenience overload that always records a non-inverting clock.
            SetClock(sig, CyPolarity.NONINVERTING);
        }

        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // Clearing the clock also resets the polarity, so SetClock(null, inverting) leaves
            // IsClockInverted false.
            this.m_clkPol = sig != null ? pol : CyPolarity.NONINVERTING;
            SetSignal(sig, MyCompDef.Clock);
        }

        public CySignal GetClock()
        {
            return GetSignal(MyCompDef.Clock);
        }

        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetClock();
        }

        public bool IsClockInverted { get { return CyArchBasic.IsNegativePol(m_clkPol); } }

        /// <summary>
        /// Adds only the clock signal; routeableOnly and the polarity are not used.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            CySignal clk = GetClock(out pol);

            CyPkRoutingUtils.AddSignalToSet(inputs, clk);
        }

        /// <summary>
        /// The clock is the only clock-related signal, so this simply reuses GatherClockSignals.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, Boolean routeableOnly)
        {
            // Get the clock
            this.GatherClockSignals(inputs, routeableOnly);
        }

        /// <summary>
        /// Adds nothing, because this cell declares no enable port.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            //NOP!!!
        }
        #endregion

        #region ICyPkClkdItem
        public IEnumerable<string> RDLNames
        {
            get
            {
                // Prefers a plain "CAN" entry. If the chip register map has no element with that
                // full name, the block id from the carrier's location is appended, giving CAN
                // followed by the id of the block the cell sits in.
                string name = "CAN";
                // The casts assume the mapped design's chip is a CyPkChip and, below, that the
                // carrier is a fixed-function block box.
                CyPkChip chip = (CyPkChip)this.DB.MappedDesign.Chip;
                if (chip.Params.Device.RegisterMap.GetElementByFullName(name) == null)
                    name += ((CyPkFixedFunctionBlockBox)this.Carrier).Location.BlkId;
                yield return name;
            }
        }

        public IEnumerable<string> TrimPrefixes
        {
            // No prefixes are trimmed, so the sequence is empty.
            get { yield break; }
        }

        #endregion

        #region ICyPkPmCell

        public int PmRegister()
        {
            // These are fixed values for this cell and do not depend on placement.
            return 6;
        }

        public int PmMask()
        {
            return 1;
        }

        #endregion
    }
}
