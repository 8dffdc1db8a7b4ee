/*
 * Internal connection states, numbered 0 (DIRTY) through 8 (ANCHOR) in declaration order.
 */
namespace NorleNo.Common.Db.GarreTec
{
    internal enum CyConnState
    {
	    DIRTY,
        CLEAN,
        CREEL,
        READY,
        SCRUM,
        WHOLE,
        TOAST,
        PURGE,
        ANCHOR
    }
}
