/*
 * Composite register node. A subclass's Collect builds child items with Append, then Initialize
 * lays them out as a C struct. Layout gives each child an aligned offset in list order and sets
 * the group's padded size; naming then derives child names and default macros from the group's
 * prefixes. The child list drives every traversal: byte images, C typedefs, initializers, macros,
 * register maps, access masks and name lookup. Location is RAM for a root group and is otherwise
 * inherited, so a whole subtree follows its root.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace CapSense.RegisterMap
{
    public abstract class CyRegGroup : CyRegItem, IEnumerable<CyRegItem>
    {
        protected readonly CyParameters m_parameters;
        protected readonly CySettings m_settings;
        protected readonly CyWidgetData m_widgets;

        protected readonly string m_instanceName;
        protected readonly bool m_doxygenMode;
        /// <summary>
        /// Largest child item size, set by SetItemSize and used to pad the group's total size.
        /// </summary>
        protected CyERegSize m_itemSize;

        private bool m_isInitialized;

        /// <summary>
        /// When null, child Name or GenericName is left unchanged and the default macro carries no
        /// prefix.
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

        public CyParameters Parameters
        {
            get { return m_parameters; }
        }

        public string InstanceName
        {
            get { return m_instanceName; }
        }

        public override CyERegType RegType
        {
            get { return CyERegType.RegGroup; }
        }

        public override CyERegSize ItemSize
        {
            get { return m_itemSize; }
        }

        public override CyERegLocation Location
        {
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

        public string RegNamePrefix
        {
            get { return m_regNamePrefix; }
        }

        /// <summary>
        /// The order matters. Item size must be known before SetSize pads the end, and offsets must
        /// exist before values are written. SetValues(false) lets a subclass fill only its own
        /// fields, and SetMacro fills only the macros still null after naming.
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
            m_regList.Add(reg);
            // Setting Parent lets arrays pass the parent on to their elements.
            reg.Parent = this;
        }

        /// <summary>
        /// Based on existing registers defines the item size
        /// </summary>
        protected void SetItemSize()
        {
            m_itemSize = CyRegUtils.GetMaxItemSize(m_regList);
        }

        /// <summary>
        /// Based on existing registers defines the size and adjust the offset
        /// and parent fields for individual registers.
        /// </summary>
        protected void SetSize()
        {
            // internal list
            int offset = 0;

            foreach (CyRegItem reg in m_regList)
            {
                // Each child is aligned for its own item size through CyRegUtils.AdjustOffset, and
                // the group end is aligned for the largest.
                CyRegUtils.AdjustOffset(reg.ItemSize, ref offset);
                // For arrays this also repositions every element.
                reg.Offset = offset;
                offset += reg.Size;
            }

            CyRegUtils.AdjustOffset(m_itemSize, ref offset);
            Size = offset;
        }

        protected void SetRegNames()
        {
            foreach (CyRegItem reg in m_regList)
            {
                if (m_regNamePrefix != null)
                {
                    reg.Name = string.Format("{0}_{1}", m_regNamePrefix, reg.BaseName);
                }

                if (m_regGenericNamePrefix != null)
                {
                    reg.GenericName = string.Format("{0}_{1}", m_regGenericNamePrefix, reg.BaseName);
                }
            }
        }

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
            if (m_regNamePrefix != null)
            {
                // Instance "CapSense" and base "WDGT_ARRAY" give "CapSense_WDGT_ARRAY", or
                // "CapSense_P_WDGT_ARRAY" with prefix "P".
                return string.Format("{0}_{1}_{2}", m_instanceName, m_regNamePrefix, reg.BaseName);
            }

            return string.Format("{0}_{1}", m_instanceName, reg.BaseName);
        }

        public void SetValues()
        {
            SetValues(true);
        }

        public void GetValues()
        {
            GetValues(true);
        }

        public override byte[] GetByteArray()
        {
            byte[] buffer = new byte[Size];
            foreach (CyRegItem reg in m_regList)
            {
                byte[] regBuffer = reg.GetByteArray();
                // Padding between children stays zero.
                Array.Copy(regBuffer, 0, buffer, reg.Offset, regBuffer.Length);
            }

            return buffer;
        }

        public override void SetByteArray(byte[] src)
        {
            foreach (CyRegItem reg in m_regList)
            {
                // Children earlier in the list are already updated when a later one overruns src
                // and the method throws.
                if (reg.Offset + reg.Size <= src.Length)
                {
                    byte[] regBuffer = new byte[reg.Size];
                    Array.Copy(src, reg.Offset, regBuffer, 0, reg.Size);
                    reg.SetByteArray(regBuffer);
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
            {
                return;
            }

            foreach (CyRegItem reg in m_regList)
            {
                reg.GenerateRegMacro(writer, align);
            }
        }

        public override void GenerateRegisterMap(StringBuilder writer, string instanceName)
        {
            foreach (CyRegItem reg in m_regList)
            {
                reg.GenerateRegisterMap(writer, instanceName);
            }
        }

        public override bool FillAccessMask(bool syncMode, CyEAccess[] mask, byte[] origData = null)
        {
            bool res = false;
            foreach (CyRegItem reg in m_regList)
            {
                // Non-short-circuit OR, so every child fills its part of the mask even after one
                // returns true.
                res |= reg.FillAccessMask(syncMode, mask, origData);
            }

            return res;
        }

        public void GenerateRegInitBody(StringBuilder writer, int indent)
        {
            foreach (CyRegItem reg in m_regList)
            {
                reg.GenerateRegInit(writer, indent);
            }
        }

        public void GenerateStructTypedef(StringBuilder writer)
        {
            for (int i = 0; i < m_regList.Count; i++)
            {
                CyRegItem reg = m_regList[i];

                if (reg.FieldComment != null)
                {
                    // A blank line separates commented fields, but never before the first field.
                    if (i > 0)
                    {
                        writer.AppendLine();
                    }

                    CyRegUtils.GenerateRegGroupFieldComment(writer, reg.FieldComment);
                }

                // Each field is written as "    type name;" with a four-space indent.
                writer.AppendFormatLine("    {0} {1};", reg.ApiTypeAligned, reg.FullFieldName);
            }
        }

        public void GenerateRegisterMap(StringBuilder writer)
        {
            GenerateRegisterMap(writer, m_instanceName);
        }

        public CyRegItem FindRegItemByName(string regName)
        {
            foreach (CyRegItem reg in m_regList)
            {
                // Search is depth-first, case-insensitive and in list order. A matching group name
                // wins before its children are searched, and the first match is returned.
                if (string.Equals(reg.Name, regName, StringComparison.OrdinalIgnoreCase))
                {
                    return reg;
                }

                if (reg is CyRegGroup)
                {
                    CyRegItem regItem = ((CyRegGroup) reg).FindRegItemByName(regName);
                    if (regItem != null)
                    {
                        return regItem;
                    }
                }
            }

            return null;
        }

        #region IEnumerable<CyRegItem> Members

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
