#region DocString

//  <summary>
//
//  Class that defines the Analog No Connect definition attributes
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

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    #region CyCompDefP3AnalogNoconnectRtl
    [CyTypeMapper]
    [Guid("7CD84CBD-C415-4844-BF17-5E15B431F9BB")]
    [CySerializable]
    internal class CyCompDefP3AnalogNoconnectRtl : CyCompDef
    {
        #region Member Variables
        /// <summary>
        /// Passed to the base constructor as this definition's name, so every instance built from a
        /// design is registered under this string.
        /// </summary>
        public const string RAW_NAME = "cy_analog_noconnect_v1_0";
        public readonly CyPortDef NoConnect;
        #endregion

        #region Constructors
        /// <summary>
        /// Hands the archiver straight to the base class; the body sets no port field, so NoConnect
        /// is not assigned here.
        /// </summary>
        protected CyCompDefP3AnalogNoconnectRtl(CyArchiver ar) : base(ar)
        {
        }

        public CyCompDefP3AnalogNoconnectRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // The only port is one analog input, and its name string is fixed here, separate from
            // the field name.
            NoConnect = AddPortDef("noconnect", CyDirection.IN, CySignalType.ANALOG);
        }
        #endregion
    }
    #endregion
}
