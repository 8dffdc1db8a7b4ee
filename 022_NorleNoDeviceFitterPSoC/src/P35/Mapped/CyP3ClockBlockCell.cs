using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.Arch;

using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.P35.Mapped
{
    [CySerializable(Version = 2)]
    [CyTypeMapper()]
    [Guid("7EEF42D9-FB05-418e-883D-537DEE4F9C28")]
    internal class CyP3ClockBlockCell : CyPkClockBlockCell, ICyPkClkdItem, ICyPkCgSpecialCell
    {
        [CyNonSerializable]
        private CyClockInfoIMO m_imo;
        [CyNonSerializable]
        private CyClockInfoILO m_ilo;
        [CyNonSerializable]
        private CyClockInfoPLL m_pll;
        [CyNonSerializable]
        private ICyXTALQuery m_xtal;
        [CyNonSerializable]
        private CyClockInfoXTAL_32KHZ m_watchxtal;
        [CyNonSerializable]
        private CyClockInfoBus m_bus;
        [CyNonSerializable]
        private CyClockInfoMasterClock m_master;
        [CyNonSerializable]
        private CyClockInfoUSB m_usb;

        private CyVector<CyP3ClockDivInfo> m_digitalClocks;
        private CyVector<CyP3AnalogClockDivInfo> m_analogClocks;

        public const int DIGITAL_CLOCKS = 8;
        public const int ANALOG_CLOCKS = 4;

        internal const string CLOCK_REG_AUTO_DIGITAL = "CLKDIST_DCFG0_CFG0";
        internal const string CLOCK_REG_AUTO_ANALOG =  "CLKDIST_ACFG0_CFG0";
        internal const string CLOCK_REG_XTAL32       = "SLOWCLK_X32_TST";
        internal const string CLOCK_REG_ILO          = "SLOWCLK_ILO_CR0";
        internal const string CLOCK_REG_PLL          = "FASTCLK_PLL_P";
        internal const string CLOCK_REG_IMO          = "FASTCLK_IMO_CR";
        internal const string CLOCK_REG_XTAL         = "FASTCLK_XMHZ_CFG0";
        internal const string CLOCK_REG_USB          = "CLKDIST_UCFG";
        internal const string CLOCK_REG_BUS          = "CLKDIST_MSTR0";

        public CyP3ClockBlockCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("clockblockcell"), name)
        {
            // All slots start as null, which means the divider is unused. Later loops skip null
            // slots, so the vector always holds exactly DIGITAL_CLOCKS entries.
            m_digitalClocks = new CyVector<CyP3ClockDivInfo>(DIGITAL_CLOCKS);
            for (int idx = 0; idx < DIGITAL_CLOCKS; idx++)
            {
                m_digitalClocks.Add(null);
            }

            m_analogClocks = new CyVector<CyP3AnalogClockDivInfo>(ANALOG_CLOCKS);
            for (int idx = 0; idx < ANALOG_CLOCKS; idx++)
            {
                m_analogClocks.Add(null);
            }
        }

        protected CyP3ClockBlockCell(CyArchiver ar)
            : base(ar)
        { }

        public CyP3CompDefClockBlockCell MyCompDef { get { return (CyP3CompDefClockBlockCell)CompDef; } }

        /// <summary>
        /// Returns the number of leading global digital clock outputs that are connected. It stops
        /// at the first empty slot, so a gap hides any outputs after it.
        /// </summary>
        public override int NumDigitalDividersUsed(CyPkChipParams chipParams)
        {
            CyP3CompDefClockBlockCell compDef = this.MyCompDef;

            CyPortDef dclksPortDef = compDef.DclkGlb;
            int maxDigitalClocks = chipParams.NumDigitalClocks;

            for (int clkIndex = 0; clkIndex < maxDigitalClocks; clkIndex++)
            {
                if (this.GetSignal(dclksPortDef, clkIndex) == null)
                    return clkIndex;
            }

            return maxDigitalClocks;
        }

        public override int NumAnalogDividersUsed(CyPkChipParams chipParams)
        {
            CyP3CompDefClockBlockCell compDef = this.MyCompDef;

            CyPortDef aclksPortDef = compDef.AclkGlb;
            int maxAnalogClocks = chipParams.NumAnalogClocks;

            for (int clkIndex = 0; clkIndex < maxAnalogClocks; clkIndex++)
            {
                if (this.GetSignal(aclksPortDef, clkIndex) == null)
                    return clkIndex;
            }

            return maxAnalogClocks;
        }

        public override IEnumerable<CySignal> DividerOutputs
        {
            get
            { // No dividers in psoc4 clockblockcell.
               yield break;
            }
        }

        /// <summary>
        /// Maps a divider input signal to its source-select index: sync and bus give 0, IMO 1, XTAL
        /// 2, ILO 3, PLL 4, 32 kHz crystal 5, and DSI global 6. It returns false, with ix set to
        /// -1, for a null signal or one from another component.
        /// </summary>
        public bool IsSystemClockDividerInput(CySignal sig, out int ix)
        { // Helper to determine if a signal is a clock divider input.
            ix = -1; // Here, ix is the index of the clock divider to which the signal sig goes.
            if (sig == null || sig.Source == null || sig.Source.Comp != this)
                return false;

            CyP3CompDefClockBlockCell compDef = this.MyCompDef;
            CyPortDef portDef = sig.Source.PortDef;

            if (portDef == compDef.ClkSync)
            {
                ix = 0;
            }
            else if (portDef == compDef.ClkBus)
            {
                ix = 0;
            }
            else if (portDef == compDef.ClkIMO)
            {
                ix = 1;
            }
            else if (portDef == compDef.ClkXTAL)
            {
                ix = 2;
            }
            else if (portDef == compDef.ClkILO)
            {
                ix = 3;
            }
            else if (portDef == compDef.ClkPLL)
            {
                ix = 4;
            }
            else if (portDef == compDef.Clk32kXtal)
            {
                ix = 5;
            }
            else if (portDef == compDef.DsiGlbDiv)
            {
                ix = 6;
            }
            else
            {
                return false;
            }

            return true;
        }

        public void SetDsiDigDiv(CySignal sig, int off)
        {
            this.SetSignal(sig, this.MyCompDef.DsiDigDiv, off);
        }

        public void SetDsiAnaDiv(CySignal sig, int off)
        {
            this.SetSignal(sig, this.MyCompDef.DsiAnaDiv, off);
        }

        public void SetDsiGlbDiv(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.DsiGlbDiv);
        }

        public void SetDsiClkinDiv(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.DsiClkinDiv);
        }

        /// <summary>
        /// An out-of-range offset is ignored without any error. The getters below return null in
        /// the same case.
        /// </summary>
        public void SetDclk(CySignal sig, int off)
        {
            if (off >= 0 && off < DIGITAL_CLOCKS)
                this.SetSignal(sig, this.MyCompDef.Dclk, off);
        }

        public void SetDclkGlb(CySignal sig, int off)
        {
            if (off >= 0 && off < DIGITAL_CLOCKS)
                this.SetSignal(sig, this.MyCompDef.DclkGlb, off);
        }

        public void SetAclk(CySignal sig, int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                this.SetSignal(sig, this.MyCompDef.Aclk, off);
        }

        public void SetAclkGlb(CySignal sig, int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                this.SetSignal(sig, this.MyCompDef.AclkGlb, off);
        }

        public void SetClkADig(CySignal sig, int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                this.SetSignal(sig, this.MyCompDef.ClkADig, off);
        }

        public void SetClkADigGlb(CySignal sig, int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                this.SetSignal(sig, this.MyCompDef.ClkADigGlb, off);
        }

        public void SetClkBus(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.ClkBus);
        }

        public void SetClkBusGlb(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.ClkBusGlb);
        }

        public void SetClkSync(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.ClkSync);
        }

        public void SetClk32kXtal(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.Clk32kXtal);
        }

        public void SetClk100k(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.Clk100k);
        }

        public void SetClk32k(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.Clk32k);
        }

        public void SetClk1k(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.Clk1k);
        }

        public void SetClkUsb(CySignal sig)
        {
            this.SetSignal(sig, this.MyCompDef.ClkUsb);
        }

        public CySignal GetDsiDigDiv(int off)
        {
            if (off >= 0 && off < DIGITAL_CLOCKS)
                return this.GetSignal(this.MyCompDef.DsiDigDiv, off);
            else
                return null;
        }

        public CySignal GetDsiAnaDiv(int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                return this.GetSignal(this.MyCompDef.DsiAnaDiv, off);
            else
                return null;
        }

        public CySignal GetDsiGlbDiv()
        {
            return this.GetSignal(this.MyCompDef.DsiGlbDiv);
        }

        public CySignal GetDsiClkinDiv()
        {
            return this.GetSignal(this.MyCompDef.DsiClkinDiv);
        }

        public CySignal GetDclk(int off)
        {
            if (off >= 0 && off < DIGITAL_CLOCKS)
                return this.GetSignal(this.MyCompDef.Dclk, off);
            else
                return null;
        }

        public CySignal GetDclkGlb(int off)
        {
            if (off >= 0 && off < DIGITAL_CLOCKS)
                return this.GetSignal(this.MyCompDef.DclkGlb, off);
            else
                return null;
        }

        /// <summary>
        /// Returns the first matching slot, or -1. A null clk matches the first empty slot.
        /// </summary>
        public int GetDclkGlbIdx(CySignal clk)
        {
            int ret = -1;
            for (int i = 0; i < DIGITAL_CLOCKS; ++ i)
            {
                if (clk == GetDclkGlb(i))
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        public CySignal GetAclk(int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                return this.GetSignal(this.MyCompDef.Aclk, off);
            else
                return null;
        }

        public CySignal GetAclkGlb(int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                return this.GetSignal(this.MyCompDef.AclkGlb, off);
            else
                return null;
        }

        public int GetAclkGlbIdx(CySignal clk)
        {
            int ret = -1;
            for (int i = 0; i < ANALOG_CLOCKS; ++i)
            {
                if (clk == GetAclkGlb(i))
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        public CySignal GetClkADig(int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                return this.GetSignal(this.MyCompDef.ClkADig, off);
            else
                return null;
        }

        public CySignal GetClkADigGlb(int off)
        {
            if (off >= 0 && off < ANALOG_CLOCKS)
                return this.GetSignal(this.MyCompDef.ClkADigGlb, off);
            else
                return null;
        }

        public int GetClkADigGlbIdx(CySignal clk)
        {
            int ret = -1;
            for (int i = 0; i < ANALOG_CLOCKS; ++i)
            {
                if (clk == GetClkADigGlb(i))
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        public CySignal GetClkBus()
        {
            return this.GetSignal(this.MyCompDef.ClkBus);
        }

        public CySignal GetClkSync()
        {
            return this.GetSignal(this.MyCompDef.ClkSync);
        }

        public CySignal GetClk32kXtal()
        {
            return this.GetSignal(this.MyCompDef.Clk32kXtal);
        }

        public CySignal GetClk100k()
        {
            return this.GetSignal(this.MyCompDef.Clk100k);
        }

        public CySignal GetClk32k()
        {
            return this.GetSignal(this.MyCompDef.Clk32k);
        }

        public CySignal GetClk1k()
        {
            return this.GetSignal(this.MyCompDef.Clk1k);
        }

        public CySignal GetClkUsb()
        {
            return this.GetSignal(this.MyCompDef.ClkUsb);
        }

        public CySignal XMHzErr
        {
            get
            {
                return this.GetSignal(this.MyCompDef.XMHzErr);
            }
            set
            {
                this.SetSignal(value, this.MyCompDef.XMHzErr);
            }
        }

        public CySignal PLLLock
        {
            get
            {
                return this.GetSignal(this.MyCompDef.PLLLock);
            }
            set
            {
                this.SetSignal(value, this.MyCompDef.PLLLock);
            }
        }

        public override CyPort GetClkBusGlbPort()
        {
            return this.GetPort(this.MyCompDef.ClkBusGlb);
        }

        public override int GetDGlbClkPortWidth()
        {
            return this.GetPortWidth(this.MyCompDef.DclkGlb);
        }

        public override CyPort GetDGlbClkPort(int off)
        {
            return this.GetPort(this.MyCompDef.DclkGlb, off);
        }

        protected override CyConfigBitsSection.InitType ClockSectionInitType(CyRegister reg)
        {
            return CyConfigBitsSection.InitType.Default;
        }

        /// Gathers all valid clock signal sources
        /// <param name="inputs"> set of clock signals </param>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
        }

        /// Gathers all valid clock reset signal sources
        /// <param name="inputs"> set of clock signals </param>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
        }

        /// Gathers the clock enable signal
        /// <param name="inputs"> set of clock signals </param>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
        }

        // Meta data that we store with this component
        public CyClockInfoIMO IMOInfo
        {
            get { return m_imo; }
            set { m_imo = value; }
        }
        public CyClockInfoILO ILOInfo
        {
            get { return m_ilo; }
            set { m_ilo = value; }
        }
        public CyClockInfoPLL PLLInfo
        {
            get { return m_pll; }
            set { m_pll = value; }
        }
        public ICyXTALQuery XTALInfo
        {
            get { return m_xtal; }
            set { m_xtal = value; }
        }
        public CyClockInfoXTAL_32KHZ WatchXTALInfo
        {
            get { return m_watchxtal; }
            set { m_watchxtal = value; }
        }
        public CyClockInfoBus BusInfo
        {
            get { return m_bus; }
            set { m_bus = value; }
        }
        public CyClockInfoMasterClock MasterInfo
        {
            get { return m_master; }
            set { m_master = value; }
        }
        public CyClockInfoUSB USBInfo
        {
            get { return m_usb; }
            set { m_usb = value; }
        }

        public CyP3ClockDivInfo GetDigitalClockInfo(int pos)
        {
            return m_digitalClocks[pos];
        }

        public void SetDigitalClockInfo(int pos, CyP3ClockDivInfo info)
        {
            m_digitalClocks[pos] = info;
        }

        public CyP3AnalogClockDivInfo GetAnalogClockInfo(int pos)
        {
            return m_analogClocks[pos];
        }

        public void SetAnalogClockInfo(int pos, CyP3AnalogClockDivInfo info)
        {
            m_analogClocks[pos] = info;
        }

        /// <summary>
        /// Maps a port to the clock info behind it. The ILO covers its 100k, 32k and 1k outputs. A
        /// divider port returns the info in its slot (null for an empty one, as for a port of no clock).
        /// </summary>
        public override ICyClockInfoQuery GetClockInfo(CyPort clock)
        {
            if (clock == GetPort(MyCompDef.ClkIMO))
            {
                return m_imo;
            }
            if (clock == GetPort(MyCompDef.ClkILO) ||
                clock == GetPort(MyCompDef.Clk100k) ||
                clock == GetPort(MyCompDef.Clk32k) ||
                clock == GetPort(MyCompDef.Clk1k))
            {
                return m_ilo;
            }
            if (clock == GetPort(MyCompDef.ClkPLL))
            {
                return m_pll;
            }
            if (clock == GetPort(MyCompDef.ClkXTAL))
            {
                return m_xtal;
            }
            if (clock == GetPort(MyCompDef.Clk32kXtal))
            {
                return m_watchxtal;
            }
            if (clock == GetPort(MyCompDef.ClkBus) ||
                clock == GetPort(MyCompDef.ClkBusGlb))
            {
                return m_bus;
            }
            if (clock == GetPort(MyCompDef.ClkSync))
            {
                return m_master;
            }
            if (clock.PortDef == MyCompDef.Dclk ||
                clock.PortDef == MyCompDef.DclkGlb)
            {
                return m_digitalClocks[clock.Offset]?.Info;
            }
            else if (clock.PortDef == MyCompDef.Aclk ||
                     clock.PortDef == MyCompDef.AclkGlb)
            {
                return m_analogClocks[clock.Offset]?.Info;
            }
            return null;
        }

        /// <summary>
        /// Builds the ordered clock-register writes. The order of the steps matters: dividers
        /// first, then the ILO and the 32 kHz crystal, then the IMO, MHz crystal, PLL and master
        /// clock in an order that depends on their sources, then the bus and USB clocks, and
        /// finally the CLKDIST LD write. Settings that share a register are merged through
        /// sharedSettings.
        /// </summary>
        protected override IEnumerable<KeyValuePair<CyRegister, byte[]>> GetConfigRegisters()
        {
            List<KeyValuePair<CyRegister, byte[]>> orderedSettings = new List<KeyValuePair<CyRegister, byte[]>>();
            CyDictionary<CyRegister, byte[]> sharedSettings = new CyDictionary<CyRegister, byte[]>();

            // Different Analog and Digital clocks can have only a divisor, only a source, or both.
            // The simplest thing to do is to always set both.
            CyP3ClockDivInfo info;
            int idx;

            // Configure the Digital Clocks
            for (idx = 0; idx < DIGITAL_CLOCKS; idx++)
            {
                if ((info = m_digitalClocks[idx]) != null)
                {
                    SetDivRegisters(orderedSettings, idx, info);
                }
            }

            // Configure the Analog Clocks
            for (idx = 0; idx < ANALOG_CLOCKS; idx++)
            {
                if ((info = m_analogClocks[idx]) != null)
                {
                    SetDivRegisters(orderedSettings, idx, info);
                }
            }

            //Foreign sanctum:
            //The second metastability detection fault is a bug and workaround specific to the XMHz oscillator. The short-term
            //fix is to disable stability detection and rely on the rest of the fault detectors. To avoid metastability
            // detection faults, external crystal oscillator frequency and mode, and the ECO divider must not be changed
            // without first disabling the external crystal oscillator, checking status until indicates it is in a stopped
            // state, changing the mode/frequency/divider as needed and then re-enabling the external crystal oscillator.
            //Yikes. This is going to be fun.
            SetILORegisters(orderedSettings, sharedSettings);

            SetWatchXtalRegisters(orderedSettings, sharedSettings);

            // Foreign Sanctum:
            // Need to enable the IMO before using the MHz XTAL oscillator. The IMO is used by fault detection.
            // IMO frequency should be set before the MHz XTAL oscillator is turned on. If both need to be changed
            // after already enabling the MHz XTAL oscillator, stop the external crystal oscillator before reconfiguring.
            
            bool fIMOConfigured = false;
            // With fault recovery on, the IMO is set before the MHz crystal because fault
            // detection uses it. fIMOConfigured keeps the branches below from emitting the IMO a
            // second time.
            if (m_xtal.EnableFaultRecovery)
            {
                SetIMORegisters(orderedSettings, sharedSettings);
                fIMOConfigured = true;
            }

            SetMhzXtalRegisters(orderedSettings, sharedSettings);

            // Order for PLL/Master:
            // Ensure that the PLL source clock and the SYSCLK divider (which takes its clock input from the PLL) are set
            // up properly before enabling the bus clock source.

            if (m_master.SrcClkID == m_imo.Id || m_master.SrcClkID == m_pll.Id)
            {
                if (m_master.SrcClkID == m_pll.Id)
                {
                    // We have to watch for the interdependence of the PLL and the IMO:
                    // "The internal main oscillator (IMO) must be enabled before the PLL is configured and enabled, if the PLL input is using the IMO. The IMO must then be enabled before the FASTCLK distribution is configured and enabled, when using the PLL as a source."
                    if (m_pll.SrcClkID == m_imo.Id)
                    {
                        // We're using PLL for 3V and IMO for PLL
                        // So to get bus clk we need PLL, so to get PLL we need IMO
                        if (!fIMOConfigured)
                        {
                            SetIMORegisters(orderedSettings, sharedSettings);
                        }
                        SetPllRegisters(orderedSettings, sharedSettings);
                        SetMasterClkRegisters(orderedSettings, sharedSettings);
                    }
                    else
                    {
                        // We're using PLL 3V, PLL w/ something else
                        // So to get the bus clock we need PLL 3V + something else.  IMO will be used for fault detection.
                        SetPllRegisters(orderedSettings, sharedSettings);
                        SetMasterClkRegisters(orderedSettings, sharedSettings);

                        if (!fIMOConfigured)
                        {
                            SetIMORegisters(orderedSettings, sharedSettings);
                        }
                    }
                }
                else
                {
                    // We're using IMO for 3V & (doubled?)
                    if (!fIMOConfigured)
                    {
                        SetIMORegisters(orderedSettings, sharedSettings);
                    }
                    SetMasterClkRegisters(orderedSettings, sharedSettings);
                    // The master clock is on the IMO, so here the PLL is set only after the master
                    // clock has been switched.
                    SetPllRegisters(orderedSettings, sharedSettings);   // must set PLL after master clk to avoid glitch (60Mhz jump)
                }

            }
            else
            {
                // We're using one of IMO's 3V families
                SetMasterClkRegisters(orderedSettings, sharedSettings);

                if (m_pll.SrcClkID == m_imo.Id)
                {
                    if (!fIMOConfigured)
                    {
                        SetIMORegisters(orderedSettings, sharedSettings);
                    }
                    SetPllRegisters(orderedSettings, sharedSettings);
                }
                else
                {
                    // PLL is doing 12Mhz, this is fine, it should go after master clk to avoid glitch
                    SetPllRegisters(orderedSettings, sharedSettings);
                    if (!fIMOConfigured)
                    {
                        SetIMORegisters(orderedSettings, sharedSettings);
                    }
                }
            }

            // Source for bus clock:
            SetBusClkRegisters(orderedSettings, sharedSettings);

            // USB clock should go after Master and Bus.
            SetUSBClkRegisters(orderedSettings, sharedSettings);

            //This is done last, but any other order will cause a glitch
            byte setting = 0x02;
            // The value 0x02 is written to CLKDIST LD, and this write must stay the last entry in
            // the list.
            IncludeRegSetting("CLKDIST", @"LD", new byte[] { setting }, orderedSettings, sharedSettings);
            return orderedSettings;
        }

        /// <summary>
        /// Turns on the dividers that start on reset by OR-ing one bit per divider into PM_ACT
        /// CFGn. The key is the divider's PmRegister, so dividers that share a register end up in a
        /// single write. If any analog divider syncs with the master clock, en_delay in PM_ACT CFG0
        /// and EN in CLKDIST DLY1 are also set.
        /// </summary>
        protected override IEnumerable<KeyValuePair<CyRegister, byte[]>> GetDividerEnables()
        {
            var orderedSettings = new List<KeyValuePair<CyRegister, byte[]>>();

            var pms = new CyDictionary<int, byte>();

            for (int idx = 0; idx < DIGITAL_CLOCKS; idx++)
            {
                var info = m_digitalClocks[idx];
                if (info != null && info.Info.StartOnReset)
                {
                    int pmReg = info.PmRegister;
                    byte pmMask = PmMask(info);
                    if (!(pms.ContainsKey(pmReg)))
                        pms.Add(pmReg, 0);
                    // The bits are OR-ed together, so two dividers on the same PM register both
                    // stay enabled. For example, masks 0x01 and 0x04 give 0x05.
                    pms[pmReg] |= pmMask;
                }
            }

            bool anyTurningOn = false;

            for (int idx = 0; idx < ANALOG_CLOCKS; idx++)
            {
                var info = m_analogClocks[idx];
                if (info != null)
                {
                    if (info.Info.StartOnReset)
                    {
                        int pmReg = info.PmRegister;
                        byte pmMask = PmMask(info);
                        if (!(pms.ContainsKey(pmReg)))
                            pms.Add(pmReg, 0);
                        pms[pmReg] |= pmMask;
                    }

                    // This is set even when the divider does not start on reset. It only requires
                    // a sync flag on a divider that is present.
                    if (info.Info.SyncWithMasterClk)
                        anyTurningOn = true;
                }
            }

            var pmAct = (CyBlockInst)(((CyP3Chip)this.Design.Chip).Params.Device.RegisterMap.GetElementByFullName("PM_ACT"));
            if (pmAct != null)
            {
                foreach (int reg in pms.Keys)
                {
                    var register = pmAct.GetRegisterByName("CFG" + reg);

                    if (register != null)
                        orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(register, new byte[] { pms[reg] }));
                }
            }

            if (pmAct != null)
            {
                if (anyTurningOn)
                {
                    var register = pmAct.GetRegisterByName("CFG0");
                    if (register != null)
                    {
                        var field = register.GetFieldByName("en_delay");
                        // SetField starts from 0, so this write contains only en_delay. It is
                        // added after the CFG loop, so when both are emitted it follows the
                        // earlier CFG0 write.
                        var newValue = register.SetField(0, field, 1);
                        orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(register, new byte[] { newValue }));
                    }
                }
            }

            if (anyTurningOn)
            {
                var clockDist = (CyBlockInst)(((CyP3Chip)this.Design.Chip).Params.Device.RegisterMap.GetElementByFullName("CLKDIST"));
                if (clockDist != null)
                {
                    var register = clockDist.GetRegisterByName("DLY1");
                    if (register != null)
                    {
                        var field = register.GetFieldByName("EN");
                        var newValue = register.SetField(0, field, 1);
                        orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(register, new byte[] { newValue }));
                    }
                }
            }

            return orderedSettings;
        }

        #region Register Generation

        // There is no package crystal to senses, so this one is easy.
        private void SetMhzXtalRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {
            if (m_xtal.Enabled)
            {
                double freq;
                byte divisor;
                string blockName = @"FASTCLK_XMHZ";

                // freq and divisor are computed here, but nothing below reads them.
                CyFrequency.PeriodToFreq(m_xtal.DesiredPeriod, out freq, out divisor);

                CyPkChip p3Chip = (CyPkChip)this.Design.Chip;

                byte ampadj = m_xtal.ActualAMPIADJ;
                IncludeRegSetting(blockName, @"CFG0", new byte[] { ampadj }, orderedSettings, sharedSettings);

                byte setting = 0x00;
                CyBlockInst xtaldMhzInst = (CyBlockInst)p3Chip.Params.Device.RegisterMap.GetElementByFullName(blockName);
                CyRegister cfg1 = xtaldMhzInst.GetRegisterByName(@"CFG1");

                CyRegField vrefSelWd = cfg1.GetFieldByName(@"vref_sel_wd");
                CyRegField vrefSelFb = cfg1.GetFieldByName(@"vref_sel_fb");

                if (vrefSelWd != null && vrefSelFb != null)
                {
                    byte vrefWD = m_xtal.ActualWatchdogReferenceLevel;
                    byte vrefFB = m_xtal.ActualFeedbackReferenceLevel;

                    setting = cfg1.SetField(setting, vrefSelWd, vrefWD);
                    setting = cfg1.SetField(setting, vrefSelFb, vrefFB);

                    IncludeRegSetting(blockName, @"CFG1", new byte[] { setting }, orderedSettings, sharedSettings);
                }

                CyRegister cr = xtaldMhzInst.GetRegisterByName(@"CSR");
                byte crSetting = 0x01; // Turn it on

                // Bits are set from the field's From position, so each field is treated as a
                // single bit.
                if (m_xtal.EnableOscillatorVoltagePumps) // these fields are active low. The control features are called _dis, or disable, and are named accordingly.
                {
                    CyRegField pumpDis = cr.GetFieldByName(@"xpump_dis");
                    // This bit is set when the pumps are enabled, as the comment above says the
                    // field is active low. Keep the sense of the flag and the bit in step if you
                    // change either.
                    crSetting |= (byte)(1 << (int)pumpDis.From);
                }

                if (!m_xtal.EnableAutomaticGainControl)
                {
                    CyRegField bgrDis = cr.GetFieldByName(@"xfb_dis");
                    crSetting |= (byte)(1 << (int)bgrDis.From);
                }

                IncludeRegSetting(blockName, @"CSR", new byte[] { crSetting }, orderedSettings, sharedSettings);
            }
        }

        /// <summary>
        /// Writes the IMO control. CLKDIST CR gets 0x40 when the IMO follows the MHz crystal.
        /// FASTCLK_IMO CR gets the USB sync bit, the doubler bit and the frequency select in its
        /// low three bits.
        /// </summary>
        private void SetIMORegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {

            byte setting = 0x00;

            // The HasSrcClk check comes first, so an IMO with no source never compares SrcClkID.
            if (m_imo.HasSrcClk &&  m_imo.SrcClkID == m_xtal.Id)
            {
                setting = 0x40;  // clkdst_oscval_sel, If needed, this must be set in order to synchronize to the external clock. synch clock
                IncludeRegSetting(@"CLKDIST", @"CR", new byte[] { setting }, orderedSettings, sharedSettings);
            }

            setting = 0x00;

            // Apply 48MHz syncing if USB Device is enabled
            // As per PSOC4USBRM v1.12 (Revision 134) Table 11 IMO-USB Clock Dependencies:
            //   Register "SOF0" - field "freq_adj"    = "1"
            //   Register "SOF1" - field "block_chain" = "1" (to follow USB line speed based on detection)
            //   Register "IMO_TR1" - field "ctune"    = 0
            if ((this.USBInfo != null) && this.USBInfo.Enabled && (this.USBInfo.SrcClkID == CyClockIds.P35.IMO))
            {
                setting |= 0x40;  // usbclk_oscval_sel, This bit is used to synchronize the IMO oscillator to the USB data. synch clock
            }


            // Control the IMO x2 doubling circuit
            // The doubler is used to create a 96 MHz clock, but is used in our designs for a 48MHz USB clock if the USB IP block is enabled
            // It can also just be used to create a doubled CPU clock for low voltage designs
            if (m_imo.UseDoubler || (((this.USBInfo != null) && this.USBInfo.Enabled) && this.USBInfo.IMOx2))
            {
                // The doubler is turned on both for a doubled IMO and for a USB clock taken from
                // IMOx2.
                setting |= 0x10;  // enable_dec, enables clock doubler for 96Mhz IMO
            }

            // configure the IMO frequency by selecting the correct divider
            switch (m_imo.Oscillator)
            {
                case CyIMOOscillator.IMO_6MHZ:
                    setting |= 0x01; // osc_divsel 6MHz
                    break;
                case CyIMOOscillator.IMO_24MHZ:
                    setting |= 0x02; // osc_divsel 24MHz
                    break;
                case CyIMOOscillator.IMO_3MHZ:
                    setting |= 0x03; // osc_divsel 3MHz
                    break;
                case CyIMOOscillator.IMO_48MHZ:
                    setting |= 0x04; // osc_divsel 48MHz
                    break;
                case CyIMOOscillator.IMO_62MHZ:
                    setting |= 0x05; // osc_divsel 62MHz
                    break;
                case CyIMOOscillator.IMO_72MHZ:
                case CyIMOOscillator.IMO_74MHZ:
                    setting |= 0x06; // osc_divsel 72MHz && 74MHZ  [VC5 PSOC4100-421 Only]
                    break;
                case CyIMOOscillator.IMO_92MHZ:
                    setting |= 0x07; // osc_divsel 92MHz
                    break;
                case CyIMOOscillator.NOT_USED:
                    setting |= 0x20; // disable doubler and reset value
                    // With NOT_USED the low bits stay zero, and only 0x20 is added to whatever USB
                    // or doubler bits are already set.
                    break;
            }

            IncludeRegSetting(@"FASTCLK_IMO", @"CR", new byte[] { setting }, orderedSettings, sharedSettings);
            
            if (m_imo.UseDoubler)
            {
                // This is a separate CLKDIST CR write, which is merged through sharedSettings with
                // the other CLKDIST CR values from the ILO and PLL code.
                setting = 0x10;
                //doubler lives in the clockdist block, and only matters when imo is the bus clock src                                  
                IncludeRegSetting(@"CLKDIST", @"CR", new byte[] { setting }, orderedSettings, sharedSettings);  // enable_dec, enables clock doubler for 96Mhz IMO
            }
        }

        private void SetILORegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {
            if (m_ilo.Enabled)
            {
                byte setting = 0x00;  // enable configurable operating frequencies

                if (m_ilo.Enabled_1kHz)
                {
                    setting |= 0x02;  // enable_div1k
                }

                if (m_ilo.Enabled_33kHz)
                {
                    // The 33 kHz branch comes before the 100 kHz one, so when both are enabled
                    // only the 33 kHz settings are used.
                    setting |= 0x04;  // enable_div33k // High frequency mode is on, set the low frequency mode for low power consumption
                    setting |= 0x20;  // Low Frequency Mode for 33kHz osc
                }
                else if (m_ilo.Enabled_100kHz)
                {
                    setting |= 0x04;  // enable_div100k // Low frequency mode is on, cannot set high frequency mode too
                }

                byte clockDist = 0x00;
                switch (m_ilo.Oscillator)
                {
                    case CyILOOscillator.ILO_100kHz:
                        // For 100 kHz, clockDist stays 0, so the CLKDIST CR write below is
                        // skipped.
                        clockDist = 0;
                        break;
                    case CyILOOscillator.ILO_33kHz:
                        clockDist = 0x04;
                        break;
                    case CyILOOscillator.ILO_1kHz:
                        clockDist = 0x08;
                        break;
                }

                IncludeRegSetting(@"SLOWCLK_ILO", @"CR0", new byte[] { setting }, orderedSettings, sharedSettings);
                if (clockDist != 0x00)
                {
                    IncludeRegSetting(@"CLKDIST", @"CR", new byte[] { clockDist }, orderedSettings, sharedSettings);
                }
            }
            else
            {   // Turn everything off
                IncludeRegSetting(@"SLOWCLK_ILO", @"CR0", new byte[] { 0x00 }, orderedSettings, sharedSettings);
            }
        }

        /// <summary>
        /// Emits the PLL writes in the order P, Q, source select, CFG0, CFG1. The dividers come
        /// before CFG0, and CFG0 turns the PLL on.
        /// </summary>
        private void SetPllRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {
            if (m_pll.Enabled)
            {
                byte setting = 0x00;
                byte srcsetting = 0x00; // PLL src setting always lives in the CLKDIST register, never the FASTCLK_PLL block

                // PRECONDITION: PLL mode must be 3V before changing a PLL divider value

                // Further to this note Foreign Sanctum: stop_pll_when_update
                // i don't see it, search foreign sanctum for the string if you do

                // To configure the PLL:
                // --Firstly, configure the P and Q Divider, so enter the count values into the PLL_P and PLL_T Registers.
                // Configure the frequency mode by configuring PLL registers. Internal steps performed by ‘Init()’

                setting = (byte)(m_pll.P & 0xFF);                           // Foreign Sanctum: PLLno divider (P, ranging from 4 to 256)
                IncludeRegSetting(@"FASTCLK_PLL", @"P", new byte[] { setting }, orderedSettings, sharedSettings);

                // Q is stored minus one. For example, Q = 8 gives 0x07. Q = 0 wraps to 0xFF.
                setting = (byte)((m_pll.Q - 1) & 0xFF);                     // Foreign Sanctum: Q divider (minus 1), 8
                IncludeRegSetting(@"FASTCLK_PLL", @"Q", new byte[] { setting }, orderedSettings, sharedSettings);


                if (m_pll.SrcClkID == m_imo.Id)                             // Foreign Sanctum: source is IMO  48Mhz / 8 = 6Mhz
                { // PLL config reg: bit 0 defaults to 0; pllsrc: 0 = select IMO, 1 = select external crystal
                    srcsetting = 0x00;
                }
                else if (m_pll.SrcClkID == m_xtal.Id)                       // Foreign Sanctum: source is XTAL 12MHz  / 8 = 1.5Mhz 
                {                                                           // Yes, it's a programming error to change the source to or from the IMO if the IMO is running at 12MHz. For example, you need to change the IMO to 3 MHz before you switch the source.
                    srcsetting = 0x01;
                }
                else
                {
                    srcsetting = 0x02;                                      // Foreign Sanctum: IMOx2, This should be remaining when IMO x2 enabled                                              
                }

                // The IMO source is selection 0, which needs no write, so CLKDIST CR is written
                // only for the other two sources.
                if (srcsetting != 0x00)
                {
                    IncludeRegSetting(@"CLKDIST", @"CR", new byte[] { srcsetting }, orderedSettings, sharedSettings);
                }

                setting = 0x51;                                             // 81: PLL config reg: 10 lock_delay (maximum for now), 1 feedback_div_bypass (no, do div), 0 stop_pll_when_update (no), 0 pll_bypass_mux (no), pll on
                IncludeRegSetting(@"FASTCLK_PLL", @"CFG0", new byte[] { setting }, orderedSettings, sharedSettings);

                setting = 0x00;

                CyBlockInst fastClkPll = (CyBlockInst)(((CyP3Chip)this.Design.Chip).Params.Device.RegisterMap.GetElementByFullName(@"FASTCLK_PLL"));
                if (fastClkPll != null)
                {
                    CyRegister cfg1 = fastClkPll.GetRegisterByName("CFG1");
                    if (cfg1 != null)
                    {
                        CyRegField icpSel = cfg1.GetFieldByName("icpsel");
                        if (icpSel != null)
                        {
                            CyDWRMgr dwrMgr = ((CyPkDB)Design.DB).DWRMgr;
                            CyP35ClockModel clockModel = dwrMgr.GetResourceModel<CyP35ClockModel>(CyResourceType.Clock);
                            // ICP is read from the clock model's own PLL entry, not from m_pll. An
                            // ICP of 3 selects 0x02, and any other value selects 0x01.
                            CyClockInfoPLL pll = (CyClockInfoPLL)clockModel.pvt_GetClockById(CyClockIds.P35.PLL);  // we inject into the resource model on our own pll, regardless of pll choice
                            if (pll != null)
                            {
                                byte icpvalue;
                                if (pll.ICP == 3) icpvalue = 0x02; else icpvalue = 0x01;
                                // SetField starts from 0x02, not from 0, so that bit stays set
                                // next to icpsel.
                                setting = cfg1.SetField(0x02, icpSel, icpvalue);
                                IncludeRegSetting(@"FASTCLK_PLL", @"CFG1", new byte[] { setting }, orderedSettings, sharedSettings);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the bus divider. MSTR0 is first written with 0x07, then the divider is loaded, and
        /// only after that is MSTR0 written with the real master divider, which must be the last
        /// step. These use WriteRegSetting, so they are kept as separate ordered writes and are not
        /// merged.
        /// </summary>
        private void SetBusClkRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {            
            // vc5 changes -----------------------------
            byte setting = 0x00;
            setting |= 0x08;  // slowclk_restart_n, if set to 1, does a restart of the pll (due doing pll setting change ???)
            // -----------------------------------------

            // Bus Clock Divider value is one less than the "desired" value in the TopDesign Mapping.
            // foreign sanctum: Note nuance: "The internal clock dividers have a 0 value passthrough (except USBFS1), since an even divide is available by dividing by two."
            byte masterDivider = (byte)(m_master.Divider - 1);            
           
            WriteRegSetting(@"CLKDIST", @"MSTR0", new byte[] { 0x07 }, orderedSettings);                   // For now we are going to set it to the max possible value so that the transitions are smoother.
            
            // Values above 256 don't fit in one byte, so they use 16-bit mode: BCFG2 is written
            // with 0x80, then the low byte goes to WRK0 and the high byte to WRK1, then LD is
            // written with 0x01, and then BCFG2 is written back. For example, 1000 minus 1 is 999,
            // which is 0x03E7: WRK0 = 0xE7 and WRK1 = 0x03.
            if (m_bus.Divider > 256)
            {
                // for a value of 1 we need clock bypass                
                byte current = setting;
                setting = 0x80;         // force 16 bit edge mode
                WriteRegSetting(@"CLKDIST", @"BCFG2", new byte[] { setting }, orderedSettings);

                // set the divider values
                setting = (byte)((m_bus.Divider - 1) & 0xFF);
                IncludeRegSetting(@"CLKDIST", @"WRK0", new byte[] { setting }, orderedSettings, sharedSettings);

                setting = (byte)(((m_bus.Divider - 1) >> 8) & 0xFF);
                IncludeRegSetting(@"CLKDIST", @"WRK1", new byte[] { setting }, orderedSettings, sharedSettings);

                setting = 0x01; // Load Registers
                WriteRegSetting(@"CLKDIST", @"LD", new byte[] { setting }, orderedSettings);

                // restore any settings we changed
                IncludeRegSetting(@"CLKDIST", @"BCFG2", new byte[] { current }, orderedSettings, sharedSettings);
            }
            else
            {
                // A divider of 1 is a bypass, so bit 0x40 is added to BCFG2. The BCFG0 value then
                // becomes 0.
                if (m_bus.Divider < 2)
                {
                    setting |= 0x40;    // double rate mode for clkdst_getap_bypass, this MUST be set in double-rate mode option or glitches may occur in the clock.
                }

                byte current = setting;
                // Dividers from 2 to 256 fit in the single BCFG0 byte as Divider minus one. For
                // example, 256 gives 0xFF.
                setting = (byte)((m_bus.Divider - 1) & 0xFF);
                IncludeRegSetting(@"CLKDIST", @"BCFG0", new byte[] { setting }, orderedSettings, sharedSettings);
                IncludeRegSetting(@"CLKDIST", @"BCFG2", new byte[] { current }, orderedSettings, sharedSettings);
            }

            // This setting must be made LAST with a glitch free bus clock switch on a valid source, therefore the src clock select setting (SRC_SEL) is not set here
            WriteRegSetting(@"CLKDIST", @"MSTR0", new byte[] { masterDivider }, orderedSettings);
        }

        private void SetUSBClkRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {
            if (this.USBInfo != null && this.USBInfo.Enabled)
            {
                byte setting = 0x00;
                byte src_sel;

                // IMOx2 is checked first, so it overrides whatever SrcClkID says.
                if (this.USBInfo.IMOx2)
                {
                    src_sel = 0x00;
                }
                else if (USBInfo.SrcClkID == CyClockIds.P35.IMO)
                {
                    src_sel = 0x01;
                }
                else if (USBInfo.SrcClkID == CyClockIds.P35.PLL)
                {
                    src_sel = 0x02;
                }
                else
                {
                    src_sel = 0x03; // Use external crystal oscillator
                }

                setting = src_sel;
                if (this.USBInfo.UsingDivider)
                {
                    setting |= 0x04; // Turns on the USB divider
                }

                IncludeRegSetting(@"CLKDIST", @"UCFG", new byte[] { setting }, orderedSettings, sharedSettings);
            }
        }

        private void SetMasterClkRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {
            byte divisor = 0x00;
            byte setting = 0x00;

            // The register holds Divider minus one, so a divider of 1 gives 0. 0x03 is the source
            // select for any source that is not the IMO, the PLL or the crystal.
            divisor = (byte)(m_master.Divider - 1);
            setting = 0x03;

            if (m_master.SrcClkID == m_imo.Id)
            {
                setting = 0x00;
            }
            else if (m_master.SrcClkID == m_pll.Id)
            {
                setting = 0x01;
            }
            else if (m_master.SrcClkID == m_xtal.Id)
            {
                setting = 0x02;
            }

            // This MSTR0 value is later overwritten by the ordered MSTR0 writes in
            // SetBusClkRegisters, which run after this method.
            IncludeRegSetting(@"CLKDIST", @"MSTR0", new byte[] { divisor }, orderedSettings, sharedSettings);
            IncludeRegSetting(@"CLKDIST", @"MSTR1", new byte[] { setting }, orderedSettings, sharedSettings);
        }

        private void SetWatchXtalRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, CyDictionary<CyRegister, byte[]> sharedSettings)
        {
            if (m_watchxtal.Enabled)
            {
                CyBlockInst watchInst = (CyBlockInst)(((CyP3Chip)this.Design.Chip).Params.Device.RegisterMap.GetElementByFullName(@"SLOWCLK_X32"));

                byte setting = 0x00;

                // This block is emitted only when the watch crystal is enabled. When it is
                // disabled, nothing is written for it.
                IncludeRegSetting(@"SLOWCLK_X32", @"TST", new byte[] { 0xF3 }, orderedSettings, sharedSettings);
                IncludeRegSetting(@"MFGCFG_X32", @"TR", new byte[] { 0x03 }, orderedSettings, sharedSettings);

                // Always use low power mode.  The way in which the ports on this oscillator behave are
                // significantly affect when operating in high power mode.  There are conditions that cause
                // this to operate very differently in high power mode (non-chip port errata, which
                // is not allowed here).  Since it is lower energy in low power mode anyway, choose it.
                CyRegister cfg = watchInst.GetRegisterByName(@"CFG");
                if (cfg != null)
                {
                    setting = 0x04;

                    CyRegField lp_allow = cfg.GetFieldByName(@"lp_allow");
                    if (lp_allow != null)
                    {
                        setting = cfg.SetField(setting, lp_allow, (byte)1);
                    }

                    IncludeRegSetting(@"SLOWCLK_X32", @"CFG", new byte[] { setting }, orderedSettings, sharedSettings);
                }

                CyRegister cr = watchInst.GetRegisterByName(@"CR");
                if (cr != null)
                {
                    setting = 0x00;

                    CyRegField x32en = cr.GetFieldByName("x32en");
                    if (x32en != null)
                        setting = cr.SetField(setting, x32en, 1);

                    CyRegField pdb = cr.GetFieldByName("pdb");
                    if (pdb != null)
                        setting = cr.SetField(setting, pdb, 1);

                    IncludeRegSetting(@"SLOWCLK_X32", @"CR", new byte[] { setting }, orderedSettings, sharedSettings);
                }
            }
        }

        /// <summary>
        /// Writes one divider's registers in the order CFG0 (low byte), CFG1 (high byte), CFG2
        /// (mode and source), and, for analog dividers only, CFG3. The register page is chosen by
        /// the runtime type of info, so an analog info always uses ACFG.
        /// </summary>
        private void SetDivRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings, int ix, CyP3ClockDivInfo info)
        {
            byte setting;

            bool isDigital = !(info is CyP3AnalogClockDivInfo);

            string page = @"CLKDIST_" + String.Format((isDigital ? @"D" : @"A") + @"CFG{0}", ix);

            // get a reference to the register stuff
            CyBlockInst block = (CyBlockInst)(((CyP3Chip)this.Design.Chip).Params.Device.RegisterMap.GetElementByFullName(page));

            // foreign sanctum: "Internal dividers have a 0 value passthrough, since an even divide is available by dividing by two."
            ushort dividerN;
            // Dividers of 0 and 1 both give 0, which is passthrough. Otherwise the value is stored
            // minus one. For example, 300 gives 299, which is 0x012B: CFG0 = 0x2B and CFG1 = 0x01.
            if (info.Info.Divider < 2)
            {
                dividerN = 0;
            }
            else
            {
                dividerN = (ushort)(info.Info.Divider - 1);
            }
            
            CyRegister cfg0 = block.GetRegisterByName(@"CFG0");
            orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(cfg0, new byte[] { (byte)(dividerN & 0x00FF) }));

            // second divider setting register, only the lower byte is used
            CyRegister cfg1 = block.GetRegisterByName(@"CFG1");
            orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(cfg1, new byte[] { (byte)((dividerN & 0xFF00) >> 8) }));

            // third setting register
            CyRegister cfg2 = block.GetRegisterByName(@"CFG2");
            setting = 0x10;                                                         // bit 4 on: start_on_reset is always set true, we only configure had its set on up the pm_act registers
            // info.Info was already dereferenced above, so this null check can never skip anything
            // that the lines above did not already reach.
            if (info.Info != null)
            {
                if (info.Info.SyncWithMasterClk)
                {
                    setting |= 0x08;                                                //  bit 3 on:  sync_with_master_clk
                }
            }
            // Passthrough is set only when the input is the sync clock and the divider is at most
            // 1.
            if ((info.Input == GetClkSync()) && (dividerN == 0))                          // foreign sanctum: Internal dividers have a 0 value passthrough, since an even divide is available by dividing by two
            {
                setting |= 0x40;                                                    //  SYNC_BY_PASS, single bit to activate clock divider passthrough mode.
            }

            CySignal sig = info.Input;
            int i;

            if (IsSystemClockDividerInput(sig, out i)) // Determine if info.Input is one of IMO, XTAL, ILO, PLL, clk32khz, clk32xtal.
            {
                // The index from IsSystemClockDividerInput, from 0 to 6, goes into the low three
                // bits. Inputs not on that list get 7.
                setting |= (byte)i;
            }
            else
            {
                setting |= 0x07;                                                     //  SRC 7 => no input clock.
            }

            orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(cfg2, new byte[] { setting }));

            // The analog clocks need an additional setting
            if (!isDigital)
            {
                // Foreign Sanctum: Override routing delay on analog clocks for jitter reduction sake.
                CyRegister cfg4 = block.GetRegisterByName(@"CFG3");
                orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(cfg4, new byte[] { 0x01 })); // routing_override
            }
        }

        /// <summary>
        /// Returns the enable bit for the slot that holds info, comparing by reference. For
        /// example, slot 3 gives 0x08. If info is null or is not in any slot, the mask is 0, so a
        /// PM write for it enables nothing.
        /// </summary>
        private byte PmMask(CyP3ClockDivInfo info)
        {
            byte mask = 0;
            if (info != null)
            {
                if (info is CyP3AnalogClockDivInfo)
                {
                    for (int idx = 0; idx < ANALOG_CLOCKS; idx++)
                    {
                        if (m_analogClocks[idx] == info)
                        {
                            mask = (byte)(1 << idx);
                            break;
                        }
                    }
                }
                else
                {
                    for (int idx = 0; idx < DIGITAL_CLOCKS; idx++)
                    {
                        if (m_digitalClocks[idx] == info)
                        {
                            mask = (byte)(1 << idx);
                            break;
                        }
                    }
                }
            }
            return mask;
        }

        #endregion

        public override CyConfigBits GetConfigBits()
        {
            var bits = CyPkMacroCell.GetDefaultConfigBits((CyLocation)Location, "CLOCK: " + (string)Name);
            // The returned section is not used. The call only makes sure that section 0 exists.
            bits.GetSectionAt(0);
            return bits;
        }

        /// <summary>
        /// Adds defines for every divider that is present to cgDict. cgDict.Add throws on a
        /// duplicate key, so two dividers with the same API prefix would fail. minFieldsByPrefix is
        /// filled but never read.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            var regmap = Design.Chip.DeviceNode.RegisterMap;
            CyDictionary<string, IEnumerable<string>> minFieldsByPrefix = new CyDictionary<string, IEnumerable<string>>();

            for (int idx = 0; idx < m_digitalClocks.Count; ++idx)
            {
                if (m_digitalClocks[idx] != null)
                {
                    var fields = new List<string>();
                    CyBlockInst block = (CyBlockInst)regmap.GetElementByFullName(String.Format(@"CLKDIST_DCFG{0}", idx));
                    string prefix = m_digitalClocks[idx].Info.CreateAPIPrefixWithInstanceName();
                    // Export each of the registers
                    for (int cfgIdx = 0; cfgIdx < 3; ++cfgIdx)
                    {
                        CyRegister cfg = block.GetRegisterByName("CFG" + cfgIdx);
                        var cfgStr = "__" + cfg.Name;
                        fields.Add(cfgStr);
                        cgDict.Add(prefix + cfgStr, cfg.ShortDefineAddress);
                    }
                    // Export the selector field
                    var srcsel = (CyRegister)block.GetElementByFullName(String.Format("CLKDIST_DCFG{0}_CFG2",idx));
                    CyRegField srcselfield = srcsel.GetFieldByName("SRC_SEL");
                    cgDict.Add(prefix + "__CFG2_SRC_SEL_MASK", String.Format("0x{0:X2}u", srcselfield.Mask));

                    // Export index
                    cgDict.Add(prefix + "__INDEX", String.Format("0x{0:X2}u", idx));

                    CyPkFixedFunctionBlockBox.GeneratePmHeader(regmap, cgDict, prefix, m_digitalClocks[idx].PmRegister, PmMask(m_digitalClocks[idx]), fields);

                    minFieldsByPrefix.Add(prefix, fields);
                }
            }
            for (int idx = 0; idx < m_analogClocks.Count; ++idx)
            {
                if (m_analogClocks[idx] != null)
                {
                    var fields = new List<string>();
                    CyBlockInst block = (CyBlockInst)regmap.GetElementByFullName(String.Format(@"CLKDIST_ACFG{0}", idx));
                    string prefix = m_analogClocks[idx].Info.CreateAPIPrefixWithInstanceName();
                    // Export each of the registers
                    for (int cfgIdx = 0; cfgIdx < 4; ++cfgIdx)
                    {
                        CyRegister cfg = block.GetRegisterByName("CFG" + cfgIdx);
                        var cfgStr = "__" + cfg.Name;
                        fields.Add(cfgStr);
                        cgDict.Add(prefix + cfgStr, cfg.ShortDefineAddress);
                    }
                    // Export the selector field
                    var srcsel = (CyRegister)block.GetElementByFullName(String.Format("CLKDIST_ACFG{0}_CFG2", idx));
                    CyRegField srcselfield = srcsel.GetFieldByName("SRC_SEL");
                    cgDict.Add(prefix + "__CFG2_SRC_SEL_MASK", String.Format("0x{0:X2}u", srcselfield.Mask));

                    // Export the divider settings phase field
                    var phasedly = (CyRegister)block.GetElementByFullName(String.Format("CLKDIST_ACFG{0}_CFG3", idx));
                    CyRegField pDlyField = phasedly.GetFieldByName("PHASE_DLY");
                    cgDict.Add(prefix + "__CFG3_PHASE_DLY_MASK", String.Format("0x{0:X2}u", pDlyField.Mask));

                    // Export index
                    cgDict.Add(prefix + "__INDEX", String.Format("0x{0:X2}u", idx));

                    CyPkFixedFunctionBlockBox.GeneratePmHeader(regmap, cgDict, prefix, m_analogClocks[idx].PmRegister, PmMask(m_analogClocks[idx]), fields);

                    minFieldsByPrefix.Add(prefix, fields);
                }
            }
           
        }

        public void GetExtraRdlEntries(List<CyHeaderDefine> entries)
        {
            CyP3Chip p3Chip = (CyP3Chip)this.Design.Chip;
            ICyDcDevice device = p3Chip.DeviceNode;
            CyBlockRegMap regmap = device.RegisterMap;
            var prefix = @"CYCLK_";

            var ldRegister = (CyRegister)regmap.GetElementByFullName(@"CLKDIST_LD");
            GetExtraRdlEntriesBits(@"CYCLK_LD_", ldRegister, entries);  // We're only building one entry for this bit field, so give it its own prefix

            // This maps a register value name to an extra legacy define name. When the name is
            // found in the map, both defines are emitted.
            var sourceMap = new Dictionary<string, string>() // something -> legacy
            {
                // These came from the current term file in VC5's g117 (7/21/2016)
                // Some of them may have an error in them because they seem to contradict the PSOC4A, namely
                // XTAL_MHZ_SRC_SEL_GPIO
                // XTAL_KHZ_SRC_SEL_ILO
                // This will be covered with value duplication testing
                {"CLK_SYNC_D", "SYNC_DIG"},
                {"XTAL_MHZ", "XTALM"},
                {"XTAL_KHZ", "XTALK"},
            };

            // This is shared between the digital and analog SRC_SEL passes, so a value name that
            // appears in both is defined only once, with the value from the digital pass.
            var observedValues = new Dictionary<string, bool>();

            CyRegister clkdistCfg2 = (CyRegister)regmap.GetElementByFullName("CLKDIST_DCFG0_CFG2");

            if (clkdistCfg2 != null)
            {
                GetExtraRdlEntriesBits(prefix, clkdistCfg2, entries);

                var sourceSelectBits = clkdistCfg2.GetFieldByName("SRC_SEL");

                if (sourceSelectBits != null)
                    GetExtraRdlEntriesValues(entries, sourceSelectBits.RegFieldValues, prefix + "SRC_SEL_", sourceMap, observedValues);
            }

            var aclock = (CyRegister)regmap.GetElementByFullName("CLKDIST_ACFG0_CFG2");

            if (aclock != null)
            {
                var field = aclock.GetFieldByName("SRC_SEL");

                if (field != null)
                    GetExtraRdlEntriesValues(entries, field.RegFieldValues, prefix + "SRC_SEL_", sourceMap, observedValues);
            }
        }

        /// <summary>
        /// Emits a mask define only for fields one bit wide. For example, a bit at offset 3 gives
        /// 8.
        /// </summary>
        private static void GetExtraRdlEntriesBits(string prefix, CyRegister register, List<CyHeaderDefine> entries)
        {
            foreach (var field in register.Fields)
            {
                if (field.Width == 1)
                    entries.Add(new CyHeaderDefine(prefix + field.Name.ToUpperInvariant(), 1u << (int)field.Offset));
            }
        }

        private static void GetExtraRdlEntriesValues(
            List<CyHeaderDefine> entries,
            IEnumerable<CyRegFieldValue> values,
            string prefix,
            IDictionary<string, string> legacyNames,
            IDictionary<string, bool> duplicates)
        {
            string name;
            string key;

            foreach (CyRegFieldValue value in values)
            {
                name = value.Name.ToUpperInvariant();
                key = prefix + name;

                if (!duplicates.ContainsKey(key))
                {
                    entries.Add(new CyHeaderDefine(key, value.Value.ToString()));
                    duplicates.Add(key, true);
                }

                // create a profile-compatible define if one exists
                if (legacyNames.TryGetValue(name, out name))
                {
                    key = prefix + name;

                    if (!duplicates.ContainsKey(key))
                    {
                        entries.Add(new CyHeaderDefine(key, value.Value.ToString()));
                        duplicates.Add(key, true);
                    }
                }
            }
        }
    }
}
