/*
 * Produces the chip-specific analog configuration for the fitter. It writes register settings for
 * comparators that back auto-enabled vref cells into the "Default" routing group. It emits C text
 * for bandgap trim and for the default analog setup, wrapping the default setup in a RESET_CR4/CR5
 * save, set and restore sequence when a SAR CSR1 write is present. For every dynamic analog mux it
 * builds `_DisconnectAll` and `_Next` C functions from the Chip routing and mux tables. A first
 * pass over all non-default muxes decides one shared read-modify-write flag that every generated
 * mux write then uses. The small string helpers choose between the extended and near register
 * macros from the upper address bits.
 */
using System;
using System.Text;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    internal class CyVeraCodeGen : CyPkCodeGen, ICyAnalogCodeGen
    {
        public CyVeraCodeGen(CyPkDesignMapped design, bool isProfiling)
            : base(design, isProfiling)
        { }

        protected override int RegisterSize
        {
            get { return 8; }
        }

        /// <summary>
        /// For each auto-enable vref cell whose dedicated comparator sits on a comparator block,
        /// this sets the low-power drive select in that block's config byte and ORs the
        /// comparator's PM mask into a shared byte. It then writes each nonzero config byte to
        /// ANAIF_CFG_CMPn_CR and, if any mask bit is set, writes the mask into the en_cmp field of
        /// PM_ACT_CFG7. Every write goes to the "Default" routing group at index 0.
        /// </summary>
        protected override void EnableVrefs(SortedDictionary<CyRegister, uint> regValues)
        {
            CyApp currApp = CyApp.GetCurrentApp();

            CyRegister regPmActCfg7 = RegMap.GetElementByFullName("PM_ACT_CFG7") as CyRegister;
            CyRegField fieldAutoEnable = regPmActCfg7.GetFieldByName("en_cmp");
            int maxFFB = Chip.GetMaxFFBIndex(CyPkFFBLocation.FFBType.Comparator);
            byte autoMask = 0;
            CyRegister regAnaifCmpCfg = RegMap.GetElementByFullName("ANAIF_CFG_CMP0_CR") as CyRegister;
            CyRegField fieldDrivePower = regAnaifCmpCfg.GetFieldByName("sel");
            CyRegFieldValue valueLowPower = fieldDrivePower.GetRegFieldValue("SEL_LP");
            // Indexed by comparator block id, so with maxFFB 3 the array holds entries for ids 0
            // to 3. An entry left at 0 means that no register write is emitted for that
            // comparator.
            byte[] cmpCfg = new byte[maxFFB + 1];

            foreach (CyComp comp in AnalogPlacerCells.GetSortedComps(m_design.CompMgr))
            {
                if (comp.CompDef != m_design.CompDefVrefCell)
                    continue;

                CyPkVrefCell vref = comp as CyPkVrefCell;

                if (!vref.IsAutoEnableVrefCell)
                    continue;

                CyPkFixedFunctionBlockBox arbBoxInUse = GetAutoEnableVrefArb(vref);
                if (arbBoxInUse == null)
                    continue;

                // Only comparator blocks can be auto-enabled. Any other block type is reported as
                // an internal error, and the loop carries on with the remaining vrefs.
                if (arbBoxInUse.Location.BlkType != CyPkFFBLocation.FFBType.Comparator)
                {
                    pft.InternalError(CyFitter.DsFitMsgMgr, currApp.ExecutableName, vref.Name + ": auto_enable set but vref ARB is not a comparator");
                    continue;
                }

                int id = arbBoxInUse.Location.BlkId;
                // Masks from several vrefs accumulate with OR. The byte cast keeps only the low
                // eight bits of each mask.
                autoMask |= (byte)vref.DedicatedComparator.PmMask();
                // Shifts the SEL_LP value into the sel field position; for example, value 1 at
                // offset 2 gives 0x04. If the result is 0, it is treated the same as no entry and
                // is skipped in the loop below.
                cmpCfg[id] = (byte)(valueLowPower.Value << (int)fieldDrivePower.Offset);
            }

            // Walks every comparator index, not only the ones set above, and skips indices that
            // have no block or no configured value.
            for (int i = 0; i <= maxFFB; i++)
            {
                CyPkFixedFunctionBlockBox ffb = Chip.GetFFBAt(CyPkFFBLocation.FFBType.Comparator, i);
                if (ffb == null || cmpCfg[i] == 0x00)
                    continue;
                    
                CyRegister regAnaifCmpCfgCr = RegMap.GetElementByFullName(string.Format("ANAIF_CFG_CMP{0}_CR", i)) as CyRegister;
                Chip.AddAnalogRoutingInfo("Default", 0, WriteConfig(regAnaifCmpCfgCr, 1, cmpCfg[i]), true);
            }

            if (autoMask != 0)
                Chip.AddAnalogRoutingInfo("Default", 0, WriteConfig(regPmActCfg7, 1, (byte)(autoMask << (int)fieldAutoEnable.Offset)), true);
        }

        /// <summary>
        /// Returns the carrier box of the vref's dedicated comparator. Before returning, it passes
        /// that box's name to a message call together with the executable name.
        /// </summary>
        private static CyPkFixedFunctionBlockBox GetAutoEnableVrefArb(CyPkVrefCell vref)
        {
            CyPkFixedFunctionBlockBox arbBoxInUse = vref.DedicatedComparator.Carrier as CyPkFixedFunctionBlockBox;

            CyApp currApp = CyApp.GetCurrentApp();
            apr.ComparatorOccupiedForVref(
                CyFitter.DsFitMsgMgr, 
                currApp.ExecutableName,
                arbBoxInUse.Name);

            return arbBoxInUse;
        }

        /// <summary>
        /// Builds one C statement that writes a byte. When any of the upper 16 address bits are
        /// set, it uses the XTND_ macro with a CYFAR pointer; otherwise it uses the plain macro
        /// with CYXDATA. A nonzero offset is appended as "+ Nu". For example, offset 1 and value
        /// "x" on a low address give CY_SET_REG8((void CYXDATA *)(DEF + 1u), (x)), where DEF is the
        /// element's short define.
        /// </summary>
        private static String GetWrite8String(CyBlockElement elem, uint offset, String value)
        {
            string macroPrefix = ((elem.Address & 0xFFFF0000) != 0) ? "XTND_" : string.Empty;
            string dataVariable = ((elem.Address & 0xFFFF0000) != 0) ? "CYFAR" : "CYXDATA";

            if (offset != 0)
            {
                return String.Format("CY_SET_{0}REG8((void {1} *)({2} + {3}u), ({4}));",
                    macroPrefix, dataVariable, elem.ShortDefineAddress, offset, value);
            }
            else
            {
                return String.Format("CY_SET_{0}REG8((void {1} *)({2}), ({3}));",
                    macroPrefix, dataVariable, elem.ShortDefineAddress, value);
            }
        }

        /// <summary>
        /// This is the read counterpart of GetWrite8String and uses the same rule for the extended
        /// form and the offset. It yields a CY_GET_…REG8 expression that ends in a semicolon, ready
        /// to follow "uint8 name = ".
        /// </summary>
        private static String GetRead8String(CyBlockElement elem, uint offset)
        {
            string macroPrefix = ((elem.Address & 0xFFFF0000) != 0) ? "XTND_" : string.Empty;
            string dataVariable = ((elem.Address & 0xFFFF0000) != 0) ? "CYFAR" : "CYXDATA";

            if (offset != 0)
            {
                return String.Format("CY_GET_{0}REG8((void {1} *)({2} + {3}u));",
                    macroPrefix, dataVariable, elem.ShortDefineAddress, offset);
            }
            else
            {
                return String.Format("CY_GET_{0}REG8((void {1} *)({2}));",
                    macroPrefix, dataVariable, elem.ShortDefineAddress);
            }
        }

        /// <summary>
        /// Emits code only when all three registers exist in the register map. The declaration in
        /// sbVars reads the byte at offset 1 of the manufacturing trim register. The body then
        /// writes its low three bits to DFT0 and its bits 4 to 7 to DFT1. For example, a trim byte
        /// of 0xA5 writes 0x05 to DFT0 and 0x0A to DFT1.
        /// </summary>
        protected override void GenerateManualTrim(string prefix, string indent, StringBuilder sbVars, StringBuilder sbBody)
        {
            CyBlockElement regMfgBandgap = RegMap.GetElementByFullName("FLSHID_MFG_CFG_BG_XOVER_INL_TRIM");
            CyBlockElement regBandgap0 = RegMap.GetElementByFullName("ANAIF_CFG_BG_DFT0");
            CyBlockElement regBandgap1 = RegMap.GetElementByFullName("ANAIF_CFG_BG_DFT1");

            if (regMfgBandgap != null && regBandgap0 != null && regBandgap1 != null)
            {
                sbVars.Append(prefix + indent).Append("uint8 bg_xover_inl_trim = ");
                sbVars.AppendLine(GetRead8String(regMfgBandgap, 1));

                sbBody.Append(prefix + indent).AppendLine(GetWrite8String(regBandgap0, 0, "bg_xover_inl_trim & 0x07u"));
                sbBody.Append(prefix + indent).AppendLine(GetWrite8String(regBandgap1, 0, "(bg_xover_inl_trim >> 4) & 0x0Fu"));
            }
        }

        /// <summary>
        /// Wraps the base default output only when a line in the first "Default" routing list
        /// writes SAR0 or SAR1 CSR1. When there is no "Default" entry, nothing at all is emitted,
        /// including the base output.
        /// </summary>
        protected override void GenerateAnalogDefault(string prefix, string indent, StringBuilder sbVars, StringBuilder sbBody)
        {
            CyVector<CyVector<string>> default_results;
            if (Chip.AnalogRoutingResultsSet.TryGetValue("Default", out default_results))
            {
                CyVector<string> vref_routing = default_results[0];
                bool vref_route_found = false;
                foreach (string route_line in vref_routing)
                {
                    // This is a plain substring test on the generated C lines, so any line that
                    // contains either register name counts as a match.
                    if (route_line.Contains("CYREG_SAR0_CSR1") || route_line.Contains("CYREG_SAR1_CSR1"))
                        vref_route_found = true;
                }
                if (vref_route_found)
                {
                        string prefix_indent = prefix + indent;
                        sbBody.Append(prefix_indent).AppendLine("/* Disable PRES while setting up SAR voltage reference */");

                        CyBlockElement reset_cr4 = RegMap.GetElementByFullName("RESET_CR4");
                        CyBlockElement reset_cr5 = RegMap.GetElementByFullName("RESET_CR5");

                        // The reads go into sbVars, so the original CR4 and CR5 values are
                        // captured in declarations before any body write changes them. These saved
                        // values are restored at the end.
                        sbVars.Append(prefix_indent).Append("uint8 cr4 = ").AppendLine(GetRead8String(reset_cr4, 0));
                        sbVars.Append(prefix_indent).Append("uint8 cr5 = ").AppendLine(GetRead8String(reset_cr5, 0));

                        sbBody.Append(prefix_indent).AppendLine(GetWrite8String(reset_cr4, 0, "cr4 | 0x03u"));
                        sbBody.Append(prefix_indent).AppendLine(GetWrite8String(reset_cr5, 0, "cr5 | 0x03u"));

                        // The base default analog writes are placed between the 0x03u OR writes
                        // and the restore, so they run while those bits are set.
                        base.GenerateAnalogDefault(prefix, indent, sbVars, sbBody);

                        sbBody.Append(prefix_indent).AppendLine("CyDelayUs(10u); /* Allow vref to settle before re-enabling PRES */");
                        // The restore runs in the reverse order of the set writes, CR5 first and
                        // then CR4.
                        sbBody.Append(prefix_indent).AppendLine(GetWrite8String(reset_cr5, 0, "cr5"));
                        sbBody.Append(prefix_indent).AppendLine(GetWrite8String(reset_cr4, 0, "cr4"));
                }
                else
                    base.GenerateAnalogDefault(prefix, indent, sbVars, sbBody);
            }
        }

        protected override string RORegister
        {
            get { return "BOOST_SR"; }
        }

        /// <summary>
        /// Generate the "fast" code for a dynamic amux. This section is the same
        /// for any API. One function is created for each dynamic mux in the design.
        /// </summary>
        protected override string GenAmuxFastFuncs(string prefix, string indent, out string headerInfo)
        {
            StringBuilder sb = new StringBuilder();

            // output data for Amux_Next and a function for each amux to
            // set/unset its list of muxs
            headerInfo = String.Empty;

            // Find the static assignments for our muxes, create a static
            // lookup based on the address we are trying to write out. This is
            // needed because we have to do 4 bit operations on our muxes.
            Dictionary<string, uint> staticValues = new Dictionary<string, uint>();
            {
                // Builds a map from each "Default" mux address to its default value, using the
                // parallel address and data arrays. Non-RMW writes use this value to rebuild the
                // full byte. Dictionary.Add throws if the same address appears twice in the table.
                string[] addrList;
                if (Chip.AnalogRoutingMuxAddrTable.TryGetValue("Default", out addrList))
                {
                    uint[] valueList = Chip.AnalogRoutingMuxDataTable["Default"];

                    for (int addrIdx = 0; addrIdx < addrList.Length; addrIdx++)
                    {
                        staticValues.Add(addrList[addrIdx], valueList[addrIdx]);
                    }
                }
            }

            // Utility dictionaries for better generation
            bool forceRMW = false;
            // isWritten is cleared for each mux so that an address is counted once per mux.
            // addrWriteCount persists across muxes and counts how many muxes touch each address.
            Dictionary<String, bool> isWritten = new Dictionary<String, bool>();
            Dictionary<String, int> addrWriteCount = new Dictionary<String, int>();

            // This first pass covers every non-default mux, including ones that are not dynamic.
            // It sets forceRMW if any channel has set or unset lines, or if two muxes write the
            // same address. Once set, the flag applies to every write generated below.
            foreach (string amuxname in Chip.AnalogRoutingResultsSet.Keys)
            {
                if (amuxname == "Default")
                    continue;

                int muxSize = Chip.AnalogRoutingResultsSet[amuxname].Count;
                bool doubleSelect = false;
                uint[] muxVal = null;
                int baseMuxIdx;

                String[] muxAddr;
                if (Chip.AnalogRoutingMuxAddrTable.TryGetValue(amuxname, out muxAddr))
                {
                    muxVal = Chip.AnalogRoutingMuxDataTable[amuxname];
                    // When doubleSelect is true, each channel owns two table entries: channel i
                    // uses entries 2i and 2i+1.
                    doubleSelect = IsMuxSwitchDouble(muxSize, muxAddr.Length);
                }
                else
                    muxAddr = null;

                isWritten.Clear();

                for (int muxIdx = 0; muxIdx < muxSize; muxIdx++)
                {
                    // Check write only
                    if (Chip.AnalogRoutingResultsSet[amuxname][muxIdx].Count != 0 || Chip.AnalogRoutingResultsUnset[amuxname][muxIdx].Count != 0)
                        forceRMW = true;

                    baseMuxIdx = doubleSelect ? (muxIdx * 2) : muxIdx;

                    // Only entries with a nonzero value are counted. For example, if mux A and
                    // then mux B both write address X, the count for X reaches 2 and forceRMW
                    // becomes true.
                    if (muxAddr != null && muxVal[baseMuxIdx] != 0)
                    {
                        if (!isWritten.ContainsKey(muxAddr[baseMuxIdx]))
                        {
                            isWritten.Add(muxAddr[baseMuxIdx], true);
                            if (!addrWriteCount.ContainsKey(muxAddr[baseMuxIdx]))
                                addrWriteCount.Add(muxAddr[baseMuxIdx], 0);
                            if (++addrWriteCount[muxAddr[baseMuxIdx]] > 1)
                                forceRMW = true;
                        }
                        if (doubleSelect && (muxVal[baseMuxIdx + 1] != 0) && !isWritten.ContainsKey(muxAddr[baseMuxIdx + 1]))
                        {
                            isWritten.Add(muxAddr[baseMuxIdx + 1], true);
                            if (!addrWriteCount.ContainsKey(muxAddr[baseMuxIdx + 1]))
                                addrWriteCount.Add(muxAddr[baseMuxIdx + 1], 0);
                            if (++addrWriteCount[muxAddr[baseMuxIdx + 1]] > 1)
                                forceRMW = true;
                        }
                    }
                }
            }

            // run through our dynamic muxes and generate both the disconnect_all and
            // next functions
            foreach (string amuxname in Chip.AnalogRoutingResultsSet.Keys)
            {
                if (amuxname == "Default")
                    continue;

                // Muxes that are not dynamic take part in the RMW decision above but get no
                // generated functions here.
                CyPkAmuxCell amuxBase = Chip.Design.CompMgr.Locate(amuxname) as CyPkAmuxCell;
                if (amuxBase.ApiType != CyPkAmuxCell.APIType.Dynamic)
                    continue;

                string hierName = CyRTLUtils.ConvertRTLNameToHierName(amuxname);

                int muxSize = Chip.AnalogRoutingResultsSet[amuxname].Count;
                bool doubleSelect = false;
                uint[] muxVal = null;
                int baseMuxIdx;
                // The channel variable starts at -1, so the first call to `_Next` increments it to
                // 0 and selects channel 0.
                string varName = hierName + "_curChannel";

                String[] muxAddr;
                if (Chip.AnalogRoutingMuxAddrTable.TryGetValue(amuxname, out muxAddr))
                {
                    muxVal = Chip.AnalogRoutingMuxDataTable[amuxname];
                    doubleSelect = IsMuxSwitchDouble(muxSize, muxAddr.Length);
                }
                else
                    muxAddr = null;

                // Output the current channel global
                sb.Append(prefix).AppendFormat("int8 {0} = -1;", varName).AppendLine().AppendLine();

                // Declare the disconnect all function (NOTE: we do this above the Next func
                // so it can be inlined if desired)
                sb.Append(GenAnalogMuxDisconnectAllFunc(prefix, indent, ref headerInfo, staticValues, forceRMW, amuxname, hierName, muxSize, muxAddr, muxVal, varName, doubleSelect));

                sb.AppendLine();

                string nextFuncHeader = "void " + hierName + "_Next(void)";
                headerInfo += String.Format("extern {0};{1}", nextFuncHeader, Environment.NewLine);
                headerInfo += String.Format("extern int8 {0};{1}", varName, Environment.NewLine);

                sb.AppendLine("#if defined(__C51__) || defined(__CX51__)");
                sb.AppendLine("    #pragma OT(5, SPEED)");
                sb.AppendLine("#endif");

                    sb.Append(prefix).AppendLine(nextFuncHeader);
                sb.Append(prefix).AppendLine("{");
                sb.Append(prefix + indent).AppendFormat("{0}++;", varName).AppendLine();
                sb.Append(prefix + indent).AppendFormat("switch ({0})", varName).AppendLine();
                sb.Append(prefix + indent).AppendLine("{");

                // Create default losing state
                for (int channelNum = muxSize + 1; channelNum < 8; channelNum++)
                {
                    sb.Append(prefix + indent).AppendFormat("case {0}:", channelNum);
                    sb.AppendLine(" /* to force jump table (not executed) */");
                    sb.Append(prefix + indent + indent).AppendFormat("{0} = {1};", varName, channelNum).AppendLine();
                }
                sb.Append(prefix + indent).AppendFormat("case {0}:", muxSize).AppendLine();
                sb.Append(prefix + indent).AppendLine("default:");
                sb.Append(prefix + indent + indent).AppendFormat("{0} = 0;", varName).AppendLine();

                // Generate a case for each signal
                int prevMuxIdx = muxSize - 1;
                for (int muxIdx = 0; muxIdx < muxSize; muxIdx++)
                {
                    // Emit the jump table
                    sb.Append(prefix + indent).AppendFormat("case {0}:", muxIdx).AppendLine();

                    // Emit the losing state
                    foreach (string line in Chip.AnalogRoutingResultsUnset[amuxname][prevMuxIdx])
                    {
                        sb.Append(prefix + indent + indent).AppendLine(line);
                    }

                    if (muxAddr != null)
                    {
                        int muxIdx2 = doubleSelect ? (muxIdx * 2) : muxIdx;
                        int prevMuxIdx2 = doubleSelect ? (prevMuxIdx * 2) : prevMuxIdx;

                        // Won't generate any code if it matches a winning bit
                        if (muxVal[prevMuxIdx2] != 0)
                        {
                            if (muxAddr[muxIdx2] != muxAddr[prevMuxIdx2] || (forceRMW && muxVal[muxIdx2] != muxVal[prevMuxIdx2]))
                            {
                                sb.Append(prefix + indent + indent);
                                sb.AppendLine(GenAnalogMuxWrite(muxAddr[prevMuxIdx2], muxVal[prevMuxIdx2], false, forceRMW, staticValues));
                            }
                        }
                        // The previous channel's second entry is matched against either entry of
                        // the new channel. It is cleared only when neither entry has its address,
                        // or under RMW when the matched value differs.
                        if (doubleSelect && muxVal[prevMuxIdx2 + 1] != 0)
                        {
                            int matchIdx = -1;
                            if (muxAddr[prevMuxIdx2 + 1] == muxAddr[muxIdx2])
                                matchIdx = muxIdx2;
                            else if (muxAddr[prevMuxIdx2 + 1] == muxAddr[muxIdx2 + 1])
                                matchIdx = muxIdx2 + 1;

                            if (matchIdx == -1 || (forceRMW && muxVal[matchIdx] != muxVal[prevMuxIdx2 + 1]))
                            {
                                sb.Append(prefix + indent + indent);
                                sb.AppendLine(GenAnalogMuxWrite(muxAddr[prevMuxIdx2 + 1], muxVal[prevMuxIdx2 + 1], false, forceRMW, staticValues));
                            }
                        }
                        // Emit the winning routing
                        if (muxVal[muxIdx2] != 0)
                        {
                            // Because && binds tighter than ||, this reads as muxIdx == 0 OR (the
                            // entry differs from the previous first entry AND it differs from the
                            // previous second entry). As a result, an entry shared unchanged with
                            // the previous channel is left as it is, while case 0 always writes.
                            if (muxIdx == 0 || (muxAddr[muxIdx2] != muxAddr[prevMuxIdx2] || (muxVal[muxIdx2] != muxVal[prevMuxIdx2])) &&
                                (!doubleSelect || (muxAddr[muxIdx2] != muxAddr[prevMuxIdx2 + 1] || (muxVal[muxIdx2] != muxVal[prevMuxIdx2 + 1]))))
                            {
                                sb.Append(prefix + indent + indent);
                                sb.AppendLine(GenAnalogMuxWrite(muxAddr[muxIdx2], muxVal[muxIdx2], true, forceRMW, staticValues));
                            }
                        }
                        if (doubleSelect && muxVal[muxIdx2 + 1] != 0)
                        {
                            // muxIdx + 1 == 1 is the same check as muxIdx == 0, so case 0 always
                            // writes its second entry. Otherwise the entry is skipped if it equals
                            // either previous entry in both address and value.
                            if (muxIdx + 1 == 1 || ((muxAddr[muxIdx2 + 1] != muxAddr[prevMuxIdx2] || (muxVal[muxIdx2 + 1] != muxVal[prevMuxIdx2])) &&
                                (muxAddr[muxIdx2 + 1] != muxAddr[prevMuxIdx2 + 1] || (muxVal[muxIdx2 + 1] != muxVal[prevMuxIdx2 + 1]))))
                            {
                                sb.Append(prefix + indent + indent);
                                sb.AppendLine(GenAnalogMuxWrite(muxAddr[muxIdx2 + 1], muxVal[muxIdx2 + 1], true, forceRMW, staticValues));
                            }
                        }
                    }

                    // The routing result set lines for the channel are appended after the register
                    // writes of that case.
                    foreach (string line in Chip.AnalogRoutingResultsSet[amuxname][muxIdx])
                    {
                        sb.Append(prefix + indent + indent).AppendLine(line);
                    }

                    sb.Append(prefix + indent + indent).AppendLine("break;");
                         
                    prevMuxIdx = muxIdx;
                }
                sb.Append(prefix + indent).AppendLine("}");
                sb.Append(prefix).AppendLine("}");
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Resets the channel variable to -1 and emits every channel's unset lines. It also ORs all
        /// channel values per address, skipping null addresses, and then emits one clearing write
        /// per address. For example, channels on A with 0x01 and 0x04 give a single write: with RMW
        /// that is A &amp; ~0x05, and without RMW it writes A's static value.
        /// </summary>
        private String GenAnalogMuxDisconnectAllFunc(
            string prefix,
            string indent,
            ref string headerInfo,
            Dictionary<String, uint> staticValues,
            bool forceRMW,
            string amuxname,
            string hierName,
            int muxSize,
            String[] muxAddr,
            uint[] muxVal,
            string varName,
            bool isMuxSwitchDouble)
        {
            StringBuilder sb = new StringBuilder();
            string disconnectAllSig = "void " + hierName + "_DisconnectAll(void)";
            headerInfo += String.Format("extern {0};{1}", disconnectAllSig, Environment.NewLine);

            sb.Append(prefix).AppendLine(disconnectAllSig);
            sb.Append(prefix).AppendLine("{");

            sb.Append(prefix + indent).AppendFormat("{0} = -1;", varName).AppendLine();

            Dictionary<String, uint> writeVals = new Dictionary<string, uint>();

            for (int muxIdx = 0; muxIdx < muxSize; muxIdx++)
            {
                if (muxAddr != null)
                {
                    int baseMuxIdx0 = isMuxSwitchDouble ? (muxIdx * 2) : muxIdx;
                    
                    if (muxAddr[baseMuxIdx0] != null)
                    {
                        if (!writeVals.ContainsKey(muxAddr[baseMuxIdx0]))
                            writeVals.Add(muxAddr[baseMuxIdx0], 0);
                        writeVals[muxAddr[baseMuxIdx0]] |= muxVal[baseMuxIdx0];
                    }
                    if (isMuxSwitchDouble && muxAddr[baseMuxIdx0 + 1] != null)
                    {
                        if (!writeVals.ContainsKey(muxAddr[baseMuxIdx0 + 1]))
                            writeVals.Add(muxAddr[baseMuxIdx0 + 1], 0);
                        writeVals[muxAddr[baseMuxIdx0 + 1]] |= muxVal[baseMuxIdx0 + 1];
                    }
                }

                foreach (string line in Chip.AnalogRoutingResultsUnset[amuxname][muxIdx])
                {
                    sb.Append(prefix + indent).AppendLine(line);
                }
            }

            foreach (KeyValuePair<String, uint> kv in writeVals)
            {
                String muxAddrWrite = kv.Key;
                uint muxValWrite = kv.Value;
                sb.Append(prefix + indent);
                sb.AppendLine(GenAnalogMuxWrite(muxAddrWrite, muxValWrite, false, forceRMW, staticValues));
            }

            sb.Append(prefix).AppendLine("}");
            return sb.ToString();
        }

        /// <summary>
        /// With forceRMW, the generated code reads the register and ORs in the value to set it, or
        /// ANDs with its complement to clear it. Without RMW, a set writes the static value ORed
        /// with the value, and a clear writes the static value alone, where a missing static value
        /// counts as 0. For example, static 0x10 and value 0x02 produce "0x10u | 0x02u" for a set
        /// and "0x10u" for a clear. Values are formatted as two hex digits.
        /// </summary>
        private static String GenAnalogMuxWrite(string address, uint value, bool set, bool forceRMW, Dictionary<String, uint> staticValues)
        {
            uint staticVal;
            if (!staticValues.TryGetValue(address, out staticVal))
                staticVal = 0;
            string set_val;
            if (forceRMW)
            {
                if (set)
                    set_val = string.Format("CY_GET_REG8((void CYXDATA *)({0})) | 0x{1:X2}u", address, value);
                else
                    set_val = string.Format("CY_GET_REG8((void CYXDATA *)({0})) & (uint8)~0x{1:X2}u", address, value);
            }
            else
            {
                if (set)
                {
                    if (staticVal != 0)
                        set_val = string.Format("0x{0:X2}u | 0x{1:X2}u", staticVal, value);
                    else
                        set_val = string.Format("0x{0:X2}u", value);
                }
                else
                    set_val = string.Format("0x{0:X2}u", staticVal);
            }
            string result = String.Format("CY_SET_REG8((void CYXDATA *){0}, {1});", address, set_val);
            return result;
        }
    }
}
