// Written from its callers (008): what a document's editor may change.
using System;

namespace NorleNo.Framework
{
    [Flags]
    public enum CyDocRestrictions
    {
        CY_RESTRICT_NONE = 0,
    }
}
