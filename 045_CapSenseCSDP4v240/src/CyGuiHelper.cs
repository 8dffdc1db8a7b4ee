using System;
using System.Windows.Forms;
using System.Reflection;

namespace CapSense_CSD_P4_v2_40
{
    public static class CyGuiHelper
    {
        /// <summary>
        /// Reaches into the grid's non-public "gridView" field and its MoveSplitterTo method;
        /// Mono's grid keeps its view in "property_grid_view", with the splitter as a fraction of
        /// the grid's width.
        /// </summary>
        public static void SetPropertyGridSplitterPosition(PropertyGrid propertyGrid, int position)
        {
            Type gridType = propertyGrid.GetType();
            FieldInfo gridFieldInfo = gridType.GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic);
            if (gridFieldInfo == null)
            {
                Object monoView = typeof(PropertyGrid).GetField("property_grid_view", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(propertyGrid);
                monoView.GetType().GetProperty("SplitterPercent", BindingFlags.Instance | BindingFlags.NonPublic)
                    .SetValue(monoView, position / (double)Math.Max(propertyGrid.Width, 1), null);
                return;
            }
            Object gridView = gridFieldInfo.GetValue(propertyGrid);
            Type gridViewType = gridView.GetType();
            gridViewType.InvokeMember("MoveSplitterTo",
            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod,
            null, gridView,
            new Object[] { position });
        }

        /// <summary>
        /// Create a cursor from the custom file
        /// </summary>
        /// <param name="file">The custom file</param>
        /// <returns>If the file format is wrong, it returns a default cursor</returns>
        public static Cursor GetCustomCursor(Byte[] file)
        {
            try
            {
                // Any failure, including a null or malformed byte array, yields the default cursor
                // rather than an exception.
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(file))
                {
                    return new Cursor(ms);
                }
            }
            catch (Exception)
            {
                return Cursors.Default;
            }
        }
    }
}
