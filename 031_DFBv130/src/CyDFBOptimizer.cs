/*
 * Packs the assembler's two control-store RAM images so that only words reachable from the branch
 * table remain, then rewrites the table's address fields to point into the packed images. Compact
 * first walks the branch table from entry 0. It marks every word that a reached state occupies in
 * RAM A or B, and keeps a small explicit stack of pending two-way branches. CompactRAM then packs
 * each RAM's marked words and records, per original address, where each state starts and ends in
 * the packed layout. Compact finally patches cfsm with those offsets, logs one line per entry
 * through the PrintCfsmLine overloads, and copies the packed images over the caller's arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using DFB_v1_30.Asm;

namespace DFB_v1_30
{
    /// <summary>
    /// Holds the assembler's state table and control words for one run; m_cstoreA and m_cstoreB are
    /// only filled by calling Compact, which resets them each time.
    /// </summary>
    public class CyDFBOptimizer
    {
        /// <summary>
        /// Number of words in each control-store image and in every per-address working array;
        /// Compact copies exactly this many words back into each image.
        /// </summary>
        internal const Int32 MEMSIZE = 1024;
        /// <summary>
        /// Number of branch-table entries walked and patched, and also the most packed words a RAM
        /// may hold before CompactRAM reports a size error.
        /// </summary>
        internal const Int32 CFSIZE = 64;
        internal const Int32 MEMWIDTH = 32;
        internal const Int32 MEMSIZELIMIT = 64;

        /// <summary>
        /// List of states to be mapped into CyRam block A
        /// </summary>
        public List<CyControlWord> m_cstoreA = new List<CyControlWord>();

        /// <summary>
        /// List of states to be mapped into CyRam block B
        /// </summary>
        public List<CyControlWord> m_cstoreB = new List<CyControlWord>();

        /// <summary>
        /// Keyed by branch-table index; every name and source-line lookup below goes through it.
        /// </summary>
        private Dictionary<int, CyState> m_stateTable = null;
        /// <summary>
        /// Indexed by original control-store address so CompactRAM can copy the instructions of a
        /// state spanning addresses strt..i; both RAMs index this same list.
        /// </summary>
        private List<CyControlWord> m_commands = null;

        /// <summary>
        /// Compactor constructor
        /// </summary>
        /// <param name="stateTable">List of states file after assembing</param>
        /// <param name="commands">List of control words from assembler</param>
        public CyDFBOptimizer(Dictionary<int, CyState> stateTable, List<CyControlWord> commands)
        {
            m_stateTable = stateTable;
            m_commands = commands;
        }
        /// <summary>
        /// Finding state name by address
        /// </summary>
        /// <param name="addr">Address of every state</param>
        /// <returns>Name of the state</returns>
        public string GetStateNameFromAddress(Int32 addr)
        {
            // Linear search that returns the label of the first state whose LabelAddress matches,
            // or an empty string if none does.
            foreach (CyState st in m_stateTable.Values)
            {
                if (st.LabelAddress == addr)
                {
                    return st.Label;
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// Pads the label to 14 characters so the tab-separated log columns line up; an unknown
        /// index gives an empty, unpadded string.
        /// </summary>
        public string GetStateNameFromIndexLog(Int32 ind)
        {
            if (m_stateTable.ContainsKey(ind))
            {
                return m_stateTable[ind].Label.PadRight(14, ' ');
            }

            return String.Empty;
        }
        /// <summary>
        /// Unpadded form, used inside error messages.
        /// </summary>
        public string GetStateNameFromIndex(Int32 ind)
        {

            if (m_stateTable.ContainsKey(ind))
            {
                return m_stateTable[ind].Label;
            }

            return String.Empty;
        }
        /// <summary>
        /// Returns -1 when the index is not in the table; the result is passed as the line number
        /// of mapping errors.
        /// </summary>
        public Int32 GetStateLineFromIndex(Int32 ind)
        {
            if (m_stateTable.ContainsKey(ind))
            {
                return m_stateTable[ind].Line;
            }
            return -1;
        }
        

        /// <summary>
        /// Compacting of control frames to less ram size
        /// </summary>
        /// <param name="cstoreA">Output file from assembler of cstore memory block A </param>
        /// <param name="cstoreB">Output file from assembler of cstore memory block B </param>
        /// <param name="cfsm">Output file from assembler of control branch LUT A</param>
        /// <param name="cfsm7">Output file from assembler of control branch LUT B</param>
        /// <returns>Error code</returns>
        public Int32 Compact(ref Int32[] cstoreA, ref Int32[] cstoreB, ref Int32[] cfsm, Int32[] cfsm7)
        {

            // Reset on every call so a repeated compaction does not append to the previous result.
            m_cstoreA = new List<CyControlWord>();
            m_cstoreB = new List<CyControlWord>();

            // Ram* marks reachable original addresses with 1 and Ram*comp receives the packed
            // words; Ram*start and Ram*end map an original address to its packed start or end
            // offset and stay -1 where no state begins or ends.
            Int32[] RamA = new Int32[MEMSIZE];
            Int32[] RamB = new Int32[MEMSIZE];
            Int32[] RamAcomp = new Int32[MEMSIZE];
            Int32[] RamBcomp = new Int32[MEMSIZE];
            Int32[] RamAstart = new Int32[MEMSIZE];
            Int32[] RamBstart = new Int32[MEMSIZE];
            Int32[] RamAend = new Int32[MEMSIZE];
            Int32[] RamBend = new Int32[MEMSIZE];

            // Per branch-table entry, CF_visit and CF_ram record whether and in which RAM (0 = A,
            // 1 = B, -1 = never reached) the entry was walked; CF_state1, CF_state2 and CF_cond
            // form the stack of pending branches, with CFtop as its top index and -1 meaning
            // empty.
            Int32[] CF_visit = new Int32[CFSIZE];
            Int32[] CF_ram = new Int32[CFSIZE];
            Int32[] CF_state1 = new Int32[CFSIZE];
            Int32[] CF_state2 = new Int32[CFSIZE];
            Int32[] CF_cond = new Int32[CFSIZE];

            // Bit 0 of a control word marks the last word of a state.
            Int32 ma = 1;
            Int32 mem_addrA = 0;
            Int32 mem_addrB = 0;
            Int32 CFtop = -1;
            Int32 CFram = 0;
            Int32 CfsmAddr = 0;
            Int32 cstore_end = MEMSIZE - 1;
            Int32 curState = 0;
            for (Int32 i = 0; i < MEMSIZE; i++)
            {
                RamA[i] = 0;
                RamB[i] = 0;
                RamAcomp[i] = 0;
                RamBcomp[i] = 0;
                RamAstart[i] = -1;
                RamAend[i] = -1;
                RamBstart[i] = -1;
                RamBend[i] = -1;
            }
            for (Int32 i = 0; i < CFSIZE; i++)
            {
                CF_visit[i] = 0;
                CF_ram[i] = -1;
                CF_state1[i] = 0;
                CF_state2[i] = 0;
                CF_cond[i] = 0;
            }

            Int32 done = 0;

            CyParameters.PrintLine(Properties.Resources.CmpVersion);
            // Browsing through all FM states
            while (done == 0)
            {
                CF_visit[CfsmAddr] = 1;
                // Recorded before the walk moves on, so the patch pass later knows which RAM holds
                // this entry's own frame.
                CF_ram[CfsmAddr] = CFram;

                #region Frame counting
                // Indexing a number of frames in cstores
                Int32 memold = 0;
                // Marks words from the current address up to and including the first one with bit
                // 0 set, leaving the address just past the frame. The guard stops the scan at the
                // last address. Example: starting at 4 with bit 0 set only at 6 marks 4, 5 and 6,
                // sets memold to 4 and leaves the address at 7.
                if (CFram == 0)
                {
                    memold = mem_addrA;
                    while ((cstoreA[mem_addrA] & ma) == 0 && mem_addrA + 1 < MEMSIZE)
                    {
                        RamA[mem_addrA++] = 1;
                        cstore_end = mem_addrA;
                    }
                    RamA[mem_addrA++] = 1;
                    cstore_end = mem_addrA;
                }
                else
                {
                    memold = mem_addrB;
                    while ((cstoreB[mem_addrB] & ma) == 0 && mem_addrB + 1 < MEMSIZE)
                    {
                        RamB[mem_addrB++] = 1;
                        cstore_end = mem_addrB;
                    }
                    RamB[mem_addrB++] = 1;
                    cstore_end = mem_addrB;
                }
                #endregion
                #region Selection of branching conditions
                // Filling state condition lines
                curState = 0;
                // Setting branching condition for each state
                if (((cfsm[CfsmAddr] >> 23) & 1) > 0) // If Branch node
                {
                    // getting frame length for loop back to the start of state 
                    Int32 frameleng = (Int32)(cfsm[CfsmAddr] & 0b11111);
                    // setting current state index
                    Int32 mainbranch = CfsmAddr;
                    // temporary state value for checking
                    curState = (Int32)(cfsm7[CfsmAddr] & 0b1111111);
                    // temporary values for checking
                    if (curState != memold)
                    {
                        // Reached when a loop entry (cfsm bit 23) names, in cfsm7 bits 0-6, a loop
                        // target other than the start of the frame just scanned; a loop may only
                        // jump back to the beginning of its own state, so the walk aborts.
                        CyParameters.PrintLine(Properties.Resources.CmpFailedNotPureLoop, CyParameters.COLOR_ERROR);
                        CyParameters.PrintLine("Debug Info: fjaddr {0:D} tmp {1:D} nstate {2:D} cfsm {3:D}, fjaddr!=tmp",
                            CyParameters.COLOR_ERROR,
                            curState, memold, frameleng, cfsm7[CfsmAddr]);
                        return -1;
                    }
                    // next state index
                    Int32 next_state = (cfsm7[CfsmAddr] >> 14) & 0b1111111;
                    // setting new current state index
                    CfsmAddr = frameleng;

                    // Switching to the other ram
                    if (CFram == 1)
                    {
                        // A loop entry always hands over to the other RAM, whose scan restarts at
                        // the next state's address from cfsm7 bits 14-20, while the walk continues
                        // at the branch-table entry in cfsm bits 0-4.
                        CFram = 0;
                        mem_addrA = next_state;
                    }
                    else
                    {
                        CFram = 1;
                        mem_addrB = next_state;
                    }
                }
                else
                {
                    // Non-loop entry: bits 24-30 hold the condition, bits 0-4 and 5-9 hold two
                    // successor branch-table entries, and cfsm7 bits 14-20 holds the start of the
                    // next state in the other RAM.
                    Int32 condition = (Int32)((cfsm[CfsmAddr] >> 24) & 0x7F);

                    Int32 frameleng = (Int32)(cfsm[CfsmAddr] & 0b11111);
                    Int32 framelengJump = (Int32)((cfsm[CfsmAddr] >> 5) & 0b11111);
                    Int32 next_state = (cfsm7[CfsmAddr] >> 14) & 0b1111111;
                    CfsmAddr = frameleng;

                    // If richer branching
                    if (condition > 1)
                    {
                        // A condition above 1 means two successors. The walk follows the bits 5-9
                        // entry now, still in the same RAM. It pushes the bits 0-4 entry so that
                        // entry resumes later in the other RAM at next_state.
                        CfsmAddr = framelengJump;
                        CFtop = CFtop + 1;
                        CF_state1[CFtop] = frameleng;
                        // Stores the opposite of the current RAM, since the pushed successor runs
                        // in the other block.
                        if (CFram == 1)
                        {
                            CF_state2[CFtop] = 0;
                        }
                        else
                        {
                            CF_state2[CFtop] = 1;
                        }
                        CF_cond[CFtop] = (Int32)next_state;
                    }
                    // or if base
                    if (condition == 1)
                    {
                        // Condition 1 hands over to the other RAM at next_state; condition 0 skips
                        // both branches and keeps scanning the current RAM right after this frame.
                        if (CFram == 0)
                        {
                            CFram = 1;
                            mem_addrB = next_state;
                        }
                        else
                        {
                            CFram = 0;
                            mem_addrA = next_state;
                        }
                    }
                }
                #endregion
                #region custom section
                // If the next entry was already walked, pending branches are popped until an
                // unvisited one turns up; with an empty stack the walk ends. Popping repeats
                // because a pushed target may have been reached by another path in the meantime.
                Int32 visit = 0;
                while (visit == 0)
                {
                    // State already visited
                    if (CF_visit[CfsmAddr] == 1)
                    {
                        // Return to the last pending branch
                        if (CFtop >= 0)
                        {
                            // Restores the pushed entry, its RAM and that RAM's scan address, then
                            // drops the stack top.
                            CfsmAddr = (Int32)CF_state1[CFtop];
                            CFram = (Int32)CF_state2[CFtop];
                            if (CFram == 0)
                            {
                                mem_addrA = (Int32)CF_cond[CFtop];
                            }
                            else
                            {
                                mem_addrB = (Int32)CF_cond[CFtop];
                            }
                            CFtop--;
                        }
                        else
                        {
                            visit = 1;
                            done = 1;
                        }
                    }
                    else
                    {
                        visit = 1;
                    }
                }
                #endregion
            }

            CyParameters.PrintLine("");
            // Now compacting of lines

            // States for the first ram
            CyParameters.PrintLine(Properties.Resources.CmpCyRamA);
            // Runs only after the walk, since it packs just the words the walk marked and fills
            // the start/end maps that the patch pass below reads.
            Int32 ramAerror = CompactRAM(ref cstoreA, ref RamA, ref RamAcomp, ref RamAstart, ref RamAend, "A", ref m_cstoreA);

            // States for the second ram
            CyParameters.PrintLine(Properties.Resources.CmpCyRamB);
            Int32 ramBerror = CompactRAM(ref cstoreB, ref RamB, ref RamBcomp, ref RamBstart, ref RamBend, "B", ref m_cstoreB);

            CyParameters.PrintLine("");
            // Either RAM exceeding CFSIZE packed words fails the call before cfsm is touched.
            if (ramAerror != 0 || ramBerror != 0)
            {
                CyParameters.AddError(string.Format(Properties.Resources.CmpFailedCStoreSize, CFSIZE), CyMessageType.Error);
                return -1;
            }

            CyParameters.PrintLine(Properties.Resources.CmpCFSMDescription);
            CyParameters.PrintLine("State{0}{0}{0}| Jump if true{0}{0}| Jump if false{0}{0}| Branch", CyParameters.COLOR_LOG_HEADER, '\t');

            // Counts entries whose targets have no packed offset; after logging, any nonzero count
            // fails the call.
            Int32 queue = 0;
            Color clr = CyParameters.COLOR_BASE;
            for (Int32 CF = 0; CF < CFSIZE; CF++)
            {
                // For non-loop entries this is the branch condition; GeneratedBranchValue prints
                // it only when it is above 1.
                curState = (Int32)((cfsm[CF] >> 24) & 0x7F);
                // Richer branching used
                if (((cfsm[CF] >> 23) & 1) > 0)
                {
                    // Loop entry: the three cfsm7 fields are original addresses of the loop start
                    // (bits 0-6), loop end (bits 7-13) and next state (bits 14-20), translated
                    // here through the start/end maps of the RAMs involved.
                    Int32 index1 = cfsm7[CF] & 0b1111111;
                    Int32 index2 = (cfsm7[CF] >> 7) & 0b1111111;
                    Int32 index0 = (cfsm7[CF] >> 14) & 0b1111111;

                    Int32 jmp_curind = (Int32)(cfsm[CF] & 0b11111); 

                    // Changing step 
                    if (CF_ram[CF] == 0)
                    {
                        clr = CyParameters.COLOR_BASE;
                        // Any address that is not the start or end of a packed state counts as one
                        // error and turns the log line red.
                        if (RamAstart[index1] < 0 || RamBstart[index0] < 0 || RamAend[index2] < 0)
                        {
                            queue += 1;
                            clr = CyParameters.COLOR_ERROR;
                        }
                        // Each pair clears a 6-bit field and adds a packed offset: bits 5-10 get
                        // the loop start in this RAM, bits 11-16 the loop end, and bits 17-22 the
                        // next state's start in the other RAM. Example: a loop start packed at
                        // offset 3 sets bits 5-10 to 3, which adds 96.
                        cfsm[CF] -= cfsm[CF] & 0b11111100000;
                        cfsm[CF] += RamAstart[index1] << 5;

                        cfsm[CF] -= cfsm[CF] & 0b11111100000000000;
                        cfsm[CF] += RamAend[index2] << 11;

                        cfsm[CF] -= cfsm[CF] & 0b11111100000000000000000;
                        cfsm[CF] += RamBstart[index0] << 17;

                        PrintCfsmLine(CF, "B", RamBstart[index0], jmp_curind, "A", RamAstart[index1], RamAend[index2], CF, clr);
                    }
                    // Same patch with the roles of A and B swapped, for entries walked in RAM B.
                    if (CF_ram[CF] == 1)
                    {
                        clr = CyParameters.COLOR_BASE;
                        if (RamBstart[index1] < 0 || RamAstart[index0] < 0 || RamBend[index2] < 0)
                        {
                            queue = queue + 1;
                            clr = CyParameters.COLOR_ERROR;
                        }
                        cfsm[CF] -= cfsm[CF] & 0b11111100000;
                        cfsm[CF] += RamBstart[index1] << 5;

                        cfsm[CF] -= cfsm[CF] & 0b11111100000000000;
                        cfsm[CF] += RamBend[index2] << 11;

                        cfsm[CF] -= cfsm[CF] & 0b11111100000000000000000;
                        cfsm[CF] += RamAstart[index0] << 17;

                        PrintCfsmLine(CF, "A", RamAstart[index0], jmp_curind, "B", RamBstart[index1], RamBend[index2], CF, clr);
                    }
                }
                else
                {                   
                    // Non-loop entry: only the next-state field in bits 17-22 is rewritten; bits
                    // 0-4 and 5-9 are branch-table indices and stay unchanged.
                    Int32 index0 = (cfsm7[CF] >> 14) & 0b1111111;
                    Int32 jmp_curind = (Int32)((cfsm[CF] >> 5) & 0b11111);
                    Int32 jmp_falseind = (cfsm[CF] & 0b11111);

                    // Spliting Base step
                    if (CF_ram[CF] == 0)
                    {
                        clr = CyParameters.COLOR_BASE;
                        if (RamBstart[index0] < 0)
                        {
                            queue = queue + 1;
                            clr = CyParameters.COLOR_ERROR;
                        }
                        Int32 jmp_falsector = (cfsm[CF] & 0b11111100000000000000000);
                        cfsm[CF] -= jmp_falsector;
                        cfsm[CF] += RamBstart[index0] << 17;

                        // With a condition above 1 both successor entries are logged; otherwise
                        // only the bits 0-4 entry is logged.
                        if (curState > 1)
                        {
                            PrintCfsmLine(CF, "B", RamBstart[index0], jmp_falseind, "A", jmp_curind, clr);
                        }
                        else
                        {
                            PrintCfsmLine(CF, "B", RamBstart[index0], jmp_falseind, clr);
                        }
                    }
                    if (CF_ram[CF] == 1)
                    {
                        clr = CyParameters.COLOR_BASE;
                        if (RamAstart[index0] < 0)
                        {
                            queue = queue + 1;
                            clr = CyParameters.COLOR_ERROR;
                        }
                        Int32 jmp_falsector = (cfsm[CF] & 0b11111100000000000000000);
                        cfsm[CF] -= jmp_falsector;
                        cfsm[CF] += RamAstart[index0] << 17;

                        if (curState > 1)
                        {
                            PrintCfsmLine(CF, "A", RamAstart[index0], jmp_falseind, "B", jmp_curind, clr);
                        }
                        else
                        {
                            PrintCfsmLine(CF, "A", RamAstart[index0], jmp_falseind, clr);
                        }
                    }
                }
                // Entries never reached keep CF_ram at -1 and get no line; the binary condition
                // line follows only entries logged without error.
                if (CF_ram[CF] > -1 && clr == CyParameters.COLOR_BASE)
                {
                    CyParameters.PrintLine(GeneratedBranchValue(curState));
                }
            }
            // Overwrites the caller's images with the packed words; addresses past the packed
            // length end up 0.
            for (Int32 y = 0; y < 1024; y++)
            {
                cstoreA[y] = (Int32)RamAcomp[y];
                cstoreB[y] = (Int32)RamBcomp[y];
            }

            // The packed images are already written back at this point even when mapping failed;
            // only the return value signals the failure.
            if (queue != 0)
            {
                CyParameters.PrintLine("");
                CyParameters.PrintLine(Properties.Resources.CmpCFSMError, CyParameters.COLOR_ERROR, queue);
                return -1;
            }
            CyParameters.PrintLine(Properties.Resources.CmpFinished, CyParameters.COLOR_SUCCESS);
            return queue;
        }
        /// <summary>
        /// Logs an entry with two successor states, one per RAM. On error it reports the entry's
        /// own name together with a successor name. The successor is the first one when ramOffset1
        /// is -1 and the second one otherwise.
        /// </summary>
        private void PrintCfsmLine(Int32 index, string ram1, Int32 ramOffset1, Int32 stateIndex1, string ram2, Int32 stateIndex2, Color clr)
        {
            CyParameters.Print("{0}\t| {3} Ram:{1} {2:D2}\t| {5} Ram:{4}   \t| ", clr, GetStateNameFromIndexLog(index), 
                    ram1, ramOffset1, GetStateNameFromIndexLog(stateIndex1), 
                    ram2, GetStateNameFromIndexLog(stateIndex2));
            if (clr != CyParameters.COLOR_BASE)    // Error in mapping
            {
                String StateName = GetStateNameFromIndex(stateIndex1);
                if (ramOffset1 != -1)
                {
                    StateName = GetStateNameFromIndex(stateIndex2);
                }
                CyParameters.PrintLine(String.Empty);
                CyParameters.AddError(string.Format(Properties.Resources.CmpStateCantBeMapped, GetStateNameFromIndex(index), StateName),GetStateLineFromIndex(index));
            }
        }

        /// <summary>
        /// Single-successor form, used for entries whose condition is 0 or 1.
        /// </summary>
        private void PrintCfsmLine(Int32 index, string ram1, Int32 ramOffset1, Int32 stateIndex1, Color clr)
        {
            CyParameters.Print("{0}\t| {3:D2} Ram:{1} {2:D2}\t| \t\t\t\t|", clr, GetStateNameFromIndexLog(index),
                    ram1, ramOffset1, GetStateNameFromIndexLog(stateIndex1));
            if (clr != CyParameters.COLOR_BASE)    // Error in mapping
            {
                CyParameters.PrintLine(String.Empty);
                CyParameters.AddError(string.Format(Properties.Resources.CmpStateCantBeMapped, GetStateNameFromIndex(index), GetStateNameFromIndex(stateIndex1)), GetStateLineFromIndex(index));
            }
        }
        /// <summary>
        /// Form used for loop entries: the first column shows the next state in the other RAM and
        /// the second the loop start in the entry's own RAM.
        /// </summary>
        private void PrintCfsmLine(Int32 index, string ram1, Int32 ramOffset1, Int32 stateIndex1, string ram2, Int32 ramOffset2, Int32 lim, Int32 stateIndex2, Color clr)
        {
            CyParameters.Print("{0}\t| {3} Ram:{1} {2:D2}\t| {6} Ram:{4} {5:D2}\t| ", clr, GetStateNameFromIndexLog(index),
                    ram1, ramOffset1, GetStateNameFromIndexLog(stateIndex1),
                    ram2, ramOffset2, GetStateNameFromIndexLog(stateIndex2), lim);
            if (clr != CyParameters.COLOR_BASE)    // Error in mapping
            {
                String StateName = GetStateNameFromIndex(stateIndex1);
                if (ramOffset1 != -1)
                {
                    StateName = GetStateNameFromIndex(stateIndex2);
                }
                CyParameters.PrintLine(String.Empty);
                CyParameters.AddError(string.Format(Properties.Resources.CmpStateCantBeMapped,GetStateNameFromIndex(index), StateName), GetStateLineFromIndex(index));
            }
        }
        /// <summary>
        /// Renders a condition above 1 as eight binary digits, most significant first, and returns
        /// an empty string for 0 or 1. Example: 5 becomes 00000101; the first digit is always 0
        /// here because callers mask the value to 7 bits.
        /// </summary>
        private String GeneratedBranchValue(Int32 cond)
        {
            StringBuilder print_var = new StringBuilder();
            if (cond > 1)
            {
                print_var.Append("");
                for (Int32 i = 7; i > 0; i--)
                {
                    if ((cond & (1 << i)) > 0)
                    {
                        print_var.Append("1");
                    }
                    else
                    {
                        print_var.Append("0");
                    }
                }
                if ((cond & 1) > 0)
                {
                    print_var.Append("1");
                }
                else
                {
                    print_var.Append("0");
                }
            }
            return print_var.ToString();
        }

        /// <summary>
        /// Compacting one Ram segment by deleting all redundant frames
        /// </summary>
        /// <param name="cstore">Original state map (intact)</param>
        /// <param name="mark">1 - if state frame used, o - otherwise</param>
        /// <param name="comp">New compacted frame states</param>
        /// <param name="start">Start opcode index</param>
        /// <param name="end">End opcode index</param>
        /// <param name="cyram">Cy Ram block name</param>
        /// <param name="listCW">Control Word List to be filled</param>
        /// <returns>0 on success, -1 if the compacted segment is too large</returns>
        private Int32 CompactRAM(ref Int32[] cstore, ref Int32[] mark, 
            ref Int32[] comp, ref Int32[] start, ref Int32[] end, 
            String cyram,ref List<CyControlWord> listCW)
        {
            Int32 ma = 1;
            bool sizeerror = false;
            // Walks the marks in address order, copying marked words into comp back to back; c is
            // the next packed index and strt is the original address where the current state
            // began, or -1 between states.
            Int32 c = 0;
            Int32 comps = 0;
            Int32 strt = -1;
            Int32 nms12 = 0;
            for (Int32 i = 0; i + 1 < MEMSIZE; i++)
            {
                if (mark[i] == 1)
                {
                    // The first marked word after a state end starts a new state, and its packed
                    // index is stored at start[original address].
                    if (strt < 0)
                    {
                        strt = i;
                        comps = c;
                        start[i] = comps;
                    }
                    comp[c] = cstore[i];
                    c++;
                }
                // size error
                if (c > CFSIZE && (cstore[i] & ma) > 0)
                {
                    // Set when a state ends after more than CFSIZE words have been packed; the
                    // scan continues so every state is still listed.
                    sizeerror = true;
                }
                // At a marked state end, the state's source control words go into listCW and its
                // packed end index is stored at end[original address]. Example: marks at 0-2 and
                // 6-7 with ends at 2 and 7 give start[0]=0, end[2]=2, start[6]=3 and end[7]=4.
                if ((cstore[i] & ma) > 0 && i < MEMSIZE && mark[i] == 1)
                {
                    Int32 compe = c - 1;
                    for (Int32 j = strt; j <= i; j++)
                    {
                        listCW.Add(m_commands[j]);
                    }
                    CyParameters.PrintLine("{0:D2} | CyRam:{6} [{4:D2}, {5:D2}] State: \"{1}\" Source Instruction: [{2:D2}, {3:D2}]", 
                        nms12, GetStateNameFromAddress(strt), strt, i, comps, compe, cyram);
                    // Running state number shown in the log.
                    nms12++;
                    end[i] = c - 1;
                    strt = -1;
                }
            }

            if (sizeerror == true)
            {
                CyParameters.PrintLine(Properties.Resources.CmpMemorySize, CyParameters.COLOR_ERROR);
                return -1;
            }
            return 0;
        }

    }
}
