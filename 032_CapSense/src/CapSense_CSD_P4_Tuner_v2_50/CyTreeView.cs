/*
 * Builds a check-box tree of CapSense widgets, their scan slots and each slot's data series, in
 * one of two modes: graphing, where an image list is attached so chart nodes can carry colored
 * line icons, and logging, where no image list is attached. AddWidget builds a widget's branch and
 * calls AddSensorNode, which adds one child per visible series and records it in
 * m_chartsNodesList. The BeforeCheck handler pushes a check change down to children and up to
 * ancestors, and m_updatingCheckBoxes keeps the events raised by its own assignments from
 * cascading again. AddBitmap and RemoveBitmap share a queue of freed image indices so icon slots
 * are reused. SetTunerParameters must be called before any box changes outside the check-all and
 * clear-all handlers, because the handler reads the tuning log from those parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CyTreeView : TreeView
    {
        /// <summary>
        /// Supplies m_tuningLog to the BeforeCheck handler; while that is set and the tree is in
        /// Logging mode, user check changes are cancelled.
        /// </summary>
        private CyCSTunerParameters m_packParams;
        /// <summary>
        /// Image list owned by the tree; index 0 holds a blank bitmap added in the constructor, and
        /// later indices hold colored line icons from AddBitmap.
        /// </summary>
        private ImageList iconsList;
        /// <summary>
        /// Set while the class changes check boxes itself, so the BeforeCheck events it triggers
        /// return at once instead of propagating again.
        /// </summary>
        private bool m_updatingCheckBoxes;

        /// <summary>
        /// The mode is stored only as whether an image list is attached: null means Logging,
        /// anything else Graphing. Setting Graphing re-attaches iconsList with all its icons.
        /// </summary>
        public CyTreeViewMode Mode
        {
            get
            {
                if (ImageList == null)
                    return CyTreeViewMode.Logging;
                else
                    return CyTreeViewMode.Graphing;
            }
            set
            {
                ImageList = value == CyTreeViewMode.Graphing ? iconsList : null;
            }
        }

        public List<TreeNode> m_chartsNodesList = new List<TreeNode>(); //!< this list contains only this nodes that corespond to chart.
        /// <summary>
        /// Touch-position nodes collected by AddWidget only in Graphing mode; each Tag holds the
        /// list passed as listBothParts.
        /// </summary>
        public List<TreeNode> m_widgetPosNodes = new List<TreeNode>();
        /// <summary>
        /// Image indices released by RemoveBitmap and handed out again first-in first-out by
        /// AddBitmap.
        /// </summary>
        private Queue<int> m_queueFreeBitmaps = new Queue<int>();
        /// <summary>
        /// Fifty colors shared by all instances; nothing in this class reads it.
        /// </summary>
        public static Color[] CY_CUSTOM_PALETTE =
        {
               Color.Black, Color.Beige, Color.Blue, Color.BlueViolet,
               Color.Brown, Color.Red, Color.CadetBlue, Color.Chartreuse,
               Color.Chocolate, Color.CornflowerBlue, Color.Yellow, Color.Crimson,
               Color.Cyan, Color.DarkBlue, Color.DarkGoldenrod, Color.DarkGray,
               Color.DarkGreen, Color.DarkOrange, Color.LawnGreen, Color.SkyBlue,
               Color.DarkSalmon, Color.DarkSeaGreen, Color.DarkSlateBlue, Color.BurlyWood,
               Color.DarkTurquoise, Color.Orchid, Color.DodgerBlue, Color.Firebrick,
               Color.Gold, Color.Coral, Color.Green, Color.SlateBlue,
               Color.IndianRed, Color.Indigo, Color.DarkRed, Color.DarkViolet,
               Color.Khaki, Color.Teal, Color.DarkOrchid, Color.Tomato,
               Color.Turquoise, Color.LightCoral, Color.Wheat, Color.LightGoldenrodYellow,
               Color.SpringGreen, Color.SteelBlue, Color.Olive, Color.DarkOliveGreen,
               Color.DarkKhaki, Color.DarkCyan
        };

        /// <summary>
        /// Starts in Graphing mode because iconsList is attached; the blank first image takes index
        /// 0, which RemoveBitmap never queues for reuse.
        /// </summary>
        public CyTreeView() : base()
        {
            this.BeforeCheck += new TreeViewCancelEventHandler(m_treeView_BeforeCheck);
            iconsList = new ImageList();
            iconsList.Images.Add(new Bitmap(iconsList.ImageSize.Width, iconsList.ImageSize.Height));
            CheckBoxes = true;
            ImageList = iconsList;
            HideSelection = false;
            ShowNodeToolTips = true;
            m_chartsNodesList = new List<TreeNode>();
            m_widgetPosNodes = new List<TreeNode>();
        }

        /// <summary>
        /// Gives the prefix used in series node keys; On_Off maps to "Status", not the "On/Off
        /// Status" text shown for that series, and any other kind gives an empty string.
        /// </summary>
        public static string GetSeriesKindName(CySeriesKind kind)
        {
            switch (kind)
            {
                case CySeriesKind.Raw:
                    return "Raw";
                case CySeriesKind.Baseline:
                    return "Baseline";
                case CySeriesKind.Signal:
                    return "Signal";
                case CySeriesKind.On_Off:
                    return "Status";
                default:
                    return string.Empty;
            }
        }

        public void SetTunerParameters(CyCSTunerParameters packParams)
        {
            m_packParams = packParams;
        }

        /// <summary>
        /// Replaces the queue with an empty one, dropping any freed indices; the chart node count
        /// serves only as initial capacity.
        /// </summary>
        public void InitializeQueueFreeBitmaps()
        {
            m_queueFreeBitmaps = new Queue<int>(m_chartsNodesList.Count);
        }

        /// <summary>
        /// Adds one top-level branch per call between BeginUpdate and EndUpdate so the tree redraws
        /// once. A button with at least one scan slot becomes a single node for its first slot
        /// only; anything else, including a button with no slots, gets a widget node with a
        /// position child and one child per slot.
        /// </summary>
        public void AddWidget(CyWidget wi, List<CyWidget> listBothParts, List<CyScanSlot> listWiSS, List<CyScanSlot> listSS)
        {
            BeginUpdate();

            //if Button widget, the only individual node is allowed.
            if ((wi is CyButton) && (listWiSS.Count > 0))
            {

                // Keyed by the slot's text but labeled with the owning widget's name.
                TreeNode node = Nodes.Add(listWiSS[0].ToString(), listWiSS[0].m_widget.m_name.ToString());
                AddSensorNode(node, listWiSS[0], listSS.IndexOf(listWiSS[0]));
            }
            else
            {
                // if other sensor type - expected chart with multiple scan slots
                TreeNode node = Nodes.Add(wi.ToString(), wi.m_name);
                TreeNode posNode = node.Nodes.Add(QuameRaResources.LogTouchPositionItem);
                posNode.Tag = listBothParts;

                // In Logging mode the position item, and for trackpad-gesture touchpads the
                // finger-count and gesture items, start checked.
                switch (Mode)
                {
                    case CyTreeViewMode.Graphing:
                        m_widgetPosNodes.Add(posNode);
                        break;
                    case CyTreeViewMode.Logging:
                        posNode.Checked = true;
                        if ((wi is CyTouchPad) && ((wi as CyTouchPad).IsTrackpadGesture))
                        {
                            TreeNode posNodeFingers = new TreeNode(QuameRaResources.LogNumberOfFingersItem);
                            posNodeFingers.Checked = true;
                            node.Nodes.Add(posNodeFingers);
                            posNodeFingers = new TreeNode(QuameRaResources.LogGestureItem);
                            posNodeFingers.Checked = true;
                            node.Nodes.Add(posNodeFingers);
                        }
                        break;
                }

                for (int j = 0; j < listWiSS.Count; j++)
                {
                    TreeNode ssNode = node.Nodes.Add(listWiSS[j].ToString(), listWiSS[j].ToString());
                    AddSensorNode(ssNode, listWiSS[j], listSS.IndexOf(listWiSS[j]));
                }
            }

            // Expands everything, undoing the Collapse calls made in AddSensorNode.
            this.ExpandAll();
            EndUpdate();
        }

        /// <summary>
        /// select all widgets on "chart" tab
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        public void GraphingCheckAll_Click(object sender, EventArgs e)
        {
            // Returns if a bulk update is already running; the flag also makes the BeforeCheck
            // handler skip every node set below, so no parent/child propagation happens.
            if (m_updatingCheckBoxes)
                return;
            m_updatingCheckBoxes = true;
            this.CheckRecursive(Nodes, true);
            m_updatingCheckBoxes = false;
        }

        /// <summary>
        /// clear all the selected widgets on the "chart" tab
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        public void GraphingClearAll_Click(object sender, EventArgs e)
        {
            if (m_updatingCheckBoxes)
                return;
            m_updatingCheckBoxes = true;
            CheckRecursive(Nodes, false);
            m_updatingCheckBoxes = false;
        }

        /// <summary>
        /// recursively check or clear check boxes in tree view
        /// </summary>
        /// <param name="nodes">collection of nodes</param>
        /// <param name="val">value of check box</param>
        private void CheckRecursive(TreeNodeCollection nodes, bool val)
        {
            for (int i = 0; i < nodes.Count; ++i)
            {
                // Callers set m_updatingCheckBoxes first, so setting children before their parent
                // raises no cascading changes.
                CheckRecursive(nodes[i].Nodes, val);
                nodes[i].Checked = val;
            }
        }

        /// <summary>
        /// add channel to chart
        /// </summary>
        /// <param name="node">sensor node</param>
        /// <param name="ss">parent scan slot</param>
        /// <param name="index">index of this sensor</param>
        private void AddSensorNode(TreeNode node, CyScanSlot ss, int index)
        {
            // Tags the node with its scan slot and adds one child per visible series kind. For
            // example a button slot gets only Raw; a non-button slot gets Raw, Baseline and
            // Signal, plus On/Off Status in Logging mode.
            TreeNode subNode = null;
            string name = string.Empty;
            node.Tag = ss;

            // Casting the loop counter relies on the enum's values running 0 to n-1 in declaration
            // order.
            for (int i = 0; i < Enum.GetNames(typeof(CySeriesKind)).Length; i++)
            {
                CySeriesKind kind = (CySeriesKind)i;
                //name is empty by default. If it is empty it means that this series is invisible in CST.
                name = string.Empty;
                switch ((CySeriesKind)i)
                {
                    case CySeriesKind.Raw:
                        name = "Raw";
                        break;
                    case CySeriesKind.Baseline:
                        if (ss.WidgetType != CySensorType.BUTTON)
                            name = "Baseline";
                        break;
                    case CySeriesKind.Signal:
                        if (ss.WidgetType != CySensorType.BUTTON)
                            name = "Signal";
                        break;
                    case CySeriesKind.On_Off:
                        if (Mode == CyTreeViewMode.Logging)
                            if (ss.WidgetType != CySensorType.BUTTON)
                                name = "On/Off Status";

                        break;
                }//switch

                node.Collapse();
                //name == string.Empty means that this series is invisible in CST
                if (name != string.Empty)
                {
                    // Example key: the Signal series of a slot whose text is S0 gets "Signal@S0",
                    // unique per kind and slot text.
                    subNode = node.Nodes.Add(string.Format("{0}@{1}", GetSeriesKindName(kind), ss), name);
                    subNode.Tag = kind;
                    m_chartsNodesList.Add(subNode);
                }
            }
        }

        /// <summary>
        /// handles the beforecheck when one of a checkboxes for sensors enabled
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">contains cancel flag</param>
        private void m_treeView_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (m_updatingCheckBoxes)
                return;

            // While a tuning log exists in Logging mode, every user change is cancelled, keeping
            // the logged selection fixed.
            if (m_packParams.m_tuningLog != null)
                if (Mode == CyTreeViewMode.Logging)
                {
                    e.Cancel = true;
                    return;
                }
            // Set before the cascade because each Checked assignment below raises BeforeCheck
            // again.
            m_updatingCheckBoxes = true;

            // e.Node.Checked still holds the old state here, so !e.Node.Checked is the new one;
            // only children and grandchildren take it, two levels deep.
            if (e.Node.Nodes.Count > 0)
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = !e.Node.Checked;
                    if (node.Nodes.Count > 0)
                        foreach (TreeNode node1 in node.Nodes)
                            node1.Checked = !e.Node.Checked;
                }
            }

            // Checking a node checks every ancestor; unchecking one clears only the ancestors left
            // with no other checked child.
            if (!e.Node.Checked)
            {
                for (TreeNode parent = e.Node.Parent; parent != null; parent = parent.Parent)
                    parent.Checked = true;
            }
            else
                EraceParentEmptyNodes(e.Node);
            m_updatingCheckBoxes = false;
        }

        /// <summary>
        /// Walks upward, leaving the node itself out of the count because its Checked is still true
        /// during BeforeCheck. Example: unchecking Signal while Raw and Baseline are unchecked
        /// clears its slot node, then tests the slot's siblings under the widget.
        /// </summary>
        private void EraceParentEmptyNodes(TreeNode node)
        {
            TreeNode parent = node.Parent;
            if (parent == null)
                return;
            
            bool empty = true;
           
            foreach (TreeNode subnode in parent.Nodes)
                if (subnode.Checked)
                    if (subnode != node)
                        empty = false;
            
            if (empty)
            {
                parent.Checked = false;
                // The parent is already unchecked when the recursion meets it as a sibling, so
                // excluding only the passed node is enough at higher levels.
                EraceParentEmptyNodes(parent);
            }

        }

        /// <summary>
        /// Add bitmap for node of chart
        /// </summary>
        /// <param name="color">color of bitmap</param>
        /// <returns>index of the bitmap into list of images</returns>
        public int AddBitmap(Color color)
        {
            // Draws a 5-pixel horizontal line across the middle of an icon-sized bitmap in the
            // given color. Reuses the oldest freed index if any, otherwise appends; the first call
            // on a new tree, with an empty queue, appends after the blank image and returns 1.
            int imageIndex;
            using (Pen penYellow = new Pen(color))
            {
                penYellow.Width = 5.0F;
                Bitmap b = new Bitmap(iconsList.ImageSize.Width, iconsList.ImageSize.Height);
                Graphics g = null;

                g = Graphics.FromImage(b);
                g.DrawLine(penYellow, new Point(0, b.Height / 2), new Point(b.Width, b.Height / 2));

                if (m_queueFreeBitmaps.Count == 0)
                {
                    iconsList.Images.Add(b);
                    imageIndex = iconsList.Images.Count - 1;
                }
                else
                {
                    imageIndex = m_queueFreeBitmaps.Dequeue();
                    // Replacing in place leaves every other image's index unchanged.
                    iconsList.Images[imageIndex] = b;
                }
            } //usesing PEN color
            return imageIndex;
        }

        /// <summary>
        /// Remove bitmap of chart from the list of images
        /// </summary>
        /// <param name="index">index of the bitmap that should be removed from the list of images</param>
        public void RemoveBitmap(int index)
        {
            // Index 0 is the constructor's blank image and negative values are not list positions,
            // so both are ignored; a freed image stays in the list until AddBitmap overwrites it.
            if (index > 0)
                m_queueFreeBitmaps.Enqueue(index);
        }


    }
}
