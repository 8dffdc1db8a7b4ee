using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace CapSense
{
    public static class CyGuiExtensions
    {
        /// <summary>
        /// Shrinks the bounds by the padding on each side; large padding can give a negative width
        /// or height.
        /// </summary>
        private static Rectangle GetPaddedBounds(Rectangle bounds, Padding padding)
        {
            return new Rectangle(bounds.X + padding.Left, bounds.Y + padding.Top, bounds.Width - padding.Horizontal, bounds.Height - padding.Vertical);
        }

        /// <summary>
        /// Returns a wrapper panel containing a visible Label with the specified text inside of it.
        /// The label is placed inside of a panel that is the same size and location as the specified control.
        /// This control will be added to the control's parent and brought to the front z-order.
        /// The panel must be kept alive or else the `garbage collector` might dispose of it, so add it to a control's Controls list.
        /// </summary>
        public static Panel GetInvisiblePanel(this Control control, string labelText)
        {
            // Create the fake hidden panel as a wrapper
            Panel invPanel = new Panel();
            // The panel starts hidden; the caller must show it to cover the control.
            invPanel.Bounds = GetPaddedBounds(control.Bounds, control.Padding);

            // Create the new label
            Label lbl = new Label();
            lbl.Text = labelText;
            lbl.TextAlign = ContentAlignment.MiddleCenter;

            // Configure the label's size properties
            lbl.AutoSize = false;
            // The maximum size is fixed to the panel's size at creation time.
            lbl.MaximumSize = invPanel.Size;
            lbl.Dock = DockStyle.Fill;

            // Set the label to be the wrapper's controls: `invPanel.Controls.Add(lbl)`;
            invPanel.Controls.Add(lbl);
            invPanel.Visible = false;

            // Add the wrapper to the parent control
            control.Parent.Controls.Add(invPanel);
            invPanel.BringToFront();

            // Return the wrapper
            return invPanel;
        }

        /// <summary>
        /// Hides controls and moves the remaining controls to fill in the gap.
        /// Only works for a single row of controls, i.e. ones with adjacent tab indices.
        /// </summary>
        /// <param name="parentCtl">The parent container for the controls being hidden.</param>
        /// <param name="controls">Controls to hide.</param>
        /// <returns>The optical height reduction for this operation.</returns>
        public static int HideControls(this Control parentCtl, params Control[] controls)
        {
            // Tab index stands in for the layout order, so controls are taken to be stacked in tab
            // order.
            Control lastCtl = null;

            // Figure out where the last control is located on screen and hide the controls.
            foreach (Control ctl in controls)
            {
                ctl.Visible = false;

                if (lastCtl == null || ctl.TabIndex > lastCtl.TabIndex)
                {
                    // Track the last control by tab index, so we can compute the change in spacing
                    lastCtl = ctl;
                }
            }

            // Shift controls up by the size of the spacing
            if (lastCtl != null)
            {
                // The gap runs from the first control passed in (not the smallest tab index) to
                // the next control after the last one, or to the parent's bottom padding.
                int start = controls[0].Top;
                var next = parentCtl.GetNextControl(lastCtl, true);
                // With no following control, the parent only shrinks and no controls are moved.
                int end = next != null ? next.Top : parentCtl.Height - parentCtl.Padding.Bottom;
                int diff = end - start;

                if (next != null)
                {
                    foreach (Control tab in parentCtl.Controls)
                    {
                        // Every control after the hidden row in tab order moves up, whichever
                        // column it is in.
                        if (tab.TabIndex > lastCtl.TabIndex)
                        {
                            tab.Top -= diff;                            
                        }
                    }
                }

                // Adjust the parent height as well
                parentCtl.Height -= diff;
                return diff;
            }

            return 0;
        }

        /// <summary>
        /// Returns the deepest visible control at the point that has a non-null Tag; the point is
        /// in ctl's client coordinates.
        /// </summary>
        public static Control FindTagAtLocation(this Control ctl, Point location)
        {
            // Trim invisible controls
            if (!ctl.Visible)
                return null;

            // Return the current control if it has a tag and has it's visible
            if (ctl.Tag != null)
                return ctl;

            // Find the child control at the point
            var ctlAtPoint = ctl.GetChildAtPoint(location, GetChildAtPointSkip.Invisible);
            if (ctlAtPoint == null)
                return null;

            // Check if whether the child is a tagged object
            if (ctlAtPoint.Tag != null)
                return ctlAtPoint;

            // recompute the child's local coordinate space
            location.X = location.X - ctlAtPoint.Location.X;
            location.Y = location.Y - ctlAtPoint.Location.Y;

            // recursively find the control w/ tag
            return FindTagAtLocation(ctlAtPoint, location);
        }

        public static Control FindFocusedControl(this Control control)
        {
            // Follows ActiveControl through nested containers down to the innermost focused
            // control.
            var container = control as ContainerControl;
            while (container != null)
            {
                control = container.ActiveControl;
                container = control as ContainerControl;
            }
            return control;
        }

        public static void FillEnum(this ComboBox cb, Type enumType)
        {
            cb.Items.Clear();
            foreach (Enum item in Enum.GetValues(enumType))
            {
                cb.Items.Add(item);
            }
        }

        public static void FillCollection(this ComboBox cb, IEnumerable collection)
        {
            cb.Items.Clear();
            foreach (object item in collection)
            {
                cb.Items.Add(item);
            }
        }

        public static void SetSelectedText(this ComboBox cb, string text)
        {
            // Clearing the selection first makes SelectedText insert the text instead of replacing
            // the selected part.
            cb.SelectionStart = 0;
            cb.SelectionLength = 0;
            cb.SelectedText = text;
            cb.Text = text;
        }

        private static IEnumerable<GridItem> EnumerateItems(this GridItem item)
        {
            foreach (GridItem i in item.GridItems)
            {
                yield return i;
                foreach (GridItem j in i.EnumerateItems())
                {
                    yield return j;
                }
            }
        }

        public static void ExpandAllCategories(this PropertyGrid propertyGrid)
        {
            GridItem rootlabel = propertyGrid.SelectedGridItem;

            if (rootlabel == null)
                return;

            while (rootlabel.Parent != null)
            {
                rootlabel = rootlabel.Parent;
            }

            IEnumerable<GridItem> items = rootlabel.EnumerateItems();

            foreach (GridItem gridItem in items)
            {
                if (gridItem.GridItemType == GridItemType.Category)
                {
                    gridItem.Expanded = true;
                    // Only the first category found is expanded, despite the method name.
                    break;
                }
            }
        }

        /// <summary>
        /// Uses reflection on non-public PropertyGrid members; a missing member gives a null that
        /// throws when used.
        /// </summary>
        private static object GetPropertyGridView(PropertyGrid propertyGrid)
        {
            MethodInfo methodInfo = typeof(PropertyGrid).GetMethod("GetPropertyGridView", BindingFlags.Instance | BindingFlags.NonPublic);
            object value = methodInfo.Invoke(propertyGrid, new object[] { });
            return value;
        }

        public static int GetSplitterPosition(this PropertyGrid propertyGrid)
        {
            object pgv = GetPropertyGridView(propertyGrid);
            PropertyInfo propInfo = pgv.GetType().GetProperty("InternalLabelWidth", BindingFlags.Instance | BindingFlags.NonPublic);
            int val = (int)propInfo.GetValue(pgv, null);
            return val;
        }

        public static void SetSplitterPosition(this PropertyGrid propertyGrid, int xpos)
        {
            object pgv = GetPropertyGridView(propertyGrid);
            MethodInfo methodInfo = pgv.GetType().GetMethod("MoveSplitterTo", BindingFlags.Instance | BindingFlags.NonPublic);
            methodInfo.Invoke(pgv, new object[] { xpos });
        }

        public static void SetReadonly(this DataGridViewCell cell, bool isReadonly)
        {
            cell.ReadOnly = isReadonly;
            cell.Style.BackColor = isReadonly ? System.Drawing.SystemColors.ControlLight : System.Drawing.SystemColors.Window;
        }
 
        /// <summary>
        /// Example: a height of 400 with the ratio 1/4 gives 100; it is applied only if both panel
        /// minimum sizes still fit, otherwise the split is left as it is.
        /// </summary>
        public static void SetSplitterRatio(this SplitContainer container, int num, int denom)
        {
            int dim = (container.Orientation == Orientation.Horizontal) ? container.Height : container.Width;
            int dist = (dim * num) / denom;
            if (dist >= container.Panel1MinSize && dist <= dim - container.Panel2MinSize)
                container.SplitterDistance = dist;
        }

        public static void SetSplitterDistance(this SplitContainer container, int width)
        {
            int dim = (container.Orientation == Orientation.Horizontal) ? container.Height : container.Width;
            int dist = width;
            if (dist >= container.Panel1MinSize && dist <= dim - container.Panel2MinSize)
                container.SplitterDistance = dist;
        }
    }
}
