using System.Windows.Forms;
using CapSense.Tuner.Utils.DataStructures;

namespace CapSense.Tuner.Controls
{
    /// <summary>
    /// CyTouchpadViewControl is a panel that extends the usual panel and
    /// it provides drawing by itself and canvas for drawn data.
    /// </summary>
    public partial class CyTouchpadViewControl : UserControl
    {
    }
}
