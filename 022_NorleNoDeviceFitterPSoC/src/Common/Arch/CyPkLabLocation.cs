using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A logic block, A or B, inside a cell. It is stored as 0 or 1 at bit 12.
    /// </summary>
    [Guid("4046F68F-35A9-4ac7-ADC2-6D4CFBEE08D9")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkLabLocation : CyPkUdbLocation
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


        private byte m_logBlkId;
        public CyPkLabLocation(byte chipId, byte rowId, byte colId, byte logBlkId)
            : base(chipId, rowId, colId)
        {
            m_type = CyPkLocation.LocationType.LB_LOCTYPE;
            m_logBlkId = logBlkId;
        }

        public CyPkLabLocation(CyPkUdbLocation parent, byte logBlkId)
            : this(parent.ChipId, parent.RowId, parent.ColId, logBlkId)
        {
            
        }



        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkLabLocation(CyArchiver ar)
            : base(ar)
        {
        }

        
        /// <summary>
        /// Create a location from a string of the form U(##,##,A|B)
        /// </summary>
        /// <param name="labStr">The string to be converted.</param>
        /// <returns>The location that it represents.</returns>
        public static CyPkLabLocation CreateFromString(string labStr, byte chipId)
        {
            // Break it up into pieces (ignoring parenthesis).
            string[] vals = labStr.Split(new char[] { '(', ')', ',' },
                StringSplitOptions.RemoveEmptyEntries);
            // This has the same four-token shape as the sync form, but the fourth token must be A
            // or B.
            if (vals.Length == 4 && vals[0].ToUpper() == "U")
            {
                byte rowId, colId, logBlkId;
                try
                {
                    rowId = Convert.ToByte(vals[1]);
                    colId = Convert.ToByte(vals[2]);
                }
                catch (Exception)
                {
                    return null;
                }

                // Only A, a, B and b are accepted; any other letter or a number makes the parse
                // return null.
                switch (vals[3])
                {
                    case "A":
                    case "a":
                        logBlkId = 0;
                        break;
                    case "B":
                    case "b":
                        logBlkId = 1;
                        break;
                    default:
                        return null;
                }
                // Return it
                return new CyPkLabLocation(chipId, rowId, colId, logBlkId);
            }

            // Got here, the string is not the correct format.
            return null;
        }

        /// <summary>
        /// Get the LogblkId.
        /// </summary>
        public byte LogBlkId
        {
            get { return m_logBlkId; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Block B (1) adds 0x1000 to the cell key.
            return (base.GetLocationAsLong() |
                    ((long)m_logBlkId << StartBit) );
        }

        public override string LocationForName
        {
            get { return base.LocationForName + "[LB=" + m_logBlkId + "]"; }
        }

        public override string LocationForCtl
        {
            get
            {
                // Any id other than 0 prints as "B", so ids above 1 lose their value in this text.
                return base.LocationForCtl + (LogBlkId == 0 ? "A" : "B");
            }
        }
        
        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // The cast assumes an equal base comparison means the same class.
                CyPkLabLocation loc = other as CyPkLabLocation;
                if (LogBlkId < loc.LogBlkId)
                {
                    return -1;
                }
                else if (LogBlkId > loc.LogBlkId)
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

    /// <summary>The logic blocks (PLDs) of a UDB, as a LAB location numbers them.</summary>
    static class CyPkLabType
    {
        public const byte PLD0 = 0;
        public const byte PLD1 = 1;
    }
}
