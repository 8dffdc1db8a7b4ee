    /*
     * Returns an embedded XML resource's text, looked up by name after dots and hyphens become
     * underscores.
     */
    using System;

    namespace BLE_v3_10
    {
        public static class CyProfileRes
        {
            public static string GetXml(string name)
            {
                string profileXml = "";

                try
                {
                    // For example, "a.b-c" is looked up as "a_b_c"; a missing resource yields
                    // null, so ToString throws.
                    profileXml = ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
                }
                catch (Exception)
                {
                    throw;
                }

                return profileXml;
            }
        }
    }
