using System;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Multiphase Tx: all Tx electrodes of a CSX touchpad are driven in each phase, with the signs
    /// of a sequence rotated one step per phase; the sensor values are got back by deconvolution
    /// with the inverse of that circulant sign matrix. The sequence used drives the first Tx
    /// inverted and the rest plain (signs -1, 1, ..., 1), invertible for 3 rows and more.
    /// </summary>
    public static class CyMultiPhase
    {
        public static int[] GetPreferredTxSequence(int rows)
        {
            int[] sequence = new int[rows];
            for (int i = 0; i < rows; i++)
                sequence[i] = i == 0 ? -1 : 1;
            return sequence;
        }

        /// <summary>The Tx sign register: bit i set where Tx i is driven inverted.</summary>
        public static uint GetTxSignRegister(int[] txSequence)
        {
            uint register = 0;
            for (int i = 0; i < txSequence.Length && i < 32; i++)
                if (txSequence[i] < 0)
                    register |= 1u << i;
            return register;
        }

        /// <summary>
        /// First row of the inverse of the circulant matrix of the preferred sequence: its
        /// eigenvalues are rows - 2 and -2, which gives
        /// d[m] = 1 / (rows * (rows - 2)) + 1 / (2 * rows) - (m == 0 ? 1/2 : 0).
        /// </summary>
        public static double[] GetPreferredDeconvCoeffs(int rows)
        {
            double[] coeffs = new double[rows];
            for (int m = 0; m < rows; m++)
                coeffs[m] = 1.0 / (rows * (rows - 2.0)) + 1.0 / (2.0 * rows) - (m == 0 ? 0.5 : 0.0);
            return coeffs;
        }

        /// <summary>The coefficients in the firmware's Q15 fixed point.</summary>
        public static short[] GetDeconvArray(double[] coeffs)
        {
            short[] result = new short[coeffs.Length];
            for (int i = 0; i < coeffs.Length; i++)
                result[i] = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(coeffs[i] * 32768.0)));
            return result;
        }
    }
}
