namespace LIN_v5_0
{
    /// <summary>
    /// This constant structure defines the allowable ranges for the iLIN diagnostic services, such as the 
    /// product ID, function ID, and variant fields.
    /// </summary>
    public struct CyServicesConstants
    {
        /// <summary>
        /// The min Supplier ID.
        /// </summary>
        public const int INT_MIN_SUPPLIER_ID = 0;
        /// <summary>
        /// The max Supplier ID.
        /// </summary>
        public const int INT_MAX_SUPPLIER_ID = 0x7FFF;//32767
        /// <summary>
        /// The min Function ID.
        /// </summary>
        public const int INT_MIN_FUNCTION_ID = 0;
        /// <summary>
        /// The max Function ID.
        /// </summary>
        public const int INT_MAX_FUNCTION_ID = 0xFFFF;//65535
        /// <summary>
        /// The min Variant value.
        /// </summary>
        public const int INT_MIN_VARIANT = 0;
        /// <summary>
        /// The max Variant value.
        /// </summary>
        public const int INT_MAX_VARIANT = 0xFF;//255

        /// <summary>
        /// The size of the initial NAD field in bytes.
        /// </summary>
        public const int INITIAL_NAD_SIZE = 1;

        /// <summary>
        /// The size of the serial number field in bytes.
        /// </summary>
        public const int SERIAL_NUM_SIZE = 4;
        /// <summary>
        /// The size of the supplier ID field in bytes.
        /// </summary>
        public const int SUPPLIER_ID_SIZE = 2;
        /// <summary>
        /// The size of the function ID field in bytes.
        /// </summary>
        public const int FUNCTION_ID_SIZE = 2;
        /// <summary>
        /// The size of the variant ID field in bytes.
        /// </summary>
        public const int VARIANT_ID_SIZE = 1;
    }
}
