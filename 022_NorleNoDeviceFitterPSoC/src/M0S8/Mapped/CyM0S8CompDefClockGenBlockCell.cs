using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [GuidAttribute("6F3D70FC-4E93-43fd-A8F9-638EFA79967D")]
    [CyTypeMapper]
    [CySerializable(1)]
    internal class CyM0S8CompDefClockGenBlockCell : CyPkFFBCompDef
    {
        /// <summary>
        /// The name used for this type of cell.
        /// </summary>
        public const string RawName = "m0s8clockgenblockcell";
        public const string CLOCK_GEN_IN = "gen_clk_in";
        public const string CLOCK_GEN_OUT = "gen_clk_out";
        public readonly CyPortDef GenClkIn;
        public readonly CyPortDef GenClkOut;

        /// <summary>
        /// Constructor for the case with no UDB blocks.
        /// For the normal use of this class by top level code.
        /// </summary>
        public CyM0S8CompDefClockGenBlockCell(DralaLix d, string name = RawName)
            : base(d, name, CyPkFFBLocation.FFBType.CLOCK)
        {
            // Both ports are 8 bits wide and routed. The input is marked so that both the
            // fixed-function block and the HSIOM clock paths can drive it.
            GenClkIn = AddPortDef(CLOCK_GEN_IN, CyDirection.INPUT, null, 8, CySignalType.ROUTED);
            GenClkIn.ClockFlags = PortDefClockFlags.FFB_CLOCK_INPUT | PortDefClockFlags.HSIOM_CLOCK_INPUT;
            GenClkOut = AddPortDef(CLOCK_GEN_OUT, CyDirection.OUTPUT, null, 8, CySignalType.ROUTED);
        }

        #region Serialization Constructors
        /// <summary>
        /// For now, just have something in.
        /// </summary>
        protected CyM0S8CompDefClockGenBlockCell(CyArchiver ar)
            : base(ar)
        {
            // Empty since there is nothing that cell needs stored that isn't handled by the base classes
        }
        #endregion
    }
}
