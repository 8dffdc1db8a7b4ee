/*
 * Models one switch box that joins tracks of a horizontal channel to tracks of a vertical channel,
 * and turns its routing state into configuration words. The constructor only stores both channels.
 * CreateJacks makes the vertical-side jacks first and the horizontal-side jacks after them, then
 * builds the switch pattern from one of two static adjacency tables. Initialize attaches those
 * jacks to channel wires using the same index layout. Which table and which word order apply
 * depends on Reversed, a parity of the box's row and column combined with the chip root's device
 * parameters. GeneratePhysicalBitstream encodes the pattern's marked crossings into a 128-word
 * section and records how many were used.
 */
using System;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.BitStream;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Each instance is either the plain HVA form or the reversed HVB form, chosen per location by
    /// Reversed. Both forms build the pattern with the same nside and mside and differ only in
    /// table and word order.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    internal class CyPkHVSwitch : CySwitchBox, ICyPhysicalBitstreamGenerator
    {
        #region Data

        /// <summary>
        /// Number of rows in ADJ_LIST; GenBit reads horizontal-side indices 0 through 95, the same
        /// range.
        /// </summary>
        internal const int ROWS = 96;
        /// <summary>
        /// Number of vertical-side columns; every ADJ_LIST entry lies in 0..15, and ReverseHVSwitch
        /// mirrors entries across this width.
        /// </summary>
        internal const int COLS = 16;

        /// <summary>
        /// Assigned only in CreateJacks, so SwitchPattern returns null until the jacks have been
        /// created.
        /// </summary>
        private CySwitchPattern m_switchPattern;
        private CyPkBus m_hchan;
        /// <summary>
        /// May be null; CreateJacks and Initialize then treat the vertical channel as having no
        /// tracks, so no vertical jacks are made or connected.
        /// </summary>
        private CyPkBus m_vchan;

        /// <summary>
        /// Adjacency table for the HVA form, filled once by the static constructor; row r lists the
        /// vertical-side column indices paired with horizontal-side index r.
        /// </summary>
        internal static int[][] ADJ_LIST;
        /// <summary>
        /// Mirror of ADJ_LIST for the HVB form, with each column c replaced by 15 - c.
        /// </summary>
        internal static int[][] ADJ_LIST_REVERSED;

        #endregion

        #region Properties

        /// <summary>
        /// Recomputed on every read from the chip root's device parameters, so it follows the
        /// current owner and location rather than a cached value.
        /// </summary>
        public bool Reversed
        {
            get
            {
                var devParams = CyPkChip.FindRoot(Owner).DeviceNode.DeviceParams;
                return IsReversed(devParams, Location.RowId, Location.ColId);
            }
        }

        //changes depending on the row and col
        public static bool IsReversed(CyDcDeviceParams devParams, int row, int col)
        {
            // Operator precedence makes this ((rowTerm % 2) ^ (colTerm % 2)) == 0, so the box is
            // reversed when the row term and the column term have the same parity. The row term
            // halves UDBChopStartRow with integer division and adds 1 when the top DSI row is not
            // used. Example: chop start row 0, row 1, top DSI row used, chop start column 0 and
            // column 0 give 1 ^ 0 = 1, so not reversed. With the top DSI row unused, the row term
            // becomes 2 and the box is reversed.
            return ((devParams.UDBChopStartRow / 2 + row +
                     (devParams.UsesTopDSIRow ? 0 : 1)) % 2 ^ (devParams.UDBChopStartColumn + col) % 2) == 0;
        }

        /// <summary>
        /// Number of crossings marked in the pattern during the last GeneratePhysicalBitstream
        /// call; zero until that method has run.
        /// </summary>
        public int SwitchUseCount { get; private set; }

        #endregion

        #region Builder Methods

        /// <summary>
        /// Builds ADJ_LIST_REVERSED by mirroring each entry across the 16 columns while keeping
        /// every row's length and order; row 4, {4,5}, becomes {11,10}. ADJ_LIST must already be
        /// set when this runs.
        /// </summary>
        private static int[][] ReverseHVSwitch()
        {
            int[][] result = new int[ROWS][];
            for (int row = 0; row < ROWS; row++)
            {
                result[row] = new int[CyPkHVSwitch.ADJ_LIST[row].Length];
                for (int index = 0; index < CyPkHVSwitch.ADJ_LIST[row].Length; index++)
                {
                    // COLS - 1 - c maps 0 to 15 and 15 to 0, so results stay inside 0..15 for any
                    // entry in that range.
                    result[row][index] =
                        CyPkHVSwitch.COLS - 1 - CyPkHVSwitch.ADJ_LIST[row][index]
                        ;
                }
            }
            return result;
        }

        /// <summary>
        /// Stores the channels only; the jacks and the pattern are made later in CreateJacks, which
        /// reads both channels.
        /// </summary>
        public CyPkHVSwitch(CyHod owner, CyPkHVSwitchLocation loc,
                            String boxName, CyPkBus hchan, CyPkBus vchan)
            : base(owner, loc, boxName)
        {
            this.m_hchan = hchan;
            this.m_vchan = vchan;
        }

        public override CySwitchPattern SwitchPattern
        {
            get
            {
                return m_switchPattern;
            }
        }

        /// <summary>
        /// Hides the base Location to expose Side, RowId and ColId; the cast throws if m_location
        /// holds another location type.
        /// </summary>
        public new CyPkHVSwitchLocation Location
        {
            get
            {
                return (CyPkHVSwitchLocation)m_location;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Prints the form name before the base output, so a dump shows which table and word order
        /// apply.
        /// </summary>
        public override void Print(TextWriter dst, CyPrintStyle style)
        {
            style.PrintIndent(dst);
            dst.WriteLine("CyPkHVSwitch type {0}", Reversed ? "HVB" : "HVA");
            base.Print(dst, style);
        }

        /// <summary>
        /// Connects jacks to wires using the jack numbering from CreateJacks: vertical jacks first,
        /// horizontal jacks after them.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            int col = Location.ColId;
            int row = Location.RowId;
            int yoffset = 0;
                        
            int numVertChanWires = m_vchan == null ? 0 : m_vchan.TrackCount;
            // Counts only the tracks this channel owns; the count scales wire positions into UDB
            // columns below, while the loop still walks all TrackCount tracks.
            int numHorizChanWires = m_hchan.OwnedTrackEnd + 1 - m_hchan.OwnedTrackStart;

            CyDcDeviceParams devParams = CyPkChip.FindRoot(Owner).DeviceNode.DeviceParams;

            // Horizontal track i maps to the jack right after the vertical-side jacks, at
            // NumMJacks + i.
            for (int i = 0; i < m_hchan.TrackCount; ++i)
            {
                CyJack jack = GetOwnedJackAt(SwitchPattern.NumMJacks + i);
                foreach (CyWire wire in m_hchan.GetTrackAt(i))
                {
                    // Wire ends are scaled by UDBColumnsInChop / numHorizChanWires using integer
                    // division. A LEFT box takes wires whose end column equals col and whose start
                    // column is below col, or below 1 when col is 0. A RIGHT box takes wires
                    // starting after position 0 whose start column equals col and whose end column
                    // is at or beyond col. Example: with 4 UDB columns and 8 owned tracks, a wire
                    // from 2 to 5 scales to columns 1 and 2, so it joins the LEFT box at column 2
                    // and the RIGHT box at column 1.
                    if (Location.Side == CyPkHVSwitchLocation.LEFT && // LEFT
                        ((wire.Start * devParams.UDBColumnsInChop / numHorizChanWires < (col == 0 ? 1 : col)
                          && wire.End * devParams.UDBColumnsInChop / numHorizChanWires == col)) ||
                        (Location.Side == CyPkHVSwitchLocation.RIGHT && wire.Start > 0 && // RIGHT
                         wire.Start * devParams.UDBColumnsInChop / numHorizChanWires == col &&
                         wire.End * devParams.UDBColumnsInChop / numHorizChanWires >= col))
                    {
                        // A track can hold several wires, and every wire that passes the test is
                        // joined to the same jack.
                        jack.ConnectToWire(wire);
                    }
                }
            }

            // LEFT boxes use the lower half of the vertical tracks and RIGHT boxes the upper half;
            // with 7 tracks, LEFT takes 0..2 and RIGHT takes 3..6.
            if (Location.Side == CyPkHVSwitchLocation.LEFT)
                numVertChanWires /= 2;
            else
                yoffset = numVertChanWires / 2;

            for (int i = yoffset; i < numVertChanWires; ++i)
            {
                // Subtracting yoffset puts the first track of either half on jack 0, matching the
                // vertical jacks made in CreateJacks.
                CyJack jack = GetOwnedJackAt(i - yoffset);
                // With a null vertical channel, numVertChanWires is 0 and this loop body never
                // runs.
                CyWire wire = m_vchan.GetOwnedWireAt(i, row);
                jack.ConnectToWire(wire);
            }
        }
        #endregion

        #region Required by the base class

        /// <summary>
        /// The jack numbering set here is what Initialize, GetHorizJack and GetVertJack index into.
        /// </summary>
        protected override void CreateJacks()
        {
            int yoffset = 0;
            int numVertChanWires = m_vchan == null ? 0 : m_vchan.TrackCount;
            // xoffset is never changed, so every horizontal track gets a jack.
            int xoffset = 0;
            int numHorizChanWires = m_hchan.TrackCount;

            // Same halving as Initialize, so mside equals the number of vertical tracks Initialize
            // will connect: N/2 for LEFT and N - N/2 for RIGHT.
            if (Location.Side == CyPkHVSwitchLocation.LEFT)
                numVertChanWires /= 2;
            else
                yoffset = numVertChanWires / 2;

            int mside = numVertChanWires - yoffset;

            // The created jacks are not kept in a variable; each receives this box as owner
            // together with its index.
            for (int i = 0; i < mside; ++i)
                new CyJack(this, CyDirection.INOUT, i, "vchan_inout_" + i);

            int nside = numHorizChanWires - xoffset;

            // Horizontal jacks start at index mside, so horizontal track i sits at mside + i.
            for (int i = 0; i < nside; ++i)
                new CyJack(this, CyDirection.INOUT, i + mside, "hchan_inout_" + i);
            

            // The table chosen here fixes the form for the pattern's lifetime, even though
            // Reversed itself is recomputed on each read.
            m_switchPattern = (Reversed) ? new CySwitchPattern(nside, mside, ADJ_LIST_REVERSED) : new CySwitchPattern(nside, mside, ADJ_LIST);
        }

        public CyJack GetHorizJack(int idx)
        {
            if (idx < m_hchan.TrackCount)
            {
                // The offset is half the vertical track count, which equals mside on a LEFT box.
                int tmp = idx + (m_vchan.TrackCount / 2);
                return GetOwnedJackAt(tmp);
            }
            // Returns null for an index at or past the horizontal track count.
            return null;
        }

        public CyJack GetVertJack(int idx)
        {
            // Accepts indices below half the vertical track count, the number of vertical jacks a
            // LEFT box creates; otherwise returns null.
            if (idx < (m_vchan.TrackCount / 2))
            {
                return GetOwnedJackAt(idx);
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Builds a fresh single-section bitstream on each call, so repeated calls give independent
        /// results and each one overwrites SwitchUseCount.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits bits = new CyConfigBits();
            // The section is sized for 128 words, exactly the number EncodeSwitchPattern writes in
            // either branch.
            CyConfigBitsSection sec = new CyConfigBitsSection(Name, null, CyDevSection.DS_SWITCH_BOX,
                ConfigBitsWordSize.COMMON, 128, this);
            // Reset here so the count reflects only this generation pass.
            SwitchUseCount = EncodeSwitchPattern(SwitchPattern, Reversed, sec);
            bits.Append(sec);

            return bits;
        }

        /// <summary>
        /// Writes one word per crossing of the pattern (1 where it is marked) in the fixed order of
        /// the HVA layout, or of the HVB layout when reversed, and returns the number of marked
        /// crossings. The bitstream verifier reads the crossings back in the same order.
        /// </summary>
        internal static int EncodeSwitchPattern(CySwitchPattern pattern, bool reversed, CyConfigBitsSection sec)
        {
            // Runs from 0 through 127; each GenBit call advances it by one.
            int idx = 0; //idx of the next word to be written
            int used = 0;
            // Writes 1 at bitIdx when the pattern marks the crossing of horizontal jack nsideIdx and
            // vertical jack msideIdx, and 0 otherwise; only used crossings are counted.
            void GenBit(CyConfigBitsSection s, int nsideIdx, int msideIdx, int bitIdx)
            {
                bool bit = pattern.IsMarked(nsideIdx, msideIdx);
                s.SetWord(bitIdx, (uint)(bit ? 1 : 0));
                if (bit)
                    ++used;
            }
            // Both branches make 128 GenBit calls with horizontal indices 0..95 and vertical
            // indices 0..15, and ADJ_LIST also holds 128 entries in total. The branches visit
            // crossings in different orders, so the reversed flag must match the table the pattern
            // was built from.
            if (!reversed)
            {
                // HVA order: word k holds the crossing named by the k-th call, so any reordering
                // changes the bitstream layout.
                GenBit(sec, 23, 2, idx++);GenBit(sec, 18, 6, idx++);GenBit(sec, 17, 0, idx++);GenBit(sec, 12, 4, idx++);GenBit(sec, 10, 6, idx++);
                GenBit(sec, 6, 2, idx++);GenBit(sec, 4, 4, idx++);GenBit(sec, 0, 0, idx++);GenBit(sec, 47, 4, idx++);GenBit(sec, 45, 0, idx++);
                GenBit(sec, 41, 2, idx++);GenBit(sec, 37, 6, idx++);GenBit(sec, 35, 0, idx++);GenBit(sec, 31, 4, idx++);GenBit(sec, 28, 6, idx++);
                GenBit(sec, 25, 2, idx++);GenBit(sec, 71, 6, idx++);GenBit(sec, 66, 2, idx++);GenBit(sec, 65, 4, idx++);GenBit(sec, 60, 0, idx++);
                GenBit(sec, 59, 2, idx++);GenBit(sec, 56, 6, idx++);GenBit(sec, 53, 0, idx++);GenBit(sec, 50, 4, idx++);GenBit(sec, 94, 0, idx++);
                GenBit(sec, 91, 4, idx++);GenBit(sec, 89, 6, idx++);GenBit(sec, 85, 2, idx++);GenBit(sec, 83, 4, idx++);GenBit(sec, 79, 0, idx++);
                GenBit(sec, 77, 2, idx++);GenBit(sec, 75, 6, idx++);GenBit(sec, 23, 3, idx++);GenBit(sec, 19, 7, idx++);GenBit(sec, 17, 1, idx++);
                GenBit(sec, 13, 5, idx++);GenBit(sec, 10, 7, idx++);GenBit(sec, 7, 3, idx++);GenBit(sec, 4, 5, idx++);GenBit(sec, 1, 1, idx++);
                GenBit(sec, 47, 5, idx++);GenBit(sec, 44, 1, idx++);GenBit(sec, 41, 3, idx++);GenBit(sec, 36, 7, idx++);GenBit(sec, 35, 1, idx++);
                GenBit(sec, 30, 5, idx++);GenBit(sec, 28, 7, idx++);GenBit(sec, 24, 3, idx++);GenBit(sec, 71, 7, idx++);GenBit(sec, 67, 3, idx++);
                GenBit(sec, 65, 5, idx++);GenBit(sec, 61, 1, idx++);GenBit(sec, 59, 3, idx++);GenBit(sec, 57, 7, idx++);GenBit(sec, 53, 1, idx++);
                GenBit(sec, 51, 5, idx++);GenBit(sec, 94, 1, idx++);GenBit(sec, 90, 5, idx++);GenBit(sec, 89, 7, idx++);GenBit(sec, 84, 3, idx++);
                GenBit(sec, 83, 5, idx++);GenBit(sec, 78, 1, idx++);GenBit(sec, 77, 3, idx++);GenBit(sec, 74, 7, idx++);GenBit(sec, 22, 10, idx++);
                GenBit(sec, 20, 14, idx++);GenBit(sec, 16, 8, idx++);GenBit(sec, 14, 12, idx++);GenBit(sec, 11, 14, idx++);GenBit(sec, 8, 10, idx++);
                GenBit(sec, 5, 12, idx++);GenBit(sec, 2, 8, idx++);GenBit(sec, 46, 12, idx++);GenBit(sec, 43, 8, idx++);GenBit(sec, 40, 10, idx++);
                GenBit(sec, 39, 14, idx++);GenBit(sec, 34, 8, idx++);GenBit(sec, 33, 12, idx++);GenBit(sec, 29, 14, idx++);GenBit(sec, 27, 10, idx++);
                GenBit(sec, 70, 14, idx++);GenBit(sec, 68, 10, idx++);GenBit(sec, 64, 12, idx++);GenBit(sec, 62, 8, idx++);GenBit(sec, 58, 10, idx++);
                GenBit(sec, 54, 14, idx++);GenBit(sec, 52, 8, idx++);GenBit(sec, 48, 12, idx++);GenBit(sec, 95, 8, idx++);GenBit(sec, 93, 12, idx++);
                GenBit(sec, 88, 14, idx++);GenBit(sec, 87, 10, idx++);GenBit(sec, 82, 12, idx++);GenBit(sec, 81, 8, idx++);GenBit(sec, 76, 10, idx++);
                GenBit(sec, 73, 14, idx++);GenBit(sec, 22, 11, idx++);GenBit(sec, 21, 15, idx++);GenBit(sec, 16, 9, idx++);GenBit(sec, 15, 13, idx++);
                GenBit(sec, 11, 15, idx++);GenBit(sec, 9, 11, idx++);GenBit(sec, 5, 13, idx++);GenBit(sec, 3, 9, idx++);GenBit(sec, 46, 13, idx++);
                GenBit(sec, 42, 9, idx++);GenBit(sec, 40, 11, idx++);GenBit(sec, 38, 15, idx++);GenBit(sec, 34, 9, idx++);GenBit(sec, 32, 13, idx++);
                GenBit(sec, 29, 15, idx++);GenBit(sec, 26, 11, idx++);GenBit(sec, 70, 15, idx++);GenBit(sec, 69, 11, idx++);GenBit(sec, 64, 13, idx++);
                GenBit(sec, 63, 9, idx++);GenBit(sec, 58, 11, idx++);GenBit(sec, 55, 15, idx++);GenBit(sec, 52, 9, idx++);GenBit(sec, 49, 13, idx++);
                GenBit(sec, 95, 9, idx++);GenBit(sec, 92, 13, idx++);GenBit(sec, 88, 15, idx++);GenBit(sec, 86, 11, idx++);GenBit(sec, 82, 13, idx++);
                GenBit(sec, 80, 9, idx++);GenBit(sec, 76, 11, idx++);GenBit(sec, 72, 15, idx++);
            }
            else
            {
                // HVB order, with vertical indices following ADJ_LIST_REVERSED. ADJ_LIST row 22
                // lists columns 10 and 11, while the calls here for row 22 use columns 4 and 5.
                GenBit(sec, 22, 4, idx++);GenBit(sec, 21, 0, idx++);GenBit(sec, 16, 6, idx++);GenBit(sec, 15, 2, idx++);GenBit(sec, 11, 0, idx++);
                GenBit(sec, 9, 4, idx++);GenBit(sec, 5, 2, idx++);GenBit(sec, 3, 6, idx++);GenBit(sec, 46, 2, idx++);GenBit(sec, 42, 6, idx++);
                GenBit(sec, 40, 4, idx++);GenBit(sec, 38, 0, idx++);GenBit(sec, 34, 6, idx++);GenBit(sec, 32, 2, idx++);GenBit(sec, 29, 0, idx++);
                GenBit(sec, 26, 4, idx++);GenBit(sec, 70, 0, idx++);GenBit(sec, 69, 4, idx++);GenBit(sec, 64, 2, idx++);GenBit(sec, 63, 6, idx++);
                GenBit(sec, 58, 4, idx++);GenBit(sec, 55, 0, idx++);GenBit(sec, 52, 6, idx++);GenBit(sec, 49, 2, idx++);GenBit(sec, 95, 6, idx++);
                GenBit(sec, 92, 2, idx++);GenBit(sec, 88, 0, idx++);GenBit(sec, 86, 4, idx++);GenBit(sec, 82, 2, idx++);GenBit(sec, 80, 6, idx++);
                GenBit(sec, 76, 4, idx++);GenBit(sec, 72, 0, idx++);GenBit(sec, 22, 5, idx++);GenBit(sec, 20, 1, idx++);GenBit(sec, 16, 7, idx++);
                GenBit(sec, 14, 3, idx++);GenBit(sec, 11, 1, idx++);GenBit(sec, 8, 5, idx++);GenBit(sec, 5, 3, idx++);GenBit(sec, 2, 7, idx++);
                GenBit(sec, 46, 3, idx++);GenBit(sec, 43, 7, idx++);GenBit(sec, 40, 5, idx++);GenBit(sec, 39, 1, idx++);GenBit(sec, 34, 7, idx++);
                GenBit(sec, 33, 3, idx++);GenBit(sec, 29, 1, idx++);GenBit(sec, 27, 5, idx++);GenBit(sec, 70, 1, idx++);GenBit(sec, 68, 5, idx++);
                GenBit(sec, 64, 3, idx++);GenBit(sec, 62, 7, idx++);GenBit(sec, 58, 5, idx++);GenBit(sec, 54, 1, idx++);GenBit(sec, 52, 7, idx++);
                GenBit(sec, 48, 3, idx++);GenBit(sec, 95, 7, idx++);GenBit(sec, 93, 3, idx++);GenBit(sec, 88, 1, idx++);GenBit(sec, 87, 5, idx++);
                GenBit(sec, 82, 3, idx++);GenBit(sec, 81, 7, idx++);GenBit(sec, 76, 5, idx++);GenBit(sec, 73, 1, idx++);GenBit(sec, 23, 12, idx++);
                GenBit(sec, 19, 8, idx++);GenBit(sec, 17, 14, idx++);GenBit(sec, 13, 10, idx++);GenBit(sec, 10, 8, idx++);GenBit(sec, 7, 12, idx++);
                GenBit(sec, 4, 10, idx++);GenBit(sec, 1, 14, idx++);GenBit(sec, 47, 10, idx++);GenBit(sec, 44, 14, idx++);GenBit(sec, 41, 12, idx++);
                GenBit(sec, 36, 8, idx++);GenBit(sec, 35, 14, idx++);GenBit(sec, 30, 10, idx++);GenBit(sec, 28, 8, idx++);GenBit(sec, 24, 12, idx++);
                GenBit(sec, 71, 8, idx++);GenBit(sec, 67, 12, idx++);GenBit(sec, 65, 10, idx++);GenBit(sec, 61, 14, idx++);GenBit(sec, 59, 12, idx++);
                GenBit(sec, 57, 8, idx++);GenBit(sec, 53, 14, idx++);GenBit(sec, 51, 10, idx++);GenBit(sec, 94, 14, idx++);GenBit(sec, 90, 10, idx++);
                GenBit(sec, 89, 8, idx++);GenBit(sec, 84, 12, idx++);GenBit(sec, 83, 10, idx++);GenBit(sec, 78, 14, idx++);GenBit(sec, 77, 12, idx++);
                GenBit(sec, 74, 8, idx++);GenBit(sec, 23, 13, idx++);GenBit(sec, 18, 9, idx++);GenBit(sec, 17, 15, idx++);GenBit(sec, 12, 11, idx++);
                GenBit(sec, 10, 9, idx++);GenBit(sec, 6, 13, idx++);GenBit(sec, 4, 11, idx++);GenBit(sec, 0, 15, idx++);GenBit(sec, 47, 11, idx++);
                GenBit(sec, 45, 15, idx++);GenBit(sec, 41, 13, idx++);GenBit(sec, 37, 9, idx++);GenBit(sec, 35, 15, idx++);GenBit(sec, 31, 11, idx++);
                GenBit(sec, 28, 9, idx++);GenBit(sec, 25, 13, idx++);GenBit(sec, 71, 9, idx++);GenBit(sec, 66, 13, idx++);GenBit(sec, 65, 11, idx++);
                GenBit(sec, 60, 15, idx++);GenBit(sec, 59, 13, idx++);GenBit(sec, 56, 9, idx++);GenBit(sec, 53, 15, idx++);GenBit(sec, 50, 11, idx++);
                GenBit(sec, 94, 15, idx++);GenBit(sec, 91, 11, idx++);GenBit(sec, 89, 9, idx++);GenBit(sec, 85, 13, idx++);GenBit(sec, 83, 11, idx++);
                GenBit(sec, 79, 15, idx++);GenBit(sec, 77, 13, idx++);GenBit(sec, 75, 9, idx++);
            }
            // Count of marked crossings among the 128 words written, from 0 to 128.
            return used;
        }

        #region ADJ_LIST

        /// <summary>
        /// Runs once before the type is first used; ADJ_LIST must be assigned before
        /// ReverseHVSwitch reads it.
        /// </summary>
        static CyPkHVSwitch()
        {
            // Row lengths repeat 1,1,1,1,2,2 over 16 groups, giving 96 rows and 128 entries; each
            // entry is a vertical-side column in 0..15.
            ADJ_LIST = new int[ROWS][]
            {
                new int[] { 0 },
                new int[] { 1 },
                new int[] { 8 },
                new int[] { 9 },
                new int[] { 4,5 },
                new int[] { 12,13 },
                new int[] { 2 },
                new int[] { 3 },
                new int[] { 10 },
                new int[] { 11 },
                new int[] { 6,7 },
                new int[] { 14,15 },
                new int[] { 4 },
                new int[] { 5 },
                new int[] { 12 },
                new int[] { 13 },
                new int[] { 8,9 },
                new int[] { 0,1 },
                new int[] { 6 },
                new int[] { 7 },
                new int[] { 14 },
                new int[] { 15 },
                new int[] { 10,11 },
                new int[] { 2,3 },
                new int[] { 3 },
                new int[] { 2 },
                new int[] { 11 },
                new int[] { 10 },
                new int[] { 6,7 },
                new int[] { 14,15 },
                new int[] { 5 },
                new int[] { 4 },
                new int[] { 13 },
                new int[] { 12 },
                new int[] { 8,9 },
                new int[] { 0,1 },
                new int[] { 7 },
                new int[] { 6 },
                new int[] { 15 },
                new int[] { 14 },
                new int[] { 10,11 },
                new int[] { 2,3 },
                new int[] { 9 },
                new int[] { 8 },
                new int[] { 1 },
                new int[] { 0 },
                new int[] { 12,13 },
                new int[] { 4,5 },
                new int[] { 12 },
                new int[] { 13 },
                new int[] { 4 },
                new int[] { 5 },
                new int[] { 8,9 },
                new int[] { 0,1 },
                new int[] { 14 },
                new int[] { 15 },
                new int[] { 6 },
                new int[] { 7 },
                new int[] { 10,11 },
                new int[] { 2,3 },
                new int[] { 0 },
                new int[] { 1 },
                new int[] { 8 },
                new int[] { 9 },
                new int[] { 12,13 },
                new int[] { 4,5 },
                new int[] { 2 },
                new int[] { 3 },
                new int[] { 10 },
                new int[] { 11 },
                new int[] { 14,15 },
                new int[] { 6,7 },
                new int[] { 15 },
                new int[] { 14 },
                new int[] { 7 },
                new int[] { 6 },
                new int[] { 10,11 },
                new int[] { 2,3 },
                new int[] { 1 },
                new int[] { 0 },
                new int[] { 9 },
                new int[] { 8 },
                new int[] { 12,13 },
                new int[] { 4,5 },
                new int[] { 3 },
                new int[] { 2 },
                new int[] { 11 },
                new int[] { 10 },
                new int[] { 14,15 },
                new int[] { 6,7 },
                new int[] { 5 },
                new int[] { 4 },
                new int[] { 13 },
                new int[] { 12 },
                new int[] { 0,1 },
                new int[] { 8,9 }
            };

            // Must follow the ADJ_LIST assignment above, since the reversal reads every row of it.
            ADJ_LIST_REVERSED = ReverseHVSwitch();
        }

        #endregion
    }
}
