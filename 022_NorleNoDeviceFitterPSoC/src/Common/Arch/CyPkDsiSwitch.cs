namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    using System.Diagnostics;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Device.FitterPSoC.Common.Mapped;

    /// <summary>
    /// Wires a DSI bus onto a horizontal channel. Bus wires are owned directly by jacks, and the
    /// jacks on each wire alternate between this switch and the channel switch.
    /// </summary>
    [DebuggerDisplay("Name={Name}")]
    internal class CyPkDsiSwitch : CyPkHozChanSwitch, Common.BitStream.ICyPhysicalBitstreamGenerator
    {
        public const int DSI_INPUT_PAIRS = 24;
        public const int DSI_OUTPUT_PAIRS = 16;
        public const int DSI_OUTPUT_TRIS = 16;

        private CyPkBus m_dsiBus;
        private CyPkBus m_hchan;

        public CyPkDsiSwitch(CyHod owner, CyPkDsiSwitchLocation loc, string boxName, CyPkBus dsiBus, CyPkBus channel)
            : base(owner, loc, boxName, channel)
        {
            // Kept separately from the base so the intersect lookups in CheckConnections can use
            // the channel directly.
            m_hchan = channel;
            m_dsiBus = dsiBus;
        }

        public CyPkDsiSwitchLocation Location
        {
            get
            {
                // The base stores the location untyped; the constructor only accepts a
                // CyPkDsiSwitchLocation, so this cast holds.
                return (CyPkDsiSwitchLocation)m_location;
            }
        }

        protected override int WireUpLocalBus()
        {
            // ti walks bus wires and jb walks local jacks; both restart at s on each pass, so pass
            // 0 takes even jacks and pass 1 takes odd ones.
            int ti, jb = 0;

            for (int s = 0; s < 2; s++)
            {
                ti = s;
                jb = s;

                // Group order (inputs, outputs, triples) must match the jack order built in
                // CreateLocalBusJacks.
                ConnectJacks(DSI_INPUT_PAIRS, ref ti, ref jb, 2);
                ConnectJacks(DSI_OUTPUT_PAIRS, ref ti, ref jb, 2);
                // Per pass jb advances 48, 32 and 48, reaching 128 after pass 0 and 129 after pass
                // 1.
                ConnectJacks(DSI_INPUT_PAIRS, ref ti, ref jb, 3);
            }

            // Because we increment them all at the end, back them off at the end.
            return jb - 1;
        }

        /// <summary>
        /// Each call advances busBase by the group size and jackBase by twice that, because only
        /// every other jack is used per pass.
        /// </summary>
        private void ConnectJacks(int totalConnectionTypeWires, ref int busBase, ref int jackBase, int connections)
        {
            ConnectConsecutiveJacks(
                m_dsiBus, busBase, jackBase,
                totalConnectionTypeWires, connections
            );
            busBase += totalConnectionTypeWires;
            jackBase += totalConnectionTypeWires * 2;
        }

        /// <summary>
        /// Jacks are numbered 0..127 here: 12 x 4 input, 8 x 4 double output and 8 x 6 triple
        /// output. The returned count must agree with the jack strides in WireUpLocalBus and
        /// GeneratePortInterface.
        /// </summary>
        protected override int CreateLocalBusJacks()
        {
            int cjc = 0;

            // We have to create the jacks specially, because the DSI switches have an odd jack pattern on their wires.
            // The bus wires are all owned directly by a jack, but the jacks alternate between this owner, and the channel switch.
            // More here than elsewhere, we have to go through the roundabout and its wires to figure stuff out.

            int nextBusWire = 0;
            // For each input connection, we have two connections to the DSI block and two connections to the roundabout.
            // So, the pattern of connections is: "DRDR" where each characters represents a wire.
            for (int i = 0; i < DSI_INPUT_PAIRS / 2; i++)
            {
                int fi = i;
                // Jack index is taken from cjc, so creation order fixes the index used everywhere
                // else.
                new CyJack(this, CyDirection.IN, cjc++, string.Format("input_double_{0}_to_dsi_{1}", fi, nextBusWire));
                new CyJack(this, CyDirection.IN, cjc++, string.Format("input_double_{0}_to_dsi_{1}", fi, nextBusWire + 1));
                new CyJack(this, CyDirection.IN, cjc++, string.Format("input_double_{0}_to_dsi_{1}", fi, nextBusWire));
                new CyJack(this, CyDirection.IN, cjc++, string.Format("input_double_{0}_to_dsi_{1}", fi, nextBusWire + 1));
                nextBusWire += 2;
            }
            // For each double output, we have two connections from the DSI block and two to the roundabout.
            // The pattern is the same: "DRDR" where each characters represents a wire.
            for (int i = 0; i < DSI_OUTPUT_PAIRS / 2; i++)
            {
                int fi = i;
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_double_{0}_to_dsi_{1}", fi, nextBusWire));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_double_{0}_to_dsi_{1}", fi, nextBusWire + 1));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_double_{0}_to_dsi_{1}", fi, nextBusWire));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_double_{0}_to_dsi_{1}", fi, nextBusWire + 1));
                nextBusWire += 2;
            }
            // For each triple output, we have three connections from the DSI block and three to the roundabout.
            // The pattern is thus: "DRDRDR" where each characters represents a wire.
            for (int i = 0; i < DSI_OUTPUT_TRIS / 2; i++)
            {
                int fi = i;
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_triple_{0}_to_dsi_{1}", fi, nextBusWire));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_triple_{0}_to_dsi_{1}", fi, nextBusWire + 1));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_triple_{0}_to_dsi_{1}", fi, nextBusWire));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_triple_{0}_to_dsi_{1}", fi, nextBusWire + 1));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_triple_{0}_to_dsi_{1}", fi, nextBusWire));
                new CyJack(this, CyDirection.OUT, cjc++, string.Format("output_triple_{0}_to_dsi_{1}", fi, nextBusWire + 1));
                // Six jacks per iteration but only two new bus wire numbers, so each wire name
                // appears three times.
                nextBusWire += 2;
            }
            return cjc;
        }

        /// <summary>
        /// Calls are removed from builds without DEBUG defined; `new` hides the base member instead
        /// of overriding it.
        /// </summary>
        [Conditional("DEBUG")]
        public new void AssertValidity()
        {
            // Each list starts with a DSI bus wire index; the rest are channel track indices that
            // must be reachable from it.
            CyVector<int> scc = new CyVector<int>();

            // North-west corner.
            scc.Add(0);
            scc.Add(67);
            scc.Add(91);
            scc.Add(65);
            CheckConnections(scc);

            // North-east corner.
            scc = new CyVector<int>();
            scc.Add(1);
            scc.Add(67);
            scc.Add(9);
            scc.Add(91);
            CheckConnections(scc);

            // The weirdo "middle" corner.  Not actually between the corners in any way,
            // just describes the composition of the two other jacks in the middle.
            scc = new CyVector<int>();
            scc.Add(10);
            scc.Add(88);
            scc.Add(42);
            CheckConnections(scc);

            // Standard middle block tests.
            scc = new CyVector<int>();
            scc.Add(50);
            scc.Add(94);
            scc.Add(76);
            scc.Add(78);
            scc.Add(91);
            scc.Add(58);
            CheckConnections(scc);

            scc = new CyVector<int>();
            scc.Add(55);
            scc.Add(6);
            CheckConnections(scc);
        }

        /// <summary>
        /// The first index picks a DSI bus wire. Every wire reachable from it through this switch's
        /// pattern is gathered, and each later index must name one of those on the channel.
        /// </summary>
        private void CheckConnections(CyVector<int> wireIdxs)
        {
            CyWire fbw = m_dsiBus.GetOwnedWireAt(wireIdxs[0], 0);
            CyVector<CyWire> cww = new CyVector<CyWire>();
            foreach (CyJack cjf in fbw)
            {
                if (cjf.Owner == this)
                {
                    // N jacks follow the M jacks in local numbering, hence the NumMJacks offset.
                    for (int i = 0; i < SwitchPattern.NumNJacks; i++)
                    {
                        if (SwitchPattern.IsConnection(i, cjf.JackIdx))
                            cww.Add(GetOwnedJackAt(SwitchPattern.NumMJacks + i).Wire);
                    }
                }
            }
            if (cww.Count > 0)
            {
                for (int i = 1; i < wireIdxs.Count; i++)
                {
                    CyVector<CyWire> cwi = new CyVector<CyWire>();
                    // The channel is addressed with one block of TrackCount tracks per column.
                    int cil = Location.ColId * m_hchan.TrackCount;
                    CyWire cw = m_hchan.GetIntersectWire(wireIdxs[i], cil, cwi);
                    System.Diagnostics.Trace.Assert(cww.Contains(cw));
                }
            }
            else
            {
                // Dead corners.
                Trace.Assert(wireIdxs[0] % 2 == 1 && Location.Side == CyPkHVSwitchLocation.SW || Location.Side == CyPkHVSwitchLocation.SE && wireIdxs[0] % 2 == 0);
            }
        }

        /// <summary>
        /// Jacks are taken two apart. Every `connections` consecutive jacks share a bus wire, and
        /// bus wires step by 2. Example: with connections 2 and busBase 0, jacks 0 and 2 go to wire
        /// 0 and jacks 4 and 6 go to wire 2.
        /// </summary>
        private void ConnectConsecutiveJacks(CyBus bus, int busBase, int jackBase, int numJacks, int connections)
        {
            for (int i = 0; i < numJacks; i++)
            {
                CyJack curXJack = GetOwnedJackAt(jackBase + (i * 2));
                int wi = busBase + (i / connections * 2);
                CyWire curWire = bus.GetOwnedWireAt(wi, 0);
                curXJack.ConnectToWire(curWire);
            }
        }

        protected override string GetBitstreamName()
        {
            return "DSISWITCH_" + Location.RowId + "_" + Location.ColId;
        }

        #region ICyPhysicalBitstreamGenerator Members

        /// <summary>
        /// Fills a 256-byte, 8-bit-word routing section. Bytes 0..10 hold input pairs, 12..18
        /// double outputs and 20..30 triple outputs. Row 0 uses bits 0..3 and other rows bits 4..7.
        /// </summary>
        public CyConfigBits GeneratePortInterface()
        {
            CyConfigBits pb = new CyConfigBits();
            CyConfigBitsSection cbs = new CyConfigBitsSection(Name + "_PI", null,
                CyDevSection.SECTION_ROUTING, ConfigBitsWordSize.WORD_8, 256, this);
            pb.Append(cbs);

            // Input double pairs are easy.
            int curJack = 0, byteById, bitById;
            for (int curPair = 0; curPair < DSI_INPUT_PAIRS; curPair++)
            {
                // Go through both jacks on the corner and see if they're singly marked.
                bool gb = false;
                // An input bit is set only when a local jack on the wire has a signal that reaches
                // a pattern-marked N jack carrying the same signal.
                foreach (CyJack cji in GetOwnedJackAt(curJack).Wire)
                {
                    if (cji.Owner == this && cji.Signal != null)
                    {
                        for (int i = 0; i < SwitchPattern.NumNJacks; i++)
                        {
                            if (SwitchPattern.IsMarked(i, cji.JackIdx) && GetOwnedJackSignal(SwitchPattern.NumMJacks + i) == cji.Signal)
                            {
                                gb = true;
                                break;
                            }
                        }
                        if (gb)
                        {
                            break;
                        }
                    }
                }
                if (gb)
                {
                    // Example: pair 5 on row 0 gives byte 2 and bit 2, so section bit 18.
                    byteById = (curPair / 4) * 2;
                    if (Location.RowId == 0)
                        bitById = 3 - (curPair % 4);
                    else
                        bitById = 3 + 1 + (curPair % 4);
                    cbs.SetBit((byteById * 8) + bitById, 0, true);
                }

                // Steps +1 then +3 land on jacks 0,1,4,5,... Over 24 pairs this leaves curJack at
                // 48, the first output jack.
                if (curPair % 2 == 0)
                {
                    curJack += 1;
                }
                else
                {
                    curJack += 3;
                }
            }

            // Double outputs are easy.
            for (int curPair = 0; curPair < DSI_OUTPUT_PAIRS; curPair++)
            {
                // Go through all the jacks and see if any are marked.
                bool gb = false;
                // Outputs count as used when any jack on the wire owned by something else has a
                // signal.
                foreach (CyJack cji in GetOwnedJackAt(curJack).Wire)
                {
                    if (cji.Owner != this && cji.Signal != null)
                    {
                        gb = true;
                        break;
                    }
                }
                if (gb)
                {
                    byteById = 12 + ((curPair / 4) * 2);
                    if (Location.RowId == 0)
                        bitById = 3 - (curPair % 4);
                    else
                        bitById = 3 + 1 + (curPair % 4);
                    cbs.SetBit((byteById * 8) + bitById, 0, true);
                }

                // After 16 pairs curJack is 80, the first triple jack.
                if (curPair % 2 == 0)
                {
                    curJack += 1;
                }
                else
                {
                    curJack += 3;
                }
            }

            // Triple outputs are a little tricky.
            for (int curPair = 0; curPair < DSI_OUTPUT_TRIS; curPair++)
            {
                // Go through all the jacks and see if any are marked.
                bool gb = false;
                foreach (CyJack cji in GetOwnedJackAt(curJack).Wire)
                {
                    if (cji.Owner != this && cji.Signal != null)
                    {
                        gb = true;
                        break;
                    }
                }
                // Triple pairs split 6/4/6 across byte pairs 20-22, 24-26 and 28-30. Example: pair
                // 7 on row 0 gives byte 24 and bit 0, so section bit 192.
                if (gb)
                {
                    byteById = 20;
                    if (curPair < 6)
                    {
                        byteById += (curPair / 3) * 2;
                        bitById = 2 - (curPair % 3);
                    }
                    else if (curPair > 5 && curPair < 10)
                    {
                        byteById += 4 + (((curPair - 6) / 2) * 2);
                        bitById = 1 - (curPair % 2);
                    }
                    else
                    {
                        byteById += 4 + 4 + (((curPair - 10) / 3) * 2);
                        bitById = 2 - ((curPair - 10) % 3);
                    }
                    if (Location.RowId != 0)
                        bitById = 3 + 1 + (3 - bitById);
                    cbs.SetBit((byteById * 8) + bitById, 0, true);
                }

                if (curPair % 2 == 0)
                {
                    curJack += 1;
                }
                else
                {
                    // Steps +1 then +5 follow the six-jack triple groups and end at 128.
                    curJack += 5;
                }
            }
            return pb;
        }

        #endregion ICyPhysicalBitstreamGenerator Members

        protected override CyBlockElement GetBlockElement()
        {
            CyPkChip pc = (CyPkChip)Chip;
            // The register element name comes from the hardware number of this location.
            int hnu = CyPkHozChanSwitch.GetHVCHardwareNumber(Location, pc.DeviceNode);
            string bne = pc.GetDSIBlockName(hnu);
            return pc.DeviceNode.RegisterMap.GetElementByFullName(bne);
        }
    }
}
