using System;

namespace SwitchedCapFilter_v1_10
{
    /// <summary>
    /// A biquad transfer function (Num0 + Num1 z + Num2 z^2) / (Den0 + Den1 z + Den2 z^2), coefficients in
    /// rising powers of z. Reverse turns it into the z^-1 form the hardware uses (Num0 + Num1 z^-1 + ...).
    /// </summary>
    public class Biquad
    {
        public double Num0, Num1, Num2, Den0, Den1, Den2;

        public Biquad(double num0, double num1, double num2, double den0, double den1, double den2)
        {
            Num0 = num0; Num1 = num1; Num2 = num2;
            Den0 = den0; Den1 = den1; Den2 = den2;
        }

        /// <summary>Scales both polynomials so the highest-power denominator coefficient is 1.</summary>
        public void Normalize()
        {
            double d = Den2;
            Num0 /= d; Num1 /= d; Num2 /= d;
            Den0 /= d; Den1 /= d; Den2 /= d;
        }

        /// <summary>Reverses the order of the coefficients of both polynomials.</summary>
        public void Reverse()
        {
            double t = Num0; Num0 = Num2; Num2 = t;
            t = Den0; Den0 = Den2; Den2 = t;
        }
    }

    /// <summary>
    /// Second-order analog prototypes (Butterworth poles where the corner sets them) taken to the z plane
    /// by the bilinear transform s = 2 fs (z - 1) / (z + 1), with the frequencies pre-warped. Frequencies
    /// in Hz.
    /// </summary>
    public static class BiquadMaker
    {
        private const double BUTTERWORTH_Q = 0.70710678118654752;

        /// <summary>Band-pass between fLow and fHigh, unity gain at the centre sqrt(fLow fHigh).</summary>
        public static Biquad MakeBandpass(double fLow, double fHigh, double fs)
        {
            double wl = Warp(fLow, fs), wh = Warp(fHigh, fs);
            return Bilinear(0, wh - wl, 0, 1, wh - wl, wl * wh, fs);
        }

        /// <summary>Band-stop between fLow and fHigh, notch at sqrt(fLow fHigh), unity gain outside.</summary>
        public static Biquad MakeBandstop(double fLow, double fHigh, double fs)
        {
            double wl = Warp(fLow, fs), wh = Warp(fHigh, fs);
            return Bilinear(1, 0, wl * wh, 1, wh - wl, wl * wh, fs);
        }

        /// <summary>High-pass with its corner at fLow and a notch at fHigh (none when fHigh is not above 0).</summary>
        public static Biquad MakeHighpass(double fLow, double fHigh, double fs)
        {
            double wc = Warp(fLow, fs);
            double wn = fHigh > 0 ? Warp(fHigh, fs) : 0;
            return Bilinear(1, 0, wn * wn, 1, wc / BUTTERWORTH_Q, wc * wc, fs);
        }

        /// <summary>Low-pass with its corner at fLow and a notch at fHigh (none when fHigh is not above 0), unity gain at DC.</summary>
        public static Biquad MakeLowpass(double fLow, double fHigh, double fs)
        {
            double wc = Warp(fLow, fs);
            if (fHigh <= 0)
                return Bilinear(0, 0, wc * wc, 1, wc / BUTTERWORTH_Q, wc * wc, fs);
            double wn = Warp(fHigh, fs);
            double k = wc * wc / (wn * wn);
            return Bilinear(k, 0, k * wn * wn, 1, wc / BUTTERWORTH_Q, wc * wc, fs);
        }

        private static double Warp(double f, double fs)
        {
            return 2 * fs * Math.Tan(Math.PI * f / fs);
        }

        // (n2 s^2 + n1 s + n0) / (d2 s^2 + d1 s + d0) with s = k (z - 1) / (z + 1), times (z + 1)^2.
        private static Biquad Bilinear(double n2, double n1, double n0, double d2, double d1, double d0, double fs)
        {
            double k = 2 * fs, k2 = k * k;
            return new Biquad(
                n2 * k2 - n1 * k + n0, 2 * n0 - 2 * n2 * k2, n2 * k2 + n1 * k + n0,
                d2 * k2 - d1 * k + d0, 2 * d0 - 2 * d2 * k2, d2 * k2 + d1 * k + d0);
        }
    }
}
