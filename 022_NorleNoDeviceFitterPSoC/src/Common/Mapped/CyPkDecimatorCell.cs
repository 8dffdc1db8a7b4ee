/*
 * Models a placed decimator block built on the "decimatorcell" definition, exposing its data,
 * start, reset and interrupt ports as signal properties. The clock goes to the aclock port, with a
 * polarity kept in m_clkPol. The clock-gather methods report only that clock, and the clock-enable
 * gather adds nothing. Register name, trim prefix, power register and power mask are fixed and do
 * not depend on placement.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    // Decimator block. FFB.
    [Guid("CA541F85-DD4C-493d-8B99-9D3FD72C7A0A")]
    [CySerializable(Version = 1)]
    [CyTypeMapperAttribute]
    internal class CyPkDecimatorCell : CyPkFFBCell, ICyPkClkdItem, ICyPkCgCell, ICyPkPmCell
    {
        #region constructors

        protected CyPkDecimatorCell(CyArchiver ar) : base(ar) { }

        public CyPkDecimatorCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("decimatorcell"), name)
        {
        }
        #endregion

        #region public properties

        // The component definition for the cell.
        public CyPkCompDefDecimatorCell MyCompDef { get { return (CyPkCompDefDecimatorCell)CompDef; } }

        public CySignal Moddat
        {
            get { return GetSignal(MyCompDef.Moddat);}
            set { SetSignal(value, MyCompDef.Moddat); }
        }
        public CySignal Extstart
        {
            get { return GetSignal(MyCompDef.Extstart);}
            set { SetSignal(value, MyCompDef.Extstart); }
        }
        public CySignal Modreset
        {
            get { return GetSignal(MyCompDef.Modreset);}
            set { SetSignal(value, MyCompDef.Modreset);}
        }
        public CySignal Interrupt
        {
            get { return GetSignal(MyCompDef.Interrupt);}
            set { SetSignal(value, MyCompDef.Interrupt); }
        }

        #endregion

        #region clock

        // Set the clock of a UDB component, along with a polarity since there
        // are limits on some placement options.  Set it to null if the clock comes from the
        // datapath.
        public void SetClock(CySignal sig) { SetClock(sig, CyPolarity.Normal); }
        public void SetClock(CySignal sig, CyPolarity pol)
        {
            // Polarity is reduced to Normal or Negative. A null clock or any non-negative polarity
            // stores Normal, so clearing the clock also clears inversion.
            m_clkPol = (sig == null || !CyArchBasic.IsNegativePol(pol)) ? CyPolarity.Normal : CyPolarity.Negative;
            SetSignal(sig, MyCompDef.Aclock);
        }

        public CySignal GetClock()
        {
            return GetSignal(MyCompDef.Aclock);
        }

        /// <summary>
        /// The stored polarity is returned even when no clock is set; SetClock stores Normal
        /// whenever the clock is null.
        /// </summary>
        public CySignal GetClock(out CyPolarity pol)
        {
            pol = m_clkPol;
            return GetClock();
        }

        public bool IsClockInverted
        {
            get { return GetSignal(MyCompDef.Aclock) != null && CyArchBasic.IsNegativePol(m_clkPol); }
        }

        #endregion

        /// <summary>
        /// Adds aclock whatever routeableOnly says. Unlike CyPkCount7Cell, this method does not
        /// filter out a global clock.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            CyPolarity pol;
            CySignal clk = GetClock(out pol);
            CyPkRoutingUtils.AddSignalToSet(inputs, clk);
        }

        /// <summary>
        /// No reset signal is added, so this reports the same set as the clock gather.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            // As far as I can see the Decimator doesn't have a clock enable.
        }

        public IEnumerable<string> RDLNames { get { yield return "DEC"; } }

        public IEnumerable<string> TrimPrefixes { get { yield return "DEC"; } }

        public int PmRegister() {
            return 0x0A; // DEC_CFG
        }

        /// <summary>
        /// This is a fixed bit, unlike the capsense buffer, whose mask shifts with block id.
        /// </summary>
        public int PmMask() {
            return 0x01; // DEC_PWR
        }

        private CyPolarity m_clkPol = CyPolarity.Normal;
    }
}
