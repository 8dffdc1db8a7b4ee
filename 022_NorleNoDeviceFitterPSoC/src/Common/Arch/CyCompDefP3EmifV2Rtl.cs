#region DocString

//  <summary>
//
//  Class that defines the External Memory Interface definition attributes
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
    #region CyCompDefP3EmifV2Rtl
    /// <summary>
    /// Has its own Guid, distinct from version 1 of this interface, and is marked CySerializable
    /// with Version = 1.
    /// </summary>
    [Guid("5F93E7FC-579F-4abb-8880-F4BA04F39A51")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    internal class CyCompDefP3EmifV2Rtl : CyCompDef
    {
        #region Member Variables
        /// <summary>
        /// Passed to the base constructor as the name that separates this definition from version
        /// 1.
        /// </summary>
        public const String RAW_NAME = "cy_psoc3_emif_v2_0";
        /// <summary>
        /// The single input port; every other port here is a digital output.
        /// </summary>
        public readonly CyPortDef UDBReady;

        public readonly CyPortDef Clock;
        public readonly CyPortDef CE;
        public readonly CyPortDef OE;
        public readonly CyPortDef ADSC;
        public readonly CyPortDef Sleep;
        public readonly CyPortDef WR;
        public readonly CyPortDef DataOE;
        public readonly CyPortDef XmemWR;
        public readonly CyPortDef XmemRD;
        #endregion

        #region Constructors
        /// <summary>
        /// Forwards the archiver to the base class; none of the ten port fields is set here.
        /// </summary>
        protected CyCompDefP3EmifV2Rtl(CyArchiver ar) : base(ar)
        {

        }

        /// <summary>
        /// Has the same output ports as version 1, except that data_oe replaces data_oe_n, and
        /// udb_ready takes the place of udb_stall as the input.
        /// </summary>
        public CyCompDefP3EmifV2Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Clock = AddPortDef("clock", CyDirection.OUT, CySignalType.DIGITAL);
            CE = AddPortDef("ce", CyDirection.OUT, CySignalType.DIGITAL);
            OE = AddPortDef("oe", CyDirection.OUT, CySignalType.DIGITAL);
            ADSC = AddPortDef("adsc", CyDirection.OUT, CySignalType.DIGITAL);
            Sleep = AddPortDef("sleep", CyDirection.OUT, CySignalType.DIGITAL);
            WR = AddPortDef("wr", CyDirection.OUT, CySignalType.DIGITAL);
            DataOE = AddPortDef("data_oe", CyDirection.OUT, CySignalType.DIGITAL);
            XmemWR = AddPortDef("xmem_wr", CyDirection.OUT, CySignalType.DIGITAL);
            XmemRD = AddPortDef("xmem_rd", CyDirection.OUT, CySignalType.DIGITAL);

            // Added last, after the nine outputs, although its field is declared first.
            UDBReady = AddPortDef("udb_ready", CyDirection.IN, CySignalType.DIGITAL);
        }
        #endregion
    }
    #endregion
}
