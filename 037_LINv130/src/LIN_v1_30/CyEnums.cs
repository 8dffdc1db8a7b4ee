/*
 * Returns an enum value's DescriptionAttribute text, or the value's name when its field has no
 * such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace LIN_v1_30
{
    public static class CyEnums
    {
        public static string GetDescription(Enum value)
        {
            // ToString gives the member name, so GetField finds its declaration. Only the first
            // DescriptionAttribute is used.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null &&
                attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return value.ToString();
            }
        }
    }
}
