/*
 * Records one connection between two cell terminals: its name, the driving terminal and the driven
 * terminal. In the code shown, instances are created only by CyFmTerminal.Connect, which stores
 * the same object on both ends.
 */
using System.Diagnostics;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.Models;

#region Code
namespace NorleNo.Device.FitterFM
{
    [DebuggerDisplay("{Name}")]
    internal class CyFmSignal
    {
        public readonly string Name;
        public readonly CyFmTerminal Source;
        public readonly CyFmTerminal Sink;

        public CyFmSignal(string name, CyFmTerminal source, CyFmTerminal sync)
        {
            this.Name = name;
            this.Source = source;
            this.Sink = sync;
        }
    }
}
#endregion
