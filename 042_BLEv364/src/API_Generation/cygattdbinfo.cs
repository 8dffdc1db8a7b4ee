using System;

namespace BLE_v3_64.API_Generation
{
    /// <summary>
    /// This class is used to generate the GATT database, which stores services,
    /// characteristics, included services, indexes, and descriptors.
    /// </summary>
    [Serializable]
    public class CyGattDbInfo : ICloneable
    {
        private ushort m_handle;
        private ushort m_declarationHandle;

        public ushort Handle
        {
            set { m_handle = value; }
            get { return m_handle; }
        }

        public ushort DeclarationHandle
        {
            set { m_declarationHandle = value; }
            get { return m_declarationHandle; }
        }

        public CyGattDbInfo()
        {
        }

        /// <summary>
        /// A shallow copy is enough here, because the only fields are ushort values.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
