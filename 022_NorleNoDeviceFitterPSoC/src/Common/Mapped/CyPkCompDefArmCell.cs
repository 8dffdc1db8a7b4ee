/*
 * Defines the component definition for the ARM cell: a fixed-function block whose only port is the
 * routed "nmi" output.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("D650A922-4E9D-4282-B28F-D24F34B114CB")]
    [CyTypeMapper]
    [CySerializable]
    internal class CyPkCompDefArmCell : CyPkFFBCompDef
    {
        internal CyPkCompDefArmCell(DralaLix design) : base(design, RawName, 0) //0 is dummy location, based on FFBType
        {
            Nmi = AddPortDef("nmi", CyDirection.OUT, CySignalType.ROUTING);                 
        }

        /// <summary>
        /// Used to support data deserialization.
        /// </summary>
        /// <param name="ar"></param>
        protected CyPkCompDefArmCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Must match the name CyPkArmCell passes to CompDefMgr.Locate("armcell"), because that
        /// lookup is how the cell finds this definition.
        /// </summary>
        public const string RawName = "armcell";
        public readonly CyPortDef Nmi;
    }
}
