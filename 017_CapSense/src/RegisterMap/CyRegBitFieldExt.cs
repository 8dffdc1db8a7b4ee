/*
 * Null-tolerant value setters for bit fields. The generic form converts with CyUtils.TryGetValueAs
 * and does nothing when conversion fails.
 */
namespace CapSense.RegisterMap
{
    public static class CyRegBitFieldExt
    {
        public static void SetValue<T>(this CyRegBitField reg, T value)
        {
            uint regValue;
            if (reg != null && CyUtils.TryGetValueAs<uint>(value, out regValue))
            {
                reg.Value = regValue;
            }
        }

        /// <summary>
        /// Chosen for uint arguments, which skips the conversion.
        /// </summary>
        public static void SetValue(this CyRegBitField reg, uint regValue)
        {
            if (reg != null)
            {
                reg.Value = regValue;
            }
        }
    }
}
