/*
 * Holds one choice of clock stabilization setting: a cycle count in a caller-chosen type T, the
 * same count as an int, and a label. The label shows the time 2^exp ticks take at the source's
 * actual frequency. Sorting puts internal sources first and then orders by the int count.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    //! Data for the stabilization settings for clocks
    internal class CyStabilizationData<T> : IComparable<CyStabilizationData<T>>
    {
        //~ Constructors and Destructors .............................................
        #region Constructors

        //! Constructor
        /*!
          \param cycles The number of cycles.
          \param source The source that it should check against.
        */
        public CyStabilizationData(T cycles, int cyclesAsInt, int exp, ICyClockInfoQuery source, bool sourceIsInternal)
        {
            Cycles = cycles;
            CyclesAsInt = cyclesAsInt;
            SourceInternal = sourceIsInternal;

            string displayVal = "?";
            var actual = CyFrequency.PeriodToFreq(source.ActualPeriod);
            if (!actual.Undefined)
            {
                double nTick = Math.Pow(2, exp) / actual.GetFrequencyIn(CyUnitType.HZ);
			    displayVal = CyClkmoControl.ConvertToDisplayString(nTick);
            }
			Display = string.Format("2^{0} / {1} = {2}", exp, source.DisplayName, displayVal);
        }
        #endregion

        #region Public methods

        public override string ToString()
        {
            return Display;
        }

        #endregion

        #region IComparable Implementation

        /// <summary>
        /// Only the source kind and CyclesAsInt take part; Cycles, Display and the exponent are
        /// ignored, so two entries can compare equal even when their labels differ.
        /// </summary>
        public int CompareTo(CyStabilizationData<T> other)
        {
            if (other == null) // Nulls are always sorted to the top
            {
                return 1;
            }

            int src = ConvertForSorting(SourceInternal);
            int dest = ConvertForSorting(other.SourceInternal);

            int res = src.CompareTo(dest);
            if (res == 0)
            {
                res = CyclesAsInt.CompareTo(other.CyclesAsInt);
            }
            return res;
        }

        private static int ConvertForSorting(bool isInternal)
        {
            // Internal maps to 0 and external to 1, so ascending order lists internal sources
            // first.
            return isInternal ? 0 : 1;
        }

        #endregion

        #region Members

        public readonly T Cycles;
        public readonly int CyclesAsInt;
        public readonly bool SourceInternal;
        public readonly string Display;

        #endregion
    }
}
