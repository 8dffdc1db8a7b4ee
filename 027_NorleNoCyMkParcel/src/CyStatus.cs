/*
 * Declares three status values; OK comes first, so it is zero and the enum's default.
 */
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.GarreTec;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
namespace NorleNo.CyMkParcel
{
    enum CyStatus
    {
        OK,
        FAIL,
        OK_BUT_EXIT
    }
}
