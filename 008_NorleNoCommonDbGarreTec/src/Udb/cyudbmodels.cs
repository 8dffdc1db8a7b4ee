using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

#region ICalroLiaDatapath interface implementations

namespace NorleNo.Common.Db.GarreTec.Udb
{
    [Guid("B37E19AB-3E5B-48cc-8629-4131DC566F28")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
    /// <summary>
    /// Container for the CalroLia instruction -- one row in the instruction table.
    /// </summary>
    public class CalroLiaInstruction : ICalroLiaInstruction
    {
        #region Protected data member
        [CyNonSerializable]
        private CalroLiaDatapath m_datapath;            // Link to datapath within which this instruction lives
        private readonly int m_index;                // Index within datapath's array of instructions
        private string m_comment;                    // User-provided comment
        private CalroLiaSrcA m_srcA;                    // Source selection for the A bus (input to the ALU)
        private CalroLiaSrcB m_srcB;                    // Source selection for the B bus (input to the ALU)
        private CalroLiaFunction m_function;            // Function to be performed by ALU
        private readonly bool m_useDefaultCarryIn;   // Use default carry-in value? If false, it must be loaded by an earlier instruction.
        private CalroLiaShift m_shift;                  // Shifting to perform on ALU output
        private CalroLiaA0WriteSource m_a0WriteSrc;    // Where A0 for this instruction comes from -- chained in from previous A0, or a new value from this or a previous instruction?
        private CalroLiaA1WriteSource m_a1WriteSrc;    // Where A1 for this instruction comes from -- chained in from previous A1, or a new value from this or a previous instruction?
        private CalroLiaCompareConfig m_compareConfig;  // CMPA/CMPB selection config -- used by muxes on Programmable Active and Status
        private readonly CalroLiaDpInstrTableShape m_table;      // Instruction table shape that contains our row. used for pushing changes on data changed.
        private readonly int m_idx;                            // Index into the instruction table shape.
        #endregion

        #region Constructors
        
        protected CalroLiaInstruction(CyArchiver ar)
        {
        }

        public CalroLiaInstruction(CalroLiaDatapath dp,
                                int index,
                                CalroLiaDpInstrTableShape table,
                                int idx)
        {
            m_datapath = dp;
            m_index = index;
            m_comment = String.Empty;
            m_srcA = CalroLiaSrcA.A0;
            m_srcB = CalroLiaSrcB.D0;
            m_function = CalroLiaFunction.OP_PASS;
            m_shift = CalroLiaShift.OP_PASS;
            m_a0WriteSrc = CalroLiaA0WriteSource.SRC_NONE;
            m_a1WriteSrc = CalroLiaA1WriteSource.SRC_NONE;
            m_compareConfig = CalroLiaCompareConfig.CFGA;
            m_table = table;
            m_idx = idx;
            // Nothing else writes this field, so every instruction uses the default carry-in.
            m_useDefaultCarryIn = true;
        }
        #endregion

        #region Copy Constructor

        /// <summary>
        /// The copy is detached, with Datapath null and no table. Attach a datapath before
        /// GetAluOut, and a table before PullConfig.
        /// </summary>
        public CalroLiaInstruction(CalroLiaInstruction src)
        {
            m_datapath = null;
            m_index = src.m_index;
            m_comment = src.m_comment;
            m_srcA = src.m_srcA;
            m_srcB = src.m_srcB;
            m_function = src.m_function;
            m_shift = src.m_shift;
            m_a0WriteSrc = src.m_a0WriteSrc;
            m_a1WriteSrc = src.m_a1WriteSrc;
            m_compareConfig = src.m_compareConfig;
            m_useDefaultCarryIn = src.m_useDefaultCarryIn;
        }
        #endregion

        #region Access Routines
        
		/// <summary>
		/// Copies every editable field to dst and calls dst.PushComplete only after all of them are
		/// set, so dst sees a complete row when it finalizes.
		/// </summary>
		public void PushConfig(ICalroLiaInstruction dst)
        {
            dst.A0WriteSource = this.A0WriteSource;
            dst.A1WriteSource = this.A1WriteSource;
            dst.Comment = this.Comment;
            dst.CompareConfig = this.CompareConfig;
            dst.Function = this.Function;
            dst.Shift = this.Shift;
            dst.SrcA = this.SrcA;
            dst.SrcB = this.SrcB;
            dst.Address = this.Address;
			dst.PushComplete();
        }

        /// <summary>
        /// Each setter calls OnDataChanged. The table row is refreshed once, after all fields are
        /// copied, so it never shows a half-updated row. Address is not pulled because it depends
        /// on the row index.
        /// </summary>
        public void PullConfig(ICalroLiaInstruction src)
        {
            A0WriteSource = src.A0WriteSource;
            A1WriteSource = src.A1WriteSource;
            Comment = src.Comment;
            CompareConfig = src.CompareConfig;
            Function = src.Function;
            Shift = src.Shift;
            SrcA = src.SrcA;
            SrcB = src.SrcB;

            // Needs m_table, which only the main constructor sets.
            m_table.UpdateRow(this, m_idx);
        }

        public CalroLiaDatapath Datapath
        {
            get { return m_datapath; }
            set { m_datapath = value; OnDataChanged(); }
        }

        public string Comment
        {
            get { return m_comment; }
            set { m_comment = value; OnDataChanged(); }
        }

        public CalroLiaSrcA SrcA
        {
            get { return m_srcA; }
            set { m_srcA = value; OnDataChanged(); }

        }

        public CalroLiaSrcB SrcB
        {
            get { return m_srcB; }
            set { m_srcB = value; OnDataChanged(); }
        }


        public CalroLiaCompareConfig CompareConfig
        {
            get { return m_compareConfig; }
            set { m_compareConfig = value; OnDataChanged(); }
        }

        public CalroLiaFunction Function
        {
            get { return m_function; }
            set { m_function = value; OnDataChanged();}
        }

        public CalroLiaShift Shift
        {
            get { return m_shift; }
            set { m_shift = value; OnDataChanged();}
        }

        public CalroLiaA0WriteSource A0WriteSource
        {
            get { return m_a0WriteSrc; }
            set { m_a0WriteSrc = value; OnDataChanged();}
        }

        public CalroLiaA1WriteSource A1WriteSource
        {
            get { return m_a1WriteSrc; }
            set { m_a1WriteSrc = value; OnDataChanged();}
        }

        /// <summary>
        /// Row text comes from the ADDR table at m_index + 1, so m_index must be less than the
        /// table length minus one.
        /// </summary>
        public string Address
        {
            // Address calculation here is somewhat non-obvious: the Counter7 inc is fed back into
            // the SEQ output address, and the conditional to read hexadecimal files expects the
            // address to start with 0. So, we need an extra 0 prepended to the format for PK.
            get { return CalroLiaDpInstrTableShape.ADDR[m_index + 1]; }
            // Assigning has no effect. The address always follows m_index, so the Address write in
            // PushConfig does not change a CalroLiaInstruction target.
            set { CyDebug.SuppressUnusedForDebug(value); }
        }

        #endregion

        #region Helper Routines

        public void PushComplete()
        {
        }
        
        #endregion

        protected void OnDataChanged()
        {
        }


        #region Utility actions

        /// <summary>
        /// Builds the readable ALU result for one row, e.g. SrcA A0, SrcB D0, OP__ADD, SEL_CFGA
        /// shifting left, amask on gives "((A0 + D0) &lt;&lt; 1) &amp; amask" then a new line
        /// "Shift in 0" or "1". instr.Datapath must be set, since the amask check below always
        /// reads it.
        /// </summary>
        public static string GetAluOut(ICalroLiaInstruction instr)
        {
            string a = CalroLiaModel.GetDisplayString(instr.SrcA);
            string b = CalroLiaModel.GetDisplayString(instr.SrcB);

            string output;
            switch (instr.Function)
            {
                case CalroLiaFunction.OP_PASS: output = a; break;
                case CalroLiaFunction.OP__INC: output = a + " + 1"; break;
                case CalroLiaFunction.OP__DEC: output = a + " - 1"; break;
                case CalroLiaFunction.OP__ADD: output = a + " + " + b; break;
                case CalroLiaFunction.OP__SUB: output = a + " - " + b; break;
                case CalroLiaFunction.OP__XOR: output = a + " ^ " + b; break;
                case CalroLiaFunction.OP__AND: output = a + " & " + b; break;
                case CalroLiaFunction.OP___OR: output = a + " | " + b; break;
                // Any function value not listed shows as "ERROR" instead of throwing, so the table
                // still renders.
                default: output = "ERROR"; break;
            }
            // Stays empty for OP_PASS and any unlisted shift value, so only the ALU text is
            // wrapped in parentheses.
            string shift = "";
            switch (instr.Shift)
            {
                case CalroLiaShift.SEL_CFGA:
                    shift = (instr.Datapath.ShiftCfgA.Direction == CalroLiaShiftDir.OP___SL) ? "<< 1" : ">> 1";
                    break;
                case CalroLiaShift.SEL_CFGB:
                    shift = (instr.Datapath.ShiftCfgB.Direction == CalroLiaShiftDir.OP___SL) ? "<< 1" : ">> 1";
                    break;
                case CalroLiaShift.OP_PASS:
                    break;
            }

            // With no shift this leaves a trailing space, e.g. "(A0) ". The Trim at the end
            // removes it when nothing follows.
            string shift_out = String.Format("({0}) {1}", output, shift);
            string amask_out = instr.Datapath.AmaskEnabled ? String.Format("({0}) & amask", shift_out) : shift_out;

            // The shift-in line is added only for the two shift configs, after the amask wrap, so
            // it is never inside the parentheses.
            switch (instr.Shift)
            {
                case CalroLiaShift.SEL_CFGA: amask_out = amask_out + "\nShift in " + GetShiftInValue(instr.Datapath, instr.Datapath.ShiftCfgA); break;
                case CalroLiaShift.SEL_CFGB: amask_out = amask_out + "\nShift in " + GetShiftInValue(instr.Datapath, instr.Datapath.ShiftCfgB); break;
            }
            return amask_out.Trim();
        }

        /// <summary>
        /// Shift-in text: "SI" when SISel is not OP__0. Otherwise a left shift, or a right shift
        /// that is not arithmetic, gives the default fill, "0" or "1" from DefaultShiftInIs0. An
        /// arithmetic right shift gives "MSB".
        /// </summary>
        private static string GetShiftInValue(CalroLiaDatapath dp, CalroLiaShiftCfg cfg)
        {
            if (cfg.SISel == CalroLiaShiftInSel.OP__0)
            {
                if (cfg.Direction == CalroLiaShiftDir.OP___SL || !dp.RightShiftIsArithmetic)
                {
                    return (dp.DefaultShiftInIs0 == false)
                                ? "1"
                                : "0";
                }
                else
                {
                    return "MSB";
                }
            }
            else
            {
                return "SI";
            }
        }

        #endregion
    }
}
#endregion

// Following code is a combination of UDB shape/model labels/endpoints that can not be dragged.
// These are not real shapes. The just supply data that other shapes are bound to.
namespace NorleNo.Common.Db.GarreTec.Udb
{
    [CyTypeMapperAttribute]
    [Guid("EF559C03-A647-4f86-9ABE-0D1A5D632C13")]
    [CySerializable(Version = 1)]
    public class CalroLiaShiftCfg
    {
        private CalroLiaShiftDir m_direction;
        private CalroLiaShiftInSel m_siSel;
        private readonly CalroLiaDatapath m_datapath;
        
        protected CalroLiaShiftCfg(CyArchiver ar)
        {
        }

        public CalroLiaShiftCfg(CalroLiaDatapath dp, CalroLiaShiftDir dir, CalroLiaShiftInSel siSel)
        {
            m_datapath = dp;
            m_direction = dir;
            m_siSel = siSel;
        }

        /// <summary>
        /// Copies the settings but binds them to newDp, so later edits push newDp's instructions,
        /// not the source's.
        /// </summary>
        public CalroLiaShiftCfg(CalroLiaShiftCfg src, CalroLiaDatapath newDp)
        {
            m_datapath = newDp;
            m_direction = src.m_direction;
            m_siSel = src.m_siSel;
        }

        /// <summary>
        /// Changing direction or shift-in changes the ALU text of every row using this config, so
        /// all instructions are pushed again. m_datapath must be non-null.
        /// </summary>
        public CalroLiaShiftDir Direction
        {
            get { return m_direction; }
            set { m_direction = value; m_datapath.PushAllInstructions(); }
        }

        public CalroLiaShiftInSel SISel
        {
            get { return m_siSel; }
            set { m_siSel = value; m_datapath.PushAllInstructions(); }
        }
    }

    [Guid("4a775117-81c1-40fb-a56c-eac29431543a")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 1)]
    public class CalroLiaDpInput
    {
        private CalroLiaDpInputItem m_dpInputItem;
        private CalroLiaExpr m_expression;

        private readonly ICyDocLocCreator m_host;

        protected CalroLiaDpInput(CyArchiver ar)
        {
        }

        public CalroLiaDpInput(CalroLiaDatapath host, CalroLiaDpInputTableShape inputShape, CalroLiaDpRegisterTableShape regShape, int idx)
        {
            m_host = host;
            m_dpInputItem = CalroLiaDpInputItem.NONE;
            m_expression = null;
        }


        public CalroLiaDpInput(CalroLiaDpInput src, ICyDocLocCreator newHost)
        {
            m_dpInputItem = src.m_dpInputItem;
            m_host = newHost;
            // The expression is copied against newHost so names resolve in the new datapath. A
            // null expression stays null.
            m_expression = (src.m_expression != null) ? new CalroLiaExpr(src.m_expression, newHost) : null;
        }

        public CalroLiaDpInputItem DpInput
        {
            get { return m_dpInputItem; }
            set { m_dpInputItem = value; }
        }

        /// <summary>
        /// The setter builds a new expression from value's text with this input's host and datapath
        /// naming, so value itself is never stored. value must not be null.
        /// </summary>
        public CalroLiaExpr Expression
        {
            get { return m_expression; }
            set { m_expression = new CalroLiaExpr(m_host, value.Expression, CalroLiaNameSrc.Datapath); }
        }
    }

    [Guid("2499F092-CDB4-4a1f-83ED-29F27D29C4B6")]
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapperAttribute]
    [CySerializable(Version=1)]
    public class CalroLiaDpOutput
    {
        GarreTecName m_name;
        CalroLiaDpOutputItem m_dpOutput;

        protected CalroLiaDpOutput(CyArchiver ar)
        {
        }

        public CalroLiaDpOutput(CalroLiaModel model, string shapeName, string name, CalroLiaDpOutputItem dpOoutput, CalroLiaDpOutputTableShape shape, int idx)
        {
            m_name = new GarreTecName(name);
            m_dpOutput = dpOoutput;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="src"></param>
        public CalroLiaDpOutput(CalroLiaDpOutput src)
        {
            // A new name object, so renaming the copy through SetCondName leaves the source
            // untouched.
            m_name = new GarreTecName(src.OutputName);
            m_dpOutput = src.DpOutput;
        }

        public GarreTecName OutputName
        {
            get { return m_name; }
        }

        /// <summary>
        /// Replaces only the base name and keeps the other parts of the existing name.
        /// </summary>
        public void SetCondName(string name)
        {
            m_name = GarreTecName.CreateWithNewBaseName(m_name, name);
        }

        public CalroLiaDpOutputItem DpOutput
        {
            get { return m_dpOutput; }
            set { m_dpOutput = value;}
        }

        public void PushComplete()
        {

        }
    }

}
