/*
 * A Windows Forms control that lists nets in a three-column table (display checkbox, signal name,
 * color) and hands all drawing to a delegate supplied by the caller instead of painting anything
 * itself. UpdateNetList matches rows to a dictionary by net name, keeps rows that still match and
 * gives new rows colors taken in turn from a shared palette. Checkbox, color and selection changes
 * each become a CyDvSignalDrawArgs holding net/style pairs and a draw-or-erase flag, which is
 * passed to the delegate. The selected row is drawn with a thicker outline, and the event handlers
 * added in SetupColumns are removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDvSignalListbox : Control
    {
        // Public Methods
        internal delegate void DrawSignalDelegate(CyDvSignalDrawArgs args);

        /// <summary>
        /// The delegate is stored without a null check and is called on every redraw, toggle and
        /// selection change.
        /// </summary>
        public CyDvSignalListbox(DrawSignalDelegate drawSignal)
        {
            m_drawSignal = drawSignal;
            m_table = new CyTableView<CyTableViewRowSelector>();
            m_table.Dock = DockStyle.Fill;
            Controls.Add(m_table);
            Dock = DockStyle.Fill;

            SetupColumns();
        }

        /// <summary>
        /// Removes the two handlers that SetupColumns attached before the base control is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_table.CellValueChanged -= CyDvSignalListbox_CellValueChanged;
                m_table.Selection.SelectionChanged -= Selection_SelectionChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows are matched by signal name, scanning every row for each net. Matching rows stay
        /// untouched, so they keep their checkbox, color and old Tag. For example, rows A,B and
        /// nets {B,C} remove A, keep B and append C.
        /// </summary>
        public void UpdateNetList(SortedDictionary<string, CyNetInfo> nets)
        {
            // Create copy of all current rows
            var rowsToRemove = new List<CyTableViewRow>(m_table.Rows);

            var rowsToAdd = new List<CyTableViewRow>();

            bool found;
            foreach (var pair in nets)
            {
                found = false;
                foreach (var row in m_table.Rows)
                {
                    if ((string) row.Cells[SIGNAL_IDX].Value == pair.Key)
                    {
                        found = true;

                        // Keep this existing row
                        rowsToRemove.Remove(row);
                        break;
                    }
                }

                // Add new network to list.
                if (!found)
                {
                    rowsToAdd.Add(CreateNewRow(pair));
                }
            }

            // Bounds updates are paused so that each removal and addition does not lay out the
            // table again; they resume at the end.
            m_table.SuspendBoundsUpdates();

            // Remove all rows that are not in the new lists.
            foreach (var row in rowsToRemove)
            {
                m_table.Rows.Remove(row);
            }

            // Add new rows after the old ones have been removed.
            foreach (var row in rowsToAdd)
            {
                // New rows go after the surviving ones, in the dictionary's sorted key order.
                m_table.Rows.Add(row);
            }

            m_table.ResumeBoundsUpdates();
        }

        public void RedrawAll()
        {
            Redraw(true);
        }

        public void EraseAll()
        {
            Redraw(false);
        }

        /// <summary>
        /// Nothing changes if the requested net is already selected. Otherwise the selection is
        /// cleared and then set to the matching row; if none matches it stays null, and if several
        /// match the last one wins.
        /// </summary>
        public void SetSelected(string net)
        {
            var currentSelected = m_table.Selection.SelectedItem;
            if (currentSelected == null || currentSelected.Cells[SIGNAL_IDX].Value.ToString() != net)
            {
                m_table.Selection.SelectedItem = null;
                foreach (var row in m_table.Rows)
                {
                    if (row.Cells[SIGNAL_IDX].Value.ToString() == net)
                    {
                        m_table.Selection.SelectedItem = row;
                    }
                }
            }
        }

        /// <summary>
        /// Columns are added as Display, Signal, Color, and that order is what DISPLAY_IDX,
        /// SIGNAL_IDX and COLOR_IDX index into.
        /// </summary>
        private void SetupColumns()
        {
            m_table.ColumnHeadersHeight = 40;
            m_table.RowHeadersVisible = false;

            var displayColumnInfo = new CyTableViewColumn();
            displayColumnInfo.HeaderCell.Text = DISPLAYED;
            displayColumnInfo.Readonly = false;
            displayColumnInfo.Name = DISPLAYED;
            displayColumnInfo.SizeMode = CyTableViewSizeMode.AutoSize;
            displayColumnInfo.SortAutomatically = false;
            m_table.Columns.Add(displayColumnInfo);

            var sigColumnInfo = new CyTableViewColumn();
            sigColumnInfo.HeaderCell.Text = SIG_COL_NAME;
            sigColumnInfo.Readonly = true;
            sigColumnInfo.Name = SIG_COL_NAME;
            sigColumnInfo.SizeMode = CyTableViewSizeMode.Fill;
            sigColumnInfo.SortAutomatically = false;
            m_table.Columns.Add(sigColumnInfo);

            var colorsColumnInfo = new CyTableViewColumn();
            colorsColumnInfo.HeaderCell.Text = COLOR_INFO;
            colorsColumnInfo.Readonly = false;
            colorsColumnInfo.Name = COLOR_INFO;
            colorsColumnInfo.SizeMode = CyTableViewSizeMode.AutoSize;
            colorsColumnInfo.SortAutomatically = false;
            m_table.Columns.Add(colorsColumnInfo);

            m_table.CellValueChanged += CyDvSignalListbox_CellValueChanged;
            m_table.Selection.SelectionChanged += Selection_SelectionChanged;
        }

        /// <summary>
        /// Cells are created in the same column order; the CyNetInfo goes in the row Tag, where
        /// GetNetInfo reads it back.
        /// </summary>
        private CyTableViewRow CreateNewRow(KeyValuePair<string, CyNetInfo> net)
        {
            var signalCell = new CyTableViewTextCell(false, net.Key);
            var displayedCell = new CyTableViewCheckBoxCell(false) {Checked = false};
            Color nextColor = GetNextDefaultColor();
            var colorCell = new CyTableViewColorCell(nextColor);
            colorCell.MoreColorsHandler = NorleNoFramework.MainFramework.PromptForCustomColor;
            colorCell.Colors = new ReadOnlyCollection<Color>(COLORS);
            colorCell.ColorsColumnCount = COLORS_COLUMN_COUNT;
            var row = new CyTableViewRow(new CyTableViewCell[] {displayedCell, signalCell, colorCell});
            row.Tag = net.Value;
            return row;
        }

        /// <summary>
        /// Only rows whose Display box is checked are sent, in one call, with the flag true to draw
        /// them or false to erase them.
        /// </summary>
        private void Redraw(bool selected)
        {
            var nets = new List<CyPair<CyNetInfo, CyStyle>>();
            foreach (var row in m_table.Rows)
            {
                if ((bool) row.Cells[DISPLAY_IDX].Value)
                {
                    nets.Add(GetNetInfo(row));
                }
            }

            var args = new CyDvSignalDrawArgs(nets, selected);
            m_drawSignal(args);
        }

        /// <summary>
        /// The predicate matches every row, so every net is checked and sent together.
        /// </summary>
        public void SelectAllCheckBoxes()
        {
            ToggleSignalDisplayed(s => true, true);
        }

        public void UnSelectAllCheckBoxes()
        {
            ToggleSignalDisplayed(s => true, false);
        }

        public void ToggleSignalDisplayed(IList<string> signalNames, bool selected)
        {
            // Contains on an IList scans the list for each row.
            ToggleSignalDisplayed(s => signalNames.Contains(s), selected);
        }

        /// <summary>
        /// The value-changed handler is detached while the checkboxes are set, so it does not draw
        /// each net on its own; the matched nets are then sent in a single delegate call.
        /// </summary>
        private void ToggleSignalDisplayed(Predicate<String> predicate, bool selected)
        {
            var nets = new List<CyPair<CyNetInfo, CyStyle>>();
            m_table.CellValueChanged -= CyDvSignalListbox_CellValueChanged;
            foreach (var row in m_table.Rows)
            {
                if (predicate((string) row.Cells[SIGNAL_IDX].Value))
                {
                    row.Cells[DISPLAY_IDX].Value = selected;
                    nets.Add(GetNetInfo(row));
                }
            }
            m_table.CellValueChanged += CyDvSignalListbox_CellValueChanged;
            var args = new CyDvSignalDrawArgs(nets, selected);
            m_drawSignal(args);
        }

        #region Eventhandlers
        /// <summary>
        /// A negative index means the row is not in the table yet, so no drawing is requested.
        /// </summary>
        private void CyDvSignalListbox_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            if (e.Cell.OwningRow.Index < 0)
            {
                return;
            }
            bool selected = (bool) e.Cell.OwningRow.Cells[DISPLAY_IDX].Value;
            // A color change is drawn only when the net is displayed. A Display change passes the
            // new checkbox state as the flag, so unchecking erases the net.
            if (e.Cell.ColumnIndex == COLOR_IDX)
            {
                // Color cell was updated.
                if (selected)
                {
                    var nets = new CyPair<CyNetInfo, CyStyle>[] {GetNetInfo(e.Cell.OwningRow)};
                    var args = new CyDvSignalDrawArgs(nets, true);
                    m_drawSignal(args);
                }
            }
            else if (e.Cell.ColumnIndex == DISPLAY_IDX)
            {
                // display cell was updated.
                var nets = new CyPair<CyNetInfo, CyStyle>[] {GetNetInfo(e.Cell.OwningRow)};
                var args = new CyDvSignalDrawArgs(nets, selected);
                m_drawSignal(args);
            }
        }

        /// <summary>
        /// The previously selected net is redrawn with the normal 0.4 pen, using its checkbox state
        /// so that a hidden net is erased. The newly selected net is drawn with a 0.8 pen and the
        /// flag true, even if its box is unchecked.
        /// </summary>
        private void Selection_SelectionChanged(object sender, CyTableViewSelectionEventArgs<CyTableViewRow> e)
        {
            if (e.PreviousSelectedItem != null)
            {
                // Cell 0 is the Display column.
                var selected = (bool) e.PreviousSelectedItem.Cells[0].Value;
                var nets = GetNetInfo(e.PreviousSelectedItem);
                Color c = nets.Second.Outline.Color;
                nets.Second = new CyStyle(new Pen(c, 0.4f), new SolidBrush(c));
                var args = new CyDvSignalDrawArgs(new[] {nets}, selected);
                m_drawSignal(args);
            }

            if (e.CurrentSelectedItem != null)
            {
                var nets = GetNetInfo(e.CurrentSelectedItem);
                
                Color c = nets.Second.Outline.Color;
                nets.Second = new CyStyle(new Pen(c, 0.8f), new SolidBrush(c));

                var args = new CyDvSignalDrawArgs(new[] {nets}, true);
                m_drawSignal(args);
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A new Pen (width 0.4) and SolidBrush are built from the color cell on every call; cell 2
        /// is the Color column.
        /// </summary>
        private static CyPair<CyNetInfo, CyStyle> GetNetInfo(CyTableViewRow row)
        {
            var nets = (CyNetInfo) row.Tag;
            var color = ((CyTableViewColorCell) row.Cells[2]).Color;
            return new CyPair<CyNetInfo, CyStyle>(nets, new CyStyle(new Pen(color, 0.4f), new SolidBrush(color)));
        }

        /// <summary>
        /// The index wraps with modulo, so with a palette of N colors the row after the Nth one
        /// gets the first color again. The index is per instance, while the palette itself is
        /// shared.
        /// </summary>
        private Color GetNextDefaultColor()
        {
            Color nextColor = COLORS[m_colorIdx%COLORS.Count];
            m_colorIdx = (m_colorIdx + 1)%COLORS.Count;
            return nextColor;
        }
        #endregion

        // Private Fields
        private readonly CyTableView<CyTableViewRowSelector> m_table;

        private readonly DrawSignalDelegate m_drawSignal;
        private const int DISPLAY_IDX = 0;
        private const int SIGNAL_IDX = 1;
        private const int COLOR_IDX = 2;
        private const string DISPLAYED = "Display";
        private const string SIG_COL_NAME = "Signal";
        private const string COLOR_INFO = "Color";
        /// <summary>
        /// The number of columns in the color cell's palette grid.
        /// </summary>
        private const int COLORS_COLUMN_COUNT = 10;
        private int m_colorIdx;
        private static readonly ReadOnlyCollection<Color> COLORS = JalvaLortripColorPicker.BrightColors;
    }
}
