/*
 * A combo box whose drop-down is a separate form holding a checked list. Each item is drawn with a
 * checkbox, a color swatch and its text. The native list is kept to one pixel high. OnDropDown
 * instead places and shows CyDropdown, and the combo's Text becomes the checked item texts joined
 * by ValueSeparator, or "None" when nothing is checked. When the drop-down form activates it
 * records the text and check states. Losing focus or pressing Enter commits the current checks to
 * Text; Escape restores the recorded checks. Colors come from FillItemColors, which cycles the
 * palette and keys each color by the item's text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Text;

namespace CapSense.Tuner
{
    public class CyCheckedColorComboBox : ComboBox
    {
        private System.ComponentModel.IContainer components = null;
        
        private CyDropdown m_dropdown;

        private string m_valueSeparator;

        /// <summary>
        /// Sixteen colors handed out in order by GetNextColor. Once all have been used the cycle
        /// restarts, so the seventeenth item shares the first item's color.
        /// </summary>
        private Color[] m_palette = 
        {
            Color.FromArgb(190, 38, 51),
            Color.FromArgb(224, 111, 139),
            Color.FromArgb(73, 60, 43),
            Color.FromArgb(164, 100, 34),
            Color.FromArgb(235, 137, 49),
            Color.FromArgb(247, 226, 107),
            Color.FromArgb(47, 72, 78),
            Color.FromArgb(68, 137, 26),
            Color.FromArgb(163, 206, 39),
            Color.FromArgb(27, 38, 50),
            Color.FromArgb(0, 87, 132),
            Color.FromArgb(49, 162, 242),
            Color.FromArgb(178, 220, 239),
            Color.FromArgb(0, 0, 0),
            Color.FromArgb(157, 157, 157),
            Color.FromArgb(255, 255, 255)
        };

        /// <summary>
        /// Raised from the inner list's ItemCheck, with the inner list box as sender, while the
        /// checked state has not yet changed.
        /// </summary>
        public event ItemCheckEventHandler ItemCheck;

        public string ValueSeparator
        {
            get { return m_valueSeparator; }
            set { m_valueSeparator = value; }
        }

        /// <summary>
        /// This and the following members forward to the inner list, so they are only usable after
        /// the constructor has created m_dropdown.
        /// </summary>
        public bool CheckOnClick
        {
            get { return m_dropdown.List.CheckOnClick; }
            set { m_dropdown.List.CheckOnClick = value; }
        }

        public string DisplayMember
        {
            get { return m_dropdown.List.DisplayMember; }
            set { m_dropdown.List.DisplayMember = value; }
        }

        public CheckedListBox.ObjectCollection Items
        {
            get { return m_dropdown.List.Items; }
        }

        public CheckedListBox.CheckedItemCollection CheckedItems
        {
            get { return m_dropdown.List.CheckedItems; }
        }

        public CheckedListBox.CheckedIndexCollection CheckedIndices
        {
            get { return m_dropdown.List.CheckedIndices; }
        }

        /// <summary>
        /// True when Text differs from the value recorded when the drop-down last activated.
        /// </summary>
        public bool ValueChanged
        {
            get { return m_dropdown.ValueChanged; }
        }

        /// <summary>
        /// The drop-down receives this array reference once, in the constructor. Assigning a new
        /// array here later does not change the colors the drop-down hands out.
        /// </summary>
        public Color[] Palette
        {
            get { return m_palette; }
            set { m_palette = value; }
        }

        public Dictionary<string, Color> ItemsColors
        {
            get { return m_dropdown.ItemsColors; }
        }

        #region Constructor

        public CyCheckedColorComboBox() : base()
        {
            // A one-pixel drop-down height keeps the native list out of the way so that CyDropdown
            // can be shown in its place.
            DrawMode = DrawMode.OwnerDrawVariable;
            m_valueSeparator = ", ";
            DropDownHeight = 1;
            DropDownStyle = ComboBoxStyle.DropDown;
            // Must come before CheckOnClick is set, because that property writes through to
            // m_dropdown.List.
            m_dropdown = new CyDropdown(this, Palette);
            CheckOnClick = true;                        
            // Matches the text CloseDropdown writes when nothing is checked.
            Text = "None";
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The base call raises the DropDown event first; the custom form is then shown.
        /// </summary>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);                                    
            DoDropDown();
        }

        /// <summary>
        /// The native close notification is dropped. Only the CyCCBoxEventArgs sent by
        /// CloseDropdown reach the base, so DropDownClosed handlers run when the custom form
        /// actually hides.
        /// </summary>
        protected override void OnDropDownClosed(EventArgs e)
        {
            if (e is CyDropdown.CyCCBoxEventArgs)
                base.OnDropDownClosed(e);
        }

        /// <summary>
        /// Down opens the custom drop-down. Every other key except Alt combinations, Tab, Left,
        /// Right, Home and End is marked handled, so the text cannot be edited from the keyboard.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                OnDropDown(null);
            }
            e.Handled = (!e.Alt && e.KeyCode != Keys.Tab &&
                (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right &&
                e.KeyCode != Keys.Home && e.KeyCode != Keys.End));
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Swallows all typed characters, so Text changes only through the check methods and
        /// CloseDropdown.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            DroppedDown = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Throws ArgumentOutOfRangeException when index is negative or larger than Items.Count.
        /// </summary>
        public bool GetItemChecked(int index)
        {
            if (index < 0 || index > Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }
            return m_dropdown.List.GetItemChecked(index);
        }

        public void SetItemChecked(int index, bool isChecked)
        {
            if (index < 0 || index > Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }
            m_dropdown.List.SetItemChecked(index, isChecked);
            // Rebuilds Text immediately. With no items checked, Text becomes an empty string here,
            // whereas CloseDropdown writes "None".
            Text = m_dropdown.GetCheckedItemsStringValue();
        }

        public CheckState GetItemCheckState(int index)
        {
            if (index < 0 || index > Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }
            return m_dropdown.List.GetItemCheckState(index);
        }

        public void SetItemCheckState(int index, CheckState state)
        {
            if (index < 0 || index > Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }
            m_dropdown.List.SetItemCheckState(index, state);
            Text = m_dropdown.GetCheckedItemsStringValue();
        }

        /// <summary>
        /// Returns the index of the first item whose ToString equals name exactly, or -1 when no
        /// item matches.
        /// </summary>
        public int GetItemIndexByName(string name)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].ToString() == name)
                {
                    return i;
                }
            }
            return -1;
        }

        public void FillItemColors()
        {
            m_dropdown.FillItemColors();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Does nothing if the form is already showing. Otherwise the form is placed just below the
        /// combo and moved above it when IsOutOfScreen reports overflow. Its height is the item
        /// count clamped to the range 1 to MaxDropDownItems, times the item height, plus 2. For
        /// example, with 20 items, a MaxDropDownItems of 8 and an item height of 15, the height is
        /// 8 × 15 + 2 = 122.
        /// </summary>
        private void DoDropDown()
        {
            if (!m_dropdown.Visible)
            {
                Rectangle rect = RectangleToScreen(ClientRectangle);
                m_dropdown.Location = new Point(rect.X, rect.Y + Size.Height);
                if (IsOutOfScreen(m_dropdown))
                {
                    m_dropdown.Location = new Point(m_dropdown.Left, rect.Top - m_dropdown.Height);
                }                

                int c = m_dropdown.List.Items.Count;
                if (c > MaxDropDownItems)
                {
                    c = MaxDropDownItems;
                }
                else if (c == 0)
                {
                    c = 1;
                }
                m_dropdown.Size = new Size(Size.Width, (m_dropdown.List.ItemHeight * c) + 2);
                m_dropdown.Show(this);
            }
        }

        /// <summary>
        /// Returns true as soon as any screen's working-area bottom lies above the form's bottom
        /// plus a fifth of its height. For example, with a form bottom of 900, a form height of 100
        /// and a working-area bottom of 950, the test is 950 &lt; 920, which is false.
        /// </summary>
        public bool IsOutOfScreen(Form form)
        {
            Screen[] screens = Screen.AllScreens;
            foreach (Screen s in screens)
            {
                if (s.WorkingArea.Bottom < RectangleToScreen(form.ClientRectangle).Bottom + form.Height * 0.2)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Nested classes

        /// <summary>
        /// The floating form that plays the part of the combo's list. It owns the check-state
        /// snapshot and the item-to-color map.
        /// </summary>
        internal class CyDropdown : Form
        {
            #region Private fields

            private CyCheckedColorComboBox m_ccbParent;
            private CyCustomCheckedListBox m_cclb;
            public bool m_drawItems;
            private int m_colorIndex;           
            private Dictionary<string, Color> m_itemsColors;

            /// <summary>
            /// Starts true, so CloseDropdown does nothing until OnActivated has taken a snapshot;
            /// this also stops a second close.
            /// </summary>
            private bool DropdownClosed = true;
            private string m_oldStrValue = string.Empty;
            private bool[] m_checkedStateArr;

            #endregion

            #region Constructor

            public CyDropdown(CyCheckedColorComboBox ccbParent, Color[] palette)
            {
                m_ccbParent = ccbParent;
                Palette = palette;
                InitializeComponent();
                ShowInTaskbar = false;
                m_itemsColors = new Dictionary<string, Color>();
                m_cclb.ItemsColors = m_itemsColors;
                m_cclb.ItemCheck += new ItemCheckEventHandler(cclb_ItemCheck);
            }

            #endregion

            #region Properties

            /// <summary>
            /// When both strings are non-empty the comparison uses CompareTo. When either is empty,
            /// only the lengths are compared, which catches exactly one side being empty.
            /// </summary>
            public bool ValueChanged
            {
                get
                {
                    string str = m_ccbParent.Text;
                    if (m_oldStrValue.Length > 0 && str.Length > 0)
                    {
                        return !(m_oldStrValue.CompareTo(str) == 0);
                    }
                    return !(m_oldStrValue.Length == str.Length);
                }
            }

            public CyCustomCheckedListBox List
            {
                get { return m_cclb; }
            }

            public Color[] Palette { get; set; }

            public Dictionary<string, Color> ItemsColors
            {
                get { return m_cclb.ItemsColors; }
            }

            #endregion

            #region Overrides

            /// <summary>
            /// Records the text and every item's check state so that CloseDropdown(false) can roll
            /// back to them.
            /// </summary>
            protected override void OnActivated(EventArgs e)
            {
                base.OnActivated(e);
                DropdownClosed = false;
                m_oldStrValue = m_ccbParent.Text;                
                m_checkedStateArr = new bool[m_cclb.Items.Count];
                for (int i = 0; i < m_cclb.Items.Count; i++)
                {
                    m_checkedStateArr[i] = m_cclb.GetItemChecked(i);
                }
            }

            /// <summary>
            /// Deactivation caused by a focus loss commits the changes. Enter and Escape in the
            /// list call this method directly with explicit arguments.
            /// </summary>
            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);

                CyCCBoxEventArgs arg = e as CyCCBoxEventArgs;
                if (arg != null)
                    CloseDropdown(arg.AssignValues);
                else
                    CloseDropdown(true);
            }

            #endregion
            
            #region Private methods

            private void InitializeComponent()
            {
                this.m_cclb = new CyDropdown.CyCustomCheckedListBox();
                this.SuspendLayout();
                // 
                // m_cclb
                // 
                this.m_cclb.BorderStyle = BorderStyle.None;
                this.m_cclb.Dock = DockStyle.Fill;
                this.m_cclb.FormattingEnabled = true;
                this.m_cclb.CheckOnClick = true;
                this.m_cclb.Location = new Point(0, 0);
                this.m_cclb.Name = "cclb";
                this.m_cclb.Size = new Size(47, 15);
                this.m_cclb.TabIndex = 0;
                // 
                // this
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = AutoScaleMode.Font;
                this.BackColor = SystemColors.Menu;
                this.ClientSize = new Size(47, 16);
                this.ControlBox = false;
                this.Controls.Add(this.m_cclb);
                this.ForeColor = SystemColors.ControlText;
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                this.MinimizeBox = false;
                this.Name = "ccbParent";
                this.StartPosition = FormStartPosition.Manual;
                this.ResumeLayout(false);
            }

            /// <summary>
            /// m_colorIndex is never reset, so a later FillItemColors call continues the cycle
            /// where the last one stopped instead of starting again at the first color.
            /// </summary>
            private Color GetNextColor()
            {
                Color result = Palette[m_colorIndex++];
                if (m_colorIndex == Palette.Length)
                {
                    m_colorIndex = 0;
                }
                return result;
            }

            /// <summary>
            /// Keys are item texts, so two items with the same text make Dictionary.Add throw
            /// ArgumentException.
            /// </summary>
            public void FillItemColors()
            {
                m_itemsColors.Clear();
                foreach (var item in List.Items)
                {
                    m_itemsColors.Add(item.ToString(), GetNextColor());
                }
            }

            /// <summary>
            /// Appends a separator after every checked item and then cuts off the final one. For
            /// example, "A, B, " becomes "A, B".
            /// </summary>
            public string GetCheckedItemsStringValue()
            {
                StringBuilder sb = new StringBuilder(string.Empty);
                for (int i = 0; i < m_cclb.CheckedItems.Count; i++)
                {
                    sb.Append(m_cclb.GetItemText(m_cclb.CheckedItems[i])).Append(m_ccbParent.ValueSeparator);
                }
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - m_ccbParent.ValueSeparator.Length, m_ccbParent.ValueSeparator.Length);
                }

                return sb.ToString();
            }

            /// <summary>
            /// The rollback branch indexes the snapshot by the current item count, so the item
            /// count must not change while the drop-down is open.
            /// </summary>
            public void CloseDropdown(bool enactChanges)
            {
                if (DropdownClosed)
                    return;

                if (enactChanges)
                {
                    // Clearing the selection before assigning Text keeps the selected item from
                    // governing the combo's text.
                    m_ccbParent.SelectedIndex = -1;
                    string str = GetCheckedItemsStringValue();
                    m_ccbParent.Text = string.IsNullOrEmpty(str) ? "None" : str;  
                }
                else
                {
                    for (int i = 0; i < m_cclb.Items.Count; i++)
                    {
                        m_cclb.SetItemChecked(i, m_checkedStateArr[i]);
                    }
                }

                // Set before Hide, so a deactivation raised while hiding finds the flag set and
                // returns early.
                DropdownClosed = true;                
                m_ccbParent.Focus();
                Hide();                
                // This argument type is what lets the combo's OnDropDownClosed override pass the
                // event on to the base class.
                m_ccbParent.OnDropDownClosed(new CyCCBoxEventArgs(false));
            }

            /// <summary>
            /// Forwards each check change to the combo's ItemCheck subscribers, if there are any.
            /// </summary>
            private void cclb_ItemCheck(object sender, ItemCheckEventArgs e)
            {
                if (m_ccbParent.ItemCheck != null)
                    m_ccbParent.ItemCheck(sender, e);
            }

            #endregion
            
            #region Nested classes

            internal class CyCCBoxEventArgs : EventArgs
            {
                private readonly bool m_assignValues;

                public CyCCBoxEventArgs(bool assignValues)
                {
                    m_assignValues = assignValues;
                }

                #region Properties

                public bool AssignValues
                {
                    get { return m_assignValues; }
                }

                #endregion
            }

            /// <summary>
            /// Draws the swatches, maps Enter, Escape and Delete to drop-down actions, and selects
            /// whichever item the pointer is over.
            /// </summary>
            internal class CyCustomCheckedListBox : CheckedListBox
            {
                private int curSelIndex = -1;

                public CyCustomCheckedListBox()
                    : base()
                {
                    SelectionMode = SelectionMode.One;
                    HorizontalScrollbar = true;
                }

                public Dictionary<string, Color> ItemsColors { get; set; }

                /// <summary>
                /// The checkbox is centered vertically: a 15-pixel row with a 13-pixel glyph gives
                /// an offset of 1. A 20-pixel swatch outlined in black follows the glyph and is
                /// filled only when ItemsColors has an entry for the item's text. The text starts
                /// at the swatch width plus the row height.
                /// </summary>
                protected override void OnDrawItem(DrawItemEventArgs e)
                {
                    Size glyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.MixedNormal);
                    Rectangle bounds = e.Bounds;
                    int offset = (bounds.Height - glyphSize.Width) / 2;
                    e.DrawBackground();
                    bool isChecked = GetItemChecked(e.Index);
                    CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(offset, e.Bounds.Top + offset), (isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal));
                    using (StringFormat sf = new StringFormat() { LineAlignment = StringAlignment.Center })
                    {
                        string value = Items[e.Index].ToString();
                        var colorRect = new Rectangle(new Point(offset + glyphSize.Width + 1, e.Bounds.Top + offset), new Size(20, glyphSize.Height - 1));
                        e.Graphics.DrawRectangle(Pens.Black, colorRect);
                        if (ItemsColors != null && ItemsColors.ContainsKey(value))
                        {
                            using (var brush = new SolidBrush(ItemsColors[value]))
                            {
                                e.Graphics.FillRectangle(brush, colorRect);
                            }
                        }
                        e.Graphics.DrawString(value, Font, Brushes.Black, new Rectangle(colorRect.Width + e.Bounds.Height, e.Bounds.Top, e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), sf);
                    }
                }

                /// <summary>
                /// Enter commits and Escape reverts, both by calling the parent form's
                /// OnDeactivate. Delete unchecks every item, and Shift+Delete checks every item.
                /// </summary>
                protected override void OnKeyDown(KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        ((CyDropdown)Parent).OnDeactivate(new CyCCBoxEventArgs(true));
                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        ((CyDropdown)Parent).OnDeactivate(new CyCCBoxEventArgs(false));
                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.Delete)
                    {
                        for (int i = 0; i < Items.Count; i++)
                        {
                            this.SetItemChecked(i, e.Shift);
                        }
                        e.Handled = true;
                    }
                    base.OnKeyDown(e);
                }

                /// <summary>
                /// Selects the item under the pointer, but only when the hovered index changes,
                /// which avoids reselecting on every mouse move.
                /// </summary>
                protected override void OnMouseMove(MouseEventArgs e)
                {
                    base.OnMouseMove(e);

                    int index = this.IndexFromPoint(e.Location);
                    if (index >= 0 && index != curSelIndex)
                    {
                        curSelIndex = index;
                        this.SetSelected(index, true);
                    }
                }
            }

            #endregion
        }
        #endregion
    }
}
