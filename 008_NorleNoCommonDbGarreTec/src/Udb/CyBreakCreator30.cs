/*
 * Declares a serializable type with no state; both of its constructors, including the CyArchiver
 * one, do nothing.
 */
using NorleNo.Common.Base;
using System;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("9B2CB77F-CA1F-4b9c-95C0-A6E616E41B5D")]
    class CyBreakCreator30
    {
        public CyBreakCreator30()
        {
        }

        CyBreakCreator30(CyArchiver ar)
        {
        }
    }
}
