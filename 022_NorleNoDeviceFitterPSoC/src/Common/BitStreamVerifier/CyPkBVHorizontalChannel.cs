// Written from its callers (the UDB pair and the DSI channel build one each, the chips hand it the
// horizontal channel switch's section): the verifier's horizontal channel. It reads back the crossings
// of the channel's 96 horizontal tracks with the 128 vertical wires of the local bus that
// CyPkHozChanSwitch writes, and joins the two wires of each crossing that is set.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVHorizontalChannel : CyPkBVChipResource
    {
        private static Dictionary<int, KeyValuePair<int, int>> s_crossings;

        private readonly CyPkBVWire[] m_horizontalWires = new CyPkBVWire[CyPkBVConsts.HCNumHorizRoutes];
        private readonly CyPkBVWire[] m_verticalWires = new CyPkBVWire[CyPkBVConsts.HCNumVertRoutes];

        public CyPkBVHorizontalChannel(CyLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            for (int i = 0; i < m_horizontalWires.Length; i++)
            {
                m_horizontalWires[i] = new CyPkBVWire(this, "hwire" + i, log);
            }
            for (int i = 0; i < m_verticalWires.Length; i++)
            {
                m_verticalWires[i] = new CyPkBVWire(this, "vwire" + i, log);
            }
        }

        public CyPkBVWire[] HorizontalWires { get { return m_horizontalWires; } }
        public CyPkBVWire[] VerticalWires { get { return m_verticalWires; } }

        /// <summary>
        /// The crossing (horizontal track, vertical wire) each bit of the section closes, keyed by
        /// word * 8 + bit: found once by letting the switch write each crossing of its pattern alone.
        /// </summary>
        private static Dictionary<int, KeyValuePair<int, int>> Crossings
        {
            get
            {
                if (s_crossings == null)
                {
                    var map = new Dictionary<int, KeyValuePair<int, int>>();
                    int[][] rows = CyPkHozChanSwitch.ADJ_LIST;
                    for (int n = 0; n < rows.Length; n++)
                    {
                        foreach (int m in rows[n])
                        {
                            var pattern = new CySwitchPattern(rows.Length, CyPkBVConsts.HCNumVertRoutes, rows);
                            pattern.Mark(n, m);
                            var probe = new CyConfigBitsSection(string.Empty, null, CyDevSection.HIERARCHICAL_SECTION,
                                ConfigBitsWordSize.BIT_8, 128);
                            CyPkHozChanSwitch.EncodeSwitchPattern(pattern, probe);
                            for (int word = 0; word < probe.NumWords; word++)
                            {
                                uint value = probe.GetWord(word);
                                for (int bit = 0; value != 0 && bit < CyPkBVConsts.ByteNumBits; bit++)
                                {
                                    if ((value >> bit & 1) != 0)
                                    {
                                        map[word * CyPkBVConsts.ByteNumBits + bit] = new KeyValuePair<int, int>(n, m);
                                    }
                                }
                            }
                        }
                    }
                    s_crossings = map;
                }
                return s_crossings;
            }
        }

        /// <summary>
        /// Joins the wires of every crossing the section sets; a set bit that closes no crossing makes
        /// the section invalid.
        /// </summary>
        public CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            m_subSection.Bits = section;
            m_subSection.EndOffset = section.NumWords;
            for (int word = 0; word < section.NumWords; word++)
            {
                uint value = section.GetWord(word);
                for (int bit = 0; value != 0 && bit < CyPkBVConsts.ByteNumBits; bit++)
                {
                    if ((value >> bit & 1) == 0)
                    {
                        continue;
                    }
                    int bitIdx = word * CyPkBVConsts.ByteNumBits + bit;
                    KeyValuePair<int, int> crossing;
                    if (!Crossings.TryGetValue(bitIdx, out crossing))
                    {
                        Log.WriteError(CyPkBVResource.BitstreamInvalid, Name, bitIdx);
                        return new CyErr(CyPkBVResource.BitstreamInvalid, Name, bitIdx);
                    }
                    m_horizontalWires[crossing.Key].Connect(m_verticalWires[crossing.Value]);
                    Log.WriteConnectedWires(Name, crossing.Key, crossing.Value, bitIdx);
                    m_isUtilized = true;
                }
            }
            return CyErr.Ok;
        }
    }
}
