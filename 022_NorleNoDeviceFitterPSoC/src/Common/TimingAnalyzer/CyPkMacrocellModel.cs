/*
 * Builds a timing-library cell description for one placed macrocell and formats its product-term
 * equations as text. The constructor stores the macrocell and its two delay tables and derives the
 * clock delay once, and every clocked arc in GenerateLiberty and GenerateMcOutputArcs adds or
 * subtracts it. GenerateLiberty reads flags from the first configuration section, then writes the
 * input pins and bundles with setup, hold, recovery and removal arcs, the carry-out pin and two
 * output pins. The helpers number port members as "Name_i" in one way, so that arcs point at
 * members the bundles declared. GetMacrocellParams reuses FormatEqn to list the equations and the
 * register mode as key/value pairs.
 */
using System;
using System.Collections.Generic;
using System.Text;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Represents an simple macrocell: macrocell cycle times, routing parameters used, etc.
    /// </summary>
    class CyPkMacrocellModel
    {
        private CyPkMacroCell m_mc;
        /// <summary>
        /// Per-macrocell delays, indexed by CyPkMcParam; every lookup is a direct indexer, so a
        /// missing key throws.
        /// </summary>
        private IDictionary<CyPkMcParam, CyStaDelay> m_mcParam;
        /// <summary>
        /// Clock and reset delays, indexed by CyPkClkRstParam and used for the clock delay and the
        /// clock-enable arcs.
        /// </summary>
        private IDictionary<CyPkClkRstParam, CyStaDelay> m_crParam;
        private readonly string m_modelName;
        #region Flop Parameter Accessors

        #region Calculated Offsets
        /// <summary>
        /// Extra delay on the clock path, set once in the constructor; setup and recovery subtract
        /// its Early part and hold, removal and clock-to-out add its Late part.
        /// </summary>
        private CyStaDelay ClkDelay { get; set; }

        #endregion
        

        #endregion

        /// <summary>
        /// Creates a new macrocell view with the given parameters 
        /// </summary>
        public CyPkMacrocellModel(CyPkMacroCell mc, IDictionary<CyPkMcParam, CyStaDelay> mcParam, IDictionary<CyPkClkRstParam, CyStaDelay> crParam, string modelName)
        {
            m_mc = mc;
            m_mcParam = mcParam;
            m_crParam = crParam;
            m_modelName = modelName;
            // With a routed clock the delay comes from the extclk_clk entry, which must then be
            // present; otherwise it is zero, so the arcs use the bare flop parameters.
            ClkDelay = m_mc.RoutedClockUsed ? m_crParam[CyPkClkRstParam.extclk_clk] : CyStaDelay.Zero;
        }

        /// <summary>
        /// Prints out view's contents in liberty form, using the provided printer
        /// </summary>
        public void GenerateLiberty(ICyLibertyGenerator lib) 
        {
            CyPkCompDefMacroCell compDef = m_mc.MyCompDef;
            lib.BeginGroup("cell", CyLibertyGenerator.MakeValidIdentifier(m_modelName));

            //get some flags
            CyConfigBits cb = m_mc.GetConfigBits();
            CyConfigBitsSection cbs = cb.GetSectionAt(0);
            cbs.GetBit(0, 0);
            bool xorSplit = cbs.GetBit(0, 6);
            bool OEN = cbs.GetBit(0, 1);
            bool XORFB = cbs.GetBit(0, 2);
            // Packs bit 1 as value 1 and bit 2 as value 2, so xorfb runs from 0 to 3; for example
            // bit 1 set and bit 2 clear gives 1.
            int xorfb = (OEN ? 1 : 0) | (XORFB ? 2 : 0);

            bool constVal = cbs.GetBit(0, 5);
            // Any register mode other than COMB counts as a flop, and this adds the setup and hold
            // arcs and the clock-to-output arcs.
            bool usingFlop = (m_mc.RegMode != CyPkMacroCell.RegisterMode.COMB);
            bool invClk = m_mc.IsClockInverted;

            #region Cell pin name strings
            // pin role names
            string main = compDef.Main.Name;
            string ar = compDef.AR.Name;
            string ap = compDef.AP.Name;
            string clk = compDef.Clk.Name;

            string clkEnable = compDef.ClkEnable.Name;

            // fanout-partitioned (special) pins
            string clockPin = clk + "_0";

            // other pins
            string cin = compDef.Cin.Name;
            string pterm0 = compDef.Cpt0.Name;
            string pterm1 = compDef.Cpt1.Name;
            string cout = compDef.Cout.Name;
            string q = compDef.Q.Name;
            // Name of the second output pin, which GenerateMcOutputArcs writes with the same arcs
            // as q.
            string qXorfb = q + "_fixed";
            #endregion

            #region cin
            lib.BeginGroup("pin", cin);
            lib.AttrRaw("direction", "input");

            // flop setup and hold timing arcs
            if (usingFlop && xorfb == 1)
            {
                // Only when xorfb is 1 does cin get flop arcs. Setup is the input path plus flop
                // setup, minus the earliest clock delay, floored at zero: 2.0 + 0.5 - 1.0 = 1.5,
                // but with a clock delay of 3.0 it is -0.5, which becomes 0.
                double setup = Math.Max(0, m_mcParam[CyPkMcParam.selin_DFF].Late + m_mcParam[CyPkMcParam.dff_setup].Late - ClkDelay.Early);
                CyLibertyGenerator.GenTimingArc(lib,
                    invClk ? "setup_falling" : "setup_rising",
                    clockPin, setup, setup);
                // Hold adds the latest clock delay and subtracts the fastest data path: 0.3 - 0.4
                // + 1.0 = 0.9.
                double hold = Math.Max(0, m_mcParam[CyPkMcParam.dff_hold].Late - m_mcParam[CyPkMcParam.selin_DFF].Early + ClkDelay.Late);
                CyLibertyGenerator.GenTimingArc(lib,
                    invClk ? "hold_falling" : "hold_rising",
                    clockPin, hold, hold);
            }

            lib.EndGroup();
            #endregion

            #region pterm0
            lib.BeginGroup("bundle", pterm0);
            // Declares 12 members, cpt0_0 to cpt0_11 for a port named cpt0, unless the port
            // definition has a fixed width.
            GenBundleMembers(lib, compDef.Cpt0, 12);
            lib.AttrRaw("direction", "input");
            lib.EndGroup();
            #endregion

            #region pterm1
            lib.BeginGroup("bundle", pterm1);
            GenBundleMembers(lib, compDef.Cpt1, 12);
            lib.AttrRaw("direction", "input");
            lib.EndGroup();
            #endregion

            #region main
            lib.BeginGroup("bundle", main);
            GenBundleMembers(lib, compDef.Main, 12);
            lib.AttrRaw("direction", "input");

            // flop setup and hold timing arcs
            if (usingFlop)
            {
                // Same setup formula as for cin, but through the sum path (sum_DFF) rather than
                // selin_DFF.
                double setup = Math.Max(0, m_mcParam[CyPkMcParam.sum_DFF].Late + m_mcParam[CyPkMcParam.dff_setup].Late - ClkDelay.Early);
                CyLibertyGenerator.GenTimingArc(lib,
                    invClk ? "setup_falling" : "setup_rising",
                    clockPin, setup, setup);
                double hold = Math.Max(0, m_mcParam[CyPkMcParam.dff_hold].Late - m_mcParam[CyPkMcParam.sum_DFF].Early + ClkDelay.Late);
                CyLibertyGenerator.GenTimingArc(lib,
                    invClk ? "hold_falling" : "hold_rising",
                    clockPin, hold, hold);
            }

            lib.EndGroup();
            #endregion

            #region clock
            lib.BeginGroup("bundle", clk);
            GenBundleMembers(lib, compDef.Clk, 1);
            lib.AttrRaw("direction", "input");
            // Marks the bundle as a clock, so the tool treats arcs with clockPin as related pin as
            // clocked checks.
            lib.AttrBool("clock", true);
            lib.EndGroup();
            #endregion

            #region clkEnable (pass-through clock pin)
            lib.BeginGroup("pin", clkEnable);
            // Setup from in_edgedet, less the early routed edge-clock delay when a routed clock is
            // used and less nothing otherwise, floored at zero.
            double clkEdgeClk = Math.Max(0.0, m_crParam[CyPkClkRstParam.in_edgedet].Late - (m_mc.RoutedClockUsed ? m_crParam[CyPkClkRstParam.extclk_edgeclk].Early : 0));
            lib.AttrRaw("direction", "input");
            CyLibertyGenerator.GenTimingArc(lib,
                invClk ? "setup_falling" : "setup_rising",
                clockPin, clkEdgeClk, clkEdgeClk);
            // Hold is the late routed edge-clock delay, or zero with no routed clock.
            double invClkEdgeClk = m_mc.RoutedClockUsed ? m_crParam[CyPkClkRstParam.extclk_edgeclk].Late : 0;
            CyLibertyGenerator.GenTimingArc(lib,
                invClk ? "hold_falling" : "hold_rising",
                clockPin, invClkEdgeClk, invClkEdgeClk);
            lib.EndGroup();
            #endregion

            #region AR/AP
            // recovery / removal arcs
            double recoveryTime = Math.Max(0, m_mcParam[CyPkMcParam.recovery].Late - ClkDelay.Early);
            // Removal adds the latest clock delay while recovery, above it, subtracts the
            // earliest; both are floored at zero and used by AR and AP alike.
            double removalTime = Math.Max(0, m_mcParam[CyPkMcParam.removal].Late + ClkDelay.Late);

            CyPolarity resetPol;
            // Called only for its polarity; the equation it returns is not used here.
            m_mc.GetReset(out resetPol);

            CyPolarity presetPol;
            m_mc.GetPreset(out presetPol);

            #region AR
            lib.BeginGroup("bundle", ar);
            GenBundleMembers(lib, compDef.AR, 1);
            lib.AttrRaw("direction", "input");
            // Each arc gets the time in one of its two value slots, chosen by reset polarity, and
            // NaN in the other: a POSEDGE reset fills the second slot, any other polarity the
            // first.
            CyLibertyGenerator.GenTimingArc(lib,
                invClk ? "recovery_falling" : "recovery_rising",
                clockPin, resetPol == CyPolarity.POSEDGE ? Double.NaN : recoveryTime, resetPol == CyPolarity.POSEDGE ? recoveryTime : Double.NaN);
            CyLibertyGenerator.GenTimingArc(lib,
                invClk ? "removal_falling" : "removal_rising",
                clockPin, resetPol == CyPolarity.POSEDGE ? Double.NaN : removalTime, resetPol == CyPolarity.POSEDGE ? removalTime : Double.NaN);
            lib.EndGroup();
            #endregion

            #region Ap
            // preset versions...
            lib.BeginGroup("bundle", ap);
            GenBundleMembers(lib, compDef.AP, 1);
            lib.AttrRaw("direction", "input");
            // Same slot choice as for AR, driven by the preset polarity.
            CyLibertyGenerator.GenTimingArc(lib,
                invClk ? "recovery_falling" : "recovery_rising",
                clockPin, presetPol == CyPolarity.POSEDGE ? Double.NaN : recoveryTime, presetPol == CyPolarity.POSEDGE ? recoveryTime : Double.NaN);
            CyLibertyGenerator.GenTimingArc(lib,
                invClk ? "removal_falling" : "removal_rising",
                clockPin, presetPol == CyPolarity.POSEDGE ? Double.NaN : removalTime, presetPol == CyPolarity.POSEDGE ? removalTime : Double.NaN);
            lib.EndGroup();
            #endregion

            #endregion

            #region cout
            lib.BeginGroup("pin", cout);
            lib.AttrRaw("direction", "output");
            // Bit 6 of the first configuration row; when it is clear, cout is declared with no
            // function and no arcs.
            if (xorSplit) 
            {
                // Yields "!cin * (cpt0) + cin * !(cpt1)"; a null product term becomes "1'b0", so
                // with cpt0 missing the first term can never be true.
                string coutValue = String.Format("!{0} * ({1}) + {0} * !({2})", cin,
                    m_mc.Cpt0 != null ? FormatEqn(m_mc, compDef.Cpt0, m_mc.Cpt0) : "1'b0",
                    m_mc.Cpt1 != null ? FormatEqn(m_mc, compDef.Cpt1, m_mc.Cpt1) : "1'b0"
                    );
                lib.AttrString("function", coutValue);
                string relatedPin = GenRelatedPin(compDef.Cpt0, 12) + " " + GenRelatedPin(compDef.Cpt1, 12);
                CyPkMacroCellLocation loc = m_mc.Location;
                // Only block 1, macrocell 3 uses the wide side-mux delay; a null location falls
                // back to narrow.
                bool isWide = (loc != null && loc.LogBlkId == 1 && loc.MacroCellId == 3);
                CyStaDelay logsidemux = m_mcParam[(isWide) ? CyPkMcParam.logsidemux_wide : CyPkMcParam.logsidemux_narrow];
                // Both cout arcs add the same side-mux delay to their own path delay.
                CyStaDelay cpXorDelay1 = m_mcParam[CyPkMcParam.cpt_selout].Add(logsidemux);
                CyLibertyGenerator.GenTimingArc(lib, "combinational", relatedPin, cpXorDelay1, cpXorDelay1);
                CyStaDelay selinOutXorDelay = m_mcParam[CyPkMcParam.selin_selout].Add(logsidemux);
                CyLibertyGenerator.GenTimingArc(lib, "combinational", cin, selinOutXorDelay, selinOutXorDelay);
            }
            lib.EndGroup();
            #endregion

            // Both output pins get identical functions and arcs; only the pin name differs.
            GenerateMcOutputArcs(lib, compDef, xorfb, constVal, usingFlop, invClk, clockPin, cin, q);
            GenerateMcOutputArcs(lib, compDef, xorfb, constVal, usingFlop, invClk, clockPin, cin, qXorfb);

            lib.EndGroup();
        }

        /// <summary>
        /// Prints an output pin of the macrocell with its function and timing arcs
        /// </summary>
        private void GenerateMcOutputArcs(ICyLibertyGenerator lib, CyPkCompDefMacroCell compDef, int xorfb, bool constVal, bool usingFlop, bool invClk, string clockPin, string cin, string q)
        {
            lib.BeginGroup("pin", q);
            lib.AttrRaw("direction", "output");
            if (usingFlop)
            {
                // Clock-to-out adds the clock delay; with a flop no function attribute is written.
                CyStaDelay clkOutDelay = m_mcParam[CyPkMcParam.clk_out].Add(ClkDelay);
                CyLibertyGenerator.GenTimingArc(lib,
                    invClk ? "falling_edge" : "rising_edge",
                    clockPin, clkOutDelay, clkOutDelay);
                CyStaDelay rstOutDelay = m_mcParam[CyPkMcParam.rst_out];
                GenMcAsyncReset(lib, m_mc, rstOutDelay);
            }
            else
            {
                // For xorfb 0 or 1 the function is the main equation XORed with !cin (for 1) or
                // with a constant; for example xorfb 0 with constVal set gives "(eqn) ^ 1". For 2
                // and 3 no function is written.
                if (xorfb == 0 || xorfb == 1)
                {
                    string qValue = String.Format("({0}) ^ {1}",
                        FormatEqn(m_mc, compDef.Main, m_mc.GetMainEqn()),
                        xorfb == 1 ? "!" + cin : (constVal ? "1" : "0"));
                    lib.AttrString("function", qValue);
                }
                CyStaDelay sumOutDelay = m_mcParam[CyPkMcParam.sum_out];
                // The combinational arc lists all main members as related pins, as GenRelatedPin
                // builds them.
                CyLibertyGenerator.GenTimingArc(lib, "combinational", GenRelatedPin(compDef.Main, 12), sumOutDelay, sumOutDelay);
                if (xorfb == 1)
                {
                    CyStaDelay selinOutDelay = m_mcParam[CyPkMcParam.selin_out];
                    CyLibertyGenerator.GenTimingArc(lib, "combinational", cin, selinOutDelay, selinOutDelay);
                }
                else if (xorfb == 2 || xorfb == 3)
                {
                    // With xorfb 2 or 3 the combinational output also gets a clock-edge arc and
                    // async arcs, using the XORFB delay variants.
                    CyStaDelay clkOutXorfbDelay = m_mcParam[CyPkMcParam.clk_out_XORFB].Add(ClkDelay);
                    CyLibertyGenerator.GenTimingArc(lib,
                        invClk ? "falling_edge" : "rising_edge",
                        clockPin, clkOutXorfbDelay, clkOutXorfbDelay);
                    CyStaDelay rstOutXorfbDelay = m_mcParam[CyPkMcParam.rst_out_XORFB];
                    GenMcAsyncReset(lib, m_mc, rstOutXorfbDelay);
                }
            }
            lib.EndGroup();
        }

        /// <summary>
        /// Static, so it uses only the macrocell passed in; the same delay is used for the preset
        /// and the clear arc.
        /// </summary>
        private static void GenMcAsyncReset(ICyLibertyGenerator lib, CyPkMacroCell m_mc, CyStaDelay delay)
        {
            CyPkCompDefMacroCell compDef = m_mc.MyCompDef;

            CyPolarity pap;
            CyEqn peqn = m_mc.GetPreset(out pap);
            // Any preset polarity other than POSEDGE counts as inverting.
            bool presetInverts = (pap != CyPolarity.POSEDGE);
            CyPolarity par;
            CyEqn reqn = m_mc.GetReset(out par);
            bool resetInverts = (par != CyPolarity.POSEDGE);

            // Preset and clear arcs are written only when the matching equation exists.
            if (peqn != null)
            {
                CyLibertyGenerator.GenTimingArc(lib, "preset", GenRelatedPin(compDef.AP, 1), delay, delay, presetInverts ? "negative_unate" : "positive_unate");
            }
            
            if (reqn != null)
            {
                // The unateness mapping for clear is the reverse of the one for preset: an
                // inverting reset gives positive_unate.
                CyLibertyGenerator.GenTimingArc(lib, "clear", GenRelatedPin(compDef.AR, 1), delay, delay, resetInverts ? "positive_unate" : "negative_unate");
            }
        }

        private static string GenRelatedPin(CyPortDef portDef, int count)
        {
            // A fixed width overrides count; for a port named m with count 3 the result is "m_0
            // m_1 m_2".
            count = (portDef.IsFixedWidth ? portDef.FixedWidth : count);
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                if (i != 0)
                {
                    b.Append(' ');
                }
                b.Append(portDef.Name).Append('_').Append(i);
            }
            return b.ToString();
        }

        private static void GenBundleMembers(ICyLibertyGenerator lib, CyPortDef portDef, int count)
        {
            // Builds names in the same "Name_i" form as GenRelatedPin, so related pins match the
            // declared members.
            string[] members = new string[portDef.IsFixedWidth ? portDef.FixedWidth : count];
            for (int i = 0; i < members.Length; i++)
            {
                members[i] = portDef.Name + '_' + i;
            }
            lib.Members(members);
        }

        /// <summary>
        /// Formats the given equation as a string.
        /// </summary>
        public static string FormatEqn(CyComp comp, CyPortDef inputPort, CyEqn eqn)
        {
            // POSEDGE leaves the formatted expression unwrapped.
            return FormatEqn(comp, inputPort, eqn, CyPolarity.POSEDGE);
        }

        /// <summary>
        /// Formats the given equation as a string.
        /// </summary>
        public static string FormatEqn(CyComp comp, CyPortDef inputPort, CyEqn eqn, CyPolarity pol)
        {
            StringBuilder b = new StringBuilder();
            // A null equation formats as constant zero, "1'b0".
            if (eqn == null)
            {
                b.Append("1'b0");
            }
            else if (eqn.IsConstant)
            {
                b.Append(eqn.IsOne ? "1'b1" : "1'b0");
            }
            else
            {
                bool first = true;
                // Null product terms are skipped; each remaining term is put in parentheses and
                // joined with " + ", e.g. "(a * !b) + (c)".
                foreach (CyPterm pterm in eqn.Pterms.NonNull)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        b.Append(" + ");
                    }
                    b.Append('(').Append(FormatPterm(comp, inputPort, pterm)).Append(')');
                }
                // If every product term was null, the result is "1'b0" rather than an empty
                // string.
                if (first)
                {
                    b.Append("1'b0");
                }
            }
            // NEGEDGE wraps the whole result, so "(a) + (b)" becomes "!((a) + (b))".
            if (pol == CyPolarity.NEGEDGE)
            {
                b.Insert(0, "!(");
                b.Append(')');
            }
            return b.ToString();
        }

        /// <summary>
        /// Formats the given pterm as a string.
        /// </summary>
        private static string FormatPterm(CyComp comp, CyPortDef inputPort, CyPterm pterm)
        {
            string[] terms = new string[pterm.LiteralCount];
            for (int i = 0; i < terms.Length; i++)
            {
                CySignal sig = pterm.Signals[i];
                // A literal is named by the port on inputPort that carries its signal, or by the
                // signal name when no such port exists.
                CyPort port = comp.Ports.Find(p => (p.PortDef == inputPort && p.Signal == sig));
                terms[i] = port != null ? port.Name : sig.Name;
                // Literals whose on-bit is clear are negated, so a pterm over a and b with only a
                // on gives "a * !b"; zero literals give an empty string.
                if (!pterm.OnBits[i])
                {
                    terms[i] = "!" + terms[i];
                }
            }
            return String.Join(" * ", terms);
        }

        /// <summary>
        /// Gets configuration parameters from the given macrocell, appending to given list of key/value pairs.
        /// </summary>
        public static void GetMacrocellParams(CyPkMacroCell mc, ICollection<KeyValuePair<string, string>> parameters) {
            CyPkCompDefMacroCell compDef = mc.MyCompDef;

            // POSEDGE here means the equations are formatted without inversion.
            CyPolarity pol = CyPolarity.POSEDGE;

            // macrocell equation params
            CyEqn main = mc.GetMainEqn();
            // Only equations that exist are added, so the list can hold zero to three equation
            // entries before regmode.
            if (main != null)
            {
                parameters.Add(new KeyValuePair<string, string>(
                    "eqn_main", 
                    CyPkVh2Gen.FormatString(FormatEqn(mc, compDef.Main, main, pol))));
            }
            if (mc.Cpt0 != null) 
            {
                parameters.Add(new KeyValuePair<string, string>(
                    "eqn_cpt0", 
                    CyPkVh2Gen.FormatString(FormatEqn(mc, compDef.Cpt0, mc.Cpt0, pol))));
            }
            if (mc.Cpt1 != null)
            {
                parameters.Add(new KeyValuePair<string, string>(
                    "eqn_cpt1",
                    CyPkVh2Gen.FormatString(FormatEqn(mc, compDef.Cpt1, mc.Cpt1, pol))));
            }

            // The register mode is written as its numeric enum value, always last.
            parameters.Add(new KeyValuePair<string, string>("regmode", (int)mc.RegMode + ""));
        }

    }

}
