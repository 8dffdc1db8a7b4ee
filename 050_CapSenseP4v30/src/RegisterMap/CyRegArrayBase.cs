/*
 * Shared base for fixed-size register arrays: it stores the items, derives the byte Size, and
 * turns the array into C source text. Derived classes supply GetByteArray, and GetRegisters cuts
 * that byte image into temporary CyRegister elements with generated names, offsets and values,
 * which the macro, register-map and child-item outputs all walk. MultiMacro chooses whether the
 * elements share one #define or each get their own, and GenerateRegInitBody and GenerateRegMacro
 * follow the same choice, so the initializer names macros that are defined.
 */
using System;
using System.Text;

namespace CapSense_P4_v3_0.RegisterMap
{
    public abstract class CyRegArrayBase<T> : CyRegItem
    {
        protected readonly CyERegSize m_itemSize;
        protected readonly int m_count;
        protected readonly T[] m_items;

        protected readonly string m_countMacro;
        protected bool m_multiMacro;

        /// <summary>
        /// Format string copied into every generated element register.
        /// </summary>
        protected string m_valueFormat = "({0}u)";

        protected CyRegArrayBase(CyERegSize itemSize, int count, string baseName, string fieldName, string countMacro)
        {
            m_itemSize = itemSize;
            m_count = count;
            // This size assumes one item-sized slot per element; derived classes may replace it,
            // and GetRegCount divides it back out.
            Size = (int)m_itemSize * m_count;
            BaseName = baseName;
            FieldName = fieldName;
            m_countMacro = countMacro;
            m_items = new T[m_count];
        }

        public override CyERegType RegType { get { return CyERegType.RegArray; } }

        public override CyERegSize ItemSize { get { return m_itemSize; } }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= m_count)
                    throw new ArgumentOutOfRangeException("index");
                return m_items[index];
            }
            set
            {
                if (index < 0 || index >= m_count)
                    throw new ArgumentOutOfRangeException("index");
                m_items[index] = value;
            }
        }

        public int Count { get { return m_count; } }

        public string CountMacro { get { return m_countMacro; } }

        public bool MultiMacro { get { return m_multiMacro; } set { m_multiMacro = value; } }

        public string ValueFormat { get { return m_valueFormat; } set { m_valueFormat = value; } }

        /// <summary>
        /// Renders as the field name followed by the count macro in brackets, e.g. "name [MACRO]".
        /// </summary>
        public override string FullFieldName { get { return string.Format("{0} [{1}]", FieldName, m_countMacro); } }

        public override System.Collections.Generic.IEnumerable<CyRegItem> GetChildItems()
        {
            return GetRegisters(true);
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

            var regs = GetRegisters(true);
            if (MultiMacro)
            {
                foreach (var reg in regs)
                    reg.GenerateRegMacro(writer, align);
            }
            else
            {
                // With a single shared macro, the value written comes from element 0 only.
                writer.AppendFormatAlign(align, "#define {0}", Macro);
                writer.AppendFormatLine(regs[0].ValueString);
            }
        }

        public override void GenerateRegisterMap(StringBuilder writer, string instanceName)
        {
            var regs = GetRegisters(true);
            foreach (var reg in regs)
            {
                reg.GenerateRegisterMap(writer, instanceName);
            }
        }

        private int GetRegCount()
        {
            // Counts item-sized slots in Size, not m_count, so a bit array of 20 bits in 2-byte
            // items yields 2 registers.
            return Size / (int)m_itemSize;
        }

        /// <summary>
        /// Builds fresh registers on every call, and changes made to them are not written back to
        /// this array. Element i is named Name+i and Macro+i, with field name FieldName[iu] and
        /// offset Offset + i × item size.
        /// </summary>
        private CyRegister[] GetRegisters(bool withValues)
        {
            var count = GetRegCount();
            var inc = (int)m_itemSize;
            var regs = new CyRegister[count];
            for (var i = 0; i < regs.Length; i++)
            {
                var baseName = string.Format("{0}{1}", this.Name, i);
                var fieldName = string.Format("{0}[{1}u]", this.FieldName, i);
                var macro = string.Format("{0}{1}", this.Macro, i);
                var reg = new CyRegister(m_itemSize, baseName, fieldName);
                reg.Macro = macro;
                reg.Offset = this.Offset + i * inc;
                reg.Parent = this.Parent;
                reg.ValueFormat = this.ValueFormat;
                reg.HostAccess = this.HostAccess;
                reg.TunerAccess = this.TunerAccess;
                regs[i] = reg;
            }
            if (withValues)
            {
                // Slices the derived class's byte image into item-sized chunks, one per register.
                var origData = GetByteArray();
                for (var i = 0; i < regs.Length; i++)
                {
                    var regData = new byte[(int)m_itemSize];
                    Array.Copy(origData, i * inc, regData, 0, inc);
                    regs[i].SetByteArray(regData);
                }
            }
            return regs;
        }

        public void GenerateRegInitBody(StringBuilder writer, int indent)
        {
            // Values are not needed here, since only macro names are written.
            var regs = GetRegisters(false);
            foreach (var reg in regs)
            {
                if (MultiMacro)
                {
                    writer.AppendIndentFormatLine(indent, "{0},", reg.Macro);
                }
                else
                {
                    writer.AppendIndentFormatLine(indent, "{0},", Macro);
                }
            }
        }
    }
}
