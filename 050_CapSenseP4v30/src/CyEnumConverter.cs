/*
 * Converts enum values to and from display text for property editors. It uses each member's
 * DescriptionAttribute text where present and the member name otherwise. Reading text tries
 * descriptions first, then member names, then falls back to the enum's zero value instead of
 * throwing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace CapSense_P4_v3_0
{
    public class CyEnumConverter : EnumConverter
    {
        readonly Type m_enumType;

        public CyEnumConverter(Type type)
            :base(type)
        {
            m_enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(String))
                return true;

            return base.CanConvertTo(context, destType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (destType == typeof(String))
            {
                if (value != null && value.GetType() == m_enumType)
                    return GetDescription(value);
                // A value that is not of this enum type comes back unchanged, not as a string.
                return value;
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            if (srcType == typeof(String))
                return true;

            return base.CanConvertFrom(context, srcType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return GetValue((string)value, m_enumType);

            return base.ConvertFrom(context, culture, value);
        }

        private static object GetValue(string value, Type _enumType)
        {
            FieldInfo[] fields = _enumType.GetFields();
            foreach (FieldInfo field in fields)
            {
                DescriptionAttribute descAttr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                // Descriptions must match exactly, with case-sensitive comparison.
                if (descAttr != null && value == descAttr.Description)
                    return Enum.Parse(_enumType, field.Name);
            }

            try
            {
                // Enum.Parse also accepts member names joined by commas and numeric text; anything
                // else lands in the catch.
                return Enum.Parse(_enumType, value);
            }
            catch
            {
                // Creating an instance of an enum type gives its zero value, whether or not a
                // member is defined for it.
                return Activator.CreateInstance(_enumType);
            }
        }

        public static string GetDescription(object value)
        {
            Type type = value.GetType();
            // Looks up the member's field by name to read its DescriptionAttribute; with no
            // attribute, the member name text is returned.
            FieldInfo field = type.GetField(Enum.GetName(type, value));
            DescriptionAttribute descAttr = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            if (descAttr != null)
            {
                return descAttr.Description;
            }

            return value.ToString();
        }
    }
}
