/*
 * Defines the clock component definition named by RAW_NAME with two digital outputs, clock_out and
 * dig_domain_out. The design constructor registers both and keeps them in public readonly fields,
 * while the archiver constructor only forwards to the base class.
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
    #region CyCompDefP3ClockCtrlRtl

    [Guid("1F912B5A-AA17-4b2a-B75C-38904216B845")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyCompDefP3ClockCtrlRtl : CyCompDef
    {
        public const string RAW_NAME = "cy_clock_v1_0";

        public readonly CyPortDef m_clock_out;
        public readonly CyPortDef m_adig_clock_out;

        #region Constructors
        protected CyCompDefP3ClockCtrlRtl(CyArchiver ar) : base(ar)
        {

        }

        public CyCompDefP3ClockCtrlRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            m_clock_out = AddPortDef("clock_out", CyDirection.OUT, CySignalType.DIGITAL);
            // The field is m_adig_clock_out, but the port is registered as dig_domain_out.
            m_adig_clock_out = AddPortDef("dig_domain_out", CyDirection.OUT, CySignalType.DIGITAL);
        }

        #endregion
    }
    #endregion
}
