/*
 * Turns the clock-tree settings held in a set of clock info objects into an ordered list of
 * register images, and answers which info object describes a given clock port. GetConfigRegisters
 * drives register output: it appends the subclass's divided-clock registers first, then
 * CLK_IMO_CONFIG if IMO is enabled, then CLK_ILO_CONFIG, CLK_SELECT and WDT_CONFIG, and it appends
 * CLK_IMO_CONFIG last when IMO is disabled. SetImoRegisters and the CLK_SELECT step both get the
 * charge-pump source from GetPumpAutoStartValue. That method looks for SAR or analog buffer
 * components, then compares the IMO or HFCLK frequency with fixed thresholds. The info fields are
 * filled through the Configuration properties, and register generation, clock queries and
 * PeriClockRootClkId read them. Divider counts and routing checks walk the UAB, UDB and FF clock
 * arrays supplied by the base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using System.IO;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    /// <summary>
    /// Abstract clock block cell that keeps one info object per clock source, mux and DSI input.
    /// Subclasses supply the divided-clock register setup, clock assignment and header generation.
    /// </summary>
    [CyTypeMapper]
    [Guid("8D50F03C-1287-412c-9168-0EEAFDE9F633")]
    [CySerializable(Version = 1)]
    internal abstract class CyM0S8ClockBlockCell : CyHOBTOClockBlockCell, ICyPkCgSpecialCell
    {
        #region Serialized Data Members

        #endregion

        #region Members

        /// <summary>
        /// Like every info field below, this one is marked non-serializable and is set through its
        /// matching property in the Configuration region.
        /// </summary>
        [CyNonSerializable]
        private CyM0S8ClockInfoIMO m_imoInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoEXTCLK m_extInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoECO m_ecoInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoILO m_iloInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoWCO m_wcoInfo;

        [CyNonSerializable]
        private CyM0S8ClockInfoPLL1 m_pll1Info;
        [CyNonSerializable]
        private CyM0S8ClockInfoPLL0 m_pll0Info;
        [CyNonSerializable]
        private CyM0S8ClockInfoDPLL m_dpllInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoLFCLK m_lfClkInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoHFCLK m_hfClkInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoSYSCLK m_sysClkInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoHALFSYSCLK m_halfSysClkInfo;
        /// <summary>
        /// The four mux infos feed the DIRECT_SEL, DBL_SEL, PLL_SEL and DPLLIN_SEL fields of
        /// CLK_SELECT through GetSelectedHFClockSrcData. A null mux writes select code 0.
        /// </summary>
        [CyNonSerializable]
        private CyM0S8ClockInfoMux m_directSelInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoMux m_pll1SelInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoMux m_pll0SelInfo;
        [CyNonSerializable]
        private CyM0S8ClockInfoMux m_dpllSelInfo;

        /// <summary>
        /// Four DSI input infos. GetClockInfo returns them for DsiIn port offsets 0 to 3, and the
        /// typed Dsi properties expose them.
        /// </summary>
        [CyNonSerializable]
        private CyHobtoClockInfo m_dsiInfo0;
        [CyNonSerializable]
        private CyHobtoClockInfo m_dsiInfo1;
        [CyNonSerializable]
        private CyHobtoClockInfo m_dsiInfo2;
        [CyNonSerializable]
        private CyHobtoClockInfo m_dsiInfo3;

        #endregion

        #region Methods

        /// <summary>
        /// Looks up the component definition by its fixed name and passes it to the base class
        /// together with the clock generator block.
        /// </summary>
        public CyM0S8ClockBlockCell(DralaLix design, CyName name, CyM0S8ClockGenBlockCell clkGen)
            : base(design, design.CompDefMgr.Locate("m0s8clockblockcell"), name, clkGen)
        {
        }

        #region Serialization

        /// <summary>
        /// Only the base class reads the archive here, so this class's own info fields get no
        /// values in this constructor.
        /// </summary>
        protected CyM0S8ClockBlockCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Builds the register images in the order they are appended, and that list order is what
        /// the caller receives. CLK_IMO_CONFIG is appended exactly once, early when IMO is enabled
        /// and last when it is disabled.
        /// </summary>
        protected override IEnumerable<KeyValuePair<CyRegister, byte[]>> GetConfigRegisters()
        {
            // Each entry pairs a register with its value as four bytes from BitConverter.GetBytes,
            // in the platform's byte order.
            List<KeyValuePair<CyRegister, byte[]>> orderedSettings = new List<KeyValuePair<CyRegister, byte[]>>();
            CyDictionary<CyRegister, byte[]> finalSettings = new CyDictionary<CyRegister, byte[]>();

            // DIVIDED clocks must be done first
            SetupDividedClocks(orderedSettings);

            // Now do BASIC clocks

            // See what is required for the IMO clocks.
            if (ImoInfo.Enabled)
            {
                // Set pump clock frequency and IMO enable register.
                SetImoRegisters(orderedSettings);
            }
            // The ILO register is written whatever the IMO state, after the early IMO write and
            // before CLK_SELECT.
            SetIloRegisters(orderedSettings);

            // Update the clock select register configuration.
            string txt = "CLK_SELECT";
            // The cast expects the design's chip to be an M0S8 chip, and the CLK_SELECT register
            // is found by its full name in the device register map.
            CyM0S8Chip chip = (CyM0S8Chip)Design.Chip;
            CyRegister clkReg = (CyRegister)chip.DeviceNode.RegisterMap.GetElementByFullName(txt);

            // we need the value of several IP blocks so we can determine the HFCLK value
            ICyHardwareIPBlock ipBlock = chip.DeviceNode.IpBlocks.GetIPBlockInfo("s8srsslt");
            // If the first IP block name has no hardware instances, the second name is tried
            // instead.
            if (ipBlock.HwCount == 0)
            {
                ipBlock = chip.DeviceNode.IpBlocks.GetIPBlockInfo("m0s8srssult");
            }

            uint HFCLKClkSel = 0;
            // isSRSSLite is true exactly when neither of the two looked-up blocks has hardware
            // instances, and then the first mapping table below is used.
            bool isSRSSLite = (ipBlock.HwCount == 0); // which srss do we have?

            if (isSRSSLite)
            {
                // Both tables map the HFCLK source clock ID to the HFCLK_SEL code. One ID appears
                // in both tables with code 2, and an ID not listed leaves the code at 0.
                switch (HFCLKInfo.SrcClkID)
                {
                    case "13A80296-70D5-4f89-B0D3-510602484A50":
                        HFCLKClkSel = 0;
                        break;
                    case "3CF048D2-8DE2-48ce-836E-C46FE3B10287":
                    case "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2":
                        HFCLKClkSel = 1;
                        break;
                    case "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898":
                    case "25052E45-97E1-4618-A621-47712D88CDFB":
                        HFCLKClkSel = 2;
                        break;
                }
            }
            else
            {
                switch (HFCLKInfo.SrcClkID)
                {
                    case "A8C3204D-9BE8-4092-97CC-B0B247063044":
                        HFCLKClkSel = 0;
                        break;
                    case "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5":
                        HFCLKClkSel = 1;
                        break;
                    case "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898":
                    case "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171":
                        HFCLKClkSel = 2;
                        break;
                }
            }

            uint hfClkEnumVal = 0u;
            // The HFCLK divider is encoded as its base-2 exponent: 1 gives 0, 2 gives 1, 4 gives 2
            // and 8 gives 3. Any other divider leaves 0.
            switch (HFCLKInfo.Divider)
            {
                case 1:
                    hfClkEnumVal = 0u;
                    break;
                case 2:
                    hfClkEnumVal = 1u;
                    break;
                case 4:
                    hfClkEnumVal = 2u;
                    break;
                case 8:
                    hfClkEnumVal = 3u;
                    break;
            }


            uint sysClkEnumVal = 0u;
            // The SYSCLK divider is encoded the same way up to 128, which gives 7. For example, a
            // divider of 16 gives 4, and an unlisted divider leaves 0.
            switch (SYSCLKInfo.Divider)
            {
                case 1:
                    sysClkEnumVal = 0u;
                    break;
                case 2:
                    sysClkEnumVal = 1u;
                    break;
                case 4:
                    sysClkEnumVal = 2u;
                    break;
                case 8:
                    sysClkEnumVal = 3u;
                    break;
                case 16:
                    sysClkEnumVal = 4u;
                    break;
                case 32:
                    sysClkEnumVal = 5u;
                    break;
                case 64:
                    sysClkEnumVal = 6u;
                    break;
                case 128:
                    sysClkEnumVal = 7u;
                    break;
            }

            // The value starts from zero, not from the register's reset value, so any CLK_SELECT
            // field not set below ends up 0. A field that this device's register description lacks
            // is skipped rather than failing.
            uint regVal = 0u;

            CyRegField regField = clkReg.GetFieldByName("DIRECT_SEL");
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, GetSelectedHFClockSrcData(DirectSelInfo));
            regField = clkReg.GetFieldByName("DBL_SEL");
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, GetSelectedHFClockSrcData(Pll1SelInfo));
            regField = clkReg.GetFieldByName("PLL_SEL");
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, GetSelectedHFClockSrcData(Pll0SelInfo));

            regField = clkReg.GetFieldByName("DPLLIN_SEL");
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, GetSelectedHFClockSrcData(DpllSelInfo));
            regField = clkReg.GetFieldByName("HFCLK_SEL");
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, HFCLKClkSel);
            regField = clkReg.GetFieldByName("HFCLK_DIV");
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, hfClkEnumVal);
            regField = clkReg.GetFieldByName("HALF_EN");
            // HALF_EN gets the half-sysclk divider minus one, so a divider of 1 writes 0 and a
            // divider of 2 writes 1.
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, HALFSYSCLKInfo.Divider - 1);
            regField = clkReg.GetFieldByName("SYSCLK_DIV");
            if (regField != null)
                regVal = clkReg.SetField(regVal, regField, sysClkEnumVal);

            // The chip names the register that holds the pump clock field. That field is written
            // here only when that register is CLK_SELECT itself; SetImoRegisters handles it when
            // the register is CLK_IMO_CONFIG.
            CyRegister tmpReg = (CyRegister)chip.Params.Device.RegisterMap.GetElementByFullName(chip.PumpClkReg);


            if (tmpReg == clkReg)
            {
                regField = tmpReg.GetFieldByName(chip.PumpClkField);
                PumpSelValue autoStart = GetPumpAutoStartValue();
                // The pump choice is matched to a field value by its enum name; for example,
                // PumpSelValue.IMO looks up the value named "IMO". A name the field does not
                // define leaves the field unchanged.
                CyRegFieldValue rfv = regField.GetRegFieldValue(autoStart.ToString());
                if (rfv != null)
                    regVal = tmpReg.SetField(regVal, regField, rfv.Value);

            }

            // CLK_SELECT is appended after the divided clocks and after the early IMO and ILO
            // writes.
            orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(clkReg, BitConverter.GetBytes(regVal)));

            // LFCLKSEL
            clkReg = (CyRegister)chip.Params.Device.RegisterMap.GetElementByFullName("WDT_CONFIG");
            // If the register map has no WDT_CONFIG, or that register has no LFCLK_SEL field, no
            // LFCLK entry is emitted.
            if (clkReg != null)
            {
                regField = clkReg.GetFieldByName("LFCLK_SEL");
                if (regField != null)
                {
                    // The value starts from zero, so only LFCLK_SEL carries a value in this
                    // WDT_CONFIG image.
                    regVal = clkReg.SetField(0u, regField, GetSelectedLFClockSrcData(LFCLKInfo));
                    orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(clkReg, BitConverter.GetBytes(regVal)));
                }
            }

            // Next see if we have to back out of setting pump freq and IMO enable.
            if (!ImoInfo.Enabled)
            {
                // Setting was postponed, so do it now
                SetImoRegisters(orderedSettings);
            }

            // With the two IMO branches, CLK_IMO_CONFIG is the last entry in the list exactly when
            // IMO is disabled.
            return orderedSettings;
        }

        /// <summary>
        /// A null mux maps to 0, which is the same code as the first listed ID.
        /// </summary>
        private static uint GetSelectedHFClockSrcData(CyM0S8ClockInfoMux mux)
        {
            return (mux == null) ? 0u : GetSelectedHFClockSrcData(mux.SrcClkID);
        }

        /// <summary>
        /// Maps a source clock ID to its mux select code. Codes 0, 1, 2 and 4 to 7 have IDs and
        /// code 3 has none. An unlisted or null ID matches no case and returns 0.
        /// </summary>
        internal static uint GetSelectedHFClockSrcData(string srcClkId)
        {
            uint clkSelect = 0u;
            switch (srcClkId)
            {
                case "A8C3204D-9BE8-4092-97CC-B0B247063044":
                    clkSelect = 0u;
                    break;
                case "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5":
                    clkSelect = 1u;
                    break;
                case "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171":
                    clkSelect = 2u;
                    break;
                case "EF840448-5105-4752-9F6A-7A52DA445067":
                    clkSelect = 4u;
                    break;
                case "0895B506-663A-4890-93A8-F9D21970F5C1":
                    clkSelect = 5u;
                    break;
                case "2629E085-8588-4069-AC82-1632B7FD0079":
                    clkSelect = 6u;
                    break;
                case "37D694F5-3CB0-4bfb-AEF0-963FED0CE2EC":
                    clkSelect = 7u;
                    break;
            }
            return clkSelect;
        }

        /// <summary>
        /// A null lfClk or an unlisted ID gives 0, and two different IDs share code 1.
        /// </summary>
        private static uint GetSelectedLFClockSrcData(CyM0S8ClockInfoLFCLK lfClk)
        {
            uint clkSelect = 0u;
            if (lfClk != null)
            {
                switch (lfClk.SrcClkID)
                {
                    case "D231CDB6-1E83-48bf-9FBA-0584D07512BE":
                        clkSelect = 0u;
                        break;
                    case "238B4C77-851C-44d4-8040-C396F09E3440":
                    case "A988FB7B-1255-4A40-B5F5-04A4C5EA66AE":
                        clkSelect = 1u;
                        break;

                }
            }
            return clkSelect;
        }

        /// <summary>
        /// The member names must match the value names of the pump field in the register
        /// description, because the lookup uses ToString(). GetPumpSelValue and
        /// GetPumpAutoStartValue return only GND, IMO, HFCLK or CLK36.
        /// </summary>
        internal enum PumpSelValue
        {
            GND,
            IMO,
            HFCLK,
            DBL,
            CLK36,
            FF1
        }

        /// <summary>
        /// Builds CLK_IMO_CONFIG from zero. It sets ENABLE from ImoInfo, then the pump field when
        /// that field lives in this register, then the EN_CLK2X or EN_CLK36 bit that matches the
        /// pump choice.
        /// </summary>
        private void SetImoRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings)
        {
            const string setName = "CLK_IMO_CONFIG";

            CyRegister imoReg = (CyRegister)(Design.Chip as CyPkChip).Params.Device.RegisterMap.GetElementByFullName(setName);
            uint regVal = imoReg.SetField(0u, imoReg.GetFieldByName("ENABLE"), (uint)(ImoInfo.Enabled ? 1 : 0));
            CyM0S8Chip chip = Chip as CyM0S8Chip;
            CyRegister tmpReg = (CyRegister)chip.Params.Device.RegisterMap.GetElementByFullName(chip.PumpClkReg);
            CyRegField pumpReg = tmpReg.GetFieldByName(chip.PumpClkField);
            // The pump choice is computed even when the pump field lives in another register,
            // because the enable bits below still depend on it.
            PumpSelValue autoStart = GetPumpAutoStartValue();

            if (tmpReg == imoReg && pumpReg != null)
            {
                CyRegFieldValue rfv = pumpReg.GetRegFieldValue(autoStart.ToString());
                if (rfv != null)
                    regVal = imoReg.SetField(regVal, pumpReg, rfv.Value);
            }
            // EN_CLK2X is set only for DBL and EN_CLK36 only for CLK36. A GND, IMO or HFCLK choice
            // leaves both bits at 0.
            if (autoStart == PumpSelValue.DBL)
                regVal = imoReg.SetField(regVal, imoReg.GetFieldByName("EN_CLK2X"), 1u);
            if (autoStart == PumpSelValue.CLK36)
                regVal = imoReg.SetField(regVal, imoReg.GetFieldByName("EN_CLK36"), 1u);
            orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(imoReg, BitConverter.GetBytes(regVal)));
        }

        /// <summary>
        /// Returns GND unless the design contains a SAR or analog buffer component. In that case it
        /// asks GetPumpSelValue, and on an error it reports a fit message and falls back to GND.
        /// </summary>
        private PumpSelValue GetPumpAutoStartValue()
        {
            bool usesAnalogCompOrSAR = false;
            //look for analog comps or SAR to trigger pump for analog usages
            foreach (CyComp comp in Design.CompMgr)
            {
                if ((comp.CompDef is CyP4CompDefSarCell) ||
                    (comp.CompDef is CyP4CompDefAbufCell))
                {
                    usesAnalogCompOrSAR = true;
                    break;
                }
            }

            CyErr err = CyErr.Ok;
            // err stays Ok when no analog component is found, so the message is raised only for
            // designs that contain such a component.
            PumpSelValue autoStart = usesAnalogCompOrSAR ? GetPumpSelValue(out err) : PumpSelValue.GND;
            if (err.IsNotOk)
            {
                pft.CannotDisableIMO(CyFitter.DsFitMsgMgr);
                autoStart = PumpSelValue.GND;
            }

            return autoStart;
        }

        /// <summary>
        /// On devices with an m0s8srss or m0s8srssv2 block, the pump uses IMO when IMO runs at 20
        /// MHz or more, otherwise CLK36, and a disabled IMO is an error. For example, 24 MHz gives
        /// IMO and 12 MHz gives CLK36. On devices with s8srsslt or m0s8srssult, HFCLK at 4 MHz or
        /// more gives HFCLK, and 3 MHz gives IMO. Any other device gets GND with no error.
        /// </summary>
        internal PumpSelValue GetPumpSelValue(out CyErr err)
        {
            PumpSelValue val = PumpSelValue.GND;
            err = CyErr.Ok;
            CyPkChipParams chipParams = ChipParams;
            if (chipParams.Device.IpBlocks.GetIPBlockInfo("m0s8srss").DeviceCount > 0 ||
                chipParams.Device.IpBlocks.GetIPBlockInfo("m0s8srssv2").DeviceCount > 0)
            {
                // Reads the fields directly rather than through the properties, so m_imoInfo, and
                // m_hfClkInfo in the other branch, must already be set.
                if (m_imoInfo.Enabled)
                {
                    CyFrequency imo = CyFrequency.PeriodToFreq(m_imoInfo.ActualPeriod);
                    double freq = imo.GetFrequencyIn(CyFrequency.MHZ_UNIT);
                    val = (freq >= CyM0S8ClockBlockCell.MIN_PUMP_FREQ_SRSS) ? PumpSelValue.IMO : PumpSelValue.CLK36;
                }
                else
                    err = new CyErr("No valid setting");
            }
            else if (chipParams.Device.IpBlocks.GetIPBlockInfo("s8srsslt").DeviceCount > 0 ||
                chipParams.Device.IpBlocks.GetIPBlockInfo("m0s8srssult").DeviceCount > 0)
            {
                // Unlike the other branch, this one does not check whether HFCLK is enabled; it
                // uses its actual period directly.
                CyFrequency hFFreq = CyFrequency.PeriodToFreq(m_hfClkInfo.ActualPeriod);
                double freq = hFFreq.GetFrequencyIn(CyFrequency.MHZ_UNIT);
                val = freq >= CyM0S8ClockBlockCell.MIN_PUMP_FREQ_SRSS_LITE ? PumpSelValue.HFCLK : PumpSelValue.IMO;
            }

            return val;
        }

        /// <summary>
        /// Unlike the other register images, this one starts from the ILO register's reset value,
        /// so only ENABLE differs from reset. A null IloInfo emits nothing.
        /// </summary>
        private void SetIloRegisters(IList<KeyValuePair<CyRegister, byte[]>> orderedSettings)
        {
            if (IloInfo != null)
            {
                uint enableField = IloInfo.Enabled ? 1u : 0u;
                CyRegister iloReg = (CyRegister)(Design.Chip as CyPkChip).Params.Device.RegisterMap.GetElementByFullName("CLK_ILO_CONFIG");

                uint regVal = iloReg.SetField(iloReg.GetResetValue(), iloReg.GetFieldByName("ENABLE"), enableField);

                orderedSettings.Add(new KeyValuePair<CyRegister, byte[]>(iloReg, BitConverter.GetBytes(regVal)));
            }
        }

        protected override CyConfigBitsSection.InitType ClockSectionInitType(CyRegister reg)
        {
            // Only the register named CLK_SELECT gets the AfterPP init type. Every other clock
            // register, including the IMO, ILO and WDT registers, gets AfterAlloc.
            if (reg.Name == "CLK_SELECT")
                return CyConfigBitsSection.InitType.AfterPP;
            else
                return CyConfigBitsSection.InitType.AfterAlloc;
        }


        #endregion

        /// <summary>
        /// Casts the base component definition; the cast throws if the cell was built with a
        /// different definition type.
        /// </summary>
        public CyM0S8CompDefClockBlockCell MyCompDef
        {
            get { return (CyM0S8CompDefClockBlockCell)CompDef; }
        }

        #region ICyGlobalClockUser Members

        /// <summary>
        /// Both overrides ignore chipParams and count the used entries in the UAB or UDB clock
        /// arrays.
        /// </summary>
        public override int NumAnalogDividersUsed(CyPkChipParams chipParams)
        {
            return AnalogClocksUsed;
        }

        public override int NumDigitalDividersUsed(CyPkChipParams chipParams)
        {
            return DigitalClocksUsed;
        }

        #endregion

        public int AnalogClocksUsed
        {
            get
            {
                return GetUsedClocks(UabClocks);
            }
        }

        public int DigitalClocksUsed
        {
            get
            {
                return GetUsedClocks(UdbClocks);
            }
        }

        /// <summary>
        /// Counts the used fixed-function dividers the same way as the two counts above.
        /// </summary>
        public int FFClocksUsed
        {
            get
            {
                return GetUsedClocks(FFClocks);
            }
        }

        /// <summary>
        /// An out-of-range position, including a negative one, returns null instead of throwing.
        /// The two methods below follow the same rule.
        /// </summary>
        public override CyHobtoClockInfo GetDigitalClockInfo(int pos)
        {
            if (pos >= 0 && pos < this.UdbClocks.Length)
            {
                return this.UdbClocks[pos].Info;
            }
            return null;
        }

        public override CyHobtoClockInfo GetAnalogClockInfo(int pos)
        {
            if (pos >= 0 && pos < this.UabClocks.Length)
            {
                return this.UabClocks[pos].Info;
            }
            return null;
        }

        public override CyHobtoClockInfo GetFixedFunctionClockInfo(int pos)
        {
            if (pos >= 0 && pos < this.FFClocks.Length)
            {
                return this.FFClocks[pos].Info;
            }
            return null;
        }

        /// <summary>
        /// Checks in a fixed order: the clock generator block first, then the named ports, then
        /// indexed UAB, UDB and FF ports, then WCO, then DSI inputs. The first match wins, and null
        /// means nothing matched.
        /// </summary>
        public override ICyClockInfoQuery GetClockInfo(CyPort clock)
        {
            // see if any of the subcells want it first
            ICyClockInfoQuery subInfo = m_clockGenBlock.GetClockInfo(clock);
            if (subInfo != null)
            {
                return subInfo;
            }

            // Each named port is compared with the cell's port for that definition, and the
            // matching info property is returned even if it is null.
            if (clock == GetPort(MyCompDef.ClkECO))
            {
                return EcoInfo;
            }
            if (clock == GetPort(MyCompDef.ClkEXT))
            {
                return ExtInfo;
            }
            if (clock == GetPort(MyCompDef.ClkHALFSYSCLK))
            {
                return HALFSYSCLKInfo;
            }
            if (clock == GetPort(MyCompDef.ClkHFCLK))
            {
                return HFCLKInfo;
            }
            if (clock == GetPort(MyCompDef.ClkILO))
            {
                return IloInfo;
            }
            if (clock == GetPort(MyCompDef.ClkIMO))
            {
                return ImoInfo;
            }
            if (clock == GetPort(MyCompDef.ClkPll1))
            {
                return Pll1Info;
            }
            if (clock == GetPort(MyCompDef.ClkPLL0))
            {
                return Pll0Info;
            }
            if (clock == GetPort(MyCompDef.ClkDPLL))
            {
                return DpllInfo;
            }
            if (clock == GetPort(MyCompDef.ClkLFCLK))
            {
                return LFCLKInfo;
            }
            if (clock == GetPort(MyCompDef.ClkSYSCLK))
            {
                return SYSCLKInfo;
            }
            // The offset is checked against the array length before GetPort is called, so a port
            // with an out-of-range offset skips the comparison instead of indexing past the end.
            // For example, a UDB port at offset 3 returns UdbClocks[3].Info.
            if (clock.Offset != -1 && clock.Offset < UabClocks.Length &&
                clock == GetPort(MyCompDef.ClkUAB, clock.Offset))
            {
                return UabClocks[clock.Offset].Info;
            }
            if (clock.Offset != -1 && clock.Offset < UdbClocks.Length &&
                clock == GetPort(MyCompDef.ClkUDB, clock.Offset))
            {
                return UdbClocks[clock.Offset].Info;
            }
            if (clock.Offset != -1 && clock.Offset < FFClocks.Length &&
                clock == GetPort(MyCompDef.ClkFF, clock.Offset))
            {
                return FFClocks[clock.Offset].Info;
            }

            if (clock == GetPort(MyCompDef.ClkWCO))
                return WcoInfo;

            // DSI inputs are recognised by port definition rather than by port equality, and only
            // on devices that have one of the three listed blocks. Offsets 0 to 3 select the four
            // DSI info fields; any other offset, including -1, falls through to null.
            if (clock.PortDef == MyCompDef.DsiIn)
            {
                ICyDcDevice dev = Chip.DeviceNode;  // Always use Device (not virtual)
                if ((dev.IpBlocks.GetIPBlockInfo("m0s8srssv2").HwCount != 0) ||
                    (dev.IpBlocks.GetIPBlockInfo("s8srsslt").HwCount != 0) ||
                    (dev.IpBlocks.GetIPBlockInfo("m0s8srssult").HwCount != 0))
                {
                    if (clock.Offset < 4)
                    {
                        switch (clock.Offset)
                        {
                            case 0:
                                return m_dsiInfo0;
                            case 1:
                                return m_dsiInfo1;
                            case 2:
                                return m_dsiInfo2;
                            case 3:
                                return m_dsiInfo3;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The HFCLK output port is the one reported as the global clock bus port.
        /// </summary>
        public override CyPort GetClkBusGlbPort()
        {
            return GetPort(MyCompDef.ClkHFCLK);
        }

        /// <summary>
        /// The digital global clock port width and ports both come from the UDB clock port
        /// definition.
        /// </summary>
        public override int GetDGlbClkPortWidth()
        {
            return GetPortWidth(MyCompDef.ClkUDB);
        }

        public override CyPort GetDGlbClkPort(int off)
        {
            return GetPort(MyCompDef.ClkUDB, off);
        }

        public override CyPortDef ClkUDB
        {
            get { return MyCompDef.ClkUDB; }
        }

        public override CyPortDef ClkUAB
        {
            get { return MyCompDef.ClkUAB; }
        }

        public override CyPortDef ClkFF
        {
            get { return MyCompDef.ClkFF; }
        }

        /// <summary>
        /// The peripheral clock root is identified by HFCLK's ID, so HFCLKInfo must be set before
        /// this property is read.
        /// </summary>
        public override string PeriClockRootClkId
        {
            get { return HFCLKInfo.Id; }
        }

        #endregion

        #region Configuration

        public CyM0S8ClockInfoIMO ImoInfo
        {
            get { return m_imoInfo; }
            set { m_imoInfo = value; }
        }

        public CyM0S8ClockInfoEXTCLK ExtInfo
        {
            get { return m_extInfo; }
            set { m_extInfo = value; }
        }

        public CyM0S8ClockInfoECO EcoInfo
        {
            get { return m_ecoInfo; }
            set { m_ecoInfo = value; }
        }

        public CyM0S8ClockInfoILO IloInfo
        {
            get { return m_iloInfo; }
            set { m_iloInfo = value; }
        }

        public CyM0S8ClockInfoWCO WcoInfo
        {
            get { return m_wcoInfo; }
            set { m_wcoInfo = value; }
        }

        public CyM0S8ClockInfoPLL1 Pll1Info
        {
            get { return m_pll1Info; }
            set { m_pll1Info = value; }
        }

        public CyM0S8ClockInfoPLL0 Pll0Info
        {
            get { return m_pll0Info; }
            set { m_pll0Info = value; }
        }

        public CyM0S8ClockInfoDPLL DpllInfo
        {
            get { return m_dpllInfo; }
            set { m_dpllInfo = value; }
        }

        public CyM0S8ClockInfoLFCLK LFCLKInfo
        {
            get { return m_lfClkInfo; }
            set { m_lfClkInfo = value; }
        }

        public CyM0S8ClockInfoHFCLK HFCLKInfo
        {
            get { return m_hfClkInfo; }
            set { m_hfClkInfo = value; }
        }

        public CyM0S8ClockInfoSYSCLK SYSCLKInfo
        {
            get { return m_sysClkInfo; }
            set { m_sysClkInfo = value; }
        }

        public CyM0S8ClockInfoHALFSYSCLK HALFSYSCLKInfo
        {
            get { return m_halfSysClkInfo; }
            set { m_halfSysClkInfo = value; }
        }

        public CyM0S8ClockInfoMux DirectSelInfo
        {
            get { return m_directSelInfo; }
            set { m_directSelInfo = value; }
        }

        public CyM0S8ClockInfoMux Pll1SelInfo
        {
            get { return m_pll1SelInfo; }
            set { m_pll1SelInfo = value; }
        }

        public CyM0S8ClockInfoMux Pll0SelInfo
        {
            get { return m_pll0SelInfo; }
            set { m_pll0SelInfo = value; }
        }

        public CyM0S8ClockInfoMux DpllSelInfo
        {
            get { return m_dpllSelInfo; }
            set { m_dpllSelInfo = value; }
        }

        /// <summary>
        /// The field has the base info type, but the setter accepts only this specific type.
        /// Because of that, the getter's cast matches whatever this property stored, and a null
        /// stays null. The three DSI properties below work the same way.
        /// </summary>
        public CyM0S8ClockInfoDsiDirect DsiInfoSrssDirect
        {
            get { return (CyM0S8ClockInfoDsiDirect)m_dsiInfo0; }
            set { m_dsiInfo0 = value; }
        }

        public CyM0S8ClockInfoDsiPLL1 DsiInfoSrssPll1
        {
            get { return (CyM0S8ClockInfoDsiPLL1)m_dsiInfo1; }
            set { m_dsiInfo1 = value; }
        }
        public CyM0S8ClockInfoDsiPLL0 DsiInfoSrssPll0
        {
            get { return (CyM0S8ClockInfoDsiPLL0)m_dsiInfo2; }
            set { m_dsiInfo2 = value; }
        }

        public CyM0S8ClockInfoDsiDPLL DsiInfoSrssDpll
        {
            get { return (CyM0S8ClockInfoDsiDPLL)m_dsiInfo3; }
            set { m_dsiInfo3 = value; }
        }


        #endregion

        #region Placement and Routing

        /// <summary>
        /// Returns true only when the signal's source port is the output of a used FF divider. A
        /// null signal or source, or a match on an unused divider, gives false, and the check is a
        /// linear scan over the array.
        /// </summary>
        public bool IsFixedDivider(CySignal sig)
        {
            // Since the Chip Manager assigns AllSourcePorts that use fixed functional divider's right to this signal
            //  (because of the routing to special function divider negative slack ignored hack) - we must do additional checking
            //  to see if the signal belongs to a divider (but it is NOT the result of a signal being routed to a divider).

            if (sig != null && sig.Source != null)
            {
                CyPort port = sig.Source;

                for (int j = 0; j < FFClocks.Length; j++)
                {
                    if (FFClocks[j].IsUsed && port == GetPort(MyCompDef.ClkFF, j))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same scan as IsFixedDivider, but over the UAB divider outputs.
        /// </summary>
        public bool IsUabDivider(CySignal sig)
        {
            // Since the Chip Manager assigns AllSourcePorts that use fixed functional divider's right to this signal
            //  (because of the routing to special function divider negative slack ignored hack) - we must do additional checking
            //  to see if the signal belongs to a divider (but it is NOT the result of a signal being routed to a divider).

            if (sig != null && sig.Source != null)
            {
                CyPort port = sig.Source;

                for (int j = 0; j < UabClocks.Length; j++)
                {
                    if (UabClocks[j].IsUsed && port == GetPort(MyCompDef.ClkUAB, j))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same scan as IsFixedDivider, but over the UDB divider outputs.
        /// </summary>
        public bool IsUdbDivider(CySignal sig)
        {
            // Since the Chip Manager assigns AllSourcePorts that use fixed functional divider's right to this signal
            //  (because of the routing to special function divider negative slack ignored hack) - we must do additional checking
            //  to see if the signal belongs to a divider (but it is NOT the result of a signal being routed to a divider).

            if (sig != null && sig.Source != null)
            {
                CyPort port = sig.Source;

                for (int j = 0; j < UdbClocks.Length; j++)
                {
                    if (UdbClocks[j].IsUsed && port == GetPort(MyCompDef.ClkUDB, j))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Yields the signals of used FF dividers, then those of used UAB dividers, then every
        /// non-null output of the clock generator block. UDB dividers are not part of this
        /// sequence. Being an iterator, it reads the arrays when enumerated, not when the property
        /// is fetched.
        /// </summary>
        public override IEnumerable<CySignal> DividerOutputs
        {
            get
            {
                for (int j = 0; j < FFClocks.Length; j++)
                {
                    if (FFClocks[j].IsUsed)
                    {
                        CySignal sig = GetSignal(MyCompDef.ClkFF, j);
                        if (sig != null)
                            yield return sig;
                    }
                }
                for (int j = 0; j < UabClocks.Length; j++)
                {
                    if (UabClocks[j].IsUsed)
                    {
                        CySignal sig = GetSignal(MyCompDef.ClkUAB, j);
                        if (sig != null)
                            yield return sig;
                    }
                }

                if (ClockGenBlockCell != null)
                {
                    foreach (CySignal sig in ClockGenBlockCell.ClockOutputs)
                    {
                        if (sig != null)
                            yield return sig;
                    }
                }
            }
        }

        #endregion Placement and Routing

        /// <summary>
        /// Counts the entries whose IsUsed is true; an empty array gives 0.
        /// </summary>
        private static int GetUsedClocks(ICyM0S8GlobalClock[] clocks)
        {
            int usedClocks = 0;
            foreach (ICyM0S8GlobalClock clk in clocks)
            {
                if (clk.IsUsed)
                {
                    usedClocks++;
                }
            }
            return usedClocks;
        }

        public abstract bool AssignClock(List<CyM0S8ClockSignalInfo> clkChain, CyPkDesignMapped mappedDesign, TextWriter rptWriter);

        /// <summary>
        /// Pump frequency thresholds in MHz, compared with values from GetFrequencyIn(MHZ_UNIT). 20
        /// applies to IMO on m0s8srss or m0s8srssv2 devices, and 4 applies to HFCLK on s8srsslt or
        /// m0s8srssult devices.
        /// </summary>
        public const int MIN_PUMP_FREQ_SRSS = 20;
        public const int MIN_PUMP_FREQ_SRSS_LITE = 4;
        public const int MIN_PUMP_DIVIDER = 2;


        /// <summary>
        /// Subclass hook that GetConfigRegisters calls first. It appends its register images to the
        /// same ordered list, ahead of the IMO, ILO and select registers.
        /// </summary>
        protected abstract void SetupDividedClocks(List<KeyValuePair<CyRegister, byte[]>> orderedSettings);

        public abstract void GenerateHeader(Dictionary<string, string> cgDict);
    }
}
