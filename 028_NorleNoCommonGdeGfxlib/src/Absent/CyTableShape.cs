// Written from its callers (008's CyGdeTableShape): a table of text cells. Each cell is a text
// shape placed at its column's and row's offset; the table moves, scales and saves them as one.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// Lays out a grid of text cells as one composite shape. The constructor turns column widths
    /// and row heights into running x and y offsets, builds a cell shape for each row and column,
    /// and hands them all to the base composite in one call. The row and column counts are kept in
    /// fields, and the clone constructor copies them. The archive constructor passes straight to
    /// the base and sets neither count here. GetCell finds a cell by scanning the composite's
    /// children.
    /// </summary>
    [Guid("3F6A2C1D-8E4B-4A9F-B2D7-5C0E1A9F6B33")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    public class CyTableShape : CyCompositeShape
    {
        private int m_rowCount;
        private int m_columnCount;

        [CyCustomDeserializationConstructorV2]
        protected CyTableShape(CyArchiver ar) : base(ar) { }

        public CyTableShape(PointF location, IEnumerable<CyTableShapeColumnInfo> columns, IEnumerable<CyTableShapeRowInfo> rows,
            Dictionary<int, Dictionary<int, CyTableShapeCell>> cells)
        {
            // Widths and heights are gathered into lists first, so the counts are known before
            // layout and each size can be read by index inside the loops.
            var widths = new List<float>();
            foreach (CyTableShapeColumnInfo column in columns)
            {
                widths.Add(column.Width);
            }
            var heights = new List<float>();
            foreach (CyTableShapeRowInfo row in rows)
            {
                heights.Add(row.Height);
            }
            m_columnCount = widths.Count;
            m_rowCount = heights.Count;

            var cellShapes = new List<CyShape>();
            // Each row's y is the sum of the heights above it, and x restarts at location.X for
            // every row. With location (10, 5), widths 40 and 60, and row heights 20, row 1 column
            // 1 sits at (50, 25).
            float y = location.Y;
            for (int r = 0; r < m_rowCount; r++)
            {
                float x = location.X;
                for (int c = 0; c < m_columnCount; c++)
                {
                    Dictionary<int, CyTableShapeCell> rowCells;
                    CyTableShapeCell cell;
                    // Cells are looked up by row and then by column. A null map, a missing row or
                    // a missing column leaves the cell with empty text. Entries whose keys fall
                    // outside the counts are never read.
                    string text = (cells != null && cells.TryGetValue(r, out rowCells) && rowCells.TryGetValue(c, out cell))
                        ? cell.Text : string.Empty;
                    cellShapes.Add(new CyCellShape(r, c, text, new RectangleF(x, y, widths[c], heights[r])));
                    x += widths[c];
                }
                y += heights[r];
            }
            // All cells are added together, once the whole grid has been laid out.
            Add(cellShapes.ToArray());
        }

        /// <summary>
        /// The counts are copied so that a clone reports the same size as its source.
        /// </summary>
        protected CyTableShape(CyTableShape src, ICyCloneHelper helper) : base(src, helper)
        {
            m_rowCount = src.m_rowCount;
            m_columnCount = src.m_columnCount;
        }

        [CyClonerV2]
        private CyTableShape Cloner(ICyCloneHelper helper)
        {
            return new CyTableShape(this, helper);
        }

        public int RowCount { get { return m_rowCount; } }
        public int ColumnCount { get { return m_columnCount; } }

        /// <summary>The cell at the column and row, or null.</summary>
        public CyCellShape GetCell(int column, int row)
        {
            // A linear scan that skips children which are not cells and returns the first match.
            // Unlike the cell constructor, this method takes the column before the row.
            foreach (CyShape shape in Shapes)
            {
                CyCellShape cell = shape as CyCellShape;
                if (cell != null && cell.Row == row && cell.Column == column)
                {
                    return cell;
                }
            }
            return null;
        }

        /// <summary>A column's width.</summary>
        public class CyTableShapeColumnInfo
        {
            public CyTableShapeColumnInfo(float width) { Width = width; }
            public float Width { get; private set; }
        }

        /// <summary>A row's height.</summary>
        public class CyTableShapeRowInfo
        {
            public CyTableShapeRowInfo(float height) { Height = height; }
            public float Height { get; private set; }
        }

        /// <summary>The text a cell starts with.</summary>
        public class CyTableShapeCell
        {
            public CyTableShapeCell(string text) { Text = text; }
            public string Text { get; private set; }
        }

        /// <summary>One cell: its text in its box, and where it stands in the table.</summary>
        [Guid("9D4B7E21-6A3C-4F58-A1E0-7B2C5D8E4F44")]
        [CySerializable(Version = 1)]
        [CyTypeMapper]
        public class CyCellShape : CyTextShape
        {
            private int m_row;
            private int m_column;

            protected CyCellShape(CyArchiver ar) : base(ar) { }

            /// <summary>
            /// Every cell uses the system default font and the generic default string format.
            /// </summary>
            public CyCellShape(int row, int column, string text, RectangleF bounds)
                : base(text, bounds, SystemFonts.DefaultFont, StringFormat.GenericDefault)
            {
                m_row = row;
                m_column = column;
            }

            protected CyCellShape(CyCellShape src, ICyCloneHelper helper) : base(src, helper)
            {
                m_row = src.m_row;
                m_column = src.m_column;
            }

            [CyClonerV2]
            private CyCellShape Cloner(ICyCloneHelper helper)
            {
                return new CyCellShape(this, helper);
            }

            public int Row { get { return m_row; } }
            public int Column { get { return m_column; } }
            /// <summary>
            /// The text is read from the base shape's DisplayText.
            /// </summary>
            public string Text { get { return DisplayText; } }
        }
    }
}
