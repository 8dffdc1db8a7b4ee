using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A switch on one side of a logic array cell, with its own tag; its key and name are built the
    /// same way as the HV switch.
    /// </summary>
    [Guid("FDCCC0A8-691D-4261-B425-EDD1A2F32369")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkUdbSwitchLocation : CyPkUdbLocation, ICyPkHChanSwitchLocation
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
        public CyPkUdbSwitchLocation(byte chipId, byte rowId, byte colId, byte side)
            : base(chipId, rowId, colId)
        {
            m_type = CyPkLocation.LocationType.UDBSWITCH_LOCTYPE;

            // Only 2 bits are kept for the side in the key, so values above 3 overlap the column
            // field.
            m_side = side;
        }


        public CyPkUdbSwitchLocation(CyPkUdbLocation parentLoc, byte side)
            : this(parentLoc.ChipId, parentLoc.RowId, parentLoc.ColId, side)
        {

        }
        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkUdbSwitchLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public override string LocationForName
        {
            get
            {
                // This appends the side text to the cell name.
                return base.LocationForName + "[side=" + CyLocation.SIDE_TO_STRING(m_side) + "]";

            }
        }

        public override string LocationForCtl
        {
            get
            {
                // The side text is appended straight after "U(r,c)".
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
            // Side 3 adds 0xC000 to the cell key.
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
                CyPkUdbSwitchLocation loc = other as CyPkUdbSwitchLocation;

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
