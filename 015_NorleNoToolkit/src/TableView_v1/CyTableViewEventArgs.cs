/*
 * Event argument types the table passes with its events. Each wraps the cell, row or hit-test
 * result the event is about, set once in the constructor. The ones based on CancelEventArgs let a
 * handler set Cancel to stop the change.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NorleNo.Toolkit.TableView_v1
{
    public class CyTableViewCellEventArgs : EventArgs
    {
        public CyTableViewCellEventArgs(CyTableViewCell cell)
        {
            Cell = cell;
        }

        public CyTableViewCell Cell { get; private set; }
    }

    public class CyTableViewRowEventArgs : EventArgs
    {
        public CyTableViewRowEventArgs(CyTableViewRow row)
        {
            Row = row;
        }

        public CyTableViewRow Row { get; private set; }
    }

    public class CyTableViewCancelableEventArgs : CancelEventArgs
    {
        public CyTableViewCancelableEventArgs(CyTableViewBase.CyHitTestInfo info)
        {
            Info = info;
        }

        /// <summary>
        /// The cell the current cell is about to move to.
        /// </summary>
        public CyTableViewBase.CyHitTestInfo Info { get; private set; }
    }

    public class CyTableViewCancelableCellEventArgs : CancelEventArgs
    {
        public CyTableViewCancelableCellEventArgs(CyTableViewCell cell)
        {
            Cell = cell;
        }

        public CyTableViewCell Cell { get; private set; }
    }

    /// <summary>
    /// Passed to RowCheckedChanging by CyTableViewRow.Checked; if a handler sets Cancel, the row
    /// keeps its check state and RowCheckedChanged is not raised.
    /// </summary>
    public class CyTableViewCancelableRowEventArgs : CancelEventArgs
    {
        public CyTableViewCancelableRowEventArgs(CyTableViewRow row)
        {
            Row = row;
        }

        public CyTableViewRow Row { get; private set; }
    }

    public class CyTableViewMouseEventArgs : MouseEventArgs
    {
        /// <summary>
        /// The wheel delta handed to MouseEventArgs is always 0, so Delta carries no wheel
        /// information for these events.
        /// </summary>
        public CyTableViewMouseEventArgs(MouseButtons button, int clicks, int x, int y, CyTableViewBase.CyHitTestInfo info)
            : base(button, clicks, x, y, 0)
        {
            Info = info;
        }

        public CyTableViewBase.CyHitTestInfo Info { get; private set; }
    }
}
