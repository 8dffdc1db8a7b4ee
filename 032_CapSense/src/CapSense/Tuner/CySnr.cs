/*
 * Collects raw counts for a signal-to-noise measurement and stores the results per sensor. Setting
 * Mode to Noise or Signal starts a collection. EnqueueRawCount adds each sample to the matching
 * buffer and reports progress; at the target count it hands the buffer to the selected sensor's
 * CySnrData, empties the buffer and returns to Idle. Each sensor name keeps its own CySnrData in a
 * dictionary, while the two collection buffers are shared by all sensors. Changing the counts,
 * spike limit, noise method or pass level updates the selected CySnrData and recalculates it.
 */
using System;
using System.Collections.Generic;

namespace CapSense.Tuner
{
    public class CySnr
    {
        #region Constants

        /// <summary>
        /// Defaults: 500 samples per collection, no spike trimming, and 5 as the pass level that
        /// SnrResult compares against.
        /// </summary>
        public const int NOISE_SAMPLE_COUNT_DEF = 500;
        public const int SIGNAL_SAMPLE_COUNT_DEF = 500;
        public const int SPIKE_LIMIT_DEF = 0;
        public const double SNR_PASS_DEF = 5;
        public const CyESnrNoiseMethod NOISE_METHOD_DEF = CyESnrNoiseMethod.PeakToPeak;

        #endregion

        #region Variables

        /// <summary>
        /// Buffers of the collection in progress, not tied to a sensor: the samples go to whichever
        /// sensor is selected when the collection completes.
        /// </summary>
        private List<ushort> m_noise = new List<ushort>(NOISE_SAMPLE_COUNT_DEF);
        private List<ushort> m_signal = new List<ushort>(SIGNAL_SAMPLE_COUNT_DEF);

        /// <summary>
        /// A collection completes once its buffer holds at least this many samples.
        /// </summary>
        private int m_noiseCount = NOISE_SAMPLE_COUNT_DEF;
        private int m_signalCount = SIGNAL_SAMPLE_COUNT_DEF;

        private int m_spikeLimit;

        private CyESnrNoiseMethod m_noiseMethod;

        private double m_snrPass = SNR_PASS_DEF;

        private string m_sensorName;

        /// <summary>
        /// Entries are added the first time a name is selected and are never removed, so each
        /// sensor's results persist across switches.
        /// </summary>
        private Dictionary<string, CySnrData> m_sensorDict = new Dictionary<string, CySnrData>();

        /// <summary>
        /// The selected sensor's data, or null when SensorName is null. In that case results read
        /// as null and setting changes are only stored.
        /// </summary>
        private CySnrData m_sensorData;

        private CyESnrMode m_mode;

        private CyESnrMode m_lastMode;

        #endregion

        #region Events

        public event EventHandler<CySnrProgressEventArgs> ProgressChanged;

        public event EventHandler<CySnrStatusEventArgs> StatusChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Only a real change has any effect: IsSyncDone is cleared and a status is raised. Idle
        /// set here means abort, so partial samples are dropped and Aborted is raised. Completed
        /// collections reach Idle inside EnqueueRawCount without raising Aborted.
        /// </summary>
        public CyESnrMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                if (m_mode != value)
                {
                    this.IsSyncDone = false;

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

                            //stop collecting results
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
            get { return m_mode != CyESnrMode.Idle; }
        }

        public CyESnrMode LastMode
        {
            get { return m_lastMode; }
        }

        /// <summary>
        /// This class only clears it, on mode changes and in Restart; setting it to true is left to
        /// callers.
        /// </summary>
        public bool IsSyncDone { get; set; }

        public double? NoiseRange
        {
            get
            {
                if (m_sensorData != null)
                {
                    return m_sensorData.NoiseRange;
                }

                return null;
            }
        }

        public double? NoiseMean
        {
            get
            {
                if (m_sensorData != null)
                {
                    return m_sensorData.NoiseMean;
                }

                return null;
            }
        }

        public double? SignalMean
        {
            get
            {
                if (m_sensorData != null)
                {
                    return m_sensorData.SignalMean;
                }

                return null;
            }
        }

        public double? SignalDiff
        {
            get
            {
                if (m_sensorData != null)
                {
                    return m_sensorData.SignalDiff;
                }

                return null;
            }
        }

        public double? SnrValue
        {
            get
            {
                if (m_sensorData != null)
                {
                    return m_sensorData.SnrValue;
                }

                return null;
            }
        }

        /// <summary>
        /// NA until the selected sensor has an SNR. Otherwise SnrPass is read on every call, so an
        /// SNR of 5.0 passes against the default 5 and 4.9 fails.
        /// </summary>
        public CyESnrResult SnrResult
        {
            get
            {
                if (this.SnrValue != null)
                {
                    if (this.SnrValue >= this.SnrPass)
                    {
                        return CyESnrResult.Pass;
                    }
                    else
                    {
                        return CyESnrResult.Fail;
                    }
                }
                else
                {
                    return CyESnrResult.NA;
                }
            }
        }

        /// <summary>
        /// Gets and sets amount of raw counts used in SNR Calculation for Noise.
        /// </summary>
        public int NoiseCount
        {
            get { return m_noiseCount; }
            set
            {
                // Lowering the count keeps the first samples. For example, 400 buffered samples
                // and a new count of 300 leave 300, so the next sample completes the collection.
                // The stored raw noise is cut the same way and does not come back if the count is
                // raised again.
                m_noiseCount = value;

                if (m_noise.Count > m_noiseCount)
                {
                    m_noise.RemoveRange(m_noiseCount, m_noise.Count - m_noiseCount);
                }
                if (m_sensorData != null)
                {
                    m_sensorData.ReCalculateNoise( m_noiseCount );
                }
            }
        }

        /// <summary>
        /// Gets and sets amount of raw counts used in SNR Calculation for Signal.
        /// </summary>
        public int SignalCount
        {
            get { return m_signalCount; }
            set
            {
                m_signalCount = value;

                if (m_signal.Count > m_signalCount)
                {
                    m_signal.RemoveRange(m_signalCount, m_signal.Count - m_signalCount);
                    // This replaces the stored raw signal with the trimmed buffer, so
                    // ReCalculateSignal below works from these samples.
                    if (m_sensorData != null)
                    {
                        m_sensorData.SetSignal( m_signal ); // <- needed when SignalCount reduced while noise or signal running
                    }
                }

                if (m_sensorData != null)
                {
                    m_sensorData.ReCalculateSignal(m_signalCount);
                }
            }
        }

        /// <summary>
        /// Gets and sets amount of spikes per collection.
        /// </summary>
        public int SpikeLimit
        {
            get { return m_spikeLimit; }
            set
            {
                // Only the selected sensor is re-filtered. Other sensors receive the new limit
                // when they are selected again, and are not recalculated then.
                m_spikeLimit = value;

                if (m_sensorData != null)
                {
                    m_sensorData.SpikeLimit = m_spikeLimit;

                    m_sensorData.ReFilterAll();
                }
            }
        }

        /// <summary>
        /// Gets and sets calculation method for noise.
        /// </summary>
        public CyESnrNoiseMethod NoiseMethod
        {
            get { return m_noiseMethod; }
            set
            {
                // Only the range formula changes, so the samples already filtered are reused.
                m_noiseMethod = value;

                if (m_sensorData != null)
                {
                    m_sensorData.NoiseMethod = m_noiseMethod;

                    m_sensorData.ReCalculateAll();
                }
            }
        }

        /// <summary>
        /// Gets and sets minimum passing SNR value.
        /// </summary>
        public double SnrPass
        {
            get { return m_snrPass; }
            set
            {
                m_snrPass = value;

                if (m_sensorData != null)
                {
                    m_sensorData.ReCalculateAll();
                }
            }
        }

        /// <summary>
        /// Gets and sets name of currently selected sensor.
        /// </summary>
        public string SensorName
        {
            get { return m_sensorName; }
            set
            {
                // Selecting a name reuses its stored data or creates an empty CySnrData. The
                // current spike limit and noise method are then copied in without recalculating,
                // so stored results keep their old settings until the next recalculation.
                m_sensorName = value;

                if (m_sensorName != null)
                {
                    if (m_sensorDict.ContainsKey(m_sensorName))
                    {
                        // set to existing
                        m_sensorData = m_sensorDict[m_sensorName];
                    }
                    else
                    {
                        // create new
                        m_sensorData = new CySnrData();
                        m_sensorDict.Add(m_sensorName, m_sensorData);
                    }

                    m_sensorData.SpikeLimit = m_spikeLimit;
                    m_sensorData.NoiseMethod = m_noiseMethod;
                }
                else
                {
                    m_sensorData = null;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Queues captured raw counts to calculate SNR.
        /// </summary>
        /// <param name="rawCount"></param>
        public void EnqueueRawCount(ushort rawCount)
        {
            // Samples that arrive in Idle are ignored. Progress is an integer percentage, e.g. 250
            // of 500 gives 50. A target count of zero makes the division throw
            // DivideByZeroException.
            switch (m_mode)
            {
                case CyESnrMode.Noise:
                    m_noise.Add(rawCount);
                    int progressValue1 = m_noise.Count * 100 / this.NoiseCount;

                    OnProgressChanged(CyESnrRawCountType.Noise, rawCount, progressValue1);

                    if (m_noise.Count >= this.NoiseCount)
                    {
                        // set
                        if (m_sensorData != null)
                        {
                            m_sensorData.SetNoise(m_noise);
                        }

                        // The buffer is emptied even when no sensor took the samples, so such a
                        // collection is lost.
                        m_noise.Clear();

                        // Assigning m_mode directly skips the Mode setter, so Aborted is not
                        // raised and IsSyncDone is kept. LastMode reads Signal after either kind
                        // of collection.
                        m_lastMode = CyESnrMode.Signal;
                        m_mode = CyESnrMode.Idle;

                        //we need to sync. signal samples and noise samples
                        OnStatusChanged(CyESnrStatus.CompletedNoise);
                    }
                    break;

                case CyESnrMode.Signal:
                    m_signal.Add(rawCount);
                    int progressValue2 = m_signal.Count * 100 / this.SignalCount;

                    OnProgressChanged(CyESnrRawCountType.Signal, rawCount, progressValue2);

                    if (m_signal.Count >= this.SignalCount)
                    {
                        // set
                        if (m_sensorData != null)
                        {
                            m_sensorData.SetSignal(m_signal);
                        }

                        m_signal.Clear();

                        m_lastMode = CyESnrMode.Signal;
                        m_mode = CyESnrMode.Idle;

                        OnStatusChanged(CyESnrStatus.CompletedSignal);
                    }
                    break;
            }
        }

        /// <summary>
        /// Re-announces the running collection without clearing its buffer, so samples already
        /// gathered still count. In Idle only IsSyncDone changes.
        /// </summary>
        public void Restart()
        {
            this.IsSyncDone = false;

            switch (m_mode)
            {
                case CyESnrMode.Noise:
                    OnStatusChanged(CyESnrStatus.StartedNoise);
                    break;

                case CyESnrMode.Signal:
                    OnStatusChanged(CyESnrStatus.StartedSignal);
                    break;                    
            }
        }

        /// <summary>
        /// Drops the partial buffer and the selected sensor's noise results, including its SNR, but
        /// keeps the mode, so a running noise collection restarts from zero samples.
        /// </summary>
        public void ClearNoise()
        {
            m_noise.Clear();

            if (m_sensorData != null)
            {
                m_sensorData.ClearNoise();
            }
        }

        public void ClearSignal()
        {
            m_signal.Clear();

            if (m_sensorData != null)
            {
                m_sensorData.ClearSignal();
            }
        }


        /// <summary>
        /// Handlers run synchronously, before EnqueueRawCount checks for completion.
        /// </summary>
        private void OnProgressChanged(CyESnrRawCountType type, ushort rawCount, int progress)
        {
            CySnrProgressEventArgs e = new CySnrProgressEventArgs(type, rawCount, progress);

            if (this.ProgressChanged != null)
            {
                this.ProgressChanged(this, e);
            }
        }

        private void OnStatusChanged(CyESnrStatus status)
        {
            CySnrStatusEventArgs e = new CySnrStatusEventArgs(status);

            if (this.StatusChanged != null)
            {
                this.StatusChanged(this, e);
            }
        }

        #endregion
    }
}
