using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3TimerRtl
	/// <summary>
	/// CyCompDefP3TimerRtl
	/// </summary>
	[Guid("32435433-EB7A-47e3-9422-2F7D2D71E78B")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3TimerRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_timer_v1_0";

        /// <summary>
        /// Port -- clock
        /// </summary>
        public readonly CyPortDef m_clock;
        /// <summary>
        /// Port -- kill
        /// </summary>
        public readonly CyPortDef m_kill;
        /// <summary>
        /// Port -- enable
        /// </summary>
        public readonly CyPortDef m_enable;
        /// <summary>
        /// Port -- capture
        /// </summary>
        public readonly CyPortDef m_capture;
        /// <summary>
        /// Port -- timer_reset
        /// </summary>
        public readonly CyPortDef m_timer_reset;
        /// <summary>
        /// Port -- tc
        /// </summary>
        public readonly CyPortDef m_tc;
        /// <summary>
        /// Port -- compare
        /// </summary>
        public readonly CyPortDef m_compare;
        /// <summary>
        /// Port -- interrupt
        /// </summary>
        public readonly CyPortDef m_interrupt;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3TimerRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3TimerRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// Five inputs are registered first, then three outputs, all single-bit signals. The
			// port strings must stay exactly as written because they are the names the definition
			// exposes. Keeping the field names matching the strings (m_tc for "tc", m_timer_reset
			// for "timer_reset") lets the readonly fields be traced to the ports by name. They are
			// readonly and set only in this constructor, so a definition restored through the
			// archiver constructor never assigns them here.
			m_clock = AddPortDef("clock", CyDirection.In, CySignalType.Signal);
			m_kill = AddPortDef("kill", CyDirection.In, CySignalType.Signal);
			m_enable = AddPortDef("enable", CyDirection.In, CySignalType.Signal);
			m_capture = AddPortDef("capture", CyDirection.In, CySignalType.Signal);
			m_timer_reset = AddPortDef("timer_reset", CyDirection.In, CySignalType.Signal);
			m_tc = AddPortDef("tc", CyDirection.Out, CySignalType.Signal);
			m_compare = AddPortDef("compare", CyDirection.Out, CySignalType.Signal);
			m_interrupt = AddPortDef("interrupt", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
