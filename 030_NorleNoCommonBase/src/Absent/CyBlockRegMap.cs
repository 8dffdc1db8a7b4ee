using System;
using System.Collections.Generic;
using System.Linq;

namespace NorleNo.Common.Base
{
    /// <summary>An addressed element of a block: a register or a memory.</summary>
    public abstract class CyBlockElement : ICyBlockRegMapVisitable
    {
        protected CyBlockElement(string prefix, string name, uint address, uint size, string desc, bool generateInclude)
        {
            Name = name;
            BaseName = prefix;
            FullName = string.IsNullOrEmpty(prefix) ? name : prefix + "_" + name;
            Address = address;
            Size = size;
            Desc = desc;
            GenerateInclude = generateInclude;
        }

        public string Name { get; private set; }
        /// <summary>The block the element is in (its name's prefix): the structure a register is written through.</summary>
        public string BaseName { get; private set; }
        public string FullName { get; private set; }
        public uint Address { get; private set; }
        public uint Size { get; private set; }
        public string Desc { get; private set; }
        public bool GenerateInclude { get; set; }

        /// <summary>The name of the element's address in the generated headers (CYREG_ and its full name).</summary>
        public string DefineAddress { get { return "CYREG_" + FullName; } }
        public string ShortDefineAddress { get { return DefineAddress; } }
        /// <summary>The element's name in the names of its generated defines.</summary>
        public string AddressName { get { return FullName; } }
        public string AddressShortName { get { return FullName; } }

        /// <summary>The element of this name inside this one (none in a register or memory).</summary>
        public virtual CyBlockElement GetElementByFullName(string fullName) { return null; }

        public abstract void Visit(ICyBlockRegMapVisitor visitor);
    }

    /// <summary>A register: its bit width and named bit fields.</summary>
    public class CyRegister : CyBlockElement
    {
        private readonly List<CyRegField> m_fields = new List<CyRegField>();

        public CyRegister(string prefix, string name, uint address, int bitWidth)
            : this(prefix, name, address, bitWidth, null, null, true)
        {
        }

        public CyRegister(string prefix, string name, uint address, int bitWidth, IDictionary<string, CyRegField> fields, string desc, bool generateInclude)
            : base(prefix, name, address, (uint)((bitWidth + 7) / 8), desc, generateInclude)
        {
            BitWidth = (uint)bitWidth;
            if (fields != null)
            {
                m_fields.AddRange(fields.Values);
            }
        }

        public uint BitWidth { get; private set; }

        public IEnumerable<CyRegField> Fields
        {
            get { return m_fields; }
        }

        public int FieldCount
        {
            get { return m_fields.Count; }
        }

        /// <summary>The value the register holds after reset.</summary>
        public uint ResetValue { get; set; }

        public uint GetResetValue() { return ResetValue; }

        public CyRegField GetFieldByName(string name) { return m_fields.Find(f => f.Name == name); }
        /// <summary>The field whose lowest bit is the bit given; null when none starts there.</summary>
        public CyRegField GetFieldByStartBit(int bit) { return m_fields.Find(f => f.To == bit); }

        /// <summary>The register value with the field set to the field value (its other bits kept).</summary>
        public uint SetField(uint registerValue, CyRegField field, uint fieldValue)
        {
            return registerValue & ~field.Mask | fieldValue << field.Offset & field.Mask;
        }

        public byte SetField(byte registerValue, CyRegField field, int fieldValue)
        {
            return (byte)SetField((uint)registerValue, field, (uint)fieldValue);
        }

        public uint SetField(uint registerValue, CyRegField field, int fieldValue)
        {
            return SetField(registerValue, field, (uint)fieldValue);
        }

        public override void Visit(ICyBlockRegMapVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>
    /// A bit field from bit From (high) down to bit To (low), with its named values. The bit numbers are bytes: the
    /// callers shift an int by them and add them to an address (uint) alike.
    /// </summary>
    public class CyRegField : ICyBlockRegMapVisitable
    {
        private readonly List<CyRegFieldValue> m_values = new List<CyRegFieldValue>();

        public CyRegField(string name, int from, int to, CyRegisterAccess access, IDictionary<string, CyRegFieldValue> values, string desc)
        {
            Name = name;
            From = (byte)from;
            To = (byte)to;
            Access = access;
            Desc = desc;
            if (values != null)
            {
                m_values.AddRange(values.Values);
            }
        }

        public string Name { get; private set; }
        public byte From { get; private set; }
        public byte To { get; private set; }
        public CyRegisterAccess Access { get; private set; }
        public string Desc { get; private set; }
        /// <summary>The field's lowest bit, its number of bits and the register bits it covers.</summary>
        public byte Offset { get { return To; } }
        public byte Width { get { return (byte)(From - To + 1); } }
        public uint Mask { get { return (Width >= 32 ? uint.MaxValue : (1u << Width) - 1) << To; } }

        public IEnumerable<CyRegFieldValue> RegFieldValues
        {
            get { return m_values; }
        }

        /// <summary>The field's bits after reset, high bit first ("" when the map gives none).</summary>
        public string ResetValue { get; set; } = string.Empty;
        /// <summary>Whether the generated headers define the field.</summary>
        public bool GenerateInclude { get; set; } = true;

        /// <summary>The field's value of this name; null when it has none.</summary>
        public CyRegFieldValue GetRegFieldValue(string name)
        {
            return m_values.Find(v => v.Name == name);
        }

        public int RegFieldValueCount
        {
            get { return m_values.Count; }
        }

        public void Visit(ICyBlockRegMapVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>A named value of a bit field.</summary>
    public class CyRegFieldValue : ICyBlockRegMapVisitable
    {
        public CyRegFieldValue(string name, int value, string desc)
        {
            Name = name;
            Value = (uint)value;
            Desc = desc;
        }

        public string Name { get; private set; }
        public uint Value { get; private set; }
        public string Desc { get; private set; }

        public void Visit(ICyBlockRegMapVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>A memory range of a block.</summary>
    public class CyMemory : CyBlockElement
    {
        public CyMemory(string prefix, string name, uint address, uint size, string desc)
            : base(prefix, name, address, size, desc, true)
        {
        }

        public override void Visit(ICyBlockRegMapVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>An instance of a hardware block: its address range, elements and sub-blocks.</summary>
    public class CyBlockInst : CyBlockElement, ICyBlockContainer
    {
        private readonly List<CyBlockElement> m_elements = new List<CyBlockElement>();
        private readonly List<CyBlockInst> m_blocks = new List<CyBlockInst>();

        public CyBlockInst(string prefix, string name, uint address, uint size, string desc)
            : base(prefix, name, address, size, desc, true)
        {
            Visible = true;
        }

        public bool Visible { get; set; }

        /// <summary>Whether the block's name goes into the names of its fields' defines (022's PSoC 4 headers).</summary>
        public bool GenerateName { get; set; } = true;

        /// <summary>The name without its instance number (SCB3 is SCB): the fields of every instance share one define.</summary>
        public string UnnumberedName
        {
            get { return Name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9'); }
        }

        public IEnumerable<CyBlockElement> Elements
        {
            get { return m_elements; }
        }

        public IEnumerable<CyBlockInst> Blocks
        {
            get { return m_blocks; }
        }

        public void AddElement(CyBlockElement element)
        {
            m_elements.Add(element);
        }

        public CyErr AddSubBlock(CyBlockInst subBlock)
        {
            if (m_blocks.Exists(b => b.FullName == subBlock.FullName))
            {
                return new CyErr("Block '{0}' already holds '{1}'.", FullName, subBlock.FullName);
            }
            m_blocks.Add(subBlock);
            return CyErr.Ok;
        }

        public IEnumerable<CyRegister> Registers
        {
            get { return m_elements.OfType<CyRegister>(); }
        }

        public IEnumerable<CyMemory> Memories
        {
            get { return m_elements.OfType<CyMemory>(); }
        }

        /// <summary>The first field of that name among the block's registers; null when none has it.</summary>
        public CyRegField GetFieldByName(string name)
        {
            return Registers.Select(r => r.GetFieldByName(name)).FirstOrDefault(f => f != null);
        }

        /// <summary>The first value of that name among the fields of the block's registers; null when none has it.</summary>
        public CyRegFieldValue GetFieldValueByName(string name)
        {
            return Registers.SelectMany(r => r.Fields).Select(f => f.GetRegFieldValue(name)).FirstOrDefault(v => v != null);
        }

        public CyMemory GetMemoryByName(string name)
        {
            return GetElementByName(name) as CyMemory;
        }

        /// <summary>The element that starts at the address, in this block or its sub-blocks; with
        /// stopAtBlock a block that starts there is taken before its first element.</summary>
        public CyBlockElement GetElementByAddress(uint address, bool stopAtBlock)
        {
            if (stopAtBlock && Address == address)
            {
                return this;
            }
            CyBlockElement found = m_elements.Find(e => e.Address == address);
            for (int i = 0; found == null && i < m_blocks.Count; i++)
            {
                found = m_blocks[i].GetElementByAddress(address, stopAtBlock);
            }
            return found;
        }

        public CyBlockElement GetElementByName(string name)
        {
            return m_elements.Find(e => e.Name == name);
        }

        public CyRegister GetRegisterByName(string name)
        {
            return GetElementByName(name) as CyRegister;
        }

        public CyBlockInst GetBlockByName(string name)
        {
            return m_blocks.Find(b => b.Name == name);
        }

        public override CyBlockElement GetElementByFullName(string fullName)
        {
            CyBlockElement found = m_elements.Find(e => e.FullName == fullName);
            for (int i = 0; found == null && i < m_blocks.Count; i++)
            {
                found = m_blocks[i].GetElementByFullName(fullName);
            }
            return found;
        }

        public override void Visit(ICyBlockRegMapVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary>The register map of a device: its top-level blocks.</summary>
    public class CyBlockRegMap : ICyBlockContainer, ICyBlockRegMapVisitable
    {
        private readonly List<CyBlockInst> m_blocks = new List<CyBlockInst>();

        public CyBlockRegMap(string name)
        {
            FullName = name;
        }

        /// <summary>
        /// Adds the register aliases of the device's alias file to the defines: a line "&lt;alias&gt; &lt;name&gt;" defines
        /// the alias as the name it stands for ('#' starts a comment). A file that cannot be read, or a line of
        /// another form, gives the error (naming the file and line).
        /// </summary>
        public static CyErr LoadRegisterAliases(string aliasFile, IList<CyHeaderDefine> defines)
        {
            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(aliasFile);
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to read the register alias file '{0}': {1}", aliasFile, e.Message);
            }
            for (int i = 0; i < lines.Length; i++)
            {
                int comment = lines[i].IndexOf('#');
                string[] words = (comment < 0 ? lines[i] : lines[i].Substring(0, comment))
                    .Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words.Length != 2)
                    return new CyErr("{0}({1}): a register alias line holds an alias and the name it stands for.", aliasFile, i + 1);
                defines.Add(new CyHeaderDefine(words[0], words[1]));
            }
            return CyErr.Ok;
        }

        public string FullName { get; private set; }

        public IEnumerable<CyBlockInst> Blocks
        {
            get { return m_blocks; }
        }

        public CyErr AddSubBlock(CyBlockInst subBlock)
        {
            if (m_blocks.Exists(b => b.FullName == subBlock.FullName))
            {
                return new CyErr("The register map already holds '{0}'.", subBlock.FullName);
            }
            m_blocks.Add(subBlock);
            return CyErr.Ok;
        }

        public CyBlockInst GetBlockByName(string name)
        {
            return m_blocks.Find(b => b.Name == name);
        }

        /// <summary>The element whose define (CYREG_ and its full name) is given.</summary>
        public CyBlockElement GetElementByDefineAddress(string define)
        {
            return define != null && define.StartsWith("CYREG_") ? GetElementByFullName(define.Substring(6)) : null;
        }

        /// <summary>The element that starts at the address (see CyBlockInst.GetElementByAddress).</summary>
        public CyBlockElement GetElementByAddress(uint address, bool stopAtBlock)
        {
            foreach (CyBlockInst block in m_blocks)
            {
                CyBlockElement found = block.GetElementByAddress(address, stopAtBlock);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public CyBlockElement GetElementByFullName(string fullName)
        {
            foreach (CyBlockInst block in m_blocks)
            {
                CyBlockElement found = block.GetElementByFullName(fullName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void Visit(ICyBlockRegMapVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
