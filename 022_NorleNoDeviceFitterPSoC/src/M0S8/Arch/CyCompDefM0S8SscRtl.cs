/*
 * Declares a serializable component definition for RAW_NAME with seven single-signal digital
 * ports, four inputs followed by three outputs, each created by the design constructor through
 * AddPortDef and kept in a readonly field.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    [CySerializable]
    [System.Runtime.InteropServices.Guid ( "C15B5F4A-72E8-4de7-9425-5B2DEC1FFCCE" )]
    [CyTypeMapperAttribute]
    internal class CyCompDefM0S8SscRtl : CyCompDef
    {
        #region Constants

        public const string RAW_NAME = "cy_tsg4_ssc_v1_0";

        #endregion

        #region Members

        public readonly CyPortDef RST_N;
        public readonly CyPortDef SCLI;
        public readonly CyPortDef SDAI;
        public readonly CyPortDef CSEL;

        public readonly CyPortDef SCLO;
        public readonly CyPortDef SDAO;
        public readonly CyPortDef IRQ;

        #endregion

        #region Constructors

        /// <summary>
        /// Restores the definition from an archive through the base class only, so none of the port
        /// fields is assigned here.
        /// </summary>
        protected CyCompDefM0S8SscRtl(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompDefM0S8SscRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // Ports are added in this order, inputs first, and each field keeps the definition
            // that AddPortDef returns.
            RST_N = AddPortDef("rst_n", CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            SCLI  = AddPortDef("scli",  CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            SDAI  = AddPortDef("sdai",  CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);
            CSEL  = AddPortDef("csel",  CyDirection.INPUT, CySignalType.DIGITAL_SIGNAL);

            SCLO  = AddPortDef("sclo",  CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            SDAO  = AddPortDef("sdao",  CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
            IRQ   = AddPortDef("irq",   CyDirection.OUTPUT, CySignalType.DIGITAL_SIGNAL);
        }

        #endregion
    }
}
