/*
 * Defines the clock block as a fixed-function component definition. It has output ports for each
 * clock source, for the high-frequency, fast, peripheral, slow and low-frequency clocks, and for
 * the divider banks, plus a sixteen-wide output and input pair named dsi_out and dsi_in. Port
 * sizes come from the constants declared at the top, so those constants and the ports built from
 * them change together. The class is serialized with version 1.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [Guid("AA18669B-60EF-47F5-A460-E6C21C1F7A17")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyMxS40CompDefClockBlockCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Counts used as port sizes in the constructor; for example, ff_div is created with 116
        /// entries and uab_div with 4.
        /// </summary>
        internal const int DSI_CLOCK_INPUTS = 16;
        internal const int DSI_CLOCK_OUTPUTS = 16;
        internal const int MAX_UDB_CLOCKS = 16;
        internal const int MAX_UAB_CLOCKS = 4;
        internal const int MAX_FF_CLOCKS = 116;

        /// <summary>
        /// Port names shared between the constructor and any code that looks these ports up by
        /// name; changing one here renames the port.
        /// </summary>
        internal const string PERICLK_NAME = "periclk";
        internal const string HFCLK_NAME = "hfclk";
        internal const string UDBDIV_NAME = "udb_div";

        internal const string HFCLK_TO_DSI = "dsi_out";
        internal const string DSI_TO_CLKBLK = "dsi_in";

        /// <summary>
        /// Name under which the base registers this definition.
        /// </summary>
        public const string RawName = "Clock";

        #region Ports
        public readonly CyPortDef ClkIMO;
        public readonly CyPortDef ClkEXT;
        public readonly CyPortDef ClkECO;
        public readonly CyPortDef ClkAltHF;
        public readonly CyPortDef ClkFLL;
        public readonly CyPortDef ClkPLL;
        public readonly CyPortDef ClkHFCLK;
        public readonly CyPortDef ClkFast;
        public readonly CyPortDef ClkPeri;
        public readonly CyPortDef ClkSlow;
        public readonly CyPortDef ClkILO;
        public readonly CyPortDef ClkWCO;
        public readonly CyPortDef ClkAltLF;
        public readonly CyPortDef ClkLFCLK;
        public readonly CyPortDef ClkUDB;
        public readonly CyPortDef ClkUAB;
        public readonly CyPortDef ClkFF;

        public readonly CyPortDef DsiOut;
        public readonly CyPortDef DsiIn;
        #endregion

        /// <summary>
        /// Every port except dsi_in is an output. Ports created through the sized overload take
        /// their size from a constant, except pll and hfclk, which use literal sizes of 15 and 16.
        /// </summary>
        public CyMxS40CompDefClockBlockCell(DralaLix d) 
            :base(d, RawName, CyPkFFBLocation.FFBType.CLOCK)
        {
            ClkIMO = AddPortDef(@"imo", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkEXT = AddPortDef(@"ext", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkECO = AddPortDef(@"eco", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkAltHF = AddPortDef(@"altHf", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkFLL = AddPortDef(@"fll", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkPLL = AddPortDef(@"pll", CyDirection.OUTPUT, null, 15, CySignalType.DIGITAL);
            ClkHFCLK = AddPortDef(HFCLK_NAME, CyDirection.OUTPUT, null, 16, CySignalType.DIGITAL);
            ClkFast = AddPortDef(@"fastclk", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkPeri = AddPortDef(PERICLK_NAME, CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkSlow = AddPortDef(@"slowclk", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkILO = AddPortDef(@"ilo", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkWCO = AddPortDef(@"wco", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkAltLF = AddPortDef(@"altLf", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkLFCLK = AddPortDef(@"lfclk", CyDirection.OUTPUT, CySignalType.DIGITAL);
            ClkUDB = AddPortDef(UDBDIV_NAME, CyDirection.OUTPUT, null, MAX_UDB_CLOCKS, CySignalType.DIGITAL);
            ClkUAB = AddPortDef(@"uab_div", CyDirection.OUTPUT, null, MAX_UAB_CLOCKS, CySignalType.DIGITAL);
            ClkFF = AddPortDef(@"ff_div", CyDirection.OUTPUT, null, MAX_FF_CLOCKS, CySignalType.DIGITAL);

            DsiOut = AddPortDef(HFCLK_TO_DSI, CyDirection.OUTPUT, null, DSI_CLOCK_INPUTS, CySignalType.DIGITAL);
            DsiIn = AddPortDef(DSI_TO_CLKBLK, CyDirection.INPUT, null, DSI_CLOCK_OUTPUTS, CySignalType.DIGITAL);
        }

        /// <summary>
        /// Archive constructor for deserialization; it adds no ports itself.
        /// </summary>
        protected CyMxS40CompDefClockBlockCell(CyArchiver ar) : base(ar)
        {
        }
    }
}
