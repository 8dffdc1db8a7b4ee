/*
 * Provides the in-cell editor for grid cells that choose a key of type T plus a sub key of type S
 * from a CyDropDown. The editor is a ToolStrip holding a single drop-down button that shows the
 * current item's image. Assigning DropDown fills that button once: each selectable item gets a
 * JalvaLortripDropDownItem and, when the feature check passes and the item has sub items, a hosted
 * row of pictures. A mouse click, the Enter key or a picture choice all end in SelectItem, which
 * looks the key up, stores the item with its sub key, marks the grid's current cell dirty and
 * closes the list. DropDown and EditingControlDataGridView must both be set before any selection,
 * because that path uses both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace CapSense_P4_v3_0.Controls
{
    internal class CyDropDownEditingControl<T, S> : ToolStrip, IDataGridViewEditingControl
    {
        #region Constructors

        public CyDropDownEditingControl()
        {
            InitializeComponent();
        }

        #endregion


        #region Properties

        /// <summary>
        /// The setter reads value.Image for the button picture, so it needs a non-null item.
        /// </summary>
        public CyDropDownItem<T, S> Value
        {
            get { return m_value; }
            set
            {
                m_value = value;
                m_dropDownButton.Image = m_value.Image;
            }
        }

        /// <summary>
        /// The list is filled only while the button has no entries, so a drop-down assigned later
        /// keeps the first menu while lookups use the new dictionary.
        /// </summary>
        public CyDropDown<T, S> DropDown
        {
            get { return m_dropDown; }
            set
            {
                m_dropDown = value;
                if (!m_dropDownButton.HasDropDownItems)
                {
                    FillDropDownItems();
                }
            }
        }

        #endregion


        #region Interface "IDataGridViewEditingControl" Implementation

        /// <summary>
        /// Assigned by the hosting grid; NotifyDataGridViewOfValueChange calls through this
        /// reference.
        /// </summary>
        DataGridView IDataGridViewEditingControl.EditingControlDataGridView
        {
            get { return m_dataGridView; }
            set { m_dataGridView = value; }
        }
        
        object IDataGridViewEditingControl.EditingControlFormattedValue
        {
            get { return Value; }
            set { Value = value as CyDropDownItem<T, S>; }
        }

        int IDataGridViewEditingControl.EditingControlRowIndex
        {
            get { return m_rowIndex; }
            set { m_rowIndex = value; }
        }

        /// <summary>
        /// NotifyDataGridViewOfValueChange sets this to true after a selection.
        /// </summary>
        bool IDataGridViewEditingControl.EditingControlValueChanged
        {
            get { return m_valueChanged; }
            set { m_valueChanged = value; }
        }

        Cursor IDataGridViewEditingControl.EditingPanelCursor
        {
            get { return Cursor; }
        }

        bool IDataGridViewEditingControl.RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        /// <summary>
        /// Left empty, so the cell style's font and colors are not applied to the editor.
        /// </summary>
        void IDataGridViewEditingControl.ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        /// <summary>
        /// Masking with KeyCode drops modifiers, so Up, Down, Shift+Down and so on stay with the
        /// open list instead of moving the grid's current row. All other keys go to the grid.
        /// </summary>
        bool IDataGridViewEditingControl.EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Down:
                case Keys.Up:
                    return true;
            }
            return false;
        }

        object IDataGridViewEditingControl.GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return Value;
        }

        /// <summary>
        /// Opens the list as soon as editing starts, so entering the cell shows the choices at
        /// once; selectAll is ignored.
        /// </summary>
        void IDataGridViewEditingControl.PrepareEditingControlForEdit(bool selectAll)
        {
            m_dropDownButton.ShowDropDown();
        }

        #endregion


        #region Initialization

        /// <summary>
        /// The button has no arrow and no auto-size, so SetSize alone decides its bounds.
        /// RenderMode is set to Professional before Renderer is cast to
        /// ToolStripProfessionalRenderer, which that cast needs. The click handler wired here is
        /// removed in Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            m_dropDownButton = new ToolStripDropDownButton();
            SuspendLayout();
            // 
            // m_dropDownButton
            // 
            m_dropDownButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            m_dropDownButton.ImageScaling = ToolStripItemImageScaling.None;
            m_dropDownButton.ImageAlign = ContentAlignment.MiddleCenter;
            m_dropDownButton.AutoSize = false;
            m_dropDownButton.Margin = Padding.Empty;
            m_dropDownButton.Padding = Padding.Empty;
            m_dropDownButton.Overflow = ToolStripItemOverflow.Never;
            m_dropDownButton.ShowDropDownArrow = false;
            m_dropDownButton.DropDownItemClicked += m_dropDown_ItemClicked;
            Items.Add(m_dropDownButton);
            // 
            // this
            // 
            AutoSize = false;
            Capture = false;
            Dock = DockStyle.Fill;
            LayoutStyle = ToolStripLayoutStyle.Flow;
            GripStyle = ToolStripGripStyle.Hidden;
            RenderMode = ToolStripRenderMode.Professional;
            ((ToolStripProfessionalRenderer)Renderer).RoundedEdges = false;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion


        #region Finalize

        /// <summary>
        /// Detaches the DropDownItemClicked handler attached in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_dropDownButton.DropDownItemClicked -= m_dropDown_ItemClicked;
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Additional

        /// <summary>
        /// Non-selectable items such as CyWidgetDropDownItem.Empty are skipped, so they are never
        /// offered in the list.
        /// </summary>
        private void FillDropDownItems()
        {
            foreach (CyDropDownItem<T, S> dropDownItem in m_dropDown.Items.Values)
            {
                if (dropDownItem.Selectable)
                {
                    var toolStripDropDownItem = new JalvaLortripDropDownItem<T, S>(dropDownItem);
                    m_dropDownButton.DropDownItems.Add(toolStripDropDownItem);

                    // Sub pictures appear only when the feature check passes and SubItems is not
                    // null. A picture choice goes to the two-argument SelectItem with that
                    // picture's own sub key.
                    if (CyFeatureSet.IsFeatureSupported(CyEFeature.CDT222841) && dropDownItem.SubItems != null)
                    {
                        var pb = new CyDropDownPictureHostControl(dropDownItem.SubItems);
                        pb.ItemSelected += SelectItem;

                        // ToolStripControlHost wraps the plain Control so it can sit inside the
                        // entry's sub menu.
                        var pbHost = new ToolStripControlHost(pb);
                        pbHost.AutoSize = true;
                        pbHost.Margin = Padding.Empty;
                        pbHost.Padding = Padding.Empty;

                        toolStripDropDownItem.DropDownItems.Add(pbHost);
                    }
                }
            }
        }

        /// <summary>
        /// Example: for newSize 100×24, the button becomes 100×24 and every entry image is redrawn
        /// on a 91×24 canvas.
        /// </summary>
        public void SetSize(Size newSize)
        {
            Size = newSize;
            m_dropDownButton.Size = newSize;
            Size imageSize = new Size(newSize.Width - 8 - 1, newSize.Height);
            // PositionImage always starts from the entry's original image, so repeated calls do
            // not nest earlier canvases.
            foreach (ToolStripItem item in m_dropDownButton.DropDownItems)
            {
                var dropDownItem = item as JalvaLortripDropDownItem<T, S>;
                dropDownItem.PositionImage(imageSize);
            }
        }

        /// <summary>
        /// Marking the cell dirty tells the grid that the editor holds a new value to commit.
        /// </summary>
        private void NotifyDataGridViewOfValueChange()
        {
            m_valueChanged = true;
            m_dataGridView.NotifyCurrentCellDirty(true);
        }

        #endregion


        /// <summary>
        /// An unknown key is ignored and the list stays open. The stored item is the instance held
        /// in the drop-down's dictionary, so its SubKey change is visible wherever that instance is
        /// used.
        /// </summary>
        public void SelectItem(T key, S subKey)
        {
            if (m_dropDown.Items.ContainsKey(key))
            {
                // The field is assigned here, not Value, so this path leaves the button image
                // unchanged.
                m_value = m_dropDown.Items[key];
                m_value.SubKey = subKey;

                NotifyDataGridViewOfValueChange();
                m_dropDownButton.HideDropDown();
            }
        }
        
        /// <summary>
        /// Picks the entry with its DefaultSubKey, the sub key given when the item was constructed.
        /// </summary>
        public void SelectItem(T value)
        {
            if (m_dropDown.Items.ContainsKey(value))
            {
                S key = m_dropDown.Items[value].DefaultSubKey;
                SelectItem(value, key);
            }
        }

        /// <summary>
        /// Ignores clicked entries that are not JalvaLortripDropDownItem, such as the picture host,
        /// and keys missing from the dictionary.
        /// </summary>
        private void m_dropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var toolStripDropDownItem = e.ClickedItem as JalvaLortripDropDownItem<T, S>;
            if (toolStripDropDownItem != null && m_dropDown.Items.ContainsKey(toolStripDropDownItem.Key))
            {
                SelectItem(toolStripDropDownItem.Key);
            }
        }

        private delegate void CyItemSelectedDelegate(T key, S subKey);

        /// <summary>
        /// Lays out one picture per sub item in a single row, highlights the current one, and
        /// raises ItemSelected with that picture's key and sub key.
        /// </summary>
        private class CyDropDownPictureHostControl : Control
        {
            private const int ITEM_DISTANCE = 5;

            /// <summary>
            /// Example: two 32×32 images give a 74×32 control, with pictures at left 0 and 37. The
            /// trailing 5-pixel gap is included in the width.
            /// </summary>
            public CyDropDownPictureHostControl(CyDropDownSubItem<T, S>[] items)
            {
                int w = 0;
                int h = 0;
                foreach (CyDropDownSubItem<T, S> item in items)
                {
                    Image img = item.Image;
                    w += img.Width + ITEM_DISTANCE;
                    h = Math.Max(h, img.Height);
                }

                Width = w;
                Height = h;

                Margin = Padding.Empty;
                Padding = Padding.Empty;

                var left = 0;
                foreach (CyDropDownSubItem<T, S> item in items)
                {
                    var pb = new CyDropDownPictureBox(item.Key, item.SubKey, item.Image) { Left = left, Top = 0, Width = item.Image.Width, Height = item.Image.Height };
                    m_pbs.Add(pb);
                    Controls.Add(pb);
                    pb.Click += pb_Click;
                    pb.MouseEnter += pb_MouseEnter;
                    pb.MouseLeave += pb_MouseLeave;
                    left += pb.Width + ITEM_DISTANCE;
                }
            }

            /// <summary>
            /// Left and Right move the highlight, Enter selects it, and Up and Down are passed on
            /// as keystrokes. Any other key, or Enter with nothing highlighted, goes to the base
            /// handler.
            /// </summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                int currentIndex = -1;
                int increment = 0;

                switch (keyData)
                {
                    case Keys.Left:
                        currentIndex = m_pbs.IndexOf(m_currentPb);
                        increment = -1;
                        break;
                    case Keys.Right:
                        currentIndex = m_pbs.IndexOf(m_currentPb);
                        increment = 1;
                        break;
                    // Escape leaves the picture row and the arrow moves within the parent list.
                    // The trailing Right then opens the sub row of the entry reached.
                    case Keys.Up:
                        SendKeys.Send("{ESCAPE}");
                        SendKeys.Send("{UP}");
                        SendKeys.Send("{RIGHT}");
                        return true;
                    case Keys.Down:
                        SendKeys.Send("{ESCAPE}");
                        SendKeys.Send("{DOWN}");
                        SendKeys.Send("{RIGHT}");
                        return true;
                    case Keys.Enter:
                        if (m_currentPb != null && ItemSelected != null)
                        {
                            ItemSelected(m_currentPb.Key, m_currentPb.SubKey);
                            return true;
                        }
                        break;
                }

                if (increment == 0)
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }

                // With nothing highlighted, Right goes to the first picture and Left to the last.
                // From the first picture, Left closes the row with Escape. From the last picture,
                // Right wraps to index 0. Example: 3 pictures at index 2, Right gives 3, which
                // becomes 0.
                int newIndex = currentIndex + increment;
                if (currentIndex < 0)
                {
                    if (increment > 0)
                    {
                        newIndex = 0;
                    }
                    else if (increment < 0)
                    {
                        newIndex = m_pbs.Count - 1;
                    }
                }
                else
                {
                    if (newIndex < 0)
                    {
                        SendKeys.Send("{ESCAPE}");
                        return true;
                    }
                    else if (newIndex >= m_pbs.Count)
                    {
                        newIndex = 0;
                    }
                }

                UpdateCurrentPictureBox(m_pbs[newIndex]);

                return true;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    foreach (PictureBox pb in m_pbs)
                    {
                        if (pb != null)
                        {
                            pb.MouseEnter -= pb_MouseEnter;
                            pb.MouseLeave -= pb_MouseLeave;
                            pb.Click -= pb_Click;
                        }
                    }
                }

                base.Dispose(disposing);
            }

            /// <summary>
            /// The highlight is shown only through BackColor; passing null clears it.
            /// </summary>
            private void UpdateCurrentPictureBox(CyDropDownPictureBox pb)
            {
                if (m_currentPb != pb)
                {
                    if (m_currentPb != null)
                    {
                        m_currentPb.BackColor = SystemColors.Control;
                    }
                    m_currentPb = pb;
                    if (m_currentPb != null)
                    {
                        m_currentPb.BackColor = SystemColors.Highlight;
                    }
                }
            }

            private void pb_Click(object sender, EventArgs e)
            {
                var pb = sender as CyDropDownPictureBox;
                if (pb != null && ItemSelected != null)
                {
                    ItemSelected(pb.Key, pb.SubKey);
                }
            }

            private void pb_MouseEnter(object sender, EventArgs e)
            {
                var pb = sender as CyDropDownPictureBox;
                if (pb != null)
                {
                    UpdateCurrentPictureBox(pb);
                }
            }

            /// <summary>
            /// Clearing on mouse leave means the next arrow key starts from one end of the row
            /// again.
            /// </summary>
            private void pb_MouseLeave(object sender, EventArgs e)
            {
                var pb = sender as CyDropDownPictureBox;
                if (pb != null)
                {
                    UpdateCurrentPictureBox(null);
                }
            }

            /// <summary>
            /// A PictureBox that remembers the key and sub key it selects.
            /// </summary>
            private class CyDropDownPictureBox : PictureBox
            {
                public CyDropDownPictureBox(T key, S subKey, Image img)
                {
                    Key = key;
                    SubKey = subKey;
                    Image = img;
                }

                public T Key { get; private set; }
                public S SubKey { get; private set; }
            }

            private readonly List<CyDropDownPictureBox> m_pbs = new List<CyDropDownPictureBox>();

            /// <summary>
            /// Null when no picture is highlighted; IndexOf then returns -1, which ProcessCmdKey
            /// handles.
            /// </summary>
            private CyDropDownPictureBox m_currentPb;

            /// <summary>
            /// Wired by FillDropDownItems to the editor's two-argument SelectItem.
            /// </summary>
            public CyItemSelectedDelegate ItemSelected;
        }

        private DataGridView m_dataGridView;
        private bool m_valueChanged;
        private int m_rowIndex;
        private CyDropDownItem<T, S> m_value;

        private CyDropDown<T, S> m_dropDown;
        private ToolStripDropDownButton m_dropDownButton;
    }
    
    /// <summary>
    /// A menu entry for one drop-down item. It keeps the item's key for lookups and can re-center
    /// its image on a larger canvas.
    /// </summary>
    internal sealed class JalvaLortripDropDownItem<T, S> : ToolStripMenuItem
    {
        /// <summary>
        /// Kept so PositionImage always re-centers the unscaled source image.
        /// </summary>
        private readonly Image m_origImage;

        public T Key { get; private set; }

        public JalvaLortripDropDownItem(CyDropDownItem<T, S> item)
        {
            Key = item.Key;
            Image = item.Image;
            Text = item.Text;
            ImageScaling = ToolStripItemImageScaling.None;
            ImageAlign = ContentAlignment.MiddleCenter;
            Margin = Padding.Empty;
            Padding = Padding.Empty;

            m_origImage = Image;
        }

        /// <summary>
        /// A mouse down raises the entry's DropDownItemClicked notification with this entry as the
        /// clicked item.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            SelectItem();
            // do not call base function, else the drop down will not be hidden
        }

        /// <summary>
        /// Enter picks this entry's key through the editor that owns the parent button, with the
        /// default sub key. The key is reported as handled even when the owner is not that editor.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (keyData.HasFlag(Keys.Enter))
            {
                var dropDownControl = OwnerItem.Owner as CyDropDownEditingControl<T, S>;
                if (dropDownControl != null)
                {
                    dropDownControl.SelectItem(Key);
                }
                return true;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        private void SelectItem()
        {
            ToolStripItemClickedEventArgs args = new ToolStripItemClickedEventArgs(this);
            OnDropDownItemClicked(args);
        }

        public void PositionImage(Size size)
        {
            Image = GetOuterImage(m_origImage, size);
        }

        /// <summary>
        /// Integer division centers the image. Example: a 32×16 image on a 91×24 canvas is drawn at
        /// (29, 4). A larger image gets negative offsets and is clipped.
        /// </summary>
        public static Image GetOuterImage(Image innerImage, Size size)
        {
            var result = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(result))
            {
                var x = (result.Width - innerImage.Width) / 2;
                var y = (result.Height - innerImage.Height) / 2;
                g.DrawImage(innerImage, x, y);
            }
            return result;
        }
    }
}
