/*
 * Defines version 1 of the ds_mod component definition, named by RAW_NAME, with eleven ports: two
 * analog inputs (vplus and vminus), seven digital ports added without an explicit width, and two
 * multi-bit digital outputs, mod_dat and dout_udb. The design constructor registers each port
 * through AddPortDef and keeps the result in a public readonly field. The archiver constructor
 * forwards to the base class and sets no field.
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
    #region CyCompDefP3DsModV1Rtl

    [CyTypeMapper]
    [Guid("3FC16695-B80A-44a0-BDC4-CD1CC038771D")]
    [CySerializable]
    internal class CyCompDefP3DsModV1Rtl : CyCompDef
    {
        #region Member Variables
        public const string RAW_NAME = "cy_psoc3_ds_mod_v1_0";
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
        #endregion

        #region Constructors
        /// <summary>
        /// Passes the archiver to the base class and leaves all eleven port fields unset in its
        /// body.
        /// </summary>
        protected CyCompDefP3DsModV1Rtl(CyArchiver ar) : base(ar)
        {

        }

        public CyCompDefP3DsModV1Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Ports are added in this call order, which starts with aclock and so differs from the
            // field declaration order.
            AClock = AddPortDef("aclock", CyDirection.IN, CySignalType.DIGITAL);
            VPlus = AddPortDef("vplus", CyDirection.IN, CySignalType.ANALOG);
            VMinus = AddPortDef("vminus", CyDirection.IN, CySignalType.ANALOG);
            ModBit = AddPortDef("modbit", CyDirection.IN, CySignalType.DIGITAL);
            ResetUdb = AddPortDef("reset_udb", CyDirection.IN, CySignalType.DIGITAL);
            ResetDec = AddPortDef("reset_dec", CyDirection.IN, CySignalType.DIGITAL);
            DecClock = AddPortDef("dec_clock", CyDirection.OUT, CySignalType.DIGITAL);
            // This overload takes no width name (null) and a fixed width, so mod_dat gets 4 and
            // dout_udb gets 8 below.
            ModDat = AddPortDef("mod_dat", CyDirection.OUT, null, 4, CySignalType.DIGITAL);
            DOutUdb = AddPortDef("dout_udb", CyDirection.OUT, null, 8, CySignalType.DIGITAL);
            ExtClkCpUdb = AddPortDef("extclk_cp_udb", CyDirection.IN, CySignalType.DIGITAL);
            ClkUdb = AddPortDef("clk_udb", CyDirection.IN, CySignalType.DIGITAL);
        }

        #endregion
    }
    #endregion
}
