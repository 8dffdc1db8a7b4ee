// Written from its callers (049's CyReadElfParser, 014's CySymbolFinder): the absent debugger assembly.
using System.Diagnostics;

namespace NorleNo.Common.Debugger
{
    /// <summary>
    /// One row of an ELF symbol table: name, type, binding, address and size.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class CyDebugSymbolData
    {
        public readonly string Name;
        public readonly string Type;
        public readonly string Bind;
        public readonly ulong Addr;
        public readonly ulong Size;

        public CyDebugSymbolData(string name, string type, string bind, ulong addr, ulong size)
        {
            Name = name;
            Type = type;
            Bind = bind;
            Addr = addr;
            Size = size;
        }
    }
}
