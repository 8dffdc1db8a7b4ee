// Written from their callers (absent from the first commit): the shapes of a UDB document's items.
// A datapath is a box with its name over four tables (instructions, inputs, registers and
// conditional outputs); the other items are boxes with their name. The UDB editor configures an
// item through its shape (ICyGdeConfigableShape<ICalroLiaShapeEditor>).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>A table of a datapath's shape: a header row over a row per entry.</summary>
    public abstract class CalroLiaTableShape : CyGdeTableShape
    {
        /// <summary>
        /// Used when the table is read back from an archive; everything it holds comes through the
        /// base.
        /// </summary>
        protected CalroLiaTableShape(CyArchiver ar) : base(ar) { }

        protected CalroLiaTableShape(CalroLiaTableShape src, ICyCloneHelper helper) : base(src, helper) { }

        /// <summary>
        /// Builds a table with one column per width and rows + 1 rows, the extra row 0 holding the
        /// header texts; the input table, for example, asks for 6 entries and gets 7 rows.
        /// </summary>
        protected CalroLiaTableShape(PointF location, float[] widths, string[] header, int rows)
            : base(location, Columns(widths), Rows(rows + 1), Header(header))
        {
            // Each cell takes the black text style in four of its five style slots and the model's
            // shared editing style in the third, so a cell edited in place shows black on a white
            // fill.
            foreach (CyShape cell in Shapes)
            {
                cell.SetAllStyles(CalroLiaShapes.STYLE_TEXT_BLACK, CalroLiaShapes.STYLE_TEXT_BLACK, CalroLiaModel.EditingStlye,
                    CalroLiaShapes.STYLE_TEXT_BLACK, CalroLiaShapes.STYLE_TEXT_BLACK, false);
            }
        }

        /// <summary>
        /// Column c gets widths[c], in the order the widths are given.
        /// </summary>
        private static IEnumerable<CyTableShapeColumnInfo> Columns(float[] widths)
        {
            foreach (float w in widths) yield return new CyTableShapeColumnInfo(w);
        }

        /// <summary>
        /// Every row, the header row included, gets the same fixed row height.
        /// </summary>
        private static IEnumerable<CyTableShapeRowInfo> Rows(int count)
        {
            for (int i = 0; i < count; i++) yield return new CyTableShapeRowInfo(CalroLiaShapes.TABLE_ROW_HEIGHT);
        }

        /// <summary>
        /// The header as a map keyed by row, then column: only row 0 is filled, and column c holds
        /// header[c], so the header has one cell per header text.
        /// </summary>
        private static Dictionary<int, Dictionary<int, CyTableShapeCell>> Header(string[] header)
        {
            var cells = new Dictionary<int, CyTableShapeCell>();
            for (int c = 0; c < header.Length; c++) cells[c] = new CyTableShapeCell(header[c]);
            return new Dictionary<int, Dictionary<int, CyTableShapeCell>> { { 0, cells } };
        }

        /// <summary>Shows the texts in the entry's row (row 0 is the first entry, under the header).</summary>
        protected void SetRow(int row, params string[] texts)
        {
            // Texts beyond the table's column count are dropped. Fewer texts leave the rest of the
            // row as it was, and a null text shows as empty.
            for (int c = 0; c < texts.Length && c < ColumnCount; c++)
            {
                // GetCell takes the column first and the row second; the + 1 skips the header row,
                // so entry 0 is table row 1.
                CyCellShape cell = GetCell(c, row + 1);
                if (cell != null)
                {
                    cell.JamDisplayText(texts[c] ?? string.Empty);
                }
            }
        }

        /// <summary>The text shown in the entry's row and column.</summary>
        public string GetText(int row, int column)
        {
            // Same column-then-row order and header offset as SetRow; null when no cell is there.
            CyCellShape cell = GetCell(column, row + 1);
            return cell == null ? null : cell.Text;
        }
    }

    [CyTypeMapper]
    [Guid("2C7E4A91-5B3D-4F6A-8E1C-9D0B7A3F5E21")]
    [CySerializable(Version = 1)]
    public class CalroLiaDpInstrTableShape : CalroLiaTableShape
    {
        /// <summary>The header and the address of each of the eight instructions.</summary>
        public static readonly string[] ADDR = { "Addr", "000", "001", "010", "011", "100", "101", "110", "111" };

        protected CalroLiaDpInstrTableShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaDpInstrTableShape(CalroLiaDpInstrTableShape src, ICyCloneHelper helper) : base(src, helper) { }

        /// <summary>
        /// Two columns: the address and an ALU column three register-name widths wide. The header's
        /// first text is ADDR[0], with NUM_INSTRUCTIONS entries under it.
        /// </summary>
        public CalroLiaDpInstrTableShape(PointF location)
            : base(location, new[] { CalroLiaShapes.TABLE_COL_DP_INSTR_ADDR_WIDTH, 3 * CalroLiaShapes.TABLE_COL_DP_REG_NAME_WIDTH },
                new[] { ADDR[0], "ALU" }, CalroLiaDatapath.NUM_INSTRUCTIONS)
        {
        }

        /// <summary>
        /// Makes the copy through the copying constructor, which hands the helper down to the base.
        /// </summary>
        [CyClonerV2(CallFixup = false)]
        private CalroLiaDpInstrTableShape Cloner(ICyCloneHelper helper) { return new CalroLiaDpInstrTableShape(this, helper); }

        public void UpdateRow(CalroLiaInstruction instr, int row)
        {
            // Entry r shows ADDR[r + 1], because ADDR[0] is the header text, so entry 0 shows 000
            // and entry 7 shows 111. Line breaks in the ALU text become spaces, which keeps the
            // entry on one line.
            SetRow(row, ADDR[row + 1], CalroLiaInstruction.GetAluOut(instr).Replace(Environment.NewLine, " "));
        }
    }

    [CyTypeMapper]
    [Guid("8A1D3F52-6C4E-4B7A-9F2D-0E1C8B4A6D32")]
    [CySerializable(Version = 1)]
    public class CalroLiaDpInputTableShape : CalroLiaTableShape
    {
        protected CalroLiaDpInputTableShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaDpInputTableShape(CalroLiaDpInputTableShape src, ICyCloneHelper helper) : base(src, helper) { }

        /// <summary>
        /// Six entries, each an input's display name beside its expression.
        /// </summary>
        public CalroLiaDpInputTableShape(PointF location)
            : base(location, new[] { CalroLiaShapes.TABLE_COL_DP_INP_SELECT_WIDTH, CalroLiaShapes.TABLE_COL_DP_INP_EXPR_WIDTH },
                new[] { "Input", "Expression" }, 6)
        {
        }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaDpInputTableShape Cloner(ICyCloneHelper helper) { return new CalroLiaDpInputTableShape(this, helper); }

        public void UpdateRow(CalroLiaDpInput input, int row)
        {
            // An input with no expression object shows an empty second column.
            SetRow(row, CyEnumDisplayNameAttribute.GetDisplayName(input.DpInput), input.Expression == null ? string.Empty : input.Expression.Expression);
        }
    }

    [CyTypeMapper]
    [Guid("4E2B6C73-7D5F-4C8B-A03E-1F2D9C5B7E43")]
    [CySerializable(Version = 1)]
    public class CalroLiaDpRegisterTableShape : CalroLiaTableShape
    {
        protected CalroLiaDpRegisterTableShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaDpRegisterTableShape(CalroLiaDpRegisterTableShape src, ICyCloneHelper helper) : base(src, helper) { }

        /// <summary>
        /// Four entries, one for each register that UpdateRegisters writes.
        /// </summary>
        public CalroLiaDpRegisterTableShape(PointF location)
            : base(location, new[] { CalroLiaShapes.TABLE_COL_DP_REG_NAME_WIDTH, CalroLiaShapes.TABLE_COL_DP_REG_INIT_WIDTH },
                new[] { "Register", "Initial value" }, 4)
        {
        }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaDpRegisterTableShape Cloner(ICyCloneHelper helper) { return new CalroLiaDpRegisterTableShape(this, helper); }

        /// <summary>Shows the initial values of the datapath's A0, A1, D0 and D1.</summary>
        public void UpdateRegisters(CalroLiaDatapath dp)
        {
            // The register names come from these calls, not from the header, and the order A0, A1,
            // D0, D1 is fixed here.
            SetRow(0, "A0", dp.A0InitValueExpr);
            SetRow(1, "A1", dp.A1InitValueExpr);
            SetRow(2, "D0", dp.D0InitValueExpr);
            SetRow(3, "D1", dp.D1InitValueExpr);
        }
    }

    [CyTypeMapper]
    [Guid("6F3C8D94-8E6A-4D9C-B14F-2A3E0D6C8F54")]
    [CySerializable(Version = 1)]
    public class CalroLiaDpOutputTableShape : CalroLiaTableShape
    {
        protected CalroLiaDpOutputTableShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaDpOutputTableShape(CalroLiaDpOutputTableShape src, ICyCloneHelper helper) : base(src, helper) { }

        /// <summary>
        /// Six entries, each an output's selector beside its name.
        /// </summary>
        public CalroLiaDpOutputTableShape(PointF location)
            : base(location, new[] { CalroLiaShapes.TABLE_COL_DP_OUT_SELECT_WIDTH, CalroLiaShapes.TABLE_COL_DP_OUT_NAME_WIDTH },
                new[] { "Output", "Name" }, 6)
        {
        }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaDpOutputTableShape Cloner(ICyCloneHelper helper) { return new CalroLiaDpOutputTableShape(this, helper); }

        public void UpdateRow(CalroLiaDpOutput output, int row)
        {
            // An output whose selector is UNDEFINED shows a blank row in both columns. Any other
            // output shows its selector's display name and the base of its output name.
            bool used = output.DpOutput != CalroLiaDpOutputItem.UNDEFINED;
            SetRow(row, used ? CyEnumDisplayNameAttribute.GetDisplayName(output.DpOutput) : string.Empty, used ? output.OutputName.BaseName : string.Empty);
        }
    }

    /// <summary>An item's shape: a box with the item's name; the UDB editor configures the item through it.</summary>
    public abstract class CalroLiaBoxShape : CyGdeCompositeShape, ICyGdeConfigableShape<ICalroLiaShapeEditor>
    {

        protected CalroLiaBoxShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaBoxShape(CalroLiaBoxShape src, ICyCloneHelper helper) : base(src, helper) { }

        /// <summary>
        /// This constructor puts the frame rectangle at index 0 and the name annotation at index 1,
        /// followed by the given parts. The members below rely on that order: Shapes[1] holds the
        /// name, and a datapath's tables start at Shapes[2].
        /// </summary>
        protected CalroLiaBoxShape(RectangleF bounds, params CyShape[] parts)
            : base(Parts(bounds, parts))
        {
            // Index 0 is the frame rectangle from Parts, drawn in the register's normal style in
            // four slots and in the editing style while it is edited in place.
            Shapes[0].SetAllStyles(CalroLiaShapes.STYLE_REG_NORMAL_DATA, CalroLiaShapes.STYLE_REG_NORMAL_DATA, CalroLiaModel.EditingStlye,
                CalroLiaShapes.STYLE_REG_NORMAL_DATA, CalroLiaShapes.STYLE_REG_NORMAL_DATA, false);
            // Index 1 is the name annotation, which gets the same black text styles as the table
            // cells.
            Shapes[1].SetAllStyles(CalroLiaShapes.STYLE_TEXT_BLACK, CalroLiaShapes.STYLE_TEXT_BLACK, CalroLiaModel.EditingStlye,
                CalroLiaShapes.STYLE_TEXT_BLACK, CalroLiaShapes.STYLE_TEXT_BLACK, false);
        }

        /// <summary>
        /// The annotation sits 3 right of and 2 below the box's top-left corner, in an 8-point
        /// sans-serif font. Its text stays empty until RefreshName fills it.
        /// </summary>
        private static CyShape[] Parts(RectangleF bounds, CyShape[] parts)
        {
            var all = new List<CyShape> { new CyGdeRectangleShape(bounds),
                new CyAnnotation(string.Empty, new PointF(bounds.X + 3, bounds.Y + 2), new Font(FontFamily.GenericSansSerif, 8), new StringFormat()) };
            all.AddRange(parts);
            return all.ToArray();
        }

        /// <summary>
        /// Marked non-serializable, so it is not written with the shape. It starts empty and holds
        /// whatever SetInstName gave last.
        /// </summary>
        [CyNonSerializable]
        private GarreTecName m_instName = new GarreTecName(string.Empty);

        /// <summary>Shows the item's name.</summary>
        public void RefreshName(string name)
        {
            ((CyAnnotation)Shapes[1]).JamDisplayText(name);
        }

        public GarreTecName InstName
        {
            get { return m_instName; }
        }

        /// <summary>
        /// Replaces the name object instead of changing it; nothing shown changes until
        /// PushComplete or RefreshName runs.
        /// </summary>
        public void SetInstName(string name)
        {
            m_instName = new GarreTecName(name);
        }

        /// <summary>Shows the name taken last, with the summary of the settings.</summary>
        public virtual void PushComplete()
        {
            // The base shows the name alone. The register, counter, state and transition shapes
            // override this to show their own text.
            RefreshName(m_instName.BaseName);
        }

        /// <summary>The item the shape draws.</summary>
        protected T Item<T>() where T : class
        {
            // The item is read from the shape's Tag. The result is null when the tag is empty or
            // holds another type, and each Configure hands that result to the editor as it is.
            return Tag as T;
        }

        /// <summary>
        /// Each subclass hands its item to the editor's matching edit method.
        /// </summary>
        public abstract CyErr Configure(ICalroLiaShapeEditor shapeEditor);
    }

    [CyTypeMapper]
    [Guid("9A4D1E05-9F7B-4EAD-C25A-3B4F1E7D9A65")]
    [CySerializable(Version = 1)]
    public class CalroLiaDatapathShape : CalroLiaBoxShape
    {
        protected CalroLiaDatapathShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaDatapathShape(CalroLiaDatapathShape src, ICyCloneHelper helper) : base(src, helper) { }

        /// <summary>
        /// The box is 342 wide and 30 + 21 row heights tall. The instruction table (8 entries plus
        /// header) starts 18 below the top. The input and register tables sit side by side at 24 +
        /// 9 rows, at x + 6 and x + 174. The output table sits under the register table (4 entries
        /// plus header) at 30 + 14 rows, and its 7 rows end exactly at the box's bottom.
        /// </summary>
        public CalroLiaDatapathShape(PointF location)
            : base(new RectangleF(location.X, location.Y, 342, 30 + 21 * CalroLiaShapes.TABLE_ROW_HEIGHT),
                new CalroLiaDpInstrTableShape(new PointF(location.X + 6, location.Y + 18)),
                new CalroLiaDpInputTableShape(new PointF(location.X + 6, location.Y + 24 + 9 * CalroLiaShapes.TABLE_ROW_HEIGHT)),
                new CalroLiaDpRegisterTableShape(new PointF(location.X + 174, location.Y + 24 + 9 * CalroLiaShapes.TABLE_ROW_HEIGHT)),
                new CalroLiaDpOutputTableShape(new PointF(location.X + 174, location.Y + 30 + 14 * CalroLiaShapes.TABLE_ROW_HEIGHT)))
        {
        }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaDatapathShape Cloner(ICyCloneHelper helper) { return new CalroLiaDatapathShape(this, helper); }

        /// <summary>
        /// These casts depend on the order of the parts given to the constructor, after the frame
        /// at 0 and the name at 1.
        /// </summary>
        public CalroLiaDpInstrTableShape Instructions { get { return (CalroLiaDpInstrTableShape)Shapes[2]; } }
        public CalroLiaDpInputTableShape Inputs { get { return (CalroLiaDpInputTableShape)Shapes[3]; } }
        public CalroLiaDpRegisterTableShape Registers { get { return (CalroLiaDpRegisterTableShape)Shapes[4]; } }
        public CalroLiaDpOutputTableShape Outputs { get { return (CalroLiaDpOutputTableShape)Shapes[5]; } }

        /// <summary>
        /// Shows the datapath's own name, not the shape's InstName.
        /// </summary>
        public void RefreshName(CalroLiaDatapath dp)
        {
            RefreshName(dp.InstName.BaseName);
        }

        /// <summary>Shows the datapath's name and tables.</summary>
        public void RefreshData()
        {
            // Nothing is refreshed when the tag holds no datapath.
            CalroLiaDatapath dp = Item<CalroLiaDatapath>();
            if (dp != null)
            {
                RefreshName(dp);
                // The name is shown first; the datapath's own push then fills the rest.
                dp.PushEverythingToShapes();
            }
        }

        public override CyErr Configure(ICalroLiaShapeEditor shapeEditor)
        {
            // Returns OK whatever the editor does, and passes the datapath straight from the tag.
            shapeEditor.EditDatapathReg(Item<CalroLiaDatapath>());
            return CyErr.OK;
        }
    }

    /// <summary>A register's shape: its name and the names of its bits.</summary>
    public abstract class CalroLiaRegShape<TBit> : CalroLiaBoxShape, ICalroLiaCtrlStatReg<TBit>
    {
        /// <summary>
        /// The bits are held in memory only and are not archived with the shape.
        /// </summary>
        [CyNonSerializable]
        private List<TBit> m_bits = new List<TBit>();

        protected CalroLiaRegShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaRegShape(CalroLiaRegShape<TBit> src, ICyCloneHelper helper) : base(src, helper) { }
        protected CalroLiaRegShape(RectangleF bounds) : base(bounds) { }

        /// <summary>
        /// A null list counts as no bits, just as Bits reads it as an empty list.
        /// </summary>
        public int BitCount { get { return m_bits == null ? 0 : m_bits.Count; } }
        public IEnumerable<TBit> Bits { get { return m_bits ?? new List<TBit>(); } }

        /// <summary>
        /// Copies the bits into a new list, so later changes to the caller's collection do not
        /// reach the shape.
        /// </summary>
        public void SetAllBits(IEnumerable<TBit> bits, int count)
        {
            m_bits = new List<TBit>(bits);
        }

        public override void PushComplete()
        {
            // A register named Ctrl with 8 bits, for example, shows "Ctrl (8 bits)".
            RefreshName(string.Format("{0} ({1} bits)", InstName.BaseName, BitCount));
        }
    }

    [CyTypeMapper]
    [Guid("B15E2F16-A08C-4FBE-D36B-4C5A2F8E0B76")]
    [CySerializable(Version = 1)]
    public class CalroLiaCount7Shape : CalroLiaBoxShape, ICalroLiaCount7
    {
        /// <summary>
        /// This alias and the expressions below are the counter's settings as last pushed. None of
        /// them is archived with the shape.
        /// </summary>
        [CyNonSerializable]
        private GarreTecName m_tcAlias = new GarreTecName(string.Empty);

        [field: CyNonSerializable]
        public string ResetExpression { get; set; }
        [field: CyNonSerializable]
        public string EnableExpression { get; set; }
        [field: CyNonSerializable]
        public string LoadExpression { get; set; }
        [field: CyNonSerializable]
        public string PeriodValueExpr { get; set; }
        public GarreTecName TcAlias { get { return m_tcAlias; } }

        public void SetTcAlias(string tcAlias)
        {
            m_tcAlias = new GarreTecName(tcAlias);
        }

        public override void PushComplete()
        {
            // Shows, for example, "Count7_1 (period 127)", with the period text as typed. A null
            // period leaves the parentheses empty.
            RefreshName(string.Format("{0} (period {1})", InstName.BaseName, PeriodValueExpr));
        }

        protected CalroLiaCount7Shape(CyArchiver ar) : base(ar) { }
        protected CalroLiaCount7Shape(CalroLiaCount7Shape src, ICyCloneHelper helper) : base(src, helper) { }
        /// <summary>
        /// As wide as the counter's name and expression columns together, and 48 high.
        /// </summary>
        public CalroLiaCount7Shape(PointF location) : base(new RectangleF(location, new SizeF(CalroLiaShapes.TABLE_COL_C7_NAME_WIDTH + CalroLiaShapes.TABLE_COL_C7_EXPR_WIDTH, 48))) { }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaCount7Shape Cloner(ICyCloneHelper helper) { return new CalroLiaCount7Shape(this, helper); }

        public override CyErr Configure(ICalroLiaShapeEditor shapeEditor)
        {
            shapeEditor.EditCount7(Item<CalroLiaCount7>());
            return CyErr.OK;
        }
    }

    [CyTypeMapper]
    [Guid("C26F3A27-B19D-40CF-E47C-5D6B3A9F1C87")]
    [CySerializable(Version = 1)]
    public class CalroLiaControlRegShape : CalroLiaRegShape<CalroLiaControlBit>, ICalroLiaControlReg
    {
        protected CalroLiaControlRegShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaControlRegShape(CalroLiaControlRegShape src, ICyCloneHelper helper) : base(src, helper) { }
        /// <summary>
        /// Three control-register name columns wide and 48 high; the status register below is two
        /// expression columns wide instead.
        /// </summary>
        public CalroLiaControlRegShape(PointF location) : base(new RectangleF(location, new SizeF(3 * CalroLiaShapes.TABLE_COL_CR_NAME_WIDTH, 48))) { }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaControlRegShape Cloner(ICyCloneHelper helper) { return new CalroLiaControlRegShape(this, helper); }

        public override CyErr Configure(ICalroLiaShapeEditor shapeEditor)
        {
            shapeEditor.EditControlReg(Item<CalroLiaControlReg>());
            return CyErr.OK;
        }
    }

    [CyTypeMapper]
    [Guid("D37A4B38-C2AE-41D0-F58D-6E7C4BA02D98")]
    [CySerializable(Version = 1)]
    public class CalroLiaStatusRegShape : CalroLiaRegShape<CalroLiaStatusBit>, ICalroLiaStatusReg
    {
        protected CalroLiaStatusRegShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaStatusRegShape(CalroLiaStatusRegShape src, ICyCloneHelper helper) : base(src, helper) { }
        public CalroLiaStatusRegShape(PointF location) : base(new RectangleF(location, new SizeF(2 * CalroLiaShapes.TABLE_COL_SR_EXPR_WIDTH, 48))) { }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaStatusRegShape Cloner(ICyCloneHelper helper) { return new CalroLiaStatusRegShape(this, helper); }

        public override CyErr Configure(ICalroLiaShapeEditor shapeEditor)
        {
            shapeEditor.EditStatusReg(Item<CalroLiaStatusReg>());
            return CyErr.OK;
        }
    }

    [CyTypeMapper]
    [Guid("E48B5C49-D3BF-42E1-069E-7F8D5CB13EA9")]
    [CySerializable(Version = 1)]
    public class CalroLiaStatusIntRegShape : CalroLiaRegShape<CalroLiaStatusIntBit>, ICalroLiaStatusIntReg
    {
        /// <summary>
        /// Like the bits, the interrupt alias is kept only in memory and replaced whole by
        /// SetInterruptAlias.
        /// </summary>
        [CyNonSerializable]
        private GarreTecName m_interruptAlias = new GarreTecName(string.Empty);

        public GarreTecName InterruptAlias { get { return m_interruptAlias; } }

        public void SetInterruptAlias(string name)
        {
            m_interruptAlias = new GarreTecName(name);
        }

        protected CalroLiaStatusIntRegShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaStatusIntRegShape(CalroLiaStatusIntRegShape src, ICyCloneHelper helper) : base(src, helper) { }
        /// <summary>
        /// As wide as the status-interrupt name and expression columns together, and 48 high.
        /// </summary>
        public CalroLiaStatusIntRegShape(PointF location) : base(new RectangleF(location, new SizeF(CalroLiaShapes.TABLE_COL_SI_NAME_WIDTH + CalroLiaShapes.TABLE_COL_SI_EXPR_WIDTH, 48))) { }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaStatusIntRegShape Cloner(ICyCloneHelper helper) { return new CalroLiaStatusIntRegShape(this, helper); }

        public override CyErr Configure(ICalroLiaShapeEditor shapeEditor)
        {
            shapeEditor.EditStatusIntReg(Item<CalroLiaStatusIntReg>());
            return CyErr.OK;
        }
    }

    [CyTypeMapper]
    [Guid("F59C6D5A-E4C0-43F2-17AF-809E6DC24FBA")]
    [CySerializable(Version = 1)]
    public class CalroLiaFsmStateShape : CalroLiaBoxShape, ICalroLiaFsmState
    {
        /// <summary>
        /// All of the state's settings are held in memory only, and each Set method replaces its
        /// field with a new object or list.
        /// </summary>
        [CyNonSerializable] private GarreTecName m_stateName = new GarreTecName(string.Empty);
        [CyNonSerializable] private GarreTecName m_userMachineName = new GarreTecName(string.Empty);
        [CyNonSerializable] private GarreTecName m_derivedMachineName = new GarreTecName(string.Empty);
        [CyNonSerializable] private List<CalroLiaNamedExpr> m_exprs = new List<CalroLiaNamedExpr>();
        [CyNonSerializable] private List<string> m_outbound = new List<string>();

        public GarreTecName StateName { get { return m_stateName; } }
        public void SetStateName(string name) { m_stateName = new GarreTecName(name); }
        [field: CyNonSerializable] public string UniqueId { get; set; }
        [field: CyNonSerializable] public bool IsStartState { get; set; }
        public GarreTecName UserMachineName { get { return m_userMachineName; } }
        public void SetUserMachineName(string name) { m_userMachineName = new GarreTecName(name); }
        public GarreTecName DerivedMachineName { get { return m_derivedMachineName; } }
        public void SetDerivedMachineName(string name) { m_derivedMachineName = new GarreTecName(name); }
        [field: CyNonSerializable] public CalroLiaExpr ResetCondition { get; set; }
        /// <summary>
        /// A null list reads as empty here and as a count of zero below.
        /// </summary>
        public IEnumerable<CalroLiaNamedExpr> Expressions { get { return m_exprs ?? new List<CalroLiaNamedExpr>(); } }
        public int ExpressionCount { get { return m_exprs == null ? 0 : m_exprs.Count; } }
        /// <summary>
        /// Copies the given expressions, so the caller's collection can change afterwards without
        /// effect.
        /// </summary>
        public void SetExpressions(IEnumerable<CalroLiaNamedExpr> exprs) { m_exprs = new List<CalroLiaNamedExpr>(exprs); }
        [field: CyNonSerializable] public string EncodingExpr { get; set; }
        /// <summary>
        /// The ids in the order SetOutboundTransitionOrder last gave them; empty when none were
        /// given.
        /// </summary>
        public IEnumerable<string> OutboundTransitionIdsInOrder { get { return m_outbound ?? new List<string>(); } }
        public void SetOutboundTransitionOrder(IEnumerable<string> ids) { m_outbound = new List<string>(ids); }
        [field: CyNonSerializable] public bool ShowAssignments { get; set; }

        public override void PushComplete()
        {
            // A state shows its state name, not InstName.
            RefreshName(m_stateName.BaseName);
        }

        protected CalroLiaFsmStateShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaFsmStateShape(CalroLiaFsmStateShape src, ICyCloneHelper helper) : base(src, helper) { }
        /// <summary>
        /// A fixed box 96 wide and 36 high.
        /// </summary>
        public CalroLiaFsmStateShape(PointF location) : base(new RectangleF(location, new SizeF(96, 36))) { }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaFsmStateShape Cloner(ICyCloneHelper helper) { return new CalroLiaFsmStateShape(this, helper); }

        public override CyErr Configure(ICalroLiaShapeEditor shapeEditor)
        {
            shapeEditor.EditFsmState(Item<CalroLiaFsmState>());
            return CyErr.OK;
        }
    }

    [CyTypeMapper]
    [Guid("06AD7E6B-F5D1-4403-28B0-91AF7ED35ACB")]
    [CySerializable(Version = 1)]
    public class CalroLiaFsmTransitionShape : CalroLiaBoxShape, ICalroLiaTransition
    {
        [CyNonSerializable] private List<CalroLiaNamedExpr> m_exprs = new List<CalroLiaNamedExpr>();

        [field: CyNonSerializable] public CalroLiaExpr Transition { get; set; }
        public int ExpressionCount { get { return m_exprs == null ? 0 : m_exprs.Count; } }
        public IEnumerable<CalroLiaNamedExpr> Expressions { get { return m_exprs ?? new List<CalroLiaNamedExpr>(); } }
        public void SetExpressions(IEnumerable<CalroLiaNamedExpr> exprs) { m_exprs = new List<CalroLiaNamedExpr>(exprs); }

        public override void PushComplete()
        {
            // A transition shows its condition's text in place of a name, and nothing when it has
            // no condition.
            RefreshName(Transition == null ? string.Empty : Transition.Expression);
        }

        protected CalroLiaFsmTransitionShape(CyArchiver ar) : base(ar) { }
        protected CalroLiaFsmTransitionShape(CalroLiaFsmTransitionShape src, ICyCloneHelper helper) : base(src, helper) { }
        /// <summary>
        /// A fixed box 96 wide and 18 high, a single line of text.
        /// </summary>
        public CalroLiaFsmTransitionShape(PointF location) : base(new RectangleF(location, new SizeF(96, 18))) { }

        [CyClonerV2(CallFixup = false)]
        private CalroLiaFsmTransitionShape Cloner(ICyCloneHelper helper) { return new CalroLiaFsmTransitionShape(this, helper); }

        public override CyErr Configure(ICalroLiaShapeEditor shapeEditor)
        {
            // Like every Configure here, returns OK and passes the item from the tag as it is,
            // possibly null.
            shapeEditor.EditFsmTransition(Item<CalroLiaFsmTransition>());
            return CyErr.OK;
        }
    }
}
