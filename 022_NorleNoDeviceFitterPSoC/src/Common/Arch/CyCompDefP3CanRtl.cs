using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3CanRtl
	/// <summary>
	/// CyCompDefP3CanRtl
	/// </summary>
	[Guid("9CED1422-D504-4624-81AB-B5611CEDE661")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3CanRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_can_v1_0";

        /// <summary>
        /// Port -- clock
        /// </summary>
        public readonly CyPortDef m_clock;
        /// <summary>
        /// Port -- can_rx
        /// </summary>
        public readonly CyPortDef m_can_rx;
        /// <summary>
        /// Port -- can_tx
        /// </summary>
        public readonly CyPortDef m_can_tx;
        /// <summary>
        /// Port -- can_tx_en
        /// </summary>
        public readonly CyPortDef m_can_tx_en;
        /// <summary>
        /// Port -- interrupt
        /// </summary>
        public readonly CyPortDef m_interrupt;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3CanRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3CanRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// Two inputs, clock and can_rx, come first, followed by three single-bit outputs. The
			// interrupt port name is shared with the decimator, I2C, timer and filter blocks; it
			// only needs to be unique within this definition, because each definition keeps its
			// own port list. Changing a string here renames the port as seen by any design that
			// uses this block.
			m_clock = AddPortDef("clock", CyDirection.In, CySignalType.Signal);
			m_can_rx = AddPortDef("can_rx", CyDirection.In, CySignalType.Signal);
			m_can_tx = AddPortDef("can_tx", CyDirection.Out, CySignalType.Signal);
			m_can_tx_en = AddPortDef("can_tx_en", CyDirection.Out, CySignalType.Signal);
			m_interrupt = AddPortDef("interrupt", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
