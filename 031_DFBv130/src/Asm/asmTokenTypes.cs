namespace DFB_v1_30.Asm
{
    /// <summary>
    /// Token type constants of the assembler.
    /// </summary>
    public class asmTokenTypes {

        /// <summary>
        /// End Of File
        /// </summary>
        public const int EOF = 1;

        /// <summary>
        /// Null tree lookahead
        /// </summary>
        public const int NULL_TREE_LOOKAHEAD = 3;

        /// <summary>
        /// Single line comment
        /// </summary>
        public const int SL_COMMENT = 4;

        /// <summary>
        /// New line
        /// </summary>
        public const int NL = 5;

        /// <summary>
        /// Assembler directive
        /// </summary>
        public const int DW = 6;
        /// <summary>
        /// Left parethesis
        /// </summary>
        public const int LPAREN = 7;
        /// <summary>
        /// Right parethesis
        /// </summary>
        public const int RPAREN = 8;
        /// <summary>
        /// Integer value
        /// </summary>
        public const int INT = 9;
        /// <summary>
        /// Word, any contigious sequence of alphabetic characters
        /// </summary>
        public const int WORD = 10;
        /// <summary>
        /// Hexidecimal value
        /// </summary>
        public const int HEX = 11;
        /// <summary>
        /// Comma
        /// </summary>
        public const int COMMA = 12;
        /// <summary>
        /// Origin directive
        /// </summary>
        public const int ORG = 13;
        /// <summary>
        /// Area directive
        /// </summary>
        public const int AREA = 14;
        /// <summary>
        /// Data A
        /// </summary>
        public const int DATA_A = 15;
        /// <summary>
        /// Data B
        /// </summary>
        public const int DATA_B = 16;
        /// <summary>
        /// CFSM
        /// </summary>
        public const int CFSM = 17;
        /// <summary>
        /// CSEQ
        /// </summary>
        public const int CONTROL = 18;
        /// <summary>
        /// ACU
        /// </summary>
        public const int ACU = 19;
        /// <summary>
        /// Label
        /// </summary>
        public const int LABEL = 20;
        /// <summary>
        /// Equals sign
        /// </summary>
        public const int EQUALS = 21;
        /// <summary>
        /// Hold
        /// </summary>
        public const int HOLD = 22;
        /// <summary>
        /// Increment
        /// </summary>
        public const int INCR = 23;
        /// <summary>
        /// Decrement
        /// </summary>
        public const int DECR = 24;
        /// <summary>
        /// Read
        /// </summary>
        public const int READ = 25;
        /// <summary>
        /// Write
        /// </summary>
        public const int WRITE = 26;
        /// <summary>
        /// Load Factor
        /// </summary>
        public const int LOADF = 27;
        /// <summary>
        /// Load Limit
        /// </summary>
        public const int LOADL = 28;
        /// <summary>
        /// Load Mean
        /// </summary>
        public const int LOADM = 29;
        /// <summary>
        /// Write Initial LImit
        /// </summary>
        public const int WRITEL = 30;
        /// <summary>
        /// Modify Enable
        /// </summary>
        public const int SETMOD = 31;
        /// <summary>
        /// Modify Disable
        /// </summary>
        public const int UNSETMOD = 32;
        /// <summary>
        /// Clear
        /// </summary>
        public const int CLEAR = 33;
        /// <summary>
        /// Add Factor
        /// </summary>
        public const int ADDF = 34;
        /// <summary>
        /// Subtract Factor
        /// </summary>
        public const int SUBF = 35;
        /// <summary>
        /// Write Mean
        /// </summary>
        public const int WRITEM = 36;
        /// <summary>
        /// Write Factor
        /// </summary>
        public const int WRITEF = 37;
        /// <summary>
        /// Address Keyword
        /// </summary>
        public const int ADDR = 38;
        /// <summary>
        /// Data Multiplexor
        /// </summary>
        public const int DMUX = 39;
        /// <summary>
        /// Buffer A
        /// </summary>
        public const int BA = 40;
        /// <summary>
        /// Shift A
        /// </summary>
        public const int SA = 41;
        /// <summary>
        /// Buffer Range A
        /// </summary>
        public const int BRA = 42;
        /// <summary>
        /// Shift Range A
        /// </summary>
        public const int SRA = 43;
        /// <summary>
        /// Buffer M
        /// </summary>
        public const int BM = 44;
        /// <summary>
        /// Shift M
        /// </summary>
        public const int SM = 45;
        /// <summary>
        /// Buffer Range M
        /// </summary>
        public const int BRM = 46;
        /// <summary>
        /// Shift Range M
        /// </summary>
        public const int SRM = 47;
        /// <summary>
        /// Buffer B, B channel
        /// </summary>
        public const int BBM = 48;
        /// <summary>
        /// Buffer B, A channel
        /// </summary>
        public const int BBA = 49;
        /// <summary>
        /// Buffer Range B, B channel
        /// </summary>
        public const int BBRM = 50;
        /// <summary>
        /// Buffer Range B, A channel
        /// </summary>
        public const int BBRA = 51;
        /// <summary>
        /// Buffer A, B channel
        /// </summary>
        public const int ABM = 52;
        /// <summary>
        /// Buffer A, A channel
        /// </summary>
        public const int ABA = 53;
        /// <summary>
        /// Buffer Range A, B channel
        /// </summary>
        public const int ABRM = 54;
        /// <summary>
        /// Buffer Range A, A channel
        /// </summary>
        public const int ABRA = 55;
        /// <summary>
        /// ALU
        /// </summary>
        public const int ALU = 56;
        /// <summary>
        /// Set 0
        /// </summary>
        public const int SET0 = 57;
        /// <summary>
        /// Set 1
        /// </summary>
        public const int SET1 = 58;
        /// <summary>
        /// Set A
        /// </summary>
        public const int SETA = 59;
        /// <summary>
        /// Set B
        /// </summary>
        public const int SETB = 60;
        /// <summary>
        /// Negate A
        /// </summary>
        public const int NEGA = 61;
        /// <summary>
        /// Negate B
        /// </summary>
        public const int NEGB = 62;
        /// <summary>
        /// Pass Rama
        /// </summary>
        public const int PASSRAMA = 63;
        /// <summary>
        /// Pass Ramb
        /// </summary>
        public const int PASSRAMB = 64;
        /// <summary>
        /// Add
        /// </summary>
        public const int ADD = 65;
        /// <summary>
        /// Add Increment
        /// </summary>
        public const int ADDINC = 66;
        /// <summary>
        /// Subtract A
        /// </summary>
        public const int SUBA = 67;
        /// <summary>
        /// Subtract B
        /// </summary>
        public const int SUBB = 68;
        /// <summary>
        /// Absolute value A
        /// </summary>
        public const int ABSA = 69;
        /// <summary>
        /// Absolutve value B
        /// </summary>
        public const int ABSB = 70;
        /// <summary>
        /// Add Absolute value A
        /// </summary>
        public const int ADDABSA = 71;
        /// <summary>
        /// Add Absolute value B
        /// </summary>
        public const int ADDABSB = 72;
        /// <summary>
        /// Tri-state Subtract A
        /// </summary>
        public const int TSUBA = 73;
        /// <summary>
        /// Tri-state Subtract B
        /// </summary>
        public const int TSUBB = 74;
        /// <summary>
        /// Tri-state Add Absolute Value A
        /// </summary>
        public const int TADDABSA = 75;
        /// <summary>
        /// Tri-state Add Absolute Value B
        /// </summary>
        public const int TADDABSB = 76;
        /// <summary>
        /// Squelch Compare
        /// </summary>
        public const int SQLCMP = 77;
        /// <summary>
        /// Squelch Count
        /// </summary>
        public const int SQLCNT = 78;
        /// <summary>
        /// Squelch A
        /// </summary>
        public const int SQA = 79;
        /// <summary>
        /// Squelch B
        /// </summary>
        public const int SQB = 80;
        /// <summary>
        /// Passmac
        /// </summary>
        public const int PASSMAC = 81;
        /// <summary>
        /// Time Decrement A
        /// </summary>
        public const int TDECA = 82;
        /// <summary>
        /// Clear Semaphore
        /// </summary>
        public const int CLEARSEM = 83;
        /// <summary>
        /// Enable Semaphore
        /// </summary>
        public const int ENSEM = 84;
        /// <summary>
        /// Enable Globals
        /// </summary>
        public const int ENGLOBALS = 85;
        /// <summary>
        /// Enable Saturate and Round
        /// </summary>
        public const int ENSATRND = 86;
        /// <summary>
        /// Set Semaphore
        /// </summary>
        public const int SETSEM = 87;
        /// <summary>
        /// MAC
        /// </summary>
        public const int MAC = 88;
        /// <summary>
        /// Load ALU
        /// </summary>
        public const int LOADALU = 89;
        /// <summary>
        /// Clear A
        /// </summary>
        public const int CLRA = 90;
        /// <summary>
        /// Mac Cumulate
        /// </summary>
        public const int MACC = 91;
        /// <summary>
        /// Left Shift A
        /// </summary>
        public const int DA = 92;
        /// <summary>
        /// Left Shift B
        /// </summary>
        public const int DB = 93;
        /// <summary>
        /// Bus Mux
        /// </summary>
        public const int BUS = 94;
        /// <summary>
        /// Bus A
        /// </summary>
        public const int BUSA = 95;
        /// <summary>
        /// Bus B
        /// </summary>
        public const int BUSB = 96;
        /// <summary>
        /// Shift
        /// </summary>
        public const int SHIFT = 97;
        /// <summary>
        /// R (Right) shift
        /// </summary>
        public const int R = 98;
        /// <summary>
        /// L (Left) Shift
        /// </summary>
        public const int L = 99;
        /// <summary>
        /// Right Shift
        /// </summary>
        public const int RIGHT = 100;
        /// <summary>
        /// Left Shift
        /// </summary>
        public const int LEFT = 101;
        /// <summary>
        /// Jump
        /// </summary>
        public const int JMP = 102;
        /// <summary>
        /// Long Jump
        /// </summary>
        public const int JMPL = 103;
        /// <summary>
        /// Jump With Synch
        /// </summary>
        public const int JMPS = 104;
        /// <summary>
        /// Long Jump With Synch
        /// </summary>
        public const int JMPSL = 105;
        /// <summary>
        /// Jump With Synch Right
        /// </summary>
        public const int JMPSR = 106;
        /// <summary>
        /// Long Jump With Synch Left-Right
        /// </summary>
        public const int JMPSLR = 107;
        /// <summary>
        /// Jump RETURN
        /// </summary>
        public const int JMPRET = 108;
        /// <summary>
        /// End Of Block
        /// </summary>
        public const int EOB = 109;
        /// <summary>
        /// Data Path Sign
        /// </summary>
        public const int DPSIGN = 110;
        /// <summary>
        /// Data Path Threshold Value
        /// </summary>
        public const int DPTHRESH = 111;
        /// <summary>
        /// Data Path Equals
        /// </summary>
        public const int DPEQ = 112;
        /// <summary>
        /// Accumulator A Equals
        /// </summary>
        public const int ACUAEQ = 113;
        /// <summary>
        /// Accumulator B Equals
        /// </summary>
        public const int ACUBEQ = 114;
        /// <summary>
        /// Input 1
        /// </summary>
        public const int IN1 = 115;
        /// <summary>
        /// Input 2
        /// </summary>
        public const int IN2 = 116;
        /// <summary>
        /// Saturate
        /// </summary>
        public const int SAT = 117;
        /// <summary>
        /// Semaphore
        /// </summary>
        public const int SEM = 118;
        /// <summary>
        /// Globals
        /// </summary>
        public const int GLOBALS = 119;
        /// <summary>
        /// Acu Ram
        /// </summary>
        public const int ACURAM = 120;
        /// <summary>
        /// Colon
        /// </summary>
        public const int COLON = 121;
        /// <summary>
        /// Dot
        /// </summary>
        public const int DOT = 122;
        /// <summary>
        /// Semi Colin
        /// </summary>
        public const int SEMI = 123;
        /// <summary>
        /// Whitespace
        /// </summary>
        public const int WS = 124;

    }
}
