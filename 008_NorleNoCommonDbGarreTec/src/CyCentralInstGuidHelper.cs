using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    // All policy for checking that Inst guids are not already in use
    // within the current instantiation.
    public static class CyCentralInstGuidHelper
    {
        /// <summary>
        /// Returns false as soon as any inst in the chain already has an identical guid. The
        /// comparison is ordinal and case-sensitive string equality.
        /// </summary>
        public static bool IsAvailableGuid(ICyInstHost context, string guid)
        {
            IEnumerable<ICyInstHost> contextChain;

            contextChain = CyCentralHelper.GetContextChain(context);
            foreach (ICyInstHost ctx in contextChain)
            {
                foreach (CyInst inst in ctx.Insts)
                {
                    if (inst.InstGuid == guid) { return false; }
                }
            }
            return true;
        }
    }
}
