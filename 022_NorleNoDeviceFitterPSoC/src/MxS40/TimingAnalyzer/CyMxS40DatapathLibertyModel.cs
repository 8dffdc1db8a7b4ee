/*
 * Describes the timing-model view of a datapath cell placed in a UDB, built on the shared UDB
 * component model through overrides. Static sets fix the cell's clock, input and output pin names.
 * TopPortMapping ties hardware port names to those pins, and it places the permutable pins by
 * reading which datapath jacks the routed signals actually use. GetConstrainedPorts renames
 * per-register opcode bits into one flat index. GeneratePlaceholderConfigBits regenerates the
 * cell's bitstream and copies its configuration and opcode sections onto this UDB's registers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;

namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
    class CyMxS40DatapathLibertyModel : CyMxS40UdbCompLibertyModel
    {
        private static readonly HashSet<string> m_clockNames = new HashSet<string> { "clock" };

        /// <summary>
        /// TopPortMapping places each of these input pins under route_dpath_in[jack], using the
        /// jack found by GatherInputOutputMapping, because their hardware input index depends on
        /// routing.
        /// </summary>
        public static string[] PERMUTABLE_INPUTS =
            new string[] 
            { 
                "cs_addr_0", "cs_addr_1", "cs_addr_2", 
                "route_si", "route_ci", "f0_load", "f1_load", "d0_load", "d1_load" 
            };

        protected override ISet<string> ClockNames { get { return CyMxS40DatapathLibertyModel.m_clockNames; } }

        /// <summary>
        /// These output pins are placed the same way under dpath_out[jack]. Registered and
        /// combinatorial variants of each signal are both listed, and MakeOutputNames adds all of
        /// them to OutputNames.
        /// </summary>
        public static string[] PERMUTABLE_OUTPUTS = 
            new string[]
            {
                // registered
                "ce0_reg", "cl0_reg", "z0_reg", "f0_reg",
                "ce1_reg", "cl1_reg", "z1_reg", "f1_reg",
                "ov_msb_reg", "co_msb_reg", "cmsb_reg", "so_reg",
                "f0_bus_stat_reg", "f0_blk_stat_reg", "f1_bus_stat_reg", "f1_blk_stat_reg",
            
                // combinatorial
                "ce0_comb", "cl0_comb", "z0_comb", "f0_comb",
                "ce1_comb", "cl1_comb", "z1_comb", "f1_comb",
                "ov_msb_comb", "co_msb_comb", "cmsb_comb", "so_comb",
                "f0_bus_stat_comb", "f0_blk_stat_comb", "f1_bus_stat_comb", "f1_blk_stat_comb"
            };

        public CyMxS40DatapathLibertyModel(
            CyStaComp comp,
            CyPkUdbLocation udbLoc,
            IList<CyConfigBitsSection> orderedConfigBits,
            CyStaTimingInfo timingParams)
            : base(comp, udbLoc, orderedConfigBits, timingParams)
        {
        }

        protected override string TimingParamGroup { get { return "DP"; } }

        protected override ISet<string> InputNames { get { return CyMxS40DatapathLibertyModel.m_inputNames; } }

        /// <summary>
        /// Static field initializers run in textual order, so PERMUTABLE_INPUTS, declared earlier,
        /// is already set when MakeInputNames runs.
        /// </summary>
        private static readonly HashSet<string> m_inputNames = MakeInputNames();

        /// <summary>
        /// Combines the fixed chained-signal pins with the permutable inputs and the eight parallel
        /// inputs p_in_0 to p_in_7. The set collapses any repeated name.
        /// </summary>
        private static HashSet<string> MakeInputNames()
        {
            var retVal = new HashSet<string>() 
            { 
                BUS_CLK_NAME, CLK_NAME, RESET_NAME, 
                "ce0i", "cl0i", "ce1i", "cl1i", "z0i", "z1i", "ff0i", "ff1i", "cap0i", "cap1i",
                "ci", "sir", "sil", "cfbi", "cmsbi", CLK_EN_NAME };
            retVal.UnionWith(PERMUTABLE_INPUTS);

            for (var i = 0; i < 8; i++)
            {
                var name = "p_in_" + i;
                retVal.Add(name);
            }

            return retVal;
        }

        protected override ISet<string> OutputNames { get { return CyMxS40DatapathLibertyModel.m_outputNames; } }

        private static readonly HashSet<string> m_outputNames = MakeOutputNames();

        private static HashSet<string> MakeOutputNames()
        {
            var retVal = new HashSet<string>()
            { 
                "ce0", "cl0", "ce1", "cl1", "z0", "z1", "ff0", "ff1", "cap0", "cap1",  
                "sol_msb", "cfbo", "sor", "cmsbo", "co_msb" };
            retVal.UnionWith(PERMUTABLE_OUTPUTS);

            for (var i = 0; i < 8; i++)
            {
                var name = "p_out_" + i;
                retVal.Add(name);
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilt on every read, because the permutable entries depend on how this cell's jacks
        /// are routed at that moment.
        /// </summary>
        protected override IDictionary<string, List<string>> TopPortMapping
        {
            get
            {
                var sigJackDict = GatherInputOutputMapping();
                int jack;

                var retVal = new Dictionary<string, List<string>>()
                {
                    { "clk_dpath[0]", MakeList(CLK_NAME) },
                    { "rst_dp_nonret_n[0]", MakeList(RESET_NAME) },
                    { "chained_ce0_in[0]", MakeList("ce0i") },
                    { "chained_cl0_in[0]", MakeList("cl0i") },
                    { "chained_ce1_in[0]", MakeList("ce1i") },
                    { "chained_cl1_in[0]", MakeList("cl1i") },
                    { "chained_z0_in[0]", MakeList("z0i") },
                    { "chained_z1_in[0]", MakeList("z1i") },
                    { "chained_ff0_in[0]", MakeList("ff0i") },
                    { "chained_ff1_in[0]", MakeList("ff1i") },
                    { "chained_cap0_in[0]", MakeList("cap0i") },
                    { "chained_cap1_in[0]", MakeList("cap1i") },
                    { "chained_ci_in[0]", MakeList("ci") },
                    { "chained_sir_in[0]", MakeList("sir") },
                    { "chained_sil_in[0]", MakeList("sil") },
                    { "chained_cfb_in[0]", MakeList("cfbi") },
                    { "chained_cmsb_in[0]", MakeList("cmsbi") },

                    { "chained_ce0_out[0]", MakeList("ce0") },
                    { "chained_cl0_out[0]", MakeList("cl0") },
                    { "chained_ce1_out[0]", MakeList("ce1") },
                    { "chained_cl1_out[0]", MakeList("cl1") },
                    { "chained_z0_out[0]", MakeList("z0") },
                    { "chained_z1_out[0]", MakeList("z1") },
                    { "chained_ff0_out[0]", MakeList("ff0") },
                    { "chained_ff1_out[0]", MakeList("ff1") },
                    { "chained_cap0_out[0]", MakeList("cap0") },
                    { "chained_cap1_out[0]", MakeList("cap1") },
                    { "chained_cmsb_out[0]", MakeList("cmsbo") },
                    { "chained_sol_msb_out[0]", MakeList("sol_msb") },
                    { "chained_cfb_out[0]", MakeList("cfbo") },
                    { "chained_sor_out[0]", MakeList("sor") },
                    { "chained_co_msb_out[0]", MakeList("co_msb") },
                };

                // The parallel buses map one to one by index, for example dpath_po[3] to p_out_3.
                for (int i = 0; i < 8; i++)
                {
                    var dictKey = String.Format("dpath_po[{0}]", i);
                    var dictValue = "p_out_" + i;
                    retVal.AddToList(dictKey, dictValue);
                }

                for (int i = 0; i < 8; i++)
                {
                    var dictKey = String.Format("route_dpath_pi[{0}]", i);
                    var dictValue = "p_in_" + i;
                    retVal.AddToList(dictKey, dictValue);
                }

                // A pin not found on any routed jack falls back to index 0, so every unrouted
                // permutable input is listed under route_dpath_in[0] and one key can collect
                // several pins.
                foreach (var pin in PERMUTABLE_INPUTS)
                {
                    if (!sigJackDict.TryGetValue(pin, out jack))
                    {
                        jack = 0;
                    }
                    var dictKey = String.Format("route_dpath_in[{0}]", jack);
                    retVal.AddToList(dictKey, pin);
                }

                // Outputs use the same fallback: an unrouted output is listed under dpath_out[0].
                foreach (var pout in PERMUTABLE_OUTPUTS)
                {
                    if (!sigJackDict.TryGetValue(pout, out jack))
                    {
                        jack = 0;
                    }
                    var dictKey = String.Format("dpath_out[{0}]", jack);
                    retVal.AddToList(dictKey, pout);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Maps pin names to jack positions on the datapath box. Owned jacks 0 to 5 are read as
        /// inputs and jacks 6 to 11 as outputs, with output indexes shifted down by 6. For example,
        /// a signal on jack 8 whose source port is ce0_reg gives ce0_reg -&gt; 2.
        /// </summary>
        private IDictionary<string, int> GatherInputOutputMapping()
        {
            var retVal = new Dictionary<string, int>();
            var dpBox = m_udb.Dp;
            var i = 0;
            for (; i < 6; i++)
            {
                var jack = dpBox.GetOwnedJackAt(i);
                if (null != jack.Signal)
                {
                    // Only targets on this cell's own mapped component are recorded. If a later
                    // jack reaches the same port name, it overwrites the earlier entry.
                    foreach (var port in jack.Signal.Targets)
                    {
                        if (port.Comp == m_comp.MappedComp)
                        {
                            retVal[(string)port.Name] = i;
                        }
                    }
                }
            }
            // i carries over from the first loop at 6, so this loop covers jacks 6 through 11, and
            // each output is named by the source port of the jack's signal.
            for (; i < 12; i++)
            {
                var jack = dpBox.GetOwnedJackAt(i);
                if (null != jack.Signal)
                {
                    retVal[(string)jack.Signal.Source.Name] = i - 6;
                }
            }
            return retVal;
        }

        static readonly Regex DPATH_OPC = new Regex(@"(?<prefix>csr_udbsng_dpath_opc)(?<regidx>\d+)_(?<field>.+)\[(?<bitidx>\d+)\]", RegexOptions.Compiled);

        /// <summary>
        /// Flattens each opcode-register bit name to one index across registers. For register index
        /// 2, a field whose Width is 3, and bit 1, ctrlBitidx = 2*3+1 = 7, and the register number
        /// drops out of the name. Keys that do not match DPATH_OPC are kept unchanged.
        /// </summary>
        protected override IDictionary<string, bool> GetConstrainedPorts()
        {
            var orig = base.GetConstrainedPorts();
            var copy = new Dictionary<string, bool>(orig);

            // The loop enumerates the original while editing the copy, because a Dictionary cannot
            // be changed while it is being enumerated. Add throws if the flattened name is already
            // present in the copy.
            foreach (KeyValuePair<string, bool> pair in orig)
            {
                var key = pair.Key;
                var opcMatch = DPATH_OPC.Match(key);
                if (opcMatch.Success)
                {
                    var bitidx = int.Parse(opcMatch.Groups["bitidx"].Value);
                    var regidx = int.Parse(opcMatch.Groups["regidx"].Value);
                    var field = opcMatch.Groups["field"].Value;

                    var reg = (CyRegister)Block.GetElementByName("DPATH_OPC" + regidx);
                    // The field is looked up in upper case in the register definition, while the
                    // rewritten key keeps the original case.
                    var fieldObj = reg.GetFieldByName(field.ToUpper());
                    var ctrlBitidx = regidx * (int)fieldObj.Width + bitidx;
                    var newpath = string.Format("{0}_{1}[{2}]", opcMatch.Groups["prefix"].Value, field, ctrlBitidx);

                    copy.Remove(key);
                    copy.Add(newpath, pair.Value);
                }
            }
            return copy;
        }

        /// <summary>
        /// Regenerates the datapath bitstream for this cell alone and folds its configuration and
        /// opcode sections into one section on this UDB's registers.
        /// </summary>
        protected override CyConfigBits GeneratePlaceholderConfigBits()
        {
            var pkg = (CyPkDatapathCell)m_comp.MappedComp;
            var pkUdb = m_udb.Dp;

            var argout_wiring = MakeSigIdxDict(pkg.Ports.Select(p => p.Signal));
            // These six empty slots are passed as the output-port-to-jack argument, and this
            // method does not read them afterwards.
            var argout_OutputPortToJack = new CySignal[] { null, null, null, null, null, null };

            var newBits =
                CyPkDPBox.GeneratePhysicalBitstream(
                pkg,
                argout_wiring,
                argout_OutputPortToJack,
                (string)pkUdb.Name,
                pkUdb);

            // Section 0 is copied against this UDB's DPATH_CFG0 register and section 2 against
            // DPATH_OPC0. The first result is passed into the second copy and replaced by its
            // return value, so a single section is appended.
            var path0Element = m_chip.DeviceNode.RegisterMap.GetElementByFullName(m_udb.GetUDBNameForHW() + "_" + "DPATH_CFG0");
            var pathCfgSection = CopyConfigBits(newBits.GetSectionAt(0), path0Element, null);

            var opc0Element = m_chip.DeviceNode.RegisterMap.GetElementByFullName(m_udb.GetUDBNameForHW() + "_" + "DPATH_OPC0");
            pathCfgSection = CopyConfigBits(newBits.GetSectionAt(2), opc0Element, pathCfgSection);

            var retVal = new CyConfigBits();
            retVal.Append(pathCfgSection);
            return retVal;
        }
    }
}
