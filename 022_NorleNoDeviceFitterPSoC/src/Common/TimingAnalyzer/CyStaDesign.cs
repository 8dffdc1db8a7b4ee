/*
 * Bundles the comp def, component and signal managers and a map of attributes into one design that
 * timing analysis works on. Building from a design converts its comp defs, creates a component for
 * each design component, and builds a signal manager over the design's signals, all naming through
 * one fix-name delegate. The overloads taking a width delegate replace the comp def manager after
 * the chained constructor has run, so only the comp defs change. CheckSignalConsistency and
 * PrintDot walk the same managers.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{

    /// <summary>
    /// CyStaDesign - represents a <i>post-</i>placed and routed design, which can be used directly to compute timing. The
    /// design is oblivous to physical information such as location, though it contains a design's mapped port and comp
    /// information.
    /// </summary>
    internal class CyStaDesign
    {
        #region Delegates

        /// <summary>
        /// Maps a design name to the name used in the timing design; the identity is used when none
        /// is given.
        /// </summary>
        public delegate string FixNameDelegate(string orig);

        #endregion

        #region Properties

        public CyStaCompDefMgr CompDefMgr { get; private set; }
        public CyStaCompMgr CompMgr { get; private set; }
        public CyStaSigMgr SigMgr { get; private set; }

        public IDictionary<string, string> Attributes { get; private set; }

        #endregion

        #region Methods

        #region Constructor(s)

        public CyStaDesign()
        {
            CompDefMgr = new CyStaCompDefMgr();
            CompMgr = new CyStaCompMgr();
            // The null is cast so that the overload taking a CySigMgr is chosen.
            SigMgr = new CyStaSigMgr((CySigMgr)null);
            Attributes = new Dictionary<string, string>();
        }

        public CyStaDesign(DralaLix design)
            : this(design, (name) => name)
        {
        }

        /// <summary>
        /// As the constructors above, the comp defs' wide ports that are not of fixed width taking the
        /// width portDefWidth gives.
        /// </summary>
        public CyStaDesign(Func<CyCompDef, CyPortDef, int> portDefWidth)
            : this()
        {
            // Replaces the empty comp def manager made by this(); components and signals stay
            // empty.
            CompDefMgr = new CyStaCompDefMgr(portDefWidth);
        }

        public CyStaDesign(DralaLix design, Func<CyCompDef, CyPortDef, int> portDefWidth)
            : this(design)
        {
            // The chained constructor has already built every manager. Only the comp defs are
            // rebuilt here, with chip parameters unused and non-fixed wide ports sized by the
            // delegate.
            CompDefMgr = new CyStaCompDefMgr(design.CompDefMgr, portDefWidth);
        }

        public CyStaDesign(DralaLix design, FixNameDelegate fixName)
            : this()
        {
            // When the chip is not a CyPkChip, no chip parameters reach the comp def manager and
            // the macrocell width rule is off.
            CyPkChip chip = design.Chip as CyPkChip;
            CompDefMgr = new CyStaCompDefMgr(design.CompDefMgr, chip != null ? chip.Params : null);
            CompMgr = new CyStaCompMgr(design, fixName);
            SigMgr = new CyStaSigMgr(design.SigMgr, CompMgr, design.SigMgr, fixName);
        }

        #endregion

        /// <summary>
        /// Checks the links in both directions. A port's signal must have that port as its source
        /// or as a target, and each signal's source and targets must point back at that signal.
        /// Unconnected ports and sourceless signals pass.
        /// </summary>
        public bool CheckSignalConsistency()
        {
            foreach (CyStaComp comp in CompMgr)
            {
                foreach (CyStaPort port in comp.Ports.Values)
                {
                    if (port.Signal != null && port.Signal.Source != port && !port.Signal.Targets.ContainsKey(port))
                    {
                        return false;
                    }
                }
            }

            foreach (CyStaSignal signal in SigMgr)
            {
                if (signal.Source != null && signal.Source.Signal != signal)
                {
                    return false;
                }

                foreach (CyStaPort target in signal.Targets.Keys)
                {
                    if (target.Signal != signal)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public void PrintDot(TextWriter writer)
        {
            string indent = "\t";

            writer.WriteLine("digraph G {");
            writer.Write(indent);
            writer.WriteLine("graph [ranksep=2];");
            writer.WriteLine();

            foreach (CyStaComp comp in CompMgr)
            {
                comp.PrintDot(writer, indent, indent);
            }

            foreach (CyStaSignal signal in SigMgr)
            {
                signal.PrintDot(writer, indent);
            }

            writer.WriteLine("}");
        }

        /// <summary>
        /// For example, "my comp" becomes "my_comp".
        /// </summary>
        internal static string FixBrokenName(string orig)
        {
            return orig.Replace(' ', '_');
        }

        #endregion
    }
}
