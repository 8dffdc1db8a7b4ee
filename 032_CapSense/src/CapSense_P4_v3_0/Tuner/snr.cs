/*
 * Measures signal-to-noise ratio for capacitive sensors from streamed raw counts. CySnr runs a
 * small state machine: setting Mode to Noise or Signal starts collection, and EnqueueRawCount
 * buffers samples and raises progress. Once the target count is reached, the buffer is handed to
 * the selected sensor's CySnrData and the mode returns to Idle. CySnrData keeps each sensor's
 * noise and signal samples and derives mean, noise range, signal difference and SNR through
 * CySnrUtils. Results are kept per sensor name, so selecting a sensor again restores its earlier
 * results, while the sample buffers in CySnr are shared by all sensors.
 */
using System;
using System.Collections.Generic;

using CapSense_P4_v3_0.Tuner;

namespace CapSense_P4_v3_0.Tuner
{
    public class CySnr
    {
        // SNR Constants
        public const int    NOISE_SAMPLE_COUNT_DEF  = 500;
        public const int    SIGNAL_SAMPLE_COUNT_DEF = 500;
        /// <summary>
        /// SnrResult is Fail when the SNR is below this value; an SNR of exactly 5 passes.
        /// </summary>
        public const double SNR_PASS_DEF            = 5;
        public const CyESnrNoiseMethod NOISE_METHOD_DEF = CyESnrNoiseMethod.PeakToPeak;

        public event EventHandler<CySnrProgressEventArgs> ProgressChanged;
        public event EventHandler<CySnrStatusEventArgs> StatusChanged;

        /// <summary>
        /// Buffers for the run in progress, shared across sensors; their samples reach the selected
        /// CySnrData only when a run completes or a sample count is lowered.
        /// </summary>
        private List<ushort> m_noise = new List<ushort>(NOISE_SAMPLE_COUNT_DEF);
        private List<ushort> m_signal = new List<ushort>(SIGNAL_SAMPLE_COUNT_DEF);

        private CyESnrMode m_mode;
        private CyESnrMode m_lastMode;
        private int m_noiseCount = NOISE_SAMPLE_COUNT_DEF;
        private int m_signalCount = SIGNAL_SAMPLE_COUNT_DEF;
        private double m_snrPass = SNR_PASS_DEF;
        private CyESnrNoiseMethod m_noiseMethod;

        /// <summary>
        /// Results per sensor name; an entry is created on first selection and is never removed by
        /// this class.
        /// </summary>
        private Dictionary<string, CySnrData> m_sensorDict = new Dictionary<string, CySnrData>();
        private string m_sensorName;
        /// <summary>
        /// Entry for the current SensorName, or null when no sensor is selected, in which case
        /// every result property returns null and SnrResult returns NA.
        /// </summary>
        private CySnrData m_sensorData;

        #region Public Properties

        public CyESnrMode Mode
        {
            get { return m_mode; }
            set
            {             
                // Setting the same mode again does nothing, so re-announcing a run in progress
                // needs Restart instead.
                if (m_mode != value)
                {
                    this.IsSyncDone = false;

                    // Switching between Noise and Signal keeps the buffered samples; only Idle
                    // clears both buffers, remembers the mode it left in LastMode and reports
                    // Aborted.
                    switch (value)
                    {
                        case CyESnrMode.Noise:
                            m_mode = CyESnrMode.Noise;
                            OnStatusChanged(CyESnrStatus.StartedNoise);
                            break;
                        case CyESnrMode.Signal:
                            m_mode = CyESnrMode.Signal;
                            OnStatusChanged(CyESnrStatus.StartedSignal);
                            break;
                        case CyESnrMode.Idle:
                            m_lastMode = m_mode;
                            m_mode = CyESnrMode.Idle;
                            m_noise.Clear();
                            m_signal.Clear();
                            OnStatusChanged(CyESnrStatus.Aborted);
                            break;
                    }
                }
            }
        }

        public bool IsRunning
        {
            get { return (m_mode != CyESnrMode.Idle); }
        }

        public CyESnrMode LastMode
        {
            get { return m_lastMode; }
        }

        public bool IsSyncDone
        {
            get;
            set;
        }

        public double? NoiseRange
        {
            get 
            {
                if (m_sensorData == null) return null;
                return m_sensorData.NoiseRange;
            }
        }

        public double? NoiseMean
        {
            get
            {
                if (m_sensorData == null) return null;
                return m_sensorData.NoiseMean;
            }
        }

        public double? SignalMean
        {
            get
            {
                if (m_sensorData == null) return null;
                return m_sensorData.SignalMean;
            }
        }

        public double? SignalDiff
        {
            get
            {
                if (m_sensorData == null) return null;
                return m_sensorData.SignalDiff;
            }
        }
        
        public double? SnrValue
        {
            get 
            {
                if (m_sensorData == null) return null;
                return m_sensorData.SnrValue;
            }
        }
        
        public CyESnrResult SnrResult
        {
            get
            {
                // Example: SnrValue 10 against the default pass of 5 gives Pass, 4.9 gives Fail,
                // and no selected sensor or no SNR yet gives NA.
                if (this.SnrValue != null)
                {
                    if(this.SnrValue.Value < SnrPass) return CyESnrResult.Fail;
                                       
                    return CyESnrResult.Pass;
                }
                else
                {
                    return CyESnrResult.NA;
                }
            }
        }

        public int NoiseCount
        {
            get
            {
                return m_noiseCount;
            }
            set
            {
                // Lowering the count below the samples already buffered trims the tail and pushes
                // the shortened buffer into the sensor's data, replacing its stored noise. For
                // example, 300 buffered samples and a new count of 200 keep the first 200. Raising
                // the count changes nothing until more samples arrive.
                m_noiseCount = value;
                // Check for removing samps that are not used anymore
                // May occur if only a decrease occurred
                if (m_noise.Count > m_noiseCount)
                {   
                    m_noise.RemoveRange(m_noiseCount, m_noise.Count - m_noiseCount);

					if(null != m_sensorData)
					{
                    m_sensorData.SetNoise(m_noise);
					}
                }
            }
        }

        public int SignalCount
        {
            get
            {
                return m_signalCount;
            }
            set
            {
                // Same trimming rule as NoiseCount, applied to the signal buffer and the sensor's
                // stored signal.
                m_signalCount = value;
                // Check for removing samps that are not used anymore
                // May occur if only a decrease occurred
                if (m_signal.Count > m_signalCount)
                {                   
                    m_signal.RemoveRange(m_signalCount, m_signal.Count - m_signalCount);

					if(null != m_sensorData)
					{
                    m_sensorData.SetSignal(m_signal);
					}
                }
            }
        }

        public CyESnrNoiseMethod NoiseMethod
        {
            get
            {
                return m_noiseMethod;
            }
            set
            {
                // The method decides how NoiseRange is computed, so the selected sensor's stored
                // data is recalculated at once; other sensors take the method when they are
                // selected.
                m_noiseMethod = value;
                if (m_sensorData != null)
                {
                    m_sensorData.NoiseMethod = m_noiseMethod;
                    m_sensorData.ReCalculateAll();
                }
            }
        }

        public double SnrPass
        {
            get
            {
                return m_snrPass;
            }
            set
            {
                // SnrResult compares against this value each time it is read; the recalculation
                // refreshes the selected sensor's derived values.
                m_snrPass = value;
                // Check for recalculating SNR
                if (m_sensorData != null)
                {
                    m_sensorData.ReCalculateAll();
                }
            }
        }
        
        public string SensorName
        {
            get
            {
                return m_sensorName;
            }
            set
            {
                m_sensorName = value;
                if (m_sensorName != null)
                {
                    // Selecting a known name reuses its stored results; a new name gets an empty
                    // CySnrData.
                    if (m_sensorDict.ContainsKey(m_sensorName))
                    {
                        m_sensorData = m_sensorDict[m_sensorName];
                    }
                    else
                    {
                        m_sensorData = new CySnrData();
                        m_sensorDict.Add(m_sensorName, m_sensorData);
                    }                    
                    // Sync NoiseMethod
                    m_sensorData.NoiseMethod = m_noiseMethod;                    
                }
                else
                {
                    // With no sensor selected, completed runs still clear the buffers, but their
                    // samples are not stored anywhere.
                    m_sensorData = null;
                }
            }
        }

        #endregion

        public void EnqueueRawCount(ushort rawCount)
        {
            int progress;

            // Samples are taken only while a run is active; in Idle they are ignored.
            switch (m_mode)
            {
                case CyESnrMode.Noise:
                    m_noise.Add(rawCount);
                    // Integer percent: with NoiseCount 500, the 250th sample reports 250 * 100 /
                    // 500 = 50.
                    progress = m_noise.Count * 100 / NoiseCount;    // display % progress, so * 100
                    OnProgressChanged(CyESnrRawCountType.Noise, rawCount, progress);
                    if (m_noise.Count >= NoiseCount)
                    {   // done
                        if (m_sensorData != null)
                        {
                            // SetNoise copies the samples into the sensor's own list, so clearing
                            // the buffer afterwards leaves the stored data intact.
                            m_sensorData.SetNoise(m_noise);                            
                        }                                                                                                               
  
                        // Clear after values moved to SensorData so that UI starts fresh if Mode
                        // is set again from UI
                        m_noise.Clear();
                        m_lastMode = CyESnrMode.Signal;
                        // The mode is set directly rather than through Mode, so the Mode setter's
                        // buffer clearing and Aborted status are bypassed and CompletedNoise is
                        // reported instead.
                        m_mode = CyESnrMode.Idle;
                        OnStatusChanged(CyESnrStatus.CompletedNoise);
                    }
                    break;
                case CyESnrMode.Signal:
                    m_signal.Add(rawCount);
                    progress = m_signal.Count * 100 / SignalCount;  // display % progress, so * 100
                    OnProgressChanged(CyESnrRawCountType.Signal, rawCount, progress);
                    if (m_signal.Count >= SignalCount)
                    {   // done
                        if (m_sensorData != null)
                        {
                            m_sensorData.SetSignal(m_signal);
                        }

                        // Clear after values moved to SensorData so that UI starts fresh if Mode
                        // is set again from UI
                        m_signal.Clear();
                        m_lastMode = CyESnrMode.Signal;
                        m_mode = CyESnrMode.Idle;
                        OnStatusChanged(CyESnrStatus.CompletedSignal);
                    }
                    break;
                case CyESnrMode.Idle:
                default:
                    // Do not collect any raw counts
                    break;
            }
        }

        public void Restart()
        {
            // Raises the started status again for the current mode without touching buffered
            // samples; in Idle, only the sync flag is reset.
            this.IsSyncDone = false;
          
            switch (m_mode)
            {
                case CyESnrMode.Noise:
                    OnStatusChanged(CyESnrStatus.StartedNoise);
                    break;
                case CyESnrMode.Signal:
                    OnStatusChanged(CyESnrStatus.StartedSignal);
                    break;
                case CyESnrMode.Idle:
                default:
                    // Do not collect any raw counts
                    break;
            }             
        }

        public void ClearNoise()
        {
            m_noise.Clear();
            // The sensor-level clear also drops NoiseMean, NoiseRange and SnrValue, while
            // SignalMean stays.
            if (m_sensorData != null)
            {
                // Keep existing Signal data
                m_sensorData.ClearNoise();
            }
        }

        public void ClearSignal()
        {
          m_signal.Clear();
          if (m_sensorData != null)
          {
            // Keep existing Noise data
            m_sensorData.ClearSignal();
          }
        }
    
        #region EventHandling

        private void OnProgressChanged(CyESnrRawCountType type, ushort rawCount, int progress)
        {
            CySnrProgressEventArgs e = new CySnrProgressEventArgs(type, rawCount, progress);
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call does not lead to invoking null.
            EventHandler<CySnrProgressEventArgs> handler = ProgressChanged;
            if (handler != null) handler(this, e);
        }

        private void OnStatusChanged(CyESnrStatus status)
        {
            CySnrStatusEventArgs e = new CySnrStatusEventArgs(status);
            EventHandler<CySnrStatusEventArgs> handler = StatusChanged;
            if (handler != null) handler(this, e);
        }

        #endregion

    } // CySnr

    /// <summary>
    /// Holds one sensor's samples and derived values; each Set call replaces that half of the data
    /// and recalculates what depends on it.
    /// </summary>
    public class CySnrData
    {
        public CyESnrNoiseMethod NoiseMethod
        {
            get;
            set;
        }

        public double? NoiseRange
        {
            get;
            private set;
        }
        
        public double? NoiseMean
        {
            get;
            private set;
        }
        
        public double? SignalMean
        {
            get;
            private set;
        }

        public double? SignalDiff
        {
            get
            {
                // SignalDiff = Max(SignalMean - NoiseMean, 0)
                if ((SignalMean != null) && (NoiseMean != null))
                {
                    // Negative differences clamp to 0: a signal mean of 950 and a noise mean of
                    // 1000 give 0, and so an SNR of 0.
                    return Math.Max(SignalMean.Value - NoiseMean.Value, 0);
                }
                else
                {
                    return null;
                }
            }
        }

        public double? SnrValue
        {
            get;
            private set;
        }

        private List<ushort> m_noise = new List<ushort>(CySnr.NOISE_SAMPLE_COUNT_DEF);
        private List<ushort> m_signal = new List<ushort>(CySnr.SIGNAL_SAMPLE_COUNT_DEF);

        public void ClearNoise()
        {
            m_noise.Clear();
            NoiseRange = null;
            NoiseMean = null;
            SnrValue = null;
        }

        public void ClearSignal()
        {
            m_signal.Clear();
            SignalMean = null;
            SnrValue = null;
        }

        public void SetNoise(IEnumerable<ushort> noise)
        {
            // Clearing first nulls SnrValue, so if the signal half is missing the SNR stays null
            // rather than keeping an old value.
            ClearNoise();
            m_noise.AddRange(noise);
            CalculateNoise();
            CalculateSnrValue();
        }

        public void SetSignal(IEnumerable<ushort> signal)
        {
            ClearSignal();
            m_signal.AddRange(signal);
            CalculateSignal();
            CalculateSnrValue();
        }

        private bool CalculateNoise()
        {
            // With no samples nothing is changed, which lets ReCalculateAll run before any data
            // exists without altering the results.
            if (m_noise.Count <= 0) return false;

            NoiseMean = CySnrUtils.CalculateMeanValue(m_noise);

            switch(NoiseMethod)
            {
                case CyESnrNoiseMethod.PeakToPeak:
                    NoiseRange = CySnrUtils.CalculatePeakToPeakValue(m_noise);
                    break;
                case CyESnrNoiseMethod.RMS:
                    // RMS is taken around the mean computed just above, so NoiseMean must be set
                    // before this line.
                    NoiseRange = CySnrUtils.CalculateRmsValue(m_noise, NoiseMean.Value);
                    break;
                default:
                    return false;
            }

            return true;
        }

        private bool CalculateSignal()
        {
            if (m_signal.Count <= 0) return false;

            SignalMean = CySnrUtils.CalculateMeanValue(m_signal);

            return true;
        }

        private bool CalculateSnrValue()
        {
            // Both halves are needed, because SignalDiff itself requires both means.
            if ((NoiseRange == null) || (SignalDiff == null)) return false;
            
            double noiseRange = NoiseRange.Value;
            double signalDiff = SignalDiff.Value;

            if ((noiseRange < 0) || (signalDiff < 0)) return false;
            // A zero range is treated as 1, so perfectly flat noise still gives a finite SNR: a
            // signal difference of 200 with a range of 0 gives 200.
            if (noiseRange == 0) noiseRange = 1;
            
            // Example: a signal mean of 1200, a noise mean of 1000 and a range of 20 give 200 / 20
            // = 10.
            SnrValue = signalDiff / noiseRange;

            return true;
        }

        public void ReCalculateAll()
        {
            // Only re-calculates, if data is available
            CalculateNoise();
            // Signal is recalculated too, so the SNR below uses fresh values from both halves.
            CalculateSignal();
            CalculateSnrValue();
        }
    } // CySnrData

    public static class CySnrUtils
    {
        /// <summary>
        /// Calculates the mean value.
        /// </summary>
        /// <param name="values"></param>
        /// <returns>0, if no input was available</returns>
        public static double CalculateMeanValue(IEnumerable<ushort> values)
        {
            var total = 0.0;
            // Counting inside the loop enumerates the input only once, so any IEnumerable,
            // including a lazy one, works.
            var count = 0; // count instead of values.Count()
            
            foreach (var value in values)
            {
                total += (double)value; // avoid overflow by using double
                count++;
            }

            return (count > 0) ? (total / (double)count) : 0.0;
        }

        /// <summary>
        /// Calculates the peak-to-peak value.
        /// </summary>
        /// <param name="noiseRawCounts"></param>
        /// <returns>0, if no input was available</returns>
        public static double CalculatePeakToPeakValue(IEnumerable<ushort> noiseRawCounts)
        {
            var available = false;
            // Starting min at the largest ushort and max at the smallest lets the first sample set
            // both; {995, 1003, 1000} gives 1003 - 995 = 8.
            var min = ushort.MaxValue;
            var max = ushort.MinValue;
            
            foreach (var noiseValue in noiseRawCounts)
            {
                available = true; // set flag to return the difference of input instead of 0
                if (noiseValue < min) min = noiseValue;
                if (noiseValue > max) max = noiseValue;
            }

            return available ? (double)(max - min) : 0.0;
        }

        /// <summary>
        /// Calculates the RMS value.
        /// </summary>
        /// <param name="values"></param>
        /// <param name="mean">the mean value of the input. This is provided explicitly to avoid recalculation due to performance reasons.</param>
        /// <returns>0, if no input was available</returns>
        public static double CalculateRmsValue(IEnumerable<ushort> values, double mean)
        {
            double sumSquareDeviation = 0;
            int count = 0;

            foreach (var val in values)
            {
                var deriv = (double)val - mean;
                sumSquareDeviation += deriv*deriv;
                count++;
            }

            // Dividing by count rather than count - 1 gives the population standard deviation
            // around the given mean: {998, 1002} with mean 1000 gives sqrt((4 + 4) / 2) = 2.
            return (count > 0) ? Math.Sqrt((double)sumSquareDeviation / (double)count) : 0;
        }
    } // CySnrUtils    

    // xxx CySnrEvents xxx
    public class CySnrProgressEventArgs : EventArgs
    {
        public CyESnrRawCountType Type
        {
            get;
            private set;
        }

        public ushort RawCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Integer percent of the target sample count, as computed in EnqueueRawCount.
        /// </summary>
        public int Progress
        {
            get;
            private set;
        }

        /// <summary>
        /// The values are fixed at construction, and the private setters keep handlers from
        /// changing them.
        /// </summary>
        public CySnrProgressEventArgs(CyESnrRawCountType type, ushort rawCount, int progress)
        {
            Type = type;
            RawCount = rawCount;
            Progress = progress;
        }
    } // CySnrProgressEventArgs

    public class CySnrStatusEventArgs : EventArgs
    {
        public CyESnrStatus Status
        {
            get;
            private set;
        }

        public CySnrStatusEventArgs(CyESnrStatus status)
        {
            Status = status;
        }
    } // CySnrStatusEventArgs
} // CapSense_P4_v3_0.Tuner
