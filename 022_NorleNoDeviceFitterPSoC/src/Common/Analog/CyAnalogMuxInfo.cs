/*
 * Handles a mux select field: the byte Val is shifted left by Bit within a register. The base
 * class ORs that pattern in to set and ANDs with its complement to unset. The init-value variant
 * rewrites the field instead: set clears the InitVal pattern and ORs in Val, and unset clears Val
 * and ORs InitVal back in. It can also be built from an existing mux info with a new initial
 * value.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal class CyAnalogMuxInfo : CyAnalogInfoBase
    {
        public readonly byte Val;

        public CyAnalogMuxInfo(string regName, int bit, byte val, bool structWrites = false)
            : base(regName, bit, structWrites)
        {
            Val = val;
        }

        public override string PrintSet(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                // For example, Val 3 and Bit 2 give 0x0c ORed into the register. The x2 format is
                // only a minimum width.
                return GenerateCySetReg(
                    "CY_SET_REG{2}((void CYXDATA *){0}, (CY_GET_REG{2}((void CYXDATA *){0}) | 0x{1:x2}u));", bm, RegName,
                    (uint)Val << Bit);
            }
            return GenerateStructRMW(GetRegister(bm), (uint)(Val << Bit), true);
        }

        public override string PrintUnset(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                // The mask is the full 32-bit complement. For Val 3 and Bit 2 it is 0xfffffff3, so
                // all eight hex digits print.
                return GenerateCySetReg(
                    "CY_SET_REG{2}((void CYXDATA *){0}, (CY_GET_REG{2}((void CYXDATA *){0}) & 0x{1:x2}u));", bm, RegName,
                    ~((uint)Val << Bit));
            }

            return GenerateStructRMW(GetRegister(bm), ~((uint)Val << Bit), false);
        }
    }

    // ReSharper disable ConditionIsAlwaysTrueOrFalse

    internal class CyAnalogInitValueMuxInfo : CyAnalogMuxInfo
    {
        /// <summary>
        /// {3} is the AND mask that clears the old field, and {1} is the pattern ORed in
        /// afterwards.
        /// </summary>
        const string REG_WRITE = "CY_SET_REG{2}((void CYXDATA *){0}, ((CY_GET_REG{2}((void CYXDATA *){0}) & 0x{3:x2}u) | 0x{1:x2}u));";
        public readonly int InitVal;

        public CyAnalogInitValueMuxInfo(string regName, int bit, byte val, int initVal, bool structWrites = false)
            : base(regName, bit, val, structWrites)
        {
            InitVal = initVal;
        }

        public CyAnalogInitValueMuxInfo(CyAnalogMuxInfo info, int initVal, bool structWrites)
            : this(info.RegName, info.Bit, info.Val, initVal, structWrites)
        {
        }

        public override string PrintSet(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                // For example, Val 1, InitVal 2 and Bit 4 clear with mask 0xffffffdf and then OR
                // in 0x10, moving the field from its initial value to Val.
                return GenerateWrite(
                    REG_WRITE,
                    bm, 
                    RegName,
                    (uint)Val << Bit,
                    (uint)~(InitVal << Bit));
            }
            return GenerateStructRMW(GetRegister(bm), (uint)Val << Bit, (uint)(InitVal << Bit));
        }

        public override string PrintUnset(CyBlockRegMap bm)
        {
            if (!m_structWrites)
            {
                // Mirrors PrintSet with the roles swapped: the Val bits are cleared and the
                // InitVal bits are written back.
                return GenerateWrite(REG_WRITE, bm, RegName, (uint)(InitVal << Bit), ~((uint)Val << Bit));
            }
            return GenerateStructRMW(GetRegister(bm), (uint)(InitVal << Bit), (uint)Val << Bit);
        }

        /// <summary>
        /// Same as GenerateCySetReg but fills a fourth placeholder. It returns an empty string when
        /// the register is not found.
        /// </summary>
        private static string GenerateWrite(string line, CyBlockRegMap bm, string reg, uint value1, uint value2)
        {
            CyRegister r = bm.GetElementByFullName(reg) as CyRegister;

            if (r == null)
            {
                return string.Empty;
            }

            return string.Format(line, r.ShortDefineAddress, value1, r.BitWidth, value2);
        }
    }
}
