// Written from its caller (022's device viewer: the colour of each signal in its signal list): a cell holding a
// colour, drawn as a swatch. A click on an editable cell drops down the palette (Colors, ColorsColumnCount to a
// row) with "More Colors..." below it, which asks MoreColorsHandler for any other colour; the colour chosen
// becomes the cell's value (the table's CellValueChanged follows).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>Asks the user for a colour, starting from the one given (an error when none is chosen).</summary>
    public delegate CyRsltOrErr<Color> CyMoreColorsHandler(IWin32Window owner, Color initialColor);

    public class CyTableViewColorCell : CyTableViewCell
    {
        public CyTableViewColorCell(Color color)
        {
            SetValueSilently(color);
            Colors = new ReadOnlyCollection<Color>(new List<Color>());
            ColorsColumnCount = 1;
        }

        public Color Color
        {
            get { return Value is Color ? (Color)Value : Color.Empty; }
            set { Value = value; }
        }

        /// <summary>The colours the drop-down offers, ColorsColumnCount to a row.</summary>
        public ReadOnlyCollection<Color> Colors { get; set; }
        public int ColorsColumnCount { get; set; }
        /// <summary>Asked for a colour not in the palette; without it the drop-down offers none.</summary>
        public CyMoreColorsHandler MoreColorsHandler { get; set; }

        private static Rectangle SwatchBounds(Rectangle cell)
        {
            Rectangle r = cell;
            r.Inflate(-3, -3);
            return r;
        }

        protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            Rectangle swatch = SwatchBounds(Bounds);
            using (Brush brush = new SolidBrush(Color))
            {
                g.FillRectangle(brush, swatch);
            }
            g.DrawRectangle(Pens.Black, swatch);
        }

        public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            return new Size(32, 14) + style.Padding.Size;
        }

        protected override void OnMouseClick(CyTableViewMouseEventArgs e)
        {
            if (!ReadOnly && e.Button == MouseButtons.Left && OwningTable != null)
            {
                Rectangle client = ClientBounds();
                CreateDropDown().Show(OwningTable, new Point(client.Left, client.Bottom));
            }
        }

        /// <summary>The palette, a row of ColorsColumnCount swatches at a time, then "More Colors..." when there is a handler.</summary>
        internal ToolStripDropDown CreateDropDown()
        {
            ToolStripDropDown dropDown = new ToolStripDropDown { LayoutStyle = ToolStripLayoutStyle.Table };
            int columns = System.Math.Max(1, ColorsColumnCount);
            ((TableLayoutSettings)dropDown.LayoutSettings).ColumnCount = columns;
            foreach (Color color in Colors)
            {
                Color chosen = color;
                ToolStripButton item = new ToolStripButton { BackColor = chosen, AutoSize = false, Size = new Size(16, 16), ToolTipText = chosen.Name };
                item.Click += (s, a) => Color = chosen;
                dropDown.Items.Add(item);
            }
            if (MoreColorsHandler != null)
            {
                ToolStripButton more = new ToolStripButton("More Colors...");
                more.Click += (s, a) =>
                {
                    CyRsltOrErr<Color> result = MoreColorsHandler(OwningTable, Color);
                    if (result.IsOk)
                    {
                        Color = result.Value;
                    }
                };
                dropDown.Items.Add(more);
                ((TableLayoutSettings)dropDown.LayoutSettings).SetColumnSpan(more, columns);
            }
            return dropDown;
        }
    }

    /// <summary>A colour picker's palettes.</summary>
    public static class JalvaLortripColorPicker
    {
        /// <summary>Twenty bright colours, each well apart from the others, for telling lines of a drawing apart.</summary>
        public static readonly ReadOnlyCollection<Color> BrightColors = new ReadOnlyCollection<Color>(new[]
        {
            Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Magenta,
            Color.Cyan, Color.Gold, Color.Purple, Color.Lime, Color.DeepPink,
            Color.DodgerBlue, Color.OrangeRed, Color.SpringGreen, Color.DarkViolet, Color.Chocolate,
            Color.Teal, Color.Crimson, Color.Olive, Color.RoyalBlue, Color.HotPink,
        });
    }
}
