/*
 * Presents a 16-bit value in a table cell as hex followed by the names of its set bits, and edits
 * it through a drop-down of per-bit toggle pairs instead of a text editor. Each row i of the
 * drop-down pairs a top button labelled by items[2i] with a bottom button labelled by items[2i+1],
 * and the bottom button's checked state is bit i of ItemValue. Toggling either button flips its
 * partner and rebuilds ItemValue from the bottom buttons, while opening the menu first pushes
 * ItemValue back into the buttons. The cell draws its own drop-down arrow on the right, and mouse
 * clicks on the cell open the menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using NorleNo.Toolkit.TableView_v1;
using BLE_v3_64;
using BLE_v3_64.API_Generation;

namespace BLE_v3_64.Controls
{
    public class CyTableViewHidReportInputCell : CyTableViewTextCell
    {
        /// <summary>
        /// Top buttons, one per row and indexed by bit number; m_bitButtons1 holds the bottom
        /// buttons at the same indexes, so both lists are filled together and stay the same length.
        /// </summary>
        private readonly List<ToolStripButton> m_bitButtons0 = new List<ToolStripButton>();
        private readonly List<ToolStripButton> m_bitButtons1 = new List<ToolStripButton>();
        /// <summary>
        /// Marker text for a button whose item name was empty; such a button gets no handlers, and
        /// ResetBits and UpdateCheckedButtons compare against this text to skip it.
        /// </summary>
        private string BIT_NA_TEXT = "N/A";

        private MenuStrip m_grid;
        private ToolStripDropDownMenu m_dropDownMenu;
        private ToolStripButton m_resetButton;
        private ToolStripButton m_closeButton;

        /// <summary>
        /// Visual state of the drawn arrow: hot while hovered, pressed while the left button is
        /// held on it; together they select the renderer state, and both are cleared when the mouse
        /// leaves.
        /// </summary>
        private bool m_buttonHot;
        private bool m_leftMouseDownOnButton;
        /// <summary>
        /// Flips on every mouse click, so clicks alternate between opening the menu and not opening
        /// it.
        /// </summary>
        private bool m_menuDisplayed;
        /// <summary>
        /// Set while UpdateCheckedButtons drives the buttons from ItemValue, so the CheckedChanged
        /// handler does not rebuild ItemValue from a half-updated set of buttons.
        /// </summary>
        private bool m_internalChanges;

        /// <summary>
        /// Bit names keyed 0..2n-1: even key 2i names the top button of row i and odd key 2i+1
        /// names the bottom one.
        /// </summary>
        Dictionary<ushort, string> m_items;
        public ushort ItemValue;

        public CyTableViewHidReportInputCell(ushort value, Dictionary<ushort, string> items)
            : base(false)
        {
            ItemValue = value;
            // m_items must be assigned before CreateGridDropDown, which reads it to build the
            // rows.
            m_items = items;
            CreateGridDropDown();
            this.Value = ItemValue;
        }

        private void CreateGridDropDown()
        {
            m_grid = new MenuStrip();
            m_grid.AllowItemReorder = false;
            m_grid.CanOverflow = false;
            m_grid.ShowItemToolTips = false;
            m_grid.GripStyle = ToolStripGripStyle.Hidden;
            // With three columns, each bit fills one row as label, top button, bottom button, in
            // the order they are added below.
            m_grid.LayoutStyle = ToolStripLayoutStyle.Table;
            m_grid.BackColor = Color.Transparent;
            m_grid.AutoSize = true;

            ((TableLayoutSettings)m_grid.LayoutSettings).ColumnCount = 3;

            // One row per pair of items; with an odd count the last item gets no row, and a key
            // missing from 0..2n-1 makes the dictionary indexer throw KeyNotFoundException.
            for (int i = 0; i < m_items.Count / 2; i++)
            {
                ToolStripLabel label = new ToolStripLabel("Bit " + i + ":");
                // If autosize = false text by some reason is aligned from left
                // so we set size to true
                label.AutoSize = true;
                label.Margin = new Padding(label.Margin.Left, label.Margin.Top, 10, label.Margin.Bottom);
                m_grid.Items.Add(label);

                // TOP
                ToolStripButton itemTop = new ToolStripButton(m_items[(ushort)(2 * i)]);
                itemTop.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                // A named top button starts checked and a named bottom one unchecked, so a fresh
                // row reads as a clear bit until UpdateCheckedButtons runs when the menu opens.
                if (!string.IsNullOrEmpty(itemTop.Text))
                {
                    itemTop.Image = ResourceGen.check_all;
                    itemTop.CheckState = CheckState.Checked;
                    itemTop.CheckOnClick = true;
                    itemTop.CheckedChanged += itemBit_CheckedChanged;
                    itemTop.Click += itemBit_Click;
                }
                else
                {
                    // An unnamed button gets neither handlers nor CheckOnClick, so the user cannot
                    // toggle it, though its partner's handler can still flip its Checked state.
                    itemTop.Text = BIT_NA_TEXT;
                }
                m_bitButtons0.Add(itemTop);
                m_grid.Items.Add(itemTop);

                // BOTTOM
                ToolStripButton itemBottom = new ToolStripButton(m_items[(ushort)(2 * i + 1)]);
                if (!string.IsNullOrEmpty(itemBottom.Text))
                {
                    itemBottom.Image = ResourceGen.uncheck_all;
                    itemBottom.CheckOnClick = true;
                    itemBottom.CheckedChanged += itemBit_CheckedChanged;
                    itemBottom.Click += itemBit_Click;
                }
                else
                {
                    itemBottom.Text = BIT_NA_TEXT;
                }
                m_bitButtons1.Add(itemBottom);
                m_grid.Items.Add(itemBottom);
            }

            // Second strip holding the Reset and OK commands, hosted under the grid with a
            // separator between them.
            MenuStrip bottomStrip = new MenuStrip();
            bottomStrip.AllowItemReorder = false;
            bottomStrip.CanOverflow = false;
            bottomStrip.ShowItemToolTips = true;
            bottomStrip.GripStyle = ToolStripGripStyle.Hidden;
            bottomStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            bottomStrip.BackColor = Color.Transparent;
            bottomStrip.Dock = DockStyle.Fill;
            bottomStrip.ShowItemToolTips = false;

            m_resetButton = new ToolStripButton("Reset", null);
            m_resetButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            m_resetButton.Click += m_resetButton_Click;
            m_closeButton = new ToolStripButton("OK");
            m_closeButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            // Right alignment pushes OK to the far end of the strip, away from Reset.
            m_closeButton.Alignment = ToolStripItemAlignment.Right;
            m_closeButton.Click += m_closeButton_Click;

            bottomStrip.Items.Add(m_resetButton);
            bottomStrip.Items.Add(m_closeButton);

            m_dropDownMenu = new ToolStripDropDownMenu();
            m_dropDownMenu.MinimumSize = new Size(50, 0);
            m_dropDownMenu.Renderer = new ToolStripSystemRenderer();
            m_dropDownMenu.ShowCheckMargin = false;
            m_dropDownMenu.ShowImageMargin = false;
            m_dropDownMenu.ShowItemToolTips = false;
            m_dropDownMenu.BackColor = SystemColors.Window;
            m_dropDownMenu.AutoSize = true;
                        
            var upperHost = new ToolStripControlHost(m_grid);
            upperHost.AutoSize = true;
            m_dropDownMenu.Items.Add(upperHost);

            m_dropDownMenu.Items.Add(new ToolStripSeparator());

            var lowerHost = new ToolStripControlHost(bottomStrip);
            // Fixes the lower host to the grid's width instead of letting it size itself to its
            // two buttons.
            lowerHost.Width = m_grid.Width;
            lowerHost.AutoSize = false;
            m_dropDownMenu.Items.Add(lowerHost);

            // Opening the menu resynchronises the buttons with ItemValue, so a value changed
            // elsewhere is shown correctly.
            m_dropDownMenu.Opened += m_dropDownMenu_Opened;
        }

        /// <summary>
        /// Keeps each row's pair mutually exclusive: the partner's handler is detached while it is
        /// flipped so that change does not bounce back and undo this one. Example: checking the
        /// bottom button of row 2 unchecks its top button, then, outside a sync, GenerateHexValue
        /// sets bit 2 and Value is updated.
        /// </summary>
        private void itemBit_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripButton currentButton = (ToolStripButton)sender;
            UpdateBtnImage(currentButton);
            if (m_bitButtons0.Contains(currentButton))
            {
                int index = m_bitButtons0.IndexOf(currentButton);
                m_bitButtons1[index].CheckedChanged -= itemBit_CheckedChanged;
                m_bitButtons1[index].Checked = !m_bitButtons1[index].Checked;
                m_bitButtons1[index].CheckedChanged += itemBit_CheckedChanged;
                UpdateBtnImage(m_bitButtons1[index]);
            }
            else
            {
                int index = m_bitButtons1.IndexOf(currentButton);
                m_bitButtons0[index].CheckedChanged -= itemBit_CheckedChanged;
                m_bitButtons0[index].Checked = !m_bitButtons0[index].Checked;
                m_bitButtons0[index].CheckedChanged += itemBit_CheckedChanged;
                UpdateBtnImage(m_bitButtons0[index]);
            }
            if (!m_internalChanges)
            {
                ItemValue = GenerateHexValue();
                this.Value = ItemValue;
            }
        }

        private void itemBit_Click(object sender, EventArgs e)
        {
            // Marks the current cell as dirty in the owning table after a user click on a bit
            // button.
            this.OwningTable.NotifyCurrentCellDirty(true);
        }

        private void UpdateBtnImage(ToolStripButton btn)
        {
            // Called for both buttons of a pair, because the partner changes while its handler is
            // detached and would otherwise keep its old image.
            btn.Image = btn.Checked ? ResourceGen.check_all : ResourceGen.uncheck_all;
        }

        /// <summary>
        /// Checks every named top button; each change fires the pair handler, which unchecks the
        /// bottom partner and, since this runs outside a sync, rebuilds ItemValue with that bit
        /// cleared. Rows whose top button is N/A keep their current bit.
        /// </summary>
        private void ResetBits()
        {
            for (int i = 0; i < m_bitButtons0.Count; i++) 
            {
                if (m_bitButtons0[i].Text != BIT_NA_TEXT)
                {
                    m_bitButtons0[i].Checked = true;
                }   
            }
        }

        private ushort GenerateHexValue()
        {
            // Bit i comes from row i's bottom button. Example: with bottom buttons 0 and 2
            // checked, result is 1 | 4 = 5; bits above 15 are dropped by the ushort cast.
            uint result = 0;
            for (int i = 0; i < m_bitButtons1.Count; i++)
            {
                if (m_bitButtons1[i].Checked)
                    result = result | (uint)(1 << i);
            }
            return (ushort)result;
        }

        /// <summary>
        /// Builds the suffix from ItemValue, not from the buttons, naming the bottom button of each
        /// set bit. Example: ItemValue 5 with bottom texts A, B, C gives " (A, C)"; no set bit
        /// within the rows gives an empty string.
        /// </summary>
        private string GetDescription()
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            for (int i = 0; i < m_bitButtons1.Count; i++)
            {
                if (((1 & (ItemValue >> i)) > 0))
                {
                    string text = m_bitButtons1[i].Text;
                    str.Append( text + ", ");
                }
            }
            // TrimEnd removes the separator left after the last name.
            if (str.ToString().Length > 0)
                return string.Format(" ({0})", str.ToString().TrimEnd(new char[] { ',', ' ' }));
            else
                return "";
        }

        private string FormatValue(ushort value)
        {
            return CyApiUtils.ConvertToHex(value, false, true) + GetDescription();
        }

        /// <summary>
        /// The getter formats the stored value as hex plus bit names; the setter stores whatever it
        /// is given as Value without parsing it.
        /// </summary>
        public override string Text
        {
            get 
            {
                if (Value == null)
                {
                    return null;
                }
                return FormatValue((ushort)Value);
            }
            set
            {
                Value = value;
            }
        }

        private void UpdateCheckedButtons()
        {
            // Suppresses rebuilding ItemValue while the buttons are driven from it, because each
            // Checked change here fires the pair handler.
            m_internalChanges = true;
            for (int i = 0; i < m_bitButtons0.Count; i++) 
            {
                // A set bit checks the bottom button, whose handler unchecks the top one; a clear
                // bit checks the top button instead, unless that top button is N/A.
                if (((ItemValue & 1 << i) > 0))
                    m_bitButtons1[i].Checked = true;
                else if (m_bitButtons0[i].Text != BIT_NA_TEXT)
                {
                    m_bitButtons0[i].Checked = true;
                }
            }
            m_internalChanges = false;
        }

        private void m_dropDownMenu_Opened(object sender, EventArgs e)
        {
            UpdateCheckedButtons();
            m_grid.Focus();
        }

        private void m_resetButton_Click(object sender, EventArgs e)
        {
            ResetBits();
        }

        private void m_closeButton_Click(object sender, EventArgs e)
        {
            // Only hides the menu; each toggle has already updated the value, so there is nothing
            // left to commit here.
            m_dropDownMenu.Hide();
        }

        protected override void DrawContents(Graphics g, Rectangle clipBounds,
            Rectangle contentBounds, CyTableViewStyle style)
        {
            // When editable, the arrow's width is taken off the right side before the base class
            // draws the text, so the text never runs under the arrow.
            Rectangle rcontents = contentBounds;
            if (!this.Readonly)
            {
                Rectangle buttonBounds = CalcButtonBounds(contentBounds);
                buttonBounds = Rectangle.Intersect(buttonBounds, contentBounds);
                rcontents.Width -= buttonBounds.Width;

                // Falls back to the classic combo button when visual styles are unavailable.
                if (ComboBoxRenderer.IsSupported)
                {
                    ComboBoxState state = GetComboBoxState(style);
                    ComboBoxRenderer.DrawDropDownButton(g, buttonBounds, state);
                }
                else
                {
                    ButtonState state = GetButtonState(style);
                    ControlPaint.DrawComboButton(g, buttonBounds, state);
                }
            }
            base.DrawContents(g, clipBounds, rcontents, style);
        }

        public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            // -1 means no limit in that direction and is mapped to int.MaxValue for measuring.
            int x = (widthRestriction == -1) ? int.MaxValue : widthRestriction;
            int y = (heightRestriction == -1) ? int.MaxValue : heightRestriction;
            Size constraints = new Size(x, y);
            Rectangle rcontents = new Rectangle(this.ContentBounds.Location, constraints);
            // Measures Value.ToString() rather than the formatted Text, then adds the arrow width
            // plus one pixel.
            string s = Value.ToString();
            Size res = new CyTableViewTextCell.CyTextInfo(g, s, style, rcontents).PrefferedSize;

            Rectangle buttonBounds = CalcButtonBounds(this.ContentBounds);
            res.Width += buttonBounds.Width + 1;
            return res;
        }

        protected override Rectangle EditBounds
        {
            get
            {
                Rectangle res = base.EditBounds;
                // Narrows the edit area by the arrow width so it stays left of the drawn arrow; on
                // a read-only cell that width is zero.
                Rectangle buttonBounds = CalcButtonBounds(this.ContentBounds);
                return new Rectangle(res.X, res.Y,
                    res.Width - buttonBounds.Width, res.Height);
            }
        }

        private ComboBoxState GetComboBoxState(CyTableViewStyle style)
        {
            ComboBoxState state;
            // !Readonly == false is the same as Readonly, so Disabled is shown only for read-only
            // cells whose style asks for it.
            if (style.ShowDisabledOnReadonly && !Readonly == false)
            {
                state = ComboBoxState.Disabled;
            }
            else if (!Readonly && m_buttonHot)
            {
                if (m_leftMouseDownOnButton)
                {
                    state = ComboBoxState.Pressed;
                }
                else
                {
                    state = ComboBoxState.Hot;
                }
            }
            else
            {
                state = ComboBoxState.Normal;
            }
            return state;
        }


        /// <summary>
        /// Same mapping as GetComboBoxState, except that the hot state has no ButtonState
        /// equivalent and draws as Normal.
        /// </summary>
        private ButtonState GetButtonState(CyTableViewStyle style)
        {
            ButtonState state;
            if (style.ShowDisabledOnReadonly && !Readonly == false)
            {
                state = ButtonState.Inactive;
            }
            else if (!Readonly && m_buttonHot)
            {
                if (m_leftMouseDownOnButton)
                {
                    state = ButtonState.Pushed;
                }
                else
                {
                    state = ButtonState.Normal;
                }
            }
            else
            {
                state = ButtonState.Normal;
            }
            return state;
        }

        /// <summary>
        /// The arrow box sits at the right edge and is sized from the row height. Example: row
        /// height 20 and content right edge 200 give x 181 and width 18, ending at 199. Read-only
        /// cells get a zero-width box at the right edge, so callers subtract nothing.
        /// </summary>
        private Rectangle CalcButtonBounds(Rectangle contentBounds)
        {
            if (!Readonly)
            {
                int h = OwningRow != null ? OwningRow.Height : CyTableViewRow.DefaultHeight;
                return new Rectangle(
                    contentBounds.Right - (h - 1),
                    contentBounds.Y,
                    h - 2,
                    contentBounds.Height - 1);
            }
            return new Rectangle(contentBounds.Right, contentBounds.Y, 0, contentBounds.Height - 1);
        }

        protected override void OnMouseClick(CyTableViewMouseEventArgs e)
        {
            // The menu opens only while the flag is false, and the flag flips on every click,
            // read-only or not: click one opens, click two does not, click three opens again.
            if (!this.Readonly && !m_menuDisplayed)
            {
                DisplayDropDownControl();
            }
            m_menuDisplayed = !m_menuDisplayed;
            base.OnMouseClick(e);
        }

        private void DisplayDropDownControl()
        {
            Rectangle bounds = this.ClientBounds();
            // Anchors the menu at the cell's bottom-right corner and opens it below and to the
            // left, so its right edge lines up with the cell.
            m_dropDownMenu.Show(OwningTable, new Point(bounds.Right, bounds.Bottom), ToolStripDropDownDirection.BelowLeft);
        }

        protected override void OnMouseLeave()
        {
            // Invalidates only when the arrow's state actually changes, and checks for a cell that
            // has no owning table.
            if (m_buttonHot || m_leftMouseDownOnButton)
            {
                m_buttonHot = false;
                m_leftMouseDownOnButton = false;

                if ((object)OwningTable != null)
                {
                    OwningTable.Invalidate(this);
                }
            }
            base.OnMouseLeave();
        }

        protected override void OnMouseDown(CyTableViewMouseEventArgs e)
        {
            // A press is recorded only for the left button while the arrow is hot.
            if (m_buttonHot && e.Button == MouseButtons.Left)
            {
                m_leftMouseDownOnButton = true;
                OwningTable.Invalidate(this);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(CyTableViewMouseEventArgs e)
        {
            if (m_leftMouseDownOnButton)
            {
                m_leftMouseDownOnButton = false;
                OwningTable.Invalidate(this);
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The editing hooks are stubbed out: no editing control is created, no key starts edit
        /// mode and the edit value is just Value, so the value changes only through the drop-down.
        /// </summary>
        protected override void EditingControlShowingImpl() {}

        protected override bool EditingControlWantsKeyImpl()
        {
            return false;
        }

        protected override ICyTabelViewEditingControl CreateEditingControlImpl()
        {
            return null;
        }

        protected override bool KeyEntersEditModeImpl(KeyEventArgs e)
        {
            return false;
        }

        protected override void PositionEditingControlImpl() {}

        protected override object GetCellEditValueImpl()
        {
            return Value;
        }

        protected override void SetCellEditValueImpl(object value) {}
    }
}
