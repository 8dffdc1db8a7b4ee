/*
 * Describes one labelled state of the assembled program: its label, state number, the address the
 * label refers to and its source line. It also carries jump targets, flags and a set of condition
 * values that other code fills in through setters after construction. Three constructors cover a
 * normal state, a copy made for a jump target under a new number, and an unnamed default state.
 */
using System;

namespace DFB_v1_30.Asm
{
    public class CyState
    {
        String label;
        int stateNumber;
        int labelAddress;

        int jumpAddress;
        int falseJumpAddress;
        int nextStateOnTrue;
        int falseJumpLimit;
        bool used;
        bool isSubroutine;

        int loop;
        int eob;
        int sign;
        int dpThresh;
        int dpEq;
        int acuAEq;
        int acuBEq;
        int in1;
        int in2;
        int sat;
        /// <summary>
        /// -1 means no source line, matching how CySAErrorMessage treats a missing line when this
        /// state is reported through CyErrorRecorder.
        /// </summary>
        int line = -1;

        //-----    Constructors   ------
        public CyState(String name, int stateNumber, int labelAddress, int _line)   // for standard state
        {
            label = name;
            this.stateNumber = stateNumber;
            this.labelAddress = labelAddress;
            this.line = _line;
        }

        /// <summary>
        /// Copies label, label address and line from the given state but takes the new number, and
        /// marks the copy used and a subroutine. Jump addresses and condition values are not copied
        /// and start at 0.
        /// </summary>
        public CyState(CyState oldState, int stateNumber)    // for Jump target state
        {
            label = oldState.Label;
            this.stateNumber = stateNumber;
            this.labelAddress = oldState.LabelAddress;
            used = true;
            isSubroutine = true;
            this.line = oldState.line;
        }
        /// <summary>
        /// Label is empty, and address and number are 0. With line -1, errors reported against this
        /// state print no line.
        /// </summary>
        public CyState()    // for 'default' state
        {
            label = "";
            labelAddress = 0;
            stateNumber = 0;
            this.line = -1;
        }
        //-----------------------------
        public override string ToString()
        {
            // Example: label loop1, number 3 and address 12 give Name : loop1 Number : 3
            // labelAddress: 12.
            return String.Format(
                "Name : {0} Number : {1} labelAddress: {2}", label, stateNumber, labelAddress);
        }
        //---- Properties --------
        public int StateNumber
        {
            get { return stateNumber; }
        }

        public int LabelAddress
        {
            get { return labelAddress; }
        }

        public String Label
        {
            get { return label; }
        }

        public int JumpAddress
        {
            set { jumpAddress = value; }
            get { return jumpAddress; }
        }
        public int FalseJumpAddress
        {
            set { falseJumpAddress = value; }
            get { return falseJumpAddress; }
        }
        public int NextStateOnTrue
        {
            set { nextStateOnTrue = value; }
            get { return nextStateOnTrue; }
        }
        public int FalseJumpLimit
        {
            set { falseJumpLimit = value; }
            get { return falseJumpLimit; }
        }
        public bool Used
        {
            set { used = value; }
            get { return used; }
        }
        public bool IsSubroutine
        {
            set { isSubroutine = value; }
            get { return isSubroutine; }
        }
        public int Loop
        {
            set { loop = value; }
            get { return loop; }
        }
        public int Eob
        {
            set { eob = value; }
            get { return eob; }
        }
        public int Sat
        {
            set { sat = value; }
            get { return sat; }
        }
        /// <summary>
        /// Backed by the field named sign.
        /// </summary>
        public int DpSign
        {
            set { sign = value; }
            get { return sign; }
        }
        public int DpThresh
        {
            set { dpThresh = value; }
            get { return dpThresh; }
        }
        public int DpEQ
        {
            set { dpEq = value; }
            get { return dpEq; }
        }
        public int AcuAEQ
        {
            set { acuAEq = value; }
            get { return acuAEq; }
        }
        public int AcuBEQ
        {
            set { acuBEq = value; }
            get { return acuBEq; }
        }
        public int In1
        {
            set { in1 = value; }
            get { return in1; }
        }

        public int In2
        {
            set { in2 = value; }
            get { return in2; }
        }
        /// <summary>
        /// Read-only; fixed by whichever constructor built the state.
        /// </summary>
        public int Line
        {
            get { return line; }
        }
    }
}
