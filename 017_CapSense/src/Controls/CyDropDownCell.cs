/*
 * Shows and edits a drop-down key in a DataGridView. The cell stores a key of type T, formats it
 * as a CyDropDownItem and paints that as an image plus text through the editing control's static
 * DrawItem. When an edit starts, the cell fills the ToolStrip editing control from its DropDown
 * and hands it the current item. Picking a sub-item entry stores an item narrowed to that sub-item
 * and marks the cell dirty. The grid then reads that item back, and ParseFormattedValue keeps it
 * in m_picked so the sub-item stays shown while the key is unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
    /// <summary>
    /// Grid cell whose value is a drop-down key (T); its formatted value is the picked item, narrowed
    /// to the picked sub-item (SubItems[0] carries the chosen sub-key), else DropDown's item of the key.
    /// </summary>
    public class CyDropDownCell<T, S> : DataGridViewCell
    {
        /// <summary>
        /// Last item parsed into this cell. It is shown instead of DropDown's own item while its
        /// key matches the cell value, so a chosen sub-item stays visible; a value with another key
        /// falls back to the DropDown lookup.
        /// </summary>
        private CyDropDownItem<T, S> m_picked;

        public CyDropDown<T, S> DropDown { get; set; }

        public override Type ValueType { get { return typeof(T); } }
        public override Type FormattedValueType { get { return typeof(CyDropDownItem<T, S>); } }
        public override Type EditType { get { return typeof(CyDropDownEditingControl<T, S>); } }
        public override object DefaultNewRowValue { get { return default(T); } }

        public override object Clone()
        {
            // Only the DropDown reference is carried onto the clone, so cloned cells offer the
            // same items. m_picked is not copied, so a clone formats from DropDown until something
            // is parsed into it.
            CyDropDownCell<T, S> cell = (CyDropDownCell<T, S>)base.Clone();
            cell.DropDown = DropDown;
            return cell;
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            if (value == null)
                return null;
            // Example: picking a sub-item of key K stores an entry with key K, which is shown
            // while the value is K. A value with another key is looked up in DropDown.Items, and
            // an unknown key or a null DropDown formats as null, which paints nothing.
            if (m_picked != null && Equals(m_picked.Key, value))
                return m_picked;
            CyDropDownItem<T, S> item;
            return DropDown != null && DropDown.Items.TryGetValue((T)value, out item) ? item : null;
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            // Anything that is not a CyDropDownItem clears m_picked and yields default(T) as the
            // new value.
            m_picked = formattedValue as CyDropDownItem<T, S>;
            return m_picked != null ? (object)m_picked.Key : default(T);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle style)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, style);
            // A control of another type is left as the base set it up.
            CyDropDownEditingControl<T, S> control = DataGridView.EditingControl as CyDropDownEditingControl<T, S>;
            if (control != null)
            {
                // The strip is rebuilt from this cell's DropDown on every edit start.
                control.SetItems(DropDown);
                control.EditingControlFormattedValue = initialFormattedValue;
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            bool selected = (cellState & DataGridViewElementStates.Selected) != 0;
            using (Brush back = new SolidBrush(selected ? cellStyle.SelectionBackColor : cellStyle.BackColor))
                graphics.FillRectangle(back, cellBounds.X, cellBounds.Y, cellBounds.Width - 1, cellBounds.Height - 1);
            PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            CyDropDownEditingControl<T, S>.DrawItem(graphics, cellBounds, formattedValue as CyDropDownItem<T, S>,
                selected ? cellStyle.SelectionForeColor : cellStyle.ForeColor, cellStyle.Font);
        }
    }

    /// <summary>
    /// Edits a <see cref="CyDropDownCell{T,S}"/>: a strip with one button per selectable item (its
    /// image, its text as tool tip) whose menu lists the item's sub-items; a click or Return on an
    /// entry picks it.
    /// </summary>
    public class CyDropDownEditingControl<T, S> : ToolStrip, IDataGridViewEditingControl
    {
        /// <summary>
        /// Maps each sub-item menu entry to the item it picks. SelectItem searches it by key and
        /// reads each menu item's Selected state.
        /// </summary>
        private readonly Dictionary<ToolStripItem, CyDropDownItem<T, S>> m_entries =
            new Dictionary<ToolStripItem, CyDropDownItem<T, S>>();
        /// <summary>
        /// Current pick, returned as the formatted value; null until set or picked.
        /// </summary>
        private CyDropDownItem<T, S> m_value;

        public CyDropDownEditingControl()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            Dock = DockStyle.Fill;
            Renderer = new JalvaLortripSystemRenderer();
        }

        internal static void DrawItem(Graphics g, Rectangle bounds, CyDropDownItem<T, S> item, Color foreColor, Font font)
        {
            if (item == null)
                return;
            // The image is drawn as a square of side min(bounds.Height - 2, image height), 2 px in
            // and 1 px down, and the text starts 4 px after it. Example: a 20 px cell with a 16 px
            // image gives a 16 x 16 image and text from bounds.X + 22, while a 10 px cell gives an
            // 8 x 8 image.
            int x = bounds.X + 2;
            if (item.Image != null)
            {
                int size = Math.Min(bounds.Height - 2, item.Image.Height);
                g.DrawImage(item.Image, x, bounds.Y + 1, size, size);
                x += size + 4;
            }
            TextRenderer.DrawText(g, item.Text, font, new Rectangle(x, bounds.Y, bounds.Right - x, bounds.Height), foreColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        /// <summary>
        /// Fills the strip from the cell's drop-down.
        /// </summary>
        public void SetItems(CyDropDown<T, S> dropDown)
        {
            // Both collections are cleared first, so repeated calls leave no old buttons or stale
            // entries. A null drop-down leaves the strip empty.
            Items.Clear();
            m_entries.Clear();
            if (dropDown == null)
                return;
            foreach (CyDropDownItem<T, S> item in dropDown.Items.Values)
            {
                // Items that can't be picked or have no sub-items get no button, so only sub-item
                // entries can be picked.
                if (!item.Selectable || item.SubItems == null)
                    continue;
                ToolStripDropDownButton button = new ToolStripDropDownButton(item.Image);
                button.DisplayStyle = item.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
                button.Text = item.Text;
                button.ToolTipText = item.Text;
                foreach (CyDropDownSubItem<T, S> sub in item.SubItems)
                {
                    // Each entry keeps the parent's key but narrows to one sub-item. Its text is
                    // "parent (subkey)", e.g. "Slider (2)" for sub-key 2, and it uses the
                    // sub-item's image if there is one, else the parent's.
                    var entry = new CyDropDownItem<T, S>(item.Key, true, string.Format("{0} ({1})", item.Text, sub.SubKey),
                        sub.Image ?? item.Image, sub.SubKey, sub);
                    var menuItem = new JalvaLortripDropDownItem<T, S>(entry);
                    // entry is declared inside the loop, so each handler captures its own entry
                    // rather than the last one.
                    menuItem.DropDownItemClicked += delegate(object o, ToolStripItemClickedEventArgs e) { Pick(entry); };
                    m_entries.Add(menuItem, entry);
                    button.DropDownItems.Add(menuItem);
                }
                Items.Add(button);
            }
        }

        /// <summary>
        /// Picks the entry of this key: the highlighted one if it has the key, else the first.
        /// </summary>
        public void SelectItem(T key)
        {
            CyDropDownItem<T, S> first = null;
            foreach (var pair in m_entries)
            {
                if (!Equals(pair.Value.Key, key))
                    continue;
                // A match whose menu item is Selected ends the search at once; otherwise the first
                // match met in m_entries is kept. A key with no entries changes nothing.
                if (pair.Key.Selected)
                {
                    first = pair.Value;
                    break;
                }
                if (first == null)
                    first = pair.Value;
            }
            if (first != null)
                Pick(first);
        }

        private void Pick(CyDropDownItem<T, S> entry)
        {
            m_value = entry;
            // Setting the flag and marking the cell dirty lets the grid commit the pick: it reads
            // GetEditingControlFormattedValue and passes that to the cell's ParseFormattedValue.
            // Without a hosting grid, only m_value changes.
            EditingControlValueChanged = true;
            if (EditingControlDataGridView != null)
                EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public object EditingControlFormattedValue
        {
            get { return m_value; }
            // A value that is not an item clears the pick.
            set { m_value = value as CyDropDownItem<T, S>; }
        }
        public Cursor EditingPanelCursor { get { return Cursor; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style)
        {
            Font = style.Font;
            BackColor = style.BackColor;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            Keys key = keyData & Keys.KeyCode;
            // Left, Right and Enter always stay with the strip for moving between buttons and
            // picking entries. Any other key goes to the strip only when the grid does not want
            // it; for example, Tab, which the grid wants, moves to the next cell.
            return key == Keys.Left || key == Keys.Right || key == Keys.Enter || !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return m_value;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Selecting the first button gives keyboard navigation a starting point; selectAll is
            // not used.
            if (Items.Count > 0)
                Items[0].Select();
        }
    }
}
