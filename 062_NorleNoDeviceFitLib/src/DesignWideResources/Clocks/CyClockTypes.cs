// Written from its callers (part 022): the units, accuracy and optional clocks of the clock models.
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
        MHz,
        kHz,
        Percent,
        PPM,
        TICKS,
        MHZ = MHz, KHZ = kHz,
        PERCENT = Percent, Percentage = Percent, PercentValue = Percent,
        Ppm = PPM,
    }

    /// <summary>The clocks a device may have or not (one bit each).</summary>
    [Flags]
    public enum CyOptionalClocks
    {
        None = 0,
        ECO = 1,
        WCO = 2,
        PLL0 = 4,
        PLL1 = 8,
        DPLL0 = 16,
        EXTCLK = 32,
        IMO_X1 = 64,
        HIGH_FREQUENCY_ECO_OSC = ECO, WATCH_CRYSTAL_OSC = WCO, DPLL = DPLL0, SYS_EXTCLK = EXTCLK,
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
