using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    //! Mapper for fifo sync settings.
    [Guid("b3efbcca-4166-47fb-b30c-369a81836eb0")]
    [CyTypeMapper]
    public enum CalroLiaDpFifoSyncMode
    {
        /// <summary>
        /// Display names are shown in the editor; positions give the stored values.
        /// </summary>
        [CyEnumDisplayName("No Sync")]
        // ReSharper disable once InconsistentNaming
        NO_SYNC,

        [CyEnumDisplayName("Single Sync")]
        // ReSharper disable once InconsistentNaming
        SINGLE_SYNC,

        [CyEnumDisplayName("Double Sync")]
        // ReSharper disable once InconsistentNaming
        DOUBLE_SYNC,
    };
}
