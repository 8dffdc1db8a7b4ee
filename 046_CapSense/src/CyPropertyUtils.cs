/*
 * Turns a property's real value into display text, choosing CyEnumConverter for enum properties
 * and the standard TypeDescriptor converter for all others; CyDiffItem uses it for its source and
 * destination values.
 */
using System.ComponentModel;

namespace CapSense
{
    public static class CyPropertyUtils
    {
        public static System.ComponentModel.TypeConverter GetTypeConverter(PropertyDescriptor pd)
        {
            if (pd.PropertyType.IsEnum)
            {
                return new CyEnumConverter(pd.PropertyType);
            }
            return TypeDescriptor.GetConverter(pd.PropertyType);
        }

        public static string GetDisplayValue(PropertyDescriptor pd, object component)
        {
            var converter = CyPropertyUtils.GetTypeConverter(pd);
            object value = pd.GetRealValue(component);
            return converter.ConvertToString(value);

        }
    }
}
