/*
 * Holds the decoded fields of one assembler control word and packs them into a 32-bit BitVector32.
 * The mux, ACU, bus-write and address setters share the flags addrUsed and addrDefined. Each
 * setter checks whether an earlier one already claimed the single address field, or bound it to
 * the other channel. On a clash it throws an antlr exception carrying the current line and column.
 * SetShiftOp and SetAluDualOp turn shift and dual ALU operands into field codes. CreateBitVector
 * maps the string operands to codes through the shared operand dictionary, and throws on unknown
 * names only once IsPass2 has been set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using antlr;

namespace DFB_v1_30.Asm
{
    /// <summary>
    /// This class represents the commands in the Input field of the Core Design Editor Window.
    /// The commands can be iterated over using the Commands property and each individual command 
    /// copied over to the Compactor Class.
    /// </summary>
    public class CyControlWord
    {
        /// <summary>
        /// CyControlWord
        /// </summary>
        /// <param name="stateNumber"></param>
        public CyControlWord(int stateNumber)
        {
            this.stateNumber = stateNumber;
        }
        /// <summary>
        /// IsPass2
        /// </summary>
        public bool IsPass2
		{
			// Write-only switch: while false, CreateBitVector encodes unknown operand names as 0
			// instead of throwing, and the globals and sat_rnd address checks are skipped.
			set { isPass2 = value; }
		}
        /// <summary>
        /// MuxA
        /// </summary>
        public string MuxA
		{
			get { return muxA; }
			set 
			{
                // CheckMux always assigns channelSelect, so the initial -1 only matters for
                // readability; -1 means the mux value uses the address but names no channel.
                int channelSelect = -1;
                muxA = value;
                // Only buffer-type mux names (ba, aba, bba and their range and M forms) return
                // true; any other name is stored without touching the address flags.
                if (CheckMux(value, out channelSelect))
                {

                    // A channel-less buffer mux cannot share the address field with anything set
                    // earlier, so a second user of the address is rejected.
                    if (addrUsed && (channelSelect == -1))
                        throw new antlr.SemanticException(Properties.Resources.AsmCWAddrConflictDmux, "", line, column);
                    // The low bit of addrOp selects the channel, so for example addrOp 6 (low bit
                    // 0, channel B) set earlier conflicts with muxA "aba" (channel A) and throws.
                    if (addrUsed && ((addrOp & CHANNEL_ADDR_MASK) != channelSelect))
                        throw new RecognitionException(Properties.Resources.AsmCWAddrConflictInput, "", line, column);
                    addrUsed = true;
                }

			}
		}
        /// <summary>
        /// MuxB
        /// </summary>
        public string MuxB
		{
			get { return muxB; }
			set 
			{
                // Same rule as MuxA: a buffer mux claims the address field and must agree with any
                // earlier claim and with the channel bit of addrOp.
                int channelSelect = -1;
                muxB = value;
                if (CheckMux(value, out channelSelect))
                {
                    if (addrUsed && (channelSelect == -1))
                        throw new antlr.SemanticException(Properties.Resources.AsmCWAddrConflictDmux, "", line, column);
                    if (addrUsed && ((addrOp & CHANNEL_ADDR_MASK) != channelSelect))
                        throw new RecognitionException(Properties.Resources.AsmCWAddrConflictInput, "", line, column);
                    addrUsed = true;
                }
			}
		}
        /// <summary>
        /// Mac
        /// </summary>
        public string Mac
		{
			get { return mac; }
			set { mac = value; }
		}
        /// <summary>
        /// Alu
        /// </summary>
        public string Alu
		{
			get { return alu; }
			set { alu = value; }
		}
        /// <summary>
        /// ShiftOp
        /// </summary>
        public int ShiftOp
        {
            get { return shiftOp; }
        }
        /// <summary>
        /// Da
        /// </summary>
        public int Da
		{
			get { return da; }
			set { da = value; }
		}
        /// <summary>
        /// Db
        /// </summary>
		public int Db
		{
			get { return db; }
			set { db = value; }
		}
        /// <summary>
        /// Bw
        /// </summary>
        public int Bw
        {
            get { return bw; }
            set
            {
                // The value is stored before the check, so after the exception bw still holds the
                // rejected value; any earlier use of the address makes this write invalid.
                bw = value;

                if (addrUsed)
                    throw new antlr.SemanticException(Properties.Resources.AsmCWAddrConflictWrite, "", line, column);
                addrUsed = true;
            }
        }

        /// <summary>
        /// BwA
        /// </summary>
        public int BwA
		{
			get { return bw; }
			set 
			{
                bw = value;
                // BwA requires channel A, so an address already defined must have its low bit set;
                // for example addrOp 3 passes and addrOp 2 throws.
                if (addrDefined && ((addrOp & CHANNEL_ADDR_MASK) != CHANNEL_A_ADDR))
                    throw new Exception(Properties.Resources.AsmCWChannelConflict);

                addrUsed = true;
                addrDefined = true;
			}
		}
        /// <summary>
        /// BwB
        /// </summary>
        public int BwB
		{
			get { return bw; }
			set 
        {
            bw = value;
            // BwB requires channel B, so an address already defined must be even; addrOp 2 passes
            // and addrOp 3 throws.
            if (addrDefined && ((addrOp & CHANNEL_ADDR_MASK) != CHANNEL_B_ADDR))
                throw new Exception(Properties.Resources.AsmCWChannelConflict);

            addrUsed = true;
            addrDefined = true;
        }
		}
        /// <summary>
        /// AcuA
        /// </summary>
        public string AcuA
		{
			get { return acuA; }
			set 
			{
                // Runs before the assignment so that ACU commands that access memory mark the
                // address field as used; an unrecognised command is still stored and only fails
                // later in CreateBitVector.
                CheckAcu(value);
				acuA = value;
			}
		}
        /// <summary>
        /// AcuB
        /// </summary>
        public string AcuB
		{
			get { return acuB; }
			set 
			{
                CheckAcu(value);
				acuB = value; 
			}
		}
        /// <summary>
        /// AddrOp
        /// </summary>
        public int AddrOp
		{
			get { return addrOp; }
			set 
			{ 
				// Unlike SetAddrOp, this setter marks the address as defined without checking the
				// range 0..MAX_ADDR.
				addrDefined = true; 
				addrOp = value; 
			}
		}
        /// <summary>
        /// Eob
        /// </summary>
        public byte Eob
		{
			get { return eob; }
			set { eob = value; }
		}
        /// <summary>
        /// StateNumber
        /// </summary>
        public int StateNumber
		{
			get { return stateNumber; }
            set { stateNumber = value; }
		}
        /// <summary>
        /// Row
        /// </summary>
        public int Row
        {
            get { return row; }
            set { row = value; }
        }
        /// <summary>
        /// Line
        /// </summary>
        public int Line
        {
            get { return line; }
            set { line = value; }
        }
        /// <summary>
        /// Column
        /// </summary>
        public int Column
        {
            get { return column; }
            set { column = value; }
        }

        /// <summary>
        /// SetShiftOp
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="magnitude"></param>
        public void SetShiftOp(string direction, string magnitude)
        {
            // Reset first, so a direction other than r, R, l or L leaves the shift code at 0, the
            // same code as a zero shift.
            shiftOp = 0;

            // Convert.ToInt32 throws FormatException on non-numeric text before any range checks
            // run.
            int mag = Convert.ToInt32(magnitude);
            if (mag < 0)
                throw new antlr.SemanticException(Properties.Resources.AsmCWShiftNegativeMadnitude, "", line, column);
            switch(direction)
            {
                case "r":
                case "R":
                    RightShift(mag, ref shiftOp);
                    break;
                case "l":
                case "L":
                    LeftShift(mag, ref shiftOp);
                    break;
            }
        }
        /// <summary>
        /// SetAddrOp
        /// </summary>
        /// <param name="value"></param>
        public void SetAddrOp(string value)
        {
            // Convert.ToInt16 throws OverflowException for text outside the short range; addrOp
            // and addrDefined are updated before the range check, so a rejected value remains
            // stored.
            addrOp = Convert.ToInt16(value);
            addrDefined = true;
            if ((addrOp > MAX_ADDR) || (addrOp < 0))
                throw new antlr.RecognitionException(Properties.Resources.AsmCWAddrOutOfRange, "", line, column);
        }

        /// <summary>
        /// SetAddrOp
        /// </summary>
        /// <param name="value"></param>
        public void SetAddrOp(int value)
        {
            // Same range rule as the string overload, for values already parsed by the caller.
            addrOp = value;
            addrDefined = true;
            if ((addrOp > MAX_ADDR) || (addrOp < 0))
                throw new antlr.RecognitionException(Properties.Resources.AsmCWAddrOutOfRange, "", line, column);
        }

        /// <summary>
        /// CreateBitVector
        /// </summary>
        /// <returns></returns>
        public BitVector32 CreateBitVector()
        {
            // The sections below are chained from bit 0 upward, and their widths add up to exactly
            // 32 bits. EOB takes bit 0, the address bits 1-4 and ACU B bits 5-8. ACU A takes bits
            // 9-12, bus write bit 13, db bit 14 and da bit 15. The shifter takes bits 16-18, the
            // ALU bits 19-23 and the MAC bits 24-25. Bus B mux takes bits 26-28 and bus A mux bits
            // 29-31.
            BitVector32 newWord = new BitVector32(0);
            try
            {
                BitVector32.Section EOB = BitVector32.CreateSection(1);
                BitVector32.Section addrOp = BitVector32.CreateSection(15, EOB);
                BitVector32.Section Acu_B_Shift = BitVector32.CreateSection(15, addrOp);
                BitVector32.Section Acu_A_Shift = BitVector32.CreateSection(15, Acu_B_Shift);
                BitVector32.Section innerBW = BitVector32.CreateSection(1, Acu_A_Shift);
                BitVector32.Section db = BitVector32.CreateSection(1, innerBW);
                BitVector32.Section da = BitVector32.CreateSection(1, db);
                BitVector32.Section shifter = BitVector32.CreateSection(7, da);
                BitVector32.Section ALU = BitVector32.CreateSection(31, shifter);
                BitVector32.Section MAC = BitVector32.CreateSection(3, ALU);
                BitVector32.Section busBMux = BitVector32.CreateSection(7, MAC);
                BitVector32.Section busAMux = BitVector32.CreateSection(7, busBMux);
                // TryGetValue sets value to 0 on a miss, so on pass 1 every unknown operand name
                // is encoded as 0 rather than keeping the previous field's code.
                int value = 0;
                if (operandDict.TryGetValue(acuA, out value) == false)
                {
                    if (isPass2)
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWDictionaryACU, "", line, column);
                }
                newWord[Acu_A_Shift] = value;
                if (operandDict.TryGetValue(acuB, out value) == false)
                {
                    if (isPass2)
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWDictionaryACU, "", line, column);
                }
                newWord[Acu_B_Shift] = value;
                if (operandDict.TryGetValue(muxA, out value) == false)
                {
                    if (isPass2)
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWDictionaryDMUX, "", line, column);
                }
                newWord[busAMux] = value;
                if (operandDict.TryGetValue(muxB, out value) == false)
                {
                    if (isPass2)
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWDictionaryDMUX, "", line, column);
                }
                newWord[busBMux] = value;
                if (operandDict.TryGetValue(alu, out value) == false)
                {
                    if (isPass2)
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWDictionaryALU, "", line, column);
                }
                newWord[ALU] = value;
                if (operandDict.TryGetValue(mac, out value) == false)
                {
                    if (isPass2)
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWDictionaryMAC, "", line, column);
                }
                newWord[MAC] = value;
                // The numeric fields are copied directly; their ranges come from the setters, for
                // example shiftOp 0..7 and addrOp up to MAX_ADDR.
                newWord[innerBW] = bw;
                newWord[db] = this.db;
                newWord[da] = this.da;
                newWord[shifter] = shiftOp;
                newWord[addrOp] = this.addrOp;
                newWord[EOB] = eob;
                // On pass 2, a word that used the address field through a mux, ACU or bus-write
                // operand but never supplied an address is rejected.
                if ((addrUsed == true) && (addrDefined == false) && (addrWarned == false) && (isPass2 == true))
                    throw new antlr.SemanticException(Properties.Resources.AsmCWAddrNotSpec, "", line, column);
            }
            catch (ArgumentNullException)
            {
                
            }
            // A null operand string makes the dictionary lookup throw ArgumentNullException, so
            // the word returned then holds only the fields written before that lookup.
            return newWord;
        }
        #region Variables
        /// <summary>
        /// The low bit of the address operand selects the data channel: 1 means channel A and 0
        /// means channel B.
        /// </summary>
        const int CHANNEL_ADDR_MASK = 0x1;
        const int CHANNEL_A_ADDR = 0x1;
        const int CHANNEL_B_ADDR = 0;
        /// <summary>
        /// Set by any setter that consumes the address field; each later consumer checks it to
        /// detect a second claim.
        /// </summary>
        bool addrUsed;
        /// <summary>
        /// Set when an address value has been supplied, either directly or through a dual ALU
        /// bitfield.
        /// </summary>
        bool addrDefined;
        bool addrWarned;
        bool isPass2;
        string muxA;
        string muxB;
        string mac;
        string alu;
        int shiftOp;
        int da;
        int db;
        int bw;
        string acuA;
        string acuB;
        int addrOp;
        byte eob;
        int stateNumber;
        int row;
        int line;
        int column;
        #endregion Variables
        #region Checks

        /// <summary>
        /// Only memory-accessing ACU commands claim the address field; hold, incr and similar
        /// commands leave the flags alone.
        /// </summary>
        private void CheckAcu(string command)
        {
            switch (command)
            {
                case "read":
                case "write":
                case "loadf":
                case "loadm":
                case "writem":
                case "writef":
                    addrUsed = true;
                    break;
            }
        }
        /// <summary>
        /// Returns true for ALU operations that depend on the address field. On pass 2, globals
        /// requires an address of 0..3 and sat_rnd an address above 3.
        /// </summary>
        private bool CheckAlu(string command)
        {
            switch (command)
            {
                case "globals":
                    if ((addrOp > 3) && (isPass2 == true))
                        throw new antlr.SemanticException(Properties.Resources.AsmCWAluValuesGlobals, "", line, column);
                    return true;
                case "sat_rnd":
                    if ((addrOp <= 3) && (isPass2 == true))
                        throw new antlr.SemanticException(Properties.Resources.AsmCWAluValuesSat_rnd, "", line, column);
                    return true;
                case "sem_conds":
                case "setsem":
                case "clearsem":
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Reports whether the mux value uses the address field and which channel it needs. An ab
        /// prefix needs channel A (1), a bb prefix channel B (0), and a bare b prefix no particular
        /// channel (-1).
        /// </summary>
        private bool CheckMux(string command, out int channel)
        {
            switch (command)
            {
                case "ba":
                case "bra":
                case "bm":
                case "brm":
                    channel = -1;
                    return true;
                case "bba":
                case "bbra":
                case "bbm":
                case "bbrm":
                    channel = CHANNEL_B_ADDR;
                    return true;
                case "aba":
                case "abra":
                case "abm":
                case "abrm":
                    channel = CHANNEL_A_ADDR;
                    return true;
                default:
                    channel = -1;
                    return false;
            }
            
        }
        #endregion Checks
        #region Shifts
        /// <summary>
        /// The address field is bounded by the ACU RAM size, so a valid address indexes a row of
        /// that RAM.
        /// </summary>
        private static int MAX_ADDR = CyAcuRam.LENGTH - 1;
       
        private static int MAX_RIGHT_SHIFT = 8;
        private static int MAX_LEFT_SHIFT = 2;
        private static int LEFT_SHIFT_OFFSET = 5;

        /// <summary>
        /// Right shifts encode as their own magnitude for 0..4, and a shift of 8 takes code 5.
        /// Magnitudes 5..7 and anything above 8 are rejected. The codes stay within the 3-bit
        /// shifter field.
        /// </summary>
        private void RightShift(int mag, ref int Op)
        {
            if (mag > MAX_RIGHT_SHIFT)
                throw new antlr.SemanticException(Properties.Resources.AsmCWShiftTooLargeR, "", line, column);
            switch (mag)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    // Assigns the field directly; the Op parameter is not used by either shift
                    // helper.
                    shiftOp = mag;
                    break;
                case 8:
                    shiftOp = 5;
                    break;
                case 5:
                case 6:
                case 7:
                    throw new antlr.SemanticException(Properties.Resources.AsmCWShiftInvalidValue, "", line, column);
            }
        }
        /// <summary>
        /// Left shifts use codes above the right-shift range: 0 stays 0, while 1 and 2 add
        /// LEFT_SHIFT_OFFSET 5 to give 6 and 7. Larger magnitudes throw.
        /// </summary>
        private void LeftShift(int mag, ref int Op)
        {
            if (mag > MAX_LEFT_SHIFT)
                throw new antlr.SemanticException(Properties.Resources.AsmCWShiftTooLargeL, "", line, column);
            switch (mag)
            {
                case 0:
                    shiftOp = mag;
                    break;
                case 1:
                case 2:
                    shiftOp = mag + LEFT_SHIFT_OFFSET;
                    break;
                    
            }
        }
        #endregion Shifts
        #region AluDual
        /// <summary>
        /// SetAluDualOp
        /// </summary>
        /// <param name="instruction"></param>
        /// <param name="bitfield"></param>
        public void SetAluDualOp(string instruction, string bitfield)
        {
            // The ALU mnemonic is always stored; only the semaphore and enable instructions below
            // also turn the bitfield into an address.
            alu = instruction;
            int conversion = 0;
            switch (instruction)
            {
                case "setsem":
                case "clearsem":
                case "ensem":
                    // A 3-bit field such as "101" becomes address 5; if a different address was
                    // already defined, the instruction conflicts and throws.
                    conversion = ConvertValue(bitfield, SEMAPHORE_BIT_COUNT);
                    if((conversion  != addrOp)&&(addrDefined == true))
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWMultipleAddr, "", line, column);
                    addrOp = conversion; 
                    addrDefined = true;
                    addrUsed = true;
                    break;
                case "englobals":
                    conversion = ConvertValue(bitfield, REGISTER_BIT_COUNT);
                    if ((conversion != addrOp) && (addrDefined == true))
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWMultipleAddr, "", line, column);
                    addrOp = conversion;
                    addrDefined = true;
                    addrUsed = true;
                    break;
                case "ensatrnd":
                    // Both englobals and ensatrnd share one ALU code, so they are told apart by
                    // the address: "011" becomes 3 + 8 = 11, which places ensatrnd in 8..15 and
                    // englobals in 0..7.
                    conversion = ConvertValue(bitfield, REGISTER_BIT_COUNT) + MIN_ENSATRND_VALUE;
                    if ((conversion != addrOp) && (addrDefined == true))
                        throw new antlr.RecognitionException(Properties.Resources.AsmCWMultipleAddr, "", line, column);
                    addrOp = conversion; 
                    addrDefined = true;
                    addrUsed = true;
                    break;
            }
        }
        private int ConvertValue(string input, int entries)
        { 
            // Each character must be '0' or '1', and the string length must equal entries;
            // otherwise an antlr RecognitionException is thrown.
            char[] inputString = input.ToCharArray();
            int totalBits = inputString.Length;
            int ret = 0;
            for (int i = 0; i < inputString.Length; i++)
            {
                if (((inputString[i] != '1') && (inputString[i] != '0')) ||
                    (inputString.Length != entries))
                    throw new antlr.RecognitionException(Properties.Resources.AsmCWInvalidBitfield, "", line, column);  
            }

            // Builds a table of powers of two so that the first character is the most significant
            // bit; for example "110" gives 4 + 2 = 6.
            int[] conversionFactor = new int[MAX_BIT_FIELD_SIZE];
            conversionFactor[0] = 1;
            for (int i = 1; i < entries; i++)
                conversionFactor[i] = 2 * conversionFactor[i - 1];
            for (int i = 0; i < totalBits; i++)
            {
                if (inputString[i] == '1')
                    ret += conversionFactor[(totalBits-1)-i];
            }
            return ret;
        }
        /// <summary>
        /// All dual ALU bitfields are 3 bits wide, and ensatrnd addresses start at 8, just above
        /// the 3-bit range.
        /// </summary>
        static int MAX_BIT_FIELD_SIZE = 3;
        static int SEMAPHORE_BIT_COUNT = 3;
        static int REGISTER_BIT_COUNT = 3;
        static int MIN_ENSATRND_VALUE = 8;
        #endregion AluDual
        #region Dictionary
        /// <summary>
        /// Built once and shared by every control word; it maps each operand mnemonic to its field
        /// code.
        /// </summary>
        static Dictionary<string, int> operandDict = DictBuilder.BuildDictionary();
        #endregion Dictionary
    }
}
