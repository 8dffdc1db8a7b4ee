/*
 * Gives a ComboBox whose list is a separate owned tool-window form holding a checked list box.
 * Each row there draws a checkbox, a colour swatch taken from a repeating palette, and the item's
 * text. The native dropdown is shrunk to 1 pixel, and opening the combo shows this form instead.
 * When the form is activated it records the combo's text and every item's check state. Losing
 * focus or pressing Enter writes the checked items, joined by ValueSeparator, into the combo's
 * text. Pressing Escape puts back the recorded states instead. Typing into the edit box is
 * blocked, and checking an item raises the combo's ItemCheck event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Text;

namespace CapSense_P4_v3_0.Tuner
{
    public class CyCheckedColorComboBox : System.Windows.Forms.ComboBox
    {
        #region Members

        /// <summary>
        /// Sixteen colours that GetNextColor hands out in order, starting again from the first
        /// after the last.
        /// </summary>
        private Color[] m_palette = new Color[] 
        {  Color.FromArgb(190, 38,  51),  Color.FromArgb(224, 111, 139), Color.FromArgb(73,  60,  43),  Color.FromArgb(164, 100, 34),
           Color.FromArgb(235, 137, 49),  Color.FromArgb(247, 226, 107), Color.FromArgb(47,  72,  78),  Color.FromArgb(68,  137, 26),
           Color.FromArgb(163, 206, 39),  Color.FromArgb(27,  38,  50),  Color.FromArgb(0,   87,  132), Color.FromArgb(49,  162, 242),
           Color.FromArgb(178, 220, 239), Color.FromArgb(0,   0,   0),   Color.FromArgb(157, 157, 157), Color.FromArgb(255, 255, 255) 
        };

        private IContainer components;
        private CyDropdown dropdown;
        /// <summary>
        /// Used both to join the checked item texts and to cut off the trailing copy afterwards. An
        /// empty separator is allowed, because zero characters are then removed.
        /// </summary>
        private String valueSeparator;

        /// <summary>
        /// Raised through cclb_ItemCheck whenever the inner list box reports an item check.
        /// </summary>
        public event ItemCheckEventHandler ItemCheck;

        #endregion


        #region Properties

        public String ValueSeparator
        {
            get
            {
                return valueSeparator;
            }
            set
            {
                valueSeparator = value;
            }
        }

        public bool CheckOnClick
        {
            get
            {
                return this.dropdown.List.CheckOnClick;
            }

            set
            {
                this.dropdown.List.CheckOnClick = value;
            }
        }

        public String DisplayMember
        {
            get
            {
                return this.dropdown.List.DisplayMember;
            }

            set
            {
                this.dropdown.List.DisplayMember = value;
            }
        }

        public CheckedListBox.ObjectCollection Items
        {
            get
            {
                return dropdown.List.Items;
            }
        }

        public CheckedListBox.CheckedItemCollection CheckedItems
        {
            get
            {
                return dropdown.List.CheckedItems;
            }
        }

        public CheckedListBox.CheckedIndexCollection CheckedIndices
        {
            get
            {
                return dropdown.List.CheckedIndices;
            }
        }

        /// <summary>
        /// Compares the combo's text now with the text recorded when the dropdown was last
        /// activated.
        /// </summary>
        public Boolean ValueChanged
        {
            get
            {
                return this.dropdown.ValueChanged;
            }
        }

        /// <summary>
        /// The dropdown and its list box got the array reference in the constructor. Assigning a
        /// new array here therefore leaves the colours they use unchanged.
        /// </summary>
        public Color[] Palette
        {
            get
            {
                return m_palette;
            }

            set
            {
                m_palette = value;
            }
        }

        /// <summary>
        /// Keyed by each item's ToString text and filled in when the list box control is created.
        /// </summary>
        public Dictionary<string, Color> ItemsColors
        {
            get 
            {
                return this.dropdown.ItemsColors;
            }
        }
        #endregion
       

        #region Methods
        public CyCheckedColorComboBox()
        {
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.valueSeparator = ", ";
            // A height of 1 keeps the native list out of view, so that DoDropDown's form is the
            // only list the user sees.
            this.DropDownHeight = 1;
            this.DropDownStyle = ComboBoxStyle.DropDown;

            // The dropdown has to exist before CheckOnClick is set, because that property writes
            // through to the dropdown's list.
            this.dropdown = new CyDropdown(this, this.Palette);
            this.CheckOnClick = true;
            // "None" is the same text that CloseDropdown writes when nothing is checked.
            this.Text = "None";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Overrides OnDropDown event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            DoDropDown();
        }

        /// <summary>
        /// Overrides OnDropDownClosed event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDropDownClosed(EventArgs e)
        {
            // Ignores the native close notification. DropDownClosed reaches listeners only when
            // CloseDropdown passes CyCCBoxEventArgs, which happens once the custom form has been
            // hidden.
            if (e is CyDropdown.CyCCBoxEventArgs)
            {
                base.OnDropDownClosed(e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // validate the passed key
            if (e.KeyCode == Keys.Down)
            {
                // The Down arrow opens the custom dropdown. It passes null, which goes on to
                // base.OnDropDown.
                OnDropDown(null);
            }
            // Marks the key as handled unless Alt is held or the key is Tab, Left, Right, Home or
            // End. Keys such as Delete therefore cannot edit the text, while the caret can still
            // move.
            e.Handled = (!(e.Alt) && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Left && 
                         e.KeyCode != Keys.Right && e.KeyCode != Keys.Home && e.KeyCode != Keys.End);
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // not allow to change the value
            e.Handled = true;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Helper method to get checked state of the item by position
        /// </summary>
        /// <param name="index">The index of checked item</param>
        /// <returns>True or False</returns>
        public bool GetItemChecked(int index)
        {
            // Checks the index against Items.Count before the call reaches the list box.
            if (index < 0 || index >= this.Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }

            return this.dropdown.List.GetItemChecked(index);
        }

        /// <summary>
        /// Helper methot to set checked state of the item by position
        /// </summary>
        /// <param name="index">The index of checked item</param>
        /// <param name="isChecked">checked state</param>
        public void SetItemChecked(int index, bool isChecked)
        {
            if (index < 0 || index >= this.Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }

            this.dropdown.List.SetItemChecked(index, isChecked);
            // Rebuilds the text right away. An empty selection gives an empty string here, whereas
            // CloseDropdown writes "None" in that case.
            this.Text = this.dropdown.GetCheckedItemsStringValue();
        }

        /// <summary>
        /// Helper method to get checked state of the item by position
        /// </summary>
        /// <param name="index">The index of checked item</param>
        /// <returns>CheckState of the item</returns>
        public CheckState GetItemCheckState(int index)
        {
            if (index < 0 || index >= this.Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }

            return this.dropdown.List.GetItemCheckState(index);
        }

        /// <summary>
        /// Helper methot to set checked state of the item by position
        /// </summary>
        /// <param name="index">The index of checked item</param>
        /// <param name="state">checked state</param>
        public void SetItemCheckState(int index, CheckState state)
        {
            if (index < 0 || index >= this.Items.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", "value out of range");
            }

            this.dropdown.List.SetItemCheckState(index, state);
            this.Text = this.dropdown.GetCheckedItemsStringValue();
        }

        /// <summary>
        /// Does a linear search on each item's ToString and returns the first match, or -1 when no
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

        #endregion


        #region Helper functions
        private void DoDropDown()
        {
            // Does nothing while the form is already showing, so a repeated DropDown does not move
            // it.
            if (!this.dropdown.Visible)
            {
                // position the dropdown
                Rectangle rect = this.RectangleToScreen(this.ClientRectangle);
                // Positions the form just below the combo, in screen coordinates.
                this.dropdown.Location = new Point(rect.X, rect.Y + this.Size.Height);

                // If the form would sit too low, it is moved up to sit above the combo. This check
                // uses the form's size from before the new Size is set further down.
                if (this.IsOutOfScreen(this.dropdown))
                {
                    this.dropdown.Location = new Point(this.dropdown.Left, rect.Top - this.dropdown.Height);
                }

                // The row count is clamped to between 1 and MaxDropDownItems. For example, 20
                // items with MaxDropDownItems 8 and ItemHeight 16 give 16 * 8 + 2 = 130, and 0
                // items give 18.
                int maxItems = dropdown.List.Items.Count;
                if (maxItems > this.MaxDropDownItems)
                {
                    maxItems = this.MaxDropDownItems;
                }
                else if (maxItems == 0)
                {
                    maxItems = 1;
                }
                int iHeight = this.dropdown.List.ItemHeight * maxItems + 2;

                dropdown.Size = new Size(this.Size.Width, iHeight);
                dropdown.Show(this);
            }
        }

        /// <summary>
        /// Places the form's client rectangle at this combo's own screen origin, then tests it
        /// against the working area of every screen. It returns true when any screen's working area
        /// ends above the rectangle's bottom plus 20% of the form's height. For example, with a
        /// bottom of 1000 and a height of 130, the limit is 1026, so a screen ending at 1020
        /// returns true.
        /// </summary>
        public bool IsOutOfScreen(Form form)
        {
            Screen[] screens = Screen.AllScreens;

            foreach (Screen screen in screens)
            {
                Rectangle formRect = this.RectangleToScreen(form.ClientRectangle);
                if (screen.WorkingArea.Bottom < formRect.Bottom + (form.Height * 0.2))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region CyDropdown class

        /// <summary>
        /// Created once per combo and then shown and hidden repeatedly, so its list and item
        /// colours persist between openings.
        /// </summary>
        internal class CyDropdown : System.Windows.Forms.Form
        {
            #region Members

            private CyCheckedColorComboBox m_ccbParent;
            private CyCustomCheckedListBox m_cclb;
            /// <summary>
            /// Each item's check state as recorded on activation, which CloseDropdown(false) writes
            /// back.
            /// </summary>
            private bool[] m_checkedStateArr;
            private String m_oldStrValue = String.Empty;

            /// <summary>
            /// Stops CloseDropdown from running twice for one opening. Enter or Escape call
            /// OnDeactivate directly, and the Hide that follows brings a real Deactivate, which
            /// this flag turns into a no-op. Without it, that second call would commit again.
            /// </summary>
            private bool DropdownClosed = true;
            #endregion


            #region Methods
            public CyDropdown(CyCheckedColorComboBox ccbParent, Color[] palette)
            {
                this.m_ccbParent = ccbParent;
                // Palette has to be set before InitializeComponent, because the list box
                // constructor takes it there.
                this.Palette = palette;

                InitializeComponent();

                this.ShowInTaskbar = false;

                m_cclb.ItemCheck += cclb_ItemCheck;

            }
            #endregion


            #region Properties
            public Boolean ValueChanged
            {
                get
                {
                    // When both texts are non-empty they are compared with string.CompareTo.
                    // Otherwise the result is true only when exactly one of them is empty, so ""
                    // against "A" gives true and "" against "" gives false.
                    string strNewValue = m_ccbParent.Text;
                    if (m_oldStrValue.Length > 0 && strNewValue.Length > 0)
                    {
                        return (m_oldStrValue.CompareTo(strNewValue) != 0);
                    }
                    return (m_oldStrValue.Length != strNewValue.Length);
                }
            }

            public CyCustomCheckedListBox List
            {
                get
                {
                    return m_cclb;
                }
            }

            public Color[] Palette
            {
                get;
                set;
            }

            public Dictionary<string, Color> ItemsColors
            {
                get 
                { 
                    return m_cclb.ItemsColors; 
                }
            }

            #endregion


            #region Helper functions
            private void InitializeComponent()
            {
                this.m_cclb = new CyCustomCheckedListBox(this.Palette);
                this.SuspendLayout();

                // 
                // m_cclb
                // 
                this.m_cclb.BorderStyle = BorderStyle.None;
                this.m_cclb.Dock = DockStyle.Fill;
                this.m_cclb.FormattingEnabled = true;
                this.m_cclb.Location = new Point(0, 0);
                this.m_cclb.Name = "cclb";
                this.m_cclb.Size = new Size(47, 15);
                this.m_cclb.TabIndex = 0;
   
                // 
                // CyDropdown
                // 
                this.AutoScaleDimensions = new SizeF(6F, 13F);
                this.AutoScaleMode = AutoScaleMode.Font;
                this.BackColor = SystemColors.Menu;
                this.ClientSize = new Size(47, 16);
                this.ControlBox = false;
                this.Controls.Add(m_cclb);       
                this.ForeColor = SystemColors.ControlText;
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                this.MinimizeBox = false;
                this.Name = "ccbParent";
                this.StartPosition = FormStartPosition.Manual;
                this.ResumeLayout(false);
            }
            /// <summary>
            /// Builds the checked item list string
            /// </summary>
            /// <returns>The value string</returns>
            public String GetCheckedItemsStringValue()
            {
                // Adds each checked item's display text plus the separator, then removes the
                // trailing separator. With A and C checked and ", ", "A, C, " becomes "A, C", and
                // with nothing checked the result is "".
                StringBuilder strCheckedItems = new StringBuilder(String.Empty);

                for (int i = 0; i < m_cclb.CheckedItems.Count; i++)
                {
                    strCheckedItems.Append(m_cclb.GetItemText(m_cclb.CheckedItems[i])).Append(m_ccbParent.ValueSeparator);
                }

                // drop the latest separator
                if (strCheckedItems.Length > 0)
                {
                    strCheckedItems.Remove(strCheckedItems.Length - m_ccbParent.ValueSeparator.Length, m_ccbParent.ValueSeparator.Length);
                }

                return strCheckedItems.ToString();
            }

            /// <summary>
            /// Closes the dropdown and assigns current value into the text
            /// </summary>
            public void CloseDropdown(Boolean enactChanges)
            {
                // Returns at once if this opening has already been closed.
                if (DropdownClosed) return;

                if (enactChanges)
                {
                    // Clears any native selection before the text is written. An empty result is
                    // shown as "None".
                    m_ccbParent.SelectedIndex = -1;
                    string       strSelectedItems = GetCheckedItemsStringValue();
                    m_ccbParent.Text = string.IsNullOrEmpty(strSelectedItems) ? "None" : strSelectedItems;
                }
                else
                {
                    // The recorded array was sized on activation, so the item count must not
                    // change while the dropdown is open.
                    for (int i = 0; i < m_cclb.Items.Count; ++i)
                    {
                        m_cclb.SetItemChecked(i, m_checkedStateArr[i]);
                    }
                }
                DropdownClosed = true;

                // Gives focus back to the combo before hiding, then raises DropDownClosed through
                // the filtered override.
                m_ccbParent.Focus();
                this.Hide();

                m_ccbParent.OnDropDownClosed(new CyCCBoxEventArgs(false));
            }
            #endregion

            protected override void OnActivated(EventArgs e)
            {
                base.OnActivated(e);
                // Each activation opens a new closing cycle and records the text and check states
                // that a cancel returns to.
                DropdownClosed = false;

                m_oldStrValue = m_ccbParent.Text;

                m_checkedStateArr = new bool[m_cclb.Items.Count];
                for (int i = 0; i < m_cclb.Items.Count; ++i)
                {
                    m_checkedStateArr[i] = m_cclb.GetItemChecked(i);
                }
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);

                // Enter and Escape pass CyCCBoxEventArgs to commit or cancel. A real loss of
                // focus, such as a click elsewhere, brings plain EventArgs and commits.
                CyCCBoxEventArgs args = e as CyCCBoxEventArgs;
                if (args != null)
                {
                    this.CloseDropdown(args.AssignValues);
                }
                else
                {
                    this.CloseDropdown(true);
                }
            }

            /// <summary>
            /// Passes the event on unchanged. CheckedListBox raises ItemCheck before the new state
            /// is stored, so e.NewValue holds the state the item is about to take.
            /// </summary>
            private void cclb_ItemCheck(object sender, ItemCheckEventArgs e)
            {
                if (m_ccbParent.ItemCheck != null)
                {
                    m_ccbParent.ItemCheck(sender, e);
                }
            }

            #region CyCheckedColorComboBox CyDropdown CyCCBoxEventArgs class
            /// <summary>
            /// Says whether closing commits the checked items to the combo text (true) or puts back
            /// the recorded states (false).
            /// </summary>
            internal class CyCCBoxEventArgs : EventArgs
            {
                #region Members
                private Boolean m_assignValues;
                #endregion


                #region Methods
                public CyCCBoxEventArgs(Boolean assignValues)
                {
                    m_assignValues = assignValues;
                }
                #endregion


                #region Properties
                public Boolean AssignValues
                {
                    get
                    {
                        return m_assignValues;
                    }
                }
                #endregion
            }
            #endregion

            #region CyCheckedColorComboBox CyDropdown CyCCLBox class

            internal class CyCustomCheckedListBox : CheckedListBox
            {
                #region Members
                /// <summary>
                /// Index of the next palette colour, wrapped back to 0 by GetNextColor.
                /// </summary>
                private int m_colorIndex;

                /// <summary>
                /// The last row selected by hovering, kept so that small mouse moves within the
                /// same row do not select it again.
                /// </summary>
                private int curSelIndex = -1;
                private Dictionary<string, Color> m_itemsColors = new Dictionary<string, Color>();
                #endregion
               
                #region Properties
                public Color[] Palette
                {
                    get;
                    set;
                }
                
                public Dictionary<string, Color> ItemsColors
                {
                    get 
                    { 
                        return m_itemsColors; 
                    }
                }
               
                #endregion

                #region Methods
                public CyCustomCheckedListBox(Color[] palette)
                {
                    base.SelectionMode = SelectionMode.One;
                    HorizontalScrollbar = true;

                    this.Palette = palette;
                }

                /// <summary>
                /// Draws a checkbox glyph padded by (row height − glyph width) / 2, then a 20-pixel
                /// swatch, then the text. For example, a 16-pixel row with a 13-pixel glyph gives 1
                /// pixel of padding. Each item's text must have an entry in m_itemsColors, or the
                /// dictionary indexer throws.
                /// </summary>
                protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
                {
                    Size checkBoxSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);

                    var drawRect = e.Bounds;

                    int checkBoxPadding = (drawRect.Height - checkBoxSize.Width) / 2;

                    e.DrawBackground();

                    bool isChecked = GetItemChecked(e.Index);

                    CheckBoxRenderer.DrawCheckBox(e.Graphics,
                                                  new Point(checkBoxPadding, e.Bounds.Top + checkBoxPadding),
                                                  isChecked ?
                                                    System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal :
                                                    System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);

                    using (StringFormat sf = new StringFormat
                                            {
                                                LineAlignment = StringAlignment.Center
                                            }
                    )
                    {
                        String text = Items[e.Index].ToString();

                        using (Brush colorBrush = new SolidBrush(this.m_itemsColors[text]))
                        {
                            //drawing color rectangle
                            var colorRect = new Rectangle(new Point(checkBoxPadding + checkBoxSize.Width + 1, e.Bounds.Top + checkBoxPadding),
                                                     new Size(20, checkBoxSize.Height - 1));
                            e.Graphics.DrawRectangle(Pens.Black, colorRect);
                            e.Graphics.FillRectangle(colorBrush, colorRect);

                            //drawing item text
                            e.Graphics.DrawString(text, this.Font, Brushes.Black, 
                                                  new Rectangle(colorRect.Width + e.Bounds.Height, e.Bounds.Top, 
                                                                e.Bounds.Width - e.Bounds.Height, e.Bounds.Height), sf);
                        }
                    }

                }
                #endregion

                /// <summary>
                /// Gives colours in item order once the control is created. Item texts must be
                /// unique, because Dictionary.Add throws on a duplicate key, and only items present
                /// at this point get a colour.
                /// </summary>
                protected override void OnCreateControl()
                {
                    base.OnCreateControl();

                    foreach (Object item in Items)
                    {
                        m_itemsColors.Add(item.ToString(), GetNextColor());
                    }
                }

                /// <summary>
                /// The list sits inside a CyDropdown, so Enter and Escape close through that form
                /// with commit and cancel respectively. Delete unchecks every item, and
                /// Shift+Delete checks every item.
                /// </summary>
                protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Return)
                    {
                        ((CyDropdown)this.Parent).OnDeactivate(new CyCCBoxEventArgs(true));

                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        ((CyDropdown)this.Parent).OnDeactivate(new CyCCBoxEventArgs(false));

                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.Delete)
                    {
                        for (int i = 0; i < Items.Count; i++)
                        {
                            SetItemChecked(i, e.Shift);
                        }
                        e.Handled = true;
                    }

                    base.OnKeyDown(e);
                }


                protected override void OnMouseMove(MouseEventArgs e)
                {
                    base.OnMouseMove(e);
                    // The selection highlight follows the mouse, and only rows under the pointer
                    // (index 0 or more) count.
                    int newSel = this.IndexFromPoint(e.Location);
                    if ((newSel >= 0) && (newSel != curSelIndex))
                    {
                        curSelIndex = newSel;
                        this.SetSelected(newSel, true);
                    }
                }

                /// <summary>
                /// Goes round the palette in order. With the default sixteen colours, the
                /// seventeenth item gets the first colour again.
                /// </summary>
                private Color GetNextColor()
                {
                    var color = Palette[m_colorIndex];
                    m_colorIndex++;
                    if (m_colorIndex == Palette.Length)
                    {
                        m_colorIndex = 0;
                    }

                    return color;
                }
            }


            #endregion

        }
        #endregion

    }
}
