using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// Routing bus that owns a grid of segmentation switches, one between each pair of adjacent
    /// segments on each track, and writes their configuration bits.
    /// </summary>
    [DebuggerDisplay("Name={Name} TrackCount={TrackCount} OwnedWireCount={OwnedWireCount}")]
    internal class CyPkBus : CyBus
    {
        public enum BusType
        {
            IO = 0,
            HCHAN = 1,
            VCHAN = 2,
            UDB = 3,
            UDB_LOCAL = 4,
            GLOBAL = 5,
            DEMUX = 6,
        }

        private string m_busName = null;
        private BusType m_type = BusType.IO;
        private CyPkSegmentationSwitch[][] m_switches = null;

        // Switches[trackidx, segidx] 
        public CyPkSegmentationSwitch[][] Switches
        {
            get{return m_switches;}
        }

        public CyPkBus(CyHod owner, CyPkBusLocation loc, int trackCount, int start, int end, BusType type, string busName)
            : base(owner, loc, trackCount, start, end)
        {
            m_busName = busName;
            m_type = type;

            foreach (CyCarrier carrier in owner.Owned)
            {
                // Watch for case where another bus has the same name, but it wasn't marked as inserted yet.
                if (carrier.IsBus)
                {
                    // Two buses under the same owner must not share a base name.
                    Trace.Assert(carrier == this || carrier.BaseName != busName,
                                 "Bus owned by owner does not have same name as this bus");
                }
            }
        }

        public override string GenerateBaseName()
        {
            return m_busName;
        }
        
        public new CyPkBusLocation Location
        {
            get{ return (CyPkBusLocation) m_location;}
        }

        public BusType Type
        {
            get { return m_type; }
        }

        /// <summary>The wire of the track that spans the position; each wire that does (two where segments meet)
        /// is added to <paramref name="intersecting"/>. Null when none does.</summary>
        public CyWire GetIntersectWire(int track, int position, CyVector<CyWire> intersecting)
        {
            foreach (CyWire wire in GetTrackAt(track))
            {
                if (wire.Start <= position && position <= wire.End)
                {
                    intersecting.Add(wire);
                }
            }
            return intersecting.Count > 0 ? intersecting[0] : null;
        }

        /// <summary>Checks that each track's segments follow on from one another over the bus's owned span.</summary>
        public void AssertConsistent()
        {
            for (int track = 0; track < TrackCount; track++)
            {
                List<CyWire> wires = GetTrackAt(track);
                for (int i = 1; i < wires.Count; i++)
                {
                    Trace.Assert(wires[i - 1].End == wires[i].Start, "Bus " + Name + " track " + track + " has a gap or overlap");
                }
                Trace.Assert(wires.Count == 0 || (wires[0].Start == OwnedTrackStart && wires[wires.Count - 1].End == OwnedTrackEnd),
                             "Bus " + Name + " track " + track + " does not span the bus");
            }
        }

        public void InitializeJumps()
        {
            m_switches = new CyPkSegmentationSwitch[TrackCount][];
            for (int trackCtr = 0; trackCtr < m_switches.Length; trackCtr++)
            {
                // A track with n segments has n-1 switches between them; a track with a single
                // segment gets none.
                m_switches[trackCtr] = new CyPkSegmentationSwitch[GetTrackAt(trackCtr).Count - 1];
                for (int segCtr = 0; segCtr < m_switches[trackCtr].Length; segCtr++)
                {
                    // Location index interleaves tracks within each segment, e.g. with 4 tracks,
                    // segment 2 of track 1 gets index 4*2+1 = 9.
                    var segLoc = new CyPkBusSegLocation(Location, TrackCount*segCtr + trackCtr);
                    var swtch = new CyPkSegmentationSwitch(Owner, this, segLoc, trackCtr,
                                                           segCtr, segCtr + 1, Name + "_SegSwitch");
                    swtch.Initialize();

                    m_switches[trackCtr][segCtr] = swtch;
                }
            }
        }
        /// <summary>
        /// Computes the specified row and column for top and bottom chan to local switch nets
        /// i = iteration of vertical chan segmentation switch
        /// RR* resistance labels for HCHAN to MUX by LC and nibble
        /// GG* intra nibble LC to LC labels
        /// </summary>
        /// <param name="idx">The track idx</param>
        /// <param name="upLeftIdx">An integer containing the left index of the 2-bit up direction switch pair in the bitstream</param>
        /// <param name="downRightIdx">An integer containing the right index of the 2-bit down direction switch pair in the bitstream</param>
        /// <remarks>
        /// HCHAN Part
        /// 76543210
        /// RRRRGGGG
        /// GGGGRRRR
        /// RRRRGGGG
        /// GGGGRRRR
        /// This almost exactly corresponds to a row in VCHAN, 
        /// With HC4 (RRR..) corresponding to VC0, and HC0 (...RRRR) corresponding to VC4 (see table below)
        /// This is divided into the upper nibble (80h bit) and the lower nibble (0x8 bit), which aren't
        /// used simultaneously (you do one or the other)
        /// However, the top HCHAN row corresponds to VC0, VC2, VC4, VC6
        /// Making the bitstreams line up with each other does NOT make sense, given that the top and bottom route
        /// on two separate row spaces in both directions, while HCHAN routes on only one
        /// So, instead, the top and bottom DO still line up
        /// VCHAN Part
        /// 07654321 
        /// R_R_G_G_
        /// _R_R_G_G
        /// R_R_G_G_
        /// _R_R_G_G
        /// </remarks>
        private void ComputeBitOffsets(int idx, out int upLeftIdx, out int downRightIdx)
        {
            if (Type == BusType.VCHAN)
            {
                // Concise, mathematical algorithm to compute the row and column for an idx.
                int offset = (idx / 8) % 2; // Which swtch: 0 or 1. 
                // Use "offset" to compute the bit number in the swtch within a row
                int row = 4 * ((idx % 8 / 4) + 2 * (idx / 16));
                // For the odd group of 8 the bit columns interleave. For idx 9: offset 1, col
                // 1+2*2+1 = 6, row 0, so up = 6 and down = 22.
                int col = offset * (1 + (3 - (idx % 4)) * 2) + (idx % 4);

                upLeftIdx = row * 8 + col;
                downRightIdx = upLeftIdx + 16; // UP for Bot === DOWN for Top
                return;
            }

            // HCHAN layout: k is idx mod 3, j is (idx mod 24)/3, i is idx/24. For idx 25: i 1, k
            // 1, j 0, so up = 72 and down = 104.
            int i = idx / (3 * 8);
            int k = idx % 3;
            int j = (idx % (3 * 8)) / 3;

            // Compute the row and column for a switch in PSoC5 bitstream.
            upLeftIdx = (k * 8 + i) * 8 + j;
            downRightIdx = upLeftIdx + 32;
        }

        /// <summary>
        /// Get the bits for the current bus.  Typically, one bit per channel in the bus, 
        /// but in the special case of a vertical channel, there are two per pair of channels.
        /// Return a CyConfigBits object with all the bits in it.
        /// </summary>
        public CyConfigBits GenerateBitstreamAt(int offset)
        {
            CyConfigBits bits = null;
            int startSwitch = 0;
            // Chips with a top DSI row put it at offset 0, which moves every channel row down by
            // one.
            if (((CyPkChip) ((DralaLix) DB.MappedDesign).Chip).Params.UsesTopDSIRow)
            {
                startSwitch = 1;
            }

            if (Type == BusType.VCHAN || Type == BusType.HCHAN)
            {
                bool isDSIRow = offset < startSwitch ||
                                offset == ((CyPkChip) ((DralaLix) DB.MappedDesign).Chip).Params.UDBRowsInChop / 2 + startSwitch;
                bool isTop = offset < startSwitch;

                bits = new CyConfigBits();

                int numSwitches;
                if (Type == BusType.VCHAN)
                {
                    // VCHAN has up and down bit pairs on two row spaces, so it needs four words
                    // per track; HCHAN needs two.
                    numSwitches = m_switches.Length * 2 * 2;
                }
                else
                {
                    numSwitches = m_switches.Length * 2;
                }
                var section = new CyConfigBitsSection(Name, null, CyDevSection.ROUTE,
                                                      ConfigBitsWordSize.SINGLEWORD, numSwitches);

                if (Type == BusType.VCHAN && isDSIRow)
                {
                    if (isTop)
                    {
                        for (int vcCtr = 0; vcCtr < m_switches.Length; vcCtr++)
                        {
                            // The top row only sets tracks 8-15 and 24 and up, and it uses their
                            // first switch (offset is 0 here).
                            if (vcCtr >= 8 && vcCtr < 16 || vcCtr >= 24)
                            {
                                int word1Offset, word2Offset;
                                ComputeDSIBitOffsetsTop(vcCtr, out word1Offset, out word2Offset);

                                CyConfigBits switchBits = m_switches[vcCtr][offset].GenerateBitstream();

                                section.SetWord(word1Offset, switchBits.GetSectionAt(0).GetWord(0));
                                section.SetWord(word2Offset, switchBits.GetSectionAt(0).GetWord(1));
                            }
                        }
                    }
                    else
                    {
                        // The middle DSI row uses the switch one step above its offset, and only
                        // for tracks 0-7 and 16-23.
                        offset--;
                        for (int vcCtr = m_switches.Length - 1; vcCtr >= 0; vcCtr--)
                        {
                            if (vcCtr < 8 || vcCtr >= 16)
                            {
                                if (vcCtr < 24)
                                {
                                    int word1Offset, word2Offset;
                                    ComputeDSIBitOffsetsBottom(vcCtr, out word1Offset, out word2Offset);

                                    CyConfigBits switchBits = m_switches[vcCtr][offset].GenerateBitstream();

                                    section.SetWord(word1Offset, switchBits.GetSectionAt(0).GetWord(0));
                                    section.SetWord(word2Offset, switchBits.GetSectionAt(0).GetWord(1));
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (Type == BusType.VCHAN)
                    {
                        // VCHAN switch indexes run one behind the row offset because of the DSI
                        // rows.
                        offset--;
                    }

                    if (offset < m_switches[0].Length)
                    {
                        for (int track = 0; track < m_switches.Length; track++)
                        {
                            int word1Offset, word2Offset;
                            int switchOffset = offset;
                            if (Type == BusType.VCHAN)
                            {
                                if (track >= 8 && track < 16 || track >= 24)
                                {
                                    // Tracks 8-15 and 24 and up are shifted by one switch compared
                                    // with the other tracks in the same row.
                                    switchOffset++;
                                }
                            }

                            // A shifted offset of -1 means the track has no switch in this row, so
                            // it is skipped.
                            if (switchOffset >= 0)
                            {
                                ComputeBitOffsets(track, out word1Offset, out word2Offset);

                                CyConfigBits switchBits = m_switches[track][switchOffset].GenerateBitstream();

                                section.SetWord(word1Offset, switchBits.GetSectionAt(0).GetWord(0));
                                section.SetWord(word2Offset, switchBits.GetSectionAt(0).GetWord(1));
                            }
                        }
                    }
                }
                bits.Append(section);
            }

            return bits;
        }
    
        /// <summary>
        /// Computes the specified UP and DOWN rows for a given VC index
        /// </summary>
        /// <param name="idx">The VC index</param>
        /// <param name="upLeft">The up index</param>
        /// <param name="downRight">The down index</param>
        private void ComputeDSIBitOffsetsTop(int idx, out int upLeft, out int downRight)
        {
            // Moves the index back by 8 so tracks 8-15 use the row and column bits of tracks 0-7.
            ComputeBitOffsets(idx - 8, out upLeft, out downRight);
        }

        /// <summary>
        /// Computes the specified UP and DOWN rows for a given VC index
        /// </summary>
        /// <param name="idx">The VC index</param>
        /// <param name="upLeft">The up index</param>
        /// <param name="downRight">The down index</param>
        private void ComputeDSIBitOffsetsBottom(int idx, out int upLeft, out int downRight)
        {
            // Moves the index forward by 8 so tracks 0-7 use the bit layout of tracks 8-15.
            ComputeBitOffsets(idx + 8, out upLeft, out downRight);
        }
    }
}
