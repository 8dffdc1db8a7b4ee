using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

using System.Drawing.Imaging;
using CapSense_P4_v3_0.Tuner.Forms;
using CapSense_P4_v3_0.Tuner.Preferences;
using CapSense_P4_v3_0.Tuner.Preferences.Options;

using NorleNo.CyAutomation;

namespace CapSense_P4_v3_0.Tuner
{
    public partial class CyMainForm : Form
    {
        #region CyAutoUtils class that handles scripting commands

        /// <summary>
        /// Resolves scripting property names against any object by reflection and reports lookup
        /// and input problems as CyAutoErr values instead of throwing.
        /// </summary>
        private static class CyAutoUtils
        {
            /// <summary>
            /// Splits "Name[Index]" into the name and the index, e.g. "Idac[2]" gives "Idac" with
            /// arrIndex 2. Names without '[', with '[' as the first character, or with nothing
            /// between the brackets come back unchanged with arrIndex -1. A non-integer index also
            /// leaves the name unchanged.
            /// </summary>
            private static string ParseProperty(string paramName, out int arrIndex)
            {
                arrIndex = -1;
                int leftIndex = paramName.IndexOf('[');
                // Requires at least one character of name before the bracket.
                if (leftIndex >= 1)
                {
                    // Only the first ']' is used, so a ']' before the '[' makes the name count as
                    // unindexed.
                    int rightIndex = paramName.IndexOf(']');
                    if (rightIndex > leftIndex + 1)
                    {
                        string value = paramName.Substring(leftIndex + 1, rightIndex - leftIndex - 1);
                        if (int.TryParse(value, out arrIndex))
                        {
                            string parsedProperty = paramName.Substring(0, leftIndex);
                            return parsedProperty;
                        }
                    }
                }
                return paramName;
            }

            /// <summary>
            /// Matches public property names ignoring case, so scripts may write "idac" or "IDAC".
            /// If two names differ only by case, the first in reflection order wins. Returns null
            /// when nothing matches.
            /// </summary>
            private static PropertyInfo GetPropertyInfo(Type componentType, string propertyName)
            {
                PropertyInfo[] infos = componentType.GetProperties();
                foreach (var info in infos)
                {
                    if (String.Equals(info.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                        return info;
                }
                return null;
            }

            /// <summary>
            /// Retrieves property value from the corresponding component. Property owner passed as the first parameter will be
            /// owner of the property that is defined by the second paramName parameter.
            /// Property owner can be a component, control, form or any other class.
            /// PropertyName can take the following format:
            /// simple property: "Property"
            /// array index property: "Property[ArrayIndex]"
            /// </summary>
            /// <param name="component">Property owner</param>
            /// <param name="paramName">Property name following the format described above</param>
            /// <param name="value">Value of property</param>
            public static CyAutoErr GetPropertyValue(object component, string paramName, ref string value)
            {
                if (component == null)
                    return new CyAutoErr("Invalid property owner");

                int arrIndex;
                string parsedParamName = ParseProperty(paramName, out arrIndex);
                PropertyInfo propertyInfo = GetPropertyInfo(component.GetType(), parsedParamName);
                if (propertyInfo == null)
                    return new CyAutoErr("Unable to find property");
 
                // CyIdac values are read through their own indexer rather than CyExtensions, so an
                // index is mandatory for them.
                if (propertyInfo.PropertyType == typeof(CyIdac))
                {
                    if (arrIndex < 0)
                        return new CyAutoErr("Index should be specified");

                    CyIdac idac = propertyInfo.GetValue(component, null) as CyIdac;
                    value = idac[arrIndex].ToString();

                    return CyAutoErr.Ok;
                }

                // arrIndex is -1 here for plain, unindexed names.
                object valObj = CyExtensions.GetParameterValue(propertyInfo, component, arrIndex);
                value = valObj.ToString();

                return CyAutoErr.Ok;
            }

            /// <summary>
            /// Sets the corresponding property value of the corresponding component. Property owner passed as the first parameter will be
            /// an owner of the property that is defined by the second paramName parameter.
            /// Property owner can be a component, control, form or any other class.
            /// PropertyName can take the following format:
            /// simple property: "Property"
            /// array index property: "Property[ArrayIndex]"
            /// </summary>
            /// <param name="component">Property owner</param>
            /// <param name="paramName">Property name</param>
            /// <param name="value">Property value</param>
            public static CyAutoErr SetPropertyValue(object component, string paramName, string value)
            {
                if (component == null)
                    return new CyAutoErr("Invalid property owner");

                int arrIndex;
                string parsedParamName = ParseProperty(paramName, out arrIndex);
                PropertyInfo propertyInfo = GetPropertyInfo(component.GetType(), parsedParamName);
                if (propertyInfo == null)
                    return new CyAutoErr("Unable to find property " + parsedParamName);

                if (propertyInfo.PropertyType == typeof(CyIdac))
                {
                    if (arrIndex < 0)
                        return new CyAutoErr("Index should be specified");

                    int result;
                    // CyIdac elements accept only integer text.
                    if (!int.TryParse(value, out result))
                        return new CyAutoErr("Value should be integer");

                    CyIdac idac = propertyInfo.GetValue(component, null) as CyIdac;
                    idac[arrIndex] = result;

                    return CyAutoErr.Ok;
                }

                object convertedValueObj = ConvertType(value, propertyInfo.PropertyType);
                CyExtensions.SetParameterValue(propertyInfo, component, convertedValueObj, arrIndex);

                return CyAutoErr.Ok;
            }

            /// <summary>
            /// Enum targets accept either a number or a member name. Enum.Parse is case-sensitive
            /// and throws on an unknown name. A number that is not a defined member falls back to
            /// the first value from Enum.GetValues; for example, "7" for an enum with members 0..2
            /// gives the first member.
            /// </summary>
            public static object ConvertType(object value, Type type)
            {
                // Only enum types have System.Enum as their direct base type.
                if (type.BaseType == typeof(Enum))
                {
                    // check if enum is a valid value
                    string enumValue = value.ToString();
                    int intVal;
                    object result;
                    if (int.TryParse(enumValue, out intVal))
                    {
                        result = Enum.ToObject(type, intVal);
                    }
                    else
                    {
                        result = Enum.Parse(type, enumValue);
                    }

                    if (Enum.IsDefined(type, result))
                         return result;

                    return Enum.GetValues(type).GetValue(0);
                }
                // Convert.ChangeType parses with the current culture. Its format and cast
                // exceptions reach the caller rather than becoming a CyAutoErr.
                return Convert.ChangeType(value, type);
            }
        }

        #endregion

    private static bool IsTouchpadWidget(CyWidget w)
    {
        return w.IsTouchpad;
    }
    }
}
