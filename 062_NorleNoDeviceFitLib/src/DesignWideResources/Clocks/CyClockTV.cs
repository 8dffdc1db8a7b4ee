// Written from its callers (033's and 022's clock tables): the clock editor's table, a row per clock. Each family's
// table picks its columns from these (type, name, desired and actual frequency, accuracy, tolerance, divider, start
// on reset, source clock) and adds its own; the editor gives each clock's values under the column names below.
using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// Builds the columns of a clock table and styles each row from a clock's info dictionary. A
    /// derived table calls the Setup methods it needs, in the order its columns should appear,
    /// because each one appends a column; the Create methods give the matching cells. Every column
    /// is read-only, sorts automatically and compares through a CyClockColumnComparer, which breaks
    /// ties by the Name column. Fonts given to a Setup method are stored by column name and applied
    /// in UpdateRowInfo, which also sets the row's colour before handing the row to the base
    /// update.
    /// </summary>
    public abstract class CyClockTV : CyDWRIDTV
    {
        public const string TypeColName = "ClockType";
        public const string NameColName = "ClockName";
        public const string DesiredFreqColName = "DesiredFreq";
        public const string ActualFreqColName = "ActualFreq";
        public const string AccuracyColName = "Accuracy";
        public const string ToleranceColName = "Tolerance";
        public const string DividerColName = "Divider";
        public const string StartOnResetColName = "StartOnReset";
        public const string InputClkColName = "InputClk";
        /// <summary>The info key of the color a clock's row is drawn in (not a column).</summary>
        public const string ColorKey = "Color";

        /// <summary>Sorts by the column's own comparison; ties go by the clock's name.</summary>
        protected class CyClockColumnComparer
        {
            /// <summary>
            /// The column's own comparison, always consulted first.
            /// </summary>
            private readonly Comparison<CyTableViewCell> m_comparer;

            public CyClockColumnComparer(Comparison<CyTableViewCell> firstCompare)
            {
                m_comparer = firstCompare;
            }

            /// <summary>
            /// Returns the column's result unless it is a tie, in which case the rows' Name cells
            /// decide. The Name column is looked up on every call, even without a tie, so the
            /// owning table must have one.
            /// </summary>
            public int Compare(CyTableViewCell cell1, CyTableViewCell cell2)
            {
                int result = m_comparer(cell1, cell2);
                CyTableViewColumn nameCol = cell1.OwningTable.Columns[NameColName];
                // A tie in the Name column itself stays a tie, since comparing the names again
                // would give the same result.
                if (result == 0 && cell1.ColumnIndex != nameCol.Index)
                {
                    // Convert.ToString turns a null cell value into an empty string, so clocks
                    // without a name still compare.
                    result = CyBasic.CompareAlphaNumericStrings(Convert.ToString(cell1.OwningRow.Cells[nameCol.Index].Value),
                        Convert.ToString(cell2.OwningRow.Cells[nameCol.Index].Value));
                }
                return result;
            }
        }

        /// <summary>
        /// Maps a column name to the font its cells get. It is filled only by AddColumn, and only
        /// when a font is given. A second column added with the same name replaces the entry.
        /// </summary>
        private readonly Dictionary<string, Font> m_columnFonts = new Dictionary<string, Font>();

        /// <summary>
        /// Appends the column to Columns, so the order of the Setup calls is the on-screen order.
        /// </summary>
        private CyTableViewColumn AddColumn(string name, string header, bool readOnly, CyTableViewSizeMode sizeMode,
            Comparison<CyTableViewCell> comparer, Font font)
        {
            var col = new CyTableViewColumn();
            col.HeaderCell.Text = header;
            col.Readonly = readOnly;
            col.Name = name;
            col.SizeMode = sizeMode;
            col.SortAutomatically = true;
            col.Comparer = comparer;
            if (font != null)
            {
                // Columns added without a font get no entry, so their cells keep whatever style
                // they already have.
                m_columnFonts[name] = font;
            }
            Columns.Add(col);
            return col;
        }

        protected void SetupTypeColumn()
        {
            // The inherited default comparison is wrapped so that rows of the same type fall back
            // to name order. The same wrapping is used for the two frequency columns.
            AddColumn(TypeColName, "Type", true, CyTableViewSizeMode.Fit, new CyClockColumnComparer(DefaultComparer).Compare, null);
        }

        /// <summary>
        /// The caller supplies the name comparer. Because of the Name-column check in Compare, ties
        /// here are not broken further.
        /// </summary>
        protected void SetupNameColumn(CyClockColumnComparer comparer)
        {
            AddColumn(NameColName, "Name", true, CyTableViewSizeMode.Fill, comparer.Compare, null);
        }

        protected void SetupDesiredFreqColumn(Font font)
        {
            AddColumn(DesiredFreqColName, "Desired Frequency", true, CyTableViewSizeMode.Fit, new CyClockColumnComparer(DefaultComparer).Compare, font);
        }

        protected void SetupActualFreqColumn(Font font)
        {
            AddColumn(ActualFreqColName, "Nominal Frequency", true, CyTableViewSizeMode.Fit, new CyClockColumnComparer(DefaultComparer).Compare, font);
        }

        protected void SetupAccuracyColumn(Font font, CyClockColumnComparer comparer)
        {
            AddColumn(AccuracyColName, "Accuracy (%)", true, CyTableViewSizeMode.Fit, comparer.Compare, font);
        }

        protected void SetupToleranceColumn(Font font, CyClockColumnComparer comparer)
        {
            AddColumn(ToleranceColName, "Tolerance (%)", true, CyTableViewSizeMode.Fit, comparer.Compare, font);
        }

        protected void SetupDividerColumn(Font font, CyClockColumnComparer comparer)
        {
            AddColumn(DividerColName, "Divider", true, CyTableViewSizeMode.Fit, comparer.Compare, font);
        }

        protected void SetupStartOnResetColumn(CyClockColumnComparer comparer)
        {
            AddColumn(StartOnResetColName, "Start on Reset", true, CyTableViewSizeMode.Fit, comparer.Compare, null);
        }

        protected void SetupInputClkColumn(CyClockColumnComparer comparer)
        {
            AddColumn(InputClkColName, "Source Clock", true, CyTableViewSizeMode.Fill, comparer.Compare, null);
        }

        protected static CyTableViewTextCell CreateTypeCell() { return new CyTableViewTextCell(false); }
        protected static CyTableViewTextCell CreateNameCell() { return new CyTableViewTextCell(false); }
        protected static CyTableViewTextCell CreateDesiredFreqCell() { return new CyTableViewTextCell(false); }
        protected static CyTableViewTextCell CreateActualFreqCell() { return new CyTableViewTextCell(false); }
        protected static CyTableViewTextCell CreateAccuracyCell() { return new CyTableViewTextCell(false); }
        protected static CyTableViewTextCell CreateToleranceCell() { return new CyTableViewTextCell(false); }
        protected static CyTableViewTextCell CreateDividerCell() { return new CyTableViewTextCell(false); }
        /// <summary>
        /// Unlike the text cells, this check-box cell is created with true.
        /// </summary>
        protected static CyTableViewCheckBoxCell CreateStartOnRestCell() { return new CyTableViewCheckBoxCell(true); }
        protected static CyTableViewTextCell CreateInputClkCell() { return new CyTableViewTextCell(false); }

        /// <summary>The clock's values into its cells (numbers in their column's font), its row in the clock's color.</summary>
        protected override void UpdateRowInfo(CyTableViewRow row, Dictionary<string, object> info)
        {
            object color;
            // A missing key, or a value that is not a Color, leaves the row's colour as it was.
            if (info.TryGetValue(ColorKey, out color) && color is Color)
            {
                // An existing row style is reused, so only its fore colour changes.
                row.Style = row.Style ?? new CyTableViewStyle();
                row.Style.ForeColor = (Color)color;
            }
            foreach (KeyValuePair<string, Font> font in m_columnFonts)
            {
                // Every column that has a font must have a cell in the row, because a missing one
                // fails this lookup.
                CyTableViewCell cell = row.Cells[font.Key];
                // The font is applied only to a cell with no style yet, so a style set earlier, or
                // on a previous update, is kept.
                if (cell.Style == null)
                {
                    cell.Style = new CyTableViewStyle { Font = font.Value };
                }
            }
            // The base update runs after the row and its cells are styled.
            base.UpdateRowInfo(row, info);
        }
    }
}
