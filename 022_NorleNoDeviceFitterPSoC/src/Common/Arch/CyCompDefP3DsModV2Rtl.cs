/*
 * Defines version 2 of the ds_mod component definition under RAW_NAME. It registers the same
 * eleven ports as version 1, with the same names, directions and widths, and then adds two analog
 * inputs, ext_pin_1 and ext_pin_2, for thirteen in all. The design constructor creates each port
 * with AddPortDef and stores it in a public readonly field. The archiver constructor only forwards
 * to the base class.
 */
#region Namespace References

using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    #region CyCompDefP3DsModV2Rtl

    [CyTypeMapper]
    [Guid("C4C2F2EA-328F-4461-AD81-7B6A521AE5C1")]
    [CySerializable]
    internal class CyCompDefP3DsModV2Rtl : CyCompDef
    {
        #region Member Variables
        public const string RAW_NAME = "cy_psoc3_ds_mod_v2_0";
        /// <summary>
        /// The constructor uses these constants as the port names, so changing one renames the
        /// registered port.
        /// </summary>
        public const string EXT_PIN_ONE_TERM_NAME = "ext_pin_1";
        public const string EXT_PIN_TWO_TERM_NAME = "ext_pin_2";

        public readonly CyPortDef VPlus;
        public readonly CyPortDef VMinus;
        public readonly CyPortDef AClock; 
        public readonly CyPortDef ModBit;
        public readonly CyPortDef ResetUdb; 
        public readonly CyPortDef ResetDec;
        public readonly CyPortDef DecClock;  
        public readonly CyPortDef ModDat;  
        public readonly CyPortDef DOutUdb; 
        public readonly CyPortDef ExtClkCpUdb; 
        public readonly CyPortDef ClkUdb;       
        public readonly CyPortDef ExtPin1;
        public readonly CyPortDef ExtPin2;
        #endregion

        #region Constructors
        /// <summary>
        /// Sets none of the thirteen port fields.
        /// </summary>
        protected CyCompDefP3DsModV2Rtl(CyArchiver ar) : base(ar)
        {

        }

        public CyCompDefP3DsModV2Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            AClock = AddPortDef("aclock", CyDirection.IN, CySignalType.DIGITAL);
            VPlus = AddPortDef("vplus", CyDirection.IN, CySignalType.ANALOG);
            VMinus = AddPortDef("vminus", CyDirection.IN, CySignalType.ANALOG);
            ModBit = AddPortDef("modbit", CyDirection.IN, CySignalType.DIGITAL);
            ResetUdb = AddPortDef("reset_udb", CyDirection.IN, CySignalType.DIGITAL);
            ResetDec = AddPortDef("reset_dec", CyDirection.IN, CySignalType.DIGITAL);
            DecClock = AddPortDef("dec_clock", CyDirection.OUT, CySignalType.DIGITAL);
            // Null width name and fixed widths: 4 for mod_dat and 8 for dout_udb.
            ModDat = AddPortDef("mod_dat", CyDirection.OUT, null, 4, CySignalType.DIGITAL);
            DOutUdb = AddPortDef("dout_udb", CyDirection.OUT, null, 8, CySignalType.DIGITAL);
            ExtClkCpUdb = AddPortDef("extclk_cp_udb", CyDirection.IN, CySignalType.DIGITAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.IN, CySignalType.DIGITAL);
            // The two added ports come last, after the ports shared with version 1.
            ExtPin1 = AddPortDef(EXT_PIN_ONE_TERM_NAME, CyDirection.IN, CySignalType.ANALOG);
            ExtPin2 = AddPortDef(EXT_PIN_TWO_TERM_NAME, CyDirection.IN, CySignalType.ANALOG);
        }
        #endregion
    }
    #endregion
}
