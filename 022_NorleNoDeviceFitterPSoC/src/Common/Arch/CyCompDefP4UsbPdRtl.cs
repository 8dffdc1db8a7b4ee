/*
 * Defines the component type named by RAW_NAME for a USB power-delivery primitive, adding thirteen
 * digital ports when built for a design: three clock inputs, two interrupt outputs, cmp_out, two
 * transmit-data inputs and five trigger outputs. The archiver constructor only hands the archiver
 * to the base class.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// CyCompDefP4UsbPdRtl is a convenience class for instantiating a CcompDef from the .rtl.
    /// </summary>
    [Guid("E23787F3-6923-4AD7-896B-496C3A426E66")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4UsbPdRtl : CyCompDef
    {
        /// <summary>
        /// Differs from the CyCompDefP4UsbPd2Rtl name only in its suffix, v1_0 against v2_0.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_usbpd_v1_0";
        protected CyCompDefP4UsbPdRtl(CyArchiver ar) : base(ar)
        { }
        /// <summary>
        /// Create an CyCompDefP4UsbPdRtl instance.
        /// </summary>
        /// <param name="design">DralaLix</param>
        public CyCompDefP4UsbPdRtl(DralaLix design) : base(design, RAW_NAME)
        {
            // create the signals exposed by the USB primitive
            AddPortDef("clock_rx", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("clock_tx", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("clock_sar", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("interrupt_wakeup", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // Unlike CyCompDefP4UsbPd2Rtl, cmp_out here uses the three-argument overload, with no
            // extra string or number.
            AddPortDef("cmp_out", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("tx_data", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("tx_data_en", CyDirection.INPUT, CySignalType.DIGITAL);
            // Trigger outputs stop at tr_out_4 here, and no hpd port follows them.
            AddPortDef("tr_out_0", CyDirection.OUTPUT, CySignalType.DIGITAL);       
            AddPortDef("tr_out_1", CyDirection.OUTPUT, CySignalType.DIGITAL); 
            AddPortDef("tr_out_2", CyDirection.OUTPUT, CySignalType.DIGITAL); 
            AddPortDef("tr_out_3", CyDirection.OUTPUT, CySignalType.DIGITAL); 
            AddPortDef("tr_out_4", CyDirection.OUTPUT, CySignalType.DIGITAL); 
        }
    }

}
