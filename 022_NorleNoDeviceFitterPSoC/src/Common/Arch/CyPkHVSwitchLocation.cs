using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A switch on one side of a logic array cell; the side is packed in 2 bits at bit 14.
    /// </summary>
    [Guid("7D62333C-5E27-407e-985F-5B290EA5134F")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkHVSwitchLocation : CyPkUdbLocation
    {
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        /// <summary>The side of the left (top) switch of a channel crossing; the right one is side 2.</summary>
        public const byte LEFT = 0;
        public const byte RIGHT = 2;
        /// <summary>The lower corners of a crossing (bit 0 of the side is the lower half).</summary>
        public const byte SW = 1;
        public const byte SE = 3;
        protected const int BitWidth = 2;

        /// <summary>
        /// The starting bit where the encoding for the location starts.
        /// </summary>
        protected const int StartBit = 14;


        private byte m_side;
        public CyPkHVSwitchLocation(byte chipId, byte rowId, byte colId, byte side)
            : base(chipId, rowId, colId)
        {
            m_type = CyPkLocation.LocationType.HVSWITCH_LOCTYPE;

            // Side values above 3 spill into the column field at bit 16.
            m_side = side;
        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkHVSwitchLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public byte Side
        {
            get { return m_side; }
        }

        public override string LocationForName
        {
            get
            {
                // The side is shown as the text from SIDE_TO_STRING, while the key packs the raw
                // number.
                return base.LocationForName + "[side=" + CyLocation.SIDE_TO_STRING(m_side) + "]";
               
            }
        }

        public override string LocationForCtl
        {
            get
            {
                // The side text goes straight after the cell text, for example "U(2,5)" followed
                // by that text.
                return base.LocationForCtl + CyLocation.SIDE_TO_STRING(Side);
            }
        }



        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Side 1 adds 0x4000 to the cell key.
            return (base.GetLocationAsLong() |
                    ((long)m_side << StartBit) );
        }

        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // If the other location is of a different class, the cast gives null and the next
                // line throws.
                CyPkHVSwitchLocation loc = other as CyPkHVSwitchLocation;
              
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
