/*
 * Extension helpers that copy values between a CyRegArray's elements and typed .NET arrays,
 * converting through CyUtils.TryGetValueAs. A null array or a failed conversion is skipped, not
 * thrown.
 */
namespace CapSense.RegisterMap
{
    public static class CyRegArrayExt
    {
        public static T[] GetValues<T>(this CyRegArray reg, T[] origValues = null)
        {
            // A null reg returns origValues as given, which may itself be null.
            if (reg != null)
            {
                if (origValues == null)
                {
                    origValues = new T[reg.Count];
                }

                // Only the overlap of Count and the array length is copied. An element that fails
                // to convert keeps its prior value, which is the default for a newly made array.
                for (int i = 0; i < reg.Count && i < origValues.Length; i++)
                {
                    T regValue;
                    if (CyUtils.TryGetValueAs(reg[i].Value, out regValue))
                    {
                        origValues[i] = regValue;
                    }
                }
            }

            return origValues;
        }

        public static void SetValues<T>(this CyRegArray reg, T[] values)
        {
            if (reg == null || values == null)
            {
                return;
            }

            for (int i = 0; i < reg.Count && i < values.Length; i++)
            {
                uint regValue;
                if (CyUtils.TryGetValueAs(values[i], out regValue))
                {
                    reg[i].Value = regValue;
                }
            }
        }

        public static void SetValue<T>(this CyRegArray reg, T value)
        {
            if (reg == null)
            {
                return;
            }

            // Every element receives the same converted value; if the conversion fails, none
            // change.
            for (int i = 0; i < reg.Count; i++)
            {
                uint regValue;
                if (CyUtils.TryGetValueAs(value, out regValue))
                {
                    reg[i].Value = regValue;
                }
            }
        }
    }
}
