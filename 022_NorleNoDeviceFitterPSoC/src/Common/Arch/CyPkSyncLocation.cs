using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A sync slot inside a logic array cell, packed at bit 12 under the row and column.
    /// </summary>
    [Guid("7A70DE41-224D-430a-810A-DC8070ECEC18")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkSyncLocation : CyPkUdbLocation
    {
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        protected const int BitWidth = 4;

        /// <summary>
        /// The starting bit where the encoding for the location starts.
        /// </summary>
        protected const int StartBit = 12;


        private byte m_syncSlot;
        public CyPkSyncLocation(byte chipId, byte rowId, byte colId, byte syncSlot)
            : base(chipId, rowId, colId)
        {
            m_type = CyPkLocation.LocationType.SYNC_LOCTYPE;
            m_syncSlot = syncSlot;
        }

        public CyPkSyncLocation(CyPkUdbLocation parentLoc, byte syncSlot)
            : this(parentLoc.ChipId, parentLoc.RowId, parentLoc.ColId, syncSlot)
        {
            
        }



        /// <summary>
        /// Generic XML constructor.
        /// </summary>
        protected CyPkSyncLocation(CyArchiver ar)
            : base(ar)
        {
        }

        
        /// <summary>
        /// Create a location from a string of the form U(##,##,#)
        /// </summary>
        /// <param name="syncStr">The string to be converted.</param>
        /// <returns>The location that it represents.</returns>
        public static CyPkSyncLocation CreateFromString(string syncStr, byte chipId)
        {
            // Break it up into pieces (ignoring parenthesis).
            string[] vals = syncStr.Split(new char[] { '(', ')', ',' },
                StringSplitOptions.RemoveEmptyEntries);
            // This reads "U(r,c,s)" with exactly four tokens, so it is told apart from the plain
            // cell form only by the token count.
            if (vals.Length == 4 && vals[0].ToUpper() == "U")
            {
                byte rowId, colId, sync;
                try
                {
                    rowId = Convert.ToByte(vals[1]);
                    colId = Convert.ToByte(vals[2]);
                    // A slot above 15 overflows the 4-bit field into the column bits.
                    sync = Convert.ToByte(vals[3]);
                }
                catch (Exception)
                {
                    return null;
                }

                // Return it
                return new CyPkSyncLocation(chipId, rowId, colId, sync);
            }

            // Got here, the string is not the correct format.
            return null;
        }

        /// <summary>
        /// Get the SYNC slot.
        /// </summary>
        public byte SyncSlot
        {
            get { return m_syncSlot; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Slot 3 adds 0x3000 to the cell key.
            return (base.GetLocationAsLong() |
                    ((long)m_syncSlot << StartBit) );
        }

        public override string LocationForName
        {
            get { return base.LocationForName + "[Sync=" + m_syncSlot + "]";  }
        }

        public override string LocationForCtl
        {
            get
            {
                // The slot number goes straight after the cell text, so row 2, column 5, slot 3
                // gives "U(2,5)3".
                string retVal = base.LocationForCtl;
                retVal += SyncSlot;
                return retVal;
            }
        }
        
        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // Cell row and column are compared first, and the slot only breaks ties.
                CyPkSyncLocation loc = other as CyPkSyncLocation;
                if (SyncSlot < loc.SyncSlot)
                {
                    return -1;
                }
                else if (SyncSlot > loc.SyncSlot)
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
