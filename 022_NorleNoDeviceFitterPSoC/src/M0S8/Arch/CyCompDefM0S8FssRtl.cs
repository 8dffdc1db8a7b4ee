/*
 * Declares a serializable component definition for RAW_NAME with three digital ports: the ss_clock
 * input, the ss input built through the longer AddPortDef overload with null and 5, and the
 * ss_updn output. The design constructor adds the ports, and the archiver constructor assigns none
 * of them.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    [CySerializable]
    [System.Runtime.InteropServices.Guid ( "25F076B9-B447-4f39-8E6D-302B87350C9C" )]
    [CyTypeMapperAttribute]
    internal class CyCompDefM0S8FssRtl : CyCompDef
    {
        #region Constants

        public const string RAW_NAME = "cy_psoc4_imo_fss_v1_0";

        #endregion

        #region Members

        public readonly CyPortDef SSClock;
        public readonly CyPortDef SS;
        public readonly CyPortDef SSUpdn;

        #endregion

        #region Constructors

        protected CyCompDefM0S8FssRtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefM0S8FssRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            SSClock = AddPortDef("ss_clock", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            SS      = AddPortDef("ss", CyDirection.INPUT, null, 5, CySignalType.DIGITAL_SIGNAL);

            SSUpdn  = AddPortDef("ss_updn", CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
        }

        #endregion
    }
}
