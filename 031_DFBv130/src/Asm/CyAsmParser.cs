/*
 * Assembles a line-based program into the control store, CFSM, compactor CFSM, two data RAMs and
 * ACU RAM objects passed to prime. It is an ANTLR LL(6) parser that reads the same input twice.
 * pass1 runs the recursive line rule over the whole input, records labels, aliases and states
 * keyed by CFSM row, and writes rows while forward references are still unresolved. pass2 takes
 * those tables back, parses again, reports most errors and wires subroutine calls. Each
 * instruction line becomes one control word at control.CLC, and each jump ends a block by writing
 * the current state's CFSM row and advancing cfsm.CLC. Errors go to a shared CyErrorRecorder and
 * to three flags, and parsing carries on after them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;

namespace DFB_v1_30.Asm 
{
    using antlr;
    using antlr.collections.impl;
    using DFB_v1_30.Properties;

	public 	class CyAsmParser : antlr.LLkParser
    {
        #region Public AntlrCode
        /// <summary>
        /// Token type numbers shared with the lexer. Each value is also the index of that token's
        /// display name in tokenNames_, so the two lists must change together.
        /// </summary>
        public const int EOF = 1;
		public const int NULL_TREE_LOOKAHEAD = 3;
		public const int SL_COMMENT = 4;
		public const int NL = 5;
		public const int DW = 6;
		public const int LPAREN = 7;
		public const int RPAREN = 8;
		public const int INT = 9;
		public const int WORD = 10;
		public const int HEX = 11;
		public const int COMMA = 12;
		public const int ORG = 13;
		public const int AREA = 14;
		public const int DATA_A = 15;
		public const int DATA_B = 16;
		public const int CFSM = 17;
		public const int CONTROL = 18;
		public const int ACU = 19;
		public const int LABEL = 20;
		public const int EQUALS = 21;
		public const int HOLD = 22;
		public const int INCR = 23;
		public const int DECR = 24;
		public const int READ = 25;
		public const int WRITE = 26;
		public const int LOADF = 27;
		public const int LOADL = 28;
		public const int LOADM = 29;
		public const int WRITEL = 30;
		public const int SETMOD = 31;
		public const int UNSETMOD = 32;
		public const int CLEAR = 33;
		public const int ADDF = 34;
		public const int SUBF = 35;
		public const int WRITEM = 36;
		public const int WRITEF = 37;
		public const int ADDR = 38;
		public const int DMUX = 39;
		public const int BA = 40;
		public const int SA = 41;
		public const int BRA = 42;
		public const int SRA = 43;
		public const int BM = 44;
		public const int SM = 45;
		public const int BRM = 46;
		public const int SRM = 47;
		public const int BBM = 48;
		public const int BBA = 49;
		public const int BBRM = 50;
		public const int BBRA = 51;
		public const int ABM = 52;
		public const int ABA = 53;
		public const int ABRM = 54;
		public const int ABRA = 55;
		public const int ALU = 56;
		public const int SET0 = 57;
		public const int SET1 = 58;
		public const int SETA = 59;
		public const int SETB = 60;
		public const int NEGA = 61;
		public const int NEGB = 62;
		public const int PASSRAMA = 63;
		public const int PASSRAMB = 64;
		public const int ADD = 65;
		public const int ADDINC = 66;
		public const int SUBA = 67;
		public const int SUBB = 68;
		public const int ABSA = 69;
		public const int ABSB = 70;
		public const int ADDABSA = 71;
		public const int ADDABSB = 72;
		public const int TSUBA = 73;
		public const int TSUBB = 74;
		public const int TADDABSA = 75;
		public const int TADDABSB = 76;
		public const int SQLCMP = 77;
		public const int SQLCNT = 78;
		public const int SQA = 79;
		public const int SQB = 80;
		public const int PASSMAC = 81;
		public const int TDECA = 82;
		public const int CLEARSEM = 83;
		public const int ENSEM = 84;
		public const int ENGLOBALS = 85;
		public const int ENSATRND = 86;
		public const int SETSEM = 87;
		public const int MAC = 88;
		public const int LOADALU = 89;
		public const int CLRA = 90;
		public const int MACC = 91;
		public const int DA = 92;
		public const int DB = 93;
		public const int BUS = 94;
		public const int BUSA = 95;
		public const int BUSB = 96;
		public const int SHIFT = 97;
		public const int R = 98;
		public const int L = 99;
		public const int RIGHT = 100;
		public const int LEFT = 101;
		public const int JMP = 102;
		public const int JMPL = 103;
		public const int JMPS = 104;
		public const int JMPSL = 105;
		public const int JMPSR = 106;
		public const int JMPSLR = 107;
		public const int JMPRET = 108;
		public const int EOB = 109;
		public const int DPSIGN = 110;
		public const int DPTHRESH = 111;
		public const int DPEQ = 112;
		public const int ACUAEQ = 113;
		public const int ACUBEQ = 114;
		public const int IN1 = 115;
		public const int IN2 = 116;
		public const int SAT = 117;
		public const int SEM = 118;
		public const int GLOBALS = 119;
		public const int ACURAM = 120;
		public const int COLON = 121;
		public const int DOT = 122;
		public const int SEMI = 123;
		public const int WS = 124;

		
		/// <summary>
		/// Gives the base parser the display names it uses when it names tokens in its messages.
		/// </summary>
		protected void initialize()
		{
			tokenNames = tokenNames_;
		}
		


		/// <summary>
		/// Protected constructors take the lookahead depth k, and each one runs initialize so that
		/// messages show display names.
		/// </summary>
		protected CyAsmParser(TokenBuffer tokenBuf, int k) : base(tokenBuf, k)
		{
			initialize();
		}
		
		/// <summary>
		/// The public constructors all use a lookahead of 6 tokens.
		/// </summary>
		public CyAsmParser(TokenBuffer tokenBuf) : this(tokenBuf,6)
		{
		}
		
		protected CyAsmParser(TokenStream lexer, int k) : base(lexer,k)
		{
			initialize();
		}
		
		public CyAsmParser(TokenStream lexer) : this(lexer,6)
		{
		}
		
		/// <summary>
		/// Shares input state with another parser, also with a lookahead of 6.
		/// </summary>
		public CyAsmParser(ParserSharedInputState state) : base(state,6)
		{
			initialize();
		}
		#endregion Public AntlrCode

        #region Privates
        /// <summary>
        /// Largest word a data RAM accepts, 2^24 - 1, so dw values for data_A and data_B must fit
        /// in 24 bits.
        /// </summary>
        private const int MAX_DATA_RAM_VALUE = 16777215;
        /// <summary>
        /// Largest value of each 7-bit half of an ACU RAM word. It also sets the width of the three
        /// compactor CFSM fields.
        /// </summary>
        private const int MAX_ACU_RAM_VALUE = 127;
        private const int CHANNEL_A_ADDR = 1;
        private const int CHANNEL_B_ADDR = 0;

        /// <summary>
        /// Target RAMs received from prime. The writes in this class go into these objects, so the
        /// caller sees the assembled image through its own references.
        /// </summary>
        private CyControlRam control;
        private GarbeRiaRam data_A;
        private GarbeRiaRam data_B;
        private CyAcuRam acuRam;
        private CyCFSMRam cfsm;
        private CyCFSMRam compactorCFSM;
        /// <summary>
        /// RAM that org and dw act on. rams() switches it, and prime starts it at data_A.
        /// </summary>
        private CyRam currentRam;

        /// <summary>
        /// Marks pass two, when most diagnostics are reported, subroutine calls are wired and jumps
        /// or writes at control address 0 are rejected.
        /// </summary>
        private bool isPass2;
        /// <summary>
        /// Sticky flag. Once it is set, CfsmSetRow writes no more rows and the jump rules stop
        /// wiring states. pass2 starts from the value pass1 returned.
        /// </summary>
        private bool cfsmError;
        /// <summary>
        /// Set for problems reported as warnings. pass2 returns it as its warning flag.
        /// </summary>
        private bool semanticError;
        /// <summary>
        /// Set for syntax and range errors. pass1 returns it as error, and pass2 ORs it with
        /// cfsmError.
        /// </summary>
        private bool recognitionError;

        /// <summary>
        /// Resynchronisation set inside an instruction line. After a bad part, parsing skips to the
        /// next sub-instruction keyword or line end, so later parts of the same line are still
        /// parsed.
        /// </summary>
        private BitSet restart;
        /// <summary>
        /// Resynchronisation set for whole statements, used by line() and the statement rules.
        /// </summary>
        private BitSet start;

        private Dictionary<string, int> operandDict;
        /// <summary>
        /// Maps a name to a number. A state label maps to the control address its block starts at,
        /// a dw label to the data address it was written to, and an assignment name to -1.
        /// </summary>
        private Dictionary<string, int> labelTable;
        /// <summary>
        /// States keyed by the CFSM row that was current when their label was seen. It is public
        /// because pass1 returns it and pass2 takes it back.
        /// </summary>
        public Dictionary<int, CyState> stateTable;
        /// <summary>
        /// Maps an alias name to the state label it stands for. Assignment lines write it and
        /// GetState(ref string) reads it.
        /// </summary>
        private Dictionary<string, string> assignmentTable;
        /// <summary>
        /// CFSM row numbers of states ended by jmpret. After parsing, pass2 copies each such
        /// state's exit fields to the states that share its label.
        /// </summary>
        private ArrayList subroutines;

        private bool useCompactor;

        private CyErrorRecorder err = new CyErrorRecorder();
        /// <summary>
        /// Every control word built so far, in source order. pass1 hands this list out and checks
        /// its last entry.
        /// </summary>
        private List<CyControlWord> m_commands = new List<CyControlWord>();
        #endregion Privates

        #region Publics
        /// <summary>
        /// When true, CfsmSetRow also fills the compactor CFSM row with three jump fields.
        /// Otherwise that row is written as zero.
        /// </summary>
        public bool UseCompactor
        {
            get
            {
                return useCompactor;
            }
            set
            {
                useCompactor = value;
            }
        }

        /// <summary>
        /// Recorder that every rule writes errors and warnings to. It is created with the parser,
        /// and neither pass clears it.
        /// </summary>
        public CyErrorRecorder Errors
        {
            get
            {
                return err;
            }
            set
            {
                err = value;
            }
        }

        /// <summary>
        /// Must run before pass1. It stores the target RAMs, sets each one's location counter CLC
        /// to 0, and creates empty label, alias and state tables and subroutine list. It also
        /// builds the two resynchronisation sets. The ref parameters are only read, so the caller's
        /// variables are never reassigned.
        /// </summary>
        public void prime(ref CyControlRam control, ref GarbeRiaRam data_A, ref GarbeRiaRam data_B, ref CyAcuRam acuRam, ref CyCFSMRam cfsm, ref CyCFSMRam compactorCFSM)
        {
            this.control = control;
            this.control.CLC = 0;
            this.data_A = data_A;
            this.data_A.CLC = 0;
            this.data_B = data_B;
            this.data_B.CLC = 0;
            this.acuRam = acuRam;
            this.acuRam.CLC = 0;
            this.cfsm = cfsm;
            this.cfsm.CLC = 0;
            this.compactorCFSM = compactorCFSM;
            this.compactorCFSM.CLC = 0;
            this.currentRam = data_A;
            this.operandDict = DictBuilder.BuildDictionary();
            this.labelTable = new Dictionary<string, int>();
            this.assignmentTable = new Dictionary<string, string>();
            this.stateTable = new Dictionary<int, CyState>();
            this.subroutines = new ArrayList();
            
            // restart refers to the tokenSet_0_ object, and the add calls extend that object. 5
            // and 1 are the NL and EOF token types.
            restart = tokenSet_0_;
            restart.add(ACU);
            restart.add(ADDR);
            restart.add(DMUX);
            restart.add(ALU);
            restart.add(MAC);
            restart.add(SHIFT);
            restart.add(WRITE);
            restart.add(5);
            restart.add(1);

            // start is the set the statement-level rules skip to after an error.
            start = tokenSet_1_;
        }


        /// <summary>
        /// Resolves a label to its address or throws. Every caller turns the exception into an
        /// error only in pass two, because in pass one a label defined further down is not yet in
        /// the table.
        /// </summary>
        public int GetLabelValue(string label)
        {
            if (labelTable.ContainsKey(label))
            {
                int value;
                labelTable.TryGetValue(label, out value);
                return value;
            }
            else
            {
                throw new Exception(string.Format(Resources.AsmLabelNotDef, label));
            }
        }

        /// <summary>
        /// Scans the states for the one whose StateNumber equals the current CFSM row and returns
        /// its label address. Returns 0 when no state matches.
        /// </summary>
        public int GetCurrentStateAddress()
        {
            foreach (KeyValuePair<int, CyState> kvp in stateTable)
            {
                CyState state = kvp.Value;
                if (state.StateNumber == cfsm.CLC)
                    return state.LabelAddress;
            }
            return 0;
        }


        /// <summary>
        /// Returns false for a name already in labelTable, and labelInstruction turns that into a
        /// duplicate-label error. A state label records control.CLC, the address the next control
        /// word will get, and opens a state at the current CFSM row. If a second state label comes
        /// before any jump, that row is already taken, and the ArgumentException becomes a
        /// missing-jump error. A dw label records currentRam.CLC - 1 because dw has already written
        /// and advanced. For example, a dw at address 4 leaves CLC at 5, and the label gets 4.
        /// </summary>
        public bool AddLabel(String newLabel, bool isStateLabel, int line)
        {
            if (labelTable.ContainsKey(newLabel))
            {
                return false;
            }
            else
            {
                if (isStateLabel == true)
                {
                    labelTable.Add(newLabel, control.CLC);

                    try
                    {
                        stateTable.Add(cfsm.CLC, new CyState(newLabel, cfsm.CLC, control.CLC, line));
                    }
                    catch (ArgumentException)
                    {
                        throw new RecognitionException(string.Format(Resources.AsmBlockJumpMissing, newLabel));
                    }
                }
                else
                    labelTable.Add(newLabel, currentRam.CLC - 1);

                return true;
            }
        }

        /// <summary>
        /// Reserves the alias in labelTable with -1 so a later label or alias of the same name is
        /// rejected. It then stores the target state name for GetState to follow.
        /// </summary>
        public bool AddAssignment(String newLabel, String stateName)
        {
            if (labelTable.ContainsKey(newLabel))
            {
                return false;
            }
            else
            {
                labelTable.Add(newLabel, -1);
                assignmentTable.Add(newLabel, stateName);
                return true;
            }
        }


        /// <summary>
        /// In pass two, reports a jump made from a state already marked as a subroutine. Returns
        /// that mark, and the jmps-family rules skip wiring when it is true.
        /// </summary>
        public bool SubroutineCheck(CyState state)
        {
            if (state.IsSubroutine && isPass2)
            {
                err.AddError(state, string.Format(Resources.AsmBlockJmpretMissing, state.Label));
                recognitionError = true;
            }
            return state.IsSubroutine;
        }

        /// <summary>
        /// Counterpart of SubroutineCheck for jmpret. In pass two it is an error when no call
        /// parsed earlier in the source has marked the state as a subroutine, since the call rules
        /// set IsSubroutine only in pass two.
        /// </summary>
        public bool NotSubroutineCheck(CyState state)
        {
            if (state.IsSubroutine == false && isPass2)
            {
                err.AddError(state, string.Format(Resources.AsmBlockJmpretMissingNonS, state.Label));
                recognitionError = true;
            }
            return state.IsSubroutine == false;
        }

        /// <summary>
        /// Looks up the state keyed by the current CFSM row. Null means no state label opened this
        /// block, and the callers rely on the resulting NullReferenceException to report it.
        /// </summary>
        public CyState GetCurrentState()
        {
            CyState state;
            if (stateTable.TryGetValue(cfsm.CLC, out state))
                return state;
            else
                return null;
        }


        /// <summary>
        /// Follows one alias level. If label names an assignment it is replaced by the target name,
        /// and target() compares it with the original to word its error. Returns the first state
        /// with that Label in table order, or null.
        /// </summary>
        public CyState GetState(ref string label)
        {
            string translatedLabel = "";
            if (assignmentTable.TryGetValue(label, out translatedLabel))
            {
                label = translatedLabel;
            }
            foreach (KeyValuePair<int, CyState> kvp in stateTable)
            {
                CyState state = kvp.Value;
                if (state.Label.Equals(label))
                    return state;
            }
            return null;
        }

        /// <summary>
        /// Finds the state whose block starts at labelAddress. With no match it falls back to the
        /// state at address 0, and if that is missing too, to a new default CyState, so it never
        /// returns null. The jump rules call it with control.CLC + 1 to find the state after the
        /// current word.
        /// </summary>
        public CyState GetState(int labelAddress)
        {
            foreach (KeyValuePair<int, CyState> kvp in stateTable)
            {
                CyState state = kvp.Value;
                if (state.LabelAddress == labelAddress)
                    return state;
            }
            if (labelAddress != 0)
                return GetState(0);
            return new CyState();
        }

        /// <summary>
        /// Packs one state into a 32-bit CFSM row and writes it at the state's number, together
        /// with a compactor row. SETMOD (31) and PASSRAMA (63) serve here only as maximum values.
        /// They give a 5-bit next-state field and three 6-bit address fields, and with nine 1-bit
        /// flags the layout fills exactly 32 bits. Does nothing once cfsmError is set.
        /// </summary>
        public void CfsmSetRow(CyState currentState)
        {
			BitVector32 cfsmData = new BitVector32(0);
			BitVector32 cfsmCompactorData = new BitVector32(0);

            BitVector32.Section NextStateOnTrueSection = BitVector32.CreateSection(SETMOD);
            BitVector32.Section JumpFalseSection = BitVector32.CreateSection(PASSRAMA, NextStateOnTrueSection);
            BitVector32.Section FalseJumpLimitSection = BitVector32.CreateSection(PASSRAMA, JumpFalseSection);
            BitVector32.Section LabelAddrSection = BitVector32.CreateSection(PASSRAMA, FalseJumpLimitSection);
            BitVector32.Section LoopSection = BitVector32.CreateSection((1), LabelAddrSection);
            BitVector32.Section EobSection = BitVector32.CreateSection((1), LoopSection);
            BitVector32.Section DpSignSection = BitVector32.CreateSection((1), EobSection);
            BitVector32.Section DpThreshSection = BitVector32.CreateSection((1), DpSignSection);
            BitVector32.Section DpEQSection = BitVector32.CreateSection((1), DpThreshSection);
            BitVector32.Section AcuAEQSection = BitVector32.CreateSection((1), DpEQSection);
            BitVector32.Section AcuBEQSection = BitVector32.CreateSection((1), AcuAEQSection);
            BitVector32.Section In1Section = BitVector32.CreateSection((1), AcuBEQSection);
            BitVector32.Section In2Section = BitVector32.CreateSection((1), In1Section);
            // Compactor row layout: three 7-bit fields from bit 0 up, 21 bits in all.
            BitVector32.Section FalseJumpData = BitVector32.CreateSection(MAX_ACU_RAM_VALUE);
            BitVector32.Section AddressData = BitVector32.CreateSection(MAX_ACU_RAM_VALUE, FalseJumpData);
            BitVector32.Section JumpData = BitVector32.CreateSection(MAX_ACU_RAM_VALUE, AddressData);

            if (cfsmError == false)
            {
                try
                {
                    cfsmData[NextStateOnTrueSection] = currentState.NextStateOnTrue;
                    cfsmData[JumpFalseSection] = currentState.FalseJumpAddress;
                    cfsmData[FalseJumpLimitSection] = currentState.FalseJumpLimit;
                    cfsmData[LabelAddrSection] = currentState.JumpAddress;
                    cfsmData[LoopSection] = currentState.Loop;
                    cfsmData[EobSection] = currentState.Eob;
                    cfsmData[DpSignSection] = currentState.DpSign;
                    cfsmData[DpThreshSection] = currentState.DpThresh;
                    cfsmData[DpEQSection] = currentState.DpEQ;
                    cfsmData[AcuAEQSection] = currentState.AcuAEQ;
                    cfsmData[AcuBEQSection] = currentState.AcuBEQ;
                    cfsmData[In1Section] = currentState.In1;
                    cfsmData[In2Section] = currentState.In2;

                    if (useCompactor)
                    {
                        // The compactor's middle field is filled from FalseJumpLimit.
                        cfsmCompactorData[FalseJumpData] = currentState.FalseJumpAddress;
                        cfsmCompactorData[AddressData] = currentState.FalseJumpLimit;
                        cfsmCompactorData[JumpData] = currentState.JumpAddress;
                    }

                    // Rows at or beyond CyCFSMRam.MaxEntries are not written. The error flag is
                    // set in both passes, but the message is added only in pass two.
                    if (currentState.StateNumber >= CyCFSMRam.MaxEntries)
                    {
                        recognitionError = true;
                        if (isPass2)
                            err.AddError(currentState, Resources.AsmCFSMExceedMaximum);
                    }
                    else
                    {
                        // The compactor row is written even when it is still all zero, so it stays
                        // in step with the main row.
                        cfsm.SetRow(currentState.StateNumber, cfsmData);
                        compactorCFSM.SetRow(currentState.StateNumber, cfsmCompactorData);
                    }
                }
                catch (NullReferenceException)
                {
                    if (isPass2)
                        err.AddError(currentState, Resources.AsmCFSMStateError);
                    // A null currentState ends up here. Setting cfsmError stops all later CFSM
                    // writes, so the same cause is not reported row after row.
                    cfsmError = true;
                }
            }
        }
		#endregion Publics

        #region PassOne
        /// <summary>
        /// Runs the first pass over the whole input. It returns the state table and passes labels,
        /// aliases and the control-word list out through the ref parameters for pass2. The program
        /// must end with a jump: if the last control word has Eob 0, all four error outputs and
        /// flags are set and an error is recorded at that word.
        /// </summary>
        public object pass1(ref bool error, ref bool fsmError, ref object labels, ref object assignments, ref List<CyControlWord> commands)
		{
			object returnObject = null;
            line();
            returnObject = stateTable;
            error = recognitionError;
            fsmError = cfsmError;
            labels = labelTable;
            assignments = assignmentTable;
            commands = m_commands;
            // Eob on a word is set only when its line has a jump part. An empty word list skips
            // this check.
            CyControlWord command = (commands != null && commands.Count > 0) ? commands[commands.Count - 1] : null;
            if (command != null && command.Eob == 0)
            {
                err.AddError(command.Line, command.Column, Resources.AsmCyStateCrFailLastJump);
                error = true;
                recognitionError = true;
                fsmError = true;
                cfsmError = true;
            }
		return returnObject;
		}
		
	/// <summary>
	/// Parses one statement and then calls itself for the rest of the input, so recursion depth
	/// grows with the number of statements, and EOF ends it. Exceptions that the statement rules do
	/// not handle themselves reach the catch blocks below.
	/// </summary>
	public void line() //throws RecognitionException, TokenStreamException
	{
		
		
		try {      // for error handling
			switch ( LA(1) )
			{
			case SL_COMMENT:
			case NL:
			case DW:
			case WORD:
			case ORG:
			case AREA:
			case ACU:
			case LABEL:
			{
				// The first token alone picks the statement: acu starts an instruction line, org
				// and area are directives, LABEL a label line, dw a data word, and a bare WORD an
				// alias.
				switch ( LA(1) )
				{
				case ACU:
				{
					command();
					break;
				}
				case ORG:
				{
					orgInstruction();
					break;
				}
				case AREA:
				{
					areaInstruction();
					break;
				}
				case LABEL:
				{
					labelInstruction();
					break;
				}
				case DW:
				{
					defineWord();
					break;
				}
				case WORD:
				{
					assignment();
					break;
				}
				case SL_COMMENT:
				{
					match(SL_COMMENT);
					break;
				}
				case NL:
				{
					match(NL);
					break;
				}
				default:
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				 }
				// Call for the rest of the input. It is skipped when this statement throws up to
				// this frame, so parsing in this pass stops at that statement.
				line();
				break;
			}
			case EOF:
			{
				match(EOF);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
		}
		catch (RecognitionException ex)
		{              
            // In pass one this error is only flagged, not reported.
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), string.Format(Resources.AsmInvalidCode, LT(1)));
            }
            recover(ex,start);
            recognitionError = true;
		}
		catch(TokenStreamRecognitionException ex)
        {
            if (isPass2)
            {
                err.AddError(ex.recog.line, ex.recog.column, string.Format(Resources.AsmCommentIllegalCharacter, ex.Message));
            }
            recognitionError = true;
        }
		catch (System.Exception ex)
		{
           // Any other exception is recorded with its message and no location, in either pass.
           err.AddError(ex.Message);
		}
	}

    /// <summary>
    /// Second pass over the input, using the tables from pass1, with isPass2 set so diagnostics and
    /// subroutine wiring happen. It does not reset the RAM location counters. The addresses it
    /// computes match pass one only if the counters are back at zero, as prime leaves them.
    /// </summary>
    public void pass2(Dictionary<int, CyState> stateTable, Dictionary<string, int> labels, Dictionary<string, string> assignments, ref bool error, ref bool warning, ref bool fsmError)
    {
        this.stateTable = stateTable;
        // Recognition and warning flags start clear so pass two reports on its own. cfsmError is
        // carried over from pass one.
        this.isPass2 = true;
        this.semanticError = false;
        this.recognitionError = false;
        this.cfsmError = fsmError;
        this.labelTable = labels;
        this.assignmentTable = assignments;

        line();

        // After parsing, each state ended by jmpret passes its condition flags and false-jump
        // fields to every state with the same label, and each such row is written again.
        if (cfsmError == false)
        {
            foreach (int subroutineNumber in subroutines)
            {
                CyState subroutineState;
                stateTable.TryGetValue(subroutineNumber, out subroutineState);
                foreach (KeyValuePair<int, CyState> kvp in stateTable)
                {
                    CyState state = kvp.Value;
                    if (state.Label == subroutineState.Label)
                    {
                        state.Loop = subroutineState.Loop;
                        state.Eob = subroutineState.Eob;
                        state.Sat = subroutineState.Sat;
                        state.DpSign = subroutineState.DpSign;
                        state.DpThresh = subroutineState.DpThresh;
                        state.DpEQ = subroutineState.DpEQ;
                        state.AcuAEQ = subroutineState.AcuAEQ;
                        state.AcuBEQ = subroutineState.AcuBEQ;
                        state.In1 = subroutineState.In1;
                        state.In2 = subroutineState.In2;
                        state.FalseJumpLimit = subroutineState.FalseJumpLimit;
                        state.FalseJumpAddress = subroutineState.FalseJumpAddress;
                        // The row is rewritten because these fields changed after the jump rule
                        // first wrote it.
                        CfsmSetRow(state);
                    }
                }
            }
        }

        // Errors combine syntax and CFSM problems. Warnings come only from semanticError.
        error = recognitionError || cfsmError;
        warning = semanticError;
    }
	

	/// <summary>
	/// Parses one instruction line into a control word at control.CLC. The parts must come in a
	/// fixed order: acu, optional addr, dmux, alu, mac, optional shift, optional write, optional
	/// jump, then a newline, comment or EOF. Each part rule recovers on its own, so one bad part
	/// still leaves the others parsed. Once the terminator is matched, control.CLC advances even if
	/// storing the word fails.
	/// </summary>
	public void command() //throws RecognitionException, TokenStreamException
	{
		
		
		IToken  aluAddrToken = null;
		
		BitVector32 cbv = new BitVector32(0);
        int pc = control.CLC;
        CyControlWord currentWord = new CyControlWord(pc);

		
		try {      // for error handling
			// Kept only to place the missing-state error, because the word's own line and column
			// are set inside acuInstruction.
			aluAddrToken = LT(1);
			acuInstruction(ref currentWord);
			{
			// addr is optional, so dmux may follow acu directly.
			switch ( LA(1) )
			{
			case ADDR:
			{
				addrInstruction(ref currentWord);
				break;
			}
			case DMUX:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			dmuxInstruction(ref currentWord);
			aluInstruction(ref currentWord);
			macInstruction(ref currentWord);
			{
			// shift is optional. The listed tokens are the ones that may follow the mac part when
			// shift is left out.
			switch ( LA(1) )
			{
			case SHIFT:
			{
				shiftInstruction(ref currentWord);
				break;
			}
			case EOF:
			case SL_COMMENT:
			case NL:
			case WRITE:
			case JMP:
			case JMPL:
			case JMPS:
			case JMPSL:
			case JMPSR:
			case JMPSLR:
			case JMPRET:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			{
			// write is optional. Only a jump or a line end may follow here when it is left out.
			switch ( LA(1) )
			{
			case WRITE:
			{
				writeInstruction(ref currentWord);
				break;
			}
			case EOF:
			case SL_COMMENT:
			case NL:
			case JMP:
			case JMPL:
			case JMPS:
			case JMPSL:
			case JMPSR:
			case JMPSLR:
			case JMPRET:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			{
			// A line without a jump continues the current block into the next control word.
			switch ( LA(1) )
			{
			case JMP:
			case JMPL:
			case JMPS:
			case JMPSL:
			case JMPSR:
			case JMPSLR:
			case JMPRET:
			{
				jumpInstruction();
                // Eob marks the word that ends a block. pass1 checks it on the last word.
                currentWord.Eob = 1;
				break;
			}
			case EOF:
			case NL:
			case SL_COMMENT:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}

			// The line must end here. Any other token makes the whole line a recognition error,
			// and the word is not stored.
			switch ( LA(1) )
			{
			case NL:
			{
				match(NL);
				break;
			}
			case SL_COMMENT:
			{
				match(SL_COMMENT);
				break;
			}
			case EOF:
			{
				match(EOF);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
            try
            {
                // A word before the first state label has no state for its block, so it is
                // refused. In pass one this hits every such word, and the error is recorded
                // without a pass check.
                if (stateTable == null || stateTable.Count == 0)
                {
                    err.AddError(aluAddrToken.getLine(), aluAddrToken.getColumn(), Resources.AsmCyStateCrFailLabel);
                    recognitionError = true;
                    cfsmError = true;
                }
                else
                {
                    // A SemanticException from CreateBitVector or SetRow becomes a warning, and
                    // the word is then neither stored nor listed.
                    control.SetRow(currentWord.CreateBitVector());
                    m_commands.Add(currentWord);
                }
            }
            catch (SemanticException se)
            {
                err.AddWarning(se.getLine(), se.getColumn(), se.Message);
                semanticError = true;
            }
            catch (IndexOutOfRangeException)
            {
                // Raised when the control store is full. The Contains test keeps a single message
                // however many words overflow.
                if (!err.Errors.Contains(Resources.AsmCStoreSize))
                {
                    err.AddError(currentWord, Resources.AsmCStoreSize);
                }
                recognitionError = true;
            }
            // Advancing only here, after any jump rule has run, means the jump rules see
            // control.CLC as the address of the jumping word itself.
            control.CLC = control.CLC + 1;

		}
		catch (RecognitionException ex)
		{          
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            // consumeUntil stops in front of a token in start without consuming it, so the next
            // line() call begins on it.
            consumeUntil(start);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses org [(] INT or label [)] and sets the current RAM's location counter. A value outside
	/// 0 to Length - 1 gives a warning and leaves the counter unchanged. For example, with a RAM of
	/// Length 128, org 128 is rejected and org 127 makes the next dw write row 127.
	/// </summary>
	public void orgInstruction() //throws RecognitionException, TokenStreamException
	{
		
		
		IToken  dType1 = null;
		IToken  dType2 = null;
		IToken  lblToken = null;
		
		try {      // for error handling
			match(ORG);
			{
			switch ( LA(1) )
			{
			case LPAREN:
			{
				match(LPAREN);
				break;
			}
			case INT:
			case WORD:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			{
			switch ( LA(1) )
			{
			case INT:
			{
				dType1 = LT(1);
				match(INT);
				lblToken = dType1;
				break;
			}
			case WORD:
			{
				dType2 = LT(1);
				match(WORD);
				lblToken = dType2;
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			}
			}
			{
			switch ( LA(1) )
			{
			case RPAREN:
			{
				match(RPAREN);
				break;
			}
			case NL:
			case SL_COMMENT:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			{
			switch ( LA(1) )
			{
			case NL:
			{
				match(NL);
				break;
			}
			case SL_COMMENT:
			{
				match(SL_COMMENT);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
            
            // temp stays 0 when a label cannot be resolved in pass one, and 0 passes the range
            // check.
            int temp = 0;
            if (dType1 != null)
                temp = System.Convert.ToInt16(lblToken.getText());
            else
            {
                try
                {
                    temp = GetLabelValue(lblToken.getText()); 
                }
                catch (Exception)
                {
                    if (isPass2)
                    {
                        err.AddError(lblToken.getLine(), lblToken.getColumn(), string.Format(Resources.AsmLabelNotDef, lblToken.getText()), lblToken.getText());
                        recognitionError = true;
                    }
                }
            }
            if (temp >= currentRam.Length || temp < 0) {
                 // Thrown only to reach the warning handler below. The handler shows a resource
                 // message, not this text.
                 throw new SemanticException("newCLC < currentRam.Length && newCLC >=0");
            }
            currentRam.CLC = temp;
            
		}
        catch (SemanticException)
        {
            if (isPass2)
            {
                err.AddWarning(lblToken.getLine(), lblToken.getColumn(), Resources.AsmCyRamOutOfRange);
            }
            consumeUntil(start);
            semanticError = true;
        }
		catch (RecognitionException ex)
		{        
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), string.Format(Resources.AsmOperandOrg, LT(1).getText()));
                recognitionError = true;
            }
            consumeUntil(start);
            
		}
	}
	
	/// <summary>
	/// Parses area [(] ram [)] and selects which RAM later org and dw lines act on. Only
	/// NoViableAltException is handled here. Other recognition errors, such as a missing line end,
	/// go up to line().
	/// </summary>
	public void areaInstruction() //throws RecognitionException, TokenStreamException
	{
		
		
		IToken  areaIType = null;
		
		try {      // for error handling
			areaIType = LT(1);
			match(AREA);
			switch ( LA(1) )
			{
			case LPAREN:
			{
				match(LPAREN);
				break;
			}
			case DATA_A:
			case DATA_B:
			case CFSM:
			case CONTROL:
			case ACU:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			rams();
			switch ( LA(1) )
			{
			case RPAREN:
			{
				match(RPAREN);
				break;
			}
			case NL:
			case SL_COMMENT:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			switch ( LA(1) )
			{
			case NL:
			{
				match(NL);
				break;
			}
			case SL_COMMENT:
			{
				match(SL_COMMENT);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			
		}
		catch (NoViableAltException ex)
		{     
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), string.Format(Resources.AsmAreaSpec, LT(1).getText()));              
            }
            consumeUntil(start);
            
            recognitionError = true;
            
		}
	}
	
	/// <summary>
	/// A label followed by dw on the same line labels that data word, and a bare label opens a new
	/// state. Labels are entered in pass one only, and errors here are reported only in pass one,
	/// with both error flags set.
	/// </summary>
	public void labelInstruction() //throws RecognitionException, TokenStreamException
	{
		
		
		IToken  label = null;
		
		try {      // for error handling
			bool stateLabel = true;
			label = LT(1);
			match(LABEL);
			{
			switch ( LA(1) )
			{
			case DW:
			{
				dw();
                stateLabel = false;
				break;
			}
			case SL_COMMENT:
			case NL:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			{
			switch ( LA(1) )
			{
			case NL:
			{
				match(NL);
				break;
			}
			case SL_COMMENT:
			{
				match(SL_COMMENT);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			// In pass two the condition is true before AddLabel is reached, so nothing is added
			// twice.
			if ( !(isPass2 || AddLabel(label.getText(), stateLabel, label.getLine())) )
			    throw new SemanticException("isPass2 || AddLabel(label.getText(), stateLabel, label.getLine())");
			
		}
		catch (SemanticException)
        {
            if (!isPass2)
            {
                err.AddError(label.getLine(), label.getColumn(), string.Format(Resources.AsmLabelUsedPrev, label.getText()), label.getText());
            }
            consumeUntil(start);
            recognitionError = true;
            cfsmError = true;
        }
		catch (RecognitionException ex)
		{       
            if (!isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }
            consumeUntil(start);
            recognitionError = true;
            cfsmError = true;
		}
	}
	
	/// <summary>
	/// A dw line without a label. It shares dw() with labelled data words and also accepts EOF as
	/// the line end.
	/// </summary>
	public void defineWord() //throws RecognitionException, TokenStreamException
	{
		
		
		dw();
		switch ( LA(1) )
		{
		case NL:
		{
			match(NL);
			break;
		}
		case SL_COMMENT:
		{
			match(SL_COMMENT);
			break;
		}
		case EOF:
		{
			match(EOF);
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		 }
	}
	
	/// <summary>
	/// Parses name = state to define an alias. The target is stored as text and checked only when a
	/// jump uses the alias, in target(). Errors are reported in pass one only.
	/// </summary>
	public void assignment() //throws RecognitionException, TokenStreamException
	{
		
		
		IToken  label = null;
		IToken  equals = null;
		IToken  state = null;
		
		try {      // for error handling
			label = LT(1);
			match(WORD);
			equals = LT(1);
			match(EQUALS);
			state = LT(1);
			match(WORD);
			if ( !(isPass2 || AddAssignment(label.getText(), state.getText())) )
			    throw new SemanticException("isPass2 || AddAssignment(label.getText(), state.getText())");
			
		}
		catch (SemanticException)
        {
            if (!isPass2)
            {
                err.AddError(label.getLine(), label.getColumn(), string.Format(Resources.AsmLabelUsedPrev, label.getText()), label.getText());
            }
            consumeUntil(start);
            recognitionError = true;
            cfsmError = true;
        }
		catch (RecognitionException ex)
		{         
            // The message points at the first token that broke the pattern: a missing equals sign,
            // a line end or another non-name token where the state name belongs, or else the
            // parser's own message.
            if (!isPass2)
            {
                if (equals.Type != EQUALS)
                    err.AddError(label.getLine(), label.getColumn(), string.Format(Resources.AsmTokenUnexpected, label.getText()));
                else if (state.Type == NL)
                    err.AddError(state.getLine(), state.getColumn(), Resources.AsmLabelMissing);
                else if (state.Type != WORD)
                    err.AddError(state.getLine(), state.getColumn(), string.Format(Resources.AsmLabelMissingCustom, state.getText()), state.getText());
                else
                    err.AddError(label.getLine(), label.getColumn(), ex.Message);
            }
            consumeUntil(start);
            recognitionError = true;
            cfsmError = true;
        }
	}
	
	/// <summary>
	/// Stores one word at the current RAM's counter and advances the counter. After the optional
	/// '(' the second lookahead token decides the form: a comma means two ACU halves through
	/// dualValue, and a token in tokenSet_2_ means a single value. A word that falls outside the
	/// RAM is reported in pass two, and the counter is not advanced.
	/// </summary>
	public void dw() //throws RecognitionException, TokenStreamException
	{
		
		
		IToken  dw = null;
		
		int data = 0;
		
		try {      // for error handling
			dw = LT(1);
			match(DW);
			{
			switch ( LA(1) )
			{
			case LPAREN:
			{
				match(LPAREN);
				break;
			}
			case INT:
			case WORD:
			case HEX:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			{
			// tokenSet_2_ holds the tokens that may follow a single value. Two tokens of lookahead
			// are what separate the single form from the dual form.
			if ((LA(1)==INT||LA(1)==WORD||LA(1)==HEX) && (tokenSet_2_.member(LA(2)))) {
				value(ref data);
			}
			else if ((LA(1)==INT||LA(1)==WORD||LA(1)==HEX) && (LA(2)==COMMA)) {
				dualValue(ref data);
			}
			else {
				throw new NoViableAltException(LT(1), getFilename());
			}
			
			}
			{
			switch ( LA(1) )
			{
			case RPAREN:
			{
				match(RPAREN);
				break;
			}
			case EOF:
			case NL:
			case SL_COMMENT:
			{
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}

			BitVector32 bitData = new BitVector32(data);
			try
			{
                currentRam.SetRow(bitData);
                // The counter advances only after SetRow succeeds.
                currentRam.CLC = currentRam.CLC + 1;
			}
			catch (IndexOutOfRangeException)
			{
                if (isPass2)
                {
                    err.AddError(dw.getLine(), dw.getColumn(), Resources.AsmCyRamWriteBeyond);
                }
                recognitionError = true;
			}

		}
		catch (NoViableAltException ex)
		{          
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), string.Format(Resources.AsmOperandDw, LT(1).getText()));              
            }
            consumeUntil(start);
            
            recognitionError = true;
            
		}
		catch (RecognitionException ex)
		{         
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            consumeUntil(start);
            
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Converts one dw operand to the word stored in the current memory. Data RAMs take the value
	/// as it is. The ACU RAM holds two 7-bit halves, which are swapped on the way in: the value's
	/// low part is multiplied by GarbeRiaRam.LENGTH and its high part is added.
	/// </summary>
	public void value(
		ref int data
	) //throws RecognitionException, TokenStreamException
	{
		
		IToken  iValue = null;
		IToken  label = null;
		IToken  hValue = null;
		IToken  value = null;
		
		switch ( LA(1) )
		{
		case INT:
		{
			iValue = LT(1);
			match(INT);
			value = iValue;
			break;
		}
		case WORD:
		{
			label = LT(1);
			match(WORD);
			value = label;
			break;
		}
		case HEX:
		{
			hValue = LT(1);
			match(HEX);
			value = hValue;
			break;
		}
		default:
		{
            throw new NoViableAltException(LT(1), getFilename());
		}
		 }
        // For a label operand in pass one, an unknown label leaves data at the 0 passed in by dw,
        // and 0 passes both range checks.
        if (label != null)
        {
            try
            {
                data = GetLabelValue(value.getText());
            }
            catch (Exception)
            {
                if (isPass2)
                {
                    err.AddError(value.getLine(), value.getColumn(), string.Format(Resources.AsmLabelNotDef, value.getText()), value.getText());
                    recognitionError = true;
                }
            }

            // RAMs are told apart by Name, so the ACU branches apply only while area acu is in
            // effect.
            if ((currentRam.Name != acuRam.Name))
            {
                if ((data > MAX_DATA_RAM_VALUE) || (data < 0))
                {
                    throw new RecognitionException(Resources.AsmDataRamSize, "", value.getLine(), value.getColumn());
                }
            }
            else
            {
                int highDataValue = data / GarbeRiaRam.LENGTH;
                int lowDataValue = data % GarbeRiaRam.LENGTH;

                if ((lowDataValue > MAX_ACU_RAM_VALUE) || (highDataValue > MAX_ACU_RAM_VALUE))
                {
                    throw new RecognitionException(Resources.AsmDataRamAcuSize, "", value.getLine(), value.getColumn());
                }

                // Worked example, with L = GarbeRiaRam.LENGTH: data = 3 * L + 5 gives high = 3 and
                // low = 5, and the stored value is 5 * L + 3.
                data = (lowDataValue) * GarbeRiaRam.LENGTH + highDataValue;
            }
        }
        else if (hValue != null)
        {
            if ((currentRam.Name != acuRam.Name))
            {
                try
                {
                    // Data RAM hex is read with GetHexValue(text, 6), ACU hex with 4, and single
                    // halves in halfValue with 2. Any failure becomes a format error at the
                    // operand.
                    data = CyHexUtil.GetHexValue(value.getText(),6);
                }
                catch (Exception)
                {
                    throw new RecognitionException(Resources.AsmDataRamFormat6, "", value.getLine(), value.getColumn());
                }
            }
            else
            {
                try
                {
                    data = CyHexUtil.GetHexValue(value.getText(), 4);
                }
                catch (Exception)
                {
                    throw new RecognitionException(Resources.AsmDataRamAcuFormat4, "", value.getLine(), value.getColumn());
                }
                // ACU hex is split by bytes rather than by LENGTH. 0x0305 gives low 5 and high 3
                // and is stored as 5 * LENGTH + 3, and either byte above 0x7F is rejected.
                int lowData = data & 0xFF;
                int highData = (data & 0xFF00) >> 8;
                if ((lowData > MAX_ACU_RAM_VALUE) || (highData > MAX_ACU_RAM_VALUE))
                {
                    throw new RecognitionException(Resources.AsmDataRamAcuSize, "", value.getLine(), value.getColumn());
                }
                data = (lowData) * GarbeRiaRam.LENGTH + highData;

            }
        }
        else
        {
            if ((currentRam.Name != acuRam.Name))
            {
                data = Convert.ToInt32(value.getText());
                if ((data > MAX_DATA_RAM_VALUE) || (data < 0))
                {
                    throw new RecognitionException(Resources.AsmDataRamSize, "", value.getLine(), value.getColumn());
                }
            }
            else
            {
                // The preference for hex is recorded as a warning every time this line is parsed,
                // in either pass.
                err.AddWarning(value.getLine(), value.getColumn(), Resources.AsmDataRamAcuHexWar);
                value = iValue;
                data = Convert.ToInt32(value.getText());

                int highDataValue = data / GarbeRiaRam.LENGTH;
                int lowDataValue = data % GarbeRiaRam.LENGTH;

                if ((lowDataValue > MAX_ACU_RAM_VALUE) || (highDataValue > MAX_ACU_RAM_VALUE))
                {
                    throw new RecognitionException(Resources.AsmDataRamAcuSize, "", value.getLine(), value.getColumn());
                }

                data = (lowDataValue) * GarbeRiaRam.LENGTH + highDataValue;

            }
        }
	}
	
	/// <summary>
	/// Parses two ACU halves separated by a comma. The second becomes the high position of the
	/// stored word, so dw 3, 5 stores 5 * LENGTH + 3, the same word value() produces from 3 *
	/// LENGTH + 5.
	/// </summary>
	public void dualValue(
		ref int data
	) //throws RecognitionException, TokenStreamException
	{
		
		
		int topValue = halfValue();
		match(COMMA);
        int bottomValue = halfValue();
        data = (bottomValue) * GarbeRiaRam.LENGTH + topValue;
        
	}

    /// <summary>
    /// Parses one 7-bit ACU half written as hex, label or decimal, and rejects any value above 127.
    /// The dual form outside the ACU RAM is rejected before the value is looked at.
    /// </summary>
    public int halfValue() //throws RecognitionException, TokenStreamException
	{
		
		int data = 0;
		
		IToken  iValue = null;
		IToken  label = null;
		IToken  wrongValue = null;
		IToken  value = null;
		
		switch ( LA(1) )
		{
		case INT:
		{
			iValue = LT(1);
			match(INT);
			value = iValue;
			break;
		}
		case WORD:
		{
			label = LT(1);
			match(WORD);
			value = label;
			break;
		}
		case HEX:
		{
			wrongValue = LT(1);
			match(HEX);
			value = wrongValue;
			break;
		}
		default:
		{
			throw new NoViableAltException(LT(1), getFilename());
		}
		 }
        if (currentRam.Name != acuRam.Name)
        {
            throw new RecognitionException(Resources.AsmDataRamAcuDualInput, "", value.getLine(), value.getColumn());
        }
        else if (wrongValue != null)
        {
            String hexString = wrongValue.getText();
            try
            {
                data = CyHexUtil.GetHexValue(hexString, 2);
            }
            catch (Exception)
            {
                throw new RecognitionException(Resources.AsmDataRamAcuFormat2, "", wrongValue.getLine(), wrongValue.getColumn());
            }

            if ((data > MAX_ACU_RAM_VALUE))
            {
                throw new RecognitionException(Resources.AsmDataRamAcuSize, "", wrongValue.getLine(), wrongValue.getColumn());
            }

        }
        else if (label != null)
        {
            try
            {
                data = GetLabelValue(value.getText());
            }
            catch (Exception)
            {
                if (isPass2)
                {
                    err.AddError(value, string.Format(Resources.AsmLabelNotDef, value.getText()));
                    recognitionError = true;
                }
            }

            if ((data > MAX_ACU_RAM_VALUE))
            {
                throw new RecognitionException(Resources.AsmDataRamAcuSize, "", value.getLine(), value.getColumn());
            }

        }
        else
        {
            // Decimal halves get the same hex-preference warning as value(), in either pass.
            err.AddWarning(iValue.getLine(), iValue.getColumn(), Resources.AsmDataRamAcuHexWar);

            data = Convert.ToInt32(value.getText());

            if ((data > MAX_ACU_RAM_VALUE))
            {
                throw new RecognitionException(Resources.AsmDataRamAcuSize, "", iValue.getLine(), iValue.getColumn());
            }
        }

		return data;
	}

    /// <summary>
    /// Parses acu(a, b) and stores the two ACU operation texts in the word. It also records the
    /// comma's line and column, the control row and the pass. On error it skips to restart, so the
    /// addr or dmux part that follows on the same line is still parsed.
    /// </summary>
    public void acuInstruction(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		String sectionAValue = null;
		String sectionBValue = null;
        
		IToken  acuToken = null;
		
		try {      // for error handling
			match(ACU);
			match(LPAREN);
			acuOperand(ref sectionAValue);
			acuToken = LT(1);
			match(COMMA);
			acuOperand(ref sectionBValue);
			match(RPAREN);

			// The comma token is the location later warnings use for this word.
			currentWord.Line = acuToken.getLine();
            currentWord.Column = acuToken.getColumn();
			// Row is the control address this word will be stored at.
			currentWord.Row = control.CLC;
            currentWord.IsPass2 = isPass2;
			currentWord.AcuA = sectionAValue;
			currentWord.AcuB = sectionBValue;
			
		}
		catch (RecognitionException ex)
		{
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            consumeUntil(restart);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses addr(INT or label). A number goes to SetAddrOp as text, and a label is first resolved
	/// to its address, which is 0 when unknown in pass one. On a MismatchedTokenException, such as
	/// a missing ')', the error names the operand token. The offending token is then consumed, and
	/// either a following ')' is matched or input is skipped to restart.
	/// </summary>
	public void addrInstruction(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		IToken  vaddrData = null;
		IToken  addrCondition = null;

		int aluAddr = 0;

		
		try {      // for error handling
			match(ADDR);
			match(LPAREN);
			{
			switch ( LA(1) )
			{
			case INT:
			{
				vaddrData = LT(1);
				match(INT);
				break;
			}
			case WORD:
			{
				addrCondition = LT(1);
				match(WORD);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			}
			match(RPAREN);

            if (vaddrData != null)
            {
                currentWord.SetAddrOp(vaddrData.getText());
            }
            else if (addrCondition != null)
            {
                try
                {
                    aluAddr = GetLabelValue(addrCondition.getText());
                }
                catch (Exception)
                {
                    if (isPass2)
                    {
                        err.AddError(addrCondition.getLine(), addrCondition.getColumn(), string.Format(Resources.AsmLabelNotDef, addrCondition.getText()));
                        recognitionError = true;
                    }
                }
                currentWord.SetAddrOp(aluAddr);
            }
        }             
        catch (MismatchedTokenException)
        {
            if (vaddrData == null)
                vaddrData = addrCondition;
            if (isPass2)
            {
                err.AddError(vaddrData.getLine(), vaddrData.getColumn(), string.Format(Resources.AsmVariableError, vaddrData.getText()));
            }
            // Skips the token that failed to match.
            consume();
            if (LA(1) == RPAREN)
            {
                match(RPAREN);
            }
            else
            {
                consumeUntil(restart);
            }
            recognitionError = true;

        }
        catch (RecognitionException ex)
        {
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            consumeUntil(restart);
            recognitionError = true;

        }
	}
	
	/// <summary>
	/// Parses dmux(a, b) and sets both data mux selections. Each setter is guarded separately, so a
	/// SemanticException from one becomes a warning without blocking the other.
	/// </summary>
	public void dmuxInstruction(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		String dmuxAData = null;
		String dmuxBData = null;
		
		
		try {      // for error handling
			match(DMUX);
			match(LPAREN);
			dmuxOperand( out dmuxAData);
			match(COMMA);
			dmuxOperand( out dmuxBData);
			match(RPAREN);
			
			try
			{
                currentWord.MuxA = dmuxAData;
			}
			catch (SemanticException se)
			{
                if (isPass2)
                {
                    err.AddWarning(currentWord.Line, currentWord.Column, se.Message.Trim());
                }
                semanticError = true;
			}
			
			try
			{
                currentWord.MuxB = dmuxBData;
			}
			catch (SemanticException se)
			{
                if (isPass2)
                {
                    err.AddWarning(currentWord.Line, currentWord.Column, se.Message.Trim());
                }
                semanticError = true;
			}
			
		}
		catch (RecognitionException ex)
		{
            if (isPass2)
            {
                err.AddError(currentWord.Line, currentWord.Column, ex.Message.Trim());
            }
            consumeUntil(restart);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses alu(op). On a bad operand aluOperand skips to ')' without consuming it, so the
	/// closing match here can still succeed.
	/// </summary>
	public void aluInstruction(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		
		try {      // for error handling
			match(ALU);
			match(LPAREN);
			aluOperand(ref currentWord);
			match(RPAREN);
			
		}
		catch (RecognitionException ex)
		{
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            consumeUntil(restart);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses mac(op). On a bad operand macOperand consumes just that token, leaving ')' for the
	/// match here.
	/// </summary>
	public void macInstruction(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		
		try {      // for error handling
			match(MAC);
			match(LPAREN);
			macOperand(ref currentWord);
			match(RPAREN);
			
		}
		catch (RecognitionException ex)
		{
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            consumeUntil(restart);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Its catch records the error but skips no input. shiftOperand's own catch is what skips to
	/// restart when the operand is bad.
	/// </summary>
	public void shiftInstruction(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		
		try {      // for error handling
			match(SHIFT);
			match(LPAREN);
			shiftOperand(ref currentWord);
			match(RPAREN);
			
		}
		catch (RecognitionException ex)
		{
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            recognitionError=  true;
		}
	}
	
	public void writeInstruction(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		
		IToken writeToken = LT(1);
		try
		{      // for error handling
			match(WRITE);
			match(LPAREN);
			writeOperand(ref currentWord);
			match(RPAREN);
			// control.CLC is still this word's address, so 0 means the first control word. A write
			// there is rejected in pass two.
			if (isPass2 && control.CLC == 0)
			{
                err.AddError(writeToken.getLine(), writeToken.getColumn(), Resources.AsmFirstInstrWrite);
			    recognitionError = true;
			}
		}
		catch (RecognitionException ex)
		{
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }
            consumeUntil(restart);
            recognitionError = true;
        }
	}
	
	/// <summary>
	/// Hands off to the matching jump rule. Then, unless a rule throws, it writes the current
	/// state's CFSM row and advances cfsm.CLC, which is how a jump ends a block and lets the next
	/// state label take the next row. In pass one, rows with forward targets stay incomplete until
	/// pass two writes them again.
	/// </summary>
	public void jumpInstruction() //throws RecognitionException, TokenStreamException
	{
		
		IToken jumpInstructionToken = LT(1);

			switch ( LA(1) )
			{
			case JMP:
			{
				jmp();
				break;
			}
			case JMPL:
			{
				jmpl();
				break;
			}
			case JMPSL:
			{
				jmpsl();
				break;
			}
			case JMPS:
			{
				jmps();
				break;
			}
			case JMPSR:
			{
				jmpsr();
				break;
			}
			case JMPSLR:
			{
				jmpslr();
				break;
			}
			case JMPRET:
			{
				jmpret();
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			// A jump in the first control word is rejected in pass two.
			if ( isPass2 && control.CLC == 0 )
			{
			     err.AddError(jumpInstructionToken.getLine(), jumpInstructionToken.getColumn(), Resources.AsmFirstInstrJump);
			     recognitionError = true;
			}
            CyState currentState = GetCurrentState();
            CfsmSetRow(currentState);
			// The row counter advances even when the row write was refused, so row numbers keep
			// matching the state keys made by AddLabel.
			cfsm.CLC = cfsm.CLC + 1;

	}
	
	/// <summary>
	/// Maps the area keyword to the RAM that later org and dw lines write. The acu keyword here
	/// selects the ACU RAM, the same token that starts an instruction line.
	/// </summary>
	public void rams() //throws RecognitionException, TokenStreamException
	{
		
		IToken  dtoken = LT(1);

			switch ( LA(1) )
			{
			case DATA_A:
			{
				match(DATA_A);
                currentRam = data_A;
				break;
			}
			case DATA_B:
			{
				match(DATA_B);
                currentRam = data_B;
				break;
			}
			case CFSM:
			{
				match(CFSM);
                currentRam = cfsm;
				break;
			}
			case CONTROL:
			{
				match(CONTROL);
                currentRam = control;
				break;
			}
			case ACU:
			{
				match(ACU);
				currentRam = acuRam;
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
	}
	
	/// <summary>
	/// Accepts one ACU operation keyword and passes back its text. An unknown keyword is reported
	/// and consumed on its own, and sectionValue keeps its old value, so the caller's ',' or ')'
	/// match can go on.
	/// </summary>
	public void acuOperand(
		ref string sectionValue
	) //throws RecognitionException, TokenStreamException
	{
		
		IToken operand = LT(1);
		try
		{      // for error handling
			
			switch ( LA(1) )
			{
			case HOLD:
			{
				match(HOLD);
				break;
			}
			case INCR:
			{
				match(INCR);
				break;
			}
			case DECR:
			{
				match(DECR);
				break;
			}
			case READ:
			{
				match(READ);
				break;
			}
			case WRITE:
			{
				match(WRITE);
				break;
			}
			case LOADF:
			{
				match(LOADF);
				break;
			}
			case LOADL:
			{
				match(LOADL);
				break;
			}
			case LOADM:
			{
				match(LOADM);
				break;
			}
			case WRITEL:
			{
				match(WRITEL);
				break;
			}
			case SETMOD:
			{
				match(SETMOD);
				break;
			}
			case UNSETMOD:
			{
				match(UNSETMOD);
				break;
			}
			case CLEAR:
			{
				match(CLEAR);
				break;
			}
			case ADDF:
			{
				match(ADDF);
				break;
			}
			case SUBF:
			{
				match(SUBF);
				break;
			}
			case WRITEM:
			{
				match(WRITEM);
				break;
			}
			case WRITEF:
			{
				match(WRITEF);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
            sectionValue = operand.getText();
		}
		catch (NoViableAltException)
		{      
            if (isPass2)
            {
                err.AddError(operand.getLine(), operand.getColumn(), string.Format(Resources.AsmOperandAcu, operand.getText()));
            }
            consume();
            recognitionError = true;
		}
		catch (RecognitionException ex)
		{
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            consumeUntil(restart);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Accepts one data mux selection keyword and passes back its text. An unknown keyword is
	/// reported and consumed on its own, and sectionValue stays null.
	/// </summary>
	public void dmuxOperand(
		out string sectionValue
	) //throws RecognitionException, TokenStreamException
	{
		
		IToken operand = LT(1);
        sectionValue = null;
        try
        {      // for error handling
            switch (LA(1))
            {
                case BA:
                    {
                        match(BA);
                        break;
                    }
                case SA:
                    {
                        match(SA);
                        break;
                    }
                case BRA:
                    {
                        match(BRA);
                        break;
                    }
                case SRA:
                    {
                        match(SRA);
                        break;
                    }
                case BM:
                    {
                        match(BM);
                        break;
                    }
                case SM:
                    {
                        match(SM);
                        break;
                    }
                case BRM:
                    {
                        match(BRM);
                        break;
                    }
                case SRM:
                    {
                        match(SRM);
                        break;
                    }
                case BBM:
                    {
                        match(BBM);
                        break;
                    }
                case BBA:
                    {
                        match(BBA);
                        break;
                    }
                case BBRM:
                    {
                        match(BBRM);
                        break;
                    }
                case BBRA:
                    {
                        match(BBRA);
                        break;
                    }
                case ABM:
                    {
                        match(ABM);
                        break;
                    }
                case ABA:
                    {
                        match(ABA);
                        break;
                    }
                case ABRM:
                    {
                        match(ABRM);
                        break;
                    }
                case ABRA:
                    {
                        match(ABRA);
                        break;
                    }
                default:
                    {
                        throw new NoViableAltException(LT(1), getFilename());
                    }
            }
            sectionValue = operand.getText();
        }
        catch (SemanticException ex)
        {
            if (isPass2)
            {
                err.AddWarning(operand.getLine(), operand.getColumn(), ex.Message.Trim());
            }
            semanticError = true;
        }
        catch (RecognitionException)
        {
            if (isPass2)
            {
                err.AddError(operand.getLine(), operand.getColumn(), string.Format(Resources.AsmOperandDmux, operand.getText()));
            }
            consume();
            recognitionError = true;
        }
	}
	
	/// <summary>
	/// Stores the ALU operation text in the word. hold is renamed holdalu so the word gets a text
	/// distinct from the MAC's holdmac. The five semaphore and globals operations take a number as
	/// well and go through aluDualOps first. A bad operand skips to ')' so aluInstruction can
	/// close.
	/// </summary>
	public void aluOperand(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
        IToken operand = LT(1);
		try
		{      // for error handling
			
			switch ( LA(1) )
			{
			case SET0:
			{
				match(SET0);
				break;
			}
			case SET1:
			{
				match(SET1);
				break;
			}
			case SETA:
			{
				match(SETA);
				break;
			}
			case SETB:
			{
				match(SETB);
				break;
			}
			case NEGA:
			{
				match(NEGA);
				break;
			}
			case NEGB:
			{
				match(NEGB);
				break;
			}
			case PASSRAMA:
			{
				match(PASSRAMA);
				break;
			}
			case PASSRAMB:
			{
				match(PASSRAMB);
				break;
			}
			case ADD:
			{
				match(ADD);
				break;
			}
			case ADDINC:
			{
				match(ADDINC);
				break;
			}
			case SUBA:
			{
				match(SUBA);
				break;
			}
			case SUBB:
			{
				match(SUBB);
				break;
			}
			case ABSA:
			{
				match(ABSA);
				break;
			}
			case ABSB:
			{
				match(ABSB);
				break;
			}
			case ADDABSA:
			{
				match(ADDABSA);
				break;
			}
			case ADDABSB:
			{
				match(ADDABSB);
				break;
			}
			case TSUBA:
			{
				match(TSUBA);
				break;
			}
			case TSUBB:
			{
				match(TSUBB);
				break;
			}
			case TADDABSA:
			{
				match(TADDABSA);
				break;
			}
			case TADDABSB:
			{
				match(TADDABSB);
				break;
			}
			case SQLCMP:
			{
				match(SQLCMP);
				break;
			}
			case SQLCNT:
			{
				match(SQLCNT);
				break;
			}
			case SQA:
			{
				match(SQA);
				break;
			}
			case SQB:
			{
				match(SQB);
				break;
			}
			case PASSMAC:
			{
				match(PASSMAC);
				break;
			}
			case TDECA:
			{
				match(TDECA);
				break;
			}
			case CLEARSEM:
			case ENSEM:
			case ENGLOBALS:
			case ENSATRND:
			case SETSEM:
			{
				aluDualOps(ref currentWord);
				break;
			}
			case HOLD:
			{
				match(HOLD);
				// setText changes the token itself, so any later read of this token sees holdalu.
				operand.setText("holdalu");
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
            currentWord.Alu = operand.getText();
		}
		catch (SemanticException ex)
		{    
            if (isPass2)
            {
                err.AddWarning(operand.getLine(), operand.getColumn(), ex.Message.Trim());
            }
            semanticError = true;
		}
		catch (RecognitionException)
		{         
            if (isPass2)
            {
                err.AddError(operand.getLine(), operand.getColumn(), string.Format(Resources.AsmOperandAlu, operand.getText()));
            }
            consumeUntil(RPAREN);
            
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses keyword, INT and passes both texts to SetAluDualOp. setsem in the first control word
	/// is rejected in pass two.
	/// </summary>
	public void aluDualOps(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		IToken  operand2 = null;
		IToken operand = LT(1);
		try
		{      // for error handling
			
			switch ( LA(1) )
			{
			case CLEARSEM:
			{
				match(CLEARSEM);
				break;
			}
			case ENSEM:
			{
				match(ENSEM);
				break;
			}
			case ENGLOBALS:
			{
				match(ENGLOBALS);
				break;
			}
			case ENSATRND:
			{
				match(ENSATRND);
				break;
			}
			case SETSEM:
			{
				match(SETSEM);
				if (isPass2 && control.CLC == 0)
				{
				     err.AddError(operand.getLine(), operand.getColumn(), Resources.AsmFirstInstrSemWrite);
				    recognitionError = true;
				}
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			match(COMMA);
			operand2 = LT(1);
			match(INT);

            currentWord.SetAluDualOp(operand.getText(),operand2.getText());
			
		}
		catch (SemanticException ex)
		{      
            if (isPass2) 
            {
                err.AddWarning(operand.getLine(), operand.getColumn(), ex.Message.Trim());
            }
            semanticError = true;
		}
		catch (RecognitionException ex)
		{          
            if (isPass2)
            {
                err.AddError(operand.getLine(), operand.getColumn(), ex.Message.Trim());
            }
            consumeUntil(RPAREN);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Stores the MAC operation text in the word. As in aluOperand, hold is renamed, here to
	/// holdmac.
	/// </summary>
	public void macOperand(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
        IToken operand = LT(1);
				
		try
		{      // for error handling
			switch ( LA(1) )
			{
			case LOADALU:
			{
				match(LOADALU);
				break;
			}
			case CLRA:
			{
				match(CLRA);
				break;
			}
			case MACC:
			{
				match(MACC);
				break;
			}
			case HOLD:
			{
				match(HOLD);
                operand.setText("holdmac");
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }

            currentWord.Mac = operand.getText();

		}
		catch (RecognitionException)
		{  
            if (isPass2)
            {
                err.AddError(operand.getLine(), operand.getColumn(), string.Format(Resources.AsmOperandMac, operand.getText()));
            }
            consume();
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses one or more of da, db, bus, abus and bbus, each optionally followed by a comma, and
	/// sets the matching flag on the word. The loop test covers DA to BUSB, five consecutive token
	/// numbers. _cnt95 counts items, so an empty list is an error. A repeated item only sets its
	/// flag again.
	/// </summary>
	public void writeOperand(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		try
		{      // for error handling
			{
			int _cnt95 = 0;
			for (;;)
			{
				if ((LA(1) >= DA && LA(1) <= BUSB))
				{
					switch ( LA(1) )
					{
					case DA:
					{
						match(DA);
						{
						switch ( LA(1) )
						{
						case COMMA:
						{
							match(COMMA);
							break;
						}
						case DA:
						case DB:
						case BUS:
						case BUSA:
						case BUSB:
						case RPAREN:
						{
							break;
						}
						default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
						 }
						}
						currentWord.Da = 1;
						break;
					}
					case DB:
					{
						match(DB);
						{
						switch ( LA(1) )
						{
						case COMMA:
						{
							match(COMMA);
							break;
						}
						case DA:
						case DB:
						case BUS:
						case BUSA:
						case BUSB:
						case RPAREN:
						{
							break;
						}
						default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
						 }
						}
						currentWord.Db = 1;
						break;
					}
					case BUS:
					case BUSA:
					case BUSB:
					{
						busWrite(ref currentWord);
						{
						switch ( LA(1) )
						{
						case DA:
						case DB:
						case BUS:
						case BUSA:
						case BUSB:
						case RPAREN:
						{
							break;
						}
						case COMMA:
						{
							match(COMMA);
							break;
						}
						default:
						{
							throw new NoViableAltException(LT(1), getFilename());
						}
						 }
						}
						break;
					}
					default:
					{
						throw new NoViableAltException(LT(1), getFilename());
					}
					 }
				}
				else if (_cnt95 >= 1)
				{
					break;
				}
				else
				{
					throw new NoViableAltException(LT(1), getFilename());
				}
				
				_cnt95++;
			}
			}    // ( ... )+
		}
		catch (SemanticException ex)
		{           
            if (isPass2)
            {
                err.AddWarning(LT(1).getLine(), LT(1).getColumn(), ex.Message.Trim());
            }
            semanticError = true;
		}
		catch (RecognitionException)
		{         
            if (isPass2)
            {
                err.AddError(LT(1).getLine(), LT(1).getColumn(), string.Format(Resources.AsmOperandWrite,LT(1).getText()));
            }
            consumeUntil(RPAREN);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Sets one bus flag. Any exception other than a recognition or semantic one is reported
	/// against the word, and no input is skipped.
	/// </summary>
	public void busWrite(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		
		try
		{      // for error handling
			switch ( LA(1) )
			{
			case BUS:
			{
				match(BUS);
                currentWord.Bw = 1;
				break;
			}
			case BUSA:
			{
				match(BUSA);
                currentWord.BwA = 1;
				break;
			}
			case BUSB:
			{
				match(BUSB);
                currentWord.BwB = 1;
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
		}
		catch (SemanticException ex)
		{
            if (isPass2)
            {
                err.AddWarning(LT(1), ex.Message.Trim());
            }
            semanticError = true;
		}
		catch (RecognitionException)
		{          
            if (isPass2)
            {
                err.AddError(LT(1), string.Format(Resources.AsmOperandWrite, LT(1).getText()));
            }
            consumeUntil(RPAREN);
            recognitionError = true;
		}
        catch (Exception ex)
        {
            if (isPass2)
            {
                err.AddError(currentWord, ex.Message.Trim());
            }
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses direction, INT and passes both texts to SetShiftOp. Unlike the other operand rules, a
	/// SemanticException here is an error, not a warning.
	/// </summary>
	public void shiftOperand(
		ref CyControlWord currentWord
	) //throws RecognitionException, TokenStreamException
	{
		
		IToken  shiftValue = null;
		try
		{      // for error handling
			IToken operand = LT(1);
			switch ( LA(1) )
			{
			case R:
			{
				match(R);
				break;
			}
			case L:
			{
				match(L);
				break;
			}
			case RIGHT:
			{
				match(RIGHT);
				break;
			}
			case LEFT:
			{
				match(LEFT);
				break;
			}
			default:
			{
				throw new NoViableAltException(LT(1), getFilename());
			}
			 }
			match(COMMA);
			shiftValue = LT(1);
			match(INT);

			currentWord.SetShiftOp(operand.getText(),shiftValue.getText());

		}
		catch (SemanticException ex)
		{
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }
            recognitionError = true;
		}
		catch (RecognitionException ex)
		{      
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), string.Format(Resources.AsmOperandShift, LT(1).getText()));
            }
            consumeUntil(restart);
            recognitionError = true;
		}
	}
	
	/// <summary>
	/// Parses jmp(conditions, target). The conditions set flags on the current state. The state
	/// then jumps to the target, with the state that starts at the next control word as the false
	/// path. For example, a jmp in word 7 to a label at address 2 in row 1 stores NextStateOnTrue 1
	/// and JumpAddress 2. It also stores FalseJumpLimit as the last control address, and
	/// FalseJumpAddress as the row of the state starting at word 8. The wiring runs in both passes.
	/// </summary>
	public void jmp() //throws RecognitionException, TokenStreamException
	{
		
		CyState targetState = new CyState();

        CyState currentState = GetCurrentState();
		
		try {      // for error handling
			match(JMP);
			match(LPAREN);
			conditions();
			match(COMMA);
			target(ref targetState);
			match(RPAREN);
			if (cfsmError == false)
			{
			    // The result is not used here. The call only reports a jump from inside a
			    // subroutine.
			    SubroutineCheck(currentState);
				
				try
				{
                    // In pass one a forward target is null, and the NullReferenceException raised
                    // here stops the wiring without a message.
                    currentState.NextStateOnTrue = targetState.StateNumber;
                    currentState.JumpAddress = targetState.LabelAddress;
                    currentState.FalseJumpLimit = control.Length - 1;
                    // GetState(int) never returns null, so the false path always names some state,
                    // using the fallbacks that method describes.
                    currentState.FalseJumpAddress = GetState(control.CLC + 1).StateNumber;
				}
				catch (NullReferenceException)
				{
                    if (isPass2)
                    {
                        cfsmError = true;
				        err.AddError(currentState, Resources.AsmCyStateCrFailJump);
                    }
				}
			}
		}

		catch (RecognitionException ex)
		{          
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message.Trim());
            }
            recognitionError = true;
            consumeUntil(restart);
		}
	}
	
	/// <summary>
	/// Loop form of jmp. Loop is set, and the false-jump fields point back to the state's own
	/// start, with FalseJumpLimit at the jumping word. For example, a block from word 3 ending in a
	/// jmpl at word 6 stores FalseJumpLimit 6 and FalseJumpAddress 3.
	/// </summary>
	public void jmpl() //throws RecognitionException, TokenStreamException
	{
		
		CyState targetState = new CyState();

        CyState currentState = GetCurrentState();
		
		try {      // for error handling
			match(JMPL);
			match(LPAREN);
			conditions();
			match(COMMA);
			target(ref targetState);
			match(RPAREN);
			// Needed because Loop is written outside the guarded block below. Without a current
			// state this becomes a recognition error.
			if (currentState == null)
			    throw new RecognitionException();

            currentState.Loop = 1;
			
			if (cfsmError == false)
			{
			    SubroutineCheck(currentState);
				try
				{
                    currentState.NextStateOnTrue = targetState.StateNumber;
                    currentState.JumpAddress = targetState.LabelAddress;
                    currentState.FalseJumpLimit = control.CLC;
                    currentState.FalseJumpAddress = currentState.LabelAddress;
				}
                catch (NullReferenceException)
                {
                    if (isPass2)
                    {
                        cfsmError = true;
                        err.AddError(currentState, Resources.AsmCyStateCrFailJumpLoop);
                    }
                }
			}
		}
		catch (RecognitionException ex)
		{    
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }                 
            recognitionError = true;
            consumeUntil(restart);
		}
	}
	
	/// <summary>
	/// Subroutine call with loop. It is wired only in pass two, when cfsmError is clear and the
	/// caller is not itself a subroutine. The target's return goes to the word after the call. If
	/// an earlier call already used the target, a copy numbered stateTable.Count is added, so each
	/// call site keeps its own return; with rows 0 to 4 in use, the copy gets 5. The caller is then
	/// wired like jmp.
	/// </summary>
	public void jmpsl() //throws RecognitionException, TokenStreamException
	{
		
		CyState targetState = new CyState();

        CyState currentState = GetCurrentState();
		
		try {      // for error handling
			match(JMPSL);
			match(LPAREN);
			conditions();
			match(COMMA);
			target(ref targetState);
			match(RPAREN);
	
			// Parses as isPass2 && ((cfsmError || SubroutineCheck(...)) == false). When cfsmError
			// is already set, SubroutineCheck is not called.
			if ((isPass2 && (cfsmError || SubroutineCheck(currentState)) == false))
			{
	
				try
				{
					// Used is set below the first time a call wires this state, so a second call
					// to the same label sees it true.
					bool usedState = targetState.Used;

                    if (usedState)
                    {
                        targetState = new CyState(targetState, stateTable.Count);       
                    }

                    // control.CLC is still the calling word, so the return goes to the word right
                    // after the call.
                    targetState.JumpAddress = control.CLC + 1; //Sub Routine start.
                    targetState.Loop = 1;
			
					CyState currentNextState = GetState(control.CLC + 1);
                    targetState.NextStateOnTrue = currentNextState.StateNumber;

					// Only a copy is added to the table. On first use the existing state is
					// changed in place.
					if (usedState == true)
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
						stateTable.Add(targetState.StateNumber, targetState);
					}
					else
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
					}
					
                    // The caller jumps to the target's LabelAddress, the start of the subroutine
                    // block.
                    currentState.NextStateOnTrue = targetState.StateNumber;
                    currentState.JumpAddress = targetState.LabelAddress;
                    currentState.FalseJumpLimit = control.Length - 1;
                    currentState.FalseJumpAddress = GetState(control.CLC + 1).StateNumber;
				}
                
				catch (NullReferenceException)
				{
                    if (isPass2)
                    {
                        cfsmError = true;
				        err.AddError(currentState, Resources.AsmCyStateCrFailJumpSubLoop);
                    }
				}
			}
		}

		catch (RecognitionException ex)
		{    
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }       
            recognitionError = true;
            consumeUntil(restart);
		}
	}
	
	/// <summary>
	/// Same as jmpsl, except that Loop is not set on the target.
	/// </summary>
	public void jmps() //throws RecognitionException, TokenStreamException
	{
		
		CyState targetState = new CyState();

        CyState currentState = GetCurrentState();
		
		try {      // for error handling
			match(JMPS);
			match(LPAREN);
			conditions();
			match(COMMA);
			target(ref targetState);
			match(RPAREN);
	
			if ((isPass2 && (cfsmError || SubroutineCheck(currentState)) == false))
			{
	
				try
				{
					bool usedState = targetState.Used;

                    if (usedState)
                    {
                        targetState = new CyState(targetState, stateTable.Count);
                    }
			
                    targetState.JumpAddress = control.CLC + 1; //Sub Routine start.
			
					CyState currentNextState = GetState(control.CLC + 1);
                    targetState.NextStateOnTrue = currentNextState.StateNumber;

					if (usedState == true)
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
						stateTable.Add(targetState.StateNumber, targetState);
					}
					else
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
					}
					
                    currentState.NextStateOnTrue = targetState.StateNumber;
                    currentState.JumpAddress = targetState.LabelAddress;
                    currentState.FalseJumpLimit = control.Length - 1;
                    currentState.FalseJumpAddress = GetState(control.CLC + 1).StateNumber;
				}
				
				catch (NullReferenceException)
				{
                    if (isPass2)
                    {
                        cfsmError = true;
				        err.AddError(currentState, Resources.AsmCyStateCrFailJumpSub);
                    }
				}
			}
		}
		catch (RecognitionException ex)
		{        
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }     
            recognitionError = true;
            consumeUntil(restart);
		}
	}
	
	/// <summary>
	/// Subroutine call with an explicit return label. The target's JumpAddress and NextStateOnTrue
	/// come from the return state instead of the word after the call. Otherwise it works like jmps,
	/// including the copy for a target already in use.
	/// </summary>
	public void jmpsr() //throws RecognitionException, TokenStreamException
	{
		
		CyState targetState = new CyState();
		CyState returnState = new CyState();
        
		CyState currentState = GetCurrentState();
		
		try {      // for error handling
			match(JMPSR);
			match(LPAREN);
			conditions();
			match(COMMA);
			target(ref targetState);
			match(COMMA);
			returnTarget(ref returnState);
			match(RPAREN);
            
            if (isPass2 && (cfsmError || SubroutineCheck(currentState)) == false)
            {

				try
				{
					bool usedState = targetState.Used;

                    if (usedState)
                    {
                        targetState = new CyState(targetState, stateTable.Count);
                    }
			
                    targetState.JumpAddress = returnState.LabelAddress;
					targetState.NextStateOnTrue = returnState.StateNumber;

					if (usedState == true)
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
						stateTable.Add(targetState.StateNumber, targetState);
					}
					else
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
					}
					
					currentState.NextStateOnTrue = targetState.StateNumber;
                    currentState.JumpAddress = targetState.LabelAddress;
                    currentState.FalseJumpLimit = control.Length - 1;
                    currentState.FalseJumpAddress = GetState(control.CLC + 1).StateNumber;

                }
				
				catch (NullReferenceException)
				{
                    if (isPass2)
                    {
                        if (returnState == null)
                            err.AddError(currentState, string.Format(Resources.AsmCyStateCrSubReturn, returnState.Label));
                        else
                            err.AddError(currentState, string.Format(Resources.AsmCyStateCrSubReturnT, currentState.Label));

                        err.AddError(currentState, Resources.AsmCyStateCrJmpsr);
                        cfsmError = true;
                    }
                }
			}
		}
		catch (RecognitionException ex)
		{          
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }     
            recognitionError = true;
            consumeUntil(restart);
		}
	}
	
	/// <summary>
	/// Same as jmpsr, with Loop also set on the target state.
	/// </summary>
	public void jmpslr() //throws RecognitionException, TokenStreamException
	{
		
		CyState targetState = new CyState();
		CyState returnState = new CyState();
        
		CyState currentState = GetCurrentState();
		
		try {      // for error handling
			match(JMPSLR);
			match(LPAREN);
			conditions();
			match(COMMA);
			target(ref targetState);
			match(COMMA);
			returnTarget(ref returnState);
			match(RPAREN);
            
            if (isPass2 && (cfsmError || SubroutineCheck(currentState)) == false)
            {

				try
				{
					bool usedState = targetState.Used;

                    if (usedState)
                    {
                        targetState = new CyState(targetState, stateTable.Count);
                    }
			
                    targetState.JumpAddress = returnState.LabelAddress;
					targetState.NextStateOnTrue = returnState.StateNumber;
                    // Loop is the only difference from jmpsr.
                    targetState.Loop = 1;

					if (usedState == true)
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
						stateTable.Add(targetState.StateNumber, targetState);
					}
					else
					{
						targetState.Used = true;
						targetState.IsSubroutine = true;
					}
					
					currentState.NextStateOnTrue = targetState.StateNumber;
                    currentState.JumpAddress = targetState.LabelAddress;
                    currentState.FalseJumpLimit = control.Length - 1;
                    currentState.FalseJumpAddress = GetState(control.CLC + 1).StateNumber;

                }
				
				catch (NullReferenceException)
				{
                    if (isPass2)
                    {
                        if (returnState == null)
                        {
                            err.AddError(currentState, string.Format(Resources.AsmCyStateCrSubReturn, returnState.Label));
                        }
                        else
                        {
                            err.AddError(currentState, string.Format(Resources.AsmCyStateCrSubLoopReturn, currentState.Label));
                        }

                        err.AddError(currentState, Resources.AsmCyStateCrJmpslr);
                        cfsmError = true;
                    }
                }
			}
		}
		catch (RecognitionException ex)
		{           
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }    
            recognitionError = true;
            consumeUntil(restart);
		}
	}
	
	/// <summary>
	/// Ends a subroutine block. As in jmpl, its false-jump fields point back to the state's own
	/// start, with the limit at this word. Its row number is queued so that pass2 can copy its exit
	/// fields to the states sharing its label. It takes a condition list but no target.
	/// </summary>
	public void jmpret() //throws RecognitionException, TokenStreamException
	{
		
		try {      // for error handling
			match(JMPRET);
			match(LPAREN);
			conditions();
			match(RPAREN);
			
			CyState currentState = GetCurrentState();

            if (cfsmError == false)
			{
			    try
				{
					if (isPass2)
						NotSubroutineCheck(currentState);
                    currentState.FalseJumpLimit = control.CLC;
                    currentState.FalseJumpAddress = currentState.LabelAddress;
					// Queued in both passes. pass2 reads the list only after its own parse.
					subroutines.Add(currentState.StateNumber);
				}
				catch (NullReferenceException)
				{
                    // Unlike the other jump rules, this error is recorded in either pass.
                    cfsmError = true;
				    err.AddError(currentState, Resources.AsmCyStateCrJmpet);
				}
			}
		}
		catch (RecognitionException ex)
		{            
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }     
            recognitionError = true;
            consumeUntil(restart);
		}
	}

	/// <summary>
	/// Parses one or more conditions separated by commas. A comma continues the list only when the
	/// token after it is a condition keyword, EOB to GLOBALS. So in jmp(eob, dpsign, next) the loop
	/// stops before ', next', and the caller matches that comma.
	/// </summary>
	public void conditions() //throws RecognitionException, TokenStreamException
	{
		
		conditionType();
		{   // ( ... )*
			while ((LA(1)==COMMA) && (LA(2) >= EOB && LA(2) <= GLOBALS))
			{
				match(COMMA);
				conditionType();
			}
		}    // ( ... )*
		
	}
	
	/// <summary>
	/// Resolves a label or alias to its state. In pass one a missing state just leaves labelData
	/// null. In pass two it is an error, worded to show both names when an alias was followed.
	/// </summary>
	public void target(
		ref CyState labelData
	) //throws RecognitionException, TokenStreamException
	{
		
		IToken  label = null;
		
        label = LT(1);
        match(WORD);
        String lName = label.getText();

        // GetState may replace lName with the alias target.
        labelData = GetState(ref lName);
        if (labelData == null && isPass2)
        {
            recognitionError = true;
            if (lName != label.getText())
                throw new RecognitionException(string.Format(Resources.AsmLabelRefInvalidLabel, label.getText(), lName), "", label.getLine(), label.getColumn());
            else
                throw new RecognitionException(string.Format(Resources.AsmLabelInvalid, lName), "", label.getLine(), label.getColumn());
        }
	}
	
	public void returnTarget(
		ref CyState returnState
	) //throws RecognitionException, TokenStreamException
	{
		
		
		// The return label resolves exactly like a call target.
		target(ref returnState);
		
	}
	
	/// <summary>
	/// Sets the flag for one condition on the current state. sem and globals are accepted but set
	/// nothing here. Without an open state, the flag write throws NullReferenceException. An
	/// unknown condition is reported in pass two and skips to the line end.
	/// </summary>
	public void conditionType() //throws RecognitionException, TokenStreamException
	{
		
		CyState currentState = GetCurrentState();
		try
		{      // for error handling
			switch ( LA(1) )
			{
			case EOB:
			{
				match(EOB);
				currentState.Eob =  1;
				break;
			}
			case DPSIGN:
			{
				match(DPSIGN);
				currentState.DpSign = 1;
				break;
			}
			case DPTHRESH:
			{
				match(DPTHRESH);
				currentState.DpThresh = 1;
				break;
			}
			case DPEQ:
			{
				match(DPEQ);
				currentState.DpEQ = 1;
				break;
			}
			case ACUAEQ:
			{
				match(ACUAEQ);
				currentState.AcuAEQ = 1;
				break;
			}
			case ACUBEQ:
			{
				match(ACUBEQ);
				currentState.AcuBEQ = 1;
				break;
			}
			case IN1:
			{
				match(IN1);
				currentState.In1 = 1;
				break;
			}
			case IN2:
			{
				match(IN2);
				currentState.In2 = 1;
				break;
			}
			case SAT:
			{
				match(SAT);
				currentState.Sat = 1;
				break;
			}
			case SEM:
			{
			    match(SEM);
			    break;
			}
			case GLOBALS:
			{
			    match(GLOBALS);
			    break;
			}
			default:
			{
                throw new NoViableAltException(LT(1), getFilename());
			}
			 }
		}
		catch (NoViableAltException ex)
		{         
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), string.Format(Resources.AsmOperandJump, LT(1).getText()));
            }
            // Skipping to the line end drops the rest of the jump. The jump rule's next match then
            // fails, and its own recovery runs.
            consumeUntil(NL);
            
            recognitionError = true;
            
		}
		catch (RecognitionException ex)
		{            
            if (isPass2)
            {
                err.AddError(ex.getLine(), ex.getColumn(), ex.Message);
            }
            recognitionError = true;
            consumeUntil(restart);
		}
        catch (NullReferenceException)
        {
            // Reported only in pass one, and only while cfsmError is still clear, so it appears
            // once.
            if (cfsmError == false && isPass2 == false)
            {
                err.AddError(LT(1).getLine(), LT(1).getColumn(), Resources.AsmCyStateCrFail);
                cfsmError = true;
            }
        }
	}
	
	
	private void initializeFactory()
	{
	}
	#endregion PassOne
	
	/// <summary>
	/// Display names indexed by token type and shown in parser messages. Some differ from the
	/// constant names, such as abus and bbus for BUSA and BUSB.
	/// </summary>
	public static readonly string[] tokenNames_ = new string[] {
		@"""<0>""",
		@"""EOF""",
		@"""<2>""",
		@"""NULL_TREE_LOOKAHEAD""",
		@"""Line Comment""",
		@"""new line""",
		@"""dw""",
		@"""openening parenthesis""",
		@"""closing parenthesis""",
		@"""INT""",
		@"""WORD""",
		@"""HEX""",
		@"""another command argument""",
		@"""org""",
		@"""area""",
		@"""data_a""",
		@"""data_b""",
		@"""cfsm""",
		@"""control""",
		@"""acu""",
		@"""LABEL""",
		@"""an equals sign""",
		@"""hold""",
		@"""incr""",
		@"""decr""",
		@"""read""",
		@"""write""",
		@"""loadf""",
		@"""loadl""",
		@"""loadm""",
		@"""writel""",
		@"""setmod""",
		@"""unsetmod""",
		@"""clear""",
		@"""addf""",
		@"""subf""",
		@"""writem""",
		@"""writef""",
		@"""addr""",
		@"""dmux""",
		@"""ba""",
		@"""sa""",
		@"""bra""",
		@"""sra""",
		@"""bm""",
		@"""sm""",
		@"""brm""",
		@"""srm""",
		@"""bbm""",
		@"""bba""",
		@"""bbrm""",
		@"""bbra""",
		@"""abm""",
		@"""aba""",
		@"""abrm""",
		@"""abra""",
		@"""alu""",
		@"""set0""",
		@"""set1""",
		@"""seta""",
		@"""setb""",
		@"""nega""",
		@"""negb""",
		@"""passrama""",
		@"""passramb""",
		@"""add""",
		@"""addinc""",
		@"""suba""",
		@"""subb""",
		@"""absa""",
		@"""absb""",
		@"""addabsa""",
		@"""addabsb""",
		@"""tsuba""",
		@"""tsubb""",
		@"""taddabsa""",
		@"""taddabsb""",
		@"""sqlcmp""",
		@"""sqlcnt""",
		@"""sqa""",
		@"""sqb""",
		@"""PASSMAC""",
		@"""tdeca""",
		@"""clearsem""",
		@"""ensem""",
		@"""englobals""",
		@"""ensatrnd""",
		@"""setsem""",
        @"""mac""",
		@"""loadalu""",
		@"""clra""",
		@"""macc""",
		@"""da""",
		@"""db""",
		@"""bus""",
		@"""abus""",
		@"""bbus""",
		@"""shift""",
		@"""r""",
        @"""l""",
		@"""right""",
		@"""left""",
		@"""jmp""",
		@"""jmpl""",
		@"""jmps""",
		@"""jmpsl""",
		@"""jmpsr""",
        @"""jmpslr""",
        @"""jmpret""",
		@"""eob""",
		@"""dpsign""",
		@"""dpthresh""",
		@"""dpeq""",
		@"""acuaeq""",
		@"""acubeq""",
		@"""in1""",
		@"""in2""",
		@"""sat""",
		@"""sem""",
		@"""globals""",
		@"""acuram""",
		@"""COLON""",
		@"""DOT""",
		@"""semi-colon""",
		@"""WS"""
	};
	
	/// <summary>
	/// Token sets for lookahead and recovery: tokenSet_0_ seeds restart, tokenSet_1_ is start, and
	/// tokenSet_2_ is the follow test in dw.
	/// </summary>
	public static readonly BitSet tokenSet_0_ = new BitSet(mk_tokenSet_0_());
	public static readonly BitSet tokenSet_1_ = new BitSet(mk_tokenSet_1_());
	public static readonly BitSet tokenSet_2_ = new BitSet(mk_tokenSet_2_());

#region ANTLR Bit Operations

// Utility fucntion for mk_tokenSet_0_()
private static long[] mk_tokenSet_0_() {
	// Each long holds 64 token types as bits, starting with the lowest.
	long[] data = { 0L, 34909494181888L, 0L, 0L};
	return data;
}

// Utility fucntion for mk_tokenSet_1_()
private static long[] mk_tokenSet_1_() {
	long[] data = { 1598578L, 0L};
	return data;
}

// Utility fucntion for mk_tokenSet_2_()
private static long[] mk_tokenSet_2_() {
	long[] data = { 306L, 0L};
	return data;
}
#endregion

} 

}
