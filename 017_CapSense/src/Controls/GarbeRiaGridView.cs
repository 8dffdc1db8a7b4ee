/*
 * Extends a DataGridView with drag-and-drop row reordering, a hook raised before cell mouse-down
 * handling that can suppress that handling, and a nestable suspension of editing around
 * programmatic row changes. OnMouseDown records the pressed row and a drag-size box around the
 * press point. OnMouseMove starts a Move drag of that row once the left button leaves the box, and
 * OnDragDrop hit-tests the drop point and calls ChangeRowIndex, which moves the row and raises
 * RowIndexChanged. SuspendEdit and ResumeEdit share a counter and a saved edit mode, so they must
 * be called in pairs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
    class GarbeRiaGridView : DataGridView
    {
        #region Fields

        /// <summary>
        /// Box of the system drag size centered on the press point; Rectangle.Empty when the press
        /// missed a row, which blocks dragging.
        /// </summary>
        private Rectangle m_dragBoxFromMouseDown;
        /// <summary>
        /// Row under the last press, -1 when none; OnMouseMove drags this row.
        /// </summary>
        private int m_rowIndexFromMouseDown;
        private int m_rowIndexOfItemUnderMouseToDrop;
        private bool m_skipCellMouseDown = false;
        /// <summary>
        /// Nesting depth of SuspendEdit calls; m_editMode holds the mode to restore when the depth
        /// returns to zero.
        /// </summary>
        private int m_suspendCount = 0;
        private DataGridViewEditMode m_editMode;

        #endregion

        #region Events

        /// <summary>
        /// Raised at the start of every cell mouse-down, before any base handling, so handlers can
        /// set SkipCellMouseDown for this click.
        /// </summary>
        public event DataGridViewCellMouseEventHandler CellMouseDownPre;

        public event EventHandler<GarbeRiaGridViewRowIndexChangedEventArgs> RowIndexChanged;

        #endregion

        #region Propreties

        public bool SkipCellMouseDown
        {
            set { m_skipCellMouseDown = value; }
            get { return m_skipCellMouseDown; }
        }

        #endregion

        /// <summary>
        /// The flag is read after the pre-event, so a handler can suppress this click; presses on
        /// the column header (row -1) never reach the base.
        /// </summary>
        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            OnCellMouseDownPre(e);
            if (!m_skipCellMouseDown && e.RowIndex >= 0)
            {
                base.OnCellMouseDown(e);
            }
        }

        protected void OnCellMouseDownPre(DataGridViewCellMouseEventArgs e)
        {
            if (CellMouseDownPre != null)
            {
                CellMouseDownPre(this, e);
            }
        }

        /// <summary>
        /// Saves the current mode only when it is not already EditProgrammatically, so nested calls
        /// keep the user's mode: starting from EditOnEnter, two calls leave the count at 2 and
        /// m_editMode as EditOnEnter.
        /// </summary>
        public void SuspendEdit()
        {
            m_suspendCount++;
            if (this.EditMode != DataGridViewEditMode.EditProgrammatically)
            {
                m_editMode = this.EditMode;
            }
            this.EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        public void ResumeEdit()
        {
            m_suspendCount--;
            // Restores only at the outermost call, and clamping to zero stops an extra call from
            // driving the count negative. Selection and the current cell are cleared first, so no
            // cell is in edit when the mode returns.
            if (m_suspendCount <= 0)
            {
                m_suspendCount = 0;
                this.ClearSelection();
                this.CurrentCell = null;
                this.EditMode = m_editMode;
            }
        }

        /// <summary>
        /// Wrapping the change in SuspendEdit and ResumeEdit keeps the grid from entering edit on
        /// the affected cell.
        /// </summary>
        public void AddNewRow()
        {
            SuspendEdit();
            this.Rows.Add();
            ResumeEdit();
        }

        public void DeleteRow(int rowIndex)
        {
            SuspendEdit();
            this.Rows.RemoveAt(rowIndex);
            ResumeEdit();
        }

        /// <summary>
        /// Ignores -1, the new-row placeholder and a move to the same index. The new index applies
        /// after removal: moving row 1 to 3 in five rows removes it (rows 2 to 4 shift to 1 to 3)
        /// and then inserts it at 3.
        /// </summary>
        public void ChangeRowIndex(int rowIndexOld, int rowIndexNew)
        {
            if ((rowIndexOld == -1)
                || (rowIndexOld == NewRowIndex)
                || (rowIndexNew == -1)
                || (rowIndexNew == NewRowIndex)
                || (rowIndexOld == rowIndexNew))
            {
                return;
            }

            DataGridViewRow row = this.Rows[rowIndexOld];
            this.Rows.RemoveAt(rowIndexOld);
            this.Rows.Insert(rowIndexNew, row);
            // Raised only when a row actually moved.
            if (this.RowIndexChanged != null)
            {
                this.RowIndexChanged(this, new GarbeRiaGridViewRowIndexChangedEventArgs(rowIndexOld, rowIndexNew));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // A drag starts only when the left button is held, the press hit a row, the pointer
            // has left the drag box and the pressed row still exists; DoDragDrop returns only
            // after the drag ends.
            if (((e.Button & MouseButtons.Left) == MouseButtons.Left) &&
                    (m_dragBoxFromMouseDown != Rectangle.Empty) &&
                    (!m_dragBoxFromMouseDown.Contains(e.X, e.Y) &&
                    (m_rowIndexFromMouseDown < this.RowCount)))
            {
                // Proceed with the drag-and-drop, passing in the row.                    
                DragDropEffects dropEffect = this.DoDragDrop(
                        this.Rows[m_rowIndexFromMouseDown],
                        DragDropEffects.Move);

            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Get the index of the item the mouse is below.
            DataGridView.HitTestInfo hitTest = this.HitTest(e.X, e.Y);
            m_rowIndexFromMouseDown = hitTest.RowIndex;

            if (m_rowIndexFromMouseDown != -1)
            {
                // Remember the point where the mouse down occurred. 
                // The DragSize indicates the size that the mouse can move 
                // before a drag event should be started.                
                Size dragSize = SystemInformation.DragSize;

                // Create a rectangle using the DragSize, with the mouse position being
                // at the center of the rectangle.
                m_dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                                    e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
            {
                // Reset the rectangle if the mouse is not over a row.
                m_dragBoxFromMouseDown = Rectangle.Empty;
            }
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Accepts any dragged data as a move; OnDragDrop then checks that the data is a row.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
            base.OnDragOver(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            // Drag coordinates are screen-based, so they are converted before hit-testing; a drop
            // outside any row gives -1, which ChangeRowIndex ignores.
            Point clientPoint = this.PointToClient(new Point(e.X, e.Y));

            m_rowIndexOfItemUnderMouseToDrop = this.HitTest(clientPoint.X, clientPoint.Y).RowIndex;

            if (e.Effect == DragDropEffects.Move)
            {
                DataGridViewRow droppedRow = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
                if (droppedRow != null)
                    ChangeRowIndex(droppedRow.Index, m_rowIndexOfItemUnderMouseToDrop);
            }
            base.OnDragDrop(e);
        }
    }

    /// <summary>
    /// Carries the old and new indices passed to ChangeRowIndex, fixed once constructed.
    /// </summary>
    public class GarbeRiaGridViewRowIndexChangedEventArgs : EventArgs
    {
        private readonly int m_rowIndexOld;
        private readonly int m_rowIndexNew;

        public GarbeRiaGridViewRowIndexChangedEventArgs(int rowIndexOld, int rowIndexNew)
        {
            m_rowIndexOld = rowIndexOld;
            m_rowIndexNew = rowIndexNew;
        }


        public int RowIndexOld
        {
            get { return m_rowIndexOld; }
        }

        public int RowIndexNew
        {
            get { return m_rowIndexNew; }
        }
    }
}
