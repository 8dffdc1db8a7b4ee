/*
 * Shows the text of whichever subitem is under the mouse in a tooltip, raises a ShowGroupsChanged
 * event when ShowGroups really changes, and installs a CyListViewColumnSorter as this ListView's
 * item sorter. The constructor wires the mouse-move handler and the sorter. On_MouseMove does a
 * hit test only once the pointer has moved more than 5 pixels on either axis from the last point
 * where the tooltip was updated. That stored point is the only state kept between moves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Design;



namespace LIN_v5_0
{
    /// <summary>
    /// Extended.
    /// When ColumnHeader displayed, remove the selection highlight.
    /// Add common ToolTip text to all SubItems in ListViewEx.
    /// </summary>
    [ToolboxBitmap(typeof(ListView))]
    public class CyListViewExt : ListView
    {
        /// <summary>
        /// Checked on every mouse move; when false, this control neither shows nor hides the
        /// tooltip.
        /// </summary>
        private bool m_ShowSubItemsToolTip = true;
        private ToolTip m_SubItemsToolTip = new ToolTip();
        private CyListViewColumnSorter m_ColumnSorter = new CyListViewColumnSorter();
        /// <summary>
        /// Point at which the tooltip was last shown or hidden. It starts at (0,0), so early moves
        /// within 5 pixels of the top-left corner update nothing.
        /// </summary>
        private Point _LastMousePos;


        public CyListViewExt()
            : base()
        {
            this.DoubleBuffered = true; //this could try to prevent flickering, while updating items content (for exsample - colors).

            this.m_SubItemsToolTip.AutomaticDelay = 0;
            // The sorter gets this list as its owner and is then installed as ListViewItemSorter.
            // Assigning the ColumnSorter property later changes only the field, not the installed
            // sorter.
            this.m_ColumnSorter.OwnerListView = this;
            this.ListViewItemSorter = this.m_ColumnSorter;
            // Built-in item tooltips are off, so the per-subitem tooltip from On_MouseMove is the
            // only one shown.
            this.ShowItemToolTips = false;

            this.MouseMove += On_MouseMove;
        }


        [Description("Show Tool Tip Text for each SubItem")]
        [Category("ListViewExt.Behavior")]
        public bool ShowSubItemsToolTip
        {
            get
            {
                return m_ShowSubItemsToolTip;
            }
            set
            {
                this.m_ShowSubItemsToolTip = value;
            }
        }


        [Description("ToolTip for SubItems")]
        [Category("ListViewExt.Behavior")]
        public ToolTip SubItemsToolTip
        {
            get
            {
                return m_SubItemsToolTip;
            }
            set
            {
                this.m_SubItemsToolTip = value;
            }
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public CyListViewColumnSorter ColumnSorter
        {
            get
            {
                return m_ColumnSorter;
            }
            set
            {
                this.m_ColumnSorter = value;
            }
        }


        [Description("The same behavior as the original one but calls ShowGroupsChanged event")]
        [Category("ListViewExt.Behavior")]
        public new bool ShowGroups
        {
            get
            {
                return base.ShowGroups;
            }
            set
            {
                // Only a real change sets the base property and raises the event, so assigning the
                // same value twice raises nothing.
                if (base.ShowGroups != value)
                {
                    base.ShowGroups = value;
                    OnShowGroupsChanged();
                }
            }
        }
        public event EventHandler ShowGroupsChanged;



        //-------------------------------------------------
        //Methods
        //-------------------------------------------------

        private void On_MouseMove(Object sender, MouseEventArgs e)
        {
            if (m_ShowSubItemsToolTip == true)
            {
                //prevent shring states changes
                if (IsPointsAreNeighbours(e.Location, _LastMousePos, 5, 5) == false)
                {
                    // Reached only after leaving the box around _LastMousePos. For example, from
                    // (100,100) a move to (105,103) is ignored, while a move to (106,100) runs a
                    // hit test.
                    ListViewHitTestInfo computer = HitTest(e.Location);
                    if (computer.SubItem == null)
                    {
                        m_SubItemsToolTip.Hide(this);
                    }
                    else
                    {
                        // Placed 2 px right of and 22 px below the pointer, and hidden again after
                        // 2000 ms.
                        m_SubItemsToolTip.Show(computer.SubItem.Text, this, e.X + 2, e.Y + 22, 2000);
                    }
                    // Updated only when the tooltip is refreshed, so small moves add up until one
                    // axis passes 5 px.
                    _LastMousePos = e.Location;
                }
            }
        }


        public ListViewItem GetItemAtMouse()
        {
            // Converts the global cursor position to client coordinates. Returns null when no item
            // lies under it.
            Point point = this.PointToClient(MousePosition);
            return this.GetItemAt(point.X, point.Y);
        }


        private void OnShowGroupsChanged()
        {
            EventHandler handler = ShowGroupsChanged; //copy to a temporary variable to be thread-safe.
            if (handler != null)
                handler(this, new EventArgs());
        }


        private static bool IsPointsAreNeighbours(Point point1, Point point2, int deltaX, int deltaY)
        {
            bool b = true;
            // The bounds are inclusive, so a point exactly deltaX or deltaY away still counts as a
            // neighbour and returns true.
            if (point1.X > (point2.X + deltaX) || point1.X < (point2.X - deltaX) ||
                point1.Y > (point2.Y + deltaY) || point1.Y < (point2.Y - deltaY))
            {
                b = false;
            }
            return b;
        }



    }//CyListViewExt

}
