/*
 * Models a pair of stacked UDBs for bitstream verification. The upper UDB sits on even row 2r and
 * the lower on odd row 2r+1; each is behind its own PI tile, and the two share one horizontal
 * channel and one HV switch. The constructor builds and wires these parts once: it interleaves the
 * two tiles' 64 port interfaces onto the channel's vertical wires and ties the channel's 96
 * horizontal wires to the switch. ProcessPiBitstream then decodes input PI enable bits from a
 * configuration section into both tiles. The propagate and verify methods run the same step on the
 * upper UDB, then the lower one, stopping at the first error.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVUdbPair : CyPkBVChipResource
    {
        #region Constructors

        /// <summary>
        /// Overload without a clock cell; it passes null for it to the full constructor.
        /// </summary>
        public CyPkBVUdbPair(CyPkBVUdbPairLocation location, CyPkBVLog log, ICyDcDevice device)
            : this(location, log, null, device)
        {
        }

        public CyPkBVUdbPair(CyPkBVUdbPairLocation location, CyPkBVLog log, Mapped.CyPkClockBlockCell clockCell, ICyDcDevice device)
            : base(location, string.Empty, log)
        {
            // get upper
            CyPkUdbLocation upperLocation = GetUpperLocation(location);
            // Both UDBs get this pair as owner and the same clock cell, which is null when built
            // through the short overload.
            m_upperUdb = new CyPkBVUdb(this, upperLocation, log, clockCell);
            m_upperPiTile = new CyPkBVUdbPiTile(upperLocation, "udb_pi", log);

            // lower
            CyPkUdbLocation lowerLocation = GetLowerLocation(location);
            m_lowerUdb = new CyPkBVUdb(this, lowerLocation, log, clockCell);
            m_lowerPiTile = new CyPkBVUdbPiTile(lowerLocation, "udb_pi", log);

            //create HC
            m_hc = new CyPkBVHorizontalChannel(location, "udb_hc", log);

            //for psoc 4a, the HV orientation is reversed
            bool isPSoc4A = CyDcUtils.IsPSoC4A(device);

            //hv
            int topDSIAdjustment = device.DeviceParams.UsesTopDSIRow ? 0 : 1;

            // On PSoC 4A the adjustment is inverted, so the A/B pattern chosen below is flipped
            // relative to other devices.
            if (isPSoc4A)
            {
                topDSIAdjustment = topDSIAdjustment == 1 ? 0 : 1;
            }
            // The parity of row + adjustment + column picks the switch type in a checkerboard.
            // With UsesTopDSIRow set and not PSoC 4A, pair (0,0) sums to 0 and gets type A, while
            // pair (0,1) sums to 1 and gets type B. Clearing UsesTopDSIRow moves every pair to the
            // other type.
            bool hvRowIsEven = !IsEven(location.Row + topDSIAdjustment + location.Column);

            if (!hvRowIsEven)
            {
                m_hv = new CyPkBVUdbHVSwitch(CyPkBVHVType.A, location, "udb_hv_a", log);
            }
            else
            {
                m_hv = new CyPkBVUdbHVSwitch(CyPkBVHVType.B, location, "udb_hv_b", log);
            }

            // connect straight wires
            int j = 0;
            // Each of the 64 PI slots takes two consecutive vertical wires: upper slot i uses wire
            // 2i and lower slot i uses wire 2i+1, so slot 5 lands on wires 10 and 11. The channel
            // therefore needs at least 128 vertical wires, and each PI delivers into the
            // same-index HC jack of its own UDB.
            for (int i = 0; i < 64; ++i)
            {
                m_upperPiTile.AllPortInterfaces[i].SourceWire = m_hc.VerticalWires[j];
                m_upperPiTile.AllPortInterfaces[i].DestinationJack = m_upperUdb.HCJacks[i];
                ++j;
                m_lowerPiTile.AllPortInterfaces[i].SourceWire = m_hc.VerticalWires[j];
                m_lowerPiTile.AllPortInterfaces[i].DestinationJack = m_lowerUdb.HCJacks[i];
                ++j;
            }

            // enable all Output isPIs
            m_lowerPiTile.EnableAllOutputPi();
            // Output PIs are switched on here for good; only input and bidirectional PIs are later
            // set from the bitstream in ProcessPiBitstream.
            m_upperPiTile.EnableAllOutputPi();

            // connect L WIRE to HC 
            for (int i = 0; i < 96; ++i)
            {
                // Joins the channel's horizontal wires one-to-one with the HV switch's L-side
                // wires of the same index, for indices 0 to 95.
                m_hc.HorizontalWires[i].Connect(m_hv.HVL.HorizontalWires[i]);
            }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the half of this pair that holds udbLocation, or null when it belongs to another
        /// pair. For example, RowId 5 maps to pair row 2 and, being odd, to LowerUdb, while RowId 4
        /// gives UpperUdb. Only row and column are compared, not the chip id.
        /// </summary>
        public CyPkBVUdb GetUdb(CyPkUdbLocation udbLocation)
        {
            CyPkBVUdbPairLocation location = CyPkBVUdbPairLocation.GetPairLocation(udbLocation);
            CyPkBVUdbPairLocation myLocation = Location as CyPkBVUdbPairLocation;
            if (location.Row == myLocation.Row && location.Column == myLocation.Column)
            {
                if (!IsEven(udbLocation.RowId))
                {
                    return LowerUdb;

                }
                else
                {
                    return UpperUdb;
                }
            }
            return null;
        }

        /// <summary>
        /// The upper UDB runs first; the lower runs only if that succeeded, and the first error is
        /// returned as is.
        /// </summary>
        public CyErr PropagateSignals()
        {
            CyErr err = m_upperUdb.PropagateSignals();
            if(err.IsOk)
            {
                err = m_lowerUdb.PropagateSignals();
            }
            return err;

        }

        /// <summary>
        /// Same upper-then-lower, stop-on-first-error order as PropagateSignals.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = m_upperUdb.VerifySignals();
            if(err.IsOk)
            {
                err = m_lowerUdb.VerifySignals();
            }
            return err;
        }

        /// <summary>
        /// Same order as PropagateSignals, applied to configuration checks.
        /// </summary>
        public CyErr VerifyConfig()
        {
            CyErr err = m_upperUdb.VerifyConfig();
            if (err.IsOk)
            {
                err = m_lowerUdb.VerifyConfig();
            }
            return err;
        }

        /// <summary>
        /// Each word is read with GetWord and cut to its low 8 bits, and consecutive words are 2
        /// offset units apart. In every word bits 3..0 feed the upper tile and bits 4..7 the lower,
        /// so a word of 0x0F touches only the upper tile's PIs. Relative to startOffset, the words
        /// used are 0, 2 and 4 (lab0 in), 10, 12 and 14 (lab1 in), 16 and 18 (datapath in), 22
        /// (statctrl in), 24 (statctrl bi) and 30 (clkrst in). It always returns Ok.
        /// </summary>
        public CyErr ProcessPiBitstream(CyConfigBitsSection section, int startOffset)
        {
            byte temp = (byte)section.GetWord(startOffset);
            // first two words are enables for the Lab0 PI's

            m_upperPiTile.Lab0InputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.Lab0InputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.Lab0InputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.Lab0InputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            // The lower tile reads the high nibble in ascending order, so bit 4 is index 0 and bit
            // 7 is index 3, the mirror of the upper tile's bit 3 to index 0.
            m_lowerPiTile.Lab0InputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.Lab0InputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.Lab0InputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.Lab0InputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            startOffset += 2;
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.Lab0InputPi[4].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.Lab0InputPi[5].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.Lab0InputPi[6].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.Lab0InputPi[7].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.Lab0InputPi[4].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.Lab0InputPi[5].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.Lab0InputPi[6].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.Lab0InputPi[7].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            startOffset += 2;
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.Lab0InputPi[8].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.Lab0InputPi[9].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.Lab0InputPi[10].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.Lab0InputPi[11].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.Lab0InputPi[8].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.Lab0InputPi[9].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.Lab0InputPi[10].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.Lab0InputPi[11].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);


            // skip next 6 words as PI's for lab0output are hardcoded to be enabled
            startOffset += 6;
            // Lab1 inputs are filled from the top down. This word, at startOffset + 10, covers
            // indices 11..8: bit 3 goes to upper index 11 and bit 4 to lower index 11.
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.Lab1InputPi[11].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.Lab1InputPi[10].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.Lab1InputPi[9].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.Lab1InputPi[8].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.Lab1InputPi[11].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.Lab1InputPi[10].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.Lab1InputPi[9].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.Lab1InputPi[8].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            startOffset += 2;
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.Lab1InputPi[7].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.Lab1InputPi[6].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.Lab1InputPi[5].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.Lab1InputPi[4].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.Lab1InputPi[7].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.Lab1InputPi[6].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.Lab1InputPi[5].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.Lab1InputPi[4].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            startOffset += 2;
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.Lab1InputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.Lab1InputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.Lab1InputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.Lab1InputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.Lab1InputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.Lab1InputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.Lab1InputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.Lab1InputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            // next two bytes are datapath input enables
            startOffset += 2;
            // This word sits at startOffset + 16.
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.DatapathInputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.DatapathInputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.DatapathInputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.DatapathInputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.DatapathInputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.DatapathInputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.DatapathInputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.DatapathInputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            startOffset += 2;
            temp = (byte)section.GetWord(startOffset);

            // Only two datapath inputs remain (indices 4 and 5), so just bits 3 and 2 (upper) and
            // bits 4 and 5 (lower) of this word are read.
            m_upperPiTile.DatapathInputPi[4].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.DatapathInputPi[5].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);

            m_lowerPiTile.DatapathInputPi[4].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.DatapathInputPi[5].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);

            // skip lower four bypytes
            startOffset += 4;

            // statctrl input PI enables
            temp = (byte)section.GetWord(startOffset);

            // After the 4-unit skip this word sits at startOffset + 22.
            m_upperPiTile.StatCtrlInputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.StatCtrlInputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.StatCtrlInputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.StatCtrlInputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.StatCtrlInputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.StatCtrlInputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.StatCtrlInputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.StatCtrlInputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            // statctrl birdirection PI inputs
            startOffset += 2;
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.StatCtrlBiPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.StatCtrlBiPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.StatCtrlBiPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.StatCtrlBiPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.StatCtrlBiPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.StatCtrlBiPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.StatCtrlBiPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.StatCtrlBiPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            // Jumps from offset 24 to 30, leaving the two words between them unread.
            startOffset += 6;
            temp = (byte)section.GetWord(startOffset);

            m_upperPiTile.ClkRstInputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 3);
            m_upperPiTile.ClkRstInputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 2);
            m_upperPiTile.ClkRstInputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 1);
            m_upperPiTile.ClkRstInputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 0);

            m_lowerPiTile.ClkRstInputPi[0].IsEnabled = CyPkBVBitUtility.GetBit(temp, 4);
            m_lowerPiTile.ClkRstInputPi[1].IsEnabled = CyPkBVBitUtility.GetBit(temp, 5);
            m_lowerPiTile.ClkRstInputPi[2].IsEnabled = CyPkBVBitUtility.GetBit(temp, 6);
            m_lowerPiTile.ClkRstInputPi[3].IsEnabled = CyPkBVBitUtility.GetBit(temp, 7);

            return CyErr.Ok;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The lower UDB takes the odd row: pair row 3 gives UDB row 7, with the same column and
        /// chip.
        /// </summary>
        private CyPkUdbLocation GetLowerLocation(CyPkBVUdbPairLocation location)
        {
            // we are making the lower udb correspond to the odd row. ie second row.
            byte rowId = (byte)(location.Row * 2 + 1);
            byte col = (byte)location.Column;
            return new CyPkUdbLocation(location.ChipId, rowId, col);
        }

        /// <summary>
        /// The upper UDB takes the even row: pair row 3 gives UDB row 6, and GetPairLocation's
        /// RowId / 2 maps both 6 and 7 back to 3.
        /// </summary>
        private CyPkUdbLocation GetUpperLocation(CyPkBVUdbPairLocation location)
        {
            // we are making the upper udb correspond to the even row. ie first row.
            byte rowId = (byte)(location.Row * 2);
            byte col = (byte)location.Column;
            return new CyPkUdbLocation(location.ChipId, rowId, col);
        }
        #endregion

        #region Properties

        public CyPkBVUdb UpperUdb { get { return m_upperUdb; } }
        public CyPkBVUdb LowerUdb { get { return m_lowerUdb; } }
        public CyPkBVUdbPiTile UpperPiTile { get { return m_upperPiTile; } }
        public CyPkBVUdbPiTile LowerPiTile { get { return m_lowerPiTile; } }
        public CyPkBVHorizontalChannel HC { get { return m_hc; } }
        /// <summary>
        /// Exposed as the base switch type, while the field holds the UDB-specific switch.
        /// </summary>
        public CyPkBVHVSwitch HV { get { return m_hv; } }

        #endregion

        #region Members

        private CyPkBVUdb m_upperUdb;
        private CyPkBVUdb m_lowerUdb;
        private CyPkBVHorizontalChannel m_hc;
        /// <summary>
        /// Type A or B, chosen by position parity in the constructor.
        /// </summary>
        private CyPkBVUdbHVSwitch m_hv;
        private CyPkBVUdbPiTile m_upperPiTile;
        private CyPkBVUdbPiTile m_lowerPiTile;

        #endregion

        /// <summary>
        /// Also gives false for negative odd x, where x % 2 is -1.
        /// </summary>
        private static bool IsEven(int x)
        {
            return x % 2 == 0;
        }
    }
}
