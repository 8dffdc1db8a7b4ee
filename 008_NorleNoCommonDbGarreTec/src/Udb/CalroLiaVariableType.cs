/*
 * Whether a variable is Registered, which is value 0 and the default, or Combinatorial, which is
 * value 1.
 */
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [Guid("3473adce-9787-47a4-b039-9de15431b9a9")]
    [CyTypeMapper]
    public enum CalroLiaVariableType
    {
        Registered,
        Combinatorial,
    }
}
