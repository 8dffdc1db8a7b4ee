/*
 * Lets automation commands read and write a component's public properties by name, with values
 * passed as text. GetPropertyValue and SetPropertyValue both split an optional numeric index off
 * the name with ParseProperty, then find the property case-insensitively with GetPropertyInfo.
 * CyIdac properties are reached through their own indexer and need an index; every other property
 * goes through CyExtensions with the parsed index, or -1 when the name had none. Text going into a
 * property is turned into its type by ConvertType, and the checked failures come back as a
 * CyAutoErr carrying a message.
 */
using System;
using System.Reflection;
using NorleNo.Extensions.Tuner;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
using NorleNo.CyAutomation;

using CapSense.Tuner.Communication;
using NorleNo.Extensions.Gde;

using CapSense.Tuner.Forms;
namespace CapSense.Tuner
{
    partial class CyMainForm
    {
        #region Automation
        static class CyAutoUtils
        {
            #region Public Static Methods

            /// <summary>
            /// Reads the named property of component into value as text; a name may carry an index,
            /// as in "Idac[2]". On any returned error value is left as it was, so callers must
            /// check the result before using it.
            /// </summary>
            public static CyAutoErr GetPropertyValue(object component, string paramName, ref string value)
            {
                if (component == null)
                {
                    return new CyAutoErr("Invalid property owner");
                }

                // Parse property name first
                int arrIndex;
                string propName = ParseProperty(paramName, out arrIndex);

                // Get property info
                PropertyInfo pi = GetPropertyInfo(component.GetType(), propName);
                if (pi == null)
                {
                    return new CyAutoErr("Unable to find property");
                }

                // A CyIdac is read through its own indexer, so a bare name with no index is
                // rejected here instead of being passed on with -1.
                if (pi.PropertyType == typeof(CyIdac))
                {
                    if (arrIndex < 0)
                        return new CyAutoErr("Index should be specified");

                    CyIdac idac = pi.GetValue(component, null) as CyIdac;
                    value = idac[arrIndex].ToString();
                }
                else
                {
                    object v = CyExtensions.GetParameterValue(pi, component, arrIndex);
                    value = v.ToString();
                }

                return CyAutoErr.Ok;
            }

            /// <summary>
            /// Writes text into the named property. The CyIdac path accepts only integer text and
            /// checks it before fetching the property. Other types go through ConvertType, which
            /// can throw on text it cannot convert instead of returning an error.
            /// </summary>
            public static CyAutoErr SetPropertyValue(object component, string paramName, string value)
            {
                if (component == null)
                {
                    return new CyAutoErr("Invalid property owner");
                }

                // Parse property name first
                int arrIndex;
                string propName = ParseProperty(paramName, out arrIndex);

                // Get property info
                PropertyInfo pi = GetPropertyInfo(component.GetType(), propName);
                if (pi == null)
                {
                    return new CyAutoErr("Unable to find property " + propName);
                }

                if (pi.PropertyType == typeof(CyIdac))
                {
                    if (arrIndex < 0)
                        return new CyAutoErr("Index should be specified");

                    int val;
                    if (!int.TryParse(value, out val))
                        return new CyAutoErr("Value should be integer");

                    CyIdac idac = pi.GetValue(component, null) as CyIdac;
                    idac[arrIndex] = val;

                    return CyAutoErr.Ok;
                }

                object v = ConvertType(value, pi.PropertyType);

                CyExtensions.SetParameterValue(pi, component, v, arrIndex);

                return CyAutoErr.Ok;
            }

            #endregion

            #region Public Static Methods

            /// <summary>
            /// Converts value to type. Enums accept a number or a member name, and a result that is
            /// not a declared member falls back to the first entry of Enum.GetValues. Example: for
            /// an enum declaring 0, 1 and 2, the text "7" gives 7 from ToObject, IsDefined fails,
            /// and the entry at position 0 is returned. Other types go through Convert.ChangeType.
            /// </summary>
            public static object ConvertType(object value, Type type)
            {
                if (type.BaseType == typeof(Enum))
                {
                    string val = value.ToString();
                    int intVal;

                    object v;
                    // Numeric text is tried first, so "1" selects the member whose value is 1.
                    // Enum.Parse matches names case-sensitively here and throws on an unknown
                    // name.
                    if (int.TryParse(val, out intVal))
                        v = Enum.ToObject(type, intVal);
                    else
                        v = Enum.Parse(type, val);

                    if (Enum.IsDefined(type, v))
                        return v;

                    return Enum.GetValues(type).GetValue(0);
                }

                return Convert.ChangeType(value, type); ;
            }

            #endregion

            #region Private Static Methods

            /// <summary>
            /// Splits "Name[n]" into "Name" and n. Example: in "Idac[12]" the '[' is at 4 and the
            /// ']' at 7, so Substring(5, 2) gives "12", arrIndex becomes 12 and "Idac" is returned.
            /// The '[' must not be the first character and at least one character must lie between
            /// the brackets; otherwise the whole name comes back unchanged.
            /// </summary>
            private static string ParseProperty(string paramName, out int arrIndex)
            {
                arrIndex = -1;

                int indexBegin = paramName.IndexOf('[');

                if (indexBegin >= 1)
                {
                    int indexEnd = paramName.IndexOf(']');

                    if (indexEnd > indexBegin + 1)
                    {
                        string arrStr = paramName.Substring(indexBegin + 1, indexEnd - indexBegin - 1);
                        if (int.TryParse(arrStr, out arrIndex))
                        {
                            string propName = paramName.Substring(0, indexBegin);
                            return propName;
                        }
                    }
                }

                return paramName;
            }

            /// <summary>
            /// Returns the first public property whose name matches ignoring case, or null when
            /// none matches; "idac" finds a property named Idac.
            /// </summary>
            private static PropertyInfo GetPropertyInfo(Type componentType, string propertyName)
            {
                PropertyInfo[] props = componentType.GetProperties();
                foreach (PropertyInfo pi in props)
                {
                    if (String.Equals(pi.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                    {
                        return pi;
                    }
                }

                return null;
            }

            #endregion
        }
        #endregion
    }
}
