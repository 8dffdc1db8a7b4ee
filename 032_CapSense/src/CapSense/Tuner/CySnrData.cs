/*
 * Holds one sensor's noise and signal samples and the statistics derived from them. SetNoise and
 * SetSignal keep an unfiltered copy, strip spikes into a working list, and compute the means and
 * the noise range. They then compute the SNR as the signal-over-noise difference divided by the
 * noise range. The unfiltered copies let ReFilterAll and the ReCalculate methods rebuild
 * everything after a setting changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense.Tuner
{
    public class CySnrData
    {
        #region Variables

        /// <summary>
        /// Spike-filtered samples that all statistics are computed from. m_rawNoise and m_rawSignal
        /// hold the unfiltered input and stay null until the first Set call.
        /// </summary>
        private List<ushort> m_noise = new List<ushort>(CySnr.NOISE_SAMPLE_COUNT_DEF);
        private List<ushort> m_signal = new List<ushort>(CySnr.SIGNAL_SAMPLE_COUNT_DEF);

        private List<ushort> m_rawNoise;
        private List<ushort> m_rawSignal;

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets calculation method for noise.
        /// </summary>
        public CyESnrNoiseMethod NoiseMethod { get; set; }

        public int SpikeLimit { get; set; }

        public double? NoiseRange { get; private set; }

        public double? NoiseMean { get; private set; }

        public double? SignalMean { get; private set; }

        public double? SignalDiff
        {
            get
            {
                //RnD: if minimal value is max() the Diff.value is 0 without max()
                if ( this.SignalMean != null && this.NoiseMean != null )
                {
                    // A signal mean below the noise mean yields 0, so the SNR becomes 0 rather
                    // than negative.
                    return Math.Max(this.SignalMean.Value - this.NoiseMean.Value, 0);
                }

                return null;
            }
        }

        public double? SnrValue { get; private set; }

        #endregion

        #region Constructors

        #endregion

        #region Methods

        /// <summary>
        /// SnrValue is cleared too, since it depends on both noise and signal.
        /// </summary>
        public void ClearNoise()
        {
            m_noise.Clear();
            m_rawNoise = null;
            this.NoiseRange = null;
            this.NoiseMean = null;
            this.SnrValue = null;
        }

        public void ClearSignal()
        {
            m_signal.Clear();
            m_rawSignal = null;
            this.SignalMean = null;
            this.SnrValue = null;
        }

        public void SetNoise(IEnumerable<ushort> noise)
        {
            this.ClearNoise();

            // The argument may be m_rawNoise itself: ClearNoise only nulls the field, the
            // parameter still holds the list, and the list is copied before filtering.
            m_rawNoise = new List<ushort>(noise);
            m_noise.AddRange(CySnrUtils.FilterSpikes(noise, this.SpikeLimit));

            this.CalculateNoise();

            this.CalculateSnrValue();
        }

        public void SetSignal(IEnumerable<ushort> signal)
        {
            this.ClearSignal();

            m_rawSignal = new List<ushort>(signal);
            m_signal.AddRange(CySnrUtils.FilterSpikes(signal, this.SpikeLimit));

            this.CalculateSignal();

            this.CalculateSnrValue();
        }

        /// <summary>
        /// With no filtered samples, the previous results stay and false is returned. A NoiseMethod
        /// other than the two handled here sets only NoiseMean.
        /// </summary>
        private bool CalculateNoise()
        {
            if (m_noise.Count > 0)
            {
                this.NoiseMean = CySnrUtils.CalculateMeanValue(m_noise);

                switch (this.NoiseMethod)
                {
                    case CyESnrNoiseMethod.PeakToPeak:
                        this.NoiseRange = CySnrUtils.CalculatePeakToPeakValue(m_noise);
                        return true;
                    case CyESnrNoiseMethod.RMS:
                        this.NoiseRange = CySnrUtils.CalculateRmsValue(m_noise, (double)this.NoiseMean);
                        return true;
                }
            }

            return false;
        }

        private bool CalculateSignal()
        {
            if (m_signal.Count > 0)
            {
                this.SignalMean = CySnrUtils.CalculateMeanValue(m_signal);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Example: noise mean 1000, peak-to-peak range 4 and signal mean 1100 give a difference of
        /// 100 and an SNR of 25. When any input is missing, SnrValue keeps its current value.
        /// </summary>
        private bool CalculateSnrValue()
        {
            if (this.NoiseRange == null || this.SignalDiff == null)
            {
                return false;
            }

            double noise = (double)this.NoiseRange;

            double diff = (double)this.SignalDiff;

            if (noise < 0 || diff < 0)
            {
                return false;
            }

            // A zero noise range, as when every noise sample is equal, is treated as 1, so the SNR
            // equals the difference itself.
            if (noise == 0)
            {
                noise = 1;
            }

            this.SnrValue = diff / noise;

            return true;
        }

        /// <summary>
        /// Recalculate result variables, from the new count of noise  samples. 
        /// </summary>
        public void ReCalculateNoise(int newCount)
        {
            // The raw copy is cut in place, so samples beyond newCount are lost for good. A larger
            // newCount simply re-filters what remains.
            if (m_rawNoise != null)
            {
                // Truncate the size of raw values from device if needed.
                if (m_rawNoise.Count > newCount)
                {
                    m_rawNoise.RemoveRange(newCount, m_rawNoise.Count - newCount);
                }
                this.SetNoise(m_rawNoise);
            }
        }

        /// <summary>
        /// Recalculate result variables, from the new count of signal  samples. 
        /// </summary>
        public void ReCalculateSignal( int newCount )
        {
            if (m_rawSignal != null)
            {
                if (m_rawSignal.Count > newCount)
                {
                    m_rawSignal.RemoveRange(newCount, m_rawSignal.Count - newCount);
                }
                this.SetSignal(m_rawSignal);
            }
        }

        /// <summary>
        /// Recalculate all variable according last setSignal and setNoise. 
        /// </summary>
        public void ReFilterAll()
        {
            // Re-filters the unfiltered copies with the current SpikeLimit. ReCalculateAll alone
            // would keep the spikes that were removed under the old limit.
            if (m_rawNoise != null)
            {
                this.SetNoise(m_rawNoise);
            }

            if (m_rawSignal != null)
            {
                this.SetSignal(m_rawSignal);
            }

            this.ReCalculateAll();
        }

        /// <summary>
        /// Recalculate all Variables from m_noise, m_signal raw data. 
        /// </summary>
        public void ReCalculateAll()
        {
            // Reuses the filtered lists without filtering again, which is enough when only
            // NoiseMethod changes.
            this.CalculateNoise();
            this.CalculateSignal();

            this.CalculateSnrValue();
        }

        #endregion
    }
}
