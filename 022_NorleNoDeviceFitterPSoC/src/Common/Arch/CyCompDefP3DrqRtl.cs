using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3DrqRtl
	/// <summary>
	/// CyCompDefP3DrqRtl
	/// </summary>
	[Guid("4934FAD8-3617-451d-BF2F-AA9BCBB6BCC9")]
	[CySerializable]
	[System.Diagnostics.DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
	internal class CyCompDefP3DrqRtl : CyCompDef
	{
        // The RAW_NAME of this object.
        public const string RAW_NAME = "cy_dma_v1_0";

        /// <summary>
        /// Port -- drq
        /// </summary>
        public readonly CyPortDef m_drq;
        /// <summary>
        /// Port -- trq
        /// </summary>
        public readonly CyPortDef m_trq;
        /// <summary>
        /// Port -- nrq
        /// </summary>
        public readonly CyPortDef m_nrq;
        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3DrqRtl( CyArchiver ar ) : 
            base( ar ) 
        {}
        /// <summary>
        /// Constructor 
        /// </summary>
		public CyCompDefP3DrqRtl(DralaLix design)
            : base(design, RAW_NAME)
		{
			// The port names passed here are the strings the block is matched by, so they must
			// stay as written; the field names are only handles. Two request inputs feed one
			// output. Each constructor call registers one port on the definition, and the
			// deserialization constructor adds none, so ports restored from a saved design come
			// from the archive rather than from these calls.
			m_drq = AddPortDef("drq", CyDirection.In, CySignalType.Signal);
			m_trq = AddPortDef("trq", CyDirection.In, CySignalType.Signal);
			m_nrq = AddPortDef("nrq", CyDirection.Out, CySignalType.Signal);
		}
	}
	#endregion
}
