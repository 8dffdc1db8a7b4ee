// Written from its callers (049's CyObjDumpParser): the absent debugger assembly.
using System.Collections.Generic;

namespace NorleNo.Common.Debugger
{
    /// <summary>
    /// A program's disassembly: symbols, source lines and instructions in the order they were added.
    /// </summary>
    public class CyDisassembly
    {
        private readonly List<CyDisassemblyData> m_items = new List<CyDisassemblyData>();

        public IList<CyDisassemblyData> AllData
        {
            get { return m_items.AsReadOnly(); }
        }

        public void AddDisassemblyData(CyDisassemblyData item)
        {
            m_items.Add(item);
        }
    }

    /// <summary>
    /// One entry of a disassembly, at its address.
    /// </summary>
    public abstract class CyDisassemblyData
    {
        public readonly ulong Address;

        protected CyDisassemblyData(ulong address)
        {
            Address = address;
        }
    }

    /// <summary>
    /// A source line, tagged with the address of the instruction that follows it.
    /// </summary>
    public class CyDisassemblySource : CyDisassemblyData
    {
        public readonly string Line;

        public CyDisassemblySource(ulong address, string line) : base(address)
        {
            Line = line;
        }
    }

    /// <summary>
    /// One instruction: its bytes and its text.
    /// </summary>
    public class CyDisassemblyAssembly : CyDisassemblyData
    {
        public readonly byte[] Bytes;
        public readonly string Instr;

        public CyDisassemblyAssembly(ulong address, byte[] bytes, string instruction) : base(address)
        {
            Bytes = bytes;
            Instr = instruction;
        }
    }

    /// <summary>
    /// A symbol (function or label) that starts at the address.
    /// </summary>
    public class CyDisassemblySymbol : CyDisassemblyData
    {
        public readonly string Name;

        public CyDisassemblySymbol(ulong address, string name) : base(address)
        {
            Name = name;
        }
    }
}
