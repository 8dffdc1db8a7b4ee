using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Same row and column packing as a logic array cell, but with its own type tag and a "D"
    /// control-file prefix.
    /// </summary>
    [Guid("FA072710-9AF5-434b-85E5-AF40C66C9F96")]
    [CyTypeMapper]
    [CySerializable]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    class CyPkDsiLocation : CyPkChipLocation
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
        /// The column field starts at bit 16 and the row field at bit 22, each 6 bits wide.
        /// </summary>
        private const int ColStartBit = StartBit;

        private byte m_rowId;
        private byte m_colId;
        public CyPkDsiLocation(byte chipId, byte rowId, byte colId)
            : base(chipId)
        {
            m_type = CyPkLocation.LocationType.DSI_LOCTYPE;
            m_rowId = rowId;
            m_colId = colId;
        }

        /// <summary>
        /// Generic xml constructor.
        /// </summary>
        protected CyPkDsiLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkDsiLocation(CyPkChipLocation parent, byte rowId, byte colId)
            : this(parent.ChipId, rowId, colId)
        {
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
            // Row 1 and column 3 give (1<<22)|(3<<16), which is 0x430000.
            return (base.GetLocationAsLong() |
                ((long)m_rowId << RowStartBit) |
                ((long)m_colId << ColStartBit));
        }

        public override string LocationForName
        {
            get { return base.LocationForName + "[DSI=(" + m_rowId + "," + m_colId + ")]"; }
        }

        public override string LocationForCtl
        {
            get
            {
                // Example: row 1, column 3 gives "D(1,3)". There is no parser for this form in
                // this class.
                string retVal = "D(";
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
                // The cast assumes an equal base comparison means the same class.
                CyPkDsiLocation loc = other as CyPkDsiLocation;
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
