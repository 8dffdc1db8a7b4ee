using System;
using System.Windows.Forms;

namespace SwitchedCapFilter_v1_10
{
    /// <summary>
    /// Sets up dynamic changing behavior on TextBox
    /// </summary>
    public static class CyFILTTextBoxImprovement
    {
        /// <summary>
        /// Assign TextChanged and Validated event handler to all TextBoxes in parent
        /// </summary>
        public static void MainContainer_Load(object sender, EventArgs e)
        {
            // Only direct children are hooked; text boxes inside nested containers are not.
            foreach (object ob in (sender as Control).Controls)
                if (ob is TextBox) 
                {
                    (ob as TextBox).TextChanged += new EventHandler(TextBox_TextChanged);
                    (ob as TextBox).Validated += new EventHandler(TextBox_Validated);
                }
        }

        public static void TextBox_TextChanged(object sender, EventArgs e)
        {
            // The focus check means text set from code leaves the colour unchanged. Grey marks a
            // user edit not yet validated.
            if ((sender as TextBox).Focused) (sender as TextBox).BackColor = System.Drawing.Color.LightGray;
        }

        public static void TextBox_Validated(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = System.Drawing.Color.White;
        }
    }
}
