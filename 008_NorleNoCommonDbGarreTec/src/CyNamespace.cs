/*
 * Three namespace kinds, numbered 0 to 2 in declaration order.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public enum CyNamespace
    {
        EXPRESS_STATE_VARS,
        HDL,
        SHAPE
    }
}
