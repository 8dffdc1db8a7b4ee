using System.Collections.Generic;

namespace SwitchedCapFilter_v1_10
{
    /// <summary>
    /// The capacitors of the switched-capacitor biquad, in units of the block's unit capacitor. Two
    /// integrators: the first integrates on CA (output V1), the second on CB (output Vout). C2 (switched)
    /// takes V1 to the second integrator, C3 (switched) takes Vout back to the first, and C4 damps the
    /// loop: switched around the second integrator in the low-Q network, unswitched from Vout to the
    /// first integrator in the high-Q network. The input reaches the first integrator through C1
    /// (switched) and CP (unswitched), the second through CPPP (unswitched) and CPP (switched, the one the
    /// modbit can reverse); the input switches are phased so the filter does not invert. Per sample:
    ///   CA (1 - z^-1) V1   = C1 Vin + CP (1 - z^-1) Vin - C3 Vout [- C4 (1 - z^-1) Vout, high Q]
    ///   CB (1 - z^-1) Vout = C2 z^-1 V1 + CPPP (1 - z^-1) Vin + CPP Vin [- C4 Vout, low Q]
    /// </summary>
    public class GTCaps
    {
        public double C1;
        public double C2;
        public double C3;
        public double C4;
        public double CA;
        public double CB;
        public double CP;
        public double CPP;
        public double CPPP;

        /// <summary>A0, A1, A2, B1, B2 of the high-Q network (C4 unswitched into the first integrator).</summary>
        public List<double> XferCoeffsHighQ()
        {
            double d0 = CA * CB;
            return Coefficients(d0, C2 * C3 + C2 * C4 - 2 * CA * CB, CA * CB - C2 * C4, CP, CPP, CPPP);
        }

        /// <summary>A0, A1, A2, B1, B2 of the low-Q network (C4 switched around the second integrator).</summary>
        public List<double> XferCoeffsLowQ()
        {
            double d0 = CA * (CB + C4);
            return Coefficients(d0, C2 * C3 - 2 * CA * CB - CA * C4, CA * CB, CP, CPP, CPPP);
        }

        /// <summary>
        /// A0, A1, A2, B1, B2 of the high-Q network set up for the modbit: the input enters only through the
        /// switched capacitors C1 and CPP; CP and CPPP are not connected.
        /// </summary>
        public List<double> XferCoeffsModbitableBandpass()
        {
            double d0 = CA * CB;
            return Coefficients(d0, C2 * C3 + C2 * C4 - 2 * CA * CB, CA * CB - C2 * C4, 0, CPP, 0);
        }

        // Numerator: C2 C1 z^-1 + C2 CP (z^-1 - z^-2) + CA CPPP (1 - z^-1)^2 + CA CPP (1 - z^-1),
        // denominator d0 + d1 z^-1 + d2 z^-2; both divided by d0.
        private List<double> Coefficients(double d0, double d1, double d2, double cp, double cpp, double cppp)
        {
            double n0 = CA * cppp + CA * cpp;
            double n1 = C2 * C1 + C2 * cp - 2 * CA * cppp - CA * cpp;
            double n2 = CA * cppp - C2 * cp;
            return new List<double>() { n0 / d0, n1 / d0, n2 / d0, d1 / d0, d2 / d0 };
        }
    }
}
