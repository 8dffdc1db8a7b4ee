using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// An I/O port. The internal id goes into the key and the ordering, while the real id is used
    /// only for the display name.
    /// </summary>
    [Guid("687D5FB9-B8FC-4ea3-A972-E3C1DC224754")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkIOPortLocation : CyPkChipLocation
    {
        /// <summary>
        /// The port field is 6 bits starting at bit 22, so internal ids from 0 to 63 fit.
        /// </summary>
        private const int PORT_BIT_WIDTH = 6;
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        protected const int BitWidth = PORT_BIT_WIDTH; // The most width it can take

        /// <summary>
        /// The starting bit where the encoding for the location starts.
        /// </summary>
        protected const int StartBit = 22;



        private int m_portId;
        /// <summary>
        /// This is not part of the key or the ordering, so two ports that differ only here compare
        /// equal.
        /// </summary>
        private int m_realPortId;

        public CyPkIOPortLocation(byte chipId, int internalPortId, int realPortId)
            : base(chipId)
        {
            m_type = CyPkLocation.LocationType.IOP_LOCTYPE;
            m_portId = internalPortId;
            m_realPortId = realPortId;
        }


        public CyPkIOPortLocation(CyPkChipLocation parent, int internalPortId, int realPortId)
            : this(parent.ChipId, internalPortId, realPortId)
        {

        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkIOPortLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public int PortId
        {
            get { return m_portId; }
        }

        public int RealPortId
        {
            get { return m_realPortId; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Internal port 2 adds 0x800000.
            return (base.GetLocationAsLong() |
                    ((long)m_portId << StartBit));
        }

        public override string LocationForName
        {
            // This shows the real port id rather than the internal id used in the key.
            get { return base.LocationForName + "[IOP=(" + m_realPortId + ")]"; }
        }

        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // The cast assumes an equal base comparison means the same class.
                CyPkIOPortLocation loc = other as CyPkIOPortLocation;
                if (PortId < loc.PortId)
                {
                    return -1;
                }
                else if (PortId > loc.PortId)
                {
                    return 1;
                }

                return 0; // Compare Equal
            }
            else
            {
                return retVal;
            }

        }

        #endregion
    }
}
