/*
 * An abstract component definition whose constructor registers fourteen ports under the caller's
 * raw name with the fixed CSD location type, so subclasses share one port layout and differ only
 * by name. The eight analog ports use ANALOG_GLOBAL and the six digital ones use DIGITAL_UDB, and
 * every port is added through the overload that takes null and 0.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    using System;
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    
    [Guid("A46032CD-5E23-4c26-A359-8E36EFA08336")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal abstract class CyP4CompDefCSDCell : CyP4ACompDef
    {
        public readonly CyPortDef Sense;
        public readonly CyPortDef Shield;
        public readonly CyPortDef Rx;
        public readonly CyPortDef Tx;
        public readonly CyPortDef AMuxA;
        public readonly CyPortDef AMuxB;
        public readonly CyPortDef SampleOut;
        public readonly CyPortDef SenseOut;
        public readonly CyPortDef SampleIn;
        public readonly CyPortDef SenseIn;
        public readonly CyPortDef CMod;
        public readonly CyPortDef CshTank;
        public readonly CyPortDef Irq;
        public readonly CyPortDef CompOut;

        protected CyP4CompDefCSDCell(CyArchiver ar) : base(ar)
        {}
           
        /// <summary>
        /// The constructor is public, but on an abstract type it only runs from a subclass
        /// constructor, and rawName is the only argument that varies.
        /// </summary>
        public CyP4CompDefCSDCell(DralaLix d, string rawName)
            : base(d, rawName, (CyPkFFBLocation.FFBType)CyPkFFBLocation.FFBType.CP_ACELLM0S8_CSD)
        {
            // The Sense field holds the port named "source"; the port is registered under the
            // string, not the field name.
            Sense = AddPortDef("source", CyDirection.INPUT, null, 0, CySignalType.ANALOG_GLOBAL);
            Rx = AddPortDef("rx", CyDirection.INPUT, null, 0, CySignalType.ANALOG_GLOBAL);

            Tx = AddPortDef("tx", CyDirection.OUTPUT, null, 0, CySignalType.ANALOG_GLOBAL);
            Shield = AddPortDef("shield", CyDirection.OUTPUT, null, 0, CySignalType.ANALOG_GLOBAL);

            AMuxA = AddPortDef("amuxa", CyDirection.INPUT, null, 0, CySignalType.ANALOG_GLOBAL);
            AMuxB = AddPortDef("amuxb", CyDirection.INPUT, null, 0, CySignalType.ANALOG_GLOBAL);

            // Two digital outputs and two digital inputs, one of each for sense and for sample.
            SenseOut = AddPortDef("sense_out", CyDirection.OUTPUT, null, 0, CySignalType.DIGITAL_UDB);
            SampleOut = AddPortDef("sample_out", CyDirection.OUTPUT, null, 0, CySignalType.DIGITAL_UDB);
            SenseIn = AddPortDef("sense_in", CyDirection.INPUT, null, 0, CySignalType.DIGITAL_UDB);
            SampleIn = AddPortDef("sample_in", CyDirection.INPUT, null, 0, CySignalType.DIGITAL_UDB);

            CMod = AddPortDef("cmod", CyDirection.INPUT, null, 0, CySignalType.ANALOG_GLOBAL);
            CshTank = AddPortDef("csh", CyDirection.INPUT, null, 0, CySignalType.ANALOG_GLOBAL);
            // Irq and CompOut are the remaining digital outputs, added last after the analog cmod
            // and csh inputs.
            Irq = AddPortDef("irq", CyDirection.OUTPUT, null, 0, CySignalType.DIGITAL_UDB);
            CompOut = AddPortDef("comp", CyDirection.OUTPUT, null, 0, CySignalType.DIGITAL_UDB);
        }
    }
}
