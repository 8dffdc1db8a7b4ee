using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Globalization;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.Rendering;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace CapSense
{
    /// <summary>
    /// Set of utility methods
    /// </summary>
    public static class CyUtils
    {
        #region Common

        /// <summary>
        /// Converts a value into the specified type or enum value
        /// </summary>
        /// <typeparam name="T">target type</typeparam>
        /// <param name="obj">value to convert</param>
        /// <param name="val">output converted value</param>
        /// <returns>returns true if the value can be converted</returns>
        public static bool TryGetValueAs<T>(object obj, out T val)
        {
            // Every failure, including a null obj, a parse error or a failed conversion, is caught
            // and reported as false.
            try
            {
                Type t = typeof(T);

                // Only enum types take this path. A nullable enum has a different base type and
                // goes through Convert.ChangeType below.
                if (t.BaseType == typeof(Enum))
                {
                    string param = obj.ToString();
                    int index;
                    T retVal;

                    // A numeric string is read as the underlying value. Otherwise the
                    // case-sensitive member name is parsed.
                    if (Int32.TryParse(param, out index))
                    {
                        retVal = (T)Enum.ToObject(t, index);
                    }
                    else
                    {
                        retVal = (T)Enum.Parse(t, param);
                    }

                    // Enum.ToObject accepts any integer, so an undefined number is rejected here
                    // instead of being returned.
                    if (Enum.IsDefined(typeof(T), retVal))
                    {
                        val = retVal;
                        return true;
                    }
                    else
                    {
                        // On an undefined value, val falls back to the lowest-valued member
                        // (Enum.GetValues is sorted by value) while still returning false.
                        val = (T)Enum.GetValues(t).GetValue(0);
                        return false;
                    }
                }

                // Uses invariant formatting, so "1.5" converts the same way under any user locale.
                val = (T)Convert.ChangeType(obj, t, NumberFormatInfo.InvariantInfo);
                return true;
            }
            catch
            {
                // The enum fallback above is skipped when an exception is thrown; here val is
                // default(T).
                val = default(T);
                return false;
            }
        }

        /// <summary>
        /// Displays the error message box with text specified.
        /// </summary>
        /// <param name="messageFmt">Message string.</param>
        /// <param name="args">List of string arguments.</param>
        public static void ShowErrorMessage(string messageFmt, params string[] args)
        {
            // The arguments are inserted into messageFmt with string.Format, so any literal braces
            // in the format string must be doubled.
            MessageBox.Show(
                 string.Format(messageFmt, args),
                 CyParameters.GetComponentName(),
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Determines which parameters must be displayed for selected CSD block.
        /// </summary>
        /// <param name="paramName">Parameter name.</param>
        /// <param name="isCsdV2">If true, the CSDv2 block, otherwise CSDv1 block.</param>
        /// <returns>If true, the parameter will be displayed.</returns>
        public static bool FilterParam(string paramName, bool isCsdV2)
        {
            // Hides parameters that belong to the other block version. The name checks are exact
            // and case-sensitive.
            if (isCsdV2)
            {
                // On V2, parameters with the "V1" suffix and the two shield precharge source
                // settings are hidden.
                if (paramName.EndsWith("V1") || paramName == "Csd0ShieldPrechargeSource" || paramName == "Csd1ShieldPrechargeSource")
                {
                    return false;
                }
            }
            else
            {
                // On V1, parameters with the "V2" suffix and the listed V2-only features are
                // hidden.
                if (paramName.EndsWith("V2") || paramName == "CsdAutoZeroEnable" ||
                    paramName == "CsdAutoZeroTime" || paramName == "CsdDedicatedIdacCompEnable" ||
                    paramName == "CsdInitSwitchRes" || paramName == "CsdShieldSwitchRes" ||
                    paramName == "CsdNoiseMetricEnable" || paramName == "CsdNoiseMetricThreshold")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the message string for specified Control. Message hides if control is disabled.
        /// </summary>
        /// <param name="errorProvider">Error provider</param>
        /// <param name="control">Control where message should be shown</param>
        /// <param name="message">Message string</param>
        public static void SetError(ErrorProvider errorProvider, Control control, string message)
        {
            // A disabled control never shows an error. Passing an empty string clears any icon
            // already shown.
            if (!control.Enabled)
            {
                errorProvider.SetError(control, string.Empty);
            }
            else
            {
                errorProvider.SetError(control, message);
            }
        }

        /// <summary>
        /// Validates specified string using min and max constraints .
        /// </summary>
        /// <param name="text">string to verify</param>
        /// <param name="min">minimal expected value</param>
        /// <param name="max">maximal expected value</param>
        /// <returns>true is the string is valid</returns>
        public static bool ValidateDoubleString(string text, double min, double max)
        {
            double value;
            // Parses with the current culture, unlike TryGetValueAs, which uses the invariant
            // culture.
            bool isValid = double.TryParse(text, out value);
            if (isValid)
            {
                // Bounds are inclusive with a 0.00001 margin. For example, with max 5, "5.000005"
                // passes and "5.0001" fails.
                if (value < min - 0.00001 || value > max + 0.00001)
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        #endregion Common
    }
}
