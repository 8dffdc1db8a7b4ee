/*
 * Fetches a named XML resource as a string, mapping dots and hyphens in the name to underscores
 * before the lookup.
 */
using System;
using System.Resources;

namespace BLE_v2_30
{
    public static class CyProfileRes
    {
        public static string GetXml(string name)
        {
            string xml = "";

            try
            {
                // For example, "a.b-c" is looked up as "a_b_c".
                xml = ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
            }
            catch (Exception)
            {
                // The original exception and stack trace reach the caller.
                throw;
            }

            return xml;
        }
    }
}
