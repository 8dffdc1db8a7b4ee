/*
 * Turns property values into display text. Enum-typed properties use CyEnumConverter, and all
 * others use the converter TypeDescriptor registers for the type.
 */
using System.ComponentModel;

namespace CapSense
{
    public static class CyPropertyUtils
    {
        public static TypeConverter GetTypeConverter(PropertyDescriptor pd)
        {
            if (pd.PropertyType.IsEnum)
                return new CyEnumConverter(pd.PropertyType);

            return TypeDescriptor.GetConverter(pd.PropertyType);
        }

        public static string GetDisplayValue(PropertyDescriptor pd, object component)
        {
            var tc = GetTypeConverter(pd);
            // Reads through GetRealValue, the same accessor the diff items use to compare and
            // merge.
            var value = pd.GetRealValue(component);
            return tc.ConvertToString(value);
        }
    }
}
