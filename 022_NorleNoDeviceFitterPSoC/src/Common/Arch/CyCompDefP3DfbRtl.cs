using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3DfbRtl
	/// <summary>
	/// CyCompDefP3DfbRtl
	/// </summary>
	[Guid("7F33A556-0CE5-44e7-90AF-ACE0BFE5D97D")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3DfbRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_dfb_v1_0";

        /// <summary>
        /// Port -- clock
        /// </summary>
        public readonly CyPortDef m_clock;
        /// <summary>
        /// Port -- in_1
        /// </summary>
        public readonly CyPortDef m_in_1;
        /// <summary>
        /// Port -- in_2
        /// </summary>
        public readonly CyPortDef m_in_2;
        /// <summary>
        /// Port -- out_1
        /// </summary>
        public readonly CyPortDef m_out_1;
        /// <summary>
        /// Port -- out_2
        /// </summary>
        public readonly CyPortDef m_out_2;
        /// <summary>
        /// Port -- dmareq_1
        /// </summary>
        public readonly CyPortDef m_dmareq_1;
        /// <summary>
        /// Port -- dmareq_2
        /// </summary>
        public readonly CyPortDef m_dmareq_2;
        /// <summary>
        /// Port -- interrupt
        /// </summary>
        public readonly CyPortDef m_interrupt;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3DfbRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3DfbRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// The block has paired channels: in_1 and in_2 are inputs, and out_1, out_2, dmareq_1
			// and dmareq_2 are outputs, followed by a single shared interrupt. Each suffixed name
			// is its own single-bit port, not one bit of a bus, so a width-two bus cannot be
			// substituted without changing every name that refers to these ports.
			m_clock = AddPortDef("clock", CyDirection.In, CySignalType.Signal);
			m_in_1 = AddPortDef("in_1", CyDirection.In, CySignalType.Signal);
			m_in_2 = AddPortDef("in_2", CyDirection.In, CySignalType.Signal);
			m_out_1 = AddPortDef("out_1", CyDirection.Out, CySignalType.Signal);
			m_out_2 = AddPortDef("out_2", CyDirection.Out, CySignalType.Signal);
			m_dmareq_1 = AddPortDef("dmareq_1", CyDirection.Out, CySignalType.Signal);
			m_dmareq_2 = AddPortDef("dmareq_2", CyDirection.Out, CySignalType.Signal);
			m_interrupt = AddPortDef("interrupt", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
