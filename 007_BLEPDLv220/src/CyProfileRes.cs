/*
 * Looks up stored XML text by name, turning dots and hyphens into underscores to form the resource
 * key; GATT names read one resource set, Sm names another.
 */
namespace BLE_PDL_v2_20
{
    public static class CyProfileRes
    {
        public static string GetGattXml(string name)
        {
            string xmlData = "";
            try
            {
                // For example, "a.b-c" is looked up as "a_b_c".
                xmlData = ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
            }
            catch (System.Exception)
            {
                // Any failure reaches the caller, including a missing key, where GetObject gives
                // null and ToString throws.
                throw;
            }
            return xmlData;
        }

        public static string GetSmXml(string name)
        {
            string xmlData = "";
            try
            {
                xmlData = ResourceSmXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
            return xmlData;
        }
    }
}
