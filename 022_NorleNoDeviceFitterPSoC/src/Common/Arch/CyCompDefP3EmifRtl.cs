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
    #region CyCompDefP3EmifRtl
    /// <summary>
    /// The fixed Guid and CySerializable with Version = 1 mark this type; version 2 of the
    /// interface is a separate class with its own Guid.
    /// </summary>
    [Guid("02273F40-3742-4ffa-888F-42B0EE242F2F")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyCompDefP3EmifRtl : CyCompDef
    {
        #region Member Variables
        /// <summary>
        /// Handed to the base constructor as the definition's name.
        /// </summary>
        public const String RAW_NAME = "cy_psoc3_emif_v1_0";
        /// <summary>
        /// udb_stall is the only input; the other nine ports are digital outputs.
        /// </summary>
        public readonly CyPortDef UDBStall;

        public readonly CyPortDef Clock;
        public readonly CyPortDef CE;
        public readonly CyPortDef OE;
        public readonly CyPortDef ADSC;
        public readonly CyPortDef Sleep;
        public readonly CyPortDef WR;
        public readonly CyPortDef DataOEn;
        public readonly CyPortDef XmemWR;
        public readonly CyPortDef XmemRD;
        #endregion

        #region Constructors
        /// <summary>
        /// Passes the archiver to the base class and sets none of the ten port fields.
        /// </summary>
        protected CyCompDefP3EmifRtl(CyArchiver ar) : base(ar)
        {

        }

        /// <summary>
        /// Registers the nine digital outputs and then the digital input, storing each AddPortDef
        /// result in its readonly field.
        /// </summary>
        public CyCompDefP3EmifRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Clock = AddPortDef("clock", CyDirection.OUT, CySignalType.DIGITAL);
            CE = AddPortDef("ce", CyDirection.OUT, CySignalType.DIGITAL);
            OE = AddPortDef("oe", CyDirection.OUT, CySignalType.DIGITAL);
            ADSC = AddPortDef("adsc", CyDirection.OUT, CySignalType.DIGITAL);
            Sleep = AddPortDef("sleep", CyDirection.OUT, CySignalType.DIGITAL);
            WR = AddPortDef("wr", CyDirection.OUT, CySignalType.DIGITAL);
            // Registered as data_oe_n, whereas version 2 of this class uses data_oe.
            DataOEn = AddPortDef("data_oe_n", CyDirection.OUT, CySignalType.DIGITAL);
            XmemWR = AddPortDef("xmem_wr", CyDirection.OUT, CySignalType.DIGITAL);
            XmemRD = AddPortDef("xmem_rd", CyDirection.OUT, CySignalType.DIGITAL);

            // Added after all the outputs, even though its field is declared first.
            UDBStall = AddPortDef("udb_stall", CyDirection.IN, CySignalType.DIGITAL);
        }
        #endregion
    }
    #endregion
}
