/*
 * Generates C startup source text for an MxS40 device from the fitted design: a ClockInit
 * function, extra header includes, and the body of the device init routine with its post text.
 * GetInitString emits worst-case wait states, the power mode, PMIC control and carrier init text,
 * then a call to ClockInit, then the configuration-data writes built by GenerateInitCode.
 * GenerateClockInit orders the generated clock setup: sources, CPU dividers, HF clocks and clock
 * paths, then miscellaneous clocks, final wait states and peripheral dividers. Both producers
 * append header lines to the shared m_includes string and read design state through m_db.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.BitStream;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.Arch;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;
using System.Linq;
using System.Text;


namespace NorleNo.Device.FitterPSoC.MxS40.BitStream
{
    /// <summary>
    /// Derives from the M0S8 generator and reuses its inherited state (m_db, m_includes, the
    /// section lists) and helpers (GenerateMemsetList, GenerateArray, GenerateInlines and others),
    /// overriding only the clock, include and init-string producers.
    /// </summary>
    internal class CyMxS40PhysicalBitstream : CyM0S8PhysicalBitstream
    {
        /// <summary>
        /// Looked up by the integer value of a CSV action (LossAction or RangeFaultAction), so the
        /// order here must match that enum; any value outside 0..3 throws IndexOutOfRangeException
        /// while the code is generated.
        /// </summary>
        static readonly string[] CsvActionToPdlStrMap =
        {
            "CY_SYSCLK_CSV_ERROR_IGNORE", "CY_SYSCLK_CSV_ERROR_FAULT", "CY_SYSCLK_CSV_ERROR_RESET", "CY_SYSCLK_CSV_ERROR_FAULT_RESET"    
        };

        /// <summary>
        /// Looked up by the integer value of a CSV loss window; the eight entries double from 4 to
        /// 512 cycles, so index 2 yields CY_SYSCLK_CSV_LOSS_16_CYCLES and a value above 7 throws.
        /// </summary>
        static readonly string[] CsvLossWindowToPdlStrMap =
        {
            "CY_SYSCLK_CSV_LOSS_4_CYCLES", "CY_SYSCLK_CSV_LOSS_8_CYCLES", "CY_SYSCLK_CSV_LOSS_16_CYCLES", "CY_SYSCLK_CSV_LOSS_32_CYCLES",
            "CY_SYSCLK_CSV_LOSS_64_CYCLES", "CY_SYSCLK_CSV_LOSS_128_CYCLES", "CY_SYSCLK_CSV_LOSS_256_CYCLES", "CY_SYSCLK_CSV_LOSS_512_CYCLES"
        };

        /// <summary>
        /// Holds no state of its own; the database and report writer go to the base generator.
        /// </summary>
        public CyMxS40PhysicalBitstream(CyPkDB db, TextWriter rptOutput)
            : base(db, rptOutput)
        {
        }

        /// <summary>
        /// Overrides the inherited property with an empty string, so no attribute text comes from
        /// this class.
        /// </summary>
        public override string FitterCfgFunctionAttributes => string.Empty;

        /// <summary>
        /// Writes the whole C ClockInit prototype and body into sb and adds the headers it needs to
        /// m_includes. Returns true when FLL, WCO, ECO or any PLL is enabled, and false otherwise.
        /// </summary>
        protected override bool GenerateClockInit(StringBuilder sb)
        {
            ICyDcDevice devNode = m_db.MappedDesign.Chip.DeviceNode;
            // On parts whose number contains "PSVP", this prefix turns the emitted
            // CyClockStartupError calls, and the FLL and PLL enable calls, into C line comments,
            // e.g. "//\t\tCyClockStartupError(CYCLOCKSTART_WCO_ERROR);".
            bool isPsvp = devNode.PartNumber.Contains("PSVP");
            string commentForPsvpAsString = isPsvp ? "//" : string.Empty;

            // The body calls Cy_SysClk_ and Cy_SysTick_ functions, so both headers go into the
            // shared include text each time this runs.
            m_includes += "#include \"sysclk/cy_sysclk.h\""+ "\n";
            m_includes += "#include \"systick/cy_systick.h\""+ "\n";
            sb.Append("static void ClockInit(void);").AppendLine();
            sb.AppendLine("static void ClockInit(void)");
            sb.AppendLine("{");

            /* Query clocks */
            CyMxS40ClockModel clockModel = (CyMxS40ClockModel) (m_db.DWRMgr.GetResourceModel<CyMxS40ClockModel>(CyResourceType.Clock));

            var clkEco = (CyMxS40ClockInfoECO)clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoECO.GUID);
            var clkAltHF = (CyMxS40ClockInfoAltHF) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoAltHF.GUID);
            // Each list follows the order of its fixed GUIDS array, so index i is instance i.
            // Entries can be null, because Cast passes null references through, and later loops
            // check for that.
            var clkDigSig = CyMxS40ClockInfoDigSig.GUIDS.Select(clockModel.GetClockInfoQueryByID).Cast<CyMxS40ClockInfoDigSig>().ToList();
            var clkEXT = (CyMxS40ClockInfoEXTCLK) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoEXTCLK.GUID);
            var clkIMO = (CyMxS40ClockInfoIMO) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoIMO.GUID);
            var clkILO = (CyMxS40ClockInfoILO)clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoILO.GUID);
            var clkPilo = (CyMxS40ClockInfoPILO)clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoPILO.GUID);
            var clkWCO = (CyMxS40ClockInfoWCO) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoWCO.GUID);
            var clkAltLF = (CyMxS40ClockInfoAltLF) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoAltLF.GUID);
            var clkFLL = (CyMxS40ClockInfoFLL) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoFLL.GUID);
            // clkMux[i] is clock path i. Path 0 pairs with the FLL and path n above 0 pairs with
            // clkPLL[n - 1], as GenerateClockMuxPathConfig shows.
            var clkMux = CyMxS40ClockInfoPathMux.GUIDS.Select(clockModel.GetClockInfoQueryByID).Cast<CyMxS40ClockInfoPathMux>().ToList();
            var clkPLL = CyMxS40ClockInfoPLL.GUIDS.Select(clockModel.GetClockInfoQueryByID).Cast<CyMxS40ClockInfoPLL>().ToList();
            var clkHF = CyMxS40ClockInfoHFCLK.GUIDS.Select(clockModel.GetClockInfoQueryByID).Cast<CyMxS40ClockInfoHFCLK>().ToList();

            var clkFast = (CyMxS40ClockInfoFastClk) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoFastClk.GUID);
            var clkPeri = (CyMxS40ClockInfoPeriClk) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoPeriClk.GUID);
            var clkSlow = (CyMxS40ClockInfoSlowClk) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoSlowClk.GUID);
            var clkLF = (CyMxS40ClockInfoLFCLK) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoLFCLK.GUID);
            var clkTimer = (CyMxS40ClockInfoTimerClk) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoTimerClk.GUID);
            var clkPump = (CyMxS40ClockInfoPumpClk) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoPumpClk.GUID);
            var clkSysTick = (CyMxS40ClockInfoAltSysTickClk) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoAltSysTickClk.GUID);
            var clkBak = (CyMxS40ClockInfoBakClk) clockModel.GetClockInfoQueryByID(CyMxS40ClockInfoBakClk.GUID);

            // The C status variable must be declared before the WCO, FLL or PLL code assigns it,
            // so this decision uses only those three clock kinds.
            bool useStatus = (clkFLL != null && clkFLL.Enabled) || (clkWCO != null && clkWCO.Enabled);
            for (int i = 0; i < clkPLL.Count; ++i)
            {
                useStatus |= clkPLL[i] != null && clkPLL[i].Enabled;
            }

            if (useStatus)
            {
                sb.AppendLine("\tuint32_t status;");
            }

            // Sources are enabled first, ahead of the LF source selection, ECO, path and HF setup,
            // which all select among these sources.
            sb.AppendLine()
                .AppendLine("\t/* Enable all source clocks */");
            if (clkPilo != null && clkPilo.Enabled)
            {
                sb.AppendLine("\tCy_SysClk_PiloEnable();");
            }

            if (clkWCO != null && clkWCO.Enabled)
            {
                // The bypass call is emitted ahead of the enable call; 500000u is passed as the
                // enable call's argument, and its result is checked against CY_RET_SUCCESS.
                if (clkWCO.Bypass)
                {
                    sb.AppendLine("\tCy_SysClk_WcoBypass(CY_SYSCLK_WCO_BYPASSED);");
                }
                sb.AppendLine("\tstatus = Cy_SysClk_WcoEnable(500000u);");
                sb.AppendLine("\tif (CY_RET_SUCCESS != status)");
                sb.AppendLine("\t{");
                sb.AppendLine($"{commentForPsvpAsString}\t\tCyClockStartupError(CYCLOCKSTART_WCO_ERROR);");
                sb.AppendLine("\t}");
                useStatus = true;

                // The CSV structure goes inside its own brace block so the const wcoCsv is local
                // to it. Supervisor, loss window and action are translated through
                // GetWcoSupervisorClock and the two string maps.
                if (null != clkWCO.CsvConfigProp)
                {
                    sb.AppendLine("\t{");
                    sb.AppendLine("\t\tconst cy_stc_wco_csv_config_t wcoCsv = ");
                    sb.AppendLine("\t\t{");

                    sb.AppendFormat("\t\t\t.SupervisorClock =     {0},",
                        GetWcoSupervisorClock(clkWCO.CsvConfigProp.Supervisor)).AppendLine();
                    sb.AppendFormat("\t\t\t.enableLossDetection = {0}u,",
                        (clkWCO.CsvConfigProp.LossDetectionEnabled ? 1 : 0)).AppendLine();
                    sb.AppendFormat("\t\t\t.LossWindow =          {0},",
                        CsvLossWindowToPdlStrMap[(int)clkWCO.CsvConfigProp.LossWindow]).AppendLine();
                    sb.AppendFormat("\t\t\t.LossAction =          {0},",
                        CsvActionToPdlStrMap[(int)clkWCO.CsvConfigProp.LossAction]).AppendLine();
                    sb.AppendLine("\t\t};");
                    sb.AppendLine("\t\tCy_SysClk_WcoConfigureCsv(&wcoCsv);");
                    sb.AppendLine("\t}");
                }
            }
            // The LF source is always set. Any source that GetLfClkInput does not recognise falls
            // back to the ILO define.
            sb.AppendFormat("\tCy_SysClk_ClkLfSetSource({0});", GetLfClkInput(clkLF.SrcClkID))
                .AppendLine();

            /* Configure ECO */
            if (clkEco != null && clkEco.Enabled)
            {
                // The period is converted to a frequency using exponent 0 (GetFrequencyIn(6) gives
                // MHz below) and truncated to uint. Cload and C0 are summed into one capacitance
                // argument.
                uint ecoFreq = (uint)CyFrequency.PeriodToFreq(clkEco.ActualPeriod).GetFrequencyIn(0);
                sb.AppendFormat("\tCy_SysClk_EcoConfigure({0}u, {1}u, {2}u, {3}u);", ecoFreq, clkEco.Cload + clkEco.C0, clkEco.Esr, clkEco.DriveLevel)
                    .AppendLine()
                    .AppendFormat("\tCy_SysClk_EcoEnable({0}u);", clkEco.StabilizationTimeUs)
                    .AppendLine()
                    .AppendLine("\tif (!Cy_SysClk_EcoGetStatus())")
                    .AppendLine("\t{")
                    .AppendLine($"{commentForPsvpAsString}\t\tCyClockStartupError(CYCLOCKSTART_XTAL_ERROR);")
                    .AppendLine("\t}");

                // The ECO check uses Cy_SysClk_EcoGetStatus directly, not the status variable, but
                // the ECO still makes the method return true.
                useStatus = true;
            }

            /* Configure Alternative HF */
            if (clkAltHF != null && clkAltHF.Enabled)
            {
                // The AltHF info supplies its own C text. Its two headers are added only when
                // m_includes does not already contain that text, which avoids duplicate #include
                // lines when the headers are the same.
                sb.Append(clkAltHF.GetConfigCode("\t"));
                if (!m_includes.Contains(clkAltHF.ConfigFuncHeader))
                {
                    m_includes += $"#include \"{clkAltHF.ConfigFuncHeader}\"\n";
                }

                if (!m_includes.Contains(clkAltHF.ConfigStructHeader))
                {
                    m_includes += $"#include \"{clkAltHF.ConfigStructHeader}\"\n";
                }
            }

            /* Configure Alternative LF */
            if (clkAltLF != null && clkAltLF.Enabled)
            {
                // Same pattern as AltHF: the info's own configuration text, then its function and
                // struct headers added once each.
                sb.Append(clkAltLF.GetConfigCode("\t"));
                
                if (!m_includes.Contains(clkAltLF.ConfigFuncHeader))
                {
                    m_includes += $"#include \"{clkAltLF.ConfigFuncHeader}\"\n";
                }

                if (!m_includes.Contains(clkAltLF.ConfigStructHeader))
                {
                    m_includes += $"#include \"{clkAltLF.ConfigStructHeader}\"\n";
                }
            }



            sb.AppendLine()
                .AppendLine("\t/* Configure CPU clock dividers */");

            // A divider of 0 emits nothing. Otherwise the register value is one less than the
            // divider, so a divider of 2 emits Cy_SysClk_ClkFastSetDivider(1u).
            if (clkFast.Divider != 0)
            {
                sb.AppendFormat("\tCy_SysClk_ClkFastSetDivider({0}u);", (clkFast.Divider - 1)).AppendLine();
            }

            if (clkPeri.Divider != 0)
            {
                sb.AppendFormat("\tCy_SysClk_ClkPeriSetDivider({0}u);", (clkPeri.Divider - 1)).AppendLine();
            }

            if (clkSlow.Divider != 0)
            {
                sb.AppendFormat("\tCy_SysClk_ClkSlowSetDivider({0}u);", (clkSlow.Divider - 1)).AppendLine();
            }

            // Finds the path that feeds HF0: FLL gives path 0, PLL k gives path k + 1, and a path
            // mux GUID gives its own index. A result of -1 would make the clkMux lookup throw, so
            // HF0 must resolve to a path.
            int configureInitHF0PathIndexToConfigure = GetHfClkInputIndex(clkHF[0].SrcClkID);
            int initHf0PathIndex = configureInitHF0PathIndexToConfigure;
            string initClockUsedToConfigureHf0 = clkMux[configureInitHF0PathIndexToConfigure].SrcClkID;

            // If the source of HF0's path runs below MinHf0Freq, HF0 cannot run from that path
            // during setup, so another path is searched for and used temporarily.
            if (clockModel.GetClockActualFreq(initClockUsedToConfigureHf0)
                .CompareTo(CyMxS40ClockInfoHFCLK.MinHf0Freq) < 0)
            {
                // Steps cyclically to the next non-null path. For example, with four paths, start
                // 1 and clkMux[2] null, the loop tries 2, then stops at 3. The loop always ends,
                // because the starting entry was dereferenced above and so is non-null; wrapping
                // back to it leaves the index unchanged.
                do
                {
                    // The pre-increment happens before the modulo, so with Count 4 index 3 becomes
                    // 4 % 4 = 0.
                    initHf0PathIndex = ++initHf0PathIndex % clkMux.Count;
                } while (clkMux[initHf0PathIndex] == null);
            }

            sb.AppendLine()
                .AppendLine("\t/* Configure LF & HF clocks */");

            // When a temporary path was chosen, that path's mux is set to IMO and HF0 is pointed
            // at it. HF0's real configuration is deferred until every path has been set up.
            if (initHf0PathIndex != configureInitHF0PathIndexToConfigure)
            {
                sb.AppendLine("\t/* Configure HFCLK0 to temporarily run from IMO to initialize other clocks */");
                sb.Append(GenerateClockMuxConfig(initHf0PathIndex, CyMxS40ClockInfoIMO.GUID)).AppendFormat("\tCy_SysClk_ClkHfSetSource({0}u, {1});", 0, GetHfclkInputPathName(initHf0PathIndex))
                    .AppendLine()
                    .AppendFormat("\tCy_SysClk_ClkHfEnable({0}u);", initHf0PathIndex)
                    .AppendLine();
            }
            else
            {
                // With no temporary path, HF0 gets its final source, divider and CSV setup right
                // away.
                sb.Append(GenerateHFCLKConfig(clockModel, 0, clkHF[0]));
            }

            // HF1 and higher are configured after HF0; null entries are skipped.
            for (int i = 1; i < clkHF.Count; i++)
            {
                CyMxS40ClockInfoHFCLK hf = clkHF[i];
                if (hf != null)
                {
                    sb.Append(GenerateHFCLKConfig(clockModel, i, hf));
                }
            }

            sb.AppendLine()
                .AppendLine("\t/* Configure Path Clocks */");

            // Visits every path except the one HF0 is running from, walking the ring from just
            // after it. With four paths and initHf0PathIndex 1, the order is 2, 3, 0, and path 1
            // is done last, below.
            int idx = (initHf0PathIndex + 1) % clkMux.Count;
            while (idx != initHf0PathIndex)
            {
                sb.Append(GenerateClockMuxPathConfig(clockModel, idx, clkFLL, clkPLL, clkMux, commentForPsvpAsString));
                idx = (idx + 1) % clkMux.Count;
            }

            // Only after all other paths, including HF0's real path, are configured does HF0 move
            // to its final source.
            if (initHf0PathIndex != configureInitHF0PathIndexToConfigure)
            {
                sb.Append(GenerateHFCLKConfig(clockModel, 0, clkHF[0]));
            }

            // Configures the path HF0 ran from during setup. In the temporary case HF0 has already
            // left that path, so it can be reconfigured safely.
            sb.Append(GenerateClockMuxPathConfig(clockModel, initHf0PathIndex, clkFLL, clkPLL, clkMux, commentForPsvpAsString));

            sb.AppendLine()
                .AppendLine("\t/* Configure miscellaneous clocks */");
            if (clkTimer != null && clkTimer.Enabled)
            {
                // The timer divider is written as one less than its value, like the CPU dividers.
                sb.AppendFormat("\tCy_SysClk_ClkTimerSetSource({0});", GetTimerClkInput(clkTimer.SrcClkID, clkTimer.HF0Div))
                    .AppendLine();
                sb.AppendFormat("\tCy_SysClk_ClkTimerSetDivider({0});", (clkTimer.Divider - 1))
                    .AppendLine();
                sb.AppendLine("\tCy_SysClk_ClkTimerEnable();");
            }

            if (clkPump != null && clkPump.Enabled)
            {
                // Any pump source other than PumpPeri is selected through the source and divider
                // calls. PumpPeri is selected instead by setting the CLOCK_PUMP_PERI_SEL bit of
                // PASS_AREF_AREF_CTRL.
                if (clkPump.SrcClkID != CyMxS40ClockInfoPumpPeri.GUID)
                {
                    sb.AppendFormat("\tCy_SysClk_ClkPumpSetSource({0});", GetPumpClkInput(clockModel, clkPump.SrcClkID))
                        .AppendLine();
                    sb.AppendFormat("\tCy_SysClk_ClkPumpSetDivider({0});", GetPumpClkDivider(clkPump.Divider))
                        .AppendLine();
                }
                else
                {
                    // When the register map lacks PASS_AREF_AREF_CTRL, no selection line is
                    // emitted, but the pump enable below is still emitted.
                    var arefRegister = m_db.MappedDesign.Chip.DeviceNode.RegisterMap.GetElementByFullName("PASS_AREF_AREF_CTRL") as CyRegister;
                    if (arefRegister != null)
                    {
                        CyRegField field = arefRegister.GetFieldByName("CLOCK_PUMP_PERI_SEL");
                        // Builds a mask with a single bit at the field's offset; an offset of 2
                        // gives 4u, which the generated code ORs into the register.
                        uint fieldValue = 0x1u << (int)field.Offset;
                        sb.AppendFormat("\tPASS_AREF->AREF_CTRL |= {0}u;", fieldValue)
                            .AppendLine();
                    }
                }
                sb.AppendLine("\tCy_SysClk_ClkPumpEnable();");
            }

            if (clkBak != null && clkBak.Enabled)
            {
                sb.AppendFormat("\tCy_SysClk_ClkBakSetSource({0});", GetBakClkInput(clkBak.SrcClkID))
                    .AppendLine();
            }

            if (clkSysTick != null && clkSysTick.Enabled)
            {
                sb.AppendFormat("\tCy_SysTick_SetClockSource({0});", GetAltSysTickClkInput(clkSysTick.SrcClkID))
                    .AppendLine();
            }

            // The heading is written only when ILO or IMO is disabled. The line below always emits
            // either an ILO enable or an ILO disable.
            if (!clkILO.Enabled || !clkIMO.Enabled)
            {
                sb.AppendLine()
                    .AppendLine("\t/* Disable clocks started by default */");
            }

            sb.AppendLine(clkILO.Enabled ? "\tCy_SysClk_IloEnable();" : "\tCy_SysClk_IloDisable();");

            // Hibernate operation is requested only for an enabled ILO.
            if (clkILO.Enabled && clkILO.RunInHibernation)
            {
                sb.AppendLine("\tCy_SysClk_IloHibernateOn(1u);");
            }         
           
            CyMxS40SystemModel systemModel = (CyMxS40SystemModel) m_db.DWRMgr.GetResourceModel<CyMxS40SystemModel>(CyResourceType.System);

            string paramName;
            CyMxS40SystemModel.CyPowerMode powerMode = systemModel.GetSelectedEnumValue<CyMxS40SystemModel.CyPowerMode>(
                CyMxS40SystemModel.PowerModeInfo, out paramName);
            // customMode is true only for the two 0.9 V modes (SIMO buck and LDO). It becomes the
            // first argument of Cy_SysLib_SetWaitStates. GetInitString uses a broader test for the
            // same argument.
            bool customMode = powerMode == CyMxS40SystemModel.CyPowerMode.SIMO_BUCK_0_9V || powerMode == CyMxS40SystemModel.CyPowerMode.LDO_LINEAR_REG_0_9V;


            // Wait states are set after all clocks are configured, from HF0's final frequency in
            // MHz. CyMath.Ceiling with 0 is applied before the cast to uint, and the same value
            // appears in the comment and in the call.
            double initFreqInMHz = CyFrequency.PeriodToFreq(clkHF[0].ActualPeriod).GetFrequencyIn(6);
            uint initFreqAsUint = (uint)CyMath.Ceiling(initFreqInMHz, 0);
            sb.AppendLine()
                .AppendFormat("\t/* Set memory wait states based on {0} MHz HFClk[0] */",initFreqAsUint).AppendLine()
                .AppendFormat("\tCy_SysLib_SetWaitStates({0}, {1});", customMode.ToString().ToLowerInvariant(), initFreqAsUint).AppendLine();

            // Peripheral divider setup goes inside ClockInit, just before the closing brace.
            sb.Append(GeneratePeripheralClockConfig());
            sb.AppendLine("}");

            return useStatus;
        }

        /// <summary>
        /// Emits the C for one clock path: first its mux source (if the mux exists), then, for path
        /// 0, the FLL, or for path n above 0, clkPll[n - 1] when that entry exists and is enabled.
        /// For example, muxIdx 3 uses clkPll[2]. An FLL without a solver result adds nothing.
        /// </summary>
        private static string GenerateClockMuxPathConfig(CyMxS40ClockModel clockModel, int muxIdx, CyMxS40ClockInfoFLL clkFll, IList<CyMxS40ClockInfoPLL> clkPll, IList<CyMxS40ClockInfoPathMux> clkMux, string commentForPsvp)
        {
            StringBuilder sb = new StringBuilder();
            if (clkMux[muxIdx] != null)
            {
                sb.Append(GenerateClockMuxConfig(muxIdx, clkMux[muxIdx].SrcClkID));
            }

            if (muxIdx == 0)
            {
                if (clkFll != null && clkFll.Enabled)
                {
                    clkFll.GetResultData(clockModel, out var result);
                    if (result != null)
                    {
                        sb.Append(GenerateFllConfig(result, commentForPsvp));
                    }
                }
            }
            else
            {
                int pllIdx = muxIdx - 1;
                if (pllIdx < clkPll.Count)
                {
                    var pll = clkPll[pllIdx];
                    if (pll != null && pll.Enabled)
                    {
                        sb.Append(GeneratePllConfig(pll, muxIdx, commentForPsvp));
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Produces one Cy_SysClk_ClkPathSetSource line for the path number and the define that
        /// GetClockPathMuxInput chooses.
        /// </summary>
        private static string GenerateClockMuxConfig(int muxIdx, string srcClkId)
        {
            string srcClkDefine = GetClockPathMuxInput(srcClkId);
            return $"\tCy_SysClk_ClkPathSetSource({muxIdx}, {srcClkDefine});" + Environment.NewLine;
        }

        /// <summary>
        /// A disabled HF clock yields an empty string. A divider above 1 becomes, e.g.,
        /// CY_SYSCLK_CLKHF_DIVIDE_BY_4 for 4, while 0 or 1 gives CY_SYSCLK_CLKHF_NO_DIVIDE. CSV
        /// setup comes after the enable.
        /// </summary>
        private static string GenerateHFCLKConfig(CyMxS40ClockModel clockModel, int clkIdx, CyMxS40ClockInfoHFCLK hf)
        {
            StringBuilder sb = new StringBuilder();
            if (hf.Enabled)
            {
                string divider = hf.Divider > 1 ? "CY_SYSCLK_CLKHF_DIVIDE_BY_" + hf.Divider : "CY_SYSCLK_CLKHF_NO_DIVIDE";
                sb.AppendFormat("\tCy_SysClk_ClkHfSetSource({0}u, {1});", clkIdx, GetHfclkInput(hf.SrcClkID))
                    .AppendLine();
                sb.AppendFormat("\tCy_SysClk_ClkHfSetDivider({0}u, {1});", clkIdx, divider)
                    .AppendLine();
                sb.AppendFormat("\tCy_SysClk_ClkHfEnable({0}u);", clkIdx)
                    .AppendLine();

                sb.Append(GenerateHFClkCsvConfig(clockModel, clkIdx, hf));
            }

            return sb.ToString();
        }


        /// <summary>
        /// Emits the FLL manual configuration from solver output in a local block, then the CCO
        /// control bit write and the enable with a 200000u argument. With the PSVP prefix the
        /// enable line becomes a comment, and the check after it then reads the status left by the
        /// configure call.
        /// </summary>
        private static string GenerateFllConfig(CyFLLSolver.CyFLLSolvedData fllData, string commentForPsvp)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("\t{");
            sb.AppendLine("\t\tconst cy_stc_fll_manual_config_t fllConfig = ");
            sb.AppendLine("\t\t{");
            sb.AppendFormat("\t\t\t.fllMult =         {0}u,", fllData.Mult).AppendLine();
            sb.AppendFormat("\t\t\t.refDiv =          {0}u,", fllData.DivRef).AppendLine();
            // The CCO range trim is appended to the define prefix, so a trim of 4 yields
            // CY_SYSCLK_FLL_CCO_RANGE4.
            sb.AppendFormat("\t\t\t.ccoRange =        CY_SYSCLK_FLL_CCO_RANGE{0},", fllData.CcoRangeTrim).AppendLine();
            // Boolean ToString gives "True" or "False", and lowering it yields the C literals true
            // and false.
            sb.AppendFormat("\t\t\t.enableOutputDiv = {0},", fllData.UseDivOutput.ToString().ToLower()).AppendLine();
            sb.AppendFormat("\t\t\t.lockTolerance =   {0}u,", fllData.LockTolerance).AppendLine();
            sb.AppendFormat("\t\t\t.igain =           {0}u,", fllData.GainI).AppendLine();
            sb.AppendFormat("\t\t\t.pgain =           {0}u,", fllData.GainP).AppendLine();
            sb.AppendFormat("\t\t\t.settlingCount =   {0}u,", fllData.SettlingCount).AppendLine();
            sb.AppendFormat("\t\t\t.outputMode =      CY_SYSCLK_FLLPLL_OUTPUT_AUTO,").AppendLine();
            // This is the last initializer, so no trailing comma is written.
            sb.AppendFormat("\t\t\t.cco_Freq =        {0}u", fllData.FfTrim).AppendLine();
            sb.AppendLine("\t\t};");
            sb.AppendLine("\t\tstatus = Cy_SysClk_FllManualConfigure(&fllConfig);");
            sb.AppendLine("\t\tif (CY_RET_SUCCESS != status)");
            sb.AppendLine("\t\t{");
            sb.AppendLine($"{commentForPsvp}\t\t\tCyClockStartupError(CYCLOCKSTART_FLL_ERROR);");
            sb.AppendLine("\t\t}");
            sb.AppendLine("\t}");
            // Sets bit 31 of SRSS->CLK_TRIM_CCO_CTL between the configure step and the enable
            // step.
            sb.AppendLine("\tSRSS->CLK_TRIM_CCO_CTL |= 1u << 31;");
            sb.AppendFormat(commentForPsvp + "\tstatus = Cy_SysClk_FllEnable({0}u);", 200000).AppendLine();
            sb.AppendLine("\tif (CY_RET_SUCCESS != status)");
            sb.AppendLine("\t{");
            sb.AppendLine($"{commentForPsvp}\t\tCyClockStartupError(CYCLOCKSTART_FLL_ERROR);");
            sb.AppendLine("\t}");

            return sb.ToString();
        }

        /// <summary>
        /// The path number is passed as the PLL number to both the manual configure and the enable
        /// call, so PLL k is addressed as k + 1. The enable gets 10000u, and both results are
        /// compared with CY_SYSCLK_SUCCESS.
        /// </summary>
        private static string GeneratePllConfig(CyMxS40ClockInfoPLL pll, int muxIdx, string commentForPsvp)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("\t{");
            sb.AppendLine("\t\tconst cy_stc_pll_manual_config_t pllConfig = ");
            sb.AppendLine("\t\t{");
            sb.AppendFormat("\t\t\t.feedbackDiv  = {0}u,", pll.DivFeedback).AppendLine();
            sb.AppendFormat("\t\t\t.referenceDiv = {0}u,", pll.DivReference).AppendLine();
            sb.AppendFormat("\t\t\t.outputDiv    = {0}u,", pll.DivOutput).AppendLine();
            // Gives the C literal true or false, as for the FLL output divider.
            sb.AppendFormat("\t\t\t.lfMode       = {0},", pll.LowFrequency.ToString().ToLower()).AppendLine();
            sb.AppendLine("\t\t\t.outputMode   = CY_SYSCLK_FLLPLL_OUTPUT_AUTO");
            sb.AppendLine("\t\t};");
            sb.AppendFormat("\t\tstatus = Cy_SysClk_PllManualConfigure({0}u, &pllConfig);", muxIdx).AppendLine();
            sb.AppendLine("\t\tif (CY_SYSCLK_SUCCESS != status)");
            sb.AppendLine("\t\t{");
            sb.AppendLine($"{commentForPsvp}\t\t\tCyClockStartupError(CYCLOCKSTART_PLL_ERROR);");
            sb.AppendLine("\t\t}");
            sb.AppendLine("\t}");
            sb.AppendFormat(commentForPsvp + "\tstatus = Cy_SysClk_PllEnable({0}u, {1}u);", muxIdx, 10000).AppendLine();
            sb.AppendLine("\tif (CY_SYSCLK_SUCCESS != status)");
            sb.AppendLine("\t{");
            sb.AppendLine($"{commentForPsvp}\t\tCyClockStartupError(CYCLOCKSTART_PLL_ERROR);");
            sb.AppendLine("\t}");

            return sb.ToString();
        }

        /// <summary>
        /// Returns an empty string unless the HF clock has a CSV configuration with range or loss
        /// detection enabled and the CSV solver reports IsOk. The supervising window and
        /// pulse-count limits come from the solver, and the rest from the configuration.
        /// </summary>
        private static string GenerateHFClkCsvConfig(CyMxS40ClockModel clockModel, int hfIdx, CyMxS40ClockInfoHFCLK hf)
        {
            var csvProp = hf.CsvConfigProp;
            if (null != csvProp)
            {
                if (csvProp.RangeDetectionEnabled || csvProp.LossDetectionEnabled)
                {
                    var solvedDataStatus = hf.GetFreqCsvSolvedData(clockModel, out var csvSolvedData);

                    if (solvedDataStatus.IsOk)
                    {

                        var sb = new StringBuilder();

                        // Doubled braces in a format string produce single literal braces in the
                        // output.
                        sb.AppendFormat("\t{{").AppendLine();
                        // The index is part of the struct name, e.g. hf2_csv_cfg, so each HF
                        // clock's block declares a distinct constant.
                        sb.AppendFormat("\t\tconst cy_stc_hf_csv_config_t hf{0}_csv_cfg =", hfIdx).AppendLine();
                        sb.AppendFormat("\t\t{{").AppendLine();

                        sb.AppendFormat("\t\t\t.SupervisorClock =              {0},", 
                            GetHFSupervisorClock(csvProp.Supervisor)).AppendLine();
                        sb.AppendFormat("\t\t\t.SupervisingWindow =            {0}u,", 
                            csvSolvedData.SupervisingClkCycles).AppendLine();
                        sb.AppendFormat("\t\t\t.enableFrquencyFaultDetection = {0}u,",
                            (csvProp.RangeDetectionEnabled ? 1 : 0)).AppendLine();
                        sb.AppendFormat("\t\t\t.FrequencyLowerLimit =          {0}u,", 
                            csvSolvedData.MeasuredClkPulseCountLower).AppendLine();
                        sb.AppendFormat("\t\t\t.FrequencyUpperLimit =          {0}u,",
                            csvSolvedData.MeasuredClkPulseCountUpper).AppendLine();
                        sb.AppendFormat("\t\t\t.FrequencyAction =              {0},",
                            CsvActionToPdlStrMap[(int)csvProp.RangeFaultAction]).AppendLine();
 
                        sb.AppendFormat("\t\t\t.enableLossDetection =          {0}u,",
                            (csvProp.LossDetectionEnabled ? 1 : 0)).AppendLine();
                        sb.AppendFormat("\t\t\t.LossWindow =                   {0},",
                            CsvLossWindowToPdlStrMap[(int)csvProp.LossWindow]).AppendLine();
                        sb.AppendFormat("\t\t\t.LossAction =                   {0},",
                            CsvActionToPdlStrMap[(int)csvProp.LossAction]).AppendLine();

                        sb.AppendFormat("\t\t}};").AppendLine();

                        // {0} appears twice, so the index fills both the HF number argument and
                        // the struct name.
                        sb.AppendFormat("\t\tCy_SysClk_ClkHfConfigureCsv({0}u, &hf{0}_csv_cfg);", hfIdx).AppendLine();

                        sb.AppendFormat("\t}}").AppendLine();

                        return sb.ToString();
                    }       
                }             

            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the peripheral clock section of ClockInit. Each clock gets a divider assignment,
        /// and each distinct divided clock gets its divider value, optional enable and optional
        /// phase alignment, all in the order returned by OrderPeripheralClocks.
        /// </summary>
        private string GeneratePeripheralClockConfig()
        {
            var sb = new StringBuilder();

            CyMxS40ClockBlockCell clkCell = (CyMxS40ClockBlockCell)m_db.MappedDesign.ClkCell;

            List<ICyM0S8GlobalClock> orderedPeriClocks = clkCell.OrderPeripheralClocks();
            
            var dividers = m_db.MappedDesign.Chip.DeviceNode.DeviceParams.ClockDistribution.Dividers;

            // Maps each clock Id to its clock, so phase alignment can name a clock that comes
            // later in the order. If two clocks share an Id, the later one wins.
            Dictionary <string, ICyM0S8GlobalClock> periClkIdToPeriClocks = new Dictionary<string, ICyM0S8GlobalClock>();
            foreach (var globalClock in orderedPeriClocks)
            {
                periClkIdToPeriClocks[globalClock.Info.Id] = globalClock;
            }

            // The heading is written only when there is at least one peripheral clock.
            if (orderedPeriClocks.Count > 0)
            {                   
                sb.AppendLine()
                    .AppendLine("\t/* Configure peripheral clock dividers */");
            }

            // Tracks the divided-clock infos already written. Several peripherals sharing one
            // divided clock each get an assign line, but the divider itself is programmed once.
            HashSet<CyClockInfo2DividedClk> addedClocks = new HashSet<CyClockInfo2DividedClk>();

            // Each element is cast to CyPeriClockBlock.PeriClock; an element of another type
            // throws InvalidCastException.
            foreach (CyPeriClockBlock.PeriClock globalClock in orderedPeriClocks)
            {
                // Picks the device divider by the clock's DivIdx. Its Index and type name identify
                // it in the generated calls.
                var div = dividers[(int)globalClock.DivIdx];
                var info = globalClock.Info;
                uint divIdx = div.Index;
                string divTypeName = CyMxS40ClockBlockCell.GetDividerName(div);

                var blkInfo = clkCell.GetClockLocationInfo(globalClock);
                if (blkInfo != null)
                {
                    // The fixed-function description's string form is the key into the device's
                    // signal name map. A hit gives the flattened name; a miss gives "UDB_CLOCKS"
                    // plus the block index for UDB blocks (e.g. PCLK_UDB_CLOCKS3), and an empty
                    // name for any other block type.
                    var ff = new CyFixedFunction(blkInfo.BlockType, (int)blkInfo.BlockIndex, blkInfo.SignalName);

                    Tuple<string, int, string, int> signalEntry;
                    string sigName;
                    if (m_db.MappedDesign.Chip.DeviceNode.DeviceParams.SignalNameMap.TryGetValue(ff.ToString(),
                        out signalEntry))
                    {
                        sigName = CyDcDeviceParams.FlattenSasSignalName(signalEntry);
                    }
                    else
                    {
                        sigName = blkInfo.BlockType ==
                                  CyPkFFBLocation.FFBType.UDB.ToString()
                            ? "UDB_CLOCKS" + blkInfo.BlockIndex
                            : "";
                    }

                    sb.AppendFormat("\tCy_SysClk_PeriphAssignDivider(PCLK_{0}, {1}, {2}u);",
                            sigName, divTypeName, divIdx)
                        .AppendLine();

                }


                if (!addedClocks.Contains(globalClock.Info))
                {
                    addedClocks.Add(globalClock.Info);
                    // Dividers with fractional bits take a fractional setup call, with numerator 0
                    // when no fraction is in use. For example, divider 10 with numerator 5 emits
                    // the values 9u and 5u.
                    if (div.FractionalDividerBits != 0)
                    {
                        uint fractNum = 0u;
                        if (info.FractDividerInUse)
                        {
                            fractNum = info.FractDividerNumerator;
                        }
                        sb.AppendFormat("\tCy_SysClk_PeriphSetFracDivider({0}, {1}u, {2}u, {3}u);", divTypeName, divIdx, (info.Divider - 1), fractNum)
                            .AppendLine();
                    }
                    else
                    {
                        sb.AppendFormat("\tCy_SysClk_PeriphSetDivider({0}, {1}u, {2}u);", divTypeName, divIdx, (info.Divider - 1))
                            .AppendLine();
                    }

                    // Only clocks marked to start on reset get an enable call; the others are
                    // programmed but left disabled.
                    if (globalClock.Info.StartOnReset)
                    {
                        sb.AppendFormat("\tCy_SysClk_PeriphEnableDivider({0}, {1}u);", divTypeName, divIdx)
                            .AppendLine();
                    }
                    // Phase alignment is emitted only when the aligned clock is not the peripheral
                    // clock root and is present in this ordered list.
                    if (!string.IsNullOrEmpty(info.AlignedClkID))
                    {
                        if (info.AlignedClkID != clkCell.PeriClockRootClkId)
                        {
                            if (periClkIdToPeriClocks.TryGetValue(info.AlignedClkID,
                                out var otherGlobalClock))
                            {
                                var otherPeriClock = (CyPeriClockBlock.PeriClock)otherGlobalClock;

                                var otherDiv = dividers[(int)otherPeriClock.DivIdx];
                                string otherTypeName = CyMxS40ClockBlockCell.GetDividerName(otherDiv);
                                sb.AppendFormat("\tCy_SysClk_PeriphEnablePhaseAlignDivider({0}, {1}u, {2}, {3}u);",
                                        divTypeName, divIdx, otherTypeName, otherPeriClock.DivIdx)
                                    .AppendLine();

                            }
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Maps a source GUID to its path input define. Digital-signal GUIDS map by position, e.g.
        /// the third entry gives "CY_SYSCLK_CLKPATH_IN_DSI + 2u". Any other string returns a
        /// placeholder define whose name contains error_unknown_source and is written into the C
        /// text as is.
        /// </summary>
        private static String GetClockPathMuxInput(String srcClkId)
        {
            switch (srcClkId)
            {
                case CyMxS40ClockInfoIMO.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_IMO";
                case CyMxS40ClockInfoEXTCLK.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_EXT";
                case CyMxS40ClockInfoECO.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_ECO";
                case CyMxS40ClockInfoAltHF.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_ALTHF";
                case CyMxS40ClockInfoWCO.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_WCO";
                case CyMxS40ClockInfoILO.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_ILO";
                case CyMxS40ClockInfoAltLF.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_ALTLF";
                case CyMxS40ClockInfoPILO.GUID:
                    return "CY_SYSCLK_CLKPATH_IN_PILO";
                default:
                    int i = Array.IndexOf(CyMxS40ClockInfoDigSig.GUIDS, srcClkId);
                    if (i < 0)
                    {
                        return "CY_SYSCLK_FLLPLL_IN_error_unknown_source";
                    }

                    return "CY_SYSCLK_CLKPATH_IN_DSI + " + i + "u";
            }
        }

        /// <summary>
        /// Returns 0 for the FLL, k + 1 for the PLL at position k (e.g. the second PLL gives 2),
        /// the position in the path mux GUIDS for a path used directly, and -1 when nothing
        /// matches.
        /// </summary>
        private static int GetHfClkInputIndex(String srcClkId)
        {
            int path;
            if (srcClkId == CyMxS40ClockInfoFLL.GUID)
            {
                path = 0;
            }
            else
            {
                int index = Array.IndexOf(CyMxS40ClockInfoPLL.GUIDS, srcClkId);
                if (-1 != index)
                {
                    path = index + 1;
                }
                else
                {
                    path = Array.IndexOf(CyMxS40ClockInfoPathMux.GUIDS, srcClkId);
                }
            }

            return path;
        }

        /// <summary>
        /// A negative path leaves the placeholder define containing error_unknown_source; otherwise
        /// the define is built from the path number.
        /// </summary>
        private static String GetHfclkInput(String srcClkId)
        {
            String srcClkDefine = "CY_SYSCLK_CLKHF_IN_error_unknown_source";
            int path = GetHfClkInputIndex(srcClkId);
            if (path >= 0)
            {
                srcClkDefine = GetHfclkInputPathName(path);
            }

            return srcClkDefine;
        }

        /// <summary>
        /// Path 2 yields CY_SYSCLK_CLKHF_IN_CLKPATH2.
        /// </summary>
        private static String GetHfclkInputPathName(int pathIdx)
        {
            return "CY_SYSCLK_CLKHF_IN_CLKPATH" + pathIdx;
        }

        /// <summary>
        /// IMO and any value not listed both map to the IMO supervisor define.
        /// </summary>
        private static String GetHFSupervisorClock(CyMxS40ClockCSV.HfClkSupervisor supervisorClk)
        {
            switch (supervisorClk)
            {
                case CyMxS40ClockCSV.HfClkSupervisor.ALTHF:   return "CY_SYSCLK_CLKHF_CSV_SUPERVISOR_ALTHF";
                case CyMxS40ClockCSV.HfClkSupervisor.EXTCLK:  return "CY_SYSCLK_CLKHF_CSV_SUPERVISOR_EXT";
                case CyMxS40ClockCSV.HfClkSupervisor.IMO:
                default:return "CY_SYSCLK_CLKHF_CSV_SUPERVISOR_IMO";
            }
        }

        /// <summary>
        /// The ILO define is returned both for ILO and for any value not listed.
        /// </summary>
        private static string GetWcoSupervisorClock(CyMxS40ClockCSV.WcoSupervisor supervisorClk)
        {
            switch (supervisorClk)
            {
                case CyMxS40ClockCSV.WcoSupervisor.ILO:
                    return "CY_SYSCLK_WCO_CSV_SUPERVISOR_ILO";
                case CyMxS40ClockCSV.WcoSupervisor.ALTLF:
                    return "CY_SYSCLK_WCO_CSV_SUPERVISOR_ALTLF";
                case CyMxS40ClockCSV.WcoSupervisor.PILO:
                    return "CY_SYSCLK_WCO_CSV_SUPERVISOR_PILO";
                default:
                    return "CY_SYSCLK_WCO_CSV_SUPERVISOR_ILO";
            }
        }
        /// <summary>
        /// Unrecognised sources, including null, fall back to the ILO input.
        /// </summary>
        private static String GetLfClkInput(String srcClkId)
        {
            switch (srcClkId)
            {
                case CyMxS40ClockInfoILO.GUID:  return "CY_SYSCLK_CLKLF_IN_ILO";
                case CyMxS40ClockInfoWCO.GUID:  return "CY_SYSCLK_CLKLF_IN_WCO";
                case CyMxS40ClockInfoAltLF.GUID:return "CY_SYSCLK_CLKLF_IN_ALTLF";
                case CyMxS40ClockInfoPILO.GUID: return "CY_SYSCLK_CLKLF_IN_PILO";
                default:                      return "CY_SYSCLK_CLKLF_IN_ILO";
            }
        }

        /// <summary>
        /// Only the LF clock GUID selects CLKLF; every other source selects the WCO define.
        /// </summary>
        private static String GetBakClkInput(String srcClkId)
        {
            switch (srcClkId)
            {
                case CyMxS40ClockInfoWCO.GUID:      return "CY_SYSCLK_BAK_IN_WCO";
                case CyMxS40ClockInfoLFCLK.GUID:    return "CY_SYSCLK_BAK_IN_CLKLF";
                default:                          return "CY_SYSCLK_BAK_IN_WCO";
            }
        }

        /// <summary>
        /// Any source not listed, including null, selects the CPU clock define.
        /// </summary>
        private static String GetAltSysTickClkInput(String srcClkId)
        {
            switch (srcClkId)
            {
                case CyMxS40ClockInfoLFCLK.GUID:    return "CY_SYSTICK_CLOCK_SOURCE_CLK_LF";
                case CyMxS40ClockInfoIMO.GUID:      return "CY_SYSTICK_CLOCK_SOURCE_CLK_IMO";
                case CyMxS40ClockInfoECO.GUID:      return "CY_SYSTICK_CLOCK_SOURCE_CLK_ECO";
                case CyMxS40ClockInfoTimerClk.GUID: return "CY_SYSTICK_CLOCK_SOURCE_CLK_TIMER";
                default:                          return "CY_SYSTICK_CLOCK_SOURCE_CLK_CPU";
            }
        }

        /// <summary>
        /// Uses the clock model's path index for the source; a negative index falls back to path 0.
        /// </summary>
        private static String GetPumpClkInput(CyMxS40ClockModel model, String srcClkId)
        {
            int index = model.GetPathIndex(srcClkId);
            if (index >= 0)
            {
                return "CY_SYSCLK_PUMP_IN_CLKPATH" + index;
            }
            return "CY_SYSCLK_PUMP_IN_CLKPATH0";
        }

        /// <summary>
        /// Only 1, 2, 4, 8 and 16 have defines. Any other value, such as 3, yields
        /// CY_SYSCLK_PUMP_NO_DIV.
        /// </summary>
        private static String GetPumpClkDivider(uint divider)
        {
            switch (divider)
            {
                case  1: return "CY_SYSCLK_PUMP_NO_DIV";
                case  2: return "CY_SYSCLK_PUMP_DIV_2";
                case  4: return "CY_SYSCLK_PUMP_DIV_4";
                case  8: return "CY_SYSCLK_PUMP_DIV_8";
                case 16: return "CY_SYSCLK_PUMP_DIV_16";
                default: return "CY_SYSCLK_PUMP_NO_DIV";
            }
        }

        /// <summary>
        /// The timer runs from IMO or from HF0 with a divider of 1, 2, 4 or 8. Any other HF0
        /// divider gives the undivided define, and any other source gives IMO.
        /// </summary>
        private static String GetTimerClkInput(String srcClkId, uint hfClkDiv)
        {
            if (CyMxS40ClockInfoIMO.GUID == srcClkId)
            {
                return "CY_SYSCLK_CLKTIMER_IN_IMO";
            }
            else if (CyMxS40ClockInfoHFCLK.GUIDS[0] == srcClkId)
            {
                switch (hfClkDiv)
                {
                    case 1: return "CY_SYSCLK_CLKTIMER_IN_HF0_NODIV";
                    case 2: return "CY_SYSCLK_CLKTIMER_IN_HF0_DIV2";
                    case 4: return "CY_SYSCLK_CLKTIMER_IN_HF0_DIV4";
                    case 8: return "CY_SYSCLK_CLKTIMER_IN_HF0_DIV8";
                    default: return "CY_SYSCLK_CLKTIMER_IN_HF0_NODIV";
                }
            }
            else
            {
                return "CY_SYSCLK_CLKTIMER_IN_IMO";
            }
        }

        /// <summary>
        /// Collects header names from every owned carrier that generates code. The HashSet drops
        /// duplicates while lines keep the order in which they are first seen.
        /// </summary>
        protected override void GetExtraIncludes(StringBuilder ret)
        {
            HashSet<string> includeSet = new HashSet<string>();
            foreach (NorleNo.Common.Db.DeviceDb.Arch.CyCarrier carrier in ((CyHod)m_db.MappedDesign.Chip).Owned)
            {
                if (carrier is ICyCodeGenerator codeGeneratingCarrier)
                {
                    IEnumerable<String> includes = codeGeneratingCarrier.GetRequiredHeaderIncludes();
                    foreach (String includeStr in includes)
                    {
                        if (!includeSet.Contains(includeStr))
                        {
                            includeSet.Add(includeStr);
                            ret.AppendLine(String.Format("#include \"{0}\"", includeStr));
                        }
                    }
                }
            }

            // The check is for the exact string "cy_syslib.h", while the line added is
            // "syslib/cy_syslib.h".
            if (!includeSet.Contains("cy_syslib.h"))
            {
                ret.AppendLine("#include \"syslib/cy_syslib.h\"");
            }
        }

        /// <summary>
        /// Produces the init text and the post text. The init text runs in this order: wait states,
        /// optional backup domain reset, power mode, PMIC, carrier init text, the ClockInit call,
        /// then the configuration data writes. Carriers and post-type sections fill the post text.
        /// </summary>
        protected override void GetInitString(out String init, out String post)
        {
            StringBuilder sbInit = new StringBuilder();
            StringBuilder sbPost = new StringBuilder();

            CyMxS40SystemModel systemModel = (CyMxS40SystemModel) m_db.DWRMgr.GetResourceModel<CyMxS40SystemModel>(CyResourceType.System);

            string paramName;
            CyMxS40SystemModel.CyPowerMode powerMode = systemModel.GetSelectedEnumValue<CyMxS40SystemModel.CyPowerMode>(
                 CyMxS40SystemModel.PowerModeInfo, out paramName);
            // lowFreq is true for every mode except LDO 1.1 V, so SIMO buck 1.1 V also starts with
            // the 50 MHz worst case. Only LDO 1.1 V uses the device BlockFrequency resource.
            bool lowFreq = powerMode != CyMxS40SystemModel.CyPowerMode.LDO_LINEAR_REG_1_1V;

            CyMxS40SystemModel.CyPmicMode pmicMode = systemModel.GetSelectedEnumValue<CyMxS40SystemModel.CyPmicMode>(
                 CyMxS40SystemModel.PowerPmicInfo, out paramName);

            CyMxS40SystemModel.CyVBACSupply vbacMode = systemModel.GetSelectedEnumValue<CyMxS40SystemModel.CyVBACSupply>(
                 CyMxS40SystemModel.PowerVBACInfo, out paramName);

            ICyDcDevice dev = m_db.MappedDesign.Chip.DeviceNode;



            uint maxFreq = dev.GetResource(CyDevCatRsc.BlockFrequency).UintValue;
            uint initFreq = lowFreq ? 50u : maxFreq;

            m_includes += "#include \"syspm/cy_syspm.h\"\n";

            sbInit.AppendFormat("\t/* Set worst case memory wait states ({0} MHz), ClockInit() will update */", initFreq).AppendLine();
            sbInit.AppendFormat("\tCy_SysLib_SetWaitStates({0}, {1});", lowFreq.ToString().ToLowerInvariant(), initFreq).AppendLine();
            sbInit.AppendLine();

            // The backup-domain reset block is emitted only when the VBAC supply setting is VDDD.
            if (vbacMode == CyMxS40SystemModel.CyVBACSupply.VDDD)
            {
                sbInit.AppendLine("\tif(0u == Cy_SysLib_GetResetReason()) /* POR, XRES, or BOD */")
                    .AppendLine("\t{")
                    .AppendLine("\t\tCy_SysLib_ResetBackupDomain();")
                    .AppendLine("\t\tCy_SysClk_IloDisable();")
                    .AppendLine("\t\tCy_SysClk_IloEnable();")
                    .AppendLine("\t}").AppendLine();
            }

            sbInit.AppendLine("\t/* Power Mode */");
            // Emits the regulator sequence for the selected mode; any mode not listed here emits
            // nothing.
            switch (powerMode)
            {
                case CyMxS40SystemModel.CyPowerMode.LDO_LINEAR_REG_1_1V:
                    sbInit.AppendLine("\tCy_SysPm_LdoSetVoltage(CY_SYSPM_LDO_VOLTAGE_1_1V);");
                    sbInit.AppendLine();
                    break;
                case CyMxS40SystemModel.CyPowerMode.LDO_LINEAR_REG_0_9V:
                    sbInit.AppendLine("\tCy_SysPm_LdoSetVoltage(CY_SYSPM_LDO_VOLTAGE_0_9V);");
                    sbInit.AppendLine();
                    break;
                case CyMxS40SystemModel.CyPowerMode.SIMO_BUCK_0_9V:
                    sbInit.AppendLine("\tCy_SysPm_LdoSetVoltage(CY_SYSPM_LDO_VOLTAGE_0_9V);");
                    sbInit.AppendLine("\tCy_SysPm_SwitchToSimoBuck();");
                    sbInit.AppendLine();
                    break;
                // The sequence starts at 0.9 V LDO, switches to the SIMO buck, and raises output 1
                // to 1.1 V. Wait states are then reset for maxFreq with false, because the earlier
                // call used 50 MHz in low-frequency mode.
                case CyMxS40SystemModel.CyPowerMode.SIMO_BUCK_1_1V:
                    sbInit.AppendLine("\tCy_SysPm_LdoSetVoltage(CY_SYSPM_LDO_VOLTAGE_0_9V);");
                    sbInit.AppendLine("\tCy_SysPm_SwitchToSimoBuck();");
                    sbInit.AppendLine("\tCy_SysPm_SimoBuckSetVoltage1(CY_SYSPM_SIMO_BUCK_OUT1_VOLTAGE_1_1V);");
                    sbInit.AppendFormat("\tCy_SysLib_SetWaitStates(false, {0});", maxFreq).AppendLine();
                    sbInit.AppendLine();
                    break;
            }

            sbInit.AppendLine("\t/* PMIC Control */");
            // The PMIC is always unlocked. It is locked again only after an enable; a disable
            // leaves it unlocked, and any other mode emits only the unlock.
            sbInit.AppendLine("\tCy_SysPm_UnlockPmic();");
            switch (pmicMode)
            {
                case CyMxS40SystemModel.CyPmicMode.ENABLED:
                    sbInit.AppendLine("\tCy_SysPm_EnablePmic();");
                    sbInit.AppendLine("\tCy_SysPm_LockPmic();");
                    break;
                case CyMxS40SystemModel.CyPmicMode.DISABLED:
                    sbInit.AppendLine("\tCy_SysPm_DisablePmicOutput();");
                    break;
                default:
                    break;
            }
            sbInit.AppendLine();

            // Carrier init and post text is added before the ClockInit call line, with a single
            // tab of indentation.
            foreach (CyCarrier carrier in ((CyHod)m_db.MappedDesign.Chip).Owned)
            {
                if (carrier is ICyCodeGenerator carrierGenerator)
                {
                    carrierGenerator.AppendInitString(sbInit, sbPost, "\t");
                }
            }


            sbInit.AppendLine("\t/* Clock */");
            sbInit.AppendLine("\tClockInit();");

            // The configuration data writes follow the ClockInit call in the init text.
            GenerateInitCode(sbInit, sbPost);

            init = sbInit.ToString();
            post = sbPost.ToString();
        }

        /// <summary>
        /// Gathers the configuration data C into a local inits buffer and post-type text into a
        /// post buffer. inits is wrapped in a brace block when non-empty, and post goes to retPost
        /// after a blank line.
        /// </summary>
        void GenerateInitCode(StringBuilder ret, StringBuilder retPost)
        {
            var chip = (CyMxS40SrssChip)m_db.MappedDesign.Chip;

            // variables used in the variable init section
            StringBuilder inits = new StringBuilder();
            StringBuilder memcpys = new StringBuilder();

            // variables used in the inline section
            StringBuilder post = new StringBuilder();

            // do declarations for the normal section
            if (CfgByteTableDef != null)
            {
                inits.AppendLine(CfgByteTableDef);
            }

            // The struct typedefs, tables, loop variable, UDB power-up, zero and copy loops and
            // the semi-sparse write all appear only when there is at least one memset or memcpy
            // section.
            if (m_memsetSections.Count != 0 || m_memcpySections.Count != 0)
            {
                if (m_memsetSections.Count != 0)
                {
                    // Each typedef is written only for a list kind that is in use, so the
                    // generated loops below can refer to it.
                    inits.AppendLine("\r\n\t\tCYPACKED typedef struct {\r\n\t\t\tvoid *address;\r\n\t\t\tuint16 size;\r\n\t\t} CYPACKED_ATTR cfg_memset_t;\r\n");
                }

                if (m_memcpySections.Count != 0)
                {
                    inits.AppendLine("\r\n\t\tCYPACKED typedef struct {\r\n\t\t\tvoid *dest;\r\n\t\t\tconst void *src;\r\n\t\t\tsize_t size;\r\n\t\t} CYPACKED_ATTR cfg_memcpy_t;\r\n");
                }

                inits.Append(GenerateMemsetList(m_memsetSections, "\t\t"));

                foreach (CyConfigBitsSection section in m_memcpySections)
                {
                    inits.Append(GenerateArray(section, "\t\t"));
                }

                inits.Append(GenerateMemcpyList("\t\t"));

                // One size_t counter serves both the zero loop and the copy loop.
                inits.AppendLine("\t\tsize_t i;")
                    .AppendLine();

                // UDB power-up runs only when rows times columns is nonzero; a chip with 0 rows
                // skips it, and the matching enable below uses the same test.
                if (chip.Params.UDBRowsInChop * chip.Params.UDBColumnsInChop != 0)
                {
                    inits.AppendLine(chip.GenUDBArrayPowerUp("\t\t"));
                }

                if (m_memsetSections.Count != 0)
                {
                    inits.AppendLine("\t\t/* Zero out critical memory blocks before beginning configuration */");
                    inits.AppendFormat("\t\tfor (i = 0u; i < (sizeof({0})/sizeof({0}[0])); i++)", MemsetListName).AppendLine();
                    inits.AppendLine("\t\t{");
                    inits.AppendFormat("\t\t\tconst cfg_memset_t *ms = &{0}[i];", MemsetListName).AppendLine();
                    inits.AppendLine("\t\t\tCYMEMZERO(ms->address, ms->size);");
                    inits.AppendLine("\t\t}")
                         .AppendLine();
                }

                if (m_memcpySections.Count != 0)
                {
                    inits.AppendLine("\t\t/* Copy device configuration data into registers */");
                    inits.AppendFormat("\t\tfor (i = 0u; i < (sizeof({0})/sizeof({0}[0])); i++)", MemcpyListName).AppendLine();
                    inits.AppendLine("\t\t{");
                    inits.AppendFormat("\t\t\tconst cfg_memcpy_t *mc = &{0}[i];", MemcpyListName).AppendLine();
                    inits.AppendLine("\t\t\tCYCONFIGCPYCODE(mc->dest, mc->src, mc->size);");
                    inits.AppendLine("\t\t}")
                        .AppendLine();
                }

                if (m_semiSparseSections.Count != 0)
                {
                    inits.AppendLine("\t\tcfg_write_bytes32(cy_cfg_addr_table, cy_cfg_data_table);");
                    inits.AppendLine();
                }
            }

            // grab the common variables for the inline section
            GetCommonInitVars(post);

            /* Write out normal sections */
            int count = 0;
            // NORMAL and unrecognised section types add their byte size (e.g. 4 bytes per word
            // times 16 words is 64) to count and go to inits. POST sections go to post without
            // counting. CUSTOM sections are skipped entirely by continue.
            foreach (CyConfigBitsSection section in m_normalSections)
            {
                SecType type = GetInitType(section);
                int size = section.BytesPerWord*section.NumWords;

                switch (type)
                {
                    case SecType.NORMAL:
                        count += size;
                        break;

                    case SecType.POST:
                        break;

                    case SecType.CUSTOM:
                        continue;

                    default:
                        count += size;
                        break;
                }

                if (type == SecType.POST)
                {
                    post.Append(GetNormalInitString(section, m_cfgDataSections, ""));
                }
                else
                {
                    inits.Append(GetNormalInitString(section, m_cfgDataSections, "\t"));
                }
            }

            /* Write out sparse sections */
            if (m_sparseSections.Count != 0)
            {
                // Emits one write per nonzero word of each sparse section and increments count for
                // each. For example, start address 0x1000, offset 0x20, word index 3 and word 0xA5
                // give address "0x00001023" and value "0xA5u".
                foreach (KeyValuePair<uint, CyConfigBitsSection> kvp in m_sparseSections)
                {
                    CyConfigBitsSection section = kvp.Value;
                    int nextIndex = section.NextNonZeroWord(0);
                    while (nextIndex != -1)
                    {
                        string cLib = CyMxS40PhysicalBitstream.Write8LowMethodInvoke;
                        string hexAddr = string.Format("0x{0:X8}", section.StartElement.Address + section.Offset + nextIndex);

                        inits.AppendFormat("\t" + cLib, hexAddr, string.Format("0x{0:X2}u", section.GetWord(nextIndex)));
                        ++count;
                        // The search resumes just past the current word, and -1 ends the section.
                        nextIndex = section.NextNonZeroWord(nextIndex + 1);
                    }
                }
            }

            // A blank line separates the counted writes from the inline sections only when
            // something was counted.
            if (count != 0)
            {
                inits.AppendLine();
            }

            /* Write out inline sections */
            inits.Append(GenerateInlines(m_inlineSections, "\t", post));

            if (chip.Params.UDBRowsInChop * chip.Params.UDBColumnsInChop != 0)
            {
                inits.Append(chip.GenUDBArrayEnable("\t\t"));
            }

            // The brace block gives the generated declarations their own C scope; with nothing
            // collected, no block is written.
            if (inits.Length > 0)
            {
                ret.AppendLine("\t{");
                ret.Append(inits.ToString());
                ret.AppendLine("\t}");
            }

            // Post text is added only when a section produced some, preceded by a blank line.
            if (post.Length > 0)
            {
                retPost.AppendLine()
                    .Append(post);
            }
        }
    }
}
