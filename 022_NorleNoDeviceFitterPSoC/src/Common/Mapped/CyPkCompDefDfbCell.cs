/*
 * Defines the DFB cell component's ports and tags the definition with the DFB block type for the
 * fixed-function base class. It provides one clock input, two data inputs, two data outputs, two
 * DMA request outputs and an interrupt output. Unlike the datapath cell, this definition keeps no
 * routable-port list.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    // All components names are lower-case
    [CyTypeMapper]
	[Guid( "3F5A1EC4-8B72-477c-B1BE-45DFF20E74B2" )]
    [CySerializable( Version = 1 )]
    internal
    class CyPkCompDefDfbCell : CyPkFFBCompDef
	{
        public const string RawName = "dfbcell";

        protected CyPkCompDefDfbCell(CyArchiver ar) : base(ar) { }

		/// <summary>
		/// The third argument marks this definition as FFBType.Dfb.
		/// </summary>
		public CyPkCompDefDfbCell( DralaLix d ) : base( d, RawName, Arch.CyPkFFBLocation.FFBType.Dfb )
		{
            Clock = AddPortDef( "clock", CyDirection.Input, CySignalType.Routable );
            // Only ClockSignals is set, without the global channel or routing preference flags the
            // datapath clock carries.
            Clock.ClockFlags = PortDefClockFlags.ClockSignals;
            In1 = AddPortDef( "in_1", CyDirection.Input, CySignalType.Routable );
            In2 = AddPortDef( "in_2", CyDirection.Input, CySignalType.Routable );
            Out1 = AddPortDef( "out_1", CyDirection.Output, CySignalType.Routable );
            Out2 = AddPortDef( "out_2", CyDirection.Output, CySignalType.Routable );
            DmaReq1 = AddPortDef( "dmareq_1", CyDirection.Output, CySignalType.Routable );
            DmaReq2 = AddPortDef( "dmareq_2", CyDirection.Output, CySignalType.Routable );
            Interrupt = AddPortDef( "interrupt", CyDirection.Output, CySignalType.Routable );
		}

        public readonly CyPortDef Clock;
        public readonly CyPortDef In1;
        public readonly CyPortDef In2;
        public readonly CyPortDef Out1;
        public readonly CyPortDef Out2;
        public readonly CyPortDef DmaReq1;
        public readonly CyPortDef DmaReq2;
        public readonly CyPortDef Interrupt;
    };
}
