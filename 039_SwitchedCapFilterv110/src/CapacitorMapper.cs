using System;
using System.Collections.Generic;
using System.Linq;

namespace SwitchedCapFilter_v1_10
{
    /// <summary>
    /// Finds capacitor sets (GTCaps) that realise a biquad's coefficients A0, A1, A2, B1, B2 on the
    /// switched-capacitor network, on the block's capacitor grid: whole units from 1 to MAX_CAP, and
    /// below one unit steps of 1/64 (written as n/64). Sets come back best first.
    /// </summary>
    public class CapacitorMapper
    {
        public const double MAX_CAP = 63;
        public const double FRACTION_STEPS = 64;
        /// <summary>Largest relative error of the loop, damping and input products a set may keep.</summary>
        public const double MAX_RELATIVE_ERROR = 0.02;

        public List<GTCaps> MapCapacitorsHighQ(List<double> xferCoeffs)
        {
            return Map(xferCoeffs, true);
        }

        public List<GTCaps> MapCapacitorsLowQ(List<double> xferCoeffs)
        {
            return Map(xferCoeffs, false);
        }

        /// <summary>
        /// Sets the high-Q band-pass up for the modbit: its input goes through the switched CPP alone,
        /// sized to give the same gain at the centre frequency, and CP, CPPP are freed. The sets whose CPP
        /// lands nearest the grid come first.
        /// </summary>
        public List<GTCaps> ModbitHackHighQ(List<GTCaps> caps)
        {
            var result = new List<KeyValuePair<double, GTCaps>>();
            foreach (GTCaps c in caps)
            {
                List<double> k = c.XferCoeffsHighQ();
                double theta = Math.Acos(Math.Max(-1, Math.Min(1, -k[3] / (2 * Math.Sqrt(Math.Abs(k[4]))))));
                double gain = Magnitude(k[0], k[1], k[2], theta);
                double ideal = gain * c.CB / Magnitude(1, -1, 0, theta);   // CPP adds CA CPP (1 - z^-1) / (CA CB)
                double cpp = Quantize(ideal);
                if (cpp > MAX_CAP || cpp <= 0)
                    continue;
                result.Add(new KeyValuePair<double, GTCaps>(Math.Abs(cpp - ideal) / ideal, new GTCaps() { C1 = c.C1, C2 = c.C2, C3 = c.C3, C4 = c.C4, CA = c.CA, CB = c.CB, CP = 0, CPP = cpp, CPPP = 0 }));
            }
            if (result.Count == 0)
                throw new CapacitorMapperException(String.Format(
                    "The band-pass gain needs an input capacitor above {0} units when the modbit is on.", MAX_CAP));
            return result.OrderBy(p => p.Key).Select(p => p.Value).ToList();
        }

        private List<GTCaps> Map(List<double> k, bool highQ)
        {
            double a0 = k[0], a1 = k[1], a2 = k[2], b1 = k[3], b2 = k[4];
            double loop = 1 + b1 + b2;            // C2 C3 / d0
            double damping = 1 - b2;              // high Q: C2 C4 / d0; low Q: C4 / (CB + C4)
            if (loop <= 0 || b2 >= 1 || (!highQ && b2 <= 0))
                throw new CapacitorMapperException(String.Format(
                    "The {0}-Q network cannot realise poles with B1 = {1:G4}, B2 = {2:G4}.", highQ ? "high" : "low", b1, b2));
            // Input paths: C1 carries the gain at DC, CP the odd part, CPPP the first coefficient.
            double[] inputs = { a0 + a1 + a2, a0 - a2, a0 };
            if (inputs.Any(x => x < -1e-9))
                throw new CapacitorMapperException(String.Format(
                    "The numerator {0:G4}, {1:G4}, {2:G4} needs a negative input capacitor.", a0, a1, a2));
            double inputScale = inputs.Max(x => Math.Abs(x));

            var found = new List<KeyValuePair<double, GTCaps>>();
            for (int cb = 1; cb <= MAX_CAP; cb++)
            {
                for (int ca = 1; ca <= MAX_CAP; ca++)
                {
                    double c4 = highQ ? 0 : cb * damping / b2;
                    double d0 = highQ ? ca * cb : ca * (cb + c4);
                    double product = loop * d0;   // C2 C3
                    double mid = Quantize(Math.Sqrt(product));
                    foreach (double c2 in new[] { Step(mid, -1), mid, Step(mid, 1) })
                    {
                        if (c2 <= 0 || c2 > MAX_CAP)
                            continue;
                        var caps = new GTCaps()
                        {
                            CA = ca,
                            CB = cb,
                            C2 = c2,
                            C3 = Quantize(product / c2),
                            C4 = Quantize(highQ ? d0 * damping / c2 : c4),
                            C1 = Quantize(Math.Max(0, inputs[0]) * d0 / c2),
                            CP = Quantize(Math.Max(0, inputs[1]) * d0 / c2),
                            CPPP = Quantize(Math.Max(0, inputs[2]) * d0 / ca),
                        };
                        if (caps.C3 <= 0 || Math.Max(Math.Max(caps.C1, caps.C3), Math.Max(Math.Max(caps.C4, caps.CP), caps.CPPP)) > MAX_CAP)
                            continue;
                        List<double> r = highQ ? caps.XferCoeffsHighQ() : caps.XferCoeffsLowQ();
                        double[] rInputs = { r[0] + r[1] + r[2], r[0] - r[2], r[0] };
                        double error = Math.Abs(1 + r[3] + r[4] - loop) / loop;
                        if (damping > 0)
                            error = Math.Max(error, Math.Abs(1 - r[4] - damping) / damping);
                        for (int i = 0; i < 3; i++)
                            if (inputScale > 0)
                                error = Math.Max(error, Math.Abs(rInputs[i] - inputs[i]) / inputScale);
                        if (error <= MAX_RELATIVE_ERROR)
                            found.Add(new KeyValuePair<double, GTCaps>(error, caps));
                    }
                }
            }
            if (found.Count == 0)
            {
                // The loop gain C2 C3 / d0 is about (2 pi f / fs)^2 for a corner f well below the sample rate.
                double f = Math.Sqrt(loop) / (2 * Math.PI);
                throw new CapacitorMapperException(String.Format(
                    "The capacitors cannot reach this frequency: a corner frequency of {0:G3} of the sample rate needs capacitor " +
                    "ratios the capacitor grid (1/{1} to {2} units) cannot hold within {3:P0}. Raise the frequency or lower the sample rate.",
                    f, FRACTION_STEPS, MAX_CAP, MAX_RELATIVE_ERROR));
            }
            return found.OrderBy(p => p.Key).Select(p => p.Value).ToList();
        }

        /// <summary>The nearest grid value: whole units from 1 up, n/64 below.</summary>
        public static double Quantize(double cap)
        {
            if (cap >= 1)
                return Math.Round(cap);
            return Math.Round(cap * FRACTION_STEPS) / FRACTION_STEPS;
        }

        // The grid value the given number of steps above or below a grid value.
        private static double Step(double cap, int steps)
        {
            double unit = (cap > 1 || (cap == 1 && steps > 0)) ? 1 : 1 / FRACTION_STEPS;
            return cap + steps * unit;
        }

        // |n0 + n1 e^-jw + n2 e^-2jw|
        private static double Magnitude(double n0, double n1, double n2, double w)
        {
            double re = n0 + n1 * Math.Cos(w) + n2 * Math.Cos(2 * w);
            double im = n1 * Math.Sin(w) + n2 * Math.Sin(2 * w);
            return Math.Sqrt(re * re + im * im);
        }
    }
}
