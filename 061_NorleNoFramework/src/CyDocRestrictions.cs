// Written from its callers (008, 026): what a document's editor may change.
using System;

namespace NorleNo.Framework
{
    [Flags]
    public enum CyDocRestrictions
    {
        CY_RESTRICT_NONE = 0,
        /// <summary>The document's file is read-only: its editor is locked.</summary>
        IsReadOnly = 1,
    }
}
