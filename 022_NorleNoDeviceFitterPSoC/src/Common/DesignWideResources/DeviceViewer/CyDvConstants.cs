// Written from its caller (CyDvChip's layout of the UDB array): the sizes it lays the UDBs out with,
// which CyDvStyles holds under its own names.
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal static class CyDvConstants
    {
        /// <summary>The height of a UDB.</summary>
        public const float UDB_HEIGHT = CyDvStyles.UDB_HEIGHT;
        /// <summary>The gap between two pairs of UDB rows (room for the routing between them).</summary>
        public const float UDB_SPACING_VERTICAL = CyDvStyles.UDB_SPACING_HEIGHT;
        /// <summary>UDBs come in pairs of rows, with a horizontal channel between the two.</summary>
        public const int UDBS_IN_PAIR = 2;
    }
}
