using System;
using System.Diagnostics;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    [DebuggerDisplay("Name={Name}")]
    class CyPkBVChipResource
    {
        /// <summary>
        /// Corresponds to the computed domain of the resource within the PSoC device's netlist of available
        /// resources.
        /// </summary>
        protected readonly CyLocation m_location;
        /// <summary>
        /// Refer to the broad definition of CyPkBVResource and its derived types as descriptive names that collectively
        /// qualify the name of this resource instance with respect to a particular device or product design.
        /// </summary>
        protected string m_name;
        /// <summary>
        /// Refer to below definition for more on the "elements" of a bitSubSection and how they attempt to capture
        /// the intuitive idea behind this type.
        /// </summary>
        protected CyPkBVBitSubSection m_subSection;
        /// <summary>
        /// A resource is indicated as utilized if it has been configured (enabled) by the current PSoC design; a resource
        /// is indicated as unutilized if it has not been configured (disabled) by the current PSoC design.
        /// </summary>
        protected bool m_isUtilized;
        /// <summary>
        /// A resource is indicated as being a "jack Owner" if it has input and/or output jacks defined for it.
        /// This criterion is significant with respect to observing the bitstream signal propagation protocol.
        /// </summary>
        protected bool m_isJackOwner;
        /// <summary>
        /// A log - a general purpose message logging tool - is defined and wired up for the chip resources in order
        /// to permit detecting, enumerating and fully specifying discrepancies between a PSoC design's netlist
        /// specification and the configuration information extracted from the system's bitstream.
        /// </summary>
        protected CyPkBVLog m_log;

        /// <summary>
        /// Constructor
        /// </summary>
        public CyPkBVChipResource(CyLocation location, string name, CyPkBVLog log)
        {
            this.m_location = location;
            this.m_name = name;
            this.m_subSection = new CyPkBVBitSubSection();
            this.m_isUtilized = false;
            this.m_isJackOwner = false;
            this.m_log = log;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CyPkBVChipResource()
        {
        }


        public CyLocation Location { [DebuggerStepThrough] get { return m_location; } }
        /// <summary>
        /// Refer to CyPkChipResource#LocationForName of the device database and copy mainIntegers appended with the name qualifier.
        /// </summary>
        public virtual string Name
        {
            [DebuggerStepThrough]
            get
            {
                return m_name + "@" + m_location.LocationForName;
            }
        }
        /// <summary>
        /// The chip resource is usually characterized by a k width region within the PSoC device's overall configuration
        /// bitstream. This region - broken down into bits - has to be interpreted and serves to establish what the
        /// status of the resource may be; See CyPkBVLog for what "verification" involves with respect to
        /// the "control bits" of the PSoC device's chip resources.
        /// CyPkBVBitSubSection models the characteristics of the subsection of the bitstream pertaining to a resource.
        /// </summary>
        public CyPkBVBitSubSection BitSection
        {
            get
            {
                return this.m_subSection;
            }
        }
        /// <summary>
        /// A resource is indicated as "utilized" if it has been enabled (configured) by the current PSoC design; a resource
        /// is indicated as unutilized if it has not been configured (disabled) by the current PSoC design.
        /// </summary>
        public virtual bool IsUtilized
        {
            [DebuggerStepThrough]
            get
            {
                return this.m_isUtilized;
            }
        }
        /// <summary>
        /// A resource is indicated as being a "jack Owner" if it has input and/or output jacks defined for it.
        /// This criterion is significant with respect to observing the bitstream signal propagation protocol.
        /// </summary>
        public virtual bool IsJackOwner
        {
            [DebuggerStepThrough]
            get
            {
                return this.m_isJackOwner;
            }
        }
        /// <summary>
        /// Describing the context for message logging, among other things - refer to definition of CyPkBVLog - usually
        /// turns out to be somewhere that has a definitive connection to the power, clock, global IO, analog or digital domain within
        /// the PSoC device; the power, clock domains are for instance those that fit into the precise definition pertaining to different
        /// sections of the PSoC device's configuration bitstream.
        /// </summary>
        public CyPkBVLog Log { [DebuggerStepThrough] get { return this.m_log; } }


        /// <summary>
        /// The chip resource is usually characterized by a k width region within the PSoC device's overall configuration
        /// bitstream. This region - broken down into bits - has to be interpreted and serves to establish what the
        /// status of the resource may be; Hence, the spirit of "verification" is to be understood on two or three mainIntegers. For instance,
        /// clock resource verification says that the bits that are exhibited by the resource within the configuration
        /// and when decoded accurately conform to the PSoC designer's netlist specification. It is presumed that the "clock sanity"
        /// performed on the netlist at the back-end level suffices to ensure the correctness of the decoding exercise undertaken
        /// above. If a device cannot be verified to configured as the design netlist then this manifests as a failure during
        /// the verification step; a non-conformance may frequently be an indication of potential failure of the silicon when deployed
        /// in an actual product SKU's representation; this conjecture is what lends logic to the whole concept of defining a verifier
        /// mechanism for the bitstream.
        /// </summary>
        /// <param name="carrier"></param>
        public virtual void MapJacks(CyCarrier carrier)
        {
        }
    }

    [DebuggerDisplay("StartOffset={StartOffset}, EndOffset={EndOffset}")]
    class CyPkBVBitSubSection
    {
        private CyConfigBitsSection m_section;
        private int m_start;
        private int m_end;

        public CyPkBVBitSubSection()
        {
            this.m_start = 0;
            this.m_end = 0;
            this.m_section = null;
        }



        /// <summary>
        /// All configuration bits are (will be) parceled into sections tagged by the structure of the corresponding resource
        /// that is to be verified (using the "verification" definition that is common across all the chip resources).
        /// </summary>
        public CyConfigBitsSection Bits
        {
            get
            {
                return this.m_section;
            }
            set
            {
                this.m_section = value;
            }
        }
        /// <summary>
        /// The argument is the well defined offset from the first byte in the encoding of the configuration bits section
        /// as represented within the PSoC design.
        /// </summary>
        public int StartOffset
        {
            get
            {
                return this.m_start;
            }
            set
            {
                this.m_start = value;
            }
        }
        /// <summary>
        /// The argument is the well defined offset from the first byte in the encoding of the configuration bits section
        /// as represented within the PSoC design.
        /// </summary>
        public int EndOffset
        {
            get
            {
                return this.m_end;
            }
            set
            {
                this.m_end = value;
            }
        }

        public uint [] GetWords(int start, int count)
        {
            int offset = this.m_start + start;
            uint [] words = new uint[count];
            for (int i = 0; i < count; ++i)
                words[i] = m_section.GetWord(offset++);
            return words;
        }
    }

    /// <summary>
    /// A structural relationship describing the degree of control over a clock's behavior when it is put to use.
    /// </summary>
    [DebuggerDisplay("ENSel={ENSel}, ENMode={ENMode}, ENInv={ENInv}, CKInv={CKInv}, FRes={FRes}, ResPol={ResPol}, ResSel={ResSel}, CKSel={CKSel}, ExtCKSel={ExtCKSel}")]
    class CyPkBVClockOptions
    {
        public byte     ENSel;
        public byte     ENMode;
        public bool     ENInv;
        public bool     CKInv;
        public bool     FRes;
        public bool     ResPol;
        public byte     ResSel;
        public byte     CKSel;
        public byte     ExtCKSel;
        public CySignal [] RCIn;

        public CyPkBVClockOptions()
        {
            RCIn = new CySignal[CyPkClkReset.MAX_NUM_INPUTS];
        }

        /// <summary>
        /// Select values 0–7 denote the global clocks; the &gt;= 0 test is always true for a byte.
        /// </summary>
        public bool IsGlobalClock { get { return CKSel >= 0 && CKSel <= 7; } }
        public bool IsExtClock { get { return CKSel == CyPkClkReset.CSEL_EXTCK; } }
        public bool IsBusClock { get { return CKSel == CyPkClkReset.CSEL_BUSCK; } }

        public override string ToString()
        {
            return String.Format("ENSel={0}, ENMode={1}, ENInv={2}, CKInv={3}, FRes={4}, ResPol={5}, ResSel{6}, CKSel={7}, ExtCKSel={8}",
                                 ENSel, ENMode, ENInv, CKInv, FRes, ResPol, ResSel, CKSel, ExtCKSel);

        }
    }
    
    internal class CyPkBVClockResetVerifier
    {
        private string m_ownerName;
        private CyPkBVLog m_log;
        private CyPkBVClockReset m_clockReset;

        public CyPkBVClockResetVerifier(CyPkBVClockReset clockReset, string ownerName, CyPkBVLog log)
        {
            m_clockReset = clockReset;
            m_ownerName = ownerName;
            m_log = log;
        }

        public void VerifyClock(CyPkBVClockOptions clkopt, CySignal clkSignal, CyPolarity polarity)
        {
            CheckClockMismatch(clkSignal, polarity, clkopt, Name);        
        }

        public void VerifyRouteEnable(CyPkBVClockOptions clkopt, CySignal enSignal, CyPolarity polarity)
        {

            // Enable routing is compared only when ENMode selects a routed source; with
            // constant-one or constant-zero enable, ENSel and ENInv are not checked.
            bool inverted = polarity == CyPolarity.INVERT;
            if (clkopt.ENMode != CyPkClkReset.ENMODE_CONSTONE &&
                clkopt.ENMode != CyPkClkReset.ENMODE_CONSTZERO)
            {
                // ENSel is two bits, so it indexes RCIn within 0–3; the entry is null when that
                // input jack is unmapped.
                CySignal srcClkSignal = clkopt.RCIn[clkopt.ENSel];
                CySignal dstClkSignal = enSignal;
                Log.CheckUDBClockEnableMismatch(srcClkSignal, dstClkSignal, Name);
                Log.CheckBoolMismatch(inverted, clkopt.ENInv, "EN_INV", Name);
            }

        }

        public void VerifyReset(CyPkBVClockOptions clkopt, CySignal resetSig, CyPolarity polarity, string polBitName, string name)
        {
            if (resetSig != null)
            {
                bool inverted = polarity == CyPolarity.INVERT;
                Log.CheckBoolMismatch(inverted, clkopt.ResPol, polBitName, name);
                // Only the routing check depends on ResSel being in range; the polarity check
                // above runs even when ResSel is 255.
                if (clkopt.ResSel >= 0 && clkopt.ResSel < CyPkClkReset.MAX_NUM_INPUTS)
                {
                    // A constant reset that is inactive after polarity (a zero that is not
                    // inverted, or a one that is inverted) needs no routed source, so the routing
                    // comparison is skipped.
                    if (!(resetSig.IsConstant && (resetSig.IsZero ^ inverted)))
                    {
                        CySignal srcResetSignal = clkopt.RCIn[clkopt.ResSel];
                        Log.CheckResetMismatch(srcResetSignal, resetSig, name);
                    }
                }
                else
                {
                    Log.WriteError(CyPkBVResource.UDBResetNotAvailable, resetSig.Name.Value, name);
                }                
            }
        }

        public string Name { get { return m_ownerName; } }
        
        public CyPkBVLog Log { get { return m_log; } }

        private void CheckClockMismatch(CySignal clkSignal, CyPolarity polarity, CyPkBVClockOptions clkopt, string ownerName)
        {
            bool inverted = polarity == CyPolarity.INVERT;

            if (clkSignal != null)
            {                
                // Bus clock is tested before global clock so that a signal which is the clock
                // block's global bus output is matched against CSEL_BUSCK rather than a global
                // clock index.
                if (IsBusClock(clkSignal))
                {
                    CheckBusClock(clkSignal, clkopt, ownerName);
                    Log.CheckBoolMismatch(inverted, clkopt.CKInv, "CK_INV", Name);
                }
                else if (clkSignal.IsGlobalClock)
                {
                    CheckGlobalClock(clkSignal, clkopt, ownerName);
                    Log.CheckBoolMismatch(inverted, clkopt.CKInv, "CK_INV", Name);

                }
                else // External Clock
                {
                    // Any clock that is neither bus nor global, and a null clock, are compared
                    // against the routed input selected by ExtCKSel when CKSel picks the external
                    // clock, otherwise by ENSel.
                    CheckExternalClock(clkSignal, clkopt, ownerName);
                }
                
            }
            else
            {
                CheckExternalClock(clkSignal, clkopt, ownerName);
            }
        }

        /// <summary>
        /// A signal counts as the bus clock only when its driver is a clock block cell and it is
        /// exactly that cell's global bus output.
        /// </summary>
        private bool IsBusClock(CySignal clkSignal)
        {
            if (clkSignal == null || clkSignal.Source == null)
            {
                return false;
            }
            CyPkClockBlockCell clkBlockCell = clkSignal.Source.Comp as CyPkClockBlockCell;
            return clkBlockCell != null && clkSignal == clkBlockCell.GetClkBusGlb();                
        }


        private void CheckBusClock(CySignal clkSignal, CyPkBVClockOptions clkopt, string ownerName)
        {
            if (!clkopt.IsBusClock)
            {
                WriteClockError(clkSignal, clkopt, ownerName);
            }
            else
            {
                WriteClockSuccess(clkSignal, clkopt, ownerName);
            }            
        }

        private void CheckExternalClock(CySignal clkSignal, CyPkBVClockOptions clkopt, string ownerName)
        {
            CySignal srcClock;

            if (clkopt.IsExtClock)
            {
                srcClock = clkopt.RCIn[clkopt.ExtCKSel];
            }
            else
            {
                srcClock = clkopt.RCIn[clkopt.ENSel];
            }

            bool inverted = false;
            // A missing design clock and a constant-zero signal are treated as equivalent, so any
            // pairing of null and zero between the design clock and the selected input counts as a
            // constant-zero clock, which then matches only when CKInv is clear.
            bool isConstZero = (clkSignal == srcClock && clkSignal == null) ||
                               (clkSignal == srcClock && clkSignal != null && clkSignal.IsZero) ||
                               (srcClock != null && srcClock.IsZero && clkSignal == null) ||
                               (clkSignal != null && clkSignal.IsZero == true && srcClock == null);
            if (isConstZero && clkopt.CKInv == inverted)
            {
                WriteClockSuccess(clkSignal, clkopt, ownerName);
            }
            else if (!clkopt.IsExtClock)
            {
                // Two cases that are still OK
                if (clkSignal == srcClock &&                                // a)
                    clkopt.ENMode == CyPkClkReset.ENMODE_SYNCHRONIZED &&    // b)
                    clkopt.CKSel == CyPkClkReset.CSEL_BUSCK &&              // c)
                    clkopt.CKInv == inverted)                               // d)
                {
                    // This is OK
                    WriteClockSuccess(clkSignal, clkopt, ownerName);
                }
                else
                {
                    WriteClockError(clkSignal, clkopt, ownerName);
                }
            }
            else
            {
                // This repeats the read done at the top of the method for the external-clock case.
                srcClock = clkopt.RCIn[clkopt.ExtCKSel];
                if (clkSignal != srcClock)
                {
                    WriteClockError(clkSignal, clkopt, ownerName);
                }
                else
                {
                    WriteClockSuccess(clkSignal, clkopt, ownerName);
                }
            }
        }

        private void CheckGlobalClock(CySignal clkSignal, CyPkBVClockOptions clkopt, string ownerName)
        {
            // Global clocks match when the signal's ClockId equals the decoded CKSel value.
            if (clkSignal.ClockId != clkopt.CKSel)
            {
                WriteClockError(clkSignal, clkopt, ownerName);
            }
            else
            {
                WriteClockSuccess(clkSignal, clkopt, ownerName);
            }
        }

        private void WriteClockError(CySignal clkSignal, CyPkBVClockOptions clkopt, string ownerName)
        {
            string msg;
            // A null design clock that fails matching is logged as a warning, not an error.
            if (clkSignal != null)
            {
                msg = String.Format(CyPkBVResource.ClockMismatch, DumpClockSignalDetails(clkSignal), clkopt, ownerName);
                Log.WriteError(msg);
            }
            else
            {
                msg = String.Format(CyPkBVResource.ClockSignalNull, ownerName);
                Log.WriteWarning(msg);
            }
        }

        private void WriteClockSuccess(CySignal clkSignal, CyPkBVClockOptions clkopt, string ownerName)
        {
            string msg = String.Format(CyPkBVResource.ClockMatch, DumpClockSignalDetails(clkSignal), clkopt, ownerName);
            Log.WriteSuccess(msg);
        }

        private string DumpClockSignalDetails(CySignal clksignal)
        {
            if (clksignal != null)
            {
                string details = String.Format("Name: {0}, IsGlobal: {1}, IsBus: {2}, ClkId: {3}",
                                     clksignal.Name, clksignal.IsGlobalClock, IsBusClock(clksignal), clksignal.ClockId);
                return details;
            }
            return String.Empty;
        }
    }
    
    /// <summary>
    /// For complete source documentation of how bitstream verification is accomplished, please refer to
    /// the PSoC3 Bit Verification Domain Documentation.
    /// </summary>
    internal class CyPkBVClockReset : CyPkBVChipResource
    {
        /// <summary>
        /// We are thinking about the extended family of clock reset structures that are
        /// available on these resources for a few reasons for instance synchronization
        /// of clock switching has been defined to occur through teh clockblock and
        /// not via the clock reset structure.
        /// </summary>
        private CyPkBVJack[] m_ijacks;
        /// <summary>
        /// Context makes it possible to resolve whether to refer to this clock reset
        /// object within the digital domain or analog domain in an unambiguous manner.
        /// </summary>
        private CyPkBVChipResource m_owner;
        /// <summary>
        /// Horizontal index and vertical index constitute the well defined co-ordinates
        /// of the PSoC design's infrastructure chip resource and as usual, helps resolve the
        /// referent context where this resource's instance is bring referred to.
        /// </summary>
        private CyPkUdb m_udb;
        /// <summary>
        /// Pertaining to PLD 0 on the digital resource.
        /// </summary>
        private CyPkBVClockOptions m_pld0ClkOpt;
        /// <summary>
        /// Pertaining to PLD 1 on the digital resource.
        /// </summary>
        private CyPkBVClockOptions m_pld1ClkOpt;
        /// <summary>
        /// Pertaining to Datapath on the digital resource.
        /// </summary>
        private CyPkBVClockOptions m_dpClkOpt;
        /// <summary>
        /// Pertaining to statctrl on the digital resource.
        /// </summary>
        private CyPkBVClockOptions m_scClkOpt;
        /// <summary>
        /// Please refer to the Digital Features spreadsheet and use the declaration order as the guided
        /// order of enumeration from thin air LSB to thin air MSB.
        /// GlobalUDBWrite.
        /// </summary>
        private bool m_gudb_wr;
        /// <summary>
        /// ResetDatapath.
        /// </summary>
        private bool m_res_dp;
        /// <summary>
        /// ResetStatctrl.
        /// </summary>
        private bool m_res_stat;
        /// <summary>
        /// ResetCount.
        /// </summary>
        private bool m_res_cnt;
        /// <summary>
        /// ResetPolarity.
        /// </summary>
        private bool m_res_pol;
        /// <summary>
        /// ResetSelect.
        /// </summary>
        private byte m_res_sel;
        /// <summary>
        /// AltResetPath.
        /// </summary>
        private bool m_alt_res;
        /// <summary>
        /// ExtSync.
        /// </summary>
        private bool m_ext_sync;
        /// <summary>
        /// ExtCLKSelect.
        /// </summary>
        private byte m_ext_ck_sel;

        /// <summary>
        /// Constructor
        /// </summary>
        public CyPkBVClockReset(CyPkBVChipResource owner, CyPkCRLocation location, string name, CyPkBVLog log):
            base(location, name, log)
        {
            this.m_owner = owner;
            this.m_ijacks = new CyPkBVJack[Arch.CyPkClkReset.MAX_NUM_INPUTS];
            CyPkBVJack.ConstructJacks(m_ijacks, m_owner, this.m_name, CyDirection.INPUT, this.Log);
            this.m_isJackOwner = true;
        }


        public CyPkBVJack [] InputJacks
        {
            get
            {
                return this.m_ijacks;
            }
        }

        /// <summary>
        /// Section has to be assumed as a mechanism to drive forward the process of converting
        /// the bits of the dataset into a well-defined corresponding netlist description.
        /// Refer to "Clock Routing Select Register" part of the extracted portion of
        /// the clocking system tech ref. manual for specifics on the bit fields.
        /// </summary>        
        public int ProcessBitstream(CyConfigBitsSection section, int offset, CyPkUdb udb, out CyErr err)
        {
            err = CyErr.Ok;
            this.m_udb = udb;
            if (section.InitializationType == CyConfigBitsSection.InitType.RESET_DEF1)
            {
                // In the RESET_DEF1 path the four option bytes are read from words 0–3 regardless
                // of offset, and the existing option objects are updated in place rather than
                // replaced, so they must already exist from an earlier non-reset pass; a first
                // call with RESET_DEF1 would dereference null options.
                byte pld0_opt = (byte)section.GetWord(0);    // Refer to 1.3.2.8.1 PLD0 CLKSEL2' Register/CSR_CFG_CLK_SEL2
                UpdateClkOptions(pld0_opt, m_pld0ClkOpt);
                // With the alternate reset path each PLD carries its own ResSel, but
                // UpdateClkOptions on PLD0 does not touch PLD1; this pre-copy is undone below by
                // restoring prev_sel1, so PLD1 ends with the ResSel decoded from its own byte only
                // if that restore is removed.
                if (m_alt_res)
                    m_pld1ClkOpt.ResSel = m_pld0ClkOpt.ResSel;
                byte pld1_opt = (byte)section.GetWord(1);    // Refer to 1.3.2.8.4 PLD1 CLKSEL2' Register/CSR_CFG_CLK_SEL2
                // PLD1's current ResSel is saved before the update so that, under the alternate
                // reset path, the decoded bits 6–7 of pld1_opt are discarded and the previous
                // selection is kept.
                byte prev_sel1 = m_pld1ClkOpt.ResSel;
                UpdateClkOptions(pld1_opt, m_pld1ClkOpt);
                // Restores the saved ResSel; without this the reset-default word for PLD1 would
                // overwrite the reset selection established by the full decode.
                if (m_alt_res)
                    m_pld1ClkOpt.ResSel = prev_sel1;
                byte dp_opt = (byte)section.GetWord(2);    // Refer to 1.3.2.8.6 Datapath ClockSel2 Register/CSR_CFG_CLK_SEL2
                UpdateClkOptions(dp_opt, m_dpClkOpt);
                byte sc_opt = (byte)section.GetWord(3);    // Refer to 1.3.2.8.7 StatCtrl ClockSel2 Register/CSR_CFG_CLK_SEL2
                UpdateClkOptions(sc_opt, m_scClkOpt);
                // Returns 0 rather than an end offset and leaves BitSection unchanged, so callers
                // cannot use this return value to advance through the section in the reset-default
                // case.
                return 0;
            }

            // Seven words are consumed after the four option bytes in a fixed order: pld0, pld1,
            // dp, sc, sel02_ctrl, sel13_ctrl, rst_ctrl, then ext_sync; reordering these reads
            // shifts every decoded field. For offset 10 the words read are 10..17 and the returned
            // end offset is 18.
            int words = offset;
            byte pld0 = (byte)section.GetWord(words++);
            byte pld1 = (byte)section.GetWord(words++);
            byte dp = (byte)section.GetWord(words++);
            byte sc = (byte)section.GetWord(words++);

            byte sel02_ctrl = (byte)section.GetWord(words++);
            byte sel13_ctrl = (byte)section.GetWord(words++);
            byte rst_ctrl = (byte)section.GetWord(words++);
            m_res_sel = (byte)CyPkBVBitUtility.GetBits(rst_ctrl, 0, 1);        // Refer to 1.3.2.10.2 Reset Control Register/CSR_CFG_RST_CTRL
            m_res_pol = CyPkBVBitUtility.GetBit(rst_ctrl, 2);                   // Refer to 1.3.2.10.2 Reset Control Register/CSR_CFG_RST_CTRL
            m_res_cnt = CyPkBVBitUtility.GetBit(rst_ctrl, 3);                   // Refer to 1.3.2.10.2 Reset Control Register/CSR_CFG_RST_CTRL
            m_gudb_wr = CyPkBVBitUtility.GetBit(rst_ctrl, 4);                   // Refer to 1.3.2.10.2 Reset Control Register/CSR_CFG_RST_CTRL

            byte ext_sync = (byte)section.GetWord(words++);
            m_ext_ck_sel = (byte)CyPkBVBitUtility.GetBits(ext_sync, 4, 5);     // Refer to 1.3.2.9.2 External Sync and Extended Clock Configuration' Register/CSR_CFG_EXT_SYNC
            m_res_dp = CyPkBVBitUtility.GetBit(ext_sync, 3);                    // Refer to 1.3.2.9.2 External Sync and Extended Clock Configuration' Register/CSR_CFG_EXT_SYNC
            m_res_stat = CyPkBVBitUtility.GetBit(ext_sync, 2);                    // Refer to 1.3.2.9.2 External Sync and Extended Clock Configuration' Register/CSR_CFG_EXT_SYNC
            m_ext_sync = CyPkBVBitUtility.GetBit(ext_sync, 1);                    // Refer to 1.3.2.9.2 External Sync and Extended Clock Configuration' Register/CSR_CFG_EXT_SYNC                    
            // m_alt_res must be decoded before any InterpretClkOptions call below, because that
            // method chooses between reading ResSel (bits 6–7) and FRes/ResPol based on this flag.
            m_alt_res = CyPkBVBitUtility.GetBit(ext_sync, 0);


            m_pld0ClkOpt = InterpretClkOptions(pld0);
            // The 4-bit CKSel fields of PLD0 and PLD1 share sel02_ctrl (low nibble and high
            // nibble); datapath and statctrl share sel13_ctrl the same way.
            m_pld0ClkOpt.CKSel = (byte)CyPkBVBitUtility.GetBits(sel02_ctrl, 0, 3);

            // Every block receives the same extended-clock selection from ext_sync bits 4–5.
            m_pld0ClkOpt.ExtCKSel = m_ext_ck_sel;

            // Under the alternate reset path PLD1 shares PLD0's reset selection: its top two bits
            // (0xC0, the ResSel field) are replaced with PLD0's while its low six bits (0x3F) are
            // kept. Example: pld0 = 0x80, pld1 = 0x45 gives 0x85, so PLD1 decodes ResSel = 2.
            if (m_alt_res)
                pld1 = (byte)((pld1 & 0x3F) | (pld0 & 0xC0));

            m_pld1ClkOpt = InterpretClkOptions(pld1);
            m_pld1ClkOpt.CKSel = (byte)CyPkBVBitUtility.GetBits(sel02_ctrl, 4, 7);

            m_pld1ClkOpt.ExtCKSel = m_ext_ck_sel;

            m_dpClkOpt = InterpretClkOptions(dp);
            m_dpClkOpt.CKSel = (byte)CyPkBVBitUtility.GetBits(sel13_ctrl, 0, 3);

            m_dpClkOpt.ExtCKSel = m_ext_ck_sel;

            m_scClkOpt = InterpretClkOptions(sc);
            m_scClkOpt.CKSel = (byte)CyPkBVBitUtility.GetBits(sel13_ctrl, 4, 7);

            m_scClkOpt.ExtCKSel = m_ext_ck_sel;

            if (m_alt_res)
            {
                // With the alternate reset path the per-block polarity comes from separate bits:
                // PLD0 and PLD1 share ext_sync bit 6, datapath uses rst_ctrl bit 6 and statctrl
                // rst_ctrl bit 7; these overwrite nothing set by InterpretClkOptions, which skips
                // ResPol in this mode.
                m_pld0ClkOpt.ResPol = CyPkBVBitUtility.GetBit(ext_sync, 6);
                m_pld1ClkOpt.ResPol = m_pld0ClkOpt.ResPol;
                m_dpClkOpt.ResPol = CyPkBVBitUtility.GetBit(rst_ctrl, 6);
                m_scClkOpt.ResPol = CyPkBVBitUtility.GetBit(rst_ctrl, 7);
            }
            else
            {
                // Without the alternate reset path PLD0, PLD1 and statctrl all use the common
                // ResSel from rst_ctrl bits 0–1, and ResPol was already copied from the common
                // flag inside InterpretClkOptions.
                m_scClkOpt.ResSel = m_pld0ClkOpt.ResSel = m_pld1ClkOpt.ResSel = m_res_sel; ;
                // 255 lies outside 0..MAX_NUM_INPUTS-1, so VerifyReset treats the datapath reset
                // as unavailable and logs UDBResetNotAvailable if a reset signal is expected
                // there.
                m_dpClkOpt.ResSel = 255; // Only used for verification if m_alt_res is true
            }

            //
            // Command this operation as having "consumed" the bits of the init-section and having constructed a netlist
            // description/model on the analgous datastructure.
            //
            this.BitSection.Bits = section;
            // StartOffset and EndOffset record the half-open word range [offset, words) consumed
            // by this resource.
            this.BitSection.StartOffset = offset;
            this.BitSection.EndOffset = words;
            return words;
        }

        /// <summary>
        /// Decodes one CLKSEL2 byte: bits 0–1 ENSel, bits 2–3 ENMode, bit 4 ENInv, bit 5 CKInv,
        /// then either bits 6–7 ResSel (alternate reset) or bit 6 FRes with the common ResPol.
        /// CKSel and ExtCKSel are left for the caller to fill.
        /// </summary>
        private CyPkBVClockOptions InterpretClkOptions(byte cfg)
        {
            CyPkBVClockOptions opts = new CyPkBVClockOptions();

            opts.ENSel = (byte)CyPkBVBitUtility.GetBits(cfg, 0, 1);   // Refer to 1.3.2.8.1 PLD0 CLKSEL2' Register/CSR_CFG_CLK_SEL2
            opts.ENMode = (byte)CyPkBVBitUtility.GetBits(cfg, 2, 3);   // Refer to 1.3.2.8.1 PLD0 CLKSEL2' Register/CSR_CFG_CLK_SEL2
            opts.ENInv = CyPkBVBitUtility.GetBit(cfg, 4);        // Refer to 1.3.2.8.1 PLD0 CLKSEL2' Register/CSR_CFG_CLK_SEL2
            opts.CKInv = CyPkBVBitUtility.GetBit(cfg, 5);        // Refer to 1.3.2.8.1 PLD0 CLKSEL2' Register/CSR_CFG_CLK_SEL2
            if (m_alt_res)
            {
                opts.ResSel = (byte)CyPkBVBitUtility.GetBits(cfg, 6, 7);  // Refer to 1.3.2.8.1 PLD0 CLKSEL2' Register/CSR_CFG_CLK_SEL2
            }
            else
            {
                opts.FRes = CyPkBVBitUtility.GetBit(cfg, 6);        // Refer to 1.3.2.8.1 PLD0 CLKSEL2' Register/CSR_CFG_CLK_SEL2
                opts.ResPol = ResPol;
            }
            // RCIn entries stay null for inputs whose jack is not mapped, so MapJacks must run
            // before decoding for routed signals to be compared.
            for (int i = 0; i < CyPkClkReset.MAX_NUM_INPUTS; ++i)
            {
                if (m_ijacks[i].Jack != null)
                {
                    opts.RCIn[i] = m_ijacks[i].Jack.Signal;
                }
            }

            return opts;
        }

        /// <summary>
        /// Copies the decoded fields into an existing options object; CKSel, ExtCKSel and ResPol
        /// are left as they were, and RCIn entries are replaced only where a jack is mapped.
        /// </summary>
        private void UpdateClkOptions(byte cfg, CyPkBVClockOptions clkopt)
        {
            CyPkBVClockOptions opts = InterpretClkOptions(cfg);
            clkopt.ENSel = opts.ENSel;
            clkopt.ENMode = opts.ENMode;
            clkopt.ENInv = opts.ENInv;
            clkopt.CKInv = opts.CKInv;
            if (m_alt_res)
            {
                clkopt.ResSel = opts.ResSel;
            }
            else
            {
                clkopt.FRes = opts.FRes;
            }
            for (int i = 0; i < CyPkClkReset.MAX_NUM_INPUTS; ++i)
            {
                if (m_ijacks[i].Jack != null)
                {
                    clkopt.RCIn[i] = opts.RCIn[i];
                }
            }
        }


        /// <summary>
        /// Propagating the signals in a manner such that - as far as configuration info for this resource is involved -
        /// in tune with the fundamental aspects of signal propagation within a PSoC device's physical domain.
        /// </summary>
        public CyErr PropagateSignals()
        {
            return CyErr.Ok;
        }
        /// <summary>
        /// This will comprise of subsidiary steps in verifying that the chip resource's allocation and de0config is well-defined
        /// with respect to the capacius associated with this resource's role within a PSoC design's netlist specification.
        /// </summary>
        public CyErr VerifyConfig()
        {
            return CyErr.Ok;
        }
        /// <summary>
        /// This is strongly analgous to the operation that is realized under VerificationT.ICverifyResource, and helps
        /// to ensure that the resource configured and ready to operate in a PSoC design can be occupied and its signal appropriately
        /// and be declared to have been correctly utilized.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            // Stops at the first jack whose verification fails and returns that error; later jacks
            // are not checked.
            for (int i = 0; i < m_ijacks.Length; ++i)
            {
                err = m_ijacks[i].VerifySignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            return err;
        }

        /// <summary>
        /// This will give rise to parameterized bit verification for the clkblock and the clkreset resources that are up in
        /// the builtin machinery for resources; This has the noting caveat that the builtin machinery underlies top level entities
        /// that are hardware specific including hardware specific routing assignent.
        /// </summary>
        public void MapJacks(CyPkClkReset clkReset)
        {
            for (int i = 0; i < CyPkClkReset.MAX_NUM_INPUTS; ++i)
            {
                m_ijacks[i].Jack = clkReset.GetOwnedJackAt(i);
            }
        }



        /// <summary>
        /// 1.3.2.8.1 PLD0 CLKSEL2
        /// </summary>
        public CyPkBVClockOptions Pld0ClockOptions
        {
            get
            {
                return this.m_pld0ClkOpt;
            }
        }
        /// <summary>
        /// 1.3.2.8.4 PLD1 CLKSEL2
        /// </summary>
        public CyPkBVClockOptions Pld1ClockOptions
        {
            get
            {
                return this.m_pld1ClkOpt;
            }
        }
        /// <summary>
        /// 1.3.2.8.7 StatCtrl ClockSel2
        /// </summary>
        public CyPkBVClockOptions StatCtrlClockOptions
        {
            get
            {
                return this.m_scClkOpt;
            }
        }
        /// <summary>
        /// 1.3.2.8.6 Datapath ClockSel2 
        /// </summary>
        public CyPkBVClockOptions DatapathClockOptions
        {
            get
            {
                return this.m_dpClkOpt;
            }

        }


        /// <summary>
        /// GlobalUDBWrite.
        /// </summary>
        public bool GlobalUdbWrite
        {
            get
            {
                return this.m_gudb_wr;
            }
        }
        /// <summary>
        /// ResetCount.
        /// </summary>
        public bool ResCnt
        {
            get
            {
                return this.m_res_cnt;
            }
        }
        /// <summary>
        /// ResetStatctrl.
        /// </summary>
        public bool ResStat
        {
            get
            {
                return this.m_res_stat;
            }
        }
        /// <summary>
        /// ResetDatapath.
        /// </summary>
        public bool ResDp
        {
            get
            {
                return this.m_res_dp;
            }
        }
        /// <summary>
        /// ResetPolarity.
        /// </summary>
        public bool ResPol
        {
            get
            {
                return this.m_res_pol;
            }
        }
        /// <summary>
        /// ResetSelect.
        /// </summary>
        public byte ResSel
        {
            get
            {
                return this.m_res_sel;
            }
        }
        public CySignal RoutedReset
        {
            // Uses the common reset select, which is only meaningful when the alternate reset path
            // is off; it throws if the selected jack has no mapped Jack.
            get { return m_ijacks[m_res_sel].Jack.Signal; }
        }

        /// <summary>
        /// ExtSync.
        /// </summary>
        public bool ExtSync
        {
            get
            {
                return this.m_ext_sync;
            }
        }
        /// <summary>
        /// ExtCLKSelect.
        /// </summary>
        public byte ExtClockSel
        {
            get
            {
                return this.m_ext_ck_sel;
            }
        }

        /// <summary>
        /// AltResetPath.
        /// </summary>
        public bool AltRes
        {
            get
            {
                return this.m_alt_res;
            }
        }
    }


    [DebuggerDisplay("HorizontalIndex={HorizontalIndex}, VerticalIndex={VerticalIndex}")]
    class CyPkBVConnectionPoint
    {
        // horizontal and vertical array indices (0 based)
        private int m_horizIdx;
        private int m_vertIdx;

        public CyPkBVConnectionPoint(int horizIdx, int vertIdx)
        {
            this.m_horizIdx = horizIdx;
            this.m_vertIdx = vertIdx;
        }

        public int HorizontalIndex
        {
            get
            {
                return this.m_horizIdx;
            }
            set
            {
                this.m_horizIdx = value;
            }
        }

        public int VerticalIndex
        {
            get
            {
                return this.m_vertIdx;
            }
            set
            {
                this.m_vertIdx = value;
            }
        }
    }
}
