/*
 * Models a sync block tied to a UDB block owner and a status carrier, exposing the base-held
 * design as the mapped design type.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [Guid("96CEB7A6-AB34-4aca-A64B-39A5BE97EB15")]
    [CySerializable]
    [CyTypeMapper]
    class CyPkSyncBlock : CyBlock
    {
        public CyPkSyncBlock(CyPkUdbBlock owner, CyPkStatus carrier, CyPkDesignMapped design)
        : base(design)
        {
            this.Owner = owner;
            Carrier = carrier;
            // Placement is copied from the carrier, so the block sits wherever its status carrier
            // sits.
            m_location = carrier.Location;
        }

        protected CyPkSyncBlock(CyArchiver ar)
        : base(ar)
        {
        }

        public CyPkDesignMapped Design
        {
            get
            {
                return (CyPkDesignMapped)m_design;
            }
        }
    } // class CyPkSyncBlock
} // namespace NorleNo.Device.FitterPSoC.Common.Arch
