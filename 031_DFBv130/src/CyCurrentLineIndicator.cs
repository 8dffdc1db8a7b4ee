/*
 * A SyntaxEditor span indicator that fills its span with one back color, outlines it in that same
 * color, and draws its name as a glyph. The constructor sets the fill color and the name. It also
 * builds the font and the header-color brush, which are used only when the glyph is drawn.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing;
using ActiproSoftware.SyntaxEditor;
using DFB_v1_30.Asm;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace DFB_v1_30
{
    public class CyCurrentLineIndicator : SpanIndicator
    {
        public CyCurrentLineIndicator(string name, Color backColor, Color headerColor) : base(name)
        {
            BackColor = backColor;
            m_font = new Font("Arial", 12, FontStyle.Bold);
            m_brush = new SolidBrush(headerColor);
            m_name = name;
        }

        protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
        {
            Color fcolor = BackColor;
            // The border takes BackColor rather than a separate color, so the outline blends into
            // the fill.
            resolver.ApplyBorder(fcolor, HighlightingStyleLineStyle.Default, HighlightingStyleBorderCornerStyle.Square);
        }

        protected override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            resolver.SetBackColor(BackColor);
            // The constructor never assigns ForeColor, so it stays Color.Empty until a caller sets
            // it.
            resolver.SetForeColor(ForeColor);
        }

        public static string DefaultName { get; private set; }

        public bool Enabled { get; set; }

        public override bool HasFontChange { get { return true; } }

        public override bool HasGlyph { get { return true; } }

        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }

        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            // The constructor's name is written in the bold 12-point Arial font and laid out
            // inside the glyph bounds.
            e.Graphics.DrawString(m_name, m_font, m_brush, bounds);
        }

        public string m_name;
        Font m_font;
        public Brush m_brush;
    }
}
