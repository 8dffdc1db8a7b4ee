/*
 * Extends DataGridView with three additions. A CellMouseDownPre event fires before cell mouse-down
 * handling, and that handling can be suppressed. Editing can be suspended with a nesting count,
 * and that suspension wraps row adds and deletes. Rows can be reordered by drag and drop:
 * OnMouseDown records the pressed row and a small drag box around the point; OnMouseMove starts a
 * move drag with that row once the pointer leaves the box; OnDragOver forces the Move effect;
 * OnDragDrop hit-tests the drop point and calls ChangeRowIndex, which moves the row and raises
 * RowIndexChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace CapSense_P4_v3_0.Controls
{
    /// <summary>
    /// This class extends <see cref="DataGridView"/> with a new show behavior.
    /// </summary>
    internal class GarbeRiaGridView : DataGridView
    {
        #region Events

        public event DataGridViewCellMouseEventHandler CellMouseDownPre;

        public event EventHandler<GarbeRiaGridViewRowIndexChangedEventArgs> RowIndexChanged;

        #endregion


        #region Properties

        /// <summary>
        /// If a cell mouse down event is handled by its own control, we don't need the event
        /// to bubble up to the data grid view.
        /// </summary>
        public bool SkipCellMouseDown
        {
            get { return m_skipCellMouseDown; }
            set { m_skipCellMouseDown = value; }
        }

        #endregion


        #region Event callers

        /// <summary>
        /// CellMouseDownPre always fires, even for header cells. The base handling, and with it the
        /// CellMouseDown event, runs only for data rows (RowIndex 0 or more) while
        /// SkipCellMouseDown is false.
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

        #endregion


        /// <summary>
        /// The previous mode is saved only when it is not already EditProgrammatically, so nested
        /// calls keep the real mode. Example: from EditOnEnter, two SuspendEdit calls save
        /// EditOnEnter once. The first ResumeEdit leaves the count at 1, and the second restores
        /// EditOnEnter.
        /// </summary>
        public void SuspendEdit()
        {
            ++m_suspendCount;
            if (EditMode != DataGridViewEditMode.EditProgrammatically)
            {
                m_editMode = EditMode;
            }
            EditMode = DataGridViewEditMode.EditProgrammatically;
        }

        /// <summary>
        /// Extra calls are clamped at a count of 0. The selection and current cell are cleared
        /// before the saved mode returns, so no cell is current when normal editing resumes.
        /// </summary>
        public void ResumeEdit()
        {
            --m_suspendCount;
            if (m_suspendCount <= 0)
            {
                m_suspendCount = 0;
                ClearSelection();
                CurrentCell = null;
                EditMode = m_editMode;
            }
        }

        public void AddNewRow()
        {
            SuspendEdit();

            Rows.Add();

            ResumeEdit();
        }

        /// <summary>
        /// rowIndex must be a valid row index, as Rows.RemoveAt requires.
        /// </summary>
        public void DeleteRow(int rowIndex)
        {
            SuspendEdit();
            
            Rows.RemoveAt(rowIndex);
            
            ResumeEdit();
        }

        /// <summary>
        /// Changes the row index, i.e. reorders the rows. This a workaround for
        /// inflexible "Rows" collection. All rows after new position change their
        /// properties (like BackColor, see CyMainPresenter.OnRowIndexChanged()).
        /// </summary>
        /// <param name="rowIndexOld">Row index to change</param>
        /// <param name="rowIndexNew">New row index</param>
        public void ChangeRowIndex(int rowIndexOld, int rowIndexNew)
        {
            // -1 comes from a hit test outside any row, and NewRowIndex is the grid's placeholder
            // row. Moves to or from either, and moves to the same index, do nothing.
            if (rowIndexOld == -1 || rowIndexOld == NewRowIndex ||
                rowIndexNew == -1 || rowIndexNew == NewRowIndex ||
                rowIndexOld == rowIndexNew)
            {
                return;
            }

            // The insert uses the index after removal. Example: rows A,B,C,D,E moving 1 to 3
            // become A,C,D,E and then A,C,D,B,E, so B ends at index 3.
            DataGridViewRow dataGridViewRow = Rows[rowIndexOld];
            Rows.RemoveAt(rowIndexOld);
            Rows.Insert(rowIndexNew, dataGridViewRow);
            if (RowIndexChanged != null)
            {
                RowIndexChanged(this, new GarbeRiaGridViewRowIndexChangedEventArgs(rowIndexOld, rowIndexNew));
            }
        }


        #region Drag n Drop

        /// <summary>
        /// The drag starts only with the left button held, after a press on a row, and once the
        /// pointer leaves the drag box. DoDragDrop carries the row object itself as the drag data.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left &&
                m_dragBoxFromMouseDown != Rectangle.Empty && !m_dragBoxFromMouseDown.Contains(e.X, e.Y) &&
                m_rowIndexFromMouseDown < RowCount)
            {
                DoDragDrop(Rows[m_rowIndexFromMouseDown], DragDropEffects.Move);
            }
            base.OnMouseMove(e);
        }
        
        /// <summary>
        /// The drag box is the system drag size centered on the press point; for example, a 4×4
        /// size at (100, 50) gives (98, 48, 4, 4). A press outside any row clears it, which blocks
        /// dragging.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_rowIndexFromMouseDown = HitTest(e.X, e.Y).RowIndex;
            if (m_rowIndexFromMouseDown != -1)
            {
                Size dragSize = SystemInformation.DragSize;
                m_dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
            }
            else
            {
                m_dragBoxFromMouseDown = Rectangle.Empty;
            }
            base.OnMouseDown(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
            base.OnDragOver(e);
        }
        
        protected override void OnDragDrop(DragEventArgs e)
        {
            // DragEventArgs gives screen coordinates, so they are converted before the hit test.
            var clientPoint = PointToClient(new Point(e.X, e.Y));
            m_rowIndexOfItemUnderMouseToDrop = HitTest(clientPoint.X, clientPoint.Y).RowIndex;

            if (e.Effect == DragDropEffects.Move)
            {
                var dataGridViewRow = e.Data.GetData(typeof(DataGridViewRow)) as DataGridViewRow;
                // The source index is read from the dragged row at drop time, so any moves since
                // the press are taken into account.
                ChangeRowIndex(dataGridViewRow.Index, m_rowIndexOfItemUnderMouseToDrop);
            }
            base.OnDragDrop(e);
        }

        #endregion


        private Rectangle m_dragBoxFromMouseDown;
        private int m_rowIndexFromMouseDown;
        private int m_rowIndexOfItemUnderMouseToDrop;

        private bool m_skipCellMouseDown;
        private int m_suspendCount;

        private DataGridViewEditMode m_editMode;
    }
}
