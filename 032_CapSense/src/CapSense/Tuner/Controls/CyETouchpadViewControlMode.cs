/*
 * Gives two modes, Independent as the zero default, and Embedded.
 */
using System.Windows.Forms;
using CapSense.Tuner.Utils.DataStructures;

namespace CapSense.Tuner.Controls
{
    public enum CyETouchpadViewControlMode
    {
        Independent = 0,
        Embedded
    };
}
