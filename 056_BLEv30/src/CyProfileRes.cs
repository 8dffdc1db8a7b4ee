/*
 * Fetches a named resource from ResourceXML's resource manager and returns it as a string.
 */
namespace BLE_v3_0
{
    using System;

    public static class CyProfileRes
    {
        public static string GetXml(string name)
        {
            string retVal = "";
            try
            {
                // Dots and hyphens become underscores, so "a.b-c" is looked up as "a_b_c".
                retVal = ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
            }
            catch (Exception)
            {
                throw;
            }
            return retVal;
        }
    }
}
