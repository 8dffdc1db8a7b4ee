/*
 * Provides extension helpers for dictionaries, strings, StringBuilder text layout,
 * reflection-based property access with an optional index, and property descriptors, plus generic
 * data holders for drop-down lists keyed by T with sub-keys of type S. Every StringBuilder helper
 * returns the same builder, so calls can be chained, and indentation and alignment are done only
 * by padding with spaces. CyDropDown keeps its items in a dictionary by key, and each
 * CyDropDownItem keeps the sub-key it was built with as DefaultSubKey while SubKey stays writable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.Drawing.Design;

namespace CapSense
{
    public static class CyExtensions
    {
        #region IDictionary
        /// <summary>
        /// Adds the pair or overwrites an existing value, so a duplicate key never raises the
        /// exception Dictionary.Add would throw.
        /// </summary>
        public static void Set(this IDictionary<string, string> paramDict, string key, string value)
        {
            if (paramDict.ContainsKey(key))
            {
                paramDict[key] = value;
            }
            else
            {
                paramDict.Add(key, value);
            }
        }
        #endregion

        #region String
        /// <summary>
        /// If oldValue is not found the source comes back unchanged; for example "a_b_c" with "_"
        /// replaced by "-" gives "a_b-c", where only the last underscore changes.
        /// </summary>
        public static string ReplaceLastOccurrence(this string source, string oldValue, string newValue)
        {
            int place = source.LastIndexOf(oldValue);

            if (place == -1)
            {
                return source;
            }

            // Removing oldValue.Length characters and inserting at the same index splices the new
            // text exactly where the last match began.
            return source.Remove(place, oldValue.Length).Insert(place, newValue);
        }
        #endregion

        #region StringBuilder
        public static StringBuilder AppendFormatLine(this StringBuilder writer, String format, params object[] args)
        {
            return writer.AppendFormat(format, args).AppendLine();
        }

        /// <summary>
        /// PadRight on an empty string yields indent spaces, so 0 adds nothing and a negative
        /// indent throws ArgumentOutOfRangeException.
        /// </summary>
        public static StringBuilder AppendIndent(this StringBuilder writer, int indent, string value)
        {
            return writer
                .Append(string.Empty.PadRight(indent))
                .Append(value);
        }

        public static StringBuilder AppendIndentLine(this StringBuilder writer, int indent, string value)
        {
            return writer
                .Append(string.Empty.PadRight(indent))
                .AppendLine(value);
        }

        public static StringBuilder AppendIndentFormat(this StringBuilder writer, int indent, string format, params object[] args)
        {
            return writer
                .Append(string.Empty.PadRight(indent))
                .AppendFormat(format, args);
        }

        public static StringBuilder AppendIndentFormatLine(this StringBuilder writer, int indent, string format, params object[] args)
        {
            return writer.AppendIndentFormat(indent, format, args).AppendLine();
        }

        /// <summary>
        /// Pads to align - 1 characters and then adds one space, so a short value fills exactly
        /// align columns; with align 6, "ab" becomes "ab" plus four spaces. A longer value is not
        /// cut, so the column overflows but the separating space is still written.
        /// </summary>
        public static StringBuilder AppendAlign(this StringBuilder writer, int align, string value)
        {
            return writer
                .Append(value.PadRight(align - 1))
                .Append(" ");
        }

        // NOTE: Using a format like "{0,-8}" will align left, while "{0,8}" will align right.
        public static StringBuilder AppendFormatAlign(this StringBuilder writer, int align, string format, params object[] args)
        {
            return writer
                .Append(string.Format(format, args).PadRight(align - 1))
                .Append(" ");
        }

        /// <summary>
        /// Trims every trailing CR and LF, so a final AppendLine leaves no line break at the end,
        /// while line breaks inside the text are kept.
        /// </summary>
        public static string GetString(this StringBuilder writer)
        {
            return writer.ToString().TrimEnd(new char[] { '\r', '\n' });
        }
        #endregion

        #region PropertyInfo
        /// <summary>
        /// The default arrIndex of -1 reads the whole property. For an array-typed property the
        /// index selects an element of the returned array; otherwise it is passed as the single
        /// argument of an indexed property.
        /// </summary>
        public static object GetParameterValue(this PropertyInfo propInfo, object component, int arrIndex = -1)
        {
            if (arrIndex >= 0)
            {
                if (propInfo.PropertyType.IsArray == true)
                {
                    return ((Array)(propInfo.GetValue(component, null))).GetValue(arrIndex);
                }
                else
                {
                    return propInfo.GetValue(component, new object[] { arrIndex });
                }
            }

            return propInfo.GetValue(component, null);
        }

        /// <summary>
        /// For an array-typed property the element is written into the array instance returned by
        /// the getter, and the property's setter is not called.
        /// </summary>
        public static void SetParameterValue(this PropertyInfo propInfo, object component, object value, int arrIndex = -1)
        {
            if (arrIndex >= 0)
            {
                if (propInfo.PropertyType.IsArray == true)
                {
                    ((Array)(propInfo.GetValue(component, null))).SetValue(value, arrIndex);
                }
                else
                {
                    propInfo.SetValue(component, value, new object[] { arrIndex });
                }
            }
            else
            {
                propInfo.SetValue(component, value, null);
            }
        }
        #endregion

        #region PropertyDescriptor
        /// <summary>
        /// Only a CyCustomPropertyDescriptor gets its own GetRealValue; any other descriptor
        /// answers with its ordinary value.
        /// </summary>
        public static object GetRealValue(this PropertyDescriptor pd, object component)
        {
            CyCustomPropertyDescriptor customPD = pd as CyCustomPropertyDescriptor;
            if (customPD != null)
            {
                return customPD.GetRealValue(component);
            }
            else
            {
                return pd.GetValue(component); // Fallback to normal GetValue
            }
        }
        #endregion

    }

    /// <summary>
    /// DefaultSubKey keeps the sub-key passed to the constructor, so the initial choice stays
    /// available after SubKey is reassigned.
    /// </summary>
    public class CyDropDownItem<T, S>
    {
        public T Key { get; private set; }
        public bool Selectable { get; private set; }
        public String Text { get; private set; }
        public Image Image { get; private set; }
        public S SubKey { get; set; }
        public S DefaultSubKey { get; private set; }
        public CyDropDownSubItem<T, S>[] SubItems { get; private set; }

        /// <summary>
        /// Because of params, a caller may pass no sub-items, and SubItems is then an empty array.
        /// </summary>
        public CyDropDownItem(T key, bool selectable, String text, Image image, S subKey, params CyDropDownSubItem<T, S>[] subItems)
        {
            Key = key;
            Selectable = selectable;
            Text = text;
            Image = image;
            SubKey = subKey;
            DefaultSubKey = subKey;
            SubItems = subItems;
        }
    }

    public class CyDropDownSubItem<T, S>
    {
        public T Key { get; private set; }
        public S SubKey { get; private set; }
        public Image Image { get; private set; }

        public CyDropDownSubItem(T key, S subKey, Image image)
        {
            Key = key;
            SubKey = subKey;
            Image = image;
        }
    }

    /// <summary>
    /// DefaultItem can only be set by derived types and stays null until one of them assigns it.
    /// </summary>
    public class CyDropDown<T, S>
    {

        public CyDropDown()
        {
            Items = new Dictionary<T, CyDropDownItem<T, S>>();
        }

        public Dictionary<T, CyDropDownItem<T, S>> Items { get; private set; }
        public CyDropDownItem<T, S> DefaultItem { get; protected set; }

    }

}
