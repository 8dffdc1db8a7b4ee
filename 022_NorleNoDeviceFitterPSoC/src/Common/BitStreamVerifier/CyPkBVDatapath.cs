/*
 * Decodes one datapath's configuration words from a bitstream section and checks them against the
 * datapath cell that the mapping placed in the matching UDB, logging every mismatch. The expected
 * order of calls is: the constructor builds six input and six output jacks, MapJacks binds them to
 * the box's jacks, ProcessBitstream reads the words and caches the placed cell, and then the
 * propagate and verify methods compare the decoded fields with jack signals and cell settings. The
 * decoded fields are shared state between ProcessBitstream and every Verify method, so verifying
 * before decoding compares against default zero values and a null cell.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;


namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// Bitstream view of one UDB datapath; it holds the decoded routing selectors and static
    /// control bits until they are verified.
    /// </summary>
    class CyPkBVDatapath : CyPkBVChipResource
    {
        /// <summary>
        /// Count of jacks on each side and also the number of output muxes; MapJacks relies on the
        /// box owning 2 * MAX_JACKS jacks, inputs first.
        /// </summary>
        private const int MAX_JACKS = 6;

        /// <summary>
        /// The jacks are built with the given owner rather than this object, and under this
        /// datapath's name; m_outMux gets one selector slot per output jack.
        /// </summary>
        public CyPkBVDatapath(CyPkBVChipResource owner, CyPkDPLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            m_owner = owner;
            m_ijacks = new CyPkBVJack[MAX_JACKS];
            CyPkBVJack.ConstructJacks(m_ijacks, m_owner, m_name, CyDirection.Input, log);
            m_ojacks = new CyPkBVJack[MAX_JACKS];
            CyPkBVJack.ConstructJacks(m_ojacks, m_owner, m_name, CyDirection.Output, log);
            m_outMux = new byte[MAX_JACKS];
            // Marks this resource as owning its jacks.
            m_isJackOwner = true;
        }

        public CyPkBVJack[] InputJacks { get { return m_ijacks; } }
        public CyPkBVJack[] OutputJacks { get { return m_ojacks; } }

        /// <summary>
        /// Reads 18 consecutive words starting at offset, keeps only the low byte of each, and
        /// returns the offset just past them. Word order: three RAD/load/SI/CI selector words after
        /// the first two RAD words, three output-mux words, the out_sync word, then the static
        /// control bytes. For example, offset 40 returns 58.
        /// </summary>
        public int ProcessBitstream(CyConfigBitsSection section, int offset, CyPkUdb udb, out CyErr err)
        {
            err = CyErr.Ok;
            int curOffset = offset;

            // The cell is null when the UDB's datapath carries nothing or carries something that
            // is not a datapath cell; VerifyConfig and VerifyClockReset skip all checks in that
            // case.
            m_dpcell = udb.Dp.IsCarryingCell ? udb.Dp.CarriedAsCell as CyPkDatapathCell : null;
            m_dpCompDef = m_dpcell != null ? m_dpcell.CompDef as CyPkCompDefDatapathCell : null;

            // The first two words carry the RAD0, RAD1 and RAD2 selectors; their values are later
            // read by GetInputFromMux, where 1 to 6 pick an input jack.
            byte bits = (byte)section.GetWord(curOffset++);
            m_rad0Mux = (byte)CyPkBVBitUtility.GetBits(bits, 0, 2);
            m_rad1Mux = (byte)CyPkBVBitUtility.GetBits(bits, 4, 6);
            bits = (byte)section.GetWord(curOffset++);
            m_rad2Mux = (byte)CyPkBVBitUtility.GetBits(bits, 0, 2);

            bits = (byte)section.GetWord(curOffset++);
            m_f0ldMux = (byte)CyPkBVBitUtility.GetBits(bits, 0, 2);
            m_f1ldMux = (byte)CyPkBVBitUtility.GetBits(bits, 4, 6);
            bits = (byte)section.GetWord(curOffset++);
            m_d0ldMux = (byte)CyPkBVBitUtility.GetBits(bits, 0, 2);
            m_d1ldMux = (byte)CyPkBVBitUtility.GetBits(bits, 4, 6);
            bits = (byte)section.GetWord(curOffset++);
            m_siMux = (byte)CyPkBVBitUtility.GetBits(bits, 0, 2);
            m_ciMux = (byte)CyPkBVBitUtility.GetBits(bits, 4, 6);

            // Each output mux selector takes a nibble, two selectors per word, giving values 0 to
            // 15 that GetDpOutputPortDefFromMux maps to a datapath output port.
            bits = (byte)section.GetWord(curOffset++);
            m_outMux[0] = (byte)CyPkBVBitUtility.GetBits(bits, 0, 3);
            m_outMux[1] = (byte)CyPkBVBitUtility.GetBits(bits, 4, 7);
            bits = (byte)section.GetWord(curOffset++);
            m_outMux[2] = (byte)CyPkBVBitUtility.GetBits(bits, 0, 3);
            m_outMux[3] = (byte)CyPkBVBitUtility.GetBits(bits, 4, 7);
            bits = (byte)section.GetWord(curOffset++);
            m_outMux[4] = (byte)CyPkBVBitUtility.GetBits(bits, 0, 3);
            m_outMux[5] = (byte)CyPkBVBitUtility.GetBits(bits, 4, 7);
            bits = (byte)section.GetWord(curOffset++);
            // One bit per output mux; a set bit makes that output use the combinational port
            // instead of the registered one.
            m_out_sync = (byte)CyPkBVBitUtility.GetBits(bits, 0, 5);

            // From here on, the words are decoded in the same byte order that VerifyStaticConfig
            // reads from the cell's m_staticControl (index 0 is AMASK, index 8 is the
            // F0_DYN/F1_DYN/FIFO_ADD_SYNC byte).
            m_amask = (byte)section.GetWord(curOffset++);
            m_cmask0 = (byte)section.GetWord(curOffset++);
            m_cmask1 = (byte)section.GetWord(curOffset++);
            bits = (byte)section.GetWord(curOffset++);
            m_si_sela = (byte)CyPkBVBitUtility.GetBits(bits, 0, 1);
            m_si_selb = (byte)CyPkBVBitUtility.GetBits(bits, 2, 3);
            m_def_si = CyPkBVBitUtility.GetBit(bits, 4);
            m_amask_en = CyPkBVBitUtility.GetBit(bits, 5);
            m_cmask0_en = CyPkBVBitUtility.GetBit(bits, 6);
            m_cmask1_en = CyPkBVBitUtility.GetBit(bits, 7);
            bits = (byte)section.GetWord(curOffset++);
            m_ci_sela = (byte)CyPkBVBitUtility.GetBits(bits, 0, 1);
            m_ci_selb = (byte)CyPkBVBitUtility.GetBits(bits, 2, 3);
            m_cmp_sela = (byte)CyPkBVBitUtility.GetBits(bits, 4, 5);
            m_cmp_selb = (byte)CyPkBVBitUtility.GetBits(bits, 6, 7);

            bits = (byte)section.GetWord(curOffset++);
            m_chain0 = CyPkBVBitUtility.GetBit(bits, 0);
            m_chain1 = CyPkBVBitUtility.GetBit(bits, 1);
            m_chain_fb = CyPkBVBitUtility.GetBit(bits, 2);
            m_chain_cmsb = CyPkBVBitUtility.GetBit(bits, 3);
            m_msb_sel = (byte)CyPkBVBitUtility.GetBits(bits, 4, 6);
            m_msb_en = CyPkBVBitUtility.GetBit(bits, 7);

            bits = (byte)section.GetWord(curOffset++);
            m_f0_insel = (byte)CyPkBVBitUtility.GetBits(bits, 0, 1);
            m_f1_insel = (byte)CyPkBVBitUtility.GetBits(bits, 2, 3);
            m_msb_si = CyPkBVBitUtility.GetBit(bits, 4);
            m_pi_dyn = CyPkBVBitUtility.GetBit(bits, 5);
            m_shift_sel = CyPkBVBitUtility.GetBit(bits, 6);
            m_pi_sel = CyPkBVBitUtility.GetBit(bits, 7);

            bits = (byte)section.GetWord(curOffset++);
            m_wrk16_concat = CyPkBVBitUtility.GetBit(bits, 0);
            m_ext_crcprs = CyPkBVBitUtility.GetBit(bits, 1);
            m_fifo_async = CyPkBVBitUtility.GetBit(bits, 2);
            m_fifo_edge = CyPkBVBitUtility.GetBit(bits, 3);
            m_fifo_cap = CyPkBVBitUtility.GetBit(bits, 4);
            m_fifo_fast = CyPkBVBitUtility.GetBit(bits, 5);
            m_f0_ck_inv = CyPkBVBitUtility.GetBit(bits, 6);
            m_f1_ck_inv = CyPkBVBitUtility.GetBit(bits, 7);

            // Only bits 0, 1 and 4 of the last word are decoded.
            bits = (byte)section.GetWord(curOffset++);
            m_f0_dyn = CyPkBVBitUtility.GetBit(bits, 0);
            m_f1_dyn = CyPkBVBitUtility.GetBit(bits, 1);
            m_fifo_add_sync = CyPkBVBitUtility.GetBit(bits, 4);

            // Records the word range that was consumed so that later checks can refer back to the
            // raw bits; EndOffset is exclusive.
            BitSection.Bits = section;
            BitSection.StartOffset = offset;
            BitSection.EndOffset = curOffset;

            return curOffset;
        }

        /// <summary>
        /// These helpers compare the signal that an input selector routes in with the signal the
        /// mapped cell has on the named port; all of them need m_dpcell and m_dpCompDef to be
        /// non-null.
        /// </summary>
        private void VerifyF0LDMux()
        {
            VerifyInputMux(m_f0ldMux, m_dpCompDef.F0Load);
        }

        private void VerifyF1LDMux()
        {
            VerifyInputMux(m_f1ldMux, m_dpCompDef.F1Load);
        }

        private void VerifyD0LDMux()
        {
            VerifyInputMux(m_d0ldMux, m_dpCompDef.D0Load);
        }

        private void VerifyD1LDMux()
        {
            VerifyInputMux(m_d1ldMux, m_dpCompDef.D1Load);
        }

        private void VerifySIMux()
        {
            VerifyInputMux(m_siMux, m_dpCompDef.RouteSi);
        }

        private void VerifyCIMux()
        {
            VerifyInputMux(m_ciMux, m_dpCompDef.RouteCi);
        }

        /// <summary>
        /// RAD selectors are checked against the CSAddr port, with the index choosing which bit of
        /// that port (0, 1 or 2) is compared.
        /// </summary>
        private void VerifyRAD0Mux()
        {
            VerifyRADMux(m_rad0Mux, 0);
        }

        private void VerifyRAD1Mux()
        {
            VerifyRADMux(m_rad1Mux, 1);
        }

        private void VerifyRAD2Mux()
        {
            VerifyRADMux(m_rad2Mux, 2);
        }

        /// <summary>
        /// Checks all six output muxes, passing each index so that VerifyOutputMux can pick the
        /// matching out_sync bit and output jack.
        /// </summary>
        private void VerifyOutputMuxes()
        {
            for (int i = 0; i < m_outMux.Length; ++i)
            {
                VerifyOutputMux(m_outMux[i], (byte)i);
            }
        }

        private void VerifyRADMux(byte muxConfig, int radIdx)
        {
            CySignal jackSignal = GetInputFromMux(muxConfig);
            // The expected signal is the bit at radIdx of the cell's configuration-address port;
            // the jack signal is whatever input the selector routes in, or null for selector 0 or
            // 7.
            CySignal dpSignal = m_dpcell.GetSignal(m_dpCompDef.CSAddr, radIdx);           
            Log.CheckSignalMismatch(dpSignal, jackSignal, m_dpCompDef.CSAddr.Name, Name);
        }

        private void VerifyInputMux(byte muxConfig, CyPortDef pd)
        {
            CySignal jackSignal = GetInputFromMux(muxConfig);
            // A selector of 0 gives a null jack signal, so a port that the cell leaves unconnected
            // matches a disabled mux.
            CySignal dpSignal = m_dpcell.GetSignal(pd);
            Log.CheckSignalMismatch(dpSignal, jackSignal, pd.Name, Name);
        }

        /// <summary>
        /// Looks up the datapath port chosen by this mux and its out_sync bit, then compares that
        /// port's signal with the signal on the corresponding output jack.
        /// </summary>
        private void VerifyOutputMux(byte muxConfig, byte muxIdx)
        {
            bool combinatorial = CyPkBVBitUtility.GetBit(m_out_sync, muxIdx);
            CySignal dpSignal = GetDpOutputFromMux(muxConfig, combinatorial);
            CySignal jackSignal = m_ojacks[muxIdx].Jack.Signal;
            // An output jack with no signal is still compared when it has a wire that reaches
            // further wires, so a routed but undriven output is reported; when there is no wire at
            // all, only a warning is logged.
            if (jackSignal == null)
            {
                CyPkBVWire wire = m_ojacks[muxIdx].ConnectedWire;
                if (wire != null)
                {
                    if (wire.ConnectedWires.Count > 0)
                        Log.CheckSignalMismatch(jackSignal, dpSignal, m_ojacks[muxIdx].Name, Name);
                }
                else
                {
                    string error = String.Format(CyPkBVResource.NoWireConnectedToJack, m_ojacks[muxIdx].Name);
                    Log.WriteWarning(error);
                }
            }
            else
            {
                Log.CheckSignalMismatch(jackSignal, dpSignal, m_ojacks[muxIdx].Name, Name);
            }
        }

        /// <summary>
        /// Returns null when the selector has no port, which then compares as "no signal" against
        /// the jack.
        /// </summary>
        private CySignal GetDpOutputFromMux(byte muxConfig, bool combinatorial)
        {
            CyPortDef pd = GetDpOutputPortDefFromMux(muxConfig, combinatorial);
            if (pd == null) return null;
           return m_dpcell.GetSignal(pd);
        }

        /// <summary>
        /// Maps a 4-bit selector to one of sixteen datapath output ports, either the combinational
        /// or the registered variant with the same order in both tables; for example, selector 9
        /// gives coMsbComb or coMsbReg. Selectors above 15 return null.
        /// </summary>
        public CyPortDef GetDpOutputPortDefFromMux(byte muxConfig, bool combinatorial)
        {
            if (combinatorial)
            {
                switch (muxConfig)
                {
                    case 0: return m_dpCompDef.ce0Comb; 
                    case 1: return m_dpCompDef.cl0Comb;
                    case 2: return m_dpCompDef.z0Comb;
                    case 3: return m_dpCompDef.ff0Comb;
                    case 4: return m_dpCompDef.ce1Comb;
                    case 5: return m_dpCompDef.cl1Comb;
                    case 6: return m_dpCompDef.z1Comb;
                    case 7: return m_dpCompDef.ff1Comb;
                    case 8: return m_dpCompDef.ovMsbComb;
                    case 9: return m_dpCompDef.coMsbComb;
                    case 10: return m_dpCompDef.cMsbComb;
                    case 11: return m_dpCompDef.soComb;
                    case 12: return m_dpCompDef.f0BlkStatComb;
                    case 13: return m_dpCompDef.f1BlkStatComb;
                    case 14: return m_dpCompDef.f0BusStatComb;
                    case 15: return m_dpCompDef.f1BusStatComb;
                }
            }
            else
            {
                switch (muxConfig)
                {
                    case 0: return m_dpCompDef.ce0Reg;
                    case 1: return m_dpCompDef.cl0Reg;
                    case 2: return m_dpCompDef.z0Reg;
                    case 3: return m_dpCompDef.ff0Reg;
                    case 4: return m_dpCompDef.ce1Reg;
                    case 5: return m_dpCompDef.cl1Reg;
                    case 6: return m_dpCompDef.z1Reg;
                    case 7: return m_dpCompDef.ff1Reg;
                    case 8: return m_dpCompDef.ovMsbReg;
                    case 9: return m_dpCompDef.coMsbReg;
                    case 10: return m_dpCompDef.cMsbReg;
                    case 11: return m_dpCompDef.soReg;
                    case 12: return m_dpCompDef.f0BlkStatReg;
                    case 13: return m_dpCompDef.f1BlkStatReg;
                    case 14: return m_dpCompDef.f0BusStatReg;
                    case 15: return m_dpCompDef.f1BusStatReg;
                }
            }

            return null;
        }

        /// <summary>
        /// Example: a selector of 3 returns the signal on m_ijacks[2]; 0 and values of 7 or more
        /// route nothing.
        /// </summary>
        private CySignal GetInputFromMux(byte muxConfig)
        {
            //0 is reserved, 1-6 select an input jack
            if (muxConfig == 0 || muxConfig >= 7) return null;
            return m_ijacks[muxConfig - 1].Jack.Signal;
        }

        /// <summary>
        /// Pushes each output jack's signal onward in order and stops at the first jack that
        /// reports an error.
        /// </summary>
        public CyErr PropagateSignals()
        {
            CyErr err = CyErr.Ok;
            foreach (CyPkBVJack ojack in m_ojacks)
            {
                err = ojack.PropagateSignal();
                if (err.IsNotOk) return err;
            }
            return err;
        }

        /// <summary>
        /// Routing is checked before the static configuration, and only when ProcessBitstream found
        /// a placed datapath cell; the returned code comes from VerifyConfiguration.
        /// </summary>
        public CyErr VerifyConfig()
        {
            CyErr err = CyErr.Ok;
            if (m_dpcell != null)
            {
                err = VerifyIORouting();
                err = VerifyConfiguration();
            }

            return err;
        }

        /// <summary>
        /// Checks output jacks before input jacks and returns the first failing code without
        /// checking the remaining jacks.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            foreach (CyPkBVJack ojack in m_ojacks)
            {
                err = ojack.VerifySignal();
                if (err.IsNotOk) return err;
            }

            foreach (CyPkBVJack ijack in m_ijacks)
            {
                err = ijack.VerifySignal();
                if (err.IsNotOk) return err;
            }
            return err;
        }

        /// <summary>
        /// Each check logs its own mismatches rather than returning them, so this always returns Ok
        /// once every selector has been checked.
        /// </summary>
        public CyErr VerifyIORouting()
        {
            VerifyRAD0Mux();
            VerifyRAD1Mux();
            VerifyRAD2Mux();

            VerifyF0LDMux();
            VerifyF1LDMux();
            VerifyD0LDMux();
            VerifyD1LDMux();

            VerifySIMux();
            VerifyCIMux();

            VerifyOutputMuxes();

            return CyErr.Ok;
        }

        public CyErr VerifyConfiguration()
        {
            VerifyOutSync();
            VerifyStaticConfig();

            return CyErr.Ok;
        }

        /// <summary>
        /// For each output mux, this checks that the out_sync bit agrees with the kind of port the
        /// selector resolves to: the bit should be set exactly when the port is not one of the
        /// registered ports.
        /// </summary>
        public void VerifyOutSync()
        {
            // The port list is indexed like m_ojacks, so pds[i] belongs to output jack i.
            CyPortDef[] pds = GatherOutputPortDefs();
            for (int i = 0; i < pds.Length; ++i)
            {
                CySignal s = m_dpcell.GetSignal(pds[i]);
                if (m_ojacks[i].Jack == null)
                {
                    String err = String.Format(CyPkBVResource.NoJackAssociated, m_ojacks[i].Name);
                    Log.WriteWarning(err);
                }
                else if (s == null || m_ojacks[i].Jack.Signal == null)
                {
                    // ignore-unconnected signal is tied to anything
                }
                else
                {
                    // "sync" is true when the port is combinational, matching the convention that
                    // a set out_sync bit selects the combinational table.
                    bool sync = !IsSynced(pds[i]);
                    bool expectedValue = CyPkBVBitUtility.GetBit(m_out_sync, i);

                    String outPortName = pds[i].Name.ToString().ToUpper();
                    String name = string.Format(CyPkBVResource.OutSyncBit, outPortName, i);
                    Log.CheckBoolMismatch(sync, expectedValue, name, Name);
                }
            }
        }

        /// <summary>
        /// Compares each decoded static control field with the same bit positions in the cell's
        /// m_staticControl bytes, read in order from index 0. The cell array must hold at least
        /// eight bytes; the ninth is checked only when present.
        /// </summary>
        public void VerifyStaticConfig()
        {
            int idx = 0;
            byte bits = m_dpcell.m_staticControl[idx++];
            Log.CheckByteMismatch(bits, m_amask, "AMASK", Name);
            bits = m_dpcell.m_staticControl[idx++];
            Log.CheckByteMismatch(bits, m_cmask0, "CMASK0", Name);
            bits = m_dpcell.m_staticControl[idx++];
            Log.CheckByteMismatch(bits, m_cmask1, "CMASK1", Name);

            bits = m_dpcell.m_staticControl[idx++];
            byte tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 0, 1);
            Log.CheckByteMismatch(tmpBits, m_si_sela, "SI_SELA", Name);
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 2, 3);
            Log.CheckByteMismatch(tmpBits, m_si_selb, "SI_SELB", Name);

            bool tmpBool = CyPkBVBitUtility.GetBit(bits, 4);
            Log.CheckBoolMismatch(tmpBool, m_def_si, "DEF_SI", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 5);
            Log.CheckBoolMismatch(tmpBool, m_amask_en, "AMASK_EN", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 6);
            Log.CheckBoolMismatch(tmpBool, m_cmask0_en, "CMASK0_EN", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 7);
            Log.CheckBoolMismatch(tmpBool, m_cmask1_en, "CMASK1_EN", Name);

            bits = m_dpcell.m_staticControl[idx++];
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 0, 1);
            Log.CheckByteMismatch(tmpBits, m_ci_sela, "CI_SELA", Name);
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 2, 3);
            Log.CheckByteMismatch(tmpBits, m_ci_selb, "CI_SELB", Name);
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 4, 5);
            Log.CheckByteMismatch(tmpBits, m_cmp_sela, "CMP_SELA", Name);
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 6, 7);
            Log.CheckByteMismatch(tmpBits, m_cmp_selb, "CMP_SELB", Name);

            bits = m_dpcell.m_staticControl[idx++];
            tmpBool = CyPkBVBitUtility.GetBit(bits, 0);
            Log.CheckBoolMismatch(tmpBool, m_chain0, "CHAIN0", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 1);
            Log.CheckBoolMismatch(tmpBool, m_chain1, "CHAIN1", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 2);
            Log.CheckBoolMismatch(tmpBool, m_chain_fb, "CHAIN_FB", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 3);
            Log.CheckBoolMismatch(tmpBool, m_chain_cmsb, "CHAIN_CMSB", Name);
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 4, 6);
            Log.CheckByteMismatch(tmpBits, m_msb_sel, "MSB_SEL", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 7);
            Log.CheckBoolMismatch(tmpBool, m_msb_en, "MSB_EN", Name);

            bits = m_dpcell.m_staticControl[idx++];
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 0, 1);
            Log.CheckByteMismatch(tmpBits, m_f0_insel, "F0_INSEL", Name);
            tmpBits = (byte)CyPkBVBitUtility.GetBits(bits, 2, 3);
            Log.CheckByteMismatch(tmpBits, m_f1_insel, "F1_INSEL", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 4);
            Log.CheckBoolMismatch(tmpBool, m_msb_si, "MSB_SI", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 5);
            Log.CheckBoolMismatch(tmpBool, m_pi_dyn, "PI_DYN", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 6);
            Log.CheckBoolMismatch(tmpBool, m_shift_sel, "SHIFT_SEL", Name);
            // PI_SEL is compared with the cell's ParallelInFixed flag instead of bit 7 of its
            // static byte.
            tmpBool = m_dpcell.ParallelInFixed;
            Log.CheckBoolMismatch(tmpBool, m_pi_sel, "PI_SEL", Name);

            bits = m_dpcell.m_staticControl[idx++];
            tmpBool = CyPkBVBitUtility.GetBit(bits, 0);
            Log.CheckBoolMismatch(tmpBool, m_wrk16_concat, "WRK16_CONCAT", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 1);
            Log.CheckBoolMismatch(tmpBool, m_ext_crcprs, "EXT_CRCPRS", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 2);
            Log.CheckBoolMismatch(tmpBool, m_fifo_async, "FIFO_ASYNC", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 3);
            Log.CheckBoolMismatch(tmpBool, m_fifo_edge, "FIFO_EDGE", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 4);
            Log.CheckBoolMismatch(tmpBool, m_fifo_cap, "FIFO_CAP", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 5);
            Log.CheckBoolMismatch(tmpBool, m_fifo_fast, "FIFO_FAST", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 6);
            Log.CheckBoolMismatch(tmpBool, m_f0_ck_inv, "F0_CK_INV", Name);
            tmpBool = CyPkBVBitUtility.GetBit(bits, 7);
            Log.CheckBoolMismatch(tmpBool, m_f1_ck_inv, "F1_CK_INV", Name);

            // The final byte holding F0_DYN, F1_DYN and FIFO_ADD_SYNC is checked only when the
            // cell supplies more than eight static bytes.
            if (idx < m_dpcell.m_staticControl.Length)
            {
                bits = m_dpcell.m_staticControl[idx++];
                tmpBool = CyPkBVBitUtility.GetBit(bits, 0);
                Log.CheckBoolMismatch(tmpBool, m_f0_dyn, "F0_DYN", Name);
                tmpBool = CyPkBVBitUtility.GetBit(bits, 1);
                Log.CheckBoolMismatch(tmpBool, m_f1_dyn, "F1_DYN", Name);
                tmpBool = CyPkBVBitUtility.GetBit(bits, 4);
                Log.CheckBoolMismatch(tmpBool, m_fifo_add_sync, "FIFO_ADD_SYNC", Name);
            }
        }
     
        /// <summary>
        /// True only when pd is one of the sixteen registered output port definitions, compared by
        /// reference; null and all combinational ports give false.
        /// </summary>
        public bool IsSynced(CyPortDef pd)
        {
            return (pd == m_dpCompDef.ce0Reg
                || pd == m_dpCompDef.cl0Reg
                || pd == m_dpCompDef.z0Reg
                || pd == m_dpCompDef.ff0Reg
                || pd == m_dpCompDef.ce1Reg
                || pd == m_dpCompDef.cl1Reg
                || pd == m_dpCompDef.z1Reg
                || pd == m_dpCompDef.ff1Reg
                || pd == m_dpCompDef.ovMsbReg
                || pd == m_dpCompDef.coMsbReg
                || pd == m_dpCompDef.cMsbReg
                || pd == m_dpCompDef.soReg
                || pd == m_dpCompDef.f0BusStatReg
                || pd == m_dpCompDef.f0BlkStatReg
                || pd == m_dpCompDef.f1BusStatReg
                || pd == m_dpCompDef.f1BlkStatReg);
        }

        /// <summary>
        /// Resolves all six output selectors to port definitions using their out_sync bits; entries
        /// are null for selectors that have no port.
        /// </summary>
        public CyPortDef[] GatherOutputPortDefs()
        {
            CyPortDef[] pds = new CyPortDef[MAX_JACKS];
            for (int idx = 0; idx < MAX_JACKS; ++idx)
            {
                bool sync = CyPkBVBitUtility.GetBit(m_out_sync, idx);
                pds[idx] = GetDpOutputPortDefFromMux(m_outMux[idx], sync);
            }

            return pds;
        }

        /// <summary>
        /// Box jacks 0 to 5 become the input jacks and jacks 6 to 11 become the output jacks,
        /// because i carries on from the first loop.
        /// </summary>
        public void MapJacks(CyPkDPBox dpBox)
        {
            int i = 0;
            for (; i < MAX_JACKS; i++)
            {
                m_ijacks[i].Jack = dpBox.GetOwnedJackAt(i);
            }
            for (int j = 0; j < MAX_JACKS; ++j)
            {
                m_ojacks[j].Jack = dpBox.GetOwnedJackAt(i);
                ++i;
            }
        }

        public bool PiSel { get { return m_pi_sel; } }
        public bool PiDyn { get { return m_pi_dyn; } }

        /// <summary>
        /// Checks the clock, the routed clock enable and the reset of the placed cell against the
        /// UDB clock/reset settings; it returns Ok and reports problems only through the log.
        /// </summary>
        internal CyErr VerifyClockReset(CyPkBVClockReset clkRst, CyPkBVClockOptions clkopt)
        {
            if (m_dpcell != null)
            {
                CyPolarity polarity;

                CyPkBVClockResetVerifier clockResetVerifier = new CyPkBVClockResetVerifier(clkRst, Name, Log);

                CySignal signal = m_dpcell.GetClock(out polarity);
                clockResetVerifier.VerifyClock(clkopt, signal, polarity);

                CySignal signalRoute;
                CyPolarity polarityRoute;
                // When the cell uses a routed clock and no external clock, the clock signal itself
                // is checked as the route enable; otherwise the cell's clock enable signal and
                // polarity are checked.
                if (m_dpcell.ExtClkUsed == false && m_dpcell.RoutedClockUsed == true)
                {
                    signalRoute = signal;
                    polarityRoute = polarity;
                }
                else
                {
                    polarityRoute = m_dpcell.ClkEnablePolarity;
                    signalRoute = m_dpcell.ClkEnable;
                }
                clockResetVerifier.VerifyRouteEnable(clkopt, signalRoute, polarityRoute);

                signal = m_dpcell.GetReset(out polarity);
                // "constant" means the reset can never assert: it is absent, or it is tied to a
                // constant whose level is inactive after polarity. Constant zero with positive
                // polarity, or constant one with negative polarity, gives true; constant zero with
                // negative polarity gives false.
                bool constant = (signal == null) || 
                    (signal.IsConstant && (signal.IsZero ^ (polarity == CyPolarity.Neg)));

                // With an alternate reset, EN_RES_DP must be set exactly when the reset can
                // assert, and its polarity is checked under the DP_RES_POL name.
                if (clkRst.AltRes)
                {
                    Log.CheckBoolMismatch(!constant, clkRst.ResDp, "EN_RES_DP", Name);
                    clockResetVerifier.VerifyReset(clkopt, signal, polarity, clkRst.AltRes ? "DP_RES_POL" : "RES_POL", Name);
                }
                else if (!constant)
                {
                    Log.WriteError(CyPkBVResource.UDBResetNotAvailable, signal.Name, Name);
                }
            }

            return CyErr.Ok;
        }


        /// <summary>
        /// Six jacks each, filled by MapJacks; the position in the array matches the mux index.
        /// </summary>
        private CyPkBVJack[] m_ijacks; //[in]
        private CyPkBVJack[] m_ojacks; //[out]
        private CyPkBVChipResource m_owner;
        /// <summary>
        /// Both are set by ProcessBitstream and are null when the UDB holds no datapath cell.
        /// </summary>
        private CyPkDatapathCell m_dpcell;
        private CyPkCompDefDatapathCell m_dpCompDef;
        private byte m_rad0Mux;
        private byte m_rad1Mux;
        private byte m_rad2Mux;
        private byte m_f0ldMux;
        private byte m_f1ldMux;
        private byte m_d0ldMux;
        private byte m_d1ldMux;
        private byte m_siMux;
        private byte m_ciMux;
        /// <summary>
        /// Six 4-bit output selectors, indexed like m_ojacks.
        /// </summary>
        private byte[] m_outMux;
        /// <summary>
        /// Low six bits used, one per output mux; a set bit selects the combinational port.
        /// </summary>
        private byte m_out_sync;
        // Static DP Config
        private byte m_amask;
        private byte m_cmask0;
        private byte m_cmask1;
        private byte m_si_sela;
        private byte m_si_selb;
        private bool m_def_si;
        private bool m_amask_en;
        private bool m_cmask0_en;
        private bool m_cmask1_en;
        private byte m_ci_sela;
        private byte m_ci_selb;
        private byte m_cmp_sela;
        private byte m_cmp_selb;
        private bool m_chain0;
        private bool m_chain1;
        private bool m_chain_fb;
        private bool m_chain_cmsb;
        private byte m_msb_sel;
        private bool m_msb_en;
        private byte m_f0_insel;
        private byte m_f1_insel;
        private bool m_msb_si;
        private bool m_pi_dyn;
        private bool m_shift_sel;
        private bool m_pi_sel;
        private bool m_wrk16_concat;
        private bool m_ext_crcprs;
        private bool m_fifo_async;
        private bool m_fifo_edge;
        private bool m_fifo_cap;
        private bool m_fifo_fast;
        private bool m_f0_ck_inv;
        private bool m_f1_ck_inv;
        private bool m_f0_dyn;
        private bool m_f1_dyn;
        private bool m_fifo_add_sync;
    }
}
