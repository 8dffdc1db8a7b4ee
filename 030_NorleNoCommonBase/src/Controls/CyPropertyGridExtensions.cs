// Written from its callers (033's MFT editor): what the editor asks of its property grid.
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    public static class CyPropertyGridExtensions
    {
        /// <summary>Sets the height of the grid's description pane (the control below the properties that shows a description).</summary>
        public static void ChangeDescriptionHeight(this PropertyGrid grid, int height)
        {
            foreach (Control control in grid.Controls)
            {
                if (control.GetType().Name == "DocComment")
                {
                    control.Height = height;
                }
            }
        }

        /// <summary>Every item the grid shows, its categories and their properties, from the top down.</summary>
        public static IEnumerable<GridItem> EnumerateAllItems(this PropertyGrid grid)
        {
            GridItem root = grid.SelectedGridItem;
            while (root != null && root.Parent != null)
            {
                root = root.Parent;
            }
            return root == null ? new GridItem[0] : EnumerateItems(root.GridItems);
        }

        private static IEnumerable<GridItem> EnumerateItems(GridItemCollection items)
        {
            foreach (GridItem item in items)
            {
                yield return item;
                foreach (GridItem child in EnumerateItems(item.GridItems))
                {
                    yield return child;
                }
            }
        }
    }
}
