// Written from its callers (CyP35ClockTV raises it, CyP35ClockEditor hands it to the clock model): the placement
// the user chose for a clock in the clock table.
using System;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyClockPlacementEventArgs : EventArgs
    {
        public CyClockPlacementEventArgs(string clockID, CyClockPlacement placement)
        {
            ClockID = clockID;
            Placement = placement;
        }

        public string ClockID { get; private set; }
        public CyClockPlacement Placement { get; private set; }
    }
}
