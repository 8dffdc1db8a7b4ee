using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3I2cRtl
	/// <summary>
	/// CyCompDefP3I2cRtl
	/// </summary>
	[Guid("F2D49AC7-560D-4c5a-A7D9-82CF08E33E3D")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3I2cRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_i2c_v1_0";

        /// <summary>
        /// Port -- clock
        /// </summary>
        public readonly CyPortDef m_clock;
        /// <summary>
        /// Port -- scl_in
        /// </summary>
        public readonly CyPortDef m_scl_in;
        /// <summary>
        /// Port -- scl_out
        /// </summary>
        public readonly CyPortDef m_scl_out;
        /// <summary>
        /// Port -- sda_in
        /// </summary>
        public readonly CyPortDef m_sda_in;
        /// <summary>
        /// Port -- sda_out
        /// </summary>
        public readonly CyPortDef m_sda_out;
        /// <summary>
        /// Port -- interrupt
        /// </summary>
        public readonly CyPortDef m_interrupt;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3I2cRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3I2cRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// The serial clock and data lines are each split into a separate input and output port
			// (scl_in and scl_out, sda_in and sda_out) rather than one two-way port. That keeps
			// every port here a plain one-way signal, unlike the USB dp and dm ports, which are
			// InOut. Registration interleaves the inputs and outputs by line, clock first and
			// interrupt last.
			m_clock = AddPortDef("clock", CyDirection.In, CySignalType.Signal);
			m_scl_in = AddPortDef("scl_in", CyDirection.In, CySignalType.Signal);
			m_scl_out = AddPortDef("scl_out", CyDirection.Out, CySignalType.Signal);
			m_sda_in = AddPortDef("sda_in", CyDirection.In, CySignalType.Signal);
			m_sda_out = AddPortDef("sda_out", CyDirection.Out, CySignalType.Signal);
			m_interrupt = AddPortDef("interrupt", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
