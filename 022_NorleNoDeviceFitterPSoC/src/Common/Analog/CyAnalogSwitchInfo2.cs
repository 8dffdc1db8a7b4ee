/*
 * Drives a switch through separate set and clear registers, using plain writes instead of
 * read-modify-write. Set writes 1 << Bit to the set register held in the base RegName and Bit.
 * Unset writes 1 << ClearBit to the clear register. The status and hardware register names and
 * bits are stored for lookup only; neither print method uses them.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // ReSharper disable ConditionIsAlwaysTrueOrFalse

    internal class CyAnalogSwitchInfo2 : CyAnalogSwitchInfo
    {
        internal readonly string ClearRegName;
        internal readonly string StatusRegName;
        internal readonly string HwRegName;
        public readonly int ClearBit;
        public readonly int StatusBit;
        public readonly int HwBit;

        /// <summary>
        /// The set register and bit go to the base class, so RegName and Bit refer to the set
        /// register.
        /// </summary>
        public CyAnalogSwitchInfo2(string setReg, int setBit, string clearReg, int clearBit, string statusReg, int statusBit, string hwReg, int hwBit, bool structWrites = false)
            : base(setReg, setBit, structWrites)
        {
            ClearRegName = clearReg;
            ClearBit = clearBit;
            StatusRegName = statusReg;
            StatusBit = statusBit;
            HwRegName = hwReg;
            HwBit = hwBit;
        }

        public override string PrintSet(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                // The register is not read first. Every bit except the switch bit is written as
                // zero, so this relies on a set register where zeros have no effect.
                return GenerateCySetReg("CY_SET_REG{2}((void CYXDATA *){0}, (0x{1:x2}u));",
                                        bm, RegName, 1u << Bit);
            }
            return GenerateStructWrite(GetRegister(bm), 1u << Bit);
        }

        public override string PrintUnset(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                // Targets ClearRegName, not RegName. Setting and clearing therefore touch two
                // different registers.
                return GenerateCySetReg("CY_SET_REG{2}((void CYXDATA *){0}, (0x{1:x2}u));",
                    bm, ClearRegName, 1u << ClearBit);
            }
            return GenerateStructWrite(GetRegisterUnset(bm), 1u << ClearBit);
        }

        public CyRegister GetRegisterUnset(CyBlockRegMap bm)
        {
            return (bm.GetElementByFullName(ClearRegName)) as CyRegister;
        }

        /// <summary>
        /// Returns null when the status register name is not in the map or is not a CyRegister.
        /// </summary>
        public CyRegister GetRegisterStatus(CyBlockRegMap bm)
        {
            return (bm.GetElementByFullName(StatusRegName)) as CyRegister;
        }

        public CyRegister GetRegisterHardware(CyBlockRegMap bm)
        {
            return (bm.GetElementByFullName(HwRegName)) as CyRegister;
        }
    }
}
