/*
 * ALL_ISOLATED is 0, NONE_ISOLATED 1 and MIXED_ISOLATED 2, by declaration order.
 */
using NorleNo.Common.Base;


namespace NorleNo.Common.Db.GarreTec
{
    public enum CySigSegState
    {
        ALL_ISOLATED,
        NONE_ISOLATED,
        MIXED_ISOLATED
    }
}
