/*
 * Defines the "iocell" component definition, which declares the ports an I/O cell exposes. There
 * is a digital input, an output enable, a bidirectional feedback port, a physical pad, two analog
 * terminals and a port-adapter output. Each port is created once in the design constructor and
 * kept in a readonly field. Cells then read and write their signals through these fields. The
 * string constants give the port names that other code can look up.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using System.Xml.Serialization;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("968EF8C9-EED2-4ec7-8ADD-67A206CB630F")]
    [CyTypeMapper]
    [CySerializable(Version = 3)]
    internal class CyPkCompDefIOCell : CyCompDef
    {
        /// <summary>
        /// Used to support data de-serialization.
        /// </summary>
        /// <param name="ar"></param>
        protected CyPkCompDefIOCell(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>
        /// Each port is added exactly once here. The deserialization constructor adds none, so the
        /// fields must come back from the archive.
        /// </summary>
        public CyPkCompDefIOCell(DralaLix d) : base(d, RawName)
        {
            Input = this.AddPortDef(CyPkCompDefIOCell.PORT_NAME_INPUT, CyDirection.OUT, CySignalType.ROUTING);
            Oe = this.AddPortDef(CyPkCompDefIOCell.PORT_NAME_OE, CyDirection.OUT, CySignalType.ROUTING);
            FB = this.AddPortDef(CyPkCompDefIOCell.PORT_NAME_OUTPUT, CyDirection.BIDIR, CySignalType.ROUTING);
            // The pad port is the only one whose name is a literal rather than a constant. It is
            // also the only one of type PAD.
            Pad = this.AddPortDef("pad", CyDirection.INOUT, CySignalType.PAD);
            AnalogTerminal = this.AddPortDef(CyPkCompDefIOCell.PORT_NAME_ANALOG, CyDirection.INOUT, CySignalType.ANALOG);
            // The annotation port uses the ANALOG signal type, the same as analog_term, but it is
            // a separate port named "annotation".
            AnnotationTerminal = this.AddPortDef(CyPkCompDefIOCell.AnnotationPortName, CyDirection.INOUT, CySignalType.ANALOG);
            PaOut = this.AddPortDef(CyPkCompDefIOCell.PORT_ADAPTER_OUT, CyDirection.BIDIR, CySignalType.ROUTING);
        }

        public const string RawName = "iocell";
        public const string PORT_NAME_OUTPUT = "fb";
        public const string PORT_NAME_OE = "oe";
        /// <summary>
        /// The Input field is built from this "pin_input" name with direction OUT. The FB field is
        /// built from PORT_NAME_OUTPUT, which is "fb".
        /// </summary>
        public const string PORT_NAME_INPUT = "pin_input";
        public const string PORT_NAME_ANALOG = "analog_term";
        public const string PORT_ADAPTER_OUT = "pa_out";
        public const string AnnotationPortName = "annotation";

        public readonly CyPortDef Input;
        public readonly CyPortDef Oe;
        public readonly CyPortDef FB;
        public readonly CyPortDef Pad;
        public readonly CyPortDef AnalogTerminal;
        public readonly CyPortDef AnnotationTerminal;
        public readonly CyPortDef PaOut;
    }
}
