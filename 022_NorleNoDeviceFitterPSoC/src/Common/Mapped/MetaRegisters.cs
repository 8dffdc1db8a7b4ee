// Written from its callers (the USB and VIDAC cells' PmRegister): the power manager's active
// configuration registers by number (PM_ACT.CFG<n>), as the other cells give theirs.
namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    internal static class MetaRegisters
    {
        public const int PM_ACT_CFG5 = 5;
        public const int PM_ACT_CFG8 = 8;
    }
}
