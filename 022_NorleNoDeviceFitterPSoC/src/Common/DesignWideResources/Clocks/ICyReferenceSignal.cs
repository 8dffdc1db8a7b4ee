/*
 * A fully settable description of a reference signal: enable flag, frequency, ID and names, and
 * separate plus and minus accuracy percentages.
 */
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    public interface ICyReferenceSignal
    {
        Boolean Enabled { get; set; }

        CyFrequency Frequency { get; set; }

        String ID { get; set; }

        String Name { get; set; }

        String NetlistName { get; set; }

        double PlusAccuracyPercent { get; set; }

        double MinusAccuracyPercent { get; set; }
    }
}
