using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A switch on one side of a DSI position; it is packed the same way as the logic array cell
    /// switch.
    /// </summary>
    [Guid("E3761318-6238-4b12-AA8A-87ABCBA1F2EB")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkDsiSwitchLocation : CyPkDsiLocation, ICyPkHChanSwitchLocation
    {
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        protected const int BitWidth = 2;

        /// <summary>
        /// The starting bit where the encoding for the location starts.
        /// </summary>
        protected const int StartBit = 14;


        private byte m_side;
        public CyPkDsiSwitchLocation(byte chipId, byte rowId, byte colId, byte side)
            : base(chipId,rowId,colId)
        {
            m_type = CyPkLocation.LocationType.DSISWITCH_LOCTYPE;

            // Only 2 bits are kept for the side in the key, so values above 3 overlap the column
            // field.
            m_side = side;
        }


        public CyPkDsiSwitchLocation(CyPkDsiLocation parentLoc, byte side)
            : this(parentLoc.ChipId, parentLoc.RowId, parentLoc.ColId, side)
        {

        }
        
        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkDsiSwitchLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public override string LocationForName
        {
            get
            {
                // This appends the side text to the DSI name.
                return base.LocationForName + "[side=" + CyLocation.SIDE_TO_STRING(m_side) + "]";

            }
        }

        public override string LocationForCtl
        {
            get
            {
                // The side text is appended to "D(r,c)" with no separator.
                return base.LocationForCtl + CyLocation.SIDE_TO_STRING(Side);
            }
        }

        public byte Side
        {
            get { return m_side; }
        }


        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Side 2 adds 0x8000 to the DSI key.
            return (base.GetLocationAsLong() |
                    ((long)m_side << StartBit));
        }

        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // The cast assumes an equal base comparison means the same class; otherwise it is
                // null.
                CyPkDsiSwitchLocation loc = other as CyPkDsiSwitchLocation;

                if (Side < loc.Side)
                {
                    return -1;
                }
                else if (Side > loc.Side)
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
