/*
 * Defines an abstract switch box for a horizontal channel. Its jacks are the subclass's local-bus
 * jacks, followed by one jack per channel track. Initialize wires those channel jacks to the
 * channel's wires at this box's column, and CreateJacks builds a CySwitchPattern over all the
 * jacks from the fixed ADJ_LIST table. SwitchPattern stays null until CreateJacks has run, so
 * GeneratePhysicalBitstream needs it to have run first. Encoding packs the pattern into a 128-byte
 * section as 8 × 4 blocks, each 16 m-side by 24 n-side jacks, choosing one of four bit layouts per
 * block. Static helpers map a switch row and column to a hardware number, returning -1 for
 * anything out of range.
 */
using System;

using NorleNo.Common.Db.DeviceDb.Arch;

using NorleNo.Device.FitterPSoC.Common.BitStream;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    abstract class CyPkHozChanSwitch : CySwitchBox, ICyPhysicalBitstreamGenerator
    {
        /// <summary>
        /// Fixed table of 96 rows, each holding 8 or 12 indices between 0 and 127; CreateJacks
        /// passes it unchanged to every CySwitchPattern this class builds.
        /// </summary>
        internal static readonly int[][] ADJ_LIST = new int[][] {
            new int[]{0, 1, 30, 31, 32, 33, 62, 63, 64, 95, 96, 127},
            new int[]{8, 9, 22, 23, 40, 41, 54, 55, 65, 94, 97, 126},
            new int[]{0, 31, 32, 63, 72, 87, 104, 119},
            new int[]{1, 30, 33, 62, 73, 86, 105, 118},
            new int[]{8, 23, 40, 55, 64, 65, 94, 95, 96, 97, 126, 127},
            new int[]{9, 22, 41, 54, 72, 73, 86, 87, 104, 105, 118, 119},
            new int[]{2, 3, 28, 29, 34, 35, 60, 61, 66, 93, 98, 125},
            new int[]{10, 11, 20, 21, 42, 43, 52, 53, 67, 92, 99, 124},
            new int[]{2, 29, 34, 61, 74, 85, 106, 117},
            new int[]{3, 28, 35, 60, 75, 84, 107, 116},
            new int[]{10, 21, 42, 53, 66, 67, 92, 93, 98, 99, 124, 125},
            new int[]{11, 20, 43, 52, 74, 75, 84, 85, 106, 107, 116, 117},
            new int[]{4, 5, 26, 27, 36, 37, 58, 59, 68, 91, 100, 123},
            new int[]{12, 13, 18, 19, 44, 45, 50, 51, 69, 90, 101, 122},
            new int[]{4, 27, 36, 59, 76, 83, 108, 115},
            new int[]{5, 26, 37, 58, 77, 82, 109, 114},
            new int[]{12, 19, 44, 51, 68, 69, 90, 91, 100, 101, 122, 123},
            new int[]{13, 18, 45, 50, 76, 77, 82, 83, 108, 109, 114, 115},
            new int[]{6, 7, 24, 25, 38, 39, 56, 57, 70, 89, 102, 121},
            new int[]{14, 15, 16, 17, 46, 47, 48, 49, 71, 88, 103, 120},
            new int[]{6, 25, 38, 57, 78, 81, 110, 113},
            new int[]{7, 24, 39, 56, 79, 80, 111, 112},
            new int[]{14, 17, 46, 49, 70, 71, 88, 89, 102, 103, 120, 121},
            new int[]{15, 16, 47, 48, 78, 79, 80, 81, 110, 111, 112, 113},
            new int[]{0, 16, 17, 47, 62, 63, 79, 95, 110, 111, 126, 127},
            new int[]{1, 24, 25, 46, 54, 55, 78, 94, 102, 103, 118, 119},
            new int[]{8, 16, 39, 63, 71, 87, 111, 127},
            new int[]{9, 17, 38, 62, 70, 86, 110, 126},
            new int[]{0, 1, 24, 46, 47, 55, 78, 79, 94, 95, 103, 119},
            new int[]{8, 9, 25, 38, 39, 54, 70, 71, 86, 87, 102, 118},
            new int[]{2, 18, 19, 45, 60, 61, 77, 93, 108, 109, 124, 125},
            new int[]{3, 26, 27, 44, 52, 53, 76, 92, 100, 101, 116, 117},
            new int[]{10, 18, 37, 61, 69, 85, 109, 125},
            new int[]{11, 19, 36, 60, 68, 84, 108, 124},
            new int[]{2, 3, 26, 44, 45, 53, 76, 77, 92, 93, 101, 117},
            new int[]{10, 11, 27, 36, 37, 52, 68, 69, 84, 85, 100, 116},
            new int[]{4, 20, 21, 43, 58, 59, 75, 91, 106, 107, 122, 123},
            new int[]{5, 28, 29, 42, 50, 51, 74, 90, 98, 99, 114, 115},
            new int[]{12, 20, 35, 59, 67, 83, 107, 123},
            new int[]{13, 21, 34, 58, 66, 82, 106, 122},
            new int[]{4, 5, 28, 42, 43, 51, 74, 75, 90, 91, 99, 115},
            new int[]{12, 13, 29, 34, 35, 50, 66, 67, 82, 83, 98, 114},
            new int[]{6, 22, 23, 41, 56, 57, 73, 89, 104, 105, 120, 121},
            new int[]{7, 30, 31, 40, 48, 49, 72, 88, 96, 97, 112, 113},
            new int[]{14, 22, 33, 57, 65, 81, 105, 121},
            new int[]{15, 23, 32, 56, 64, 80, 104, 120},
            new int[]{6, 7, 30, 40, 41, 49, 72, 73, 88, 89, 97, 113},
            new int[]{14, 15, 31, 32, 33, 48, 64, 65, 80, 81, 96, 112},
            new int[]{14, 15, 30, 31, 47, 63, 64, 94, 95, 110, 111, 112},
            new int[]{6, 7, 22, 23, 46, 62, 65, 86, 87, 102, 103, 113},
            new int[]{15, 31, 39, 55, 72, 95, 111, 120},
            new int[]{14, 30, 38, 54, 73, 94, 110, 121},
            new int[]{7, 23, 46, 47, 62, 63, 64, 65, 87, 103, 112, 113},
            new int[]{6, 22, 38, 39, 54, 55, 72, 73, 86, 102, 120, 121},
            new int[]{12, 13, 28, 29, 45, 61, 66, 92, 93, 108, 109, 114},
            new int[]{4, 5, 20, 21, 44, 60, 67, 84, 85, 100, 101, 115},
            new int[]{13, 29, 37, 53, 74, 93, 109, 122},
            new int[]{12, 28, 36, 52, 75, 92, 108, 123},
            new int[]{5, 21, 44, 45, 60, 61, 66, 67, 85, 101, 114, 115},
            new int[]{4, 20, 36, 37, 52, 53, 74, 75, 84, 100, 122, 123},
            new int[]{10, 11, 26, 27, 43, 59, 68, 90, 91, 106, 107, 116},
            new int[]{2, 3, 18, 19, 42, 58, 69, 82, 83, 98, 99, 117},
            new int[]{11, 27, 35, 51, 76, 91, 107, 124},
            new int[]{10, 26, 34, 50, 77, 90, 106, 125},
            new int[]{3, 19, 42, 43, 58, 59, 68, 69, 83, 99, 116, 117},
            new int[]{2, 18, 34, 35, 50, 51, 76, 77, 82, 98, 124, 125},
            new int[]{8, 9, 24, 25, 41, 57, 70, 88, 89, 104, 105, 118},
            new int[]{0, 1, 16, 17, 40, 56, 71, 80, 81, 96, 97, 119},
            new int[]{9, 25, 33, 49, 78, 89, 105, 126},
            new int[]{8, 24, 32, 48, 79, 88, 104, 127},
            new int[]{1, 17, 40, 41, 56, 57, 70, 71, 81, 97, 118, 119},
            new int[]{0, 16, 32, 33, 48, 49, 78, 79, 80, 96, 126, 127},
            new int[]{14, 15, 16, 32, 62, 63, 78, 79, 95, 96, 97, 112},
            new int[]{6, 7, 17, 33, 54, 55, 70, 71, 94, 104, 105, 113},
            new int[]{15, 24, 40, 63, 79, 87, 96, 120},
            new int[]{14, 25, 41, 62, 78, 86, 97, 121},
            new int[]{7, 16, 17, 32, 33, 55, 71, 94, 95, 104, 112, 113},
            new int[]{6, 24, 25, 40, 41, 54, 70, 86, 87, 105, 120, 121},
            new int[]{12, 13, 18, 34, 60, 61, 76, 77, 93, 98, 99, 114},
            new int[]{4, 5, 19, 35, 52, 53, 68, 69, 92, 106, 107, 115},
            new int[]{13, 26, 42, 61, 77, 85, 98, 122},
            new int[]{12, 27, 43, 60, 76, 84, 99, 123},
            new int[]{5, 18, 19, 34, 35, 53, 69, 92, 93, 106, 114, 115},
            new int[]{4, 26, 27, 42, 43, 52, 68, 84, 85, 107, 122, 123},
            new int[]{10, 11, 20, 36, 58, 59, 74, 75, 91, 100, 101, 116},
            new int[]{2, 3, 21, 37, 50, 51, 66, 67, 90, 108, 109, 117},
            new int[]{11, 28, 44, 59, 75, 83, 100, 124},
            new int[]{10, 29, 45, 58, 74, 82, 101, 125},
            new int[]{3, 20, 21, 36, 37, 51, 67, 90, 91, 108, 116, 117},
            new int[]{2, 28, 29, 44, 45, 50, 66, 82, 83, 109, 124, 125},
            new int[]{8, 9, 22, 38, 56, 57, 72, 73, 89, 102, 103, 118},
            new int[]{0, 1, 23, 39, 48, 49, 64, 65, 88, 110, 111, 119},
            new int[]{9, 30, 46, 57, 73, 81, 102, 126},
            new int[]{8, 31, 47, 56, 72, 80, 103, 127},
            new int[]{1, 22, 23, 38, 39, 49, 65, 88, 89, 110, 118, 119},
            new int[]{0, 30, 31, 46, 47, 48, 64, 80, 81, 111, 126, 127},
        };

        /// <summary>
        /// Bounds both the column count accepted by the P35 lookup and the number of 16-jack m-side
        /// blocks written by EncodeSwitchPattern; 8 × 16 bytes fills the 128-byte section.
        /// </summary>
        private const int MAX_COLS = 8;
        /// <summary>
        /// Two rows, selected by the location's row, and eight entries per row, selected by the
        /// reversed column index that GetHVCHardwareNumberInternalP35 computes.
        /// </summary>
        private static readonly int[,] HV_SWITCH_LOOKUP_TBL_OLD = new int[,]
        {
            {4, 5, 6, 7, 12, 13, 14, 15}, 
            {0, 1, 2, 3, 8, 9, 10, 11}
        };
        /// <summary>
        /// Channel whose TrackCount sets how many channel jacks exist and which the box wires into.
        /// </summary>
        private CyPkBus m_channel;
        /// <summary>
        /// Set only in CreateJacks; null before that.
        /// </summary>
        private CySwitchPattern m_switchPattern;
        /// <summary>
        /// Its return value is used in WireUpChannel as the owned-jack index of channel track 0.
        /// </summary>
        protected abstract int WireUpLocalBus();
        /// <summary>
        /// Its return value becomes the id of the first channel jack and is passed to
        /// CySwitchPattern as its second argument.
        /// </summary>
        protected abstract int CreateLocalBusJacks();
        protected abstract string GetBitstreamName();
        protected abstract CyBlockElement GetBlockElement();
        
        /// <summary>
        /// Only stores the channel; no jacks are created or wired here.
        /// </summary>
        public CyPkHozChanSwitch(CyHod owner, ICyPkHChanSwitchLocation loc, string boxName, CyPkBus channel)
            : base(owner, (CyLocation)loc, boxName)
        {
            m_channel = channel;
        }

        /// <summary>
        /// Returns null if CreateJacks has not yet run.
        /// </summary>
        public override CySwitchPattern SwitchPattern
        {
            get
            {
                return m_switchPattern;
            }
        }

        /// <summary>
        /// Casts back the location that the base constructor stored from the loc argument.
        /// </summary>
        public ICyPkHChanSwitchLocation Location
        {
            get
            {
                return (ICyPkHChanSwitchLocation) m_location;
            }
        }

        /// <summary>
        /// Local-bus wiring runs before channel wiring because its return value tells WireUpChannel
        /// where the channel jacks begin.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            int jackBase = WireUpLocalBus();
            WireUpChannel(jackBase);
        }

        /// <summary>
        /// The channel jacks are the last TrackCount owned jacks. For example, with 20 owned jacks
        /// and 4 tracks, the first channel jack is at 16, so idx 2 returns the jack at 18; idx
        /// values of TrackCount or more give null.
        /// </summary>
        public CyJack GetNSideJack(int idx)
        {
            if (idx < m_channel.TrackCount)
            {
                int first = OwnedJackCount - m_channel.TrackCount;
                int loc = first + idx;
                return GetOwnedJackAt(loc);
            }
            return null;
        }


        /// <summary>
        /// M-side jacks are every owned jack before the channel jacks; an idx at or past that
        /// boundary gives null.
        /// </summary>
        public CyJack GetMSideJack(int idx)
        {
            if (idx < OwnedJackCount - m_channel.TrackCount)
            {
                return GetOwnedJackAt(idx);
            }
            return null;
        }

        /// <summary>
        /// Connects owned jacks jackBase through jackBase + TrackCount - 1 to the channel's wires
        /// at this box's column, one jack per track.
        /// </summary>
        private void WireUpChannel(int jackBase)
        {
            // Wire up the hchannel allow this box to drive it.
            int colNum = 0;
            switch (m_channel.Type)
            {
                case CyPkBus.BusType.HCHAN:
                    // The column offset scales by track count. For example, ColId 3 with 4 tracks
                    // gives 12.
                    colNum = Location.ColId * m_channel.TrackCount;
                    break;
                // Any other bus type raises an assertion and leaves colNum at 0.
                default:
                    System.Diagnostics.Trace.Assert(false, "Unexpected bus type encountered.");
                    break;
            }
            // The same vector is handed to every GetIntersectWire call in the loop rather than a
            // fresh one per track.
            CyVector<CyWire> tracks = new CyVector<CyWire>();
            for (int i = 0; i < m_channel.TrackCount; i++)
            {
                CyWire track = m_channel.GetIntersectWire(i, colNum, tracks);
                CyJack jack = GetOwnedJackAt(i + jackBase);
                jack.ConnectToWire(track);
            }
        }

        /// <summary>
        /// Local-bus jacks are created first so their returned count sets where channel jack ids
        /// start; the pattern is built only after both groups exist.
        /// </summary>
        protected override void CreateJacks()
        {
            int start = CreateLocalBusJacks();
            // Despite its name, mSideJackIds receives the channel track count returned by
            // CreateChannelJacks.
            int mSideJackIds = CreateChannelJacks(start);
            m_switchPattern = new CySwitchPattern(mSideJackIds, start, ADJ_LIST);
        }

        /// <summary>
        /// Creates one INOUT jack per track, with ids starting at the given value and names
        /// channel_inout_0 upward. Each jack gets this box as owner and is not stored here. Returns
        /// the number of jacks created.
        /// </summary>
        private int CreateChannelJacks(int mSideJackIds)
        {
            int cnt = m_channel.TrackCount;
            for (int i = 0; i < cnt; ++i)
            {
                new CyJack(this, CyDirection.INOUT, mSideJackIds + i, "channel_inout_" + i);
            }

            return cnt;
        }

        public static int GetHVCHardwareNumber(byte row, byte col, NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice device)
        {
            // Wraps the row and column in a location whose other fields are fixed, so both
            // overloads share one lookup.
            CyPkDsiSwitchLocation loc = new CyPkDsiSwitchLocation(0, row, col, 255);
            return GetHVCHardwareNumber(loc, device);
        }

        public static int GetHVCHardwareNumber(CyPkDsiSwitchLocation location, NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice device)
        {
            // Uses the larger of the two column counts. For example, 4 UDB columns and 6 DSI
            // columns give 6.
            int numCols = Math.Max(device.DeviceParams.UDBColumnsInChop, device.DeviceParams.NumDSIColumns);

            // P35 devices use the fixed table; all other devices use the arithmetic mapping.
            if (NorleNo.Common.Db.DeviceDb.Catalog.CyDcUtils.IsP35(device))
            {
                return GetHVCHardwareNumberInternalP35(location, numCols);
            }
            else
            {
                return GetHVCHardwareNumberInternalP4(location, numCols);
            }
        }

        /// <summary>
        /// Returns -1 if numCols exceeds 8, the column is outside 0..numCols-1, or the row is
        /// outside the table's two rows.
        /// </summary>
        internal static int GetHVCHardwareNumberInternalP35(CyPkDsiSwitchLocation location, int numCols)
        {
            int row = location.RowId;
            int col = location.ColId;
            if (numCols > MAX_COLS)
            {
                return -1;
            }
            if ((col < 0) || (col >= numCols))
            {
                return -1;
            }
            if ((row < 0) || (row >= HV_SWITCH_LOOKUP_TBL_OLD.GetLength(0)))
            {
                return -1;
            }
            // Columns are counted from the right. For example, numCols 4 and col 1 give idx 2, so
            // row 0 reads table entry [0,2], which is 6.
            int idx = numCols - col - 1;
            return HV_SWITCH_LOOKUP_TBL_OLD[row, idx];
        }

        /// <summary>
        /// Accepts only 2, 4, 6 or 8 columns. Row 0 maps to numCols + idx and row 1 to idx, so
        /// results fall in 0..2*numCols-1. For example, numCols 6 and col 1 give idx 4, so row 0
        /// returns 10 and row 1 returns 4.
        /// </summary>
        internal static int GetHVCHardwareNumberInternalP4(CyPkDsiSwitchLocation location, int numCols)
        {
            int row = location.RowId;
            int col = location.ColId;
            switch (numCols)
            {
                case 2:
                case 4:
                case 6:
                case 8:
                    if ((col < 0) || (col >= numCols))
                    {
                        return -1;
                    }
                    int idx = numCols - col - 1;
                    switch (row)
                    {
                        case 0:
                            return numCols + idx;
                        case 1:
                            return idx;
                        default:
                            return -1;
                    }
            }
            // If the columns are not 2, 4, 6, or 8 we currently assume some error condition.
            return -1;
        }

        /// <summary>
        /// Encodes one block of 16 m-side by 24 n-side jacks into four bytes at pos, pos+4, pos+8
        /// and pos+12. Connections at the block's first crossing, the one after it, and column
        /// offset 14 select one of four bit layouts. Each call advances pos by one, so the four
        /// calls per m-side block interleave to fill 16 consecutive bytes.
        /// </summary>
        private static void GetBlockBitstream(CySwitchPattern pattern, int i, int j, CyConfigBitsSection sec, ref int pos)
        {
            // i selects the m-side block and j the n-side block, so jack bases step by 16 and 24.
            int msideJack = i * 16;
            int nsideJack = j * 24;
            if (pattern.IsConnection(nsideJack, msideJack))
            {
                if (pattern.IsConnection(nsideJack, msideJack + 1))
                {
                    rotatedBS(pattern, msideJack, nsideJack, sec, pos);
                }
                else
                {
                    normalBS(pattern, msideJack, nsideJack, sec, pos);
                }
            }
            else if (pattern.IsConnection(nsideJack, msideJack + 14))
            {
                flipxBS(pattern, msideJack, nsideJack, sec, pos);
            }
            else
            {
                flipyBS(pattern, msideJack, nsideJack, sec, pos);
            }
            // Need to incr position count every iter.
            pos = pos + 1;
        }

        /// <summary>
        /// Each pair is an offset of (n-side row, m-side column) within a 6 × 16 sub-block. Four
        /// sub-blocks step n-side by 6 and m-side by +2, filling bits 0–1, 2–3, 4–5 and 6–7 of each
        /// byte.
        /// </summary>
        private static void normalBS(CySwitchPattern pattern, int msideJack, int nsideJack, CyConfigBitsSection sec, int pos)
        {
            int[,] dataPos = new int[,]{{0, 0}, //(0,0)
				                        {4, 0}, //(4,0)
				                        {1, 1}, //(1,1)
				                        {4, 1}, //(4,1)
				                        {2, 8}, //(2,8)
				                        {5, 8}, //(5,8)
				                        {3, 9}, //(3,9)
				                        {5, 9} };  //(5,9)
            for (int numBlocks = 0; numBlocks < 4; numBlocks++)
            {
                int rowStart = numBlocks * 6;
                int colStart = numBlocks * 2;
                int bitStart = numBlocks * 2;
                FillInBlock(pattern, msideJack, nsideJack, sec, pos, dataPos, rowStart, colStart, bitStart);
            }
        }

        /// <summary>
        /// Entry i is written to byte pos + (i / 2) × 4 at bit bitStart + i % 2, so eight entries
        /// fill two bits in each of four bytes. For example, in sub-block 1 of normalBS, entry 0
        /// sets bit 2 of byte pos from IsMarked(n + 6, m + 2).
        /// </summary>
        private static void FillInBlock(CySwitchPattern pattern, int msideJack, int nsideJack, CyConfigBitsSection sec, int pos, int[,] bytePos, int rowStart, int colStart, int bitStart)
        {
            for (int i = 0; i < (bytePos.Length / 2); i++)
            {
                int row = (i / 2);
                int col = (i % 2);
                sec.SetBit(pos + (row * 4), bitStart + col, pattern.IsMarked(nsideJack + rowStart + bytePos[i, 0], msideJack + colStart + bytePos[i, 1]));
            }
        }

        /// <summary>
        /// Same scheme as normalBS, but the m-side step is -2, so the base offsets 6, 7, 14 and 15
        /// move down to 0, 1, 8 and 9 by sub-block 3. For example, entry 0 in sub-block 3 reads
        /// IsMarked(n + 21, m + 0).
        /// </summary>
        private static void flipyBS(CySwitchPattern pattern, int msideJack, int nsideJack, CyConfigBitsSection sec, int pos)
        {
            int[,] dataPos = new int[,]{{3, 6}, //(3,6)
				                        {5, 6}, //(5,6)
				                        {2, 7}, //(2,7)
				                        {5, 7}, //(5,7)
				                        {1, 14}, //(1,14)
				                        {4, 14}, //(4,14)
				                        {0, 15}, //(0,15)
				                        {4, 15}}; //(4,15)
            for (int numBlocks = 0; numBlocks < 4; numBlocks++)
            {
                int rowStart = numBlocks * 6;
                int colStart = numBlocks * -2;
                int bitStart = numBlocks * 2;
                FillInBlock(pattern, msideJack, nsideJack, sec, pos, dataPos, rowStart, colStart, bitStart);
            }
        }

        /// <summary>
        /// Uses the same negative m-side stepping as flipyBS, with its own offset table.
        /// </summary>
        private static void flipxBS(CySwitchPattern pattern, int msideJack, int nsideJack, CyConfigBitsSection sec, int pos)
        {
            int[,] dataPos = new int[,]{{1, 6}, //(1,6)
				                        {5, 6}, //(5,6)
				                        {1, 7}, //(1,7)
				                        {4, 7}, //(4,7)
				                        {0, 14}, //(0,14)
				                        {3, 14}, //(3,14)
				                        {0, 15}, //(0,15)
				                        {2, 15} };  //(2,15)
            for (int numBlocks = 0; numBlocks < 4; numBlocks++)
            {
                int rowStart = numBlocks * 6;
                int colStart = numBlocks * -2;
                int bitStart = numBlocks * 2;
                FillInBlock(pattern, msideJack, nsideJack, sec, pos, dataPos, rowStart, colStart, bitStart);
            }
        }

        /// <summary>
        /// Uses the same +2 m-side stepping as normalBS, with offsets chosen when both of the
        /// block's first two crossings connect.
        /// </summary>
        private static void rotatedBS(CySwitchPattern pattern, int msideJack, int nsideJack, CyConfigBitsSection sec, int pos)
        {
            int[,] dataPos3349 = new int[,]{{0, 0}, //(0,0)
				                            {2, 0}, //(2,0)
				                            {0, 1}, //(0,1)
				                            {3, 1}, //(3,1)
				                            {1, 8}, //(1,8)
				                            {4, 8}, //(4,8)
				                            {1, 9}, //(1,9)
				                            {5, 9} };  //(5,9)
            for (int numBlocks = 0; numBlocks < 4; numBlocks++)
            {
                int rowStart = numBlocks * 6;
                int colStart = numBlocks * 2;
                int bitStart = numBlocks * 2;
                FillInBlock(pattern, msideJack, nsideJack, sec, pos, dataPos3349, rowStart, colStart, bitStart);
            }
        }

        /// <summary>
        /// Returns a container holding a single 128-byte section of 8-bit words named and placed by
        /// the subclass; SwitchPattern must already be set by CreateJacks.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits data = new CyConfigBits();
            CyBlockElement blockElement = GetBlockElement();
            // The 128-byte size matches the 8 m-side blocks × 16 bytes that EncodeSwitchPattern
            // writes.
            CyConfigBitsSection sect = new CyConfigBitsSection(GetBitstreamName(), blockElement,
                CyDevSection.HIERARCHICAL_SECTION, NorleNo.Common.Db.DeviceDb.Arch.ConfigBitsWordSize.BIT_8,
                128, this);
            EncodeSwitchPattern(SwitchPattern, sect);
            data.Append(sect);
            return (data);
        }

        /// <summary>
        /// Writes the crossings the pattern marks into a 128-byte section, in the layout the
        /// bitstream verifier reads back.
        /// </summary>
        internal static void EncodeSwitchPattern(CySwitchPattern pattern, CyConfigBitsSection sect)
        {
            // Each m-side block owns bytes msideaddr × 16 through msideaddr × 16 + 15 of the
            // section.
            for (int msideaddr = 0; msideaddr < MAX_COLS; msideaddr++)
            {
                int pos = msideaddr * 16;
                // Four n-side blocks of 24 jacks cover n-side offsets 0 to 95, one per increment
                // of pos.
                for (int nsideaddr = 0; nsideaddr < 4; nsideaddr++)
                {
                    GetBlockBitstream(pattern, msideaddr, nsideaddr, sect, ref pos);
                }
            }
        }
    }
}
