using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is appropriate for the usage of "reg" and "wire"
    // statements.
    public interface ICalroLiaSignalDecl
    {
        // Direct access to the wire declarations.  Since we have
        // complex undo/redo (wires are deleted on the fly),
        // direct access via a lambda makes sense
        IEnumerable<CalroLiaDeclaredSignal> WireDecls { get; }
    }
}
