using System;
using Microsoft.Win32;

namespace LanmeFen.Private
{
    /// <summary>
    /// Registration data, one registry key per product under the current user:
    /// Software\Galdenia\Registration\{product GUID} with the values ProductName, Username,
    /// ReportingLevel and NeverRegister.
    /// </summary>
    internal static class CyRegistrationStore
    {
        internal const string REGISTRATION_REG_PATH = @"Software\Galdenia\Registration";
        const string PRODUCT_NAME = "ProductName";
        const string USERNAME = "Username";
        const string REPORTING_LEVEL = "ReportingLevel";
        const string NEVER_REGISTER = "NeverRegister";

        internal static void SetNeverRegisterFlag(string productKey, bool isNeverRegisterSet)
        {
            SetValue(productKey, NEVER_REGISTER, isNeverRegisterSet ? 1 : 0);
        }

        internal static bool GetNeverRegisterFlag(string productKey)
        {
            return GetInt(productKey, NEVER_REGISTER) != 0;
        }

        internal static bool IsProductRegistered(string productKey)
        {
            return !String.IsNullOrEmpty(GetProductRegisteredUsername(productKey));
        }

        internal static void CreateProductEntry(string productKey, string productName)
        {
            SetValue(productKey, PRODUCT_NAME, productName ?? String.Empty);
        }

        internal static string GetProductRegisteredUsername(string productKey)
        {
            return GetValue(productKey, USERNAME) as string;
        }

        /// <summary>
        /// Anonymous usage data may be gathered once the user has chosen a reporting level above 0.
        /// </summary>
        internal static bool GetGatherInfo(string productKey)
        {
            return GetReportingLevel(productKey) > CyRegistration.ReportingLevel0;
        }

        internal static int GetReportingLevel(string productKey)
        {
            return GetInt(productKey, REPORTING_LEVEL);
        }

        /// <summary>
        /// Gives the product a reporting level where it has none yet; a level already stored stays.
        /// </summary>
        internal static void AddMissingReportingLevel(string productKey, int level)
        {
            if (GetValue(productKey, REPORTING_LEVEL) == null)
            {
                SetValue(productKey, REPORTING_LEVEL, level);
            }
        }

        /// <summary>
        /// Stores what the registration dialog took in.
        /// </summary>
        internal static void RegisterProduct(string productKey, string username, int reportingLevel)
        {
            SetValue(productKey, USERNAME, username);
            SetValue(productKey, REPORTING_LEVEL, reportingLevel);
        }

        private static int GetInt(string productKey, string name)
        {
            object value = GetValue(productKey, name);
            return (value is int) ? (int)value : 0;
        }

        private static object GetValue(string productKey, string name)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(REGISTRATION_REG_PATH + @"\" + productKey, false))
                {
                    return (key != null) ? key.GetValue(name) : null;
                }
            }
            catch (Exception e)
            {
                CyUtils.LogError(e.ToString());
                return null;
            }
        }

        private static void SetValue(string productKey, string name, object value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(REGISTRATION_REG_PATH + @"\" + productKey))
                {
                    key.SetValue(name, value);
                }
            }
            catch (Exception e)
            {
                CyUtils.LogError(e.ToString());
            }
        }
    }
}
