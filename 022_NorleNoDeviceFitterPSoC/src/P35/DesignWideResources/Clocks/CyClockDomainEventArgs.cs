// Written from its callers (CyP35ClockTV raises it, CyP35ClockEditor hands it to the clock model): the domain
// (analog or digital) the user chose for a clock in the clock table.
using System;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyClockDomainEventArgs : EventArgs
    {
        public CyClockDomainEventArgs(string clockID, CyClockDomains domain)
        {
            ClockID = clockID;
            Domain = domain;
        }

        public string ClockID { get; private set; }
        public CyClockDomains Domain { get; private set; }
    }
}
