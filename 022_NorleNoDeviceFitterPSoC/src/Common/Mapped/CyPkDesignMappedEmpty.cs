using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    internal 
    class CyPkDesignMappedEmpty : CyPkDesignMapped
    {
        /// <summary>
        /// Type test only, so any subclass of the empty placeholder also counts as empty; a null
        /// argument gives false.
        /// </summary>
        public static bool IsEmpty( CyPkDesignMapped mapped )
        {
            return mapped is CyPkDesignMappedEmpty;
        }
        
        /// <summary>
        /// Starts from the RTL design's first signal id with an empty property dictionary; the cast
        /// fails if RtlDesign is not a DralaLix.
        /// </summary>
        public CyPkDesignMappedEmpty( CyPkDB pkDB, NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice device ) : base( pkDB, NorleNo.Common.Db.DeviceDb.Arch.DralaLix.GetStartingSigId( (NorleNo.Common.Db.DeviceDb.Arch.DralaLix) pkDB.RtlDesign ), new CyDictionary<string, object>(), device )
        {
            Init();
        }
    }
}
