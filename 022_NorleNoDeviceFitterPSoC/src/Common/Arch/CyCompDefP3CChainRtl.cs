using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3CChainRtl
	/// <summary>
	/// CyCompDefP3CChainRtl
	/// </summary>
	[Guid("8AC0E675-9792-4f56-BA1C-2216D0E5BC69")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3CChainRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_carry";

        /// <summary>
        /// Port -- cin
        /// </summary>
        public readonly CyPortDef m_cin;
        /// <summary>
        /// Port -- cpt0
        /// </summary>
        public readonly CyPortDef m_cpt0;
        /// <summary>
        /// Port -- cpt1
        /// </summary>
        public readonly CyPortDef m_cpt1;
        /// <summary>
        /// Port -- sum
        /// </summary>
        public readonly CyPortDef m_sum;
        /// <summary>
        /// Port -- cout
        /// </summary>
        public readonly CyPortDef m_cout;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3CChainRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3CChainRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// Ports are single-bit signals here; only the decimator, USB and LCD blocks pass an
			// explicit width. Three inputs come first, then the two outputs, sum and cout. The
			// names cin and cout must match the port names elsewhere, since lookups by name would
			// otherwise fail to find the carry ports.
			m_cin = AddPortDef("cin", CyDirection.In, CySignalType.Signal);
			m_cpt0 = AddPortDef("cpt0", CyDirection.In, CySignalType.Signal);
			m_cpt1 = AddPortDef("cpt1", CyDirection.In, CySignalType.Signal);
			m_sum = AddPortDef("sum", CyDirection.Out, CySignalType.Signal);
			m_cout = AddPortDef("cout", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
