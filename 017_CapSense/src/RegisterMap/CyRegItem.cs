using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Linq;

namespace CapSense.RegisterMap
{
    [DebuggerDisplay("Name={Name} Address={Address}")]
    public abstract class CyRegItem
    {
        private string m_baseName;
        private string m_name;
        private string m_genericName;
        private string m_description;
        private int m_size;
        private int m_offset;
        private CyRegGroup m_parent;
        private CyEAccess m_hostAccess;
        private CyEAccess m_tunerAccess;
        private string m_fieldName;
        private string m_fieldComment;
        private string m_macro;
        private bool m_skipMacro;
        private string m_apiType;
        private bool m_affectsCrc;

        // Basic properties
        /// <summary>
        /// Integer, Bitfield or Structure
        /// </summary>
        public abstract CyERegType RegType { get; }
        /// <summary>
        /// Size of item (in bytes)
        /// </summary>
        public abstract CyERegSize ItemSize { get; }

        // Methods
        public abstract byte[] GetByteArray();
        public abstract void SetByteArray(byte[] src);
        public abstract IEnumerable<CyRegItem> GetChildItems();

        public abstract void GenerateRegInit(StringBuilder writer, int indent);
        public abstract void GenerateRegMacro(StringBuilder writer, int align);
        public abstract void GenerateRegisterMap(StringBuilder writer, string instanceName);

        /// <summary>
        /// Name of this register item.
        /// </summary>
        public string BaseName
        {
            get { return m_baseName; }
            protected set { m_baseName = value; }
        }

        /// <summary>
        /// Instance specific name of this register item. 
        /// If explicit name has been set returns that otherwise returns BaseName.
        /// </summary>
        public string Name
        {
            // Falls back to BaseName, so assigning null restores the base name.
            get { return m_name ?? m_baseName; }
            set { m_name = value; }
        }

        /// <summary>
        /// Instance specific name of this register item. 
        /// If explicit name has been set returns that otherwise returns Name.
        /// </summary>
        public string GenericName
        {
            // The fallback chain is GenericName, then Name, then BaseName.
            get { return m_genericName ?? Name; }
            set { m_genericName = value; }
        }

        /// <summary>
        /// Description of the item. Often comes from the comment in .cydsn file.
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>
        ///  Size of this register item.
        /// </summary>
        public int Size
        {
            get { return m_size; }
            protected set { m_size = value; }
        }

        // Access hierarchy
        // Offset is relative to the parent register group
        /// <summary>
        /// Offset from the start of parent register group.
        /// </summary>
        public virtual int Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }
        /// <summary>
        /// Absolute address in register memory
        /// </summary>
        public int Address
        {
            // Sums offsets up the parent chain. For example, a parent at 0x20 plus an offset of 4
            // gives 0x24. For the root, its own offset is the address.
            get { return !IsRoot ? m_parent.Address + m_offset : m_offset; }
        }
        /// <summary>
        /// Parent register group.
        /// </summary>
        public virtual CyRegGroup Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }
        /// <summary>
        /// Root register group. Packet.
        /// </summary>
        public CyRegGroup Root
        {
            // Returns null if the top item is not a CyRegGroup.
            get { return IsRoot ? this as CyRegGroup : m_parent.Root; }
        }
        /// <summary>
        /// True if this item is the root of register map.
        /// </summary>
        public bool IsRoot
        {
            get { return m_parent == null; }
        }
        /// <summary>
        /// True if this item has been initialized with byte array from the operating mode.
        /// </summary>
        public virtual bool IsInitialized
        {
            // A root item reports false unless a subclass overrides this.
            get { return m_parent != null ? m_parent.IsInitialized : false; }
        }

        // Access rights
        /// <summary>
        /// Access rights of the value from the host side.
        /// If host access rights have not been explicitly set, parent's access rights are used.
        /// </summary>
        public CyEAccess HostAccess
        {
            // Undefined means "inherit". At the root an Undefined value is returned as is.
            get { return m_hostAccess == CyEAccess.Undefined && m_parent != null ? m_parent.HostAccess : m_hostAccess; }
            set { m_hostAccess = value; }
        }
        /// <summary>
        /// Access rights of the value from the Bridge Control Panel.
        /// If tuner access rights have not been explicitly set, Host access rights are used.
        /// </summary>
        public CyEAccess TunerAccess
        {
            // Only an explicit tuner value overrides this. Otherwise the host rights, including
            // any inherited ones, apply.
            get { return m_tunerAccess == CyEAccess.Undefined ? HostAccess : m_tunerAccess; }
            set { m_tunerAccess = value; }
        }

        // API
        /// <summary>
        /// API field access name.
        /// </summary>
        public string FieldName
        {
            get { return m_fieldName; }
            set { m_fieldName = value; }
        }
        /// <summary>
        /// FieldName relative to root group.
        /// </summary>
        public virtual string FullFieldName
        {
            get { return m_fieldName; }
        }
        /// <summary>
        /// API field access name relative to the root group. Can be used in registers to locate a specific register item.
        /// </summary>
        public virtual string ApiAddress
        {
            get
            {
                // Builds a dotted path from the root, for example "root.group.field". The root
                // contributes only its own FieldName.
                return m_parent != null ? string.Format("{0}.{1}", m_parent.ApiAddress, FieldName) : FieldName;
            }
        }
        /// <summary>
        /// Field comment text in the API. Defaults to Description.
        /// </summary>
        public string FieldComment
        {
            // A null field comment falls back to Description, which may itself be null.
            get { return m_fieldComment ?? m_description; }
            set { m_fieldComment = value; }
        }
        /// <summary>
        /// Root macro for the item. Null if no macro is created.
        /// </summary>
        public string Macro
        {
            get { return m_macro; }
            set { m_macro = value; }
        }
        /// <summary>
        /// If true filed macro will not be generated.
        /// </summary>
        public bool SkipMacro
        {
            get { return m_skipMacro; }
            set { m_skipMacro = value; }
        }
        /// <summary>
        /// Type of the field API. If not explicitly set defaults to "uint8", "uint16", "uint32", "uint32[]" etc.
        /// </summary>
        public string ApiType
        {
            // Without an explicit type, the type is derived from ItemSize on every read.
            get { return m_apiType ?? GetDefaultApiType(); }
            set { m_apiType = value; }
        }
        /// <summary>
        /// Type of the field API aligned to 6 characters.
        /// </summary>
        public string ApiTypeAligned
        {
            get
            {
                var apiType = ApiType;
                // Pads short names to 6 characters so generated declarations line up. For example,
                // "uint8" becomes "uint8 ". Longer names are returned unchanged and are never
                // truncated.
                if (apiType.Length < 6)
                {
                    apiType = apiType.PadRight(6);
                }
                return apiType;
            }
        }

        /// <summary>
        /// Location of the item in the device: Flash or RAM.
        /// </summary>
        public virtual CyERegLocation Location
        {
            // Location is taken from the parent. A root item must override this, because m_parent
            // is null there.
            get { return m_parent.Location; }
        }
        /// <summary>
        /// If true, the value of the register item shall be updated each time the configuration is synchronized.
        /// </summary>
        public virtual bool ReInitRequired
        {
            get { return m_reInitRequired; }
            set { m_reInitRequired = value; }
        }

        /// <summary>
        /// Affects the calculated CRC value for the register data. A remainder of register item domains are considered unconfigurable.
        /// </summary>
        public bool AffectsCrc
        {
            get { return m_affectsCrc; }
            set { m_affectsCrc = value; }
        }

        private string GetDefaultApiType()
        {
            return CyRegUtils.GetApiTypeForRegSize(ItemSize);
        }

        /// <summary>
        /// Terminal method of the recursion to calculate access masks for register items.
        /// Sets the access mask of the item's bytes to the item's access right.
        /// </summary>
        /// <param name="syncMode">True if in sync mode.</param>
        /// <param name="mask">Access mask for which to fill.</param>
        /// <param name="origData">Byte array where to compare with current data. If not null items with the same value as orig data leave the mask unchanged.</param>
        /// <returns>True if reInitRequired is set for this this item and items changed value (current != orig).</returns>
        public virtual bool FillAccessMask(bool syncMode, CyEAccess[] mask, byte[] origData = null)
        {
            // The mask is indexed by absolute address, not by offset, so it must cover at least
            // the bytes up to Address + Size of this item.
            if (Address + Size > mask.Length)
            {
                throw new ArgumentException("mask");
            }

            // Falls back to HostAccess, which in turn walks up the parents, so an item with no
            // explicit rights inherits the nearest ancestor's.
            var access = TunerAccess;

            // Item is not writeable if its value is intended for internal use (sync or reinit)
            if (!syncMode && ReInitRequired)
            {
                access = CyEAccess.RO;
            }

            // If item's value remains the same as in orig data then leave the mask unchanged
            if (origData != null && Address + Size <= origData.Length)
            {
                // Copies only this item's slice of origData. For example, Address 0x10 and Size 2
                // take bytes 16 and 17.
                var origValue = new byte[Size];
                var curValue = GetByteArray();

                Array.Copy(origData, Address, origValue, 0, origValue.Length);

                bool changed = false;
                for (int i = 0; i < Size; i++)
                {
                    if (origValue[i] != curValue[i])
                    {
                        changed = true;
                        break;
                    }
                }

                // An unchanged item returns before touching the mask, so those bytes keep whatever
                // the caller put there (RO when called from GetAccessMask).
                if (!changed)
                {
                    return false;
                }
            }

            // The item's own bytes get one access value. For example, Address 0x10 and Size 2 set
            // mask[16] and mask[17].
            for (int i = 0; i < Size; i++)
            {
                mask[Address + i] = access;
            }

            // The result can only be true in sync mode, because outside it a ReInitRequired item
            // was already downgraded to RO above.
            return ReInitRequired && access == CyEAccess.RW;
        }

        /// <summary>
        /// Helper to get bit access mask.
        /// This method automatically takes into account if the value has been changed and needs to be synced.
        /// </summary>
        /// <param name="syncMode">True if in sync mode.</param>
        /// <param name="mask">Access mask.</param>
        /// <param name="origData">Original data to compare the mask to.</param>
        /// <returns>True if reInitRequired is true and the value has been changed.</returns>
        public bool GetAccessMask(bool syncMode, out CyEAccess[] mask, byte[] origData = null)
        {
            // The new array holds exactly Size entries, and FillAccessMask then writes at Address
            // + i within it.
            mask = new CyEAccess[Size];

            // Starts every byte as read-only, so bytes that FillAccessMask leaves untouched stay
            // non-writable.
            for (int i = 0; i < Size; i++)
            {
                mask[i] = CyEAccess.RO;
            }

            return FillAccessMask(syncMode, mask, origData);
        }

        /// <summary>
        /// Defaults to true, so items are refreshed on each sync and are read-only to the tuner
        /// outside sync mode unless cleared.
        /// </summary>
        private bool m_reInitRequired = true;

        protected CyRegItem()
        {
        }
    }
}
