/*
 * Part of the main form: a bar chart click ends editing of the chart's maximum value, and the
 * reset button sets every widget's saved X to Int32.MaxValue before running the form's layout
 * pass. It also holds a fixed custom palette of 50 named colors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_v3_40;
using cydsextensions;
using cytunerextensions;

namespace CapSense_CSD_Tuner_v3_40
{
    /// <summary>
    /// The CapSense GUI main window.
    /// </summary>
    public partial class CyMainForm : Form  
    {      
        #region barChart
        /// <summary>
        /// Cancel change max value of barChart.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Args</param>
        private void tChartBar_Click(object sender, EventArgs e)
        {
            // Any click on the chart ends the max-value edit through EndEditMaxValue.
            EndEditMaxValue();
        }
        #endregion

        #region TSB
        /// <summary>
        /// Reset widget layout.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Args</param>
        private void tsbResetLayOut_Click(object sender, EventArgs e)
        {
            // Only X of each widget's saved location is set to Int32.MaxValue; Y keeps its value.
            for (int i = 0; i < m_packParams.m_generator.m_listWidget.Count; i++)
            {
                m_packParams.m_generator.m_listWidget[i].m_location.X = Int32.MaxValue;
            }
            // Runs after the loop, so every widget's X has been set before the layout pass.
            PerformeLayout( true );
            
        }
        #endregion

        #region Custom pallett
        /// <summary>
        /// Custom pallett
        /// </summary>
        static private Color[] CY_CUSTOM_PALETTE = new Color[] {
            Color.Black,            Color.Beige,            Color.Blue,             Color.BlueViolet,
            Color.Brown,            Color.Red,              Color.CadetBlue,        Color.Chartreuse,
            Color.Chocolate,        Color.CornflowerBlue,   Color.Yellow,           Color.Crimson,
            Color.Cyan,             Color.DarkBlue,         Color.DarkGoldenrod,    Color.DarkGray,
            Color.DarkGreen,        Color.DarkOrange,       Color.LawnGreen,        Color.SkyBlue,
            Color.DarkSalmon,       Color.DarkSeaGreen,     Color.DarkSlateBlue,    Color.BurlyWood,
            Color.DarkTurquoise,    Color.Orchid,           Color.DodgerBlue,       Color.Firebrick,
            Color.Gold,             Color.Coral,            Color.Green,            Color.SlateBlue,
            Color.IndianRed,        Color.Indigo,           Color.DarkRed,          Color.DarkViolet,
            Color.Khaki,            Color.Teal,             Color.DarkOrchid,       Color.Tomato,
            Color.Turquoise,        Color.LightCoral,       Color.Wheat,            Color.LightGoldenrodYellow,
            Color.SpringGreen,      Color.SteelBlue,        Color.Olive,            Color.DarkOliveGreen,
            Color.DarkKhaki,        Color.DarkCyan          
        };
        #endregion
    }

}
