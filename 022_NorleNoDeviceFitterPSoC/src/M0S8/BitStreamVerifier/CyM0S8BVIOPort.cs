/*
 * Bitstream-verifier model of one M0S8 GPIO port, with per-pin jacks for input, output, output
 * enable and six clock, clock-enable and reset signals. MapJacks binds these to the jacks of the
 * mapped IO boxes and stores the port, which the enable logic later reads, so it must run first.
 * ProcessBitstream reads the output and output-enable select words, drives one mux per pin from
 * its 2-bit field and connects the pin jack to that mux. Input and output-enable jacks are enabled
 * by ProcessConfigBitstream when LogicRev is 1 or by SetupPinConfigs when it is 2, with cell
 * settings overriding. VerifySignals then checks them.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.BitStreamVerifier
{
    using System.Collections.Generic;

    using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.M0S8.Arch;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Common.Base;

    class CyM0S8BVIOPort : CyPkBVIOPort
    {
        /// <summary>
        /// Per-pin jacks for the clock, clock-enable and reset signals, bound to the IO box in
        /// MapJacks and checked in VerifySignals.
        /// </summary>
        protected CyPkBVJack[] m_inClkjacks;
        protected CyPkBVJack[] m_inClkEnjacks;
        protected CyPkBVJack[] m_inResetjacks;
        protected CyPkBVJack[] m_outClkjacks;
        protected CyPkBVJack[] m_outClkEnjacks;
        protected CyPkBVJack[] m_outResetjacks;

        //The clock muxes
        protected CyPkBVMux m_inClkmux;
        protected CyPkBVMux m_inClkEnmux;
        protected CyPkBVMux m_inResetmux;
        protected CyPkBVMux m_outClkmux;
        protected CyPkBVMux m_outClkEnmux;
        protected CyPkBVMux m_outResetmux;

        /// <summary>
        /// Selects the enable path: 1 runs ProcessConfigBitstream, 2 runs SetupPinConfigs, and the
        /// constructor's -1 runs neither.
        /// </summary>
        int m_gpio_logicrev;

		public int LogicRev
		{
			get { return m_gpio_logicrev; }
			set { m_gpio_logicrev = value; }
		}

        /// <summary>
        /// Every pin gets one jack in each of nine arrays, named with the pin index; only the
        /// output jacks have OUTPUT direction.
        /// </summary>
        public CyM0S8BVIOPort(CyLocation location, string name, int pinsPerPort, CyPkBVLog log)
            : base(location,name,pinsPerPort,log)
        {
            LogicRev = -1;
            //Create the jacks:
            //We'll need these per pin:
            m_ojacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_ojacks.Length; i++)
            {
                m_ojacks[i] = new CyPkBVJack(this, "io_ojack_" + i, CyDirection.OUTPUT, Log);
            }
            m_ijacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_ijacks.Length; i++)
            {
                m_ijacks[i] = new CyPkBVJack(this, "io_ijack_" + i, CyDirection.INPUT, Log);
            }
            m_oejacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_oejacks.Length; i++)
            {
                m_oejacks[i] = new CyPkBVJack(this, "io_oejack_" + i, CyDirection.INPUT, Log);
            }
            
            m_inClkjacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_inClkjacks.Length; i++)
            {
                m_inClkjacks[i] = new CyPkBVJack(this, "inClk_jack_" + i, CyDirection.INPUT, Log);
            }
            m_inClkEnjacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_inClkEnjacks.Length; i++)
            {
                m_inClkEnjacks[i] = new CyPkBVJack(this, "inClkEn_jack_" + i, CyDirection.INPUT, Log);
            }
            m_inResetjacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_inResetjacks.Length; i++)
            {
                m_inResetjacks[i] = new CyPkBVJack(this, "inReset_jack_" + i, CyDirection.INPUT, Log);
            }
            m_outClkjacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_outClkjacks.Length; i++)
            {
                m_outClkjacks[i] = new CyPkBVJack(this, "outClk_jack_" + i, CyDirection.INPUT, Log);
            }
            m_outClkEnjacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_outClkEnjacks.Length; i++)
            {
                m_outClkEnjacks[i] = new CyPkBVJack(this, "outClkEn_jack_" + i, CyDirection.INPUT, Log);
            }
            m_outResetjacks = new CyPkBVJack[pinsPerPort];
            for (int i = 0; i < m_outResetjacks.Length; i++)
            {
                m_outResetjacks[i] = new CyPkBVJack(this, "outReset_jack_" + i, CyDirection.INPUT, Log);
            }
        }

        public override CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            // Only the low select words are read; with two bits per pin, a 16-bit word covers pins
            // 0–7.
            ushort outputSelect = section.GetShortWord((int)CyM0S8BVIOPort.PaRegister.OutputDataSelectLow, ConfigBitsWordSize.WORD);
            ushort oeSelect = section.GetShortWord((int)CyM0S8BVIOPort.PaRegister.OutputEnableSelectLow, ConfigBitsWordSize.WORD);

            ProcessPaMuxes(outputSelect, m_omuxes, m_ijacks);
            ProcessPaMuxes(oeSelect, m_oemuxes, m_oejacks);
            return CyErr.Ok;
        }

        /// <summary>
        /// Maps each pin's select value to jack enables. Example: 0 disables both input and output
        /// enable, 1 enables only output enable, 2 enables both, 3 enables only input, and anything
        /// above 3 disables both. pinSettings and the DecodedHSIOMValue list must each have at
        /// least as many entries as there are pins, since both are indexed rather than appended to.
        /// </summary>
        public void SetupPinConfigs(List<byte> pinSettings)
        {
            //This function only works in newer versions, where settings are broken in the bitstream as
            //4-bit entities per pin.
            if (LogicRev != 2)
                return;

            // Writes go into the list DecodedHSIOMValue returns, storing each pin's raw select
            // value.
            List<int> m_decodedvals = DecodedHSIOMValue;

            for (int i = 0; i < m_ijacks.Length; i++)
            {
                byte pinbits = pinSettings[i];
                m_decodedvals[i] = pinbits;
                if (pinbits == 2 || pinbits == 3)
                {
                    m_ijacks[i].IsEnabled = true;
                }
                if (pinbits == 0 || pinbits == 1)
                {
                    m_ijacks[i].IsEnabled = false;
                }
                if (pinbits > 3)
                {
                    m_ijacks[i].IsEnabled = false;
                }

                //Some parametric conditions that override the general setting
                if (m_ioport.GetIo(i).IsCarryingCell)
                {
                    CyPkIOCell cell = m_ioport.GetIo(i).CarriedAsCell as CyPkIOCell;
                    if (cell != null && cell.CsShieldEnable)
                        m_ijacks[i].IsEnabled = true;
                    if (cell != null && cell.Input != null && UsedForAnalog(cell))
						m_ijacks[i].IsEnabled = true;
					if (cell != null && cell.Input == null && cell.OutputMode == CyPkIOCell.OutModeSetting.CLOCK)
						m_ijacks[i].IsEnabled = false;	// Output Mode = Clock
                }
            }

            // Output-enable jacks follow the select value alone; no cell override applies to them.
            for (int i = 0; i < m_oejacks.Length; i++)
            {
                byte pinbits = pinSettings[i];
                if (pinbits == 1 || pinbits == 2)
                {
                    m_oejacks[i].IsEnabled = true;
                }
                if (pinbits == 0 || pinbits == 3)
                {
                    m_oejacks[i].IsEnabled = false;
                }
                if (pinbits > 3)
                {
                    m_oejacks[i].IsEnabled = false;
                }
            }
        }

        public override CyErr ProcessConfigBitstream(CyConfigBitsSection section)
        {
            CyErr err = CyErr.Ok;
            //This function only works in older versions, where settings are broken in the bitstream as 2-bits per pin.
            if (LogicRev != 1)
                return err;

            //process INPUT_BUFFER_DISABLE
            int inputEnable = section.GetIntWord(5);
            // Word 5 holds the input enables at every fourth bit, so pin 2 reads bit 8. A set bit
            // enables the jack, and a shield or analog input cell enables it regardless.
            for (int i = 0; i < m_ijacks.Length; i++)
            {
                bool isEnabled = CyPkBVBitUtility.GetBit(inputEnable, i*4);

                //Some parametric conditions that override the general setting
                if (m_ioport.GetIo(i).IsCarryingCell)
                {
                    CyPkIOCell cell = m_ioport.GetIo(i).CarriedAsCell as CyPkIOCell;
                    if (cell != null && cell.CsShieldEnable)
                        isEnabled = true;
                    if (cell != null && cell.Input != null && UsedForAnalog(cell))
                        isEnabled = true;
                }

                m_ijacks[i].IsEnabled = isEnabled;
            }

            //process OUTPUT_BUFFER_DISABLE
            int outputEnable = section.GetIntWord(6);
            for (int i = 0; i < m_oejacks.Length; i++)
            {
                bool isEnabled = CyPkBVBitUtility.GetBit(outputEnable, i);
                m_oejacks[i].IsEnabled = isEnabled;
            }

            return err;
        }

        /// <summary>
        /// An input counts as analog when the cell has an analog terminal or its carrying IO box
        /// has a non-negative AmuxbusIndex.
        /// </summary>
        static bool UsedForAnalog (CyPkIOCell ioCell)
        {
            if (ioCell.AnalogTerminal != null)return true;
            
            CyPkIOBox ioBox = ioCell.Carrier as CyPkIOBox;
            if (ioBox != null && ioBox.AmuxbusIndex >= 0) return true;

            return false;
        }

        public override void MapJacks(CyCarrier ioport)
        {
            // Stored here because SetupPinConfigs and ProcessConfigBitstream read it.
            m_ioport = ioport as CyM0S8IOPort;

            for (int i = 0; i < m_ojacks.Length; i++)
            {
                CyM0S8IOBox iobox = m_ioport.GetIo(i) as CyM0S8IOBox;
                // Pins whose box is not a CyM0S8IOBox keep their verifier jacks unbound.
                if (iobox != null)
                {
                    // Owned jacks 0, 1 and 2 of the box are taken as input, output and output
                    // enable.
                    m_ijacks[i].Jack = iobox.GetOwnedJackAt(0);
                    m_ojacks[i].Jack = iobox.GetOwnedJackAt(1);
                    m_oejacks[i].Jack = iobox.GetOwnedJackAt(2);

                    m_inClkjacks[i].Jack = iobox.InClock;
                    m_inClkEnjacks[i].Jack = iobox.InClockEnable;
                    m_inResetjacks[i].Jack = iobox.InReset;
                    m_outClkjacks[i].Jack = iobox.OutClock;
                    m_outClkEnjacks[i].Jack = iobox.OutClockEnable;
                    m_outResetjacks[i].Jack = iobox.OutReset;
                }
            }
        }

        /// <summary>
        /// Pin n uses bit 2n as s0 and bit 2n+1 as s1. Example: for pin 3 with paSel 0x0080, mask
        /// 0x0040 is clear (s0 false) and mask 0x0080 is set (s1 true). For pin 8 and up, the mask
        /// shifts out of the ushort and both read false.
        /// </summary>
        private static void GetPaBits(ushort paSel, int pinNumber, ref bool s0, ref bool s1)
        {
            ushort bits = 1;
            s0 = false;
            s1 = false;
            bits <<= (2 * pinNumber);
            int result = paSel & bits;
            s0 = (result > 0) ? true : false;

            bits <<= 1;
            result = paSel & bits;
            s1 = (result > 0) ? true : false;
        }

        /// <summary>
        /// muxes must have at least as many entries as jacks. A mux without inputs keeps its select
        /// unchanged, but its output is still connected to the jack.
        /// </summary>
        public static void ProcessPaMuxes(ushort paSel, CyPkBVMux[] muxes, CyPkBVJack[] jacks)
        {
            for (int i = 0; i < jacks.Length; i++)
            {
                bool s0 = false;
                bool s1 = false;
                GetPaBits(paSel, i, ref s0, ref s1);
                if(muxes[i].Inputs.Count > 0)
                muxes[i].Select = CyPkBVBitUtility.CombineBits(s0, s1);
                jacks[i].Connect(muxes[i].Output);
            }
        }

        public override CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            err = base.VerifySignals();
            // The err check in each loop condition stops at the first failure and skips all six
            // groups when the base check fails; pins for which NeedsVerification is false are
            // skipped.
            for (int i = 0; i < m_inClkjacks.Length && err == CyErr.Ok; i++)
            {
                if (NeedsVerification(i))
                    err = m_inClkjacks[i].VerifySignal();
            }
            for (int i = 0; i < m_inClkEnjacks.Length && err == CyErr.Ok; i++)
            {
                if (NeedsVerification(i))
                    err = m_inClkEnjacks[i].VerifySignal();
            }
            for (int i = 0; i < m_inResetjacks.Length && err == CyErr.Ok; i++)
            {
                if (NeedsVerification(i))
                    err = m_inResetjacks[i].VerifySignal();
            }
            for (int i = 0; i < m_outClkjacks.Length && err == CyErr.Ok; i++)
            {
                if (NeedsVerification(i))
                    err = m_outClkjacks[i].VerifySignal();
            }
            for (int i = 0; i < m_outClkEnjacks.Length && err == CyErr.Ok; i++)
            {
                if (NeedsVerification(i))
                    err = m_outClkEnjacks[i].VerifySignal();
            }
            for (int i = 0; i < m_outResetjacks.Length && err == CyErr.Ok; i++)
            {
                if (NeedsVerification(i))
                    err = m_outResetjacks[i].VerifySignal();
            }
            return err;
        }

        /// <summary>
        /// Members are word indexes into the port-adapter section; ProcessBitstream reads
        /// OutputDataSelectLow (10) and OutputEnableSelectLow (12).
        /// </summary>
        private enum PaRegister    //pIn(p4)_PA_REG
        {
            DataInClockControl = 0, //(SYNC_CFG0)
            DataOutClockControl, //(SYNC_CFG1)
            ClockSelect, //(SYNC_CFG2)
            ResetSelect, //(SYNC_CFG3)
            ResetEnable, //(SYNC_CFG4)
            ResetPinSelect, //(SYNC_CFG5)
            InputDataSyncLow, //(SYNC_CFG6)
            InputDataSyncHigh, //(SYNC_CFG7)
            OutputDataSyncLow, //(SYNC_CFG8)
            OutputDataSyncHigh, //(SYNC_CFG9)
            OutputDataSelectLow, //(SYNC_CFG10)
            OutputDataSelectHigh, //(SYNC_CFG11)
            OutputEnableSelectLow, //(SYNC_CFG12)
            OutputEnableSelectHigh, //(SYNC_CFG13)
            OutputEnableSync, //(SYNC_CFG14)
        };

        private enum PortRegisterOffset    //PORT
        {
            Dr = 0, //Pn_DR and Pn_DR_SET and Pn_DR_CLR and Pn_DR_INV
            Ps, //Pn_PS
            Pc, //Pn_PC
            IntCfg, //Pn_INTCFG
            IntStat, //Pn_INTSTAT
            DrSrc, //Pn_DR_SRC
            OeSrcOrPC2, //Pn_OE_SRC for P1.4..P1.6 and Pn_PC2 for other port pins
            Sio, //Pn_SIO_VREG and Pn_SIO_CFG
        };
    }
}
