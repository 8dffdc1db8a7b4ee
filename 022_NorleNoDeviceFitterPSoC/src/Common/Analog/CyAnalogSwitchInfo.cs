/*
 * Controls a one-bit analog switch. Set ORs 1 << Bit into the register and unset ANDs with its
 * complement. The result is either macro read-modify-write text or a struct-pointer compound
 * assignment.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // ReSharper disable ConditionIsAlwaysTrueOrFalse

    internal class CyAnalogSwitchInfo : CyAnalogInfoBase
    {
        public CyAnalogSwitchInfo(string regName, int bit, bool structWrites = false)
            : base(regName, bit, structWrites)
        {
        }

        public override string PrintSet(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                // For example, Bit 3 ORs in 0x08, leaving the other bits of the register as they
                // were.
                return GenerateCySetReg(
                    "CY_SET_REG{2}((void CYXDATA *){0}, (CY_GET_REG{2}((void CYXDATA *){0}) | 0x{1:x2}u));",
                    bm,
                    RegName,
                    1u << Bit);
            }

            return GenerateStructRMW(GetRegister(bm), 1u << Bit, true);

        }

        public override string PrintUnset(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                return GenerateCySetReg(
                    "CY_SET_REG{2}((void CYXDATA *){0}, (CY_GET_REG{2}((void CYXDATA *){0}) & 0x{1:x2}u));",
                    bm,
                    RegName,
                    ~(1u << Bit));
            }
            // Bit 3 gives the mask 0xfffffff7. Passing false makes the helper emit "&=".
            return GenerateStructRMW(GetRegister(bm), ~(1u << Bit), false);
        }
    }
}
