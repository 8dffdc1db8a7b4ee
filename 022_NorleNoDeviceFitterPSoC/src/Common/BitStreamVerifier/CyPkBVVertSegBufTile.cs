/*
 * Groups a row of vertical segment buffers at one location, attaches them to slices of outside
 * vertical wires, and decodes their drive modes from a config bits section. The constructor
 * creates bufSize buffers. SetConnectableWiresTop and SetConnectableWiresBottom attach wires by
 * position. ProcessBitstream reads four words and builds a drive-down mask and a drive-up mask,
 * then sets each buffer's mode from its bit in both masks. Top tiles read the lower nibble of each
 * word; other tiles read the upper nibble with its bits reversed.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVVertSegBufTile : CyPkBVChipResource
    {
        //--------------------------------------------------------------------------------------------------------------
        #region Member Variables
        private CyPkBVVertSegBuf[] m_bufs;
        /// <summary>
        /// Chooses which nibble of each config word ProcessBitstream reads, and whether the
        /// nibble's bits are reversed.
        /// </summary>
        private bool m_isTop;
        #endregion Member Variables

        //--------------------------------------------------------------------------------------------------------------
        #region Constructor
        public CyPkBVVertSegBufTile(CyLocation location, string name, int bufSize, bool isTop, CyPkBVLog log)
            : base(location, name, log)
        {
            m_isTop = isTop;
            m_bufs = new CyPkBVVertSegBuf[bufSize];
            for (int i = 0; i < m_bufs.Length; ++ i)
            {
                // Buffers are named by index, so buffer 0 is "vbuf0" and buffer 3 is "vbuf3".
                string segName = string.Format("vbuf{0}", i);
                m_bufs[i] = new CyPkBVVertSegBuf(location, segName, log);
            }
        }
        #endregion Constructor

        //--------------------------------------------------------------------------------------------------------------
        #region Methods - public
        public void SetConnectableWiresTop(CyPkBVWire[] vwiresTop, int start, int end)
        {
            // Wire index i counts from start while buffer index n counts from zero, and end is
            // exclusive. For example, start=4 and end=8 connects vwiresTop[4..7] to buffers 0..3.
            // The value end - start must not exceed the buffer count.
            int n = 0;
            for (int i = start; i < end; ++ i)
            {
                m_bufs[n].ConnectToTopWire(vwiresTop[i]);
                n++;
            }
        }

        public void SetConnectableWiresBottom(CyPkBVWire[] vwiresBottom, int start, int end)
        {
            // This uses the same mapping as the top side: vwiresBottom[start] goes to buffer 0,
            // and end is exclusive.
            int n = 0;
            for (int i = start; i < end; ++i)
            {
                m_bufs[n].ConnectToBottomWire(vwiresBottom[i]);
                n++;
            }
        }

        /// <summary>
        /// Each buffer's Mode setter also updates that buffer's segment wire, so every wire in the
        /// tile gets the same mode.
        /// </summary>
        public void SetMode(CyPkBVSegBufMode mode)
        {
            for (int i = 0; i < m_bufs.Length; ++i)
            {
                m_bufs[i].Mode = mode;
            }
        }
        #endregion Methods - public

        //--------------------------------------------------------------------------------------------------------------
        #region Property Implementation
        public CyPkBVSegBuf[] SegBuffers
        {
            get { return m_bufs; }
        }

        public void ProcessBitstream(CyConfigBitsSection section,
                                     int driveDownOffset1, int driveUpOffset1,
                                     int driveDownOffset2, int driveUpoffset2,
                                     out CyErr err)
        {
            // The err value is set to Ok here and not changed later in this method.
            err = CyErr.Ok;
            int modeDown;
            int modeUp;

            if (m_isTop)
            {
                // For a top tile, the lower nibbles of the words at the two drive-down offsets are
                // merged by CombineNibbles into one drive-down mask.
                int lowerNibble = (int)section.GetWord(driveDownOffset1);
                lowerNibble = CyPkBVBitUtility.GetLowerNibble(lowerNibble);
                int lowerNibble2 = (int)section.GetWord(driveDownOffset2);
                lowerNibble2 = CyPkBVBitUtility.GetLowerNibble(lowerNibble2);
                modeDown = CyPkBVBitUtility.CombineNibbles(lowerNibble, lowerNibble2);

                // The drive-up mask is built the same way from the two drive-up offsets.
                lowerNibble = (int)section.GetWord(driveUpOffset1);
                lowerNibble = CyPkBVBitUtility.GetLowerNibble(lowerNibble);
                lowerNibble2 = (int)section.GetWord(driveUpoffset2);
                lowerNibble2 = CyPkBVBitUtility.GetLowerNibble(lowerNibble2);
                modeUp = CyPkBVBitUtility.CombineNibbles(lowerNibble, lowerNibble2);
            }
            else
            {
                // For a non-top tile, each word's upper nibble is taken and its bit order reversed
                // before the two nibbles are combined into the drive-down mask.
                int upperNibble = (int)section.GetWord(driveDownOffset1);
                upperNibble = CyPkBVBitUtility.GetUpperNibble(upperNibble);
                upperNibble = CyPkBVBitUtility.ReverseNibble(upperNibble);
                int upperNibble2 = (int)section.GetWord(driveDownOffset2);
                upperNibble2 = CyPkBVBitUtility.GetUpperNibble(upperNibble2);
                upperNibble2 = CyPkBVBitUtility.ReverseNibble(upperNibble2);
                modeDown = CyPkBVBitUtility.CombineNibbles(upperNibble, upperNibble2);

                // The drive-up mask for a non-top tile is built the same way: upper nibble,
                // reversed, then combined.
                upperNibble = (int)section.GetWord(driveUpOffset1);
                upperNibble = CyPkBVBitUtility.GetUpperNibble(upperNibble);
                upperNibble = CyPkBVBitUtility.ReverseNibble(upperNibble);
                upperNibble2 = (int)section.GetWord(driveUpoffset2);
                upperNibble2 = CyPkBVBitUtility.GetUpperNibble(upperNibble2);
                upperNibble2 = CyPkBVBitUtility.ReverseNibble(upperNibble2);
                modeUp = CyPkBVBitUtility.CombineNibbles(upperNibble, upperNibble2);
            }

            // Bit i of each mask controls buffer i. For example, if bit 2 is 1 in modeDown and 0
            // in modeUp, vbuf2 becomes DriveDown; if bit 2 is 1 in both masks, SetMode makes it
            // Invalid.
            for (int i = 0; i < m_bufs.Length; ++i)
            {
                bool isDriveDown = CyPkBVBitUtility.GetBit(modeDown, i);
                bool isDriveUp = CyPkBVBitUtility.GetBit(modeUp, i);

                m_bufs[i].SetMode(isDriveUp, isDriveDown);
                // Buffers left Off are not logged. An Invalid buffer is logged as a warning, and
                // any other mode is logged as info.
                if (m_bufs[i].Mode != CyPkBVSegBufMode.Off)
                {
                    string s = string.Format(CyPkBVResource.VSBufferWithMode,
                                   m_bufs[i].Name,
                                   m_bufs[i].Mode.ToString());
                    if (m_bufs[i].Mode == CyPkBVSegBufMode.Invalid)
                        Log.WriteWarning(s);
                    else
                        Log.WriteInfo(s);
                }
            }
        }
        #endregion Property Implementation
    }
}
