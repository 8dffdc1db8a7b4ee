/*
 * Models one datapath block of a UDB design. It keeps the block's configuration: width, two shift
 * configs, compare masks, compare selects, eight instructions, six inputs, six outputs, register
 * init values and FIFO settings. It mirrors that configuration into the table objects of its
 * CalroLiaDatapathShape. Mask and init values are stored as expression strings, and numeric
 * CyVerilogInt values are derived from them on demand at the current Width. Many setters push
 * straight to the shape, and PushEverythingToShapes refreshes every table. Serialization hooks
 * refresh the stored numeric copies before saving and upgrade data from older class versions after
 * loading, and a copy constructor backs undo.
 */
#region
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using System.Collections;
#endregion

namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>
    /// Serialized at class version 3; DeserializationFixup compares the loaded version against 2
    /// and 3 to upgrade older data.
    /// </summary>
    [Guid("91886D00-84EB-49e6-BF7E-1D45C10CF503")]
    [CySerializable(Version = 3)]
    [CyTypeMapper]
    public class CalroLiaDatapath :
        CalroLiaItem<CalroLiaDatapath>,
        ICalroLiaDpRegisters,
        ICalroLiaNamedEntity,
        ICyDocLocCreator
    {
        #region create

        /// <summary>
        /// Used when loading from an archive; fields are filled by the archiver, then
        /// DeserializationFixup and PostDeserializeFixup repair version differences and instruction
        /// back-references.
        /// </summary>
        protected CalroLiaDatapath(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// ShapeName is assigned first because the output constructors below read it. Defaults are
        /// an 8-bit width with m_msbOffset 7, so MsbSel starts at 8 - 8 + 7 = 7. The three masks
        /// start as all-ones and disabled, and each expression string is produced from its numeric
        /// value so both forms agree from the start.
        /// </summary>
        public CalroLiaDatapath(CalroLiaModel model, string name, CalroLiaDatapathShape shape)
            : base(shape, model)
        {
            ShapeName = model.GetAvailableShapeName();
            m_name = new GarreTecName(name);
            m_width = 8;
            // Config A shifts left and config B shifts right, both using the default shift-in
            // selection rather than a routed SI.
            m_shiftCfgA = new CalroLiaShiftCfg(this, CalroLiaShiftDir.OP___SL, CalroLiaShiftInSel.DEFSI);
            m_shiftCfgB = new CalroLiaShiftCfg(this, CalroLiaShiftDir.OP___SR, CalroLiaShiftInSel.DEFSI);
            m_carryIn = new CalroLiaNamedExpr(this, "CI", string.Empty, CalroLiaNameSrc.Datapath);
            m_shiftOutIsLeft = true;
            m_defaultShiftInIs0 = true;
            m_rightShiftIsArithmetic = false;
            m_amask = new CyVerilogInt(m_width, UInt32.MaxValue);
            m_cmask0 = new CyVerilogInt(m_width, UInt32.MaxValue);
            m_cmask1 = new CyVerilogInt(m_width, UInt32.MaxValue);
            m_amaskExpr = m_amask.ToString();
            m_cmask0Expr = m_cmask0.ToString();
            m_cmask1Expr = m_cmask1.ToString();
            m_amaskEnabled = false;
            m_cmask0Enabled = false;
            m_cmask1Enabled = false;
            m_compSelConfigA = CalroLiaCmp1Input.A0_D1;
            m_compSelConfigB = CalroLiaCmp1Input.A1_D1;
            m_msbOffset = 7;

            // Each instruction is given its index twice: once as its own number and once as its
            // row in the shape's instruction table.
            m_instructions = new CyVector<CalroLiaInstruction>(NUM_INSTRUCTIONS);
            for (int i = 0; i < NUM_INSTRUCTIONS; i++)
            {
                m_instructions.Add(new CalroLiaInstruction(this, i, shape.Instructions, i));
            }

            m_dpInputs = new CyVector<CalroLiaDpInput>();
            // Exactly NUM_DP_INPUTS (6) inputs are created, each bound to its row in the shape's
            // Inputs and Registers tables.
            m_dpInputs.Add(new CalroLiaDpInput(this, Shape.Inputs, Shape.Registers, 0));
            m_dpInputs.Add(new CalroLiaDpInput(this, Shape.Inputs, Shape.Registers, 1));
            m_dpInputs.Add(new CalroLiaDpInput(this, Shape.Inputs, Shape.Registers, 2));
            m_dpInputs.Add(new CalroLiaDpInput(this, Shape.Inputs, Shape.Registers, 3));
            m_dpInputs.Add(new CalroLiaDpInput(this, Shape.Inputs, Shape.Registers, 4));
            m_dpInputs.Add(new CalroLiaDpInput(this, Shape.Inputs, Shape.Registers, 5));

            // The first three inputs drive the control store address bits, matching
            // NUM_INSTR_SEL_BITS, which select among 2^3 = 8 instructions; each is tied to the
            // Verilog constant 1'b0.
            m_dpInputs[0].DpInput = CalroLiaDpInputItem.CS_ADDR_0;
            m_dpInputs[0].Expression = new CalroLiaExpr(this, "1'b0", CalroLiaNameSrc.Datapath);
            m_dpInputs[1].DpInput = CalroLiaDpInputItem.CS_ADDR_1;
            m_dpInputs[1].Expression = new CalroLiaExpr(this, "1'b0", CalroLiaNameSrc.Datapath);
            m_dpInputs[2].DpInput = CalroLiaDpInputItem.CS_ADDR_2;
            m_dpInputs[2].Expression = new CalroLiaExpr(this, "1'b0", CalroLiaNameSrc.Datapath);

            m_dpOutputs = new CyVector<CalroLiaDpOutput>();
            // All six outputs start UNDEFINED with no name, so GetHdlNames and CreateLegalHdlNames
            // skip them until one is assigned.
            m_dpOutputs.Add(new CalroLiaDpOutput(UdbModel, ShapeName, null, CalroLiaDpOutputItem.UNDEFINED, shape.Outputs, 0));
            m_dpOutputs.Add(new CalroLiaDpOutput(UdbModel, ShapeName, null, CalroLiaDpOutputItem.UNDEFINED, shape.Outputs, 1));
            m_dpOutputs.Add(new CalroLiaDpOutput(UdbModel, ShapeName, null, CalroLiaDpOutputItem.UNDEFINED, shape.Outputs, 2));
            m_dpOutputs.Add(new CalroLiaDpOutput(UdbModel, ShapeName, null, CalroLiaDpOutputItem.UNDEFINED, shape.Outputs, 3));
            m_dpOutputs.Add(new CalroLiaDpOutput(UdbModel, ShapeName, null, CalroLiaDpOutputItem.UNDEFINED, shape.Outputs, 4));
            m_dpOutputs.Add(new CalroLiaDpOutput(UdbModel, ShapeName, null, CalroLiaDpOutputItem.UNDEFINED, shape.Outputs, 5));

            // Register init values start at zero at the current width, and their expression
            // strings are derived from these values just below.
            m_a0InitValue = new CyVerilogInt(m_width, 0);
            m_a1InitValue = new CyVerilogInt(m_width, 0);
            m_d0InitValue = new CyVerilogInt(m_width, 0);
            m_d1InitValue = new CyVerilogInt(m_width, 0);

            m_a0InitValueExpr = m_a0InitValue.ToString();
            m_a1InitValueExpr = m_a1InitValue.ToString();
            m_d0InitValueExpr = m_d0InitValue.ToString();
            m_d1InitValueExpr = m_d1InitValue.ToString();

            // FIFO defaults: not-full/not-empty level mode, normal clocks, single sync, and the
            // cap, edge and fast options off.
            m_f0LevelIsNotFullOrEmpty = true;
            m_f1LevelIsNotFullOrEmpty = true;
            m_f0InvertClock = false;
            m_f1InvertClock = false;
            m_fifoSyncMode = CalroLiaDpFifoSyncMode.SINGLE_SYNC;
            m_fifoCap = false;
            m_fifoEdge = false;
            m_fifoFast = false;
        }

        #endregion

        #region copy support

        /// <summary>
        /// Copy constructor used by CopyForUndo. Each mutable member is rebuilt rather than shared,
        /// so later edits to this datapath cannot reach the source.
        /// </summary>
        public CalroLiaDatapath(CalroLiaDatapath src)
            : base(src)
        {
            m_name = new GarreTecName(src.m_name);
            m_width = src.m_width;
            m_shiftCfgA = new CalroLiaShiftCfg(src.m_shiftCfgA, this);
            m_shiftCfgB = new CalroLiaShiftCfg(src.m_shiftCfgB, this);
            m_shiftOutIsLeft = src.m_shiftOutIsLeft;
            m_carryIn = src.m_carryIn; // CalroLiaNamedExpr is immutable, no copy needed
            m_defaultShiftInIs0 = src.m_defaultShiftInIs0;
            m_msbOffset = src.m_msbOffset;
            m_amask = new CyVerilogInt(src.m_amask);
            m_cmask0 = new CyVerilogInt(src.m_cmask0);
            m_cmask1 = new CyVerilogInt(src.m_cmask1);
            m_amaskExpr = src.m_amaskExpr;
            m_cmask0Expr = src.m_cmask0Expr;
            m_cmask1Expr = src.m_cmask1Expr;
            m_amaskEnabled = src.m_amaskEnabled;
            m_cmask0Enabled = src.m_cmask0Enabled;
            m_cmask1Enabled = src.m_cmask1Enabled;
            m_compSelConfigA = src.m_compSelConfigA;
            m_compSelConfigB = src.m_compSelConfigB;

            // Each copied instruction is re-pointed at this datapath after being added. Without
            // this, it would keep referring to the source datapath.
            m_instructions = new CyVector<CalroLiaInstruction>(src.m_instructions.Count);
            foreach (CalroLiaInstruction inst in src.m_instructions)
            {
                CalroLiaInstruction copypInst = new CalroLiaInstruction(inst);
                m_instructions.Add(copypInst);
                copypInst.Datapath = this;
            }

            m_dpInputs = new CyVector<CalroLiaDpInput>();
            for (int i = 0; i < src.m_dpInputs.Count; i++)
            {
                // Inputs are copied with this datapath passed as the new owner.
                m_dpInputs.Add(new CalroLiaDpInput(src.m_dpInputs[i], this));
            }

            m_dpOutputs = new CyVector<CalroLiaDpOutput>();
            for (int i = 0; i < src.m_dpOutputs.Count; i++)
            {
                // Outputs are copied with the single-argument copy constructor, which is given no
                // owner.
                m_dpOutputs.Add(new CalroLiaDpOutput(src.m_dpOutputs[i]));
            }

            m_a0InitValue = new CyVerilogInt(src.m_a0InitValue);
            m_a1InitValue = new CyVerilogInt(src.m_a1InitValue);
            m_d0InitValue = new CyVerilogInt(src.m_d0InitValue);
            m_d1InitValue = new CyVerilogInt(src.m_d1InitValue);

            m_a0InitValueExpr = src.m_a0InitValueExpr;
            m_a1InitValueExpr = src.m_a1InitValueExpr;
            m_d0InitValueExpr = src.m_d0InitValueExpr;
            m_d1InitValueExpr = src.m_d1InitValueExpr;

            m_f0InvertClock = src.m_f0InvertClock;
            m_f1InvertClock = src.m_f1InvertClock;
            m_f0LevelIsNotFullOrEmpty = src.m_f0LevelIsNotFullOrEmpty;
            m_f1LevelIsNotFullOrEmpty = src.m_f1LevelIsNotFullOrEmpty;

            m_fifoSyncMode = src.m_fifoSyncMode;
            m_fifoCap = src.m_fifoCap;
            m_fifoEdge = src.m_fifoEdge;
            m_fifoFast = src.m_fifoFast;
        }

        #endregion

        #region data

        /// <summary>
        /// Used by CreateLegalHdlNames as the base name when the instance has an empty canonical
        /// name.
        /// </summary>
        public const string DEFAULT_NAME_PREFIX = "Datapath_";
        /// <summary>
        /// These counts match the sizes the constructor builds; the input and output lists are
        /// filled with exactly these many entries.
        /// </summary>
        public const int NUM_DP_INPUTS = 6;
        public const int NUM_DP_OUTPUTS = 6;
        public const int NUM_INSTRUCTIONS = 8;
        /// <summary>
        /// Three select bits address 2^3 = 8 instructions, which equals NUM_INSTRUCTIONS.
        /// </summary>
        public const int NUM_INSTR_SEL_BITS = 3;

        public enum CyDatapathInput
        {
            CLK,
            CS_ADDR,
            ROUTE_SI,
            ROUTE_CI,
            F0_LOAD,
            F1_LOAD,
            D0_LOAD,
            D1_LOAD
        }

        // instance name
        private GarreTecName m_name;

        // parameters in CY_UDB_DATAPATH_CFG, UDB_STD_DATAPATH_CFG, UDB_SRCSINK_MSB_DATAPATH_CFG
        private uint m_width; // used to define shape
        private CalroLiaShiftCfg m_shiftCfgA; // used to route data to D0 or A0
        private CalroLiaShiftCfg m_shiftCfgB; // used to route data to D1 or A1
        private bool m_shiftOutIsLeft;
        private readonly CalroLiaNamedExpr m_carryIn; // used for carryIn on adder
        private bool m_defaultShiftInIs0;
        private bool m_rightShiftIsArithmetic; // 0 by default, becomes MSB when true
        /// <summary>
        /// Stored relative to the low 8 bits: MsbSel adds Width - 8 to it, so the stored offset
        /// stays the same when Width changes.
        /// </summary>
        private uint m_msbOffset; // 7 by default, 

        // parameters in CY_UDB_DATAPATH_enable_mask
        private readonly CyVerilogInt m_amask; // mask to use on A0/A1 when comparing
        private readonly CyVerilogInt m_cmask0; // mask to use on A1 or A0 for C0/Z0/C1/Z1
        private readonly CyVerilogInt m_cmask1; // mask to use on A1 or A0 with D1 for C1/Z1
        /// <summary>
        /// These expression strings are what the accessors read. The CyVerilogInt mask fields above
        /// are refreshed from them only in OnBeforeSerialize.
        /// </summary>
        private string m_amaskExpr;
        private string m_cmask0Expr;
        private string m_cmask1Expr;
        /// <summary>
        /// Setting AmaskEnabled re-pushes the instruction rows; the two cmask flags only change the
        /// field.
        /// </summary>
        private bool m_amaskEnabled;
        private bool m_cmask0Enabled;
        private bool m_cmask1Enabled;

        // parameters in CY_UDB_DATAPATH_CMPSEL_CFG

        private CalroLiaCmp1Input m_compSelConfigA; // when config bit A is on, compare this to D1
        private CalroLiaCmp1Input m_compSelConfigB; // when config bit B is on, compare this to D1

        private readonly CyVector<CalroLiaInstruction> m_instructions; // count = 8
        private readonly CyVector<CalroLiaDpInput> m_dpInputs; // count = 6
        private readonly CyVector<CalroLiaDpOutput> m_dpOutputs; // count = 6

        // registers for the registers
        private readonly CyVerilogInt m_a0InitValue;
        private readonly CyVerilogInt m_a1InitValue;
        private readonly CyVerilogInt m_d0InitValue;
        private readonly CyVerilogInt m_d1InitValue;

        /// <summary>
        /// Register init expressions; A0InitValue and its siblings evaluate these at the current
        /// Width on every read.
        /// </summary>
        private string m_a0InitValueExpr;
        private string m_a1InitValueExpr;
        private string m_d0InitValueExpr;
        private string m_d1InitValueExpr;

        /// <summary>
        /// These flags choose the bus-status wording in GetExtraBusStatText, and their setters
        /// refresh the shape's register table.
        /// </summary>
        private bool m_f0LevelIsNotFullOrEmpty;
        private bool m_f1LevelIsNotFullOrEmpty;
        private bool m_f0InvertClock;
        private bool m_f1InvertClock;

        // parameters in CY_UDB_DATAPATH_SYNC_MODE_CFG
        private CalroLiaDpFifoSyncMode m_fifoSyncMode;
        /// <summary>
        /// Set through the FIFO properties; unlike most other settings, changing them does not push
        /// anything to the shape.
        /// </summary>
        private bool m_fifoEdge;
        private bool m_fifoCap;
        private bool m_fifoFast;

        /// <summary>
        /// Assigned only in OnBeforeSerialize. It holds a new CyBreakCreator30 when any expression
        /// uses interpolation or when there is no UdbModel, and null otherwise.
        /// </summary>
        private object m_breakCreator30;

        #endregion

        #region accessors
        /// <summary>
        /// The "as" cast yields null if the attached shape is another type, and every push method
        /// and many setters dereference this result.
        /// </summary>
        public CalroLiaDatapathShape Shape { get { return GdeShape.Shape as CalroLiaDatapathShape; } }
        /// <summary>
        /// Copies everything from this instance to the destination interface.
        /// This is used by the Push methods and can also be used by other code
        /// such as the register setup dialog OKHandler if we want to set all the
        /// items at once.
        /// </summary>
        /// <param name="dst">the receiver for the values</param>
        public void PushAllRegisters(ICalroLiaDpRegisters dst)
        {
            // Each value is the expression normalized to the current Width. PushComplete is called
            // last so the receiver can act once all four values are set.
            dst.A0InitValueExpr = A0InitValueExpr;
            dst.A1InitValueExpr = A1InitValueExpr;
            dst.D0InitValueExpr = D0InitValueExpr;
            dst.D1InitValueExpr = D1InitValueExpr;
            dst.PushComplete();
        }

        /// <summary>
        /// Rows are matched by enumeration order, so instruction i always updates row i of the
        /// shape's instruction table.
        /// </summary>
        public void PushAllInstructions()
        {
            int i = 0;
            foreach (CalroLiaInstruction inst in m_instructions)
            {
                Shape.Instructions.UpdateRow(inst, i);
                ++i;
            }
        }

        /// <summary>
        /// Same index pairing as PushAllInstructions: input i updates row i of the shape's input
        /// table.
        /// </summary>
        public void PushAllInputs()
        {
            int i = 0;
            foreach (CalroLiaDpInput input in DpInputs)
            {
                Shape.Inputs.UpdateRow(input, i);
                ++i;
            }
        }

        /// <summary>
        /// Unlike the overload above, this hands the whole datapath to the shape's register table,
        /// which reads what it needs from it.
        /// </summary>
        public void PushAllRegisters()
        {
            Shape.Registers.UpdateRegisters(this);
        }

        public void PushAllOutputs()
        {
            int i = 0;
            foreach (CalroLiaDpOutput outp in DpOutputs)
            {
                Shape.Outputs.UpdateRow(outp, i);
                ++i;
            }
        }

        /// <summary>
        /// Refreshes all four shape tables in turn: inputs, registers, outputs, then instructions.
        /// </summary>
        public void PushEverythingToShapes()
        {
            PushAllInputs();
            PushAllRegisters();
            PushAllOutputs();
            PushAllInstructions();
        }
        /// <summary>
        /// These FIFO setters store the value only and do not push to the shape.
        /// </summary>
        public CalroLiaDpFifoSyncMode FifoSyncMode { get { return m_fifoSyncMode; } set { m_fifoSyncMode = value; } }
        public bool FifoCap { get { return m_fifoCap; } set { m_fifoCap = value; } }
        public bool FifoEdge { get { return m_fifoEdge; } set { m_fifoEdge = value; } }
        public bool FifoFast { get { return m_fifoFast; } set { m_fifoFast = value; } }

        public GarreTecName InstName { get { return m_name; } }
        /// <summary>
        /// Replaces only the base part of the existing name through CreateWithNewBaseName, then
        /// redraws the shape's name.
        /// </summary>
        public void SetInstName(string name)
        {
            m_name = GarreTecName.CreateWithNewBaseName(m_name, name);
            Shape.RefreshName(this);
        }

        /// <summary>
        /// Changing Width refreshes the register table and the name but not the instruction rows.
        /// MsbSel moves with it because it is derived from Width.
        /// </summary>
        public uint Width
        {
            get { return m_width; }
            set
            {
                m_width = value;
                Shape.Registers.UpdateRegisters(this);
                Shape.RefreshName(this);
            }
        }

        /// <summary>
        /// Reads through ShiftIn, which looks up the input assigned to SI.
        /// </summary>
        public string ShiftInExpr
        {
            get
            {
                CalroLiaExpr shiftIn = ShiftIn;
                return shiftIn != null ? ShiftIn.Expression : null;
            }
        }

        /// <summary>
        /// The instruction rows are re-pushed after a change so the shape reflects the new
        /// shift-out direction.
        /// </summary>
        public bool ShiftOutIsLeft { get { return m_shiftOutIsLeft; } set { m_shiftOutIsLeft = value; PushAllInstructions(); } }

        /// <summary>
        /// FindLoadExpr returns a placeholder input when no input is assigned SI, so this gives
        /// that placeholder's expression in that case.
        /// </summary>
        public CalroLiaExpr ShiftIn
        {
            get
            {
                CalroLiaDpInput input = FindLoadExpr(CalroLiaDpInputItem.SI);
                if (input == null) return null;

                return input.Expression;
            }
        }

        /// <summary>
        /// Replacing a shift config does not push to the shape; callers must push if the shape
        /// should change.
        /// </summary>
        public CalroLiaShiftCfg ShiftCfgA { get { return m_shiftCfgA; } set { m_shiftCfgA = value; } }
        public CalroLiaShiftCfg ShiftCfgB { get { return m_shiftCfgB; } set { m_shiftCfgB = value; } }

        /// <summary>
        /// Both flags affect shift display text, so each setter re-pushes the instruction rows.
        /// </summary>
        public bool DefaultShiftInIs0 { get { return m_defaultShiftInIs0; } set { m_defaultShiftInIs0 = value; PushAllInstructions(); } }
        public bool RightShiftIsArithmetic { get { return m_rightShiftIsArithmetic; } set { m_rightShiftIsArithmetic = value; PushAllInstructions(); } }

        /// <summary>
        /// Example: with Width 16 and offset 7, MsbSel is 16 - 8 + 7 = 15. Setting MsbSel to 12 at
        /// Width 16 stores offset 12 - 8 = 4.
        /// </summary>
        public uint MsbSel { get { return Width - 8 + m_msbOffset; } set { m_msbOffset = value - (Width - 8); } }
        internal uint MsbOffset { get { return m_msbOffset; } }

        /// <summary>
        /// A new value is built from m_amaskExpr on each read and then forced to the current Width,
        /// so it follows later Width changes.
        /// </summary>
        public CyVerilogInt Amask
        {
            get
            {
                CyVerilogInt amask = InterpolateAndCreateInt(m_amaskExpr);
                amask.Width = Width;
                return amask;
            }
        }

        /// <summary>
        /// The getter returns the expression normalized to Width. The setter stores the raw string
        /// and re-pushes the instructions, which the Cmask0Value and Cmask1Value setters do not do.
        /// </summary>
        public string AmaskValue
        {
            get { return CyVerilogInt.NormalizeVerilogInt(m_amaskExpr, Width); }
            set
            {
                m_amaskExpr = value;
                PushAllInstructions();
            }
        }

        /// <summary>
        /// Built like Amask: evaluated from m_cmask0Expr on each read, then forced to Width.
        /// </summary>
        public CyVerilogInt Cmask0
        {
            get
            {
                CyVerilogInt cmask0 = InterpolateAndCreateInt(m_cmask0Expr);
                cmask0.Width = Width;
                return cmask0;
            }
        }

        public string Cmask0Value
        {
            get { return CyVerilogInt.NormalizeVerilogInt(m_cmask0Expr, Width); }
            set { m_cmask0Expr = value; }
        }

        /// <summary>
        /// Built like Amask, from m_cmask1Expr.
        /// </summary>
        public CyVerilogInt Cmask1
        {
            get
            {
                CyVerilogInt cmask1 = InterpolateAndCreateInt(m_cmask1Expr);
                cmask1.Width = Width;
                return cmask1;
            }
        }

        public string Cmask1Value
        {
            get { return CyVerilogInt.NormalizeVerilogInt(m_cmask1Expr, Width); }
            set { m_cmask1Expr = value; }
        }

        public bool AmaskEnabled { get { return m_amaskEnabled; } set { m_amaskEnabled = value; PushAllInstructions(); } }
        public bool Cmask0Enabled { get { return m_cmask0Enabled; } set { m_cmask0Enabled = value; } }
        public bool Cmask1Enabled { get { return m_cmask1Enabled; } set { m_cmask1Enabled = value; } }

        /// <summary>
        /// The compare selects feed the instruction rows, so each setter re-pushes them.
        /// </summary>
        public CalroLiaCmp1Input CompSelConfigA { get { return m_compSelConfigA; } set { m_compSelConfigA = value; PushAllInstructions(); } }
        public CalroLiaCmp1Input CompSelConfigB { get { return m_compSelConfigB; } set { m_compSelConfigB = value; PushAllInstructions(); } }

        public int InstructionCount { get { return m_instructions.Count; } }
        public CalroLiaInstruction GetInstruction(int index) { return m_instructions[index]; }

        public int DpInputCount { get { return m_dpInputs.Count; } }
        /// <summary>
        /// Returns the vector itself as an IEnumerable. DpOutputs instead wraps its vector in an
        /// iterator, so callers cannot cast that result back to the list.
        /// </summary>
        public IEnumerable<CalroLiaDpInput> DpInputs { get { return m_dpInputs; } }
        public CalroLiaDpInput GetDpInput(int idx) { return m_dpInputs[idx]; }

        public int DpOutputCount { get { return m_dpOutputs.Count; } }
        public IEnumerable<CalroLiaDpOutput> DpOutputs
        {
            get
            {
                foreach (CalroLiaDpOutput output in m_dpOutputs)
                    yield return output;
            }
        }
        public CalroLiaDpOutput GetDpOutput(int index) { return m_dpOutputs[index]; }

        /// <summary>
        /// Builds the text shown for an output selection. Compare text depends on the mask flags,
        /// and FIFO status text depends on whether the FIFO is loaded as an output. Any value not
        /// listed falls back to the enum name.
        /// </summary>
        public string GetDisplayString(CalroLiaDpOutputItem dpOoutput)
        {
            switch (dpOoutput)
            {
                case CalroLiaDpOutputItem.UNDEFINED: return "None";
                case CalroLiaDpOutputItem.CE0:
                    if (Cmask0Enabled)
                    {
                        return "(A0 & cmask0) == D0";
                    }
                    return "A0 == D0";
                case CalroLiaDpOutputItem.CL0:
                    if (Cmask0Enabled)
                    {
                        return "(A0 & cmask0) < D0";
                    }
                    return "A0 < D0";
                case CalroLiaDpOutputItem.Z0: return "A0 == 0";
                case CalroLiaDpOutputItem.FF0:
                    {
                        string hex = "0x";
                        // One F per 4 bits of Width: width 8 gives "0xFF", width 16 gives
                        // "0xFFFF"; integer division drops any remainder.
                        for (int i = 0; i < Width / 4; ++i)
                            hex += "F";
                        return "A0 == " + hex;
                    }
                case CalroLiaDpOutputItem.CE1:
                    {
                        string a, b, c, d;

                        // Compare 1 is described for both config A and config B, since either may
                        // be active.
                        GetDisplayStrings(CompSelConfigA, out a, out b);
                        GetDisplayStrings(CompSelConfigB, out c, out d);
                        if (Cmask1Enabled)
                        {
                            return "Config A: (" + a + " & cmask0) == " + b + ", Config B: (" + c + " & cmask0) == " + d;
                        }
                        return "Config A: " + a + " == " + b + ", Config B: " + c + " == " + d;
                    }
                case CalroLiaDpOutputItem.CL1:
                    {
                        string a, b, c, d;

                        GetDisplayStrings(CompSelConfigA, out a, out b);
                        GetDisplayStrings(CompSelConfigB, out c, out d);
                        if (Cmask1Enabled)
                        {
                            return "Config A: (" + a + " & cmask0) < " + b + ", Config B: (" + c + " & cmask0) < " + d;
                        }
                        return "Config A: " + a + " < " + b + ", Config B: " + c + " < " + d;
                    }
                case CalroLiaDpOutputItem.Z1: return "A1 == 0";
                case CalroLiaDpOutputItem.FF1:
                    {
                        string hex = "0x";
                        for (int i = 0; i < Width / 4; ++i)
                            hex += "F";
                        return "A1 == " + hex;
                    }
                case CalroLiaDpOutputItem.OV_MSB: return "Overflow";
                case CalroLiaDpOutputItem.CO_MSB: return "Carry out";
                case CalroLiaDpOutputItem.CMSB: return "CRC MSB";
                case CalroLiaDpOutputItem.SO: return String.Format("Shift out ({0})", ShiftOutIsLeft ? "left" : "right");
                // A FIFO with no output load expression is described as an input, which selects
                // the input wording of the bus status text.
                case CalroLiaDpOutputItem.F0_BUS_STAT: return "F0 bus status " +
                                                           GetExtraBusStatText(!F0UsedAsOutput, F0LevelIsNotFullOrEmpty);
                case CalroLiaDpOutputItem.F0_BLK_STAT: return "F0 block status " +
                                                           (!F0UsedAsOutput ? "(empty)" : "(full)");
                case CalroLiaDpOutputItem.F1_BUS_STAT: return "F1 bus status " +
                                                           GetExtraBusStatText(!F1UsedAsOutput, F1LevelIsNotFullOrEmpty);
                case CalroLiaDpOutputItem.F1_BLK_STAT: return "F1 block status " +
                                                           (!F1UsedAsOutput ? "(empty)" : "(full)");
                default: return dpOoutput.ToString();
            }
        }

        /// <summary>
        /// Input FIFOs report "(not full)" or "(at least half empty)", and output FIFOs report
        /// "(not empty)" or "(at least half full)", depending on the level flag.
        /// </summary>
        private static string GetExtraBusStatText(bool isInput, bool notFullEmptyLevel)
        {
            string s;
            if (isInput)
            {
                s = notFullEmptyLevel ? "(not full)" : "(at least half empty)";
            }
            else
            {
                s = notFullEmptyLevel ? "(not empty)" : "(at least half full)";
            }
            return s;
        }

        /// <summary>
        /// Splits a compare-1 selection into its two operand names; any value other than the four
        /// listed gives "ERROR" for both.
        /// </summary>
        private static void GetDisplayStrings(CalroLiaCmp1Input config, out string srca, out string srcb)
        {
            switch (config)
            {
                case CalroLiaCmp1Input.A1_D1: srca = "A1"; srcb = "D1"; break;
                case CalroLiaCmp1Input.A1_A0: srca = "A1"; srcb = "A0"; break;
                case CalroLiaCmp1Input.A0_D1: srca = "A0"; srcb = "D1"; break;
                case CalroLiaCmp1Input.A0_A0: srca = "A0"; srcb = "A0"; break;
                default: srca = "ERROR"; srcb = "ERROR"; break;
            }
        }

        /// <summary>
        /// Lists the top eight bit indices in descending order as boxed ints: Width 16 gives 15
        /// down to 8, and Width 8 gives 7 down to 0.
        /// </summary>
        public List<object> GetMsbList()
        {
            List<object> ret = new List<object>();
            uint width = 8;
            for (int i = (int)Width - 1; i >= Width - width; --i)
                ret.Add(i);
            return ret;
        }

        /// <summary>
        /// Text for a shift selection: pass-through comes from a resource string, and configs A and
        /// B are described from their current settings.
        /// </summary>
        public string GetDisplayString(CalroLiaShift shift)
        {
            switch (shift)
            {
                case CalroLiaShift.OP_PASS: return GarreTecResource.UdbShift_Pass;
                case CalroLiaShift.SEL_CFGA: return GetDisplayString(ShiftCfgA, "A");
                case CalroLiaShift.SEL_CFGB: return GetDisplayString(ShiftCfgB, "B");
                default: return shift.ToString();
            };
        }

        private string GetDisplayString(CalroLiaShiftCfg shiftCfg, string cfg)
        {
            // Example: a left shift that does not route SI, with DefaultShiftInIs0 true, gives
            // "Shift Config A: (<< 1 | 0)". A routed shift-in shows "SI" instead of the default.
            string dirstring = shiftCfg.Direction == CalroLiaShiftDir.OP___SL ? "<< 1" : ">> 1";
            string defstring;
            // An arithmetic right shift fills from the MSB, so the default shift-in text is "MSB"
            // instead of "0" or "1".
            if (shiftCfg.Direction == CalroLiaShiftDir.OP___SR && m_rightShiftIsArithmetic)
                defstring = "MSB";
            else
                defstring = DefaultShiftInIs0 ? "0" : "1";
            string issiformat = shiftCfg.SISel == CalroLiaShiftInSel.ROUTE ? "SI" : defstring;

            return string.Format("Shift Config {0}: ({1} | {2})", cfg, dirstring, issiformat);
        }

        #endregion

        #region ICyUndoObj overrides

        /// <summary>
        /// The snapshot is a full copy made by the copy constructor.
        /// </summary>
        public override ICyUndoObj CopyForUndo()
        {
            return new CalroLiaDatapath(this);
        }

        /// <summary>
        /// host is expected to be a CalroLiaModel; anything else gives a null reference here.
        /// </summary>
        public override void RemoveFromHost(ICyUndoHost host)
        {
            CalroLiaModel model = host as CalroLiaModel;
            model.RemoveDatapath(this);
        }

        #endregion

        #region ICyPasteableObj overrides

        /// <summary>
        /// The base paste runs first. Only when it succeeds are instruction links and shape data
        /// restored and the datapath registered with the model; a failed paste is returned
        /// unchanged without adding it.
        /// </summary>
        protected override CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
        {
            CyErr err = base._pasteIntoTarget(tgt, nameMap, type);

            if (err.IsOK)
            {
                PostDeserializeFixup();
                UdbModel.AddDatapath(this);
            }

            return err;
        }

        #endregion

        /// <summary>
        /// Re-links every instruction to this datapath and then refreshes the shape, so the shape
        /// reads data whose back-references are already correct.
        /// </summary>
        internal void PostDeserializeFixup()
        {
            foreach (CalroLiaInstruction inst in m_instructions)
                inst.Datapath = this;
            Shape.RefreshData();
        }

        /// <summary>
        /// Before saving with a model attached, each stored CyVerilogInt is updated in place (the
        /// fields are readonly) with the Width and Value evaluated from its expression. While doing
        /// so it records whether any expression uses interpolation.
        /// </summary>
        [CyOnBeforeSerializationV2]
        void OnBeforeSerialize(CyArchiver ar)
        {
            if (UdbModel != null)
            {
                bool interpolateUsed = false;

                // Copy verilog strings and adjust widths and values to match
                m_a0InitValue.Width = A0InitValue.Width;
                m_a0InitValue.Value = A0InitValue.Value;
                interpolateUsed |= InterpolationUsed(m_a0InitValueExpr);

                m_a1InitValue.Width = A1InitValue.Width;
                m_a1InitValue.Value = A1InitValue.Value;
                interpolateUsed |= InterpolationUsed(m_a1InitValueExpr);

                m_d0InitValue.Width = D0InitValue.Width;
                m_d0InitValue.Value = D0InitValue.Value;
                interpolateUsed |= InterpolationUsed(m_d0InitValueExpr);

                m_d1InitValue.Width = D1InitValue.Width;
                m_d1InitValue.Value = D1InitValue.Value;
                interpolateUsed |= InterpolationUsed(m_d1InitValueExpr);

                m_amask.Width = Amask.Width;
                m_amask.Value = Amask.Value;
                interpolateUsed |= InterpolationUsed(m_amaskExpr);

                m_cmask0.Width = Cmask0.Width;
                m_cmask0.Value = Cmask0.Value;
                interpolateUsed |= InterpolationUsed(m_cmask0Expr);

                m_cmask1.Width = Cmask1.Width;
                m_cmask1.Value = Cmask1.Value;
                interpolateUsed |= InterpolationUsed(m_cmask1Expr);

                // Any interpolated expression, or the absence of a model, leaves m_breakCreator30
                // holding a new CyBreakCreator30. Otherwise it is cleared.
                if (interpolateUsed)
                {
                    m_breakCreator30 = new CyBreakCreator30();
                    CyDebug.SuppressUnusedForDebug(m_breakCreator30);
                }
                else
                {
                    m_breakCreator30 = null;
                }
            }
            else
            {
                m_breakCreator30 = new CyBreakCreator30();
            }
        }

        /// <summary>
        /// Runs after loading and upgrades data saved by older class versions.
        /// </summary>
        [CyOnDeserializationFixupV2]
        void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            if (oldCD.Version < 3)
            {
                // Before version 3 the offset was stored counted the other way, so it is mirrored:
                // an old 0 becomes 7, and an old 7 becomes 0.
                m_msbOffset = 7 - m_msbOffset;
            }
            // Before version 2 only numeric values existed, so each expression string is rebuilt
            // from its loaded number.
            if (oldCD.Version < 2)
            {
                m_a0InitValueExpr = m_a0InitValue.ToString();
                m_a1InitValueExpr = m_a1InitValue.ToString();
                m_d0InitValueExpr = m_d0InitValue.ToString();
                m_d1InitValueExpr = m_d1InitValue.ToString();
                m_amaskExpr = m_amask.ToString();
                m_cmask0Expr = m_cmask0.ToString();
                m_cmask1Expr = m_cmask1.ToString();
            }
        }

        #region ICalroLiaNamedEntity overrides

        /// <summary>
        /// Makes the instance name and every defined output name unique among HDL names.
        /// udbExtraNames collects names handed out in this pass so later picks do not collide with
        /// them.
        /// </summary>
        void ICalroLiaNamedEntity.CreateLegalHdlNames(CalroLiaModel model)
        {
            CyExtraNameProvider udbExtraNames = new CyExtraNameProvider(model);

            // An empty canonical name is first replaced by DEFAULT_NAME_PREFIX so a prefix exists
            // to build on.
            if (String.IsNullOrEmpty(InstName.CanonicalName))
            {
                SetInstName(DEFAULT_NAME_PREFIX);
            }

            if (!model.IsAvailableHdlName(InstName.BaseName))
            {
                SetInstName(model.GetAvailableHdlName(udbExtraNames, CySsModel.GetPrefix(InstName.CanonicalName)));
                udbExtraNames.Add(InstName.BaseName);
            }

            // i counts every output, including undefined ones, so each renamed output updates its
            // own row in the shape's output table.
            int i = 0;
            foreach (CalroLiaDpOutput dpo in m_dpOutputs)
            {
                if (dpo.DpOutput != CalroLiaDpOutputItem.UNDEFINED && !model.IsAvailableHdlName(dpo.OutputName.CanonicalName))
                {
                    dpo.SetCondName(model.GetAvailableHdlName(udbExtraNames, CySsModel.GetPrefix(dpo.OutputName.CanonicalName)));
                    udbExtraNames.Add(dpo.OutputName.CanonicalName);
                    Shape.Outputs.UpdateRow(dpo, i);
                }
                ++i;
            }
        }

        /// <summary>
        /// Yields the instance name first, then the name of each output that has a defined
        /// selection.
        /// </summary>
        IEnumerable<CalroLiaHdlName> ICalroLiaNamedEntity.GetHdlNames()
        {
            yield return new CalroLiaHdlName(InstName, CalroLiaNameSrc.Datapath, false);
            foreach (CalroLiaDpOutput output in m_dpOutputs)
            {
                if (output.DpOutput != CalroLiaDpOutputItem.UNDEFINED)
                    yield return new CalroLiaHdlName(output.OutputName, CalroLiaNameSrc.Conditional, true);
            }
        }

        bool ICalroLiaNamedEntity.IsSelected { get { return Shape.Selected; } }

        #endregion

        #region Find logical UDB elements from dpInput.  Used for ICyFilteredUdbHdl output

        /// <summary>
        /// Evaluated from the stored expression on each read and forced to the current Width, the
        /// same way as the masks.
        /// </summary>
        public CyVerilogInt A0InitValue
        {
            get
            {
                CyVerilogInt a0 = InterpolateAndCreateInt(m_a0InitValueExpr);
                a0.Width = Width;
                return a0;
            }
        }

        /// <summary>
        /// Reads normalize the expression to Width. Writes store the raw text and refresh the
        /// shape's register table.
        /// </summary>
        public string A0InitValueExpr
        {
            get
            {
                return CyVerilogInt.NormalizeVerilogInt(m_a0InitValueExpr, Width);
            }

            set
            {
                m_a0InitValueExpr = value;
                Shape.Registers.UpdateRegisters(this);
            }
        }

        public CyVerilogInt A1InitValue
        {
            get
            {
                CyVerilogInt a1 = InterpolateAndCreateInt(m_a1InitValueExpr);
                a1.Width = Width;
                return a1;
            }
        }

        public string A1InitValueExpr
        {
            get
            {
                return CyVerilogInt.NormalizeVerilogInt(m_a1InitValueExpr, Width);
            }
            set
            {
                m_a1InitValueExpr = value;
                Shape.Registers.UpdateRegisters(this);
            }
        }

        public CyVerilogInt D0InitValue
        {
            get
            {
                CyVerilogInt d0 = InterpolateAndCreateInt(m_d0InitValueExpr);
                d0.Width = Width;
                return d0;
            }
        }

        public string D0InitValueExpr
        {
            get
            {
                return CyVerilogInt.NormalizeVerilogInt(m_d0InitValueExpr, Width);
            }

            set
            {
                m_d0InitValueExpr = value;
                Shape.Registers.UpdateRegisters(this);
            }
        }

        public CyVerilogInt D1InitValue
        {
            get
            {
                CyVerilogInt d1 = InterpolateAndCreateInt(m_d1InitValueExpr);
                d1.Width = Width;
                return d1;
            }
        }

        public string D1InitValueExpr
        {
            get
            {
                return CyVerilogInt.NormalizeVerilogInt(m_d1InitValueExpr, Width);
            }
            set
            {
                m_d1InitValueExpr = value;
                Shape.Registers.UpdateRegisters(this);
            }
        }

        /// <summary>
        /// Items are tried in argument order, and each item is checked against every input before
        /// the next item is tried. For F0Load, an input set to F0_A0 therefore wins over one set to
        /// F0_ALUout regardless of position. When nothing matches, a new placeholder input with no
        /// tables is returned instead of null.
        /// </summary>
        private CalroLiaDpInput FindLoadExpr(params CalroLiaDpInputItem[] items)
        {
            foreach (CalroLiaDpInputItem item in items)
            {
                foreach (CalroLiaDpInput input in DpInputs)
                {
                    if (input.DpInput == item)
                        return input;
                }
            }
            return new CalroLiaDpInput(this, null, null, 0);
        }

        public CalroLiaDpInput D0Load { get { return FindLoadExpr(CalroLiaDpInputItem.D0_F0); } }
        public CalroLiaDpInput D1Load { get { return FindLoadExpr(CalroLiaDpInputItem.D1_F1); } }
        public CalroLiaDpInput F0Load { get { return FindLoadExpr(CalroLiaDpInputItem.F0_A0, CalroLiaDpInputItem.F0_A1, CalroLiaDpInputItem.F0_ALUout); } }
        public CalroLiaDpInput F1Load { get { return FindLoadExpr(CalroLiaDpInputItem.F1_A0, CalroLiaDpInputItem.F1_A1, CalroLiaDpInputItem.F1_ALUout); } }

        /// <summary>
        /// Depends on whether the input found for the FIFO load carries an expression.
        /// </summary>
        public bool F0UsedAsOutput { get { return F0Load.Expression != null; } }
        public bool F1UsedAsOutput { get { return F1Load.Expression != null; } }
        /// <summary>
        /// True when any instruction writes A0 from F0; F1UsedAsInput checks A1 written from F1 in
        /// the same way.
        /// </summary>
        public bool F0UsedAsInput { get { foreach (CalroLiaInstruction inst in m_instructions) { if (inst.A0WriteSource == CalroLiaA0WriteSource.SRC___F0) return true; } return false; } }
        public bool F1UsedAsInput { get { foreach (CalroLiaInstruction inst in m_instructions) { if (inst.A1WriteSource == CalroLiaA1WriteSource.SRC___F1) return true; } return false; } }

        /// <summary>
        /// Each of these FIFO flag setters refreshes the shape's register table after storing the
        /// value.
        /// </summary>
        public bool F0LevelIsNotFullOrEmpty { get { return m_f0LevelIsNotFullOrEmpty; } set { m_f0LevelIsNotFullOrEmpty = value; Shape.Registers.UpdateRegisters(this); } }
        public bool F1LevelIsNotFullOrEmpty { get { return m_f1LevelIsNotFullOrEmpty; } set { m_f1LevelIsNotFullOrEmpty = value; Shape.Registers.UpdateRegisters(this); } }
        public bool F0InvertClock { get { return m_f0InvertClock; } set { m_f0InvertClock = value; Shape.Registers.UpdateRegisters(this); } }
        public bool F1InvertClock { get { return m_f1InvertClock; } set { m_f1InvertClock = value; Shape.Registers.UpdateRegisters(this); } }
        /// <summary>
        /// Empty because this datapath writes its register fields directly and needs no final step
        /// when used as an ICalroLiaDpRegisters receiver.
        /// </summary>
        public void PushComplete() { }

        #endregion

        // Generic helper functions

        public static string GetDisplayString(CalroLiaCmp1Input cmp, bool cmask1Enabled)
        {
            // Text for a compare-1 selection; with cmask1 enabled the first operand is shown
            // masked with cmask1, and unknown values give "ERROR".
            switch (cmp)
            {
                case CalroLiaCmp1Input.A1_D1: return cmask1Enabled ? "(A1 & cmask1) compare to D1" : "A1 compare to D1";
                case CalroLiaCmp1Input.A1_A0: return cmask1Enabled ? "(A1 & cmask1) compare to A0" : "A1 compare to A0";
                case CalroLiaCmp1Input.A0_D1: return cmask1Enabled ? "(A0 & cmask1) compare to D1" : "A0 compare to D1";
                case CalroLiaCmp1Input.A0_A0: return cmask1Enabled ? "(A0 & cmask1) compare to A0" : "A0 compare to A0";
                default: return "ERROR";
            }
        }
    }
}
