/*
 * Adapts a chip model to the placer's block provider interface. It turns an FFB or IO location
 * object into a freshly created block wrapper, gives location display names, and tests block types
 * for IO. Because each GetBlock call builds a new wrapper, callers compare blocks through their
 * location-based equality.
 */
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal class CyBacktrackingPlacerChip : ICyBacktrackingBlockProvider
    {
        private readonly CyPkChip m_chip;

        public CyBacktrackingPlacerChip(CyPkChip chip)
        {
            m_chip = chip;
        }

        public string GetLocationDisplayName(ICyBacktrackingBlock blk)
        {
            // The cast throws InvalidCastException if the block's location is not a CyLocation.
            return ((CyLocation)blk.Location).ToString();
        }

        public ICyBacktrackingBlock GetBlock(object location, bool requireEnabled = true)
        {
            // An FFB location resolves by block type and id. An IO location resolves through its
            // port and then its IO index.
            CyPkFFBLocation ffbLoc = location as CyPkFFBLocation;
            CyPkIOBoxLocation ioLoc= location as CyPkIOBoxLocation;

            if (ffbLoc != null)
            {
                return new CyBacktrackingPlacerBlock(m_chip.GetFFBAt(ffbLoc.BlkType, ffbLoc.BlkId));
            }
            if (ioLoc != null)
            {
                return new CyBacktrackingPlacerBlock(m_chip.GetPortAt(ioLoc.PortId).GetIo(ioLoc.IoId));
            }
            // Any other kind of location object returns null.
            return null;
        }

        public ICyDcDevice Device { get { return m_chip.DeviceNode; } }

        public bool IsIo(string blockType)
        {
            // Compares with the same constant that CyBacktrackingPlacerBlock assigns to IO boxes.
            return blockType == CyBacktrackingPlacerBlock.IO_BLOCK_TYPE;
        }
    }
}
