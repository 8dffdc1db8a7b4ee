/*
 * Reads typed attribute values with fallback defaults, converts equation, buffer and flip-flop
 * components from the RTL design into macrocells in the mapped design, finishes mapping with
 * cleanup, resource checks and report output, and inserts synchronizers after control registers
 * whose clock is asynchronous. The property readers return the supplied default whenever a
 * property is missing or cannot be read as the wanted type, and they report a warning when it
 * exists but has the wrong type. The converters share CreateSig and CreateEqn, which move signals
 * into m_mapped and turn constants into the shared One/Zero equations. Finish runs cleanup,
 * computes hardware usage once, and feeds that usage to the over-limit errors, the data reporter
 * and the report file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    // Generic device mapper
    // Partial class protected members used by derived implementations

    internal abstract partial class CyPkMapInternal
    {
        #region Return Protected Attribute Value

        // warn if wrong type of attribute, but return default value.
        protected static string GetStrPropVal(CyProp prop, CyName pName, CyName objName, string def)
        {
            // A missing property returns the default silently; the warning is raised only for a
            // property that exists but cannot be read as a name.
            if (prop != null)
            {
                try
                {
                    // Reads the property as a CyName and returns its text; any exception from that
                    // conversion is caught below instead of propagating.
                    return prop.GetAs<CyName>().Value;
                }
                catch (Exception)
                {
                    // Throw away exception
                    CyApp app = CyApp.GetCurrentApp();
                    // After the warning, control falls through to return the default rather than
                    // rethrowing.
                    mpr.AttributeIgnoredNonStringWarning(
                        CyFitter.DsFitMsgMgr, app.ExecutableName, pName.ToString(), objName.ToString());
                }
            }
            return def;
        }

        protected static string GetStrPropVal(CyComp obj, CyName pName, string def)
        {
            // Looks the property up on the component by name and uses the component's own name as
            // the owner in any warning.
            return GetStrPropVal(obj.GetProp(pName), pName, obj.Name, def);
        }

        protected static int GetIntPropVal(CyProp prop, CyName pName, CyName objName, int def)
        {
            if (prop != null)
            {
                try
                {
                    // Any exception from the integer conversion leads to the warning and the
                    // default, never to a thrown error.
                    return prop.GetAs<int>();
                }
                catch (Exception)
                {
                    // Throw away exception
                    CyApp app = CyApp.GetCurrentApp();
                    mpr.AttributeIgnoredNonIntegerWarning(
                        CyFitter.DsFitMsgMgr, app.ExecutableName, pName.ToString(), objName.ToString());
                }
            }
            return def;
        }

        protected static int GetIntPropVal(CySignal obj, CyName pName, int def)
        {
            // Signal overload: same lookup as the component overload, with the signal's name
            // reported as the owner.
            return GetIntPropVal(obj.GetProp(pName),
                                 pName, obj.Name, def);
        }

        protected static int GetIntPropVal(CyComp obj, CyName pName, int def)
        {
            return GetIntPropVal(obj.GetProp(pName),
                                 pName, obj.Name, def);
        }

        /// <summary>
        /// Two-stage read: first as an integer, then as a string. Examples: 0 gives false, 5 gives
        /// true, "TRUE" gives true, "yes" gives false rather than the default. Only when both reads
        /// throw is the warning reported and the default returned.
        /// </summary>
        static private bool GetBoolPropVal(CyProp prop, CyName pName, CyName objName, bool def)
        {
            if (prop != null)
            {
                try
                {
                    int value = prop.GetAs<int>();
                    // Any nonzero integer, such as 2 or -1, counts as true.
                    return (value != 0);
                }
                catch
                {
                    // Throw away exception
                }
                // The integer failure above is swallowed without a warning, so a string-valued
                // property falls through to this second attempt unreported.
                try
                {
                    string value = prop.GetAs<string>();
                    // Case-insensitive compare; any other string, including "1" or "yes", yields
                    // false.
                    return (string.Compare(value, "true", true) == 0);
                }
                catch (Exception)
                {
                    // Throw away exception
                    CyApp app = CyApp.GetCurrentApp();
                    // Reached only when the value can be read neither as an integer nor as a
                    // string.
                    mpr.AttributeIgnoredNonBooleanWarning(
                        CyFitter.DsFitMsgMgr, app.ExecutableName, pName.ToString(), objName.ToString());
                }
            }
            return def;
        }

        /// <summary>
        /// For signals the default may be omitted and is false; the component overload requires an
        /// explicit default.
        /// </summary>
        static private bool GetBoolPropVal(CySignal obj, CyName pName, bool def = false)
        {
            return GetBoolPropVal(obj.GetProp(pName),
                                  pName, obj.Name, def);
        }

        static private bool GetBoolPropVal(CyComp obj, CyName pName, bool def)
        {
            return GetBoolPropVal(obj.GetProp(pName),
                                  pName, obj.Name, def);
        }
        #endregion

        #region Arch Utils
        // Compute a new unique name for a mapped object.  The object
        // is moved from the original RTL/adapted design.  It is possible
        // that the original name conflicts.

        static protected CyName GetNewMappedCompName(CyName nm, string suff, CyPkDesignMapped mapped)
        {
            // The original name is kept when it is free; only a name already found in the mapped
            // component manager is replaced by a generated unique name built with the suffix, such
            // as "_EQN" or "_BUF".
            CyName rName = nm;
            CyComp conflict = mapped.CompMgr.Locate(rName);
            if (conflict != null)
                rName = mapped.NameMgr.GetUniqueName((string)rName, suff);

            // If the name is longer than the max identifier length, then this will be taken care of later when 
            // we are ensured a unique name.
            return rName;
        }

        private CySignal CreateSig(CySignal sig)
        {
            // Null and signals already owned by m_mapped pass through unchanged; a signal from
            // another design is cloned through the mapped signal manager.
            if (sig != null && sig.Design != m_mapped) // ok not to check design for consts
                sig = m_mapped.SigMgr.Clone(sig);
            return sig;
        }

        protected CyEqn CreateEqn(CySignal sig)
        {
            // A null signal yields a null equation, which the converters pass on to SetMainEqn and
            // similar setters.
            if (sig == null)
                return null;
            // Constant signals map to the mapped manager's shared One and Zero equations instead
            // of a new equation, so IsZero checks later see them directly.
            if (sig.IsConstant)
            {
                if (sig.ConstantValue)
                {
                    return m_mapped.EqnMgr.One;
                }
                else
                {
                    return m_mapped.EqnMgr.Zero;
                }
            }
            sig = CreateSig(sig);
            // Non-constant signals are first moved into m_mapped so the new equation refers to the
            // mapped signal.
            return m_mapped.EqnMgr.CreateEqn(sig);
        }

        protected void DestroyEqn(CyEqn eqn)
        {
            // Destroys through the equation's own manager; null is ignored.
            if (eqn != null)
                eqn.EqnMgr.Destroy(eqn);
        }

        /// <summary>
        /// Only Inv maps to Direct; every other value, Direct included, maps to Inv.
        /// </summary>
        private static CyPolarity InvertPolarity(CyPolarity pol)
        {
            if (pol == CyPolarity.Inv)
            {
                return CyPolarity.Direct;
            }
            else
            {
                return CyPolarity.Inv;
            }
        }

        // MacroCell lookalikes

        void ReportMcRegToComb(CyPkMacroCell mc)
        {
            // Printed only at verbose level 2 or higher, matching the detailed listings in
            // PrintReportFile.
            if (m_options.VerboseLevel > 1)
            {
                m_rpt.WriteLine(@"    Converted constant MacroCell: {0} from registered to combinatorial",
                    mc.Name);
            }
        }

        static protected void MAPIERR(string str)
        {
            // Throws a plain Exception carrying the message; callers cannot catch it by a more
            // specific type.
            Exception jj = new Exception(str);
            throw jj;
        }

        protected void PrintReportFileCells(
            CyCompDef cdef, CyPrintStyle style, string header)
        {
            CyCompMgr cmpmgr = m_mapped.CompMgr;
            // When no component of this definition exists, neither header nor listing is printed,
            // so empty sections are left out.
            if (cmpmgr.GetCompTallyFor(cdef) == 0)
                return;

            if (header != null)
            {
                CyPrintStyle.PrintHeader(m_rpt, style, header);
            }
            // iterate over CompMgr
            foreach (CyComp comp in cmpmgr)
            {
                // Matches by definition reference; each matching component is printed after a
                // blank line.
                if (comp.CompDef == cdef)
                {
                    m_rpt.WriteLine();
                    comp.PrintUser(m_rpt, style);
                }
            }
        }

        protected void GenerateOverUsageErrors(IEnumerable<CyUsedResourceData> datas)
        {
            foreach (CyUsedResourceData d in datas)
            {
                // An error is raised only for entries flagged as over the limit whose Max and Used
                // are both known, i.e. not -1.
                if (d.Load == CyUsedResourceLoad.Load_Exceeds_Limit &&
                   d.Max != -1 &&
                    d.Used != -1)
                {
                    CyApp app = CyApp.GetCurrentApp();
                    mpr.ResourceLimitExceeded(
                        CyFitter.DsFitMsgMgr, app.ExecutableName, d.DisplayName, d.Max, d.Used);
                }

                // Recurses into SubData whatever the parent's load, so a nested resource over its
                // limit is reported even when its parent is not.
                GenerateOverUsageErrors(d.SubData);
            }
        }

        private static int GetNumDcResources(CyPkDesignMapped mapped, CyDevCatRsc rsc)
        {
            ICyDcDevice dcDevice = mapped.Chip.DeviceNode;
            // A resource the device does not list counts as zero rather than causing a lookup
            // failure.
            if (!dcDevice.HasResource(rsc))
                return 0;
            return dcDevice.GetResource(rsc).IntValue;
        }

        protected void PrintReportFile(IEnumerable<CyUsedResourceData> datas)
        {
            CyPrintStyle style = new CyPrintStyle();
            // Each WriteStart below is paired with a WriteEnd using the same style, so the
            // bookmark sections nest around the text written to m_rpt.
            CyBookmarkWriter bw = new CyBookmarkWriter(m_rpt);

            bw.WriteStart("Design Equations", style);
            CyPrintStyle.PrintHeader(m_rpt, style, "Design Equations");
            // Listings are indented one level inside Design Equations; DecrIndent below restores
            // the outer level before the section closes.
            style.IncrIndent();
            // Detailed per-cell listings appear only above verbose level 1; otherwise a short note
            // explains how to enable them.
            if (m_options.VerboseLevel > 1)
            {
                bw.WriteStart("Pin listing", style);
                PrintReportFileCells(CompDefIOCell, style, "Pin listing");
                bw.WriteEnd(style);

                bw.WriteStart("Macrocell listing", style);
                PrintReportFileCells(CompDefMacroCell, style, "Macrocell listing");
                bw.WriteEnd(style);

                bw.WriteStart("Datapath listing", style);
                PrintReportFileCells(CompDefDPCell, style, "Datapath listing");
                bw.WriteEnd(style);

                bw.WriteStart("Status register listing", style);
                PrintReportFileCells(CompDefStatusCell, style, "Status register listing");
                bw.WriteEnd(style);

                bw.WriteStart("StatusI register listing", style);
                PrintReportFileCells(CompDefStatusICell, style, "StatusI register listing");
                bw.WriteEnd(style);

                bw.WriteStart("Sync listing", style);
                PrintReportFileCells(CompDefSyncCell, style, "Sync listing");
                bw.WriteEnd(style);

                bw.WriteStart("Control register listing", style);
                PrintReportFileCells(CompDefControlCell, style, "Control register listing");
                bw.WriteEnd(style);

                bw.WriteStart("Count7 listing", style);
                PrintReportFileCells(CompDefCount7Cell, style, "Count7 listing");
                bw.WriteEnd(style);

                bw.WriteStart("DRQ listing", style);
                PrintReportFileCells(CompDefDrqCell, style, "DRQ listing");
                bw.WriteEnd(style);

                bw.WriteStart("Interrupt listing", style);
                PrintReportFileCells(CompDefInterruptCell, style, "Interrupt listing");
                bw.WriteEnd(style);
            }
            else
            {
                m_rpt.WriteLine();
                m_rpt.WriteLine(@"    Note: Verbose report file disabled.");
                m_rpt.WriteLine(@"    Use the Code Generation Options in the project settings");
                m_rpt.WriteLine(@"    dialog box to see a detailed report file.");
                m_rpt.WriteLine(@"    You can also use Warp's command line option");
                m_rpt.WriteLine(@"    -yv2 to get a detailed report file.");
            }

            style.DecrIndent();
            bw.WriteEnd(style);

            // The summary bookmark is opened with no style and the Summary icon, while its header
            // uses the style already returned to the outer indent.
            bw.WriteStart("Technology mapping summary", (CyPrintStyle)null, CyBookmarkWriter.Icon.Summary, "", true);
            CyPrintStyle.PrintHeader(m_rpt, style, "Technology mapping summary");
            m_rpt.WriteLine();
            // Tallies come from the same usage data already checked for over-limit errors in
            // Finish.
            CyFitter.PrintTallies(m_rpt, style, datas);
            bw.WriteEnd(style);

            m_rpt.Flush();
        }

        protected void Finish()
        {
            // Unused cells and stale equations are removed before usage is calculated, so the
            // counts and report describe the cleaned design.
            CoutStatus(@"Cleaning up...");
            RemoveUnusedCells(true);
            m_mapped.EqnMgr.CleanUp(); // remove stale non-constant equations

            PositionContigousSIOs();

            CoutStatus(@"Writing report file...");
            // Usage is computed once and shared by the error check, the data reporter and the
            // report file.
            var hardwareUsage = CyResourceUsage.CalculateHardwareResourceUsage(m_mapped);

            GenerateOverUsageErrors(hardwareUsage.Usage);

            RecordResourcesInDataReporter(hardwareUsage.Usage);

            PrintReportFile(hardwareUsage.Usage);
            // The design rule check hook runs after the report is written; the base version does
            // nothing.
            PostMapDRC();

            if (m_options.PrintDebug)
            {
                PrintDebugFiles("Finish");
            }

            // Ending the connection and clearing the field makes this the last use of m_espresso
            // in the mapping run.
            m_espresso.EndConnection();
            m_espresso = null;
        }


        private void RecordResourcesInDataReporter(IEnumerable<CyUsedResourceData> datas)
        {
            foreach (CyUsedResourceData data in datas)
            {
                // Records depth-first, each parent before its SubData children, so nested
                // resources are recorded too.
                DB.DataReporter.RecordResource(data.DisplayName, data.Used, data.Max);
                RecordResourcesInDataReporter(data.SubData);
            }
        }

        /// <summary>
        /// Empty hook for derived mappers, called by Finish after the report file is written.
        /// </summary>
        protected virtual void PostMapDRC()
        {

        }

        #endregion
        #region Protected Access to private members
        public CyPkClockBlockCell ClockCell { get { return m_clkCell; } }
        protected int GetDeviceIPBlockCount(string type)
        {
            // Device count and hardware count both come from the device node's IP block info for
            // the given type.
            return m_devNode.IpBlocks.GetIPBlockInfo(type).DeviceCount;
        }
        protected int GetHwIPBlockCount(string type)
        {
            return m_devNode.IpBlocks.GetIPBlockInfo(type).HwCount;
        }
        public CyPkDB DB { get; protected set; }
        #endregion

        #region Conversion of MapDesign to MapDesignPacked methods

        void CloneInpSigFromRtlPort(CyPort port, CyCell dest, CyPortDef destPortDef, CySigMgr mapSigs)
        {
            CySignal sig = null;
            if (port != null)
            {
                // The RTL signal is translated by CloneInpSigFromRtl and may come back null, in
                // which case the destination port gets no signal.
                sig = CloneInpSigFromRtl(port.Signal, mapSigs);
            }
            dest.SetSignal(sig, destPortDef, port.Offset); // may delete source
        }

        CySignal CloneInpSigFromRtl(CySignal rtlSig, CySigMgr mapSigs)
        {
            // Null stays null; constants become the shared constant signal chosen by IsOne;
            // analog, driven or external-pin signals are cloned; any other signal maps to null.
            if (rtlSig == null)
            {
                return null;
            }
            else if (rtlSig.IsConstant)
            {
                return GetConstSignal(rtlSig.IsOne);
            }
            else if (rtlSig.IsAnalog || rtlSig.Source != null || rtlSig.IsExternalPin)
            {
                return mapSigs.Clone(rtlSig);
            }
            else
            {
                return null; // probably a dynamic reconfig result. CyComp sets signal to null
            }
        }

        protected CyPkMacroCell CreateMcFromEqn(CyEqn eqn, CySignal y, CyName name)
        {
            // The macrocell is created directly in m_mapped; when an output is given, its
            // properties are merged into the cell before the equation is set.
            CyPkMacroCell mc = new CyPkMacroCell(m_mapped, name);
            if (y != null)
            {
                mc.Output = y;
                mc.MergePropSet(y, true);
            }
            if (eqn != null)
            {
                mc.SetMainEqn(eqn);
            }
            return mc;
        }

        void CreateMcFromEqn(CyComp comp)
        {
            // The output signal's name, with suffix "_EQN", names the new macrocell, reusing it
            // unchanged when no mapped component already has it.
            CySignal orig_y = comp.GetSignal(CompDefEqn.y);
            CyName newCompName = GetNewMappedCompName(orig_y.Name, "_EQN", m_mapped);
            CyEqn eqn = (comp as CyCompEqn).Eqn;
            CyEqn mapEqn = null;
            if (eqn != null)
            {
                CyEqnMgr eqnMgr = m_mapped.EqnMgr;
                // The RTL equation is recreated in the mapped equation manager; a component
                // without an equation gives a macrocell with no main equation.
                mapEqn = eqnMgr.Create(eqn);
            }
            CyPkMacroCell mc = CreateMcFromEqn(mapEqn, CreateSig(orig_y), newCompName);
            mc.MergePropSet(comp, false); // preserve equation-based physical properties
        }

        void CreateMcFromBuf(CyComp comp)
        {
            CySignal orig_x = comp.GetSignal(CompDefBuf.x);
            CySignal orig_y = comp.GetSignal(CompDefBuf.y);
            CyName newCompName = GetNewMappedCompName(orig_y.Name, "_BUF", m_mapped);
            // The buffer input becomes the main equation through CreateEqn, so a constant input
            // becomes the shared One or Zero equation.
            CyPkMacroCell mc = CreateMcFromEqn(CreateEqn(orig_x), CreateSig(orig_y), newCompName);
            mc.MergePropSet(comp, false); // preserve equation-based physical properties
        }

        private static void WarnControlAlwaysOff(CySignal refrence, string pName, string value)
        {
            CyApp app = CyApp.GetCurrentApp();
            // The warning names the flip-flop output signal and the control that is tied to a
            // constant level.
            mpr.WarnControlAlwaysOff(
                CyFitter.DsFitMsgMgr,
                app.ExecutableName,
                pName,
                refrence.Name.ToString(),
                value);
        }

        void CreateMcFromTsrff(CyComp comp)
        {
            CySignal orig_t = comp.GetSignal(CompDefTsrff.t);
            CySignal orig_s = comp.GetSignal(CompDefTsrff.s);
            CySignal orig_r = comp.GetSignal(CompDefTsrff.r);
            CySignal orig_clk = comp.GetSignal(CompDefTsrff.clk);
            CySignal orig_q = comp.GetSignal(CompDefTsrff.q);
            /*
             * structural support: create a macrocell
             */
            CyName newCompName = GetNewMappedCompName(orig_q.Name, "_TSRFF", m_mapped);
            // TSRFF conversion: the cell starts as T-type with t as its main equation, and each
            // constant control then forces D-type with a fixed main equation. Later steps override
            // earlier ones, e.g. preset high sets main to One, but a following reset high sets it
            // back to null.
            CyPkMacroCell mc = new CyPkMacroCell(m_mapped, newCompName);
            mc.MergePropSet(comp, true);
            CySignal s_new = CreateSig(orig_q);
            mc.Output = s_new;
            mc.MergePropSet(s_new, true); // just as correct

            mc.SetMainEqn(CreateEqn(orig_t));
            // Starting mode for a toggle flip-flop; the constant-control checks below may switch
            // it to DTYPE.
            mc.RegMode = CyPkMacroCell.RegisterMode.TTYPE; // default case

            if (mc.RegMode == CyPkMacroCell.RegisterMode.DTYPE &&
                orig_s != null && orig_r != null &&
                !orig_s.IsZero && !orig_r.IsZero &&
                orig_r != orig_s)
            {
                mpr.InvalidPresetReset(
                    CyFitter.DsFitMsgMgr,
                    m_appName,
                    comp.Name.Value, orig_s.Name.ToString(), orig_r.Name.ToString());
            }

            // A non-constant preset becomes the preset equation; an absent or zero preset adds
            // nothing.
            if (orig_s != null && !orig_s.IsZero)
            {
                if (orig_s.IsOne)
                {
                    WarnControlAlwaysOff(orig_q, "tsrff(preset)", "high");
                    mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
                    mc.SetMainEqn(m_mapped.EqnMgr.One);
                }
                else
                {
                    mc.SetPreset(CreateEqn(orig_s));
                }
            }
            if (orig_r != null && !orig_r.IsZero)
            {
                // Reset tied high forces the output low, so the cell becomes D-type with no main
                // equation.
                if (orig_r.IsOne)
                {
                    WarnControlAlwaysOff(orig_q, "tsrff(reset)", "high");
                    mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
                    mc.SetMainEqn(null);
                }
                else
                {
                    mc.SetReset(CreateEqn(orig_r));
                }
            }
            // A missing or constant clock cannot trigger the register; both cases warn, with the
            // level reported, and leave a D-type cell with no main equation.
            if (orig_clk == null || orig_clk.IsZero)
            {
                WarnControlAlwaysOff(orig_q, "tsrff(clock)", "low");
                mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
                mc.SetMainEqn(null);
            }
            else if (orig_clk.IsOne)
            {
                WarnControlAlwaysOff(orig_q, "tsrff(clock)", "high");
                mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
                mc.SetMainEqn(null);
            }
            else
            {
                // Only a non-constant clock is attached as the clock equation.
                mc.SetClock(CreateEqn(orig_clk));
            }
            // A missing or zero toggle input means the output never toggles, handled the same way
            // as a constant clock.
            if (orig_t == null || orig_t.IsZero)
            {
                WarnControlAlwaysOff(orig_q, "tsrff(t)", "low");
                mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
                mc.SetMainEqn(null);
            }
            // If not emitting a d-type, use comb if equation contents
            // provide no velocity
            // Fix for case 29690
            CyEqn main = mc.GetMainEqn();
            // Example: clock tied low leaves a D-type cell with a null main equation; with no
            // preset, preset, reset and clock are cleared and the cell becomes combinatorial,
            // reported at verbose level 2. A present preset keeps it D-type.
            if (main == null || main.IsZero)
            {
                CyPolarity pol;
                if (mc.RegMode == CyPkMacroCell.RegisterMode.DTYPE &&
                    mc.GetPreset(out pol) == null)
                {
                    mc.SetPreset(null);
                    mc.SetReset(null);
                    mc.SetClock(null);
                    mc.RegMode = CyPkMacroCell.RegisterMode.COMB;	// just a cell load issue
                    ReportMcRegToComb(mc);
                }
            }
        }

        void CreateMcFromDsrffe(CyComp comp)
        {
            CySignal orig_e = comp.GetSignal(CompDefDsrffe.e);
            CySignal orig_d = comp.GetSignal(CompDefDsrffe.d);
            CySignal orig_s = comp.GetSignal(CompDefDsrffe.s);
            CySignal orig_r = comp.GetSignal(CompDefDsrffe.r);
            CySignal orig_clk = comp.GetSignal(CompDefDsrffe.clk);
            CySignal orig_q = comp.GetSignal(CompDefDsrffe.q);
            /*
             * structural support: create a macrocell
             */
            CyName newCompName = GetNewMappedCompName(orig_q.Name, "_DSRFF", m_mapped);
            // DSRFFE conversion: the cell is D-type with d as its main equation; unlike the TSRFF
            // path, constant controls change only the main equation, never the mode.
            CyPkMacroCell mc = new CyPkMacroCell(m_mapped, newCompName);
            mc.MergePropSet(comp, true);
            CySignal s_new = CreateSig(orig_q);
            mc.Output = s_new;
            mc.MergePropSet(s_new, true); // just as correct
            mc.SetMainEqn(CreateEqn(orig_d));
            mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;

            // report warning b/c ignore value
            if (orig_e != null && !orig_e.IsOne)
            {
                if (orig_e.IsZero)
                {
                    WarnControlAlwaysOff(orig_q, "dsrffe(enable)", "low");
                    mc.SetMainEqn(null);
                }
                else
                {
                    orig_e = CreateSig(orig_e);
                }
            }

            // Non-zero preset and reset that are different signals trigger the invalid
            // preset/reset message, but conversion continues and both are applied below.
            if (mc.RegMode == CyPkMacroCell.RegisterMode.DTYPE &&
                orig_s != null && orig_r != null &&
                !orig_s.IsZero && !orig_r.IsZero &&
                orig_r != orig_s)
            {
                mpr.InvalidPresetReset(
                    CyFitter.DsFitMsgMgr,
                    m_appName,
                    comp.Name.Value, orig_s.Name.ToString(), orig_r.Name.ToString());
            }
            if (orig_s != null && !orig_s.IsZero)
            {
                if (orig_s.IsOne)
                {
                    WarnControlAlwaysOff(orig_q, "dsrff(preset)", "high");
                    // Preset tied high fixes the main equation to One, so the cell stays
                    // registered and is not collapsed below.
                    mc.SetMainEqn(m_mapped.EqnMgr.One);
                }
                else
                {
                    mc.SetPreset(CreateEqn(orig_s));
                }
            }
            if (orig_r != null && !orig_r.IsZero)
            {
                if (orig_r.IsOne)
                {
                    WarnControlAlwaysOff(orig_q, "dsrff(reset)", "high");
                    mc.SetMainEqn(null);
                }
                else
                {
                    mc.SetReset(CreateEqn(orig_r));
                }
            }
            // As in the TSRFF path, a missing or constant clock clears the main equation and warns
            // with the level.
            if (orig_clk == null || orig_clk.IsZero)
            {
                WarnControlAlwaysOff(orig_q, "dsrff(clock)", "low");
                mc.SetMainEqn(null);
            }
            else if (orig_clk.IsOne)
            {
                WarnControlAlwaysOff(orig_q, "dsrff(clock)", "high");
                mc.SetMainEqn(null);
            }
            else
            {
                mc.SetClock(CreateEqn(orig_clk));
            }
            // If not emitting a d-type, use comb if equation contents
            // provide no velocity
            // Fix for case 29690 and comb mode DFF being generated
            CyEqn main = mc.GetMainEqn();
            // Example: d tied low makes CreateEqn return Zero, so main.IsZero holds and, without a
            // preset, the cell is collapsed to combinatorial.
            if (main == null || main.IsZero)
            {
                CyPolarity pol;
                if (mc.RegMode == CyPkMacroCell.RegisterMode.DTYPE &&
                    mc.GetPreset(out pol) == null)
                {
                    mc.SetPreset(null);
                    mc.SetReset(null);
                    mc.SetClock(null);
                    mc.RegMode = CyPkMacroCell.RegisterMode.COMB;
                    ReportMcRegToComb(mc);
                }
            }
        }
        #endregion

        #region Clock Control Glitch Workarounds

        private void ApplyControlRegisterWorkaround(CyPkControlCell ctrl)
        {
            CyPolarity clkPolarity;
            // The control register's clock and its polarity are passed to each synchronizer
            // inserted below.
            CySignal sigInputClock = ctrl.GetClock(out clkPolarity);

            // Checks each of the 8 control outputs; outputs with no targets that drive no clock
            // are left untouched.
            for (int i = 0; i < 8; i++)
            {
                CySignal currSig = ctrl.GetControl(i);
                if (currSig != null && (currSig.NumTargets > 0 || currSig.IsClockDriver))
                {
                    // Targets are copied first because redirecting them below changes the signal's
                    // own target list.
                    CyVector<CyPort> currTargets = new CyVector<CyPort>(currSig.Targets.NonNull);
                    CySignal syncSig;
                    // Example: bit 3 of a register named ctrl gets a unique name built from "ctrl"
                    // and "__3".
                    CyName newName = m_nmMgr.GetUniqueName((string)ctrl.Name, "__" + i);
                    // A set Mode0 bit selects a single DFF, which also takes the external-clock
                    // flag; otherwise a double synchronizer is inserted. Both take the clock
                    // enable, its polarity and the enable mode.
                    if (ctrl.Mode0[i])
                    {
                        syncSig = InsertDFF(newName, currSig, sigInputClock, clkPolarity, ctrl.ExtClkUsed, ctrl.ClkEnable, ctrl.ClkEnablePolarity, ctrl.EnableMode);
                    }
                    else
                    {
                        syncSig = InsertDoubleSync(newName, currSig, sigInputClock, clkPolarity, ctrl.ClkEnable, ctrl.ClkEnablePolarity, ctrl.EnableMode);

                    }
                    foreach (CyPort targ in currTargets)
                    {
                        // Macrocell targets replace the signal inside their equations; any other
                        // target has its port signal reassigned directly.
                        if (targ.Comp is CyPkMacroCell)
                        {
                            CyPkMacroCell targMac = targ.Comp as CyPkMacroCell;
                            targMac.ReplaceInput(currSig, syncSig);
                        }
                        else
                        {
                            targ.Signal = syncSig;
                        }
                    }
                }
            }
        }
        protected void ApplyAsyncWorkarounds()
        {
            // database should not be changed while iterating
            List<CyPkControlCell> ctrlCells = new List<CyPkControlCell>();
            // Only control cells whose clock is reported as asynchronous are collected.
            foreach (CyComp comp in m_mapped.CompMgr)
            {
                CyPkControlCell ctrl = comp as CyPkControlCell;
                if (ctrl != null && ctrl.ClockIsAsync())
                {
                    ctrlCells.Add(ctrl);
                }
            }
            // The workaround inserts new cells, so it runs only after the enumeration of CompMgr
            // has finished.
            foreach (CyPkControlCell crlFinal in ctrlCells)
            {
                ApplyControlRegisterWorkaround(crlFinal);
            }
        }
        #endregion

    }

}
