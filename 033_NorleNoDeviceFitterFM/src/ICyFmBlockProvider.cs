/*
 * Looks up these devices' blocks by type and index or by location. It also lists the block types
 * and returns a pad by instance number. By default, GetBlock requires the block to be enabled.
 */
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Catalog;


namespace NorleNo.Device.FitterFM
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface", Justification = "A eeprom block needs to know about the object model")] 
    internal interface ICyFmBlockProvider
    {
        ICollection<string> GetBlockTypes();
        IList<CyFmBlock> GetBlocks(string blockType);
        CyFmBlock GetBlock(string blockType, int idx, bool requireEnabled = true );

        CyFmBlock GetBlock(CyFmBlockLocation location, bool requireEnabled = true);
        CyPad GetPad(int instance);
    }
}
