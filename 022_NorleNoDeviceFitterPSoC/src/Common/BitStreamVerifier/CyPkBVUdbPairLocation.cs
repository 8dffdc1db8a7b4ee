/*
 * Identifies a UDB pair by row and column, where pair row r covers UDB rows 2r and 2r+1. On top of
 * the base chip location it supplies ordering, a display name and a packed long form.
 * GetPairLocation converts a single UDB location into the pair that contains it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    [DebuggerDisplay("Row={Row}, Column={Column}")]
    internal class CyPkBVUdbPairLocation : CyPkChipLocation
    {
        #region Constants

        private const int BitWidth = 16;
        protected const int StartBit = ColStartBit;
        private const int FIELD_WIDTH = 8;
        /// <summary>
        /// The row is packed from bit 20 and the column from bit 12, leaving 8 bits for the column
        /// below the row field.
        /// </summary>
        private const int RowStartBit = 20;
        private const int ColStartBit = 12;

        #endregion

        #region Members

        private int m_row;
        private int m_col;

        #endregion

        #region constructor

        /// <summary>
        /// Tags the location as UDB-pair type and passes 0 to the base.
        /// </summary>
        public CyPkBVUdbPairLocation(int row, int col)
            : base(0)
        {
            m_type = CyPkLocation.LocationType.UDBPAIR_LOCTYPE;
            m_row = row;
            m_col = col;
        }

        protected CyPkBVUdbPairLocation(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region properties


        public int Row { get { return m_row; } }
        public int Column { get { return m_col; } }

		#endregion

        /// <summary>
        /// The base comparison decides first; only on a tie is other cast to a pair location and
        /// ordered by Row, then Column.
        /// </summary>
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res == 0)
            {
                CyPkBVUdbPairLocation otherUdbLoc = other as CyPkBVUdbPairLocation;
                Comparer<int> comparer = Comparer<int>.Default;
                res = comparer.Compare(Row, otherUdbLoc.Row);
                if (0 == res)
                {
                    res = comparer.Compare(Column, otherUdbLoc.Column);
                }
            }
            return res;
        }

        #region Public Methods

        /// <summary>
        /// Halves the UDB row with integer division, so UDB rows 4 and 5 both give pair row 2; the
        /// column is kept. The result is built with the public constructor, so its base gets 0
        /// rather than the UDB's chip id.
        /// </summary>
        public static CyPkBVUdbPairLocation GetPairLocation(CyPkUdbLocation udbLocation)
        {
            int row = udbLocation.RowId / 2;
            int col = udbLocation.ColId;
            CyPkBVUdbPairLocation loc = new CyPkBVUdbPairLocation(row, col);
            return loc;
        }

        #endregion

        public override string LocationForName
        {
            get
            {
                return base.LocationForName + "[UDB Pair=(" + m_row + "," + m_col + ")]";
            }
        }

        /// <summary>
        /// For example, row 2 and column 3 OR 0x200000 | 0x3000 = 0x203000 into the base value.
        /// </summary>
        public override long GetLocationAsLong()
        {
            return base.GetLocationAsLong() | ((long)Row << RowStartBit) | ((long)Column << ColStartBit);
        }
    }
}
