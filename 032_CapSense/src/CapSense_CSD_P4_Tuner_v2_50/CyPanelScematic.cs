using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;


namespace CapSense_CSD_P4_Tuner_v2_50
{
    /// <summary>
    /// Panel container that overrides ContainerControl.ScrollToControl so that, outside validation mode,
    /// moving the focus to another child control does not scroll the container.
    /// </summary>
    public class CyPanelScematic : Panel
    {
        /// <summary>
        /// When true, focus changes scroll the panel to show the focused control as usual.
        /// </summary>
        public bool m_isValidationMode;
        protected override Point ScrollToControl(Control activeControl)
        {
            if (m_isValidationMode)
            {
                return base.ScrollToControl(activeControl);
            }

            // Returning the current display location keeps the scroll position unchanged.
            return DisplayRectangle.Location;
        }
    }
}
