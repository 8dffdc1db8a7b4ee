/*
 * Designs a digital IIR filter as a cascade of second-order sections. The constructor first builds
 * an analog prototype in the shared m_tSOS array and rescales it to the prewarped cutoff as a
 * low-pass or high-pass. It then maps the sections to the z-domain with the bilinear transform,
 * moves each section's leading numerator coefficient into the gain m_G, and publishes the array as
 * m_SOS. Each step rewrites m_tSOS rows in place, so the steps must run in that order. The
 * band-pass, band-stop, quartic bilinear and QuadToBiOrder routines work on ten-entry rows holding
 * fourth-order polynomials; QuadToBiOrder splits those rows into biquads by root finding.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;

namespace SwitchedCapFilter_v1_10
{
    class CyFilter
    {
        /// <summary>
        /// Rows are sections. After the constructor, columns 0..2 hold the numerator and 3..5 the
        /// denominator, each for z^0, z^-1 and z^-2, and columns 0 and 3 both equal 1.
        /// </summary>
        public float[,] m_SOS; // second order section
        /// <summary>
        /// Working array that each design step rewrites in place. In the analog stage, columns 0..2
        /// are the numerator coefficients of s^2, s and 1, and columns 3..5 are the denominator's;
        /// a zero in column 3 marks a first-order row.
        /// </summary>
        private float[,] m_tSOS;
        /// <summary>
        /// ButterAnalog starts this gain at 1, and the constructor multiplies in each section's
        /// leading numerator coefficient.
        /// </summary>
        public float m_G; // pass-band gain

        private int m_filterOrder;

        public enum CyFilterType
        {
            BUTTERWORTH,
            CHEBYSHEV1,
            BESSEL
        }

        public enum CyFilterPass
        {
            LOW_PASS,
            HIGH_PASS,
            BAND_PASS,
            BAND_STOP
        }

        public CyFilter()
        {}

        public CyFilter(CyFilterType filterType, int order, CyFilterPass filterPass, float cutOff, float samplingFrequency) 
        {
            m_filterOrder = order;
            // There are (order + 1) / 2 rows: one per pole pair, plus one first-order row when the
            // order is odd. For example, order 5 gives 3 rows.
            m_tSOS = new float[(order + 1) / 2, 6];

            // Prewarped cutoff for the bilinear transform, 2*fs*tan(pi*fc/fs). For example, fs =
            // 8000 and fc = 1000 give 16000*tan(pi/8), about 6627.4 rad/s; fc must stay below fs/2
            // to keep the tangent finite and positive.
            float Omega = 2 * samplingFrequency * (float)Math.Tan((cutOff * Math.PI) / samplingFrequency);

            // Only BUTTERWORTH fills the prototype; any other type leaves m_tSOS as allocated.
            switch (filterType)
            {
                case CyFilterType.BUTTERWORTH:
                    ButterAnalog(order);
                    break;
                default:
                    break;
            }

            // Only low-pass and high-pass are mapped here; any other pass type skips the frequency
            // transform.
            switch (filterPass)
            {
                case CyFilterPass.LOW_PASS:
                    LowpassToLowpass(Omega);
                    break;
                case CyFilterPass.HIGH_PASS:
                    LowpassToHighpass(Omega);
                    break;
                default:
                    break;
            }

            // After this call each row is a z-domain section whose denominator z^0 coefficient has
            // been divided to 1.
            BilinearZTransform2(samplingFrequency);
            int i;
            for (i = 0; i < m_tSOS.GetLength(0); i++)
            {
                // Factoring each section's leading numerator coefficient into m_G, and dividing
                // the other two numerator entries by it, leaves monic numerators, so the overall
                // scale lives in m_G alone.
                m_G *= m_tSOS[i, 0];
                m_tSOS[i, 1] = m_tSOS[i, 1] / m_tSOS[i, 0];
                m_tSOS[i, 2] = m_tSOS[i, 2] / m_tSOS[i, 0];
                m_tSOS[i, 0] = 1.0f;
            }
            // m_SOS refers to the same array as m_tSOS; it is not a copy.
            m_SOS = m_tSOS;
        }

        /// <summary>
        /// Fills m_tSOS with the N-th order Butterworth prototype, whose poles lie on the unit
        /// circle of the s-plane. Every row gets numerator 1; when N is odd, a first-order s + 1
        /// row comes first, followed by one s^2 + c s + 1 row per conjugate pole pair.
        /// </summary>
        private void ButterAnalog(int N)
        {
            int i;
            //  Clear the matrix
            for (i = 0; i < (N + 1) / 2; i++)
            {
                for (int j = 0; j < 6; j++)
                    m_tSOS[i, j] = 0.0f;
            }

            //  Initialize the gain
            m_G = 1.0f;

            int start, stop;
            int k = 0;

            // Even N uses pole angles pi/(2N) + i*pi/N for i = N/2..N-1. Odd N puts the real pole
            // at s = -1 in row 0 and uses angles i*pi/N for i = (N+1)/2..N-1.
            if (N % 2 == 0)          // if it is even
            {
                start = N / 2;
                stop = N - 1;
            }
            else                     // if it is odd
            {
                m_tSOS[k, 2] = 1.0f;
                m_tSOS[k, 3] = 0.0f;
                m_tSOS[k, 4] = 1.0f;
                m_tSOS[k, 5] = 1.0f;
                start = (N + 1) / 2;
                stop = N - 1;
                k = k + 1;
            }

            for (i = start; i <= stop; i++)
            {
                m_tSOS[k, 2] = 1.0f;
                m_tSOS[k, 3] = 1.0f;
                if (N % 2 == 0)
                {
                    // Example N = 2: i = 1 gives angle 3pi/4 and cos = -0.7071, so c = 1.4142 and
                    // the row is s^2 + 1.4142 s + 1.
                    m_tSOS[k, 4] = (float)(-2.0 * Math.Cos(Math.PI / (2.0 * N) + i * Math.PI / N));
                }
                else
                {
                    // Example N = 3: i = 2 gives angle 2pi/3 and cos = -0.5, so c = 1, giving s^2
                    // + s + 1 after the s + 1 row.
                    m_tSOS[k, 4] = (float)(-2.0 * Math.Cos(i * Math.PI / N));
                }
                m_tSOS[k, 5] = 1.0f;
                k = k + 1;
            }
        }

        /// <summary>
        /// Substitutes s -&gt; Omega/s and clears the fractions by multiplying through by s (first
        /// order) or s^2. This reverses the coefficient order and scales the coefficients by powers
        /// of Omega.
        /// </summary>
        private void LowpassToHighpass(float Omega)
        {
            float B1, B0, A2, A1, A0, a1;
            int i;
            for (i = 0; i < m_tSOS.GetLength(0); i++)
            {
                B1 = m_tSOS[i, 0];
                B0 = m_tSOS[i, 1];
                A2 = m_tSOS[i, 2];
                A1 = m_tSOS[i, 3];
                A0 = m_tSOS[i, 4];
                a1 = m_tSOS[i, 5];
                // Example of the first-order case: 1/(s + 1) becomes s/(s + Omega), stored as
                // numerator 0, 1, 0 and denominator 0, 1, Omega.
                if (A1 == 0.0) 
                {
                    m_tSOS[i, 0] = 0;
                    m_tSOS[i, 1] = A2;
                    m_tSOS[i, 2] = B0 * Omega;
                    m_tSOS[i, 3] = 0;
                    m_tSOS[i, 4] = a1;
                    m_tSOS[i, 5] = A0 * Omega;
                }
                else 
                {
                    // Example: 1/(s^2 + 1.4142 s + 1) becomes s^2/(s^2 + 1.4142 Omega s +
                    // Omega^2).
                    m_tSOS[i, 0] = A2;
                    m_tSOS[i, 1] = B0 * Omega;
                    m_tSOS[i, 2] = B1 * Omega * Omega;
                    m_tSOS[i, 3] = a1;
                    m_tSOS[i, 4] = A0 * Omega;
                    m_tSOS[i, 5] = A1 * Omega * Omega;
                }
            }
        }

        /// <summary>
        /// Substitutes s -&gt; s/Omega and multiplies through by Omega or Omega^2. This moves the
        /// cutoff from 1 to Omega rad/s without changing the coefficient order.
        /// </summary>
        private void LowpassToLowpass(float Omega)
        {
            float B1, B0, A2, A1, A0, a1;
            int i;

            // Loop through each row
            for (i = 0; i < m_tSOS.GetLength(0); i++)
            {
                B1 = m_tSOS[i, 0];
                B0 = m_tSOS[i, 1];
                A2 = m_tSOS[i, 2];
                A1 = m_tSOS[i, 3];
                A0 = m_tSOS[i, 4];
                a1 = m_tSOS[i, 5];

                if (A1 == 0.0)
                {
                    m_tSOS[i, 0] = 0;
                    m_tSOS[i, 1] = B0;
                    m_tSOS[i, 2] = A2 * Omega;
                    m_tSOS[i, 3] = 0;
                    m_tSOS[i, 4] = A0;
                    m_tSOS[i, 5] = a1 * Omega;
                }
                else
                {
                    // Example: 1/(s^2 + 1.4142 s + 1) becomes Omega^2/(s^2 + 1.4142 Omega s +
                    // Omega^2).
                    m_tSOS[i, 0] = B1;
                    m_tSOS[i, 1] = B0 * Omega;
                    m_tSOS[i, 2] = A2 * Omega * Omega;
                    m_tSOS[i, 3] = A1;
                    m_tSOS[i, 4] = A0 * Omega;
                    m_tSOS[i, 5] = a1 * Omega * Omega;
                }
            }
        }

        /// <summary>
        /// Substitutes s -&gt; (s^2 + Omega^2)/(BW s), which doubles each row's degree. Results are
        /// written as ten entries, with s^4..s^0 numerator coefficients in columns 0..4 and the
        /// denominator in 5..9, so rows must be at least ten wide.
        /// </summary>
        private void LowpassToBandpass(float Omega, float BW)
        {
            float B1, B0, A2, A1, A0, a1;
            int i;

            // Loop through each row
            for (i = 0; i < m_tSOS.GetLength(0); i++)
            {
                B1 = m_tSOS[i, 0];
                B0 = m_tSOS[i, 1];
                A2 = m_tSOS[i, 2];
                A1 = m_tSOS[i, 3];
                A0 = m_tSOS[i, 4];
                a1 = m_tSOS[i, 5];

                if (A1 == 0.0)
                {
                    m_tSOS[i, 0] = 0;
                    m_tSOS[i, 1] = 0;
                    m_tSOS[i, 2] = B0;
                    m_tSOS[i, 3] = A2 * BW;
                    m_tSOS[i, 4] = B0 * Omega * Omega;
                    m_tSOS[i, 5] = 0;
                    m_tSOS[i, 6] = 0;
                    m_tSOS[i, 7] = A0;
                    m_tSOS[i, 8] = a1 * BW;
                    m_tSOS[i, 9] = A0 * Omega * Omega;
                }
                else
                {
                    // These five numerator coefficients come from expanding B1(s^2 + Omega^2)^2 +
                    // B0 BW s(s^2 + Omega^2) + A2 BW^2 s^2; the denominator follows the same
                    // pattern.
                    m_tSOS[i, 0] = B1;
                    m_tSOS[i, 1] = B0 * BW;
                    m_tSOS[i, 2] = 2 * B1 * Omega * Omega + A2 * BW * BW;
                    m_tSOS[i, 3] = B0 * BW * Omega * Omega;
                    m_tSOS[i, 4] = B1 * Omega * Omega * Omega * Omega;
                    m_tSOS[i, 5] = A1;
                    m_tSOS[i, 6] = A0 * BW;
                    m_tSOS[i, 7] = 2 * A1 * Omega * Omega + a1 * BW * BW;
                    m_tSOS[i, 8] = A0 * BW * Omega * Omega;
                    m_tSOS[i, 9] = A1 * Omega * Omega * Omega * Omega;
                }
            }
        }

        /// <summary>
        /// Substitutes s -&gt; BW s/(s^2 + Omega^2), again producing fourth-order rows in the
        /// ten-column layout. Here the s^4 and s^0 terms come from the constant term, because it is
        /// multiplied by (s^2 + Omega^2)^2.
        /// </summary>
        private void LowpassToBandstop(float Omega, float BW)
        {
            float B1, B0, A2, A1, A0, a1;
            int i;

            // Loop through each row
            for (i = 0; i < m_tSOS.GetLength(0); i++)
            {
                B1 = m_tSOS[i, 0];
                B0 = m_tSOS[i, 1];
                A2 = m_tSOS[i, 2];
                A1 = m_tSOS[i, 3];
                A0 = m_tSOS[i, 4];
                a1 = m_tSOS[i, 5];
                if (A1 == 0.0)
                {
                    m_tSOS[i, 0] = 0;
                    m_tSOS[i, 1] = 0;
                    m_tSOS[i, 2] = A2;
                    m_tSOS[i, 3] = B0 * BW;
                    m_tSOS[i, 4] = A2 * Omega * Omega;
                    m_tSOS[i, 5] = 0;
                    m_tSOS[i, 6] = 0;
                    m_tSOS[i, 7] = a1;
                    m_tSOS[i, 8] = A0 * BW;
                    m_tSOS[i, 9] = a1 * Omega * Omega;
                }
                else
                {
                    m_tSOS[i, 0] = A2;
                    m_tSOS[i, 1] = B0 * BW;
                    m_tSOS[i, 2] = 2 * A2 * Omega * Omega + B1 * BW * BW;
                    m_tSOS[i, 3] = B0 * BW * Omega * Omega;
                    m_tSOS[i, 4] = A2 * Omega * Omega * Omega * Omega;
                    m_tSOS[i, 5] = a1;
                    m_tSOS[i, 6] = A0 * BW;
                    m_tSOS[i, 7] = 2 * a1 * Omega * Omega + A1 * BW * BW;
                    m_tSOS[i, 8] = A0 * BW * Omega * Omega;
                    m_tSOS[i, 9] = a1 * Omega * Omega * Omega * Omega;
                }
            }
        }

        /// <summary>
        /// Maps each analog row to the z-domain with s = k1(1 - z^-1)/(1 + z^-1), where k1 = 2*fs,
        /// after multiplying numerator and denominator by (1 + z^-1) or its square. Columns 0..2
        /// and 3..5 then hold the z^0, z^-1 and z^-2 coefficients.
        /// </summary>
        private void BilinearZTransform2(float samplingFrequency)
        {
            float B1, B0, A2, A1, A0, a1, k1, k2, k3;
            int i;

            // Loop through each row
            for (i = 0; i < m_tSOS.GetLength(0); i++)
            {
                B1 = m_tSOS[i, 0];
                B0 = m_tSOS[i, 1];
                A2 = m_tSOS[i, 2];
                A1 = m_tSOS[i, 3];
                A0 = m_tSOS[i, 4];
                a1 = m_tSOS[i, 5];
                k1 = 2 * samplingFrequency;
                k2 = k1 * k1;
                if (A1 == 0.0)
                {
                    // In the first-order case, B0 s + A2 becomes (B0 k1 + A2) + (A2 - B0 k1) z^-1,
                    // and the z^-2 entry stays zero.
                    m_tSOS[i, 0] = B0 * k1 + A2;
                    m_tSOS[i, 1] = -B0 * k1 + A2;
                    m_tSOS[i, 2] = 0;
                    m_tSOS[i, 3] = A0 * k1 + a1;
                    m_tSOS[i, 4] = -A0 * k1 + a1;
                    m_tSOS[i, 5] = 0;
                }
                else
                {
                    // find the B
                    m_tSOS[i, 0] = B1 * k2 + B0 * k1 + A2;
                    m_tSOS[i, 1] = -2 * B1 * k2 + 2 * A2;
                    m_tSOS[i, 2] = B1 * k2 - B0 * k2 + A2;

                    // find the A
                    m_tSOS[i, 3] = A1 * k2 + A0 * k1 + a1;
                    m_tSOS[i, 4] = -2 * A1 * k2 + 2 * a1;
                    m_tSOS[i, 5] = A1 * k2 - A0 * k1 + a1;
                }
                // normalize on a0 and store
                k3 = m_tSOS[i, 3];
                for(int j = 0; j < 6; j++)
                    m_tSOS[i, j] = m_tSOS[i, j] / k3;
            }
        }

        /// <summary>
        /// Bilinear transform for ten-column rows holding a fourth-order numerator (columns 0..4)
        /// and denominator (columns 5..9). It expands b_k k1^k (1 - z^-1)^k (1 + z^-1)^(4-k) for
        /// each power k.
        /// </summary>
        private void BilinearZTransform4(float samplingFrequency)
        {
            float k1, k2, k3;
            float b4, b3, b2, b1, b0, a4, a3, a2, a1, a0;
            k1 = 2 * samplingFrequency;
            k2 = k1 * k1;
            k3 = k2 * k1;
            float k4 = k3 * k1;
            int i;

            // Loop through each row
            for (i = 0; i < m_tSOS.GetLength(0); i++)
            {
                b4 = m_tSOS[i, 0];
                b3 = m_tSOS[i, 1];
                b2 = m_tSOS[i, 2];
                b1 = m_tSOS[i, 3];
                b0 = m_tSOS[i, 4];
                a4 = m_tSOS[i, 5];
                a3 = m_tSOS[i, 6];
                a2 = m_tSOS[i, 7];
                a1 = m_tSOS[i, 8];
                a0 = m_tSOS[i, 9];

                // When both top denominator terms are zero, the row is treated as second order,
                // with coefficients in columns 2..4 and 7..9. It is then mapped into columns 0..2
                // and 5..7 the same way BilinearZTransform2 does it.
                if (a4 == 0.0 && a3 == 0.0)
                {
                    // find the B
                    m_tSOS[i, 0] = b2 * k2 + b1 * k1 + b0;
                    m_tSOS[i, 1] = -2 * b2 * k2 + 2 * b0;
                    m_tSOS[i, 2] = b2 * k2 - b1 * k1 + b0;
                    m_tSOS[i, 3] = 0;
                    m_tSOS[i, 4] = 0;

                    // find the A
                    m_tSOS[i, 5] = a2 * k2 + a1 * k1 + a0;
                    m_tSOS[i, 6] = -2 * a2 * k2 + 2 * a0;
                    m_tSOS[i, 7] = a2 * k2 - a1 * k1 + a0;
                    m_tSOS[i, 8] = 0;
                    m_tSOS[i, 9] = 0;
                }
                else
                {
                    // find the B
                    m_tSOS[i, 0] = b4 * k4 + b3 * k3 + b2 * k2 + b1 * k1 + b0;
                    // Each z^-1..z^-4 coefficient weights the terms in k4..k1 by binomial factors;
                    // for example, the z^-2 entry uses 6, 0, -2, 0, 6.
                    m_tSOS[i, 1] = -4 * b4 * k4 + -2 * b3 * k3 + 0 + 2 * b1 * k1 + 4 * b0;
                    m_tSOS[i, 2] = 6 * b4 * k4 + 0 + -2 * b2 * k2 + 0 + 6 * b0;
                    m_tSOS[i, 3] = -4 * b4 * k4 + 2 * b3 * k3 + 0 + -2 * b1 * k1 + 4 * b0;
                    m_tSOS[i, 4] = b4 * k4 + -b3 * k3 + b2 * k2 + -b1 * k1 + b0;
                    
                    // find the A
                    m_tSOS[i, 5] = a4 * k4 + a3 * k3 + a2 * k2 + a1 * k1 + a0;
                    m_tSOS[i, 6] = -4 * a4 * k4 + -2 * a3 * k3 + 0 + 2 * a1 * k1 + 4 * a0;
                    m_tSOS[i, 7] = 6 * a4 * k4 + 0 + -2 * a2 * k2 + 0 + 6 * a0;
                    m_tSOS[i, 8] = -4 * a4 * k4 + 2 * a3 * k3 + 0 + -2 * a1 * k1 + 4 * a0;
                    m_tSOS[i, 9] = a4 * k4 + -a3 * k3 + a2 * k2 + -a1 * k1 + a0;
                }

                // normalize on a0 and store
                float k = m_tSOS[i, 5];
                for (int j = 0; j < 10; j++)
                    m_tSOS[i, j] = m_tSOS[i, j] / k;
            }
        }

        /// <summary>
        /// Splits each ten-column fourth-order row into two biquads by finding the quartic's roots.
        /// It writes six-column sections to m_SOS and moves each polynomial's leading coefficient
        /// into m_G.
        /// </summary>
        private void QuadToBiOrder()
        {
            int i, j;
            // For odd order, row 0 holds only a second-order pair in columns 0..2 and 5..7, copied
            // as one normalized section. Each later row i becomes sections 2i - 1 and 2i, so order
            // 5 with 3 rows yields 5 sections.
            if (m_filterOrder % 2 == 1)
            {
                m_SOS = new float[m_tSOS.GetLength(0) * 2 - 1, 6];
                m_G *= m_tSOS[0, 0];
                m_SOS[0, 0] = 1.0f;
                m_SOS[0, 1] = m_tSOS[0, 1] / m_tSOS[0, 0];
                m_SOS[0, 2] = m_tSOS[0, 2] / m_tSOS[0, 0];

                // Dividing by the denominator's leading coefficient balances the numerator
                // coefficient multiplied in above, so the normalized section keeps the original
                // ratio.
                m_G /= m_tSOS[0, 5];
                m_SOS[0, 3] = 1.0f;
                m_SOS[0, 4] = m_tSOS[0, 6] / m_tSOS[0, 5];
                m_SOS[0, 5] = m_tSOS[0, 7] / m_tSOS[0, 5];

                for (i = 1; i < m_tSOS.GetLength(0); i++)
                {
                    // j = 0 handles the numerator (input columns 0..4, output columns 0..2), and j
                    // = 1 handles the denominator (input 5..9, output 3..5).
                    for (j = 0; j < 2; j++) 
                    {
                        if (j == 0) 
                        {
                            m_G *= m_tSOS[i, 0];
                        }
                        else
                        {
                            m_G /= m_tSOS[i, 5];
                        }
          
                       // Companion matrix of the quartic made monic: a first row of -c1/c0..-c4/c0
                       // above a shifted identity. Its eigenvalues are the polynomial's four
                       // roots.
                       double[,] rows = new double[,] {{ 0, 0, 0, 0 }, 
						                               { 1, 0, 0, 0 },
                                                       { 0, 1, 0, 0 },
                                                       { 0, 0, 1, 0 }};
                        rows[0, 0] = -m_tSOS[i, 1 + 5 * j] / m_tSOS[i, 5 * j];
                        rows[0, 1] = -m_tSOS[i, 2 + 5 * j] / m_tSOS[i, 5 * j];
                        rows[0, 2] = -m_tSOS[i, 3 + 5 * j] / m_tSOS[i, 5 * j];
                        rows[0, 3] = -m_tSOS[i, 4 + 5 * j] / m_tSOS[i, 5 * j];

                        var m = Matrix<double>.Build.DenseOfArray(rows);
                        var roots = m.Evd().EigenValues;
                        m_SOS[2 * i - 1, 3 * j] = 1.0f;
						m_SOS[2 * i, 3 * j] = 1.0f;
						// Roots 0,1 and roots 2,3 form the quadratics z^2 - (r0 + r1) z + r0 r1.
						// The product term is the real part of r0*r1, and only the real parts of
						// the sums are kept.
						m_SOS[2 * i - 1, 1 + 3 * j] = (float)(-roots[0].Real - roots[1].Real);
						m_SOS[2 * i - 1, 2 + 3 * j] = (float)(roots[0].Real * roots[1].Real - roots[0].Imaginary * roots[1].Imaginary);
						m_SOS[2 * i, 1 + 3 * j] = (float)(-roots[2].Real - roots[3].Real);
						m_SOS[2 * i, 2 + 3 * j] = (float)(roots[2].Real * roots[3].Real - roots[2].Imaginary * roots[3].Imaginary);
                    }
                }
            }
            else
            {
                // For even order every row splits, with row i giving sections 2i and 2i + 1.
                m_SOS = new float[m_tSOS.GetLength(0) * 2, 6];
                for (i = 0; i < m_tSOS.GetLength(0); i++)
                {
                    for (j = 0; j < 2; j++) 
                    {
                        if (j == 0) 
                        {
                            m_G *= m_tSOS[i, 0];
                        }
                        else
                        {
                            m_G /= m_tSOS[i, 5];
                        }
          
                       double[,] rows = new double[,] {{ 0, 0, 0, 0 }, 
						                               { 1, 0, 0, 0 },
                                                       { 0, 1, 0, 0 },
                                                       { 0, 0, 1, 0 }};
                        rows[0, 0] = -m_tSOS[i, 1 + 5 * j] / m_tSOS[i, 5 * j];
                        rows[0, 1] = -m_tSOS[i, 2 + 5 * j] / m_tSOS[i, 5 * j];
                        rows[0, 2] = -m_tSOS[i, 3 + 5 * j] / m_tSOS[i, 5 * j];
                        rows[0, 3] = -m_tSOS[i, 4 + 5 * j] / m_tSOS[i, 5 * j];

                        var m = Matrix<double>.Build.DenseOfArray(rows);
                        var roots = m.Evd().EigenValues;
                        m_SOS[2 * i, 3 * j] = 1.0f;
						m_SOS[2 * i + 1, 3 * j] = 1.0f;
						m_SOS[2 * i, 1 + 3 * j] = (float)(-roots[0].Real - roots[1].Real);
						m_SOS[2 * i, 2 + 3 * j] = (float)(roots[0].Real * roots[1].Real - roots[0].Imaginary * roots[1].Imaginary);
						m_SOS[2 * i + 1, 1 + 3 * j] = (float)(-roots[2].Real - roots[3].Real);
						m_SOS[2 * i + 1, 2 + 3 * j] = (float)(roots[2].Real * roots[3].Real - roots[2].Imaginary * roots[3].Imaginary);
                    }
                }
            }
        }
    }
}
