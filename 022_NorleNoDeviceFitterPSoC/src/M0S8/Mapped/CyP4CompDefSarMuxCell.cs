/*
 * Declares the ports of an analog multiplexer component definition: two input buses sharing one
 * width parameter, a common negative input bus with its own width parameter, and two single-bit
 * analog outputs. The public constructor fixes the component name and the output port names. The
 * protected constructor takes those names as arguments, so a derived definition can rename its
 * outputs and keep the same inputs. The CyArchiver constructor only forwards to the base class.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
	[Guid("9D0E4D3D-5D7E-47dc-AA5B-106B7C255614")]
	[CySerializable(Version = 1)]
	[CyTypeMapper]
	class CyP4CompDefSarMuxCell : CyHOBTOCompDef
	{
		public readonly CyPortDef MuxinPlus;
		public readonly CyPortDef MuxinMinus;
		public readonly CyPortDef CmnNeg;
		public readonly CyPortDef VoutPlus;
		public readonly CyPortDef VoutMinus;

        public const string RawName = "p4sarmuxcell";
	
		protected CyP4CompDefSarMuxCell(CyArchiver ar) : base(ar)
		{
        }
        public CyP4CompDefSarMuxCell(DralaLix d) : this(d, RawName, "vout_plus", "vout_minus")
        {
        }
		protected CyP4CompDefSarMuxCell(DralaLix d, string name, string plusOutName, string minusOutName) : base(d, name, CyPkFFBLocation.FFBType.SAR_MUX)
		{
            // Both widths are named parameters looked up through the design's name manager, not
            // fixed counts, so the bus sizes are not set in this constructor.
            CyName muxinWidth = new CyName(d.NameMgr.FindName("muxin_width"));
            CyName cmnNegWidth = new CyName(d.NameMgr.FindName("cmn_neg_width"));

			MuxinPlus = AddPortDef("muxin_plus", CyDirection.INPUT, muxinWidth, -1, CySignalType.ANALOG);
			MuxinMinus = AddPortDef("muxin_minus", CyDirection.INPUT, muxinWidth, -1, CySignalType.ANALOG);

            CmnNeg = AddPortDef("cmn_neg", CyDirection.INPUT, cmnNegWidth, -1, CySignalType.ANALOG);
                            
            // Unlike the inputs, the outputs get no width argument. Their names come from the
            // caller, and the public constructor passes "vout_plus" and "vout_minus".
            VoutPlus = AddPortDef(plusOutName, CyDirection.OUTPUT, CySignalType.ANALOG);
            VoutMinus = AddPortDef(minusOutName, CyDirection.OUTPUT, CySignalType.ANALOG);
		}
    }
}
