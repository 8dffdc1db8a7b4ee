/*
 * Extension helpers that copy values between a CyRegArray's elements and a typed array. They
 * convert through CyUtils.TryGetValueAs and stop at whichever length is shorter.
 */
namespace CapSense_P4_v3_0.RegisterMap
{
    public static class CyRegArrayExt
    {
        public static T[] GetValues<T>(this CyRegArray reg, T[] origValues = null)
        {
            if (reg != null)
            {
                // Without a target array, one sized to Count is allocated. If reg is null,
                // origValues comes back as given, possibly null.
                if (origValues == null)
                    origValues = new T[reg.Count];

                for (var i = 0; i < reg.Count && i < origValues.Length; i++)
                {
                    var val = reg[i].Value;
                    T convVal;
                    // A failed conversion leaves the existing entry unchanged.
                    if (CyUtils.TryGetValueAs(val, out convVal))
                    {
                        origValues[i] = convVal;
                    }
                }
            }

            return origValues;
        }

        public static void SetValues<T>(this CyRegArray reg, T[] values)
        {
            if (reg == null || values == null)
                return;

            for (var i = 0; i < reg.Count && i < values.Length; i++)
            {
                var val = values[i];
                uint convVal;
                if (CyUtils.TryGetValueAs(val, out convVal))
                {
                    reg[i].Value = convVal;
                }
            }
        }

        public static void SetValue<T>(this CyRegArray reg, T value)
        {
            if (reg == null)
                return;

            // Writes the same converted value into every element; if the value cannot be
            // converted, no element changes.
            for (var i = 0; i < reg.Count; i++)
            {
                uint convVal;
                if (CyUtils.TryGetValueAs(value, out convVal))
                {
                    reg[i].Value = convVal;
                }
            }
        }
    }
}
