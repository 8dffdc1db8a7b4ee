/*
 * Static helpers shared by the component. They cover a non-throwing converter from an object to an
 * enum or another type, an error message box, and a filter that keeps or drops parameter names
 * depending on isCsdV2. They also include ErrorProvider and numeric-range checks, and a device
 * scan for pins with SmartIO or PRGIO fixed-function connections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace CapSense
{
    public static class CyUtils
    {
        /// <summary>
        /// Never throws. It returns true with the converted value, or false with either the first
        /// enum value or default(T).
        /// </summary>
        public static bool TryGetValueAs<T>(object obj, out T val)
        {
            try
            {
                var enumType = typeof(T);
                // Enum types have System.Enum as their direct base type, so only they take this
                // branch. Every other T goes through Convert.ChangeType.
                if (enumType.BaseType == typeof(Enum))
                {
                    var str = obj.ToString();
                    int intValue;
                    T enumValue;
                    // Numeric text such as "2" is treated as an underlying value. Any other text
                    // is parsed as a member name, case-sensitively.
                    if (int.TryParse(str, out intValue))
                    {
                        enumValue = (T)Enum.ToObject(enumType, intValue);
                    }
                    else
                    {
                        enumValue = (T)Enum.Parse(enumType, str);

                    }

                    // A value with no defined member returns false, with val set to the first
                    // value from Enum.GetValues. For example, 7 for an enum defined only for 0 to
                    // 3 gives false.
                    if (Enum.IsDefined(typeof(T), enumValue))
                    {
                        val = enumValue;
                        return true;
                    }
                    else
                    {
                        val = (T)(Enum.GetValues(enumType).GetValue(0));
                        return false;
                    }
                }

                // Invariant number formatting is used so that text such as "1.5" converts the same
                // way under any culture.
                val = (T)Convert.ChangeType(obj, enumType, CultureInfo.InvariantCulture.NumberFormat);
                return true;
            }
            catch
            {
                // Any exception lands here, including a null obj (from ToString), unparsable text
                // or an impossible conversion.
                val = default(T);
                return false;
            }
        }

        /// <summary>
        /// The dialog is titled with the component name and offers only an OK button.
        /// </summary>
        public static void ShowErrorMessage(string messageFmt, params string[] args)
        {
            var message = string.Format(messageFmt, args);
            MessageBox.Show(message, CyParameters.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns false for a parameter name that should be dropped and true for every other name.
        /// When isCsdV2 is set, names ending in V1 and the two shield precharge source names are
        /// dropped. Otherwise names ending in V2 and the listed auto-zero, dedicated IDAC, switch
        /// resistance and noise metric names are dropped.
        /// </summary>
        public static bool FilterParam(string paramName, bool isCsdV2)
        {
            if (isCsdV2)
            {
                if (paramName.EndsWith("V1") || paramName == "Csd0ShieldPrechargeSource" || paramName == "Csd1ShieldPrechargeSource")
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

        public static void SetError(ErrorProvider errorProvider, Control control, string message)
        {
            if (!control.Enabled)
            {
                // Clean error if control disabled
                errorProvider.SetError(control, string.Empty);
                return;
            }
            // An enabled control shows the message as given; an empty message clears its error.
            errorProvider.SetError(control, message);
        }

        /// <summary>
        /// Parses with the current culture and accepts values up to 1e-05 outside min and max. For
        /// example, with max 10, 10.000005 passes and 10.0001 fails. Unparsable text returns false.
        /// </summary>
        public static bool ValidateDoubleString(string text, double min, double max)
        {
            double val;
            bool res = double.TryParse(text, out val);
            if (res)
            {
                // Extra check to provide mathematical correctness for the lines below.
                if (val < min - 1e-05 || val > max + 1e-05)
                {
                    res = false;
                }
            }
            return res;
        }

        /// <summary>
        /// Reads the port count from the GPIO.GPIO_PORT_NR feature parameter and scans pins 0–7 of
        /// each port. A pin is added when any of its fixed-function connection names contains
        /// SmartIO or PRGIO.
        /// </summary>
        public static HashSet<CyIsxPin> GetIsxSmartIOPins(ICyDeviceQuery_v1 devQuery)
        {
            var portCount = devQuery.GetFeatureParameter("m0s8ioss", "GPIO.GPIO_PORT_NR");
            var hs = new HashSet<CyIsxPin>();
            for (int portIdx = 0; portIdx < portCount; portIdx++)
            {
                for (int pinIdx = 0; pinIdx < 8; pinIdx++)
                {
                    var connections = devQuery.GetPinFixedFunctionConnections(portIdx, pinIdx);
                    if (connections.Any(x => x.Item1.Contains("SmartIO") || x.Item1.Contains("PRGIO")))
                    {
                        hs.Add(new CyIsxPin(portIdx, pinIdx));
                    }
                }
            }
            return hs;
        }
    }
}
