/*
 * Abstract clock model base that also emits control-file watch attributes and Verilog sentinel
 * instances. Both generators walk ClockIDs, look up each clock's source clock, keep only sources
 * that IsValidForVerilog accepts (Generic scope, unless overridden), and group them by the
 * source's netlist name. GenerateCtlFileEntries yields one attribute line per net, holding the
 * comma-joined source IDs, which GetDocLocsForControlFileAttribute splits back into clock lookups.
 * GenerateVerilog writes one sentinel per net and, unlike the control-file path, considers only
 * enabled clocks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems;

using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    #region CyPkClockModel

    public abstract class CyPkClockModel<T> : CyClockModel<T>, ICyControlFileGenerator, ICyExternalVerilogGenerator where T : CyClockInfo
    {
        //
        // Ctor(s)
        //

        protected CyPkClockModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        protected CyPkClockModel(CyPkClockModel<T> src)
            : base(src)
        {
        }

        //
        // Misc Helpers
        //

        protected override bool VddaPumpClkStartOnReset
        {
            // Defaults to true when there is no resource manager or no system model.
            get
            {
                bool result = true;
                if (DWRMgr != null)
                {
                    var system = DWRMgr.GetResourceModel<CyPkSystemModel>(CyResourceType.System);
                    if (system != null)
                    {
                        result = system.VddaBoostClkStartOnReset;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Virtual filter shared by both generators; the base accepts only Generic-scope sources.
        /// </summary>
        protected virtual bool IsValidForVerilog(ICyClockInfoQuery clk)
        {
            return (clk.Scope == CyClockScope.Generic);
        }

        protected override void LogClocks()
        {
            base.LogClocks(CyFitter.DsFitMsgMgr);
        }

        //
        // ICyControlFileGenerator
        //

        #region ICyControlFileGenerator Members

        public int Priority
        {
            get { return 50; }
        }

        public string EditorName
        {
            get { return "PSoC Clock Editor"; }
        }

        public IEnumerable<CyControlFileAttributeLine> GenerateCtlFileEntries(CyElabInfoDB db)
        {
            // Maps each netlist name to its distinct source clocks. A source shared by several
            // clocks is listed once, and different sources with the same netlist name share one
            // line.
            CyDictionary<string, List<ICyClockInfoQuery>> drivers = new CyDictionary<string, List<ICyClockInfoQuery>>();

            foreach (string id in this.ClockIDs)
            {
                ICyClockInfoQuery clk = this.GetClockInfoQueryByID(id);
                if (clk.HasSrcClk)
                {
                    ICyClockInfoQuery srcClk = GetClockInfoQueryByID(clk.SrcClkID);
                    if ((srcClk != null) && IsValidForVerilog(srcClk))
                    {
                        string netName = srcClk.NetlistName;
                        if (!drivers.ContainsKey(netName))
                        {
                            drivers.Add(netName, new List<ICyClockInfoQuery>());
                        }
                        if (!drivers[netName].Contains(srcClk))
                        {
                            drivers[netName].Add(srcClk);
                        }
                    }

                }
            }


            // Gives the yielded lines sequential indices starting at 0.
            uint count = 0;

            foreach (string netName in drivers.Keys)
            {
                // Built lazily so no comma comes first. Every list in drivers holds at least one
                // clock, because a new list always receives its source at once, so guidList is
                // never null at 577.
                StringBuilder guidList = null;
                foreach (ICyClockInfoQuery clk in drivers[netName])
                {
                    if (guidList == null)
                    {
                        guidList = new StringBuilder();
                    }
                    else
                    {
                        guidList.Append(",");
                    }
                    guidList.Append(clk.Id);
                }

                // One line per net: the attribute named after CyDWRClkWatch, matched against the
                // net name with SingleAsterisk.
                CyControlFileAttributeLine line = new CyControlFileAttributeLine(count++,
                      CyControlFileAttributeLine.MatchType.SingleAsterisk,
                      CyCtlAttrUtils.GetAttributeName(CyCtlAttrUtils.AttributeType.CyDWRClkWatch),
                      netName,
                      CyCtlAttrUtils.GetClassName(CyCtlAttrUtils.AttributeType.CyDWRClkWatch));
                line.StringValue = guidList.ToString();

                yield return line;
            }
        }

        public IEnumerable<CyDocLoc> GetDocLocsForControlFileAttribute(CyControlFileAttributeLine attribute)
        {
            // Reverses the comma join from GenerateCtlFileEntries. Each ID is looked up again, and
            // both the lookup result and the raw ID go to GetDWRDocLoc.
            string[] gids = attribute.StringValue.Split(',');
            foreach (string gid in gids)
            {
                ICyClockInfoQuery clk = GetClockInfoQueryByID(gid);
                yield return GetDWRDocLoc(clk, gid);
            }
        }

        #endregion

        #region ICyExternalVerilogGenerator

        //
        // ICyExternalVerilogGenerator
        //

        public NorleNo.Common.Base.CyErr GenerateVerilog(TextWriter dst)
        {
            // Net names already emitted, so each net gets exactly one sentinel even when several
            // clocks share a source.
            List<string> generatedSentinels = new List<string>();
            {
                foreach (string id in ClockIDs)
                {
                    ICyClockInfoQuery clk = GetClockInfoQueryByID(id);
                    if (clk.HasSrcClk && clk.Enabled)
                    {
                        ICyClockInfoQuery srcClk = GetClockInfoQueryByID(clk.SrcClkID);
                        if ((srcClk != null) && IsValidForVerilog(srcClk))
                        {
                            string netName = srcClk.NetlistName;
                            if (generatedSentinels.Contains(netName) == false)
                            {
                                generatedSentinels.Add(netName);
                                // Example: a source with netlist name clkA and Id id1 writes "
                                // cy_psoc3_digital_sentinel_v1_0 clkA__sentinel (.watch(id1));".
                                dst.WriteLine("    {0} {1}__sentinel (.watch({2}));", "cy_psoc3_digital_sentinel_v1_0", netName, srcClk.Id);
                            }
                        }
                    }
                }
            }
            // Always returns Ok; no error result is produced here.
            return CyErr.Ok;
        }
        #endregion
    }

    #endregion

}
