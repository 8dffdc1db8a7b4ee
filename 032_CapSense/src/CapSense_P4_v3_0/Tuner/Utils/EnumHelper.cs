using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CapSense_P4_v3_0.Tuner.Utils
{
    /// <summary>
    /// An enum's values as a combo box's data source: the value's number with its description (or its
    /// name where it has none), shown through the pair's Value.
    /// </summary>
    public static class EnumHelper
    {
        public static List<KeyValuePair<int, string>> ToList<T>(Type enumType)
        {
            var list = new List<KeyValuePair<int, string>>();
            foreach (Enum value in Enum.GetValues(enumType))
            {
                var attributes = (DescriptionAttribute[])enumType.GetField(value.ToString())
                    .GetCustomAttributes(typeof(DescriptionAttribute), false);
                string text = attributes.Length > 0 ? attributes[0].Description : value.ToString();
                list.Add(new KeyValuePair<int, string>(Convert.ToInt32(value), text));
            }
            return list;
        }
    }
}
