/*
 * A Windows Forms control for one mux. UpdateMux loads its arms, keyed by index to a string and a
 * color, plus the mouth's name and color and whether the arms exclude each other.
 * SelectedArmIndexesChanged reports changes to the selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    public interface ICyAmuxSynthesisControl
    {
        Control Control { get; }
        string MuxRtlName { get; }
        event EventHandler SelectedArmIndexesChanged;

        IEnumerable<int> SelectedArmIndexes { get; set; }
        void UpdateMux(string muxRtlName, Dictionary<int, CyPair<string, Color>> arms, String mouthName, Color mouthColor, bool armsMutuallyExclusive);
        bool Locked { get; set; }
    }
}
