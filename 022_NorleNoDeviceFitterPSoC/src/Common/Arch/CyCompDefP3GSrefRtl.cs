/*
 * Defines the gsref component definition under RAW_NAME with a single digital output port,
 * sig_out. The design constructor creates it and holds it in Out, while the archiver constructor
 * only forwards to the base class.
 */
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
    #region CyCompDefP3GSrefRtl

    [Guid("66390E04-F871-466c-871A-FDBE91433E88")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP3GSrefRtl : CyCompDef
    {
        #region Member Variables
        public const string RAW_NAME = "cy_gsref_v1_0";
        public const string ID_NAME = "guid";
        public readonly CyPortDef Out;
        #endregion

        #region Constructors
        protected CyCompDefP3GSrefRtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefP3GSrefRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Field Out maps to the port name sig_out.
            Out = AddPortDef("sig_out", CyDirection.OUT, CySignalType.DIGITAL);
        }

        #endregion
    }
    #endregion
}
