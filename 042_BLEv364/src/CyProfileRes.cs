namespace BLE_v3_64
{
    /// <summary>The GATT definitions (profile, service, characteristic, descriptor XML) by id.</summary>
    public static class CyProfileRes
    {
        /// <summary>
        /// Dots and dashes become underscores, since resource keys hold neither: "a.b-c" is looked
        /// up as "a_b_c". An unknown id makes GetObject return null, so ToString throws.
        /// </summary>
        public static string GetGattXml(string name)
        {
            return ResourceXML.ResourceManager.GetObject(name.Replace(".", "_").Replace("-", "_")).ToString();
        }
    }
}
