using System.Drawing;

namespace NorleNo.Toolkit.TableView_v1
{
    /// <summary>
    /// Look of a CyTableView element. A value left unset (Color.Empty, an alignment never
    /// assigned) is taken from the next style out: cell, then row, then column, then the
    /// table's default style.
    /// </summary>
    public class CyTableViewStyle
    {
        private StringAlignment? m_alignment;
        private CyTableViewBorderSides? m_borderSides;

        public CyTableViewStyle()
        {
            ShowDisabledOnReadonly = true;
        }

        public CyTableViewStyle(CyTableViewStyle style) : this()
        {
            if (style == null) return;
            BackColor = style.BackColor;
            ShowDisabledOnReadonly = style.ShowDisabledOnReadonly;
            m_alignment = style.m_alignment;
            m_borderSides = style.m_borderSides;
        }

        public Color BackColor { get; set; }

        /// <summary>
        /// The text color the table paints a cell's contents in.
        /// </summary>
        internal Color ForeColor { get; set; }

        /// <summary>
        /// Whether a read-only element is painted in the disabled (gray) text color.
        /// </summary>
        public bool ShowDisabledOnReadonly { get; set; }

        /// <summary>
        /// Horizontal alignment of the contents.
        /// </summary>
        public StringAlignment Alignment
        {
            get { return m_alignment ?? StringAlignment.Near; }
            set { m_alignment = value; }
        }

        public CyTableViewBorderSides BorderSides
        {
            get { return m_borderSides ?? (CyTableViewBorderSides.Right | CyTableViewBorderSides.Bottom); }
            set { m_borderSides = value; }
        }

        /// <summary>
        /// Returns a style holding, for each value, the first one set among the given styles
        /// (innermost first).
        /// </summary>
        internal static CyTableViewStyle Merge(params CyTableViewStyle[] styles)
        {
            CyTableViewStyle res = new CyTableViewStyle();
            bool showDisabledSet = false;
            foreach (CyTableViewStyle s in styles)
            {
                if (s == null) continue;
                if (res.BackColor.IsEmpty) res.BackColor = s.BackColor;
                if (res.m_alignment == null) res.m_alignment = s.m_alignment;
                if (res.m_borderSides == null) res.m_borderSides = s.m_borderSides;
                if (!showDisabledSet)
                {
                    res.ShowDisabledOnReadonly = s.ShowDisabledOnReadonly;
                    showDisabledSet = true;
                }
            }
            return res;
        }
    }
}
