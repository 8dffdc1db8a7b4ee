using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3LcdCtrlRtl
	/// <summary>
	/// CyCompDefP3LcdCtrlRtl
	/// </summary>
	[Guid("E5CA120B-61E5-4ede-BE19-88E7E8DA41CD")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3LcdCtrlRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_lcd_v1_0";

        /// <summary>
        /// Port - drive_en
        /// </summary>
        public readonly CyPortDef m_drive_en;
        /// <summary>
        /// Port - en_hi
        /// </summary>
        public readonly CyPortDef m_en_hi;
        /// <summary>
        /// Port - frame
        /// </summary>
        public readonly CyPortDef m_frame;
        /// <summary>
        /// Port - data_clk
        /// </summary>
        public readonly CyPortDef m_data_clk;
        /// <summary>
        /// Port - dac_dis
        /// </summary>
        public readonly CyPortDef m_dac_dis;
        /// <summary>
        /// Port - chop_clk
        /// </summary>
        public readonly CyPortDef m_chop_clk;
        /// <summary>
        /// Port - bias
        /// </summary>
        public readonly CyPortDef m_bias;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3LcdCtrlRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3LcdCtrlRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			m_drive_en = AddPortDef("drive_en", CyDirection.In, CySignalType.Signal);
			m_frame = AddPortDef("frame", CyDirection.In, CySignalType.Signal);
			m_data_clk = AddPortDef("data_clk", CyDirection.In, CySignalType.Signal);
			// bias is registered in the middle of the inputs, out of field declaration order. It
			// is the only port on this block that is InOut, of Digital type and five bits wide.
			// Every other port here is a single-bit Signal input, and the block has no outputs at
			// all. Changing the width changes the bus seen by anything connected to it.
			m_bias = AddPortDef("bias", CyDirection.InOut, null, 5, CySignalType.Digital);
			m_en_hi = AddPortDef("en_hi", CyDirection.In, CySignalType.Signal);
			m_dac_dis = AddPortDef("dac_dis", CyDirection.In, CySignalType.Signal);
			m_chop_clk = AddPortDef("chop_clk", CyDirection.In, CySignalType.Signal);
		}
	}
	#endregion
}
