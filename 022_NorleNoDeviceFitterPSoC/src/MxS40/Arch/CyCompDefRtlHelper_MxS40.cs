/*
 * Creates one RTL component definition for each supported MxS40 block type against a given design.
 * Each object is built and then dropped at once, so any lasting effect comes from what its
 * constructor does with the design. The RTC definition is one example: it hands the design to its
 * base and adds its port definitions there. Nothing is returned and no state is kept in this
 * class.
 */
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    internal static class CyCompDefRtlHelper_MxS40
    {
        #region RTL Comp Def Initialize

        /// <summary>
        /// Has to run before RTL components of these types are used, since it is what builds their
        /// definitions for the design.
        /// </summary>
        public static void InitRtlCompdefs(DralaLix design)
        {
            // No reference is kept to the new object; only its constructor's work on the design
            // matters.
            new CyCompDefMxS40TcpwmV1_0Rtl(design);
            new CyCompDefMxS40DwV1_0Rtl(design);
            new CyCompDefMxS40GpioV1_0Rtl(design);
            new CyCompDefMxS40SmartioV1_0Rtl(design);
            new CyCompDefMxS40SmifV1_0Rtl(design);
            new CyCompDefMxS40BleV1_0Rtl(design);
            new CyCompDefMxS40ScbV1_0Rtl(design);
            // SCB has two versions, and each gets its own definition next to the 1.0 one.
            new CyCompDefMxS40ScbV1_10Rtl(design);
            new CyCompDefMxS40CsdV1_0Rtl(design);
            new CyCompDefMxS40UsbV1_0Rtl(design);
            new CyCompDefMxS40IpcV1_0Rtl(design);
            new CyCompDefMxS40CryptoV1_0Rtl(design);
            new CyCompDefMxS40ProfileV1_0Rtl(design);
            new CyCompDefMxS40I2sV1_0Rtl(design);
            new CyCompDefMxS40PdmV1_0Rtl(design);
            new CyCompDefMxS40LpcompV1_0Rtl(design);
            new CyCompDefMxS40IsrV1_0Rtl(design);
            new CyCompDefMxS40SampleholdV1_0Rtl(design);
            new CyCompDefMxS40CsidacV1_0Rtl(design);
            new CyCompDefMxS40OpampV1_0Rtl(design);
            new CyCompDefMxS40LcdV1_0Rtl(design);
            new CyCompDefMxS40CtdacV1_0Rtl(design);
            // CTDAC likewise has both a 1.0 and a 1.10 definition.
            new CyCompDefMxS40CtdacV1_10Rtl(design);
            new CyCompDefMxS40SarV1_0Rtl(design);
            new CyCompDefMxS40SarmuxV1_0Rtl(design);
            new CyCompDefMxS40TempV1_0Rtl(design);
            new CyCompDefMxS40McwdtV1_0Rtl(design);
            // The RTC definition adds its single interrupt output port here.
            new CyCompDefMxS40RtcV1_0Rtl(design);
        }

        #endregion
    }
}
