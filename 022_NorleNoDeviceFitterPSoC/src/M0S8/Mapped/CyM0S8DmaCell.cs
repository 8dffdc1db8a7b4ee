/*
 * Wraps one placed instance of the "m0s8dmacell" component. Construction looks that definition up
 * by name in the design's definition manager, and the Interrupt property reads or binds the design
 * signal on the definition's interrupt port.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common;
    using NorleNo.Device.FitterPSoC.Common.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;

    using System;
    using System.Runtime.InteropServices;

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("95F327F3-27CD-4D4F-9E04-9106BEF26646")]
    internal class CyM0S8DmaCell : CyPkFFBCell
    {
        public CyM0S8DmaCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("m0s8dmacell"), name)
        {}
    
        public CyM0S8DmaCell(CyArchiver ar) : base(ar) {}
    
        public CyM0S8CompDefDmaCell MyCompDef
        {
            // The cast assumes the located definition is a CyM0S8CompDefDmaCell; any other type
            // makes this getter throw InvalidCastException.
            get { return (CyM0S8CompDefDmaCell) CompDef; }
        }

        public CySignal Interrupt
        {
            get { return GetSignal(MyCompDef.Interrupt); }
            set { SetSignal(value, MyCompDef.Interrupt); }
        }
    }
}
