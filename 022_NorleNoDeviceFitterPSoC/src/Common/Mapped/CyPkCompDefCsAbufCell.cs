/*
 * Defines the capsense-type fixed-function block component "csabufcell". It has analog inputs
 * vchan and vref, analog output vout and digital input swon, and CyPkCsAbufCell reads and binds
 * its signals through these port fields.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [CyTypeMapperAttribute]
    [Guid("B584C7F9-8E83-4d63-AF08-B4B11766E9EC")]
    [CySerializable(Version = 1)]
    internal class CyPkCompDefCsAbufCell : CyPkFFBCompDef
    {
        #region constants
        /// <summary>
        /// CyPkCsAbufCell finds this definition by passing the literal "csabufcell" to Locate, so
        /// the two strings must stay equal.
        /// </summary>
        public const string RawName = "csabufcell";
        #endregion

        protected CyPkCompDefCsAbufCell(CyArchiver ar) : base(ar) { }

        public CyPkCompDefCsAbufCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.CapSense)
        {
            Vchan = AddPortDef("vchan", CyDirection.Input, CySignalType.Analog);
            Vref = AddPortDef("vref", CyDirection.Input, CySignalType.Analog);
            Vout = AddPortDef("vout", CyDirection.Output, CySignalType.Analog);
            SwOn = AddPortDef("swon", CyDirection.Input, CySignalType.Digital);
        }

        public readonly CyPortDef Vchan;
        public readonly CyPortDef Vref;
        public readonly CyPortDef SwOn;
        public readonly CyPortDef Vout;
    }
}
