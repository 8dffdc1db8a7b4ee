using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A logic array cell at a grid row and column. The row is packed at bit 22 and the column at
    /// bit 16.
    /// </summary>
    [Guid("AA3D8E79-E279-4af0-AE05-0182637ABA32")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkUdbLocation : CyPkChipLocation
    {
        /// <summary>
        /// All Live location here should be prepared to be loaded from a supplied external file.
        /// </summary>
        #region Live code - Keep current in support of external files

        /// <summary>
        /// Bit width of the field encoding the location.
        /// </summary>
        protected const int BitWidth = 12;

        /// <summary>
        /// The starting bit where the encoding for the location starts.
        /// </summary>
        protected const int StartBit = 16;

        /// <summary>
        /// Bit Start for row, col
        /// </summary>
        private const int RowStartBit = 22;
        /// <summary>
        /// Column and row fields are each 6 bits wide, so ids above 63 overlap the next field.
        /// </summary>
        private const int ColStartBit = StartBit;

        private byte m_rowId;
        private byte m_colId;
        public CyPkUdbLocation(byte chipId, byte rowId, byte colId)
            : base(chipId)
        {
            // Subclasses overwrite this tag in their own constructors after this one runs.
            m_type = CyPkLocation.LocationType.UDB_LOCTYPE;  
            m_rowId = rowId;
            m_colId = colId;
        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkUdbLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkUdbLocation(CyPkChipLocation parent, byte rowId, byte colId)
            : this(parent.ChipId, rowId, colId)
        {
            
        }
        
        /// <summary>
        /// Create a location from a string of the form U(#,#)
        /// </summary>
        /// <param name="udbStr">The string to be converted.</param>
        /// <returns>The location that it represents.</returns>
        public static CyPkUdbLocation CreateFromString(string udbStr, byte chipId)
        {
            // Break it up into pieces (ignoring parenthesis).
            string[] vals = udbStr.Split(new char[] { '(', ')', ',' },
                StringSplitOptions.RemoveEmptyEntries);
            // Exactly three tokens are needed: "U(2,5)" splits into "U", "2" and "5". Extra commas
            // or tokens make the parse return null.
            if (vals.Length == 3 && vals[0].ToUpper() == "U")
            {
                byte rowId, colId;
                try
                {
                    // Values outside 0 to 255 or non-numeric text make Convert throw, and the
                    // parse returns null.
                    rowId = Convert.ToByte(vals[1]);
                    colId = Convert.ToByte(vals[2]);
                }
                catch (Exception)
                {
                    return null;
                }

                // Return it
                return new CyPkUdbLocation(chipId, rowId, colId);
            }

            // Got here, the string is not the correct format.
            return null;
        }

        /// <summary>
        /// Get the row id.
        /// </summary>
        public byte RowId
        {
            get { return m_rowId; }
        }

        /// <summary>
        /// Get the column id.
        /// </summary>
        public byte ColId
        {
            get { return m_colId; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Example: row 2 and column 5 give (2<<22)|(5<<16), which is 0x850000 ORed with the
            // chip key.
            return (base.GetLocationAsLong() |
                ((long)m_rowId << RowStartBit) |
                ((long)m_colId << ColStartBit) );
        }

        public override string LocationForName
        {
            get { return base.LocationForName + "[UDB=(" + m_rowId + "," + m_colId + ")]"; }
        }

        public override string LocationForCtl
        {
            get
            {
                // Example: row 2, column 5 gives "U(2,5)", the same text that CreateFromString
                // reads back.
                string retVal = "U(";
                retVal += RowId;
                retVal += ",";
                retVal += ColId;
                retVal += ")";
                return retVal;
            }
        }

        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // Ordering is row first, then column; a location of another class would make this
                // cast null.
                CyPkUdbLocation loc = other as CyPkUdbLocation;
                if (RowId < loc.RowId)
                {
                    return -1;
                }
                else if (RowId > loc.RowId)
                {
                    return 1;
                }
                else if (ColId < loc.ColId)
                {
                    return -1;
                }
                else if (ColId > loc.ColId)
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
