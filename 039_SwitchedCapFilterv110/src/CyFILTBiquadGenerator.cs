using System.Collections.Generic;
using System;

namespace SwitchedCapFilter_v1_10
{
    internal class CyFILTBiquadGenerator
    {
        /// <summary>
        /// This function gets an ideal filter's biquad coefficients
        /// </summary>
        /// <param name="settings">Filter to generate</param>
        /// <returns>Ideal biquad filter</returns>
        public static Biquad GetIdealFilterBiquad(CyFILTBiquadSettings settings)
        {
            // Keeps this placeholder if the pass type matches no case.
            Biquad tmpBiquad = new Biquad(1, 1, 1, 1, 1, 1);
            double freqLow;
            double freqHigh;
            // Scales the settings by 1000, the same factor used for the frequencies below, so they
            // share units.
            double fs = 1000.0 * settings.SampleRate;

            switch (settings.PassType)
            {
                case CyFilterPass.BAND_PASS:
                    freqLow = 1000.0 * (settings.CenterFrequency - 0.5 * settings.Bandwidth);
                    freqHigh = 1000.0 * (settings.CenterFrequency + 0.5 * settings.Bandwidth);
                    tmpBiquad = BiquadMaker.MakeBandpass(freqLow, freqHigh, fs); 
                    break;
                case CyFilterPass.BAND_STOP:
                    // Picks fc2 so that fc2 - fc1 is the bandwidth with fc1 as CenterFrequency;
                    // the square root term solves the quadratic that ties the two edges.
                    double tmp = 0.5 * (Math.Sqrt(Math.Pow(settings.Bandwidth, 2) + 4 * Math.Pow(settings.CenterFrequency, 2)) - settings.Bandwidth);
                    double fc2 = tmp + settings.Bandwidth;
                    freqLow = 1000.0 * settings.CenterFrequency; //fc1
                    freqHigh = 1000.0 * fc2;
                    tmpBiquad = BiquadMaker.MakeBandstop(freqLow, freqHigh, fs);
                    break;
                case CyFilterPass.HIGH_PASS:
                    freqLow = 1000.0 * settings.CornerFrequency;
                    freqHigh = 1000.0 * settings.NotchFrequency;
                    tmpBiquad = BiquadMaker.MakeHighpass(freqLow, freqHigh, fs); 
                    break;
                case CyFilterPass.LOW_PASS:
                    freqLow = 1000.0 * settings.CornerFrequency;
                    freqHigh = 1000.0 * settings.NotchFrequency;
                    tmpBiquad = BiquadMaker.MakeLowpass(freqLow, freqHigh, fs); 
                    break;
            }

            tmpBiquad.Normalize();

            return tmpBiquad;
        }

        /// <summary>
        /// This function is called by the filter engine. It passes the settings to use to calculate an infinite impulse response filter.
        /// </summary>
        /// <param name="settings">The settings are the selected filter attributes used to calculate the filter.</param>
        /// <returns>The return value is a filter network object containing the biquad sections of the filter.</returns>
        internal static CyFILTFilterNetwork MakeFilter(CyFILTBiquadSettings settings)
        {
            // Integer division, so an odd order drops its last first-order stage.
            int numSections = settings.Order / 2;
            List<CyFILTBiquadSection> arrayOfBiquads = new List<CyFILTBiquadSection>();
            CyFilter.CyFilterPass tempPassEnum = CyFilter.CyFilterPass.LOW_PASS;
            CyFilter.CyFilterType tempFilterEnum = CyFilter.CyFilterType.BUTTERWORTH;

            if ((settings.PassType == CyFilterPass.LOW_PASS || settings.PassType == CyFilterPass.HIGH_PASS) && !settings.NotchEnabled)
            {
                if (settings.PassType == CyFilterPass.LOW_PASS) tempPassEnum = CyFilter.CyFilterPass.LOW_PASS;
                else tempPassEnum = CyFilter.CyFilterPass.HIGH_PASS;
                CyFilter lowpass = new CyFilter(tempFilterEnum, settings.Order, tempPassEnum, (float)settings.PrimaryFrequency, (float)settings.SampleRate);
                // Reads only the first row of m_SOS and skips column 3, so only one section is
                // built whatever the order.
                CyFILTBiquadSection tempBiquad = new CyFILTBiquadSection(lowpass.m_SOS[0, 0], lowpass.m_SOS[0, 1], lowpass.m_SOS[0, 2], lowpass.m_SOS[0, 4], lowpass.m_SOS[0, 5]);
                arrayOfBiquads.Add(tempBiquad);
            }
            else
            {
                Biquad idealFilterBiquad = GetIdealFilterBiquad(settings);
                // The coefficients are reversed before their values are read, so Num0..Den2 follow
                // the reversed order.
                idealFilterBiquad.Reverse(); //Reverse the coefficients to match the order used by the hardware
                CyFILTBiquadSection tempBiquad = new CyFILTBiquadSection(idealFilterBiquad.Num0, idealFilterBiquad.Num1, idealFilterBiquad.Num2, idealFilterBiquad.Den1, idealFilterBiquad.Den2);
                arrayOfBiquads.Add(tempBiquad);
            }

            return new CyFILTFilterNetwork(arrayOfBiquads);
        }
    }
}
