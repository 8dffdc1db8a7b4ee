using System.Drawing;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

namespace LIN_v1_30
{
    /// <summary>
    /// Marks a span with a dotted square border in the given colour (red by default), Arial 10 dark
    /// magenta text on translucent yellow, and a yellow circle in the margin.
    /// </summary>
    public class CyTextEditorSpanIndicatorLineToken : SpanIndicator
    {
        private Color color;

        public CyTextEditorSpanIndicatorLineToken() : this(Color.Red) 
        {
        }

        /// <summary>
        /// All three indicators pass the same name, "Custom", to SpanIndicator.
        /// </summary>
        public CyTextEditorSpanIndicatorLineToken(Color color) : base("Custom")
        {
            this.color = color;
        }

        /// <summary>
        /// Applies the adornments for this indicator's highlighting style to the specified resolver.
        /// </summary>
        /// <param name="resolver">A <see cref="HighlightingStyleResolver"/>.</param>
        protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
        {
            resolver.ApplyBorder(this.color, HighlightingStyleLineStyle.Dot, HighlightingStyleBorderCornerStyle.Square);
        }

        /// <summary>
        /// Applies the colors for this indicator's highlighting style to the specified resolver.
        /// </summary>
        /// <param name="resolver">A <see cref="HighlightingStyleResolver"/>.</param>
        protected override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            // Alpha 200 of 255 leaves the fill about 78% opaque, so line colours set by the
            // control still show faintly underneath.
            resolver.SetBackColor(Color.FromArgb(200, Color.Yellow));
            resolver.SetForeColor(Color.DarkMagenta);
        }

        /// <summary>
        /// Applies the font for this indicator's highlighting style to the specified resolver.
        /// </summary>
        /// <param name="resolver">A <see cref="HighlightingStyleResolver"/>.</param>
        protected override void ApplyHighlightingStyleFont(HighlightingStyleResolver resolver)
        {
            resolver.SetFontFamilyName("Arial");
            resolver.SetFontSize(10);
        }

        /// <summary>
        /// Callback for <see cref="GutterMarginMarker"/> instances to draw their custom glyph.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
        /// <param name="bounds">The <see cref="Rectangle"/> in which to draw the glyph.</param>
        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            // Shrinking by 1 pixel on each side keeps the black outline inside the margin cell,
            // e.g. 12x12 at (0,0) becomes 10x10 at (1,1).
            bounds.Inflate(-1, -1);
            e.Graphics.FillEllipse(Brushes.Yellow, bounds);
            e.Graphics.DrawEllipse(Pens.Black, bounds);
            bounds.Inflate(-3, -3);
        }

        /// <summary>
        /// Gets whether the indicator has a font change.
        /// </summary>
        public override bool HasFontChange
        {
            // This must return true or ApplyHighlightingStyleFont is not applied.
            get { return true; }
        }

        /// <summary>
        /// Gets whether the indicator has a glyph.
        /// </summary>
        public override bool HasGlyph
        {
            // This must return true for DrawGlyph to be called for margin markers.
            get { return true; }
        }
    }

    /// <summary>
    /// Adds only the margin glyph. It sets no border, colours or font of its own.
    /// </summary>
    public class CyTextEditorSpanIndicatorLine : SpanIndicator
    {
        private Color color;

        public CyTextEditorSpanIndicatorLine() : this(Color.Red) 
        {
        }

        public CyTextEditorSpanIndicatorLine(Color color) : base("Custom")
        {
            this.color = color;
        }

        /// <summary>
        /// Callback for <see cref="GutterMarginMarker"/> instances to draw their custom glyph.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
        /// <param name="bounds">The <see cref="Rectangle"/> in which to draw the glyph.</param>
        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            bounds.Inflate(-1, -1);
            e.Graphics.FillEllipse(Brushes.Yellow, bounds);
            e.Graphics.DrawEllipse(Pens.Black, bounds);
            bounds.Inflate(-3, -3);
        }

        /// <summary>
        /// Gets whether the indicator has a font change.
        /// </summary>
        public override bool HasFontChange
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the indicator has a glyph.
        /// </summary>
        public override bool HasGlyph
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Uses the same text styling as CyTextEditorSpanIndicatorLineToken, but its glyph is drawn by
    /// SpanIndicator itself.
    /// </summary>
    public class CyTextEditorSpanIndicatorToken : SpanIndicator
    {
        private Color color;

        public CyTextEditorSpanIndicatorToken() : this(Color.Red) 
        {
        }

        public CyTextEditorSpanIndicatorToken(Color color) : base("Custom")
        {
            this.color = color;
        }

        /// <summary>
        /// Applies the adornments for this indicator's highlighting style to the specified resolver.
        /// </summary>
        /// <param name="resolver">A <see cref="HighlightingStyleResolver"/>.</param>
        protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
        {
            resolver.ApplyBorder(this.color, HighlightingStyleLineStyle.Dot, HighlightingStyleBorderCornerStyle.Square);
        }

        /// <summary>
        /// Applies the colors for this indicator's highlighting style to the specified resolver.
        /// </summary>
        /// <param name="resolver">A <see cref="HighlightingStyleResolver"/>.</param>
        protected override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            resolver.SetBackColor(Color.FromArgb(200, Color.Yellow));
            resolver.SetForeColor(Color.DarkMagenta);
        }

        /// <summary>
        /// Applies the font for this indicator's highlighting style to the specified resolver.
        /// </summary>
        /// <param name="resolver">A <see cref="HighlightingStyleResolver"/>.</param>
        protected override void ApplyHighlightingStyleFont(HighlightingStyleResolver resolver)
        {
            resolver.SetFontFamilyName("Arial");
            resolver.SetFontSize(10);
        }

        /// <summary>
        /// Gets whether the indicator has a font change.
        /// </summary>
        public override bool HasFontChange
        {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the indicator has a glyph.
        /// </summary>
        public override bool HasGlyph
        {
            get { return true; }
        }
    }
}
