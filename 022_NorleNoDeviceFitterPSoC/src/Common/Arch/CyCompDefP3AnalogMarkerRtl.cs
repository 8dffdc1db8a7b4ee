/*
 * Defines the component definition registered under RAW_NAME with one port, an analog input named
 * marker. The design constructor builds the port, and the archiver constructor only hands the
 * archiver to the base class.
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
    #region CyCompDefP3AnalogMarkerRtl

    [CyTypeMapper]
    [Guid("C550940B-4DB5-4572-A1D0-AD005E05A704")]
    [CySerializable]
    internal class CyCompDefP3AnalogMarkerRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_analog_marker_v1_0";

        public readonly CyPortDef Marker;

        #region Constructors
        /// <summary>
        /// Assigns no port field itself, unlike the design constructor.
        /// </summary>
        protected CyCompDefP3AnalogMarkerRtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefP3AnalogMarkerRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            Marker = AddPortDef("marker", CyDirection.IN, CySignalType.ANALOG);
        }

        #endregion
    }
    #endregion
}
