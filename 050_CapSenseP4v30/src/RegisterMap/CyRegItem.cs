/*
 * Holds the state every register-map node shares: names, size, offset within its parent, access
 * rights and generated-code settings. Naming, access and API type each fall back step by step to a
 * more general value when left unset, and some fallbacks climb the parent chain. Address and
 * ApiAddress are built by walking up the Parent links. FillAccessMask writes the tuner's per-byte
 * access into a mask that covers the whole address space.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace CapSense_P4_v3_0.RegisterMap
{
    [DebuggerDisplay("Name={Name} Address={Address}")]
    public abstract class CyRegItem
    {
        #region member data
        string m_baseName;
        string m_name;
        string m_genericName;
        string m_description;
        int m_size;
        int m_offset;
        CyRegGroup m_parent;
        /// <summary>
        /// Defaults to true, so an item counts as needing re-initialization unless it is told
        /// otherwise.
        /// </summary>
        bool m_reInitRequired = true;
        CyEAccess m_hostAccess;
        CyEAccess m_tunerAccess;
        string m_fieldName;
        string m_fieldComment;
        string m_macro;
        bool m_skipMacro;
        string m_apiType;
        #endregion

        protected CyRegItem()
        {
        }

        public abstract CyERegType RegType { get; }
        
        public abstract CyERegSize ItemSize { get; }

        public abstract byte[] GetByteArray();

        public abstract void SetByteArray(byte[] src);

        public abstract IEnumerable<CyRegItem> GetChildItems();

        public abstract void GenerateRegInit(StringBuilder writer, int indent);

        public abstract void GenerateRegMacro(StringBuilder writer, int align);

        public abstract void GenerateRegisterMap(StringBuilder writer, string instanceName);

        #region Public properties

        public string BaseName
        {
            get { return m_baseName; }
            protected set { m_baseName = value; }
        }

        public string Name
        {
            // An unset Name falls back to BaseName; GenericName in turn falls back to Name.
            get { return m_name ?? m_baseName; }
            set { m_name = value; }
        }

        public string GenericName
        {
            get { return m_genericName ?? Name; }
            set { m_genericName = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public int Size
        {
            get { return m_size; }
            protected set { m_size = value; }
        }

        public virtual int Offset
        {
            get { return m_offset; }
            set { m_offset = value; }
        }

        public int Address
        {
            get
            {
                // Adds up the offsets along the parent chain; e.g. an item at offset 4 inside a
                // group at offset 16 under the root at offset 0 has address 20.
                return !IsRoot ? m_parent.Address + m_offset : m_offset;
            }
        }

        public virtual CyRegGroup Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }

        public CyRegGroup Root
        {
            // Climbs the parent chain; returns null if the top item is not a CyRegGroup.
            get { return IsRoot ? this as CyRegGroup : m_parent.Root; }
        }

        public bool IsRoot
        {
            get { return m_parent == null; }
        }

        public virtual bool IsInitialized
        {
            get { return m_parent != null && m_parent.IsInitialized; }
        }

        public CyEAccess HostAccess
        {
            get 
            { 
                // An Undefined host access is inherited from the nearest ancestor that defines
                // one, and it stays Undefined at the root.
                if (m_hostAccess == CyEAccess.Undefined && m_parent != null)
                    return m_parent.HostAccess;
                return m_hostAccess; 
            }
            set { m_hostAccess = value; }
        }

        public CyEAccess TunerAccess
        {
            get 
            { 
                // An Undefined tuner access falls back to the resolved HostAccess.
                if (m_tunerAccess == CyEAccess.Undefined)
                    return HostAccess;
                return m_tunerAccess; 
            }
            set { m_tunerAccess = value; }
        }

        public string FieldName
        {
            get { return m_fieldName; }
            set { m_fieldName = value; }
        }

        public virtual string FullFieldName
        {
            get {return m_fieldName;}
        }

        public virtual string ApiAddress
        {
            get
            {
                // Builds a dotted path from the root's field name down to this item's field name.
                return m_parent != null ? string.Format("{0}.{1}", m_parent.ApiAddress, FieldName) : FieldName;
            }
        }

        public string FieldComment
        {
            // Falls back to Description when no separate field comment is set.
            get { return m_fieldComment ?? m_description; }
            set { m_fieldComment = value; }
        }

        public string Macro
        {
            get { return m_macro; }
            set { m_macro = value; }
        }

        /// <summary>
        /// Skip generation this item macro
        /// </summary>
        public bool SkipMacro
        {
            get { return m_skipMacro; }
            set { m_skipMacro = value; }
        }

        public string ApiType
        {
            // Without an explicit type, the type comes from CyRegUtils for this item's ItemSize.
            get { return m_apiType ?? GetDefaultApiType(); }
            set { m_apiType = value; }
        }

        public string ApiTypeAligned
        {
            get
            {
                string apiType = ApiType;
                const int n = 6;
                // Pads short type names to 6 characters so member names line up in generated
                // structs; a 4-character type gets two trailing spaces, and longer names are left
                // as they are.
                if (apiType.Length < n)
                    apiType = apiType.PadRight(n);
                return apiType;
            }
        }

        public virtual CyERegLocation Location
        {
            get { return m_parent.Location; }
        }

        public virtual bool ReInitRequired
        {
            get { return m_reInitRequired; }
            set { m_reInitRequired = value; }
        }
        #endregion

        private string GetDefaultApiType()
        {
            return CyRegUtils.GetApiTypeForRegSize(ItemSize);
        }

        public virtual bool FillAccessMask(bool syncMode, CyEAccess[] mask)
        {
            // The mask is indexed by absolute Address, so it must cover at least Address + Size
            // entries.
            if (Address + Size > mask.Length)
                throw new ArgumentException("mask");

            // Outside of the Sync Mode, items that require re-initialization
            // are read-only for the tuner.
            var access = TunerAccess;

            if (!syncMode && ReInitRequired)
            {
                access = CyEAccess.RO;
            }

            for (int i = 0; i < Size; ++i)
            {
                mask[Address + i] = access;
            }

            // Outside sync mode, access is forced to RO, so this returns true only in sync mode
            // for a re-init item that the tuner can write.
            return ReInitRequired && access == CyEAccess.RW;
        }

        public bool GetAccessMask(bool syncMode, out CyEAccess[] mask)
        {
            // Prefills a mask of this item's Size with RO, then delegates to FillAccessMask.
            mask = new CyEAccess[Size];
            for (int i = 0; i < Size; ++i)
            {
                mask[i] = CyEAccess.RO;
            }
            return FillAccessMask(syncMode, mask);
        }
    }
}
