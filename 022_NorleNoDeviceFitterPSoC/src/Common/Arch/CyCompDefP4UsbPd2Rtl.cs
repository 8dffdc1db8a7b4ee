/*
 * Defines the component type named by RAW_NAME for a second USB power-delivery primitive. Its
 * design constructor adds all digital ports, in this order: three clock inputs, two interrupt
 * outputs, a comparator output, two transmit-data inputs, seven trigger outputs tr_out_0 to
 * tr_out_6 and an hpd output. The archiver constructor adds no ports itself.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// CyCompDefP4UsbPd2Rtl is a convenience class for instantiating a CcompDef from the .rtl.
    /// </summary>
    [Guid("EDCDD8E3-DDA1-44F7-AF71-7C7BE716256E")]
    [CySerializable]
    [CyTypeMapper]
    class CyCompDefP4UsbPd2Rtl : CyCompDef
    {
        /// <summary>
        /// Passed to the base constructor as the name this definition is created under.
        /// </summary>
        public const string RAW_NAME = "cy_psoc4_usbpd_v2_0";
        protected CyCompDefP4UsbPd2Rtl(CyArchiver ar) : base(ar)
        { }
        /// <summary>
        /// Create an CyCompDefP4UsbPd2Rtl instance.
        /// </summary>
        /// <param name="design">DralaLix</param>
        public CyCompDefP4UsbPd2Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // create the signals exposed by the USB primitive
            AddPortDef("clock_rx", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("clock_tx", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("clock_sar", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("interrupt_wakeup", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // cmp_out alone uses the longer overload, with a null string and the number 2;
            // CyCompDefP4UsbPdRtl adds its cmp_out through the short overload instead.
            AddPortDef("cmp_out", CyDirection.OUTPUT, (string)null, 2, CySignalType.DIGITAL);
            AddPortDef("tx_data", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("tx_data_en", CyDirection.INPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out_0", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out_1", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out_2", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out_3", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out_4", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out_5", CyDirection.OUTPUT, CySignalType.DIGITAL);
            AddPortDef("tr_out_6", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // hpd is added only here, after the trigger outputs, and has no counterpart in
            // CyCompDefP4UsbPdRtl.
            AddPortDef("hpd", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }
}
