/*
 * Holds a rows-by-cols grid of UDB pairs for bitstream checking. Each pair has two UDBs, a
 * horizontal channel and an HV switch. Once the grid exists, the constructor wires each HV switch
 * to its right and lower neighbours. Lookups by row and column return null outside the grid
 * instead of throwing. PropagateSignals, VerifySignals and VerifyConfig walk the pairs row by row
 * and stop at the first pair that reports an error.
 */
using System.Collections;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
	internal class CyPkBVUdbArray
	{
		/// <summary>
		/// Jagged array indexed [row][column]; each row array has m_cols entries.
		/// </summary>
		CyPkBVUdbPair[][] m_udbPairs;
		int m_rows;
		int m_cols;
		CyPkBVLog m_log;
		CyPkClockBlockCell m_clockCell;

		public CyPkBVUdbArray( int rows, int cols, CyPkBVLog log, ICyDcDevice device )
            : this(rows, cols, log, null, device)
		{
		}

		public CyPkBVUdbArray( int rows, int cols, CyPkBVLog log, CyPkClockBlockCell clockCell, ICyDcDevice device )
		{
			m_log = log;
			m_rows = rows;
			m_cols = cols;
			m_clockCell = clockCell;

			m_udbPairs = new CyPkBVUdbPair[rows][];

			// Every pair must exist before InitializeHVSwitches runs, because it looks up
			// neighbouring pairs.
			InitializeUdbPairs(device);

			InitializeHVSwitches();
		}

		//need to call this function after all the UdbPairs are initialized
		private void InitializeHVSwitches()
		{
			for ( int row = 0; row < m_rows; row++ )
			{
				for ( int col = 0; col < m_cols; col++ )
				{
					// Neighbours outside the grid come back null and their links are skipped; e.g.
					// in a 2×3 grid, pair (1,2) gets no links, while (0,0) is linked both right
					// and down.
					CyPkBVHVSwitch hv = GetHVAt( row, col );
					CyPkBVHVSwitch downhv = GetHVAt( row + 1, col );
                    CyPkBVHorizontalChannel rightHc = GetHCAt(row, col + 1);
					if (rightHc != null)
					{
						hv.HVR.ConnectToHorizontalWires(rightHc.HorizontalWires);
					}
					if (downhv != null)
					{
						ConnectToDownHV(hv, downhv);
					}
				}
			}
		}

		static private void ConnectToDownHV( CyPkBVHVSwitch hv, CyPkBVHVSwitch downhv )
		{
			// Both the left and right halves are linked vertically: the lower switch's top tile
			// and the upper switch's bottom tile each take the other switch's vertical wires, with
			// the port-type bounds passed here.
			downhv.HVL.TopVSTile.SetConnectableWiresTop( hv.HVL.VerticalWires, (int)CyPkBVVecSwitchPortType.WIRE0, (int)CyPkBVVecSwitchPortType.DIRECT );
			hv.HVL.BottomVSTile.SetConnectableWiresBottom( downhv.HVL.VerticalWires, (int)CyPkBVVecSwitchPortType.DIRECT, (int)CyPkBVVecSwitchPortType.MOD_LOGIC );

			downhv.HVR.TopVSTile.SetConnectableWiresTop( hv.HVR.VerticalWires, (int)CyPkBVVecSwitchPortType.WIRE0, (int)CyPkBVVecSwitchPortType.DIRECT );
			hv.HVR.BottomVSTile.SetConnectableWiresBottom( downhv.HVR.VerticalWires, (int)CyPkBVVecSwitchPortType.DIRECT, (int)CyPkBVVecSwitchPortType.MOD_LOGIC );
		}

		private void InitializeUdbPairs(ICyDcDevice device)
		{
			for ( int row = 0; row < m_rows; row++ )
			{
				m_udbPairs[row] = new CyPkBVUdbPair[m_cols];
				for ( int col = 0; col < m_cols; col++ )
				{
                    m_udbPairs[row][col] = new CyPkBVUdbPair(new CyPkBVUdbPairLocation(row, col), Log, m_clockCell, device);
				}
			}
		}

		public IEnumerable<CyPkBVUdb> UDBs
		{
			get
			{
				for ( int row = 0; row < m_rows; row++ )
				{
					for ( int col = 0; col < m_cols; col++ )
					{
                        // Each pair yields its upper UDB, then its lower one, so a 2×2 grid yields
                        // 8 UDBs in row-major pair order.
                        yield return UDBPairs[row][col].UpperUdb; 
                        yield return UDBPairs[row][col].LowerUdb;
					}
				}
			}
		}

		public CyPkBVUdbPair[][] UDBPairs
		{
			get { return m_udbPairs; }
		}

		public CyPkBVLog Log
		{
			get { return m_log; }
		}

        public CyPkBVHorizontalChannel GetHCAt(CyPkBVUdbPairLocation loc)
        {
            return GetHCAt(loc.Row, loc.Column);
        }

        public CyPkBVHorizontalChannel GetHCAt(int row, int col)
        {
            if (IsInBounds(row, col) == false) return null;
            return m_udbPairs[row][col].HC;
        }

		public CyPkBVUdb GetUdbAt(CyPkUdbLocation loc)
		{
			// The UDB location is reduced to its pair's location, and the pair then picks the
			// upper or lower UDB; an out-of-grid pair gives null.
			CyPkBVUdbPairLocation pairLoc = CyPkBVUdbPairLocation.GetPairLocation(loc);
			CyPkBVUdbPair pair = GetUdbPairAt(pairLoc);
			if (pair == null) return null;
			return pair.GetUdb(loc);
		}

        public CyPkBVUdbPair GetUdbPairAt(int row, int col)
        {
            return GetUdbPairAt(new CyPkBVUdbPairLocation(row, col));
        }

		public CyPkBVUdbPair GetUdbPairAt(CyPkBVUdbPairLocation loc)
		{
			if (IsInBounds(loc) == false) return null;
			return m_udbPairs[loc.Row][loc.Column];
		}

		public CyPkBVHVSwitch GetHVAt(CyPkBVUdbPairLocation loc)
        {
            return GetHVAt(loc.Row, loc.Column);
        }

        /// <summary>
        /// Returns the HV Switch that is in Between two Udbs which are at (row, col) and (row, col+1)
        /// </summary>
        public CyPkBVHVSwitch GetHVAt(int row, int col)
        {
            if (IsInBounds(row, col) == false) return null;
            return m_udbPairs[row][col].HV;
        }

		public CyPkBVLab GetLabAt(CyPkLabLocation location)
		{
			// Only chip, row and column form the UDB location; GetLab then resolves the lab block
			// id and returns null for an unknown one.
			CyPkBVUdb udb = GetUdbAt(new CyPkUdbLocation(location.ChipId, location.RowId, location.ColId));
			if (udb == null) return null;
			return udb.GetLab(location);
		}

		public CyErr PropagateSignals()
		{
			CyErr err = CyErr.Ok;
			for ( int row = 0; row < m_rows; row++ )
			{
				for ( int col = 0; col < m_cols; col++ )
				{
					// The first failing pair ends the walk and its error is returned; pairs later
					// in row-major order are not visited.
					err = m_udbPairs[row][col].PropagateSignals();
					if (err.IsNotOk) return err;
				}
			}
			return err;
		}

		public CyErr VerifySignals()
		{
			CyErr err = CyErr.Ok;
			for ( int row = 0; row < m_rows; row++ )
			{
				for ( int col = 0; col < m_cols; col++ )
				{
					err = m_udbPairs[row][col].VerifySignals();
					if (err.IsNotOk) return err;
				}
			}
			return err;
		}

		public CyErr VerifyConfig()
		{
			CyErr err = CyErr.Ok;
			for ( int row = 0; row < m_rows; row++ )
			{
				for ( int col = 0; col < m_cols; col++ )
				{
					err = m_udbPairs[row][col].VerifyConfig();
					if (err.IsNotOk) return err;
				}
			}
			return err;
		}

		private bool IsInBounds( CyPkBVUdbPairLocation location )
		{
			int row = location.Row;
			int col = location.Column;
			return IsInBounds( row, col );
		}

		private bool IsInBounds( int row, int col )
		{
			// Half-open bounds: rows 0 to m_rows-1 and columns 0 to m_cols-1; e.g. with 3 columns,
			// column 3 is outside.
			bool returnValue = ( row >= 0 && row < m_rows && col >= 0 && col < m_cols );
			return returnValue;
		}
	}
}
