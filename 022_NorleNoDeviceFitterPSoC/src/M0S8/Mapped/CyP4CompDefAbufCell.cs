/*
 * Declares the port set of an analog buffer cell definition: analog plus and minus inputs, two
 * analog outputs, a bidirectional rs_bot terminal, and one or two regular comparator outputs. The
 * public constructor uses the default output names and includes the inverted comparator port. A
 * derived definition can pass its own name and output names and leave the inverted port out.
 */
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System;
using System.Runtime.InteropServices;

using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Base.Expressions;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("F7780D59-9A67-4a1c-AC35-407A81846D32")]
    internal class CyP4CompDefAbufCell : CyHOBTOCompDef
    {
        /// <summary>
        /// Raw name of the default definition; a derived definition registers under the name it
        /// passes instead.
        /// </summary>
        public const string RawName = "p4abufcell";
        public readonly CyPortDef Vplus;
        public readonly CyPortDef Vminus;
        public readonly CyPortDef Vout1;
        public readonly CyPortDef RsBot;
        public readonly CyPortDef Vout10;
        public readonly CyPortDef Cmpout;
        public readonly CyPortDef Cmpout_N;

        protected CyP4CompDefAbufCell(CyArchiver ar) : base(ar) { }
        /// <summary>
        /// Chains to the protected constructor with vout1, vout10 and the inverted comparator
        /// output enabled.
        /// </summary>
        public CyP4CompDefAbufCell(DralaLix d)
            : this(d, RawName, "vout1", "vout10", true)
        {
        }

        // caller can supply cell names if needed
        // for example, eventgenerator cell doesn't have a cmp inverted dsi output.
        protected CyP4CompDefAbufCell(DralaLix d, string compDefName, string out1xName, string out10xName, bool createInvertedDsi)
            : base(d, compDefName,
                CyPkFFBLocation.FFBType.ADCVDDA
            )
        {
            // Only the two output names vary; vplus, vminus, rs_bot and the comparator port names
            // are fixed for every derived definition.
            Vplus = AddPortDef("vplus", CyDirection.Input, null, 0, CySignalType.Analog);
            Vminus = AddPortDef("vminus", CyDirection.Input, null, 0, CySignalType.Analog);
            Vout1 = AddPortDef(out1xName, CyDirection.Output, null, 0, CySignalType.Analog);
            RsBot = AddPortDef("rs_bot", CyDirection.BiDirect, null, 0, CySignalType.Analog);
            Vout10 = AddPortDef(out10xName, CyDirection.Output, null, 0, CySignalType.Analog);
            Cmpout = AddPortDef("ctb_dsi_comp", CyDirection.Output, null, 0, CySignalType.Regular);
            // When createInvertedDsi is false, Cmpout_N stays null, so code reading it from such a
            // definition gets null.
            if (createInvertedDsi)
            {
                Cmpout_N = AddPortDef("ctb_dsi_comp_n", CyDirection.Output, null, 0, CySignalType.Regular);
            }
        }
    }
}
