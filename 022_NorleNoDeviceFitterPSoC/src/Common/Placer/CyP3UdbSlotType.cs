// Written from its caller (CyP3PlcAnneal): the slots of a UDB the annealer moves blocks between, the slot ids
// CyP3PlcUdb.CanJam takes.

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal static class CyP3UdbSlotType
    {
        public const int Dp = CyP3PlcUdb.DP_SLOT;
        public const int Status = CyP3PlcUdb.STATUS_SLOT;
        public const int Ctrl = CyP3PlcUdb.CTRL_SLOT;
        public const int Sync0 = CyP3PlcUdb.SYNC_SLOT_0;
    }
}
