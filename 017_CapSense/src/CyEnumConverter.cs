/*
 * Type converter that shows enum members by their Description attribute text and reads that text
 * back, falling back to member names. ConvertTo and GetDescription produce the text, while
 * ConvertFrom and GetValue map it back, so a described member survives a round trip through a
 * string.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace CapSense
{
    public class CyEnumConverter : EnumConverter
    {
        readonly Type m_enumType;
        public CyEnumConverter(Type type)
            : base(type)
        {
            m_enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            if (destType == typeof(string))
                return true;
            return base.CanConvertTo(context, destType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                         object value, Type destType)
        {
            if (destType == typeof (string))
            {
                if (value != null && value.GetType() == m_enumType)
                    return GetDescription(value);
                // Values of another type, including null, come back unchanged rather than as a
                // string.
                return value;
            }
            return base.ConvertTo(context, culture, value, destType);
        }
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            if (srcType == typeof(string))
                return true;
            return base.CanConvertFrom(context, srcType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
                                           object value)
        {
           if (value is string)
                return GetValue((string)value, m_enumType);
           return base.ConvertFrom(context, culture, value);
        }
        private static object GetValue(string value, Type _enumType)
        {
            // Description matches are exact and case-sensitive, and they are tried before member
            // names.
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if (attr != null && value == attr.Description)
                    return Enum.Parse(_enumType, fi.Name);

            }
            // Enum.Parse accepts member names and numeric strings, case-sensitively.
            try
            {
                return Enum.Parse(_enumType, value);
            }
            catch
            {
                // Text that cannot be parsed yields the enum's zero value instead of an exception.
                return Activator.CreateInstance(_enumType);
            }
        }
        public static string GetDescription(object value)
        {
            Type type = value.GetType();

            // The member name locates the enum field whose Description is read; a member without a
            // Description falls back to ToString.
            DescriptionAttribute attr = (DescriptionAttribute)Attribute.GetCustomAttribute(type.GetField(Enum.GetName(type, value)), typeof(DescriptionAttribute));
 
            if (attr != null)
                return attr.Description;
            return value.ToString();
        }
    }
}
