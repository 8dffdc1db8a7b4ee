#region DocString

//  <summary>
//
//  PocO Class to extend the component definition property values further.
//
//  </summary>

#endregion


#region Namespace References

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Extensions.Common;


#endregion

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    #region CyCompDefP3LcdCtrlV2Rtl

    [Guid("B77FE16C-B15E-4ef6-93F8-C9C5C684B79F")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP3LcdCtrlV2Rtl : CyCompDef
    {
        #region Member Variables
        public const String RAW_NAME = "cy_psoc3_lcd_v2_0";
        public readonly CyPortDef m_drive_en;
        public readonly CyPortDef m_frame;
        public readonly CyPortDef m_data_clk;
        public readonly CyPortDef m_int_clr;

        public readonly CyPortDef m_lp_ack_udb;
        public readonly CyPortDef m_mode_1;
        public readonly CyPortDef m_mode_2;
        public readonly CyPortDef m_int;

        /// <summary>
        /// The only analog port and the only one with direction INOUT.
        /// </summary>
        public readonly CyPortDef m_bias;
        #endregion

        #region Constructors
        /// <summary>
        /// Forwards the archiver to the base class and assigns no port field.
        /// </summary>
        protected CyCompDefP3LcdCtrlV2Rtl(CyArchiver ar) : base(ar)
        {

        }

        /// <summary>
        /// Gives the base the definition name as a literal rather than RAW_NAME. The two strings
        /// match now, so a change to one must also be made to the other to keep RAW_NAME equal to
        /// the registered name.
        /// </summary>
        public CyCompDefP3LcdCtrlV2Rtl(DralaLix design)
            : base(design, "cy_psoc3_lcd_v2_0")
        {
            m_drive_en = AddPortDef("drive_en", CyDirection.IN, CySignalType.DIGITAL);
            m_frame = AddPortDef("frame", CyDirection.IN, CySignalType.DIGITAL);
            m_data_clk = AddPortDef("data_clk", CyDirection.IN, CySignalType.DIGITAL);
            // bias is five wide, passed as a fixed width with no width name. It is added fourth,
            // even though its field is declared last.
            m_bias = AddPortDef("bias", CyDirection.INOUT, null, 5, CySignalType.ANALOG);

            m_int_clr = AddPortDef("int_clr", CyDirection.IN, CySignalType.DIGITAL);
            m_lp_ack_udb = AddPortDef("lp_ack_udb", CyDirection.IN, CySignalType.DIGITAL);
            m_mode_1 = AddPortDef("mode_1", CyDirection.IN, CySignalType.DIGITAL);
            m_mode_2 = AddPortDef("mode_2", CyDirection.IN, CySignalType.DIGITAL);
            // interrupt, held in m_int, is the only output; all other ports here are inputs or,
            // for bias, INOUT.
            m_int = AddPortDef("interrupt", CyDirection.OUT, CySignalType.DIGITAL);
        }

        #endregion
    }
    #endregion
}
