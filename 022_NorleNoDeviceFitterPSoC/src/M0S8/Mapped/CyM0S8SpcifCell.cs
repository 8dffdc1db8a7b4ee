/*
 * Gives the "m0s8spcifcell" component a definition holding a single digital output, "spcif_int",
 * and a matching cell type. The cell resolves its definition by that raw name, casts it back in
 * MyCompDef, and exposes the signal on the output as a read/write property.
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

    [Guid("761ECCEE-84D7-4fb4-99F9-02A01D8C9A59")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8CompDefSpcifCell : CyPkFFBCompDef
    {
        public const string RawName = "m0s8spcifcell";

        public readonly CyPortDef SpcifInterrupt;

        public CyM0S8CompDefSpcifCell(DralaLix d)
            : base(d, CyM0S8CompDefSpcifCell.RawName, (CyPkFFBLocation.FFBType) CyPkFFBLocation.FFBType.CP_ACELLM0S8_SPCIF)
        { 
            // SpcifInterrupt keeps the returned port definition, and the cell uses it as the key
            // for GetSignal and SetSignal.
            SpcifInterrupt = AddPortDef("spcif_int", CyDirection.OUTPUT, CySignalType.DIGITAL_UDB);
        }

        protected CyM0S8CompDefSpcifCell(CyArchiver ar) : base(ar)
        { }
    }

    [Guid("455FFBFD-B239-4f5b-A03E-F2B3149BEB1A")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8SpcifCell : CyPkFFBCell
    {
        /// <summary>
        /// The lookup uses the definition's RawName constant, so both classes agree on one name.
        /// </summary>
        public CyM0S8SpcifCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyM0S8CompDefSpcifCell.RawName), name)
        {}

        protected CyM0S8SpcifCell(CyArchiver ar) : base(ar) {}

        public CyM0S8CompDefSpcifCell MyCompDef {get {return (CyM0S8CompDefSpcifCell)(CompDef);}}

        /// <summary>
        /// Assigning through the setter binds the given signal to the spcif_int port of this cell
        /// instance.
        /// </summary>
        public CySignal SpcifInterrupt
        {
            get { return GetSignal(MyCompDef.SpcifInterrupt); }
            set { SetSignal(value, MyCompDef.SpcifInterrupt); }
        }
    }
}
