/*
 * Defines the connect component definition under RAW_NAME with two analog input ports, signal1 and
 * signal2. Their width is tied to a named parameter rather than a fixed bit count.
 */
#region Namespace References

using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;




#endregion

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    #region CyCompDefP3ConnectorRtl

    [Guid("B6CCE6F9-DA8F-4653-938D-657AF4420C68")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP3ConnectorRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_connect_v1_0";
        public const string Is_Net_Join_Name = "is_net_join";

        public readonly CyPortDef Signal1;
        public readonly CyPortDef Signal2;

        #region Constructors
        protected CyCompDefP3ConnectorRtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefP3ConnectorRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Looks up sig_width in the design's name manager and wraps it in a CyName. Its string
            // form is given to both ports so they share one width name, with -1 in the numeric
            // width slot instead of a count.
            CyName sigWidthDefn = new CyName(design.NameMgr.FindName("sig_width"));
            Signal1 = AddPortDef("signal1", CyDirection.IN, (string)sigWidthDefn, -1, CySignalType.ANALOG);
            Signal2 = AddPortDef("signal2", CyDirection.IN, (string)sigWidthDefn, -1, CySignalType.ANALOG);
        }

        #endregion
    }
    #endregion
}
