/*
 * Builds a biquad filter network from the settings through CyFILTBiquadGenerator and marks it as
 * biquad-based. It then records whether every section passes a pole stability test. The test runs
 * only when coefficients exist, so an empty network counts as stable.
 */
namespace SwitchedCapFilter_v1_10
{
    public class CyFILTFilterGenerator
    {
        public static CyFILTFilterNetwork MakeFilter(CyFILTBiquadSettings settings)
        {
            bool stableFilter = true;

            CyFILTFilterNetwork filter = CyFILTBiquadGenerator.MakeFilter(settings);
            filter.HasBiquad = true;

            if (filter.BiquadCoefficients.Count > 0)
                stableFilter = CheckStability(filter);

            filter.m_stableFilter = stableFilter;

            return filter;
        }

        private static bool CheckStability(CyFILTFilterNetwork filter)
        {
            double unitCircleUpper = 0.9999;
            double unitCircleLower = -0.9999;
            int numberOfUnstablePoles = 0;
            double b;
            double a;
            bool stableFilter = true;

            for (int i = 0; i < filter.BiquadCoefficients.Count; i++)
            {
                b = filter.BiquadCoefficients[i].B2;
                a = filter.BiquadCoefficients[i].B1;

                // A section counts as unstable if B1 or B2 is NaN, |B2| is at least 0.9999, or
                // |B1| is at least 1 + B2. For example, B2 = 0.6 allows |B1| < 1.6, so B1 = 1.5
                // passes and B1 = 1.7 fails.
                if (double.IsNaN(a)
                    || double.IsNaN(b)
                    || (b >= unitCircleUpper) || (b <= unitCircleLower)
                    || (a >= (1 + b)) || (a <= -(1 + b)))
                    numberOfUnstablePoles++;
            }

            if (numberOfUnstablePoles > 0)
                stableFilter = false;

            return stableFilter;
        }
    }
}
