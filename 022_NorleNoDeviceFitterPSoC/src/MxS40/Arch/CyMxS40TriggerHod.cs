/*
 * Turns the device's trigger map into routable permute blocks, records which routes the router
 * uses through them, and emits trigger mux setup code and defines. One permute is named per
 * trigger group. Connection generation wires every group's outputs first, merging alternative
 * destinations into one net, and only then wires group inputs, so group-output nets and merged
 * names already exist. During routing, ApplySwitch stores the switch feeding each group input and
 * pairs it with each used output in m_config. Code and header generation build mux calls and
 * defines from m_config once, on first use, so they must run after routing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.MxS40.Router;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    /// <summary>
    /// Hod for the chip's trigger groups: each group becomes a permute whose ports follow the
    /// device trigger map, and its routed use becomes Cy_TrigMux_Connect calls.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("4CC1B45C-26D0-47E9-B355-0B1EEBEC7F10")]
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    class CyMxS40TriggerHod : CyHod, ICySjArchMember, ICyCodeGenerator, ICyPkCgSpecialCell
    {
        #region Constants

        /// <summary>
        /// Permute port names are these prefixes plus a zero-based index, e.g. in_0 and out_3;
        /// ApplySwitch parses the index back out using the same prefixes.
        /// </summary>
        const string NAME_PREFIX_SIG_IN      = "in_";
        const string NAME_PREFIX_SIG_OUT     = "out_";
        const string NAME_PREFIX_PERMUTE     = "tr_group_permute_";
        /// <summary>
        /// Switch ends with this suffix are limit resources; ApplySwitch claims them without
        /// recording anything, and strips the suffix when parsing an output index.
        /// </summary>
        const string NAME_SUFFIX_LIMIT       = "_limit";

        /// <summary>
        /// A trigger map entry with this block name refers to another trigger group: its output
        /// signal feeds a group input, and its input signal is fed by a group output.
        /// </summary>
        const string NAME_INTERNAL_BLK      = "TR_GROUP";
        const string NAME_INTERNAL_SIG_OUT  = "output";
        const string NAME_INTERNAL_SIG_IN   = "input";

        // Level selected trigger type
        const string TRIGGER_TYPE_LEVEL = "TRIGGER_TYPE_LEVEL";
        // Edge selected trigger type
        const string TRIGGER_TYPE_EDGE = "TRIGGER_TYPE_EDGE";

        #endregion

        #region Constructors

        public CyMxS40TriggerHod(CyHod owner, CyPkLocation loc) : base(owner, loc) { }

        protected CyMxS40TriggerHod(CyArchiver ar) : base(ar) { }

        #endregion

        #region Helpers

        static string InputSignalName(int idx)
        {
            return NAME_PREFIX_SIG_IN + idx;
        }

        static string OutputSignalName(int idx)
        {
            return NAME_PREFIX_SIG_OUT + idx;
        }

        /// <summary>
        /// Also the permute block name; ApplySwitch recovers the group index from the text after
        /// the prefix, e.g. tr_group_permute_2 gives 2.
        /// </summary>
        static string PermuteName(int idx)
        {
            return NAME_PREFIX_PERMUTE + idx;
        }

        #endregion

        #region ICySjArchMember Members

        /// <summary>
        /// Indexed by trigger group: the switch that routed a net into that group's permute input,
        /// replaced if another one arrives later.
        /// </summary>
        CySjRoutedSwitch[] m_inputSwitchs;
        /// <summary>
        /// Key "group,output" maps to (group, input index, output index) for each used permute
        /// output; a later route through the same output replaces the entry. All code generation
        /// reads this.
        /// </summary>
        Dictionary<string, Tuple<int, int, int>> m_config = new Dictionary<string, Tuple<int, int, int>>();

        /// <summary>
        /// Must run before ApplySwitch, because it allocates m_inputSwitchs with one slot per
        /// group; the returned names match the permutes created in GenerateConnectionsForArch.
        /// </summary>
        public IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
        {
            m_inputSwitchs = new CySjRoutedSwitch[((DralaLix)DB.MappedDesign).Chip.DeviceNode.DeviceParams.TriggerMap.Count];
            var triggerGroups = ((DralaLix)DB.MappedDesign).Chip.DeviceNode.DeviceParams.TriggerMap;

            var ret = new string[triggerGroups.Count];
            for (int i = 0; i < triggerGroups.Count; i++)
            {
                ret[i] = PermuteName(i);
            }
            return ret;
        }

        public void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
        {
            // Maps the name of a net merged away while wiring outputs to the surviving net's name,
            // so input wiring can still find it by its original name.
            var remappedNames = new Dictionary<string, string>();

            var device = ((DralaLix)DB.MappedDesign).Chip.DeviceNode;
            var deviceParams = device.DeviceParams;
            var triggerGroups = deviceParams.TriggerMap;
            var permutes = new CySjPermute[triggerGroups.Count];
            for (int trGrpIdx = 0; trGrpIdx < triggerGroups.Count; trGrpIdx++)
            {
                // First pass: one permute per group, with one port slot per output entry of the
                // trigger map.
                var permute = permutes[trGrpIdx] = parent.CreatePermute(PermuteName(trGrpIdx), triggerGroups[trGrpIdx].Outputs.Length);
                ConnectTriggerOutputs(arch, parent, permute, trGrpIdx, remappedNames);
            }

            //  Now we need to come back to the inputs of the trigger group
            //  and connect in the outputs that we have already connected to just above.
            //  We must do the connection here, after we have defined all of the Permutes above,
            //  which we would be trying to connect and would not be defined yet.
            for (int trGrpIdx = 0; trGrpIdx < triggerGroups.Count; trGrpIdx++)
            {
                var permute = permutes[trGrpIdx];
                ConnectTriggerInputs(arch, permute, trGrpIdx, remappedNames);
                // Permutes whose HasInputAndOutputConnections is false are removed from the parent
                // and take no part in routing.
                if (!permute.HasInputAndOutputConnections)
                {
                    parent.Permutes.Remove(permute.Name);
                }
            }
        }

        /// <summary>
        /// Routing callback for each switch of a routed signal. Returns true when the switch is a
        /// limit or a permute end and false otherwise. For a given group, the switch into the
        /// permute input must be applied before the switch out of a permute output, or no m_config
        /// entry is recorded.
        /// </summary>
        public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
        {
            if (sw.To.EndsWith(NAME_SUFFIX_LIMIT))
                return true; // don't touch limits

            // A switch leaving a permute marks a used output: the group comes from the first
            // FromPath element and the output index from sw.From.
            if (from && sw.FromPath.Length > 0 && sw.FromPath[0].StartsWith(NAME_PREFIX_PERMUTE))
            {
                // Connecting from Permute to a Trigger Group input - we can't make that connection now, since we don't know which Permute we needed
                // However, since this connection must eventually be made, we can store a reference to this route,
                // and examine it later, near the end of `AppendInitString', when we know the outputs.

                int groupIdx = int.Parse(sw.FromPath[0].Substring(NAME_PREFIX_PERMUTE.Length));

                // Length argument for Substring: the digits between out_ and an optional _limit.
                // Example: out_3 gives 5-4=1 and out_3_limit gives 11-(4+6)=1, both reading "3".
                var outputNetEndIdx = sw.From.EndsWith(NAME_SUFFIX_LIMIT) ? sw.From.Length - (NAME_PREFIX_SIG_OUT.Length + NAME_SUFFIX_LIMIT.Length) : sw.From.Length - NAME_PREFIX_SIG_OUT.Length;
                
                int outputIdx = int.Parse(sw.From.Substring(NAME_PREFIX_SIG_OUT.Length, outputNetEndIdx));

                var inputSwitch = m_inputSwitchs[groupIdx];
                // With no stored input switch for this group, the output use is not recorded, yet
                // the switch is still claimed by the return true below.
                if (inputSwitch != null)
                {
                    // Example: an input switch ending at in_2 with output 3 of group 1 records key
                    // "1,3" as (1, 2, 3).
                    int inputIdx = int.Parse(inputSwitch.To.Substring(NAME_PREFIX_SIG_IN.Length));
                    m_config[$"{groupIdx},{outputIdx}"] = Tuple.Create(groupIdx, inputIdx, outputIdx);
                    return true;
                }
            }
            else if (!from && sw.ToPath.Length > 0 && sw.ToPath[0].StartsWith(NAME_PREFIX_PERMUTE))
            {
                // Connecting a resource (likely a direct net, but could be anything else - we'll need to figure it out 
                // later) to a Trigger Group input. 

                int groupIdx = int.Parse(sw.ToPath[0].Substring(NAME_PREFIX_PERMUTE.Length));
                // Only the latest switch into a group's input is kept; it is paired with outputs
                // as their switches are applied.
                m_inputSwitchs[groupIdx] = sw;
            }
            else
            {
                // Not a permute switch, so it is left to another member.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Terminals are never handled here.
        /// </summary>
        public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term, bool routeSuccess)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Adds one permute input, in_i, for each trigger map input whose net can be found; inputs
        /// without a net get no port, so port indices always equal trigger map indices.
        /// </summary>
        void ConnectTriggerInputs(CySjArch arch, CySjPermute permute, int trGrpIdx, Dictionary<string, string> remappedNames)
        {
            var device = ((DralaLix)DB.MappedDesign).Chip.DeviceNode;
            var deviceParams = device.DeviceParams;
            var triggerGroup = deviceParams.TriggerMap[trGrpIdx];

            for (int i = 0; i < triggerGroup.Inputs.Length; i++)
            {
                var input = triggerGroup.Inputs[i].Item1;
                CySjNet net = null;

                // PERI sources use the chip's direct net for that signal.
                if ("PERI" == input.FFB)
                {
                    net = CyMxS40SjArchGenerator.GetDirectNet(arch, input, "chip");
                }
                else if (input.FFB == NAME_INTERNAL_BLK && input.Signal == NAME_INTERNAL_SIG_OUT)
                {
                    // input mapped to an output on the trigger group

                    var remappedName = input.ToString();
                    // This names another group's output; if ConnectTriggerOutputs merged that net
                    // away, follow the remapping to the surviving net.
                    if (remappedNames.TryGetValue(remappedName, out string remappedNetName))
                        remappedName = remappedNetName;

                    // Looked up in the permute's owner, so it shares the net ConnectTriggerOutputs
                    // created under the same name; created here if that group has no such net.
                    if (!permute.Owner.Nets.TryGetValue(remappedName, out net))
                    {
                        net = permute.Owner.CreateNet(remappedName);
                    }
                }
                else
                {
                    CyPkFFBLocation.FFBType ffb;
                    CySjTerm ffbTerm = null;
                    // UDB entries never use a fixed-function term; they, names that are not an FFB
                    // type, and blocks without a term fall back to the DSI location.
                    if(Enum.TryParse(input.FFB, out ffb) && ffb != CyPkFFBLocation.FFBType.UDB)
                    {
                        ffbTerm = CyMxS40SjArchGenerator.GetFFBTerm(arch, ffb, input.Inst, input.Signal, input.Wire);
                    }

                    if(ffbTerm != null)
                    {
                        net = ffbTerm.Net;
                    }
                    else
                    {
                        // When neither a term nor a DSI location yields a net, net stays null and
                        // no input port is added.
                        var loc = deviceParams.LocationOnDSI(input.FFB, input.Inst, input.Signal, input.Wire);
                        if(loc != null)
                        {
                            var term = CyMxS40SjArchGenerator.GetDsiTerm(arch, deviceParams, loc);
                            if (term != null)
                            {
                                net = term.Net;
                            }
                        }
                        else
                        {
                            CyM0S8TriggerHod.IsZeroInput(input);
                        }
                    }
                }

                if (net != null)
                {
                    permute.AddInput(InputSignalName(i), net);
                }
            }
        }
        /// <summary>
        /// Adds one permute output, out_i, per output slot of the group. A slot lists alternative
        /// destinations; all nets found for them are merged so the slot drives a single net.
        /// </summary>
        void ConnectTriggerOutputs(CySjArch arch, CySjBlockType parent, CySjPermute permute, int trGrpIdx, Dictionary<string, string> remappedNames)
        {
            var device = ((DralaLix)DB.MappedDesign).Chip.DeviceNode;
            var deviceParams = device.DeviceParams;
            var triggerGroup = deviceParams.TriggerMap[trGrpIdx];

            for (int i = 0; i < triggerGroup.Outputs.Length; i++)
            {
                CySjNet net = null;

                for (int j = 0; j < triggerGroup.Outputs[i].Count; j++)
                {
                    var output = triggerGroup.Outputs[i][j].Item1;
                    CySjNet outputNet = null;
                    if ("PERI" == output.FFB)
                    {
                        outputNet = CyMxS40SjArchGenerator.GetDirectNet(arch, output, "chip");
                    }
                    else if(output.FFB == NAME_INTERNAL_BLK && output.Signal == NAME_INTERNAL_SIG_IN)
                    {
                        // Destination is another group's input: the net is named after this
                        // group's own output i, the same name ConnectTriggerInputs looks up for
                        // the consuming group.
                        var input = new CyFixedFunction(NAME_INTERNAL_BLK, trGrpIdx, NAME_INTERNAL_SIG_OUT, i);
                        var remappedName = input.ToString();
                        if (!permute.Owner.Nets.TryGetValue(remappedName, out outputNet))
                        {
                            outputNet = permute.Owner.CreateNet(remappedName);
                        }
                    }
                    else if(output.FFB == CyPkFFBLocation.FFBType.TCPWM.ToString() &&
                        output.Signal == "tr_in")
                    {
                        //  For TCPWM, the trigger is to the trigger input, which doesn't show up in the
                        //  block hierarchy, but which has an associated input in the TCPWM HOD.
                        var tcpwmNetName = output.ToString();
                        // TCPWM trigger inputs get a fresh net in the parent, tied by a term to
                        // the matching input port of the chip's TCPWM instance.
                        outputNet = parent.CreateNet(tcpwmNetName);
                        var tcpwmInst = arch.GetBlockType("chip").Insts[CyPkFFbHod.GetName(CyPkFFBLocation.FFBType.TCPWM)];
                        tcpwmInst.CreateTerm(tcpwmInst.Block.Ports[CyM0S8TCPWMHod.GetHodInputName(output.Inst, output.Wire)], outputNet);
                    }
                    else
                    {
                        CyPkFFBLocation.FFBType ffb;
                        CySjTerm ffbTerm = null;
                        // Same fallback as for inputs: fixed-function term unless UDB, else the
                        // DSI term; otherwise outputNet stays null.
                        if (Enum.TryParse(output.FFB, out ffb) && ffb != CyPkFFBLocation.FFBType.UDB)
                        {
                            ffbTerm = CyMxS40SjArchGenerator.GetFFBTerm(arch, ffb, output.Inst, output.Signal, output.Wire);
                        }

                        if (ffbTerm != null)
                        {
                            outputNet = ffbTerm.Net;
                        }
                        else
                        {
                            var loc = deviceParams.LocationOnDSI(output.FFB, output.Inst, output.Signal, output.Wire);
                            if (loc != null)
                            {
                                var term = CyMxS40SjArchGenerator.GetDsiTerm(arch, deviceParams, loc);
                                if (term != null)
                                {
                                    outputNet = term.Net;
                                }
                            }
                        }
                    }

                    // The first destination that yields a net becomes the slot's net; later,
                    // different nets are merged into it.
                    if (net == null)
                    {
                        net = outputNet;
                    }
                    else if (outputNet != null && outputNet != net)
                    {
                        net.Merge(outputNet);
                        // Record the merged-away name so group inputs that refer to it by name
                        // still reach the surviving net.
                        remappedNames[outputNet.Name] = net.Name;
                    }
                }

                // Slots with no usable destination get no port.
                if (net != null)
                {
                    permute.AddOutput(OutputSignalName(i), net);
                }
            }
        }

        #region ICyCodeGenerator Members

        public IEnumerable<string> GetRequiredHeaderIncludes()
        {
            // The header is only needed when at least one routed trigger connection was recorded.
            if (m_config.Count > 0)
                yield return "trigmux/cy_trigmux.h";
        }

        public void AppendInitString(StringBuilder ret, StringBuilder post, string indent)
        {
            // Built on the first call of either this or GenerateHeader and reused afterwards.
            if (m_initCode == null)
                SetupInitliazationCode();

            foreach (var code in m_initCode)
                ret.Append(indent).AppendLine(code);
            if (m_initCode.Count > 0)
                ret.AppendLine();
        }

        #endregion

        #region ICyPkCgSpecialCell Members

        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // Shares the cached result with AppendInitString. Dictionary.Add throws if cgDict
            // already holds one of these keys.
            if (m_defines == null)
                SetupInitliazationCode();

            foreach (var define in m_defines)
            {
                cgDict.Add(define.Key, define.Value);
            }
        }

        /// <summary>
        /// Filled together by SetupInitliazationCode and then kept: later changes to m_config are
        /// not reflected.
        /// </summary>
        Dictionary<string, string> m_defines;
        List<string> m_initCode;

        /// <summary>
        /// Builds mux calls from m_config in two passes: first it finds group outputs that feed
        /// another group's recorded input, then emits one Cy_TrigMux_Connect per entry. Last, it
        /// adds instance defines for the first destination of every output slot of every group.
        /// </summary>
        void SetupInitliazationCode()
        {
            m_defines = new Dictionary<string, string>();
            m_initCode = new List<string>();

            // The chip comes from Design here, while block and connection generation use
            // DB.MappedDesign.
            var chip = (CyPkChip)Design.Chip;
            var device = chip.DeviceNode;
            var triggerGroups = chip.DeviceNode.DeviceParams.TriggerMap;

            if (m_config.Count > 0)
            {
                m_initCode.Add("/* Perform Trigger Mux configuration */");
            }

            // Each (group, output) pair whose output feeds a recorded input of another group,
            // taken from that TR_GROUP input's instance and wire.
            var grpsInDirectUse = new HashSet<Tuple<int, int>>();
            foreach (var config in m_config.Values)
            {
                int trGrpIdx = config.Item1;
                int inputIdx = config.Item2;
                var input = triggerGroups[trGrpIdx].Inputs[inputIdx].Item1;

                if (input.FFB == NAME_INTERNAL_BLK)
                {
                    //  This will always reference the first output in the output list for the group; if the group is used in
                    //  'direct' mode by more than one rounting connection, we'll see that here as duplicate entries.
                    grpsInDirectUse.Add(Tuple.Create(input.Inst, input.Wire));
                }
            }

            // For each route, the group/output index to trigger input index mapping
            foreach (var config in m_config.Values)
            {
                int trGrpIdx = config.Item1;
                int inputIdx = config.Item2;
                int outputIdx = config.Item3;
                var triggerGroup = triggerGroups[trGrpIdx];

                var input = triggerGroup.Inputs[inputIdx];
                var inputFF = input.Item1;

                // Only the first destination of the output slot defines the output signal name and
                // its trigger type.
                var output = triggerGroup.Outputs[outputIdx][0];
                var outputFF = output.Item1;

                // SAS names for both ends; both are needed to form the define names.
                var inputSignal = GetSasTriggerSignal(device, inputFF);
                var outputSignal = GetSasTriggerSignal(device, outputFF);

                // If either name is missing, already reported by GetSasTriggerSignal, this entry
                // produces no call and no define.
                if (inputSignal != null && outputSignal != null)
                {
                    var inputDefineName = GetTriggerDefineName(trGrpIdx, inputSignal, true);
                    var outputDefineName = GetTriggerDefineName(trGrpIdx, outputSignal, false);
                    string triggerType;

                    //  There is a special case where the trigger group is used directly. In this case, we don't have a proper block
                    //  for the input, and don't follow the specific input wire back, and we don't have a user-selected trigger type
                    //  to use. Instead, we use a trigger type that passes through both edges and levels.
                    if (grpsInDirectUse.Contains(Tuple.Create(trGrpIdx, outputIdx)))
                    {
                        triggerType = TRIGGER_TYPE_LEVEL;
                    }
                    else
                    {
                        //  Follow the input back until it leads to one of the other blocks. As early as we could detect this (when building the 
                        //  configuration dictionary) we didn't actually know yet if we would need this trigger group in 'direct' connect mode.
                        //  Since we can't modify it at this point, we have to handle the block connection chain at this time.
                        while (input.Item1.FFB == CyMxS40TriggerHod.NAME_INTERNAL_BLK)
                        {
                            //  In this case, figure out which grp/output this input leads to, and use that.
                            var grp = input.Item1.Inst;
                            var wire = input.Item1.Wire;
                            var key = $"{grp},{wire}";
                            // Hop to the source group: its m_config entry under "grp,wire" gives
                            // the input index used there, or input 0 if that output was not
                            // recorded. Example: TR_GROUP instance 1 wire 3 with entry "1,3" = (1,
                            // 2, 3) continues at group 1 input 2.
                            int outputIdxTemp = m_config.TryGetValue(key, out Tuple<int, int, int> t) ? t.Item2 : 0;
                            input = triggerGroups[grp].Inputs[outputIdxTemp];
                        }

                        var inputNetSignal = GetSasTriggerSignal(device, input.Item1);
                        if (null == inputNetSignal)
                        {
                            // Resort to edge if no input signal was found
                            triggerType = TRIGGER_TYPE_EDGE;
                        }
                        else if ("PERI" != input.Item1.FFB)
                        {
                            // Non-PERI source: the type constant is named from the traced source's
                            // block and signal.
                            triggerType = GetTriggerType(input, output, inputNetSignal.Item1, inputNetSignal.Item3, chip);
                        }
                        else
                        {
                            // PERI source: the type constant is named from the output's block and
                            // signal instead.
                            triggerType = GetTriggerType(input, output, outputSignal.Item1, outputSignal.Item3, chip);
                        }
                    }

                    // One call per recorded (group, output), connecting the input define to the
                    // output define with inversion disabled.
                    m_initCode.Add(
                        $"(void)Cy_TrigMux_Connect({inputDefineName}, {outputDefineName}, CY_TR_MUX_TR_INV_DISABLE, {triggerType});");

                    // Only the input end gets its define here; output defines come from the loop
                    // below, for every slot whether routed or not.
                    TryGenerateInstDefineForTrigger(chip, inputFF, inputDefineName);
                }
            }

            // Generate instance defines for the outputs 
            for (int trigGrpIdx = 0; trigGrpIdx < triggerGroups.Count; ++trigGrpIdx)
            {
                foreach (var output in triggerGroups[trigGrpIdx].Outputs)
                {
                    var outputff = output[0].Item1;
                    var outputSignal = GetSasTriggerSignal(device, outputff);
                    var outputDefineName = GetTriggerDefineName(trigGrpIdx, outputSignal, false);
                    TryGenerateInstDefineForTrigger(chip, outputff, outputDefineName);
                }
            }   
        }

        /// <summary>
        /// Returns the SAS tuple whose first and third items serve as block and signal names. UDB
        /// tr_udb signals are built directly with -1 as the second item; other names are looked up
        /// by their string form, and a missing name is reported and yields null.
        /// </summary>
        static Tuple<string, int, string, int> GetSasTriggerSignal(ICyDcDevice device, CyFixedFunction function)
        {
            if (function.FFB == CyPkFFBLocation.FFBType.UDB.ToString() &&
                function.Signal == "tr_udb")
            {
                return Tuple.Create(function.FFB, -1, function.Signal, function.Wire);
            }
            Tuple<string, int, string, int> value;
            var name = function.ToString();
            if (!device.DeviceParams.SignalNameMap.TryGetValue(name, out value))
            {
                cdf.CannotFindSignalName(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, name);
            }
            return value;
        }

        /// <summary>
        /// Example: group 2 as input gives TRIG2_IN_ followed by the flattened SAS name; outputs
        /// use _OUT_ instead.
        /// </summary>
        static string GetTriggerDefineName(int groupIdx, Tuple<string, int, string, int> sasSignal, bool input)
        {
            var rtlName = CyDcDeviceParams.FlattenSasSignalName(sasSignal);
            if (!input)
                return $"TRIG{groupIdx}_OUT_{rtlName}";
            return $"TRIG{groupIdx}_IN_{rtlName}";
        }

        //
        // Determines the trigger type parameter based on input and output 
        // trigger types
        private static string GetTriggerType(Tuple<CyFixedFunction, CyTriggerGroup.TriggerType> input, 
                        Tuple<CyFixedFunction, CyTriggerGroup.TriggerType> output, string block, string signal, CyPkChip chip)
        {
            // Trigger map types are the defaults; a placed cell may narrow either one to a single
            // type.
            CyTriggerGroup.TriggerType typeIn = input.Item2;
            CyTriggerGroup.TriggerType typeout = output.Item2;

            TryUpdateTriggerTypeFromCell(input.Item1, chip, ref typeIn);
            TryUpdateTriggerTypeFromCell(output.Item1, chip, ref typeout);

            // Type constants are uppercase; e.g. block tcpwm and signal tr_out0 give
            // TRIGGER_TYPE_TCPWM_TR_OUT0.
            block = block.ToUpper();
            signal = signal.ToUpper();

            // Kept when the two types cannot be reconciled, or when typeIn matches no case below.
            string typeName = TRIGGER_TYPE_EDGE;

            switch (typeIn)
            {
                case CyTriggerGroup.TriggerType.Edge:
                case CyTriggerGroup.TriggerType.Level:
                    // An Edge or Level source connects only to a destination that accepts Both or
                    // the same type; otherwise an error is reported and the edge constant is
                    // returned.
                    if (CyTriggerGroup.TriggerType.Both == typeout || typeIn == typeout)
                    {
                        typeName = $"TRIGGER_TYPE_{block}_{signal}";
                    }
                    else
                    {
                        cdf.UnableToConnectLevelEdgeTrigger(
                            CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, input.Item1.ToString(),
                            output.Item1.ToString());
                    }                    
                    break;
                case CyTriggerGroup.TriggerType.Both:                    
                    // A source offering Both follows the destination: Both gives the __LEVEL
                    // variant, otherwise the enum name is appended as written, e.g. __Edge.
                    typeName = (typeout == CyTriggerGroup.TriggerType.Both) 
                                ? $"TRIGGER_TYPE_{block}_{signal}__LEVEL"
                                : $"TRIGGER_TYPE_{block}_{signal}__{typeout.ToString()}";
                    break;
            }
            return typeName;
        }

        /// <summary>
        /// Overrides triggerType with the type that the cell placed on this block instance reports
        /// for the signal, if it implements ICyCustomTriggerType and reports something other than
        /// Both; otherwise leaves it unchanged.
        /// </summary>
        private static void TryUpdateTriggerTypeFromCell(CyFixedFunction ff, CyPkChip chip, ref CyTriggerGroup.TriggerType triggerType)
        {
            CyPkFFBLocation.FFBType ffb;
            if (Enum.TryParse(ff.FFB, out ffb))
            {
                CyPkFixedFunctionBlockBox block = chip.GetFFBAt(ffb, ff.Inst);
                if (block != null)
                {
                    var cell = block.Carrying as ICyCustomTriggerType;
                    if (cell != null)
                    {
                        var cellType = cell.GetTriggerType(ff.Signal);
                        if(cellType != CyTriggerGroup.TriggerType.Both)
                        {
                            triggerType = cellType;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This generates an instance define for the cell paired with the signal passed.  The only caveat here 
        /// is that it will generate the definition against the first cell, e.g. tcpwm_0_
        /// </summary>
        private void TryGenerateInstDefineForTrigger(CyPkChip chip, CyFixedFunction function, string target)
        {
            CyPkFFBLocation.FFBType ffb;
            if (Enum.TryParse(function.FFB, out ffb))
            {
                CyCarrier block;
                // CPUSS signals starting with dw are found among the DRQ boxes rather than the
                // fixed-function blocks.
                if (CyPkFFBLocation.FFBType.CPUSS == ffb &&
                    function.Signal.StartsWith("dw", StringComparison.Ordinal))
                {
                    // For the CPUSS we need to special case this, because the routing reference is the element name and bytes from an
                    // alias.  This is different than our internal representation, where we use the block / inst number.  So in
                    // the treemux connection we have the DRQ_INFO() value, but in our fixed function reference we have the cpuss
                    // wire number and TR_GROUP_DW_INFO()/DW_RANGE value.
                    var cpuss = Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m4cpuss");
                    // Channels per dw block, from the m4cpuss parameter; the box index is block *
                    // width + wire, e.g. width 8, block 1, wire 3 gives box 11.
                    int width = Int32.Parse(cpuss.GetParameterValueDie(0, "DW.CH_NR"));
                    int blockNum = CyMxS40DrqHod.GetBlockIdxFromSignalName(function.Signal);
                    block = chip.DRQs[0].GetDrqBox(blockNum*width + function.Wire);
                    string newSignal = function.Signal;
                    // Drop a leading dwN_ prefix, e.g. dw1_tr_in becomes tr_in, so the define uses
                    // the signal name without the block number.
                    if (Regex.IsMatch(newSignal, @"^dw\d+_"))
                        newSignal = newSignal.Substring(newSignal.IndexOf('_') + 1);
                    function = new CyFixedFunction(function.FFB, function.Inst, newSignal);
                }
                else
                {
                    if (CyPkFFBLocation.FFBType.TCPWM == ffb &&
                        "tr_in" == function.Signal)
                    {
                        // TCPWM trigger inputs get no define.
                        return;
                    }

                    block = chip.GetFFBAt(ffb, function.Inst);
                }
                if (block != null)
                {
                    var comp = block.Carrying as CyCell;
                    if (comp != null)
                    {
                        var hierName = CyRTLUtils.ConvertRTLNameToHierName(((CyComp)comp).Name);
                        // Multi-wire signals include the wire number, e.g. tr_out with wire 2
                        // becomes tr_out_2.
                        var signal = function.IsSingleWire
                            ? function.Signal
                            : $"{function.Signal}_{function.Wire}";
                        var define = hierName + "__" + signal.ToUpperInvariant();
                        // Taken names get __ plus the first free number from 1, e.g. a second
                        // X__TR_OUT becomes X__TR_OUT__1 and a third X__TR_OUT__2.
                        if (m_defines.ContainsKey(define))
                        {
                            define += "__";
                            for (int i = 1; ; ++i)
                            {
                                if (!m_defines.ContainsKey(define + i))
                                {
                                    define = define + i;
                                    break;
                                }
                            }
                        }
                        // Maps the instance define to the trigger define name; GenerateHeader
                        // later copies these pairs into the header dictionary.
                        m_defines.Add(define, target);
                    }
                }
            }
        }

        #endregion
    }
}
