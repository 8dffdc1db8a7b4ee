using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3DigitalSentinelRtl
	/// <summary>
	/// CyCompDefP3DigitalSentinelRtl
	/// </summary>
	[Guid("7AA61040-FA21-4bc2-8EF7-AACDE97E9DC4")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3DigitalSentinelRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_digital_sentinel_v1_0";

        /// <summary>
        /// Port -- watch
        /// </summary>
        public readonly CyPortDef m_watch;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3DigitalSentinelRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3DigitalSentinelRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// One input port and nothing else. This block has no outputs, so nothing it defines
			// can drive another signal. The name "watch" is the port's identity for this
			// definition and has to match the name used wherever the block is connected.
			m_watch = AddPortDef("watch", CyDirection.In, CySignalType.Signal);
		}
	}
	#endregion
}
