/*
 * A panel that, outside validation mode, keeps its current scroll position instead of scrolling to
 * a newly focused child control.
 */
using System.Windows.Forms;

namespace CapSense_CSD_Tuner_v3_40
{
    public class CyPanelScematic : Panel
    {
        public bool m_isValidationMode = false;
        protected override System.Drawing.Point ScrollToControl(Control activeControl)
        {
            if (m_isValidationMode)  return base.ScrollToControl(activeControl);
            else return this.DisplayRectangle.Location;
        }
    }
}
