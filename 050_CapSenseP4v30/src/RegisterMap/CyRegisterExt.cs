/*
 * Provides null-tolerant access to CyRegister values, so callers can address optional registers
 * that were never created. SetValue<T> converts through CyUtils.TryGetValueAs and does nothing if
 * the register is null or the conversion fails. GetValue<T> returns origValue for a null register
 * but throws CyRegisterValueException if conversion fails.
 */
namespace CapSense_P4_v3_0.RegisterMap
{
    public static class CyRegisterExt
    {
        public static void SetValue<T>(this CyRegister reg, T value)
        {
            uint regValue;
            if (reg != null && CyUtils.TryGetValueAs(value, out regValue) == true)
            {
                reg.Value = regValue;
            }
        }

        public static void SetValue(this CyRegister reg, uint regValue)
        {
            if (reg != null)
            {
                reg.Value = regValue;
            }
        }

        public static T GetValue<T>(this CyRegister reg, T origValue)
        {
            if (reg != null)
            {
                T value;
                if (CyUtils.TryGetValueAs(reg.Value, out value) == true)
                {
                    return value;
                }
                throw new CyRegisterValueException(reg);
            }
            return origValue;
        }

        public static uint GetValue(this CyRegister reg, uint origValue)
        {
            if (reg != null)
            {
                return reg.Value;
            }
            return origValue;
        }
    }
}
