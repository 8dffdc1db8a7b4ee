using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// Describes a touch... a call point used to make sure the assembly is loaded.
    /// </summary>
    public static class CyTypeMapperTouch
    {
        /// <summary>
        /// Stays empty; only the call matters, because it makes the runtime load this assembly.
        /// </summary>
        public static void Touch()
        {
        }
    }
}
