/*
 * Provides the shared drawing resources and two shape helpers for table shapes: fixed sizes for
 * borders, rows, padding and named columns, pens and brushes in three colour families, styles that
 * pair a family pen with one of its brushes, and five-slot style arrays that pick a style for each
 * row state. Field initializers build the pens, brushes, styles and arrays in textual order, and
 * the static constructor then fills the four StringFormat fields. The two helpers take an absolute
 * target size or location, turn it into a relative scale factor or offset, and pass it to the
 * shape's own pvt_ methods. Every member is static, so each pen, brush, style, array and
 * StringFormat is a single instance shared by all code that reads it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.UI;


namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>
    /// The static constructor below runs once, after all field initializers and before any member
    /// is first used, so callers always see the four StringFormat fields already filled in.
    /// </summary>
    internal static class CalroLiaShapes
    {
         #region Table Shape

        // Table border width constant
        public const float TABLE_BORDER_WIDTH = 1f;

        // Table row height constant
        public const float TABLE_ROW_HEIGHT = 12f;

        // Table row padding constant
        public const float TABLE_ROW_HEADER_PAD = 9f;

        // Table column caption widths
        public const float TABLE_COL_IDX_WIDTH           = 24f;
        /// <summary>
        /// Each column width is an independent constant, so equal values here are not tied together
        /// and changing one leaves the others unchanged; every width in this list is a multiple of
        /// 6.
        /// </summary>
        public const float TABLE_COL_DP_REG_NAME_WIDTH   = 84f;
        public const float TABLE_COL_DP_INP_SELECT_WIDTH = 84f;
        public const float TABLE_COL_DP_INP_EXPR_WIDTH   = 78f;
        public const float TABLE_COL_DP_REG_LOAD_WIDTH   = 84f;
        public const float TABLE_COL_DP_REG_INIT_WIDTH   = 78f;
        public const float TABLE_COL_DP_OUT_SELECT_WIDTH = 84f;
        public const float TABLE_COL_DP_OUT_NAME_WIDTH   = 78f;
        public const float TABLE_COL_DP_INSTR_ADDR_WIDTH = 36f;
        public const float TABLE_COL_DP_HELP_NAME_WIDTH  = 36f;
        public const float TABLE_COL_CR_NAME_WIDTH       = 66f;
        public const float TABLE_COL_CR_IV_WIDTH         = 36f;
        public const float TABLE_COL_CR_MODE_WIDTH       = 42f;
        public const float TABLE_COL_SR_EXPR_WIDTH       = 84f;
        public const float TABLE_COL_SR_MODE_WIDTH       = 60f;
        public const float TABLE_COL_SI_EXPR_WIDTH       = 78f;
        public const float TABLE_COL_SI_MODE_WIDTH       = 60f;
        public const float TABLE_COL_SI_MASK_WIDTH       = 24f;
        public const float TABLE_COL_SI_OUT_WIDTH        = 84f;
        public const float TABLE_COL_SI_NAME_WIDTH       = 102f;
        public const float TABLE_COL_C7_NAME_WIDTH       = 84f;
        public const float TABLE_COL_C7_EXPR_WIDTH       = 84f;
        
        // Table selection margin
        public const float TABLE_SELECTION_MARGIN = 6f;

        // Shared datapath pen
        public static readonly CyPen REG_PEN =
            new CyPen(Color.FromArgb(0x43, 0x32, 0x55), 1f);
        /// <summary>
        /// Each colour family has a pen plus normal and active brushes for name and data cells; a
        /// normal brush is opaque because the three-argument Color.FromArgb sets alpha to 255.
        /// </summary>
        public static readonly CyBrush REG_NORMAL_NAME_BRUSH =
            new CySolidBrush(Color.FromArgb(0x80, 0x64, 0xA1));
        /// <summary>
        /// The active brushes repeat the normal colour's RGB through the four-argument FromArgb
        /// with alpha 0x80, so they draw at 128 of 255 opacity and let what lies beneath show
        /// through.
        /// </summary>
        public static readonly CyBrush REG_ACTIVE_NAME_BRUSH =
            new CySolidBrush(Color.FromArgb(0x80, 0x80, 0x64, 0xA1));
        public static readonly CyBrush REG_NORMAL_DATA_BRUSH =
            new CySolidBrush(Color.FromArgb(0xB3, 0xA2, 0xC7));
        public static readonly CyBrush REG_ACTIVE_DATA_BRUSH =
            new CySolidBrush(Color.FromArgb(0x80, 0xB3, 0xA2, 0xC7));
        /// <summary>
        /// The alpha of 0xFF is written out, so this brush is fully opaque, just like one built
        /// with the three-argument form.
        /// </summary>
        public static readonly CyBrush DISABLED_BRUSH =
            new CySolidBrush(Color.FromArgb(0xFF, 0xDC, 0xDC, 0xDC));

        // Shared I/O pen
        public static readonly CyPen IO_PEN =
            new CyPen(Color.FromArgb(0x38, 0x5D, 0x80), 1f);
        public static readonly CyBrush IO_NORMAL_NAME_BRUSH =
            new CySolidBrush(Color.FromArgb(0x4F, 0x81, 0xBD));
        public static readonly CyBrush IO_ACTIVE_NAME_BRUSH =
            new CySolidBrush(Color.FromArgb(0x80, 0x4F, 0x81, 0xBD));
        public static readonly CyBrush IO_NORMAL_DATA_BRUSH =
            new CySolidBrush(Color.FromArgb(0x95, 0xB2, 0xD7));
        public static readonly CyBrush IO_ACTIVE_DATA_BRUSH =
            new CySolidBrush(Color.FromArgb(0x80, 0x95, 0xB2, 0xD7));

        // Shared Instruction cell pen
        public static readonly CyPen INSTR_PEN =
            new CyPen(Color.FromArgb(0x4F, 0x62, 0x28), 1f);
        public static readonly CyBrush INSTR_NORMAL_NAME_BRUSH =
            new CySolidBrush(Color.FromArgb(0x77, 0x93, 0x3C));
        public static readonly CyBrush INSTR_ACTIVE_NAME_BRUSH =
            new CySolidBrush(Color.FromArgb(0x80, 0x77, 0x93, 0x3C));
        public static readonly CyBrush INSTR_NORMAL_DATA_BRUSH =
            new CySolidBrush(Color.FromArgb(0x9B, 0xBB, 0x59));
        public static readonly CyBrush INSTR_ACTIVE_DATA_BRUSH =
            new CySolidBrush(Color.FromArgb(0x80, 0x9B, 0xBB, 0x59));

        // Datapath cell style for white-backed text
        public static readonly CyStyle STYLE_NONE =
            new CyStyle((CyPen)null, (CyBrush)null);
        /// <summary>
        /// The null casts pick which CyStyle constructor overload runs, here the one taking
        /// System.Drawing types so the shared framework Brushes.Black can be passed; STYLE_NONE
        /// casts to CyPen and CyBrush instead.
        /// </summary>
        public static readonly CyStyle STYLE_TEXT_BLACK =
            new CyStyle((Pen)null, Brushes.Black);
        /// <summary>
        /// Grey text is black with alpha 175 of 255, held in a SolidBrush built once here rather
        /// than a system brush.
        /// </summary>
        public static readonly CyStyle STYLE_TEXT_GREY =
            new CyStyle((Pen)null, new SolidBrush(Color.FromArgb(175, Color.Black)));
        public static readonly CyStyle STYLE_TEXT_WHITE =
            new CyStyle((Pen)null, Brushes.White);

        // Datapath cell styles for name text
        public static readonly CyStyle STYLE_REG_NORMAL_NAME =
            new CyStyle(REG_PEN, REG_NORMAL_NAME_BRUSH);
        /// <summary>
        /// These styles must stay declared after the pens and brushes they use, because static
        /// field initializers run in textual order and a field read before its own initializer
        /// still holds null.
        /// </summary>
        public static readonly CyStyle STYLE_REG_ACTIVE_NAME =
            new CyStyle(REG_PEN, REG_ACTIVE_NAME_BRUSH);
        public static readonly CyStyle STYLE_REG_NORMAL_DATA =
            new CyStyle(REG_PEN, REG_NORMAL_DATA_BRUSH);
        public static readonly CyStyle STYLE_REG_ACTIVE_DATA =
            new CyStyle(REG_PEN, REG_ACTIVE_DATA_BRUSH);

        /// <summary>
        /// The instruction styles follow the same normal and active, name and data pattern as the
        /// register styles, but use INSTR_PEN.
        /// </summary>
        public static readonly CyStyle STYLE_INSTR_NORMAL_NAME =
            new CyStyle(INSTR_PEN, INSTR_NORMAL_NAME_BRUSH);
        public static readonly CyStyle STYLE_INSTR_ACTIVE_NAME =
            new CyStyle(INSTR_PEN, INSTR_ACTIVE_NAME_BRUSH);
        public static readonly CyStyle STYLE_INSTR_NORMAL_DATA =
            new CyStyle(INSTR_PEN, INSTR_NORMAL_DATA_BRUSH);
        public static readonly CyStyle STYLE_INSTR_ACTIVE_DATA =
            new CyStyle(INSTR_PEN, INSTR_ACTIVE_DATA_BRUSH);

        /// <summary>
        /// The I/O styles do the same with IO_PEN and the I/O brushes.
        /// </summary>
        public static readonly CyStyle STYLE_IO_NORMAL_NAME =
            new CyStyle(IO_PEN, IO_NORMAL_NAME_BRUSH);
        public static readonly CyStyle STYLE_IO_ACTIVE_NAME =
            new CyStyle(IO_PEN, IO_ACTIVE_NAME_BRUSH);
        public static readonly CyStyle STYLE_IO_NORMAL_DATA =
            new CyStyle(IO_PEN, IO_NORMAL_DATA_BRUSH);
        public static readonly CyStyle STYLE_IO_ACTIVE_DATA =
            new CyStyle(IO_PEN, IO_ACTIVE_DATA_BRUSH);

        // Datapath cell styles for structured table rows
        public static readonly CyStyle[] STYLES_NONE = 
        {
            STYLE_NONE,                // Description
            STYLE_NONE,                // Data
            STYLE_NONE,                // Editing
            STYLE_NONE,                // Alternate
            STYLE_NONE,                // Disabled
        };
        /// <summary>
        /// Each style array holds exactly five entries whose slots are labelled by the trailing
        /// comments as Description, Data, Editing, Alternate and Disabled; a new array needs the
        /// same length and order so that every slot keeps its meaning.
        /// </summary>
        public static readonly CyStyle[] STYLES_TEXT_BLACK = 
        {
            STYLE_TEXT_BLACK,          // Description
            STYLE_TEXT_BLACK,          // Data
            STYLE_TEXT_BLACK,          // Editing
            STYLE_TEXT_BLACK,          // Alternate
            STYLE_TEXT_BLACK,          // Disabled
        };
        /// <summary>
        /// Grey text switches to solid black only in the Editing slot; the other four slots stay
        /// grey.
        /// </summary>
        public static readonly CyStyle[] STYLES_TEXT_GREY = 
        {
            STYLE_TEXT_GREY,          // Description
            STYLE_TEXT_GREY,          // Data
            STYLE_TEXT_BLACK,         // Editing
            STYLE_TEXT_GREY,          // Alternate
            STYLE_TEXT_GREY,          // Disabled
        };
        /// <summary>
        /// Unlike STYLES_TEXT_WHITE below, the Description slot here also uses black text, so only
        /// Data, Alternate and Disabled are white.
        /// </summary>
        public static readonly CyStyle[] STYLES_TEXT_WHITE_WITH_HIGHLIGHT = 
        {
            STYLE_TEXT_BLACK,          // Description
            STYLE_TEXT_WHITE,          // Data
            STYLE_TEXT_BLACK,          // Editing
            STYLE_TEXT_WHITE,          // Alternate
            STYLE_TEXT_WHITE,          // Disabled
        };
        /// <summary>
        /// White text everywhere except the Editing slot, which uses black.
        /// </summary>
        public static readonly CyStyle[] STYLES_TEXT_WHITE =
        {
            STYLE_TEXT_WHITE,          // Description
            STYLE_TEXT_WHITE,          // Data
            STYLE_TEXT_BLACK,          // Editing
            STYLE_TEXT_WHITE,          // Alternate
            STYLE_TEXT_WHITE,          // Disabled
        };
        /// <summary>
        /// The Editing slot holds whatever CalroLiaModel.EditingStlye returned when this class was
        /// initialized; the array keeps that reference, so a later change to that member does not
        /// reach this array. The DP_ arrays put the half-transparent active style in the
        /// Description slot and the normal style in the other three.
        /// </summary>
        public static readonly CyStyle[] STYLES_DP_REG_DATA =
        {
            STYLE_REG_ACTIVE_DATA,    // Description
            STYLE_REG_NORMAL_DATA,    // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_REG_NORMAL_DATA,    // Alternate
            STYLE_REG_NORMAL_DATA,    // Disabled
        };
        public static readonly CyStyle[] STYLES_DP_REG_NAME =
        {
            STYLE_REG_ACTIVE_NAME,    // Description
            STYLE_REG_NORMAL_NAME,    // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_REG_NORMAL_NAME,    // Alternate
            STYLE_REG_NORMAL_NAME,    // Disabled
        };
        /// <summary>
        /// Unlike STYLES_DP_REG_NAME, the non-DP arrays use the normal style in the Description
        /// slot as well, so only the Editing slot looks different.
        /// </summary>
        public static readonly CyStyle[] STYLES_REG_NAME =
        {
            STYLE_REG_NORMAL_NAME,    // Description
            STYLE_REG_NORMAL_NAME,    // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_REG_NORMAL_NAME,    // Alternate
            STYLE_REG_NORMAL_NAME,    // Disabled
        };
        public static readonly CyStyle[] STYLES_REG_DATA =
        {
            STYLE_REG_NORMAL_DATA,    // Description
            STYLE_REG_NORMAL_DATA,    // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_REG_NORMAL_DATA,    // Alternate
            STYLE_REG_NORMAL_DATA,    // Disabled
        };
        public static readonly CyStyle[] STYLES_INSTR_NAME =
        {
            STYLE_INSTR_ACTIVE_NAME,  // Description
            STYLE_INSTR_NORMAL_NAME,  // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_INSTR_NORMAL_NAME,  // Alternate
            STYLE_INSTR_NORMAL_NAME,  // Disabled
        };
        public static readonly CyStyle[] STYLES_INSTR_DATA =
        {
            STYLE_INSTR_ACTIVE_DATA,  // Description
            STYLE_INSTR_NORMAL_DATA,  // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_INSTR_NORMAL_DATA,  // Alternate
            STYLE_INSTR_NORMAL_DATA,  // Disabled
        };
        /// <summary>
        /// Same layout as the DP_ register arrays, built from the I/O styles.
        /// </summary>
        public static readonly CyStyle[] STYLES_DP_IO_NAME =
        {
            STYLE_IO_ACTIVE_NAME,     // Description
            STYLE_IO_NORMAL_NAME,     // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_IO_NORMAL_NAME,     // Alternate
            STYLE_IO_NORMAL_NAME,     // Disabled
        };
        public static readonly CyStyle[] STYLES_DP_IO_DATA =
        {
            STYLE_IO_ACTIVE_DATA,     // Description
            STYLE_IO_NORMAL_DATA,     // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_IO_NORMAL_DATA,     // Alternate
            STYLE_IO_NORMAL_DATA,     // Disabled
        };
        /// <summary>
        /// Same layout as the non-DP register arrays, built from the I/O styles.
        /// </summary>
        public static readonly CyStyle[] STYLES_IO_NAME =
        {
            STYLE_IO_NORMAL_NAME,     // Description
            STYLE_IO_NORMAL_NAME,     // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_IO_NORMAL_NAME,     // Alternate
            STYLE_IO_NORMAL_NAME,     // Disabled
        };
        public static readonly CyStyle[] STYLES_IO_DATA =
        {
            STYLE_IO_NORMAL_DATA,     // Description
            STYLE_IO_NORMAL_DATA,     // Data
            CalroLiaModel.EditingStlye,  // Editing
            STYLE_IO_NORMAL_DATA,     // Alternate
            STYLE_IO_NORMAL_DATA,     // Disabled
        };

        // Datapath text format values
        public static readonly Padding TEXT_DATA_PADDING = new Padding(2, 0, 2, 0);

        // StringFormat for table header cells
        public static readonly StringFormat TEXT_HEADER_LEFT_FORMAT;

        // StringFormat for table header cells
        public static readonly StringFormat TEXT_HEADER_CENTER_FORMAT;

        // StringFormat for table data cells
        public static readonly StringFormat TEXT_DATA_LEFT_FORMAT;

        // StringFormat for table data cells
        public static readonly StringFormat TEXT_DATA_CENTER_FORMAT;

        #endregion Table Shape

        //constructors
        static CalroLiaShapes()
        {
            // Header text is aligned horizontally to the near edge or the centre, and
            // LineAlignment Far puts it against the far vertical edge of the layout rectangle.
            TEXT_HEADER_LEFT_FORMAT = new StringFormat();
            TEXT_HEADER_LEFT_FORMAT.Alignment     = StringAlignment.Near;
            TEXT_HEADER_LEFT_FORMAT.LineAlignment = StringAlignment.Far;

            TEXT_HEADER_CENTER_FORMAT = new StringFormat();
            TEXT_HEADER_CENTER_FORMAT.Alignment     = StringAlignment.Center;
            TEXT_HEADER_CENTER_FORMAT.LineAlignment = StringAlignment.Far;

            // Data text is centred vertically, and EllipsisWord cuts overflowing text at a word
            // boundary and adds an ellipsis.
            TEXT_DATA_LEFT_FORMAT = new StringFormat();
            TEXT_DATA_LEFT_FORMAT.Alignment     = StringAlignment.Near;
            TEXT_DATA_LEFT_FORMAT.LineAlignment = StringAlignment.Center;
            TEXT_DATA_LEFT_FORMAT.Trimming      = StringTrimming.EllipsisWord;
            // LineLimit draws only lines that fit whole, so a partly visible last line in a short
            // cell is left out rather than clipped.
            TEXT_DATA_LEFT_FORMAT.FormatFlags   = StringFormatFlags.LineLimit;

            // Same trimming and line rules as the left data format, with the text centred
            // horizontally.
            TEXT_DATA_CENTER_FORMAT = new StringFormat();
            TEXT_DATA_CENTER_FORMAT.Alignment     = StringAlignment.Center;
            TEXT_DATA_CENTER_FORMAT.LineAlignment = StringAlignment.Center;
            TEXT_DATA_CENTER_FORMAT.Trimming      = StringTrimming.EllipsisWord;
            TEXT_DATA_CENTER_FORMAT.FormatFlags   = StringFormatFlags.LineLimit;
        }


        #region Helper Shapes

        #region ScaleSingleShapeTo()
        /// <summary>
        /// Scales a shape so that its EditBounds take on the given size, working through the
        /// shape's relative scaling call.
        /// </summary>
        public static void ScaleSingleShapeTo(CyShape shape, SizeF size)
        {
            // The factor is target over current; for example, an EditBounds width of 50 and a
            // target width of 100 give xScale 2, and a target of 25 gives 0.5.
            float xScale = size.Width  / shape.EditBounds.Width;
            float yScale = size.Height / shape.EditBounds.Height;
            // Float division by zero throws nothing and yields Infinity or NaN, so whenever
            // FloatEquals reports a zero extent the factor is reset to 1 and that axis stays
            // unscaled.
            if (CyBasic.FloatEquals(shape.EditBounds.Width, 0f))
                xScale = 1f;
            if (CyBasic.FloatEquals(shape.EditBounds.Height, 0f))
                yScale = 1f;
            // Scaling about shape.Location makes that point the fixed anchor, so the size changes
            // while the anchor stays where it was.
            shape.pvt_SingleScaleAt(xScale, yScale, shape.Location);
        }
        #endregion ScaleSingleShapeTo

        #region MoveSingleShapeTo()
        /// <summary>
        /// Moves a shape so that its Location becomes pt, by turning the absolute target into an
        /// offset for pvt_SingleMoveBy.
        /// </summary>
        public static void MoveSingleShapeTo(CyShape shape, PointF pt)
        {
            // The offset comes from CyShape.PointSubtract applied to the target and the current
            // Location, and pvt_SingleMoveBy then applies it.
            PointF diff = CyShape.PointSubtract(pt, shape.Location);
            shape.pvt_SingleMoveBy(diff.X, diff.Y);
        }
        #endregion MoveSingleShapeTo

        #endregion Helper Shapes
    }
}
