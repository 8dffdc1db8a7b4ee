using System;

namespace BLE_PDL_v2_10.API_Generation
{
    /// <summary>
    /// Contains the information of the handle and the declaration handle for the gatt_db
    /// Used for tracking the location of the gatt attributes for the data structure generation
    /// </summary>
    [Serializable]
    public class CyGattDbInfo : ICloneable
    {
        private UInt16 m_handle;
        public UInt16 Handle
        {
            get { return m_handle; }
            set { m_handle = value; }
        }

        private UInt16 m_declarationHandle;
        public UInt16 DeclarationHandle
        {
            get { return m_declarationHandle; }
            set { m_declarationHandle = value; }
        }

        public CyGattDbInfo()
        { }

        /// <summary>
        /// A shallow copy is enough here because both fields are value types (UInt16).
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
