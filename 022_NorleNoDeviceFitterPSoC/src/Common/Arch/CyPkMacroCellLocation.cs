using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// A macrocell inside a logic block. Its id is packed in 4 bits at bit 8, below the block bit.
    /// </summary>
    [Guid("BB0C4241-C193-4012-837E-0F04A29B77F7")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkMacroCellLocation : CyPkLabLocation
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
        protected const int StartBit = 8;

        private byte m_macroCellId;
        public CyPkMacroCellLocation(byte chipId, byte rowId, byte colId, byte logBlkId, byte macroCellId)
            : base(chipId, rowId, colId, logBlkId)
        {
            m_type = CyPkLocation.LocationType.MC_LOCTYPE;
            m_macroCellId = macroCellId;
        }

        public CyPkMacroCellLocation(CyPkLabLocation parent, byte macroCellId)
            : this(parent.ChipId, parent.RowId, parent.ColId, parent.LogBlkId, macroCellId)
        {
            
        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkMacroCellLocation(CyArchiver ar)
            : base(ar)
        {
        }

        
        /// <summary>
        /// Create a location from a string of the form U(##,##,A|B,#)
        /// </summary>
        /// <param name="labStr">The string to be converted.</param>
        /// <returns>The location that it represents.</returns>
        public static CyPkMacroCellLocation CreateFromString(string labStr, byte chipId)
        {
            // Break it up into pieces (ignoring parenthesis).
            string[] vals = labStr.Split(new char[] { '(', ')', ',' },
                StringSplitOptions.RemoveEmptyEntries);
            // This expects five tokens, for example "U(2,5,A,3)".
            if (vals.Length == 5 && vals[0].ToUpper() == "U")
            {
                byte rowId, colId, logBlkId, macroCellId;
                try
                {
                    rowId = Convert.ToByte(vals[1]);
                    colId = Convert.ToByte(vals[2]);
                    // The macrocell id is read before the block letter is checked, so a bad id
                    // returns null first.
                    macroCellId = Convert.ToByte(vals[4]);
                }
                catch (Exception)
                {
                    return null;
                }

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
                return new CyPkMacroCellLocation(chipId, rowId, colId, logBlkId, macroCellId);
            }

            // Got here, the string is not the correct format.
            return null;
        }

        /// <summary>
        /// Get the macro cell id.
        /// </summary>
        public byte MacroCellId
        {
            get { return m_macroCellId; }
        }

        /// <summary>
        /// Base overrides to bring in the local location.
        /// </summary>
        /// <returns></returns>
        public override long GetLocationAsLong()
        {
            // Macrocell 3 adds 0x300. An id above 15 spills into the logic block bits at 12.
            return (base.GetLocationAsLong() |
                    ((long)m_macroCellId << StartBit) );
        }

        public override string LocationForName
        {
            get { return base.LocationForName + "[MC=" + m_macroCellId + "]"; }
        }

        public override string LocationForCtl
        {
            get
            {
                // The block text "U(2,5)A" becomes "U(2,5,A" followed by ")3". The replace turns
                // every ")" into a comma.
                string retVal = base.LocationForCtl;
                // Parenthesis replace - for A/B/C/D
                return retVal.Replace(")", ",") + ")" + MacroCellId;
            }
        }

        
        public override int CompareTo(CyLocation other)
        {
            int retVal = base.CompareTo(other);
            if (retVal == 0)
            {
                // The cast assumes an equal base comparison means the same class.
                CyPkMacroCellLocation loc = other as CyPkMacroCellLocation;
                if (MacroCellId < loc.MacroCellId)
                {
                    return -1;
                }
                else if (MacroCellId > loc.MacroCellId)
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
