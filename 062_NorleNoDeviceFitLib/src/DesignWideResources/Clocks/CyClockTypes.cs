// Written from its callers (part 022): the units and accuracy of the clock models (the optional clocks are the catalog's, 059).
using System;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>The oscillators a clock may run from (the names the families use).</summary>
    public enum CyClockSourceType : byte
    {
        SOURCE_IMO,
    }

    /// <summary>The units the clock editors show values in (the names the families use).</summary>
    public enum CyUnit
    {
        Percent,
        PPM,
        TICKS,
        /// <summary>The frequency units have CyFrequency's unit values (the P35 crystal gives its frequencies in them).</summary>
        MHz = NorleNo.Common.Base.CyFrequency.MHZ_UNIT,
        kHz = NorleNo.Common.Base.CyFrequency.KHZ_UNIT,
        MHZ = MHz, KHZ = kHz,
        PERCENT = Percent, Percentage = Percent, PercentValue = Percent,
        Ppm = PPM,
    }

    /// <summary>A clock's accuracy (plus and minus, in percent) and the unit the editor shows it in.</summary>
    public class CyAccuracyData
    {
        public const double PPM_PER_PERCENT = 10000.0;

        public CyAccuracyData(double plusAccuracyPercent, double minusAccuracyPercent, CyUnit displayUnit)
        {
            PlusAccuracyPercent = plusAccuracyPercent;
            MinusAccuracyPercent = minusAccuracyPercent;
            DisplayUnit = displayUnit;
        }

        /// <summary>The accuracy from values given in the unit (percent or PPM).</summary>
        public static CyAccuracyData Create(double plusAccuracy, double minusAccuracy, CyUnit unit)
        {
            double scale = unit == CyUnit.PPM ? 1.0 / PPM_PER_PERCENT : 1.0;
            return new CyAccuracyData(plusAccuracy * scale, minusAccuracy * scale, unit);
        }

        public double PlusAccuracyPercent { get; private set; }
        public double MinusAccuracyPercent { get; private set; }
        public CyUnit DisplayUnit { get; private set; }

        public double PlusAccuracyPPM
        {
            get { return PlusAccuracyPercent * PPM_PER_PERCENT; }
        }

        public double MinusAccuracyPPM
        {
            get { return MinusAccuracyPercent * PPM_PER_PERCENT; }
        }
    }
}
