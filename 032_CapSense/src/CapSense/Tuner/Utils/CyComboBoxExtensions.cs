using System.Windows.Forms;
using System.Drawing;
using System;

namespace CapSense.Tuner.Utils
{
    public static class CyComboBoxExtensions
    {
        /// <summary>
        ///   ComboBox DropDownWidth extension.
        ///   Adjust Dropdown width size by finding max item width size.
        /// </summary>
        /// <param name="combobox">ToolStripComboBox</param>
        public static void AlignDropDownWidth(this ToolStripComboBox combobox)
        {
            int newWidth = combobox.Width;

            foreach (Object obj in combobox.Items)
            {
                // Uses the box's font so the widths match the drawn text.
                SizeF size = TextRenderer.MeasureText(obj.ToString(), combobox.Font);
                newWidth = Math.Max((int)size.Width, newWidth);
            }

            combobox.DropDownWidth = newWidth;
        }
    }
}
