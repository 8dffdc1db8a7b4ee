using System;
using System.Windows.Forms;
using NorleNo.Toolkit.TableView_v1;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using BLE_PDL_v2_10.API_Generation;

namespace BLE_PDL_v2_10.Controls
{
    /// <summary>
    /// Table cell holding a 16-bit value edited through a drop-down that shows each bit as a pair
    /// of buttons: clear (0) and set (1).
    /// </summary>
    public class CyTableViewHidReportInputCell : CyTableViewTextCell
    {
        #region Members

        private MenuStrip m_grid;
        private ToolStripDropDownMenu m_dropDownMenu;
        private readonly List<ToolStripButton> m_bitButtons0 = new List<ToolStripButton>();
        private readonly List<ToolStripButton> m_bitButtons1 = new List<ToolStripButton>();
        private ToolStripButton m_resetButton;
        private ToolStripButton m_closeButton;
        private bool m_buttonHot = false;
        private bool m_leftMouseDownOnButton = false;
        private bool m_menuDisplayed = false;
        private string BIT_NA_TEXT = "N/A";
        private bool m_internalChanges = false;
        /// <summary>
        /// Keyed by bit*2 for the bit-clear label and bit*2+1 for the bit-set label; an empty label
        /// marks that state as not available.
        /// </summary>
        private Dictionary<ushort, string> m_items;

        #endregion

        #region Properties

        public ushort ItemValue;

        #endregion

        public CyTableViewHidReportInputCell(ushort value, Dictionary<ushort, string> items): base(false)
        {
            ItemValue = value;
            m_items = items;
            CreateGridDropDown();
            Value = ItemValue;
        }

        #region Build Drop-down control

        private void CreateGridDropDown()
        {
            // create drop down
            m_grid = new MenuStrip();
            m_grid.AllowItemReorder = false;
            m_grid.CanOverflow = false;
            m_grid.ShowItemToolTips = false;
            m_grid.GripStyle = ToolStripGripStyle.Hidden;
            m_grid.LayoutStyle = ToolStripLayoutStyle.Table;
            m_grid.BackColor = Color.Transparent;
            m_grid.AutoSize = true;
            ((TableLayoutSettings)m_grid.LayoutSettings).ColumnCount = 3;

            // Two entries per bit, so a dictionary of 2n items gives n bit rows; for example 6
            // items give bits 0 to 2.
            for (int bit = 0; bit < m_items.Count / 2; ++bit)
            {
                ToolStripLabel lbl = new ToolStripLabel("Bit " + bit + ":");
                lbl.AutoSize = true;
                lbl.Margin = new Padding(lbl.Margin.Left, lbl.Margin.Top, 10, lbl.Margin.Bottom);
                m_grid.Items.Add(lbl);

                // bit = 0
                ToolStripButton b = new ToolStripButton(m_items[(ushort)(byte)(bit * 2)]);
                b.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                // The clear button starts checked, so a fresh row reads as 0 until
                // UpdateCheckedButtons runs on opening.
                if (!string.IsNullOrEmpty(b.Text))
                {
                    b.Image = ResourceGen.check_all;
                    b.CheckState = CheckState.Checked;
                    b.CheckOnClick = true;
                    b.CheckedChanged += itemBit_CheckedChanged;
                    b.Click += itemBit_Click;
                }
                else
                {
                    // N/A buttons get no handlers and stay unchecked, and later code recognises
                    // them by this text.
                    b.Text = BIT_NA_TEXT;
                }
                m_bitButtons0.Add(b);
                m_grid.Items.Add(b);
           
                // bit = 1
                ToolStripButton b2 = new ToolStripButton(m_items[(ushort)(byte)(bit * 2 + 1)]);
                if (!string.IsNullOrEmpty(b2.Text))
                {
                    b2.Image = ResourceGen.uncheck_all;
                    b2.CheckOnClick = true;
                    b2.CheckedChanged += itemBit_CheckedChanged;
                    b2.Click += itemBit_Click;
                }
                else
                {
                    b2.Text = BIT_NA_TEXT;
                }
                m_bitButtons1.Add(b2);
                m_grid.Items.Add(b2);
            }

            MenuStrip resetGrid = new MenuStrip();
            resetGrid.AllowItemReorder = false;
            resetGrid.CanOverflow = false;
            resetGrid.ShowItemToolTips = true;
            resetGrid.GripStyle = ToolStripGripStyle.Hidden;
            resetGrid.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            resetGrid.BackColor = Color.Transparent;
            resetGrid.Dock = DockStyle.Fill;
            resetGrid.ShowItemToolTips = false;

            m_resetButton = new ToolStripButton("Reset", null);
            m_resetButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            m_resetButton.Click += m_resetButton_Click;

            m_closeButton = new ToolStripButton("OK");
            m_closeButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            m_closeButton.Alignment = ToolStripItemAlignment.Right;
            m_closeButton.Click += m_closeButton_Click;

            resetGrid.Items.Add(m_resetButton);
            resetGrid.Items.Add(m_closeButton);

            m_dropDownMenu = new ToolStripDropDownMenu();
            m_dropDownMenu.MinimumSize = new Size(50, 0);
            m_dropDownMenu.Renderer = new ToolStripSystemRenderer();
            m_dropDownMenu.ShowCheckMargin = false;
            m_dropDownMenu.ShowImageMargin = false;
            m_dropDownMenu.ShowItemToolTips = false;
            m_dropDownMenu.BackColor = System.Drawing.SystemColors.Window;
            m_dropDownMenu.AutoSize = true;
            ToolStripControlHost host = new ToolStripControlHost(m_grid);
            host.AutoSize = true;
            m_dropDownMenu.Items.Add(host);
            m_dropDownMenu.Items.Add(new ToolStripSeparator());

            ToolStripControlHost bottomButtons = new ToolStripControlHost(resetGrid);
            // Width copied from the grid so both hosted strips line up; with AutoSize off it does
            // not follow later grid growth.
            bottomButtons.Width = m_grid.Width;
            bottomButtons.AutoSize = false;
            m_dropDownMenu.Items.Add(bottomButtons);
            m_dropDownMenu.Opened += m_dropDownMenu_Opened;
        }

        /// <summary>
        /// The two buttons of a bit work as a pair: checking one flips its partner. The partner's
        /// handler is detached during the flip so it does not flip this button back.
        /// </summary>
        private void itemBit_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripButton btn = (ToolStripButton)sender;
            UpdateBtnImage(btn);
            if (m_bitButtons0.Contains(btn))
            {
                int index = m_bitButtons0.IndexOf(btn);
                m_bitButtons1[index].CheckedChanged -= itemBit_CheckedChanged;
                m_bitButtons1[index].Checked = !m_bitButtons1[index].Checked;
                m_bitButtons1[index].CheckedChanged += itemBit_CheckedChanged;
                UpdateBtnImage(m_bitButtons1[index]);
            }
            else
            {
                int index = m_bitButtons1.IndexOf(btn);
                m_bitButtons0[index].CheckedChanged -= itemBit_CheckedChanged;
                m_bitButtons0[index].Checked = !m_bitButtons0[index].Checked;
                m_bitButtons0[index].CheckedChanged += itemBit_CheckedChanged;
                UpdateBtnImage(m_bitButtons0[index]);
            }

            // While the drop-down is being synced from ItemValue, the value is not regenerated
            // from a half-updated set of buttons.
            if (!m_internalChanges)
            {
                ItemValue = GenerateHexValue();
                Value = ItemValue;
            }
        }

        private void itemBit_Click(object sender, EventArgs e)
        {
            OwningTable.NotifyCurrentCellDirty(true);
        }

        private void UpdateBtnImage(ToolStripButton btn)
        {
            btn.Image = btn.Checked ? ResourceGen.check_all : ResourceGen.uncheck_all;
        }

        private void ResetBits()
        {
            // Checking the clear button flips its partner off through itemBit_CheckedChanged, so
            // this sets every available bit to 0 and updates the value.
            for (int i = 0; i < m_bitButtons0.Count; i++)
            {
                // skip N/A cells
                if (m_bitButtons0[i].Text != BIT_NA_TEXT)
                {
                    m_bitButtons0[i].Checked = true;
                }
            }
        }

        /// <summary>
        /// Bit i is set when its set button is checked; for example, set buttons checked at rows 0
        /// and 2 give 0x0005.
        /// </summary>
        private ushort GenerateHexValue()
        {
            uint hex = 0;
            for (int i = 0; i < m_bitButtons1.Count; i++)
            {
                if (m_bitButtons1[i].Checked)
                {
                    hex |= ((uint)(1 << i));
                }
            }
            return (ushort)hex;
        }

        #endregion

        #region Formatting

        // e.g. (Read, Write)
        private string GetDescription()
        {
            StringBuilder description = new StringBuilder();
            for (int i = 0; i < m_bitButtons1.Count; i++)
            {
                // The text comes from ItemValue rather than the buttons, so it lists the
                // set-labels of the bits in the stored value; for example, 0x0003 with labels Read
                // and Write gives " (Read, Write)".
                if ((1 & (ItemValue >> i)) > 0)
                {
                    string itemText = m_bitButtons1[i].Text;
                    description.Append(itemText + ", ");
                }
            }
            if (description.ToString().Length > 0)
            {
                // The trim removes the separator left after the last item.
                return " (" + description.ToString().TrimEnd(new char[]{',', ' '}) + ")";
            }
            return "";
        }

        private string FormatValue(ushort value)
        {
            return CyApiUtils.ConvertToHex(value, false, true) + GetDescription();
        }

        #endregion

        #region Final Cell Drawing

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
            m_internalChanges = true;
            for (int i = 0; i < m_bitButtons0.Count; i++)
            {
                // Only one button per bit is checked here; the paired handler unchecks the other,
                // so each row matches ItemValue.
                if ((ItemValue & (1 << i)) > 0)
                {
                    m_bitButtons1[i].Checked = true;
                }
                else if (m_bitButtons0[i].Text != BIT_NA_TEXT)
                {
                    m_bitButtons0[i].Checked = true;
                }
            }
            m_internalChanges = false;
        }

        #endregion

        #region Drop-down control events

        /// <summary>
        /// Buttons are synced from the value on every opening, so edits abandoned earlier are not
        /// shown.
        /// </summary>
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
            m_dropDownMenu.Hide();
        }

        #endregion

        #region Draw Combo-box button

        protected override void DrawContents(Graphics g, Rectangle clipBounds, Rectangle contentBounds, CyTableViewStyle style)
        {
            Rectangle textrect = contentBounds;
            if (!Readonly)
            {
                Rectangle buttonRect = CalcButtonBounds(contentBounds);
                buttonRect = Rectangle.Intersect(buttonRect, contentBounds);
                textrect.Width -= buttonRect.Width;
            
                if (ComboBoxRenderer.IsSupported)
                {
                    System.Windows.Forms.VisualStyles.ComboBoxState state = GetComboBoxState(style);
                    ComboBoxRenderer.DrawDropDownButton(g, buttonRect, state);
                }
                else
                {
                    ButtonState state = GetButtonState(style);
                    ControlPaint.DrawComboButton(g, buttonRect, state);
                }
            }
            base.DrawContents(g, clipBounds, textrect, style);
        }

        public override Size GetPrefferedContentSize(Graphics g, int widthRestriction, int heightRestriction, CyTableViewStyle style)
        {
            // A restriction of -1 means no limit, and int.MaxValue is used as the bound.
            int width = widthRestriction == -1 ? int.MaxValue : widthRestriction;
            int height = heightRestriction == -1 ? int.MaxValue : heightRestriction;

            Size maxSize = new Size(width, height);
            Rectangle r = new Rectangle(ContentBounds.Location, maxSize);
            string text =Value.ToString();
            CyTextInfo textInfo = new CyTextInfo(g, text, style, r);
            Size prefferedSize = textInfo.PrefferedSize;
            
            Rectangle buttonRect = CalcButtonBounds(ContentBounds);
            // Room is added for the drop-down button drawn at the right, plus one pixel.
            prefferedSize.Width += buttonRect.Width + 1;
            
            return prefferedSize;
        }

        protected override Rectangle EditBounds
        {
            get
            {
                Rectangle editRect = base.EditBounds;
                
                Rectangle buttonRect = CalcButtonBounds(ContentBounds);
                return new Rectangle(editRect.X, editRect.Y, editRect.Width - buttonRect.Width, editRect.Height);
            }
        }

        private System.Windows.Forms.VisualStyles.ComboBoxState GetComboBoxState(CyTableViewStyle style)
        {
            if (style.ShowDisabledOnReadonly && Readonly)
            {
                return System.Windows.Forms.VisualStyles.ComboBoxState.Disabled;
            }
            else if (!Readonly && m_buttonHot)
            {
                return m_leftMouseDownOnButton ? System.Windows.Forms.VisualStyles.ComboBoxState.Pressed : System.Windows.Forms.VisualStyles.ComboBoxState.Hot;
            }
            else
            {
                return System.Windows.Forms.VisualStyles.ComboBoxState.Normal;
            }
        }

        private ButtonState GetButtonState(CyTableViewStyle style)
        {
            if (style.ShowDisabledOnReadonly && Readonly)
            {
                return ButtonState.Inactive;
            }
            if (!Readonly && m_buttonHot)
            {
                return m_leftMouseDownOnButton ? ButtonState.Pushed : ButtonState.Normal;
            }
            else
            {
                return ButtonState.Normal;
            }
        }

        private Rectangle CalcButtonBounds(Rectangle contentBounds)
        {
            if (!Readonly)
            {
                // The button is square to the row height, with the default height used when the
                // cell is not yet in a row.
                int buttonWidth = (OwningRow != null) ? OwningRow.Height : CyTableViewRow.DefaultHeight;
                Rectangle buttonRect = new Rectangle(contentBounds.Right - (buttonWidth - 1),
                                                            contentBounds.Y, 
                                                            buttonWidth - 2, 
                                                            contentBounds.Height - 1);
                return buttonRect;
            }
            // A read-only cell gets a zero-width button, so callers that subtract its width leave
            // the text area unchanged.
            return new Rectangle(contentBounds.Right, contentBounds.Y, 0, contentBounds.Height - 1);
        }

        /// <summary>
        /// The flag toggles on every click, so one click opens the menu and the next one (often the
        /// click that closes it) is ignored.
        /// </summary>
        protected override void OnMouseClick(CyTableViewMouseEventArgs e)
        {
            if (!Readonly && !m_menuDisplayed)
            {
                DisplayDropDownControl();
            }
            m_menuDisplayed = !m_menuDisplayed;
            base.OnMouseClick(e);
        }

        private void DisplayDropDownControl()
        {
            Rectangle cell = ClientBounds();
            m_dropDownMenu.Show(OwningTable, new Point(cell.Right, cell.Bottom), ToolStripDropDownDirection.BelowLeft);
        }

        protected override void OnMouseLeave()
        {
            if (m_buttonHot || m_leftMouseDownOnButton)
            {
                m_buttonHot = false;
                m_leftMouseDownOnButton = false;
                if (OwningTable != null)
                {
                    OwningTable.Invalidate(this);
                }
            }
            base.OnMouseLeave();
        }

        protected override void OnMouseDown(CyTableViewMouseEventArgs e)
        {
            if (m_buttonHot && e.Button == MouseButtons.Left)
            {
                m_leftMouseDownOnButton = true;
                OwningTable.Invalidate(this);
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(CyTableViewMouseEventArgs e)
        {
            if (m_leftMouseDownOnButton )
            {
                m_leftMouseDownOnButton = false;
                OwningTable.Invalidate(this);
            }
            base.OnMouseUp(e);
        }
        #endregion

        #region Don't need edit control

        /// <summary>
        /// The cell is edited only through the drop-down, so there is no text editor and no key
        /// starts edit mode.
        /// </summary>
        protected override void EditingControlShowingImpl()
        {
        }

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

        protected override void PositionEditingControlImpl()
        {
        }

        #endregion

        #region Interface

        protected override object GetCellEditValueImpl()
        {
            return this.Value;
        }

        protected override void SetCellEditValueImpl(object value)
        {
        }

        #endregion
    }
}
