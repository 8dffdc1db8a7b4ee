// Written from its callers (part 022's clock editors and clock panels): a clock that a design-wide clock's source
// list or a clock panel's input list offers.
using System.Globalization;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// A clock offered as an input: its name (what the list shows), its name in the netlist, its id in the clock
    /// model, its frequency, the divider it is taken through, its accuracy, the name its API uses and whether it runs.
    /// </summary>
    public class CyInputClock
    {
        public CyInputClock(string name, string id, CyFrequency freq, uint divider, double plusAccuracyPercent,
            double minusAccuracyPercent, string apiName, bool enabled)
            : this(name, name, id, freq, divider, plusAccuracyPercent, minusAccuracyPercent, apiName, enabled)
        {
        }

        public CyInputClock(string name, string netlistName, string id, CyFrequency freq, uint divider,
            double plusAccuracyPercent, double minusAccuracyPercent, string apiName, bool enabled)
        {
            Name = name;
            NetlistName = netlistName;
            Id = id;
            Frequency = freq ?? CyFrequency.UndefinedFreq;
            Divider = divider;
            PlusAccuracyPercent = plusAccuracyPercent;
            MinusAccuracyPercent = minusAccuracyPercent;
            ApiName = apiName ?? string.Empty;
            Enabled = enabled;
        }

        public string Name { get; private set; }
        public string NetlistName { get; private set; }
        public string Id { get; private set; }
        public CyFrequency Frequency { get; private set; }
        public uint Divider { get; private set; }
        public double PlusAccuracyPercent { get; private set; }
        public double MinusAccuracyPercent { get; private set; }
        public string ApiName { get; private set; }
        public bool Enabled { get; private set; }

        /// <summary>What a list shows: the name and, when known, the frequency (e.g. "IMO (24 MHz)").</summary>
        public override string ToString()
        {
            if (Frequency == null || Frequency.Undefined || Frequency.FreqValue == 0)
            {
                return Name;
            }
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", Name, Frequency);
        }
    }
}
