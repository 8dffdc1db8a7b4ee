/*
 * Describes a clock block cell as a component definition by registering its named ports with the
 * base class. The public constructor passes RawName and the four-wire clock block cell type to the
 * base. It then stores the handle that AddPortDef returns for each port in a readonly field.
 * Single clock sources and system clocks are one-wide inputs. The divider and DSI ports are buses
 * whose widths are passed as counts. A protected archiver constructor exists for deserialization.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped {
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

[Guid("41F57C13-2EFB-4811-B195-0D34C0A1AE2A")]
[CyTypeMapper]
[CySerializable(Version = 1)]
internal class CyM0S8CompDefClockBlockCell : CyPkFFBCompDef {
    /// <summary>
    /// These constants set the widths of the dsi_in and dsi_out buses, so changing one resizes the
    /// matching port.
    /// </summary>
    internal const int DSI_CLOCK_INPUTS = 4;
    internal const int DSI_CLOCK_OUTPUTS = 4;
    /// <summary>
    /// This name is passed to the base constructor as the component's name.
    /// </summary>
    public const string RawName = "m0s8clockblockcell";

    /// <summary>
    /// Each field is assigned once in the public constructor and keeps the handle AddPortDef
    /// returned.
    /// </summary>
    public readonly CyPortDef ClkIMO;
    public readonly CyPortDef ClkEXT;
    public readonly CyPortDef ClkECO;
    public readonly CyPortDef ClkILO;
    public readonly CyPortDef ClkWCO;
    public readonly CyPortDef ClkPll1;
    public readonly CyPortDef ClkPLL0;
    public readonly CyPortDef ClkDPLL;
    public readonly CyPortDef ClkLFCLK;
    public readonly CyPortDef ClkHFCLK;
    public readonly CyPortDef ClkSYSCLK;
    public readonly CyPortDef ClkHALFSYSCLK;
    public readonly CyPortDef ClkUDB;
    public readonly CyPortDef ClkUAB;
    public readonly CyPortDef ClkFF;
    public readonly CyPortDef DsiOut;
    public readonly CyPortDef DsiIn;

    public CyM0S8CompDefClockBlockCell(DralaLix d)
        : base(d, RawName, CyPkFFBLocation.FFBType.M0S8_FOUR_WIRE_CLOCK_BLOCK_CELL) {
        this.ClkIMO = this.AddPortDef("imo", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkEXT = this.AddPortDef("ext", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkECO = this.AddPortDef("eco", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkILO = this.AddPortDef("ilo", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkWCO = this.AddPortDef("wco", CyDirection.INPUT, CySignalType.STANDARD);
        // The field ClkPll1 holds the port registered as "dbl"; AddPortDef receives the string,
        // not the field name.
        this.ClkPll1 = this.AddPortDef("dbl", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkPLL0 = this.AddPortDef("pll", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkDPLL = this.AddPortDef("dpll", CyDirection.INPUT, CySignalType.STANDARD);
        // This overload takes a bus width, here DSI_CLOCK_OUTPUTS, which is four lines.
        this.DsiOut = this.AddPortDef("dsi_out", CyDirection.OUTPUT, null, DSI_CLOCK_OUTPUTS, CySignalType.STANDARD);
        this.ClkLFCLK = this.AddPortDef("lfclk", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkHFCLK = this.AddPortDef("hfclk", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkSYSCLK = this.AddPortDef("sysclk", CyDirection.INPUT, CySignalType.STANDARD);
        this.ClkHALFSYSCLK = this.AddPortDef("halfsysclk", CyDirection.INPUT, CySignalType.STANDARD);
        // The divider buses are declared with widths 16, 4 and 64.
        this.ClkUDB = this.AddPortDef("udb_div", CyDirection.INPUT, null, 16, CySignalType.STANDARD);
        this.ClkUAB = this.AddPortDef("uab_div", CyDirection.INPUT, null, 4, CySignalType.STANDARD);
        this.ClkFF = this.AddPortDef("ff_div", CyDirection.INPUT, null, 64, CySignalType.STANDARD);
        this.DsiIn = this.AddPortDef("dsi_in", CyDirection.INPUT, null, DSI_CLOCK_INPUTS, CySignalType.STANDARD);
    }

    /// <summary>
    /// This body assigns none of the port fields and only hands the archiver to the base.
    /// </summary>
    protected CyM0S8CompDefClockBlockCell(CyArchiver ar) : base(ar) {
    }
}
}
