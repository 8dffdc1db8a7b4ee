/*
 * Builds lines of C source that set or clear a bit field in a hardware register, which is looked
 * up by full name in a block register map. Subclasses decide what PrintSet and PrintUnset emit.
 * They call the static helpers here to write either CY_SET_REG/CY_GET_REG macro lines or register
 * struct-pointer assignments, depending on m_structWrites.
 */
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // ReSharper disable ConditionIsAlwaysTrueOrFalse
    // ReSharper disable HeuristicUnreachableCode

    internal abstract class CyAnalogInfoBase
    {
        internal readonly string RegName;
        public readonly int Bit;
        protected readonly bool m_structWrites;

        public CyAnalogInfoBase(string regName, int bit, bool structWrites)
        {
            RegName = regName;
            Bit = bit;
            m_structWrites = structWrites;
        }

        /// <summary>
        /// Returns null when the name does not resolve or resolves to an element that is not a
        /// CyRegister.
        /// </summary>
        public CyRegister GetRegister(CyBlockRegMap bm)
        {
            return (bm.GetElementByFullName(RegName)) as CyRegister;
        }

        public abstract string PrintSet(CyBlockRegMap bm);

        public abstract string PrintUnset(CyBlockRegMap bm);

        /// <summary>
        /// In the format, {0} is the register's short define address, {1} the value and {2} its bit
        /// width. An unknown register yields an empty string, so no line is emitted.
        /// </summary>
        protected static string GenerateCySetReg(string line, CyBlockRegMap bm, string reg, uint value)
        {
            CyRegister r = bm.GetElementByFullName(reg) as CyRegister;

            if (r == null)
            {
                return string.Empty;
            }

            return string.Format(line, r.ShortDefineAddress, value, r.BitWidth);
        }

        internal static string GenerateStructWrite(CyRegister reg, uint value)
        {
            return string.Format("{0}->{1} = 0x{2:x8}u;", reg.BaseName, reg.Name, value);
        }

        /// <summary>
        /// Only ORs or ANDs the value. To clear bits, the caller must pass the already inverted
        /// mask.
        /// </summary>
        protected static string GenerateStructRMW(CyRegister reg, uint value, bool setBits)
        {
            string regName = reg.BaseName + "->" + reg.Name;
            return string.Format("{0} {1}= 0x{2:x8}u;", regName, setBits ? "|" : "&", value);
        }

        /// <summary>
        /// Clears every bit of oldVal, then ORs in value. For example, oldVal 0x0c and value 0x04
        /// give "R = (R &amp; ~0x0000000cu) | 0x00000004u;".
        /// </summary>
        protected static string GenerateStructRMW(CyRegister reg, uint value, uint oldVal)
        {
            string regName = reg.BaseName + "->" + reg.Name;

            return string.Format("{0} = ({0} & ~0x{1:x8}u) | 0x{2:x8}u;", regName, oldVal, value);
        }
    }
}
