/*
 * Fetches a named XML string from ResourceXML's resources, after turning dots and hyphens in the
 * name into underscores.
 */
using System;

namespace BLE_v2_20
{
    public static class CyProfileRes
    {
        //Load Profile XML String
        public static string GetXml(String name)
        {
            string rs = "";

            try
            {
                // For example, the name "a.b-c" is looked up as "a_b_c".
                rs = ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
            }
            catch (Exception)
            {
                throw;
            }

            return rs;
        }
    }
}
