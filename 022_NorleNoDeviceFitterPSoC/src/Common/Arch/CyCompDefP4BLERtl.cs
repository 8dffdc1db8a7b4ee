/*
 * Defines two versions of one component definition. Each passes its raw name to the base
 * definition, registers digital output ports and keeps the returned port definitions in read-only
 * fields. The archiver constructor is the one the serialization attributes pair with, and its own
 * body adds no ports and assigns no fields. The second version keeps the interrupt output but
 * replaces the single external enable with three separate external control outputs.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using Design = NorleNo.Common.Db.DeviceDb.Arch;
using DeviceDb = NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// This corresponds to cy_m0s8_ble rtl file
    /// Design attributes {Cy_M0S8_BLE_v1_0 }
    /// </summary>
    [Guid("84AE9A14-A3B3-49ae-BF43-984BA611EB83")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4BLERtl : Design.CyCompDef
    {
        /// <summary>
        /// Deserialization path; its body is empty, so Interrupt and RfExtPaEn are not assigned
        /// here.
        /// </summary>
        protected CyCompDefP4BLERtl(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Passed to the base constructor as this definition's name.
        /// </summary>
        public const string RAW_NAME = @"cy_m0s8_ble_v1_0";

        /// <summary>
        /// Assigned once, in the public constructor, from the value AddPortDef returns.
        /// </summary>
        public readonly Design.CyPortDef Interrupt;
        public readonly Design.CyPortDef RfExtPaEn;

        //-------------------------
        // CyCompDefP4BLERtl Constructor
        //-------------------------
        public CyCompDefP4BLERtl(Design.DralaLix design) : base(design, RAW_NAME)
        {
            //
            // PORT DEFS
            //
            Interrupt = AddPortDef("interrupt", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            RfExtPaEn = AddPortDef("rf_ext_pa_en", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            return;
        }
    }
    /// <summary>
    /// This corresponds to cy_m0s8_ble rtl file
    /// Design attributes {Cy_M0S8_BLE_v2_0 }
    /// </summary>
    [Guid("5AAA617A-B5AB-4402-8EE0-4E7C76D9C483")]
    [CyTypeMapper]
    [CySerializable]
    class CyCompDefP4BLE2Rtl : Design.CyCompDef
    {
        /// <summary>
        /// Deserialization path; like the first version, it assigns none of the four port fields in
        /// its own body.
        /// </summary>
        protected CyCompDefP4BLE2Rtl(CyArchiver ar) : base(ar) { }

        public const string RAW_NAME = @"cy_m0s8_ble_v2_0";

        public readonly Design.CyPortDef Interrupt;
        public readonly Design.CyPortDef ExtPaTxCtl;
        public readonly Design.CyPortDef ExtLnaRxCtl;
        public readonly Design.CyPortDef ExtPaLnaChipEn;

        //-------------------------
        // CyCompDefP4BLE2Rtl Constructor
        //-------------------------
        public CyCompDefP4BLE2Rtl(Design.DralaLix design) : base(design, RAW_NAME)
        {
            //
            // PORT DEFS
            //
            Interrupt = AddPortDef("interrupt", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            // These three outputs replace the single rf_ext_pa_en output of the first version.
            ExtPaTxCtl = AddPortDef("ext_pa_tx_ctl", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            ExtLnaRxCtl = AddPortDef("ext_lna_rx_ctl", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            ExtPaLnaChipEn = AddPortDef("ext_pa_lna_chip_en", Design.CyDirection.OUT, DeviceDb.Arch.CySignalType.DIGITAL);
            return;
        }
    }
}
