/*
 * Simulates a two-bank pipelined datapath one clock cycle per MakeStep call. Control words from
 * cstoreA or cstoreB drive two address units, two 128-word data RAMs, input muxes, a
 * multiply-accumulator, an ALU and a shifter, while cfsmram decides when to loop, advance or swap
 * banks. InitializeSimulator must run first: it parses each RAM image from lines of '0'/'1'
 * characters and resets the registers. MakeStep applies the MAC, ALU and RAM-write ops chosen one
 * word earlier to mux values latched in the *last fields, so those fields act as pipeline
 * registers. SimulateAllSteps repeats MakeStep on a background thread until input runs out or
 * m_stopSimulation is set.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using NorleNo.Extensions.Gde;
using System.Drawing.Design;

using DFB_v1_30.Asm;
using DFB_v1_30.Properties;

namespace DFB_v1_30.Simulator
{
    public class CySimulator
    {
        #region Constants

        #region RAM Sizes

        private const byte DPRAMSIZE = 128;     // in 24 bit words
        private const byte CFSMRAMSIZE = 64;    // in 32 bit words
        private const byte CSTORERAMSIZE = 64;  // in 32 bit words
        private const byte ACURAMSIZE = 16;     // in 14 bit words

        #endregion

        #region Field Sizes

        private const byte WORDSIZE = 24;
        private const byte CSWSIZE = 32;
        private const byte CFSMWSIZE = 32;
        private const byte ACUWSIZE = 14;
        private const byte DPWSIZE = 24;
        private const byte BUSWSIZE = 24;

        #endregion

        #region Byte Masks and Shifts

        #region C-store

        /// <summary>
        /// Field positions in a control word: bits 31-29 pick the A-side mux case, 28-26 the B-side
        /// case, 25-24 the MAC op, 23-19 the ALU op and 18-16 the shifter op. Bits 15, 14 and 13
        /// are single-bit enables for the DA write, the DB write and the bus write.
        /// </summary>
        private const int A1MUXSHIFT = 29;
        private const int A1MUXMASK = 0x7;
        private const int B1MUXSHIFT = 26;
        private const int B1MUXMASK = 0x7;
        private const int MACSHIFT = 24;
        private const int MACMASK = 0x3;
        private const int ALUSHIFT = 19;
        private const int ALUMASK = 0x1F;
        private const int SHIFTSHIFT = 16;
        private const int SHIFTMASK = 0x7;
        private const int DARWSHIFT = 15;
        private const int DARWMASK = 0x1;
        private const int DBRWSHIFT = 14;
        private const int DBRWMASK = 0x1;
        private const int BUSWSHIFT = 13;
        private const int BUSWMASK = 0x1;

        #endregion

        #region C-FSM

        /// <summary>
        /// Fields decoded from the prefetched word cwordnext: bits 12-9 give the A address-unit op,
        /// bits 8-5 the B op, and bits 4-1 the address-table entry. MakeStep writes these shifts as
        /// literals, and Cfsm2 reuses BACUSHIFT to pull fields starting at bit 5 of a state word.
        /// </summary>
        private const int AACUSHIFT = 9;
        private const int AACUMASK = 0xF;
        private const int BACUSHIFT = 5;
        private const int BACUMASK = 0xF;
        private const int AADDRSHIFT = 1;
        private const int AADDRMASK = 0xF;

        #endregion

        #region MAC Flag

        /// <summary>
        /// Bit 0 of the prefetched control word is the end-of-block signal. MakeStep passes
        /// cwordnext &amp; 1 to Cfsm2, which only jumps, loops or switches banks when it is 1.
        /// </summary>
        private const int EOBSHIFT = 0;
        private const int EOBMASK = 0x1;

        #endregion

        #endregion

        #region Booleans

        private const int TRUE = 1;
        private const int FALSE = 0;

        #endregion

        /// <summary>
        /// Printed in the start message by MsgSimulation.
        /// </summary>
        private const string VERSION = "3.0.0";

        #endregion

        #region General Variables
        /// <summary>
        /// Set to true to end the SimulateAllSteps loop; volatile, so the worker sees writes from
        /// other threads on each check.
        /// </summary>
        public volatile bool m_stopSimulation = false;
        /// <summary>
        /// Points at whichever of the two output writers in m_props takes this cycle's bus write.
        /// </summary>
        private StringWriter BOUT;
        /// <summary>
        /// Raw text images copied from the rams dictionary by InitializeSimulator before parsing.
        /// </summary>
        private string acuramStr;
        private string dramAStr;
        private string dramBStr;
        private string cfsmStr;
        private string cstoreAStr;
        private string cstoreBStr;
        /// <summary>
        /// Parsed RAM contents: 64 state words, two banks of 64 control words, and two 16-entry
        /// address tables, one per address unit.
        /// </summary>
        private int[] cfsmram = new int[CFSMRAMSIZE];
        private int[] cstoreA = new int[CSTORERAMSIZE];
        private int[] cstoreB = new int[CSTORERAMSIZE];
        private int[] aacuram = new int[ACURAMSIZE];
        private int[] bacuram = new int[ACURAMSIZE];
        /// <summary>
        /// Data RAMs hold signed 24-bit values in long, so the sign is kept; an address unit picks
        /// the entry read and written each cycle.
        /// </summary>
        private long[] DAram = new long[DPRAMSIZE];
        private long[] DBram = new long[DPRAMSIZE];
        /// <summary>
        /// Replaced in InitializeSimulator by readers over the binary text of the two input
        /// streams; readbus consumes one line per bus read.
        /// </summary>
        private StringReader BDAT1 = new StringReader(string.Empty);
        private StringReader BDAT2 = new StringReader(string.Empty);
        /// <summary>
        /// Program counters into cstoreA and cstoreB. Cfsm2 updates them by ref, and MakeStep
        /// forces any value outside 0..63 back to 0 before fetching.
        /// </summary>
        public int m_commandIndexA;
        public int m_commandIndexB;
        /// <summary>
        /// Current index into cfsmram; Cfsm2 reads its word to pick the conditions and the next
        /// state.
        /// </summary>
        private int cstate;
        /// <summary>
        /// cword is executed this cycle; cwordnext is the word fetched for the next cycle, whose
        /// address-unit and end-of-block fields are decoded one cycle ahead.
        /// </summary>
        private int cword;
        private int cwordnext;
        /// <summary>
        /// Loop-limit values that Cfsm2 writes from the limit field of state words.
        /// </summary>
        private int pcalimit;
        private int pcblimit;
        /// <summary>
        /// Loop reload addresses: when a bank's counter reaches its limit in a looping state, Cfsm2
        /// restarts it from these.
        /// </summary>
        private int pcald;
        private int pcbld;
        /// <summary>
        /// 0 executes from bank A and 1 from bank B; ramsellast keeps the value from before the
        /// last Cfsm2 call.
        /// </summary>
        private int ramsel;
        private int ramsellast;
        private int pcareg;
        private int pcbreg;
        /// <summary>
        /// Mux outputs for the A and B sides: tap 1 feeds the RAM write, tap 2 the MAC, and tap 3
        /// the ALU. Each *last copy is latched at the end of MakeStep and used on the next call.
        /// </summary>
        private long a1mux;
        private long a1muxlast;
        private long a2mux;
        private long a2muxlast;
        private long b1mux;
        private long b1muxlast;
        private long b2mux;
        private long b2muxlast;
        private long a3mux;
        private long a3muxlast;
        private long b3mux;
        private long b3muxlast;
        /// <summary>
        /// MACacc is the wide product accumulator, kept within ±2^46 by Mac; MACacctmp is the same
        /// value shifted down 23 bits back to the 24-bit data scale.
        /// </summary>
        private long MACacc;
        private long MACacctmp;
        private long aluout;
        private long shift;
        private long shiftlast;
        /// <summary>
        /// Condition flags from the ALU. dpsign is the output sign, tflag pulses when a compare's
        /// sign changes, tsign remembers the last compare sign, and eqflag marks a zero compare
        /// result.
        /// </summary>
        private int dpsign;
        /// <summary>
        /// When satEn is 1, arithmetic clamps and sets satflag instead of wrapping; satflag stays
        /// set until a global write clears it.
        /// </summary>
        private int satEn;
        private int satflag;
        private int tflag;
        private int tsign;
        private int eqflag;
        /// <summary>
        /// When 1, bus writes are first rounded by Dfbround to a multiple of 256.
        /// </summary>
        private int rflag;
        /// <summary>
        /// p3bus holds the last word read from an input stream; p3busflag is cleared at the top of
        /// each step so both mux sides share one read per cycle.
        /// </summary>
        private int p3bus;
        private int p3busflag;
        private int p3busop;
        /// <summary>
        /// Per-unit address state, mirrored through Acu's ref parameters: modulo mode, accumulator,
        /// current address, stride, and the window top (m) and bottom (l).
        /// </summary>
        private int Amodflag;
        private int Bmodflag;
        private int Aacc;
        private int Bacc;
        private int Aaddr;
        private int Baddr;
        private int Afreg;
        private int Bfreg;
        private int Amreg;
        private int Bmreg;
        private int Alreg;
        private int Blreg;
        /// <summary>
        /// Set by Acu when its output lands on a window edge; Cfsm2 can wait on these.
        /// </summary>
        private int aacueq;
        private int bacueq;
        /// <summary>
        /// Three-stage delay line of the 4-bit address-table field. acuaddr is decoded from
        /// cwordnext, acuaddr1 (one step older) picks the bus streams, and acuaddr2 (two steps
        /// older) is the ALU's address for global and semaphore ops.
        /// </summary>
        private int acuaddr;
        private int acuaddr1;
        private int acuaddr2;
        /// <summary>
        /// Aaddrnext is computed in one step and becomes Aaddr on the next call, so RAM addressing
        /// lags the address unit by one step.
        /// </summary>
        private int Aaddrlast;
        private int Baddrlast;
        private int Aaddrnext;
        private int Baddrnext;
        /// <summary>
        /// Enables set by ALU global writes; when an entry is 1, Cfsm2 also requires g1, g2 or
        /// satflag respectively before jumping.
        /// </summary>
        private int[] global_en = new int[3];
        /// <summary>
        /// External inputs, exposed as GlobalInput1/2, for Cfsm2's global conditions.
        /// </summary>
        private int g1;
        private int g2;
        /// <summary>
        /// Enables and values for three semaphores. Each enabled semaphore must be 1 for a Cfsm2
        /// jump, and the Semaphore properties read and write sem directly.
        /// </summary>
        private int[] sem_en = new int[3];
        private int[] sem = new int[3];
        public volatile System.Threading.Thread m_simulationThread;
        /// <summary>
        /// Input-valid flags: stgval0 and stgval1 belong to the two streams, and stgvalp is the
        /// working copy for the stream chosen this step. They reach Cfsm2 as its in1 and in2
        /// conditions.
        /// </summary>
        private int stgvalp;
        private int stgval0;
        private int stgval1;
        /// <summary>
        /// Scratch field holding whichever opcode MakeStep is decoding at the moment.
        /// </summary>
        private int op;
        /// <summary>
        /// Opcodes taken from cword but applied on the next call, one stage behind the control
        /// word.
        /// </summary>
        private int macoplast;
        private int aluoplast;
        private int sqcnt;  //counter trap counter
        private int sqlim;  //counter trap limit
        private int sqcval; //counter trap computer value
        /// <summary>
        /// Index printed in the log for the output bus just written: 0 for bus 1, 1 for bus 2.
        /// </summary>
        private int busreg;
        /// <summary>
        /// Completed step count; volatile, so reads from other threads see the worker's latest
        /// count.
        /// </summary>
        private volatile int cycles;

        #endregion

        #region Parameter Class

        /// <summary>
        /// Output writers and display flags; hex output starts switched on.
        /// </summary>
        private CySimulatorParameters m_props = new CySimulatorParameters() { Hexflag = true };

        #endregion

        #region Properties

        [DisplayName("RamA Index"),
       Category("Internal Variables")]
        public int RamAIndex
        {
            get { return m_commandIndexA; }
        }

        [DisplayName("RamB Index"),
       Category("Internal Variables")]
        public int RamBIndex
        {
            get { return m_commandIndexB; }
        }

        /// <summary>
        /// Shows which bank MakeStep currently fetches control words from.
        /// </summary>
        [DisplayName("Ram Selected"),
       Category("Internal Variables")]
        public string RamSel
        {
            get
            {
                if (ramsel == 0)
                {
                    return "A";
                }
                return "B";
            }
        }

        [Category("Input"),
       DefaultValue(0)]
        public int GlobalInput1
        {
            get { return g1; }
            set { g1 = value; }
        }

        [Category("Input"),
       DefaultValue(0)]
        public int GlobalInput2
        {
            get { return g2; }
            set { g2 = value; }
        }

        /// <summary>
        /// Values above 1 are ignored, so this setter only stores 0 or 1; Alu's SET_SEM and
        /// RESET_SEM change the same entries.
        /// </summary>
        [Category("Semaphores"),
       DefaultValue((byte)0)]
        public byte Semaphore0
        {
            get { return (byte)sem[0]; }

            set
            {
                if (value > 1) { return; }
                sem[0] = value;
            }
        }

        [Category("Semaphores"),
       DefaultValue((byte)0)]
        public byte Semaphore1
        {
            get { return (byte)sem[1]; }

            set
            {
                if (value > 1) { return; }
                sem[1] = value;
            }
        }

        [Category("Semaphores"),
       DefaultValue((byte)0)]
        public byte Semaphore2
        {
            get { return (byte)sem[2]; }

            set
            {
                if (value > 1) { return; }
                sem[2] = value;
            }
        }

        [DisplayName("MAC Out"),
       Category("Output"),
       Browsable(false)]
        public string MACOut
        {
            get
            {
                // Shows the accumulator's bits from bit 23 upward, the same scaled value the ALU
                // sees as MACacctmp; Mac's ±2^46 bound keeps it within Convert.ToInt32's range.
                return string.Format("0x{0:X} ", Convert.ToInt32(MACacc >> 23));
            }
        }

        [DisplayName("ALU Out"),
       Category("Output"),
       Browsable(false)]
        public string ALUOut
        {
            get { return string.Format("0x{0:X} ", Convert.ToInt32(aluout)); }
        }

        [DisplayName("Shift Out"),
       Category("Output"),
       Browsable(false)]
        public string ShiftOut
        {
            get { return string.Format("0x{0:X} ", Convert.ToInt32(shift)); }
        }

        [Category("Basic")]
        public int Cycle
        {
            get { return cycles; }
        }

        [Category("Internal Variables"),
        Browsable(false)]
        public string DAValue
        {
            // Reads the A-side RAM cell at the address the current step uses.
            get { return string.Format("0x{0:X} ", Convert.ToInt32(DAram[Aaddr])); }
        }

        [Category("Internal Variables"),
        Browsable(false)]
        public string DBValue
        {
            get { return string.Format("0x{0:X} ", Convert.ToInt32(DBram[Baddr])); }
        }

        [Category("Internal Variables"),
        Browsable(false)]
        public string A2Mux
        {
            get { return string.Format("0x{0:X} ", Convert.ToInt32(a2mux)); }
        }

        [Category("Internal Variables"),
        Browsable(false)]
        public string B2Mux
        {
            get { return string.Format("0x{0:X} ", Convert.ToInt32(b2mux)); }
        }

        #endregion

        #region Helper Classes

        /// <summary>
        /// Status passed to MsgSimulation to choose which log message to print.
        /// </summary>
        public enum CyMsgSimType
        {
            Start,
            Stop,
            Fail,
            Complete
        }
        #endregion

        #region Extra Variables
        /// <summary>
        /// Fills both 16-entry address tables from one text image, one line per entry, skipping
        /// lines that start with '#'. An empty or missing line stops parsing early and leaves the
        /// remaining entries untouched. Each data line needs at least 14 characters.
        /// </summary>
        public static void AcuramInit(int[] aacuram, int[] bacuram, string content)
        {
            StringReader acuram;
            int i;
            string x;
            int j;
            int BDln;
            int ADln;

            acuram = new StringReader(content);
            i = 0;
            do
            {
                x = acuram.ReadLine();
                if (String.IsNullOrEmpty(x))
                {
                    return;
                }

                if (x[0] != '#') //skip comment lines
                {
                    ADln = BDln = 0;
                    // Characters 7-13 give the A-unit entry and characters 0-6 the B-unit entry,
                    // each with its rightmost character as bit 0; e.g. "00000010000011" yields B =
                    // 1 and A = 3.
                    for (j = 13; j >= 7; j--)     //translate .tcl style text to int
                    {
                        if (x[j] == '1')
                        {
                            ADln += 1 << (13 - j);
                        }

                        if (x[j - 7] == '1')
                        {
                            BDln += 1 << (13 - j);
                        }
                    }
                    bacuram[i] = BDln;
                    aacuram[i] = ADln;
                    i++;
                }
            } while (i != 16);
        }

        /// <summary>
        /// Parses up to 128 signed 24-bit words, one 24-character binary line each, into a data
        /// RAM. It skips '#' lines and stops at the first empty or missing line.
        /// </summary>
        public static void DramInit(long[] ram, string content)
        {
            StringReader dram;
            int i;
            string x;
            int j;
            long val;

            dram = new StringReader(content);
            i = 0;
            do
            {
                x = dram.ReadLine();
                if (String.IsNullOrEmpty(x))
                {
                    return;
                }

                if (x[0] != '#') //skip comment lines
                {
                    val = 0;
                    // A leading '0' marks a non-negative value: each '1' at position j adds 2^(23
                    // - j).
                    if (x[0] == '0')
                    {
                        for (j = 23; j >= 0; j--)     //translate .tcl style text to int
                        {
                            if (x[j] == '1')
                            {
                                val += 1 << (23 - j);
                            }
                        }
                    }
                    // A leading '1' marks a negative 24-bit two's-complement value. Counting the
                    // '0' bits gives the inverted magnitude, and -(val + 1) undoes the inversion;
                    // e.g. 23 ones then a 0 gives val = 1 and stores -2.
                    if (x[0] == '1')
                    {
                        for (j = 23; j >= 0; j--)     //translate .tcl style text to int backwards
                        {
                            if (x[j] == '0')
                            {
                                val += 1 << (23 - j);
                            }
                        }
                        val = -(val + 1);
                    }
                    // A line starting with any other character stores 0 and still uses a slot.
                    ram[i] = val;
                    i++;
                }
            } while (i != DPRAMSIZE);
        }

        /// <summary>
        /// Parses up to 64 control words of 32 '0'/'1' characters each, with character 0 as bit 31.
        /// It skips '#' lines, and an empty or missing line stops early, leaving later entries as
        /// they were.
        /// </summary>
        public static void CstoreInit(int[] cstore, string content)
        {
            StringReader cControl;
            int i;
            string x;
            int j;
            int val;

            cControl = new StringReader(content);
            i = 0;
            do
            {
                x = cControl.ReadLine();
                if (String.IsNullOrEmpty(x))
                {
                    return;
                }

                if (x[0] != '#') //skip comment lines
                {
                    val = 0;
                    for (j = 31; j >= 0; j--)     //translate .tcl style text to int
                    {
                        if (x[j] == '1')
                        {
                            // For j = 0 the term is 1 << 31, which is int.MinValue, so words with
                            // their top bit set become negative ints holding the same bit pattern;
                            // the masked shifts that decode them are unaffected.
                            val += 1 << (31 - j);
                        }
                    }
                    cstore[i] = val;
                    i++;
                }
            } while (i != CSTORERAMSIZE);
        }

        /// <summary>
        /// Same parsing as CstoreInit, filling the 64-entry state RAM.
        /// </summary>
        public static void CfsmInit(int[] cfsm, string content)
        {
            StringReader cfsmInit;
            int i;
            string x;
            int j;
            int val;

            cfsmInit = new StringReader(content);
            i = 0;
            do
            {
                x = cfsmInit.ReadLine();
                if (String.IsNullOrEmpty(x))
                {
                    return;
                }

                if (x[0] != '#') //skip comment lines
                {
                    val = 0;
                    for (j = 31; j >= 0; j--)     //translate .tcl style text to int
                    {
                        if (x[j] == '1')
                        {
                            val += 1 << (31 - j);
                        }
                    }
                    cfsm[i] = val;
                    i++;
                }
            } while (i != CFSMRAMSIZE);
        }


        /// <summary>
        /// Returns bits 22-17 of state 0's word, the same start-address field Cfsm2 reads as
        /// addxsh; it is used as bank B's first counter value.
        /// </summary>
        public static int Initpcb(int[] cfsmram)
        {
            return (cfsmram[0] >> 17) & 0x3F;
        }

        /// <summary>
        /// Treats value as a fraction with 23 bits after the point: 0x400000 gives 0.5 and
        /// -0x800000 gives -1.0.
        /// </summary>
        public static double Ll2dbl(long value)
        {
            double val;
            val = (double)value / Math.Pow(2, 23);
            return val;
        }

        /// <summary>
        /// In modulo mode, an address past mreg or below lreg is moved by one window length (mreg -
        /// lreg + 1); e.g. lreg 10, mreg 19 and addr 22 give 12. The result is then folded into
        /// 0..127, since 2 &lt;&lt; 6 is 128.
        /// </summary>
        public static int CheckAddr(int addr, int mreg, int lreg, int modflag)
        {
            if (modflag == 1)
            {
                if (addr > mreg)
                {
                    addr -= mreg - lreg + 1;
                }
                if (addr < lreg)
                {
                    addr += mreg - lreg + 1;
                }
            }
            while (addr >= (2 << 6))
            {
                addr -= 2 << 6;
            }
            while (addr < 0)
            {
                addr += 2 << 6;
            }

            return addr;
        }

        /// <summary>
        /// Runs one address-unit op and returns the RAM address for the next step; the unit's
        /// registers are passed by ref, so each unit keeps its own state. acc is the running
        /// pointer, lreg and mreg bound the window used while modflag is 1, and freg is the stride
        /// for the _F ops. acueq is cleared first and set at the end when the returned address sits
        /// on a window edge, or on 0 or 127 outside modulo mode.
        /// </summary>
        public static int Acu(int op, int cword, ref int acc, ref int modflag,
                       ref int mreg, ref int lreg, ref int freg,
                       int[] acuram, int aaddr, int bus, ref int acueq)
        {
            int acuout;
            int accold;
            acuout = 0;
            accold = acc;
            acueq = 0;

            switch (op)
            {
                case 0x0:       // NOP
                    acuout = accold;
                    break;
                // In modulo mode the pointer wraps from mreg back to lreg, otherwise from 127 to
                // 0; e.g. with lreg 4 and mreg 7, 7 becomes 4.
                case 0x1:       // INCR
                    if (modflag == 1 && acc == mreg)
                    {
                        acc = lreg;
                    }
                    else if (acc == 127)
                    {
                        acc = 0;
                    }
                    else
                    {
                        acc++;
                    }

                    acuout = acc;
                    if (acuout >= (2 << 6))
                    {
                        acuout = 0;
                    }
                    break;
                // Mirror of INCR: lreg wraps to mreg in modulo mode, and 0 wraps to 127 otherwise.
                case 0x2:       // DECR
                    if (modflag == 1 && acc == lreg)
                    {
                        acc = mreg;
                    }
                    else if (acc == 0)
                    {
                        acc = 127;
                    }
                    else
                    {
                        acc--;
                    }

                    acuout = acc;
                    if (acuout < 0)
                    {
                        acuout = 127;
                    }
                    break;
                // LRD and the LR_/SR_ ops move values between the unit's registers and its
                // 16-entry table at aaddr. Loads into freg, lreg or mreg leave the output address
                // at acc.
                case 0x3:       // LRD
                    acc = acuram[aaddr];
                    acuout = acc;
                    break;
                case 0x4:       // SRD
                    acuram[aaddr] = acc;
                    acuout = acc;
                    break;
                case 0x5:       // LR_F
                    freg = acuram[aaddr];
                    acuout = acc;
                    break;
                case 0x6:       // LR_L
                    lreg = acuram[aaddr];
                    acuout = acc;
                    break;
                case 0x7:       // LR_M
                    mreg = acuram[aaddr];
                    acuout = acc;
                    break;
                case 0x8:       // SR_L
                    acuram[aaddr] = lreg;
                    acuout = lreg;
                    break;
                // START_MOD and STOP_MOD only switch the wrap rule used by later ops.
                case 0x9:       // START_MOD
                    modflag = 1;
                    acuout = acc;
                    break;
                case 0xA:       // STOP_MOD
                    modflag = 0;
                    acuout = acc;
                    break;
                // Clearing in modulo mode lands on the window bottom rather than on 0.
                case 0xB:       // CLR_ACCL
                    acc = 0;
                    if (modflag == 1)
                    {
                        acc = lreg;
                    }
                    acuout = acc;
                    break;
                // Steps by freg and wraps through CheckAddr; e.g. outside modulo mode, acc 126
                // with freg 2 gives 128, which folds to 0.
                case 0xC:       // INCR_F
                    acuout = acc + freg;
                    acc = acuout = CheckAddr(acuout, mreg, lreg, modflag);
                    break;
                case 0xD:       // DECR_F
                    acuout = acc - freg;
                    acc = acuout = CheckAddr(acuout, mreg, lreg, modflag);
                    break;
                // SR_M and SR_F store a register and also output it as the address.
                case 0xE:       // SR_M
                    acuram[aaddr] = mreg;
                    acuout = mreg;
                    break;
                case 0xF:       // SR_F
                    acuram[aaddr] = freg;
                    acuout = freg;
                    break;
                default:
                    CyParameters.AddError(Resources.SimBadDecoderAcu,
                              CyMessageType.Warning);
                    break;
            }

            // The edge test uses the returned address, so ops that output lreg, mreg or freg can
            // also raise acueq.
            if ((modflag == 1 && acuout == mreg) ||
                 (modflag == 1 && acuout == lreg) ||
                 (modflag == 0 && acuout == 127) ||
                 (modflag == 0 && acuout == 0))
            {
                acueq = 1;
            }
            return acuout;
        }

        /// <summary>
        /// Returns |val| limited to the signed 24-bit range. With satEn 1, the magnitude 2^23 (from
        /// -2^23) clamps to 0x7FFFFF and sets satflagp; otherwise it wraps back to -2^23. satflagp
        /// is only set here, never cleared.
        /// </summary>
        public static long aluabs(long val, int satEn, ref int satflagp)
        {
            long maxpos;

            maxpos = 1 << 23;
            if (val < 0)
            {
                val = -val;
            }

            if (satEn == 1)
            {
                if (val > (maxpos - 1))
                {
                    val = (maxpos - 1);
                    satflagp = 1;
                }
                if (val < -maxpos)
                {
                    val = (maxpos - 1);
                    satflagp = 1;
                }
            }
            if (satEn != 1)
            {
                if (val > (maxpos - 1))
                {
                    val -= 2 * maxpos;
                }
                if (val < -maxpos)
                {
                    val += 2 * maxpos;
                }
            }

            return val;
        }

        /// <summary>
        /// Negates val with the same 24-bit range handling as aluabs; negating -2^23 either
        /// saturates to 0x7FFFFF or wraps back to -2^23.
        /// </summary>
        public static long aluneg(long val, int satEn, ref int satflagp)
        {
            long maxpos;

            maxpos = 1 << 23;
            val = -val;
            if (satEn == 1)
            {
                if (val > (maxpos - 1))
                {
                    val = (maxpos - 1);
                    satflagp = 1;
                }
                if (val < -maxpos)
                {
                    val = (maxpos - 1);
                    satflagp = 1;
                }
            }
            if (satEn != 1)
            {
                if (val > (maxpos - 1))
                {
                    val -= 2 * maxpos;
                }
                if (val < -maxpos)
                {
                    val += 2 * maxpos;
                }
            }

            return val;
        }

        //prototype ALU
        public static void Alu(int op, long a3mux, long b3mux, long a2mux, long b2mux,
                     ref long smux, ref int tflag, ref int satEn, ref int satflag,
                     ref int dpsign, ref int eqflag, ref int tsign, ref int rflag,
                     long macout, int addr,
                     int[] sem_en, int[] sem, int[] globalen,
                     ref int sqcnt, ref int sqlim, ref int sqcval)
        {
            // Runs one ALU op and writes the result into smux, which MakeStep passes as aluout, so
            // ops that skip smux leave the previous result. tflag and eqflag are cleared on each
            // call and only the compare ops raise them; tsign, satflag and the semaphore and
            // enable arrays carry across calls.
            tflag = 0;
            eqflag = 0;

            switch (op)
            {
                case 0x0:       // PASS_ZERO
                    smux = 0;
                    break;
                case 0x1:       // PASS_ONE
                    smux = 1;
                    break;
                case 0x2:       // PASS_A
                    smux = a3mux;
                    break;
                case 0x3:       // PASS_B
                    smux = b3mux;
                    break;
                case 0x4:       // NEGA
                    smux = aluneg(a3mux, satEn, ref satflag);
                    break;
                case 0x5:       // NEGB
                    smux = aluneg(b3mux, satEn, ref satflag);
                    break;
                case 0x6:       // PASS_A2
                    smux = a2mux;
                    break;
                case 0x7:       // PASS_B2
                    smux = b2mux;
                    break;
                case 0x8:       // ADD
                    smux = Add(a3mux, b3mux, satEn, ref satflag);
                    break;
                // A_1 decrements A and acts as a compare. tsign records the sign of this result,
                // and tflag is 1 only when that sign differs from the previous compare's; e.g.
                // tsign 0 with result -3 gives tsign 1 and tflag 1, and a following -1 gives tflag
                // 0.
                case 0x9:       // A_1
                    smux = Add(a3mux, -1, satEn, ref satflag);
                    if (smux >= 0 && tsign == 0)
                    {
                        tsign = 0;
                        tflag = 0;
                    }
                    else if (smux >= 0 && tsign == 1)
                    {
                        tsign = 0;
                        tflag = 1;
                    }
                    else if (smux < 0 && tsign == 0)
                    {
                        tsign = 1;
                        tflag = 1;
                    }
                    else
                    {
                        tsign = 1;
                        tflag = 0;
                    }

                    // eqflag is a zero test of the result, read by Cfsm2 as a condition.
                    if (smux == 0)
                    {
                        eqflag = 1;
                    }
                    else
                    {
                        eqflag = 0;
                    }
                    break;
                // Subtraction goes through Add, so the difference gets the same saturate-or-wrap
                // handling.
                case 0xA:       // BMINUSA
                    smux = Add(b3mux, -a3mux, satEn, ref satflag);
                    break;
                case 0xB:       // AMINUSB
                    smux = Add(a3mux, -b3mux, satEn, ref satflag);
                    break;
                // Cases 0xC and 0xD output the magnitude of A or B.
                case 0xC:       // BLANK
                    smux = aluabs(a3mux, satEn, ref satflag);
                    break;
                case 0xD:       // BLANK
                    smux = aluabs(b3mux, satEn, ref satflag);
                    break;
                // The absolute value is range-limited first and the sum is limited again, so
                // either stage may set satflag.
                case 0xE:       // ABSA_PLUS_B
                    smux = Add(aluabs(a3mux, satEn, ref satflag), b3mux, satEn, ref satflag);
                    break;
                case 0xF:       // A_PLUS_ABSB
                    smux = Add(a3mux, aluabs(b3mux, satEn, ref satflag), satEn, ref satflag);
                    break;
                // Op 16 writes nothing, so aluout keeps its previous value.
                case 16:
                    break;
                // addr is the address-table field from two steps back. With bit 3 set, bits 0 and
                // 1 set rflag and satEn, and bit 2 clears satflag; e.g. addr 10 (1010 binary)
                // gives satEn 1 and rflag 0. With bit 3 clear, bits 0-2 become the three global_en
                // enables.
                case 0x11:          //GLOBAL WRITE
                    if ((addr & (8)) != 0)
                    {
                        if ((addr & 1) != 0)
                        {
                            rflag = 1;
                        }
                        else
                        {
                            rflag = 0;
                        }

                        if ((addr & 2) != 0)
                        {
                            satEn = 1;
                        }
                        else
                        {
                            satEn = 0;
                        }

                        if ((addr & 4) != 0)
                        {
                            satflag = 0;
                        }
                    }
                    else
                    {
                        if ((addr & 1) != 0)
                        {
                            globalen[0] = 1;
                        }
                        else
                        {
                            globalen[0] = 0;
                        }

                        if ((addr & 2) != 0)
                        {
                            globalen[1] = 1;
                        }
                        else
                        {
                            globalen[1] = 0;
                        }

                        if ((addr & 4) != 0)
                        {
                            globalen[2] = 1;
                        }
                        else
                        {
                            globalen[2] = 0;
                        }
                    }
                    break;
                // Each bit of addr rewrites one semaphore enable, so all three change on every
                // such op.
                case 0x12:          // WRITE_SEMx_EN
                    if ((addr & 1) != 0)
                    {
                        sem_en[0] = 1;
                    }
                    else
                    {
                        sem_en[0] = 0;
                    }

                    if ((addr & 2) != 0)
                    {
                        sem_en[1] = 1;
                    }
                    else
                    {
                        sem_en[1] = 0;
                    }

                    if ((addr & 4) != 0)
                    {
                        sem_en[2] = 1;
                    }
                    else
                    {
                        sem_en[2] = 0;
                    }
                    break;
                // Only semaphores whose bit is set change; SET_SEM and RESET_SEM leave the others
                // as they were.
                case 0x13:          // SET_SEM
                    if ((addr & 1) != 0)
                    {
                        sem[0] = 1;
                    }

                    if ((addr & 2) != 0)
                    {
                        sem[1] = 1;
                    }

                    if ((addr & 4) != 0)
                    {
                        sem[2] = 1;
                    }
                    break;
                case 0x14:          // RESET_SEM
                    if ((addr & 1) != 0)
                    {
                        sem[0] = 0;
                    }

                    if ((addr & 2) != 0)
                    {
                        sem[1] = 0;
                    }

                    if ((addr & 4) != 0)
                    {
                        sem[2] = 0;
                    }
                    break;
                // Computes B minus A, as BMINUSA does, and also updates tsign, tflag and eqflag by
                // the A_1 rules.
                case 0x15:  // A_MINUS_B_ABIGREATER
                    smux = Add(b3mux, -a3mux, satEn, ref satflag);
                    if (smux >= 0 && tsign == 0)
                    {
                        tsign = 0;
                        tflag = 0;
                    }
                    else if (smux >= 0 && tsign == 1)
                    {
                        tsign = 0;
                        tflag = 1;
                    }
                    else if (smux < 0 && tsign == 0)
                    {
                        tsign = 1;
                        tflag = 1;
                    }
                    else
                    {
                        tsign = 1;
                        tflag = 0;
                    }

                    if (smux == 0)
                    {
                        eqflag = 1;
                    }
                    else
                    {
                        eqflag = 0;
                    }
                    break;
                // Computes A minus B, as AMINUSB does, with the same flag updates.
                case 0x16:  // B_MINUS_A_ALARGER
                    smux = Add(a3mux, -b3mux, satEn, ref satflag);
                    if (smux >= 0 && tsign == 0)
                    {
                        tsign = 0;
                        tflag = 0;
                    }
                    else if (smux >= 0 && tsign == 1)
                    {
                        tsign = 0;
                        tflag = 1;
                    }
                    else if (smux < 0 && tsign == 0)
                    {
                        tsign = 1;
                        tflag = 1;
                    }
                    else
                    {
                        tsign = 1;
                        tflag = 0;
                    }

                    if (smux == 0)
                    {
                        eqflag = 1;
                    }
                    else
                    {
                        eqflag = 0;
                    }
                    break;
                // ABSA_PLUS_B with the compare-flag updates added.
                case 0x17:  // ABSA_PLUS_B_ABIGREATER
                    smux = Add(aluabs(a3mux, satEn, ref satflag), b3mux, satEn, ref satflag);
                    if (smux >= 0 && tsign == 0)
                    {
                        tsign = 0;
                        tflag = 0;
                    }
                    else if (smux >= 0 && tsign == 1)
                    {
                        tsign = 0;
                        tflag = 1;
                    }
                    else if (smux < 0 && tsign == 0)
                    {
                        tsign = 1;
                        tflag = 1;
                    }
                    else
                    {
                        tsign = 1;
                        tflag = 0;
                    }

                    if (smux == 0)
                    {
                        eqflag = 1;
                    }
                    else
                    {
                        eqflag = 0;
                    }
                    break;
                // A_PLUS_ABSB with the compare-flag updates added.
                case 0x18:  // A_PLUS_ABSB_ALARGER
                    smux = Add(a3mux, aluabs(b3mux, satEn, ref satflag), satEn, ref satflag);
                    if (smux >= 0 && tsign == 0)
                    {
                        tsign = 0;
                        tflag = 0;
                    }
                    else if (smux >= 0 && tsign == 1)
                    {
                        tsign = 0;
                        tflag = 1;
                    }
                    else if (smux < 0 && tsign == 0)
                    {
                        tsign = 1;
                        tflag = 1;
                    }
                    else
                    {
                        tsign = 1;
                        tflag = 0;
                    }

                    if (smux == 0)
                    {
                        eqflag = 1;
                    }
                    else
                    {
                        eqflag = 0;
                    }
                    break;
                // Stores A as the squelch limit and passes B through unchanged.
                case 0x19:          // WR_SQ_LIM
                    sqlim = Convert.ToInt32(a3mux);
                    smux = b3mux;
                    break;
                // Stores A as the squelch hold count and starts the countdown from it.
                case 0x1A:          // WR_SQ_CNT
                    sqcnt = Convert.ToInt32(a3mux);
                    sqcval = Convert.ToInt32(a3mux);

                    smux = b3mux;
                    break;
                // Squelch: while |A| exceeds the limit, A passes and the countdown is reloaded.
                // Once |A| drops to the limit or below, A still passes for as many calls as the
                // countdown holds, then the output becomes 0; e.g. with a count of 2, two quiet
                // samples pass and the third is zeroed.
                case 0x1B:          // TEST_SQ_A
                    if (aluabs(a3mux, satEn, ref satflag) > sqlim)
                    {
                        sqcval = sqcnt;
                        smux = a3mux;
                    }
                    else
                    {
                        if (sqcval > 0)
                        {
                            sqcval--;
                            smux = a3mux;
                        }
                        else
                        {
                            smux = 0;
                        }
                    }
                    break;
                // Same squelch test applied to B.
                case 0x1C:          // TEST_SQ_B
                    if (aluabs(b3mux, satEn, ref satflag) > sqlim)
                    {
                        sqcval = sqcnt;
                        smux = b3mux;
                    }
                    else
                    {
                        if (sqcval > 0)
                        {
                            sqcval--;
                            smux = b3mux;
                        }
                        else
                        {
                            smux = 0;
                        }
                    }
                    break;
                // Ops 0x1D-0x1F only log a warning and leave aluout as it was.
                default:
                    CyParameters.PrintLine("Warning: Bad decode value in ALU");
                    break;
            }

            // Find the sign for the ALU out
            if (smux >= 0)
            {
                dpsign = 0;
            }
            else
            {
                dpsign = 1;
            }
        }

        /// <summary>
        /// Advances the state machine and the two bank counters once per step. A state word carries
        /// condition-select bits 24-31 (end of block, ALU sign, tflag, eqflag, A and B edge flags,
        /// in1, in2), a loop bit 23, a jump target in bits 4-0 and a fall-through target in bits
        /// 9-5. The target state's word then supplies the reload address (bits 10-5), the limit
        /// (16-11) and the start address (22-17).
        /// </summary>
        public static void Cfsm2(int dpsign, int eqflag, int tflag,
                      int aacueq, int bacueq, int eob,
                      int in1, int in2,
                      int[] cfsmram,
                      ref int ramsel,
                      ref int pca, ref int pcb,
                      ref int pcald, ref int pcbld,
                      ref int alim, ref int blim,
                      ref int cstate,
                      ref int pcareg, ref int pcbreg,
                      int[] sem_en, int[] sem, int[] global_en,
                      int g1, int g2, int satflag)
        {
            long macuse;
            int addxsh;
            int i;
            int state;
            int eobsync;
            int loadflag;
            int limit;
            int modflag;
            bool havewedone;
            uint[] val = new uint[CFSMWSIZE];

            // havewedone starts true and is ANDed with each enabled condition, so a state with no
            // condition bits and no global or semaphore enables always jumps at end of block.
            havewedone = true;
            // Table of single-bit masks, val[i] = 2^i, for testing condition bits in the state
            // word.
            val[0] = 0x00000001;
            for (i = 1; i < CFSMWSIZE; i++)
            {
                val[i] = 2 * val[i - 1];
            }

            if (eob == 1)
            {
                eobsync = 1;
            }
            else
            {
                eobsync = 0;
            }

            state = cstate;

            // The uint mask widens the test to long, so bit 31 is still tested correctly when the
            // state word is a negative int.
            macuse = cfsmram[state] & ((uint)val[MACSHIFT]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(eob);
            }

            macuse = cfsmram[state] & ((uint)val[ALUSHIFT + 6]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(dpsign);
            }

            macuse = cfsmram[state] & ((uint)val[ALUSHIFT + 7]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(tflag);
            }

            macuse = cfsmram[state] & ((uint)val[ALUSHIFT + 8]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(eqflag);
            }

            macuse = cfsmram[state] & ((uint)val[ALUSHIFT + 9]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(aacueq);
            }

            // Bit 29 selects the B address-unit edge flag; A1MUXSHIFT happens to equal 29.
            macuse = cfsmram[state] & ((uint)val[A1MUXSHIFT]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(bacueq);
            }

            macuse = cfsmram[state] & ((uint)val[ALUSHIFT + 11]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(in1);
            }

            macuse = cfsmram[state] & ((uint)val[ALUSHIFT + 12]);
            if (macuse != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(in2);
            }

            // Global and semaphore conditions come from ALU-written enables rather than from the
            // state word.
            if (global_en[0] != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(g1);
            }

            if (global_en[1] != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(g2);
            }

            if (global_en[2] != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(satflag);
            }

            if (sem_en[0] != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(sem[0]);
            }

            if (sem_en[1] != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(sem[1]);
            }

            if (sem_en[2] != 0)
            {
                havewedone = havewedone && Convert.ToBoolean(sem[2]);
            }

            // A state outside 0..32 is reported and reset to 0 here; the tests above already used
            // the value copied into state.
            if (cstate > 32 || cstate < 0)
            {
                CyParameters.PrintLine("CFSM state out of range, reset to 0");
                cstate = 0;
            }

            // Jump: the next state is bits 4-0 of the current word, and execution switches banks.
            // The bank being left gets the new state's start address and records its next address
            // in its reg copy. The bank taking over keeps its counter and gets the new state's
            // reload address and limit.
            if (Convert.ToBoolean(eobsync))
            {
                if (havewedone)
                {
                    cstate = (cfsmram[state] & 0x1F);
                    loadflag = (cfsmram[cstate] >> BACUSHIFT) & 0x3F;
                    limit = (cfsmram[cstate] >> 11) & 0x3F;
                    addxsh = (cfsmram[cstate] >> 17) & 0x3F;
                    if (ramsel == 0)
                    {
                        ramsel = 1;
                        pcareg = pca + 1;
                        pca = addxsh;
                        pcbld = loadflag;
                        blim = limit;
                    }
                    else
                    {
                        ramsel = 0;
                        pcbreg = pcb + 1;
                        pcb = addxsh;
                        pcald = loadflag;
                        alim = limit;
                    }
                    return;
                }
            }

            // End of block without a jump. If the current state's bit 23 is set, the executing
            // bank loops, restarting from its reload address once its counter reaches the limit
            // field; e.g. pca 7, limit 7 and pcald 3 give pca 3. Otherwise the state falls through
            // to bits 9-5: the idle bank is preloaded with that state's start address, and the
            // executing bank takes its reload address and limit.
            if (Convert.ToBoolean(eobsync) && !havewedone)
            {
                modflag = (cfsmram[cstate] >> 23) & 1;
                if (modflag != 0)
                {
                    loadflag = (cfsmram[cstate] >> BACUSHIFT) & 0x3F;
                    limit = (cfsmram[cstate] >> 11) & 0x3F;
                    addxsh = (cfsmram[cstate] >> 17) & 0x3F;
                    if (ramsel == 0)
                    {
                        if (pca >= limit)
                        {
                            pcareg = pca = pcald;
                        }
                        else
                        {
                            pca = pca + 1;
                            pcareg = pca;
                        }
                        pcbreg = pcb;
                    }
                    else
                    {
                        if (pcb >= limit)
                        {
                            pcbreg = pcb = pcbld;
                        }
                        else
                        {
                            pcb = pcb + 1;
                            pcbreg = pcb;
                        }
                        pcareg = pca;
                    }
                }
                else
                {
                    cstate = (cfsmram[state] >> BACUSHIFT) & 0x1F;
                    loadflag = (cfsmram[cstate] >> BACUSHIFT) & 0x3F;
                    limit = (cfsmram[cstate] >> 11) & 0x3F;
                    addxsh = (cfsmram[cstate] >> 17) & 0x3F;
                    if (ramsel == 0)
                    {
                        pca = pca + 1;
                        pcareg = pca;
                        pcbreg = pcb = addxsh;
                        pcald = loadflag;
                        alim = limit;
                    }
                    else
                    {
                        pcb = pcb + 1;
                        pcbreg = pcb;
                        pcareg = pca = addxsh;
                        pcbld = loadflag;
                        blim = limit;
                    }
                }
            }
            else
            {
                // No end of block: only the executing bank's counter advances, and the reg copies
                // mirror both counters.
                if (ramsel == 0)
                {
                    pca = pca + 1;
                    pcareg = pca;
                    pcbreg = pcb;
                }
                else
                {
                    pcb = pcb + 1;
                    pcbreg = pcb;
                    pcareg = pca;
                }
            }
        }

        /// <summary>
        /// Applies the MAC op decoded on the previous step. Op 0 reloads the accumulator with shift
        /// &lt;&lt; 23 plus a2·b2, op 1 replaces it with the product, op 3 adds the product, and op
        /// 2 holds. Two 24-bit fractions multiply to 46 fraction bits, so 0x400000 × 0x400000 =
        /// 2^44, which MakeStep's &gt;&gt; 23 turns into 0x200000, i.e. 0.25. The result is then
        /// kept within ±2^46, by clamping with satflagp set or by wrapping.
        /// </summary>
        public static void Mac(int op, ref long MACacc, long a2mux,
                    long b2mux, long shift, int satEn, ref int satflagp)
        {
            long MAXPOS;
            switch (op)
            {
                case 0x0:       // SHIFT_ADD_A2B2
                    MACacc = (shift << 23);
                    MACacc = MACacc + (a2mux * b2mux);
                    break;
                case 0x1:       // MULT_A2B2
                    MACacc = (a2mux * b2mux);
                    break;
                case 0x3:       // SUM_A2B2s
                    MACacc = (MACacc + (a2mux * b2mux));
                    break;
                case 0x2:       // NOP
                    break;
                default:
                    CyParameters.AddError(
                    Resources.SimBadDecodeMac, CyMessageType.Warning);
                    break;
            }

            MAXPOS = 1;
            MAXPOS <<= 46;
            if (satEn != 0)
            {
                if (MACacc > (MAXPOS - 1))
                {
                    MACacc = (MAXPOS - 1);
                    satflagp = 1;
                }
                if (MACacc < -MAXPOS)
                {
                    MACacc = -MAXPOS;
                    satflagp = 1;
                }
            }
            else
            {
                if (MACacc > (MAXPOS - 1))
                {
                    MACacc -= 2 * MAXPOS;
                }
                if (MACacc < -MAXPOS)
                {
                    MACacc += 2 * MAXPOS;
                }
            }
        }

        /// <summary>
        /// Reads one input line in the 24-character two's-complement text written by GetValues and
        /// parses it like DramInit; on success p3bus gets the value and validp is 1. An empty or
        /// missing line logs that the bus is exhausted, sets validp to 0 and returns false, which
        /// Mux1 and MakeStep turn into the end of the run.
        /// </summary>
        public static bool readbus(StringReader content, ref int validp, int cycles, ref int p3bus)
        {
            int i, busval = 0;
            String busins = content.ReadLine();

            if (!String.IsNullOrEmpty(busins))
            {
                if (busins[0] == '0')
                {
                    for (i = 23; i > -1; i--)        //translate .tcl style text to int
                    {
                        if (busins[i] == '1')
                        {
                            busval += 1 << (23 - i);
                        }
                    }
                }
                if (busins[0] == '1')
                {
                    for (i = 23; i > -1; i--)     //interpret using 2's compliment
                    {
                        if (busins[i] == '0')
                        {
                            busval += 1 << (23 - i);
                        }
                    }
                    busval = -(busval + 1);
                }
                validp = 1;
            }
            else
            {
                CyParameters.PrintLine(Resources.SimBusExhausted, CyParameters.COLOR_SUCCESS);
                busval = 0;
                validp = 0;
                return false;
            }

            p3bus = busval;
            return true;
        }

        /// <summary>
        /// Writes one output value per line after keeping only its low 24 bits, so negatives print
        /// as their unsigned pattern; e.g. -1 becomes 16777215. intflag writes that integer, and
        /// intflag wins when both flags are set. odflag writes the value as a 23-bit fraction via
        /// Ll2dbl in 12-digit exponent form (0x400000 gives 0.5); otherwise the integer itself is
        /// written in exponent form.
        /// </summary>
        public static void writebus(StringWriter BF, long value, int cycles,
                        bool odflag, bool intflag)
        {
            double dblvar;

            value &= 0xFFFFFF;

            if (intflag)
            {
                BF.WriteLine(value.ToString());
            }
            else if (odflag)
            {
                dblvar = Ll2dbl(value);
                BF.WriteLine(dblvar.ToString("e12"));
            }
            else
            {
                BF.WriteLine((value).ToString("e12"));
            }
        }

        /// <summary>
        /// Appends one "state, counter" line and flushes, so the trace is complete up to the last
        /// step even if the run ends.
        /// </summary>
        public static void writefsmtrace(StringWriter FSM, int state, int cs)
        {
            FSM.WriteLine("{0}, {1}", state, cs);
            FSM.Flush();
        }

        /// <summary>
        /// Applies the current control word's shift op to the ALU output: ops 1-5 shift right
        /// arithmetically by 1, 2, 3, 4 or 8, and ops 6-7 shift left by 1 or 2. With satEn 1 the
        /// result clamps to the signed 24-bit range and sets satflag. Otherwise it keeps the low 24
        /// bits and reads bit 23 as the sign; e.g. 0x600000 shifted left once is 0xC00000, read as
        /// -4194304.
        /// </summary>
        public static long Shifter(int op, long smux, int satEn, ref int satflag)
        {
            long shiftout;
            long MAXPOS;

            shiftout = 0;
            MAXPOS = 1 << 23;

            switch (op)
            {
                case 0x0:       // PASSTHRU
                    shiftout = smux;
                    break;
                case 0x1:       // SHR 1
                    shiftout = smux >> 1;
                    break;
                case 0x2:       // SHR 2
                    shiftout = smux >> 2;
                    break;
                case 0x3:       // SHR 3
                    shiftout = smux >> 3;
                    break;
                case 0x4:       // SHR 4
                    shiftout = smux >> 4;
                    break;
                case 0x5:       // SHR 8
                    shiftout = smux >> 8;
                    break;
                case 0x6:      // SHL 1
                    shiftout = smux << 1;
                    break;
                case 0x7:       // SHL 2
                    shiftout = smux << 2;
                    break;
                default:
                    CyParameters.AddError(Resources.SimBadDecodeShift,
                              CyMessageType.Warning);
                    break;
            }

            if (satEn == 1)
            {
                if (shiftout > (MAXPOS - 1))
                {
                    shiftout = (MAXPOS - 1);
                    satflag = 1;
                }
                if (shiftout < -MAXPOS)
                {
                    shiftout = -MAXPOS;
                    satflag = 1;
                }
            }
            else
            {
                //masking works for positive numbers but not signed negatives
                if ((shiftout & (1 << 23)) != 0)
                {
                    //if sign bit is set then sign extend and interpet
                    //as a 2's compliment
                    shiftout |= ~0xFFFFFFL;
                }
                else
                {
                    shiftout &= 0xFFFFFF;
                }
            }

            return shiftout;
        }

        /// <summary>
        /// Rounds val to a multiple of 2^length, with halves going away from zero: it shifts the
        /// magnitude down, adds one when the highest dropped bit is set, and restores the sign;
        /// e.g. with length 8, 384 gives 512 and -384 gives -512. The rounded count is then limited
        /// to 23 - length signed bits (±2^15 for length 8), by saturation or wrap, before being
        /// shifted back up.
        /// </summary>
        public static long Dfbround(long val, int length, int satEn, ref int satflagp)
        {
            long mag;
            long valout;
            long maxpos;

            if (val < 0)
            {
                mag = -val;
            }
            else
            {
                mag = val;
            }
            valout = mag >> length;
            if ((mag & (1 << (length - 1))) > 0)
            {
                valout++;
            }

            // if negative, then make negative
            if (val < 0)
            {
                valout = -valout;
            }

            maxpos = 1 << (23 - length);
            if (satEn == 1)
            {
                if (valout > (maxpos - 1))
                {
                    valout = (maxpos - 1);
                    satflagp = 1;
                }
                if (valout < -maxpos)
                {
                    valout = -maxpos;
                    satflagp = 1;
                }
            }
            else
            {
                if (valout > (maxpos - 1))
                {
                    valout -= 2 * maxpos;
                }
                if (valout < -maxpos)
                {
                    valout += 2 * maxpos;
                }
            }
            valout <<= length;

            return valout;
        }

        /// <summary>
        /// Adds two values and limits the sum to signed 24 bits: 0x7FFFFF + 1 clamps to 0x7FFFFF
        /// with satflag set when satEn is 1, and wraps to -0x800000 otherwise. satflag is only set
        /// here, never cleared.
        /// </summary>
        public static long Add(long a1, long a2, int satEn, ref int satflag)
        {
            long val;
            long MAXPOS;

            val = a1 + a2;
            MAXPOS = 1 << 23;

            if (satEn == 1)
            {
                if (val > (MAXPOS - 1))
                {
                    val = (MAXPOS - 1);
                    satflag = 1;
                }
                if (val < -MAXPOS)
                {
                    val = -MAXPOS;
                    satflag = 1;
                }
            }
            else
            {
                if (val > (MAXPOS - 1))
                {
                    val -= 2 * MAXPOS;
                }
                if (val < -MAXPOS)
                {
                    val += 2 * MAXPOS;
                }
            }
            return val;
        }

        /// <summary>
        /// Routes one side's sources for the next stage: tap 1 becomes the RAM write value, tap 2
        /// the MAC operand and tap 3 the ALU operand. Depending on op, these come from the input
        /// bus, the shifter output, the RAM read value or the MAC's scaled output. The bus is read
        /// at most once per step: the first side that needs it sets p3busflag, and the other reuses
        /// p3bus. Returns false only when a bus read finds no more input.
        /// </summary>
        public static bool Mux1(int op, int p3busop, ref int p3busflag, ref int p3bus,
                     long shift, long ramval, long MAC,
                     ref long a1mux, ref long a2mux, ref long a3mux,
                     StringReader BDAT, ref int stgvalp)
        {
            switch (op)
            {
                // Op 0 feeds the bus word to all three taps.
                case 0x0:       // probus, shiftout, ramout
                    if (p3busflag == 0)
                    {
                        if (!readbus(BDAT, ref stgvalp, 0, ref p3bus))
                        {
                            return false;
                        }
                        p3busflag = 1;
                    }
                    a3mux = a2mux = a1mux = p3bus;
                    break;
                case 0x1:       // shiftout, shiftout, ramout
                    a3mux = a2mux = a1mux = shift;
                    break;
                // Ops 2 and 3 send the RAM value to the MAC and ALU taps; only tap 1 takes the bus
                // or the shifter.
                case 0x2:       // probus, ramout
                    if (p3busflag == 0)
                    {
                        if (!readbus(BDAT, ref stgvalp, 0, ref p3bus))
                        {
                            return false;
                        }
                        p3busflag = 1;
                    }
                    a1mux = p3bus;
                    a3mux = a2mux = ramval;
                    break;
                case 0x3:       // shiftout, ramout
                    a1mux = shift;
                    a3mux = a2mux = ramval;
                    break;
                // Ops 4-7 give the ALU tap the MAC output. Ops 4 and 5 also send the bus or
                // shifter to the MAC tap, while 6 and 7 send the RAM value there.
                case 0x4:       // probus, mac, probus
                    if (p3busflag == 0)
                    {
                        if (!readbus(BDAT, ref stgvalp, 0, ref p3bus))
                        {
                            return false;
                        }
                        p3busflag = 1;
                    }
                    a1mux = a2mux = p3bus;
                    a3mux = MAC;
                    break;
                case 0x5:       // shiftout, mac, shiftout
                    a1mux = a2mux = shift;
                    a3mux = MAC;
                    break;
                case 0x6:       // probus, mac
                    if (p3busflag == 0)
                    {
                        if (!readbus(BDAT, ref stgvalp, 0, ref p3bus))
                        {
                            return false;
                        }
                        p3busflag = 1;
                    }
                    a1mux = p3bus;
                    a2mux = ramval;
                    a3mux = MAC;
                    break;
                case 0x7:       // shiftout, mac
                    a1mux = shift;
                    a2mux = ramval;
                    a3mux = MAC;
                    break;
                default:
                    CyParameters.AddError(Resources.SimBadDecodeA1mux,
                              CyMessageType.Warning);
                    a1mux = a2mux = a3mux = 0;
                    break;
            }
            return true;
        }
        #endregion

        #region Simulator Control

        /// <summary>
        /// Formats each int as a 24-character binary line, the format readbus parses.
        /// Convert.ToString(…, 2) gives a 32-bit two's-complement pattern for negatives, and
        /// keeping the last 24 characters preserves the 24-bit value: -1 becomes 24 ones, which
        /// readbus reads back as -1, while 5 is padded to 21 zeros followed by 101. MACSHIFT serves
        /// as the width 24.
        /// </summary>
        public static string GetValues(int[] arr)
        {
            var buffer = new StringBuilder();
            for (int count = 0; count < arr.Length; count++)
            {
                var temp = Convert.ToString(arr[count], 2).Trim();
                if (temp.Length <= MACSHIFT)
                {
                    temp = temp.PadLeft(MACSHIFT, '0');
                }
                else
                {
                    temp = temp.Substring(temp.Length - MACSHIFT);
                }
                buffer.AppendLine(temp);
            }
            return buffer.ToString();
        }

        public int GetRamSel()
        {
            return ramsel;
        }

        /// <summary>
        /// Returns the counter of the bank currently executing.
        /// </summary>
        public int GetCommandIndex()
        {
            if (ramsel == 0)
            {
                return m_commandIndexA;
            }
            return m_commandIndexB;
        }

        /// <summary>
        /// Builds two header rows whose column widths match the log line MakeStep prints each
        /// cycle.
        /// </summary>
        public static String GetHeaderText()
        {
            var buffer = new StringBuilder();
            buffer.Append("Cycle ");
            buffer.Append("RamA ");
            buffer.Append("RamB ");
            buffer.Append("Ram ");
            buffer.Append("CFSM  ");
            buffer.Append("Aaddr ");
            buffer.Append("Baddr ");
            buffer.Append("   A2Mux ");
            buffer.Append("   B2Mux ");
            buffer.Append("  MacOut ");
            buffer.Append("  AluOut ");
            buffer.Append("ShiftOut ");
            buffer.AppendLine();
            buffer.Append("      ");
            buffer.Append("     ");
            buffer.Append("     ");
            buffer.Append("sel ");
            buffer.Append("state ");
            buffer.Append("next  ");
            buffer.Append("next ");

            return buffer.ToString();
        }

        /// <summary>
        /// Prepares a run and returns whether it succeeded. rams must hold "acu", "data_a",
        /// "data_b" and "cfsm", plus either both "cstoreA" and "cstoreB" or a single "control"
        /// image that both banks share. A missing key or a parse error is caught, reported through
        /// MsgSimulation as a failure, and yields false.
        /// </summary>
        public bool InitializeSimulator(int[] BDAT1_in, int[] BDAT2_in, Dictionary<String, String> rams)
        {
            bool InitializeSimulator;
            try
            {
                // The input streams become binary text so readbus can consume them one line per
                // bus read.
                BDAT1 = new StringReader(GetValues(BDAT1_in));
                BDAT2 = new StringReader(GetValues(BDAT2_in));

                m_props.ClearOutput();
                // Cleared so a stop request from a previous run does not end this one.
                m_stopSimulation = false;

                acuramStr = rams["acu"];
                dramAStr = rams["data_a"];
                dramBStr = rams["data_b"];
                cfsmStr = rams["cfsm"];
                if (rams.ContainsKey("cstoreA"))
                {
                    cstoreAStr = rams["cstoreA"];
                    cstoreBStr = rams["cstoreB"];
                }
                else
                {
                    cstoreAStr = rams["control"];
                    cstoreBStr = rams["control"];
                }

                MsgSimulation(CyMsgSimType.Start);
                CyParameters.PrintLine(Resources.SimLogInputtedData);
                CyParameters.PrintLine("Bus1 Data:");
                CyParameters.PrintLine(GetValues(BDAT1_in));
                CyParameters.PrintLine("Bus2 Data:");
                CyParameters.PrintLine(GetValues(BDAT2_in));
                CyParameters.PrintLine("".PadRight(82, '-'));
                CyParameters.PrintLine(GetHeaderText(), CyParameters.COLOR_LOG_HEADER);
                CyParameters.PrintLine("".PadRight(82, '-'));
                // Reset state: bank A starts at address 0 in state 0, and both address units start
                // in modulo mode over the full 0..127 window with a stride of 2. Saturation,
                // rounding, the enables and the semaphores all start off.
                cstate = 0;
                m_commandIndexA = 0;
                pcald = 0;
                pcbld = 0;
                pcalimit = (1 << 5) - 1;
                pcblimit = (1 << 5) - 1;
                tsign = 0;
                cycles = 0;
                ramsel = 0;
                ramsellast = 0;
                Aaddrlast = Aaddrnext = 0;
                Baddrlast = Baddrnext = 0;
                Aacc = 0;
                Bacc = 0;
                Alreg = 0;
                Blreg = 0;
                Amreg = 127;
                Bmreg = 127;
                rflag = 0;
                Amodflag = Bmodflag = 1;
                satEn = 0;
                satflag = 0;
                sqcnt = 0;
                sqlim = 0;
                sqcval = 0;
                aluout = MACacc = MACacctmp = 0;
                a1mux = a1muxlast = 0;
                a2mux = a2muxlast = 0;
                a3mux = a3muxlast = 0;
                b1mux = b1muxlast = 0;
                b2mux = b2muxlast = 0;
                b3mux = b3muxlast = 0;
                acuaddr = 0;
                acuaddr1 = 0;
                Aaddr = 0;
                Afreg = 2;
                Baddr = 0;
                Bfreg = 2;
                shift = 0;
                p3bus = 0;
                global_en[0] = global_en[1] = global_en[2] = 0;
                stgval0 = stgval1 = 0;
                sem_en[0] = sem_en[1] = sem_en[2] = 0;
                sem[0] = sem[1] = sem[2] = 0;
                busreg = 0;

                // cfsmram must be parsed before Initpcb reads state 0's start address for bank B.
                // Parsers stop at the first empty line, so entries past the end of a short image
                // keep their earlier contents.
                CstoreInit(cstoreA, cstoreAStr);
                CstoreInit(cstoreB, cstoreBStr);
                CfsmInit(cfsmram, cfsmStr);
                m_commandIndexB = Initpcb(cfsmram);
                pcbreg = m_commandIndexB;
                AcuramInit(aacuram, bacuram, acuramStr);
                DramInit(DAram, dramAStr);
                DramInit(DBram, dramBStr);

                // Both pipeline slots start with bank A's first word, so the first step decodes
                // its address ops from the same word it executes.
                cword = cwordnext = cstoreA[0];
                // Pending MAC and ALU ops start at 0, so the first step's MAC loads shift << 23
                // plus a product of zero operands, and the ALU passes zero.
                macoplast = aluoplast = 0;

                InitializeSimulator = true;
            }
            catch (Exception ex)
            {
                MsgSimulation(CyMsgSimType.Fail, ex);
                InitializeSimulator = false;
            }

            return InitializeSimulator;
        }

        /// <summary>
        /// Runs MakeStep repeatedly on a new background thread, which does not keep the process
        /// alive, until it returns false or m_stopSimulation is set. finishSim, if given, then runs
        /// on that worker thread, not on the thread that called this method.
        /// </summary>
        public void SimulateAllSteps(CyParameters.CyVoidDelegate finishSim)
        {
            // Simulate all steps
            ThreadStart ts = new ThreadStart(delegate()
            {
                m_stopSimulation = false;
                // All the work happens in the loop condition: the stop flag is checked before each
                // step.
                do { } while (!m_stopSimulation && MakeStep());

                if (finishSim != null) { finishSim(); }
            });

            m_simulationThread = new Thread(ts);
            m_simulationThread.IsBackground = true;
            m_simulationThread.Start();
        }

        /// <summary>
        /// Simulates one cycle and returns false once input runs out. The order matters: the
        /// address units run first from the prefetched word; RAM and bus writes use the previous
        /// step's latched values; the MAC and ALU apply ops saved from the previous word; the
        /// shifter and muxes act on the current word; then Cfsm2 updates the counters, and finally
        /// the latches and the next word are loaded. Reordering these steps changes the cycle in
        /// which each value lands.
        /// </summary>
        public bool MakeStep()
        {
            StringBuilder buffer = new StringBuilder();
            // Every tenth cycle, starting at 0, both input-valid flags are forced to 1; they reach
            // Cfsm2 as in1 and in2.
            if (cycles % 10 == 0)
            {
                stgval0 = stgval1 = 1;      //Reload Bus immediates every 10 cycles
            }

            bool MakeStep = false;

            // Cleared so that at most one input line is consumed this step, even when both sides
            // select the bus.
            p3busflag = 0;
            p3busop = (cword >> BUSWSHIFT) & BUSWMASK;

            // Shifts the address-table field down the delay line before decoding the new one.
            acuaddr2 = acuaddr1;
            acuaddr1 = acuaddr;
            acuaddr = (cwordnext >> 1) & 15;

            // Aaddr takes the address the A unit produced on the previous call, and the unit's new
            // output waits in Aaddrnext. Both units index their own tables with the same acuaddr.
            Aaddrlast = Aaddr;
            Aaddr = Aaddrnext;
            op = ((cwordnext >> 9) & 15);

            Aaddrnext = Acu(op, cword, ref Aacc, ref Amodflag, ref Amreg,
                             ref Alreg, ref Afreg, aacuram,
                             acuaddr, p3bus, ref aacueq);

            Baddrlast = Baddr;
            Baddr = Baddrnext;
            op = ((cwordnext >> 5) & 15);
            Baddrnext = Acu(op, cword, ref Bacc, ref Bmodflag, ref Bmreg,
                             ref Blreg, ref Bfreg, bacuram,
                             acuaddr, p3bus, ref bacueq);

            // Bit 15 of cword stores the previous step's A tap-1 value at the current A address.
            op = (cword >> 15) & 1;
            if (op != 0)
            {
                DAram[Aaddr] = a1muxlast;
                if (m_props.Intflag)
                {
                    buffer.AppendFormat(" DA[{0:d}]={1}", Aaddr, Convert.ToInt32(a1muxlast));
                }
                if (m_props.Hexflag)
                {
                    buffer.AppendFormat(" DA[{0:d}]={1:X}", Aaddr, Convert.ToInt32(a1muxlast));
                }
            }

            // Bit 14 does the same for the B side.
            op = (cword >> DBRWSHIFT) & DBRWMASK;
            if (op != 0)
            {
                DBram[Baddr] = b1muxlast;
                if (m_props.Intflag)
                {
                    buffer.AppendFormat(" DB[{0:d}]={1:d}", Baddr, Convert.ToInt32(b1muxlast));
                }
                if (m_props.Hexflag)
                {
                    buffer.AppendFormat(" DB[{0:d}]={1:X}", Baddr, Convert.ToInt32(b1muxlast));
                }
            }

            // Bit 13 writes the previous step's shifter output to an output bus. Odd acuaddr1
            // picks bus 1 and even picks bus 2, the same bit that picks the input stream below.
            op = (cword >> BUSWSHIFT) & BUSWMASK;
            if (op == 1)
            {
                if ((acuaddr1 & 1) != 0)
                {
                    BOUT = m_props.m_bOut1;
                    busreg = 0;
                }
                else
                {
                    BOUT = m_props.m_bOut2;
                    busreg = 1;
                }
                // With rflag set, the value is rounded to a multiple of 256 before writing; e.g.
                // 384 goes out as 512.
                if (rflag == 1)
                {
                    shiftlast = Dfbround(shiftlast, 8, satEn, ref satflag);
                }
                writebus(BOUT, shiftlast, cycles, m_props.Odflag, m_props.Intflag);
                if (m_props.Intflag)
                {
                    buffer.AppendFormat(" busr{0:d}= {1:d}", busreg, Convert.ToInt32(shiftlast));
                }
                if (m_props.Hexflag)
                {
                    buffer.AppendFormat(" busr{0:d}= {1:X}", busreg, Convert.ToInt32(shiftlast));
                }
            }
            // The MAC runs the previous word's op on the previous step's tap-2 values; shift has
            // not been recomputed yet, so op 0 uses the previous shifter output. The op from cword
            // is then saved for the next call.
            Mac(macoplast, ref MACacc, a2muxlast, b2muxlast, shift, satEn, ref satflag);
            macoplast = (cword >> MACSHIFT) & MACMASK;
            // The scaled accumulator feeds both the ALU's MAC input and the muxes' MAC source.
            MACacctmp = MACacc >> 23;

            // The ALU runs the previous word's op on the previous step's tap-3 values, with the
            // current RAM reads as its A2/B2 inputs and acuaddr2 as the address for global and
            // semaphore ops.
            Alu(aluoplast, a3muxlast, b3muxlast,
                 DAram[Aaddr], DBram[Baddr],
                 ref aluout, ref tflag, ref satEn,
                 ref satflag, ref dpsign, ref eqflag,
                 ref tsign, ref rflag, MACacctmp, acuaddr2,
                 sem_en, sem,
                 global_en, ref sqlim, ref sqcnt, ref sqcval);
            aluoplast = (cword >> ALUSHIFT) & ALUMASK;

            // The shifter applies the current word's op to the ALU output just produced, so shift
            // is ready for the muxes below and for the next step's bus write.
            op = (cword >> SHIFTSHIFT) & SHIFTMASK;
            shift = Shifter(op, aluout, satEn, ref satflag);

            // Odd acuaddr1 reads input stream 1 with its valid flag; even reads stream 2.
            StringReader BDAT;
            if ((acuaddr1 & 1) != 0)
            {
                BDAT = BDAT1;
                stgvalp = stgval1;
            }
            else
            {
                BDAT = BDAT2;
                stgvalp = stgval0;
            }

            var result = false;

            // The A side goes first; the && skips the B mux when A has already hit the end of
            // input.
            op = (cword >> A1MUXSHIFT) & A1MUXMASK;
            result = Mux1(op, p3busop, ref p3busflag, ref p3bus, shift,
                        DAram[Aaddr], MACacctmp, ref a1mux, ref a2mux,
                        ref a3mux, BDAT, ref stgvalp);

            op = (cword >> B1MUXSHIFT) & B1MUXMASK;
            result = (result && Mux1(op, p3busop, ref p3busflag, ref p3bus,
                                     shift, DBram[Baddr], MACacctmp,
                                     ref b1mux, ref b2mux, ref b3mux, BDAT,
                                     ref stgvalp));

            // Copies the valid flag back to the stream it came from.
            if ((acuaddr1 & 1) != 0)
            {
                stgval1 = stgvalp;
            }
            else
            {
                stgval0 = stgvalp;
            }

            // At end of input, completion is logged and the rest of the step is skipped, though
            // the RAM and bus writes and the MAC, ALU and shifter updates above have already
            // happened.
            if (!result)
            {
                MsgSimulation(CyMsgSimType.Complete);
                return MakeStep;
            }
            StringBuilder log_line = new StringBuilder();
            log_line.AppendFormat("  {0,3:d} ", cycles);
            log_line.AppendFormat(" {0,3:d} ", m_commandIndexA);
            log_line.AppendFormat(" {0,3:d} ", m_commandIndexB);
            log_line.AppendFormat("  {0} ", RamSel);

            // Keeps the bank in use before Cfsm2 may switch it.
            ramsellast = ramsel;
            // Bit 0 of the prefetched word is the end-of-block signal.
            op = cwordnext & 1;
            Cfsm2(dpsign, eqflag, tflag, aacueq, bacueq, op, stgval0, stgval1,
                   cfsmram, ref ramsel, ref m_commandIndexA, ref m_commandIndexB, ref pcald,
                   ref pcbld, ref pcalimit, ref pcblimit,
                   ref cstate, ref pcareg, ref pcbreg, sem_en, sem, global_en,
                   g1, g2, satflag);
            // These columns show the state and addresses after this step's updates.
            log_line.AppendFormat("  {0,3:d} ", cstate);
            log_line.AppendFormat("  {0,3:d} ", Aaddrnext);
            log_line.AppendFormat("  {0,3:d} ", Baddrnext);

            // Each format flag prints its own line; with both set, the hex columns are appended
            // after the decimal ones in the same builder.
            if (m_props.Intflag)
            {
                log_line.AppendFormat("{0,10:d} ", Convert.ToInt32(a2mux));
                log_line.AppendFormat("{0,10:d} ", Convert.ToInt32(b2mux));
                log_line.AppendFormat("{0,10:d} ", Convert.ToInt32(MACacc >> 23));
                log_line.AppendFormat("{0,10:d} ", Convert.ToInt32(aluout));
                log_line.AppendFormat("{0,10:d} ", Convert.ToInt32(shift));
                log_line.Append(buffer.ToString());
                CyParameters.PrintLine(log_line.ToString());
            }
            if (m_props.Hexflag)
            {
                log_line.AppendFormat("{0,8:X} ", Convert.ToInt32(a2mux));
                log_line.AppendFormat("{0,8:X} ", Convert.ToInt32(b2mux));
                log_line.AppendFormat("{0,8:X} ", Convert.ToInt32(MACacc >> 23));
                log_line.AppendFormat("{0,8:X} ", Convert.ToInt32(aluout));
                log_line.AppendFormat("{0,8:X} ", Convert.ToInt32(shift));
                log_line.Append(buffer.ToString());
                CyParameters.PrintLine(log_line.ToString());
            }

            // Latches this step's mux and shifter outputs for the next call's RAM writes, MAC, ALU
            // and bus write.
            a3muxlast = a3mux;
            b3muxlast = b3mux;
            a2muxlast = a2mux;
            b2muxlast = b2mux;
            a1muxlast = a1mux;
            b1muxlast = b1mux;
            shiftlast = shift;

            // A counter outside 0..63 restarts at 0 before it indexes the control store.
            if (m_commandIndexA > CSTORERAMSIZE - 1 || m_commandIndexA < 0)
            {
                m_commandIndexA = 0;
            }

            if (m_commandIndexB > CSTORERAMSIZE - 1 || m_commandIndexB < 0)
            {
                m_commandIndexB = 0;
            }

            // Advances the pipeline: the prefetched word executes on the next call, and a new word
            // is fetched from the selected bank at its updated counter.
            cword = cwordnext;

            if (ramsel == 0)
            {
                cwordnext = cstoreA[m_commandIndexA];
                if (m_props.Traceflag)
                {
                    writefsmtrace(m_props.m_fsm, cstate, m_commandIndexA);
                }
            }
            else
            {
                cwordnext = cstoreB[m_commandIndexB];
                if (m_props.Traceflag)
                {
                    writefsmtrace(m_props.m_fsm, cstate, m_commandIndexB);
                }
            }

            cycles++;

            MakeStep = true;

            // A pending stop is logged here, but the step still returns true; SimulateAllSteps
            // exits on its own flag check.
            if (m_stopSimulation)
            {
                MsgSimulation(CyMsgSimType.Stop);
            }
            return MakeStep;
        }

        /// <summary>
        /// Prints the log message for a status. Fail also reports the first exception's message as
        /// an error when one is passed. Complete first prints the collected text of each output bus
        /// that received data.
        /// </summary>
        private void MsgSimulation(CyMsgSimType status, params Exception[] ex)
        {
            switch (status)
            {
                case CyMsgSimType.Start:
                    CyParameters.PrintLine(Resources.SimLogStart, DateTime.Now);
                    CyParameters.PrintLine(Resources.SimLogVersion, VERSION);
                    break;
                case CyMsgSimType.Stop:
                    CyParameters.PrintLine(Resources.SimLogStopped, DateTime.Now);
                    break;
                case CyMsgSimType.Fail:
                    if (ex != null && ex.Length > 0)
                    {
                        CyParameters.AddError(ex[0].Message, CyMessageType.Error);
                    }
                    CyParameters.PrintLine(Resources.SimLogFailed, DateTime.Now);
                    break;
                case CyMsgSimType.Complete:
                    if (m_props.m_bOut1.ToString() != string.Empty)
                    {
                        CyParameters.PrintLine("--------------- bus1_out:");
                        CyParameters.PrintLine(m_props.m_bOut1.ToString());
                    }
                    if (m_props.m_bOut2.ToString() != string.Empty)
                    {
                        CyParameters.PrintLine("--------------- bus2_out:");
                        CyParameters.PrintLine(m_props.m_bOut2.ToString());
                    }
                    CyParameters.PrintLine(Resources.SimLogComplete, DateTime.Now);
                    break;
            }
        }
        #endregion
    }
}
