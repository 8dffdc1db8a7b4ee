/*
 * Returns a named XML resource as a string, looking it up with dots and hyphens changed to
 * underscores.
 */
using System;

namespace BLE_v2_0
{
    public static class CyProfileRes
    {
        public static string GetXml(string name)
        {
            string value = string.Empty;
            try
            {
                // "a.b-c" is looked up as "a_b_c".
                value = ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
            }
            catch (Exception)
            {
                throw;
            }

            return value;
        }
    }
}
