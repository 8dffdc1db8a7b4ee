/*
 * Static helpers shared by the editor code. They convert loosely typed parameter values into typed
 * ones and report errors in dialogs or on form controls. They also filter parameters by CSD block
 * version, check numeric text against a range, and collect the device pins that have SmartIO or
 * PRGIO connections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    public static class CyUtils
    {
        /// <summary>
        /// For an enum T, a numeric string goes through Enum.ToObject and any other string through
        /// Enum.Parse. A value that is not defined in the enum is replaced by the first declared
        /// value and reported as false. Any exception, such as a null obj or a failed conversion,
        /// gives default(T) and false.
        /// </summary>
        public static bool TryGetValueAs<T>(object obj, out T val)
        {
            try
            {
                Type t = typeof(T);
                if (t.BaseType == typeof(Enum))
                {
                    string strObj = obj.ToString();
                    int intVal;
                    if (int.TryParse(strObj, out intVal))
                    {
                        val = (T)Enum.ToObject(t, intVal);
                    }
                    else
                    {
                        val = (T)Enum.Parse(t, strObj);
                    }
                    if (Enum.IsDefined(typeof(T), val))
                    {
                        return true;
                    }
                    else
                    {
                        val = (T)Enum.GetValues(t).GetValue(0);
                        return false;
                    }
                }
                // For value types see MSDN page for IConvertible
                val = (T)Convert.ChangeType(obj, t, CultureInfo.InvariantCulture.NumberFormat);
                return true;
            }
            catch (Exception)
            {
                val = default(T);
                return false;
            }
        }

        public static void ShowErrorMessage(string messageFmt, params string[] args)
        {
            // The args are placed into the format string, and the dialog is captioned with the
            // component name and shows the Hand (error) icon.
            string message = string.Format(messageFmt, args);
            System.Windows.Forms.MessageBox.Show(message, CyParameters.GetComponentName(),
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Returns false for parameters that do not apply to the chosen CSD block version. For V2
        /// that means names ending in V1 plus the two shield precharge names; for V1 it means names
        /// ending in V2 plus the listed V2-only parameters.
        /// </summary>
        public static bool FilterParam(string paramName, bool isCsdV2)
        {
            // CSD V2 doesn't have *V1 parameters while V1 doesn't have *V2
            // Also, Global Shield Precharge is applicable only to V1.
            if (isCsdV2)
            {
                if (paramName.EndsWith("V1") ||
                    paramName == "Csd0ShieldPrechargeSource" ||
                    paramName == "Csd1ShieldPrechargeSource")
                {
                    return false;
                }
            }
            else
            {
                if (paramName.EndsWith("V2") ||
                    paramName == "CsdAutoZeroEnable" ||
                    paramName == "CsdAutoZeroTime" ||
                    paramName == "CsdDedicatedIdacCompEnable" ||
                    paramName == "CsdInitSwitchRes" ||
                    paramName == "CsdShieldSwitchRes" ||
                    paramName == "CsdNoiseMetricEnable" ||
                    paramName == "CsdNoiseMetricThreshold")
                {
                    return false;
                }
            }

            return true;
        }

        public static void SetError(System.Windows.Forms.ErrorProvider errorProvider, System.Windows.Forms.Control control, string message)
        {
            // A disabled control always has its error cleared, whatever message is passed.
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
        /// Validates that given string value is a valid floating-point number
        /// whose value is within the specified range.
        /// </summary>
        public static bool ValidateDoubleString(string text, double min, double max)
        {
            double value;
            // Parsing uses the current culture. The 1E-5 margin lets, for example, a range of 0 to
            // 255 accept 255.000001 but still reject 255.1.
            bool isDouble = double.TryParse(text, out value);
            // Adding some range to avoid keyboard entry problems
            // (e.g. user can't enter max of a range with alt+255)
            if (isDouble && (value < min - 1E-5 || value > max + 1E-5))
            {
                isDouble = false;
            }
            return isDouble;
        }

        public static HashSet<CyIsxPin> GetIsxSmartIOPins(ICyDeviceQuery_v1 devQuery)
        {
            // Checks pins 0 to 7 on each port reported by the device. A pin is kept when any of
            // its fixed-function connection names contains SmartIO or PRGIO, and the HashSet
            // ensures each pin appears only once.
            int portCount = devQuery.GetFeatureParameter("m0s8ioss", "GPIO.GPIO_PORT_NR");
            HashSet<CyIsxPin> isxPins = new HashSet<CyIsxPin>();
            for (int port = 0; port < portCount; port++)
            {
                for (int pin = 0; pin < 8; pin++)
                {
                    if (devQuery.GetPinFixedFunctionConnections(port, pin).Any(x =>
                        x.Item1.Contains("SmartIO") || x.Item1.Contains("PRGIO")))
                    {
                        isxPins.Add(new CyIsxPin(port, pin));
                    }
                }
            }
            return isxPins;
        }
    }
}
