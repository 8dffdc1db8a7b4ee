#region File_Header

// A class for amux component
#endregion File_Header

using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CySerializable(Version = 1), CyTypeMapper]
    [global::System.Runtime.InteropServices.Guid("4AA7AFFD-74EB-4cef-B348-C85AC83D8763")]
    internal class CyPkCompDefAmuxCell : CyPkFFBCompDef
    {
        #region Instance vars

        /// <summary>
        /// Name this definition is registered under through its base constructor, as FFB type Amux.
        /// </summary>
        public const string RawName = "amuxcell";

        public readonly CyPortDef Muxin;
        public readonly CyPortDef HWCtrl;
        public readonly CyPortDef Vout;

        #endregion Instance vars

        #region Construction

        protected CyPkCompDefAmuxCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkCompDefAmuxCell(DralaLix d) :
            base(d, RawName, CyPkFFBLocation.FFBType.Amux)
        {
            // The width comes from the name cy_muxin_width, and Muxin and HWCtrl both use it, so
            // the two buses share one width parameter.
            var width = new CyName(d.NameMgr.FindName("cy_muxin_width"));
            // Muxin is a bidirectional analog bus, while HWCtrl is a digital input.
            Muxin = AddPortDef("muxin", CyDirection.Inout, width, -1, CySignalType.Analog);
            HWCtrl = AddPortDef("hw_ctrl_en", CyDirection.Input, width, -1, CySignalType.Digital);
            // Unlike the two bus ports above, Vout uses the overload without a width argument.
            Vout = AddPortDef("vout", CyDirection.Inout, CySignalType.Analog);
        }

        #endregion Construction
    }
}
