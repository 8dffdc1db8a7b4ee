/*
 * Generates analog routing code and register values on top of CyPkCodeGen. GenerateAPIForMux
 * handles three kinds of mux. For a constant-controlled mux with one active input, it stores
 * per-input set and unset C statements in the chip's AnalogRoutingResultsSet/Unset tables. For a
 * DSI-controlled hardware mux, it ORs switch bits into the register map. All other muxes go to the
 * base class. GenAmuxFastFuncs reads those same tables to emit, for each Advanced amux, a channel
 * variable plus DisconnectAll and Next C functions and their extern declarations, so the tables
 * must be filled first. PopulateMuxTable adds per-input routing strings through the chip.
 * SetRegForStaticSwitch ORs a switch's bit or mux value into its register.
 */
using System;
using System.Text;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal abstract class CyPkAnalogCodeGen : CyPkCodeGen
    {
        protected CyPkAnalogMgr st;

        protected CyPkAnalogCodeGen(CyPkAnalogMgr mgr, bool isProfiling)
            : base(mgr.MappedDesign, isProfiling)
        {
        }

        /// <summary>
        /// Returns the C function bodies. headerInfo collects the matching extern declarations, one
        /// line each, for every mux processed.
        /// </summary>
        protected override string GenAmuxFastFuncs(string prefix, string indent, out string headerInfo)
        {
            var strBuilder = new StringBuilder();
            headerInfo = "";

            // Gen Amux functions
            // Create functions with the following names 
            // <mux>_DisconnectAll();
            // <mux>_Next();
            foreach (string muxName in Chip.AnalogRoutingResultsSet.Keys)
            {
                // These two keys of the results table are never treated as mux names.
                if (muxName == "Default" || muxName == "Define")
                    continue;
                CyPkCell toUse = Chip.Design.CompMgr.Locate(muxName) as CyPkCell;
                var muxToUse = toUse as CyPkAmuxCell;
                // Names that do not resolve to an amux cell, and amuxes not created with the
                // Advanced API type, get no functions.
                if (muxToUse == null || muxToUse.ApiType != CyPkAmuxCell.CyCreationType.Advanced)
                    continue;
                string muxNameAsHierName = CyRTLUtils.ConvertRTLNameToHierName(muxName);
                // The path count comes from the set table, and the unset table is indexed over the
                // same range, so both need numPaths entries for this mux.
                int numPaths = Chip.AnalogRoutingResultsSet[muxName].Count;
                string currentChannel = muxNameAsHierName + "_curChannel";
                // The generated channel starts at -1, so the first Next call increments it to 0
                // and connects path 0.
                strBuilder.Append(prefix).AppendFormat("int8 {0} = -1;", currentChannel).AppendLine().AppendLine();

                string disconnectSignature = "void " + muxNameAsHierName + "_DisconnectAll(void)";
                headerInfo += string.Format("extern {0};{1}", disconnectSignature, Environment.NewLine);
                headerInfo += string.Format("extern int8 {0};{1}", currentChannel, Environment.NewLine);
                strBuilder.Append(prefix).AppendLine(disconnectSignature);
                strBuilder.Append(prefix).AppendLine("{");
                strBuilder.Append(prefix + indent).AppendFormat("{0} = -1;", currentChannel).AppendLine();

                // DisconnectAll emits the unset statements of every path and resets the channel to
                // -1.
                for (int idx = 0; idx < numPaths; idx++)
                {
                    foreach (string line in Chip.AnalogRoutingResultsUnset[muxName][idx])
                    {
                        strBuilder.Append(prefix + indent).AppendLine(line);
                    }
                }
                strBuilder.Append(prefix).AppendLine("}");
                strBuilder.AppendLine();

                string nextSignature = "void " + muxNameAsHierName + "_Next(void)";
                headerInfo += string.Format("extern {0};{1}", nextSignature, Environment.NewLine);
                strBuilder.Append(prefix).AppendLine(nextSignature);
                strBuilder.Append(prefix).AppendLine("{");
                strBuilder.Append(prefix + indent).AppendFormat("{0}++;", currentChannel).AppendLine();
                strBuilder.Append(prefix + indent).AppendFormat("switch ({0})", currentChannel).AppendLine();
                strBuilder.Append(prefix + indent).AppendLine("{");
                // Pads the switch with cases numPaths+1 through 7. For example, numPaths 3 gives
                // cases 4 to 7. Each padding case assigns its own index without a break, so
                // execution falls through to the wrap-around case. With 7 or more paths no padding
                // is emitted.
                for (int idx = numPaths + 1; idx < 8; idx++)
                {
                    strBuilder.Append(prefix + indent).AppendFormat("case {0}:", idx);
                    strBuilder.AppendLine(" /* to force jump table (not executed) */");
                    strBuilder.Append(prefix + indent + indent).AppendFormat("{0} = {1};", currentChannel, idx).AppendLine();
                }
                // Reaching numPaths, or any unlisted value, wraps the channel to 0 and falls
                // through into case 0. After the last path, Next returns to path 0.
                strBuilder.Append(prefix + indent).AppendFormat("case {0}:", numPaths).AppendLine();
                strBuilder.Append(prefix + indent).AppendLine("default:");
                strBuilder.Append(prefix + indent + indent).AppendFormat("{0} = 0;", currentChannel).AppendLine();
                // Starting prevChan at the last path makes case 0 unset that path. Every later
                // case idx unsets idx-1 before setting idx. For example, with 3 paths: case 0
                // unsets 2 and sets 0, case 1 unsets 0 and sets 1, case 2 unsets 1 and sets 2.
                int prevChan = numPaths - 1;
                for (int idx = 0; idx < numPaths; idx++)
                {
                    strBuilder.Append(prefix + indent).AppendFormat("case {0}:", idx).AppendLine();
                    foreach (string line in Chip.AnalogRoutingResultsUnset[muxName][prevChan])
                    {
                        strBuilder.Append(prefix + indent + indent).AppendLine(line);
                    }
                    foreach (string line in Chip.AnalogRoutingResultsSet[muxName][idx])
                    {
                        strBuilder.Append(prefix + indent + indent).AppendLine(line);
                    }
                    strBuilder.Append(prefix + indent + indent).AppendLine("break;");
                    prevChan = idx;
                }
                strBuilder.Append(prefix + indent).AppendLine("}");
                strBuilder.Append(prefix).AppendLine("}");
                strBuilder.AppendLine();
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Net ties and muxes that are not router mux nets produce nothing here.
        /// </summary>
        protected override void GenerateAPIForMux(
            SortedDictionary<CyRegister, uint> regValues, ICyAnalogCgMux mux, bool isMuxSwitchDouble)
        {
            CyPkRtrMuxNet net = mux as CyPkRtrMuxNet;
            if (net == null)
                return;

            if (net.IsNetTie)
                return;

            // Constant control with one active input: the switches for each input are fixed, and
            // GetStaticMuxSwitches returns one switch list per input index.
            if (mux.MuxCell.OnlyOneInputActive && net.MuxControlType == CyUseCounterType.CONSTANT)
            {
                List<List<CyPkRtrSwitchNode>> outNodes;
                net.GetStaticMuxSwitches(out outNodes);
                // Create an entry for each mux input for this mux
                for (int idx = 0; idx < net.NumMuxInputs; idx++)
                {
                    CyVector<string> setStatements = new CyVector<string>();
                    CyVector<string> unsetStatements = new CyVector<string>();

                    CyPkRtrNet input = net.GetMuxInput(idx);
                    // Null inputs are skipped, leaving that index's table entries as they were.
                    if (input == null)
                        continue;
                    List<CyPkRtrSwitchNode> switches = outNodes[idx];
                    foreach (CyPkRtrSwitchNode node in switches)
                    {
                        // Virtual nodes have no hardware bit, so they add no statements and no
                        // device-specific config.
                        if (node.IsVirtual)
                            continue;
                        CyAnalogInfoBase info = node.Info;
                        setStatements.Add(info.PrintSet(RegMap));
                        unsetStatements.Add(info.PrintUnset(RegMap));
                        DoDeviceSpecificSwitchConfig(node, net, regValues);
                    }
                    // Keyed by mux cell name and input index. GenAmuxFastFuncs later turns these
                    // lists into the Next and DisconnectAll bodies.
                    Chip.AnalogRoutingResultsSet[mux.MuxCell.Name][idx] = setStatements;
                    Chip.AnalogRoutingResultsUnset[mux.MuxCell.Name][idx] = unsetStatements;
                }
                return;
            }
            if (net.MuxControlType == CyUseCounterType.DSI)
            {
                // Set the control bit for hw routing of this mux
                var hard = net as CyPkRtrHwMuxNet;
                // For each non-null input, the hardware-controlled switch's HwInfo bit is set.
                // Special IO switches skip that bit, but their muxed solution is still configured
                // below.
                for (int idx = 0; idx < hard.NumMuxInputs; idx++)
                {

                    CyPkRtrNet input = hard.GetMuxInput(idx);
                    if (input == null)
                        continue;
                    CyPkRtrSwitchNode node = hard.GetHwControlledSwitch(idx);
                    if (node == null)
                        continue;

                    if (!node.IsSpecialIOSwitch)
                    {
                        CyAnalogInfoBase info = node.HwInfo;

                        NorleNo.Common.Base.CyRegister aReg = info.GetRegister(RegMap);
                        if (aReg != null) 
                        {
                            if (!regValues.ContainsKey(aReg))
                            {
                                regValues.Add(aReg, 0);
                            }
                            //setting the register bits for hw routing mux
                            regValues[aReg] |= (uint)(1 << info.Bit);
                        }
                    }
                    // Every real, non-special-IO switch on this input's routed solution is also
                    // set statically.
                    foreach (CyPkRtrNode n in hard.MuxedSolutions[idx])
                    {
                        CyPkRtrSwitchNode sNode = n as CyPkRtrSwitchNode;
                        if (sNode == null || sNode.IsVirtual || sNode.IsSpecialIOSwitch)
                            continue;

                        DoDeviceSpecificSwitchConfig(sNode, hard, regValues);
                        SetRegForStaticSwitch(regValues, sNode);
                    }
                }

                return;
            }
            // Any other control type is handled by the base class.
            base.GenerateAPIForMux(regValues, mux, isMuxSwitchDouble);
        }

        /// <summary>
        /// Special IO switches are ignored. A register missing from the map is first added with 0.
        /// A switch info sets one bit, and a mux info ORs its Val shifted by Bit, so Val 2 at Bit 4
        /// adds 0x20. Any other info type leaves only the zero entry.
        /// </summary>
        protected void SetRegForStaticSwitch(SortedDictionary<CyRegister, uint> regValues, CyPkRtrSwitchNode node)
        {
            if (node.IsSpecialIOSwitch)
                return;

            CyAnalogInfoBase info = node.Info;
            CyRegister reg = info.GetRegister(RegMap);
            if (!regValues.ContainsKey(reg))
            {
                regValues.Add(reg, 0);
            }

            CyAnalogMuxInfo resourceMuxInfo;

            if (info is CyAnalogSwitchInfo)
            {
                regValues[reg] |= (uint) (1 << info.Bit);
            }
            else if (info is CyAnalogMuxInfo)
            {
                resourceMuxInfo = (CyAnalogMuxInfo) info;
                regValues[reg] |= (uint) (resourceMuxInfo.Val << info.Bit);
            }
        }

        /// <summary>
        /// addr and mask stay null and 0. When a switch is given, its set and unset API strings are
        /// stored for input i under the mux cell name.
        /// </summary>
        protected override bool PopulateMuxTable(ICyAnalogCgMux mux, int i, ICyAnalogCgSwitch switchNode, CyMuxSwitchLocation switchSide, out CyRegister addr, out uint mask)
        {
            addr = null;
            mask = 0;
            if (switchNode != null)
            {
                Chip.AddAnalogRoutingInfo(mux.MuxCell.Name, i, GetApiString(switchNode, true), true);
                Chip.AddAnalogRoutingInfo(mux.MuxCell.Name, i, GetApiString(switchNode, false), false);
            }
            return false; // no callback function necessary for static switches
        }
    }
}
