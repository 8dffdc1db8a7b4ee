/*
 * Holds fixed lower and upper bounds for the PLL input frequency and the PLL output frequency, set
 * once by the constructor and read-only afterwards.
 */
using System.Windows.Forms;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    //////////////////////////////////////////////////////////////
    // The CyPLLInOutRange class contains upper and lower bounds for both
    // the pll input and the pll output frequency
    //////////////////////////////////////////////////////////////
    public class CyPLLInOutRange
    {
        /// <summary>
        /// The four values are stored exactly as given, and no check is made that a minimum lies
        /// below its maximum.
        /// </summary>
        public CyPLLInOutRange (double pllInMin, double pllInMax,
            double pllOutMin, double pllOutMax)
        {
            PllInMin = pllInMin;
            PllInMax = pllInMax;

            PllOutMin = pllOutMin;
            PllOutMax = pllOutMax;
        }

        public readonly double PllInMin;
        public readonly double PllInMax;
        public readonly double PllOutMin;
        public readonly double PllOutMax;
    }
}
