using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;

namespace CapSense
{
    public static class CyGuiExtensions
    {
        /// <summary>
        /// Retrieves a new Rectangle with the same coordinates but displaced by the padding parameter.
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="padding"></param>
        /// <returns></returns>
        static Rectangle GetPaddedBounds(Rectangle bounds, Padding padding)
        {
            // Width and height are reduced by both sides; a large padding can make them negative.
            return new Rectangle(
                bounds.X + padding.Left,
                bounds.Y + padding.Top,
                bounds.Width - padding.Horizontal,
                bounds.Height - padding.Vertical);
        }
        /// <summary>
        /// Provides a Panel-container with the same size and location as the given control, but invisible with a centered text label
        /// </summary>
        /// <param name="control">The control where the Panel Bounds are obtained</param>
        /// <param name="labelText">Text of the centered label</param>
        /// <returns>A new Panel-container with its Visible property set to false</returns>
        public static Panel GetInvisiblePanel(this Control control, string labelText)
        {
            Panel invisiblePanel = new Panel();
            // The panel takes the control's bounds inset by its padding, in the parent's
            // coordinates, so it must be added to the same parent.
            invisiblePanel.Bounds = GetPaddedBounds(control.Bounds, control.Padding);

            Label label = new Label();
            label.Text = labelText;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.AutoSize = false;
            // The label's maximum size is fixed at the panel's current size and does not follow
            // later resizing.
            label.MaximumSize = invisiblePanel.Size;
            label.Dock = DockStyle.Fill;

            invisiblePanel.Controls.Add(label);
            invisiblePanel.Visible = false;

            // This throws if the control has no parent. BringToFront puts the panel above the
            // control once it is shown.
            control.Parent.Controls.Add(invisiblePanel);
            invisiblePanel.BringToFront();

            return invisiblePanel;
        }
        /// <summary>
        /// Hides the given controls and moves up the subsequent ones, lowering the parent container height as necessary
        /// </summary>
        /// <param name="parentCtl"></param>
        /// <param name="controls"></param>
        /// <returns>Height by which the parent container was lowered</returns>
        public static int HideControls(this Control parentCtl, params Control[] controls)
        {
            Control lastControl = null;
            foreach (Control ctl in controls)
            {
                ctl.Visible = false;
                // The last control is chosen by tab order and the top edge comes from the first
                // argument, so callers must pass the controls in layout order.
                if (lastControl == null || ctl.TabIndex > lastControl.TabIndex)
                    lastControl = ctl;
            }
            if (lastControl != null)
            {
                int top = controls[0].Top;
                Control next = parentCtl.GetNextControl(lastControl, true);
                // The gap runs from the first hidden control to the next control in tab order, or
                // to the parent's inner bottom edge when none follows.
                int lowestHeight = ((next != null) ? next.Top : (parentCtl.Height - parentCtl.Padding.Bottom)) - top;
                if (next != null)
                {
                    foreach (Control ctl in parentCtl.Controls)
                        if (ctl.TabIndex > lastControl.TabIndex)
                            ctl.Top -= lowestHeight;
                }

                parentCtl.Height -= lowestHeight;
                return lowestHeight;
            }
            return 0;
        }
        /// <summary>
        /// Locates a Control that has its Tag property assigned to none null and whose bounds contain
        /// the given location point, in a recursive way. AA search for that Control begins within the 
        /// current Control and if no Control happened to have the required conditions is further performed
        /// within Control's children (and so on)
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="location"></param>
        /// <returns>
        /// null or final Control containing the point whose Tag property is not null
        /// </returns>
        public static Control FindTagAtLocation(this Control ctl, Point location)
        {
            // Invisible controls are never matched, and neither are their children.
            if (ctl.Visible)
            {
                if (ctl.Tag != null)
                    return ctl;
                else
                {
                    // Only the topmost visible child at the point is searched, so sibling controls
                    // that overlap it are not tried.
                    Control superChild = ctl.GetChildAtPoint(location, GetChildAtPointSkip.Invisible);
                    if (superChild != null)
                        if (superChild.Tag != null)
                            return superChild;
                        else
                        {
                            // The point is converted into the child's client coordinates before
                            // the search recurses.
                            location.X -= superChild.Location.X;
                            location.Y -= superChild.Location.Y;
                            return FindTagAtLocation(superChild, location);
                        }
                    else
                        return null;
                }
            }
            else return null;
        }
        /// <summary>
        /// Locates the Control with Focus within a given Control
        /// ASSUMES at least the initial parent control is a ContainerUserControl
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public static Control FindFocusedControl(this Control control)
        {
            ContainerControl container;
            // The loop follows ActiveControl down through nested containers. It may return null
            // when a container has no active control, and it returns the control itself if that is
            // not a container.
            while ((container = control as ContainerControl) != null)
            {
                control = container.ActiveControl;
            }
            return control;
        }
        /// <summary>
        /// Adds to a ComboBox all the possible options contained in an enumeration
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="enumType"></param>
        public static void FillEnum(this ComboBox cb, Type enumType)
        {
            cb.Items.Clear();
            // The raw enum values are stored, so the displayed text comes from each value's
            // ToString.
            foreach (object item in Enum.GetValues(enumType))
                cb.Items.Add(item);
        }
        /// <summary>
        /// Replaces a ComboBox items with the elements of a collection
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="collection"></param>
        public static void FillCollection(this ComboBox cb, System.Collections.IEnumerable collection)
        {
            cb.Items.Clear();
            foreach (object item in collection)
                cb.Items.Add(item);
        }
        /// <summary>
        /// Assigns the given text to the combo box 'Text' property and marks it as the 'Selected'
        /// text item in case the combo box is editable or displays the list
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="text"></param>
        public static void SetSelectedText(this ComboBox cb, string text)
        {
            cb.SelectionStart = 0;
            cb.SelectionLength = 0;
            // Setting SelectedText first inserts the text for editable boxes, and setting Text
            // afterward ensures it applies in every style.
            cb.SelectedText = text;
            cb.Text = text;
        }

        /// <summary>
        /// Depth-first, pre-order walk over every descendant.
        /// </summary>
        private static IEnumerable<GridItem> EnumerateItems(this GridItem item)
        {
            foreach (GridItem subitem in item.GridItems)
            {
                yield return subitem;
                foreach (GridItem subbedsubitem in EnumerateItems(subitem))
                    yield return subbedsubitem;
            }
        }

        /// <summary>
        /// Expands all the categories in a property grid
        /// </summary>
        /// <param name="propertyGrid"></param>
        public static void ExpandAllCategories(this PropertyGrid propertyGrid)
        {
            // The method climbs from the selected item to the root; with nothing selected it does
            // nothing.
            GridItem root = propertyGrid.SelectedGridItem;
            while (root != null)
            {
                if (root.Parent == null)
                {
                    foreach (GridItem item in EnumerateItems(root))
                    {
                        if (item.GridItemType == GridItemType.Category)
                        {
                            item.Expanded = true;
                            // Only the first category found is expanded, because of this break.
                            break;
                        }
                    }
                    break;
                }
                else
                    root = root.Parent;
            }
        }

        static Object GetPropertyGridView(PropertyGrid propertyGrid)
        {
            Type pgType = typeof(PropertyGrid);
            // This uses non-public PropertyGrid members through reflection, and the call throws if
            // those members are missing.
            MethodInfo getPropertyGridViewMethod = pgType.GetMethod("GetPropertyGridView", BindingFlags.NonPublic | BindingFlags.Instance);
            // Mono's grid keeps its view in a field instead.
            if (getPropertyGridViewMethod == null)
                return pgType.GetField("property_grid_view", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(propertyGrid);
            return getPropertyGridViewMethod.Invoke(propertyGrid, new object[] { });
        }

        /// <summary>
        /// Returns the X position (in pixels) of the splitter between the names and the values columns
        /// </summary>
        /// <param name="propertyGrid"></param>
        /// <returns></returns>
        public static int GetSplitterPosition(this PropertyGrid propertyGrid)
        {
            Object pgView = GetPropertyGridView(propertyGrid);
            PropertyInfo internalLabelWidthProperty = pgView.GetType().GetProperty
                ("InternalLabelWidth", BindingFlags.NonPublic | BindingFlags.Instance) ??
                pgView.GetType().GetProperty("SplitterLocation", BindingFlags.NonPublic | BindingFlags.Instance);
            return (Int32)internalLabelWidthProperty.GetValue(pgView, null);
        }

        /// <summary>
        /// Sets up a new X position for the splitter between the names and the values columns
        /// </summary>
        /// <param name="propertyGrid"></param>
        /// <param name="xpos"></param>
        public static void SetSplitterPosition(this PropertyGrid propertyGrid, int xpos)
        {
            Object pgView = GetPropertyGridView(propertyGrid);
            MethodInfo moveSplitterToMethod = pgView.GetType().GetMethod
                    ("MoveSplitterTo", BindingFlags.NonPublic | BindingFlags.Instance);
            if (moveSplitterToMethod == null)
            {
                // Mono's view keeps the splitter as a fraction of the grid's width.
                pgView.GetType().GetProperty("SplitterPercent", BindingFlags.NonPublic | BindingFlags.Instance)
                    .SetValue(pgView, xpos / (double)propertyGrid.Width, null);
                return;
            }
            moveSplitterToMethod.Invoke(pgView, new object[] { xpos });
        }

        /// <summary>
        ///  Sets readonly for cell 
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <param name="isReadonly">sets readonly if true</param>
        public static void SetReadonly(this DataGridViewCell cell, bool isReadonly)
        {
            cell.ReadOnly = isReadonly;
            // The cell's own style is changed, which overrides column and row styles.
            cell.Style.BackColor = isReadonly ? SystemColors.ControlLight : SystemColors.Window;
        }
        /// <summary>
        /// Sets the width of Panel1 such that distance(width1, width2) = num/denom*distance_total. Also ensures
        /// that panels aren't smaller than MinWidths
        /// </summary>
        /// <param name="container"></param>
        /// <param name="num"></param>
        /// <param name="denom"></param>
        public static void SetSplitterRatio(this SplitContainer container, int num, int denom)
        {
            int dimension = (container.Orientation == Orientation.Horizontal) ? container.Height : container.Width;
            // Integer division rounds down. Example: width 500 with ratio 1/3 gives 166.
            int newValue = dimension * num / denom;
            // Values outside the minimum sizes are ignored silently rather than clamped.
            if ((newValue >= container.Panel1MinSize) && (newValue <= dimension - container.Panel2MinSize))
                container.SplitterDistance = newValue;
        }
        /// <summary>
        /// Sets the width of Panel1 to the indicated value while ensuring that panels aren't smaller than MinWidths
        /// </summary>
        /// <param name="container"></param>
        /// <param name="width"></param>
        public static void SetSplitterDistance(this SplitContainer container, int width)
        {
            int dimension = (container.Orientation == Orientation.Horizontal) ? container.Height : container.Width;
            int newValue = width;
            if ((newValue >= container.Panel1MinSize) && (newValue <= dimension - container.Panel2MinSize))
                container.SplitterDistance = newValue;
        }
    }
}
