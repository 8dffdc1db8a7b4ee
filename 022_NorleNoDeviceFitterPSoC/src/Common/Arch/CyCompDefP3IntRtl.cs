using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3IntRtl
	/// <summary>
	/// CyCompDefP3IntRtl
	/// </summary>
	[Guid("538B96BA-33A2-4fd8-837E-8F46E46245C5")]
	[CySerializable]
	[System.Diagnostics.DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
	internal class CyCompDefP3IntRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_isr_v1_0";

        /// <summary>
        /// Port -- int_signal
        /// </summary>
        public readonly CyPortDef m_int_signal;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3IntRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3IntRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// This block has a single input and no outputs. The string "int_signal" is the port's
			// name and must match the name used wherever the block is connected; renaming the
			// field does not change it.
			m_int_signal = AddPortDef("int_signal", CyDirection.In, CySignalType.Signal);
		}
	}
	#endregion
}
