/*
 * Models horizontal segment buffers for the bitstream verifier and sets their drive direction from
 * configuration bits. Each CyPkBVHorizSegBuf owns a middle segbuf wire that is joined to a left
 * wire and a right wire. Its Mode setter copies the mode onto that middle wire, whose propagation
 * override reads the mode to decide whether a signal crosses. CyPkBVHorizSegBufTile builds bufSize
 * segbufs, links their outer wires to the caller's horizontal wire arrays, and reads two bits per
 * segbuf in ProcessBitstream to choose each mode.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;

using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// The base class of segbufs that has two wires, one to the left and the
    /// other to the right of the segbuf.
    /// </summary>
    internal class CyPkBVSegBuf : CyPkBVChipResource
    {
        #region Members

        /// <summary>
        /// These fields are left at their defaults here. Subclasses such as CyPkBVHorizSegBuf
        /// create m_wire1 and m_wire2 in their own initialisation.
        /// </summary>
        protected CyPkBVSegBufMode m_mode;
        protected CyPkBVWire m_wire1;
        protected CyPkBVWire m_wire2;

        #endregion

        #region Creators

        public CyPkBVSegBuf(CyLocation location, string name, CyPkBVLog log) :
            base(location, name, log)
        {
        }
        #endregion

        #region Properties 

        public virtual CyPkBVSegBufMode Mode
        {
            get { return m_mode; }
            set { m_mode = value; }
        }



        #endregion

    }

    internal class CyPkBVHorizSegBuf : CyPkBVSegBuf
    {
        #region Members

        private CyPkBVHorizSegBufWire m_segWire;

        #endregion

        #region Creators

        public CyPkBVHorizSegBuf(CyLocation location, string name,
            CyPkBVLog log) : base(location, name, log)
        {
            Init(name, log);
        }

        private void Init(string name, CyPkBVLog log)
        {
            m_segWire = new CyPkBVHorizSegBufWire(this, name, log);
            // The positions matter. When an outer wire passes a signal on, its Position arrives at
            // the segbuf wire as fromWirePosition. From Left, the signal crosses only under
            // DriveRight; from Right, only under DriveLeft.
            m_wire1 = new CyPkBVWire(this, "left_wire", log);
            m_wire1.Position = CyPkBVRelativePosition.Left;
            m_wire2 = new CyPkBVWire(this, "right_wire", log);
            m_wire2.Position = CyPkBVRelativePosition.Right;

            // Connect links the wires both ways, so a signal from either outer wire reaches the
            // segbuf wire, and the segbuf wire can reach both outer wires.
            m_segWire.Connect(m_wire1);
            m_segWire.Connect(m_wire2);
        }

        #endregion

        #region Properties

        public CyPkBVWire LeftWire
        {
            get { return m_wire1; }
        }

        public CyPkBVWire RightWire
        {
            get { return m_wire2; }
        }
        #endregion

        #region Callable Methods

        public void ConnectToRightWire(CyPkBVWire wire)
        {
            RightWire.Connect(wire);
        }

        public void ConnectToLeftWire(CyPkBVWire wire)
        {
            LeftWire.Connect(wire);
        }

        public void SetMode(bool isDriveLeft, bool isDriveRight)
        {
            // Both drive bits set gives Invalid, which the segbuf wire logs as an error but still
            // propagates. Neither bit set gives Off, under which the horizontal segbuf wire passes
            // nothing on.
            if (isDriveRight && isDriveLeft)
                Mode = CyPkBVSegBufMode.Invalid;
            else if (isDriveRight)
                Mode = CyPkBVSegBufMode.DriveRight;
            else if (isDriveLeft)
                Mode = CyPkBVSegBufMode.DriveLeft;
            else //Default is OFF
                Mode = CyPkBVSegBufMode.Off;
        }

        #endregion


        public override CyPkBVSegBufMode Mode
        {
            get
            {
                return base.Mode;
            }
            set
            {
                // This keeps the segbuf wire's mode in step with the segbuf, because propagation
                // reads the wire's Mode rather than this one.
                base.Mode = value;
                m_segWire.Mode = value;
            }
        }

    }

    /// <summary>
    /// Represents a horizontal segbuf tile. The verifier reads the segbuf
    /// mode bits for all four tiles and sets the mode of each segbuf.
    /// </summary>
    internal class CyPkBVHorizSegBufTile : CyPkBVChipResource
    {
        #region Members

        CyPkBVHorizSegBuf[] m_bufs;

        #endregion

        #region Creators

        public CyPkBVHorizSegBufTile(CyLocation location, string name, 
            int bufSize, CyPkBVLog log) : 
            base(location, name, log)
        {
            // ProcessBitstream indexes up to 3 * 24 + 23 = 95, so bufSize must be at least 96 or
            // that call throws.
            m_bufs = new CyPkBVHorizSegBuf[bufSize];

            for (int i = 0; i < m_bufs.Length; i++)
            {
                //
                // Name of the segbuf, going with the local bit offset.
                //
                string segbufName = string.Format("hbuf{0}", i);
                m_bufs[i] = new CyPkBVHorizSegBuf(location, segbufName, log);
            }
        }

        #endregion

        #region Callable Methods

        public void SetConnectableWires(CyPkBVWire[] hwiresLeft,
            CyPkBVWire[] hwiresRight)
        {
            SetConnectableWiresLeft(hwiresLeft);
            SetConnectableWiresRight(hwiresRight);
        }

        public void SetConnectableWiresLeft(CyPkBVWire[] hwiresLeft)
        {
            // hwiresLeft needs at least m_bufs.Length entries, and wire i attaches to segbuf i.
            for (int index = 0; index < m_bufs.Length; index++)
                m_bufs[index].ConnectToLeftWire(hwiresLeft[index]);
        }

        public void SetConnectableWiresRight(CyPkBVWire[] hwiresRight)
        {
            for (int index = 0; index < m_bufs.Length; index++ )
               m_bufs[index].ConnectToRightWire(hwiresRight[index]);
        }

        public void SetMode(CyPkBVSegBufMode mode)
        {
            for (int i = 0; i < m_bufs.Length; i++)
                m_bufs[i].Mode = mode;
        }

        public int ProcessBitstream(CyConfigBitsSection section, int offset,
            out CyErr err)
        {
            err = CyErr.Ok;

            for (int tile = 0; tile < 4; tile++)
            {
                for (int bitIndex = 0; bitIndex < 24; bitIndex++)
                {
                    // For example, with tile 1 and bitIndex 5: addr1 = 0x10 + 2*8 + 1 = 0x21, so
                    // clump1 = 0x21*8 + 1 = 265. Likewise addr2 = 0x25 and clump2 = 297, and these
                    // bits set the mode of segbuf 29.
                    int addr1 = 0x10 + (bitIndex % 3) * 8 + tile;
                    int clump1 = (addr1 << 3) + bitIndex / 3;

                    int addr2 = 0x14 + (bitIndex % 3) * 8 + tile;
                    int clump2 = (addr2 << 3) + bitIndex / 3;

                    int hsBufIndex = tile * 24 + bitIndex;

                    bool isDriveRight = section.GetBit(clump2);
                    bool isDriveLeft = section.GetBit(clump1);
                    m_bufs[hsBufIndex].SetMode(isDriveLeft, isDriveRight);
                    Log.WriteHorizSegBufMode(m_bufs[hsBufIndex].Name,
                        m_bufs[hsBufIndex].Mode, clump1, clump2);

                }
            }

            // The result advances offset by 24, while the bits read above come from fixed clump
            // numbers that do not depend on offset.
            return offset + 24;
        }

        #endregion

        #region Properties

        /// <summary>
        /// This returns the tile's own array rather than a copy, so callers that change its
        /// elements change this tile.
        /// </summary>
        public CyPkBVSegBuf[] SegBuffers
        {
            get { return m_bufs; }
        }

        #endregion
    }
}
