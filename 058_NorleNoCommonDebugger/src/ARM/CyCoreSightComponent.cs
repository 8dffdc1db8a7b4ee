// Written from its callers (part 057's debuggers): the CoreSight identification of a component (a ROM
// table), read from its peripheral and component ID registers.
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.Extensions.Debugger;

namespace NorleNo.Common.Debugger.ARM
{
    public class CyCoreSightComponent
    {
        private CyCoreSightComponent(uint address, uint[] pidr)
        {
            Address = address;
            PartNumber = (ushort)(pidr[0] | ((pidr[1] & 0xF) << 8));
            IDCode = (byte)((pidr[1] >> 4) | ((pidr[2] & 0x7) << 4));
            IsJEP106 = (pidr[2] & 0x8) != 0;
            JEP106Cont = (byte)(pidr[4] & 0xF);
        }

        public uint Address { get; private set; }
        public ushort PartNumber { get; private set; }
        /// <summary>The designer's JEP106 identity code (7 bits).</summary>
        public byte IDCode { get; private set; }
        public bool IsJEP106 { get; private set; }
        /// <summary>The number of JEP106 continuation codes before the identity code.</summary>
        public byte JEP106Cont { get; private set; }

        /// <summary>The ROM table address from the BASE register (0xF8) of the target's memory access port.</summary>
        public static CyRsltOrErr<uint> FindBase(ICySupportedTarget target)
        {
            CyArmTarget arm = target as CyArmTarget;
            CyRsltOrErr<uint> baseReg = arm != null
                ? arm.ReadApRegister(0, 0xF8)
                : ReadApBase(target);
            if (baseReg.IsNotOk)
            {
                return baseReg;
            }
            if (baseReg.Value == 0xFFFFFFFF || (baseReg.Value & 1) == 0)
            {
                return new CyRsltOrErr<uint>(new CyErr("The access port has no debug entry (BASE 0x{0:X8})", baseReg.Value));
            }
            return new CyRsltOrErr<uint>(baseReg.Value & 0xFFFFF000);
        }

        /// <summary>Reads the component at address: PIDR4 at +0xFD0, PIDR0-3 at +0xFE0 and the CIDR preamble at +0xFF0.</summary>
        public static CyRsltOrErr<CyCoreSightComponent> Read(uint address, ICySupportedTarget target, int depth = 0)
        {
            byte[] ids;
            CyErr err = target.ReadMem(address + 0xFD0, 0x30, out ids);
            if (err.IsNotOk)
            {
                return new CyRsltOrErr<CyCoreSightComponent>(err);
            }
            if (ids[0x20] != 0x0D || ids[0x28] != 0x05 || ids[0x2C] != 0xB1)
            {
                return new CyRsltOrErr<CyCoreSightComponent>(new CyErr("No CoreSight component at 0x{0:X8}", address));
            }
            uint[] pidr = { ids[0x10], ids[0x14], ids[0x18], ids[0x1C], ids[0x00] };
            return new CyRsltOrErr<CyCoreSightComponent>(new CyCoreSightComponent(address, pidr));
        }

        /// <summary>A target that is no CyArmTarget reaches the BASE register through a temporary one on the same channel.</summary>
        private static CyRsltOrErr<uint> ReadApBase(ICySupportedTarget target)
        {
            CyArmProbeTarget probe = new CyArmProbeTarget(target);
            return probe.ReadApRegister(0, 0xF8);
        }

        private class CyArmProbeTarget : CyArmTarget
        {
            public CyArmProbeTarget(ICySupportedTarget target)
                : base(target.Channel, -1, target.SiliconID, target.SiliconID, new CyArmProbeHardware(), 0)
            {
            }

            public override CyErr GetSiliconRevision(out Db.DeviceDb.Catalog.CyDcSiliconRev revision)
            {
                revision = Db.DeviceDb.Catalog.CyDcSiliconRev.Unknown;
                return CyErr.Ok;
            }
        }

        private class CyArmProbeHardware : CyArmV6mHardware
        {
            public CyArmProbeHardware() : base(0, 0) { }
            public override Transport.CyPortAcquireData PortAcquireData { get { return Transport.CyPortAcquireData.NONE; } }
        }
    }
}
