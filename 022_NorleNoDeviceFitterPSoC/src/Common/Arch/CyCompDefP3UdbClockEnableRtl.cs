using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3UdbClockEnableRtl
	/// <summary>
	/// CyCompDefP3UdbClockEnableRtl
	/// </summary>
	[Guid("D0393557-9C77-4fef-9693-CF2D61FED6A9")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3UdbClockEnableRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_udb_clock_enable_v1_0";

        /// <summary>
        /// Port -- clockIn
        /// </summary>
        public readonly CyPortDef m_clockIn;
        /// <summary>
        /// Port -- clockOut
        /// </summary>
        public readonly CyPortDef m_clockOut;
        /// <summary>
        /// Port -- enable
        /// </summary>
        public readonly CyPortDef m_enable;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3UdbClockEnableRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3UdbClockEnableRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// The enable port is registered before clock_in even though the fields are declared in
			// the other order. The registered names use underscores ("clock_in", "clock_out")
			// while the fields are camel case, so searches by field name will not find the port
			// strings. If anything depends on registration order, this order is the one that
			// applies.
			m_enable = AddPortDef("enable", CyDirection.In, CySignalType.Signal);
			m_clockIn = AddPortDef("clock_in", CyDirection.In, CySignalType.Signal);
			m_clockOut = AddPortDef("clock_out", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
