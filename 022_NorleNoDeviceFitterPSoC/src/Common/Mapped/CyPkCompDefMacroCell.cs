/*
 * Describes the macrocell port layout. The constructor takes the design's implicit width once and
 * passes it to the main, ar, ap, clock, cpt0 and cpt1 ports. The clk_en, cin, cout and q ports use
 * the AddPortDef overload without a width. After the clock port is created, its ClockFlags are set
 * so it carries four clock kinds. Unlike the fixed-function cell definitions, this type derives
 * from CyCompDef and uses CySerializable without a Version.
 */
#region Using declarations

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// CyPkCompDefMacroCell is a CyCompDef for the "Macrocell" cell type.
    /// </summary>
    /// 
    [CySerializable]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("798BE329-18EC-4431-AAD0-8389506CA4C7")]
    internal class CyPkCompDefMacroCell : CyCompDef
    {
        #region Constructors

        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkCompDefMacroCell(CyArchiver ar) : base(ar) { }

        internal CyPkCompDefMacroCell(DralaLix design)
            : base(design, RawName)
        {
            // Read once so that all width-taking ports share the same width name from the design's
            // CompDefMgr.
            CyName implicit_width = design.CompDefMgr.ImplicitWidth;
            Main = AddPortDef("main", CyDirection.INPUT, implicit_width,
                              CySignalType.DIGITAL);
            AR = AddPortDef("ar", CyDirection.INPUT, implicit_width,
                            CySignalType.DIGITAL);
            AP = AddPortDef("ap", CyDirection.INPUT, implicit_width,
                            CySignalType.DIGITAL);
            Clk = AddPortDef("clock", CyDirection.INPUT, implicit_width,
                             CySignalType.DIGITAL);
            // The four flags are OR-combined, so the clock port carries FF, cluster, UDB and
            // logic-only clock flags at the same time. This has to follow the AddPortDef call that
            // assigns Clk.
            Clk.ClockFlags = PortDefClockFlags.FF_CLOCK |
                             PortDefClockFlags.CLUSTER_CLOCK |
                             PortDefClockFlags.UDB_CLOCK |
                             PortDefClockFlags.LOGIC_ONLY_CLOCK;

            // clk_en uses the overload without a width, as do cin, cout and q below.
            ClkEnable = AddPortDef("clk_en", CyDirection.INPUT, 
                                   CySignalType.DIGITAL);

            Cin = AddPortDef("cin", CyDirection.INPUT, CySignalType.DIGITAL);

            Cpt0 = AddPortDef("cpt0", CyDirection.INPUT, implicit_width,
                              CySignalType.DIGITAL);
            Cpt1 = AddPortDef("cpt1", CyDirection.INPUT, implicit_width,
                              CySignalType.DIGITAL);

            Cout = AddPortDef("cout", CyDirection.OUTPUT, 
                              CySignalType.DIGITAL);
            Q = AddPortDef("q", CyDirection.OUTPUT, CySignalType.DIGITAL);

        }

        #endregion

        #region Constants

        /// <summary>
        /// The name of this cell in the CyLoc file.
        /// </summary>
        public const string RawName = "macrocell";

        #endregion

        #region Port Defs

        /// <summary>
        /// Each field is set once in the internal constructor, in the order the ports are added.
        /// </summary>
        public readonly CyPortDef Main;
        public readonly CyPortDef AR;
        public readonly CyPortDef AP;
        public readonly CyPortDef Clk;
        public readonly CyPortDef ClkEnable;
        public readonly CyPortDef Cin;
        public readonly CyPortDef Cout;
        public readonly CyPortDef Cpt0;
        public readonly CyPortDef Cpt1;
        public readonly CyPortDef Q;

        #endregion
    }
}
