using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3DecimatorRtl
	/// <summary>
	/// CyCompDefP3DecimatorRtl
	/// </summary>
	[Guid("FE7EF023-2388-4bd5-A694-920B590FD638")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3DecimatorRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_psoc3_decimator_v1_0";

        /// <summary>
        /// Port -- aclock
        /// </summary>
        public readonly CyPortDef m_aclock;
        /// <summary>
        /// Port -- mod_dat
        /// </summary>
        public readonly CyPortDef m_mod_dat;
        /// <summary>
        /// Port -- ext_start
        /// </summary>
        public readonly CyPortDef m_ext_start;
        /// <summary>
        /// Port -- mod_reset
        /// </summary>
        public readonly CyPortDef m_mod_reset;
        /// <summary>
        /// Port -- interrupt
        /// </summary>
        public readonly CyPortDef m_interrupt;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3DecimatorRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3DecimatorRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			m_aclock = AddPortDef("aclock", CyDirection.In, CySignalType.Signal);
			// This overload adds two arguments before the signal type: null, then a width. Here
			// the width is 4, so mod_dat is a four-bit input bus, the only multi-bit port on this
			// block. Every other port here uses the short overload. The null argument is passed
			// the same way wherever a width is given.
			m_mod_dat = AddPortDef("mod_dat", CyDirection.In, null, 4, CySignalType.Signal);
			m_ext_start = AddPortDef("ext_start", CyDirection.In, CySignalType.Signal);
			m_mod_reset = AddPortDef("mod_reset", CyDirection.Out, CySignalType.Signal);
			m_interrupt = AddPortDef("interrupt", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
