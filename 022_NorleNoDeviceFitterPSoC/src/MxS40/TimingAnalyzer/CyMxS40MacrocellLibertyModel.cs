/*
 * Describes the timing-model view of one macrocell in a UDB's PLD, identified by the PLD index and
 * macrocell index taken from its placement location. Pin name sets and TopPortMapping tie the
 * PLD's hardware ports to the macrocell's pins, and the main inputs are placed according to the
 * jacks their routed signals use. GetConstrainedPorts rewrites PLD-specific configuration names
 * into a generic pldx form. GeneratePlaceholderConfigBits rebuilds the PLD bitstream with only
 * this macrocell, forced into its own slot, and spreads the words into a section interleaved by
 * PLD index.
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
    class CyMxS40MacrocellLibertyModel : CyMxS40UdbCompLibertyModel
    {
        /// <summary>
        /// Inside this class this constant hides the base class's clock name, so InputNames,
        /// ClockNames and TopPortMapping all use clock_0.
        /// </summary>
        private const string CLK_NAME = "clock_0";

        internal readonly int PldNum;
        internal readonly int McNum;

        public CyMxS40MacrocellLibertyModel(
            CyStaComp comp,
            CyPkMacroCellLocation mcLoc,
            IList<CyConfigBitsSection> orderedConfigBits,
            CyStaTimingInfo timingParams)
            : base(comp, mcLoc, orderedConfigBits, timingParams)
        {
            PldNum = mcLoc.LogBlkId;
            McNum = mcLoc.MacroCellId;
        }

        /// <summary>
        /// For example, pldIndex 1 gives pld1.
        /// </summary>
        public static string MakeSdfBlockType(int pldIndex)
        {
            return "pld" + pldIndex;
        }

        protected override string TimingParamGroup { get { return "Macrocell"; } }

        protected override string ClkEnParamName { get { return String.Format("{0}_pld{1}_clk_en", TopOrBot, PldNum); } }

        /// <summary>
        /// Returns a new set on each read, unlike the static input and output name sets.
        /// </summary>
        protected override ISet<string> ClockNames { get { return new HashSet<string> { CLK_NAME }; } }

        static readonly Regex PLD_IT = new Regex(@"(?<prefix>csr_udbsng_pld_it)(?<regidx>\d+)(?<postfix>.+)(?<bitidx>\[\d+\])", RegexOptions.Compiled);

        /// <summary>
        /// Every occurrence of pld&lt;PldNum&gt; in a key becomes pldx. If the result also matches
        /// PLD_IT, its bit index is replaced by the register index, so a match with register index
        /// 2 and bit [4] ends as prefix + postfix + [2]. Keys without pld&lt;PldNum&gt; are kept as
        /// they are.
        /// </summary>
        protected override IDictionary<string, bool> GetConstrainedPorts()
        {
            var orig = base.GetConstrainedPorts();

            var copy = new Dictionary<string, bool>(orig);
            var pldPattern = "pld" + PldNum;

            foreach (KeyValuePair<string, bool> pair in orig)
            {
                var key = pair.Key;
                var replacement = key.Replace(pldPattern, "pldx");
                if (key != replacement)
                {
                    var pldPIT = PLD_IT.Match(replacement);
                    if (pldPIT.Success)
                    {
                        replacement = pldPIT.Groups["prefix"].Value + pldPIT.Groups["postfix"].Value + "[" + pldPIT.Groups["regidx"].Value + "]";
                    }

                    // Add throws if the rewritten name is already present in the copy.
                    copy.Remove(key);
                    copy.Add(replacement, pair.Value);
                }
            }
            return copy;
        }

        protected override ISet<string> InputNames { get { return m_inputNames; } }

        private static HashSet<string> m_inputNames = MakeInputNames();

        /// <summary>
        /// Builds twelve each of the main, cpt0 and cpt1 inputs, indexed 0 to 11, plus set, reset,
        /// clock, carry-in and clock enable.
        /// </summary>
        private static HashSet<string> MakeInputNames()
        {
            var retVal = new HashSet<string> { "ap_0", "ar_0", CLK_NAME, "cin", CLK_EN_NAME };

            for (var i = 0; i < 12; i++)
            {
                retVal.Add("main_" + i);
                retVal.Add("cpt0_" + i);
                retVal.Add("cpt1_" + i);
            }

            return retVal;
        }

        protected override ISet<string> OutputNames { get { return m_outputNames; } }

        private static HashSet<string> m_outputNames = new HashSet<string> { "cout", "q", "q_fixed" };

        protected override IDictionary<string, List<string>> TopPortMapping
        {
            get
            {
                var sigJackDict = GatherInputMapping();
                int jack;

                // Reset, set and output ports are indexed by McNum to pick this macrocell's line
                // in the PLD. The q and q_fixed pins share one output port.
                var retVal = new Dictionary<string, List<string>>()
                {
                    { "rst_mc_n[" + McNum + "]", MakeList("ar_0") },
                    { "set_mc_n[" + McNum + "]", MakeList("ap_0") },
                    { "clk_pld[0]", MakeList(CLK_NAME) },
                    { "chained_pld_sel_in[0]", MakeList("cin") },
                    { "chained_pld_sel_out[0]", MakeList("cout") },
                    { "pldx_out[" + McNum + "]", MakeList("q", "q_fixed") },
                 };

                // Each main input goes to route_pldx_in[jack], using the jack from
                // GatherInputMapping, or to index 0 when no routed jack reaches it.
                for (int i = 0; i < 12; i++)
                {
                    var target = "main_" + i;
                    if (!sigJackDict.TryGetValue(target, out jack))
                    {
                        jack = 0;
                    }
                    var dictKey = "route_pldx_in[" + jack + "]";
                    retVal.AddToList(dictKey, target);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Scans the twelve owned jacks of this PLD's box. For each port of this macrocell that a
        /// jack's signal reaches, it records that jack's index under the port name.
        /// </summary>
        private IDictionary<string, int> GatherInputMapping()
        {
            var retVal = new Dictionary<string, int>();
            var labBox = m_udb.GetLabAt(PldNum);

            for (int i = 0; i < 12; i++)
            {
                var jack = labBox.GetOwnedJackAt(i);
                if (null != jack.Signal)
                {
                    foreach (var port in jack.Signal.Targets)
                    {
                        if (port.Comp == m_comp.MappedComp)
                        {
                            retVal[(string)port.Name] = i;
                        }
                    }
                }
            }
            return retVal;
        }

        protected override CyConfigBits GeneratePlaceholderConfigBits()
        {
            var mcCell = (CyPkMacroCell)m_comp.MappedComp;
            var labBox = m_udb.GetLabAt(PldNum);

            // Restored after generation, so the cell keeps the location it had before this call.
            var origLoc = mcCell.Location;

            var padOut2MC = new CyVector<CySignal>();
            // Pads with nulls up to index McNum, so McNum 2 gives three entries.
            while (padOut2MC.Count <= McNum)
                padOut2MC.Add(null);

            // Only signals on ports of the Main port definition form the wiring, with 12 passed as
            // the size.
            var argout_wiring = MakeIdxSigDict(mcCell.Ports.Where(p => p.PortDef == mcCell.MyCompDef.Main).Select(p => p.Signal), 12);

            // The location callback goes through ProvideMcLoc, so the lone macrocell can only take
            // slot McNum.
            var newBits =
                labBox.GeneratePhysicalBitstream(
                    (string)labBox.Name,
                    labBox,
                    new CyPkMacroCell[] { mcCell },
                    padOut2MC,
                    argout_wiring,
                    (m, i) => ProvideMcLoc(McNum, i));

            mcCell.Location = origLoc;

            var origSect = newBits.GetSectionAt(0);

            // The new section has twice as many words and sits on the UDB's register element. Word
            // i of the PLD section goes to slot i*2+PldNum, so with PldNum 1 word 3 lands in slot
            // 7, and this loop does not set the other PLD's slots.
            var modifiedSect = new CyConfigBitsSection(
                origSect.Name,
                m_chip.DeviceNode.RegisterMap.GetElementByFullName(m_udb.GetUDBNameForHW()),
                origSect.Section,
                origSect.WordSize,
                origSect.NumWords * 2,
                origSect.Carrier1);

            for (int i = 0; i < origSect.NumWords; i++)
            {
                modifiedSect.SetWord(i * 2 + PldNum, origSect.GetWord(i));
            }

            var retVal = new CyConfigBits();
            retVal.Append(modifiedSect);

            return retVal;
        }

        /// <summary>
        /// Returns desiredLoc when the search starts at or below it, otherwise -1. For example,
        /// desiredLoc 2 gives 2 for startAt 0 and -1 for startAt 3.
        /// </summary>
        private static int ProvideMcLoc(int desiredLoc, int startAt)
        {
            if (desiredLoc < startAt)
            {
                return -1;
            }
            else
            {
                return desiredLoc;
            }
        }
    }
}
