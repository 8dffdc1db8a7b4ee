using System.Runtime.CompilerServices;

namespace NorleNo.Common.Db.GarreTec
{
    // C#'s static field initializers are too lazy, so we need a trick
    // to get C++-style eager initializers.
    public static class CyTypeMapperTouch
    {
        /// <summary>
        /// Calling this forces the class to initialize, which runs the static field initializers
        /// that are wanted before this returns.
        /// </summary>
        public static void Touch()
        {
            // do nothing here, but the call to here causes all sorts
            // of static field initializations to occur before this method
            // returns.
        }
    }
}
