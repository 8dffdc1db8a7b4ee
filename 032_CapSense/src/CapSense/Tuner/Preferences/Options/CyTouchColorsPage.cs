using System.Windows.Forms;

namespace CapSense.Tuner.Preferences.Options
{
}
