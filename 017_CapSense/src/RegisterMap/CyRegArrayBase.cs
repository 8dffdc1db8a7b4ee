/*
 * Base for register arrays. It holds a typed element array, its count and its item size, and turns
 * them into generated C code. Subclasses supply GetByteArray and SetByteArray. GetRegisters slices
 * that byte image into temporary CyRegister objects, built anew on each call, which carry
 * per-element names, macros, offsets and values. Those transient registers drive macro,
 * initializer and register-map output, so the element count used there is Size / item size rather
 * than the logical count.
 */
using System.Diagnostics;
using System.Text;

namespace CapSense.RegisterMap
{
    [DebuggerDisplay("Name={Name} Address={Address}")]
    public abstract class CyRegArrayBase<T> : CyRegItem
    {
        protected readonly CyERegSize m_itemSize;
        protected readonly int m_count;
        protected readonly T[] m_items;
        protected readonly string m_countMacro;
        /// <summary>
        /// When set, each element gets its own macro instead of one shared macro.
        /// </summary>
        protected bool m_multiMacro;
        /// <summary>
        /// Passed as the value format to every generated element register.
        /// </summary>
        protected string m_valueFormat = "({0}u)";

        protected CyRegArrayBase(CyERegSize itemSize, int count, string baseName, string fieldName, string countMacro)
        {
            m_itemSize = itemSize;
            m_count = count;
            // Provisional byte size; CyRegBitArray overwrites it because its elements are bits,
            // not items.
            Size = (int) m_itemSize * m_count;
            BaseName = baseName;
            FieldName = fieldName;
            // A null macro falls back to the literal count, so a count of 4 gives "4u".
            m_countMacro = countMacro ?? GetDefaultCountMacro();

            m_items = new T[m_count];
        }

        public override CyERegType RegType
        {
            get { return CyERegType.RegArray; }
        }

        public override CyERegSize ItemSize
        {
            get { return m_itemSize; }
        }

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= m_count)
                {
                    throw new System.ArgumentOutOfRangeException("indexGet");
                }

                return m_items[index];
            }

            set
            {
                if (index < 0 || index >= m_count)
                {
                    throw new System.ArgumentOutOfRangeException("indexSet");
                }

                m_items[index] = value;
            }
        }

        public int Count
        {
            get { return m_count; }
        }

        public string CountMacro
        {
            get { return m_countMacro; }
        }

        public bool MultiMacro
        {
            get { return m_multiMacro; }
            set { m_multiMacro = value; }
        }

        public string ValueFormat
        {
            get { return m_valueFormat; }
            set { m_valueFormat = value; }
        }

        public override string FullFieldName
        {
            // Field "data" with count macro "4u" yields "data [4u]".
            get { return string.Format("{0} [{1}]", FieldName, m_countMacro); }
        }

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
            {
                return;
            }

            CyRegister[] regs = GetRegisters(true);
            if (MultiMacro)
            {
                foreach (CyRegister reg in regs)
                {
                    reg.GenerateRegMacro(writer, align);
                }

                return;
            }

            writer.AppendFormatAlign(align, "#define {0}", Macro);
            // Without MultiMacro, only the first element's value string follows the single
            // #define.
            writer.AppendFormatLine(regs[0].ValueString);
        }

        public override void GenerateRegisterMap(StringBuilder writer, string instanceName)
        {
            CyRegister[] regs = GetRegisters(true);
            foreach (CyRegister reg in regs)
            {
                reg.GenerateRegisterMap(writer, instanceName);
            }
        }

        /// <summary>
        /// For item-typed arrays this equals m_count. A bit array of ten bits with 1-byte items has
        /// Size 2, so two registers result.
        /// </summary>
        private int GetRegCount()
        {
            int itemSize = (int) m_itemSize;
            return Size / itemSize;
        }

        private string GetDefaultCountMacro()
        {
            return string.Format("{0}u", m_count);
        }

        private CyRegister[] GetRegisters(bool withValues)
        {
            int regCount = GetRegCount();
            int itemSize = (int) m_itemSize;

            CyRegister[] regs = new CyRegister[regCount];
            for (int i = 0; i < regs.Length; i++)
            {
                // Element i gets Name + i, FieldName[iu] and Macro + i, so base name "BASE" gives
                // "BASE0" and field "f" gives "f[0u]".
                string regName = string.Format("{0}{1}", Name, i);
                string fieldName = string.Format("{0}[{1}u]", FieldName, i);
                string macroName = string.Format("{0}{1}", Macro, i);
                CyRegister reg = new CyRegister(m_itemSize, regName, fieldName);
                reg.Macro = macroName;
                reg.Offset = Offset + i * itemSize;
                reg.Parent = Parent;
                reg.ValueFormat = ValueFormat;
                reg.HostAccess = HostAccess;
                reg.TunerAccess = TunerAccess;

                regs[i] = reg;
            }

            // Values come from the subclass's byte image, cut into item-size chunks.
            // GenerateRegInitBody passes false because it prints only macros.
            if (withValues)
            {
                byte[] data = GetByteArray();
                for (int i = 0; i < regs.Length; i++)
                {
                    byte[] regData = new byte[(int) m_itemSize];
                    System.Array.Copy(data, i * itemSize, regData, 0, itemSize);
                    regs[i].SetByteArray(regData);
                }
            }

            return regs;
        }

        public void GenerateRegInitBody(StringBuilder writer, int indent)
        {
            CyRegister[] regs = GetRegisters(false);
            foreach (CyRegister reg in regs)
            {
                // Each line names either the element's own macro or, without MultiMacro, the
                // shared macro again, so the initializer has one line per register.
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
