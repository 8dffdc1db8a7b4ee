/*
 * Declares an internal serializable, type-mapped class under a fixed GUID whose archiver
 * constructor reads nothing.
 */
using System;
using NorleNo.Common.Base;
using System.Runtime.InteropServices; 

namespace NorleNo.Common.Db.GarreTec
{
    [Guid("7d237d60-d944-11da-aaba-00164119d63b")]
    [CySerializable(Version=1)] [CyTypeMapper]
    internal class old_CyDRCErrorList
    {
        protected old_CyDRCErrorList(CyArchiver ar)
        {
        }
    }
}
