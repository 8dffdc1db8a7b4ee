using System.Drawing;
using System.Windows.Forms;

namespace SwitchedCapFilter_v1_10
{
    public class CyPanel : Panel
    {
        /// <summary>
        /// Returning the current position instead of the base result keeps the panel from jumping
        /// to the focused child whenever focus changes.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            /* Do nothing. ScrollControlIntoView was automatically being called automatically
             * with the active control as an argument every time a panel received focus. This function is
             * automatically called by the .NET Framework when the active control is changed */

            return this.AutoScrollPosition;
        }
    }
}
