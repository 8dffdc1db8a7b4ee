/*
 * Holds a cascade of biquad sections and evaluates it on a frequency grid: squared-magnitude,
 * phase and group-delay curves, plus a time-domain response for an input sequence.
 * IIRAmplitudeResponse can first rescale the sections: it measures each section's peak-to-mean
 * squared gain, reorders the sections by that ratio, and divides each numerator so the cascade's
 * peak matches a target gain. It then recomputes the plotted response from the stored sections.
 * GetPeakAndTargetGain and GetCornerCenterFrequency sample only the first section. Every frequency
 * evaluation uses A0 + A1·z⁻¹ + A2·z⁻² over 1 + B1·z⁻¹ + B2·z⁻².
 */
using System;
using System.Collections.Generic;
namespace SwitchedCapFilter_v1_10
{
    /// <summary>
    /// A class that creates a biquadratic section list used to compose a filter network.
    /// </summary>
    public sealed class CyFILTFilterNetwork
    {
        // Instance fields
        private List<CyFILTBiquadSection> m_biquadSections = new List<CyFILTBiquadSection>();
        /// <summary>
        /// Each response list is rebuilt by its own response method on every call, and that method
        /// also returns it.
        /// </summary>
        private List<CyFILTPointR2> m_amplitudeResponse;
        private List<CyFILTPointR2> m_phaseResponse;
        private List<CyFILTPointR2> m_groupResponse;
        private bool m_hasBiquad;
        public bool m_stableFilter = true;
        /// <summary>
        /// Filled only when IIRAmplitudeResponse runs with updateCoeff, five values per section,
        /// and never cleared here, so repeated calls keep appending.
        /// </summary>
        public List<double> m_sequencedCoeffs = new List<double>();
        private const int LOWLIMIT = 50;

        /// <summary>
        /// This constructor creates a filter network from a given biquadratic settings.
        /// </summary>
        /// <param name="biquad">A biquadratic array containing the settings to define the current filter network.</param>
        public CyFILTFilterNetwork(List<CyFILTBiquadSection> biquad)
        {
            // The network keeps its own copy of the list, so later adds or removals in the
            // caller's list do not change the sections held here.
            m_biquadSections = new List<CyFILTBiquadSection>(biquad);
            HasBiquad = true;
        }

        /// <summary>
        /// The default constructor for creating a new filter response.
        /// </summary>
        public CyFILTFilterNetwork()
        {
            m_biquadSections = new List<CyFILTBiquadSection>();
            HasBiquad = false;
        }

        /// <summary>
        /// Returns true if the infinite response has a biquad array.
        /// </summary>
        public bool HasBiquad
        {
            get { return m_hasBiquad; }
            set { m_hasBiquad = value; }
        }


        /// <summary>
        /// This function returns the biquadratic order of the current biquadratic filter network.
        /// </summary>
        public int BiquadOrder
        {
            // This is the number of second-order sections, not the filter order; a fourth-order
            // filter built as two biquads reports 2.
            get { return m_biquadSections.Count; }
        }

        /// <summary>
        /// This function returns the biquadratic coefficients array containing the biquadratic coefficients of the current filter network as an IList.
        /// </summary>
        public IList<CyFILTBiquadSection> BiquadCoefficients
        {
            get { return m_biquadSections; }
            // The setter copies the incoming list, while the getter returns the live list, so
            // callers can replace sections in place through it.
            set { m_biquadSections = new List<CyFILTBiquadSection>(value); }
        }

        //  Calculates the max value in a given array
        private double ListMax(List<double> power)
        {
            // Starts from the first element and scans the rest. An empty list throws here, so
            // every caller must pass at least one value.
            double min = power[0];
            for (int i = 0; i < power.Count - 1; i++)
            {
                if (power[i + 1] > min)
                {
                    min = power[i + 1];
                }
            }
            // The returned value is the largest element, despite the local's name.
            return min;
        }

        //  Calculates the minimum value in a given array
        private double ListMin(List<double> coeffArray)
        {
            // Same scan as ListMax with the comparison reversed, and the same non-empty
            // precondition.
            double min = coeffArray[0];
            for (int i = 0; i < coeffArray.Count - 1; i++)
            {
                if (coeffArray[i + 1] < min)
                {
                    min = coeffArray[i + 1];
                }
            }
            return min;

        }

        /// <summary>
        /// Selection sort into ascending max-to-mean order. The matching section and its five-value
        /// block in buffer5 move with each ratio, so index i refers to the same section in all
        /// three lists.
        /// </summary>
        private void sortBiquadSections(List<double> maxToMean, List<double> buffer5)
        {
            int i, j, min;
            int count = maxToMean.Count;

            // Each pass finds the smallest remaining ratio and moves it to position i, so ratios
            // [3, 1, 2] become [1, 2, 3] after two swaps.
            for (i = 0; i < count; i++)
            {
                min = i;
                for (j = i + 1; j < count; j++)
                {
                    if (maxToMean[j] < maxToMean[min])
                    {
                        min = j;
                    }
                }

                if (min != i)
                {
                    swap(maxToMean, i, min, buffer5);
                }
          }
        }

        /// <summary>
        /// Swaps one entry in three parallel structures: the ratio list, the section list, and the
        /// five coefficients starting at pos·5 in buffer5.
        /// </summary>
        private void swap(List<double> maxToMean, int pos1, int pos2, List<double> buffer5)
        {
          double temp;
          // Holds pos1's coefficients while they are overwritten, so each of the five values is
          // copied before it is replaced.
          List<double> tempBuffer = new List<double>(5);

          temp = maxToMean[pos1];
          maxToMean[pos1] = maxToMean[pos2];
          maxToMean[pos2] = temp;

          CyFILTBiquadSection tempCoeff = m_biquadSections[pos1];
          m_biquadSections[pos1] = m_biquadSections[pos2];
          m_biquadSections[pos2] = tempCoeff;

          for (int i = 0; i < 5; i++)
          {
              tempBuffer.Add(buffer5[pos1 * 5 + i]);
              buffer5[pos1 * 5 + i] = buffer5[pos2 * 5 + i];
              buffer5[pos2 * 5 + i] = tempBuffer[i];
          }
        }

        // Calculates the average gain in a given array
        private double calculateAverageGain(List<double> power)
        {
            double avgGain = 0.0;
            for (int i = 0; i < power.Count; i++) avgGain = avgGain + power[i];
            // Divides by the full list length, so every entry counts, including any that the
            // caller left at zero.
            avgGain /= power.Count;
            return avgGain;
        }

        #region "IIR Functions"

        /// <summary>
        /// This function calculates the amplitude response for the IIR filter using the biquadratic parameters defined.
        /// </summary>
        /// <param name="count">This value contains the number of points used to calculate the amplitude response.</param>
        /// <param name="scaleCoeff">This value caluclates sections gain</param>
        /// <param name="sampleRate">This value contains the sample rate of the filter system.</param>
        /// <param name="updateCoeff">This value uupdate coefficients</param>
        /// <param name="settings">The biquadratic settings of the configured filter system to be used to generate the amplitude response.</param>
        /// <returns>A list containing the points of the IIR amplitude response.</returns>
        public List<CyFILTPointR2> IIRAmplitudeResponse(int count, bool scaleCoeff, double sampleRate, double filterGain, bool updateCoeff, CyFILTBiquadSettings settings, bool customMode, double customLowFreq, double customHighFreq)
        {
            // The list is rebuilt on each call, and the scaled response is cleared before the
            // final plot, so the returned points come only from the last loop.
            m_amplitudeResponse = new List<CyFILTPointR2>(count);

            List<double> tempArray1 = new List<double>(count);
            List<double> tempRe = new List<double>(count);
            List<double> tempIm = new List<double>(count);
            List<double> tempArray2 = new List<double>(count);
            List<double> amplitudeResponse = new List<double>(count);
            List<double> tempArray3 = new List<double>(count);
            List<double> vmax2vmean = new List<double>(count);
            // Flat store of five coefficients per section, in the order A0, A1, A2, B1, B2.
            // Section i's block starts at index 5·i.
            List<double> buffer5 = new List<double>(2 * BiquadCoefficients.Count);
            List<double> averageGain = new List<double>(BiquadCoefficients.Count);

            bool lastSection = false;
            // Target peak magnitude for every section except the last. The last section instead
            // uses filterGain.
            double inputSectionGain = 0.5;

            // A count of zero or less skips all work and returns an empty list.
            if (count > 0)
            {
            // Get the gain (HW implementation) of each section using the lowest resolution filter coeffs
                int i;
                // tempRe and tempIm start at 1.0 so that multiplying in each section builds the
                // cascade product from a neutral value. tempArray1 is overwritten per section.
                for (i = 0; i < count; i++)
                {
                    tempArray1.Add(0.0);
                    tempRe.Add(1.0);
                    tempIm.Add(1.0);
                }

                if (updateCoeff)
                {
                    // Intermediate sections target a quarter of the overall gain but never less
                    // than 0.25. For example, filterGain 2 gives 0.5, and filterGain 0.6 gives
                    // 0.25.
                    inputSectionGain = Math.Max(filterGain / 4.0, 0.25);

                    for (i = 0; i < BiquadCoefficients.Count; i++)
                    {
                        buffer5.Add(BiquadCoefficients[i].A0);
                        buffer5.Add(BiquadCoefficients[i].A1);
                        buffer5.Add(BiquadCoefficients[i].A2);
                        buffer5.Add(BiquadCoefficients[i].B1);
                        buffer5.Add(BiquadCoefficients[i].B2);

                        // Each section's block is appended before the call, so IIRGainCalculation
                        // reads the coefficients just added at 5·i.
                        IIRGainCalculation(count, i, tempArray1, tempArray2, averageGain, vmax2vmean, buffer5);
                    }

                    // Sorting after all gains are measured puts the section with the flattest
                    // response (lowest peak-to-mean ratio) first in the cascade.
                    sortBiquadSections(vmax2vmean, buffer5);


                    for (i = 0; i < BiquadCoefficients.Count; i++)
                    {
                        // Only the final section is scaled to the requested overall gain. Earlier
                        // sections use inputSectionGain.
                        if (i == (BiquadCoefficients.Count - 1))
                        {
                            inputSectionGain = filterGain;
                            lastSection = true;
                        }

                        // Scaling uses tempRe, which holds the cascaded squared response of the
                        // sections already scaled. The call right after updates it to include this
                        // section.
                        scaleIIRCoefficients(count, i, inputSectionGain, tempArray1, tempRe, tempArray2, tempArray3, averageGain, vmax2vmean, buffer5, lastSection);

                        // Update the gain of each section using the scaled coeffs
                        scaledIIRCoefficientsResponse(count, i, tempRe, tempIm, amplitudeResponse, averageGain, sampleRate, false, customLowFreq, customHighFreq);
                    }

                    // These coefficients are read after scaling, so the values recorded here carry
                    // the divided numerators.
                    for (i = 0; i < BiquadCoefficients.Count; i++)
                    {
                        buffer5.Add(BiquadCoefficients[i].A0);
                        buffer5.Add(BiquadCoefficients[i].A1);
                        buffer5.Add(BiquadCoefficients[i].A2);
                        buffer5.Add(BiquadCoefficients[i].B1);
                        buffer5.Add(BiquadCoefficients[i].B2);

                        // Keep track of the coeffs prior to scaling
                        m_sequencedCoeffs.Add(BiquadCoefficients[i].A0);
                        m_sequencedCoeffs.Add(BiquadCoefficients[i].A1);
                        m_sequencedCoeffs.Add(BiquadCoefficients[i].A2);
                        m_sequencedCoeffs.Add(BiquadCoefficients[i].B1);
                        m_sequencedCoeffs.Add(BiquadCoefficients[i].B2);
                    }

                    // Update the CyFILTFilterNetwork coeffs with the scaled coeffs from above
                    for (i = 0; i < BiquadCoefficients.Count; i++)
                    {
                        buffer5[BiquadCoefficients.Count + i] = BiquadCoefficients[i].A0;
                        buffer5[BiquadCoefficients.Count + i] = BiquadCoefficients[i].A1;
                        buffer5[BiquadCoefficients.Count + i] = BiquadCoefficients[i].A2;
                        buffer5[BiquadCoefficients.Count + i] = BiquadCoefficients[i].B1;
                        buffer5[BiquadCoefficients.Count + i] = BiquadCoefficients[i].B2;
                    }
                }

                // Clear the list to print up to the maximum resolution
                amplitudeResponse.Clear();
                // averageGain was filled with max and mean pairs during scaling, and
                // amplitudeResponse with per-point values. Both are emptied so the final pass
                // starts fresh.
                averageGain.Clear();

                for (i = 0; i < count; i++)
                {
                    // Resets the running cascade product to 1.0 so the final pass multiplies only
                    // the current section set.
                    tempRe[i] = 1.0; 
                    tempIm[i] = 1.0;
                }
                
                // Removes the points added during the scaling pass. Without this, the returned
                // list would hold two sets of curves.
                m_amplitudeResponse.Clear();

                // Plot the response at the maximum resolution to prevent array overflow
                for (i = 0; i < BiquadCoefficients.Count; i++)
                {
                    // Each section appends count−1 points. The list therefore holds one block per
                    // section, and block k holds the cascade product through section k, so the
                    // last block is the whole filter.
                    scaledIIRCoefficientsResponse(count, i, tempRe, tempIm, amplitudeResponse, averageGain, sampleRate, customMode, customLowFreq, customHighFreq);
                }
            }
            return m_amplitudeResponse;
        }

        // Calculate the response at the maximum resolution using the  scaled coefficients
        private void scaledIIRCoefficientsResponse(int count, int section, List<double> gain2, List<double> gain3, List<double> buffer3, List<double> buffer4, double sampleRate, bool customMode, double lowFreq, double highFreq)
        {
            // The grid starts at i = 1, so ω = 0 (DC) is never evaluated.
            int j = 1;

            double freq;
            for (int i = j; i < count; i++)
            {
                // The default grid is ω = π·i/count, in radians per sample. The custom grid maps
                // the same i onto lowFreq..highFreq. With lowFreq 0 and highFreq equal to half of
                // sampleRate, it gives the same π·i/count values.
                if (!customMode) freq = (Math.PI * i) / count;
                else freq = (2 * Math.PI) * ((lowFreq / sampleRate) + (((highFreq - lowFreq) / sampleRate) * ((double)i / (double)count)));

                // re1/im1 evaluate the denominator 1 + B1·e^(−jω) + B2·e^(−j2ω). re2/im2 evaluate
                // the numerator with A0, A1, A2 the same way.
                double re1 = 1.0 + BiquadCoefficients[section].B1 * Math.Cos(freq) + BiquadCoefficients[section].B2 * Math.Cos(2.0 * freq);
                double im1 = -(BiquadCoefficients[section].B1 * Math.Sin(freq) + BiquadCoefficients[section].B2 * Math.Sin(2.0 * freq));
                double re2 = BiquadCoefficients[section].A0 + BiquadCoefficients[section].A1 * Math.Cos(freq) + BiquadCoefficients[section].A2 * Math.Cos(2.0 * freq);
                double im2 = -(BiquadCoefficients[section].A1 * Math.Sin(freq) + BiquadCoefficients[section].A2 * Math.Sin(2.0 * freq));
                // This is the squared magnitude |H|², not |H|. For example, at ω = 0 it is
                // (A0+A1+A2)² / (1+B1+B2)².
                double mag = (Math.Pow(re2, 2.0) + Math.Pow(im2, 2.0)) / (Math.Pow(re1, 2.0) + Math.Pow(im1, 2.0));

                // gain2 first takes this section's own squared gain, then is overwritten just
                // below with the cascaded product.
                gain2[i - 1] = mag;
                buffer3.Add(mag);

                // gain3 carries the product over all sections processed so far. Both gain2 and
                // gain3 leave holding the cascade value, which the scaling loop reads back as
                // gain2.
                double magSqrt = gain3[i - 1] * gain2[i - 1];
                gain3[i - 1] = magSqrt;
                gain2[i - 1] = magSqrt;
                buffer4.Add(magSqrt);
                CyFILTPointR2 sectionAmplitudeResponse = new CyFILTPointR2(freq, magSqrt);
                m_amplitudeResponse.Add(sectionAmplitudeResponse);
            }
        }

        /// <summary>
        /// Uses only section 0. The function samples it at 999 points, ω = π·i/1000 for i = 1..999,
        /// and takes the square root to get linear magnitude.
        /// </summary>
        public void GetPeakAndTargetGain(CyFILTBiquadSettings settings, out double gainMax, out double gainTarget)
        {
            //We only need to find the Peak and target gain for the first biquad section

            int count = 1000;
            List<double> PowerFreqList = new List<double>();
            List<double> PowerList = new List<double>();
            double SampleRate;
            gainMax = -1.0;
            gainTarget = -1.0;
            double power, PowerAtFreq, freq;
            SampleRate = settings.SampleRate;

            for (int i = 1; i < count; i++)
            {
                freq = (Math.PI * i) / count;
                power = CalculateAmplitude(freq, this.BiquadCoefficients[0].A0, this.BiquadCoefficients[0].A1, this.BiquadCoefficients[0].A2, this.BiquadCoefficients[0].B1, this.BiquadCoefficients[0].B2);
                power = Math.Sqrt(power);
                // Converts ω back to a frequency in settings.SampleRate units. For example, ω =
                // π/2 maps to a quarter of the sample rate.
                PowerAtFreq = freq * settings.SampleRate / (2 * Math.PI);
                PowerFreqList.Add(PowerAtFreq);
                PowerList.Add(power);
            }
            // gainMax is the largest magnitude on the grid. The reference gain below depends on
            // where the pass band lies.
            gainMax = this.ListMax(PowerList);

            // Low-pass uses the lowest grid point (ω = π/1000). High-pass and band-stop use the
            // highest (ω = 999π/1000). Every other type falls back to the peak.
            if (settings.FilterPassType == CyFilterPass.LOW_PASS)
                gainTarget = PowerList[0]; //Since, LowPass Filter has the target gain from 0 Hz
            else if (settings.FilterPassType == CyFilterPass.HIGH_PASS ||
                settings.FilterPassType == CyFilterPass.BAND_STOP)
                gainTarget = PowerList[PowerList.Count - 1]; //Since, HighPass Filter has the target gain till Nyquist frequency
            else
                gainTarget = gainMax;
        }


        /// <summary>
        /// Returns a frequency in settings.SampleRate units from section 0 only. For band-pass it
        /// returns the peak location. For low-pass and high-pass it returns the −3 dB point. For
        /// other types it returns the location of the minimum. If nothing beats the i = 1 point, it
        /// returns −1.0.
        /// </summary>
        public double GetCornerCenterFrequency(CyFILTBiquadSettings settings)
        {
            int count = 1000;
            List<double> PowerFreqList = new List<double>();
            List<double> PowerList = new List<double>();
            double SampleRate;
            double gainMax = -1.0, targetGain = -1.0, freq = -1.0;
            double power, omega;
            SampleRate = settings.SampleRate;
            for (int i = 1; i < count; i++)
            {
                omega = (Math.PI * i) / count;
                power = CalculateAmplitude(omega, this.BiquadCoefficients[0].A0, this.BiquadCoefficients[0].A1, this.BiquadCoefficients[0].A2, this.BiquadCoefficients[0].B1, this.BiquadCoefficients[0].B2);
                power = Math.Sqrt(power);
                double PowerAtFreq = omega * settings.SampleRate / (2 * Math.PI);
                PowerFreqList.Add(PowerAtFreq);
                PowerList.Add(power);

                // For band-pass, freq moves only when a strictly larger magnitude appears after
                // the first point, so it ends at the peak.
                if (settings.FilterPassType == CyFilterPass.BAND_PASS)
                {
                    if (i == 1)
                        gainMax = power;
                    else
                        if (power > gainMax)
                        {
                            gainMax = power;
                            freq = PowerAtFreq;
                        }                
                }
                else
                {
                    // For every other type, the same tracking follows the smallest magnitude, so a
                    // band-stop result lands at its deepest point.
                    if (i == 1)
                        gainMax = power;
                    else
                        if (power < gainMax)
                        {
                            gainMax = power;
                            freq = PowerAtFreq;
                        }
                }
            }
            
            //Find the -3 dB corner frequency
            if (settings.FilterPassType == CyFilterPass.LOW_PASS || settings.FilterPassType == CyFilterPass.HIGH_PASS)
            {
                // 10^−0.15 ≈ 0.708, which is −3 dB in amplitude. A reference magnitude of 1.0
                // therefore gives a target of about 0.708.
                if (settings.FilterPassType == CyFilterPass.LOW_PASS)
                    targetGain = PowerList[0] * Math.Pow(10, -0.15);
                else
                    targetGain = PowerList[PowerList.Count - 1] * Math.Pow(10, -0.15);

                // This search replaces the first loop's result for low-pass and high-pass. The
                // tracker starts at the first point's distance from the target.
                gainMax = Math.Abs(PowerList[0] - targetGain);

                // Picks the grid point whose magnitude is closest to the target. If the first
                // point is already the closest, freq keeps the value from the first loop.
                for (int i = 0; i < PowerList.Count - 1; i++)
                {
                    if (Math.Abs(PowerList[i + 1] - targetGain) < gainMax)
                    {
                        gainMax = Math.Abs(PowerList[i + 1] - targetGain);
                        freq = PowerFreqList[i + 1];
                    }
                }
            }

            return freq;
        }

        /// <summary>
        /// Returns the squared magnitude |A(e^jω)|² / |B(e^jω)|², where B has a leading 1. The
        /// arithmetic matches the inline form in scaledIIRCoefficientsResponse.
        /// </summary>
        private double CalculateAmplitude(double omega, double A0, double A1, double A2, double B1, double B2)
        {
            double im1 = Math.Sin(omega);
            double im2 = Math.Sin(2 * omega);
            double re1 = Math.Cos(omega);
            double re2 = Math.Cos(2 * omega);
            double denonmreal = 1.0 + B1 * re1 + B2 * re2;
            double denonmimg = -(B1 * im1 + B2 * im2);
            double numreal = A0 + A1 * re1 + A2 * re2;
            double numimg = -(A1 * im1 + A2 * im2);
            // A denominator that is zero at ω makes this divide by zero, which yields infinity or
            // NaN rather than throwing.
            double mag = (Math.Pow(numreal, 2.0) + Math.Pow(numimg, 2.0)) / (Math.Pow(denonmreal, 2.0) + Math.Pow(denonmimg, 2.0));
            return mag;
        }

        // Returns the max gain and mean gain of each section used for calculating the max to mean parameter
        private void IIRGainCalculation(int count, int sectionCount, List<double> gain1, List<double> buffer1, List<double> averageGain, List<double> maxToMean, List<double> buffer5)
        {
            // Reads section coefficients from buffer5 at 5·sectionCount, so the caller must have
            // appended that section's block first.
            int j = 1;


            double freq, mag;

            for (int i = j; i < count; i++)
            {
                freq = (Math.PI * i) / count;

                // Calculate amplitude for each section
                mag = CalculateAmplitude(freq, buffer5[sectionCount * 5], buffer5[sectionCount * 5 + 1], buffer5[sectionCount * 5 + 2], buffer5[sectionCount * 5 + 3], buffer5[sectionCount * 5 + 4]);


                // Writes entries 0..count−2 only. Entry count−1 keeps whatever it held before and
                // still takes part in the max and the mean.
                gain1[i - 1] = mag;
                buffer1.Add(mag);
            }

            double max = ListMax(gain1);
            double avg = calculateAverageGain(gain1);

            // averageGain gets two entries per section (max, then mean), interleaved. maxToMean
            // gets one ratio per section. For example, a max of 4 and a mean of 2 gives 2.
            averageGain.Add(max);
            averageGain.Add(avg);
            maxToMean.Add(max / avg);
        }

        // Scales the IIR Coefficients using the weighting function
        private void scaleIIRCoefficients(int count, int sectionCount, double filterGain, List<double> gain1,
                                          List<double> gain2, List<double> buffer1, List<double> buffer2,
                                          List<double> averageGain, List<double> maxToMean, List<double> buffer5, bool lastSection)
        {
            // Scales only the numerator A0..A2. The poles are untouched, so the shape stays the
            // same and only the level changes.
            int j = 1;

            double gainLast;


            List<double> scaledCoeffs = new List<double>();

            for (int i = j; i < count; i++)
            {
                double freq = (Math.PI * i) / count;

                double mag = CalculateAmplitude(freq, buffer5[sectionCount * 5], buffer5[sectionCount * 5 + 1], buffer5[sectionCount * 5 + 2], buffer5[sectionCount * 5 + 3], buffer5[sectionCount * 5 + 4]);

                gain1[i - 1] = mag;
                buffer1.Add(mag);
            }

            // Multiplies this section's squared gain into the cascade product from earlier
            // sections, giving the squared response through this section.
            for (int i = 1; i < count; i++)
            {
                gain1[i - 1] = gain1[i - 1] * gain2[i - 1];
                buffer2.Add(gain1[i - 1]);
            }

            double maxGain = ListMax(gain1);
            // gainLast is the cascade's peak magnitude divided by the target. For example, a peak
            // |H|² of 4 and a target of 0.5 give 2/0.5 = 4, so the numerators are divided by 4 and
            // the peak becomes 0.5.
            gainLast = (Math.Sqrt(maxGain)) / filterGain;

            // The peak was measured with the buffer5 copy of the coefficients, but the division
            // applies to the section's current values.
            scaledCoeffs.Add(BiquadCoefficients[sectionCount].A0 / gainLast);
            scaledCoeffs.Add(BiquadCoefficients[sectionCount].A1 / gainLast);
            scaledCoeffs.Add(BiquadCoefficients[sectionCount].A2 / gainLast);

            // The section is read into a local, changed, and stored back at the same index, so the
            // list holds the new numerator values.
            CyFILTBiquadSection tempSection = m_biquadSections[sectionCount];
            tempSection.A0 = scaledCoeffs[0];
            tempSection.A1 = scaledCoeffs[1];
            tempSection.A2 = scaledCoeffs[2];
            m_biquadSections[sectionCount] = tempSection;
        }

        // Rounds off the IIR coeffs for displaying on the table and returns the 24-bit fixed point value
        private static uint FixedPointCoefficients(double coeff)
        {
            // Multiplies by 2^22, so one unit of the result is 2^−22. For example, 0.5 becomes
            // 2097152, which is 0x200000.
            double tempCoeff = coeff * 4194304;
            uint intCoeff = (uint)(Math.Round(tempCoeff, MidpointRounding.AwayFromZero));
            // Keeps the low 24 bits, the width of the fixed-point word.
            uint roundedCoeff = (uint)(intCoeff &= 0x00FFFFFF);

            return roundedCoeff;
        }

        // Calculates the rounded off coefficients to display on the table
        private void RoundIIRCoefficients()
        {
            uint tempA0, tempA1, tempA2, tempB1, tempB2;
            double A0, A1, A2, B1, B2, tmpA0, tmpA1, tmpA2, tmpB1, tmpB2;
            // 2^23 splits the 24-bit range: codes below it are positive, and codes at or above it
            // are taken as negative via two's complement.
            double numBits = Math.Pow(2, 23);
            CyFILTBiquadSection tempSection;

            for (int i = 0; i < BiquadCoefficients.Count; i++)
            {
                tempA0 = FixedPointCoefficients(BiquadCoefficients[i].A0);
                tempA1 = FixedPointCoefficients(BiquadCoefficients[i].A1);
                tempA2 = FixedPointCoefficients(BiquadCoefficients[i].A2);
                // B1 and B2 are negated before quantizing and negated back below, so the stored
                // words carry the opposite sign of the feedback terms.
                tempB1 = FixedPointCoefficients(BiquadCoefficients[i].B1*-1);
                tempB2 = FixedPointCoefficients(BiquadCoefficients[i].B2*-1);
                
                tempSection = m_biquadSections[i];

                // Maps the 24-bit code to [−1, 1), then doubles it to undo the 2^22 scale. For
                // example, 2097152/2^23 = 0.25, which becomes 0.5.
                tmpA0 = ((tempA0 < numBits) ? tempA0 / numBits : ((tempA0 / numBits) - 2.0));
                A0 = 2 * tmpA0;
                tempSection.A0 = A0;

                tmpA1 = ((tempA1 < numBits) ? tempA1 / numBits : ((tempA1 / numBits) - 2.0));
                A1 = 2 * tmpA1;
                tempSection.A1 = A1;

                tmpA2 = ((tempA2 < numBits) ? tempA2 / numBits : ((tempA2 / numBits) - 2.0));
                A2 = 2 * tmpA2;
                tempSection.A2 = A2;

                tmpB1 = ((tempB1 < numBits) ? tempB1 / numBits : ((tempB1 / numBits) - 2.0));
                // The −2 factor both rescales and restores the sign removed before quantizing.
                B1 = -2 * tmpB1;
                tempSection.B1 = B1;

                tmpB2 = ((tempB2 < numBits) ? tempB2 / numBits : ((tempB2 / numBits) - 2.0));
                B2 = -2 * tmpB2;
                tempSection.B2 = B2;

                m_biquadSections[i] = tempSection;
            }
        }

        #endregion

        #region "Phase Functions"
        /// <summary>
        /// This function calculates the phase response for the current biquad filter network.
        /// </summary>
        /// <param name="count">This value contains the number of points used to calculate the phase response.</param>
        /// <param name="sampleRate">This value contains the sample rate of the filter system.</param>
        /// <returns>A list containing the points of the IIR phase response.</returns>
        public List<CyFILTPointR2> IIRPhaseResponse(int count, double sampleRate, bool customMode, double lowFreq, double highFreq)
        {
            double nextGain = 1.0;
            double wrapOffset;
            double prevFreq, freq;
            bool discontinuity;
            bool prevZero;
            double re1;
            double re2;
            double im1;
            double im2;
            double phase;
            double sectionPhase;

            // The result holds count−1 points per section, one block per section in order. The
            // blocks are not summed into an overall phase.
            m_phaseResponse = new List<CyFILTPointR2>(count);

            if (count > 0)
            {
                int j = 1;

                for (int k = 0; k < BiquadCoefficients.Count; k++)
                {
                    // Unwrapping state resets for each section, so each section's curve starts
                    // fresh from a previous phase of 0.
                    wrapOffset = 0;
                    prevFreq = 0;
                    prevZero = false;

                    for (int i = j; i < count; i++)
                    {
                        if (!customMode) freq = (Math.PI * i) / count;
                        else freq = (2 * Math.PI) * ((lowFreq / sampleRate) + (((highFreq - lowFreq) / sampleRate) * ((double)i / (double)count)));

                        re1 = 1.0 + BiquadCoefficients[k].B1 * Math.Cos(freq) + BiquadCoefficients[k].B2 * Math.Cos(2.0 * freq);
                        im1 = -(BiquadCoefficients[k].B1 * Math.Sin(freq) + BiquadCoefficients[k].B2 * Math.Sin(2.0 * freq));
                        re2 = BiquadCoefficients[k].A0 + BiquadCoefficients[k].A1 * Math.Cos(freq) + BiquadCoefficients[k].A2 * Math.Cos(2.0 * freq);
                        im2 = -(BiquadCoefficients[k].A1 * Math.Sin(freq) + BiquadCoefficients[k].A2 * Math.Sin(2.0 * freq));

                        // The section's phase is the numerator angle minus the denominator angle,
                        // in radians.
                        phase = Math.Atan2(im2, re2) - Math.Atan2(im1, re1);
                        // Wraps the difference into [−π, π). For example, 3.5 rad becomes 3.5 − 2π
                        // ≈ −2.78.
                        phase -= 2.0 * Math.PI * Math.Floor(0.5 + (phase / (2.0 * Math.PI)));

                        // nextGain is fixed at 1.0, so the near-zero-magnitude branch in
                        // AdjustPhaseWrapping is not taken from here.
                        AdjustPhaseWrapping(ref wrapOffset, ref prevZero, out discontinuity, ref phase, prevFreq, nextGain);

                        sectionPhase = phase + wrapOffset;
                        CyFILTPointR2 sectionPhaseResponse = new CyFILTPointR2(freq, sectionPhase);
                        m_phaseResponse.Add(sectionPhaseResponse);
                        // Despite its name, prevFreq carries the previous point's wrapped phase,
                        // which AdjustPhaseWrapping compares against.
                        prevFreq = phase;
                    }
                }
            }
            return m_phaseResponse;
        }

        /// <summary>
        /// Tracks a running multiple of 2π that removes jumps when consecutive wrapped phases
        /// differ by about 2π. The caller adds wrapOffset to the wrapped phase.
        /// </summary>
        private static void AdjustPhaseWrapping(ref double wrapOffset, ref bool prevZero, out bool discontinuity, ref double phase, double prevPhase, double magnitude)
        {
            discontinuity = false;

            // When the magnitude is below 1e−6, the phase is meaningless, so it holds the previous
            // value and marks the gap for the next point.
            if (magnitude < 0.000001)
            {
                phase = prevPhase;
                prevZero = true;
            }
            else if (prevZero)
            {
                // The first point after a gap drops any accumulated offset and flags a
                // discontinuity instead of trying to connect across the gap.
                prevZero = false;
                wrapOffset = 0.0;
                discontinuity = true;
            }
            else if (Math.Abs(phase - prevPhase) < 0.5)
            {
                // A step under 0.5 rad is treated as continuous, and the offset stays as it is.
                return;
            }
            else if (Math.Abs(phase - 2.0 * Math.PI - prevPhase) < 0.5)
            {
                // The phase jumped up by about 2π (for example, from −3.1 to +3.1), so the offset
                // drops by 2π to keep the curve continuous.
                wrapOffset = wrapOffset - 2.0 * Math.PI;
            }
            else if (Math.Abs(phase + 2.0 * Math.PI - prevPhase) < 0.5)
            {
                // The mirror case: a drop of about 2π raises the offset by 2π.
                wrapOffset = wrapOffset + 2.0 * Math.PI;
            }
            else
            {
                // A jump matching none of the cases resets the offset and reports a discontinuity.
                wrapOffset = 0.0;
                discontinuity = true;
            }
        }
        #endregion

        #region "Group Delay Functions"
        /// <summary>
        /// This function calculates the group delay for the chosen filter in the user's interface and returns a linked list to the routine.
        /// </summary>
        /// <param name="count">The number of points you wish to sample in the response.</param>
        /// <param name="sampleRate">The sample rate at which the filter system is clocked.</param>
        /// <returns>A list containing the points plotted to form the response of the Group Delay for the IIR filter system created.</returns>
        public List<CyFILTPointR2> IIRGroupResponse(int count, double sampleRate, bool customMode, double lowFreq, double highFreq)
        {
            m_groupResponse = new List<CyFILTPointR2>(count);

            if (count > 0)
            {
                int j = 1;

                double N = 1.0;
                double freq;
                double B1, B2, A0, A1, A2;
                double convSampleRate = sampleRate * 1000.0;

                // Like the phase response, this appends count−1 points per section in separate
                // blocks, with no sum across sections.
                for (int k = 0; k < BiquadCoefficients.Count; k++)
                {
                    B1 = BiquadCoefficients[k].B1;
                    B2 = BiquadCoefficients[k].B2;
                    A0 = BiquadCoefficients[k].A0;
                    A1 = BiquadCoefficients[k].A1;
                    A2 = BiquadCoefficients[k].A2;

                    for (int i = j; i < count; i++)
                    {
                        if (!customMode) freq = (Math.PI * i) / count;
                        else freq = (2 * Math.PI) * ((lowFreq / sampleRate) + (((highFreq - lowFreq) / sampleRate) * ((double)i / (double)count)));

                        double re1 = N + B1 * Math.Cos(freq) + B2 * Math.Cos(2 * freq);
                        double im1 = -(B1 * Math.Sin(freq) + B2 * Math.Sin(2 * freq));
                        double re2 = A0 + A1 * Math.Cos(freq) + A2 * Math.Cos(2 * freq);
                        double im2 = -(A1 * Math.Sin(freq) + A2 * Math.Sin(2 * freq));

                        double wccos = Math.Cos(freq);
                        double wccos2 = Math.Cos(2 * freq);

                        // The real part of (A1·e^(−jω) + 2·A2·e^(−j2ω)) times the conjugate of the
                        // numerator. Divided by |numerator|², it gives the numerator's delay term
                        // in samples.
                        double group1 = A0 * (A1 * wccos + 2 * A2 * wccos2) + Math.Pow(A1, 2.0) + 3 * A1 * A2 * wccos + 2 * Math.Pow(A2, 2.0);
                        double magSqr = Math.Pow(re2, 2.0) + Math.Pow(im2, 2.0);
                        double group1m = group1 / magSqr;

                        // Calculate first derivative of denominator
                        group1 = B1 * (B1 * wccos + 2 * B2 * wccos2) + Math.Pow(B1, 2.0) + 3 * B1 * B2 * wccos + 2 * Math.Pow(B2, 2.0);
                        // The denominator term is built in the same shape from B1 and B2, then
                        // normalised by |denominator|².
                        magSqr = Math.Pow(re1, 2.0) + Math.Pow(im1, 2.0);
                        double group2 = group1 / magSqr;

                        // Final calculation: numerator group delay - de-numerator group delay
                        double groupDelay = -1.0 * (group2 - group1m);
                        CyFILTPointR2 groupDelayResponse = new CyFILTPointR2(freq, groupDelay);
                        m_groupResponse.Add(groupDelayResponse);
                    }
                }
            }
            return m_groupResponse;
        }
        #endregion

        #region "Time Response Functions"
        /// <summary>
        /// This function calculates the time response for the filter being designed.
        /// </summary>
        /// <param name="data">A list containing the values to use in evaluting the filtering of the input signal.</param>
        /// <param name="count">The count value used to calculate the time response of the current filter.</param>
        /// <returns>A list containing the points plotted to form the time response of the current filter.</returns>
        public List<double> IIRTimeResponse(List<double> data, int count)
        {
            // Runs the sections in cascade over the input. Each section filters the previous
            // section's output, and the final output list holds the last stage.
            List<double> outputResponse = new List<double>();

            double xi, xim1, xim2;
            double fb0, fb1, fb2, fa1, fa2;

            int i;
            int jCount;

            int nPoints = count;

            if (count > 0)
            {
                // Two extra slots are appended and the samples are shifted right by two. This
                // leaves data[0] and data[1] as zero history, so data[i+2] is the current input.
                // The caller's list is changed in place.
                data.Add(0.0);
                data.Add(0.0);
                // Copies from the end backwards so no sample is overwritten before it moves. With
                // count 3, [x0, x1, x2, 0, 0] becomes [x0, x1, x0, x1, x2].
                for (i = 0; i < nPoints; i++) data[nPoints + 1 - i] = data[nPoints - 1 - i];

                // Clears the two leading slots so each section starts from zero input history.
                data[0] = 0.0;
                data[1] = 0.0;

                // The feedback state xim1/xim2 is reset per section, so every stage starts at
                // rest.
                for (jCount = 0; jCount < BiquadCoefficients.Count; jCount++)
                {
                    fb0 = BiquadCoefficients[jCount].A0;
                    fb1 = BiquadCoefficients[jCount].A1;
                    fb2 = BiquadCoefficients[jCount].A2;
                    fa1 = BiquadCoefficients[jCount].B1;
                    fa2 = BiquadCoefficients[jCount].B2;

                    xim1 = 0.0;
                    xim2 = 0.0;

                    for (i = 0; i < nPoints; i++)
                    {
                        // Direct-form difference equation: y[n] = A0·x[n] + A1·x[n−1] + A2·x[n−2]
                        // − B1·y[n−1] − B2·y[n−2].
                        xi = data[i + 2] * fb0 + data[i + 1] * fb1 + data[i] * fb2 -
                        xim1 * fa1 - xim2 * fa2;

                        xim2 = xim1;
                        xim1 = xi;

                        outputResponse.Add(xi);
                    }

                    // Writes this stage's output back over the input slots, leaving the two zero
                    // history slots in place, so the next section takes it as input.
                    for (i = 0; i < nPoints; i++) data[i + 2] = outputResponse[i];
                   
                    outputResponse.Clear();
                }

                // After the last section, the data list holds the final output from index 2
                // onward. Those count values are the returned response.
                for (i = 0; i < nPoints; i++) outputResponse.Add(data[i + 2]);

            }
            return outputResponse;
        }
        #endregion
    }
}
