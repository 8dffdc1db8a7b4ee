using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	#region CyCompDefP3UsbRtl
	/// <summary>
	/// CyCompDefP3UsbRtl
	/// </summary>
	[Guid("37E46BC4-00C4-44ec-8900-E030DFDE6480")]
	[CySerializable]
    [CyTypeMapper]
	internal class CyCompDefP3UsbRtl : CyCompDef
	{
        /// <summary>
        /// The RAW_NAME of this object.
        /// </summary>
        public const string RAW_NAME = "cy_psoc3_usb_v1_0";
        /// <summary>
        /// The D_PLUS_TERM_NAME of this object.
        /// </summary>
        public const string D_PLUS_TERM_NAME = "dp";
        /// <summary>
        /// The D_MINUS_TERM_NAME of this object.
        /// </summary>
        public const string D_MINUS_TERM_NAME = "dm";

        /// <summary>
        /// Port - dp
        /// </summary>
        public readonly CyPortDef m_dp;
        /// <summary>
        /// Port - dm
        /// </summary>
        public readonly CyPortDef m_dm;

        /// <summary>
        /// Port - sof_int
        /// </summary>
        public readonly CyPortDef m_sof_int;
        /// <summary>
        /// Port - arb_int
        /// </summary>
        public readonly CyPortDef m_arb_int;
        /// <summary>
        /// Port - ord_int
        /// </summary>
        public readonly CyPortDef m_ord_int;
        /// <summary>
        /// Port - usb_int
        /// </summary>
        public readonly CyPortDef m_usb_int;
        /// <summary>
        /// Port - ept_int
        /// </summary>
        public readonly CyPortDef m_ept_int;
        /// <summary>
        /// Port - dma_req
        /// </summary>
        public readonly CyPortDef m_dma_req;
        /// <summary>
        /// Port - dma_termin
        /// </summary>
        public readonly CyPortDef m_dma_termin;

        /// <summary>
        /// Constructor Utilized for Deserialization
        /// </summary>
        protected CyCompDefP3UsbRtl( CyArchiver ar)
            : base( ar )
        {}
        
        /// <summary>
        /// Constructor 
        /// </summary>
        public CyCompDefP3UsbRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // dp and dm are declared with the Digital type and InOut direction, unlike the one-way
            // Signal ports below. Their names come from the public constants, so other code can
            // refer to these two ports without repeating the strings. Changing a constant renames
            // the port everywhere it is used.
            m_dp = AddPortDef(D_PLUS_TERM_NAME, CyDirection.InOut, CySignalType.Digital);
            m_dm = AddPortDef(D_MINUS_TERM_NAME, CyDirection.InOut, CySignalType.Digital);

            m_sof_int = AddPortDef("sof_int", CyDirection.Out, CySignalType.Signal);
            m_arb_int = AddPortDef("arb_int", CyDirection.Out, CySignalType.Signal);
            m_ord_int = AddPortDef("ord_int", CyDirection.Out, CySignalType.Signal);
            m_usb_int = AddPortDef("usb_int", CyDirection.Out, CySignalType.Signal);
            // ept_int is a nine-bit output bus and dma_req an eight-bit output bus, both given
            // through the overload that takes null and a width. The other interrupt outputs and
            // dma_termin are single bits. A connection to either bus has to match its width, so
            // changing 9 or 8 changes what the block can connect to.
            m_ept_int = AddPortDef("ept_int", CyDirection.Out, null, 9, CySignalType.Signal);
            m_dma_req = AddPortDef("dma_req", CyDirection.Out, null, 8, CySignalType.Signal);
            m_dma_termin = AddPortDef("dma_termin", CyDirection.Out, CySignalType.Signal);
        }
    }
    #endregion
}
