/*
 * Models a register block whose child items are packed one after another into a single byte image.
 * A derived class calls Initialize once; Collect adds the children through Append, then the group
 * works out its widest item size, assigns each child an offset, sets initial values, and gives the
 * children names and macros. After layout, byte images, access masks, C initializers, macros and
 * struct typedefs are all built by visiting m_regList in order and delegating to each child.
 * Children see the group as their Parent, so their addresses, location and initialized state come
 * from it.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace CapSense_P4_v3_0.RegisterMap
{
    /// <summary>
    /// Group of registers in given address space
    /// </summary>
    public abstract class CyRegGroup : CyRegItem, IEnumerable<CyRegItem>
    {
        /// <summary>
        /// Parameters, settings, widgets, instance name and doxygen mode are all fixed by the
        /// constructor, so the later steps read a consistent configuration.
        /// </summary>
        protected readonly CyParameters m_parameters;
        protected readonly CySettings m_settings;
        protected readonly CyWidgetData m_widgets;
        protected readonly string m_instanceName;
        protected readonly bool m_doxygenMode;
        /// <summary>
        /// Widest item size among the children, set by SetItemSize and used to pad the group's
        /// total size at the end of SetSize.
        /// </summary>
        protected CyERegSize m_itemSize;
        /// <summary>
        /// Set only as the last step of Initialize, so the group and its children report
        /// uninitialized while layout is still running.
        /// </summary>
        bool m_isInitialized;

        /// <summary>
        /// Both prefixes are read during Initialize by SetRegNames and by SetMacro, so they only
        /// take effect if they are assigned before Initialize runs.
        /// </summary>
        protected string m_regNamePrefix;
        protected string m_regGenericNamePrefix;

        protected abstract void Collect();
        protected abstract void SetValues(bool recursive);
        protected abstract void GetValues(bool recursive);

        protected readonly List<CyRegItem> m_regList = new List<CyRegItem>();

        protected CyRegGroup(CyParameters parameters)
        {
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
            m_widgets = m_parameters.Widgets;
            m_instanceName = m_settings.InstanceName;
            m_doxygenMode = m_settings.DoxygenMode;
        }

        #region Protected
        /// <summary>
        /// The order matters: SetSize needs m_itemSize from SetItemSize, and both need the full
        /// list that Collect builds; values, names and macros are applied only after every child
        /// has its offset.
        /// </summary>
        protected void Initialize()
        {
            Collect();

            SetItemSize();
            SetSize();
            SetValues(false);
            SetRegNames();
            SetMacro();

            m_isInitialized = true;
        }

        protected void Append(CyRegItem reg)
        {
            // Setting Parent here ties the child to this group, so the child's Address, Location
            // and IsInitialized are resolved through it.
            m_regList.Add(reg);
            reg.Parent = this;
        }

        protected void SetItemSize()
        {
            m_itemSize = CyRegUtils.GetMaxItemSize(m_regList);
        }

        /// <summary>
        /// Places children in list order, letting CyRegUtils.AdjustOffset move the running offset
        /// for each child's item size before placing it. The end offset is then adjusted for the
        /// group's own widest item size, and that value becomes the group Size.
        /// </summary>
        protected void SetSize()
        {
            int offset = 0;
            foreach (CyRegItem reg in m_regList)
            {
                CyRegUtils.AdjustOffset(reg.ItemSize, ref offset);
                reg.Offset = offset;
                offset += reg.Size;
            }

            CyRegUtils.AdjustOffset(m_itemSize, ref offset);
            Size = offset;
        }

        /// <summary>
        /// A null prefix leaves that name unchanged, so Name still falls back to BaseName and
        /// GenericName falls back to Name.
        /// </summary>
        protected void SetRegNames()
        {
            foreach (CyRegItem reg in m_regList)
            {
                if (m_regNamePrefix != null)
                    reg.Name = string.Format("{0}_{1}", m_regNamePrefix, reg.BaseName);

                if (m_regGenericNamePrefix != null)
                    reg.GenericName = string.Format("{0}_{1}", m_regGenericNamePrefix, reg.BaseName);
            }
        }

        /// <summary>
        /// Only children without a macro get the default one, so a macro set explicitly during
        /// Collect is kept.
        /// </summary>
        protected void SetMacro()
        {
            foreach (CyRegItem reg in m_regList)
            {
                if (reg.Macro == null)
                {
                    reg.Macro = GetDefaultMacro(reg);
                }
            }
        }

        protected string GetDefaultMacro(CyRegItem reg)
        {
            // Ex. CYDEV_DS_CSD_CSD_CTL - for self-cap CSD CTRL
            if (m_regNamePrefix != null)
                return string.Format("{0}_{1}_{2}", m_instanceName, m_regNamePrefix, reg.BaseName);
            // With no register prefix the macro is just the instance name and the base name, e.g.
            // an instance name plus "_" plus "CTL".
            return string.Format("{0}_{1}", m_instanceName, reg.BaseName);
        }

        #endregion

        #region Public
        public CyParameters Parameters
        {
            get { return m_parameters; }
        }

        public string InstanceName
        {
            get { return m_instanceName; }
        }

        public List<CyRegItem> RegList
        {
            get { return m_regList; }
        }

        public override CyERegType RegType
        {
            get { return CyERegType.RegGroup; }
        }

        public override CyERegSize ItemSize
        {
            get { return m_itemSize;}
        }

        public override CyERegLocation Location
        {
            // Only the root group decides the location (RAM); nested groups inherit it from their
            // parent.
            get { return IsRoot ? CyERegLocation.Ram : Parent.Location; }
        }

        public override bool ReInitRequired
        {
            get { return false; }
        }

        public override bool IsInitialized
        {
            get { return m_isInitialized; }
        }

        public void SetValues()
        {
            SetValues(true);
        }

        public void GetValues()
        {
            GetValues(true);
        }

        /// <summary>
        /// Each child's bytes are copied to its own offset. Padding bytes between children stay
        /// zero.
        /// </summary>
        public override byte[] GetByteArray()
        {
            var data = new byte[Size];
            foreach (CyRegItem reg in m_regList)
            {
                var src = reg.GetByteArray();
                Array.Copy(src, 0, data, reg.Offset, src.Length);
            }
            return data;
        }

        /// <summary>
        /// Each child gets a copy of its own slice of src. If a child would run past the end of
        /// src, an ArgumentException is thrown, and children earlier in the list have already been
        /// updated.
        /// </summary>
        public override void SetByteArray(byte[] src)
        {
            foreach (CyRegItem reg in m_regList)
            {
                if (reg.Offset + reg.Size <= src.Length)
                {
                    var data = new byte[reg.Size];
                    Array.Copy(src, reg.Offset, data, 0, reg.Size);
                    reg.SetByteArray(data);
                }
                else
                {
                    throw new ArgumentException("src");
                }
            }
        }

        public override IEnumerable<CyRegItem> GetChildItems()
        {
            return m_regList;
        }

        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            writer.AppendIndentLine(indent, "{");
            GenerateRegInitBody(writer, indent + 4);
            writer.AppendIndentLine(indent, "},");
        }

        public override void GenerateRegMacro(StringBuilder writer, int align)
        {
            if (SkipMacro)
                return;

            foreach (var reg in m_regList)
            {
                reg.GenerateRegMacro(writer, align);
            }
        }

        public override void GenerateRegisterMap(StringBuilder writer, string instanceName)
        {
            foreach (CyRegItem regItem in RegList)
            {
                regItem.GenerateRegisterMap(writer, instanceName);
            }
        }

        #region Access Management
        /// <summary>
        /// Uses |= rather than a short-circuit operator, so every child writes its part of the mask
        /// even after one has already reported that re-initialization is needed.
        /// </summary>
        public override bool FillAccessMask(bool syncMode, CyEAccess[] mask)
        {
            bool reInit = false;
            foreach (CyRegItem reg in m_regList)
            {
                reInit |= reg.FillAccessMask(syncMode, mask);
            }

            return reInit;
        }
#endregion

#region Generators
        public void GenerateRegInitBody(StringBuilder writer, int indent)
        {
            foreach (var reg in m_regList)
            {
                reg.GenerateRegInit(writer, indent);
            }
        }
        
        /// <summary>
        /// Writes one struct member per child in list order. A child with a comment gets a blank
        /// line before that comment, except for the first member.
        /// </summary>
        public void GenerateStructTypedef(StringBuilder writer)
        {
            for (int i = 0; i < m_regList.Count; ++i)
            {
                var reg = m_regList[i];
                if (reg.FieldComment != null)
                {
                    if (i > 0)
                        writer.AppendLine();
                    CyRegUtils.GenerateRegGroupFieldComment(writer, reg.FieldComment);
                }
                writer.AppendFormatLine("    {0} {1};", reg.ApiTypeAligned, reg.FullFieldName);
            }
        }

        public void GenerateRegisterMap(StringBuilder writer)
        {
            GenerateRegisterMap(writer, m_instanceName);
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Depth-first search with a case-insensitive match. Each child is checked before its own
        /// subgroup is searched, and the first match in list order is returned; null means no match
        /// anywhere below.
        /// </summary>
        public CyRegItem FindRegItemByName(string regName)
        {
            foreach (CyRegItem reg in m_regList)
            {
                if (String.Equals(reg.Name, regName, StringComparison.OrdinalIgnoreCase))
                {
                    return reg;
                }
                if (reg is CyRegGroup)
                {
                    var regItem = ((CyRegGroup)reg).FindRegItemByName(regName);
                    if (regItem != null)
                        return regItem;
                }
            }
            return null;
        }
        #endregion

        public IEnumerator<CyRegItem> GetEnumerator()
        {
            return m_regList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_regList.GetEnumerator();
        }
#endregion
    }
}
