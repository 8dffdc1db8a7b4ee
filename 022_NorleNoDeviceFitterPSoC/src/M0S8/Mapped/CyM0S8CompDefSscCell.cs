/*
 * Declares the port set of the serial communication cell definition: four regular inputs and three
 * regular outputs, registered under the raw name that CyM0S8SscCell uses to look it up.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    /// <summary>
    /// Each port field is set once in the public constructor, and cells use it to get or set the
    /// signal on that port.
    /// </summary>
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("11E1B129-5D9B-4ccd-B0AF-F26E3B1ADECD")]
    internal class CyM0S8CompDefSscCell : CyPkFFBCompDef
    {
        /// <summary>
        /// Key passed to the base constructor and used with Locate by CyM0S8SscCell, so the two
        /// must match.
        /// </summary>
        public const string RawName = "ssccell";
        public readonly CyPortDef Rst_n;
        public readonly CyPortDef Scli;
        public readonly CyPortDef Sdai;
        public readonly CyPortDef Csel;
        public readonly CyPortDef Sclo;
        public readonly CyPortDef Sdao;
        public readonly CyPortDef Irq;


        /// <summary>
        /// Used when loading from an archive; it adds no ports itself.
        /// </summary>
        protected CyM0S8CompDefSscCell(CyArchiver ar) : base(ar) { }

        public CyM0S8CompDefSscCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.STC)
        {

            // Inputs
            Rst_n = AddPortDef("rst_n", CyDirection.Input, CySignalType.Regular);
            Scli = AddPortDef("scli", CyDirection.Input, CySignalType.Regular);
            Sdai = AddPortDef("sdai", CyDirection.Input, CySignalType.Regular);
            Csel = AddPortDef("csel", CyDirection.Input, CySignalType.Regular);

            // Outputs
            Sclo = AddPortDef("sclo", CyDirection.Output, CySignalType.Regular);
            Sdao = AddPortDef("sdao", CyDirection.Output, CySignalType.Regular);
            Irq = AddPortDef("irq", CyDirection.Output, CySignalType.Regular);

        }
    }
}
