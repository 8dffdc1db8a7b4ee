/*
 * Models one DSI channel. It creates the channel's HC, HV switch and PI tile and ties all 96 HC
 * horizontal wires to the HV's left half. It then groups the HC vertical wires into 24 input
 * pairs, 16 output pairs and 16 output tris. Those 56 grouped wires, in that order, become the
 * source wires of the PI tile's 56 port interfaces, and each port interface also gets its own
 * intermediate destination wire. ProcessPiBitstream later reads the PI part of a configuration
 * section and turns each port interface on or off. Top and bottom channels decode different
 * nibbles and bit positions.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    // The DSI channel consists of
    //     HC, HV and PI
    internal class CyPkBVDsiChannel : CyPkBVChipResource
    {
        public CyPkBVDsiChannel(CyPkBVHVType hvType, CyPkDsiSwitchLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            // A channel counts as top when its RowId is 0, and this flag alone decides which PI
            // decoding ProcessPiBitstream uses.
            m_isTop = (location.RowId == 0);

            {
                // Construct HC            

                string hcName = string.Format(CyPkBVResource.HCName, name);

                m_hc = new CyPkBVHorizontalChannel(location, hcName, log);
            }

            {
                // Construct HV

                string hvname = string.Format(CyPkBVResource.HVName, name, hvType.ToString().ToLower());

                m_hv = new CyPkBVDsiHVSwitch(hvType, location, hvname, log);
            }

            {
                // Construct PI

                m_piTile = new CyPkBVDsiChannelPiTile(location, CyPkBVResource.DsiPi, log);
            }

            {
                // Special conections

                // Horizontal wires of HC to HV

                for (int i = 0; i < 96; i++)
                {
                    // Index i of the HC joins index i of the HV left half, so both sides need at
                    // least 96 horizontal wires.
                    m_hc.HorizontalWires[i].Connect(m_hv.HVL.HorizontalWires[i]);
                }

                // Vertical Wires of hv to pi

                int nextIdx = 0;
                // The three groupings use HC vertical wires back to back: pairs take count*2 wires
                // and tris take count*3. Input pairs therefore use wires 0–47, output pairs 48–79
                // and output tris 80–127, so the HC needs at least 128 vertical wires.
                m_inputPairs = new CyPkBVWire[24];
                nextIdx = ConnectPairs(m_hc.VerticalWires, nextIdx,
                                  24,
                                  ref m_inputPairs);

                m_outputPairs = new CyPkBVWire[16];
                nextIdx = ConnectPairs(m_hc.VerticalWires, nextIdx,
                                  16,
                                  ref m_outputPairs);

                m_outputTris = new CyPkBVWire[16];
                nextIdx = ConnectTris(m_hc.VerticalWires, nextIdx,
                                  16,
                                  ref m_outputTris);

                // Create a jumbo 'connections' array that consists of all above
                // wires.
                BuildConnections();

                // Now make pi aware of these 'connections' wires
                ConnectToPiTile();
            }
        }

        /// <summary>
        /// Depends on Connections and PiTile.AllPortInterfaces having the same length and order
        /// (input pairs, output pairs, output tris), so index i of one matches index i of the
        /// other. It must run after BuildConnections, which fills Connections.
        /// </summary>
        private void ConnectToPiTile()
        {
            for (int i = 0; i < this.Connections.Length; i++)
            {
                // Connect the PI directly to the connection wires
                PiTile.AllPortInterfaces[i].SourceWire = this.Connections[i];

                string piwireName = string.Format("{0}_{1}", CyPkBVResource.DsiPi, this.Connections[i].Name);

                // Create an intermediate wire between the pi and direct connection wire
                this.PiTile.AllPortInterfaces[i].DestinationWire
                    = CyPkBVWire.CreateIntermediateWire(this, CyPkBVResource.DsiPi + "_" + i, Log);
            }
        }

        /// <summary>
        /// Process the pi bit stream of the DSI.
        /// </summary>
        /// <param name="section">bitstream section</param>
        /// <param name="startOffset">offset where the bitstream bits start</param>
        /// <returns>error</returns>
        public CyErr ProcessPiBitstream(CyConfigBitsSection section, int startOffset)
        {
            // Each dsi channel pi bitstream is defined as
            /* 
             * struct 
             * {
             *      ipp_pi_n1       : 4;        
             *          ipp_pi_p1   : 4;
             *              ....   
             *              ....   
             *      opp_pi_pn2_n    : 4;
             *          opp_pi_pn2_p: 4;
             *              ....
             *              ....
             *      opt_pi_p1_n     : 4  
             *          opt_pi_nn_p : 4
             *              ...
             *              ...
            } dsi_pi_config

            */

            CyErr err;
            // Each step continues from the offset the previous one returned, so the order input
            // pairs, output pairs, output tris must match the section layout. Once err is not Ok
            // the later steps are skipped. From startOffset the steps advance the offset by 12, 8
            // and 12, but only the error is returned.
            int offset = startOffset;

            // Top channels read the lower nibble with bits taken from 3 down to 0. Bottom channels
            // read the upper nibble from bit 0 up. The tris use fixed bit positions that differ
            // per row.
            if (this.m_isTop)
            {
                offset = ProcessPiTopInputPairs(section, offset, out err);
                if (err.IsOk)
                {
                    offset = ProcessPiTopOutputPairs(section, offset, out err);
                }
                if (err.IsOk)
                {
                    offset = ProcessPiTopOutputTris(section, offset, out err);
                }
            }
            else
            {
                offset = ProcessPiBottomInputPairs(section, offset, out err);
                if (err.IsOk)
                {
                    offset = ProcessPiBottomOutputPairs(section, offset, out err);
                }
                if (err.IsOk)
                {
                    offset = ProcessPiBottomOutputTris(section, offset, out err);
                }
            }
            return err;
        }

        // Getters
        public CyPkBVWire[] InputPairs
        {
            // Each entry is the first wire of a group, already connected to its partner wires by
            // ConnectAlternate.
            get { return m_inputPairs; }
        }

        public CyPkBVWire[] OutputPairs
        {
            get { return m_outputPairs; }
        }

        public CyPkBVWire[] OutputTris
        {
            get { return m_outputTris; }
        }

        public CyPkBVWire[] Connections
        {
            // Index i here lines up with PiTile.AllPortInterfaces[i].
            get { return m_connections; }
        }

        public CyPkBVDsiChannelPiTile PiTile
        {
            get { return m_piTile; }
        }

        public CyPkBVHorizontalChannel HC
        {
            get { return m_hc; }
        }

        public CyPkBVHVSwitch HV
        {
            get { return m_hv; }
        }

        /// <summary>
        /// With n = 2, every block of four wires gives two results: wire k is joined to k+2, wire
        /// k+1 to k+3, and k and k+1 are returned.
        /// </summary>
        private int ConnectPairs(CyPkBVWire[] wires, int startWireIdx, int count,
                                 ref CyPkBVWire[] pairs)
        {
            // Divide all the wire in m_hc into pairs
            // Connect the alternate wires into n sets before going into pairs

            return ConnectAlternate(wires, startWireIdx, count, 2, ref pairs);
        }

        /// <summary>
        /// With n = 3, every block of six wires gives two results: wire k is joined to k+2 and k+4,
        /// and wire k+1 to k+3 and k+5.
        /// </summary>
        private int ConnectTris(CyPkBVWire[] wires, int startWireIdx, int count,
                                 ref CyPkBVWire[] tris)
        {
            return ConnectAlternate(wires, startWireIdx, count, 3, ref tris);
        }

        /// <summary>
        /// Walks blocks of 2*n wires and produces two result wires per block, each connected to the
        /// n-1 wires after it at a stride of two. Returns the index after the last block so callers
        /// can chain groupings. count must be even, because each pass writes two results, and wires
        /// needs startWireIdx + count*n entries. Example with start 0, count 4, n 2: 0↔2, 1↔3, 4↔6,
        /// 5↔7; the result holds wires 0, 1, 4, 5 and 8 is returned.
        /// </summary>
        private int ConnectAlternate(CyPkBVWire[] wires, int startWireIdx, int count,
                                    int n,  ref CyPkBVWire[] result)
        {
            int nextWireIdx = startWireIdx;
            int rIdx = 0;
            while (rIdx < count)
            {
                for (int j = 0; j < 2; j++)
                {
                    for (int i = 1; i < n; i++)
                    {
                        wires[nextWireIdx].Connect(wires[nextWireIdx + (2 * i)]);
                    }

                    result[rIdx++] = wires[nextWireIdx];
                    nextWireIdx += 1;      
                }
                nextWireIdx += ((n - 1) * 2 );
            }
            return nextWireIdx;
        }

        /// <summary>
        /// Copies in the fixed order input pairs, output pairs, output tris, which must match the
        /// order the PI tile concatenates its port interfaces. Each NameTag is then prefixed with
        /// dsi_ and the index; for example, the first output pair's tag becomes dsi_24_ followed by
        /// its earlier tag.
        /// </summary>
        private void BuildConnections()
        {
            m_connections = new CyPkBVWire[56];
            int nextIdx = 0;

            // Initial all inputs
            System.Array.Copy(m_inputPairs, 0, m_connections, nextIdx,
                       24);
            nextIdx += 24;

            System.Array.Copy(m_outputPairs, 0, m_connections, nextIdx,
                       16);
            nextIdx += 16;

            System.Array.Copy(m_outputTris, 0, m_connections, nextIdx,
                       16);

            for (int i = 0; i < m_connections.Length; i++)
            {
                m_connections[i].NameTag = string.Format("dsi_{0}_{1}", i, m_connections[i].NameTag);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        // PI processing

        private int ProcessPiTopOutputPairs(CyConfigBitsSection section, int offset, out CyErr err)
        {
            // The top variants pass true for both invert and lower nibble, and the bottom variants
            // pass false for both. The port interface array is the only other difference between
            // them.
            return ProcessPiForPairs(section, offset, this.PiTile.OutputPairsPi,
                                     true, true, out err);
        }

        private int ProcessPiTopInputPairs(CyConfigBitsSection section, int offset, out CyErr err)
        {
            return ProcessPiForPairs(section, offset, this.PiTile.InputPairsPi,
                                     true, true, out err);
        }

        private int ProcessPiBottomOutputPairs(CyConfigBitsSection section, int offset, out CyErr err)
        {
            return ProcessPiForPairs(section, offset, this.PiTile.OutputPairsPi,
                                     false, false, out err);
        }

        private int ProcessPiBottomInputPairs(CyConfigBitsSection section, int offset, out CyErr err)
        {
            return ProcessPiForPairs(section, offset, this.PiTile.InputPairsPi,
                                     false, false, out err);
        }       
        
        /// <summary>
        /// Reads six words, two offset units apart, and assigns three, three, two, two, three and
        /// three tris (16 in all). The three-tri words use bits 2, 1, 0 and the two-tri words bits
        /// 1, 0, so the offset moves by 12. err is always Ok here.
        /// </summary>
        private int ProcessPiTopOutputTris(CyConfigBitsSection section, int offset, out CyErr err)
        {
            /*
             * struct
             * {
                opt_n0_p1_t     : 4;        
                    opt_p0_t    : 4;          
             * }
             * */
            err = CyErr.Ok;

            // The cast keeps only the low eight bits of the word.
            byte olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[0].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 2);
            this.PiTile.OutputTrisPi[1].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 1);
            this.PiTile.OutputTrisPi[2].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 0);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[3].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 2);
            this.PiTile.OutputTrisPi[4].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 1);
            this.PiTile.OutputTrisPi[5].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 0);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[6].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 1);
            this.PiTile.OutputTrisPi[7].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 0);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[8].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 1);
            this.PiTile.OutputTrisPi[9].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 0);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[10].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 2);
            this.PiTile.OutputTrisPi[11].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 1);
            this.PiTile.OutputTrisPi[12].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 0);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[13].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 2);
            this.PiTile.OutputTrisPi[14].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 1);
            this.PiTile.OutputTrisPi[15].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 0);
            
            offset += 2;

            return offset;
        }

        /// <summary>
        /// Same six-word shape as the top variant, but bits come from the high end of the byte in
        /// rising order: 5, 6, 7 for three tris and 6, 7 for two.
        /// </summary>
        private int ProcessPiBottomOutputTris(CyConfigBitsSection section, int offset, out CyErr err)
        {
            /*
             * struct
             * {
                    opt_p0_t    : 4;          
                    opt_n0_p1_t     : 4;        
             * }
             * */
            err = CyErr.Ok;

            byte olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[0].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 5);
            this.PiTile.OutputTrisPi[1].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 6);
            this.PiTile.OutputTrisPi[2].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 7);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[3].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 5);
            this.PiTile.OutputTrisPi[4].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 6);
            this.PiTile.OutputTrisPi[5].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 7);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[6].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 6);
            this.PiTile.OutputTrisPi[7].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 7);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[8].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 6);
            this.PiTile.OutputTrisPi[9].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 7);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[10].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 5);
            this.PiTile.OutputTrisPi[11].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 6);
            this.PiTile.OutputTrisPi[12].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 7);

            offset += 2;

            olByte = (byte)section.GetWord(offset);
            this.PiTile.OutputTrisPi[13].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 5);
            this.PiTile.OutputTrisPi[14].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 6);
            this.PiTile.OutputTrisPi[15].IsEnabled = CyPkBVBitUtility.GetBit(olByte, 7);

            offset += 2;

            return offset;
        }


        /// <summary>
        /// Each word supplies four port interfaces, so pairs.Length must be a multiple of four (24
        /// and 16 are), or the inner loop runs past the array. Example: 24 input pairs use six
        /// words and move the offset from startOffset to startOffset + 12.
        /// </summary>
        private int ProcessPiForPairs(CyConfigBitsSection section, int startOffset, 
                                       CyPkBVPortInterface[] pairs,
                                       bool invert, bool isLowerNibble, out CyErr err)
        {
            err = CyErr.Ok;

            int nextOffset = startOffset;   
            int i = 0;
            while (i < pairs.Length)
            {
                // 4 bit word
                byte dsiChBytePiData = (byte)section.GetWord(nextOffset);

                // Get the proper 'nibble' data
                byte pi8bitData;
                if (isLowerNibble)
                {
                    pi8bitData = (byte)CyPkBVBitUtility.GetLowerNibble(dsiChBytePiData);
                }
                else
                {
                    pi8bitData = (byte)CyPkBVBitUtility.GetUpperNibble(dsiChBytePiData);
                }

                // Go throught the bits in the required order to update the wires
                int startBitPos;
                int inc;           
                // With inverted order, nibble bit 3 goes to the first port interface of the group
                // and bit 0 to the fourth; otherwise bit 0 goes first.
                if (invert)
                {
                    startBitPos = 3;
                    inc = -1;
                }
                else
                {
                    startBitPos = 0;
                    inc = 1;
                }

                for (int j = 0; j < 4; j++)
                {
                    bool bitSet = CyPkBVBitUtility.GetBit(pi8bitData, startBitPos);
                    pairs[i++].IsEnabled = bitSet;
                    startBitPos += inc;
                }

                // Offsets advance by two per word, the same stride the tris readers use.
                nextOffset += 2;
            }
            return nextOffset;        
        }

        private CyPkBVWire[] m_inputPairs;
        private CyPkBVWire[] m_outputPairs;
        private CyPkBVWire[] m_outputTris;
        private CyPkBVWire[] m_connections;

        private CyPkBVDsiChannelPiTile m_piTile;

        private CyPkBVHorizontalChannel m_hc;
        private CyPkBVDsiHVSwitch m_hv;

        /// <summary>
        /// Set once in the constructor and read only by ProcessPiBitstream.
        /// </summary>
        private bool m_isTop;

    }
}
