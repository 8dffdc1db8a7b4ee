/*
 * Setters for bit fields that ignore a null field. The generic one converts through
 * CyUtils.TryGetValueAs and does nothing if conversion fails, while uint arguments bind to the
 * direct overload.
 */
namespace CapSense_P4_v3_0.RegisterMap
{
    public static class CyRegBitFieldExt
    {
        public static void SetValue<T>(this CyRegBitField reg, T value)
        {
            uint convValue;
            if (reg != null && CyUtils.TryGetValueAs(value, out convValue))
            {
                reg.Value = convValue;
            }
        }

        public static void SetValue(this CyRegBitField reg, uint regValue)
        {
            if (reg != null)
            {
                reg.Value = regValue;
            }
        }
    }
}
