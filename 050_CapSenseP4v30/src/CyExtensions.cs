using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Extension methods for CapSense component.
    /// </summary>
    public static class CyExtensions
    {
        #region IDictionary extension methods

        /// <summary>
        /// Updates a dictionary value, adding a new value if does not exists.
        /// </summary>
        /// <param name="paramDict">The parameter dictionary.</param>
        /// <param name="key">The parameter key.</param>
        /// <param name="value">The parameter value.</param>
        public static void Set(this IDictionary<string, string> paramDict, string key, string value)
        {
            // Upsert semantics: an existing key is overwritten and a missing key is added, so Set
            // never throws on a duplicate key the way Add does.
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

        #region StringBuilder extension methods

        /// <summary>
        /// Appends a string using the format provided and a new line to the current StringBuilder instance.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <param name="format">The format used to append the value.</param>
        /// <param name="args">An array of values using the specified format.</param>
        /// <returns>A reference to the current StringBuilder instance after the append operation has completed.</returns>
        public static StringBuilder AppendFormatLine(this StringBuilder writer, string format, params object[] args)
        {
            return writer.AppendFormat(format, args).AppendLine();
        }

        /// <summary>
        /// Appends a string indented by the specified amount to the current StringBuilder instance.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <param name="indent">The amount to indent the given value by.</param>
        /// <param name="value">The value to append.</param>
        /// <returns>A reference to the current StringBuilder instance after the append operation has completed.</returns>
        public static StringBuilder AppendIndent(this StringBuilder writer, int indent, string value)
        {
            // PadRight on an empty string produces exactly indent spaces; for example, an indent
            // of 4 gives four spaces. A negative indent throws ArgumentOutOfRangeException.
            return writer.Append(string.Empty.PadRight(indent)).Append(value);
        }

        /// <summary>
        /// Appends a string indented by the specified amount to the current StringBuilder instance followed by a new line.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <param name="indent">The amount to indent the given value by.</param>
        /// <param name="value">The value to append.</param>
        /// <returns>A reference to the current StringBuilder instance after the append operation has completed.</returns>
        public static StringBuilder AppendIndentLine(this StringBuilder writer, int indent, string value)
        {
            return writer.Append(string.Empty.PadRight(indent)).AppendLine(value);
        }

        /// <summary>
        ///  Appends a string indented by the specified amount using the format provided to the current StringBuilder instance.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <param name="indent">The amount to indent the given value by.</param>
        /// <param name="format">The format used to append the value.</param>
        /// <param name="args">An array of values using the specified format.</param>
        /// <returns>A reference to the current StringBuilder instance after the append operation has completed.</returns>
        public static StringBuilder AppendIndentFormat(this StringBuilder writer, int indent, string format, params object[] args)
        {
            return writer.Append(string.Empty.PadRight(indent)).AppendFormat(format, args);
        }

        /// <summary>
        /// Appends a string indented by the specified amount and using the format provided and a new line to the current StringBuilder instance.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <param name="indent">The amount to indent the given value by.</param>
        /// <param name="format">The format used to append the value.</param>
        /// <param name="args">An array of values using the specified format.</param>
        /// <returns>A reference to the current StringBuilder instance after the append operation has completed.</returns>
        public static StringBuilder AppendIndentFormatLine(this StringBuilder writer, int indent, string format, params object[] args)
        {
            return writer.AppendIndentFormat(indent, format, args).AppendLine();
        }

        /// <summary>
        /// Appends the value, aligning by the specified amount.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <param name="align">The amount to align the given value by.</param>
        /// <param name="value">The value to append.</param>
        /// <returns>A reference to the current StringBuilder instance after the append operation has completed.</returns>
        public static StringBuilder AppendAlign(this StringBuilder writer, int align, string value)
        {
            // This produces a field exactly align characters wide when value is shorter than
            // align; for example, "ab" with align 5 gives "ab   ". Longer values are not
            // truncated, and align must be at least 1.
            return writer.Append(value.PadRight(align - 1)).Append(" ");
        }

        /// <summary>
        /// Appends the value, aligning by the specified amount using the format provided.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <param name="align">The amount to align the value by.</param>
        /// <param name="format">The format used to append the value.</param>
        /// <param name="args">An array of values using the specified format.</param>
        /// <returns>A reference to the current StringBuilder instance after the append operation has completed.</returns>
        public static StringBuilder AppendFormatAlign(this StringBuilder writer, int align, string format, params object[] args)
        {
            // Same width rule as AppendAlign, applied to the formatted text.
            return writer.Append(string.Format(format, args).PadRight(align - 1)).Append(" ");
        }

        /// <summary>
        /// Trims the end of the string from new line characters and returns it.
        /// </summary>
        /// <param name="writer">The current StringBuilder instance.</param>
        /// <returns>The string from the current StringBuilder instance starting at zero character index and extending to
        /// the end of the char array. All the new line characters at the end of the string are removed.</returns>
        public static string GetString(this StringBuilder writer)
        {
            // This strips every trailing CR and LF, so several blank lines at the end collapse to
            // nothing.
            return writer.ToString().TrimEnd(new[] { '\r', '\n' });
        }
        #endregion

        #region PropertyInfo extension methods

        /// <summary>
        /// Gets the parameter value regardless if it's an array or not.
        /// </summary>
        /// <param name="propInfo">The parameter property info.</param>
        /// <param name="component">The parameter owner.</param>
        /// <param name="arrIndex">Index in an array.</param>
        /// <returns>The parameter value.</returns>
        public static object GetParameterValue(this PropertyInfo propInfo, object component, int arrIndex = -1)
        {
            // A non-negative index selects an element. Array-typed properties are indexed on the
            // returned array; any other property is treated as an indexer taking that index.
            if (arrIndex >= 0)
            {
                if (propInfo.PropertyType.IsArray)
                {                   
                    // This indexes the array instance held by the property, so the property getter
                    // must not return null.
                    return ((Array)(propInfo.GetValue(component, null))).GetValue(arrIndex);
                }

                return propInfo.GetValue(component, new object[] { arrIndex });
            }

            return propInfo.GetValue(component, null);
        }

        /// <summary>
        /// Sets the parameter value regardless if it's an array or not.
        /// </summary>
        /// <param name="propInfo">The parameter property info.</param>
        /// <param name="component">The parameter owner.</param>
        /// <param name="value">The parameter value.</param>
        /// <param name="arrIndex">Index in an array.</param>
        public static void SetParameterValue(this PropertyInfo propInfo, object component, object value, int arrIndex = -1)
        {
            if (arrIndex >= 0)
            {
                if (propInfo.PropertyType.IsArray)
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

        #region PropertyDescriptor extension methods

        /// <summary>
        /// This method is used to overcome the limitations of the GetValue method from the 
        /// PropertyDescriptor class.
        /// </summary>
        /// <param name="pd">Property descriptor instance.</param>
        /// <param name="component">Component whose property to look for.</param>
        /// <returns>Real value of the property even if no array descriptor is given.</returns>
        public static object GetRealValue(this PropertyDescriptor pd, object component)
        {
            // A custom descriptor may wrap one array element, so it is asked for the real value
            // instead of the plain PropertyDescriptor.GetValue.
            var customProp = pd as CyCustomPropertyDescriptor;
            if (customProp != null)
            {
                return customProp.GetRealValue(component);
            }
            
            return pd.GetValue(component);
        }
        #endregion
    }
}
