/*
 * Static helpers: a lenient typed conversion from an arbitrary object, an error dialog titled with
 * the component name, and a filter that decides whether a named parameter applies to the CSD block
 * version in use.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace CapSense_P4_v3_0
{
    // CyUtilities: specifies different utility functions
    public static class CyUtils
    {
        #region Value assignment

        // Assign the specified value to the arbitrary object
        public static bool TryGetValueAs<T>(object obj, out T val)
        {
            // Enum targets first try the text as an integer, then as a member name. An undefined
            // value returns the first entry of Enum.GetValues with false. Any exception, such as a
            // null obj or an unknown name, lands in the catch and gives default(T) with false.
            try
            {
                Type dstType = typeof(T);

                if (dstType.BaseType == typeof(Enum))
                {
                    string value = obj.ToString();

                    int dummy;
                    T enumVal = int.TryParse(value, out dummy)
                        ? (T)Enum.ToObject(dstType, dummy)
                        : (T)Enum.Parse(dstType, value);

                    if (Enum.IsDefined(typeof(T), enumVal))
                    {
                        val = enumVal;
                        return true;
                    }
                    else
                    {
                        val = (T)Enum.GetValues(dstType).GetValue(0);
                        return false;
                    }
                }

                // Other targets convert with invariant number formatting, so "1.5" reads as one
                // and a half in any locale.
                val = (T)Convert.ChangeType(obj, dstType,
                    CultureInfo.InvariantCulture.NumberFormat);
                return true;
            }
            catch
            {
                val = default(T);
                return false;
            }
        }
        #endregion
        #region Error and exceptions handling

        // Shows error messages
        public static void ShowErrorMessage(string messageFmt, params string[] args)
        {
            // Every {n} placeholder in messageFmt needs a matching argument, or string.Format
            // throws FormatException.
            string message = string.Format(messageFmt, args);
            MessageBox.Show(message, CyParameters.GetComponentName(),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion
        #region XML support

        /// <summary>
        /// Returns false for parameters of the other CSD block version. With isCsdV2 it drops names
        /// ending in V1 and the two shield precharge sources; otherwise it drops names ending in V2
        /// and a fixed list of Csd settings. Every other name returns true.
        /// </summary>
        public static bool FilterParam(string paramName, bool isCsdV2)
        {
            if (isCsdV2)
            {
                if (paramName.EndsWith("V1")
                    || paramName == "Csd0ShieldPrechargeSource"
                    || paramName == "Csd1ShieldPrechargeSource")
                {
                    return false;
                }
            }
            else
            {
                if (paramName.EndsWith("V2")
                    || paramName == "CsdAutoZeroEnable"
                    || paramName == "CsdAutoZeroTime"
                    || paramName == "CsdDedicatedIdacCompEnable"
                    || paramName == "CsdInitSwitchRes"
                    || paramName == "CsdShieldSwitchRes"
                    || paramName == "CsdNoiseMetricEnable"
                    || paramName == "CsdNoiseMetricThreshold")
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
