/*
 * Tests CyTableView, which hosts a WinForms DataGridView. Fill adds three columns and one row per
 * P015_Item, wires a CellValueChanged handler that writes edits back to the item, shows the form
 * and returns the view's selection object. The tests then read the inner grid, drive it with
 * clicks made by invoking its protected mouse methods, start and end edits, and check pixels drawn
 * with DrawToBitmap. Each test builds a new view on the same form, and Dispose closes the form.
 * The serial collection keeps these tests from running in parallel with the other tests in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>An item an editor lists, one row each.</summary>
    class P015_Item
    {
        /// <summary>
        /// Shown in column 0 and overwritten by a text edit.
        /// </summary>
        public string Name;
        /// <summary>
        /// A key of Kinds; 1 gives the row the Lavender style.
        /// </summary>
        public int Kind;
        /// <summary>
        /// Counted up by the row's button cell.
        /// </summary>
        public int Clicks;
    }

    /// <summary>A cell that draws itself, as the editors' own cells do.</summary>
    class P015_MarkedCell : CyTableViewTextCell
    {
        public P015_MarkedCell() : base(false) { }

        protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            // Fills the whole content area red, so a test can find that color at the cell's
            // center.
            g.FillRectangle(Brushes.Red, contentBounds);
        }
    }

    /// <summary>
    /// A table filled the way the component editors fill theirs: a row per item (Tag = item) with
    /// a text, a combo-box and a button cell, and a CellValueChanged handler that writes back.
    /// </summary>
    [Collection("serial")]
    public class P015_TableViewTests : IDisposable
    {
        /// <summary>
        /// Fill picks combo.Items[item.Kind], so each entry's position must equal its key: 0, 1, 2.
        /// </summary>
        static readonly Dictionary<int, string> Kinds = new Dictionary<int, string> { { 0, "Input" }, { 1, "Output" }, { 2, "Both" } };

        readonly Form form = new Form { Width = 500, Height = 300 };
        /// <summary>
        /// With these names a plain ordinal sort differs from the expected one: ascending gives a9,
        /// a10, B, so numbers compare by value and letter case is ignored.
        /// </summary>
        readonly List<P015_Item> items = new List<P015_Item>
        {
            new P015_Item { Name = "a10", Kind = 0 }, new P015_Item { Name = "a9", Kind = 1 }, new P015_Item { Name = "B", Kind = 2 },
        };
        /// <summary>
        /// Cells passed to CellValueChanged, in the order raised.
        /// </summary>
        readonly List<CyTableViewCell> changed = new List<CyTableViewCell>();
        /// <summary>
        /// Given to rows whose Kind is 1; the first test finds its Lavender in the painted grid.
        /// </summary>
        readonly CyTableViewStyle outputStyle = new CyTableViewStyle { BackColor = Color.Lavender };

        /// <summary>
        /// The selector type T decides whether rows, several rows or single cells are selected; the
        /// returned Selection is of that type.
        /// </summary>
        T Fill<T>(CyTableView<T> view) where T : CyTableViewSelector, new()
        {
            view.Dock = DockStyle.Fill;
            // Bounds updates are held off while columns and rows are added, then resumed once at
            // the end.
            view.SuspendBoundsUpdates();
            foreach (var header in new[] { "Name", "Kind", "Action" })
            {
                view.Columns.Add(new CyTableViewColumn { SizeMode = CyTableViewSizeMode.Fixed, Width = 120 });
                // The new column is the last in the list, so its header text is set through Count
                // - 1.
                view.Columns[view.Columns.Count - 1].HeaderCell.Text = header;
            }
            view.Columns[2].Width = 80;
            // The Action column is not sorted automatically, so a click on its header leaves the
            // order unchanged.
            view.Columns[2].SortAutomatically = false;
            foreach (var item in items)
            {
                var row = new CyTableViewRow { Tag = item };
                row.Cells.Add(new CyTableViewTextCell(false, item.Name));
                // DisplayMember "Value" shows the text half of each pair, so the grid cell for
                // Kind 1 holds "Output".
                var combo = new CyTableViewComboBoxCell(false) { DisplayMember = "Value" };
                foreach (var kvp in Kinds) combo.Items.Add(kvp);
                combo.SelectedItem = combo.Items[item.Kind];
                row.Cells.Add(combo);
                var button = new CyTableViewButtonCell(false, "Run");
                // The handler reaches the item through the owning row's Tag.
                button.ButtonClicked += cell => ((P015_Item)cell.OwningRow.Tag).Clicks++;
                row.Cells.Add(button);
                if (item.Kind == 1) row.Style = outputStyle;
                view.Rows.Add(row);
            }
            view.ResumeBoundsUpdates();
            // Subscribed after the rows are added, so filling the table adds nothing to changed.
            view.CellValueChanged += (s, e) =>
            {
                changed.Add(e.Cell);
                var item = (P015_Item)e.Cell.OwningRow.Tag;
                if (e.Cell.ColumnIndex == 0) item.Name = e.Cell.Text;
                // The combo cell's Value is the selected pair; its Key is the new Kind.
                if (e.Cell.ColumnIndex == 1) item.Kind = ((KeyValuePair<int, string>)e.Cell.Value).Key;
            };
            form.Controls.Add(view);
            form.Show();
            // Showing the form and pumping messages creates and lays out the grid before any cell
            // Bounds are read.
            Application.DoEvents();
            return view.Selection;
        }

        /// <summary>
        /// Single throws unless the view holds exactly one DataGridView.
        /// </summary>
        static DataGridView Grid(Control view) { return view.Controls.OfType<DataGridView>().Single(); }

        /// <summary>A left click on the grid as the mouse gives it.</summary>
        static void Click(DataGridView grid, Rectangle r)
        {
            // Aims at the rectangle's center; a rectangle at (10, 20) sized 120 by 22 gives the
            // point (70, 31).
            var args = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            // The protected handlers are invoked in the order a real click raises them: down,
            // click, mouse click, up.
            foreach (var name in new[] { "OnMouseDown", "OnClick", "OnMouseClick", "OnMouseUp" })
            {
                var method = typeof(DataGridView).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new[] { name == "OnClick" ? typeof(EventArgs) : typeof(MouseEventArgs) }, null);
                method.Invoke(grid, new object[] { args });
            }
            Application.DoEvents();
        }

        static List<string> Names(DataGridView grid)
        {
            // Convert.ToString turns a null cell value into an empty string.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[0].Value)).ToList();
        }

        public void Dispose() { form.Close(); form.Dispose(); }

        [Fact]
        public void Rows_show_each_item_with_text_combo_and_button_cells_in_the_given_widths_and_styles()
        {
            var view = new CyTableView<CyTableViewRowSelector>();
            Fill(view);
            var grid = Grid(view);

            Assert.Equal(new[] { "Name", "Kind", "Action" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(new[] { 120, 120, 80 }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
            Assert.Equal(new[] { "a10", "a9", "B" }, Names(grid));
            Assert.IsType<DataGridViewComboBoxCell>(grid.Rows[0].Cells[1]);
            Assert.IsType<DataGridViewButtonCell>(grid.Rows[0].Cells[2]);
            Assert.Equal("Output", grid.Rows[1].Cells[1].Value);
            Assert.Equal(new[] { "Input", "Output", "Both" }, ((DataGridViewComboBoxCell)grid.Rows[1].Cells[1]).Items.Cast<string>());

            // The row's style paints its cells; the others keep the window color.
            using (var bmp = new Bitmap(view.Width, view.Height))
            {
                grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                // Row 2 (Kind 2) has no style and row 1 (Kind 1) has the Lavender one; pixels are
                // taken 5 px left of the right edge and 3 px below the top.
                var r0 = view.Rows[2].Cells[0].Bounds;
                var r1 = view.Rows[1].Cells[0].Bounds;
                Assert.Equal(Color.Lavender.ToArgb(), bmp.GetPixel(r1.Right - 5, r1.Top + 3).ToArgb());
                Assert.Equal(SystemColors.Window.ToArgb(), bmp.GetPixel(r0.Right - 5, r0.Top + 3).ToArgb());
            }
        }

        [Fact]
        public void Child_rows_show_only_under_an_expanded_row()
        {
            var view = new CyTableView<CyTableViewRowSelector>();
            Fill(view);
            var child = new CyTableViewRow();
            child.Cells.Add(new CyTableViewTextCell(false, "child"));
            // Added under row B, which is collapsed, so the grid still lists three rows.
            view.Rows[2].Rows.Add(child);
            Assert.Equal(new[] { "a10", "a9", "B" }, Names(Grid(view)));

            // Laid out once the messages in hand are done.
            view.Rows[2].Expanded = true;
            Application.DoEvents();
            Assert.Equal(new[] { "a10", "a9", "B", "child" }, Names(Grid(view)));
            // GetAllRows includes the child, so 3 top rows plus 1 give 4.
            Assert.Equal(4, view.GetAllRows().Count());
            view.CollapseAll();
            Assert.Equal(new[] { "a10", "a9", "B" }, Names(Grid(view)));
        }

        [Fact]
        public void A_click_on_a_check_box_cell_toggles_it_unless_readonly_and_raises_CellValueChanged()
        {
            var view = new CyTableView<CyTableViewCellSelector>();
            Fill(view);
            // A fourth column gives the check-box cells a place in rows 0 and 1.
            view.Columns.Add(new CyTableViewColumn());
            var box = new CyTableViewCheckBoxCell(false, false);
            var locked = new CyTableViewCheckBoxCell(false, false) { Readonly = true };
            view.Rows[0].Cells.Add(box);
            view.Rows[1].Cells.Add(locked);
            Application.DoEvents();

            Click(Grid(view), box.Bounds);
            Click(Grid(view), locked.Bounds);
            Assert.True(box.Checked);
            Assert.False(locked.Checked);
            // Only the unlocked box raised CellValueChanged, once.
            Assert.Same(box, Assert.Single(changed));
        }

        [Fact]
        public void A_row_check_box_asks_RowCheckedChanging_first_and_CheckAll_skips_disabled_boxes()
        {
            var view = new CyTableView<CyTableViewRowSelector>();
            Fill(view);
            foreach (var row in view.Rows) row.ShowCheckBox = true;
            // Row 1's box is shown but disabled, so CheckAll leaves it unchecked.
            view.Rows[1].CheckBoxEnabled = false;
            var checkedRows = new List<CyTableViewRow>();
            // Cancels only row 2, so its box stays unchecked and raises no RowCheckedChanged.
            view.RowCheckedChanging += (s, e) => e.Cancel = e.Row == view.Rows[2];
            view.RowCheckedChanged += (s, e) => checkedRows.Add(e.Row);

            view.CheckAll();
            Assert.Equal(new[] { true, false, false }, view.Rows.Select(r => r.Checked));
            Assert.Equal(new[] { view.Rows[0] }, checkedRows);
        }

        [Fact]
        public void A_canceled_CurrentCellChanging_keeps_the_current_cell_and_a_derived_cell_paints_its_contents()
        {
            var view = new CyTableView<CyTableViewCellSelector>();
            Fill(view);
            view.Columns.Add(new CyTableViewColumn());
            var marked = new P015_MarkedCell();
            view.Rows[2].Cells.Add(marked);
            view.CurrentCell = view.Rows[0].Cells[0];
            // Vetoes only a move to row 1's first cell; a move to any other cell goes through.
            view.CurrentCellChanging += (s, e) => e.Cancel = e.Info.Cell == view.Rows[1].Cells[0];

            Click(Grid(view), view.Rows[1].Cells[0].Bounds);
            Assert.Same(view.Rows[0].Cells[0], view.CurrentCell);
            Click(Grid(view), view.Rows[2].Cells[0].Bounds);
            Assert.Same(view.Rows[2].Cells[0], view.CurrentCell);

            using (var bmp = new Bitmap(view.Width, view.Height))
            {
                Grid(view).DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                // The marked cell sits in row 2's fourth column; its center must be the red that
                // DrawContents filled.
                var r = marked.Bounds;
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(r.X + r.Width / 2, r.Y + r.Height / 2).ToArgb());
            }
        }

        [Fact]
        public void Editing_a_cell_writes_the_value_back_to_the_item_and_raises_CellValueChanged()
        {
            var view = new CyTableView<CyTableViewCellSelector>();
            Fill(view);
            var grid = Grid(view);

            view.CurrentCell = view.Rows[1].Cells[0];
            // Text set on the editing control is committed by EndEdit, which raises
            // CellValueChanged and renames items[1].
            Assert.True(grid.BeginEdit(true));
            grid.EditingControl.Text = "renamed";
            Assert.True(grid.EndEdit());
            Assert.Equal("renamed", items[1].Name);
            Assert.Same(view.Rows[1].Cells[0], Assert.Single(changed));

            view.CurrentCell = view.Rows[0].Cells[1];
            Assert.True(grid.BeginEdit(false));
            ((ComboBox)grid.EditingControl).SelectedIndex = 2;
            Assert.True(grid.EndEdit());
            Assert.Equal(2, items[0].Kind);
            Assert.Equal("Both", grid.Rows[0].Cells[1].Value);
            // The text edit and the combo edit each raised one change.
            Assert.Equal(2, changed.Count);
        }

        [Fact]
        public void A_readonly_cell_is_not_edited_and_a_number_cell_keeps_to_its_range()
        {
            var view = new CyTableView<CyTableViewCellSelector>();
            Fill(view);
            var grid = Grid(view);
            // A readonly cell refuses to start an edit.
            view.Rows[0].Cells[0].Readonly = true;
            view.CurrentCell = view.Rows[0].Cells[0];
            Assert.False(grid.BeginEdit(true));

            // Starts at 5 with a range of 0 to 10: typing 42 is held to 10, and the following "x"
            // leaves 10 in place.
            var number = new CyTableViewNumericUpDownCell(false, 5) { MinValue = 0, MaxValue = 10 };
            view.Rows[0].Cells.Add(number);
            // The column is added after the cell; the cell is then the fourth in row 0, read at
            // index 3.
            view.Columns.Add(new CyTableViewColumn());
            foreach (var typed in new[] { "42", "x" })
            {
                view.CurrentCell = number;
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = typed;
                grid.EndEdit();
            }
            Assert.Equal(10m, number.ValueAsDecimal);
            Assert.Equal("10", grid.Rows[0].Cells[3].Value);
        }

        [Fact]
        public void A_click_on_a_button_cell_raises_its_ButtonClicked()
        {
            var view = new CyTableView<CyTableViewCellSelector>();
            Fill(view);
            Click(Grid(view), view.Rows[2].Cells[2].Bounds);
            // Only row 2's item counted the click.
            Assert.Equal(new[] { 0, 0, 1 }, items.Select(i => i.Clicks));

            view.Rows[1].Cells[2].Readonly = true;
            // A readonly button cell does not raise ButtonClicked.
            Click(Grid(view), view.Rows[1].Cells[2].Bounds);
            Assert.Equal(0, items[1].Clicks);
        }

        [Fact]
        public void A_header_click_sorts_by_the_column_when_it_sorts_automatically()
        {
            var view = new CyTableView<CyTableViewRowSelector>();
            Fill(view);
            var grid = Grid(view);
            // Row index -1 gives the header cell of column 0.
            Rectangle header = grid.GetCellDisplayRectangle(0, -1, false);

            Click(grid, header);
            Assert.Equal(new[] { "a9", "a10", "B" }, Names(grid));
            Assert.Equal(SortOrder.Ascending, grid.Columns[0].HeaderCell.SortGlyphDirection);
            Click(grid, header);
            // A second click reverses the order and the glyph.
            Assert.Equal(new[] { "B", "a10", "a9" }, Names(grid));
            Assert.Equal(SortOrder.Descending, grid.Columns[0].HeaderCell.SortGlyphDirection);

            Click(grid, grid.GetCellDisplayRectangle(2, -1, false));
            Assert.Equal(new[] { "B", "a10", "a9" }, Names(grid));
        }

        [Fact]
        public void A_row_selector_keeps_one_row_selected_and_the_selection_follows_a_sort()
        {
            var view = new CyTableView<CyTableViewRowSelector>();
            var selection = Fill(view);
            int raised = 0;
            selection.SelectionChanged += (s, e) => raised++;

            Click(Grid(view), view.Rows[1].Cells[0].Bounds);
            Assert.Same(view.Rows[1], selection.SelectedItem);
            // A row selector keeps one row, so selecting two leaves only the last, row 2.
            selection.SetSelected(new[] { view.Rows[0], view.Rows[2] }, true);
            Assert.Same(view.Rows[2], Assert.Single(selection.SelectedItems));
            // Raised by the click and again by SetSelected.
            Assert.True(raised >= 2);

            // Descending by name: B, a10, a9; the selected row B moves to the top.
            var selected = view.Rows[2];
            var header = Grid(view).GetCellDisplayRectangle(0, -1, false);
            Click(Grid(view), header);
            // The first click sorts ascending and the second descending.
            Click(Grid(view), header);
            Assert.Same(selected, Assert.Single(selection.SelectedItems));
            // Row B now shows at the top of the grid and is still the selected row.
            Assert.True(Grid(view).Rows[0].Selected);
        }

        [Fact]
        public void A_multi_row_selector_selects_several_rows_and_a_cell_selector_single_cells()
        {
            var view = new CyTableView<CyTableViewMultiRowSelector>();
            var rows = Fill(view);
            rows.SetSelected(new[] { view.Rows[0], view.Rows[2] }, true);
            // The multi-row selector keeps both rows, in the order given.
            Assert.Equal(new[] { view.Rows[0], view.Rows[2] }, rows.SelectedItems);

            var cellView = new CyTableView<CyTableViewCellSelector>();
            var cells = Fill(cellView);
            Click(Grid(cellView), cellView.Rows[1].Cells[1].Bounds);
            // A click on a cell selects that one cell.
            Assert.Same(cellView.Rows[1].Cells[1], Assert.Single(cells.SelectedItems));
        }
    }
}
