using System;

namespace NorleNo.Common.Base {
    // This class is not intended for working with Date operations beyond the usual
    // day or two duration. It can be used to profile operations that occur over a much
    // longer span of time but it might be more optimal to use the original DateTime class.
    // See the following from MSDN:
    // HiPerfTimer.TotalSeconds can be thought of as equivalent to DateTime.Now.TimeOfDay.TotalSeconds,
    // i.e. the total number of seconds since the start of the day, not including the current day’s date.
    // This Timer is not intended for operations like “how many days did it take to run this task?”
    // (use the DateTime struct instead!)
    public class CyProfTimer {
        public CyProfTimer() : this(String.Empty) { }

        public CyProfTimer(string label) : this(label, false) { }

        public CyProfTimer(string label, bool forceDateTimeMethod) {
            // ticks is, oddly enough, ticks per second.
            var qpcFreq = System.Diagnostics.Stopwatch.Frequency;

            // Here we check the Stopwatch API to see if it is using a high resolution,
            // if not we'll use the old DateTime method.
            if (forceDateTimeMethod || (qpcFreq == 1000)) {
                // A reported frequency of 1000 means the Stopwatch is only millisecond resolution,
                // so the DateTime clock is used instead.
                m_isHighRes = false;
            } else {
                // QueryPerformanceCounter uses an unknown time unit, but we can derive it
                // from the QueryPerformanceFrequency.
                // Frequency / 1 (sec) = QPC / x (sec)
                m_highResFactor = 1.0 / ((double)qpcFreq) * TimeSpan.TicksPerSecond;
                m_isHighRes = true;
            }

            // Every constructor starts timing at once, so the first Latch measures from
            // construction.
            Start(label);
        }

        public void Start() { Start(null); }

        /// <summary>
        /// A null label keeps the current label; starting clears both total and slice.
        /// </summary>
        public void Start(string label) {
            if (label != null) {
                m_label = label;
            }
            m_isActive = true;
            m_total = default(TimeSpan);
            m_slice = default(TimeSpan);

            if (m_isHighRes) {
                m_highResPriorTime = System.Diagnostics.Stopwatch.GetTimestamp();
            } else {
                m_priorTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Unlike Start, this leaves the timer inactive, so the next Latch only records a base time
        /// and adds nothing.
        /// </summary>
        public void Reset() {
            m_isActive = false;
            m_total = default(TimeSpan);
            m_slice = default(TimeSpan);
            m_priorTime = default(DateTime);
            m_highResPriorTime = 0;
        }

        public void Stop() { Stop(true); }

        public void Stop(bool isPrintTimeSpan) {
            Latch();
            if (isPrintTimeSpan) {
                PrintTimeSpan(null, TotalTimeString(String.Empty));
            }
        }

        public void Latch() { Latch(null); }

        /// <summary>
        /// Adds the time since the previous Latch, Start or Resume to the total, then makes now the
        /// new base point. A non-null tag also prints the slice.
        /// </summary>
        public void Latch(string tag) {
            if (m_isHighRes) {
                var qpcTimeStamp = System.Diagnostics.Stopwatch.GetTimestamp();

                // While inactive only the base point moves, so suspended time is never counted.
                if (m_isActive) {
                    var qpcTicks = qpcTimeStamp - m_highResPriorTime;
                    var ticks = (long)(qpcTicks * m_highResFactor);
                    m_slice = TimeSpan.FromTicks(ticks);
                    m_total = m_total + m_slice;
                }
                m_highResPriorTime = qpcTimeStamp;
            } else {
                DateTime now = DateTime.UtcNow;
                if (m_isActive) {
                    m_slice = now.Subtract(m_priorTime);
                    m_total = m_total + m_slice;
                }
                m_priorTime = now;
            }

            if (tag != null) {
                PrintTimeSpan(tag, LatchTimeString(String.Empty));
            }
        }

        /// <summary>
        /// The final slice is added before deactivating, so time up to the suspend is kept.
        /// </summary>
        public void Suspend(string tag) {
            Latch(tag);
            m_isActive = false;
        }

        public void Suspend() { Suspend(null); }

        /// <summary>
        /// The base point is reset first so the suspended gap is skipped; the total is kept.
        /// </summary>
        public void Resume() {
            if (m_isHighRes) {
                m_highResPriorTime = System.Diagnostics.Stopwatch.GetTimestamp();
            } else {
                m_priorTime = DateTime.UtcNow;
            }
            m_isActive = true;
            m_slice = default(TimeSpan);
        }

        public void SuspendAndClear() {
            Suspend(null);
            ClearTimes();
        }

        public void ClearTimes() {
            m_slice = default(TimeSpan);
            m_total = default(TimeSpan);
        }

        /// <summary>
        /// Goes to the application message manager when an app exists, otherwise to the console.
        /// </summary>
        public void PrintTimeSpan(string tag, string duration) {
            string str = string.IsNullOrEmpty(tag) ?
               String.Format("CyProfTimer: {0}: {1} sec", Label, duration) :
               String.Format("CyProfTimer: {0} {2}: {1} sec", Label, duration, tag);
            if (CyApp.GetCurrentApp() != null) {
                CyApp.CurrentMsgMgr.WriteLine(str);
            } else {
                Console.WriteLine(str);
            }
        }

        public string Label {
            get { return m_label; }
            set { m_label = value; }
        }

        public TimeSpan TotalTimeSpan {
            get { return m_total; }
        }

        public TimeSpan LatchTimeSpan {
            get { return m_slice; }
        }

        /// <summary>
        /// True, if this timer will return high resolution values.
        /// </summary>
        public bool IsHighRes {
            get { return m_isHighRes; }
        }

        public string TotalTimeString(string suffix) {
            return FormatTimeSpan(TotalTimeSpan, suffix);
        }

        public string LatchTimeString(string suffix) {
            return FormatTimeSpan(LatchTimeSpan, suffix);
        }

        /// <summary>
        /// Seconds right aligned in 14 columns with 7 decimals, e.g. 1.5 s gives "     1.5000000".
        /// </summary>
        public string FormatTimeSpan(TimeSpan span, string suffix) {
            double totalSec = span.TotalSeconds;
            string result = String.Format("{0,14:F7}{1}", totalSec, suffix);
            return result;
        }

        private string m_label;
        private bool m_isActive;
        private bool m_isHighRes;
        private TimeSpan m_total;
        private TimeSpan m_slice;
        private DateTime m_priorTime;
        private double m_highResFactor;
        private Int64 m_highResPriorTime;
    }
}
