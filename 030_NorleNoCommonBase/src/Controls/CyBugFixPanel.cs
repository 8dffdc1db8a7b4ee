// Written from its caller (022's analog device editor holds its tab area in one).
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// A panel that keeps its scroll position when a control inside it takes the focus (a plain panel
    /// scrolls that control into view, so clicking a wide child jumps the view).
    /// </summary>
    public class CyBugFixPanel : Panel
    {
        protected override Point ScrollToControl(Control activeControl)
        {
            return DisplayRectangle.Location;
        }
    }
}
