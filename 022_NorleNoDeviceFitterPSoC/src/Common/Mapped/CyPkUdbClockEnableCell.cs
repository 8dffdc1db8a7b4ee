/*
 * Models a UDB clock-enable cell whose ports come from the "udbclockencell" component definition.
 * The cell stores its clock, enable and clock-out signals on those ports. The clock polarity and
 * the synchronous flag are kept in fields alongside the ports. Through ICyPkClkdItem it reports
 * its clock and enable signals to routing, and it reports no reset signals.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [
    CySerializable,
    Guid("2FFD85D4-5065-4ca4-A7FD-FDDF0C3FFB49"),
    CyTypeMapper
    ]
    internal class CyPkUdbClockEnableCell : CyPkCell, ICyPkClkdItem
    {
        /// <summary>
        /// Both fields start at their defaults: synchronous mode and a positive clock.
        /// </summary>
        private bool m_synchronous = true;
        private CyPolarity m_clkPol = CyPolarity.CY_POSITIVE;

        protected CyPkUdbClockEnableCell(CyArchiver ar) : base(ar) { }
        public CyPkUdbClockEnableCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("udbclockencell"), name)
        {
            m_synchronous = true;
        }

        public CyPkCompDefUdbClockEnableCell MyCompDef { get { return (CyPkCompDefUdbClockEnableCell)CompDef; } }

        public void SetClock(CySignal sig)
        {
            SetClock(sig, CyPolarity.CY_POSITIVE);
        }

        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // Clearing the clock with null resets the polarity to positive. A stale negative
            // polarity therefore cannot survive once the clock is disconnected.
            m_clkPol = (sig != null) ? pol : CyPolarity.CY_POSITIVE;
            SetSignal(sig, MyCompDef.Clock);
        }

        /// <summary>
        /// Returns the stored polarity together with the signal on the Clock port, which is null
        /// when no clock is connected.
        /// </summary>
        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetSignal(MyCompDef.Clock);
        }

        public bool Synchronous
        {
            get { return m_synchronous; }
            set { m_synchronous = value; }
        }

        public CySignal Enable { get { return GetSignal(MyCompDef.Enable); } set { SetSignal(value, MyCompDef.Enable); } }
        public CySignal ClockOut { get { return GetSignal(MyCompDef.ClockOut); } set { SetSignal(value, MyCompDef.ClockOut); } }

        public bool IsClockInverted
        {
            // A clock counts as inverted only when one is connected and its stored polarity is
            // negative. After SetClock(null) this is always false.
            get { return GetSignal(MyCompDef.Clock) != null && CyArchBasic.IsNegativePol(m_clkPol); }
        }

        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, GetSignal(MyCompDef.Clock));
        }

        /// <summary>
        /// This cell contributes no reset signals, so the reset set is left unchanged.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
        }

        /// <summary>
        /// The enable is added only if it is connected.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, Enable);
        }
    }
}
