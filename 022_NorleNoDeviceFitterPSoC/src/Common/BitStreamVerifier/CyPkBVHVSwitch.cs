// Written from its callers (the UDB pair, the DSI channel, the UDB array and the chips): the verifier's
// HV switch between a horizontal channel and a vertical channel. It reads back the routing section
// the chip writes for it (CyPkChip.GenHVRoutingBitstream): the left half's crossings (bytes 0-15), the
// horizontal segment buffers between the halves (0x10 on), the right half's crossings (byte 40 on),
// each crossing bit in the order CyPkHVSwitch writes it, high bit of each byte first, and the vertical
// segment buffers' drive bits (bytes 96-111).
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal abstract class CyPkBVHVSwitch : CyPkBVChipResource
    {
        private readonly CyPkBVHVType m_type;
        private readonly CyPkBVHVSwitchHalf m_left;
        private readonly CyPkBVHVSwitchHalf m_right;
        private readonly CyPkBVHorizSegBufTile m_horizSegBufs;

        protected CyPkBVHVSwitch(CyPkBVHVType type, CyLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            m_type = type;
            m_left = new CyPkBVHVSwitchHalf(this, CyPkBVHVSwitchHalfType.Left, log);
            m_right = new CyPkBVHVSwitchHalf(this, CyPkBVHVSwitchHalfType.Right, log);
            // The horizontal segment buffers join the left half's tracks to the right half's.
            m_horizSegBufs = new CyPkBVHorizSegBufTile(location, CyPkBVResource.HBuffer, CyPkBVConsts.HVNumHorizRoutes, log);
            m_horizSegBufs.SetConnectableWires(m_left.HorizontalWires, m_right.HorizontalWires);
        }

        public CyPkBVHVType Type { get { return m_type; } }
        public CyPkBVHVSwitchHalf HVL { get { return m_left; } }
        public CyPkBVHVSwitchHalf HVR { get { return m_right; } }

        public override bool IsUtilized
        {
            get { return m_left.IsUtilized || m_right.IsUtilized || base.IsUtilized; }
        }

        public CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            m_subSection.Bits = section;
            m_subSection.EndOffset = section.NumWords;
            CyErr err = m_left.ProcessBitstream(section, CyPkBVConsts.HVLStartAddress, m_type == CyPkBVHVType.B);
            if (err.IsNotOk)
            {
                return err;
            }
            m_horizSegBufs.ProcessBitstream(section, CyPkBVConsts.HVHorizSegDriveLeftStartAddr, out err);
            if (err.IsNotOk)
            {
                return err;
            }
            foreach (CyPkBVSegBuf buf in m_horizSegBufs.SegBuffers)
            {
                m_isUtilized |= buf.Mode != CyPkBVSegBufMode.Off;
            }
            return m_right.ProcessBitstream(section, CyPkBVConsts.HVRStartAddress, m_type == CyPkBVHVType.B);
        }
    }

    /// <summary>The HV switch of a UDB pair: its vertical tiles join the switches above and below it.</summary>
    internal class CyPkBVUdbHVSwitch : CyPkBVHVSwitch
    {
        public CyPkBVUdbHVSwitch(CyPkBVHVType type, CyLocation location, string name, CyPkBVLog log)
            : base(type, location, name, log)
        {
            foreach (CyPkBVHVSwitchHalf half in new[] { HVL, HVR })
            {
                // The top tile drives the switch's first eight vertical wires, the bottom tile its
                // last eight (the switch above and below reach the other side of each tile).
                half.TopVSTile.SetConnectableWiresBottom(half.VerticalWires, (int)CyPkBVVecSwitchPortType.WIRE0, (int)CyPkBVVecSwitchPortType.DIRECT);
                half.BottomVSTile.SetConnectableWiresTop(half.VerticalWires, (int)CyPkBVVecSwitchPortType.DIRECT, (int)CyPkBVVecSwitchPortType.MOD_LOGIC);
            }
        }
    }

    /// <summary>
    /// The HV switch of a DSI channel: the tile that faces the UDB array (the top tile of the top
    /// row's switch, the bottom tile of the bottom row's) joins its wires to the UDB switch's.
    /// </summary>
    internal class CyPkBVDsiHVSwitch : CyPkBVHVSwitch
    {
        public CyPkBVDsiHVSwitch(CyPkBVHVType type, CyPkDsiSwitchLocation location, string name, CyPkBVLog log)
            : base(type, location, name, log)
        {
            foreach (CyPkBVHVSwitchHalf half in new[] { HVL, HVR })
            {
                if (location.RowId == 0)
                {
                    half.TopVSTile.SetConnectableWiresTop(half.VerticalWires, (int)CyPkBVVecSwitchPortType.DIRECT, (int)CyPkBVVecSwitchPortType.MOD_LOGIC);
                }
                else
                {
                    half.BottomVSTile.SetConnectableWiresBottom(half.VerticalWires, (int)CyPkBVVecSwitchPortType.WIRE0, (int)CyPkBVVecSwitchPortType.DIRECT);
                }
            }
        }
    }

    /// <summary>
    /// One half (left or right) of an HV switch: 96 horizontal tracks crossing 16 vertical wires,
    /// and the vertical segment buffer tiles at its top and bottom.
    /// </summary>
    internal class CyPkBVHVSwitchHalf : CyPkBVChipResource
    {
        private static readonly Dictionary<int, KeyValuePair<int, int>>[] s_crossings = new Dictionary<int, KeyValuePair<int, int>>[2];

        private readonly CyPkBVHVSwitchHalfType m_side;
        private readonly CyPkBVWire[] m_horizontalWires = new CyPkBVWire[CyPkBVConsts.HVHalfNumHorizRoutes];
        private readonly CyPkBVWire[] m_verticalWires = new CyPkBVWire[CyPkBVConsts.HVHalfNumVertRoutes];
        private readonly CyPkBVVertSegBufTile m_top;
        private readonly CyPkBVVertSegBufTile m_bottom;

        public CyPkBVHVSwitchHalf(CyPkBVHVSwitch owner, CyPkBVHVSwitchHalfType side, CyPkBVLog log)
            : base(owner.Location, (side == CyPkBVHVSwitchHalfType.Left ? CyPkBVResource.HVLeft : CyPkBVResource.HVRight) + owner.Name, log)
        {
            m_side = side;
            for (int i = 0; i < m_horizontalWires.Length; i++)
            {
                m_horizontalWires[i] = new CyPkBVWire(this, "hwire" + i, log);
            }
            for (int i = 0; i < m_verticalWires.Length; i++)
            {
                m_verticalWires[i] = new CyPkBVWire(this, "vwire" + i, log);
            }
            m_top = new CyPkBVVertSegBufTile(owner.Location, CyPkBVResource.TopVSTile, CyPkBVConsts.HVVSTileNumWires, true, log);
            m_bottom = new CyPkBVVertSegBufTile(owner.Location, CyPkBVResource.BottomVStile, CyPkBVConsts.HVVSTileNumWires, false, log);
        }

        public CyPkBVHVSwitchHalfType Side { get { return m_side; } }
        public CyPkBVWire[] HorizontalWires { get { return m_horizontalWires; } }
        public CyPkBVWire[] VerticalWires { get { return m_verticalWires; } }
        public CyPkBVVertSegBufTile TopVSTile { get { return m_top; } }
        public CyPkBVVertSegBufTile BottomVSTile { get { return m_bottom; } }

        /// <summary>Joins this half's tracks one to one to the tracks of the next channel.</summary>
        public void ConnectToHorizontalWires(CyPkBVWire[] wires)
        {
            for (int i = 0; i < m_horizontalWires.Length && i < wires.Length; i++)
            {
                m_horizontalWires[i].Connect(wires[i]);
            }
        }

        /// <summary>
        /// The crossing (horizontal track, vertical wire) each of the 128 crossing bits closes, in the
        /// HVA layout or the mirrored HVB one: found once by letting the switch write each crossing of
        /// its pattern alone.
        /// </summary>
        private static Dictionary<int, KeyValuePair<int, int>> GetCrossings(bool reversed)
        {
            int k = reversed ? 1 : 0;
            if (s_crossings[k] == null)
            {
                var map = new Dictionary<int, KeyValuePair<int, int>>();
                int[][] rows = reversed ? CyPkHVSwitch.ADJ_LIST_REVERSED : CyPkHVSwitch.ADJ_LIST;
                for (int n = 0; n < rows.Length; n++)
                {
                    foreach (int m in rows[n])
                    {
                        var pattern = new CySwitchPattern(rows.Length, CyPkHVSwitch.COLS, rows);
                        pattern.Mark(n, m);
                        var probe = new CyConfigBitsSection(string.Empty, null, CyDevSection.DS_SWITCH_BOX,
                            ConfigBitsWordSize.COMMON, 128);
                        CyPkHVSwitch.EncodeSwitchPattern(pattern, reversed, probe);
                        for (int idx = 0; idx < probe.NumWords; idx++)
                        {
                            if (probe.GetWord(idx) != 0)
                            {
                                map[idx] = new KeyValuePair<int, int>(n, m);
                            }
                        }
                    }
                }
                s_crossings[k] = map;
            }
            return s_crossings[k];
        }

        /// <summary>
        /// Reads the half's crossings from the 16 bytes at start (crossing bit i in byte i / 8, bit
        /// 7 - i % 8) and its vertical segment buffers; joins the wires of each crossing that is set.
        /// </summary>
        public CyErr ProcessBitstream(CyConfigBitsSection section, int start, bool reversed)
        {
            m_subSection.Bits = section;
            m_subSection.StartOffset = start;
            m_subSection.EndOffset = start + CyPkBVConsts.HVHalfNumBytes;
            Dictionary<int, KeyValuePair<int, int>> crossings = GetCrossings(reversed);
            for (int idx = 0; idx < CyPkBVConsts.HVHalfNumBytes * CyPkBVConsts.ByteNumBits; idx++)
            {
                int bitIdx = (start + idx / CyPkBVConsts.ByteNumBits) * CyPkBVConsts.ByteNumBits
                    + CyPkBVConsts.ByteNumBits - 1 - idx % CyPkBVConsts.ByteNumBits;
                if (!section.GetBit(bitIdx / CyPkBVConsts.ByteNumBits, bitIdx % CyPkBVConsts.ByteNumBits))
                {
                    continue;
                }
                KeyValuePair<int, int> crossing;
                if (!crossings.TryGetValue(idx, out crossing))
                {
                    Log.WriteError(CyPkBVResource.BitstreamInvalid, Name, bitIdx);
                    return new CyErr(CyPkBVResource.BitstreamInvalid, Name, bitIdx);
                }
                m_horizontalWires[crossing.Key].Connect(m_verticalWires[crossing.Value]);
                Log.WriteConnectedWires(Name, crossing.Key, crossing.Value, bitIdx);
                m_isUtilized = true;
            }

            CyErr err;
            bool left = m_side == CyPkBVHVSwitchHalfType.Left;
            foreach (CyPkBVVertSegBufTile tile in new[] { m_top, m_bottom })
            {
                tile.ProcessBitstream(section,
                    left ? CyPkBVConsts.HVVertSegLeftDriveDownOffset1 : CyPkBVConsts.HVVertSegRightDriveDownOffset1,
                    left ? CyPkBVConsts.HVVertSegLeftDriveUpOffset1 : CyPkBVConsts.HVVertSegRightDriveUpOffset1,
                    left ? CyPkBVConsts.HVVertSegLeftDriveDownOffset2 : CyPkBVConsts.HVVertSegRightDriveDownOffset2,
                    left ? CyPkBVConsts.HVVertSegLeftDriveUpOffset2 : CyPkBVConsts.HVVertSegRightDriveUpOffset2,
                    out err);
                if (err.IsNotOk)
                {
                    return err;
                }
                foreach (CyPkBVSegBuf buf in tile.SegBuffers)
                {
                    m_isUtilized |= buf.Mode != CyPkBVSegBufMode.Off;
                }
            }
            return CyErr.Ok;
        }
    }
}
