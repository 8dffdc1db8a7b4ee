/*
 * Declares a public serializable, type-mapped class under a fixed GUID whose archiver constructor
 * reads and keeps nothing.
 */
using System;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("7d237d62-d944-11da-aaba-00164119d63b")]
    public class old_CyDRCError
    {

            protected old_CyDRCError(CyArchiver ar)
            {

            }
        }
}
