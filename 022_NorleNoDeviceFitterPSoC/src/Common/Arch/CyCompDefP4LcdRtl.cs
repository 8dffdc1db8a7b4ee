/*
 * Defines a component definition with a digital clock input and two output buses, common and
 * segment. Instead of fixed counts, the widths of both buses are tied to named parameters looked
 * up in the design's name manager. The names are resolved before any port is added, because
 * AddPortDef takes them as arguments.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using Design = NorleNo.Common.Db.DeviceDb.Arch;
using DeviceDb = NorleNo.Common.Db.DeviceDb;

namespace  NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// This corresponds to cy_m0s8_lcd rtl file
    /// Design 'Cy_M0S8_LCD_v1_0'
    /// </summary>
    [Guid("D4895D7D-8D4D-45c4-ACE7-10B4AF148407")]
    [CyTypeMapper]
     [CySerializable]  
    class CyCompDefP4LcdRtl : Design.CyCompDef
    {
        protected CyCompDefP4LcdRtl(CyArchiver ar) : base(ar) { }
#region Public Members

        

        public readonly Design.CyPortDef Clock;
        public readonly Design.CyPortDef Commons;
        public readonly Design.CyPortDef Segments;
#endregion

       
        #region constructors

        public const string RAW_NAME = @"cy_m0s8_lcd_v1_0";
        /// <summary>
        /// Keys looked up through design.NameMgr; the width of each output bus follows the
        /// parameter with this name.
        /// </summary>
        internal const string WIDTH_NAME_COMMON = @"common_width";
        internal const string WIDTH_NAME_SEGMENT = @"segment_width";


        //-------------------------
        // CyCompDefP4LcdRtl Constructor
        //-------------------------
        public CyCompDefP4LcdRtl(Design.DralaLix design) : base(design, RAW_NAME )
        {
            // Each found name is wrapped in a new CyName and then used only as a width argument
            // below.
            Design.CyName commonWidthName = new Design.CyName(design.NameMgr.FindName(CyCompDefP4LcdRtl.WIDTH_NAME_COMMON));
            Design.CyName sgmentWidthName = new Design.CyName(design.NameMgr.FindName(CyCompDefP4LcdRtl.WIDTH_NAME_SEGMENT));

            //
            // PORT DEFS
            //
            Clock = AddPortDef("clock", Design.CyDirection.IN, DeviceDb.Arch.CySignalType.DIGITAL);
            // Passes the looked-up width name with -1 in the numeric width slot, whereas clock
            // gets no width argument at all.
            Commons = AddPortDef("common", Design.CyDirection.OUT, commonWidthName, -1, DeviceDb.Arch.CySignalType.DIGITAL);
            Segments = AddPortDef("segment", Design.CyDirection.OUT, sgmentWidthName, -1, DeviceDb.Arch.CySignalType.DIGITAL);
            return;
        }
        #endregion
    }
}
